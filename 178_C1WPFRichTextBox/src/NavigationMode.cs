namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Specifies behavior of caret navigation by arrow keys and tab key.
    /// </summary>
    public enum NavigationMode
    {
        /// <summary>
        /// Disables navigation.
        /// </summary>
        Never = 0,

        /// <summary>
        /// Enables navigation (without Ctrl key).
        /// </summary>
        Always = 1,

        /// <summary>
        /// Enables navigation with Ctrl key.
        /// </summary>
        OnControlKey = 2,
    }
}
