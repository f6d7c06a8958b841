/*
 * Internal int enumeration naming four sides plus a None value.
 */
#region Using directives

using System.Drawing.Design;
using System.Windows.Forms;

#endregion Using directives

namespace C1.Win.CalviNix
{
	#region --Internal--

	#region SideEnum

	internal enum SideEnum : int
	{
		Left,
		Top,
		Right,
		Bottom,
		/// <summary>
		/// Valued 4, after Left 0 through Bottom 3.
		/// </summary>
		None
	}

	#endregion SideEnum

	#endregion --Internal--
}
