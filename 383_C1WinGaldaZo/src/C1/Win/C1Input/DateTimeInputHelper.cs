//----------------------------------------------------------------------------
// DateTimeInputHelper.cs
//
// Helper class to implement date/time editing.
//----------------------------------------------------------------------------

using System;
using System.Text;
using System.Globalization;
using System.Collections;
using System.Windows.Forms;

//----------------------------------------------------------------------------

namespace C1.Win.GaldaZo
{
	// Handles the core functionality for DateTimeInput controls.
	//
	// To add a new editable control for date/time editing you should:
	//
	// 1) Provide string, editing, date/time value conversions (see DateTimeInput.cs for quick sample).
	// 2) Call SetFormat each time the DateFormat, CustomDateFormat, or Culture properties are changed.
	// 3) Handle OnKeyDown(), OnKeyPress(), OnTextChanged() properly.
	// 4) Update text and cursor position using DateTimeInputHelper.UpdateText() after editing.
	// 5) Obtain/assign the date/time value using SetData and GetData methods.
	// 6) Properly handle an Enable and Active changes.
	//
	// The DateTimeInputHelper class uses 2 internal structures to store the editing mask:
	//
	// 1) List of DTField[] instances represents a static parsed format. Every instance would operate
	//    on a specific date/time type (day, month, year, hour, etc.), performing decoding ("editing")
	//    and encoding ("text") operations with the DateTimeInfo class instance. Every instance of DTField[]
	//    interprets a keypressed event and date/time changes and changes one or another DateTimeInfo properties.
	//
	// 2) DateTimeInfo represents a current input state. It decodes, validates and changes an actual
	//    encoded date (Day, Month, Year) and/or time (Hour, Minute, Second) values. The decoded
	//    date/time is stored separately with the GMT offset value, if the correspoding fields are present
	//    in the filter. The encoded date/time is expressed through the .NET DateTime and TimeSpan value types.

	internal class DateTimeInputHelper
	{
		/// <summary>
		/// Upper bound that the day, month, year and date-carry paths check before they add a year.
		/// They only add one while Year is below 9998, so spinning through those paths never takes
		/// the edited year past 9998.
		/// </summary>
		internal static int GetMaxYear()
		{
			return c_maxYear;
		}

		// properties
		internal DTField Item
		{
			// The field that currently has the caret, or null when nothing is selected. The field
			// is chosen by the GoTo methods, AdjustSelection and OnKeyPress, and is cleared by the
			// Active setter, SetData with empty text, Tab at an edge and Delete on a full
			// selection.
			get { return _item; }
		}

		/// <summary>
		/// Turning this off calls Cancel rather than Leave on the current field, so typed but
		/// uncommitted input is discarded instead of written into DateTimeInfo. Turning it on does
		/// not select a field; SetData is the normal way editing becomes active.
		/// </summary>
		internal bool Active
		{
			get { return _active; }
			set
			{
				_active = value;
				if (!_active)
				{
					if (_item != null)
					{
						// fixes a problem with assertion :
						// _item.Deactivate was called but IC1Edit text is modified.
						_item.Cancel();
						_item = null;
					}
				}
			}
		}

		/// <summary>
		/// The value is clamped to 1..1000 (0 becomes 1, 5000 becomes 1000) and copied into the
		/// live DateTimeInfo. SetFormat also copies it into each new DateTimeInfo, so it can be set
		/// before or after the format. YearField.UpdateYear treats a four-digit entry below this
		/// value as a two-digit year.
		/// </summary>
		internal int MinShortYear
		{
			get { return _minShortYear; }
			set
			{
				if (value < 1)
				{
					_minShortYear = 1;
				}
				else if (value > 1000)
				{
					_minShortYear = 1000;
				}
				else
				{
					_minShortYear = value;
				}
				if (_DTI != null)
				{
					_DTI.MinShortYear = _minShortYear;
				}
			}
		}

		/// <summary>
		/// When true, spinning past a field's limit wraps only that field. When false the overflow
		/// carries into the next larger unit; for example, minute 59 plus one sets minute 0 and
		/// adds an hour. The value is copied into the live DateTimeInfo and into every DateTimeInfo
		/// that SetFormat creates.
		/// </summary>
		internal bool WrapDateTimeFields
		{
			get { return _wrapDateTimeFields; }
			set
			{
				_wrapDateTimeFields = value;
				if (_DTI != null)
				{
					_DTI.WrapDateTimeFields = value;
				}
			}
		}

		/// <summary>
		/// Read in OnKeyPress when a field reports SkipToNext after its input is complete. When
		/// false, the caret stays in the filled field until the user moves it.
		/// </summary>
		internal bool AutoChangePosition
		{
			get { return _autoChangePosition; }
			set { _autoChangePosition = value; }
		}

		/// <summary>
		/// Passed as the rounding flag to GoToNextField on automatic advance, so a completed last
		/// field sends the caret back to the first selectable field.
		/// </summary>
		internal bool LoopPosition { get; set; }

		// construction
		internal DateTimeInputHelper(Control control)
		{
			// at first, check if the control is supported
			if (!(control is IGaldaZoControl))
			{
				// Every later text, selection, culture and calendar access goes through this
				// interface, so a control without it is rejected at construction. SetFormat must
				// run before any method that reads _fields or _DTI.
				throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");
			}

			_c1InputControl = (IGaldaZoControl)control;
		}

		// overrides
		internal bool SetFormat(FormatTypeEnum formatType, string customFormat)
		{
			// Editing stays inactive after a format change until SetData switches it on again. The
			// current field is dropped at the end of the method.
			_active = false;

			// Each enumeration value becomes either a one-letter standard pattern, which is
			// expanded below from the control's culture, or a literal custom pattern. MediumDate
			// and MediumTime are literal and skip culture expansion. An unlisted value returns
			// false before _fields or _DTI are touched.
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
					// An empty custom pattern falls back to the culture's short date with long
					// time.
					if (Util.IsStringEmpty(customFormat))
					{
						customFormat = "G";
					}
					break;
				case FormatTypeEnum.LongDate:
					customFormat = "D";
					break;
				case FormatTypeEnum.MediumDate:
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

			// retrieve date/time mask
			DateTimeFormatInfo DTIFormat = _c1InputControl.GetCultureInfo().DateTimeFormat;
			// A single character is a standard .NET pattern and is expanded from the control's
			// culture.
			if (customFormat.Length == 1)
			{
				// Only single-character patterns are expanded. A letter not listed here, such as
				// 'x', stays unchanged and is later parsed as a one-character literal. 'U' shares
				// the full pattern with 'F', and no conversion to universal time happens here.
				switch (customFormat[0])
				{
					case 'd':
						customFormat = DTIFormat.ShortDatePattern;
						break;
					case 'D':
						customFormat = DTIFormat.LongDatePattern;
						break;
					case 'f':
						customFormat = DTIFormat.LongDatePattern + " " + DTIFormat.ShortTimePattern;
						break;
					case 'F':
					case 'U':
						customFormat = DTIFormat.FullDateTimePattern;
						break;
					case 'g':
						customFormat = DTIFormat.ShortDatePattern + " " + DTIFormat.ShortTimePattern;
						break;
					case 'G':
						customFormat = DTIFormat.ShortDatePattern + " " + DTIFormat.LongTimePattern;
						break;
					case 'M':
					case 'm':
						customFormat = DTIFormat.MonthDayPattern;
						break;
					case 'R':
					case 'r':
						customFormat = DTIFormat.RFC1123Pattern;
						break;
					case 's':
						customFormat = DTIFormat.SortableDateTimePattern;
						break;
					case 't':
						customFormat = DTIFormat.ShortTimePattern;
						break;
					case 'T':
						customFormat = DTIFormat.LongTimePattern;
						break;
					case 'u':
						customFormat = DTIFormat.UniversalSortableDateTimePattern;
						break;
					case 'Y':
					case 'y':
						customFormat = DTIFormat.YearMonthPattern;
						break;	
				}
			}

			// create date/time mask and operations list
			StringBuilder setFormat = new StringBuilder(customFormat);
			// Scratch buffer that is reused for every literal run the default branch collects.
			StringBuilder constSb = new StringBuilder(30);

			// Each call rebuilds the field list and creates a new DateTimeInfo, so the previously
			// decoded value is lost. Culture, TextInfo, DTFormat and Calendar stay unset until
			// SetData, so SetData must follow before UpdateText or any field reads them.
			_fields = new ArrayList(30);
			_DTI = new DateTimeInfo(_minShortYear, _wrapDateTimeFields);
			_DTI.ZonePresent = false;
			// DayBeforeMonth becomes true when a d or dd field precedes an M field. ZonePresent
			// becomes true when a z field is parsed.
			_DTI.DayBeforeMonth = false;

			// Collects Day, Month and Year only from the d/dd, M and y cases. Day-of-week, era,
			// 'E' and time fields add no flag. IncDate and DecDate test these flags before
			// carrying a time overflow into the date.
			InputField fieldsFlag = InputField.None;
			// The pattern is consumed from the front. Each pass builds one field, or up to four
			// for a z run, and then removes curFieldLen characters.
			while (setFormat.Length > 0)
			{
				// handle standard format string
				if (setFormat[0] == '%' && setFormat.Length > 1)
				{
					// A '%' before one of these letters is dropped, so "%d" parses as a single d
					// field. Before any other character the '%' stays and becomes literal text in
					// the default branch; for example, "%x" becomes the constant "%x".
					char c = setFormat[1];
					if (c == 'd' || c == 'D' || c == 't' || c == 'T' || c == 'f' || c == 'F' ||
						c == 'g' || c == 'G' || c == 'h' || c == 'H' || c == 'm' || c == 'M' ||
						c == 'r' || c == 'R' || c == 's' || c == 'u' || c == 'U' || c == 'y' ||
						c == 'Y' || c == 'z' || c == 'E')
					{
						setFormat.Remove(0, 1);
					}
				}

				DTField dtField;
				int fLength = setFormat.Length, curFieldLen;

				int balance;
				if (fLength == 0)
				{
					break;
				}

				// curFieldLen counts how many times the pattern letter repeats; "dddd", for
				// example, gives 4.
				curFieldLen = 1;
				switch (setFormat[0])
				{
					case 'd':
						while (curFieldLen < fLength && setFormat[curFieldLen] == 'd')
						{
							++curFieldLen;
						}
						// d gives a day without a leading zero, and dd gives a day with one. Three
						// or more d's give the day-of-week name, abbreviated only for exactly
						// three. That field is not selectable, and it sets no Day flag.
						if (curFieldLen < 3)
						{
							dtField = new DayOfMonthField(curFieldLen == 2);
							fieldsFlag |= InputField.Day;
						}
						else
						{
							dtField = new DayOfWeekField(curFieldLen == 3);
						}
						break;

					case 'f':
						// The run is capped at seven digits, which matches the seven decimal
						// places of ticks per second. "ffffffff" therefore yields a seven-digit
						// field followed by a one-digit field.
						while (curFieldLen < fLength && curFieldLen < 7 && setFormat[curFieldLen] == 'f')
						{
							++curFieldLen;
						}
						dtField = new FractionField(curFieldLen);
						break;

					case 'g':
						while (curFieldLen < fLength && setFormat[curFieldLen] == 'g')
						{
							++curFieldLen;
						}

						// A '.' directly after the g run is consumed into the era field and
						// switches it to symbol names. The field is selectable only when the edit
						// calendar is JapaneseCalendarEx; otherwise it is display only.
						balance = (curFieldLen < fLength && setFormat[curFieldLen] == '.')
							? 1
							: 0;

						dtField = 
							new EraField(
								_c1InputControl.GetEditCalendar() is JapaneseCalendarEx,
								curFieldLen > 1,
								balance == 1);

						if (balance == 1)
						{
							curFieldLen++;
						}

						break;

					case 'E':
						while (curFieldLen < fLength && setFormat[curFieldLen] == 'E')
						{
							++curFieldLen;
						}
						// Any run of 'E' becomes a four-digit-mode year field with the _showGannen
						// display option. The run's length does not change the field.
						dtField = new YearField(true, false, true);
						break;

					case 'h':
						while (curFieldLen < fLength && setFormat[curFieldLen] == 'h')
						{
							++curFieldLen;
						}
						// Lowercase h gives 12-hour display and uppercase H gives 24-hour display.
						// Any run longer than one adds a leading zero.
						dtField = new HourField(false, curFieldLen > 1);
						break;

					case 'H':
						while (curFieldLen < fLength && setFormat[curFieldLen] == 'H')
						{
							++curFieldLen;
						}
						dtField = new HourField(true, curFieldLen > 1);
						break;

					case 'm':
						while (curFieldLen < fLength && setFormat[curFieldLen] == 'm')
						{
							++curFieldLen;
						}
						dtField = new MinuteField(curFieldLen > 1);
						break;

					case 'M':
						// The run is capped at four: M and MM are numeric (MM with leading zero),
						// MMM is the abbreviated name and MMMM the full name. "MMMMM" yields a
						// full-name field followed by a one-letter numeric field.
						while (curFieldLen < fLength && curFieldLen < 4 && setFormat[curFieldLen] == 'M')
						{
							++curFieldLen;
						}
						if (curFieldLen < 3)
						{
							dtField = new MonthField(true, curFieldLen > 1, false);
						}
						else
						{
							dtField = new MonthField(false, false, curFieldLen == 3);
						}
						if ((fieldsFlag & InputField.Day) == InputField.Day)
						{
							_DTI.DayBeforeMonth = true;
						}
						fieldsFlag |= InputField.Month;
						break;

					case 's':
						while (curFieldLen < fLength && setFormat[curFieldLen] == 's')
						{
							++curFieldLen;
						}
						dtField = new SecondField(curFieldLen > 1);
						break;

					case 't':
						while (curFieldLen < fLength && setFormat[curFieldLen] == 't')
						{
							++curFieldLen;
						}
						dtField = new AMPMField(curFieldLen == 1);
						break;

					case 'y':
						while (curFieldLen < fLength && curFieldLen < 4 && setFormat[curFieldLen] == 'y')
						{
							++curFieldLen;
						}
						// "yyy" is cut to two characters. It becomes a two-digit field with
						// leading zero, and the remaining 'y' becomes a separate one-digit field
						// on the next pass. "yyyy" is four-digit, and longer runs split after
						// four.
						if (curFieldLen == 3)
						{
							curFieldLen = 2;
						}
						if (curFieldLen < 4)
						{
							dtField = new YearField(false, curFieldLen > 1, false);
						}
						else
						{
							dtField = new YearField(true, false, false);
						}
						fieldsFlag |= InputField.Year;
						break;

					case 'z':
						while (curFieldLen < fLength && setFormat[curFieldLen] == 'z')
						{
							++curFieldLen;
						}
						// A sign field is always added first. z gives hours without a leading
						// zero, zz gives hours with one, and zzz or longer adds a literal ":" and
						// a minute field. The last field created here is added after the switch
						// like the others.
						dtField = new TimeZoneSignField();
						dtField.DTI = _DTI;
						_fields.Add(dtField);
						dtField = new TimeZoneHourField(curFieldLen > 1);
						if (curFieldLen > 2)
						{
							dtField.DTI = _DTI;
							_fields.Add(dtField);
							_fields.Add(
								new ConstantField(":")
								);
							dtField = new TimeZoneMinuteField();
						}
						_DTI.ZonePresent = true;
						break;

					case ':':
						// These pattern characters become separator fields that read the culture's
						// current separator when drawn, rather than fixed literal text.
						dtField = new TimeSeparatorField();
						break;
					case '/':
						dtField = new DateSeparatorField();
						break;

					default:
					{
						// Collects a literal run until the next pattern character. A backslash
						// takes the following character verbatim, and text in single or double
						// quotes is copied without its quotes. For example, " 'de' " before MMMM
						// yields the literal " de ".
						constSb.Length = 0;
						curFieldLen = 0;
						while (curFieldLen < fLength)
						{
							char c = setFormat[curFieldLen];

							// The break test is skipped for the first character. Any character
							// that reaches this branch, including a lone '%', therefore consumes
							// at least one character, so the outer loop always progresses.
							if (curFieldLen > 0) 
							{
								if (c == 'd' || c == 'f' || c == 'g' || c == 'h' ||
									c == 'H' || c == 'm' || c == 'M' || c == 's' ||
									c == 't' || c == 'y' || c == 'z' || c == ':' ||
									c == '/' || c == '%' || c == 'E') {
									break;
								}
							}
							curFieldLen++;
							// A backslash at the very end has nothing to escape and falls through
							// to the else branch, so it is kept as a literal backslash.
							if (c == '\\' && curFieldLen < fLength)
							{
								constSb.Append(setFormat[curFieldLen]);
								curFieldLen++;
							}
							else if (c == '\"')
							{
								// An unterminated quote copies the rest of the pattern into the
								// literal. The closing quote is skipped only when it exists.
								while (curFieldLen < fLength && setFormat[curFieldLen] != '\"')
								{
									constSb.Append(setFormat[curFieldLen]);
									curFieldLen++;
								}
								if (curFieldLen < fLength)
								{
									curFieldLen++;
								}
							}
							else if (c == '\'')
							{
								while (curFieldLen < fLength && setFormat[curFieldLen] != '\'')
								{
									constSb.Append(setFormat[curFieldLen]);
									curFieldLen++;
								}
								if (curFieldLen < fLength)
								{
									curFieldLen++;
								}
							}
							else
							{
								constSb.Append(c);
							}
						}
						dtField = new ConstantField(constSb.ToString());
						break;
					}
				}

				// Every field shares the one DateTimeInfo. A field's Update writes into it, and
				// the next UpdateText shows the result in every other field.
				dtField.DTI = _DTI;
				_fields.Add(dtField);
				setFormat.Remove(0, curFieldLen);
			}

			// AllowLoop is read from the control only here. A later change to the control's loop
			// setting takes effect after the next SetFormat.
			_DTI.FieldsFlag = fieldsFlag;
			_DTI.AllowLoop = GetAllowLoop();

			// just in case...
			_item = null;

			return true;
		}

		// methods
		internal void UpdateText()
		{
			// Rebuilds the whole text from every field in order. Each GetText records that field's
			// Start and Length, which the selection below and AdjustSelection rely on.
			StringBuilder sb = new StringBuilder(60);
			for (int i = 0; i < _fields.Count; i++)
			{
				((DTField)_fields[i]).GetText(sb);
			}

			// The text is set through the guard so the control's text-changed handling does not
			// call back into UpdateText.
			InternalSetText(sb.ToString());

			if (_item != null)
			{
				// The current field's span is selected, so typing replaces it. With no field, the
				// caret goes to the start with nothing selected.
				_c1InputControl.Select(_item.Start, _item.Length);
			}
			else
			{
				_c1InputControl.Select(0, 0);
			}
		}

		internal bool GoToField(DateTimeField field, bool updateText)
		{
			// Returns false when editing is inactive or when the value is not one of the mapped
			// kinds. Otherwise the result of the type search is returned.
			if (!Active)
			{
				return false;
			}

			switch (field)
			{
				case DateTimeField.DayOfMonth:
					return GoToFieldType(typeof(DayOfMonthField), updateText);
				case DateTimeField.Month:
					return GoToFieldType(typeof(MonthField), updateText);
				case DateTimeField.Year:
					return GoToFieldType(typeof(YearField), updateText);
				case DateTimeField.Era:
					return GoToFieldType(typeof(EraField), updateText);
				case DateTimeField.AMPM:
					return GoToFieldType(typeof(AMPMField), updateText);
				case DateTimeField.Hour:
					return GoToFieldType(typeof(HourField), updateText);
				case DateTimeField.Minute:
					return GoToFieldType(typeof(MinuteField), updateText);
				case DateTimeField.Second:
					return GoToFieldType(typeof(SecondField), updateText);
			}
			return false;
		}

		private bool GoToFieldType(Type type, bool updateText)
		{
			if (!Active)
			{
				return false;
			}
			// The current field is remembered so it can be restored when the format has no field
			// of the requested type.
			DTField current = _item;
			bool found = false;

			// The scan restarts from the first selectable field and walks forward without
			// wrapping. It stops at the first field whose exact runtime type matches. Each step
			// calls Leave, so pending input in every field passed is committed even on a miss.
			GoToFirstField(false);
			do
			{
				// If the format has no selectable field, GoToFirstField leaves _item null and
				// nothing is found.
				if (_item != null && _item.GetType() == type)
				{
					found = true;
					break;
				}
			}
			while (GoToNextField(false));

			// On a miss the previous field becomes current again. Text is redrawn only on a hit,
			// and only when updateText is set.
			if (!found)
			{
				_item = current;
			}
			else
			{
				if (updateText)
				{
					UpdateText();
				}
			}

			return found;
		}

		internal void GoToFirstField(bool updateText)
		{
			// Leave commits any pending input of the current field before the caret moves.
			if (_item != null)
			{
				_item.Leave();
			}

			bool done = false;

			for (int i = 0; i < _fields.Count; i++)
			{
				_item = (DTField)_fields[i];
				if (_item.IsSelectable)
				{
					_index = i;
					_item.Enter();
					done = true;
					break;
				}
			}

			// When no field is selectable, for example a pattern made only of literals and day
			// names, no field becomes current and _index keeps its old value.
			if (!done)
			{
				_item = null;
			}

			if (updateText)
			{
				UpdateText();
			}
		}

		internal void GoToLastField(bool updateText)
		{
			if (_item != null)
			{
				_item.Leave();
			}

			bool done = false;

			// Mirror of GoToFirstField, searching backwards so the last selectable field becomes
			// current.
			for (int i = _fields.Count - 1; i >= 0; i--)
			{
				_item = (DTField)_fields[i];
				if (_item.IsSelectable)
				{
					_index = i;
					_item.Enter();
					done = true;
					break;
				}
			}

			if (!done)
			{
				_item = null;
			}

			if (updateText)
			{
				UpdateText();
			}
		}

		private bool GoToNextField(bool rounding)
		{
			if (_item != null)
			{
				// After Leave the field is no longer Selected. If no later field is found and
				// rounding is false, _item still refers to this left field, and callers such as
				// OnKeyPress call Enter on it again.
				_item.Leave();

				for (int i = _index + 1; i < _fields.Count; i++)
				{
					if (((DTField)_fields[i]).IsSelectable) 
					{
						_item = (DTField)_fields[i];
						_index = i;
						_item.Enter();
						return true;
					}
				}
			}

			// With rounding the caret wraps to the first selectable field, and the method reports
			// true even when there is no selectable field at all.
			if (rounding)
			{
				GoToFirstField(false);
				return true;
			}
			return false;
		}

		private bool GoToPrevField(bool rounding)
		{
			if (_item != null)
			{
				_item.Leave();
				for (int i = _index - 1; i >= 0; i--)
				{
					if (((DTField)_fields[i]).IsSelectable)
					{
						_item = (DTField)_fields[i];
						_index = i;
						_item.Enter();
						return true;
					}
				}
			}

			if (rounding)
			{
				GoToLastField(false);
				return true;
			}
			return false;
		}

		internal bool CanGoLeft()
		{
			// True when the whole text is selected and there are at least two fields; otherwise
			// true when any field, selectable or not, lies before the current index. For "d/M"
			// with the caret on the month (index 2) it returns true.
			if ((_c1InputControl.GetSelLength() == _c1InputControl.GetText().Length) && 
				(_fields != null) && (_fields.Count > 1))
			{
				return true;
			}
			else if (_index - 1 < 0)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		internal bool CanGoRight()
		{
			// Counts any later field, not only selectable ones. For "d/M" at index 2 it returns
			// false, and at index 0 it returns true.
			return (_index + 1 < _fields.Count);
		}

		internal void AdjustSelection(int selStart)
		{
			// Accumulates each field's end offset from the last UpdateText. For "dd/MM/yyyy" the
			// ends are 2, 3, 5, 6 and 10, so selStart 4 picks the month field, the first
			// selectable field ending at or after 4.
			int start = 0;
			DTField field;
			for (int i = 0; i < _fields.Count; i++)
			{
				field = (DTField)_fields[i];
				start += field.Length;
				if (selStart <= start && field.IsSelectable)
				{
					// Clicking inside the already current field keeps its pending input and edit
					// state; Leave and Enter run only when the field changes.
					if (_item != null)
					{
						if (_item.Equals(field))
						{
							break;
						}
						_item.Leave();
					}

					_item = field;
					_index = i;
					_item.Enter();
					break;
				}
			}
			// Runs even when no field matched, for example when the caret is past the end, so the
			// current field's span is reselected.
			UpdateText();
		}

		internal void SetData(DateTime value, bool empty){
			// Editing becomes active here. Cancel discards any typed input in the old current
			// field before the new value replaces DateTimeInfo's components.
			_active = true;
			if (_item != null)
			{
				_item.Cancel();
			}
			// Decodes with the control's culture and its edit calendar, so Year, Month and Era
			// follow that calendar.
			_DTI.SetData(value, _c1InputControl.GetCultureInfo(), _c1InputControl.GetEditCalendar());
			// An empty value still decodes the date into DateTimeInfo but shows empty text with no
			// current field. Otherwise the first selectable field is entered and the text is
			// redrawn.
			if (empty)
			{
				_item = null;
				InternalSetText("");
			}
			else
			{
				GoToFirstField(true);
			}
		}

		internal DateTime GetData()
		{
			// Update(false) commits the typed input into DateTimeInfo but leaves the field in edit
			// mode, so reading the value does not interrupt the user's entry.
			if (_item != null)
			{
				_item.Update(false);
			}
			// Returns the encoded value; with a zone field it is converted as described in
			// DateTimeInfo.GetData.
			return _DTI.GetData();
		}

		internal void Inc()
		{
			// With no current field nothing changes, but the text is still redrawn from
			// DateTimeInfo.
			if (_item != null)
			{
				_item.Inc();
			}
			UpdateText();
		}

		internal void Dec()
		{
			if (_item != null)
			{
				_item.Dec();
			}
			UpdateText();
		}

		internal void OnKeyDown(KeyEventArgs e)
		{
			// Keys are ignored while inactive, with Ctrl or Alt, or with Shift on any key other
			// than Tab and Home. Those combinations, like unlisted keys, are left for the control
			// to handle.
			if (!_active ||
				((e.Modifiers & (Keys.Control | Keys.Alt)) != 0) ||
				((e.Modifiers & Keys.Shift) == Keys.Shift && e.KeyCode != Keys.Tab && e.KeyCode != Keys.Home)
				)
			{
				return;
			}


			switch (e.KeyCode)
			{
				// Left and Right wrap between the first and last selectable fields because
				// rounding is true.
				case Keys.Left:
					GoToPrevField(true);
					UpdateText();
					e.Handled = true;
					break;

				case Keys.Right:
					GoToNextField(true);
					UpdateText();
					e.Handled = true;
					break;

				case Keys.Tab:
					// With text present, Tab moves between fields. Only at the last field, or the
					// first with Shift, is selection dropped and focus passed to the next or
					// previous control. With empty text, focus moves at once.
					if (!IsEmpty())
					{
						if ((e.Modifiers & Keys.Shift) == 0)
						{
							if (!GoToNextField(false))
							{
								// the last field - let the control to process Tab normally
								_item = null;
								UpdateText();
								_c1InputControl.TabToNextControl(true, true);
							}
						}
						else
						{
							if (!GoToPrevField(false))
							{
								// the first field - let the control to process Tab normally
								_item = null;
								UpdateText();
								_c1InputControl.TabToNextControl(false, true);
							}
						}

						// Runs on every non-empty path, including after focus is passed on, so the
						// final text shows no selected field.
						UpdateText();
						e.Handled = true;
					}
					else
					{
						if ((e.Modifiers & Keys.Shift) == 0)
						{
							_c1InputControl.TabToNextControl(true, true);
						}
						else
						{
							_c1InputControl.TabToNextControl(false, true);
						}
						e.Handled = true;
					}
					break;

				case Keys.Delete:
					String text = _c1InputControl.GetText();
					// Delete with the whole text selected clears the text and drops the current
					// field; DateTimeInfo keeps its components. Otherwise Delete only discards the
					// current field's uncommitted input.
					if ((text != null) && (_c1InputControl.GetSelStart() == 0) &&
						(text.Length == _c1InputControl.GetSelLength()))
					{
						if (_item != null)
						{
							_item.Leave();
							_item = null;
						}

						InternalSetText("");
					}
					else if (_item != null)
					{
						_item.Cancel();
					}

					e.Handled = true;
					break;

				case Keys.Up:
				{
					Inc();
					e.Handled = true;
					break;
				}
				case Keys.Down:
				{
					Dec();
					e.Handled = true;
					break;
				}
				case Keys.Home:
				{
					// The end of the current field is captured before moving, so Shift+Home can
					// select from position 0 through that field.
					int end = -1;
					if (_item != null)
					{
						end = _item.Start + _item.Length;
						_item.Leave();
					}
					GoToFirstField(true);
					if (e.Modifiers == Keys.Shift && end != -1)
					{
						_c1InputControl.Select(0, end);
					}
					e.Handled = true;
					break;
				}
				case Keys.End:
				{
					if (_item != null)
					{
						_item.Leave();
					}
					GoToLastField(true);
					e.Handled = true;
					break;
				}
				case Keys.Select:
				case Keys.Print:
				case Keys.Execute:
				case Keys.Snapshot:
				case Keys.Insert:
					break;
				// Page Up and Page Down are swallowed. The keys listed just above are left
				// unhandled for the control.
				case Keys.Prior:
				case Keys.Next:
					e.Handled = true;
					break;
			}
		}

		internal void OnKeyPress(KeyPressEventArgs e)
		{
			if (!_active)
			{
				return;
			}

			// A keystroke with no current field first enters the first selectable field, so typing
			// into an unselected control starts there.
			if (_item == null)
			{
				GoToFirstField(false);
			}
			if (_item != null)
			{
				// activate item
				switch (_item.OnKeyPress(e))
				{
				case DTKeyPressResult.SkipToNext:
					if (AutoChangePosition)
					{
						// If there is no next field, GoToNextField has already called Leave on the
						// current field. Enter selects it again so the caret stays on it.
						if (!GoToNextField(LoopPosition) && _item != null)
						{
							_item.Enter();
						}
					}
					break;
				case DTKeyPressResult.Unhandled:
					// An unhandled character can still move the caret. If the field right after
					// the current one (usually a separator or literal) starts with that character,
					// the caret jumps to the next selectable field. For example, typing '/' in the
					// day of "d/M" moves to the month.
					if (_index + 1 < _fields.Count && ((DTField)_fields[_index + 1]).StartsWith(e.KeyChar))
					{
						if (!GoToNextField(false) && _item != null)
						{
							_item.Enter();
						}
					}
					break;

				}

			}
			// The key is always marked handled, so the control never inserts the character itself.
			// The text is always rebuilt from the fields.
			UpdateText();
			e.Handled = true;
		}

		internal bool OnTextChanged()
		{
			// Returns true without touching the text while inactive, during the helper's own
			// SetText, or when the new text is empty.
			if (!_active || _internalTextChange)
			{
				return true;
			}
			
			// Non-empty text typed or pasted by other means is replaced by the text the fields
			// produce, and the method returns false.
			if (!IsEmpty())
			{
				UpdateText();
			}
			else
			{
				return true;
			}

			return false;
		}

		// defines whether incrementing or decrementing a value may loop around.
		protected internal bool GetAllowLoop()
		{
			// the control decides (C1DateEdit.AllowSpinLoop)
			C1TextBox textBox = _c1InputControl as C1TextBox;
			// Any control that is not a C1TextBox allows looping. EraField and YearField read the
			// copied value from DateTimeInfo.AllowLoop.
			return textBox == null || textBox.GetAllowLoop();
		}

		private void InternalSetText(String s)
		{
			// The previous flag is restored in finally, so nested calls and an exception from
			// SetText leave it as it was. OnTextChanged sees true only while SetText runs.
			bool savedInternalTextChange = _internalTextChange;
			_internalTextChange = true;
			try
			{
				_c1InputControl.SetText(s, true);
			}
			finally
			{
				_internalTextChange = savedInternalTextChange;
			}
		}
		
		private bool IsEmpty()
		{
			// Empty means what Util.IsStringEmpty reports for the control's current text; Tab and
			// OnTextChanged branch on it.
			return Util.IsStringEmpty(_c1InputControl.GetText());
		}

		#region Data structures

		//----------------------------------------------------------------
		// DateTimeInfo represents a current input state. It decodes, validates and changes an actual
		// encoded date (Day, Month, Year) and/or time (Hour, Minute, Second) values. The decoded
		// date/time is stored separately with the GMT offset value, if the correspoding fields are present
		// in the filter. The encoded date/time is expressed through the .NET DateTime and TimeSpan value
		// types.
		internal class DateTimeInfo
		{
			// data
			internal DateTime DateTime;
			/// <summary>
			/// GMTOffset is the signed offset. ZoneHours and ZoneMinutes hold its magnitude and
			/// WesternZone its sign; for example, -05:30 is stored as 5, 30, true.
			/// </summary>
			internal TimeSpan GMTOffset;

			/// <summary>
			/// These are set by SetData and stay null until then; separators, names and calendar
			/// arithmetic all read them.
			/// </summary>
			internal CultureInfo CultureInfo;
			internal TextInfo TextInfo;
			internal DateTimeFormatInfo DTFormat;
			internal Calendar Calendar;

			/// <summary>
			/// Components as reported by Calendar, so Year is the calendar's year number. Fields
			/// change these directly, and DTField.Update rebuilds DateTime from them.
			/// </summary>
			internal int Year;
			internal int Month;
			internal int Day;
			internal DayOfWeek DayOfWeek;

			internal int Hour;
			internal int Minute;
			internal int Second;
			/// <summary>
			/// Sub-second part in ticks, from 0 to 9,999,999.
			/// </summary>
			internal long Fraction;

			internal int Era;

			internal int ZoneHours;
			internal int ZoneMinutes;

			internal int MinShortYear;
			internal bool WrapDateTimeFields;
			/// <summary>
			/// ZonePresent, FieldsFlag, AllowLoop and DayBeforeMonth are set by SetFormat from the
			/// parsed pattern.
			/// </summary>
			internal bool ZonePresent;
			internal InputField FieldsFlag;
			internal bool AllowLoop;

			internal bool WesternZone;
			internal bool DayBeforeMonth;

			// construction
			internal DateTimeInfo(int minShortYear, bool wrapDateTimeFields)
			{
				// Only the two option values are set here; culture and calendar arrive with
				// SetData.
				MinShortYear = minShortYear;
				WrapDateTimeFields = wrapDateTimeFields;
			}

			// methods
			internal void SetData(DateTime value, CultureInfo culture)
			{
				// Uses the culture's own calendar. When the pattern has a zone field, the offset
				// starts as the local time zone's offset for this value.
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

			internal void SetData(DateTime value, CultureInfo culture, System.Globalization.Calendar calendar)
			{
				// Used by the helper with the control's edit calendar, which may differ from the
				// culture's calendar.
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

			internal DateTime GetData()
			{
				// With a zone field, DateTime is read as a time in the entered offset. Subtracting
				// the offset gives universal time, which ToLocalTime turns into machine-local
				// time; 10:00 at +02:00 becomes 08:00 UTC before conversion. Values with fewer
				// ticks than the threshold are returned unchanged.
				if (ZonePresent && this.DateTime.Ticks >= 1728000000000L)
				{
					return DateTime.Subtract(GMTOffset).ToLocalTime();
				}
				else
				{
					return DateTime;
				}
			}

			internal void DecodeDateTime(DateTime dateTime)
			{
				// A value outside the calendar's range is replaced by the current DateTime when
				// that lies strictly inside the range. Otherwise it is clamped to the nearest
				// supported bound.
				if (dateTime < Calendar.MinSupportedDateTime)
				{
					dateTime = (DateTime > Calendar.MinSupportedDateTime && DateTime < Calendar.MaxSupportedDateTime) ? DateTime : Calendar.MinSupportedDateTime;
				}
				else if (dateTime > Calendar.MaxSupportedDateTime)
				{
					dateTime = (DateTime > Calendar.MinSupportedDateTime && DateTime < Calendar.MaxSupportedDateTime) ? DateTime : Calendar.MaxSupportedDateTime;
				}
				this.DateTime = dateTime;
				// Every component comes from the calendar. Fraction is the tick remainder within
				// the second, for example 0 for a whole-second value.
				try
				{
					Year = Calendar.GetYear(dateTime);
					Month = Calendar.GetMonth(dateTime);
					Day = Calendar.GetDayOfMonth(dateTime);
					DayOfWeek = Calendar.GetDayOfWeek(dateTime);
					Hour = Calendar.GetHour(dateTime);
					Minute = Calendar.GetMinute(dateTime);
					Second = Calendar.GetSecond(dateTime);
					Fraction = dateTime.Ticks % TimeSpan.TicksPerSecond;
					Era = Calendar.GetEra(dateTime);

				}
				catch
				{
					// If the calendar rejects the value, the state is reset to year 1, month 1,
					// day 1 of that calendar and decoded from there.
					this.DateTime = new DateTime(1, 1, 1, Calendar);
					Year = Calendar.GetYear(this.DateTime);
					Month = Calendar.GetMonth(this.DateTime);
					Day = Calendar.GetDayOfMonth(this.DateTime);
					DayOfWeek = Calendar.GetDayOfWeek(this.DateTime);
					Hour = Calendar.GetHour(this.DateTime);
					Minute = Calendar.GetMinute(this.DateTime);
					Second = Calendar.GetSecond(this.DateTime);
					Fraction = this.DateTime.Ticks % TimeSpan.TicksPerSecond;
					Era = Calendar.GetEra(this.DateTime);
				}
			}

			internal void DecodeGMTOffset(TimeSpan gmtOffset)
			{
				GMTOffset = gmtOffset;
				// TimeSpan.Hours and Minutes are negative for a negative span, so they are negated
				// to store magnitudes. For -05:30, Hours -5 and Minutes -30 become 5 and 30 with
				// WesternZone set.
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

			internal DateTime EncodeDateTime()
			{
				// Millisecond is passed as 0 and the full sub-second tick count is added back.
				// Calendar.ToDateTime throws for impossible components, for example day 31 in a
				// 30-day month, and DTField.Update catches that.
				return new DateTime(Calendar.ToDateTime(Year, Month, Day, Hour, Minute, Second, 0, Era).Ticks + Fraction);
			}

			internal TimeSpan EncodeGMTOffset()
			{
				// The stored sign is reapplied to both parts; ZoneHours 5, ZoneMinutes 30 and
				// WesternZone give -05:30.
				if (WesternZone)
				{
					return new TimeSpan(-ZoneHours, -ZoneMinutes, 0);
				}
				else
				{
					return new TimeSpan(ZoneHours, ZoneMinutes, 0);
				}
			}

			internal void IncDate()
			{
				// Used when a time field carries past 23:59. The day advances only if the pattern
				// has a day field, and it rolls into the next month only with a month field. It
				// rolls into the next year only with a year field and Year below 9998. Otherwise
				// the date is left as is, and at the calendar's last date nothing changes.
				if ((FieldsFlag & InputField.Day) == InputField.Day)
				{
					if (DateTime.Date != Calendar.MaxSupportedDateTime.Date)
					{
						if (Day < Calendar.GetDaysInMonth(Year, Month, Era))
						{
							Day++;
						}
						else if ((FieldsFlag & InputField.Month) == InputField.Month)
						{
							if (Month < Calendar.GetMonthsInYear(Year, Era))
							{
								Day = 1;
								Month++;
							}
							else if ((FieldsFlag & InputField.Year) == InputField.Year && Year < GetMaxYear())
							{
								Day = 1;
								Month = 1;
								Year++;
							}
						}
					}
				}
			}

			internal void DecDate()
			{
				// Mirror of IncDate. From day 1 it moves to the last day of the previous month,
				// and from month 1 to the last month of the previous year. Nothing changes at the
				// calendar's first date or when the needed flags are missing.
				if ((FieldsFlag & InputField.Day) == InputField.Day)
				{
					if (DateTime.Date != Calendar.MinSupportedDateTime.Date)
					{
						if (Day > 1)
						{
							Day--;
						}
						else if ((FieldsFlag & InputField.Month) == InputField.Month)
						{
							if (Month > 1)
							{
								Month--;
								Day = Calendar.GetDaysInMonth(Year, Month, Era);
							}
							else if ((FieldsFlag & InputField.Year) == InputField.Year && Year > 1)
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

		/// <summary>
		/// Bit flags combined by SetFormat. In this code only Day, Month and Year are ever set, and
		/// IncDate and DecDate test them.
		/// </summary>
		[Flags]
		internal enum InputField
		{
			None=0, Fraction=1, Second=2, Minute=4, Hour=8, Day=16, Month=32, Year=64, Era=128
		}

		//----------------------------------------------------------------
		// DTField represents a static parsed format. It interprets a keypressed event and date/time
		// changes and changes one or another DateTimeInfo properties.
		internal abstract class DTField
		{
			// data
			internal DateTimeInfo DTI;
			/// <summary>
			/// False unless a subclass constructor sets it. Literals, separators, day-of-week names
			/// and non-Japanese eras are skipped by navigation, AdjustSelection and GoToFieldType.
			/// </summary>
			internal bool IsSelectable;

			/// <summary>
			/// Position and length of this field in the text built by the last UpdateText; used for
			/// selection and caret mapping.
			/// </summary>
			internal int Start;
			internal int Length;

			/// <summary>
			/// Selected runs from Enter to Leave or Cancel; while it is set, GetText shows the
			/// field's own input state instead of reloading from DateTimeInfo. EditMode means input
			/// or spinning happened since Enter. ZeroMode records a typed leading 0 that waits for
			/// a second digit.
			/// </summary>
			protected internal bool Selected;
			protected internal bool EditMode;
			protected internal bool ZeroMode;

			// methods
			internal abstract void GetText(StringBuilder sb);

			/// <summary>
			/// Subclasses call this first and then copy their DateTimeInfo component into their
			/// input state.
			/// </summary>
			internal virtual void Enter()
			{
				Selected = true;
				EditMode = false;
				ZeroMode = false;
			}

			/// <summary>
			/// Commits pending input through Update(true) before the field loses the caret.
			/// </summary>
			internal virtual void Leave()
			{
				Update(true);
				Selected = false;
				EditMode = false;
				ZeroMode = false;
			}

			/// <summary>
			/// Not virtual and performs no Update, so pending input is dropped. Because Selected
			/// becomes false, the next GetText reloads the committed value.
			/// </summary>
			internal void Cancel()
			{
				Selected = false;
				EditMode = false;
				ZeroMode = false;
			}

			/// <summary>
			/// Re-encodes the components and decodes the result again, which refreshes DayOfWeek
			/// and Era. If the components are invalid, for example Day 31 in April, the exception
			/// is caught and the previous DateTime is decoded, so every component reverts.
			/// </summary>
			internal virtual void Update(bool cancelEditMode)
			{
				if (cancelEditMode)
				{
					EditMode = false;
				}
				DateTime dateTime;
				try
				{
					dateTime = DTI.EncodeDateTime();
				}
				catch (Exception) 
				{
					dateTime = DTI.DateTime;
				}
				DTI.DecodeDateTime(dateTime);
				if (cancelEditMode)
				{
					ZeroMode = false;
				}
			}

			/// <summary>
			/// No-op defaults for non-editable fields; Inc and Dec on them only lead to a redraw.
			/// </summary>
			internal virtual void Inc()
			{
			}

			internal virtual void Dec()
			{
			}

			/// <summary>
			/// Non-editable fields return Unhandled, so OnKeyPress falls back to matching the
			/// following literal.
			/// </summary>
			internal virtual DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				return DTKeyPressResult.Unhandled;
			}

			internal virtual bool StartsWith(char c)
			{
				return false;
			}
		}
		//----------------------------------------------------------------
		// Handles a GMT offset field.
		private abstract class DTZoneField : DTField
		{
			/// <summary>
			/// Same commit pattern as the base, but for the offset. The date components are not
			/// re-encoded, and ZeroMode is cleared even when edit mode is kept.
			/// </summary>
			internal override void Update(bool cancelEditMode)
			{
				if (cancelEditMode)
				{
					EditMode = false;
				}
				TimeSpan timeSpan;
				try
				{
					timeSpan = DTI.EncodeGMTOffset();
				}
				catch (Exception)
				{
					timeSpan = DTI.GMTOffset;
				}
				DTI.DecodeGMTOffset(timeSpan);
				ZeroMode = false;
			}
		}

		//---------------------------------------------------------------------------
		// Handles a constant field.
		private class ConstantField : DateTimeInputHelper.DTField
		{
			private string _fieldText;

			internal ConstantField(string text)
			{
				_fieldText = text;
			}
		
			/// <summary>
			/// Literal text is appended unchanged, and its span is recorded for caret mapping.
			/// </summary>
			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				sb.Append(_fieldText);
				Length = sb.Length - Start;
			}

			/// <summary>
			/// Matches the typed character against the first character, with case folded by the
			/// culture's TextInfo. If the literal starts with whitespace, the first non-whitespace
			/// character also matches; " de " accepts ' ', 'd' or 'D'. An empty literal never
			/// matches.
			/// </summary>
			internal override bool StartsWith(char c)
			{
				if (Util.IsStringEmpty(_fieldText))
				{
					return false;
				}
				if ((c == _fieldText[0]) || (DTI.TextInfo.ToUpper(c) == DTI.TextInfo.ToUpper(_fieldText[0])))
				{
					return true;
				}

				// skip white spaces
				if (Char.IsWhiteSpace(_fieldText, 0))
				{
					int cnt = 1;
					int len = _fieldText.Length;
					while ((cnt < len) && (Char.IsWhiteSpace(_fieldText, cnt)))
					{
						++cnt;
					}
					if (cnt < len)
					{
						if ((c == _fieldText[cnt]) || (DTI.TextInfo.ToUpper(c) == DTI.TextInfo.ToUpper(_fieldText[cnt])))
						{
							return true;
						}
					}
				}

				return false;
			}
		}

		//---------------------------------------------------------------------------
		// Handles a time separator (the current time separator depends on culture).
		private class TimeSeparatorField : DTField
		{
			/// <summary>
			/// The separator is read from the culture on every draw, so its text and length follow
			/// the culture passed to SetData.
			/// </summary>
			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				sb.Append(DTI.DTFormat.TimeSeparator);
				Length = sb.Length - Start;
			}

			internal override bool StartsWith(char c)
			{
				string str = DTI.DTFormat.TimeSeparator;
				return !Util.IsStringEmpty(str) && ((c == str[0]) || (DTI.TextInfo.ToUpper(c) == DTI.TextInfo.ToUpper(str[0])));
			}
		}

		//---------------------------------------------------------------------------
		// Handles a date separator (the current date separator depends on culture).
		private class DateSeparatorField : DTField
		{
			/// <summary>
			/// Same as the time separator, using the culture's date separator.
			/// </summary>
			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				sb.Append(DTI.DTFormat.DateSeparator);
				Length = sb.Length - Start;
			}

			internal override bool StartsWith(char c)
			{
				string str = DTI.DTFormat.DateSeparator;
				return !Util.IsStringEmpty(str) && ((c == str[0]) || (DTI.TextInfo.ToUpper(c) == DTI.TextInfo.ToUpper(str[0])));
			}
		}

		//---------------------------------------------------------------------------
		// Handles the era Japanese calendar.
		private class EraField : DTField
        {
            /// <summary>
            /// Era chosen during editing; Update compares it with DTI.Era to detect a change.
            /// </summary>
            int _era = 0;

            // to check for gannen era
            int _yearOnEnter;

			// display options
			private bool _longAbbr;
			/// <summary>
			/// _longAbbr comes from gg and _engAbbr from a trailing '.'. _inputStr holds the typed
			/// prefix of an era name while it is still ambiguous.
			/// </summary>
			private bool _engAbbr;

			// input state
			private string _inputStr;

			/// <summary>
			/// Only a JapaneseCalendarEx era is selectable; other calendars show the era name as
			/// display-only text.
			/// </summary>
			internal EraField(bool selectable, bool longAbbr, bool engAbbr)
			{
				_longAbbr = longAbbr;
				_engAbbr = engAbbr;
				IsSelectable = selectable;
			}

			/// <summary>
			/// Picks the smallest era number above the current one. With eras 1 to 4 and current 4
			/// there is none, so it wraps to 1 only when AllowLoop is set. Otherwise nothing
			/// changes.
			/// </summary>
			internal override void Inc()
			{
				_inputStr = ""; // reset input state
				int[] eras = DTI.Calendar.Eras;
				int nextEra = Int32.MaxValue;
				foreach (int e in eras)
				{
					if (e > _era && e < nextEra)
					{
						nextEra = e;
					}
				}
				// Wrapping restarts from the smallest era number in the calendar's list.
				if (nextEra == Int32.MaxValue && DTI.AllowLoop)
				{
					foreach (int e in eras)
					{
						if (e < nextEra)
						{
							nextEra = e;
						}
					}
				}
				if (nextEra != Int32.MaxValue)
				{
					base.Inc ();
					_era = nextEra;
					AdjustYearMonthDay();
					EditMode = true;
					Update(true); 
				}
			}

			/// <summary>
			/// For JapaneseCalendarEx only, a date outside the chosen era's start and end is moved
			/// to the nearer bound with time reset to 00:00:00. Dates inside the era are left
			/// unchanged.
			/// </summary>
			private void AdjustYearMonthDay()
			{
				if (DTI.Calendar is JapaneseCalendarEx)
				{
					JapaneseCalendarEx cal = DTI.Calendar as JapaneseCalendarEx;
					EraInfo era = cal.GetEraInfo(_era);
					int minYear = cal.GetYear(era.StartTime);
					int maxYear = cal.GetYear(era.EndTime);
					int minMonth = cal.GetMonth(era.StartTime);
					int maxMonth = cal.GetMonth(era.EndTime);
					int minDay = cal.GetDayOfMonth(era.StartTime);
					int maxDay = cal.GetDayOfMonth(era.EndTime);
					// Dates are compared field by field: year first, then month, then day, as the
					// calendar reports them for the era bounds.
					if (DTI.Year > maxYear || DTI.Year == maxYear && DTI.Month > maxMonth ||
						DTI.Year == maxYear && DTI.Month == maxMonth && DTI.Day > maxDay)
					{
						DTI.Year = maxYear;
						DTI.Month = maxMonth;
						DTI.Day  = maxDay;
						DTI.Hour = 0;
						DTI.Minute = 0;
						DTI.Second = 0;
					} 
					else if (DTI.Year < minYear || DTI.Year == minYear && DTI.Month < minMonth ||
						DTI.Year == minYear && DTI.Month == minMonth && DTI.Day < minDay)
					{
						DTI.Year = minYear;
						DTI.Month = minMonth;
						DTI.Day  = minDay;
						DTI.Hour = 0;
						DTI.Minute = 0;
						DTI.Second = 0;
					}
				}
			}

			/// <summary>
			/// Mirror of Inc. It picks the largest era number below the current one and, when
			/// AllowLoop is set, wraps to the largest era overall.
			/// </summary>
			internal override void Dec()
			{
				_inputStr = ""; // reset input state
				int[] eras = DTI.Calendar.Eras;
				int nextEra = Int32.MinValue;
				foreach (int e in eras)
				{
					if (e < _era && e > nextEra)
					{
						nextEra = e;
					}
				}
				if (nextEra == Int32.MinValue && DTI.AllowLoop)
				{
					foreach (int e in eras)
					{
						if (e > nextEra)
						{
							nextEra = e;
						}
					}
				}
				if (nextEra != Int32.MinValue)
				{
					base.Inc ();
					_era = nextEra;
					AdjustYearMonthDay();
					EditMode = true;
					Update(true); 
				}
			}

			/// <summary>
			/// The era is snapshotted on entry and any half-typed name is discarded.
			/// </summary>
			internal override void Enter()
			{
				base.Enter();
				_era = DTI.Era;
                _yearOnEnter = DTI.Year;
				_inputStr = "";
			}

			/// <summary>
			/// Does nothing outside edit mode. When the era changed, DTI.Era is set and, for
			/// JapaneseCalendarEx, a date at or after the era's end is moved to the end date at
			/// 00:00:00 before re-encoding.
			/// </summary>
			internal override void Update (bool cancelEditMode)
			{
				if (EditMode)
				{
					if (_era != DTI.Era)
					{
						DTI.Era = _era;
						if (DTI.Calendar is JapaneseCalendarEx)
						{
							JapaneseCalendarEx cal = DTI.Calendar as JapaneseCalendarEx;
							EraInfo era = cal.GetEraInfo(_era);
							if (DTI.Year > cal.GetYear(era.EndTime) || 
								DTI.Year == cal.GetYear(era.EndTime) && DTI.Month > cal.GetMonth(era.EndTime) ||
								DTI.Year == cal.GetYear(era.EndTime) && DTI.Month == cal.GetMonth(era.EndTime) &&
								DTI.Day >= cal.GetDayOfMonth(era.EndTime))
							{
								DTI.Year = cal.GetYear(era.EndTime);
								DTI.Month = cal.GetMonth(era.EndTime);
								DTI.Day = cal.GetDayOfMonth(era.EndTime); 
								DTI.Hour = 0;
								DTI.Minute = 0;
								DTI.Second = 0;
							}
						}
                    }

					// If re-encoding fails, the base restores the old value, and _era is resynced
					// from it.
					base.Update (cancelEditMode);

					_era = DTI.Era;
				}
			}

			/// <summary>
			/// An era of -1 shows nothing. For JapaneseCalendarEx a trailing '.' gives the symbol
			/// name, gg the full name and g the abbreviated name; other calendars use the culture's
			/// era name.
			/// </summary>
			private string GetEraText(int era)
			{
				if (era == -1)
				{
					return "";
				}
				if (DTI.Calendar is JapaneseCalendarEx)
				{
					JapaneseCalendarEx cal = (JapaneseCalendarEx)DTI.Calendar;
					string res = cal.GetEraInfo(era).EraName;
					if (_engAbbr)
					{
						res = cal.GetEraInfo(era).SymbolEraName;
					}
					else if (!_longAbbr)
					{
						res = cal.GetEraInfo(era).AbbreviatedEraName;
					}
					return res;
				}
				else
				{
					return DTI.DTFormat.GetEraName(era);
				}
			}
			/// <summary>
			/// While not selected the field follows DTI.Era. During edit mode a partially typed
			/// name is shown in place of the era text.
			/// </summary>
			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				if (!Selected)
				{
					_era = DTI.Era;
				}
				string era = GetEraText(_era);
				if (EditMode && _inputStr != "")
				{
					era = _inputStr;
				}
				sb.Append(era);
				Length = sb.Length - Start;
			}

			/// <summary>
			/// Lets a keystroke in the previous field jump here when it matches the first letter of
			/// the shown era name.
			/// </summary>
			internal override bool StartsWith(char c)
			{
				string era = GetEraText(_era);
				return !Util.IsStringEmpty(era) && ((c == era[0]) || (DTI.TextInfo.ToUpper(c) == DTI.TextInfo.ToUpper(era[0])));
			}

			/// <summary>
			/// A digit equal to an era number in the calendar's list selects that era immediately.
			/// </summary>
			internal bool EraShortcutNumeric(int eraShortcut)
			{
				if (DTI.Calendar is JapaneseCalendarEx)
				{
					JapaneseCalendarEx cal = DTI.Calendar as JapaneseCalendarEx;
					foreach(EraInfo ei in cal.ErasInfo)
					{
						if (ei.Era == eraShortcut)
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
			/// A single character equal to an era's symbol name, ignoring case, selects that era.
			/// </summary>
			internal bool EraShortcutSymbol(char eraShortcut)
			{
				if (DTI.Calendar is JapaneseCalendarEx)
				{
					JapaneseCalendarEx cal = DTI.Calendar as JapaneseCalendarEx;
					foreach(EraInfo ei in cal.ErasInfo)
					{
						if (String.Compare(ei.SymbolEraName, 
							eraShortcut.ToString(), true) == 0)
						{
							_era = ei.Era;
							EditMode = true;
							return true;
						}
					}
				}
				return false;
			}
			/// <summary>
			/// A digit is treated only as an era number and returns Unhandled when it matches none.
			/// Other characters try the symbol name first and then the typed-prefix match below.
			/// </summary>
			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
				{
					int eraShortcut = Int32.Parse(e.KeyChar.ToString());
					if (EraShortcutNumeric(eraShortcut))
					{
						return DTKeyPressResult.SkipToNext;
					} 
					else
					{
						return DTKeyPressResult.Unhandled;
					}
				}
				if (EraShortcutSymbol(e.KeyChar))
				{
					return DTKeyPressResult.SkipToNext;
				}
				// Appends the key to the typed prefix and checks it against each era's name in the
				// form used for input. A partial match keeps the prefix and returns Handled; a
				// complete name selects the era and returns SkipToNext.
				if (DTI.Calendar is JapaneseCalendarEx)
				{
					JapaneseCalendarEx cal = DTI.Calendar as JapaneseCalendarEx;
					EraInfo[] eraInfos = cal.ErasInfo;

					string inputStr = _inputStr + e.KeyChar.ToString();
					foreach(EraInfo ei in eraInfos)
					{
						string eraStr = ei.EraName;
						if (!_longAbbr)
						{
							eraStr = ei.AbbreviatedEraName;
						}
						else
						{
							if (_engAbbr)
							{
								eraStr = ei.SymbolEraName;
							}
						}
						if (eraStr.Substring(0, inputStr.Length) == inputStr)
						{
							_inputStr = inputStr;
							if (_inputStr == eraStr)
							{
								_era = ei.Era;
								_inputStr = "";
								EditMode = true;
								return DTKeyPressResult.SkipToNext;
							}
							EditMode = true;
							return DTKeyPressResult.Handled;
						}
					}
				}

				return DTKeyPressResult.Unhandled;
			}
		}
		//---------------------------------------------------------------------------
		// Handles a day of week
		private class DayOfWeekField : DTField
		{
			// display options
			private bool _abbreviated;

			internal DayOfWeekField(bool abbreviated)
			{
				_abbreviated = abbreviated;
			}

			/// <summary>
			/// The full or abbreviated name follows DTI.DayOfWeek, which DecodeDateTime refreshes
			/// after every commit.
			/// </summary>
			private string GetDayName()
			{
				return !_abbreviated ? DTI.DTFormat.GetDayName(DTI.DayOfWeek) : DTI.DTFormat.GetAbbreviatedDayName(DTI.DayOfWeek);
			}

			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				sb.Append(GetDayName());
				Length = sb.Length - Start;
			}

			/// <summary>
			/// The day name's first letter lets typing skip over this non-selectable field from the
			/// field before it.
			/// </summary>
			internal override bool StartsWith(char c)
			{
				string dayName = GetDayName();
				return !Util.IsStringEmpty(dayName) && ((c == dayName[0]) || (DTI.TextInfo.ToUpper(c) == DTI.TextInfo.ToUpper(dayName[0])));
			}
		}

		//---------------------------------------------------------------------------
		// Handles a day of month.
		private class DayOfMonthField : DTField
		{
			// input state
			private int _day;
			/// <summary>
			/// Upper bound for automatic advance, computed on Enter; a day whose tenfold value
			/// exceeds it cannot take another digit.
			/// </summary>
			private int _maxDay;

			// display options
			private bool _leadingZero;

			internal DayOfMonthField(bool leadingZero)
			{
				_leadingZero = leadingZero;
				IsSelectable = true;
			}

			/// <summary>
			/// The leading zero is added only outside edit mode, so a single typed 3 shows as "3"
			/// until it is committed.
			/// </summary>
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

			internal override void Enter()
			{
				base.Enter();
				_day = DTI.Day;
				if (!DTI.DayBeforeMonth)
				{
					// With the month first, the current month's length bounds the digits.
					_maxDay = DTI.Calendar.GetDaysInMonth(DTI.Year, DTI.Month, DTI.Era);
				}
				else
				{
					// we should allow to enter a day which would be correct only for some months
					// i.e. 31 would be allowed for July but if anything else is entered but one
					// of months with 31 days then this day should be substituted for this month
					_maxDay = DTI.Calendar.GetDaysInMonth(DTI.Year, 1, DTI.Era);
					int monthCount = DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era);
					for (int i = 2; i <= monthCount; i++)
					{
						int monthDays = DTI.Calendar.GetDaysInMonth(DTI.Year, i, DTI.Era);
						if (_maxDay < monthDays)
						{
							_maxDay = monthDays;
						}
					}
				}
			}

			/// <summary>
			/// Writes the day only after input or spinning. An invalid day, such as 31 in a 30-day
			/// month, is reverted by the base and then reloaded.
			/// </summary>
			internal override void Update (bool cancelEditMode)
			{
				if (EditMode)
				{
					DTI.Day = _day;
					base.Update (cancelEditMode);
					_day = DTI.Day;
				}
			}

			/// <summary>
			/// Past the month's end the day restarts at 1. Without wrapping the month advances as
			/// well, so 31 January goes to 1 February, and in the last month the year advances
			/// while below 9998. At the calendar's last date only wrapping resets the day to 1.
			/// </summary>
			internal override void Inc()
			{
				if (DTI.DateTime.Date != DTI.Calendar.MaxSupportedDateTime.Date)
				{
					_day++;
					if (_day > DTI.Calendar.GetDaysInMonth(DTI.Year, DTI.Month, DTI.Era))
					{
						_day = 1;
						// if this is the last day in month then we should increase month and year as well
						if (!DTI.WrapDateTimeFields)
						{
							if (DTI.Month < DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era))
							{
								DTI.Month++;
							}
							else if (DTI.Year < GetMaxYear())
							{
								DTI.Month = 1;
								DTI.Year++;
							}
						}
						else
						{
							// With wrapping in the calendar's first supported month, the day
							// restarts at that month's first supported day instead of 1.
							if (DTI.DateTime.Year == DTI.Calendar.MinSupportedDateTime.Year)
							{
								if (DTI.DateTime.Month == DTI.Calendar.MinSupportedDateTime.Month)
								{
									_day = DTI.Calendar.MinSupportedDateTime.Day;
								}
							}
						}
					}
				}
				else
				{
					// At the calendar's last date, only wrapping moves the day; without it the
					// value stays.
					if (DTI.WrapDateTimeFields)
					{
						_day = 1;
					}
				}
				EditMode = true;
				Update(true);
			}

			/// <summary>
			/// Below 1 without wrapping, the month, or the year and month, steps back and the day
			/// becomes that month's length; 1 March goes to 28 or 29 February. With wrapping, 1
			/// becomes the current month's last day.
			/// </summary>
			internal override void Dec()
			{
				if (DTI.DateTime.Date != DTI.Calendar.MinSupportedDateTime.Date)
				{
					_day--;
					// check if zero day
					if (_day == 0 && !DTI.WrapDateTimeFields)
					{
						// decrement month or year as well
						if (DTI.Month > 1)
						{
							DTI.Month--;
						}
						else if (DTI.Year > 1)
						{
							DTI.Year--;
							DTI.Month = DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era);
						}
						// set new day to a maximum day for this month
						_day = DTI.Calendar.GetDaysInMonth(DTI.Year, DTI.Month, DTI.Era);
					}
					else
					{
						// check if _day previously was 1
						int max = DTI.Calendar.GetDaysInMonth(DTI.Year, DTI.Month, DTI.Era);
						// Also pulls a day larger than the current month's length down to that
						// length.
						if (_day == 0 || _day > max)
						{
							_day = max;
						}
					}
				}
				else
				{
					if (DTI.WrapDateTimeFields)
					{
						_day = DTI.Calendar.GetDaysInMonth(DTI.Year, DTI.Month, DTI.Era);
					}
				}
				EditMode = true;
				Update(true);
			}

			/// <summary>
			/// For a 31-day month, typing 3 stays because 30 does not exceed 31; a following 1
			/// makes 31 and skips on. A first digit of 4 skips at once. Typing 0 then 5 sets
			/// ZeroMode and then gives day 5 and skips.
			/// </summary>
			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					int day = e.KeyChar - '0';

					// calculate max number of the days for current month and year
					// count the total days if the field is not editing for correct
					// next day input
					int max = DTI.Calendar.GetDaysInMonth(DTI.Year, DTI.Month, DTI.Era);
					// if we are going to correct month then we should save it here
					bool done = false;

					// Only in edit mode is the new digit appended to the earlier one; otherwise it
					// starts a new day.
					if (EditMode)
					{
						// check if day is within range
						int d = _day * 10 + day;
						if (d <= max)
						{
							_day = d;
							done = true;
						}
						else if (DTI.DayBeforeMonth)
						{
							// With the day before the month, a two-digit day too large for the
							// current month moves the month to the first month long enough. Typing
							// 31 while April is current selects the first 31-day month.
							int monthCount = DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era);
							for (int i = 1; i <= monthCount; i++)
							{
								if (d <= DTI.Calendar.GetDaysInMonth(DTI.Year, i, DTI.Era))
								{
									DTI.Month = i;
									_day = d;
									done = true;
									break;
								}
							}
						}
					}
					// A digit that cannot extend the day is used alone. A 0 becomes a pending
					// leading zero without entering edit mode, and any other out-of-range digit is
					// Unhandled.
					if (!done)
					{
						if (day > 0 && day <= max)
						{
							_day = day;
						}
						else
						{
							if (day == 0)
							{
								ZeroMode = true;
								return DTKeyPressResult.Handled;
							}

							return DTKeyPressResult.Unhandled;
						}
					}

					// the field gets into editing state
					EditMode = true;

					// check if we have to automaticaly move to the next field
					if (ZeroMode || _day * 10 > _maxDay)
					{
						// ZeroMode means the user typed 0 first, so the second digit completes the
						// field.
						ZeroMode = false;
						return DTKeyPressResult.SkipToNext;
					}
				}
				else if (e.KeyChar == '\b' && EditMode)
				{
					// Backspace after a lone 0 cancels it. A day above 10 loses its last digit, so
					// 25 becomes 2; anything else leaves edit mode and shows the committed day
					// again.
					if (ZeroMode)
					{
						ZeroMode = false;
						EditMode = false;
						return DTKeyPressResult.Handled;
					}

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
				else
				{
					return DTKeyPressResult.Unhandled;
				}

				return DTKeyPressResult.Handled;
			}
		}

		//---------------------------------------------------------------------------
		// Handles a month.
		private class MonthField : DTField
		{
			// display options
			private bool _numeric;
			private bool _leadingZero;
			private bool _abbreviated;

			// input state
			private int _month;

			// day value at the moment the field was entered
			private int _dayOnEnter;

			// edited part of the current word
			private string _monthStr;

			// input state for the word
			private string[] _monthNames;
			/// <summary>
			/// Uppercased month names for prefix matching, loaded on Enter only for name formats.
			/// _textMode means a typed letter prefix is being collected.
			/// </summary>
			private bool _textMode;

			internal MonthField(bool numeric, bool leadingZero, bool abbreviated)
			{
				_numeric = numeric;
				_leadingZero = leadingZero;
				_abbreviated = abbreviated;
				IsSelectable = true;
			}

			/// <summary>
			/// Numeric formats get a leading zero outside edit mode. Name formats show the
			/// culture's full or abbreviated name for the current input month.
			/// </summary>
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
				_dayOnEnter = DTI.Day;
				_textMode = false;
				if (!_numeric)
				{
					// The names are uppercased with the culture's TextInfo so typed letters, also
					// uppercased, match regardless of case.
					_monthNames = _abbreviated ? DTI.DTFormat.AbbreviatedMonthNames : DTI.DTFormat.MonthNames;
					TextInfo ti = DTI.TextInfo;
					for (int i = 0; i < _monthNames.Length; i++)
					{
						_monthNames[i] = ti.ToUpper(_monthNames[i]);
					}
				}
			}

			/// <summary>
			/// The day entered with the field is restored when the new month can hold it. Spinning
			/// 31 January to February gives 28 or 29, and then to March gives 31 again, because
			/// _dayOnEnter stays 31.
			/// </summary>
			internal override void Update (bool cancelEditMode)
			{
				if (EditMode)
				{
					// update Month
					DTI.Month = _month;

					// check if day is correct
					int maxDay = DTI.Calendar.GetDaysInMonth(DTI.Year, _month, DTI.Era);
					if (DTI.Day > maxDay)
					{
						DTI.Day = maxDay;
					}
					else if (_dayOnEnter <= maxDay)
					{
						DTI.Day = _dayOnEnter;
					}

					base.Update (cancelEditMode);
					_month = DTI.Month;
					_textMode = false;
				}
			}

			/// <summary>
			/// At the calendar's last supported month nothing changes unless wrapping resets the
			/// month to 1. Past the year's last month the month restarts at 1; without wrapping the
			/// year also advances while below 9998.
			/// </summary>
			internal override void Inc()
			{
				if (DTI.DateTime.Year != DTI.Calendar.MaxSupportedDateTime.Year ||
					DTI.DateTime.Month != DTI.Calendar.MaxSupportedDateTime.Month)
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
						else
						{
							// With wrapping in the calendar's first supported year, the month
							// restarts at its first supported month instead of 1.
							if (DTI.DateTime.Year == DTI.Calendar.MinSupportedDateTime.Year)
							{
								_month = DTI.Calendar.MinSupportedDateTime.Month;
							}
						}
					}
				}
				else
				{
					if (DTI.WrapDateTimeFields)
					{
						_month = 1;
					}

				}
				EditMode = true;
				Update(true);
			}

			/// <summary>
			/// From month 1 the month becomes the last month of the year, with the year stepping
			/// back first when not wrapping and above 1. At the calendar's first supported month
			/// only wrapping moves it.
			/// </summary>
			internal override void Dec()
			{
				if (DTI.DateTime.Year != DTI.Calendar.MinSupportedDateTime.Year ||
					DTI.DateTime.Month != DTI.Calendar.MinSupportedDateTime.Month)
				{
					_month--;
					if (_month == 0)
					{
						if (!DTI.WrapDateTimeFields && DTI.Year > 1)
						{
							DTI.Year--;
						}
						_month = DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era);
					}
				}
				else
				{
					if (DTI.WrapDateTimeFields)
					{
						_month = DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era);
					}
				}
				EditMode = true;
				Update(true);
			}

			/// <summary>
			/// With 12 months, typing 1 stays because 10 does not exceed 12; 2 then makes 12 and
			/// skips. A 1 followed by 5 gives 15, which is too large, so the month becomes 5 and
			/// skips. A first digit of 2 skips immediately.
			/// </summary>
			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
				{
					// cancel text mode
					_textMode = false;

					int d = e.KeyChar - '0';

					// month should be between 1 and 12 or 1 and 13
					// since 3.1 also this value depends on current year and era

					int nMonths = DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era);
					if (EditMode)
					{
						int mon = _month * 10 + d;
						// The month count comes from the calendar for the current year and era, so
						// 13 is accepted where a year has 13 months.
						if (mon <= nMonths)
						{
							_month = mon;
						}
						else if (d >= 1 && d <= nMonths)
						{
							_month = d;
						}
						else
						{
							if (d == 0)
							{
								ZeroMode = true;
								return DTKeyPressResult.Handled;
							}

							return DTKeyPressResult.Unhandled;
						}
					}
					else
					{
						if (d >= 1 && d <= nMonths)
						{
							_month = d;
						}
						else
						{
							if (d == 0)
							{
								ZeroMode = true;
								return DTKeyPressResult.Handled;
							}

							return DTKeyPressResult.Unhandled;
						}
					}

					// the field gets into editing state
					EditMode = true;

					// check if we have to automaticaly move to the next field
					if (ZeroMode || _month * 10 > nMonths)
					{
						ZeroMode = false;				
						return DTKeyPressResult.SkipToNext;
					}
				}
				else
				{
					// Letters build an uppercase prefix. With English names, J matches three
					// months and is kept, JU still matches two, and JUL selects July and skips on.
					// A prefix that matches nothing is dropped, and the next letter starts again.
					if (!_numeric && Char.IsLetter(e.KeyChar))
					{
						if (!_textMode)
						{
							_textMode = true;
							_monthStr = "";
						}
						_monthStr += DTI.TextInfo.ToUpper(e.KeyChar).ToString();
						// do not allow more than 1 word to put up
						int nMonths = DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era);
						int found = 0;
						// The search stops at the year's month count, so the empty trailing entry
						// that the name arrays carry for 12-month years is never matched.
						for (int i = 0; i < nMonths; i++)
						{
							if (_monthNames[i].StartsWith(_monthStr))
							{
								if (found == 0)
								{
									found = i + 1;
								}
								else
								{
									found = -1;
									break;
								}
							}
						}

						if (found > 0)
						{
							_month = found;
							_textMode = false;
							EditMode = true;
							return DTKeyPressResult.SkipToNext;
						}
						else if (found == 0)
						{
							_textMode = false;
						}

						return DTKeyPressResult.Handled;
					}
					else if (e.KeyChar == '\b')
					{
						// Backspace first abandons a letter prefix. In numeric edit mode it
						// cancels a lone 0, turns 11 or 12 into 1, or otherwise restores the
						// committed month.
						if (_textMode)
						{
							_textMode = false;
						}
						else if (EditMode)
						{
							if (ZeroMode)
							{
								ZeroMode = false;
								EditMode = false;
								return DTKeyPressResult.Handled;
							}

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
						else
						{
							return DTKeyPressResult.Unhandled;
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

		//---------------------------------------------------------------------------
		// Handles a year.
		private class YearField : DTField
		{
			/// <summary>
			/// Day and month at Enter, restored by AdjustMonthDay when the new year can hold them,
			/// in the same way MonthField uses _dayOnEnter.
			/// </summary>
			private int _dayOnStart;
			private int _monthOnStart;

			private bool _fourDigits;
			private bool _leadingZero;

			/// <summary>
			/// Digits as shown or typed; UpdateYear parses them only while in edit mode.
			/// </summary>
			private string _yearStr;


			/// <summary>
			/// IsSelectable is always true. The last parameter chooses the year-1 display used by
			/// the 'E' pattern.
			/// </summary>
			internal YearField(bool fourDigits, bool leadingZero, bool showGannen = false)
			{
				_fourDigits = fourDigits;
				_leadingZero = leadingZero;
				IsSelectable = true;
				_showGannen = showGannen;
			}

			private void UpdateString()
			{
				if (_showGannen)
				{
					// In this mode year 1 shows a fixed one-character string instead of digits,
					// and other years show at least two digits.
					_yearStr = DTI.Year == 1 ? "元" : DTI.Year.ToString("d2");

					return;
				}

				// Four-digit mode pads to four digits. The two-digit modes show Year modulo 100,
				// so 2005 appears as "05" for yy and "5" for y.
				if (_fourDigits)
				{
					_yearStr = DTI.Year.ToString("d4", DTI.CultureInfo);
				}
				else
				{
					if (_leadingZero)
					{
						_yearStr = (DTI.Year % 100).ToString("d2", DTI.CultureInfo);
					}
					else
					{
						_yearStr = (DTI.Year % 100).ToString(DTI.CultureInfo);
					}
				}
			}

			internal bool _showGannen;

			private void UpdateYear()
			{
				if (EditMode)
				{
					// The typed string is parsed with the culture's number format. Outside edit
					// mode the current year stays untouched.
					int year = Int32.Parse(_yearStr, DTI.CultureInfo);
					// Two-digit modes, and four-digit entries below MinShortYear, are treated as
					// short years. With MinShortYear 300, typing 0045 in four-digit mode gives 45,
					// which the calendar's two-digit rule expands. Typing 250 is over 99 and
					// changes nothing.
					if (!_fourDigits || year < DTI.MinShortYear)
					{
						if (year < 0 || year > 99)
						{
							return;
						}

						// in Japanese calendar allow only 1 or 2 digits
						if (!(DTI.Calendar is JapaneseCalendarEx))
						{
							// JapaneseCalendarEx keeps the short value as is. Other calendars
							// expand it with ToFourDigitYear, and 2000 is used if that throws.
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

					// A parsed year of 0 is ignored, so the previous year stays.
					if (year > 0)
					{
						DTI.Year = year;
					}
				}
			}


		// keep days and months lesser than maximum for current year
			private void AdjustMonthDay()
			{
				// Clamps the month to the new year's month count and the day to the month's
				// length, restoring the Enter-time values where they fit. 29 February entered and
				// spun to a non-leap year gives 28, and back to a leap year gives 29. Calendar
				// exceptions are swallowed, and the components are left as they are.
				try
				{
					// check if month is correct
					int maxMonth = DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era);
					if (DTI.Month > maxMonth)
					{
						DTI.Month = maxMonth;
					}
					else if (_monthOnStart <= maxMonth)
					{
						DTI.Month = _monthOnStart;
					}

					// check if day is correct
					int maxDay = DTI.Calendar.GetDaysInMonth(DTI.Year, DTI.Month, DTI.Era);
					if (DTI.Day > maxDay)
					{
						DTI.Day = maxDay;
					}
					else if (_dayOnStart <= maxDay)
					{
						DTI.Day = _dayOnStart;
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
					UpdateString();
				}
				sb.Append(_yearStr);
				Length = sb.Length - Start;
			}

			internal override void Enter()
			{
				base.Enter();
				_dayOnStart = DTI.Day;
				_monthOnStart = DTI.Month;
				UpdateString();
			}

			/// <summary>
			/// UpdateYear and AdjustMonthDay run before re-encoding. The string is refreshed only
			/// when leaving edit mode, so Update(false) from GetData keeps the user's partial
			/// digits visible.
			/// </summary>
			internal override void Update(bool cancelEditMode)
			{
				if (EditMode)
				{
					// update Year
					UpdateYear();
					// adjust Day and Month
					AdjustMonthDay();

					base.Update (cancelEditMode);

					if (cancelEditMode) // do not update when using up / down
					{
						UpdateString();
					}
				}
			}

			/// <summary>
			/// Unlike other fields, spinning commits directly through base.Update without entering
			/// edit mode. Any typed digits are applied first through UpdateYear.
			/// </summary>
			internal override void Inc()
			{
				UpdateYear();
				if (DTI.Calendar is JapaneseCalendarEx)
				{
					// for Japanese calendar switch era when year reaches its maximum value
					JapaneseCalendarEx cal = (JapaneseCalendarEx)DTI.Calendar;
					// Without wrapping in JapaneseCalendarEx, reaching the era's maximum year
					// moves to the next era, starting one day after that era's start time. If
					// there is no next era the year stays.
					if (!DTI.WrapDateTimeFields && DTI.Year == cal.GetMaxEraYear(DTI.Era))
					{
						if (cal.GetEraInfo(DTI.Era + 1) == null)
						{
							return;
						}
						// change era
						DTI.Era++;
						// set the first day of that era
						DateTime start = cal.GetEraInfo(DTI.Era).StartTime.AddDays(1);
						DTI.Year = cal.GetYear(start);
						DTI.Month =	cal.GetMonth(start);
						DTI.Day =	cal.GetDayOfMonth(start);
					}
					else
					{
						DTI.Year += 1;
					}
				}
				else
				{
					// Other calendars stop at 9998, or with AllowLoop jump to the calendar's first
					// supported year.
					if (DTI.Year < GetMaxYear())
					{
						DTI.Year += 1;
					}
					else if(DTI.AllowLoop) 
					{
						DTI.Year = DTI.Calendar.MinSupportedDateTime.Year;
					}
				}
				AdjustMonthDay();
				base.Update (true);
				UpdateString();
			}

			/// <summary>
			/// Applies typed digits, then steps back one year unless the year is 1, and re-clamps
			/// month and day.
			/// </summary>
			internal override void Dec()
			{
				UpdateYear();
				if (DTI.Year > 1)
				{
					DTI.Year -= 1;
				}

				AdjustMonthDay();
				base.Update (true);
				UpdateString();
			}

			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
				{
					// In edit mode digits append until the field's width (two or four) is reached.
					// A digit after a full entry, or the first digit after Enter, starts over.
					if (EditMode &&
						((_fourDigits && _yearStr.Length < 4) ||
						(!_fourDigits && _yearStr.Length < 2)))
					{
						_yearStr += e.KeyChar.ToString();
					}
					else
					{
						_yearStr = e.KeyChar.ToString(CultureInfo.InvariantCulture);
					}

					// the field gets into editing state
					EditMode = true;

					// check if we have to automaticaly move to the next field
					if ((_fourDigits && _yearStr.Length == 4) ||
						(!_fourDigits && _yearStr.Length == 2))
					{
						// A full-width entry asks to advance. Two-digit "24" is then expanded by
						// UpdateYear when the field is left.
						return DTKeyPressResult.SkipToNext;
					}				
				}
				else if (e.KeyChar == '\b' && EditMode)
				{
					// Backspace removes the last typed digit. On the only digit it leaves edit
					// mode and shows the committed year.
					if (_yearStr.Length > 1)
					{
						_yearStr = _yearStr.Substring(0, _yearStr.Length - 1);
					}
					else
					{
						EditMode = false;
						UpdateString();
					}
				}
				else
				{
					return DTKeyPressResult.Unhandled;
				}

				return DTKeyPressResult.Handled;
			}
		}

		//---------------------------------------------------------------------------
		// Handles an hour.
		private class HourField : DTField
		{
			// display options
			private bool _mode24;
			/// <summary>
			/// _hour is always 0..23; _currHour is what is shown (1..12 in 12-hour mode), and _pm
			/// records which half _hour is in.
			/// </summary>
			private bool _leadingZero;

			// input state
			private int _hour;
			private int _currHour;
			private bool _pm;

			internal HourField(bool mode24, bool leadingZero)
			{
				_mode24 = mode24;
				_leadingZero = leadingZero;
				IsSelectable = true;
			}

			/// <summary>
			/// In 12-hour mode 0 shows as 12 AM, 12 as 12 PM, and 13 as 1 PM. In 24-hour mode the
			/// shown value equals _hour.
			/// </summary>
			private void UpdateCurrHour()
			{
				if (!_mode24)
				{
					if (_hour < 12)
					{
						_pm = false;
						_currHour = _hour;
					}
					else
					{
						_pm = true;
						_currHour = _hour - 12;
					}
					if (_currHour == 0)
					{
						_currHour = 12;
					}
				}
				else
				{
					_currHour = _hour;
				}
			}

			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				if (!Selected)
				{
					_hour = DTI.Hour;
					UpdateCurrHour();
				}
				// The leading zero is added only outside edit mode, so a single typed digit is
				// shown bare.
				if (!EditMode && _leadingZero && _currHour < 10)
				{
					sb.Append('0');
				}
				sb.Append(_currHour);
				Length = sb.Length - Start;
			}

			internal override void Enter()
			{
				base.Enter();
				_hour = DTI.Hour;
				UpdateCurrHour();
			}

			/// <summary>
			/// Only edited values are written back, and the shown hour is refreshed from the
			/// committed result.
			/// </summary>
			internal override void Update (bool cancelEditMode)
			{
				if (EditMode)
				{
					DTI.Hour = _hour;

					base.Update (cancelEditMode);

					_hour = DTI.Hour;
					UpdateCurrHour();
				}
			}

			/// <summary>
			/// 23 plus one becomes 0. Without wrapping the date advances through IncDate, subject
			/// to its flag rules. A 12-hour field still steps through all 24 hours, so the AM/PM
			/// half flips at 12.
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

			/// <summary>
			/// 0 minus one becomes 23, and without wrapping the date steps back through DecDate
			/// first.
			/// </summary>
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

			/// <summary>
			/// In 12-hour mode a PM hour is reduced by 12 before digits are appended and restored
			/// afterwards. At 3 PM, typing 1 gives 13, shown as 1; typing another 1 gives 23 and
			/// skips on, showing 11 PM.
			/// </summary>
			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				DTKeyPressResult result = DTKeyPressResult.Handled;

				if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
				{
					int hour = e.KeyChar - '0';

					if (!_mode24 && _hour > 12)
					{
						_hour -= 12;
					}

					// In 24-hour mode, typing 2 then 3 gives 23. A first digit of 3 or more skips
					// at once, and in 12-hour mode a first 2 also skips.
					int hour1 = _hour * 10 + hour;
					bool zeroMode = ZeroMode;
					if (EditMode && hour1 < 24)
					{
						_hour = hour1;
					}
					else
					{
						_hour = hour;
						// A lone 0 enters edit mode with ZeroMode set. The next digit then
						// completes the hour and skips, so 0 then 8 gives 8.
						if (hour == 0)
						{
							zeroMode = false;
							ZeroMode = true;
						}
					}

					// the field gets into editing state
					EditMode = true;

					// check if we have to automaticaly move to the next field
					if (zeroMode || _hour > 2 || (_hour == 2 && !_mode24))
					{
						ZeroMode = false;				
						result = DTKeyPressResult.SkipToNext;
					}
				}
				else if (e.KeyChar == '\b' && EditMode)
				{
					// In 12-hour mode backspace works on the shown hour, then the PM half is
					// reapplied. 11 becomes 1, while 10 or less restores the committed hour.
					ZeroMode = false;

					// convert it back to 12/24 hour mode
					if (!_mode24)
					{
						_hour = _currHour;
					}

					if (_hour > 10)
					{
						_hour /= 10;
					}
					else
					{
						EditMode = false;
						_hour = DTI.Hour;
						UpdateCurrHour();
						return DTKeyPressResult.Handled;
					}
				}
				else
				{
					return DTKeyPressResult.Unhandled;
				}

				if (!_mode24 && _pm && _hour < 12)
				{
					_hour += 12;
				}
				UpdateCurrHour();

				return result;
			}
		}
		//---------------------------------------------------------------------------
		// Handles minutes.
		private class MinuteField : DTField
		{
			// display options
			private bool _leadingZero;

			// input state
			private int _minute;

			internal MinuteField(bool leadingZero)
			{
				_leadingZero = leadingZero;
				IsSelectable = true;
			}

			/// <summary>
			/// Same display rule as the other numeric fields: the leading zero is shown only
			/// outside edit mode.
			/// </summary>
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

			/// <summary>
			/// Only edited values are written back; the base reverts invalid components.
			/// </summary>
			internal override void Update (bool cancelEditMode)
			{
				if (EditMode)
				{
					DTI.Minute = _minute;
					base.Update (cancelEditMode);
					_minute = DTI.Minute;
				}
			}

			/// <summary>
			/// 59 plus one becomes 0. Without wrapping, DateTimeInfo's hour is bumped directly, and
			/// 23 goes to 0 and calls IncDate; the following Update encodes the carry.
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
			/// 0 minus one becomes 59. Without wrapping the hour steps back, and from 0 to 23 with
			/// DecDate.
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

			/// <summary>
			/// Typing 4 then 5 gives 45 and skips. A first digit of 6 to 9 skips at once, and a
			/// first 0 waits for one more digit before skipping.
			/// </summary>
			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
				{
					int minute = e.KeyChar - '0';
					int min = _minute * 10 + minute;
					bool zeroMode = ZeroMode;
					if (EditMode && min < 60)
					{
						_minute = min;
					}
					else
					{
						_minute = minute;
						if (minute == 0)
						{
							zeroMode = false;
							ZeroMode = true;
						}
					}

					// the field gets into editing state
					EditMode = true;

					// check if we have to automaticaly move to the next field
					if (zeroMode || _minute > 5)
					{
						ZeroMode = false;				
						return DTKeyPressResult.SkipToNext;
					}				
				}
				else if (e.KeyChar == '\b' && EditMode)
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

				return DTKeyPressResult.Handled;
			}
		}

		//---------------------------------------------------------------------------
		// Handles seconds
		private class SecondField : DTField
		{
			// display options
			private bool _leadingZero;

			// input state
			private int _second;

			internal SecondField(bool leadingZero)
			{
				_leadingZero = leadingZero;
				IsSelectable = true;
			}

			/// <summary>
			/// Same display and edit pattern as MinuteField, applied to DTI.Second.
			/// </summary>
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

			internal override void Update (bool cancelEditMode)
			{
				if (EditMode)
				{
					DTI.Second = _second;
					base.Update (cancelEditMode);
					_second = DTI.Second;
				}
			}

			/// <summary>
			/// 59 plus one becomes 0. Without wrapping the carry moves into minute, then hour, then
			/// the date through IncDate.
			/// </summary>
			internal override void Inc()
			{
				if (_second < 59)
				{
					_second++;
				}
				else
				{
					_second = 0;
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

			/// <summary>
			/// 0 minus one becomes 59. Without wrapping the borrow moves through minute and hour,
			/// then DecDate.
			/// </summary>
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

			/// <summary>
			/// Digit rules match MinuteField: two digits below 60, a first digit over 5 skips, and
			/// a leading 0 waits for one more digit.
			/// </summary>
			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
				{
					int second = e.KeyChar - '0';
					int sec = _second * 10 + second;
					bool zeroMode = ZeroMode;
					if (EditMode && sec < 60)
					{
						_second = sec;
					}
					else
					{
						_second = second;
						if (second == 0)
						{
							zeroMode = false;
							ZeroMode = true;
						}
					}

					// the field gets into editing state
					EditMode = true;

					// check if we have to automaticaly move to the next field
					if (zeroMode || _second > 5)
					{
						ZeroMode = false;				
						return DTKeyPressResult.SkipToNext;
					}				
				}
				else if (e.KeyChar == '\b' && EditMode)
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

				return DTKeyPressResult.Handled;
			}
		}

		//---------------------------------------------------------------------------
		// Handles fractions of seconds
		private class FractionField : DTField
		{
			// input state
			private int _digits;
			// add it to or subtract it from fraction to make +/- a single digit change
			private int _increment;
			private string _fractionStr;

			/// <summary>
			/// _increment is ten to the power of the unused digits. An "ff" field gets 100000
			/// ticks, so one spin step is 0.01 second.
			/// </summary>
			internal FractionField(int digits)
			{
				_digits = digits;
				_increment = 1;
				for (; digits < 7; digits++)
				{
					_increment *= 10;
				}
				IsSelectable = true;
			}

			/// <summary>
			/// Shows the first _digits characters of the seven-digit, zero-padded tick count;
			/// Fraction 1234567 with "ff" shows "12".
			/// </summary>
			private void UpdateString()
			{
				_fractionStr = DTI.Fraction.ToString("d7", DTI.CultureInfo).Substring(0, _digits);
			}

			/// <summary>
			/// Typed digits are padded on the right to seven places; "5" in an "fff" field becomes
			/// 5000000 ticks, which is half a second.
			/// </summary>
			private void UpdateFraction()
			{
				if (EditMode)
				{
					StringBuilder sb = new StringBuilder(_fractionStr);
					sb.Append('0', 7 - sb.Length);
					DTI.Fraction = Int64.Parse(sb.ToString(), DTI.CultureInfo);
				}
			}

			/// <summary>
			/// Outside Selected the text is rebuilt from DTI.Fraction on every draw.
			/// </summary>
			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				if (!Selected)
				{
					UpdateString();
				}
				sb.Append(_fractionStr);
				Length = sb.Length - Start;
			}

			internal override void Enter()
			{
				base.Enter();
				UpdateString();
			}

			/// <summary>
			/// The string is refreshed only when edit mode ends, so GetData's Update(false) keeps
			/// the typed digits shown.
			/// </summary>
			internal override void Update (bool cancelEditMode)
			{
				if (EditMode)
				{
					UpdateFraction();
					base.Update (cancelEditMode);
					if (cancelEditMode)
					{
						UpdateString();
					}
				}
			}

			/// <summary>
			/// Typed digits are applied first, then one step in the last shown digit is added.
			/// Passing 9999999 ticks subtracts a full second, and without wrapping adds one to the
			/// seconds with further carries.
			/// </summary>
			internal override void Inc()
			{
				UpdateFraction();
				DTI.Fraction += _increment;
				if (DTI.Fraction > TimeSpan.TicksPerSecond - 1)
				{
					DTI.Fraction -= TimeSpan.TicksPerSecond;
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
				base.Update(true);
				UpdateString();
			}

			/// <summary>
			/// Mirror of Inc: going below 0 adds a full second and, without wrapping, borrows
			/// through seconds, minutes, hours and DecDate.
			/// </summary>
			internal override void Dec()
			{
				UpdateFraction();
				DTI.Fraction -= _increment;
				if (DTI.Fraction < 0)
				{
					DTI.Fraction += TimeSpan.TicksPerSecond;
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
				UpdateString();
			}

			/// <summary>
			/// Digits append until the field's width is reached; a full entry skips on, and the
			/// next digit starts a new entry.
			/// </summary>
			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
				{
					if (EditMode && _fractionStr.Length < _digits)
					{
						_fractionStr += e.KeyChar.ToString();
					}
					else
					{
						_fractionStr = e.KeyChar.ToString(CultureInfo.InvariantCulture);
					}

					// the field gets into editing state
					EditMode = true;

					// check if we have to automaticaly move to the next field
					if (_fractionStr.Length == _digits)
					{
						return DTKeyPressResult.SkipToNext;
					}				
				}
				else if (e.KeyChar == '\b' && EditMode)
				{
					if (_fractionStr.Length > 1)
					{
						_fractionStr = _fractionStr.Substring(0, _fractionStr.Length - 1);
					}
					else
					{
						EditMode = false;
						UpdateString();
					}
				}
				else
				{
					return DTKeyPressResult.Unhandled;
				}

				return DTKeyPressResult.Handled;
			}
		}

		//---------------------------------------------------------------------------
		// Handles AMPM designator.
		private class AMPMField : DTField
		{
			// display options
			private bool _firstChar;

			// input state
			private int _hour;

			/// <summary>
			/// t gives only the designator's first character and tt gives the whole designator.
			/// </summary>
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
				DateTimeFormatInfo dtf = DTI.DTFormat;
				// A culture with an empty AM designator draws nothing here, and the field's Length
				// becomes 0.
				if (dtf.AMDesignator != null && dtf.AMDesignator.Length > 0)
				{
					if (_hour < 12)
					{
						sb.Append(_firstChar ? dtf.AMDesignator[0].ToString(CultureInfo.InvariantCulture) : dtf.AMDesignator);
					}
					else
					{
						sb.Append(_firstChar ? dtf.PMDesignator[0].ToString(CultureInfo.InvariantCulture) : dtf.PMDesignator);
					}
				}
				Length = sb.Length - Start;
			}

			internal override void Enter()
			{
				base.Enter();
				_hour = DTI.Hour;
			}

			/// <summary>
			/// The edited hour, shifted by twelve, is committed through the base, which re-encodes
			/// the whole date.
			/// </summary>
			internal override void Update (bool cancelEditMode)
			{
				if (EditMode)
				{
					DTI.Hour = _hour;
					base.Update (cancelEditMode);
					_hour = DTI.Hour;
				}
			}

			/// <summary>
			/// Inc and Dec both switch halves by moving the hour twelve hours, so 9 becomes 21 and
			/// 21 becomes 9.
			/// </summary>
			internal override void Inc()
			{
				_hour += _hour < 12 ? 12 : -12;
				EditMode = true;
				Update(true);
			}

			internal override void Dec()
			{
				_hour += _hour < 12 ? 12 : -12;
				EditMode = true;
				Update(true);
			}

			/// <summary>
			/// The first characters of the culture's designators are compared with case folded.
			/// When the AM designator is empty, 'A' and 'P' are used instead.
			/// </summary>
			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				TextInfo ti = DTI.TextInfo;
				char firstChar = 'A';
				char secondChar = 'P';
				if (DTI.DTFormat.AMDesignator != null && DTI.DTFormat.AMDesignator.Length > 0)
				{
					firstChar = DTI.DTFormat.AMDesignator[0];
					secondChar = DTI.DTFormat.PMDesignator[0];
				}
				if ((e.KeyChar == firstChar) || (ti.ToUpper(e.KeyChar) == ti.ToUpper(firstChar)))
				{
					if (_hour >= 12)
					{
						_hour  -= 12;
					}
				}
				else if ((e.KeyChar == secondChar) || (ti.ToUpper(e.KeyChar) == ti.ToUpper(secondChar)))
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

					return DTKeyPressResult.Unhandled;
				}

				// Any matching designator key requests an advance, even when the hour was already
				// in that half.
				EditMode = true;
				return DTKeyPressResult.SkipToNext;
			}
		}

		//---------------------------------------------------------------------------
		// Handles the sign of the time zone offset.
		private class TimeZoneSignField : DTZoneField
		{
			// input state
			private bool _westernZone;

			/// <summary>
			/// Always selectable; its input state is only the sign.
			/// </summary>
			internal TimeZoneSignField()
			{
				IsSelectable = true;
			}

			/// <summary>
			/// Outside Selected the sign follows DTI.WesternZone, shown as '-' for western offsets.
			/// </summary>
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

			internal override void Update (bool cancelEditMode)
			{
				if (EditMode)
				{
					DTI.WesternZone = _westernZone;
					base.Update (cancelEditMode);
					_westernZone = DTI.WesternZone;
				}
			}

			/// <summary>
			/// Spinning in either direction flips the sign; DTZoneField.Update then rebuilds
			/// GMTOffset.
			/// </summary>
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

			/// <summary>
			/// '+' or '-' sets the sign and advances, even when the sign already matched. Backspace
			/// restores the committed sign, and other characters are Unhandled.
			/// </summary>
			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				if ((e.KeyChar == '+' && _westernZone) ||
					(e.KeyChar == '-' && !_westernZone))
				{
					_westernZone = !_westernZone;
					EditMode = true;
				}
				else if (e.KeyChar == '\b' && EditMode)
				{
					EditMode = false;
					_westernZone = DTI.WesternZone;
					return DTKeyPressResult.Handled;
				}
				else if (e.KeyChar != '+' && e.KeyChar != '-')
				{
					return DTKeyPressResult.Unhandled;
				}

				return DTKeyPressResult.SkipToNext;
			}
		}

		//---------------------------------------------------------------------------
		// Handles the hour value of the time zone offset.
		private class TimeZoneHourField : DTZoneField
		{
			// input state
			private int _zoneHours;

			// display options
			private bool _leadingZero;

			/// <summary>
			/// zz gives a leading zero outside edit mode; z shows the hours bare.
			/// </summary>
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
					_zoneHours = DTI.ZoneHours;
				}

				if (!EditMode && _leadingZero && _zoneHours < 10)
				{
					sb.Append('0');
				}
				sb.Append(_zoneHours);
				Length = sb.Length - Start;
			}

			internal override void Enter()
			{
				base.Enter();
				_zoneHours = DTI.ZoneHours;
			}

			internal override void Update (bool cancelEditMode)
			{
				if (EditMode)
				{
					DTI.ZoneHours = _zoneHours;
					base.Update (cancelEditMode);
					_zoneHours = DTI.ZoneHours;
				}
			}

			internal override void Inc()
			{
				// In wrap mode, the hour magnitude cycles from 0 to 23 and the sign is kept. With
				// WrapDateTimeFields off the signed offset moves towards east: western offsets
				// shrink towards zero and cross to positive.
				if (DTI.WrapDateTimeFields)
				{
					if (_zoneHours < 23)
					{
						_zoneHours++;
					}
					else
					{
						_zoneHours = 0;
					}
				}
				else
				{
					// Trace without wrapping: -01:00 plus one gives 0 hours and, with zero
					// minutes, turns eastern to become +00:00. At +23 the value stays 23 and the
					// sign turns western. The sign is written straight into DateTimeInfo while the
					// hours go through Update.
					if (DTI.WesternZone)
					{
						if (_zoneHours > 0)
						{
							_zoneHours--;
							if (_zoneHours == 0 && DTI.ZoneMinutes == 0)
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
						if (_zoneHours < 23)
						{
							_zoneHours++;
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
					if (_zoneHours > 0)
					{
						_zoneHours--;
					}
					else
					{
						_zoneHours = 23;
					}
				}
				else
				{
					// Dec without wrapping moves the signed offset west: western hours grow toward
					// 23, and eastern hours shrink toward 0.
					if (DTI.WesternZone)
					{
						if (_zoneHours < 23)
						{
							_zoneHours++;
						}
						else
						{
							DTI.WesternZone = false;
						}
					}
					else
					{
						if (_zoneHours > 0)
						{
							_zoneHours--;
						}
						else
						{
							// From +00:00, hours become 1 and the sign western, giving -01:00.
							// With nonzero minutes, such as +00:30, only the sign flips, giving
							// -00:30.
							if (DTI.ZoneMinutes == 0)
							{
								_zoneHours = 1;
							}
							DTI.WesternZone = true;
						}
					}
				}
				EditMode = true;

				Update(true);
			}

			/// <summary>
			/// Hours up to 23 are accepted as two digits. A first digit of 3 to 9 skips on, and a
			/// leading 0 waits for one more digit.
			/// </summary>
			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
				{
					int hour = e.KeyChar - '0';
					int hour1 = _zoneHours * 10 + hour;
					bool zeroMode = ZeroMode;
					if (EditMode && hour1 <= 23)
					{
						_zoneHours = hour1;
					}
					else
					{
						_zoneHours = hour;
						if (hour == 0)
						{
							zeroMode = false;
							ZeroMode = true;
						}
					}

					// the field gets into editing state
					EditMode = true;

					// check if we have to automaticaly move to the next field
					if (zeroMode || _zoneHours > 2)
					{
						ZeroMode = false;
						return DTKeyPressResult.SkipToNext;
					}
				}
				else if (e.KeyChar == '\b' && EditMode)
				{
					ZeroMode = false;
					if (_zoneHours > 10)
					{
						_zoneHours /= 10;
					}
					else
					{
						EditMode = false;
						_zoneHours = DTI.ZoneHours;
					}
				}
				else
				{
					return DTKeyPressResult.Unhandled;
				}

				return DTKeyPressResult.Handled;
			}
		}

		//---------------------------------------------------------------------------
		// Handles the minute value of the time zone offset.
		private class TimeZoneMinuteField : DTZoneField
		{
			// input state
			private int _zoneMinutes;

			internal TimeZoneMinuteField()
			{
				IsSelectable = true;
			}

			/// <summary>
			/// Minutes always have a two-digit display outside edit mode, regardless of the
			/// pattern.
			/// </summary>
			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				if (!Selected)
				{
					_zoneMinutes = DTI.ZoneMinutes;
				}
				if (!EditMode && _zoneMinutes < 10)
				{
					sb.Append('0');
				}
				sb.Append(_zoneMinutes);
				Length = sb.Length - Start;
			}

			internal override void Enter()
			{
				base.Enter();
				_zoneMinutes = DTI.ZoneMinutes;
			}

			internal override void Update (bool cancelEditMode)
			{
				if (EditMode)
				{
					DTI.ZoneMinutes = _zoneMinutes;
					base.Update (cancelEditMode);
					_zoneMinutes = DTI.ZoneMinutes;
				}
			}

			/// <summary>
			/// In wrap mode only the minutes cycle from 0 to 59. Without wrapping the signed offset
			/// moves east, borrowing from or carrying into DTI.ZoneHours.
			/// </summary>
			internal override void Inc()
			{
				if (DTI.WrapDateTimeFields)
				{
					if (_zoneMinutes < 59)
					{
						_zoneMinutes++;
					}
					else
					{
						_zoneMinutes = 0;
					}
				}
				else
				{
					if (DTI.WesternZone)
					{
						if (_zoneMinutes > 0)
						{
							_zoneMinutes--;
							if (_zoneMinutes == 0 && DTI.ZoneHours == 0)
							{
								DTI.WesternZone = false;
							}
						}
						else
						{
							// A western -01:00 plus one minute gives 59 minutes with hours lowered
							// to 0, that is -00:59. At -00:00 the sign turns eastern.
							if (DTI.ZoneHours > 0)
							{
								_zoneMinutes = 59;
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
						// An eastern +00:59 plus one minute gives +01:00. At +23:59 the sign flips
						// to western instead, giving -23:59.
						if (_zoneMinutes < 59)
						{
							_zoneMinutes++;
						}
						else
						{
							if (DTI.ZoneHours < 23)
							{
								_zoneMinutes = 0;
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

			/// <summary>
			/// Mirror of Inc: without wrapping the offset moves west, and western minutes carry
			/// into the hours.
			/// </summary>
			internal override void Dec()
			{
				if (DTI.WrapDateTimeFields)
				{
					if (_zoneMinutes > 0)
					{
						_zoneMinutes--;
					}
					else
					{
						_zoneMinutes = 59;
					}
				}
				else
				{
					if (DTI.WesternZone)
					{
						if (_zoneMinutes < 59)
						{
							_zoneMinutes++;
						}
						else
						{
							if (DTI.ZoneHours < 23)
							{
								_zoneMinutes = 0;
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
						if (_zoneMinutes > 0)
						{
							_zoneMinutes--;
						}
						else
						{
							// From +00:00, Dec gives -00:01.
							if (DTI.ZoneHours > 0)
							{
								_zoneMinutes = 59;
								DTI.ZoneHours--;
							}
							else
							{
								_zoneMinutes = 1;
								DTI.WesternZone = true;
							}
						}
					}
				}
				EditMode = true;
				Update(true);
			}

			/// <summary>
			/// The same two-digit rules as MinuteField apply, writing into the offset's minutes.
			/// </summary>
			internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
				{
					int minute = e.KeyChar - '0';
					int minute1 = _zoneMinutes * 10 + minute;
					bool zeroMode = ZeroMode;
					if (EditMode && minute1 < 60)
					{
						_zoneMinutes = minute1;
					}
					else
					{
						_zoneMinutes = minute;
						if (minute == 0)
						{
							zeroMode = false;
							ZeroMode = true;
						}
					}

					// the field gets into editing state
					EditMode = true;

					// check if we have to automaticaly move to the next field
					if (zeroMode || _zoneMinutes > 5)
					{
						ZeroMode = false;
						return DTKeyPressResult.SkipToNext;
					}
				}
				else if (e.KeyChar == '\b' && EditMode)
				{
					ZeroMode = false;
					if (_zoneMinutes > 10)
					{
						_zoneMinutes /= 10;
					}
					else
					{
						EditMode = false;
						_zoneMinutes = DTI.ZoneMinutes;
					}
				}
				else
				{
					return DTKeyPressResult.Unhandled;
				}

				return DTKeyPressResult.Handled;
			}
		}
		#endregion

		/// <summary>
		/// Handled keeps the caret in place, Unhandled lets OnKeyPress test the following field's
		/// first character, and SkipToNext asks for automatic advance.
		/// </summary>
		internal enum DTKeyPressResult
		{
			Handled, Unhandled, SkipToNext
		}

		#region Private Data Members
		/// <summary>
		/// Highest year reachable by spinning and by date carries; returned by GetMaxYear.
		/// </summary>
		private const int c_maxYear = 9998;

		/// <summary>
		/// The host control, fixed at construction, through which all text, selection and culture
		/// access passes.
		/// </summary>
		private IGaldaZoControl _c1InputControl;
		/// <summary>
		/// Set by SetData, cleared by SetFormat and by the Active setter. Key, text and navigation
		/// handlers do nothing while it is false.
		/// </summary>
		private bool _active;

		/// <summary>
		/// Defaults: two-digit expansion below year 300, wrapping spin fields, and automatic
		/// advance after a complete entry.
		/// </summary>
		private int _minShortYear = 300;
		private bool _wrapDateTimeFields = true;
		private bool _autoChangePosition = true;

		// edit memebers
		private ArrayList _fields;
		/// <summary>
		/// Replaced on every SetFormat; every field in _fields points at this same instance.
		/// </summary>
		private DateTimeInfo _DTI;

		// avoid an endless cycle while updating edit text (OnTextChanged event handler)
		private bool _internalTextChange;

		// state variables
		private int _index;
		/// <summary>
		/// The current field, or null. _index is its position in _fields and keeps its last value
		/// when _item becomes null, so CanGoLeft, CanGoRight and the Unhandled check in OnKeyPress
		/// still use that position.
		/// </summary>
		private DTField _item;
		#endregion Private Data Members
	}
}
