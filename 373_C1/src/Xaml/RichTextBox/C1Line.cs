/*
 * Represents one laid-out line of a flow view as an ordered list of fragments, and maps between
 * that line and screen positions. Add, Remove and BreakFragment keep the line's two widths current
 * and mark height and punctuation width dirty; the Height, Baseline and PunctuationWidth getters
 * recompute them on the next read. Break shortens the line from its end at a break opportunity,
 * and Justify spreads spare width over inner spaces. GetElementFromPoint and GetPositionFromPoint
 * turn a point into an element or caret pointer, taking alignment and right-to-left flow into
 * account. Lines link to their neighbours through Next and Previous.
 */
using C1.Xaml.RichTextBox.Documents;
using System;
using System.Globalization;
using Windows.Foundation;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;


namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Represents single line in the <see cref="C1FlowView"/> control.
    /// </summary>
    public class C1Line
    {
        /// <summary>
        /// Fragments in visual order; Width and TotalWidth are only kept in step when the list is
        /// changed through Add, Remove and BreakFragment.
        /// </summary>
        private List<C1LineFragment> _fragments = new List<C1LineFragment>();
        /// <summary>
        /// Generation the fragment positions were last synced to; UpdateFragments passes it to each
        /// fragment and then advances it.
        /// </summary>
        private TextGeneration _fragmentsGeneration;
        private double _height;
        private double _baseline;
        private double _punctuationWidth;
        /// <summary>
        /// Set by every change to the fragment list and cleared by the getter that recomputes the
        /// cached value, so recalculation happens at most once per change.
        /// </summary>
        private bool _dirtyHeight;
        private bool _dirtyPunctuationWidth;
        /// <summary>
        /// Doubly linked neighbours; the Next and Previous setters keep both directions consistent.
        /// </summary>
        private C1Line _next;
        private C1Line _previous;
        /// <summary>
        /// Target width that Justify stretches the inner spaces to fill.
        /// </summary>
        internal double AvailableWidth;
        internal bool ValidLayout = true;
        internal bool CanSpanPresenters;
        internal bool SpansPresenters;
        internal bool ValidPaint;
        internal bool ForceBreak;
        internal bool ForcePageBreak;
        /// <summary>
        /// Cleared by CleanPaint.
        /// </summary>
        internal List<List<C1LineFragment>> DeferredText = new List<List<C1LineFragment>>();
        internal Canvas Canvas;
        /// <summary>
        /// Base offset of RelativeLeft for every alignment, including lines that expand.
        /// </summary>
        internal double NegativeIndent;

        internal C1Line(C1FlowView parent)
        {
            Parent = parent;
            // The starting generation comes from the parent element, while UpdateFragments later
            // takes it from the view manager's document.
            _fragmentsGeneration = parent.Element.LastGeneration;
        }

        /// <summary>
        /// Gets the collection of the fragments contained in this line.
        /// </summary>
        public IEnumerable<C1LineFragment> Fragments
        {
            get { return _fragments; }
        }

        /// <summary>
        /// Gets the <see cref="C1FlowView"/> that owns the current <see cref="C1Line"/> instance.
        /// </summary>
        public C1FlowView Parent { get; private set; }

        /// <summary>
        /// Gets the width of the line without spaces at the end of the line.
        /// </summary>
        public double Width { get; internal set; }

        /// <summary>
        /// Gets the total width of the line.
        /// </summary>
        public double TotalWidth { get; internal set; }

        internal double FinalWidth
        {
            // A line holding only one block takes the full container width at its Top; any other
            // line reports TotalWidth, which includes trailing whitespace.
            get
            {
                if (Expands)
                {
                    return Parent.GetContainerSize(Top).Width;
                }
                else
                {
                    return TotalWidth;
                }
            }
        }

        internal double PunctuationWidth
        {
            // Computed lazily by UpdatePunctuationWidth the first time it is read after a change.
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

        internal bool Expands
        {
            get
            {
                // An empty line does not expand, and neither does a line with a block among other
                // fragments.
                return _fragments.Count == 1 && _fragments[0].Element is C1Block;
            }
        }

        /// <summary>
        /// Gets next <see cref="C1Line"/> instance.
        /// </summary>
        /// <returns>Next line.</returns>
        public C1Line Next
        {
            get
            {
                return _next;
            }
            // Setting A.Next = B also sets B.Previous = A; the inequality checks stop the two
            // setters from calling each other without end. Assigning null does not clear the old
            // neighbour's back link.
            internal set
            {
                _next = value;
                if (_next != null && _next.Previous != this)
                {
                    _next.Previous = this;
                }
            }
        }

        /// <summary>
        /// Gets previous <see cref="C1Line"/> instance.
        /// </summary>
        /// <returns>Previous line.</returns>
        public C1Line Previous
        {
            get
            {
                return _previous;
            }
            internal set
            {
                _previous = value;
                if (_previous != null && _previous.Next != this)
                {
                    _previous.Next = this;
                }
            }
        }

        /// <summary>
        /// Gets the position of the top side of the current <see cref="C1Line"/> instance.
        /// </summary>
        /// <returns>Offset from the origin of the parent view.</returns>
        public double Top
        {
            // Absolute position, obtained by adding the parent view's origin to RelativeTop.
            get { return Parent.Origin.Y + RelativeTop; }
        }

        /// <summary>
        /// Gets the relative position of the top side of the line to the top side of the text.
        /// </summary>
        public double RelativeTop { get; internal set; }

        /// <summary>
        /// Gets the position of the left side of the current <see cref="C1Line"/> instance.
        /// </summary>
        /// <returns>Offset from the origin of the parent view.</returns>
        public double Left
        {
            get { return Parent.Origin.X + RelativeLeft; }
        }

        /// <summary>
        /// Gets the relative position of the left side of the line to the left side of the text.
        /// </summary>
        public double RelativeLeft
        {
            // Uses Width, which excludes trailing whitespace, so trailing spaces do not shift
            // centred or right-aligned text. For a container 500 wide and Width 300, Center gives
            // NegativeIndent + 100 and Right gives NegativeIndent + 200; a line wider than the
            // container is clamped to NegativeIndent.
            get
            {
                if (!Expands)
                {
                    switch (Parent.Element.GetValue<C1TextAlignment>(C1Block.TextAlignmentProperty))
                    {
                        case C1TextAlignment.Center:
                            return NegativeIndent + Math.Max((Parent.GetContainerSize(Top).Width - Width) / 2, 0);
                        case C1TextAlignment.Right:
                            return NegativeIndent + Math.Max(Parent.GetContainerSize(Top).Width - Width, 0);
                    }
                }

                return NegativeIndent;
            }
        }

        internal double LineSpacing
        {
            // Takes the spacing from the block at the first caret position, or from that element's
            // parent block, and otherwise uses 1. It needs at least one fragment, because
            // FirstCaretPosition calls First().
            get
            {
                if (this.FirstCaretPosition.Element is C1Block)
                {
                    return (this.FirstCaretPosition.Element as C1Block).LineSpacing;
                }
                else if (this.FirstCaretPosition.Element.Parent is C1Block)
                {
                    return (this.FirstCaretPosition.Element.Parent as C1Block).LineSpacing;
                }
                else
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// Gets the height of the line.
        /// </summary>
        /// <returns>Height of the line.</returns>
        public double Height
        {
            get
            {
                // Shares one dirty flag with Baseline, so reading either property recomputes both.
                if (_dirtyHeight)
                {
                    _dirtyHeight = false;
                    UpdateHeightAndBaseline();
                }

                return _height;
            }
        }

        internal double CalculateHeightWithLineHeight()
        {
            // For example, Height 20 with LineSpacing 1.5 gives 30.
            if (Fragments.Count() == 1 && Fragments.First().Text == "" && TotalWidth > 0)
            {
                return Height; // a single empty fragment with a width gets no line spacing
            }
            return Height * LineSpacing;
        }

        /// <summary>
        /// Gets the height of the letter "X" for the font of the parent element.
        /// </summary>
        /// <returns>The height of the letter "X" of the font of the parent element.</returns>
        public double XHeight
        {
            // Uses the font of the parent element, not the fonts of the individual fragments.
            get
            {
                var run = Parent.Element;
                var fontFamily = TextHelper.GetFontFamilyInfo(run.FontFamilyCode);
                return run.FontSize * fontFamily.XHeight;
            }
        }

        /// <summary>
        /// Gets the baseline position of the letters placed on the current <see cref="C1Line"/>.
        /// </summary>
        /// <returns>The height of the line from the top of the line to the baseline.</returns>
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

        internal C1TextPointer Start { get; set; }

        internal C1TextPointer End { get; set; }

        internal void UpdateFragments()
        {
            // A null Transform leaves both the fragments and the stored generation unchanged.
            if (_fragmentsGeneration.Transform == null)
            {
                return; // document generation was reset
            }

            foreach (var fragment in _fragments)
            {
                fragment.UpdatePosition(_fragmentsGeneration);
            }

            // Advancing the generation after the update means the next call starts from the newer
            // generation.
            _fragmentsGeneration = Parent.ViewManager.Document.LastGeneration;
        }

        /// <summary>
        /// Gets the last caret position that could be set in the last line fragment of the current <see cref="C1Line"/>.
        /// </summary>
        /// <returns>Last accessible caret position.</returns>
        internal C1TextPointer LastCaretPosition
        {
            get
            {
                // If the last fragment ends just after a newline, the caret steps back one
                // position so it sits before that newline. Requires a non-empty line.
                var result = Fragments.Last().End;
                if (Equals(result.PreviousSymbol, '\n'))
                {
                    result = result.GetPositionAtOffset(-1);
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the first caret position that could be set in the first line fragment of the current <see cref="C1Line"/>.
        /// </summary>
        /// <returns>First accessible caret position.</returns>
        internal C1TextPointer FirstCaretPosition
        {
            get
            {
                // If the first fragment starts on a newline, the caret steps forward past it.
                // Requires a non-empty line.
                var result = Fragments.First().Start;
                if (Equals(result.Symbol, '\n'))
                {
                    result = result.GetPositionAtOffset(1);
                }

                return result;
            }
        }

        internal void Add(C1LineFragment fragment)
        {
            _fragments.Add(fragment);
            fragment.Parent = this;
            // TotalWidth always grows, but Width only catches up when a visible fragment or a tab
            // arrives. This keeps trailing plain whitespace out of Width and counts inner spaces
            // once text follows them. Adding "foo" (30) and then " " (5) gives TotalWidth 35 and
            // Width 30; adding "bar" (30) after that gives 65 for both.
            TotalWidth += fragment.Width;

            if (!fragment.Whitespace || fragment.Tab)
            {
                Width = TotalWidth;
            }

            _dirtyHeight = true;
            _dirtyPunctuationWidth = true;
        }

        /// <summary>
        /// Drops every fragment from start to the end and undoes their views' relative origin.
        /// Width is then rebuilt from TotalWidth by subtracting the whitespace fragments left at
        /// the new end.
        /// </summary>
        private void Remove(int start)
        {
            for (int i = start; i < _fragments.Count; i++)
            {
                TotalWidth -= _fragments[i].Width;
                _fragments[i].View.UndoRelativeOrigin();
            }

            Width = TotalWidth;
            _fragments.RemoveRange(start, _fragments.Count - start);

            for (int i = _fragments.Count - 1; i >= 0 && _fragments[i].Whitespace; i--)
            {
                Width -= _fragments[i].Width;
            }

            _dirtyHeight = true;
            _dirtyPunctuationWidth = true;
        }

        /// <summary>
        /// Shortens a fragment at a run offset and removes the width it lost from the line totals.
        /// Width only changes when the shortened fragment is not whitespace. Height is not marked
        /// dirty here.
        /// </summary>
        private void BreakFragment(C1LineFragment fragment, int index)
        {
            var fragmentWidth = fragment.Width;
            fragment.Remove(index);
            TotalWidth -= fragmentWidth - fragment.Width;
            if (!fragment.Whitespace)
            {
                Width -= fragmentWidth - fragment.Width;
            }

            _dirtyPunctuationWidth = true;
        }

        /// <summary>
        /// Returns true when it shortened the line and false when nothing may be removed. It first
        /// looks for a break inside runs and then between fragments, scanning from the end. Lines
        /// flagged with Japanese characters skip both searches and go straight to cutting the last
        /// fragment.
        /// </summary>
        internal bool Break()
        {
            if (!HasJapaneseCharacter)
            {
                // Seek a line break opportunity from the end of the line
                for (var i = _fragments.Count - 1; i >= 0; i--)
                {
                    var current = _fragments[i];
                    if (current.Element is C1Run)
                    {
                        // Seek a break opportunity from within C1Run elements
                        C1Run run = current.Element as C1Run;
                        // Tests each character pair (j-1, j) from the end back toward the start. j
                        // never reaches Start, so the fragment keeps at least one character. For a
                        // fragment covering offsets 10 to 20, j runs from 19 down to 11.
                        for (var j = current.End.Offset - 1; j > current.Start.Offset; j--)
                        {
                            if (IsLineBreakOpportunity(run.Text[j - 1], run.Text[j]))
                            {
                                // Fragments after the current one are removed before the current
                                // one is cut at j.
                                Remove(i + 1);
                                BreakFragment(current, j);
                                return true;
                            }
                        }
                    }

                    // Seek a break opportunity between line fragments
                    var previous = i - 1;
                    // Skips empty fragments with zero width, so that the break test compares real
                    // neighbours.
                    while (previous >= 0 && _fragments[previous].Length == 0 && _fragments[previous].Width == 0.0)
                    {
                        previous--;
                    }

                    if (previous >= 0 && IsLineBreakOpportunity(_fragments[previous], current))
                    {
                        // Breaking between fragments removes the current fragment and everything
                        // after it.
                        Remove(i);
                        return true;
                    }
                }
            }

            // Try to break the last fragment in a middle, if line break opportunity wasn't found before
            var last = _fragments.Last();
            if ((_fragments.Count > 1 || last.End.Offset - last.Start.Offset > 1) && !last.NoBreakBefore && (_fragments.Count <= 1 || !_fragments[_fragments.Count - 2].NoBreakAfter))
            {
                if (last.End.Offset <= last.Start.Offset + 1)
                {
                    Remove(_fragments.Count - 1);
                    return true;
                }
                else
                {
                    BreakFragment(last, last.End.Offset - 1);
                    return true;
                }
            }

            // Reached, for example, by a single one-character fragment, which can never be split.
            return false;
        }

        /// <summary>
        /// Skips trailing whitespace and sums the widths of the remaining fragments. Walking
        /// leftward, it collects non-fixed whitespace with positive width until it meets a tab; the
        /// tab and any spaces to its left are not stretched. Each collected space gets an equal
        /// share of AvailableWidth minus the sum and becomes FixedWidth. For example,
        /// AvailableWidth 400, a sum of 370 and three spaces gives +10 each; a negative difference
        /// shrinks them. Width and TotalWidth are not updated.
        /// </summary>
        internal void Justify()
        {
            // Seek the last not space fragment
            var i = _fragments.Count - 1;
            while (i >= 0 && _fragments[i].Whitespace)
            {
                i--;
            }

            // Search for all fragments with whitespaces at the end of each
            List<C1LineFragment> whitespaces = new List<C1LineFragment>();
            double totalWidth = 0;
            bool includeSpaces = false;
            while (i >= 0)
            {
                var current = _fragments[i];
                totalWidth += current.Width;
                if (!includeSpaces && current.Whitespace && !current.FixedWidth && current.Width > 0)
                {
                    includeSpaces |= current.Tab;
                    if (!includeSpaces)
                    {
                        whitespaces.Add(current);
                    }
                }

                i--;
            }

            if (whitespaces.Count == 0)
            {
                return;
            }

            var deltaWidth = (AvailableWidth - totalWidth) / whitespaces.Count;
            foreach (var whitespace in whitespaces)
            {
                whitespace.Width += deltaWidth;
                whitespace.FixedWidth = true;
            }
        }

        internal void CleanPaint()
        {
            DeferredText.Clear();
        }

        internal C1TextElement GetElementFromPoint(Point point)
        {
            if (_fragments.Count == 0)
            {
                return Parent.Element;
            }

            // Looks up the fragment by its horizontal span. In right-to-left lines x is mirrored
            // as TotalWidth - point.X - PunctuationWidth.
            var index = Algorithms.FindValue(_fragments, f => f.Left, f => f.Left + f.FinalWidth, IsRTL ? TotalWidth - point.X - PunctuationWidth : point.X);
            if (index < 0 || index >= _fragments.Count)
            {
                return Parent.Element;
            }

            var fragment = _fragments[index];
            // A point outside the fragment's vertical band falls back to the parent element, as do
            // an empty line and an out-of-range index.
            if (point.Y >= fragment.Top && point.Y <= fragment.Top + fragment.Height)
            {
                C1TextElementView view = Parent.ViewManager.GetView(fragment.Element);
                if (view != null && (fragment.Element as C1Table != null))
                {
                    // For a table, hit testing continues from the first child view rather than
                    // from the table view.
                    view = view.Children.FirstOrDefault();
                }

                if (view == null)
                {
                    return fragment.Element;
                }

                return view.GetElementFromPoint(point);
            }

            return Parent.Element;
        }

        internal C1TextPointer GetPositionFromPoint(Point point)
        {
            bool firstCharIsArabic = false;
            if (Fragments.Count() > 0 && Fragments.ElementAt(0).Element is C1Run)
            {
                string run = ((C1Run)Fragments.ElementAt(0).Element).Text;
                if (run.Length > 0)
                {
                    firstCharIsArabic = TextHelper.IsArabicCharacter(run[0]) || TextHelper.IsHebrewCharacter(run[0]);
                }
            }

            // The exclusive-or picks right-to-left walking when exactly one of these holds: the
            // line starts with an Arabic or Hebrew character, or the flow is right to left. Hebrew
            // text in a left-to-right box, or Latin text in a right-to-left box, walks from the
            // right; when both or neither hold, the walk goes from the left.
            if (firstCharIsArabic ^ IsRTL)
            {
                // Starts at the right edge, Left + Width, and moves it left by each fragment's
                // width. It picks the first fragment whose left edge reaches point.X, or the last
                // fragment.
                double right = Left + Width;
                foreach (var fragment in Fragments)
                {
                    if (right - fragment.Width <= point.X || fragment == Fragments.Last())
                    {
                        if (fragment.Element is C1Run)
                        {
                            if (right - fragment.Width > point.X)
                            {
                                return FirstCaretPosition;
                            }
                            // point is within the run element, find the closest text symbol
                            var position = FindClosest(fragment.Element as C1Run, right - point.X, fragment.Start.Offset, fragment.End.Offset);
                            // The distance from the right edge is measured inside the run, and the
                            // result is clamped so it never falls before FirstCaretPosition.
                            return position < FirstCaretPosition ? FirstCaretPosition : position;
                        }
                        else
                        {
                            // point is within the another line element, return it's closest position
                            return Parent.ViewManager.GetView(fragment.Element).GetPositionFromPoint(point);
                        }
                    }

                    right -= fragment.Width;
                }
                return FirstCaretPosition;
            }
            else
            {
                double left = Left;
                C1LineFragment previous = null;
                foreach (var fragment in Fragments)
                {
                    // Picks the first fragment whose right edge reaches point.X, or the last
                    // fragment.
                    if (fragment.Width + left >= point.X || fragment == Fragments.Last())
                    {
                        if (fragment.Element is C1Run)
                        {
                            if (fragment.Width + left < point.X)
                            {
                                return LastCaretPosition;
                            }
                            // point is within the run element, find the closest text symbol
                            var run = fragment.Element as C1Run;
                            // A click in the left half of the first character of a hyperlink run
                            // returns the end of the previous fragment, so the caret lands outside
                            // the link.
                            if (fragment.Element.GetClosestParent(p => p is C1Hyperlink) != null && previous != null && point.X < left + TextHelper.Measure(run, fragment, 0, 1) / 2)
                            {
                                return previous.End;
                            }
                            var position = FindClosest(run, point.X - left, fragment.Start.Offset, fragment.End.Offset);
                            // Clamped so the caret never goes past LastCaretPosition, which
                            // excludes a trailing newline.
                            return position > LastCaretPosition ? LastCaretPosition : position;
                        }
                        else
                        {
                            // point is within the another line element, return it's closest position
                            return Parent.ViewManager.GetView(fragment.Element).GetPositionFromPoint(point);
                        }
                    }

                    left += fragment.Width;
                    previous = fragment;
                }
                return LastCaretPosition;
            }
        }

        internal C1LineFragment FindFragment(C1TextPointer position)
        {
            // A position on the boundary between two fragments belongs to the earlier one; a
            // position past every fragment maps to the last fragment, which throws on an empty
            // line.
            return Fragments.FirstOrDefault(f => position <= f.End) ?? Fragments.Last();
        }

        private void UpdateHeightAndBaseline()
        {
            // Folds the fragments in order: _baseline holds the largest ascent so far, and _height
            // - _baseline the largest descent. The Top, Bottom and Middle cases only see the
            // fragments before them.
            _height = _baseline = 0;
            Action<C1LineFragment, double> updateBaseline = (fragment, offset) =>
            {
                // The offset raises the fragment. For a line with baseline 10 and height 14
                // (descent 4), a fragment with baseline 12, height 16 and offset 0 gives baseline
                // 12 and height 12 + max(4, 4) = 16.
                var newBaseline = Math.Max(_baseline, fragment.Baseline - offset);
                _height = newBaseline + Math.Max(_height - _baseline, fragment.Height - fragment.Baseline + offset);
                _baseline = newBaseline;
            };

            foreach (var fragment in Fragments)
            {
                switch (fragment.Element.VerticalAlignment)
                {
                    case C1VerticalAlignment.Baseline:
                        updateBaseline(fragment, 0);
                        break;
                    case C1VerticalAlignment.Bottom:
                        // Aligns the fragment's bottom with the line's bottom: the amount by which
                        // it is taller pushes both baseline and height down.
                        var shift = Math.Max(fragment.Height - _height, 0);
                        _baseline += shift;
                        _height += shift;
                        break;
                    case C1VerticalAlignment.Top:
                        // Grows the height from the top without moving the baseline.
                        _height = Math.Max(_height, fragment.Height);
                        break;
                    case C1VerticalAlignment.Middle:
                        {
                            var xHeight = XHeight;
                            // Centres the fragment half an x-height above the baseline.
                            var middleBaseline = Math.Max(_baseline, fragment.Height / 2 + xHeight / 2);
                            _height = middleBaseline + Math.Max(_height - _baseline, fragment.Height / 2 - xHeight / 2);
                            _baseline = middleBaseline;
                        }

                        break;
                    case C1VerticalAlignment.Sub:
                        // The offset equals the fragment's own descent, so the fragment is lowered
                        // by that descent.
                        updateBaseline(fragment, fragment.Height - fragment.Baseline);
                        break;
                    case C1VerticalAlignment.Super:
                        // A negative offset of one x-height raises the fragment by that much.
                        updateBaseline(fragment, -XHeight);
                        break;
                }
            }

            // Only the height is rounded up (15.2 becomes 16); the baseline keeps its fractional
            // value.
            _height = Math.Ceiling(_height);
        }

        private void UpdatePunctuationWidth()
        {
            _punctuationWidth = 0;
            C1LineFragment fragment = null;
            string text = null;

            // Scans from the end of the line. Fragments with no letter or digit, such as trailing
            // spaces, add their full width. The first fragment that has one stops the scan, adding
            // nothing if it ends with that character; otherwise it adds the measured width of the
            // text after it, so "end." adds the width of ".".
            for (int i = _fragments.Count() - 1; i > -1; i--)
            {
                fragment = _fragments[i];
                text = fragment.Text;
                char c = text.LastOrDefault(ch => char.IsLetter(ch) || char.IsNumber(ch));
                if (c == default(char)) _punctuationWidth += fragment.Width;
                else
                {
                    var index = (text.LastIndexOf(c));
                    if (index == text.Length - 1) break;
                    _punctuationWidth += TextHelper.Measure(text.Substring(index + 1), fragment.FontFamily, fragment.FontWeight, fragment.FontStyle, fragment.FontSize).Width;

                    return;
                }
            }
        }

        private static bool IsLineBreakOpportunity(char a, char b)
        {
            var category1 = CharUnicodeInfo.GetUnicodeCategory(a);
            var category2 = CharUnicodeInfo.GetUnicodeCategory(b);
            // Returns true when a break is allowed between a and b. This holds after a space that
            // is followed by something other than a space, closing punctuation or a CJKV
            // character; after a dash that is followed by something other than a dash or a CJKV
            // character; after closing punctuation; and before opening punctuation. Between two
            // spaces there is no break, so trailing spaces stay on the line.
            if ((category1 != UnicodeCategory.SpaceSeparator || category2 == UnicodeCategory.SpaceSeparator || category2 == UnicodeCategory.ClosePunctuation || TextHelper.IsCJKV(b)) &&
                 (category1 != UnicodeCategory.DashPunctuation || category2 == UnicodeCategory.DashPunctuation || TextHelper.IsCJKV(b)) &&
                category1 != UnicodeCategory.ClosePunctuation && category2 != UnicodeCategory.OpenPunctuation)
            {
                return false;
            }

            return true;
        }

        internal static bool IsLineBreakOpportunity(C1LineFragment fragment1, C1LineFragment fragment2)
        {
            // The no-break flags veto a break. Otherwise a break is always allowed next to a
            // non-run or empty fragment.
            if (fragment1.NoBreakAfter || fragment2.NoBreakBefore)
            {
                return false;
            }

            var run1 = fragment1.Element as C1Run;
            var run2 = fragment2.Element as C1Run;
            // Compares the last character of the first fragment with the first character of the
            // second fragment in their runs.
            return run1 == null || run2 == null || fragment1.Length == 0 || fragment2.Length == 0 ||
                IsLineBreakOpportunity(run1.Text[fragment1.StartOffset + fragment1.Length - 1], run2.Text[fragment2.StartOffset]);
        }

        private static C1TextPointer FindClosest(C1Run run, double point, int start, int end)
        {
            // An empty range or a non-positive distance gives the start offset.
            if (end == start || point <= 0)
            {
                return new C1TextPointer(run, start);
            }

            var font = TextHelper.PackFont(run.FontFamilyCode, run.FontWeightCode, run.FontStyleCode);
            var fontSize = run.FontSize;
            // The walk subtracts half of each character's width plus half of the previous one, so
            // the loop stops once the point falls before the midpoint of character i-1. With
            // characters 10 wide from offset 0, a point of 12 returns offset 1 with direction
            // Forward (left half of char 1), and 7 returns offset 1 with direction Backward (right
            // half of char 0). Neighbouring characters are passed to Measure, with (char)0 at the
            // edges of the run.
            var previousWidth = TextHelper.Measure(run.Text[start], start - 1 >= 0 ? run.Text[start - 1] : (char)0, start + 1 < run.Text.Length ? run.Text[start + 1] : (char)0, font, fontSize) / 2;
            point -= previousWidth;
            var i = start + 1;
            for (; i < end && point >= 0; i++)
            {
                var width = TextHelper.Measure(run.Text[i], i - 1 >= 0 ? run.Text[i - 1] : (char)0, i + 1 < run.Text.Length ? run.Text[i + 1] : (char)0, font, fontSize) / 2;
                point -= width + previousWidth;
                previousWidth = width;
            }

            return new C1TextPointer(run, point >= 0 ? i : i - 1, point < 0 && -point <= previousWidth ? LogicalDirection.Forward : LogicalDirection.Backward);
        }

        [SuppressMessage("Language.Usage", "PUB002:PublicMemberNotCamelCase", Justification = "All members 'IsRTL' are consistent.")]
        internal bool IsRTL
        {
            get
            {
                // Recomputed on every read from Start's element and its ancestors, so Start must
                // be set. True only when an enclosing BeldaTor has a RichTextBox whose flow is
                // right to left.
                var parents = Start.Element.GetParents();
                parents.Add(Start.Element);
                BeldaTor document = parents.FirstOrDefault(p => p is BeldaTor) as BeldaTor;
                if (document != null && document.RichTextBox != null && document.RichTextBox.FlowDirection == FlowDirection.RightToLeft)
                {
                    return true;
                }
                return false;
            }
        }

        internal bool NeedsRefreshLayout
        {
            get
            {
                var parents = Start.Element.GetParents();
                parents.Add(Start.Element);
                BeldaTor document = parents.FirstOrDefault(p => p is BeldaTor) as BeldaTor;
                // True when the RichTextBox's current flow direction differs from its
                // LastFlowDirection.
                if (document != null && document.RichTextBox != null && document.RichTextBox.FlowDirection != document.RichTextBox.LastFlowDirection)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Cache filled on the first read of HasWhitespace. Add and Remove do not reset it; only
        /// the setter replaces it.
        /// </summary>
        private bool? _hasWhitespace;

        internal bool HasWhitespace
        {
            get
            {
                if (_hasWhitespace.HasValue)
                {
                    return _hasWhitespace.Value;
                }
                _hasWhitespace = Fragments.Where(frag => frag.Whitespace).Count() > 0;
                return _hasWhitespace.Value;
            }

            set
            {
                _hasWhitespace = value;
            }
        }

        /// <summary>
        /// When set, Break skips both break-opportunity searches and only cuts at the end of the
        /// line.
        /// </summary>
        internal bool HasJapaneseCharacter { get; set; }
    }
}
