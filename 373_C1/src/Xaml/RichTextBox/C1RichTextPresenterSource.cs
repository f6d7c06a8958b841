/*
 * Caches measuring and painting state for one presenter of a view manager, and places the view
 * manager's painted elements and line-number text blocks onto a canvas. Measure floors the
 * available size, flags a relayout when that size changes, and asks the view manager for the
 * desired size. Paint(viewport, canvas) opens a paint pass by setting _paintedElements and
 * _currentCanvas, lets ViewManager.Paint call back into the element and line-number overloads,
 * then removes canvas children not painted in that pass. Those callbacks do work only while both
 * fields are set. Line numbers come from a per-source list of lines, cleared on disposal and on
 * size changes while numbering is on.
 */
using C1.Xaml.RichTextBox.Documents;
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Represents a presenter source for <see cref="C1RichTextViewManager"/>.
    /// </summary>
    /// <remarks>
    /// A presenter source is used for painting and size measuring by the ViewManager, 
    /// and caching the painting and size measuring results, 
    /// and creating <see cref="C1RichTextPresenter"/> objects to display.
    /// </remarks>
    public class C1RichTextPresenterSource
    {
        /// <summary>
        /// Elements placed during the current paint pass; it is non-null only during a pass, and
        /// canvas children missing from it are removed afterwards.
        /// </summary>
        private Dictionary<UIElement, bool> _paintedElements;
        /// <summary>
        /// Z-index counter, reset each pass, so elements painted later stack above earlier ones.
        /// </summary>
        private int _paintOrder;
        private Canvas _currentCanvas;
        private Size _desiredSize;
        /// <summary>
        /// Starts true so the first Paint after measuring draws.
        /// </summary>
        private bool _needsRepaint = true;

        internal C1RichTextPresenterSource(C1RichTextViewManager viewManager, int index)
        {
            Index = index;
            ViewManager = viewManager;
            // Set so the first Measure asks the view manager for a full layout.
            NeedsLayout = true;
        }

        /// <summary>
        /// Gets the index of the presenter source.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Gets <see cref="C1RichTextViewManager"/> which generates the source.
        /// </summary>
        public C1RichTextViewManager ViewManager { get; private set; }

        /// <summary>
        /// Gets or sets the position of the presenter from the top of the control.
        /// </summary>
        public double Top { get; internal set; }

        internal C1RichTextPresenter Instance { get; set; }
        internal Size AvailableSize { get; set; }
        internal bool NeedsLayout { get; set; }

        #region Methods

        internal void Dispose()
        {
            if (Instance != null)
            {
                Instance.Dispose();
                Instance = null;
                ResetLineNumber();
            }
            ViewManager = null;
        }

        internal Size Measure(Size availableSize)
        {
            Size oldSize = AvailableSize;
            // Flooring means that, for example, a change from 300.7 x 200.2 to 300.4 x 200.9 gives
            // 300 x 200 both times and triggers no relayout.
            AvailableSize = new Size(Math.Floor(availableSize.Width), Math.Floor(availableSize.Height));
            if (oldSize != AvailableSize)
            {
                NeedsLayout = true;

                // LineNumbers will be recalculated when size changes.
                if (ViewManager.LineNumberMode != TextLineNumberMode.None)
                {
                    ResetLineNumber();
                }

                // With several presenters, a size change returns an empty size without measuring;
                // NeedsLayout stays true, so the next Paint invalidates the measure of every
                // presenter.
                if (ViewManager.SinglePresenter == false)
                {
                    return default(Size);
                }
            }

            _needsRepaint = true;

            if (ViewManager != null)
            {
                // NeedsLayout tells the view manager whether to lay out again; the result is
                // cached because Paint uses it as the clip size.
                _desiredSize = ViewManager.PresenterMeasure(this, NeedsLayout);
                NeedsLayout = false;
                return _desiredSize;
            }

            return default(Size);
        }

        internal void SchedulePaint()
        {
            _needsRepaint = true;
            if (Instance != null)
                Instance.InvalidateArrange();
        }

        internal void Paint(Rect viewport, Canvas canvas)
        {
            // While layout is pending nothing is drawn; every presenter is sent back to measuring,
            // and _needsRepaint keeps its value.
            if (NeedsLayout)
            {
                foreach (var source in ViewManager.Presenters)
                {
                    source.Instance?.InvalidateMeasure();
                }
                return;
            }

            if (ViewManager != null && _needsRepaint && viewport.Height > 0)
            {
                _paintedElements = new Dictionary<UIElement, bool>();
                _paintOrder = 0;
                _currentCanvas = canvas;

                // Shifts content right by LineNumberSpace, leaving room for numbers drawn at a
                // negative left.
                _currentCanvas.Margin = new Thickness(ViewManager.LineNumberSpace, 0, 0, 0);

                ViewManager.Paint(this, viewport);

                // remove unused controls
                var removedElements = canvas.Children.OfType<UIElement>().ToList();
                foreach (var element in removedElements)
                {
                    if (!_paintedElements.ContainsKey(element))
                        canvas.Children.Remove(element);
                }

                canvas.InvalidateArrange();

                _paintedElements = null;
                _currentCanvas = null;
            }
            // Cleared even when nothing was drawn, e.g. a zero-height viewport, so later Paint
            // calls do nothing until Measure or SchedulePaint sets it again.
            _needsRepaint = false;
        }

        /// <summary>
        /// Occurs when the layout of the control changes.
        /// </summary>
        internal void LayoutUpdated()
        {
            if (ViewManager != null)
            {
                ViewManager.PresenterLayoutUpdated();
            }
        }

        internal void Paint(double left, double top, bool clip, FrameworkElement element)
        {
            if (_currentCanvas != null && _paintedElements != null)
            {
                // Converts from view manager coordinates to this presenter's: top 1250 with Top
                // 1000 gives 250.
                double adjustedTop = top - Top;

                if (clip)
                {
                    var geometry = element.Clip;
                    if (geometry == null)
                    {
                        element.Clip = geometry = new RectangleGeometry();
                    }
                    // The offset is negated because the clip is in the element's own coordinates,
                    // so it covers the presenter's desired area starting at the canvas origin.
                    geometry.Rect = new Rect(-left, -adjustedTop, _desiredSize.Width, _desiredSize.Height);
                }

                Canvas.SetZIndex(element, _paintOrder++);
                Canvas.SetLeft(element, left);
                Canvas.SetTop(element, adjustedTop);

                var parent = element.Parent;
                if (parent != _currentCanvas)
                {
                    var panel = parent as Panel;
                    if (panel == null && element.GetValue(C1TextElement.LogicalParentProperty) != null)
                    {
                        panel = element.GetValue(C1TextElement.LogicalParentProperty) as Panel;
                    }

                    if (panel != null)
                    {
                        panel.Children.Remove(element);
                    }

                    _currentCanvas.Children.Add(element);
                    element.SetValue(C1TextElement.LogicalParentProperty, _currentCanvas);
                }

                // Recording the element keeps it from being removed by the sweep at the end of the
                // pass.
                _paintedElements[element] = true;
            }
        }

        /// <summary>
        /// Lines numbered by this source, in order of first painting; a line's index plus one is
        /// its number within the source.
        /// </summary>
        private List<C1Line> _lines = new List<C1Line>();
        internal void PaintLineNumber(C1Line line, C1PaintingContext context, bool isShowing)
        {
            if (_currentCanvas != null && _paintedElements != null)
            {
                string lineNumStr = "";
                int lineNum = 0;
                // In Continuous mode the numbering is offset by the line count of every presenter
                // that comes before this one.
                if (context.ViewManager.LineNumberMode == TextLineNumberMode.Continuous)
                {
                    foreach (C1RichTextPresenterSource presenter in context.ViewManager.Presenters)
                    {
                        if (presenter == this)
                            break;

                        // A preceding presenter with an instance but no recorded lines, and not
                        // itself painting, is painted with an unbounded viewport, and its
                        // TextBlock children are counted.
                        if (presenter._currentCanvas == null && presenter._lines.Count == 0 && presenter.Instance != null)
                        {
                            presenter._needsRepaint = true;
                            // force paint
                            presenter.Paint(new Rect(0, 0, double.MaxValue, double.MaxValue), presenter.Instance._elementContent);
                            // add line num
                            lineNum += presenter.Instance._elementContent.Children.Cast<UIElement>().Where(el => el is TextBlock).Count();
                        }
                        else
                            lineNum += presenter._lines.Count;
                    }
                }

                // A new line gets the new count: with an offset of 40, the third new line becomes
                // 43. A line seen before keeps its number.
                if (!_lines.Contains(line))
                {
                    _lines.Add(line);

                    lineNumStr = (lineNum + _lines.Count).ToString();
                }
                else
                {
                    lineNumStr = (lineNum + _lines.IndexOf(line) + 1).ToString();
                }

                // When isShowing is false the line is still recorded, so numbering stays
                // consistent, but no text block is created.
                if (isShowing)
                {
                    var txtBlock = new TextBlock()
                    {
                        Text = lineNumStr,
                        VerticalAlignment = VerticalAlignment.Bottom
                    };
                    // Measured first so the baseline offset used to position it reflects its text.
                    txtBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

                    Canvas.SetZIndex(txtBlock, _paintOrder);
                    Canvas.SetLeft(txtBlock, -context.ViewManager.LineNumberSpace);
                    // Aligns the number's baseline with the line's baseline, in presenter
                    // coordinates.
                    Canvas.SetTop(txtBlock, line.Top - Top - txtBlock.BaselineOffset + line.Baseline);

                    _currentCanvas.Children.Add(txtBlock);

                    // Text blocks are created on every pass; recording them keeps them through
                    // this sweep, and the next pass removes the old ones.
                    _paintedElements[txtBlock] = true;
                }
            }
        }

        internal void ResetLineNumber()
        {
            _lines.Clear();
        }
        internal void InvalidateMeasure()
        {
            // The next Measure then passes true for layout, and Paint defers drawing until that
            // measure happens.
            NeedsLayout = true;
            if (Instance != null)
                Instance.InvalidateMeasure();
        }
        #endregion
    }
}
