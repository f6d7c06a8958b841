/*
 * Helpers for Windows.UI.Color: a few named constants, alpha tests, and conversions between colors
 * and packed integers in ARGB, RGB and OLE byte orders. They also cover two string forms and
 * lookup by name. The name table is built once by reflection, mapping each static property name of
 * Windows.UI.Colors to its value. TryColorFromString builds its result through FromArgb.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Windows.UI;

namespace C1.Xaml
{
    internal static class C1Colors
    {
        public static readonly Windows.UI.Color Transparent = Windows.UI.Colors.Transparent;
        public static readonly Windows.UI.Color Black = Windows.UI.Colors.Black;
        public static readonly Windows.UI.Color Magenta = Windows.UI.Colors.Magenta;
        public static readonly Windows.UI.Color Blue = Windows.UI.Colors.Blue;
        public static readonly Windows.UI.Color White = Windows.UI.Colors.White;
        public static readonly Windows.UI.Color Red = Windows.UI.Colors.Red;

        /// <summary>
        /// Any nonzero alpha counts as visible.
        /// </summary>
        public static bool IsVisible(Windows.UI.Color value)
        {
            return value.A > byte.MinValue;
        }

        public static string ColorToString(Windows.UI.Color v)
        {
            // Eight uppercase hex digits in A, R, G, B order; opaque red gives FFFF0000, which is
            // the form TryColorFromString reads back.
            return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", v.A, v.R, v.G, v.B);
        }

        public static string ColorToHTML(Windows.UI.Color v)
        {
            // A fully transparent color becomes the keyword; otherwise the result is #RRGGBB and
            // any partial alpha is dropped.
            return v.A == 0
                ? "transparent"
                : string.Format("#{0:X2}{1:X2}{2:X2}", v.R, v.G, v.B);
        }

        public static bool TryColorFromString(string v, out Windows.UI.Color c)
        {
            c = Transparent;
            // Only the eight-character AARRGGBB form is accepted; on any failure c stays
            // Transparent and the result is false.
            if (string.IsNullOrEmpty(v) || v.Length != 8)
            {
                return false;
            }

            byte a;
            // Each two-character slice is parsed as hexadecimal, whatever the current culture.
            if (! byte.TryParse(v.Substring(0, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out a))
            {
                return false;
            }
            byte r;
            if (! byte.TryParse(v.Substring(2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out r))
            {
                return false;
            }
            byte g;
            if (! byte.TryParse(v.Substring(4, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out g))
            {
                return false;
            }
            byte b;
            if (! byte.TryParse(v.Substring(6, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b))
            {
                return false;
            }
            c = FromArgb(a, r, g, b);
            return true;
        }

        public static bool AreColorsEqual(Windows.UI.Color v1, Windows.UI.Color v2)
        {
            return v1.A == v2.A && v1.R == v2.R && v1.G == v2.G && v1.B == v2.B;
        }

        public static bool IsOpaque(Windows.UI.Color value)
        {
            return value.A == byte.MaxValue;
        }

        public static bool IsTransparent(Windows.UI.Color value)
        {
            return value.A == byte.MinValue;
        }

        public static Windows.UI.Color FromRgb(int v)
        {
            // Uses the low 24 bits as 0xRRGGBB and forces alpha to 255; 0x00FF8000 gives R=255,
            // G=128, B=0.
            return Windows.UI.Color.FromArgb(byte.MaxValue, (byte)(v >> 16 & byte.MaxValue), (byte)(v >> 8 & byte.MaxValue), (byte)(v & byte.MaxValue));            
        }

        public static Windows.UI.Color FromArgb(int v)
        {
            // Bits 24-31 become alpha, so 0x80FF0000 yields red at alpha 128.
            return Windows.UI.Color.FromArgb((byte)(v >> 24 & byte.MaxValue), (byte)(v >> 16 & byte.MaxValue), (byte)(v >> 8 & byte.MaxValue), (byte)(v & byte.MaxValue));
        }

        public static Windows.UI.Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return Windows.UI.Color.FromArgb(a, r, g, b);
        }

        public static void FromArgb(int v, out byte a, out byte r, out byte g, out byte b)
        {
            a = (byte)(v >> 24 & byte.MaxValue);
            r = (byte)(v >> 16 & byte.MaxValue);
            g = (byte)(v >> 8 & byte.MaxValue);
            b = (byte)(v & byte.MaxValue);
        }
        
        public static Windows.UI.Color FromRgb(byte r, byte g, byte b)
        {
            return Windows.UI.Color.FromArgb(byte.MaxValue, r, g, b);
        }

        public static bool TryGetColorByName(string name, out Windows.UI.Color v)
        {
            // The dictionary uses the default string comparer, so names match case-sensitively as
            // the property names are spelled ("Red", not "red").
            return s_Colors.TryGetValue(name, out v);
        }

        /// <summary>
        /// Gets the 32-bit ARGB value of this <see cref="Color"/> structure.
        /// </summary>
        /// <param name="c">The <see cref="Color"/>.</param>
        /// <returns>The 32-bit ARGB value of this <see cref="Color"/> structure.</returns>
        public static int ToArgb(this Color c)
        {
            // Packs the color as AARRGGBB; any alpha above 127 sets the sign bit, so opaque colors
            // give negative values, and opaque white gives -1.
            return c.A << 24 | c.R << 16 | c.G << 8 | c.B;
        }

        /// <summary>
        /// Gets the 32-bit ARGB value, specifying the alpha, red, green,
        /// and blue components.
        /// </summary>
        /// <param name="a">The alpha component.</param>
        /// <param name="r">The red component.</param>
        /// <param name="g">The green component.</param>
        /// <param name="b">The blue component.</param>
        /// <returns>The 32-bit ARGB value of this <see cref="Color"/> structure.</returns>
        public static int ToArgb(byte a, byte r, byte g, byte b)
        {
            return (a << 24 | r << 16 | g << 8 | b);
        }

        /// <summary>
        /// RGB の OLE カラーコードを <see cref="Color"/> カラー値に変換します。
        /// </summary>
        /// <param name="v">OLE カラーコード。</param>
        /// <returns>カラー値。</returns>
        public static Windows.UI.Color FromOle(int v)
        {
            // Red is in the low byte: 0x0000FF is red and 0xFF0000 is blue; bits 24-31 are ignored
            // and alpha is 255.
            return FromRgb((byte)(v & byte.MaxValue), (byte)(v >> 8 & byte.MaxValue), (byte)(v >> 16 & byte.MaxValue));
        }

        /// <summary>
        /// ARGB の OLE カラーコードを <see cref="Color"/> カラー値に変換します。
        /// </summary>
        /// <param name="v">OLE カラーコード。</param>
        /// <returns>カラー値。</returns>
        public static Windows.UI.Color FromOleAlpha(int v)
        {
            // Uses the same channel order as FromOle, but bits 24-31 supply alpha.
            return FromArgb((byte)(v >> 24 & byte.MaxValue), (byte)(v & byte.MaxValue), (byte)(v >> 8 & byte.MaxValue), (byte)(v >> 16 & byte.MaxValue));
        }

        /// <summary>
        /// <see cref="Color"/> から OLE カラーコードを取得します。
        /// </summary>
        /// <param name="v">カラー。</param>
        /// <returns>OLE カラーコード（アルファ値は参照されません）。</returns>
        public static int ToOle(Windows.UI.Color v)
        {
            // Inverse of FromOle, giving 0x00BBGGRR.
            return (v.B << 16 | v.G << 8 | v.R);
        }

        /// <summary>
        /// 内部の実装に使用される BGR の色値を算出します。
        /// </summary>
        /// <param name="r">赤。</param>
        /// <param name="g">緑。</param>
        /// <param name="b">青。</param>
        /// <returns>BGR 色値。</returns>
        public static int ToOle(byte r, byte g, byte b)
        {
            return (b << 16 | g << 8 | r);
        }

        #region "ColorByName"
        /// <summary>
        /// 色名から色値を引くテーブルです。
        /// </summary>
        private static Dictionary<string, Windows.UI.Color> s_Colors = typeof(Windows.UI.Colors).GetRuntimeProperties().Select(c => new { Name = c.Name, Color = (Windows.UI.Color)c.GetValue(null) }).ToDictionary(x => x.Name, x => x.Color);
        #endregion
    }
}
