#if WINDOWS_UWP
namespace C1.Xaml.Word.Canvas
#else
namespace C1.ElbeLio.Canvas
#endif
{
    /// <summary>
    /// Contains Picture fill types.
    /// </summary>
    public enum PictureViewType
    {
        /// <summary>
        /// Automatically adjusts colors in the picture to produce the best results.
        /// </summary>
        Auto,

        /// <summary>
        /// Converts all color images to grayscale.
        /// </summary>
        GrayScale,

        /// <summary>
        /// Converts all color images to black-and-white.
        /// </summary>
        BlackAndWhite
    }
}
