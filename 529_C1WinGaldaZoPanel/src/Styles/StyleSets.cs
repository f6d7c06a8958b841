using System;
using System.Drawing;
using System.Drawing.Imaging;
using C1.Framework;
using C1.Win.C1Themes;

namespace C1.Win.GaldaZoPanel
{
    // The value sets of the panel's InputStyle (colours, brushes, glyphs, metrics, flags, fonts), written from their
    // callers: GaldaZoPanel.UpdateInputStyle writes them from a theme, the elements' UpdateStyle reads them. Each set
    // has one slot per member of its enum, indexed by its value; slot 0 (None) is never set. A change raises the
    // owner's StyleChanged (once per BeginUpdate/EndUpdate batch).

    /// <summary>The style's colours; a colour also serves as a cached solid brush or brush provider.</summary>
    public class StyleColorSet
    {
        private static readonly int _count = Enum.GetNames(typeof(StyleColor)).Length;
        private readonly InputStyle _style;
        private readonly Color[] _colors = new Color[_count];
        private readonly Brush[] _brushes = new Brush[_count];
        private readonly ColorBrushProvider[] _providers = new ColorBrushProvider[_count];

        internal StyleColorSet(InputStyle style)
        {
            _style = style;
        }

        internal Color this[StyleColor styleColor]
        {
            get { return _colors[(int)styleColor]; }
            set
            {
                int i = (int)styleColor;
                if (i > 0 && _colors[i] != value)
                {
                    _colors[i] = value;
                    if (_brushes[i] != null)
                    {
                        _brushes[i].Dispose();
                        _brushes[i] = null;
                    }
                    _style.RaiseStyleChanged();
                }
            }
        }

        /// <summary>A solid brush of the colour, made once and kept until the colour changes.</summary>
        internal Brush GetBrush(StyleColor styleColor)
        {
            int i = (int)styleColor;
            if (_brushes[i] == null)
                _brushes[i] = new SolidBrush(_colors[i]);
            return _brushes[i];
        }

        /// <summary>A provider that reads the colour when the element paints, so a later change shows.</summary>
        internal IBrushProvider GetBrushProvider(StyleColor styleColor)
        {
            int i = (int)styleColor;
            if (_providers[i] == null)
                _providers[i] = new ColorBrushProvider(this, styleColor);
            return _providers[i];
        }

        internal void Clear()
        {
            for (int i = 0; i < _count; i++)
            {
                _colors[i] = Color.Empty;
                if (_brushes[i] != null)
                {
                    _brushes[i].Dispose();
                    _brushes[i] = null;
                }
            }
        }

        private sealed class ColorBrushProvider : IBrushProvider
        {
            private readonly StyleColorSet _set;
            private readonly StyleColor _color;

            internal ColorBrushProvider(StyleColorSet set, StyleColor color)
            {
                _set = set;
                _color = color;
            }

            public bool DisposeBrushAfterUse
            {
                get { return false; }
            }

            public Brush GetBrush(Rectangle brushRect)
            {
                return _set.GetBrush(_color);
            }

            public Color GetBrushColor()
            {
                return _set[_color];
            }
        }
    }

    /// <summary>The style's background brushes: a plain colour (set by the palette) or a theme brush.</summary>
    public class StyleBrushSet
    {
        private static readonly int _count = Enum.GetNames(typeof(StyleBrush)).Length;
        private readonly InputStyle _style;
        private readonly Color[] _colors = new Color[_count];
        private readonly ThemeBrushBase[] _themeBrushes = new ThemeBrushBase[_count];
        private readonly BrushProvider[] _providers = new BrushProvider[_count];

        internal StyleBrushSet(InputStyle style)
        {
            _style = style;
        }

        internal Color GetColor(StyleBrush styleBrush)
        {
            return _colors[(int)styleBrush];
        }

        internal void SetColor(StyleBrush styleBrush, Color color)
        {
            int i = (int)styleBrush;
            if (i > 0 && (_colors[i] != color || _themeBrushes[i] != null))
            {
                _colors[i] = color;
                _themeBrushes[i] = null;
                _style.RaiseStyleChanged();
            }
        }

        /// <summary>A theme's brush for the slot; it replaces the palette colour.</summary>
        internal void SetThemeBrush(StyleBrush styleBrush, ThemeBrushBase brush)
        {
            int i = (int)styleBrush;
            if (i > 0 && !ThemeBrushBase.IsBrushesEqual(_themeBrushes[i], brush))
            {
                _themeBrushes[i] = brush;
                ThemeSolidBrush solid = brush as ThemeSolidBrush;
                _colors[i] = solid != null ? solid.Color : Color.Empty;
                _style.RaiseStyleChanged();
            }
        }

        internal IBrushProvider GetBrushProvider(StyleBrush styleBrush)
        {
            int i = (int)styleBrush;
            if (_providers[i] == null)
                _providers[i] = new BrushProvider(this, i);
            return _providers[i];
        }

        internal void Clear()
        {
            Array.Clear(_colors, 0, _count);
            Array.Clear(_themeBrushes, 0, _count);
        }

        private sealed class BrushProvider : IBrushProvider
        {
            private readonly StyleBrushSet _set;
            private readonly int _index;

            internal BrushProvider(StyleBrushSet set, int index)
            {
                _set = set;
                _index = index;
            }

            // every brush is made for the painted rectangle, so the element disposes it after use
            public bool DisposeBrushAfterUse
            {
                get { return true; }
            }

            public Brush GetBrush(Rectangle brushRect)
            {
                ThemeBrushBase tb = _set._themeBrushes[_index];
                if (tb != null)
                    return tb.GetBrush(brushRect);
                Color c = _set._colors[_index];
                return c.IsEmpty ? null : new SolidBrush(c);
            }

            public Color GetBrushColor()
            {
                return _set._colors[_index];
            }
        }
    }

    /// <summary>The style's glyphs (arrows, check marks, grippers): one mask image each, drawn in any colour.</summary>
    public class StyleGlyphSet
    {
        private static readonly int _count = Enum.GetNames(typeof(StyleGlyph)).Length;
        private readonly InputStyle _style;
        private readonly Image[] _images = new Image[_count];
        private readonly System.Collections.Generic.Dictionary<long, Image> _colored =
            new System.Collections.Generic.Dictionary<long, Image>();

        internal StyleGlyphSet(InputStyle style)
        {
            _style = style;
        }

        /// <summary>Sets a glyph's mask image (a theme's, or the palette's default); the set owns it when
        /// <paramref name="owned"/> is true.</summary>
        internal void Update(StyleGlyph styleGlyph, Image image, bool owned)
        {
            int i = (int)styleGlyph;
            if (i > 0 && _images[i] != image)
            {
                _images[i] = image;
                ClearColored();
                _style.RaiseStyleChanged();
            }
        }

        internal Size GetSize(StyleGlyph styleGlyph)
        {
            Image img = _images[(int)styleGlyph];
            return img == null ? Size.Empty : img.Size;
        }

        /// <summary>The glyph's image with every visible pixel in <paramref name="color"/> (keeping its alpha),
        /// mirrored for right-to-left; made once for each glyph, colour and direction.</summary>
        internal Image GetColored(StyleGlyph styleGlyph, Color color, bool rightToLeft)
        {
            Image img = _images[(int)styleGlyph];
            if (img == null)
                return null;
            long key = ((long)color.ToArgb() << 16) | ((long)styleGlyph << 1) | (rightToLeft ? 1L : 0L);
            Image result;
            if (!_colored.TryGetValue(key, out result))
            {
                Bitmap src = new Bitmap(img);
                Bitmap bmp = new Bitmap(src.Width, src.Height, PixelFormat.Format32bppArgb);
                for (int y = 0; y < src.Height; y++)
                    for (int x = 0; x < src.Width; x++)
                    {
                        int a = src.GetPixel(x, y).A * color.A / 255;
                        bmp.SetPixel(rightToLeft ? src.Width - 1 - x : x, y, Color.FromArgb(a, color));
                    }
                src.Dispose();
                result = bmp;
                _colored.Add(key, result);
            }
            return result;
        }

        private void ClearColored()
        {
            foreach (Image img in _colored.Values)
                img.Dispose();
            _colored.Clear();
        }

        internal void Clear()
        {
            Array.Clear(_images, 0, _count);
            ClearColored();
        }
    }

    /// <summary>The style's metrics (sizes and paddings in pixels at 100% zoom); negative values become 0.</summary>
    public class StyleConstSet
    {
        private static readonly int _count = Enum.GetNames(typeof(StyleConst)).Length;
        private readonly InputStyle _style;
        private readonly int[] _values = new int[_count];

        internal StyleConstSet(InputStyle style)
        {
            _style = style;
        }

        internal int this[StyleConst styleConst]
        {
            get { return _values[(int)styleConst]; }
            set
            {
                int i = (int)styleConst;
                if (value < 0)
                    value = 0;
                if (i > 0 && _values[i] != value)
                {
                    _values[i] = value;
                    _style.RaiseStyleChanged();
                }
            }
        }
    }

    /// <summary>The style's switches (tooltip border, shadow, fading, font paddings).</summary>
    public class StyleFlagSet
    {
        private static readonly int _count = Enum.GetNames(typeof(StyleFlag)).Length;
        private readonly InputStyle _style;
        private readonly bool[] _values = new bool[_count];

        internal StyleFlagSet(InputStyle style)
        {
            _style = style;
        }

        internal bool this[StyleFlag styleFlag]
        {
            get { return _values[(int)styleFlag]; }
            set
            {
                int i = (int)styleFlag;
                if (i > 0 && _values[i] != value)
                {
                    _values[i] = value;
                    _style.RaiseStyleChanged();
                }
            }
        }
    }

    /// <summary>The style's fonts: each slot either names a font of its own (a theme's) or follows the control's
    /// font; the zoomed fonts are cached until ClearCache.</summary>
    public class StyleFontSet
    {
        private static readonly int _count = Enum.GetNames(typeof(StyleFont)).Length;
        private readonly StyleFontEntry[] _entries = new StyleFontEntry[_count];

        internal StyleFontSet(InputStyle style)
        {
            for (int i = 0; i < _count; i++)
                _entries[i] = new StyleFontEntry(style);
        }

        internal StyleFontEntry this[StyleFont styleFont]
        {
            get { return _entries[(int)styleFont]; }
        }

        internal void ClearCache()
        {
            foreach (StyleFontEntry e in _entries)
                e.ClearCache();
        }
    }

    /// <summary>One font slot of a StyleFontSet.</summary>
    public class StyleFontEntry
    {
        private readonly InputStyle _style;
        private Font _specificFont;
        private Font _cached;
        private Font _cachedBase;
        private float _cachedZoom;

        internal StyleFontEntry(InputStyle style)
        {
            _style = style;
        }

        /// <summary>The slot's own font, or null to follow the control's font.</summary>
        internal Font SpecificFont
        {
            get { return _specificFont; }
            set
            {
                if (_specificFont != value)
                {
                    _specificFont = value;
                    ClearCache();
                    _style.RaiseStyleChanged();
                }
            }
        }

        /// <summary>The slot's font (or <paramref name="baseFont"/>) at the zoom factor.</summary>
        internal Font GetFont(Font baseFont, float zoomFactor)
        {
            Font f = _specificFont ?? baseFont;
            if (zoomFactor == 1f || f == null)
                return f;
            if (_cached == null || _cachedBase != f || _cachedZoom != zoomFactor)
            {
                ClearCache();
                _cached = new Font(f.FontFamily, f.Size * zoomFactor, f.Style, f.Unit, f.GdiCharSet, f.GdiVerticalFont);
                _cachedBase = f;
                _cachedZoom = zoomFactor;
            }
            return _cached;
        }

        internal void ClearCache()
        {
            if (_cached != null)
            {
                _cached.Dispose();
                _cached = null;
            }
            _cachedBase = null;
        }
    }
}
