using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart.Annotation
{
    /// <summary>
    ///  Represents an annotation of square shape.
    /// </summary>
    public class Square : Shape, ISquare
    {
        /// <summary>
        /// Identifies the <see cref="Square.Length"/> dependency property.
        /// </summary>
        public static readonly BindableProperty LengthProperty =
            BindablePropertyEx.Register<Square, double>(nameof(Length), 0.0);
        /// <summary>
        /// Initializes a new instance of the <see cref="Square"/> class.
        /// </summary>
        public Square()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Square"/> class.
        /// </summary>
        public Square(string value)
            : base(value)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Square"/> class.
        /// </summary>
        public Square(string value, int length)
            : this(value)
        {
            // Length has no change callback, so later changes do not redraw on their own.
            this.Length = length;
        }
        /// <summary>
        /// Gets or sets the square length.
        /// </summary>
        public double Length
        {
            get => (double)GetValue(LengthProperty);
            set => SetValue(LengthProperty, value);
        }
        /// <summary>
        /// Gets the size of the annotation.
        /// </summary>
        protected override _Size GetSize()
        {
            // Length is used for both sides.
            return new _Size(this.Length, this.Length);
        }
    }
}
