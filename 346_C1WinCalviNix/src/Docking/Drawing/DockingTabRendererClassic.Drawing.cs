/*
 * Paints a docking tab control in a classic, beveled Windows look by overriding the geometry and
 * drawing hooks of DockingTabRenderer. The geometry overrides shrink the frame and enlarge the tab
 * indents only for Fixed3D borders, and defer to the base for other styles. Each tab area is
 * painted per page: the selected tab is grown toward the page body and edged on three sides, while
 * other tabs are trimmed by one pixel so the selected one stands out. Text and image rectangles
 * are shifted by TabOffset to match before the base draws them. Button and scroll-arrow painters
 * center images or small polygons in the rectangles they are given, then add a raised or sunken 3D
 * frame for hover and press.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;

//-----------------------------------
// Classic theme.
//

namespace C1.Win.CalviNix.Docking.Drawing
{
    /// <summary>
    /// Declares no fields of its own; the brushes, pens and button images it draws with are
    /// inherited members.
    /// </summary>
    internal class DockingTabRendererClassic : DockingTabRenderer
    {
        #region ** overriden properties
        // return theme type
        public override LookAndFeelEnum LookAndFeel
        {
            // Constant: the renderer always reports Classic, whatever the owner's settings.
            get { return LookAndFeelEnum.Classic; }
        }
        #endregion

        #region ** drawing procedures

        /// <summary>
        /// Returns the area inside the border. For Fixed3D the rectangle shrinks by 2 px on each
        /// side, so (0,0,100,50) becomes (2,2,96,46); any other border style is handled by the base
        /// implementation.
        /// </summary>
        public override Rectangle InflateBorder(C1DockingTab owner, Rectangle r)
        {
            var t = r;
            if (owner.BorderStyle == BorderStyle.Fixed3D)
                t.Inflate(-2, -2);
            else
                return base.InflateBorder(owner, r);
            return t;
        }

        /// <summary>
        /// With a Fixed3D border the leading indent is the owner's Indent raised to at least 2, so
        /// Indent 0 gives 2 and Indent 5 gives 5; other styles use the base value.
        /// </summary>
        public override int GetStartIndent(C1DockingTab owner)
        {
            if (owner.BorderStyle != BorderStyle.Fixed3D)
                return base.GetStartIndent(owner);
            var tt = owner.Indent;
            if (tt < 2)
                tt = 2;
            return tt;
        }

        /// <summary>
        /// Mirrors GetStartIndent for the trailing end, with the same minimum of 2 for Fixed3D.
        /// </summary>
        public override int GetEndIndent(C1DockingTab owner)
        {
            if (owner.BorderStyle != BorderStyle.Fixed3D)
                return base.GetEndIndent(owner);
            var tt = owner.Indent;
            if (tt < 2)
                tt = 2;
            return tt;
        }

        // overridden
        protected override void DrawSelectedTabArea(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool hot)
        {
            // The descriptor is fetched before brushes and pens are created and before any
            // drawing; d is needed below to build the brush for a page-specific color.
            var d = GetStyleDescriptorAndCheck(owner);
            CreateBrushesAndPens(owner);
            // paint interior
            //-----------------
            var r = page.TabRect;
            // off is how far the selected tab extends toward its leading side: 2 px under a
            // Fixed3D border, otherwise 0.
            var off = owner.BorderStyle == BorderStyle.Fixed3D ? 2 : 0;
            int rr, rc;
            // The selected index's row and column values come back through the out parameters; a
            // positive rc forces off to 2 whatever the border style.
            owner.GetTabRowCol(owner.SelectedIndex, out rr, out rc);
            if (rc > 0)
                off = 2;
            // Grows the tab so it covers the seam with the page body. For Top with off 2 and
            // TabRect (10,4,60,20), the result is X 8, Y 3, Width 64, Height 23: 2 px added left
            // and right, 1 px above and 2 px below.
            switch (owner.Alignment)
            {
                case TabAlignment.Top:
                    r.Height += 3;
                    r.Y -= 1;
                    r.Width += 2 + off;
                    r.X -= off;
                    break;
                // Bottom mirrors Top: Y moves up by 2 instead of 1, so of the 3 extra pixels, 2
                // lie above the tab, toward the page body, and 1 below.
                case TabAlignment.Bottom:
                    r.Height += 3;
                    r.Y -= 2;
                    r.Width += 2 + off;
                    r.X -= off;
                    break;
                // Left and Right apply the same growth on the other axis; Right moves X by 2, so
                // the larger overlap again falls on the page side.
                case TabAlignment.Left:
                    r.Width += 3;
                    r.X -= 1;
                    r.Height += 2 + off;
                    r.Y -= off;
                    break;
                case TabAlignment.Right:
                    r.Width += 3;
                    r.X -= 2;
                    r.Height += 2 + off;
                    r.Y -= off;
                    break;
            }
            // A page-specific selected color fills the whole grown rectangle. Without one, the
            // owner's BackColor is used only when there is no background image, so an image stays
            // visible through the tab.
            if (page.ShouldSerializeTabBackColorSelected())
            {
                // is non-transparent, fill all with color
                var brush = d.CreateForeBrush(page.TabBackColorSelected);
                g.FillRectangle(brush, r);
            }
            else if (owner.BackgroundImage == null)
            {
                // transparent:
                using (var brush = new SolidBrush(owner.BackColor))
                {
                    g.FillRectangle(brush, r);
                }
            }
            // FixedSingle gets flat 1-px black lines; every other border style, None included,
            // gets a raised 3D bevel.
            var single = owner.BorderStyle == BorderStyle.FixedSingle;
            // In both modes the side facing the page body is left undrawn: bottom for Top, right
            // for Left, top for Bottom, left for Right. This lets the tab merge with the page.
            switch (owner.Alignment)
            {
                case TabAlignment.Top:
                    if (!single)
                        ControlPaint.DrawBorder3D(g, r, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Top | Border3DSide.Right);
                    else
                    {
                        ControlPaint.DrawBorder(g, r,
                            Color.Black, 1, ButtonBorderStyle.Solid, // left
                            Color.Black, 1, ButtonBorderStyle.Solid, // top
                            Color.Black, 1, ButtonBorderStyle.Solid, // right
                            Color.Black, 1, ButtonBorderStyle.None); // bottom
                    }
                    break;
                case TabAlignment.Left:
                    if (!single)
                        ControlPaint.DrawBorder3D(g, r, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Top | Border3DSide.Bottom);
                    else
                    {
                        ControlPaint.DrawBorder(g, r,
                            Color.Black, 1, ButtonBorderStyle.Solid, // left
                            Color.Black, 1, ButtonBorderStyle.Solid, // top
                            Color.Black, 1, ButtonBorderStyle.None, // right
                            Color.Black, 1, ButtonBorderStyle.Solid); // bottom

                    }
                    break;
                case TabAlignment.Bottom:
                    if (!single)
                        ControlPaint.DrawBorder3D(g, r, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Right | Border3DSide.Bottom);
                    else
                    {
                        ControlPaint.DrawBorder(g, r,
                            Color.Black, 1, ButtonBorderStyle.Solid, // left
                            Color.Black, 1, ButtonBorderStyle.None, // top
                            Color.Black, 1, ButtonBorderStyle.Solid, // right
                            Color.Black, 1, ButtonBorderStyle.Solid); // bottom

                    }
                    break;
                case TabAlignment.Right:
                    if (!single)
                        ControlPaint.DrawBorder3D(g, r, Border3DStyle.Raised, Border3DSide.Top | Border3DSide.Right | Border3DSide.Bottom);
                    else
                    {
                        ControlPaint.DrawBorder(g, r,
                            Color.Black, 1, ButtonBorderStyle.None, // left
                            Color.Black, 1, ButtonBorderStyle.Solid, // top
                            Color.Black, 1, ButtonBorderStyle.Solid, // right
                            Color.Black, 1, ButtonBorderStyle.Solid); // bottom

                    }
                    break;
            }
        }

        // overriden
        protected override void DrawNonSelectedTabArea(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotPage)
        {
            // Same setup order as the selected tab; BrushBack, used in the fill below, is only
            // available after CreateBrushesAndPens.
            var d = GetStyleDescriptorAndCheck(owner);
            CreateBrushesAndPens(owner);
            var r = page.TabRect;
            // Trims one pixel from the edge away from the page body. Top and Left move their outer
            // edge in with the position; Bottom and Right shrink only the size. A Top TabRect of
            // (10,4,60,20) becomes (10,5,60,19), one row short of where the selected tab reaches.
            switch (owner.Alignment)
            {
                case TabAlignment.Top:
                    r.Height -= 1;
                    r.Y += 1;
                    break;
                case TabAlignment.Left:
                    r.Width -= 1;
                    r.X += 1;
                    break;
                case TabAlignment.Bottom:
                    r.Height -= 1;
                    break;
                case TabAlignment.Right:
                    r.Width -= 1;
                    break;
            }
            // Same fill rule as the selected tab, but using TabBackColor and the inherited
            // BrushBack instead of a new SolidBrush.
            if (page.ShouldSerializeTabBackColor())
            {
                // is non-transparent, fill all with color
                var brush = d.CreateForeBrush(page.TabBackColor);
                g.FillRectangle(brush, r);
            }
            else if (owner.BackgroundImage == null)
            {
                // transparent:
                g.FillRectangle(BrushBack, r);
            }
            // Edges follow the same per-alignment pattern as the selected tab, again leaving the
            // page-facing side open.
            var single = owner.BorderStyle == BorderStyle.FixedSingle;
            switch (owner.Alignment)
            {
                case TabAlignment.Top:
                    if (!single)
                        ControlPaint.DrawBorder3D(g, r, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Top | Border3DSide.Right);
                    else
                    {
                        ControlPaint.DrawBorder(g, r,
                            Color.Black, 1, ButtonBorderStyle.Solid, // left
                            Color.Black, 1, ButtonBorderStyle.Solid, // top
                            Color.Black, 1, ButtonBorderStyle.Solid, // right
                            Color.Black, 1, ButtonBorderStyle.None); // bottom
                    }
                    break;
                case TabAlignment.Left:
                    if (!single)
                        ControlPaint.DrawBorder3D(g, r, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Top | Border3DSide.Bottom);
                    else
                    {
                        ControlPaint.DrawBorder(g, r,
                            Color.Black, 1, ButtonBorderStyle.Solid, // left
                            Color.Black, 1, ButtonBorderStyle.Solid, // top
                            Color.Black, 1, ButtonBorderStyle.None, // right
                            Color.Black, 1, ButtonBorderStyle.Solid); // bottom

                    }
                    break;
                case TabAlignment.Bottom:
                    if (!single)
                        ControlPaint.DrawBorder3D(g, r, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Right | Border3DSide.Bottom);
                    else
                    {
                        ControlPaint.DrawBorder(g, r,
                            Color.Black, 1, ButtonBorderStyle.Solid, // left
                            Color.Black, 1, ButtonBorderStyle.None, // top
                            Color.Black, 1, ButtonBorderStyle.Solid, // right
                            Color.Black, 1, ButtonBorderStyle.Solid); // bottom

                    }
                    break;
                case TabAlignment.Right:
                    if (!single)
                        ControlPaint.DrawBorder3D(g, r, Border3DStyle.Raised, Border3DSide.Top | Border3DSide.Right | Border3DSide.Bottom);
                    else
                    {
                        ControlPaint.DrawBorder(g, r,
                            Color.Black, 1, ButtonBorderStyle.None, // left
                            Color.Black, 1, ButtonBorderStyle.Solid, // top
                            Color.Black, 1, ButtonBorderStyle.Solid, // right
                            Color.Black, 1, ButtonBorderStyle.Solid); // bottom

                    }
                    break;
            }
        }

        /// <summary>
        /// A raised bevel for Fixed3D and a 1-px black rectangle for FixedSingle; any other style
        /// draws no frame.
        /// </summary>
        public override void DrawBorders(C1DockingTab owner, Graphics g, Rectangle frame)
        {
            switch (owner.BorderStyle)
            {
                case BorderStyle.Fixed3D:
                    ControlPaint.DrawBorder3D(g, frame, Border3DStyle.Raised);
                    break;
                case BorderStyle.FixedSingle:
                    ControlPaint.DrawBorder(g, frame,
                        Color.Black, 1, ButtonBorderStyle.Solid, // left
                        Color.Black, 1, ButtonBorderStyle.Solid, // top
                        Color.Black, 1, ButtonBorderStyle.Solid, // right
                        Color.Black, 1, ButtonBorderStyle.Solid); // bottom
                    break;
            }
        }

        // the selected page needs to be a bit higher and the non-selected page needs to moved
        private Rectangle TabOffset(C1DockingTab Owner, Rectangle r, int idx)
        {
            var t = r;
            // Selected tab content moves 1 px outward, away from the page body: up for Top, left
            // for Left, right for Right, down for Bottom.
            if (idx == Owner.SelectedIndex)
            {
                // make selected page higher (e.g. in > out), luckily doesn't shift other ones
                switch (Owner.Alignment)
                {
                    case TabAlignment.Top:
                        t.Offset(0, -1);
                        break;
                    case TabAlignment.Left:
                        t.Offset(-1, 0);
                        break;
                    case TabAlignment.Right:
                        t.Offset(1, 0);
                        break;
                    case TabAlignment.Bottom:
                        t.Offset(0, 1);
                        break;
                }
            }
            else
            {
                // make selected page higher: may affect the neighbours' text and image
                // cause less indent.
                switch (Owner.Alignment)
                {
                    // Unselected content moves 1 px toward the page body, in step with the outer
                    // edge trimmed in DrawNonSelectedTabArea. Top text at Y 4 is drawn at Y 5
                    // here, and at Y 3 for the selected tab.
                    case TabAlignment.Top:
                        t.Offset(0, 1);
                        break;
                    case TabAlignment.Left:
                        t.Offset(1, 0);
                        break;
                    case TabAlignment.Right:
                        t.Offset(-1, 0);
                        break;
                    case TabAlignment.Bottom:
                        t.Offset(0, -1);
                        break;
                }
            }
            return t;
        }

        // overiden, adjust location if selected or not
        protected override void DrawTabText(C1DockingTab owner, Graphics g, C1DockingTabPage page, Rectangle r, int idx, int hotPage)
        {
            // Only the rectangle changes; all text layout stays with the base method, which
            // receives the shifted rectangle.
            base.DrawTabText(owner, g, page, TabOffset(owner, r, idx), idx, hotPage);
        }
        protected override void DrawTabImage(C1DockingTab owner, Graphics g, C1DockingTabPage page, Rectangle r, int idx, int hotPage)
        {
            // Images take the same TabOffset shift so they stay aligned with the text.
            base.DrawTabImage(owner, g, page, TabOffset(owner, r, idx), idx, hotPage);
        }

        public override void DrawCloseButtonOnTabArea(C1DockingTab owner, Graphics g, Rectangle closeRect, bool hotClose, bool pageSelected = true)
        {
            // Centers the close image and clamps with Math.Max so it never starts left of or above
            // the rect. A 16-px-wide rect at X 100 with a 10-px image gives x 103; a 20-px image
            // gives (16-20)/2 = -2, clamped to 100, so the overflow goes to the right.
            var x = Math.Max(closeRect.X + (closeRect.Width - s_imgClose.Width) / 2, closeRect.X);
            var y = Math.Max(closeRect.Y + (closeRect.Height - s_imgClose.Height) / 2, closeRect.Y);
            g.DrawImage(s_imgClose, x, y);
            // The hover frame is drawn after the image, so it lies on top where the two overlap.
            if (hotClose)
                ControlPaint.DrawBorder3D(g, closeRect, Border3DStyle.RaisedInner);
        }

        public override void DrawCloseButtonOnCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool closePressed, bool closeOver, bool active)
        {
            // A press counts only while the pointer is still over the button. Pressed and over
            // shows a sunken frame, over alone a raised one, and a press dragged outside shows no
            // frame.
            if (closePressed && closeOver)
                ControlPaint.DrawBorder3D(g, page.CloseRectCaption, Border3DStyle.SunkenOuter);
            else if (closeOver)
                ControlPaint.DrawBorder3D(g, page.CloseRectCaption, Border3DStyle.RaisedInner);
            // The image is drawn after any frame; how the active flag affects it is decided by
            // DrawCaptionImage.
            DrawCaptionImage(g, s_imgClose, page.CloseRectCaption, active);
        }

        public override void DrawListButtonOnTabArea(C1DockingTab owner, Graphics g, Rectangle listRect, bool hotClose)
        {
            // Same centering and clamping as the close button, using the list image; here hotClose
            // is the hover flag for the list button.
            var x = Math.Max(listRect.X + (listRect.Width - s_imgList.Width) / 2, listRect.X);
            var y = Math.Max(listRect.Y + (listRect.Height - s_imgList.Height) / 2, listRect.Y);
            g.DrawImage(s_imgList, x, y);
            if (hotClose)
                ControlPaint.DrawBorder3D(g, listRect, Border3DStyle.RaisedInner);
        }

        public override void DrawListButtonOnCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool listPressed, bool listOver, bool active)
        {
            // Same pressed and hover framing as the caption close button, applied to
            // page.ListRect.
            if (listPressed && listOver)
                ControlPaint.DrawBorder3D(g, page.ListRect, Border3DStyle.SunkenOuter);
            else if (listOver)
                ControlPaint.DrawBorder3D(g, page.ListRect, Border3DStyle.RaisedInner);
            DrawCaptionImage(g, s_imgList, page.ListRect, active);
        }

        /// <summary>
        /// Same frame logic as the other caption buttons; pinOn only chooses which of the two pin
        /// images is drawn.
        /// </summary>
        public override void DrawPinButton(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool pinPressed, bool pinOver, bool pinOn, bool active)
        {
            // pressed?
            if (pinPressed && pinOver)
                ControlPaint.DrawBorder3D(g, page.PinRect, Border3DStyle.SunkenOuter);
            else if (pinOver)
                ControlPaint.DrawBorder3D(g, page.PinRect, Border3DStyle.RaisedInner);
            // draw
            if (pinOn)
                DrawCaptionImage(g, s_imgPinOn, page.PinRect, active);
            else
                DrawCaptionImage(g, s_imgPinOff, page.PinRect, active);
        }
        //------------------------------------------------
        // scroll buttons
        public override void DrawScrollButtons(C1DockingTab owner, Graphics g, Rectangle prevRect, Rectangle nextRect, bool hotPrev, bool hotNext, bool rtl)
        {
            /* basic style */
            GetStyleDescriptorAndCheck(owner);
            // create pens, may already exist, check
            CreateBrushesAndPens(owner);
            // draw content
            Rectangle rl, rr;
            Point[] pl, pr;
            // When not Horizontal, arrows fit a 9x5 box centered in each button; a 20x20 prevRect
            // at (0,0) gives (5,7,9,5), with integer division dropping the half pixel. An arrow is
            // filled when its direction is active and only outlined otherwise.
            if (!owner.Horizontal)
            {
                rl = new Rectangle(prevRect.Left + (prevRect.Width - 9) / 2, prevRect.Top + (prevRect.Height - 5) / 2, 9, 5);
                rr = new Rectangle(nextRect.Left + (nextRect.Width - 9) / 2, nextRect.Top + (nextRect.Height - 5) / 2, 9, 5);
                pl = LinesPrevVert(rl);
                pr = LinesNextVert(rr);
                if (owner.PrevActive())
                    g.FillPolygon(BrushDark, LinesPrevVert(rl));
                else
                    g.DrawPolygon(PenDark, LinesPrevVert(rl));
                if (owner.NextActive())
                    g.FillPolygon(BrushDark, LinesNextVert(rr));
                else
                    g.DrawPolygon(PenDark, LinesNextVert(rr));
            }
            else
            {
                // When Horizontal, the box is 5x9, centered the same way but turned on its side.
                rl = new Rectangle(prevRect.Left + (prevRect.Width - 5) / 2, prevRect.Top + (prevRect.Height - 9) / 2, 5, 9);
                rr = new Rectangle(nextRect.Left + (nextRect.Width - 5) / 2, nextRect.Top + (nextRect.Height - 9) / 2, 5, 9);
                pl = LinesPrevHorz(rl);
                pr = LinesNextHorz(rr);
                // Right-to-left: the arrow in prevRect is filled according to NextActive and the
                // arrow in nextRect according to PrevActive.
                if (rtl)
                {
                    if (owner.NextActive())
                        g.FillPolygon(BrushDark, pl);
                    else
                        g.DrawPolygon(PenDark, pl);
                    if (owner.PrevActive())
                        g.FillPolygon(BrushDark, pr);
                    else
                        g.DrawPolygon(PenDark, pr);
                }
                else
                {
                    if (owner.PrevActive())
                        g.FillPolygon(BrushDark, pl);
                    else
                        g.DrawPolygon(PenDark, pl);
                    if (owner.NextActive())
                        g.FillPolygon(BrushDark, pr);
                    else
                        g.DrawPolygon(PenDark, pr);
                }
            }
            // For both orientations, this outlines both arrows again. Under rtl pl is filled when
            // NextActive and pr when PrevActive; otherwise the tests are the other way round.
            g.DrawPolygon(PenDark, pl);
            if (rtl)
            {
                if (owner.NextActive())
                    g.FillPolygon(BrushDark, pl);
                g.DrawPolygon(PenDark, pr);
                if (owner.PrevActive())
                    g.FillPolygon(BrushDark, pr);
            }
            else
            {
                if (owner.PrevActive())
                    g.FillPolygon(BrushDark, pl);
                g.DrawPolygon(PenDark, pr);
                if (owner.NextActive())
                    g.FillPolygon(BrushDark, pr);
            }
            // border drawing
            if (hotPrev)
                ControlPaint.DrawBorder3D(g, prevRect, Border3DStyle.RaisedInner);
            // Each hover flag frames only its own button, so both frames can show at once.
            if (hotNext)
                ControlPaint.DrawBorder3D(g, nextRect, Border3DStyle.RaisedInner);
        }

        #endregion

    }
}
