using C1.iOS.Core;

namespace C1.iOS.Chart.Annotation
{
	/// <summary>
	/// Represents a square in the <see cref="AnnotationLayer"/>.
	/// </summary>
	public class Square : Shape, ISquare
	{
		/// <summary>
	    /// Identifies the <see cref="Length"/> dependency property.
	    /// </summary>
	    public static readonly DependencyProperty LengthProperty =
			DependencyPropertyEx.Register<Square, double>(p => p.Length, 0d);

		public Square() : base()
		{
		}

		public Square(string value) : base(value)
		{
		}

		/// <summary>
		/// The int length is widened to the double Length property.
		/// </summary>
		public Square(string value, int length) : this(value)
		{
			Length = length;
		}

	    /// <summary>
		/// Gets or sets the width of the <see cref="Square"/>.
		/// </summary>
		public double Length
		{
			get { return (double)GetValue(LengthProperty); }
			set { SetValue(LengthProperty, value); }
		}

	    /// <summary>
	    /// Returns the measured size of the <see cref="AnnotationBase"/>, 
	    /// which is used for the layout when positioning <see cref="FlexChart"/> elements.
	    /// </summary>
	    /// <returns>The measured size of the <see cref="AnnotationBase"/>, which is used for the layout.</returns>
	    protected override _Size GetSize()
	    {
		    // Length is used for both sides, so the default of 0 measures 0 x 0.
		    return new _Size(Length, Length);
	    }
	} 
}
