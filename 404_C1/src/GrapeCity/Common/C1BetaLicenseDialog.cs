/*
 * Builds a fixed-size WPF window that reports how many days are left in a beta period, or that the
 * period has ended. The constructor stores the product, license and day count and sets the window
 * chrome, then calls CreateContent, which fills a LicenseInfoPanel. The header icon and colors
 * come from the day count, the body is Japanese text with the end date, and the detail block comes
 * from the license data. Links and the about button are hidden, so OK is the only action offered.
 */
using System;
using System.IO;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GrapeCity.Common;
using GrapeCity.Common.Resources;

namespace GrapeCity.Common // FB25765 (LC update)
{
    /// <summary>
    /// Unlike WpfLicenseDialog, the dialog kind and activation state here come from the day count
    /// passed in, never from the license's own State.
    /// </summary>
    internal class C1BetaLicenseDialog<T> : Window
        where T : Product, new()
    {
        /// <summary>
        /// C1BetaLicenseDialogのインスタンスを生成します。
        /// </summary>
        /// <param name="product">C1Product</param>
        /// <param name="license">ライセンス情報</param>
        /// <param name="daysLeft">C1BetaLicenseDialogで使用されます。</param>
        public C1BetaLicenseDialog(T product, ILicenseData<T> license, int daysLeft)
        {
            // 通常のダイアログと異なりAboutを持たない。
            _product = product;
            // All three fields must be set before CreateContent runs at the end of the
            // constructor, because it reads each of them.
            _license = license;
            _daysLeft = daysLeft;

            // BitmapImage only accepts StreamSource between BeginInit and EndInit; EndInit is
            // where the image is loaded from the resource stream.
            BitmapImage iconimage = new BitmapImage();
            iconimage.BeginInit();
            iconimage.StreamSource = LicenseResource.GrapeCityIcon;
            iconimage.EndInit();
            this.Icon = iconimage;

            this.Title = LicenseResource.GetDialogTitle();
            this.ResizeMode = ResizeMode.NoResize;
            // The window takes the panel's size, and with NoResize the user cannot change it.
            this.SizeToContent = SizeToContent.WidthAndHeight;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.SnapsToDevicePixels = true;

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
            // Zero or negative days count as TrialExpired; any positive count is treated as
            // EvaluationLicense for the header and detail text.
            ActivationState state = _daysLeft <= 0 ? ActivationState.TrialExpired : ActivationState.EvaluationLicense;

            LicenseInfoPanel content = new LicenseInfoPanel();
            // More than 5 days gives Info (green header, white text), 1 to 5 gives Warning and 0
            // or less gives Error (both orange with black text). For example, daysLeft 6 gives
            // Info, 5 gives Warning and -2 gives Error.
            LicenseDialogKind kind = _daysLeft > 5 ? LicenseDialogKind.Info : _daysLeft > 0 ? LicenseDialogKind.Warning : LicenseDialogKind.Error;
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
            // Only the first frame of the decoded icon is shown.
            content.headerIcon.Source = idec.Frames[0];
            content.headerPanel.Background = headerBackground;
            content.headerText.Foreground = headerForeground;
            content.headerText.Text = LicenseResource.GetDialogHeaderText(product, isRuntime, state, _daysLeft);
            content.headerText.FontSize = SystemFonts.MessageFontSize + 2; // 好みで。

            // BodyText: メインの文字列
            if (_daysLeft > 0)
            {
                // The end date always uses the Japanese culture's long date pattern ("D"),
                // whatever the current UI culture, so that it matches the Japanese sentence around
                // it.
                CultureInfo ci = new CultureInfo("ja-JP");
                // With daysLeft 3, the date shown is today plus 3 days; the count itself fills the
                // {0} placeholder.
                string date = DateTime.Today.AddDays(_daysLeft).ToString("D", ci);
                content.bodyText.Text = string.Format("このアセンブリはベータ版です。あと{0}日（" + date + "）で提供期間が終了します。", _daysLeft);
            }
            else
            {
                content.bodyText.Text = "このアセンブリのベータ版の提供期間は終了しました。\r\n本製品を継続して使用するには、最新バージョンを取得する必要があります。詳しくは、弊社までお問い合わせください。";
            }
            // Collapsing the link panel, the about button and the web link leaves only the detail
            // block and the OK button.
            content.bodyLinkPanel.Visibility = Visibility.Collapsed;
            content.aboutButton.Visibility = Visibility.Collapsed;
            content.bodyWebLinkBlock.Visibility = Visibility.Collapsed;

            // BodyDetail: 詳細情報表示
            content.bodyDetailHeader.Visibility = Visibility.Visible;
            content.bodyDetailHeader.Text = LicenseResource.GetDialogDetailHeaderText();
            content.bodyDetail.Visibility = Visibility.Visible;
            // The derived state is passed here, so the detail text follows the day count rather
            // than whatever state the license holds.
            content.bodyDetail.Text = LicenseResource.GetDialogDetailInfo(product, isRuntime, state, _license.BaseDate, _license.MachineName, _license.SerialKey);

            // Buttons: 右下ボタンのテキスト設定
            content.okButton.Content = CreateAccessText(LicenseResource.GetDialogOKButtonText());

            return content;
        }

        /// <summary>
        /// 指定されたContentのAccessTextを作成する。
        /// </summary>
        /// <param name="content">Content</param>
        /// <returns></returns>
        private static AccessText CreateAccessText(string content)
        {
            // AccessText lets an underscore in the button text mark an access key.
            AccessText at = new AccessText();
            at.Text = content;
            return at;
        }


        /// <summary>
        /// Set once in the constructor and read only by CreateContent.
        /// </summary>
        private T _product;
        private ILicenseData<T> _license;
        private int _daysLeft;
    }
}
