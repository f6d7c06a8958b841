/*
 * Shows years as a three-by-four grid of presenters, each holding a view the owning calendar
 * builds for that year, colored from the slot and bordered with the calendar's day border
 * settings.
 */
using System.Collections.Generic;
using C1.iOS.Core;
using UIKit;

namespace C1.iOS.Calendar
{
	/// <summary>
	/// Represents a panel that display years.
	/// </summary>
	public class CalendarYearsPanel : CalendarSlotsPanel<C1Calendar.CalendarYearSlotInfo>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarYearsPanel"/> class.
		/// </summary>
		public CalendarYearsPanel()
		{
			Initialize();
		}

		private void Initialize()
		{
			Columns = 4;
			Rows = 3;
		}

		/// <inheritdoc />
		protected override IEnumerable<C1Calendar.CalendarYearSlotInfo> GetSlots()
		{
			return Calendar.GetYearSlots();
		}

		/// <inheritdoc />
		protected override CalendarSlotPresenter CreateContainer()
		{
			return new CalendarSlotPresenter();
		}

		/// <inheritdoc />
		protected override UIView CreateContent(C1Calendar.CalendarYearSlotInfo slot)
		{
			// A year outside the current decade is passed as adjacent, so an IsInDecade of false
			// becomes true for the adjacent-year flag.
			return Calendar.GetYearSlot(slot.Year, !slot.IsInDecade);
		}

		/// <inheritdoc />
		protected override void PrepareContainer(CalendarSlotPresenter container, C1Calendar.CalendarYearSlotInfo slot)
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
