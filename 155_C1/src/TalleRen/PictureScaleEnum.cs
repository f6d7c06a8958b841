namespace C1.TalleRen
{
    /// <summary>
    /// Specifies how the picture is scaled inside the section it is inserted into.
    /// </summary>
    public enum PictureScaleEnum
    {
        /// <summary>
        /// The picture is clipped to the section.
        /// </summary>
        Clip,

        /// <summary>
        /// The picture is stretched to the section.
        /// </summary>
        Stretch,

        /// <summary>
        /// The picture is zoomed inside the section.
        /// </summary>
        Scale,

        /// <summary>
        /// The picture is selected in the original measure, so it can be tiled.
        /// </summary>
        Tile,

        /// <summary>
        /// The picture is not rendered.
        /// </summary>
        Hide
    }
}
