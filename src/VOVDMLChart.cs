/*
 * Carries one VDML chart's data like VOUploadFile does, with ChartStartDate where that has
 * DownloadDate, and with no FileType.
 */
using System;

namespace VOTISWebAutomaticUpload
{
    /// <summary>
    /// Value object of a VDML chart that the service uploads
    /// </summary>
    public class VOVDMLChart
    {
        public int AccountID { get; set; }
        public string AccountDirectory { get; set; }
        public string VDMLName { get; set; }
        public string InternalVDMLName { get; set; }
        public string DrvSurname { get; set; }
        public string DrvForename { get; set; }
        public string VRN { get; set; }
        public DateTime ChartStartDate { get; set; }
        public DateTime UploadDate { get; set; }
        /// <summary>
        /// Unless set, these codes are 0, the dates are DateTime.MinValue and the strings are null.
        /// </summary>
        public int UploadStatus { get; set; }
        public int ErrorCode { get; set; }
        public int RetryInstance { get; set; }
    }
}
