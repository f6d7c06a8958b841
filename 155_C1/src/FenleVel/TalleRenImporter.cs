// In no part: the conversions between a TalleRen report's section, layout and field properties and the document's
// render objects that the report's script wrappers (155's Section and Layout) and 017's Layout call on the
// importer of TalleRen reports (C1.FenleVel.Import.TalleRenImporter), written from them: keep together and page
// breaks against split behaviour and layout changes, the watermark's picture alignment and scale read back from
// its style, the text direction as a text angle; and the new-page layout change the page breaks use.
using C1.TalleRen;

namespace C1.FenleVel
{
    /// <summary>A layout change that starts a new page (a report section's page break).</summary>
    public class LayoutChangeNewPage : LayoutChangeBase
    {
    }
}

namespace C1.FenleVel.Import
{
    internal static partial class TalleRenImporter
    {
        /// <summary>A section kept together splits only when it is larger than a page.</summary>
        public static bool SectionSplitBehaviorToKeepTogether(SplitBehaviorEnum splitBehavior)
        {
            return splitBehavior == SplitBehaviorEnum.SplitIfLarge || splitBehavior == SplitBehaviorEnum.Never;
        }

        public static SplitBehaviorEnum SectionKeepTogetherToSplitBehavior(bool keepTogether)
        {
            return keepTogether ? SplitBehaviorEnum.SplitIfLarge : SplitBehaviorEnum.SplitIfNeeded;
        }

        /// <summary>A section's page breaks from the new-page changes before and after it.</summary>
        public static ForcePageBreakEnum LayoutChangeToForcePageBreak(LayoutChangeBase before, LayoutChangeBase after)
        {
            bool breakBefore = before is LayoutChangeNewPage;
            bool breakAfter = after is LayoutChangeNewPage;
            if (breakBefore && breakAfter)
                return ForcePageBreakEnum.BeforeAndAfter;
            if (breakBefore)
                return ForcePageBreakEnum.Before;
            return breakAfter ? ForcePageBreakEnum.After : ForcePageBreakEnum.None;
        }

        public static void ForcePageBreakToLayoutChange(ForcePageBreakEnum forcePageBreak, out LayoutChangeBase before, out LayoutChangeBase after)
        {
            bool breakBefore = forcePageBreak == ForcePageBreakEnum.Before || forcePageBreak == ForcePageBreakEnum.BeforeAndAfter;
            bool breakAfter = forcePageBreak == ForcePageBreakEnum.After || forcePageBreak == ForcePageBreakEnum.BeforeAndAfter;
            before = breakBefore ? new LayoutChangeNewPage() : null;
            after = breakAfter ? new LayoutChangeNewPage() : null;
        }

        /// <summary>A report's text direction as the style's text angle (up 90, down 270 degrees, else 0).</summary>
        public static void TextDirectionToTextAngle(Style style, TextDirectionEnum textDirection)
        {
            switch (textDirection)
            {
                case TextDirectionEnum.Up:
                    style.TextAngle = 90;
                    break;
                case TextDirectionEnum.Down:
                    style.TextAngle = 270;
                    break;
                default:
                    style.TextAngle = 0;
                    break;
            }
        }

        /// <summary>The picture alignment and scale an object's image alignment stands for (the inverse of
        /// TalleRenUtils.PicturePropsToImageAlign): a hidden field picture is Hide; stretched both ways is Scale
        /// when it keeps the aspect ratio, Stretch otherwise; tiled is Tile; else Clip at its place.</summary>
        public static void GetPictureProps(RenderObject ro, out PictureAlignEnum align, out PictureScaleEnum scale)
        {
            IImageAlign imageAlign = ro != null ? ro.Style.ImageAlign : null;
            align = PictureAlignEnum.LeftTop;
            scale = PictureScaleEnum.Clip;
            if (imageAlign == null)
                return;
            RenderField field = ro as RenderField;
            if (field != null && field.HidePicture)
                scale = PictureScaleEnum.Hide;
            else if (imageAlign.StretchHorz && imageAlign.StretchVert)
                scale = imageAlign.KeepAspectRatio ? PictureScaleEnum.Scale : PictureScaleEnum.Stretch;
            else if (imageAlign.TileHorz || imageAlign.TileVert)
                scale = PictureScaleEnum.Tile;
            int column = imageAlign.AlignHorz == ImageAlignHorzEnum.Center ? 1 : imageAlign.AlignHorz == ImageAlignHorzEnum.Right ? 2 : 0;
            int row = imageAlign.AlignVert == ImageAlignVertEnum.Center ? 1 : imageAlign.AlignVert == ImageAlignVertEnum.Bottom ? 2 : 0;
            PictureAlignEnum[,] places =
            {
                { PictureAlignEnum.LeftTop, PictureAlignEnum.CenterTop, PictureAlignEnum.RightTop },
                { PictureAlignEnum.LeftMiddle, PictureAlignEnum.CenterMiddle, PictureAlignEnum.RightMiddle },
                { PictureAlignEnum.LeftBottom, PictureAlignEnum.CenterBottom, PictureAlignEnum.RightBottom },
            };
            align = places[row, column];
        }
    }
}
