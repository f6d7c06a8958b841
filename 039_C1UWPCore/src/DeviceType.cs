using Windows.ApplicationModel;
using Windows.System.Profile;
using Windows.UI.ViewManagement;

namespace C1.UWP.Core
{
    /// <summary>
    /// Enumerates the execution platforms which the library supports.
    /// </summary>
    internal enum DeviceType
    {
        /// <summary>
        /// Windows Phone
        /// </summary>
        Phone,
        /// <summary>
        /// Desktop systems
        /// </summary>
        Desktop,
        /// <summary>
        /// Other platforms
        /// </summary>
        /// <remarks>Currently no specific API is defined for these, they are included
        /// for compatibility with other libraries - where non Phone and non Desktop
        /// environments may be also supported - as well as for forward compatibility,
        /// in case other controls require similar enums.</remarks>
        Other
    }
}
