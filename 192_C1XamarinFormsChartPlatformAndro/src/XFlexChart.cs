/*
 * Translates chart settings from the shared Xamarin.Forms chart types into the native Android
 * chart library's types, and translates a few of them back. It is a stateless set of extension
 * methods, so a renderer can write calls like type.ToNative() or visibility.FromNative() in any
 * order. Most conversions are switches that map each named member to the member of the same name
 * on the other side, with a fixed fallback for anything unmatched. The nullable versions turn null
 * into null. Points, element sizes and animations are rebuilt as new objects on the other side
 * instead of being matched by name.
 */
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
    /// <summary>
    /// Holds only static extension methods and no fields, so no state carries over between calls.
    /// Being internal, it can be reached only from inside this assembly.
    /// </summary>
    static internal class XFlexChart
    {
        /// <summary>
        /// Maps a nullable shared chart type to the native type of the same name. Null in gives
        /// null out, so callers can pass an unset property straight through without checking it
        /// first.
        /// </summary>
        public static C1.Android.Chart.ChartType? ToNative (this ChartType? type)
        {
            // With no value the switch is skipped and control falls to the null return below.
            if (type.HasValue) {
                switch (type.Value) {
                    case ChartType.Area: return C1.Android.Chart.ChartType.Area;
                    case ChartType.Bar: return C1.Android.Chart.ChartType.Bar;
                    case ChartType.Bubble: return C1.Android.Chart.ChartType.Bubble;
                    case ChartType.Candlestick: return C1.Android.Chart.ChartType.Candlestick;
                    case ChartType.Column: return C1.Android.Chart.ChartType.Column;
                    case ChartType.Histogram: return C1.Android.Chart.ChartType.Histogram;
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
            // A value that is not one of the sixteen named cases, such as an integer cast to the
            // enum, also returns null. Callers cannot tell an unmatched value from a null input.
            return null;
        }
        /// <summary>
        /// Reads a native chart type back into the shared enum. Null in and unmatched values both
        /// give null, in the same way as the forward conversion.
        /// </summary>
        public static ChartType? FromNative(this C1.Android.Chart.ChartType? type)
        {
            if (type.HasValue)
            {
                switch (type.Value)
                {
                    // This direction has no Histogram case, so a native Histogram chart reads back as
                    // null even though ToNative produces Histogram. Converting there and back does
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
        /// The TreeMapType alias at the top makes this parameter the shared tree map type, while
        /// the return type is spelled out as the native one. Squarified, Horizontal and Vertical
        /// map across by name, and null or any other value returns null.
        /// </summary>
        public static C1.Android.Chart.TreeMapType? ToNative(this TreeMapType? type)
        {
            if (type.HasValue)
            {
                switch (type.Value)
                {
                    case TreeMapType.Squarified: return C1.Android.Chart.TreeMapType.Squarified;
                    case TreeMapType.Horizontal: return C1.Android.Chart.TreeMapType.Horizontal;
                    case TreeMapType.Vertical: return C1.Android.Chart.TreeMapType.Vertical;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps series visibility by name. The four named members convert in both directions and
        /// come back unchanged, for example Legend becomes native Legend and then Legend again.
        /// </summary>
        public static C1.Android.Chart.ChartSeriesVisibilityType ToNative(this ChartSeriesVisibilityType visibility) {
            switch (visibility) {
                case ChartSeriesVisibilityType.Visible: return C1.Android.Chart.ChartSeriesVisibilityType.Visible;
                case ChartSeriesVisibilityType.Plot: return C1.Android.Chart.ChartSeriesVisibilityType.Plot;
                case ChartSeriesVisibilityType.Legend: return C1.Android.Chart.ChartSeriesVisibilityType.Legend;
                case ChartSeriesVisibilityType.Hidden: return C1.Android.Chart.ChartSeriesVisibilityType.Hidden;
            }
            // An unmatched value becomes Hidden, so a series with an unknown visibility setting is
            // not drawn at all.
            return C1.Android.Chart.ChartSeriesVisibilityType.Hidden;
        }

        /// <summary>
        /// Reverse of the visibility mapping above, with the same Hidden fallback for values that
        /// match no case.
        /// </summary>
        public static ChartSeriesVisibilityType FromNative(this C1.Android.Chart.ChartSeriesVisibilityType visibility)
        {
            switch (visibility)
            {
                case C1.Android.Chart.ChartSeriesVisibilityType.Visible: return ChartSeriesVisibilityType.Visible;
                case C1.Android.Chart.ChartSeriesVisibilityType.Plot: return ChartSeriesVisibilityType.Plot;
                case C1.Android.Chart.ChartSeriesVisibilityType.Legend: return ChartSeriesVisibilityType.Legend;
                case C1.Android.Chart.ChartSeriesVisibilityType.Hidden: return ChartSeriesVisibilityType.Hidden;
            }
            return ChartSeriesVisibilityType.Hidden;
        }

        /// <summary>
        /// Dot and Box are mapped by name. Anything else falls back to Dot.
        /// </summary>
        public static C1.Android.Chart.ChartMarkerType ToNative(this ChartMarkerType marker) {
            switch (marker) {
                case ChartMarkerType.Dot: return C1.Android.Chart.ChartMarkerType.Dot;
                case ChartMarkerType.Box: return C1.Android.Chart.ChartMarkerType.Box;
            }
            return C1.Android.Chart.ChartMarkerType.Dot;
        }

        /// <summary>
        /// Passes Custom through as native Custom. Settling any custom colours on the native side
        /// is left to other code.
        /// </summary>
        public static C1.Android.Chart.Palette ToNative(this Palette palette) {
            switch (palette) {
                case Palette.Coral: return C1.Android.Chart.Palette.Coral;
                case Palette.Highcontrast: return C1.Android.Chart.Palette.Highcontrast;
                case Palette.Material: return C1.Android.Chart.Palette.Material;
                case Palette.Midnight: return C1.Android.Chart.Palette.Midnight;
                case Palette.Minimal: return C1.Android.Chart.Palette.Minimal;
                case Palette.Modern: return C1.Android.Chart.Palette.Modern;
                case Palette.Slate: return C1.Android.Chart.Palette.Slate;
                case Palette.Zen: return C1.Android.Chart.Palette.Zen;
                case Palette.Cyborg: return C1.Android.Chart.Palette.Cyborg;
                case Palette.Superhero: return C1.Android.Chart.Palette.Superhero;
                case Palette.Flatly: return C1.Android.Chart.Palette.Flatly;
                case Palette.Darkly: return C1.Android.Chart.Palette.Darkly;
                case Palette.Cerulean: return C1.Android.Chart.Palette.Cerulean;
                case Palette.Custom: return C1.Android.Chart.Palette.Custom;
                case Palette.Cocoa: return C1.Android.Chart.Palette.Cocoa;
                case Palette.Dark: return C1.Android.Chart.Palette.Dark;
                case Palette.Light: return C1.Android.Chart.Palette.Light;
                case Palette.Organic: return C1.Android.Chart.Palette.Organic;
                case Palette.Standard: return C1.Android.Chart.Palette.Standard;
                // The explicit Standard case and the default both give Standard, so any palette
                // not listed above is drawn with the Standard colours.
                default: return C1.Android.Chart.Palette.Standard;
            }
        }

        /// <summary>
        /// Series, Point and None map by name. Anything else turns selection off by falling back to
        /// None.
        /// </summary>
        public static C1.Android.Chart.ChartSelectionModeType ToNative(this ChartSelectionModeType mode) {
            switch (mode) {
                case ChartSelectionModeType.Series: return C1.Android.Chart.ChartSelectionModeType.Series;
                case ChartSelectionModeType.Point: return C1.Android.Chart.ChartSelectionModeType.Point;
                case ChartSelectionModeType.None: return C1.Android.Chart.ChartSelectionModeType.None;
            }
            return C1.Android.Chart.ChartSelectionModeType.None;
        }

        /// <summary>
        /// The global:: prefix is needed because this code sits inside a C1 namespace, where a bare
        /// Xamarin would resolve to C1.Xamarin instead of the Xamarin.Forms platform. The result is
        /// Android gravity flags for a view.
        /// </summary>
        public static GravityFlags ToNative(this global::Xamarin.Forms.LayoutAlignment alignment) {
            switch (alignment)
            {
                // Center combines the horizontal and vertical centre flags with a bitwise OR, so
                // the view is centred on both axes.
                case global::Xamarin.Forms.LayoutAlignment.Center: return GravityFlags.CenterHorizontal | GravityFlags.CenterVertical;
                // End and Start produce only a horizontal flag, Right or Left, and leave vertical
                // gravity unset.
                case global::Xamarin.Forms.LayoutAlignment.End: return GravityFlags.Right;
                case global::Xamarin.Forms.LayoutAlignment.Start: return GravityFlags.Left;
            }
            // LayoutAlignment.Fill has no case, so Fill and any other value are treated like
            // Center and get both centring flags.
            return GravityFlags.CenterHorizontal | GravityFlags.CenterVertical;
        }

        public static C1.Android.Chart.ChartPositionType ToNative (this ChartPositionType alignment)
        {
            // The six named positions, None and Auto among them, map across by name. The comment
            // at the bottom of this method covers the fallback.
            switch (alignment)
            {
                case ChartPositionType.None: return C1.Android.Chart.ChartPositionType.None;
                case ChartPositionType.Left: return C1.Android.Chart.ChartPositionType.Left;
                case ChartPositionType.Top: return C1.Android.Chart.ChartPositionType.Top;
                case ChartPositionType.Right: return C1.Android.Chart.ChartPositionType.Right;
                case ChartPositionType.Bottom: return C1.Android.Chart.ChartPositionType.Bottom;
                case ChartPositionType.Auto: return C1.Android.Chart.ChartPositionType.Auto;
            }
            // An unknown position places the element at the bottom.
            return C1.Android.Chart.ChartPositionType.Bottom;
        }

        /// <summary>
        /// Auto, Horizontal and Vertical map by name, and an unmatched orientation falls back to
        /// Auto. The enclosing C1.Xamarin.Forms.Chart namespace takes precedence over the using
        /// directives, so the parameter is the shared chart Orientation and not the Android widget
        /// one.
        /// </summary>
        public static C1.Android.Chart.Orientation ToNative (this Orientation orientation)
        {
            switch (orientation)
            {
                case Orientation.Auto: return C1.Android.Chart.Orientation.Auto;
                case Orientation.Horizontal: return C1.Android.Chart.Orientation.Horizontal;
                case Orientation.Vertical: return C1.Android.Chart.Orientation.Vertical;
            }
            return C1.Android.Chart.Orientation.Auto;
        }

        /// <summary>
        /// None, Stacked and Stacked100pc map by name. An unmatched value falls back to None, so
        /// the series are drawn unstacked.
        /// </summary>
        public static C1.Android.Chart.ChartStackingType ToNative (this ChartStackingType stacking)
        {
            switch (stacking)
            {
                case ChartStackingType.None: return C1.Android.Chart.ChartStackingType.None;
                case ChartStackingType.Stacked: return C1.Android.Chart.ChartStackingType.Stacked;
                case ChartStackingType.Stacked100pc: return C1.Android.Chart.ChartStackingType.Stacked100pc;
            }
            return C1.Android.Chart.ChartStackingType.None;
        }

        /// <summary>
        /// Default and Direct2D are passed to the native enum by name, and anything else falls back
        /// to Default.
        /// </summary>
        public static C1.Android.Chart.RenderMode ToNative(this RenderMode mode)
        {
            switch (mode)
            {
                case RenderMode.Default: return C1.Android.Chart.RenderMode.Default;
                case RenderMode.Direct2D: return C1.Android.Chart.RenderMode.Direct2D;
            }
            return C1.Android.Chart.RenderMode.Default;
        }

        /// <summary>
        /// Handles the ChartOverlappingLabels enum, which is a different type from
        /// ChartLabelOverlapping below. Auto and Show map by name, and anything else falls back to
        /// Auto.
        /// </summary>
        public static C1.Android.Chart.ChartOverlappingLabels ToNative(this ChartOverlappingLabels overlapping)
        {
            switch(overlapping)
            {
                case ChartOverlappingLabels.Auto: return C1.Android.Chart.ChartOverlappingLabels.Auto;
                case ChartOverlappingLabels.Show: return C1.Android.Chart.ChartOverlappingLabels.Show;
            }
            return C1.Android.Chart.ChartOverlappingLabels.Auto;
        }

        /// <summary>
        /// Hide and Show map by name. Any other value falls back to Show, so overlapping labels
        /// stay visible.
        /// </summary>
        public static C1.Android.Chart.ChartLabelOverlapping ToNative (this ChartLabelOverlapping overlapping)
        {
            switch (overlapping)
            {
                case ChartLabelOverlapping.Hide: return C1.Android.Chart.ChartLabelOverlapping.Hide;
                case ChartLabelOverlapping.Show: return C1.Android.Chart.ChartLabelOverlapping.Show;
            }
            return C1.Android.Chart.ChartLabelOverlapping.Show;
        }

        /// <summary>
        /// Maps the data label overlap options by name. The comment at the end of this method
        /// covers the fallback.
        /// </summary>
        public static C1.Android.Chart.ChartLabelOverlappingOptions ToNative(this ChartLabelOverlappingOptions overlapping)
        {
            switch (overlapping)
            {
                case ChartLabelOverlappingOptions.None: return C1.Android.Chart.ChartLabelOverlappingOptions.None;
                case ChartLabelOverlappingOptions.OverlapDataPoints: return C1.Android.Chart.ChartLabelOverlappingOptions.OverlapDataPoints;
                case ChartLabelOverlappingOptions.OutsidePlotArea: return C1.Android.Chart.ChartLabelOverlappingOptions.OutsidePlotArea;
            }
            // Unknown options fall back to None.
            return C1.Android.Chart.ChartLabelOverlappingOptions.None;
        }

        /// <summary>
        /// Maps label content handling, None, Trim or WordWrap, by name. The comment at the end of
        /// this method covers the fallback.
        /// </summary>
        public static C1.Android.Chart.ContentOptions ToNative (this ContentOptions contentOptions)
        {
            switch(contentOptions)
            {
                case ContentOptions.None: return C1.Android.Chart.ContentOptions.None;
                case ContentOptions.Trim: return C1.Android.Chart.ContentOptions.Trim;
                case ContentOptions.WordWrap: return C1.Android.Chart.ContentOptions.WordWrap;
            }
            // Unknown options fall back to None.
            return C1.Android.Chart.ContentOptions.None;
        }

        /// <summary>
        /// None, Cross, Inside and Outside map by name.
        /// </summary>
        public static C1.Android.Chart.ChartTickMarkType ToNative (this ChartTickMarkType tickMark)
        {
            switch (tickMark)
            {
                case ChartTickMarkType.None: return C1.Android.Chart.ChartTickMarkType.None;
                case ChartTickMarkType.Cross: return C1.Android.Chart.ChartTickMarkType.Cross;
                case ChartTickMarkType.Inside: return C1.Android.Chart.ChartTickMarkType.Inside;
                case ChartTickMarkType.Outside: return C1.Android.Chart.ChartTickMarkType.Outside;
            }
            // An unmatched tick mark value draws Outside tick marks, not None.
            return C1.Android.Chart.ChartTickMarkType.Outside;
        }

        /// <summary>
        /// Maps the five axis label alignments by name. The comment at the end of this method
        /// covers the fallback.
        /// </summary>
        public static C1.Android.Chart.AxisLabelAlignment ToNative (this AxisLabelAlignment tickMark)
        {
            switch (tickMark)
            {
                case AxisLabelAlignment.Top: return C1.Android.Chart.AxisLabelAlignment.Top;
                case AxisLabelAlignment.Bottom: return C1.Android.Chart.AxisLabelAlignment.Bottom;
                case AxisLabelAlignment.Center: return C1.Android.Chart.AxisLabelAlignment.Center;
                case AxisLabelAlignment.Left: return C1.Android.Chart.AxisLabelAlignment.Left;
                case AxisLabelAlignment.Right: return C1.Android.Chart.AxisLabelAlignment.Right;
            }
            // The parameter is an axis label alignment despite its name. Unknown values fall back
            // to Center.
            return C1.Android.Chart.AxisLabelAlignment.Center;
        }

        /// <summary>
        /// Builds a new native size object on every call, so later changes to the shared
        /// ElementSize do not reach the native copy. Value is copied unchanged and is read
        /// according to SizeType, for example 2 with Percentage or 2 with Absolute.
        /// </summary>
        public static C1.Android.Chart.ElementSize ToNative(this ElementSize XElement)
        {
            // SizeType goes through the ElementSizeType conversion below, so an unmatched size
            // type becomes Absolute. A Value of 50 meant as a percentage would then be read as 50
            // absolute units.
            return new C1.Android.Chart.ElementSize() { SizeType = XElement.SizeType.ToNative(), Value = XElement.Value };
        }

        /// <summary>
        /// Percentage and Absolute map by name. ElementSize.ToNative above relies on this method.
        /// </summary>
        public static C1.Android.Chart.ElementSizeType ToNative(this ElementSizeType type)
        {
            switch (type)
            {
                case ElementSizeType.Percentage: return C1.Android.Chart.ElementSizeType.Percentage;
                case ElementSizeType.Absolute: return C1.Android.Chart.ElementSizeType.Absolute;
            }
            // Absolute is the fallback for any unmatched size type.
            return C1.Android.Chart.ElementSizeType.Absolute;
        }

        /// <summary>
        /// Maps X and Y by name, and any other value is treated as the X axis.
        /// </summary>
        public static C1.Android.Chart.AxisType ToNative(this AxisType type)
        {
            switch (type)
            {
                case AxisType.X: return C1.Android.Chart.AxisType.X;
                case AxisType.Y: return C1.Android.Chart.AxisType.Y;
            }
            return C1.Android.Chart.AxisType.X;
        }

        /// <summary>
        /// Min, Max and Center map by name. An unmatched scroll position falls back to Min.
        /// </summary>
        public static C1.Android.Chart.AxisScrollPosition ToNative(this AxisScrollPosition type)
        {
            switch (type)
            {
                case AxisScrollPosition.Min: return C1.Android.Chart.AxisScrollPosition.Min;
                case AxisScrollPosition.Max: return C1.Android.Chart.AxisScrollPosition.Max;
                case AxisScrollPosition.Center: return C1.Android.Chart.AxisScrollPosition.Center;
            }
            return C1.Android.Chart.AxisScrollPosition.Min;
        }

        /// <summary>
        /// Maps all seven data label positions by name. Each of them comes back unchanged through
        /// FromNative below.
        /// </summary>
        public static C1.Android.Chart.ChartLabelPosition ToNative(this ChartLabelPosition position)
        {
            switch (position)
            {
                case ChartLabelPosition.None: return C1.Android.Chart.ChartLabelPosition.None;
                case ChartLabelPosition.Auto: return C1.Android.Chart.ChartLabelPosition.Auto;
                case ChartLabelPosition.Center: return C1.Android.Chart.ChartLabelPosition.Center;
                case ChartLabelPosition.Left: return C1.Android.Chart.ChartLabelPosition.Left;
                case ChartLabelPosition.Top: return C1.Android.Chart.ChartLabelPosition.Top;
                case ChartLabelPosition.Right: return C1.Android.Chart.ChartLabelPosition.Right;
                case ChartLabelPosition.Bottom: return C1.Android.Chart.ChartLabelPosition.Bottom;
            }
            // Unmatched shared values default to None here, which differs from the Bottom fallback
            // in FromNative below.
            return C1.Android.Chart.ChartLabelPosition.None;
        }

        /// <summary>
        /// Maps the six pie label positions by name. The comment at the end of this method covers
        /// the fallback.
        /// </summary>
        public static C1.Android.Chart.PieLabelPosition ToNative(this PieLabelPosition position)
        {
            switch (position)
            {
                case PieLabelPosition.None: return C1.Android.Chart.PieLabelPosition.None;
                case PieLabelPosition.Inside: return C1.Android.Chart.PieLabelPosition.Inside;
                case PieLabelPosition.Outside: return C1.Android.Chart.PieLabelPosition.Outside;
                case PieLabelPosition.Radial: return C1.Android.Chart.PieLabelPosition.Radial;
                case PieLabelPosition.Circular: return C1.Android.Chart.PieLabelPosition.Circular;
                case PieLabelPosition.Center: return C1.Android.Chart.PieLabelPosition.Center;
            }
            // Unknown pie label positions fall back to None, in the same way as FromNative below.
            return C1.Android.Chart.PieLabelPosition.None;
        }

        /// <summary>
        /// Default, Trim and Hide map by name. The comment at the end of this method covers the
        /// fallback.
        /// </summary>
        public static C1.Android.Chart.PieLabelOverlapping ToNative(this PieLabelOverlapping overlapping)
        {
            switch (overlapping)
            {
                case PieLabelOverlapping.Default: return C1.Android.Chart.PieLabelOverlapping.Default;
                case PieLabelOverlapping.Trim: return C1.Android.Chart.PieLabelOverlapping.Trim;
                case PieLabelOverlapping.Hide: return C1.Android.Chart.PieLabelOverlapping.Hide;
            }
            // Unknown pie overlapping values fall back to Default.
            return C1.Android.Chart.PieLabelOverlapping.Default;
        }

        /// <summary>
        /// Copies X and Y into a new native point with no scaling or unit change, so (10, 20) stays
        /// (10, 20).
        /// </summary>
        public static C1.Android.Core.C1Point ToNative(this global::Xamarin.Forms.Point pt)
        {
            return new C1.Android.Core.C1Point(pt.X, pt.Y);
        }

        /// <summary>
        /// The nullable version gives null for null and otherwise builds the same native point as
        /// the method above.
        /// </summary>
        public static C1.Android.Core.C1Point? ToNative(this global::Xamarin.Forms.Point? pt)
        {
            if(pt.HasValue)
            {
                return new C1.Android.Core.C1Point(pt.Value.X, pt.Value.Y);
            }
            return null;
        }

        /// <summary>
        /// Copies a native point's X and Y into a new Xamarin.Forms Point, unchanged, for example
        /// (3.5, 7) becomes (3.5, 7).
        /// </summary>
        public static global::Xamarin.Forms.Point FromNative(this C1.Android.Core.C1Point pt)
        {
            return new global::Xamarin.Forms.Point(pt.X, pt.Y);
        }

        /// <summary>
        /// Null stays null. A point with a value gets the same plain copy of its coordinates as the
        /// non-null version above.
        /// </summary>
        public static global::Xamarin.Forms.Point? FromNative(this C1.Android.Core.C1Point? pt)
        {
            if (pt.HasValue)
            {
                return new global::Xamarin.Forms.Point(pt.Value.X, pt.Value.Y);
            }
            return null;
        }

        /// <summary>
        /// Maps each of the eleven chart element kinds by name, for example a hit-test result such
        /// as PlotArea or Legend.
        /// </summary>
        public static C1.Android.Chart.ChartElementType ToNative(this ChartElementType element)
        {
            switch(element)
            {
                case ChartElementType.PlotArea: return C1.Android.Chart.ChartElementType.PlotArea;
                case ChartElementType.AxisX: return C1.Android.Chart.ChartElementType.AxisX;
                case ChartElementType.AxisY: return C1.Android.Chart.ChartElementType.AxisY;
                case ChartElementType.ChartArea: return C1.Android.Chart.ChartElementType.ChartArea;
                case ChartElementType.Header: return C1.Android.Chart.ChartElementType.Header;
                case ChartElementType.Footer: return C1.Android.Chart.ChartElementType.Footer;
                case ChartElementType.Series: return C1.Android.Chart.ChartElementType.Series;
                case ChartElementType.None: return C1.Android.Chart.ChartElementType.None;
                case ChartElementType.Legend: return C1.Android.Chart.ChartElementType.Legend;
                case ChartElementType.DataLabel: return C1.Android.Chart.ChartElementType.DataLabel;
                case ChartElementType.SeriesSymbol: return C1.Android.Chart.ChartElementType.SeriesSymbol;
                // The default gives SeriesSymbol, not None, so an unmatched element kind is
                // reported as a series symbol.
                default: return C1.Android.Chart.ChartElementType.SeriesSymbol;
            }
        }

        /// <summary>
        /// Reverse of the pie label position mapping. Unmatched native values give None, the same
        /// fallback the forward direction uses.
        /// </summary>
        public static PieLabelPosition FromNative(this C1.Android.Chart.PieLabelPosition NElement)
        {
            switch(NElement)
            {
                case C1.Android.Chart.PieLabelPosition.None: return PieLabelPosition.None;
                case C1.Android.Chart.PieLabelPosition.Inside: return PieLabelPosition.Inside;
                case C1.Android.Chart.PieLabelPosition.Outside: return PieLabelPosition.Outside;
                case C1.Android.Chart.PieLabelPosition.Radial: return PieLabelPosition.Radial;
                case C1.Android.Chart.PieLabelPosition.Circular: return PieLabelPosition.Circular;
                case C1.Android.Chart.PieLabelPosition.Center: return PieLabelPosition.Center;
                default: return PieLabelPosition.None;
            }
        }

        /// <summary>
        /// Reads a native data label position back into the shared enum. The seven named members
        /// match the forward mapping one to one.
        /// </summary>
        public static ChartLabelPosition FromNative(this C1.Android.Chart.ChartLabelPosition NElement)
        {
            switch(NElement)
            {
                case C1.Android.Chart.ChartLabelPosition.None: return ChartLabelPosition.None;
                case C1.Android.Chart.ChartLabelPosition.Auto: return ChartLabelPosition.Auto;
                case C1.Android.Chart.ChartLabelPosition.Bottom: return ChartLabelPosition.Bottom;
                case C1.Android.Chart.ChartLabelPosition.Center: return ChartLabelPosition.Center;
                case C1.Android.Chart.ChartLabelPosition.Left: return ChartLabelPosition.Left;
                case C1.Android.Chart.ChartLabelPosition.Right: return ChartLabelPosition.Right;
                case C1.Android.Chart.ChartLabelPosition.Top: return ChartLabelPosition.Top;
                // An unmatched native position falls back to Bottom, while ToNative falls back to
                // None. A value outside the enums therefore lands on a different default in each
                // direction.
                default: return ChartLabelPosition.Bottom;
            }
        }

        /// <summary>
        /// Reverse of the element kind mapping, for example when the native chart reports which
        /// element was hit.
        /// </summary>
        public static ChartElementType FromNative(this C1.Android.Chart.ChartElementType NElement)
        {
            switch (NElement)
            {
                case C1.Android.Chart.ChartElementType.PlotArea: return ChartElementType.PlotArea;
                case C1.Android.Chart.ChartElementType.AxisX: return ChartElementType.AxisX;
                case C1.Android.Chart.ChartElementType.AxisY: return ChartElementType.AxisY;
                case C1.Android.Chart.ChartElementType.ChartArea: return ChartElementType.ChartArea;
                case C1.Android.Chart.ChartElementType.Header: return ChartElementType.Header;
                case C1.Android.Chart.ChartElementType.Footer: return ChartElementType.Footer;
                case C1.Android.Chart.ChartElementType.Series: return ChartElementType.Series;
                case C1.Android.Chart.ChartElementType.None: return ChartElementType.None;
                case C1.Android.Chart.ChartElementType.Legend: return ChartElementType.Legend;
                case C1.Android.Chart.ChartElementType.DataLabel: return ChartElementType.DataLabel;
                case C1.Android.Chart.ChartElementType.SeriesSymbol: return ChartElementType.SeriesSymbol;
                // As in the forward direction, anything unmatched is reported as SeriesSymbol.
                default: return ChartElementType.SeriesSymbol;
            }
        }

        /// <summary>
        /// Inside this namespace, Xamarin.Forms.Core resolves to C1.Xamarin.Forms.Core, so the
        /// parameter is the shared animation type. A null animation gives null. Otherwise a new
        /// native animation is built on every call, and later changes to the shared object do not
        /// reach it.
        /// </summary>
        public static C1.Android.Core.C1Animation ToNative(this Xamarin.Forms.Core.C1Animation xAnimation)
        {
            if(xAnimation != null)
            {
                C1.Android.Core.C1Animation N = new C1.Android.Core.C1Animation();
                // Duration and StartDelay are copied as plain values with no unit conversion.
                N.Duration = xAnimation.Duration;
                N.StartDelay = xAnimation.StartDelay;
                // The easing goes through the core library's own Android easing converter, not
                // through a method in this class.
                N.Easing = Xamarin.Forms.Core.Platform.Android.XEasing.ToNative(xAnimation.Easing);
                return N;
            }
            return null;
        }

        /// <summary>
        /// None, Series, Point and All map by name. An unmatched animation mode falls back to None.
        /// </summary>
        public static C1.Android.Chart.AnimationMode ToNative(this AnimationMode xAnimationMode)
        {
            switch (xAnimationMode)
            {
                case AnimationMode.None: return C1.Android.Chart.AnimationMode.None;
                case AnimationMode.Series: return C1.Android.Chart.AnimationMode.Series;
                case AnimationMode.Point: return C1.Android.Chart.AnimationMode.Point;
                case AnimationMode.All: return C1.Android.Chart.AnimationMode.All;
            }
            return C1.Android.Chart.AnimationMode.None;
        }

    }
}
