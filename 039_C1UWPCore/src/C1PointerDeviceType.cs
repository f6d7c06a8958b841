using Windows.Devices.Input;
using Windows.UI.Xaml;

namespace C1.UWP.Core
{
    /// <summary>
    /// This enumeration is used by the drag helpers to identify the pointer type
    /// (it is a simplified version - without the newer types - of the Windows.Device.Input.PointerDeviceType
    /// enumeration, preserving only the ones used in these control).
    /// </summary>
    public enum C1PointerDeviceType
    {
        /// <summary>
        /// Mouse
        /// </summary>
        Mouse,
        /// <summary>
        /// Touch.
        /// </summary>
        Touch,
        /// <summary>
        /// Pen
        /// </summary>
        Pen
    };
}
