/*
 * Hosts the license information panel in a fixed-size window that fits itself to the panel, opens
 * centred on the screen and shows the icon stream from LicenseResource. Every constructor argument
 * goes straight through to LicenseInfoPanel.
 */
namespace GrapeCity.Silverlight.License
{
    using System;
    using System.Windows;
    using System.Windows.Media.Imaging;

    /// <summary>
    ///  ライセンス情報ダイアログです。
    /// </summary>
    internal class LicenseDialog : Window
    {
        public LicenseDialog(Type componentType, ProductInfo product, PowerToolsLicense license, Action<ProductInfo, Type> showAboutBox = null)
        {
            // BeginInit and EndInit bracket the StreamSource assignment, so the image is decoded
            // from the stream once, after its source is set.
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = LicenseResource.GrapeCityIcon;
            bitmapImage.EndInit();

            this.Icon = bitmapImage;
            this.Title = LicenseResource.GetDialogTitle();
            this.ResizeMode = ResizeMode.NoResize;
            this.SizeToContent = SizeToContent.WidthAndHeight;

            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            this.SnapsToDevicePixels = true;

            Content = new LicenseInfoPanel(componentType, product, license, showAboutBox);
        }
    }
}
