using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Xaml.Document.Util;
using System.Numerics;
using GrapeCity.Documents.Text;
using System.ComponentModel;

namespace GrapeCity.Documents.Drawing
{
    /// <summary>
    /// Caches <see cref="PathEx"/> instances keyed by the corresponding
    /// <see cref="Font"/> and glyph index.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class GlyphPathCache : IGlyphPathCache, IDisposable
    {
        /// <summary>
        /// Disposes of all the managed and unmanaged resources owned by this instance.
        /// </summary>
        public void Dispose()
        {
            // Every cached path is owned by this cache and disposed here, so callers must not
            // dispose paths returned by GetGlyphPath.
            foreach (var dic in _paths.Values)
            {
                foreach (var p in dic.Values)
                    p.Dispose();
            }
            // After this the instance is unusable: any further GetGlyphPath call throws because
            // the dictionary is gone.
            _paths = null;
        }


        /// <summary>
        /// Gets a <see cref="PathEx"/> object for the specified glyph index. 
        /// </summary>
        /// <param name="graphics">The instance of <see cref="C1.Xaml.Document.Util.C1Graphics"/>.</param>
        /// <param name="font">The <see cref="Font"/> object defining the corresponding font.</param>
        /// <param name="glyphIndex">Glyph index of the glyph to return.</param>
        /// <returns></returns>
        public PathEx GetGlyphPath(C1Graphics graphics, Font font, ushort glyphIndex)
        {
            // The outer key is the font object itself, so two different font instances never share
            // glyph paths even for the same glyph index.
            if (!_paths.TryGetValue(font, out Dictionary<ushort, PathEx> d))
            {
                d = new Dictionary<ushort, PathEx>();
                _paths.Add(font, d);
            }

            if (!d.TryGetValue(glyphIndex, out PathEx p))
            {
                // The one-element arrays are reused across calls to avoid allocating per glyph;
                // this makes the cache unsafe to call from more than one thread at once.
                _glyphs[0] = glyphIndex;
                // The path is built for a single glyph at origin zero, so callers position it by
                // transform rather than by offsetting the path.
                p = graphics.CreateGlyphsPath(font, _glyphs, _glyphAdvances, 1);
                d.Add(glyphIndex, p);
            }
            return p;
        }

        public PathEx GetGlyphPath(C1Graphics graphics, CffTable font, ushort glyphIndex)
        {
            // Same caching rules as the Font overload; CFF tables are keyed in the same dictionary
            // by reference.
            if (!_paths.TryGetValue(font, out Dictionary<ushort, PathEx> d))
            {
                d = new Dictionary<ushort, PathEx>();
                _paths.Add(font, d);
            }

            if (!d.TryGetValue(glyphIndex, out PathEx p))
            {
                _glyphs[0] = glyphIndex;
                p = graphics.CreateGlyphsPath(font, _glyphs, _glyphAdvances, 1);
                d.Add(glyphIndex, p);
            }
            return p;
        }

        public PathEx GetGlyphPath(C1Graphics graphics, Type1Font font, ushort glyphIndex)
        {
            // Same caching rules as the Font overload; Type1 fonts are keyed in the same
            // dictionary by reference.
            if (!_paths.TryGetValue(font, out Dictionary<ushort, PathEx> d))
            {
                d = new Dictionary<ushort, PathEx>();
                _paths.Add(font, d);
            }

            if (!d.TryGetValue(glyphIndex, out PathEx p))
            {
                _glyphs[0] = glyphIndex;
                p = graphics.CreateGlyphsPath(font, _glyphs, _glyphAdvances, 1);
                d.Add(glyphIndex, p);
            }
            return p;
        }


        ushort[] _glyphs = new ushort[1];
        float[] _glyphVx = new float[1];
        float[] _glyphVy = new float[1];
        float[] _glyphAdvances = new float[1];
        Dictionary<object, Dictionary<ushort, PathEx>> _paths = new Dictionary<object, Dictionary<ushort, PathEx>>();
    }
}
