/*
 * Collects log entries, each a severity, a message and an optional exception, in a list whose Add
 * overloads build an entry, append it and return it.
 */
using System;
using System.Collections.Generic;

namespace C1.Xaml.Document
{
    public class LogEntry
    {
        public LogEntrySeverity Severity { get; set; }
        public string? Message { get; set; }
        public Exception? Exception { get; set; }
    }

    public class LogEntryList : List<LogEntry>
    {
        public LogEntry Add(LogEntrySeverity severity, Exception? ex, string message)
        {
            var logEntry = new LogEntry { Severity = severity, Exception = ex, Message = message };
            Add(logEntry);
            return logEntry;
        }
        /// <summary>
        /// Records an Info entry with no exception.
        /// </summary>
        public LogEntry Add(string message)
        {
            return Add(LogEntrySeverity.Info, null, message);
        }
    }
}
