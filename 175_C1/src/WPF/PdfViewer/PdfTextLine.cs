/*
 * Groups a run of character objects into one text line and splits it into words as characters
 * arrive. Add appends each character to the line. It uses whitespace, changes between punctuation
 * and non-punctuation, and horizontal gaps to decide whether to close the pending word and start
 * another. FinishLine is then called to flush the pending word and to build Text and the
 * rectangles of the line and its words. After that, the position lookups map a point to an index
 * counted from FirstIndex, or to the word that contains the point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace C1.WPF.PdfViewer
{
    internal class PdfTextline
    {
        public PdfTextline(int firstIndex)
        {
            chars = new List<CharObject>();
            words = new List<PdfWord>();

            FirstIndex = firstIndex;
        }

        /// <summary>
        /// Index of the line's first character in the page-wide index space; LastIndex and the
        /// position lookups count on from it.
        /// </summary>
        public int FirstIndex;

        public int LastIndex
        {
            // Adds the number of stored character objects, so a line of three objects starting at
            // 10 ends at 12; an empty line reports FirstIndex.
            get { return IsEmpty ? FirstIndex : FirstIndex + chars.Count - 1; }
        }

        private List<CharObject> chars;
        
        private List<PdfWord> words;

        public PdfWord LastWord
        {
            get { return words.LastOrDefault(); }
        }

        public bool IsEmpty
        {
            get { return chars.Count == 0; }
        }

        public Rect BoundingRect
        {
            get;
            set;
        }

        public string Text { get; set; }

        internal void GetText()
        {
            var sb = new StringBuilder();

            foreach (var charObject in chars)
            {
                sb.Append(charObject.ToString());
            }

            Text = sb.ToString();
        }

        internal void CalculateBoundingRect()
        {
            Rect rect;

            double left = double.MaxValue, top = double.MaxValue;
            double right = double.MinValue, bottom = double.MinValue, charWidth = double.MinValue;

            for (var i = 0; i < chars.Count; i++)
            {
                rect = chars[i].BoundingRect;
                left = Math.Min(rect.Left, left);
                top = Math.Min(rect.Top, top);
                right = Math.Max(rect.Right, right);
                bottom = Math.Max(rect.Bottom, bottom);
                charWidth = Math.Max(rect.Height, charWidth);
            }
            BoundingRect = new Rect(new Point(left, top), new Point(right, bottom));

            // Each word gets its own rectangle here, so GetWordFromPosition depends on this having
            // run.
            foreach (var word in words)
            {
                word.CalculateBoundingRect();
            }
        }

        /// <summary>
        /// Word being built by Add; null before the first character and again after FinishLine.
        /// </summary>
        internal PdfWord currentWord;

        internal void Add(CharObject charObject, int charObjectIndex)
        {
            // A fresh line, or one reused after FinishLine, starts its first word at the index of
            // the incoming character.
            if (currentWord == null)
            {
                currentWord = new PdfWord(charObjectIndex);
            }

            // Whitespace ends the pending word without joining any word, and the next word is
            // numbered one past it; the character is still stored in chars so the line text keeps
            // it.
            if (IsWhiteSpace(charObject))
            {
                if (currentWord.Chars.Count > 0)
                {
                    words.Add(currentWord);
                }

                currentWord = new PdfWord(++charObjectIndex);
            }
            else if (IsWordEnd(charObject) || IsFarawayFromlastChar(charObject))
            {
                // Reaching here means a punctuation boundary or a wide gap: the pending word is
                // closed and this character opens the next word, so in "end." the period becomes
                // its own word.
                if (currentWord.Chars.Count > 0)
                {
                    words.Add(currentWord);
                }

                currentWord = new PdfWord(charObjectIndex);
                currentWord.Add(charObject);
            }
            else
            {
                currentWord.Add(charObject);
            }

            // chars is appended only after the checks because IsWordEnd and IsFarawayFromlastChar
            // compare against the previous character, which must still be last in the list.
            chars.Add(charObject);
        }

        private bool IsWhiteSpace(CharObject charObject)
        {
            if (Util.IsNullOrWhiteSpace(charObject.UnicodeString))
            {
                return true;
            }

            return false;
        }

        private bool IsFarawayFromlastChar(CharObject charObject)
        {
            var lastChar = chars.LastOrDefault();
            if (lastChar == null)
            {
                return false;
            }

            double dis;
            // The gap is measured from the previous character's right edge to this one's left
            // edge, less the previous character's Tc value.
            dis = charObject.BoundingRect.Left - lastChar.BoundingRect.Right;
            dis -= lastChar.Tc;

            // Example: previous right edge 50 and Tc 0.5 with this left edge 52 give a gap of 1.5,
            // which is over 1, so a new word starts.
            if (dis > 1)
            {
                return true;
            }

            // A backward overlap larger than half the previous character's width also splits:
            // width 8 and gap -5 give -5 < -4.
            if (dis < -lastChar.BoundingRect.Width / 2)
            {
                return true;
            }

            return false;
        }

        // hilight punctuation separately from words
        private bool IsWordEnd(CharObject charObject)
        {
            // The first character of a line never counts as a word boundary.
            var lastChar = chars.LastOrDefault();
            if (lastChar == null)
            {
                return false;
            }

            // True only when exactly one of the two characters is punctuation, so "a," splits but
            // ",," stays together in one word.
            return IsPunctuation(charObject.UnicodeString) ^ IsPunctuation(lastChar.UnicodeString);
        }

        private bool IsPunctuation(string str)
        {
            // Null, empty and multi-character strings never count as punctuation.
            if (string.IsNullOrEmpty(str) || str.Length > 1)
            {
                return false;
            }

            return char.IsPunctuation(str[0]);
        }

        internal void FinishLine()
        {
            // The pending word is kept only if it holds characters; a line ending in whitespace
            // leaves an empty word that is dropped.
            if (currentWord != null && currentWord.Chars.Count > 0)
            {
                words.Add(currentWord);
            }

            currentWord = null;

            // The pending word has to be flushed into words first because CalculateBoundingRect
            // walks words.
            GetText();
            CalculateBoundingRect();
        }

        internal int GetIndexFromPosition(Point position)
        {
            for (var i = 0; i < chars.Count; i++)
            {
                var charRect = chars[i].BoundingRect;
                // Only X is tested, because the caller has already picked this line. The left half
                // of a character maps to the index before it, and the right half to the index
                // after it. Example: FirstIndex 20 and a first character at Left 10 with Width 6
                // give 20 for X 12 and 21 for X 14.
                if (position.X >= charRect.Left && position.X < charRect.Left + charRect.Width / 2)
                {
                    return FirstIndex + i;
                }
                else if (position.X >= charRect.Left + charRect.Width / 2 && position.X <= charRect.Right)
                {
                    return FirstIndex + i + 1;
                }
            }

            // A point outside every character's span, such as a gap between characters, falls back
            // to the line start.
            return FirstIndex;
        }

        internal int GetNearestIndexFromPosition(Point position)
        {
            var distance = double.MaxValue;
            CharObject charObject = null;
            double temp;
            foreach (var item in chars)
            {
                temp = Util.Distance(position, item.BoundingRect);
                // The strict comparison keeps the earliest character when distances tie.
                if (temp < distance)
                {
                    distance = temp;
                    charObject = item;
                }
            }

            if (charObject != null)
            {
                var charObjectIndex = chars.IndexOf(charObject);

                // The first character maps to the line start; any other nearest character maps to
                // the index just after it.
                if (charObjectIndex == 0)
                {
                    return FirstIndex;
                }
                else
                {
                    return FirstIndex + charObjectIndex + 1;
                }
            }

            return FirstIndex;
        }

        internal PdfWord GetWordFromPosition(Point position)
        {
            // Words are searched in order and the first whose rectangle contains the point wins;
            // null means the point lies in no flushed word.
            foreach (var word in words)
            {
                if (word.BoundingRect.Contains(position))
                {
                    return word;
                }
            }

            return null;
        }

        public override string ToString()
        {
            // Null until GetText has run.
            return this.Text;
        }
    }
}
