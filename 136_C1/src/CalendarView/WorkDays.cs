using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace C1.CalendarView
{
	/// <summary>
	/// Defines work week. By default Monday to Friday are working days.
	/// </summary>
	public class WorkDays 
	{
		#region fields

		/// <summary>
		/// Bit set of DaysEnum flags; zero means no working days.
		/// </summary>
		private DaysEnum _days;

		#endregion

		#region ctor       

		/// <summary>
		/// Initializes a new instance of the <see cref="WorkDays"/> class.
		/// </summary>
		public WorkDays()
		{
			Monday = true;
			Tuesday = true;
			Wednesday = true;
			Thursday = true;
			Friday = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="WorkDays"/> class.
		/// </summary>
		public WorkDays(System.DayOfWeek[] days)
		{
			// Starts from an empty set, unlike the parameterless constructor; duplicate days are
			// harmless.
			foreach (System.DayOfWeek d in days)
				SetDay(d, true);
		}

		#endregion

		#region Public methods

		internal CalendarModel Model { get; set; }

		/// <summary>
		/// Gets work days specified in that object.
		/// </summary>
		[Browsable(false)]
		public List<System.DayOfWeek> Days
		{
			get
			{
				List<System.DayOfWeek> days = new List<System.DayOfWeek>();
				// Always listed Sunday first, whatever the culture's first day of the week.
				if (Sunday) days.Add(System.DayOfWeek.Sunday);
				if (Monday) days.Add(System.DayOfWeek.Monday);
				if (Tuesday) days.Add(System.DayOfWeek.Tuesday);
				if (Wednesday) days.Add(System.DayOfWeek.Wednesday);
				if (Thursday) days.Add(System.DayOfWeek.Thursday);
				if (Friday) days.Add(System.DayOfWeek.Friday);
				if (Saturday) days.Add(System.DayOfWeek.Saturday);
				return days;
			}
		}     

		/// <summary>
		/// Gets or sets a value indicating whether Sunday is a working day.
		/// </summary>
		/// <value>
		/// <c>true</c> if sunday otherwise, <c>false</c>.
		/// </value>
		public bool Sunday
		{
			get
			{
				return (_days & DaysEnum.Sunday) != 0;
			}
			set
			{                
				SetValue(value, DaysEnum.Sunday);
			}
		}
		/// <summary>
		/// This method is for `WorkDays` property internal use only.
		/// </summary>
		protected bool ShouldSerializeSunday()
		{
			return Sunday;
		}
		/// <summary>
		/// This method is for `WorkDays` property internal use only.
		/// </summary>
		protected void ResetSunday()
		{
			Sunday = false;
		}

		/// <summary>
		/// Gets or sets a value indicating whether a Saturday is a working day.
		/// </summary>
		/// <value><c>true</c> if Saturday; otherwise, <c>false</c>.</value>
		public bool Saturday
		{
			get
			{
				return (_days & DaysEnum.Saturday) != 0;
			}
			set
			{
				SetValue(value, DaysEnum.Saturday);
			}
		}
		/// <summary>
		/// This method is for `WorkDays` property internal use only.
		/// </summary>
		protected bool ShouldSerializeSaturday()
		{
			return Saturday;
		}
		/// <summary>
		/// This method is for `WorkDays` property internal use only.
		/// </summary>
		protected void ResetSaturday()
		{
			Saturday = false;
		}

		/// <summary>
		/// Gets or sets a value indicating whether Monday is a working day.
		/// </summary>
		/// <value><c>true</c> if Monday; otherwise, <c>false</c>.</value>
		public bool Monday
		{
			get
			{
				return (_days & DaysEnum.Monday) != 0;
			}
			set
			{
				SetValue(value, DaysEnum.Monday);
			}
		}
		/// <summary>
		/// This method is for `WorkDays` property internal use only.
		/// </summary>
		protected bool ShouldSerializeMonday()
		{
			return !Monday;
		}
		/// <summary>
		/// This method is for `WorkDays` property internal use only.
		/// </summary>
		protected void ResetMonday()
		{
			Monday = true;
		}

		/// <summary>
		/// Gets or sets a value indicating whether Tuesday is a working day.
		/// </summary>
		/// <value><c>true</c> if Tuesday; otherwise, <c>false</c>.</value>
		public bool Tuesday
		{
			get
			{
				return (_days & DaysEnum.Tuesday) != 0;
			}
			set
			{
				SetValue(value, DaysEnum.Tuesday);
			}
		}
		/// <summary>
		/// This method is for `WorkDays` property internal use only.
		/// </summary>
		protected bool ShouldSerializeTuesday()
		{
			return !Tuesday;
		}
		/// <summary>
		/// This method is for `WorkDays` property internal use only.
		/// </summary>
		protected void ResetTuesday()
		{
			Tuesday = true;
		}

		/// <summary>
		/// Gets or sets a value indicating whether Wednesday is a working day.
		/// </summary>
		/// <value> <c>true</c> if Wednesday; otherwise, <c>false</c>. </value>         
		public bool Wednesday
		{
			get
			{
				return (_days & DaysEnum.Wednesday) != 0;
			}
			set
			{
				SetValue(value, DaysEnum.Wednesday);
			}
		}
		/// <summary>
		/// This method is for `WorkDays` property internal use only.
		/// </summary>
		protected bool ShouldSerializeWednesday()
		{
			return !Wednesday;
		}
		/// <summary>
		/// This method is for `WorkDays` property internal use only.
		/// </summary>
		protected void ResetWednesday()
		{
			Wednesday = true;
		}

		/// <summary>
		/// Gets or sets a value indicating whether Thursday is a working day.
		/// </summary>
		/// <value><c>true</c> if Thursday; otherwise, <c>false</c>.</value>
		public bool Thursday
		{
			get
			{
				return (_days & DaysEnum.Thursday) != 0;
			}
			set
			{
				SetValue(value, DaysEnum.Thursday);
			}
		}
		/// <summary>
		/// This method is for `WorkDays` property internal use only.
		/// </summary>
		protected bool ShouldSerializeThursday()
		{
			return !Thursday;
		}
		/// <summary>
		/// This method is for `WorkDays` property internal use only.
		/// </summary>
		protected void ResetThursday()
		{
			Thursday = true;
		}

		/// <summary>
		/// Gets or sets a value indicating whether Friday is a working day.
		/// </summary>
		/// <value><c>true</c> if Friday; otherwise, <c>false</c>.</value>
		public bool Friday
		{
			get
			{
				return (_days & DaysEnum.Friday) != 0;
			}
			set
			{
				SetValue(value, DaysEnum.Friday);
			}
		}
		/// <summary>
		/// This method is for `WorkDays` property internal use only.
		/// </summary>
		protected bool ShouldSerializeFriday()
		{
			return !Friday;
		}
		/// <summary>
		/// This method is for `WorkDays` property internal use only.
		/// </summary>
		protected void ResetFriday()
		{
			Friday = true;
		}
		/// <summary>
		/// Determines whether specified day is a working day.
		/// </summary>
		/// <param name="day">The day.</param>
		/// <returns><c>true</c> if it is working day; otherwise, <c>false</c>.</returns>
		public bool IsSelected(System.DayOfWeek day)
		{
			switch (day)
			{
				case System.DayOfWeek.Sunday:
					return Sunday;
				case System.DayOfWeek.Monday:
					return Monday;
				case System.DayOfWeek.Tuesday:
					return Tuesday;
				case System.DayOfWeek.Wednesday:
					return Wednesday;
				case System.DayOfWeek.Thursday:
					return Thursday;
				case System.DayOfWeek.Friday:
					return Friday;
				case System.DayOfWeek.Saturday:
					return Saturday;
				default:
					// Values outside the seven DayOfWeek members are never working days.
					return false;
			}
		}
		/// <summary>
		/// Sets whether the specified day is a working day.
		/// </summary>
		/// <param name="day">The day.</param>
		/// <param name="value">if set to <c>true</c> then day is a working day; otherwise, <c>false</c>.</param>
		public void SetDay(System.DayOfWeek day, bool value)
		{
			switch (day)
			{
				case System.DayOfWeek.Sunday:
					Sunday = value;
					break;
				case System.DayOfWeek.Monday:
					Monday = value;
					break;
				case System.DayOfWeek.Tuesday:
					Tuesday = value;
					break;
				case System.DayOfWeek.Wednesday:
					Wednesday = value;
					break;
				case System.DayOfWeek.Thursday:
					Thursday = value;
					break;
				case System.DayOfWeek.Friday:
					Friday = value;
					break;
				case System.DayOfWeek.Saturday:
					Saturday = value;
					break;
			}
		}
		#endregion

		#region Helper methods

		internal enum DaysEnum
		{
			Sunday = 1,
			Monday = 2,
			Tuesday = 4,
			Wednesday = 8,
			Thursday = 16,
			Friday = 32,
			Saturday = 64
		};

		private void SetValue(bool bit, DaysEnum day)
		{
			DaysEnum old = _days;
			if (bit)
				_days |= day;
			else
				_days &= ((DaysEnum)255 ^ day);

			// Notifies the model only on an actual change, so repeated sets do not fire events.
			if (Model != null && old != _days)
				Model.FireWorkDaysChanged();
		}

		/// <summary>
		/// Returns a String that represents the current Object.
		/// </summary>
		/// <returns>
		/// A String that represents the current Object.
		/// </returns>
		/// <remarks>Example of returned value: "Monday,Tuesday,Wednesday"</remarks>
		public override string ToString()
		{
			char separator = ',';
			// Day names follow the model's culture when attached, otherwise the thread's culture.
			CultureInfo ci = Model != null ? Model.CurrentCulture : CultureInfo.CurrentCulture;
			StringBuilder sb = new StringBuilder();
			foreach (System.DayOfWeek day in Days)
			{
				sb.Append(ci.DateTimeFormat.GetDayName(day));
				sb.Append(separator);
			}
			// Drops the trailing separator; an empty set gives an empty string.
			if (sb.Length > 0)
				sb.Remove(sb.Length - 1, 1);

			return sb.ToString();
		}
		#endregion
	}
}
