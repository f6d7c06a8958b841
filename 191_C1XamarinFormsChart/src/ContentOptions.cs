namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Specifies how to handle text that is longer than the allowed width of the axis
    /// or a legend item.
    /// </summary>
    public enum ContentOptions
    {
        /// <summary>
        /// Starts on the next line. The height of the text block is automatically increased if needed.
        /// </summary>
        None,
        /// <summary>
        /// Cut off. If the text can't fit in the requested number of lines, it is truncated and terminated with "...".
        /// </summary>
        Trim,
        /// <summary>
        /// Wraps text based on word boundaries. If the text can't fit in the requested number of lines, it is truncated and terminated with "...".
        /// </summary>
        WordWrap
    }
}
