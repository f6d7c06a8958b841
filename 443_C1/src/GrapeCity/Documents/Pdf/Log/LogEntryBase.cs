/*
 * Defines warning-severity parser log entries whose text is fixed at construction. The base entry
 * stores the message string and returns it from Message. Each subclass only builds that string
 * from its constructor arguments, such as an operand and the type it failed to convert to, or an
 * object's description plus a note.
 */
using System;
using System.ComponentModel;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Util;

namespace GrapeCity.Documents.Pdf.Log
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class LogEntryContentStreamWarning : LogEntryBase
    {
        private string _message;

        public LogEntryContentStreamWarning(string message)
            : base(LogEntrySeverity.Warning)
        {
            _message = message;
        }

        public override string Message
        {
            get { return _message; }
        }

    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class LogEntryContentInvalidArgument : LogEntryContentStreamWarning
    {
        /// <summary>
        /// The operand-stack pop helpers create this entry when a popped value cannot be read as
        /// the type an operator needs; FormatValue renders the offending operand in the message.
        /// </summary>
        public LogEntryContentInvalidArgument(object value, Type expectedType)
            : base($"Invalid argument. {value.FormatValue()} can not be converted to {expectedType.FullName}.")
        {
        }
        public LogEntryContentInvalidArgument(string message)
            : base(message)
        {
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class LogEntryInvalidObjectContent : LogEntryContentStreamWarning
    {
        public LogEntryInvalidObjectContent(object value, string message)
            : base($"{value.GetObjectDescription()}. {message}")
        {
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class LogEntryObjectNotImplemented : LogEntryContentStreamWarning
    {
        public LogEntryObjectNotImplemented(object value)
            : base($"{value.GetObjectDescription()}. Not implemented.")
        {
        }
    }
}
