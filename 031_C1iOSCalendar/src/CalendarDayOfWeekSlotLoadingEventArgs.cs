using System;
using UIKit;

namespace C1.iOS.Calendar
{
	/// <summary>
	/// Provides data for the <see cref="C1.iOS.Calendar.C1Calendar.DayOfWeekSlotLoading"/> event.
	/// </summary>
	public class CalendarDayOfWeekSlotLoadingEventArgs : EventArgs
	{
		System.Lazy<UIView> _lazyDayOfWeekSlot;
		UIView _dayOfWeekSlot;

		internal CalendarDayOfWeekSlotLoadingEventArgs(DayOfWeek dayOfWeek, bool isWeekend, Func<UIView> getDayOfWeekSlot)
		{
			DayOfWeek = dayOfWeek;
			IsWeekend = isWeekend;
			// The factory runs at most once, and only if DayOfWeekSlot is read before a handler
			// assigns its own view.
			_lazyDayOfWeekSlot = new Lazy<UIView>(getDayOfWeekSlot);
		}

		/// <summary>
		/// Gets a <see cref="System.DayOfWeek"/> enum value that specifies the day of the week.
		/// </summary>
		public DayOfWeek DayOfWeek { get; private set; }

		/// <summary>
		/// Gets a Boolean value indicating whether current day is on the weekend or not.
		/// </summary>
		public bool IsWeekend { get; private set; }

		/// <summary>
		/// Gets or sets a <see cref="UIView"/> object representing a slot that display day of the week.
		/// </summary>
		public UIView DayOfWeekSlot
		{
			get
			{
				// A view set by a handler takes precedence; otherwise the default view is built on
				// first read.
				return _dayOfWeekSlot ?? _lazyDayOfWeekSlot.Value;
			}
			set
			{
				_dayOfWeekSlot = value;
			}
		}
	}
}
