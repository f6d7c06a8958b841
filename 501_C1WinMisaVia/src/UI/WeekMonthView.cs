// Written from its callers (501's MonthView, 115's WeekView, ScheduleView, WeekMonthGrid): the base of the views that
// show whole weeks in rows of day cells. 114's WeekMonthView.cs is an older view of the same name over a
// ScheduleViewBase that no part holds.
using System;
using System.Drawing;
using C1.MisaVia;

namespace C1.Win.MisaVia.UI
{
	// container for week and month grids: the view scrolls by week rows, its first date is the first day of the row
	// at the top
	internal abstract class WeekMonthView : BaseView
	{
		internal WeekMonthView(ScheduleView owner, DayCollection days) : base(owner, days)
		{
		}

		// set the first visible date; monthStart moves it to the first day of the date's month
		protected abstract void SetFirstDate(DateTime date, bool monthStart);

		// show the week row of the date at the top; with moveSelectionToDate the date is selected
		internal override void GoToDate(DateTime date, bool moveSelectionToDate)
		{
			date = date.Date;
			SetFirstDate(date, false);
			if (Grids.Count > 0)
			{
				WeekMonthGrid grid = (WeekMonthGrid)Grids[0];
				Owner.ScrollPosition = new Point(0, grid.GetValidPosition(FirstDate));
			}
			if (moveSelectionToDate)
			{
				foreach (WeekMonthGrid grid in Grids)
				{
					if (grid.ScheduleGroup.IsSelected)
					{
						grid.CheckDays(date, date.AddDays(1));
					}
				}
			}
			SetDirty();
		}

		// take the first date from the row at the top after scrolling
		internal override void UpdateFirstDate()
		{
			if (Grids.Count == 0)
				return;
			DateTime date = ((WeekMonthGrid)Grids[0]).UpdateFirstDate();
			if (date != DateTime.MinValue)
			{
				FirstDate = date;
			}
		}

		// select the days from the first date to the given day index in the selected group's grid
		protected void UpdateSelection(int lastDayIndex)
		{
			foreach (WeekMonthGrid grid in Grids)
			{
				if (grid.ScheduleGroup.IsSelected)
				{
					grid.CheckDays(FirstDate, FirstDate.AddDays(lastDayIndex + 1));
				}
			}
		}
	}
}
