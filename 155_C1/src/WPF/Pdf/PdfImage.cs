/*
 * Turns a GDI+ image into one or two PDF image XObjects. Write picks a path: 1bpp bitmaps go
 * through the packed-bit path, bitmaps judged opaque are saved as JPEG, and anything else is
 * scaled to a quality-based pixel budget and written as compressed RGB. That last path writes a
 * grayscale soft-mask object first when partly transparent pixels exist. CompressImageData reads
 * pixels through the nested BitmapPixelReader, paints fully transparent pixels with a chroma key
 * and records the matching Mask range in _chromaMask. Equals compares that mask string and the raw
 * pixel bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace C1.WPF.Pdf
{
    internal class PdfImage : IDisposable
    {
        /// <summary>
        /// Stays 0 until Write runs, and the image collection lists only images with a non-zero ID.
        /// After a write with a soft mask it holds the second object's ID.
        /// </summary>
        internal int _objID = 0;
        internal string _chromaMask = null;
        internal Image _image;
        /// <summary>
        /// Fully transparent pixels are painted this color. Its channels (254) are not multiples of
        /// 5, so the rounding applied to visible pixels never produces it, e.g. 254 rounds to 255.
        /// </summary>
        internal static Color _chromaKey = Color.FromArgb(255, 254, 254, 254);

		#region --private

		/// <summary>
		/// Gives per-pixel access in two layouts, and _bpp selects the addressing used by GetPixel
		/// and GetRowIndex. Indexed 1 and 8 bpp data comes from the bitmap's saved BMP bytes, with
		/// rows bottom-up starting at _offset. Everything else is a 32bpp ARGB copy taken through
		/// LockBits, with rows top-down and _offset 0.
		/// </summary>
		private class BitmapPixelReader
		{
			private Bitmap _bmp = null;
			private byte[] _buff = null;
			private int _offset = 0;
			private int _bpr = 0;
			private int _bytesPerRowOut = 0;
			private int _bpp = 0;
			private int _height = 0;
			private Color[] _colors = null;

			public BitmapPixelReader(Bitmap bmp)
			{
				PixelFormat pxfmt = bmp.PixelFormat;
				switch (pxfmt)
				{
					// Format 1bpp or 8bpp supports an indexed pallet
					case PixelFormat.Format1bppIndexed:
					case PixelFormat.Format8bppIndexed:
						// If reading the indexed layout throws, the bitmap is converted to 32bpp
						// instead.
						try
						{
							GetBitmapInfoIndexed(bmp);
						}
						catch
						{
							GetBitmapInfo32bpp(bmp);
						}
						break;
					default:
						GetBitmapInfo32bpp(bmp);
						break;
				}
			}

			private void GetBitmapInfoIndexed(Bitmap bmp)
			{
				// Saving as BMP puts the palette and the padded pixel rows into one buffer. The
				// header fields are read in order only to validate the file and locate the pixels.
				MemoryStream ms = new MemoryStream();
				bmp.Save(ms, ImageFormat.Bmp);
				ms.Position = 0;
				BinaryReader br = new BinaryReader(ms);

				byte[] headBuf = br.ReadBytes(2);
				int fileSize = br.ReadInt32();
				int resevered = br.ReadInt32();
				int offset = br.ReadInt32();
				int hdrSize = br.ReadInt32();
				int width = br.ReadInt32();
				int height = br.ReadInt32();
				short nPlanes = br.ReadInt16();
				short bitCount = br.ReadInt16();
				int compressionMode = br.ReadInt32();
				br.ReadInt32();
				br.ReadInt32();
				br.ReadInt32();
				br.ReadInt32();
				br.ReadInt32();

				// Double check it is a bmp file
				if (headBuf[0] != 66 || headBuf[1] != 77 || nPlanes != 1 || compressionMode != 0 || fileSize != ms.Length || width != bmp.Width || height != bmp.Height)
					return;

				// Grab the colors so we can map the bits
				int palSize = (offset - 40 - 12) / 4;
				// A pixel offset of 1078 gives (1078 - 52) / 4 = 256 entries. Colors are stored as
				// B, G, R plus a skipped byte; alpha comes from the GDI+ palette entry with that
				// index, else 255.
				_colors = new Color[palSize];
				Color[] pal = bmp.Palette.Entries;
				for (int i = 0; i < palSize; i++)
				{
					byte b = br.ReadByte();
					byte g = br.ReadByte();
					byte r = br.ReadByte();
					br.ReadByte();
					byte a = i < pal.Length ? pal[i].A : (byte)255;
					_colors[i] = Color.FromArgb(a, r, g, b);
				}

				// Init the working variables
				_bmp = bmp;
				// GetBuffer returns the stream's own array without copying, so _offset indexes
				// straight into the saved file bytes.
				_buff = ms.GetBuffer();
				_offset = offset;
				_bpp = bitCount;
				// BMP rows are padded to 4 bytes: a 10-pixel row at 1bpp takes (10 + 31) / 32 * 4
				// = 4 bytes, while only 10 / 8 + 1 = 2 bytes are copied out.
				_bpr = (_bmp.Width * bitCount + 31) / 32 * 4;
				_height = _bmp.Height;

				switch (bitCount)
				{
					case 1:
						_bytesPerRowOut = _bmp.Width / 8;
						if (_bmp.Width % 8 != 0)
							_bytesPerRowOut += 1;
						// Runs only after _buff, _bpr and _height are set, because it rewrites
						// rows in place.
						CheckInvert();
						break;
					case 8:
						_bytesPerRowOut = _bmp.Width;
						break;
					case 32:
						_bytesPerRowOut = 4 * _bmp.Width;
						break;
				}
			}

			private void GetBitmapInfo32bpp(Bitmap bmp)
			{
				// Other formats are redrawn onto a new transparent ARGB bitmap, so the copied
				// bytes are always in B, G, R, A order.
				if (bmp.PixelFormat != PixelFormat.Format32bppArgb)
				{
					Bitmap nbmp = new Bitmap(bmp.Width, bmp.Height, PixelFormat.Format32bppArgb);
					using (Graphics g = Graphics.FromImage(nbmp))
					{
						g.FillRectangle(Brushes.Transparent, 0, 0, bmp.Width, bmp.Height);
						g.DrawImage(bmp, 0, 0, bmp.Width, bmp.Height);
					}
					bmp = nbmp;
				}
				_bmp = bmp;
				BitmapData data = null;
				try
				{
					Rectangle rc = new Rectangle(0, 0, bmp.Width, bmp.Height);
					data = bmp.LockBits(rc, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
					_buff = new byte[Math.Abs(data.Stride) * bmp.Height];
					Marshal.Copy(data.Scan0, _buff, 0, _buff.Length);
				}
				finally
				{
					if (bmp != null && data != null)
						bmp.UnlockBits(data);
				}

				_bpp = 32;
				// Row length equals the absolute stride.
				_bytesPerRowOut = _bpr = _buff.Length / _bmp.Height;
				_height = _bmp.Height;
			}

			public Color GetPixel(int x, int y)
			{
				switch (_bpp)
				{
					case 1:
						// The bitmap's top row is the last row in the BMP data, hence the flip.
						// Bit 7 is the leftmost pixel, e.g. x = 10 tests mask 0x80 >> 2 = 0x20 in
						// byte 1 of the row.
						y = _height - y - 1;
						int index = _offset + y * _bpr + x / 8;
						int mask = (0x80 >> (x % 8));
						if ((_buff[index] & mask) != 0)
							return _colors[1];
						return _colors[0];
					case 8:
						y = _height - y - 1;
						index = _offset + y * _bpr + x;
						return _colors[_buff[index]];
					case 32:
						index = _offset + y * _bpr + x * 4;
						return Color.FromArgb(_buff[index + 3], _buff[index + 2], _buff[index + 1], _buff[index]);
				}
				return Color.Transparent;
			}

			public byte[] GetBuffer()
			{
				return _buff;
			}

			public int BytesPerRow
			{
				get
				{
					return _bytesPerRowOut;
				}
			}

			public bool IsMonochrome
			{
				get
				{
					return _bmp.PixelFormat == PixelFormat.Format1bppIndexed;
				}
			}

			/// <summary>
			/// Gives the start of row y in _buff, flipped for BMP data, or -1 for a bit depth it
			/// does not handle.
			/// </summary>
			public int GetRowIndex(int y)
			{
				switch (_bpp)
				{
					case 1:
					case 8:
						y = _height - y - 1;
						return _offset + y * _bpr;
					case 32:
						return y * _bpr;
				}
				return -1;
			}

			/// <summary>
			/// When entry 0 has the higher ARGB value, e.g. white at index 0 and black at index 1,
			/// each output byte is inverted. Bit 0 then means the lower-valued entry, which 1-bit
			/// DeviceGray draws as black; padding bytes are left alone.
			/// </summary>
			private void CheckInvert()
			{
				if (_colors[0].ToArgb() > _colors[1].ToArgb())
				{
					byte[] buf = GetBuffer();
					for (int i = 0; i < _height; i++)
					{
						int index = GetRowIndex(i);
						for (int j = 0; j < BytesPerRow; j++)
							buf[index + j] = (byte)~buf[index + j];
					}
				}
			}
		}
		#endregion
		#region --public
		internal PdfImage(Image image)
        {
            _image = image;
        }
        internal PdfImage(byte[] data)
        {
            MemoryStream ms = new MemoryStream(data);
            // The stream stays open because GDI+ needs it for the image's lifetime.
            _image = Image.FromStream(ms);
        }

        public virtual void Dispose()
        {
            if (_image != null)
            {
                _image.Dispose();
                _image = null;
            }
        }
        #endregion
        #region --internal

        internal bool IsMask1
        {
            get
            {
                return (this is PdfImageDIB && ((PdfImageDIB)this).IsMask);
            }
        }

        internal int Width
        {
            get
            {
                return _image.Width;
            }
        }

        internal int Height
        {
            get
            {
                return _image.Height;
            }
        }

		/// <summary>
		/// Each path opens its object with BeginObj and closes it with EndObj, and each takes
		/// Length from doc.Security.GetStreamLength rather than from the array length.
		/// </summary>
		internal virtual void Write(TorveRexDocumentBase doc)
        {
            bool monochrome = false;
            _objID = doc.BeginObj("Image");
            byte[] imgData;
            byte[] maskData;

			Bitmap bmp = _image as Bitmap;

			// Monochrome images
			if (bmp != null && bmp.PixelFormat == PixelFormat.Format1bppIndexed)
			{
				// monochrome reports whether the reader used the packed 1bpp branch, and it
				// selects 1-bit DeviceGray or 8-bit DeviceRGB.
				imgData = CompressImageData(bmp, doc.Compression, out monochrome, out maskData);
				doc.BeginDict();
				doc.AddDictEntry("Type", "/XObject");
				doc.AddDictEntry("Subtype", "/Image");
				// The Filter is /FlateDecode here, added only when the document is compressed,
				// as in the other paths.
				if (doc.IsCompressed)
					doc.AddDictEntry("Filter", "/FlateDecode");
				doc.AddDictEntry("Length", doc.Security.GetStreamLength(imgData));
				doc.AddDictEntry("Width", _image.Width);
				doc.AddDictEntry("Height", _image.Height);
				doc.AddDictEntry("ColorSpace", monochrome ? "/DeviceGray" : "/DeviceRGB");
				doc.AddDictEntry("BitsPerComponent", monochrome ? 1 : 8);
				// CompressImageData has already reset _chromaMask; only its RGB branch sets it
				// again.
				doc.AddDictEntry("Mask", _chromaMask);
				doc.EndDict();
				doc.WriteStream(_objID, imgData);
				doc.EndObj();
				return;
			}

			// A null bitmap, i.e. a non-bitmap image, counts as transparent, so it skips JPEG and
			// is rasterized below.
			bool imageHasTransparency = ImageHasTransparency(doc, bmp);

			// Images that don't have any transparency
			if (bmp != null && !imageHasTransparency)
			{
				MemoryStream mem = new MemoryStream();
				// If no JPEG encoder exists or saving throws, control falls through to the
				// compressed RGB path.
				if (SaveImageToJpg(_image, mem, doc.ImageQuality))
				{
					imgData = mem.ToArray();
					doc.BeginDict();
					doc.AddDictEntry("Type", "/XObject");
					doc.AddDictEntry("Subtype", "/Image");
					doc.AddDictEntry("Filter", "/DCTDecode");
					doc.AddDictEntry("Length", doc.Security.GetStreamLength(imgData));
					doc.AddDictEntry("Width", _image.Width);
					doc.AddDictEntry("Height", _image.Height);
					doc.AddDictEntry("BitsPerComponent", 8);
					doc.AddDictEntry("ColorSpace", "/DeviceRGB");
					doc.EndDict();
					doc.WriteStream(_objID, imgData);
					doc.EndObj();
					return;
				}
			}

			// Scaling comes before compression, so the dictionaries below use bmp's size rather
			// than _image's.
			bmp = TranslateScaleImage(_image, doc.ImageQuality);
			imgData = CompressImageData(bmp, doc.Compression, out maskData);

			// Image masks
			if (maskData != null)
			{
				// The alpha bytes, one per pixel in row order, become an 8-bit DeviceGray image
				// written as its own object before the main image.
				maskData = TorveRexDocumentBase.CompressData(maskData, doc.Compression);
				doc.BeginDict();
				doc.AddDictEntry("Type", "/XObject");
				doc.AddDictEntry("Subtype", "/Image");
				if (doc.IsCompressed)
					doc.AddDictEntry("Filter", "/FlateDecode");
				doc.AddDictEntry("Length", doc.Security.GetStreamLength(maskData));
				doc.AddDictEntry("Width", bmp.Width);
				doc.AddDictEntry("Height", bmp.Height);
				doc.AddDictEntry("BitsPerComponent", 8);
				doc.AddDictEntry("ColorSpace", "/DeviceGray");
				doc.EndDict();
				doc.WriteStream(_objID, maskData);
				doc.EndObj();
				// The main image opens a new object, and _objID now refers to it.
				_objID = doc.BeginObj("MainImage");
			}

			// The rest of image formats

			doc.BeginDict();
			doc.AddDictEntry("Type", "/XObject");
			doc.AddDictEntry("Subtype", "/Image");
			if (doc.IsCompressed)
				doc.AddDictEntry("Filter", "/FlateDecode");
			doc.AddDictEntry("Length", doc.Security.GetStreamLength(imgData));
			doc.AddDictEntry("Width", bmp.Width);
			doc.AddDictEntry("Height", bmp.Height);
			doc.AddDictEntry("ColorSpace", monochrome ? "/DeviceGray" : "/DeviceRGB");
			doc.AddDictEntry("BitsPerComponent", monochrome ? 1 : 8);
			if (maskData != null)
				doc.AddDictEntry("SMask", doc.FmtReference(_objID - 1));
			// An image with both fully and partly transparent pixels carries both the chroma Mask
			// and the SMask.
			if (!string.IsNullOrEmpty(_chromaMask))
				doc.AddDictEntry("Mask", _chromaMask);
			doc.EndDict();

			doc.WriteStream(_objID, imgData);
			doc.EndObj();
        }
        #endregion

        #region object model
        public override int GetHashCode()
		{
			int hash = base.GetHashCode();
			if (_image != null)
				hash += _image.GetHashCode();
			return hash;
		}

		public override bool Equals(object value)
		{
			if (value is PdfImage)
			{
				PdfImage pimg = (PdfImage)value;
				// _chromaMask is filled only once CompressImageData has run, so two images that
				// have not been written yet compare on pixels alone.
				if (( _chromaMask == pimg._chromaMask)
					&& BitmapEquals(pimg, this))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Non-bitmap images are rasterized at Low quality, capping them near 490000 pixels, before
		/// comparison.
		/// </summary>
		private static bool BitmapEquals(PdfImage img1, PdfImage img2)
		{
			if ((object)img1 == (object)img2) return true;

			Bitmap bmp1 = img1._image as Bitmap;
			Bitmap bmp2 = img2._image as Bitmap;
			if (bmp1 != null && bmp2 != null)
				return BitmapEquals(bmp1, bmp2);

			if (img1._image != null && img2._image != null)
			{
				bmp1 = TranslateScaleImage(img1._image, ImageQualityEnum.Low);
				bmp2 = TranslateScaleImage(img2._image, ImageQualityEnum.Low);
				if (bmp1 != null && bmp2 != null)
					return BitmapEquals(bmp1, bmp2);
			}

			return false;
		}

		private static bool BitmapEquals(Bitmap bmp1, Bitmap bmp2)
		{
			if ((object)bmp1 == (object)bmp2) return true;

			// Sizes are checked first, so the one rectangle below is valid for both bitmaps.
			if (bmp1.Size != bmp2.Size) return false;

			BitmapData data1 = null;
			BitmapData data2 = null;
			try
			{
				Rectangle rect = new Rectangle(0, 0, bmp1.Width, bmp1.Height);
				// Each bitmap is locked in its own pixel format, so the comparison is on raw
				// stored bytes rather than decoded colors.
				data1 = bmp1.LockBits(rect, ImageLockMode.ReadOnly, bmp1.PixelFormat);
				data2 = bmp2.LockBits(rect, ImageLockMode.ReadOnly, bmp2.PixelFormat);
				byte[] buff1 = new byte[Math.Abs(data1.Stride) * bmp1.Height];
				byte[] buff2 = new byte[Math.Abs(data2.Stride) * bmp2.Height];
				if (buff1.Length != buff2.Length) return false;
				Marshal.Copy(data1.Scan0, buff1, 0, buff1.Length);
				Marshal.Copy(data2.Scan0, buff2, 0, buff2.Length);
				for (int i = 0; i < buff1.Length; i++)
				{
					if (buff1[i] != buff2[i]) return false;
				}
			}
			finally
			{
				if (data1 != null) bmp1.UnlockBits(data1);
				if (data2 != null) bmp2.UnlockBits(data2);
			}

			return true;
		}
        #endregion
        #region virtual



        public virtual Size GetPixelSize()
        {
            return _image.Size;
        }

        #endregion

        #region static

        protected static bool SaveImageToJpg(Image img, Stream stream, ImageQualityEnum quality)
        {
            ImageCodecInfo ii = null;
			// Find join Jpg encoder info.
            foreach (ImageCodecInfo aii in ImageCodecInfo.GetImageEncoders())
            {
                if (aii.MimeType == "image/jpeg")
                {
                    ii = aii;
                    break;
                }
            }
            // Save to jpg if can.
            if (ii != null)
            {
                // Quality values not listed below keep 75.
                long qual = 75; // System default.
                switch (quality)
                {
                    case ImageQualityEnum.Low:
                        qual = 25;
                        break;
                    case ImageQualityEnum.Medium:
                        qual = 50;
                        break;
                    case ImageQualityEnum.Default:
                        qual = 75;
                        break;
                    case ImageQualityEnum.High:
                        qual = 100;
                        break;
                }
                // Set encoder parameters.
                EncoderParameters parms = new EncoderParameters();
                parms.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, qual);
				try
                {
                    // Save to memory stream as jpg image.
                    img.Save(stream, ii, parms);
                    return true;
                }
                catch { } // just fall through in case of errors...
            }
            return false;
        }

        /// <summary>
        /// Limits width*height to a per-quality pixel budget, e.g. 4000x2000 at Default: each side is
        /// scaled by sqrt(0.5), giving 2828x1414, which is half the pixels.
        /// </summary>
        protected static Bitmap TranslateScaleImage(Image image, ImageQualityEnum quality)
        {
            int maxRowColMultiply = 4000000;
            switch (quality)
            {
                case ImageQualityEnum.Low:
                    maxRowColMultiply = 490000;
                    break;
                case ImageQualityEnum.Medium:
                    maxRowColMultiply = 1000000;
                    break;
                case ImageQualityEnum.Default:
                    maxRowColMultiply = 4000000;
                    break;
                case ImageQualityEnum.High:
                    maxRowColMultiply = 9000000;
                    break;
            }
            double scale = 1;
            Size imageSize = image.Size;
            if (imageSize.Width > 0 && imageSize.Height > 0 && maxRowColMultiply > 0)
            {
                // For example, 1000x1000 at Low gives sqrt(490000 / 1000000) = 0.7 and so 700x700.
                // An image within its budget gets a scale of at least 1 and keeps its size.
                scale = Math.Sqrt((double)maxRowColMultiply / (imageSize.Width * imageSize.Height));
                if (scale < 1)
                {
                    imageSize.Width = (int)(imageSize.Width * scale);
                    imageSize.Height = (int)(imageSize.Height * scale);
                }
            }

			Bitmap bmp = image as Bitmap;
			// A new bitmap is made only when scaling or when the input is not a Bitmap; otherwise
			// the caller gets the original instance back.
			if (bmp == null || scale < 1)
				bmp = new Bitmap(image, imageSize);

			return bmp;
        }

        static private bool ImageHasTransparency(TorveRexDocumentBase doc, Bitmap bmp)
        {
            if (bmp == null)
                return true;

            // With this setting, every non-null bitmap goes to the JPEG path.
            if (doc.SaveAllImagesAsJpeg)
                return false;

			bool ret = Image.IsAlphaPixelFormat(bmp.PixelFormat);
			// TIFFs with an alpha-capable format are treated as opaque.
			if (ret && bmp.RawFormat.Equals(ImageFormat.Tiff))
				ret = false;

			// An indexed image counts as transparent if any palette entry has alpha below 255.
			if (!ret && bmp != null && bmp.Palette != null)
			{
				Color[] pal = bmp.Palette.Entries;
				for (int i = 0; i < pal.Length; i++)
				{
					if (pal[i].A < 255)
					{
						ret = true;
						break;
					}
				}
			}

            return ret;
        }

        protected byte[] CompressImageData(Bitmap bmp, CompressionEnum compress, out byte[] maskData)
        {
			bool monochrome;
			return CompressImageData(bmp, compress, out monochrome, out maskData);
        }

		protected byte[] CompressImageData(Bitmap bmp, CompressionEnum compress, out bool monochrome, out byte[] maskData)
		{
			int cx = bmp.Width;
			int cy = bmp.Height;

			using (MemoryStream mem = new MemoryStream(3 * cy * cx))
			{
				using (BinaryWriter bw = new BinaryWriter(mem))
				{

					// Clears the output state first, since _chromaMask is an instance field that
					// Write reads afterwards.
					_chromaMask = null;
					monochrome = false;
					List<byte> alphas = new List<byte>();
					maskData = null;
					int maskCnt = 0;
					bool hasChromeKey = false;

					BitmapPixelReader reader = new BitmapPixelReader(bmp);

					// Monochrome images can be written directly from the buffer
					if (reader.IsMonochrome)
					{
						// Packed rows are copied as they are, BytesPerRow bytes each, which drops
						// the BMP padding; no alpha or chroma data is produced.
						byte[] buf = reader.GetBuffer();
						int bytesPerRow = reader.BytesPerRow;
						for (int y = 0; y < cy; y++)
							bw.Write(buf, reader.GetRowIndex(y), bytesPerRow);
						monochrome = true;
					}
					else
					{
						// 3 channel images
						for (int y = 0; y < cy; y++)
						{
							for (int x = 0; x < cx; x++)
							{
								Color c = reader.GetPixel(x, y);
								// Every pixel's alpha is recorded, including 0 and 255, so the
								// mask stays one byte per pixel.
								alphas.Add(c.A);
								if (c.A == 0)
								{
									c = _chromaKey;
									hasChromeKey = true;
								}
								else
								{
									// Only alpha 1 to 237 counts toward the soft mask; alpha 0 is
									// covered by the chroma key.
									if (c.A < 238)
										maskCnt++;
									// Pad colors out to avoid generating tons of images with different
									// but basically identical colors, and do it in a way that will compress 
									// a little better...
									int r = ((c.R + 2) / 5) * 5;
									int g = ((c.G + 2) / 5) * 5;
									int b = ((c.B + 2) / 5) * 5;
									// Each channel snaps to the nearest multiple of 5, e.g. 12
									// becomes 10, 13 becomes 15, and both 254 and 255 become 255.
									c = Color.FromArgb(c.A, r, g, b);
								}
								bw.Write(c.R);
								bw.Write(c.G);
								bw.Write(c.B);
							}
						}
						// With the 254 key this yields [254 254 254 254 254 254], a color-key
						// range that matches only the key color.
						if (hasChromeKey)
							_chromaMask = string.Format("[{0} {0} {1} {1} {2} {2}]",
									_chromaKey.R, _chromaKey.G, _chromaKey.B);
					}
					bw.Flush();

					// Only create and alpha mask if there are semi-transparent pixels
					if (maskCnt > 0)
						maskData = alphas.ToArray();

					// Only the pixel bytes are compressed here; maskData is returned raw and Write
					// compresses it.
					return TorveRexDocumentBase.CompressData(mem.ToArray(), compress);
				}
			}
		}
        #endregion
    }
}
