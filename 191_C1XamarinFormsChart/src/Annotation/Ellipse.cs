using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart.Annotation
{
    /// <summary>
    ///  Represents an annotation of ellipse shape.
    /// </summary>
    public class Ellipse : Shape, IEllipse
    {
        /// <summary>
        /// Identifies the <see cref="Ellipse.Width"/> dependency property.
        /// </summary>
        public static readonly BindableProperty WidthProperty =
            BindablePropertyEx.Register<Ellipse, double>(nameof(Width), 0.0);
        /// <summary>
        /// Identifies the <see cref="Ellipse.Height"/> dependency property.
        /// </summary>
        public static readonly BindableProperty HeightProperty =
            BindablePropertyEx.Register<Ellipse, double>(nameof(Height), 0.0);
        /// <summary>
        /// Initializes a new instance of the <see cref="Ellipse"/> class.
        /// </summary>
        public Ellipse()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Ellipse"/> class.
        /// </summary>
        public Ellipse(string value)
            : base(value)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Ellipse"/> class.
        /// </summary>
        public Ellipse(string value, int width, int height)
            : this(value)
        {
            // Width and Height have no change callback, unlike the base properties, so later
            // changes wait for some other redraw.
            this.Width = width;
            this.Height = height;
        }
        /// <summary>
        /// Gets or sets the ellipse width.
        /// </summary>
        public double Width
        {
            get => (double)GetValue(WidthProperty);
            set => SetValue(WidthProperty, value);
        }
        /// <summary>
        /// Gets or sets the ellipse height.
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
            // Width and Height are the full extents, not the radii.
            return new _Size(this.Width, this.Height);
        }
    }
}
