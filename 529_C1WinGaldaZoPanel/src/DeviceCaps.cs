/*
 * Declares Win32 message, style and device-capability constants, a POINT struct laid out like the
 * native point, and P/Invoke entry points into gdi32 and user32. POINT converts to and from
 * System.Drawing.Point, so managed coordinates can be handed to WindowFromPoint by value. The GDI
 * imports work as a set: CreateIC yields an information-context handle, GetDeviceCaps reads values
 * such as LOGPIXELSX from it, and DeleteDC releases it.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace C1.Win.GaldaZoPanel
{
    internal static partial class Win32
    {
        /// <summary>
        /// Fields are declared x then y, matching the native POINT order, so the struct can be
        /// marshalled by value without extra attributes.
        /// </summary>
        internal struct POINT
        {
            public int x;
            public int y;

            public POINT(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
            public POINT(Point pt)
            {
                this.x = pt.X;
                this.y = pt.Y;
            }
            /// <summary>
            /// Being a struct, CopyFrom changes only the instance it is called on; calling it on a
            /// copy leaves the original untouched.
            /// </summary>
            public void CopyFrom(Point source)
            {
                this.x = source.X;
                this.y = source.Y;
            }
            public void CopyFrom(POINT source)
            {
                this.x = source.x;
                this.y = source.y;
            }
            /// <summary>
            /// Writes through ref, so the caller's own Point is updated in place rather than a
            /// returned copy.
            /// </summary>
            public void AssignTo(ref Point destination)
            {
                destination.X = this.x;
                destination.Y = this.y;
            }
        }
        internal const int CS_SAVEBITS = 2048;
        internal const int CS_DROPSHADOW = 131072;
        internal const int EM_SETCUEBANNER = 5377;
        /// <summary>
        /// Passed as gaFlags to GetAncestor to get the root window of a chain of parents.
        /// </summary>
        internal const int GA_ROOT = 2;
        /// <summary>
        /// Negative index used with GetWindowLong to read the extended style bits, such as
        /// WS_EX_TOPMOST or WS_EX_NOACTIVATE.
        /// </summary>
        internal const int GWL_EXSTYLE = -20;
        internal const int HTCLIENT = 1;
        internal const int MA_NOACTIVATE = 3;
        internal const int SC_CLOSE = 61536;
        internal const int SC_KEYMENU = 61696;
        internal const int VK_TAB = 9;
        internal const int WM_SETFOCUS = 7;
        internal const int WM_SETREDRAW = 11;
        internal const int WM_PAINT = 15;
        internal const int WM_CANCELMODE = 31;
        internal const int WM_MOUSEACTIVATE = 33;
        internal const int WM_CONTEXTMENU = 123;
        internal const int WM_NCHITTEST = 132;
        internal const int WM_NCACTIVATE = 134;
        internal const int WM_NCLBUTTONDOWN = 161;
        internal const int WM_NCLBUTTONDBLCLK = 163;
        internal const int WM_KEYDOWN = 256;
        internal const int WM_SYSCOMMAND = 274;
        internal const int WM_LBUTTONDOWN = 513;
        internal const int WM_LBUTTONDBLCLK = 515;
        internal const int WM_RBUTTONDOWN = 516;
        internal const int WM_CUT = 768;
        internal const int WM_COPY = 769;
        internal const int WM_PASTE = 770;
        internal const int WM_CLEAR = 771;
        internal const int WM_THEMECHANGED = 794;
        internal const int WS_CHILD = 1073741824;
        internal const int WS_CLIPSIBLINGS = 67108864;
        internal const int WS_CLIPCHILDREN = 33554432;
        internal const int WS_EX_TOPMOST = 8;
        internal const int WS_EX_TOOLWINDOW = 128;
        internal const int WS_EX_NOACTIVATE = 134217728;
        /// <summary>
        /// Indices for GetDeviceCaps giving dots per inch along the horizontal and vertical axes.
        /// </summary>
        internal const int LOGPIXELSX = 88;
        internal const int LOGPIXELSY = 90;

        internal const int LAST_CONST = 0;
    }
}

namespace C1.Win.GaldaZoPanel
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;


    /// <summary>
    /// Lets the runtime skip its unmanaged-code permission stack walk on each call into these
    /// imports.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal static class NativeMethods
    {
        /// <summary>
        /// Bound to the wide entry point so the driver name marshals as UTF-16; the other arguments
        /// are IntPtr so IntPtr.Zero can be passed, and each handle returned must be released with
        /// DeleteDC.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint="CreateICW", ExactSpelling=true, CharSet=CharSet.Unicode)]
        internal static extern IntPtr CreateIC(string lpszDriverName, IntPtr lpszDeviceName, IntPtr lpszOutput, IntPtr lpInitData);
        [DllImport("gdi32.dll", EntryPoint="DeleteDC", ExactSpelling=true)]
        internal static extern bool DeleteDC(IntPtr hDC);
        [DllImport("gdi32.dll", EntryPoint="GetDeviceCaps", ExactSpelling=true)]
        internal static extern int GetDeviceCaps(IntPtr hDC, int index);
        [DllImport("user32.dll", EntryPoint="GetAncestor", ExactSpelling=true)]
        internal static extern IntPtr GetAncestor(IntPtr hWnd, UInt32 gaFlags);
        [DllImport("user32.dll", EntryPoint="GetFocus", ExactSpelling=true)]
        internal static extern IntPtr GetFocus();
        [DllImport("user32.dll", EntryPoint="GetParent", ExactSpelling=true)]
        internal static extern IntPtr GetParent(IntPtr hWnd);
        [DllImport("user32.dll", EntryPoint="GetWindowLongW", ExactSpelling=true, CharSet=CharSet.Unicode)]
        internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll", EntryPoint="IsChild", ExactSpelling=true)]
        internal static extern bool IsChild(IntPtr hWndParent, IntPtr hWnd);
        [DllImport("user32.dll", EntryPoint="ReleaseCapture", ExactSpelling=true)]
        internal static extern bool ReleaseCapture();
        /// <summary>
        /// Overload for messages whose lParam is a plain value or handle.
        /// </summary>
        [DllImport("user32.dll", EntryPoint="SendMessageW", ExactSpelling=true, CharSet=CharSet.Unicode)]
        internal static extern IntPtr SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Overload for messages such as EM_SETCUEBANNER whose lParam points to text; the string is
        /// marshalled as a UTF-16 pointer that lasts only for the call.
        /// </summary>
        [DllImport("user32.dll", EntryPoint="SendMessageW", ExactSpelling=true, CharSet=CharSet.Unicode)]
        internal static extern IntPtr SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, string lParam);
        [DllImport("user32.dll", EntryPoint="SetParent", ExactSpelling=true)]
        internal static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        /// <summary>
        /// Takes POINT by value in screen coordinates and returns the handle of the window under
        /// that point.
        /// </summary>
        [DllImport("user32.dll", EntryPoint="WindowFromPoint", ExactSpelling=true)]
        internal static extern IntPtr WindowFromPoint(Win32.POINT point);
    }
}
