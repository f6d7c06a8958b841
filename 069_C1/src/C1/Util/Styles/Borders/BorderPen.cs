/*
 * Border drawn by stroking a single Pen, with its insets kept equal to the pen width on all four
 * sides. SetPen and the Thickness setter both refresh the insets, so width changes go through
 * them.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

namespace C1.Util.Styles.Borders
{
	public class BorderPen : Border
	{
		protected internal Pen m_Pen;

		protected BorderPen()
		{
		}

		public BorderPen(Pen pen)
		{
			SetPen(pen);
		}

		public void Dispose()
		{
			base.Dispose();
			if (m_Pen != null)
			{
				m_Pen.Dispose(); m_Pen = null;
			}
		}

		protected void SetPen(Pen pen)
		{
			if (m_Pen != null)
				m_Pen.Dispose();
			m_Pen = pen;
			// The width is truncated to int, so a 2.7 pen gives insets of 2.
			int t = (int)m_Pen.Width;
			this.m_Insets = new Margins(t, t, t, t);
		}

		public override bool IsOpaque()
		{
			return false;
		}


		public override int Thickness
		{
			get
			{
				return (int)this.m_Pen.Width;
			}
			set
			{
				// Zero or negative thickness is raised to 1.
				if (value <= 0) value = 1;
				int t = value;
				m_Pen.Width = t;
				this.m_Insets = new Margins(t, t, t, t);
			}
		}

		public override Color Color
		{
			get { return m_Pen.Color; }
			set { m_Pen.Color = value; }
		}

		public override void Render(Graphics g, Rectangle r)
		{
			if (this.IsRounded)
			{
				GraphicsPath path = CreateRoundedPath(r);
				path.CloseFigure();
				// set inset alignment since now pen center line is
				// identical with the edge of the border
				m_Pen.Alignment = PenAlignment.Inset;
				using (Smoother sm = new Smoother(g))
				{
					g.DrawPath(m_Pen, path);
				}
				// restore to center alignment for other users
				m_Pen.Alignment = PenAlignment.Center;
				path.Dispose();
				return;
			}
			// The rectangle is pulled in by intDiv of the width by two so the centered stroke
			// lands inside r. Odd widths trim one more pixel of width and height, and a rectangle
			// left empty is not drawn.
			bool odd = (this.m_Insets.Left % 2) != 0;
			int t = intDiv(this.m_Insets.Left, 2);
			r.Inflate(-t, -t);
			if (odd)
			{
				--r.Height;
				--r.Width;
			}
			if (r.Width <= 0 || r.Height <= 0)
				return;
			g.DrawRectangle(m_Pen, r);
		}
	}
}
