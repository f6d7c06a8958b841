/*
 * Fills the license dialog's controls from a PowerToolsLicense. The kind that LicenseResource
 * derives from the license picks the header icon and colours, and LicenseResource supplies the
 * texts. The constructor stores the product, component type and optional about-box callback in
 * fields before InitializeComponent and InitializeResource run, because the click handlers read
 * those fields later. The activation link starts a tool path read from the product's uninstall
 * registry key, the web link opens its URI, and the OK button raises Close for the hosting code to
 * handle.
 */
namespace GrapeCity.Silverlight.License
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Microsoft.Win32;

    /// <summary>
    ///  ライセンス情報ダイアログのUser Controlです。
    /// </summary>
    internal partial class LicenseInfoPanel : UserControl
    {
        public LicenseInfoPanel(Type componentType, ProductInfo product, PowerToolsLicense license, Action<ProductInfo, Type> showAboutBox = null)
        {
            _showAboutBox = showAboutBox;
            _componentType = componentType;
            _product = product;

            // Resource lookup from this panel skips ancestor and application resources and goes
            // straight to the theme, so the host's styles do not restyle the dialog.
            this.InheritanceBehavior = InheritanceBehavior.SkipToThemeNow;

            // InitializeResource uses the named controls that InitializeComponent creates, so
            // these two calls must stay in this order.
            this.InitializeComponent();
            this.InitializeResource(componentType, license);
        }

        private void InitializeResource(Type componentType, PowerToolsLicense license)
        {
            // Any kind other than Info, Warning or Error makes the switch below throw
            // InvalidOperationException, so the panel cannot be built for it.
            var kind = LicenseResource.GetDialogKind(license);
            BitmapDecoder bitmapDecoder;
            Brush backgroundBrush;
            Brush foregroundBrush;

            switch (kind)
            {
                case LicenseDialogKind.Info:
                    bitmapDecoder = BitmapDecoder.Create(LicenseResource.InfoIcon, BitmapCreateOptions.None, BitmapCacheOption.Default);
                    backgroundBrush = Brushes.Green;
                    foregroundBrush = Brushes.White;
                    break;
                case LicenseDialogKind.Warning:
                    bitmapDecoder = BitmapDecoder.Create(LicenseResource.WarningIcon, BitmapCreateOptions.None, BitmapCacheOption.Default);
                    backgroundBrush = Brushes.Orange;
                    foregroundBrush = Brushes.Black;
                    break;
                case LicenseDialogKind.Error:
                    bitmapDecoder = BitmapDecoder.Create(LicenseResource.ErrorIcon, BitmapCreateOptions.None, BitmapCacheOption.Default);
                    backgroundBrush = Brushes.Orange;
                    foregroundBrush = Brushes.Black;
                    break;
                default:
                    throw new InvalidOperationException();
            }
            // Only the first decoded frame of the icon stream is shown.
            this.headerIcon.Source = bitmapDecoder.Frames[0];
            this.headerPanel.Background = backgroundBrush;
            this.headerText.Foreground = foregroundBrush;
            this.headerText.Text = LicenseResource.GetDialogHeaderText(componentType, license);
            // The header is two device-independent units larger than the system message font.
            this.headerText.FontSize = SystemFonts.MessageFontSize + 2;

            LicenseDialogWebLinkTarget target;

            // GetDialogBodyText also reports, through target, which web page the optional link
            // should open.
            this.bodyText.Text = LicenseResource.GetDialogBodyText(componentType, license, out target);
            this.bodyDetailHeader.Visibility = Visibility.Collapsed;
            this.bodyDetail.Visibility = Visibility.Collapsed;

            // Activate用のリンクを設定。
            this.bodyActivateLinkBlock.Visibility = Visibility.Visible;
            this.bodyActivateLinkText.Text = LicenseResource.GetDialogActivateLinkText();
            // InitializeResource runs once per panel, from the constructor, so this handler is
            // attached only once.
            this.bodyActivateLink.Click += new RoutedEventHandler(this.RunActivateTool);

            // About WebのURIは有効なライセンスキーを持つ場合のみ有効。
            if (license.Exist && license.Valid)
            {
                // The web link is offered only for an existing, valid license. If target matches
                // none of the three cases below, this code assigns no URI.
                this.bodyWebLinkBlock.Visibility = Visibility.Visible;
                this.bodyWebLinkText.Text = LicenseResource.GetDialogWebLinkText(target);
                this.bodyWebLink.Click += bodyWebLink_Click;

                switch (target)
                {
                    case LicenseDialogWebLinkTarget.GotoWebFAQ:
                        this.bodyWebLink.NavigateUri = new Uri("http://www.vendor.example/japan/support/faq/");
                        break;
                    case LicenseDialogWebLinkTarget.GotoWebActivation:
                        this.bodyWebLink.NavigateUri = new Uri("http://www.vendor.example/japan/activation/");
                        break;
                    case LicenseDialogWebLinkTarget.GotoWebShop:
                        this.bodyWebLink.NavigateUri = new Uri("http://shop.vendor.example/");
                        break;
                }
            }
            else
            {
                this.bodyWebLinkBlock.Visibility = Visibility.Collapsed;
            }

            // バージョン情報ボタンの表示制御
            this.aboutButton.Visibility = (_showAboutBox == null)
                ? Visibility.Hidden
                : Visibility.Visible;
            // Wrapping the text in AccessText lets an underscore mark the button's access key. The
            // button is Hidden rather than Collapsed when no callback was given, so it still takes
            // its place in the layout.
            this.aboutButton.Content = CreateAccessText(LicenseResource.GetDialogAboutButtonText('_'));
            this.aboutButton.Click += this.ShowAboutBox;

            // OKボタンのデザイナ上の文書を編集した時にAccessKeyがリセットされることへの対策。
            this.okButton.Content = CreateAccessText(LicenseResource.GetDialogOKButtonText());

        }

        private void bodyWebLink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Source is the Hyperlink that the handler is attached to. Any exception from
                // reading its URI or starting it is caught and ignored, so the dialog stays open.
                var hyperlink = e.Source as Hyperlink;
                var url = hyperlink.NavigateUri.ToString();
                Process.Start(url);
            }
            catch
            { 
                /* nop */
            }
        }

        /// <summary>
        /// Wraps a string in AccessText so that the character after an underscore becomes the
        /// owning control's access key.
        /// </summary>
        private static AccessText CreateAccessText(string content)
        {
            var text = new AccessText();
            text.Text = content;
            return text;
        }

        /// <summary>
        /// Starts ToolPath from the product's HKLM uninstall key, found by the GUID in braces, only
        /// when the key, the value and the file all exist. Registry and start exceptions are
        /// swallowed, so a click may do nothing. PowerToolsLicenseProvider.RunActivateTool does the
        /// same lookup.
        /// </summary>
        private void RunActivateTool(object sender, RoutedEventArgs e)
        {
            string uninstallSubKey = "Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{" + _product.Guid + "}";
            try
            {
                using (RegistryKey uninstallKey = Registry.LocalMachine.OpenSubKey(uninstallSubKey))
                {
                    if (uninstallKey == null)
                        return;
                    var toolPath = uninstallKey.GetValue("ToolPath") as string;
                    if (string.IsNullOrEmpty(toolPath))
                        return;
                    if (File.Exists(toolPath))
                        Process.Start(toolPath);
                }
            }
            catch
            {
                /* nop */
            }
        }

        /// <summary>
        /// Reachable only through the about button, which is hidden when _showAboutBox is null. The
        /// callback receives the stored product and component type.
        /// </summary>
        private void ShowAboutBox(object sender, RoutedEventArgs e)
        {
            _showAboutBox(_product, _componentType);
        }

        /// <summary>
        /// Raises Close rather than closing anything itself. With no subscriber, the click has no
        /// effect.
        /// </summary>
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.Close != null)
                this.Close(this, EventArgs.Empty);
        }

        /// <summary>
        /// Closeイベントです。
        /// </summary>
        public event EventHandler Close;

        /// <summary>
        /// Null when the caller passes no callback. InitializeResource hides the about button in
        /// that case.
        /// </summary>
        private Action<ProductInfo, Type> _showAboutBox;
        private Type _componentType;
        private ProductInfo _product;
    }
}
