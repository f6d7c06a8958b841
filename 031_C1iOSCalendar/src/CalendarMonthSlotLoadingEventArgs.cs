using System;
using UIKit;

namespace C1.iOS.Calendar
{
	/// <summary>
	/// Provides data for the <see cref="C1.iOS.Calendar.C1Calendar.MonthSlotLoading"/> event.
	/// </summary>
	public class CalendarMonthSlotLoadingEventArgs : EventArgs
	{
		System.Lazy<UIView> _lazyMonthSlot;
		UIView _monthSlot;

		internal CalendarMonthSlotLoadingEventArgs(int year, int month, Func<UIView> getMonthSlot)
		{
			Year = year;
			Month = month;
			// The default month slot is created lazily, at most once, on first access.
			_lazyMonthSlot = new Lazy<UIView>(getMonthSlot);
		}

		/// <summary>
		/// Gets an integer value that specifies the year.
		/// </summary>
		public int Year { get; private set; }

		/// <summary>
		/// Gets an integer value that specifies the month.
		/// </summary>
		public int Month { get; private set; }

		/// <summary>
		/// Gets or sets a <see cref="UIView"/> object representing a slot that display month page.
		/// </summary>
		public UIView MonthSlot
		{
			get
			{
				// A handler's view overrides the default; the lazy default is never built if one
				// is set first.
				return _monthSlot ?? _lazyMonthSlot.Value;
			}
			set
			{
				_monthSlot = value;
			}
		}
	}
}
