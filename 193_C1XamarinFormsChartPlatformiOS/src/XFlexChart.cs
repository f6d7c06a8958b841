using UIKit;
using Xamarin.Forms;
using C1.Xamarin.Forms.Chart.Interaction;
using C1.Xamarin.Forms.Core.Platform.iOS;

namespace C1.Xamarin.Forms.Chart.Platform.iOS
{
  /// <summary>
  /// Enum and value conversions between Forms chart types and native iOS chart types, used by the
  /// renderers.
  /// </summary>
  internal static class XFlexChart
  {
    /// <summary>
    /// A null or unmapped chart type maps to null, so callers can leave the native type unchanged.
    /// </summary>
    public static C1.iOS.Chart.ChartType? ToNative(this ChartType? type)
    {
      switch (type)
      {
        case Forms.Chart.ChartType.Column: return C1.iOS.Chart.ChartType.Column;
        case Forms.Chart.ChartType.Bar: return C1.iOS.Chart.ChartType.Bar;
        case Forms.Chart.ChartType.Area: return C1.iOS.Chart.ChartType.Area;
        case Forms.Chart.ChartType.Line: return C1.iOS.Chart.ChartType.Line;
        case Forms.Chart.ChartType.LineSymbols: return C1.iOS.Chart.ChartType.LineSymbols;
        case Forms.Chart.ChartType.Scatter: return C1.iOS.Chart.ChartType.Scatter;
        case Forms.Chart.ChartType.XYPlot: return C1.iOS.Chart.ChartType.XYPlot;
        case Forms.Chart.ChartType.Bubble: return C1.iOS.Chart.ChartType.Bubble;
        case Forms.Chart.ChartType.Candlestick: return C1.iOS.Chart.ChartType.Candlestick;
        case Forms.Chart.ChartType.HighLowOpenClose: return C1.iOS.Chart.ChartType.HighLowOpenClose;
        case Forms.Chart.ChartType.Spline: return C1.iOS.Chart.ChartType.Spline;
        case Forms.Chart.ChartType.SplineSymbols: return C1.iOS.Chart.ChartType.SplineSymbols;
      }
      return null;
    }

    /// <summary>
    /// Mirror of ToNative; a native type with no Forms match gives null.
    /// </summary>
    public static Forms.Chart.ChartType? FromNative(this C1.iOS.Chart.ChartType? type)
    {
      switch (type)
      {
        case C1.iOS.Chart.ChartType.Column: return Forms.Chart.ChartType.Column;
        case C1.iOS.Chart.ChartType.Bar: return Forms.Chart.ChartType.Bar;
        case C1.iOS.Chart.ChartType.Area: return Forms.Chart.ChartType.Area;
        case C1.iOS.Chart.ChartType.Line: return Forms.Chart.ChartType.Line;
        case C1.iOS.Chart.ChartType.LineSymbols: return Forms.Chart.ChartType.LineSymbols;
        case C1.iOS.Chart.ChartType.Scatter: return Forms.Chart.ChartType.Scatter;
        case C1.iOS.Chart.ChartType.XYPlot: return Forms.Chart.ChartType.XYPlot;
        case C1.iOS.Chart.ChartType.Bubble: return Forms.Chart.ChartType.Bubble;
        case C1.iOS.Chart.ChartType.Candlestick: return Forms.Chart.ChartType.Candlestick;
        case C1.iOS.Chart.ChartType.HighLowOpenClose: return Forms.Chart.ChartType.HighLowOpenClose;
        case C1.iOS.Chart.ChartType.Spline: return Forms.Chart.ChartType.Spline;
        case C1.iOS.Chart.ChartType.SplineSymbols: return Forms.Chart.ChartType.SplineSymbols;
      }
      return null;
    }

    /// <summary>
    /// Any value other than Plot, Legend or Both, including Hidden, falls back to Hidden.
    /// </summary>
    public static C1.iOS.Chart.ChartSeriesVisibilityType ToNative(this ChartSeriesVisibilityType visibility)
    {
      switch (visibility)
      {
        case ChartSeriesVisibilityType.Plot: return C1.iOS.Chart.ChartSeriesVisibilityType.Plot;
        case ChartSeriesVisibilityType.Legend: return C1.iOS.Chart.ChartSeriesVisibilityType.Legend;
        case ChartSeriesVisibilityType.Both: return C1.iOS.Chart.ChartSeriesVisibilityType.Both;
        default: return C1.iOS.Chart.ChartSeriesVisibilityType.Hidden;

      }
    }

    /// <summary>
    /// Unknown native values fall back to Hidden, matching the forward mapping.
    /// </summary>
    public static ChartSeriesVisibilityType FromNative(this C1.iOS.Chart.ChartSeriesVisibilityType visibility)
    {
      switch (visibility)
      {
        case C1.iOS.Chart.ChartSeriesVisibilityType.Plot: return ChartSeriesVisibilityType.Plot;
        case C1.iOS.Chart.ChartSeriesVisibilityType.Legend: return ChartSeriesVisibilityType.Legend;
        case C1.iOS.Chart.ChartSeriesVisibilityType.Both: return ChartSeriesVisibilityType.Both;
        default: return ChartSeriesVisibilityType.Hidden;

      }
    }
    /// <summary>
    /// Only None and Auto exist on the native side; anything else becomes None.
    /// </summary>
    public static C1.iOS.Chart.ChartMarkerType ToNative(this ChartMarkerType marker)
    {
      switch (marker)
      {
        case ChartMarkerType.None: return C1.iOS.Chart.ChartMarkerType.None;
        case ChartMarkerType.Auto: return C1.iOS.Chart.ChartMarkerType.Auto;
        default: return C1.iOS.Chart.ChartMarkerType.None;
      }
    }
    /// <summary>
    /// An unmapped palette falls back to Standard rather than failing.
    /// </summary>
    public static C1.iOS.Chart.Palette ToNative(this Palette palette)
    {
      switch (palette)
      {
        case Palette.Standard: return C1.iOS.Chart.Palette.Standard;
        case Palette.Cocoa: return C1.iOS.Chart.Palette.Cocoa;
        case Palette.Cold: return C1.iOS.Chart.Palette.Cold;
        case Palette.Coral: return C1.iOS.Chart.Palette.Coral;
        case Palette.Dark: return C1.iOS.Chart.Palette.Dark;
        case Palette.Excel: return C1.iOS.Chart.Palette.Excel;
        case Palette.Light: return C1.iOS.Chart.Palette.Light;
        case Palette.Midnight: return C1.iOS.Chart.Palette.Midnight;
        case Palette.Modern: return C1.iOS.Chart.Palette.Modern;
        case Palette.Organic: return C1.iOS.Chart.Palette.Organic;
        case Palette.Slate: return C1.iOS.Chart.Palette.Slate;
        case Palette.Zen: return C1.iOS.Chart.Palette.Zen;
        case Palette.Zest: return C1.iOS.Chart.Palette.Zest;
        case Palette.Dull: return C1.iOS.Chart.Palette.Dull;
        case Palette.Flatly: return C1.iOS.Chart.Palette.Flatly;
        case Palette.Austin: return C1.iOS.Chart.Palette.Austin;
        case Palette.Blue: return C1.iOS.Chart.Palette.Blue;
        case Palette.Blueberry: return C1.iOS.Chart.Palette.Blueberry;
        case Palette.Orange: return C1.iOS.Chart.Palette.Orange;
      }
      return C1.iOS.Chart.Palette.Standard;
    }
    /// <summary>
    /// An unmapped mode turns selection off.
    /// </summary>
    public static C1.iOS.Chart.ChartSelectionModeType ToNative(this ChartSelectionModeType mode)
    {
      switch (mode)
      {
        case ChartSelectionModeType.Series: return C1.iOS.Chart.ChartSelectionModeType.Series;
        case ChartSelectionModeType.Point: return C1.iOS.Chart.ChartSelectionModeType.Point;
        case ChartSelectionModeType.None: return C1.iOS.Chart.ChartSelectionModeType.None;

      }
      return C1.iOS.Chart.ChartSelectionModeType.None;
    }
    /// <summary>
    /// Start and End are mapped as left and right, so right-to-left layouts are not mirrored; Fill
    /// and other values center the text.
    /// </summary>
    public static UITextAlignment ToNative(this LayoutAlignment alignment)
    {
      switch (alignment)
      {
        case LayoutAlignment.End:
          return UITextAlignment.Right;
        case LayoutAlignment.Start:
          return UITextAlignment.Left;
        case LayoutAlignment.Center:
          return UITextAlignment.Center;
      }

      return UITextAlignment.Center;
    }
    /// <summary>
    /// An unmapped value places the element on the right.
    /// </summary>
    public static C1.iOS.Chart.ChartPositionType ToNative(this ChartPositionType alignment)
    {
      switch (alignment)
      {
        case ChartPositionType.Auto:
          return C1.iOS.Chart.ChartPositionType.Auto;
        case ChartPositionType.Bottom:
          return C1.iOS.Chart.ChartPositionType.Bottom;
        case ChartPositionType.Left:
          return C1.iOS.Chart.ChartPositionType.Left;
        case ChartPositionType.Right:
          return C1.iOS.Chart.ChartPositionType.Right;
        case ChartPositionType.Top:
          return C1.iOS.Chart.ChartPositionType.Top;
        case ChartPositionType.None:
          return C1.iOS.Chart.ChartPositionType.None;
      }

      return C1.iOS.Chart.ChartPositionType.Right;
    }
    /// <summary>
    /// An unmapped value falls back to horizontal.
    /// </summary>
    public static C1.iOS.Chart.Orientation ToNative(this Orientation orientation)
    {
      switch (orientation)
      {
        case Orientation.Horizontal:
          return C1.iOS.Chart.Orientation.Horizontal;
        case Orientation.Vertical:
          return C1.iOS.Chart.Orientation.Vertical;
        case Orientation.Auto:
          return C1.iOS.Chart.Orientation.Auto;
      }

      return C1.iOS.Chart.Orientation.Horizontal;
    }
    /// <summary>
    /// An unmapped stacking value means no stacking.
    /// </summary>
    public static C1.iOS.Chart.ChartStackingType ToNative(this ChartStackingType stacking)
    {
      switch (stacking)
      {
        case ChartStackingType.Stacked:
          return C1.iOS.Chart.ChartStackingType.Stacked;
        case ChartStackingType.Stacked100pc:
          return C1.iOS.Chart.ChartStackingType.Stacked100pc;
        case ChartStackingType.None:
          return C1.iOS.Chart.ChartStackingType.None;
      }

      return C1.iOS.Chart.ChartStackingType.None;
    }

    /// <summary>
    /// Unmapped modes use the default renderer.
    /// </summary>
    public static C1.iOS.Chart.RenderMode ToNative(this RenderMode mode)
    {
      switch (mode)
      {
        case RenderMode.Default:
          return C1.iOS.Chart.RenderMode.Default;
        case RenderMode.Raster:
          return C1.iOS.Chart.RenderMode.Raster;
      }

      return C1.iOS.Chart.RenderMode.Default;
    }
    /// <summary>
    /// An unmapped value shows overlapping labels.
    /// </summary>
    public static C1.iOS.Chart.ChartOverlappingLabels ToNative(this ChartOverlappingLabels overlapping)
    {
      switch (overlapping)
      {
        case ChartOverlappingLabels.Hide:
          return C1.iOS.Chart.ChartOverlappingLabels.Hide;
        case ChartOverlappingLabels.Show:
          return C1.iOS.Chart.ChartOverlappingLabels.Show;
      }

      return C1.iOS.Chart.ChartOverlappingLabels.Show;
    }
    /// <summary>
    /// An unmapped value draws tick marks outside.
    /// </summary>
    public static C1.iOS.Chart.ChartTickMarkType ToNative(this ChartTickMarkType tickMark)
    {
      switch (tickMark)
      {
        case ChartTickMarkType.Outside:
          return C1.iOS.Chart.ChartTickMarkType.Outside;
        case ChartTickMarkType.Inside:
          return C1.iOS.Chart.ChartTickMarkType.Inside;
        case ChartTickMarkType.Cross:
          return C1.iOS.Chart.ChartTickMarkType.Cross;
        case ChartTickMarkType.None:
          return C1.iOS.Chart.ChartTickMarkType.None;
      }

      return C1.iOS.Chart.ChartTickMarkType.Outside;
    }
    /// <summary>
    /// An unmapped value uses adjacent alignment.
    /// </summary>
    public static C1.iOS.Chart.AxisLabelAlignment ToNative(this AxisLabelAlignment tickMark)
    {
      switch (tickMark)
      {
        case AxisLabelAlignment.Adjacent:
          return C1.iOS.Chart.AxisLabelAlignment.Adjacent;
        case AxisLabelAlignment.Center:
          return C1.iOS.Chart.AxisLabelAlignment.Center;
        case AxisLabelAlignment.Inside:
          return C1.iOS.Chart.AxisLabelAlignment.Inside;
        case AxisLabelAlignment.Nearest:
          return C1.iOS.Chart.AxisLabelAlignment.Nearest;
        case AxisLabelAlignment.Outside:
          return C1.iOS.Chart.AxisLabelAlignment.Outside;
      }

      return C1.iOS.Chart.AxisLabelAlignment.Adjacent;
    }

    /// <summary>
    /// The size value is copied unchanged; only its type needs conversion.
    /// </summary>
    public static C1.iOS.Chart.ElementSize ToNative(this C1.Xamarin.Forms.Chart.ElementSize XElement)
    {
      return new C1.iOS.Chart.ElementSize()
      {
        SizeType = ToNative(XElement.SizeType),
        Value = XElement.Value
      };
    }
    /// <summary>
    /// Unmapped size types use the default sizing.
    /// </summary>
    public static C1.iOS.Chart.ElementSizeType ToNative(this ElementSizeType type)
    {
      switch (type)
      {
        case ElementSizeType.Default:
          return C1.iOS.Chart.ElementSizeType.Default;
        case ElementSizeType.Fixed:
          return C1.iOS.Chart.ElementSizeType.Fixed;

      }
      return C1.iOS.Chart.ElementSizeType.Default;
    }
    /// <summary>
    /// An unmapped axis type is treated as the X axis.
    /// </summary>
    public static C1.iOS.Chart.AxisType ToNative(this AxisType type)
    {
      switch (type)
      {
        case AxisType.X:
          return C1.iOS.Chart.AxisType.X;
        case AxisType.Y:
          return C1.iOS.Chart.AxisType.Y;
      }
      return C1.iOS.Chart.AxisType.X;
    }
    /// <summary>
    /// An unmapped value hides the scrollbar.
    /// </summary>
    public static C1.iOS.Chart.AxisScrollPosition ToNative(this AxisScrollPosition type)
    {
      switch (type)
      {
        case AxisScrollPosition.Bottom:
          return C1.iOS.Chart.AxisScrollPosition.Bottom;
        case AxisScrollPosition.None:
          return C1.iOS.Chart.AxisScrollPosition.None;
        case AxisScrollPosition.Top:
          return C1.iOS.Chart.AxisScrollPosition.Top;
      }
      return C1.iOS.Chart.AxisScrollPosition.None;
    }
    /// <summary>
    /// An unmapped value hides the data label.
    /// </summary>
    public static C1.iOS.Chart.ChartLabelPosition ToNative(this ChartLabelPosition position)
    {
      switch (position)
      {
        case ChartLabelPosition.Left:
          return C1.iOS.Chart.ChartLabelPosition.Left;
        case ChartLabelPosition.Right:
          return C1.iOS.Chart.ChartLabelPosition.Right;
        case ChartLabelPosition.Center:
          return C1.iOS.Chart.ChartLabelPosition.Center;
        case ChartLabelPosition.Top:
          return C1.iOS.Chart.ChartLabelPosition.Top;
        case ChartLabelPosition.Bottom:
          return C1.iOS.Chart.ChartLabelPosition.Bottom;
        case ChartLabelPosition.None:
          return C1.iOS.Chart.ChartLabelPosition.None;

      }
      return C1.iOS.Chart.ChartLabelPosition.None;
    }
    /// <summary>
    /// None has no case of its own and reaches the fallback, as does any unmapped value.
    /// </summary>
    public static C1.iOS.Chart.PieLabelPosition ToNative(this PieLabelPosition position)
    {
      switch (position)
      {
        case PieLabelPosition.Adjacent:
          return C1.iOS.Chart.PieLabelPosition.Adjacent;
        case PieLabelPosition.Center:
          return C1.iOS.Chart.PieLabelPosition.Center;
        case PieLabelPosition.Radial:
          return C1.iOS.Chart.PieLabelPosition.Radial;
        case PieLabelPosition.Tangential:
          return C1.iOS.Chart.PieLabelPosition.Tangential;
      }
      return C1.iOS.Chart.PieLabelPosition.None;
    }
    /// <summary>
    /// The coordinates keep their values and are not rescaled.
    /// </summary>
    public static CoreGraphics.CGPoint ToNative(this Point pt)
    {
      return new CoreGraphics.CGPoint(pt.X, pt.Y);
    }
    /// <summary>
    /// A null point stays null instead of becoming the origin.
    /// </summary>
    public static CoreGraphics.CGPoint? ToNative(this Point? pt)
    {
      return pt == null ? (CoreGraphics.CGPoint?)null : new CoreGraphics.CGPoint(pt.Value.X, pt.Value.Y);
    }
    public static Point FromNative(this CoreGraphics.CGPoint pt)
    {
      return new Point(pt.X, pt.Y);
    }
    /// <summary>
    /// A null native point stays null, matching ToNative.
    /// </summary>
    public static Point? FromNative(this CoreGraphics.CGPoint? pt)
    {
      return pt == null ? (Point?)null : new Point(pt.Value.X, pt.Value.Y);
    }
    /// <summary>
    /// An unmapped element type maps to None.
    /// </summary>
    public static C1.iOS.Chart.ChartElementType ToNative(this ChartElementType element)
    {
      switch (element)
      {
        case ChartElementType.Axis: return C1.iOS.Chart.ChartElementType.Axis;
        case ChartElementType.Chart: return C1.iOS.Chart.ChartElementType.Chart;
        case ChartElementType.Header: return C1.iOS.Chart.ChartElementType.Header;
        case ChartElementType.Footer: return C1.iOS.Chart.ChartElementType.Footer;
        case ChartElementType.LegendEntry: return C1.iOS.Chart.ChartElementType.LegendEntry;
        case ChartElementType.LegendHeader: return C1.iOS.Chart.ChartElementType.LegendHeader;
        case ChartElementType.LegendItem: return C1.iOS.Chart.ChartElementType.LegendItem;
        case ChartElementType.PlotArea: return C1.iOS.Chart.ChartElementType.PlotArea;
        case ChartElementType.SeriesMarker: return C1.iOS.Chart.ChartElementType.SeriesMarker;
        case ChartElementType.SeriesSymbol: return C1.iOS.Chart.ChartElementType.SeriesSymbol;
        case ChartElementType.None: return C1.iOS.Chart.ChartElementType.None;

      }
      return C1.iOS.Chart.ChartElementType.None;
    }

    /// <summary>
    /// An unmapped native element type maps to None.
    /// </summary>
    public static ChartElementType FromNative(this C1.iOS.Chart.ChartElementType NElement)
    {
      switch (NElement)
      {
        case C1.iOS.Chart.ChartElementType.Axis: return ChartElementType.Axis;
        case C1.iOS.Chart.ChartElementType.Chart: return ChartElementType.Chart;
        case C1.iOS.Chart.ChartElementType.Header: return ChartElementType.Header;
        case C1.iOS.Chart.ChartElementType.Footer: return ChartElementType.Footer;
        case C1.iOS.Chart.ChartElementType.LegendEntry: return ChartElementType.LegendEntry;
        case C1.iOS.Chart.ChartElementType.LegendHeader: return ChartElementType.LegendHeader;
        case C1.iOS.Chart.ChartElementType.LegendItem: return ChartElementType.LegendItem;
        case C1.iOS.Chart.ChartElementType.PlotArea: return ChartElementType.PlotArea;
        case C1.iOS.Chart.ChartElementType.SeriesMarker: return ChartElementType.SeriesMarker;
        case C1.iOS.Chart.ChartElementType.SeriesSymbol: return ChartElementType.SeriesSymbol;
        case C1.iOS.Chart.ChartElementType.None: return ChartElementType.None;

      }
      return ChartElementType.None;
    }

    /// <summary>
    /// A null animation yields null, so the native chart keeps its own animation setting; the
    /// easing is converted through the shared core helper.
    /// </summary>
    public static C1.iOS.Core.C1Animation ToNative(this C1.Xamarin.Forms.Core.C1Animation xAnimation)
    {
      if (xAnimation != null)
      {
        return new C1.iOS.Core.C1Animation()
        {
          Duration = xAnimation.Duration,
          StartDelay = xAnimation.StartDelay,
          Easing = C1.Xamarin.Forms.Core.Platform.iOS.XEasing.ToNative(xAnimation.Easing)
        };
      }
      return null;
    }
    /// <summary>
    /// An unmapped mode animates everything, not nothing.
    /// </summary>
    public static C1.iOS.Chart.AnimationMode ToNative(this AnimationMode xAnimationMode)
    {
      switch (xAnimationMode)
      {
        case AnimationMode.All: return C1.iOS.Chart.AnimationMode.All;
        case AnimationMode.Point: return C1.iOS.Chart.AnimationMode.Point;
        case AnimationMode.Series: return C1.iOS.Chart.AnimationMode.Series;
        case AnimationMode.None: return C1.iOS.Chart.AnimationMode.None;
        default: return C1.iOS.Chart.AnimationMode.All;
      }
    }
  }
}
