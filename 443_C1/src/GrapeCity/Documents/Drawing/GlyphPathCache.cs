/*
 * Caches glyph outlines as PathEx objects, one dictionary per font object, keyed by glyph index.
 * Each lookup finds or creates the font's dictionary, and on a miss it builds a one-glyph path
 * through the graphics object and stores it. Text.Font and Text.CffTable keys share one outer
 * dictionary, because it is keyed by object. The cache owns every path it returns, and Dispose
 * releases them all.
 */
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.BeldaTor.Util;

namespace GrapeCity.Documents.Drawing
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class GlyphPathCache : IGlyphPathCache, System.IDisposable
	{
		public void Dispose()
		{
			// Every cached path is disposed here, so callers must not keep using paths they got
			// from the cache once it is disposed.
			foreach (Dictionary<ushort, PathEx> glyphs in _paths.Values)
				foreach (PathEx path in glyphs.Values)
					path.Dispose();
			_paths = null;
		}

		/// <summary>
		/// Single-element scratch arrays reused by every lookup, so a glyph path can be built
		/// without allocating arrays, and lookups must not run at the same time.
		/// </summary>
		private ushort[] _glyphs = new ushort[1];
		private float[] _glyphVx = new float[1];
		private float[] _glyphVy = new float[1];
		private float[] _glyphAdvances = new float[1];

		public PathEx GetGlyphPath(C1Graphics graphics, Text.Font font, ushort glyphIndex)
		{
			// First sight of a font adds an empty inner dictionary, so later glyphs of the same
			// font land in that same dictionary.
			if (!_paths.TryGetValue(font, out var glyphs))
			{
				glyphs = new Dictionary<ushort, PathEx>();
				_paths.Add(font, glyphs);
			}

			if (!glyphs.TryGetValue(glyphIndex, out var path))
			{
				_glyphs[0] = glyphIndex;

				// Count 1 makes CreateGlyphsPath read only element 0 of the scratch arrays; the
				// advance array is never written here, so it stays 0.
				path = graphics.CreateGlyphsPath(font, _glyphs, _glyphAdvances, 1);

				glyphs.Add(glyphIndex, path);
			}
			return path;
		}

		public PathEx GetGlyphPath(C1Graphics graphics, Text.CffTable font, ushort glyphIndex)
		{
			if (!_paths.TryGetValue(font, out var glyphs))
			{
				glyphs = new Dictionary<ushort, PathEx>();
				_paths.Add(font, glyphs);
			}

			if (!glyphs.TryGetValue(glyphIndex, out var path))
			{
				_glyphs[0] = glyphIndex;

				path = graphics.CreateGlyphsPath(font, _glyphs, _glyphAdvances, 1);

				glyphs.Add(glyphIndex, path);
			}
			return path;
		}

		// vertical glyphs
		public PathEx GetVertGlyphPath(C1Graphics graphics, Text.Font font, ushort glyphIndex, float glyphVx, float glyphVy)
		{
			// The vertical lookups share the font's dictionary and glyph-index key with
			// GetGlyphPath, so a glyph cached by either method is returned by both.
			if (!_paths.TryGetValue(font, out var glyphs))
			{
				glyphs = new Dictionary<ushort, PathEx>();
				_paths.Add(font, glyphs);
			}

			if (!glyphs.TryGetValue(glyphIndex, out var path))
			{
				_glyphs[0] = glyphIndex;
				_glyphVx[0] = glyphVx;
				_glyphVy[0] = glyphVy;

				path = graphics.CreateGlyphsPath(font, _glyphs, _glyphAdvances, 1);

				glyphs.Add(glyphIndex, path);
			}
			return path;
		}

		public PathEx GetVertGlyphPath(C1Graphics graphics, Text.CffTable font, ushort glyphIndex, float glyphVx, float glyphVy)
		{
			if (!_paths.TryGetValue(font, out var glyphs))
			{
				glyphs = new Dictionary<ushort, PathEx>();
				_paths.Add(font, glyphs);
			}

			if (!glyphs.TryGetValue(glyphIndex, out var path))
			{
				_glyphs[0] = glyphIndex;
				_glyphVx[0] = glyphVx;
				_glyphVy[0] = glyphVy;

				path = graphics.CreateGlyphsPath(font, _glyphs, _glyphAdvances, 1);

				glyphs.Add(glyphIndex, path);
			}
			return path;
		}

		private Dictionary<object, Dictionary<ushort, PathEx>> _paths = new Dictionary<object, Dictionary<ushort, PathEx>>();
	}
}
