/*
 * Helpers for brushes and colors. Brushes are treated as solid colors: components are read from a
 * SolidColorBrush and new brushes are built from ARGB bytes. A null brush stands for "no color",
 * and Cascade uses that rule to pick the first real color from a list of fallbacks. The class also
 * converts colors to and from packed ints and converts between RGB and HSV.
 */
using System;
using Windows.UI;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    #region ColorEx
    public static class ColorEx
    {
        internal static Brush Transparent = new SolidColorBrush(Windows.UI.Colors.Transparent);

        /// <summary>
        /// Null is the "no color" value: IsDefaultColor treats null as default, and Cascade returns
        /// this field when every candidate is null.
        /// </summary>
        internal static Brush Default = null;

        public static bool IsDefaultColor(Brush color)
        {
            return color == null;
        }

        /// <summary>
        /// Calls each delegate in order and stops at the first non-null brush, so later delegates
        /// are never evaluated once one succeeds; with no delegates, or all returning null, the
        /// result is Default.
        /// </summary>
        internal static Brush Cascade(params Func<Brush>[] colors)
        {
            foreach (var brush in colors)
            {
                var color = brush();
                if (!IsDefaultColor(color))
                {
                    return color;
                }
            }
            return Default;
        }

        public static Brush FromARGB(byte a, byte r, byte g, byte b)
        {
            return new SolidColorBrush(Color.FromArgb(a, r, g, b));
        }

        public static void GetARGB(Brush color, out byte a, out byte r, out byte g, out byte b)
        {
            // The brush must be a SolidColorBrush; for any other brush the as-cast yields null and
            // reading Color throws.
            var c = (color as SolidColorBrush).Color;
            a = c.A;
            r = c.R;
            g = c.G;
            b = c.B;
        }

        public static Brush WithAlpha(this Brush color, byte a)
        {
            byte _, r, g, b;
            ColorEx.GetARGB(color, out _, out r, out g, out b);
            return ColorEx.FromARGB(a, r, g, b);
        }

        /// <summary>
        /// Mixes each RGB channel linearly, where amount 1 keeps this color and 0 gives the
        /// background. For example, r=200, r2=100 and amount=0.25 give 50+75=125. The byte cast
        /// truncates, both alphas are ignored and the result is always opaque.
        /// </summary>
        public static Brush Blend(this Brush color, Brush backgroundColor, double amount)
        {
            byte a, r, g, b;
            ColorEx.GetARGB(color, out a, out r, out g, out b);
            byte c, r2, g2, b2;
            ColorEx.GetARGB(backgroundColor, out c, out r2, out g2, out b2);

            byte rr = (byte)((double)r * amount + (double)r2 * (1 - amount));
            byte gg = (byte)((double)g * amount + (double)g2 * (1 - amount));
            byte bb = (byte)((double)b * amount + (double)b2 * (1 - amount));

            return ColorEx.FromARGB(255, rr, gg, bb);
        }

        internal static Windows.UI.Color FromArgb(this int clr)
        {
            // On a little-endian platform, byte 3 of the array is the most significant byte, so
            // 0x80FF0000 becomes A=0x80, R=0xFF, G=0, B=0.
            var arr = BitConverter.GetBytes(clr);
            return Windows.UI.Color.FromArgb(arr[3], arr[2], arr[1], arr[0]);
        }

        internal static bool IsSameColor(Brush brush1, Brush brush2)
        {
            // Reference equality also makes two null brushes count as the same.
            if (brush1 == brush2)
                return true;

            var brushSolid1 = brush1 as SolidColorBrush;
            var brushSolid2 = brush2 as SolidColorBrush;

            // Distinct SolidColorBrush instances match when their colors are equal; any other pair
            // of different instances does not.
            if (brushSolid1 != null && brushSolid2 != null && brushSolid1.Color == brushSolid2.Color)
                return true;

            return false;
        }

        static object GetResource(string resourceKey)
        {
            return Windows.UI.Xaml.Application.Current.Resources.ThemeDictionaries[resourceKey];
        }

        /// <summary>
        /// Hue comes out in degrees in [0,360), while s and v stay on the scale of the inputs. For
        /// example, r=1, g=0.5, b=0 gives max=1, delta=1, s=1, and since r is the maximum,
        /// h=0.5*60=30.
        /// </summary>
        public static void RGBtoHSV(float r, float g, float b, out float h, out float s, out float v)
        {
            float min, max, delta;

            min = Math.Min(r, Math.Min(g, b));
            max = Math.Max(r, Math.Max(g, b));
            v = max;

            delta = max - min;

            if (max != 0)
                s = delta / max;
            else
            {
                s = 0f;
                // A max of zero means black: saturation is 0 and hue is reported as -1 because it
                // is undefined.
                h = -1;
                return;
            }

            // The hue is chosen by which channel is the maximum, giving a value in one of three
            // 120° sectors (0, 2 or 4, each times 60) that is offset by the difference of the
            // other two channels.
            if (delta == 0)
                h = 0;
            else if (r == max)
                h = (g - b) / delta;
            else if (g == max)
                h = 2f + (b - r) / delta;
            else
                h = 4f + (r - g) / delta;

            h *= 60f;

            if (h < 0f)
                h += 360f;
        }

        /// <summary>
        /// Inverse of RGBtoHSV, where h is in degrees. For example, h=30, s=1, v=1 gives i=0,
        /// f=0.5, p=0, t=0.5, so r=1, g=0.5, b=0.
        /// </summary>
        public static void HSVtoRGB(out float r, out float g, out float b, float h, float s, float v)
        {
            int i;
            float f, p, q, t;

            // With zero saturation the color is a grey of value v, and hue plays no part.
            if (s == 0)
            {
                r = g = b = v;
                return;
            }

            h /= 60f;
            i = (int)Math.Floor(h);
            f = h - i;
            p = v * (1f - s);
            q = v * (1f - s * f);
            t = v * (1f - s * (1f - f));

            switch (i)
            {
                case 0:
                    r = v;
                    g = t;
                    b = p;
                    break;
                case 1:
                    r = q;
                    g = v;
                    b = p;
                    break;
                case 2:
                    r = p;
                    g = v;
                    b = t;
                    break;
                case 3:
                    r = p;
                    g = q;
                    b = v;
                    break;
                case 4:
                    r = t;
                    g = p;
                    b = v;
                    break;
                // Sector 5, and any i that falls outside 0–4, lands here.
                default:
                    r = v;
                    g = p;
                    b = q;
                    break;
            }
        }

        /// <summary>
        /// An int is returned as it is, a SolidColorBrush is packed through C1Colors.ToArgb, and
        /// anything else, including null, gives 0.
        /// </summary>
        public static int GetIntColor(object color)
        {
            int intColor = 0;
            if (color is int)
                intColor = (int)color;
            else
            {
                var solidBrush = color as SolidColorBrush;
                if (solidBrush != null)
                    intColor = C1Colors.ToArgb(solidBrush.Color);
            }

            return intColor;
        }
    }
    #endregion
}
