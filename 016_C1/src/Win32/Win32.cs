// The Win32 calls and metafile helpers that the print document's file utility (C1PrintDocument/FileUtil.cs) makes a
// page's metafile with and the metafile exporters write it with: C1.Win32.NativeMethods (the screen's device context
// and its resolution, a metafile's bits), GraphicsUtil (a printer's information context, the default printer, an
// image's size, EMF+ to EMF) and C1MetafileInfo (the page size and resolution written into the metafile as a
// comment; 019_C1 holds a later version under C1.FenleVel). No part declares them under the names FileUtil uses:
// written from that caller; the gdi32 calls and LOGFONT of the hyperlink writer (HyperlinksHelper.cs: link and anchor
// comments written into a page's metafile, a link's text drawn in a GDI font) and its metafile info written through a
// device context, written from it. On Mono the user32/gdi32 entry points are missing, so a page metafile is made on
// Windows.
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

		// what the hyperlink writer (C1PrintDocument/HyperlinksHelper.cs) calls: a comment record written into the
		// metafile that a device context records, the device context's text and background state re-applied after
		// it, and a link's text drawn and measured through GDI in a font of its own
		[DllImport("gdi32.dll")]
		public static extern bool GdiComment(IntPtr hdc, uint size, IntPtr data);

		[DllImport("gdi32.dll")]
		public static extern int GetTextColor(IntPtr hdc);

		[DllImport("gdi32.dll")]
		public static extern int SetTextColor(IntPtr hdc, int color);

		[DllImport("gdi32.dll")]
		public static extern int GetBkColor(IntPtr hdc);

		[DllImport("gdi32.dll")]
		public static extern int SetBkColor(IntPtr hdc, int color);

		[DllImport("gdi32.dll")]
		public static extern int GetBkMode(IntPtr hdc);

		[DllImport("gdi32.dll")]
		public static extern int SetBkMode(IntPtr hdc, int mode);

		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr obj);

		[DllImport("gdi32.dll")]
		public static extern IntPtr GetCurrentObject(IntPtr hdc, uint objectType);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr obj);

		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr CreateFontIndirect([In, MarshalAs(UnmanagedType.LPStruct)] LOGFONT logFont);

		// the clipping rectangle (left, top, right, bottom) and the character advances may be null
		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		public static extern bool ExtTextOut(IntPtr hdc, int x, int y, uint options, int[] rect, string text, int count, int[] dx);

		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		public static extern bool GetTextExtentPoint32(IntPtr hdc, string text, int count, ref Size size);

		public static int RoundToInt(double value)
		{
			return (int)Math.Round(value, MidpointRounding.AwayFromZero);
		}
	}
}

namespace C1.Win32
{
	/// <summary>
	/// A GDI font's description (Win32 LOGFONT), filled by Font.ToLogFont and handed to CreateFontIndirect.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	internal class LOGFONT
	{
		public int lfHeight;
		public int lfWidth;
		public int lfEscapement;
		public int lfOrientation;
		public int lfWeight;
		public byte lfItalic;
		public byte lfUnderline;
		public byte lfStrikeOut;
		public byte lfCharSet;
		public byte lfOutPrecision;
		public byte lfClipPrecision;
		public byte lfQuality;
		public byte lfPitchAndFamily;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string lfFaceName;
	}
}

namespace C1.C1PrintDocument.Util
{
	internal static class GraphicsUtil
	{
		/// <summary>
		/// The image saved in the format into a new stream (as PNG when the format has no encoder, as an image drawn
		/// in memory has not); the preview's saved page streams (BackStorage.cs) call it.
		/// </summary>
		public static System.IO.MemoryStream SaveImageToStream(Image image, ImageFormat format)
		{
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			bool encoder = false;
			foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
				if (codec.FormatID == format.Guid)
					encoder = true;
			image.Save(stream, encoder ? format : ImageFormat.Png);
			stream.Position = 0;
			return stream;
		}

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
			graphics.AddMetafileComment(Encoding.UTF8.GetBytes(Tag));
		}

		/// <summary>
		/// Writes the info as a GDI comment into the metafile that the device context records (HyperlinksHelper's
		/// WriteMetafileInfo); on Windows only.
		/// </summary>
		public void WriteToMetafile(IntPtr hdc)
		{
			byte[] buf = Encoding.UTF8.GetBytes(Tag);
			GCHandle pin = GCHandle.Alloc(buf, GCHandleType.Pinned);
			try
			{
				C1.Win32.NativeMethods.GdiComment(hdc, (uint)buf.Length, pin.AddrOfPinnedObject());
			}
			finally
			{
				pin.Free();
			}
		}

		// the comment's text
		private string Tag
		{
			get
			{
				return string.Format(CultureInfo.InvariantCulture,
					"<C1MetafileInfo w=\"{0}\" h=\"{1}\" dpiX=\"{2}\" dpiY=\"{3}\"/>", widthMm, heightMm, dpiX, dpiY);
			}
		}
	}
}
