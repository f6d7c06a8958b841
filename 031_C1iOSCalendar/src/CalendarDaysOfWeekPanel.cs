using System;
using System.Collections.Generic;
using UIKit;

namespace C1.iOS.Calendar
{
	/// <summary>
	/// Represents a panel that display days of week.
	/// </summary>
	public class CalendarDaysOfWeekPanel : CalendarSlotsPanel<C1Calendar.CalendarDayOfWeekSlotInfo>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarDaysOfWeekPanel"/> class.
		/// </summary>
		public CalendarDaysOfWeekPanel()
		{
			Initialize();
		}

		private void Initialize()
		{
			// One row of seven cells, one for each day of the week.
			Columns = 7;
			Rows = 1;
		}

		/// <inheritdoc />
		protected override IEnumerable<C1Calendar.CalendarDayOfWeekSlotInfo> GetSlots()
		{
			return Calendar.GetDayOfWeekSlots();
		}

		/// <inheritdoc />
		protected override CalendarSlotPresenter CreateContainer()
		{
			return new CalendarSlotPresenter();
		}

		/// <inheritdoc />
		protected override UIView CreateContent(C1Calendar.CalendarDayOfWeekSlotInfo slot)
		{
			// Only Saturday and Sunday are passed as weekend, whatever the culture.
			return Calendar.GetDayOfWeekSlot(slot.DayOfWeek, slot.DayOfWeek == DayOfWeek.Saturday || slot.DayOfWeek == DayOfWeek.Sunday);
		}

		/// <inheritdoc />
		protected override void PrepareContainer(CalendarSlotPresenter container, C1Calendar.CalendarDayOfWeekSlotInfo slot)
		{
			container.BackgroundColor = slot.Background;
			// Content may be a custom view from the loading event, so text colour is applied only
			// to labels.
			var label = container.Content as UILabel;
			if (label != null)
			{
				label.TextColor = slot.Foreground;
			}
		}
	}
}
