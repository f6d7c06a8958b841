/*
 * Paints the caret and the selection highlight as a rich text painter. Setting Selection caches
 * its ExactEditRanges. For each painted line, PaintInline sends every cached range to a fragment
 * scan, which turns the overlap into start and end x-coordinates and splits it at non-editable
 * fragments. PaintSegment mirrors the coordinates when the first run's script direction differs
 * from the line's direction. The last Paint overload then either places one shared blinking Line
 * as the caret or adds a Polygon highlight below the text, and moves an attached TextBox to that
 * spot. Paint(context) runs first in a pass: it removes a stale caret and resets the per-pass
 * flag.
 */
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;
using C1.Xaml.RichTextBox.Documents;
using System;
using System.Linq;
using System.Collections.Generic;
using Windows.Foundation;

namespace C1.Xaml.RichTextBox
{
    public class C1SelectionPainter : IRichTextPainter
    {
        /// <summary>
        /// One Line reused for every caret; each caret paint moves it, and Paint(context) detaches
        /// it when it is stale.
        /// </summary>
        private Line _caret;
        private Storyboard _caretBlink;
        /// <summary>
        /// Polygons are appended only for presenters already present as keys. At the first inline
        /// of each pass, entries whose ViewManager differs from the current one are dropped.
        /// </summary>
        private Dictionary<C1RichTextPresenterSource, List<FrameworkElement>> _highlights;
        /// <summary>
        /// True between Paint(context) and the first PaintInline call of a pass.
        /// </summary>
        private bool _firstInline;
        /// <summary>
        /// Records whether the most recent segment painted was the caret (true) or a selection
        /// highlight (false).
        /// </summary>
        private bool _caretPainted;

        private IEnumerable<C1TextRange> _editRanges;
        private C1TextRange _selection;
        public C1TextRange Selection
        {
            get => _selection;
            set
            {
                _selection = value;
                // The edit ranges are cached once per assignment; a null selection leaves them
                // null, and PaintInline checks Selection before enumerating them.
                _editRanges = _selection?.ExactEditRanges;
            }
        }

        public bool PaintCaret { get; set; }
        public bool PaintSelection { get; set; }

        public Brush Background { get; set; }

        internal TextBox TextBox { get; set; }
        /// <summary>
        /// Write-only; it forwards the brush straight to the caret line's stroke.
        /// </summary>
        internal Brush CaretBrush { set { _caret.Stroke = value; } }

        public C1SelectionPainter()
        {
            _caret = new Line()
            {
                Stroke = new SolidColorBrush(Colors.Black),
                StrokeThickness = 2
            };
            _highlights = new Dictionary<C1RichTextPresenterSource, List<FrameworkElement>>();
            _firstInline = true;
            Background = new SolidColorBrush(Colors.Black);
            PaintCaret = PaintSelection = true;

            // The opacity stays at 1 for 0.4 s, fades to 0 by 0.5 s, stays hidden until 0.9 s and
            // returns to 1 at 1 s, repeating every second.
            _caretBlink = new Storyboard()
            {
                Children =
                    {
                        new DoubleAnimationUsingKeyFrames()
                        {
                            KeyFrames =
                            {
                                new LinearDoubleKeyFrame() {Value = 1, KeyTime = TimeSpan.FromSeconds(0) },
                                new LinearDoubleKeyFrame() {Value = 1, KeyTime = TimeSpan.FromSeconds(0.4) },
                                new LinearDoubleKeyFrame() {Value = 0, KeyTime = TimeSpan.FromSeconds(0.5) },
                                new LinearDoubleKeyFrame() {Value = 0, KeyTime = TimeSpan.FromSeconds(0.9) },
                                new LinearDoubleKeyFrame() {Value = 1, KeyTime = TimeSpan.FromSeconds(1) }
                            }
                        }
                    },
                RepeatBehavior = RepeatBehavior.Forever
            };

            Storyboard.SetTarget(_caretBlink, _caret);
            Storyboard.SetTargetProperty(_caretBlink, "Opacity");
            // Restarted from the beginning on each caret paint, so a moved caret shows fully at
            // once.
            _caretBlink.Begin();
        }

        public void Paint(C1PaintingContext context)
        {
            // The caret is removed when caret painting is off or the last segment painted was a
            // selection.
            if (!PaintCaret || !_caretPainted)
            {
                // The caret may hang from a panel directly or through the logical parent property,
                // so both are checked.
                var parent = _caret.Parent as Panel ?? _caret.GetValue(C1TextElement.LogicalParentProperty) as Panel;
                if(parent != null)
                    parent.Children.Remove(_caret);
            }

            _firstInline = true;
        }

        public void PaintInline(C1PaintingContext context, C1Line line)
        {
            if (_firstInline)
            {
                // Iterates a copy so entries can be removed from the dictionary inside the loop.
                foreach (var item in _highlights.ToList())
                {
                    if (item.Key.ViewManager != context.ViewManager) _highlights.Remove(item.Key);
                }

                _firstInline = false;
            }

            if (Selection != null)
            {
                // Each edit range is painted separately, so one line can get several segments.
                foreach (var range in _editRanges)
                {
                    Paint(context, line, range);
                }
            }
        }

        /// <summary>
        /// Scans the line's fragments from left to right. coordsStart equal to positive infinity
        /// means no segment is open. The first editable leaf fragment overlapping range opens a
        /// segment, and later overlapping fragments extend its end.
        /// </summary>
        private void Paint(C1PaintingContext context, C1Line line, C1TextRange range)
        {
            C1LineFragment current = null;
            var fragments = line.Fragments.GetEnumerator();
            int start = range.Start.TextOffset;
            double coordsStart = double.PositiveInfinity;
            double coordsEnd = double.NegativeInfinity;
            double height = 0;
            double top = 0;
            bool keepStart = false;
            while (fragments.MoveNext())
            {
                current = fragments.Current;
                var element = current.Element;
                // The segment accumulators are reset afterwards, so the highlight skips the
                // non-editable fragment.
                if (element != null && !element.IsEditable)
                {
                    if (coordsStart != double.PositiveInfinity) //paint segment if a non-editable fragment with selected elements inside is reached
                        PaintSegment(context, line, range, coordsStart, coordsEnd, height, top, keepStart);

                    coordsStart = double.PositiveInfinity;
                    coordsEnd = double.NegativeInfinity;
                    height = 0;
                    top = 0;
                    keepStart = false;
                    continue;
                }

                var intersection = new C1TextRange(current.Start, current.End);
                // Also skipped: non-leaf elements, fragments outside range, and an empty backward
                // range sitting at the previous line's end, which is drawn on that previous line.
                if (!current.Element.IsLeaf || 
                    !intersection.Intersects(range) ||
                    (line.Next != null && range.Start == line.Next.Start && range.Start.LogicalDirection == LogicalDirection.Forward) || //handle for caret positions placed in boundaries between 2 lines
                    (line.Previous != null && range.Start == line.Previous.End && range.Start.LogicalDirection == LogicalDirection.Backward && range.IsEmpty))
                    continue;

                if (coordsStart == double.PositiveInfinity)
                {
                    // Fragment top and height scaled by line spacing give the caret's vertical
                    // extent; a non-empty range overrides them below.
                    top = current.RelativeTop;
                    height = current.Height * line.LineSpacing;

                    // The rtl start applies only on an RTL line, for a non-whitespace fragment,
                    // and only when its first character is neither Arabic nor Hebrew.
                    var rtl = line.IsRTL && !current.Whitespace;
                    string text = current.Text;
                    if (text.Length > 0)
                        rtl = rtl && !text[0].IsArabicCharacter() && !text[0].IsHebrewCharacter();

                    if (rtl &&
                        context.ViewManager != null &&
                        context.ViewManager.Document != null &&
                        context.ViewManager.Document.RichTextBox != null &&
                        context.ViewManager.Document.RichTextBox.IsInput) //start from the right side of the line to emulate RTL behavior
                    {
                        coordsStart = 0;
                        // keepStart stops PaintSegment from mirroring this coordinate.
                        keepStart = true;
                    }
                    else
                    {
                        coordsStart = current.RelativeLeft;
                        // When the range begins inside this fragment, the width from the fragment
                        // start to the range start is added.
                        if (range.Start.Element == current.Element)
                            coordsStart += current.Measure(current.Start.Offset, range.Start.Offset);
                    }

                    coordsEnd = coordsStart;
                }

                if (!range.IsEmpty) //for empty range, we paint the caret
                {
                    // A selection spans the full line height from the line top.
                    top = 0;
                    height = line.Height * line.LineSpacing;

                    coordsEnd = current.RelativeLeft;
                    if (range.End.Element == current.Element && range.End.Offset < current.End.Offset)
                        coordsEnd += current.Measure(current.Start.Offset, range.End.Offset);
                    else //the endEndOffset is greater than the current element end, so add the whole fragment width
                        coordsEnd += current.Width;
                }
            }

            if (coordsStart != double.PositiveInfinity) //paint final segment if exists
                PaintSegment(context, line, range, coordsStart, coordsEnd, height, top, keepStart);
        }

        private void PaintSegment(C1PaintingContext context, C1Line line, C1TextRange range, double start, double end, double height, double top, bool keepStart)
        {
            // Applies only on the last line (no Next) when a non-empty range extends past its end.
            if (range.End > line.End && line.Next == null && !range.IsEmpty)
                end += 10; //extend the selection width for a couple of extra pixels to emulate the right behavior

            // The script direction comes from the first fragment only: a run whose text starts
            // with an Arabic or Hebrew character counts as right-to-left.
            bool rtl = false;
            var fragments = line.Fragments;
            if (fragments.Count() > 0 && fragments.ElementAt(0).Element is C1Run run)
            {
                var text = run.Text;
                if (text.Length > 0)
                    rtl = text[0].IsArabicCharacter() || text[0].IsHebrewCharacter();
            }

            var lineRtl = line.IsRTL;
            // Mirrors across the line width. Example: TotalWidth 300, start 40 and end 100 on a
            // non-RTL line give start 260 and end 200. On an RTL line PunctuationWidth is
            // subtracted first, and a start of 0 after mirroring becomes TotalWidth.
            if (rtl != lineRtl && !keepStart)
            {
                var width = end - start;
                start = line.TotalWidth - start;
                if (line.IsRTL)
                    start = (start == 0) ? line.TotalWidth : start - line.PunctuationWidth;
                end = start - width;
            }

            Paint(context, line, start, end, height, top);
        }


        private void Paint(C1PaintingContext context, C1Line line, double start, double end, double height, double top)
        {
            // A zero-width span becomes the caret. With PaintCaret off it falls through to the
            // selection branch instead.
            if (start == end && PaintCaret)
            {
                // X is rounded to a whole unit for a crisp vertical line.
                _caret.X1 = Math.Round(start);
                _caret.X2 = Math.Round(start);
                _caret.Y1 = top;
                _caret.Y2 = top + height;
                _caretBlink.Begin();
                context.PaintInline(line, 0, 0, C1PaintLayer.AboveText, _caret);
                _caretPainted = true;
            }
            else if (PaintSelection)
            {
                _caretPainted = false;
                var highlight = new Polygon
                {
                    Fill = Background,
                    IsHitTestVisible = false,
                    Points = new PointCollection{
                            new Point(start,  Math.Round(top)),
                            new Point(start,  Math.Round(top + height)),
                            new Point(end, Math.Round(top + height)),
                            new Point(end, Math.Round(top))
                        }
                };

                if (_highlights.Keys.Contains(context.Presenter))
                    _highlights[context.Presenter].Add(highlight);

                // As a result, only the first segment painted onto a line's canvas stays visible
                // until that canvas is cleared.
                if (!line.Canvas.Children.Cast<UIElement>().Any(el => el is Polygon))//can add only one polygon but it can be cleared each new line
                    context.PaintInline(line, 0, 0, C1PaintLayer.BelowText, highlight);
            }

            if (TextBox != null)
            {
                var presenter = context.Presenter.Instance;
                // The presenter-space point is the line's left edge plus start and the line number
                // gutter, and the line top plus top minus the source's Top. It is then transformed
                // into the coordinates of the TextBox's parent.
                var itemTopLeftRelativeToPresenter = presenter.C1TransformToVisual(TextBox.Parent as FrameworkElement).TransformPoint(new Point(line.Left + start + context.ViewManager.LineNumberSpace, line.Top + top - presenter.Source.Top));
                if (line.LastCaretPosition != null && line.LastCaretPosition.Element != null) //set character properties if we have them
                {
                    var lastCaretElement = line.LastCaretPosition.Element;
                    // When the position at start differs from the line's last caret position, the
                    // font is taken from the element at the closest caret there.
                    var startPoint = context.ViewManager.GetPositionFromPoint(new Point(start, line.Top));
                    var distance = (int)startPoint.DistanceTo(line.LastCaretPosition);

                    if(distance != 0)
                    {
                        lastCaretElement = startPoint.ClosestCaret.Element;
                    }
                    TextBox.FontFamily = lastCaretElement.FontFamily;
                    TextBox.FontSize = lastCaretElement.FontSize;
                    TextBox.FontStyle = lastCaretElement.FontStyle;
                    TextBox.FontWeight = lastCaretElement.FontWeight;
                    TextBox.Foreground = lastCaretElement.Foreground;
                }

                // The TextBox is placed through its margin, one unit to the right of the painted
                // position.
                TextBox.Margin = new Thickness(itemTopLeftRelativeToPresenter.X + 1, itemTopLeftRelativeToPresenter.Y, 0, 0);
            }

        }

        public event EventHandler<RichTextPainterChangeEventArgs> PainterChanged;
    }
}
