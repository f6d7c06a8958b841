using Android.Content;
using C1.Android.Core;

namespace C1.Android.Calendar
{
	/// <summary>
	/// Represents a content presenter used internally in the <see cref="CalendarSlotsPanel{S}"/> to display a day, the header of days of week, months or years of the calendar.
	/// </summary>
	public class CalendarSlotPresenter : C1Border
	{
		public CalendarSlotPresenter(Context context) : base(context)
		{
		}

		/// <summary>
		/// Null marks a presenter that is hidden in the recycle queue and skipped by layout.
		/// </summary>
		internal C1Calendar.CalendarSlotInfo Slot { get; set; }
	}
}
