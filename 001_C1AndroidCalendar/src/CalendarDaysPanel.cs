/*
 * Lays out the month's days in a 7 by 6 grid of 42 bordered cells. Slots come from the calendar
 * and content from GetDaySlot. Colors and borders are applied in PrepareContainer after the
 * content is set.
 */
using Android.Content;
using Android.Views;

namespace C1.Android.Calendar
{
	/// <summary>
	/// Represents an area where the days of the month can be displayed, the content of <see cref="CalendarViewMode.Month"/> only.
	/// </summary>
	public class CalendarDaysPanel : CalendarSlotsPanel<C1Calendar.CalendarDaySlotInfo>
	{
		public CalendarDaysPanel(Context context) : base(context)
		{
			Initialize();
		}

		private void Initialize()
		{
			Columns = 7;
			// With rounding, a height of 605 gives five rows of 100 pixels and a last row of 105.
			Rows = 6;
		}

		protected override System.Collections.Generic.IEnumerable<C1Calendar.CalendarDaySlotInfo> GetSlots()
		{
			return Calendar.GetDaysSlots(false);
		}

		protected override CalendarSlotPresenter CreateContainer()
		{
			return new CalendarSlotPresenter(Context);
		}

		protected override View CreateContent(C1Calendar.CalendarDaySlotInfo slot)
		{
			return Calendar.GetDaySlot(slot.Date, slot.IsAdjacent);
		}

		protected override void PrepareContainer(CalendarSlotPresenter container, C1Calendar.CalendarDaySlotInfo slot)
		{
			container.SetBackground(slot.Background.Value);
			// Border color and width are read from the calendar on each refresh, so recycled
			// presenters that keep their content still pick up changed settings.
			container.BorderColor = Calendar.DayBorderColor;
			container.BorderThickness = Core.ThicknessEx.Create(Calendar.DayBorderWidth);
			var textView = container.Content as global::Android.Widget.TextView;
			if(textView != null)
			{
				if (slot.Foreground.HasValue)
				{
					textView.SetTextColor(slot.Foreground.Value);
				}
			}
		}
	}
}
