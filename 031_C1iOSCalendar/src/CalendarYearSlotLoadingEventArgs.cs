using System;
using UIKit;

namespace C1.iOS.Calendar
{
	/// <summary>
	/// Provides data for the <see cref="C1.iOS.Calendar.C1Calendar.YearSlotLoading"/> event.
	/// </summary>
	public class CalendarYearSlotLoadingEventArgs : EventArgs
	{
		System.Lazy<UIView> _lazyYearSlot;
		UIView _yearSlot;

		internal CalendarYearSlotLoadingEventArgs(int year, bool isAdjacentYear, Func<UIView> getYearSlot)
		{
			Year = year;
			IsAdjacentYear = isAdjacentYear;
			// The factory is deferred so a replacement year view avoids creating the default.
			_lazyYearSlot = new Lazy<UIView>(getYearSlot);
		}

		/// <summary>
		/// Gets an integer value that specifies the year.
		/// </summary>
		public int Year { get; private set; }

		/// <summary>
		/// Gets a Boolean value indicating whether the year is adjacent to the main decade or not.
		/// </summary>
		public bool IsAdjacentYear { get; private set; }

		/// <summary>
		/// Gets or sets a <see cref="UIView"/> object representing a slot that display year inside the calendar.
		/// </summary>
		public UIView YearSlot
		{
			get
			{
				// An assigned view wins; otherwise the default year view is created once and
				// cached.
				return _yearSlot ?? _lazyYearSlot.Value;
			}
			set
			{
				_yearSlot = value;
			}
		}
	}
}
