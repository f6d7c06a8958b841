/*
 * Exports a report as a multi-page TIFF image. At EndReport each page of the report's print
 * document is drawn as a metafile onto one reused bitmap, sized from the first page at the target
 * resolution. In monochrome mode that bitmap is thresholded into a 1-bit image. The first page
 * starts a multi-frame save into the stream, each later page is appended as a frame, and a final
 * flush completes the file. The stream is closed only when this filter opened it.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using C1.FenleVel;

namespace C1.TalleRen
{
    /// <summary>
    /// Represents an object based on the ExportFilter abstract class for 
    /// exporting reports to TIFF format.
    /// </summary>
	public class TiffFilter : ExportFilter
	{
        TalleRen _ownerReport;
        /// <summary>
        /// True only when the constructor opened the file itself; EndReport then closes the stream,
        /// while a caller-supplied stream is left open.
        /// </summary>
        private bool _ownsStream;
		private Stream _stream;
		/// <summary>
		/// Output pixels per inch; every page bitmap is rendered at this density.
		/// </summary>
		private float _targetDpi = 300;
		/// <summary>
		/// True selects 1-bit frames with CCITT4 compression; false selects 24-bit color frames
		/// with LZW compression.
		/// </summary>
		private bool _monoChrome = true;
		
        /// <summary>
		/// Creates a new instance of the TiffFilter class.
		/// </summary>
		/// <param name="fileName">Name of the file to export to.</param>
		public TiffFilter(string fileName)
		{
			_stream = new FileStream(fileName, FileMode.Create);
            _ownsStream = true;
		}
		
        /// <summary>
		/// Creates a new instance of the TiffFilter class.
		/// </summary>
		/// <param name="stream">Stream to export to.</param>
		public TiffFilter(Stream stream)
		{
			_stream = stream;
			_ownsStream = false;
		}

		/// <summary>
		/// Gets or sets the export resolution in pixels per inch.
		/// </summary>
		public float Resolution 
		{
			get { return _targetDpi; }
			set { _targetDpi = value; }
		}

		/// <summary>
		/// Gets or sets the pixel format of the TIFF image (monochrome or 24-bit color).
		/// </summary>
		public bool Monochrome
		{
			get { return _monoChrome; }
			set { _monoChrome = value; }
		}

        /// <summary>
        /// Called at the start of a report.
        /// </summary>
        /// <param name="report">The report being rendered.</param>
        public override void StartReport(TalleRen report)
        {
            _disposed = true;
            _ownerReport = report;
        }

        /// <summary>
        /// Called at the end of a report.
        /// </summary>
        public override void EndReport()
        {
            // A null stream means the report was already exported, so a second EndReport call does
            // nothing.
            if (_stream == null)
                return;

            // A report with no pages writes nothing to the stream.
            if (_ownerReport.GetPageCount() == 0)
                return;
            Image img = null;
            ImageCodecInfo Info = null;
            // The TIFF encoder is found among the installed GDI+ encoders by its format GUID; if
            // it is missing, an exception is thrown.
            foreach (ImageCodecInfo ICI in ImageCodecInfo.GetImageEncoders())
            {
                if (ICI.FormatID.Equals(ImageFormat.Tiff.Guid))
                {
                    Info = ICI;
                    break;
                }
            }
            if (Info == null)
                throw new Exception("Can't find TIFF codec filter.");

            var doc = _ownerReport.BeldaTorInternal;
            float dpi = _targetDpi;

            // get picture dimensions
            Rectangle renderRect = Rectangle.Empty;
            // Metafile size divided by its own DPI gives inches, and multiplying by the target DPI
            // gives pixels. Example: 2550 pixels at 300 DPI is 8.5 inches, or 1700 pixels at 200
            // DPI. Pages of any other size are stretched into this rectangle.
            using (Image pageMetafile = GetPageMetafile(doc, 0))
            {
                renderRect.Width = (int)(pageMetafile.Width / pageMetafile.HorizontalResolution * dpi);
                renderRect.Height = (int)(pageMetafile.Height / pageMetafile.VerticalResolution * dpi);
            }

            // create encoding parameters
            long compressionType = _monoChrome 
                ? (long)EncoderValue.CompressionCCITT4 
                : (long)EncoderValue.CompressionLZW;

            // loop through the pages
            ArrayList imgToDispose = new ArrayList();
            // In monochrome mode the bitmap is 32bpp ARGB, the format ConvertToMonochrome reads
            // without making an extra copy.
            using (var bmp = new Bitmap(renderRect.Width, renderRect.Height, _monoChrome ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb))
            {
                bmp.SetResolution(dpi, dpi);
                for (int i = 0; i < doc.Pages.Count; i++)
                {
                    using (var metafile = GetPageMetafile(doc, i))
                    {
                        using (var g = Graphics.FromImage(bmp))
                        {
                            // The page is filled with white first, because the same bitmap is
                            // reused for every page.
                            g.FillRectangle(Brushes.White, renderRect);
                            g.DrawImage(metafile, renderRect);
                        }
                        Bitmap pageImage;
                        if (_monoChrome)
                        {
                            pageImage = ConvertToMonochrome(bmp);
                        }
                        else
                        {
                            pageImage = bmp;
                        }
                        // The first page image is kept in img and saved with MultiFrame, which
                        // starts the multi-frame file on the stream. Later pages are appended to
                        // img with FrameDimensionPage through SaveAdd.
                        if (i == 0)
                        {
                            img = pageImage;
                            using (EncoderParameters ep = new EncoderParameters(2))
                            {
                                ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)EncoderValue.MultiFrame);
                                ep.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, compressionType);
                                img.Save(_stream, Info, ep);
                            }
                        }
                        else
                        {
                            using (var ep = new EncoderParameters(2))
                            {
                                ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
                                ep.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, compressionType);
                                img.SaveAdd(pageImage, ep);
                            }
                        }
                        // Monochrome page images stay alive until after the flush, because img,
                        // the first of them, is still being written to.
                        if (pageImage != bmp)
                        {
                            imgToDispose.Add(pageImage);
                        }
                    }
                }
                // The Flush call completes the multi-frame file; it must come after the last page
                // and before the stream is closed.
                using (var ep = new EncoderParameters(1))
                {
                    ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)EncoderValue.Flush);
                    img.SaveAdd(ep);
                }
                if (_ownsStream)
                    _stream.Close();

                foreach (object o in imgToDispose)
                {
                    ((Image)o).Dispose();
                }
            }
            // Clearing the stream makes later EndReport calls return early.
            _stream = null;
        }

        static Metafile GetPageMetafile(C1PrintDocument doc, int pageIndex)
        {
            // Renders one page of the print document into a metafile using the document's creation
            // graphics and EMF type.
            return doc.Pages[pageIndex].AsMetafile(doc.CreationGraphics, doc.EmfType, true, true);
        }

		/// <summary>
		/// Converts a bitmap to 1 bit per pixel by thresholding: a pixel becomes set (white) when
		/// its blue, green and red bytes sum to more than 500, and black otherwise; alpha is
		/// ignored. A bitmap in any other format is first redrawn into a temporary 32bpp ARGB copy,
		/// which is disposed at the end.
		/// </summary>
		static Bitmap ConvertToMonochrome(Bitmap original)
		{
			// required PixelFormat: Format32bppArgb
			Bitmap source = original;
			if (source.PixelFormat != PixelFormat.Format32bppArgb)
			{
				source = new Bitmap(original.Width, original.Height, PixelFormat.Format32bppArgb);
				source.SetResolution(original.HorizontalResolution, original.VerticalResolution);
				using(var g = Graphics.FromImage(source))
				{
					g.DrawImageUnscaled(original, 0, 0);
				}
			}
			var iadd = 4; // number of bytes int Format32bppArgb
			var data = source.LockBits(new Rectangle(0, 0, source.Width, source.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			
			// Stride can include row padding, so rows are addressed as y * Stride rather than y *
			// width * 4.
			var size = data.Stride * data.Height;
			var pixel = new byte[size];
			Marshal.Copy(data.Scan0, pixel, 0, size);
			source.UnlockBits(data);

			// y ordering of bits in a byte in 1bpp image is reversed 
			//  https://msdn.microsoft.com/library/system.drawing.imaging.pixelformat(v=vs.110).aspx
			//  https://msdn.microsoft.com/library/system.drawing.imaging.pixelformat.format1bppindexed(v=vs.110).aspx

			var monochrome = new Bitmap(source.Width, source.Height, PixelFormat.Format1bppIndexed);
			monochrome.SetResolution(original.HorizontalResolution, original.VerticalResolution);
			var data2 = monochrome.LockBits(new Rectangle(0, 0, monochrome.Width, monochrome.Height), ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);
			var size2 = data2.Stride * data2.Height;
			var pixel2 = new byte[size2];

			int cp1 = 0, cp2 = 0;
			// Pixels are packed most significant bit first: mask starts at 0x80 for the leftmost
			// pixel of each byte and shifts right.
			byte bits = 0, mask = 0x80;
			int height = source.Height, width = source.Width;
			const int threshold = 500;

			for (int y = 0; y < height; y++)
			{
				cp1 = y * data.Stride;
				cp2 = y * data2.Stride;
				bits = 0;
				mask = 0x80;
				for (int x = 0; x < width; x++)
				{
					//# must do gray conversion
					if (pixel[cp1] + pixel[cp1 + 1] + pixel[cp1 + 2] > threshold)
						bits += (byte)mask;
					// After eight pixels the byte is stored and packing restarts at the next byte.
					if (mask == 1)
					{
						pixel2[cp2] = bits;
						cp2++;
						bits = 0;
						mask = 0x80;
					}
					else
						mask >>= 1;
					cp1 += iadd;
				}
				// A row whose width is not a multiple of eight stores its partial last byte with
				// the unused low bits left at zero. Example: width 10 writes one full byte and one
				// byte holding two pixels in its top bits.
				if (mask != 0x80)
					pixel2[cp2] = bits;
			}
			Marshal.Copy(pixel2, 0, data2.Scan0, size2);
			monochrome.UnlockBits(data2);

			if (ReferenceEquals(source, original) == false)
				source.Dispose();

			return monochrome;
		}
	}
}
