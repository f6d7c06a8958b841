/*
 * Builds the WPF license window whose layout depends on whether the license is a runtime one. The
 * kind, header text and body text come from the license state and days left through
 * LicenseResource. At design time the window shows an activation link, an optional web link and an
 * about button wired to the callback the provider passed in. At runtime the links and about button
 * are collapsed and a detail block with base date, machine name and serial key is shown. Click
 * handlers launch the activation tool, open the web link in the shell, or call the about callback.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using C1.WPF;
using GrapeCity.Common;
using GrapeCity.Common.Resources;

namespace GrapeCity.Common // FB25765 (LC update)
{
    internal class WpfLicenseDialog<T> : Window
        where T : Product, new()
    {
        /// <summary>
        /// WpfLicenseDialogのインスタンス。
        /// </summary>
        /// <param name="product">GcProduct</param>
        /// <param name="license">ライセンス情報。</param>
        /// <param name="showAboutBox"> </param>
        public WpfLicenseDialog(T product, ILicenseData<T> license, Action showAboutBox)
        {
            _product = product;
            _license = license;
            // A null callback means the about button stays hidden.
            _showAboutBox = showAboutBox;

            BitmapImage iconimage = new BitmapImage();
            iconimage.BeginInit();
            iconimage.StreamSource = LicenseResource.GrapeCityIcon;
            iconimage.EndInit();
            this.Icon = iconimage;

            this.Title = LicenseResource.GetDialogTitle();
            this.ResizeMode = ResizeMode.NoResize;
            this.SizeToContent = SizeToContent.WidthAndHeight;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.SnapsToDevicePixels = true;

            // CreateContent reads the fields above, so it must run after they are set.
            this.Content = CreateContent();
        }

        /// <summary>
        /// ダイアログに表示されるコンテンツを作成する。
        /// </summary>
        /// <returns></returns>
        private LicenseInfoPanel CreateContent()
        {
            //
            // Generate content from product and license data.
            //

            T product = _product;
            bool isRuntime = _license.IsRuntime;
            // Unlike C1BetaLicenseDialog, the state and days left come from the license itself.
            ActivationState state = _license.State;
            int daysLeft = _license.GetLeftDays();

            LicenseInfoPanel content = new LicenseInfoPanel();
            // GetDialogKind maps the state to Info, Warning or Error; any other value would reach
            // the throwing default branch.
            LicenseDialogKind kind = LicenseResource.GetDialogKind(state);
            BitmapDecoder idec;
            Brush headerBackground;
            Brush headerForeground;
            switch (kind)
            {
                case LicenseDialogKind.Info:
                    idec = BitmapDecoder.Create(LicenseResource.InfoIcon, BitmapCreateOptions.None, BitmapCacheOption.Default);
                    headerBackground = Brushes.Green;
                    headerForeground = Brushes.White;
                    break;
                case LicenseDialogKind.Warning:
                    idec = BitmapDecoder.Create(LicenseResource.WarningIcon, BitmapCreateOptions.None, BitmapCacheOption.Default);
                    headerBackground = Brushes.Orange;
                    headerForeground = Brushes.Black;
                    break;
                case LicenseDialogKind.Error:
                    idec = BitmapDecoder.Create(LicenseResource.ErrorIcon, BitmapCreateOptions.None, BitmapCacheOption.Default);
                    headerBackground = Brushes.Orange;
                    headerForeground = Brushes.Black;
                    break;
                default:
                    throw new InvalidOperationException(); // UnreachablePath
            }
            content.headerIcon.Source = idec.Frames[0];
            content.headerPanel.Background = headerBackground;
            content.headerText.Foreground = headerForeground;
            content.headerText.Text = LicenseResource.GetDialogHeaderText(product, isRuntime, state, daysLeft);
            content.headerText.FontSize = SystemFonts.MessageFontSize + 2; // 好みで。

            // BodyText: メインの文字列
            LicenseDialogWebLinkTarget webLink;
            // GetDialogBodyText also chooses which web link, if any, goes with the text.
            content.bodyText.Text = LicenseResource.GetDialogBodyText(product, isRuntime, state, daysLeft, out webLink);
            // Design time: the detail block is hidden and the activation link is shown instead.
            if (!isRuntime)
            {
                content.bodyDetailHeader.Visibility = Visibility.Collapsed;
                content.bodyDetail.Visibility = Visibility.Collapsed;
                content.bodyActivateLinkBlock.Visibility = Visibility.Visible;
                content.bodyActivateLinkText.Text = LicenseResource.GetDialogActivateLinkText();
                content.bodyActivateLink.Click += this.RunActivateTool; // #202947 [GC.License] WPFのEvalダイアログで、選択時にアクティベーションツールを起動してほしい
                // The default state and InvalidLicense never get a web link; other states get one
                // only when the body text asked for a target other than None.
                bool needWebLink = state != default(ActivationState) && state != ActivationState.InvalidLicense;
                if (needWebLink)
                {
                    if (webLink != LicenseDialogWebLinkTarget.None)
                    {
                        content.bodyWebLinkBlock.Visibility = Visibility.Visible;
                        content.bodyWebLinkText.Text = LicenseResource.GetDialogWebLinkText(webLink);
                        content.bodyWebLink.Click += new RoutedEventHandler(bodyWebLink_Click);
                        // The URI is stored on the Hyperlink so that bodyWebLink_Click can read it
                        // back from the event source.
                        switch (webLink)
                        {
                            case LicenseDialogWebLinkTarget.GotoWebFAQ:
                                content.bodyWebLink.NavigateUri = new Uri("http://www.vendor.example/developer/support");
                                break;
                            case LicenseDialogWebLinkTarget.GotoWebActivation:
                                content.bodyWebLink.NavigateUri = new Uri("http://www.vendor.example/developer/support");
                                break;
                            case LicenseDialogWebLinkTarget.GotoWebShop:
                                content.bodyWebLink.NavigateUri = new Uri("http://www.vendor.example/developer/purchase");
                                break;
                        }
                    }
                }
                else
                {
                    content.bodyWebLinkBlock.Visibility = Visibility.Collapsed;
                }

                // Buttons: 右下ボタンのテキスト設定
                content.aboutButton.Content = CreateAccessText(LicenseResource.GetDialogAboutButtonText('_'));
                if (_showAboutBox != null)
                {
                    content.aboutButton.Visibility = Visibility.Visible;
                    content.aboutButton.Click += this.ShowAboutBox;
                }
                else
                {
                    content.aboutButton.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                // Runtime: links and the about button are collapsed, leaving the detail block and
                // OK.
                content.bodyLinkPanel.Visibility = Visibility.Collapsed;
                content.aboutButton.Visibility = Visibility.Collapsed;
                content.bodyWebLinkBlock.Visibility = Visibility.Collapsed;

                // BodyDetail: 詳細情報表示
                content.bodyDetailHeader.Visibility = Visibility.Visible;
                content.bodyDetailHeader.Text = LicenseResource.GetDialogDetailHeaderText();
                content.bodyDetail.Visibility = Visibility.Visible;
                content.bodyDetail.Text = LicenseResource.GetDialogDetailInfo(product, isRuntime, state, _license.BaseDate, _license.MachineName, _license.SerialKey);
            }

            content.okButton.Content = CreateAccessText(LicenseResource.GetDialogOKButtonText());
            return content;
        }

        /// <summary>
        /// Opens the hyperlink's URI through the shell; any failure to get the URI or start the
        /// process is swallowed, so the dialog stays open.
        /// </summary>
        void bodyWebLink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string url = (e.Source as Hyperlink).NavigateUri.ToString();
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch { }
        }

        /// <summary>
        /// 指定されたContentのAccessTextを作成する。
        /// </summary>
        /// <param name="content">Content</param>
        /// <returns></returns>
        private static AccessText CreateAccessText(string content)
        {
            AccessText at = new AccessText();
            at.Text = content;
            return at;
        }

        private void RunActivateTool(object sender, RoutedEventArgs e)
        {
            // Delegates to the provider's static launcher for the activation tool.
            GcNetFxLicenseProvider<T>.RunActivateTool();
        }

        private void ShowAboutBox(object sender, RoutedEventArgs e)
        {
            // Checked again here because the handler reads the field at click time.
            if (_showAboutBox != null)
            {
                _showAboutBox();
            }
        }

        private T _product;
        private ILicenseData<T> _license;
        private Action _showAboutBox;
    }
}
