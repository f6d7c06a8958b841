/*
 * Collects helpers for WPF media colors: packing and unpacking ARGB, OLE and 0xRRGGBB integers,
 * parsing and formatting hex and CSS-like strings, alpha blending, HSV and HSL conversion, and
 * conversion to System.Drawing colors. Most methods read channels through GetArgb and build
 * results through FromArgb, so channel order is settled in those few places. Parse and both
 * TryParse overloads share one parser that accepts "#" hex, rgb() and hsl() text. Its hsl() branch
 * relies on FromHSL and GetColorComponent for the channel math. The class holds no state beyond
 * the static color fields, which are initialized from the matching WPF Colors values.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using MediaColor = System.Windows.Media.Color;
using DrawingColor = System.Drawing.Color;

namespace C1.WPF.Core
{
    internal static class ColorEx
    {
        internal static MediaColor Transparent = Colors.Transparent;
        /// <summary>
        /// default(MediaColor) has all four channels at zero, so it is transparent black, which
        /// differs from Colors.Transparent, whose RGB channels are white.
        /// </summary>
        internal static MediaColor Default = default(MediaColor);
        internal static MediaColor LightGray = Colors.LightGray;
        internal static MediaColor DarkGray = Colors.DarkGray;
        internal static MediaColor White = Colors.White;
        internal static MediaColor Black = Colors.Black;
        internal static MediaColor Magenta = Colors.Magenta;
        internal static MediaColor Blue = Colors.Blue;
        internal static MediaColor Red = Colors.Red;

        /// <summary>
        /// Only null counts as default here; a non-null default(MediaColor) or a fully transparent
        /// color is not treated as unset.
        /// </summary>
        public static bool IsDefaultColor(MediaColor? color)
        {
            return color == null;
        }

        /// <summary>
        /// Calls the functions lazily in argument order and returns the first non-null result, so
        /// later functions never run once one succeeds. If every function yields null, or none are
        /// passed, the result is the non-null Default rather than null, and IsDefaultColor on that
        /// result returns false.
        /// </summary>
        internal static MediaColor? Cascade(params Func<MediaColor?>[] colors)
        {
            foreach (var colorFunc in colors)
            {
                var cascadedColor = colorFunc();
                if (!IsDefaultColor(cascadedColor))
                {
                    return cascadedColor;
                }
            }
            return Default;
        }


        public static MediaColor FromArgb(byte a, byte r, byte g, byte b)
        {
            return MediaColor.FromArgb(a, r, g, b);
        }

        public static void GetArgb(MediaColor color, out byte a, out byte r, out byte g, out byte b)
        {
            a = color.A;
            r = color.R;
            g = color.G;
            b = color.B;
        }

        /// <summary>
        /// Scales the existing alpha by a/255 instead of replacing it, then truncates. An alpha of
        /// 128 with a = 128 gives 128/255 * 128/255 * 255 ≈ 64.25, stored as 64, while an opaque
        /// color with a = 128 becomes 128.
        /// </summary>
        public static MediaColor WithAlpha(this MediaColor color, byte a)
        {
            byte r, g, b, alpha;
            GetArgb(color, out alpha, out r, out g, out b);
            return ColorEx.FromArgb((byte)((alpha / 255d * (a / 255d) * 255d)), r, g, b);
        }

        /// <summary>
        /// With includeAlpha the result is "#AARRGGBB". Without it, the format skips argument 0 and
        /// gives "#RRGGBB". Hex digits are upper case.
        /// </summary>
        public static string ToHexString(this MediaColor color, bool includeAlpha = true)
        {
            byte a, r, g, b;
            GetArgb(color, out a, out r, out g, out b);
            return string.Format(includeAlpha ? "#{0:X2}{1:X2}{2:X2}{3:X2}" : "#{1:X2}{2:X2}{3:X2}", a, r, g, b);
        }

        /// <summary>
        /// Mixes each RGB channel linearly and ignores both alphas: amount 1 gives the source and 0
        /// gives the background. A source red of 200 over a background red of 100 with amount 0.25
        /// gives 50 + 75 = 125. Fractions are truncated, and the result is always opaque.
        /// </summary>
        public static MediaColor Blend(this MediaColor color, MediaColor backgroundColor, double amount)
        {
            byte sourceA, sourceR, sourceG, sourceB;
            GetArgb(color, out sourceA, out sourceR, out sourceG, out sourceB);

            byte backgroundA, backgroundR, backgroundG, backgroundB;
            GetArgb(backgroundColor, out backgroundA, out backgroundR, out backgroundG, out backgroundB);

            byte r = (byte)((sourceR * amount) + backgroundR * (1 - amount));
            byte g = (byte)((sourceG * amount) + backgroundG * (1 - amount));
            byte b = (byte)((sourceB * amount) + backgroundB * (1 - amount));

            return FromArgb(255, r, g, b);
        }

        /// <summary>
        /// Composites color over the optional background. A null or fully transparent background
        /// returns color unchanged, a fully transparent color returns the background, and an opaque
        /// color falls through to the final return. Only a translucent color over a visible
        /// background is actually mixed.
        /// </summary>
        public static MediaColor BlendWithAlpha(this MediaColor color, MediaColor? backgroundColor)
        {
            if (backgroundColor == null)
            {
                return color;
            }

            var bg = backgroundColor.Value;

            if (color.A == 0)
            {
                return bg;
            }

            if (bg.A == 0)
            {
                return color;
            }

            byte sourceA, sourceR, sourceG, sourceB;
            GetArgb(color, out sourceA, out sourceR, out sourceG, out sourceB);

            byte backgroundA, backgroundR, backgroundG, backgroundB;
            GetArgb(bg, out backgroundA, out backgroundR, out backgroundG, out backgroundB);

            var FA = (sourceA / 255d);
            var BA = (backgroundA / 255d);

            // Over an opaque background the result is opaque, and each channel moves from the
            // background toward the source by FA. A red of 255 at alpha 128 over black gives
            // 128/255 * 255 = 128.
            if (FA < 1 && BA == 1)
            {
                var r = FA * (sourceR - backgroundR) + backgroundR;
                var g = FA * (sourceG - backgroundG) + backgroundG;
                var b = FA * (sourceB - backgroundB) + backgroundB;

                return FromArgb(255, (byte)(Math.Round(r)), (byte)(Math.Round(g)), (byte)(Math.Round(b)));
            }

            // When both layers are translucent, the result alpha is FA + (1 - FA) * BA, and each
            // channel is a weighted sum divided by that alpha. With FA = BA = 0.5 the alpha is
            // 0.75, stored as 191, and red is (0.5 * sourceR + 0.25 * backgroundR) / 0.75.
            if (FA < 1 && BA < 1)
            {
                // "Over" compositing with a translucent result.
                var alpha = FA + (1 - FA) * BA;
                var mix = (1 - FA) * BA;
                var r = (FA * sourceR + mix * backgroundR) / alpha;
                var g = (FA * sourceG + mix * backgroundG) / alpha;
                var b = (FA * sourceB + mix * backgroundB) / alpha;

                return FromArgb((byte)(Math.Round(alpha * 255)), (byte)(Math.Round(r)), (byte)(Math.Round(g)), (byte)(Math.Round(b)));
            }

            // Reached only when the source is fully opaque, which hides the background entirely.
            return color;
        }

        /// <summary>
        /// Unpacks a 0xAARRGGBB integer. BitConverter.GetBytes returns bytes in machine order, and
        /// on a little-endian machine index 0 is the lowest byte (blue) and index 3 the highest
        /// (alpha).
        /// </summary>
        internal static MediaColor FromArgb(this int clr)
        {
            var intArr = BitConverter.GetBytes(clr);
            return MediaColor.FromArgb(intArr[3], intArr[2], intArr[1], intArr[0]);
        }

        /// <summary>
        /// Packs the channels as 0xAARRGGBB. An alpha of 128 or more sets the sign bit, so opaque
        /// colors come out negative; FromArgb(int) and System.Drawing.Color.FromArgb read that back
        /// as the same channels.
        /// </summary>
        public static int ToArgb(this MediaColor clr)
        {
            return (clr.A << 24) | (clr.R << 16) | (clr.G << 8) | clr.B;
        }

        private static object GetResource(string resourceKey)
        {
            return System.Windows.Application.Current.Resources[resourceKey];
        }

        /// <summary>
        /// Ignores the success flag of TryParse, so unrecognized text yields a color with every
        /// channel 0 (transparent black). Malformed digits inside a recognized form make TryParse
        /// throw instead.
        /// </summary>
        public static MediaColor Parse(string text)
        {
            byte a, r, g, b;
            TryParse(text, out a, out r, out g, out b);
            return FromArgb(a, r, g, b);

        }

        /// <summary>
        /// Expects channels in 0..1 and returns v as the largest channel, s as (max - min) / max,
        /// and h in degrees from 0 up to 360. For r = 1, g = 0.5, b = 0, delta is 1 and red is max,
        /// so h = 0.5 * 60 = 30, s = 1 and v = 1. Grays get h = 0.
        /// </summary>
        public static void RGBtoHSV(float r, float g, float b, out float h, out float s, out float v)
        {
            float min = (float)Math.Min(r, (float)Math.Min(g, b));
            float max = (float)Math.Max(r, (float)Math.Max(g, b));

            v = max;
            float delta = max - min;
            if (max != 0)
                s = delta / max;
            else
            {
                // r = g = b = 0
                s = 0;
                // This h of -1 is never read back by HSVtoRGB, because s is 0 and that method
                // takes its grey branch first.
                h = -1;
                return;
            }

            if (delta == 0)
                h = 0;
            else if (r == max)
                h = (g - b) / delta; // between yellow & magenta
            else if (g == max)
                h = 2 + (b - r) / delta; // between cyan & yellow
            else
                h = 4 + (r - g) / delta; // between magenta & cyan

            h *= 60; // degrees
            // The red sector yields a negative hue when blue exceeds green; for example -0.5 * 60
            // = -30 wraps to 330.
            if (h < 0)
                h += 360;

        }

        /// <summary>
        /// Reverses RGBtoHSV with h in degrees. h / 60 picks sector i, and f is the position inside
        /// that sector; p, q and t are the lowest, falling and rising channel levels. For h = 30, s
        /// = 1, v = 1 this gives i = 0, f = 0.5, p = 0, t = 0.5, so the result is (1, 0.5, 0).
        /// </summary>
        public static void HSVtoRGB(out float r, out float g, out float b, float h, float s, float v)
        {
            if (s == 0)
            {
                // achromatic (grey)
                r = g = b = v;
                return;
            }

            h /= 60;
            int i = (int)Math.Floor(h);
            var f = h - i;
            var p = v * (1 - s);
            var q = v * (1 - s * f);
            var t = v * (1 - s * (1 - f));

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
                // Sector 5, from 300 up to 360 degrees: red stays full while blue falls.
                default:
                    r = v;
                    g = p;
                    b = q;
                    break;
            }

        }

        /// <summary>
        /// Takes hue, saturation and lightness as fractions in 0..1 and returns channels in 0..1;
        /// the hsl() parser divides degrees by 360 before calling it. Zero lightness leaves black,
        /// and zero saturation gives a gray at level l. Red and blue sample the hue shifted one
        /// third either way.
        /// </summary>
        public static void FromHSL(double h, double s, double l, out double r, out double g, out double b)
        {
            r = g = b = 0;
            if (l != 0)
            {
                if (s == 0)
                {
                    r = g = b = l;
                }
                else
                {
                    double temp2;
                    // For hsl(120, 100%, 50%), h = 1/3 and l = 0.5, so temp2 = 0.5 + 1 - 0.5 = 1
                    // and temp1 = 0. Red samples 2/3 and gets 0, green samples 1/3 and gets 1, and
                    // blue samples 0 and gets 0, which is pure green.
                    if (l < 0.5)
                    {
                        temp2 = l * (1 + s);
                    }
                    else
                    {
                        temp2 = l + s - (l * s);
                    }
                    var temp1 = 2 * l - temp2;

                    r = GetColorComponent(temp1, temp2, h + 1d / 3d);
                    g = GetColorComponent(temp1, temp2, h);
                    b = GetColorComponent(temp1, temp2, h - 1d / 3d);
                }
            }
        }

        /// <summary>
        /// Wraps temp3 into 0..1 once, which is enough when FromHSL gets h in 0..1, since the shift
        /// is at most one third. It then reads a trapezoid: a rise from temp1 to temp2 over the
        /// first sixth, temp2 up to one half, a fall back to temp1 by two thirds, and temp1 after
        /// that.
        /// </summary>
        private static double GetColorComponent(double temp1, double temp2, double temp3)
        {
            if (temp3 < 0)
            {
                temp3 += 1;
            }
            else if (temp3 > 1)
            {
                temp3 -= 1;
            }
            if (temp3 < 1d / 6d)
            {
                return temp1 + (temp2 - temp1) * 6 * temp3;
            }
            if (temp3 < 1d / 2d)
            {
                return temp2;
            }
            if (temp3 < 2d / 3d)
            {
                return temp1 + (temp2 - temp1) * (2d / 3d - temp3) * 6;
            }
            return temp1;
        }

        /// <summary>
        /// Returns a boxed int unchanged, and 0 for null or any other type, including other numeric
        /// types such as long.
        /// </summary>
        public static int GetIntColor(object color)
        {
            var n = 0;
            if (color is int)
            {
                n = (int)color;
            }
            return n;
        }

        /// <summary>
        /// Reads a color in the forms the overload below accepts (the SVG icon's fill and stop colors call it).
        /// </summary>
        public static bool TryParse(string c, out Color color)
        {
            var ok = TryParse(c, out byte a, out byte r, out byte g, out byte b);
            color = ok ? Color.FromArgb(a, r, g, b) : default(Color);
            return ok;
        }

        /// <summary>
        /// Lower-cases the text and picks a form by its prefix: "#rgb", "#rrggbb", "#aarrggbb",
        /// "rgb(...)" or "rgba(...)", and "hsl(...)". Unrecognized text returns false with every
        /// channel 0. A null string throws, and invalid digits inside a recognized form throw from
        /// byte.Parse, int.Parse or double.Parse rather than returning false.
        /// </summary>
        public static bool TryParse(string c, out byte a, out byte r, out byte g, out byte b)
        {
            c = c.ToLower();
            if (c.IndexOf("#") == 0)
            {
                // The short form doubles each digit, so "#f80" reads as ff, 88, 00: red 255, green
                // 136, blue 0.
                if (c.Length == 4)
                {
                    a = 255;
                    r = byte.Parse(c.Substring(1, 1) + c.Substring(1, 1), NumberStyles.HexNumber);
                    g = byte.Parse(c.Substring(2, 1) + c.Substring(2, 1), NumberStyles.HexNumber);
                    b = byte.Parse(c.Substring(3, 1) + c.Substring(3, 1), NumberStyles.HexNumber);
                    return true;
                }
                else if (c.Length == 7)
                {
                    a = 255;
                    r = byte.Parse(c.Substring(1, 2), NumberStyles.HexNumber);
                    g = byte.Parse(c.Substring(3, 2), NumberStyles.HexNumber);
                    b = byte.Parse(c.Substring(5, 2), NumberStyles.HexNumber);
                    return true;
                }
                else if (c.Length == 9)
                {
                    // The nine-character form puts alpha first.
                    a = byte.Parse(c.Substring(1, 2), NumberStyles.HexNumber);
                    r = byte.Parse(c.Substring(3, 2), NumberStyles.HexNumber);
                    g = byte.Parse(c.Substring(5, 2), NumberStyles.HexNumber);
                    b = byte.Parse(c.Substring(7, 2), NumberStyles.HexNumber);
                    return true;
                }
                a = 0; r = 0; g = 0; b = 0;
                return false;
            }
            else if (c.IndexOf("rgb") == 0)
            {
                // Only the first "(" and the first ")" are used. The text between them is split on
                // commas with empty entries dropped, and int.Parse tolerates the spaces around
                // each number.
                var at = c.IndexOf('(');
                var to = c.IndexOf(")");

                if (at > -1 && to > -1)
                {
                    var split = c.Substring(at + 1, to - (at + 1)).Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                    // Fewer than three parts fall through to the shared false return. An alpha of
                    // 0.5 becomes 127, because the product 127.5 is truncated.
                    if (split.Length > 2)
                    {
                        r = (byte)int.Parse(split[0], NumberFormatInfo.InvariantInfo);
                        g = (byte)int.Parse(split[1], NumberFormatInfo.InvariantInfo);
                        b = (byte)int.Parse(split[2], NumberFormatInfo.InvariantInfo);
                        // The optional alpha is a 0..1 fraction, as in hsl().
                        a = (byte)((split.Length > 3 ? double.Parse(split[3], NumberFormatInfo.InvariantInfo) : 1) * 255);
                        return true;
                    }
                }
            }
            else if (c.IndexOf("hsl") == 0)
            {
                // format : hsl(h, s%, l%)
                var at = c.IndexOf('(');
                var to = c.IndexOf(")");

                if (at > -1 && to > -1)
                {
                    var split = c.Substring(at + 1, to - (at + 1)).Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                    if (split.Length > 2)
                    {
                        // The hue must be a whole number of degrees and becomes a fraction of a
                        // turn, so 120 becomes 1/3.
                        double h = int.Parse(split[0], NumberFormatInfo.InvariantInfo) / 360d;
                        double s, l;
                        // With a percent sign the value is divided by 100. Without one, the
                        // integer is taken directly as the fraction, so 1 means full.
                        if (split[1].EndsWith("%"))
                        {
                            s = int.Parse(split[1].TrimEnd('%'), NumberFormatInfo.InvariantInfo) / 100d;
                        }
                        else
                        {
                            s = int.Parse(split[1], NumberFormatInfo.InvariantInfo);
                        }

                        if (split[2].EndsWith("%"))
                        {
                            l = int.Parse(split[2].TrimEnd('%'), NumberFormatInfo.InvariantInfo) / 100d;
                        }
                        else
                        {
                            l = int.Parse(split[2], NumberFormatInfo.InvariantInfo);
                        }

                        // The optional alpha is a 0..1 fraction, as in rgb().
                        a = (byte)((split.Length > 3 ? double.Parse(split[3], NumberFormatInfo.InvariantInfo) : 1) * 255);
                        double rr, gg, bb;
                        FromHSL(h, s, l, out rr, out gg, out bb);
                        // FromHSL channels are scaled and truncated, so 0.5 becomes 127.
                        r = (byte)(rr * 255);
                        g = (byte)(gg * 255);
                        b = (byte)(bb * 255);
                        return true;
                    }
                }
            }
            // Reached for unknown prefixes, for missing parentheses, and for fewer than three
            // components.
            a = 0;
            r = 0;
            g = 0;
            b = 0;
            return false;
        }

        public static Brush ToSolidBrush(this MediaColor color)
        {
            return new SolidColorBrush(color);
        }

        public static MediaColor FromRgb(byte r, byte g, byte b)
        {
            return MediaColor.FromArgb(255, r, g, b);
        }

        /// <summary>
        /// Reads 0xRRGGBB, ignores the top byte and always produces an opaque color.
        /// </summary>
        public static MediaColor FromRgb(int v)
        {
            return MediaColor.FromArgb(
                255,
                (byte)((v >> 16) & 0xFF),
                (byte)((v >> 8) & 0xFF),
                (byte)(v & 0xFF));
        }

        /// <summary>
        /// Delegates to WPF's ColorConverter, so it accepts named colors such as "Red" as well as
        /// that converter's hex forms. False is returned only when the converter yields null.
        /// </summary>
        public static bool TryGetColorByName(string name, out MediaColor v)
        {
            var col = ColorConverter.ConvertFromString(name);
            if (col != null)
            {
                v = (MediaColor)col;
                return true;
            }
            v = default(MediaColor);
            return false;
        }

        public static bool AreColorsEqual(MediaColor v1, MediaColor v2)
        {
            return v1.A == v2.A && v1.R == v2.R && v1.G == v2.G && v1.B == v2.B;
        }

        /// <summary>
        /// Splits 0xAARRGGBB, masking after each shift so the sign extension of a negative value
        /// does not leak into alpha.
        /// </summary>
        public static void FromArgb(int v, out byte a, out byte r, out byte g, out byte b)
        {
            a = (byte)((v >> 24) & 0xFF);
            r = (byte)((v >> 16) & 0xFF);
            g = (byte)((v >> 8) & 0xFF);
            b = (byte)(v & 0xFF);
        }

        public static int ToArgb(byte a, byte r, byte g, byte b)
        {
            return (a << 24) | (r << 16) | (g << 8) | b;
        }

        public static bool IsVisible(MediaColor value)
        {
            return value.A > 0;
        }

        /// <summary>
        /// Produces a string of the form "#RRGGBB"
        /// </summary>
        public static string ColorToHTML(MediaColor v)
        {
            // A fully transparent color becomes the keyword "transparent". Any other alpha is
            // dropped, so half-transparent red prints as "#FF0000".
            if (v.A == 0)
            {
                return "transparent";
            }

            return $"#{v.R:X2}{v.G:X2}{v.B:X2}";
        }

        /// <summary>
        /// Returns if color <see cref="MediaColor.A"/> property is equal to 255
        /// </summary>
        /// <param name="value">Color to check</param>
        public static bool IsOpaque(MediaColor value)
        {
            return value.A == 255;
        }

        /// <summary>
        /// Returns if color <see cref="MediaColor.A"/> property is equal to 0
        /// </summary>
        /// <param name="value">Color to check</param>
        public static bool IsTransparent(MediaColor value)
        {
            return value.A == 0;
        }

        /// <summary>
        /// Produces a string of the form "AARRGGBB"
        /// </summary>
        public static string ColorToString(MediaColor v)
        {
            return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", v.A, v.R, v.G, v.B);
        }

        /// <summary>
        /// Accepts exactly eight hex digits in ColorToString's AARRGGBB order, without a leading
        /// "#". On any failure it returns false and leaves c as Transparent.
        /// </summary>
        public static bool TryColorFromString(string v, out MediaColor c)
        {
            c = Transparent;
            if (string.IsNullOrEmpty(v))
            {
                return false;
            }

            if (v.Length != 8)
            {
                return false;
            }

            byte alpha;
            if (!byte.TryParse(v.Substring(0, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out alpha))
            {
                return false;
            }

            byte red;
            if (!byte.TryParse(v.Substring(2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out red))
            {
                return false;
            }

            byte blue;
            if (!byte.TryParse(v.Substring(4, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out blue))
            {
                return false;
            }

            byte green;
            if (!byte.TryParse(v.Substring(6, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out green))
            {
                return false;
            }

            // The pair read into blue goes to the green position and the pair read into green goes
            // to blue. So "80FF0000" gives alpha 128, red 255, green 0 and blue 0, matching
            // ColorToString.
            c = ColorEx.FromArgb(alpha, red, blue, green);
            return true;
        }


        /// <summary>
        /// Converts through a packed 0xAARRGGBB integer in both directions, so all four channels
        /// carry over.
        /// </summary>
        internal static DrawingColor ToDrawingColor(this MediaColor mediaColor)
        {
            return DrawingColor.FromArgb(ColorEx.ToArgb(mediaColor));
        }

        internal static MediaColor ToMediaColor(this DrawingColor drawingColor)
        {
            return ColorEx.FromArgb(drawingColor.ToArgb());
        }

        /// <summary>
        /// Creates an RGB values from OLE value.
        /// </summary>
        public static MediaColor FromOle(int v)
        {
            return ColorEx.FromRgb(
                    (byte)(v & 0xFF),
                    (byte)((v >> 8) & 0xFF),
                    (byte)((v >> 16) & 0xFF));
        }

        /// <summary>
        /// Creates an ARGB value from OLE value.
        /// </summary>
        public static MediaColor FromOleAlpha(int v)
        {
            return ColorEx.FromArgb(
                    (byte)((v >> 24) & 0xFF),
                    (byte)(v & 0xFF),
                    (byte)((v >> 8) & 0xFF),
                    (byte)((v >> 16) & 0xFF));
        }

        /// <summary>
        /// Converts a Color to an OLE value.
        /// </summary>
        /// <param name="v">Color object to convert to an OLE value</param>
        /// <returns>Color object in terms of an OLE value</returns>
        public static int ToOle(MediaColor v)
        {
            // Alpha is dropped, so the top byte is always 0.
            return (v.B << 16) | (v.G << 8) | v.R;
        }

        /// <summary>
        /// Converts an RGB value to an OLE value.
        /// </summary>
        /// <param name="r">The red component value for this Color structure</param>
        /// <param name="g">The green component value for this Color structure</param>
        /// <param name="b">The blue component value for this Color structure</param>
        /// <returns>This Color structure in terms of an OLE value</returns>
        public static int ToOle(byte r, byte g, byte b)
        {
            return (b << 16) | (g << 8) | r;
        }
    }
}
