using C1.iOS.Core;

namespace C1.iOS.Chart.Annotation
{
	/// <summary>
	/// Represents a rectangle in the <see cref="AnnotationLayer"/>.
	/// </summary>
	public class Rectangle : Shape, IRectangle
	{
		/// <summary>
	    /// Identifies the <see cref="Width"/> dependency property.
	    /// </summary>
	    public static readonly DependencyProperty WidthProperty =
			DependencyPropertyEx.Register<Rectangle, double>(p => p.Width, 0d);

	    /// <summary>
	    /// Identifies the <see cref="Height"/> dependency property.
	    /// </summary>
	    public static readonly DependencyProperty HeightProperty =
			DependencyPropertyEx.Register<Rectangle, double>(p => p.Height, 0d);

		/// <summary>
		/// Width and Height default to 0, so the rectangle measures 0 x 0 until they are set.
		/// </summary>
		public Rectangle() : base()
		{
		}

		public Rectangle(string value) : base(value)
		{
		}

		/// <summary>
		/// The order of these two assignments does not matter, because neither property has a
		/// change callback.
		/// </summary>
		public Rectangle(string value, double width, double height) : this(value)
		{
			Height = height;
			Width = width;
		}

	    /// <summary>
		/// Gets or sets the width of the <see cref="Rectangle"/>.
		/// </summary>
		public double Width
		{
			get { return (double)GetValue(WidthProperty); }
			set { SetValue(WidthProperty, value); }
		}

	    /// <summary>
		/// Gets or sets the height of the <see cref="Rectangle"/>.
		/// </summary>
		public double Height
		{
			get { return (double)GetValue(HeightProperty); }
			set { SetValue(HeightProperty, value); }
		}


	    /// <summary>
	    /// Returns the measured size of the <see cref="AnnotationBase"/>, 
	    /// which is used for the layout when positioning <see cref="FlexChart"/> elements.
	    /// </summary>
	    /// <returns>The measured size of the <see cref="AnnotationBase"/>, which is used for the layout.</returns>
	    protected override _Size GetSize()
	    {
		    // Returns the set dimensions as they are. Unlike Image, a 0 is kept rather than
		    // replaced by a natural size.
		    return new _Size(Width, Height);
	    }
	} 
}
