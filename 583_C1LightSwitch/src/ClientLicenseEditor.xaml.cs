/*
 * A user control that passes two string dependency properties on to its Link element: the caption
 * becomes the link's content and the tooltip is set through ToolTipService. Each property
 * registers a static change callback, which casts the owner and forwards the old and new values to
 * an instance handler that uses only the new value. Clicking the link shows a message box titled
 * with the current caption.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace C1.LightSwitch
{
    public partial class ClientLicenseEditor : UserControl
    {
        /// <summary>
        /// The default is an empty string, and the callback runs only when the value actually
        /// changes, so an unset caption leaves Link's content untouched.
        /// </summary>
        public static readonly DependencyProperty LinkCaptionProperty =
            DependencyProperty.Register(
                "LinkCaption",
                typeof(string),
                typeof(ClientLicenseEditor),
                new PropertyMetadata(string.Empty, OnLinkCaptionPropertyChanged));

        public static readonly DependencyProperty LinkToolTipProperty =
            DependencyProperty.Register(
                "LinkToolTip",
                typeof(string),
                typeof(ClientLicenseEditor),
                new PropertyMetadata(string.Empty, OnLinkToolTipPropertyChanged));
        
        public ClientLicenseEditor()
        {
            // This creates the Link element from the markup, and both change handlers dereference
            // it.
            InitializeComponent();
        }
        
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
            // The caption also serves as the message box title.
            MessageBox.Show(@"Licensing information is not available at run time. View the properties for this extension in the LightSwitch screen designer and click the corresponding link.", LinkCaption, MessageBoxButton.OK);
        }
    }
}
