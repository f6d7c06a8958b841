/*
 * Converts Forms colors to nullable native colors and back. Color.Default becomes the caller's
 * fallback, which is null unless one is passed. The Forms theme colors are swapped for the native
 * theme's matching colors, and any other color is converted channel by channel from 0–1 doubles to
 * bytes. FromNative maps null back to Color.Default, and the list overload converts each entry in
 * turn.
 */
using System.Collections.Generic;
using Android.Graphics;

using NBrush = Android.Graphics.Color;
using NColor = System.Nullable<Android.Graphics.Color>;
using NColorEx = C1.Android.Core.ColorEx;
using NThemeEx = C1.Android.Core.ThemeEx;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
    // Extensions for converting color types from Xamarin.Forms to native Android.
    internal static class XColor
    {
        public static NColor ToNative(this global::Xamarin.Forms.Color color, NColor defaultColor = default(NColor))
        {
            // Default is tested first, so it never reaches the theme checks or the channel
            // conversion.
            if (color == global::Xamarin.Forms.Color.Default)
            {
                return defaultColor;
            }
            // The match is by color value, so any custom color equal to a theme color is also
            // replaced by the native theme color.
            if (color == ThemeEx.BackgroundColor)
            {
                return NThemeEx.BackgroundColor;
            }
            if (color == ThemeEx.ForegroundColor)
            {
                return NThemeEx.ForegroundColor;
            }
            if (color == ThemeEx.HeaderBackgroundColor)
            {
                return NThemeEx.HeaderBackgroundColor;
            }
            if (color == ThemeEx.HeaderForegroundColor)
            {
                return NThemeEx.HeaderForegroundColor;
            }
            if (color == ThemeEx.EditorBackgroundColor)
            {
                return NThemeEx.EditorBackgroundColor;
            }
            if (color == ThemeEx.EditorForegroundColor)
            {
                return NThemeEx.EditorForegroundColor;
            }
            if (color == ThemeEx.AccentBackground)
            {
                return NThemeEx.AccentBackground;
            }
            if (color == ThemeEx.AccentForeground)
            {
                return NThemeEx.AccentForeground;
            }
            if (color == ThemeEx.BorderColor)
            {
                return NThemeEx.BorderColor;
            }
            // The alpha, red, green and blue channels each go through DoubleToByte before the
            // native color is built.
            return NColorEx.FromARGB(DoubleToByte(color.A), DoubleToByte(color.R), DoubleToByte(color.G), DoubleToByte(color.B));
        }

        public static global::Xamarin.Forms.Color FromNative(this NColor color)
        {
            if (!color.HasValue)
            {
                return global::Xamarin.Forms.Color.Default;
            }
            // Native channels are already bytes, so they pass through unchanged.
            return ColorEx.FromARGB(color.Value.A, color.Value.R, color.Value.G, color.Value.B);
        }

        public static IList<NBrush> ToNative(this IList<global::Xamarin.Forms.Color> colorList)
        {
            if (colorList == null)
            {
                return null;
            }
            // A new list is built, so the caller's list is left untouched.
            IList<NBrush> list = new List<NBrush>();
            foreach (var color in colorList)
            {
                var nativeColor = color.ToNative();
                list.Add(nativeColor.Value);
            }
            return list;
        }

        private static byte DoubleToByte(double component)
        {
            // The cast truncates: 0.5 × 255 = 127.5, which becomes 127, and 1.0 gives 255.
            return (byte)(component * 255);
        }
    }
}
