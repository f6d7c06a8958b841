/*
 * Paints docking tabs as outlines with rounded outer corners. DrawSelectedTabArea and
 * DrawNonSelectedTabArea take the page's TabRect and its size across the strip and pass both to
 * GetFramePath. That method returns an open path whose corner size scales with the thickness; the
 * path is filled, then outlined with PenDark. DrawTabArea and DrawBorders paint the strip behind
 * the tabs and the control frame. Every drawing method here calls CreateBrushesAndPens first,
 * before it reads BrushBack, BrushTabArea, PenDark or Dark.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.CalviNix
{
    internal class DockingTabRendererRounded : DockingTabRenderer
    {
        public DockingTabRendererRounded()
            : base()
        {
        }

        public override LookAndFeelEnum LookAndFeel
        {
            get { return LookAndFeelEnum.OfficeXP; }
        }

        public override int GetTabSpace(int tabHeight)
        {
            return -1;
        }

		/// <summary>
		/// Unstyled tab fill is a lightened shade of the owner's BackColor; DrawNonSelectedTabArea
		/// uses it when the page has no TabBackColor of its own.
		/// </summary>
		protected override Color DefaultTabAreaBackColor(C1DockingTab Owner)
		{
			return ControlPaint.Light(Owner.BackColor);
		}

		protected override void DrawSelectedTabArea(C1DockingTab Owner, Graphics g, C1DockingTabPage page, bool hot)
		{
			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(Owner);
			CreateBrushesAndPens(Owner);

			Rectangle r = page.TabRect;

			// Grows the selected tab across the edge GetFramePath leaves untraced: bottom for Top,
			// right for Left, top for Bottom, left for Right. The growth is two pixels for Top and
			// Left, and one pixel for Bottom and Right, where Y or X moves back.
			switch (Owner.Alignment)
			{
				case TabAlignment.Top:
					r.Height += 2;
					break;
				case TabAlignment.Left:
					r.Width += 2;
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

            int heightWidth = Owner.Alignment == TabAlignment.Top || Owner.Alignment == TabAlignment.Bottom
                                ? r.Height
                                : r.Width;

			GraphicsPath path = GetFramePath(Owner, r, heightWidth);

			// A page-specific selected color always fills; otherwise BrushBack fills only without
			// a BackgroundImage, so the image shows through while the outline is still drawn.
			if (page.ShouldSerializeTabBackColorSelected())
			{
				Brush br = (Brush)vsd.CreateForeBrush(page.TabBackColorSelected);
				g.FillPath(br, path);
			}
			else if (Owner.BackgroundImage == null)
			{
				g.FillPath(BrushBack, path);
            }

			g.DrawPath(PenDark, path);
		}

		
        protected override void DrawNonSelectedTabArea(C1DockingTab Owner, Graphics g, C1DockingTabPage page, int idx, int hotPage)
        {
			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(Owner);
			CreateBrushesAndPens(Owner);
            Rectangle r = page.TabRect;
                     
            int heightWidth = Owner.Alignment == TabAlignment.Top || Owner.Alignment == TabAlignment.Bottom
                                ? r.Height
                                : r.Width;

            // Adding two gives a Top or Left tab the same corner size that DrawSelectedTabArea
            // computes for an equal TabRect after growing it by two.
            heightWidth += 2;

            GraphicsPath path = GetFramePath(Owner, r, heightWidth);

            // Unlike the selected tab, this one is filled even over a BackgroundImage.
            if (page.ShouldSerializeTabBackColor())
            {
                Brush br = (Brush)vsd.CreateForeBrush(page.TabBackColor);
                g.FillPath(br, path);
            }
            else
            {
                Brush br = (Brush)vsd.CreateForeBrush(DefaultTabAreaBackColor(Owner));
                g.FillPath(br, path);
            }
              
			g.DrawPath(PenDark, path);
        }


        public override void DrawBorders(C1DockingTab Owner, Graphics g, Rectangle frame)
		{
			CreateBrushesAndPens(Owner);

			// FixedSingle and Fixed3D give the same flat one-pixel Dark border on all four sides.
			switch (Owner.BorderStyle)
			{
				case BorderStyle.None:
					//Nothing!
					break;
				case BorderStyle.FixedSingle:
				case BorderStyle.Fixed3D:
					ControlPaint.DrawBorder(g, frame, Dark, 1, ButtonBorderStyle.Solid,
						Dark, 1, ButtonBorderStyle.Solid,
						Dark, 1, ButtonBorderStyle.Solid,
						Dark, 1, ButtonBorderStyle.Solid);
					break;
			}
		}

		public override void DrawTabArea(C1DockingTab Owner, Graphics g, Rectangle frame, Rectangle area)
		{
			CreateBrushesAndPens(Owner);

			if (Owner.BackgroundImage == null)
			{
				g.FillRectangle(
					BrushTabArea
					, area);
			}

			if (Owner.TabAreaBorder)
			{
				DrawTabAreaBorder(Owner, g, area);
			}

			// Without a control border, one PenDark line along the tab-side edge of the frame
			// still separates the strip; Right and Bottom drop by one because Rectangle.Right and
			// Bottom lie one pixel past the last column and row.
			if (Owner.BorderStyle == BorderStyle.None)
				switch (Owner.Alignment)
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
        /// Returns a GraphicsPath suitable for tabs no matter their orientation.
        /// </summary>
        private GraphicsPath GetFramePath(C1DockingTab Owner, Rectangle bound, int heightWidth)
        {
            // The right and bottom points are pulled in by one because Rectangle.Right and Bottom
            // are exclusive, so the outline stays inside bound.
            Point start = new Point(bound.Left, bound.Top);
            Point t1 = new Point(bound.Left, bound.Bottom - 1);

            Point end = new Point(bound.Right - 1, bound.Top);
            Point t2 = new Point(bound.Right - 1, bound.Bottom - 1);

            // Corner diameter is a third of heightWidth, at least 6: 24 gives 8, while 12 gives 4,
            // which is raised to 6.
            int round = (int)Math.Round(heightWidth / 3.0); //To high round (>Height) breakes painting.

            if (round < 6)
                round = 6;

            GraphicsPath gp = new GraphicsPath();
			// Each case traces three sides, ending each straight edge round/2 short of a far
			// corner and turning it with a quarter arc. The open-edge side is never traced, so
			// DrawPath draws no line there while FillPath still closes the figure.
			switch (Owner.Alignment)
			{
				case TabAlignment.Top:
					// Example: a selected Top tab with TabRect 60x22 at (0,0) becomes 60x24, and
					// round is 8. The path rises from (0,23) to (0,4), arcs to (4,0), runs to
					// (55,0), arcs, then descends from (59,4) to (59,23).
					gp.AddLine(t1.X, t1.Y, start.X, start.Y + round / 2);
					gp.AddArc(new Rectangle(start.X, start.Y, round, round), 180, 90);
					gp.AddLine(start.X + round / 2, start.Y, end.X - round / 2, end.Y);
					gp.AddArc(new Rectangle(end.X - round, end.Y, round, round), 270, 90);
					gp.AddLine(end.X, end.Y + round / 2, t2.X, t2.Y);
					break;
				case TabAlignment.Left:
					gp.AddLine(t2.X, t2.Y, t1.X + round / 2, t1.Y);
					gp.AddArc(new Rectangle(t1.X, t1.Y - round, round, round), 90, 90);
					gp.AddLine(t1.X, t1.Y - round / 2, start.X, start.Y + round / 2);
					gp.AddArc(new Rectangle(start.X, start.Y, round, round), 180, 90);
					gp.AddLine(start.X + round / 2, start.Y, end.X, end.Y);
					break;
				case TabAlignment.Bottom:
					gp.AddLine(end.X, end.Y, t2.X, t2.Y - round / 2);
					gp.AddArc(new Rectangle(t2.X - round, t2.Y - round, round, round), 0, 90);
					gp.AddLine(t2.X - round / 2, t2.Y, t1.X + round / 2, t1.Y);
					gp.AddArc(new Rectangle(t1.X, t1.Y - round, round, round), 90, 90);
					gp.AddLine(t1.X, t1.Y - round / 2, start.X, start.Y);
					break;
				case TabAlignment.Right:
					gp.AddLine(start.X, start.Y, end.X - round / 2, end.Y);
					gp.AddArc(new Rectangle(end.X - round, end.Y, round, round), 270, 90);
					gp.AddLine(end.X, end.Y + round / 2, t2.X, t2.Y - round / 2);
					gp.AddArc(new Rectangle(t2.X - round, t2.Y - round, round, round), 0, 90);
					gp.AddLine(t2.X - round / 2, t2.Y, t1.X, t1.Y);
					break;
			}
        
            return gp;
        }
    }
}
