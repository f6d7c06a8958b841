/*
 * Two-line border: BuildMultiBorder makes two lines of the given thickness separated by an empty
 * gap, which equals the thickness unless a spacing is given.
 */
using System;
using System.Drawing;

namespace C1.Util.Styles.Borders
{
	public class BorderDouble : BorderMulti
	{
		public BorderDouble(Color color, int thickness)
		{
			this.BuildMultiBorder(color, 2, thickness, thickness);
			this.m_BorderStyle = BorderStyleEnum.Double;
		}
		public BorderDouble(Color color, int thickness, int spacing)
		{
			this.BuildMultiBorder(color, 2, thickness, spacing);
			this.m_BorderStyle = BorderStyleEnum.Double;
		}
	}
}
