#if WINDOWS_UWP
namespace C1.Xaml.Word.Canvas
#else
namespace C1.ElbeLio.Canvas
#endif
{
    /// <summary>
    /// An enumeration that indicates whether images are scaled or clipped to fit the canvas.
    /// </summary>
    public enum ImageScaling
    {
        /// <summary>
        /// Specifies that the image will not be scaled or clipped if it is larger than the canvas.
        /// </summary>
        None,

        /// <summary>
        /// Specifies that the image will be clipped if it is larger than the canvas, preserving its original aspect ratio.
        /// </summary>
        Clip,

        /// <summary>
        /// Specifies that the height and width of the image will be scaled to fit the canvas without clipping but without preserving the original aspect ratio.
        /// </summary>
        Scale,

        /// <summary>
        /// Specifies that the width of the image will be scaled, while the height of the original image will
        /// be stretched to fit the height of the canvas.
        /// </summary>
        Stretch
    }
}
