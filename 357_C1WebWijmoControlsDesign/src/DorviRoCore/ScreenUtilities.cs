/*
 * Captures a window's current pixels into a managed Image through GDI. CaptureWindow reads the
 * whole window rectangle from the window DC and copies it into a compatible memory bitmap. It then
 * converts that bitmap to an Image. CaptureScreen applies this to the desktop, and DrawToImage, an
 * extension method, applies it to a control's handle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Web.Wijmo.Controls.Design.DorviRoCore
{
	public static class ScreenUtilities
	{
		public static Image CaptureScreen()
		{
			return CaptureWindow(User32.GetDesktopWindow());
		}

		public const int SRCCOPY = 0x00CC0020; /* dest = source*/
		/// <summary>
		/// refer to: http://support.microsoft.com/kb/635463
		/// </summary>
		/// <param name="handle">handle of the window whose image is to be captured.</param>
		/// <returns></returns>
		public static Image CaptureWindow(IntPtr handle)
		{
			IntPtr hdcSrc = User32.GetWindowDC(handle);
			RECT windowRect = new RECT();
			User32.GetWindowRect(handle, ref windowRect);
			// For example, a window rectangle with left 10 and right 610 gives a width of 600.
			int width = windowRect.right - windowRect.left;
			int height = windowRect.bottom - windowRect.top;
			IntPtr hdcDest = Gdi32.CreateCompatibleDC(hdcSrc);
			IntPtr hBitmap = Gdi32.CreateCompatibleBitmap(hdcSrc, width, height);
			IntPtr hOld = Gdi32.SelectObject(hdcDest, hBitmap);
			Gdi32.BitBlt(hdcDest, 0, 0, width, height, hdcSrc, 0, 0, SRCCOPY);
			// The previous bitmap is selected back into the memory DC before that DC is deleted.
			Gdi32.SelectObject(hdcDest, hOld);
			Gdi32.DeleteDC(hdcDest);
			User32.ReleaseDC(handle, hdcSrc);
			// FromHbitmap makes a GDI+ copy, which is why the GDI bitmap can be deleted right
			// after.
			Image img = Image.FromHbitmap(hBitmap);
			Gdi32.DeleteObject(hBitmap);
			return img;

		}

		public static Image DrawToImage(this Control control)
		{
			return ScreenUtilities.CaptureWindow(control.Handle);
		}
	}
}
