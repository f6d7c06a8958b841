/*
 * Lays out a flow element's content as wrapped lines, keeps those lines, and answers hit-testing,
 * caret, line-lookup and painting queries from them. Layout walks the content from its start. A
 * cached line is reused when it is still valid and its width, start and page fit match; otherwise
 * FlowLine builds a new line by asking child views to lay out inline content until the width fills
 * or a forced break occurs. InvalidateLayout marks the lines touched by an edit as invalid so the
 * next Layout rebuilds them, and a query that meets an invalid line runs ViewManager.Layout first.
 * Minimum and preferred widths are recomputed lazily from the lines after each Layout. Painting
 * selects the lines inside the presenter's vertical window and paints each fragment's element
 * chain into a per-line Canvas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using C1.WPF.RichTextBox.Documents;
using Block = C1.WPF.RichTextBox.Documents.C1Block;
using C1TextElement = C1.WPF.RichTextBox.Documents.C1TextElement;
using C1TextRange = C1.WPF.RichTextBox.Documents.C1TextRange;
using Run = C1.WPF.RichTextBox.Documents.C1Run;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Represents a view of a flow element.
    /// </summary>
    public class C1FlowView : C1TextElementView
    {
        /// <summary>
        /// Lines in content order, each linked to its neighbours through Previous and Next. The
        /// binary searches over Top and Start/End rely on this order.
        /// </summary>
        private List<C1Line> _lines = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FlowView"/> class.
        /// </summary>
        /// <param name="viewManager">The view manager.</param>
        /// <param name="element">The text element.</param>
        public C1FlowView(C1RichTextViewManager viewManager, C1TextElement element)
            : base(viewManager, element)
        {
            _lines = new List<C1Line>();
        }

        /// <summary>
        /// Gets the lines.
        /// </summary>
        public IEnumerable<C1Line> Lines
        {
            get { return _lines; }
        }

        #region Widths

        /// <summary>
        /// Layout sets this flag, so the next read of either width property recalculates both
        /// widths from the new lines.
        /// </summary>
        private bool _invalidWidths = true;
        private double _minimumWidth = 0;
        private double _preferredWidth = 0;

        /// <summary>
        /// The widest stretch of content between forced breaks, which is the width the content
        /// needs when nothing wraps.
        /// </summary>
        internal override double PreferredWidth
        {
            get
            {
                if (_invalidWidths)
                {
                    UpdateWidths();
                    _invalidWidths = false;
                }
                return _preferredWidth;
            }
        }

        /// <summary>
        /// The widest stretch with no break opportunity, which is the narrowest width before
        /// content must overflow.
        /// </summary>
        internal override double MinimumWidth
        {
            get
            {
                if (_invalidWidths)
                {
                    UpdateWidths();
                    _invalidWidths = false;
                }
                return _minimumWidth;
            }
        }

        /// <summary>
        /// One pass over every fragment of every line. minimum sums fragment widths since the last
        /// break opportunity, and a block fragment adds its own minimum and resets that sum.
        /// preferred sums line widths until a ForceBreak line. Example: fragments of width 30 and
        /// 20 with no break opportunity, then a break, then 40, give a minimum width of 50.
        /// </summary>
        private void UpdateWidths()
        {
            _preferredWidth = _minimumWidth = 0;
            double minimum = 0, preferred = 0;

            C1LineFragment previousFragment = null;
            foreach (var line in _lines)
            {
                foreach (var fragment in line.Fragments)
                {
                    // Do not reset Minimum until break opportunity.
                    if (previousFragment != null && C1Line.IsLineBreakOpportunity(previousFragment, fragment))
                    {
                        _minimumWidth = Math.Max(_minimumWidth, minimum);
                        minimum = 0;
                    }

                    if (fragment.Element is Block)
                    {
                        _minimumWidth = Math.Max(fragment.View.MinimumWidth, _minimumWidth);
                        minimum = 0;
                    }
                    else
                        minimum += fragment.Width;

                    previousFragment = fragment;
                }

                // When a line ends in a block, that block's preferred width replaces the running
                // sum instead of adding to it.
                if (previousFragment.Element is Block)
                    preferred = previousFragment.View.PreferredWidth;
                else
                    preferred += line.TotalWidth;

                // Soft-wrapped lines add up because, without wrapping, they would form one line.
                // Only a forced break closes the run.
                if (line.ForceBreak)
                {
                    _preferredWidth = Math.Max(preferred, _preferredWidth);
                    preferred = 0;
                }
            }
            // Flushes the final run, which has no forced break after it.
            _preferredWidth = Math.Max(preferred, _preferredWidth);
            _minimumWidth = Math.Max(minimum, _minimumWidth);
        }

        #endregion

        /// <summary>
        /// Gets a collection of the lines that lie between specified points.
        /// </summary>
        /// <param name="top">The relative top.</param>
        /// <param name="bottom">The relative bottom.</param>
        /// <returns>The collection of lines.</returns>
        public IEnumerable<C1Line> GetLinesBetween(double top, double bottom)
        {
            Func<C1Line, double> target1 = i => i.Top;
            Func<C1Line, double> target2 = i => i.Top + i.Height * i.LineSpacing;
            // Narrows the list by each line's vertical extent, from Top to Top + Height *
            // LineSpacing.
            var intersection = Algorithms.FindRange(_lines, target1, target2, top, bottom);
            foreach (var line in intersection)
            {
                // Drops a line that only touches top with its bottom edge, but keeps zero-height
                // lines.
                if (line.Top + line.Height * line.LineSpacing > top || line.Height == 0) // the height of the empty first line would be 0
                    yield return line;
            }
        }

        #region Position calculation methods

        internal override C1TextPointer GetPositionFromPoint(Point point)
        {
            if (_lines.Count == 0)
                return Element.ContentStart;

            // may return -1 if there is no any line
            int currentLine = Algorithms.FindValue(_lines, l => l.Top, l => l.Top + l.Height * l.LineSpacing, point.Y);

            // Clamps the index so that a point above the first line or below the last one snaps to
            // the nearest line, for example -1 becomes 0.
            currentLine = Math.Max(0, Math.Min(currentLine, _lines.Count - 1));

            return _lines[currentLine].GetPositionFromPoint(point);
        }

        internal override C1TextElement GetElementFromPoint(Point point)
        {
            if (_lines.Count == 0)
                return Element;
            // may return -1 if there is no any line
            int currentLine = Algorithms.FindValue(_lines, l => l.Top, l => l.Top + l.Height * l.LineSpacing, point.Y);
            // Unlike GetPositionFromPoint, a point outside every line returns the flow element
            // itself instead of snapping to a line.
            if (currentLine < 0 || currentLine >= _lines.Count)
                return Element;

            var line = _lines[currentLine];
            if (line.Left > point.X || line.Left + line.FinalWidth < point.X)
                return Element;

            return line.GetElementFromPoint(point);
        }

        internal override Rect GetRectFromPosition(C1TextPointer position)
        {
            if (_lines.Count == 0)
                return new Rect(Origin, Origin);

            // Searches by text range, from Start to End, rather than by vertical extent.
            int currentLine = Algorithms.FindValue(_lines, l => l.Start, l => l.End, position);
            currentLine = Math.Max(Math.Min(currentLine, _lines.Count - 1), 0);
            var line = _lines[currentLine];

            // A stale line forces a full layout, then the call is retried on the rebuilt lines.
            if (!line.ValidLayout)
            {
                ViewManager.Layout();
                return GetRectFromPosition(position);
            }

            var fragment = line.FindFragment(position);
            // Only run fragments are measured here. Any other fragment hands the lookup to its own
            // view.
            var run = fragment.Element as Run;
            if (run != null)
            {
                // If the position lies in a different element from the fragment, the caret is
                // placed at the fragment's start.
                if (fragment.Element != position.Element)
                    position = fragment.Start;
                var left = fragment.Left;
                // Measures the text from the fragment start to the position. A position at the
                // fragment's end that is past its start gets the full fragment width instead.
                if (position.Offset != fragment.End.Offset)
                    left += TextHelper.Measure(run, fragment, fragment.Start.Offset, position.Offset);
                // trailing whitespaces
                else if (position > fragment.Start)
                    left += fragment.Width;

                // For right-to-left lines, x is mirrored inside the line, leaving out the
                // punctuation width.
                if (line.IsRTL)
                    left = line.TotalWidth - line.PunctuationWidth - left;

                // Returns a zero-width caret rectangle covering the line's height scaled by its
                // spacing.
                return new Rect(left, fragment.Parent.Top, 0, fragment.Parent.Height * fragment.Parent.LineSpacing);
            }
            return fragment.View.GetRectFromPosition(position);
        }

        internal override C1TextPointer GetPositionInNextLine(LogicalDirection dir, C1TextPointer position, float xCoord)
        {
            if (_lines.Count == 0)
                return position;

            int currentLine = Algorithms.FindValue(_lines, l => l.Start, l => l.End, position);
            currentLine = Math.Max(Math.Min(currentLine, _lines.Count - 1), 0);
            var line = _lines[currentLine];

            // The child view moves first, which handles movement inside nested content. Only if
            // the position is unchanged does the caret move to a neighbouring line.
            var newPosition = line.FindFragment(position).View.GetPositionInNextLine(dir, position, xCoord);

            if (position != newPosition)
                return newPosition;

            var nextLine = dir == LogicalDirection.Forward ? line.Next : line.Previous;
            if (nextLine != null)
            {
                // get position from the point on the line below
                return nextLine.GetPositionFromPoint(new Point(xCoord,
                    nextLine.Top + (dir == LogicalDirection.Forward ? 0 : nextLine.Height * nextLine.LineSpacing)));
            }

            return position;
        }

        /// <summary>
        /// Returns the current <see cref="C1Line"/> at the given position.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <returns>The <see cref="C1Line"/>.</returns>
        internal override C1Line GetLine(C1TextPointer position)
        {
            if (_lines.Count == 0)
                return null;
            int currentLine = Algorithms.FindValue(_lines, l => l.Start, l => l.End, position);
            currentLine = Math.Max(Math.Min(currentLine, _lines.Count - 1), 0);
            var line = _lines[currentLine];
            var fragment = line.FindFragment(position);
            // Prefers a line from a nested view, if that view reports one, over this flow line.
            return fragment.View.GetLine(position) ?? line;
        }

        #endregion

        #region Layout methods

        /// <summary>
        /// Lays out lines page by page. totalTop is the top of the current presenter page, and
        /// availableSize is recomputed at each page boundary.
        /// </summary>
        internal override void Layout(LayoutContext context)
        {
            var viewIndex = 0;
            var totalHeight = 0d;
            // Offset 1 steps past the element's opening position into its content.
            var fromPosition = Element.ContentStart.GetPositionAtOffset(1);

            var totalWidth = 0d;
            var totalTop = totalHeight;

            var availableSize = GetAvailableSize(totalHeight + Origin.Y);
            var justify = Element.GetValue<C1TextAlignment>(Block.TextAlignmentProperty) == C1TextAlignment.Justify;

            // The last presenter's wrapping mode controls the no-wrap handling in FlowLine.
            var presenter = context.ViewManager.Presenters.LastOrDefault()?.Instance;

            var end = Element.ContentEnd;
            while (fromPosition != null && fromPosition < end)
            {
                C1Line line = (viewIndex < _lines.Count ? _lines[viewIndex] : null);

                // try to reuse wrapped lines where applicable
                if (line != null && line.ValidLayout && (line.Next == null || line.Next.ValidLayout)
                    && line.AvailableWidth == availableSize.Width && line.Start == fromPosition
                    && !line.SpansPresenters && totalHeight + line.Height * line.LineSpacing <= totalTop + availableSize.Height)
                {
                    // A reused line is only moved to the new running top.
                    line.RelativeTop = totalHeight;
                    totalHeight += line.CalculateHeightWithLineHeight();
                    fromPosition = line.End;
                    viewIndex++;
                }
                else
                {
                    // FlowLine advances fromPosition by reference to where the next line begins.
                    line = FlowLine(ref fromPosition, viewIndex, totalHeight, availableSize.Width, justify, context, presenter);

                    // A line with no fragments is not inserted into the list.
                    if (line.Fragments.Any())
                    {
                        _lines.Insert(viewIndex, line);

                        // link with the previous line
                        if (viewIndex > 0)
                            line.Previous = _lines[viewIndex - 1];
                        viewIndex++;

                        // Removes the old lines whose end is now covered by the new line's end.
                        var remainingViewIndex = viewIndex;
                        while (remainingViewIndex < _lines.Count && fromPosition >= _lines[remainingViewIndex].End)
                            remainingViewIndex++;
                        _lines.RemoveRange(viewIndex, remainingViewIndex - viewIndex);

                        // link with the next line
                        if (viewIndex < _lines.Count)
                            line.Next = _lines[viewIndex];
                        totalHeight += line.CalculateHeightWithLineHeight();
                    }
                }

                // Starts a new page when the height overflows the page, or when a forced page
                // break occurs with a finite page height.
                if (totalHeight > totalTop + availableSize.Height || line.ForcePageBreak && !double.IsInfinity(availableSize.Height))
                {
                    line.SpansPresenters = line.CanSpanPresenters;
                    //for element height exceed presenter
                    if (line.Top != ViewManager.GetPresenterTop(line.Top))
                    {
                        if (!line.CanSpanPresenters || line.ForcePageBreak)
                        {
                            fromPosition = line.Start;
                            viewIndex--;
                            totalHeight = totalTop + availableSize.Height;
                        }
                    }

                    totalTop = totalHeight;
                    availableSize = GetAvailableSize(totalHeight + Origin.Y);
                }
                totalWidth = Math.Max(totalWidth, line.Width);
                if (fromPosition.Element == this.Element)
                    fromPosition.GetPositionAtOffset(1);
            }
            // Lines left past the last slot no longer match any content.
            _lines.RemoveRange(viewIndex, _lines.Count - viewIndex);

            if (_lines.Any())
            {
                var lastLine = _lines.Last();
                lastLine.Next = null;
                // The desired height is the bottom of the last line, including its line spacing.
                DesiredSize = new Size(totalWidth, lastLine.RelativeTop + lastLine.CalculateHeightWithLineHeight());
            }
            else
                DesiredSize = new Size();

            _invalidWidths = true;
        }

        /// <summary>
        /// Builds one line starting at position and moves position, by reference, to where the
        /// following line must start.
        /// </summary>
        private C1Line FlowLine(ref C1TextPointer position, int lineIndex, double top, double availableWidth, bool justify, LayoutContext context, C1RichTextPresenter presenter)
        {
            // Ensures the available width is at least 1.
            availableWidth = Math.Max(availableWidth, 1);
            var line = new C1Line(this)
            {
                RelativeTop = top,
                AvailableWidth = availableWidth,
                Start = position
            };

            // The first-line indent applies only to the element's first line.
            if (lineIndex == 0)
                Indent(line);

            var end = Element.ContentEnd;

            while (position != null && position < end)
            {
                // A child element's view adds its fragments and returns the position after them.
                // Positions in this element itself are stepped over one at a time.
                if (position.Element != this.Element)
                {
                    var view = FindChildView(position.Element);
                    position = view.LayoutInline(line, position, context);
                }
                else
                    position = position.GetPositionAtOffset(1);

                if (line.Width >= availableWidth || line.ForceBreak)
                {
                    if (line.ForceBreak)
                        break;

                    // In NoWrap mode, a line without whitespace stops here and overflows. If that
                    // line contains Japanese characters, it goes on to Break instead.
                    if (presenter != null && presenter.contentTextWrapping == TextWrapping.NoWrap && line.HasWhitespace == false)
                    {
                        if (presenter != null && (presenter.contentTextWrapping == TextWrapping.NoWrap && line.HasJapaneseCharacter))
                        { }
                        else
                            break;
                    }
                    // Break trims the line back to a break opportunity. Position then moves to the
                    // end of the last kept fragment, and steps past it when that end is its
                    // element's content end.
                    if (line.Break())
                    {
                        position = line.Fragments.Last().End;
                        if (position == position.Element.ContentEnd)
                            position = position.GetPositionAtOffset(1);
                    }
                    // Justification applies only to lines that wrapped on width, never to forced
                    // breaks or the last line of content.
                    if (!justify)
                        break;

                    line.Justify();
                    break;
                }
            }

            // The Backward direction ties End to the content before it.
            line.End = new C1TextPointer(position.Element, position.Offset, LogicalDirection.Backward);
            return line;
        }

        /// <summary>
        /// Returns the vertical coordinate from which layout changes. When the range starts past
        /// the last line, it returns the view's bottom.
        /// </summary>
        internal override double InvalidateLayout(C1TextRange range)
        {
            int lineIndex = Algorithms.FindValue(_lines, l => l.Start, l => l.End, range.Start);

            if (lineIndex >= _lines.Count)
            {
                base.InvalidateLayout(range);
                return Origin.Y + DesiredSize.Height;
            }

            lineIndex = Math.Max(lineIndex, 0);

            // Because the range is continuous, the loop stops at the first line that starts after
            // the range end.
            for (int i = lineIndex; i < _lines.Count && _lines[i].Start <= range.End; i++) // the range is continuous, so we can break as soon as there are no more matches
                _lines[i].ValidLayout = false;

            base.InvalidateLayout(range);

            return _lines[lineIndex].Top;
        }

        /// <summary>
        /// Adds a fixed, non-breaking margin fragment of TextIndent width, but only when the first
        /// child is inline. Zero or negative indents add nothing here.
        /// </summary>
        private void Indent(C1Line line)
        {
            var width = Element.GetValue<double>(Block.TextIndentProperty);
            if (width <= 0)
                return;
            // apply indentation only if starts with text
            var firstChildElement = Element.Children.FirstOrDefault();
            if (firstChildElement is C1Inline)
            {
                var left = Children.First();
                line.Add(new C1LineFragment(left)
                {
                    Width = width,
                    Whitespace = true,
                    FixedWidth = true,
                    IsMargin = true,
                    NoBreakAfter = true
                });
            }
        }

        #endregion

        #region Painting

        /// <summary>
        /// Paints only lines inside the presenter's vertical window. If layout is not valid through
        /// the last of them, it requests a new measure and paints nothing.
        /// </summary>
        internal override void PaintOverride(C1PaintingContext context)
        {
            var list = GetLinesBetween(context.Presenter.Top, context.Presenter.Top + context.Presenter.AvailableSize.Height).ToList();
            if (list.Count == 0) return;

            if (!ViewManager.ValidLayout(list.Last().End))
            {
                context.Presenter.InvalidateMeasure();
                return;
            }

            foreach (var line in list)
            {
                // An existing canvas is kept only when the line does not span presenters.
                // Otherwise the line gets a new canvas.
                line.ValidPaint = line.Canvas != null && !line.SpansPresenters;
                if (!line.ValidPaint)
                    line.Canvas = new Canvas();

                // Each element paints once per line. Walking up from a fragment's element to this
                // element pushes unseen ancestors, so popping paints the outermost first.
                var ignoredChildren = new Dictionary<C1TextElement, bool>();
                for (int i = 0; i < line.Fragments.Count(); i++)
                {
                    var fragment = line.Fragments.ElementAt(i); 
                    var stack = new Stack<C1TextElement>();
                    for (var j = fragment.Element; j != Element; j = j.Parent)
                    {
                        if (!ignoredChildren.ContainsKey(j))
                        {
                            ignoredChildren[j] = true;
                            stack.Push(j);
                        }
                    }
                    while (stack.Count > 0)
                        ViewManager.GetView(stack.Pop()).PaintInline(context, line, i);
                }

                line.CleanPaint();

                if (ViewManager.Painter != null)
                    ViewManager.Painter.PaintInline(context, line);

                if (line.Canvas.Children.Count > 0) // don't paint an empty line (and don't allow the Canvas panel to grow)
                {
                    var textIndent = Element.GetValue<double>(Block.TextIndentProperty);
                    double bottom = line.Top + line.Height * line.LineSpacing;
                    // A negative indent is recorded on the first line in this presenter's window.
                    if (line == list[0] && textIndent < 0.0)
                    {
                        line.NegativeIndent = textIndent; 
                    }
                    // A line is painted only if its bottom lies within the viewport.
                    bool shouldPaint = bottom > context.Viewport.Top && bottom <= context.Viewport.Bottom;
                    if (shouldPaint)
                        context.Presenter.Paint(line.Left, line.Top, false, line.Canvas);
                    // Lines that end inside a table cell get no line number.
                    if (!line.End.Element.GetLazyParents().Any(t => t is Documents.C1TableCell))
                    {
                        context.Presenter.PaintLineNumber(line, context, list.Contains(line) && context.ViewManager.LineNumberMode != TextLineNumberMode.None && shouldPaint);
                    }
                }
            }

            // Stores the box's current flow direction as LastFlowDirection once all lines are
            // painted.
            if (context.ViewManager != null && context.ViewManager.Document != null && context.ViewManager.Document.RichTextBox != null)
            {
                context.ViewManager.Document.RichTextBox.LastFlowDirection = context.ViewManager.Document.RichTextBox.FlowDirection;
            }
        }

        #endregion
    }
}
