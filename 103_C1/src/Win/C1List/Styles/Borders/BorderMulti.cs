/*
 * Builds stacked solid lines of one color with empty gaps between them, from the outside in, by
 * chaining BorderEmpty and Border parts through AddInner.
 */
using System;
using System.Drawing;

namespace C1.Win.C1List.Styles.Borders
{
	/// <summary>
	/// Summary description for BorderMulti.
	/// </summary>
	[CLSCompliant(false)] 
	internal class BorderMulti : BorderCompound
	{
		protected BorderMulti()
		{
		}

		public BorderMulti(Color color, int levels, int thickness)
		{
			BuildMultiBorder(color, levels, thickness, thickness);
		}

		public BorderMulti(Color color, int levels, int thickness, int spacing)
		{
			BuildMultiBorder(color, levels, thickness, spacing);
		}

		public BorderMulti(Color color, int[] thickness)
		{
			if(thickness.Length < 3)
				throw new ArgumentException("BorderMulti needs an array with at least three values.");

			m_Outer = new Border(color, thickness[0]); 
			
			for(int i = 1; i < thickness.Length - 1; i+=2)
			{
				AddInner(new BorderEmpty(thickness[i]));
				AddInner(new Border(color, thickness[i + 1]));
			}
		}


		protected void BuildMultiBorder(Color color, int levels, int thickness, int spacing)
		{
			if(levels < 2)
				throw new ArgumentException("BorderMulti needs at least two levels");

			m_Outer = new Border(color, thickness);

			// levels counts lines, so levels 3 adds two gap and line pairs after the outer line.
			for(; levels > 1; levels --)
			{ 
				AddInner(new BorderEmpty(spacing));
				AddInner(new Border(color, thickness));
			} 
		}
	}
}
