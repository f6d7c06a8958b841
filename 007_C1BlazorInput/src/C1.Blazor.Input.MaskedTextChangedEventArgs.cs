using System;

namespace C1.Blazor.Input
{
    /// <summary>
    ///  Provides data for the changed event of the <see cref="MaskedTextBox"/>.
    /// </summary>
    public class MaskedTextChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both values are fixed at construction and never change afterwards.
        /// </summary>
        private readonly string _oldText;
        private readonly string _newText;

        /// <summary>
        /// Initializes a new instance of the <see cref="MaskedTextChangedEventArgs"/> class.
        /// </summary>
        /// <param name="newText">The new value of the text.</param>
        /// <param name="oldText">The old value of the text.</param>
        public MaskedTextChangedEventArgs(string newText, string oldText)
        {
            // The constructor order is (new, old), the reverse of the field order, so callers must
            // pass the new text first.
            _newText = newText;
            _oldText = oldText;
        }

        /// <summary>
        /// Gets a value that represents the old text.
        /// </summary>
        public string OldText
        {
            get { return _oldText; }
        }

        /// <summary>
        /// Gets a value that represents the new text.
        /// </summary>
        public string NewText
        {
            get { return _newText; }
        }
    }
}
