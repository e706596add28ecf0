/*
 * Tests the public calls of DAAutomaticUpload against a fresh database for each test. The database
 * is built from the schema file and named in the registry before any call, so each call opens that
 * test's file. The helpers run SQL on their own connections to set up rows and read them back.
 * Columns are flattened to strings so whole columns can be compared at once. Dates stamped by the
 * service are checked against the current time, and the last test points the registry at an empty
 * database to check that failures are logged.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.IO;
using DATISWebAutomaticUpload;
using Microsoft.Win32;
using VOTISWebAutomaticUpload;
using Xunit;

// The registry that holds DBPath is one for the whole run
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DATISWebAutomaticUpload.Tests
{
    /// <summary>
    /// The public calls of DAAutomaticUpload, a test for each group that serves one purpose, each on a new database made from the schema in src/ and named in the registry,
    /// as the installer does.
    /// </summary>
    public class DAAutomaticUploadTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so the GUID gives each test its own file.
        /// </summary>
        private readonly string strDBPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mdb");
        private readonly DAAutomaticUpload objDAAutomaticUpload = new DAAutomaticUpload();

        /// <summary>
        /// Runs before each test; the first statement's connection creates the file, and the
        /// registry is written only once the tables exist.
        /// </summary>
        public DAAutomaticUploadTests()
        {
            foreach (string strStatement in File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "AutomaticUploadSchema.sql")).Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                Execute(strStatement);
            // The registry is one for the whole process, so this line repoints DBPath for every
            // test in turn, which is why the tests may not run in parallel.
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\TIS-WebAutomaticUpload").SetValue("DBPath", strDBPath);
        }

        public void Dispose()
        {
            File.Delete(strDBPath);
        }

        private void Execute(string strSql)
        {
            // Each statement gets its own connection, which is disposed and so commits before the
            // next call.
            using (OleDbConnection conn = new OleDbConnection("Data Source=" + strDBPath))
            {
                conn.Open();
                new OleDbCommand(strSql, conn).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Fill opens and closes the closed connection itself; the rows land in the DataSet's first
        /// table.
        /// </summary>
        private DataTable Select(string strSql)
        {
            DataSet ds = new DataSet();
            using (OleDbConnection conn = new OleDbConnection("Data Source=" + strDBPath))
                new OleDbDataAdapter(new OleDbCommand(strSql, conn)).Fill(ds);
            return ds.Tables[0];
        }

        /// <summary>
        /// Only the name's quotes are doubled, so folders must not contain a quote. The booleans
        /// are written as True or False. On a fresh database the accounts get lAccountID 1, 2, 3 in
        /// insert order, which later calls such as UpdateAccount(1) rely on.
        /// </summary>
        private void AddAccount(string strName, string strFolder, bool bUploadInvoke, bool bAccountUpdated)
        {
            Execute("insert into AccountDetail (sAccountName, sAccountFolder, bUpload, bUploadInvoke, bAccountUpdated, bUploadChart) values ('" +
                strName.Replace("'", "''") + "', '" + strFolder + "', false, " + bUploadInvoke + ", " + bAccountUpdated + ", false)");
        }

        /// <summary>
        /// Convert.ToString gives "True" or "False" for booleans and an empty string for DBNull, so
        /// asserts can compare whole columns as strings.
        /// </summary>
        private static string[] Column(DataTable dt, string strColumn)
        {
            string[] values = new string[dt.Rows.Count];
            for (int i = 0; i < values.Length; i++)
                values[i] = Convert.ToString(dt.Rows[i][strColumn]);
            return values;
        }

        /// <summary>
        /// RetryInstance 7 is set on purpose: the tests read 0 back after a first insert, which
        /// shows that a new row does not take the object's value.
        /// </summary>
        private static VOUploadFile NewFile(int iAccountID, string strFileName, int iStatus, DateTime dtUpload)
        {
            return new VOUploadFile
            {
                AccountID = iAccountID, AccountDirectory = "/data/fleet" + iAccountID, FileName = strFileName, InternalFileName = "int_" + strFileName,
                DrvSurname = "Smith", DrvForename = "Jo", VRN = "AB12CDE", DownloadDate = new DateTime(2026, 11, 30, 8, 15, 0), UploadDate = dtUpload,
                FileType = 1, UploadStatus = iStatus, ErrorCode = 500, RetryInstance = 7
            };
        }

        /// <summary>
        /// Same pattern as NewFile for charts, with error code 600 and RetryInstance 7 to tell them
        /// apart.
        /// </summary>
        private static VOVDMLChart NewChart(int iAccountID, string strVDMLName, int iStatus, DateTime dtUpload)
        {
            return new VOVDMLChart
            {
                AccountID = iAccountID, AccountDirectory = "/data/fleet" + iAccountID, VDMLName = strVDMLName, InternalVDMLName = "int_" + strVDMLName,
                DrvSurname = "Jones", DrvForename = "Al", VRN = "XY34ZZZ", ChartStartDate = new DateTime(2026, 11, 29, 6, 0, 0), UploadDate = dtUpload,
                UploadStatus = iStatus, ErrorCode = 600, RetryInstance = 7
            };
        }

        /// <summary>
        /// The value must be a DateTime between one minute ago and now; DBNull fails the cast.
        /// </summary>
        private static void AssertNow(object dtValue)
        {
            Assert.InRange((DateTime)dtValue, DateTime.Now.AddMinutes(-1), DateTime.Now);
        }

        [Fact]
        public void UserSettings_AreReadInTableOrderAndTheModifiedFlagIsReset()
        {
            // The setting with id 10 becomes the only one holding '1', so its position in the
            // table can be seen below.
            Execute("update UserSettings set sUserSetting = '1' where lSettingID = 10");
            Hashtable htUserSettings = new Hashtable();
            objDAAutomaticUpload.GetUserSettings(ref htUserSettings);
            // A fresh database holds two settings; key 0 holds setting 10's "1" and key 1 holds
            // the other setting's "0".
            Assert.Equal(2, htUserSettings.Count);
            Assert.Equal(new object[] { "1", "0" }, new[] { htUserSettings[0], htUserSettings[1] });

            // IsSettingsModified reads true at this point, and SetSettings makes it read false.
            Assert.True(objDAAutomaticUpload.IsSettingsModified());
            objDAAutomaticUpload.SetSettings();
            Assert.False(objDAAutomaticUpload.IsSettingsModified());

            objDAAutomaticUpload.UpdateSettingsforUpdate();
            // After UpdateSettingsforUpdate the stored values, in lSettingID order, read "0" then
            // "1".
            Assert.Equal(new[] { "0", "1" }, Column(Select("select sUserSetting from UserSettings order by lSettingID"), "sUserSetting"));
        }

        [Fact]
        public void Accounts_WithNoneInvoked_AreAllUploadedAndThenCleared()
        {
            // Two rows share the name Fleet North, and Alpha has bAccountUpdated false; no row is
            // invoked.
            AddAccount("Fleet North", "/data/north1", false, true);
            AddAccount("O'Brien", "/data/obrien", false, true);
            AddAccount("Fleet North", "/data/north2", false, true);
            AddAccount("Alpha", "/data/alpha", false, false);

            // With no account invoked, GetAccountList() gives false.
            Assert.False(objDAAutomaticUpload.GetAccountList());
            DataSet dsAccounts = new DataSet();
            objDAAutomaticUpload.GetAccounts(ref dsAccounts);
            // Each updated name appears once, in order of first insertion; Alpha is left out
            // because it is not updated.
            Assert.Equal(new[] { "Fleet North", "O'Brien" }, Column(dsAccounts.Tables[0], "sAccountName"));

            DataSet dsAccountList = new DataSet();
            objDAAutomaticUpload.GetAccountList(ref dsAccountList, "Fleet North");
            // Every folder of the named account is listed, here both Fleet North rows.
            Assert.Equal(new[] { "/data/north1", "/data/north2" }, Column(dsAccountList.Tables[0], "sAccountFolder"));
            // By this point every row, Alpha included, has bUpload set.
            Assert.Equal(new[] { "True", "True", "True", "True" }, Column(Select("select bUpload from AccountDetail"), "bUpload"));
            // With two rows of one name, the first row's folder is returned.
            Assert.Equal("/data/north1", objDAAutomaticUpload.GetFolderPathForMasterData("Fleet North"));
            Assert.Equal("/data/obrien", objDAAutomaticUpload.GetFolderPathForMasterData("O'Brien"));

            // Row 1 is invoked so that the next call can be seen to clear the flag.
            Execute("update AccountDetail set bUploadInvoke = true where lAccountID = 1");
            objDAAutomaticUpload.UpdateAccount(1);
            objDAAutomaticUpload.UpdateAccountStatus(2);
            objDAAutomaticUpload.UpdateTransferDate(3);
            DataTable dtAccounts = Select("select * from AccountDetail order by lAccountID");
            // UpdateAccount(1) cleared bUpload and bUploadInvoke of row 1 only.
            Assert.Equal(new[] { "False", "True", "True", "True" }, Column(dtAccounts, "bUpload"));
            Assert.Equal(new[] { "False", "False", "False", "False" }, Column(dtAccounts, "bUploadInvoke"));
            // UpdateAccountStatus(2) cleared bAccountUpdated of row 2 only; row 4 was false from
            // the start.
            Assert.Equal(new[] { "True", "False", "True", "False" }, Column(dtAccounts, "bAccountUpdated"));
            AssertNow(dtAccounts.Rows[2]["dtLastTransferdDate"]);
            // UpdateTransferDate(3) stamped row 3, while UpdateAccount left row 1's date empty.
            Assert.Equal(DBNull.Value, dtAccounts.Rows[0]["dtLastTransferdDate"]);
        }

        [Fact]
        public void Accounts_WhenOneIsInvoked_OnlyThatOneIsListedAndUploaded()
        {
            AddAccount("Fleet North", "/data/north1", false, true);
            // O'Brien is invoked and updated; Alpha is invoked but not updated.
            AddAccount("O'Brien", "/data/obrien", true, true);
            AddAccount("Alpha", "/data/alpha", true, false);

            Assert.True(objDAAutomaticUpload.GetAccountList());
            DataSet dsAccounts = new DataSet();
            objDAAutomaticUpload.GetAccounts(ref dsAccounts);
            // Only accounts that are both invoked and updated are listed, so Alpha is left out.
            Assert.Equal(new[] { "O'Brien" }, Column(dsAccounts.Tables[0], "sAccountName"));

            DataSet dsAccountList = new DataSet();
            objDAAutomaticUpload.GetAccountList(ref dsAccountList, "O'Brien");
            Assert.Equal(new[] { "/data/obrien" }, Column(dsAccountList.Tables[0], "sAccountFolder"));
            // Only O'Brien's row is marked for upload.
            Assert.Equal(new[] { "False", "True", "False" }, Column(Select("select bUpload from AccountDetail order by lAccountID"), "bUpload"));

            objDAAutomaticUpload.UpdateAccount(2);
            // Alpha is still invoked, yet the result is false, so an invoked account that is not
            // updated does not count.
            Assert.False(objDAAutomaticUpload.GetAccountList());
        }

        [Fact]
        public void ChartUploadFlag_IsSetForOneAccountOnly()
        {
            AddAccount("Fleet North", "/data/north", false, true);
            AddAccount("Fleet South", "/data/south", false, true);

            // Each call touches only its own account's flag.
            objDAAutomaticUpload.UpdateChartUploadStatus(true, 1);
            objDAAutomaticUpload.UpdateChartUploadStatus(true, 2);
            Assert.True(objDAAutomaticUpload.GetChartUploadStatus(2));
            objDAAutomaticUpload.UpdateChartUploadStatus(false, 2);
            Assert.False(objDAAutomaticUpload.GetChartUploadStatus(2));
            // Clearing account 2 left account 1 set.
            Assert.True(objDAAutomaticUpload.GetChartUploadStatus(1));
        }

        [Fact]
        public void DDDFileHistory_AddsNewFilesAndUpdatesAFileInRetry()
        {
            DateTime dtYesterday = DateTime.Now.AddDays(-1);
            // The quote in the name checks that names with quotes are stored and matched; status 2
            // is the file in retry, status 1 a finished one.
            VOUploadFile objRetry = NewFile(1, "O'Neill_20261201.ddd", 2, dtYesterday);
            VOUploadFile objDone = NewFile(1, "C_20261202.ddd", 1, dtYesterday);
            objDAAutomaticUpload.AddUpdateFileDetailsInDB(ref objRetry);
            objDAAutomaticUpload.AddUpdateFileDetailsInDB(ref objDone);

            DataTable dtFiles = Select("select * from UploadedFileHistory order by lUploadID");
            Assert.Equal(new[] { "O'Neill_20261201.ddd", "C_20261202.ddd" }, Column(dtFiles, "sDTCOFileName"));
            // ItemArray[1..] skips the generated lUploadID. The dates must come back to the tick
            // for Equal to pass.
            Assert.Equal(new object[] { 1, "/data/fleet1", "O'Neill_20261201.ddd", "int_O'Neill_20261201.ddd", "Smith", "Jo", "AB12CDE",
                objRetry.DownloadDate, dtYesterday, 1, 2, 0, 500, 0 }, dtFiles.Rows[0].ItemArray[1..]);
            // The file in status 2 gives its stored retry instance, 0; the file in status 1 gives
            // -1.
            Assert.Equal(0, objDAAutomaticUpload.GetRetryInstance(ref objRetry));
            Assert.Equal(-1, objDAAutomaticUpload.GetRetryInstance(ref objDone));

            objRetry.ErrorCode = 226;
            objRetry.RetryInstance = 3;
            objRetry.InternalFileName = "int_retry3.ddd";
            // The second call for the file in retry updates its row instead of adding one.
            objDAAutomaticUpload.AddUpdateFileDetailsInDB(ref objRetry);
            dtFiles = Select("select * from UploadedFileHistory order by lUploadID");
            Assert.Equal(2, dtFiles.Rows.Count);
            // Status stays 2, and the error code, retry instance and internal name take the
            // object's new values.
            Assert.Equal(new object[] { 2, 226, 3, "int_retry3.ddd" }, new[] { dtFiles.Rows[0]["lTransferStatus"], dtFiles.Rows[0]["lTransferErrorCode"],
                dtFiles.Rows[0]["lRetryInstanceID"], dtFiles.Rows[0]["sInternalFileName"] });
            // The transfer date is stamped anew on update, not kept from the object.
            AssertNow(dtFiles.Rows[0]["dtFileTransferDate"]);
            Assert.Equal(3, objDAAutomaticUpload.GetRetryInstance(ref objRetry));
        }

        [Fact]
        public void VDMLChartHistory_AddsNewChartsAndUpdatesAChartInRetry()
        {
            DateTime dtYesterday = DateTime.Now.AddDays(-1);
            // For charts the retry status is 3, unlike files, where it is 2; status 4 is a failed
            // chart.
            VOVDMLChart objFailed = NewChart(1, "Chart_A.vdml", 4, dtYesterday);
            VOVDMLChart objRetry = NewChart(1, "Chart_B.vdml", 3, dtYesterday);
            objDAAutomaticUpload.AddUpdateChartDetailsInDB(ref objFailed);
            objDAAutomaticUpload.AddUpdateChartDetailsInDB(ref objRetry);

            DataTable dtCharts = Select("select * from UploadedChartHistory order by lVDMLChartID");
            Assert.Equal(new object[] { 1, "/data/fleet1", "Chart_A.vdml", "int_Chart_A.vdml", "Jones", "Al", "XY34ZZZ",
                objFailed.ChartStartDate, dtYesterday, 4, 0, 0, 600 }, dtCharts.Rows[0].ItemArray[1..]);
            // The failed chart gives -1 and the chart in status 3 gives 0.
            Assert.Equal(-1, objDAAutomaticUpload.GetRetryInstanceOfVDML(ref objFailed));
            Assert.Equal(0, objDAAutomaticUpload.GetRetryInstanceOfVDML(ref objRetry));

            objFailed.UploadStatus = 2;
            objFailed.ErrorCode = 0;
            objFailed.RetryInstance = 5;
            objFailed.InternalVDMLName = "int_retry5.vdml";
            // Re-adding Chart_A rewrites its row: the count stays 2, and status, error, retry
            // instance and internal name change.
            objDAAutomaticUpload.AddUpdateChartDetailsInDB(ref objFailed);
            dtCharts = Select("select * from UploadedChartHistory order by lVDMLChartID");
            Assert.Equal(2, dtCharts.Rows.Count);
            Assert.Equal(new object[] { 2, 0, 5, "int_retry5.vdml" }, new[] { dtCharts.Rows[0]["lVDMLStatus"], dtCharts.Rows[0]["lTransferErrorCode"],
                dtCharts.Rows[0]["lRetryInstanceID"], dtCharts.Rows[0]["sInternalVDMLName"] });
            AssertNow(dtCharts.Rows[0]["dtVDMLTransferDate"]);
        }

        [Fact]
        public void Retries_ListAnAccountsFilesAndChartsInRetryAndRestartThem()
        {
            // Only a.ddd is in retry for account 1; b.ddd belongs to account 2 and c.ddd is
            // finished. Among the charts only a.vdml has the retry status 3.
            VOUploadFile[] files = { NewFile(1, "a.ddd", 2, DateTime.Now), NewFile(2, "b.ddd", 2, DateTime.Now), NewFile(1, "c.ddd", 1, DateTime.Now) };
            VOVDMLChart[] charts = { NewChart(1, "a.vdml", 3, DateTime.Now), NewChart(1, "b.vdml", 2, DateTime.Now) };
            for (int i = 0; i < files.Length; i++)
                objDAAutomaticUpload.AddUpdateFileDetailsInDB(ref files[i]);
            for (int i = 0; i < charts.Length; i++)
                objDAAutomaticUpload.AddUpdateChartDetailsInDB(ref charts[i]);
            // Every row's transfer date is cleared before the retry lists are read.
            Execute("update UploadedFileHistory set dtFileTransferDate = null");
            Execute("update UploadedChartHistory set dtVDMLTransferDate = null");

            DataSet dsFiles = new DataSet(), dsCharts = new DataSet();
            // The second argument is the account ID; the last picks DDD files (0) or VDML charts
            // (1).
            objDAAutomaticUpload.GetFilesInRetry(ref dsFiles, 1, 0);
            objDAAutomaticUpload.GetFilesInRetry(ref dsCharts, 1, 1);
            Assert.Equal(new[] { "a.ddd" }, Column(dsFiles.Tables[0], "sDTCOFileName"));
            Assert.Equal(new[] { "a.vdml" }, Column(dsCharts.Tables[0], "sVDMLName"));

            // The ID comes from lUploadID for a file and lVDMLChartID for a chart, matching the
            // type argument.
            objDAAutomaticUpload.UpdateFilesInRetry((int)dsFiles.Tables[0].Rows[0]["lUploadID"], 0);
            objDAAutomaticUpload.UpdateFilesInRetry((int)dsCharts.Tables[0].Rows[0]["lVDMLChartID"], 1);
            DataRow drFile = Select("select * from UploadedFileHistory where sDTCOFileName = 'a.ddd'").Rows[0];
            DataRow drChart = Select("select * from UploadedChartHistory where sVDMLName = 'a.vdml'").Rows[0];
            // Restarting moved the file from status 2 to 1 and the chart from 3 to 2, set error
            // 226 on both, and stamped their dates.
            Assert.Equal(new object[] { 1, 226, 2, 226 }, new[] { drFile["lTransferStatus"], drFile["lTransferErrorCode"], drChart["lVDMLStatus"], drChart["lTransferErrorCode"] });
            AssertNow(drFile["dtFileTransferDate"]);
            AssertNow(drChart["dtVDMLTransferDate"]);
            // The other files keep their statuses, 2 and 1.
            Assert.Equal(new[] { "2", "1" }, Column(Select("select lTransferStatus from UploadedFileHistory where sDTCOFileName <> 'a.ddd' order by lUploadID"), "lTransferStatus"));
        }

        [Fact]
        public void ErrorMessageLog_StoresEachErrorOncePerAccountAndIsEmptied()
        {
            foreach (VOErrorMessageLog objLog in new[] { new VOErrorMessageLog { ErrorCode = 500, AccountName = "O'Brien" },
                new VOErrorMessageLog { ErrorCode = 500, AccountName = "O'Brien" }, new VOErrorMessageLog { ErrorCode = 500, AccountName = "Fleet North" },
                new VOErrorMessageLog { ErrorCode = 501, AccountName = "O'Brien" } })
            {
                // A foreach variable cannot be passed by ref, so each log is copied to a local
                // first.
                VOErrorMessageLog objVOErrorMessageLog = objLog;
                objDAAutomaticUpload.LogErrorCode(ref objVOErrorMessageLog);
            }
            DataTable dtLog = Select("select * from ErrorMessageLog order by lErrorCode, sAccountName");
            // The repeated 500 for O'Brien was stored once, giving three rows from four calls.
            Assert.Equal(new[] { "500", "500", "501" }, Column(dtLog, "lErrorCode"));
            Assert.Equal(new[] { "Fleet North", "O'Brien", "O'Brien" }, Column(dtLog, "sAccountName"));

            objDAAutomaticUpload.DeleteErrorLog();
            Assert.Empty(Select("select * from ErrorMessageLog").Rows);
        }

        [Fact]
        public void OldHistory_IsListedAndDeletedAndNewerHistoryStays()
        {
            // With a six-month limit, the 13-month file and the 7-month chart are old, while the
            // 5-month file and the 2-day chart are not.
            VOUploadFile objOldFile = NewFile(1, "old.ddd", 1, DateTime.Now.AddMonths(-13)), objNewFile = NewFile(1, "new.ddd", 1, DateTime.Now.AddMonths(-5));
            VOVDMLChart objOldChart = NewChart(1, "old.vdml", 2, DateTime.Now.AddMonths(-7)), objNewChart = NewChart(1, "new.vdml", 2, DateTime.Now.AddDays(-2));
            objDAAutomaticUpload.AddUpdateFileDetailsInDB(ref objOldFile);
            objDAAutomaticUpload.AddUpdateFileDetailsInDB(ref objNewFile);
            objDAAutomaticUpload.AddUpdateChartDetailsInDB(ref objOldChart);
            objDAAutomaticUpload.AddUpdateChartDetailsInDB(ref objNewChart);

            DataSet dsDTCOFile = new DataSet(), dsVDMLFile = new DataSet();
            objDAAutomaticUpload.GetListOfDTCOFileForDelete(6, ref dsDTCOFile);
            objDAAutomaticUpload.GetListOfVDMLFileForDelete(6, ref dsVDMLFile);
            // Only the internal name of each old record is listed, for the deletion of its file.
            Assert.Equal(new[] { "int_old.ddd" }, Column(dsDTCOFile.Tables[0], "sInternalFileName"));
            Assert.Equal(new[] { "int_old.vdml" }, Column(dsVDMLFile.Tables[0], "sInternalVDMLName"));

            objDAAutomaticUpload.DeleteOldRecords(6);
            // DeleteOldRecords(6) removes the old rows from both histories and keeps the newer
            // ones.
            Assert.Equal(new[] { "new.ddd" }, Column(Select("select sDTCOFileName from UploadedFileHistory"), "sDTCOFileName"));
            Assert.Equal(new[] { "new.vdml" }, Column(Select("select sVDMLName from UploadedChartHistory"), "sVDMLName"));
        }

        [Fact]
        public void Languages_AreReadIntoTheLanguagesTable()
        {
            // Values are given by position, short code first and then culture code.
            Execute("insert into Languages values ('en', 'en-GB')");
            Execute("insert into Languages values ('de', 'de-DE')");
            DataSet dsLanguages = new DataSet();
            objDAAutomaticUpload.GetLanguageDetails(ref dsLanguages);
            // The rows come back in a table named Languages, in insert order.
            Assert.Equal(new[] { "en", "de" }, Column(dsLanguages.Tables["Languages"], "sLangShortCode"));
            Assert.Equal(new[] { "en-GB", "de-DE" }, Column(dsLanguages.Tables["Languages"], "sCultureCode"));
        }

        [Fact]
        public void Events_TableIsCreatedAndAnOpenEventIsReadAndClosed()
        {
            // A fresh database has no Event table until CreateTable makes one.
            Assert.False(objDAAutomaticUpload.IsTableExist("Event"));
            objDAAutomaticUpload.CreateTable("Event");
            Assert.True(objDAAutomaticUpload.IsTableExist("Event"));
            // An empty Event table counts as no event.
            Assert.False(objDAAutomaticUpload.IsEventTriggered());

            Execute("insert into Event (iEventTypeID, sParameter, iStatus, iErrorCode) values (2, 'done', 1, 0)");
            Execute("insert into Event (iEventTypeID, sParameter, iStatus, iErrorCode) values (1, 'http://localhost/TIS-Web', 0, 0)");
            // The row with status 0 is the open event; the row with status 1 is already done.
            Assert.True(objDAAutomaticUpload.IsEventTriggered());
            Assert.Equal(1, objDAAutomaticUpload.GetEventType());
            // The server URL is the open event's sParameter.
            Assert.Equal("http://localhost/TIS-Web", objDAAutomaticUpload.GetServerURL());

            // The arguments are the event type, the error code and the new status; with both rows
            // at status 1, no event remains open.
            objDAAutomaticUpload.UpdateEvent(1, 12, 1);
            Assert.False(objDAAutomaticUpload.IsEventTriggered());
            DataRow drEvent = Select("select iStatus, iErrorCode from Event where iEventTypeID = 1").Rows[0];
            Assert.Equal(new object[] { 1, 12 }, new[] { drEvent["iStatus"], drEvent["iErrorCode"] });
        }

        [Fact]
        public void Failures_OnADatabaseWithoutTables_ReturnTheDefaultAndAreLogged()
        {
            // This is the log file that AutomaticUploadCommon.LoggingUtility appends to.
            string strLogFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TIS-WebAutomaticUpload", "AutomaticUpload.log");
            // The earlier length marks where this test's lines begin, so older log text is not
            // checked.
            long lLogLength = File.Exists(strLogFile) ? new FileInfo(strLogFile).Length : 0;
            // Opening the missing .empty file creates an empty SQLite database, so every query
            // fails with no such table.
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\TIS-WebAutomaticUpload").SetValue("DBPath", strDBPath + ".empty");
            try
            {
                // Each failing call returns its default, false or null, instead of throwing.
                Assert.False(objDAAutomaticUpload.GetAccountList());
                Assert.Null(objDAAutomaticUpload.GetFolderPathForMasterData("Fleet North"));
                objDAAutomaticUpload.SetSettings();
                objDAAutomaticUpload.DeleteErrorLog();
            }
            finally
            {
                // Removes the empty file that the failed calls created; the next test's
                // constructor sets DBPath again.
                File.Delete(strDBPath + ".empty");
            }

            string strLog = File.ReadAllText(strLogFile).Substring((int)lLogLength);
            // Each failure is logged as Exception(DAAutomaticUpload: method): followed by the
            // exception's message.
            Assert.Contains("Exception(DAAutomaticUpload: GetAccountList): SQLite Error 1: 'no such table: AccountDetail'", strLog);
            Assert.Contains("Exception(DAAutomaticUpload: GetFolderPathForMasterData): ", strLog);
            Assert.Contains("Exception(DAAutomaticUpload: SetSettings): ", strLog);
            Assert.Contains("Exception(DAAutomaticUpload: DeleteErrorLog): ", strLog);
        }
    }
}
