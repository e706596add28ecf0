/*
 * Runs the installer's steps and then a few service calls. A Jet database file is made in the temp
 * folder from the schema statements, two accounts are inserted, and the file's path is stored as
 * DBPath in the registry. That must happen before any DAAutomaticUpload call reads the database.
 * The service part then makes the Event table if it is missing, records one DDD file, and prints
 * the accounts, the files in retry and the user settings.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.IO;
using DATISWebAutomaticUpload;
using Microsoft.Win32;
using VOTISWebAutomaticUpload;

// The installer: a new database from the schema in src/, with two accounts, and its path in the registry
string strDBPath = Path.Combine(Path.GetTempPath(), "TISWebAutomaticUpload.mdb");
// Removes a database left by an earlier run, so the schema's create statements run on a new file;
// File.Delete does nothing when the file is missing.
File.Delete(strDBPath);
OleDbConnection connInstall = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + strDBPath);
connInstall.Open();
// A command takes one statement, so the schema is split at each semicolon; empty pieces, such as
// the one after a final semicolon, are dropped.
foreach (string strStatement in File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "AutomaticUploadSchema.sql")).Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
    new OleDbCommand(strStatement, connInstall).ExecuteNonQuery();
new OleDbCommand("insert into AccountDetail (sAccountName, sAccountFolder, bUpload, bUploadInvoke, bAccountUpdated, bUploadChart) values ('Fleet North', '/data/FleetNorth', false, false, true, true)", connInstall).ExecuteNonQuery();
// The doubled quote stores the name as O'Brien Haulage.
new OleDbCommand("insert into AccountDetail (sAccountName, sAccountFolder, bUpload, bUploadInvoke, bAccountUpdated, bUploadChart) values ('O''Brien Haulage', '/data/OBrien', false, false, true, false)", connInstall).ExecuteNonQuery();
connInstall.Close();
Registry.LocalMachine.CreateSubKey(@"SOFTWARE\TIS-WebAutomaticUpload").SetValue("DBPath", strDBPath);

// The service
DAAutomaticUpload objDAAutomaticUpload = new DAAutomaticUpload();
if (!objDAAutomaticUpload.IsTableExist("Event"))
    objDAAutomaticUpload.CreateTable("Event");
Console.WriteLine("Event table: " + objDAAutomaticUpload.IsTableExist("Event"));

VOUploadFile objVOUploadFile = new VOUploadFile
{
    AccountID = 1, AccountDirectory = "/data/FleetNorth", FileName = "C_20261210_1200_J_Smith.ddd", InternalFileName = "C_20261210_1200_J_Smith.ddd",
    DrvSurname = "Smith", DrvForename = "John", VRN = "AB12CDE", DownloadDate = DateTime.Now, UploadDate = DateTime.Now,
    FileType = 1, UploadStatus = 2, ErrorCode = 500
};
objDAAutomaticUpload.AddUpdateFileDetailsInDB(ref objVOUploadFile);

DataSet dsAccounts = new DataSet();
objDAAutomaticUpload.GetAccounts(ref dsAccounts);
foreach (DataRow drAccount in dsAccounts.Tables[0].Rows)
    Console.WriteLine("Account: " + drAccount["sAccountName"] + " in " + objDAAutomaticUpload.GetFolderPathForMasterData((string)drAccount["sAccountName"]));

DataSet dsRetryFile = new DataSet();
objDAAutomaticUpload.GetFilesInRetry(ref dsRetryFile, 1, 0);
foreach (DataRow drFile in dsRetryFile.Tables[0].Rows)
    Console.WriteLine("In retry: " + drFile["sDTCOFileName"] + " (upload " + drFile["lUploadID"] + ")");

Hashtable htUserSettings = new Hashtable();
objDAAutomaticUpload.GetUserSettings(ref htUserSettings);
// The settings come back keyed by the integers 0 to Count - 1, so the loop reads them by index.
for (int i = 0; i < htUserSettings.Count; i++)
    Console.WriteLine("User setting " + i + ": " + htUserSettings[i]);
