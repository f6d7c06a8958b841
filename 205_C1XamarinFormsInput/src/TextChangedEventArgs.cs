using System;

namespace C1.Xamarin.Forms.Input
{
    /// <summary>
    /// Provides data for the <see cref="ComboBox.TextChanged"/> event.
    /// </summary>
    public class TextChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the text value before the change.
        /// </summary>
        public string OldText { get; private set; }

        /// <summary>
        /// Gets the new text value.
        /// </summary>
        public string NewText { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextChangedEventArgs"/> class.
        /// </summary>
        /// <param name="oldText">The text value before the change.</param>
        /// <param name="newText">The new text value.</param>
        public TextChangedEventArgs(string oldText, string newText)
        {
            // Both values are stored exactly as passed, with no null or equality check, so OldText
            // and NewText may be equal or null.
            OldText = oldText;
            NewText = newText;
        }
    }
}
