/*
 * Maps Forms font attributes to a pair holding a UWP font weight and font style.
 */
using Windows.UI.Text;
using Xamarin.Forms;
using XD = Xamarin.Forms;
using System;

namespace C1.Xamarin.Forms.Core.Platform.UWP
{
  internal static class XFontAttributes
  {
    public static Tuple<FontWeight, FontStyle> ToNative(this FontAttributes fontAttributes)
    {
      // Only an exact Bold or Italic matches a case. None, and Bold and Italic combined, fall
      // through to normal weight and style.
      switch (fontAttributes)
      {
        case FontAttributes.Bold:
          return new Tuple<FontWeight, FontStyle>(FontWeights.Bold, FontStyle.Normal);
        case FontAttributes.Italic:
          return new Tuple<FontWeight, FontStyle>(FontWeights.Normal, FontStyle.Italic); 
      }
      return new Tuple<FontWeight, FontStyle>(FontWeights.Normal, FontStyle.Normal);
    }
  }
}
