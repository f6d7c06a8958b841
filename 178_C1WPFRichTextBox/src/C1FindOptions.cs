namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Search flags for find/replace options.
    /// </summary>
    public enum C1FindOptions
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,
        /// <summary>
        /// Case-sensitive search flag.
        /// </summary>
        Case = 0x04,
    }
}
