// Off Win32 (Mono has no user32): the focused window, a child window and a root window found among the program's
// controls. The framework's Win32 and the input editors' (383, which links this file) answer through it.
using System;
using System.Windows.Forms;

namespace C1.Util.Win
{
    internal static class ManagedWindows
    {
        public static IntPtr Focus() => FocusedIn(Application.OpenForms);

        private static IntPtr FocusedIn(System.Collections.IEnumerable controls)
        {
            foreach (Control c in controls)
            {
                IntPtr focused = c.Focused ? c.Handle : FocusedIn(c.Controls);
                if (focused != IntPtr.Zero)
                    return focused;
            }
            return IntPtr.Zero;
        }

        public static bool IsChild(IntPtr parent, IntPtr child) =>
            Control.FromHandle(parent)?.Contains(Control.FromChildHandle(child)) == true;

        public static IntPtr Root(IntPtr hWnd) => Control.FromChildHandle(hWnd)?.TopLevelControl?.Handle ?? IntPtr.Zero;
    }
}
