// Written for the UWP workbook's shapes (466_C1XamlExcel's XLShape, XLTextShape, XLCommentShape), which name the
// Office drawing format's shape property ids through BiffEscher; the class stands in no part. The values are the
// ones the Windows Forms twins of these shapes (389_C1ZenraFen, 009_C1) write as numbers (MS-ODRAW property ids).
namespace C1.Xaml.Excel
{
    internal static class BiffEscher
    {
        /// <summary>The id bits of a property id (the two high bits are flags).</summary>
        public const ushort BIT_MASK_IDOPAQUE = 0x3FFF;

        public const ushort ROTATION = 0x0004;
        public const ushort TEXT_ID = 0x0080;
        public const ushort TEXT_LEFT_MARGIN = 0x0081;
        public const ushort TEXT_TOP_MARGIN = 0x0082;
        public const ushort TEXT_RIGHT_MARGIN = 0x0083;
        public const ushort TEXT_BOTTOM_MARGIN = 0x0084;
        public const ushort TEXT_WRAPPED = 0x0085;
        public const ushort TEXT_SCALE_X = 0x0086;
        public const ushort TEXT_BIDI = 0x008B;
        public const ushort FIT_TEXT_TO_SHAPE = 0x00BF;
        public const ushort FORE_COLOR = 0x0181;
        public const ushort FILL_OPACITY = 0x0182;
        public const ushort FILL_COLOR = 0x0183;
        public const ushort FILLED = 0x01BF;
        public const ushort LINE_COLOR = 0x01C0;
        public const ushort LINE_WIDTH = 0x01CB;
        public const ushort LINE_STYLE = 0x01CD;
        public const ushort DASHED_LINE_STYLE = 0x01CE;
        public const ushort SHADOW_COLOR = 0x0201;
        /// <summary>The group of boolean properties that holds a comment's hidden flag.</summary>
        public const ushort FILTERED_V2 = 0x03BF;
    }
}
