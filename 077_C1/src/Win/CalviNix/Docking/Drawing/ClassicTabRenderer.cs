/*
 * Paints a docking tab control in a classic raised-3D or flat black-line style: the tab buttons,
 * the border around the tab area, the close, list and pin caption buttons, and the pair of arrow
 * glyphs drawn in PaintTabContent. It overrides TabPainter hooks and falls back to the base
 * geometry unless the control uses a Fixed3D border. Each tab rectangle is first grown or shrunk
 * according to alignment, then filled, then outlined on three sides, leaving open the side that
 * faces the page. Text and images are shifted one pixel depending on whether the tab is selected.
 * UpdateBrushes is called at the top of each method that paints with BackBrush, DarkBrush or
 * DarkPen.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;

using C1.Win.CalviNix.Docking;

namespace C1.Win.CalviNix.Docking.Drawing
{
    /// <summary>
    /// Classic-look painter; every override below takes the owning C1DockingTab as its first
    /// argument and reads its BorderStyle, Alignment and selection to decide geometry and edges.
    /// </summary>
    internal class ClassicTabRenderer : TabPainter
    {
        #region ** properties

        /// <summary>
        /// Identifies this painter as the Classic look and feel.
        /// </summary>
        public override LookAndFeelEnum TabPainter2
        {
            get
            {
                return LookAndFeelEnum.Classic;
            }
        }

        #endregion

        #region ** methods
	    /// <summary>
	    /// With a Fixed3D border the tab layout area is the client rectangle shrunk by 2 pixels on
	    /// every side, so a client of (0,0,100,50) becomes (2,2,96,46). Any other border style uses
	    /// the base calculation unchanged.
	    /// </summary>
	    public override Rectangle GetTabBounds(C1DockingTab tab, Rectangle clientRect)
		{
            Rectangle rect = clientRect;
            if (tab.BorderStyle == BorderStyle.Fixed3D)
            {
                rect.Inflate(-2, -2);
            }
            else
            {
                return base.GetTabBounds (tab, clientRect);
            }
            return rect;
        }   

        /// <summary>
        /// Under Fixed3D the first tab starts at the control's Indent, but never less than 2, which
        /// matches the 2-pixel inset from GetTabBounds. For example, Indent 0 gives 2 and Indent 5
        /// gives 5. Other border styles defer to the base class.
        /// </summary>
        public override int GetStartIndent(C1DockingTab tab)
        {
            if (tab.BorderStyle != BorderStyle.Fixed3D)
                return base.GetStartIndent(tab);

            int nSize = tab.Indent;
            if (nSize < 2) nSize = 2;
            return nSize;
        }
		
        /// <summary>
        /// Under Fixed3D this returns the same clamped indent as GetStartIndent, computed from
        /// tab.Indent only and not from the selection; other border styles defer to the base class.
        /// </summary>
        public override int GetSelectedIndex(C1DockingTab tab)
        {
            if (tab.BorderStyle != BorderStyle.Fixed3D)
                return base.GetSelectedIndex(tab);

            int nSize = tab.Indent;
            if (nSize < 2) nSize = 2;
            return nSize;
        }

        /// <summary>
        /// Paints the selected tab. Its rectangle is enlarged so it overlaps its neighbours and the
        /// edge of the page, and it is filled with the page's selected colour when one is set.
        /// </summary>
        protected override void DrawTab(C1DockingTab tab, Graphics graphics, C1DockingTabPage page, 
            bool pageKeyboardSelected)
        {
            // The factory is only needed to build a brush for a custom selected colour.
            BrushFactory lHelper = GetLayoutHelper(tab);
            // Refreshes BackBrush from the control before it is used in the fill below.
            this.UpdateBrushes(tab);
			
            Rectangle tabRect = page.TabRect;
            // Extra widening toward the start of the strip: 2 pixels under Fixed3D, and also
            // whenever the selected tab is not in column 0, so it covers the edge of the tab
            // before it.
            int nIndent = tab.BorderStyle == BorderStyle.Fixed3D ? 2 : 0;
            int row, col;
            tab.GetTabRowCol(tab.SelectedIndex, out row, out col);
            if (col > 0)
            {
                nIndent = 2;
            }

            switch (tab.Alignment)
            {
                // Top example: TabRect (10,5,60,20) with nIndent 2 becomes (8,4,64,23). It gains 1
                // pixel above, 2 pixels below into the page, and 2 pixels on each horizontal side.
                case TabAlignment.Top:
                    tabRect.Height += 3;
                    tabRect.Y -= 1;
                    tabRect.Width += 2 + nIndent;
                    tabRect.X -= nIndent;
                    break;
                // Bottom tabs also gain 3 pixels of height but start 2 pixels higher, so the extra
                // overlap reaches up into the page above them.
                case TabAlignment.Bottom:
                    tabRect.Height += 3;
                    tabRect.Y -= 2;
                    tabRect.Width += 2 + nIndent;
                    tabRect.X -= nIndent;
                    break;
                // Left and Right mirror Top and Bottom with width and height swapped; the indent
                // shifts the tab upward instead of leftward.
                case TabAlignment.Left:
                    tabRect.Width += 3;
                    tabRect.X -= 1;
                    tabRect.Height += 2 + nIndent;
                    tabRect.Y -= nIndent;
                    break;
                case TabAlignment.Right:
                    tabRect.Width += 3;
                    tabRect.X -= 2;
                    tabRect.Height += 2 + nIndent;
                    tabRect.Y -= nIndent;
                    break;
            }

            // A page-specific selected colour takes priority. Without one, the shared BackBrush is
            // used only when the control has no background image, so an image shows through an
            // unfilled tab.
            if (page.ShouldSerializeTabBackColorSelected())
            {
                Brush backgroundBrush = lHelper.CreateSolidColorBrush(page.TabBackColorSelected);
                graphics.FillRectangle(backgroundBrush, tabRect);
            }
            else
			if (tab.BackgroundImage == null)
            {
                graphics.FillRectangle(BackBrush, tabRect);
            }

            // FixedSingle draws flat black lines; every other style, Fixed3D included, draws
            // raised 3D edges.
            bool singleBorder = (tab.BorderStyle == BorderStyle.FixedSingle);

            // For each alignment only the three outer sides are drawn. The side facing the page is
            // left open so the selected tab merges into the page body.
            switch (tab.Alignment)
            {
                case TabAlignment.Top:
                    if (!singleBorder)
                    {
                        ControlPaint.DrawBorder3D(graphics, tabRect, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Top | Border3DSide.Right);
                    }
                    else
                    {
                        ControlPaint.DrawBorder(graphics, tabRect, 
                            Color.Black, 1, ButtonBorderStyle.Solid, // left
                            Color.Black, 1, ButtonBorderStyle.Solid, //top
                            Color.Black, 1, ButtonBorderStyle.Solid, // right
                            Color.Black, 1, ButtonBorderStyle.None);
                    }
                    break;
                case TabAlignment.Left:
                    if (!singleBorder)
                    {
                        ControlPaint.DrawBorder3D(graphics, tabRect, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Top | Border3DSide.Bottom);
                    }
                    else
                    {
                        ControlPaint.DrawBorder(graphics, tabRect,
                            Color.Black, 1, ButtonBorderStyle.Solid, // left
                            Color.Black, 1, ButtonBorderStyle.Solid, //top
                            Color.Black, 1, ButtonBorderStyle.None,
                            Color.Black, 1, ButtonBorderStyle.Solid);
                    }
                    break;
                case TabAlignment.Bottom:
                    if (!singleBorder)
                    {
                        ControlPaint.DrawBorder3D(graphics, tabRect, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Right | Border3DSide.Bottom);
                    }
                    else
                    {
                        ControlPaint.DrawBorder(graphics, tabRect,
                            Color.Black, 1, ButtonBorderStyle.Solid, // left
                            Color.Black, 1, ButtonBorderStyle.None, //top
                            Color.Black, 1, ButtonBorderStyle.Solid, // right
                            Color.Black, 1, ButtonBorderStyle.Solid);
                    }
                    break;
                case TabAlignment.Right:
                    if (!singleBorder)
                    {
                        ControlPaint.DrawBorder3D(graphics, tabRect, Border3DStyle.Raised, Border3DSide.Top | Border3DSide.Right | Border3DSide.Bottom);
                    }
                    else
                    {
                        ControlPaint.DrawBorder(graphics, tabRect,
                            Color.Black, 1, ButtonBorderStyle.None, // left
                            Color.Black, 1, ButtonBorderStyle.Solid, //top
                            Color.Black, 1, ButtonBorderStyle.Solid, // right
                            Color.Black, 1, ButtonBorderStyle.Solid);
                    }
                    break;
            }
        }

        /// <summary>
        /// Paints a tab that is not selected. Its outer edge is pulled in by one pixel, so it sits
        /// lower than the enlarged selected tab drawn by DrawTab.
        /// </summary>
        protected override void PaintTabPageAt(C1DockingTab tab, Graphics graphics, C1DockingTabPage page, 
            int tabIndex, int selectTab)
        {
            BrushFactory lHelper = GetLayoutHelper(tab);
            this.UpdateBrushes(tab);
			
            Rectangle tabRect = page.TabRect;

            switch (tab.Alignment)
            {
                // Top example: TabRect (10,5,60,20) becomes (10,6,60,19). The top edge moves down
                // while the edge toward the page stays put.
                case TabAlignment.Top:
                    tabRect.Height -= 1;
                    tabRect.Y += 1;
                    break;
                case TabAlignment.Left:
                    tabRect.Width -= 1;
                    tabRect.X += 1;
                    break;
                // For Bottom and Right, shrinking the size alone moves the outer edge inward, so
                // the position is not changed.
                case TabAlignment.Bottom:
                    tabRect.Height -= 1;
                    break;
                case TabAlignment.Right:
                    tabRect.Width -= 1;
                    break;
            }

            // Same fill priority as DrawTab, but using the page's normal tab colour instead of its
            // selected colour.
            if (page.ShouldSerializeTabBackColor())
            {
                Brush backgroundBrush = lHelper.CreateSolidColorBrush(page.TabBackColor);
                graphics.FillRectangle(backgroundBrush, tabRect);
            }
            else
			if (tab.BackgroundImage == null)
            {
                graphics.FillRectangle(BackBrush, tabRect);
            }

            bool singleBorder = (tab.BorderStyle == BorderStyle.FixedSingle);

            // Same three-sided outline rules as DrawTab, again leaving the page-facing side open.
            switch (tab.Alignment)
            {
                case TabAlignment.Top:
                    if (!singleBorder)
                    {
                        ControlPaint.DrawBorder3D(graphics, tabRect, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Top | Border3DSide.Right);
                    }
                    else
                    {
                        ControlPaint.DrawBorder(graphics, tabRect, 
                            Color.Black, 1, ButtonBorderStyle.Solid, // left
                            Color.Black, 1, ButtonBorderStyle.Solid, //top
                            Color.Black, 1, ButtonBorderStyle.Solid, // right
                            Color.Black, 1, ButtonBorderStyle.None);
                    }
                    break;
                case TabAlignment.Left:
                    if (!singleBorder)
                    {
                        ControlPaint.DrawBorder3D(graphics, tabRect, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Top | Border3DSide.Bottom);
                    }
                    else
                    {
                        ControlPaint.DrawBorder(graphics, tabRect,
                            Color.Black, 1, ButtonBorderStyle.Solid, // left
                            Color.Black, 1, ButtonBorderStyle.Solid, //top
                            Color.Black, 1, ButtonBorderStyle.None,
                            Color.Black, 1, ButtonBorderStyle.Solid);
                    }
                    break;
                case TabAlignment.Bottom:
                    if (!singleBorder)
                    {
                        ControlPaint.DrawBorder3D(graphics, tabRect, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Right | Border3DSide.Bottom);
                    }
                    else
                    {
                        ControlPaint.DrawBorder(graphics, tabRect,
                            Color.Black, 1, ButtonBorderStyle.Solid, // left
                            Color.Black, 1, ButtonBorderStyle.None, //top
                            Color.Black, 1, ButtonBorderStyle.Solid, // right
                            Color.Black, 1, ButtonBorderStyle.Solid);
                    }
                    break;
                case TabAlignment.Right:
                    if (!singleBorder)
                    {
                        ControlPaint.DrawBorder3D(graphics, tabRect, Border3DStyle.Raised, Border3DSide.Top | Border3DSide.Right | Border3DSide.Bottom);
                    }
                    else
                    {
                        ControlPaint.DrawBorder(graphics, tabRect,
                            Color.Black, 1, ButtonBorderStyle.None, // left
                            Color.Black, 1, ButtonBorderStyle.Solid, //top
                            Color.Black, 1, ButtonBorderStyle.Solid, // right
                            Color.Black, 1, ButtonBorderStyle.Solid);
                    }
                    break;
            }
        }

        /// <summary>
        /// Frames the whole tab area with a raised 3D edge or a 1-pixel black line.
        /// BorderStyle.None matches no case and draws nothing.
        /// </summary>
        public override void PaintTabArea(C1DockingTab tab, Graphics graphics, Rectangle rect)
        {
            switch (tab.BorderStyle)
            {
                case BorderStyle.Fixed3D: 
                    ControlPaint.DrawBorder3D(graphics, rect, Border3DStyle.Raised); 
                    break;
                case BorderStyle.FixedSingle:
                    ControlPaint.DrawBorder(graphics, rect, Color.Black, 1, ButtonBorderStyle.Solid,
                        Color.Black, 1, ButtonBorderStyle.Solid, 
                        Color.Black, 1, ButtonBorderStyle.Solid, 
                        Color.Black, 1, ButtonBorderStyle.Solid); 
                    break;
            }
        }

        /// <summary>
        /// Shifts a content rectangle by one pixel. The selected tab's content moves outward, away
        /// from the page, and other tabs' content moves toward it, following the raised and lowered
        /// tab shapes. With Top alignment and rect.Y of 10, the selected tab gives 9 and any other
        /// gives 11.
        /// </summary>
        private Rectangle GetRectByTabIndex(C1DockingTab tab, Rectangle rect, int tabIndex)
        {
            Rectangle compRect = rect;

            if (tabIndex == tab.SelectedIndex)
            {
                switch (tab.Alignment)
                {
                    case TabAlignment.Top:
                        compRect.Offset(0, -1);
                        break;
                    case TabAlignment.Left:
                        compRect.Offset(-1, 0);
                        break;
                    case TabAlignment.Right:
                        compRect.Offset(1, 0);
                        break;
                    case TabAlignment.Bottom:
                        compRect.Offset(0, 1);
                        break;
                }
            }
            else
            {
                switch (tab.Alignment)
                {
                    case TabAlignment.Top:
                        compRect.Offset(0, 1);
                        break;
                    case TabAlignment.Left:
                        compRect.Offset(1, 0);
                        break;
                    case TabAlignment.Right:
                        compRect.Offset(-1, 0);
                        break;
                    case TabAlignment.Bottom:
                        compRect.Offset(0, -1);
                        break;
                }
            }

            return compRect;
        }

        protected override void DrawTabText(C1DockingTab tab, Graphics graphics, C1DockingTabPage page, 
            Rectangle rect, int tabIndex, int selectTab)
        {
            // Text is drawn by the base class, only in the shifted rectangle.
            base.DrawTabText(tab, graphics, page, GetRectByTabIndex(tab, rect, tabIndex), tabIndex, selectTab);
        }

        protected override void DrawTabImage(C1DockingTab tab, Graphics graphics, C1DockingTabPage page,
            Rectangle rect, int tabIndex, int selectTab)
        {
            // Images get the same one-pixel shift as text, so icon and caption stay aligned.
            base.DrawTabImage(tab, graphics, page, GetRectByTabIndex(tab, rect, tabIndex), tabIndex, selectTab);
        }

        /// <summary>
        /// Draws the close glyph centred in the caption button rectangle, with a raised inner frame
        /// when the caption is active.
        /// </summary>
        public override void PaintTabStrip(C1DockingTab tab, Graphics graphics, 
            Rectangle captionRect, bool tabActive, bool enabled = true)
        {
            // Math.Max stops an image larger than the rectangle from starting left of or above it.
            // For example, a 10-pixel-wide rect at X=0 with a 16-pixel image gives an offset of
            // -3, which is clamped to 0.
            graphics.DrawImage(CloseImage, Math.Max(captionRect.X + (captionRect.Width - CloseImage.Width) / 2, captionRect.X),
                Math.Max(captionRect.Y + (captionRect.Height - CloseImage.Height) / 2, captionRect.Y));

            if (tabActive)
            {
                ControlPaint.DrawBorder3D(graphics, captionRect, Border3DStyle.RaisedInner);
            }
        }

        /// <summary>
        /// Hover feedback for the close button in CloseRectCaption.
        /// </summary>
        public override void DrawTabWithFocus(C1DockingTab tab, Graphics graphics,
            C1DockingTabPage page, bool tabActive, bool mouseIsOver, bool close)
        {
            // Active and hovered shows a sunken frame, hovered only shows a raised frame, and no
            // frame is drawn when the mouse is away. The image is drawn afterwards, with the close
            // flag as its highlight.
            if ((tabActive) && (mouseIsOver))
            {
                ControlPaint.DrawBorder3D(graphics, page.CloseRectCaption, Border3DStyle.SunkenOuter);
            }
            else
            if (mouseIsOver)
            {
                ControlPaint.DrawBorder3D(graphics, page.CloseRectCaption, Border3DStyle.RaisedInner);
            }

            DrawImageWithHighlight(graphics, CloseImage, page.CloseRectCaption, close);
        }

        /// <summary>
        /// Same centring and active frame as PaintTabStrip, using the list glyph instead of the
        /// close glyph.
        /// </summary>
        public override void PaintTabFrame(C1DockingTab tab, Graphics graphics, 
            Rectangle clientRect, bool tabActive)
        {
            graphics.DrawImage(ListImage, Math.Max(clientRect.X + (clientRect.Width - ListImage.Width) / 2, clientRect.X),
                Math.Max(clientRect.Y + (clientRect.Height - ListImage.Height) / 2, clientRect.Y));

            if (tabActive)
            {
                ControlPaint.DrawBorder3D(graphics, clientRect, Border3DStyle.RaisedInner);
            }
        }

        /// <summary>
        /// Hover feedback for the list button in ListRect, using the same three frame states as
        /// DrawTabWithFocus.
        /// </summary>
        public override void DrawTabBackground(C1DockingTab tab, Graphics graphics,
            C1DockingTabPage page, bool tabActive, bool mouseIsOver, bool close)
        {
            if ((tabActive) && (mouseIsOver))
            {
                ControlPaint.DrawBorder3D(graphics, page.ListRect, Border3DStyle.SunkenOuter);
            }
            else
            if (mouseIsOver)
            {
                ControlPaint.DrawBorder3D(graphics, page.ListRect, Border3DStyle.RaisedInner);
            }

            DrawImageWithHighlight(graphics, ListImage, page.ListRect, close);
        }

        /// <summary>
        /// Hover feedback for the pin button in PinRect, using the same sunken and raised rules
        /// keyed on captionActive.
        /// </summary>
        public override void DrawTabWithState(C1DockingTab tab, Graphics graphics,
            C1DockingTabPage page, bool captionActive, bool mouseIsOver, bool floated, bool floating)
        {
            if ((captionActive) && (mouseIsOver))
            {
                ControlPaint.DrawBorder3D(graphics, page.PinRect, Border3DStyle.SunkenOuter);
            }
            else
            if (mouseIsOver)
            {
                ControlPaint.DrawBorder3D(graphics, page.PinRect, Border3DStyle.RaisedInner);
            }

            // floated selects the pinned-on or pinned-off glyph, and floating is passed as the
            // highlight flag.
            if (floated)
            {
                DrawImageWithHighlight(graphics, PinOnImage, page.PinRect, floating);
            }
            else
            {
                DrawImageWithHighlight(graphics, PinOffImage, page.PinRect, floating);
            }
        }

        /// <summary>
        /// Draws two small arrow triangles, one centred in segmentRect and one in splitterRect.
        /// Each is filled when its focus flag is set and outlined otherwise. A raised frame is
        /// added around either rectangle when its active flag is set.
        /// </summary>
        public override void PaintTabContent(C1DockingTab tab, Graphics graphics, 
            Rectangle segmentRect, Rectangle splitterRect, bool active, bool focusActive)
        {
            GetLayoutHelper(tab);
            // Refreshes DarkBrush and DarkPen before the triangles are painted.
            this.UpdateBrushes(tab);

            Rectangle rcFirst, rcSecond;
            Point[] ptsFirst, ptsSecond;

            // When not horizontal the arrows are 9 wide by 5 tall and point down and up. For a
            // segmentRect of (0,0,20,15), rcFirst is (5,5,9,5), because (20-9)/2 = 5 and (15-5)/2
            // = 5.
            if (!tab.Horizontal)
            {
                rcFirst = new Rectangle(segmentRect.Left + (segmentRect.Width - 9) / 2, segmentRect.Top + (segmentRect.Height - 5) / 2,
                    9, 5);
                rcSecond = new Rectangle(splitterRect.Left + (splitterRect.Width - 9) / 2, splitterRect.Top + (splitterRect.Height - 5) / 2,
                    9, 5);


                ptsFirst = GetDownTriangle(rcFirst);
                ptsSecond = GetUpTriangle(rcSecond);

                // The first arrow follows CaptionFocus and the second follows TabListFocus.
                if (tab.CaptionFocus)
                {
                    graphics.FillPolygon(DarkBrush, GetDownTriangle(rcFirst));
                }
                else
                {
                    graphics.DrawPolygon(DarkPen, GetDownTriangle(rcFirst));
                }

                if (tab.TabListFocus)
                {
                    graphics.FillPolygon(DarkBrush, GetUpTriangle(rcSecond));
                }
                else
                {
                    graphics.DrawPolygon(DarkPen, GetUpTriangle(rcSecond));
                }
            }
            else
            {
                // When horizontal the boxes turn to 5 by 9, and the arrows point right and left.
                rcFirst = new Rectangle(segmentRect.Left + (segmentRect.Width - 5) / 2, segmentRect.Top + (segmentRect.Height - 9) / 2,
                    5, 9);
                rcSecond = new Rectangle(splitterRect.Left + (splitterRect.Width - 5) / 2, splitterRect.Top + (splitterRect.Height - 9) / 2,
                    5, 9);

                ptsFirst = GetRightTriangle(rcFirst);
                ptsSecond = GetLeftTriangle(rcSecond);

                if (tab.CaptionFocus)
                {
                    graphics.FillPolygon(DarkBrush, GetRightTriangle(rcFirst));
                }
                else
                {
                    graphics.DrawPolygon(DarkPen, GetRightTriangle(rcFirst));
                }

                if (tab.TabListFocus)
                {
                    graphics.FillPolygon(DarkBrush, GetLeftTriangle(rcSecond));
                }
                else
                {
                    graphics.DrawPolygon(DarkPen, GetLeftTriangle(rcSecond));
                }
            }

            // After the branches, each triangle is outlined again whatever its state, and filled
            // again when its focus flag is set, using the points saved above.
            graphics.DrawPolygon(DarkPen, ptsFirst);
            if (tab.CaptionFocus)
            {
                graphics.FillPolygon(DarkBrush, ptsFirst);
            }

            graphics.DrawPolygon(DarkPen, ptsSecond);
            if (tab.TabListFocus)
            {
                graphics.FillPolygon(DarkBrush, ptsSecond);
            }

            // active frames the first arrow's rectangle, and focusActive frames the second.
            if (active)
            {
                ControlPaint.DrawBorder3D(graphics, segmentRect, Border3DStyle.RaisedInner);
            }

            if (focusActive)
            {
                ControlPaint.DrawBorder3D(graphics, splitterRect, Border3DStyle.RaisedInner);
            }
        }
        #endregion
    }
}
