// StylePropEnum, in no part: the ids of the style's properties under the newer engine's names that 155's RDL
// text box and 015's HTML exporter pass to Style.GetPropValueNoDef and the RDL style setters, over 015's Style's
// c_prop ids (its Spacing is the newer Margin, its TextIndent the newer TextIndentPos, its GridLine... and Border...
// the newer GridLines...Line and Borders...Line). Written from those callers.
namespace C1.FenleVel
{
    internal static class StylePropEnum
    {
        public const int PaddingLeft = Style.c_propPaddingLeft;
        public const int PaddingTop = Style.c_propPaddingTop;
        public const int PaddingRight = Style.c_propPaddingRight;
        public const int PaddingBottom = Style.c_propPaddingBottom;
        public const int MarginLeft = Style.c_propSpacingLeft;
        public const int MarginTop = Style.c_propSpacingTop;
        public const int MarginRight = Style.c_propSpacingRight;
        public const int MarginBottom = Style.c_propSpacingBottom;
        /// <summary>The first line's indent (negative: the other lines', a hanging indent).</summary>
        public const int TextIndentPos = Style.c_propTextIndent;
        public const int BordersLeftLine = Style.c_propBorderLeft;
        public const int BordersTopLine = Style.c_propBorderTop;
        public const int BordersRightLine = Style.c_propBorderRight;
        public const int BordersBottomLine = Style.c_propBorderBottom;
        public const int GridLinesLeftLine = Style.c_propGridLineLeft;
        public const int GridLinesTopLine = Style.c_propGridLineTop;
        public const int GridLinesRightLine = Style.c_propGridLineRight;
        public const int GridLinesBottomLine = Style.c_propGridLineBottom;
        public const int GridLinesVerticalLine = Style.c_propGridLineVert;
        public const int GridLinesHorizontalLine = Style.c_propGridLineHorz;
        /// <summary>Whether an image keeps its proportions.</summary>
        public const int PreserveImageProportions = Style.c_propImageAlignKeepAspectRatio;
    }
}
