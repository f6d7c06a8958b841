using C1.iOS.Core;
using UIKit;
using Foundation;

namespace C1.iOS.Calendar
{
	/// <summary>
	/// Represents a special container that draws background and border around content.
	/// Used as slot content container.
	/// </summary>
	public class CalendarSlotPresenter : C1Border
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarSlotPresenter"/> class.
		/// </summary>
		public CalendarSlotPresenter()
		{ }

		/// <summary>
		/// Null marks an unused, hidden container; the layout skips it and recycling never matches
		/// it.
		/// </summary>
		internal C1Calendar.CalendarSlotInfo Slot { get; set; }
	}
}
