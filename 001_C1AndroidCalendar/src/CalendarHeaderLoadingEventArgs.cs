using System;
using Android.OS;
using Android.Views;

namespace C1.Android.Calendar
{
	/// <summary>
	/// Provides data for slot loading (header) in <see cref="C1Calendar"/>.
	/// </summary>
	public class CalendarHeaderLoadingEventArgs : EventArgs
	{
		/// <summary>
		/// Deferring creation means handlers that replace the header avoid constructing the default
		/// view at all.
		/// </summary>
		private Lazy<View> _lazyHeaderSlot;

		private View _headerSlot;

		internal CalendarHeaderLoadingEventArgs(DateTime date, CalendarViewMode viewMode, Func<View> getHeaderSlot)
		{
			Date = date;
			ViewMode = viewMode;
			_lazyHeaderSlot = new Lazy<View>(getHeaderSlot);
		}

		/// <summary>
		/// Gets the date whose header must be updated.
		/// </summary>
		public DateTime Date { get; private set; }

		/// <summary>
		/// Gets the view mode of the calendar.
		/// </summary>
		public CalendarViewMode ViewMode { get; private set; }

		/// <summary>
		/// Gets or sets the view that makes up the content of the header.
		/// </summary>
		/// <remarks>If you don't provide a value yourself, then the default value is created, returned and displayed.</remarks>
		public View HeaderSlot
		{
			// Returns the handler's view if one was set, otherwise builds the default once and
			// keeps returning that instance.
			get { return _headerSlot ?? _lazyHeaderSlot.Value; }
			set { _headerSlot = value; }
		}
	}
}
