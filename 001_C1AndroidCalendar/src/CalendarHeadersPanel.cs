/*
 * Shows the calendar header in a single 1 by 1 cell, fed by Calendar.GetHeaders.
 */
using Android.Content;
using Android.Views;

namespace C1.Android.Calendar
{
	/// <summary>
	/// Represents an area where the headers can be displayed(<see cref="CalendarViewMode.Month"/>,<see cref="CalendarViewMode.Year"/>).
	/// </summary>
	public class CalendarHeadersPanel : CalendarSlotsPanel<C1Calendar.CalendarHeaderSlotInfo>
	{
		public CalendarHeadersPanel(Context context) : base(context)
		{
			Initialize();
		}

		private void Initialize()
		{
			Rows = 1;
			Columns = 1;
		}

		protected override System.Collections.Generic.IEnumerable<C1Calendar.CalendarHeaderSlotInfo> GetSlots()
		{
			return Calendar.GetHeaders();
		}

		protected override CalendarSlotPresenter CreateContainer()
		{
			return new CalendarSlotPresenter(Context);
		}

		/// <summary>
		/// Unlike the other panels, this sets no background or border. Only TextView content gets
		/// the slot's foreground color; other views keep their own colors.
		/// </summary>
		protected override void PrepareContainer(CalendarSlotPresenter container, C1Calendar.CalendarHeaderSlotInfo slot)
		{
			var textView = container.Content as global::Android.Widget.TextView;
			if (textView != null)
			{
				if (slot.Foreground.HasValue)
				{
					textView.SetTextColor(slot.Foreground.Value);
				}
			}
		}

		protected override View CreateContent(C1Calendar.CalendarHeaderSlotInfo slot)
		{
			// Passes the calendar's current ViewMode, not a value stored on the slot, so the
			// header follows the active mode.
			return Calendar.GetHeaderSlot(slot.Date, Calendar.ViewMode);
		}
	}
}
