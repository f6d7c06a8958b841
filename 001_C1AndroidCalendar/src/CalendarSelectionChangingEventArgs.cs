using System;
using System.Collections.Generic;

namespace C1.Android.Calendar
{
	/// <summary>
	/// Provides data for the <see cref="C1Calendar.SelectionChanging"/> event.
	/// </summary>
	public class CalendarSelectionChangingEventArgs : EventArgs
	{
		/// <summary>
		/// The list is exposed as given and is mutable, so handlers can alter the dates that end up
		/// selected.
		/// </summary>
		public CalendarSelectionChangingEventArgs(List<DateTime> selectedDates)
		{
			SelectedDates = selectedDates;
		}

		/// <summary>
		/// Gets the selected dates after the selection is changed.
		/// </summary>
		public List<DateTime> SelectedDates { get; private set; }
	}
}
