/*
 * Recolors a bitmap into a single tint: light pixels become transparent and darker ones keep the
 * tint at their original alpha. The constructor stores the tint's red, green and blue as fractions
 * from 0 to 1 and ignores its alpha. MapPixels copies the source out as 32-bit ARGB, maps each
 * pixel in a pointer loop, and writes the result into the destination as premultiplied ARGB.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.Framework
{
	internal class ImageToMonochrome
	{
		private float _r;
		private float _g;
		private float _b;

		private const float FullT = 0.05f;
		private const float SemiT = 0.3f;

		internal ImageToMonochrome(Color c)
			: this(c.ToArgb())
		{
		}

		internal ImageToMonochrome(int c)
		{
			// c is packed ARGB, so bits 16-23, 8-15 and 0-7 hold red, green and blue.
			_r = (float)((c >> 16) & 0xFF);
			_g = (float)((c >> 8) & 0xFF);
			_b = (float)(c & 0xFF);

			_r /= 255f;
			_g /= 255f;
			_b /= 255f;
		}

		public void MapPixels(Bitmap srcImage, Bitmap dstImage, int width, int height)
		{
			Rectangle rc = new Rectangle(0, 0, width, height);
			BitmapData bmdSrc = srcImage.LockBits(rc, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			int bufferSize = width * height;
			int[] srcPixels = new int[bufferSize];
			// At 32 bits per pixel each row is exactly width ints, so width * height ints cover
			// the locked area.
			Marshal.Copy(bmdSrc.Scan0, srcPixels, 0, bufferSize);
			srcImage.UnlockBits(bmdSrc);

			int[] dstPixels = new int[bufferSize];
			MapPixels(srcPixels, dstPixels, bufferSize);

			BitmapData bmdDst = dstImage.LockBits(rc, ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);
			Marshal.Copy(dstPixels, 0, bmdDst.Scan0, bufferSize);
			dstImage.UnlockBits(bmdDst);
		}

		unsafe void MapPixels(int[] srcPixels, int[] dstPixels, int count)
		{
			fixed ( int* src = &srcPixels[0], dst = &dstPixels[0] )
			{
				uint* usrc = (uint*)src;
				uint* udst = (uint*)dst;
				MapPixels(usrc, udst, count);
			}
		}

		unsafe void MapPixels(uint* srcArr, uint* dstArr, int count)
		{
			uint* end = dstArr + count;
			for ( ; dstArr < end; dstArr++ )
			{
				uint pix = *srcArr;
				float b = (float)((pix & 0x000000FF));
				float g = (float)((pix & 0x0000FF00) >> 8);
				float r = (float)((pix & 0x00FF0000) >> 16);
				float a = (float)((pix & 0xFF000000) >> 24);

				r /= 255f;
				g /= 255f;
				b /= 255f;
				a /= 255f;

				// lum measures darkness, from 0 for white to 1 for black. Below FullT the pixel
				// vanishes, and between FullT and SemiT its alpha ramps linearly. For example,
				// gray at 0.8 gives lum 0.2 and factor (0.2 - 0.05) / 0.25 = 0.6, so an opaque
				// pixel gets alpha 153.
				float lum = 1.0f - (r * 0.299f + g * 0.587f + b * 0.114f);
				if ( lum < FullT )
				{
					a = 0;
				}
				else if ( lum < SemiT )
				{
					a *= (lum - FullT) / (SemiT - FullT);
				}

				a *= 255f;

				pix = (uint)((int)(a + 0.5f));
				// Each channel is the tint times alpha, which matches the premultiplied format the
				// destination is locked with.
				pix = (pix << 8) + (uint)((int)(_r * a + 0.5f));
				pix = (pix << 8) + (uint)((int)(_g * a + 0.5f));
				pix = (pix << 8) + (uint)((int)(_b * a + 0.5f));

				*dstArr = pix;
				srcArr++;
			}
		}
	}
}
