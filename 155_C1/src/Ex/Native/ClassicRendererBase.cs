// In no part: the form fields' Windows Classic look (FormsStyleEnum.WinClassic), the renderer 019's
// FormsRendererBase hands out for it and the base of its PDF-reader (AcrobatRenderer) and Windows XP
// (XpRendererBase: the classic look where no theme is open) looks. Written from them: the parts FormsRendererBase
// leaves abstract, drawn in the classic 3D style (sunken edges around inputs, raised buttons, sunken check boxes
// and radio buttons) through GraphicsUtils.GdiDc. Compiled only with -p:TryCore=1.
using System;
using System.Drawing;
using C1.FenleVel;
using static C1.FenleVel.GraphicsUtils;

internal class ClassicRendererBase : FormsRendererBase
{
    /// <summary>The classic edge: two pixels on each side.</summary>
    private const int EdgeWidth = 2;

    /// <summary>DT_SINGLELINE, with the caption's alignment bits.</summary>
    private const uint SingleLine = 16u;

    public override Rectangle GetScaledInset(Rectangle bounds, double scale)
    {
        return GetUniformInset(bounds, scale, EdgeWidth);
    }

    /// <summary>A sunken 3D edge: shadow above and left, highlight below and right, the inner pair darker.</summary>
    protected static void DrawSunkenEdge(GdiDc cs, Rectangle r)
    {
        DrawEdgePair(cs, r, SystemColors.ControlDark, SystemColors.ControlLightLight);
        r.Inflate(-1, -1);
        DrawEdgePair(cs, r, SystemColors.ControlDarkDark, SystemColors.Control);
    }

    /// <summary>A raised 3D edge (a button): highlight above and left, shadow below and right.</summary>
    protected static void DrawRaisedEdge(GdiDc cs, Rectangle r)
    {
        DrawEdgePair(cs, r, SystemColors.ControlLightLight, SystemColors.ControlDarkDark);
        r.Inflate(-1, -1);
        DrawEdgePair(cs, r, SystemColors.Control, SystemColors.ControlDark);
    }

    private static void DrawEdgePair(GdiDc cs, Rectangle r, Color topLeft, Color bottomRight)
    {
        int right = r.Right - 1, bottom = r.Bottom - 1;
        cs.Line(r.Left, r.Top, right, r.Top, topLeft);
        cs.Line(r.Left, r.Top, r.Left, bottom, topLeft);
        cs.Line(r.Left, bottom, right, bottom, bottomRight);
        cs.Line(right, r.Top, right, bottom + 1, bottomRight);
    }

    private static Color OrDefault(Color color, Color defaultColor)
    {
        return Utils.IsColorEmpty(color) ? defaultColor : color;
    }

    private static void DrawCaption(GdiDc cs, Rectangle bounds, RenderFlags flags, Color foreColor, string text, Font font, ContentAlignment alignment)
    {
        int format = (int)(SingleLine | GetTextAlignFlags(alignment));
        if ((flags & RenderFlags.e) != 0)
            cs.DrawDisabledText(text, bounds, font, format);
        else
            cs.DrawText(text, bounds, font, OrDefault(foreColor, ButtonTextColor), format);
    }

    protected override void DrawBackground(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags, Color backColor, Color foreColor, bool border)
    {
        Color fill = (flags & RenderFlags.e) != 0 ? SystemColors.Control : OrDefault(backColor, SystemColors.Window);
        if (border)
        {
            DrawSunkenEdge(cs, bounds);
            bounds.Inflate(-EdgeWidth, -EdgeWidth);
        }
        cs.FillRect(bounds, fill);
    }

    protected override void DrawButtonFrame(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags)
    {
        // a pressed (c) button sinks; else it stands out
        if ((flags & RenderFlags.c) != 0)
            DrawSunkenEdge(cs, bounds);
        else
            DrawRaisedEdge(cs, bounds);
        bounds.Inflate(-EdgeWidth, -EdgeWidth);
        cs.FillRect(bounds, SystemColors.Control);
    }

    protected override void DrawButtonLabel(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags, Color backColor, Color foreColor, string text, Font font, Rectangle textBounds, bool showText, bool border)
    {
        DrawBackground(dummy, cs, bounds, flags, backColor, foreColor, border);
        if (!showText)
            return;
        if ((flags & RenderFlags.e) != 0)
        {
            cs.DrawDisabledText(text, textBounds, font, 2052);
            return;
        }
        if ((flags & RenderFlags.b) != 0)
        {
            // the focused field's text is highlighted
            cs.FillRect(textBounds, SystemColors.Highlight);
            cs.DrawFocusRect(textBounds);
            cs.DrawText(text, textBounds, font, SystemColors.HighlightText, 2052);
            return;
        }
        cs.DrawText(text, textBounds, font, OrDefault(foreColor, SystemColors.WindowText), 2052);
    }

    protected override void DrawPushButton(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags, Color backColor, Color foreColor, string text, Font font, ContentAlignment alignment)
    {
        // the default button (g) has a dark outer frame
        if ((flags & RenderFlags.g) != 0)
        {
            cs.FrameRect(bounds, SystemColors.WindowFrame);
            bounds.Inflate(-1, -1);
        }
        if ((flags & RenderFlags.c) != 0)
            DrawSunkenEdge(cs, bounds);
        else
            DrawRaisedEdge(cs, bounds);
        bounds.Inflate(-EdgeWidth, -EdgeWidth);
        cs.FillRect(bounds, OrDefault(backColor, SystemColors.Control));
        if ((flags & RenderFlags.b) != 0)
            cs.DrawFocusRect(Rectangle.Inflate(bounds, -1, -1));
        if ((flags & RenderFlags.c) != 0)
            bounds.Offset(1, 1);
        DrawCaption(cs, bounds, flags, foreColor, text, font, alignment);
    }

    protected override void DrawCheckBoxCaption(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags, Color foreColor, string text, Font font, ContentAlignment alignment)
    {
        DrawCaption(cs, bounds, flags, foreColor, text, font, alignment);
    }

    protected override void DrawCheckBoxBody(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags)
    {
        DrawSunkenEdge(cs, bounds);
        bounds.Inflate(-EdgeWidth, -EdgeWidth);
        bool dim = (flags & (RenderFlags.e | RenderFlags.j)) != 0;
        cs.FillRect(bounds, dim || (flags & RenderFlags.c) != 0 ? SystemColors.Control : SystemColors.Window);
        // checked (h) or indeterminate (j)
        if ((flags & (RenderFlags.h | RenderFlags.j)) != 0)
            cs.DrawCheck(bounds, dim ? SystemColors.GrayText : SystemColors.WindowText);
    }

    protected override void DrawRadioButtonCaption(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags, Color foreColor, string text, Font font, ContentAlignment alignment)
    {
        DrawCaption(cs, bounds, flags, foreColor, text, font, alignment);
    }

    protected override void DrawRadioButtonBody(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags)
    {
        bounds.Inflate(-1, -1);
        bool dim = (flags & (RenderFlags.e | RenderFlags.c)) != 0;
        cs.Ellipse(bounds, SystemColors.ControlDark, dim ? SystemColors.Control : SystemColors.Window);
        if ((flags & RenderFlags.h) != 0)
        {
            bounds.Inflate(-3, -3);
            Color dot = (flags & RenderFlags.e) != 0 ? SystemColors.GrayText : SystemColors.WindowText;
            cs.Ellipse(bounds, dot, dot);
        }
    }
}
