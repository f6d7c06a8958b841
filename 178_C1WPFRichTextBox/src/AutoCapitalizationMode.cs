namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Describes the autocapitalization behavior.
    /// </summary>
    public enum AutoCapitalizationMode
    {
        /// <summary>
        /// No autocapitalization is performed.
        /// </summary>
        None = 0,
        /// <summary>
        /// The first character of each sentence will be autocapitalized.
        /// </summary>
        Sentence = 1
    }
}
