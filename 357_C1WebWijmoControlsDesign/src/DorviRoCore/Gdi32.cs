/*
 * P/Invoke declarations for the gdi32.dll calls that CaptureWindow uses to copy a window into an
 * offscreen bitmap. The returned DC and bitmap handles are unmanaged, so callers must release them
 * with DeleteDC and DeleteObject.
 */
using System;
using System.Runtime.InteropServices;

namespace C1.Web.Wijmo.Controls.Design.DorviRoCore
{
	public class Gdi32
	{
		[DllImport("gdi32.dll")]
		public static extern bool BitBlt(IntPtr hObject, int nXDest, int nYDest,
		   int nWidth, int nHeight, IntPtr hObjectSource,
		   int nXSrc, int nYSrc, int dwRop);

		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateCompatibleBitmap(IntPtr hDC, int nWidth,
		   int nHeight);

		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateCompatibleDC(IntPtr hDC);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteDC(IntPtr hDC);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr hObject);

		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);
	}
}
