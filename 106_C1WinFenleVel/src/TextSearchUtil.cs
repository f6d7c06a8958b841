/*
 * Finds positions of a substring in text, searching forward or backward from a start index over a
 * bounded span. The search can ignore case and can keep only matches not flanked by letters or
 * digits. The indices are returned in search order.
 */
using System.Collections.Generic;

namespace C1.Win.FenleVel
{
    class TextSearchUtil
    {
        /// <summary>
        /// A length of int.MaxValue searches to the end, or the start, of the text. maxCount caps
        /// match attempts, not results, so matches rejected by the whole-word test still use up the
        /// count.
        /// </summary>
        public static int[] FindTextInstances(string what, string where, int fromIdx, int length, int maxCount, bool forward, bool matchCase, bool word)
        {
            List<int> idxs = new List<int>();
            if (!matchCase)
            {
                what = what.ToLower();
                where = where.ToLower();
            }
            if (length == int.MaxValue)
            {
                length = where.Length;
            }
            if (forward)
            {
                // With a text of 20 characters, fromIdx 5 and length 10, stopIdx is 15, and each
                // IndexOf call covers only the characters left before index 15.
                int stopIdx = System.Math.Min(where.Length, fromIdx + length);
                int idx = fromIdx;
                for (int i = 0; i < maxCount; i++)
                {
                    idx = where.IndexOf(what, idx, stopIdx - idx);
                    if (idx < 0)
                        break;
                    if (!word || IsWholeWord(what, where, idx))
                        idxs.Add(idx);
                    // Continues past the end of the match, so forward matches do not overlap.
                    idx = idx + what.Length;
                }
            }
            else
            {
                // With fromIdx 9 and length 5, stopIdx is 4, so LastIndexOf covers indices 9 down
                // to 5; -1 lets the span reach index 0.
                int stopIdx = System.Math.Max(-1, fromIdx - length);
                for (int idx = fromIdx, i = 0; (i < maxCount) && (idx >= 0); i++)
                {
                    idx = where.LastIndexOf(what, idx, idx - stopIdx);
                    if (idx < 0)
                        break;
                    if (!word || IsWholeWord(what, where, idx))
                        idxs.Add(idx);
                    idx = idx - 1;
                }
            }

            return idxs.ToArray();
        }

        /// <summary>
        /// Text edges count as boundaries. For "cat" at index 3 of "concat", the 'n' before it is a
        /// letter, so it returns false.
        /// </summary>
        public static bool IsWholeWord(string word, string text, int idx)
        {
            if (idx > 0 && char.IsLetterOrDigit(text, idx - 1))
                return false;
            if (idx + word.Length < text.Length && char.IsLetterOrDigit(text, idx + word.Length))
                return false;
            return true;
        }
    }
}
