using System;
using C1.Util.Localization;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace C1.Win.TalleRen
{
	
	/// <summary>
	///   Renders a report as a TIFF file.
	/// </summary>
	public class TiffFilter : ExportFilter
	{
		private TalleRen _report;
		private bool _fromFile;
		/// <summary>
		/// Defaults: 300 dpi, black and white.
		/// </summary>
		private float _resolution = 300;
		private bool _monochrome = true;
		private Stream _strm;

		/// <summary>
		///   Initializes a new instance of the <see cref="C1.Win.TalleRen.TiffFilter"/> 
        ///   class and specifies the file where to save the report.
		/// </summary>
		/// <param name="fileName">Name of the file in which to save the report.</param>
		public TiffFilter(string fileName)
		{
			// The filter opens this stream and closes it in EndReport; a caller-supplied stream is
			// left open.
			_strm = new FileStream(fileName, FileMode.Create);
			_fromFile = true;
		}

		/// <summary>
		///   Initializes a new instance of the <see cref="C1.Win.TalleRen.TiffFilter"/> 
        ///   class and specifies the stream where to save the report.
		/// </summary>
		/// <param name="stream">Stream to write report.</param>
		public TiffFilter(Stream stream)
		{
			_strm = stream;
			_fromFile = false;
		}

		/// <summary>
		///   Gets or sets the filter resolution, in DPI.
		/// </summary>
		/// <remarks>
		///   This number also controls the size of the document once loaded in other programs
		///   that support the TIFF image format. For example, Microsoft Word initially sets
		///   the size of a TIFF image to the resolution of the TIFF image (in pixels) divided
		///   by the resolution (in dots per inch).
		/// </remarks>
		[C1Description("TiffFilter.Resolution")]
		public float Resolution
		{
			get { return _resolution; }
			set { _resolution = value; }
		}

		/// <summary>
		///   Gets or sets a value indicating whether the images are saved
		///   using black and white (1 bpp) images, or in full color (32 bpp).
		/// </summary>
		[C1Description("TiffFilter.Monochrome")]
		public bool Monochrome
		{
			get { return _monochrome; }
			set { _monochrome = value; }
		}

		/// <summary>
		///   Called when output should begin. Implementers should save
		///   the report for subsequent <see cref="ExportFilter.RenderField(
		///    Field, System.Drawing.Rectangle, string, System.Drawing.Image)"/> calls,
		///   but postpone actual output until <see cref="ExportFilter.EndReport"/>
		///   method is called.
		/// </summary>
		/// <param name="report">The report to save.</param>
		override public void StartReport(TalleRen report) 
		{ 
			base._started = true;
			_report = report;
		}

		/// <summary>
		///   Called when report generation ends.
		/// </summary>
		override public void EndReport()
		{
			if (_strm == null) return;

			// get page images
			ArrayList pages = _report.PageImages;
			// No pages means no file content; the stream is left open and unchanged.
			if (pages.Count == 0) return;

			// get image
			Image img = null;

			// get codec
			ImageCodecInfo codec = null;
			foreach (ImageCodecInfo ici in ImageCodecInfo.GetImageEncoders())
			{
				if (ici.FormatID.Equals(ImageFormat.Tiff.Guid))
				{
					codec = ici;
					break;
				}
			}
			// Encoder lookup is by format GUID, since GDI+ exposes no TIFF encoder directly.
			if (codec == null)
				throw new Exception("Can't find TIFF codec filter.");

			// get resolution
			float res = _resolution;

			// calculate image size
			Image page = (Image)pages[0];
			Rectangle rcPage = Rectangle.Empty;
			// Every page uses the first page's size; a 850 px page at 100 dpi rendered at 300 dpi
			// gives 2550 px.
			rcPage.Width = (int)((float)page.Width / page.HorizontalResolution * res);
			rcPage.Height = (int)((float)page.Height / page.VerticalResolution * res);

			// get compression scheme
			long comprScheme = _monochrome ? 4 : 2; // CCITT4 : LZW

			// build list of images to dispose
			ArrayList disposeImgs = new ArrayList();

			// create page bitmap
			using (Bitmap bmp = new Bitmap(
				     rcPage.Width, 
				     rcPage.Height, 
				     _monochrome ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb))
			{
				// set page image dpi
				bmp.SetResolution(res, res);

				// render report pages to output file
				for (int p = 0; p < pages.Count; p++)
				{
					// draw next page
					page = (Image)pages[p];
					// One bitmap is reused, so it is cleared to white before each page is drawn.
					using (Graphics g = Graphics.FromImage(bmp))
					{
						g.FillRectangle(Brushes.White, rcPage);
						g.DrawImage(page, rcPage);
					}

					// convert to b/w
					Bitmap b = _monochrome ? ConvertTo1bpp(bmp) : bmp;

					// flush real bitmap to output
					if (p == 0)
					{
						// The first frame opens the multi-frame file; later frames are added to
						// this same image.
						img = b;
						using (EncoderParameters ep = new EncoderParameters(2))
						{
							ep.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.MultiFrame);
							ep.Param[1] = new EncoderParameter(Encoder.Compression, comprScheme);
							img.Save(_strm, codec, ep);
						}
					}
					else
					{
						using (EncoderParameters ep = new EncoderParameters(2))
						{
							ep.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
							ep.Param[1] = new EncoderParameter(Encoder.Compression, comprScheme);
							// The base image for SaveAdd must remain undisposed until the final
							// flush below.
							img.SaveAdd(b, ep);
						}
					}

					// dispose images
					if (Object.ReferenceEquals(b, bmp) == false)
						disposeImgs.Add(b);
				}

				// flush output file and close streams
				using (EncoderParameters eps = new EncoderParameters(1))
				{
					// The Flush save flag ends the multi-frame sequence; without it the TIFF is
					// incomplete.
					eps.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.Flush);
					img.SaveAdd(eps);
				}
				if (_fromFile) _strm.Close();

				// dispose created images
				foreach (Image i in disposeImgs)
					i.Dispose();

				// done
				_strm = null;
			}
		}

		/// <summary>
		/// Thresholds each pixel to black or white; returns a new bitmap the caller must dispose.
		/// </summary>
		private static Bitmap ConvertTo1bpp(Bitmap bmp1)
		{
			// treat indexed images
			Bitmap bmp = bmp1;

			// convert to 32 bpp
			if (bmp.PixelFormat != PixelFormat.Format32bppArgb)
			{
				// Non-32bpp input is redrawn into a temporary ARGB copy so the byte loop can
				// assume 4 bytes per pixel.
				bmp = new Bitmap(bmp.Width, bmp.Height, PixelFormat.Format32bppArgb);
				bmp.SetResolution(bmp1.HorizontalResolution, bmp1.VerticalResolution);
				using (Graphics g = Graphics.FromImage(bmp))
					g.DrawImageUnscaled(bmp1, 0, 0);
			}

			// get width and height
			int poWid = bmp.Width;
			int poHgt = bmp.Height;

			// access pixels from original bmp
			BitmapData bmpd = bmp.LockBits(new Rectangle(0, 0, poWid, poHgt), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			// Stride can exceed width*4, so each row starts from y*Stride, not from the previous
			// row's end.
			int size = bmpd.Stride * bmpd.Height;
			byte[] p32 = new byte[size];
			Marshal.Copy(bmpd.Scan0, p32, 0, size);
			bmp.UnlockBits(bmpd);

			// create output bitmap
			Bitmap bmp1bpp = new Bitmap(poWid, poHgt, PixelFormat.Format1bppIndexed);
			bmp1bpp.SetResolution(bmp1.HorizontalResolution, bmp1.VerticalResolution);

			// access 1bpp pixels
			BitmapData bmpnd = bmp1bpp.LockBits(new Rectangle(0, 0, bmp1bpp.Width, bmp1bpp.Height),
				ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);
			size = bmpnd.Stride * bmpnd.Height;
			byte[] p4 = new byte[size];

			// convert data
			int p32Index = 0;
			int p4Index = 0;
			int grayScale = 0;
			byte data = 0;
			byte mask = 0x80;
			// Sum of B, G and R, from 0 to 765; above 500 counts as white (for example 200+200+200
			// = 600).
			int thresh = 500;

			// calculate pixel increment for 32bppARGB format
			for (int y = 0; y < poHgt; y++)
			{
				// Rows restart at their stride offset, so padding bytes in either bitmap are
				// skipped.
				p32Index = y * bmpd.Stride;
				p4Index = y * bmpnd.Stride;
				data = 0;
				mask = 0x80;
				for (int x = 0; x < poWid; x++)
				{
					// check if pixel is black or white.
					// we convert colored to black and white if the combined intensity
					// of the three colors is greater than a threshold.
					grayScale = (int)(p32[p32Index+0])
						      + (int)(p32[p32Index+1])
						      + (int)(p32[p32Index+2]);
					
					if (grayScale > thresh)
						data |= mask;

					// did data fit into current output byte?
					if (mask == 1)
					{
						// Eight pixels fill a byte, most significant bit first, matching 1bpp
						// layout.
						p4[p4Index] = data;
						p4Index++;
						data = 0;
						mask = 0x80;
					}
					else mask >>= 1;

					// move to next pixel
					p32Index += 4;
				}

				// pad last bits from line
				if (mask != 0x80)
					p4[p4Index] = data;
			}

			// copy converted data to output bitmap
			Marshal.Copy(p4, 0, bmpnd.Scan0, size);
			bmp1bpp.UnlockBits(bmpnd);

			// avoid memory problems by disposing temp bitmap
			if (Object.ReferenceEquals(bmp, bmp1) == false)
				bmp.Dispose();

			// done
			return bmp1bpp;
		}
		
    }
}
