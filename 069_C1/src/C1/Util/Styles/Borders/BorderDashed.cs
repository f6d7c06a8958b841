/*
 * Pen-drawn border whose pen uses a dash pattern; the style is recorded as Dashed whatever pattern
 * is chosen.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Util.Styles.Borders
{
	public class BorderDashed : BorderPen
	{
		public BorderDashed(Color color, int thickness)
		{
			Pen p = new Pen(color, thickness);
			// The two-argument form defaults to a dotted pattern.
			p.DashStyle = DashStyle.Dot;
			this.SetPen(p);
			this.m_BorderStyle = BorderStyleEnum.Dashed;
		}
		public BorderDashed(Color color, int thickness, DashStyle style)
		{
			Pen p = new Pen(color, thickness);
			p.DashStyle = style;
			this.SetPen(p);
			this.m_BorderStyle = BorderStyleEnum.Dashed;
		}
	}
}
