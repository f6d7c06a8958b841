namespace C1.UWP.Input
{
    /// <summary>
    /// Provides data for the <see cref="C1DropDown.TextChanged"/> event.
    /// </summary>
    public class TextChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets a text before change.
        /// </summary>
        public string OldText { get; private set; }

        /// <summary>
        /// Gets a new text.
        /// </summary>
        public string NewText { get; private set; }

        /// <summary>
        /// Either text may be null; neither is checked.
        /// </summary>
        public TextChangedEventArgs(string oldText, string newText)
        {
            OldText = oldText;
            NewText = newText;
        }
    }
}
