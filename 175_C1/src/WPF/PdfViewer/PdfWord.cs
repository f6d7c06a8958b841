/*
 * Holds the characters of one word in a text line together with the page-wide index of its first
 * character. PdfTextline adds characters while splitting a line and later calls
 * CalculateBoundingRect, so the word's rectangle can be used for hit testing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace C1.WPF.PdfViewer
{
    internal class PdfWord
    {
        public PdfWord(int firstIndex)
        {
            chars = new List<CharObject>();
            this.FirstIndex = firstIndex;
        }

        public int FirstIndex;

        private List<CharObject> chars;

        internal void Add(CharObject charObject)
        {
            chars.Add(charObject);
        }

        public CharObject LastChar
        {
            get { return chars.LastOrDefault(); }
        }

        public List<CharObject> Chars
        {
            get
            {
                // Returns the live list, so callers see, and can change, the word's characters;
                // PdfTextline reads its Count to decide whether a word is kept.
                return chars;
            }
        }

        public int Length
        {
            get
            {
                // Counts character objects, not the characters inside them.
                return chars.Count;
            }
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
            // Union of the character rectangles; for example, characters spanning 10–16 and 16–22
            // horizontally give a rectangle from 10 to 22. It must be recomputed after characters
            // are added.
            BoundingRect = new Rect(new Point(left, top), new Point(right, bottom));
        }

        public Rect BoundingRect
        {
            get;
            set;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            var lastChar = chars.LastOrDefault();
            foreach (var charObject in chars)
            {
                // Concatenates each CharObject's ToString in insertion order.
                sb.Append(charObject.ToString());
            }
            return sb.ToString();
        }
    }
}
