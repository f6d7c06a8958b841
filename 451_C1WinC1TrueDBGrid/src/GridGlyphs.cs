using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary> 
	/// Provides access to grid glyph images.
	/// </summary>
	public class GridGlyphs : IDisposable
	{
		private readonly Dictionary<GlyphType, Image> _glyphs = new Dictionary<GlyphType, Image>();
		/// <summary>
		/// Custom images override defaults per glyph. A null custom entry falls back to the default
		/// image.
		/// </summary>
		private readonly Dictionary<GlyphType, Image> _customGlyphs = new Dictionary<GlyphType, Image>();

		private readonly BaseGrid.Frame _frame;

		private bool _isDisposed;

		internal GridGlyphs(BaseGrid.Frame frame)
		{
			_frame = frame;
		}

		/// <summary>
		/// Gets or sets the image associated with the glyph type.
		/// </summary>
		public Image this[GlyphType glyph]
		{
			get { return GetGlyphImage(glyph); }
			set { SetGlyphImage(glyph, value); }
		}

		/// <summary>
		/// Sets the default image associated with the glyph type.
		/// </summary>
		internal void SetDefaultGlyphImage(GlyphType glyph, Image image)
		{
			_glyphs[glyph] = image;
		}

		internal bool IsDefault(GlyphType glyph)
		{
			return !_customGlyphs.ContainsKey(glyph) || _customGlyphs[glyph] == null;
		}

		private Image GetGlyphImage(GlyphType glyph)
		{
			if (_isDisposed)
				return null;
			if (_customGlyphs.ContainsKey(glyph) && _customGlyphs[glyph] != null)
				return _customGlyphs[glyph];
			return _glyphs.ContainsKey(glyph) ? _glyphs[glyph] : null;
		}

		private void SetGlyphImage(GlyphType glyph, Image image)
		{
			if (_isDisposed)
				return;

			_customGlyphs[glyph] = image;

			// Repaints only when the frame has a handle and is visible, so setting a glyph before
			// the grid is shown causes no repaint.
			if (_frame.IsHandleCreated && _frame.Visible)
				_frame.Invalidate();
		}

		/// <summary>
		/// Disposes objects.
		/// </summary>
		public void Dispose()
		{
			// Disposes both default and custom images, including images supplied by the caller.
			// After this, get returns null and set is ignored.
			if (!_isDisposed)
			{
				foreach (var img in _glyphs.Values)
				{
					img?.Dispose();
				}
				foreach (var img in _customGlyphs.Values)
				{
					img?.Dispose();
				}
			}
			_isDisposed = true;
		}
	}
}
