using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Represents document page layout and style.
    /// Defines padding, margin, background, zoom and size of document page.
    /// </summary>
    public class C1PageLayout : DependencyObject
    {
        /// <summary>
        /// Identifies the C1PageLayout.Padding dependency property.
        /// </summary>
        public static readonly DependencyProperty PaddingProperty =
            DependencyProperty.Register("Padding", typeof(Thickness), typeof(C1PageLayout), null);

        /// <summary>
        /// Gets or sets the Padding of the page.
        /// </summary>
        public Thickness Padding
        {
            // Padding has no default metadata, so it reads as the default Thickness until it is
            // set.
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        /// <summary>
        /// Identifies the C1PageLayout.Margin dependency property.
        /// </summary>
        public static readonly DependencyProperty MarginProperty =
           DependencyProperty.Register("Margin", typeof(Thickness), typeof(C1PageLayout), null);

        /// <summary>
        /// Gets or sets the Margin of the page.
        /// </summary>
        public Thickness Margin
        {
            get { return (Thickness)GetValue(MarginProperty); }
            set { SetValue(MarginProperty, value); }
        }

        /// <summary>
        /// Identifies the C1PageLayout.Background dependency property.
        /// </summary>
        public static readonly DependencyProperty BackgroundProperty =
            DependencyProperty.Register("Background", typeof(Brush), typeof(C1PageLayout), null);

        /// <summary>
        /// Gets or sets the Background of the page.
        /// </summary>
        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// Identifies the C1PageLayout.Width dependency property.
        /// </summary>
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register("Width", typeof(double), typeof(C1PageLayout), null);

        /// <summary>
        /// Gets or sets the Width of the page.
        /// </summary>
        public double Width
        {
            // Width and Height have no default metadata, so they read as 0 until they are set.
            get { return (double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        /// <summary>
        /// Identifies the C1PageLayout.Height dependency property.
        /// </summary>
        public static readonly DependencyProperty HeightProperty =
            DependencyProperty.Register("Height", typeof(double), typeof(C1PageLayout), null);

        /// <summary>
        /// Gets or sets the Height of the page.
        /// </summary>
        public double Height
        {
            get { return (double)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        /// <summary>
        /// Identifies the C1PageLayout.Zoom dependency property.
        /// </summary>
        public static readonly DependencyProperty ZoomProperty =
            DependencyProperty.Register("Zoom", typeof(double), typeof(C1PageLayout), new PropertyMetadata(1.0));

        /// <summary>
        /// Gets or sets the Zoom for the page.
        /// </summary>
        public double Zoom
        {
            // Zoom defaults to 1.0, meaning no scaling; other layout code is expected to multiply
            // by this factor.
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }
    }
}
