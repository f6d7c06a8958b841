#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// Specifies the relativity to a margin, to a page, to a paragraph, or to a column.
    /// </summary>
    public enum RtfCanvasRelationEnum
    {
        /// <summary>
        /// Specifies that the frame is placed in relation to the margin of the page.
        /// </summary>
        Margin = 0x00,

        /// <summary>
        /// Specifies that the frame is placed in relation to the edge of the page.
        /// </summary>
        Page = 0x01,

        /// <summary>
        /// Specifies that the frame is placed relative to paragraph.
        /// </summary>
        Para = 0x02,

        /// <summary>
        /// Specifies that the frame is placed relative to the edge of the column.
        /// </summary>
        Column = 0x03
    }
}
