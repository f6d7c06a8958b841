/// <summary>
/// Draws a C1DockingTab's tabs as plain rectangles, overriding the parts the base renderer paints:
/// the tab strip background, the control border, and each selected or non-selected tab. Every
/// drawing method calls CreateBrushesAndPens(tab) before any base brush, pen or color (BrushBack,
/// BrushTabArea, PenDark, Dark) is read. The selected tab is grown one or two pixels toward the
/// page so it reaches further than its neighbours. Tab colors fall back from per-page settings to
/// the control's lightened BackColor.
/// </summary>
internal class RectangularTabRenderer : C1.Win.CalviNix.Docking.Drawing.DockingTabRenderer
{
    public RectangularTabRenderer(C1.Win.CalviNix.VisualStyle vs) : base(vs)
    {
    }

    /// <summary>
    /// Returns -1 whatever the tab count; nbTabs is not read.
    /// </summary>
    public override int GetTabSpace(int nbTabs)
    {
        return -1;
    }

    protected override System.Drawing.Color DefaultTabAreaBackColor(C1.Win.CalviNix.C1DockingTab tab)
    {
        // The parent's BackColor is used only while TabAreaBackColor still equals
        // Control.DefaultBackColor and a parent exists. Every other case, including a parentless
        // tab, gets ControlPaint.Light of the tab's own BackColor.
        if (tab.TabAreaBackColor == System.Windows.Forms.Control.DefaultBackColor && tab.Parent != null)
        {
            return tab.Parent.BackColor;
        }

        return System.Windows.Forms.ControlPaint.Light(tab.BackColor);
    }

    protected override void DrawSelectedTabArea(C1.Win.CalviNix.C1DockingTab tab, System.Drawing.Graphics g, C1.Win.CalviNix.C1DockingTabPage page, bool LastTab)
    {
        C1.Win.CalviNix.VisualStyleDescriptor styleDescriptorAndCheck = GetStyleDescriptorAndCheck(tab);
        CreateBrushesAndPens(tab);
        System.Drawing.Rectangle rectangle = page.TabRectangle;
        // Grows the rectangle toward the page. Top adds 2 to the height and Left adds 2 to the
        // width. Bottom and Right add 1 and move the origin back 1, so the outer edge stays put.
        // For example, a Top tab at (10, 0, 60, 20) becomes (10, 0, 60, 22).
        switch (tab.Alignment)
        {
            case System.Windows.Forms.TabAlignment.Top:
                rectangle.Height += 2;
                break;
            case System.Windows.Forms.TabAlignment.Left:
                rectangle.Width += 2;
                break;
            case System.Windows.Forms.TabAlignment.Bottom:
                rectangle.Height++;
                rectangle.Y--;
                break;
            case System.Windows.Forms.TabAlignment.Right:
                rectangle.Width++;
                rectangle.X--;
                break;
        }

        // A page-specific selected color wins. Otherwise BrushBack fills only when no
        // BackgroundImage is set, so the image stays visible under the outline.
        if (page.ShouldSerializeTabBackColorSelected())
        {
            System.Drawing.Brush brush = styleDescriptorAndCheck.CreateForeBrush(page.TabBackColorSelected);
            g.FillRectangle(brush, rectangle);
        }
        else if (tab.BackgroundImage == null)
        {
            g.FillRectangle(BrushBack, rectangle);
        }

        g.DrawRectangle(PenDark, rectangle);
    }

    protected override void DrawNonSelectedTabArea(C1.Win.CalviNix.C1DockingTab tab, System.Drawing.Graphics g, C1.Win.CalviNix.C1DockingTabPage page, int tabIndex, int SelectedTabIndex)
    {
        C1.Win.CalviNix.VisualStyleDescriptor styleDescriptorAndCheck = GetStyleDescriptorAndCheck(tab);
        CreateBrushesAndPens(tab);
        System.Drawing.Rectangle rectangle = page.TabRectangle;
        // Non-selected tabs are filled even when a BackgroundImage is set: with the page's
        // TabBackColor if set, else with the lightened control BackColor.
        if (page.ShouldSerializeTabBackColor())
        {
            System.Drawing.Brush brush = styleDescriptorAndCheck.CreateForeBrush(page.TabBackColor);
            g.FillRectangle(brush, rectangle);
        }
        else
        {
            System.Drawing.Brush brush = styleDescriptorAndCheck.CreateForeBrush(System.Windows.Forms.ControlPaint.Light(tab.BackColor));
            g.FillRectangle(brush, rectangle);
        }

        g.DrawRectangle(PenDark, rectangle);
    }

    public override void DrawBorders(C1.Win.CalviNix.C1DockingTab tab, System.Drawing.Graphics g, System.Drawing.Rectangle r)
    {
        CreateBrushesAndPens(tab);
        System.Windows.Forms.BorderStyle borderStyle = tab.BorderStyle;
        // Only FixedSingle and Fixed3D draw anything, and both get the same flat 1-pixel solid
        // line in Dark on all four sides.
        if (borderStyle != System.Windows.Forms.BorderStyle.FixedSingle && borderStyle != System.Windows.Forms.BorderStyle.Fixed3D)
        {
            return;
        }

        System.Windows.Forms.ControlPaint.DrawBorder(g, r, Dark, 1, System.Windows.Forms.ButtonBorderStyle.Solid, Dark, 1, System.Windows.Forms.ButtonBorderStyle.Solid, Dark, 1, System.Windows.Forms.ButtonBorderStyle.Solid, Dark, 1, System.Windows.Forms.ButtonBorderStyle.Solid);
    }

    public override void DrawTabArea(C1.Win.CalviNix.C1DockingTab tab, System.Drawing.Graphics g, System.Drawing.Rectangle rInit, System.Drawing.Rectangle r)
    {
        CreateBrushesAndPens(tab);
        // With a BackgroundImage the strip is left unfilled so the image shows; the TabAreaBorder
        // frame is optional.
        if (tab.BackgroundImage == null)
        {
            g.FillRectangle(BrushTabArea, r);
        }

        if (tab.TabAreaBorder)
        {
            DrawTabAreaBorder(tab, g, r);
        }

        // The edge line below is drawn only when BorderStyle is None, so a strip with no border
        // still gets one dark line on its alignment side of rInit.
        if (tab.BorderStyle != System.Windows.Forms.BorderStyle.None)
        {
            return;
        }

        // Right and Bottom use Right - 1 and Bottom - 1 because Rectangle.Right and Bottom are
        // exclusive. For rInit (0, 0, 200, 30), a Bottom strip gets its line at y = 29.
        switch (tab.Alignment)
        {
            case System.Windows.Forms.TabAlignment.Left:
                g.DrawLine(PenDark, rInit.Left, rInit.Top, rInit.Left, rInit.Bottom);
                break;
            case System.Windows.Forms.TabAlignment.Right:
                g.DrawLine(PenDark, rInit.Right - 1, rInit.Top, rInit.Right - 1, rInit.Bottom);
                break;
            case System.Windows.Forms.TabAlignment.Top:
                g.DrawLine(PenDark, rInit.Left, rInit.Top, rInit.Right, rInit.Top);
                break;
            case System.Windows.Forms.TabAlignment.Bottom:
                g.DrawLine(PenDark, rInit.Left, rInit.Bottom - 1, rInit.Right, rInit.Bottom - 1);
                break;
        }
    }
}
