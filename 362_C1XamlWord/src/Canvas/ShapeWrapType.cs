#if WINDOWS_UWP
namespace C1.Xaml.Word.Canvas
#else
namespace C1.ElbeLio.Canvas
#endif
{
    /// <summary>
    /// Contains wrapping types.
    /// </summary>
    public enum ShapeWrapType : byte
    {
        /// <summary>
        /// Anchor to the top left corner of the column the drawing is in (Also known as A, B, C anchor).
        /// </summary>
        Default = 0x00,

        /// <summary>
        /// Wrap text up and down around the picture. Text does not appear on either side of drawing.
        /// </summary>
        Around = 0x01,

        /// <summary>
        /// Wrap text closely around the corners of the drawing, as if the text was mirroring the edges.
        /// </summary>
        Tight = 0x02,

        /// <summary>
        /// Wrap text around the line art of the drawing, filling in any open or concave spaces. (Made wider
        /// with wrap option 3.)
        /// </summary>
        Through = 0x03
    }
}
