/*
 * Paints the Office 2003 look of a docking tab control: the tab-area gradient, selected and
 * unselected tab handles, container borders, page caption bars and the small scroll, close, list
 * and pin buttons. Each drawing method takes the owning control and a Graphics, reads colors from
 * the style descriptor returned by GetStyleDescriptorAndCheck, and uses the shared PenLight,
 * PenDark, BrushDark and Dark members that CreateBrushesAndPens prepares from the owner. Hovered
 * or pressed buttons go through DrawServiceButton, which paints a gradient background and border,
 * and the glyph images or arrows are then drawn on top of it.
 */
using C1.Framework;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.CalviNix.Docking.Drawing
{
    /// <summary>
    /// Office2003 class design..
    /// </summary>
    internal class DockingTabRendererOffice2003 : DockingTabRenderer
    {
        /// <summary>
        /// Returns the type of teh look and feel, that this renderer represents
        /// </summary>
        public override LookAndFeelEnum LookAndFeel
        {
            get { return LookAndFeelEnum.Office2003; }
        }

        /// <summary>
        /// Indicates whether this renderer depends on the current Windows theme.
        /// </summary>
        public override bool DependsOnThemes()
        {
            return true;
        }

        /// <summary>
        /// The default part for GetTabSpace flags. Returns -1.
        /// </summary>
        public override int GetTabSpace(int tabHeight)
        {
            return -1;
        }

        /// <summary>
        /// The default part for retrieval of the default color for the free space. For Office2003 and XP themes, it returns the
        /// Light(color) of the container BackColor.
        /// </summary>
        /// <param name="owner">The owner.</param>
        protected override Color DefaultTabAreaBackColor(C1DockingTab owner)
        {
            // ControlPaint.Light derives a lighter shade of the owner's BackColor, so the free tab
            // space follows whatever BackColor the control currently has.
            return ControlPaint.Light(owner.BackColor);
        }

        /// <summary>
        /// Draws the selected tab.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="g">The g.</param>
        /// <param name="page">The page.</param>
        /// <param name="hot">if set to <c>true</c> [hot].</param>
        protected override void DrawSelectedTabArea(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool hot)
        {
            // Prepares PenLight and the other shared pens from the owner before they are used for
            // the edges below.
            CreateBrushesAndPens(owner);
            VisualStyleDescriptor desc = GetStyleDescriptorAndCheck(owner);
            Rectangle r = page.TabRect;

            // Grows the tab rectangle by one pixel toward the page content. For Bottom and Right
            // the origin also moves back one pixel so the growth goes up or left: a Bottom tab at
            // Y=100, Height=20 becomes Y=99, Height=21.
            switch (owner.Alignment)
            {
                case TabAlignment.Top:
                    r.Height += 1;
                    break;
                case TabAlignment.Left:
                    r.Width += 1;
                    break;
                case TabAlignment.Bottom:
                    r.Height += 1; r.Y -= 1;
                    break;
                case TabAlignment.Right:
                    r.Width += 1; r.X -= 1;
                    break;
            }

            // An explicitly set TabBackColorSelected wins; otherwise the owner's BackColor is
            // used, but only when there is no background image, so with an image and no explicit
            // color the image shows through the selected tab.
            if (page.ShouldSerializeTabBackColorSelected())
            {
                g.FillRectangle(desc.CreateForeBrush(page.TabBackColorSelected), r);
            }
            else if (owner.BackgroundImage == null)
            {
                using (SolidBrush backBrush = new SolidBrush(owner.BackColor))
                {
                    g.FillRectangle(backBrush, r);
                }
            }

            // Corners use Right-1 and Bottom-1 because those are the last pixels inside the
            // rectangle: p1 top-left, p2 bottom-left, p3 top-right, p4 bottom-right.
            Point p1 = new Point(r.Left, r.Top);
            Point p2 = new Point(r.Left, r.Bottom - 1);
            Point p3 = new Point(r.Right - 1, r.Top);
            Point p4 = new Point(r.Right - 1, r.Bottom - 1);

            // With a FixedSingle border the normally light edges are drawn black, matching the far
            // edges.
            Pen pen1 = PenLight;
            if (owner.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
                pen1 = Pens.Black;

            // Each case draws three edges and leaves the side facing the page open: Left omits the
            // right edge, Right omits the left, Top omits the bottom and Bottom omits the top. The
            // first-drawn edges use pen1, the far ones black.
            switch (owner.Alignment)
            {
                case TabAlignment.Left:
                    g.DrawLine(pen1, p2, p1);
                    g.DrawLine(pen1, p1, p3);
                    g.DrawLine(Pens.Black, p2, p4);
                    break;
                case TabAlignment.Right:
                    g.DrawLine(pen1, p1, p3);
                    g.DrawLine(Pens.Black, p2, p4);
                    g.DrawLine(Pens.Black, p3, p4);
                    break;
                case TabAlignment.Top:
                    g.DrawLine(pen1, p2, p1);
                    g.DrawLine(pen1, p1, p3);
                    g.DrawLine(Pens.Black, p3, p4);
                    break;
                case TabAlignment.Bottom:
                    g.DrawLine(pen1, p1, p2);
                    g.DrawLine(Pens.Black, p2, p4);
                    g.DrawLine(Pens.Black, p3, p4);
                    break;
            }
        }

        /// <summary>
        /// Paint the non selected tabs portion of the tab area (the non selected tab handles).
        /// </summary>
        /// <param name="owner">Panel to paint</param>
        /// <param name="g">Graphics instance</param>
        /// <param name="page">Page to paint.</param>
        /// <param name="idx">Index of the page.</param>
        protected override void DrawNonSelectedTabArea(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotPage)
        {
            VisualStyleDescriptor desc = GetStyleDescriptorAndCheck(owner);
            Rectangle r = page.TabRect;
            // Only an explicitly set TabBackColor is filled; otherwise the gradient painted by
            // DrawTabArea stays visible behind the tab.
            if (page.ShouldSerializeTabBackColor())
            {
                Brush backBrush = desc.CreateForeBrush(page.TabBackColor);
                g.FillRectangle(backBrush, r);
            }
            // this will do a separation line between non-hot and non-selected tab pages
            if (!(idx == owner.SelectedIndex - 1 && (owner.SelectedTab == null || page.Row == owner.SelectedTab.Row)))
            {
                switch (owner.Alignment)
                {
                    case TabAlignment.Top:
                    case TabAlignment.Bottom:
                        // Horizontal strips get a vertical line on the tab's right edge, inset two
                        // pixels from top and bottom; vertical strips get a horizontal line on the
                        // bottom edge, inset two pixels from each side.
                        g.DrawLine(PenDark, r.Right - 1, r.Top + 2, r.Right - 1, r.Bottom - 2);
                        break;
                    case TabAlignment.Left:
                    case TabAlignment.Right:
                        g.DrawLine(PenDark, r.Left + 2, r.Bottom - 1, r.Right - 2, r.Bottom - 1);
                        break;
                }
            }
        }

        /// <summary>
        /// Paints the borders of the container.
        /// </summary>
        /// <param name="owner">Panel to paint</param>
        /// <param name="g">Graphics instance</param>
        /// <param name="frame">Rectangle frame</param>
        public override void DrawBorders(C1DockingTab owner, Graphics g, Rectangle frame)
        {
            CreateBrushesAndPens(owner);
            // Fixed3D and FixedSingle both get the same flat one-pixel border in the Dark color on
            // all four sides; None draws nothing.
            switch (owner.BorderStyle)
            {
                case System.Windows.Forms.BorderStyle.Fixed3D:
                case System.Windows.Forms.BorderStyle.FixedSingle:
                    ControlPaint.DrawBorder(g, frame, Dark, 1, ButtonBorderStyle.Solid, Dark, 1,
                        ButtonBorderStyle.Solid, Dark, 1, ButtonBorderStyle.Solid, Dark, 1, ButtonBorderStyle.Solid);
                    break;
            }
        }

        /// <summary>
        /// Paints the area of the tab area
        /// </summary>
        /// <param name="owner">Panel to paint</param>
        /// <param name="g">Graphics instance</param>
        /// <param name="frame">Border rectangle</param>
        /// <param name="area">Tab area rectangle</param>
        public override void DrawTabArea(C1DockingTab owner, Graphics g, Rectangle frame, Rectangle area)
        {
            // The cast yields null when the descriptor is not a VsdOffice2003, and the gradient
            // fill below is then skipped.
            VsdOffice2003 desc = GetStyleDescriptorAndCheck(owner) as VsdOffice2003;
            if (area.Width > 0 && area.Height > 0 && owner.BackgroundImage == null && desc != null)
            {
                // HV is true when tabs run along the top or bottom, and is passed to CreateBrush
                // with the area so the gradient follows the strip's orientation.
                bool HV = owner.Alignment == TabAlignment.Top || owner.Alignment == TabAlignment.Bottom;

                Brush brush = desc.CreateBrush(desc.RaftingContainerGradientBegin,
                    desc.RaftingContainerGradientEnd, area, HV);
                g.FillRectangle(brush, area);
            }
            // Pens are prepared after the gradient fill and before DrawTabAreaBorder and the
            // PenDark line use them.
            CreateBrushesAndPens(owner);

            if (owner.TabAreaBorder)
            {
                DrawTabAreaBorder(owner, g, area);
            }

            // When any border style is set, DrawBorders frames the control; the single dark line
            // on the tab side is drawn only when BorderStyle is None.
            if (owner.BorderStyle != System.Windows.Forms.BorderStyle.None)
                return;

            switch (owner.Alignment)
            {
                case TabAlignment.Left:
                    g.DrawLine(PenDark, frame.Left, frame.Top, frame.Left, frame.Bottom);
                    break;
                case TabAlignment.Right:
                    // Right and Bottom use Right-1 and Bottom-1 so the line lands on the last
                    // pixel row or column inside the frame.
                    g.DrawLine(PenDark, frame.Right - 1, frame.Top, frame.Right - 1, frame.Bottom);
                    break;
                case TabAlignment.Top:
                    g.DrawLine(PenDark, frame.Left, frame.Top, frame.Right, frame.Top);
                    break;
                case TabAlignment.Bottom:
                    g.DrawLine(PenDark, frame.Left, frame.Bottom - 1, frame.Right, frame.Bottom - 1);
                    break;
            }
        }

        /// <summary>
        /// The implementation of drawing tabs captions area.
        /// </summary>
        /// <param name="owner">Panel to paint</param>
        /// <param name="g">Graphics instance</param>
        /// <param name="page">Tab page instance</param>
        /// <param name="active">Whether to draw in active state</param>
        protected override void DrawTabCaptionArea(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool active)
        {
            VsdOffice2003 desc = GetStyleDescriptorAndCheck(owner) as VsdOffice2003;
            Brush b = null;
            Rectangle r = page.CaptionRect;
            // An active caption uses the pressed-button gradient, an inactive one the toolbar
            // gradient; the caption is then outlined with the MenuItemBorder color.
            if (active)
            {
                b = desc.CreateForeBrush(desc.ButtonPressedGradientBegin, desc.ButtonPressedGradientEnd, r, false);
            }
            else
            {
                b = desc.CreateBrush(desc.ToolStripGradientBegin, desc.ToolStripGradientEnd, r, false);
            }
            g.FillRectangle(b, r);

            g.DrawRectangle(desc.CreatePen(desc.MenuItemBorder), r);
        }

        /// <summary>
        /// Paints the text of the tab page corresponding to region calculated inside of
        /// the DockingTabRenderer class..
        /// </summary>
        /// <param name="owner">Panel to paint</param>
        /// <param name="g">Graphics instance</param>
        /// <param name="page">Tab page instance</param>
        /// <param name="active">Whether to draw in active state</param>
        protected override void DrawTabCaptionText(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool active)
        {
            VsdOffice2003 desc = GetStyleDescriptorAndCheck(owner) as VsdOffice2003;
            Rectangle r = page.CaptionTextRect;
            // The right-to-left caption format is chosen when the owner uses right-to-left layout.
            StringFormat sf = owner.UseRightToLeft ? DockingTabRenderer.s_captionFormatR : s_captionFormat;
            g.DrawString(page.CaptionText, page.Font, desc.CreateForeBrush(owner.ForeColor), r, sf);
        }

        /// <summary>
        /// Draws the hover or pressed background for a small button. Pressed takes precedence over
        /// hot, and when neither is set nothing is drawn. With drawBg false only the border is
        /// drawn, over whatever lies beneath.
        /// </summary>
        private void DrawServiceButton(C1DockingTab Owner, Graphics g, Rectangle r, bool hot, bool pressed, bool drawBg = true)
        {
            // A zero-width or zero-height rectangle means the button is not shown, so nothing is
            // painted.
            if (r.Width == 0 || r.Height == 0)
                return;
            VsdOffice2003 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2003;

            Brush backBrush = null;
            if (pressed)
            {
                backBrush = desc.CreateForeBrush(desc.ButtonPressedGradientBegin, desc.ButtonPressedGradientEnd, r, false);
            }
            else if (hot)
            {
                backBrush = desc.CreateForeBrush(desc.ButtonSelectedGradientBegin, desc.ButtonSelectedGradientEnd, r, false);
            }
            if (backBrush != null)
            {
                if (drawBg)
                    g.FillRectangle(backBrush, r);
                // The border rectangle is one pixel smaller because DrawRectangle covers Width+1
                // by Height+1 pixels: a 16x16 button at (0,0) gets an outline on pixels 0 through
                // 15.
                g.DrawRectangle(desc.CreatePen(desc.ButtonSelectedBorder), new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1));
            }
        }

        /// <summary>
        /// Paints the two corresponding arrow buttons that allow scrolling the pages
        /// of the container.
        /// </summary>
        public override void DrawScrollButtons(C1DockingTab owner, Graphics g, Rectangle prevRect, Rectangle nextRect, bool hotPrev, bool hotNext, bool rtl)
        {
            // Hover backgrounds are painted first so the arrows are drawn on top of them.
            if (hotPrev)
                DrawServiceButton(owner, g, prevRect, hotPrev, false);
            if (hotNext)
                DrawServiceButton(owner, g, nextRect, hotNext, false);

            CreateBrushesAndPens(owner);

            Rectangle backPrevArrow, backNextArrow;
            Point[] pLeftArrow, pRightArrow;

            // Vertical strips use a 9x5 box for up/down arrows, horizontal strips a 5x9 box,
            // centered in the button: a prevRect 15 wide places the 9-wide box at Left+3. An arrow
            // is filled with BrushDark when the owner reports it can scroll that way, otherwise
            // only outlined.
            if (!owner.Horizontal)
            {
                backPrevArrow = new Rectangle(
                    prevRect.Left + (prevRect.Width - 9) / 2,
                    prevRect.Top + (prevRect.Height - 5) / 2,
                    9, 5);
                backNextArrow = new Rectangle(
                    nextRect.Left + (nextRect.Width - 9) / 2,
                    nextRect.Top + (nextRect.Height - 5) / 2,
                    9, 5);
                pLeftArrow = LinesPrevVert(backPrevArrow);
                pRightArrow = LinesNextVert(backNextArrow);
                if (owner.PrevActive())
                    g.FillPolygon(BrushDark, LinesPrevVert(backPrevArrow));
                else
                    g.DrawPolygon(PenDark, LinesPrevVert(backPrevArrow));

                if (owner.NextActive())
                    g.FillPolygon(BrushDark, LinesNextVert(backNextArrow));
                else
                    g.DrawPolygon(PenDark, LinesNextVert(backNextArrow));
            }
            else
            {
                backPrevArrow = new Rectangle(
                    prevRect.Left + (prevRect.Width - 5) / 2,
                    prevRect.Top + (prevRect.Height - 9) / 2,
                    5, 9);
                backNextArrow = new Rectangle(
                    nextRect.Left + (nextRect.Width - 5) / 2,
                    nextRect.Top + (nextRect.Height - 9) / 2,
                    5, 9);
                pLeftArrow = LinesPrevHorz(backPrevArrow);
                pRightArrow = LinesNextHorz(backNextArrow);
                if (owner.PrevActive())
                    g.FillPolygon(BrushDark, LinesPrevHorz(backPrevArrow));
                else
                    g.DrawPolygon(PenDark, LinesPrevHorz(backPrevArrow));

                if (owner.NextActive())
                    g.FillPolygon(BrushDark, LinesNextHorz(backNextArrow));
                else
                    g.DrawPolygon(PenDark, LinesNextHorz(backNextArrow));
            }
            g.DrawPolygon(PenDark, pLeftArrow);
            if (owner.PrevActive())
                g.FillPolygon(BrushDark, pLeftArrow);
            g.DrawPolygon(PenDark, pRightArrow);
            if (owner.NextActive())
                g.FillPolygon(BrushDark, pRightArrow);
        }

        public override void DrawCloseButtonOnTabArea(C1DockingTab owner, Graphics g,
            Rectangle closeRect, bool hotClose, bool pageSelected = true)
        {
            CreateBrushesAndPens(owner);

            // pageSelected becomes drawBg, so on an unselected page the hovered close button gets
            // only its border, not the gradient.
            if (hotClose)
                DrawServiceButton(owner, g, closeRect, hotClose, false, pageSelected);
            // Centers the image in the button; Math.Max keeps it from starting left of or above
            // the button when the button is smaller than the image. Example: X=100, Width=10,
            // image width 16 gives 100 + (-6)/2 = 97, clamped to 100.
            int imgX = System.Math.Max(closeRect.X + (closeRect.Width - DockingTabRenderer.s_imgClose.Width) / 2, closeRect.X);
            int imgY = System.Math.Max(closeRect.Y + (closeRect.Height - DockingTabRenderer.s_imgClose.Height) / 2, closeRect.Y);
            g.DrawImage(DockingTabRenderer.s_imgClose, imgX, imgY);
        }

        public override void DrawCloseButtonOnCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page,
            bool closePressed, bool closeOver, bool active)
        {
            // Hover maps to the hot flag and a press to the pressed flag, so a pressed button
            // shows the pressed gradient even while hovered.
            if (closePressed | closeOver)
            {
                DrawServiceButton(owner, g, page.CloseRectCaption, closeOver, closePressed);
            }
            // The close glyph is drawn in every state, after any hover or pressed background.
            DrawCaptionImage(g, s_imgClose, page.CloseRectCaption, false);
        }

        public override void DrawListButtonOnTabArea(C1DockingTab owner, Graphics g,
            Rectangle listRect, bool hotList)
        {
            CreateBrushesAndPens(owner);
            if (hotList)
                DrawServiceButton(owner, g, listRect, hotList, false);
            int imgX = System.Math.Max(listRect.X + (listRect.Width - DockingTabRenderer.s_imgList.Width) / 2, listRect.X);
            int imgY = System.Math.Max(listRect.Y + (listRect.Height - DockingTabRenderer.s_imgList.Height) / 2, listRect.Y);
            g.DrawImage(DockingTabRenderer.s_imgList, imgX, imgY);
        }

        public override void DrawListButtonOnCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page,
            bool listPressed, bool listOver, bool active)
        {
            CreateBrushesAndPens(owner);
            if (listPressed | listOver)
            {
                // active becomes drawBg, so on an inactive caption a hovered or pressed list
                // button is outlined but not filled.
                DrawServiceButton(owner, g, page.ListRect, listOver, listPressed, active);
            }
            DrawCaptionImage(g, DockingTabRenderer.s_imgList, page.ListRect, false);
        }

        public override void DrawPinButton(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool pinPressed,
            bool pinOver, bool pinOn, bool active)
        {
            CreateBrushesAndPens(owner);
            if (pinPressed | pinOver)
            {
                DrawServiceButton(owner, g, page.PinRect, pinOver, pinPressed);
            }
            // pinOn selects which pin image is drawn; the background handling above is the same
            // for both.
            if (pinOn)
                DrawCaptionImage(g, s_imgPinOn, page.PinRect, false);
            else
                DrawCaptionImage(g, s_imgPinOff, page.PinRect, false);
        }
    }
}
