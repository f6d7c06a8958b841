namespace C1.TorveRex
{
    /// <summary>
    /// Specifies the placement text on the button
    /// </summary>
    public enum ButtonLayout
    {
        /// <summary>
        /// No icon; caption text only
        /// </summary>
        TextOnly = 0,

        /// <summary>
        /// No caption; icon only
        /// </summary>
        ImageOnly = 1,

        /// <summary>
        /// Caption below the icon
        /// </summary>
        ImageTopTextBottom = 2,

        /// <summary>
        /// Caption above the icon.
        /// </summary>
        TextTopImageBottom = 3,

        /// <summary>
        /// Caption to the right of the icon.
        /// </summary>
        ImageLeftTextRight = 4,

        /// <summary>
        /// Caption to the left of the icon
        /// </summary>
        TextLeftImageRight = 5,

        /// <summary>
        /// Caption overlaid directly on the icon.
        /// </summary>
        TextOverImage = 6
    }
}
