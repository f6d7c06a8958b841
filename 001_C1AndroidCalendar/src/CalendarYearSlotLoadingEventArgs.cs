using System;
using Android.OS;
using Android.Views;

namespace C1.Android.Calendar
{
	/// <summary>
	/// Provides data for slot loading (years) in <see cref="C1Calendar"/>.
	/// </summary>
	public class CalendarYearSlotLoadingEventArgs : EventArgs
	{
		/// <summary>
		/// The default year view is created lazily, only if read before a custom view is assigned.
		/// </summary>
		private Lazy<View> _lazyYearSlot;

		private View _yearSlot;

		internal CalendarYearSlotLoadingEventArgs(int year, bool isAdjacentYear, Func<View> getYearSlot)
		{
			Year = year;
			IsAdjacentYear = isAdjacentYear;
			_lazyYearSlot = new Lazy<View>(getYearSlot);
		}

		/// <summary>
		/// Gets the year whose year header need to be updated.
		/// </summary>
		public int Year { get; private set; }

		/// <summary>
		/// Gets whether the year to update corresponds to an adjacent decade.
		/// </summary>
		public bool IsAdjacentYear { get; private set; }

		/// <summary>
		/// Gets or sets the view that makes up the content of the year header.
		/// </summary>
		/// <remarks>If you don't provide a value yourself, then the default value is created, returned and displayed.</remarks>
		public View YearSlot
		{
			// A custom view takes precedence; assigning null brings back the single lazily built
			// default.
			get { return _yearSlot ?? _lazyYearSlot.Value; }
			set { _yearSlot = value; }
		}
	}
}
