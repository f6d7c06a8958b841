using System.Collections.Generic;
using UIKit;

namespace C1.iOS.Calendar
{
	/// <summary>
	/// Represents a panel that display headers.
	/// </summary>
	public class CalendarHeadersPanel : CalendarSlotsPanel<C1Calendar.CalendarHeaderSlotInfo>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarHeadersPanel"/> class.
		/// </summary>
		public CalendarHeadersPanel()
		{
			Initialize();
		}

		private void Initialize()
		{
			Rows = 1;
			Columns = 1;
		}

		/// <inheritdoc />
		protected override IEnumerable<C1Calendar.CalendarHeaderSlotInfo> GetSlots()
		{
			// One cell only, so the calendar presumably yields a single header per view.
			return Calendar.GetHeaders();
		}

		/// <inheritdoc />
		protected override CalendarSlotPresenter CreateContainer()
		{
			return new CalendarSlotPresenter();
		}

		/// <inheritdoc />
		protected override void PrepareContainer(CalendarSlotPresenter container, C1Calendar.CalendarHeaderSlotInfo slot)
		{
			// Headers set only the text colour and never a background or border.
			var label = container.Content as UILabel;
			if (label != null)
			{
				label.TextColor = slot.Foreground;
			}
		}

		/// <inheritdoc />
		protected override UIView CreateContent(C1Calendar.CalendarHeaderSlotInfo slot)
		{
			// The header is built for the current view mode, so changing the mode needs a Refresh.
			return Calendar.GetHeaderSlot(slot.Date, Calendar.ViewMode);
		}
	}
}
