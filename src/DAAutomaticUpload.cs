/*
 * Reads and writes the automatic-upload database: user settings, account flags, the per-file and
 * per-chart upload history, the error log and a pending-event table. Every public method opens its
 * own OleDbConnection from RegistryHandler.GetConnectionString(), runs one or a few SQL
 * statements, and closes the connection in finally, so no connection or transaction is shared
 * between calls. Failures are caught inside each method; most are written through
 * AutomaticUploadCommon.LoggingUtility, and the method then returns a fallback such as false, -1
 * or null, or leaves the caller's DataSet or Hashtable as far as it was filled. The parameterless
 * GetAccountList decides, for GetAccounts and the two-argument GetAccountList, whether only
 * accounts with bUploadInvoke set are read or all updated accounts. The two history tables are
 * changed by loading them into a DataSet, then either editing the first matching row or adding a
 * new one, and writing it back through an OleDbDataAdapter.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using TISWebAutomaticUploadCommon;
using VOTISWebAutomaticUpload;

namespace DATISWebAutomaticUpload
{
    /// <summary>
    /// Data Access Layer class for Automatic DDD File Upload. The class which
    /// implements the Data Access Layer of the Sevice. This class holds all
    /// the data access methods.
    /// </summary>
    public class DAAutomaticUpload
    {
        /// <summary>
        /// Built once per instance by appending a fixed subfolder name to the machine-wide common
        /// application data folder returned by Environment.GetFolderPath.
        /// </summary>
        private string strCommonAppPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
            @"\TIS-WebAutomaticUpload";
        /// <summary>
        /// Enumerates all the parameter in the Application settings
        /// </summary>
        /// <param name="htUserSettings">Reference of hashtable containing User Settings</param>
        public void GetUserSettings(ref Hashtable htUserSettings)
        {
            // Reads every sUserSetting value and stores them in the caller's Hashtable under
            // integer keys counted from 0 in the order the reader returns rows. The query has no
            // ORDER BY and reads no key column, so a key's meaning depends on the provider's row
            // order.
            OleDbConnection connAccessDB =
                new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                OleDbCommand cmdSelect = new OleDbCommand();
                cmdSelect.Connection = connAccessDB;
                cmdSelect.CommandText = "select sUserSetting from UserSettings";
                connAccessDB.Open();

                OleDbDataReader drUserSettings = cmdSelect.ExecuteReader();

                // With no rows the Hashtable is left untouched; existing entries whose keys are
                // not overwritten stay in it.
                if (drUserSettings.HasRows == true)
                {
                    int i = 0;
                    while (drUserSettings.Read())
                    {
                        // Worked example: three rows give keys 0, 1 and 2, holding the raw column
                        // objects, so a NULL setting is stored as DBNull rather than null.
                        htUserSettings[i] = drUserSettings["sUserSetting"];
                        i++;
                    }
                }
                // The reader is closed before finally closes the connection; if an exception is
                // thrown first, closing the connection is what releases the reader.
                drUserSettings.Close();
            }
            catch (Exception err)
            {
                // On error the Hashtable keeps whatever entries were written before the failure,
                // and the caller is not told of the error.
                AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: GetUserSettings): " + err.Message.ToString());
            }
            finally
            {
                if (connAccessDB.State != ConnectionState.Closed)
                    connAccessDB.Close();
            }
        }

        /// <summary>
        /// Gets the list of accounts in DB
        /// </summary>
        /// <param name="dsAccounts">List of accounts</param>
        public void GetAccounts(ref DataSet dsAccounts)
        {
            // Fills dsAccounts with the distinct, sorted sAccountName values of accounts flagged
            // bAccountUpdated. The adapter adds a table to the caller's DataSet, or adds rows to
            // it if a table of the same default name is already there.
            OleDbConnection connAutomaticUpload =
                new OleDbConnection(RegistryHandler.GetConnectionString());

            try
            {
                connAutomaticUpload.Open();
                OleDbCommand cmdSelect;
                // GetAccountList() opens a second, separate connection while this one is open. If
                // any updated account has bUploadInvoke set, only those accounts are listed;
                // otherwise every updated account is listed.
                if (this.GetAccountList())
                    cmdSelect = new OleDbCommand("select distinct sAccountName from AccountDetail where bUploadInvoke = true and bAccountUpdated = true order by sAccountName", connAutomaticUpload);
                else
                    cmdSelect = new OleDbCommand("select distinct sAccountName from AccountDetail where bAccountUpdated = true order by sAccountName", connAutomaticUpload);
                OleDbDataAdapter adapSelect = new OleDbDataAdapter(cmdSelect);
                // An empty result leaves a table with no rows. On error the DataSet may be empty
                // or partly filled.
                adapSelect.Fill(dsAccounts);
            }
            catch (Exception err)
            {
                AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: GetAccounts): " + err.Message.ToString());
            }
            finally
            {
                if (connAutomaticUpload.State != ConnectionState.Closed)
                    connAutomaticUpload.Close();
            }
        }

         /// <summary>
        /// Gets the list of accounts configured for DDD automatic upload, passed to the method
        /// </summary>
        /// <param name="dsAccountList">List of account</param>
        public void GetAccountList(ref DataSet dsAccountList,string sAccountName)
        {
            // Records which branch was taken so the UPDATE below matches the SELECT. 1 means only
            // bUploadInvoke accounts are in play, and 0 means none are.
            int iFlag;

            // Two connections are opened: the first serves the adapter's SELECT, and the second
            // runs the UPDATE.
            OleDbConnection connAutomaticUpload =
                new OleDbConnection(RegistryHandler.GetConnectionString());
            OleDbConnection connAutomaticUpload1 =
                new OleDbConnection(RegistryHandler.GetConnectionString());
            
            try
            {
                connAutomaticUpload.Open();
                connAutomaticUpload1.Open();
                OleDbCommand cmdSelect;
                // The same check as in GetAccounts. It opens a third connection and returns false
                // on its own errors, which sends this method down the broader branch.
                if (this.GetAccountList())
                {
                    // Single quotes are doubled for the SQL literal: an account name A'B is sent
                    // as 'A''B'. Every column of the matching AccountDetail rows is read.
                    cmdSelect = new OleDbCommand("select * from AccountDetail where bUploadInvoke = true and bAccountUpdated = true and sAccountName = '" + sAccountName.Replace("'", "''") + "'", connAutomaticUpload);
                    iFlag = 1;
                }
                else
                {
                    cmdSelect = new OleDbCommand("select * from AccountDetail where bAccountUpdated = true and sAccountName = '" + sAccountName.Replace("'", "''") + "'", connAutomaticUpload);
                    iFlag = 0;
                }
                OleDbCommand cmdUpdate;
                OleDbDataAdapter adapSelect = new OleDbDataAdapter(cmdSelect);
                // The rows are read before the UPDATE runs, so the DataSet holds the values from
                // before bUpload is set. If Fill throws, the UPDATE is skipped.
                adapSelect.Fill(dsAccountList);
                // With iFlag 0 the UPDATE has no WHERE clause and sets bUpload = 1 on every
                // AccountDetail row. With iFlag 1 it sets it only on this account's rows that have
                // bUploadInvoke set.
                if (iFlag == 0)
                    cmdUpdate = new OleDbCommand("Update AccountDetail set bUpload = 1", connAutomaticUpload1);
                else
                    cmdUpdate = new OleDbCommand("Update AccountDetail set bUpload = 1 where bUploadInvoke = true  and sAccountName = '" + sAccountName.Replace("'", "''") + "'", connAutomaticUpload1);
                cmdUpdate.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: GetAccountList): " + err.Message.ToString());
            }
            finally
            {
                // Each connection is checked and closed on its own, because the failure may have
                // happened after only the first one was opened.
                if (connAutomaticUpload.State != ConnectionState.Closed)
                    connAutomaticUpload.Close();
                if (connAutomaticUpload1.State != ConnectionState.Closed)
                    connAutomaticUpload1.Close();
            }
        }

        /// <summary>
        /// Updates the account Table indicating the user clicked the update now button
        /// </summary>
        /// <param name="iAccountID">ID of the account whose data needs to be updated </param>
        public void UpdateAccount(int iAccountID)
        {
            OleDbConnection connAutomaticUpload = new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                connAutomaticUpload.Open();
                // Clears both bUpload and bUploadInvoke for one account ID. After this the account
                // no longer counts toward GetAccountList(), which requires bUploadInvoke = true.
                OleDbCommand cmdUpdate = new OleDbCommand("Update AccountDetail set bUpload = 0, bUploadInvoke = 0 where lAccountID = " + iAccountID, connAutomaticUpload);
                cmdUpdate.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: UpdateAccount): " + err.Message.ToString());
            }
            finally
            {
                if (connAutomaticUpload.State != ConnectionState.Closed)
                    connAutomaticUpload.Close();
            }
        }

        /// <summary>
        /// To check whether any of the account is configured for automatic upload or not
        /// </summary>
        public bool GetAccountList()
        {
            OleDbConnection connAutomaticUpload = new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                // Counts the accounts that have both bUploadInvoke and bAccountUpdated set. Any
                // count above 0 makes the method return true.
                OleDbCommand cmdChkAccount = new OleDbCommand("select Count(*) from AccountDetail where bUploadInvoke = true and bAccountUpdated = true", connAutomaticUpload);
                connAutomaticUpload.Open();

                int iAccounts = Convert.ToInt32(cmdChkAccount.ExecuteScalar());
                if (iAccounts > 0)
                {
                    // Returning from inside try still runs finally, so the connection is closed on
                    // both the true and false paths.
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception err)
            {
                AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: GetAccountList): " + err.Message.ToString());
                // An error is reported as false, the same as having no such accounts, so callers
                // then take their wider query.
                return false;
            }
            finally
            {
                if (connAutomaticUpload.State != ConnectionState.Closed)
                    connAutomaticUpload.Close();
            }
        }

        /// <summary>
        /// Updates the transferstatus in the DB after a file is uploaded.
        /// </summary>
        /// <param name="objVOUploadFile"></param>
        public void AddUpdateFileDetailsInDB(ref VOUploadFile objVOUploadFile)
        {
            // Records the outcome of one file upload in UploadedFileHistory. The first row with
            // the same account ID, folder and file name and lTransferStatus 2 is updated in place;
            // if there is none, a new row is added.
            OleDbConnection connAutomaticUpload = new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                // The whole UploadedFileHistory table is loaded into memory, and the filtering is
                // done client-side with DataTable.Select.
                OleDbCommand cmdSelectUploadDetails = new OleDbCommand("select * from UploadedFileHistory", connAutomaticUpload);
                // OLE DB binds parameters by position, not by name, so the order of the
                // Parameters.Add calls below must match the order the markers appear in this
                // statement, ending with lUploadID for the WHERE clause.
                OleDbCommand cmdUpdateUploadTransferDetails = new OleDbCommand(@"Update UploadedFileHistory 
								set dtFileTransferDate = @dtFileTransferDate,lTransferStatus = @lTransferStatus,
                                lTransferErrorCode = @lTransferErrorCode, lRetryInstanceID = @lRetryInstanceID,
                                sInternalFileName = @sInternalFileName
								where lUploadID = @lUploadID", connAutomaticUpload);


                // Each parameter's SourceColumn tells the adapter which column of the changed
                // DataRow supplies the value when Update runs this command.
                cmdUpdateUploadTransferDetails.Parameters.Add("@dtFileTransferDate", OleDbType.Date);
                cmdUpdateUploadTransferDetails.Parameters["@dtFileTransferDate"].SourceColumn = "dtFileTransferDate";
                cmdUpdateUploadTransferDetails.Parameters.Add("@lTransferStatus", OleDbType.Integer);
                cmdUpdateUploadTransferDetails.Parameters["@lTransferStatus"].SourceColumn = "lTransferStatus";
                cmdUpdateUploadTransferDetails.Parameters.Add("@lTransferErrorCode", OleDbType.Integer);
                cmdUpdateUploadTransferDetails.Parameters["@lTransferErrorCode"].SourceColumn = "lTransferErrorCode";
                cmdUpdateUploadTransferDetails.Parameters.Add("@lRetryInstanceID", OleDbType.Integer);
                cmdUpdateUploadTransferDetails.Parameters["@lRetryInstanceID"].SourceColumn = "lRetryInstanceID";
                cmdUpdateUploadTransferDetails.Parameters.Add("@sInternalFileName", OleDbType.VarChar);
                cmdUpdateUploadTransferDetails.Parameters["@sInternalFileName"].SourceColumn = "sInternalFileName";
                cmdUpdateUploadTransferDetails.Parameters.Add("@lUploadID", OleDbType.Integer);
                cmdUpdateUploadTransferDetails.Parameters["@lUploadID"].SourceColumn = "lUploadID";

                connAutomaticUpload.Open();
                OleDbDataAdapter adapUploadTransferDetails = new OleDbDataAdapter(cmdSelectUploadDetails);
                adapUploadTransferDetails.UpdateCommand = cmdUpdateUploadTransferDetails;
                DataSet dsUploadTransferDetails = new DataSet();

                // Fill creates the DataSet's first table, which Tables[0] refers to from here on.
                // Its columns come from the table's schema.
                adapUploadTransferDetails.Fill(dsUploadTransferDetails);

                // The command builder supplies the INSERT (and DELETE) commands the adapter lacks,
                // because UpdateCommand was set explicitly. It has to exist before Update is
                // called, or the new-row branch has no INSERT to run.
                OleDbCommandBuilder objComBuilder = new OleDbCommandBuilder(adapUploadTransferDetails);
                // Quotes are doubled for the DataTable filter syntax as for SQL. For example,
                // account 5, folder F and file X.ddd give: lAccountID = 5 And sAccountFolder = 'F'
                // And sDTCOFileName = 'X.ddd' And lTransferStatus = 2.
                DataRow[] foundRows = dsUploadTransferDetails.Tables[0].Select("lAccountID = " + objVOUploadFile.AccountID + " And sAccountFolder = '" + objVOUploadFile.AccountDirectory.Replace("'", "''") +
                    "' And sDTCOFileName = '" + objVOUploadFile.FileName.Replace("'", "''") + "' And lTransferStatus = 2");


                // Only foundRows[0] is edited; any further rows matching the same filter keep
                // their old values.
                if (foundRows.Length != 0)
                {
                    int RowIndex = dsUploadTransferDetails.Tables[0].Rows.IndexOf(foundRows[0]);
                    // The update path stamps the current local time, while the insert path below
                    // takes UploadDate from the object.
                    dsUploadTransferDetails.Tables[0].Rows[RowIndex]["dtFileTransferDate"] = System.DateTime.Now;
                    dsUploadTransferDetails.Tables[0].Rows[RowIndex]["lTransferStatus"] = objVOUploadFile.UploadStatus;
                    dsUploadTransferDetails.Tables[0].Rows[RowIndex]["lTransferErrorCode"] = objVOUploadFile.ErrorCode;
                    dsUploadTransferDetails.Tables[0].Rows[RowIndex]["lRetryInstanceID"] = objVOUploadFile.RetryInstance;
                    dsUploadTransferDetails.Tables[0].Rows[RowIndex]["sInternalFileName"] = objVOUploadFile.InternalFileName;
                    // Update sends only changed rows, so exactly this edited row goes through the
                    // explicit UPDATE command.
                    adapUploadTransferDetails.Update(dsUploadTransferDetails);
                }
                else
                { 
                    // A new history row always starts with lDeletedFromUI and lRetryInstanceID at
                    // 0, whatever RetryInstance the object carries.
                    DataRow objRow = dsUploadTransferDetails.Tables[0].NewRow();
                    objRow["lAccountID"] = objVOUploadFile.AccountID;
                    objRow["sAccountFolder"] = objVOUploadFile.AccountDirectory;
                    objRow["sDTCOFileName"] = objVOUploadFile.FileName;
                    objRow["sInternalFileName"] = objVOUploadFile.InternalFileName;
                    objRow["sDrvSurname"] = objVOUploadFile.DrvSurname;
                    objRow["sDrvForename"] = objVOUploadFile.DrvForename;
                    objRow["sVRN"] = objVOUploadFile.VRN;
                    objRow["dtFileDownloadDate"] = objVOUploadFile.DownloadDate;
                    objRow["dtFileTransferDate"] = objVOUploadFile.UploadDate;
                    objRow["lDTCOFileType"] = objVOUploadFile.FileType;
                    objRow["lTransferStatus"] = objVOUploadFile.UploadStatus;
                    objRow["lDeletedFromUI"] = 0;
                    objRow["lTransferErrorCode"] = objVOUploadFile.ErrorCode;
                    objRow["lRetryInstanceID"] = 0;
                    dsUploadTransferDetails.Tables[0].Rows.Add(objRow);
                    // The added row is written through the builder-generated INSERT. Columns not
                    // set here are sent as DBNull unless the table defines defaults.
                    adapUploadTransferDetails.Update(dsUploadTransferDetails);
                }
            }
            catch (Exception err)
            {
                // On failure nothing is written back and the caller is not told; the in-memory
                // DataSet is simply discarded.
                AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: AddUpdateFileDetailsInDB): " + err.Message.ToString());
            }
            finally
            {
                if (connAutomaticUpload.State != ConnectionState.Closed)
                    connAutomaticUpload.Close();
            }
        }

        /// <summary>
        /// Updates the Chart status in the DB after a file is uploaded.
        /// </summary>
        /// <param name="objVOVDMLChart"></param>
        public void AddUpdateChartDetailsInDB(ref VOVDMLChart objVOVDMLChart)
        {
            // Records the outcome of one chart upload in UploadedChartHistory, using the same
            // load, match, update-or-insert pattern as AddUpdateFileDetailsInDB. Here the match is
            // on chart name, and the status must be 3 or 4.
            OleDbConnection connAutomaticUpload = new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                OleDbCommand cmdSelectUploadDetails = new OleDbCommand("select * from UploadedChartHistory", connAutomaticUpload);
                // As with the file history, the parameter Add order below must follow the marker
                // order in this statement, ending with lVDMLChartID for the WHERE clause.
                OleDbCommand cmdUpdateUploadTransferDetails = new OleDbCommand(@"Update UploadedChartHistory 
								set dtVDMLTransferDate = @dtVDMLTransferDate,lVDMLStatus = @lVDMLStatus,
                                sInternalVDMLName = @sInternalVDMLName, lRetryInstanceID = @lRetryInstanceID,
                                lTransferErrorCode = @lTransferErrorCode
								where lVDMLChartID = @lVDMLChartID", connAutomaticUpload);


                cmdUpdateUploadTransferDetails.Parameters.Add("@dtVDMLTransferDate", OleDbType.Date);
                cmdUpdateUploadTransferDetails.Parameters["@dtVDMLTransferDate"].SourceColumn = "dtVDMLTransferDate";
                cmdUpdateUploadTransferDetails.Parameters.Add("@lVDMLStatus", OleDbType.Integer);
                cmdUpdateUploadTransferDetails.Parameters["@lVDMLStatus"].SourceColumn = "lVDMLStatus";
                cmdUpdateUploadTransferDetails.Parameters.Add("@sInternalVDMLName", OleDbType.VarChar);
                cmdUpdateUploadTransferDetails.Parameters["@sInternalVDMLName"].SourceColumn = "sInternalVDMLName";
                cmdUpdateUploadTransferDetails.Parameters.Add("@lRetryInstanceID", OleDbType.Integer);
                cmdUpdateUploadTransferDetails.Parameters["@lRetryInstanceID"].SourceColumn = "lRetryInstanceID";
                cmdUpdateUploadTransferDetails.Parameters.Add("@lTransferErrorCode", OleDbType.Integer);
                cmdUpdateUploadTransferDetails.Parameters["@lTransferErrorCode"].SourceColumn = "lTransferErrorCode";
                cmdUpdateUploadTransferDetails.Parameters.Add("@lVDMLChartID", OleDbType.Integer);
                cmdUpdateUploadTransferDetails.Parameters["@lVDMLChartID"].SourceColumn = "lVDMLChartID";


                connAutomaticUpload.Open();
                OleDbDataAdapter adapUploadTransferDetails = new OleDbDataAdapter(cmdSelectUploadDetails);
                adapUploadTransferDetails.UpdateCommand = cmdUpdateUploadTransferDetails;
                DataSet dsUploadTransferDetails = new DataSet();

                adapUploadTransferDetails.Fill(dsUploadTransferDetails);

                OleDbCommandBuilder objComBuilder = new OleDbCommandBuilder(adapUploadTransferDetails);
                // Worked filter: account 5, folder F and chart C give lAccountID = 5 And
                // sAccountFolder = 'F' And sVDMLName = 'C' And lVDMLStatus in(3,4).
                // GetRetryInstanceOfVDML matches only status 3.
                DataRow[] foundRows = dsUploadTransferDetails.Tables[0].Select("lAccountID = " + objVOVDMLChart.AccountID + " And sAccountFolder = '" + objVOVDMLChart.AccountDirectory.Replace("'", "''") +
                    "' And sVDMLName = '" + objVOVDMLChart.VDMLName.Replace("'", "''") + "' And lVDMLStatus in(3,4)");


                // Only the first matching row is edited. Its transfer date becomes the current
                // local time, not the object's UploadDate.
                if (foundRows.Length != 0)
                {
                    int RowIndex = dsUploadTransferDetails.Tables[0].Rows.IndexOf(foundRows[0]);
                    dsUploadTransferDetails.Tables[0].Rows[RowIndex]["dtVDMLTransferDate"] = System.DateTime.Now;
                    dsUploadTransferDetails.Tables[0].Rows[RowIndex]["lVDMLStatus"] = objVOVDMLChart.UploadStatus;
                    dsUploadTransferDetails.Tables[0].Rows[RowIndex]["sInternalVDMLName"] = objVOVDMLChart.InternalVDMLName;
                    dsUploadTransferDetails.Tables[0].Rows[RowIndex]["lRetryInstanceID"] = objVOVDMLChart.RetryInstance;
                    dsUploadTransferDetails.Tables[0].Rows[RowIndex]["lTransferErrorCode"] = objVOVDMLChart.ErrorCode;
                    adapUploadTransferDetails.Update(dsUploadTransferDetails);
                }
                else
                {

                    // The new chart row stores dtChartStartDate and starts lDeletedFromUI and
                    // lRetryInstanceID at 0.
                    DataRow objRow = dsUploadTransferDetails.Tables[0].NewRow();
                    objRow["lAccountID"] = objVOVDMLChart.AccountID;
                    objRow["sAccountFolder"] = objVOVDMLChart.AccountDirectory;
                    objRow["sVDMLName"] = objVOVDMLChart.VDMLName;
                    objRow["sInternalVDMLName"] = objVOVDMLChart.InternalVDMLName;
                    objRow["sDrvSurname"] = objVOVDMLChart.DrvSurname;
                    objRow["sDrvForename"] = objVOVDMLChart.DrvForename;
                    objRow["sVRN"] = objVOVDMLChart.VRN;
                    objRow["dtChartStartDate"] = objVOVDMLChart.ChartStartDate;
                    objRow["dtVDMLTransferDate"] = objVOVDMLChart.UploadDate;
                    objRow["lVDMLStatus"] = objVOVDMLChart.UploadStatus;
                    objRow["lDeletedFromUI"] = 0;
                    objRow["lRetryInstanceID"] = 0;
                    objRow["lTransferErrorCode"] = objVOVDMLChart.ErrorCode;
                    dsUploadTransferDetails.Tables[0].Rows.Add(objRow);
                    // This goes through the builder's INSERT, because the row state is Added.
                    adapUploadTransferDetails.Update(dsUploadTransferDetails);
                }
            }
            catch (Exception err)
            {
                AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: AddUpdateChartDetailsInDB): " + err.Message.ToString());
            }
            finally
            {
                if (connAutomaticUpload.State != ConnectionState.Closed)
                    connAutomaticUpload.Close();
            }
        }

        /// <summary>
        /// Log information about errors during automatic upload 
        /// </summary>
        /// <param name="objVOErrorMessageLog">Object containing the details of error occurred</param>
        public void LogErrorCode(ref VOErrorMessageLog objVOErrorMessageLog)
        {
            OleDbConnection connErrorLog = new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                connErrorLog.Open();

                // Adds an error to ErrorMessageLog only once per pair of error code and account
                // name. The SELECT checks whether that pair is already present.
                OleDbCommand cmdSelect = new OleDbCommand("Select * from ErrorMessageLog where lErrorCode = " + objVOErrorMessageLog.ErrorCode + " and sAccountName = '" + objVOErrorMessageLog.AccountName.Replace("'", "''") + "'", connErrorLog);
                OleDbDataReader drLog = cmdSelect.ExecuteReader();
                if (!drLog.HasRows)
                {
                    // The INSERT names no columns, so it depends on ErrorMessageLog having exactly
                    // two columns: first the code, then the account name. Quotes in the name are
                    // doubled.
                    OleDbCommand cmdInsertErrorLog = new OleDbCommand("Insert into ErrorMessageLog values(" + objVOErrorMessageLog.ErrorCode + ",'" + objVOErrorMessageLog.AccountName.Replace("'", "''") + "')", connErrorLog);
                    cmdInsertErrorLog.ExecuteNonQuery();
                }
                // When the pair already exists, nothing is written and the reader is just closed.
                drLog.Close();
            }
            catch (Exception err)
            {
                AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: LogErrorCode): " + err.Message.ToString());
            }
            finally
            {
                if (connErrorLog.State != ConnectionState.Closed)
                    connErrorLog.Close();
            }
        }

        /// <summary>
        /// Deletes that log table after logging the details
        /// </summary>
        public void DeleteErrorLog()
        {
            OleDbConnection connErrorLog = new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                // Deletes every row of ErrorMessageLog, so codes logged earlier can be inserted
                // again by LogErrorCode.
                OleDbCommand cmdDeleteErrorLog = new OleDbCommand("Delete from ErrorMessageLog", connErrorLog);
                connErrorLog.Open();
                cmdDeleteErrorLog.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: DeleteErrorLog): " + err.Message.ToString());
            }
            finally
            {
                if (connErrorLog.State != ConnectionState.Closed)
                    connErrorLog.Close();
            }
        }

        /// <summary>
        /// Gets the Chart Upload Status of a particular account under automatic upload
        /// </summary>
        /// <param name="iAccountID">Account ID corresponding to a account</param>
        /// <returns>Status of a chart upload (True or False)</returns>
        public bool GetChartUploadStatus(int iAccountID)
        {
            // Starts as false, so an unknown account ID, or an error before any row is read,
            // reports that chart upload is off.
            bool bStatus = false;
            AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
            OleDbConnection connChartUpload = new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                OleDbCommand cmdSelectChartUploadStatus = new OleDbCommand("select bUploadChart from AccountDetail where lAccountID = " + iAccountID, connChartUpload);
                connChartUpload.Open();

                OleDbDataReader drChartUploadStatus = cmdSelectChartUploadStatus.ExecuteReader();

                if (drChartUploadStatus.HasRows == true)
                {
                    // If several rows share the account ID, the loop overwrites bStatus each time,
                    // and the last row read decides the result.
                    while (drChartUploadStatus.Read())
                    {
                        // Convert.ToBoolean throws on a DBNull column value. That lands in the
                        // catch, which returns whatever bStatus held at that point.
                        if (Convert.ToBoolean(drChartUploadStatus["bUploadChart"]))
                        {
                            bStatus = true;
                        }
                        else
                        {
                            bStatus = false;
                        }
                    }
                }
                drChartUploadStatus.Close();
                return bStatus;
            }
            catch (Exception err)
            {
                // Errors are logged and answered with the current bStatus value.
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: GetChartUploadStatus): " + err.Message.ToString());
                return bStatus;
            }
            finally
            {
                if (connChartUpload.State != ConnectionState.Closed)
                    connChartUpload.Close();
            }
        }

        /// <summary>
        /// Gets the list of DDD file to deleted from the PC.
        /// </summary>
        /// <param name="iMonth">The cut-off duration</param>
        /// <param name="dsDTCOFile">The list of DDD file detail</param>
        public void GetListOfDTCOFileForDelete(int iMonth, ref DataSet dsDTCOFile)
        {
            OleDbConnection connAutoUpload =
                new OleDbConnection(RegistryHandler.GetConnectionString());

            try
            {
                // Lists the folder, internal file name and transfer status of upload history rows
                // older than the cut-off. With iMonth = 6 the condition is dtFileTransferDate <
                // DateAdd('m', -6, Now()), which is six calendar months before the database's
                // current time.
                OleDbCommand cmdSelectDTCOFile = new OleDbCommand
                {
                    Connection = connAutoUpload,
                    CommandText = "select sAccountFolder, sInternalFileName, lTransferStatus from UploadedFileHistory where dtFileTransferDate < DateAdd ('m', -" + iMonth + ", Now())"
                };

                connAutoUpload.Open();

                OleDbDataAdapter adapSelect = new OleDbDataAdapter(cmdSelectDTCOFile);
                // Rows are added to the caller's DataSet. Rows with a NULL transfer date fail the
                // comparison and are never listed.
                adapSelect.Fill(dsDTCOFile);
            }
            catch (Exception err)
            {
                AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: GetListOfDTCOFileForDelete): " + err.Message.ToString());
            }
            finally
            {
                if (connAutoUpload.State != ConnectionState.Closed)
                    connAutoUpload.Close();
            }
        }

        /// <summary>
        /// Gets the list of VDML chart files to deleted from the PC.
        /// </summary>
        /// <param name="iMonth">The cut-off duration</param>
        /// <param name="dsVDMLFile">The list of VDML file detail</param>
        public void GetListOfVDMLFileForDelete(int iMonth, ref DataSet dsVDMLFile)
        {
            OleDbConnection connAutoUpload =
                new OleDbConnection(RegistryHandler.GetConnectionString());

            try
            {
                // Same cut-off as the file list, applied to dtVDMLTransferDate in
                // UploadedChartHistory. It returns only the folder and internal chart name, with
                // no status column.
                OleDbCommand cmdSelectDTCOFile = new OleDbCommand
                {
                    Connection = connAutoUpload,
                    CommandText = "select sAccountFolder,sInternalVDMLName from UploadedChartHistory where dtVDMLTransferDate < DateAdd ('m', -" + iMonth + ", Now())"
                };

                connAutoUpload.Open();

                OleDbDataAdapter adapSelect = new OleDbDataAdapter(cmdSelectDTCOFile);
                adapSelect.Fill(dsVDMLFile);
            }
            catch (Exception err)
            {
                AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: GetListOfVDMLFileForDelete): " + err.Message.ToString());
            }
            finally
            {
                if (connAutoUpload.State != ConnectionState.Closed)
                    connAutoUpload.Close();
            }
        }

        /// <summary>
        /// Delete the details of files which are already transfered
        /// </summary>
        /// <param name="iMonth">A time duration based on which the delete is done</param>
        public void DeleteOldRecords(int iMonth)
        {
            OleDbConnection connAutoUpload =
                new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                // Removes upload history rows older than iMonth months, using the same DateAdd
                // condition as GetListOfDTCOFileForDelete. A list taken from that method with the
                // same iMonth therefore describes the rows removed here.
                OleDbCommand cmdDeleteUpload = new OleDbCommand
                {
                    Connection = connAutoUpload,
                    CommandText = "Delete from UploadedFileHistory where dtFileTransferDate < DateAdd ('m', -" + iMonth + ", Now())"
                };

                OleDbCommand cmdDeleteChart = new OleDbCommand
                {
                    Connection = connAutoUpload,
                    CommandText = "Delete from UploadedChartHistory where dtVDMLTransferDate < DateAdd ('m', -" + iMonth + ", Now())"
                };

                connAutoUpload.Open();
                // The two deletes run in sequence with no transaction. If the file history delete
                // throws, the chart history delete is never attempted, and anything already
                // deleted stays deleted.
                cmdDeleteUpload.ExecuteNonQuery();
                cmdDeleteChart.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: DeleteOldRecords): " + err.Message.ToString());
            }
            finally
            {
                if (connAutoUpload.State != ConnectionState.Closed)
                    connAutoUpload.Close();
            }
        }

        /// <summary>
        /// Gets the getRetryInstance of the DDD File which failed to upload
        /// </summary>
        /// <param name="objVOUploadFile"></param>
        /// <returns>RetryInstance</returns>
        public int GetRetryInstance(ref VOUploadFile objVOUploadFile)
        {
            // -1 is returned when no history row with lTransferStatus 2 matches the file, or when
            // the query fails before any row is read.
            int iRetryInstance = -1;

            OleDbConnection connAutomaticUpload = new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                // Uses the same account, folder, file name and status 2 filter that
                // AddUpdateFileDetailsInDB uses to pick the row it updates.
                OleDbCommand cmdSelectRetryInstance = new OleDbCommand("select lRetryInstanceID from UploadedFileHistory where lAccountID = " + objVOUploadFile.AccountID + " And sAccountFolder = '" + objVOUploadFile.AccountDirectory.Replace("'", "''") +
                    "' And sDTCOFileName = '" + objVOUploadFile.FileName.Replace("'", "''") + "' And lTransferStatus = 2", connAutomaticUpload);
                connAutomaticUpload.Open();

                OleDbDataReader drRetryInstance = cmdSelectRetryInstance.ExecuteReader();

                if (drRetryInstance.HasRows == true)
                {
                    // With several matching rows, the value from the last row read is returned. A
                    // DBNull value throws in Convert.ToInt32 and falls through to the catch.
                    while (drRetryInstance.Read())
                    {
                        iRetryInstance = Convert.ToInt32(drRetryInstance["lRetryInstanceID"]);
                    }
                }
                drRetryInstance.Close();
                return iRetryInstance;
            }
            catch (Exception err)
            {
                AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: GetRetryInstance): " + err.Message.ToString());
                return iRetryInstance;
            }
            finally
            {
                if (connAutomaticUpload.State != ConnectionState.Closed)
                    connAutomaticUpload.Close();
            }
        }

        /// <summary>
        /// Updates the Transfer date of a particular account
        /// </summary>
        /// <param name="iAccountID">The account id of a particular account</param>
        public void UpdateTransferDate(int iAccountID)
        {
            OleDbConnection connAutomaticUpload =
                new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                // Now() is evaluated by the database engine, so the stored date is the engine's
                // clock, not DateTime.Now in this process.
                OleDbCommand cmdTransferDate = new OleDbCommand("Update AccountDetail set dtLastTransferdDate = Now() where lAccountID = " + iAccountID, connAutomaticUpload);
                connAutomaticUpload.Open();
                cmdTransferDate.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: UpdateTransferDate): " + err.Message.ToString());
            }
            finally
            {
                if (connAutomaticUpload.State != ConnectionState.Closed)
                    connAutomaticUpload.Close();
            }
        }

        /// <summary>
        /// Updates the chart upload status of a particular account
        /// </summary>
        /// <param name="bChartUpload">Chart Upload status</param>
        /// <param name="iAccountID">The accountID of the account</param>
        public void UpdateChartUploadStatus(bool bChartUpload, int iAccountID)
        {
            OleDbConnection connAutomaticUpload =
                new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                // The bool is concatenated as its .NET text, so true gives "Update AccountDetail
                // set bUploadChart = True where lAccountID = 7", which the SQL reads as a boolean
                // literal.
                OleDbCommand cmdUpdateChartUploadStatus = new OleDbCommand("Update AccountDetail set bUploadChart = " + bChartUpload + " where lAccountID = " + iAccountID, connAutomaticUpload);
                connAutomaticUpload.Open();
                cmdUpdateChartUploadStatus.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: UpdateChartUploadStatus): " + err.Message.ToString());
            }
            finally
            {
                if (connAutomaticUpload.State != ConnectionState.Closed)
                    connAutomaticUpload.Close();
            }
        }

        /// <summary>
        /// Gets the retryInstance of the Chart whose upload is failed
        /// </summary>
        /// <param name="objVOVDMLChart">The chart whose retry instance is looked up</param>
        /// <returns>RetryInstance</returns>
        public int GetRetryInstanceOfVDML(ref VOVDMLChart objVOVDMLChart)
        {
            // -1 is returned when no chart row is found or the query fails first. A found row's
            // DBNull retry value also ends in the catch.
            int iRetryInstance = -1;

            OleDbConnection connAutomaticUpload = new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                // Matches only lVDMLStatus 3, while AddUpdateChartDetailsInDB also reuses rows
                // with status 4. A status-4 row is updated there but gives -1 here.
                OleDbCommand cmdSelectRetryInstance = new OleDbCommand("select lRetryInstanceID from UploadedChartHistory where lAccountID = " + objVOVDMLChart.AccountID + " And sAccountFolder = '" + objVOVDMLChart.AccountDirectory.Replace("'", "''") +
                    "' And sVDMLName = '" + objVOVDMLChart.VDMLName.Replace("'", "''") + "' And lVDMLStatus = 3", connAutomaticUpload);
                connAutomaticUpload.Open();

                OleDbDataReader drRetryInstance = cmdSelectRetryInstance.ExecuteReader();

                if (drRetryInstance.HasRows == true)
                {
                    while (drRetryInstance.Read())
                    {
                        iRetryInstance = Convert.ToInt32(drRetryInstance["lRetryInstanceID"]);
                    }
                }
                drRetryInstance.Close();
                return iRetryInstance;
            }
            catch (Exception err)
            {
                AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: GetRetryInstanceOfVDML): " + err.Message.ToString());
                return iRetryInstance;
            }
            finally
            {
                if (connAutomaticUpload.State != ConnectionState.Closed)
                    connAutomaticUpload.Close();
            }
        }
        
        /// <summary>
        /// Gets the list of files for which retry is invoked
        /// </summary>
        /// <param name="dsRetryFile">The list of files</param>
        /// <param name="iAccountID">The accountID of a particular account</param>
        /// <param name="iUploadType">User selected upload type</param>
        public void GetFilesInRetry(ref DataSet dsRetryFile,int iAccountID, int iUploadType)
        {
            OleDbConnection connAutomaticUpload =
                new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                OleDbCommand cmdSelect;
                // iUploadType 0 selects from the file history; any other value, not just 1,
                // selects from the chart history.
                if (iUploadType == 0)
                {
                    // The first column, lUploadID, is the key UpdateFilesInRetry matches when
                    // called with iUploadType 0.
                    cmdSelect = new OleDbCommand("select lUploadID, sAccountFolder, sDTCOFileName from UploadedFileHistory where lTransferStatus = 2 And lAccountID = " + iAccountID, connAutomaticUpload);
                }
                else
                {
                    // Chart rows waiting for retry carry lVDMLStatus 3. The first column,
                    // lVDMLChartID, is the key UpdateFilesInRetry matches for non-zero upload
                    // types.
                    cmdSelect = new OleDbCommand("select lVDMLChartID, sAccountFolder, sVDMLName from UploadedChartHistory where lVDMLStatus = 3 And lAccountID = " + iAccountID, connAutomaticUpload);
                }
                connAutomaticUpload.Open();

                OleDbDataAdapter adapSelect = new OleDbDataAdapter(cmdSelect);
                // Rows are added to the caller's DataSet. The column names differ by upload type,
                // so readers must use the matching names.
                adapSelect.Fill(dsRetryFile);
            }
            catch (Exception err)
            {
                AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: GetFilesInRetry): " + err.Message.ToString());
            }
            finally
            {
                if (connAutomaticUpload.State != ConnectionState.Closed)
                    connAutomaticUpload.Close();
            }
        }

        /// <summary>
        /// Updates the Table which ahs the files for which the retry is to be invoked
        /// </summary>
        /// <param name="iFileID">The FileID of a particular file</param>
        /// <param name="iUploadType">User selected upload type</param>
        public void UpdateFilesInRetry(int iFileID, int iUploadType)
        {
            OleDbConnection connAutomaticUpload =
                new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                OleDbCommand cmdUpdateStatus;
                // Uses the same split as GetFilesInRetry: 0 means the file history, and every
                // other value means the chart history.
                if ( iUploadType == 0 )
                {
                    // Moves the file row from status 2 to 1 and sets error code 226 with the
                    // engine's Now(). GetFilesInRetry and GetRetryInstance then stop returning it,
                    // because they select status 2.
                    cmdUpdateStatus = new OleDbCommand("Update UploadedFileHistory set dtFileTransferDate = Now(), lTransferStatus = 1, lTransferErrorCode = 226 where lUploadID = " + iFileID, connAutomaticUpload);
                }
                else
                {
                    // Moves the chart row to status 2. Because GetFilesInRetry and
                    // GetRetryInstanceOfVDML select status 3, the row drops out of both.
                    cmdUpdateStatus = new OleDbCommand("Update UploadedChartHistory set dtVDMLTransferDate = Now(), lVDMLStatus = 2, lTransferErrorCode = 226 where lVDMLChartID = " + iFileID, connAutomaticUpload);
                }
                connAutomaticUpload.Open();
                cmdUpdateStatus.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: UpdateFilesInRetry): " + err.Message.ToString());
            }
            finally
            {
                if (connAutomaticUpload.State != ConnectionState.Closed)
                    connAutomaticUpload.Close();
            }
        }

        /// <summary>
        /// To get the folder path for Master data of a particular account
        /// </summary>
        /// <param name="strAccountName">The accountNam of a particular account</param>
        /// <returns>The path of Master data</returns>
        public string GetFolderPathForMasterData(string strAccountName)
        {
            OleDbConnection connAutomaticUpload =
                new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                // If several accounts share the name, Top 1 with Order By lAccountID returns the
                // folder of the one with the lowest ID.
                OleDbCommand cmdSelect = new OleDbCommand("Select Top 1  sAccountFolder from AccountDetail Where sAccountName = '" + strAccountName.Replace("'", "''") + "' Order By lAccountID", connAutomaticUpload);
                connAutomaticUpload.Open();
                // ExecuteScalar gives null when no row matches, and Convert.ToString turns null or
                // DBNull into an empty string. Callers therefore get "" for an unknown name and
                // null only on an error.
                return Convert.ToString(cmdSelect.ExecuteScalar());
            }
            catch (Exception err)
            {
                AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: GetFolderPathForMasterData): " + err.Message.ToString());
                return null;
            }
            finally
            {
                if (connAutomaticUpload.State != ConnectionState.Closed)
                    connAutomaticUpload.Close();
            }
        }

        /// <summary>
        /// Checks if the Settings are modified
        /// </summary>
        /// <returns>True or False</returns>
        public bool IsSettingsModified()
        {
            OleDbConnection connAutomaticUpload =
                new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                // Reads the setting row with lSettingID 10. Its text is converted to an integer,
                // and only the value 1 counts as modified.
                OleDbCommand cmdSelect = new OleDbCommand("Select sUserSetting from UserSettings Where lSettingID = 10", connAutomaticUpload);
                connAutomaticUpload.Open();
                // No row yields null, which Convert.ToInt32 turns into 0 (not modified).
                // Non-numeric text throws and is reported as false through the catch.
                int iModified = Convert.ToInt32(cmdSelect.ExecuteScalar());
                if (iModified == 1)
                    return true;
                else
                    return false;
            }
            catch (Exception err)
            {
                AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: IsSettingsModified): " + err.Message.ToString());
                return false;
            }
            finally
            {
                if (connAutomaticUpload.State != ConnectionState.Closed)
                    connAutomaticUpload.Close();
            }
        }

        /// <summary>
        /// Updates the settings
        /// </summary>
        public void SetSettings()
        {
            OleDbConnection connAutomaticUpload =
            new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                // Writes '0' to the same row IsSettingsModified reads, so that method returns
                // false afterwards until the value is set to 1 again.
                OleDbCommand cmdUpdate = new OleDbCommand("Update UserSettings set sUserSetting = '0' Where lSettingID = 10", connAutomaticUpload);
                connAutomaticUpload.Open();
                cmdUpdate.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: SetSettings): " + err.Message.ToString());
            }
            finally
            {
                if (connAutomaticUpload.State != ConnectionState.Closed)
                    connAutomaticUpload.Close();
            }
        }

        /// <summary>
        /// Updates the status of an account
        /// </summary>
        /// <param name="lAccountID">The accountID of the account to be updated</param>
        public void UpdateAccountStatus(int lAccountID)
        {
            AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
            OleDbConnection connAutomaticUpload =
            new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                // Clearing bAccountUpdated removes the account from GetAccounts, from both
                // GetAccountList methods and from the count behind GetAccountList(), because all
                // of them require bAccountUpdated = true.
                OleDbCommand cmdUpdate = new OleDbCommand("Update AccountDetail set bAccountUpdated = 0 where lAccountID  = " + lAccountID, connAutomaticUpload);
                connAutomaticUpload.Open();
                cmdUpdate.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: UpdateAccountStatus): " + err.Message.ToString());
            }
            finally
            {
                if (connAutomaticUpload.State != ConnectionState.Closed)
                    connAutomaticUpload.Close();
            }
        }

        /// <summary>
        /// Gets the detail of Languages from Database
        /// </summary>
        /// <param name="dsLanguages">Reference of Dataset where the data is copied</param>
        public void GetLanguageDetails(ref DataSet dsLanguages)
        {
            AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
            OleDbConnection connAutomaticUpload = new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                OleDbCommand cmdSelectLanguages = new OleDbCommand("select sLangShortCode, sCultureCode from Languages", connAutomaticUpload);

                OleDbDataAdapter adapLanguages = new OleDbDataAdapter(cmdSelectLanguages);
                connAutomaticUpload.Open();
                // Rows are loaded into a table named Languages in the caller's DataSet. A second
                // call adds the rows again, because no primary key is set for Fill to merge on.
                adapLanguages.Fill(dsLanguages, "Languages");
            }
            catch (Exception err)
            {
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: GetLanguageDetails): " + err.Message.ToString());
            }
            finally
            {
                if (connAutomaticUpload.State != ConnectionState.Closed)
                    connAutomaticUpload.Close();
            }
        }

        /// <summary>
        /// Sets the DownloadUpdates user setting.
        /// </summary>
        public void UpdateSettingsforUpdate()
        {
            AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
            OleDbConnection connAutomaticUpload = new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                // Sets sUserSetting to 1 on every UserSettings row whose sParamName is
                // DownloadUpdates.
                OleDbCommand cmdUpdateSettings = new OleDbCommand("Update UserSettings  set sUserSetting = 1 where sParamName = 'DownloadUpdates'", connAutomaticUpload);
                connAutomaticUpload.Open();
                cmdUpdateSettings.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: UpdateSettingsforUpdate): " + err.Message.ToString());
            }
            finally
            {
                if (connAutomaticUpload.State != ConnectionState.Closed)
                    connAutomaticUpload.Close();
            }
        }

        /// <summary>
        /// To check if any event has triggered
        /// </summary>
        /// <returns>True or False</returns>
        public bool IsEventTriggered()
        {
            OleDbConnection connAutomaticUpload = new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                // Any Event row with iStatus 0 makes this return true.
                OleDbCommand cmdEvent = new OleDbCommand("Select count(*) from Event Where iStatus = 0", connAutomaticUpload);
                connAutomaticUpload.Open();
                int iEventTriggered = Convert.ToInt32(cmdEvent.ExecuteScalar());
                if (iEventTriggered > 0)
                {
                    return true;
                }
                else
                    return false;
            }
            catch (Exception)
            {
                // Errors here are not logged; for example, a missing Event table just reads as no
                // event.
                return false;
            }
            finally
            {
                if (connAutomaticUpload.State != ConnectionState.Closed)
                    connAutomaticUpload.Close();
            }
        }

        /// <summary>
        /// Gets the type of event
        /// </summary>
        /// <returns>Event type</returns>
        public int GetEventType()
        {
            int iEventType = -1;
            OleDbConnection connAutomaticUpload = new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                // ExecuteScalar returns the type of the first pending row only. Other pending
                // events are not seen until this one's status changes.
                OleDbCommand cmdSelect = new OleDbCommand("Select iEventTypeID from Event Where iStatus = 0", connAutomaticUpload);
                connAutomaticUpload.Open();
                // With no pending row, ExecuteScalar returns null and Convert.ToInt32 gives 0, so
                // the result is 0, not -1. -1 comes back only when an exception occurs.
                iEventType = Convert.ToInt32(cmdSelect.ExecuteScalar());
                return iEventType;
            }
            catch (Exception)
            {
                return iEventType;
            }
            finally
            {
                if (connAutomaticUpload.State != ConnectionState.Closed)
                    connAutomaticUpload.Close();
            }
        }

        /// <summary>
        /// To get Server URL
        /// </summary>
        /// <returns>Server URL</returns>
        public string GetServerURL()
        {
            OleDbConnection connAutomaticUpload = new OleDbConnection(RegistryHandler.GetConnectionString());
            try
            {
                // Reads the text parameter of the pending event whose type is 1. As in
                // GetFolderPathForMasterData, no row gives "" and an error gives null.
                OleDbCommand cmdServerURL = new OleDbCommand("Select sParameter from Event Where iStatus = 0 and iEventTypeID = 1", connAutomaticUpload);
                connAutomaticUpload.Open();
                return Convert.ToString(cmdServerURL.ExecuteScalar());
            }
            catch (Exception err)
            {
                AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
                objAutomaticUploadCommon.LoggingUtility("Exception(DAAutomaticUpload: GetServerURL): " + err.Message.ToString());
                return null;
            }
            finally
            {
                if (connAutomaticUpload.State != ConnectionState.Closed)
                    connAutomaticUpload.Close();
            }
        }

        /// <summary>
        /// Update the Event Table
        /// </summary>
        /// <param name="iStatus">Status of the Event</param>
        /// <param name="iErrorCode">The error code</param>
        /// <param name="iEventType">The type of event</param>
        public void UpdateEvent(int iStatus, int iErrorCode, int iEventType)
        {
            OleDbConnection connAutomaticUpload =
                new OleDbConnection(RegistryHandler.GetConnectionString());
            OleDbCommand objCmdUpdate = null;
            try
            {
                // The WHERE clause filters on event type only, so every Event row of that type
                // gets the new status and error code, whether it was pending or not.
                objCmdUpdate =
                new OleDbCommand(" Update Event set iStatus = " + iStatus + ", iErrorCode = " + iErrorCode + " Where iEventTypeID = " + iEventType, connAutomaticUpload);

                connAutomaticUpload.Open();
                objCmdUpdate.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                AutomaticUploadCommon objAutomaticUploadCommon = new AutomaticUploadCommon();
                objAutomaticUploadCommon.LoggingUtility("Exception:DAAutomaticUpload: UpdateEvent(): " + err.Message.ToString());
                // The failing SQL text is logged as well, so the exact values sent can be seen in
                // the log.
                objAutomaticUploadCommon.LoggingUtility("Exception: for UpdateCommand: " + objCmdUpdate.CommandText.ToString());
            }
            finally
            {
                if (connAutomaticUpload.State != ConnectionState.Closed)
                    connAutomaticUpload.Close();
            }
        }
		
		/// <summary>
		/// Checks whether a table with the given name exists by asking the connection's schema for
		/// the tables collection. Any error, including a failed Open, is answered with false and is
		/// not logged.
		/// </summary>
		public bool IsTableExist(string sTableName)
        {
            OleDbConnection connAutomaticUpload =
                new OleDbConnection(RegistryHandler.GetConnectionString());

			try
			{
				connAutomaticUpload.Open();
			
				// The positions follow the OLE DB tables schema restrictions: catalog, schema,
				// then table name. Leaving the first two null means any catalog and schema match.
				string[] restrictions = {null, null, sTableName};
				DataTable dtSchema = connAutomaticUpload.GetSchema("tables", restrictions);
				
				if(dtSchema.Rows.Count > 0)
                    return true;
				else
					return false;
			}
			catch(Exception)
			{
				return false;
			}
			finally
            {
                // Unlike the other methods, this closes only when the state is exactly Open.
                if (connAutomaticUpload.State == ConnectionState.Open)
                    connAutomaticUpload.Close();
            }
		}

        /// <summary>
        /// Runs a fixed CREATE TABLE statement for the Event table. Any error, such as the table
        /// already existing, is discarded without logging.
        /// </summary>
        public void CreateTable(string sTableName)
        {
            OleDbConnection connAutomaticUpload =
                new OleDbConnection(RegistryHandler.GetConnectionString());

            try
            {
                // The columns match the ones the Event queries in this class use: an auto-numbered
                // key, iEventTypeID, a 50-character sParameter, iStatus and iErrorCode.
                OleDbCommand objCmdCreateTable = new OleDbCommand("CREATE TABLE Event (iEventID AUTOINCREMENT PRIMARY KEY,iEventTypeID INTEGER,sParameter TEXT(50),iStatus INTEGER,iErrorCode INTEGER)", connAutomaticUpload);
				connAutomaticUpload.Open();
                objCmdCreateTable.ExecuteNonQuery(); 
            }
            catch(Exception)
            {
            }
            finally
            {
                if (connAutomaticUpload.State == ConnectionState.Open)
                    connAutomaticUpload.Close();
            }
        }
    }
}
