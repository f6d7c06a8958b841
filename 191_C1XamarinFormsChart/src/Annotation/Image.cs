using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart.Annotation
{
    /// <summary>
    ///  Represents an annotation of image type.
    /// </summary>
    public class Image : AnnotationBase, IImage
    {
        /// <summary>
        /// Identifies the <see cref="Image.Source"/> dependency property.
        /// </summary>
        public static readonly BindableProperty SourceProperty =
            BindablePropertyEx.Register<Image, ImageSource>(
                nameof(Source),
                null,
                (s, o, n) =>
                {
                    // Only Source triggers a redraw. Width and Height are registered without a
                    // callback.
                    s.OnPropertyChanged();
                });
        /// <summary>
        /// Identifies the <see cref="Image.Width"/> dependency property.
        /// </summary>
        public static readonly BindableProperty WidthProperty =
            BindablePropertyEx.Register<Image, double>(nameof(Width), 0.0);
        /// <summary>
        /// Identifies the <see cref="Image.Height"/> dependency property.
        /// </summary>
        public static readonly BindableProperty HeightProperty =
            BindablePropertyEx.Register<Image, double>(nameof(Height), 0.0);

        /// <summary>
        /// Initializes a new instance of the <see cref="Image"/> class.
        /// </summary>
        public Image()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Image"/> class.
        /// </summary>
        public Image(string path)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Image"/> class.
        /// </summary>
        public Image(string path, double width, double height)
            : this(path)
        {
            this.Width = width;
            this.Height = height;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Image"/> class.
        /// </summary>
        public Image(ImageSource value)
        {
            this.Source = value;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Image"/> class.
        /// </summary>
        public Image(ImageSource value, double width, double height)
            : this(value)
        {
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// Gets or sets the image source.
        /// </summary>
        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }
        /// <summary>
        /// Gets or sets the image width.
        /// </summary>
        public double Width
        {
            get => (double)GetValue(WidthProperty);
            set => SetValue(WidthProperty, value);
        }
        /// <summary>
        /// Gets or sets the image height.
        /// </summary>
        public double Height
        {
            get => (double)GetValue(HeightProperty);
            set => SetValue(HeightProperty, value);
        }

        /// <summary>
        /// A value that is not an ImageSource is stored as null.
        /// </summary>
        object IImage.SourceImage
        {
            get
            {
                return Source;
            }
            set
            {
                Source = value as ImageSource;
            }
        }
    }
}
