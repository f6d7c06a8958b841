/*
 * Builds the searchable text of one page from batches of character objects and answers hit tests
 * and selection queries against it. Add gives each character a page-wide index and records it in
 * CharObjects under that index. It inserts a synthetic space where two glyphs sit far apart, and
 * starts a new PdfTextline when a batch begins on a different row. Finish closes the last line and
 * joins the line texts into Text, after which Add ignores further input. The position lookups find
 * a line by its rectangle and delegate to it, and GetTextSelections maps an index range back to
 * rectangles through CharObjects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace C1.WPF.PdfViewer
{
    internal class PdfTextPage
    {
        public PdfTextPage()
        {
            lines = new List<PdfTextline>();
            // The first line starts at index 0 because _charObjectIndex has not moved yet.
            currentLine = new PdfTextline(_charObjectIndex);
        }

        /// <summary>
        /// Maps each assigned index to its character. Indices skipped by multi-character objects or
        /// line breaks have no entry, and GetTextSelections relies on those gaps to split runs.
        /// </summary>
        private Dictionary<int, CharObject> _charObjects = new Dictionary<int, CharObject>();

        /// <summary>
        /// Previous character added; used by the line-break and gap tests and reset to null at each
        /// line break.
        /// </summary>
        private CharObject currentCharObject;

        /// <summary>
        /// Next index to assign; it only grows during Add and returns to 0 in Clear.
        /// </summary>
        private int _charObjectIndex = 0;

        internal Dictionary<int, CharObject> CharObjects
        {
            get { return _charObjects; }
            set { _charObjects = value; }
        }

        /// <summary>
        /// Starts at -1 and is not changed by this class; Clear leaves it as is.
        /// </summary>
        internal int PageStartIndex = -1;

        public void Add(IEnumerable<CharObject> charObjects)
        {
            // Once Finish has run, later batches are dropped.
            if (IsFinished)
            {
                return;
            }

            // Only the first character of each batch is tested for a line break, so characters
            // inside one batch stay on the same line.
            var lineStart = true;
            foreach (var charObject in charObjects)
            {
                if (lineStart && IsLineBreak(charObject))
                {
                    // Skipping one index before the new line leaves a gap with no CharObjects
                    // entry, so a selection spanning two lines yields one TextSelection per line.
                    // Example: a line whose last character sits at 14 makes the next line start at
                    // 16.
                    _charObjectIndex++;

                    currentLine.FinishLine();
                    lines.Add(currentLine);

                    currentLine = new PdfTextline(_charObjectIndex);
                    currentCharObject = null;
                }
                lineStart = false;

                // When CharObject's gap test reports a distance and neither side is a space, a
                // synthetic space is inserted so the words stay apart in Text and in copied
                // selections.
                if (charObject.IsFarawayFromlastChar(currentCharObject) && !currentCharObject.IsSpaceChar && !charObject.IsSpaceChar)
                {
                    var spaceCharObject = new CharObject();
                    spaceCharObject.UnicodeString = " ";

                    // The space spans from the top-right corner of the previous glyph to the
                    // bottom-left corner of this one, filling the gap between them.
                    spaceCharObject.BoundingRect = new Rect(currentCharObject.BoundingRect.TopRight, charObject.BoundingRect.BottomLeft);
                    currentLine.Add(spaceCharObject, _charObjectIndex);
                    CharObjects.Add(_charObjectIndex, spaceCharObject);
                    // The space takes an index of its own before the real character is numbered.
                    _charObjectIndex++;
                }

                currentCharObject = charObject;
                // The line receives the same index that is used as the dictionary key, so word and
                // line indices line up with CharObjects.
                currentLine.Add(charObject, _charObjectIndex);
                CharObjects.Add(_charObjectIndex, charObject);

                // A multi-character object without a tab or carriage return reserves Length
                // indices, though only its first index becomes a key. Example: a two-character
                // object at 30 moves the next index to 32 and leaves 31 without an entry. Single
                // characters, and objects containing a tab or carriage return, advance by 1.
                if (charObject.Length > 1 && !charObject.ToString().Contains("\t") && !charObject.ToString().Contains("\r"))
                {
                    _charObjectIndex += charObject.Length;
                }
                else
                {
                    _charObjectIndex++;
                }
            }
        }

        private bool IsLineBreak(CharObject charObject)
        {
            var lastChar = currentCharObject;
            // With no previous character, or one whose rectangle is empty, there is nothing to
            // compare, so no break is reported.
            if (lastChar == null || lastChar.BoundingRect == Rect.Empty)
            {
                return false;
            }

            var top1 = lastChar.BoundingRect.Top;
            var bottom1 = lastChar.BoundingRect.Bottom;
            var top2 = charObject.BoundingRect.Top;
            var bottom2 = charObject.BoundingRect.Bottom;

            // Two characters share a row when one vertical span contains the other. Example:
            // previous top 10 and bottom 20 with next top 12 and bottom 18 stay on the line; next
            // top 15 and bottom 25 only overlaps, so a new line starts.
            if ((top1 >= top2 && bottom1 <= bottom2) || (top1 <= top2 && bottom1 >= bottom2))
            {
                return false;
            }

            return true;
        }

        internal int GetIndexFromPage(Point position)
        {
            // A point inside a line's rectangle is resolved precisely. Otherwise the nearest line
            // is used, and 0 is returned when the page has no non-empty line.
            var index = GetIndexInlineFromPosition(position);
            if (index == null)
            {
                index = GetNearestIndexFromPosition(position);
            }

            if (index == null)
            {
                return 0;
            }

            return index.Value;
        }

        internal PdfWord GetWordFromPosition(Point position)
        {
            var line = GetLineFromPosition(position);
            if (line != null)
            {
                return line.GetWordFromPosition(position);
            }
            return null;
        }

        private PdfTextline GetLineFromPosition(Point position)
        {
            var distance = double.MaxValue;
            PdfTextline textline = null;
            double temp;

            foreach (var item in lines)
            {
                // Only non-empty lines whose rectangle contains the point qualify. Among
                // overlapping rectangles the one with the smallest Util.Distance wins, and null
                // means the point lies in no line.
                if (!item.IsEmpty)
                {
                    if (item.BoundingRect.Contains(position))
                    {
                        temp = Util.Distance(position, item.BoundingRect);
                        if (temp < distance)
                        {
                            distance = temp;
                            textline = item;
                        }
                    }
                }
            }

            return textline;
        }

        internal int? GetIndexInlineFromPosition(Point position)
        {
            var line = GetLineFromPosition(position);
            if (line != null)
            {
                return line.GetIndexFromPosition(position);
            }

            return null;

        }

        internal int? GetIndexFrontOrBehindLineFromPosition(Point position)
        {
            PdfTextline textline = null;

            // Every non-empty line whose vertical span covers Y replaces the previous match, so
            // the last such line in list order is used.
            foreach (var item in lines)
            {
                if (!item.IsEmpty)
                {
                    if (item.BoundingRect.Top <= position.Y)
                    {
                        if (item.BoundingRect.Bottom >= position.Y)
                        {
                            textline = item;
                        }
                    }
                }
            }

            if (textline != null)
            {
                // Left of the line gives the index just before its first character and right of it
                // the index just after its last; a point within the line's horizontal span returns
                // null.
                if (position.X < textline.BoundingRect.Left)
                {
                    return textline.FirstIndex - 1;
                }
                else if (position.X > textline.BoundingRect.Right)
                {
                    return textline.LastIndex + 1;
                }
            }

            return null;
        }

        internal int? GetNearestIndexFromPosition(Point position)
        {
            var distance = double.MaxValue;
            PdfTextline textline = null;
            double temp;

            foreach (var item in lines)
            {
                if (!item.IsEmpty)
                {
                    // No containment is required here: the line closest by Util.Distance is
                    // chosen, and ties keep the earlier line.
                    temp = Util.Distance(position, item.BoundingRect);
                    if (temp < distance)
                    {
                        distance = temp;
                        textline = item;
                    }
                }
            }

            if (textline != null)
            {
                return textline.GetNearestIndexFromPosition(position);
            }

            return null;
        }

        internal IEnumerable<TextSelection> GetTextSelections(int start, int selectionLength, Brush selectionBackground, PdfPageElement pageElement)
        {
            double minX = double.MaxValue, minY = double.MaxValue;
            double maxX = double.MinValue, maxY = double.MinValue, charHeight = double.MinValue;
            var isFind = false;
            List<CharObject> text = null;

            // Consecutive indices present in CharObjects are merged into one rectangle. The first
            // missing index after a run closes it and yields a TextSelection, while missing
            // indices before any match are skipped. Example: keys 5, 6 and 8 with start 5 and
            // length 4 give one selection for 5–6 and one for 8.
            for (var i = start; i < start + selectionLength; i++)
            {
                if (_charObjects.ContainsKey(i))
                {
                    CharObject charObj = _charObjects[i];
                    isFind = true;

                    Rect rect = charObj.BoundingRect;
                    minX = Math.Min(rect.Left, minX);
                    minY = Math.Min(rect.Top, minY);
                    maxX = Math.Max(rect.Right, maxX);
                    maxY = Math.Max(rect.Bottom, maxY);
                    charHeight = Math.Max(rect.Height, charHeight);

                    if (text == null)
                    {
                        text = new List<CharObject>();
                    }
                    text.Add(charObj);

                    continue;
                }

                if (!isFind)
                {
                    continue;
                }


                // The method is a lazy iterator, so no rectangle is computed until the caller
                // enumerates the result.
                yield return CreateTextSelection(selectionBackground, pageElement, minX, minY, maxX, maxY, text);

                text = null;
                minX = minY = double.MaxValue;
                maxX = maxY = charHeight = double.MinValue;
                isFind = false;
            }

            // A run that reaches the end of the range has no missing index after it, so it is
            // yielded here.
            if (isFind)
            {
                yield return CreateTextSelection(selectionBackground, pageElement, minX, minY, maxX, maxY, text);
            }
        }

        private TextSelection CreateTextSelection(Brush selectionBackground, PdfPageElement pageElement, double minX, double minY, double maxX, double maxY, List<CharObject> text)
        {
            Rect selectionBoundingRect = new Rect(new Point(minX, minY), new Point(maxX, maxY));
            // The merged character rectangle is mapped through the inverse of pageElement's
            // RenderTransform before being stored in the TextSelection.
            selectionBoundingRect = pageElement.RenderTransform.Inverse.TransformBounds(selectionBoundingRect);

            return new TextSelection(text, selectionBoundingRect);
        }

        internal bool IsFinished;

        internal void Finish()
        {
            // Runs only once: the pending line is closed and added if present, then Text is
            // rebuilt from all lines.
            if (!IsFinished)
            {
                if (currentLine != null)
                {
                    currentLine.FinishLine();
                    lines.Add(currentLine);
                    currentLine = null;
                }

                GetText();
                IsFinished = true;
            }
        }




        public string Text
        {
            get;
            set;
        }

        internal void GetText()
        {
            var sb = new StringBuilder();
            var lastLine = lines.LastOrDefault();
            foreach (var item in lines)
            {
                sb.Append(item.ToString());
                // Lines are joined by single spaces, with the last line found by reference, so
                // lines "ab" and "cd" give "ab cd".
                if (lastLine != item)
                {
                    sb.Append(" ");
                }
            }

            Text = sb.ToString();
        }

        internal void Clear()
        {
            // Resets the collected text and restarts numbering at 0; IsFinished and PageStartIndex
            // keep their values.
            currentCharObject = null;
            currentLine = null;
            Text = null;
            _charObjectIndex = 0;
            _charObjects.Clear();
            lines.Clear();
        }

        private List<PdfTextline> lines;

        private PdfTextline currentLine;
    }

}
