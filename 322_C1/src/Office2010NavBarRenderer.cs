/*
 * Office 2010 variant of the 2007 renderer. Button, strip and dragger backgrounds start from the
 * flat Button.Normal.Background colour instead of gradients, and no outer border is drawn. Active
 * buttons are drawn as an outer frame, an inner frame and a fill from the style's ToolbarStyles.
 * The collapse arrow is prepared without a tint colour, and button text uses one descriptor text
 * colour in every state.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.CalviNix;
using Util = C1.Util;

internal class Office2010NavBarRenderer : Office2007NavBarRenderer
{
    public Office2010NavBarRenderer(VisualStyle style) : base(style) { }

    /// <summary>
    /// Empty override, so the 2010 look has no outer frame around the control.
    /// </summary>
    public override void DrawBorder(C1NavBar navBar, Graphics graphics, Rectangle bounds)
    {
    }

    /// <summary>
    /// Same state-to-arrow mapping as the gradient renderer, but no foreground colour is passed to
    /// PrepareImageNoScale. CollapseLeft is the fallback for unmatched states.
    /// </summary>
    protected override void DrawCollapseImage(C1NavBar navBar, Graphics graphics, Rectangle rect)
    {
        Image img = ImageStore.CollapseLeft;
        Rectangle rr = rect;
        switch (navBar.CollapseState)
        {
            case CollapsePosition.Bottom:
                img = PrepareImageNoScale(ImageStore.CollapseBottom2010, Color.Empty, ref rr);
                break;
            case CollapsePosition.Left:
                img = PrepareImageNoScale(ImageStore.CollapseLeft2010, Color.Empty, ref rr);
                break;
            case CollapsePosition.Right:
                img = PrepareImageNoScale(ImageStore.CollapseRight2010, Color.Empty, ref rr);
                break;
            case CollapsePosition.Top:
                img = PrepareImageNoScale(ImageStore.CollapseTop2010, Color.Empty, ref rr);
                break;
        }
        DrawImage(navBar, graphics, img, rr);
    }

    /// <summary>
    /// Shared flat fill used by the button, strip and dragger backgrounds so they all match the
    /// normal button colour.
    /// </summary>
    private void DrawBackground(C1NavBar navBar, Graphics g, Rectangle bounds)
    {
        using (Brush br = new SolidBrush(navBar.Style.Button.Normal.Background))
        {
            g.FillRectangle(br, bounds);
        }
    }

    #region Dragger
    /// <summary>
    /// One line across the top edge, ending one border width before the right edge.
    /// </summary>
    public override void DrawDraggerImage(C1NavBar navBar, Graphics g, Rectangle r)
    {
        VsdOffice2007 vs = GetStyleDescriptorAndCheck(navBar) as VsdOffice2007;
        g.DrawLine(vs.CreatePen(vs.NavBarColor.DraggerFirstLine, navBar.LayoutMetrics.BorderWidth),
            r.Location, new Point(r.Right - navBar.LayoutMetrics.BorderWidth, r.Top));
    }

    /// <summary>
    /// A flat fill over the whole area, then a vertical gradient band of GripHeight that starts one
    /// border width below the top.
    /// </summary>
    public override void DrawDraggerBackground(C1NavBar navBar, Graphics g, Rectangle r)
    {
        VsdOffice2007 vs = GetStyleDescriptorAndCheck(navBar) as VsdOffice2007;
        DrawBackground(navBar, g, r);
        r.Y += navBar.LayoutMetrics.BorderWidth;
        r.Height = navBar.LayoutMetrics.GripHeight;
        LinearGradientBrush br = new LinearGradientBrush(r,
                vs.NavBarColor.DraggerGradientBegin,
                vs.NavBarColor.DraggerGradientEnd,
                LinearGradientMode.Vertical);
        g.FillRectangle(br, r);
    }
    #endregion

    #region Panel header
    /// <summary>
    /// A solid header fill from the panel header style; a negative header height skips it like the
    /// 2007 version.
    /// </summary>
    public override void DrawHeaderBackground(C1NavBar navBar, Graphics g, Rectangle bounds)
    {
        if (navBar.LayoutMetrics.PanelHeaderHeight < 0)
            return;
        using (Brush br = new SolidBrush(navBar.Style.Panel.Header.Background))
        {
            g.FillRectangle(br, bounds);
        }
    }
    #endregion

    #region Buttons (big, small)
    /// <summary>
    /// Normal and panel header states use the control's BackColor. Section headers get Color.Empty,
    /// meaning no fill. Every other state is mapped to a toolbar state and takes its background
    /// from the descriptor.
    /// </summary>
    public override Color GetButtonBackgroundColor(C1NavBar navBar, NavBarBaseStyle.ButtonState state)
    {
        if (state == NavBarBaseStyle.ButtonState.Normal || state == NavBarBaseStyle.ButtonState.PanelHeader)
            return navBar.BackColor;
        if (state == NavBarBaseStyle.ButtonState.SectionHeader)
            return Color.Empty;
        Util.Win.TOOLBAR tbs = NavBarBaseStyle.GetToolbarState(state);
        return (GetStyleDescriptorAndCheck(navBar) as VsdOffice2007).GetBtnColors(tbs).Background;

    }

    public override Color GetBorderColor(C1NavBar navBar)
    {
        return Color.Empty;
    }

    /// <summary>
    /// Normal and disabled states have no inner border, which is shown by returning Color.Empty.
    /// </summary>
    public override Color GetButtonInnerBorderColor(C1NavBar navBar, NavBarBaseStyle.ButtonState normal
        )
    {
        Util.Win.TOOLBAR tbs = NavBarBaseStyle.GetToolbarState(normal);
        if (normal == NavBarBaseStyle.ButtonState.Normal || tbs == Util.Win.TOOLBAR.TS_DISABLED)
            return Color.Empty;
        return (GetStyleDescriptorAndCheck(navBar) as VsdOffice2007).GetBtnColors(tbs).InnerBorder;
    }

    /// <summary>
    /// Normal and disabled states have no outer border; other states take it from the descriptor's
    /// button colours.
    /// </summary>
    public override Color GetButtonOuterBorderColor(C1NavBar navBar, NavBarBaseStyle.ButtonState normal
        )
    {
        Util.Win.TOOLBAR tbs = NavBarBaseStyle.GetToolbarState(normal);
        if (normal == NavBarBaseStyle.ButtonState.Normal || tbs == Util.Win.TOOLBAR.TS_DISABLED)
            return Color.Empty;
        return (GetStyleDescriptorAndCheck(navBar) as VsdOffice2007).GetBtnColors(tbs).OuterBorder;
    }

    /// <summary>
    /// The flat fill is drawn first. TS_HOTCHECKED is folded into TS_CHECKED so a hovered selected
    /// button looks the same as a selected one, and TS_NORMAL stops there. The left margin insets
    /// all four sides, and the area then steps in by the border width twice for the frames and
    /// fill. For example, r (0,0,100,30), margin 2 and border 1 give an outer frame at (2,3,96,26),
    /// an inner frame at (3,4,94,24) and a fill at (4,5,92,22).
    /// </summary>
    public override void DrawButtonBackground(C1NavBar navBar, Graphics g, Rectangle r, int index,
                    bool onlyBackground)
    {
        DrawBackground(navBar, g, r);
        Util.Win.TOOLBAR tbs = ToTOOLBAR(navBar, index);
        if (tbs == Util.Win.TOOLBAR.TS_HOTCHECKED)
            tbs = Util.Win.TOOLBAR.TS_CHECKED;

        if (tbs == Util.Win.TOOLBAR.TS_NORMAL)
            return;

        NavBarButtonStyle bts = navBar.Style.Button.ToolbarStyles[tbs];
        r.Inflate(-navBar.LayoutMetrics.ButtonMargins.Left, -navBar.LayoutMetrics.ButtonMargins.Left);
        r.Y += navBar.LayoutMetrics.BorderWidth;
        using (Pen outer = new Pen(bts.OuterBorder, navBar.LayoutMetrics.BorderWidth))
        {
            g.DrawRectangle(outer, r);
        }
        r.Inflate(-navBar.LayoutMetrics.BorderWidth, -navBar.LayoutMetrics.BorderWidth);
        g.DrawRectangle(new Pen(bts.InnerBorder, navBar.LayoutMetrics.BorderWidth), r);
        r.Inflate(-navBar.LayoutMetrics.BorderWidth, -navBar.LayoutMetrics.BorderWidth);
        g.FillRectangle(new SolidBrush(bts.Background), r);
    }

    /// <summary>
    /// The text colour is the descriptor's single TextColor whatever the button state. A disabled
    /// control falls back to ControlPaint's disabled text.
    /// </summary>
    public override void DrawButtonText(C1NavBar navBar, Graphics graphics, Rectangle r, int index)
    {
        VsdOffice2007 vs = GetStyleDescriptorAndCheck(navBar) as VsdOffice2007;
        vs.GetBtnColors(ToTOOLBAR(navBar, index));
        C1NavBarButton btn = navBar.Buttons[index];
        if (btn.Text.Length > 0)
        {
            if (navBar.Enabled)
            {
                Brush br = vs.CreateForeBrush(vs.NavBarColor.TextColor);
                graphics.DrawString(btn.Text, navBar.Style.Button.Font, br,
                    r, navBar.TextFormat);
            }
            else
            {
                ControlPaint.DrawStringDisabled(graphics, btn.Text, navBar.Style.Button.Font
                    , Color.Transparent, r, navBar.TextFormat);
            }
        }
    }
    #endregion

    #region strip
    /// <summary>
    /// The strip gets only the flat normal-button fill, with no gradient.
    /// </summary>
    public override void DrawStripPanelBackground(C1NavBar navBar, Graphics g, Rectangle bounds)
    {
        DrawBackground(navBar, g, bounds);
    }
    #endregion
}
