/*
 * Shows the twelve months of a year as a grid of presenters, each filled with a view the owning
 * calendar builds for that year and month. Cells take the slot's colors and reuse the calendar's
 * day border settings.
 */
using System.Collections.Generic;
using C1.iOS.Core;
using UIKit;

namespace C1.iOS.Calendar
{
	/// <summary>
	/// Represents a panel that display months.
	/// </summary>
	public class CalendarMonthsPanel : CalendarSlotsPanel<C1Calendar.CalendarMonthSlotInfo>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarMonthsPanel"/> class.
		/// </summary>
		public CalendarMonthsPanel()
		{
			Initialize();
		}

		private void Initialize()
		{
			// Three rows by four columns gives twelve cells, one per month.
			Rows = 3;
			Columns = 4;
		}

		/// <inheritdoc />
		protected override IEnumerable<C1Calendar.CalendarMonthSlotInfo> GetSlots()
		{
			return Calendar.GetMonthsSlots();
		}

		/// <inheritdoc />
		protected override CalendarSlotPresenter CreateContainer()
		{
			return new CalendarSlotPresenter();
		}

		/// <inheritdoc />
		protected override UIView CreateContent(C1Calendar.CalendarMonthSlotInfo slot)
		{
			return Calendar.GetMonthSlot(slot.Year, slot.Month);
		}

		/// <inheritdoc />
		protected override void PrepareContainer(CalendarSlotPresenter container, C1Calendar.CalendarMonthSlotInfo slot)
		{
			container.BackgroundColor = slot.Background;
			container.BorderColor = Calendar.DayBorderColor;
			container.BorderThickness = ThicknessEx.Create(Calendar.DayBorderWidth);
			// Text color applies only when the content is a UILabel; other content views keep
			// their own colors.
			var label = container.Content as UILabel;
			if (label != null)
			{
				label.TextColor = slot.Foreground;
			}
		}
	}
}
