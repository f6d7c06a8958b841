#if WINDOWS_UWP
namespace C1.Xaml.Word.Canvas
#else
namespace C1.ElbeLio.Canvas
#endif
{
    /// <summary>
    /// Contains z-order position types of a shape
    /// </summary>
    public enum ZIndexType
    {
        /// <summary>
        /// Specifies that the shape will be set on top of all others (including the document text).
        /// </summary>
        Top = 0x0EFFFE00,

        /// <summary>
        /// Specifies that the shape will be set in front of the document text and behind all other shapes.
        /// </summary>
        Front = 0x00000002,

        /// <summary>
        /// Specifies that the shape will be set in front of the document text and behind all other shapes.
        /// </summary>
        TextFront = 0x00000001,

        /// <summary>
        /// Specifies the default z-order position of a shape (Top).
        /// </summary>
        Default = 0x00000000,

        /// <summary>
        /// Specifies that the shape will be set behind the document text and above all back shapes.
        /// </summary>
        TextBack = unchecked((int)0xFFFFFFFF),

        /// <summary>
        /// Specifies that the shape will be set behind all other shapes (including the document text).
        /// </summary>
        Back = unchecked((int)0xFFFFFFFE),

        /// <summary>
        /// Specifies that the shape will be placed behind all other shapes (including the document text).
        /// </summary>
        Bottom = unchecked((int)0xF1000000)
    }
}
