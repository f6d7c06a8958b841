// The user32 and gdi32 calls of the colour forms, written from their callers (092's ColorPickerForm.cs reads
// NativeMethods; 244's ColorForm.cs and ColorPicker.cs read C1.Util.Win.Win32, which the framework, 266, keeps
// internal to its own assembly).
using System;
using System.Runtime.InteropServices;

namespace C1.Win.RenvaLin
{
	internal static class NativeMethods
	{
		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		internal static extern IntPtr CreateDC(string driver, IntPtr device, IntPtr output, IntPtr initData);

		[DllImport("gdi32.dll")]
		internal static extern int GetDeviceCaps(IntPtr hdc, int index);

		[DllImport("gdi32.dll")]
		internal static extern bool DeleteDC(IntPtr hdc);
	}
}

namespace C1.Util.Win
{
	internal static class Win32
	{
		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		internal static extern IntPtr CreateIC(string driver, IntPtr device, IntPtr output, IntPtr initData);

		[DllImport("gdi32.dll")]
		internal static extern int GetDeviceCaps(IntPtr hdc, int index);

		[DllImport("gdi32.dll")]
		internal static extern bool DeleteDC(IntPtr hdc);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
	}
}
