/*
 * Places a bitmap as a chart annotation whose size comes from the image unless it is overridden.
 * The constructors set Source either directly or by converting a path string, and can also store
 * Width and Height. GetSize reads Source, asks GetPixelSize for the image's own size, then
 * replaces each dimension whose stored value is non-zero. The DorviRo.Annotation.IImage view
 * exposes Source as an untyped object.
 */
using System;
using Windows.Graphics.Imaging;
using Windows.Storage;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.Chart.Annotation
{
    public partial class Image : AnnotationBase, DorviRo.Annotation.IImage
    {
        #region Dependency Property Handling

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// SourceProperty DependencyProperty.<br/>
        /// You can use this dependency property to bind/set value.
        /// <see cref="Source"/>
        /// </summary>
        // Using a DependencyProperty as the backing store for SourceProperty.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SourceProperty =
          DependencyProperty.Register("Source", typeof(ImageSource), typeof(C1.Xaml.Chart.Annotation.Image), new PropertyMetadata(null));

        /// <summary>
        /// A value of 0, the default, leaves GetSize using the image's pixel width; any other value
        /// replaces it.
        /// </summary>
        public double Width
        {
            get { return (double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        public static readonly DependencyProperty WidthProperty =
          DependencyProperty.Register("Width", typeof(double), typeof(C1.Xaml.Chart.Annotation.Image), new PropertyMetadata(0d));


        /// <summary>
        /// Follows the same rule as Width: 0 keeps the image's pixel height.
        /// </summary>
        public double Height
        {
            get { return (double)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        public static readonly DependencyProperty HeightProperty =
          DependencyProperty.Register("Height", typeof(double), typeof(C1.Xaml.Chart.Annotation.Image), new PropertyMetadata(0d));

        #endregion Dependency Property Handling

        #region Ctor

        public Image()
            : base()
        {
        }

        public Image(string path) : this()
        {
            // The string goes through the same conversion XAML uses for an ImageSource attribute;
            // if the result is not an ImageSource, the as cast leaves Source null.
            this.Source = XamlBindingHelper.ConvertValue(typeof(ImageSource), path) as ImageSource;
        }

        public Image(string path, double width, double height) : this(path)
        {
          this.Width = width;
          this.Height = height;
        }

        public Image(ImageSource value) : this()
        {
            this.Source = value;
        }

        public Image(ImageSource value, double width, double height) : this(value)
        {
            this.Width = width;
            this.Height = height;
        }

        #endregion Ctor

        #region IImage Members

        object DorviRo.Annotation.IImage.SourceImage
        {
            get
            {
                return this.Source;
            }
            set
            {
                // A value that is not an ImageSource clears Source to null rather than throwing.
                this.Source = value as ImageSource;
            }
        }

        protected override DorviRo._Size GetSize()
        {
            // With no image there is nothing to measure, so the size is 0 by 0 whatever Width and
            // Height hold.
            if (this.Source == null)
            {
                return new DorviRo._Size(0, 0);
            }

            var size = this.GetPixelSize(this.Source);
            // Each dimension is overridden on its own: for a 200 by 100 pixel image with Width 50
            // and Height 0, the result is 50 by 100.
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

        /// <summary>
        /// The lookup ignores case, and any extension not listed falls
        /// back to the PNG decoder.
        /// </summary>
        private Guid GetDecoderId(string fileType)
        {
            // The argument is an extension with its leading dot; for example ".JPG" becomes ".jpg"
            // and selects JpegDecoderId, while ".bmp" reaches the default branch.
            fileType = fileType.ToLower();
            switch (fileType)
            {

                case ".gif":
                    return BitmapDecoder.GifDecoderId;
                case ".ico":
                    return BitmapDecoder.IcoDecoderId;
                case ".tif":
                case ".tiff":
                    return BitmapDecoder.TiffDecoderId;
                case ".jpg":
                case ".jpeg":
                    return BitmapDecoder.JpegDecoderId;
                case ".jxr":
                    return BitmapDecoder.JpegXRDecoderId;
                case ".png":
                default:
                    return BitmapDecoder.PngDecoderId;
            }
        }
        #endregion IImage Members
    }
}
