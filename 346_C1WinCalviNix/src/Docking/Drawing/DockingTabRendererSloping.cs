/*
 * Draws docking tabs in the classic look, with one sloped, Bezier-curved end and one rounded
 * corner per tab. Tab drawing calls ready the shared brushes and pens, then pass the page's tab
 * rectangle and a size to PathFromRect. PathFromRect clamps that size against the tab's length and
 * thickness, derives the slope and corner sizes from it, and builds an outline that is open on one
 * edge chosen by the alignment. Negative tab spacing and a leading margin accompany the slope.
 * DrawTabArea and DrawBorders paint the strip and frame as the rounded renderer does.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;


namespace C1.Win.CalviNix.Docking.Drawing
{
	internal class DockingTabRendererSloping : DockingTabRenderer
	{
		public override LookAndFeelEnum LookAndFeel
		{
			get { return LookAndFeelEnum.Classic; }
		}

		/// <summary>
		/// The result is negative and capped at 15: a tab height of 20 gives -10, and 40 gives -15.
		/// </summary>
		public override int GetTabSpace(int tabHeight)
		{
			return -Math.Min(15, tabHeight / 2);
		}

		/// <summary>
		/// Sets the horizontal margin to half the tab height, for example 10 for a height of 20;
		/// the vertical margin is zero.
		/// </summary>
		public override Point GetTabMargin(int tabHeight)
		{
			return new Point(tabHeight / 2, 0);
		}

		protected override Color DefaultTabAreaBackColor(C1DockingTab owner)
		{
			return ControlPaint.Light(owner.BackColor);
		}

		protected override void DrawSelectedTabArea(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool hot)
		{
			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(owner);
			CreateBrushesAndPens(owner);
			Rectangle rf = page.TabRect;
			switch (owner.Alignment)
			{
				case TabAlignment.Top:
					// top means left side for us. Rotated image is shifted by 1 px up;
					rf.Height += 2;
					break;
				case TabAlignment.Left:
					// left means bottom side for us. non rotated image is shifted by 1 px left;
					rf.Width += 2;
					break;
				// Bottom and Right also shift the origin back one pixel, so the growth is toward
				// the near side.
				case TabAlignment.Bottom:
					rf.Height += 1;
					rf.Y -= 1;
					break;
				case TabAlignment.Right:
					rf.Width += 1;
					rf.X -= 1;
					break;
			}

			int h = (owner.Alignment == TabAlignment.Top || owner.Alignment == TabAlignment.Bottom) ? rf.Height : rf.Width;
			GraphicsPath gp = PathFromRect(owner, rf, h);
			// An explicitly set selected color wins. Otherwise the default brush is used only
			// without a background image. The outline is always drawn.
			if (page.ShouldSerializeTabBackColorSelected())
			{
				Brush brush = vsd.CreateForeBrush(page.TabBackColorSelected);
				g.FillPath(brush, gp);
			}
			else if (owner.BackgroundImage == null)
			{
				g.FillPath(BrushBack, gp);
			}
			g.DrawPath(PenDark, gp);
		}

		protected override void DrawNonSelectedTabArea(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotPage)
		{
			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(owner);
			CreateBrushesAndPens(owner);
			Rectangle rf = page.TabRect;

			int h = (owner.Alignment == TabAlignment.Top || owner.Alignment == TabAlignment.Bottom) ? rf.Height : rf.Width;
			h += 2; // round coners 
			GraphicsPath gp = PathFromRect(owner, rf, h);
			// Always fills with the page's TabBackColor; there is no fallback to
			// DefaultTabAreaBackColor here, unlike the selected tab path.
			Brush brush = vsd.CreateForeBrush(page.TabBackColor);
			g.FillPath(brush, gp);
			g.DrawPath(PenDark, gp);
		}

		/// <summary>
		/// Only FixedSingle and Fixed3D draw a border, using the same one-pixel dark line on all
		/// four sides.
		/// </summary>
		public override void DrawBorders(C1DockingTab owner, Graphics g, Rectangle frame)
		{
			CreateBrushesAndPens(owner);
			switch (owner.BorderStyle)
			{
				case BorderStyle.FixedSingle:
				case BorderStyle.Fixed3D:
					ControlPaint.DrawBorder(g, frame, Dark, 1, ButtonBorderStyle.Solid, Dark, 1, ButtonBorderStyle.Solid,
						Dark, 1, ButtonBorderStyle.Solid, Dark, 1, ButtonBorderStyle.Solid);
					break;
			}
		}

		public override void DrawTabArea(C1DockingTab owner, Graphics g, Rectangle frame, Rectangle area)
		{
			CreateBrushesAndPens(owner);
			if (owner.BackgroundImage == null)
			{
				g.FillRectangle(BrushTabArea, area);
			}

			if (owner.TabAreaBorder)
			{
				DrawTabAreaBorder(owner, g, area);
			}

			// With a border style, DrawBorders supplies the frame. Without one, only the
			// alignment-side edge gets a line, offset by 1 on Right and Bottom because those edges
			// are exclusive.
			if (owner.BorderStyle != BorderStyle.None)
				return;

			switch (owner.Alignment)
			{
				case TabAlignment.Left:
					g.DrawLine(PenDark, frame.Left, frame.Top, frame.Left, frame.Bottom);
					break;
				case TabAlignment.Right:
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
		/// Unlike the rounded renderer, the corner points use Right and Bottom directly, without
		/// subtracting 1.
		/// </summary>
		private GraphicsPath PathFromRect(C1DockingTab Owner, Rectangle r, int h)
		{
			Point ltc = new Point(r.Left, r.Top);
			Point lbc = new Point(r.Left, r.Bottom);
			Point rtc = new Point(r.Right, r.Top);
			Point rbc = new Point(r.Right, r.Bottom);
			// w is the tab's length along the strip. h is capped first at w/3 and then at half the
			// tab's thickness, so the slope never takes more than a third of the tab's length or
			// half its thickness.
			int w = (Owner.Alignment == TabAlignment.Top || Owner.Alignment == TabAlignment.Bottom) ? r.Width : r.Height;
			if (h > (w / 3))
			{
				h = (int)(w / 3);
			}
			int mhb = ((Owner.Alignment == TabAlignment.Top || Owner.Alignment == TabAlignment.Bottom)
				? r.Height : r.Width) / 2;
			if (h > mhb)
				h = mhb;

			// hs sets the Bezier's reach and d the rounded corner's diameter, with floors of 4 and
			// 6. For a Top tab of 80x20 drawn as non-selected: h = 22, kept under 80/3 = 26, cut
			// to 10 by the thickness; hs = round(1.67) = 2, raised to 4; d = round(3.33) = 3,
			// raised to 6. The slope then spans h + hs = 14 pixels.
			int hs = (int)System.Math.Round((float)h / 6);
			if (hs < 4)
				hs = 4;

			int d = (int)System.Math.Round((float)h / 3);
			if (d < 6)
				d = 6;
			GraphicsPath gp = new GraphicsPath();
			switch (Owner.Alignment)
			{
				// The slope sits at the left and a rounded corner at top-right, and the bottom
				// edge stays open.
				case TabAlignment.Top: // left side
					gp.AddLine(lbc.X, lbc.Y, ltc.X + h - hs, ltc.Y + hs);
					gp.AddBezier(ltc.X + h - hs, ltc.Y + hs,
								 ltc.X + h - hs / 2, ltc.Y + hs / 2,
								 ltc.X + h, ltc.Y + hs / 4, 
								 ltc.X + h + hs, ltc.Y);
					gp.AddLine(ltc.X + h + hs, ltc.Y, rtc.X - d, rtc.Y);
					gp.AddArc(new Rectangle((rtc.X - d), rtc.Y, d, d), 270, 90);
					gp.AddLine(rtc.X, rtc.Y + d / 2, rbc.X, rbc.Y);
					break;
				// The line climbs from bottom-right to near the left edge h pixels up, curves onto
				// the left edge, then rounds the top-left corner and ends at top-right. The right
				// edge stays open.
				case TabAlignment.Left: // bottom side
					gp.AddLine(rbc.X, rbc.Y, lbc.X + hs, lbc.Y - h + hs);
					gp.AddBezier(lbc.X + hs, lbc.Y - h + hs,
								 lbc.X + hs / 2, lbc.Y - h + hs / 2,
								 lbc.X + hs / 4, lbc.Y - h, 
								 lbc.X, lbc.Y - h - hs);
					gp.AddLine(lbc.X, lbc.Y - h - hs, ltc.X, ltc.Y + d / 2);
					gp.AddArc(new Rectangle(ltc.X, ltc.Y, d, d), 180, 90);
					gp.AddLine(ltc.X + d / 2, ltc.Y, rtc.X, rtc.Y);
					break;
				// Runs down the right edge and rounds the bottom-right corner, then the slope
				// rises from h + hs along the bottom to top-left. The top edge stays open.
				case TabAlignment.Bottom: // Right side
					gp.AddLine(rtc.X, rtc.Y, rbc.X, rbc.Y - d / 2);
					gp.AddArc(new Rectangle(rbc.X - d, rbc.Y - d, d, d), 0, 90);
					gp.AddLine(rbc.X - d / 2, rbc.Y, lbc.X + h + hs, lbc.Y);
					gp.AddBezier(lbc.X + h + hs, lbc.Y,
								 lbc.X + h, lbc.Y - hs / 4,
								 lbc.X + h - hs / 2, lbc.Y - hs / 2,
								 lbc.X + h - hs, lbc.Y - hs);
					gp.AddLine(lbc.X + h - hs, lbc.Y - hs, ltc.X, ltc.Y);
					break;
				// The slope curves onto the right edge h pixels down, then runs to a rounded
				// bottom-right corner and ends at bottom-left. The left edge stays open.
				case TabAlignment.Right: // Top side
					gp.AddLine(ltc.X, ltc.Y, rtc.X - hs, rtc.Y + h - hs);
					gp.AddBezier(rtc.X - hs, rtc.Y + h - hs,
								 rtc.X - hs / 2, rtc.Y + h - hs / 2,
								 rtc.X - hs / 4, rtc.Y + h,
								 rtc.X, rtc.Y + h + hs);
					gp.AddLine(rtc.X, rtc.Y + h + hs, rbc.X, rbc.Y - d / 2);
					gp.AddArc(new Rectangle(rbc.X - d, rbc.Y - d, d, d), 0, 90);
					gp.AddLine(rbc.X - d / 2, rbc.Y, lbc.X, lbc.Y);
					break;
			}
			return gp;
		}
	}
}
