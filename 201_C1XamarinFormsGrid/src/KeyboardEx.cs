// Written for the build from its callers (this part's GridKeyboardHandlerBase): the key helpers over the
// platform-neutral KeyEventArgs, as the platform cores' KeyboardEx read their own key events. In the grid's
// namespace, so that the platform cores' KeyboardEx (C1.Android.Core, C1.UWP.Core) stay the ones their renderers call.
using C1.Xamarin.Forms.Core;

namespace C1.Xamarin.Forms.Grid
{
    internal static class KeyboardEx
    {
        public static string GetKey(KeyEventArgs e) => e.Key;

        public static bool IsAltPressed(KeyEventArgs e) => e.Alt;

        public static bool IsCommandPressed(KeyEventArgs e) => e.Command;

        public static bool IsCtrlPressed(KeyEventArgs e) => e.Ctrl;

        public static bool IsShiftPressed(KeyEventArgs e) => e.Shift;
    }
}
