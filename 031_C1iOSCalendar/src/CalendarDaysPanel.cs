/*
 * Shows a month's days as a grid, one presenter per day slot. The base Refresh fetches slots via
 * GetSlots, fills each presenter through CreateContent, then styles it in PrepareContainer, so
 * Calendar must be set before Refresh runs.
 */
using System.Collections.Generic;
using C1.iOS.Core;
using UIKit;

namespace C1.iOS.Calendar
{
	/// <summary>
	/// Represents a panel that display days.
	/// </summary>
	public class CalendarDaysPanel : CalendarSlotsPanel<C1Calendar.CalendarDaySlotInfo>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarDaysPanel"/> class.
		/// </summary>
		public CalendarDaysPanel()
		{
			Initialize();
		}

		private void Initialize()
		{
			// With layout rounding on a 100-point width, columns 0 to 5 get 14 points each and
			// column 6 takes the remaining 16.
			Columns = 7;
			Rows = 6;
		}

		/// <inheritdoc />
		protected override IEnumerable<C1Calendar.CalendarDaySlotInfo> GetSlots()
		{
			return Calendar.GetDaysSlots(false);
		}

		/// <inheritdoc />
		protected override CalendarSlotPresenter CreateContainer()
		{
			return new CalendarSlotPresenter();
		}

		/// <inheritdoc />
		protected override UIView CreateContent(C1Calendar.CalendarDaySlotInfo slot)
		{
			return Calendar.GetDaySlot(slot.Date, slot.IsAdjacent);
		}

		/// <inheritdoc />
		protected override void PrepareContainer(CalendarSlotPresenter container, C1Calendar.CalendarDaySlotInfo slot)
		{
			container.BackgroundColor = slot.Background;
			container.BorderColor = Calendar.DayBorderColor;
			container.BorderThickness = ThicknessEx.Create(Calendar.DayBorderWidth);
			var label = container.Content as UILabel;
			if (label != null)
			{
				label.TextColor = slot.Foreground;
			}
		}
	}
}
