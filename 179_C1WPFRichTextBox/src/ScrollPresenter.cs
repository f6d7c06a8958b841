/*
 * Panel that serves as a scrolling viewport: it lays children out at their full desired size,
 * shifts them by the horizontal and vertical offsets, and clips them to its own bounds. Measure
 * decides the computed vertical scroll bar visibility and arrange decides the horizontal one.
 * Arrange also publishes viewport, extent and scrollable sizes as dependency properties for
 * binding. Changing the visibility or wrapping settings re-runs measure, while changing an offset
 * re-runs only arrange. A width change during measure forces descendant rich text presenters and
 * page panels to re-measure.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Linq;

namespace C1.WPF.RichTextBox
{
    public class ScrollPresenter : Panel
    {
        /// <summary>
        /// Set during measure once the vertical bar has been seen collapsed. While set, a vertical
        /// bar that has become Visible is kept instead of recomputed.
        /// </summary>
        private bool _triedWithoutScroll;

        #region CONSTRUCTORS

        public ScrollPresenter()
        {
            // Clearing the flag after each completed layout limits that lock to one layout cycle.
            this.LayoutUpdated += (s, e) =>
                {
                    _triedWithoutScroll = false;
                };
        }
        #endregion

        #region DEPENDENCY PROPERTIES

        /// <summary>
        /// These three settings invalidate measure when changed.
        /// </summary>
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty = DependencyProperty.Register("HorizontalScrollBarVisibility",
            typeof(ScrollBarVisibility), typeof(ScrollPresenter), new PropertyMetadata(ScrollBarVisibility.Auto,
                (s, e) => (s as Panel).InvalidateMeasure()));

        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = DependencyProperty.Register("VerticalScrollBarVisibility",
            typeof(ScrollBarVisibility), typeof(ScrollPresenter), new PropertyMetadata(ScrollBarVisibility.Auto,
                (s, e) => (s as Panel).InvalidateMeasure()));

        public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register("TextWrapping",
            typeof(TextWrapping), typeof(ScrollPresenter), new PropertyMetadata(TextWrapping.Wrap,
                (s, e) => (s as Panel).InvalidateMeasure()));

        /// <summary>
        /// Viewport, extent and scrollable sizes are outputs written by ArrangeOverride through
        /// private setters and have no change callbacks.
        /// </summary>
        public static readonly DependencyProperty ViewportWidthProperty = DependencyProperty.Register("ViewportWidth",
            typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d));

        public static readonly DependencyProperty ViewportHeightProperty = DependencyProperty.Register("ViewportHeight",
            typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d));

        public static readonly DependencyProperty ExtentWidthProperty = DependencyProperty.Register("ExtentWidth",
            typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d));

        public static readonly DependencyProperty ExtentHeightProperty = DependencyProperty.Register("ExtentHeight",
            typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d));

        public static readonly DependencyProperty ScrollableWidthProperty = DependencyProperty.Register("ScrollableWidth",
            typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d));

        public static readonly DependencyProperty ScrollableHeightProperty = DependencyProperty.Register("ScrollableHeight",
            typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d));

        /// <summary>
        /// Offsets only move children, so a change invalidates arrange and skips measure.
        /// </summary>
        public static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.Register("HorizontalOffset",
            typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d,
                (s, e) =>
                {
                    ScrollPresenter ps = (ScrollPresenter)s;

                    ps.InvalidateArrange();
                }));

        public static readonly DependencyProperty VerticalOffsetProperty = DependencyProperty.Register("VerticalOffset",
            typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d,
                (s, e) =>
                {
                    ScrollPresenter ps = (ScrollPresenter)s;

                    ps.InvalidateArrange();
                }));

        /// <summary>
        /// Horizontal starts Collapsed and vertical starts Visible until a layout pass computes
        /// them.
        /// </summary>
        public static readonly DependencyProperty ComputedHorizontalScrollBarVisibilityProperty = DependencyProperty.Register("ComputedHorizontalScrollBarVisibility",
            typeof(Visibility), typeof(ScrollPresenter), new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty ComputedVerticalScrollBarVisibilityProperty = DependencyProperty.Register("ComputedVerticalScrollBarVisibility",
            typeof(Visibility), typeof(ScrollPresenter), new PropertyMetadata(Visibility.Visible));


        #endregion

        #region PUBLIC PROPERTIES

        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); }
            set { SetValue(HorizontalScrollBarVisibilityProperty, value); }
        }

        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
            set { SetValue(VerticalScrollBarVisibilityProperty, value); }
        }

        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }

        public double ViewportWidth
        {
            get { return (double)GetValue(ViewportWidthProperty); }
            private set { SetValue(ViewportWidthProperty, value); }
        }

        public double ViewportHeight
        {
            get { return (double)GetValue(ViewportHeightProperty); }
            private set { SetValue(ViewportHeightProperty, value); }
        }

        public double ExtentWidth
        {
            get { return (double)GetValue(ExtentWidthProperty); }
            private set { SetValue(ExtentWidthProperty, value); }
        }

        public double ExtentHeight
        {
            get { return (double)GetValue(ExtentHeightProperty); }
            private set { SetValue(ExtentHeightProperty, value); }
        }

        public double ScrollableWidth
        {
            get { return (double)GetValue(ScrollableWidthProperty); }
            private set { SetValue(ScrollableWidthProperty, value); }
        }

        public double ScrollableHeight
        {
            get { return (double)GetValue(ScrollableHeightProperty); }
            private set { SetValue(ScrollableHeightProperty, value); }
        }

        public double HorizontalOffset
        {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }

        public double VerticalOffset
        {
            get { return (double)GetValue(VerticalOffsetProperty); }
            set { SetValue(VerticalOffsetProperty, value); }
        }

        public Visibility ComputedHorizontalScrollBarVisibility
        {
            get { return (Visibility)GetValue(ComputedHorizontalScrollBarVisibilityProperty); }
            set { SetValue(ComputedHorizontalScrollBarVisibilityProperty, value); }
        }

        public Visibility ComputedVerticalScrollBarVisibility
        {
            get { return (Visibility)GetValue(ComputedVerticalScrollBarVisibilityProperty); }
            set { SetValue(ComputedVerticalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Width last offered to MeasureOverride, kept so that a change can be detected on the next
        /// measure.
        /// </summary>
        internal double AvailableWidth
        {
            get;
            private set;
        }

        #endregion

        #region PUBLIC EVENTS

        /// <summary>
        /// Raised at the end of every ArrangeOverride, after extent, viewport and scrollable sizes
        /// are updated.
        /// </summary>
        public event EventHandler Arranged;

        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Moves each offset just far enough to bring r into view. If r starts before the viewport,
        /// the offset snaps to r's leading edge. If r ends past the viewport, the offset moves so
        /// r's trailing edge meets the viewport's. Example: VerticalOffset 0, ViewportHeight 300
        /// and r from 500 to 520 give VerticalOffset 220. Each new offset triggers a re-arrange
        /// through the property callback.
        /// </summary>
        public void ScrollIntoView(Rect r)
        {
            if (HorizontalOffset > r.Left)
            {
                HorizontalOffset = r.Left;
            }
            else if (HorizontalOffset < r.Right - ViewportWidth)
            {
                HorizontalOffset = r.Right - ViewportWidth;
            }

            if (VerticalOffset > r.Top)
            {
                VerticalOffset = r.Top;
            }
            else if (VerticalOffset < r.Bottom - ViewportHeight && ViewportHeight > 0)
            {
                VerticalOffset = r.Bottom - ViewportHeight;
            }
        }
        #endregion

        #region PUBLIC ACTIVITY

        protected override Size MeasureOverride(Size availableSize)
        {
            // Children are measured with infinite size, so a new width doesn't change their
            // constraint and layout would not re-measure them on its own. Descendant presenters
            // are therefore invalidated explicitly when the width differs from the last one.
            if (AvailableWidth != availableSize.Width)
            {
                InvalidateMeasure(this);
            }

            AvailableWidth = availableSize.Width;

            Size childrenSize = new Size();

            foreach (UIElement child in this.Children)
            {
                child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

                // Each child reports its natural size, rounded up. childrenSize keeps the size of
                // the last child in Children.
                childrenSize = new Size(Math.Ceiling(child.DesiredSize.Width), Math.Ceiling(child.DesiredSize.Height));
            }

            _triedWithoutScroll = _triedWithoutScroll || ComputedVerticalScrollBarVisibility == Visibility.Collapsed;

            // Vertical visibility is recomputed unless the lock is set and the bar is Visible.
            // Example: the bar starts Collapsed, so the flag is set and the bar is recomputed. If
            // content overflows, it turns Visible, and later measures in the same cycle keep it
            // Visible without recomputing.
            if (!_triedWithoutScroll
                || ComputedVerticalScrollBarVisibility == Visibility.Collapsed)
                ComputedVerticalScrollBarVisibility = ComputeVisibility(VerticalScrollBarVisibility,
                    availableSize.Height, childrenSize.Height);

            // Desired size is capped at what is available, leaving overflow to scrolling instead
            // of growing the panel.
            childrenSize.Width = Math.Min(availableSize.Width, childrenSize.Width);
            childrenSize.Height = Math.Min(availableSize.Height, childrenSize.Height);

            return childrenSize;
        }

        /// <summary>
        /// Walks the visual tree depth-first and invalidates the first C1RichTextPresenter or
        /// C1PagesPanel on each branch without descending into it.
        /// </summary>
        private void InvalidateMeasure(UIElement element)
        {
            if (element is C1RichTextPresenter)
            {
                ((C1RichTextPresenter)element).InvalidateMeasure();
                return;
            }
            if (element is C1PagesPanel)
            {
                ((C1PagesPanel)element).InvalidateMeasure();
                return;
            }
            for (int i = 0, n = VisualTreeHelper.GetChildrenCount(element); i < n; i++)
            {
                UIElement child = VisualTreeHelper.GetChild(element, i) as UIElement;
                if (child != null)
                {
                    InvalidateMeasure(child);
                }
            }
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            // Clipping to the arranged size hides the parts of children shifted outside the
            // viewport.
            Clip = new RectangleGeometry { Rect = new Rect(new Point(), arrangeSize) };

            double offsetY = VerticalOffset;

            foreach (UIElement item in Children)
            {
                Point offset = new Point(-HorizontalOffset, -offsetY);

                // Each child is placed at the negated offsets and given at least the panel's size,
                // so a child smaller than the viewport still fills it.
                item.Arrange(new Rect(offset, new Size(Math.Max(item.DesiredSize.Width, arrangeSize.Width),
                    Math.Max(item.DesiredSize.Height, arrangeSize.Height))));

                // Extent comes from the child's RenderSize after arranging; with several children,
                // the last one's size remains.
                ExtentWidth = item.RenderSize.Width;
                ExtentHeight = item.RenderSize.Height;
            }

            ViewportWidth = arrangeSize.Width;
            ViewportHeight = arrangeSize.Height;

            // Horizontal visibility is decided here from the arranged width, unlike vertical,
            // which is decided in measure.
            ComputedHorizontalScrollBarVisibility = ComputeVisibility(HorizontalScrollBarVisibility,
                ViewportWidth, ExtentWidth);

            // Example: extent height 1200 and viewport 800 give ScrollableHeight 400. Content
            // smaller than the viewport gives 0, never a negative range.
            ScrollableWidth = Math.Max(ExtentWidth - ViewportWidth, 0);
            ScrollableHeight = Math.Max(ExtentHeight - ViewportHeight, 0);

            if (Arranged != null)
                Arranged(this, EventArgs.Empty);

            return arrangeSize;
        }

        #endregion

        #region HELPERS

        /// <summary>
        /// Returns Visible when the setting is Visible, or Auto with content larger than the space.
        /// Hidden, Disabled and a fitting Auto all map to Collapsed. Example: Auto with size 300
        /// and content 450 gives Visible.
        /// </summary>
        private static Visibility ComputeVisibility(ScrollBarVisibility scrollVisibility, double size, double contentSize)
        {
            if (scrollVisibility == ScrollBarVisibility.Visible ||
                (scrollVisibility == ScrollBarVisibility.Auto && size < contentSize))
                return Visibility.Visible;
            else
                return Visibility.Collapsed;
        }

        private void SizeChanged(object s, EventArgs e)
        {
            _triedWithoutScroll = false;
        }

        #endregion


    }
}
