namespace C1.Blazor.Input
{
    /// <summary>
    /// Specifies the appearance of the drop-down button on the <see cref="ComboBox" />.
    /// </summary>
    public enum ButtonDisplayMode
    {
        /// <summary>
        /// By default, the drop-down button is positioned to the right of the <see cref="ComboBox" />.
        /// </summary>
        SideBySide,
        /// <summary>
        /// The drop-down button is positioned to the right of the <see cref="ComboBox" />, within the bounds of the <see cref="ComboBox" />.
        /// </summary>
        RightInline,
        /// <summary>
        /// The drop-down button is displayed only when the pointer is over the <see cref="ComboBox" />.
        /// </summary>
        Right,
        /// <summary>
        /// The drop-down button is hidden.
        /// </summary>
        None,
    }
}
