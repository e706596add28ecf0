CREATE TABLE UserSettings (lSettingID AUTOINCREMENT PRIMARY KEY, sParamName TEXT, sUserSetting TEXT);
INSERT INTO UserSettings (lSettingID, sParamName, sUserSetting) VALUES (10, 'SettingsModified', '0');
INSERT INTO UserSettings (lSettingID, sParamName, sUserSetting) VALUES (11, 'DownloadUpdates', '0');
CREATE TABLE AccountDetail (lAccountID AUTOINCREMENT PRIMARY KEY, sAccountName TEXT, sAccountFolder TEXT, bUpload YESNO, bUploadInvoke YESNO, bAccountUpdated YESNO, bUploadChart YESNO, dtLastTransferdDate DATETIME);
CREATE TABLE UploadedFileHistory (lUploadID AUTOINCREMENT PRIMARY KEY, lAccountID INTEGER, sAccountFolder TEXT, sDTCOFileName TEXT, sInternalFileName TEXT, sDrvSurname TEXT, sDrvForename TEXT, sVRN TEXT, dtFileDownloadDate DATETIME, dtFileTransferDate DATETIME, lDTCOFileType INTEGER, lTransferStatus INTEGER, lDeletedFromUI INTEGER, lTransferErrorCode INTEGER, lRetryInstanceID INTEGER);
CREATE TABLE UploadedChartHistory (lVDMLChartID AUTOINCREMENT PRIMARY KEY, lAccountID INTEGER, sAccountFolder TEXT, sVDMLName TEXT, sInternalVDMLName TEXT, sDrvSurname TEXT, sDrvForename TEXT, sVRN TEXT, dtChartStartDate DATETIME, dtVDMLTransferDate DATETIME, lVDMLStatus INTEGER, lDeletedFromUI INTEGER, lRetryInstanceID INTEGER, lTransferErrorCode INTEGER);
CREATE TABLE ErrorMessageLog (lErrorCode INTEGER, sAccountName TEXT);
CREATE TABLE Languages (sLangShortCode TEXT, sCultureCode TEXT);
