using System;
using System.IO;

namespace TISWebAutomaticUploadCommon
{
    /// <summary>
    /// Common utilities of the Automatic Upload service
    /// </summary>
    public class AutomaticUploadCommon
    {
        private string strCommonAppPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "TIS-WebAutomaticUpload");

        /// <summary>
        /// Appends a message, with date and time, as one line to the service's log file
        /// </summary>
        /// <param name="strMessage">The message to log</param>
        public void LoggingUtility(string strMessage)
        {
            Directory.CreateDirectory(strCommonAppPath);
            File.AppendAllText(Path.Combine(strCommonAppPath, "AutomaticUpload.log"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + strMessage + Environment.NewLine);
        }
    }
}
