using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using C1.Android.Chart;
using Android.Views;
using Android.Widget;
using Android.Content;
using Xamarin.Forms.Internals;
using C1.Xamarin.Forms.Core;
using C1.Xamarin.Forms.Chart;
using View = Android.Views.View;
using TreeMapType = C1.Xamarin.Forms.Chart.TreeMapType;

namespace C1.Xamarin.Forms.Chart.Platform.Android
{
    static internal class XFlexChart
    {
        /// <summary>
        /// Converts a nullable shared chart kind to the native one and keeps null as null, so "not
        /// set" stays unset on the native side.
        /// </summary>
        public static C1.Android.Chart.ChartType? ToNative (this ChartType? type)
        {
            if (type.HasValue) {
                switch (type.Value) {
                    case ChartType.Area: return C1.Android.Chart.ChartType.Area;
                    case ChartType.Bar: return C1.Android.Chart.ChartType.Bar;
                    case ChartType.Bubble: return C1.Android.Chart.ChartType.Bubble;
                    case ChartType.Candlestick: return C1.Android.Chart.ChartType.Candlestick;
                    case ChartType.Column: return C1.Android.Chart.ChartType.Column;
                    case ChartType.Funnel: return C1.Android.Chart.ChartType.Funnel;
                    case ChartType.HighLowOpenClose: return C1.Android.Chart.ChartType.HighLowOpenClose;
                    case ChartType.Line: return C1.Android.Chart.ChartType.Line;
                    case ChartType.LineSymbols: return C1.Android.Chart.ChartType.LineSymbols;
                    case ChartType.Scatter: return C1.Android.Chart.ChartType.Scatter;
                    case ChartType.SplineArea: return C1.Android.Chart.ChartType.SplineArea;
                    case ChartType.Spline: return C1.Android.Chart.ChartType.Spline;
                    case ChartType.SplineSymbols: return C1.Android.Chart.ChartType.SplineSymbols;
                    case ChartType.Step: return C1.Android.Chart.ChartType.Step;
                    case ChartType.StepSymbols: return C1.Android.Chart.ChartType.StepSymbols;
                    case ChartType.StepArea: return C1.Android.Chart.ChartType.StepArea;
                }
            }
            // Both a null input and a value with no case above return null, so callers cannot tell
            // an unset chart type from an unmapped one. Any kind added to the shared enum needs a
            // case here, or setting it clears the native chart type instead of failing.
            return null;
        }
        /// <summary>
        /// Converts the native chart kind back to the shared one. Null maps to null, and so does
        /// any native kind without a case below.
        /// </summary>
        public static ChartType? FromNative(this C1.Android.Chart.ChartType? type)
        {
            if (type.HasValue)
            {
                switch (type.Value)
                {
                    // This direction has no Funnel case, so a native Funnel chart reads back as
                    // null even though ToNative produces Funnel. Converting there and back does
                    // not give the same value for that kind.
                    case C1.Android.Chart.ChartType.Area: return ChartType.Area;
                    case C1.Android.Chart.ChartType.Bar: return ChartType.Bar;
                    case C1.Android.Chart.ChartType.Bubble: return ChartType.Bubble;
                    case C1.Android.Chart.ChartType.Candlestick: return ChartType.Candlestick;
                    case C1.Android.Chart.ChartType.Column: return ChartType.Column;
                    case C1.Android.Chart.ChartType.HighLowOpenClose: return ChartType.HighLowOpenClose;
                    case C1.Android.Chart.ChartType.Line: return ChartType.Line;
                    case C1.Android.Chart.ChartType.LineSymbols: return ChartType.LineSymbols;
                    case C1.Android.Chart.ChartType.Scatter: return ChartType.Scatter;
                    case C1.Android.Chart.ChartType.SplineArea: return ChartType.SplineArea;
                    case C1.Android.Chart.ChartType.Spline: return ChartType.Spline;
                    case C1.Android.Chart.ChartType.SplineSymbols: return ChartType.SplineSymbols;
                    case C1.Android.Chart.ChartType.Step: return ChartType.Step;
                    case C1.Android.Chart.ChartType.StepSymbols: return ChartType.StepSymbols;
                    case C1.Android.Chart.ChartType.StepArea: return ChartType.StepArea;
                }
            }
            return null;
        }

        /// <summary>
        /// There is no FromNative for tree map types in this class, so this mapping goes one way
        /// only. Null, or a value without a case, returns null.
        /// </summary>
        public static C1.Android.Chart.TreeMapType? ToNative(this TreeMapType? type)
        {
            if (type.HasValue)
            {
                switch (type.Value)
                {
                    case TreeMapType.Squarified: return C1.Android.Chart.TreeMapType.Squarified;
                    case TreeMapType.Slice: return C1.Android.Chart.TreeMapType.Slice;
                    case TreeMapType.SliceAndDice: return C1.Android.Chart.TreeMapType.SliceAndDice;
                }
            }
            return null;
        }

        public static C1.Android.Chart.ChartSeriesVisibilityType ToNative(this ChartSeriesVisibilityType visibility) {
            switch (visibility) {
                case ChartSeriesVisibilityType.Visible: return C1.Android.Chart.ChartSeriesVisibilityType.Visible;
                case ChartSeriesVisibilityType.LegendOnly: return C1.Android.Chart.ChartSeriesVisibilityType.LegendOnly;
                case ChartSeriesVisibilityType.PlotOnly: return C1.Android.Chart.ChartSeriesVisibilityType.PlotOnly;
                case ChartSeriesVisibilityType.Hidden: return C1.Android.Chart.ChartSeriesVisibilityType.Hidden;
            }
            // An undefined value hides the series rather than showing it. A cast integer outside
            // the enum therefore makes the series disappear instead of throwing.
            return C1.Android.Chart.ChartSeriesVisibilityType.Hidden;
        }

        public static ChartSeriesVisibilityType FromNative(this C1.Android.Chart.ChartSeriesVisibilityType visibility)
        {
            switch (visibility)
            {
                case C1.Android.Chart.ChartSeriesVisibilityType.Visible: return ChartSeriesVisibilityType.Visible;
                case C1.Android.Chart.ChartSeriesVisibilityType.LegendOnly: return ChartSeriesVisibilityType.LegendOnly;
                case C1.Android.Chart.ChartSeriesVisibilityType.PlotOnly: return ChartSeriesVisibilityType.PlotOnly;
                case C1.Android.Chart.ChartSeriesVisibilityType.Hidden: return ChartSeriesVisibilityType.Hidden;
            }
            // Mirrors ToNative, so an unknown native visibility also reads back as Hidden.
            return ChartSeriesVisibilityType.Hidden;
        }

        /// <summary>
        /// Only Auto and None are mapped. Anything else falls back to Auto, so markers stay on
        /// unless None is chosen explicitly.
        /// </summary>
        public static C1.Android.Chart.ChartMarkerType ToNative(this ChartMarkerType marker) {
            switch (marker) {
                case ChartMarkerType.Auto: return C1.Android.Chart.ChartMarkerType.Auto;
                case ChartMarkerType.None: return C1.Android.Chart.ChartMarkerType.None;
            }
            return C1.Android.Chart.ChartMarkerType.Auto;
        }

        /// <summary>
        /// Palettes without a case use Standard, so an unmapped palette silently gets the default
        /// colours rather than raising an error.
        /// </summary>
        public static C1.Android.Chart.Palette ToNative(this Palette palette) {
            switch (palette) {
                case Palette.Accent3: return C1.Android.Chart.Palette.Accent3;
                case Palette.Accent4: return C1.Android.Chart.Palette.Accent4;
                case Palette.Accent5: return C1.Android.Chart.Palette.Accent5;
                case Palette.Accent6: return C1.Android.Chart.Palette.Accent6;
                case Palette.ACCENT: return C1.Android.Chart.Palette.ACCENT;
                case Palette.Cocoa: return C1.Android.Chart.Palette.Cocoa;
                case Palette.Dark: return C1.Android.Chart.Palette.Dark;
                case Palette.Dark2: return C1.Android.Chart.Palette.Dark2;
                case Palette.Light: return C1.Android.Chart.Palette.Light;
                case Palette.Light2: return C1.Android.Chart.Palette.Light2;
                case Palette.Mixed: return C1.Android.Chart.Palette.Mixed;
                case Palette.Office: return C1.Android.Chart.Palette.Office;
                case Palette.Organic: return C1.Android.Chart.Palette.Organic;
                case Palette.SocialMedia: return C1.Android.Chart.Palette.SocialMedia;
                case Palette.Standard: return C1.Android.Chart.Palette.Standard;
                case Palette.VioletBlue: return C1.Android.Chart.Palette.VioletBlue;
                case Palette.VioletDark: return C1.Android.Chart.Palette.VioletDark;
                case Palette.VioletRed: return C1.Android.Chart.Palette.VioletRed;
                case Palette.Warm: return C1.Android.Chart.Palette.Warm;
                default: return C1.Android.Chart.Palette.Standard;
            }
        }

        public static C1.Android.Chart.ChartSelectionModeType ToNative(this ChartSelectionModeType mode) {
            switch (mode) {
                case ChartSelectionModeType.Series: return C1.Android.Chart.ChartSelectionModeType.Series;
                case ChartSelectionModeType.Point: return C1.Android.Chart.ChartSelectionModeType.Point;
                case ChartSelectionModeType.None: return C1.Android.Chart.ChartSelectionModeType.None;
            }
            // An unknown mode turns selection off.
            return C1.Android.Chart.ChartSelectionModeType.None;
        }

        public static GravityFlags ToNative(this global::Xamarin.Forms.LayoutAlignment alignment) {
            switch (alignment)
            {
                // Center sets both horizontal and vertical centring flags, not only the horizontal
                // one.
                case global::Xamarin.Forms.LayoutAlignment.Center: return GravityFlags.CenterHorizontal | GravityFlags.CenterVertical;
                case global::Xamarin.Forms.LayoutAlignment.End: return GravityFlags.Right;
                case global::Xamarin.Forms.LayoutAlignment.Start: return GravityFlags.Left;
            }
            // Fill and any other alignment without a case end up centred on both axes, the same
            // flags as Center. End and Start set only horizontal gravity, so vertical placement is
            // left to the native default.
            return GravityFlags.CenterHorizontal | GravityFlags.CenterVertical;
        }

        public static C1.Android.Chart.ChartPositionType ToNative (this ChartPositionType alignment)
        {
            switch (alignment)
            {
                case ChartPositionType.None: return C1.Android.Chart.ChartPositionType.None;
                case ChartPositionType.Left: return C1.Android.Chart.ChartPositionType.Left;
                case ChartPositionType.Top: return C1.Android.Chart.ChartPositionType.Top;
                case ChartPositionType.Right: return C1.Android.Chart.ChartPositionType.Right;
                case ChartPositionType.Bottom: return C1.Android.Chart.ChartPositionType.Bottom;
                case ChartPositionType.Custom: return C1.Android.Chart.ChartPositionType.Custom;
            }
            // An unknown position places the element at the bottom. Custom is passed through as
            // is, and any coordinates it needs are set elsewhere.
            return C1.Android.Chart.ChartPositionType.Bottom;
        }

        public static C1.Android.Chart.Orientation ToNative (this Orientation orientation)
        {
            switch (orientation)
            {
                case Orientation.Auto: return C1.Android.Chart.Orientation.Auto;
                case Orientation.Horizontal: return C1.Android.Chart.Orientation.Horizontal;
                case Orientation.Vertical: return C1.Android.Chart.Orientation.Vertical;
            }
            // Unknown orientations let the native chart decide, through Auto.
            return C1.Android.Chart.Orientation.Auto;
        }

        public static C1.Android.Chart.ChartStackingType ToNative (this ChartStackingType stacking)
        {
            switch (stacking)
            {
                case ChartStackingType.None: return C1.Android.Chart.ChartStackingType.None;
                case ChartStackingType.Stacked: return C1.Android.Chart.ChartStackingType.Stacked;
                case ChartStackingType.Stacked100Pct: return C1.Android.Chart.ChartStackingType.Stacked100Pct;
            }
            // Unknown stacking values render unstacked.
            return C1.Android.Chart.ChartStackingType.None;
        }

        public static C1.Android.Chart.RenderMode ToNative(this RenderMode mode)
        {
            switch (mode)
            {
                case RenderMode.Default: return C1.Android.Chart.RenderMode.Default;
                case RenderMode.Native: return C1.Android.Chart.RenderMode.Native;
            }
            // Unknown render modes fall back to Default, not Native.
            return C1.Android.Chart.RenderMode.Default;
        }

        public static C1.Android.Chart.ChartOverlappingLabels ToNative(this ChartOverlappingLabels overlapping)
        {
            switch(overlapping)
            {
                case ChartOverlappingLabels.Auto: return C1.Android.Chart.ChartOverlappingLabels.Auto;
                case ChartOverlappingLabels.ShowAll: return C1.Android.Chart.ChartOverlappingLabels.ShowAll;
            }
            // Unknown values use Auto, so overlapping labels may be thinned out rather than all
            // drawn.
            return C1.Android.Chart.ChartOverlappingLabels.Auto;
        }

        public static C1.Android.Chart.ChartLabelOverlapping ToNative (this ChartLabelOverlapping overlapping)
        {
            switch (overlapping)
            {
                case ChartLabelOverlapping.AutoHide: return C1.Android.Chart.ChartLabelOverlapping.AutoHide;
                case ChartLabelOverlapping.Show: return C1.Android.Chart.ChartLabelOverlapping.Show;
            }
            // Unlike ChartOverlappingLabels above, the fallback here is Show, so unknown values
            // keep every label visible.
            return C1.Android.Chart.ChartLabelOverlapping.Show;
        }

        public static C1.Android.Chart.ChartLabelOverlappingOptions ToNative(this ChartLabelOverlappingOptions overlapping)
        {
            switch (overlapping)
            {
                case ChartLabelOverlappingOptions.HideAll: return C1.Android.Chart.ChartLabelOverlappingOptions.HideAll;
                case ChartLabelOverlappingOptions.HideVisible: return C1.Android.Chart.ChartLabelOverlappingOptions.HideVisible;
                case ChartLabelOverlappingOptions.ShowAll: return C1.Android.Chart.ChartLabelOverlappingOptions.ShowAll;
            }
            // Unknown options fall back to ShowAll, so nothing is hidden.
            return C1.Android.Chart.ChartLabelOverlappingOptions.ShowAll;
        }

        public static C1.Android.Chart.ContentOptions ToNative (this ContentOptions contentOptions)
        {
            switch(contentOptions)
            {
                case ContentOptions.Auto: return C1.Android.Chart.ContentOptions.Auto;
                case ContentOptions.Intersecting: return C1.Android.Chart.ContentOptions.Intersecting;
                case ContentOptions.EntireX: return C1.Android.Chart.ContentOptions.EntireX;
            }
            // The fallback is EntireX, not Auto, even though Auto is a mapped member.
            return C1.Android.Chart.ContentOptions.EntireX;
        }

        public static C1.Android.Chart.ChartTickMarkType ToNative (this ChartTickMarkType tickMark)
        {
            switch (tickMark)
            {
                case ChartTickMarkType.None: return C1.Android.Chart.ChartTickMarkType.None;
                case ChartTickMarkType.Cross: return C1.Android.Chart.ChartTickMarkType.Cross;
                case ChartTickMarkType.Inside: return C1.Android.Chart.ChartTickMarkType.Inside;
                case ChartTickMarkType.Outside: return C1.Android.Chart.ChartTickMarkType.Outside;
            }
            // Unknown tick mark types draw outside the axis.
            return C1.Android.Chart.ChartTickMarkType.Outside;
        }

        public static C1.Android.Chart.AxisLabelAlignment ToNative (this AxisLabelAlignment tickMark)
        {
            switch (tickMark)
            {
                case AxisLabelAlignment.Auto: return C1.Android.Chart.AxisLabelAlignment.Auto;
                case AxisLabelAlignment.Center: return C1.Android.Chart.AxisLabelAlignment.Center;
                case AxisLabelAlignment.Left: return C1.Android.Chart.AxisLabelAlignment.Left;
                case AxisLabelAlignment.Right: return C1.Android.Chart.AxisLabelAlignment.Right;
                case AxisLabelAlignment.Rotate: return C1.Android.Chart.AxisLabelAlignment.Rotate;
            }
            // The parameter is an axis label alignment despite its name. Unknown values fall back
            // to Auto.
            return C1.Android.Chart.AxisLabelAlignment.Auto;
        }

        /// <summary>
        /// Builds a new native size object on every call, so later changes to the shared
        /// ElementSize do not reach the native copy. Value is copied unchanged and is read
        /// according to SizeType, for example 2 with Star or 2 with Absolute.
        /// </summary>
        public static C1.Android.Chart.ElementSize ToNative(this ElementSize XElement)
        {
            return new C1.Android.Chart.ElementSize() { SizeType = XElement.SizeType.ToNative(), Value = XElement.Value };
        }

        public static C1.Android.Chart.ElementSizeType ToNative(this ElementSizeType type)
        {
            switch (type)
            {
                case ElementSizeType.Star: return C1.Android.Chart.ElementSizeType.Star;
                case ElementSizeType.Absolute: return C1.Android.Chart.ElementSizeType.Absolute;
            }
            // Unknown size types are treated as Absolute, so a Value of 2 would be used as a fixed
            // size rather than a share of the space.
            return C1.Android.Chart.ElementSizeType.Absolute;
        }

        public static C1.Android.Chart.AxisType ToNative(this AxisType type)
        {
            switch (type)
            {
                case AxisType.Primary: return C1.Android.Chart.AxisType.Primary;
                case AxisType.Secondary: return C1.Android.Chart.AxisType.Secondary;
            }
            // Unknown axis types attach to the primary axis.
            return C1.Android.Chart.AxisType.Primary;
        }

        public static C1.Android.Chart.AxisScrollPosition ToNative(this AxisScrollPosition type)
        {
            switch (type)
            {
                case AxisScrollPosition.Min: return C1.Android.Chart.AxisScrollPosition.Min;
                case AxisScrollPosition.Max: return C1.Android.Chart.AxisScrollPosition.Max;
                case AxisScrollPosition.NearestPixel: return C1.Android.Chart.AxisScrollPosition.NearestPixel;
            }
            // Unknown scroll positions scroll to Min.
            return C1.Android.Chart.AxisScrollPosition.Min;
        }

        public static C1.Android.Chart.ChartLabelPosition ToNative(this ChartLabelPosition position)
        {
            switch (position)
            {
                case ChartLabelPosition.Axis: return C1.Android.Chart.ChartLabelPosition.Axis;
                case ChartLabelPosition.Center: return C1.Android.Chart.ChartLabelPosition.Center;
                case ChartLabelPosition.Closest: return C1.Android.Chart.ChartLabelPosition.Closest;
                case ChartLabelPosition.Left: return C1.Android.Chart.ChartLabelPosition.Left;
                case ChartLabelPosition.Top: return C1.Android.Chart.ChartLabelPosition.Top;
                case ChartLabelPosition.Right: return C1.Android.Chart.ChartLabelPosition.Right;
                case ChartLabelPosition.Bottom: return C1.Android.Chart.ChartLabelPosition.Bottom;
            }
            // Unmatched shared values default to Axis here, which differs from the Bottom fallback
            // in FromNative below.
            return C1.Android.Chart.ChartLabelPosition.Axis;
        }

        public static C1.Android.Chart.PieLabelPosition ToNative(this PieLabelPosition position)
        {
            switch (position)
            {
                case PieLabelPosition.Auto: return C1.Android.Chart.PieLabelPosition.Auto;
                case PieLabelPosition.Center: return C1.Android.Chart.PieLabelPosition.Center;
                case PieLabelPosition.Left: return C1.Android.Chart.PieLabelPosition.Left;
                case PieLabelPosition.Top: return C1.Android.Chart.PieLabelPosition.Top;
                case PieLabelPosition.Right: return C1.Android.Chart.PieLabelPosition.Right;
                case PieLabelPosition.Bottom: return C1.Android.Chart.PieLabelPosition.Bottom;
            }
            // Unknown pie label positions fall back to Auto, in the same way as FromNative below.
            return C1.Android.Chart.PieLabelPosition.Auto;
        }

        public static C1.Android.Chart.PieLabelOverlapping ToNative(this PieLabelOverlapping overlapping)
        {
            switch (overlapping)
            {
                case PieLabelOverlapping.Auto: return C1.Android.Chart.PieLabelOverlapping.Auto;
                case PieLabelOverlapping.ShowAll: return C1.Android.Chart.PieLabelOverlapping.ShowAll;
                case PieLabelOverlapping.Hide: return C1.Android.Chart.PieLabelOverlapping.Hide;
            }
            // Unknown pie overlapping values fall back to Auto.
            return C1.Android.Chart.PieLabelOverlapping.Auto;
        }

        /// <summary>
        /// X and Y are copied without any scaling, so both sides must use the same units. For
        /// example, (10, 20) stays (10, 20).
        /// </summary>
        public static C1.Android.Core.C1Point ToNative(this global::Xamarin.Forms.Point pt)
        {
            return new C1.Android.Core.C1Point(pt.X, pt.Y);
        }

        /// <summary>
        /// A null point stays null and is never turned into the origin.
        /// </summary>
        public static C1.Android.Core.C1Point? ToNative(this global::Xamarin.Forms.Point? pt)
        {
            if(pt.HasValue)
            {
                return new C1.Android.Core.C1Point(pt.Value.X, pt.Value.Y);
            }
            return null;
        }

        public static global::Xamarin.Forms.Point FromNative(this C1.Android.Core.C1Point pt)
        {
            return new global::Xamarin.Forms.Point(pt.X, pt.Y);
        }

        /// <summary>
        /// A null native point stays null, matching ToNative above.
        /// </summary>
        public static global::Xamarin.Forms.Point? FromNative(this C1.Android.Core.C1Point? pt)
        {
            if (pt.HasValue)
            {
                return new global::Xamarin.Forms.Point(pt.Value.X, pt.Value.Y);
            }
            return null;
        }

        public static C1.Android.Chart.ChartElementType ToNative(this ChartElementType element)
        {
            switch(element)
            {
                case ChartElementType.PlotArea: return C1.Android.Chart.ChartElementType.PlotArea;
                case ChartElementType.LegendItem: return C1.Android.Chart.ChartElementType.LegendItem;
                case ChartElementType.Legend: return C1.Android.Chart.ChartElementType.Legend;
                case ChartElementType.ChartElement: return C1.Android.Chart.ChartElementType.ChartElement;
                case ChartElementType.Axis: return C1.Android.Chart.ChartElementType.Axis;
                case ChartElementType.AxisLabel: return C1.Android.Chart.ChartElementType.AxisLabel;
                case ChartElementType.AxisMajorTickMark: return C1.Android.Chart.ChartElementType.AxisMajorTickMark;
                case ChartElementType.AxisMinorTickMark: return C1.Android.Chart.ChartElementType.AxisMinorTickMark;
                case ChartElementType.DataLabel: return C1.Android.Chart.ChartElementType.DataLabel;
                case ChartElementType.DataPoint: return C1.Android.Chart.ChartElementType.DataPoint;
                case ChartElementType.SeriesSymbol: return C1.Android.Chart.ChartElementType.SeriesSymbol;
                // Unknown element types map to SeriesSymbol, so hit-test or styling code may see
                // SeriesSymbol for an element it does not recognise.
                default: return C1.Android.Chart.ChartElementType.SeriesSymbol;
            }
        }

        public static PieLabelPosition FromNative(this C1.Android.Chart.PieLabelPosition NElement)
        {
            switch(NElement)
            {
                case C1.Android.Chart.PieLabelPosition.Auto: return PieLabelPosition.Auto;
                case C1.Android.Chart.PieLabelPosition.Bottom: return PieLabelPosition.Bottom;
                case C1.Android.Chart.PieLabelPosition.Center: return PieLabelPosition.Center;
                case C1.Android.Chart.PieLabelPosition.Left: return PieLabelPosition.Left;
                case C1.Android.Chart.PieLabelPosition.Right: return PieLabelPosition.Right;
                case C1.Android.Chart.PieLabelPosition.Top: return PieLabelPosition.Top;
                default: return PieLabelPosition.Auto;
            }
        }

        public static ChartLabelPosition FromNative(this C1.Android.Chart.ChartLabelPosition NElement)
        {
            switch(NElement)
            {
                case C1.Android.Chart.ChartLabelPosition.Axis: return ChartLabelPosition.Axis;
                case C1.Android.Chart.ChartLabelPosition.Bottom: return ChartLabelPosition.Bottom;
                case C1.Android.Chart.ChartLabelPosition.Center: return ChartLabelPosition.Center;
                case C1.Android.Chart.ChartLabelPosition.Closest: return ChartLabelPosition.Closest;
                case C1.Android.Chart.ChartLabelPosition.Left: return ChartLabelPosition.Left;
                case C1.Android.Chart.ChartLabelPosition.Right: return ChartLabelPosition.Right;
                case C1.Android.Chart.ChartLabelPosition.Top: return ChartLabelPosition.Top;
                // An unmatched native position falls back to Bottom, while ToNative falls back to
                // Axis. A value outside the enums therefore lands on a different default in each
                // direction.
                default: return ChartLabelPosition.Bottom;
            }
        }

        public static ChartElementType FromNative(this C1.Android.Chart.ChartElementType NElement)
        {
            switch (NElement)
            {
                case C1.Android.Chart.ChartElementType.PlotArea: return ChartElementType.PlotArea;
                case C1.Android.Chart.ChartElementType.LegendItem: return ChartElementType.LegendItem;
                case C1.Android.Chart.ChartElementType.Legend: return ChartElementType.Legend;
                case C1.Android.Chart.ChartElementType.ChartElement: return ChartElementType.ChartElement;
                case C1.Android.Chart.ChartElementType.Axis: return ChartElementType.Axis;
                case C1.Android.Chart.ChartElementType.AxisLabel: return ChartElementType.AxisLabel;
                case C1.Android.Chart.ChartElementType.AxisMajorTickMark: return ChartElementType.AxisMajorTickMark;
                case C1.Android.Chart.ChartElementType.AxisMinorTickMark: return ChartElementType.AxisMinorTickMark;
                case C1.Android.Chart.ChartElementType.DataLabel: return ChartElementType.DataLabel;
                case C1.Android.Chart.ChartElementType.DataPoint: return ChartElementType.DataPoint;
                case C1.Android.Chart.ChartElementType.SeriesSymbol: return ChartElementType.SeriesSymbol;
                // Mirrors ToNative, so unmapped native elements also read back as SeriesSymbol.
                default: return ChartElementType.SeriesSymbol;
            }
        }

        /// <summary>
        /// A null animation returns null rather than a default animation, so leaving it unset keeps
        /// the native default behaviour. Otherwise a fresh native object is built each call.
        /// </summary>
        public static C1.Android.Core.C1Animation ToNative(this Xamarin.Forms.Core.C1Animation xAnimation)
        {
            if(xAnimation != null)
            {
                C1.Android.Core.C1Animation N = new C1.Android.Core.C1Animation();
                // Duration and StartDelay are copied as raw numbers, so both sides must use the
                // same time unit.
                N.Duration = xAnimation.Duration;
                N.StartDelay = xAnimation.StartDelay;
                // Easing goes through the shared core converter so the mapping of easing curves
                // lives in one place.
                N.Easing = Xamarin.Forms.Core.Platform.Android.XEasing.ToNative(xAnimation.Easing);
                return N;
            }
            return null;
        }

        public static C1.Android.Chart.AnimationMode ToNative(this AnimationMode xAnimationMode)
        {
            switch (xAnimationMode)
            {
                case AnimationMode.None: return C1.Android.Chart.AnimationMode.None;
                case AnimationMode.Series: return C1.Android.Chart.AnimationMode.Series;
                case AnimationMode.Point: return C1.Android.Chart.AnimationMode.Point;
                case AnimationMode.All: return C1.Android.Chart.AnimationMode.All;
            }
            // Unknown animation modes turn animation off.
            return C1.Android.Chart.AnimationMode.None;
        }

    }
}
