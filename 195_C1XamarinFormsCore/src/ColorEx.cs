// Written from its callers: the Xamarin.Forms form of the other platforms' ColorEx (039_C1UWPCore,
// 003_C1AndroidCore); Color.Default marks "no explicit colour".
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    internal static class ColorEx
    {
        public static Color Default => Color.Default;

        public static Color Transparent => Color.Transparent;

        public static bool IsDefaultColor(Color color) => color.IsDefault;

        public static Color FromARGB(byte a, byte r, byte g, byte b) => Color.FromRgba(r, g, b, a);

        /// <summary>
        /// Returns a copy of the colour with the alpha byte <paramref name="a"/>.
        /// </summary>
        public static Color WithAlpha(this Color color, byte a) => Color.FromRgba(color.R, color.G, color.B, a / 255d);

        /// <summary>
        /// The colour as a packed 0xAARRGGBB int: an int is taken as it is, a <see cref="Color"/> is packed, anything
        /// else gives 0.
        /// </summary>
        public static int GetIntColor(object color)
        {
            if (color is int i)
                return i;
            if (color is Color c && !c.IsDefault)
                return (int)(c.A * 255) << 24 | (int)(c.R * 255) << 16 | (int)(c.G * 255) << 8 | (int)(c.B * 255);
            return 0;
        }

        /// <summary>
        /// RGB (0..1) to hue in degrees [0,360), saturation 0..1 and value; black gives hue -1 (as the UWP core).
        /// </summary>
        public static void RGBtoHSV(float r, float g, float b, out float h, out float s, out float v)
        {
            var min = System.Math.Min(r, System.Math.Min(g, b));
            var max = System.Math.Max(r, System.Math.Max(g, b));
            v = max;
            var range = max - min;
            if (max == 0)
            {
                s = 0;
                h = -1;
                return;
            }
            s = range / max;
            if (range == 0)
                h = 0;
            else if (r == max)
                h = (g - b) / range;
            else if (g == max)
                h = 2 + (b - r) / range;
            else
                h = 4 + (r - g) / range;
            h *= 60;
            if (h < 0)
                h += 360;
        }

        /// <summary>
        /// The inverse of <see cref="RGBtoHSV"/>.
        /// </summary>
        public static void HSVtoRGB(out float r, out float g, out float b, float h, float s, float v)
        {
            if (s == 0)
            {
                r = g = b = v;
                return;
            }
            h /= 60;
            var i = (int)System.Math.Floor(h);
            var f = h - i;
            var m = v * (1 - s);
            var n = v * (1 - s * f);
            var k = v * (1 - s * (1 - f));
            switch (i)
            {
                case 0: r = v; g = k; b = m; break;
                case 1: r = n; g = v; b = m; break;
                case 2: r = m; g = v; b = k; break;
                case 3: r = m; g = n; b = v; break;
                case 4: r = k; g = m; b = v; break;
                default: r = v; g = m; b = n; break;
            }
        }

        /// <summary>
        /// The first colour that is not <see cref="Color.Default"/>, else <see cref="Color.Default"/>.
        /// </summary>
        public static Color Cascade(params Color[] colors)
        {
            foreach (var c in colors)
                if (!c.IsDefault)
                    return c;
            return Color.Default;
        }
    }
}
