/*
 * One-pixel raised frame: a dark right and bottom edge, with a light left and top edge drawn just
 * inside it.
 */
using System;
using System.Drawing;

namespace C1.Win.C1List.Styles.Borders
{
	/// <summary>
	/// Summary description for BorderRaised.
	/// </summary>
	[CLSCompliant(false)]
	internal class BorderRaised : BorderCompound
	{
		public BorderRaised()
		{
			m_Outer = new Border(SystemColors.ControlDark, 0, 1, 0, 1);
			m_Inner = new Border(SystemColors.ControlLightLight, 1, 0, 1, 0);
			m_borderType = BorderTypeEnum.Raised;
		}
	}
}
