/*
 * Holds the shared default sizes, paddings, timings, renderer metrics and text-drawing flags that
 * the tile code reads as fixed values, grouped into a few multi-field declarations.
 */
using System.Windows.Forms;

namespace C1.Win.C1Tile
{
    internal static class Const
    {
        internal const float DefaultFontSize = 0f;

        internal const float DefaultGroupTextSize = 15, DefaultTextSize = 24;

        /// <summary>
        /// DefaultSurfacePadding reuses the constant DefaultTextY for its left and right sides, so
        /// it comes out as (15, 5, 15, 5), and changing DefaultTextY also changes this padding.
        /// </summary>
        internal static readonly Padding
            DefaultPadding = new Padding(0, 60, 0, 0),
            DefaultPanelPadding = Padding.Empty,
            DefaultSurfacePadding = new Padding(DefaultTextY, 5, DefaultTextY, 5),
            DefaultGroupPadding = new Padding(20, 40, 20, 20),
            DefaultMargin = Padding.Empty;

        internal const double
            DefaultAcceleration = 0.5, DefaultMovingOpacity = 0.75;

        /// <summary>
        /// These are plain compile-time integers, so any code that reads them gets the value built
        /// into it when it was compiled.
        /// </summary>
        internal const int
            GroupMovingSpacing = 20,
            DefaultGroupSpacing = 0,
            DefaultGroupTextX = 20, DefaultGroupTextY = 5,
            DefaultCellSpacing = 10, DefaultCellSize = 100,
            DefaultTextX = 35, DefaultTextY = 15,
            DefaultChildSpacing = 5,

            InflateDeflatePause = 500000,

            PaneScrollDuration = 2000000,
            FirstScrollDelay = 6000000,
            SmallScrollDuration = 600000,
            LargeScrollDuration = 2000000,
            WheelScrollDuration = 2000000,

            ScrollToMargin = 5,

            TrackSBVisibleDuration = 7500000,
            MouseSBVisibleDuration = 20000000,

            ToolTipInitialDelay = 1000,
            ToolTipHideDelay = 7000,

            DefaultCheckDistance = 25,
            DefaultRearrangeDistance = 125,

            DefaultTransitionDuration = 1000,
            DefaultAdvanceSlideAfter = 5000,
            DefaultAdvanceVariance = 3000;

        // renderer
        internal const int
            TouchSB_Offset = 5,
            TouchSB_Size = 4,
            CheckMark_Offset = 4,
            CheckBorderWidth = 4,
            Win8SB_ArrowWidth = 20,
            Win8SB_FullHeight = 17,
            ViewportMinSize = 20;

        internal const SlideTransition
            DefaultTransition = SlideTransition.PushFromBottom;

        /// <summary>
        /// GroupTextFormatFlags is built from the TextFormatFlags field declared just before it,
        /// adding end ellipsis and single-line drawing; static fields are set in textual order, so
        /// putting the group flags first would combine them with a still-zero base value.
        /// </summary>
        internal static readonly TextFormatFlags
            TextFormatFlags =
                TextFormatFlags.NoPrefix |
                TextFormatFlags.PreserveGraphicsClipping |
                TextFormatFlags.PreserveGraphicsTranslateTransform |
                TextFormatFlags.NoPadding,
            GroupTextFormatFlags =
                TextFormatFlags |
                TextFormatFlags.EndEllipsis |
                TextFormatFlags.SingleLine;
    }
}
