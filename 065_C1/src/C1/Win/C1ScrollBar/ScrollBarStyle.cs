/*
 * Implements the four keyed stores behind ScrollBarStyle: integer constants, fill colors with
 * lazily built brushes, colors with lazily built brushes and pens, and glyph images with cached
 * recolored copies. Each store sizes its arrays from the number of names in its enum and indexes
 * them by the enum value cast to int, which assumes the values run consecutively from 0. Setters
 * skip index 0, act only when the value differs, dispose any cached GDI+ object derived from the
 * old value, and call the owning style's NotifyStyleChanged. Clear methods reset entries silently
 * because the style brackets them in its own update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;


namespace C1.Win.C1ScrollBar
{
    #region ** StyleConstSet

	/// <summary>
	/// Stores the set of <see cref="StyleConst"/> constants used for ScrollBar style.
	/// </summary>
    public class StyleConstSet
    {
        /// <summary>
        /// Filled once per type from the enum; _count sizes every per-instance array.
        /// </summary>
        private static string[] _constNames;
        private static int _count;

        static StyleConstSet()
        {
            _constNames = Enum.GetNames(typeof(StyleConst));
            _count = _constNames.Length;
        }

		/// <summary>
		/// Case-insensitive ordinal match that starts at index 1, so the first enum name never
		/// matches. Null, empty or unknown input returns false with index 0. The returned position
		/// equals the enum value only if the values are consecutive from 0.
		/// </summary>
		private static bool TryParseConstName(string constName, out int styleConstIndex)
		{
		    if (!string.IsNullOrEmpty(constName))
		    {
		        for (int idx = 1; idx < _count; ++idx)
		        {
		            if (constName.Equals(_constNames[idx], StringComparison.OrdinalIgnoreCase))
		            {
		                styleConstIndex = idx;
		                return true;
		            }
		        }
		    }
		    styleConstIndex = 0;
			return false;
		}

        private ScrollBarStyle _sbStyle;
        private int[] _constants;

        internal StyleConstSet(ScrollBarStyle sbStyle)
        {
            _sbStyle = sbStyle;
            // One int per enum name, all starting at 0.
            _constants = new int[_count];
        }

        #region -properties

		/// <summary>
		/// Gets or sets the value <see cref="StyleConst"/> from the set.
		/// </summary>
        public int this[StyleConst styleConst]
        {
            get
            {
                return _constants[(int)styleConst];
            }
            // Negative input is clamped to 0, so setting -5 stores 0, and it raises nothing if the
            // entry was already 0. Writes to index 0 are ignored. An enum value outside
            // 0.._count-1 throws IndexOutOfRangeException.
            set
            {
                int key = (int)styleConst;
                if (value < 0) { value = 0; }
                if (_constants[key] != value && key > 0)
                {
                    _constants[key] = value;
                    _sbStyle.NotifyStyleChanged();
                }
            }
        }
			
		#endregion

		#region -clear

		internal void Clear()
        {
			// Zeroes every entry, index 0 included, without raising StyleChanged.
			Array.Clear(_constants, 0, _count);
        }
		#endregion
    }
    #endregion

    #region ** StyleBrushSet

	/// <summary>
	/// Stores the set of <see cref="StyleBrush"/> constants used for ScrollBar style.
	/// </summary>
    public class StyleBrushSet
    {
        private static string[] _brushNames;
        private static int _count;

        static StyleBrushSet()
        {
            _brushNames = Enum.GetNames(typeof(StyleBrush));
            _count = _brushNames.Length;
        }

		private static bool TryParseBrushName(string brushName, out int styleBrushIndex)
		{
		    if (!string.IsNullOrEmpty(brushName))
		    {
		        for (int idx = 1; idx < _count; ++idx)
		        {
		            if (brushName.Equals(_brushNames[idx], StringComparison.OrdinalIgnoreCase))
		            {
		                styleBrushIndex = idx;
		                return true;
		            }
		        }
		    }
		    styleBrushIndex = 0;
			return false;
		}

        private ScrollBarStyle _sbStyle;
        /// <summary>
        /// The two arrays are parallel: _brushes[i] is either null or a brush the set owns for
        /// entry i. A non-solid brush given to SetBrush leaves _colors[i] Empty.
        /// </summary>
        private Color[] _colors;
		private Brush[] _brushes;

        internal StyleBrushSet(ScrollBarStyle sbStyle)
        {
            _sbStyle = sbStyle;
			_colors = new Color[_count];
			_brushes = new Brush[_count];
		}

		#region -properties

		/// <summary>
		/// Returns the color from the brush set.
		/// </summary>
		public Color GetColor(StyleBrush styleBrush)
		{
		    return _colors[(int) styleBrush];
		}

		/// <summary>
		/// Changing the color disposes any cached brush in that slot, including one supplied
		/// through SetBrush, so the next GetBrush builds a SolidBrush in the new color. Setting an
		/// equal color does nothing.
		/// </summary>
		public void SetColor(StyleBrush styleBrush, Color color)
        {
			int key = (int)styleBrush;
			if (_colors[key] != color && key > 0)
			{
				_colors[key] = color;
				Brush probe = _brushes[key];
				if (probe != null)
				{
					_brushes[key] = null;
					probe.Dispose();
				}
				_sbStyle.NotifyStyleChanged();
			}
        }

        /// <summary>
        /// Takes ownership: the previous brush is disposed, and the new one is disposed on later
        /// replacement or Clear, so callers must neither dispose nor share it. A SolidBrush also
        /// updates the stored color; any other brush, or null, sets the color to Empty. Passing the
        /// same reference again does nothing.
        /// </summary>
        public void SetBrush(StyleBrush styleBrush, Brush brush)
        {
			int key = (int)styleBrush;
			Brush probe = _brushes[key];
			if (!ReferenceEquals(probe, brush) && key > 0)
			{
				_colors[key] = (brush as SolidBrush) is SolidBrush solidBrush ? solidBrush.Color : Color.Empty;
				_brushes[key] = brush;
				probe?.Dispose();
				_sbStyle.NotifyStyleChanged();
			}
        }
		#endregion

		#region -request

		/// <summary>
		/// Returns the stored brush first, otherwise builds and caches a SolidBrush from the color,
		/// otherwise returns null for an Empty color. The set owns the result, and it stays valid
		/// only until that entry changes or Clear runs.
		/// </summary>
		internal Brush GetBrush(StyleBrush styleBrush, Rectangle brushRect)
		{
			int key = (int)styleBrush;
			Brush brush = _brushes[key];
			if (brush != null)
			{
				return brush;
			}
			Color color = _colors[key];
			if (!color.IsEmpty)
			{
				brush = new SolidBrush(color);
				_brushes[key] = brush;
				return brush;
			}
			return null;
		}
		#endregion

		#region -clear

		internal void Clear()
		{
			// Starts at 1, so entry 0 keeps whatever it held.
			for (int idx = 1; idx < _count; ++idx)
			{
				_colors[idx] = Color.Empty;
				var br = _brushes[idx];
				if (br != null)
				{
					_brushes[idx] = null;
					br.Dispose();
				}
			}
		}
		#endregion
    }
    #endregion

	#region ** StyleColorSet

	/// <summary>
	/// Stores the set of <see cref="StyleColor"/> colors used for ScrollBar style.
	/// </summary>
	public class StyleColorSet
	{
        private static string[] _colorNames;
        private static int _count;

        static StyleColorSet()
        {
            _colorNames = Enum.GetNames(typeof(StyleColor));
            _count = _colorNames.Length;
        }

		private static bool TryParseColorName(string colorName, out int styleColorIndex)
		{
		    if (!string.IsNullOrEmpty(colorName))
		    {
		        for (int idx = 1; idx < _count; ++idx)
		        {
		            if (colorName.Equals(_colorNames[idx], StringComparison.OrdinalIgnoreCase))
		            {
		                styleColorIndex = idx;
		                return true;
		            }
		        }
		    }
		    styleColorIndex = 0;
			return false;
		}

		private ScrollBarStyle _sbStyle;
		private Color[] _colors;
		/// <summary>
		/// Brushes and pens are both caches derived from _colors, built on first request and owned
		/// by the set.
		/// </summary>
		private Brush[] _brushes;
		private Pen[] _pens;


		internal StyleColorSet(ScrollBarStyle sbStyle)
		{
			_sbStyle = sbStyle;
			_colors = new Color[_count];
			_brushes = new Brush[_count];
			_pens = new Pen[_count];
		}

		#region -properties

		/// <summary>
		/// Gets or sets the value <see cref="Color"/> from the set.
		/// </summary>
		public Color this[StyleColor styleColor]
		{
			get
			{
				return _colors[(int)styleColor];
			}
			set
			{
				int key = (int)styleColor;
				// Both derived objects are disposed so that GetPen and GetBrush rebuild them in
				// the new color; an equal color or index 0 is ignored.
				if (_colors[key] != value && key > 0)
				{
					_colors[key] = value;
					var br = _brushes[key];
					if (br != null)
					{
						_brushes[key] = null;
						br.Dispose();
					}
					var pn = _pens[key];
					if (pn != null)
					{
						_pens[key] = null;
						pn.Dispose();
					}
					_sbStyle.NotifyStyleChanged();
				}
			}
		}
		#endregion

		#region -request

		/// <summary>
		/// Builds a 1-pixel Pen on first request and caches it, or returns null when the color is
		/// Empty. The set owns the pen, so callers must not dispose it.
		/// </summary>
		public Pen GetPen(StyleColor styleColor)
		{
			int key = (int)styleColor;
			Pen pen = _pens[key];
			if (pen == null)
			{
				Color color = _colors[key];
				if (!color.IsEmpty)
				{
					pen = new Pen(color);
					_pens[key] = pen;
				}
			}
			return pen;
		}

		/// <summary>
		/// Same lazy, cached scheme as GetPen, with a SolidBrush.
		/// </summary>
		public Brush GetBrush(StyleColor styleColor)
		{
			int key = (int)styleColor;
			Brush brush = _brushes[key];
			if (brush == null)
			{
				Color color = _colors[key];
				if (!color.IsEmpty)
				{
					brush = new SolidBrush(color);
					_brushes[key] = brush;
				}
			}
			return brush;
		}
		#endregion

		#region -clear

		internal void Clear()
		{
			for (int idx = 1; idx < _count; ++idx)
			{
				_colors[idx] = Color.Empty;
				var br = _brushes[idx];
				if (br != null)
				{
					_brushes[idx] = null;
					br.Dispose();
				}
				var pn = _pens[idx];
				if (pn != null)
				{
					_pens[idx] = null;
					pn.Dispose();
				}
			}
		}
		#endregion
	}
	#endregion

    #region ** StyleGlyphSet

	/// <summary>
	/// Stores the set of <see cref="StyleGlyph"/> glyphs used for ScrollBar style.
	/// </summary>
    public class StyleGlyphSet
    {
        private static string[] _glyphNames;
        private static int _count;

        static StyleGlyphSet()
        {
            _glyphNames = Enum.GetNames(typeof(StyleGlyph));
            _count = _glyphNames.Length;
        }

        private static bool TryParseGlyphName(string glyphName, out int styleGlyphIndex)
        {
            if (!string.IsNullOrEmpty(glyphName))
            {
                for (int idx = 1; idx < _count; ++idx)
                {
                    if (glyphName.Equals(_glyphNames[idx], StringComparison.OrdinalIgnoreCase))
                    {
                        styleGlyphIndex = idx;
                        return true;
                    }
                }
            }
            styleGlyphIndex = 0;
            return false;
        }
		
		private ScrollBarStyle _sbStyle;
		private Image[] _glyphs;
		/// <summary>
		/// _owns marks the images the set must dispose. _scans caches each glyph's pixels in the
		/// form produced by PrepareScan, and _sizes holds their dimensions. _coloredCache maps a
		/// glyph-and-RGB key to a recolored bitmap owned by the set.
		/// </summary>
		private BitArray _owns;
		private int[][] _scans;
        private Size[] _sizes;
		private Dictionary<int, Image> _coloredCache = new Dictionary<int, Image>();

		internal StyleGlyphSet(ScrollBarStyle sbStyle)
		{
			_sbStyle = sbStyle;
            _glyphs = new Image[_count];
			_owns = new BitArray(_count);
			_scans = new int[_count][];
			_sizes = new Size[_count];
		}

		#region -properties

        /// <summary>
        /// Gets the <see cref="Image">image</see> from the set.
        /// </summary>
        public Image this[StyleGlyph styleGlyph]
        {
            get
            {
                return _glyphs[(int)styleGlyph];
            }
        }

		/// <summary>
		/// Updates the glyph in the set.
		/// </summary>
		public void Update(StyleGlyph styleGlyph, Image img, bool owns)
		{
			// Index 0 is ignored. The ownership flag is recorded even when img is the same
			// reference, and it is always false for a null image. A new image clears the whole
			// colored cache, which mixes all glyphs, drops this glyph's scan, and disposes the old
			// image only if the set owned it.
			int key = (int)styleGlyph;
			if (key > 0)
			{
				Image old = _glyphs[key];
				bool wasOwn = _owns[key];

				_owns[key] = owns && (img != null);

				if (!ReferenceEquals(old, img))
				{
					_glyphs[key] = img;
					if (_coloredCache.Count > 0)
					{
						ClearColoredCache();
					}
					_scans[key] = null;
					if (wasOwn)
					{
						old.Dispose();
					}
					_sbStyle.NotifyStyleChanged();
				}
			}
		}
		#endregion

		#region -request

		/// <summary>
		/// Returns the glyph redrawn in foreColor, cached per glyph and RGB; the color's alpha is
		/// ignored. An Empty color or a missing glyph returns null, and that null is not cached.
		/// The cache owns the returned images and disposes them when any glyph changes or Clear
		/// runs.
		/// </summary>
		public Image GetColored(StyleGlyph styleGlyph, Color foreColor)
		{
			if (foreColor.IsEmpty)
			{
				return null;
		    }
		    int key = (int)styleGlyph;
			int rgb = foreColor.ToArgb() & 0xffffff;
			// The glyph index goes into the top byte and the RGB into the low 24 bits. Example:
			// key 3 with (96,96,96) gives rgb 0x606060 and cacheKey 0x03606060.
			int cacheKey = (key << 24) | rgb;
			Image img;
			if (!_coloredCache.TryGetValue(cacheKey, out img))
			{
                img = _glyphs[key];
			    if (img != null)
			    {
			        int[] scan = _scans[key];
			        if (scan == null)
			        {
			            int w = img.Width;
			            int h = img.Height;
			            _sizes[key] = new Size(w, h);
			            // Built once per glyph image and then reused for every color.
			            scan = PrepareScan(img, w, h);
			            _scans[key] = scan;
			        }
                    // Rewrites the low 24 bits of the shared scan in place but leaves the top byte
                    // intact, so the scan stays valid for later colors.
                    img = GenerateColoredGlyph(scan, rgb, _sizes[key]);
                    _coloredCache.Add(cacheKey, img);
                }
            }
			return img;
		}

		/// <summary>
		/// Prefers the size recorded when the scan was built, then the image's own size, then
		/// Size.Empty for a missing glyph.
		/// </summary>
		public Size GetSize(StyleGlyph styleGlyph)
		{
			int key = (int)styleGlyph;
			int[] scan = _scans[key];
			if (scan != null)
			{
				return _sizes[key];
			}

			Image img = _glyphs[key];
			if (img != null)
			{
				return new Size(img.Width, img.Height);
			}
			return Size.Empty;
		}
		#endregion

		#region -clear

		/// <summary>
		/// Owned images are disposed and all slots nulled. _sizes is not reset, but GetSize reads
		/// it only while a scan exists.
		/// </summary>
		internal void Clear()
		{
			if (_coloredCache.Count > 0)
			{
				ClearColoredCache();
			}
			for (int idx = 1; idx < _count; ++idx)
			{
				_scans[idx] = null;
				Image img = _glyphs[idx];
				_glyphs[idx] = null;
				if (_owns[idx])
				{
					img.Dispose();
				}
			}
			_owns.SetAll(false);
		}

		/// <summary>
		/// Disposes every cached recolored bitmap, so images handed out earlier by GetColored
		/// become unusable.
		/// </summary>
		private void ClearColoredCache()
		{
			foreach (var pair in _coloredCache)
			{
				if (pair.Value != null)
				{
					pair.Value.Dispose();
				}
			}
			_coloredCache.Clear();
		}
		#endregion

		#region -image helpers

		/// <summary>
		/// Draws the source into a 32bpp ARGB bitmap of the given size so every format yields the
		/// same pixel layout. It copies the pixels out and keeps each one as its bitwise complement
		/// shifted left by 8. The top byte then holds 255 minus the source red channel, and the low
		/// 24 bits are zero.
		/// </summary>
		private static int[] PrepareScan(Image srcImage, int w, int h)
		{
			int total = w * h;
			int[] scan = new int[total];
			using (Bitmap bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb))
			{
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.DrawImage(srcImage, 0, 0, w, h);
				}
				// At 32 bits per pixel each row is exactly w ints, so a single contiguous copy of
				// w*h ints reads the whole image.
				BitmapData bd = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				Marshal.Copy(bd.Scan0, scan, 0, total);
				bmp.UnlockBits(bd);
			}
			for (int i = 0; i < total; i++)
			{
				// Example: 0xFF404040 complements to 0x00BFBFBF and shifts to 0xBFBFBF00, giving
				// alpha 0xBF.
				scan[i] = ~(scan[i]) << 8;
			}
			return scan;
		}

		/// <summary>
		/// Keeps each alpha byte from the scan, writes c into RGB, and copies the result into a new
		/// ARGB bitmap that the caller owns. Example: scan value 0xBFBFBF00 with c 0x606060 becomes
		/// 0xBF606060, a gray pixel at alpha 191, so darker source pixels become more opaque.
		/// </summary>
		private static Image GenerateColoredGlyph(int[] scan, int c, Size sz)
		{
			int total = sz.Width * sz.Height;
			for (int i = 0; i < total; i++)
			{
				scan[i] = (scan[i] & unchecked((int)0xff000000)) | c;
			}
			var bmp = new Bitmap(sz.Width, sz.Height, PixelFormat.Format32bppArgb);
			var bd = bmp.LockBits(new Rectangle(0, 0, sz.Width, sz.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			Marshal.Copy(scan, 0, bd.Scan0, total);
			bmp.UnlockBits(bd);
			return bmp;
		}
		#endregion
	}
    #endregion
}
