/*
 * Extension methods translate Xamarin.Forms chart settings into the C1 UWP chart's own types, with
 * reverse mappings for chart type, series visibility, element type and points. Each enum
 * conversion is a switch that pairs members by name. A value with no case gets a fallback chosen
 * separately by each method, so a member added on one side without a matching case converts
 * silently to that fallback instead of failing. Nullable overloads pass null straight through. The
 * ElementSize and C1Animation conversions build new native objects, and ElementSize reuses the
 * ElementSizeType mapping for its unit.
 */
using C1.Xamarin.Forms.Core.Platform.UWP;
using Point = Xamarin.Forms.Point;
using Rect = Xamarin.Forms.Rectangle;

namespace C1.Xamarin.Forms.Chart.Platform.UWP
{
    /// <summary>
    /// The class is static and not nested, so its methods can be called as extension methods on the
    /// Xamarin-side values; with no access modifier it stays internal to this assembly.
    /// </summary>
    static class XFlexChart
    {
        /// <summary>
        /// Converts a nullable chart type for the native chart; a null input matches no case, and
        /// any value outside the twelve listed types also ends up as null rather than as some
        /// default chart type.
        /// </summary>
        public static C1.UWP.Chart.ChartType? ToNative(this ChartType? type)
        {
            switch (type)
            {
                case ChartType.Column: return C1.UWP.Chart.ChartType.Column;
                case ChartType.Bar: return C1.UWP.Chart.ChartType.Bar;
                case ChartType.Bubble: return C1.UWP.Chart.ChartType.Bubble;
                case ChartType.Scatter: return C1.UWP.Chart.ChartType.Scatter;
                case ChartType.Point: return C1.UWP.Chart.ChartType.Point;
                case ChartType.Line: return C1.UWP.Chart.ChartType.Line;
                case ChartType.Area: return C1.UWP.Chart.ChartType.Area;
                case ChartType.LineSymbols: return C1.UWP.Chart.ChartType.LineSymbols;
                case ChartType.SplineSymbols: return C1.UWP.Chart.ChartType.SplineSymbols;
                case ChartType.Spline: return C1.UWP.Chart.ChartType.Spline;
                case ChartType.SplineArea: return C1.UWP.Chart.ChartType.SplineArea;
                case ChartType.Pie: return C1.UWP.Chart.ChartType.Pie;
            }
            // The default of a nullable enum is null, so unmapped input yields no chart type at
            // all instead of a guessed one.
            return default(C1.UWP.Chart.ChartType?);
        }

        /// <summary>
        /// Mirrors the mapping above over the same twelve types, so each of them survives a round
        /// trip, for example Spline to native Spline and back to Spline; null or any other native
        /// type gives null.
        /// </summary>
        public static ChartType? FromNative(this C1.UWP.Chart.ChartType? type)
        {
            switch (type)
            {
                case C1.UWP.Chart.ChartType.Column: return ChartType.Column;
                case C1.UWP.Chart.ChartType.Bar: return ChartType.Bar;
                case C1.UWP.Chart.ChartType.Bubble: return ChartType.Bubble;
                case C1.UWP.Chart.ChartType.Scatter: return ChartType.Scatter;
                case C1.UWP.Chart.ChartType.Point: return ChartType.Point;
                case C1.UWP.Chart.ChartType.Line: return ChartType.Line;
                case C1.UWP.Chart.ChartType.Area: return ChartType.Area;
                case C1.UWP.Chart.ChartType.LineSymbols: return ChartType.LineSymbols;
                case C1.UWP.Chart.ChartType.SplineSymbols: return ChartType.SplineSymbols;
                case C1.UWP.Chart.ChartType.Spline: return ChartType.Spline;
                case C1.UWP.Chart.ChartType.SplineArea: return ChartType.SplineArea;
                case C1.UWP.Chart.ChartType.Pie: return ChartType.Pie;
            }
            return default(ChartType?);
        }

        /// <summary>
        /// Four states map by name; any unlisted value falls back to Visible, so an unknown setting
        /// never hides a series.
        /// </summary>
        public static C1.UWP.Chart.ChartSeriesVisibilityType ToNative (this ChartSeriesVisibilityType visibility)
        {
            switch (visibility)
            {
                case ChartSeriesVisibilityType.Hidden: return C1.UWP.Chart.ChartSeriesVisibilityType.Hidden;
                case ChartSeriesVisibilityType.Legend: return C1.UWP.Chart.ChartSeriesVisibilityType.Legend;
                case ChartSeriesVisibilityType.Plot: return C1.UWP.Chart.ChartSeriesVisibilityType.Plot;
                case ChartSeriesVisibilityType.Visible: return C1.UWP.Chart.ChartSeriesVisibilityType.Visible;
                default: return C1.UWP.Chart.ChartSeriesVisibilityType.Visible;
            }
        }
        /// <summary>
        /// Reverse of the mapping above with the same Visible fallback, so the four named states
        /// round-trip unchanged.
        /// </summary>
        public static ChartSeriesVisibilityType FromNative(this C1.UWP.Chart.ChartSeriesVisibilityType visibility)
        {
            switch(visibility)
            {
                case C1.UWP.Chart.ChartSeriesVisibilityType.Hidden: return ChartSeriesVisibilityType.Hidden;
                case C1.UWP.Chart.ChartSeriesVisibilityType.Legend: return ChartSeriesVisibilityType.Legend;
                case C1.UWP.Chart.ChartSeriesVisibilityType.Plot: return ChartSeriesVisibilityType.Plot;
                case C1.UWP.Chart.ChartSeriesVisibilityType.Visible: return ChartSeriesVisibilityType.Visible;
                default: return ChartSeriesVisibilityType.Visible;
            }
        }

        /// <summary>
        /// Only Text and Ellipse are handled and anything else becomes Text; this class has no
        /// reverse conversion for marker types.
        /// </summary>
        public static C1.UWP.Chart.ChartMarkerType ToNative (this ChartMarkerType marker)
        {
            switch (marker)
            {
                case ChartMarkerType.Text: return C1.UWP.Chart.ChartMarkerType.Text;
                case ChartMarkerType.Ellipse: return C1.UWP.Chart.ChartMarkerType.Ellipse;
                default: return C1.UWP.Chart.ChartMarkerType.Text;
            }
        }

        /// <summary>
        /// Pairs the eighteen named palettes one to one; any other value falls back to Standard,
        /// the same result as passing Standard itself.
        /// </summary>
        public static C1.UWP.Chart.Palette ToNative (this Palette palette)
        {
            switch (palette)
            {
                case Palette.Standard: return C1.UWP.Chart.Palette.Standard;
                case Palette.Cocoa: return C1.UWP.Chart.Palette.Cocoa;
                case Palette.Coral: return C1.UWP.Chart.Palette.Coral;
                case Palette.Dark: return C1.UWP.Chart.Palette.Dark;
                case Palette.Highcontrast: return C1.UWP.Chart.Palette.Highcontrast;
                case Palette.Light: return C1.UWP.Chart.Palette.Light;
                case Palette.Midnight: return C1.UWP.Chart.Palette.Midnight;
                case Palette.Minimal: return C1.UWP.Chart.Palette.Minimal;
                case Palette.Modern: return C1.UWP.Chart.Palette.Modern;
                case Palette.Office2007Black: return C1.UWP.Chart.Palette.Office2007Black;
                case Palette.Office2007Blue: return C1.UWP.Chart.Palette.Office2007Blue;
                case Palette.Office2007Silver: return C1.UWP.Chart.Palette.Office2007Silver;
                case Palette.Office2010Black: return C1.UWP.Chart.Palette.Office2010Black;
                case Palette.Office2010Blue: return C1.UWP.Chart.Palette.Office2010Blue;
                case Palette.Office2010Silver: return C1.UWP.Chart.Palette.Office2010Silver;
                case Palette.Paper: return C1.UWP.Chart.Palette.Paper;
                case Palette.Pastel: return C1.UWP.Chart.Palette.Pastel;
                case Palette.Rainbow: return C1.UWP.Chart.Palette.Rainbow;
                default: return C1.UWP.Chart.Palette.Standard;
            }
        }

        /// <summary>
        /// Unknown modes fall back to None, so an unmapped value turns selection off instead of
        /// picking a point or series mode.
        /// </summary>
        public static C1.UWP.Chart.ChartSelectionModeType ToNative (this ChartSelectionModeType mode)
        {
            switch (mode)
            {
                case ChartSelectionModeType.None: return C1.UWP.Chart.ChartSelectionModeType.None;
                case ChartSelectionModeType.Point: return C1.UWP.Chart.ChartSelectionModeType.Point;
                case ChartSelectionModeType.Series: return C1.UWP.Chart.ChartSelectionModeType.Series;
                default: return C1.UWP.Chart.ChartSelectionModeType.None;
            }
        }

        /// <summary>
        /// Custom is passed through as Custom like the four sides; any value without a case becomes
        /// None.
        /// </summary>
        public static C1.UWP.Chart.ChartPositionType ToNative (this ChartPositionType alignment)
        {
            switch (alignment)
            {
                case ChartPositionType.Bottom: return C1.UWP.Chart.ChartPositionType.Bottom;
                case ChartPositionType.Left: return C1.UWP.Chart.ChartPositionType.Left;
                case ChartPositionType.Right: return C1.UWP.Chart.ChartPositionType.Right;
                case ChartPositionType.Top: return C1.UWP.Chart.ChartPositionType.Top;
                case ChartPositionType.None: return C1.UWP.Chart.ChartPositionType.None;
                case ChartPositionType.Custom: return C1.UWP.Chart.ChartPositionType.Custom;
                default: return C1.UWP.Chart.ChartPositionType.None;
            }
        }
        /// <summary>
        /// Auto, Vertical and Horizontal map by name; unlisted orientations become Auto.
        /// </summary>
        public static C1.UWP.Chart.Orientation ToNative(this Orientation orientation)
        {
            switch (orientation)
            {
                case Orientation.Auto: return C1.UWP.Chart.Orientation.Auto;
                case Orientation.Vertical: return C1.UWP.Chart.Orientation.Vertical;
                case Orientation.Horizontal: return C1.UWP.Chart.Orientation.Horizontal;
                default: return C1.UWP.Chart.Orientation.Auto;
            }
        }
        /// <summary>
        /// Stacked100pc maps to its native namesake; unknown stacking falls back to None.
        /// </summary>
        public static C1.UWP.Chart.ChartStackingType ToNative (this ChartStackingType stacking)
        {
            switch (stacking)
            {
                case ChartStackingType.None: return C1.UWP.Chart.ChartStackingType.None;
                case ChartStackingType.Stacked: return C1.UWP.Chart.ChartStackingType.Stacked;
                case ChartStackingType.Stacked100pc: return C1.UWP.Chart.ChartStackingType.Stacked100pc;
                default: return C1.UWP.Chart.ChartStackingType.None;
            }
        }
        /// <summary>
        /// Only Canvas and Svg are handled; anything else renders as Canvas.
        /// </summary>
        public static C1.UWP.Chart.RenderMode ToNative (this RenderMode mode)
        {
            switch(mode)
            {
                case RenderMode.Canvas:return C1.UWP.Chart.RenderMode.Canvas;
                case RenderMode.Svg:return C1.UWP.Chart.RenderMode.Svg;
                default:return C1.UWP.Chart.RenderMode.Canvas;
            }
        }
        /// <summary>
        /// Hide and Show map by name; unknown values fall back to Hide.
        /// </summary>
        public static C1.UWP.Chart.ChartOverlappingLabels ToNative (this ChartOverlappingLabels overlapping)
        {
            switch (overlapping)
            {
                case ChartOverlappingLabels.Hide : return C1.UWP.Chart.ChartOverlappingLabels.Hide;
                case ChartOverlappingLabels.Show: return C1.UWP.Chart.ChartOverlappingLabels.Show;
                default: return C1.UWP.Chart.ChartOverlappingLabels.Hide;
            }
        }
        /// <summary>
        /// Four tick styles map by name; unknown values fall back to Outside rather than None.
        /// </summary>
        public static C1.UWP.Chart.ChartTickMarkType ToNative(this ChartTickMarkType tickMark)
        {
            switch (tickMark)
            {
                case ChartTickMarkType.Cross : return C1.UWP.Chart.ChartTickMarkType.Cross;
                case ChartTickMarkType.Inside: return C1.UWP.Chart.ChartTickMarkType.Inside;
                case ChartTickMarkType.None: return C1.UWP.Chart.ChartTickMarkType.None;
                case ChartTickMarkType.Outside: return C1.UWP.Chart.ChartTickMarkType.Outside;
                default: return C1.UWP.Chart.ChartTickMarkType.Outside;
            }
        }
        /// <summary>
        /// Five alignments map by name; anything else becomes Center.
        /// </summary>
        public static C1.UWP.Chart.AxisLabelAlignment ToNative(this AxisLabelAlignment tickMark)
        {
            switch (tickMark)
            {
                case AxisLabelAlignment.Left: return C1.UWP.Chart.AxisLabelAlignment.Left;
                case AxisLabelAlignment.Right: return C1.UWP.Chart.AxisLabelAlignment.Right;
                case AxisLabelAlignment.Bottom: return C1.UWP.Chart.AxisLabelAlignment.Bottom;
                case AxisLabelAlignment.Top: return C1.UWP.Chart.AxisLabelAlignment.Top;
                case AxisLabelAlignment.Center: return C1.UWP.Chart.AxisLabelAlignment.Center;
                default: return C1.UWP.Chart.AxisLabelAlignment.Center;
            }
        }
        
        /// <summary>
        /// Builds a new native ElementSize: the unit goes through the ElementSizeType mapping below
        /// and Value is copied unchanged, so Star with Value 2 becomes a native Star of 2 and Pixel
        /// 40 becomes a native Pixel 40.
        /// </summary>
        public static C1.UWP.Chart.ElementSize ToNative (this ElementSize XElement)
        {
            return new C1.UWP.Chart.ElementSize() { SizeType = ToNative(XElement.SizeType), Value = XElement.Value };
        }
        /// <summary>
        /// Pixel and Star map by name; an unknown unit falls back to Star, so its Value is then
        /// read as a star size.
        /// </summary>
        public static C1.UWP.Chart.ElementSizeType ToNative (this ElementSizeType type)
        {
            switch (type)
            {
                case ElementSizeType.Pixel: return C1.UWP.Chart.ElementSizeType.Pixel;
                case ElementSizeType.Star: return C1.UWP.Chart.ElementSizeType.Star;
                default: return C1.UWP.Chart.ElementSizeType.Star;
            }
        }
        /// <summary>
        /// Any value other than X or Y becomes X.
        /// </summary>
        public static C1.UWP.Chart.AxisType ToNative(this AxisType type)
        {
            switch (type)
            {
                case AxisType.X: return C1.UWP.Chart.AxisType.X;
                case AxisType.Y: return C1.UWP.Chart.AxisType.Y;
                default:return C1.UWP.Chart.AxisType.X;
            }

        }
        /// <summary>
        /// Max, Min and Mid map by name; any other value becomes Min.
        /// </summary>
        public static C1.UWP.Chart.AxisScrollPosition ToNative(this AxisScrollPosition type)
        {
            switch (type)
            {
                case AxisScrollPosition.Max: return C1.UWP.Chart.AxisScrollPosition.Max;
                case AxisScrollPosition.Min:return C1.UWP.Chart.AxisScrollPosition.Min;
                case AxisScrollPosition.Mid:return C1.UWP.Chart.AxisScrollPosition.Mid;
                default:return C1.UWP.Chart.AxisScrollPosition.Min;
            }
        }
        /// <summary>
        /// Unknown positions fall back to Bottom, whereas the pie label mapping below falls back to
        /// None; here None is produced only when it is passed in explicitly.
        /// </summary>
        public static C1.UWP.Chart.ChartLabelPosition ToNative(this ChartLabelPosition position)
        {
            switch (position)
            {
                case ChartLabelPosition.Center: return C1.UWP.Chart.ChartLabelPosition.Center;
                case ChartLabelPosition.Left: return C1.UWP.Chart.ChartLabelPosition.Left;
                case ChartLabelPosition.Right: return C1.UWP.Chart.ChartLabelPosition.Right;
                case ChartLabelPosition.Top: return C1.UWP.Chart.ChartLabelPosition.Top;
                case ChartLabelPosition.Bottom: return C1.UWP.Chart.ChartLabelPosition.Bottom;
                case ChartLabelPosition.None: return C1.UWP.Chart.ChartLabelPosition.None;
                default: return C1.UWP.Chart.ChartLabelPosition.Bottom;
            }
        }
        /// <summary>
        /// Center, Inside, None and Outside map by name; unknown values fall back to None.
        /// </summary>
        public static C1.UWP.Chart.PieLabelPosition ToNative(this PieLabelPosition position)
        {
            switch (position)
            {
                case PieLabelPosition.Center : return C1.UWP.Chart.PieLabelPosition.Center;
                case PieLabelPosition.Inside: return C1.UWP.Chart.PieLabelPosition.Inside;
                case PieLabelPosition.None: return C1.UWP.Chart.PieLabelPosition.None;
                case PieLabelPosition.Outside: return C1.UWP.Chart.PieLabelPosition.Outside;
                default: return C1.UWP.Chart.PieLabelPosition.None;
            }
        }
        /// <summary>
        /// Copies X and Y into a new native point with no scaling or offset, so (10, 20) stays (10,
        /// 20).
        /// </summary>
        public static Windows.Foundation.Point ToNative(this global::Xamarin.Forms.Point pt)
        {
            return new Windows.Foundation.Point(pt.X, pt.Y);
        }
        /// <summary>
        /// Null stays null; otherwise the wrapped point is copied coordinate by coordinate, as in
        /// the non-nullable overload.
        /// </summary>
        public static Windows.Foundation.Point? ToNative(this global::Xamarin.Forms.Point? pt)
        {
            if (pt == null)
                return null;
            return new Windows.Foundation.Point(pt.Value.X, pt.Value.Y);
        }
        /// <summary>
        /// Reverse of the point conversion, copying X and Y unchanged.
        /// </summary>
        public static global::Xamarin.Forms.Point FromNative(this Windows.Foundation.Point pt)
        {
            return new global::Xamarin.Forms.Point(pt.X, pt.Y);
        }
        /// <summary>
        /// Null passes through; a value is copied as in the non-nullable overload.
        /// </summary>
        public static global::Xamarin.Forms.Point? FromNative(this Windows.Foundation.Point? pt)
        {
            if (pt == null)
                return null;
            return new global::Xamarin.Forms.Point(pt.Value.X, pt.Value.Y);
        }
        /// <summary>
        /// Eleven element kinds map by name; anything else becomes None.
        /// </summary>
        public static C1.UWP.Chart.ChartElementType ToNative(this ChartElementType element)
        {
            switch (element)
            {
                case ChartElementType.Axis: return C1.UWP.Chart.ChartElementType.Axis;
                case ChartElementType.AxisTitle: return C1.UWP.Chart.ChartElementType.AxisTitle;
                case ChartElementType.AxisLabel: return C1.UWP.Chart.ChartElementType.AxisLabel;
                case ChartElementType.ChartArea: return C1.UWP.Chart.ChartElementType.ChartArea;
                case ChartElementType.Legend: return C1.UWP.Chart.ChartElementType.Legend;
                case ChartElementType.LegendItem: return C1.UWP.Chart.ChartElementType.LegendItem;
                case ChartElementType.PlotArea: return C1.UWP.Chart.ChartElementType.PlotArea;
                case ChartElementType.Plot: return C1.UWP.Chart.ChartElementType.Plot;
                case ChartElementType.DataLabel: return C1.UWP.Chart.ChartElementType.DataLabel;
                case ChartElementType.PlotElement: return C1.UWP.Chart.ChartElementType.PlotElement;
                case ChartElementType.None: return C1.UWP.Chart.ChartElementType.None;
                default: return C1.UWP.Chart.ChartElementType.None;
            }
        }
        /// <summary>
        /// Reverse of the element mapping. XHitTestInfo treats a None result as nothing hit, so any
        /// native element without a case here also reads as a miss there.
        /// </summary>
        public static ChartElementType FromNative (this C1.UWP.Chart.ChartElementType NElement)
        {
            switch(NElement)
            {
                case C1.UWP.Chart.ChartElementType.Axis: return ChartElementType.Axis;
                case C1.UWP.Chart.ChartElementType.AxisTitle: return ChartElementType.AxisTitle;
                case C1.UWP.Chart.ChartElementType.AxisLabel: return ChartElementType.AxisLabel;
                case C1.UWP.Chart.ChartElementType.ChartArea: return ChartElementType.ChartArea;
                case C1.UWP.Chart.ChartElementType.Legend: return ChartElementType.Legend;
                case C1.UWP.Chart.ChartElementType.LegendItem: return ChartElementType.LegendItem;
                case C1.UWP.Chart.ChartElementType.PlotArea: return ChartElementType.PlotArea;
                case C1.UWP.Chart.ChartElementType.Plot: return ChartElementType.Plot;
                case C1.UWP.Chart.ChartElementType.DataLabel: return ChartElementType.DataLabel;
                case C1.UWP.Chart.ChartElementType.PlotElement: return ChartElementType.PlotElement;
                case C1.UWP.Chart.ChartElementType.None: return ChartElementType.None;
                default: return ChartElementType.None;
            }
        }
        /// <summary>
        /// Null input returns null, so callers can pass an unset animation straight through.
        /// Otherwise a new native animation copies Duration and StartDelay and converts Easing
        /// through its own ToNative extension.
        /// </summary>
        public static C1.UWP.Core.C1Animation ToNative(this C1.Xamarin.Forms.Core.C1Animation xAnimation)
        {
            if (xAnimation == null)
                return null;

            return new C1.UWP.Core.C1Animation()
            {
                Duration = xAnimation.Duration, StartDelay = xAnimation.StartDelay,
                Easing = xAnimation.Easing.ToNative()
            };
        }
        /// <summary>
        /// All, None, Series and Point map by name; unknown modes fall back to All, not None.
        /// </summary>
        public static C1.UWP.Chart.AnimationMode ToNative(this AnimationMode xAnimationMode)
        {
            switch (xAnimationMode)
            {
                case AnimationMode.All:
                    return C1.UWP.Chart.AnimationMode.All;
                case AnimationMode.None:
                    return C1.UWP.Chart.AnimationMode.None;
                case AnimationMode.Series:
                    return C1.UWP.Chart.AnimationMode.Series;
                case AnimationMode.Point:
                    return C1.UWP.Chart.AnimationMode.Point;
                default:
                    return C1.UWP.Chart.AnimationMode.All;
            }
        }
    }
}
