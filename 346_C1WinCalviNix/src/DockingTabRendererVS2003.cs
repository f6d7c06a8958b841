/*
 * Paints tabs as plain rectangles with one-pixel edges instead of paths. The selected tab is grown
 * by one pixel and filled. It is edged with a light pen on its top and left sides and black on its
 * bottom and right sides, with one side left open. Other tabs get only an optional fill and a
 * short PenDark separator line.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.CalviNix
{
    internal class DockingTabRendererVS2003 : DockingTabRenderer
    {
        public DockingTabRendererVS2003()
            : base()
        {
        }

        public override LookAndFeelEnum LookAndFeel
        {
            get { return LookAndFeelEnum.OfficeXP; }
        }

		protected override Color DefaultTabAreaBackColor(C1DockingTab Owner)
		{
			return ControlPaint.Light(Owner.BackColor);
		}

        protected override void DrawSelectedTabArea(C1DockingTab Owner, Graphics g, C1DockingTabPage page, bool hot)
        {
			CreateBrushesAndPens(Owner);
			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(Owner);

			Rectangle r = page.TabRect;

			// Grows the selected rectangle by one pixel across the side the edge drawing below
			// leaves open.
			switch (Owner.Alignment)
			{
				case TabAlignment.Top:
                    r.Height += 1; 
					break;
				case TabAlignment.Left:
					r.Width += 1; 
					break;
				case TabAlignment.Bottom:
                    r.Height += 1; 
                    r.Y -= 1;
					break;
				case TabAlignment.Right:
					r.Width += 1; 
                    r.X -= 1;
					break;
			}
			
			if (page.ShouldSerializeTabBackColorSelected())
			{
				g.FillRectangle((Brush)vsd.CreateForeBrush(page.TabBackColorSelected), r);
			}
			else if (Owner.BackgroundImage == null)
			{
				g.FillRectangle(BrushBack, r);
			}
			
			Point topLeft = new Point(r.Left, r.Top);
			Point bottomLeft = new Point(r.Left, r.Bottom - 1);
			Point topRight = new Point(r.Right - 1, r.Top);
			Point bottomRight = new Point(r.Right - 1, r.Bottom - 1);
			Pen tempPenL = PenLight;
			// A FixedSingle border swaps the light edges for black, so every drawn edge of the
			// selected tab is black.
			if (Owner.BorderStyle == BorderStyle.FixedSingle)
				tempPenL = Pens.Black;

			switch (Owner.Alignment)
			{
				case TabAlignment.Top:
					g.DrawLine(tempPenL, bottomLeft, topLeft);
					g.DrawLine(tempPenL, topLeft, topRight);
					g.DrawLine(Pens.Black, topRight, bottomRight);
					break;
				case TabAlignment.Left:
					g.DrawLine(tempPenL, bottomLeft, topLeft);
					g.DrawLine(tempPenL, topLeft, topRight);
					g.DrawLine(Pens.Black, bottomLeft , bottomRight);
					break;
				case TabAlignment.Bottom:
					g.DrawLine(tempPenL, topLeft, bottomLeft);
					g.DrawLine(Pens.Black, bottomLeft , bottomRight);
					g.DrawLine(Pens.Black, topRight, bottomRight);
					break;
				case TabAlignment.Right:
					g.DrawLine(tempPenL, topLeft, topRight);
					g.DrawLine(Pens.Black, bottomLeft , bottomRight);
					g.DrawLine(Pens.Black, topRight, bottomRight);
					break;
			}
        }

		

        protected override void DrawNonSelectedTabArea(C1DockingTab Owner, Graphics g, C1DockingTabPage page, int idx, int hotPage)
        {
			CreateBrushesAndPens(Owner);
			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(Owner);
			Rectangle r = page.TabRect;
			
			// Without a page-specific color no fill is painted, so the strip background shows
			// through.
			if (page.ShouldSerializeTabBackColor())
			{
				Brush br = (Brush)vsd.CreateForeBrush(page.TabBackColor);
				g.FillRectangle(br, r);
			}

			// && binds tighter than ||. So the separator is skipped only for the tab at
			// SelectedIndex - 1 when nothing is selected or it shares the selected tab's row. For
			// example, with SelectedIndex 3, tab 2 on the same row gets none.
			if (idx != Owner.SelectedIndex - 1 || Owner.SelectedTab != null && page.Row != Owner.SelectedTab.Row)
            switch (Owner.Alignment)
			{
				case TabAlignment.Top:
				case TabAlignment.Bottom:
					g.DrawLine(PenDark, 
						r.Right - 1, r.Top + 2, 
						r.Right - 1, r.Bottom - 2);
					break;
				case TabAlignment.Left:
				case TabAlignment.Right:
					g.DrawLine(PenDark, 
						r.Left + 2, r.Bottom - 1,
						r.Right - 2, r.Bottom - 1);
					break;
			}
        }
    }    }
