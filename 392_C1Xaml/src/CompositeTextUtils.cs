using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

#if UWP
namespace C1.Xaml
#else
namespace C1.WPF
#endif
{
    internal static class CompositeTextUtils
    {
        public static TextChangeInfo GetTextChange(IList<string> oldTextArr, IList<string> newTextArr, int cursorPosition)
        {
            var ret = new TextChangeInfo();

            int oldCount = oldTextArr.Count;
            int newCount = newTextArr.Count;

            int minCount = Math.Min(oldCount, newCount);
            int diffIndex = minCount;

            for (int i = 0; i < minCount; i++)
            {
                if (oldTextArr[i] != newTextArr[i])
                {
                    diffIndex = i;
                    break;
                }
            }

            // Really no change in the text value
            if (diffIndex == oldCount && oldCount == newCount)
                return ret;

            int rearDiffCount = 0;

            if (diffIndex < oldCount)
            {
                for (int rearOld = oldCount - 1, rearNew = newCount - 1;
                    rearOld >= 0 && rearNew >= 0;
                    rearOld--, rearNew--)
                {
                    if (oldTextArr[rearOld] != newTextArr[rearNew])
                        break;

                    rearDiffCount++;
                }
            }

            bool isFixOffset = false;

            if (oldCount >= newCount)
            {
                // Error tracking offset, must be fixed
                if (diffIndex + rearDiffCount > newCount)
                {
                    isFixOffset = true;
                    rearDiffCount = newCount - diffIndex;
                }

                int addLen = newCount - oldCount;
                var unCompDiff = oldCount - diffIndex - rearDiffCount;

                ret.Offset = diffIndex;
                ret.AddedLength = addLen + unCompDiff;
                ret.RemovedLength = unCompDiff;
            }
            else
            {
                // Error tracking offset, must be fixed
                if (diffIndex + rearDiffCount > oldCount)
                {
                    isFixOffset = true;
                    rearDiffCount = oldCount - diffIndex;
                }

                int removeLen = oldCount - newCount;
                var unCompDiff = oldCount - diffIndex - rearDiffCount;

                ret.Offset = diffIndex;
                ret.AddedLength = unCompDiff - removeLen;
                ret.RemovedLength = unCompDiff;
            }

            // When replacing a character in the middle will cause this situation
            if (isFixOffset)
            {
                // Optimize tracking offset
                var cursorPos = cursorPosition - ret.AddedLength;
                if (cursorPos >= 0)
                    ret.Offset = cursorPos;
            }

            return ret;
        }

        public static IList<string> ConvertToSymbolList(string str)
        {
            var isNull = String.IsNullOrEmpty(str);
            var ret = new List<string>(isNull ? 0 : str.Length);
            if (isNull)
                return ret;

            var enumerator = StringInfo.GetTextElementEnumerator(str);
            while (enumerator.MoveNext())
            {
                ret.Add(enumerator.GetTextElement());
            }
            return ret;
        }

        public static string ConvertSymbolListToString(IList<string> symbols)
        {
            var builder = new StringBuilder(symbols.Count);
            foreach (var sym in symbols)
            {
                builder.Append(sym);
            }
            return builder.ToString();
        }
    }

    internal class TextChangeInfo
    {
        public int Offset { get; set; }

        public int AddedLength { get; set; }

        public int RemovedLength { get; set; }
    }
}
