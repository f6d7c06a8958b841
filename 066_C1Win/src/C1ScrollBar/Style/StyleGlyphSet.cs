using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace C1.Win.C1ScrollBar.Style
{
	/// <summary>
	/// Represents a collection of <see cref="StyleGlyph"/> glyphs.
	/// </summary>
	public class StyleGlyphSet
	{
		private static string[] s_names;
		private static int s_count;

		private ScrollBarStyle _scrollBarStyle;
		private Image[] _styleGlyphs;
		/// <summary>
		/// A set bit marks an image this set disposes on replacement or reset. Images with a clear
		/// bit are left for the caller to dispose.
		/// </summary>
		private BitArray _styleGlyphOwnFlags;
		private int[][] _styleGlyphPixelArrays;
		private Size[] _styleGlyphSizes;
		/// <summary>
		/// Recoloured images are keyed by glyph index in the top byte and RGB in the low 24 bits.
		/// </summary>
		private Dictionary<int, Image> _coloredDict = new Dictionary<int, Image>();

		static StyleGlyphSet()
		{
			s_names = Enum.GetNames(typeof(StyleGlyph));
			s_count = s_names.Length;
		}

		private static bool TryGetIndex(string name, out int value)
		{
			if (!string.IsNullOrEmpty(name))
			{
				for (int i = 1; i < StyleGlyphSet.s_count; i++)
				{
					if (name.Equals(StyleGlyphSet.s_names[i], StringComparison.OrdinalIgnoreCase))
					{
						value = i;
						return true;
					}
				}
			}

			value = 0;
			return false;
		}

		internal StyleGlyphSet(ScrollBarStyle scrollBarStyle)
		{
			_scrollBarStyle = scrollBarStyle;
			_styleGlyphs = new Image[s_count];
			_styleGlyphOwnFlags = new BitArray(s_count, false);
			_styleGlyphPixelArrays = new int[s_count][];
			_styleGlyphSizes = new Size[s_count];
		}

		/// <summary>
		/// Gets an image glyph from the collection.
		/// </summary>
		public Image this[StyleGlyph styleGlyph]
		{
			get { return _styleGlyphs[(int)styleGlyph]; }
		}

		/// <summary>
		/// Sets an image glyph in the collection, 
		/// overwriting any glyph that was already assigned.
		/// </summary>
		public void Update(StyleGlyph styleGlyph, Image img, bool owns)
		{
			int i = (int)styleGlyph;

			if (i > 0)
			{
				Image oldImg = _styleGlyphs[i];
				bool oldOwns = _styleGlyphOwnFlags[i];

				// Ownership is never recorded for a null image.
				_styleGlyphOwnFlags[i] = owns && img != null;

				if (oldImg != img)
				{
					_styleGlyphs[i] = img;

					// The keys mix all glyphs, so the whole cache is dropped, not only the entries
					// for this glyph.
					if (_coloredDict.Count > 0)
					{
						ClearColored();
					}
					// Forces the mask and size to be read again from the new image.
					_styleGlyphPixelArrays[i] = null;

					if (oldOwns)
					{
						oldImg.Dispose();
					}

					_scrollBarStyle.NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Gets an image glyph from the collection 
		/// or null if the specified glyph was not assigned previously.
		/// </summary>
		public Image GetColored(StyleGlyph styleGlyph, Color foreColor)
		{
			if (foreColor.IsEmpty)
			{
				return null;
			}

			int index = (int)styleGlyph;
			// The alpha of the requested colour is dropped. The result takes its alpha from the
			// glyph mask.
			int foreColorArgb = foreColor.ToArgb() & 0x00ffffff;
			// For example, index 3 with colour 0x606060 gives key 0x03606060. The index must stay
			// below 256 for keys to stay distinct.
			int key = (index << 24) | foreColorArgb;

			Image cimg;

			if (!_coloredDict.TryGetValue(key, out cimg))
			{
				cimg = _styleGlyphs[index];

				if (cimg != null)
				{
					int[] px = _styleGlyphPixelArrays[index];

					if (px == null)
					{
						int w = cimg.Width;
						int h = cimg.Height;
						_styleGlyphSizes[index] = new Size(w, h);

						px = GetPixels(cimg, w, h);
						_styleGlyphPixelArrays[index] = px;
					}

					// Cached images are disposed by Update and ResetAll, so callers should not
					// dispose them.
					cimg = CreateColored(px, foreColorArgb, _styleGlyphSizes[index]);
					_coloredDict.Add(key, cimg);
				}
			}

			return cimg;
		}

		/// <summary>
		/// Gets the dimensions, in pixel, of the specified image glyph from the collection.
		/// </summary>
		public Size GetSize(StyleGlyph styleGlyph)
		{
			int i = (int)styleGlyph;

			// Once the mask is built, the stored size is used instead of reading the image.
			if (_styleGlyphPixelArrays[i] != null)
			{
				return _styleGlyphSizes[i];
			}

			Image img = _styleGlyphs[i];

			if (img != null)
			{
				return new Size(img.Width, img.Height);
			}

			return Size.Empty;
		}

		internal void ResetAll()
		{
			if (_coloredDict.Count > 0)
			{
				ClearColored();
			}

			for (int i = 1; i < StyleGlyphSet.s_count; i++)
			{
				_styleGlyphPixelArrays[i] = null;

				Image img = _styleGlyphs[i];
				_styleGlyphs[i] = null;

				if (_styleGlyphOwnFlags[i])
				{
					img.Dispose();
				}
			}

			_styleGlyphOwnFlags.SetAll(false);
		}

		private void ClearColored()
		{
			foreach (KeyValuePair<int, Image> kvp in _coloredDict)
			{
				if (kvp.Value != null)
				{
					kvp.Value.Dispose();
				}
			}

			_coloredDict.Clear();
		}

		private static int[] GetPixels(Image img, int w, int h)
		{
			int cnt = w * h;
			int[] bits = new int[cnt];

			// Drawing into a 32bpp ARGB bitmap turns any source format into one int per pixel.
			// Rows then carry no padding, so a single copy of w*h ints fits.
			Bitmap bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);

			using (Graphics gfx = Graphics.FromImage(bmp))
			{
				gfx.DrawImage(img, 0, 0, w, h);
			}

			BitmapData data = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

			Marshal.Copy(data.Scan0, bits, 0, cnt);

			bmp.UnlockBits(data);
			bmp.Dispose();

			// For example, opaque black 0xFF000000 becomes 0xFFFFFF00, a fully opaque mask, and
			// white 0xFFFFFFFF becomes 0, fully transparent.
			for (int i = 0; i < cnt; i++)
			{
				bits[i] = ~(bits[i]) << 8; // inverted red channel becomes alpha, clear color channel
			}

			return bits;
		}

		// px must have a 32 bit ARGB format with the glyph mask in the alpha channel
		// size must be the size of an image using px
		private static Image CreateColored(int[] px, int foreColorArgb, Size size)
		{
			int w = size.Width;
			int h = size.Height;
			int cnt = w * h;
			BitmapData data;

			for (int i = 0; i < cnt; i++)
			{
				// Keeps the mask alpha and replaces the colour bits, so 0xFFFFFF00 with 0x606060
				// gives 0xFF606060. This writes into the cached mask, and later calls only read
				// its alpha.
				px[i] = (px[i] & unchecked((int)0xff000000)) | foreColorArgb;
			}

			Bitmap bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			data = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);

			Marshal.Copy(px, 0, data.Scan0, cnt);

			bmp.UnlockBits(data);

			return bmp;
		}
	}
}
