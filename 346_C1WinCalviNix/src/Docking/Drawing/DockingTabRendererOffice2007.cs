using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Util.Win;

using System;
using C1.Win.C1Themes.Shared;

namespace C1.Win.CalviNix.Docking.Drawing
{
    /// <summary>
    /// Renderer which resemble Office2007 style.
    /// </summary>
    internal class DockingTabRendererOffice2007 : DockingTabRenderer
    {
        enum ArrowPlace
        {
            TabArea,
            TabNormal,
            TabSelected,
            CaptionInactive,
            CaptionActive
        }
        #region Themes
        /// <summary>
        /// Gets the Look and Feel of the renderer (Office2007, Style).
        /// </summary>
        [Browsable(false)]
        public override LookAndFeelEnum LookAndFeel
        {
            get
            {
                return LookAndFeelEnum.Office2007;
            }
        }
        /// <summary>
        /// Maps the mouse state to a toolbar part state. Pressed beats hot. Caption buttons start
        /// from checked, so they stand out from tab-area buttons, and when hot they become
        /// hot-checked instead of hot.
        /// </summary>
        private static TOOLBAR GetBtnState(bool hot, bool pressed, bool onCaption)
        {
            TOOLBAR state = onCaption ? TOOLBAR.TS_CHECKED : TOOLBAR.TS_NORMAL;
            if (pressed)
            {
                state = TOOLBAR.TS_PRESSED;
            }
            else if (hot)
            {
                state = onCaption ? TOOLBAR.TS_HOTCHECKED : TOOLBAR.TS_HOT;
            }
            return state;
        }
        #endregion

        #region Geometry
        /// <summary>
        /// Returns the size in pixels of the area allocated for the tabs.
        /// </summary>
        /// <param name="tabHeight">Height of the tab.</param>
        /// <returns></returns>
        public override int GetTabSpace(int tabHeight)
        {
            return 5;
        }
        /// <summary>
        /// Returns the default background of tabs area.
        /// </summary>
        /// <param name="owner">Owner <see cref="C1DockingTab"/> control.</param>
        protected override Color DefaultTabAreaBackColor(C1DockingTab owner)
        {
            VsdOffice2007 cc = (VsdOffice2007)GetStyleDescriptorAndCheck(owner);
            return cc.TabColor.TabAreaBackColor;
        }
        #endregion

        #region Tabs
        /// <summary>
        /// Draws the part of the tab strip area beneath the selected tab.
        /// </summary>
        /// <param name="owner">Owner <see cref="C1DockingTab"/> control.</param>
        /// <param name="g">Target graphics.</param>
        /// <param name="page">Tab page whose area is drawn.</param>
        /// <param name="hot">true if page is "hot".</param>
        protected override void DrawSelectedTabArea(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool hot)
        {
            VsdOffice2007 cc = (VsdOffice2007)GetStyleDescriptorAndCheck(owner);
            Rectangle tabRect = page.TabRect;

            // The rectangle is grown toward the page so that the selected tab covers the seam with
            // the tab strip and joins the page area. Top and Left grow by 2 pixels. Bottom and
            // Right grow by 1 pixel and also shift back by 1, because there the growth has to go
            // toward the origin.
            switch (owner.Alignment)
            {
                case TabAlignment.Top:
                    tabRect.Height += 2;
                    break;
                case TabAlignment.Left:
                    tabRect.Width += 2;
                    break;
                case TabAlignment.Bottom:
                    tabRect.Height += 1;
                    tabRect.Y -= 1;
                    break;
                case TabAlignment.Right:
                    tabRect.Width += 1;
                    tabRect.X -= 1;
                    break;
            }

            // A tab counts as horizontal when the text runs along the strip. That is Top or Bottom
            // with Horizontal or Auto text, or Left or Right with Horizontal text only. Auto on a
            // side strip counts as vertical. The result picks the extent used for rounding and the
            // gradient direction.
            bool isHorz = (owner.Alignment == TabAlignment.Top ||
                           owner.Alignment == TabAlignment.Bottom) &&
                          (owner.TextDirection == TabTextDirectionEnum.Horizontal ||
                           owner.TextDirection == TabTextDirectionEnum.Auto) ||
                          (owner.Alignment == TabAlignment.Left ||
                           owner.Alignment == TabAlignment.Right) &&
                          owner.TextDirection == TabTextDirectionEnum.Horizontal;
            // The rounding is based on the extent across the strip. PathFromRect takes a third of
            // it, with a minimum of 6.
            int rounder = isHorz ? tabRect.Height : tabRect.Width;

            GraphicsPath gp = PathFromRect(owner, tabRect, rounder);

            Brush brush = null;
            //try to use ThemeBrush
            if (cc.Themed)
            {
                brush = VsdThemes.GetBrush(cc.TabColor.BackgroundBrush, tabRect);
            }
            if (brush == null)
            {
                if (page.ShouldSerializeTabBackColorSelected())
                {
                    // selected tab p back fill with page back color
                    brush = cc.CreateBrush(page.TabBackColorSelected);
                }
                else if (owner.BackgroundImage == null)
                {
                    brush = cc.CreateBrush(cc.TabColor.TabSelColors, cc.TabColor.TabPositions, tabRect, !isHorz);
                }
            }

            if (brush != null)
            {
                g.FillPath(brush, gp);
            }
            if (hot)
            {
                g.DrawPath(cc.CreatePen(cc.TabColor.TabBorderSelHiColor), gp);
            }
            else
            {
                g.DrawPath(cc.CreatePen(cc.TabColor.TabBorderSelColor), gp);
            }
        }

        /// <summary>
        /// Draws the non selected tab area.
        /// </summary>
        /// <param name="owner">Owner <see cref="C1DockingTab"/> control.</param>
        /// <param name="g">Target graphics.</param>
        /// <param name="page">Tab page whose area is drawn.</param>
        /// <param name="idx">Index of processed tab page.</param>
        /// <param name="hotPage">Index of hot tab page.</param>
        protected override void DrawNonSelectedTabArea(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotPage)
        {
            // Only the hot tab gets a background here; other non-selected tabs are not painted.
            if (idx !=  hotPage) return;

            VsdOffice2007 cc = (VsdOffice2007)GetStyleDescriptorAndCheck(owner);
            Rectangle tabRect = page.TabRect;

            bool isHorz = (owner.Alignment == TabAlignment.Top || owner.Alignment == TabAlignment.Bottom) &&
                          (owner.TextDirection == TabTextDirectionEnum.Horizontal ||
                           owner.TextDirection == TabTextDirectionEnum.Auto) ||
                          (owner.Alignment == TabAlignment.Left || owner.Alignment == TabAlignment.Right) &&
                          owner.TextDirection == TabTextDirectionEnum.Horizontal;
            int rounder = isHorz ? tabRect.Height : tabRect.Width;
            //add to fix gap on bottom when draw non selected tab area
            rounder += 2;

            GraphicsPath gp = PathFromRect(owner, tabRect, rounder);

            if (page.ShouldSerializeTabBackColor())
            {
                g.FillPath(cc.CreateForeBrush(page.TabBackColor), gp);
            }
            else
            {
                g.FillPath(cc.CreateBrush(cc.TabColor.TabHiColors, cc.TabColor.TabPositions, tabRect, !isHorz), gp);
            }

            // An inner outline one pixel in from the outer one is drawn in the page's tab colour,
            // under the highlight border.
            Rectangle smallTRect = tabRect;
            smallTRect.Inflate(-1, -1);
            GraphicsPath smallGp = PathFromRect(owner, smallTRect, rounder);
            g.DrawPath(cc.CreatePen(page.TabBackColor), smallGp);

            g.DrawPath(cc.CreatePen(cc.TabColor.TabBorderHiColor), gp);
        }

        /// <summary>
        /// Draws the text on tab page.
        /// </summary>
        /// <param name="owner">Owner <see cref="C1DockingTab"/> control.</param>
        /// <param name="g">Target graphics.</param>
        /// <param name="page">Tab page whose text is painted.</param>
        /// <param name="r">The rectangle inside which text should be rendered.</param>
        /// <param name="idx">Index of processed tab page.</param>
        /// <param name="hotPage">Index of hot tab page.</param>
        protected override void DrawTabText(C1DockingTab owner, Graphics g, C1DockingTabPage page, Rectangle r, int idx, int hotPage)
        {
            // An empty text rectangle means there is nothing to paint. The method returns before
            // any brushes are created.
            if (r.IsEmpty) return;

            VsdOffice2007 cc = (VsdOffice2007)GetStyleDescriptorAndCheck(owner);

            // prepare the text
            StringFormat strFormat = owner.GetStringFormat();
            // The StringFormat comes from owner.GetStringFormat(), and its Alignment is changed
            // here. Whether this also affects other users depends on whether the owner returns a
            // shared instance.
            strFormat.Alignment = owner.TabTextAlignment;
            string s = PrepareText(page.Text, strFormat);

            // select the appropriate font and brush
            // make this tab caption bold if it's selected
            Font font = owner.Font;
            Brush brush = cc.CreateForeBrush(cc.TabColor.TabForeColor);
            // For the selected tab, the per-page selected fore colour wins over the style colour.
            // For other tabs, the per-page colour is applied only if it is set.
            if (idx == owner.SelectedIndex)
            {
                if (owner.SelectedTabBold) font = owner.BoldFont;
                brush = cc.CreateForeBrush(cc.TabColor.TabForeSelColor);
                if (page.ShouldSerializeTabForeColorSelected()) brush = cc.CreateForeBrush(page.TabForeColorSelected);
            }
            else if (page.ShouldSerializeTabForeColor()) brush = cc.CreateForeBrush(page.TabForeColor);


            // Text turned to the left is drawn rotated 180 degrees about the centre of the
            // rectangle. For a rectangle at (10, 0) sized 20x80, the origin moves to (20, 40) and
            // the text is laid out in (-10, -40, 20, 80).
            if (owner.TextDirection == TabTextDirectionEnum.VerticalLeft ||
                ((owner.TextDirection == TabTextDirectionEnum.Auto) && (owner.Alignment == TabAlignment.Left)))
            {
                //need to draw at the rotated coordinates
                int x = (r.X + (r.Width / 2));
                int y = (r.Y + (r.Height / 2));

                // The container isolates the translate and rotate so that EndContainer puts the
                // caller's transform back. Anything drawn after it is unrotated.
                GraphicsContainer gc = g.BeginContainer();

                g.TranslateTransform(x, y);
                g.RotateTransform(180);

                Rectangle r2 = new Rectangle(-r.Width / 2, -r.Height / 2, r.Width, r.Height);
                if (page.Enabled)
                {
                    DrawText(g, s, font, brush, r2, strFormat);
                }   
                else
                    ControlPaint.DrawStringDisabled(g, s, font, owner.BackColor, r2, strFormat);           

                //return original rotate and translate
                g.EndContainer(gc);
            }
            else
            {
                if (page.Enabled)
                {
                    DrawText(g, s, font, brush, r, strFormat);
                }
                else
                    ControlPaint.DrawStringDisabled(g, s, font, owner.BackColor, r, strFormat);
            }
        }

        /// <summary>
        /// Draws the borders around the tab control.
        /// </summary>
        /// <param name="owner">Owner <see cref="C1DockingTab"/> control.</param>
        /// <param name="g">Target graphics.</param>
        /// <param name="frame">Rendering frame.</param>
        public override void DrawBorders(C1DockingTab owner, Graphics g, Rectangle frame)
        {
            VsdOffice2007 cc = (VsdOffice2007)GetStyleDescriptorAndCheck(owner);

            //Border
            BorderStyle bStyle = owner.BorderStyle;
            // Fixed3D draws the same flat one-pixel line as FixedSingle. Any other style draws no
            // frame.
            if ((bStyle == BorderStyle.FixedSingle) ||
                 (bStyle == BorderStyle.Fixed3D))
            {
                ControlPaint.DrawBorder(g, frame,
                    cc.TabColor.TabBorderSelColor, 1, ButtonBorderStyle.Solid,   // Left
                    cc.TabColor.TabBorderSelColor, 1, ButtonBorderStyle.Solid,     // Top
                    cc.TabColor.TabBorderSelColor, 1, ButtonBorderStyle.Solid,     // Right
                    cc.TabColor.TabBorderSelColor, 1, ButtonBorderStyle.Solid);    // Bottom
            }
        }

        /// <summary>
        /// Draws the tab strip area.
        /// </summary>
        /// <param name="owner">Owner <see cref="C1DockingTab"/> control.</param>
        /// <param name="g">Target graphics.</param>
        /// <param name="frame">The rendering frame.</param>
        /// <param name="area">The tab strip area.</param>
        public override void DrawTabArea(C1DockingTab owner, Graphics g, Rectangle frame, Rectangle area)
        {
            VsdOffice2007 cc = (VsdOffice2007)GetStyleDescriptorAndCheck(owner);

            //tab area background
            // if background image is set then we don't need to accupy space with extra background.
            if (owner.BackgroundImage == null)
            {
                g.FillRectangle(cc.CreateBrush(cc.TabColor.TabAreaBackColor), area);
            }

            //tab area border
            if (owner.TabAreaBorder)
            {
                DrawTabAreaBorder(owner, g, area);
            }

            //if out caption then draw border line
            if (owner.BorderStyle == BorderStyle.None)
            {
                switch (owner.Alignment)
                {
                    case System.Windows.Forms.TabAlignment.Left:
                        //border line on the left of the frame
                        g.DrawLine(cc.CreatePen(cc.TabColor.TabBorderHiColor),
                                   frame.Left, frame.Top, frame.Left, frame.Bottom);
                        break;
                    case System.Windows.Forms.TabAlignment.Right:
                        //border line on the right of the frame
                        g.DrawLine(cc.CreatePen(cc.TabColor.TabBorderHiColor),
                                   frame.Right - 1, frame.Top, frame.Right - 1, frame.Bottom);
                        break;
                    case System.Windows.Forms.TabAlignment.Top:
                        //border line on the top of the frame
                        g.DrawLine(cc.CreatePen(cc.TabColor.TabBorderHiColor),
                                   frame.Left, frame.Top, frame.Right, frame.Top);
                        break;
                    case System.Windows.Forms.TabAlignment.Bottom:
                        //border line on the bottom of the frame
                        g.DrawLine(cc.CreatePen(cc.TabColor.TabBorderHiColor),
                                   frame.Left, frame.Bottom - 1, frame.Right, frame.Bottom - 1);
                        break;
                }
            }
        }

        /// <summary>
        /// Creates GraphicsPath based on the specified rectangle, rounder and dock position.
        /// </summary>
        /// <param name="Owner">Owner <see cref="C1DockingTab"/> control.</param>
        /// <param name="rf">Rectangle</param>
        /// <param name="h">Rounder size</param>
        private GraphicsPath PathFromRect(C1DockingTab Owner, Rectangle rf, int h)
        {
            // The right and bottom points sit one pixel inside the rectangle because Right and
            // Bottom are exclusive, so the outline stays within the tab's own pixels.
            Point topLeft = new Point(rf.Left, rf.Top);
            Point bottomLeft = new Point(rf.Left, rf.Bottom - 1);
            Point topRight = new Point(rf.Right - 1, rf.Top);
            Point bottomRight = new Point(rf.Right - 1, rf.Bottom - 1);

            // Corner diameter is a third of the extent across the strip, never below 6 pixels. For
            // a 20-pixel-high tab: 20 / 3 = 6.67, which rounds to 7, so the arc box is 7x7 and
            // each straight edge stops 3 pixels (7 / 2) short of the corner.
            int rounder = (int)Math.Round((double)h / 3);
            if (rounder < 6) rounder = 6;

            GraphicsPath gp = new GraphicsPath();

            // The path is open on the side that faces the page: for Top it runs up the left edge,
            // across the top and down the right edge, and leaves the bottom open. For Left, Bottom
            // and Right it is the same shape turned. The fill closes the path implicitly, and the
            // border is only drawn on three sides.
            switch (Owner.Alignment)
            {
                case System.Windows.Forms.TabAlignment.Top:
                    gp.AddLine(bottomLeft.X, bottomLeft.Y, topLeft.X, topLeft.Y + rounder / 2);
                    gp.AddArc(new Rectangle(topLeft.X, topLeft.Y, rounder, rounder), 180, 90);
                    gp.AddLine(topLeft.X + rounder / 2, topLeft.Y, topRight.X - rounder / 2, topRight.Y);
                    gp.AddArc(new Rectangle(topRight.X - rounder, topRight.Y, rounder, rounder), 270, 90);
                    gp.AddLine(topRight.X, topRight.Y + rounder / 2, bottomRight.X, bottomRight.Y);
                    break;
                case System.Windows.Forms.TabAlignment.Left:
                    gp.AddLine(bottomRight.X, bottomRight.Y, bottomLeft.X + rounder / 2, bottomLeft.Y);
                    gp.AddArc(new Rectangle(bottomLeft.X, bottomLeft.Y - rounder, rounder, rounder), 90, 90);
                    gp.AddLine(bottomLeft.X, bottomLeft.Y - rounder / 2, topLeft.X, topLeft.Y + rounder / 2);
                    gp.AddArc(new Rectangle(topLeft.X, topLeft.Y, rounder, rounder), 180, 90);
                    gp.AddLine(topLeft.X + rounder / 2, topLeft.Y, topRight.X, topRight.Y);
                    break;
                case System.Windows.Forms.TabAlignment.Bottom:
                    gp.AddLine(topRight.X, topRight.Y, bottomRight.X, bottomRight.Y - rounder / 2);
                    gp.AddArc(new Rectangle(bottomRight.X - rounder, bottomRight.Y - rounder, rounder, rounder), 0, 90);
                    gp.AddLine(bottomRight.X - rounder / 2, bottomRight.Y, bottomLeft.X + rounder / 2, bottomLeft.Y);
                    gp.AddArc(new Rectangle(bottomLeft.X, bottomLeft.Y - rounder, rounder, rounder), 90, 90);
                    gp.AddLine(bottomLeft.X, bottomLeft.Y - rounder / 2, topLeft.X, topLeft.Y);
                    break;
                case System.Windows.Forms.TabAlignment.Right:
                    gp.AddLine(topLeft.X, topLeft.Y, topRight.X - rounder / 2, topRight.Y);
                    gp.AddArc(new Rectangle(topRight.X - rounder, topRight.Y, rounder, rounder), 270, 90);
                    gp.AddLine(topRight.X, topRight.Y + rounder / 2, bottomRight.X, bottomRight.Y - rounder / 2);
                    gp.AddArc(new Rectangle(bottomRight.X - rounder, bottomRight.Y - rounder, rounder, rounder), 0, 90);
                    gp.AddLine(bottomRight.X - rounder / 2, bottomRight.Y, bottomLeft.X, bottomLeft.Y);
                    break;
            }
            return gp;
        }
        #endregion

        #region Caption area
        /// <summary>
        /// Draws the area behind the text on tab caption.
        /// </summary>
        /// <param name="owner">Owner <see cref="C1DockingTab"/> control.</param>
        /// <param name="g">Target graphics.</param>
        /// <param name="page">Current tab page.</param>
        /// <param name="active">true if frame is active.</param>
        protected override void DrawTabCaptionArea(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool active)
        {
            VsdOffice2007 cc = (VsdOffice2007)GetStyleDescriptorAndCheck(owner);

            Rectangle captionRect = page.CaptionRect;
            // The fill is skipped for an empty caption rectangle, but the rounded border below is
            // still drawn.
            if (captionRect.Width > 0 && captionRect.Height > 0)
            {
                // background gradient
                if (!cc.Themed)
                {
                    if (active)
                    {
                        VsdOffice2007.BtnColors cDesc = cc.GetBtnColors(TOOLBAR.TS_CHECKED);
                        Brush brushh = cc.CreateTopDownBrush(cDesc, captionRect, false);
                        // The fill is inset by one pixel so the rounded border drawn afterwards is
                        // not covered. The rectangle is restored before the border is drawn.
                        captionRect.Inflate(-1, -1);
                        g.FillRectangle(brushh, captionRect);
                        captionRect.Inflate(1, 1);
                    }
                }
                else
                {
                    ThemeBrushHelper tbh = active ? cc.TabColor.CaptionActiveBackgroundBrush : cc.TabColor.CaptionInactiveBackgroundBrush;
                    captionRect.Inflate(-1, -1);
                    Brush b = tbh.GetBrush(captionRect);
                    if (b != null)
                    {
                        g.FillRectangle(b, captionRect);
                    }
                    captionRect.Inflate(1, 1);
                }
            }

            Office2007DrawUtil.DrawRoundRectBorder(g, captionRect,
                cc.CreatePen(GetCaptionBorderColor(active, cc)),
                 GetCaptionBorderColor(active, cc), true);
        }

        private Color GetCaptionBorderColor(bool active, VsdOffice2007 cc)
        {
            return (!active) ? cc.TabColor.CaptionInactiveBorderColor : cc.TabColor.CaptionActiveBorderColor;
        }

        /// <summary>
        /// Draws the text on tab caption.
        /// </summary>
        /// <param name="owner">Owner <see cref="C1DockingTab"/> control.</param>
        /// <param name="g">Target graphics.</param>
        /// <param name="page">Current tab page.</param>
        /// <param name="active">true if frame is active.</param>
        protected override void DrawTabCaptionText(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool active)
        {
            Rectangle captionTextRect = page.CaptionTextRect;

            VsdOffice2007 cc = (VsdOffice2007)GetStyleDescriptorAndCheck(owner);
            StringFormat format = owner.UseRightToLeft ? s_captionFormatR : s_captionFormat;
            Color foreColor = (active) ? cc.TabColor.CaptionActiveForeColor : cc.TabColor.CaptionInactiveForeColor;
            g.DrawString(page.CaptionText, page.Font, cc.CreateForeBrush(foreColor), captionTextRect, format);
        }
        #endregion

        #region Hot box
        private Color GetHotArrowBorderColor(VsdOffice2007 cc, ArrowPlace place)
        {
            switch (place)
            {
                case ArrowPlace.TabArea:
                    return cc.TabColor.HotArrowTabAreaBorderColor;
                case ArrowPlace.TabNormal:
                    return cc.TabColor.HotArrowBorderColor;
                case ArrowPlace.TabSelected:
                    return cc.TabColor.HotArrowSelectedBorderColor;
                case ArrowPlace.CaptionInactive:
                    return cc.TabColor.HotArrowCaptionNormalBorderColor;
                case ArrowPlace.CaptionActive:
                    return cc.TabColor.HotArrowCaptionActiveBorderColor;
                // Any place outside the enum falls back to black.
                default:
                    return Color.Black;
            }
        }
        private Brush GetHotArrowBackgroundBrush(VsdOffice2007 cc, ArrowPlace place, Rectangle r)
        {
            switch (place)
            {
                case ArrowPlace.TabArea:
                    return cc.TabColor.HotArrowTabAreaBackground.GetBrush(r);
                case ArrowPlace.TabNormal:
                    return cc.TabColor.HotArrowBackground.GetBrush(r);
                case ArrowPlace.TabSelected:
                    return cc.TabColor.HotArrowSelectedBackground.GetBrush(r); ;
                case ArrowPlace.CaptionInactive:
                    return cc.TabColor.HotArrowCaptionNormalBackground.GetBrush(r);
                case ArrowPlace.CaptionActive:
                    return cc.TabColor.HotArrowCaptionActiveBackground.GetBrush(r);
                default:
                    return null;
            }
        }
        /// <summary>
        /// Hot box used by themed styles: a background inset by one pixel, then a rounded border on
        /// the full rectangle. A place with no brush gets only the border.
        /// </summary>
        private void DrawHotArrowBox(Graphics g, VsdOffice2007 cc, Rectangle r, ArrowPlace place)
        {
            r.Inflate(-1, -1);

            Brush b = GetHotArrowBackgroundBrush(cc, place, r);
            if (b != null)
            {
                g.FillRectangle(b, r);
            }
            r.Inflate(1, 1);

            Color borderColor = GetHotArrowBorderColor(cc, place);
            using (Pen pen = new Pen(borderColor))
            {
                Office2007DrawUtil.DrawRoundRectBorder(g, r, pen, borderColor, false);
            }
        }
        #endregion

        #region Arrow button and arrow.
        /// <summary>
        /// Draws the bitmap on the tab area which is used to scroll the tabs th the left.
        /// </summary>
        /// <param name="owner">Owner <see cref="C1DockingTab"/> control.</param>
        /// <param name="g">Target graphics.</param>
        /// <param name="prevRect">PrevButton Rectangle.</param>
        /// <param name="nextRect">NextButton Rectangle.</param>
        /// <param name="hotPrev">The cursor is over the PrevButton?</param>
        /// <param name="hotNext">The cursor is over the NextButton?</param>
        /// <param name="rtl">The text Direction RightToLeft</param>
        public override void DrawScrollButtons(C1DockingTab owner, Graphics g, Rectangle prevRect, Rectangle nextRect, bool hotPrev, bool hotNext, bool rtl)
        {
            // This sets up BrushDark and PenDark for the unthemed arrows. A themed style replaces
            // them with the tab-area arrow colour.
            CreateBrushesAndPens(owner);
            VsdOffice2007 cc = (VsdOffice2007)GetStyleDescriptorAndCheck(owner);

            Brush arrowBrushDark = BrushDark;
            Pen arrowPenDark = PenDark;

            if (cc.Themed)
            {
                arrowBrushDark = new SolidBrush(cc.TabColor.TabAreaArrowColor);
                arrowPenDark = new Pen(cc.TabColor.TabAreaArrowColor);
            }

            // Only one hot box is drawn. If both flags are set, the previous button wins.
            if (hotPrev | hotNext)
            {
                Rectangle rc = hotPrev ? prevRect : nextRect;
                if (!cc.Themed)
                {
                    // This is always the hot state, off the caption, because scroll buttons have
                    // no pressed state here.
                    TOOLBAR state = GetBtnState(true, false, false);

                    VsdOffice2007.BtnColors filling = cc.GetBtnColors(state);

                    Brush brush = cc.CreateTopDownBrush(filling, rc, false);
                    rc.Inflate(-1, -1);
                    g.FillRectangle(brush, rc);
                    rc.Inflate(1, 1);

                    brush = cc.CreateBrush(filling.SelBorderColors, filling.TopDownPositions, rc, false);
                    using (Pen borderPen = new Pen(brush))
                    {
                        Office2007DrawUtil.DrawRoundRectBorder(g, rc, borderPen, filling.SelBorderColors[0], true);
                    }
                }
                else
                {
                    DrawHotArrowBox(g, cc, rc, ArrowPlace.TabArea);
                }
            }

            DravPrevButton(owner, g, prevRect, arrowPenDark, arrowBrushDark, rtl);

            DravNextButton(owner, g, nextRect, arrowPenDark, arrowBrushDark, rtl);
        }
        internal static void DravPrevButton(C1DockingTab owner, Graphics g, Rectangle prevRect, Pen penDark, Brush brushDark, bool rtl)
        {
            Rectangle prevb;
            Point[] pts;
            // Buttons on a vertical strip use a 9x5 arrow; on a horizontal strip they use a 5x9
            // arrow. Either way the arrow is centred in the button: a 17x17 button with a 5x9
            // arrow starts at offset (6, 4).
            if (!owner.Horizontal)
            {
                prevb = new Rectangle(prevRect.Left + (prevRect.Width - 9) / 2, prevRect.Top + (prevRect.Height - 5) / 2, 9, 5);
                pts = LinesPrevVert(prevb);
                if (owner.PrevActive())
                {
                    g.FillPolygon(brushDark, LinesPrevVert(prevb));
                }
                else
                {
                    g.DrawPolygon(penDark, LinesPrevVert(prevb));
                }                
            }
            else
            {
                prevb = new Rectangle(prevRect.Left + (prevRect.Width - 5) / 2, prevRect.Top + (prevRect.Height - 9) / 2, 5, 9);
                pts = LinesPrevHorz(prevb);
                // With right-to-left layout, the previous button shows a filled arrow when
                // scrolling next is possible, so the filled arrow follows the on-screen direction.
                if (rtl)
                {
                    if (owner.NextActive())
                    {
                        g.FillPolygon(brushDark, pts);
                    }
                    else
                    {
                        g.DrawPolygon(penDark, pts);
                    }
                }
                else if (owner.PrevActive())
                {
                    g.FillPolygon(brushDark, pts);
                }
                else
                {
                    g.DrawPolygon(penDark, pts);
                }
            }
            // The outline is drawn again and, when active, filled again over the branch above. For
            // an active arrow this gives a filled shape with a dark edge.
            g.DrawPolygon(penDark, pts);

            if (rtl)
            {
                if (owner.NextActive())
                {
                    g.FillPolygon(brushDark, pts);
                }
            }
            else if (owner.PrevActive())
            {
                g.FillPolygon(brushDark, pts);
            }            
        }

        internal static void DravNextButton(C1DockingTab owner, Graphics g, Rectangle nextRect, Pen penDark, Brush brushDark, bool rtl)
        {
            Rectangle nextb;
            Point[] pts;
            if (!owner.Horizontal)
            {
                nextb = new Rectangle(nextRect.Left + (nextRect.Width - 9) / 2,
                    nextRect.Top + (nextRect.Height - 5) / 2, 9, 5);
                pts = LinesNextVert(nextb);
                if (owner.NextActive())
                {
                    g.FillPolygon(brushDark, LinesNextVert(nextb));
                }
                else
                {
                    g.DrawPolygon(penDark, LinesNextVert(nextb));
                }
            }
            else
            {
                // A 5x9 arrow centred in the button. It mirrors DravPrevButton, with prev and next
                // swapped for right-to-left layout.
                nextb = new Rectangle(nextRect.Left + (nextRect.Width - 5) / 2,
                    nextRect.Top + (nextRect.Height - 9) / 2, 5, 9);
                pts = LinesNextHorz(nextb);
                if (rtl)
                {
                    if (owner.PrevActive())
                    {
                        g.FillPolygon(brushDark, pts);
                    }
                    else
                    {
                        g.DrawPolygon(penDark, pts);
                    }
                }
                else if (owner.NextActive())
                {
                    g.FillPolygon(brushDark, pts);
                }
                else
                {
                    g.DrawPolygon(penDark, pts);
                }                
            }
            g.DrawPolygon(penDark, pts);

            if (rtl)
            {
                if (owner.PrevActive())
                {
                    g.FillPolygon(brushDark, pts);
                }
            }
            else if (owner.NextActive())
            {
                g.FillPolygon(brushDark, pts);
            }                        
        }
        #endregion

        #region Button area.
        /// <summary>
        /// The place argument is not read here; the hot box is chosen from pageSelected alone.
        /// Outside a theme, the arrow colour is empty.
        /// </summary>
        private void DrawCloseButton(C1DockingTab Owner, Graphics g, Rectangle closeRect, bool hotClose, bool pageSelected, ArrowPlace place)
        {
            VsdOffice2007 cc = (VsdOffice2007)GetStyleDescriptorAndCheck(Owner);
            Color cr = GetArrowColor(cc, pageSelected);

            Rectangle bitmapRect = closeRect;


            if (hotClose)
            {
                if (!cc.Themed)
                {
                    //hot flat box of close button
                    TOOLBAR state = GetBtnState(hotClose, false, true);

                    VsdOffice2007.BtnColors filling = cc.GetBtnColors(state);

                    Brush brush = cc.CreateTopDownBrush(filling, closeRect, false);
                    // Unthemed, the hot fill is painted only on the selected page. A non-selected
                    // page gets just the gradient border.
                    if (pageSelected)
                    {
                        closeRect.Inflate(-1, -1);
                        g.FillRectangle(brush, closeRect);
                        closeRect.Inflate(1, 1);
                    }

                    brush = cc.CreateBrush(filling.SelBorderColors, filling.TopDownPositions, closeRect, false);
                    using (Pen borderPen = new Pen(brush))
                    {
                        Office2007DrawUtil.DrawRoundRectBorder(g, closeRect, borderPen, filling.SelBorderColors[0], true);
                    }
                }
                else
                {
                    DrawHotArrowBox(g, cc, closeRect, pageSelected ? ArrowPlace.TabSelected : ArrowPlace.TabNormal);
                }
            }

            // The size we need here is different from standart size of child close button!
            int X = Math.Max(closeRect.X + (closeRect.Width - s_imgClose.Width) / 2, closeRect.X);
            int Y = Math.Max(closeRect.Y + (closeRect.Height - s_imgClose.Height) / 2, closeRect.Y);
            g.DrawImage(ImageStore.GetImage(s_imgClose, Color.Empty, cr, ref bitmapRect), X, Y);
        }
        /// <summary>
        /// Draws the BackUp image on the TagCaptionArea.
        /// </summary>
        /// <param name="owner">Owner <see cref="C1DockingTab"/> control.</param>
        /// <param name="g">Target graphics.</param>
        /// <param name="closeRect">Close button rectangle.</param>
        /// <param name="hotClose">The cursor is over the close button rectangle?</param>
        /// <param name="pageSelected">True if page is selected.</param>
        public override void DrawCloseButtonOnTabPage(C1DockingTab owner, Graphics g, Rectangle closeRect, bool hotClose, bool pageSelected = true)
        {
            // The tab-page close button picks its hot-box colours from whether the page is
            // selected.
            DrawCloseButton(owner, g, closeRect, hotClose, pageSelected, pageSelected ? ArrowPlace.TabSelected : ArrowPlace.TabNormal);
        }

        /// <summary>
        /// Draws the BackUp image on the TagArea.
        /// </summary>
        /// <param name="owner">Owner <see cref="C1DockingTab"/> control.</param>
        /// <param name="g">Target graphics.</param>
        /// <param name="closeRect">Close button rectangle.</param>
        /// <param name="hotClose">The cursor is over the close button rectangle?</param>
        /// <param name="pageSelected">True if page is selected.</param>
        public override void DrawCloseButtonOnTabArea(C1DockingTab owner, Graphics g, Rectangle closeRect, bool hotClose, bool pageSelected = true)
        {
            // Tab-area close calls pass ArrowPlace.TabArea, but the hot box still follows
            // pageSelected (see DrawCloseButton).
            DrawCloseButton(owner, g, closeRect, hotClose, pageSelected, ArrowPlace.TabArea);
        }

        /// <summary>
        /// Draws the close button image on the TabCaptionArea.
        /// </summary>
        /// <param name="owner">Owner <see cref="C1DockingTab"/> control.</param>
        /// <param name="g">Target graphics.</param>
        /// <param name="page">Current tab page.</param>
        /// <param name="closePressed">The cursor is over the close button rectangle AND the left mouse button is pressed?</param>
        /// <param name="closeOver">The cursor is over the close button rectangle?</param>
        /// <param name="active">true if frame is active.</param>
        public override void DrawCloseButtonOnCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool closePressed, bool closeOver, bool active)
        {
            VsdOffice2007 cc = (VsdOffice2007)GetStyleDescriptorAndCheck(owner);

            Color cr = GetCaptionArrowColor(cc, active);

            Rectangle closeRect = page.CloseRectCaption;

            // Caption buttons use the pressed or hot-checked states (see GetBtnState) because the
            // caption counts as checked.
            if (closePressed | closeOver)
            {
                if (!cc.Themed)
                {
                    TOOLBAR state = GetBtnState(closeOver, closePressed, true);
                    VsdOffice2007.BtnColors filling = cc.GetBtnColors(state);

                    Brush brush = cc.CreateTopDownBrush(filling, closeRect, false);
                    closeRect.Inflate(-1, -1);
                    g.FillRectangle(brush, closeRect);
                    // border
                    closeRect.Inflate(1, 1);
                    brush = cc.CreateBrush(filling.SelBorderColors, filling.TopDownPositions, closeRect, false);
                    using (Pen borderPen = new Pen(brush))
                    {
                        Office2007DrawUtil.DrawRoundRectBorder(g, closeRect, borderPen, filling.SelBorderColors[0], true);
                    }
                }
                else
                {
                    DrawHotArrowBox(g, cc, closeRect, active ? ArrowPlace.CaptionActive : ArrowPlace.CaptionInactive);
                }
            }

            Rectangle rc = closeRect;
            DrawCaptionImage(g, ImageStore.GetImage(s_imgClose, Color.Empty, cr, ref rc), closeRect, false);
        }

        /// <summary>
        /// Draws the list button on tab area.
        /// </summary>
        /// <param name="owner">Owner <see cref="C1DockingTab"/> control.</param>
        /// <param name="g">Target graphics.</param>
        /// <param name="listRect">The rectangle inside which text should be rendered.</param>
        /// <param name="hotList">true if the mouse is over the ListButton.</param>
        public override void DrawListButtonOnTabArea(C1DockingTab owner, Graphics g, Rectangle listRect, bool hotList)
        {
            VsdOffice2007 cc = (VsdOffice2007)GetStyleDescriptorAndCheck(owner);

            Color cr = cc.TabColor.TabAreaArrowColor;

            Rectangle r;
            Rectangle listBit = listRect;
            if (hotList)
            {
                if (!cc.Themed)
                {
                    TOOLBAR state = GetBtnState(hotList, false, false);
                    VsdOffice2007.BtnColors filling = cc.GetBtnColors(state);

                    Brush brush = cc.CreateTopDownBrush(filling, listBit, false);

                    listBit.Inflate(-1, -1);
                    g.FillRectangle(brush, listBit);
                    listBit.Inflate(1, 1);

                    brush = cc.CreateBrush(filling.SelBorderColors, filling.TopDownPositions, listBit, false);
                    using (Pen borderPen = new Pen(brush))
                    {
                        Office2007DrawUtil.DrawRoundRectBorder(g, listBit, borderPen, filling.SelBorderColors[0], true);
                    }
                }
                else
                {
                    DrawHotArrowBox(g, cc, listBit, ArrowPlace.TabArea);
                }
            }

            r = listBit;
            // Centred and clamped the same way as the close image. Positioning uses listRect,
            // which is not changed by the inflate round-trip above.
            int X = Math.Max(listRect.X + (listRect.Width - s_imgList.Width) / 2, listRect.X);
            int Y = Math.Max(listRect.Y + (listRect.Height - s_imgList.Height) / 2, listRect.Y);            
            g.DrawImage(ImageStore.GetImage(s_imgList, Color.Empty, cr, ref r), X, Y);
        }

        /// <summary>
        /// Draws the list button image on the TagCaptionArea.
        /// </summary>
        /// <param name="owner">Owner <see cref="C1DockingTab"/> control.</param>
        /// <param name="g">Target graphics.</param>
        /// <param name="page">Current tab page.</param>
        /// <param name="listPressed">true if the mouse is over the list button and is pressed.</param>
        /// <param name="listOver">true if the mouse is over the minimizebutton.</param>
        /// <param name="active">true if frame is active.</param>
        public override void DrawListButtonOnCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool listPressed, bool listOver, bool active)
        {
            VsdOffice2007 cc = (VsdOffice2007)GetStyleDescriptorAndCheck(owner);
            Color cr = GetCaptionArrowColor(cc, active);

            Rectangle listRect = page.ListRect;
            if (listPressed | listOver)
            {
                if (!cc.Themed)
                {
                    TOOLBAR state = GetBtnState(listOver, listPressed, true);
                    VsdOffice2007.BtnColors filling = cc.GetBtnColors(state);

                    Brush brush = cc.CreateTopDownBrush(filling, listRect, false);
                    listRect.Inflate(-1, -1);
                    g.FillRectangle(brush, listRect);
                    listRect.Inflate(1, 1);
                    brush = cc.CreateBrush(filling.SelBorderColors, filling.TopDownPositions, listRect, false);
                    using (Pen borderPen = new Pen(brush))
                    {
                        Office2007DrawUtil.DrawRoundRectBorder(g, listRect, borderPen, filling.SelBorderColors[0], true);
                    }
                }
                else
                {
                    DrawHotArrowBox(g, cc, listRect, active ? ArrowPlace.CaptionActive : ArrowPlace.CaptionInactive);
                }
            }

            Rectangle rc = page.ListRect;
            DrawCaptionImage(g, ImageStore.GetImage(s_imgList, Color.Empty, cr, ref rc), page.ListRect, false);
        }


        /// <summary>
        /// Only theme descriptors give an arrow colour. Otherwise the result is Color.Empty, which
        /// is passed to the image colouring as is.
        /// </summary>
        private Color GetArrowColor(VisualStyleDescriptor vsd, bool selected)
        {
            Color c = Color.Empty;
            if (vsd is VsdThemes)
            {
                c = selected ? ((VsdThemes)vsd).TabColor.ArrowColorSelected : ((VsdThemes)vsd).TabColor.ArrowColor;
            }
            return c;
        }
        private Color GetCaptionArrowColor(VsdOffice2007 vsd, bool active)
        {
            return (active) ? vsd.TabColor.CaptionActiveArrowColor : vsd.TabColor.CaptionInactiveArrowColor;
        }

        /// <summary>
        /// Draws the pin button image on the TagCaptionArea.
        /// </summary>
        /// <param name="owner">Owner <see cref="C1DockingTab"/> control.</param>
        /// <param name="g">Target graphics.</param>
        /// <param name="page">Current tab page.</param>
        /// <param name="pinPressed">True if pin is presssed.</param>
        /// <param name="pinOver">True if mouse is over.</param>
        /// <param name="pinOn">True if pin is on.</param>
        /// <param name="active">true if frame is active.</param>
        public override void DrawPinButton(C1DockingTab owner, Graphics g, C1DockingTabPage page,
            bool pinPressed, bool pinOver, bool pinOn, bool active)
        {
            VsdOffice2007 cc = (VsdOffice2007)GetStyleDescriptorAndCheck(owner);
            Color cr = GetCaptionArrowColor(cc, active);

            Rectangle pinRect = page.PinRect;
            if (pinPressed | pinOver)
            {
                if (!cc.Themed)
                {
                    TOOLBAR state = GetBtnState(pinOver, pinPressed, true);
                    VsdOffice2007.BtnColors filling = cc.GetBtnColors(state);

                    Brush brush = cc.CreateTopDownBrush(filling, pinRect, false);
                    pinRect.Inflate(-1, -1);
                    g.FillRectangle(brush, pinRect);
                    pinRect.Inflate(1, 1);

                    brush = cc.CreateBrush(filling.SelBorderColors, filling.TopDownPositions, pinRect, false);
                    using (Pen borderPen = new Pen(brush))
                    {
                        Office2007DrawUtil.DrawRoundRectBorder(g, pinRect, borderPen, filling.SelBorderColors[0], true);
                    }
                }
                else
                {
                    DrawHotArrowBox(g, cc, pinRect, active ? ArrowPlace.CaptionActive : ArrowPlace.CaptionInactive);
                }
            }

            // The image is fetched with a copy of the pin rectangle because GetImage takes it by
            // ref, so page.PinRect is not changed.
            Rectangle rc = page.PinRect;
            if (pinOn)
            {
                DrawCaptionImage(g, ImageStore.GetImage(s_imgPinOn, Color.Empty, cr, ref rc), page.PinRect, false);
            }
            else
            {
                DrawCaptionImage(g, ImageStore.GetImage(s_imgPinOff, Color.Empty, cr, ref rc), page.PinRect, false);
            }
        }        

        /// <summary>
        /// Draws the text on the button tab.
        /// </summary>
        /// <param name="owner">Owner <see cref="C1DockingTab"/> control.</param>
        /// <param name="g">Target graphics.</param>
        /// <param name="page">Tab page whose text is painted.</param>
        /// <param name="r">The rectangle inside which text should be rendered.</param>
        /// <param name="idx">Index of processed tab page.</param>
        /// <param name="vert">Determines whether the text is vertical or horizontal.</param>
        protected override void DrawButtonText(C1DockingTab owner, Graphics g, C1DockingTabPage page, Rectangle r, int idx, bool vert)
        {
            VsdOffice2007 cc = (VsdOffice2007)GetStyleDescriptorAndCheck(owner);
            // Without a theme, the base class draws the button text. Only themed styles use the
            // button fore colours.
            if (!cc.Themed)
            {
                base.DrawButtonText(owner, g, page, r, idx, vert);
                return;
            }
            if (r.IsEmpty) return;

            // prepare the text
            StringFormat strFormat = vert ? s_tabFormatVert : s_tabFormatHorz;

            // draw the text
            using (Brush brush = new SolidBrush(idx == owner.SelectedIndex ? cc.TabColor.ButtonSelectedForeColor : cc.TabColor.ButtonNormalForeColor))
            {
                g.DrawString(page.Text, owner.Font, brush, r, strFormat);
            }
        }

        /// <summary>
        /// Draws the area below the text in the button tab.
        /// </summary>
        /// <param name="owner">Owner <see cref="C1DockingTab"/> control.</param>
        /// <param name="g">Target graphics.</param>
        /// <param name="page">Tab page whose text is painted.</param>
        /// <param name="idx">Index of processed tab page.</param>
        /// <param name="hotIdx">Tab index of hot tab.</param>
        protected override void DrawButtonArea(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotIdx)
        {
            VsdOffice2007 cc = (VsdOffice2007)GetStyleDescriptorAndCheck(owner);

            // The selected tab counts as checked, so a hot selected button becomes hot-checked.
            TOOLBAR state = GetBtnState(idx == hotIdx, false, page == owner.SelectedTab);
            VsdOffice2007.BtnColors filling = cc.GetBtnColors(state);

            // Right and bottom are pulled in by one pixel so that the border, which is drawn on
            // these coordinates, stays inside the tab.
            Rectangle tabRect = new Rectangle(page.TabRect.X, page.TabRect.Y,
                                                 page.TabRect.Width - 1, page.TabRect.Height - 1);

            // The gradient direction comes from where the control is docked, not from tab
            // alignment as in the tab methods. Fill or None counts as vertical.
            bool isHorz = (owner.Dock == DockStyle.Top || owner.Dock == DockStyle.Bottom);

            bool hot = idx == hotIdx;
            Brush brush;

            // A tab of 1 pixel or less across has nothing to fill. The border is still drawn
            // below.
            if (tabRect.Width > 0 && tabRect.Height > 0)
            {
                tabRect.Inflate(-1, -1);                

                if (!cc.Themed)
                {
                    brush = cc.CreateBrush(filling.TopDownColors, filling.TopDownPositions,
                    tabRect, !isHorz);
                }
                else
                {
                    Rectangle rr = tabRect;
                    brush = hot ? cc.TabColor.ButtonSelectedBackgroundBrush.GetBrush(rr) :
                        cc.TabColor.ButtonNormalBackgroundBrush.GetBrush(rr);
                }
                
                if (brush != null)
                {                    
                    g.FillRectangle(brush, tabRect);                    
                }
                tabRect.Inflate(1, 1);
            }

            if (!cc.Themed)
            {
                //hot flat box of tab button
                if (hot)
                {
                    Brush pen = cc.CreateBrush(filling.SelBorderColors, filling.TopDownPositions, tabRect, !isHorz);
                    using (Pen borderPen = new Pen(pen))
                    {
                        Office2007DrawUtil.DrawRoundRectBorder(g, tabRect, borderPen, filling.SelBorderColors[0], true);
                    }                    
                }
                else
                {
                    Color color = filling.OuterBorder;
                    Pen pen = cc.CreatePen(color);
                    Office2007DrawUtil.DrawRoundRectBorder(g, tabRect, pen, color, true);
                }
            }
            else
            {
                Color borderColor = hot ? cc.TabColor.ButtonSelectedBorderColor : cc.TabColor.ButtonNormalBorderColor;
                Color borderColor2 = hot ? cc.TabColor.ButtonSelectedBorderColor2 : cc.TabColor.ButtonNormalBorderColor2;
                // A theme with no border colour draws no border. If the second colour is missing
                // or the same as the first, a solid pen is used; otherwise a two-stop gradient is
                // used along the same direction as the fill.
                if (!borderColor.IsEmpty)
                {
                    if (borderColor2.IsEmpty || borderColor2 == borderColor)
                    {
                        Pen pen = cc.CreatePen(borderColor);
                        Office2007DrawUtil.DrawRoundRectBorder(g, tabRect, pen, borderColor, false);
                    }
                    else
                    {
                        brush = cc.CreateBrush(new Color[] { borderColor, borderColor2 }, new float[] { 0f, 1f }, tabRect, !isHorz);
                        using (Pen borderPen = new Pen(brush))
                        {
                            Office2007DrawUtil.DrawRoundRectBorder(g, tabRect, borderPen, borderColor, false);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
