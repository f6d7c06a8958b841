namespace C1.Win.SuperTooltip
{
    /// <summary>
    /// Specifies how the background image is to be displayed on the C1SuperTooltip.
    /// </summary>
    public enum BackgroundImageLayout
    {
        /// <summary>
        /// Background image is positioned in the upper left corner (depending on RightToLeft).
        /// </summary>
        None,
        /// <summary>
        /// Background image is repeated in the C1SuperTooltip's client area.
        /// </summary>
        Tile,
        /// <summary>
        /// Background image is centered in the C1SuperTooltip's client area.
        /// </summary>
        Center,
        /// <summary>
        /// Background image is stretched to fit the image to fit the entire C1SuperTooltip's client area.
        /// </summary>
        Stretch,
        /// <summary>
        /// Background image is zoomed within the C1SuperTooltip's client area.
        /// </summary>        
        Zoom,
        /// <summary>
        /// Background image is stretched and tiled in the C1SuperTooltip's client area.
        /// </summary>
        TileStretch
    }
}
