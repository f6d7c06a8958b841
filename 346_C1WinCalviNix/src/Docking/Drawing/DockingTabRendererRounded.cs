/*
 * Draws docking tabs with rounded corners in the classic look. Each tab drawing call first readies
 * the shared brushes and pens from the owner, then passes the page's tab rectangle and a corner
 * size to PathFromRect. PathFromRect builds an outline that is open on one edge, chosen by the
 * owner's alignment; the caller fills it and strokes it with the dark pen. The selected tab's
 * rectangle is grown by one or two pixels before the path is built, while non-selected tabs get a
 * slightly larger corner size. DrawTabArea and DrawBorders paint the strip behind the tabs and the
 * control frame.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;


namespace C1.Win.CalviNix.Docking.Drawing
{
	internal class DockingTabRendererRounded : DockingTabRenderer
	{
		public override LookAndFeelEnum LookAndFeel
		{
			get { return LookAndFeelEnum.Classic; }
		}

		/// <summary>
		/// Returns -1 for every tab height, ignoring the argument.
		/// </summary>
		public override int GetTabSpace(int tabHeight)
		{
			return -1;
		}

		/// <summary>
		/// Non-selected tabs without their own TabBackColor are filled with this lightened form of
		/// the owner's back color.
		/// </summary>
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
				// For Bottom and Right the origin also moves back one pixel, so the extra pixel
				// goes toward the near side rather than the far one.
				case TabAlignment.Bottom:
					rf.Height += 1;
					rf.Y -= 1;
					break;
				case TabAlignment.Right:
					rf.Width += 1;
					rf.X -= 1;
					break;
			}

			// h is the rectangle's thickness across the tab strip: Height for Top and Bottom,
			// Width for Left and Right. PathFromRect derives the corner diameter from it.
			int h = (owner.Alignment == TabAlignment.Top || owner.Alignment == TabAlignment.Bottom) ? rf.Height : rf.Width;
			GraphicsPath gp = PathFromRect(owner, rf, h);
			// An explicitly set selected color wins. Otherwise the default brush is used only when
			// there is no background image; with an image and no custom color, the tab is left
			// unfilled so the image shows through. The outline is drawn in every case.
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
			// Two extra pixels enlarge the corners: a tab 18 pixels thick gets h = 20, so d =
			// round(20/3) = 7 instead of 6.
			h += 2; // round corners
			GraphicsPath gp = PathFromRect(owner, rf, h);
			// Unlike the selected tab, a non-selected tab is always filled, even when the owner
			// has a background image.
			if (page.ShouldSerializeTabBackColor())
			{
				Brush brush = vsd.CreateForeBrush(page.TabBackColor);
				g.FillPath(brush, gp);
			}
			else
			{
				Brush brush = vsd.CreateForeBrush(DefaultTabAreaBackColor(owner));
				g.FillPath(brush, gp);
			}
			g.DrawPath(PenDark, gp);
		}

		public override void DrawBorders(C1DockingTab owner, Graphics g, Rectangle frame)
		{
			CreateBrushesAndPens(owner);
			// FixedSingle and Fixed3D both draw the same one-pixel solid dark line on all four
			// sides; any other style draws nothing here.
			switch (owner.BorderStyle)
			{
				case BorderStyle.FixedSingle:
				case BorderStyle.Fixed3D:
					ControlPaint.DrawBorder(g, frame, Dark, 1, ButtonBorderStyle.Solid, Dark, 1, ButtonBorderStyle.Solid,
						Dark, 1, ButtonBorderStyle.Solid, Dark, 1, ButtonBorderStyle.Solid);
					break;
			}
		}

		/// <summary>
		/// Fills the strip unless a background image is set, and adds the optional area border.
		/// When the control has no border style, it draws a single dark frame line on the side
		/// named by the alignment.
		/// </summary>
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

			if (owner.BorderStyle != BorderStyle.None)
				return;

			switch (owner.Alignment)
			{
				case TabAlignment.Left:
					g.DrawLine(PenDark, frame.Left, frame.Top, frame.Left, frame.Bottom);
					break;
				case TabAlignment.Right:
					// Right and Bottom are exclusive edges, so subtracting 1 keeps the line inside
					// the frame.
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
		/// The corner points use Right - 1 and Bottom - 1 so the path stays on the rectangle's last
		/// pixel row and column. The corner diameter d is h/3 rounded, never below 6: h = 20 gives
		/// 7, h = 10 gives 3, which is raised to 6. Each case omits one edge. DrawPath leaves that
		/// edge open, while FillPath closes it implicitly.
		/// </summary>
		private GraphicsPath PathFromRect(C1DockingTab Owner, Rectangle rf, int h)
		{
			Point ltc = new Point(rf.Left, rf.Top);
			Point lbc = new Point(rf.Left, rf.Bottom - 1);
			Point rtc = new Point(rf.Right - 1, rf.Top);
			Point rbc = new Point(rf.Right - 1, rf.Bottom - 1);
			int d = (int)System.Math.Round((float)h / 3);
			if (d < 6)
				d = 6;
			GraphicsPath gp = new GraphicsPath();
			switch (Owner.Alignment)
			{
				// Runs up the left edge, rounds both top corners and comes down the right edge, so
				// the bottom edge stays open.
				case TabAlignment.Top: // left side
					gp.AddLine(lbc.X, lbc.Y, ltc.X, ltc.Y + d / 2);
					gp.AddArc(new Rectangle(ltc.X, ltc.Y, d, d), 180, 90);
					gp.AddLine(ltc.X + d / 2, ltc.Y, rtc.X - d / 2, rtc.Y);
					gp.AddArc(new Rectangle((rtc.X - d), rtc.Y, d, d), 270, 90);
					gp.AddLine(rtc.X, rtc.Y + d / 2, rbc.X, rbc.Y);
					break;
				// Runs from bottom-right along the bottom, rounds the bottom-left and top-left
				// corners, and ends at top-right, leaving the right edge open.
				case TabAlignment.Left: // bottom side
					gp.AddLine(rbc.X, rbc.Y, lbc.X + d / 2, lbc.Y);
					gp.AddArc(new Rectangle(lbc.X, lbc.Y - d, d, d), 90, 90);
					gp.AddLine(lbc.X, lbc.Y - d / 2, ltc.X, ltc.Y + d / 2);
					gp.AddArc(new Rectangle(ltc.X, ltc.Y, d, d), 180, 90);
					gp.AddLine(ltc.X + d / 2, ltc.Y, rtc.X, rtc.Y);
					break;
				// Runs down the right edge, rounds the bottom-right and bottom-left corners, and
				// ends at top-left, leaving the top edge open.
				case TabAlignment.Bottom: // Right side
					gp.AddLine(rtc.X, rtc.Y, rbc.X, rbc.Y - d / 2);
					gp.AddArc(new Rectangle(rbc.X - d, rbc.Y - d, d, d), 0, 90);
					gp.AddLine(rbc.X - d / 2, rbc.Y, lbc.X + d / 2, lbc.Y);
					gp.AddArc(new Rectangle(lbc.X, lbc.Y - d, d, d), 90, 90);
					gp.AddLine(lbc.X, lbc.Y - d / 2, ltc.X, ltc.Y);
					break;
				// Runs along the top, rounds the top-right and bottom-right corners, and ends at
				// bottom-left, leaving the left edge open.
				case TabAlignment.Right: // Top side
					gp.AddLine(ltc.X, ltc.Y, rtc.X - d / 2, rtc.Y);
					gp.AddArc(new Rectangle((rtc.X - d), rtc.Y, d, d), 270, 90);
					gp.AddLine(rtc.X, rtc.Y + d / 2, rbc.X, rbc.Y - d / 2);
					gp.AddArc(new Rectangle(rbc.X - d, rbc.Y - d, d, d), 0, 90);
					gp.AddLine(rbc.X - d / 2, rbc.Y, lbc.X, lbc.Y);
					break;
			}
			return gp;
		}
	}
}
