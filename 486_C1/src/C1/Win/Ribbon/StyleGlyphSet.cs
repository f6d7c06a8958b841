/*
 * Keeps one image per StyleGlyph value for a RibbonStyle and produces recolored, optionally
 * mirrored copies of those images. Update and UpdateForDpi replace a slot and keep a DPI baseline
 * copy. They then drop that glyph's pixel data and the whole recolored cache, dispose the old
 * image if the set owned it, and call LinkerChanged on the style. GetColored turns a glyph into a
 * cached pixel array whose alpha comes from the glyph's darkness, paints a chosen RGB through it,
 * and caches the bitmap by glyph, color and mirroring. Slot 0 is never filled, updated or reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Bitmap = System.Drawing.Bitmap;
using Graphics = System.Drawing.Graphics;
using SizeType = System.Drawing.Imaging.PixelFormat;
using Rectangle = System.Drawing.Rectangle;
using C1.Framework;

namespace C1.Win.Ribbon
{
	/// <summary>
	/// Represents glyph set, linked with common <see cref="RibbonStyle"/>.
	/// </summary>
	public class StyleGlyphSet
	{
		// static members
		static string[] _names;
		/// <summary>
		/// Count of StyleGlyph names, used as the length of every per-glyph array below.
		/// </summary>
		static int _total;

		static StyleGlyphSet()
		{
			_names = Enum.GetNames(typeof(StyleGlyph));
			_total = _names.Length;
		}

		/// <summary>
		/// Case-insensitive name lookup that skips index 0; on null, empty or unknown text it
		/// returns false with index 0.
		/// </summary>
		static bool ParseGlyph(string s, out int index)
		{
			if (!string.IsNullOrEmpty(s))
			{
				for (int i = 1; i < StyleGlyphSet._total; i++)
				{
					if (s.Equals(StyleGlyphSet._names[i], StringComparison.OrdinalIgnoreCase))
					{
						index = i;
						return true;
					}
				}
			}

			index = 0;
			return false;
		}

		// instances
		RibbonStyle _style;
		/// <summary>
		/// Current image per glyph index.
		/// </summary>
		Image[] _glyphs;
		/// <summary>
		/// Bit set when this set must dispose the matching entry of _glyphs on replacement or
		/// reset.
		/// </summary>
		BitArray _owners;
		/// <summary>
		/// Cached pixel array per glyph built by FromImage; null means it must be rebuilt, and
		/// _sizes and _rtlFlip describe the cached array.
		/// </summary>
		int[][] _data;
		BitArray _rtlFlip;
		Size[] _sizes;

		/// <summary>
		/// Copies of the images passed to Update, used as the base that UpdateForDpi scales from;
		/// disposed on replacement and reset.
		/// </summary>
		Image[] _minDpis;

		/// <summary>
		/// Recolored bitmaps keyed as built in GetColored; they are all disposed together whenever
		/// any glyph changes.
		/// </summary>
		Dictionary<int, Image> _coloredGlyphs = new Dictionary<int, Image>();

		internal StyleGlyphSet(RibbonStyle style)
		{
			_style = style;
			_glyphs = new Image[StyleGlyphSet._total];
			_minDpis = new Image[StyleGlyphSet._total];
			_owners = new BitArray(StyleGlyphSet._total, false);
			_data = new int[StyleGlyphSet._total][];
			_rtlFlip = new BitArray(StyleGlyphSet._total, false);
			_sizes = new Size[StyleGlyphSet._total];
		}

		/// <summary>
		/// Gets <b>Image</b> object, storing the style's glyph.
		/// </summary>
		public Image this[StyleGlyph styleGlyph]
		{
			get { return _glyphs[(int)styleGlyph]; }
		}

		/// <summary>
		/// Sets glyph for specified style.
		/// </summary>
		/// <param name="styleGlyph">Specifies which glyph will be changed.</param>
		/// <param name="img">New glyph.</param>
		/// <param name="owns">Shows wether glyph is owned by style linker.</param>
		public void Update(StyleGlyph styleGlyph, Image img, bool owns)
		{
			int glyphIndex = (int)styleGlyph;
			// Values of 0 or below are ignored, so slot 0 stays empty.
			if (glyphIndex <= 0)
				return;

			Image oldImg = _glyphs[glyphIndex];
			bool oldOwns = _owners[glyphIndex];

			// A null image is never marked as owned, so later disposal never touches a null entry.
			_owners[glyphIndex] = owns && (img != null);
			if (!ReferenceEquals(oldImg, img))
			{
				// change glyph:
				_glyphs[glyphIndex] = img;
				_minDpis[glyphIndex]?.Dispose();
				_minDpis[glyphIndex] = ImageCloner.Clone(img);
				// Recolored bitmaps of every glyph are dropped, not only this one, because the
				// cache is a single flat dictionary.
				if (_coloredGlyphs.Count > 0)
					ClearColoredGlyphs();
				// Forces GetColored and GetSize to read the new image.
				_data[glyphIndex] = null;
				if (oldOwns)
					oldImg.Dispose();
				_style.LinkerChanged();
			}
		}

		internal void UpdateForDpi(StyleGlyph styleGlyph, Image image, int dpi, ISupportDpi owner)
		{
			var index0 = (int)styleGlyph;
			if (index0 <= 0)
				return;
			// Works on a fresh clone so the baseline in _minDpis stays intact for later DPI
			// changes.
			var minDpi = ImageCloner.Clone(_minDpis[index0]);
			// Scaling happens only when the target DPI exceeds the baseline's horizontal
			// resolution; e.g. a 96 dpi baseline is scaled for 144 but reused as it is for 96.
			if (dpi > minDpi.HorizontalResolution)
			{
				var bitmap = (Bitmap)minDpi;
				owner.ScaleBitmapLogicalToDevice(ref bitmap);
				minDpi = bitmap;
			}
			var oldImage = _glyphs[index0];
			var flag = _owners[index0];
			// Ownership carries over only from the previous image's flag.
			_owners[index0] = _owners[index0] && minDpi != null;
			if (ReferenceEquals(oldImage, minDpi))
				return;
			_glyphs[index0] = minDpi;
			if (_coloredGlyphs.Count > 0)
				ClearColoredGlyphs();
			_data[index0] = null;
			if (flag)
				oldImage.Dispose();
			_style.LinkerChanged();
		}

		/// <summary>
		/// Creates vector icon for the specified style glyph.
		/// </summary>
		/// <param name="styleGlyph">Specifies vector icon to creates.</param>
		public C1PathIcon CreateIcon(StyleGlyph styleGlyph)
		{
			switch (styleGlyph)
			{
				case StyleGlyph.CloseButton:
					// Caption button icons are 10x10 path icons, with smoothing following the
					// Direct2D renderer setting.
					return new C1PathIcon() { Data = C1IconTemplate.CloseButton, Size = new Size(10, 10), AllowSmoothing = C1VectorIcon.UseDirect2DRenderer};
				case StyleGlyph.RestoreButton:
					return new C1PathIcon() { Data = C1IconTemplate.RestoreButton, Size = new Size(10, 10), AllowSmoothing = C1VectorIcon.UseDirect2DRenderer };
				case StyleGlyph.MinimizeButton:
					return new C1PathIcon() { Data = C1IconTemplate.MinimizeButton, Size = new Size(10, 10), AllowSmoothing = C1VectorIcon.UseDirect2DRenderer };
				case StyleGlyph.MaximizeButton:
					return new C1PathIcon() { Data = C1IconTemplate.MaximizeButton, Size = new Size(10, 10), AllowSmoothing = C1VectorIcon.UseDirect2DRenderer };
				case StyleGlyph.HelpButton:
					// The help path is defined in a 26x26 view box and drawn into the same 10x10
					// size.
					return new C1PathIcon() { Data = C1IconTemplate.HelpButton, Size = new Size(10, 10), ViewBox=new Rectangle(0, 0, 26, 26), AllowSmoothing = C1VectorIcon.UseDirect2DRenderer };
				default:
					// Other glyphs get an empty icon.
					return new C1PathIcon();
			}
		}

		/// <summary>
		/// Tries to get colored glyph. A glyph might have special state - RightToLeft.
		/// </summary>
		/// <param name="styleGlyph">Specifies which glyph to use.</param>
		/// <param name="foreColor">
		/// Specifies what color is required. If this value is equal to <see cref="Color.Empty"/>, an
		/// original glyph will be returned.
		/// </param>
		/// <param name="flipRtl">Specifies whether the glyph is mirrored for right-to-left layout.</param>
		public Image GetColored(StyleGlyph styleGlyph, Color foreColor, bool flipRtl)
		{
			int glyphIndex = (int)styleGlyph;
			// Alpha is dropped, so colors that differ only in alpha share one cached bitmap.
			int color = foreColor.ToArgb() & 0xFFFFFF;					// 3 bytes for color
			// Example: glyph index 3 with red 0xFF0000 gives key 0x03FF0000; when mirrored, the
			// key is negated to -0x03FF0000.
			int resultIndex = ((int)styleGlyph << 24) | color;			// other is for glyph index.

			if (flipRtl)
				resultIndex = -resultIndex;

			Image res;
			if (!_coloredGlyphs.TryGetValue(resultIndex, out res))
			{
				res = _glyphs[glyphIndex];
				// A missing glyph returns null, and nothing is cached.
				if (res != null)
				{
					int[] argb = _data[glyphIndex];

					// Pixel data is kept for one mirroring at a time, so alternating flipRtl
					// rebuilds it.
					if (argb == null || _rtlFlip[glyphIndex] != flipRtl)
					{
						int width = res.Width;
						int height = res.Height;
						_sizes[glyphIndex] = new Size(width, height);
						argb = FromImage(res, width, height, flipRtl);
						_data[glyphIndex] = argb;
						_rtlFlip[glyphIndex] = flipRtl;
					}

					// ToImage overwrites the RGB bytes of the cached array but keeps its alpha
					// byte, which is all that later calls read.
					res = ToImage(argb, color, _sizes[glyphIndex]);
					_coloredGlyphs.Add(resultIndex, res);
				}
			}

			return res;
		}

		/// <summary>
		/// Tries to get size of the glyph.
		/// </summary>
		/// <param name="styleGlyph">Specifies which glyph to use.</param>
		public Size GetSize(StyleGlyph styleGlyph)
		{
			var glyphIndex = (int)styleGlyph;
			// Once pixel data exists, the size recorded with it is returned.
			if (_data[glyphIndex] != null)
				return _sizes[glyphIndex];
			Image image = _glyphs[glyphIndex];
			if (image != null)
				return new Size(image.Width, image.Height);
			return Size.Empty;
		}

		/// <summary>
		/// Disposes all cached and owned images and empties slots 1 onward, leaving the set as it
		/// was after construction.
		/// </summary>
		internal void Reset()
		{
			if (_coloredGlyphs.Count > 0)
				ClearColoredGlyphs();
			for (int i = 1; i < _total; i++)
			{
				_data[i] = null;
				Image image = _glyphs[i];
				_glyphs[i] = null;
				if (_owners[i])
					image.Dispose();
				_minDpis[i]?.Dispose();
				_minDpis[i] = null;
			}
			_owners.SetAll(false);
		}

		void ClearColoredGlyphs()
		{
			foreach (var kv in _coloredGlyphs)
			{
				if (kv.Value != null)
					kv.Value.Dispose();
			}
			_coloredGlyphs.Clear();
		}

		/// <summary>
		/// Renders the image at width x height into a 32bpp ARGB bitmap, mirrors it if asked, and
		/// reads the pixels as 0xAARRGGBB ints.
		/// </summary>
		static int[] FromImage(Image image, int width, int height, bool rtlFlip)
		{
			int size = width * height;
			int[] res = new int[size];

			Bitmap tmp = new Bitmap(width, height, SizeType.Format32bppArgb);
			using (Graphics gs = Graphics.FromImage(tmp))
			{
				gs.DrawImage(image, 0, 0, width, height);
			}

			if (rtlFlip)
				tmp.RotateFlip(RotateFlipType.RotateNoneFlipX);

			System.Drawing.Imaging.BitmapData bdata = tmp.LockBits(
				new Rectangle(0, 0, width, height),
				System.Drawing.Imaging.ImageLockMode.ReadOnly,
				SizeType.Format32bppArgb);

			System.Runtime.InteropServices.Marshal.Copy(bdata.Scan0, res, 0, size);

			tmp.UnlockBits(bdata);
			tmp.Dispose();

			for (int index = 0; index < size; index++)
				res[index] = ~res[index] << 8;
			return res;
		}

		/// <summary>
		/// Builds a new bitmap that the caller owns; every pixel gets the given RGB, with its alpha
		/// taken from data.
		/// </summary>
		static Image ToImage(int[] data, int color, Size sz)
		{
			int size = sz.Width * sz.Height;
			for (int index = 0; index < size; index++)
				data[index] = (data[index] & unchecked((int)0xFF000000)) | color;

			Bitmap tmp = new Bitmap(sz.Width, sz.Height, SizeType.Format32bppArgb);
			System.Drawing.Imaging.BitmapData bdata = tmp.LockBits(
				new Rectangle(0, 0, sz.Width, sz.Height),
				System.Drawing.Imaging.ImageLockMode.WriteOnly,
				SizeType.Format32bppArgb);
			System.Runtime.InteropServices.Marshal.Copy(data, 0, bdata.Scan0, size);

			tmp.UnlockBits(bdata);
			return tmp;
		}
	}
}
