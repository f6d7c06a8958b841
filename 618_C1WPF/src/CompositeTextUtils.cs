/*
 * Works out, in text elements rather than chars, where an edit changed a string and how many
 * elements it removed and inserted. GetTextChange takes two symbol lists, like those
 * ConvertToSymbolList builds, plus the caret position. It measures the common prefix and then the
 * common suffix, and uses the caret only when the two overlap.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text;

namespace C1.WPF
{
    internal static class CompositeTextUtils
    {
        #region Calculate text differences
        // NOTE: These algorithms do not use any recursion.
        /// <summary>
        /// Returns offset, removed length and inserted length
        /// </summary>
        /// <param name="oldTextArr"></param>
        /// <param name="newTextArr"></param>
        /// <param name="cursorPosition"></param>
        /// <returns>Offset, removed length and inserted length.</returns>
        public static TextChangeInfo GetTextChange(IList<string> oldTextArr, IList<string> newTextArr, int cursorPosition)
        {
            TextChangeInfo result = new TextChangeInfo();

            int oldTextLength = oldTextArr.Count;
            int newTextLength = newTextArr.Count;

            int changedIndex;
            // Starts at the shorter length, so if no mismatch is found the prefix covers the whole
            // shorter list.
            int identicalFirstIndex = Math.Min(oldTextLength, newTextLength);
            int identicalLastIndex = 0;

            // First, find the first consecutive identical string 
            for (int i = 0; i < identicalFirstIndex; i++)
            {
                if (oldTextArr[i] != newTextArr[i])
                {
                    identicalFirstIndex = i;
                    break;
                }
            }

            // Equal lists return Offset, AddedLength and RemovedLength all zero.
            if ((identicalFirstIndex == oldTextLength) && (oldTextLength == newTextLength))
                return result;

            // Now, find the last consecutive matches (a "backwards diff").
            // Avoid double-checking the common prefix
            if (identicalFirstIndex < oldTextLength)
            {
                // Counts matching elements from both ends. It is skipped when the old list is
                // wholly a prefix of the new one, which leaves the suffix at zero.
                for (int oldIndex = oldTextLength - 1, newIndex = newTextLength - 1;
                    oldIndex >= 0 && newIndex >= 0;
                    oldIndex--, newIndex--)
                {
                    if (oldTextArr[oldIndex] == newTextArr[newIndex])
                        identicalLastIndex++;
                    else
                        break;
                }
            }

            bool hasRollback = false;
            changedIndex = identicalLastIndex;

            if (oldTextLength <= newTextLength)
            {
                // Pre-check the situation and make sure we don't double-check common suffix. (Prevent index out of range)
                if (identicalFirstIndex + identicalLastIndex > oldTextLength)
                {
                    // Prefix and suffix overlap when repeated elements make the change ambiguous.
                    // For old [a,a] and new [a,b,a,a], the prefix is 1 and the suffix 2, clamped
                    // here to 1, which gives one insert of length 2 at offset 1.
                    hasRollback = true;
                    identicalLastIndex = oldTextLength - identicalFirstIndex;
                }

                int lengthOffset = newTextLength - oldTextLength;
                int removedLength = oldTextLength - identicalFirstIndex - identicalLastIndex;

                result.Offset = identicalFirstIndex;
                // The inserted count is the removed count plus the growth. Replacing the middle of
                // [a,b,c] with x,y gives removed 1, added 2.
                result.AddedLength = lengthOffset + removedLength;
                result.RemovedLength = removedLength;
            }
            else
            {
                // Pre-check the situation and make sure we don't double-check common suffix. (Prevent index out of range)
                if (identicalFirstIndex + identicalLastIndex > newTextLength)
                {
                    hasRollback = true;
                    identicalLastIndex = newTextLength - identicalFirstIndex;
                }

                int lengthOffset = oldTextLength - newTextLength;
                int addLength = oldTextLength - identicalFirstIndex - identicalLastIndex;

                result.Offset = identicalFirstIndex;
                // For a shrinking text, the inserted count is the removed count minus the shrink.
                // Old [a,b,c] and new [a,c] give offset 1, removed 1, added 0.
                result.AddedLength = addLength - lengthOffset;
                result.RemovedLength = addLength;
            }

            if (hasRollback)
            {
                // In the ambiguous case the change is placed to end at the caret. With the example
                // above and the caret at 2, Offset becomes 0. A negative start keeps the prefix
                // offset.
                int newStart = cursorPosition - result.AddedLength;
                if (newStart >= 0)
                    result.Offset = newStart;
            }

            return result;
        }
        #endregion

        public static IList<string> ConvertToSymbolList(string str)
        {
            bool isNullOrEmpty = string.IsNullOrEmpty(str);
            var result = new List<string>(isNullOrEmpty ? 0 : str.Length);
            if (isNullOrEmpty) return result;

            // Each text element, such as a surrogate pair or a letter with combining marks,
            // becomes one entry, so the list can be shorter than str.Length.
            var textElementEnumerator = StringInfo.GetTextElementEnumerator(str);
            while (textElementEnumerator.MoveNext())
                result.Add(textElementEnumerator.GetTextElement());
            return result;
        }

        public static string ConvertSymbolListToString(IList<string> symbols)
        {
            var builder = new StringBuilder(symbols.Count);
            foreach (string s in symbols)
                builder.Append(s);

            return builder.ToString();
        }
    }

    /// <summary>
    /// Describes one edit counted in list elements.
    /// </summary>
    internal class TextChangeInfo
    {
        #region Public Properties
        public int Offset { get; set; }
        public int AddedLength { get; set; }
        public int RemovedLength { get; set; }
        #endregion
    }
}
