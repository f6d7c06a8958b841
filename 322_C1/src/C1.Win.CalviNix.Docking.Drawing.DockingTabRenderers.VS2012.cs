/*
 * Paints tabs, borders, scroll arrows and caption buttons for a docking tab control. It overrides
 * the base renderer's geometry and drawing, and gives its own result for layout only when the
 * control's BorderStyle is Fixed3D; in every other case it returns what the base gives. Tab
 * painting grows the selected tab's rectangle outward and trims one pixel from each other tab's
 * outer edge. Each tab is then given a raised 3D outline or a black single-line outline, open on
 * the side that faces the page. Tab text and images are nudged one pixel by AdjustRectPosition.
 * The tab-area and scroll-arrow drawing methods call GetStyleDescriptorAndCheck and
 * CreateBrushesAndPens before they use the inherited brushes and pens.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;
using C1.Win.CalviNix.Docking.Drawing;


/// <summary>
/// Renderer whose layout and drawing results depend on BorderStyle and Alignment; all state it
/// reads comes from the tab control, the page and inherited members.
/// </summary>
internal class CustomDockingTabRenderer : DockingTabRenderer
{
    public CustomDockingTabRenderer(VisualStyle vs)
        : base(vs)
    {
    }

    /// <summary>
    /// With a Fixed3D border, the items area shrinks by 2 pixels on every side to leave room for
    /// the 3D frame; for example (0,0,100,50) becomes (2,2,96,46). Any other border style returns
    /// the base result unchanged.
    /// </summary>
    public override Rectangle InflateBorder(C1DockingTab tabControl, Rectangle itemsArea)
    {
        Rectangle displayRectangle = itemsArea;
        if (tabControl.BorderStyle == BorderStyle.Fixed3D)
        {
            displayRectangle.Inflate(-2, -2);
        }
        else
        {
            return (base.InflateBorder(tabControl, itemsArea));
        }

        return (displayRectangle);
    }


    /// <summary>
    /// With a Fixed3D border, the start indent is the control's Indent raised to at least 2, so an
    /// Indent of 0 gives 2 and an Indent of 5 gives 5. Other border styles use the base value.
    /// </summary>
    public override int GetStartIndent(C1DockingTab tabControl)
    {
        if (tabControl.BorderStyle != BorderStyle.Fixed3D)
        {
            return (base.GetStartIndent(tabControl));
        }

        int indent = tabControl.Indent;
        if (indent < 2)
        {
            indent = 2;
        }

        return (indent);
    }


    /// <summary>
    /// Same clamp as GetStartIndent, applied to the end of the tab strip: with Fixed3D the result
    /// is never below 2, and other styles defer to the base.
    /// </summary>
    public override int GetEndIndent(C1DockingTab tabControl)
    {
        if (tabControl.BorderStyle != BorderStyle.Fixed3D)
        {
            return (base.GetEndIndent(tabControl));
        }

        int indent = tabControl.Indent;
        if (indent < 2)
        {
            indent = 2;
        }

        return (indent);
    }


    /// <summary>
    /// Paints the selected tab: it enlarges the tab rectangle so the tab stands out from its
    /// neighbours, fills it, then outlines three sides and leaves the side facing the page open.
    /// </summary>
    protected override void DrawSelectedTabArea(C1DockingTab tabControl, Graphics g, C1DockingTabPage c1Page, bool isSelected)
    {
        VisualStyleDescriptor vstyle = GetStyleDescriptorAndCheck(tabControl);
        CreateBrushesAndPens(tabControl);

        Rectangle rcTab = c1Page.TabRectangle;
        // The widening adjuster is 2 with a Fixed3D border, or when the selected tab sits past the
        // first column of its row; otherwise it is 0.
        int curTabIsSelectedAdjuster = (tabControl.BorderStyle == BorderStyle.Fixed3D) ? 2 : 0;
        int rowIndex, colIndex;
        tabControl.GetTabRowCol(tabControl.SelectedIndex, out rowIndex, out colIndex);
        if (colIndex > 0)
        {
            curTabIsSelectedAdjuster = 2;
        }

        // Each case grows the rectangle by 3 across the strip and by 2 plus the adjuster along it,
        // shifting back by the adjuster. For example, a Top tab (10,0,60,20) with adjuster 0
        // becomes (10,-1,62,23); with adjuster 2 it becomes (8,-1,64,23).
        switch (tabControl.Alignment)
        {
            case TabAlignment.Top:
                rcTab.Height += 3;
                rcTab.Y -= 1;
                rcTab.Width += (2 + curTabIsSelectedAdjuster);
                rcTab.X -= curTabIsSelectedAdjuster;
                break;

            case TabAlignment.Bottom:
                rcTab.Height += 3;
                rcTab.Y -= 2;
                rcTab.Width += (2 + curTabIsSelectedAdjuster);
                rcTab.X -= curTabIsSelectedAdjuster;
                break;

            case TabAlignment.Left:
                rcTab.Width += 3;
                rcTab.X -= 1;
                rcTab.Height += (2 + curTabIsSelectedAdjuster);
                rcTab.Y -= curTabIsSelectedAdjuster;
                break;

            // Default covers Right alignment: the rectangle shifts 2 pixels left, mirroring
            // Bottom, which shifts 2 pixels up.
            default:
                rcTab.Width += 3;
                rcTab.X -= 2;
                rcTab.Height += (2 + curTabIsSelectedAdjuster);
                rcTab.Y -= curTabIsSelectedAdjuster;
                break;
        }

        // A selected back colour set on the page takes priority; otherwise the control's BackColor
        // is used. When the control has a BackgroundImage and no page colour is set, nothing is
        // filled, so the image shows through.
        if (c1Page.ShouldSerializeTabBackColorSelected())
        {
            Brush tabBackColorBrush = vstyle.CreateForeBrush(c1Page.TabBackColorSelected);
            g.FillRectangle(tabBackColorBrush, rcTab);
        }
        else if (tabControl.BackgroundImage == null)
        {
            using (SolidBrush tabBackColorBrush = new SolidBrush(tabControl.BackColor))
            {
                g.FillRectangle(tabBackColorBrush, rcTab);
            }
        }

        // Border styles other than FixedSingle, None included, get the raised 3D outline;
        // FixedSingle gets black 1-pixel lines.
        bool fSingle = (tabControl.BorderStyle == BorderStyle.FixedSingle);
        switch (tabControl.Alignment)
        {
            case TabAlignment.Top:
                if (!fSingle)
                {
                    ControlPaint.DrawBorder3D(g, rcTab, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Top | Border3DSide.Right);
                }
                else
                {
                    // DrawBorder takes its sides in the order left, top, right, bottom; here the
                    // bottom side, which faces the page, is left undrawn.
                    ControlPaint.DrawBorder(g, rcTab, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid,
                        Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.None);
                }
                break;

            case TabAlignment.Left:
                if (!fSingle)
                {
                    ControlPaint.DrawBorder3D(g, rcTab, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Top | Border3DSide.Bottom);
                }
                else
                {
                    // For Left alignment the right side, which faces the page, is the one set to
                    // None.
                    ControlPaint.DrawBorder(g, rcTab, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid,
                        Color.Black, 1, ButtonBorderStyle.None, Color.Black, 1, ButtonBorderStyle.Solid);
                }
                break;

            case TabAlignment.Bottom:
                if (!fSingle)
                {
                    ControlPaint.DrawBorder3D(g, rcTab, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Right | Border3DSide.Bottom);
                }
                else
                {
                    // For Bottom alignment the top side is the open one.
                    ControlPaint.DrawBorder(g, rcTab, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.None,
                        Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid);
                }
                break;

            default:
                if (!fSingle)
                {
                    ControlPaint.DrawBorder3D(g, rcTab, Border3DStyle.Raised, Border3DSide.Top | Border3DSide.Right | Border3DSide.Bottom);
                }
                else
                {
                    // Default, which is Right alignment, leaves the left side open.
                    ControlPaint.DrawBorder(g, rcTab, Color.Black, 1, ButtonBorderStyle.None, Color.Black, 1, ButtonBorderStyle.Solid,
                        Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid);
                }
                break;
        }
    }

    /// <summary>
    /// Paints an unselected tab: it trims one pixel from the tab edge farthest from the page, so
    /// unselected tabs look lower than the selected one. It then fills and outlines the tab just as
    /// DrawSelectedTabArea does.
    /// </summary>
    protected override void DrawNonSelectedTabArea(C1DockingTab tabControl, Graphics g, C1DockingTabPage c1Page, int rowIdx, int colIdx)
    {
        VisualStyleDescriptor vstyle = GetStyleDescriptorAndCheck(tabControl);
        CreateBrushesAndPens(tabControl);

        Rectangle rcTab = c1Page.TabRectangle;
        switch (tabControl.Alignment)
        {
            // Top moves the top edge down 1 and keeps the bottom edge, so a tab (10,0,60,20)
            // becomes (10,1,60,19).
            case TabAlignment.Top:
                rcTab.Height -= 1;
                rcTab.Y += 1;
                break;

            case TabAlignment.Left:
                rcTab.Width -= 1;
                rcTab.X += 1;
                break;

            // Bottom and Right only shrink the size, which pulls in the bottom or right edge by
            // one pixel.
            case TabAlignment.Bottom:
                rcTab.Height -= 1;
                break;

            default:
                rcTab.Width -= 1;
                break;
        }

        // The page's own unselected back colour wins. Otherwise the inherited BrushBack is used,
        // and it is skipped when a BackgroundImage should show through.
        if (c1Page.ShouldSerializeTabBackColor())
        {
            Brush tabBackColorBrush = vstyle.CreateForeBrush(c1Page.TabBackColor);
            g.FillRectangle(tabBackColorBrush, rcTab);
        }
        else if (tabControl.BackgroundImage == null)
        {
            g.FillRectangle(BrushBack, rcTab);
        }

        // Outline rules match the selected tab: the 3D outline unless the border style is
        // FixedSingle, and the page-facing side is always left open.
        bool fSingle = (tabControl.BorderStyle == BorderStyle.FixedSingle);
        switch (tabControl.Alignment)
        {
            case TabAlignment.Top:
                if (!fSingle)
                {
                    ControlPaint.DrawBorder3D(g, rcTab, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Top | Border3DSide.Right);
                }
                else
                {
                    ControlPaint.DrawBorder(g, rcTab, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid,
                        Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.None);
                }
                break;

            case TabAlignment.Left:
                if (!fSingle)
                {
                    ControlPaint.DrawBorder3D(g, rcTab, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Top | Border3DSide.Bottom);
                }
                else
                {
                    ControlPaint.DrawBorder(g, rcTab, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid,
                        Color.Black, 1, ButtonBorderStyle.None, Color.Black, 1, ButtonBorderStyle.Solid);
                }
                break;

            case TabAlignment.Bottom:
                if (!fSingle)
                {
                    ControlPaint.DrawBorder3D(g, rcTab, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Right | Border3DSide.Bottom);
                }
                else
                {
                    ControlPaint.DrawBorder(g, rcTab, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.None,
                        Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid);
                }
                break;

            default:
                if (!fSingle)
                {
                    ControlPaint.DrawBorder3D(g, rcTab, Border3DStyle.Raised, Border3DSide.Top | Border3DSide.Right | Border3DSide.Bottom);
                }
                else
                {
                    ControlPaint.DrawBorder(g, rcTab, Color.Black, 1, ButtonBorderStyle.None, Color.Black, 1, ButtonBorderStyle.Solid,
                        Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid);
                }
                break;
        }
    }

    /// <summary>
    /// Draws the frame around the whole border area. Fixed3D gives a raised 3D frame, FixedSingle
    /// gives a black 1-pixel line on all four sides, and any other style draws nothing.
    /// </summary>
    public override void DrawBorders(C1DockingTab tabControl, Graphics g, Rectangle borderArea)
    {
        switch (tabControl.BorderStyle)
        {
            case BorderStyle.Fixed3D:
                ControlPaint.DrawBorder3D(g, borderArea, Border3DStyle.Raised);
                break;

            case BorderStyle.FixedSingle:
                ControlPaint.DrawBorder(g, borderArea, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid,
                    Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Moves a content rectangle by one pixel. When index equals SelectedIndex it moves outward,
    /// away from the page (Top moves up, Right moves right); otherwise it moves toward the page.
    /// Alignments outside the four cases are returned unmoved.
    /// </summary>
    private Rectangle AdjustRectPosition(C1DockingTab tabControl, Rectangle tabRect, int index)
    {
        Rectangle rect = tabRect;

        if (index == tabControl.SelectedIndex)
        {
            switch (tabControl.Alignment)
            {
                case TabAlignment.Top:
                    rect.Offset(0, -1);
                    break;

                case TabAlignment.Left:
                    rect.Offset(-1, 0);
                    break;

                case TabAlignment.Right:
                    rect.Offset(1, 0);
                    break;

                case TabAlignment.Bottom:
                    rect.Offset(0, 1);
                    break;

                default:
                    break;
            }
        }
        else
        {
            switch (tabControl.Alignment)
            {
                case TabAlignment.Top:
                    rect.Offset(0, 1);
                    break;

                case TabAlignment.Left:
                    rect.Offset(1, 0);
                    break;

                case TabAlignment.Right:
                    rect.Offset(-1, 0);
                    break;

                case TabAlignment.Bottom:
                    rect.Offset(0, -1);
                    break;

                default:
                    break;
            }
        }

        return (rect);
    }

    /// <summary>
    /// The rowIdx argument is passed as the index to compare with SelectedIndex, so the one-pixel
    /// text shift follows whether the row number equals the selected index.
    /// </summary>
    protected override void DrawTabText(C1DockingTab tabControl, Graphics g, C1DockingTabPage c1Page, Rectangle textRect, int rowIdx, int colIdx)
    {
        base.DrawTabText(tabControl, g, c1Page, AdjustRectPosition(tabControl, textRect, rowIdx), rowIdx, colIdx);
    }

    /// <summary>
    /// Images get the same one-pixel shift as text, decided by the same rowIdx comparison.
    /// </summary>
    protected override void DrawTabImage(C1DockingTab tabControl, Graphics g, C1DockingTabPage c1Page, Rectangle imageRect, int rowIdx, int colIdx)
    {
        base.DrawTabImage(tabControl, g, c1Page, AdjustRectPosition(tabControl, imageRect, rowIdx), rowIdx, colIdx);
    }

    /// <summary>
    /// Centres CloseImage in the button; Math.Max stops it starting left of or above the button
    /// when the image is larger. For example, a 16-wide button at X 0 with a 10-wide image draws at
    /// X 3, while a 20-wide image would give -2, which is clamped to 0.
    /// </summary>
    public override void DrawCloseButtonOnTabArea(C1DockingTab tabControl, Graphics g, Rectangle closeButtonPos, bool bPressed, bool enabled = true)
    {
        int imagePositionX = System.Math.Max(closeButtonPos.X + ((closeButtonPos.Width - CloseImage.Width) / 2), closeButtonPos.X);
        int imagePositionY = System.Math.Max(closeButtonPos.Y + ((closeButtonPos.Height - CloseImage.Height) / 2), closeButtonPos.Y);
        g.DrawImage(CloseImage, imagePositionX, imagePositionY);

        // The pressed border is drawn after the image, so it is painted over the image edges.
        if (bPressed)
        {
            ControlPaint.DrawBorder3D(g, closeButtonPos, Border3DStyle.RaisedInner);
        }
    }

    /// <summary>
    /// The border depends on two flags: pressed and hot gives a sunken border, hot alone gives a
    /// raised border, and pressed without hot gives no border. The image is drawn afterwards, with
    /// enabled passed on so DrawCenteredImage can vary its drawing.
    /// </summary>
    public override void DrawCloseButtonOnCaption(C1DockingTab tabControl, Graphics g, C1DockingTabPage c1Page, bool bPressed, bool hot, bool enabled)
    {
        if ((bPressed) && (hot))
        {
            ControlPaint.DrawBorder3D(g, c1Page.CloseCaptionRectangle, Border3DStyle.SunkenOuter);
        }
        else if (hot)
        {
            ControlPaint.DrawBorder3D(g, c1Page.CloseCaptionRectangle, Border3DStyle.RaisedInner);
        }

        DrawCenteredImage(g, CloseImage, c1Page.CloseCaptionRectangle, enabled);
    }

    /// <summary>
    /// Same centring and clamping as the close button, but it uses ListImage.
    /// </summary>
    public override void DrawListButtonOnTabArea(C1DockingTab tabControl, Graphics g, Rectangle listButtonPos, bool bPressed)
    {
        int imagePositionX = System.Math.Max(listButtonPos.X + ((listButtonPos.Width - ListImage.Width) / 2), listButtonPos.X);
        int imagePositionY = System.Math.Max(listButtonPos.Y + ((listButtonPos.Height - ListImage.Height) / 2), listButtonPos.Y);
        g.DrawImage(ListImage, imagePositionX, imagePositionY);

        if (bPressed)
        {
            ControlPaint.DrawBorder3D(g, listButtonPos, Border3DStyle.RaisedInner);
        }
    }

    /// <summary>
    /// Same pressed and hot border rules as the caption close button, applied to the page's
    /// ListRectangle.
    /// </summary>
    public override void DrawListButtonOnCaption(C1DockingTab tabControl, Graphics g, C1DockingTabPage c1Page, bool bPressed, bool hot, bool enabled)
    {
        if ((bPressed) && (hot))
        {
            ControlPaint.DrawBorder3D(g, c1Page.ListRectangle, Border3DStyle.SunkenOuter);
        }
        else if (hot)
        {
            ControlPaint.DrawBorder3D(g, c1Page.ListRectangle, Border3DStyle.RaisedInner);
        }

        DrawCenteredImage(g, ListImage, c1Page.ListRectangle, enabled);
    }

    /// <summary>
    /// Uses the same hover and press border rules; the pin flag chooses between PinOnImage and
    /// PinOffImage for the centred image.
    /// </summary>
    public override void DrawPinButton(C1DockingTab tabControl, Graphics g, C1DockingTabPage c1Page, bool bPressed, bool hot, bool pin, bool enabled)
    {
        if ((bPressed) && (hot))
        {
            ControlPaint.DrawBorder3D(g, c1Page.PinRectangle, Border3DStyle.SunkenOuter);
        }
        else if (hot)
        {
            ControlPaint.DrawBorder3D(g, c1Page.PinRectangle, Border3DStyle.RaisedInner);
        }

        if (pin)
        {
            DrawCenteredImage(g, PinOnImage, c1Page.PinRectangle, enabled);
        }
        else
        {
            DrawCenteredImage(g, PinOffImage, c1Page.PinRectangle, enabled);
        }
    }

    /// <summary>
    /// Draws the two scroll arrows: each arrow is filled when scrolling that way is possible and
    /// only outlined when it is not. The pressed flags then add raised borders to the buttons.
    /// </summary>
    public override void DrawScrollButtons(C1DockingTab tabControl, Graphics g, Rectangle leftBtnRect, Rectangle rightBtnRect, bool pressedLeft,
        bool pressedRight, bool activeRight)
    {
        VisualStyleDescriptor vstyle = GetStyleDescriptorAndCheck(tabControl);
        CreateBrushesAndPens(tabControl);

        Rectangle rcLeftArrow;
        Rectangle rcRightArrow;
        Point[] leftTriangle, rightTriangle;

        // A vertical strip uses 9x5 up and down arrows centred in the buttons; for example, a
        // 15x15 button at (0,0) puts the arrow at (3,5,9,5).
        if (!tabControl.IsHorizontal)
        {
            rcLeftArrow = new Rectangle(leftBtnRect.Left + (leftBtnRect.Width - 9) / 2, leftBtnRect.Top + (leftBtnRect.Height - 5) / 2, 9, 5);
            rcRightArrow = new Rectangle(rightBtnRect.Left + (rightBtnRect.Width - 9) / 2, rightBtnRect.Top + (rightBtnRect.Height - 5) / 2, 9, 5);

            leftTriangle = GetUpArrowPoints(rcLeftArrow);
            rightTriangle = GetDownArrowPoints(rcRightArrow);

            // In the vertical branch, the up arrow is tested with CanScrollBack and the down arrow
            // with CanScrollForward; activeRight is not consulted here.
            if (tabControl.CanScrollBack())
            {
                g.FillPolygon(BrushDark, GetUpArrowPoints(rcLeftArrow));
            }
            else
            {
                g.DrawPolygon(PenDark, GetUpArrowPoints(rcLeftArrow));
            }

            if (tabControl.CanScrollForward())
            {
                g.FillPolygon(BrushDark, GetDownArrowPoints(rcRightArrow));
            }
            else
            {
                g.DrawPolygon(PenDark, GetDownArrowPoints(rcRightArrow));
            }
        }
        else
        {
            // A horizontal strip uses 5x9 left and right arrows centred in the same way.
            rcLeftArrow = new Rectangle(leftBtnRect.Left + (leftBtnRect.Width - 5) / 2, leftBtnRect.Top + (leftBtnRect.Height - 9) / 2, 5, 9);
            rcRightArrow = new Rectangle(rightBtnRect.Left + (rightBtnRect.Width - 5) / 2, rightBtnRect.Top + (rightBtnRect.Height - 9) / 2, 5, 9);

            leftTriangle = GetLeftArrowPoints(rcLeftArrow);
            rightTriangle = GetRightArrowPoints(rcRightArrow);

            // When activeRight is set, the tests are swapped: the left arrow is filled when
            // CanScrollForward is true and the right arrow when CanScrollBack is true.
            if (activeRight)
            {
                if (tabControl.CanScrollForward())
                {
                    g.FillPolygon(BrushDark, leftTriangle);

                }
                else
                {
                    g.DrawPolygon(PenDark, leftTriangle);
                }

                if (tabControl.CanScrollBack())
                {
                    g.FillPolygon(BrushDark, rightTriangle);
                }
                else
                {
                    g.DrawPolygon(PenDark, rightTriangle);
                }
            }
            else
            {
                if (tabControl.CanScrollBack())
                {
                    g.FillPolygon(BrushDark, leftTriangle);
                }
                else
                {
                    g.DrawPolygon(PenDark, leftTriangle);
                }

                if (tabControl.CanScrollForward())
                {
                    g.FillPolygon(BrushDark, rightTriangle);
                }
                else
                {
                    g.DrawPolygon(PenDark, rightTriangle);
                }
            }
        }

        // A second pass runs for both orientations. It outlines each triangle again and fills it
        // using the activeRight rules, painting over what the first pass drew.
        g.DrawPolygon(PenDark, leftTriangle);
        if (activeRight)
        {
            if (tabControl.CanScrollForward())
            {
                g.FillPolygon(BrushDark, leftTriangle);
            }

            g.DrawPolygon(PenDark, rightTriangle);

            if (tabControl.CanScrollBack())
            {
                g.FillPolygon(BrushDark, rightTriangle);
            }
        }
        else
        {
            if (tabControl.CanScrollBack())
            {
                g.FillPolygon(BrushDark, leftTriangle);
            }

            g.DrawPolygon(PenDark, rightTriangle);

            if (tabControl.CanScrollForward())
            {
                g.FillPolygon(BrushDark, rightTriangle);
            }
        }

        // Raised borders for pressed buttons go on last, so they sit on top of the arrows.
        if (pressedLeft) ControlPaint.DrawBorder3D(g, leftBtnRect, Border3DStyle.RaisedInner);
        if (pressedRight) ControlPaint.DrawBorder3D(g, rightBtnRect, Border3DStyle.RaisedInner);
    }
}
