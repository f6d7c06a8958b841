using System;

using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Arguments for <see cref="C1RichTextBox.TextDrop"/> event.
    /// </summary>
    public class TextDropEventArgs : EventArgs
    {
        /// <summary>
        /// Position where session was finished.
        /// </summary>
        public C1TextPointer Position { get; private set; }

        /// <summary>
        /// Gets or sets value indicates whether event was handled.
        /// </summary>
        public bool Handled { get; set; }

        /// <summary>
        /// Only internal code creates these arguments, so Position is fixed at construction and
        /// handlers can only set Handled.
        /// </summary>
        internal TextDropEventArgs(C1TextPointer position)
        {
            Position = position;
        }
    }
}
