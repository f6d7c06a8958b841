/*
 * Converts a character index in a text, or in a file's contents, to zero-based line and column
 * numbers. CachedAbsPosConverter records each line's start and length once, then binary-searches
 * per lookup. AbsPosConverter rescans from the start on every call. Both return (-1, -1, -1) for
 * an index outside the text. Lines break after '\n' only, so a '\r' counts as a column character.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace C1.MellaTro
{
    internal struct LineColPosition
    {
        public readonly int Line;
        public readonly int Column;
        public readonly int Index;

        public LineColPosition(int index, int line, int column)
        {
            Index = index;
            Line = line;
            Column = column;
        }
    }

    internal class CachedAbsPosConverter
    {
        private struct LineInfo
        {
            public int StartAt;
            public int Length;

            public LineInfo(int startAt, int length)
            {
                this.StartAt = startAt;
                this.Length = length;
            }
        }

        private class ByStartAtComparer : IComparer<LineInfo>
        {
            int IComparer<LineInfo>.Compare(LineInfo a, LineInfo b)
            {
                // Start offsets are never negative, so the subtraction cannot overflow.
                return a.StartAt - b.StartAt;
            }
        }

        private static readonly ByStartAtComparer comparer = new ByStartAtComparer();

        private string _text;
        private int _textLen;
        /// <summary>
        /// Entries are appended in text order, so the list stays sorted by StartAt, as BinarySearch
        /// in Convert requires.
        /// </summary>
        private List<LineInfo> _positions = new List<LineInfo>(32);

        public CachedAbsPosConverter(string content, bool isFilePath)
        {
            _text = isFilePath ? File.ReadAllText(content) : content;
            _textLen = _text.Length;

            CachePositions();
        }

        public LineColPosition Convert(int charIdx)
        {
            if (charIdx >= 0 && charIdx < _textLen)
            {
                int line = _positions.BinarySearch(new LineInfo(charIdx, 0), comparer);
                if (line < 0)
                    line = ~line - 1;
                return new LineColPosition(charIdx, line, charIdx - _positions[line].StartAt);
            }
            return new LineColPosition(-1, -1, -1);
        }

        private void CachePositions()
        {
            int colIdx = 0;
            int lnIdx = 0;

            for (int i = 0; i < _textLen; i++ )
            {
                ++colIdx;
                if (_text[i] == '\n')
                {
                    // Length counts the newline itself.
                    _positions.Add(new LineInfo(lnIdx, colIdx));
                    colIdx = 0;
                    lnIdx = i + 1;
                }
            }
            // Trailing text without a final newline still gets an entry. Empty text records
            // nothing, which is safe because Convert rejects every index then.
            if (lnIdx != _textLen)
                _positions.Add(new LineInfo(lnIdx, colIdx));
        }
    }

    internal class AbsPosConverter
    {
        private string _text;

        public AbsPosConverter(string content, bool isFilePath)
        {
            _text = isFilePath ? File.ReadAllText(content) : content;
        }

        public LineColPosition Convert(int charIndex)
        {
            if (charIndex < 0 || charIndex >= _text.Length)
                return new LineColPosition(-1, -1, -1);

            int lineNm = 0, colNm = 0;

            // Only characters before charIndex are counted, so the column is 0 right after a
            // newline.
            for (int i = 0; i < _text.Length && i < charIndex; i++)
            {
                if (_text[i] == '\n')
                {
                    colNm = 0;
                    lineNm++;
                }
                else
                {
                    colNm++;
                }
            }

            return new LineColPosition(charIndex, lineNm, colNm);
        }
    }
    
}
