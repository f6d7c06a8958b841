// ClassicRendererBase, in no part: the form fields drawn in the classic Windows look (sunken 3D edges for the
// text, combo box, check box and radio button fields, raised ones for buttons), the renderer 019's
// FormsRendererBase hands out for the classic style and the base of its Acrobat and visual-style renderers
// (019's AcrobatRenderer, XpRendererBase: the latter falls back to it where no theme is active). Written from
// those callers, over GraphicsUtils.GdiDc (GDI+).
using System;
using System.Drawing;
using C1.FenleVel;
using static C1.FenleVel.GraphicsUtils;

internal class ClassicRendererBase : FormsRendererBase
{
    /// <summary>The width of a classic sunken or raised edge (two one-pixel lines).</summary>
    private const int EdgeWidth = 2;

    /// <summary>DrawText's DT_SINGLELINE | DT_VCENTER, or-ed onto a caption's alignment.</summary>
    private const uint CaptionFormat = 16u;

    /// <summary>A two-pixel 3D edge just inside <paramref name="bounds"/>: sunken (shadow on the top and left
    /// sides) or raised (light on the top and left).</summary>
    protected static void DrawEdge(GdiDc cs, Rectangle bounds, bool raised)
    {
        if (bounds.Width < 2 * EdgeWidth || bounds.Height < 2 * EdgeWidth)
            return;
        Color outerTopLeft = raised ? SystemColors.ControlLightLight : SystemColors.ControlDark;
        Color outerBottomRight = raised ? SystemColors.ControlDarkDark : SystemColors.ControlLightLight;
        Color innerTopLeft = raised ? SystemColors.ControlLight : SystemColors.ControlDarkDark;
        Color innerBottomRight = raised ? SystemColors.ControlDark : SystemColors.ControlLight;
        DrawBevel(cs, bounds, outerTopLeft, outerBottomRight);
        bounds.Inflate(-1, -1);
        DrawBevel(cs, bounds, innerTopLeft, innerBottomRight);
    }

    private static void DrawBevel(GdiDc cs, Rectangle r, Color topLeft, Color bottomRight)
    {
        int right = r.Right - 1;
        int bottom = r.Bottom - 1;
        cs.Line(r.Left, r.Top, right, r.Top, topLeft);
        cs.Line(r.Left, r.Top, r.Left, bottom, topLeft);
        cs.Line(r.Left, bottom, right, bottom, bottomRight);
        cs.Line(right, r.Top, right, bottom, bottomRight);
    }

    /// <summary>The field's fill: the given colour, else the window colour (the control colour when disabled).</summary>
    private static Color FieldFill(Color color, RenderFlags flags)
    {
        if (!Utils.IsColorEmpty(color))
            return color;
        return (flags & RenderFlags.e) != 0 ? SystemColors.Control : SystemColors.Window;
    }

    public override Rectangle GetScaledInset(Rectangle bounds, double scale)
    {
        return FormsRendererBase.GetUniformInset(bounds, scale, EdgeWidth);
    }

    protected override void DrawBackground(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags, Color backColor, Color foreColor, bool border)
    {
        cs.FillRect(bounds, FieldFill(backColor, flags));
        if (border)
            DrawEdge(cs, bounds, false);
    }

    /// <summary>A combo box's drop-down button: a raised button (flat while pressed) with a down arrow, grey when
    /// disabled.</summary>
    protected override void DrawButtonFrame(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags)
    {
        cs.FillRect(bounds, SystemColors.Control);
        if ((flags & RenderFlags.c) != 0)
            cs.FrameRect(bounds, SystemColors.ControlDark);
        else
            DrawEdge(cs, bounds, true);
        Color arrow = (flags & RenderFlags.e) != 0 ? SystemColors.GrayText : FormsRendererBase.ButtonTextColor;
        int half = Math.Max(1, Math.Min(bounds.Width, bounds.Height) / 4);
        int cx = bounds.Left + bounds.Width / 2;
        int cy = bounds.Top + (bounds.Height - half) / 2;
        if ((flags & RenderFlags.c) != 0)
        {
            cx++;
            cy++;
        }
        for (int i = 0; i < half; i++)
            cs.Line(cx - half + i + 1, cy + i, cx + half - i, cy + i, arrow);
    }

    protected override void DrawButtonLabel(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags, Color backColor, Color foreColor, string text, Font font, Rectangle textBounds, bool showText, bool border)
    {
        cs.FillRect(bounds, FieldFill(backColor, flags));
        if (border)
            DrawEdge(cs, bounds, false);
        if (!showText)
            return;
        // A focused field shows its text selected: highlighted, in a focus rectangle.
        if ((flags & RenderFlags.e) != 0)
        {
            cs.DrawDisabledText(text, textBounds, font, 2052);
            return;
        }
        if ((flags & RenderFlags.b) != 0)
        {
            cs.FillRect(textBounds, SystemColors.Highlight);
            cs.DrawFocusRect(textBounds);
            foreColor = SystemColors.HighlightText;
        }
        else if (Utils.IsColorEmpty(foreColor))
        {
            foreColor = SystemColors.WindowText;
        }
        cs.DrawText(text, textBounds, font, foreColor, 2052);
    }

    protected override void DrawPushButton(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags, Color backColor, Color foreColor, string text, Font font, ContentAlignment alignment)
    {
        // The default button (g) has a dark frame around it.
        if ((flags & RenderFlags.g) != 0)
        {
            cs.FrameRect(bounds, SystemColors.WindowFrame);
            bounds.Inflate(-1, -1);
        }
        cs.FillRect(bounds, Utils.IsColorEmpty(backColor) ? SystemColors.Control : backColor);
        bool pressed = (flags & RenderFlags.c) != 0;
        if (pressed)
            cs.FrameRect(bounds, SystemColors.ControlDark);
        else
            DrawEdge(cs, bounds, true);
        bounds.Inflate(-EdgeWidth - 1, -EdgeWidth - 1);
        if ((flags & RenderFlags.b) != 0)
            cs.DrawFocusRect(bounds);
        // A pressed button's caption moves a pixel down and right.
        if (pressed)
            bounds.Offset(1, 1);
        int format = (int)(CaptionFormat | FormsRendererBase.GetTextAlignFlags(alignment));
        if ((flags & RenderFlags.e) != 0)
            cs.DrawDisabledText(text, bounds, font, format);
        else
            cs.DrawText(text, bounds, font, Utils.IsColorEmpty(foreColor) ? FormsRendererBase.ButtonTextColor : foreColor, format);
    }

    /// <summary>A sunken box, the window colour inside (the control colour when disabled, pressed or mixed),
    /// with a check mark when checked (h) or mixed (j: in grey).</summary>
    protected override void DrawCheckBoxBody(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags)
    {
        bool mixed = (flags & RenderFlags.j) != 0;
        bool dim = (flags & (RenderFlags.e | RenderFlags.c)) != 0 || mixed;
        cs.FillRect(bounds, dim ? SystemColors.Control : SystemColors.Window);
        DrawEdge(cs, bounds, false);
        if ((flags & RenderFlags.h) == 0 && !mixed)
            return;
        Rectangle mark = bounds;
        mark.Inflate(-EdgeWidth - 1, -EdgeWidth - 1);
        cs.DrawCheck(mark, (flags & RenderFlags.e) != 0 || mixed ? SystemColors.GrayText : SystemColors.WindowText);
    }

    protected override void DrawCheckBoxCaption(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags, Color foreColor, string text, Font font, ContentAlignment alignment)
    {
        DrawCaption(cs, bounds, flags, foreColor, text, font, alignment);
    }

    /// <summary>A sunken circle, the window colour inside (the control colour when disabled or pressed), with a
    /// dot when checked (h).</summary>
    protected override void DrawRadioButtonBody(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags)
    {
        bool dim = (flags & (RenderFlags.e | RenderFlags.c)) != 0;
        cs.Ellipse(bounds, SystemColors.ControlDark, dim ? SystemColors.Control : SystemColors.Window);
        if ((flags & RenderFlags.h) == 0)
            return;
        Rectangle dot = bounds;
        dot.Inflate(-bounds.Width / 3, -bounds.Height / 3);
        Color color = (flags & RenderFlags.e) != 0 ? SystemColors.GrayText : SystemColors.WindowText;
        cs.Ellipse(dot, color, color);
    }

    protected override void DrawRadioButtonCaption(IntPtr dummy, GdiDc cs, Rectangle bounds, RenderFlags flags, Color foreColor, string text, Font font, ContentAlignment alignment)
    {
        DrawCaption(cs, bounds, flags, foreColor, text, font, alignment);
    }

    private static void DrawCaption(GdiDc cs, Rectangle bounds, RenderFlags flags, Color foreColor, string text, Font font, ContentAlignment alignment)
    {
        int format = (int)(CaptionFormat | FormsRendererBase.GetTextAlignFlags(alignment));
        if ((flags & RenderFlags.e) != 0)
        {
            cs.DrawDisabledText(text, bounds, font, format);
            return;
        }
        cs.DrawText(text, bounds, font, Utils.IsColorEmpty(foreColor) ? FormsRendererBase.ButtonTextColor : foreColor, format);
    }
}
