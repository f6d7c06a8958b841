#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// An enumeration that indicates wrapping flow.
    /// </summary>
    public enum RtfCanvasFlowEnum
    {
        /// <summary>
        /// Specifies a default flow in a text space.
        /// </summary>
        Default = 0x3,

        /// <summary>
        /// Specifies that text will flow into the canvas space.
        /// </summary>
        InText = 0x1,

        /// <summary>
        /// Specifies that text will flow around the canvas space.
        /// </summary>
        AroundFrame = 0x2,

        /// <summary>
        /// Specifies that text will flow around the canvas space following its contour.
        /// </summary>
        AroundContour = 0x4
    }
}
