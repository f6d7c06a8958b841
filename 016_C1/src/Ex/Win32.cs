// The Win32 calls and metafile helpers that the print document's file utility (C1PrintDocument/FileUtil.cs) makes a
// page's metafile with: C1.Win32.NativeMethods (the screen's device context and its resolution), GraphicsUtil
// (a printer's information context) and C1MetafileInfo (the page size and resolution written into the metafile as a
// comment; 019_C1 holds a later version under C1.FenleVel). No part declares them under the names FileUtil uses:
// written from that caller. On Mono the user32/gdi32 entry points are missing, so a page metafile is made on Windows.
using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;

namespace C1.Win32
{
	internal static class NativeMethods
	{
		public const int LOGPIXELSX = 88;
		public const int LOGPIXELSY = 90;

		public static void EnsureUnmanagedCodePermission()
		{
			new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Demand();
		}

		[DllImport("user32.dll")]
		public static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteDC(IntPtr hdc);

		[DllImport("gdi32.dll")]
		public static extern int GetDeviceCaps(IntPtr hdc, int index);

		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr CreateIC(string driver, string device, string output, IntPtr initData);
	}
}

namespace C1.C1PrintDocument.Util
{
	internal static class GraphicsUtil
	{
		/// <summary>
		/// An information context of the named printer, or IntPtr.Zero when it can't be made.
		/// </summary>
		public static IntPtr CreatePrinterIC(string printerName)
		{
			return C1.Win32.NativeMethods.CreateIC("WINSPOOL", printerName, null, IntPtr.Zero);
		}
	}

	/// <summary>
	/// A page's size (in millimetres) and the resolution it was drawn at, kept in its metafile.
	/// </summary>
	public class C1MetafileInfo
	{
		private readonly float widthMm;
		private readonly float heightMm;
		private readonly float dpiX;
		private readonly float dpiY;

		public C1MetafileInfo(float widthMm, float heightMm, float dpiX, float dpiY)
		{
			this.widthMm = widthMm;
			this.heightMm = heightMm;
			this.dpiX = dpiX;
			this.dpiY = dpiY;
		}

		public void WriteToMetafile(Graphics graphics)
		{
			string tag = string.Format(CultureInfo.InvariantCulture,
				"<C1MetafileInfo w=\"{0}\" h=\"{1}\" dpiX=\"{2}\" dpiY=\"{3}\"/>", widthMm, heightMm, dpiX, dpiY);
			graphics.AddMetafileComment(Encoding.UTF8.GetBytes(tag));
		}
	}
}
