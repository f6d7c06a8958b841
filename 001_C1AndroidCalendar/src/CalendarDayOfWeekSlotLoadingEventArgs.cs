using System;
using Android.OS;
using Android.Views;

namespace C1.Android.Calendar
{
	/// <summary>
	/// Provides data for slot loading (header) in <see cref="C1Calendar"/>.
	/// </summary>
	public class CalendarDayOfWeekSlotLoadingEventArgs : EventArgs
	{
		/// <summary>
		/// The default slot is built only when the getter is read and no view was assigned, so a
		/// handler that sets its own view never pays for the default one.
		/// </summary>
		private Lazy<View> _lazyDayOfWeekSlot;

		private View _dayOfWeekSlot;

		internal CalendarDayOfWeekSlotLoadingEventArgs(DayOfWeek dayOfWeek, bool isWeekend, Func<View> getDayOfWeekSlot)
		{
			DayOfWeek = dayOfWeek;
			IsWeekend = isWeekend;
			_lazyDayOfWeekSlot = new Lazy<View>(getDayOfWeekSlot);
		}

		/// <summary>
		/// Gets the week day.
		/// </summary>
		public DayOfWeek DayOfWeek { get; private set; }

		/// <summary>
		/// Gets whether the slot displays the week-end.
		/// </summary>
		public bool IsWeekend { get; private set; }

		/// <summary>
		/// Gets or sets the view that makes up the content of the day header.
		/// </summary>
		/// <remarks>If you don't provide a value yourself then the default value is created, returned and displayed.</remarks>
		public View DayOfWeekSlot
		{
			// An assigned view wins over the lazy default; setting null falls back to the default
			// again.
			get { return _dayOfWeekSlot ?? _lazyDayOfWeekSlot.Value; }
			set { _dayOfWeekSlot = value; }
		}
	}
}
