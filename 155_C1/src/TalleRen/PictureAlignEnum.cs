namespace C1.TalleRen
{
    /// <summary>
    /// Specifies how the picture is aligned inside the section it is inserted into.
    /// </summary>
    public enum PictureAlignEnum
    {
        /// <summary>
        /// The picture is placed at the top left edge of the section.
        /// </summary>
        LeftTop,

        /// <summary>
        /// The picture is at the top center of the section.
        /// </summary>
        CenterTop,

        /// <summary>
        /// The picture is placed at the top right edge of the section.
        /// </summary>
        RightTop,

        /// <summary>
        /// The picture is placed at the bottom left edge of the section.
        /// </summary>
        LeftBottom,

        /// <summary>
        /// The picture is at the bottom center of the section.
        /// </summary>
        CenterBottom,

        /// <summary>
        /// The picture is placed at the bottom right edge of the section.
        /// </summary>
        RightBottom,

        /// <summary>
        /// The picture is placed at the middle left of the section.
        /// </summary>
        LeftMiddle,

        /// <summary>
        /// The picture is centered in the section.
        /// </summary>
        CenterMiddle,

        /// <summary>
        /// The picture is placed at the middle right of the section.
        /// </summary>
        RightMiddle,

        /// <summary>
        /// The picture is clipped to the section (see the TalleRen.PictureScaleEnum.Clip member).
        /// </summary>
        Clip,

        /// <summary>
        /// The picture is zoomed inside the section (see the TalleRen.PictureScaleEnum.Scale member).
        /// </summary>
        Zoom,

        /// <summary>
        /// The picture is stretched to the section (see the TalleRen.PictureScaleEnum.Stretch member).
        /// </summary>
        Stretch,

        /// <summary>
        /// The picture is selected in the original measure, so it can be tiled
        /// (see the TalleRen.PictureScaleEnum.Tile member).
        /// </summary>
        Tile
    }
}
