using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Supports painting objects on a <see cref="C1RichTextPresenter"/>.
    /// </summary>
    public class C1PaintingContext
    {
        /// <summary>
        /// Initializes a new instance of <see cref="C1PaintingContext"/>.
        /// </summary>
        internal C1PaintingContext(C1RichTextPresenterSource presenter, Rect viewport)
        {
            Presenter = presenter;
            Viewport = viewport;
        }

        /// <summary>
        /// The <see cref="C1RichTextPresenter"/> into which the painting will occur.
        /// </summary>
        internal C1RichTextPresenterSource Presenter { get; private set; }

        /// <summary>
        /// The visible area of the <see cref="C1RichTextPresenter"/>.
        /// </summary>
        public Rect Viewport { get; private set; }

        /// <summary>
        /// The current <see cref="C1RichTextViewManager"/>.
        /// </summary>
        public C1RichTextViewManager ViewManager { get { return Presenter.ViewManager; } }

        /// <summary>
        /// Paints the <see cref="UIElement"/> in the document at the specified position.
        /// </summary>
        /// <param name="left">X-offset of the position at which the painting should occur.</param>
        /// <param name="top">Y-offset of the position at which the painting should occur.</param>
        /// <param name="clip">A value which specifies whether the area of this painting is clipped.</param>
        /// <param name="element">The painted element.</param>
        public void Paint(double left, double top, bool clip, FrameworkElement element)
        {
            Presenter.Paint(left, top, clip, element);
        }

        /// <summary>
        /// Paintes the <see cref="UIElement"/> in the <see cref="C1Line"/> UIElement Canvas.
        /// </summary>
        /// <param name="line">The <see cref="C1Line"/> that specifies the destination.</param>
        /// <param name="left">X-offset of the position at which the painting should occur.</param>
        /// <param name="top">Y-offset of the position at which the painting should occur.</param>
        /// <param name="layer">The <see cref="C1PaintLayer"/> value to paint.</param>
        /// <param name="element">The painted element.</param>
        public void PaintInline(C1Line line, double left, double top, C1PaintLayer layer, FrameworkElement element)
        {
            // The paint layer's numeric value becomes the ZIndex, so layers with higher values
            // draw over lower ones on the same line canvas.
            element.SetValue(Panel.ZIndexProperty, (int)layer);
            element.SetValue(Canvas.LeftProperty, left);
            element.SetValue(Canvas.TopProperty, top);

            // A WPF element can have only one logical parent, so it must leave its old panel
            // before it is added to this line's canvas; adding it first would throw.
            var parentPanel = element.Parent as Panel;
            if (parentPanel != null)
            {
                parentPanel.Children.Remove(element);
            }
            // Adding the element again to the canvas it was just removed from moves it to the end
            // of the child list, so repainting an element does not duplicate it.
            line.Canvas.Children.Add(element);
        }
    }
}
