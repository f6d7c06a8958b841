using C1.Xaml.RichTextBox.Documents;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Contains an array of <see cref="C1LineFragment"/> and
    /// associated views.
    /// </summary>
    /// <remarks>
    /// <para>C1Line objects are used to split a long flow item (like a paragraph
    /// associated with a $C1RichTextBox.C1Block element) into several lines,
    /// with each line containing smaller, non-overlapping fragments of the original item.</para>
    /// <para>For example, if a $C1RichTextBox.C1Paragraph object is part of three lines,
    /// then it is represented by three C1Line objects, each containing a <see cref="C1LineFragment"/>
    /// object that maps to a portion of the original paragraph.</para>
    /// </remarks>
    public class C1Line
    {
        /// <summary>
        /// Width that the line occupied without taking into account
        /// spaces at the end of line.
        /// </summary>
        public double Width { get; internal set; }

        /// <summary>
        /// Width that the line occupied, including the spaces
        /// at the end of the line.
        /// </summary>
        public double TotalWidth { get; internal set; }

        internal double FinalWidth
        {
            get
            {
                // A line holding only a block spans the whole container width at this vertical
                // position.
                if (Expands)
                    return Parent.GetContainerSize(Top).Width;

                return TotalWidth;
            }
        }

        internal double AvailableWidth;

        internal bool CanSpanPresenters;
        internal bool SpansPresenters;

        // Pending work.
        private TextGeneration _fragmentsGeneration;
        private double _height, _baseline;
        private double _punctuationWidth;
        private bool _dirtyHeight, _dirtyPunctuationWidth;

        #region Layout methods

        internal bool ValidLayout = true;
        internal bool ValidPaint;

        // When a forced break is present, the Break method breaks
        // the line at that position.
        internal bool ForceBreak;
        internal bool ForcePageBreak;

        internal Canvas Canvas;
        internal List<List<C1LineFragment>> DeferredText = new List<List<C1LineFragment>>();

        internal double NegativeIndent;

        #endregion

        #region Public methods and properties

        internal C1Line(C1FlowView parent)
        {
            Parent = parent;
            _fragmentsGeneration = parent.Element.LastGeneration;
        }

        /// <summary>
        /// Fragments associated with the line.
        /// </summary>
        public IEnumerable<C1LineFragment> Fragments
        {
            get { return _fragments; }
        }

        // Holds the actual fragments.
        private List<C1LineFragment> _fragments = new List<C1LineFragment>();

        /// <summary>
        /// <see cref="C1FlowView"/> that contains this line.
        /// </summary>
        public C1FlowView Parent { get; private set; }

        /// <summary>
        /// Gets or sets the next line or <b>null</b> for the last line.
        /// </summary>
        public C1Line Next
        {
            get { return _next; }
            internal set
            {
                _next = value;
                // The guard stops the two setters from calling each other forever while keeping
                // both links consistent.
                if (_next != null && _next.Previous != this)
                    _next.Previous = this;
            }
        }

        // Holds the next line.
        private C1Line _next;

        /// <summary>
        /// Gets or sets the previous line or <b>null</b> for the first line.
        /// </summary>
        public C1Line Previous
        {
            get { return _previous; }
            internal set
            {
                _previous = value;
                // Same mutual-link rule as Next.
                if (_previous != null && _previous.Next != this)
                    _previous.Next = this;
            }
        }

        // Holds the previous line.
        private C1Line _previous;

        /// <summary>
        /// Top boundary of the line in relation to the parent's <see cref="C1FlowView.Origin"/> point.
        /// </summary>
        public double Top { get { return Parent.Origin.Y + RelativeTop; } }

        /// <summary>
        /// Top boundary of the line in relation to the parent's container.
        /// </summary>
        public double RelativeTop { get; internal set; }

        /// <summary>
        /// Left boundary of the line in relation to the parent's <see cref="C1FlowView.Origin"/> point.
        /// </summary>
        public double Left { get { return Parent.Origin.X + RelativeLeft; } }

        /// <summary>
        /// Left boundary of the line in relation to the parent's container.
        /// </summary>
        public double RelativeLeft
        {
            get
            {
                if (!Expands)
                {
                    var Element = Parent.Element;
                    if (Element.GetValue<C1TextAlignment>(C1Block.TextAlignmentProperty) == C1TextAlignment.Right)
                        return NegativeIndent + Math.Max(Parent.GetContainerSize(Top).Width - Width, 0);

                    if (Element.GetValue<C1TextAlignment>(C1Block.TextAlignmentProperty) == C1TextAlignment.Center)
                        return NegativeIndent + Math.Max((Parent.GetContainerSize(Top).Width - Width) / 2, 0);
                }

                return NegativeIndent;
            }
        }

        // Width of the trailing punctuation at the end of the line.
        internal double PunctuationWidth
        {
            get
            {
                if (_dirtyPunctuationWidth)
                {
                    _dirtyPunctuationWidth = false;
                    UpdatePunctuationWidth();
                }

                return _punctuationWidth;
            }
        }

        /// <summary>
        /// Height of the line.
        /// </summary>
        public double Height
        {
            get
            {
                if (_dirtyHeight)
                {
                    _dirtyHeight = false;
                    UpdateHeightAndBaseline();
                }

                return _height;
            }
        }

        /// <summary>
        /// Height of the x character of the parent element's font, used to calculate superscripts and subscripts.
        /// </summary>
        public double XHeight
        {
            get
            {
                C1.Xaml.RichTextBox.Documents.C1TextElement element = Parent.Element;
                return element.FontSize * TextHelper.GetFontFamilyInfo(element.FontFamilyCode).XHeight;
            }
        }

        /// <summary>
        /// Distance, above the bottom of the line containing this fragment, at which text within the fragment is laid out.
        /// </summary>
        /// <remarks>
        /// In graphical layout systems, the term baseline is the graphical line on which the bottom of most letters sit.
        /// </remarks>
        public double Baseline
        {
            get
            {
                if (_dirtyHeight)
                {
                    _dirtyHeight = false;
                    UpdateHeightAndBaseline();
                }

                return _baseline;
            }
        }

        /// <summary>
        /// Determines if this line contains a single $C1RichTextBox.C1Block.
        /// </summary>
        internal bool Expands
        {
            get { return _fragments.Count == 1 && _fragments[0].Element is C1Block; }
        }
        #endregion

        #region Internal methods and properties

        // Since the text structure might register changes after a line was laid out,
        // this method ensures that fragments are correctly positioned.
        internal void UpdateFragments()
        {
            // With no transform recorded there is nothing to replay; the generation is left
            // unchanged.
            if (_fragmentsGeneration.Transform == null)
                return;
            foreach (C1LineFragment fragment in _fragments)
            {
                fragment.UpdatePosition(_fragmentsGeneration);
            }
            // Records the current generation so the same changes are not applied twice.
            _fragmentsGeneration = Parent.ViewManager.Document.LastGeneration;
        }

        internal C1TextPointer LastCaretPosition
        {
            get
            {
                C1TextPointer position = Fragments.Last().End;
                // A trailing '\n' belongs to the line, but the caret must stop before it.
                if (object.Equals(position.PreviousSymbol, '\n'))
                    return position.GetPositionAtOffset(-1);
                return position;
            }
        }
        internal C1TextPointer FirstCaretPosition
        {
            get
            {
                C1TextPointer position = Fragments.First().Start;
                if (object.Equals(position.Symbol, '\n'))
                    return position.GetPositionAtOffset(1);
                return position;
            }
        }
        internal C1TextPointer Start
        {
            get;
            set;
        }
        internal C1TextPointer End
        {
            get;
            set;
        }

        // Adds a fragment to the line, updating the width.
        internal void Add(C1LineFragment fragment)
        {
            this._fragments.Add(fragment);
            fragment.Parent = this;
            this.TotalWidth += fragment.Width;
            // Trailing whitespace is not counted in Width until a later non-whitespace fragment is
            // added. Tabs always count.
            if (!fragment.Whitespace || fragment.Tab)
                this.Width = TotalWidth;
            _dirtyHeight = _dirtyPunctuationWidth = true;
        }

        // Removes the last fragments starting with the one at start.
        private void Remove(int start)
        {
            for (int i = start; i < _fragments.Count; i++)
            {
                this.TotalWidth -= _fragments[i].Width;
                this._fragments[i].View.UndoRelativeOrigin();
            }
            // Width is reset to TotalWidth and then reduced by the trailing whitespace fragments,
            // matching the rule in Add.
            this.Width = this.TotalWidth;
            this._fragments.RemoveRange(start, _fragments.Count - start);
            for (int i = _fragments.Count - 1; i >= 0 && _fragments[i].Whitespace; i--)
            {
                this.Width -= _fragments[i].Width;
            }
            _dirtyHeight = _dirtyPunctuationWidth = true;
        }

        // Breaks the fragment at the specified index, update the width.
        private void BreakFragment(C1LineFragment fragment, int index)
        {
            double width = fragment.Width;
            fragment.Remove(index);
            // Subtracts only the part cut away. If the fragment shrinks from 50 to 30, TotalWidth
            // drops by 20.
            this.TotalWidth -= width - fragment.Width;
            if (!fragment.Whitespace)
            {
                this.Width -= width - fragment.Width;
            }
            _dirtyPunctuationWidth = true;
        }

        // Breaks the line at an appropiate position.
        internal bool Break()
        {
            for (int i = _fragments.Count - 1; i >= 0; i--)
            {
                C1LineFragment fragment = _fragments[i];
                if (fragment.Element is C1Run)
                {
                    // Check if any offsets have a break opportunity.
                    C1Run run = fragment.Element as C1Run;
                    // Offsets are tried from the end toward the start, so the break is made as
                    // late as possible. The offset equal to Start is skipped, since breaking there
                    // would leave an empty fragment.
                    for (int offset = fragment.End.Offset - 1; offset > fragment.Start.Offset; offset--)
                    {
                        if (IsLineBreakOpportunity(run.Text[offset - 1], run.Text[offset]))
                        {
                            // Fragments after the one being split are dropped first, and then the
                            // split fragment is cut at the opportunity.
                            Remove(i + 1);
                            BreakFragment(fragment, offset);
                            return true;
                        }
                    }
                }

                // Check whether this fragment can be broken after the previous one.
                int j = i - 1;
                // Zero-length, zero-width fragments are skipped so the test compares real
                // neighbours.
                while (j >= 0 && _fragments[j].Length == 0 && _fragments[j].Width == 0)
                {
                    j--;
                }
                if (j >= 0)
                {
                    if (IsLineBreakOpportunity(_fragments[j], fragment))
                    {
                        Remove(i);
                        return true;
                    }
                }
            }

            // As a last resort, break at anywhere.
            C1LineFragment last = _fragments[_fragments.Count - 1];
            // A line holding a single one-character fragment cannot be split; false tells the
            // caller no break was possible.
            if (_fragments.Count > 1 || last.End.Offset - last.Start.Offset > 1)
            {
                if (!last.NoBreakBefore && (_fragments.Count <= 1 || !_fragments[_fragments.Count - 2].NoBreakAfter))
                {
                    // A one-character last fragment is dropped whole; otherwise only its final
                    // character is cut off.
                    if (last.End.Offset == last.Start.Offset + 1)
                        Remove(_fragments.Count - 1);
                    else
                        BreakFragment(last, last.End.Offset - 1);
                    return true;
                }
            }
            return false;
        }

        // Justifies the line. Works like CSS3 text-align-last: justify.
        internal void Justify()
        {
            // Trailing whitespace is excluded from both the stretchable spaces and the summed
            // width.
            var i = _fragments.Count - 1;
            while (i >= 0 && _fragments[i].Whitespace)
                i--;

            var spacesFound = false;
            var spaces = new List<C1LineFragment>();
            var spacesWidth = 0.0;
            while (i >= 0)
            {
                var fragment = _fragments[i];
                spacesWidth += fragment.Width;
                if (!spacesFound && fragment.Whitespace && !fragment.FixedWidth && fragment.Width > 0)
                {
                    // Once a tab is met while scanning right to left, no earlier spaces are
                    // stretched; only spaces after the last tab are widened.
                    spacesFound |= fragment.Tab;
                    if (!spacesFound)
                        spaces.Add(fragment);
                }
                i--;
            }

            if (spaces.Count == 0)
                return;

            // The leftover width is shared equally. With 300 available, content of 260 and 4
            // spaces, each space gains 10. FixedWidth stops a later call from widening them again.
            double extraWidthPerFragment = (AvailableWidth - spacesWidth) / spaces.Count;
            foreach (var s in spaces)
            {
                s.Width += extraWidthPerFragment;
                s.FixedWidth = true;
            }
        }

        internal void CleanPaint()
        {
            DeferredText.Clear();
        }

        internal C1TextElement GetElementFromPoint(Point point)
        {
            if (_fragments.Count == 0)
                return Parent.Element;

            // In RTL the x coordinate is mirrored against the total width. Trailing punctuation is
            // subtracted because it is not rendered on this side.
            int index = Algorithms.FindValue(_fragments, f => f.Left, f => f.Left + f.FinalWidth, IsRTL ? (TotalWidth - point.X - PunctuationWidth) : point.X);
            if (index < 0 || index >= _fragments.Count)
                return Parent.Element;

            var fragment = _fragments[index];
            if (point.Y >= fragment.Top && point.Y <= fragment.Top + fragment.Height)
            {
                var view = Parent.ViewManager.GetView(fragment.Element);
                if (view == null)
                    return fragment.Element;

                return view.GetElementFromPoint(point);
            }

            return Parent.Element;
        }

        #region GetPositionFromPoint

        internal C1TextPointer GetPositionFromPoint(Point point)
        {
            bool isRTL = false;
            // If the first fragment's first character is in an RTL language
            // then we have to change loop direction:
            bool arabicOrHebrew = false;
            if (this.Fragments.Count() > 0 && this.Fragments.ElementAt(0).Element is C1Run)
            {
                string text = ((C1Run)this.Fragments.ElementAt(0).Element).Text;
                if (text.Length > 0)
                {
                    arabicOrHebrew = TextHelper.IsArabicCharacter(text[0])
                                     || TextHelper.IsHebrewCharacter(text[0]);
                }
            }

            // Text that starts with Arabic or Hebrew in an RTL box reads left to right again, so
            // the two flags cancel.
            isRTL = arabicOrHebrew ^ this.IsRTL; // XOR
            if (isRTL)
            {
                // Walks fragments from the right edge leftward; start is the right edge of the
                // current fragment.
                double start = this.Left + this.Width;
                foreach (var fragment in Fragments)
                {
                    if (start - fragment.Width <= point.X || fragment == Fragments.Last())
                    {
                        if (fragment.Element is C1Run)
                        {
                            if (start - fragment.Width > point.X)
                            {
                                return FirstCaretPosition;
                            }
                            C1Run run = fragment.Element as C1Run;
                            C1TextPointer result = FindClosest(run, start - point.X, fragment.Start.Offset, fragment.End.Offset);
                            // Clamped so the caret never lands before a leading '\n' of the line.
                            return result < FirstCaretPosition ? FirstCaretPosition : result;
                        }
                        return Parent.ViewManager.GetView(fragment.Element).GetPositionFromPoint(point);
                    }
                    start -= fragment.Width;
                }
                return FirstCaretPosition;
            }

            // LTR path
            double end = Left;
            C1LineFragment previous = null;

            foreach (var fragment in Fragments)
            {
                if (fragment.Width + end >= point.X || fragment == Fragments.Last())
                {
                    if (fragment.Element is C1Run)
                    {
                        if ((fragment.Width + end) < point.X)
                        {
                            return LastCaretPosition;
                        }
                        C1Run run = fragment.Element as C1Run;
                        // Inside a hyperlink, a click on the left half of its first character
                        // returns the end of the previous fragment, so the caret stays outside the
                        // link.
                        if (run.GetParents().Where(p => p is C1Hyperlink).Count() > 0 && previous != null)
                        {
                            if (point.X < (end + TextHelper.Measure(run, fragment, 0, 1) / 2))
                            {
                                return previous.End;
                            }
                        }
                        C1TextPointer result = FindClosest(run, point.X - end, fragment.Start.Offset, fragment.End.Offset);
                        // Clamped so the caret never lands after a trailing '\n' of the line.
                        return result > LastCaretPosition ? LastCaretPosition : result;
                    }
                    return Parent.ViewManager.GetView(fragment.Element).GetPositionFromPoint(point);
                }
                end += fragment.Width;
                previous = fragment;
            }

            return LastCaretPosition;
        }

        #endregion

        internal C1LineFragment FindFragment(C1TextPointer position)
        {
            // Falls back to the last fragment when the position lies after every fragment.
            // Fragments must not be empty here.
            return Fragments.FirstOrDefault(f => position <= f.End) ?? Fragments.Last();
        }

        #region Unlimited Height

        // Update the line height taking into account vertical aligns
        private void UpdateHeightAndBaseline()
        {
            _height = _baseline = 0;
            Action<C1LineFragment, double> applyAlign = (fragment, offset) =>
                {
                    // Raises the baseline if this fragment needs more room above it, then grows
                    // the height so the part below the baseline also fits. A shifted fragment
                    // (offset) moves room from above to below.
                    double baseline = Math.Max(_baseline, fragment.Baseline - offset);
                    _height = baseline + Math.Max(_height - _baseline, fragment.Height - fragment.Baseline + offset);
                    _baseline = baseline;
                };
            foreach (var fragment in this.Fragments)
            {
                switch (fragment.Element.VerticalAlignment)
                {
                    case C1VerticalAlignment.Baseline:
                        applyAlign(fragment, 0);
                        break;
                    case C1VerticalAlignment.Bottom:
                        // Bottom-aligned fragments only extend the line upward; both height and
                        // baseline grow by the amount the fragment exceeds the current height.
                        double bottomAlign = Math.Max(fragment.Height - _height, 0);
                        _baseline += bottomAlign;
                        _height += bottomAlign;
                        break;
                    case C1VerticalAlignment.Top:
                        _height = Math.Max(_height, fragment.Height);
                        break;
                    case C1VerticalAlignment.Middle:
                        double xHeight = XHeight;
                        // Centres the fragment on half the x-height above the baseline. For height
                        // 20 and x-height 8, 14 is needed above the baseline and 6 below.
                        double middleAlign = Math.Max(_baseline, fragment.Height / 2 + xHeight / 2);
                        _height = middleAlign + Math.Max(_height - _baseline, fragment.Height / 2 - xHeight / 2);
                        _baseline = middleAlign;
                        break;
                    case C1VerticalAlignment.Sub:
                        // Subscript: offset equals the fragment's descent, so its baseline sits
                        // that far below the line's baseline.
                        applyAlign(fragment, fragment.Height - fragment.Baseline);
                        break;
                    case C1VerticalAlignment.Super:
                        // Superscript: a negative offset raises the fragment by one x-height.
                        applyAlign(fragment, -XHeight);
                        break;
                }
            }

            // Rounded up so stacked lines land on whole pixels and never overlap.
            _height = Math.Ceiling(_height);
        }
        #endregion

        #region Punctuation Trimming

        private void UpdatePunctuationWidth()
        {
            _punctuationWidth = 0;
            C1LineFragment last = null;
            int index = _fragments.Count();
            string s = null;
            // We want to trim out of the rendering trailing characters that are not letters (generally comma and periods,
            // but also question marks and similar).
            while (index-- > 0)
            {
                last = _fragments[index];
                s = last.Text;
                var lastChar = s.LastOrDefault(c => Char.IsLetter(c) || Char.IsNumber(c));
                // No letter or digit in this fragment, so the whole fragment counts as trailing
                // punctuation and the scan moves on to the previous fragment.
                if (lastChar == 0)
                {
                    _punctuationWidth += last.Width;
                    continue;
                }
                // LastIndexOf finds the last occurrence of that character, which is the last
                // letter or digit. Everything after it is measured as punctuation. For "end?!"
                // only "?!" is measured.
                var lastCharIndex = s.LastIndexOf(lastChar);
                // Fragment ends in a letter or digit, so nothing more is trailing and earlier
                // fragments are not examined.
                if (lastCharIndex == s.Length - 1)
                    break;
                _punctuationWidth += TextHelper.Measure(s.Substring(lastCharIndex + 1), last.FontFamily, last.FontWeight, last.FontStyle, last.FontSize);
                break;
            }
        }
        #endregion

        private static bool IsLineBreakOpportunity(char a, char b)
        {
            var catA = CharUnicodeInfo.GetUnicodeCategory(a);
            var catB = CharUnicodeInfo.GetUnicodeCategory(b);
            return catA == UnicodeCategory.SpaceSeparator && catB != UnicodeCategory.SpaceSeparator && catB != UnicodeCategory.ClosePunctuation && !TextHelper.IsCJKV(b) ||
                 catA == UnicodeCategory.DashPunctuation && catB != UnicodeCategory.DashPunctuation && !TextHelper.IsCJKV(b) ||
                 catA == UnicodeCategory.ClosePunctuation || catB == UnicodeCategory.OpenPunctuation;
        }

        internal static bool IsLineBreakOpportunity(C1LineFragment fragment1, C1LineFragment fragment2)
        {
            if (fragment1.NoBreakAfter || fragment2.NoBreakBefore)
                return false;

            C1Run run1 = fragment1.Element as C1Run;
            C1Run run2 = fragment2.Element as C1Run;
            return run1 == null || run2 == null || fragment1.Length == 0 || fragment2.Length == 0
                || IsLineBreakOpportunity(run1.Text[fragment1.StartOffset + fragment1.Length - 1], run2.Text[fragment2.StartOffset]);
        }

        #region Point Translation

        // Given a character width map, calculates the distance between two points and returns
        // the offset of the character closest to it.
        private static C1TextPointer FindClosest(C1Run run, double point, int start, int end)
        {
            // Short circuit - for whichever reason the run is empty or lastly+first character of two lines
            if (end == start || point <= 0)
                return new C1TextPointer(run, start);

            // Pack the font to measure per character.
            uint font = TextHelper.PackFont(run.FontFamilyCode, run.FontWeightCode, run.FontStyleCode);
            double size = run.FontSize;
            // Neighbouring characters are passed so the measurement accounts for context such as
            // kerning. '\0' stands in past either end of the run text.
            double previous = TextHelper.Measure(run.Text[start], start - 1 >= 0 ? run.Text[start - 1] : '\0', start + 1 < run.Text.Length ? run.Text[start + 1] : '\0', font, size) / 2;
            // We are comparing against midpoints, so we substract previous/2 first.
            point -= previous;

            // Each step subtracts half of the previous and half of the current width, the distance
            // between two character midpoints. With widths 10 and 6, moving from the first to the
            // second midpoint costs 5 + 3 = 8.
            int offset = start + 1;
            while (offset < end && point >= 0)
            {
                double current = TextHelper.Measure(run.Text[offset], offset - 1 >= 0 ? run.Text[offset - 1] : '\0', offset + 1 < run.Text.Length ? run.Text[offset + 1] : '\0', font, size) / 2;
                point -= (current + previous);
                previous = current;
                offset++;
            }

            // Lands on offset when the point is still past the last midpoint; otherwise steps back
            // one. Forward direction only when the overshoot is within the last half-width, so the
            // caret sticks to the following character.
            return new C1TextPointer(run, point >= 0 ? offset : offset - 1, point < 0 && -point <= previous ? LogicalDirection.Forward : LogicalDirection.Backward);
        }
        #endregion

        /// <summary>
        /// Indicates if this line is laid out right to left.
        /// </summary>
        internal bool IsRTL
        {
            get
            {
                List<C1TextElement> parents = Start.Element.GetParents();
                parents.Add(Start.Element);
                BeldaTor document = parents.FirstOrDefault(p => p is C1.Xaml.RichTextBox.Documents.BeldaTor) as BeldaTor;
                if (document != null && document.RichTextBox != null && document.RichTextBox.FlowDirection == Windows.UI.Xaml.FlowDirection.RightToLeft)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Indicates if flow direction has changed around between line drawing.
        /// A force layout should happen.
        /// </summary>
        internal bool NeedsRefreshLayout
        {
            get
            {
                List<C1TextElement> parents = Start.Element.GetParents();
                parents.Add(Start.Element);
                BeldaTor document = parents.FirstOrDefault(p => p is C1.Xaml.RichTextBox.Documents.BeldaTor) as BeldaTor;
                if (document != null && document.RichTextBox != null
                    && document.RichTextBox.FlowDirection != document.RichTextBox.LastFlowDirection)
                {
                    return true;
                }

                return false;
            }
        }
        #endregion
    }
}
