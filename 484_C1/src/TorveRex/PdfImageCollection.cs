using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using EncoderParameter = System.Drawing.Imaging.EncoderParameter;
using EncoderParameters = System.Drawing.Imaging.EncoderParameters;

namespace C1.TorveRex
{
	/// <summary>
	/// Image resources; a list index gives the /In name, and only images that have an object id are
	/// listed.
	/// </summary>
	internal class PdfImageCollection : List<PdfImage>
	{
		private TorveRexDocumentBase _doc;

		public PdfImageCollection(TorveRexDocumentBase doc)
		{
			_doc = doc;
		}

		public void Write()
		{
			foreach (PdfImage img in this)
			{
				if (img._objID != 0)
				{
					_doc.Write(" /I{0} {1} 0 R", IndexOf(img), img._objID);
				}
			}
		}

		/// <summary>
		/// Disposes every image before emptying the list.
		/// </summary>
		public new void Clear()
		{
			foreach (PdfImage img in this)
			{
				img.Dispose();
			}
			base.Clear();
		}
	}

	internal class PdfImage : IDisposable
	{
		internal int _objID = 0;
		internal string _chromaMask = null;
		internal Image _image = null;

		internal PdfImage(Image image)
		{
			_image = image;
		}

		internal PdfImage(byte[] data)
		{
			var ms = new MemoryStream(data);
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

		internal bool IsDibMask
		{
			get
			{
				PdfImageDIB dib = this as PdfImageDIB;
				return dib != null && dib.IsMask;
			}
		}

		internal int Width
		{
			get { return _image.Width; }
		}

		internal int Height
		{
			get { return _image.Height; }
		}

		/// <summary>
		/// Writes one image XObject dictionary and stream under the current _objID; mask adds the
		/// chroma key range, which may be null.
		/// </summary>
		private void Write(TorveRexDocumentBase doc, byte[] imageData, string decode, int width, int height, string colorSpace, int bit, bool mask = false, string sMask = null)
		{
			doc.BeginDict();
			doc.AddDictEntry("Type", "/XObject");
			doc.AddDictEntry("Subtype", "/Image");
			if (!String.IsNullOrEmpty(decode))
			{
				doc.AddDictEntry("Filter", decode);
			}
			doc.AddDictEntry("Length", doc.Security.GetStreamLength(imageData));
			doc.AddDictEntry("Width", width);
			doc.AddDictEntry("Height", height);
			doc.AddDictEntry("ColorSpace", colorSpace);
			doc.AddDictEntry("BitsPerComponent", bit);
			if (!String.IsNullOrEmpty(sMask))
			{
				doc.AddDictEntry("SMask", sMask);
			}
			if (mask)
			{
				doc.AddDictEntry("Mask", _chromaMask);
			}

			doc.EndDict();
			doc.WriteStream(_objID, imageData);
			doc.EndObj();
		}

		internal virtual void Write(TorveRexDocumentBase doc)
		{
			bool monochrome = false;

			_objID = doc.BeginObj("Image");

			// if image is formatted as jpeg, keep it so.
			Image img = _image;
			// Source JPEG data is re-saved as JPEG and passed through DCTDecode without
			// conversion.
			if (img.RawFormat.Equals(ImageFormat.Jpeg))
			{
				using (var ms = new MemoryStream())
				{
					img.Save(ms, ImageFormat.Jpeg);
					Write(doc, ms.ToArray(), "/DCTDecode", img.Width, img.Height, "/DeviceRGB", 8);
				}
				return;
			}

			// if we have direct mask - compress using FlateDecode.
			var bmp = img as Bitmap;
			if (bmp != null && bmp.PixelFormat == PixelFormat.Format1bppIndexed)
			{
				byte[] data2, sMaskData;
				data2 = CompressImageData(bmp, doc.Compression, out monochrome, out sMaskData);
				// With a soft mask, that mask object would be the one just before this image's
				// object id.
				Write(doc, data2, doc.IsCompressed ? "/FlateDecode" : null, img.Width, img.Height, monochrome ? "/DeviceGray" : "/DeviceRGB", monochrome ? 1 : 8, true, sMaskData != null ? doc.FmtReference(_objID - 1) : null);
				return;
			}

			// if we don't have transparent pixels - save using jpeg.
			if (!ImageHasTransparency(doc, bmp) && bmp.PixelFormat != (PixelFormat)0x0000200F) // TFS 74957
			{
				using (var ms = new MemoryStream())
				{
					if (SaveImageToJpg(img, ms, doc.ImageQuality))
					{
						Write(doc, ms.ToArray(), "/DCTDecode", img.Width, img.Height, "/DeviceRGB", 8);
						return;
					}
				}
			}

			// ** Formats other than DIB

			// 1/ create image with fitting dimensions
			// 2/ lock process image data
			// 3/ compress and save all data
			bmp = TranslateScaleImage(img, doc.ImageQuality);
			byte[] data, mask2;
			data = CompressImageData(bmp, doc.Compression, out mask2);
			string decode = doc.IsCompressed ? "/FlateDecode" : string.Empty;

			// 4/ merge scaled Image with alpha mask
			int Width = bmp.Width;
			int Height = bmp.Height;
			// The alpha mask is written first under the object id already begun; the colour image
			// then takes a new object, so the mask is _objID - 1.
			if (mask2 != null)
			{
				mask2 = TorveRexDocumentBase.CompressData(mask2, doc.Compression);
				Write(doc, mask2, decode, Width, Height, "/DeviceGray", 8);
				_objID = doc.BeginObj("MainImage");
			}
			Write(doc, data, decode, Width, Height, monochrome ? "/DeviceGray" : "/DeviceRGB", monochrome ? 1 : 8, true, mask2 != null ? doc.FmtReference(_objID - 1) : null);
		}

		public override int GetHashCode()
		{
			int hash = base.GetHashCode();
			if (_image != null)
			{
				hash += _image.GetHashCode();
			}
			return hash;
		}

		public override bool Equals(object value)
		{
			var img = value as PdfImage;
			// Equality compares pixel bytes, so identical pictures from different Image objects
			// match; the hash does not follow this.
			if (img != null && _chromaMask == img._chromaMask && BitmapEquals(img, this))
			{
				return true;
			}
			return false;
		}

		private static bool BitmapEquals(PdfImage img1, PdfImage img2)
		{
			if (img1 == img2)
			{
				return true;
			}
			// compare DIB
			Bitmap bmp1 = img1._image as Bitmap, bmp2 = img2._image as Bitmap;
			if (bmp1 != null && bmp2 != null)
			{
				return BitmapEquals(bmp1, bmp2);
			}
			// compare non DIB
			if (img1._image != null && img2._image != null) // TFS 76878 (2)
			{
				// Non-bitmap images are rendered at low quality so both sides compare at the same
				// reduced size.
				bmp1 = TranslateScaleImage(img1._image, ImageQualityEnum.Low);
				bmp2 = TranslateScaleImage(img2._image, ImageQualityEnum.Low);
			}
			if (bmp1 != null && bmp2 != null)
			{
				return BitmapEquals(bmp1, bmp2);
			}
			return false;
		}

		private static bool BitmapEquals(Bitmap bmp1, Bitmap bmp2)
		{
			if (bmp1 == bmp2)
			{
				return true;
			}
			if (bmp1.Size != bmp2.Size)
			{
				return false;
			}
			BitmapData d1 = null, d2 = null;
			try
			{
				Rectangle rc = new Rectangle(0, 0, bmp1.Width, bmp1.Height);
				d1 = bmp1.LockBits(rc, ImageLockMode.ReadOnly, bmp1.PixelFormat);
				d2 = bmp2.LockBits(rc, ImageLockMode.ReadOnly, bmp2.PixelFormat);
				// Byte-wise compare includes row padding and needs the same stride; differing
				// pixel formats give unequal lengths.
				byte[] rg1 = new byte[Math.Abs(d1.Stride) * bmp1.Height];
				byte[] rg2 = new byte[Math.Abs(d2.Stride) * bmp2.Height];
				if (rg1.Length != rg2.Length)
				{
					return false;
				}
				Marshal.Copy(d1.Scan0, rg1, 0, rg1.Length);
				Marshal.Copy(d2.Scan0, rg2, 0, rg2.Length);
				for (var i = 0; i < rg1.Length; i++)
				{
					if (rg1[i] != rg2[i])
					{
						return false;
					}
				}
			}
			finally
			{
				if (d1 != null)
				{
					bmp1.UnlockBits(d1);
				}
				if (d2 != null)
				{
					bmp2.UnlockBits(d2);
				}
			}
			return true;
		}

		public virtual Size GetPixelSize()
		{
			return _image.Size;
		}

		protected static bool SaveImageToJpg(Image img, Stream stream, ImageQualityEnum quality)
		{
			// Find the correct image codec
			ImageCodecInfo jpegCodecInfo = null;
			foreach (var item in ImageCodecInfo.GetImageEncoders())
			{
				if (item.MimeType == "image/jpeg")
				{
					jpegCodecInfo = item;
					break;
				}
			}
			if (jpegCodecInfo != null)
			{
				// Quality levels map to JPEG quality 25, 50, 75 or 100; any other value keeps 75.
				long quality2 = 75;
				switch (quality)
				{
					case ImageQualityEnum.Low:
						quality2 = 25;
						break;
					case ImageQualityEnum.Medium:
						quality2 = 50;
						break;
					case ImageQualityEnum.Default:
						quality2 = 75;
						break;
					case ImageQualityEnum.High:
						quality2 = 100;
						break;
				}
				var jpegParms = new EncoderParameters();
				jpegParms.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality2);
				try
				{
					img.Save(stream, jpegCodecInfo, jpegParms);
					return true;
				}
				catch { }
			}
			return false;
		}

		protected static Bitmap TranslateScaleImage(Image image, ImageQualityEnum quality)
		{
			//creates an image that fits quality and dpi

			int Dpi = 4000000;

			switch (quality)
			{
				case ImageQualityEnum.Low:
					Dpi = 490000; //700x700
					break;
				case ImageQualityEnum.Medium:
					Dpi = 1000000; //1000x1000
					break;
				case ImageQualityEnum.Default:
					Dpi = 4000000; // 2000x2000
					break;
				case ImageQualityEnum.High:
					Dpi = 9000000; // 3000x3000
					break;
			}

			double ratio = 1;
			Size dpiSize = image.Size;
			if (dpiSize.Width > 0 && dpiSize.Height > 0 && Dpi > 0)
			{
				// The square root of the area ratio scales each side, so the area shrinks by the
				// area ratio; e.g. 2000×2000 at Low gives ratio 0.35 and 700×700.
				ratio = Math.Sqrt(((double)Dpi) / (dpiSize.Width * dpiSize.Height));
				if (ratio < 1)
				{
					dpiSize.Width = (int)(dpiSize.Width * ratio);
					dpiSize.Height = (int)(dpiSize.Height * ratio);
				}
			}
			Bitmap img = image as Bitmap;
			if (img == null || ratio < 1)
			{
				// Non-bitmaps and shrunk images are redrawn into a new Bitmap; otherwise the same
				// instance comes back.
				img = new Bitmap(image, dpiSize);
			}
			return img;
		}

		/// <summary>
		/// Fully transparent pixels take this colour, which is then masked out by colour key.
		/// </summary>
		internal static Color _chromaKey = Color.FromArgb(255, 254, 254, 254);

		/// <summary>
		/// Gives uniform pixel and row access to 1, 8 or 32 bpp data read from a BMP copy or a
		/// locked 32bpp copy.
		/// </summary>
		class BitmapPixelReader
		{
			Bitmap _bmp;
			int _offset;
			int _bpr;
			int _bytesPerRowOut;
			int _bpp;
			int _height;
			byte[] _buff;
			Color[] _colors;

			public BitmapPixelReader(Bitmap bmp)
			{
				PixelFormat pf = bmp.PixelFormat;
				if (pf == PixelFormat.Format1bppIndexed ||
					pf == PixelFormat.Format8bppIndexed)
				{
					// TFS 70471, 68675 (try GDI+)
					try
					{
						// If the indexed read throws, the image is converted to 32bpp instead.
						GetBitmapInfoIndexed(bmp);
						return;
					}
					catch { }
				}
				GetBitmapInfo32bpp(bmp);
			}

			/// <summary>
			/// Set buffer, offset, pixel size, etc and pixel size info for DIB that 
			/// is <b>locked in memory</b>.
			/// </summary>
			/// <param name="bmp">DIB created or locked into memory <b>with GDI+</b>.</param>
			void GetBitmapInfoIndexed(Bitmap bmp)
			{
				//HACK: try to read DIB bits when created with GDI+ (the only way)
				using (var stream = new MemoryStream())
				{
					using (var r = new BinaryReader(stream))
					{
						//NOTE: original bitmap must be..
						//		..1 bit per pixel or 8 bit per pixel
						//		..file must be created with GDI+
						//		..mode must be set to DIB Section before creating GDI+. 
						bmp.Save(stream, ImageFormat.Bmp);
						stream.Position = 0;

						//parse DIB's header OR header INFO
						byte[] fileHeader = r.ReadBytes(2); //magic number
						int fileSize = r.ReadInt32();
						int reserved12 = r.ReadInt32();
						int bitmapOffset = r.ReadInt32();

						int fileInfoSize = r.ReadInt32();
						int dibWidth = r.ReadInt32();
						int dibHeight = r.ReadInt32();
						short planes = r.ReadInt16();
						short bpp = r.ReadInt16();
						int compression = r.ReadInt32();
						int sizeImage = r.ReadInt32();
						int xPixels = r.ReadInt32();
						int yPixels = r.ReadInt32();
						int colorUsed = r.ReadInt32();
						int colorImportant = r.ReadInt32();

						//check
						if (fileHeader[0] != 'B' || fileHeader[1] != 'M')
						{
							return;
						}
						if (planes != 1 || compression != 0)
						{
							return;
						}
						if (fileSize != stream.Length)
						{
							return;
						}
						if (dibWidth != bmp.Width || dibHeight != bmp.Height)
						{
							return;
						}
						// get palette for indexed images
						int ncolors = (bitmapOffset - 52) / 4;
						_colors = new Color[ncolors];
						var pal = bmp.Palette.Entries;
						for (int i = 0; i < ncolors; i++)
						{
							var b = r.ReadByte();
							var g = r.ReadByte();
							var rr = r.ReadByte();
							r.ReadByte();
							var newColor = i < pal.Length ? pal[i].A : (byte)255;
							_colors[i] = Color.FromArgb(newColor, rr, g, b);
						}

						// remember relevant stuff
						_bmp = bmp;
						// GetBuffer returns the whole BMP stream, so pixel offsets add
						// bitmapOffset.
						_buff = stream.GetBuffer();

						int width = _bmp.Width;
						int height = _bmp.Height;
						_offset = bitmapOffset;
						_bpp = bpp;
						// BMP rows are padded to 4 bytes; e.g. width 10 at 1 bpp gives 4 bytes.
						_bpr = ((width * bpp + 31) / 32) * 4;
						_height = height;

						switch (bpp)
						{
							case 1:
								// TFS 38556: when creating monochrome bitmaps, gdi+ inverts colors:
								// bit 0 corresponds to foreground/palette [1], bit 1 to background [0]
								_bytesPerRowOut = width / 8;
								if (_bmp.Width % 8 != 0)
								{
									_bytesPerRowOut++;
								}
								// Flips the bits when palette[0] is brighter than palette[1], so
								// set bits mean the brighter colour.
								CheckInvert();
								break;
							case 8:
								_bytesPerRowOut = width;
								break;
							case 32:
								_bytesPerRowOut = 4 * width;
								break;
						}
					}
				}
			}

			/// <summary>
			/// Set buffer, offset, pixel size, etc and pixel size info for DIB that 
			/// is <b>locked in memory</b>.
			/// </summary>
			/// <param name="bmp">DIB created or locked into memory <b>with GDI+</b>.</param>
			private void GetBitmapInfo32bpp(System.Drawing.Bitmap bmp)
			{
				if (bmp.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppArgb)
				{
					// convert image to 32bpp ARGB
					var bmpNew = new Bitmap(bmp.Width, bmp.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
					using (var g = Graphics.FromImage(bmpNew))
					{
						// The transparent fill keeps uncovered pixels at alpha 0.
						g.FillRectangle(System.Drawing.Brushes.Transparent, 0, 0, bmp.Width, bmp.Height);
						g.DrawImage(bmp, 0, 0, bmp.Width, bmp.Height);
					}
					bmp = bmpNew;
				}

				// lock image to get buffer
				_bmp = bmp;
				BitmapData d = null;
				try
				{
					var rc = new Rectangle(0, 0, bmp.Width, bmp.Height);
					d = bmp.LockBits(rc, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
					_buff = new byte[Math.Abs(d.Stride) * bmp.Height];
					Marshal.Copy(d.Scan0, _buff, 0, _buff.Length);
				}
				finally
				{
					if (bmp != null && d != null)
					{
						bmp.UnlockBits(d);
					}
				}

				// return bitmap info (just create our own, don't care about structures or Win32)
				_bpp = 32;
				// Rows come from the locked copy, so the stride includes any padding and rows run
				// top-down.
				_bytesPerRowOut = _bpr = (_buff.Length / _bmp.Height);
				_height = _bmp.Height;
			}

			public System.Drawing.Color GetPixel(int x, int y)
			{
				int offset;
				switch (_bpp)
				{
					case 1:
						// BMP rows are stored bottom-up, so y is flipped for indexed data.
						y = _height - y - 1;
						offset = _offset + y * _bpr + (x >> 3);
						// The most significant bit is the leftmost pixel.
						int msk = (1 << 7) >> x % 8;
						if ((_buff[offset] & msk) != 0)
						{
							return _colors[1];
						}
						return _colors[0];
					case 8:
						y = _height - y - 1;
						offset = _offset + y * _bpr + x;
						return _colors[_buff[offset]];
					case 32:
						offset = _offset + y * _bpr + x * 4;
						return Color.FromArgb(_buff[offset + 3], _buff[offset + 2], _buff[offset + 1], _buff[offset]);
				}
				return Color.Transparent;
			}

			public byte[] GetBuffer()
			{
				return _buff;
			}

			public int BytesPerRow
			{
				get { return _bytesPerRowOut; }
			}

			public bool IsMonochrome
			{
				get { return _bpp == 1; }
			}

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

			private void CheckInvert()
			{
				if (_colors[0].ToArgb() > _colors[1].ToArgb())
				{
					byte[] buff = GetBuffer();
					for (int y = 0; y < _height; y++)
					{
						int offset = GetRowIndex(y);
						for (int i = 0; i < BytesPerRow; i++)
						{
							buff[offset + i] = (byte)~buff[offset + i];
						}
					}
				}
			}
		}

		//remember image
		protected byte[] CompressImageData(Bitmap bmp, CompressionEnum compress, out byte[] maskData)
		{
			bool monochrome;
			return CompressImageData(bmp, compress, out monochrome, out maskData);
		}
		protected byte[] CompressImageData(Bitmap bmp, CompressionEnum compress, out bool monochrome, out byte[] maskData)
		{
			int width = bmp.Width, height = bmp.Height;
			using (var ms = new MemoryStream(3 * height * width))
			{
				using (var bw = new BinaryWriter(ms))
				{
					_chromaMask = null;
					monochrome = false;
					List<byte> tempAlamask = new List<byte>();
					maskData = null;
					int msk = 0;
					bool hasChromaKey = false;
					BitmapPixelReader bits = new BitmapPixelReader(bmp);
					if (bits.IsMonochrome)
					{
						// write monochrome bitmap as is
						byte[] bytes = bits.GetBuffer();
						int bytesPerRow = bits.BytesPerRow;

						for (int i = 0; i < height; i++)
						{
							// Only the data bytes of each row are copied, dropping BMP padding.
							bw.Write(bytes, bits.GetRowIndex(i), bytesPerRow);
						}
						monochrome = true;
					}
					else
					{
						// write other bitmaps as 24bpp RGB with optional ALPHA mask
						for (int y = 0; y < height; y++)
						{
							for (int x = 0; x < width; x++)
							{//convert to 24 bitmap
								Color c = bits.GetPixel(x, y);
								// One alpha byte per pixel, in row order, forms the soft mask.
								tempAlamask.Add(c.A);
								if (c.A == 0)
								{// if we're going to use chroma key let's allow to use it
									c = _chromaKey;
									hasChromaKey = true;
								}
								else
								{
									// Only alpha below 238 counts toward a soft mask; nearly
									// opaque pixels alone leave it off.
									if (c.A < 255 - 17) // TFS 75324
									{
										msk++;
									}
									// TFS 51435: round color components to nearest multiple of 5
									// RFE 53472 (follow-up): TFS 66741: replace % 5 with just the while-not-modulo-5 to reduce PDF size 
									int r = (c.R + 2) / 5 * 5,
										g = (c.G + 2) / 5 * 5,
										b = (c.B + 2) / 5 * 5;
									c = Color.FromArgb(c.A, r, g, b);
								}
								bw.Write(c.R);
								bw.Write(c.G);
								bw.Write(c.B);
							}
						}
						if (hasChromaKey)
						{
							// Colour-key range [254 254 254 254 254 254] hides the key colour.
							_chromaMask = string.Format("[{0} {0} {1} {1} {2} {2}]", _chromaKey.R, _chromaKey.G, _chromaKey.B);
						}
					}
					bw.Flush();

					if (msk > 0)
					{
						maskData = tempAlamask.ToArray();
					}
					return TorveRexDocumentBase.CompressData(ms.ToArray(), compress);
				}
			}
		}

		private static bool ImageHasTransparency(TorveRexDocumentBase doc, Bitmap bmp)
		{
			if (bmp == null)
			{
				// A null bitmap counts as transparent, so it is not sent to JPEG.
				return true;
			}
			// forcing jpeg, don't have transparency
			if (doc.SaveAllImagesAsJpeg)
			{
				return false;
			}
			// if has alpha information, it has transparency.
			bool alpha = Image.IsAlphaPixelFormat(bmp.PixelFormat);
			// workaround .NET TIFF bug: HasAlpha is always true (TFS 76744)
			if (alpha && bmp.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Tiff))
			{
				alpha = false;
			}
			// support indexed transparency.
			if (!alpha && bmp != null && bmp.Palette != null)
			{
				var colors = bmp.Palette.Entries;
				for (int i = 0; i < colors.Length; i++)
				{
					if (colors[i].A < 255)
					{
						alpha = true;
						break;
					}
				}
			}
			return alpha;
		}
	}
}
