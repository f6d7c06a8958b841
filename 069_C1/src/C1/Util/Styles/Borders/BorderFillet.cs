/*
 * Compound border of a raised bevel outside an inset bevel, the reverse nesting of BorderGroove;
 * the colored form also stores the color in m_Color.
 */
using System.Drawing;

namespace C1.Util.Styles.Borders
{
	public class BorderFillet : BorderMulti
	{
		public BorderFillet()
		{
			this.m_Outer = new BorderRaisedBevel();
			this.m_Inner = new BorderInsetBevel();
			this.m_BorderStyle = BorderStyleEnum.Fillet;
		}
		public BorderFillet(Color color, int thickness)
		{
			this.m_Color = color;
			this.m_Outer = new BorderRaisedBevel(color, thickness);
			this.m_Inner = new BorderInsetBevel(color, thickness);
			this.m_BorderStyle = BorderStyleEnum.Fillet;
		}
	}
}
