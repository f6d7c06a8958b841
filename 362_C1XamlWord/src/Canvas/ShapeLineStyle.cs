#if WINDOWS_UWP
namespace C1.Xaml.Word.Canvas
#else
namespace C1.ElbeLio.Canvas
#endif
{
    /// <summary>
    /// An enumeration that indicates the type of the shape line style.
    /// </summary>
    public enum ShapeLineStyle
    {
        /// <summary>
        /// Specifies a simple shape line style.
        /// </summary>
        Simple,

        /// <summary>
        /// Specifies a double shape line style.
        /// </summary>
        Double,

        /// <summary>
        /// Specifies a thick at top and thin at bottom shape line style.
        /// </summary>
        ThickThin,

        /// <summary>
        /// Specifies a thin at top and thick at bottom shape line style.
        /// </summary>
        ThinThick,

        /// <summary>
        /// Specifies a triple shape line style.
        /// </summary>
        Triple
    }
}
