using System;
using System.Linq;
using C1.Xaml.RichTextBox.Documents;
using Windows.Foundation;
using Windows.Graphics.Display;
using Windows.UI.Core;
using Windows.UI.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Defines a presenter with scroll bars.
    /// </summary>
    public class ScrollPresenter : Windows.UI.Xaml.Controls.Panel
    {
        /// <summary>
        /// Gets or sets a value that indicates whether a horizontal <see cref="Windows.UI.Xaml.Controls.ScrollBar"/>
        /// should be displayed.
        /// </summary>
        /// <returns>
        /// One of the enumeration values that specifies whether a horizontal <see cref="Windows.UI.Xaml.Controls.ScrollBar"/> is displayed.
        /// The default value is <see cref="Windows.UI.Xaml.Controls.ScrollBarVisibility.Auto"/>.
        /// </returns>
        /// <exception cref="T:System.ArgumentException">
        /// The value is not a valid value from <see cref="Windows.UI.Xaml.Controls.ScrollBarVisibility"/>.
        /// </exception>
        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            // Changing either scroll bar visibility or TextWrapping invalidates measure, so the
            // computed visibilities are worked out again on the next layout pass.
            get { return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); }
            set { SetValue(HorizontalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether a vertical <see cref="Windows.UI.Xaml.Controls.ScrollBar"/>
        /// should be displayed.
        /// </summary>
        /// <returns>
        /// One of the enumeration values that specifies whether a vertical <see cref="Windows.UI.Xaml.Controls.ScrollBar"/> is displayed.
        /// The default value is <see cref="Windows.UI.Xaml.Controls.ScrollBarVisibility.Auto"/>.
        /// </returns>
        /// <exception cref="T:System.ArgumentException">
        /// The value is not a valid value from <see cref="Windows.UI.Xaml.Controls.ScrollBarVisibility"/>.
        /// </exception>
        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
            set { SetValue(VerticalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates TextWrapping.
        /// </summary>
        /// <returns>
        /// One of the enumeration values that specifies whether TextWrapping is displayed.
        /// The default value is <see cref="Windows.UI.Xaml.TextWrapping.Wrap"/>.
        /// </returns>
        /// <exception cref="T:System.ArgumentException">
        /// The value is not a valid value from <see cref="Windows.UI.Xaml.TextWrapping"/>.
        /// </exception>
        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }

        /// <summary>
        /// Gets the horizontal size of the viewable content.
        /// </summary>
        /// <returns>
        /// The horizontal size of the viewable content.
        /// </returns>
        public double ViewportWidth
        {
            // Viewport, extent and scrollable sizes have private setters and are written only by
            // ArrangeOverride, once per pass of its loop.
            get { return (double)GetValue(ViewportWidthProperty); }
            private set { SetValue(ViewportWidthProperty, value); }
        }

        /// <summary>
        /// Gets the vertical size of the viewable content.
        /// </summary>
        /// <returns>
        /// The vertical size of the viewable content.
        /// </returns>
        public double ViewportHeight
        {
            get { return (double)GetValue(ViewportHeightProperty); }
            private set { SetValue(ViewportHeightProperty, value); }
        }

        /// <summary>
        /// Gets the horizontal size of the scrollable content.
        /// </summary>
        /// <returns>
        /// The horizontal size of the scrollable content.
        /// </returns>
        public double ExtentWidth
        {
            get { return (double)GetValue(ExtentWidthProperty); }
            private set { SetValue(ExtentWidthProperty, value); }
        }

        /// <summary>
        /// Gets the vertical size of the scrollable content.
        /// </summary>
        /// <returns>
        /// The vertical size of the scrollable content.
        /// </returns>
        public double ExtentHeight
        {
            get { return (double)GetValue(ExtentHeightProperty); }
            private set { SetValue(ExtentHeightProperty, value); }
        }

        /// <summary>
        /// Gets the horizontal size that the content can scroll.
        /// </summary>
        /// <returns>
        /// The horizontal size that the content can scroll.
        /// </returns>
        public double ScrollableWidth
        {
            get { return (double)GetValue(ScrollableWidthProperty); }
            private set { SetValue(ScrollableWidthProperty, value); }
        }

        /// <summary>
        /// Gets the vertical size that the content can scroll.
        /// </summary>
        /// <returns>
        /// The vertical size that the content can scroll.
        /// </returns>
        public double ScrollableHeight
        {
            get { return (double)GetValue(ScrollableHeightProperty); }
            private set { SetValue(ScrollableHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that specifies how far the content is horizontally offset from the edge.
        /// </summary>
        /// <returns>
        /// The amount that the content is offset horizontally. The default value is 0.
        /// </returns>
        public double HorizontalOffset
        {
            // Any change invalidates arrange. Offsets are not clamped here; ArrangeOverride pulls
            // a vertical offset beyond ScrollableHeight back down.
            get { return (double)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that specifies how far the content is vertically offset from the edge
        /// </summary>
        /// <returns>
        /// The amount that the content is offset vertically. The default value is 0.
        /// </returns>
        public double VerticalOffset
        {
            get { return (double)GetValue(VerticalOffsetProperty); }
            set { SetValue(VerticalOffsetProperty, value); }
        }


        /// <summary>
        /// Gets or sets a value that indicates whether a horizontal <see cref="Windows.UI.Xaml.Controls.ScrollBar"/>
        /// should be displayed.
        /// </summary>
        /// <returns>
        /// One of the enumeration values that specifies whether a horizontal <see cref="Windows.UI.Xaml.Controls.ScrollBar"/> is displayed.
        /// The default value is <see cref="Windows.UI.Xaml.Visibility.Collapsed"/>.
        /// </returns>
        /// <exception cref="T:System.ArgumentException">
        /// The value is not a valid value from <see cref="Windows.UI.Xaml.Visibility"/>.
        /// </exception>
        public Visibility ComputedHorizontalScrollBarVisibility
        {
            // Although it is public, this value is overwritten on every arrange pass from
            // HorizontalScrollBarVisibility and the extent.
            get { return (Visibility)GetValue(ComputedHorizontalScrollBarVisibilityProperty); }
            set { SetValue(ComputedHorizontalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets a value that indicates whether a vertical <see cref="Windows.UI.Xaml.Controls.ScrollBar"/>
        /// should be displayed.
        /// </summary>
        /// <returns>
        /// One of the enumeration values that specifies whether a vertical <see cref="Windows.UI.Xaml.Controls.ScrollBar"/> is displayed.
        /// The default value is <see cref="Windows.UI.Xaml.Visibility.Visible"/>.
        /// </returns>
        /// <exception cref="T:System.ArgumentException">
        /// The value is not a valid value from <see cref="Windows.UI.Xaml.Visibility"/>.
        /// </exception>
        public Visibility ComputedVerticalScrollBarVisibility
        {
            // Falls back to Visible when the stored value reads as null, the same value as the
            // registered default.
            get { return (GetValue(ComputedVerticalScrollBarVisibilityProperty) == null ? Visibility.Visible : (Visibility)GetValue(ComputedVerticalScrollBarVisibilityProperty)); }
            set { SetValue(ComputedVerticalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Width from the last measure. A change in it triggers re-measuring of the rich text
        /// presenters below.
        /// </summary>
        internal double AvailableWidth { get; private set; }

        /// <summary>
        /// Latch for the vertical bar. It is set once the bar has been collapsed and is cleared
        /// only by ResetTriedWithoutScroll.
        /// </summary>
        bool _triedWithoutScroll;

        /// <summary>
        /// Occurs when the panel has arranged its content.
        /// </summary>
        public event EventHandler Arranged;

        /// <summary>
        /// Identifies the HorizontalScrollBarVisibility dependency property.
        /// </summary>
        /// <returns>
        /// The HorizontalScrollBarVisibility dependency property identifier.
        /// </returns>
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty =
            DependencyProperty.Register("HorizontalScrollBarVisibility",
                typeof(ScrollBarVisibility),
                typeof(ScrollPresenter),
                new PropertyMetadata(ScrollBarVisibility.Auto, (s, e) =>
                {
                    (s as Panel).InvalidateMeasure();
                }));

        /// <summary>
        /// Identifies the VerticalScrollBarVisibility dependency property.
        /// </summary>
        /// <returns>
        /// The VerticalScrollBarVisibility dependency property identifier.
        /// </returns>
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty =
            DependencyProperty.Register("VerticalScrollBarVisibility",
                typeof(ScrollBarVisibility),
                typeof(ScrollPresenter),
                new PropertyMetadata(ScrollBarVisibility.Auto, (s, e) =>
                {
                    (s as Panel).InvalidateMeasure();
                }));

        /// <summary>
        /// Identifies the TextWrapping dependency property.
        /// </summary>
        /// <returns>
        /// The TextWrapping dependency property identifier.
        /// </returns>
        public static readonly DependencyProperty TextWrappingProperty =
            DependencyProperty.Register("TextWrapping",
                typeof(TextWrapping),
                typeof(ScrollPresenter),
                new PropertyMetadata(TextWrapping.Wrap, (s, e) =>
                {
                    (s as Panel).InvalidateMeasure();
                }));

        /// <summary>
        /// Identifies the ViewportWidth dependency property.
        /// </summary>
        /// <returns>
        /// The ViewportWidth dependency property identifier.
        /// </returns>
        public static readonly DependencyProperty ViewportWidthProperty =
            DependencyProperty.Register("ViewportWidth", typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d));

        /// <summary>
        /// Identifies the ViewportHeight dependency property.
        /// </summary>
        /// <returns>
        /// The ViewportHeight dependency property identifier.
        /// </returns>
        public static readonly DependencyProperty ViewportHeightProperty =
            DependencyProperty.Register("ViewportHeight", typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d));

        /// <summary>
        /// Identifies the ExtentWidth dependency property.
        /// </summary>
        /// <returns>
        /// The ExtentWidth dependency property identifier.
        /// </returns>
        public static readonly DependencyProperty ExtentWidthProperty =
            DependencyProperty.Register("ExtentWidth", typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d));

        /// <summary>
        /// Identifies the ExtentHeight dependency property.
        /// </summary>
        /// <returns>
        /// The ExtentHeight dependency property identifier.
        /// </returns>
        public static readonly DependencyProperty ExtentHeightProperty =
            DependencyProperty.Register("ExtentHeight", typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d));

        /// <summary>
        /// Identifies the ScrollableWidth dependency property.
        /// </summary>
        /// <returns>
        /// The ScrollableWidth dependency property identifier.
        /// </returns>
        public static readonly DependencyProperty ScrollableWidthProperty =
            DependencyProperty.Register("ScrollableWidth", typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d));

        /// <summary>
        /// Identifies the ScrollableHeight dependency property.
        /// </summary>
        /// <returns>
        /// The ScrollableHeight dependency property identifier.
        /// </returns>
        public static readonly DependencyProperty ScrollableHeightProperty =
            DependencyProperty.Register("ScrollableHeight", typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d));

        /// <summary>
        /// Identifies the HorizontalOffset dependency property.
        /// </summary>
        /// <returns>
        /// The HorizontalOffset dependency property identifier.
        /// </returns>
        public static readonly DependencyProperty HorizontalOffsetProperty =
            DependencyProperty.Register("HorizontalOffset", typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d, (s, e) => ((ScrollPresenter)s).InvalidateArrange()));

        /// <summary>
        /// Identifies the VerticalOffset dependency property.
        /// </summary>
        /// <returns>
        /// The VerticalOffset dependency property identifier.
        /// </returns>
        public static readonly DependencyProperty VerticalOffsetProperty =
            DependencyProperty.Register("VerticalOffset", typeof(double), typeof(ScrollPresenter), new PropertyMetadata(0d, (s, e) => ((ScrollPresenter)s).InvalidateArrange()));


        /// <summary>
        /// Identifies the ComputedHorizontalScrollBarVisibility dependency property.
        /// </summary>
        /// <returns>
        /// The ComputedHorizontalScrollBarVisibility dependency property identifier.
        /// </returns>
        public static readonly DependencyProperty ComputedHorizontalScrollBarVisibilityProperty =
            DependencyProperty.Register("ComputedHorizontalScrollBarVisibility",
                typeof(Visibility),
                typeof(ScrollPresenter),
                new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Identifies the ComputedVerticalScrollBarVisibility dependency property.
        /// </summary>
        /// <returns>
        /// The ComputedVerticalScrollBarVisibility dependency property identifier.
        /// </returns>
        public static readonly DependencyProperty ComputedVerticalScrollBarVisibilityProperty =
            DependencyProperty.Register("ComputedVerticalScrollBarVisibility",
                typeof(Visibility),
                typeof(ScrollPresenter),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Brings a specified content area into the viewport of the panel as much as possible.
        /// </summary>
        /// <param name="r">A rectangle that identifies an element that should be visible.</param>
        public void ScrollIntoView(Rect r)
        {
            // The left edge wins over the right when the rect is wider than the viewport. Example:
            // offset 100 and viewport 300 with a rect from 350 to 450 give offset 450 − 300 = 150;
            // a rect from 50 to 120 gives 50.
            if (HorizontalOffset > r.Left)
            {
                HorizontalOffset = r.Left;
            }
            else if (HorizontalOffset < r.Right - ViewportWidth)
            {
                HorizontalOffset = r.Right - ViewportWidth;
            }

            // The bottom adjustment is skipped while ViewportHeight is still 0 before the first
            // arrange; otherwise the offset would become r.Bottom and scroll past the rect.
            if (VerticalOffset > r.Top)
            {
                VerticalOffset = r.Top;
            }
            else if (VerticalOffset < r.Bottom - ViewportHeight && ViewportHeight > 0.0)
            {
                VerticalOffset = r.Bottom - ViewportHeight;
            }
        }

        /// <summary>
        /// Measures the size in layout that is required for child elements and determines the size of the panel.
        /// </summary>
        /// <param name="availableSize">The available size that the parent element can give to the child elements.</param>
        /// <returns>The size that the panel should use to arrange its child elements.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Children are always measured with infinite size, so their constraint never changes
            // and the layout system would not re-measure them when only the width changes.
            // Presenters below are invalidated explicitly instead.
            if (AvailableWidth != availableSize.Width)
            {
                InvalidateMeasure(this);
            }
            AvailableWidth = availableSize.Width;

            var maxSize = new Size();
            foreach (UIElement child in Children)
            {
                // Infinite size lets each child report its natural, unconstrained size.
                child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                // Rounded up, so 99.4 x 20.1 becomes 100 x 21 and content is never reported
                // smaller than it renders.
                maxSize = new Size(Math.Ceiling(child.DesiredSize.Width), Math.Ceiling(child.DesiredSize.Height));
            }

            // The latch is set once the bar has been collapsed. While it is set, visibility is
            // recomputed only if the bar is currently collapsed. After the bar turns Visible it
            // therefore stays Visible until the latch is cleared, and it cannot flip back between
            // measure passes.
            _triedWithoutScroll = _triedWithoutScroll || ComputedVerticalScrollBarVisibility == Visibility.Collapsed;
            if (!_triedWithoutScroll || ComputedVerticalScrollBarVisibility == Visibility.Collapsed)
            {
                // Uses the unclamped content height. Auto shows the bar only when the content is
                // taller than the available height.
                ComputedVerticalScrollBarVisibility = ComputeVisibility(VerticalScrollBarVisibility, availableSize.Height, maxSize.Height);
            }

            // The reported size never exceeds the available size; with infinite availability it is
            // the content size.
            maxSize.Width = Math.Min(availableSize.Width, maxSize.Width);
            maxSize.Height = Math.Min(availableSize.Height, maxSize.Height);
            return maxSize;
        }

        private void InvalidateMeasure(UIElement element)
        {
            // Recursion stops at the first C1RichTextPresenter or C1PagesPanel on each branch, so
            // their descendants are not visited.
            var fp = element as C1RichTextPresenter;
            if (fp != null)
            {
                fp.InvalidateMeasure();
                return;
            }
            var pp = element as C1PagesPanel;
            if (pp != null)
            {
                pp.InvalidateMeasure();
                return;
            }
            // Walks the visual tree rather than Children, so presenters nested inside templates
            // are reached too. Children that are not UIElements are skipped.
            int count = VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < count; i++)
            {
                var ele = VisualTreeHelper.GetChild(element, i) as UIElement;
                if (ele != null)
                {
                    InvalidateMeasure(ele);
                }
            }
        }

        /// <summary>
        /// Arranges the content of a Panel element.
        /// </summary>
        /// <param name="arrangeSize">The size that the Panel element should use to arrange its child elements.</param>
        /// <returns>The actual size that is used after the element is arranged in layout.</returns>
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            // We should clip input area area so pop up images may not render outside.
            Clip = new RectangleGeometry { Rect = new Rect(new Point(), arrangeSize) };

            // because height of presenter grow dynamically,
            // we need to go through several approximations of vertical size
            while (true)
            {
                // When the panel's desired height is below the arrange height, the content is laid
                // out from the top and VerticalOffset is ignored, though its stored value is kept.
                double verticalOffset = DesiredSize.Height < arrangeSize.Height ? 0 : VerticalOffset;

                foreach (UIElement child in Children)
                {
                    // Offsets are negated to shift the content up and left, and rounded so it sits
                    // on whole units.
                    var pt = new Point(-Math.Round(HorizontalOffset), -Math.Round(verticalOffset));
                    // Each child gets at least the viewport size, so shorter content still fills
                    // the panel.
                    child.Arrange(new Rect(pt, new Size(Math.Max(child.DesiredSize.Width, arrangeSize.Width), Math.Max(child.DesiredSize.Height, arrangeSize.Height))));
                    // With several children, the extent ends up as the last child's render size.
                    ExtentWidth = child.RenderSize.Width;
                    ExtentHeight = child.RenderSize.Height;
                }

                ViewportWidth = arrangeSize.Width;
                ViewportHeight = arrangeSize.Height;

                // computed parameters should be calculated AFTER arrange
                ComputedHorizontalScrollBarVisibility = ComputeVisibility(HorizontalScrollBarVisibility, ViewportWidth, ExtentWidth);

                // Clamped at 0 when the content is smaller than the viewport. Example: extent 1000
                // and viewport 400 give 600.
                ScrollableWidth = Math.Max(ExtentWidth - ViewportWidth, 0);
                ScrollableHeight = Math.Max(ExtentHeight - ViewportHeight, 0);

                // An offset past the end is clamped and the children are arranged again. Example:
                // 700 with ScrollableHeight 600 after the content shrank becomes 600. The next
                // pass breaks once the offset no longer exceeds the scrollable height.
                if (verticalOffset > ScrollableHeight) // adjust vertical offset
                {
                    // Setting the property also invalidates arrange, but the loop re-arranges at
                    // once with the new value.
                    VerticalOffset = ScrollableHeight;
                }
                else
                {
                    break;
                }
            }

            // Raised once per ArrangeOverride call, after the offset has settled.
            if (Arranged != null)
            {
                Arranged(this, EventArgs.Empty);
            }

            // The panel always takes the full arrange size, whatever the content size.
            return arrangeSize;
        }

        /// <summary>
        /// Auto shows the bar only when the content is strictly larger: size 300 with content 300
        /// collapses, while content 301 shows. Visible always shows, and any other setting
        /// collapses.
        /// </summary>
        private static Visibility ComputeVisibility(ScrollBarVisibility scrollVisibility, double size, double contentSize)
        {
            return (scrollVisibility == ScrollBarVisibility.Auto && size < contentSize) ||
                   scrollVisibility == ScrollBarVisibility.Visible
                   ? Visibility.Visible
                   : Visibility.Collapsed;
        }

        /// <summary>
        /// Clears the latch so the next measure may collapse the vertical bar again.
        /// </summary>
        private void ResetTriedWithoutScroll(object sender, object e)
        {
            _triedWithoutScroll = false;
        }
    }
}
