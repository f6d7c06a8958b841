using System;
using Android.OS;
using Android.Views;

namespace C1.Android.Calendar
{
	/// <summary>
	/// Provides data for slot loading (months) in <see cref="C1Calendar"/>.
	/// </summary>
	public class CalendarMonthSlotLoadingEventArgs : EventArgs
	{
		/// <summary>
		/// The default month view is created only on demand, and at most once per event args
		/// instance.
		/// </summary>
		private Lazy<View> _lazyMonthSlot;

		private View _monthSlot;

		internal CalendarMonthSlotLoadingEventArgs(int year, int month, Func<View> getMonthSlot)
		{
			Year = year;
			Month = month;
			_lazyMonthSlot = new Lazy<View>(getMonthSlot);
		}

		/// <summary>
		/// Gets the year whose month header need to be updated.
		/// </summary>
		public int Year { get; private set; }

		/// <summary>
		/// Gets the month whose month header need to be updated.
		/// </summary>
		public int Month { get; private set; }

		/// <summary>
		/// Gets or sets the view that makes up the content of the month header.
		/// </summary>
		/// <remarks>If you don't provide a value yourself, then the default value is created, returned and displayed.</remarks>
		public View MonthSlot
		{
			// An assigned view overrides the default; null means the lazily created default is
			// displayed.
			get { return _monthSlot ?? _lazyMonthSlot.Value; }
			set { _monthSlot = value; }
		}
	}
}
