/*
 * A text line is a list of character records that each point at a slice of the shared Text string.
 * Subclasses supply the geometry: coordinates, hit testing, combining and breaking. This base
 * turns record ranges into text and text offsets back into record indexes. FindText uses that
 * mapping to get bounds for each match before invoking the callback. ReorderRTL reorders
 * right-to-left runs, then rewrites Text and every Index so the records are contiguous from zero
 * again.
 */
using GrapeCity.Documents.Common;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

namespace GrapeCity.Documents.Pdf.TextMap
{
    internal abstract class TextLine<T> : List<T>, ITextLineInt, ITextLine, IReadOnlyList<ITextChar> where T : TextCharBase
    {
        public String Text;

        public abstract bool Combine(ITextLine tl);

        public abstract Quadrilateral GetCoords(int startIndex, int length);

        public abstract Quadrilateral GetCoords();

        public abstract void GetCharAt(PointF pt, out int charIndex, out bool isTraling, out Quadrilateral bounds);

        public abstract bool HitTest(int blockIndex, PointF pt, ref TextMap.FindNearestTextLineInfo fntbi);

        public abstract int Break(TextMap tm, int lineIndex);

        public void SetText(String value)
        {
            Text = value;
        }

        public string GetText(int startIndex, int length)
        {
            int index = this[startIndex].Index;
            int len = this[startIndex].Length;
            // A length of -1 means through the last record. With lengths 1, 2, 1 starting at 0, 1,
            // 3, GetText(1, 2) starts at index 1 and sums 2 + 1, returning Text.Substring(1, 3).
            int end = length == -1 ? Count - 1 : startIndex + length - 1;
            for (int i = startIndex + 1; i <= end; i++)
            {
                len += this[i].Length;
            }
            return Text.Substring(index, len);
        }

        public int GetCharIndexByTextIndex(int textIndex)
        {
            int count = this.Count;
            // Offsets are summed from zero rather than read from Index, so this matches Text only
            // while records are contiguous from its start. An offset inside a record maps to the
            // following record: with lengths 1, 2, 1, offset 2 returns 2, and offset 4 returns -1.
            int pos = 0;
            for (int i = 0; i < count; i++)
            {
                if (textIndex <= pos) return i;
                pos += this[i].Length;
            }
            return -1;
        }

        public void FindText(int lineIndex, FindTextParams tp, FindTextCallback callback)
        {
            var instances = Common.Util.FindTextInstances(tp.Text, Text, 0, Text.Length, int.MaxValue, true, tp.MatchCase, tp.WholeWord);
            if (instances == null || instances.Count <= 0)
            {
                return;
            }

            for (int i = 0; i < instances.Count; i++)
            {
                int textIndex = instances[i];

                int startCharIndex = GetCharIndexByTextIndex(textIndex);
                int endCharIndex = GetCharIndexByTextIndex(textIndex + tp.Text.Length);
                // The end offset is one past the match, so the record found there minus one is the
                // last record touched; -1 means the match runs to the line's end, giving Count -
                // 1.
                endCharIndex = (endCharIndex == -1 ? Count : endCharIndex) - 1;

                var bounds = GetCoords(startCharIndex, endCharIndex - startCharIndex + 1);

                int nearTextIndex;
                string nearText;

                Common.Util.GetNearText(Text, textIndex, tp.Text.Length, out nearText, out nearTextIndex);

                var foundPosition = new FoundPosition(nearText, nearTextIndex,
                    new TextLineFragment()
                    {
                        LineIndex = lineIndex,
                        StartIndex = startCharIndex,
                        Length = endCharIndex - startCharIndex + 1
                    }, bounds);

                callback(foundPosition);
            }
        }

        private static bool IsArabicChar(char ch)
        {
            // Code points 0x0600–0x06FF, 0xFB50–0xFDFF and 0xFE70–0xFEFE: the Arabic block and its
            // presentation forms.
            if ((ch >= 1536 && ch <= 1791) || (ch >= 64336 && ch <= 65023) ||
                          (ch >= 65136 && ch <= 65278))
            {
                return true;
            }
            return false;
        }

        private static bool IsRightToLeft(char ch)
        {
            // Hebrew block 0x0590–0x05FF.
            if ((ch >= 1424) && (ch <= 1535))
            {
                return true;
            }
            if (IsArabicChar(ch))
            {
                return true;
            }
            return false;
        }

        private bool IsRightToLeft(int index)
        {
            T c = this[index];
            // A record counts as right-to-left if any one character of its slice is right-to-left.
            for (int i = 0; i < c.Length; i++)
            {
                if (IsRightToLeft(Text[c.Index + i]))
                {
                    return true;
                }
            }
            return false;
        }

        public void ReorderRTL()
        {
            var count = Count;
            int i = 0;

            // A line with no right-to-left record is returned untouched, including its Text and
            // Index values.
            for (; i < count; i++)
            {
                if (IsRightToLeft(i))
                {
                    break;
                }
            }
            if (i >= count)
            { // no right-to-left text found in this line
                return;
            }

            while (i < count)
            {
                // collect 'right to left' char rects
                int start = i;
                for (; i < count; i++)
                {
                    if (!IsRightToLeft(i))
                    {
                        break;
                    }
                }
                int countRTL = i - start;
                // Each maximal run of right-to-left records is reversed in place, while
                // left-to-right records keep their order; for records A B C d, where A to C are
                // right-to-left, the list becomes C B A d.
                if (countRTL > 1)
                {
                    // reverse char rects
                    for (int a = start, b = i - 1; a < b; a++, b--)
                    {
                        T c = this[a];
                        this[a] = this[b];
                        this[b] = c;
                    }
                }

                // skip the 'left to right' char rects
                while (i < count)
                {
                    if (i >= Count || IsRightToLeft(i))
                    {
                        break;
                    }
                    i++;
                }
            }

            // recalc Text
            var sb = new StringBuilder(Text.Length);
            // Text is rebuilt from the old Index values in the new record order, so this step must
            // run before the indexes are renumbered below.
            for (i = 0; i < Count; i++)
            {
                sb.Append(Text.Substring(this[i].Index, this[i].Length));
            }
            Text = sb.ToString();

            // 	recalc indicies
            int curIndex = 0;
            // Renumbering makes the records contiguous from zero again, matching the rebuilt Text
            // and the offset sums in GetCharIndexByTextIndex.
            for (i = 0; i < Count; i++)
            {
                this[i].Index = curIndex;
                curIndex += this[i].Length;
            }
        }

        ITextChar IReadOnlyList<ITextChar>.this[int index]
        {
            get { return this[index]; }
        }

        IEnumerator<ITextChar> IEnumerable<ITextChar>.GetEnumerator()
        {
            return ((IEnumerable<T>)this).GetEnumerator();
        }

        string ITextLine.Text
        {
            get { return Text; }
        }

        void ITextLineInt.Add(TextCharBase c)
        {
            // The cast throws InvalidCastException when the record is not of this line's character
            // type.
            Add((T)c);
        }
    }
}
