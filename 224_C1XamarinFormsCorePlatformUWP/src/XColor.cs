/*
 * Translates colors between Forms and UWP brushes. ToNative returns the caller's default for
 * Color.Default and a theme brush when the color equals one of the ThemeEx colors. Any other color
 * becomes a brush built from its ARGB components. FromNative reads a solid brush back into a
 * color, and the list overload converts each color in turn.
 */
using System.Collections.Generic;
using C1.UWP.Core;
using Windows.UI.Xaml.Media;
using Xamarin.Forms;
using XD = Xamarin.Forms;
using Brush = Windows.UI.Xaml.Media.Brush;
using SolidColorBrush = Windows.UI.Xaml.Media.SolidColorBrush;

namespace C1.Xamarin.Forms.Core.Platform.UWP
{
  internal static class XColor
  {
#nullable enable
    public static Brush? ToNative(this Color color, Brush? defaultColor = default)
    {
      if (color == Color.Default)
        return defaultColor;
      // A color equal to a ThemeEx color is replaced by the matching theme brush rather than a
      // fixed one.
      if(color == ThemeEx.BackgroundColor)
        return C1.UWP.Core.ColorEx.ThemeBackgroundColor;
      if(color == ThemeEx.ForegroundColor)
        return C1.UWP.Core.ColorEx.ThemeForegroundColor;
      if(color == ThemeEx.HeaderBackgroundColor)
        return C1.UWP.Core.ColorEx.ThemeHeaderBackgroundColor;
      if(color == ThemeEx.HeaderForegroundColor)
        return C1.UWP.Core.ColorEx.ThemeHeaderForegroundColor;
      if(color == ThemeEx.EditorBackgroundColor)
        return C1.UWP.Core.ColorEx.ThemeEditorBackgroundColor;
      if(color == ThemeEx.EditorForegroundColor)
        return C1.UWP.Core.ColorEx.ThemeEditorForegroundColor;
      if(color == ThemeEx.AccentBackground)
        return C1.UWP.Core.ColorEx.AccentBackground;
      if(color == ThemeEx.AccentForeground)
        return C1.UWP.Core.ColorEx.AccentForeground;
      if(color == ThemeEx.BorderColor)
        return C1.UWP.Core.ColorEx.ThemeBorderColor;
      // Forms components run from 0 to 1 and are scaled and truncated to bytes. For example, R 0.5
      // gives (byte)(0.5 * 255) = 127.
      return C1.UWP.Core.ColorEx.FromARGB(DoubleToByte(color.A), DoubleToByte(color.R), DoubleToByte(color.G), DoubleToByte(color.B));
    }

    public static Color FromNative(this Brush? color)
    {
      if (color == null)
        return Color.Default;
      // Other brush types, such as gradients, have no single color, so they give Color.Default, as
      // null does.
      if (!(color is SolidColorBrush))
        return Color.Default;
      return ColorEx.FromARGB((color as SolidColorBrush).Color.A, (color as SolidColorBrush).Color.R, (color as SolidColorBrush).Color.G, 
        (color as SolidColorBrush).Color.B);
    }
#nullable disable
    public static IList<Brush> ToNative(this IList<Color> colorList)
    {
      // A null list gives null rather than an empty list.
      if(colorList == null)
        return null;
      IList<Brush> brushList = new List<Brush>();
      foreach (Color xColor in colorList) 
      {
        // No default brush is passed here, so a Color.Default entry becomes null in the result
        // while list positions stay aligned.
        Brush nativeColor = xColor.ToNative();
        brushList.Add(nativeColor);
      }
      return brushList;
    }

    private static byte DoubleToByte(double component)
    {
      return (byte) (component * byte.MaxValue);
    }
  }
}
