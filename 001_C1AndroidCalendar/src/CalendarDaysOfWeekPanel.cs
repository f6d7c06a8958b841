/*
 * Fills one row of seven cells with day-of-week headers for the month view. The base Refresh takes
 * the slots from GetSlots and creates or recycles a presenter for each. It then asks CreateContent
 * for the view and PrepareContainer for colors, so Calendar must be set before Refresh runs.
 */
using Android.Content;
using Android.Views;

namespace C1.Android.Calendar
{
	/// <summary>
	/// Represents an area where the headers of days of week can be displayed(Monday, Tuesday..), the content of <see cref="CalendarViewMode.Month"/> only.
	/// </summary>
	public class CalendarDaysOfWeekPanel : CalendarSlotsPanel<C1Calendar.CalendarDayOfWeekSlotInfo>
	{
		public CalendarDaysOfWeekPanel(Context context) : base(context)
		{
			Initialize();
		}

		private void Initialize()
		{
			// Seven columns by one row. With layout rounding, a width of 703 gives six cells of
			// 100 pixels and a last cell of 103.
			Columns = 7;
			Rows = 1;
		}

		protected override System.Collections.Generic.IEnumerable<C1Calendar.CalendarDayOfWeekSlotInfo> GetSlots()
		{
			return Calendar.GetDayOfWeekSlots();
		}

		protected override CalendarSlotPresenter CreateContainer()
		{
			return new CalendarSlotPresenter(Context);
		}

		protected override View CreateContent(C1Calendar.CalendarDayOfWeekSlotInfo slot)
		{
			// The weekend flag is derived here as Saturday or Sunday only.
			return Calendar.GetDayOfWeekSlot(slot.DayOfWeek, slot.DayOfWeek == System.DayOfWeek.Saturday || slot.DayOfWeek == System.DayOfWeek.Sunday);
		}

		protected override void PrepareContainer(CalendarSlotPresenter container, C1Calendar.CalendarDayOfWeekSlotInfo slot)
		{
			container.SetBackground(slot.Background.Value);
			var textView = container.Content as global::Android.Widget.TextView;
			if (textView != null)
			{
				if (slot.Foreground.HasValue)
				{
					textView.SetTextColor(slot.Foreground.Value);
				}
			}
		}
	}
}
