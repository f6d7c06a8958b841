/*
 * Hosts the UI content of an inline or block UI container element in a private ContentPresenter so
 * that the rich text view can measure, lay out and paint it. Layout and PaintOverride both first
 * copy the element's content and template into the presenter. The presenter is then measured
 * against the element's absolute width and height, or without bounds. When a later layout pass of
 * the presenter yields a different size, the constructor's handler asks the view manager to lay
 * out the element's range again and writes the measured size into any auto dimension. Caret
 * positions treat the element as one unit that is split at its horizontal midpoint.
 */
using System; 
using Windows.Foundation; 
using Windows.UI.Xaml; 
using Windows.UI.Xaml.Controls; 
using Windows.UI.Xaml.Documents; 
using Windows.UI.Xaml.Media; 

namespace C1.Xaml.RichTextBox 
{ 
    public class C1UIContainerView : C1TextElementView 
    { 
        public C1UIContainerView(C1RichTextViewManager viewManager, C1.Xaml.RichTextBox.Documents.C1TextElement element)
            : base(viewManager, element) 
        { 
            // The handler runs after layout passes of the hosted content. It acts only when the
            // remeasured size differs from the size used for layout, the element belongs to the
            // current document's root, and the document has a view.
            _content.LayoutUpdated += (s, e) => 
            { 
                var desiredSize = CalculateDesiredSize(); 

                if (desiredSize != this.DesiredSize && this.Element.Root == this.ViewManager.Document.Root && this.ViewManager.GetView(this.ViewManager.Document) != null) 
                { 
                    viewManager.InvalidateLayout(this.Element.ContentRange); 

                    // Handle string to image binding case. 
                    var image = _content.Content as Windows.UI.Xaml.Media.Imaging.BitmapImage; 
                    if (image != null) 
                    { 
                        image.SetValue(ImageAttach.HeightProperty, desiredSize.Height); 
                        image.SetValue(ImageAttach.WidthProperty, desiredSize.Width); 
                    } 

                    // If size hasn't been set, set it explicitly 
                    var width = this.Element.Width; 
                    // Only auto dimensions are overwritten, so an explicit size is kept. After
                    // this, CalculateDesiredSize measures against the stored absolute value
                    // instead of infinity.
                    if (width.IsAuto) 
                    { 
                        this.Element.Width = new C1.Xaml.RichTextBox.Documents.C1Length(desiredSize.Width); 
                    } 
                    if (this.Element.Height.IsAuto) 
                    { 
                        this.Element.Height = new C1.Xaml.RichTextBox.Documents.C1Length(desiredSize.Height); 
                    } 
                } 
            }; 
        } 

        internal override double MinimumWidth 
        { 
            get { return this.DesiredSize.Width; } 
        } 

        internal override double PreferredWidth 
        { 
            get { return this.DesiredSize.Width; } 
        } 

        internal override C1.Xaml.RichTextBox.Documents.C1TextPointer GetPositionFromPoint(Windows.Foundation.Point point) 
        { 
            // Example: with Origin.X at 100 and a width of 40, a point at X 119 maps to
            // ContentStart, and a point at X 120 or more maps to the end position.
            if (point.X < this.Origin.X + (this.DesiredSize.Width / 2)) 
            { 
                return this.Element.ContentStart; 
            } 
            else 
            { 
                return new C1.Xaml.RichTextBox.Documents.C1TextPointer(this.Element, this.Element.ContentEnd.Offset, LogicalDirection.Backward); 
            } 
        } 

        internal override Windows.Foundation.Rect GetRectFromPosition(C1.Xaml.RichTextBox.Documents.C1TextPointer position) 
        { 
            // The caret is a zero-width rectangle of the element's full height. It sits on the
            // left edge for positions at or before ContentStart and on the right edge for any
            // later position.
            if (position <= this.Element.ContentStart) 
            { 
                return new Windows.Foundation.Rect(this.Origin, new Windows.Foundation.Size(0, this.DesiredSize.Height)); 
            } 
            else 
            { 
                var origin = this.Origin; 
                return new Windows.Foundation.Rect(new Windows.Foundation.Point(origin.X + this.DesiredSize.Width, this.Origin.Y), 
                                                    new Windows.Foundation.Size(0, this.DesiredSize.Height)); 
            } 
        } 

        internal override void Layout(LayoutContext context) 
        { 
            // A collapsed element takes no space, and its presenter content is not refreshed in
            // that case.
            if (this.Element.IsCollapsed) 
            { 
                this.DesiredSize = new Size(); 
            } 
            else 
            { 
                UpdateContent(); 
                this.DesiredSize = CalculateDesiredSize(); 
            } 
        } 

        internal override void PaintOverride(C1PaintingContext context) 
        { 
            // The content is synced again here because the element's content or template may have
            // changed since the last Layout.
            UpdateContent(); 
             
            // Condition for the inline to be visible outside the layout area bounds. 
            var inlineOrigin = this.Origin; 
            // The element is painted only when its top is not above the presenter's Top. An
            // element that starts above it is skipped entirely, even if part of it would be
            // visible.
            if (inlineOrigin.Y >= context.Presenter.Top) 
            { 
                context.Presenter.Paint(inlineOrigin.X, inlineOrigin.Y, false, (FrameworkElement)_content);  
            } 
        } 

        private void UpdateContent() 
        { 
            if (_content.ContentTemplate != this.ContentTemplate) 
            { 
                _content.ContentTemplate = this.ContentTemplate; 
            } 
 
            object content = this.UIContent; 
 
            var oldUIElement = content as FrameworkElement; 
            if (oldUIElement != null && _content.Content != content) 
            { 
                // If old content has become logical child of another ContentPresenter, then 
                // it was present in a block UI container in another view and moved here. Detach it. 
                var container = VisualTreeHelper.GetParent(oldUIElement) as ContentPresenter; 
                if (container != null) 
                { 
                    container.Content = null; 
                } 
            } 

            // Content must still be set after the container is moved in another view, 
            // because element can become visual child of container with another parent and must be 
            // removed from the main content area. 
            if (content != _content.Content) 
            { 
                _content.Content = content; 
            } 
        } 

        private Size CalculateDesiredSize() 
        { 
            // An absolute length bounds measurement in that direction. Any other length measures
            // with infinity, so the content reports its natural size.
            _content.Measure(new Size( 
                        this.Element.Width.IsAbsolute ? this.Element.Width.Value : double.PositiveInfinity, 
                        this.Element.Height.IsAbsolute ? this.Element.Height.Value : double.PositiveInfinity)); 

            // Sizes are rounded up to whole units; for example, 20.3 by 15.0 becomes 21 by 15.
            // Because Layout stores this same rounded value, the handler's comparison is not
            // tripped by fractional differences alone.
            return new Size(Math.Ceiling(_content.DesiredSize.Width), 
                            Math.Ceiling(_content.DesiredSize.Height)); 
        } 

        private object UIContent 
        { 
            get 
            { 
                // Elements that are neither container type yield null, which clears the
                // presenter's content in UpdateContent.
                return 
                    this.Element is C1.Xaml.RichTextBox.Documents.C1InlineUIContainer ? (this.Element as C1.Xaml.RichTextBox.Documents.C1InlineUIContainer).Content : 
                    this.Element is C1.Xaml.RichTextBox.Documents.C1BlockUIContainer ? (this.Element as C1.Xaml.RichTextBox.Documents.C1BlockUIContainer).Content : 
                    null; 
            } 
        } 

        private DataTemplate ContentTemplate 
        { 
            get 
            { 
                return 
                    this.Element is C1.Xaml.RichTextBox.Documents.C1InlineUIContainer ? (this.Element as C1.Xaml.RichTextBox.Documents.C1InlineUIContainer).ContentTemplate : 
                    this.Element is C1.Xaml.RichTextBox.Documents.C1BlockUIContainer ? (this.Element as C1.Xaml.RichTextBox.Documents.C1BlockUIContainer).ContentTemplate : 
                    null; 
            } 
        } 

        /// <summary>
        /// Each view owns one presenter, and it is the single visual that is both measured and
        /// painted for the element.
        /// </summary>
        private ContentPresenter _content = new ContentPresenter(); 
    } 
}
