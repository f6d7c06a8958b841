/*
 * Paints docking tabs in a flat style. The strip color is a lightened shade of the owner's back
 * color. The selected tab is filled and outlined with light and black lines on three sides, and
 * each other tab gets a short dark separator. Both tab methods first call CreateBrushesAndPens so
 * that PenLight and PenDark are ready.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix.Docking.Drawing
{
	// this class handles vs2003 look
	class DockingTabRendererVS2003 : DockingTabRenderer
	{
		public override LookAndFeelEnum LookAndFeel { get { return LookAndFeelEnum.OfficeXP; } }

		protected override Color DefaultTabAreaBackColor(C1DockingTab owner)
		{
			return ControlPaint.Light(owner.BackColor);
		}

		protected override void DrawSelectedTabArea(
			C1DockingTab owner,
			Graphics g,
			C1DockingTabPage page,
			bool hot)
		{
			CreateBrushesAndPens(owner);

			VisualStyleDescriptor d = GetStyleDescriptorAndCheck(owner);
			Rectangle r = page.TabRect;
			switch (owner.Alignment)
			{
				// Grows the rectangle by one pixel toward the page body, so the selected tab
				// covers the line between strip and page.
				case TabAlignment.Top: r.Height += 1; break;
				case TabAlignment.Left: r.Width += 1; break;
				case TabAlignment.Bottom: r.Height += 1; r.Y -= 1; break;
				case TabAlignment.Right: r.Width += 1; r.X -= 1; break;
			}

			// A selected color set on the page comes first. Otherwise the owner's back color is
			// used, unless the owner has a background image, in which case nothing is filled and
			// the image shows through.
			if (page.ShouldSerializeTabBackColorSelected())
			{
				g.FillRectangle(
					d.CreateForeBrush(page.TabBackColorSelected),
					r);
			}
			else if (owner.BackgroundImage == null)
			{
				using (SolidBrush brushInterior = new SolidBrush(owner.BackColor))
				{
					g.FillRectangle(brushInterior, r);
				}

			}
			// Corners, with right and bottom taken inclusively: p1 top-left, p2 bottom-left, p3
			// top-right, p4 bottom-right.
			Point p1 = new Point(r.Left, r.Top);
			Point p2 = new Point(r.Left, r.Bottom - 1);
			Point p3 = new Point(r.Right - 1, r.Top);
			Point p4 = new Point(r.Right - 1, r.Bottom - 1);

			Pen pnLight = PenLight;
			if (owner.BorderStyle == BorderStyle.FixedSingle)
			{
				pnLight = Pens.Black;
			}

			// The side facing the page gets no line. Left and top sides use the light pen; right
			// and bottom sides are black. A FixedSingle border turns the light pen black too.
			switch (owner.Alignment)
			{
				case TabAlignment.Top:
					g.DrawLine(pnLight, p2, p1);//left
					g.DrawLine(pnLight, p1, p3);//top
					g.DrawLine(Pens.Black, p3, p4);
					break;
				case TabAlignment.Left:
					g.DrawLine(pnLight, p2, p1);
					g.DrawLine(pnLight, p1, p3);
					g.DrawLine(Pens.Black, p2, p4);
					break;
				case TabAlignment.Bottom:
					g.DrawLine(pnLight, p1, p2);
					g.DrawLine(Pens.Black, p2, p4);
					g.DrawLine(Pens.Black, p3, p4);
					break;
				case TabAlignment.Right:
					g.DrawLine(pnLight, p1, p3);
					g.DrawLine(Pens.Black, p2, p4);
					g.DrawLine(Pens.Black, p3, p4);
					break;
			}
		}

		protected override void DrawNonSelectedTabArea(
			C1DockingTab owner,
			Graphics g,
			C1DockingTabPage page,
			int idx,
			int hotPage)
		{
			bool rtl = owner.UseRightToLeft;
			CreateBrushesAndPens(owner);
			
			VisualStyleDescriptor d = GetStyleDescriptorAndCheck(owner);

			Rectangle r = page.TabRect;

			if (page.ShouldSerializeTabBackColor())
			{				
				Brush b = d.CreateForeBrush(page.TabBackColor);

				g.FillRectangle(b, r);
			}

			// The separator is skipped only for the tab just before the selected index, unless the
			// selected tab sits in a different row.
			if (idx != owner.SelectedIndex - 1 ||
				(owner.SelectedTab != null && page.Row != owner.SelectedTab.Row))
			{
				switch (owner.Alignment)
				{
					case TabAlignment.Top:
					case TabAlignment.Bottom:
						// Horizontal strips get a vertical line inset 2 pixels from top and bottom
						// on the trailing edge, or on the left edge when right-to-left. Vertical
						// strips get a horizontal line along the bottom.
						if (!rtl)
							g.DrawLine(PenDark, r.Right - 1, r.Top + 2, r.Right - 1, r.Bottom - 2);
						else
							g.DrawLine(PenDark, r.Left, r.Top + 2, r.Left, r.Bottom - 2);
						break;
					case TabAlignment.Left:
					case TabAlignment.Right:
						g.DrawLine(PenDark,
							r.Left + 2, r.Bottom - 1,
							r.Right - 2, r.Bottom - 1);
						break;
				}
			}
		}
	}
}
