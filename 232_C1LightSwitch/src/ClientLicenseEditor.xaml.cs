/*
 * A user control with two string dependency properties, LinkCaption and LinkToolTip, whose change
 * callbacks copy each new value onto the named Link element: the caption becomes its content and
 * the tool tip is set through ToolTipService. Clicking the link shows a fixed message box titled
 * with the current caption.
 */
using System.Windows;
using System.Windows.Controls;

namespace C1.LightSwitch
{
    public partial class ClientLicenseEditor : UserControl
    {
        /// <summary>
        /// The default is an empty string, and a change callback runs only when the value actually
        /// changes. Until a caller assigns a different value, Link keeps whatever content its XAML
        /// gives it.
        /// </summary>
        public static readonly DependencyProperty LinkCaptionProperty =
            DependencyProperty.Register("LinkCaption", typeof(string), typeof(ClientLicenseEditor), new PropertyMetadata(string.Empty, OnLinkCaptionPropertyChanged));
        public static readonly DependencyProperty LinkToolTipProperty =
            DependencyProperty.Register("LinkToolTip", typeof(string), typeof(ClientLicenseEditor), new PropertyMetadata(string.Empty, OnLinkToolTipPropertyChanged));

        public ClientLicenseEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The static callback casts d to this type, which is valid because the property is
        /// registered only on ClientLicenseEditor. It then forwards the old and new strings to the
        /// instance overload.
        /// </summary>
        private static void OnLinkCaptionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ClientLicenseEditor)d).OnLinkCaptionPropertyChanged((string)e.OldValue, (string)e.NewValue);
        }

        private void OnLinkCaptionPropertyChanged(string oldValue, string newValue)
        {
            Link.Content = newValue;
        }

        public string LinkCaption
        {
            get { return (string)GetValue(LinkCaptionProperty); }
            set { SetValue(LinkCaptionProperty, value); }
        }

        private static void OnLinkToolTipPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ClientLicenseEditor)d).OnLinkToolTipPropertyChanged((string)e.OldValue, (string)e.NewValue);
        }

        private void OnLinkToolTipPropertyChanged(string oldValue, string newValue)
        {
            ToolTipService.SetToolTip(Link, newValue);
        }

        public string LinkToolTip
        {
            get { return (string)GetValue(LinkToolTipProperty); }
            set { SetValue(LinkToolTipProperty, value); }
        }

        private void Link_Click(object sender, RoutedEventArgs e)
        {
            // The title is read from LinkCaption at click time, so it follows the latest caption.
            MessageBox.Show("Licensing information is not available at run time. View the properties for this extension in the LightSwitch screen designer and click the corresponding link.", this.LinkCaption, MessageBoxButton.OK);
        }
    }
}
