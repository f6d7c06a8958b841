using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart.Annotation
{
    /// <summary>
    ///  Represents an annotation of rectangle shape.
    /// </summary>
    public class Rectangle : Shape, IRectangle
    {
        /// <summary>
        /// Identifies the <see cref="Rectangle.Width"/> dependency property.
        /// </summary>
        public static readonly BindableProperty WidthProperty =
            BindablePropertyEx.Register<Rectangle, double>(nameof(Width), 0.0);
        /// <summary>
        /// Identifies the <see cref="Rectangle.Height"/> dependency property.
        /// </summary>
        public static readonly BindableProperty HeightProperty =
            BindablePropertyEx.Register<Rectangle, double>(nameof(Height), 0.0);
        /// <summary>
        /// Initializes a new instance of the <see cref="Rectangle"/> class.
        /// </summary>
        public Rectangle()
        {
        }
        /// <summary>
        /// Instantiates the rectangle annotation by allowing the creator to set the chart and content.
        /// </summary>
        public Rectangle(string value)
            : base(value)
        {
        }
        /// <summary>
        /// Creates a rectangle annotation by setting the chart, content, width, and height.
        /// </summary>
        public Rectangle(string value, double width, double height)
            : this(value)
        {
            // Height is assigned before Width. Neither property has a change callback.
            this.Height = height;
            this.Width = width;
        }
        /// <summary>
        /// Gets or sets the width of the rectangle.
        /// </summary>
        public double Width
        {
            get => (double)GetValue(WidthProperty);
            set => SetValue(WidthProperty, value);
        }
        /// <summary>
        /// Gets or sets the height of the rectangle.
        /// </summary>
        public double Height
        {
            get => (double)GetValue(HeightProperty);
            set => SetValue(HeightProperty, value);
        }
        /// <summary>
        /// Gets the size of the annotation.
        /// </summary>
        protected override _Size GetSize()
        {
            // Width and Height are reported as given, with no mapping through the axes.
            return new _Size(Width, Height);
        }
    }
}
