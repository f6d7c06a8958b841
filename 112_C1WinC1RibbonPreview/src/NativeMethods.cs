// Written from its callers (util.cs): the assembly's Win32 entry points, which stood in no part. The display's
// information context and its capabilities are the GDI stand-in's screen DC (stubs/Gdi32), as in the shared
// framework and 248's Win32: Windows' gdi32 is not on Mono.
using System;
using System.Runtime.InteropServices;

namespace C1.Win.C1RibbonPreview
{
	internal static class NativeMethods
	{
		[DllImport("user32.dll")]
		internal static extern IntPtr WindowFromPoint(Win32.POINT point);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetParent(IntPtr hWnd);

		internal static IntPtr CreateIC(string lpszDriver, IntPtr lpszDevice, IntPtr lpszOutput, IntPtr lpInitData)
		{
			return Gdi32.CreateDC(lpszDriver, lpszDevice == IntPtr.Zero ? null : Marshal.PtrToStringAuto(lpszDevice));
		}

		internal static int GetDeviceCaps(IntPtr hdc, int nIndex)
		{
			return Gdi32.GetDeviceCaps(hdc, nIndex);
		}

		internal static bool DeleteDC(IntPtr hdc)
		{
			return Gdi32.DeleteDC(hdc);
		}
	}
}
