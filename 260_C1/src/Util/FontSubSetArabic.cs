// Written for this build from its callers (FontSubSet.GetFontDifference and GetAlternativeFont): no part holds it. Only
// the member these callers use is here; the Arabic shaping that the PDF writer calls stays out with the writer.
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
    }
}
