/*
 * Displays years in a 4 by 3 grid of twelve bordered cells, using the slots the calendar supplies
 * for the decade view. The base Refresh creates or recycles the presenters, then CreateContent
 * fills them and PrepareContainer styles them.
 */
using Android.Content;
using Android.Views;

namespace C1.Android.Calendar
{
	/// <summary>
	/// Represents an area where the years of the decade can be displayed, the content of <see cref="CalendarViewMode.Decades"/> only.
	/// </summary>
	public class CalendarYearsPanel : CalendarSlotsPanel<C1Calendar.CalendarYearSlotInfo>
	{
		public CalendarYearsPanel(Context context) : base(context)
		{
			Initialize();
		}

		private void Initialize()
		{
			Columns = 4;
			Rows = 3;
		}

		protected override System.Collections.Generic.IEnumerable<C1Calendar.CalendarYearSlotInfo> GetSlots()
		{
			return Calendar.GetYearSlots();
		}

		protected override CalendarSlotPresenter CreateContainer()
		{
			return new CalendarSlotPresenter(Context);
		}

		protected override View CreateContent(C1Calendar.CalendarYearSlotInfo slot)
		{
			// The adjacent flag is the negation of IsInDecade, so GetYearSlot receives true for
			// any year whose slot lies outside the decade.
			return Calendar.GetYearSlot(slot.Year, !slot.IsInDecade);
		}

		protected override void PrepareContainer(CalendarSlotPresenter container, C1Calendar.CalendarYearSlotInfo slot)
		{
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
