using System.Linq;

namespace GodsEye.Classes
{
    /// <summary>
    /// Enumeration representing the source of a log entry.
    /// </summary>
    public enum LogSource
    {
        /// <summary>
        /// No specific source (i.e. it could be used to filter or retrieve logs from any source).
        /// </summary>
        None,
        /// <summary>
        /// Source of the log is from the Toretto service.
        /// </summary>
        Toretto,
        /// <summary>
        /// Source of the log is from TelriLin API service.
        /// </summary>
        TelriLinApi,
        /// <summary>
        /// Source of the log is from the Spiderman service.
        /// </summary>
        Spiderman,
        /// <summary>
        /// Source of the log is from the Online Booking service.
        /// </summary>
        OnlineBooking
    }
}
