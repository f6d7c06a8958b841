/*
 * Extension methods that turn Xamarin.Forms chart settings into the matching iOS chart enums,
 * structs and objects. The reverse direction exists only for chart type, series visibility,
 * element type and points. Nearly every converter is a switch that maps member to member by name.
 * Values a switch does not list get a fixed fallback instead of an error, so an unlisted Forms
 * value quietly becomes that fallback. The methods keep no state and can be called in any order.
 * Animation and element-size inputs are rebuilt as new native objects on each call.
 */
using UIKit;
using Xamarin.Forms;
using C1.Xamarin.Forms.Chart.Interaction;
using C1.Xamarin.Forms.Core.Platform.iOS;

namespace C1.Xamarin.Forms.Chart.Platform.iOS
{
  internal static class XFlexChart
  {
    /// <summary>
    /// Returns a nullable result so that a null input, or any type outside the eleven listed, comes
    /// back as null rather than as a guessed chart type; for example, Spline maps to native Spline.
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
        case Forms.Chart.ChartType.Bubble: return C1.iOS.Chart.ChartType.Bubble;
        case Forms.Chart.ChartType.Candlestick: return C1.iOS.Chart.ChartType.Candlestick;
        case Forms.Chart.ChartType.HighLowOpenClose: return C1.iOS.Chart.ChartType.HighLowOpenClose;
        case Forms.Chart.ChartType.Spline: return C1.iOS.Chart.ChartType.Spline;
        case Forms.Chart.ChartType.SplineSymbols: return C1.iOS.Chart.ChartType.SplineSymbols;
      }
      return null;
    }

    /// <summary>
    /// Mirror of the Forms-to-native mapping: each of the eleven listed types makes a round trip
    /// unchanged, and any other value, including null, gives null.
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
        case C1.iOS.Chart.ChartType.Bubble: return Forms.Chart.ChartType.Bubble;
        case C1.iOS.Chart.ChartType.Candlestick: return Forms.Chart.ChartType.Candlestick;
        case C1.iOS.Chart.ChartType.HighLowOpenClose: return Forms.Chart.ChartType.HighLowOpenClose;
        case C1.iOS.Chart.ChartType.Spline: return Forms.Chart.ChartType.Spline;
        case C1.iOS.Chart.ChartType.SplineSymbols: return Forms.Chart.ChartType.SplineSymbols;
      }
      return null;
    }

    /// <summary>
    /// Plot, Legend and Visible map by name; every other value, Hidden included, reaches the
    /// default branch and becomes Hidden.
    /// </summary>
    public static C1.iOS.Chart.ChartSeriesVisibilityType ToNative(this ChartSeriesVisibilityType visibility)
    {
      switch (visibility)
      {
        case ChartSeriesVisibilityType.Plot: return C1.iOS.Chart.ChartSeriesVisibilityType.Plot;
        case ChartSeriesVisibilityType.Legend: return C1.iOS.Chart.ChartSeriesVisibilityType.Legend;
        case ChartSeriesVisibilityType.Visible: return C1.iOS.Chart.ChartSeriesVisibilityType.Visible;
        default: return C1.iOS.Chart.ChartSeriesVisibilityType.Hidden;

      }
    }

    /// <summary>
    /// Reverse of the mapping above with the same rule: anything not listed becomes Hidden.
    /// </summary>
    public static ChartSeriesVisibilityType FromNative(this C1.iOS.Chart.ChartSeriesVisibilityType visibility)
    {
      switch (visibility)
      {
        case C1.iOS.Chart.ChartSeriesVisibilityType.Plot: return ChartSeriesVisibilityType.Plot;
        case C1.iOS.Chart.ChartSeriesVisibilityType.Legend: return ChartSeriesVisibilityType.Legend;
        case C1.iOS.Chart.ChartSeriesVisibilityType.Visible: return ChartSeriesVisibilityType.Visible;
        default: return ChartSeriesVisibilityType.Hidden;

      }
    }
    /// <summary>
    /// Only Dot and Box are known; any other marker value becomes Dot.
    /// </summary>
    public static C1.iOS.Chart.ChartMarkerType ToNative(this ChartMarkerType marker)
    {
      switch (marker)
      {
        case ChartMarkerType.Dot: return C1.iOS.Chart.ChartMarkerType.Dot;
        case ChartMarkerType.Box: return C1.iOS.Chart.ChartMarkerType.Box;
        default: return C1.iOS.Chart.ChartMarkerType.Dot;
      }
    }
    /// <summary>
    /// Nineteen palettes map by name, Custom included; a value outside the list falls back to
    /// Standard.
    /// </summary>
    public static C1.iOS.Chart.Palette ToNative(this Palette palette)
    {
      switch (palette)
      {
        case Palette.Standard: return C1.iOS.Chart.Palette.Standard;
        case Palette.Cocoa: return C1.iOS.Chart.Palette.Cocoa;
        case Palette.Coral: return C1.iOS.Chart.Palette.Coral;
        case Palette.Dark: return C1.iOS.Chart.Palette.Dark;
        case Palette.Light: return C1.iOS.Chart.Palette.Light;
        case Palette.Midnight: return C1.iOS.Chart.Palette.Midnight;
        case Palette.Modern: return C1.iOS.Chart.Palette.Modern;
        case Palette.Organic: return C1.iOS.Chart.Palette.Organic;
        case Palette.Slate: return C1.iOS.Chart.Palette.Slate;
        case Palette.Zen: return C1.iOS.Chart.Palette.Zen;
        case Palette.Highcontrast: return C1.iOS.Chart.Palette.Highcontrast;
        case Palette.Material: return C1.iOS.Chart.Palette.Material;
        case Palette.Minimal: return C1.iOS.Chart.Palette.Minimal;
        case Palette.Cyborg: return C1.iOS.Chart.Palette.Cyborg;
        case Palette.Superhero: return C1.iOS.Chart.Palette.Superhero;
        case Palette.Darkly: return C1.iOS.Chart.Palette.Darkly;
        case Palette.Cerulean: return C1.iOS.Chart.Palette.Cerulean;
        case Palette.Custom: return C1.iOS.Chart.Palette.Custom;
        case Palette.Flatly: return C1.iOS.Chart.Palette.Flatly;
      }
      return C1.iOS.Chart.Palette.Standard;
    }
    /// <summary>
    /// An unlisted mode falls back to None, which turns selection off.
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
    /// Start becomes Left and End becomes Right, so the mapping assumes left-to-right text. Center
    /// stays Center, and Fill or any other value also becomes Center.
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
    /// Six positions map by name; an unlisted value becomes Right, not Auto.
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
    /// Horizontal, Vertical and Auto map by name; anything else becomes Horizontal.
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
    /// Stacked and Stacked100pc pass through; None and any unlisted value become None.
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
    /// Default and Direct2D map by name; anything else becomes Default.
    /// </summary>
    public static C1.iOS.Chart.RenderMode ToNative(this RenderMode mode)
    {
      switch (mode)
      {
        case RenderMode.Default:
          return C1.iOS.Chart.RenderMode.Default;
        case RenderMode.Direct2D:
          return C1.iOS.Chart.RenderMode.Direct2D;
      }

      return C1.iOS.Chart.RenderMode.Default;
    }
    /// <summary>
    /// Auto and Show map by name; any other value becomes Show.
    /// </summary>
    public static C1.iOS.Chart.ChartOverlappingLabels ToNative(this ChartOverlappingLabels overlapping)
    {
      switch (overlapping)
      {
        case ChartOverlappingLabels.Auto:
          return C1.iOS.Chart.ChartOverlappingLabels.Auto;
        case ChartOverlappingLabels.Show:
          return C1.iOS.Chart.ChartOverlappingLabels.Show;
      }

      return C1.iOS.Chart.ChartOverlappingLabels.Show;
    }
    /// <summary>
    /// Four tick-mark styles map by name; an unlisted value becomes Outside.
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
    /// Five label alignments map by name; an unlisted value becomes Center.
    /// </summary>
    public static C1.iOS.Chart.AxisLabelAlignment ToNative(this AxisLabelAlignment tickMark)
    {
      switch (tickMark)
      {
        case AxisLabelAlignment.Center:
          return C1.iOS.Chart.AxisLabelAlignment.Center;
        case AxisLabelAlignment.Left:
          return C1.iOS.Chart.AxisLabelAlignment.Left;
        case AxisLabelAlignment.Right:
          return C1.iOS.Chart.AxisLabelAlignment.Right;
        case AxisLabelAlignment.Top:
          return C1.iOS.Chart.AxisLabelAlignment.Top;
        case AxisLabelAlignment.Bottom:
          return C1.iOS.Chart.AxisLabelAlignment.Bottom;
      }

      return C1.iOS.Chart.AxisLabelAlignment.Center;
    }

    /// <summary>
    /// Builds a new native size whose SizeType goes through the enum converter below and whose
    /// Value is copied unchanged. For example, Percentage 50 becomes native Percentage 50. The
    /// Forms object's members are read directly, so it must not be null.
    /// </summary>
    public static C1.Android.Chart.ElementSize ToNative(this C1.Xamarin.Forms.Chart.ElementSize XElement)
    {
      return new C1.Android.Chart.ElementSize()
      {
        SizeType = ToNative(XElement.SizeType),
        Value = XElement.Value
      };
    }
    /// <summary>
    /// Percentage and Absolute map by name; an unlisted type becomes Percentage.
    /// </summary>
    public static C1.iOS.Chart.ElementSizeType ToNative(this ElementSizeType type)
    {
      switch (type)
      {
        case ElementSizeType.Percentage:
          return C1.iOS.Chart.ElementSizeType.Percentage;
        case ElementSizeType.Absolute:
          return C1.iOS.Chart.ElementSizeType.Absolute;

      }
      return C1.iOS.Chart.ElementSizeType.Percentage;
    }
    /// <summary>
    /// X and Y map by name; anything else becomes X.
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
    /// Min, Center and Max map by name; anything else becomes Min.
    /// </summary>
    public static C1.iOS.Chart.AxisScrollPosition ToNative(this AxisScrollPosition type)
    {
      switch (type)
      {
        case AxisScrollPosition.Min:
          return C1.iOS.Chart.AxisScrollPosition.Min;
        case AxisScrollPosition.Center:
          return C1.iOS.Chart.AxisScrollPosition.Center;
        case AxisScrollPosition.Max:
          return C1.iOS.Chart.AxisScrollPosition.Max;
      }
      return C1.iOS.Chart.AxisScrollPosition.Min;
    }
    /// <summary>
    /// Six label positions map by name; an unlisted value becomes None, so no label position is
    /// set.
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
    /// Inside, Center and Outside map by name; every other value becomes native None.
    /// </summary>
    public static C1.iOS.Chart.PieLabelPosition ToNative(this PieLabelPosition position)
    {
      switch (position)
      {
        case PieLabelPosition.Inside:
          return C1.iOS.Chart.PieLabelPosition.Inside;
        case PieLabelPosition.Center:
          return C1.iOS.Chart.PieLabelPosition.Center;
        case PieLabelPosition.Outside:
          return C1.iOS.Chart.PieLabelPosition.Outside;
      }
      return C1.iOS.Chart.PieLabelPosition.None;
    }
    /// <summary>
    /// Copies X and Y unchanged, with no scaling between the two coordinate systems.
    /// </summary>
    public static CoreGraphics.CGPoint ToNative(this Point pt)
    {
      return new CoreGraphics.CGPoint(pt.X, pt.Y);
    }
    /// <summary>
    /// Null stays null, so an unset point is still unset on the native side.
    /// </summary>
    public static CoreGraphics.CGPoint? ToNative(this Point? pt)
    {
      return pt == null ? (CoreGraphics.CGPoint?)null : new CoreGraphics.CGPoint(pt.Value.X, pt.Value.Y);
    }
    /// <summary>
    /// Reverse of the point conversion, with the coordinates copied unchanged.
    /// </summary>
    public static Point FromNative(this CoreGraphics.CGPoint pt)
    {
      return new Point(pt.X, pt.Y);
    }
    /// <summary>
    /// Null stays null, matching the nullable Forms-to-native overload.
    /// </summary>
    public static Point? FromNative(this CoreGraphics.CGPoint? pt)
    {
      return pt == null ? (Point?)null : new Point(pt.Value.X, pt.Value.Y);
    }
    /// <summary>
    /// Eleven element kinds map by name; an unlisted value becomes None, meaning no element.
    /// </summary>
    public static C1.iOS.Chart.ChartElementType ToNative(this ChartElementType element)
    {
      switch (element)
      {
        case ChartElementType.Header: return C1.iOS.Chart.ChartElementType.Header;
        case ChartElementType.Footer: return C1.iOS.Chart.ChartElementType.Footer;
        case ChartElementType.PlotArea: return C1.iOS.Chart.ChartElementType.PlotArea;
        case ChartElementType.SeriesSymbol: return C1.iOS.Chart.ChartElementType.SeriesSymbol;
        case ChartElementType.None: return C1.iOS.Chart.ChartElementType.None;
        case ChartElementType.AxisX: return C1.iOS.Chart.ChartElementType.AxisX;
        case ChartElementType.AxisY: return C1.iOS.Chart.ChartElementType.AxisY;
        case ChartElementType.ChartArea: return C1.iOS.Chart.ChartElementType.ChartArea;
        case ChartElementType.Legend: return C1.iOS.Chart.ChartElementType.Legend;
        case ChartElementType.Series: return C1.iOS.Chart.ChartElementType.Series;
        case ChartElementType.DataLabel: return C1.iOS.Chart.ChartElementType.DataLabel;

      }
      return C1.iOS.Chart.ChartElementType.None;
    }

    /// <summary>
    /// Mirror of the mapping above, so the eleven listed kinds make a round trip unchanged; any
    /// other native value becomes None.
    /// </summary>
    public static ChartElementType FromNative(this C1.iOS.Chart.ChartElementType NElement)
    {
      switch (NElement)
      {
        case C1.iOS.Chart.ChartElementType.Header: return ChartElementType.Header;
        case C1.iOS.Chart.ChartElementType.Footer: return ChartElementType.Footer;
        case C1.iOS.Chart.ChartElementType.PlotArea: return ChartElementType.PlotArea;
        case C1.iOS.Chart.ChartElementType.SeriesSymbol: return ChartElementType.SeriesSymbol;
        case C1.iOS.Chart.ChartElementType.None: return ChartElementType.None;
        case C1.iOS.Chart.ChartElementType.AxisX: return ChartElementType.AxisX;
        case C1.iOS.Chart.ChartElementType.AxisY: return ChartElementType.AxisY;
        case C1.iOS.Chart.ChartElementType.ChartArea: return ChartElementType.ChartArea;
        case C1.iOS.Chart.ChartElementType.Legend: return ChartElementType.Legend;
        case C1.iOS.Chart.ChartElementType.Series: return ChartElementType.Series;
        case C1.iOS.Chart.ChartElementType.DataLabel: return ChartElementType.DataLabel;

      }
      return ChartElementType.None;
    }

    /// <summary>
    /// A null animation gives null, so an unset Forms animation stays unset. Otherwise a new native
    /// animation is built each call: Duration and StartDelay are copied, and Easing is converted
    /// through the core XEasing helper.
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
    /// All, Point, Series and None map by name; an unlisted mode becomes All, so everything is
    /// animated.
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
