using System.Windows.Media;
using System.Windows;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Defines the layout page dimensions of a <see cref="C1RichTextPresenter"/>.
    /// </summary>
    /// <remarks>
    /// <para>
    /// If <see cref="Width"/> is greater than 0, the <see cref="C1RichTextPresenter"/> will lay out text in multiple columns.
    /// </para><para>
    /// If <see cref="Height"/> is greater than 0, the <see cref="C1RichTextPresenter"/> will lay out text on multiple pages.
    /// </para>
    /// </remarks>
    public class C1PageLayout : DependencyObject
    {
        /// <summary>
        /// Identifies the <see cref="Padding"/> dependency property.        
        /// </summary>
        public static readonly DependencyProperty PaddingProperty =
            DependencyProperty.Register("Padding", typeof(Thickness), typeof(C1PageLayout), null);

        /// <summary>
        /// Identifies the <see cref="Margin"/> dependency property.        
        /// </summary>
        public static readonly DependencyProperty MarginProperty =
            DependencyProperty.Register("Margin", typeof(Thickness), typeof(C1PageLayout), null);

        /// <summary>
        /// Identifies the <see cref="Background"/> dependency property.        
        /// </summary>
        public static readonly DependencyProperty BackgroundProperty =
            DependencyProperty.Register("Background", typeof(Brush), typeof(C1PageLayout), null);

        /// <summary>
        /// Identifies the <see cref="Width"/> dependency property.        
        /// </summary>
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register("Width", typeof(double), typeof(C1PageLayout), null);

        /// <summary>
        /// Identifies the <see cref="Height"/> dependency property.        
        /// </summary>
        public static readonly DependencyProperty HeightProperty =
            DependencyProperty.Register("Height", typeof(double), typeof(C1PageLayout), null);

        /// <summary>
        /// Identifies the <see cref="Zoom"/> dependency property.        
        /// </summary>
        public static readonly DependencyProperty ZoomProperty =
            DependencyProperty.Register("Zoom", typeof(double), typeof(C1PageLayout), new PropertyMetadata(1d));

        /// <summary>
        /// The thickness of the padding for this page.
        /// </summary>
        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        /// <summary>
        /// The thickness of the margin for this page.
        /// </summary>
        public Thickness Margin
        {
            get { return (Thickness)GetValue(MarginProperty); }
            set { SetValue(MarginProperty, value); }
        }

        /// <summary>
        /// The background brush for this page.
        /// </summary>
        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// The nominal width of the layout page in pixels.
        /// </summary>
        /// <remarks>
        /// If the value is greater than zero, text will be wrapped to fit within columns of this width.
        /// </remarks>
        public double Width
        {
            // Values of 0 or less turn off column wrapping, as the class remarks describe.
            get { return (double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        /// <summary>
        /// The nominal height of the layout page in pixels.
        /// </summary>
        /// <remarks>
        /// If the value is greater than zero, text that flows beyond the bottom of the layout page
        /// will be moved to the next page.  If the <see cref="Zoom"/> factor is greater than one,
        /// then Height will apply as the minimum height of each page.
        /// </remarks>
        public double Height
        {
            // Values of 0 or less turn off paging, so text flows as one continuous page.
            get { return (double)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        /// <summary>
        /// A multiplier for the <see cref="Width"/> and <see cref="Height"/> values to construct
        /// the total portion of the content area occupied by each page or column.
        /// </summary>
        public double Zoom
        {
            // A zoom of 2 with a Width of 300 gives each column 600 pixels of the content area.
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }
    }
}
