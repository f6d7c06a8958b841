/*
 * Hosts an element's UI content in a private ContentPresenter, measures it to give the view its
 * size, and paints it at the view's origin. Layout and PaintOverride both call UpdateContent
 * first, which copies the element's content and template into the presenter. The measured size,
 * rounded up, becomes DesiredSize, which also serves as both minimum and preferred width. Caret
 * positions fall only at the left or right edge. When a later layout pass of the presenter changes
 * its measured size, the view invalidates the document layout and writes the new size back to auto
 * dimensions and to any BitmapImage.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using C1.Silverlight.RichTextBox.Documents;

namespace C1.Silverlight.RichTextBox
{
    /// <summary>
    /// Represents an object that renders C1UIContainer instance depending on Content property determination
    /// </summary>
    public class C1UIContainerView : C1TextElementView
    {
        /// <summary>
        /// One presenter is reused across all layout and paint passes, so its content and template
        /// are compared before being reassigned.
        /// </summary>
        private ContentPresenter _content = new ContentPresenter();

        /// <summary>
        /// Initializes a new instance of the <see cref="C1UIContainerView"/> class.
        /// </summary>
        /// <param name="viewManager">The C1RichTextViewManager instance.</param>
        /// <param name="element">The C1TextElement instance.</param>
        public C1UIContainerView(C1RichTextViewManager viewManager, C1TextElement element) : base(viewManager, element)
        {
            // Acts only when the size differs from the last DesiredSize and the element is still
            // in the document this view manager shows, so a detached element triggers no relayout.
            _content.LayoutUpdated += delegate(object s, System.EventArgs e)
            {
                Size desiredSize = CalculateDesiredSize();
                if (desiredSize != this.DesiredSize && this.Element.Root == this.ViewManager.Document.Root && this.ViewManager.GetView(this.ViewManager.Document) != null)
                {
                    viewManager.InvalidateLayout(this.Element.ContentRange);
                    BitmapImage bitmapImage = _content.Content as BitmapImage;
                    if (bitmapImage != null)
                    {
                        bitmapImage.SetValue(ImageAttach.HeightProperty, desiredSize.Height);
                        bitmapImage.SetValue(ImageAttach.WidthProperty, desiredSize.Width);
                    }

                    // Replacing Auto with the measured size means later measurements use that
                    // absolute size as their constraint instead of infinity.
                    if (this.Element.Width.IsAuto)
                        this.Element.Width = new C1.Silverlight.RichTextBox.Documents.C1Length(desiredSize.Width);
                    if (this.Element.Height.IsAuto)
                        this.Element.Height = new C1.Silverlight.RichTextBox.Documents.C1Length(desiredSize.Height);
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

        internal override C1TextPointer GetPositionFromPoint(Point point)
        {
            // Hit testing splits at the midpoint. For example, with Origin.X 100 and width 40, X
            // 119 gives ContentStart, while X 120 or more gives the end with backward direction.
            if (point.X < this.Origin.X + DesiredSize.Width / 2)
                return this.Element.ContentStart;
            else
                return new C1TextPointer(this.Element, this.Element.ContentEnd.Offset, System.Windows.Documents.LogicalDirection.Backward);
        }

        internal override Rect GetRectFromPosition(C1TextPointer position)
        {
            // Positions at or before ContentStart get a zero-width rect at the left edge, and all
            // others at the right edge.
            if (position <= this.Element.ContentStart)
                return new Rect(this.Origin, new Size(0, this.DesiredSize.Height));
            return new Rect(new Point(this.Origin.X + this.DesiredSize.Width, this.Origin.Y), new Size(0, this.DesiredSize.Height));
        }

        internal override void Layout(LayoutContext context)
        {
            // A collapsed element takes no space, and its content is not updated.
            if (this.Element.IsCollapsed)
            {
                this.DesiredSize = new Size();
                return;
            }

            this.UpdateContent();
            this.DesiredSize = this.CalculateDesiredSize();
        }

        internal override void PaintOverride(C1PaintingContext context)
        {
            this.UpdateContent();
            Point origin = this.Origin;
            // Content whose top lies above the presenter's Top is not painted.
            if (origin.Y >= context.Presenter.Top)
                context.Presenter.Paint(origin.X, origin.Y, false, _content);
        }

        private void UpdateContent()
        {
            if (_content.ContentTemplate != this.ContentTemplate)
                _content.ContentTemplate = this.ContentTemplate;
            object uiContent = this.UIContent;
            FrameworkElement element = uiContent as FrameworkElement;
            if (element != null && _content.Content != uiContent)
            {
                // A FrameworkElement may have only one visual parent, so it is first cleared from
                // any ContentPresenter that still holds it.
                ContentPresenter content = VisualTreeHelper.GetParent(element) as ContentPresenter;
                if (content != null)
                    content.Content = null;
            }

            if (uiContent != _content.Content)
                _content.Content = uiContent;
        }

        private Size CalculateDesiredSize()
        {
            // Absolute dimensions constrain the measurement, while other dimensions measure
            // unbounded so the content takes its natural size.
            _content.Measure(new Size(this.Element.Width.IsAbsolute ? this.Element.Width.Value : double.PositiveInfinity,
                this.Element.Height.IsAbsolute ? this.Element.Height.Value : double.PositiveInfinity));
            var dSize = _content.DesiredSize;
            // For example, 20.3 by 15.0 becomes 21 by 15.
            return new Size(System.Math.Ceiling(dSize.Width), System.Math.Ceiling(_content.DesiredSize.Height));
        }

        private object UIContent
        {
            get
            {
                // Only inline and block UI containers supply content; any other element yields
                // null.
                var inlineElem = this.Element as C1InlineUIContainer;
                if (inlineElem != null) return inlineElem.Content;
                var blockElem = this.Element as C1BlockUIContainer;
                if (blockElem != null) return blockElem.Content;
                return null;
            }
        }

        private DataTemplate ContentTemplate
        {
            get
            {
                var inlineElem = this.Element as C1InlineUIContainer;
                if (inlineElem != null) return inlineElem.ContentTemplate;
                var blockElem = this.Element as C1BlockUIContainer;
                if (blockElem != null) return blockElem.ContentTemplate;
                return null;
            }
        }
    }
}
