/*
 * Fills each side of a border as a four-point trapezoid with the inherited brush, so adjoining
 * sides meet on a diagonal and form a bevel. Insets come from GetInsets and are clamped to the
 * rectangle's size before any side is drawn.
 */
namespace C1.Win.C1List.Styles.Borders {
	using System.Drawing;

	internal class BorderBevel : Border {

		/// <summary>
		/// Constructor.
		/// </summary>
		public BorderBevel(Color color, int thickness) : base(color, thickness) { }

		/// <summary>
		/// Constructor.
		/// </summary>
		public BorderBevel(Color color, int left, int right, int top, int bottom) : base(color, left, right, top, bottom) { }

		public override void Render(System.Drawing.Graphics g, System.Drawing.Rectangle r) { 
			int W = r.Width;
			int H = r.Height;
			// Nothing is drawn without a brush or when the rectangle has zero or negative width or
			// height.
			if(m_Brush == null || W <= 0 || H <= 0) return;

			System.Drawing.Printing.Margins m=GetInsets();
			// Clamping keeps a side's depth from reaching past the opposite edge of the rectangle.
			if(m.Left>W) m.Left=W;
			if(m.Right>W) m.Right=W;
			if(m.Top>H) m.Top=H;
			if(m.Bottom>H) m.Bottom=H;

			// One array is reused for all sides; each block overwrites all four points before
			// filling.
			Point[] p=new Point[4];
			int thickness=0;
			if(m.Left>0) {
				thickness=m.Left;
				p[0].X=r.Left;
				p[0].Y=r.Top;

				p[1].X=p[0].X + thickness;
				// With no top inset, the inner corner drops by the side's own thickness, giving a
				// 45-degree cut. For example, left 3 and top 0 at r.Top 10 puts p[1] at y 13.
				p[1].Y=p[0].Y + (m.Top>0 ? m.Top : thickness);
				
				p[2].X=p[1].X;
				p[2].Y=r.Bottom - (m.Bottom>0 ? m.Bottom : thickness);

				p[3].X=p[0].X;
				p[3].Y=r.Bottom;
				
				g.FillPolygon(m_Brush, p);
			}
			if(m.Top>0) {
				thickness=m.Top;
				p[0].X=r.Left;
				p[0].Y=r.Top;

				p[1].X=p[0].X + (m.Left>0 ? m.Left : thickness);
				p[1].Y=p[0].Y + thickness;
				
				p[2].X=r.Right - (m.Right > 0 ? m.Right : thickness);
				p[2].Y=p[1].Y;

				p[3].X=r.Right;
				p[3].Y=p[0].Y;

				g.FillPolygon(m_Brush, p);
			}
			// Mirrors the left side, stepping inward from r.Right.
			if(m.Right>0) { 
				thickness=m.Right;
				p[0].X=r.Right;
				p[0].Y=r.Top;

				p[1].X=p[0].X - thickness;
				p[1].Y=p[0].Y + (m.Top>0 ? m.Top : thickness);
				
				p[2].X=p[1].X;
				p[2].Y=r.Bottom - (m.Bottom > 0 ? m.Bottom : thickness);

				p[3].X=p[0].X;
				p[3].Y=r.Bottom;

				g.FillPolygon(m_Brush, p);
			}
			// Mirrors the top side, stepping upward from r.Bottom.
			if(m.Bottom>0) { 
				thickness=m.Bottom;
				p[0].X=r.Left;
				p[0].Y=r.Bottom;

				p[1].X=p[0].X + (m.Left>0 ? m.Left : thickness);
				p[1].Y=p[0].Y - thickness;
				
				p[2].X=r.Right - (m.Right > 0 ? m.Right : thickness);
				p[2].Y=p[1].Y;

				p[3].X=r.Right;
				p[3].Y=p[0].Y;

				g.FillPolygon(m_Brush, p);
			}
		}
	}
}
