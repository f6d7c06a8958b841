/*
 * Builds a static lookup, filled once in the static constructor, from three DockingStyle values to
 * DiamondInfo records of sizes, padding and a color. VS2005 and VS2012 get identical entries, and
 * VS2010 gets larger sizes and white.
 */
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.CalviNix
{
	internal static class DiamondsHelper
	{
		/// <summary>
		/// Only the three styles added below have entries, so indexing with any other DockingStyle
		/// throws KeyNotFoundException.
		/// </summary>
		internal static Dictionary<DockingStyle, DiamondInfo> Dictionary;

		static DiamondsHelper()
		{
			Dictionary = new Dictionary<DockingStyle, DiamondInfo>();

			Dictionary.Add(DockingStyle.VS2005, new DiamondInfo
				{
					Horz1 = 31,
					Horz2 = 57,
					Vert1 = 31,
					Vert2 = 57, 
					Padding = 2, 
					Color = Color.FromArgb(228, 228, 228)
				});
			Dictionary.Add(DockingStyle.VS2012, new DiamondInfo
				{
					Horz1 = 31,
					Horz2 = 57,
					Vert1 = 31,
					Vert2 = 57, 
					Padding = 2, 
					Color = Color.FromArgb(228, 228, 228)
				});
			Dictionary.Add(DockingStyle.VS2010, new DiamondInfo
			{
				Horz1 = 38,
				Horz2 = 73,
				Vert1 = 38,
				Vert2 = 73,
				Padding = 2,
				Color = Color.FromArgb(255, 255, 255)
			});
		}
	}
}
