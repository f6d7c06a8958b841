/*
 * Inset border outside a raised one, which makes a carved groove two pixels wide on each side.
 */
using System;

namespace C1.Win.C1List.Styles.Borders
{
	/// <summary>
	/// Summary description for BorderGroove.
	/// </summary>
	[CLSCompliant(false)] 
	internal class BorderGroove : BorderCompound
	{
		public BorderGroove()
		{
			m_Outer = new BorderInset();
			m_Inner = new BorderRaised();
			m_borderType = BorderTypeEnum.Groove;
		}
	}
}
