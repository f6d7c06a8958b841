namespace C1.iOS.Input
{
    /// <summary>
    /// Specifies the mode the <see cref="C1ComboBox"/> uses to automatically resize itself.
    /// </summary>
    public enum AutoSizeMode
    {
        /// <summary>
        /// Always grow and shrink to @the minimum size necessary to fit the contents.
        /// </summary>
        GrowAndShrink = 0,

        /// <summary>
        /// Only grow to fit the contents.
        /// </summary>
        GrowOnly = 1,

        /// <summary>
        /// Only grow to fit the contents horizontally.
        /// </summary>
        GrowHorizontally = 2
    }
}
