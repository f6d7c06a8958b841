/*
 * Turns a date/time format pattern into an ordered list of segment objects and lets the user edit
 * a date/time value one field at a time with typed characters, arrow keys and Tab. ParseFormat
 * must run first. It expands standard format letters into culture patterns, splits the result into
 * literal and field segments, and creates the one DateTimeState that every segment reads and
 * writes. SetValue then loads a DateTime into that state, and the navigation methods move the
 * focused segment with BeginEdit and EndEdit. Each edit is committed back through the state, which
 * rebuilds a DateTime with the calendar, and RefreshText concatenates every segment's text and
 * passes it to the control.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Text;
using System.Collections;
using C1.Globalization;

namespace C1.Win.GaldaZo
{
	#region class DateTimeEditEngine
	/// <summary>
	/// Owns the segment list, the shared state and the focused segment, and turns key events and
	/// navigation requests into segment calls followed by a redraw through RefreshText.
	/// </summary>
	internal class DateTimeEditEngine
	{
		#region consts
		private const int MAX_VALID_YEAR = 9998;
		#endregion

		/// <summary>
		/// Upper bound for year carries in DateTimeState.AdvanceDay, DaySegment, MonthSegment and
		/// YearSegment; their increments stop at this year instead of going past it.
		/// </summary>
		internal static int GetMaxYear() {
			return 9998;
		}

		#region private variables

		/// <summary>
		/// The related input control.
		/// </summary>
		private InputControl control;

		/// <summary>
		/// Set by SetValue and cleared by ParseFormat or the Active setter; the key handlers and
		/// SelectSegmentOfType do nothing while it is false.
		/// </summary>
		private bool active;

		/// <summary>
		/// Segments built by ParseFormat, in pattern order; the display text is their texts
		/// concatenated in this order, and currentIndex is an index into this list.
		/// </summary>
		private ArrayList segments;

		/// <summary>
		/// Shared by every segment in segments and replaced on each ParseFormat, so segments from
		/// an earlier parse keep pointing at an old state.
		/// </summary>
		private DateTimeEditEngine.DateTimeState state;

		/// <summary>
		/// True only while SetText is calling the control; CanLeave returns true during that
		/// window.
		/// </summary>
		private bool settingText = false;

		/// <summary>
		/// Position of currentSegment in segments; MoveNext and MovePrevious search onward from it,
		/// so it only has meaning while a segment has been focused.
		/// </summary>
		private int currentIndex;

		/// <summary>
		/// The segment in edit mode, or null when nothing is focused; the navigation methods call
		/// EndEdit on it before focusing another, so at most one segment is selected through them.
		/// </summary>
		private DateTimeEditEngine.Segment currentSegment;

		/// <summary>
		/// Passed to MoveNext when a completed segment auto-advances in HandleKeyPress; when true,
		/// completing the last editable segment moves to the first one.
		/// </summary>
		private bool wrapAround = false;

		#endregion // private variables

		#region initializer

		/// <summary>
		/// Initializes a new instance of the date/time editing engine.
		/// </summary>
		/// <param name="control">The editor control</param>
		internal DateTimeEditEngine(Control control)
		{
			// The engine calls several InputControl members to read and write the text, so any
			// other control type is refused here.
			if (!(control is InputControl)) {
				throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");
			}
			this.control = (InputControl)control;
		}

		#endregion // initializer

		#region properties internal

		internal DateTimeEditEngine.Segment CurrentSegment {
			get {
				return currentSegment;
			}
		}

		internal bool Active {
			get {
				return active;
			}
			set {
				active = value;
				// Turning the engine off drops the focused segment through ClearEditFlags rather
				// than EndEdit, so a partly typed value in it is not written into the state.
				if (!active && currentSegment != null) {
					currentSegment.ClearEditFlags();
					currentSegment = null;
				}
			}
		}

		#region Span Editing Property

		/// <summary>
		/// Threshold for two-digit year entry, kept within 1 to 1000 by the setter.
		/// YearSegment.ApplyText also expands four-digit entries below it through the calendar's
		/// ToFourDigitYear, so with the default 300, typing 0099 in a yyyy field is expanded by the
		/// calendar instead of becoming year 99.
		/// </summary>
		private int yearCutoff = 300;

		internal int YearCutoff {
			get {
				return yearCutoff;
			}
			// Out-of-range values are clamped rather than rejected, e.g. 0 becomes 1 and 5000
			// becomes 1000.
			set {
				if (value < 1)
					yearCutoff = 1;
				else if (value > 1000)
					yearCutoff = 1000;
				else 
					yearCutoff = value;

				// Pushes the value into the live state so it applies without a new parse; before
				// the first ParseFormat there is no state, and the value reaches the state through
				// its constructor later.
				if (state != null)
					state.yearCutoffValue = yearCutoff;
			}
		}

		/// <summary>
		/// When true, stepping a field wraps inside it, e.g. minute 59 goes to 0 and the hour
		/// stays. When false, the overflow carries into the next larger field, e.g. 10:59 plus one
		/// minute becomes 11:00.
		/// </summary>
		private bool cycleSegments = true;

		internal bool CycleSegments {
			get {
				return cycleSegments;
			}
			set {
				cycleSegments = value;
				// Copied into the state so that segments, which only see the state, follow the new
				// setting at once.
				if (state != null)
					state.cycleSegmentsValue = value;
			}
		}

		/// <summary>
		/// When true, HandleKeyPress moves to the next editable segment as soon as the focused one
		/// reports KeyResult.Completed.
		/// </summary>
		private bool autoAdvance = true;

		internal bool AutoAdvance {
			get {
				return autoAdvance;
			}
			set {
				autoAdvance = value;
			}
		}

		/// <summary>
		/// Only read by HandleKeyPress when auto-advancing; Left and Right always wrap regardless
		/// of it.
		/// </summary>
		internal bool WrapAround {
			get {
				return wrapAround;
			}
			set {
				wrapAround = value;
			}
		}

		#endregion

		#endregion // properties

		#region methods internal

		/// <summary>
		/// Rebuilds segments and state from a format type, or from the given pattern when
		/// formatType is CustomFormat. It returns false only for a formatType with no case, leaving
		/// the previous segments and state in place. It deactivates the engine and clears
		/// currentSegment, so SetValue has to be called afterwards before the value can be shown or
		/// edited.
		/// </summary>
		internal bool ParseFormat(FormatTypeEnum formatType, string format) {
			active = false;
			switch (formatType) {
				case FormatTypeEnum.DefaultFormat:
					// Each named type maps either to a one-letter standard specifier, expanded
					// below from the culture's DateTimeFormatInfo, or to a fixed custom pattern.
					format = "G";
					break;
				case FormatTypeEnum.GeneralDate:
					format = "g";
					break;
				case FormatTypeEnum.CustomFormat:
					// The given pattern is kept as it is unless StringHelper.n reports true for
					// it, in which case the G layout is used.
					if (StringHelper.n(format))
						format = "G";
					break;
				case FormatTypeEnum.LongDate:
					format = "D";
					break;
				case FormatTypeEnum.MediumDate:
					// MediumDate and MediumTime are fixed custom patterns, so only their month
					// names and designators vary with the culture.
					format = "dd-MMM-yy"; 
					break;
				case FormatTypeEnum.ShortDate:
					format = "d";
					break;
				case FormatTypeEnum.LongTime:
					format = "T";
					break;
				case FormatTypeEnum.MediumTime:
					format = "hh:mm tt";
					break;
				case FormatTypeEnum.ShortTime:
					format = "t";
					break;
				case FormatTypeEnum.LongDateShortTime:
					format = "f";
					break;
				case FormatTypeEnum.ShortDateShortTime:
					format = "g";
					break;
				case FormatTypeEnum.ShortDateLongTime:
					format = "G";
					break;
				case FormatTypeEnum.LongDateLongTime:
					format = "F";
					break;
				case FormatTypeEnum.MonthAndDay:
					format = "m";
					break;
				case FormatTypeEnum.DateAndTimeGMT:
					format = "r";
					break;
				case FormatTypeEnum.DateTimeSortable:
					format = "s";
					break;
				case FormatTypeEnum.GMTSortable:
					format = "u";
					break;
				case FormatTypeEnum.LongDateTimeGMT:
					format = "U";
					break;
				case FormatTypeEnum.YearAndMonth:
					format = "y";
					break;
				default:
					return false;
			}

			// Patterns come from the DateTimeFormat of the control's ca() result, so one format
			// type can give different segment layouts in different cultures.
			System.Globalization.DateTimeFormatInfo formatInfo = control.ca().DateTimeFormat;

			// Only a pattern of exactly one character is treated as a standard specifier. A
			// one-letter custom pattern such as d therefore becomes the full short date pattern,
			// while a single character with no case here, such as H, stays and is parsed as a
			// custom specifier below.
			if (format.Length == 1) {
				switch (format[0]) {
					case 'd':
						format = formatInfo.ShortDatePattern;
						break;
					case 'D':
						format = formatInfo.LongDatePattern;
						break;
					case 'f':
						// f, g and G have no single culture property, so they are composed from a
						// date pattern, a space and a time pattern.
						format = formatInfo.LongDatePattern + " " + formatInfo.ShortTimePattern;
						break;
					case 'F':
						format = formatInfo.FullDateTimePattern;
						break;
					case 'g':
						format = formatInfo.ShortDatePattern + " " + formatInfo.ShortTimePattern;
						break;
					case 'G':
						format = formatInfo.ShortDatePattern + " " + formatInfo.LongTimePattern;
						break;
					case 'm':
					case 'M':
						format = formatInfo.MonthDayPattern;
						break;
					case 'r':
					case 'R':
						format = formatInfo.RFC1123Pattern;
						break;
					case 's':
						format = formatInfo.SortableDateTimePattern;
						break;
					case 't':
						format = formatInfo.ShortTimePattern;
						break;
					case 'T':
						format = formatInfo.LongTimePattern;
						break;
					case 'u':
						format = formatInfo.UniversalSortableDateTimePattern;
						break;
					case 'U':
						format = formatInfo.FullDateTimePattern;
						break;
					case 'y':
					case 'Y':
						format = formatInfo.YearMonthPattern;
						break;
				}
			}

			// The pattern is consumed from the front: each pass builds one segment from a run of
			// characters and removes count characters, so the loop ends when the pattern is used
			// up.
			StringBuilder pattern = new StringBuilder(format);
			StringBuilder sb = new StringBuilder(30);

			segments = new ArrayList(30);
			// A fresh state is created on each parse with the current yearCutoff and
			// cycleSegments; hasTimeZone and allowsAnyMonth are then decided by what the pattern
			// contains.
			state = new DateTimeEditEngine.DateTimeState(yearCutoff, cycleSegments);
			state.hasTimeZone = false;
			state.allowsAnyMonth = false;
			// Records which of the numeric day, month and year appear; it is stored in
			// state.rollover after the loop so that carries in AdvanceDay and RetreatDay only
			// reach fields that are shown.
			DateTimeEditEngine.SegmentFlags flags = DateTimeEditEngine.SegmentFlags.None;
			while (pattern.Length > 0) {
				DateTimeEditEngine.Segment segment;

				// A leading '%' marks a single-character custom specifier.
				if (pattern[0] == '%' && pattern.Length > 1) {
					char c = pattern[1];
					if (c == 'd'  || c == 'D' || c == 't' || c == 'T' || c == 'f' || c == 'F' || c == 'g' || c == 'G' || c == 'h' || c == 'H' || c == 'm' || c == 'M' || c == 'r' || c == 'R' || c == 's' || c == 'u' || c == 'U' || c == 'y' || c == 'Y' || c == 'z' || c == 'E') {
						// Only the percent sign is dropped; the specifier letter stays and is
						// handled by the switch below. A percent sign followed by any other
						// character is kept and ends up in a literal segment.
						pattern.Remove(0, 1);
					}
				}

				int length = pattern.Length;

				if (length == 0) {
					break;
				}
				
				// Number of pattern characters the new segment consumes; each case extends it over
				// a run of the same letter.
				int count = 1;
				switch (pattern[0]) {
					case 'd':
						while (count < length && pattern[count] == 'd') count++;
						// d and dd give an editable day number, dd zero-padded; ddd gives the
						// abbreviated day name and longer runs the full name. The day name segment
						// never sets isEditable, so navigation skips it, and only the numeric day
						// sets DayRollover.
						if (count < 3) {
							segment = new DaySegment(count == 2);
							flags |= SegmentFlags.DayRollover;
						} else {
							segment = new DayOfWeekSegment(count == 3);
						}
						break;
					case 'f':
						while (count < length && (count < 7 && pattern[count] == 'f')) count++;
						segment = new FractionSegment(count);
						break;
					case 'g':
						while (count < length && pattern[count] == 'g') count++;
						// A dot right after the g run, as in g., is consumed together with the era
						// and asks for the symbol form of the era name.
						bool hasDot = count < length && pattern[count] == '.';
						// The era is editable only when cc() is a JapaneseCalendarEx; gg or a
						// longer run asks for the full era name.
						segment = new EraSegment(control.cc() is C1.Globalization.JapaneseCalendarEx, count > 1, hasDot);
						if (hasDot) count++;
						break;
					case 'E':
						while (count < length && pattern[count] == 'E') count++;
						// A run of E of any length becomes a four-digit year that shows the
						// first-year label, and it does not set YearRollover.
						segment = new YearSegment(true, false, true);
						break;
					case 'h':
						while (count < length && pattern[count] == 'h') count++;
						// h gives a 12-hour field and H a 24-hour field; a doubled letter pads the
						// hour to two digits.
						segment = new HourSegment(false, count > 1);
						break;
					case 'H':
						while (count < length && pattern[count] == 'H') count++;
						segment = new HourSegment(true, count > 1);
						break;
					case 'm':
						while (count < length  && pattern[count] == 'm') count++;
						segment = new MinuteSegment(count > 1);
						break;
					case 'M':
						while (count < length && (count < 4 && pattern[count] == 'M')) count++;
						if (count < 3) {
							segment = new MonthSegment(true, count > 1, false);
						} else {
							segment = new MonthSegment(false, false, count == 3);
						}
						// When a numeric day comes earlier in the pattern, allowsAnyMonth lets
						// DaySegment accept any day that fits some month of the year and move the
						// month to fit it.
						if ((flags & SegmentFlags.DayRollover) == SegmentFlags.DayRollover) {
							// The day comes before the month.
							state.allowsAnyMonth = true;
						}
						flags |= SegmentFlags.MonthRollover;
						break;
					case 's':
						while (count < length && pattern[count] == 's') count++;
						segment = new SecondSegment(count > 1);
						break;
					case 't':
						while (count < length && pattern[count] == 't') count++;
						segment = new AmPmSegment(count == 1);
						break;
					case 'y':
						while (count < length && (count < 4 && pattern[count] == 'y')) count++;
						if (count == 3) {
							// "yyy" is treated as "yy".
							count = 2;
						}
						// y and yy show the year modulo 100, yy padded; yyyy or longer shows the
						// full year. Because yyy is reduced to a count of 2, only two characters
						// are removed and the third y starts another year segment.
						if (count < 4) {
							segment = new YearSegment(false, count > 1, false);
						} else {
							segment = new YearSegment(true, false, false);
						}
						flags |= SegmentFlags.YearRollover;
						break;
					case 'z':
						while (count < length && pattern[count] == 'z') count++;
						// z becomes a sign segment plus an unpadded hours segment, zz the same
						// with padded hours, and zzz or longer adds a colon literal and a minutes
						// segment. The segments added here go into the list directly; the last one
						// is added by the common code after the switch.
						segment = new SignSegment();
						segment.state = state;
						segments.Add(segment);
						segment = new OffsetHoursSegment(count > 1);
						if (count > 2) {
							segment.state = state;
							segments.Add(segment);
							LiteralSegment separator = new LiteralSegment(":");
							separator.state = state;
							segments.Add(separator);
							segment = new OffsetMinutesSegment();
						}
						// Makes SetCalendar load the local UTC offset for the value and makes
						// GetValue convert back through the edited offset.
						state.hasTimeZone = true;
						break;
					case ':':
						segment = new TimeSeparatorSegment();
						break;
					case '/':
						segment = new DateSeparatorSegment();
						break;
					default:
						// Any other character starts a literal that runs until a character that
						// can begin a field. A backslash escape or quoted text is copied without
						// its markers, and quoted letters are never checked against the stop list,
						// so the pattern fragment 'h' gives a literal h rather than an hour field.
						sb.Length = 0;
						count = 0;
						while (count < length) {
							char ch = pattern[count];
							// Stop at the next format specifier.
							if (count > 0) {
								// The first character is taken without this check, so a literal
								// always has at least one character and the loop always makes
								// progress.
								if (ch == 'd'  || ch == 'f'  || ch == 'g'  || ch == 'h'  || ch == 'H'  || ch == 'm' || ch == 'M'  || ch == 's' || ch == 't' || ch == 'y' || ch == 'z' || ch == ':' || ch == '/' || ch == '%' || ch == 'E') {
									break;
								}
							}
							count++;
							// A backslash escapes the next character.
							if (ch == '\\' && count < length) {
								sb.Append(pattern[count]);
								count++;
							} else if (ch == '"') {
								while (count < length && pattern[count] != '"') sb.Append(pattern[count++]);
								// Skip the closing quote.
								if (count < length) count++;
							} else if (ch == '\'') {
								while (count < length && pattern[count] != '\'') sb.Append(pattern[count++]);
								// Skip the closing quote.
								if (count < length) count++;
							} else {
								sb.Append(ch);
							}
						}
						segment = new LiteralSegment(sb.ToString());
						break;

				}
				
				// Every segment gets the same state object; a segment reads its format info and
				// values from it, so it cannot draw or edit before this assignment.
				segment.state = state;
				
				segments.Add(segment);
				pattern.Remove(0, count);
			}
			// Stored only after the whole pattern has been read, so rollover reflects all fields
			// whatever their order.
			state.rollover = flags;
			// IsEnabled returns true, so after every parse era stepping wraps at the first and
			// last era and a non-Japanese year past the max year goes back to the calendar's first
			// supported year.
			state.wrapsYear = IsEnabled();
			currentSegment = null;
			return true;
		}

		protected internal bool IsEnabled() 
		{
			return true;

		}

		/// <summary>
		/// settingText is saved and restored rather than reset to false, so a nested call leaves it
		/// set until the outermost call ends, and the finally block restores it even if cs throws.
		/// </summary>
		private void SetText(string text) {
			bool oldSettingText = settingText;
			settingText = true;
			try {
				control.cs(text, true);
				return;
			} finally {
				settingText = oldSettingText;
			}
		}


		/// <summary>
		/// Each AppendTo records its segment's start and length within this text; SelectAtPosition
		/// and the Home key rely on those offsets, which are only current after a refresh.
		/// </summary>
		internal void RefreshText() {
			StringBuilder sb = new StringBuilder(60);
			for (int i = 0; i < segments.Count; i++) {
				((DateTimeEditEngine.Segment)segments[i]).AppendTo(sb);
			}
			SetText(sb.ToString());
			if (currentSegment != null) {
				// The focused segment's start and length are passed to cw after the new text is
				// set, so they refer to that text; with no focused segment cw gets 0 and 0.
				control.cw(currentSegment.start, currentSegment.length);
			} else {
				control.cw(0, 0);
			}
		}

		/// <summary>
		/// Maps a DateTimeField to the segment class that shows it; a field with no case, or one
		/// whose segment is not in the pattern, gives false.
		/// </summary>
		internal bool SelectField(DateTimeField field, bool refresh) {
			switch (field) {
				case DateTimeField.DayOfMonth:
					return SelectSegmentOfType(typeof(DaySegment), refresh);
				case DateTimeField.Month:
					return SelectSegmentOfType(typeof(MonthSegment), refresh);
				case DateTimeField.Year:
					return SelectSegmentOfType(typeof(YearSegment), refresh);
				case DateTimeField.Era:
					return SelectSegmentOfType(typeof(EraSegment), refresh);
				case DateTimeField.AMPM:
					return SelectSegmentOfType(typeof(AmPmSegment), refresh);
				case DateTimeField.Hour:
					return SelectSegmentOfType(typeof(HourSegment), refresh);
				case DateTimeField.Minute:
					return SelectSegmentOfType(typeof(MinuteSegment), refresh);
				case DateTimeField.Second:
					return SelectSegmentOfType(typeof(SecondSegment), refresh);
			}
			return false;
		}

		/// <summary>
		/// Walks the editable segments from the first through FocusFirst and MoveNext and stops at
		/// the first whose runtime type is exactly segmentType. The walk calls EndEdit on each
		/// segment it leaves, which commits any pending edit. If nothing matches, currentSegment is
		/// set back to the segment that was focused before.
		/// </summary>
		private bool SelectSegmentOfType(Type segmentType, bool refresh) {
			if (!Active)
				return false;
			DateTimeEditEngine.Segment previous = currentSegment;
			bool found = false;
			FocusFirst(false);
			do {
				if (currentSegment.GetType() == segmentType) {
					found = true;
					break;
				}
			} while (MoveNext(false));
			if (!found)
				currentSegment = previous;
			else if (refresh)
				RefreshText();
			return found;
		}

		#region Navigation

		/// <summary>
		/// Ends and commits the current edit, then begins editing the first editable segment;
		/// literals, separators and day names are passed over because isEditable is false for them.
		/// With no editable segment currentSegment becomes null.
		/// </summary>
		internal void FocusFirst(bool refresh) {
			if (currentSegment != null)
				currentSegment.EndEdit();
			bool found = false;
			for (int i = 0; i < segments.Count; i++) {
				currentSegment = (DateTimeEditEngine.Segment)segments[i];
				if (currentSegment.isEditable) {
					currentIndex = i;
					currentSegment.BeginEdit();
					found = true;
					break;
				}
			}
			if (!found)
				currentSegment = null;
			if (refresh)
				RefreshText();
		}

		/// <summary>
		/// Mirror of FocusFirst that scans from the end; the End key and leftward wrapping in
		/// MovePrevious use it.
		/// </summary>
		internal void FocusLast(bool refresh) {
			if (currentSegment != null)
				currentSegment.EndEdit();
			// Find field back from the end
			bool found = false;
			for (int i = segments.Count - 1; i >= 0; i--) {
				currentSegment = (DateTimeEditEngine.Segment)segments[i];
				if (currentSegment.isEditable) {
					currentIndex = i;
					currentSegment.BeginEdit();
					found = true;
					break;
				}
			}
			if (!found)
				currentSegment = null;
			if (refresh)
				RefreshText();
		}

		/// <summary>
		/// Ends the current edit and begins the next editable segment after currentIndex. It
		/// returns false only when none follows and wrap is false, and then currentSegment still
		/// refers to the segment just ended, which is no longer in edit mode. With wrap true it
		/// always returns true through FocusFirst.
		/// </summary>
		private bool MoveNext(bool wrap) {
			if (currentSegment != null) {
				currentSegment.EndEdit();
				for (int i = currentIndex + 1; i < segments.Count; i++) {
					if (((DateTimeEditEngine.Segment)segments[i]).isEditable) {
						currentSegment = (DateTimeEditEngine.Segment)segments[i];
						currentIndex = i;
						currentSegment.BeginEdit();
						return true;
					}
				}
			}
			if (wrap) {
				FocusFirst(false);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Mirror of MoveNext toward the start; with wrap true it lands on the last editable
		/// segment through FocusLast.
		/// </summary>
		private bool MovePrevious(bool wrap) {
			if (currentSegment != null) {
				currentSegment.EndEdit();
				for (int i = currentIndex - 1; i >= 0; i--) {
					if (((DateTimeEditEngine.Segment)segments[i]).isEditable) {
						currentSegment = (DateTimeEditEngine.Segment)segments[i];
						currentIndex = i;
						currentSegment.BeginEdit();
						return true;
					}
				}
			}
			if (wrap) {
				FocusLast(false);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Unlike CanMoveNext, this also reports true when cv() equals the length of cr() and there
		/// are at least two segments, whatever currentIndex is. Neither method checks isEditable,
		/// so true only means that another segment index exists.
		/// </summary>
		internal bool CanMovePrevious() {
			// The cursor is at the end of the text, so there is a field to move back to.
			if (control.cv() == control.cr().Length && segments != null && segments.Count > 1)
			{
				return true;
			}
			else
			{
				return (currentIndex - 1 >= 0);
			}
		}
		/// <summary>
		/// True while any segment index follows the current one; with segments day, slash and month
		/// and currentIndex 2, 3 is not below 3, so it gives false.
		/// </summary>
		internal bool CanMoveNext() {
			return (currentIndex + 1 < segments.Count);
		}

		#endregion

		#region Selection

		/// <summary>
		/// Finds the first editable segment whose running end offset reaches position, using the
		/// lengths from the last RefreshText. For the text 12/05 with lengths 2, 1 and 2, position
		/// 2 selects the day, and position 3 selects the month because the slash is not editable.
		/// If that segment is already focused nothing is ended; if none matches, focus stays; the
		/// text is redrawn in every case.
		/// </summary>
		internal void SelectAtPosition(int position) {
			int end = 0;
			DateTimeEditEngine.Segment segment;
			for (int i = 0; i < segments.Count; i++) {
				segment = (DateTimeEditEngine.Segment)segments[i];
				end += segment.length;
				if (position <= end && segment.isEditable) {
					if (currentSegment != null) {
						if (currentSegment.Equals(segment))
							break;
						currentSegment.EndEdit();
					}
					currentSegment = segment;
					currentIndex = i;
					currentSegment.BeginEdit();
					break;
				}
			}
			RefreshText();
			return;
		}

		#endregion 


		/// <summary>
		/// Activates the engine and loads value into the state with the ca() and cc() results as
		/// culture and calendar. The pending edit of the focused segment is dropped, not committed.
		/// With clear false the first editable segment is focused and the text drawn; with clear
		/// true the text is set empty and no segment is focused, while the state still holds value.
		/// </summary>
		internal void SetValue(DateTime value, bool clear) {
			active = true;
			if (currentSegment != null) {
				currentSegment.ClearEditFlags();
			}
			// Relies on state from ParseFormat, so ParseFormat must have run at least once before
			// the first SetValue.
			state.SetCalendar(value, control.ca(), control.cc());
			if (clear == false) {
				FocusFirst(true);
				return;
			} else {
				currentSegment = null;
				SetText("");
			}
			
		}

		/// <summary>
		/// Commits the focused segment with finish false, so its typed value is included while the
		/// segment stays modified and can take more digits, then returns the value the state
		/// builds.
		/// </summary>
		internal DateTime GetValue() {
			if (currentSegment != null) {
				currentSegment.Commit(false);
			}
			return state.GetValue();
		}

		/// <summary>
		/// Each segment's Increment commits itself, so the state changes immediately and only the
		/// redraw is left here.
		/// </summary>
		internal void IncrementSegment() {
			if (currentSegment != null) {
				currentSegment.Increment();
			}
			RefreshText();
		}

		internal void DecrementSegment() {
			if (currentSegment != null) {
				currentSegment.Decrement();
			}
			RefreshText();
		}


		#region Keyboard

		/// <summary>
		/// Ignores every key while inactive, any Control or Alt combination, and Shift with
		/// anything but Tab or Home, leaving those to the control. Keys acted on set e.Handled.
		/// </summary>
		internal void HandleKeyDown(System.Windows.Forms.KeyEventArgs e) {
			if (!active || ((e.Modifiers & (Keys.Control | Keys.Alt)) != 0) || ((e.Modifiers & Keys.Shift) == Keys.Shift && e.KeyCode != Keys.Tab && e.KeyCode != Keys.Home)) {
				return;
			}
			switch (e.KeyCode) {

				case Keys.Left:
					// Left and Right always wrap between the first and last editable segments,
					// independent of WrapAround.
					MovePrevious(true);
					RefreshText();
					e.Handled = true;
					break;

				case Keys.Right:
					MoveNext(true);
					RefreshText();
					e.Handled = true;
					break;

				case Keys.Tab:
					// When IsEmpty is false, Tab moves between segments and only leaves the
					// control at the first or last one; otherwise it leaves at once.
					// currentSegment is cleared before leaving so that the redraw shows no focused
					// segment.
					if (!IsEmpty())
					{
						if ((e.Modifiers & Keys.Shift) == 0)
						{
							if (MoveNext(false))
							{
								RefreshText();
							}
							else
							{
								currentSegment = null;
								RefreshText();
								// Move the focus to the next control.
								control.db(true, true);
							}
						}
						else
						{
							if (MovePrevious(false))
							{
								RefreshText();
							}
							else
							{
								currentSegment = null;
								RefreshText();
								// Move the focus to the previous control.
								control.db(false, true);
							}
						}
					}
					else
					{
						if ((e.Modifiers & Keys.Shift) == 0)
						{
							control.db(true, true);
						}
						else
						{
							control.db(false, true);
						}
					}
					e.Handled = true;
					break;

				case Keys.Delete:
					string text = control.cr();
					// The text is emptied only when cu() is 0 and cv() equals the text length; in
					// every other case Delete just drops the focused segment's pending edit.
					if (text != null && control.cu() == 0 && text.Length == control.cv()) {
						if (currentSegment != null)
						{
							// EndEdit commits the segment before the text is cleared, so the state
							// keeps the last edited value even though nothing is shown.
							currentSegment.EndEdit();
							currentSegment = null;
						}
						SetText("");
					} else if (currentSegment != null) {
						currentSegment.ClearEditFlags();
					}
					e.Handled = true;
					break;

				case Keys.Up:
					IncrementSegment();
					e.Handled = true;
					break;

				case Keys.Down:
					DecrementSegment();
					e.Handled = true;
					break;

				case Keys.Home:
					// The end of the focused segment is read before FocusFirst moves away;
					// Shift+Home then passes the span from 0 to that end to cw. With nothing
					// focused it stays -1 and no span is passed.
					int selectionEnd = -1;
					if (currentSegment != null) {
						selectionEnd = currentSegment.start + currentSegment.length;
						currentSegment.EndEdit();
					}
					FocusFirst(true);
					if (e.Modifiers == Keys.Shift && selectionEnd != -1) {
						control.cw(0, selectionEnd);
					}
					e.Handled = true;
					break;
				
				case Keys.End:
					if (currentSegment != null) {
						currentSegment.EndEdit();
					}
					FocusLast(true);
					e.Handled = true;
					break;

				// Page Up and Page Down are marked handled without doing anything.
				case Keys.Prior:
				case Keys.Next:
					e.Handled = true;
					break;

				// These keys are left unhandled and fall through to the control.
				case Keys.Select:
				case Keys.Print:
				case Keys.Execute:
				case Keys.Snapshot:
				case Keys.Insert:
					break;
			}
		}

		#endregion

		/// <summary>
		/// Gives the typed character to the focused segment, focusing the first editable one if
		/// none is. Completed moves on when AutoAdvance is set. Rejected moves on only when the
		/// next segment accepts the character, so after typing 5 into the day, a typed date
		/// separator jumps to the month; that character is consumed and not given to the new
		/// segment. e.Handled is set for every key while active.
		/// </summary>
		internal void HandleKeyPress(KeyPressEventArgs e) {
			if (!active)
				return;
			if (currentSegment == null) {
				FocusFirst(false);
			}
			if (currentSegment != null)
            {
				DateTimeEditEngine.KeyResult result = currentSegment.HandleKey(e);
				// Jump to the next field when the current one is complete,
				// e.g. typing 25 into an hour field moves on to the minute field.
                if (result == KeyResult.Completed && AutoAdvance)
                {
                    // If no segment follows and WrapAround is false, MoveNext has already ended
                    // the segment, so BeginEdit restarts editing on it and the next digit starts a
                    // new value.
                    if (!MoveNext(WrapAround) && currentSegment != null)
                        currentSegment.BeginEdit();

                }
                else if (result == KeyResult.Rejected && (currentIndex) + 1 < segments.Count && (((DateTimeEditEngine.Segment)segments[currentIndex + 1]).Accepts(e.KeyChar) && !MoveNext(false) && currentSegment != null))
                {
                    // Reached only when the next segment accepts the character but MoveNext finds
                    // no editable segment after the current one; editing then resumes on the
                    // current segment.
                    currentSegment.BeginEdit();
                }

			}
			RefreshText();
			e.Handled = true;
		}


		/// <summary>
		/// Returns true while inactive, while SetText is running, or when IsEmpty is true;
		/// otherwise it redraws the text and returns false.
		/// </summary>
		internal bool CanLeave() {
			if (!active || settingText)
				return true;

			// An empty text is not re-calculated.
			if (!IsEmpty())
			{
				RefreshText();
				return false;
			}
			else
			{
				return true;
			}
		}

		private bool IsEmpty()
		{

			return StringHelper.n(control.cr());
		}

		#endregion // methods internal

		#region class DateTimeState

		/// <summary>
		/// Holds the value under edit both as currentDate and as separate calendar parts. Segments
		/// change the parts, and Segment.Commit rebuilds currentDate from them with ToDateTime and
		/// SetDate, which reads every part back from the result. It also carries the culture
		/// objects, the UTC offset as sign, hours and minutes, and the options chosen at parse
		/// time.
		/// </summary>
		internal class DateTimeState
		{
			#region Variables

			/// <summary>
			/// Last valid combined value; Commit falls back to it when the parts do not form a
			/// valid date.
			/// </summary>
			internal DateTime currentDate;

			/// <summary>
			/// The complete offset; isNegative, offsetHours and offsetMinutes are its sign and
			/// absolute parts, and SetUtcOffset and ToTimeSpan convert between the two forms.
			/// </summary>
			internal TimeSpan utcOffset;

			internal CultureInfo culture;

			internal TextInfo textInfo;

			internal DateTimeFormatInfo formatInfo;

			internal Calendar calendar;

			internal int year;

			internal int month;

			internal int day;

			internal DayOfWeek dayOfWeek;

			internal int hour;

			internal int minute;

			internal int second;

			/// <summary>
			/// Ticks below one whole second, from 0 to 9999999; ToDateTime adds them to the date
			/// built from whole seconds.
			/// </summary>
			internal long fractionTicks;
			
			internal int era;

			internal int offsetHours;

			internal int offsetMinutes;

			/// <summary>
			/// Copies of the engine's YearCutoff and CycleSegments that segments read, since
			/// segments only see the state.
			/// </summary>
			internal int yearCutoffValue;

			internal bool cycleSegmentsValue;

			internal bool hasTimeZone;

			/// <summary>
			/// Which of the numeric day, month and year are in the pattern; AdvanceDay and
			/// RetreatDay only carry into those fields.
			/// </summary>
			internal SegmentFlags rollover;
			internal bool wrapsYear;
			internal bool isNegative = false;
			/// <summary>
			/// Set when a numeric day comes before the month in the pattern; widens DaySegment's
			/// accepted range to the longest month of the year.
			/// </summary>
			internal bool allowsAnyMonth;
			#endregion // Variables

			#region initializer

			internal DateTimeState(int yearCutoff, bool cycleSegments) {
				yearCutoffValue = yearCutoff;
				cycleSegmentsValue = cycleSegments;
			}
			#endregion // initializer

			#region methods internal

			/// <summary>
			/// Takes the calendar from the culture's format info, while SetCalendar takes it as an
			/// argument; both then load value and, when the pattern has a z field, the current
			/// zone's offset for that value.
			/// </summary>
			internal void SetCulture(DateTime value, CultureInfo culture) {
				this.culture = culture;
				textInfo = culture.TextInfo;
				formatInfo = culture.DateTimeFormat;
				calendar = formatInfo.Calendar;

				SetDate(value);
				// The offset is only loaded when a z segment shows it; otherwise utcOffset keeps
				// its earlier value, which is zero unless it was set before, and GetValue ignores
				// it.
				if (hasTimeZone)
					SetUtcOffset(System.TimeZone.CurrentTimeZone.GetUtcOffset(value));
			}

			internal void SetCalendar(DateTime value, CultureInfo culture, Calendar calendar) {
				this.culture = culture;
				textInfo = culture.TextInfo;
				formatInfo = culture.DateTimeFormat;
				this.calendar = calendar;

				SetDate(value);
				if (hasTimeZone)
					SetUtcOffset(System.TimeZone.CurrentTimeZone.GetUtcOffset(value));
			}

			/// <summary>
			/// With a time zone shown, currentDate is read as time at utcOffset: subtracting the
			/// offset gives UTC, and ToLocalTime then converts to the machine's zone, e.g. 10:00 at
			/// +02:00 becomes 08:00 UTC before that conversion. Values with fewer ticks than the
			/// threshold are returned as they are.
			/// </summary>
			internal DateTime GetValue() {
				if (hasTimeZone && currentDate.Ticks >= 1728000000000L)
					return currentDate.Subtract(utcOffset).ToLocalTime();
				return currentDate;
			}

			/// <summary>
			/// A value outside the calendar's supported range is replaced by currentDate when that
			/// lies strictly inside the range, otherwise by the nearest limit. The parts are then
			/// read back through the calendar; if any read throws, the state is reset to year 1,
			/// month 1, day 1 of that calendar.
			/// </summary>
			internal void SetDate(DateTime value) {
				if (value < calendar.MinSupportedDateTime) {
					value = currentDate > calendar.MinSupportedDateTime && currentDate < calendar.MaxSupportedDateTime ? currentDate : calendar.MinSupportedDateTime;
				} else if (value > calendar.MaxSupportedDateTime) {
					value = currentDate > calendar.MinSupportedDateTime && currentDate < calendar.MaxSupportedDateTime ? currentDate : calendar.MaxSupportedDateTime;
				}

				currentDate = value;
				try {
					year = calendar.GetYear(value);
					month = calendar.GetMonth(value);
					day = calendar.GetDayOfMonth(value);
					dayOfWeek = calendar.GetDayOfWeek(value);
					hour = calendar.GetHour(value);
					minute = calendar.GetMinute(value);
					second = calendar.GetSecond(value);
					// The calendar methods stop at whole seconds, so the remainder of ticks modulo
					// one second's ticks keeps the fraction.
					fractionTicks = value.Ticks % 10000000L;
					era = calendar.GetEra(value);
				} catch {
					currentDate = new DateTime(1, 1, 1, calendar);
					year = calendar.GetYear(currentDate);
					month = calendar.GetMonth(currentDate);
					day = calendar.GetDayOfMonth(currentDate);
					dayOfWeek = calendar.GetDayOfWeek(currentDate);
					hour = calendar.GetHour(currentDate);
					minute = calendar.GetMinute(currentDate);
					second = calendar.GetSecond(currentDate);
					fractionTicks = currentDate.Ticks % 10000000L;
					era = calendar.GetEra(currentDate);
				}
			}

			/// <summary>
			/// Stores absolute hours and minutes with a separate sign, e.g. an offset of -05:30
			/// gives isNegative true, offsetHours 5 and offsetMinutes 30.
			/// </summary>
			internal void SetUtcOffset(TimeSpan offset) {
				utcOffset = offset;
				if (offset.Ticks < 0) {
					isNegative = true;
					offsetHours = -offset.Hours;
					offsetMinutes = -offset.Minutes;
				} else {
					isNegative = false;
					offsetHours = offset.Hours;
					offsetMinutes = offset.Minutes;
				}
			}

			/// <summary>
			/// Builds the date from the parts with zero milliseconds and adds fractionTicks; the
			/// calendar throws for impossible parts such as day 31 in a 30-day month, and
			/// Segment.Commit catches that.
			/// </summary>
			internal DateTime ToDateTime() {
				return new DateTime(this.calendar.ToDateTime(this.year, this.month, this.day, this.hour, this.minute, this.second, 0, this.era).Ticks + this.fractionTicks);
			}

			/// <summary>
			/// Reverses SetUtcOffset by negating both parts when isNegative is set, e.g. 5 and 30
			/// with the sign give -05:30.
			/// </summary>
			internal TimeSpan ToTimeSpan() {
				if (isNegative)
					return new TimeSpan(-offsetHours, -offsetMinutes, 0);
				return new TimeSpan(offsetHours, offsetMinutes, 0);
			}
			
			/// <summary>
			/// Carries a time overflow into the date: the next day, else day 1 of the next month,
			/// else 1 January of the next year, each step only when that field is in the pattern.
			/// With day, month and year shown, the last day of the year becomes the first day of
			/// the next. Nothing changes on the calendar's last supported day or when the larger
			/// field needed is missing.
			/// </summary>
			internal void AdvanceDay() {
				if ((rollover & SegmentFlags.DayRollover) == SegmentFlags.DayRollover) {
					// There is a day and ...
					if (currentDate.Date != calendar.MaxSupportedDateTime.Date) {
						if (day < calendar.GetDaysInMonth(year, month, era)) {
							day++;
						} else if ((rollover & SegmentFlags.MonthRollover) == SegmentFlags.MonthRollover) {
							// There is a month, so ...
							if (month < calendar.GetMonthsInYear(year, era)) {
								day = 1;
								month++;
							} else if ((rollover & SegmentFlags.YearRollover) == SegmentFlags.YearRollover && year < DateTimeEditEngine.GetMaxYear()) {
								// There is a year
								day = 1;
								month = 1;
								year++;
							}
						}
					}
				}
			}

			/// <summary>
			/// Mirror of AdvanceDay: the previous day, else the last day of the previous month,
			/// else the last day of the last month of the previous year, using the calendar's month
			/// and day counts and stopping at year 1.
			/// </summary>
			internal void RetreatDay() {
				if ((rollover & SegmentFlags.DayRollover) == SegmentFlags.DayRollover) {
					// There is a day and ...
					if (currentDate.Date != calendar.MinSupportedDateTime.Date) {
						if (day > 1) {
							day--;
						} else if ((rollover & SegmentFlags.MonthRollover) == SegmentFlags.MonthRollover) {
							// There is a month, so ...
							if (month > 1) {
								month--;
								day = calendar.GetDaysInMonth(year, month, era);
							} else if ((rollover & SegmentFlags.YearRollover) == SegmentFlags.YearRollover && year > 1) {
								// There is a year
								year--;
								month = calendar.GetMonthsInYear(year, era);
								day = calendar.GetDaysInMonth(year, month, era);
							}
						}
					}
				}
			}

			#endregion // methods
		}

		#endregion // class DateTimeState

		#region abstract class Segment

		/// <summary>
		/// Base for one piece of the display text. AppendTo writes it and records start and length;
		/// BeginEdit and EndEdit bracket editing while the segment is focused; HandleKey, Increment
		/// and Decrement change a working copy that Commit writes into the shared state. Subclasses
		/// with a working copy reload it from the state in AppendTo while not selected, so
		/// unfocused segments show the state.
		/// </summary>
		internal abstract class Segment
		{
			#region initializer

			protected internal Segment() {
			}

			#endregion // initializer

			#region variables

			internal DateTimeState state;

			/// <summary>
			/// Only editable segments can be focused; literals, separators and the day name leave
			/// it false.
			/// </summary>
			internal bool isEditable;

			/// <summary>
			/// start and length are offsets into the text last built by RefreshText.
			/// </summary>
			internal int start;

			internal int length;

			/// <summary>
			/// True between BeginEdit and EndEdit; while it is set, AppendTo shows the working copy
			/// rather than the state.
			/// </summary>
			protected internal bool isSelected;

			/// <summary>
			/// Set once typing or stepping has changed the working copy; numeric fields skip their
			/// zero padding while it is set, so a partly typed 3 shows as 3 rather than 03.
			/// </summary>
			protected internal bool isModified;

			/// <summary>
			/// Set after a leading 0 is typed; the next digit then completes the field, e.g. 0
			/// followed by 7 gives 7 and reports Completed.
			/// </summary>
			protected internal bool isAwaitingDigit;

			#endregion // variables

			#region methods internal

			/// <summary>
			/// Implementations set start to the builder's length before appending and length to the
			/// number of characters added.
			/// </summary>
			internal abstract void AppendTo(StringBuilder builder);

			internal virtual void BeginEdit() {
				isSelected = true;
				isModified = false;
				isAwaitingDigit = false;
			}

			/// <summary>
			/// Commits with finish true before clearing the flags, so moving away from a segment
			/// keeps what was typed.
			/// </summary>
			internal virtual void EndEdit() {
				Commit(true);
				isSelected = false;
				isModified = false;
				isAwaitingDigit = false;
			}

			/// <summary>
			/// Leaves editing without a commit; because the segment is no longer selected, the next
			/// AppendTo reloads its value from the state.
			/// </summary>
			internal void ClearEditFlags() {
				isSelected = false;
				isModified = false;
				isAwaitingDigit = false;
			}

			/// <summary>
			/// Rebuilds currentDate from the parts. If the parts are invalid, the old currentDate
			/// is used and SetDate overwrites every part from it, which undoes the whole change;
			/// e.g. setting day 31 while the month has 30 days leaves the old date in place. With
			/// finish false, isModified and isAwaitingDigit are kept so typing can continue.
			/// </summary>
			internal virtual void Commit(bool finish) {
				if (finish) {
					isModified = false;
				}
				DateTime value;
				try {
					value = state.ToDateTime();
				} catch (Exception ) {
					value = state.currentDate;
				}
				state.SetDate(value);

				if (finish) {
					isAwaitingDigit = false;
				}
			}

			/// <summary>
			/// The base does nothing, which display-only segments keep.
			/// </summary>
			internal virtual void Increment() {
			}

			internal virtual void Decrement() {
			}

			/// <summary>
			/// The base rejects every key; HandleKeyPress then checks whether the next segment
			/// accepts the character.
			/// </summary>
			internal virtual DateTimeEditEngine.KeyResult HandleKey(KeyPressEventArgs e) {
				return DateTimeEditEngine.KeyResult.Rejected;
			}

			/// <summary>
			/// Lets HandleKeyPress decide whether a character rejected by the focused segment
			/// belongs to this one.
			/// </summary>
			internal virtual bool Accepts(char ch) {
				return false;
			}

			#endregion // methods
		}

		#endregion // Segment class

		#region abstract class SpanSegment

		/// <summary>
		/// Base for the time-zone segments. Commit rebuilds utcOffset from isNegative, offsetHours
		/// and offsetMinutes and leaves the date alone; if ToTimeSpan throws, the previous offset
		/// is applied again, which resets those parts. isAwaitingDigit is cleared whether or not
		/// finish is set.
		/// </summary>
		private abstract class SpanSegment : DateTimeEditEngine.Segment
		{
			#region initializer

			protected internal SpanSegment() {
			}
			#endregion // initializer

			#region protected methods

			internal override void Commit(bool finish) {
				if (finish) {
					isModified = false;
				}
				TimeSpan offset;
				try {
					offset = state.ToTimeSpan();
				} catch (Exception ) {
					offset = state.utcOffset;
				}
				state.SetUtcOffset(offset);

				isAwaitingDigit = false;
			}

			#endregion // protected methods
		}

		#endregion // SpanSegment class

		#region class LiteralSegment

		/// <summary>
		/// Fixed text from the pattern; it is never editable and only takes part in Accepts.
		/// </summary>
		private class LiteralSegment : DateTimeEditEngine.Segment
		{
			private string text;

			internal LiteralSegment(string text) {
				this.text = text;
			}

			internal override void AppendTo(StringBuilder builder) {
				start = builder.Length;
				builder.Append(text);
				length = builder.Length - start;
			}

			/// <summary>
			/// Matches the first character of the text, ignoring case through the culture's
			/// TextInfo; for text starting with whitespace it also matches the first non-whitespace
			/// character, so for the text space, hyphen, space a typed hyphen counts as this
			/// literal.
			/// </summary>
			internal override bool Accepts(char ch) {
				if (StringHelper.n(text)) {
					return false;
				}
				if (ch == text[0] || state.textInfo.ToUpper(ch) == state.textInfo.ToUpper(text[0])) {
					return true;
				}
				if (Char.IsWhiteSpace(text, 0)) {
					int i = 1;
					int j = text.Length;
					while (i < j && Char.IsWhiteSpace(text, i)) {
						i++;
					}
					if (i < j) {
						if (ch == text[i] || state.textInfo.ToUpper(ch) == state.textInfo.ToUpper(text[i]))
							return true;
					}

				}
				return false;
			}
		}

		#endregion // LiteralSegment class

		#region class TimeSeparatorSegment

		/// <summary>
		/// Shows the culture's current time separator rather than the colon from the pattern.
		/// </summary>
		private class TimeSeparatorSegment : DateTimeEditEngine.Segment
		{
			internal override void AppendTo(StringBuilder builder) {
				start = builder.Length;
				builder.Append(state.formatInfo.TimeSeparator);
				length = builder.Length - start;
			}

			internal override bool Accepts(char ch) {
				string separator = state.formatInfo.TimeSeparator;
				return !StringHelper.n(separator) && (ch == separator[0] || state.textInfo.ToUpper(ch) == state.textInfo.ToUpper(separator[0]));
			}
		}

		#endregion // TimeSeparatorSegment class

		#region class DateSeparatorSegment

		/// <summary>
		/// Shows the culture's current date separator rather than the slash from the pattern.
		/// </summary>
		private class DateSeparatorSegment : DateTimeEditEngine.Segment
		{
			internal override void AppendTo(StringBuilder builder) {
				start = builder.Length;
				builder.Append(state.formatInfo.DateSeparator);
				length = builder.Length - start;
			}

			internal override bool Accepts(char ch) {
				string separator = state.formatInfo.DateSeparator;
				return !StringHelper.n(separator) && (ch == separator[0] || state.textInfo.ToUpper(ch) == state.textInfo.ToUpper(separator[0]));
			}
		}

		#endregion // DateSeparatorSegment class

		#region class EraSegment

		/// <summary>
		/// Era field. Editing keeps the chosen era in currentEra and writes it to the state only on
		/// Commit; with a JapaneseCalendarEx the date is also moved into the chosen era.
		/// </summary>
		private class EraSegment : DateTimeEditEngine.Segment
		{
			#region variables

			private int currentEra;

			private int startYear;

			/// <summary>
			/// Displays the full name for the era if pattern is equal to "gg"
			/// </summary>
			private bool showFullName;

			///For Symbol Era
			private bool useSymbol;

			/// <summary>
			/// Prefix typed so far while era names are matched letter by letter in HandleKey.
			/// </summary>
			private string typedText;

			#endregion // variables

			#region initializer

			internal EraSegment(bool editable, bool fullName, bool symbol) {
				showFullName = fullName;
				useSymbol = symbol;
				base.isEditable = editable;
			}

			#endregion // initializer

			#region methods internal

			/// <summary>
			/// Picks the smallest era number above currentEra, or, when none is larger and
			/// wrapsYear is set, the smallest era overall, so with eras 1 to 4 and currentEra 4 it
			/// goes to 1. The date is then clamped into the new era and committed at once.
			/// </summary>
			internal override void Increment() {
				typedText = "";
				int[] eras = state.calendar.Eras;
				int nextEra = Int32.MaxValue;
				foreach (int era in eras) {
					if (era > currentEra && era < nextEra) {
						nextEra = era;
					}
				}
				if (nextEra == Int32.MaxValue && state.wrapsYear) {
					foreach (int era in eras) {
						if (era < nextEra) {
							nextEra = era;
						}
					}
				}
				if (nextEra != Int32.MaxValue) {
					base.Increment();
					currentEra = nextEra;
					ClampDateToEra();
					isModified = true;
					Commit(true);
				}
			}

			/// <summary>
			/// Only for JapaneseCalendarEx: a date after the era's end becomes its end date and a
			/// date before its start becomes its start date, with the time set to 00:00:00 in both
			/// cases; a date inside the era is left unchanged.
			/// </summary>
			private void ClampDateToEra() {
				if (state.calendar is C1.Globalization.JapaneseCalendarEx) {
					C1.Globalization.JapaneseCalendarEx jcx = state.calendar as C1.Globalization.JapaneseCalendarEx;
					C1.Globalization.EraInfo ei = jcx.n(currentEra);
					int ys = jcx.GetYear(ei.StartTime);
					int ye = jcx.GetYear(ei.EndTime);
					int ms = jcx.GetMonth(ei.StartTime);
					int me = jcx.GetMonth(ei.EndTime);
					int ds = jcx.GetDayOfMonth(ei.StartTime);
					int de = jcx.GetDayOfMonth(ei.EndTime);
					if (state.year > ye ||
						((state.year == ye && state.month > me) || (state.year == ye && state.month == me && state.day > de))) {
						// The date is after the end of the era.
						state.year = ye;
						state.month = me;
						state.day = de;
						state.hour = 0;
						state.minute = 0;
						state.second = 0;
					} else if (state.year < ys ||
						((state.year == ys && state.month < ms) || (state.year == ys && state.month == ms && state.day < ds))) {
						// The date is before the start of the era.
						state.year = ys;
						state.month = ms;
						state.day = ds;
						state.hour = 0;
						state.minute = 0;
						state.second = 0;
					}
				}
			}

			/// <summary>
			/// Mirror of Increment: the largest era below currentEra, or, with wrapsYear, the
			/// largest era overall.
			/// </summary>
			internal override void Decrement() {
				typedText = "";
				int[] eras = state.calendar.Eras;
				int nextEra = Int32.MinValue;
				foreach (int era in eras) {
					if (era < currentEra && era > nextEra) {
						nextEra = era;
					}
				}
				if (nextEra == Int32.MinValue && state.wrapsYear) {
					foreach (int era in eras) {
						if (era > nextEra) {
							nextEra = era;
						}
					}
				}
				if (nextEra != Int32.MinValue) {
					base.Increment();
					currentEra = nextEra;
					ClampDateToEra();
					isModified = true;
					Commit(true);
				}
			}

			/// <summary>
			/// Takes the era and year from the state at the start of each edit and clears any
			/// half-typed name.
			/// </summary>
			internal override void BeginEdit() {
				base.BeginEdit();

				currentEra = state.era;
				startYear = state.year;
				typedText = "";
			}

			/// <summary>
			/// Acts only after a change. When the era differs, the state's era is set and, for
			/// JapaneseCalendarEx, a date on or after the era's end day is moved to that day at
			/// 00:00:00; base.Commit then rebuilds the date, and currentEra is read back from the
			/// state afterwards.
			/// </summary>
			internal override void Commit(bool finish) {
				if (isModified) {
					if (state.era != currentEra) {
						state.era = currentEra;
						if (state.calendar is C1.Globalization.JapaneseCalendarEx) {
							C1.Globalization.JapaneseCalendarEx jcx = state.calendar as C1.Globalization.JapaneseCalendarEx;
							C1.Globalization.EraInfo ei = jcx.n(currentEra);
							if (state.year > jcx.GetYear(ei.EndTime) ||
								((state.year == jcx.GetYear(ei.EndTime) && state.month > jcx.GetMonth(ei.EndTime)) || (state.year == jcx.GetYear(ei.EndTime) && state.month == jcx.GetMonth(ei.EndTime) && state.day >= jcx.GetDayOfMonth(ei.EndTime)))) {
								// Move the date to the end of the era.
								state.year = jcx.GetYear(ei.EndTime);
								state.month = jcx.GetMonth(ei.EndTime);
								state.day = jcx.GetDayOfMonth(ei.EndTime);
								state.hour = 0;
								state.minute = 0;
								state.second = 0;
							}
						}
					}
					base.Commit(finish);
					currentEra = state.era;
				}
			}

			/// <summary>
			/// For JapaneseCalendarEx the symbol form is used when requested, else the abbreviated
			/// name unless the full name was asked for; other calendars use the culture's era name.
			/// Era -1 gives an empty name.
			/// </summary>
			private string GetEraName(int era) {
				if (era == -1) {
					return "";
				}
				string text = "";
				if (this.state.calendar is C1.Globalization.JapaneseCalendarEx) {
					C1.Globalization.JapaneseCalendarEx jcx = (C1.Globalization.JapaneseCalendarEx)this.state.calendar;
					text = jcx.n(era).EraName;
					if (this.useSymbol) {
						text = jcx.n(era).SymbolEraName;
					} else if (!this.showFullName) {
						text = jcx.n(era).AbbreviatedEraName;
					}
				} else {
					text = state.formatInfo.GetEraName(era);
				}
				return text;
			}

			/// <summary>
			/// While a partial name is being typed and the segment is modified, the typed prefix is
			/// shown instead of the era name.
			/// </summary>
			internal override void AppendTo(StringBuilder builder) {
				start = builder.Length;
				if (!isSelected) {
					currentEra = state.era;
				}
				string text = GetEraName(currentEra);
				if (isModified) {
					if (typedText != "") {
						text = typedText;
					}
				}
				builder.Append(text);
				length = builder.Length - start;
			}

			internal override bool Accepts(char ch) {
				string text = GetEraName(currentEra);
				return !StringHelper.n(text) && (ch == text[0] || state.textInfo.ToUpper(ch) == state.textInfo.ToUpper(text[0]));
			}

			/// <summary>
			/// Accepts an era number only when the Japanese calendar lists it; the state changes
			/// later, on Commit.
			/// </summary>
			internal bool SelectEra(int era) {
				if (state.calendar is C1.Globalization.JapaneseCalendarEx) {
					foreach (C1.Globalization.EraInfo ei in (state.calendar as C1.Globalization.JapaneseCalendarEx).ErasInfo) {
						if (ei.Era == era) {
							currentEra = era;
							isModified = true;
							return true;
						}
					}
				}
				return false;
			}

			/// <summary>
			/// Compares the character with each era's symbol name, ignoring case, and takes the
			/// first match.
			/// </summary>
			internal bool SelectEraBySymbol(char symbol) {
				if (state.calendar is C1.Globalization.JapaneseCalendarEx) {
					foreach (C1.Globalization.EraInfo ei in (state.calendar as C1.Globalization.JapaneseCalendarEx).ErasInfo) {
						if (String.Compare(ei.SymbolEraName, symbol.ToString(), true) == 0) {
							currentEra = ei.Era;
							isModified = true;
							return true;
						}
					}
				}
				return false;
			}

			/// <summary>
			/// A digit selects the era with that number. Any other character is first tried as an
			/// era symbol, then appended to typedText and matched as a prefix of each era's name. A
			/// full match completes, and a partial match is Accepted and waits for more characters,
			/// so for a two-character name the first character is Accepted and the second
			/// completes.
			/// </summary>
			internal override DateTimeEditEngine.KeyResult HandleKey(KeyPressEventArgs e) {
				if (e.KeyChar >= '0' && e.KeyChar <= '9') {
					int number = Int32.Parse(e.KeyChar.ToString());
					if (SelectEra(number)) {
						return DateTimeEditEngine.KeyResult.Completed;
					}
					return DateTimeEditEngine.KeyResult.Rejected;
				}

				if (SelectEraBySymbol(e.KeyChar)) {
					return DateTimeEditEngine.KeyResult.Completed;
				}

				if (state.calendar is C1.Globalization.JapaneseCalendarEx) {
					C1.Globalization.EraInfo[] erasInfo = (state.calendar as C1.Globalization.JapaneseCalendarEx).ErasInfo;
					string text = typedText + e.KeyChar.ToString();
					foreach (C1.Globalization.EraInfo info in erasInfo) {
						string temp = info.EraName;
						if (!showFullName) {
							temp = info.AbbreviatedEraName;
						} else {
							if (useSymbol) {
								temp = info.SymbolEraName;
							}
						}
						if (temp.Substring(0, text.Length) == text) {
							typedText = text;
							if (typedText == temp) {
								currentEra = info.Era;
								typedText = "";
								isModified = true;
								return DateTimeEditEngine.KeyResult.Completed;
							} else {
								isModified = true;
								return DateTimeEditEngine.KeyResult.Accepted;
							}
						}
					}
				}

				return DateTimeEditEngine.KeyResult.Rejected;
			}

			#endregion // methods
		}

		#endregion // EraSegment class

		#region class DayOfWeekSegment

		/// <summary>
		/// Shows the day name of the state's date; it has no edit methods and is not editable, so
		/// it changes only when the date does.
		/// </summary>
		private class DayOfWeekSegment : DateTimeEditEngine.Segment
		{
			private bool abbreviated;

			#region initializer

			internal DayOfWeekSegment(bool abbreviated) {
				this.abbreviated = abbreviated;
			}

			#endregion // initializer

			#region methods internal

			private string GetText() {
				if (!abbreviated) {
					return state.formatInfo.GetDayName(state.dayOfWeek);
				} else {
					return state.formatInfo.GetAbbreviatedDayName(state.dayOfWeek);
				}
			}

			internal override void AppendTo(StringBuilder builder) {
				start = builder.Length;
				builder.Append(GetText());
				length = builder.Length - start;
			}

			/// <summary>
			/// Reports whether the character starts the day name now shown, comparing
			/// case-insensitively.
			/// </summary>
			internal override bool Accepts(char ch) {
				string text = GetText();
				return !StringHelper.n(text) && (ch == text[0] || state.textInfo.ToUpper(ch) == state.textInfo.ToUpper(text[0]));
			}

			#endregion // methods
		}

		#endregion // DayOfWeekSegment class

		#region class DaySegment

		/// <summary>
		/// Numeric day. value is the working day, and maxDays, set in BeginEdit, is the largest day
		/// accepted while typing and decides when a typed number is complete.
		/// </summary>
		private class DaySegment : DateTimeEditEngine.Segment
		{
			#region variables

			private int value;

			private int maxDays;

			private bool padded;

			#endregion // variables

			#region initializer

			internal DaySegment(bool padded) {
				this.padded = padded;
				isEditable = true;
			}

			#endregion // initializer

			#region methods internal

			internal override void AppendTo(StringBuilder builder) {
				start = builder.Length;
				if (!isSelected) {
					value = state.day;
				}
				// Zero padding applies only while unmodified, so a typed 3 shows as 3 until it is
				// committed.
				if (!isModified && padded && value < 10) {
					builder.Append('0');
				}
				builder.Append(value);
				length = builder.Length - start;
			}

			/// <summary>
			/// maxDays is the length of the current month or, with allowsAnyMonth, the longest
			/// month of the year, e.g. 31 while the state is in February.
			/// </summary>
			internal override void BeginEdit() {
				base.BeginEdit();
				value = state.day;
				if (!state.allowsAnyMonth) {
					maxDays = state.calendar.GetDaysInMonth(state.year, state.month, state.era);
				} else {
					maxDays = state.calendar.GetDaysInMonth(state.year, 1, state.era);
					int twelve = state.calendar.GetMonthsInYear(state.year, state.era);
					for (int i = 2; i <= twelve; i++) {
						int temp = state.calendar.GetDaysInMonth(state.year, i, state.era);
						if (maxDays < temp) {
							maxDays = temp;
						}
					}
				}
			}

			/// <summary>
			/// value is read back after base.Commit, so a day that the rebuild rejected is shown as
			/// the state's day.
			/// </summary>
			internal override void Commit(bool finish) {
				if (isModified) {
					state.day = value;
					base.Commit(finish);
					value = state.day;
				}
			}

			/// <summary>
			/// Without cycling, moving past the month's last day gives day 1 of the next month, or
			/// of the first month of the next year while below the max year. With cycling the day
			/// wraps to 1, or to the calendar's first supported day when the date is in its first
			/// supported month. On the last supported date only cycling changes anything.
			/// </summary>
			internal override void Increment() {
				if (state.currentDate.Date == state.calendar.MaxSupportedDateTime.Date) {
					if (state.cycleSegmentsValue) {
						value = 1;
					}
				} else {
					value++;
					if (value > state.calendar.GetDaysInMonth(state.year, state.month, state.era)) {
						value = 1;
						if (!state.cycleSegmentsValue) {
							if (state.month < state.calendar.GetMonthsInYear(state.year, state.era)) {
								state.month++;
							} else if (state.year < DateTimeEditEngine.GetMaxYear()) {
								state.month = 1;
								state.year++;
							}
						} else {
							if (state.currentDate.Year == state.calendar.MinSupportedDateTime.Year) {
								if (state.currentDate.Month == state.calendar.MinSupportedDateTime.Month) {
									value = state.calendar.MinSupportedDateTime.Day;
								}
							}
						}
					}
				}

				isModified = true;
				Commit(true);
			}

			/// <summary>
			/// Without cycling, going below day 1 gives the last day of the previous month, or of
			/// the last month of the previous year. With cycling, day 1 wraps to the month's last
			/// day, and a value above the month's length is pulled down to it.
			/// </summary>
			internal override void Decrement() {
				if (state.currentDate.Date == state.calendar.MinSupportedDateTime.Date) {
					if (state.cycleSegmentsValue) {
						value = state.calendar.GetDaysInMonth(state.year, state.month, state.era);
					}
				}
				else {
					value--;
					if (value == 0 && !state.cycleSegmentsValue) {
						if (state.month > 1) {
							state.month--;
						} else if (state.year > 1) {
							state.year--;
							state.month = state.calendar.GetMonthsInYear(state.year, state.era);
						}
						value = state.calendar.GetDaysInMonth(state.year, state.month, state.era);
					} else {
						int daysinmonth = state.calendar.GetDaysInMonth(state.year, state.month, state.era);
						if (value == 0 || value > daysinmonth) {
							value = daysinmonth;
						}
					}
				}
				isModified = true;
				Commit(true);
			}

			/// <summary>
			/// A second digit is appended only when the field is already modified and the two-digit
			/// number fits the month, or fits some month with allowsAnyMonth; otherwise the digit
			/// starts a new day. Entry completes when ten times the value exceeds maxDays: in a
			/// 30-day month, 4 completes at once because 40 is above 30, while 2 or 3 waits for
			/// another digit.
			/// </summary>
			internal override DateTimeEditEngine.KeyResult HandleKey(KeyPressEventArgs e) {
				if (e.KeyChar >= '0' && e.KeyChar <= '9') {
					int digit = e.KeyChar - '0';
					int combined = value * 10 + digit;
					int daysinmonth = state.calendar.GetDaysInMonth(state.year, state.month, state.era);
					bool flag = false;
					if (isModified) {
						if (combined <= daysinmonth) {
							value = combined;
							flag = true;
						} else if (state.allowsAnyMonth) {
							int twelve = state.calendar.GetMonthsInYear(state.year, state.era);
							for (int i = 1; i <= twelve; i++) {
								if (combined <= state.calendar.GetDaysInMonth(state.year, i, state.era)) {
									state.month = i;
									value = combined;
									flag = true;
									break;
								}
							}
						}
					}
					if (!flag) {
						if (digit > 0 && digit <= daysinmonth) {
							value = digit;
						} else {
							if (digit == 0) {
								isAwaitingDigit = true;
								return DateTimeEditEngine.KeyResult.Accepted;
							}
							return DateTimeEditEngine.KeyResult.Rejected;
						}
					}
					isModified = true;
					if (isAwaitingDigit || value * 10 > maxDays) {
						isAwaitingDigit = false;
						return DateTimeEditEngine.KeyResult.Completed;
					} else {
						return DateTimeEditEngine.KeyResult.Accepted;
					}
				} else if (e.KeyChar == 8 && isModified) {
					// Backspace after a lone 0 just undoes it; a value above 10 loses its last
					// digit, and anything else restores the state's day and clears isModified.
					if (isAwaitingDigit) {
						isAwaitingDigit = false;
						isModified = false;
						return DateTimeEditEngine.KeyResult.Accepted;
					}
					if (value > 10) {
						value /= 10;
					} else {
						isModified = false;
						value = state.day;
					}
					return DateTimeEditEngine.KeyResult.Accepted;
				}
				return DateTimeEditEngine.KeyResult.Rejected;
			}

			#endregion // methods
		}

		#endregion // DaySegment class

		#region class MonthSegment

		/// <summary>
		/// Month as a number or a name. day remembers the state's day at BeginEdit, so stepping
		/// through a short month and back restores it: 31 January steps to the last day of
		/// February, then to 31 March.
		/// </summary>
		private class MonthSegment : DateTimeEditEngine.Segment
		{
			#region variables

			private bool numeric;

			private bool padded;

			private bool abbreviated;

			private int value;

			private int day;

			private string typedText;

			private string[] monthNames;

			/// <summary>
			/// True while the letters typed so far still match more than one month name.
			/// </summary>
			private bool isTyping;
			#endregion // variables

			#region initializer

			internal MonthSegment(bool numeric, bool padded, bool abbreviated) {
				this.numeric = numeric;
				this.padded = padded;
				this.abbreviated = abbreviated;
				isEditable = true;
			}

			#endregion // initializer

			#region methods internal

			internal override void AppendTo(StringBuilder builder) {
				start = builder.Length;
				if (!isSelected) {
					value = state.month;
				}
				// Padding only applies to numeric months that are not being typed.
				if (!isModified && numeric && padded && value < 10) {
					builder.Append('0');
				}
				if (numeric) {
					builder.Append(value);
				} else {
					builder.Append(abbreviated ? state.formatInfo.GetAbbreviatedMonthName(value) : state.formatInfo.GetMonthName(value));
				}
				length = builder.Length - start;
			}

			/// <summary>
			/// For named months the names are uppercased once here, so HandleKey can match typed
			/// letters, also uppercased, with StartsWith.
			/// </summary>
			internal override void BeginEdit() {
				base.BeginEdit();

				value = state.month;
				day = state.day;
				isTyping = false;
				if (!numeric) {
					monthNames = abbreviated ? state.formatInfo.AbbreviatedMonthNames : state.formatInfo.MonthNames;
					TextInfo info = state.textInfo;
					for (int i = 0; i < monthNames.Length; i++) {
						monthNames[i] = info.ToUpper(monthNames[i]);
					}
				}
			}

			/// <summary>
			/// The day is clamped to the new month's length, or set back to the day remembered at
			/// BeginEdit when that fits, before base.Commit rebuilds the date.
			/// </summary>
			internal override void Commit(bool finish) {
				if (isModified) {
					state.month = value;
					int daysinmonth = state.calendar.GetDaysInMonth(state.year, value, state.era);
					if (state.day > daysinmonth) {
						state.day = daysinmonth;
					} else if (day <= daysinmonth) {
						state.day = day;
					}
					base.Commit(finish);
					value = state.month;
					isTyping = false;
				}
			}

			/// <summary>
			/// Past the last month gives month 1, carrying into the next year only without cycling;
			/// with cycling in the calendar's first supported year it gives the first supported
			/// month instead. In the last supported month only cycling changes anything.
			/// </summary>
			internal override void Increment() {
				if (state.currentDate.Year == state.calendar.MaxSupportedDateTime.Year && state.currentDate.Month == state.calendar.MaxSupportedDateTime.Month) {
					if (state.cycleSegmentsValue) {
						value = 1;
					}
				} else {
					value++;
					if (value > state.calendar.GetMonthsInYear(state.year, state.era)) {
						value = 1;
						if (!state.cycleSegmentsValue) {
							if (state.year < DateTimeEditEngine.GetMaxYear()) {
								state.year++;
							}
						} else if (state.currentDate.Year == state.calendar.MinSupportedDateTime.Year) {
							value = state.calendar.MinSupportedDateTime.Month;
						}
					}
				}
				isModified = true;
				Commit(true);
			}

			/// <summary>
			/// Below month 1 gives the last month of the year, first stepping the year back when
			/// not cycling and the year is above 1; in the first supported month only cycling
			/// changes anything.
			/// </summary>
			internal override void Decrement() {
				if (state.currentDate.Year == state.calendar.MinSupportedDateTime.Year && state.currentDate.Month == state.calendar.MinSupportedDateTime.Month) {
					if (state.cycleSegmentsValue) {
						value = state.calendar.GetMonthsInYear(state.year, state.era);
					}
				} else {
					value--;
					if (value == 0) {
						if (!state.cycleSegmentsValue && state.year > 1) {
							state.year--;
						}
						value = state.calendar.GetMonthsInYear(state.year, state.era);
					}
				}
				isModified = true;
				Commit(true);
			}

			/// <summary>
			/// Digits follow the same rules as DaySegment with the year's month count as the limit:
			/// 1 waits because 10 is not above 12, then 2 gives 12, while 2 to 9 complete at once.
			/// A leading 0 waits for the next digit.
			/// </summary>
			internal override DateTimeEditEngine.KeyResult HandleKey(KeyPressEventArgs e) {
				if (e.KeyChar >= '0' && e.KeyChar <= '9') {
					isTyping = false;
					int digit = e.KeyChar - '0';
					int combined = value * 10 + digit;
					int twelve = state.calendar.GetMonthsInYear(state.year, state.era);
					if (isModified && combined <= twelve) {
						value = combined;
					} else if (digit >= 1 && digit <= twelve) {
						value = digit;
					} else {
						if (digit == 0) {
							isAwaitingDigit = true;
							return DateTimeEditEngine.KeyResult.Accepted;
						}
						return DateTimeEditEngine.KeyResult.Rejected;
					}
					isModified = true;
					if (isAwaitingDigit || value * 10 > twelve) {
						isAwaitingDigit = false;
						return DateTimeEditEngine.KeyResult.Completed;
					} else {
						return DateTimeEditEngine.KeyResult.Accepted;
					}
				}
				// Letters extend an uppercased prefix: one matching exactly one month completes,
				// one matching none is discarded, and one matching several is kept. With English
				// names, J matches three months, JU two, and JUN only June, which completes.
				if (!numeric && Char.IsLetter(e.KeyChar)) {

					if (!isTyping) {
						isTyping = true;
						typedText = "";
					}
					typedText += state.textInfo.ToUpper(e.KeyChar).ToString();
					int twelve = state.calendar.GetMonthsInYear(state.year, state.era);
					int mm = 0;
					for (int i = 0; i < twelve; i++) {
						if (monthNames[i].StartsWith(typedText)) {
							if (mm == 0) {
								mm = i + 1;
							} else {
								mm = -1;
								break;
							}
						}
					}
					if (mm > 0) {
						value = mm;
						isTyping = false;
						isModified = true;
						return DateTimeEditEngine.KeyResult.Completed;
					} else if (mm == 0) {
						isTyping = false;
					}
					return DateTimeEditEngine.KeyResult.Accepted;
				}
				// Backspace first cancels a letter prefix, then undoes digits as in DaySegment;
				// with nothing modified it is rejected.
				if (e.KeyChar == 8) {
					if (isTyping) {
						isTyping = false;
					} else if (isModified) {
						if (isAwaitingDigit) {
							isAwaitingDigit = false;
							isModified = false;
							return DateTimeEditEngine.KeyResult.Accepted;
						} else if (value > 10) {
							value /= 10;
						} else {
							isModified = false;
							value = state.month;
						}
					} else {
						return DateTimeEditEngine.KeyResult.Rejected;
					}
					return DateTimeEditEngine.KeyResult.Accepted;
				}
				return DateTimeEditEngine.KeyResult.Rejected;
			}

			#endregion // methods
		}

		#endregion // MonthSegment class

		#region class YearSegment

		/// <summary>
		/// Year edited as text: typed digits collect in text, and ApplyText turns them into
		/// state.year when committing or stepping. day and month keep the state's values from
		/// BeginEdit for AdjustMonthAndDay.
		/// </summary>
		private class YearSegment : DateTimeEditEngine.Segment
		{
			#region variables

			private int day;

			private int month;

			private bool fourDigit;

			private bool padded;

			private string text;

			internal bool useFirstYearLabel = false;
			#endregion // variables

			#region initializer

			internal YearSegment(bool fourDigit, bool padded, bool useFirstYearLabel=false) {
				this.fourDigit = fourDigit;
				this.padded = padded;
				base.isEditable = true;
				this.useFirstYearLabel = useFirstYearLabel;
			}

			#endregion // initializer

			#region private methods

			/// <summary>
			/// Four-digit fields show the year padded to four digits and two-digit fields the year
			/// modulo 100, e.g. 2005 shows as 05 for yy and 5 for y. The first-year label form
			/// shows a fixed label for year 1 and at least two digits otherwise.
			/// </summary>
			private void UpdateText() {
				if (useFirstYearLabel) {
					text = (state.year == 1) ? "元" : state.year.ToString("d2");
				} else if (fourDigit) {
					text = state.year.ToString("d4", state.culture);
				} else if (padded) {
					text = (state.year % 100).ToString("d2", state.culture);
				} else {
					text = (state.year % 100).ToString(state.culture);
				}
			}

			/// <summary>
			/// Two-digit fields, and four-digit fields below yearCutoffValue, must hold 0 to 99 and
			/// are expanded with the calendar's ToFourDigitYear, except for JapaneseCalendarEx,
			/// where the number is used as typed; if the calendar throws, 2000 is used. A value
			/// outside 0 to 99 leaves the year unchanged, and so does a result of 0 or less.
			/// </summary>
			private void ApplyText() {
				if (isModified) {
					int yy = int.Parse(text, state.culture);
					if (!fourDigit || yy < state.yearCutoffValue) {
						if (yy < 0 || yy > 99) {
							return;
						}
						if (!(state.calendar is C1.Globalization.JapaneseCalendarEx)) {
							try {
								yy = state.calendar.ToFourDigitYear(yy);
							} catch {
								yy = 2000;
							}
						}
					}

					if (yy > 0) {
						state.year = yy;
					}
				}
			}

			/// <summary>
			/// Fits month and day to the new year, taking back the remembered values when they fit:
			/// 29 February moved to a non-leap year becomes 28 February, and moving on to a leap
			/// year gives 29 again. Exceptions from the calendar are swallowed, leaving the parts
			/// as they are.
			/// </summary>
			private void AdjustMonthAndDay() {
				try {
					int twelve = state.calendar.GetMonthsInYear(state.year, state.era);
					if (state.month > twelve) {
						state.month = twelve;
					} else if (month <= twelve) {
						state.month = month;
					}
					// Keep the day valid for the selected month.
					int daysinmonth = state.calendar.GetDaysInMonth(state.year, state.month, state.era);
					if (state.day > daysinmonth) {
						state.day = daysinmonth;
					} else if (day <= daysinmonth) {
						state.day = day;
					}
				} catch (Exception) {
				}
			}

			#endregion // private methods

			#region methods internal

			internal override void AppendTo(StringBuilder builder) {
				start = builder.Length;
				if (!isSelected) {
					UpdateText();
				}
				builder.Append(text);
				length = builder.Length - start;
			}

			internal override void BeginEdit() {
				base.BeginEdit();
				day = state.day;
				month = state.month;
				UpdateText();
			}

			/// <summary>
			/// Acts only when text was typed; with finish set, the text is rebuilt from the
			/// committed year.
			/// </summary>
			internal override void Commit(bool finish) {
				if (isModified) {
					ApplyText();
					AdjustMonthAndDay();
					base.Commit(finish);
					if (finish)
						UpdateText();
				}
			}

			/// <summary>
			/// Typed text is applied first, so stepping continues from what was typed. For
			/// JapaneseCalendarEx without cycling, the era's last year moves to the next era, to
			/// the date one day after that era's start, or stops when there is no next era. Other
			/// calendars stop at the max year, or with wrapsYear go back to the calendar's first
			/// supported year.
			/// </summary>
			internal override void Increment() {
				ApplyText();
				if (state.calendar is C1.Globalization.JapaneseCalendarEx) {
					C1.Globalization.JapaneseCalendarEx jcx = (C1.Globalization.JapaneseCalendarEx)this.state.calendar;
					if (!state.cycleSegmentsValue && state.year == jcx.GetMaxEraYear(state.era)) {
						if (jcx.n(state.era + 1) == null) {
							return;
						} else {
							state.era++;
							DateTime date = jcx.n(state.era).StartTime.AddDays(1);
							state.year = jcx.GetYear(date);
							state.month = jcx.GetMonth(date);
							state.day = jcx.GetDayOfMonth(date);
						}
					} else {
						state.year++;
					}
				} else if (state.year < DateTimeEditEngine.GetMaxYear()) {
					state.year++;
				} else if (state.wrapsYear) {
					state.year = state.calendar.MinSupportedDateTime.Year;
				}
				AdjustMonthAndDay();
				base.Commit(true);
				UpdateText();
			}

			/// <summary>
			/// Stops at year 1; month and day are fitted to the new year the same way as in
			/// Increment.
			/// </summary>
			internal override void Decrement() {
				ApplyText();
				if (state.year > 1) {
					state.year--;
				}
				AdjustMonthAndDay();
				base.Commit(true);
				UpdateText();
			}

			/// <summary>
			/// A digit is appended while the field is modified and shorter than its width of 4 or
			/// 2, otherwise it starts a new text; reaching the width completes. In a yyyy field,
			/// typing 2, 0, 2 and 5 gives 2025 and completes on the fourth digit. The text is not
			/// turned into a year until Commit.
			/// </summary>
			internal override DateTimeEditEngine.KeyResult HandleKey(KeyPressEventArgs e) {
				if (e.KeyChar >= '0' && e.KeyChar <= '9') {
					if (isModified && ((fourDigit && text.Length < 4) || (!fourDigit && text.Length < 2))) {
						text += e.KeyChar;
					} else {
						text = e.KeyChar.ToString(CultureInfo.InvariantCulture);
					}

					isModified = true;
					if ((fourDigit && text.Length == 4) || (!fourDigit && text.Length == 2)) {
						return DateTimeEditEngine.KeyResult.Completed;
					}

				} else if (e.KeyChar == 8 && isModified) {
					if (text.Length > 1) {
						text = text.Substring(0, text.Length - 1);
					} else {
						isModified = false;
						UpdateText();
					}
				} else {
					return DateTimeEditEngine.KeyResult.Rejected;
				}
				return DateTimeEditEngine.KeyResult.Accepted;
			}

			#endregion // methods
		}

		#endregion // YearSegment class

		#region class HourSegment

		/// <summary>
		/// hour is kept on a 0 to 23 scale; displayHour is what is shown, 1 to 12 in 12-hour mode,
		/// and isPm records which half of the day it is in.
		/// </summary>
		private class HourSegment : DateTimeEditEngine.Segment
		{
			#region variables

			private bool is24Hour;

			private bool padded;

			private int hour;

			private int displayHour;

			private bool isPm;

			#endregion // variables

			#region initializer

			internal HourSegment(bool is24Hour, bool padded) {
				this.is24Hour = is24Hour;
				this.padded = padded;
				isEditable = true;
			}

			#endregion // initializer

			#region private methods

			/// <summary>
			/// In 12-hour mode 0 shows as 12 AM and 12 as 12 PM, e.g. 15 shows as 3 with isPm set.
			/// </summary>
			private void UpdateDisplayHour() {
				if (!is24Hour) {
					if (hour < 12) {
						isPm = false;
						displayHour = hour;
					} else {
						isPm = true;
						displayHour = hour - 12;
					}
					if (displayHour == 0)
						displayHour = 12;
				} else {
					displayHour = hour;
				}
			}

			#endregion // private methods

			#region methods internal

			internal override void AppendTo(StringBuilder builder) {
				start = builder.Length;
				if (!isSelected) {
					hour = state.hour;
					UpdateDisplayHour();
				}
				if (!isModified && padded && displayHour < 10) {
					builder.Append('0');
				}
				builder.Append(displayHour);
				length = builder.Length - start;
			}

			internal override void BeginEdit() {
				base.BeginEdit();
				hour = state.hour;
				UpdateDisplayHour();
			}

			internal override void Commit(bool finish) {
				if (isModified) {
					state.hour = hour;
					base.Commit(finish);
					hour = state.hour;
					UpdateDisplayHour();
				}
			}

			/// <summary>
			/// Works on the 24-hour value, so in 12-hour mode 11 AM steps to 12 PM. From 23 it
			/// wraps to 0 and, without cycling, advances the day.
			/// </summary>
			internal override void Increment() {
				if (hour < 23) {
					hour += 1;
				} else {
					hour = 0;
					if (!state.cycleSegmentsValue) {
						state.AdvanceDay();
					}
				}
				isModified = true;
				Commit(true);
			}

			/// <summary>
			/// From 0 it wraps to 23 and, without cycling, goes back a day; the day change happens
			/// before the hour is set.
			/// </summary>
			internal override void Decrement() {
				if (hour > 0) {
					hour -= 1;
				} else {
					if (!state.cycleSegmentsValue) {
						state.RetreatDay();
					}
					hour = 23;
				}
				isModified = true;
				Commit(true);
			}

			/// <summary>
			/// In 12-hour mode the hour is first brought below 12, digits are combined, and the
			/// afternoon half is added back at the end when the hour is below 12. Entry completes
			/// on the digit after a leading 0, when the hour is above 2, or at 2 in 12-hour mode.
			/// At 15:00, typing 1 gives 13, then typing 1 again gives 11, which completes and is
			/// stored as 23, shown as 11.
			/// </summary>
			internal override DateTimeEditEngine.KeyResult HandleKey(KeyPressEventArgs e) {
				DateTimeEditEngine.KeyResult result = DateTimeEditEngine.KeyResult.Accepted;
				if (e.KeyChar >= '0' && e.KeyChar <= '9') {
					int digit = e.KeyChar - '0';
					if (!is24Hour && hour > 12) {
						hour -= 12;
					}
					int combined = hour * 10 + digit;
					bool complete = isAwaitingDigit;
					if (isModified && combined < 24) {
						hour = combined;
					} else {
						hour = digit;
						if (digit == 0) {
							complete = false;
							isAwaitingDigit = true;
						}
					}
					isModified = true;
					if (complete || hour > 2 || (hour == 2 && !is24Hour)) {
						isAwaitingDigit = false;
						result = DateTimeEditEngine.KeyResult.Completed;
					}
				} else if (e.KeyChar == 8 && isModified) {
					// In 12-hour mode backspace starts from the displayed hour; a value above 10
					// loses its last digit, anything else restores the state's hour.
					isAwaitingDigit = false;
					if (!is24Hour) {
						hour = displayHour;
					}
					if (hour > 10) {
						hour /= 10;
					} else {
						isModified = false;
						hour = state.hour;
						UpdateDisplayHour();
						return DateTimeEditEngine.KeyResult.Accepted;
					}
				} else {
					return DateTimeEditEngine.KeyResult.Rejected;
				}
				// Keeps the edited hour in the half of the day it started in.
				if (!is24Hour && isPm && hour < 12) {
					hour += 12;
				}
				UpdateDisplayHour();
				return result;
			}

			#endregion // methods
		}

		#endregion // HourSegment class

		#region class MinuteSegment

		/// <summary>
		/// Minute field; a first digit above 5 completes at once, e.g. 7 completes as 7, while 4
		/// then 5 gives 45 and completes.
		/// </summary>
		private class MinuteSegment : DateTimeEditEngine.Segment
		{
			#region variables

			private bool padded;

			private int minute;

			#endregion // variables

			#region initializer

			internal MinuteSegment(bool padded) {
				this.padded = padded;
				isEditable = true;
			}

			#endregion // initializer

			#region methods internal

			internal override void AppendTo(StringBuilder builder) {
				start = builder.Length;
				if (!isSelected) {
					minute = state.minute;
				}
				if (!isModified && padded && minute < 10) {
					builder.Append('0');
				}
				builder.Append(minute);
				length = builder.Length - start;
			}

			internal override void BeginEdit() {
				base.BeginEdit();
				minute = state.minute;
			}

			internal override void Commit(bool finish) {
				if (isModified) {
					state.minute = minute;
					base.Commit(finish);
					minute = state.minute;
				}
			}

			/// <summary>
			/// Without cycling, 59 becomes 0 and carries into the hour, and 23:59 carries through
			/// the hour into the next day.
			/// </summary>
			internal override void Increment() {
				if (minute < 59) {
					minute += 1;
				} else {
					minute = 0;
					if (!state.cycleSegmentsValue) {
						if (state.hour < 23) {
							state.hour++;
						} else {
							state.hour = 0;
							state.AdvanceDay();
						}
					}
				}
				isModified = true;
				Commit(true);
			}

			/// <summary>
			/// Without cycling, 0 becomes 59 and borrows from the hour, and 00:00 borrows through
			/// the hour from the previous day.
			/// </summary>
			internal override void Decrement() {
				if (minute > 0) {
					minute -= 1;
				} else {
					minute = 59;
					if (!state.cycleSegmentsValue) {
						if (state.hour > 0) {
							state.hour--;
						} else {
							state.hour = 23;
							state.RetreatDay();
						}
					}
				}
				isModified = true;
				Commit(true);
			}

			/// <summary>
			/// A second digit is combined only while the result stays below 60; otherwise the digit
			/// starts a new minute.
			/// </summary>
			internal override DateTimeEditEngine.KeyResult HandleKey(KeyPressEventArgs e) {
				if (e.KeyChar >= '0' && e.KeyChar <= '9') {
					int digit = e.KeyChar - '0';
					int combined = minute * 10 + digit;
					bool complete = isAwaitingDigit;
					if (isModified && combined < 60) {
						minute = combined;
					} else {
						minute = digit;
						if (digit == 0) {
							complete = false;
							isAwaitingDigit = true;
						}
					}
					isModified = true;
					if (complete || minute > 5) {
						isAwaitingDigit = false;
						return DateTimeEditEngine.KeyResult.Completed;
					}
				} else if (e.KeyChar == 8 && isModified) {
					isAwaitingDigit = false;
					if (minute > 10) {
						minute /= 10;
					} else {
						isModified = false;
						minute = state.minute;
					}
				} else {
					return DateTimeEditEngine.KeyResult.Rejected;
				}
				return DateTimeEditEngine.KeyResult.Accepted;
			}

			#endregion // methods
		}

		#endregion // MinuteSegment class

		#region class SecondSegment

		/// <summary>
		/// Second field with the same typing and stepping rules as MinuteSegment, carrying one
		/// level further.
		/// </summary>
		private class SecondSegment : DateTimeEditEngine.Segment
		{
			#region variables

			private bool padded;

			private int second;

			#endregion // variables

			#region initializer

			internal SecondSegment(bool padded) {
				this.padded = padded;
				isEditable = true;
			}

			#endregion // initializer

			#region methods internal

			internal override void AppendTo(StringBuilder builder) {
				start = builder.Length;
				if (!isSelected) {
					second = state.second;
				}
				if (!isModified && padded && second < 10) {
					builder.Append('0');
				}
				builder.Append(second);
				length = builder.Length - start;
			}

			internal override void BeginEdit() {
				base.BeginEdit();
				second = state.second;
			}

			internal override void Commit(bool finish) {
				if (isModified) {
					state.second = second;
					base.Commit(finish);
					second = state.second;
				}
			}

			/// <summary>
			/// Without cycling, 59 becomes 0 and carries into the minute, then the hour, then the
			/// next day, e.g. 23:59:59 plus one second becomes 00:00:00 of the next day.
			/// </summary>
			internal override void Increment() {
				if (second < 59) {
					second += 1;
				} else {
					second = 0;
					if (!state.cycleSegmentsValue) {
						if (state.minute < 59) {
							state.minute++;
						} else {
							state.minute = 0;
							if (state.hour < 23) {
								state.hour++;
							} else {
								state.hour = 0;
								state.AdvanceDay();
							}
						}
					}
				}
				isModified = true;
				Commit(true);
			}

			/// <summary>
			/// Mirror of Increment: without cycling, 0 becomes 59 and borrows through minute and
			/// hour from the previous day.
			/// </summary>
			internal override void Decrement() {
				if (second > 0) {
					second -= 1;
				} else {
					second = 59;
					if (!state.cycleSegmentsValue) {
						if (state.minute > 0) {
							state.minute--;
						} else {
							state.minute = 59;
							if (state.hour > 0) {
								state.hour--;
							} else {
								state.hour = 23;
								state.RetreatDay();
							}
						}
					}
				}
				isModified = true;
				Commit(true);
			}

			/// <summary>
			/// Digits combine while below 60, and a first digit above 5 completes at once.
			/// </summary>
			internal override DateTimeEditEngine.KeyResult HandleKey(KeyPressEventArgs e) {
				if (e.KeyChar >= '0' && e.KeyChar <= '9') {
					int digit = e.KeyChar - '0';
					int combined = second * 10 + digit;
					bool complete = isAwaitingDigit;
					if (isModified && combined < 60) {
						second = combined;
					} else {
						second = digit;
						if (digit == 0) {
							complete = false;
							isAwaitingDigit = true;
						}
					}
					isModified = true;
					if (complete || second > 5) {
						isAwaitingDigit = false;
						return DateTimeEditEngine.KeyResult.Completed;
					}
				} else if (e.KeyChar == 8 && isModified) {
					isAwaitingDigit = false;
					if (second > 10) {
						second /= 10;
					} else {
						isModified = false;
						second = state.second;
					}
				} else {
					return DateTimeEditEngine.KeyResult.Rejected;
				}
				return DateTimeEditEngine.KeyResult.Accepted;
			}

			#endregion // methods
		}

		#endregion // SecondSegment class

		#region class FractionSegment

		/// <summary>
		/// Fraction of a second showing digitCount of the seven digits in fractionTicks; step is
		/// the number of ticks in one unit of the last shown digit, so three digits give step 10000
		/// ticks, one millisecond.
		/// </summary>
		private class FractionSegment : DateTimeEditEngine.Segment
		{
			#region variables

			private int digitCount;

			private int step;

			private string text;

			#endregion // variables

			#region initializer

			internal FractionSegment(int digits) {
				digitCount = digits;
				step = 1;
				while (digits < 7) {
					step *= 10;
					digits++;
				}
				base.isEditable = true;
			}

			#endregion // initializer

			#region private methods

			/// <summary>
			/// Formats fractionTicks as seven digits and keeps the leading digitCount, e.g. 1234567
			/// ticks show as 12 for ff.
			/// </summary>
			private void UpdateText() {
				text = state.fractionTicks.ToString("d7", state.culture).Substring(0, digitCount);
			}

			/// <summary>
			/// Pads the typed digits on the right with zeros to seven, so 5 in an fff field becomes
			/// 5000000 ticks, half a second.
			/// </summary>
			private void ApplyText() {
				if (isModified) {
					StringBuilder sb = new StringBuilder(text);
					sb.Append('0', 7 - sb.Length);
					state.fractionTicks = long.Parse(sb.ToString(), state.culture);
				}
			}
			#endregion // private methods

			#region methods internal

			internal override void AppendTo(StringBuilder builder) {
				start = builder.Length;
				if (!isSelected) {
					UpdateText();
				}
				builder.Append(text);
				length = builder.Length - start;
			}

			internal override void BeginEdit() {
				base.BeginEdit();
				UpdateText();
			}

			internal override void Commit(bool finish) {
				if (isModified) {
					ApplyText();
					base.Commit(finish);
					if (finish) {
						UpdateText();
					}
				}
			}

			/// <summary>
			/// Adds step ticks; passing a whole second subtracts one second's ticks and, without
			/// cycling, carries through second, minute and hour into the day.
			/// </summary>
			internal override void Increment() {
				ApplyText();
				state.fractionTicks += step;
				if (state.fractionTicks > 9999999) {
					state.fractionTicks = state.fractionTicks - 10000000;
					if (!state.cycleSegmentsValue) {
						if (state.second < 59) {
							state.second++;
						} else {
							state.second = 0;
							if (state.minute < 59) {
								state.minute++;
							} else {
								state.minute = 0;
								if (state.hour < 23) {
									state.hour++;
								} else {
									state.hour = 0;
									state.AdvanceDay();
								}
							}
						}
					}
				}
				base.Commit(true);
				UpdateText();
			}

			/// <summary>
			/// Subtracts step ticks; going below zero adds one second's ticks back and, without
			/// cycling, borrows through second, minute and hour from the day.
			/// </summary>
			internal override void Decrement() {
				ApplyText();
				state.fractionTicks -= step;
				if (state.fractionTicks < 0) {
					state.fractionTicks += 10000000;
					if (!state.cycleSegmentsValue) {
						if (state.second > 0) {
							state.second--;
						} else {
							state.second = 59;
							if (state.minute > 0) {
								state.minute--;
							} else {
								state.minute = 59;
								if (state.hour > 0) {
									state.hour--;
								} else {
									state.hour = 23;
									state.RetreatDay();
								}
							}
						}
					}
				}
				base.Commit(true);
				UpdateText();
			}

			/// <summary>
			/// Digits collect up to digitCount and complete at that length; backspace drops the
			/// last digit, and on a single digit restores the value from the state.
			/// </summary>
			internal override DateTimeEditEngine.KeyResult HandleKey(KeyPressEventArgs e) {
				if (e.KeyChar >= '0' && e.KeyChar <= '9') {
					if (isModified && text.Length < digitCount) {
						text += e.KeyChar;
					} else {
						text = e.KeyChar.ToString(CultureInfo.InvariantCulture);
					}
					isModified = true;
					if (text.Length == digitCount) {
						return DateTimeEditEngine.KeyResult.Completed;
					}
				} else if (e.KeyChar == 8 && isModified) {
					if (text.Length > 1) {
						text = text.Substring(0, text.Length - 1);
					} else {
						isModified = false;
						UpdateText();
					}
				} else {
					return DateTimeEditEngine.KeyResult.Rejected;
				}
				return DateTimeEditEngine.KeyResult.Accepted;
			}

			#endregion // methods
		}

		#endregion // FractionSegment class

		#region class AmPmSegment

		/// <summary>
		/// Edits the half of the day by moving hour by 12 within the same hour of the clock; a
		/// single t shows only the first character of each designator.
		/// </summary>
		private class AmPmSegment : DateTimeEditEngine.Segment
		{
			#region variables

			private bool shortDesignator;

			private int hour;

			#endregion // variables

			#region initializer

			internal AmPmSegment(bool shortDesignator) {
				this.shortDesignator = shortDesignator;
				isEditable = true;
			}

			#endregion // initializer

			#region methods internal

			internal override void AppendTo(StringBuilder builder) {
				start = builder.Length;
				if (!isSelected) {
					hour = state.hour;
				}
				DateTimeFormatInfo info = state.formatInfo;
				// Nothing is written when the culture has no AM designator, so the segment can
				// have length 0.
				if (info.AMDesignator != null && info.AMDesignator.Length > 0)
					if (hour < 12) {
						builder.Append(shortDesignator ? info.AMDesignator[0].ToString(CultureInfo.InvariantCulture) : info.AMDesignator);
					} else {
						builder.Append(shortDesignator ? info.PMDesignator[0].ToString(CultureInfo.InvariantCulture) : info.PMDesignator);
					}
				length = builder.Length - start;
			}

			internal override void BeginEdit() {
				base.BeginEdit();
				hour = state.hour;
			}

			internal override void Commit(bool finish) {
				if (isModified) {
					state.hour = hour;
					base.Commit(finish);
					hour = state.hour;
				}
			}

			/// <summary>
			/// Up and Down both toggle, e.g. 9 becomes 21 and 21 becomes 9.
			/// </summary>
			internal override void Increment() {
				// Toggles the AM/PM value.
				hour += hour < 12 ? 12 : -12;
				isModified = true;
				Commit(true);
			}

			internal override void Decrement() {
				// Toggles the AM/PM value.
				hour += hour < 12 ? 12 : -12;
				isModified = true;
				Commit(true);
			}

			/// <summary>
			/// Matches the first character of the culture's designators, ignoring case, with A and
			/// P when there is no AM designator; a match always completes, even when the half was
			/// already right.
			/// </summary>
			internal override DateTimeEditEngine.KeyResult HandleKey(KeyPressEventArgs e) {
				TextInfo info = state.textInfo;
				char am = 'A';
				char pm = 'P';
				if (state.formatInfo.AMDesignator != null && state.formatInfo.AMDesignator.Length > 0) {
					am = state.formatInfo.AMDesignator[0];
					pm = state.formatInfo.PMDesignator[0];
				}
				if (e.KeyChar == am || info.ToUpper(e.KeyChar) == info.ToUpper(am)) {
					if (hour >= 12)
						hour -= 12;
				} else if (e.KeyChar == pm || info.ToUpper(e.KeyChar) == info.ToUpper(pm)) {
					if (hour < 12) 
						hour += 12;
				} else if (e.KeyChar == 8 && isModified) {
					isModified = false;
					hour = state.hour;
					return DateTimeEditEngine.KeyResult.Accepted;
				} else {
					return DateTimeEditEngine.KeyResult.Rejected;
				}
				isModified = true;
				return DateTimeEditEngine.KeyResult.Completed;
			}

			#endregion // methods
		}

		#endregion // AmPmSegment class

		#region class SignSegment

		/// <summary>
		/// Sign of the UTC offset, written to state.isNegative on Commit; Up, Down or typing the
		/// opposite sign toggles it.
		/// </summary>
		private class SignSegment : DateTimeEditEngine.SpanSegment
		{
			#region variables
			private bool negative;
			#endregion // variables

			#region initializer

			internal SignSegment() {
				isEditable = true;
			}

			#endregion // initializer

			#region methods internal

			internal override void AppendTo(StringBuilder builder) {
				start = builder.Length;
				if (!isSelected) {
					negative = state.isNegative;
				}
				builder.Append(negative ? '-' : '+');
				length = builder.Length - start;
			}

			internal override void BeginEdit() {
				base.BeginEdit();
				negative = state.isNegative;
			}

			internal override void Commit(bool finish) {
				if (isModified) {
					state.isNegative = negative;
					base.Commit(finish);
					negative = state.isNegative;
				}
			}

			internal override void Increment() {
				// Toggles the +/- value.
				negative = !negative;
				isModified = true;
				Commit(true);
			}

			internal override void Decrement() {
				// Toggles the +/- value.
				negative = !negative;
				isModified = true;
				Commit(true);
			}

			/// <summary>
			/// Typing the sign already shown completes without a change; backspace restores the
			/// state's sign, and any other character is rejected.
			/// </summary>
			internal override DateTimeEditEngine.KeyResult HandleKey(KeyPressEventArgs e) {
				if ((e.KeyChar == '+' && negative) || (e.KeyChar == '-' && !negative)) {
					negative = !negative;
					isModified = true;
				} else if (e.KeyChar == 8 && isModified) {
					isModified = false;
					negative = state.isNegative;
					return DateTimeEditEngine.KeyResult.Accepted;
				} else if (e.KeyChar != '+' && e.KeyChar != '-') {
					return DateTimeEditEngine.KeyResult.Rejected;
				}
				return DateTimeEditEngine.KeyResult.Completed;
			}

			#endregion // methods
		}

		#endregion // SignSegment class

		#region class OffsetHoursSegment

		/// <summary>
		/// Hours part of the UTC offset, from 0 to 23, kept as an absolute value with the sign in
		/// state.isNegative.
		/// </summary>
		private class OffsetHoursSegment : DateTimeEditEngine.SpanSegment
		{
			#region variables

			private int hours;

			private bool padded;

			#endregion // variables

			#region initializer

			internal OffsetHoursSegment(bool padded) {
				this.padded = padded;
				isEditable = true;
			}

			#endregion // initializer

			#region methods internal

			internal override void AppendTo(StringBuilder builder) {
				start = builder.Length;
				if (!isSelected) {
					hours = state.offsetHours;
				}
				if (!isModified && padded && hours < 10) {
					builder.Append('0');
				}
				builder.Append(hours);
				length = builder.Length - start;
			}

			internal override void BeginEdit() {
				base.BeginEdit();
				hours = state.offsetHours;
			}

			internal override void Commit(bool finish) {
				if (isModified) {
					state.offsetHours = hours;
					base.Commit(finish);
					hours = state.offsetHours;
				}
			}

			/// <summary>
			/// Without cycling, -01:00 steps up to +00:00, clearing the sign when minutes are also
			/// zero.
			/// </summary>
			internal override void Increment() {
				// The branches here match Decrement and OffsetMinutesSegment. When
				// cycling is on, the hours simply wrap from 23 to 0. When cycling is off, the
				// value steps toward positive and crosses zero by flipping the sign.
				if (state.cycleSegmentsValue) {
					if (hours < 23) {
						hours++;
					} else {
						hours = 0;
					}
				} else if (state.isNegative) {
					if (hours > 0) {
						hours--;
						if (hours == 0 && state.offsetMinutes == 0) {
							state.isNegative = false;
						}
					} else {
						state.isNegative = false;
					}
				} else if (hours < 23) {
					hours++;
				} else {
					state.isNegative = true;
				}
				isModified = true;
				Commit(true);
			}

			/// <summary>
			/// Without cycling, +00:00 steps down to -01:00, and a negative offset grows up to 23
			/// hours before the sign is cleared.
			/// </summary>
			internal override void Decrement() {
				if (state.cycleSegmentsValue) {
					if (hours > 0) {
						hours--;
					} else {
						hours = 23;
					}
				} else if (state.isNegative) {
					if (hours < 23) {
						hours++;
					} else {
						state.isNegative = false;
					}
				} else if (hours > 0) {
					hours--;
				} else {
					if (state.offsetMinutes == 0)
						hours = 1;
					state.isNegative = true;
				}
				isModified = true;
				Commit(true);
			}

			/// <summary>
			/// Digits combine while the result is at most 23, and a first digit above 2 completes
			/// at once.
			/// </summary>
			internal override DateTimeEditEngine.KeyResult HandleKey(KeyPressEventArgs e) {
				if (e.KeyChar >= '0' && e.KeyChar <= '9') {
					int digit = e.KeyChar - '0';
					int combined = hours * 10 + digit;
					bool complete = isAwaitingDigit;
					if (isModified && combined <= 23) {
						hours = combined;
					} else {
						hours = digit;
						if (digit == 0) {
							complete = false;
							isAwaitingDigit = true;
						}
					}
					isModified = true;
					if (complete || hours > 2) {
						isAwaitingDigit = false;
						return DateTimeEditEngine.KeyResult.Completed;
					}
				} else if (e.KeyChar == 8 && isModified) {
					isAwaitingDigit = false;
					if (hours > 10) {
						hours /= 10;
					} else {
						isModified = false;
						hours = state.offsetHours;
					}
				} else {
					return DateTimeEditEngine.KeyResult.Rejected;
				}
				return DateTimeEditEngine.KeyResult.Accepted;
			}

			#endregion // methods
		}

		#endregion // OffsetHoursSegment class

		#region class OffsetMinutesSegment

		/// <summary>
		/// Minutes part of the offset; without cycling, stepping carries into state.offsetHours and
		/// crosses zero by flipping the sign, so +00:00 steps down to -00:01 and back up to +00:00.
		/// </summary>
		private class OffsetMinutesSegment: DateTimeEditEngine.SpanSegment
		{
			#region variables

			private int minutes;

			#endregion // variables

			#region initializer

			internal OffsetMinutesSegment() {
				isEditable = true;
			}

			#endregion // initializer

			#region methods internal

			internal override void AppendTo(StringBuilder builder) {
				start = builder.Length;
				if (!isSelected) {
					minutes = state.offsetMinutes;
				}
				// Unlike the other numeric fields, padding here does not depend on the pattern.
				if (!isModified && minutes < 10) {
					builder.Append('0');
				}
				builder.Append(minutes);
				length = builder.Length - start;
			}

			internal override void BeginEdit() {
				base.BeginEdit();
				minutes = state.offsetMinutes;
			}

			internal override void Commit(bool finish) {
				if (isModified) {
					state.offsetMinutes = minutes;
					base.Commit(finish);
					minutes = state.offsetMinutes;
				}
			}

			/// <summary>
			/// Without cycling on a negative offset, stepping up shrinks the magnitude, borrowing
			/// an hour at 0 minutes and clearing the sign at zero; on a positive offset it grows,
			/// carrying into the hours at 59.
			/// </summary>
			internal override void Increment() {
				if (state.cycleSegmentsValue) {
					if (minutes < 59) {
						minutes++;
					} else {
						minutes = 0;
					}
				} else if (state.isNegative) {
					if (minutes > 0) {
						minutes--;
						if (minutes == 0 && state.offsetHours == 0) {
							state.isNegative = false;
						}
					} else if (state.offsetHours > 0) {
						minutes = 59;
						state.offsetHours--;
					} else {
						state.isNegative = false;
					}
				} else if (minutes < 59) {
					minutes++;
				} else if (state.offsetHours < 23) {
					minutes = 0;
					state.offsetHours++;
				} else {
					state.isNegative = true;
				}
				isModified = true;
				Commit(true);
			}

			/// <summary>
			/// Without cycling on a positive offset, stepping down shrinks the magnitude and, at
			/// +00:00, becomes -00:01; on a negative offset it grows, carrying into the hours at
			/// 59.
			/// </summary>
			internal override void Decrement() {
				if (state.cycleSegmentsValue) {
					if (minutes > 0) {
						minutes--;
					} else {
						minutes = 59;
					}
				} else if (state.isNegative) {
					if (minutes < 59) {
						minutes++;
					} else if (state.offsetHours < 23) {
						minutes = 0;
						state.offsetHours++;
					} else {
						state.isNegative = false;
					}
				} else if (minutes > 0) {
					minutes--;
				} else if (state.offsetHours > 0) {
					minutes = 59;
					state.offsetHours--;
				} else {
					minutes = 1;
					state.isNegative = true;
				}
				isModified = true;
				Commit(true);
			}

			internal override DateTimeEditEngine.KeyResult HandleKey(KeyPressEventArgs e) {
				if (e.KeyChar >= '0' && e.KeyChar <= '9') {
					int digit = e.KeyChar - '0';
					int combined = minutes * 10 + digit;
					bool complete = isAwaitingDigit;
					if (isModified && combined < 60) {
						minutes = combined;
					} else {
						minutes = digit;
						if (digit == 0) {
							complete = false;
							isAwaitingDigit = true;
						}
					}
					isModified = true;
					if (complete || minutes > 5) {
						isAwaitingDigit = false;
						return DateTimeEditEngine.KeyResult.Completed;
					}
				} else if (e.KeyChar == 8 && isModified) {
					isAwaitingDigit = false;
					if (minutes > 10) {
						minutes /= 10;
					} else {
						isModified = false;
						minutes = state.offsetMinutes;
					}
				} else {
					return DateTimeEditEngine.KeyResult.Rejected;
				}
				return DateTimeEditEngine.KeyResult.Accepted;
			}

			#endregion // methods
		}

		#endregion // OffsetMinutesSegment class

		#region global type definition
		/// <summary>
		/// Outcome of Segment.HandleKey: Accepted keeps focus, Rejected lets HandleKeyPress check
		/// the next segment, and Completed lets it auto-advance.
		/// </summary>
		internal enum KeyResult:int
		{
			Accepted = 0,
			Rejected = 1,
			Completed = 2
		}

		/// <summary>
		/// ParseFormat sets only DayRollover, MonthRollover and YearRollover, and AdvanceDay and
		/// RetreatDay test only those three.
		/// </summary>
		internal enum SegmentFlags:int
		{
			None = 0,
			Flag1 = 1,
			Flag2 = 2,
			Flag4 = 4,
			Flag8 = 8,
			DayRollover = 16,
			MonthRollover = 32,
			YearRollover = 64,
			Flag128 = 128
		}

		#endregion


	}
	#endregion // class DateTimeEditEngine
}
