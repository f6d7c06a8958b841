namespace C1.Xaml.Document
{
    /// <summary>
    /// Specifies the severity of log entry.
    /// </summary>
    public enum LogEntrySeverity
    {
        /// <summary>
        /// Information.
        /// </summary>
        Info = 0,

        /// <summary>
        /// Warning.
        /// </summary>
        Warning,

        /// <summary>
        /// Error.
        /// </summary>
        Error,

        /// <summary>
        /// The process is failed due to critical error.
        /// </summary>
        Critical,

        /// <summary>
        /// The operation has been cancelled.
        /// </summary>
        Cancelled
    }
}
