// The Win32 calls and metafile helpers that the print document's file utility (C1PrintDocument/FileUtil.cs) makes a
// page's metafile with and the metafile exporters write it with: C1.Win32.NativeMethods (the screen's device context
// and its resolution, a metafile's bits), GraphicsUtil (a printer's information context, the default printer, an
// image's size, EMF+ to EMF) and C1MetafileInfo (the page size and resolution written into the metafile as a
// comment; 019_C1 holds a later version under C1.FenleVel). No part declares them under the names FileUtil uses:
// written from that caller. On Mono the user32/gdi32 entry points are missing, so a page metafile is made on Windows.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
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

		[DllImport("gdi32.dll")]
		public static extern uint GetEnhMetaFileBits(IntPtr hemf, uint size, byte[] bits);

		[DllImport("user32.dll")]
		public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

		public static int RoundToInt(double value)
		{
			return (int)Math.Round(value, MidpointRounding.AwayFromZero);
		}
	}
}

namespace C1.C1PrintDocument.Util
{
	internal static class GraphicsUtil
	{
		private static float screenDpiX, screenDpiY;

		/// <summary>
		/// The screen's horizontal resolution (dots per inch).
		/// </summary>
		public static float ScreenDpiX
		{
			get { EnsureScreenDpi(); return screenDpiX; }
		}

		/// <summary>
		/// The screen's vertical resolution (dots per inch).
		/// </summary>
		public static float ScreenDpiY
		{
			get { EnsureScreenDpi(); return screenDpiY; }
		}

		private static void EnsureScreenDpi()
		{
			if (screenDpiX > 0)
				return;
			using (Bitmap b = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(b))
			{
				screenDpiX = g.DpiX;
				screenDpiY = g.DpiY;
			}
		}

		/// <summary>
		/// The default printer to draw against, or null when there is none.
		/// </summary>
		public static string FindOptimalPrinter()
		{
			PrinterSettings ps = new PrinterSettings();
			return ps.IsValid ? ps.PrinterName : null;
		}

		public static SizeF CalcImageSizeInPoints(Image image)
		{
			return new SizeF(image.Width * 72f / image.HorizontalResolution, image.Height * 72f / image.VerticalResolution);
		}

		/// <summary>
		/// The metafile drawn again into a plain EMF (without its EMF+ records).
		/// </summary>
		public static Metafile ConvertToEmf(Metafile metafile)
		{
			using (Bitmap reference = new Bitmap(1, 1))
			using (Graphics rg = Graphics.FromImage(reference))
			{
				IntPtr dc = rg.GetHdc();
				Metafile emf;
				try
				{
					emf = new Metafile(dc, EmfType.EmfOnly);
				}
				finally
				{
					rg.ReleaseHdc(dc);
				}
				using (Graphics g = Graphics.FromImage(emf))
					g.DrawImage(metafile, new Rectangle(Point.Empty, metafile.Size));
				return emf;
			}
		}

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

		/// <summary>The page's width in points.</summary>
		public float WidthPoints { get { return widthMm / 25.4f * 72f; } }
		/// <summary>The page's height in points.</summary>
		public float HeightPoints { get { return heightMm / 25.4f * 72f; } }

		/// <summary>
		/// The info of a comment's tag, or null when it is not one.
		/// </summary>
		public static C1MetafileInfo FromTag(string tag)
		{
			float[] v = new float[4];
			string[] names = { "w", "h", "dpiX", "dpiY" };
			for (int i = 0; i < 4; i++)
			{
				System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(tag, "\\b" + names[i] + "=\"([^\"]*)\"");
				if (!m.Success || !float.TryParse(m.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]))
					return null;
			}
			return new C1MetafileInfo(v[0], v[1], v[2], v[3]);
		}

		public void WriteToMetafile(Graphics graphics)
		{
			string tag = string.Format(CultureInfo.InvariantCulture,
				"<C1MetafileInfo w=\"{0}\" h=\"{1}\" dpiX=\"{2}\" dpiY=\"{3}\"/>", widthMm, heightMm, dpiX, dpiY);
			graphics.AddMetafileComment(Encoding.UTF8.GetBytes(tag));
		}
	}
}
