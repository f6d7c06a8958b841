/*
 * Maps a zero-based character index to a line and column like AbsPosConverter does, but splits the
 * text into line records once in the constructor and then finds the line with a binary search on
 * start offsets. The lines list must stay sorted by Start, which CachePositions ensures by
 * appending the lines in text order.
 */
namespace C1.MellaTro
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    internal class CachedAbsPosConverter
    {
        private int textLength;
        private string text;
        private List<LineInfo> lines = new List<LineInfo>(0x20);
        private static readonly StartComparer comparer = new StartComparer();

        public CachedAbsPosConverter(string content, bool isFilePath)
        {
            this.text = isFilePath ? File.ReadAllText(content) : content;
            this.textLength = this.text.Length;
            this.CachePositions();
        }

        public TextPosition Convert(int charIdx)
        {
            if ((charIdx >= 0) && (charIdx < this.textLength))
            {
                int index = this.lines.BinarySearch(new LineInfo(charIdx, 0), comparer);
                if (index < 0)
                {
                    index = ~index - 1;
                }
                return new TextPosition(charIdx, index, charIdx - this.lines[index].Start);
            }
            return new TextPosition(-1, -1, -1);
        }

        private void CachePositions()
        {
            // Each line's length includes its '\n'; a final line without one is added after the
            // loop, and text ending in '\n' adds no empty line. Empty text yields no lines, and
            // Convert then returns (-1, -1, -1) for every index.
            int lineLength = 0;
            int lineStart = 0;
            for (int i = 0; i < this.textLength; i++)
            {
                lineLength++;
                if (this.text[i] == '\n')
                {
                    this.lines.Add(new LineInfo(lineStart, lineLength));
                    lineLength = 0;
                    lineStart = i + 1;
                }
            }
            if (lineStart != this.textLength)
            {
                this.lines.Add(new LineInfo(lineStart, lineLength));
            }
        }

        private struct LineInfo
        {
            public int Start;
            public int Length;

            public LineInfo(int startAbsPos, int lineLength)
            {
                this.Start = startAbsPos;
                this.Length = lineLength;
            }
        }

        private class StartComparer : IComparer<CachedAbsPosConverter.LineInfo>
        {
            int IComparer<CachedAbsPosConverter.LineInfo>.Compare(CachedAbsPosConverter.LineInfo x, CachedAbsPosConverter.LineInfo y)
            {
                // Starts are never negative, so the subtraction cannot overflow.
                return (x.Start - y.Start);
            }
        }
    }
}
