// In no part: the helpers 155's report Layout calls on the document's style and page settings under the newer
// engine's names (Style.SetAllBorders: the field's borders; C1PageSettings.SetPaperSizes: the report's page size
// in InitDoc), written from their callers over the members that stand.
using System.Drawing.Printing;

namespace C1.FenleVel
{
    internal static class ReportLayoutHelpers
    {
        /// <summary>Sets the four borders of the style to one line (no border where the line is null).</summary>
        internal static void SetAllBorders(this Style style, LineDef line)
        {
            style.SetPropValue(Style.StyleProps.BorderLeft, line);
            style.SetPropValue(Style.StyleProps.BorderTop, line);
            style.SetPropValue(Style.StyleProps.BorderRight, line);
            style.SetPropValue(Style.StyleProps.BorderBottom, line);
        }

        /// <summary>Sets the paper to a page of the given width and height as laid out: the settings keep the
        /// page as turned (a page wider than tall is its paper in landscape), of the standard kind of that
        /// size where there is one, else a custom paper.</summary>
        internal static void SetPaperSizes(this C1PageSettings settings, Unit width, Unit height)
        {
            bool landscape = width.ConvertUnit(UnitTypeEnum.Twip) > height.ConvertUnit(UnitTypeEnum.Twip);
            Unit portraitWidth = landscape ? height : width;
            Unit portraitHeight = landscape ? width : height;
            PaperKind kind = PaperKind.Custom;
            foreach (C1PageSettings.Paper paper in C1PageSettings.PaperSizes)
            {
                // a standard paper within a twip of the size
                if (System.Math.Abs(paper.Width.ConvertUnit(UnitTypeEnum.Twip) - portraitWidth.ConvertUnit(UnitTypeEnum.Twip)) <= 1
                    && System.Math.Abs(paper.Height.ConvertUnit(UnitTypeEnum.Twip) - portraitHeight.ConvertUnit(UnitTypeEnum.Twip)) <= 1)
                {
                    kind = paper.Kind;
                    break;
                }
            }
            settings.Landscape = landscape;
            settings.PaperKind = kind;
            settings.Width = width;
            settings.Height = height;
        }
    }
}
