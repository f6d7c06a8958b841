/*
 * Paints docking tabs, tab strips and the surrounding pane through the operating system theme's
 * tab class, giving the Windows XP look. The layout overrides change the base geometry only when
 * the control has a Fixed3D border. The painting overrides adjust each tab rectangle and pass it
 * to one private DrawTab helper. That helper always paints in top-aligned orientation and rotates
 * an off-screen bitmap for left, right and bottom tabs. Text and images are shifted one pixel by
 * PositionRect before the base class draws them. One ThemeRenderer serves the painter until
 * ReleaseResources disposes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Themes.Shared;
using C1.Util.Win;

namespace C1.Win.CalviNix.Docking.Drawing
{
    internal class XpTabRenderer : TabPainter
    {
        /// <summary>
        /// Calls the static ThemeRenderer check, so the result is the same for every instance and
        /// does not depend on this painter's own renderer.
        /// </summary>
        public bool IsThemeEnabled
        {
            get
            {
                return ThemeRenderer.IsThemeEnabled();
            }
        }

        /// <summary>
        /// Always reports WindowsXP as the look this painter draws.
        /// </summary>
        public override LookAndFeelEnum TabPainter2
        {
            get
            {
                return LookAndFeelEnum.WindowsXP;
            }
        }

        /// <summary>
        /// This class is passed with every PaintBackground call, so every part drawn here comes
        /// from the theme's tab class.
        /// </summary>
        private readonly CLASSES _themeClass = CLASSES.TAB;
        /// <summary>
        /// One renderer is shared by all paint calls of this instance, and ReleaseResources
        /// disposes it.
        /// </summary>
        private readonly ThemeRenderer _theme = new ThemeRenderer();

        /// <summary>
        /// Releases the theme resources
        /// </summary>
        public override void ReleaseResources()
        {
            ((IDisposable)_theme).Dispose();
        }

        /// <summary>
        /// Returns true if tab control is hospitable for drawing
        /// </summary>
        public override bool IsCustomDrawn()
        {
            return true;
        }

        /// <summary>
        /// Returns the display rectangle
        /// </summary>
        public override Rectangle GetTabBounds(C1DockingTab theTabControl, Rectangle rect)
        {
            // With a Fixed3D border, Top/Left tabs are inset by 2 on the leading edges and
            // Bottom/Right tabs by 4, and both sizes shrink by 6 in either case. For example, a
            // (0,0,100,50) rect gives (2,2,94,44) with Top tabs and (4,4,94,44) with Bottom tabs.
            // Any other border style uses the base bounds.
            Rectangle adjusted = rect;
            if (theTabControl.BorderStyle == BorderStyle.Fixed3D)
            {
                switch (theTabControl.Alignment)
                {
                    case TabAlignment.Top:
                    case TabAlignment.Left:
                        adjusted = new Rectangle(rect.X + 2, rect.Y + 2, rect.Width - 6, rect.Height - 6);
                        break;
                    case TabAlignment.Bottom:
                    case TabAlignment.Right:
                        adjusted = new Rectangle(rect.X + 4, rect.Y + 4, rect.Width - 6, rect.Height - 6);
                        break;
                }
            }
            else
            {
                return base.GetTabBounds(theTabControl, rect);
            }
            return adjusted;
        }

        /// <summary>
        /// Returns the leading edge
        /// </summary>
        public override int GetStartIndent(C1DockingTab theTabControl)
        {
            if (theTabControl.BorderStyle != BorderStyle.Fixed3D)
            {
                return base.GetStartIndent(theTabControl);
            }

            // Indent is only ever raised here. With Fixed3D the leading edge is at least 2 for
            // Top/Left tabs and at least 4 for Bottom/Right, so Indent 0 with Bottom tabs gives 4,
            // while Indent 7 stays 7.
            int leadingEdge = theTabControl.Indent;

            switch (theTabControl.Alignment)
            {
                case TabAlignment.Top:
                case TabAlignment.Left:
                    if (leadingEdge < 2)
                    {
                        leadingEdge = 2;
                    }
                    break;
                case TabAlignment.Bottom:
                case TabAlignment.Right:
                    if (leadingEdge < 4)
                    {
                        leadingEdge = 4;
                    }
                    break;
            }

            return leadingEdge;
        }

        /// <summary>
        /// Returns the trailing edge
        /// </summary>
        public override int GetSelectedIndex(C1DockingTab theTabControl)
        {
            if (theTabControl.BorderStyle != BorderStyle.Fixed3D)
            {
                return base.GetSelectedIndex(theTabControl);
            }

            // This is the same clamp as GetStartIndent with the minimums swapped: at least 4 for
            // Top/Left and at least 2 for Bottom/Right. That matches GetTabBounds, where a Top
            // rect loses 2 on the left and 4 on the right.
            int trailingEdge = theTabControl.Indent;

            switch (theTabControl.Alignment)
            {
                case TabAlignment.Top:
                case TabAlignment.Left:
                    if (trailingEdge < 4)
                    {
                        trailingEdge = 4;
                    }
                    break;
                case TabAlignment.Bottom:
                case TabAlignment.Right:
                    if (trailingEdge < 2)
                    {
                        trailingEdge = 2;
                    }
                    break;
            }

            return trailingEdge;
        }

        /// <summary>
        /// Fill background
        /// </summary>
        protected override void DrawTab(C1DockingTab theTabControl, Graphics graphics, C1DockingTabPage theTabPage, bool selected)
        {
            Rectangle rect = theTabPage.TabRect;
            // The extra widening of 2 applies with a Fixed3D border, or when GetTabRowCol places
            // the selected tab past the first column of its row.
            int extra = (theTabControl.BorderStyle == BorderStyle.Fixed3D) ? 2 : 0;

            int row, col;
            theTabControl.GetTabRowCol(theTabControl.SelectedIndex, out row, out col);
            if (col > 0)
            {
                extra = 2;
            }

            // The rect grows by one pixel on both sides across the strip and by 2 + extra along
            // it, shifted back by extra. For example, TabRect (10,0,60,20) with Top tabs and extra
            // 2 becomes (8,-1,64,22).
            switch (theTabControl.Alignment)
            {
                case TabAlignment.Top:
                case TabAlignment.Bottom:
                    rect.Height += 2;
                    rect.Y -= 1;
                    rect.Width += 2 + extra;
                    rect.X -= extra;
                    break;
                case TabAlignment.Left:
                case TabAlignment.Right:
                    rect.Width += 2;
                    rect.X -= 1;
                    rect.Height += 2 + extra;
                    rect.Y -= extra;
                    break;
            }

            // Part 5 and state 3 are passed to the theme unchanged; DrawTabBackground uses the
            // same pair for the selected page.
            int type = 5;
            int state = 3;
            DrawTab(graphics, rect, type, state, theTabControl.Alignment);
        }

        /// <summary>
        /// Paint tab borders
        /// </summary>
        protected override void PaintTabPageAt(C1DockingTab theTabControl, Graphics graphics, C1DockingTabPage theTabPage, int index, int selectedIndex)
        {
            Rectangle rect = theTabPage.TabRect;

            // An empty tab rect draws nothing and skips the theme call.
            if (rect.Width < 1 || rect.Height < 1)
            {
                return;
            }

            // Trims one pixel from the tab. Top drops its top row and Left its left column by
            // moving the origin in; Bottom and Right only shrink, which drops the bottom row or
            // right column.
            switch (theTabControl.Alignment)
            {
                case TabAlignment.Top:
                    rect.Height -= 1;
                    rect.Y += 1;
                    break;
                case TabAlignment.Left:
                    rect.Width -= 1;
                    rect.X += 1;
                    break;
                case TabAlignment.Bottom:
                    rect.Height -= 1;
                    break;
                case TabAlignment.Right:
                    rect.Width -= 1;
                    break;
            }

            // The tab at selectedIndex gets theme state 2 and every other tab gets state 1, all
            // with part 1.
            int state = (index == selectedIndex) ? 2 : 1;
            int type = 1;

            DrawTab(graphics, rect, type, state, theTabControl.Alignment);
        }

        private void DrawTab(Graphics graphics, Rectangle rect, int type, int state, TabAlignment alignment)
        {
            // Guards the Bitmap constructors below, which throw on a zero width or height.
            if (rect.Height < 1 || rect.Width < 1)
            {
                return;
            }

            Rectangle r;
            Bitmap imageBuffer = null;
            Graphics gBuffer = null;

            // The theme always paints in top-aligned orientation. Top tabs are painted straight
            // onto the target; the other alignments paint into an off-screen bitmap and rotate it
            // into place.
            switch (alignment)
            {
                case TabAlignment.Top:
                    _theme.PaintBackground(graphics, rect, type, state, _themeClass);
                    break;

                case TabAlignment.Left:
                    // The bitmap's dimensions are swapped so that after the quarter turn it
                    // matches rect. For example, a 20x60 left tab is painted as 60x20 and rotated
                    // to 20x60.
                    imageBuffer = new Bitmap(rect.Height, rect.Width);
                    r = new Rectangle(0, 0, rect.Height, rect.Width);
                    gBuffer = Graphics.FromImage(imageBuffer);
                    _theme.PaintBackground(gBuffer, r, type, state, _themeClass);
                    // A clockwise quarter turn moves the theme's top edge to the right, and the X
                    // flip mirrors it to the left, so it ends on the side the tabs are aligned to.
                    imageBuffer.RotateFlip(RotateFlipType.Rotate90FlipX);
                    graphics.DrawImage(imageBuffer, rect);
                    break;

                case TabAlignment.Right:
                    imageBuffer = new Bitmap(rect.Height, rect.Width);
                    r = new Rectangle(0, 0, rect.Height, rect.Width);
                    gBuffer = Graphics.FromImage(imageBuffer);
                    _theme.PaintBackground(gBuffer, r, type, state, _themeClass);
                    // A plain clockwise quarter turn leaves the theme's top edge on the right,
                    // matching Right alignment.
                    imageBuffer.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    graphics.DrawImage(imageBuffer, rect);
                    break;

                case TabAlignment.Bottom:
                    imageBuffer = new Bitmap(rect.Width, rect.Height);
                    r = new Rectangle(0, 0, rect.Width, rect.Height);
                    gBuffer = Graphics.FromImage(imageBuffer);
                    _theme.PaintBackground(gBuffer, r, type, state, _themeClass);
                    // A half turn puts the theme's top edge at the bottom.
                    imageBuffer.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    graphics.DrawImage(imageBuffer, rect);
                    break;
            }

            // Both stay null on the Top path. The Graphics is released before the bitmap it draws
            // on.
            if (gBuffer != null)
            {
                gBuffer.Dispose();
            }
            if (imageBuffer != null)
            {
                imageBuffer.Dispose();
            }
        }

        /// <summary>
        /// Offsets the tab rectangle depending on whether the tab is selected
        /// </summary>
        private Rectangle PositionRect(C1DockingTab theTabControl, Rectangle rect, int index)
        {
            // Rectangle is a struct, so offsetting r leaves the caller's tabRect unchanged.
            Rectangle r = rect; // preserve

            // select behavior
            if (index == theTabControl.SelectedIndex)
            {
                // The selected tab's content moves one pixel toward the aligned side: up for Top,
                // left for Left, right for Right, down for Bottom.
                switch (theTabControl.Alignment)
                {
                    case TabAlignment.Top:
                        r.Offset(0, -1);
                        break;
                    case TabAlignment.Left:
                        r.Offset(-1, 0);
                        break;
                    case TabAlignment.Right:
                        r.Offset(1, 0);
                        break;
                    case TabAlignment.Bottom:
                        r.Offset(0, 1);
                        break;
                }
            }
            else
            {
                // Every other tab moves one pixel the opposite way, so selected and unselected
                // content differ by two pixels.
                switch (theTabControl.Alignment)
                {
                    case TabAlignment.Top:
                        r.Offset(0, 1);
                        break;
                    case TabAlignment.Left:
                        r.Offset(1, 0);
                        break;
                    case TabAlignment.Right:
                        r.Offset(-1, 0);
                        break;
                    case TabAlignment.Bottom:
                        r.Offset(0, -1);
                        break;
                }
            }
            return r;
        }

        //-------------------------------------------------------------
        #region ** overrides

        /// <summary>
        /// Paints a normal tab to pixels
        /// </summary>
        protected override void DrawTabText(C1DockingTab theTabControl, Graphics graphics, C1DockingTabPage theTabPage, Rectangle tabRect, int index, int selectedIndex)
        {
            // first let base draw things
            base.DrawTabText(theTabControl, graphics, theTabPage, PositionRect(theTabControl, tabRect, index), index, selectedIndex);
        }

        /// <summary>
        /// Paints a selected tab to pixels
        /// </summary>
        protected override void DrawTabImage(C1DockingTab theTabControl, Graphics graphics, C1DockingTabPage theTabPage, Rectangle tabRect, int index, int selectedIndex)
        {
            // first let base draw things
            base.DrawTabImage(theTabControl, graphics, theTabPage, PositionRect(theTabControl, tabRect, index), index, selectedIndex);
        }

        /// <summary>
        /// Paint a tab that is not visible at all!
        /// </summary>
        protected override void DrawTabBackground(C1DockingTab theTabControl, Graphics graphics, C1DockingTabPage theTabPage, int index, int selectedIndex)
        {
            Rectangle rect = theTabPage.TabRect;

            // the tab alignment to move this tab *to*
            TabAlignment target = TabAlignment.Left;

            // determine location of that tab; the master tabs have the logical settings
            switch (theTabControl.MasterDock.Dock)
            {
                // The tabs are placed on the side facing away from the master's dock: docked Top
                // gives Bottom tabs, Left gives Right, Bottom gives Top and Right gives Left. Any
                // other Dock value keeps the Left default.
                case DockStyle.Top:
                    target = TabAlignment.Bottom;
                    break;

                case DockStyle.Left:
                    target = TabAlignment.Right;
                    break;

                case DockStyle.Bottom:
                    target = TabAlignment.Top;
                    break;

                case DockStyle.Right:
                    target = TabAlignment.Left;
                    break;
            }

            // This is the same one-pixel trim as PaintTabPageAt, but chosen by the derived
            // alignment instead of the control's Alignment.
            switch (target)
            {
                case TabAlignment.Top:
                    rect.Height -= 1;
                    rect.Y += 1;
                    break;
                case TabAlignment.Left:
                    rect.Width -= 1;
                    rect.X += 1;
                    break;
                case TabAlignment.Bottom:
                    rect.Height -= 1;
                    break;
                case TabAlignment.Right:
                    rect.Width -= 1;
                    break;
            }

            // Unselected pages use part 1 and state 1. The page equal to SelectedTab uses part 5
            // and state 3, the pair the other DrawTab override passes.
            int type = 1;
            int state = 1;

            if (theTabPage == theTabControl.SelectedTab)
            {
                state = 3;
                type = 5;
            }

            DrawTab(graphics, rect, type, state, target);
        }

        #endregion

        /// <summary>
        /// Paints the pinned part of the tab page
        /// </summary>
        protected override void DrawCaptionBackground(C1DockingTab theTabControl, Graphics graphics, C1DockingTabPage theTabPage, bool pinAppearance)
        {
            BrushFactory renderer = this.GetRenderer(theTabControl);

            // Only a pinned-appearance caption with a non-empty CaptionRect is filled here, using
            // a WindowBrush built from ActiveCaption and the control's BackColor. Otherwise the
            // base class paints it.
            if (pinAppearance && theTabPage.CaptionRect.Height > 0 && theTabPage.CaptionRect.Width > 0)
            {
                Brush brush = renderer.WindowBrush(SystemColors.ActiveCaption, theTabControl.BackColor,
                    theTabPage.CaptionRect, true);
                graphics.FillRectangle(brush, theTabPage.CaptionRect);
            }
            else
            {
                base.DrawCaptionBackground(theTabControl, graphics, theTabPage, pinAppearance);
            }
        }

        /// <summary>
        /// Paints the whole tab area
        /// </summary>
        public override void PaintTabArea(C1DockingTab theTabControl, Graphics graphics, Rectangle clipRect)
        {
            // Runs before any painting in this method, ahead of the BackBrush fill in the Fixed3D
            // branch.
            UpdateBrushes(theTabControl);

            switch (theTabControl.BorderStyle)
            {
                // None paints nothing at all, not even the inner background.
                case BorderStyle.None:
                    break;
                case BorderStyle.Fixed3D:
                    {
                        // paint the border (maybe rotated)
                        if (theTabControl.Alignment == TabAlignment.Right ||
                            theTabControl.Alignment == TabAlignment.Bottom)
                        {
                            // Right and Bottom alignments paint pane part 9 into an off-screen
                            // bitmap of the clip size and turn it 180 degrees. Top and Left
                            // alignments get it painted directly, without rotation.
                            Bitmap imageBuffer = new Bitmap(clipRect.Width, clipRect.Height);
                            Rectangle r = new Rectangle(0, 0, clipRect.Width, clipRect.Height);
                            Graphics gBuffer = Graphics.FromImage(imageBuffer);
                            _theme.PaintBackground(gBuffer, r, 9, 0, _themeClass);
                            imageBuffer.RotateFlip(RotateFlipType.Rotate180FlipNone);
                            graphics.DrawImage(imageBuffer, clipRect);
                            gBuffer.Dispose();
                            imageBuffer.Dispose();
                        }
                        else
                        {
                            _theme.PaintBackground(graphics, clipRect, 9, 0, _themeClass);
                        }

                        // paint inner background
                        graphics.FillRectangle(BackBrush, theTabControl.DisplayRectangle);
                    }
                    break;
                // Draws a one-pixel solid black line on all four sides of clipRect, with no inner
                // fill.
                case BorderStyle.FixedSingle:
                    ControlPaint.DrawBorder(graphics, clipRect, Color.Black, 1, ButtonBorderStyle.Solid,
                        Color.Black, 1, ButtonBorderStyle.Solid,
                        Color.Black, 1, ButtonBorderStyle.Solid,
                        Color.Black, 1, ButtonBorderStyle.Solid);
                    break;
            }
        }
    }
}
