// The data of the date picker's DateValidationError event, written from its callers (578's C1DatePicker names it in
// namespace System.Windows.Controls, as WPF and Silverlight have it; UWP has no such type, and no part holds it).
using System;

namespace System.Windows.Controls
{
    /// <summary>
    /// Data for the DateValidationError event: the text that could not be taken as a date and the error. A handler
    /// sets <see cref="ThrowException"/> to have the picker throw it.
    /// </summary>
    public class DatePickerDateValidationErrorEventArgs : EventArgs
    {
        public DatePickerDateValidationErrorEventArgs(Exception exception, string text)
        {
            Exception = exception;
            Text = text;
        }

        /// <summary>The error the text gave.</summary>
        public Exception Exception { get; private set; }

        /// <summary>The text that was not a valid date.</summary>
        public string Text { get; private set; }

        /// <summary>Whether the picker throws <see cref="Exception"/> after the event (false by default).</summary>
        public bool ThrowException { get; set; }
    }
}
