/*
 * Decodes uncompressed samples read straight from the stream at 1, 2, 4, 8 or 16 bits per
 * component. Both methods read one row at a time into rowBuffer, sized to the row's bit count
 * rounded up to bytes, and unpack it with an iterate routine chosen by depth. DecodeSoftMask
 * writes DeviceGray values as soft-mask bytes. DecodeInt gathers each pixel's components and hands
 * them to processColor, which resolves them to an ARGB value. The routines are closures that share
 * rowBuffer, the row index y and the output positions with their method, and they are called only
 * from its row loop.
 */
using System;
using System.Drawing;
using System.IO;
using GrapeCity.Documents.Pdf.Graphics.Images;
using GrapeCity.Documents.Pdf.Util;
using System.Diagnostics.CodeAnalysis;
using GrapeCity.Documents.Imaging;
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using GrapeCity.Documents.Pdf.Localization;


namespace GrapeCity.Documents.Pdf.ImageDecoder
{
	internal class RawImageDecoder : ImageDecoder
	{
		public static readonly RawImageDecoder Instance = new RawImageDecoder();

		private delegate void IterateDelegate();

		[SuppressMessage("Code Quality", "IDE0052:Remove unread private members", Justification = "<Pending>")]
		protected override SoftMask DecodeSoftMask(GcPdfDocument doc, IPdfImageDef pid, IPdfStream stream, int width, int height)
		{
			var colorComponentCount = DeviceGray.Instance.ColorComponentCount;
			var bitsPerComponent = pid.BitsPerComponent;

			if (bitsPerComponent != 1 && bitsPerComponent != 2 && bitsPerComponent != 4 && bitsPerComponent != 8 && bitsPerComponent != 16)
				throw new Exception(string.Format(Strings.ImageDecoder_UnsupportedBitsPerComponent, bitsPerComponent));

			var decodeArray = GetDecodeArray(pid.Decode, DeviceGray.Instance, bitsPerComponent);
			// Bits per row are rounded up to whole bytes: width 5 at 2 bits and one component is
			// 10 bits, so 2 bytes.
			var decodedPixelLocalLineWidth = width * bitsPerComponent * colorComponentCount;
			var decodedLocalLineWidth = decodedPixelLocalLineWidth / 8;
			if (decodedPixelLocalLineWidth % 8 != 0)
				decodedLocalLineWidth++;

			// The spare byte keeps in range the read of the next byte that follows the last sample
			// of a full byte; with width 8 at 1 bit the row is 1 byte, and rowBuffer[1] is read
			// after the eighth sample.
			var rowBuffer = new byte[decodedLocalLineWidth + 1];
			var colorComponents = new int[colorComponentCount];

			var y = 0;

			// Keeps the low bitsPerComponent bits, e.g. 0x0F for 4 bits; only the 1, 2 and 4 bit
			// routines use it.
			var mask = (byte)(0xff >> (8 - bitsPerComponent));

			var colorComponentsPerByte = 8 / bitsPerComponent;

			var softMaskData = new byte[width * height];
			// The index is not reset per row, so the mask fills row after row with width bytes
			// each.
			var softMaskDataIndex = 0;

			IterateDelegate iterate;
			switch (bitsPerComponent)
			{
				case 1:
				case 2:
				case 4:
					iterate = () =>
					{
						int di = 0;
						// b counts the samples left in the current byte, high bits first; for 2
						// bits and byte 0xE4 the samples come out 3, 2, 1, 0.
						int b = colorComponentsPerByte - 1;
						byte v = rowBuffer[di];
						for (int x = 0; x < width; x++)
						{
							softMaskData[softMaskDataIndex] = DeviceGray.Instance.DecodeSoftMaskColor((v >> (b * bitsPerComponent)) & mask, decodeArray);

							// next color component
							b--;
							if (b < 0)
							{
								// next byte
								b = colorComponentsPerByte - 1;
								di++;
								v = rowBuffer[di];
							}

							softMaskDataIndex++;
						}
					};
					break;
				case 8:
					iterate = () =>
					{
						var i = 0;
						for (var x = 0; x < width; x++)
						{
							softMaskData[softMaskDataIndex] = DeviceGray.Instance.DecodeSoftMaskColor(rowBuffer[i], decodeArray);

							++i;

							softMaskDataIndex++;

						}
					};
					break;
				case 16:
					iterate = () =>
					{
						var di = 0;
						for (int x = 0; x < width; x++)
						{
							// 16-bit samples are big-endian, high byte first.
							softMaskData[softMaskDataIndex] = DeviceGray.Instance.DecodeSoftMaskColor(rowBuffer[di] << 8 | rowBuffer[di + 1], decodeArray);

							di += 2;
							softMaskDataIndex++;
						}
					};
					break;
				default:
					throw new InvalidOperationException();
			}

			for (y = 0; y < height; y++)
			{
				// A short row read throws here instead of leaving bytes from the previous row in
				// the buffer.
				if (stream.Stream.Read(rowBuffer, 0, decodedLocalLineWidth) != decodedLocalLineWidth)
					throw new Exception(Strings.ImageDecoder_InvalidImageData);

				iterate();
			}

			return new SoftMask(softMaskData, width);
		}

		protected override GcBitmap DecodeInt(GcPdfDocument doc, IPdfImageDef pid, IPdfStream stream, Color currentUnmaskedColor, Color maskedColor,
			Mask imageMask,
			int width, int height, SoftMask softMask, out bool maskColorsAreUsed)
		{
			var colorSpace = pid.ColorSpace;
			if (colorSpace == null)
				throw new Exception(Strings.ImageDecoder_ColorSpaceNotSpecified);
			int colorComponentCount = colorSpace.ColorComponentCount;
			if (colorComponentCount <= 0)
				throw new Exception(string.Format(Strings.ImageDecoder_ColorSpaceCanNotBeUsedWithImages, colorSpace.GetType().Name));

			var bitsPerComponent = pid.BitsPerComponent;

			if (bitsPerComponent != 1 && bitsPerComponent != 2 && bitsPerComponent != 4 && bitsPerComponent != 8 && bitsPerComponent != 16)
				throw new Exception(string.Format(Strings.ImageDecoder_UnsupportedBitsPerComponent, bitsPerComponent));

			var colorMask = pid.Mask as ColorMask;
			// A colour key with the wrong number of entries is ignored.
			if (colorMask != null && colorMask.Items.Count != colorComponentCount)
				colorMask = null;

			maskColorsAreUsed = false;

			var mask = (byte)(0xff >> (8 - bitsPerComponent));

			var decodeArray = GetDecodeArray(pid.Decode, colorSpace, bitsPerComponent);

			var bmp = PdfUtil.CreateBitmap(width, height, false);
			try
			{
				var decodedPixelLocalLineWidth = width * bitsPerComponent * colorComponentCount;
				var decodedLocalLineWidth = decodedPixelLocalLineWidth / 8;
				if (decodedPixelLocalLineWidth % 8 != 0)
					decodedLocalLineWidth++;

				var rowBuffer = new byte[decodedLocalLineWidth + 1];
				var colorComponents = new int[colorComponentCount];
				var y = 0;

				var mc = (uint)maskedColor.ToArgb();

				// Local functions cannot capture an out parameter, so processColor records mask
				// use here and the value is copied to maskColorsAreUsed after all rows.
				var maskColorsAreUsedLocal = false;

				var colorComponentsPerByte = 8 / bitsPerComponent;

				// A soft mask supplies alpha and matte and bypasses both masks. Otherwise the
				// image mask, then the colour key, replace the pixel with the masked colour, and
				// only unmasked pixels are decoded opaque with alpha 255.
				void processColor(int x)
				{
					uint c;
					if (softMask != null)
						colorSpace.TryDecodeColor(colorComponents, decodeArray, softMask.Matte,
							(uint)softMask.GetAlpha(x, y),
							out c);
					else if (imageMask != null && imageMask.IsMasked(x, y))
					{
						c = mc;
						maskColorsAreUsedLocal = true;
					}
					else if (colorMask != null && colorMask.IsMasked(colorComponents))
					{
						c = mc;
						maskColorsAreUsedLocal = true;
					}
					else
						colorSpace.TryDecodeColor(colorComponents, decodeArray, null, 255, out c);
					bmp[x, y] = c;
				}

				void iterate1_2_4()
				{
					int di = 0;
					int b = colorComponentsPerByte - 1;
					byte v = rowBuffer[di];
					for (int x = 0; x < width; x++)
					{
						// b carries over between pixels, so one byte can hold components of
						// adjacent pixels; only the row start is byte aligned, since b and di
						// reset on each call.
						for (int ci = 0; ci < colorComponentCount; ci++)
						{
							colorComponents[ci] = (v >> (b * bitsPerComponent)) & mask;

							// next color component
							b--;
							if (b < 0)
							{
								// next byte
								b = colorComponentsPerByte - 1;
								di++;
								v = rowBuffer[di];
							}
						}

						processColor(x);
					}
				};

				void iterate8()
				{
					int di = 0;
					for (int x = 0; x < width; x++)
					{
						int ci = 0;
						while (ci < colorComponentCount)
						{
							colorComponents[ci] = rowBuffer[di];

							++ci;
							++di;
						}

						processColor(x);
					}
				};

				void iterate16()
				{
					int di = 0;
					for (int x = 0; x < width; x++)
					{
						int ci = 0;
						while (ci < colorComponentCount)
						{
							colorComponents[ci] = rowBuffer[di] << 8 | rowBuffer[di + 1];
							++ci;
							di += 2;
						}

						processColor(x);
					}
				};

				IterateDelegate iterate;
				switch (bitsPerComponent)
				{
					case 1:
					case 2:
					case 4:
						iterate = iterate1_2_4;
						break;
					case 8:
						iterate = iterate8;
						break;
					case 16:
						iterate = iterate16;
						break;
					default:
						throw new InvalidOperationException();
				}

				for (y = 0; y < height; y++)
				{
					stream.Stream.Read(rowBuffer, 0, decodedLocalLineWidth);
					iterate();
				}

				maskColorsAreUsed = maskColorsAreUsedLocal;

				return bmp;
			}
			catch
			{
				// A failure disposes the bitmap before rethrowing, so no partial bitmap is
				// returned.
				bmp.Dispose();
				throw;
			}
		}

	}
}
