using System;
using System.Collections.Generic;

namespace C1.iOS.Calendar
{
	/// <summary>
	/// Provides data for the <see cref="C1Calendar.SelectionChanging"/> event.
	/// </summary>
	public class CalendarSelectionChangingEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarSelectionChangingEventArgs"/> class.
		/// </summary>
		public CalendarSelectionChangingEventArgs(List<DateTime> selectedDates)
		{
			// The same list instance is kept, so handlers that add, remove or clear items change
			// what the calendar applies.
			SelectedDates = selectedDates;
		}

		/// <summary>
		/// Gets a list of <see cref="DateTime"/> objects representing selected dates.
		/// You can change the selection. To clear the selection, simply clear the list.
		/// </summary>
		public List<DateTime> SelectedDates { get; private set; }
	}
}
