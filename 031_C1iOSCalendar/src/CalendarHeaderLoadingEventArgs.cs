using System;
using UIKit;

namespace C1.iOS.Calendar
{
	/// <summary>
	/// Provides data for the <see cref="C1.iOS.Calendar.C1Calendar.HeaderLoading"/> event.
	/// </summary>
	public class CalendarHeaderLoadingEventArgs : EventArgs
	{
		System.Lazy<UIView> _lazyHeaderSlot;
		UIView _headerSlot;

		internal CalendarHeaderLoadingEventArgs(DateTime date, CalendarViewMode viewMode, Func<UIView> getHeaderSlot)
		{
			Date = date;
			ViewMode = viewMode;
			// Wrapping the factory defers building the default header until a handler or the
			// calendar asks for it.
			_lazyHeaderSlot = new Lazy<UIView>(getHeaderSlot);
		}

		/// <summary>
		/// Gets a <see cref="System.DateTime"/> value that specifies the date.
		/// </summary>
		public DateTime Date { get; private set; }

		/// <summary>
		/// Gets a <see cref="CalendarViewMode"/> enum value that specifies the view mode.
		/// </summary>
		public CalendarViewMode ViewMode { get; private set; }

		/// <summary>
		/// Gets or sets a <see cref="UIView"/> object representing a slot that display header of the calendar.
		/// </summary>
		public UIView HeaderSlot
		{
			get
			{
				// An assigned header view takes precedence; the default is built only when nothing
				// was assigned.
				return _headerSlot ?? _lazyHeaderSlot.Value;
			}
			set
			{
				_headerSlot = value;
			}
		}
	}
}
