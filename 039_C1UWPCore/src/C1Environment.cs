// Written for the build from its caller (C1TapHelper): whether the device has pointer input, which UWP delivers
// for mouse, pen and touch alike through its pointer events.
using Windows.Devices.Input;

namespace C1.UWP.Core
{
    internal static class C1Environment
    {
        internal static bool TouchSupported
        {
            get { return PointerDevice.GetPointerDevices().Count > 0; }
        }
    }
}
