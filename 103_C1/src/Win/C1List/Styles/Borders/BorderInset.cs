/*
 * One-pixel sunken frame: a light right and bottom edge drawn on the full rectangle, then a dark
 * left and top edge just inside.
 */
using System;
using System.Drawing;

namespace C1.Win.C1List.Styles.Borders
{
	/// <summary>
	/// Summary description for BorderInset.
	/// </summary>
	[CLSCompliant(false)] 
	internal class BorderInset : BorderCompound
	{
		public BorderInset()
		{
			m_Outer = new Border(SystemColors.ControlLightLight, 0, 1, 0, 1);
			m_Inner = new Border(SystemColors.ControlDark, 1, 0, 1, 0);
			m_borderType = BorderTypeEnum.Inset;
		}

	}
}
