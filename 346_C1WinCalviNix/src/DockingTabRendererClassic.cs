/*
 * Paints a docking tab control in the Classic look by overriding the base renderer's tab-area,
 * border, caption-button and scroll-arrow drawing. Nearly every method branches on the owner's
 * BorderStyle and Alignment. The tab-area and scroll-arrow methods call GetStyleDescriptorAndCheck
 * and CreateBrushesAndPens first, because they then use BrushBack, BrushDark and PenDark. With a
 * Fixed3D border, the inset and indents get a 2-pixel minimum; other border styles fall back to
 * the base renderer. Tab text and images are still drawn by the base class, but into a rectangle
 * shifted one pixel, so they move with the tab backgrounds that this class grows or shrinks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	class DockingTabRendererClassic : DockingTabRenderer
	{
		public DockingTabRendererClassic()
		{
		}

        public override LookAndFeelEnum LookAndFeel
        {
            get
            {
                return LookAndFeelEnum.Classic;
            }
        }

        /// <summary>
        /// For Fixed3D, the rectangle shrinks by 2 pixels on every side, so (0,0,100,50) becomes
        /// (2,2,96,46). Any other border style returns whatever the base renderer computes.
        /// </summary>
        public override Rectangle InflateBorder(C1DockingTab Owner, Rectangle r)
		{
			Rectangle rect = r;
			if (Owner.BorderStyle == System.Windows.Forms.BorderStyle.Fixed3D)
				rect.Inflate(-2, -2);
			else
				return base.InflateBorder (Owner, r);

			return rect;
		}

        /// <summary>
        /// For Fixed3D, Owner.Indent is raised to at least 2, matching the 2-pixel inset used by
        /// InflateBorder. An Indent of 0 gives 2 and an Indent of 5 stays 5.
        /// </summary>
        public override int GetStartIndent(C1DockingTab Owner)
        {
            if (Owner.BorderStyle == System.Windows.Forms.BorderStyle.Fixed3D)
            {
                int indent = Owner.Indent;
                if (indent < 2)
                    indent = 2;
                return indent;
            }
            return base.GetStartIndent(Owner);
        }

		/// <summary>
		/// Applies the same at-least-2 rule as GetStartIndent, so the first and last tabs keep
		/// matching margins under Fixed3D.
		/// </summary>
		public override int GetEndIndent(C1DockingTab Owner)
		{
			if (Owner.BorderStyle == System.Windows.Forms.BorderStyle.Fixed3D)
			{
				int indent = Owner.Indent;
				if (indent < 2)
					indent = 2;
				return indent;
			}
			return base.GetEndIndent(Owner);
		}

		/// <summary>
		/// Grows the selected tab 3 pixels across the strip and 2 + more pixels along it, so it
		/// overlaps its neighbours and the page edge. For Top, FixedSingle and column 0, the
		/// TabRect (10,0,60,20) becomes (10,-1,62,23). In column 1 it becomes (8,-1,64,23).
		/// </summary>
		protected override void DrawSelectedTabArea(C1DockingTab Owner, Graphics g, C1DockingTabPage page, bool hot)
		{
            VisualStyleDescriptor styleDescr = GetStyleDescriptorAndCheck(Owner);
			CreateBrushesAndPens(Owner);

			Rectangle r = page.TabRect;
			// The extra growth along the strip is 2 under Fixed3D and 0 otherwise.
			int more = (Owner.BorderStyle == System.Windows.Forms.BorderStyle.Fixed3D) ? 2 : 0;
			int row, col;
			// A selected tab that is not in the first column always grows back 2 pixels toward the
			// previous tab, whatever the border style.
			Owner.GetTabRowCol(Owner.SelectedIndex, out row, out col);
			if (col > 0)
				more = 2;

            Brush b;
			switch (Owner.Alignment)
			{
				case TabAlignment.Top:
					r.Height += 3;
					r.Y -= 1;
					r.Width += (2 + more);
					r.X -= more;
					break;
				case TabAlignment.Bottom:	
					r.Height += 3;
					r.Y -= 2;
					r.Width += (2 + more);
					r.X -= more;
					break;
				case TabAlignment.Left:	
					r.Width += 3;
					r.X -= 1;
					r.Height += (2 + more);
					r.Y -= more;
					break;
				case TabAlignment.Right:	
					r.Width += 3;
					r.X -= 2;
					r.Height += (2 + more);
					r.Y -= more;
					break;
			}
			// The page's own selected back color is used only when
			// ShouldSerializeTabBackColorSelected says it is set. Otherwise BrushBack fills the
			// tab only when the owner has no background image, so an image shows through the tab.
			if (page.ShouldSerializeTabBackColorSelected ())
            {
                b = styleDescr.CreateForeBrush(page.TabBackColorSelected);
                g.FillRectangle(b, r);
            }
			else if (Owner.BackgroundImage == null)
				g.FillRectangle(BrushBack, r);

			// FixedSingle draws 1-pixel black edges, and every other style draws raised 3D edges.
			// In both cases the side facing the page is left open. DrawBorder takes the sides in
			// left, top, right, bottom order, so Top omits the bottom edge and Right omits the
			// left edge.
			bool isColored = Owner.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle;
			switch (Owner.Alignment)
			{
				case TabAlignment.Top:
					if (isColored)
						ControlPaint.DrawBorder(g, r, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1,ButtonBorderStyle.Solid, Color.Black, 1,ButtonBorderStyle.None);
					else
						ControlPaint.DrawBorder3D(g, r, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Top | Border3DSide.Right);
                    break;
				case TabAlignment.Left:
					if (isColored)
						ControlPaint.DrawBorder(g, r, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1,ButtonBorderStyle.None, Color.Black, 1,ButtonBorderStyle.Solid);
					else
						ControlPaint.DrawBorder3D(g, r, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Top | Border3DSide.Bottom);
                    break;
				case TabAlignment.Bottom:
					if (isColored)
						ControlPaint.DrawBorder(g, r, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.None, Color.Black, 1,ButtonBorderStyle.Solid, Color.Black, 1,ButtonBorderStyle.Solid);
					else
						ControlPaint.DrawBorder3D(g, r, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Right | Border3DSide.Bottom);
                    break;
				case TabAlignment.Right:
					if (isColored)
						ControlPaint.DrawBorder(g, r, Color.Black, 1, ButtonBorderStyle.None, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1,ButtonBorderStyle.Solid, Color.Black, 1,ButtonBorderStyle.Solid);
					else
						ControlPaint.DrawBorder3D(g, r, Border3DStyle.Raised, Border3DSide.Top | Border3DSide.Right | Border3DSide.Bottom);
                    break;
			}
		}

		/// <summary>
		/// A non-selected tab loses 1 pixel on its outer edge, the side away from the page, so it
		/// sits lower than the selected one. For Top, (10,0,60,20) becomes (10,1,60,19). For
		/// Bottom, only the height drops, which pulls the bottom edge in.
		/// </summary>
		protected override void DrawNonSelectedTabArea(C1DockingTab Owner, Graphics g, C1DockingTabPage page, int idx, int hotPage)
		{
            VisualStyleDescriptor styleDescr = GetStyleDescriptorAndCheck(Owner);
			CreateBrushesAndPens(Owner);

			Rectangle r = page.TabRect;
            Brush b;
			switch (Owner.Alignment)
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
			// Uses the same fill rule as the selected tab, but with TabBackColor.
			if (page.ShouldSerializeTabBackColor())
            {
                b = styleDescr.CreateForeBrush(page.TabBackColor);
                g.FillRectangle(b, r);
            }
			else if (Owner.BackgroundImage == null)
				g.FillRectangle(BrushBack, r);
			
			// Uses the same open-side rule as the selected tab, so unselected tabs also stay open
			// toward the page.
			bool isColored = Owner.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle;
			switch (Owner.Alignment)
			{
				case TabAlignment.Top:
					if (isColored)
						ControlPaint.DrawBorder(g, r, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1,ButtonBorderStyle.Solid, Color.Black, 1,ButtonBorderStyle.None);
					else
						ControlPaint.DrawBorder3D(g, r, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Top | Border3DSide.Right);
                    break;
				case TabAlignment.Left:
					if (isColored)
						ControlPaint.DrawBorder(g, r, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1,ButtonBorderStyle.None, Color.Black, 1,ButtonBorderStyle.Solid);
					else
						ControlPaint.DrawBorder3D(g, r, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Top | Border3DSide.Bottom);
                    break;
				case TabAlignment.Bottom:
					if (isColored)
						ControlPaint.DrawBorder(g, r, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.None, Color.Black, 1,ButtonBorderStyle.Solid, Color.Black, 1,ButtonBorderStyle.Solid);
					else
						ControlPaint.DrawBorder3D(g, r, Border3DStyle.Raised, Border3DSide.Left | Border3DSide.Right | Border3DSide.Bottom);
                    break;
				case TabAlignment.Right:
					if (isColored)
						ControlPaint.DrawBorder(g, r, Color.Black, 1, ButtonBorderStyle.None, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1,ButtonBorderStyle.Solid, Color.Black, 1,ButtonBorderStyle.Solid);
					else
						ControlPaint.DrawBorder3D(g, r, Border3DStyle.Raised, Border3DSide.Top | Border3DSide.Right | Border3DSide.Bottom);
                    break;
			}
		}

		/// <summary>
		/// Fixed3D gets a raised 3D frame, FixedSingle gets a 1-pixel black line on all four sides,
		/// and None draws nothing.
		/// </summary>
		public override void DrawBorders(C1DockingTab Owner, Graphics g, Rectangle frame)
		{
			switch (Owner.BorderStyle)
			{
				case System.Windows.Forms.BorderStyle.Fixed3D:
					ControlPaint.DrawBorder3D(g, frame, Border3DStyle.Raised);
					break;
				case System.Windows.Forms.BorderStyle.FixedSingle:
					ControlPaint.DrawBorder(g, frame, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1,ButtonBorderStyle.Solid, Color.Black, 1,ButtonBorderStyle.Solid);
					break;
				case System.Windows.Forms.BorderStyle.None:
                    break;
			}
		}

		/// <summary>
		/// Moves the content 1 pixel outward, away from the page, for the selected tab and 1 pixel
		/// inward for the others, following how the backgrounds were resized. For Top, a content
		/// box at y=5 moves to y=4 when selected and to y=6 otherwise. Any alignment outside the
		/// four cases leaves the rectangle unchanged.
		/// </summary>
		Rectangle _calcTabTextRect(C1DockingTab Owner, Rectangle r, int idx)
		{
			Rectangle rect = r;
            if (idx == Owner.SelectedIndex)
                switch (Owner.Alignment)
                {
                    default:
                        break;
                    case System.Windows.Forms.TabAlignment.Top:
                        rect.Offset(0, -1);
                        break;
                    case System.Windows.Forms.TabAlignment.Left:
                        rect.Offset(-1, 0);
                        break;
                    case System.Windows.Forms.TabAlignment.Right:
                        rect.Offset(1, 0);
                        break;
                    case System.Windows.Forms.TabAlignment.Bottom:
                        rect.Offset(0, 1);
                        break;
                }
            else
                switch (Owner.Alignment)
                {
                    default:
                        break;
                    case System.Windows.Forms.TabAlignment.Top:
                        rect.Offset(0, 1);
                        break;
                    case System.Windows.Forms.TabAlignment.Left:
                        rect.Offset(1, 0);
                        break;
                    case System.Windows.Forms.TabAlignment.Right:
                        rect.Offset(-1, 0);
                        break;
                    case System.Windows.Forms.TabAlignment.Bottom:
                        rect.Offset(0, -1);
                        break;
                }

            return rect;
		}

		/// <summary>
		/// The base renderer does the actual text drawing, into the shifted rectangle.
		/// </summary>
		protected override void DrawTabText(C1DockingTab Owner, Graphics g, C1DockingTabPage page, Rectangle r, int idx, int hotPage)
		{
			base.DrawTabText(Owner, g, page, _calcTabTextRect(Owner, r, idx), idx, hotPage);
		}

		/// <summary>
		/// Images use the same shift as the text, so image and label stay aligned within a tab.
		/// </summary>
		protected override void DrawTabImage(C1DockingTab Owner, Graphics g, C1DockingTabPage page, Rectangle r, int idx, int hotPage)
		{
			base.DrawTabImage(Owner, g, page, _calcTabTextRect(Owner, r, idx), idx, hotPage);
		}

		/// <summary>
		/// Centres the close image in closeRect, and Math.Max stops it from starting left of or
		/// above the rectangle when the image is larger. With a rectangle width of 10 and an image
		/// width of 16, (10-16)/2 is -3, so x clamps to closeRect.X. When hotClose is set, a raised
		/// inner border is drawn over the image.
		/// </summary>
		public override void DrawCloseButtonOnTabArea(C1DockingTab Owner, Graphics g, Rectangle closeRect, bool hotClose, bool pageSelected=true)
        {
			int x = Math.Max(closeRect.X + (closeRect.Width - s_imgClose.Width) / 2, closeRect.X);
			int y = Math.Max(closeRect.Y + (closeRect.Height - s_imgClose.Height) / 2, closeRect.Y);
			g.DrawImage(s_imgClose, x, y);

			if (hotClose)
				ControlPaint.DrawBorder3D(g, closeRect, Border3DStyle.RaisedInner);
		}

		/// <summary>
		/// Pressed while the pointer is over the button gives a sunken border, and hover alone
		/// gives a raised one. Pressed with the pointer elsewhere gives no border. The border is
		/// drawn before the image.
		/// </summary>
		public override void DrawCloseButtonOnCaption(C1DockingTab Owner, Graphics g, C1DockingTabPage page, bool closePressed, bool closeOver, bool active)
		{
			if (closePressed && (closeOver == true))
				ControlPaint.DrawBorder3D(g, page.CloseRectCaption, Border3DStyle.SunkenOuter);
			else if (closeOver)
				ControlPaint.DrawBorder3D(g, page.CloseRectCaption, Border3DStyle.RaisedInner);

			DrawCaptionImage (g, s_imgClose, page.CloseRectCaption, active);
		}

		/// <summary>
		/// Centres and clamps like the close button, with s_imgList. Here hotClose marks the list
		/// button as hot.
		/// </summary>
		public override void DrawListButtonOnTabArea(C1DockingTab Owner, Graphics g, Rectangle listRect, bool hotClose)
        {
			int x = Math.Max(listRect.X + (listRect.Width - s_imgList.Width) / 2, listRect.X);
			int y = Math.Max(listRect.Y + (listRect.Height - s_imgList.Height) / 2, listRect.Y);
			g.DrawImage(s_imgList, x, y);

			if (hotClose)
				ControlPaint.DrawBorder3D(g, listRect, Border3DStyle.RaisedInner);
		}

		/// <summary>
		/// Uses the same pressed/hover border rule as the caption close button, applied to
		/// page.ListRect.
		/// </summary>
		public override void DrawListButtonOnCaption(C1DockingTab Owner, Graphics g, C1DockingTabPage page, bool listPressed, bool listOver, bool active)
		{
			if (listPressed && (listOver == true))
				ControlPaint.DrawBorder3D(g, page.ListRect, Border3DStyle.SunkenOuter);
			else if (listOver)
				ControlPaint.DrawBorder3D(g, page.ListRect, Border3DStyle.RaisedInner);

			DrawCaptionImage (g, s_imgList, page.ListRect, active);
		}

		/// <summary>
		/// The border follows the same pressed/hover rule, and pinOn picks between the pinned and
		/// unpinned images.
		/// </summary>
		public override void DrawPinButton(C1DockingTab Owner, Graphics g, C1DockingTabPage page, bool pinPressed, bool pinOver, bool pinOn, bool active)
		{
			if (pinPressed && (pinOver == true))
				ControlPaint.DrawBorder3D(g, page.PinRect, Border3DStyle.SunkenOuter);
			else if (pinOver)
				ControlPaint.DrawBorder3D(g, page.PinRect, Border3DStyle.RaisedInner);

			if (pinOn)
				DrawCaptionImage (g, s_imgPinOn, page.PinRect, active);
			else
				DrawCaptionImage (g, s_imgPinOff, page.PinRect, active);
	
		}

		/// <summary>
		/// Centres each arrow in its button, in a 9x5 box when the owner is not horizontal and a
		/// 5x9 box when it is. For a vertical prevRect of (0,0,15,15), rc1 is (3,5,9,5).
		/// Owner.PrevActive and Owner.NextActive decide whether each arrow is filled or only
		/// outlined. A hot button gets a raised inner border.
		/// </summary>
		public override void DrawScrollButtons(C1DockingTab Owner, Graphics g, Rectangle prevRect, Rectangle nextRect, bool hotPrev, bool hotNext)
		{
			// The descriptor result is not used here. The call keeps the same setup order as the
			// tab-area methods before CreateBrushesAndPens and the use of BrushDark and PenDark.
			GetStyleDescriptorAndCheck(Owner);
			CreateBrushesAndPens (Owner);

			Rectangle rc1, rc2;
			Point[] lines1, lines2;
			if (!Owner.Horizontal)
			{
				rc1 = new Rectangle(prevRect.Left + (prevRect.Width - 9)/2, prevRect.Top + (prevRect.Height - 5) / 2, 9, 5);
				rc2 = new Rectangle(nextRect.Left + (nextRect.Width - 9)/2, nextRect.Top + (nextRect.Height - 5) / 2, 9, 5);
				lines1 = _linesPrevVert(rc1);
				lines2 = _linesNextVert(rc2);
				if (Owner.PrevActive())
					g.FillPolygon(BrushDark, _linesPrevVert(rc1));
				else
					g.DrawPolygon(PenDark, _linesPrevVert(rc1));
				if (Owner.NextActive())
					g.FillPolygon(BrushDark, _linesNextVert(rc2));
				else
					g.DrawPolygon(PenDark, _linesNextVert(rc2));
			}
			else
			{
				rc1 = new Rectangle(prevRect.Left + (prevRect.Width - 5)/2, prevRect.Top + (prevRect.Height - 9) / 2, 5, 9);
				rc2 = new Rectangle(nextRect.Left + (nextRect.Width - 5)/2, nextRect.Top + (nextRect.Height - 9) / 2, 5, 9);
				lines1 = _linesPrevHorz(rc1);
				lines2 = _linesNextHorz(rc2);
				if (Owner.PrevActive())
					g.FillPolygon(BrushDark, _linesPrevHorz(rc1));
				else
					g.DrawPolygon(PenDark, _linesPrevHorz(rc1));
				if (Owner.NextActive())
					g.FillPolygon(BrushDark, _linesNextHorz(rc2));
				else
					g.DrawPolygon(PenDark, _linesNextHorz(rc2));
			}
			// Both point arrays are outlined once more and filled once more when active. An active
			// arrow therefore ends up filled and outlined, and an inactive one is outlined only.
			g.DrawPolygon(PenDark, lines1);
			if (Owner.PrevActive())
				g.FillPolygon(BrushDark, lines1);
			g.DrawPolygon(PenDark, lines2);
			if (Owner.NextActive())
				g.FillPolygon(BrushDark, lines2);

			// The hot borders are drawn last, so they sit on top of the arrows.
			if (hotPrev)
				ControlPaint.DrawBorder3D(g, prevRect, Border3DStyle.RaisedInner);
			if (hotNext)
				ControlPaint.DrawBorder3D(g, nextRect, Border3DStyle.RaisedInner);
		}
	}
}
