/*
 * Shows a link whose caption and tooltip come from two string dependency properties. Each
 * property's static change callback casts the sender back to this control and passes the old and
 * new values to an instance handler, which writes the new value onto the Link element. Clicking
 * the link only opens a message box, titled with the current caption, saying licensing details are
 * unavailable at run time.
 */
using System.Windows;
using System.Windows.Controls;

namespace C1.LightSwitch
{
    public partial class ClientLicenseEditor : UserControl
    {
        /// <summary>
        /// Both properties default to an empty string. The change callback is not raised for that
        /// default, so Link keeps its XAML content until a caption is actually set.
        /// </summary>
        public static readonly DependencyProperty LinkCaptionProperty =
            DependencyProperty.Register("LinkCaption", typeof(string), typeof(ClientLicenseEditor), new PropertyMetadata(string.Empty, OnLinkCaptionPropertyChanged));
        public static readonly DependencyProperty LinkToolTipProperty = 
            DependencyProperty.Register("LinkToolTip", typeof(string), typeof(ClientLicenseEditor), new PropertyMetadata(string.Empty, OnLinkToolTipPropertyChanged));
        

        public ClientLicenseEditor()
        {
            InitializeComponent();
        }
        private static void OnLinkCaptionPropertyChanged(DependencyObject d,
                                                          DependencyPropertyChangedEventArgs e)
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
            set
            {
                SetValue(LinkCaptionProperty, value);
            }
        }

        private static void OnLinkToolTipPropertyChanged(DependencyObject d,
                                                  DependencyPropertyChangedEventArgs e)
        {

            ((ClientLicenseEditor)d).OnLinkToolTipPropertyChanged((string)e.OldValue, (string)e.NewValue);
        }

        private void OnLinkToolTipPropertyChanged(string oldValue, string newValue)
        {
            // Each change replaces the tooltip attached to Link with the new string.
            ToolTipService.SetToolTip(Link, newValue);
        }

        public string LinkToolTip
        {
            get { return (string)GetValue(LinkToolTipProperty); }
            set
            {
                SetValue(LinkToolTipProperty, value);
            }
        }
       
        private void Link_Click(object sender, RoutedEventArgs e)
        {
            // LinkCaption is read at click time, so the title follows the latest caption.
            MessageBox.Show("Licensing information is not available at run time. View the properties for this extension in the LightSwitch screen designer and click the corresponding link.", LinkCaption, MessageBoxButton.OK);                
        }
    }
}
