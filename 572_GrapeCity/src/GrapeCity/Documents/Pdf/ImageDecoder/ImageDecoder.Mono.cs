/*
 * Decodes 1-bit image data whose packed rows come from a subclass's DecodeData, which each method
 * here calls with inverse set to false. DecodeSoftMask, DecodeMask and DecodeInt each check the
 * bit depth through GetParams, have DecodeData unpack the stream and verify the buffer with
 * CheckDecodedData. They then expand the bits, most significant first, into soft-mask bytes, a
 * Mask, or ARGB pixels of a new GcBitmap. Each row starts on a fresh byte, and its padding bits
 * are skipped.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Imaging;
using GrapeCity.Documents.Pdf.Graphics.Images;
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Localization;


namespace GrapeCity.Documents.Pdf.ImageDecoder
{
	internal abstract class MonoImageDecoder : ImageDecoder
	{
		protected abstract void DecodeData(GcPdfDocument doc, IPdfStream stream, int width, int height, bool inverse, out byte[] decodedData);

		/// <summary>
		/// An image mask that leaves BitsPerComponent at 0 is read as 1 bit, and any depth other
		/// than 1 throws.
		/// </summary>
		void GetParams(IPdfImageDef pid, out int bitsPerComponent)
		{
			bitsPerComponent = pid.BitsPerComponent;
			if (bitsPerComponent == 0 && pid.IsImageMask)
				bitsPerComponent = 1;
			if (bitsPerComponent != 1)
				throw new Exception(string.Format(Strings.ImageDecoder_UnsupportedBitsPerComponent, bitsPerComponent));
		}

		/// <summary>
		/// Each row needs (width + 7) / 8 bytes, e.g. width 10 needs 2, so height 3 needs 6. The
		/// product is taken as long so large sizes cannot overflow the comparison, and a longer
		/// buffer is accepted.
		/// </summary>
		static void CheckDecodedData(byte[] decodedData, int width, int height)
		{
			if (decodedData == null || width < 0 || height < 0 || (long)((width + 7) / 8) * height > decodedData.Length)
				throw new Exception(Strings.ImageDecoder_InvalidImageData);
		}

		protected override SoftMask DecodeSoftMask(GcPdfDocument doc, IPdfImageDef pid, IPdfStream stream, int width, int height)
	{
			int bitsPerComponent;

			GetParams(pid, out bitsPerComponent);

			var decodeArray = GetDecodeArray(pid.Decode, DeviceGray.Instance, bitsPerComponent);

			byte[] decodedData;
			DecodeData(doc, stream, width, height, false, out decodedData);
			CheckDecodedData(decodedData, width, height);

			var softMaskData = new byte[width * height];

			var n = 0;
			var di = 0;
			for (var y = 0; y < height; y++)
			{
				// One pass of this loop consumes one byte: the inner loop tests its eight bits
				// from 0x80 down and skips those past width. With width 10, the second byte's low
				// six bits are ignored and the next row starts at the following byte.
				for (var x = 0; x < width;)
				{
					var v = decodedData[di];
					for (byte mask = 0x80; mask != 0; mask >>= 1)
					{
						if (x < width)
						{
							softMaskData[n] = DeviceGray.Instance.DecodeSoftMaskColor((v & mask) == 0 ? 0 : 1, decodeArray);
							++x;
							++n;
						}
					}
					++di;
				}
			}

			return new SoftMask(softMaskData, width);
	}

		protected override Mask DecodeMask(GcPdfDocument doc, IPdfImageDef pid, IPdfStream stream, int width, int height)
	{
			int bitsPerComponent;

			GetParams(pid, out bitsPerComponent);

			byte[] decodedData;
			DecodeData(doc, stream, width, height, false, out decodedData);
			CheckDecodedData(decodedData, width, height);
			return new Mask(decodedData, width);
		}

		protected override GcBitmap DecodeInt(GcPdfDocument doc, IPdfImageDef pid, IPdfStream stream, Color currentUnmaskedColor, Color maskedColor, Mask imageMask, int width, int height, SoftMask softMask, out bool maskColorsAreUsed)
	{
			int bitsPerComponent;
			int colorComponentCount;
			ColorSpace colorSpace;
			ColorMask colorMask;
			ColorComponentDecode[] decodeArray;
			GetParams(pid, out bitsPerComponent);

			maskColorsAreUsed = false;

			if (pid.IsImageMask)
			{
				colorSpace = null;
				colorComponentCount = 1;
				decodeArray = null;
				colorMask = null;

				// A Decode array of [1 0] inverts the mask, done here by swapping the two colours
				// rather than flipping each bit.
				if (pid.Decode != null && pid.Decode.Length == 2 && FC.EQ(pid.Decode[0], 1) && FC.EQ(pid.Decode[1], 0)) // inverse
				{
					var t = currentUnmaskedColor;
					currentUnmaskedColor = maskedColor;
					maskedColor = t;
				}
			}
			else
			{
				colorSpace = pid.ColorSpace;
				if (colorSpace == null)
					throw new Exception(Strings.ImageDecoder_ColorSpaceNotSpecified);
				colorComponentCount = colorSpace.ColorComponentCount;
				if (colorComponentCount <= 0)
					throw new Exception(string.Format(Strings.ImageDecoder_ColorSpaceCanNotBeUsedWithImages, colorSpace.GetType().Name));
				if (colorComponentCount != 1)
					// CCITT filter decodes 1-bit images. The decoded data can be presented to the image as it with no postprocessing depending on pid.ColorSpace.
					throw new Exception(string.Format(Strings.ImageDecoder_CCITTFaxFilterColorComponentCountMismatch, colorSpace.GetType().Name, colorComponentCount));
				decodeArray = GetDecodeArray(pid.Decode, colorSpace, bitsPerComponent);
				colorMask = pid.Mask as ColorMask;
				// A colour key whose entry count differs from the component count is dropped
				// rather than rejected.
				if (colorMask != null && colorMask.Items.Count != colorComponentCount)
					colorMask = null;
			}

			byte[] decodedData;
			DecodeData(doc, stream, width, height, false, out decodedData);

			CheckDecodedData(decodedData, width, height);
			var dec = decodedData.Length;

			var bmp = PdfUtil.CreateBitmap(width, height, false);
			try
			{
				if (pid.IsImageMask)
				{
					// Set unconditionally, since every pixel of an image mask takes one of the two
					// given colours.
					maskColorsAreUsed = true;
					var a = (uint)currentUnmaskedColor.ToArgb();
					var b = (uint)maskedColor.ToArgb();
					var di = 0;
					for (var y = 0; y < height; y++)
					{
						for (var x = 0; x < width; di++)
						{
							var v = decodedData[di];
							for (byte mask = 0x80; mask != 0 && x < width; mask >>= 1, ++x)
							{
								// Pixels hidden by imageMask take the masked colour; otherwise a
								// clear bit paints the unmasked colour and a set bit the masked
								// one.
								if (imageMask != null && imageMask.IsMasked(x, y))
									bmp[x, y] = b;
								else
									bmp[x, y] = (v & mask) == 0 ? a : b;
							}
						}
					}
				}
				else
				{
					var colorComponents = new int[colorComponentCount];
					var maskColor = (uint)maskedColor.ToArgb();
					var di = 0;
					for (var y = 0; y < height; y++)
					{
						for (var x = 0; x < width; di++)
						{
							var v = decodedData[di];
							for (byte mask = 0x80; mask != 0 && x < width; mask >>= 1, ++x)
							{
								uint c;
								// The single component is the raw bit, 0 or 1, which
								// TryDecodeColor then maps through the decode array.
								colorComponents[0] = (v & mask) == 0 ? 0 : 1;
								// A soft mask takes precedence over the image mask and the colour
								// key.
								if (softMask != null)
								{
									colorSpace.TryDecodeColor(colorComponents, decodeArray, softMask.Matte, (uint)softMask.GetAlpha(x, y), out c);
								}
								else if (imageMask != null && imageMask.IsMasked(x, y))
								{
									c = maskColor;
									maskColorsAreUsed = true;
								}
								else
								{
									if (colorMask != null && colorMask.IsMasked(colorComponents))
									{
										c = maskColor;
										maskColorsAreUsed = true;
									}
									else
										colorSpace.TryDecodeColor(colorComponents, decodeArray, null, 255, out c);
								}
								bmp[x, y] = c;
							}
						}
					}
				}
				return bmp;
			}
			catch
			{
				// On any failure the partly filled bitmap is disposed before the exception is
				// rethrown, so only a finished bitmap is returned.
				bmp.Dispose();
				throw;
			}
		}

	}
}
