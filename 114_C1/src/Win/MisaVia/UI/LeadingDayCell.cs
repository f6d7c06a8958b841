namespace C1.Win.MisaVia.UI
{
	using System;

	using System.Windows.Forms;

	using C1.Framework;

	/// <summary>
	/// Day cell with a forward arrow and rounded right corners.
	/// </summary>
	internal class LeadingDayCell : DayCellPanel
	{
		internal LeadingDayCell(Style wstyle, string viewDate, TextDirection viewDateDirection, DateTime date) :
			base(wstyle, viewDate, true, viewDateDirection,date)
		{
			// Corners are given in the order the Corners type takes; this cell rounds its right
			// side in both normal and disabled styles.
			base.Style.Corners = base.Style.Disabled.Corners = new Corners(0, 6, 0, 6);
			// A hot style exists only if the source style had one, so it is set separately.
			if (base.Style.Hot != null)
			{
				base.Style.Hot.Corners = new Corners(0, 6, 0, 6);
			}
		}
	}
}
