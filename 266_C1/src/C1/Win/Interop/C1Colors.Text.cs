// Written from the callers: 443's C1XmlWriter.WriteColor and C1XmlNodeReader.ReadColor (a colour saved in a document's
// XML and read back), 371's Chart3DContourStyles (a comma-separated list of colours), the ShouldSerialize and setter
// checks of 443's Border and 371's chart styles (AreColorsEqual), 443's barcode error text (Red). The other half of
// C1Colors is 065_C1's C1Colors.cs.
using System;
using System.Drawing;
using System.Globalization;

namespace C1.Win.Interop
{
    public static partial class C1Colors
    {
        /// <summary>
        /// Red
        /// </summary>
        public static readonly Color Red = Color.Red;

        /// <summary>
        /// Returns true if the two colors have the same alpha, red, green and blue values, whether or not either is a
        /// named color (Color's own == also compares the names, so Color.Red differs from FromArgb(255, 255, 0, 0)).
        /// </summary>
        public static bool AreColorsEqual(Color v1, Color v2)
        {
            return v1.ToArgb() == v2.ToArgb();
        }

        /// <summary>
        /// Returns the text that <see cref="TryColorFromString"/> reads back: the name of a known color ("Red",
        /// "Transparent", "Control"), "Empty" for Color.Empty, else "#AARRGGBB". The text holds no comma, so a list of
        /// colors can be joined with commas.
        /// </summary>
        public static string ColorToString(Color v)
        {
            if (v.IsEmpty)
                return "Empty";
            if (v.IsKnownColor)
                return v.Name;
            return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", v.A, v.R, v.G, v.B);
        }

        /// <summary>
        /// Reads a color from the text <see cref="ColorToString"/> writes: a color or system color name (any case),
        /// "Empty", "#RRGGBB" (opaque) or "#AARRGGBB", or eight hex digits without the '#'. On failure returns false
        /// and sets <paramref name="c"/> to Color.Empty.
        /// </summary>
        public static bool TryColorFromString(string v, out Color c)
        {
            c = Color.Empty;
            if (string.IsNullOrEmpty(v))
                return false;
            v = v.Trim();
            if (v == "Empty")
                return true;
            if (TryGetColorByName(v, out c))
                return true;
            KnownColor kc;
            if (char.IsLetter(v[0]) && Enum.TryParse(v, true, out kc) && Enum.IsDefined(typeof(KnownColor), kc))
            {
                c = Color.FromKnownColor(kc);
                return true;
            }
            string hex = v[0] == '#' ? v.Substring(1) : v;
            if (hex.Length != 8 && (hex.Length != 6 || v[0] != '#'))
            {
                c = Color.Empty;
                return false;
            }
            uint argb;
            if (!uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out argb))
            {
                c = Color.Empty;
                return false;
            }
            if (hex.Length == 6)
                argb |= 0xFF000000;
            c = Color.FromArgb(unchecked((int)argb));
            return true;
        }
    }
}
