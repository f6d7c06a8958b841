/*
 * Reserves space around content without drawing anything: the brush stays null, so Render returns
 * early while the insets still shrink InnerRect.
 */
using System;

namespace C1.Win.C1List.Styles.Borders
{
	/// <summary>
	/// Summary description for BorderEmpty.
	/// </summary>
	[CLSCompliant(false)] 
	internal class BorderEmpty : Border
	{
		public BorderEmpty(int thickness)
		{
			m_Insets = new System.Drawing.Printing.Margins(thickness, thickness, thickness, thickness);
			m_borderType = BorderTypeEnum.Flat;
		}

		public BorderEmpty(int left, int right, int top, int bottom)
		{
			m_Insets = new System.Drawing.Printing.Margins(left, right, top, bottom);
		}
	
	}
}
