/*
 * Paints docking tabs with a slanted, eased corner on one end and a rounded corner on the other.
 * Both tab-drawing methods pass the page's TabRect and its size across the strip to GetFramePath.
 * That method clamps the size and builds an open path from lines, one Bezier and one arc; the path
 * is filled and then outlined with PenDark. GetTabSpace and GetTabMargin derive a negative spacing
 * and a leading margin from the tab height. DrawTabArea and DrawBorders paint the strip and
 * control frame, each after calling CreateBrushesAndPens.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.CalviNix
{
    internal class DockingTabRendererSloping : DockingTabRenderer
    {
        public DockingTabRendererSloping()
            : base()
        {
        }

        public override LookAndFeelEnum LookAndFeel
        {
            get { return LookAndFeelEnum.OfficeXP; }
        }

        public override int GetTabSpace(int tabHeight)
        {
            // The negative spacing grows with tab height but is capped at 15: height 24 gives -12,
            // and height 40 gives -15.
            int round = Math.Min(15, tabHeight / 2);
            return -round;
        }

        public override Point GetTabMargin(int tabHeight)
        {
            // The margin is half the tab height along the strip and zero across it, for example
            // (12, 0) for height 24.
            return new Point(tabHeight / 2, 0);
        }

		protected override Color DefaultTabAreaBackColor(C1DockingTab Owner)
		{
			return ControlPaint.Light(Owner.BackColor);
		}

		protected override void DrawSelectedTabArea(C1DockingTab Owner, Graphics g, C1DockingTabPage page, bool hot)
		{
			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(Owner);
			CreateBrushesAndPens(Owner);

			Rectangle r = page.TabRect;

			// Grows the selected tab across the side GetFramePath leaves untraced: by two pixels
			// for Top and Left, and by one pixel for Bottom and Right, where Y or X moves back.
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

			// A page-specific selected color always fills; otherwise BrushBack fills only when
			// there is no BackgroundImage, and the outline is drawn either way.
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

            // Plus two matches the thickness a selected Top or Left tab gets from the same
            // TabRect, so both states clamp to the same slope.
            heightWidth += 2;

            GraphicsPath path = GetFramePath(Owner, r, heightWidth);

            // TabBackColor is used whether or not the page set it, so DefaultTabAreaBackColor is
            // not consulted here, and the fill covers any BackgroundImage.
            Brush br = (Brush)vsd.CreateForeBrush(page.TabBackColor);
            g.FillPath(br, path);

			g.DrawPath(PenDark, path);
        }


		public override void DrawBorders(C1DockingTab Owner, Graphics g, Rectangle frame)
		{
			CreateBrushesAndPens(Owner);

			// FixedSingle and Fixed3D both draw a flat one-pixel Dark border on all four sides.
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

			// Without a control border, a PenDark line on the tab side of the frame marks the
			// strip edge; the one-pixel reduction keeps it inside the exclusive Right and Bottom.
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
            // These corners use bound.Right and bound.Bottom unreduced, which lie one pixel beyond
            // the last column and row of bound.
            Point start = new Point(bound.Left, bound.Top);
            Point t1 = new Point(bound.Left, bound.Bottom);

            Point end = new Point(bound.Right, bound.Top);
            Point t2 = new Point(bound.Right, bound.Bottom);
                                   
            int tabSize = Owner.Alignment == TabAlignment.Top || Owner.Alignment == TabAlignment.Bottom 
                                                    ? bound.Width 
                                                    : bound.Height;

            // heightWidth becomes the run of the slanted edge, capped at a third of the tab's
            // length. Example: a selected Top tab of 90x22 arrives as 90x24 with heightWidth 24.
            // The cap here is 30, then the half-thickness cap below cuts it to 12.
            if (heightWidth > tabSize / 3)
                heightWidth = tabSize / 3;

			int tabHeight = (Owner.Alignment == TabAlignment.Top || Owner.Alignment == TabAlignment.Bottom 
                                                    ? bound.Height 
                                                    : bound.Width)
											 / 2;

            if (heightWidth > tabHeight)
                heightWidth = tabHeight;
            
            // round shapes the eased Bezier at the slope and round2 the arc at the other corner.
            // With heightWidth 12, round is 2 raised to 4, and round2 is 4 raised to 6.
            int round = (int)Math.Round(heightWidth / 6.0); //To high round (>Height) breakes painting.

            if (round < 4)
                round = 4;

            int round2 = (int)Math.Round(heightWidth / 3.0); //To high round (>Height) breakes painting.

            if (round2 < 6)
                round2 = 6;

			GraphicsPath gp = new GraphicsPath();
			// The slope sits top-left for Top, bottom-left for Left and Bottom, and top-right for
			// Right, with the arc on the opposite end. The side at the open edge is not traced.
			switch (Owner.Alignment)
			{
				case TabAlignment.Top:
					// Continuing the 90x24 example, the diagonal climbs from (0,24) to (8,4). The
					// Bezier eases through (10,2) and (12,1) into the top edge at (16,0), which
					// runs to (84,0) before a 6-pixel arc turns down at x=90.
					gp.AddLine(t1.X, t1.Y, start.X + heightWidth - round, start.Y + round);
					gp.AddBezier(start.X + heightWidth - round, start.Y + round, start.X + heightWidth - round / 2, start.Y + round / 2, start.X + heightWidth, start.Y + round / 4, start.X + heightWidth + round, start.Y);
					gp.AddLine(start.X + heightWidth + round, start.Y, end.X - round2, end.Y);
					gp.AddArc(new Rectangle(end.X - round2, end.Y, round2, round2), 270, 90);
					gp.AddLine(end.X, end.Y + round2 / 2, t2.X, t2.Y);
					break;
				case TabAlignment.Left:
					gp.AddLine(t2.X, t2.Y, t1.X + round, t1.Y - heightWidth + round);
					gp.AddBezier(t1.X + round, t1.Y - heightWidth + round, t1.X + round / 2, t1.Y - heightWidth + round / 2, t1.X + round / 4, t1.Y - heightWidth, t1.X, t1.Y - heightWidth - round);
					gp.AddLine(t1.X, t1.Y - heightWidth - round, start.X, start.Y + round2 / 2);
					gp.AddArc(new Rectangle(start.X, start.Y, round2, round2), 180, 90);
					gp.AddLine(start.X + round2 / 2, start.Y, end.X, end.Y);
					break;
				case TabAlignment.Bottom:
					gp.AddLine(end.X, end.Y, t2.X, t2.Y - round2 / 2);
					gp.AddArc(new Rectangle(t2.X - round2, t2.Y - round2, round2, round2), 0, 90);
					gp.AddLine(t2.X - round2 / 2, t2.Y, t1.X + heightWidth + round, t1.Y);
					gp.AddBezier(t1.X + heightWidth + round, t1.Y, t1.X + heightWidth, t1.Y- round / 4, t1.X + heightWidth - round / 2, t1.Y - round / 2, t1.X + heightWidth - round, t1.Y - round);
					gp.AddLine(t1.X + heightWidth - round, t1.Y - round, start.X, start.Y);
					break;
				case TabAlignment.Right:
					gp.AddLine(start.X, start.Y, end.X - round, end.Y + heightWidth - round);
					gp.AddBezier(end.X - round, end.Y + heightWidth - round, end.X - round / 2, end.Y + heightWidth - round / 2, end.X - round / 4, end.Y + heightWidth, end.X, end.Y + heightWidth + round);
					gp.AddLine(end.X, end.Y + heightWidth + round, t2.X, t2.Y - round2 / 2);
					gp.AddArc(new Rectangle(t2.X - round2, t2.Y - round2, round2, round2), 0, 90);
					gp.AddLine(t2.X - round2 / 2, t2.Y, t1.X, t1.Y);
					break;
			}
            
            return gp;
        }
    }
}
