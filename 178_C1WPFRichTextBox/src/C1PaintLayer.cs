namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Specifies the layers a <see cref="C1StyleSheet"/> can write to.
    /// </summary>
    public enum C1PaintLayer
    {
        /// <summary>
        /// Below background layer.
        /// </summary>
        BelowBackground,
        /// <summary>
        /// Background layer.
        /// </summary>
        Background,
        /// <summary>
        /// Above background layer.
        /// </summary>
        AboveBackground,
        /// <summary>
        /// Below text layer.
        /// </summary>
        BelowText,
        /// <summary>
        /// Text layer.
        /// </summary>
        Text,
        /// <summary>
        /// Above text layer.
        /// </summary>
        AboveText,
    }
}
