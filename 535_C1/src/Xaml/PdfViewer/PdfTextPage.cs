/*
 * Builds a page's text model from the char objects it receives, then answers hit-test and
 * selection queries. PdfTextPage.Add gives each char a running index and stores it in CharObjects.
 * It starts a new PdfTextline when vertical extents stop overlapping and puts synthetic spaces
 * across gaps. Each line groups its chars into PdfWords. Finish has to run before any position
 * query, because it closes the open line and works out the line text and bounding rects those
 * queries use. PdfTextSelection gathers the resulting selections by page number and joins their
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Windows.Foundation;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.PdfViewer
{
    /// <summary>
    /// Holds one visual line of chars and splits it into words. FirstIndex is the page index of the
    /// line's first char.
    /// </summary>
    internal class PdfTextline
    {
        private List<CharObject> chars;
        private List<PdfWord> words;
        public Int32 FirstIndex;
        internal PdfWord currentWord;
        public PdfTextline(Int32 firstIndex)
        {
            FirstIndex = firstIndex;
            chars = new List<CharObject>();
            words = new List<PdfWord>();
        }

        /// <summary>
        /// Whitespace closes the current word and is kept only in chars. The next word starts at
        /// the following index. A punctuation change or a gap closes the word, and the new word
        /// begins with this char. Empty words are never stored.
        /// </summary>
        internal void Add(CharObject charObject, Int32 charObjectIndex)
        {
            if(currentWord == null)
            {
                currentWord = new PdfWord(charObjectIndex);
            }

            if (IsWhiteSpace(charObject))
            {
                if(currentWord.Chars.Count > 0)
                {
                    words.Add(currentWord);
                }
                currentWord = new PdfWord(++charObjectIndex);
                
            }
            else if (IsWordEnd(charObject) || IsFarawayFromlastChar(charObject))
            {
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

            chars.Add(charObject);
        }

        private Boolean IsWhiteSpace(CharObject charObject)
        {
            if (Util.IsNullOrWhiteSpace(charObject.UnicodeString))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The gap runs from the previous char's right edge to this char's left edge, minus the
        /// previous char's Tc. For example, if the previous char ends at 100 with Tc 0, a next char
        /// at 101.5 gives 1.5, which is more than 1, so a new word starts. A char at 95 after one 8
        /// wide gives -5, which is less than -4, so it counts as overlapping too far back.
        /// </summary>
        private Boolean IsFarawayFromlastChar(CharObject charObject)
        {
            var lastChar = chars.LastOrDefault();
            if (lastChar == null)
                return false;

            Double offset;

            offset = charObject.BoundingRect.Left - lastChar.BoundingRect.Right;
            offset -= lastChar.Tc;

            if (offset > 1)
                return true;

            if (offset < -lastChar.BoundingRect.Width / 2)
                return true;

            return false;
        }

        /// <summary>
        /// This is true only when exactly one of the two chars is a single punctuation character.
        /// "a" followed by "," splits, but "," followed by "." does not.
        /// </summary>
        private Boolean IsWordEnd(CharObject charObject)
        {
            var lastChar = chars.LastOrDefault();
            if (lastChar == null)
                return false;

            return this.IsPunctuation(charObject.UnicodeString) ^ IsPunctuation(lastChar.UnicodeString);
        }

        /// <summary>
        /// Strings longer than one character never count as punctuation.
        /// </summary>
        private Boolean IsPunctuation(String str)
        {
            if (String.IsNullOrEmpty(str) || str.Length > 1)
                return false;

            return Char.IsPunctuation(str[0]);
        }

        /// <summary>
        /// For an empty line this returns FirstIndex instead of FirstIndex - 1.
        /// </summary>
        public Int32 LastIndex
        {
            get { 
                if (IsEmpty)
                    return FirstIndex;
                return FirstIndex + chars.Count - 1; 
            }
        }

        public PdfWord LastWord
        {
            get
            {
                return words.LastOrDefault();
            }
        }

        public Boolean IsEmpty 
        { 
            get
            {
                return chars.Count == 0;
            }
        }

        public Rect BoundingRect
        {
            get;set;
        }

        public String Text 
        { 
            get; 
            set; 
        }

        internal void GetText()
        {
            StringBuilder textBuilder = new StringBuilder();
            foreach (var item in chars)
            {
                textBuilder.Append(item.ToString());
            }

            Text = textBuilder.ToString();
        }

        /// <summary>
        /// The line rect is the union of all char rects. Each word then computes its own rect, so
        /// the words must be complete first, which FinishLine ensures.
        /// </summary>
        internal void CalculateBoundingRect()
        {
            Double minX, minY, maxX, maxY, maxHeight;
            minX = minY = double.MaxValue;
            maxX = maxY = maxHeight = double.MinValue;

            for (Int32 i = 0; i < chars.Count; i++)
            {
                var item = chars[i];
                Rect boundsRect = item.BoundingRect;

                minX = Math.Min(boundsRect.Left, minX);
                minY = Math.Min(boundsRect.Top, minY);

                maxX = Math.Max(boundsRect.Right, maxX);
                maxY = Math.Max(boundsRect.Bottom, maxY);
                maxHeight = Math.Max(boundsRect.Height, maxHeight);
            }

            BoundingRect = new Rect(new Point(minX, minY), new Point(maxX, maxY));

            foreach (var item in words)
            {
                item.CalculateBoundingRect();
            }
        }

        /// <summary>
        /// Flushes the open word, then builds Text and BoundingRect. Page-level lookups read both,
        /// so a line is usable only after this call.
        /// </summary>
        internal void FinishLine()
        {
            if(currentWord != null && currentWord.Chars.Count > 0)
            {
                words.Add(currentWord);
            }

            currentWord = null;

            GetText();
            CalculateBoundingRect();
        }

        /// <summary>
        /// Only X is tested. A point in the left half of char i returns FirstIndex + i, and a point
        /// in the right half returns the index after it. For example, if char 2 spans 10 to 20, x =
        /// 12 gives FirstIndex + 2 and x = 17 gives FirstIndex + 3. A point outside every char
        /// returns FirstIndex.
        /// </summary>
        internal Int32 GetIndexFromPosition(Point position)
        {
            var x = position.X;

            for (int i = 0; i < chars.Count; i++)
            {
                var cb = chars[i];
                var bounds = cb.BoundingRect;

                if (x >= bounds.Left && x < bounds.Left + bounds.Width / 2)
                {
                    return FirstIndex + i;
                }
                else if (x >= bounds.Left + bounds.Width / 2 && x <= bounds.Right)
                {
                    return FirstIndex + i + 1;
                }
            }
            return FirstIndex;
        }

        /// <summary>
        /// Picks the char with the smallest Util.Distance. The first char maps to FirstIndex; any
        /// other maps to the index after it.
        /// </summary>
        internal Int32 GetNearestIndexFromPosition(Point position)
        {
            Double nearest = Double.MaxValue;
            CharObject nearestCharObject = null;

            foreach (var item in chars)
            {
                Double d = Util.Distance(position, item.BoundingRect);
                if (d < nearest)
                {
                    nearest = d;
                    nearestCharObject = item;
                }
            }

            if (nearestCharObject != null)
            {
                var index = chars.IndexOf(nearestCharObject);

                if (index == 0)
                {
                    return FirstIndex;
                }
                else
                {
                    return FirstIndex + index + 1;
                }
            }
            return FirstIndex;
        }

        internal PdfWord GetWordFromPosition(Point position)
        {
            foreach (var w in words)
            {
                if (w.BoundingRect.Contains(position))
                    return w;
            }
            return null;
        }

        public override String ToString()
        {
            return Text;
        }
    }

    internal class PdfTextPage
    {
        private List<PdfTextline> lines;

        /// <summary>
        /// Keyed by running page index. Some indices have no entry, such as the slot skipped at a
        /// line break, and GetTextSelections relies on those holes.
        /// </summary>
        internal Dictionary<Int32,CharObject> CharObjects 
        { 
            get
            {
                return _charObjects;
            }
            set
            {
                _charObjects = value;
            }
        }
        private Dictionary<Int32, CharObject> _charObjects = new Dictionary<int, CharObject>();
        internal Int32 PageStartIndex = -1;

        private CharObject currentCharObject;
        private PdfTextline currentLine;
        /// <summary>
        /// Only grows while chars are added. Because of that, keys in CharObjects stay unique until
        /// Clear.
        /// </summary>
        private Int32 _charObjectIndex = 0;

        internal Boolean IsFinished = false;

        public PdfTextPage()
        {
            lines = new List<PdfTextline>();
            currentLine = new PdfTextline(_charObjectIndex);
        }

        /// <summary>
        /// Calls made after Finish are ignored. Only the first item of each batch is checked for a
        /// line break, so one batch is never split across lines.
        /// </summary>
        public void Add(IEnumerable<CharObject> charObjects)
        {

            if (IsFinished)
                return;

            Boolean first = true;

            foreach (var item in charObjects)
            {
                if (first && IsLineBreak(item))
                {

                    // A line break uses up one index that has no stored char. This splits
                    // selection runs at line ends.
                    _charObjectIndex++;
                    currentLine.FinishLine();
                    lines.Add(currentLine);
                    currentLine = new PdfTextline(_charObjectIndex);
                    this.currentCharObject = null;
                }
                first = false;
                // The && short-circuit means currentCharObject is only read here after
                // IsFarawayFromlastChar has returned true for it. A space is added only between
                // two non-space chars.
                if (item.IsFarawayFromlastChar(this.currentCharObject) && !this.currentCharObject.IsSpaceChar && !item.IsSpaceChar)
                {
                    // The synthetic space spans from the previous char's top-right corner to this
                    // item's bottom-left corner. It gets its own index.
                    var charObject = new CharObject();
                    charObject.UnicodeString = " ";
                    var p0 = new Point(this.currentCharObject.BoundingRect.Right, this.currentCharObject.BoundingRect.Top);
                    var p1 = new Point(item.BoundingRect.Left, item.BoundingRect.Bottom);
                    charObject.BoundingRect = new Rect(p0, p1);
                    currentLine.Add(charObject, _charObjectIndex);
                    this.CharObjects.Add(_charObjectIndex, charObject);
                    _charObjectIndex++;
                }
                this.currentCharObject = item;
                currentLine.Add(item, _charObjectIndex);
                this.CharObjects.Add(_charObjectIndex, item);

                // A multi-character item moves the index forward by its Length. For example, "ffi"
                // at index 10 moves the next index to 13. Items containing a tab or carriage
                // return advance by only 1.
                if(item.Length > 1 && !item.ToString().Contains("\t") && !item.ToString().Contains("\r"))
                    _charObjectIndex += item.Length;
                else
                    _charObjectIndex++;
            }
        }

        /// <summary>
        /// The chars are on the same line only when one vertical span fully contains the other. For
        /// example, with the previous char at 100 to 112, a char at 102 to 110 stays on the line,
        /// but one at 105 to 117 starts a new line. With no previous char, or one with an empty
        /// rect, there is never a break.
        /// </summary>
        private Boolean IsLineBreak(CharObject charObject)
        {
            var last = this.currentCharObject;

            if (last == null || last.BoundingRect == Rect.Empty)
                return false;

            Double lastTop = last.BoundingRect.Top;
            Double lastBottom = last.BoundingRect.Bottom;
            Double charTop = charObject.BoundingRect.Top;
            Double charBottom = charObject.BoundingRect.Bottom;

            if ((lastTop >= charTop && lastBottom <= charBottom) ||
                (lastTop <= charTop && lastBottom >= charBottom))
                return false;
            return true;
        }

        /// <summary>
        /// Tries an inline hit first, then the nearest line. If there are no non-empty lines, it
        /// returns 0.
        /// </summary>
        internal Int32 GetIndexFromPage(Point position)
        {
            Int32? index = GetIndexInlineFromPosition(position);
            if (index != null)
            {
                return index.Value;
            }
            index = GetNearestIndexFromPosition(position);
            if (index != null)
                return index.Value;
            return 0;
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

        /// <summary>
        /// Only lines whose rect contains the point are candidates. Because the comparison is
        /// strict, ties keep the earlier line.
        /// </summary>
        private PdfTextline GetLineFromPosition(Point position)
        {
            Double nearest = Double.MaxValue;
            PdfTextline nearestLine = null;

            foreach (var line in lines)
            {
                if (!line.IsEmpty)
                {
                    if (line.BoundingRect.Contains(position))
                    {
                        var d = Util.Distance(position, line.BoundingRect);
                        if (d < nearest)
                        {
                            nearest = d;
                            nearestLine = line;
                        }
                    }

                }
            }

            return nearestLine;

        }

        internal Int32? GetIndexInlineFromPosition(Point position)
        {
            var line = this.GetLineFromPosition(position);
            if (line != null)
            {
                return line.GetIndexFromPosition(position);
            }
            return null;
        }

        /// <summary>
        /// Uses the last line in the list whose vertical range covers Y. A point left of it gives
        /// the index before the line, and a point right of it gives the index after. A point inside
        /// it horizontally, or no matching line, gives null.
        /// </summary>
        internal Int32? GetIndexFrontOrBehindLineFromPosition(Point position)
        {
            PdfTextline returnLine = null;

            foreach (var line in lines)
            {
                if (!line.IsEmpty && line.BoundingRect.Top <= position.Y && line.BoundingRect.Bottom >= position.Y)
                {
                    returnLine = line;
                }
            }

            if (returnLine != null)
            {
                if (position.X < returnLine.BoundingRect.Left)
                    return returnLine.FirstIndex - 1;


                if (position.X > returnLine.BoundingRect.Right)
                    return returnLine.LastIndex + 1;
            }
            return null;
        }

        internal Int32? GetNearestIndexFromPosition(Point position)
        {
            var nearest = Double.MaxValue;
            PdfTextline nearestLine = null;

            foreach (var line in lines)
            {
                if (!line.IsEmpty)
                {
                    Double d = Util.Distance(position, line.BoundingRect);
                    if (d < nearest)
                    {
                        nearest = d;
                        nearestLine = line;
                    }
                }
            }

            if (nearestLine != null)
            {
                return nearestLine.GetNearestIndexFromPosition(position);
            }
            return null;
        }

        /// <summary>
        /// Each unbroken run of stored indices in the range produces one TextSelection, and a
        /// missing key ends the run. For example, with start 5, length 6 and no key 8, there are
        /// two selections: 5 to 7 and 9 to 10. This is a lazy iterator, so nothing is computed
        /// until it is enumerated.
        /// </summary>
        internal IEnumerable<TextSelection> GetTextSelections(Int32 start, Int32 selectionLength, Brush selectionBackground, PdfPageElement pageElement)
        {
            

            if (this._charObjects.Any())
            {
                Double minX, minY, maxX, maxY, maxHeight;
                Rect boundsRect;
                CharObject charObject;
                List<CharObject> text = null;
                Boolean hit = false;

                minX = minY = double.MaxValue;
                maxX = maxY = maxHeight = double.MinValue;

                for (Int32 i = start; i < start + selectionLength; i++)
                {
                    if (this._charObjects.ContainsKey(i))
                    {
                        charObject = this._charObjects[i];
                        hit = true;

                        boundsRect = charObject.BoundingRect;

                        minX = Math.Min(boundsRect.Left, minX);
                        minY = Math.Min(boundsRect.Top, minY);

                        maxX = Math.Max(boundsRect.Right, maxX);
                        maxY = Math.Max(boundsRect.Bottom, maxY);
                        maxHeight = Math.Max(boundsRect.Height, maxHeight);

                        if (text == null)
                            text = new List<CharObject>();

                        text.Add(charObject);
                        continue;
                    }
                    else
                    {
                        if (hit)
                        {
                            yield return CreateTextSelection(selectionBackground, pageElement, minX, minY, maxX, maxY, text);
                            text = null;
                            minX = minY = double.MaxValue;
                            maxX = maxY = maxHeight = double.MinValue;
                            hit = false;
                            continue;
                        }
                    }
                }

                if (hit)
                {
                    yield return CreateTextSelection(selectionBackground, pageElement, minX, minY, maxX, maxY, text);
                    yield break;
                }
            }
        }

        /// <summary>
        /// The rect is built in page coordinates, then mapped through the inverse of the element's
        /// RenderTransform.
        /// </summary>
        private TextSelection CreateTextSelection(Brush selectionBackground, PdfPageElement pageElement, Double minX, Double minY, Double maxX, Double maxY, List<CharObject> text)
        {
            var boundsRect = new Rect(new Point(minX, minY), new Point(maxX, maxY));
            boundsRect = pageElement.RenderTransform.Inverse.TransformBounds(boundsRect);

            return new TextSelection(text, boundsRect);
        }


        /// <summary>
        /// Runs only once. It closes the open line so that its text and bounds exist, then builds
        /// the page text.
        /// </summary>
        internal void Finish()
        {
            if (!IsFinished)
            {
                if (currentLine != null)
                {
                    currentLine.FinishLine();
                    lines.Add(currentLine);
                    currentLine = null;
                }
                this.GetText();
                IsFinished = true;
            }
        }

        public String Text { get; set; }

        /// <summary>
        /// Lines are joined with single spaces. Comparing by reference keeps the last line from
        /// getting a trailing space.
        /// </summary>
        internal void GetText()
        {
            StringBuilder builder = new StringBuilder();
            var last = lines.LastOrDefault();

            foreach (var item in lines)
            {
                builder.Append(item.ToString());

                if (last != item)
                {
                    builder.Append(" ");
                }
            }

            Text = builder.ToString();
        }

        /// <summary>
        /// Drops every line, char and text value and restarts indexing at 0.
        /// </summary>
        internal void Clear()
        {
            this.currentCharObject = null;
            this.currentLine = null;
            this.Text = null;
            _charObjectIndex = 0;
            _charObjects.Clear();
            lines.Clear();
        }
    }

    /// <summary>
    /// Keeps one PdfPageTextSelection per page number. The Path passed in is used only when a page
    /// receives its first selection; later paths for that page are ignored.
    /// </summary>
    internal class PdfTextSelection
    {
        private Dictionary<Int32,PdfPageTextSelection> _textSelection = new Dictionary<int, PdfPageTextSelection>();

        public void ClearSelection()
        {
            foreach (var item in _textSelection)
            {
                var pageSelection = item;
                pageSelection.Value.ClearSelection();
            }

            _textSelection.Clear();
        }

        public void AddSelection(Int32 pageNumber, TextSelection textSelection, Path selection)
        {
            if (_textSelection.ContainsKey(pageNumber))
            {
                _textSelection[pageNumber].AddSelection(textSelection);
            }
            else
            {
                var pdfPageSelection = new PdfPageTextSelection(selection);
                pdfPageSelection.AddSelection(textSelection);
                _textSelection[pageNumber] = pdfPageSelection;
            }
        }

        /// <summary>
        /// Returns null when nothing is selected, and one page's text when there is a single page.
        /// Otherwise each page's text ends with a newline, except the page whose key comes last in
        /// enumeration order, which may not be the highest page number.
        /// </summary>
        public String GetSelectionString()
        {
            if (_textSelection.Count == 0)
                return null;

            StringBuilder builder = new StringBuilder();
            Int32 lastPage;


            if (_textSelection.Count == 1)
            {
                var result = _textSelection.FirstOrDefault();
                return result.Value.GetSelectionString();
            }
            else
                lastPage = _textSelection.LastOrDefault().Key;


            KeyValuePair<Int32, PdfPageTextSelection> selection;
            foreach (var item in _textSelection)
            {
                selection = item;
                if (lastPage == selection.Key)
                {
                    builder.Append(selection.Value.GetSelectionString());
                }
                else
                {
                    builder.AppendLine(selection.Value.GetSelectionString());
                }
            }

            return builder.ToString();
        }
    }
}
