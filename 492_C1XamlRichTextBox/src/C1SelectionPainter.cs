/*
 * Draws the caret and selection highlights as a painter called during rich-text painting. Paint
 * begins a pass. It takes the caret off its panel unless caret painting is on and the last range
 * drawn was a caret, and it re-arms the first-inline flag. The first PaintInline of a pass removes
 * last pass's highlight polygons for that presenter and drops entries of presenters from other
 * view managers. For every line, each edit range of Selection is turned into a horizontal start
 * and end on that line, mirrored for right-to-left cases. That becomes the blinking caret Line
 * when start equals end, or a filled Polygon otherwise. When TextBox is set it is moved to the
 * painted position and given the font of the line's last caret element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Xaml.RichTextBox.Documents;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Input.Inking;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Resposible for painting a selection and caret.
    /// </summary>
    public class C1SelectionPainter : IRichTextPainter
    {
        #region fields
        /// <summary>
        /// One Line reused as the caret; each caret paint moves it rather than creating a new one.
        /// </summary>
        private Line _caret;
        /// <summary>
        /// Opacity cycle repeating forever: 1 until 0.4s, down to 0 by 0.5s, 0 until 0.9s, back to
        /// 1 at 1.0s.
        /// </summary>
        private Storyboard _caretBlink;
        /// <summary>
        /// Highlight polygons added per presenter source in the current pass, kept so the next pass
        /// can remove them from their panels.
        /// </summary>
        private Dictionary<C1RichTextPresenterSource, List<FrameworkElement>> _highlights;
        /// <summary>
        /// Set by Paint; cleared by the first PaintInline of a pass after old highlights are
        /// removed.
        /// </summary>
        private bool _firstInline;
        /// <summary>
        /// True when the last range drawn was the caret; drawing a selection polygon clears it.
        /// </summary>
        private bool _caretPainted;
        /// <summary>
        /// Edit ranges of the current Selection, materialized once per assignment.
        /// </summary>
        private IEnumerable<C1TextRange> _editRanges;
        private C1TextRange _selection;
        #endregion

        #region ctor

        /// <summary>
        /// Initializes the <see cref="C1SelectionPainter"/> instance.
        /// </summary>
        public C1SelectionPainter()
        {

            _caret = new Line
            {
                Stroke = new SolidColorBrush(Colors.Black),
                StrokeThickness = 2
            };
            _highlights = new Dictionary<C1RichTextPresenterSource, List<FrameworkElement>>();
            _firstInline = true;
            // Default highlight fill; callers may replace it through Background.
            Background = new SolidColorBrush(Colors.Black);
            PaintCaret = true;
            PaintSelection = true;
            _caretBlink = new Storyboard
            {
                Children = {
                    new DoubleAnimationUsingKeyFrames
                    {
                        KeyFrames=
                        {
                            new LinearDoubleKeyFrame { Value = 1, KeyTime = TimeSpan.FromSeconds(0.0) },
                            new LinearDoubleKeyFrame { Value = 1, KeyTime = TimeSpan.FromSeconds(0.4) },
                            new LinearDoubleKeyFrame { Value = 0, KeyTime = TimeSpan.FromSeconds(0.5) },
                            new LinearDoubleKeyFrame { Value = 0, KeyTime = TimeSpan.FromSeconds(0.9) },
                            new LinearDoubleKeyFrame { Value = 1, KeyTime = TimeSpan.FromSeconds(1.0) }
                        }
                    }},
                RepeatBehavior = RepeatBehavior.Forever
            };
            Storyboard.SetTarget(_caretBlink, _caret);
            Storyboard.SetTargetProperty(_caretBlink, "Opacity");
            // The caret's animation runs from construction; each caret paint restarts it so the
            // caret shows fully at its new spot.
            _caretBlink.Begin();
        }
        #endregion ctor

        #region public

        /// <summary>
        /// Gets or sets the selection.
        /// </summary>
        /// <value>The selection.</value>
        public C1TextRange Selection
        {
            get
            {
                return _selection;
            }

            set
            {
                _selection = value;
                
                // ToList evaluates the ranges once, so every painted line reuses the same list.
                _editRanges = _selection.GetEditRanges().ToList();
                
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="C1SelectionPainter"/> can paint caret.
        /// </summary>
        /// <value><c>true</c> if paint caret; otherwise, <c>false</c>.</value>
        public bool PaintCaret { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="C1SelectionPainter"/> can paint selection.
        /// </summary>
        /// <value><c>true</c> if paint selection; otherwise, <c>false</c>.</value>
        public bool PaintSelection { get; set; }

        /// <summary>
        /// Gets or sets the background.
        /// </summary>
        /// <value>The background.</value>
        public Brush Background { get; set; }

        /// <summary>
        /// Sets the brush of the caret.
        /// </summary>
        /// <value>The brush of the caret.</value>
        internal Brush CaretBrush { set { _caret.Stroke = value; } }

        /// <summary>
        /// Gets or sets the text box.
        /// </summary>
        /// <value>The text box.</value>
        internal TextBox TextBox { get; set; }
        #endregion public

        #region IRichTextPainter
        /// <summary>
        /// Paints the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        public void Paint(C1PaintingContext context)
        {
            // The caret stays where it is only when caret painting is on and it was the last thing
            // drawn; otherwise it is detached.
            if (!PaintCaret || !_caretPainted)
            {
                Panel panel = _caret.Parent as Panel;
                // When Parent is not a Panel, the element's logical parent is tried as the owning
                // panel.
                if (panel == null && _caret.GetValue(C1TextElement.LogicalParentProperty) != null)
                {
                    panel = _caret.GetValue(C1TextElement.LogicalParentProperty) as Panel;
                }
                if (panel != null)
                {
                    panel.Children.Remove(_caret);
                }
            }
            _firstInline = true;
        }

        /// <summary>
        /// Paints the inline.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="line">The line.</param>
        public void PaintInline(C1PaintingContext context, C1Line line)
        {
            if (_firstInline)
            {
                //clear covers
                foreach (var part in _highlights.ToList())
                {
                    if (part.Key.ViewManager != context.ViewManager)
                    {
                        _highlights.Remove(part.Key);
                    }
                }
                List<FrameworkElement> highlights;
                if (_highlights.TryGetValue(context.Presenter, out highlights))
                {
                    foreach (FrameworkElement frameworkElement in highlights)
                    {
                        Panel panel = frameworkElement.Parent as Panel;
                        if (panel == null && frameworkElement.GetValue(C1TextElement.LogicalParentProperty) != null)
                        {
                            panel = frameworkElement.GetValue(C1TextElement.LogicalParentProperty) as Panel;
                        }
                        if (panel != null)
                        {
                            panel.Children.Remove(frameworkElement);
                        }

                    }
                }
                // A fresh list for this presenter; the drawing overload adds each polygon here, so
                // this entry must exist before it runs.
                _highlights[context.Presenter] = new List<FrameworkElement>();
                _firstInline = false;
            }
            // Each edit range is painted separately, so one line may receive several polygons or
            // the caret.
            if (Selection != null)
            {
                foreach (var range in _editRanges)
                {
                    Paint(context, line, range);
                }
            }

        }

        private void Paint(C1PaintingContext context, C1Line line, C1TextRange range)
        {
            // Positive infinity marks "no fragment matched yet"; the first match replaces it.
            double start = Double.PositiveInfinity;
            double end = Double.NegativeInfinity;
            double height = 0;
            double fragTop = 0;
            bool flipping = false;
            foreach (var fragment in line.Fragments)
            {
                C1TextRange frageRange = new C1TextRange(fragment.Start, fragment.End);
                // Only leaf fragments whose span intersects the range contribute.
                if (fragment.Element.IsLeaf && frageRange.Intersects(range))
                {
                    //Skip range that contained only on next line
                    if (line.Next == null || (!(range.Start == line.Next.Start && range.Start.LogicalDirection != LogicalDirection.Backward)))
                    {
                        //Skip empty range that contained only on prew line for warp wrap and line break
                        if (line.Previous == null || (!(range.Start == line.Previous.End && range.Start.LogicalDirection != LogicalDirection.Forward && range.IsEmpty)))
                        {

                            // The first matching fragment fixes start and, for a caret, that
                            // fragment's own top and height.
                            if (start == Double.PositiveInfinity)
                            {
                                fragTop = fragment.RelativeTop;
                                height = fragment.Height;
                                // In input mode, a non-whitespace fragment on an RTL line whose
                                // text does not start with an Arabic or Hebrew character starts at
                                // 0. It sets flipping so the mirroring below is skipped.
                                bool isRightToLeft = line.IsRTL && !fragment.Whitespace;
                                string flipText = fragment.Text;
                                if (flipText.Length > 0)
                                {
                                    isRightToLeft = isRightToLeft &&
                                                    !TextHelper.IsArabicCharacter(flipText[0]) &&
                                                    !TextHelper.IsHebrewCharacter(flipText[0]);
                                }
                                if (isRightToLeft && context.ViewManager != null && context.ViewManager.Document != null && context.ViewManager.Document.RichTextBox != null && context.ViewManager.Document.RichTextBox.IsInput)
                                {
                                    start = 0;
                                    flipping = true;
                                }
                                else
                                {
                                    start = fragment.RelativeLeft;

                                    if (range.Start.Element == fragment.Element)
                                    {
                                        // Adds the measured width of the fragment text before the
                                        // range start.
                                        start += fragment.Measure(fragment.Start.Offset, range.Start.Offset);
                                    }
                                }
                                end = start;
                            }
                            // For a selection the full line height is used, and end tracks the
                            // last matching fragment. It stops at the range end inside that
                            // fragment or otherwise at the fragment's right edge.
                            if (!range.IsEmpty)
                            {
                                fragTop = 0;
                                height = line.Height;
                                end = fragment.RelativeLeft;

                                if (range.End.Element == fragment.Element && range.End.Offset < fragment.End.Offset)
                                {
                                    end += fragment.Measure(fragment.Start.Offset, range.End.Offset);
                                }
                                else
                                {
                                    end += fragment.Width;
                                }
                            }
                        }
                    }
                }

            }

            // Nothing on this line matched the range.
            if (start == Double.PositiveInfinity)
                return;

            //Apended empty string
            if (range.End > line.End && line.Next == null && !range.IsEmpty)
            {
                // A non-empty range running past the end of the last line gets 10 extra units so
                // the trailing part shows.
                end += 10;
            }
            //caret inside RTL run on boundary

            bool isFirstRtl = false;
            IEnumerable<C1LineFragment> lineFragments = line.Fragments;
            if (lineFragments.Count() > 0)
            {
                if (lineFragments.ElementAt(0).Element is C1Run)
                {
                    string text = ((C1Run)lineFragments.ElementAt(0).Element).Text;
                    if (text.Length > 0)
                    {
                        isFirstRtl = TextHelper.IsArabicCharacter(text[0]) || TextHelper.IsHebrewCharacter(text[0]);
                    }
                }
            }
            // XOR: mirroring applies when the first run's script direction disagrees with the
            // line's direction.
            bool inRTLFragment = isFirstRtl ^ line.IsRTL;

            if (inRTLFragment && !flipping)
            {
                // Mirrors around the line's width. Example: TotalWidth 200, start 30, end 80 gives
                // width 50 and start 170. On an LTR line end becomes 120; on an RTL line
                // PunctuationWidth is first taken off start, or start becomes TotalWidth when it
                // was 0.
                double width = end - start;
                start = line.TotalWidth - start;
                if (line.IsRTL)
                {
                    start = start == 0 ? line.TotalWidth : start - line.PunctuationWidth;
                }
                end = start - width;
            }

            Paint(context, line, start, end, height, fragTop);
        }

        private void Paint(C1PaintingContext context, C1Line line, double start, double end, double height, double top)
        {
            // Equal start and end means an empty range, drawn as the caret when caret painting is
            // on.
            if (start == end && PaintCaret)
            {
                // Rounded x keeps the vertical caret line aligned to whole units.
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
                    Points =
                                        {
                                            new Windows.Foundation.Point(start, Math.Round(top)),
                                            new Windows.Foundation.Point(start, Math.Round(top+height)),
                                            new Windows.Foundation.Point(end, Math.Round(top+height)),
                                            new Windows.Foundation.Point(end, Math.Round(top)),
                                        }
                };
                _highlights[context.Presenter].Add(highlight);
                // Highlights go below the text layer so glyphs stay visible; the caret goes above.
                context.PaintInline(line, 0, 0, C1PaintLayer.BelowText, highlight);
            }
            if (TextBox != null)
            {
                var presenter = context.Presenter.Instance;
                var transform = presenter.C1TransformToVisual(TextBox.Parent as FrameworkElement);
                // Converts the painted start point into the coordinates of the TextBox's parent;
                // line.Top is offset by the source's Top.
                var caretPosision = transform.TransformPoint(new Windows.Foundation.Point(line.Left + start, line.Top + top - presenter.Source.Top));
                if (line.LastCaretPosition != null && line.LastCaretPosition.Element != null)
                {
                    // Copying the element's font settings makes text in the TextBox match the text
                    // at that spot.
                    C1TextElement element = line.LastCaretPosition.Element;
                    TextBox.FontFamily = element.FontFamily;
                    TextBox.FontSize = element.FontSize;
                    TextBox.FontStyle = element.FontStyle;
                    TextBox.FontWeight = element.FontWeight;
                    TextBox.Foreground = element.Foreground;
                }
                // Placed through its margin, 1 unit right of the painted position.
                TextBox.Margin = new Thickness(caretPosision.X + 1, caretPosision.Y, 0, 0);
            }
        }
        #endregion IRichTextPainter

        #region events
        /// <summary>
        /// Occurs when the painter changes.
        /// </summary>
        public event EventHandler<RichTextPainterChangeEventArgs> PainterChanged;
        #endregion

    }
}
