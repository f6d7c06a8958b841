using System;
using System.Collections.Generic;

namespace C1.Xaml.Document
{
    /// <summary>Represents a log entry.</summary>
    public class LogEntry
    {
        /// <summary>Severity of the log entry.</summary>
        public LogEntrySeverity Severity { get; set; }

        /// <summary>Message of the log entry.</summary>
        public string Message { get; set; }

        /// <summary>Exception associated with the log entry.</summary>
        public Exception Exception { get; set; }
    }

    /// <summary>Represents a log entry list.</summary>
    public class LogEntryList : List<LogEntry>
    {
        /// <summary>Adds a new log entry of given properties.</summary>
        public LogEntry Add(LogEntrySeverity severity, Exception ex, string message)
        {
            // Exception may be null; Add(string) passes null.
            var entry = new LogEntry() { Severity = severity, Exception = ex, Message = message };
            this.Add(entry);
            return entry;
        }

        /// <summary>Adds a new log entry of given message.</summary>
        public LogEntry Add(string message)
        {
            // Plain messages are logged at Info severity with no exception.
            return Add(LogEntrySeverity.Info, null, message);
        }
    }
}
