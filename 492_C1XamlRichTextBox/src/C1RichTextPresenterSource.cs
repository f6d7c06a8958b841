/*
 * Holds one presenter's layout and paint state and places content elements onto its canvas.
 * Measure records the floored available size and asks the view manager for a desired size,
 * flagging a relayout when the size changes. The first Paint overload runs a paint pass only when
 * no layout is pending. During the pass, the second overload positions each supplied element and
 * records it. Any canvas child not recorded in that pass is then removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.Foundation;
using Windows.UI.Xaml.Media;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Presenter source for C1RichTextPresenter.
    /// </summary>
    public class C1RichTextPresenterSource
    {
        /// <summary>
        /// Set of elements placed during the current paint pass; it is non-null only while the
        /// first Paint overload is running.
        /// </summary>
        private Dictionary<UIElement, bool> _paintedElements = null;
        private int _paintOrder = 0;
        private Canvas _currentCanvas = null;
        private Size _desiredSize;
        /// <summary>
        /// Starts true so that the first paint after creation is not skipped.
        /// </summary>
        private bool _needsRepaint = true;

        // internal, create only in view manager.
        internal C1RichTextPresenterSource(C1RichTextViewManager viewManager, int index)
        {
            Index = index;
            ViewManager = viewManager; NeedsLayout = true;
        }

        /// <summary>
        /// Index of the presenter.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Viewmanager for that the presenter.
        /// </summary>
        public C1RichTextViewManager ViewManager { get; private set; }

        /// <summary>
        /// The absolute position for the top of the content.
        /// </summary>
        public double Top { get; internal set; }

        internal C1RichTextPresenter Instance { get; set; }


        internal Size AvailableSize { get; set; }

        internal bool NeedsLayout { get; set; }

        internal void Dispose()
        {
            ViewManager = null;
        }

        internal Size Measure(Size availableSize)
        {
            // The size is floored before comparing, so 300.7×200.2 and 300.2×200.9 both become
            // 300×200 and do not trigger a relayout.
            Size tmp = AvailableSize;
            AvailableSize = new Size(Math.Floor(availableSize.Width), Math.Floor(availableSize.Height));
            if(tmp != AvailableSize)
            {
                NeedsLayout = true;
                // With several presenters, a size change returns an empty size instead of
                // measuring now, and NeedsLayout stays true for a later measure.
                if(ViewManager != null && !this.ViewManager.SinglePresenter)
                {
                    return new Size();
                }
            }
            _needsRepaint = true;
            if(ViewManager != null)
            {
                _desiredSize = ViewManager.PresenterMeasure(this, NeedsLayout);
                // Cleared only after the view manager has been given the pending flag.
                NeedsLayout = false;
                return _desiredSize;
            }
            return new Size();
        }

        internal void SchedulePaint()
        {
            _needsRepaint = true;
            if(Instance != null)
                Instance.InvalidateArrange();
        }

        internal void Paint(Rect viewport, Canvas canvas)
        {
            // While a layout is pending, painting is skipped and every presenter of the view
            // manager is asked to re-measure.
            if(NeedsLayout && ViewManager != null)
            {
                foreach(var presenter in ViewManager.Presenters)
                {
                    if(presenter.Instance != null)
                    {
                        presenter.Instance.InvalidateMeasure();
                    }
                }
                return;
            }
            // A zero-height viewport or an unchanged state leaves the canvas as it is, but the
            // repaint flag is still cleared below.
            if(ViewManager != null && _needsRepaint && viewport.Height > 0)
            {
                _paintedElements = new Dictionary<UIElement, bool>();
                _paintOrder = 0;
                _currentCanvas = canvas;
                ViewManager.Paint(this, viewport);
                // The children are copied into a list first because removing items while iterating
                // the live collection would break the loop.
                foreach (var item in canvas.Children.OfType<UIElement>().ToList())
                {
                    if(!_paintedElements.ContainsKey(item))
                    {
                        canvas.Children.Remove(item);
                    }
                }
                canvas.InvalidateArrange();
                _paintedElements = null;
                _currentCanvas = null;
            }
            _needsRepaint = false;
        }

        internal void LayoutUpdated()
        {
            if(ViewManager != null)
            {
                ViewManager.PresenterLayoutUpdated();
            }
        }

        /// <summary>
        /// Does nothing unless called while the first Paint overload is running, since only then
        /// are the canvas and the recorded set non-null.
        /// </summary>
        internal void Paint(double left, double top, bool clip, FrameworkElement element)
        {
            if(_currentCanvas != null && _paintedElements != null)
            {
                // Converts an absolute position into a presenter-relative one: with Top 1000, an
                // element at 1040 is drawn at 40.
                top -= this.Top;
                if(clip)
                {
                    RectangleGeometry clipGeom = element.Clip;
                    if(clipGeom == null) element.Clip = clipGeom = new RectangleGeometry();
                    // The clip is set in the element's own coordinates, so offsetting by -left and
                    // -top aligns it with the presenter's origin and bounds it to the desired
                    // size.
                    clipGeom.Rect = new Rect(-left, -top, _desiredSize.Width, _desiredSize.Height);
                }
                // The z-index follows call order, so later elements draw above earlier ones.
                element.SetValue(Canvas.ZIndexProperty, _paintOrder++);
                element.SetValue(Canvas.LeftProperty, left);
                element.SetValue(Canvas.TopProperty, top);
                var oldParent = element.Parent;
                if (oldParent != _currentCanvas)
                {
                    Panel oldPanel = oldParent as Panel;
                    // The stored logical parent is used when the visual parent is not a Panel.
                    if (oldPanel == null && element.GetValue(C1TextElement.LogicalParentProperty) != null)
                        oldPanel = element.GetValue(C1TextElement.LogicalParentProperty) as Panel;
                    if (oldPanel != null)
                    {
                        oldPanel.Children.Remove(element);
                    }

                    _currentCanvas.Children.Add(element);
                    element.SetValue(C1TextElement.LogicalParentProperty, _currentCanvas);
                }
                _paintedElements[element] = true;
            }
        }

        internal void InvalidateMeasure()
        {
            NeedsLayout = true;
            if (Instance != null)
            {
                Instance.InvalidateMeasure();
            }
        }
    }
}
