using System;

namespace C1.WPF.RichTextBox.Documents
{

    /// <summary>
    /// Provides arguments for Clipboard-related events.
    /// </summary>
    public class ClipboardEventArgs : EventArgs
    {

        /// <summary>
        /// Gets or sets a value indicating whether further processing of the event is not required.
        /// </summary>
        public bool Handled
        {
            // Starts false. Set it to true to tell later clipboard handling that this event needs
            // no further processing.
            get;
            set;
        }
    }
}
