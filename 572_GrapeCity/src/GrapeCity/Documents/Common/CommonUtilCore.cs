// The helpers of GrapeCity.Documents.Common.Util that the text map and the content map call (rotating a
// point into a layer's axes, the overlap of two spans, finding a text's instances and the text around a hit),
// written from those callers (Recognition/Core/Layer.cs, Recognition/Core/ContentMap.cs, Recognition/TextMap/Map.cs).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace GrapeCity.Documents.Common
{
    internal static partial class Util
    {
        /// <summary>The point (x, y) rotated by the angle whose cosine and sine are given.</summary>
        public static PointF RotatePoint(float x, float y, float cos, float sin)
            => new PointF(x * cos - y * sin, x * sin + y * cos);

        /// <summary>
        /// How much two spans [a1, a2] and [b1, b2] overlap, as a part of the shorter one (0 when apart, 1 when
        /// the shorter lies inside the longer).
        /// </summary>
        public static float GetIntersectionRatio(float a1, float a2, float b1, float b2)
        {
            if (a1 > a2) Swap(ref a1, ref a2);
            if (b1 > b2) Swap(ref b1, ref b2);
            float overlap = Math.Min(a2, b2) - Math.Max(a1, b1);
            if (overlap <= 0)
                return 0;
            float shorter = Math.Min(a2 - a1, b2 - b1);
            return shorter <= 0 ? 1 : overlap / shorter;
        }

        /// <summary>
        /// The start indices of <paramref name="find"/> in text[start, start + length), at most maxCount of them,
        /// searched forward or backward; a whole-word match has no letter or digit on either side.
        /// </summary>
        public static List<int> FindTextInstances(string find, string text, int start, int length, int maxCount, bool forward, bool matchCase, bool wholeWord)
        {
            var res = new List<int>();
            if (string.IsNullOrEmpty(find) || string.IsNullOrEmpty(text) || maxCount <= 0)
                return res;
            int end = Math.Min(text.Length, start + length);
            var cmp = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            if (forward)
            {
                int i = start;
                while (i <= end - find.Length && res.Count < maxCount)
                {
                    int k = text.IndexOf(find, i, end - i, cmp);
                    if (k < 0)
                        break;
                    if (!wholeWord || IsWholeWord(text, k, find.Length))
                        res.Add(k);
                    i = k + 1;
                }
            }
            else
            {
                for (int k = end - find.Length; k >= start && res.Count < maxCount; k--)
                    if (string.Compare(text, k, find, 0, find.Length, cmp) == 0 && (!wholeWord || IsWholeWord(text, k, find.Length)))
                        res.Add(k);
            }
            return res;
        }

        private static bool IsWholeWord(string text, int index, int length)
        {
            bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_';
            return (index == 0 || !IsWordChar(text[index - 1]))
                && (index + length >= text.Length || !IsWordChar(text[index + length]));
        }

        /// <summary>
        /// The text around a hit at text[start, start + length): the hit with up to c_NearTextChars characters on
        /// each side, cut at line breaks; <paramref name="posInNearText"/> is the hit's index in it.
        /// </summary>
        public static void GetNearText(string text, int start, int length, out string nearText, out int posInNearText)
        {
            const int c_NearTextChars = 20;
            int from = start, to = Math.Min(text.Length, start + length);
            while (from > 0 && start - from < c_NearTextChars && text[from - 1] != '\n' && text[from - 1] != '\r')
                from--;
            while (to < text.Length && to - (start + length) < c_NearTextChars && text[to] != '\n' && text[to] != '\r')
                to++;
            nearText = text.Substring(from, to - from);
            posInNearText = start - from;
        }
    }
}
