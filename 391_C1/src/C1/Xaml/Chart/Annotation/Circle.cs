using DorviRo;
using DorviRo.Annotation;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Chart.Annotation
{
    /// <summary>
    /// Represents circle annotation on a chart.
    /// </summary>
    public class Circle : Shape, DorviRo.Annotation.ICircle
    {
        #region ** static / fields

        /// <summary>
        /// Identifies the <see cref="Radius"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RadiusProperty =
            DependencyProperty.Register("Radius", typeof(double), typeof(Circle), new PropertyMetadata(0.0));
        #endregion

        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="Circle"/> class.
        /// </summary>
        public Circle()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Circle"/> class.
        /// </summary>
        public Circle(string value)
            : base(value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Circle"/> class.
        /// </summary>
        public Circle(string value, int radius)
            : this(value)
        {
            // Radius is in pixels; the int argument is widened to double.
            Radius = radius;
        }

        #endregion

        #region ** Properties

        /// <summary>
        /// Gets or sets the circle radius (in pixels, <see cref="AnnotationAttachment.Absolute"/> attachment mode).
        /// </summary>
        public double Radius
        {
            get { return (double)GetValue(RadiusProperty); }
            set { SetValue(RadiusProperty, value); }
        }

        #endregion

        /// <summary>
        /// Bounding square of the circle: a radius of 5 gives a 10 x 10 size.
        /// </summary>
        protected override DorviRo._Size GetSize()
        {
            return new DorviRo._Size(Radius * 2, Radius * 2);
        }
    }
}
