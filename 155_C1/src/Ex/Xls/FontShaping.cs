// In no part (271's font subsetter calls it too): whether a text runs right to left, as the report's XLS and RTF
// label filters (155's TalleRen/XlsFilter.cs, RtfLabelFilter.cs) ask before they place or write a field's text.
// Written from those callers: a text runs right to left when it holds a letter of a right-to-left script (Hebrew,
// Arabic, Syriac, Thaana, N'Ko and their presentation forms). Compiled only with -p:TryCore=1.
namespace C1.Util
{
    internal static class FontShaping
    {
        /// <summary>Whether <paramref name="text"/> holds a character of a right-to-left script.</summary>
        internal static bool IsRightToLeft(string text)
        {
            if (string.IsNullOrEmpty(text))
                return false;
            foreach (char c in text)
            {
                if ((c >= '\u0590' && c <= '\u07FF') ||   // Hebrew, Arabic, Syriac, Arabic Supplement, Thaana, N'Ko
                    (c >= '\u08A0' && c <= '\u08FF') ||   // Arabic Extended-A
                    (c >= '\uFB1D' && c <= '\uFDFF') ||   // Hebrew and Arabic presentation forms A
                    (c >= '\uFE70' && c <= '\uFEFF'))     // Arabic presentation forms B
                    return true;
            }
            return false;
        }
    }
}
