/*
 * Provides the theme brushes the controls use, plus conversions between brushes, packed ARGB ints
 * and HSV. Each theme brush is built on first read through a Lazy and cached for the life of the
 * process, so later theme or resource changes are not picked up. The header and border brushes
 * read IsDarkTheme, so their first read fixes that flag as well. The resource-based brushes need
 * Application.Current and its resources in place before first access. A null brush means the
 * platform default.
 */
using System;
using System.Linq;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.UWP.Core
{
    public static class ColorEx
    {
        static Lazy<bool> _isDarkTheme = new Lazy<bool>(GetIsDarkTheme);
        static Lazy<Brush> _themeBackgroundColor = new Lazy<Brush>(GetThemeBackgroundColor);
        static Lazy<Brush> _themeForegroundColor = new Lazy<Brush>(GetThemeForegroundColor);
        static Lazy<Brush> _accentBackgroundColor = new Lazy<Brush>(GetAccentBackgroundColor);
        static Lazy<Brush> _accentForegroundColor = new Lazy<Brush>(GetAccentForegroundColor);
        static Lazy<Brush> _themeEditorBackgroundColor = new Lazy<Brush>(GetThemeEditorBackgroundColor);
        static Lazy<Brush> _themeEditorForegroundColor = new Lazy<Brush>(GetThemeEditorForegroundColor);
        static Lazy<Brush> _themeHeaderBackgroundColor = new Lazy<Brush>(GetThemeHeaderBackgroundColor);
        static Lazy<Brush> _themeHeaderForegroundColor = new Lazy<Brush>(GetThemeHeaderForegroundColor);
        static Lazy<Brush> _themeBorderColor = new Lazy<Brush>(GetThemeBorderColor);

        internal static Brush Transparent = new SolidColorBrush(Colors.Transparent);
        /// <summary>
        /// Null marks the default color, the value IsDefaultColor tests for.
        /// </summary>
        internal static Brush Default = null;

        public static bool IsDarkTheme => _isDarkTheme.Value;
        public static Brush ThemeBackgroundColor => _themeBackgroundColor.Value;
        public static Brush ThemeForegroundColor => _themeForegroundColor.Value;
        public static Brush AccentBackground => _accentBackgroundColor.Value;
        public static Brush AccentForeground => _accentForegroundColor.Value;
        public static Brush ThemeEditorBackgroundColor => _themeEditorBackgroundColor.Value;
        public static Brush ThemeEditorForegroundColor => _themeEditorForegroundColor.Value;
        public static Brush ThemeHeaderBackgroundColor => _themeHeaderBackgroundColor.Value;
        public static Brush ThemeHeaderForegroundColor => _themeHeaderForegroundColor.Value;
        public static Brush ThemeBorderColor => _themeBorderColor.Value;

        public static bool IsDefaultColor(Brush color) => color == null;

        public static Brush FromARGB(byte a, byte r, byte g, byte b)
        {
            return new SolidColorBrush(Color.FromArgb(a, r, g, b));
        }

        public static Brush WithAlpha(this Brush color, byte a)
        {
            // Needs a SolidColorBrush; any other brush, or null, makes this member access throw.
            // The source alpha is replaced: (255,10,20,30) with a=128 gives a new (128,10,20,30)
            // brush.
            var clr = (color as SolidColorBrush).Color;
            return FromARGB(a, clr.R, clr.G, clr.B);
        }

        internal static Color FromArgb(this int clr)
        {
            // On little-endian hardware bytes[0] is the lowest byte, so 0x80FF0000 gives A=0x80,
            // R=0xFF, G=0, B=0, the inverse of ToArgb.
            var bytes = BitConverter.GetBytes(clr);
            return Color.FromArgb(bytes[3], bytes[2], bytes[1], bytes[0]);
        }

        /// <summary>
        /// Packs as AARRGGBB; an alpha of 128 or more sets the sign bit, so opaque colors such as
        /// 0xFF102030 come out as negative ints.
        /// </summary>
        public static int ToArgb(this Color clr) => clr.A << 24 | clr.R << 16 | clr.G << 8 | clr.B;

        internal static bool IsSameColor(Brush brush1, Brush brush2)
        {
            if (brush1 == brush2)
            {
                return true;
            }
            else
            {
                //WP81: Control.Background addes non-standard values, such as AcrylicBackgroundFillColorDefaultBackgroundBrush, so we need to compare colors directly
                var clr1 = brush1 as SolidColorBrush;
                var clr2 = brush2 as SolidColorBrush;
                // The reference check above already covers two nulls; here only two solid brushes
                // of equal color match.
                return clr1 != null && clr2 != null && (clr1.Color == clr2.Color);
            }
        }

        static bool GetIsDarkTheme()
        {
            return Application.Current.RequestedTheme == ApplicationTheme.Dark;
        }
        static Brush GetThemeBackgroundColor()
        {
            return GetResource("ApplicationPageBackgroundThemeBrush") as Brush;
        }
        static Brush GetThemeForegroundColor()
        {
            return GetResource("ApplicationForegroundThemeBrush") as Brush;
        }
        static Brush GetAccentBackgroundColor()
        {
            // The resource is unboxed as a Color, so a missing key or a non-Color value throws
            // here.
            return new SolidColorBrush((Color)GetResource("SystemAccentColor"));
        }
        static Brush GetAccentForegroundColor()
        {
            return new SolidColorBrush(Colors.White);
        }

        static Brush GetThemeEditorBackgroundColor()
        {
            return new SolidColorBrush(Colors.White);
        }
        static Brush GetThemeEditorForegroundColor()
        {
            return new SolidColorBrush(Colors.Black);
        }
        static Brush GetThemeHeaderBackgroundColor()
        {
            return IsDarkTheme ? FromARGB(255, 93, 93, 93) : FromARGB(255, 232, 232, 232);
        }
        static Brush GetThemeHeaderForegroundColor()
        {
            // Reads the resource directly rather than through _themeForegroundColor, so each of
            // the two properties caches its own lookup.
            return GetThemeForegroundColor();
        }
        static Brush GetThemeBorderColor()
        {
            return IsDarkTheme ? FromARGB(255, 71, 71, 71) : FromARGB(255, 203, 203, 203);
        }

        static object GetResource(string resourceKey)
        {
            return Application.Current.Resources[resourceKey];
        }

        /// <summary>http://ja.wikipedia.org/wiki/HSV%E8%89%B2%E7%A9%BA%E9%96%93</summary>
        public static void RGBtoHSV(float r, float g, float b, out float h, out float s, out float v)
        {
            // v is the largest component and s the spread relative to it; h comes out in degrees,
            // from 0 up to 360.
            var min = Math.Min(r, Math.Min(g, b));
            var max = Math.Max(r, Math.Max(g, b));
            v = max;

            var viewRange = max - min;
            if (max != 0)
            {
                s = viewRange / max;
            }
            else
            {
                // Black has no hue or saturation; h is returned as -1, outside the range otherwise
                // returned.
                s = 0;
                h = -1;
                return;
            }

            // Gray gets hue 0; otherwise the hue is an offset within the sector of the largest
            // component: r=1, g=0.5, b=0 gives 0.5, which becomes 30 degrees below.
            if (viewRange == 0)
                h = 0;
            else if (r == max)
                h = (g - b) / viewRange;
            else if (g == max)
                h = 2 + (b - r) / viewRange;
            else
                h = 4 + (r - g) / viewRange;
            h *= 60;
            // Red largest with b greater than g gives a negative offset: r=1, g=0, b=0.5 gives
            // -30, wrapped to 330.
            if (h < 0)
                h += 360;
        }

        public static void HSVtoRGB(out float r, out float g, out float b, float h, float s, float v)
        {
            // Gray ignores hue, which also covers the -1 hue that RGBtoHSV returns for black.
            if (s == 0)
            {
                r = g = b = v; // no color
                return;
            }

            // i is the 60-degree sector and f the position inside it; m, n and k are the low,
            // falling and rising levels. h=30, s=1, v=1 gives i=0, f=0.5, m=0, k=0.5, so case 0
            // yields r=1, g=0.5, b=0.
            h /= 60;
            var i = (int)Math.Floor(h);
            var f = h - i;
            var m = v * (1 - s);
            var n = v * (1 - s * f);
            var k = v * (1 - s * (1 - f));
            switch (i)
            {
                case 0:
                    r = v; g = k; b = m;
                    break;
                case 1:
                    r = n; g = v; b = m;
                    break;
                case 2:
                    r = m; g = v; b = k;
                    break;
                case 3:
                    r = m; g = n; b = v;
                    break;
                case 4:
                    r = k; g = m; b = v;
                    break;
                default:
                    r = v; g = m; b = n;
                    break;
            }
        }

        public static int GetIntColor(object color)
        {
            int ret = 0;
            // Ints pass through as packed ARGB, solid brushes go through ToArgb, and anything
            // else, null included, gives 0, the same value as transparent black.
            if (color is int)
            {
                ret = (int)color;
            }
            else if (color is SolidColorBrush clr)
            {
                ret = clr.Color.ToArgb();
            }
            return ret;
        }

    }
}
