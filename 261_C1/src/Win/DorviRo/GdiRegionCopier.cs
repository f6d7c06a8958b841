/*
 * Takes a bitmap snapshot of the chart, selects it into a memory device context compatible with
 * the chart's screen surface, and then blits the rectangles of a requested region from that
 * snapshot onto another Graphics. The constructor sets up the context and its Graphics, which
 * CopyRegion relies on. Dispose releases the Graphics, bitmap handle, context, matrix and
 * snapshot, after which CopyRegion cannot be used.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// The class caches the image of the related chart and copies
	/// regions of it onto a target surface.
	/// </summary>
	internal class GdiRegionCopier : IDisposable
	{
		/// <summary>
		/// The GDI raster operation that copies source pixels straight onto the destination.
		/// </summary>
		private const int SRCCOPY = 0x00CC0020;

		private Bitmap _Image;
		private Graphics _Graphics;
		private Matrix _Matrix;

		[DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC", ExactSpelling = true, SetLastError = true)]
		public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

		[DllImport("gdi32.dll", EntryPoint = "DeleteDC", ExactSpelling = true, SetLastError = true)]
		public static extern bool DeleteDC(IntPtr hdc);

		[DllImport("gdi32.dll", EntryPoint = "SelectObject", ExactSpelling = true)]
		public static extern IntPtr SelectObject(IntPtr hdc,
												   IntPtr hgdiobj);

		[DllImport("gdi32.dll", EntryPoint = "DeleteObject", ExactSpelling = true, SetLastError = true)]
		public static extern bool DeleteObject(IntPtr hdc);

		[DllImport("gdi32.dll", EntryPoint = "CreateCompatibleBitmap", ExactSpelling = true, SetLastError = true)]
		public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc,
															 int nWidth,
															 int nHeight);

		[DllImport("GDI32.dll", EntryPoint = "BitBlt")]
		public static extern bool BitBlt(IntPtr hObjectDest,
											int nXDest, int nYDest,
											int nWidth, int nHeight,
											IntPtr hObjectSrc,
											int nXSrc, int nYSrc,
											int dwRop);

		IntPtr hDC = IntPtr.Zero;
		IntPtr hOld = IntPtr.Zero;

		public GdiRegionCopier(DorviRo chart)
		{
			_Image = (Bitmap)chart.GetImage(ImageFormat.Bmp);

			using (Graphics g = chart.CreateGraphics())
			{
				IntPtr hdc = g.GetHdc();
				hDC = GdiRegionCopier.CreateCompatibleDC(hdc);

				// GetHbitmap creates a separate GDI bitmap from the snapshot; Dispose deletes this
				// handle with DeleteObject.
				hOld = _Image.GetHbitmap();
				GdiRegionCopier.SelectObject(hDC, hOld);

				_Graphics = Graphics.FromHdc(hDC);
				// The screen hdc is only needed to create the compatible context, so it is
				// released before the using block disposes g.
				g.ReleaseHdc(hdc);
			}

			_Matrix = new Matrix();
		}

		public void CopyRegion(Graphics g,
							Region redraw)
		{
			// With the identity matrix the region is split into non-overlapping rectangles in its
			// own coordinates.
			RectangleF[] rects = redraw.GetRegionScans(_Matrix);

			if (rects == null || rects.Length == 0)
				return;

			IntPtr handle1 = g.GetHdc();
			IntPtr handle2 = this.GetGraphics().GetHdc();

			for (int i = 0; i < rects.Length; i++)
			{
				// Each value is rounded on its own, so (10.4, 5.6, 20.2, 3.7) becomes (10, 6, 20,
				// 4).
				Rectangle rect = Rectangle.Round(rects[i]);
			
				// The source and destination offsets are the same, so the target surface must
				// share the chart's origin.
				GdiRegionCopier.BitBlt(handle1,
										rect.X, rect.Y,
										rect.Width, rect.Height,
										handle2,
										rect.X, rect.Y,
										SRCCOPY);
			}

			// Both hdcs are held for the whole loop and released only afterwards, since neither
			// Graphics can draw while its hdc is held.
			g.ReleaseHdc(handle1);
			this.GetGraphics().ReleaseHdc(handle2);
		}

		public void Dispose()
		{
			if (_Graphics != null)
			{
				_Graphics.Dispose();
				_Graphics = null;
			}

			if (hDC != IntPtr.Zero)
			{
				if (hOld != IntPtr.Zero)
				{
					GdiRegionCopier.DeleteObject(hOld);
					hOld = IntPtr.Zero;
				}

				GdiRegionCopier.DeleteDC(hDC);
				hDC = IntPtr.Zero;
			}

			if (_Matrix != null)
			{
				_Matrix.Dispose();
				_Matrix = null;
			}

			if (_Image != null)
			{
				_Image.Dispose();
				_Image = null;
			}
		}

		public Graphics GetGraphics()
		{
			return _Graphics;
		}
	}
}
