using UIKit;
using C1.iOS.Core;

namespace C1.iOS.Chart.Annotation
{
	/// <summary>
	/// Represents an image in the annotation layer.
	/// </summary>
	public class Image : AnnotationBase, IImage
	{
		/// <summary>
	    /// Identifies the <see cref="Source"/> dependency property.
	    /// </summary>
	    public static readonly DependencyProperty SourceProperty =
			DependencyPropertyEx.Register<Image, UIImage>(p => p.Source, null, onChanged: (s, o, n) => s.OnPropertyChanged());

	    /// <summary>
	    /// Identifies the <see cref="Width"/> dependency property.
	    /// </summary>
	    public static readonly DependencyProperty WidthProperty =
			DependencyPropertyEx.Register<Image, double>(p => p.Width, 0d);

	    /// <summary>
	    /// Identifies the <see cref="Height"/> dependency property.
	    /// </summary>
	    public static readonly DependencyProperty HeightProperty =
			DependencyPropertyEx.Register<Image, double>(p => p.Height, 0d);

        /// <summary>
        /// Source stays null, so GetSize reports 0 x 0 until an image is assigned.
        /// </summary>
        public Image()
        {
        }

        public Image(string path)
        {
        }

	    public Image(string path, double width, double height) : this(path)
	    {
		    Width = width;
		    Height = height;
	    }

	    /// <summary>
	    /// Assigning Source raises OnPropertyChanged through the SourceProperty change callback.
	    /// </summary>
	    public Image(UIImage value)
	    {
			Source = value;
	    }

	    /// <summary>
	    /// Passing 0 for width or height keeps the image's own size in that dimension when
	    /// measured.
	    /// </summary>
	    public Image(UIImage value, double width, double height)
			: this(value)
	    {
		    Width = width;
		    Height = height;
	    }

	    /// <summary>
		/// Gets or sets <see cref="UIImage"/> source.
		/// </summary>
		public UIImage Source
		{
			get { return (UIImage)GetValue(SourceProperty); }
			set { SetValue(SourceProperty, value); }
		}

	    /// <summary>
	    /// Gets or sets the width of the image.
	    /// </summary>
	    public double Width
	    {
		    get { return (double)GetValue(WidthProperty); }
		    set { SetValue(WidthProperty, value); }
	    }

	    /// <summary>
	    /// Gets or sets the height of the image.
	    /// </summary>
	    public double Height
	    {
		    get { return (double)GetValue(HeightProperty); }
		    set { SetValue(HeightProperty, value); }
	    }

		/// <summary>
		/// Exposed as object through IImage. The setter uses an "as" cast, so any value that is not
		/// a UIImage sets Source to null.
		/// </summary>
		object IImage.SourceImage
		{
			get { return Source; }
			set { Source = value as UIImage; }
		}

	    /// <summary>
	    /// Returns the measured size of the <see cref="AnnotationBase"/>, 
	    /// which is used for the layout when positioning <see cref="FlexChart"/> elements.
	    /// </summary>
	    /// <returns>The measured size of the <see cref="AnnotationBase"/>, which is used for the layout.</returns>
	    protected override _Size GetSize()
	    {
            // With no image there is nothing to measure, so Width and Height are ignored and the
            // result is 0 x 0.
            if (Source == null)
            {
                return new _Size(0, 0);
            }

		    var size = new _Size(0, 0);

		    if (Source != null)
		    {
				// Start from the image's own UIImage.Size, then replace each dimension that was
				// set explicitly.
				CoreGraphics.CGSize oldsize = Source.Size;
			    size = new _Size(oldsize.Width, oldsize.Height);
		    }

		    // Zero means "not set". For example, a 200 x 100 image with Width = 50 and Height = 0
		    // measures 50 x 100.
		    if (this.Width != 0)
		    {
			    size.Width = this.Width;
		    }

		    if (this.Height != 0)
		    {
			    size.Height = this.Height;
		    }

		    return size;
	    }
	}
}
