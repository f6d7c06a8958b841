// In no part: what 519's XPS page writer (PageRenderer) and its fragment renderers take beside the markup:
// FontCatalog (the document's embedded fonts a page writes or relates again) with FontInfo, EmbeddedFont's font
// data (BuildFontData), PageRenderer's members under the obfuscated names its renderers call (p_d: the page's
// resolution; m_a/m_b: a length or a render-unit value in its pixels; m_d: fragments written; m_f: a box's
// corners), DrawParams (a fragment's areas in pixels: RenderFragment.GetDrawParams, GetContentDrawRects/m_k),
// the split modes of borders (BordersSplitMode, RenderObject.BordersSplitHorzMode/VertMode) and the conversions
// of GDI+'s integer point and rectangle to the core's. Written from their callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.FenleVel;

/// <summary>The fonts of a document written into its XPS package: the document's embedded fonts that can be
/// embedded, written with the first page and related again from every later one.</summary>
internal class FontCatalog
{
    private readonly List<EmbeddedFont> _fonts = new List<EmbeddedFont>();
    private readonly Dictionary<EmbeddedFont, FontInfo> _infos = new Dictionary<EmbeddedFont, FontInfo>();

    public FontCatalog(C1PrintDocument document)
    {
        if (document == null)
            throw new ArgumentNullException(nameof(document));
        if (document.EmbeddedFonts == null)
            return;
        foreach (EmbeddedFont font in document.EmbeddedFonts)
            if (font != null && font.CanEmbed)
                _fonts.Add(font);
    }

    public int Count
    {
        get { return _fonts.Count; }
    }

    /// <summary>The fonts a page writes (all, on the first page) and those it relates again (all, on later
    /// pages).</summary>
    public void GetPageFontsFromDoc(int pageIndex, out List<EmbeddedFont> pageFonts, out List<EmbeddedFont> reusedFonts)
    {
        pageFonts = new List<EmbeddedFont>();
        reusedFonts = new List<EmbeddedFont>();
        if (pageIndex == 0)
            pageFonts.AddRange(_fonts);
        else
            reusedFonts.AddRange(_fonts);
    }

    /// <summary>What the catalog knows of a font of the document.</summary>
    public FontInfo GetFontInfo(EmbeddedFont font)
    {
        FontInfo info;
        if (!_infos.TryGetValue(font, out info))
        {
            info = new FontInfo(font);
            _infos.Add(font, info);
        }
        return info;
    }
}

/// <summary>A font of an XPS package: its face, weight and slant, and how its part is written.</summary>
internal class FontInfo
{
    public FontInfo(EmbeddedFont font)
    {
        if (font == null)
            throw new ArgumentNullException(nameof(font));
        Font = font;
    }

    public EmbeddedFont Font { get; private set; }

    public string Name { get { return Font.FontName; } }

    public bool Bold { get { return Font.Bold; } }

    public bool Italic { get { return Font.Italic; } }

    /// <summary>Whether the part is obfuscated (as the font's licence asks).</summary>
    public bool Obfuscated { get { return Font.ShouldObfuscate; } }

    /// <summary>Whether the part is marked restricted (print and preview only).</summary>
    public bool Restricted { get { return Font.MustRestrict; } }
}


internal partial class PageRenderer
{
    /// <summary>The page's resolution.</summary>
    public float p_d
    {
        get { return Dpi; }
    }

    public double m_a(Unit unit)
    {
        return UnitToPixel(unit);
    }

    public double m_b(double ru)
    {
        return RuToPixel(ru);
    }

    public void m_d(RenderFragmentCollection fragments, Rectangle clip)
    {
        WriteFragments(fragments, clip);
    }

    public BorderGeometry m_f(RectangleD bounds, Style style, RenderFragment fragment)
    {
        return ComputeBorderGeometry(bounds, style, fragment);
    }
}

namespace C1.FenleVel
{
    /// <summary>A fragment's areas in pixels at a resolution: its bounds, the border band (its widths), the area
    /// inside the border (padding), the content (inner) area and where the content is drawn, the background, and the
    /// clip of the content.</summary>
    public struct DrawParams
    {
        public Rectangle BoundsPx;
        public Rectangle SpacingPx;
        public Rectangle BordersPx;
        public OffsetsI BordersOffsetsPx;
        public Rectangle PaddingPx;
        public Rectangle InnerPx;
        public Rectangle DrawInnerPx;
        public Rectangle BackgroundPx;
        public Rectangle ContentClip;

        internal static Rectangle Deflate(Rectangle r, OffsetsI o)
        {
            return new Rectangle(r.X + o.Left, r.Y + o.Top, Math.Max(0, r.Width - o.Left - o.Right), Math.Max(0, r.Height - o.Top - o.Bottom));
        }
    }

    public abstract partial class RenderFragment
    {
        private OffsetsI ToPixels(OffsetsD offsets, float dpiX, float dpiY)
        {
            C1PrintDocument document = Document;
            return new OffsetsI(
                Utils.Round(document.FromRU(offsets.Left, UnitTypeEnum.Pixel, dpiX)),
                Utils.Round(document.FromRU(offsets.Top, UnitTypeEnum.Pixel, dpiY)),
                Utils.Round(document.FromRU(offsets.Right, UnitTypeEnum.Pixel, dpiX)),
                Utils.Round(document.FromRU(offsets.Bottom, UnitTypeEnum.Pixel, dpiY)));
        }

        /// <summary>The fragment's areas in pixels from its bounds in pixels (<c>dp.BoundsPx</c>, set by the
        /// caller): the border band starts at the bounds, the content inside the border and padding.</summary>
        internal void GetDrawParams(float dpiX, float dpiY, ref DrawParams dp)
        {
            OffsetsI borders = ToPixels(BorderOffsets, dpiX, dpiY);
            OffsetsI content = ToPixels(ContentOffsets, dpiX, dpiY);
            dp.SpacingPx = dp.BoundsPx;
            dp.BordersPx = dp.BoundsPx;
            dp.BordersOffsetsPx = borders;
            dp.BackgroundPx = dp.BoundsPx;
            dp.PaddingPx = DrawParams.Deflate(dp.BoundsPx, borders);
            dp.InnerPx = DrawParams.Deflate(dp.BoundsPx, content);
            dp.DrawInnerPx = dp.InnerPx;
            if (dp.ContentClip.IsEmpty)
                dp.ContentClip = dp.InnerPx;
        }

        /// <summary>The areas of the fragment drawn in <paramref name="bounds"/> (pixels at the resolution),
        /// its content clipped to <paramref name="clip"/> where that is not empty.</summary>
        internal DrawParams GetContentDrawRects(Rectangle bounds, Rectangle clip, float dpiX, float dpiY, bool renderInputControls, bool renderChildren, IntPtr dc)
        {
            DrawParams dp = new DrawParams();
            dp.BoundsPx = bounds;
            dp.ContentClip = clip;
            GetDrawParams(dpiX, dpiY, ref dp);
            return dp;
        }

        /// <summary>Draws the fragment through GDI+ in <paramref name="bounds"/> (519's renderers' fallback for what
        /// has no markup), clipped to <paramref name="clip"/> where that is not empty.</summary>
        internal void m_w(Graphics graphics, Rectangle bounds, Rectangle clip, bool renderInputControls, bool renderChildren, IntPtr dc)
        {
            InternalDraw(graphics, clip.IsEmpty ? bounds : clip, bounds, renderInputControls, renderChildren, false);
        }

        internal DrawParams m_k(Rectangle bounds, Rectangle clip, float dpiX, float dpiY, bool renderInputControls, bool renderChildren, IntPtr dc)
        {
            return GetContentDrawRects(bounds, clip, dpiX, dpiY, renderInputControls, renderChildren, dc);
        }
    }

    public partial struct PointD
    {
        public static implicit operator PointD(Point value)
        {
            return new PointD(value.X, value.Y);
        }
    }

    public partial struct RectangleD
    {
        public static explicit operator RectangleD(Rectangle value)
        {
            return new RectangleD(value.X, value.Y, value.Width, value.Height);
        }
    }
}
