using Microsoft.Win32;

namespace TISWebAutomaticUploadCommon
{
    /// <summary>
    /// Reads the settings that the installer keeps in the registry
    /// </summary>
    public class RegistryHandler
    {
        /// <summary>
        /// Gets the connection string of the service's Access database, from the path that the installer keeps in the registry
        /// </summary>
        /// <returns>The connection string</returns>
        public static string GetConnectionString()
        {
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\TIS-WebAutomaticUpload");
            return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + regKey.GetValue("DBPath");
        }
    }
}
