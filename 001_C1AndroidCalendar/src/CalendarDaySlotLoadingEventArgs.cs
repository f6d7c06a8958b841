using System;
using Android.OS;
using Android.Views;

namespace C1.Android.Calendar
{
	/// <summary>
	/// Provides data for slot loading (days) in <see cref="C1Calendar"/>.
	/// </summary>
	public class CalendarDaySlotLoadingEventArgs : EventArgs
	{
		/// <summary>
		/// The factory runs at most once, on the first read of DaySlot while no custom view is set.
		/// </summary>
		private Lazy<View> _lazyDaySlot;

		private View _daySlot;

		internal CalendarDaySlotLoadingEventArgs(DateTime date, bool isAdjacentDay, Func<View> getDaySlot)
		{
			Date = date;
			IsAdjacentDay = isAdjacentDay;
			_lazyDaySlot = new Lazy<View>(getDaySlot);
		}

		/// <summary>
		/// Gets the date whose day header must be updated.
		/// </summary>
		public DateTime Date { get; private set; }

		/// <summary>
		/// Gets whether the day header to update corresponds to an adjacent month to the one displayed.
		/// </summary>
		public bool IsAdjacentDay { get; private set; }

		/// <summary>
		/// Gets or sets the view that makes up the content of the day header.
		/// </summary>
		/// <remarks>If you don't provide a value yourself, then the default value is created, returned and displayed.</remarks>
		public View DaySlot
		{
			// A custom view set by the handler takes precedence; assigning null restores the
			// lazily built default.
			get { return _daySlot ?? _lazyDaySlot.Value; }
			set { _daySlot = value; }
		}
	}
}
