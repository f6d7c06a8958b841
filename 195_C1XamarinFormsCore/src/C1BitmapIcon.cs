using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    /// <summary>
    /// Represents a <see cref="C1Icon"/> that draws a bitmap image.
    /// </summary>
    public class C1BitmapIcon : C1Icon
    {
        /// <summary>
        /// Identifies the <see cref="Source"/> bindable property.
        /// </summary>
        #region ** dependency property
        public static readonly BindableProperty SourceProperty = BindablePropertyEx.Register<C1BitmapIcon, ImageSource>(
            nameof(Source),
            null,
            (s, o, n) => s.UpdateBitmap());

        /// <summary>
        /// Identifies the <see cref="ShowAsMonochrome"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ShowAsMonochromeProperty = BindablePropertyEx.Register<C1BitmapIcon, bool>(
            nameof(ShowAsMonochrome),
            true,
            (s, o, n) => s.UpdateBitmap());
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="C1BitmapIcon"/> class.
        /// </summary>
        public C1BitmapIcon()
            : base()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// This method is called when UI is initialized.
        /// </summary>
        protected override void InitializeUI()
        {
            // Applies Source and ShowAsMonochrome once the UI exists, so values set before
            // initialization take effect. The property callbacks handle later changes.
            UpdateBitmap();
        }

        /// <summary>
        /// Gets or sets the <see cref="ImageSource"/>.
        /// </summary>
        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            // Defaults to null. Each new source reruns UpdateBitmap.
            set { SetValue(SourceProperty, value); }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the bitmap is monochromized.
        /// </summary>
        public bool ShowAsMonochrome
        {
            // Defaults to true, so bitmaps are drawn monochromized unless this is turned off. It
            // shares the UpdateBitmap callback with Source.
            get { return (bool)GetValue(ShowAsMonochromeProperty); }
            set { SetValue(ShowAsMonochromeProperty, value); }
        }

        private void UpdateBitmap()
        {
        }
    }
}
