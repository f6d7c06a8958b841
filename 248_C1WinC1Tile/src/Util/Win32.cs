// Written from its callers (Util, MovingTileWindow): this assembly's Win32 declarations. The shared framework's
// C1.Util.Win.Win32 is internal to its own assembly and lacks these members.
using System;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    internal static class Win32
    {
        internal const int GWL_STYLE = -16;
        internal const int GWL_EXSTYLE = -20;
        internal const uint GW_HWNDNEXT = 2;
        internal const uint GW_OWNER = 4;
        internal const uint WS_POPUP = 0x80000000;
        internal const uint WS_EX_TOPMOST = 0x00000008;
        internal const uint WS_EX_TRANSPARENT = 0x00000020;
        internal const uint WS_EX_LAYERED = 0x00080000;
        internal const uint WS_EX_NOACTIVATE = 0x08000000;
        internal const int LWA_ALPHA = 0x2;
        internal const int WM_ERASEBKGND = 0x0014;

        [DllImport("user32.dll")]
        internal static extern IntPtr GetActiveWindow();
        [DllImport("user32.dll")]
        internal static extern IntPtr GetWindow(IntPtr hWnd, uint uCmd);
        [DllImport("user32.dll")]
        internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        internal static extern bool SetLayeredWindowAttributes(IntPtr hwnd, uint crKey, byte bAlpha, uint dwFlags);
        [DllImport("uxtheme.dll")]
        internal static extern bool IsAppThemed();
        [DllImport("uxtheme.dll")]
        internal static extern bool IsThemeActive();
        // the display's information context is the GDI stand-in's screen DC (stubs/Gdi32), as in the shared framework
        internal static IntPtr CreateIC(string lpszDriver, IntPtr lpszDevice, IntPtr lpszOutput, IntPtr lpInitData) =>
            Gdi32.CreateDC(lpszDriver, lpszDevice == IntPtr.Zero ? null : Marshal.PtrToStringAuto(lpszDevice));
        internal static bool DeleteDC(IntPtr hdc) => Gdi32.DeleteDC(hdc);
        internal static int GetDeviceCaps(IntPtr hdc, int nIndex) => Gdi32.GetDeviceCaps(hdc, nIndex);
    }
}
