namespace C1.Win.MisaVia.UI
{
	using System;

	using System.Windows.Forms;

	using C1.Framework;

	/// <summary>
	/// Day cell with a backward arrow and rounded left corners.
	/// </summary>
	internal class TrailingDayCell : DayCellPanel
	{
		internal TrailingDayCell(Style wstyle, string viewDate, TextDirection viewDateDirection, DateTime date) :
			base(wstyle, viewDate, false, viewDateDirection,date)
		{
			// The mirror of LeadingDayCell, rounding the left side instead.
			base.Style.Corners = base.Style.Disabled.Corners = new Corners(6, 0, 6, 0);
			// As in LeadingDayCell, the hot style exists only when the source style had one.
			if (base.Style.Hot != null)
			{
				base.Style.Hot.Corners = new Corners(6, 0, 6, 0);
			}
		}
	}
}
