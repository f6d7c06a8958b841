/// <summary>
/// Office2007-style tab renderer that draws a short separator line after some non-selected tabs and
/// builds its own tab outline with corners of radius 4. DrawNonSelectedTabArea uses the
/// neighbouring page's hot and selected state to decide whether a separator belongs after the tab.
/// It paints the separator with DrawTabSeparator and then leaves the tab itself to the base class.
/// CreateTabPath builds the outline from eight segment closures that share one GraphicsPath, and
/// the tab alignment decides the order in which they run.
/// </summary>
internal class SeparatorTabRenderer : Office2007TabRenderer
{
    public SeparatorTabRenderer(C1.Win.CalviNix.VisualStyle style) : base(style)
    {
    }

    /// <summary>
    /// Draws a 2-pixel line in the Office 2007 selected-border color across the middle half of one
    /// tab edge; the pen and brush are disposed when the method returns.
    /// </summary>
    private void DrawTabSeparator(System.Drawing.Graphics gp, C1.Win.CalviNix.C1DockingTab tab, C1.Win.CalviNix.C1DockingTabPage page)
    {
        // The cast needs GetStyleDescriptorAndCheck to return a VsdOffice2007; any other
        // descriptor type makes it throw InvalidCastException.
        System.Drawing.Color tabBorderSelColor = ((C1.Win.CalviNix.VsdOffice2007)GetStyleDescriptorAndCheck(tab)).TabColor.TabBorderSelColor;
        System.Drawing.Rectangle rectangle = page.TabRectangle;
        bool rightToLeft = tab.IsRightToLeftLayout;
        using System.Drawing.SolidBrush solidBrush = new(tabBorderSelColor);
        using System.Drawing.Pen pen = new(solidBrush, 2f);
        // Rectangle is a struct, so rectangle2 is an independent copy and the page's own rectangle
        // is never changed.
        System.Drawing.Rectangle rectangle2 = new(rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height);
        // For Top (the default) and Bottom, the line is vertical: on the right edge at X + Width,
        // or on the left edge at X in right-to-left layout. For Left and Right, the line is
        // horizontal: at Y + Height, or at Y in right-to-left layout.
        switch (tab.Alignment)
        {
            // For example, a Right tab at (0, 40, 24, 80) gets a line at y = 120 from x = 6 to x =
            // 18, the middle half of its width. Integer division truncates, so a width of 25 gives
            // 6 to 19.
            case System.Windows.Forms.TabAlignment.Right:
                if (!rightToLeft)
                {
                    gp.DrawLine(pen, new System.Drawing.Point(rectangle2.X + rectangle2.Width / 4, rectangle2.Y + rectangle2.Height), new System.Drawing.Point(rectangle2.X + rectangle2.Width - rectangle2.Width / 4, rectangle2.Y + rectangle2.Height));
                    break;
                }
                gp.DrawLine(pen, new System.Drawing.Point(rectangle2.X + rectangle2.Width / 4, rectangle2.Y), new System.Drawing.Point(rectangle2.X + rectangle2.Width - rectangle2.Width / 4, rectangle2.Y));
                break;
            case System.Windows.Forms.TabAlignment.Bottom:
                if (!rightToLeft)
                {
                    gp.DrawLine(pen, new System.Drawing.Point(rectangle2.X + rectangle2.Width, rectangle2.Y + rectangle2.Height / 4), new System.Drawing.Point(rectangle2.X + rectangle2.Width, rectangle2.Y + rectangle2.Height - rectangle2.Height / 4));
                    break;
                }
                gp.DrawLine(pen, new System.Drawing.Point(rectangle2.X, rectangle2.Y + rectangle2.Height / 4), new System.Drawing.Point(rectangle2.X, rectangle2.Y + rectangle2.Height - rectangle2.Height / 4));
                break;
            case System.Windows.Forms.TabAlignment.Left:
                if (!rightToLeft)
                {
                    gp.DrawLine(pen, new System.Drawing.Point(rectangle2.X + rectangle2.Width / 4, rectangle2.Y + rectangle2.Height), new System.Drawing.Point(rectangle2.X + rectangle2.Width - rectangle2.Width / 4, rectangle2.Y + rectangle2.Height));
                    break;
                }
                gp.DrawLine(pen, new System.Drawing.Point(rectangle2.X + rectangle2.Width / 4, rectangle2.Y), new System.Drawing.Point(rectangle2.X + rectangle2.Width - rectangle2.Width / 4, rectangle2.Y));
                break;
            // Top alignment lands here. A tab at (100, 0, 80, 24) gets a vertical line at x = 180
            // from y = 6 to y = 18, with the 2-pixel pen centered on that column.
            default:
                if (!rightToLeft)
                {
                    gp.DrawLine(pen, new System.Drawing.Point(rectangle2.X + rectangle2.Width, rectangle2.Y + rectangle2.Height / 4), new System.Drawing.Point(rectangle2.X + rectangle2.Width, rectangle2.Y + rectangle2.Height - rectangle2.Height / 4));
                    break;
                }
                gp.DrawLine(pen, new System.Drawing.Point(rectangle2.X, rectangle2.Y + rectangle2.Height / 4), new System.Drawing.Point(rectangle2.X, rectangle2.Y + rectangle2.Height - rectangle2.Height / 4));
                break;
        }
    }

    /// <summary>
    /// Adds a separator only when a following page exists, that page is neither hot nor selected,
    /// and this tab is not the selected one, so no line is drawn next to a highlighted neighbour.
    /// The count check comes first, and &amp;&amp; stops there for the last tab before
    /// TabPages[tabIndex + 1] could be read past the end.
    /// </summary>
    protected override void DrawNonSelectedTabArea(C1.Win.CalviNix.C1DockingTab tab, System.Drawing.Graphics g, C1.Win.CalviNix.C1DockingTabPage page, int tabIndex, int SelectedTabIndex)
    {
        // For example, with three pages and page 0 selected, tab 1 gets a line unless tab 2 is
        // hot, and tab 2 is last so it gets none. With page 1 selected, tab 0 is followed by the
        // selected page and tab 2 is last, so no separator is drawn.
        if (tab.TabPages.Count != tabIndex + 1 && !tab.TabPages[tabIndex + 1].IsHot && !tab.TabPages[tabIndex + 1].IsSelected && SelectedTabIndex != tabIndex)
        {
            DrawTabSeparator(g, tab, page);
        }

        // The separator is painted before the base class draws this tab's area on the same
        // Graphics.
        base.DrawNonSelectedTabArea(tab, g, page, tabIndex, SelectedTabIndex);
    }

    /// <summary>
    /// Corner size comes from the local radius of 4, and the nNbradius argument is not read. Each
    /// of the eight closures adds one side or corner to gpFill, and the final switch runs them in
    /// an order set by the alignment.
    /// </summary>
    protected override System.Drawing.Drawing2D.GraphicsPath CreateTabPath(C1.Win.CalviNix.C1DockingTab tab, System.Drawing.Rectangle bounds, int nNbradius)
    {
        C1.Win.CalviNix.C1DockingTab Owner = tab;
        System.Drawing.Rectangle rect = bounds;
        int radius = 4;
        // While this stays false, every ternary below picks radius. All four corners are then rounded
        // with radius 4, whatever the alignment.
        bool bShowRound = false;
        // Shrinking width and height by one makes Right and Bottom the last pixel column and row;
        // for example, bounds (0, 0, 60, 20) give Right 59 and Bottom 19.
        rect.Width--;
        rect.Height--;
        // AddArc takes the bounding square of the full ellipse, so a quarter circle of radius 4
        // needs a side of 8.
        int diameter = radius * 2;
        System.Drawing.Drawing2D.GraphicsPath gpFill = new();
        // With radius 4, the side lines start and end 4 pixels in from each corner, where the arcs
        // of diameter 8 meet them.
        int rLeftTop = ((bShowRound == true) && (Owner.Alignment != System.Windows.Forms.TabAlignment.Top) && (Owner.Alignment != System.Windows.Forms.TabAlignment.Left)) ? 0 : radius;
        int rRightTop = ((bShowRound == true) && (Owner.Alignment != System.Windows.Forms.TabAlignment.Top) && (Owner.Alignment != System.Windows.Forms.TabAlignment.Right)) ? 0 : radius;
        int rRightBottom = ((bShowRound == true) && (Owner.Alignment != System.Windows.Forms.TabAlignment.Bottom) && (Owner.Alignment != System.Windows.Forms.TabAlignment.Right)) ? 0 : radius;
        int rLeftBottom = ((bShowRound == true) && (Owner.Alignment != System.Windows.Forms.TabAlignment.Bottom) && (Owner.Alignment != System.Windows.Forms.TabAlignment.Left)) ? 0 : radius;

        // Each arc's square normally sits inside rect at its corner. The exception is the two
        // corners on the side facing the page for the current alignment, where the square is
        // placed outside rect and the start angle or sweep changes. For Top, for example, the
        // bottom-left square starts at Left - 8, and a negative sweep runs counterclockwise.
        PathSegmentAction leftTopArc = new PathSegmentAction(() =>
        {
            if (rLeftTop != 0)
            {
                switch (Owner.Alignment)
                {
                    case System.Windows.Forms.TabAlignment.Left:
                    case System.Windows.Forms.TabAlignment.Top:
                        gpFill.AddArc(rect.Left, rect.Top, diameter, diameter, 180f, 90f);
                        break;
                    case System.Windows.Forms.TabAlignment.Right:
                        gpFill.AddArc(rect.Left, rect.Top - diameter, diameter, diameter, 90f, 90f);
                        break;
                    case System.Windows.Forms.TabAlignment.Bottom:
                        gpFill.AddArc(rect.Left - diameter, rect.Top, diameter, diameter, 0f, -90f);
                        break;
                }
            }
        });
        // Each line closure runs between the ends of its neighbouring corners. On the page-facing
        // side, the line is instead stretched by the radius past both ends: Bottom's top line runs
        // from Left - 4 to Right + 4. For Left and Top this line also moves one pixel outward, to
        // Right + 1 or Bottom + 1.
        PathSegmentAction topLine = new PathSegmentAction(() =>
        {
            switch (Owner.Alignment)
            {
                case System.Windows.Forms.TabAlignment.Top:
                case System.Windows.Forms.TabAlignment.Left:
                case System.Windows.Forms.TabAlignment.Right:
                    gpFill.AddLine(rect.Left + rLeftTop, rect.Top, rect.Right - rRightTop, rect.Top);
                    break;
                case System.Windows.Forms.TabAlignment.Bottom:
                    gpFill.AddLine(rect.Left - rLeftTop, rect.Top, rect.Right + rRightTop, rect.Top);
                    break;
            }
        });
        PathSegmentAction rightTopArc = new PathSegmentAction(() =>
        {
            if (rRightTop != 0)
            {
                switch (Owner.Alignment)
                {
                    case System.Windows.Forms.TabAlignment.Top:
                    case System.Windows.Forms.TabAlignment.Right:
                        gpFill.AddArc(rect.Right - diameter, rect.Top, diameter, diameter, 270f, 90f);
                        break;
                    case System.Windows.Forms.TabAlignment.Left:
                        gpFill.AddArc(rect.Right - diameter, rect.Top - diameter, diameter, diameter, 0f, 90f);
                        break;
                    case System.Windows.Forms.TabAlignment.Bottom:
                        gpFill.AddArc(rect.Right, rect.Top, diameter, diameter, 180f, 90f);
                        break;
                }
            }
        });
        PathSegmentAction rightLine = new PathSegmentAction(() =>
        {
            switch (Owner.Alignment)
            {
                case System.Windows.Forms.TabAlignment.Top:
                case System.Windows.Forms.TabAlignment.Bottom:
                case System.Windows.Forms.TabAlignment.Right:
                    gpFill.AddLine(rect.Right, rect.Top + rRightTop, rect.Right, rect.Bottom - rRightBottom);
                    break;
                case System.Windows.Forms.TabAlignment.Left:
                    gpFill.AddLine(rect.Right + 1, rect.Top - rRightTop, rect.Right + 1, rect.Bottom + rRightBottom);
                    break;
            }
        });
        PathSegmentAction rightBottomArc = new PathSegmentAction(() =>
        {
            if (rRightBottom != 0)
            {
                switch (Owner.Alignment)
                {
                    case System.Windows.Forms.TabAlignment.Top:
                        gpFill.AddArc(rect.Right, rect.Bottom - diameter, diameter, diameter, 90f, 90f);
                        break;
                    case System.Windows.Forms.TabAlignment.Bottom:
                    case System.Windows.Forms.TabAlignment.Right:
                        gpFill.AddArc(rect.Right - diameter, rect.Bottom - diameter, diameter, diameter, 0f, 90f);
                        break;
                    case System.Windows.Forms.TabAlignment.Left:
                        gpFill.AddArc(rect.Right - diameter, rect.Bottom, diameter, diameter, 0f, -90f);
                        break;
                }
            }
        });
        PathSegmentAction bottomLine = new PathSegmentAction(() =>
        {
            switch (Owner.Alignment)
            {
                case System.Windows.Forms.TabAlignment.Left:
                case System.Windows.Forms.TabAlignment.Right:
                case System.Windows.Forms.TabAlignment.Bottom:
                    gpFill.AddLine(rect.Right - rRightBottom, rect.Bottom, rect.Left + rLeftBottom, rect.Bottom);
                    break;
                case System.Windows.Forms.TabAlignment.Top:
                    gpFill.AddLine(rect.Right + rRightBottom, rect.Bottom + 1, rect.Left - rLeftBottom, rect.Bottom + 1);
                    break;
            }
        });
        PathSegmentAction leftBottomArc = new PathSegmentAction(() =>
        {
            if (rLeftBottom != 0)
            {
                switch (Owner.Alignment)
                {
                    case System.Windows.Forms.TabAlignment.Bottom:
                    case System.Windows.Forms.TabAlignment.Left:
                        gpFill.AddArc(rect.Left, rect.Bottom - diameter, diameter, diameter, 90f, 90f);
                        break;
                    case System.Windows.Forms.TabAlignment.Top:
                        gpFill.AddArc(rect.Left - diameter, rect.Bottom - diameter, diameter, diameter, 0f, 90f);
                        break;
                    case System.Windows.Forms.TabAlignment.Right:
                        gpFill.AddArc(rect.Left, rect.Bottom, diameter, diameter, 180f, 90f);
                        break;
                }
            }
        });
        PathSegmentAction leftLine = new PathSegmentAction(() =>
        {
            switch (Owner.Alignment)
            {
                case System.Windows.Forms.TabAlignment.Top:
                case System.Windows.Forms.TabAlignment.Bottom:
                case System.Windows.Forms.TabAlignment.Left:
                    gpFill.AddLine(rect.Left, rect.Bottom - rLeftBottom, rect.Left, rect.Top + rLeftTop);
                    break;
                case System.Windows.Forms.TabAlignment.Right:
                    gpFill.AddLine(rect.Left, rect.Bottom + rLeftBottom, rect.Left, rect.Top - rLeftTop);
                    break;
            }
        });

        // All four orders are rotations of one cycle (leftBottomArc, leftLine, leftTopArc,
        // topLine, rightTopArc, rightLine, rightBottomArc, bottomLine), so the outline always runs
        // the same way round. Only the starting segment changes, and it is chosen so the
        // page-facing line is always the last segment added.
        switch (Owner.Alignment)
        {
            case System.Windows.Forms.TabAlignment.Right:
                leftTopArc.Invoke();
                topLine.Invoke();
                rightTopArc.Invoke();
                rightLine.Invoke();
                rightBottomArc.Invoke();
                bottomLine.Invoke();
                leftBottomArc.Invoke();
                leftLine.Invoke();
                break;
            case System.Windows.Forms.TabAlignment.Bottom:
                rightTopArc.Invoke();
                rightLine.Invoke();
                rightBottomArc.Invoke();
                bottomLine.Invoke();
                leftBottomArc.Invoke();
                leftLine.Invoke();
                leftTopArc.Invoke();
                topLine.Invoke();
                break;
            case System.Windows.Forms.TabAlignment.Left:
                rightBottomArc.Invoke();
                bottomLine.Invoke();
                leftBottomArc.Invoke();
                leftLine.Invoke();
                leftTopArc.Invoke();
                topLine.Invoke();
                rightTopArc.Invoke();
                rightLine.Invoke();
                break;
            // Top and any other alignment value take this order, starting at the bottom-left arc
            // and ending with the bottom line at Bottom + 1.
            default:
                leftBottomArc.Invoke();
                leftLine.Invoke();
                leftTopArc.Invoke();
                topLine.Invoke();
                rightTopArc.Invoke();
                rightLine.Invoke();
                rightBottomArc.Invoke();
                bottomLine.Invoke();
                break;
        }

        return gpFill;
    }
}
