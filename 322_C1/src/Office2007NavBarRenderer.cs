/*
 * Office 2007-style nav bar painting. Each drawing method fetches a VsdOffice2007 descriptor
 * through GetStyleDescriptorAndCheck and takes colours either from its NavBarColor table or from
 * GetBtnColors for a toolbar state. ToTOOLBAR turns the control's hover, pressed and selected
 * indices, or a button's pressed/hot flags, into that toolbar state, which drives button, close,
 * collapse and more-button fills. Line thicknesses come from LayoutMetrics.BorderWidth, and border
 * and separator colours come from the control's Style.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;
using Util = C1.Util;

internal class Office2007NavBarRenderer : NavBarRenderer
{
    public Office2007NavBarRenderer(VisualStyle style) : base(style) { }

    public override void Dispose()
    {
        base.Dispose();
    }

    public override bool DependsOnThemes()
    {
        return false;
    }

    #region utils
    /// <summary>
    /// Pressed counts only while the item is hovered. Hovered and pressed gives TS_PRESSED. Hovered
    /// and selected gives TS_HOTCHECKED, hovered alone gives TS_HOT, and selected without hover
    /// gives TS_CHECKED. For example, index 2 that is hovered and selected but not pressed maps to
    /// TS_HOTCHECKED. The method is internal static so the 2010 renderer can reuse it.
    /// </summary>
    internal static Util.Win.TOOLBAR ToTOOLBAR(C1NavBar navBar, int itemIndex)
    {
        Util.Win.TOOLBAR tbs = Util.Win.TOOLBAR.TS_NORMAL;
        if (itemIndex == navBar.HoverIndex)
        {
            tbs = (itemIndex == navBar.SelectedButtonIndex) ? Util.Win.TOOLBAR.TS_HOTCHECKED : Util.Win.TOOLBAR.TS_HOT;
            if (itemIndex == navBar.PressedIndex)
                tbs = Util.Win.TOOLBAR.TS_PRESSED;
        }
        else if (itemIndex == navBar.SelectedButtonIndex)
        {
            tbs = Util.Win.TOOLBAR.TS_CHECKED;
        }
        return tbs;
    }

    /// <summary>
    /// Pressed overrides hot; with neither set the state stays TS_NORMAL.
    /// </summary>
    private static Util.Win.TOOLBAR ToTOOLBAR(C1NavBar navBar, bool pressed, bool hot)
    {
        Util.Win.TOOLBAR tbs = Util.Win.TOOLBAR.TS_NORMAL;
        if (hot)
            tbs = Util.Win.TOOLBAR.TS_HOT;
        if (pressed)
            tbs = Util.Win.TOOLBAR.TS_PRESSED;
        return tbs;
    }
    #endregion

    #region CollapsedHeaderBackColor
    /// <summary>
    /// Defaults to the descriptor's BackColor. Only when vertical text is shown on collapse do
    /// pressed and hot dragger states change it, with pressed taking priority over hot.
    /// </summary>
    public override Color GetCollapsedHeaderBackColor(C1NavBar navBar)
    {
        VsdOffice2007 vs = GetStyleDescriptorAndCheck(navBar) as VsdOffice2007;
        Color clr = vs.BackColor;
        if (navBar.ShowVerticalTextOnCollapse)
        {
            if (navBar.IsDraggerPressed)
                clr = vs.NavBarColor.CollapsedHeaderPressedBackColor;
            else if (navBar.IsDraggerHot)
                clr = vs.NavBarColor.CollapsedHeaderHotBackColor;
        }
        return clr;
    }
    #endregion

    #region CollapsedHeaderForecolor
    public override Color GetCollapsedHeaderForeColor(C1NavBar navBar)
    {
        VsdOffice2007 vs = GetStyleDescriptorAndCheck(navBar) as VsdOffice2007;
        return vs.NavBarColor.CollapsedHeaderTextColor;
    }
    #endregion

    #region MoreButton
    /// <summary>
    /// Reuses the regular button background with MoreButtonIndex, so the more button gets the same
    /// hover, pressed and selected colours. Passing true skips the separator line.
    /// </summary>
    public override void DrawMoreButtonBackground(C1NavBar navBar, Graphics g, Rectangle rect)
    {
        DrawButtonBackground(navBar, g, rect, navBar.MoreButtonIndex, true);
    }
    #endregion

    #region BorderColor
    public override Color GetBorderColor(C1NavBar navBar)
    {
        VsdOffice2007 vs = GetStyleDescriptorAndCheck(navBar) as VsdOffice2007;
        return vs.NavBarColor.BorderColor;
    }
    #endregion

    #region Separator
    public override Color GetSeparatorLightColor(C1NavBar navBar)
    {
        VsdOffice2007 vs = GetStyleDescriptorAndCheck(navBar) as VsdOffice2007;
        return vs.NavBarColor.LightBorderColor;
    }

    public override Color GetSeparatorNormalColor(C1NavBar navBar)
    {
        VsdOffice2007 vs = GetStyleDescriptorAndCheck(navBar) as VsdOffice2007;
        return vs.NavBarColor.BorderColor;
    }
    #endregion

    #region Button (big, small)
    /// <summary>
    /// The fill is a top-down gradient for the item's toolbar state, and IsHorizontalLayout selects
    /// the gradient direction. Unless onlyBackground is set, a panel-border-coloured line separates
    /// the buttons. It goes along the bottom edge when buttons are stacked vertically and along the
    /// right edge in a horizontal layout.
    /// </summary>
    public override void DrawButtonBackground(C1NavBar navBar, Graphics g, Rectangle r, int index,
                    bool onlyBackground)
    {
        VsdOffice2007 vs = GetStyleDescriptorAndCheck(navBar) as VsdOffice2007;

        VsdOffice2007.BtnColors colors = vs.GetBtnColors(ToTOOLBAR(navBar, index));

        NavBarStyle s = navBar.Style;

        Brush btnBack = vs.CreateTopDownBrush(colors, r, navBar.IsHorizontalLayout);
        g.FillRectangle(btnBack, r);

        if (!onlyBackground)
        {
            if (!navBar.IsHorizontalLayout)
                BorderPainter.DrawBottomLine(g, r, vs.CreatePen(s.Panel.Border.Color, navBar.LayoutMetrics.BorderWidth));
            else
                BorderPainter.DrawRightLine(g, r, vs.CreatePen(s.Panel.Border.Color, navBar.LayoutMetrics.BorderWidth));

        }
    }

    /// <summary>
    /// Empty button text draws nothing. When the control is disabled, ControlPaint's disabled
    /// rendering replaces the state text colour.
    /// </summary>
    public override void DrawButtonText(C1NavBar navBar, Graphics g, Rectangle r, int index)
    {
        VsdOffice2007 vs = GetStyleDescriptorAndCheck(navBar) as VsdOffice2007;
        VsdOffice2007.BtnColors colors = vs.GetBtnColors(ToTOOLBAR(navBar, index));
        C1NavBarButton btn = navBar.Buttons[index];
        if (btn.Text.Length > 0)
        {
            if (navBar.Enabled)
            {
                Brush br = vs.CreateForeBrush(colors.Text);
                g.DrawString(btn.Text, navBar.Style.Button.Font, br, r, navBar.TextFormat);
            }
            else
            {
                ControlPaint.DrawStringDisabled(g, btn.Text, navBar.Style.Button.Font
                    , Color.Transparent, r, navBar.TextFormat);
            }
        }
    }
    #endregion

    #region Panel header
    /// <summary>
    /// A negative header height skips drawing entirely. Heights above 1 get the gradient fill plus
    /// white left and top highlight lines. A height of 0 or 1 draws only the bottom border line.
    /// </summary>
    public override void DrawHeaderBackground(C1NavBar navBar, Graphics g, Rectangle bounds)
    {
        if (navBar.LayoutMetrics.PanelHeaderHeight < 0)
            return;

        VsdOffice2007 vs = GetStyleDescriptorAndCheck(navBar) as VsdOffice2007;
        NavBarStyle style = navBar.Style;

        if (navBar.LayoutMetrics.PanelHeaderHeight > 1)
        {
            using (Brush br = vs.NavBarColor.HeaderGradientBrush(bounds))
            {
                g.FillRectangle(br, bounds);
            }
            BorderPainter.DrawLeftLine(g, bounds, vs.CreatePen(Color.White, navBar.LayoutMetrics.BorderWidth));
            BorderPainter.DrawTopLine(g, bounds, vs.CreatePen(Color.White, navBar.LayoutMetrics.BorderWidth));
        }
        BorderPainter.DrawBottomLine(g, bounds, vs.CreatePen(style.Panel.Border.Color, navBar.LayoutMetrics.BorderWidth));
    }

    /// <summary>
    /// When SelectedButtonIndex is out of range, for example -1 with no selection, the control's
    /// Name is shown. Otherwise the selected button's PanelHeader is used, falling back to its Text
    /// when that is empty. Nothing is drawn if the result is empty.
    /// </summary>
    public override void DrawHeaderText(C1NavBar navBar, Graphics g, Rectangle r)
    {
        string s = null;
        if (navBar.SelectedButtonIndex < 0 || navBar.SelectedButtonIndex >= navBar.Buttons.Count)
            s = navBar.Name;
        else
        {
            C1NavBarButton b = navBar.Buttons[navBar.SelectedButtonIndex];
            s = b.PanelHeader;
            if (s.Length == 0)
                s = b.Text;
        }
        if (s.Length > 0)
        {
            VsdOffice2007 vs = GetStyleDescriptorAndCheck(navBar) as VsdOffice2007;
            DrawString(navBar, g, s, navBar.Style.Panel.Header.Font, vs.NavBarColor.TextColor, r);
        }
    }
    #endregion

    #region CloseButton
    /// <summary>
    /// The background is filled only when hot or pressed. The bitmap is centred and clamped so it
    /// never starts left of or above the rectangle. For example, rect.X 10, width 8 and bitmap
    /// width 16 give 10 + (8 - 16) / 2 = 6, which is clamped to 10.
    /// </summary>
    public override void DrawCloseButton(C1NavBar navBar, Graphics g, Rectangle rect)
    {
        Util.Win.TOOLBAR style = ToTOOLBAR(navBar, navBar.IsCloseButtonPressed, navBar.IsCloseButtonHot);

        VsdOffice2007 vs = GetStyleDescriptorAndCheck(navBar) as VsdOffice2007;
        VsdOffice2007.BtnColors colors = vs.GetBtnColors(style);
        if (style != Util.Win.TOOLBAR.TS_NORMAL)
        {
            Brush br = vs.CreateTopDownBrush(colors, rect, false);
            g.FillRectangle(br, rect);
        }

        int x = Math.Max((int)(rect.X + (rect.Width - CloseBitmap.Width) / 2), rect.X);
        int y = Math.Max((int)(rect.Y + (rect.Height - CloseBitmap.Height) / 2), rect.Y);
        DrawImage(navBar, g, CloseBitmap, x, y);

    }
    #endregion

    #region CollapseButton
    /// <summary>
    /// Like the close button, this fills only in hot or pressed states, here with the descriptor's
    /// explicit top-down colour and position arrays, and then draws the collapse arrow.
    /// </summary>
    public override void DrawCollapseButton(C1NavBar navBar, Graphics g, Rectangle rect)
    {
        Util.Win.TOOLBAR style = ToTOOLBAR(navBar, navBar.IsCollapseButtonPressed, navBar.IsCollapseButtonHot);

        VsdOffice2007 vs = GetStyleDescriptorAndCheck(navBar) as VsdOffice2007;
        VsdOffice2007.BtnColors colors = vs.GetBtnColors(style);

        if (style != Util.Win.TOOLBAR.TS_NORMAL)
        {
            Brush br = vs.CreateBrush(colors.TopDownColors, colors.TopDownPositions, rect, false);
            g.FillRectangle(br, rect);
        }

        DrawCollapseImage(navBar, g, rect);
    }
    #endregion

    #region border
    /// <summary>
    /// DrawRectangle covers width + 1 pixels, so width and height are shrunk by the border width to
    /// keep the right and bottom edges inside. A 100-wide rectangle becomes 99, which spans pixels
    /// 0 to 99.
    /// </summary>
    public override void DrawBorder(C1NavBar navBar, Graphics g, Rectangle rect)
    {
        VsdOffice2007 vs = GetStyleDescriptorAndCheck(navBar) as VsdOffice2007;
        rect.Width -= navBar.LayoutMetrics.BorderWidth;
        rect.Height -= navBar.LayoutMetrics.BorderWidth;
        g.DrawRectangle(vs.CreatePen(navBar.Style.Panel.Border.Color, navBar.LayoutMetrics.BorderWidth), rect);
    }
    #endregion

    #region dragger
    /// <summary>
    /// A gradient fill, then a white highlight line one border width below the top, then an
    /// outline. Inflate(1, 0) widens the outline by one pixel on each side, so its left and right
    /// lines sit just outside the dragger area.
    /// </summary>
    public override void DrawDraggerBackground(C1NavBar navBar, Graphics g, Rectangle r)
    {
        VsdOffice2007 vs = GetStyleDescriptorAndCheck(navBar) as VsdOffice2007;
        Brush br = vs.CreateBrush(vs.NavBarColor.DraggerGradientBegin, vs.NavBarColor.DraggerGradientEnd, r, navBar.IsHorizontalLayout);
        g.FillRectangle(br, r);
        Rectangle rr = new Rectangle(r.X, r.Y + navBar.LayoutMetrics.BorderWidth, r.Width, r.Height - navBar.LayoutMetrics.BorderWidth);
        BorderPainter.DrawTopLine(g, rr, vs.CreatePen(Color.White, navBar.LayoutMetrics.BorderWidth));
        r.Inflate(1, 0);
        g.DrawRectangle(vs.CreatePen(navBar.Style.Panel.Border.Color, navBar.LayoutMetrics.BorderWidth), r);
    }
    #endregion

    #region strip
    /// <summary>
    /// The strip uses the normal-state button gradient with a fixed vertical direction, regardless
    /// of layout.
    /// </summary>
    public override void DrawStripPanelBackground(C1NavBar navBar, Graphics g, Rectangle bounds)
    {
        VsdOffice2007 vs = GetStyleDescriptorAndCheck(navBar) as VsdOffice2007;
        VsdOffice2007.BtnColors colors = vs.GetBtnColors(Util.Win.TOOLBAR.TS_NORMAL);
        Brush br = vs.CreateTopDownBrush(colors, bounds, false);
        g.FillRectangle(br, bounds);
    }
    #endregion

    #region Separator
    /// <summary>
    /// Light line on the top edge and normal line on the bottom edge give the separator a raised
    /// look.
    /// </summary>
    public override void DrawSeparator(C1NavBar navBar, Graphics g, Rectangle rect)
    {
        VsdOffice2007 vs = GetStyleDescriptorAndCheck(navBar) as VsdOffice2007;
        NavBarStyle style = navBar.Style;

        BorderPainter.DrawTopLine(g, rect, vs.CreatePen(style.Separator.LightColor, navBar.LayoutMetrics.BorderWidth));
        BorderPainter.DrawBottomLine(g, rect, vs.CreatePen(style.Separator.NormalColor, navBar.LayoutMetrics.BorderWidth));
    }
    #endregion

    #region Section header
    /// <summary>
    /// A section whose BackColor matches its parent's gets the theme gradient. One with its own
    /// colour is filled solid with that colour. Both get white left and top lines and a light
    /// separator line at the bottom.
    /// </summary>
    public override void DrawSectionBackground(C1NavBar navBar, Control c, Graphics g, Rectangle r)
    {
        VsdOffice2007 vs = GetStyleDescriptorAndCheck(navBar) as VsdOffice2007;
        if (c.BackColor == c.Parent.BackColor)
        {
            using (Brush br = vs.NavBarColor.SectionGradientBrush(r))
            {
                g.FillRectangle(br, r);
            }
        }
        else
        {
            using (Brush br = new SolidBrush(c.BackColor))
            {
                g.FillRectangle(br, r);
            }
        }
        BorderPainter.DrawLeftLine(g, r, vs.CreatePen(Color.White, navBar.LayoutMetrics.BorderWidth));
        BorderPainter.DrawTopLine(g, r, vs.CreatePen(Color.White, navBar.LayoutMetrics.BorderWidth));
        BorderPainter.DrawBottomLine(g, r, vs.CreatePen(navBar.Style.Separator.LightColor, navBar.LayoutMetrics.BorderWidth));
    }

    /// <summary>
    /// The theme's section header colour is used unless the control's ForeColor differs from its
    /// parent's. Non-empty text is shifted right by SectionHeaderIndent, with the width reduced by
    /// the same amount so the right edge stays put.
    /// </summary>
    public override void DrawSectionText(C1NavBar navBar, Control c, Graphics g, Rectangle r, string text)
    {
        C1NavBarTheme theme = navBar.Theme;
        Color col = (c.ForeColor == c.Parent.ForeColor) ? theme.SectionHeaderForeColor : c.ForeColor;
        if (text.Length > 0)
        {
            r.X += navBar.LayoutMetrics.SectionHeaderIndent;
            r.Width -= navBar.LayoutMetrics.SectionHeaderIndent;
            VsdOffice2007 vs = GetStyleDescriptorAndCheck(navBar) as VsdOffice2007;
            DrawString(navBar, g, text, navBar.Style.Section.Header.Font, col, r);
        }
    }
    #endregion
}
