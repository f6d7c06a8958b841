/*
 * Holds the DirectWrite objects shared by PDF text rendering: one shared factory, the system font
 * collection, the embedded font loader and a text helper. The helper caches a FontInfo per name,
 * weight, stretch and style. GetFontRenderer caches one FontRenderer per PDF font. Static helpers
 * translate PDF weight and stretch values into DirectWrite ones. Dispose releases the caches first
 * and the factory last, because the font loader must unregister from a live factory.
 */
using System;
using System.Collections.Generic;
using C1.Util.DX;
using C1.Util.DX.DirectWrite;
using C1.Xaml.Pdf.Reader.Font;
using Windows.Foundation;
using Bool = C1.Util.DX.Bool;
using Reader = C1.Xaml.Pdf.Reader;

namespace C1.Xaml.Document.Pdf
{
    partial class PdfRenderer : IDisposable
    {
        /// <summary>
        /// Keeps a font face with its metrics in font design units; divide by DesignUnitsPerEm and
        /// multiply by the font size to get a distance. For example, SpaceWidth 512 with 2048 units
        /// per em at 12 points gives 3 points.
        /// </summary>
        public class FontInfo : IDisposable
        {
            public FontFace1 FontFace;
            public short DesignUnitsPerEm;
            public int Ascent;
            public int Descent;
            public int SpaceWidth;

            /// <summary>
            /// Destructor.
            /// </summary>
            ~FontInfo()
            {
                Dispose(false);
            }

            /// <summary>
            /// Removes unmanaged resources.
            /// </summary>
            protected void Dispose(bool disposing)
            {
                // Clearing FontFace makes a second Dispose, or the finalizer after Dispose, do
                // nothing.
                if (FontFace != null)
                {
                    FontFace.Dispose();
                    FontFace = null;
                }
            }

            /// <summary>
            /// Releases the unmanaged resources used by the object and optionally releases the managed resources.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Looks up system fonts by name and style and keeps the metrics of each match, so repeated
        /// requests for one style reuse a single face.
        /// </summary>
        public class DWTextHelper : IDisposable
        {
            PdfRenderer _owner;
            Dictionary<Key, FontInfo> _fonts = new Dictionary<Key, FontInfo>();

            /// <summary>
            /// All four parts must match for a cache hit; the hash XORs the name hash with the
            /// three enum values, so Name must not be null.
            /// </summary>
            private struct Key : IEquatable<Key>
            {
                public readonly string Name;
                public readonly FontWeight Weight;
                public readonly FontStretch Stretch;
                public readonly FontStyle Style;

                public Key(string name, FontWeight weight, FontStretch stretch, FontStyle style)
                {
                    Name = name;
                    Weight = weight;
                    Stretch = stretch;
                    Style = style;
                }

                public bool Equals(Key other)
                {
                    return Name == other.Name && Weight == other.Weight && Style == other.Style && Stretch == other.Stretch;
                }

                public override bool Equals(object obj)
                {
                    if (!(obj is Key)) return false;
                    return Equals((Key)obj);
                }

                public override int GetHashCode()
                {
                    return Name.GetHashCode() ^ (int)Weight ^ (int)Style ^ (int)Stretch;
                }
            }

            public DWTextHelper(PdfRenderer owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// Destructor.
            /// </summary>
            ~DWTextHelper()
            {
                Dispose(false);
            }

            /// <summary>
            /// Removes unmanaged resources.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                // Runs on both paths, including the finalizer, releasing every cached face and
                // emptying the cache.
                foreach (var v in _fonts)
                    v.Value.Dispose();
                _fonts.Clear();
            }

            /// <summary>
            /// Releases the unmanaged resources used by the object and optionally releases the managed resources.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// On a cache miss, the method finds the family by name in the system collection and
            /// takes its closest font for the requested style. When the name is unknown, it returns
            /// null, and the miss is not cached, so each later call searches again.
            /// </summary>
            public FontInfo GetFontInfo(string name, FontWeight weight, FontStyle style, FontStretch stretch)
            {
                var key = new Key(name, weight, stretch, style);
                FontInfo fi;
                if (_fonts.TryGetValue(key, out fi))
                    return fi;
                int i;
                if (!_owner._systemFontCollection.FindFamilyName(name, out i))
                {
                    return fi;
                }
                // Family, font and first face are disposed here; the FontFace1 obtained by
                // QueryInterface holds its own reference and outlives them.
                using (var ff = _owner._systemFontCollection.GetFontFamily(i))
                using (var f = ff.GetFirstMatchingFont(weight, stretch, style))
                {
                    fi = new FontInfo();
                    FontMetrics fm;
                    using (var ff2 = f.CreateFontFace())
                    {
                        fi.FontFace = ff2.QueryInterface<FontFace1>();
                        // Measures the space character (U+0020) by its design advance width, using
                        // horizontal metrics.
                        var glyphIndices = ff2.GetGlyphIndices(new int[] { 0x0020 });
                        var gms = ff2.GetDesignGlyphMetrics(glyphIndices, false);
                        fi.SpaceWidth = gms[0].AdvanceWidth;
                    }
                    f.GetMetrics(out fm);
                    fi.DesignUnitsPerEm = fm.DesignUnitsPerEm;
                    fi.Ascent = fm.Ascent;
                    fi.Descent = fm.Descent;
                    _fonts.Add(key, fi);
                    return fi;
                }
            }
        }

        public DWTextHelper TextHelper;
        EmbeddedFontLoader _fontLoader;
        FontCollection _systemFontCollection;
        Factory _factory;
        /// <summary>
        /// Keyed by the reader's font object, so each PDF font gets at most one renderer.
        /// </summary>
        Dictionary<Reader.Font.FontBase, FontRenderer> _fontRenderers = new Dictionary<Reader.Font.FontBase, FontRenderer>();

        public PdfRenderer()
        {
            // A shared factory, with a system collection that does not check for font updates.
            _factory = Factory.Create(FactoryType.Shared);
            _fontLoader = new EmbeddedFontLoader(_factory);
            _systemFontCollection = _factory.GetSystemFontCollection(Bool.False);
            TextHelper = new DWTextHelper(this);
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~PdfRenderer()
        {
            Dispose(false);
        }

        /// <summary>
        /// Removes unmanaged resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path releases anything. Renderers, the helper and the loader go
            // before the system collection and the factory, since the loader unregisters itself
            // from that factory.
            if (disposing)
            {
                foreach (var v in _fontRenderers)
                    v.Value.Dispose();
                _fontRenderers.Clear();
                if (TextHelper != null)
                {
                    TextHelper.Dispose();
                    TextHelper = null;
                }
                if (_fontLoader != null)
                {
                    _fontLoader.Dispose();
                    _fontLoader = null;
                }
                if (_systemFontCollection != null)
                {
                    _systemFontCollection.Dispose();
                    _systemFontCollection = null;
                }
                if (_factory != null)
                {
                    _factory.Dispose();
                    _factory = null;
                }
            }
        }

        /// <summary>
        /// Maps a PDF weight to a DirectWrite weight. Heavy maps to Bold, and Normal or any
        /// unlisted value maps to Regular.
        /// </summary>
        public static FontWeight PdfFontWeightToDWFontWeight(Reader.PdfFontWeight fw)
        {
            switch (fw)
            {
                case Reader.PdfFontWeight.Thin: // Thin
                    return FontWeight.Thin;
                case Reader.PdfFontWeight.Extra_Light: // Extra light
                    return FontWeight.ExtraLight;
                case Reader.PdfFontWeight.Light: // Light
                    return FontWeight.Light;
                case Reader.PdfFontWeight.Medium: // Medium
                    return FontWeight.Medium;
                case Reader.PdfFontWeight.Semi_Bold: // Semi-bold
                    return FontWeight.SemiBold;
                case Reader.PdfFontWeight.Bold: // Bold
                    return FontWeight.Bold;
                case Reader.PdfFontWeight.Extra_Bold: // Extra bold
                    return FontWeight.ExtraBold;
                case Reader.PdfFontWeight.Heavy: // Heavy
                    return FontWeight.Bold;
                case Reader.PdfFontWeight.Normal: // Normal
                default:
                    return FontWeight.Regular;
            }
        }

        /// <summary>
        /// Each named PDF stretch maps to the DirectWrite stretch of the same name; Normal and any
        /// unlisted value give Normal.
        /// </summary>
        public static FontStretch PdfFontStretchToDWFontStretch(Reader.PdfFontStretch fs)
        {
            switch (fs)
            {
                case Reader.PdfFontStretch.Condensed:
                    return FontStretch.Condensed;
                case Reader.PdfFontStretch.Expanded:
                    return FontStretch.Expanded;
                case Reader.PdfFontStretch.Extra_Condensed:
                    return FontStretch.ExtraCondensed;
                case Reader.PdfFontStretch.Extra_Expanded:
                    return FontStretch.ExtraExpanded;
                case Reader.PdfFontStretch.Semi_Condensed:
                    return FontStretch.SemiCondensed;
                case Reader.PdfFontStretch.Semi_Expanded:
                    return FontStretch.SemiExpanded;
                case Reader.PdfFontStretch.Ultra_Condensed:
                    return FontStretch.UltraCondensed;
                case Reader.PdfFontStretch.Ultra_Expanded:
                    return FontStretch.UltraExpanded;
                case Reader.PdfFontStretch.Normal: // Normal
                default:
                    return FontStretch.Normal;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Creates the renderer for a font on first request and returns the cached one afterwards;
        /// all of them are disposed with this renderer.
        /// </summary>
        public FontRenderer GetFontRenderer(FontBase font)
        {
            FontRenderer fr;
            if (_fontRenderers.TryGetValue(font, out fr))
                return fr;
            fr = FontRenderer.Create(this, font);
            _fontRenderers.Add(font, fr);
            return fr;
        }

        public Factory Factory {
            get { return _factory; }
        }

        public EmbeddedFontLoader FontLoader {
            get { return _fontLoader; }
        }
    }
}
