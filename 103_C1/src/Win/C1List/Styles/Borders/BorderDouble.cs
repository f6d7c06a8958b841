/*
 * Two solid lines of one color with a gap between them, which equals the thickness unless a
 * spacing is given.
 */
using System;
using System.Drawing;

namespace C1.Win.C1List.Styles.Borders
{
	/// <summary>
	/// Summary description for BorderDouble.
	/// </summary>
	[CLSCompliant(false)] 
	internal class BorderDouble : BorderMulti
	{
		public BorderDouble(Color color, int thickness)
		{
			BuildMultiBorder(color, 2, thickness, thickness);
		}

		public BorderDouble(Color color, int thickness, int spacing)
		{
			BuildMultiBorder(color, 2, thickness, spacing);
		}
	}
}
