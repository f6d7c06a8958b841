/*
 * Converts Forms-side gauge values into their native iOS equivalents: animations, ranges, fonts,
 * text display modes and linear directions. Animations and ranges share one pattern. ToNative
 * creates an empty native object and calls the matching PropertyChanged method with a null name,
 * which copies every property. Called with a specific name, the same method copies only that
 * property, so it serves both creation and later updates. The font helper builds a CoreText
 * descriptor from a family name and symbolic traits, falling back to Helvetica at 12 points. The
 * enum converters map case by case and fall back to None or Up.
 */
using System;
using Foundation;
using C1.Xamarin.Forms.Core.Platform.iOS;

namespace C1.Xamarin.Forms.Gauge.Platform.iOS
{
  /// <summary>
  /// Extension methods for C1Animation
  /// </summary>
  internal static class AnimationExtensions
  {
    public static C1.iOS.Core.C1Animation ToNative(this C1.Xamarin.Forms.Core.C1Animation animation)
    {
      var nativeAnimation = new C1.iOS.Core.C1Animation();
      // A null property name means "copy everything".
      nativeAnimation.AnimationPropertyChanged(animation, null);
      return nativeAnimation;
    }

    public static void AnimationPropertyChanged(this C1.iOS.Core.C1Animation nativeAnimation, C1.Xamarin.Forms.Core.C1Animation animation, string propertyName)
    {
      // Names are compared as literal strings. A name not listed here leaves the native animation
      // unchanged.
      if (propertyName == null || propertyName == "StartDelay")
      {
        nativeAnimation.StartDelay = animation.StartDelay;
      }

      if (propertyName == null || propertyName == "Duration")
      {
        nativeAnimation.Duration = animation.Duration;
      }

      if (propertyName == null || propertyName == "Easing")
      {
        // Easing is converted through its own ToNative extension, not assigned directly.
        nativeAnimation.Easing = animation.Easing.ToNative();
      }
    }
  }

  /// <summary>
  /// Extension methods for GaugeRange
  /// </summary>
  internal static class RangeExtensions
  {
    public static C1.iOS.Gauge.GaugeRange ToNative(this C1.Xamarin.Forms.Gauge.GaugeRange gaugeRange)
    {
      var nativeGaugeRange = new C1.iOS.Gauge.GaugeRange();
      // The null name fills every range property. Later calls with a name such as "Color" update
      // only that property.
      nativeGaugeRange.RangePropertyChanged(gaugeRange, null);
      return nativeGaugeRange;
    }

    public static void RangePropertyChanged(this C1.iOS.Gauge.GaugeRange range, GaugeRange gaugeRange, string propertyName)
    {
      if (propertyName == null || propertyName == "BorderColor")
      {
        // Both colors are converted through ToNative, while the numeric, name and dash values are
        // assigned as they are.
        range.BorderColor = gaugeRange.BorderColor.ToNative();
      }

      if (propertyName == null || propertyName == "BorderWidth")
      {
        range.BorderWidth = gaugeRange.BorderWidth;
      }

      if (propertyName == null || propertyName == "Color")
      {
        range.Color = gaugeRange.Color.ToNative();
      }

      if (propertyName == null || propertyName == "Max")
      {
        range.Max = gaugeRange.Max;
      }

      if (propertyName == null || propertyName == "Min")
      {
        range.Min = gaugeRange.Min;
      }

      if (propertyName == null || propertyName == "Name")
      {
        range.Name = gaugeRange.Name;
      }

      if (propertyName == null || propertyName == "Thickness")
      {
        range.Thickness = gaugeRange.Thickness;
      }

      if (propertyName == null || propertyName == "BorderDashes")
      {
        range.BorderDashes = gaugeRange.BorderDashes;
      }
    }
  }

  /// <summary>
  /// Provides conversion of Xamarin.Forms.C1Font to UIFont.
  /// </summary>
  internal static class C1FontExtensions
  {
    /// <summary>
    /// This family is used when the caller passes the Forms default family or an empty string.
    /// </summary>
    public static readonly NSString DefaultFontFamily = (NSString)"Helvetica";
    const float DefaultFontSize = 12.0f;


    /// <summary>
    /// Simply forwards to the core ToNative conversion.
    /// </summary>
    public static C1.iOS.Core.C1Font ToPlatform(this C1.Xamarin.Forms.Core.C1Font font)
    {
      // Convert the Xamarin.Forms font to iOS.Core.C1font.
      C1.iOS.Core.C1Font platformFont = font.ToNative();
      return platformFont;
    }

    public static UIKit.UIFont GetFontWithLimits(string fontfamily, double fontsize, global::Xamarin.Forms.FontAttributes fontAttr)
    {
      var descript = new NSMutableDictionary();
      var fontname = (NSString)fontfamily;
      var symbolicTraits = new NSMutableDictionary();

      // Stays 0, meaning no symbolic traits, for FontAttributes.None or any value not matched
      // below.
      uint iTraits = 0;

      descript.Clear();
      symbolicTraits.Clear();
      // Helvetica is written first and then overwritten with the caller's family when one is
      // given.
      descript.SetValueForKey(DefaultFontFamily, CoreText.CTFontDescriptorAttributeKey.FamilyName);
      UIKit.UIFont fontPlatform = UIKit.UIFont.SystemFontOfSize(DefaultFontSize);
      if (fontfamily != global::Xamarin.Forms.Font.Default.FontFamily && fontfamily != "")
      {
        descript.SetValueForKey(fontname, CoreText.CTFontDescriptorAttributeKey.FamilyName);
      }

      // These checks test exact equality, not flags. Italic gives the italic trait, Bold gives
      // bold, and only the combined Bold|Italic value gives both.
      if (fontAttr == global::Xamarin.Forms.FontAttributes.Italic)
        iTraits = (uint)CoreText.CTFontSymbolicTraits.Italic;
      if (fontAttr == global::Xamarin.Forms.FontAttributes.Bold)
        iTraits = (uint)CoreText.CTFontSymbolicTraits.Bold;
      if (fontAttr == (global::Xamarin.Forms.FontAttributes.Bold | global::Xamarin.Forms.FontAttributes.Italic))
        iTraits = (uint)(CoreText.CTFontSymbolicTraits.Bold | CoreText.CTFontSymbolicTraits.Italic);

      symbolicTraits.SetValueForKey(Foundation.NSNumber.FromUInt32(iTraits), CoreText.CTFontTraitKey.Symbolic);
      descript.SetValueForKey(symbolicTraits, CoreText.CTFontDescriptorAttributeKey.Traits);
      // The font is built from the descriptor at the default 12-point size first.
      fontPlatform = UIKit.UIFont.FromDescriptor(C1.iOS.Gauge.C1Gauge.GetDescriptor(descript), DefaultFontSize);


      // The font is rebuilt only when a real size was requested. For example, 18 gives an 18-point
      // font, while the Forms default size or NaN keeps 12.
      if (!C1.iOS.Core.DoubleEx.ApproximateEquals(fontsize, global::Xamarin.Forms.Font.Default.FontSize) && !Double.IsNaN(fontsize))
      {
        fontPlatform = UIKit.UIFont.FromDescriptor(C1.iOS.Gauge.C1Gauge.GetDescriptor(descript), (nfloat)fontsize);
      }

      return fontPlatform;
    }
  }

  /// <summary>
  /// Extension methods for C1GaugeShowText
  /// </summary>
  internal static class C1GaugeShowTextExtensions
  {
    public static C1.iOS.Gauge.GaugeShowText ToNative(this GaugeShowText showText)
    {
      // None is the starting value, so any value outside the four cases converts to None.
      var nativeShowText = C1.iOS.Gauge.GaugeShowText.None;
      switch(showText)
      {
        case GaugeShowText.None:
          nativeShowText = C1.iOS.Gauge.GaugeShowText.None;
          break;
        case GaugeShowText.All:
          nativeShowText = C1.iOS.Gauge.GaugeShowText.All;
          break;
        case GaugeShowText.MinMax:
          nativeShowText = C1.iOS.Gauge.GaugeShowText.MinMax;
          break;
        case GaugeShowText.Value:
          nativeShowText = C1.iOS.Gauge.GaugeShowText.Value;
          break;
      }
      return nativeShowText;
    }
  }

  /// <summary>
  /// Extension methods for C1LinearGaugeDirection
  /// </summary>
  internal static class C1LinearGaugeDirectionExtensions
  {
    public static C1.iOS.Gauge.LinearGaugeDirection ToNative(this LinearGaugeDirection direction)
    {
      // Up is the starting value and is kept for any direction outside the four cases.
      var nativeDirection = C1.iOS.Gauge.LinearGaugeDirection.Up;

      switch(direction)
      {
        case LinearGaugeDirection.Left:
          nativeDirection = C1.iOS.Gauge.LinearGaugeDirection.Left;
          break;
        case LinearGaugeDirection.Right:
          nativeDirection = C1.iOS.Gauge.LinearGaugeDirection.Right;
          break;
        case LinearGaugeDirection.Up:
          nativeDirection = C1.iOS.Gauge.LinearGaugeDirection.Up;
          break;
        case LinearGaugeDirection.Down:
          nativeDirection = C1.iOS.Gauge.LinearGaugeDirection.Down;
          break;
      }
      return nativeDirection;
    }
  }
}
