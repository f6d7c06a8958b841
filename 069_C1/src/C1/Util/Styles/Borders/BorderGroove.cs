/*
 * Compound border of an inset bevel outside a raised bevel, the opposite nesting to BorderFillet;
 * both constructors set the Groove style.
 */
using System.Drawing;

namespace C1.Util.Styles.Borders
{
	public class BorderGroove : BorderMulti
	{
		public BorderGroove()
		{
			this.m_Outer = new BorderInsetBevel();
			this.m_Inner = new BorderRaisedBevel();
			this.m_BorderStyle = BorderStyleEnum.Groove;
		}
		public BorderGroove(Color color, int thickness)
		{
			this.m_Outer = new BorderInsetBevel(color, thickness);
			this.m_Inner = new BorderRaisedBevel(color, thickness);
			this.m_BorderStyle = BorderStyleEnum.Groove;
		}
	}
}
