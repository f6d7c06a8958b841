using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart.Annotation
{
    /// <summary>
    ///  Represents an annotation of circle shape.
    /// </summary>
    public class Circle : Shape, ICircle
    {
        /// <summary>
        /// Identifies the <see cref="Circle.Radius"/> dependency property.
        /// </summary>
        public static readonly BindableProperty RadiusProperty =
            BindablePropertyEx.Register<Circle, double>(nameof(Radius), 0.0);
        /// <summary>
        /// Initializes a new instance of the <see cref="Circle"/> class.
        /// </summary>
        public Circle()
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
            // Radius is registered without a change callback, so setting it after the annotation
            // is attached does not by itself trigger a redraw.
            this.Radius = radius;
        }
        /// <summary>
        /// Gets or sets the circle radius.
        /// </summary>
        public double Radius
        {
            get => (double)GetValue(RadiusProperty);
            set => SetValue(RadiusProperty, value);
        }
        /// <summary>
        /// Gets the size of the annotation.
        /// </summary>
        protected override _Size GetSize()
        {
            // The size is the diameter in both directions. For example, Radius 15 gives 30 x 30.
            return new _Size(this.Radius * 2, this.Radius * 2);
        }
    }
}
