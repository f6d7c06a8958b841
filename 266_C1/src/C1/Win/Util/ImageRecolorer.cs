using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace C1.Win.Util
{
	/// <summary>
	/// Provides methods related to color remaping in the given image.
	/// </summary>
	public class ImageRecolorer
	{
		/// <summary>
		/// Replacement colours kept as separate 0-255 channels; their alpha is dropped.
		/// </summary>
		uint m_cBlackR, m_cBlackG, m_cBlackB;
		uint m_cWhiteR, m_cWhiteG, m_cWhiteB;
		uint m_cBlueR, m_cBlueG, m_cBlueB;
		uint m_cMagentaR, m_cMagentaG, m_cMagentaB;
		/// <summary>
		/// Channel differences below this count as equal when sorting a pixel into the blue or
		/// white branch.
		/// </summary>
		const uint m_deltaColorWhite = 3;

		/// <summary>
		/// Gets or sets the color of pixels that are left unchanged.
		/// </summary>
		public Color IgnoreColor { get; set; } = Color.Empty;

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public ImageRecolorer()
		{
		}

		/// <summary>
		/// Initializes a new instance with the specified color values.
		/// </summary>
		/// <param name="cBlack">Black color.</param>
		/// <param name="cWhite">White color.</param>
		/// <param name="cBlue">Blue color.</param>
		/// <param name="cMagenta">Magenta color.</param>
		public ImageRecolorer(Color cBlack, Color cWhite, Color cBlue, Color cMagenta)
			: this(cBlack.ToArgb(), cWhite.ToArgb(), cBlue.ToArgb(), cMagenta.ToArgb())
		{
		}

		/// <summary>
		/// Initializes a new instance with the specified color values.
		/// </summary>
		/// <param name="cBlack">Black color.</param>
		/// <param name="cWhite">White color.</param>
		/// <param name="cBlue">Blue color.</param>
		/// <param name="cMagenta">Magenta color.</param>
		public ImageRecolorer(int cBlack, int cWhite, int cBlue, int cMagenta)
		{
			//ARGB - AARRGGBB
			m_cBlackR = (uint)(cBlack >> 16) & 0xFF;
			m_cBlackG = (uint)(cBlack >> 8) & 0xFF;
			m_cBlackB = (uint)cBlack & 0xFF;
			m_cWhiteR = (uint)(cWhite >> 16) & 0xFF;
			m_cWhiteG = (uint)(cWhite >> 8) & 0xFF;
			m_cWhiteB = (uint)cWhite & 0xFF;
			m_cBlueR = (uint)(cBlue >> 16) & 0xFF;
			m_cBlueG = (uint)(cBlue >> 8) & 0xFF;
			m_cBlueB = (uint)cBlue & 0xFF;
			m_cMagentaR = (uint)(cMagenta >> 16) & 0xFF;
			m_cMagentaG = (uint)(cMagenta >> 8) & 0xFF;
			m_cMagentaB = (uint)cMagenta & 0xFF;
		}

		/// <summary>
		/// Gets or sets the tolerance (RGB distance) used when matching <see cref="IgnoreColor"/>.
		/// </summary>
		public int IgnoreColorTolerance { get; set; }

		/// <summary>
		/// Gets or sets replacement for black.
		/// </summary>
		public Color ChannelBlack
		{
			get { return Color.FromArgb((int)m_cBlackR, (int)m_cBlackG, (int)m_cBlackB); }
			set
			{
				uint c = (uint)value.ToArgb();
				m_cBlackR = (c >> 16) & 0xFF;
				m_cBlackG = (c >> 8) & 0xFF;
				m_cBlackB = c & 0xFF;
			}
		}

		/// <summary>
		/// Gets or sets replacement for white.
		/// </summary>
		public Color ChannelWhite
		{
			get { return Color.FromArgb((int)m_cWhiteR, (int)m_cWhiteG, (int)m_cWhiteB); }
			set
			{
				uint c = (uint)value.ToArgb();
				m_cWhiteR = (c >> 16) & 0xFF;
				m_cWhiteG = (c >> 8) & 0xFF;
				m_cWhiteB = c & 0xFF;
			}
		}

		/// <summary>
		/// Gets or sets replacement for blue.
		/// </summary>
		public Color ChannelBlue
		{
			get { return Color.FromArgb((int)m_cBlueR, (int)m_cBlueG, (int)m_cBlueB); }
			set
			{
				uint c = (uint)value.ToArgb();
				m_cBlueR = (c >> 16) & 0xFF;
				m_cBlueG = (c >> 8) & 0xFF;
				m_cBlueB = c & 0xFF;
			}
		}

		/// <summary>
		/// Gets or sets replacement for magenta.
		/// </summary>
		public Color ChannelMagenta
		{
			get { return Color.FromArgb((int)m_cMagentaR, (int)m_cMagentaG, (int)m_cMagentaB); }
			set
			{
				uint c = (uint)value.ToArgb();
				m_cMagentaR = (c >> 16) & 0xFF;
				m_cMagentaG = (c >> 8) & 0xFF;
				m_cMagentaB = c & 0xFF;
			}
		}

		/// <summary>
		/// Recolors one image into another one taking white factor in account.
		/// </summary>
		/// <param name="srcImage">ARGB image to read from, max. pixel values in RGB channels.</param>
		/// <param name="dstImage">PARGB image to write to.</param>
		/// <param name="width">source image width</param>
		/// <param name="height">source image height</param>
		public void MapPixels(Bitmap srcImage, Bitmap dstImage, int width, int height)
		{
			if (srcImage == null)
				throw new ArgumentNullException(nameof(srcImage));
			if (dstImage == null)
				throw new ArgumentNullException(nameof(dstImage));

			// The pixel loop reads straight ARGB and writes premultiplied values, so the formats
			// are fixed.
			if (srcImage.PixelFormat != PixelFormat.Format32bppArgb)
				throw new ArgumentException("Source image has unexpected pixel format: " + srcImage.PixelFormat + " (expected Format32bppArgb).", nameof(srcImage));
			if (dstImage.PixelFormat != PixelFormat.Format32bppPArgb)
				throw new ArgumentException("Target image has unexpected pixel format: " + dstImage.PixelFormat + " (expected Format32bppPArgb).", nameof(dstImage));

			if ((width <= 0) || (height <= 0))
				return;

			var rect = new Rectangle(0, 0, width, height);

			BitmapData data = srcImage.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			// Rows are copied as one block of width * height ints, which assumes Stride equals
			// width * 4. That holds for 32bpp bitmaps locked from x 0 at full width.
			int count = width * height;
			int[] srcBuf = new int[count];
			int[] dstBuf = new int[count];
			Marshal.Copy(data.Scan0, srcBuf, 0, count);
			srcImage.UnlockBits(data);

			// Images of at least 2500 pixels are split over eight tasks.
			m_MapPixels(srcBuf, dstBuf, count, count >= 50 * 50);

			data = dstImage.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);
			Marshal.Copy(dstBuf, 0, data.Scan0, count);
			dstImage.UnlockBits(data);
		}

		unsafe void m_MapPixels(int[] src, int[] dst, int count, bool parallel)
		{
			// The arrays stay pinned until WaitAll returns, so the raw pointers passed to the
			// tasks remain valid.
			fixed (int* s = &src[0], d = &dst[0])
			{
				uint* srcArr = (uint*)s;
				uint* dstArr = (uint*)d;
				if (!parallel)
					m_MapPixels(srcArr, dstArr, count);
				else
				{
					Task[] tasks = new Task[8];
					// Each task gets count / 8 pixels and the last one also takes the remainder;
					// e.g. 2503 pixels gives 312 each and 319 for the last.
					int cpt = count >> 3;
					tasks[0] = Task.Run(() => m_MapPixels(srcArr, dstArr, cpt));
					tasks[1] = Task.Run(() => m_MapPixels(srcArr + cpt, dstArr + cpt, cpt));
					tasks[2] = Task.Run(() => m_MapPixels(srcArr + cpt * 2, dstArr + cpt * 2, cpt));
					tasks[3] = Task.Run(() => m_MapPixels(srcArr + cpt * 3, dstArr + cpt * 3, cpt));
					tasks[4] = Task.Run(() => m_MapPixels(srcArr + cpt * 4, dstArr + cpt * 4, cpt));
					tasks[5] = Task.Run(() => m_MapPixels(srcArr + cpt * 5, dstArr + cpt * 5, cpt));
					tasks[6] = Task.Run(() => m_MapPixels(srcArr + cpt * 6, dstArr + cpt * 6, cpt));
					tasks[7] = Task.Run(() => m_MapPixels(srcArr + cpt * 7, dstArr + cpt * 7, count - cpt * 7));
					Task.WaitAll(tasks);
				}
			}
		}

		unsafe void m_MapPixels(uint* src, uint* dst, int count)
		{
			uint* dstMaxPtr = dst + count;
			while (dst < dstMaxPtr)
			{
				uint c = *src; // ARGB
				uint cb = c & 0xFF;
				uint cg = (c & 0xFF00) >> 8;
				uint cr = (c & 0xFF0000) >> 16;
				// Pixels within IgnoreColorTolerance (Euclidean RGB distance) of IgnoreColor are
				// copied unchanged.
				if (IgnoreColor != Color.Empty)
				{
					// Unsigned subtraction wraps around, but the cast to int restores the signed
					// difference before squaring.
					uint dr = cr - IgnoreColor.R;
					int dg = (int)cg - IgnoreColor.G;
					int db = (int)cb - IgnoreColor.B;
					////Set IgnoreColorTolerance = 0 means require the exact color match. (0 <-> 0 = 0)
					////Set IgnoreColorTolerance = 8 means require the similarity in RGB distance which is smaller than 8 * 8.
					int squaredDistance = (int)dr * (int)dr + dg * dg + db * db;
					int squaredColorTolerance = IgnoreColorTolerance * IgnoreColorTolerance;
					if (squaredDistance <= squaredColorTolerance)
					{
						*dst = c;
						src++;
						dst++;
						continue;
					}
				}

				uint wtFactor, r, g, b;
				// Clamps the channels so that g <= r <= b. The later unsigned differences cb - cg
				// and cb - cr then cannot go below zero.
				if (cr > cb)
					cr = cb;
				if (cg > cr)
					cg = cr;
				// Very low red is treated as pure blue shading, blended from black toward the blue
				// replacement by the blue level.
				if (cr < m_deltaColorWhite)
				{ // this is blue
					// The weights wtFactor and 257 - wtFactor sum to 257. The result is about 16
					// bits, and the final alpha step shifts it back down.
					wtFactor = cb + 1;
					r = m_cBlueR * wtFactor + m_cBlackR * (256 + 1 - wtFactor);
					g = m_cBlueG * wtFactor + m_cBlackG * (256 + 1 - wtFactor);
					b = m_cBlueB * wtFactor + m_cBlackB * (256 + 1 - wtFactor);
				}
				else
				{
					uint dt = cb - cg;
					if (dt < m_deltaColorWhite)
					{   // this is white
						wtFactor = cb + 1;
						r = m_cWhiteR * wtFactor + m_cBlackR * (256 + 1 - wtFactor);
						g = m_cWhiteG * wtFactor + m_cBlackG * (256 + 1 - wtFactor);
						b = m_cWhiteB * wtFactor + m_cBlackB * (256 + 1 - wtFactor);
					}
					else
					{
						// cb > 0 here because cb >= cr >= 3, so dividing by cb is safe; dt >= 3
						// likewise makes dividing by dt safe.
						wtFactor = ((cb - cr) * 255 / dt) + 1;
						r = (m_cBlueR * wtFactor + m_cMagentaR * (256 + 1 - wtFactor)) >> 8;
						g = (m_cBlueG * wtFactor + m_cMagentaG * (256 + 1 - wtFactor)) >> 8;
						b = (m_cBlueB * wtFactor + m_cMagentaB * (256 + 1 - wtFactor)) >> 8;
						wtFactor = dt * 255 / cb + 1;
						r = (r * wtFactor + m_cWhiteR * (256 + 1 - wtFactor)) >> 8;
						g = (g * wtFactor + m_cWhiteG * (256 + 1 - wtFactor)) >> 8;
						b = (b * wtFactor + m_cWhiteB * (256 + 1 - wtFactor)) >> 8;
						wtFactor = cb + 1;
						r = r * wtFactor + m_cBlackR * (256 + 1 - wtFactor);
						g = g * wtFactor + m_cBlackG * (256 + 1 - wtFactor);
						b = b * wtFactor + m_cBlackB * (256 + 1 - wtFactor);
					}
				}
				// Premultiplies by alpha while scaling the 16-bit channels back to 8 bits, giving
				// the PARGB output. Full alpha uses a factor of 256.
				wtFactor = (c >> 24) + 1;
				*dst = (c & 0xFF000000) | ((r * wtFactor) & 0xFF0000) | ((g * wtFactor >> 8) & 0xFF00) | ((b * wtFactor) >> 16);
				src++;
				dst++;
			}
		}

		/// <summary>
		/// Creates a new image with the source image blended over the background.
		/// Semi-transparent pixels of the target color are blended with the background color.
		/// </summary>
		/// <param name="srcImage">The source image.</param>
		/// <param name="targetColor">Color whose semi-transparent pixels are blended over the background.</param>
		/// <param name="background">Background color for blending, should be opaque.</param>
		/// <returns>ARGB bitmap with blended pixels.</returns>
		public Bitmap BlendOverBackground(Bitmap srcImage, Color targetColor, Color background)
		{
			if (srcImage == null)
				throw new ArgumentNullException(nameof(srcImage));
			// Premultiplied data is locked as straight ARGB, so the channel bytes match the
			// straight-alpha target bitmap.
			if (srcImage.PixelFormat != PixelFormat.Format32bppPArgb)
				throw new ArgumentException("Source image has unexpected pixel format: " + srcImage.PixelFormat + " (expected Format32bppPArgb).", nameof(srcImage));

			int w = srcImage.Width;
			int h = srcImage.Height;
			Bitmap dstImage = new Bitmap(w, h, PixelFormat.Format32bppArgb);

			BitmapData srcdata = srcImage.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			BitmapData dstdata = dstImage.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, dstImage.PixelFormat);

			try
			{
				for (int y = 0; y < h; y++)
				{
					unsafe
					{
						// Rows are addressed through Stride, so row padding is handled here.
						byte* srcrow = (byte*)(void*)srcdata.Scan0 + (y * srcdata.Stride);
						byte* dstrow = (byte*)(void*)dstdata.Scan0 + (y * dstdata.Stride);
						for (int x = 0; x < w; x++)
						{
							byte b = srcrow[(x * 4) + 0];
							byte g = srcrow[(x * 4) + 1];
							byte r = srcrow[(x * 4) + 2];
							byte a = srcrow[(x * 4) + 3];
							// Only partly transparent pixels that exactly match the target colour
							// are flattened onto the background and made opaque.
							if (r == targetColor.R && g == targetColor.G && b == targetColor.B && a < 255)
							{
								float p = a / 255f; // Source(straight alpha) * SourceAlpha + Background(100%) * (1 - SourceAlpha)
								dstrow[(x * 4) + 0] = (byte)(b * p + background.B * (1 - p));
								dstrow[(x * 4) + 1] = (byte)(g * p + background.G * (1 - p));
								dstrow[(x * 4) + 2] = (byte)(r * p + background.R * (1 - p));
								dstrow[(x * 4) + 3] = 255;
							}
							else
							{
								dstrow[(x * 4) + 0] = b;
								dstrow[(x * 4) + 1] = g;
								dstrow[(x * 4) + 2] = r;
								dstrow[(x * 4) + 3] = a;
							}
						}
					}
				}
			}
			finally
			{
				srcImage.UnlockBits(srcdata);
				dstImage.UnlockBits(dstdata);
			}

			return dstImage;
		}
	}
}
