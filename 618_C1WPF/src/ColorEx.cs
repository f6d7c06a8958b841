using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Windows = global::System.Windows;

namespace C1.WPF
{
    /// <summary>
    /// Provides static methods for working with colors.
    /// </summary>
    public static class ColorEx
    {
        /// <summary>
        /// A null brush stands for "default colour" throughout this class.
        /// </summary>
        internal static Brush Transparent = new SolidColorBrush(Colors.Transparent);
        internal static Brush Default = null;

        /// <summary>
        /// Checks whether the specified [Brush] is a Default color.
        /// </summary>
        /// <param name="color">[Brush] to check.</param>
        /// <returns>[true] if the specified <b>color</b> is a Default color; otherwise, [false].</returns>
        public static bool IsDefaultColor(Brush color)
        {
            return color == null;
        }

        /// <summary>
        /// Calls each function in order and returns the first non-default brush. Functions after it
        /// are never called. If every result is default, Default is returned.
        /// </summary>
        internal static Brush Cascade(params Func<Brush>[] colors)
        {
            foreach (var color in colors)
            {
                var c = color();
                if (!IsDefaultColor(c)) return c;
            }
            return Default;
        }

        /// <summary>
        /// Converts ARGB integers to a Color.
        /// </summary>
        /// <param name="a">Alpha component of [Color].</param>
        /// <param name="r">Red component of [Color].</param>
        /// <param name="g">Green component of [Color].</param>
        /// <param name="b">Blue component of [Color].</param>
        /// <returns>A [Brush] with the converted ARGB values.</returns>
        public static Brush FromARGB(byte a, byte r, byte g, byte b)
        {
            return new SolidColorBrush(Color.FromArgb(a, r, g, b));
        }

        /// <summary>
        /// Converts a [Color] value to ARGB integers.
        /// </summary>
        /// <param name="color">[Color] structure to convert to ARGB integers.</param>
        /// <param name="a">Alpha component of [Color] structure.</param>
        /// <param name="r">Red component of [Color] structure.</param>
        /// <param name="g">Green component of [Color] structure.</param>
        /// <param name="b">Blue component of [Color] structure.</param>
        public static void GetARGB(Brush color, out byte a, out byte r, out byte g, out byte b)
        {
            // The brush must be a SolidColorBrush; any other brush makes this line throw.
            Color c = (color as SolidColorBrush).Color;
            a = c.A;
            r = c.R;
            g = c.G;
            b = c.B;
        }

        /// <summary>
        /// Converts a [Brush] with the specified alpha value.
        /// </summary>
        /// <param name="color">Brush to change the alpha value.</param>
        /// <param name="a">Alpha component of [Color].</param>
        /// <returns>Brush with the specified alpha value.</returns>
        public static Brush WithAlpha(this Brush color, byte a)
        {
            byte a0, r, g, b;
            GetARGB(color, out a0, out r, out g, out b);

            return ColorEx.FromARGB(a, r, g, b);
        }

        /// <summary>
        /// Blend two brushes.
        /// </summary>
        /// <param name="color">Color of the front brush.</param>
        /// <param name="backgroundColor">Color of the background brush.</param>
        /// <param name="amount">The amount of the front brush tint.</param>
        /// <returns>The two brushes blended together.</returns>
        public static Brush Blend(this Brush color, Brush backgroundColor, double amount)
        {
            byte a, r1, g1, b1;
            ColorEx.GetARGB(color, out a, out r1, out g1, out b1);

            byte a2, r2, g2, b2;
            ColorEx.GetARGB(backgroundColor, out a2, out r2, out g2, out b2);

            byte r = (byte)((double)r1 * amount + (double)r2 * (1.0 - amount));
            byte g = (byte)((double)g1 * amount + (double)g2 * (1.0 - amount));
            byte b = (byte)((double)b1 * amount + (double)b2 * (1.0 - amount));

            return ColorEx.FromARGB(255, r, g, b);
        }

        internal static bool IsSameColor(Brush brush1, Brush brush2)
        {
            // Reference equality first, which also covers two nulls. After that, only two solid
            // brushes can match, by colour.
            if (brush1 == brush2) return true;
            var color1 = brush1 as System.Windows.Media.SolidColorBrush;
            var color2 = brush2 as System.Windows.Media.SolidColorBrush;
            if (color1 != null && color2 != null)
                return color1.Color == color2.Color;
            return false;
        }

        private static object GetResource(string resourceKey)
        {
            return System.Windows.Application.Current.Resources[resourceKey];
        }

        /// <summary>
        /// Converts an RGB color to an HSV color.
        /// </summary>
        /// <param name="r">Red component value of the [Color] structure.</param>
        /// <param name="g">Green component value of the [Color] structure.</param>
        /// <param name="b">Blue component value of the [Color] structure.</param>
        /// <param name="h">Hue component value of the [Color] structure.</param>
        /// <param name="s">Saturation component value of the [Color] structure.</param>
        /// <param name="v">Value component value of the [Color] structure.</param>
        public static void RGBtoHSV(float r, float g, float b, out float h, out float s, out float v)
        {
            float min = Math.Min(r, Math.Min(g, b));
            float max = Math.Max(r, Math.Max(g, b));

            v = max;
            float delta = max - min;

            if (max != 0)
            {
                s = delta / max;
            }
            else
            {
                // Black has no hue, so h is set to -1 as a marker.
                s = 0;
                h = -1;
                return;
            }

            // Picks the sector from whichever channel is largest; a tie goes to red first, then
            // green.
            if (delta == 0)
                h = 0;
            else if (r == max)
                h = (g - b) / delta;
            else if (g == max)
                h = 2 + (b - r) / delta;
            else
                h = 4 + (r - g) / delta;

            h *= 60;
            if (h < 0)
                h += 360;

        }

        /// <summary>
        /// Converts an HSV color to an RGB color.
        /// </summary>
        /// <param name="r">Red component value of the [Color] structure.</param>
        /// <param name="g">Green component value of the [Color] structure.</param>
        /// <param name="b">Blue component value of the [Color] structure.</param>
        /// <param name="h">Hue component value of the [Color] structure.</param>
        /// <param name="s">Saturation component value of the [Color] structure.</param>
        /// <param name="v">Value component value of the [Color] structure.</param>
        public static void HSVtoRGB(out float r, out float g, out float b, float h, float s, float v)
        {
            // With zero saturation the colour is a grey at level v, and hue is ignored.
            if (s == 0)
            {
                r = g = b = v;
            }
            else
            {
                // Splits the hue into six 60° sectors, with f the position inside the sector.
                // Example: h 30, s 1, v 1 gives sector 0 and f 0.5, so the result is (1, 0.5, 0).
                h /= 60;
                int i = (int)Math.Floor(h);
                float f = h - i;
                float p = v * (1 - s);
                float q = v * (1 - s * f);
                float t = v * (1 - s * (1 - f));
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
                    // Covers sector 5 and any larger index, such as h = 360, which gives 6.
                    default:
                        r = v;
                        g = p;
                        b = q;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets the integer color value if the specified object is an integer; otherwise, zero.
        /// </summary>
        public static int GetIntColor(object color)
        {
            int argbColor = 0;

            if (color is int)
            {
                argbColor = (int)color;
            }
            else
            {
            }
            return argbColor;
        }
    }

    /// <summary>
    /// Adds extension methods to [DataTemplate] class.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal static class DataTemplateEx
    {
        /// <summary>
        /// Creates the content of this [DataTemplate].
        /// </summary>
        /// <param name="dataTemplate">Data template.</param>
        public static DependencyObject CreateContent(this DataTemplate dataTemplate)
        {
            return dataTemplate.LoadContent();
        }
    }

    /// <summary>
    /// Adds extension methods to [DateTime] class.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal static class DateTimeEx
    {
        /// <summary>
        /// Converts the value of this double-precision floating-point number to its equivalent date.
        /// </summary>
        /// <param name="d">The OLE Automation equivalent to restore.</param>
        /// <returns>A date and time value equivalent to the value of d.</returns>
        public static System.DateTime FromOADate(this double d)
        {
            return DateTime.FromOADate(d);
        }

        /// <summary>
        /// Converts the value of this instance to an equivalent OLE Automation date.
        /// </summary>
        /// <param name="date">Date to convert.</param>
        /// <returns>A double-precision floating-point number that is an OLE Automation date equivalent.</returns>
        public static double ToOADate(this System.DateTime date)
        {
            return date.ToOADate();
        }
    }
}
