/*
 * Draws each side of a border as a filled four-point trapezoid instead of a rectangle, so that
 * neighbouring sides meet on a diagonal at the corners and give a bevelled look. Insets are first
 * clipped to the rectangle as in Border.Render. One polygon is then filled for each side with a
 * non-zero inset, all with the same brush, and zero sides are skipped.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;

namespace C1.Win.C1List.Styles.Borders
{
	/// <summary>
	/// Summary description for BorderBevel.
	/// </summary>
	[CLSCompliant(false)] 
	internal class BorderBevel : Border
	{
		public BorderBevel(Color color, int thickness) : base(color, thickness)
		{
		}

		public BorderBevel(Color color, int left, int right, int top, int bottom) : base(color, left, right, top, bottom)
		{
		}
		public override void Render(Graphics g, Rectangle r)
		{
			int w = r.Width;
			int h = r.Height;
			if(m_Brush == null || w <= 0 || h <= 0)
				return;
	
			Margins m = GetInsets();

			if(m.Left > w)
				m.Left = w;
			if(m.Right > w)
				m.Right = w;
			if(m.Top > h)
				m.Top = h;
			if(m.Bottom > h)
				m.Bottom = h;

			Point[] verts = new Point[4];

			// Left
			int lineWidth = 0;
			
			if(m.Left > 0)
			{
				lineWidth = m.Left;
				verts[0].X = r.Left; verts[0].Y = r.Top;
				// The inner corner steps in by the adjacent side's inset, or by this side's own
				// width when that side is zero; for example, left 2 and top 0 put the inner upper
				// point at (Left+2, Top+2), a 45-degree cut.
				verts[1].X = verts[0].X + lineWidth; verts[1].Y = verts[0].Y + (m.Top > 0 ? m.Top : lineWidth);
				verts[2].X = verts[1].X; verts[2].Y = r.Bottom - (m.Bottom > 0 ? m.Bottom : lineWidth);
				verts[3].X = verts[0].X; verts[3].Y = r.Bottom;
				g.FillPolygon(m_Brush, verts);
			}
			// Top
			if(m.Top > 0)
			{
				lineWidth = m.Top;
				verts[0].X = r.Left; verts[0].Y = r.Top;
				verts[1].X = verts[0].X + (m.Left > 0 ? m.Left : lineWidth); verts[1].Y = verts[0].Y + lineWidth;
				verts[2].X = r.Right - (m.Right > 0 ? m.Right : lineWidth); verts[2].Y = verts[1].Y;
				verts[3].X = r.Right; verts[3].Y = verts[0].Y;
				g.FillPolygon(m_Brush, verts);
			}
			// Right
			if(m.Right > 0)
			{
				lineWidth = m.Right;
				// The right side starts at r.Right and steps leftward by its width, mirroring the
				// left side.
				verts[0].X = r.Right; verts[0].Y = r.Top;
				verts[1].X = verts[0].X - lineWidth; verts[1].Y = verts[0].Y + (m.Top > 0 ? m.Top : lineWidth);
				verts[2].X = verts[1].X; verts[2].Y = r.Bottom - (m.Bottom > 0 ? m.Bottom : lineWidth);
				verts[3].X = verts[0].X; verts[3].Y = r.Bottom;
				g.FillPolygon(m_Brush, verts);
			}
			// Bottom
			if(m.Bottom > 0)
			{
				lineWidth = m.Bottom;
				verts[0].X = r.Left; verts[0].Y = r.Bottom;
				verts[1].X = verts[0].X + (m.Left > 0 ? m.Left : lineWidth); verts[1].Y = verts[0].Y - lineWidth;
				verts[2].X = r.Right - (m.Right > 0 ? m.Right : lineWidth); verts[2].Y = verts[1].Y;
				verts[3].X = r.Right; verts[3].Y = verts[0].Y;
				g.FillPolygon(m_Brush, verts);
			}
		}
	}
}
