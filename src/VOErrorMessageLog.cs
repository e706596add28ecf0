namespace VOTISWebAutomaticUpload
{
    /// <summary>
    /// Value object of an error that occurred during automatic upload of an account
    /// </summary>
    public class VOErrorMessageLog
    {
        /// <summary>
        /// With AccountName, kept once per pair in ErrorMessageLog.
        /// </summary>
        public int ErrorCode { get; set; }
        public string AccountName { get; set; }
    }
}
