namespace C1.UWP.Core
{
    /// <summary>
    /// Anchor position of a <see cref="C1Popup"/> relative to its <see cref="ComboBox"/>
    /// </summary>
    public enum Anchor
    {
        /// <summary>
        /// Anchors the popup at the top left
        /// </summary>
        TopLeft,
        /// <summary>
        /// Anchors the popup at the top right
        /// </summary>
        TopRight,
        /// <summary>
        /// Anchors the popup at the bottom left
        /// </summary>
        BottomLeft,
        /// <summary>
        /// Anchors the popup at the bottom right
        /// </summary>
        BottomRight,
        /// <summary>
        /// Anchors the popup at the center, relative to sizing orientation
        /// </summary>
        Center
    }
}
