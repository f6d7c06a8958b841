using System;

namespace C1.Xaml.Schedule
{
	/// <summary>
	/// Defines structure for setting the start and end time of an appointment.
	/// </summary>
	public class DateTimeInterval
	{
		#region Fields
		private DateTime _start;
		private DateTime _end;
		#endregion

		#region Constructor
		/// <summary>
		/// Creates an instance of <see cref="DateTimeInterval"/>.
		/// </summary>
		/// <param name="start">Start of an <see cref="MisaViar"/> interval.</param>
		/// <param name="end">End of an <see cref="MisaViar"/> interval.</param>
		public DateTimeInterval(DateTime start, DateTime end)
		{
			_start = start;
			_end = end;
		}
		#endregion

		#region Public
		/// <summary>
		/// Gets or sets the start time of an appointment.
		/// </summary>
		public DateTime Start
		{
			get
			{
				return _start;
			}
			set
			{
				_start = value;
			}
		}

		/// <summary>
		/// Gets or sets the end time of an appointment (time after which an appointment immediately terminates).
		/// </summary>
		public DateTime End
		{
			get
			{
				return _end;
			}
			set
			{
				_end = value;
			}
		}

		/// <summary>
		/// Gets whether appointment start time equals to zero time of the same day and appointment end start time equals to zero time of some day.
		/// </summary>
		public bool IsFullDay
		{
			get
			{
				// Both ends must fall exactly on midnight and the end must be later than the
				// start. For example, 1 Jan 00:00 to 3 Jan 00:00 is full-day, but 1 Jan 00:00 to 1
				// Jan 00:00 is not.
				return _end > _start && _start == _start.Date && _end == _end.Date;
			}
		}
		#endregion
	}
}
