using System;
using System.Collections.Generic;
using System.Linq;
using C1.UWP.Core;
using Windows.System;

namespace C1.UWP.Input
{
    /// <summary>
    /// Helpers that work on lists of text elements, so a surrogate pair or a combining sequence
    /// counts as one symbol.
    /// </summary>
    internal static class CompositeTextUtils
    {
        /// <summary>
        /// Compares 2 list instances that represent text and looks for differences.
        /// </summary>
        public static TextChangeInfo GetTextChange(IList<string> oldTextArr, IList<string> newTextArr, int cursorPosition)
        {
            // offset - from the start of string, when the textes differ
            // removed - the amount of characters removed, <= 0
            // added - the amount of characters added, >= 0

            TextChangeInfo result = new TextChangeInfo();

            // Both lists must be non-null; an empty list is allowed and gives a count of 0.
            int oldTextArrLen = oldTextArr.Count;
            int newTextArrLen = newTextArr.Count;

            // smaller length
            int counter = Math.Min(oldTextArrLen, newTextArrLen);

            // loop until somehow lists differ
            int offset = counter;
            // Offset is the first index where the lists differ; if one list is a prefix of the
            // other, it stays at the shorter length.
            for (int i = 0; i < counter; i++)
            {
                var oldSymbol = oldTextArr[i];
                var newSymbol = newTextArr[i];

                if (oldSymbol != newSymbol)
                {
                    offset = i;
                    break;
                }
            }

            // accurately detect selection scenario when offset is equal to amount of symbols
            if (offset == oldTextArrLen && oldTextArrLen == newTextArrLen)
            {
                // return after loop and actually means that no changes were detected
                return result;
            }

            // find out removed symbols
            // this block is executed ONLY IF some differences were detected in loop

            int rightShiftCount = 0;
            // Counts the matching suffix, but only when the difference begins inside the old text;
            // a pure append skips this step.
            if (offset < oldTextArrLen)
            {
                // loop until somehow lists differ from right pointer
                int oldIndex = oldTextArrLen - 1;
                int newIndex = newTextArrLen - 1;

                while (oldIndex >= 0 && newIndex >= 0)
                {
                    if (oldTextArr[oldIndex] != newTextArr[newIndex])
                    {
                        break;
                    }
                    else
                    {
                        rightShiftCount++;
                    }

                    oldIndex--;
                    newIndex--;
                }
            }

            // offset is to high
            bool isSelectionDetected = false;

            if (oldTextArrLen <= newTextArrLen)
            {
                // When the common prefix and suffix overlap, the suffix is cut down to what
                // remains after the offset: "aa" to "aaa" gives offset 2, suffix 2, and then
                // suffix 0.
                if (offset + rightShiftCount > oldTextArrLen)
                {
                    isSelectionDetected = true;
                    rightShiftCount = oldTextArrLen - offset;
                }

                int addedHeadInsertCount = newTextArrLen - oldTextArrLen;
                // "abc" to "axyc": offset 1, suffix 1, one symbol removed and 1 + 1 = 2 added.
                int removedSelectionCount = oldTextArrLen - offset - rightShiftCount;

                result.Offset = offset;
                result.AddedLength = addedHeadInsertCount + removedSelectionCount;
                result.RemovedLength = removedSelectionCount;

            }
            else
            {
                // Offset plus suffix may not go past the new length; when it does, the suffix is
                // trimmed so the removed count stays non-negative.
                if (offset + rightShiftCount > newTextArrLen)
                {
                    isSelectionDetected = true;
                    rightShiftCount = newTextArrLen - offset;
                }

                int removedHeadInsertCount = oldTextArrLen - newTextArrLen;
                int removedSelectionCount = oldTextArrLen - offset - rightShiftCount;

                result.Offset = offset;
                // "abcd" to "ad": offset 1, suffix 1, 2 removed and 2 - 2 = 0 added.
                result.AddedLength = removedSelectionCount - removedHeadInsertCount;
                result.RemovedLength = removedSelectionCount;
            }

            // If the prefix and suffix overlapped, the change position is unclear, so it is placed
            // just before the cursor, but only when that index is non-negative.
            if (isSelectionDetected)
            {
                // possibly full selection and input by start pointer like VK_RIGHT
                int actualStartPosition = cursorPosition - result.AddedLength;

                if (actualStartPosition >= 0)
                {
                    result.Offset = actualStartPosition;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns an empty list for null or empty input; otherwise it returns one entry per text
        /// element.
        /// </summary>
        public static IList<string> ConvertToSymbolList(string str)
        {
            // validate
            var isNullOrEmpty = string.IsNullOrEmpty(str);

            // initialize list
            var result = new List<string>(isNullOrEmpty ? 0 : str.Length);

            if (isNullOrEmpty)
            {
                return result;
            }

            // add symbols with extension support
            System.Globalization.TextElementEnumerator enumerator = System.Globalization.StringInfo.GetTextElementEnumerator(str);
            while (enumerator.MoveNext())
            {
                result.Add(enumerator.GetTextElement());
            }

            return result;
        }

        public static string ConvertSymbolListToString(IList<string> symbols)
        {
            // The capacity is only a hint; the symbols may hold more characters than there are
            // entries.
            var sb = new System.Text.StringBuilder(symbols.Count);
            foreach (var symbol in symbols)
            {
                sb.Append(symbol);
            }

            return sb.ToString();
        }
    }

    /// <summary>
    /// Describes a single edit: at Offset, RemovedLength symbols were replaced by AddedLength
    /// symbols.
    /// </summary>
    internal class TextChangeInfo
    {
        public int Offset { get; set; }
        public int AddedLength { get; set; }
        public int RemovedLength { get; set; }
    }
}
