using System;
using System.Windows.Input;

namespace C1.WPF.Input
{
    /// <summary>
    /// Provides data about an edit of the text.
    /// </summary>
    public class TextEditedEventArgs : EventArgs
    {
        /// <summary>
        /// All properties start at defaults (null texts, zero selection starts, Key.None, Cancel
        /// false); the raiser fills them.
        /// </summary>
        public TextEditedEventArgs()
        {
        }

        /// <summary>
        /// Gets or sets the last key pressed.
        /// </summary>
        public Key LastKey { get; set; }

        /// <summary>
        /// Gets or sets the text before the edit.
        /// </summary>
        public string CurrentText { get; set; }

        /// <summary>
        /// Gets or sets the selection start before the edit.
        /// </summary>
        public int CurrentSelectionStart { get; set; }

        /// <summary>
        /// Gets or sets the text after the edit.
        /// </summary>
        public string NewText { get; set; }

        /// <summary>
        /// Gets or sets the selection start after the edit.
        /// </summary>
        public int NewSelectionStart { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the edit is cancelled.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
