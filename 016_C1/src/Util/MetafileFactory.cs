/*
 * Creates GDI+ metafiles whose frame is sized in pixels of a reference device that is chosen
 * lazily. The first read of DeviceContext or Dpi runs EnsureHic, which picks an information
 * context for a suitable installed printer or else the display, and caches its handle and
 * resolution. CreateOnStream converts the requested frame size from its unit into pixels at that
 * resolution and builds the metafile on the cached handle. Dispose deletes the handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;

namespace C1.Util
{
	internal class MetafileFactory : IDisposable
	{
		#region platform invoke defs

		[DllImport("gdi32.dll")]
		static extern IntPtr CreateIC(string lpszDriver, string lpszDevice,
			IntPtr pszPort, IntPtr pdm);

		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		static extern IntPtr DeleteDC(IntPtr hdc);
		
		[DllImport("gdi32.dll", CharSet=CharSet.Auto)]
		static extern int GetDeviceCaps(IntPtr hdc,	int nIndex);
		const int
			LOGPIXELSX = 88,
			LOGPIXELSY = 90,
			HORZSIZE = 4,
			VERTSIZE = 6,
			HORZRES = 8,
			VERTRES = 10,
			RASTERCAPS = 38,
			RC_BITBLT = 1;

		#endregion platform invoke defs

		/// <summary>
		/// Zero means no context has been chosen yet or it was disposed, so the next DeviceContext
		/// or Dpi read creates a new one.
		/// </summary>
		private IntPtr _hic;
		private PointF _res;
		private bool _tryPrinter;

		internal MetafileFactory(bool tryPrinter)
		{
			_tryPrinter = tryPrinter;
		}
		
		internal MetafileFactory()
			: this(true)
		{;}
		
		public void Dispose()
		{
			if (_hic != IntPtr.Zero)
			{
				DeleteDC(_hic);
				_hic = IntPtr.Zero;
			}
		}

		internal IntPtr DeviceContext
		{
			get {EnsureHic(); return _hic;}
		}

		internal PointF Dpi
		{
			get {EnsureHic(); return _res;}
		}

		public Metafile CreateDefault(SizeF frameSize)
		{
			return CreateOnStream(null, frameSize, MetafileFrameUnit.Point, EmfType.EmfOnly);
		}
		public Metafile CreateWithFrame(SizeF frameSize, MetafileFrameUnit units, EmfType type)
		{
			return CreateOnStream(null, frameSize, units, type);
		}
		public Metafile CreateOnStream(Stream stream, SizeF frameSize,
			MetafileFrameUnit units, EmfType type)
		{
			// compute metafile frame size:
			RectangleF frameRect = new RectangleF(PointF.Empty, frameSize);
			switch (units)
			{
				case MetafileFrameUnit.Inch:
					frameRect.Width *= Dpi.X;
					frameRect.Height *= Dpi.Y;
					break;
				// A point is 1/72 inch, so 72 points at 600 dpi give 72 * 600 / 72 = 600 pixels.
				case MetafileFrameUnit.Point:
					frameRect.Width *= Dpi.X/72f;
					frameRect.Height *= Dpi.Y/72f;
					break;
				case MetafileFrameUnit.Document:
					frameRect.Width *= Dpi.X/300f;
					frameRect.Height *= Dpi.Y/300f;
					break;
				case MetafileFrameUnit.Millimeter:
					frameRect.Width *= Dpi.X/25.4f;
					frameRect.Height *= Dpi.Y/25.4f;
					break;
				case MetafileFrameUnit.GdiCompatible:
					// GdiCompatible units are hundredths of a millimetre, 2540 per inch, so 2540
					// units at 96 dpi give 96 pixels.
					frameRect.Width *= Dpi.X/2540f;
					frameRect.Height *= Dpi.Y/2540f;
					break;
				// Pixel sizes, and any unit not listed, pass through unchanged.
				case MetafileFrameUnit.Pixel:
					break;
			}
			// return new metafile:
			return (stream == null) ?
				new Metafile(DeviceContext, frameRect, MetafileFrameUnit.Pixel, type) :
				new Metafile(stream, DeviceContext, frameRect, MetafileFrameUnit.Pixel, type);
		}

		private void EnsureHic()
		{
			if (_hic == IntPtr.Zero)
			{
				if (_tryPrinter)
				{
					// Any failure while enumerating or probing printers is swallowed so the
					// display is used instead.
					try
					{
						if (System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count > 0)
						{
							SelectPrintHic();
						}
					}
					catch
					{}
				}
				// Also reached when printers exist but none qualified.
				if (_hic == IntPtr.Zero)
				{
					SelectDisplayHic();
				}
			}
		}

		private void SelectDisplayHic()
		{
			_hic = CreateIC("DISPLAY", null, IntPtr.Zero, IntPtr.Zero);
			_res.X = (float)GetDeviceCaps(_hic, LOGPIXELSX);
			_res.Y = (float)GetDeviceCaps(_hic, LOGPIXELSY);
		}

		
		// for this to work, the printer driver must support BitBlt. This ensures
		// that metafiles can take advantage of printer-optimized bitmaps. if the
		// raster ops aren't supported, we'd be better off using the display driver.
		//
		private void SelectPrintHic()
		{
			// for each installed printer:
			System.Drawing.Printing.PrinterSettings ps =
				new PrinterSettings();
			foreach (string pName in PrinterSettings.InstalledPrinters)
			{
				ps.PrinterName = pName;
				if (!ps.IsValid)
					continue;
				// must be reasonable quality:
				System.Drawing.Printing.PrinterResolution pr;
				pr = ps.DefaultPageSettings.PrinterResolution;
				// Only square resolutions of at least 300 dpi pass; for example, 600x300 or
				// 200x200 is skipped.
				if (pr.X != pr.Y || pr.X < 300)
					continue;
				// get an IC:
				IntPtr hic = CreateIC("WINSPOOL", pName, IntPtr.Zero, IntPtr.Zero);
				// get info:
				PointF resolution = new PointF(
					(float)GetDeviceCaps(hic, LOGPIXELSX),
					(float)GetDeviceCaps(hic, LOGPIXELSY));
				int cap = GetDeviceCaps(hic, RASTERCAPS);
				// The context is rejected without BitBlt support or when the device's reported
				// resolution differs from the default page settings. It is deleted here so it does
				// not leak.
				if ((cap & RC_BITBLT) == 0 ||
					resolution.X != pr.X || resolution.Y != pr.Y)
				{
					// the printer doesn't meet our requirements - go to next one.
					DeleteDC(hic);
					continue;
				}
				// all OK - use this printer.
				_res = resolution;
				// The first acceptable printer in enumeration order wins.
				_hic = hic;
				return;
			}
		}
	}
}
