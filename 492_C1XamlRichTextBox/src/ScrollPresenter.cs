/*
 * Shows a panel's content in a scrollable viewport. Each child is measured with unlimited space,
 * then arranged at the negated, rounded offsets and clipped to the panel. Measure decides the
 * computed vertical bar visibility and, on a width change, invalidates rich text presenters and
 * pages panels below it. Arrange records extent, viewport and scrollable sizes, decides horizontal
 * bar visibility, clamps the vertical offset and raises Arranged. Changing an offset only
 * re-arranges, while changing a bar setting or wrapping re-measures.
 */
using System;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
    public class ScrollPresenter : Panel
    {
        /// <summary>
        /// Set once a measure pass finds the vertical bar collapsed. While it is set, a visible
        /// vertical bar is not recomputed until handle_container_SizeChanged clears the flag.
        /// </summary>
        private bool _triedWithoutScroll;

        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); }
            set { SetValue(HorizontalScrollBarVisibilityProperty, value); }
        }
        /// <summary>
        /// Changing this setting invalidates measure, and with it the arrange pass that follows.
        /// </summary>
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty =
            DependencyProperty.Register("HorizontalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(ScrollPresenter),
                new PropertyMetadata(ScrollBarVisibility.Auto, (s, e) => { (s as Panel).InvalidateMeasure(); }));

        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
            set { SetValue(VerticalScrollBarVisibilityProperty, value); }
        }
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty =
            DependencyProperty.Register("VerticalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(ScrollPresenter),
                new PropertyMetadata(ScrollBarVisibility.Auto , (s, e) => { (s as Panel).InvalidateMeasure(); }));

        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }
        public static readonly DependencyProperty TextWrappingProperty =
            DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(ScrollPresenter),
                new PropertyMetadata(TextWrapping.Wrap, (s, e) => { (s as Panel).InvalidateMeasure(); }));

        public double ViewportWidth
        {
            get { return (double)GetValue(ViewportWidthProperty); }
            private set { SetValue(ViewportWidthProperty, value); }
        }
        public static readonly DependencyProperty ViewportWidthProperty =
            DependencyProperty.Register("ViewportWidth", typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0.0));

        public double ViewportHeight
        {
            get { return (double)GetValue(ViewportHeightProperty); }
            private set { SetValue(ViewportHeightProperty, value); }
        }
        public static readonly DependencyProperty ViewportHeightProperty =
            DependencyProperty.Register("ViewportHeight", typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0.0));

        public double ExtentWidth
        {
            get { return (double)GetValue(ExtentWidthProperty); }
            private set { SetValue(ExtentWidthProperty, value); }
        }
        public static readonly DependencyProperty ExtentWidthProperty =
            DependencyProperty.Register("ExtentWidth", typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0.0));

        public double ExtentHeight
        {
            get { return (double)GetValue(ExtentHeightProperty); }
            private set { SetValue(ExtentHeightProperty, value); }
        }
        public static readonly DependencyProperty ExtentHeightProperty =
            DependencyProperty.Register("ExtentHeight", typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0.0));

        public double ScrollableWidth
        {
            get { return (double)GetValue(ScrollableWidthProperty); }
            private set { SetValue(ScrollableWidthProperty, value); }
        }
        public static readonly DependencyProperty ScrollableWidthProperty =
            DependencyProperty.Register("ScrollableWidth", typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0.0));

        public double ScrollableHeight
        {
            get { return (double)GetValue(ScrollableHeightProperty); }
            private set { SetValue(ScrollableHeightProperty, value); }
        }
        public static readonly DependencyProperty ScrollableHeightProperty =
            DependencyProperty.Register("ScrollableHeight", typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0.0));

        public double HorizontalOffset
        {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }
        /// <summary>
        /// Offsets only move content, so a change invalidates arrange but not measure.
        /// </summary>
        public static readonly DependencyProperty HorizontalOffsetProperty =
            DependencyProperty.Register("HorizontalOffset", typeof(double), typeof(ScrollPresenter),
                new PropertyMetadata(0.0, (s, e) => { ((ScrollPresenter)s).InvalidateArrange(); }));

        public double VerticalOffset
        {
            get { return (double)GetValue(VerticalOffsetProperty); }
            set { SetValue(VerticalOffsetProperty, value); }
        }
        public static readonly DependencyProperty VerticalOffsetProperty =
            DependencyProperty.Register("VerticalOffset", typeof(double), typeof(ScrollPresenter),
                new PropertyMetadata(0.0, (s, e) => { ((ScrollPresenter)s).InvalidateArrange(); }));

        public Visibility ComputedHorizontalScrollBarVisibility
        {
            get { return (Visibility)GetValue(ComputedHorizontalScrollBarVisibilityProperty); }
            set { SetValue(ComputedHorizontalScrollBarVisibilityProperty, value); }
        }
        public static readonly DependencyProperty ComputedHorizontalScrollBarVisibilityProperty =
            DependencyProperty.Register("ComputedHorizontalScrollBarVisibility", typeof(Visibility), typeof(ScrollPresenter),
                new PropertyMetadata(Visibility.Collapsed));

        public Visibility ComputedVerticalScrollBarVisibility
        {
            // Falls back to Visible if the stored value is not a Visibility.
            get { return GetValue(ComputedVerticalScrollBarVisibilityProperty) as Visibility? ?? Visibility.Visible; }
            set { SetValue(ComputedVerticalScrollBarVisibilityProperty, value); }
        }
        public static readonly DependencyProperty ComputedVerticalScrollBarVisibilityProperty =
            DependencyProperty.Register("ComputedVerticalScrollBarVisibility", typeof(Visibility), typeof(ScrollPresenter),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Raised at the end of every arrange pass, once extent, viewport and vertical offset are
        /// settled.
        /// </summary>
        public event EventHandler Arranged;

        /// <summary>
        /// Width from the last MeasureOverride call, kept there to detect width changes.
        /// </summary>
        internal double AvailableWidth { get; private set; }

        /// <summary>
        /// Moves each offset the least amount that brings the nearer edge of r into view. For
        /// example, with HorizontalOffset 0, ViewportWidth 100 and r spanning 150 to 180, the
        /// offset becomes 80, so r's right edge meets the viewport's right edge.
        /// </summary>
        public void ScrollIntoView(Windows.Foundation.Rect r)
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

        protected override Windows.Foundation.Size MeasureOverride(Windows.Foundation.Size availableSize)
        {
            // When the available width differs from the last pass, the rich text presenters and
            // pages panels below this panel are marked to be measured again.
            if (AvailableWidth != availableSize.Width)
            {
                InvalidateMeasure(this);
            }
            AvailableWidth = availableSize.Width;
            var measuredSize = new Windows.Foundation.Size();
            // Children get unlimited space, so DesiredSize is their full content size. Each
            // iteration replaces measuredSize, so the last child's rounded-up size is the one
            // used.
            foreach (UIElement element in Children)
            {
                element.Measure(new Windows.Foundation.Size(double.PositiveInfinity, double.PositiveInfinity));
                measuredSize = new Windows.Foundation.Size(Math.Ceiling(element.DesiredSize.Width), Math.Ceiling(element.DesiredSize.Height));
            }
            // Until a pass has seen the bar collapsed, vertical visibility is always recomputed;
            // after that it is recomputed only while collapsed. For example, once content outgrows
            // the height and the bar turns Visible, a later pass where the content fits again
            // leaves it Visible.
            _triedWithoutScroll |= ComputedVerticalScrollBarVisibility == Visibility.Collapsed;
            if (!_triedWithoutScroll || ComputedVerticalScrollBarVisibility != Visibility.Visible)
            {
                ComputedVerticalScrollBarVisibility = ComputeVisibility(VerticalScrollBarVisibility, availableSize.Height, measuredSize.Height);
            }
            // The returned size never exceeds the available size; the part of the content beyond
            // it is what scrolls.
            measuredSize.Width = Math.Min(availableSize.Width, measuredSize.Width);
            measuredSize.Height = Math.Min(availableSize.Height, measuredSize.Height);
            return measuredSize;
        }
        /// <summary>
        /// Walks the visual tree depth-first and invalidates measure on each C1RichTextPresenter or
        /// C1PagesPanel it reaches, without descending into them; other elements only pass the walk
        /// to their children.
        /// </summary>
        static void InvalidateMeasure(UIElement element) {
            if (element is C1RichTextPresenter) {
                element.InvalidateMeasure();
                return;
            }
            if (element is C1PagesPanel) {
                element.InvalidateMeasure();
                return;
            }
            var num = VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < num; i++) {
                var d = VisualTreeHelper.GetChild(element, i);
                var element2 = d as UIElement;
                if (element2 != null)
                    InvalidateMeasure(element2);
            }
        }
        protected override Windows.Foundation.Size ArrangeOverride(Windows.Foundation.Size arrangeSize)
        {
            // Clipping to the arranged size hides the parts of children that the offsets shift
            // outside the viewport.
            Clip = new RectangleGeometry { Rect = new Windows.Foundation.Rect(new Windows.Foundation.Point(), arrangeSize) };
            double verticalOffset;
            // Repeats while the vertical offset is past the scrollable height. With ExtentHeight
            // 1000 and ViewportHeight 400, ScrollableHeight is 600, so an offset of 800 is set to
            // 600 and the children are arranged again at -600.
            for (; ; )
            {
                verticalOffset = VerticalOffset;
                foreach (UIElement element in Children)
                {
                    var p = new Windows.Foundation.Point(-Math.Round(HorizontalOffset), -Math.Round(verticalOffset));
                    // Each child is arranged no smaller than the panel, even when its desired size
                    // is smaller.
                    element.Arrange(new Windows.Foundation.Rect(p,
                        new Windows.Foundation.Size(Math.Max(element.DesiredSize.Width, arrangeSize.Width), Math.Max(element.DesiredSize.Height, arrangeSize.Height))));
                    // With more than one child, the extent comes from the last child arranged.
                    ExtentWidth = element.RenderSize.Width;
                    ExtentHeight = element.RenderSize.Height;
                }
                ViewportWidth = arrangeSize.Width;
                ViewportHeight = arrangeSize.Height;
                // Only the horizontal bar is decided here, from the arranged extent;
                // MeasureOverride decides the vertical bar.
                ComputedHorizontalScrollBarVisibility = ComputeVisibility(HorizontalScrollBarVisibility, ViewportWidth, ExtentWidth);
                // Clamped at 0, so content that fits the viewport has no scroll range.
                ScrollableWidth = Math.Max(ExtentWidth - ViewportWidth, 0);
                ScrollableHeight = Math.Max(ExtentHeight - ViewportHeight, 0);
                if (verticalOffset <= ScrollableHeight)
                {
                    break;
                }
                VerticalOffset = ScrollableHeight;
            }
            if (Arranged != null)
            {
                Arranged(this, EventArgs.Empty);
            }
            return arrangeSize;
        }
        /// <summary>
        /// Visible always shows the bar, and Auto shows it only when the content is larger than the
        /// space, for example 500 of content in 400. Any other setting collapses it.
        /// </summary>
        static Visibility ComputeVisibility(ScrollBarVisibility scrollVisibility, double size, double contentSize)
        {
            if (scrollVisibility == ScrollBarVisibility.Visible ||
                (scrollVisibility == ScrollBarVisibility.Auto && size < contentSize))
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        /// <summary>
        /// Clearing the flag lets the next measure pass recompute vertical visibility freely,
        /// including hiding the bar.
        /// </summary>
        void handle_container_SizeChanged(object sender, object e)
        {
            _triedWithoutScroll = false;
        }
    }
}
