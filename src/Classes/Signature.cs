using System;

namespace GodsEye.Classes
{
    public class Signature
    {
        /// <summary>
        /// The day comes before the month, and the month has no leading zero. These strings
        /// therefore neither sort in time order nor have a fixed length.
        /// </summary>
        public const string SIGNATURE_TIMEFORMAT = "yyyy-dd-M-HH-mm-ss";

        public string Timestamp { get; set; }
        public string Token { get; set; }

        /// <summary>
        /// Default signature constructor
        /// </summary>
        public Signature()
        {
            Timestamp = GetCurrentDateTime();
            Token = GetNewToken();
        }

        /// <summary>
        /// Returns signature parameters as string
        /// </summary>
        public string Concatenated()
        {
            // A GUID in its default format holds only hex digits and hyphens, so the first "$"
            // always separates Token from Timestamp.
            return Token + "$" + Timestamp;
        }
        /// <summary>
        /// Get current date time
        /// </summary>
        public string GetCurrentDateTime()
        {
            // Uses local time, not UTC.
            return DateTime.Now.ToString(SIGNATURE_TIMEFORMAT);
        }

        /// <summary>
        /// Get new GUID
        /// </summary>
        public string GetNewToken()
        {
            return Guid.NewGuid().ToString();
        }
    }
}
