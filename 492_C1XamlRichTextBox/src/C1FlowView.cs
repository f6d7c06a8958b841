/*
 * Lays out a block's content as an ordered list of C1Line objects and answers hit-testing,
 * caret-rectangle and caret-movement queries by locating the right line with Algorithms.FindValue
 * and delegating to that line or to the fragment's own view. Layout walks text positions and
 * reuses each old line still valid under the same width, start and page, and otherwise calls
 * FlowLine, which lets child views lay themselves inline and then breaks or justifies the line.
 * Page boundaries come from GetAvailableSize and ViewManager.GetPresenterTop, so a line that would
 * cross a page can be pushed onto the next one. InvalidateLayout only marks lines invalid, and the
 * next Layout rebuilds them. Minimum and preferred widths are cached from the current lines and
 * recomputed lazily after each Layout. PaintOverride draws the lines inside the viewport onto
 * per-line canvases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Text;

namespace C1.Xaml.RichTextBox
{
    public class C1FlowView : C1TextElementView
    {
        /// <summary>
        /// Starts true and is set back to true at the end of every Layout, so the next width read
        /// recomputes from the new lines.
        /// </summary>
        private bool _invalidWidths = true;
        /// <summary>
        /// Kept in document order, with Previous and Next links set during Layout; the last line's
        /// Next is cleared after each pass.
        /// </summary>
        private List<C1Line> _lines;
        /// <summary>
        /// Minimum is the widest run of fragments with no break opportunity; preferred is the
        /// widest line when only forced breaks wrap.
        /// </summary>
        private double _minimumWidth, _preferredWidth;

        public C1FlowView(C1RichTextViewManager viewManager, C1.Xaml.RichTextBox.Documents.C1TextElement element) :
            base(viewManager, element)
        {
            _lines = new List<C1Line>();
        }

        #region Public API

        public IEnumerable<C1Line> Lines
        {
            get { return _lines; }
        }

        #endregion Public API

        #region Width & Sizing

        /// <summary>
        /// Computed lazily together with MinimumWidth; one UpdateWidths call refreshes both caches.
        /// </summary>
        internal override double PreferredWidth
        {
            get
            {
                if (_invalidWidths) {
                    UpdateWidths();
                    _invalidWidths = false;
                }
                return _preferredWidth;
            }
        }

        internal override double MinimumWidth
        {
            get
            {
                if (_invalidWidths) {
                    UpdateWidths();
                    _invalidWidths = false;
                }
                return _minimumWidth;
            }
        }

        /// <summary>
        /// The unbreakable segment width carries across line boundaries, because soft-wrapped lines
        /// may rejoin at a wider width. Soft-wrapped line widths are likewise summed until a line
        /// with ForceBreak ends the logical line. Example: lines of total width 100 and 80 where
        /// the second forces a break give a preferred width of 180.
        /// </summary>
        private void UpdateWidths()
        {
            _preferredWidth = _minimumWidth = 0;
            C1LineFragment prevFragment = null;
            double segmentWidth = 0, lineWidth = 0;
            foreach (var line in _lines) {
                foreach (var fragment in line.Fragments) {
                    // A break opportunity ends the current segment, so the segment only counts
                    // fragments that must stay together.
                    if (prevFragment != null && C1Line.IsLineBreakOpportunity(prevFragment, fragment)) {
                        _minimumWidth = Math.Max(_minimumWidth, segmentWidth);
                        segmentWidth = 0;
                    }
                    // A nested block brings its own minimum and breaks the segment on both sides
                    // instead of adding its width.
                    if (fragment.Element is C1Block) {
                        _minimumWidth = Math.Max(fragment.View.MinimumWidth, _minimumWidth);
                        segmentWidth = 0;
                    } else {
                        segmentWidth += fragment.Width;
                    }
                    prevFragment = fragment;
                }
                // When a block ends the line, its preferred width replaces the accumulated width
                // rather than adding to it.
                if (prevFragment.Element is C1Block) {
                    lineWidth = prevFragment.View.PreferredWidth;
                } else {
                    lineWidth += line.TotalWidth;
                }
                if (line.ForceBreak) {
                    _preferredWidth = Math.Max(lineWidth, _preferredWidth);
                    lineWidth = 0;
                }
            }
            // The trailing logical line and segment have no closing break, so they are folded in
            // here.
            _preferredWidth = Math.Max(lineWidth, _preferredWidth);
            _minimumWidth = Math.Max(segmentWidth, _minimumWidth);
        }

        #endregion Width & Sizing

        #region Lines

        /// <summary>
        /// FindRange supplies candidate lines; the filter drops a line whose bottom only touches
        /// the requested top, but keeps zero-height lines so empty lines at that edge still paint.
        /// </summary>
        public IEnumerable<C1Line> GetLinesBetween(double top, double bottom)
        {
            foreach (var line in Algorithms.FindRange(_lines, i => i.Top, i => i.Top + i.Height, top, bottom)) {
                if (line.Top + line.Height > top || line.Height == 0) {
                    yield return line;
                }
            }
        }

        #endregion Lines

        #region Public API

        internal override C1TextPointer GetPositionFromPoint(Point point)
        {
            if (_lines.Count == 0)
                return Element.ContentStart;

            // An index outside the list is clamped, so points above the first or below the last
            // line snap to the nearest line.
            int index = Algorithms.FindValue(_lines, i => i.Top, i => i.Top + i.Height, point.Y);
            index = Math.Max(0, Math.Min(index, _lines.Count - 1));
            var line = _lines[index];
            return line.GetPositionFromPoint(point);
        }

        internal override C1TextElement GetElementFromPoint(Point point)
        {
            if (_lines.Count == 0)
                return Element;

            int index = Algorithms.FindValue(_lines, i => i.Top, i => i.Top + i.Height, point.Y);
            // Unlike GetPositionFromPoint, a point outside every line, vertically or horizontally,
            // resolves to the block element itself.
            if (index < 0 || index >= _lines.Count) return Element;

            var line = _lines[index];

            if (line.Left > point.X || (line.Left + line.FinalWidth) < point.X) return Element;

            return line.GetElementFromPoint(point);
        }

        internal override Rect GetRectFromPosition(C1TextPointer position)
        {
            if (_lines.Count == 0)
                return new Rect(Origin, Origin);

            // Lines are searched by text position here rather than by vertical coordinate.
            int lineIndex = Algorithms.FindValue(_lines, l => l.Start, l => l.End, position);
            lineIndex = Math.Max(Math.Min(lineIndex, _lines.Count - 1), 0);
            var line = _lines[lineIndex];

            // A stale line has no reliable fragment geometry, so the whole view manager re-lays
            // out before the lookup is retried.
            if (!line.ValidLayout) {
                ViewManager.Layout();
                return GetRectFromPosition(position);
            }

            var lineFragment = line.FindFragment(position);

            var run = lineFragment.Element as C1Run;
            if (run != null) {
                // If the position belongs to another element than the fragment's run, the caret is
                // placed at the fragment start.
                if (lineFragment.Element != position.Element)
                    position = lineFragment.Start;
                double x = lineFragment.Left;
                // Inside the fragment the text is measured from its start up to the caret; at the
                // fragment end the full fragment width is added unless the fragment is empty at
                // that point.
                if (position.Offset != lineFragment.End.Offset) {
                    x += TextHelper.Measure(run, lineFragment, lineFragment.Start.Offset, position.Offset);
                } else if (position > lineFragment.Start) {
                    x += lineFragment.Width;
                }

                bool fromRight = line.IsRTL;
                bool leftToRight = false;
                string text = run.Text;
                if (text.Length > 0) {
                    leftToRight |= TextHelper.IsArabicCharacter(text[0]) || TextHelper.IsHebrewCharacter(text[0]);
                }
                // Mirroring applies when the run's first character is Arabic or Hebrew, or the
                // line is right-to-left, but not both. Example: TotalWidth 200, PunctuationWidth
                // 10 and x 50 give a mirrored x of 140.
                fromRight = leftToRight ^ line.IsRTL;
                if (fromRight)
                    x = line.TotalWidth - line.PunctuationWidth - x;
                // The caret rectangle has zero width and the height of the whole line.
                return new Rect(x, lineFragment.Parent.Top, 0, lineFragment.Parent.Height);
            }

            // Non-run fragments, such as nested blocks, compute their own caret rectangle.
            return lineFragment.View.GetRectFromPosition(position);
        }

        internal override C1TextPointer GetPositionInNextLine(LogicalDirection dir, C1TextPointer position, float xCoord)
        {
            if (_lines.Count == 0)
                return position;

            int lineIndex = Algorithms.FindValue(_lines, l => l.Start, l => l.End, position);
            lineIndex = Math.Max(Math.Min(lineIndex, _lines.Count - 1), 0);
            var line = _lines[lineIndex];
            var lineFragment = line.FindFragment(position);
            // The fragment's view is asked first, so a nested block can move the caret between its
            // own inner lines.
            var result = lineFragment.View.GetPositionInNextLine(dir, position, xCoord);
            if (position != result)
                return result; // Same fragment is fine

            var nextLine = dir == LogicalDirection.Forward ? line.Next : line.Previous;
            if (nextLine != null) {
                // Forward movement hits the top edge of the following line; backward movement hits
                // the bottom edge of the previous one, both at the remembered x coordinate.
                return nextLine.GetPositionFromPoint(new Point(xCoord, nextLine.Top + (dir == LogicalDirection.Forward ? 0 : nextLine.Height)));
            }

            return position; // Stay on the same line
        }

        internal override C1Line GetLine(C1TextPointer position)
        {
            if (_lines.Count == 0)
                return null;

            int lineIndex = Algorithms.FindValue(_lines, l => l.Start, l => l.End, position);
            lineIndex = Math.Max(Math.Min(lineIndex, _lines.Count - 1), 0);
            var line = _lines[lineIndex];
            var fragment = line.FindFragment(position);
            // The innermost line reported by a nested view wins; this view's line is the fallback.
            return fragment.View.GetLine(position) ?? line;
        }

        #endregion Public API

        #region Layout

        internal override void Layout(LayoutContext context)
        {
            int lineIndex = 0;  
            double top = 0, prevPageHeight = 0, maxWidth = 0;
            var position = Element.ContentStart.GetPositionAtOffset(1);
            Size pageSize;
            prevPageHeight = top;
            // The page size depends on the absolute vertical position, and its width is the
            // available width for every line until the next page break.
            pageSize = GetAvailableSize(top + Origin.Y);

            // Justification is read once for the block and applied inside FlowLine to wrapped
            // lines only.
            bool justify = Element.GetValue<C1TextAlignment>(C1Block.TextAlignmentProperty) == C1TextAlignment.Justify;

            C1Line line;
            while (position != null && position < Element.ContentEnd) {

                line = lineIndex < _lines.Count ? _lines[lineIndex] : null;

                // Check if we can reuse this old line
                if (line != null && line.ValidLayout &&
                    (line.Next == null || line.Next.ValidLayout) &&
                    line.AvailableWidth == pageSize.Width && line.Start == position && // Layout in same conditions
                    !line.SpansPresenters && top + line.Height <= (prevPageHeight + pageSize.Height)) // Fits in the same page
                {
                    line.RelativeTop = top; //the same line can now ben relative to a new Top
                    top += line.Height;
                    position = line.End;
                    lineIndex++;
                } else {
                    // FlowLine advances position past the content it consumed.
                    line = FlowLine(ref position, lineIndex, top, pageSize.Width, justify, context);
                    if (line.Fragments.Count() > 0) // This may happen if there is not enough space even for an empty line in empty container
                    {
                        // The new line goes in ahead of the stale lines at this index.
                        _lines.Insert(lineIndex, line);
                        if (lineIndex > 0)
                            line.Previous = _lines[lineIndex - 1];
                        lineIndex++;
                        int end;
                        for (end = lineIndex; end < _lines.Count && position >= _lines[end].End; end++);
                        _lines.RemoveRange(lineIndex, end - lineIndex);
                        if (lineIndex < _lines.Count)
                            line.Next = _lines[lineIndex];
                        top += line.Height;
                    }
                }

                // A page break is needed when the line overflows the current page, or when it
                // forces a page break and pages have finite height.
                if (top > (prevPageHeight + pageSize.Height) || (line.ForcePageBreak && !Double.IsInfinity(pageSize.Height))) {
                    line.SpansPresenters = line.CanSpanPresenters;
                    if (line.Top != ViewManager.GetPresenterTop(line.Top)) { // We want to break the page on first presenter
                        // A line that may not span presenters, or that forces a page break, is
                        // pushed: layout backs up to its start and re-evaluates it from the end of
                        // the page.
                        if (!(line.CanSpanPresenters && !(line.ForcePageBreak))) {
                            position = line.Start; // Back to the last line start; this will be the last one in the page
                            lineIndex--;
                            top = prevPageHeight + pageSize.Height; // Non-top-level elements may have empty vertical space, which must be removed
                        }
                    }
                    // The next page begins at the current top, and its size is read at that
                    // absolute position.
                    prevPageHeight = top;
                    pageSize = GetAvailableSize(top + Origin.Y);
                }

                maxWidth = Math.Max(maxWidth, line.Width);

                if ((object)position.Element == this.Element)
                    position.GetPositionAtOffset(1);
            }
            _lines.RemoveRange(lineIndex, _lines.Count - lineIndex); // Cut off lines that don't fit in the document
            if (_lines.Any()) {
                var lastLine = _lines.Last();
                lastLine.Next = null;
                // The height is the bottom of the last line and the width is the widest line seen
                // during this pass.
                DesiredSize = new Size(maxWidth, lastLine.RelativeTop + lastLine.Height);
            } else {
                DesiredSize = new Size();
            }

            _invalidWidths = true;
        }

        /// <summary>
        /// Returns a new line covering the content from position onward and leaves position at the
        /// first position not placed on it.
        /// </summary>
        private C1Line FlowLine(ref C1TextPointer position, int lineIndex, double top, double availableWidth, bool justify, LayoutContext context)
        {
            availableWidth = Math.Max(availableWidth, 1); //available= 0 fails
            var line = new C1Line(this) {RelativeTop = top, AvailableWidth = availableWidth, Start = position};

            // Only the block's first line receives the text indent.
            if (lineIndex == 0)
                Indent(line);

            while (position != null && position < Element.ContentEnd) {
                // Child elements lay themselves out into the line and return the position after
                // what they placed; the block's own positions are stepped over one offset at a
                // time.
                if (position.Element != this.Element) { // Subelement - forward
                    var childView = FindChildView(position.Element);
                    position = childView.LayoutInline(line, position, context);
                } else {
                    position = position.GetPositionAtOffset(1);
                }

                if (line.Width >= availableWidth || line.ForceBreak) {
                    // With a forced break the line is left as filled: no break search and no
                    // justification.
                    if (line.ForceBreak) {
                        break; // Stop filling the line without any adjustments
                    }

                    // When Break trims fragments off the end, position rewinds to the end of the
                    // last kept fragment, stepping out of the element if that is its content end.
                    if (line.Break()) {
                        position = line.Fragments.Last().End;
                        if (position == position.Element.ContentEnd) {
                            position = position.GetPositionAtOffset(1);
                        }
                    }

                    // Only lines ended by overflow are justified; the last line of the block exits
                    // the loop without reaching this call.
                    if (justify)
                        line.Justify();
                    break;
                }
            }

            line.End = new C1TextPointer(position.Element, position.Offset, LogicalDirection.Backward); // Backward pointer at end
            return line;
        }

        internal override double InvalidateLayout(C1TextRange range)
        {
            // The search is by text position, using the start of the changed range.
            int index = Algorithms.FindValue(_lines, l => l.Start, l => l.End, range.Start);
            // A change past the last line leaves every line valid, and the bottom of this view is
            // returned.
            if (index >= _lines.Count) {
                base.InvalidateLayout(range);
                return Origin.Y + DesiredSize.Height;
            }

            index = Math.Max(index, 0);
            int end;
            // Every line from the first affected one through the last line starting at or before
            // the range end is marked invalid, so the next Layout cannot reuse it.
            for (end = index; end < _lines.Count && _lines[end].Start <= range.End; end++) {
                _lines[end].ValidLayout = false;
            }

            base.InvalidateLayout(range);
            // The top of the first invalidated line is returned.
            return _lines[index].Top;
        }

        #endregion Layout

        #region Visual tree

        private void Indent(C1Line line)
        {
            double indentValue = Element.GetValue<double>(C1Block.TextIndentProperty);

            // Only a positive indent becomes a fixed-width whitespace fragment; a negative indent
            // is applied at paint time through NegativeIndent.
            if (indentValue > 0 && (Element.Children.FirstOrDefault() is C1Inline)) { // Place indentation in the first line as textual, not visual element, otherwise available width will be wrong
                line.Add(new C1LineFragment(Children.First()) { Width = indentValue, Whitespace = true, FixedWidth = true, IsMargin = true, NoBreakAfter = true});
            }
        }

        internal override void PaintOverride(C1PaintingContext context)
        {
            var range = GetLinesBetween(context.Viewport.Top, context.Viewport.Bottom).ToList();
            if (range.Count == 0) { // Presenter is empty
                return;
            }
            var lastLine = range.Last();
            // If the last visible line is not laid out yet, a new measure pass is requested
            // instead of painting stale lines.
            if (!ViewManager.ValidLayout(lastLine.End)) {
                context.Presenter.InvalidateMeasure();
                return;
            }

            foreach (var line in range) {
                // A line's canvas is reused only when it exists and the line does not span
                // presenters; otherwise painting starts on a fresh canvas.
                line.ValidPaint = line.Canvas != null && !line.SpansPresenters;
                if (!line.ValidPaint)
                    line.Canvas = new Windows.UI.Xaml.Controls.Canvas();
                var encountered = new Dictionary<C1TextElement, bool>();
                for (int i = 0; i < line.Fragments.Count(); i++) {
                    C1LineFragment fragment = line.Fragments.ElementAt(i);
                    var composeStack = new Stack<C1TextElement>();
                    // Ancestors of the fragment up to this block are collected outermost last, and
                    // only those not yet seen on this line are kept. Popping the stack paints each
                    // ancestor once per line, parents before children. Example: for a span holding
                    // runs A and B, fragment 0 paints the span then A, and fragment 1 paints only
                    // B.
                    for (var e = fragment.Element; e != Element; e = e.Parent) {
                        if (!encountered.ContainsKey(e)) {
                            encountered[e] = true;
                            composeStack.Push(e);
                        }   
                    }
                    while (composeStack.Count > 0) {
                        var element = composeStack.Pop();
                        var elementView = ViewManager.GetView(element);
                        elementView.PaintInline(context, line, i);
                    }
                }
                line.CleanPaint();
                if (ViewManager.Painter != null)
                    ViewManager.Painter.PaintInline(context, line);
                // Only a canvas that received content is handed to the presenter, at the line's
                // position.
                if (line.Canvas.Children.Count > 0) {
                    var indent = Element.GetValue<double>(C1Block.TextIndentProperty);
                    // A negative text indent is recorded on the first line of the painted range
                    // before that line is drawn.
                    if (line == range[0] && indent < 0)
                        line.NegativeIndent = indent;
                    context.Presenter.Paint(line.Left, line.Top, false, line.Canvas);
                }
            }
            // After painting, the rich text box's current flow direction is stored as its last
            // flow direction.
            if (context.ViewManager != null && context.ViewManager.Document != null && context.ViewManager.Document.RichTextBox != null) {
                var rtb = context.ViewManager.Document.RichTextBox;
                rtb.LastFlowDirection = rtb.FlowDirection;
            }
        }

        #endregion Visual tree
    }
}
