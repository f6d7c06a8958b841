using System.Linq.Expressions;
using C1.UWP.Core;
using Windows.Foundation;
using Windows.UI.Xaml;

namespace C1.UWP.Chart.Annotation
{
    /// <summary>
    /// Serves as a rectangle in <see cref="FlexChart"/>.
    /// </summary>
    public class Rectangle : Shape, IRectangle
    {
        #region ** fields

        /// <summary>
        /// Identifies the <see cref="Width"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WidthProperty = DependencyPropertyEx.Register<Rectangle, double>(
            p => p.Width, 0);

        /// <summary>
        /// Identifies the <see cref="Height"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeightProperty = DependencyPropertyEx.Register<Rectangle, double>(
            p => p.Height, 0);

        #endregion

        #region ** constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Rectangle"/> class.
        /// </summary>
        public Rectangle()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Rectangle"/> class.
        /// </summary>
        /// <param name="value">The content to draw in the text box.</param>
        public Rectangle(string value)
            : base(value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Rectangle"/> class.
        /// </summary>
        /// <param name="value">Content of an annotation.</param>
        /// <param name="width">Width of an annotation.</param>
        /// <param name="height">Height of an annotation.</param>
        public Rectangle(string value, double width, double height) : this(value)
        {
            // Height is set before Width, and each setter runs on its own, so a change handler can
            // see the new height with the old width.
            Height = height;
            Width = width;
        }

        #endregion

        #region ** properties

        /// <summary>
        /// Gets or sets the rectangle width.
        /// </summary>
        public double Width
        {
            get { return (double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        /// <summary>
        /// rectangle height.
        /// </summary>
        public double Height
        {
            get { return (double)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        #endregion

        #region ** overrides

        /// <summary>
        /// Provides the size of the anotation.
        /// </summary>
        /// <returns>The size of the annotation.</returns>
        protected override _Size GetSize()
        {
            // The size is the raw Width and Height, so both default to 0 until they are set.
            return new _Size(Width, Height);
        }

        #endregion
    }
}
