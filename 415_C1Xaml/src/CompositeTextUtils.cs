using System;
using System.Collections.Generic;
using System.Globalization;

#if NETFX_CORE
using Windows.UI.Text;
using System.Text;
#else
using System.Text;
#endif


namespace C1.Xaml
{
    internal static class CompositeTextUtils
    {
        public static TextChangeInfo GetTextChange(IList<string> oldTextArr, IList<string> newTextArr, int cursorPosition)
        {
            TextChangeInfo result = new TextChangeInfo();

            var oldLength = oldTextArr.Count;
            var newLength = newTextArr.Count;

            int i = 0, j = 0;

            int minLength = Math.Min(oldLength, newLength);
            int prefixLength = minLength;
            for (i = 0; i < minLength; ++i)
            {
                if (oldTextArr[i] != newTextArr[i])
                {
                    prefixLength = i;
                    break;
                }
            }
            if (prefixLength == oldLength && oldLength == newLength)
            {
                return result;
            }
            int suffixLength = 0;
            if (prefixLength < oldLength)
            {
                for (i = oldLength - 1, j = newLength - 1; i >= 0 && j >= 0; --i, --j)
                {
                    if (oldTextArr[i] != newTextArr[j])
                    {
                        break;
                    }
                    ++suffixLength;
                }
            }

            bool needsAdjustment = false;
            if (oldLength <= newLength)
            {
                if (prefixLength + suffixLength > oldLength)
                {
                    needsAdjustment = true;
                    suffixLength = oldLength - prefixLength;
                }

                var insertLength = newLength - oldLength;
                var deletedLength = oldLength - prefixLength - suffixLength;

                result.Offset = prefixLength;
                result.AddedLength = insertLength + deletedLength;
                result.RemovedLength = deletedLength;
            }
            else
            {
                if (prefixLength + suffixLength > newLength)
                {
                    needsAdjustment = true;
                    suffixLength = newLength - prefixLength;
                }

                var insertLength = oldLength - newLength;
                var deletedLength = oldLength - prefixLength - suffixLength;

                result.Offset = prefixLength;
                result.AddedLength = deletedLength - insertLength;
                result.RemovedLength = deletedLength;
            }

            if (needsAdjustment)
            {
                // Offset may be negative, so just use an if-statement here to make less code.
                int newoffset = cursorPosition - result.AddedLength;
                if (newoffset >= 0)
                {
                    result.Offset = newoffset;
                }
            }

            return result;
        }

        public static IList<string> ConvertToSymbolList(string str)
        {
            var isEmpty = string.IsNullOrEmpty(str);
            List<string> result = new List<string>(isEmpty ? 0 : str.Length);
            if (isEmpty)
            {
                return result;
            }

            TextElementEnumerator textElementEnumerator = StringInfo.GetTextElementEnumerator(str);
            while (textElementEnumerator.MoveNext())
            {
                result.Add(textElementEnumerator.GetTextElement());
            }

            return result;
        }

        public static string ConvertSymbolListToString(IList<string> symbols)
        {
            StringBuilder builder = new StringBuilder(symbols.Count);
            foreach (var sym in symbols)
            {
                builder.Append(sym);
            }

            return builder.ToString();
        }
    }

    internal class TextChangeInfo
    {
        public int Offset
        {
            get;
            set;
        }

        public int AddedLength
        {
            get;
            set;
        }

        public int RemovedLength
        {
            get;
            set;
        }
    }
}
