using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    #region enum

    /// <summary>
    /// Specifies pointer device type.
    /// </summary>
    public enum C1PointerDeviceType
    {
        /// <summary>
        /// Pointer is mouse.
        /// </summary>
        Mouse,
        /// <summary>
        /// Pointer is touch.
        /// </summary>
        Touch,
        /// <summary>
        /// Pointer is pen.
        /// </summary>
        Pen
    }

    #endregion
}
