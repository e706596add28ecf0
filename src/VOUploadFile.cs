/*
 * Carries one uploaded file's data as plain settable properties, with no checks or logic of its
 * own.
 */
using System;

namespace VOTISWebAutomaticUpload
{
    /// <summary>
    /// Value object of a DDD file that the service uploads
    /// </summary>
    public class VOUploadFile
    {
        public int AccountID { get; set; }
        public string AccountDirectory { get; set; }
        public string FileName { get; set; }
        public string InternalFileName { get; set; }
        public string DrvSurname { get; set; }
        public string DrvForename { get; set; }
        public string VRN { get; set; }
        /// <summary>
        /// DownloadDate and UploadDate can't be null; unless set, they hold DateTime.MinValue, and
        /// the int properties below hold 0.
        /// </summary>
        public DateTime DownloadDate { get; set; }
        public DateTime UploadDate { get; set; }
        public int FileType { get; set; }
        public int UploadStatus { get; set; }
        public int ErrorCode { get; set; }
        public int RetryInstance { get; set; }
    }
}
