/*
 * Exposes a span of an edit's text to UI Automation as a text range, holding a snapshot of the
 * text plus start and end character offsets. Layout and formatting questions are answered from one
 * backing source, either an IUiaEdit or a TextBox, preferring the IUiaEdit when it is set; clones
 * and search results share that source and the same editor rectangle. Movement requests pass
 * through MoveEndpointByUnit, which dispatches by unit to character, word or whole-text helpers
 * that clamp each endpoint to the text and to the other endpoint and report how far they moved.
 * Move shifts both endpoints through those same helpers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Automation.Text;
using System.Windows.Automation.Provider;
using System.Windows.Automation;
using System.Windows;
using Point = System.Drawing.Point;
using HorizontalAlignment = System.Windows.Forms.HorizontalAlignment;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Represents a contiguous span of text and its associated attributes. It can also represent an insertion point.
    /// </summary>
    public class UiaTextRangeProvider : ITextRangeProvider
    {
        /// <summary>
        /// Snapshot of the text taken at construction; searching, comparing and movement all work
        /// on it rather than on the live control.
        /// </summary>
        private string _text;
        private IUiaEdit _uiaEdit;
        private TextBox _textBox;
        /// <summary>
        /// Character offsets into _text; the range covers _start up to but not including _end, so
        /// equal values mean an empty insertion point.
        /// </summary>
        private int _start;
        private int _end;
        /// <summary>
        /// Origin that character positions from the edit are added to when bounding rectangles are
        /// built.
        /// </summary>
        private System.Windows.Rect _editorBoundingRectangle;

        #region Constructor(s)

        /// <summary>
        /// Allows to create a UiaTextRangeProvider object.
        /// </summary>
        /// <param name="text">Text contained in edit.</param>
        /// <param name="start">Start position.</param>
        /// <param name="end">End position.</param>
        /// <param name="uiaEdit">Source item that implements Edit interface.</param>
        /// <param name="editorBoundingRectangle">Bounding rectangle for the edit.</param>
        public UiaTextRangeProvider(string text, int start, int end, IUiaEdit uiaEdit, Rect editorBoundingRectangle) : 
            this(text, start, end, editorBoundingRectangle, uiaEdit) { }

        /// <summary>
        /// Allows to create a UiaTextRangeProvider object.
        /// </summary>
        /// <param name="text">Text contained in edit.</param>
        /// <param name="start">Start position.</param>
        /// <param name="end">End position.</param>
        /// <param name="textBox">Source text box item.</param>
        /// <param name="editorBoundingRectangle">Bounding rectangle for the edit.</param>
        public UiaTextRangeProvider(string text, int start, int end, TextBox textBox, Rect editorBoundingRectangle) :
            this(text, start, end, editorBoundingRectangle, textBox) { }

        /// <summary>
        /// Both public constructors funnel here; the source is sorted by type into _textBox or
        /// _uiaEdit, and a source that is neither leaves both null.
        /// </summary>
        private UiaTextRangeProvider(string text, int start, int end, Rect editorBoundingRectangle, Object uiaEdit)
        {
            _text = text;
            _start = start;
            _end = end;
            _editorBoundingRectangle = editorBoundingRectangle;
            var tbEdit = uiaEdit as TextBox;
            if (tbEdit != null) _textBox = tbEdit;
            var uiaEditInst = uiaEdit as IUiaEdit;
            if (uiaEditInst != null) _uiaEdit = uiaEditInst;
        }

        #endregion

        #region local properties

        /// <summary>
        /// Returns whichever source is set, so a new range built from this one keeps the same
        /// backing source.
        /// </summary>
        private Object _edit => (Object)_uiaEdit ?? _textBox;

        /// <summary>
        /// Each accessor in this group reads from _uiaEdit when it is set and falls back to
        /// _textBox otherwise.
        /// </summary>
        private Font _font => (_uiaEdit != null) ? _uiaEdit.Font : _textBox.Font;

        private HorizontalAlignment _textAlign => (_uiaEdit != null) ? _uiaEdit.TextAlign : _textBox.TextAlign;

        private bool _isReadOnly => (_uiaEdit != null) ? _uiaEdit.IsReadOnly : _textBox.ReadOnly;

        private Rectangle _displayRectangle => (_uiaEdit != null) ? _uiaEdit.DisplayRectangle : _textBox.DisplayRectangle;

        #endregion

        #region local methods

        private Point _getPositionFromCharIndex(int index)
        {
            return (_uiaEdit != null) ? _uiaEdit.GetPositionFromCharIndex(index) : _textBox.GetPositionFromCharIndex(index);
        }

        private int _getCharIndexFromPosition(Point pt)
        {
            return (_uiaEdit != null) ? _uiaEdit.GetCharIndexFromPosition(pt) : _textBox.GetCharIndexFromPosition(pt);
        }

        #endregion

        #region ITextRangeProvider Interface Members

        #region Positioning

        public ITextRangeProvider Clone()
        {
            // The copy shares the text snapshot, offsets, rectangle and backing source but moves
            // independently afterwards.
            return new UiaTextRangeProvider(_text, _start, _end, _editorBoundingRectangle, _edit);
        }

        /// <summary>
        /// This method compares two text ranges, to test if they are equal endpoints.
        /// </summary>
        /// <param name="range">The range to compare.</param>
        /// <returns>True if equal, false otherwise or if range not a UiaTextRangeProvider.</returns>
        public bool Compare(ITextRangeProvider range)
        {
            if (range == null || !(range is UiaTextRangeProvider))
                return false;
            UiaTextRangeProvider textRange = (UiaTextRangeProvider)range;
            // Ranges count as equal only when their text snapshots and both offsets match; a range
            // of another provider type never does.
            return textRange._text == this._text && textRange._start == this._start &&
                textRange._end == this._end;
        }

        public int CompareEndpoints(TextPatternRangeEndpoint endpoint,
            ITextRangeProvider targetRange, TextPatternRangeEndpoint targetEndpoint)
        {
            // A range of another type compares as equal (0) rather than raising an error.
            if (targetRange == null || !(targetRange is UiaTextRangeProvider))
                return 0;
            UiaTextRangeProvider textRange = (UiaTextRangeProvider)targetRange;
            int left = (endpoint == TextPatternRangeEndpoint.Start ? this._start : this._end);
            int right = (targetEndpoint == TextPatternRangeEndpoint.Start ? textRange._start : textRange._end);
            // The sign gives the order: with this range at 2..5 and the target at 4..9, comparing
            // End against Start weighs 5 against 4 and gives a positive result.
            return left.CompareTo(right);
        }

        public void ExpandToEnclosingUnit(TextUnit unit)
        {
            //not supported
        }

        public ITextRangeProvider FindAttribute(int attributeId,
            object val, bool backwards)
        {
            object attributeVal = GetAttributeValue(attributeId);
            // Enum attribute values are compared as their integer value, so a caller passing the
            // integer form of an alignment still matches.
            if (attributeVal is Enum)
                attributeVal = (int)attributeVal;
            // Attributes here come from the one font of the source, so a match returns a copy of
            // this entire range rather than a sub-span.
            return val.Equals(attributeVal) ? new UiaTextRangeProvider(_text, _start, _end,
                _editorBoundingRectangle, _edit) : null;
        }

        public ITextRangeProvider FindText(string search, bool backward, bool ignoreCase)
        {
            int index;
            if (!ignoreCase)
            {
                // A case-sensitive search starts at this range's end and, when nothing follows,
                // wraps to the first occurrence in the text; for "ab ab" with the range at 0..2,
                // searching "ab" returns 3..5.
                index = _text.IndexOf(search, _end, StringComparison.CurrentCulture);
                if (index >= 0)
                    return new UiaTextRangeProvider(_text, index, index + search.Length,
                        _editorBoundingRectangle, _edit);
                index = _text.IndexOf(search, StringComparison.CurrentCulture);
                if (index >= 0)
                    return new UiaTextRangeProvider(_text, index, index + search.Length,
                        _editorBoundingRectangle, _edit);
                return null;
            }
            // A case-insensitive search first checks that the text contains the string at all.
            index = _text.IndexOf(search, StringComparison.CurrentCultureIgnoreCase);
            if (index == -1)
                return null;
            // When the first match lies after _start, the last match in the whole text is
            // returned.
            if (index > _start)
            {
                index = _text.LastIndexOf(search, StringComparison.CurrentCultureIgnoreCase);
                return new UiaTextRangeProvider(_text, index, index + search.Length,
                    _editorBoundingRectangle, _edit);
            }
            // Otherwise the loop walks forward match by match and keeps the last one that begins
            // at or before _start; in "xAxAxA" with _start 4 and search "a", matches at 1 and 3
            // are taken and the one at 5 ends the loop, giving 3..4.
            while (true)
            {
                int newIndex = index < _text.Length ?
                    _text.IndexOf(search, index + 1, StringComparison.CurrentCultureIgnoreCase) : -1;
                if (newIndex > _start || newIndex == -1)
                    break;
                index = newIndex;
            }
            return new UiaTextRangeProvider(_text, index, index + search.Length,
                 _editorBoundingRectangle, _edit);
        }

        public object GetAttributeValue(int attributeId)
        {
            // Attributes are looked up by id; font-derived values come from the backing source's
            // font, weight is reported as the OpenType weight of bold or normal (700 or 400), and
            // any attribute not listed yields the NotSupported sentinel.
            AutomationTextAttribute attr = AutomationTextAttribute.LookupById(attributeId);
            object val;
            if (attr == TextPattern.CapStyleAttribute)
                val = CapStyle.None;
            else if (attr == TextPattern.FontNameAttribute)
                val = _font.Name;
            else if (attr == TextPattern.FontSizeAttribute)
                val = (double)_font.Size;
            else if (attr == TextPattern.FontWeightAttribute)
                val = _font.Bold ? FontWeights.Bold.ToOpenTypeWeight() :
                    FontWeights.Normal.ToOpenTypeWeight();
            else if (attr == TextPattern.HorizontalTextAlignmentAttribute)
                val = _textAlign;
            else if (attr == TextPattern.IsItalicAttribute)
                val = _font.Italic;
            else if (attr == TextPattern.IsReadOnlyAttribute)
                val = _isReadOnly;
            else if (attr == TextPattern.StrikethroughStyleAttribute)
                val = _font.Strikeout ? TextDecorationLineStyle.Single :
                    TextDecorationLineStyle.None;
            else if (attr == TextPattern.UnderlineStyleAttribute)
                val = _font.Underline ? TextDecorationLineStyle.Single :
                    TextDecorationLineStyle.None;
            else
                val = AutomationElement.NotSupported;
            return val;
        }

        public double[] GetBoundingRectangles()
        {
            // An empty range has no extent, so no rectangle is reported.
            if (_start == _end)
                return new double[0];
            // clamp visible char range to our bounding rect
            int firstVisibleChar = _getCharIndexFromPosition(new Point(0, 5));
            // The first visible character was taken under a point 5 pixels down at the left edge;
            // the last is the one under the right edge pulled in by the width of a period, plus
            // one so it acts as an exclusive bound.
            Point lastCorner = new Point(_displayRectangle.Width - (int)_measureString("."), 5);
            int lastVisibleChar = _getCharIndexFromPosition(lastCorner) + 1;
            // Both endpoints are clamped into the visible span; with visible characters 3 through
            // 20 and a range of 0..25, first becomes 3 and last 20.
            int first = (_start < firstVisibleChar ? firstVisibleChar : 
                _start > lastVisibleChar ? lastVisibleChar : _start);
            int last = (_end > lastVisibleChar ? lastVisibleChar : 
                _end < firstVisibleChar ? firstVisibleChar : _end);
            Point p1 = _getPositionFromCharIndex(first);
            // The right side uses the position of the last included character, last minus one,
            // kept at 0 or above.
            Point p2 = _getPositionFromCharIndex(last > 0 ? (last - 1) : 0);
            // One rectangle is produced, offset by the editor rectangle, one font height tall and
            // 10 pixels wider than the gap between the two character positions, so positions 12
            // and 60 give a width of 58.
            Rect r = new Rect(_editorBoundingRectangle.Left + p1.X,
                _editorBoundingRectangle.Top + p1.Y, 
                                       p2.X - p1.X + 10, _font.Height);
            return RectanglesToDoubles(new Rect[] { r });
        }

        // hack utility method
        private float _measureString(string str)
        {
            // A 1-by-1 bitmap supplies a Graphics to measure with, independent of any window.
            Graphics g = Graphics.FromImage(new Bitmap(1, 1));
            return g.MeasureString(str, _font).Width;
        }

        /// <summary>
        /// Converts an array of rectangles to an array of doubles.
        /// </summary>
        /// <param name="rects">Array of rectangles.</param>
        /// <returns>Array of doubles where four values are derived from one rectangle.</returns>
        internal static double[] RectanglesToDoubles(Rect[] rects)
        {
            if (rects == null)
                return new double[0];
            // Each rectangle takes four slots in X, Y, Width, Height order, so two rectangles give
            // eight values, while a null array gives none.
            double[] rectVals = new double[rects.Length * 4];
            int k = 0;
            for (int i = 0; i < rects.Length; i++)
            {
                rectVals[k++] = rects[i].X;
                rectVals[k++] = rects[i].Y;
                rectVals[k++] = rects[i].Width;
                rectVals[k++] = rects[i].Height;
            }
            return rectVals;
        }

        #endregion

        public IRawElementProviderSimple[] GetChildren()
        {
            return null; //no children
        }

        public IRawElementProviderSimple GetEnclosingElement()
        {
            return null;
        }

        public string GetText(int maxLength)
        {
            // if negative length, extend to end of range
            if (maxLength < 0)
                maxLength = _end;
            // The length is the range length capped by maxLength; a negative maxLength becomes
            // _end, so for a range 2..7 the cap is 7 and all 5 characters are returned.
            return _text.Substring(_start,
                maxLength >= 0 ? Math.Min(_end - _start, maxLength) : _end - _start);
        }

        public int Move(TextUnit unit, int count)
        {
            // The result is the signed number of whole steps in which both endpoints moved.
            int moved = 0;
            // The leading endpoint moves first (the end going forward, the start going back) so the
            // range can never invert; if the other fails, the first step is undone.
            while (moved < count)
            {
                if (MoveEndpointByUnit(TextPatternRangeEndpoint.End, unit, 1) == 0)
                    break;
                if (MoveEndpointByUnit(TextPatternRangeEndpoint.Start, unit, 1) == 0)
                {
                    MoveEndpointByUnit(TextPatternRangeEndpoint.End, unit, -1);
                    break;
                }
                moved++;
            }
            // For a negative count the start moves back first and the end follows; a count of -2
            // by characters from 4..6 ends at 2..4 and returns -2.
            while (moved > count)
            {
                if (MoveEndpointByUnit(TextPatternRangeEndpoint.Start, unit, -1) == 0)
                    break;
                if (MoveEndpointByUnit(TextPatternRangeEndpoint.End, unit, -1) == 0)
                {
                    MoveEndpointByUnit(TextPatternRangeEndpoint.Start, unit, 1);
                    break;
                }
                moved--;
            }
            return moved;
        }

        public void MoveEndpointByRange(TextPatternRangeEndpoint endpoint,
            ITextRangeProvider targetRange, TextPatternRangeEndpoint targetEndpoint)
        {
            if (targetRange == null || !(targetRange is UiaTextRangeProvider))
                return;
            UiaTextRangeProvider textRange = (UiaTextRangeProvider)targetRange;
            // The new position is the chosen endpoint of the target range.
            int pos = (targetEndpoint == TextPatternRangeEndpoint.Start ?
                        textRange._start : textRange._end);
            if (endpoint == TextPatternRangeEndpoint.End)
            {
                // The end is only moved when the target lies within the text, so it never
                // reaches past the text end; it is kept at or after the start.
                if (_text.Length >= pos)
                {
                    _end = Math.Max(pos, _start);
                }
                return;
            }
            // The start is kept at or before the end, so a target beyond the end collapses the
            // range onto its end.
            _start = Math.Min(pos, _end);
        }

        public int MoveEndpointByUnit(TextPatternRangeEndpoint endpoint, TextUnit unit, int count)
        {
            // Returns the signed distance actually moved: characters for Character, words for
            // Word, and 1 or -1 for units such as Line or Document, which jump straight to the
            // text end or start whatever the count; Format never moves.
            switch (unit)
            {
                case TextUnit.Character:
                    // A count of 0 takes the backward branch, which adds nothing and reports 0.
                    if (count > 0)
                        return _moveForwardChar(endpoint, count);
                    else
                        return _moveBackwardChar(endpoint, count);
                case TextUnit.Format:
                    return 0;
                case TextUnit.Word:
                    return _moveWord(endpoint, count);
                default:
                    // Here a count of 0 is treated as backward and jumps to the start.
                    if (count > 0)
                        return _moveToEnd(endpoint);
                    else
                        return _moveToStart(endpoint);
            }
        }

        private int _moveForwardChar(TextPatternRangeEndpoint endpoint, int count)
        {
            if (endpoint == TextPatternRangeEndpoint.End)
            {
                // The end stops at the text length and the start stops at the end, and the return
                // is how far it really went; with a 10-character text, _end at 8 and count 5, _end
                // becomes 10 and 2 is returned.
                if (_end + count <= _text.Length)
                {
                    _end += count;
                    return count;
                }
                int dist = _text.Length - _end;
                _end = _text.Length;
                return dist;
            }
            else
            {
                if (_start + count <= _end)
                {
                    _start += count;
                    return count;
                }
                int dist = _end - _start;
                _start = _end;
                return dist;
            }
        }

        private int _moveBackwardChar(TextPatternRangeEndpoint endpoint, int count)
        {
            // Count is negative here; the end cannot pass below the start and the start cannot
            // pass below 0, and when clamped the method returns the gap that was closed, so _start
            // 3 with count -5 sets _start to 0 and returns 3.
            if (endpoint == TextPatternRangeEndpoint.End)
            {
                if (_end + count >= _start)
                {
                    _end += count;
                    return count;
                }
                int dist = _end - _start;
                _end = _start;
                return dist;
            }
            else
            {
                if (_start + count >= 0)
                {
                    _start += count;
                    return count;
                }
                int dist = _start;
                _start = 0;
                return dist;
            }
        }

        private int _moveWord(TextPatternRangeEndpoint endpoint, int count)
        {
            int result = 0;

            // Each step moves one word; the loop stops at the first step that cannot move and
            // returns the signed count completed so far.
            for (; count > 0; --count)
            {
                if (!_moveWordForward(endpoint))
                    return result;
                else
                    result++;
            }

            for (; count < 0; ++count)
            {
                if (!_moveWordBackward(endpoint))
                    return result;
                else
                    result--;
            }
            return result;
        }

        private bool _moveWordForward(TextPatternRangeEndpoint endpoint)
        {
            // No step is possible when the end already sits at the text end or the start already
            // meets the end.
            if ((endpoint == TextPatternRangeEndpoint.End && _end == _text.Length) ||
                (endpoint == TextPatternRangeEndpoint.Start && _start == _end))
                return false;
            bool skippedWhitespace = false;
            if (endpoint == TextPatternRangeEndpoint.End)
            {
                // The scan passes the rest of the current word and any whitespace, stopping on the
                // first non-whitespace character after whitespace; in "ab cd" the end moves from 0
                // to 3, and with no further word it stops at the text end.
                while (_end < _text.Length)
                {
                    if (char.IsWhiteSpace(_text[_end]))
                        skippedWhitespace = true;
                    else if (skippedWhitespace)
                        break;
                    _end++;
                }
                return true;
            }
            // The start uses the same scan but cannot pass the end.
            while (_start < _end)
            {
                if (char.IsWhiteSpace(_text[_start]))
                    skippedWhitespace = true;
                else if (skippedWhitespace)
                    break;
                _start++;
            }
            return true;
        }

        private bool _moveWordBackward(TextPatternRangeEndpoint endpoint)
        {
            // No step is possible when the end already meets the start or the start is at 0.
            if ((endpoint == TextPatternRangeEndpoint.End && _end == _start) ||
                (endpoint == TextPatternRangeEndpoint.Start && _start == 0))
                return false;
            bool skippedWhitespace = false;
            if (endpoint == TextPatternRangeEndpoint.Start)
            {
                // Scanning back passes the word before the position and stops once a
                // non-whitespace character appears after whitespace, leaving the position just
                // after it; in "ab cd" the start moves from 5 to 2.
                while (_start > 0)
                {
                    // The backward scan reads the character just before the current position, so it
                    // stays within the text even at the text length.
                    if (char.IsWhiteSpace(_text[_start - 1]))
                        skippedWhitespace = true;
                    else if(skippedWhitespace)
                        break;
                    _start--;
                }
                return true;
            }
            // The end scans back the same way but cannot pass the start.
            while (_end > _start)
            {
                if (char.IsWhiteSpace(_text[_end - 1]))
                    skippedWhitespace = true;
                else if (skippedWhitespace)
                    break;
                _end--;
            }
            return true;
        }

        private int _moveToEnd(TextPatternRangeEndpoint endpoint)
        {
            // Reports 1 when the endpoint moved and 0 when it was already there; the start jumps
            // to the end of the range, not to the text end.
            if ((endpoint == TextPatternRangeEndpoint.End && _end == _text.Length) ||
                (endpoint == TextPatternRangeEndpoint.Start && _start == _end))
                return 0;
            if (endpoint == TextPatternRangeEndpoint.End)
                _end = _text.Length;
            else
                _start = _end;
            return 1;
        }

        private int _moveToStart(TextPatternRangeEndpoint endpoint)
        {
            // Mirrors the forward jump: the start goes to 0, the end collapses onto the start, and
            // -1 is reported for a move.
            if ((endpoint == TextPatternRangeEndpoint.End && _end == _start) ||
                (endpoint == TextPatternRangeEndpoint.Start && _start == 0))
                return 0;
            if (endpoint == TextPatternRangeEndpoint.Start)
                _start = 0;
            else
                _end = _start;
            return -1;
        }

        #endregion

        #region unused ITextRangeProvider methods

        public void AddToSelection()
        {//selection not supported
        }

        public void RemoveFromSelection()
        {//selection not supported
        }

        public void ScrollIntoView(bool alignToTop)
        {//not supported
        }

        public void Select()
        {//not supported
        }

        #endregion
    }
}
