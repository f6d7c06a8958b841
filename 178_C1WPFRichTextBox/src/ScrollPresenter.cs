/*
 * Panel that scrolls its content by arranging each child at the negated offsets and clipping to
 * its own bounds. Measuring gives children unlimited space, so their desired size is the full
 * content size, and decides the vertical scroll bar. Arranging places the children, records
 * extent, viewport and scrollable sizes, decides the horizontal bar, and raises Arranged. Changing
 * a bar mode or the wrapping invalidates measure, and changing an offset invalidates arrange. The
 * _triedWithoutScroll flag, reset after each layout update, limits how the vertical bar may change
 * within one layout pass.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF.RichTextBox
{
    [SuppressMessage("Minor Code Smell", "S101:Types should be named in PascalCase", Justification = "<Pending>")]
    public class ScrollPresenter : Panel
    {
        /// <summary>Identifies the HorizontalScrollBarVisibility dependency property.</summary>
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty = DependencyProperty.Register(
            "HorizontalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(ScrollPresenter), new PropertyMetadata(ScrollBarVisibility.Auto,
                (s, e) => ((s as Panel)).InvalidateMeasure()));
        /// <summary>Identifies the VerticalScrollBarVisibility dependency property.</summary>
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = DependencyProperty.Register(
            "VerticalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(ScrollPresenter), new PropertyMetadata(ScrollBarVisibility.Auto,
                (s, e) => ((s as Panel)).InvalidateMeasure()));
        /// <summary>Identifies the TextWrapping dependency property.</summary>
        public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register(
            "TextWrapping", typeof(TextWrapping), typeof(ScrollPresenter), new PropertyMetadata(TextWrapping.Wrap, 
                (s, e) => ((s as Panel)).InvalidateMeasure()));
        /// <summary>Identifies the ViewportWidth dependency property.</summary>
        public static readonly DependencyProperty ViewportWidthProperty = DependencyProperty.Register("ViewportWidth", typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d));
        /// <summary>Identifies the ViewportHeight dependency property.</summary>
        public static readonly DependencyProperty ViewportHeightProperty = DependencyProperty.Register("ViewportHeight", typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d));
        /// <summary>Identifies the ExtentWidth dependency property.</summary>
        public static readonly DependencyProperty ExtentWidthProperty = DependencyProperty.Register("ExtentWidth", typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d));
        /// <summary>Identifies the ExtentHeight dependency property.</summary>
        public static readonly DependencyProperty ExtentHeightProperty = DependencyProperty.Register("ExtentHeight", typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d));
        /// <summary>Identifies the ScrollableWidth dependency property.</summary>
        public static readonly DependencyProperty ScrollableWidthProperty = DependencyProperty.Register("ScrollableWidth", typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d));
        /// <summary>Identifies the ScrollableHeight dependency property.</summary>
        public static readonly DependencyProperty ScrollableHeightProperty = DependencyProperty.Register("ScrollableHeight", typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d));

        /// <summary>Identifies the HorizontalOffset dependency property.</summary>
        public static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.Register(
            "HorizontalOffset", typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d, (s, e) => ((ScrollPresenter)s).InvalidateArrange()));
        /// <summary>Identifies the VerticalOffset dependency property.</summary>
        public static readonly DependencyProperty VerticalOffsetProperty = DependencyProperty.Register(
            "VerticalOffset", typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d, (s, e) => ((ScrollPresenter)s).InvalidateArrange()));

        /// <summary>
        /// Identifies the ComputedHorizontalScrollBarVisibility dependency property
        /// </summary>
        public static readonly DependencyProperty ComputedHorizontalScrollBarVisibilityProperty =
            DependencyProperty.Register("ComputedHorizontalScrollBarVisibility", typeof(Visibility), typeof(ScrollPresenter),
                new PropertyMetadata(Visibility.Collapsed));
        /// <summary>
        /// Identifies the ComputedVerticalScrollBarVisibility dependency property
        /// </summary>
        public static readonly DependencyProperty ComputedVerticalScrollBarVisibilityProperty =
            DependencyProperty.Register(
                "ComputedVerticalScrollBarVisibility",
                typeof(Visibility),
                typeof(ScrollPresenter),
                new PropertyMetadata(default(Visibility)));

        /// <summary>
        /// Gets the scroll horizontal visibility
        /// </summary>
        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            // Setting this triggers InvalidateMeasure through the registration callback. The
            // arrange that follows recomputes the horizontal bar.
            get { return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); }
            set { SetValue(HorizontalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets the scroll vertical visibility
        /// </summary>
        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            // Read in MeasureOverride to decide ComputedVerticalScrollBarVisibility.
            get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
            set { SetValue(VerticalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets the text wrapping
        /// </summary>
        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            // A change re-measures this panel through the registration callback.
            set { SetValue(TextWrappingProperty, value); }
        }

        /// <summary>
        /// Gets the viewport width
        /// </summary>
        public double ViewportWidth
        {
            get { return (double)GetValue(ViewportWidthProperty); }
            // Written by ArrangeOverride from the arrange width; ScrollIntoView uses it to locate
            // the right edge of the view.
            private set { SetValue(ViewportWidthProperty, value); }
        }

        /// <summary>
        /// Gets the viewport height
        /// </summary>
        public double ViewportHeight
        {
            get { return (double)GetValue(ViewportHeightProperty); }
            // Stays 0 until the first arrange, and ScrollIntoView checks for that before scrolling
            // down.
            private set { SetValue(ViewportHeightProperty, value); }
        }

        /// <summary>
        /// Gets the extent width
        /// </summary>
        public double ExtentWidth
        {
            get { return (double)GetValue(ExtentWidthProperty); }
            // Taken from the RenderSize of the child arranged last.
            private set { SetValue(ExtentWidthProperty, value); }
        }

        /// <summary>
        /// Gets the extent height
        /// </summary>
        public double ExtentHeight
        {
            get { return (double)GetValue(ExtentHeightProperty); }
            private set { SetValue(ExtentHeightProperty, value); }
        }

        /// <summary>
        /// Gets the scrollable width
        /// </summary>
        public double ScrollableWidth
        {
            get { return (double)GetValue(ScrollableWidthProperty); }
            // ExtentWidth minus ViewportWidth, floored at 0; for example, an extent of 900 and a
            // viewport of 300 give 600.
            private set { SetValue(ScrollableWidthProperty, value); }
        }

        /// <summary>
        /// Gets the scrollable height
        /// </summary>
        public double ScrollableHeight
        {
            get { return (double)GetValue(ScrollableHeightProperty); }
            private set { SetValue(ScrollableHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the horizontal offset
        /// </summary>
        public double HorizontalOffset
        {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            // A change re-arranges the panel. The value is used as is when children are placed.
            set { SetValue(HorizontalOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the vertical offset
        /// </summary>
        public double VerticalOffset
        {
            get { return (double)GetValue(VerticalOffsetProperty); }
            // ArrangeOverride ignores this offset whenever the panel's desired height is less than
            // its arrange height.
            set { SetValue(VerticalOffsetProperty, value); }
        }

        /// <summary>
        /// Gets the computed horizontal scroll bar visibility
        /// </summary>
        public Visibility ComputedHorizontalScrollBarVisibility
        {
            get { return (Visibility)GetValue(ComputedHorizontalScrollBarVisibilityProperty); }
            // Assigned in ArrangeOverride from the arranged viewport and extent widths.
            set { SetValue(ComputedHorizontalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets the computed vertical scroll bar visibility
        /// </summary>
        public Visibility ComputedVerticalScrollBarVisibility
        {
            get { return (Visibility)GetValue(ComputedVerticalScrollBarVisibilityProperty); }
            // Assigned in MeasureOverride. Its current value also decides, through
            // _triedWithoutScroll, whether it may be recomputed.
            set { SetValue(ComputedVerticalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Width passed to the last MeasureOverride. A change triggers re-measuring nested
        /// presenters and pages panels.
        /// </summary>
        internal double AvailableWidth { get; private set; }

        /// <summary>
        /// Raised at the end of each ArrangeOverride, after all size and visibility properties have
        /// been updated.
        /// </summary>
        public event EventHandler Arranged;

        public ScrollPresenter()
        {
            // Resetting after each completed layout lets the next pass hide the vertical bar
            // again.
            LayoutUpdated += (s, e) => _triedWithoutScroll = false;
        }

        /// <summary>
        /// Scrolls just enough to show r, and the left and top edges win when r is larger than the
        /// view. With an offset of 100 and a viewport width of 300, a rect spanning 50 to 80 sets
        /// the offset to 50, and one spanning 350 to 450 sets it to 150.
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
                // Guarded by ViewportHeight > 0, because before the first arrange the viewport is
                // 0, which would scroll all the way to r.Bottom.
                VerticalOffset = r.Bottom - ViewportHeight;
            }
        }

        /// <summary>
        /// Becomes true once the vertical bar has been collapsed during the current layout pass.
        /// </summary>
        private bool _triedWithoutScroll;

        protected override Size MeasureOverride(Size availableSize)
        {
            if (AvailableWidth != availableSize.Width)
            {
                // Children are always measured with infinite size, so WPF would skip re-measuring
                // them for a new width. Explicit invalidation makes width-dependent descendants
                // lay out again.
                InvalidateMeasure(this);
            }
            AvailableWidth = availableSize.Width;
            Size desiredSize = new Size();
            foreach (UIElement c in Children)
            {
                // An infinite constraint makes the child report its full content size.
                var size = new Size(double.PositiveInfinity, double.PositiveInfinity);
                c.Measure(size);
                // Overwritten on each iteration, so the last child decides the size; it is rounded
                // up to whole units.
                desiredSize = new Size(Math.Ceiling(c.DesiredSize.Width), Math.Ceiling(c.DesiredSize.Height));
            }

            _triedWithoutScroll = _triedWithoutScroll || ComputedVerticalScrollBarVisibility == Visibility.Collapsed;
            // The bar is recomputed until it has been collapsed once in this pass, and afterwards
            // only while it is still collapsed. It can go from collapsed to visible, but after
            // being collapsed it cannot return to collapsed until LayoutUpdated resets the flag.
            if (!_triedWithoutScroll || ComputedVerticalScrollBarVisibility == Visibility.Collapsed)
            {
                ComputedVerticalScrollBarVisibility = ComputeVisibility(VerticalScrollBarVisibility, availableSize.Height, desiredSize.Height);
            }

            // Clamping to the available size makes the panel ask for no more than its slot; with
            // infinite space it asks for the content size.
            desiredSize.Width = Math.Min(availableSize.Width, desiredSize.Width );
            desiredSize.Height = Math.Min(availableSize.Height, desiredSize.Height );

            return desiredSize;
        }

        [SuppressMessage("Style", "S1541:Methods and properties should not be too complex", Justification = "<Pending>")]
        private void InvalidateMeasure(UIElement element)
        {
            // Recursion stops at the first presenter or pages panel on each branch; their own
            // descendants are not visited.
            var presenter = element as C1RichTextPresenter;
            if (presenter != null)
            {
                presenter.InvalidateMeasure();
                return;
            }
            var pagesPanel = element as C1PagesPanel;
            if (pagesPanel != null)
            {
                pagesPanel.InvalidateMeasure();
                return;
            }

            // Any other element is searched depth-first through its visual children.
            var childrenCount = VisualTreeHelper.GetChildrenCount(element);
            for (var i = 0; i < childrenCount; ++i)
            {
                var child= VisualTreeHelper.GetChild(element, i) as UIElement;
                if (child != null)
                {
                    InvalidateMeasure(child);
                }
            }
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            // The clip keeps children shifted by the offsets from drawing outside the panel.
            Clip = new RectangleGeometry { Rect = new Rect(new Point(), arrangeSize) };

            // When the content fits vertically, the vertical offset is treated as 0, so stale
            // offsets do not shift short content.
            var vOffset = DesiredSize.Height < arrangeSize.Height ? 0 : VerticalOffset;

            foreach (UIElement child in Children)
            {
                Point p = new Point(-HorizontalOffset, -vOffset);

                // Each child is stretched to at least the arrange size. For example, an arrange
                // size of 400x300 and a desired size of 380x900 give a 400x900 rect, an extent of
                // 400x900 and a ScrollableHeight of 600.
                child.Arrange(new Rect(p, new Size(Math.Max(child.DesiredSize.Width, arrangeSize.Width), Math.Max(child.DesiredSize.Height, arrangeSize.Height))));
                this.ExtentWidth = child.RenderSize.Width;
                this.ExtentHeight = child.RenderSize.Height;
            }

            ViewportWidth = arrangeSize.Width;
            ViewportHeight = arrangeSize.Height;

            // The horizontal bar is decided from the arranged sizes here, unlike the vertical bar,
            // which is decided in measure.
            ComputedHorizontalScrollBarVisibility = ComputeVisibility(HorizontalScrollBarVisibility, ViewportWidth, ExtentWidth);

            ScrollableWidth= Math.Max(ExtentWidth - ViewportWidth, 0);
            ScrollableHeight = Math.Max(ExtentHeight - ViewportHeight, 0);

            Arranged?.Invoke(this, EventArgs.Empty);

            return arrangeSize;
        }

        private static Visibility ComputeVisibility(ScrollBarVisibility scrollVisibility,
            double size, double contentSize)
        {
            // Visible for mode Visible, or for Auto when content exceeds size (for example 900 >
            // 300). Every other mode, and Auto with content that fits, gives Collapsed.
            if (scrollVisibility == ScrollBarVisibility.Visible ||
                (scrollVisibility == ScrollBarVisibility.Auto && size < contentSize))
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }
    }
}
