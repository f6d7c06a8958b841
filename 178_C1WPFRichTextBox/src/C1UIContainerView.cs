/*
 * Shows the UI object or template of an inline or block UI container inside one ContentPresenter.
 * The presenter is measured to get the view's size and painted at the view's origin. When the
 * presenter reports a layout update and its measured size has changed, the view asks the view
 * manager to invalidate the element's range and writes any automatic Width or Height back to the
 * element. For bitmap content the size is also stored in ImageAttach properties, and no
 * invalidation follows when those already match.
 */
using System;
using System.Windows.Documents;
using C1.WPF.RichTextBox.Documents;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Represents the view of <see cref="C1UIContainer"/>.
    /// </summary>
    public class C1UIContainerView : C1TextElementView
    {
        /// <summary>
        /// One presenter per view, reused for every layout and paint.
        /// </summary>
        ContentPresenter _content = new ContentPresenter();
        /// <summary>
        /// Set by Layout and cleared by each LayoutUpdated. While true, CalculateDesiredSize clears
        /// the fixed presenter size and then fixes it to the fresh measurement.
        /// </summary>
        bool needsResize;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1UIContainerView"/> class.
        /// </summary>
        /// <param name="viewManager">The view manager.</param>
        /// <param name="element">The text element.</param>
        public C1UIContainerView(C1RichTextViewManager viewManager, C1TextElement element)
            : base(viewManager, element)
        {
            _content.LayoutUpdated += _content_LayoutUpdated;
        }

        void _content_LayoutUpdated(object sender, object e)
        {
            // Cleared first, so this measurement keeps the presenter's current fixed size.
            needsResize = false;
            var desiredSize = CalculateDesiredSize();
            // Acts only when the size changed, the element is in the current document tree and the
            // document has a view.
            if (!DesiredSize.Equals(desiredSize) && Element.Root == ViewManager.Document.Root && ViewManager.GetView(ViewManager.Document) != null)
            {
                var img = _content.Content as BitmapImage;
                var isDifferent = false;
                if (img != null)
                {
                    // For a bitmap, the layout is invalidated only if the stored attached size
                    // differs from the new size, and the stored size is updated in that case.
                    isDifferent = !img.GetValue(ImageAttach.WidthProperty).Equals(desiredSize.Width) || !img.GetValue(ImageAttach.HeightProperty).Equals(desiredSize.Height);
                    if (isDifferent)
                    {
                        img.SetValue(ImageAttach.HeightProperty, desiredSize.Height);
                        img.SetValue(ImageAttach.WidthProperty, desiredSize.Width);
                    }
                }
                if (img == null || isDifferent)
                {
                    ViewManager.InvalidateLayout(Element.ContentRange);
                }
                // An automatic size becomes absolute, so later measures are limited by it.
                if (Element.Width.IsAuto)
                {
                    Element.Width = new C1Length(desiredSize.Width);
                }
                if (Element.Height.IsAuto)
                {
                    Element.Height = new C1Length(desiredSize.Height);
                }
            }
        }

        /// <summary>
        /// Content cannot wrap, so the minimum and preferred widths are both the full width.
        /// </summary>
        internal override double MinimumWidth
        {
            get { return DesiredSize.Width; }
        }

        internal override double PreferredWidth
        {
            get { return DesiredSize.Width; }
        }

        internal override C1TextPointer GetPositionFromPoint(Point point)
        {
            // A point left of the horizontal middle maps before the content, otherwise after it.
            // Example: origin X 100 and width 40 put the split at 120.
            if (point.X < Origin.X + DesiredSize.Width / 2)
            {
                return Element.ContentStart;
            }
            return new C1TextPointer(Element, Element.ContentEnd.Offset, LogicalDirection.Backward);
        }

        internal override Rect GetRectFromPosition(C1TextPointer position)
        {
            // Caret rectangles have zero width and the content's full height, at the left or right
            // edge.
            if (position <= Element.ContentStart)
            {
                return new Rect(Origin, new Size(0, DesiredSize.Height));
            }
            return new Rect(new Point(Origin.X + DesiredSize.Width, Origin.Y), new Size(0, DesiredSize.Height));
        }

        internal override void Layout(LayoutContext context)
        {
            // A collapsed element gets zero size and its content is not refreshed.
            if (Element.IsCollapsed)
            {
                DesiredSize = new Size();
                return;
            }
            UpdateContent();
            needsResize = true;
            DesiredSize = CalculateDesiredSize();
        }

        internal override void PaintOverride(C1PaintingContext context)
        {
            UpdateContent();
            var origin = Origin;
            // Painted only when its top is at or below the presenter's Top.
            if (origin.Y >= context.Presenter.Top)
            {
                context.Presenter.Paint(origin.X, origin.Y, false, _content);
            }
        }

        void UpdateContent()
        {
            if (_content.ContentTemplate != ContentTemplate)
            {
                _content.ContentTemplate = ContentTemplate;
            }
            var content = UIContent;
            // A FrameworkElement can have only one visual parent, so if another ContentPresenter
            // still holds it, that presenter's content is cleared first.
            if (content is FrameworkElement fe && _content.Content != content)
            {

                var preFe = VisualTreeHelper.GetParent(fe) as ContentPresenter;
                if (preFe != null)
                {
                    preFe.Content = null;
                }
            }
            if (content != _content.Content)
            {
                _content.Content = content;
            }
        }

        Size CalculateDesiredSize()
        {
            if (needsResize)
            {
                _content.Width = double.NaN;
                _content.Height = double.NaN;
            }
            // An absolute element size bounds the measure; any other size is measured without
            // limit.
            _content.Measure(new Size(Element.Width.IsAbsolute ? Element.Width.Value : double.PositiveInfinity,
                Element.Height.IsAbsolute ? Element.Height.Value : double.PositiveInfinity));
            if (needsResize)
            {
                _content.Width = _content.DesiredSize.Width;
                _content.Height = _content.DesiredSize.Height;
                if (_content.Content is BitmapImage img)
                {
                    img.SetValue(ImageAttach.HeightProperty, _content.Height);
                    img.SetValue(ImageAttach.WidthProperty, _content.Width);
                }
            }
            // Sizes are rounded up to whole units, so 40.2 becomes 41.
            return new Size(
                Math.Ceiling(_content.DesiredSize.Width),
                Math.Ceiling(_content.DesiredSize.Height));
        }

        object UIContent
        {
            get
            {
                if (Element is C1InlineUIContainer)
                {
                    return (Element as C1InlineUIContainer).Content;
                }
                else if (Element is C1BlockUIContainer)
                {
                    return (Element as C1BlockUIContainer).Content;
                }
                return null;
            }
        }

        DataTemplate ContentTemplate
        {
            get
            {
                if (Element is C1InlineUIContainer)
                {
                    return (Element as C1InlineUIContainer).ContentTemplate;
                }
                else if (Element is C1BlockUIContainer)
                {
                    return (Element as C1BlockUIContainer).ContentTemplate;
                }
                return null;
            }
        }
    }
}
