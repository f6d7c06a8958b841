/*
 * Breaks a date/time format into a row of display segments and lets the user edit a DateTime value
 * one segment at a time from the keyboard of a text control. SetFormat expands a format type or
 * one-letter standard format with the control's culture, then scans the pattern into DTField
 * objects that all share one DateTimeInfo, so SetFormat has to run before SetData, GetData or any
 * key handling. SetData decodes a value into that shared record; the selected field edits a
 * private working copy and writes it back through Update, which re-encodes with the calendar and
 * decodes again. UpdateText rebuilds the whole text from every field in order, which also
 * refreshes each field's Start and Length, and then selects the current field. The key handlers
 * move the selection among selectable fields and pass typed characters to the selected field,
 * whose result decides whether the selection advances.
 */
namespace C1.Win.GaldaZo
{
	using System;
	using System.Collections;
	using System.Text;
	using System.Globalization;
	using System.Windows.Forms;

	/// <summary>
	/// Holds the parsed field list, the shared DateTimeInfo and the current selection for one
	/// control; whenever a field is selected, _selectedIndex is its position in _fields and the
	/// navigation methods search from there.
	/// </summary>
	internal class DateTimeInputHelper
	{
		private const int MaxYear = 9998;

		/// <summary>
		/// Upper bound used by the year carries in IncDate, DayOfMonthField, MonthField and the
		/// non-Japanese branch of YearField.Inc; at this year those steps stop (or, in YearField,
		/// may loop) instead of going further.
		/// </summary>
		internal static int GetMaxYear()
		{
			return 9998;
		}
		/// <summary>
		/// Default for MinShortYear; YearField treats a four-digit entry below this value as a
		/// two-digit year. The setter keeps it within 1..1000.
		/// </summary>
		private int _minShortYear = 300;
		/// <summary>
		/// When true, stepping a field past its range wraps inside that field; when false the step
		/// carries into the next larger unit, e.g. minute 59 to 0 also adds an hour.
		/// </summary>
		private bool _wrapDateTimeFields = true;
		/// <summary>
		/// When true, a field that reports its entry complete hands the selection to the next
		/// selectable field in OnKeyPress.
		/// </summary>
		private bool _autoChangePosition = true;
		/// <summary>
		/// Passed as the loop flag when OnKeyPress advances, so completing the last field wraps to
		/// the first only when this is set.
		/// </summary>
		private bool _loopPosition;

		private IGaldaZoControl _control;
		/// <summary>
		/// Gate for the key and text-change handlers; SetData turns it on and SetFormat turns it
		/// off.
		/// </summary>
		private bool _active;
		/// <summary>
		/// DTField objects in display order, rebuilt by every SetFormat call; it includes
		/// non-selectable constants and separators.
		/// </summary>
		private ArrayList _fields;
		/// <summary>
		/// Record shared by every field in _fields; a new one is created per SetFormat, so
		/// MinShortYear and the wrap setting are copied into it from this class's fields.
		/// </summary>
		private DateTimeInfo _dti;
		/// <summary>
		/// True while the helper writes the control text itself, so OnTextChanged can ignore that
		/// change.
		/// </summary>
		private bool _changeLocked;
		private int _selectedIndex;
		private DTField _selectedField;

		/// <summary>
		/// Only controls implementing IGaldaZoControl are accepted; any other throws
		/// ArgumentException naming the control parameter.
		/// </summary>
		internal DateTimeInputHelper(Control control)
		{
			if (!(control is IGaldaZoControl))
			{
				throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");
			}
			_control = (IGaldaZoControl)control;
		}

		internal bool Active
		{
			get
			{
				return _active;
			}
			set
			{
				_active = value;
				// Deactivating drops the selected field's unsaved working value with Cancel, which
				// does not write it to DTI, and clears the selection.
				if (!_active && _selectedField != null)
				{
					_selectedField.Cancel();
					_selectedField = null;
				}
			}
		}

		internal int MinShortYear
		{
			get
			{
				return _minShortYear;
			}
			set
			{
				// Clamped to 1..1000, e.g. 0 becomes 1 and 1500 becomes 1000; the result is also
				// pushed into the live DateTimeInfo so no new SetFormat is needed.
				if (value < 1)
				{
					_minShortYear = 1;
				}
				else
				{
					if (value > 1000)
					{
						_minShortYear = 1000;
					}
					else
					{
						_minShortYear = value;
					}
				}
				if (_dti != null)
				{
					_dti.MinShortYear = _minShortYear;
				}
			}
		}
		internal bool WrapDateTimeFields
		{
			get
			{
				return _wrapDateTimeFields;
			}
			set
			{
				_wrapDateTimeFields = value;
				// Pushed into the live DateTimeInfo so the fields use the new behaviour on their
				// next step.
				if (_dti != null)
				{
					_dti.WrapDateTimeFields = value;
				}
			}
		}
		internal bool AutoChangePosition
		{
			get
			{
				return _autoChangePosition;
			}
			set
			{
				_autoChangePosition = value;
			}
		}
		internal bool LoopPosition
		{
			get
			{
				return _loopPosition;
			}
			set
			{
				_loopPosition = value;
			}
		}

		/// <summary>
		/// Rebuilds the field list from a format type, using customFormat only for CustomFormat;
		/// returns false for an unrecognised type and keeps the old fields, though the helper is
		/// inactive either way. On success the DateTimeInfo is replaced, so the value must be
		/// loaded again with SetData.
		/// </summary>
		internal bool SetFormat(FormatTypeEnum formatType, string customFormat)
		{
			// Set directly rather than through Active, because the old field list and selection
			// are discarded below anyway.
			_active = false;
			#region Process formatType
			switch (formatType)
			{
				case FormatTypeEnum.DefaultFormat:
				case FormatTypeEnum.ShortDateLongTime:
					customFormat = "G";
					break;
				case FormatTypeEnum.GeneralDate:
				case FormatTypeEnum.ShortDateShortTime:
					customFormat = "g";
					break;
				case FormatTypeEnum.CustomFormat:
					// An empty custom pattern falls back to "G", the short date plus long time
					// pattern.
					if (Util.IsStringEmpty(customFormat))
					{
						customFormat = "G";
					}
					break;
				case FormatTypeEnum.LongDate:
					customFormat = "D";
					break;
				case FormatTypeEnum.MediumDate:
					// MediumDate and MediumTime use fixed custom patterns instead of culture
					// patterns.
					customFormat = "dd-MMM-yy";
					break;
				case FormatTypeEnum.ShortDate:
					customFormat = "d";
					break;
				case FormatTypeEnum.LongTime:
					customFormat = "T";
					break;
				case FormatTypeEnum.MediumTime:
					customFormat = "hh:mm tt";
					break;
				case FormatTypeEnum.ShortTime:
					customFormat = "t";
					break;
				case FormatTypeEnum.LongDateShortTime:
					customFormat = "f";
					break;
				case FormatTypeEnum.LongDateLongTime:
					customFormat = "F";
					break;
				case FormatTypeEnum.MonthAndDay:
					customFormat = "m";
					break;
				case FormatTypeEnum.DateAndTimeGMT:
					customFormat = "r";
					break;
				case FormatTypeEnum.DateTimeSortable:
					customFormat = "s";
					break;
				case FormatTypeEnum.GMTSortable:
					customFormat = "u";
					break;
				case FormatTypeEnum.LongDateTimeGMT:
					customFormat = "U";
					break;
				case FormatTypeEnum.YearAndMonth:
					customFormat = "y";
					break;
				default:
					return false;
			}
			#endregion

			// Patterns come from the control's culture, so the same format type can produce a
			// different field order per culture, such as day before month.
			DateTimeFormatInfo dtFormat = _control.GetCultureInfo().DateTimeFormat;

			#region Process standard date format string
			// Only one-character strings count as standard formats; a one-character string not
			// listed here, such as "h", stays a custom pattern and is parsed as a single
			// specifier. 'U' and 'F' both use the full date/time pattern.
			if (customFormat.Length == 1)
			{
				switch (customFormat[0])
				{
					case 'D':
						customFormat = dtFormat.LongDatePattern;
						break;
					case 'd':
						customFormat = dtFormat.ShortDatePattern;
						break;
					case 'F':
						customFormat = dtFormat.FullDateTimePattern;
						break;
					case 'f':
						customFormat = dtFormat.LongDatePattern + " " + dtFormat.ShortTimePattern;
						break;
					case 'g':
						customFormat = dtFormat.ShortDatePattern + " " + dtFormat.ShortTimePattern;
						break;
					case 'G':
						customFormat = dtFormat.ShortDatePattern + " " + dtFormat.LongTimePattern;
						break;
					case 'm':
					case 'M':
						customFormat = dtFormat.MonthDayPattern;
						break;
					case 'r':
					case 'R':
						customFormat = dtFormat.RFC1123Pattern;
						break;
					case 's':
						customFormat = dtFormat.SortableDateTimePattern;
						break;
					case 't':
						customFormat = dtFormat.ShortTimePattern;
						break;
					case 'T':
						customFormat = dtFormat.LongTimePattern;
						break;
					case 'u':
						customFormat = dtFormat.UniversalSortableDateTimePattern;
						break;
					case 'U':
						customFormat = dtFormat.FullDateTimePattern;
						break;
					case 'y':
					case 'Y':
						customFormat = dtFormat.YearMonthPattern;
						break;
				}
			}
			#endregion

			// The pattern is consumed from the front: each pass builds one field (several for 'z')
			// and then removes the pos characters it used.
			StringBuilder dateTimeFormat = new StringBuilder(customFormat);
			StringBuilder text = new StringBuilder(30);
			_fields = new ArrayList(30);
			// Fresh record with the current MinShortYear and wrap settings; ZonePresent and
			// DayBeforeMonth are reset so they reflect only this pattern.
			_dti = new DateTimeInfo(_minShortYear, _wrapDateTimeFields);
			_dti.ZonePresent = false;
			_dti.DayBeforeMonth = false;

			int count, pos;
			// Bit mask of date parts seen: 1 for day of month, 2 for month, 4 for year.
			int isDateInited = 0;
			while (dateTimeFormat.Length > 0)
			{
				#region Remove single quoted %
				// A '%' before a specifier letter is dropped so "%d" parses as the 'd' specifier;
				// before any other character the '%' stays and becomes literal text.
				if (dateTimeFormat[0] == '%' && dateTimeFormat.Length > 1)
				{
					char ch = dateTimeFormat[1];
					if (ch == 'd' || ch == 'D' || ch == 't' || ch == 'T' || ch == 'f' || ch == 'F' || ch == 'g' || ch == 'G'
						|| ch == 'h' || ch == 'H' || ch == 'm' || ch == 'M' || ch == 'r' || ch == 'R' || ch == 's' || ch == 'u'
						|| ch == 'U' || ch == 'y' || ch == 'Y' || ch == 'z' || ch == 'E')
					{
						dateTimeFormat.Remove(0, 1);
					}
				}
				#endregion

				count = dateTimeFormat.Length;
				if (count == 0)
				{
					break;
				}
				// pos counts how many pattern characters the current specifier consumes; each case
				// extends it over the repeated letter.
				pos = 1;
				DTField field;
				switch (dateTimeFormat[0])
				{
					case 'd':
						while (pos < count && dateTimeFormat[pos] == 'd')
						{
							pos++;
						}
						// One or two 'd' give the numeric day (two with a leading zero) and set
						// the day bit; three or more give the weekday name, abbreviated only for
						// exactly three. Weekday fields are never selectable.
						if (pos < 3)
						{
							field = new DayOfMonthField(pos == 2);
							isDateInited |= 0x0001;
						}
						else
						{
							field = new DayOfWeekField(pos == 3);
						}
						break;
					case 'f':
						// Stops at seven letters, the seven decimal digits of ticks in a second,
						// so "ffffffff" yields a seven-digit field followed by a one-digit field.
						while (pos < count && pos < 7 && dateTimeFormat[pos] == 'f')
						{
							pos++;
						}
						field = new FractionField(pos);
						break;
					case 'g':
						while (pos < count && dateTimeFormat[pos] == 'g')
						{
							pos++;
						}
						// A '.' directly after the era letters is consumed with them and passed as
						// the third EraField argument; the field is selectable only when the edit
						// calendar is a JapaneseCalendarEx.
						bool showGannen = pos < count && dateTimeFormat[pos] == '.';
						field = new EraField(_control.GetEditCalendar() is JapaneseCalendarEx, pos > 1, showGannen);
						if (showGannen)
						{
							pos++;
						}
						break;
					case 'E':
						while (pos < count && dateTimeFormat[pos] == 'E')
						{
							pos++;
						}
						// Any run of 'E' gives a four-digit year field with its third flag set;
						// unlike 'y' it does not set the year bit, so it does not count toward
						// AllowDateInc.
						field = new YearField(true, false, true);
						break;
					case 'h':
						while (pos < count && dateTimeFormat[pos] == 'h')
						{
							pos++;
						}
						// 'h' is the 12-hour clock and 'H' the 24-hour clock; two or more letters
						// add a leading zero.
						field = new HourField(false, pos > 1);
						break;
					case 'H':
						while (pos < count && dateTimeFormat[pos] == 'H')
						{
							pos++;
						}
						field = new HourField(true, pos > 1);
						break;
					case 'm':
						while (pos < count && dateTimeFormat[pos] == 'm')
						{
							pos++;
						}
						field = new MinuteField(pos > 1);
						break;
					case 'M':
						// Capped at four letters: one or two give a numeric month, three the
						// abbreviated name and four the full name, so "MMMMM" yields a full-name
						// field followed by a one-digit field.
						while (pos < count && pos < 4 && dateTimeFormat[pos] == 'M')
						{
							pos++;
						}
						if (pos < 3)
						{
							field = new MonthField(true, pos > 1, false);
						}
						else
						{
							field = new MonthField(false, false, pos == 3);
						}
						// A day field seen earlier in the pattern means the day comes first, which
						// changes how DayOfMonthField limits and interprets typed days.
						if ((isDateInited & 0x0001) != 0)
						{
							_dti.DayBeforeMonth = true;
						}
						isDateInited |= 0x0002;
						break;
					case 's':
						while (pos < count && dateTimeFormat[pos] == 's')
						{
							pos++;
						}
						field = new SecondField(pos > 1);
						break;
					case 't':
						while (pos < count && dateTimeFormat[pos] == 't')
						{
							pos++;
						}
						field = new AMPMField(pos == 1);
						break;
					case 'y':
						while (pos < count && pos < 4 && dateTimeFormat[pos] == 'y')
						{
							pos++;
						}
						// "yyy" is narrowed to two characters, so it becomes a padded two-digit
						// field followed by a separate one-'y' field; four letters give a
						// four-digit year.
						if (pos == 3)
						{
							pos = 2;
						}
						if (pos < 4)
						{
							field = new YearField(false, pos > 1);
						}
						else
						{
							field = new YearField(true, false);
						}
						isDateInited |= 0x0004;
						break;
					case 'z':
						while (pos < count && dateTimeFormat[pos] == 'z')
						{
							pos++;
						}
						// 'z' always yields a sign field and an hour field ("zz" pads the hour);
						// three or more letters also add a ":" constant and a minute field. Fields
						// added inside this case get DTI here because only the last one is handled
						// after the switch.
						field = new TimeZoneSignField();
						field.DTI = _dti;
						_fields.Add(field);
						field = new TimeZoneHourField(pos > 1);
						if (pos > 2)
						{
							field.DTI = _dti;
							_fields.Add(field);
							_fields.Add(new ConstantField(":"));
							field = new TimeZoneMinuteField();
						}
						_dti.ZonePresent = true;
						break;
					case ':':
						// Separators are drawn from the culture at display time rather than copied
						// from the pattern.
						field = new TimeSeparatorField();
						break;
					case '/':
						field = new DateSeparatorField();
						break;
					default:
						#region Process text characters in formatting string
						// Collects literal text up to the next specifier character; the first
						// character is taken literally whatever it is, so every pass consumes at
						// least one character.
						text.Length = 0;
						pos = 0;
						while (pos < count)
						{
							char c = dateTimeFormat[pos];
							if (pos > 0)
							{
								if (c == 'd' || c == 'f' || c == 'g' || c == 'h' || c == 'H' || c == 'm' || c == 'M' || c == 's'
									|| c == 't' || c == 'y' || c == 'z' || c == ':' || c == '/' || c == '%' || c == 'E')
								{
									break;
								}
							}
							pos++;
							// A backslash takes the next character verbatim; a backslash at the
							// very end is kept as text.
							if (c == '\\' && pos < count)
							{
								text.Append(dateTimeFormat[pos]);
								pos++;
							}
							else
							{
								// Text in double or single quotes is copied without the quotes,
								// and an unterminated quote takes the rest of the pattern; "'at'
								// h" gives a constant "at " followed by an hour field.
								if (c == '"')
								{
									while (pos < count && dateTimeFormat[pos] != '"')
									{
										text.Append(dateTimeFormat[pos]);
										pos++;
									}
									if (pos < count)
									{
										pos++;
									}
								}
								else
								{
									if (c == '\'')
									{
										while (pos < count && dateTimeFormat[pos] != '\'')
										{
											text.Append(dateTimeFormat[pos]);
											pos++;
										}
										if (pos < count)
										{
											pos++;
										}
									}
									else
									{
										text.Append(c);
									}
								}
							}
						}
						field = new ConstantField(text.ToString());
						#endregion
						break;
				}
				// Every field reads and writes the same DateTimeInfo, which is how an edit in one
				// field shows up in the others.
				field.DTI = _dti;
				_fields.Add(field);
				dateTimeFormat.Remove(0, pos);
			}

			// Day, month and year must all be present; otherwise IncDate and DecDate do nothing,
			// so time fields stepping past midnight do not move the date.
			_dti.AllowDateInc = (isDateInited == 0x0007);
			// Read by EraField and YearField to decide whether stepping past the last value starts
			// again from the first.
			_dti.AllowLoop = GetAllowLoop();
			_selectedField = null;
			return true;
		}
		/// <summary>
		/// Returns true unconditionally, so SetFormat always sets AllowLoop.
		/// </summary>
		protected internal bool GetAllowLoop()
		{
			return true;
		}

		/// <summary>
		/// Saves and restores the previous lock in finally, so nested calls and exceptions leave
		/// _changeLocked as it was.
		/// </summary>
		private void SetText(string value)
		{
			bool changeLockedOld = _changeLocked;
			_changeLocked = true;
			try
			{
				_control.SetText(value);
			}
			finally
			{
				_changeLocked = changeLockedOld;
			}
		}
		/// <summary>
		/// Each field appends its own text and records Start and Length, so selection positions are
		/// valid only after this runs. With a selected field its span is selected; otherwise the
		/// caret goes to position 0.
		/// </summary>
		internal void UpdateText()
		{
			StringBuilder sb = new StringBuilder(60);
			int count = _fields.Count;
			for (int pos = 0; pos < count; pos++)
			{
				((DTField)_fields[pos]).GetText(sb);
			}
			SetText(sb.ToString());
			if (_selectedField != null)
			{
				_control.Select(_selectedField.Start, _selectedField.Length);
			}
			else
			{
				_control.Select(0, 0);
			}
		}

		#region Navigation

		/// <summary>
		/// Selects the first selectable field and calls Enter so it snapshots DTI. It does not
		/// leave the previous field itself; the calls in this class leave or cancel it first. With
		/// no selectable field the selection becomes null.
		/// </summary>
		internal void GoToFirstField(bool updateText)
		{
			bool found = false;
			int count = _fields.Count;
			for (int pos = 0; pos < count; pos++)
			{
				_selectedField = (DTField)_fields[pos];
				if (_selectedField.IsSelectable)
				{
					_selectedIndex = pos;
					_selectedField.Enter();
					found = true;
					break;
				}
			}
			if (!found)
			{
				_selectedField = null;
			}
			if (updateText)
			{
				UpdateText();
			}
		}
		/// <summary>
		/// Mirror of GoToFirstField, scanning from the end.
		/// </summary>
		internal void GoToLastField(bool updateText)
		{
			bool found = false;
			for (int pos = _fields.Count - 1; pos >= 0; pos--)
			{
				_selectedField = (DTField)_fields[pos];
				if (_selectedField.IsSelectable)
				{
					_selectedIndex = pos;
					_selectedField.Enter();
					found = true;
					break;
				}
			}
			if (!found)
			{
				_selectedField = null;
			}
			if (updateText)
			{
				UpdateText();
			}
		}
		/// <summary>
		/// Leaving commits the current field through Update(true) before the search. Returns false
		/// when no later selectable field exists and loop is off; the left field then stays in
		/// _selectedField without Enter, which OnKeyPress follows with another Enter. With loop on
		/// it returns true through GoToFirstField.
		/// </summary>
		private bool GoToNextField(bool loop)
		{
			if (_selectedField != null)
			{
				_selectedField.Leave();
				for (int pos = _selectedIndex + 1; pos < _fields.Count; pos++)
				{
					if (((DTField)_fields[pos]).IsSelectable)
					{
						_selectedField = (DTField)_fields[pos];
						_selectedIndex = pos;
						_selectedField.Enter();
						return true;
					}
				}
			}
			if (loop)
			{
				GoToFirstField(false);
				return true;
			}
			return false;
		}
		/// <summary>
		/// Mirror of GoToNextField going backwards, wrapping to the last field when loop is set.
		/// </summary>
		private bool GoToPreviousField(bool loop)
		{
			if (_selectedField != null)
			{
				_selectedField.Leave();
				for (int pos = _selectedIndex - 1; pos >= 0; pos--)
				{
					if (((DTField)_fields[pos]).IsSelectable)
					{
						_selectedField = (DTField)_fields[pos];
						_selectedIndex = pos;
						_selectedField.Enter();
						return true;
					}
				}
			}
			if (loop)
			{
				GoToLastField(false);
				return true;
			}
			return false;
		}
		internal bool CanGoLeft()
		{
			// With the whole text selected and at least two fields, moving left is allowed
			// regardless of position; otherwise it depends only on the selected index, which
			// counts all fields, selectable or not.
			if (_control.GetSelLength() == _control.GetText().Length && _fields != null && _fields.Count > 1)
			{
				return true;
			}
			return (_selectedIndex - 1 >= 0);
		}
		internal bool CanGoRight()
		{
			// Counts any later field, including constants and separators.
			return (_selectedIndex + 1 < _fields.Count);
		}
		/// <summary>
		/// Maps a caret position to a field using the Start/Length values from the last UpdateText;
		/// a position at a field's end belongs to that field. With "12/31" and a two-character
		/// month, positions 0 to 2 pick the month, while 3 falls on the separator, which is not
		/// selectable, and moves on to the day. Picking the selected field keeps its edit state; a
		/// position past every field changes nothing.
		/// </summary>
		internal void AdjustSelection(int selStart)
		{
			int start = 0;
			for (int pos = 0; pos < _fields.Count; pos++)
			{
				DTField field = (DTField)_fields[pos];
				start += field.Length;
				if (selStart <= start && field.IsSelectable)
				{
					if (_selectedField != null)
					{
						if (_selectedField.Equals(field))
						{
							break;
						}
						else
						{
							_selectedField.Leave();
						}
					}
					_selectedField = field;
					_selectedIndex = pos;
					_selectedField.Enter();
					break;
				}
			}
			UpdateText();
		}

		#endregion

		/// <summary>
		/// Loads a value: the selected field's edit is discarded, DTI is decoded with the control's
		/// culture and edit calendar, and the helper becomes active. An empty value clears the text
		/// and leaves no field selected; otherwise the first field is selected and the text drawn.
		/// </summary>
		internal void SetData(DateTime value, bool empty)
		{
			_active = true;
			if (_selectedField != null)
			{
				_selectedField.Cancel();
			}
			_dti.SetData(value, _control.GetCultureInfo(), _control.GetEditCalendar());
			if (!empty)
			{
				GoToFirstField(true);
			}
			else
			{
				_selectedField = null;
				SetText("");
			}
		}
		/// <summary>
		/// Update(false) writes the selected field's working value into DTI while keeping its edit
		/// mode, so reading the value does not interrupt typing.
		/// </summary>
		internal DateTime GetData()
		{
			if (_selectedField != null)
			{
				_selectedField.Update(false);
			}
			return _dti.GetData();
		}
		/// <summary>
		/// The text is redrawn even when no field is selected.
		/// </summary>
		internal void Inc()
		{
			if (_selectedField != null)
			{
				_selectedField.Inc();
			}
			UpdateText();
		}
		internal void Dec()
		{
			if (_selectedField != null)
			{
				_selectedField.Dec();
			}
			UpdateText();
		}

		#region Event Handlers

		internal void OnKeyDown(KeyEventArgs e)
		{
			// Ignored while inactive, with Ctrl or Alt, and with Shift on any key other than Tab
			// and Home; such keys are not marked handled.
			if (!_active || (e.Modifiers & (Keys.Control | Keys.Alt)) != 0
				|| ((e.Modifiers & Keys.Shift) == Keys.Shift && e.KeyCode != Keys.Tab && e.KeyCode != Keys.Home))
			{
				return;
			}

			switch (e.KeyCode)
			{
				case Keys.Left:
					// Left and Right pass loop true, so they wrap around the ends.
					GoToPreviousField(true);
					UpdateText();
					e.Handled = true;
					break;
				case Keys.Right:
					GoToNextField(true);
					UpdateText();
					e.Handled = true;
					break;
				case Keys.Tab:
					// With text present, Tab moves between fields, and only stepping past the last
					// (or, with Shift, the first) field clears the selection and moves focus to
					// another control. With empty text it moves focus at once.
					if (!IsStringEmpty())
					{
						if ((e.Modifiers & Keys.Shift) == 0)
						{
							if (!GoToNextField(false))
							{
								_selectedField = null;
								UpdateText();
								_control.TabToNextControl(true, true);
								e.Handled = true;
							}
							else
							{
								UpdateText();
								e.Handled = true;
							}
						}
						else
						{
							if (!GoToPreviousField(false))
							{
								_selectedField = null;
								UpdateText();
								_control.TabToNextControl(false, true);
								e.Handled = true;
							}
							else
							{
								UpdateText();
								e.Handled = true;
							}
						}
					}
					else
					{
						if ((e.Modifiers & Keys.Shift) == 0)
						{
							_control.TabToNextControl(true, true);
							e.Handled = true;
						}
						else
						{
							_control.TabToNextControl(false, true);
							e.Handled = true;
						}
					}
					break;
				case Keys.Delete:
					// When the whole text is selected from position 0, the selected field is left,
					// committing its edit, and the text cleared. Any other Delete only drops the
					// selected field's pending edit; the key is consumed in both cases.
					string currentText = _control.GetText();
					if (currentText != null && _control.GetSelStart() == 0 && currentText.Length == _control.GetSelLength())
					{
						if (_selectedField != null)
						{
							_selectedField.Leave();
							_selectedField = null;
						}
						SetText("");
						e.Handled = true;
					}
					else
					{
						if (_selectedField != null)
						{
							_selectedField.Cancel();
						}
						e.Handled = true;
					}
					break;
				case Keys.Up:
					Inc();
					e.Handled = true;
					break;
				case Keys.Down:
					Dec();
					e.Handled = true;
					break;
				case Keys.Home:
					// Remembers where the current field ends before leaving it; with Shift, the
					// selection then stretches from 0 to that end, e.g. a field at Start 3 with
					// Length 2 gives Select(0, 5).
					int selStart = -1;
					if (_selectedField != null)
					{
						selStart = _selectedField.Start + _selectedField.Length;
						_selectedField.Leave();
					}
					GoToFirstField(true);
					if (e.Modifiers == Keys.Shift && selStart != -1)
					{
						_control.Select(0, selStart);
					}
					e.Handled = true;
					break;
				case Keys.End:
					if (_selectedField != null)
					{
						_selectedField.Leave();
					}
					GoToLastField(true);
					e.Handled = true;
					break;
				case Keys.PageUp:
				case Keys.PageDown:
					// Page keys are consumed without any change.
					e.Handled = true;
					break;
			}
		}
		/// <summary>
		/// Every key press while active is consumed and followed by a redraw, so the control never
		/// inserts characters itself.
		/// </summary>
		internal void OnKeyPress(KeyPressEventArgs e)
		{
			if (!_active)
			{
				return;
			}

			// Typing with nothing selected starts at the first field, without redrawing yet.
			if (_selectedField == null)
			{
				GoToFirstField(false);
			}

			if (_selectedField != null)
			{
				DTKeyPressResult res = _selectedField.OnKeyPress(e);
				// A completed entry moves on only when AutoChangePosition is set. If there is no
				// next field, GoToNextField has already left the current one, so Enter selects it
				// again with a fresh snapshot.
				if (res == DTKeyPressResult.SkipToNext)
				{
					if (AutoChangePosition)
					{
						if (!GoToNextField(LoopPosition))
						{
							if (_selectedField != null)
							{
								_selectedField.Enter();
							}
						}
					}
				}
				else
				{
					// A key the field rejects still advances when the next field begins with it,
					// e.g. typing '/' in the month of "MM/dd" skips over the separator to the day
					// field.
					if (res == DTKeyPressResult.Unhandled
						&& _selectedIndex + 1 < _fields.Count
						&& ((DTField)_fields[_selectedIndex + 1]).StartsWith(e.KeyChar))
					{
						if (!GoToNextField(false))
						{
							if (_selectedField != null)
							{
								_selectedField.Enter();
							}
						}
					}
				}
			}
			UpdateText();
			e.Handled = true;
		}
		/// <summary>
		/// Returns true when inactive, while the helper itself is writing, or when the text is
		/// empty; otherwise redraws the field text over whatever changed it and returns false.
		/// </summary>
		internal bool OnTextChanged()
		{
			if (!_active || _changeLocked)
			{
				return true;
			}
			if (!IsStringEmpty())
			{
				UpdateText();
				return false;
			}
			return true;
		}

		#endregion

		private bool IsStringEmpty()
		{
			return Util.IsStringEmpty(_control.GetText());
		}

		#region Date/Time field infomation structure

		/// <summary>
		/// Shared record of the value being edited: DateTime holds the last value that encoded
		/// successfully, and the component fields hold its parts in the edit calendar's terms,
		/// which the DTField classes change directly before re-encoding.
		/// </summary>
		internal class DateTimeInfo
		{
			internal DateTime DateTime;
			internal TimeSpan GMTOffset;

			internal CultureInfo CultureInfo;
			internal TextInfo TextInfo;
			internal DateTimeFormatInfo DTFormat;
			internal Calendar Calendar;

			internal int Year;
			internal int Month;
			internal int Day;
			internal DayOfWeek DayOfWeek;
			internal int Hour;
			internal int Minute;
			internal int Second;
			/// <summary>
			/// Ticks inside the current second, 0 to 9999999, i.e. seven decimal digits.
			/// </summary>
			internal long Fraction;
			internal int Era;

			// time zone
			internal int ZoneHours;
			/// <summary>
			/// ZoneHours and ZoneMinutes are magnitudes; the sign of the offset is kept in
			/// WesternZone.
			/// </summary>
			internal int ZoneMinutes;

			internal int MinShortYear;
			internal bool WrapDateTimeFields;
			internal bool ZonePresent;
			/// <summary>
			/// Set by SetFormat only when day, month and year fields all exist; gates IncDate and
			/// DecDate.
			/// </summary>
			internal bool AllowDateInc;
			internal bool AllowLoop;
			internal bool WesternZone;
			/// <summary>
			/// True when a day field precedes the month field in the pattern.
			/// </summary>
			internal bool DayBeforeMonth;

			internal DateTimeInfo(int minShortYear, bool wrapDateTimeFields)
			{
				MinShortYear = minShortYear;
				WrapDateTimeFields = wrapDateTimeFields;
			}

			/// <summary>
			/// Takes the calendar from the culture; the other overload takes it from the caller.
			/// Both set the zone offset from the local time zone, but only when the pattern has
			/// zone fields.
			/// </summary>
			internal void SetData(DateTime value, CultureInfo culture)
			{
				CultureInfo = culture;
				TextInfo = culture.TextInfo;
				DTFormat = culture.DateTimeFormat;
				Calendar = DTFormat.Calendar;

				DecodeDateTime(value);
				if (ZonePresent)
				{
					DecodeGMTOffset(TimeZone.CurrentTimeZone.GetUtcOffset(value));
				}
			}

			internal void SetData(DateTime value, CultureInfo culture, Calendar calendar)
			{
				CultureInfo = culture;
				TextInfo = culture.TextInfo;
				DTFormat = culture.DateTimeFormat;

				Calendar = calendar;
				DecodeDateTime(value);
				if (ZonePresent)
				{
					DecodeGMTOffset(TimeZone.CurrentTimeZone.GetUtcOffset(value));
				}
			}
			/// <summary>
			/// With zone fields present, the edited value minus the entered offset is treated as
			/// UTC and converted to local time; e.g. 10:00 entered with +02:00 becomes 08:00 UTC
			/// before conversion. Values with fewer ticks than the constant are returned unchanged.
			/// </summary>
			internal DateTime GetData()
			{
				if (ZonePresent && DateTime.Ticks >= 1728000000000L)
				{
					return DateTime.Subtract(GMTOffset).ToLocalTime();
				}
				return DateTime;
			}

			/// <summary>
			/// Fills every component from the calendar, with Fraction taken as the ticks beyond
			/// whole seconds. If the calendar throws for this value, the record is reset to day 1
			/// of month 1 of year 1 in that calendar instead.
			/// </summary>
			internal void DecodeDateTime(DateTime dateTime)
			{
				DateTime = dateTime;
				try
				{
					Year = Calendar.GetYear(dateTime);
					Month = Calendar.GetMonth(dateTime);
					Day = Calendar.GetDayOfMonth(dateTime);
					DayOfWeek = Calendar.GetDayOfWeek(dateTime);
					Hour = Calendar.GetHour(dateTime);
					Minute = Calendar.GetMinute(dateTime);
					Second = Calendar.GetSecond(dateTime);
					Fraction = dateTime.Ticks % 10000000L;
					Era = Calendar.GetEra(dateTime);
				}
				catch
				{
					DateTime = new DateTime(1, 1, 1, Calendar);
					Year = Calendar.GetYear(DateTime);
					Month = Calendar.GetMonth(DateTime);
					Day = Calendar.GetDayOfMonth(DateTime);
					DayOfWeek = Calendar.GetDayOfWeek(DateTime);
					Hour = Calendar.GetHour(DateTime);
					Minute = Calendar.GetMinute(DateTime);
					Second = Calendar.GetSecond(DateTime);
					Fraction = DateTime.Ticks % 10000000L;
					Era = Calendar.GetEra(DateTime);
				}
			}
			/// <summary>
			/// Splits a signed offset into sign and magnitudes, e.g. -05:30 gives WesternZone true,
			/// ZoneHours 5 and ZoneMinutes 30.
			/// </summary>
			internal void DecodeGMTOffset(TimeSpan gmtOffset)
			{
				GMTOffset = gmtOffset;
				if (gmtOffset.Ticks < 0)
				{
					WesternZone = true;
					ZoneHours = -gmtOffset.Hours;
					ZoneMinutes = -gmtOffset.Minutes;
				}
				else
				{
					WesternZone = false;
					ZoneHours = gmtOffset.Hours;
					ZoneMinutes = gmtOffset.Minutes;
				}
			}

			/// <summary>
			/// Builds the date from the components with zero milliseconds, then adds Fraction back
			/// as raw ticks. The calendar throws for impossible combinations such as day 31 in a
			/// 30-day month; the callers catch that.
			/// </summary>
			internal DateTime EncodeDateTime()
			{
				return new DateTime(Calendar.ToDateTime(Year, Month, Day, Hour, Minute, Second, 0, Era).Ticks + Fraction);
			}
			/// <summary>
			/// Reverses DecodeGMTOffset by negating both parts for western zones.
			/// </summary>
			internal TimeSpan EncodeGMTOffset()
			{
				if (WesternZone)
				{
					return new TimeSpan(-ZoneHours, -ZoneMinutes, 0);
				}
				return new TimeSpan(ZoneHours, ZoneMinutes, 0);
			}

			/// <summary>
			/// Moves the components one day forward in the calendar, carrying into month and year,
			/// only when AllowDateInc is set; on the last day of the last month of the maximum year
			/// nothing changes. Only the components change; the caller's Update re-encodes them.
			/// </summary>
			internal void IncDate()
			{
				if (AllowDateInc)
				{
					if (Day < Calendar.GetDaysInMonth(Year, Month, Era))
					{
						Day++;
					}
					else
					{
						if (Month < Calendar.GetMonthsInYear(Year, Era))
						{
							Day = 1;
							Month++;
						}
						else
						{
							if (Year < GetMaxYear())
							{
								Day = 1;
								Month = 1;
								Year++;
							}
						}
					}
				}
			}
			/// <summary>
			/// Mirror of IncDate; day 1 of month 1 of year 1 stays unchanged.
			/// </summary>
			internal void DecDate()
			{
				if (AllowDateInc)
				{
					if (Day > 1)
					{
						Day--;
					}
					else
					{
						if (Month > 1)
						{
							Month--;
							Day = Calendar.GetDaysInMonth(Year, Month, Era);
						}
						else
						{
							if (Year > 1)
							{
								Year--;
								Month = Calendar.GetMonthsInYear(Year, Era);
								Day = Calendar.GetDaysInMonth(Year, Month, Era);
							}
						}
					}
				}
			}
		}

		#endregion

		#region Date/Time field base class

		/// <summary>
		/// Base of every segment. Enter copies the relevant part of DTI into a private working
		/// value; keys and Inc/Dec change that copy; Update writes it back and re-encodes; Leave
		/// commits, while Cancel drops the copy without writing. GetText records Start and Length
		/// for selection.
		/// </summary>
		internal abstract class DTField
		{
			internal DateTimeInfo DTI;

			/// <summary>
			/// Only selectable fields receive the selection and key presses; ConstantField, the
			/// separators and DayOfWeekField never set this.
			/// </summary>
			internal bool IsSelectable;

			internal int Start;
			internal int Length;

			/// <summary>
			/// While Selected, GetText shows the working value instead of re-reading DTI.
			/// </summary>
			protected internal bool Selected;
			/// <summary>
			/// Set once the user has typed or stepped the value; while set, numeric fields omit
			/// leading zeros so a partial entry such as "1" shows as typed.
			/// </summary>
			protected internal bool EditMode;
			/// <summary>
			/// Set after a leading 0 was typed, so the next digit completes the field.
			/// </summary>
			protected internal bool ZeroMode;

			internal virtual void Enter()
			{
				Selected = true;
				EditMode = false;
				ZeroMode = false;
			}
			internal virtual void Leave()
			{
				Update(true);
				Selected = false;
				EditMode = false;
				ZeroMode = false;
			}
			internal void Cancel()
			{
				Selected = false;
				EditMode = false;
				ZeroMode = false;
			}
			/// <summary>
			/// Re-encodes all components; if they form no valid date (e.g. 30 February) the last
			/// good DTI.DateTime is used instead, discarding every pending component change.
			/// Decoding afterwards normalizes every part, including the weekday. With
			/// cancelEditMode false, EditMode and ZeroMode are kept.
			/// </summary>
			internal virtual void Update(bool cancelEditMode)
			{
				if (cancelEditMode)
				{
					EditMode = false;
				}
				DateTime tempDateTime;
				try
				{
					tempDateTime = DTI.EncodeDateTime();
				}
				catch (Exception)
				{
					tempDateTime = DTI.DateTime;
				}
				DTI.DecodeDateTime(tempDateTime);
				if (cancelEditMode)
				{
					ZeroMode = false;
				}
			}
			internal abstract void GetText(StringBuilder sb);

			internal virtual void Inc()
			{
			}
			internal virtual void Dec()
			{
			}
			/// <summary>
			/// Unhandled lets the helper check whether the key starts the next field.
			/// </summary>
			internal virtual DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				return DTKeyPressResult.Unhandled;
			}

			/// <summary>
			/// Used by the helper's OnKeyPress to decide whether a rejected key belongs to the
			/// following field.
			/// </summary>
			internal virtual bool StartsWith(char c)
			{
				return false;
			}
		}

		#endregion

		/// <summary>
		/// Handled keeps the selection, SkipToNext asks the helper to advance, and Unhandled lets
		/// it test the next field.
		/// </summary>
		internal enum DTKeyPressResult
		{
			Handled,
			Unhandled,
			SkipToNext
		}

		// DTField Fixed Elements

		#region Fixed Elements

		private class ConstantField : DTField
		{
			/// <summary>
			/// Literal text from the pattern; the field is never selectable.
			/// </summary>
			private string _text;

			internal ConstantField(string text)
			{
				_text = text;
			}

			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				sb.Append(_text);
				Length = sb.Length - Start;
			}
			internal override bool StartsWith(char c)
			{
				// Matches the first character case-insensitively with the culture's TextInfo; text
				// that starts with whitespace also matches its first non-whitespace character, so
				// " - " accepts '-'.
				if (Util.IsStringEmpty(_text))
				{
					return false;
				}
				if (c == _text[0] || DTI.TextInfo.ToUpper(c) == DTI.TextInfo.ToUpper(_text[0]))
				{
					return true;
				}
				if (Char.IsWhiteSpace(_text, 0))
				{
					int pos = 1, count = _text.Length;
					while (pos < count && Char.IsWhiteSpace(_text, pos))
					{
						pos++;
					}
					if (pos < count)
					{
						if (c == _text[pos] || DTI.TextInfo.ToUpper(c) == DTI.TextInfo.ToUpper(_text[pos]))
						{
							return true;
						}
					}
				}
				return false;
			}
		}

		private class TimeSeparatorField : DTField
		{
			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				// Read from the culture on every redraw.
				sb.Append(DTI.DTFormat.TimeSeparator);
				Length = sb.Length - Start;
			}
			internal override bool StartsWith(char c)
			{
				string timSep = DTI.DTFormat.TimeSeparator;
				return (!Util.IsStringEmpty(timSep)
					&& (c == timSep[0] || DTI.TextInfo.ToUpper(c) == DTI.TextInfo.ToUpper(timSep[0])));
			}
		}

		private class DateSeparatorField : DTField
		{
			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				sb.Append(DTI.DTFormat.DateSeparator);
				Length = sb.Length - Start;
			}
			internal override bool StartsWith(char c)
			{
				string dateSep = DTI.DTFormat.DateSeparator;
				return (!Util.IsStringEmpty(dateSep)
					&& (c == dateSep[0] || DTI.TextInfo.ToUpper(c) == DTI.TextInfo.ToUpper(dateSep[0])));
			}
		}

		#endregion

		// DTField Components

		#region Era component


		private class EraField : DTField
		{
			/// <summary>
			/// Working era number, read from DTI on Enter and changed by steps and shortcuts.
			/// </summary>
			private int _era;
			private int _initial;
			private bool _longAbbr;
			private bool _engAbbr;
			/// <summary>
			/// Prefix of an era name being typed; shown instead of the era text while non-empty in
			/// edit mode.
			/// </summary>
			private string _numbersCache;

			/// <summary>
			/// The first argument sets selectability; the other two choose which name form
			/// GetEraText returns.
			/// </summary>
			internal EraField(bool selectable, bool longAbbr, bool engAbbr)
			{
				_longAbbr = longAbbr;
				_engAbbr = engAbbr;
				IsSelectable = selectable;
			}
			/// <summary>
			/// Picks the smallest era number above the current one, or, when none exists and
			/// AllowLoop is set, the smallest overall, e.g. eras 1 to 4 with current 4 give 1. The
			/// choice is committed at once with Update(true).
			/// </summary>
			internal override void Inc()
			{
				_numbersCache = "";
				int[] eras = DTI.Calendar.Eras;
				int min = Int32.MaxValue;
				foreach (int e in eras)
				{
					if (e > _era)
					{
						if (e < min)
						{
							min = e;
						}
					}
				}
				if (min == Int32.MaxValue && DTI.AllowLoop)
				{
					foreach (int e in eras)
					{
						if (e < min)
						{
							min = e;
						}
					}
				}
				if (min != Int32.MaxValue)
				{
					base.Inc();
					_era = min;
					EditMode = true;
					Update(true);
				}
			}
			/// <summary>
			/// Picks the largest era number below the current one, wrapping to the largest when
			/// AllowLoop is set.
			/// </summary>
			internal override void Dec()
			{
				_numbersCache = "";
				int[] eras = DTI.Calendar.Eras;
				int max = Int32.MinValue;
				foreach (int era in eras)
				{
					if (era < _era)
					{
						if (era > max)
						{
							max = era;
						}
					}
				}
				if (max == Int32.MinValue && DTI.AllowLoop)
				{
					foreach (int era in eras)
					{
						if (era > max)
						{
							max = era;
						}
					}
				}
				if (max != Int32.MinValue)
				{
					base.Inc();
					_era = max;
					EditMode = true;
					Update(true);
				}
			}
			internal override void Enter()
			{
				base.Enter();
				_era = DTI.Era;
				_initial = DTI.Year;
				_numbersCache = "";
			}
			/// <summary>
			/// Commits only after an edit. For a JapaneseCalendarEx, a date on or after the chosen
			/// era's EndTime is pulled back to that end date at midnight; the base Update then
			/// encodes with the new era and the era is read back from the decoded result.
			/// </summary>
			internal override void Update(bool cancelEditMode)
			{
				if (EditMode)
				{
					if (DTI.Era != _era)
					{
						DTI.Era = _era;
						if ((DTI.Calendar is JapaneseCalendarEx))
						{
							JapaneseCalendarEx JpCalendar = DTI.Calendar as JapaneseCalendarEx;
							EraInfo curEra = JpCalendar.GetEraInfo(_era);
							if (DTI.Year > JpCalendar.GetYear(curEra.EndTime) || (DTI.Year == JpCalendar.GetYear(curEra.EndTime) && DTI.Month > JpCalendar.GetMonth(curEra.EndTime) || (DTI.Year == JpCalendar.GetYear(curEra.EndTime) && DTI.Month == JpCalendar.GetMonth(curEra.EndTime) && DTI.Day >= JpCalendar.GetDayOfMonth(curEra.EndTime))))
							{
								DTI.Year = JpCalendar.GetYear(curEra.EndTime);
								DTI.Month = JpCalendar.GetMonth(curEra.EndTime);
								DTI.Day = JpCalendar.GetDayOfMonth(curEra.EndTime);
								//reset the time
								DTI.Hour = 0;
								DTI.Minute = 0;
								DTI.Second = 0;
							}
						}
					}
					base.Update(cancelEditMode);
					_era = DTI.Era;
				}
			}

			/// <summary>
			/// -1 gives empty text. For a JapaneseCalendarEx the full name is the default, the
			/// symbol name wins when engAbbr is set, and the abbreviated name is used when longAbbr
			/// is not; other calendars ask the culture.
			/// </summary>
			private string GetEraText(int era)
			{
				if (era == -1)
				{
					return "";
				}

				string s;
				if (DTI.Calendar is JapaneseCalendarEx)
				{
					JapaneseCalendarEx jCalendar = (JapaneseCalendarEx)DTI.Calendar;
					s = jCalendar.GetEraInfo(era).EraName;
					if (_engAbbr)
					{
						s = jCalendar.GetEraInfo(era).SymbolEraName;
					}
					else if (!_longAbbr)
					{
						s = jCalendar.GetEraInfo(era).AbbreviatedEraName;
					}
				}
				else
				{
					s = DTI.DTFormat.GetEraName(era);
				}
				return s;
			}
			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				// When not selected the era follows DTI, so redraws after other fields change stay
				// current.
				if (!Selected)
				{
					_era = DTI.Era;
				}
				string s = GetEraText(_era);
				// A partly typed name prefix replaces the era text while editing.
				if (EditMode && _numbersCache != "")
				{
					s = _numbersCache;
				}
				sb.Append(s);
				Length = sb.Length - Start;
			}
			internal override bool StartsWith(char c)
			{
				string s = GetEraText(_era);
				return (!Util.IsStringEmpty(s) && (c == s[0] || DTI.TextInfo.ToUpper(c) == DTI.TextInfo.ToUpper(s[0])));
			}

			/// <summary>
			/// A digit equal to an era number selects that era; nothing is written to DTI until the
			/// field is updated or left.
			/// </summary>
			internal bool EraShortcutNumeric(int eraShortcut)
			{
				if (DTI.Calendar is JapaneseCalendarEx)
				{
					foreach (EraInfo eraInfo in (DTI.Calendar as JapaneseCalendarEx).ErasInfo)
					{
						if (eraInfo.Era == eraShortcut)
						{
							_era = eraShortcut;

							EditMode = true;
							return true;
						}
					}
				}
				return false;
			}

			/// <summary>
			/// Case-insensitive comparison of each era's symbol name with the typed character.
			/// </summary>
			internal bool EraShortcutSymbol(char eraShortcut)
			{
				if (DTI.Calendar is JapaneseCalendarEx)
				{
					foreach (EraInfo eraInfo in (DTI.Calendar as JapaneseCalendarEx).ErasInfo)
					{
						if (string.Compare(eraInfo.SymbolEraName, eraShortcut.ToString(), true) == 0)
						{
							_era = eraInfo.Era;
							EditMode = true;
							return true;
						}
					}
				}
				return false;
			}
			/// <summary>
			/// Digits only try the numeric shortcut; other characters try the symbol shortcut first
			/// and then name prefix matching.
			/// </summary>
			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				#region numbers handling
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					int eraShortcut = int.Parse(e.KeyChar.ToString());
					if (EraShortcutNumeric(eraShortcut))
					{
						return DTKeyPressResult.SkipToNext;
					}
					else
					{
						return DTKeyPressResult.Unhandled;
					}
				}
				//symbol handling
				if (EraShortcutSymbol(e.KeyChar))
				{
					return DTKeyPressResult.SkipToNext;
				}
				#endregion

				//others
				if (DTI.Calendar is JapaneseCalendarEx)
				{
					EraInfo[] erasInfo = (DTI.Calendar as JapaneseCalendarEx).ErasInfo;
					// The typed character extends the cached prefix; the first era whose chosen
					// name form starts with it keeps the prefix (Handled), and an exact full match
					// selects the era, clears the cache and advances. No match returns Unhandled
					// with the cache unchanged.
					string s = _numbersCache + e.KeyChar.ToString();

					foreach (EraInfo temp in erasInfo)
					{
						string curES = temp.EraName;
						if (!_longAbbr)
						{
							curES = temp.AbbreviatedEraName;
						}
						else if (_engAbbr)
						{
							curES = temp.SymbolEraName;
						}

						if (curES.Substring(0, s.Length) == s)
						{
							_numbersCache = s;
							if (_numbersCache == curES)
							{
								_era = temp.Era;
								_numbersCache = "";
								EditMode = true;
								return DTKeyPressResult.SkipToNext;
							}
							else
							{
								EditMode = true;
								return DTKeyPressResult.Handled;
							}
						}
					}
				}
				return DTKeyPressResult.Unhandled;
			}
		}

		#endregion

		#region DayOfWeek component

		/// <summary>
		/// Display only: shows the weekday of DTI, which DecodeDateTime recomputes after every
		/// commit.
		/// </summary>
		private class DayOfWeekField : DTField
		{
			private bool _abbreviated;

			internal DayOfWeekField(bool abbreviated)
			{
				_abbreviated = abbreviated;
			}

			private string GetDayOfWeekText()
			{
				if (!_abbreviated)
				{
					return DTI.DTFormat.GetDayName(DTI.DayOfWeek);
				}
				return DTI.DTFormat.GetAbbreviatedDayName(DTI.DayOfWeek);
			}
			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				sb.Append(GetDayOfWeekText());
				Length = sb.Length - Start;
			}
			internal override bool StartsWith(char c)
			{
				string s = GetDayOfWeekText();
				return (!Util.IsStringEmpty(s) && (c == s[0] || DTI.TextInfo.ToUpper(c) == DTI.TextInfo.ToUpper(s[0])));
			}
		}

		#endregion

		#region DayOfMonth component

		private class DayOfMonthField : DTField
		{
			/// <summary>
			/// Working day; _maxDay is used only to decide when a typed day is complete.
			/// </summary>
			private int _day;
			private int _maxDay;
			private bool _leadingZero;

			internal DayOfMonthField(bool leadingZero)
			{
				_leadingZero = leadingZero;
				IsSelectable = true;
			}
			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				if (!Selected)
				{
					_day = DTI.Day;
				}
				if (!EditMode && _leadingZero && _day < 10)
				{
					sb.Append('0');
				}
				sb.Append(_day);
				Length = sb.Length - Start;
			}
			/// <summary>
			/// When the day precedes the month, the month can still change after the day is typed,
			/// so _maxDay is the longest month of the year (31 in the Gregorian calendar) rather
			/// than the current month's length.
			/// </summary>
			internal override void Enter()
			{
				base.Enter();
				_day = DTI.Day;
				if (!DTI.DayBeforeMonth)
				{
					_maxDay = DTI.Calendar.GetDaysInMonth(DTI.Year, DTI.Month, DTI.Era);
				}
				else
				{
					_maxDay = DTI.Calendar.GetDaysInMonth(DTI.Year, 1, DTI.Era);
					int monthCount = DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era);
					for (int month = 2; month <= monthCount; month++)
					{
						int daysInMonth = DTI.Calendar.GetDaysInMonth(DTI.Year, month, DTI.Era);
						if (_maxDay < daysInMonth)
						{
							_maxDay = daysInMonth;
						}
					}
				}
			}
			internal override void Update(bool cancelEditMode)
			{
				if (EditMode)
				{
					DTI.Day = _day;
					base.Update(cancelEditMode);
					_day = DTI.Day;
				}
			}

			/// <summary>
			/// Past the month's last day the day wraps to 1; without wrapping the month, or at the
			/// last month the year, advances too, so 31 January becomes 1 February. At the maximum
			/// year only the day wraps.
			/// </summary>
			internal override void Inc()
			{
				_day++;
				if (_day > DTI.Calendar.GetDaysInMonth(DTI.Year, DTI.Month, DTI.Era))
				{
					_day = 1;
					if (!DTI.WrapDateTimeFields)
					{
						if (DTI.Month < DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era))
						{
							DTI.Month++;
						}
						else
						{
							if (DTI.Year < GetMaxYear())
							{
								DTI.Month = 1;
								DTI.Year++;
							}
						}
					}
				}
				EditMode = true;
				Update(true);
			}
			/// <summary>
			/// With wrapping off, stepping below 1 moves to the last day of the previous month, or
			/// of the previous year's last month. With wrapping on it goes to the current month's
			/// last day; that branch also clamps a working day beyond the month's length.
			/// </summary>
			internal override void Dec()
			{
				_day--;
				if (_day == 0 && !DTI.WrapDateTimeFields)
				{
					if (DTI.Month > 1)
					{
						DTI.Month--;
					}
					else
					{
						if (DTI.Year > 1)
						{
							DTI.Year--;
							DTI.Month = DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era);
						}
					}
					_day = DTI.Calendar.GetDaysInMonth(DTI.Year, DTI.Month, DTI.Era);
				}
				else
				{
					int maxDay = DTI.Calendar.GetDaysInMonth(DTI.Year, DTI.Month, DTI.Era);
					if (_day == 0 || _day > maxDay)
					{
						_day = maxDay;
					}
				}
				EditMode = true;
				Update(true);
			}
			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					int num = e.KeyChar - '0';
					// Digits accumulate into a two-digit day while editing. A day too large for
					// the current month is still accepted when the day comes first and some month
					// is long enough: typing 3 then 1 in February sets the month to 1, the first
					// month with 31 days.
					int day = _day * 10 + num;
					int maxDay = DTI.Calendar.GetDaysInMonth(DTI.Year, DTI.Month, DTI.Era);
					bool done = false;
					if (EditMode)
					{
						if (day <= maxDay)
						{
							_day = day;
							done = true;
						}
						else
						{
							if (DTI.DayBeforeMonth)
							{
								int monthCount = DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era);
								for (int i = 1; i <= monthCount; i++)
								{
									if (day <= DTI.Calendar.GetDaysInMonth(DTI.Year, i, DTI.Era))
									{
										DTI.Month = i;
										_day = day;
										done = true;
										break;
									}
								}
							}
						}
					}
					// Otherwise the digit starts a new day; a first 0 only sets ZeroMode and
					// waits, so "0" then "5" gives day 5 and advances.
					if (!done)
					{
						if (num > 0 && num <= maxDay)
						{
							_day = num;
						}
						else
						{
							if (num == 0)
							{
								ZeroMode = true;
								return DTKeyPressResult.Handled;
							}
							return DTKeyPressResult.Unhandled;
						}
					}
					EditMode = true;
					// The entry is complete after a leading zero or when another digit could not
					// fit: with _maxDay 31, typing 4 (40 > 31) advances at once, while 3 (30 ≤ 31)
					// waits.
					if (ZeroMode || _day * 10 > _maxDay)
					{
						ZeroMode = false;
						return DTKeyPressResult.SkipToNext;
					}
				}
				else
				{
					// Backspace during an edit ends zero mode, drops the last digit of a day above
					// 10 (23 becomes 2), or otherwise restores the committed day.
					if (e.KeyChar == '\b' && EditMode)
					{
						if (ZeroMode)
						{
							ZeroMode = false;
							EditMode = false;
							return DTKeyPressResult.Handled;
						}
						else
						{
							if (_day > 10)
							{
								_day /= 10;
							}
							else
							{
								EditMode = false;
								_day = DTI.Day;
							}
						}
					}
					else
					{
						return DTKeyPressResult.Unhandled;
					}
				}
				return DTKeyPressResult.Handled;
			}
		}

		#endregion

		#region Month component

		private class MonthField : DTField
		{
			private bool _numeric;
			private bool _leadingZero;
			private bool _abbreviated;
			private int _month;
			/// <summary>
			/// Day at Enter, restored on commit whenever the chosen month is long enough.
			/// </summary>
			private int _startDate;
			/// <summary>
			/// Upper-cased letters typed so far; _flagFirst says a letter sequence is in progress.
			/// </summary>
			private string _stringValue;
			private string[] _monthNames;
			private bool _flagFirst;

			internal MonthField(bool numeric, bool leadingZero, bool abbreviated)
			{
				_numeric = numeric;
				_leadingZero = leadingZero;
				_abbreviated = abbreviated;
				IsSelectable = true;
			}
			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				if (!Selected)
				{
					_month = DTI.Month;
				}
				if (!EditMode && _numeric && _leadingZero && _month < 10)
				{
					sb.Append('0');
				}
				if (_numeric)
				{
					sb.Append(_month);
				}
				else
				{
					sb.Append(_abbreviated ? DTI.DTFormat.GetAbbreviatedMonthName(_month) : DTI.DTFormat.GetMonthName(_month));
				}
				Length = sb.Length - Start;
			}
			internal override void Enter()
			{
				base.Enter();
				_month = DTI.Month;
				_startDate = DTI.Day;
				_flagFirst = false;
				if (!_numeric)
				{
					// Name arrays are upper-cased with the culture's TextInfo so they compare with
					// typed letters upper-cased the same way.
					_monthNames = _abbreviated ? DTI.DTFormat.AbbreviatedMonthNames : DTI.DTFormat.MonthNames;
					TextInfo textInfo = DTI.TextInfo;
					for (int i = 0; i < _monthNames.Length; i++)
					{
						_monthNames[i] = textInfo.ToUpper(_monthNames[i]);
					}
				}
			}
			/// <summary>
			/// Clamps the day to the new month's length, else restores the day from Enter: starting
			/// on 31 January, February 2023 gives 28 and moving on to March gives 31 again.
			/// </summary>
			internal override void Update(bool cancelEditMode)
			{
				if (EditMode)
				{
					DTI.Month = _month;
					int maxDay = DTI.Calendar.GetDaysInMonth(DTI.Year, _month, DTI.Era);
					if (DTI.Day > maxDay)
					{
						DTI.Day = maxDay;
					}
					else
					{
						if (_startDate <= maxDay)
						{
							DTI.Day = _startDate;
						}
					}
					base.Update(cancelEditMode);
					_month = DTI.Month;
					_flagFirst = false;
				}
			}

			/// <summary>
			/// Past the last month wraps to 1, and without wrapping the year advances up to
			/// GetMaxYear.
			/// </summary>
			internal override void Inc()
			{
				_month++;
				if (_month > DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era))
				{
					_month = 1;
					if (!DTI.WrapDateTimeFields)
					{
						if (DTI.Year < GetMaxYear())
						{
							DTI.Year++;
						}
					}
				}
				EditMode = true;
				Update(true);
			}
			/// <summary>
			/// Below 1 goes to the last month of the year, first stepping the year back when
			/// wrapping is off and the year is above 1.
			/// </summary>
			internal override void Dec()
			{
				_month--;
				if (_month == 0)
				{
					if (!DTI.WrapDateTimeFields)
					{
						if (DTI.Year > 1)
						{
							DTI.Year--;
						}
					}
					_month = DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era);
				}
				EditMode = true;
				Update(true);
			}
			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					_flagFirst = false;
					int num = e.KeyChar - '0';
					// Same scheme as days: a digit extends the month while editing if it stays
					// within the year, and the entry completes when another digit could not fit,
					// e.g. with 12 months '1' waits and '2' advances at once.
					int month = _month * 10 + num;
					int maxMonth = DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era);
					if (EditMode && month <= maxMonth)
					{
						_month = month;
					}
					else
					{
						if (num >= 1 && num <= maxMonth)
						{
							_month = num;
						}
						else
						{
							if (num == 0)
							{
								ZeroMode = true;
								return DTKeyPressResult.Handled;
							}
							return DTKeyPressResult.Unhandled;
						}
					}
					EditMode = true;
					if (ZeroMode || _month * 10 > maxMonth)
					{
						ZeroMode = false;
						return DTKeyPressResult.SkipToNext;
					}
				}
				else
				{
					// Letters in a name field build an upper-cased prefix; a prefix matching
					// exactly one month selects it and advances, several matches wait for more
					// letters, and no match restarts the sequence on the next letter. With English
					// names, "J" waits and "JA" picks January.
					if (!_numeric && Char.IsLetter(e.KeyChar))
					{
						if (!_flagFirst)
						{
							_flagFirst = true;
							_stringValue = "";
						}
						_stringValue += DTI.TextInfo.ToUpper(e.KeyChar);
						int maxMonth = DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era);
						int match = 0;
						for (int i = 0; i < maxMonth; i++)
						{
							if (_monthNames[i].StartsWith(_stringValue))
							{
								if (match == 0)
								{
									match = i + 1;
								}
								else
								{
									match = -1;
									break;
								}
							}
						}
						if (match > 0)
						{
							_month = match;
							_flagFirst = false;
							EditMode = true;
							return DTKeyPressResult.SkipToNext;
						}
						else
						{
							if (match == 0)
							{
								_flagFirst = false;
							}
						}
						return DTKeyPressResult.Handled;
					}
					else
					{
						// Backspace first abandons a letter sequence, then behaves like the day
						// field's backspace; outside edit mode it is left unhandled.
						if (e.KeyChar == '\b')
						{
							if (_flagFirst)
							{
								_flagFirst = false;
							}
							else
							{
								if (EditMode)
								{
									if (ZeroMode)
									{
										ZeroMode = false;
										EditMode = false;
										return DTKeyPressResult.Handled;
									}
									else
									{
										if (_month > 10)
										{
											_month /= 10;
										}
										else
										{
											EditMode = false;
											_month = DTI.Month;
										}
									}
								}
								else
								{
									return DTKeyPressResult.Unhandled;
								}
							}
						}
						else
						{
							return DTKeyPressResult.Unhandled;
						}
					}
				}
				return DTKeyPressResult.Handled;
			}
		}

		#endregion

		#region Year component

		private class YearField : DTField
		{
			/// <summary>
			/// Day and month at Enter, restored by CheckDateTime when the new year allows them.
			/// </summary>
			private int _day;
			private int _month;
			private bool _fourDigits;
			private bool _leadingZero;
			/// <summary>
			/// Displayed year text, which also holds the digits typed so far.
			/// </summary>
			private string _numbersCache;
			internal bool _showGannen;

			/// <summary>
			/// fourDigits picks four digits; the third flag changes only how DecodeDateTime formats
			/// the year.
			/// </summary>
			internal YearField(bool fourDigits, bool leadingZero, bool showGannen = false)
			{
				_fourDigits = fourDigits;
				_leadingZero = leadingZero;
				IsSelectable = true;
				_showGannen = showGannen;
			}
			private void DecodeDateTime()
			{
				// With the third flag, year 1 is shown as a fixed single character and other years
				// as at least two digits; otherwise four digits, or the last two digits with
				// optional padding, e.g. 2024 gives "2024" or "24", and 2005 without padding gives
				// "5".
				if (_showGannen)
				{
					_numbersCache = DTI.Year == 1 ? "元" : DTI.Year.ToString("d2");
				}
				else
				{
					if (_fourDigits)
					{
						_numbersCache = DTI.Year.ToString("d4", DTI.CultureInfo);
					}
					else
					{
						if (_leadingZero)
						{
							_numbersCache = (DTI.Year % 100).ToString("d2", DTI.CultureInfo);
						}
						else
						{
							_numbersCache = (DTI.Year % 100).ToString(DTI.CultureInfo);
						}
					}
				}
			}
			/// <summary>
			/// Applies typed digits only during an edit. A two-digit field, or a four-digit entry
			/// below MinShortYear, is treated as a two-digit year and expanded with the calendar's
			/// ToFourDigitYear (2000 if that throws; no expansion for JapaneseCalendarEx). Values
			/// outside 0..99 on that path change nothing: with MinShortYear 300, "250" in a
			/// four-digit field is ignored. Zero is never stored.
			/// </summary>
			private void EncodeDateTime()
			{
				if (EditMode)
				{
					int year = int.Parse(_numbersCache, DTI.CultureInfo);
					if (!_fourDigits || year < DTI.MinShortYear)
					{
						if (year < 0 || year > 99)
						{
							return;
						}
						if (!(DTI.Calendar is JapaneseCalendarEx))
						{
							try
							{
								year = DTI.Calendar.ToFourDigitYear(year);
							}
							catch
							{
								year = 2000;
							}
						}
					}
					if (year > 0)
					{
						DTI.Year = year;
					}

				}
			}
			/// <summary>
			/// Keeps month and day valid for the new year: each is clamped to the year's limits,
			/// else restored from Enter. Starting on 29 February 2024, year 2025 gives 28 and 2028
			/// gives 29 again. Exceptions from the calendar are ignored; the base Update then falls
			/// back to the last valid value.
			/// </summary>
			private void CheckDateTime()
			{
				try
				{
					int maxMonth = DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era);
					if (DTI.Month > maxMonth)
					{
						DTI.Month = maxMonth;
					}
					else
					{
						if (_month <= maxMonth)
						{
							DTI.Month = _month;
						}
					}
					int maxDay = DTI.Calendar.GetDaysInMonth(DTI.Year, DTI.Month, DTI.Era);
					if (DTI.Day > maxDay)
					{
						DTI.Day = maxDay;
					}
					else
					{
						if (_day <= maxDay)
						{
							DTI.Day = _day;
						}
					}
				}
				catch (Exception)
				{
				}
			}

			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				if (!Selected)
				{
					DecodeDateTime();
				}
				sb.Append(_numbersCache);
				Length = sb.Length - Start;
			}

			internal override void Enter()
			{
				base.Enter();
				_day = DTI.Day;
				_month = DTI.Month;
				DecodeDateTime();
			}
			/// <summary>
			/// With cancelEditMode the text is redrawn from the committed year, replacing the typed
			/// digits.
			/// </summary>
			internal override void Update(bool cancelEditMode)
			{
				if (EditMode)
				{
					EncodeDateTime();
					CheckDateTime();
					base.Update(cancelEditMode);
					if (cancelEditMode)
					{
						DecodeDateTime();
					}
				}
			}

			internal override void Inc()
			{
				// Typed digits are applied first so the step starts from what the user sees.
				EncodeDateTime();

				// For a JapaneseCalendarEx with wrapping off, stepping from the era's last year
				// moves into the next era at the day after its StartTime, and with no next era
				// nothing changes. Other calendars stop at GetMaxYear or, with AllowLoop, restart
				// at the calendar's earliest year.
				if (DTI.Calendar is JapaneseCalendarEx)
				{
					JapaneseCalendarEx JCalendar = (JapaneseCalendarEx)DTI.Calendar;
					//next era
					if (!DTI.WrapDateTimeFields && DTI.Year == JCalendar.GetMaxEraYear(DTI.Era))
					{
						if (JCalendar.GetEraInfo(DTI.Era + 1) == null)
						{
							return;
						}
						//update era info
						DTI.Era = DTI.Era + 1;
						DateTime nextEraStartTime = JCalendar.GetEraInfo(DTI.Era).StartTime.AddDays(1);

						DTI.Year = JCalendar.GetYear(nextEraStartTime);
						DTI.Month = JCalendar.GetMonth(nextEraStartTime);
						DTI.Day = JCalendar.GetDayOfMonth(nextEraStartTime);
					}
					else
					{
						DTI.Year += 1;
					}
				}
				else
				{
					if (DTI.Year < GetMaxYear())
					{
						DTI.Year += 1;
					}
					else
					{
						if (DTI.AllowLoop)
						{
							DTI.Year = DTI.Calendar.MinSupportedDateTime.Year;
						}
					}
				}
				CheckDateTime();
				// The base Update is called directly; this class's override would parse the old
				// typed digits again over the new year.
				base.Update(true);
				DecodeDateTime();
			}
			internal override void Dec()
			{
				EncodeDateTime();
				// Years stop at 1.
				if (DTI.Year > 1)
				{
					DTI.Year -= 1;
				}
				CheckDateTime();
				base.Update(true);
				DecodeDateTime();
			}
			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					// Digits append while editing and below the field's width; otherwise a digit
					// starts a new entry. Reaching the width advances, e.g. '2' then '5' in a
					// two-digit field gives "25" and moves on.
					if (EditMode && ((_fourDigits && _numbersCache.Length < 4) || (!_fourDigits && _numbersCache.Length < 2)))
					{
						_numbersCache += e.KeyChar;
					}
					else
					{
						_numbersCache = e.KeyChar.ToString(CultureInfo.InvariantCulture);
					}

					EditMode = true;
					if ((_fourDigits && _numbersCache.Length == 4) || (!_fourDigits && _numbersCache.Length == 2))
					{
						return DTKeyPressResult.SkipToNext;
					}
				}
				else
				{
					// Backspace removes the last typed digit; at one digit it ends the edit and
					// shows the committed year again.
					if (e.KeyChar == '\b' && EditMode)
					{
						if (_numbersCache.Length > 1)
						{
							_numbersCache = _numbersCache.Substring(0, _numbersCache.Length - 1);
						}
						else
						{
							EditMode = false;
							DecodeDateTime();
						}
					}
					else
					{
						return DTKeyPressResult.Unhandled;
					}
				}
				return DTKeyPressResult.Handled;
			}
		}

		#endregion

		#region Hour component

		private class HourField : DTField
		{
			private bool _mode24;
			private bool _leadingZero;
			/// <summary>
			/// _hour is the 0..23 working value; _hourToDisplay is what GetText shows and _flagPM
			/// records the half of the day for the 12-hour clock.
			/// </summary>
			private int _hour;
			private int _hourToDisplay;
			private bool _flagPM;

			internal HourField(bool mode24, bool leadingZero)
			{
				_mode24 = mode24;
				_leadingZero = leadingZero;
				IsSelectable = true;
			}

			/// <summary>
			/// Converts the 24-hour working value for display, e.g. 0 gives 12 AM, 12 gives 12 PM
			/// and 13 gives 1 PM.
			/// </summary>
			private void CheckDisplayHour()
			{
				if (!_mode24)
				{
					if (_hour < 12)
					{
						_flagPM = false;
						_hourToDisplay = _hour;
					}
					else
					{
						_flagPM = true;
						_hourToDisplay = _hour - 12;
					}
					if (_hourToDisplay == 0)
					{
						_hourToDisplay = 12;
					}
				}
				else
				{
					_hourToDisplay = _hour;
				}
			}

			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				if (!Selected)
				{
					_hour = DTI.Hour;
					CheckDisplayHour();
				}
				if (!EditMode && _leadingZero && _hourToDisplay < 10)
				{
					sb.Append('0');
				}
				sb.Append(_hourToDisplay);
				Length = sb.Length - Start;
			}

			internal override void Enter()
			{
				base.Enter();
				_hour = DTI.Hour;
				CheckDisplayHour();
			}
			internal override void Update(bool cancelEditMode)
			{
				if (EditMode)
				{
					DTI.Hour = _hour;
					base.Update(cancelEditMode);
					_hour = DTI.Hour;
					CheckDisplayHour();
				}
			}

			/// <summary>
			/// 23 wraps to 0; without wrapping the date also moves a day through IncDate, which
			/// acts only when AllowDateInc is set.
			/// </summary>
			internal override void Inc()
			{
				if (_hour < 23)
				{
					_hour++;
				}
				else
				{
					_hour = 0;
					if (!DTI.WrapDateTimeFields)
					{
						DTI.IncDate();
					}
				}
				EditMode = true;
				Update(true);
			}
			internal override void Dec()
			{
				if (_hour > 0)
				{
					_hour--;
				}
				else
				{
					if (!DTI.WrapDateTimeFields)
					{
						DTI.DecDate();
					}
					_hour = 23;
				}
				EditMode = true;
				Update(true);
			}
			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				DTKeyPressResult res = DTKeyPressResult.Handled;
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					int num = e.KeyChar - '0';
					// On the 12-hour clock the working hour is brought into range before digits
					// combine, and 12 is added back below if the value was in the afternoon. At
					// 15:00, typing 1 gives 13 shown as 1 and waits; typing 1 again gives 11,
					// stored as 23 and shown as 11, and advances.
					if (!_mode24 && _hour > 12)
					{
						_hour -= 12;
					}
					int hour = _hour * 10 + num;
					bool intoZeroMode = ZeroMode;
					if (EditMode && hour < 24)
					{
						_hour = hour;
					}
					else
					{
						_hour = num;
						if (num == 0)
						{
							intoZeroMode = false;
							ZeroMode = true;
						}
					}
					EditMode = true;
					// Complete after a leading zero, above 2, or at 2 on the 12-hour clock.
					if (intoZeroMode || _hour > 2 || (_hour == 2 && !_mode24))
					{
						ZeroMode = false;
						res = DTKeyPressResult.SkipToNext;
					}
				}
				else
				{
					// Backspace on the 12-hour clock works on the displayed value, so 11 becomes
					// 1; at 10 or below the edit ends and the committed hour returns.
					if (e.KeyChar == '\b' && EditMode)
					{
						ZeroMode = false;
						if (!_mode24)
						{
							_hour = _hourToDisplay;
						}
						if (_hour > 10)
						{
							_hour /= 10;
						}
						else
						{
							EditMode = false;
							_hour = DTI.Hour;
							CheckDisplayHour();
							return DTKeyPressResult.Handled;
						}
					}
					else
					{
						return DTKeyPressResult.Unhandled;
					}
				}
				if (!_mode24 && _flagPM && _hour < 12)
				{
					_hour += 12;
				}
				CheckDisplayHour();

				return res;
			}
		}

		#endregion

		#region Minute component

		private class MinuteField : DTField
		{
			private bool _leadingZero;
			private int _minute;

			internal MinuteField(bool leadingZero)
			{
				_leadingZero = leadingZero;
				IsSelectable = true;
			}

			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				if (!Selected)
				{
					_minute = DTI.Minute;
				}
				if (!EditMode && _leadingZero && _minute < 10)
				{
					sb.Append('0');
				}
				sb.Append(_minute);
				Length = sb.Length - Start;
			}

			internal override void Enter()
			{
				base.Enter();
				_minute = DTI.Minute;
			}
			internal override void Update(bool cancelEditMode)
			{
				if (EditMode)
				{
					DTI.Minute = _minute;
					base.Update(cancelEditMode);
					_minute = DTI.Minute;
				}
			}

			/// <summary>
			/// 59 wraps to 0; without wrapping the hour in DTI moves too, and past 23 the date
			/// through IncDate. The carry goes straight into DTI before Update writes the minute
			/// and re-encodes.
			/// </summary>
			internal override void Inc()
			{
				if (_minute < 59)
				{
					_minute++;
				}
				else
				{
					_minute = 0;
					if (!DTI.WrapDateTimeFields)
					{
						if (DTI.Hour < 23)
						{
							DTI.Hour++;
						}
						else
						{
							DTI.Hour = 0;
							DTI.IncDate();
						}
					}
				}
				EditMode = true;
				Update(true);
			}
			/// <summary>
			/// Mirror of Inc: 0 wraps to 59 and, without wrapping, borrows an hour and, below hour
			/// 0, a day through DecDate.
			/// </summary>
			internal override void Dec()
			{
				if (_minute > 0)
				{
					_minute--;
				}
				else
				{
					_minute = 59;
					if (!DTI.WrapDateTimeFields)
					{
						if (DTI.Hour > 0)
						{
							DTI.Hour--;
						}
						else
						{
							DTI.Hour = 23;
							DTI.DecDate();
						}
					}
				}
				EditMode = true;
				Update(true);
			}
			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					int num = e.KeyChar - '0';
					int minute = _minute * 10 + num;
					bool intoZeroMode = ZeroMode;
					// Typed digits form a two-digit minute below 60. The entry completes after a
					// leading zero or once the minute exceeds 5: "7" advances, "4" waits, "4" "5"
					// gives 45 and advances, and "0" "3" gives 3.
					if (EditMode && minute < 60)
					{
						_minute = minute;
					}
					else
					{
						_minute = num;
						if (num == 0)
						{
							intoZeroMode = false;
							ZeroMode = true;
						}
					}
					EditMode = true;
					if (intoZeroMode || _minute > 5)
					{
						ZeroMode = false;
						return DTKeyPressResult.SkipToNext;
					}
				}
				else
				{
					// Backspace ends zero mode and drops the last digit of a minute above 10;
					// otherwise it restores the committed minute.
					if (e.KeyChar == '\b' && EditMode)
					{
						ZeroMode = false;
						if (_minute > 10)
						{
							_minute /= 10;
						}
						else
						{
							EditMode = false;
							_minute = DTI.Minute;
						}
					}
					else
					{
						return DTKeyPressResult.Unhandled;
					}
				}
				return DTKeyPressResult.Handled;
			}
		}

		#endregion

		#region Second component

		/// <summary>
		/// Same rules as MinuteField applied to seconds, with carries reaching minutes, hours and
		/// the date.
		/// </summary>
		private class SecondField : DTField
		{
			private bool _leadingZero;
			private int _second;

			internal SecondField(bool leadingZero)
			{
				_leadingZero = leadingZero;
				IsSelectable = true;
			}
			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				if (!Selected)
				{
					_second = DTI.Second;
				}
				if (!EditMode && _leadingZero && _second < 10)
				{
					sb.Append('0');
				}
				sb.Append(_second);
				Length = sb.Length - Start;
			}

			internal override void Enter()
			{
				base.Enter();
				_second = DTI.Second;
			}
			internal override void Update(bool cancelEditMode)
			{
				if (EditMode)
				{
					DTI.Second = _second;
					base.Update(cancelEditMode);
					_second = DTI.Second;
				}
			}

			internal override void Inc()
			{
				if (_second < 59)
				{
					_second++;
				}
				else
				{
					_second = 0;
					// Without wrapping, 59 carries into minute, hour and finally the date.
					if (!DTI.WrapDateTimeFields)
					{
						if (DTI.Minute < 59)
						{
							DTI.Minute++;
						}
						else
						{
							DTI.Minute = 0;
							if (DTI.Hour < 23)
							{
								DTI.Hour++;
							}
							else
							{
								DTI.Hour = 0;
								DTI.IncDate();
							}
						}
					}
				}
				EditMode = true;
				Update(true);
			}
			internal override void Dec()
			{
				if (_second > 0)
				{
					_second--;
				}
				else
				{
					_second = 59;
					if (!DTI.WrapDateTimeFields)
					{
						if (DTI.Minute > 0)
						{
							DTI.Minute--;
						}
						else
						{
							DTI.Minute = 59;
							if (DTI.Hour > 0)
							{
								DTI.Hour--;
							}
							else
							{
								DTI.Hour = 23;
								DTI.DecDate();
							}
						}
					}
				}
				EditMode = true;
				Update(true);
			}
			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					int num = e.KeyChar - '0';
					int second = _second * 10 + num;
					bool intoZeroMode = ZeroMode;
					// Completes after a leading zero or above 5, as for minutes.
					if (EditMode && second < 60)
					{
						_second = second;
					}
					else
					{
						_second = num;
						if (num == 0)
						{
							intoZeroMode = false;
							ZeroMode = true;
						}
					}
					EditMode = true;
					if (intoZeroMode || _second > 5)
					{
						ZeroMode = false;
						return DTKeyPressResult.SkipToNext;
					}
				}
				else
				{
					if (e.KeyChar == '\b' && EditMode)
					{
						ZeroMode = false;
						if (_second > 10)
						{
							_second /= 10;
						}
						else
						{
							EditMode = false;
							_second = DTI.Second;
						}
					}
					else
					{
						return DTKeyPressResult.Unhandled;
					}
				}
				return DTKeyPressResult.Handled;
			}
		}

		#endregion

		#region Fraction component

		private class FractionField : DTField
		{
			/// <summary>
			/// _digits is the shown width, 1 to 7; _divisor is the tick step of one unit in the
			/// last shown digit.
			/// </summary>
			private int _digits;
			private int _divisor;
			private string _numbersCache;

			internal FractionField(int digits)
			{
				_digits = digits;
				_divisor = 1;
				// 10 to the power 7 minus digits: three digits give 10000 ticks, one millisecond.
				for (; digits < 7; digits++)
				{
					_divisor *= 10;
				}
				IsSelectable = true;
			}

			private void DecodeDateTime()
			{
				// Pads to seven digits then keeps the leading ones: Fraction 1234567 shown with
				// three digits is "123".
				_numbersCache = DTI.Fraction.ToString("d7", DTI.CultureInfo).Substring(0, _digits);
			}
			private void EncodeDateTime()
			{
				if (EditMode)
				{
					StringBuilder sb = new StringBuilder(_numbersCache);
					// Typed digits are right-padded with zeros to seven, so "45" in a two-digit
					// field means 4500000 ticks.
					sb.Append('0', 7 - sb.Length);
					DTI.Fraction = long.Parse(sb.ToString(), DTI.CultureInfo);
				}
			}

			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				if (!Selected)
				{
					DecodeDateTime();
				}
				sb.Append(_numbersCache);
				Length = sb.Length - Start;
			}

			internal override void Enter()
			{
				base.Enter();
				DecodeDateTime();
			}
			internal override void Update(bool cancelEditMode)
			{
				if (EditMode)
				{
					EncodeDateTime();
					base.Update(cancelEditMode);
					if (cancelEditMode)
					{
						DecodeDateTime();
					}
				}
			}

			internal override void Inc()
			{
				EncodeDateTime();
				// One step adds one unit of the last shown digit; passing 9999999 wraps and,
				// without wrapping, carries into seconds, minutes, hours and the date.
				DTI.Fraction += _divisor;
				if (DTI.Fraction > 9999999L)
				{
					DTI.Fraction = DTI.Fraction - 10000000L;
					if (!DTI.WrapDateTimeFields)
					{
						if (DTI.Second < 59)
						{
							DTI.Second++;
						}
						else
						{
							DTI.Second = 0;
							if (DTI.Minute < 59)
							{
								DTI.Minute++;
							}
							else
							{
								DTI.Minute = 0;
								if (DTI.Hour < 23)
								{
									DTI.Hour++;
								}
								else
								{
									DTI.Hour = 0;
									DTI.IncDate();
								}
							}
						}
					}
				}
				// The base Update re-encodes without re-running the typed-digit parse, then the
				// text is refreshed from the result.
				base.Update(true);
				DecodeDateTime();
			}
			internal override void Dec()
			{
				EncodeDateTime();
				// Mirror of Inc: borrowing below zero reaches back through seconds, minutes, hours
				// and the date.
				DTI.Fraction -= _divisor;
				if (DTI.Fraction < 0L)
				{
					DTI.Fraction = DTI.Fraction + 10000000L;
					if (!DTI.WrapDateTimeFields)
					{
						if (DTI.Second > 0)
						{
							DTI.Second--;
						}
						else
						{
							DTI.Second = 59;
							if (DTI.Minute > 0)
							{
								DTI.Minute--;
							}
							else
							{
								DTI.Minute = 59;
								if (DTI.Hour > 0)
								{
									DTI.Hour--;
								}
								else
								{
									DTI.Hour = 23;
									DTI.DecDate();
								}
							}
						}
					}
				}
				base.Update(true);
				DecodeDateTime();
			}
			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					// Digits append while editing up to _digits and a full entry advances;
					// backspace trims the last digit and, at one digit, restores the committed
					// fraction.
					if (EditMode && _numbersCache.Length < _digits)
					{
						_numbersCache += e.KeyChar;
					}
					else
					{
						_numbersCache = e.KeyChar.ToString(CultureInfo.InvariantCulture);
					}
					EditMode = true;
					if (_numbersCache.Length == _digits)
					{
						return DTKeyPressResult.SkipToNext;
					}
				}
				else
				{
					if (e.KeyChar == '\b' && EditMode)
					{
						if (_numbersCache.Length > 1)
						{
							_numbersCache = _numbersCache.Substring(0, _numbersCache.Length - 1);
						}
						else
						{
							EditMode = false;
							DecodeDateTime();
						}
					}
					else
					{
						return DTKeyPressResult.Unhandled;
					}
				}
				return DTKeyPressResult.Handled;
			}
		}

		#endregion

		#region AM/PM component

		private class AMPMField : DTField
		{
			/// <summary>
			/// True for a single 't', which shows only the first letter of the designator.
			/// </summary>
			private bool _firstChar;
			/// <summary>
			/// Working hour 0..23; this field changes only its half of the day.
			/// </summary>
			private int _hour;

			internal AMPMField(bool firstChar)
			{
				_firstChar = firstChar;
				IsSelectable = true;
			}

			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				if (!Selected)
				{
					_hour = DTI.Hour;
				}
				DateTimeFormatInfo dtFormat = DTI.DTFormat;
				// With an empty AM designator the field draws nothing and has Length 0.
				if (dtFormat.AMDesignator != null && dtFormat.AMDesignator.Length > 0)
				{
					if (_hour < 12)
					{
						sb.Append(_firstChar ? dtFormat.AMDesignator[0].ToString(CultureInfo.InvariantCulture) : dtFormat.AMDesignator);
					}
					else
					{
						sb.Append(_firstChar ? dtFormat.PMDesignator[0].ToString(CultureInfo.InvariantCulture) : dtFormat.PMDesignator);
					}
				}
				Length = sb.Length - Start;
			}

			internal override void Enter()
			{
				base.Enter();
				_hour = DTI.Hour;
			}
			internal override void Update(bool cancelEditMode)
			{
				if (EditMode)
				{
					DTI.Hour = _hour;
					base.Update(cancelEditMode);
					_hour = DTI.Hour;
				}
			}

			internal override void Inc()
			{
				// Both directions flip between morning and afternoon by 12 hours, e.g. 9 becomes
				// 21.
				_hour += (_hour < 12 ? 12 : -12);
				EditMode = true;
				Update(true);
			}
			internal override void Dec()
			{
				_hour += (_hour < 12 ? 12 : -12);
				EditMode = true;
				Update(true);
			}
			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				TextInfo TI = DTI.TextInfo;

				// Falls back to 'A' and 'P' when the culture has no AM designator; matching is
				// case-insensitive on the first letter only.
				char AMD = 'A';
				char PMD = 'P';
				if (DTI.DTFormat.AMDesignator != null && DTI.DTFormat.AMDesignator.Length > 0)
				{
					AMD = DTI.DTFormat.AMDesignator[0];
					PMD = DTI.DTFormat.PMDesignator[0];
				}

				if (e.KeyChar == AMD || TI.ToUpper(e.KeyChar) == TI.ToUpper(AMD))
				{
					if (_hour >= 12)
					{
						_hour -= 12;
					}
				}
				else
				{
					if (e.KeyChar == PMD || TI.ToUpper(e.KeyChar) == TI.ToUpper(PMD))
					{
						if (_hour < 12)
						{
							_hour += 12;
						}
					}
					else
					{
						if (e.KeyChar == '\b' && EditMode)
						{
							EditMode = false;
							_hour = DTI.Hour;
							return DTKeyPressResult.Handled;
						}
						else
						{
							return DTKeyPressResult.Unhandled;
						}
					}
				}
				// Any accepted letter advances, even when the half of the day was already right.
				EditMode = true;
				return DTKeyPressResult.SkipToNext;
			}
		}

		#endregion

		// DTField Time Zone Components

		#region DTZoneField base class

		private abstract class DTZoneField : DTField
		{
			/// <summary>
			/// Zone fields commit by re-encoding the offset from sign, hours and minutes and
			/// decoding it again; the date components are left untouched. ZeroMode is cleared on
			/// every call.
			/// </summary>
			internal override void Update(bool cancelEditMode)
			{
				if (cancelEditMode)
				{
					EditMode = false;
				}
				TimeSpan tempGMTOffset;
				try
				{
					tempGMTOffset = DTI.EncodeGMTOffset();
				}
				catch (Exception)
				{
					tempGMTOffset = DTI.GMTOffset;
				}
				DTI.DecodeGMTOffset(tempGMTOffset);
				ZeroMode = false;
			}
		}

		#endregion

		#region Time Zone Sign component

		private class TimeZoneSignField : DTZoneField
		{
			/// <summary>
			/// Working sign: true means '-', a western (negative) offset.
			/// </summary>
			private bool _westernZone;

			internal TimeZoneSignField()
			{
				IsSelectable = true;
			}
			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				if (!Selected)
				{
					_westernZone = DTI.WesternZone;
				}
				sb.Append(_westernZone ? '-' : '+');
				Length = sb.Length - Start;
			}

			internal override void Enter()
			{
				base.Enter();
				_westernZone = DTI.WesternZone;
			}
			internal override void Update(bool cancelEditMode)
			{
				if (EditMode)
				{
					DTI.WesternZone = _westernZone;
					base.Update(cancelEditMode);
					_westernZone = DTI.WesternZone;
				}
			}

			internal override void Inc()
			{
				_westernZone = !_westernZone;
				EditMode = true;
				Update(true);
			}
			internal override void Dec()
			{
				_westernZone = !_westernZone;
				EditMode = true;
				Update(true);
			}
			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				// Typing the opposite sign flips it and typing the current sign just confirms it;
				// both advance. Backspace during an edit restores the committed sign.
				if ((e.KeyChar == '+' && _westernZone) || (e.KeyChar == '-' && !_westernZone))
				{
					_westernZone = !_westernZone;
					EditMode = true;
				}
				else
				{
					if (e.KeyChar == '\b' && EditMode)
					{
						EditMode = false;
						_westernZone = DTI.WesternZone;
						return DTKeyPressResult.Handled;
					}
					else
					{
						if (e.KeyChar == '+' || e.KeyChar == '-')
						{
							EditMode = true;
						}
						else
						{
							return DTKeyPressResult.Unhandled;
						}
					}
				}
				return DTKeyPressResult.SkipToNext;
			}
		}

		#endregion

		#region Time Zone Hour component

		private class TimeZoneHourField : DTZoneField
		{
			/// <summary>
			/// Working hour magnitude of the offset, 0..23.
			/// </summary>
			private int _hour;
			private bool _leadingZero;

			internal TimeZoneHourField(bool leadingZero)
			{
				_leadingZero = leadingZero;
				IsSelectable = true;
			}
			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				if (!Selected)
				{
					_hour = DTI.ZoneHours;
				}
				if (!EditMode && _leadingZero && _hour < 10)
				{
					sb.Append('0');
				}
				sb.Append(_hour);
				Length = sb.Length - Start;
			}

			internal override void Enter()
			{
				base.Enter();
				_hour = DTI.ZoneHours;
			}
			internal override void Update(bool cancelEditMode)
			{
				if (EditMode)
				{
					DTI.ZoneHours = _hour;
					base.Update(cancelEditMode);
					_hour = DTI.ZoneHours;
				}
			}

			internal override void Inc()
			{

				// When fields wrap, the zone hour simply cycles from 0 to 23. When they do not,
				// Up moves the signed offset toward east, through zero and across the sign.
				if (DTI.WrapDateTimeFields)
				{
					if (_hour < 23)
					{
						_hour++;

					}
					else
					{
						_hour = 0;
					}
				}
				else
				{
					// With wrapping off, -01:00 becomes +00:00 because the minute part is 0,
					// -00:30 becomes +00:30, and +23:00 flips to -23:00. The sign is changed in
					// DTI directly, then Update writes the hour and re-encodes.
					if (DTI.WesternZone)
					{
						if (_hour > 0)
						{
							_hour--;
							if (_hour == 0 && DTI.ZoneMinutes == 0)
							{
								DTI.WesternZone = false;
							}
						}
						else
						{
							DTI.WesternZone = false;
						}
					}
					else
					{
						if (_hour < 23)
						{
							_hour++;
						}
						else
						{
							DTI.WesternZone = true;
						}
					}
				}
				EditMode = true;
				Update(true);
			}
			internal override void Dec()
			{
				if (DTI.WrapDateTimeFields)
				{
					if (_hour > 0)
					{
						_hour--;
					}
					else
					{
						_hour = 23;
					}
				}
				else
				{
					// Going west with wrapping off: +00:00 becomes -01:00, with the hour set to 1
					// so the result is not a negative zero, while +00:30 becomes -00:30; at -23
					// the sign flips to eastern.
					if (DTI.WesternZone)
					{
						if (_hour < 23)
						{
							_hour++;
						}
						else
						{
							DTI.WesternZone = false;
						}
					}
					else
					{
						if (_hour > 0)
						{
							_hour--;
						}
						else
						{
							if (DTI.ZoneMinutes == 0)
							{
								_hour = 1;
							}
							DTI.WesternZone = true;
						}
					}
				}
				EditMode = true;
				Update(true);
			}
			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					int num = e.KeyChar - '0';
					int hour = _hour * 10 + num;
					bool intoZeroMode = ZeroMode;
					// Hour digits combine up to 23; completion comes after a leading zero or above
					// 2.
					if (EditMode && hour <= 23)
					{
						_hour = hour;
					}
					else
					{
						_hour = num;
						if (num == 0)
						{
							intoZeroMode = false;
							ZeroMode = true;
						}
					}
					EditMode = true;
					if (intoZeroMode || _hour > 2)
					{
						ZeroMode = false;
						return DTKeyPressResult.SkipToNext;
					}
				}
				else
				{
					if (e.KeyChar == '\b' && EditMode)
					{
						ZeroMode = false;
						if (_hour > 10)
						{
							_hour /= 10;
						}
						else
						{
							EditMode = false;
							_hour = DTI.ZoneHours;
						}
					}
					else
					{
						return DTKeyPressResult.Unhandled;
					}
				}
				return DTKeyPressResult.Handled;
			}
		}

		#endregion

		#region Time Zone Minute component

		private class TimeZoneMinuteField : DTZoneField
		{
			private int _minute;

			internal TimeZoneMinuteField()
			{
				IsSelectable = true;
			}

			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				if (!Selected)
				{
					_minute = DTI.ZoneMinutes;
				}
				// The minute is padded to two digits whenever it is not being edited, independent
				// of the format.
				if (!EditMode && _minute < 10)
				{
					sb.Append('0');
				}
				sb.Append(_minute);
				Length = sb.Length - Start;
			}

			internal override void Enter()
			{
				base.Enter();
				_minute = DTI.ZoneMinutes;
			}
			internal override void Update(bool cancelEditMode)
			{
				if (EditMode)
				{
					DTI.ZoneMinutes = _minute;
					base.Update(cancelEditMode);
					_minute = DTI.ZoneMinutes;
				}
			}

			internal override void Inc()
			{
				if (DTI.WrapDateTimeFields)
				{
					if (_minute < 59)
					{
						_minute++;
					}
					else
					{
						_minute = 0;
					}
				}
				else
				{
					// Moves east with wrapping off, borrowing from or carrying into the zone
					// hours: -01:00 becomes -00:59, -00:01 becomes +00:00, +01:59 becomes +02:00,
					// and +23:59 flips to -23:59.
					if (DTI.WesternZone)
					{
						if (_minute > 0)
						{
							_minute--;
							if (_minute == 0 && DTI.ZoneHours == 0)
							{
								DTI.WesternZone = false;
							}
						}
						else
						{
							if (DTI.ZoneHours > 0)
							{
								_minute = 59;
								DTI.ZoneHours--;
							}
							else
							{
								DTI.WesternZone = false;
							}
						}
					}
					else
					{
						if (_minute < 59)
						{
							_minute++;
						}
						else
						{
							if (DTI.ZoneHours < 23)
							{
								_minute = 0;
								DTI.ZoneHours++;
							}
							else
							{
								DTI.WesternZone = true;
							}
						}
					}
				}
				EditMode = true;
				Update(true);
			}
			internal override void Dec()
			{
				if (DTI.WrapDateTimeFields)
				{
					if (_minute > 0)
					{
						_minute--;
					}
					else
					{
						_minute = 59;
					}
				}
				else
				{
					// Moves west with wrapping off: -00:59 becomes -01:00, +01:00 becomes +00:59,
					// and +00:00 becomes -00:01.
					if (DTI.WesternZone)
					{
						if (_minute < 59)
						{
							_minute++;
						}
						else
						{
							if (DTI.ZoneHours < 23)
							{
								_minute = 0;
								DTI.ZoneHours++;
							}
							else
							{
								DTI.WesternZone = false;
							}
						}
					}
					else
					{
						if (_minute > 0)
						{
							_minute--;
						}
						else
						{
							if (DTI.ZoneHours > 0)
							{
								_minute = 59;
								DTI.ZoneHours--;
							}
							else
							{
								_minute = 1;
								DTI.WesternZone = true;
							}
						}
					}
				}
				EditMode = true;
				Update(true);
			}
			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					int num = e.KeyChar - '0';
					int minute = _minute * 10 + num;
					bool intoZeroMode = ZeroMode;
					// Same two-digit rule as the minute field: completes after a leading zero or
					// above 5.
					if (EditMode && minute < 60)
					{
						_minute = minute;
					}
					else
					{
						_minute = num;
						if (num == 0)
						{
							intoZeroMode = false;
							ZeroMode = true;
						}
					}
					EditMode = true;
					if (intoZeroMode || _minute > 5)
					{
						ZeroMode = false;
						return DTKeyPressResult.SkipToNext;
					}
				}
				else
				{
					if (e.KeyChar == '\b' && EditMode)
					{
						ZeroMode = false;
						if (_minute > 10)
						{
							_minute /= 10;
						}
						else
						{
							EditMode = false;
							_minute = DTI.ZoneMinutes;
						}
					}
					else
					{
						return DTKeyPressResult.Unhandled;
					}
				}
				return DTKeyPressResult.Handled;
			}
		}

		#endregion
	}
}
