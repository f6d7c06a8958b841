/*
 * The modal window the wizard shows. It hosts a supplied content control and reports OK or Cancel
 * through DialogResult, which RunStarted reads to decide whether to go on. Enter and Escape do the
 * same as the two buttons. The window icon is loaded from an embedded resource found by name
 * suffix.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using C1.WPF.Wizard.Localization;

namespace C1Wizard
{
    /// <summary>
    /// The base wizard dialog
    /// </summary>
    public partial class WizardDialog : Window
    {
        /// <summary>
        /// WizardDialog constructor
        /// </summary>
        public WizardDialog()
        {
            this.InitializeComponent();

            this.Icon = GetIcon();

            ApplyButton.Content = C1.WPF.Wizard.Localization.Resources.Common_OK;
            CancelButton.Content = C1.WPF.Wizard.Localization.Resources.Common_Cancel;

            ApplyButton.Focus();
        }

        /// <summary>
        /// Load the dialog's content
        /// </summary>
        public UserControl DialogContent
        {
            set
            {
                // Each assignment adds another child to the grid rather than replacing the earlier
                // content.
                ContentGrid.Children.Add(value);
            }
        }

        private void OnCreateClick(object sender, RoutedEventArgs e)
        {
            // DialogResult can only be set on a window opened with ShowDialog, which is how the
            // wizard base class opens this window.
            DialogResult = true;
            this.Close();
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    // Releases any mouse capture held by the OK button before the window closes
                    // with a true result.
                    ApplyButton.ReleaseMouseCapture();
                    DialogResult = true;
                    this.Close();
                    break;
                case Key.Escape:
                    DialogResult = false;
                    this.Close();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Looks for a manifest resource whose last two dot-separated parts match "C1.png",
        /// ignoring case, and returns null if none does. For example, "C1Wizard.Resources.C1.png"
        /// matches, and so does a bare "C1.png", because the second LastIndexOf returns -1 and
        /// Substring(0) compares the whole name.
        /// </summary>
        private ImageSource GetIcon()
        {
            const String ICON_NAME = "C1.png";
            Assembly asm = Assembly.GetExecutingAssembly();
            foreach (string name in asm.GetManifestResourceNames())
            {
                int index = name.LastIndexOf('.');
                if (index >= 0)
                {
                    index = name.LastIndexOf('.', index - 1);
                }
                if (String.Equals(name.Substring(index + 1), ICON_NAME, StringComparison.OrdinalIgnoreCase))
                {
                    BitmapImage _image = new BitmapImage();
                    _image.BeginInit();
                    _image.StreamSource = asm.GetManifestResourceStream(name);
                    _image.EndInit();
                    return _image;
                }
            }
            return null;
        }
    }
}
