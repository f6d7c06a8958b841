/*
 * Displays the twelve months of a year in a 3 by 4 grid, with one bordered presenter per month
 * slot. The base panel reuses a presenter whose slot equals a new one. It calls PrepareContainer
 * on every refresh to reapply colors.
 */
using Android.Content;
using Android.Views;

namespace C1.Android.Calendar
{
	/// <summary>
	/// Represents an area where the months of the year can be displayed, the content of <see cref="CalendarViewMode.Year"/> only.
	/// </summary>
	public class CalendarMonthsPanel : CalendarSlotsPanel<C1Calendar.CalendarMonthSlotInfo>
	{
		public CalendarMonthsPanel(Context context) : base(context)
		{
			Initialize();
		}

		private void Initialize()
		{
			Rows = 3;
			Columns = 4;
		}

		protected override System.Collections.Generic.IEnumerable<C1Calendar.CalendarMonthSlotInfo> GetSlots()
		{
			return Calendar.GetMonthsSlots();
		}

		protected override CalendarSlotPresenter CreateContainer()
		{
			return new CalendarSlotPresenter(Context);
		}

		protected override View CreateContent(C1Calendar.CalendarMonthSlotInfo slot)
		{
			return Calendar.GetMonthSlot(slot.Year, slot.Month);
		}

		protected override void PrepareContainer(CalendarSlotPresenter container, C1Calendar.CalendarMonthSlotInfo slot)
		{
			// Months reuse the calendar's day border color and width. Reading Background.Value
			// requires every month slot to carry a background.
			container.SetBackground(slot.Background.Value);
			container.BorderColor = Calendar.DayBorderColor;
			container.BorderThickness = Core.ThicknessEx.Create(Calendar.DayBorderWidth);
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
