using System;

namespace C1.Win.GaldaZoPanel
{
    // The panel's callers name the native calls of NativeMethods (DeviceCaps.cs) and the message constants
    // through Win32 (Win32.SendMessage, Win32.Constants.GA_ROOT): these members hand them on.
    internal static partial class Win32
    {
        // off Win32 (383's Win32.IsWin32; Mono has no user32) no message is sent, as 266's framework skips WM_SETREDRAW
        // there: the panel's BeginUpdate/EndUpdate go on without switching the window's redraw, and the popups' WM_NCACTIVATE and
        // WM_SYSCOMMAND to their owner form are Windows' own
        internal static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            return C1.Util.Win.Win32.IsWin32 ? NativeMethods.SendMessage(hWnd, msg, wParam, lParam) : IntPtr.Zero;
        }

        internal static IntPtr GetAncestor(IntPtr hWnd, int flags)
        {
            return NativeMethods.GetAncestor(hWnd, (uint)flags);
        }

        internal static IntPtr GetFocus()
        {
            return NativeMethods.GetFocus();
        }

        internal static IntPtr GetParent(IntPtr hWnd)
        {
            return NativeMethods.GetParent(hWnd);
        }

        internal static int GetWindowLong(IntPtr hWnd, int index)
        {
            return NativeMethods.GetWindowLong(hWnd, index);
        }

        internal static bool IsChild(IntPtr hWndParent, IntPtr hWnd)
        {
            return NativeMethods.IsChild(hWndParent, hWnd);
        }

        internal static bool ReleaseCapture()
        {
            return NativeMethods.ReleaseCapture();
        }

        internal static IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent)
        {
            return NativeMethods.SetParent(hWndChild, hWndNewParent);
        }

        internal static IntPtr WindowFromPoint(POINT point)
        {
            return NativeMethods.WindowFromPoint(point);
        }

        /// <summary>The message and style constants above, under the name the popup forms use.</summary>
        internal static class Constants
        {
            internal const int CS_DROPSHADOW = Win32.CS_DROPSHADOW;
            internal const int GA_ROOT = Win32.GA_ROOT;
            internal const int GWL_EXSTYLE = Win32.GWL_EXSTYLE;
            internal const int HTCLIENT = Win32.HTCLIENT;
            internal const int MA_NOACTIVATE = Win32.MA_NOACTIVATE;
            internal const int SC_MINIMIZE = 61472;
            internal const int WM_MOUSEACTIVATE = Win32.WM_MOUSEACTIVATE;
            internal const int WM_NCACTIVATE = Win32.WM_NCACTIVATE;
            internal const int WM_NCHITTEST = Win32.WM_NCHITTEST;
            internal const int WM_SYSCOMMAND = Win32.WM_SYSCOMMAND;
        }
    }
}

namespace C1.Win.GaldaZoPanel
{
    /// <summary>The window messages the panel's message filters compare (under the name they use).</summary>
    internal static class WM
    {
        internal const int KEYDOWN = Win32.WM_KEYDOWN;
    }

    /// <summary>Ends a mouse capture (the components call it when a click opens a dialog or a menu).</summary>
    internal static class MouseCapture
    {
        internal static void ReleaseCapture()
        {
            Win32.ReleaseCapture();
        }
    }
}
