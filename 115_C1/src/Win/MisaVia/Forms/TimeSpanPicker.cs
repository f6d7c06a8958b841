using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.MisaVia.Localization;
using System.Globalization;

namespace C1.Win.MisaVia.Forms
{
	/// <summary>
	/// Provides an ability to pick a time interval.
	/// </summary>
	internal class TimeSpanPicker : LocalizedCombo
	{
		#region ** fields

		private static List<string> _keyWords;

		#endregion

		#region ** ctor

		static TimeSpanPicker()
		{
			_keyWords = new List<string>();
			_keyWords.Add("Minute");
			_keyWords.Add("Minutes");
			_keyWords.Add("Hour");
			_keyWords.Add("Hours");
			_keyWords.Add("Day");
			_keyWords.Add("Days");
			_keyWords.Add("Week");
			_keyWords.Add("Weeks");
		}

		/// <summary>
		/// Initializes a new instance of TimeSpanPicker ComboBox.
		/// </summary>
		public TimeSpanPicker()
		{
			_defaultFormat = "";
			this.DropDownStyle = ComboBoxStyle.DropDown;
		}

		#endregion

		#region ** overrides

		/// <summary>
		/// Initializes the control, setting up localization and default options.
		/// </summary>
		public override void Initialize()
		{
			Initialize(true);
		}

		#endregion

		#region ** initialization

		/// <summary>
		/// Initializes the component and fills with options.
		/// </summary>
		internal void Initialize(bool zeroIsValid)
		{
			base.Initialize();

			int[] minutesNumber;
			if (zeroIsValid)
			{
				// init minute interval numbers
				minutesNumber = new int[] { 0, 5, 10, 15, 30, 60, 120, 180, 240, 300, 360, 420, 480, 540, 600, 660, 720, 1080,
										1440, 2880, 4320, 5760, 10080, 20160 };
			}
			else
			{
				// init minute interval numbers
				minutesNumber = new int[] { 5, 10, 15, 30, 60, 120, 180, 240, 300, 360, 420, 480, 540, 600, 660, 720, 1080,
										1440, 2880, 4320, 5760, 10080, 20160 };
			}

			// add the combo values
			foreach (int minute in minutesNumber)
			{
				Items.Add(new TimeInterval(TimeSpan.FromMinutes(minute), Culture));
			}
		}

		#endregion

		#region ** properties

		/// <summary>
		/// Gets or sets the selected interval value.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TimeSpan SelectedInterval
		{
			get
			{
				if (DesignMode)
					return TimeSpan.FromMinutes(5);
				// The caption is normalized before parsing so typed text without a space between
				// number and unit is accepted.
				UpdateCaption();
				return new TimeInterval(Text, Culture)._span;
			}
			set
			{
				foreach (TimeInterval item in Items)
				{
					// A preset item is selected only on an exact match; other values are shown as
					// text alone.
					if (item._span == value)
					{
						SelectedItem = item;
						Text = item.ToString();
						return;
					}
				}
				Text = new TimeInterval(value, Culture).ToString();
			}
		}

		#endregion

		#region ** internals

		/// <summary>
		/// Validates the control contents.
		/// </summary>
		internal bool Validate(bool zeroIsValid)
		{
			try
			{
				// Any parse failure from the constructor is reported as invalid rather than
				// thrown.
				UpdateCaption();
				TimeInterval tmpInt = new TimeInterval(Text, Culture);
				if (!zeroIsValid && tmpInt._span.Ticks == 0)
					return false;
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Validates the control contents.
		/// </summary>
		internal bool Validate()
		{
			return Validate(true);
		}

		private void UpdateCaption()
		{
			string str = this.Text;

			// Only text without a space is reformatted, so "15Minutes" becomes "15 Minutes" before
			// parsing, while text that already has a space is left as typed.
			if (str.Split(new char[] { ' ' }).Length < 2)
			{
				// The singular form of each unit is tried before its plural, so where the plural
				// ends with the singular, typed plural text matches the singular word first.
				foreach (string item in TimeSpanPicker._keyWords)
				{
					string strInLang = Strings.TimeSpanStrings.Item(item, Culture);
					if (str.EndsWith(strInLang))
					{
						// IndexOf finds the first occurrence of the unit word, which may lie
						// before the trailing match; the number part is everything in front of it.
						str = str.Substring(0, str.IndexOf(strInLang));
						str = str.Trim();
						str += " " + strInLang;

						this.Text = str;
						return;
					}
				}
			}
		}

		#endregion

		#region ** event handlers

		protected override void OnLostFocus(EventArgs e)
		{
			// Normalizing the text here makes what the user typed display in the standard "value
			// unit" form after leaving the box.
			UpdateCaption();
			base.OnLostFocus(e);
		}

		#endregion

		#region ** nested class

		/// <summary>
		/// Represents a time interval value with its localized text.
		/// </summary>
		private class TimeInterval
		{
			#region bag

			// corresponding timespan
			public TimeSpan _span;
			// culture to use
			private CultureInfo _c;

			#endregion

			#region ctors

			/// <summary>
			/// Initializes a new instance of <see cref="TimeInterval"/> class.
			/// </summary>
			public TimeInterval(TimeSpan span, CultureInfo culture)
			{
				_span = span;
				_c = culture;
			}

			/// <summary>
			/// Initializes a new instance of <see cref="TimeInterval"/> class.
			/// </summary>
			/// <param name="str">String in a form 'Value Interval' i.e. 15 Minutes</param>
			public TimeInterval(string str, CultureInfo culture)
			{
				_c = culture;
				// A plus sign counts as a separator, so "15+Minutes" parses like "15 Minutes".
				str = str.Replace('+', ' ').TrimStart(new char[0]);
				// Empty input means a zero interval instead of an error.
				if (string.IsNullOrEmpty(str))
				{
					_span = new TimeSpan(0);
					return;
				}
				// Text must start with a digit, so negative values are rejected.
				if (!Char.IsDigit(str[0]))
					throw new ArgumentException();

				string[] tmpArr = str.Split(new char[] { ' ' });
				int tmpVal;
				if (int.TryParse(tmpArr[0], NumberStyles.Integer, _c, out tmpVal))
				{
					if (tmpArr.Length > 1)
					{
						// Unit words are matched by substring anywhere in the text, checked in the
						// order minutes, hours, days, weeks; the first match wins, so a localized
						// unit word that contains another can be read as the earlier unit.
						if (str.Contains(Strings.TimeSpanStrings.Item("Minute", _c)) || str.Contains(Strings.TimeSpanStrings.Item("Minutes", _c)))
							_span = TimeSpan.FromMinutes(tmpVal);
						else if (str.Contains(Strings.TimeSpanStrings.Item("Hour", _c)) || str.Contains(Strings.TimeSpanStrings.Item("Hours", _c)))
							_span = TimeSpan.FromHours(tmpVal);
						else if (str.Contains(Strings.TimeSpanStrings.Item("Day", _c)) || str.Contains(Strings.TimeSpanStrings.Item("Days", _c)))
							_span = TimeSpan.FromDays(tmpVal);
						else if (str.Contains(Strings.TimeSpanStrings.Item("Week", _c)) || str.Contains(Strings.TimeSpanStrings.Item("Weeks", _c)))
							_span = TimeSpan.FromDays(tmpVal * 7);
						else
							throw new ArgumentException();
					}
					else
					{
						// A bare number with no unit is taken as minutes.
						_span = TimeSpan.FromMinutes(tmpVal);
					}
				}
				else
				{
					throw new ArgumentException();
				}
			}

			#endregion

			#region ** overrides

			/// <summary>
			/// Returns the interval in a form [amount] [spec],
			/// i.e. "3 days"
			/// </summary>
			public override string ToString()
			{
				string str = "";
				int num = (int)_span.TotalDays;

				if (_span.Ticks == 0)
				{
					str = string.Format(Strings.TimeSpanStrings.Item("NMinutes", _c), 0);
				}
				else if (num > 0 && (int)_span.TotalMinutes % 1440 == 0)
				{
					if (num == 1)
						str = Strings.TimeSpanStrings.Item("OneDay", _c);
					else if (num == 7)
						str = Strings.TimeSpanStrings.Item("OneWeek", _c);
					else if (num == 14)
						str = string.Format(Strings.TimeSpanStrings.Item("NWeeks", _c), 2);
					else
						str = string.Format(Strings.TimeSpanStrings.Item("NDays", _c), num);
				}
				else if (((int)_span.TotalHours) > 0 && _span.Minutes == 0)
				{
					num = (int)_span.TotalHours;
					if (num == 1)
						str = Strings.TimeSpanStrings.Item("OneHour", _c);
					else
						str = string.Format(Strings.TimeSpanStrings.Item("NHours", _c), num);
				}
				else
				{
					// Seconds are truncated; an interval shorter than one minute but above zero
					// yields an empty string.
					num = (int)_span.TotalMinutes;
					if (num > 0)
					{
						if (num == 1)
							str = Strings.TimeSpanStrings.Item("OneMinute", _c);
						else
							str = string.Format(Strings.TimeSpanStrings.Item("NMinutes", _c), num);
					}
				}

				return str;
			}

			#endregion
		}

		#endregion
	}
}
