using System;
using System.Collections.Generic;

namespace C1.iOS.Calendar
{
	/// <summary>
	/// Provides data for the <see cref="C1Calendar.SelectionChanged"/> event.
	/// </summary>
	public class CalendarSelectionChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarSelectionChangedEventArgs"/> class.
		/// </summary>
		public CalendarSelectionChangedEventArgs(IReadOnlyList<DateTime> selectedDates)
		{
			// The list is stored as given, not copied, so it reflects whatever the caller passes
			// in.
			SelectedDates = selectedDates;
		}

		/// <summary>
		/// Gets a list of <see cref="DateTime"/> objects representing selected dates.
		/// </summary>
		public IReadOnlyList<DateTime> SelectedDates { get; private set; }
	}
}
