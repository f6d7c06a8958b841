/*
 * Two combo-box controls let the user pick or type a time of day or a duration, formatted and
 * parsed in the culture that LocalizedCombo supplies through Culture. TimePicker fills its list
 * with times starting at MinValue, or at today's local midnight when MinValue is unset, stepping
 * by Step for one day. Its nested Time wrapper formats and parses those times through static
 * culture and format fields, and Initialize sets those fields before any item is built.
 * TimeSpanPicker lists preset minute counts wrapped in TimeInterval, which prints a span in its
 * largest whole localized unit and parses "n unit" text back. SelectedTime and SelectedInterval
 * re-read the current Text rather than trusting the list, because both controls accept free
 * typing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

using C1.MisaVia;

namespace C1.Win.MisaVia.Forms
{
	/// <summary>
	/// Time picker which culture might differ from that of the main schedule.
	/// </summary>
	internal class TimePicker : LocalizedCombo
	{
		#region Condtructors and members
		/// <summary>
		/// Creates instance of TimePicker.
		/// </summary>
		public TimePicker()
		{
			// "t" is the .NET short-time standard format string.
			this._defaultFormat = "t";
			// DropDown style lets the user type a time that is not in the list, which is why
			// SelectedTime and OnValidating parse Text.
			this.DropDownStyle = ComboBoxStyle.DropDown;
			this.CausesValidation = true;
		}

		/// <summary>
		/// Initializes the list of times of day.
		/// </summary>
		public override void Initialize()
		{
			// Clearing first keeps a rebuild, such as one triggered by a MinValue change, from
			// appending a second day of items.
			this.Items.Clear();
			base.Initialize();
			// A set MinValue is used with its time, not just its date: MinValue at 09:15 with a
			// 30-minute step lists 09:15, 09:45 and so on up to 08:45 of the next day.
			DateTime minDate = this.MinValue > DateTime.MinValue ? this.MinValue : DateTime.UtcNow.ToLocalTime().Date;
			DateTime current = minDate;
			DateTime nextDay = current.AddDays(1);
			// Time keeps culture and format in static fields, so they must be assigned before
			// items are created, and every TimePicker instance shares them.
			Time._culture = this.Culture;
			Time._format = this.FormatString;
			// The loop ends only for a positive Step; the default 30 minutes from midnight adds 48
			// items, 00:00 through 23:30.
			while (current < nextDay)
			{
				// When the loop ends this holds the last listed time, which SelectedTime falls
				// back to if the typed text cannot be parsed.
				this._selectedTime = current;
				Items.Add(new Time(current));
				current = current.Add(this._step);
			}
		}

		/// <summary>
		/// Last good time, restored into Text when the typed text fails to parse.
		/// </summary>
		DateTime _selectedTime;
		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets selected time.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime SelectedTime
		{
			get
			{
				System.DateTime value;
				// In the designer there is no list to read, so the current local time is returned
				// instead.
				if (this.DesignMode) return DateTime.UtcNow.ToLocalTime();
				if (!string.IsNullOrEmpty(this.Text))
				{
					Time t;
					// When the text still matches the selected item, that item's value is used and
					// no parsing is needed.
					if (this.SelectedItem != null && this.SelectedItem.ToString() == this.Text)
					{
						t = (Time)this.SelectedItem;
					}
					else
					{
						try
						{
							t = new Time(this.Text);
						}
						catch
						{
							// Unparseable text reverts to the last good time and the box is
							// rewritten to show it.
							t = new Time(_selectedTime);
							this.Text = t.ToString();
						}
					}
					// Only the time of day is kept and is moved onto MinValue's date, so with
					// MinValue at 22:00 on day D, typing 01:30 gives 01:30 on day D.
					_selectedTime = (t._dt = this.MinValue.Date.Add(t._dt.TimeOfDay));
					value = t._dt;
				}
				else
					value = this.MinValue;
				// Lets the range cross midnight: the 01:30 from the example above is earlier than
				// MinValue, so it becomes 01:30 on day D+1.
				if (value < this.MinValue) value = value.AddDays(1);
				return value;
			}
			set
			{
				// The comparison is on the full DateTime, so a value matches an item only when its
				// date also equals the date the list was built on.
				foreach (object obj in Items)
				{
					Time t = (Time)obj;
					if (t._dt == value)
					{
						this.SelectedItem = t;
						return;
					}
				}
				// With no matching item the value is shown as free text and remembered for later
				// fallback.
				this.Text = new Time(value).ToString();
				this._selectedTime = value;
			}
		}

		private DateTime _minValue = DateTime.MinValue;
		/// <summary>
		/// Gets or sets lower bound of selected time.
		/// If selectd time is less then MinValue then it is increased by one day.
		/// </summary>
		public DateTime MinValue
		{
			get { return _minValue; }
			set
			{
				// The list is rebuilt only when the value really changes.
				if (_minValue != value)
				{
					_minValue = value;
					this.Initialize();
				}
			}
		}

		private TimeSpan _step = System.TimeSpan.FromMinutes(30);
		/// <summary>
		/// Gets or sets time interval between items.
		/// </summary>
		public TimeSpan Step
		{
			get { return _step; }
			// Assigning Step does not rebuild the list; the new step applies on the next
			// Initialize.
			set { _step = value; }
		}

		#endregion

		#region Events

		/// <summary>
		/// Raises the Validating event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnValidating(CancelEventArgs e)
		{
			try
			{
				// Parsing and reformatting turns valid typed text into the list's lowercase
				// display format; invalid text cancels validation, which keeps focus in the
				// control.
				Time t = new Time(this.Text);
				this.Text = t.ToString();
			}
			catch
			{
				e.Cancel = true;
			}
			base.OnValidating(e);
		}
		#endregion

		#region Time class
		/// <summary>
		/// Item wrapper whose ToString is the displayed text of a list entry.
		/// </summary>
		private class Time
		{
			public DateTime _dt;
			public static CultureInfo _culture;
			public static string _format = "t";

			public Time(DateTime dt)
			{
				_dt = dt;
			}

			public Time(string str)
			{
				// NoCurrentDateDefault gives time-only text the date 1/1/0001 instead of today;
				// SelectedTime keeps only the time of day anyway.
				if (!DateTime.TryParse(str, _culture, DateTimeStyles.NoCurrentDateDefault, out _dt))
				{
					// Callers catch this to fall back to _selectedTime or to cancel validation.
					throw new ArgumentException();
				}
			}

			public override string ToString()
			{
				// Lowercasing shows, for example, "9:30 PM" as "9:30 pm".
				return _dt.ToString(_format, _culture).ToLower();
			}
		}
		#endregion
	}


	/// <summary>
	/// TimeSpan picker which culture might differ from that of the main schedule.
	/// </summary>
	internal class TimeSpanPicker : LocalizedCombo
	{
		#region Constructors and overrides

		/// <summary>
		/// English keys that NormalizeText turns into localized unit names for the current Culture.
		/// </summary>
		private static List<string> _strings;
		/// <summary>
		/// Initializes the list of time unit names.
		/// </summary>
		static TimeSpanPicker()
		{
			_strings = new List<string>();
			_strings.Add("Minute");
			_strings.Add("Minutes");
			_strings.Add("Hour");
			_strings.Add("Hours");
			_strings.Add("Day");
			_strings.Add("Days");
			_strings.Add("Week");
			_strings.Add("Weeks");
		}

		/// <summary>
		/// Creates instance of TimeSpanPicker.
		/// </summary>
		public TimeSpanPicker()
		{
			this._defaultFormat = "";
			this.DropDownStyle = ComboBoxStyle.DropDown;
		}

		/// <summary>
		/// Initializes TimeSpanPicker from list of default time spans.
		/// </summary>
		public override void Initialize()
		{
			Initialize(true);
		}

		/// <summary>
		/// zeroIsValid decides whether a zero span leads the preset list; every other entry lies
		/// between 5 minutes and two weeks.
		/// </summary>
		internal void Initialize(bool zeroIsValid)
		{
			base.Initialize();
			int[] intervals;
			if (zeroIsValid)
			{
				// Values are minutes: 1440 is one day, 10080 one week and 20160 two weeks.
				intervals = new int[] {
					0, 5, 10, 15, 30, 60, 120, 180, 240, 300, 360, 420, 480, 540, 600, 660, 720, 1080, 
						1440, 2880, 4320, 5760, 10080, 20160 };
			}
			else
			{
				intervals = new int[] {
					5, 10, 15, 30, 60, 120, 180, 240, 300, 360, 420, 480, 540, 600, 660, 720, 1080, 
						1440, 2880, 4320, 5760, 10080, 20160 };
			}

			foreach (int i in intervals)
			{
				this.Items.Add(new TimeInterval(TimeSpan.FromMinutes(i), Culture));
			}
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Gets or sets selected time interval.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TimeSpan SelectedInterval
		{
			get 
			{
				if (DesignMode)
				{
					// Placeholder value for the designer, where no Text is parsed.
					return System.TimeSpan.FromMinutes(5);
				}

				// Normalizing first lets text like "15Minutes" parse; text that still cannot be
				// parsed throws ArgumentException out of this getter, while Validate reports the
				// same case as false.
				this.NormalizeText();
				TimeInterval ti = new TimeInterval(this.Text, Culture);
				return ti._span;
			}
			set
			{
				foreach (object o in this.Items)
				{
					TimeInterval ti = (TimeInterval)o;
					// Text is set as well so the box shows the item's own formatting.
					if (ti._span == value)
					{
						this.SelectedItem = ti;
						this.Text = ti.ToString();
						return;
					}
				}
				// A span with no preset entry is shown as text only; 90 minutes, for instance, is
				// written with the minutes string as 90, because 1 hour 30 minutes is not a whole
				// hour.
				this.Text = new TimeInterval(value, Culture).ToString();
			}
		}
		#endregion

		#region methods
		/// <summary>
		/// Runs the same normalizing and parsing as SelectedInterval but returns false instead of
		/// throwing; with zeroIsValid false it also rejects a zero span, which empty text parses
		/// to.
		/// </summary>
		internal bool Validate(bool zeroIsValid)
		{
			try
			{
				this.NormalizeText();
				TimeInterval ti = new TimeInterval(this.Text, Culture);
				if (zeroIsValid == false && ti._span.Ticks == 0)
					return false;
			}
			catch
			{
				return false;
			}
			return true;
		}
		internal bool Validate()
		{
			return Validate(true);
		}

		private void NormalizeText()
		{
			string text = this.Text;
			// Acts only on text with no space: it finds the first localized unit name the text
			// ends with and puts one space before it, so if the plural hour name is "Hours",
			// "2Hours" becomes "2 Hours".
			if (text.Split(' ').Length < 2)
			{
				foreach (string s in _strings)
				{
					string localized = Localization.Strings.TimeSpanStrings.Item(s, Culture);
					if (text.EndsWith(localized))
					{
						text = text.Substring(0, text.IndexOf(localized));
						text = text.Trim();
						text += " " + localized;
						this.Text = text;
						return;
					}
				}
			}
			return;
		}
		#endregion

		#region Events

		/// <summary>
		/// Raises the LostFocus event
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLostFocus(EventArgs e)
		{
			// Normalizing on leaving the box makes the visible text match what the parser expects.
			this.NormalizeText();
			base.OnLostFocus(e);
		}

		#endregion

		#region TimeInterval class
		/// <summary>
		/// Pairs a TimeSpan with the culture used to format it or to parse it from text.
		/// </summary>
		private class TimeInterval
		{
			public TimeSpan _span;
			private CultureInfo _culture;

			public TimeInterval(TimeSpan span, CultureInfo culture)
			{
				_span = span;
				_culture = culture;
			}

			/// <summary>
			/// Parses values "n units" where n is an integer and
			/// units is one of 
			/// "Minute" , "Minutes" , "Hour" , "Hours" , "Day" , "Days" , "Week" , "Weeks".
			/// </summary>
			/// <param name="str"></param>
			/// <param name="culture"></param>
			public TimeInterval(string str, CultureInfo culture)
			{
				_culture = culture;
				// '+' becomes a space, and TrimStart with an empty array removes leading
				// whitespace; empty text then means a zero span.
				str = str.Replace('+', ' ').TrimStart(new char[] { });
				if (string.IsNullOrEmpty(str))
				{
					_span = TimeSpan.Zero;
					return;
				}
				// Text must start with a digit, so negative numbers and a bare unit name are
				// rejected.
				if (!Char.IsDigit(str[0]))
				{
					throw new ArgumentException();
				}
				int value;
				string[] arr = str.Split(' ');
				// The first token must be an integer. Units are found with Contains in the order
				// minute, hour, day, week, and the first match wins, so "2 Weeks" gives 14 days. A
				// number alone counts as minutes, so "45" gives 45 minutes.
				if (int.TryParse(arr[0], NumberStyles.Integer, _culture, out value))
				{
					if (arr.Length > 1)
					{
						if (str.Contains(Localization.Strings.TimeSpanStrings.Item("Minute", _culture))
							|| str.Contains(Localization.Strings.TimeSpanStrings.Item("Minutes", _culture)))
							_span = TimeSpan.FromMinutes(value);
						else if (str.Contains(Localization.Strings.TimeSpanStrings.Item("Hour", _culture))
							|| str.Contains(Localization.Strings.TimeSpanStrings.Item("Hours", _culture)))
							_span = TimeSpan.FromHours(value);
						else if (str.Contains(Localization.Strings.TimeSpanStrings.Item("Day", _culture))
							|| str.Contains(Localization.Strings.TimeSpanStrings.Item("Days", _culture)))
							_span = TimeSpan.FromDays(value);
						else if (str.Contains(Localization.Strings.TimeSpanStrings.Item("Week", _culture))
							|| str.Contains(Localization.Strings.TimeSpanStrings.Item("Weeks", _culture)))
							_span = TimeSpan.FromDays(7 * value);
						else throw new ArgumentException();
					}
					else
						_span = TimeSpan.FromMinutes(value);
				}
				else throw new ArgumentException();
			}

			public override string ToString()
			{
				string ret = "";
				// The largest whole unit is chosen. 4320 minutes is 3 whole days and uses the days
				// string; 1, 7 and 14 days get their own strings. 1080 minutes is not whole days
				// but is 18 whole hours. 90 minutes falls through to minutes. A nonzero span under
				// one minute yields an empty string.
				int days = (int)_span.TotalDays;
				if (_span.Ticks == 0)
				{
					ret = string.Format(Localization.Strings.TimeSpanStrings.Item("NMinutes", _culture), 0);
				}
				else if (days > 0 && ((int)_span.TotalMinutes % 1440) == 0)
				{
					switch (days)
					{
						case 1:
							ret = Localization.Strings.TimeSpanStrings.Item("OneDay", _culture);
							break;
						case 7:
							ret = Localization.Strings.TimeSpanStrings.Item("OneWeek", _culture);
							break;
						case 14:
							ret = string.Format(Localization.Strings.TimeSpanStrings.Item("NWeeks", _culture), 2);
							break;
						default:
							ret = string.Format(Localization.Strings.TimeSpanStrings.Item("NDays", _culture), days);
							break;
					}
				}
				else
				{
					int hours = (int)_span.TotalHours;
					if (hours > 0 && _span.Minutes == 0)
					{
						if (hours == 1) ret = Localization.Strings.TimeSpanStrings.Item("OneHour", _culture);
						else ret = string.Format(Localization.Strings.TimeSpanStrings.Item("NHours", _culture), hours);
					}
					else
					{
						int min = (int)_span.TotalMinutes;
						if (min > 0)
						{
							if (min == 1) ret = Localization.Strings.TimeSpanStrings.Item("OneMinute", _culture);
							else ret = string.Format(Localization.Strings.TimeSpanStrings.Item("NMinutes", _culture), min);
						}
					}
				}
				return ret;
			}
		}
		#endregion
	}
}
