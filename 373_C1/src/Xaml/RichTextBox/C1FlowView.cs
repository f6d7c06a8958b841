/*
 * Lays out a block's inline content as a list of lines and answers hit-testing, caret, navigation
 * and painting queries against those lines. Layout walks text pointers from just inside the
 * element's content start. It reuses cached lines whose layout, width and start still match, and
 * flows new ones through the child views' LayoutInline otherwise. It then drops stale lines and
 * sets DesiredSize. Lookups search the shared line list by vertical extent or by text position,
 * and hand off to the matching line or fragment view. InvalidateLayout marks lines so the next
 * Layout re-flows them, and the width properties are recomputed lazily after each layout.
 */
namespace C1.Xaml.RichTextBox
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using C1.Xaml.RichTextBox.Documents;
    using Windows.Foundation;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Documents;

    /// <summary>
    /// Represents a view for an inline element.
    /// </summary>
    public class C1FlowView : C1TextElementView
    {
        /// <summary>
        /// Lines in flow order, top to bottom, linked through Previous and Next by Layout.
        /// </summary>
        private List<C1Line> _lines;
        /// <summary>
        /// Starts true so the first width read computes both widths; Layout sets it again after
        /// every re-flow.
        /// </summary>
        private bool _invalidWidths = true;
        private double _minimumWidth;
        private double _preferredWidth;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FlowView"/> class.
        /// </summary>
        /// <param name="viewManager">The associated view manager.</param>
        /// <param name="element">The associated element.</param>
        public C1FlowView(C1RichTextViewManager viewManager, C1TextElement element)
            : base(viewManager, element)
        {
            _lines = new List<C1Line>();
        }

        /// <summary>
        /// Gets the lines.
        /// </summary>
        /// <value>
        /// The lines.
        /// </value>
        public IEnumerable<C1Line> Lines
        {
            get
            {
                return _lines;
            }
        }

        /// <summary>
        /// Computed together with MinimumWidth by one UpdateWidths call, so whichever property is
        /// read first clears the flag for both.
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
        /// The minimum is the widest run of fragments with no break opportunity inside it, or a
        /// nested block's own minimum. The preferred width sums TotalWidth over soft-wrapped lines
        /// until a line with ForceBreak, giving the width the text would need without wrapping.
        /// Example: lines of 120 and 80 followed by a forced break give 200. Fragments of 30 and 40
        /// with no opportunity between them, then an opportunity, then 50, give a minimum of 70.
        /// </summary>
        private void UpdateWidths()
        {
            _preferredWidth = _minimumWidth = 0;
            double minimum = 0;
            double preferred = 0;

            C1LineFragment prev = null;
            foreach (C1Line line in _lines)
            {
                foreach (C1LineFragment fragment in line.Fragments)
                {
                    // prev carries over between lines, so the first fragment of a line is checked
                    // against the last fragment of the line before it.
                    if (prev != null && C1Line.IsLineBreakOpportunity(prev, fragment))
                    {
                        _minimumWidth = Math.Max(_minimumWidth, minimum);
                        minimum = 0;
                    }

                    // A nested block counts with its own minimum width and restarts the run, so
                    // inline widths beside it are not added to it.
                    if (fragment.Element is C1Block)
                    {
                        _minimumWidth = Math.Max(fragment.View.MinimumWidth, _minimumWidth);
                        minimum = 0;
                    }
                    else
                    {
                        minimum += fragment.Width;
                    }

                    prev = fragment;
                }

                // A line that ends in a block takes that block's preferred width in place of the
                // running sum.
                if (prev.Element is C1Block)
                {
                    preferred = prev.View.PreferredWidth;
                }
                else
                {
                    preferred += line.TotalWidth;
                }

                if (line.ForceBreak)
                {
                    _preferredWidth = Math.Max(preferred, _preferredWidth);
                    preferred = 0;
                }
            }

            // The run after the last forced break, and the last unbreakable run, also count.
            _preferredWidth = Math.Max(preferred, _preferredWidth);
            _minimumWidth = Math.Max(minimum, _minimumWidth);
        }

        /// <summary>
        /// Gets all lines between the given visual coordinates.
        /// </summary>
        /// <param name="top">The top of the visible area.</param>
        /// <param name="bottom">The bottom of the visible area.</param>
        /// <returns>All lines between the given visual coordinates.</returns>
        public IEnumerable<C1Line> GetLinesBetween(double top, double bottom)
        {
            // FindRange picks lines whose extent, Top to Top plus Height times LineSpacing, meets
            // the range. The test below drops lines that end at or above top, but keeps
            // zero-height lines.
            foreach (C1Line line in Algorithms.FindRange(_lines, i => i.Top, i => i.Top + i.Height * i.LineSpacing, top, bottom))
            {
                if (line.Top + (line.Height * line.LineSpacing) > top || line.Height == 0)
                {
                    yield return line;
                }
            }
        }

        internal override C1TextPointer GetPositionFromPoint(Point point)
        {
            if (_lines.Count == 0)
            {
                return Element.ContentStart;
            }

            // The index is clamped, so points above the first line or below the last one map to
            // the first or last line.
            int index = Algorithms.FindValue(_lines, i => i.Top, i => i.Top + (i.Height * i.LineSpacing), point.Y);
            index = Math.Max(0, Math.Min(index, _lines.Count - 1));
            return _lines[index].GetPositionFromPoint(point);
        }

        internal override C1TextElement GetElementFromPoint(Point point)
        {
            if (_lines.Count == 0)
            {
                return Element;
            }

            // Unlike GetPositionFromPoint, this index is not clamped. A point outside every line
            // vertically, or outside the line's span from Left to Left plus FinalWidth, returns
            // the block element itself.
            int index = Algorithms.FindValue(_lines, i => i.Top, i => i.Top + (i.Height * i.LineSpacing), point.Y);

            if (index < 0 || index >= _lines.Count)
            {
                return Element;
            }

            var line = _lines[index];

            if (line.Left > point.X || (line.Left + line.FinalWidth) < point.X)
            {
                return Element;
            }

            return line.GetElementFromPoint(point);
        }

        /// <summary>
        /// Returns a zero-width caret rectangle with the height of the line holding the position.
        /// </summary>
        internal override Rect GetRectFromPosition(C1TextPointer position)
        {
            if (_lines.Count == 0)
            {
                return new Rect(Origin, Origin);
            }

            // This search is by text range, Start to End, not by vertical position.
            int index = Algorithms.FindValue(_lines, l => l.Start, l => l.End, position);
            index = Math.Max(Math.Min(index, _lines.Count - 1), 0);
            C1Line line = _lines[index];

            // A stale line triggers a full layout through the view manager, and the call repeats
            // against the re-flowed lines.
            if (!line.ValidLayout)
            {
                ViewManager.Layout();
                return this.GetRectFromPosition(position);
            }

            bool rtl = line.IsRTL;
            C1LineFragment fragment = line.FindFragment(position);
            C1Run run = fragment.Element as C1Run;
            if (run != null)
            {
                // A position in another element than the fragment's is moved to the fragment start
                // before measuring.
                if (!object.ReferenceEquals(fragment.Element, position.Element))
                {
                    position = fragment.Start;
                }

                double left = fragment.Left;

                // Measures the text from the fragment start to the position. At the fragment end
                // it adds the whole fragment width, and at the start it adds nothing. Example: a
                // fragment at Left 40 with Width 25 and the position at its end gives 65.
                if (position.Offset != fragment.End.Offset)
                {
                    left += TextHelper.Measure(run, fragment, fragment.Start.Offset, position.Offset);
                }
                else if (position > fragment.Start)
                {
                    left += fragment.Width;
                }

                bool arabic = false;
                var txt = run.Text;
                if (txt.Length > 0)
                {
                    // The run's direction is taken from its first character only.
                    arabic = TextHelper.IsArabicCharacter(txt[0]) || TextHelper.IsHebrewCharacter(txt[0]);
                }

                if (rtl != arabic)
                {
                    // When the run's direction differs from the line's, x is mirrored within the
                    // line. Example: TotalWidth 200, PunctuationWidth 10 and left 65 give 125.
                    left = line.TotalWidth - line.PunctuationWidth - left;
                }

                return new Rect(left, fragment.Parent.Top, 0, fragment.Parent.Height * fragment.Parent.LineSpacing);
            }

            // Fragments that are not runs answer through their own view.
            return fragment.View.GetRectFromPosition(position);
        }

        internal override C1TextPointer GetPositionInNextLine(LogicalDirection dir, C1TextPointer position, float xCoord)
        {
            if (_lines.Count == 0)
            {
                return position;
            }

            int index = Algorithms.FindValue(_lines, l => l.Start, l => l.End, position);
            index = Math.Max(Math.Min(index, _lines.Count - 1), 0);
            C1Line line = _lines[index];

            // The fragment's view first tries to move within its own content. Only an unchanged
            // result moves on to the next or previous line of this flow.
            C1TextPointer newPosition = line.FindFragment(position).View.GetPositionInNextLine(dir, position, xCoord);

            if (position != newPosition)
            {
                return newPosition;
            }

            C1Line lineNew = (dir == LogicalDirection.Forward) ? line.Next : line.Previous;
            if (lineNew != null)
            {
                // Aims at xCoord on the top edge of the next line going forward, or on the bottom
                // edge of the previous line going backward. At the first or last line the position
                // is returned unchanged.
                return lineNew.GetPositionFromPoint(new Point(xCoord, lineNew.Top + ((dir == LogicalDirection.Forward) ? 0 : lineNew.Height * lineNew.LineSpacing)));
            }

            return position;
        }

        internal override C1Line GetLine(C1TextPointer position)
        {
            if (_lines.Count == 0)
            {
                return null;
            }

            int index = Algorithms.FindValue(_lines, l => l.Start, l => l.End, position);
            index = Math.Max(Math.Min(index, _lines.Count - 1), 0);
            C1Line line = _lines[index];
            // A nested view may own a finer line; this flow's line is the fallback when it returns
            // null.
            return line.FindFragment(position).View.GetLine(position) ?? line;
        }

        internal override void Layout(LayoutContext context)
        {
            int i = 0;
            double top = 0;
            // Layout starts one offset past ContentStart, inside the element's content.
            var position = Element.ContentStart.GetPositionAtOffset(1);
            double currentWidth = 0;
            // prevMaxHeight is the top of the current presenter slice, and the available height is
            // counted from it.
            double prevMaxHeight = top;
            // The available size depends on absolute vertical position, so it is fetched again
            // each time layout crosses into the next slice.
            var availableSize = GetAvailableSize(top + Origin.Y);

            bool justify = Element.GetValue<C1TextAlignment>(C1Block.TextAlignmentProperty) == C1TextAlignment.Justify;
            // The last presenter's TextWrapping setting decides whole-word wrapping in FlowLine.
            var presenterSource = context.ViewManager.Presenters.LastOrDefault();
            var presenter = presenterSource != null ? presenterSource.Instance : null;
            while (position != null && position < Element.ContentEnd)
            {
                var line = i < _lines.Count ? _lines[i] : null;
                // A cached line is reused only if it and its successor are valid, its width budget
                // and start match, it doesn't span presenters and it still fits in the slice.
                if (line != null && line.ValidLayout
                    && (line.Next == null || line.Next.ValidLayout) 
                    && line.AvailableWidth == availableSize.Width
                    && line.Start == position
                    && !line.SpansPresenters
                    && (top + (line.Height * line.LineSpacing)) <= prevMaxHeight + availableSize.Height)
                {
                    // A reused line only gets a new top and is skipped past.
                    line.RelativeTop = top;
                    top += line.CalculateHeightWithLineHeight();
                    position = line.End;
                    i++;
                }
                else
                {
                    // FlowLine advances position past the content it consumed.
                    line = FlowLine(ref position, i, top, availableSize.Width, justify, context, presenter);
                    // An empty line is neither inserted nor counted, but position has still moved.
                    if (line.Fragments.Count() > 0)
                    {
                        _lines.Insert(i, line);

                        if (i > 0)
                        {
                            line.Previous = _lines[i - 1];
                        }

                        i++;

                        // search for outdated lines which should be removed
                        int j;
                        // Old lines that end at or before the new position are covered by the new
                        // line and removed. The first surviving old line becomes its Next.
                        for (j = i; j < _lines.Count && position >= _lines[j].End; j++)
                        {
                        }

                        _lines.RemoveRange(i, j - i);

                        if (i < _lines.Count)
                        {
                            line.Next = _lines[i];
                        }

                        top += line.CalculateHeightWithLineHeight();
                    }
                }

                // The slice is closed when its height is exceeded, or on a forced page break when
                // the height is finite.
                if (top > prevMaxHeight + availableSize.Height || (line.ForcePageBreak && !double.IsInfinity(availableSize.Height)))
                {
                    line.SpansPresenters = line.CanSpanPresenters;

                    if (line.Top != ViewManager.GetPresenterTop(line.Top))
                    {
                        // A line that doesn't start exactly at a presenter top and can't span, or
                        // forces a page break, is pushed to the next slice. Position rewinds to
                        // its start, i steps back so the slot is laid out again, and top jumps to
                        // the end of the slice.
                        if (!line.CanSpanPresenters || line.ForcePageBreak)
                        {
                            position = line.Start;
                            i--;
                            top = prevMaxHeight + availableSize.Height;
                        }
                    }

                    prevMaxHeight = top;
                    availableSize = GetAvailableSize(top + Origin.Y);
                }

                currentWidth = Math.Max(currentWidth, line.Width);

                if (Object.ReferenceEquals(position.Element, Element))
                {
                    position.GetPositionAtOffset(1);
                }
            }

            // Lines past the last one laid out belong to content that no longer exists.
            _lines.RemoveRange(i, _lines.Count - i);

            if (_lines.Any())
            {
                var lastLine = _lines.Last();
                lastLine.Next = null;
                // The width is the widest line, and the height runs to the bottom of the last line
                // including line height.
                DesiredSize = new Size(currentWidth, lastLine.RelativeTop + lastLine.CalculateHeightWithLineHeight());
            }
            else
            {
                DesiredSize = new Size();
            }

            // Widths depend on the new lines, so they are recomputed on the next read.
            _invalidWidths = true;
        }

        /// <summary>
        /// Builds one line from position, asking child views to add fragments through LayoutInline
        /// until the line is full, a forced break occurs or content ends. Position is passed by ref
        /// so Layout continues where the line stopped.
        /// </summary>
        private C1Line FlowLine(ref C1TextPointer position, int lineIndex, double top, double availableWidth, bool justify, LayoutContext context, C1RichTextPresenter presenter)
        {
            // The width is kept at least 1, so a zero or negative budget still allows a line to
            // fill.
            availableWidth = Math.Max(availableWidth, 1);
            var line = new C1Line(this) { RelativeTop = top, AvailableWidth = availableWidth, Start = position };

            // Only the first line of the block gets the text indent.
            if (lineIndex == 0)
            {
                Indent(line);
            }

            while (position != null && position < Element.ContentEnd)
            {
                if (!Object.ReferenceEquals(position.Element, Element))
                {
                    C1TextElementView view = FindChildView(position.Element);
                    position = view.LayoutInline(line, position, context);
                }
                else
                {
                    // Positions directly inside this element, between children, are stepped over
                    // one offset at a time.
                    position = position.GetPositionAtOffset(1);
                }

                // BUG: It seems fragment.Width is sometimes smaller than 1, however line.Width is<= availableWidth
                //      Used line.Width instead of comparing fragment.Width == 0
                if (line.Width >= availableWidth || line.ForceBreak)
                {
                    // A forced break ends the line as it is, without splitting or justifying.
                    if (line.ForceBreak)
                    {
                        break;
                    }
                    else if (presenter != null && presenter.contentTextWrapping == Windows.UI.Xaml.TextWrapping.WrapWholeWords && !line.HasWhitespace 
                        && !line.HasJapaneseCharacter)
                    {
                        break;
                    }

                    // When Break trims the line, position resumes at the end of the last remaining
                    // fragment. If that is an element's content end, it steps one offset further.
                    if (line.Break())
                    {
                        position = line.Fragments.Last().End;

                        if (position == position.Element.ContentEnd)
                        {
                            position = position.GetPositionAtOffset(1);
                        }
                    }

                    if (justify)
                        line.Justify();

                    break;
                }
            }

            // End is built from the element and offset of position with Backward logical
            // direction.
            line.End = new C1TextPointer(position.Element, position.Offset, LogicalDirection.Backward);
            return line;
        }

        /// <summary>
        /// Marks every line from the one holding range.Start through those starting at or before
        /// range.End as needing layout. Returns the top of the first marked line, or the bottom of
        /// this view when the range starts past all lines.
        /// </summary>
        internal override double InvalidateLayout(C1TextRange range)
        {
            int index = Algorithms.FindValue(_lines, l => l.Start, l => l.End, range.Start);

            if (index >= _lines.Count)
            {
                base.InvalidateLayout(range);
                return this.Origin.Y + this.DesiredSize.Height;
            }

            // A start before the first line clamps to the first line.
            index = Math.Max(index, 0);

            for (int i = index; i < _lines.Count && _lines[i].Start <= range.End; i++)
            {
                _lines[i].ValidLayout = false;
            }

            base.InvalidateLayout(range);
            return _lines[index].Top;
        }

        /// <summary>
        /// A positive TextIndent adds a fixed-width whitespace margin fragment, with no break after
        /// it, at the start of the line, and only when the first child is inline. A negative indent
        /// is instead recorded while painting.
        /// </summary>
        private void Indent(C1Line line)
        {
            double indent = this.Element.GetValue<double>(C1Block.TextIndentProperty);
            if (indent > 0 && this.Element.Children.FirstOrDefault() is C1Inline)
            {
                line.Add(new C1LineFragment(this.Children.First()) { Width = indent, Whitespace = true, FixedWidth = true, IsMargin = true, NoBreakAfter = true, });
            }
        }

        internal override void PaintOverride(C1PaintingContext context)
        {
            List<C1Line> lines = GetLinesBetween(context.Presenter.Top, context.Presenter.Top + context.Presenter.AvailableSize.Height).ToList();

            if (lines.Count == 0)
            {
                return;
            }

            // If layout up to the last visible line is not valid, the presenter is asked to
            // remeasure and nothing is painted.
            if (!ViewManager.ValidLayout(lines.Last().End))
            {
                context.Presenter.InvalidateMeasure();
                return;
            }

            foreach (C1Line line in lines)
            {
                // A line keeps its canvas only if it has one and doesn't span presenters;
                // otherwise it gets a new one.
                line.ValidPaint = line.Canvas != null && !line.SpansPresenters;

                if (!line.ValidPaint)
                {
                    line.Canvas = new Canvas();
                }

                // Keeps each ancestor element from painting more than once per line when several
                // fragments share it.
                var visits = new Dictionary<C1TextElement, bool>();

                for (int i = 0; i < line.Fragments.Count(); i++)
                {
                    var fragment = line.Fragments.ElementAt(i);
                    var stack = new Stack<C1TextElement>();

                    var parent = fragment.Element;
                    // Collects the ancestors from the fragment's element up to, but not including,
                    // this flow's element. Popping the stack paints the outermost first, so a span
                    // paints before the runs inside it.
                    while (!object.ReferenceEquals(parent, Element))
                    {
                        if (!visits.ContainsKey(parent))
                        {
                            visits[parent] = true;
                            stack.Push(parent);
                        }

                        parent = parent.Parent;
                    }

                    while (stack.Count > 0)
                    {
                        var el = stack.Pop();
                        ViewManager.GetView(el).PaintInline(context, line, i);
                    }
                }

                line.CleanPaint();

                if (ViewManager.Painter != null)
                {
                    ViewManager.Painter.PaintInline(context, line);
                }

                if (line.Canvas.Children.Count > 0)
                {
                    double indent = this.Element.GetValue<double>(C1Block.TextIndentProperty);
                    double bottom = line.Top + (line.Height * line.LineSpacing);

                    // The negative indent is recorded only on the first line of the painted range.
                    if (line == lines[0] && indent < 0)
                    {
                        line.NegativeIndent = indent;
                    }

                    // A line is painted only if its bottom lies inside the viewport.
                    bool inViewport = bottom > context.Viewport.Top && bottom <= context.Viewport.Bottom;
                    if (inViewport)
                    {
                        context.Presenter.Paint(line.Left, line.Top, false, line.Canvas);
                    }

                    // Lines inside table cells get no line number, and numbers show only when the
                    // line number mode is nonzero and the line is in the viewport.
                    if (!line.End.Element.GetLazyParents().Any(t => t is C1TableCell))
                        context.Presenter.PaintLineNumber(line, context, lines.Contains(line) && (int)context.ViewManager.LineNumberMode != 0 && inViewport);
                }
            }

            // Records the box's current flow direction as the last one painted.
            if (context.ViewManager != null && context.ViewManager.Document != null && context.ViewManager.Document.RichTextBox != null)
            {
                C1RichTextBox richTextBox = context.ViewManager.Document.RichTextBox;
                richTextBox.LastFlowDirection = richTextBox.FlowDirection;
            }
        }
    }
}
