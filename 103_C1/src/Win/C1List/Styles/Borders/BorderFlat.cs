/*
 * Solid single-color border with per-side thickness, where an empty color falls back to the system
 * ControlDark color.
 */
using System;
using System.Drawing;

namespace C1.Win.C1List.Styles.Borders
{
	/// <summary>
	/// Summary description for BorderFlat.
	/// </summary>
	[CLSCompliant(false)] 
	internal class BorderFlat : Border
	{
		public BorderFlat(System.Drawing.Color color, int left, int right, int top, int bottom)
			: base(color, left, right, top, bottom)
		{
			m_borderType = BorderTypeEnum.Flat;

			if(color == Color.Empty)
			{
				m_Brush  = new SolidBrush(System.Drawing.SystemColors.ControlDark);
			}
		}
	
	}
}
