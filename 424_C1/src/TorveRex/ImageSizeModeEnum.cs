namespace C1.TorveRex
{
    /// <summary>
    /// Specifies an image scaling used to output an image to PDF document.
    /// </summary>
    public enum ImageSizeModeEnum
    {
        /// <summary>
        /// Specifies that the image is placed in the upper-left corner of the rectangle of output without scaling.
        /// </summary>
        Clip = 0,

        /// <summary>
        /// Specifies that the image is stretched or shrunk to fit the output area.
        /// </summary>
        Stretch = 1,

        /// <summary>
        /// Sets image sizing method to proportial image shrink or stretch to fit the output area.
        /// </summary>
        Scale = 2
    }
}
