/// <summary>
/// Draws a C1DockingTab's tabs with rounded outer corners. The strip background, borders and
/// fallback colors work the same way as in the rectangular renderer. Both tab painters measure the
/// tab's thickness across the strip, pass it with the tab rectangle to CreateRoundedTabPath, then
/// fill and outline the returned path. The path is an open figure of three sides that leaves out
/// the side facing the page, so the outline stops at the page edge while the fill still covers the
/// whole tab.
/// </summary>
internal class RoundedTabRenderer : C1.Win.CalviNix.Docking.Drawing.DockingTabRenderer
{
    public RoundedTabRenderer(C1.Win.CalviNix.VisualStyle vs) : base(vs)
    {
    }

    /// <summary>
    /// Returns -1 for any tab count; nbTabs is not read.
    /// </summary>
    public override int GetTabSpace(int nbTabs)
    {
        return -1;
    }

    protected override System.Drawing.Color DefaultTabAreaBackColor(C1.Win.CalviNix.C1DockingTab tab)
    {
        // The parent's BackColor is used only while TabAreaBackColor equals
        // Control.DefaultBackColor and a parent exists; otherwise the tab's lightened BackColor is
        // used.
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
        // The selected tab is extended toward the page by 2 pixels for Top and Left and by 1 for
        // Bottom and Right. For Bottom and Right the origin moves back 1, so the outer edge stays
        // where it was.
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

        // nNbradius is the tab's thickness across the strip, taken after the enlargement above:
        // the height for Top and Bottom, the width for Left and Right. A Top tab 20 high gives 22,
        // which CreateRoundedTabPath turns into a diameter of 7.
        int nNbradius = ((tab.Alignment == System.Windows.Forms.TabAlignment.Top) || (tab.Alignment == System.Windows.Forms.TabAlignment.Bottom)) ? rectangle.Height : rectangle.Width;
        System.Drawing.Drawing2D.GraphicsPath graphicsPath = CreateRoundedTabPath(tab, rectangle, nNbradius);
        // The tab is filled with the page's selected color when set, with BrushBack when there is
        // no BackgroundImage, and not at all otherwise. FillPath closes the open figure itself,
        // while DrawPath outlines only the three drawn sides.
        if (page.ShouldSerializeTabBackColorSelected())
        {
            System.Drawing.Brush brush = styleDescriptorAndCheck.CreateForeBrush(page.TabBackColorSelected);
            g.FillPath(brush, graphicsPath);
        }
        else if (tab.BackgroundImage == null)
        {
            g.FillPath(BrushBack, graphicsPath);
        }

        g.DrawPath(PenDark, graphicsPath);
    }

    protected override void DrawNonSelectedTabArea(C1.Win.CalviNix.C1DockingTab tab, System.Drawing.Graphics g, C1.Win.CalviNix.C1DockingTabPage page, int tabIndex, int SelectedTabIndex)
    {
        C1.Win.CalviNix.VisualStyleDescriptor styleDescriptorAndCheck = GetStyleDescriptorAndCheck(tab);
        CreateBrushesAndPens(tab);
        System.Drawing.Rectangle rectangle = page.TabRectangle;
        // Non-selected tabs keep the unmodified rectangle but add 2 to the thickness, which
        // matches the selected value for Top and Left. For example, a 20-pixel Top tab reaches 22
        // and a diameter of 7 either way.
        int nNbradius = ((tab.Alignment == System.Windows.Forms.TabAlignment.Top) || (tab.Alignment == System.Windows.Forms.TabAlignment.Bottom)) ? rectangle.Height : rectangle.Width;
        nNbradius += 2;
        System.Drawing.Drawing2D.GraphicsPath graphicsPath = CreateRoundedTabPath(tab, rectangle, nNbradius);
        // Always filled, with the page's TabBackColor if set, else with ControlPaint.Light of the
        // control's BackColor; BackgroundImage is not consulted here.
        if (page.ShouldSerializeTabBackColor())
        {
            System.Drawing.Brush brush = styleDescriptorAndCheck.CreateForeBrush(page.TabBackColor);
            g.FillPath(brush, graphicsPath);
        }
        else
        {
            System.Drawing.Brush brush = styleDescriptorAndCheck.CreateForeBrush(System.Windows.Forms.ControlPaint.Light(tab.BackColor));
            g.FillPath(brush, graphicsPath);
        }

        g.DrawPath(PenDark, graphicsPath);
    }

    public override void DrawBorders(C1.Win.CalviNix.C1DockingTab tab, System.Drawing.Graphics g, System.Drawing.Rectangle r)
    {
        CreateBrushesAndPens(tab);
        System.Windows.Forms.BorderStyle borderStyle = tab.BorderStyle;
        // Only FixedSingle and Fixed3D produce a border, both as a flat 1-pixel solid Dark line on
        // each side.
        if (borderStyle != System.Windows.Forms.BorderStyle.FixedSingle && borderStyle != System.Windows.Forms.BorderStyle.Fixed3D)
        {
            return;
        }

        System.Windows.Forms.ControlPaint.DrawBorder(g, r, Dark, 1, System.Windows.Forms.ButtonBorderStyle.Solid, Dark, 1, System.Windows.Forms.ButtonBorderStyle.Solid, Dark, 1, System.Windows.Forms.ButtonBorderStyle.Solid, Dark, 1, System.Windows.Forms.ButtonBorderStyle.Solid);
    }

    public override void DrawTabArea(C1.Win.CalviNix.C1DockingTab tab, System.Drawing.Graphics g, System.Drawing.Rectangle rInit, System.Drawing.Rectangle r)
    {
        CreateBrushesAndPens(tab);
        // The strip is filled only when there is no BackgroundImage; the TabAreaBorder frame is
        // optional.
        if (tab.BackgroundImage == null)
        {
            g.FillRectangle(BrushTabArea, r);
        }

        if (tab.TabAreaBorder)
        {
            DrawTabAreaBorder(tab, g, r);
        }

        // With BorderStyle None the strip gets one dark line on its alignment side of rInit. Right
        // - 1 and Bottom - 1 place it on the last pixel inside the exclusive edge.
        if (tab.BorderStyle != System.Windows.Forms.BorderStyle.None)
        {
            return;
        }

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

    /// <summary>
    /// Builds an open path around three sides of the tab with the two outer corners rounded. The
    /// side facing the page is not part of the figure: the bottom for Top tabs, the right for Left
    /// tabs, and so on.
    /// </summary>
    private System.Drawing.Drawing2D.GraphicsPath CreateRoundedTabPath(C1.Win.CalviNix.C1DockingTab tab, System.Drawing.Rectangle rectangle, int nNbradius)
    {
        // The corner points use Right - 1 and Bottom - 1 so they land on the last pixel inside the
        // rectangle: point is top-left, point2 bottom-left, point3 top-right and point4
        // bottom-right.
        System.Drawing.Point point = new(rectangle.Left, rectangle.Top);
        System.Drawing.Point point2 = new(rectangle.Left, rectangle.Bottom - 1);
        System.Drawing.Point point3 = new(rectangle.Right - 1, rectangle.Top);
        System.Drawing.Point point4 = new(rectangle.Right - 1, rectangle.Bottom - 1);
        // The corner diameter is a third of the thickness, rounded, with a floor of 6. Thickness
        // 22 gives 7.33, rounded to 7; thickness 12 gives 4, raised to 6. A third never ends in
        // .5, so Math.Round's midpoint rule never applies.
        int diameter = (int)System.Math.Round((double)nNbradius / 3.0);
        if (diameter < 6)
        {
            diameter = 6;
        }

        System.Drawing.Drawing2D.GraphicsPath graphicsPath = new();
        // GDI+ measures angles clockwise from the positive x axis, with y pointing down: 0 is
        // right, 90 bottom, 180 left and 270 top. Lines stop diameter / 2 from a corner by integer
        // division (7 / 2 = 3), while the arc radius is 3.5. GraphicsPath joins consecutive
        // segments of a figure with a straight line, which bridges that half pixel.
        switch (tab.Alignment)
        {
            case System.Windows.Forms.TabAlignment.Top:
                // Top: up the left side from the bottom-left point, round the top-left corner,
                // across the top, then down the right side to the bottom-right point.
                graphicsPath.AddLine(point2.X, point2.Y, point.X, point.Y + diameter / 2);
                graphicsPath.AddArc(new System.Drawing.Rectangle(point.X, point.Y, diameter, diameter), 180f, 90f);
                graphicsPath.AddLine(point.X + diameter / 2, point.Y, point3.X - diameter / 2, point3.Y);
                graphicsPath.AddArc(new System.Drawing.Rectangle(point3.X - diameter, point3.Y, diameter, diameter), 270f, 90f);
                graphicsPath.AddLine(point3.X, point3.Y + diameter / 2, point4.X, point4.Y);
                break;
            case System.Windows.Forms.TabAlignment.Left:
                // Left: from bottom-right along the bottom, up the left side through both left
                // corners, then along the top to top-right; the right side stays open.
                graphicsPath.AddLine(point4.X, point4.Y, point2.X + diameter / 2, point2.Y);
                graphicsPath.AddArc(new System.Drawing.Rectangle(point2.X, point2.Y - diameter, diameter, diameter), 90f, 90f);
                graphicsPath.AddLine(point2.X, point2.Y - diameter / 2, point.X, point.Y + diameter / 2);
                graphicsPath.AddArc(new System.Drawing.Rectangle(point.X, point.Y, diameter, diameter), 180f, 90f);
                graphicsPath.AddLine(point.X + diameter / 2, point.Y, point3.X, point3.Y);
                break;
            case System.Windows.Forms.TabAlignment.Bottom:
                // Bottom: down the right side from top-right, through the bottom-right and
                // bottom-left corners, then up to top-left; the top stays open.
                graphicsPath.AddLine(point3.X, point3.Y, point4.X, point4.Y - diameter / 2);
                graphicsPath.AddArc(new System.Drawing.Rectangle(point4.X - diameter, point4.Y - diameter, diameter, diameter), 0f, 90f);
                graphicsPath.AddLine(point4.X - diameter / 2, point4.Y, point2.X + diameter / 2, point2.Y);
                graphicsPath.AddArc(new System.Drawing.Rectangle(point2.X, point2.Y - diameter, diameter, diameter), 90f, 90f);
                graphicsPath.AddLine(point2.X, point2.Y - diameter / 2, point.X, point.Y);
                break;
            case System.Windows.Forms.TabAlignment.Right:
                // Right: along the top from top-left, through the top-right and bottom-right
                // corners, then along the bottom to bottom-left; the left side stays open.
                graphicsPath.AddLine(point.X, point.Y, point3.X - diameter / 2, point3.Y);
                graphicsPath.AddArc(new System.Drawing.Rectangle(point3.X - diameter, point3.Y, diameter, diameter), 270f, 90f);
                graphicsPath.AddLine(point3.X, point3.Y + diameter / 2, point4.X, point4.Y - diameter / 2);
                graphicsPath.AddArc(new System.Drawing.Rectangle(point4.X - diameter, point4.Y - diameter, diameter, diameter), 0f, 90f);
                graphicsPath.AddLine(point4.X - diameter / 2, point4.Y, point2.X, point2.Y);
                break;
        }

        return graphicsPath;
    }
}
