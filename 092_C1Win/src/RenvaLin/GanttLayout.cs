/*
 * Holds shared layout values (pixel sizes, offsets, tolerances and text formatting flags) as
 * constants and static read-only fields, with no state or behavior of their own.
 */
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Win.MisaVia;

namespace C1.Win.RenvaLin
{
    // common constants
    static class GanttLayout
    {
        internal const int LabelPadding = 10;
        internal const int ColumnGap = 11;
        internal const int TickLength = 6;
        internal const int DefaultRowWidth = 50;
        internal const int HeaderHeight = 20;
        internal const int ArrowSize = 4;
        internal const int MinimumLineWidth = 1;

        /// <summary>
        /// NoPrefix makes TextRenderer draw an ampersand literally rather than as a mnemonic
        /// underline, and PreserveGraphicsClipping keeps the current clip region of the Graphics
        /// object.
        /// </summary>
        internal static readonly TextFormatFlags LabelTextFlags = TextFormatFlags.NoPrefix
            | TextFormatFlags.TextBoxControl
            | TextFormatFlags.VerticalCenter
            | TextFormatFlags.PreserveGraphicsClipping;
        /// <summary>
        /// These are the same flags as LabelTextFlags plus PreserveGraphicsTranslateTransform, so
        /// text drawn with them honours any translation already applied to the Graphics object.
        /// </summary>
        internal static readonly TextFormatFlags ClippedTextFlags = TextFormatFlags.NoPrefix
            | TextFormatFlags.TextBoxControl
            | TextFormatFlags.VerticalCenter
            | TextFormatFlags.PreserveGraphicsClipping
            | TextFormatFlags.PreserveGraphicsTranslateTransform;

        internal const int ScrollLimit = 300;
        internal const int RowHeight = 18;
        internal const int GridLineWidth = 4;
        internal const int ToolbarHeight = 19;
        internal const int ChartTopOffset = 26;
        internal const int DefaultColumnWidth = 80;
        internal const int ChartBottomOffset = 26;
        internal const int BarHeight = 18;
        internal const int BarCornerRadius = 6;

        internal const double HitTestTolerance = 8.0;
        internal const double DefaultTimeScaleWidth = 40.0;
        internal const double ZoomEpsilon = 0.0006;
    }
}
