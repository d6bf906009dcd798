namespace GodsEye.Classes
{
    /// <summary>
    /// Enumeration representing the severity level of a log entry.
    /// </summary>
    public enum LogSeverity
    {
        /// <summary>
        /// No specific log level (i.e. it could be used to filter or retrieve logs of any type).
        /// </summary>
        None,
        /// <summary>
        /// Log level for debugging information, typically used in development.
        /// </summary>
        Debug,
        /// <summary>
        /// Log level for warnings, indicating potential issues that are not critical.
        /// </summary>
        Warning,
        /// <summary>
        /// Log level for critical errors that require immediate attention.
        /// </summary>
        Critical
    }
}
