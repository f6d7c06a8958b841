using System;
using System.Collections.Generic;

namespace C1.Android.Calendar
{
	/// <summary>
	/// Provides data for the <see cref="C1Calendar.SelectionChanged"/> event.
	/// </summary>
	public class CalendarSelectionChangedEventArgs : EventArgs
	{
		/// <summary>
		/// The list is stored as given, so the event exposes the same instance the caller passed
		/// in.
		/// </summary>
		public CalendarSelectionChangedEventArgs(IReadOnlyList<DateTime> selectedDates)
		{
			SelectedDates = selectedDates;
		}

		/// <summary>
		/// Gets the selected dates after the selection is changed.
		/// </summary>
		public IReadOnlyList<DateTime> SelectedDates { get; private set; }
	}
}
