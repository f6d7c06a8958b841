// C1.Util.FontShaping, in no part: the text direction test that 155's RTF label filter (and its XLS filter, and
// 271's FontSubSet) call, written from those callers: whether a text is written right to left.
namespace C1.Util
{
    internal static class FontShaping
    {
        /// <summary>Whether <paramref name="text"/> holds a right-to-left letter (Hebrew, Arabic, Syriac, Thaana,
        /// N'Ko and the Hebrew and Arabic presentation forms) before any left-to-right one; false for null, empty or
        /// neutral text (digits, spaces, punctuation).</summary>
        public static bool IsRightToLeft(string text)
        {
            if (string.IsNullOrEmpty(text))
                return false;
            foreach (char c in text)
            {
                if (IsRtlChar(c))
                    return true;
                if (char.IsLetter(c))
                    return false;
            }
            return false;
        }

        static bool IsRtlChar(char c)
        {
            return (c >= '\u0590' && c <= '\u08FF')
                || (c >= '\uFB1D' && c <= '\uFDFF')
                || (c >= '\uFE70' && c <= '\uFEFF');
        }
    }
}
