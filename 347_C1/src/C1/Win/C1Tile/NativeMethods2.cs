/*
 * Declares raw Win32 entry points from gdi32, user32 and uxtheme for blitting through memory
 * device contexts, querying device capabilities, inspecting and messaging windows, and drawing
 * themed backgrounds. Nothing is wrapped, so callers own each handle they get here and release it
 * with the matching Delete or Close call. ExactSpelling binds each EntryPoint exactly as written,
 * without trying A or W suffixes.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace C1.Win.C1Tile
{
	/// <summary>
	/// Skips the per-call stack walk for unmanaged-code permission, so no security check happens
	/// when these methods are called.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal static class NativeMethods2
	{
		/// <summary>
		/// rop is a raster-operation code, and a failed call returns false rather than throwing.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "BitBlt", ExactSpelling = true)]
		internal static extern bool BitBlt(IntPtr hdcDest, int xDest, int yDest, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, int rop);

		/// <summary>
		/// The returned memory DC must be released with DeleteDC, and any objects selected into it
		/// should be restored before that.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC", ExactSpelling = true)]
		internal static extern IntPtr CreateCompatibleDC(IntPtr hdc);

		/// <summary>
		/// Gives an information context for GetDeviceCaps queries, which is released with DeleteDC.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "CreateICW", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern IntPtr CreateICW(string driver, IntPtr device, IntPtr output, IntPtr initData);

		[DllImport("gdi32.dll", EntryPoint = "DeleteDC", ExactSpelling = true)]
		internal static extern bool DeleteDC(IntPtr hdc);

		[DllImport("gdi32.dll", EntryPoint = "DeleteObject", ExactSpelling = true)]
		internal static extern bool DeleteObject(IntPtr hObject);

		[DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps", ExactSpelling = true)]
		internal static extern int GetDeviceCaps(IntPtr hdc, int index);

		/// <summary>
		/// Returns the previously selected object, which should be selected back before the DC or
		/// the new object is deleted.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "SelectObject", ExactSpelling = true)]
		internal static extern IntPtr SelectObject(IntPtr hdc, IntPtr hObject);

		/// <summary>
		/// prevPoint may be IntPtr.Zero when the old origin is not needed.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "SetBrushOrgEx", ExactSpelling = true)]
		internal static extern bool SetBrushOrgEx(IntPtr hdc, int x, int y, IntPtr prevPoint);

		[DllImport("gdi32.dll", EntryPoint = "SetStretchBltMode", ExactSpelling = true)]
		internal static extern int SetStretchBltMode(IntPtr hdc, int mode);

		[DllImport("gdi32.dll", EntryPoint = "StretchBlt", ExactSpelling = true)]
		internal static extern bool StretchBlt(IntPtr hdcDest, int xDest, int yDest, int widthDest, int heightDest, IntPtr hdcSrc, int xSrc, int ySrc, int widthSrc, int heightSrc, int rop);

		[DllImport("user32.dll", EntryPoint = "GetActiveWindow", ExactSpelling = true)]
		internal static extern IntPtr GetActiveWindow();

		[DllImport("user32.dll", EntryPoint = "GetCursorInfo", ExactSpelling = true)]
		internal static extern bool GetCursorInfo(ref NativeMethods.NativeMessageInfo info);

		[DllImport("user32.dll", EntryPoint = "GetWindow", ExactSpelling = true)]
		internal static extern IntPtr GetWindow(IntPtr hWnd, int command);

		[DllImport("user32.dll", EntryPoint = "GetWindowLongW", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern int GetWindowLongW(IntPtr hWnd, int index);

		[DllImport("user32.dll", EntryPoint = "LogicalToPhysicalPoint", ExactSpelling = true)]
		internal static extern bool LogicalToPhysicalPoint(IntPtr hWnd, ref NativeMethods.NativePoint point);

		[DllImport("user32.dll", EntryPoint = "SendMessageW", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern IntPtr SendMessageW(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", EntryPoint = "SetLayeredWindowAttributes", ExactSpelling = true)]
		internal static extern bool SetLayeredWindowAttributes(IntPtr hWnd, int colorKey, int alpha, int flags);

		[DllImport("uxtheme.dll", EntryPoint = "DrawThemeBackground", ExactSpelling = true)]
		internal static extern int DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int partId, int stateId, ref NativeMethods.NativeRect rect, IntPtr clipRect);

		[DllImport("uxtheme.dll", EntryPoint = "IsAppThemed", ExactSpelling = true)]
		internal static extern bool IsAppThemed();

		[DllImport("uxtheme.dll", EntryPoint = "IsThemeActive", ExactSpelling = true)]
		internal static extern bool IsThemeActive();

		/// <summary>
		/// Returns IntPtr.Zero when no theme data matches classList; a non-zero handle must be
		/// closed with CloseThemeData.
		/// </summary>
		[DllImport("uxtheme.dll", EntryPoint = "OpenThemeData", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern IntPtr OpenThemeData(IntPtr hWnd, string classList);

		[DllImport("uxtheme.dll", EntryPoint = "CloseThemeData", ExactSpelling = true)]
		internal static extern int CloseThemeData(IntPtr hTheme);
	}
}
