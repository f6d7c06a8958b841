/*
 * Outlines the rectangle with a Pen instead of filled strips, uses the pen width as every inset,
 * and always reports itself as not opaque.
 */
using System;
using System.Drawing;

namespace C1.Win.C1List.Styles.Borders
{
	/// <summary>
	/// Summary description for BorderPen.
	/// </summary>
	[CLSCompliant(false)]
	internal class BorderPen : Border
	{
		protected Pen m_Pen;
		protected BorderPen()
		{
		}

		public BorderPen(Pen pen)
		{
			SetPen(pen);
		}

		protected void SetPen(Pen pen)
		{
			m_Pen = pen;
			int i = (int) m_Pen.Width;
			m_Insets = new System.Drawing.Printing.Margins(i, i, i, i);
		}

		public override bool IsOpaque()
		{
			return false;
		}

		public override void Render(Graphics g, Rectangle r)
		{
			// Move the stroke centre inward by half the width; for example, width 3 insets by 1
			// and trims one more pixel from width and height to keep the stroke inside r.
			bool odd = (m_Insets.Left % 2 != 0);
			int i = m_Insets.Left/2;
		
			r.Inflate(-i, -i);
			
			if(odd)
			{
				r.Height -= 1;
				r.Width -= 1;
			}
			
			if(r.Width <= 0 || r.Height <= 0)
				return;

			g.DrawRectangle(m_Pen, r);
		}
	}
}
