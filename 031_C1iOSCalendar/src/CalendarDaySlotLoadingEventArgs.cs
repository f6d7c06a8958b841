using System;
using UIKit;

namespace C1.iOS.Calendar
{
	/// <summary>
	/// Provides data for the <see cref="C1.iOS.Calendar.C1Calendar.DaySlotLoading"/> event.
	/// </summary>
	public class CalendarDaySlotLoadingEventArgs : EventArgs
	{
		System.Lazy<UIView> _lazyDaySlot;
		UIView _daySlot;

		internal CalendarDaySlotLoadingEventArgs(DateTime date, bool isAdjacentDay, Func<UIView> getDaySlot)
		{
			Date = date;
			IsAdjacentDay = isAdjacentDay;
			// The default slot is built on first read, so a handler that supplies its own view
			// never pays for it.
			_lazyDaySlot = new Lazy<UIView>(getDaySlot);
		}

		/// <summary>
		/// Gets a <see cref="System.DateTime"/> value that specifies the date.
		/// </summary>
		public DateTime Date { get; private set; }

		/// <summary>
		/// Gets a Boolean value indicating whether the day is an adjacent day or not.
		/// </summary>
		public bool IsAdjacentDay { get; private set; }

		/// <summary>
		/// Gets or sets a <see cref="UIView"/> object representing a slot that display day inside the calendar.
		/// </summary>
		public UIView DaySlot
		{
			get
			{
				// A view assigned by a handler wins over the default, which is created once and
				// then reused.
				return _daySlot ?? _lazyDaySlot.Value;
			}
			set
			{
				_daySlot = value;
			}
		}
	}
}
