// Written from its caller (PageSetHost.CreateDeviceResources, after a new Direct3D device is made): the page set
// provider's UpdateDXGIDevice, the half of the partial class that the part lacks. The provider's XAML surface image
// source is moved to the new DXGI device and its image is drawn again.
using C1.Util.DX;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.FlexViewer
{
    internal partial class PageSetProvider
    {
        /// <summary>Moves the provider's surface image source to a new DXGI device and asks for a redraw.</summary>
        internal void UpdateDXGIDevice(C1.Util.DX.DXGI.Device device)
        {
            if (device != null && ImageElement?.Source is SurfaceImageSource sis)
            {
                using (var native = ComObject.QueryInterface<ISurfaceImageSourceNative>(sis))
                {
                    native.SetDevice(device);
                }
            }
            InvalidateImageSource();
        }
    }
}
