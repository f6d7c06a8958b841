/*
 * Raised border on the outside with an inset border inside it.
 */
using System;

namespace C1.Win.C1List.Styles.Borders
{
	[CLSCompliant(false)] 
	internal class BorderFillet : BorderCompound
	{
		public BorderFillet()
		{
			m_Outer = new BorderRaised();
			m_Inner = new BorderInset();
			m_borderType = BorderTypeEnum.Fillet;
		}
	}
}
