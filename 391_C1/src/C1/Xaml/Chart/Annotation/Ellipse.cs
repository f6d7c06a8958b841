using DorviRo;
using DorviRo.Annotation;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Chart.Annotation
{
    /// <summary>
    /// Represents ellipse annotation on a chart.
    /// </summary>
    public class Ellipse : Shape, DorviRo.Annotation.IEllipse
    {
        #region ** static / fields

        /// <summary>
        /// Identifies the <see cref="Width"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register("Width", typeof(double), typeof(Ellipse), new PropertyMetadata(0.0));
        /// <summary>
        /// Identifies the <see cref="Height"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeightProperty =
            DependencyProperty.Register("Height", typeof(double), typeof(Ellipse), new PropertyMetadata(0.0));

        #endregion

        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="Ellipse"/> class.
        /// </summary>
        public Ellipse()
            : base()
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
            // Pixel sizes, used in Absolute attachment mode.
            Width = width;
            Height = height;
        }

        #endregion

        #region ** Properties

        /// <summary>
        /// Gets or sets the ellipse width (in pixels, <see cref="AnnotationAttachment.Absolute"/> attachment mode).
        /// </summary>
        public double Width
        {
            get { return (double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }
        /// <summary>
        /// Gets or sets the ellipse height (in pixels, <see cref="AnnotationAttachment.Absolute"/> attachment mode).
        /// </summary>
        public double Height
        {
            get { return (double)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        /// <summary>
        /// The ellipse size is its full width and height, not radii: 40 x 20 stays 40 x 20.
        /// </summary>
        protected override DorviRo._Size GetSize()
        {
            return new DorviRo._Size(Width, Height);
        }
        #endregion
    }
}
