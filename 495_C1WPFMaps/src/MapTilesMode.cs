namespace C1.WPF.Maps
{
    /// <summary>
    /// Defines tiles mode.
    /// </summary>
    public enum MapTilesMode
    {
        /// <summary>
        /// Native mode.
        /// </summary>
        Native,
        /// <summary>
        /// Deep Zoom mode.
        /// </summary>
        DeepZoom
    }
}
