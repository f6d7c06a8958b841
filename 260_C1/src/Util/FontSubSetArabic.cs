// Written for this build from its callers (FontSubSet.GetFontDifference and GetAlternativeFont, the PDF writer's PdfFont):
// no part holds it. Only the members these callers use are here.
namespace C1.Util
{
    /// <summary>
    /// Right-to-left (Hebrew and Arabic) text support of the font subsets.
    /// </summary>
    internal static class FontSubSetArabic
    {
        /// <summary>
        /// Gets whether the text holds a right-to-left character: Hebrew, Arabic, Syriac, Thaana, N'Ko and the other
        /// scripts of U+0590..U+08FF, or the Hebrew and Arabic presentation forms (U+FB1D..U+FDFF, U+FE70..U+FEFC).
        /// </summary>
        internal static bool IsRightToLeft(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            foreach (char ch in text)
            {
                if ((ch >= '\u0590' && ch <= '\u08FF') || (ch >= '\uFB1D' && ch <= '\uFDFF') || (ch >= '\uFE70' && ch <= '\uFEFC'))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the characters of a line in the order they are shown: reversed for a right-to-left line, with the
        /// kerning values (one a character, when given) reversed with them.
        /// </summary>
        internal static char[] Shaping(string text, bool rightToLeft, ref int[] kerns)
        {
            char[] chars = text.ToCharArray();
            if (rightToLeft)
            {
                System.Array.Reverse(chars);
                if (kerns != null && kerns.Length == chars.Length)
                {
                    System.Array.Reverse(kerns);
                }
            }
            return chars;
        }
    }
}
