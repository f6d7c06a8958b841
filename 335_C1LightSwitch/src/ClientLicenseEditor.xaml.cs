/*
 * A user control that shows one link whose caption and tooltip come from two dependency
 * properties. Each property's change callback pushes the new string straight onto the Link
 * element, and clicking the link only opens a message box. The license activator's template
 * creates this control with LinkCaption and LinkToolTip taken from a property entry's display name
 * and description.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace C1.LightSwitch
{
    /// <summary>
    /// Helper component for the presenting license about information
    /// </summary>
    public partial class ClientLicenseEditor : UserControl
    {
        /// <summary>
        /// The default is an empty string. The property system runs the change callback only when
        /// the value actually differs, so until a caption is assigned, Link keeps whatever content
        /// its markup gives it.
        /// </summary>
        public static readonly DependencyProperty LinkCaptionProperty = DependencyProperty.Register(
            "LinkCaption", typeof(string), typeof(ClientLicenseEditor), new PropertyMetadata(string.Empty, OnLinkCaptionPropertyChanged));

        /// <summary>
        /// The registration needs a static callback, so this one casts the sender and forwards the
        /// old and new values to the instance handler.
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

        public static readonly DependencyProperty LinkToolTipProperty = DependencyProperty.Register(
            "LinkToolTip", typeof(string), typeof(ClientLicenseEditor), new PropertyMetadata(string.Empty, OnLinkToolTipPropertyChanged));

        private static void OnLinkToolTipPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ClientLicenseEditor)d).OnLinkToolTipPropertyChanged((string)e.OldValue, (string)e.NewValue);
        }

        /// <summary>
        /// This replaces any earlier tooltip on Link with the new string through ToolTipService.
        /// </summary>
        private void OnLinkToolTipPropertyChanged(string oldValue, string newValue)
        {
            ToolTipService.SetToolTip(Link, newValue);
        }

        public string LinkToolTip
        {
            get { return (string)GetValue(LinkToolTipProperty); }
            set { SetValue(LinkToolTipProperty, value); }
        }

        public ClientLicenseEditor()
        {
            // Required to initialize variables
            InitializeComponent();
        }

        /// <summary>
        /// The dialog's title is the current LinkCaption, so an unset caption gives an empty title.
        /// </summary>
        private void Link_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Licensing information is not available at run time. View the properties for this extension in the LightSwitch screen designer and click the corresponding link.", LinkCaption, MessageBoxButton.OK);
        }
    }
}
