/*
 * Implements keyboard editing of a date/time value inside a host text control, one format field at
 * a time. ApplyFormat turns a format mode or pattern into an ordered list of Part segments that
 * all share one DateState. SetValue then loads a value, which gives that state its culture and
 * calendar and activates the editor. UpdateDisplay joins the text of every part, writes it to the
 * host and selects the current part. ProcessKeyDown and ProcessKeyPress move between editable
 * parts, spin them and feed typed characters to the current part. Each part edits a working value
 * and commits it into the shared state, which rebuilds a DateTime through the calendar and
 * re-derives every field, so an invalid combination falls back to the previous value.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Resources;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel.Design;
using C1.Globalization;
using C1.Win.GaldaZo;

/// <summary>
/// This class is responsible for day-time parsing.
/// </summary>
#region ** class DateTimeEditor
internal class DateTimeEditor
{
	#region ** fields

	/// <summary>
	/// Upper limit for the year-carrying paths: DayPart, MonthPart, YearPart and
	/// DateState.IncrementDay all stop incrementing the year once it reaches this value, read
	/// through GetMaxYear.
	/// </summary>
	private const int _MaxYear = 9998;

	/// <summary>
	/// Host control, checked in the constructor to implement IInputBehavior; it supplies culture,
	/// calendar, prompt text and selection, and receives every rendered string through Write.
	/// </summary>
	private IInputBehavior _owner;

	/// <summary>
	/// Gates ProcessKeyDown, ProcessKeyPress and CanLeave; ApplyFormat clears it, SetValue sets it,
	/// and the Active setter can clear it while dropping the current field.
	/// </summary>
	private bool _isActive;
	/// <summary>
	/// Parts in display order, rebuilt by ApplyFormat; curField indexes into this list, and
	/// navigation skips entries whose isEditable is false.
	/// </summary>
	private ArrayList _parts;

	internal static int GetMaxYear()
	{
		return _MaxYear;
	}

	/// <summary>
	/// Result of a key given to a part: Edited keeps the caret in the field, Rejected lets
	/// ProcessKeyPress test whether the next part accepts the character, and Complete lets it
	/// auto-advance.
	/// </summary>
	internal enum KeyResult
	{
		Edited = 0,
		Rejected = 1,
		Complete = 2,
	}

	/// <summary>
	/// Of these flags, ApplyFormat sets only DayRollover, MonthRollover and YearRollover, according
	/// to which numeric day, month and year parts the format contains; DateState uses them to
	/// decide how far a time carry may reach.
	/// </summary>
	[Flags]
	internal enum PartFlags
	{
		None = 0,
		Time = 1,
		Date = 2,
		Clock = 4,
		Zone = 8,
		DayRollover = 16,
		MonthRollover = 32,
		YearRollover = 64,
		EraRollover = 128,
	}

	/// <summary>
	/// Shared model for all parts of one format. Parts write their working values into the split
	/// fields; Part.Commit then calls BuildDateTime and SetDate, so currentTime and every split
	/// field stay consistent after each commit.
	/// </summary>
	internal class DateState
	{
		internal DateTime currentTime;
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
		internal long fraction;
		internal int era;
		internal int offsetHours;
		internal int offsetMinutes;
		/// <summary>
		/// Filled from the editor's YearWindow; YearPart.ApplyTypedYear treats a typed value below
		/// it as a two-digit year even in four-digit mode.
		/// </summary>
		internal int twoDigitYearMax;
		/// <summary>
		/// Filled from AllowRollover. When true, a part that runs past its range wraps within
		/// itself; when false, the overflow is carried into the next larger unit.
		/// </summary>
		internal bool noCascade;
		internal bool hasOffset;
		internal PartFlags rollFlags;
		/// <summary>
		/// Set from AcceptsPartialInput; when true, EraPart and YearPart wrap from one end of their
		/// range to the other instead of stopping.
		/// </summary>
		internal bool allowEmpty;
		internal bool offsetNegative;
		/// <summary>
		/// Set by ApplyFormat when a month part follows a day part; DayPart then allows the longest
		/// month of the year and may switch the month to fit a typed day.
		/// </summary>
		internal bool clampDays;

		internal DateState(int twoDigitYearMax, bool noCascade)
		{
			this.twoDigitYearMax = twoDigitYearMax;
			this.noCascade = noCascade;
		}

		/// <summary>
		/// The calendar must be assigned before SetDate, because SetDate clamps against that
		/// calendar's supported range and splits the value with it; this variant takes the
		/// culture's own calendar.
		/// </summary>
		internal void InitializeWithCulture(DateTime now, CultureInfo culture)
		{
			this.culture = culture;
			this.textInfo = culture.TextInfo;
			this.formatInfo = culture.DateTimeFormat;
			this.calendar = this.formatInfo.Calendar;
			SetDate(now);
			// hasOffset is set by ApplyFormat only for formats with a 'z' field; the starting
			// offset comes from the local time zone at the given instant.
			if (this.hasOffset)
				SetOffset(TimeZone.CurrentTimeZone.GetUtcOffset(now));
		}

		/// <summary>
		/// Same as InitializeWithCulture but with a calendar supplied by the caller; SetValue uses
		/// this one with the host's calendar.
		/// </summary>
		internal void InitializeWithCalendar(DateTime now, CultureInfo culture, Calendar curCalendar)
		{
			this.culture = culture;
			this.textInfo = culture.TextInfo;
			this.formatInfo = culture.DateTimeFormat;
			this.calendar = curCalendar;
			SetDate(now);
			if (this.hasOffset)
				SetOffset(TimeZone.CurrentTimeZone.GetUtcOffset(now));
		}

		/// <summary>
		/// With an offset field and a value at or above the fixed tick threshold, currentTime is
		/// read as wall time at the edited offset: subtracting the offset gives UTC, and
		/// ToLocalTime converts that to local time (for a value whose kind is not Local). Example:
		/// 10:00 at +02:00 becomes 08:00 UTC, then local time. Otherwise the value is returned
		/// unchanged.
		/// </summary>
		internal DateTime ToDateTime()
		{
			if (this.hasOffset && this.currentTime.Ticks >= 1728000000000L)
				return this.currentTime.Subtract(this.utcOffset).ToLocalTime();
			return this.currentTime;
		}

		/// <summary>
		/// Out-of-range input is replaced by the current value when that lies strictly inside the
		/// calendar's range, otherwise by the nearer range limit. The accepted value is then split
		/// into the calendar's year, month, day, time and era.
		/// </summary>
		internal void SetDate(DateTime value)
		{
			if (value < calendar.MinSupportedDateTime)
			{
				if (this.currentTime > calendar.MinSupportedDateTime && this.currentTime < calendar.MaxSupportedDateTime)
					value = this.currentTime;
				else
					value = calendar.MinSupportedDateTime;
			}
			else if (value > calendar.MaxSupportedDateTime)
			{
				if (this.currentTime > calendar.MinSupportedDateTime && this.currentTime < calendar.MaxSupportedDateTime)
					value = this.currentTime;
				else
					value = calendar.MaxSupportedDateTime;
			}
			this.currentTime = value;
			try
			{
				this.year = this.calendar.GetYear(value);
				this.month = this.calendar.GetMonth(value);
				this.day = this.calendar.GetDayOfMonth(value);
				this.dayOfWeek = this.calendar.GetDayOfWeek(value);
				this.hour = this.calendar.GetHour(value);
				this.minute = this.calendar.GetMinute(value);
				this.second = this.calendar.GetSecond(value);
				// Fraction holds the sub-second ticks, 0 to 9999999, which BuildDateTime adds back
				// because Calendar.ToDateTime gets zero milliseconds.
				this.fraction = value.Ticks % TimeSpan.TicksPerSecond;
				this.era = this.calendar.GetEra(value);
			}
			catch
			{
				// If the calendar cannot split the value, the state falls back to year 1, month 1,
				// day 1 of that calendar and is split again.
				this.currentTime = new DateTime(1, 1, 1, calendar);
				this.year = calendar.GetYear(this.currentTime);
				this.month = calendar.GetMonth(this.currentTime);
				this.day = calendar.GetDayOfMonth(this.currentTime);
				this.dayOfWeek = calendar.GetDayOfWeek(this.currentTime);
				this.hour = calendar.GetHour(this.currentTime);
				this.minute = calendar.GetMinute(this.currentTime);
				this.second = calendar.GetSecond(this.currentTime);
				this.fraction = this.currentTime.Ticks % TimeSpan.TicksPerSecond;
				this.era = calendar.GetEra(this.currentTime);
			}
		}

		/// <summary>
		/// Stores the magnitude and the sign separately, as the offset parts edit them. Example:
		/// -05:30 gives Hours -5 and Minutes -30, so offsetNegative is true, offsetHours 5,
		/// offsetMinutes 30.
		/// </summary>
		internal void SetOffset(TimeSpan value)
		{
			this.utcOffset = value;

			if (value.Ticks < 0)
			{
				this.offsetNegative = true;
				this.offsetHours = -value.Hours;
				this.offsetMinutes = -value.Minutes;
			}
			else
			{
				this.offsetNegative = false;
				this.offsetHours = value.Hours;
				this.offsetMinutes = value.Minutes;
			}
		}

		/// <summary>
		/// Calendar.ToDateTime throws for invalid combinations such as day 31 in a 30-day month;
		/// Part.Commit catches that and keeps the previous currentTime.
		/// </summary>
		internal DateTime BuildDateTime()
		{
			return new DateTime(calendar.ToDateTime(year, month, day, hour, minute, second, 0, era).Ticks + this.fraction);
		}

		/// <summary>
		/// Reassembles the signed offset; with offsetNegative, 5 and 30 yield TimeSpan(-5, -30, 0),
		/// which is -05:30.
		/// </summary>
		internal TimeSpan GetOffset()
		{
			if (this.offsetNegative)
				return new TimeSpan(-this.offsetHours, -this.offsetMinutes, 0);
			return new TimeSpan(this.offsetHours, this.offsetMinutes, 0);
		}

		/// <summary>
		/// Carry from a time part past 23:59 into the date. It only runs when the format has a
		/// numeric day, and never at the calendar's last date. The carry goes into the month only
		/// with MonthRollover, and into the year only with YearRollover and below the max year.
		/// Example: Jan 31 with day and month flags becomes Feb 1; without the month flag the day
		/// stays 31.
		/// </summary>
		internal void IncrementDay()
		{
			if ((this.rollFlags & PartFlags.DayRollover) == PartFlags.DayRollover)
				if (this.currentTime.Date != calendar.MaxSupportedDateTime.Date)
					if (this.day < calendar.GetDaysInMonth(this.year, this.month, this.era))
						this.day++;
					else if ((this.rollFlags & PartFlags.MonthRollover) == PartFlags.MonthRollover)
						if (this.month < calendar.GetMonthsInYear(this.year, this.era))
						{
							this.day = 1;
							this.month++;
						}
						else if ((this.rollFlags & PartFlags.YearRollover) == PartFlags.YearRollover && this.year < DateTimeEditor.GetMaxYear())
						{
							this.day = 1;
							this.month = 1;
							this.year++;
						}
		}

		/// <summary>
		/// Mirror of IncrementDay. On day 1 of month 1, with the year flag and a year above 1, the
		/// state moves to the last day of the previous year's last month. The month count is read
		/// after the year changes, since it can differ per year.
		/// </summary>
		internal void DecrementDay()
		{
			if ((this.rollFlags & PartFlags.DayRollover) == PartFlags.DayRollover)
				if (this.currentTime.Date != calendar.MinSupportedDateTime.Date)
					if (this.day > 1)
						this.day--;
					else if ((this.rollFlags & PartFlags.MonthRollover) == PartFlags.MonthRollover)
						if (this.month > 1)
						{
							this.month--;
							this.day = calendar.GetDaysInMonth(this.year, this.month, this.era);
						}
						else if ((this.rollFlags & PartFlags.YearRollover) == PartFlags.YearRollover && this.year > 1)
						{
							this.year--;
							this.month = calendar.GetMonthsInYear(this.year, this.era);
							this.day = calendar.GetDaysInMonth(this.year, this.month, this.era);
						}
		}
	}

	/// <summary>
	/// Base of every display segment. AppendTo records position and length for selection. isEditing
	/// spans Enter to Leave, isModified marks typed or spun input not yet committed, and isPending
	/// marks a leading zero awaiting its second digit. Most subclasses keep a working value that
	/// they reload from state while not editing.
	/// </summary>
	internal abstract class Part
	{
		internal DateState state;

		/// <summary>
		/// Left false for literals, separators and day-of-week, so MoveNext, MovePrev,
		/// SelectFirstPart and SelectPartAtPosition pass over them.
		/// </summary>
		internal bool isEditable;

		internal int position;
		internal int length;

		protected internal bool isEditing;
		protected internal bool isModified;
		protected internal bool isPending;

		/// <summary>
		/// Each override sets position to the builder length before appending and length
		/// afterwards; UpdateDisplay and SelectPartAtPosition rely on these values.
		/// </summary>
		internal abstract void AppendTo(StringBuilder sb);

		internal virtual void Enter()
		{
			isEditing = true;
			isModified = false;
			isPending = false;
		}

		/// <summary>
		/// Leaving a field commits it fully first, so moving between fields is what writes typed
		/// digits into the shared state.
		/// </summary>
		internal virtual void Leave()
		{
			Commit(true);
			isEditing = false;
			isModified = false;
			isPending = false;
		}

		/// <summary>
		/// Drops the edit flags without committing; because isEditing becomes false, the next
		/// AppendTo reloads the working value from state, discarding the typed input.
		/// </summary>
		internal void ResetEdit()
		{
			isEditing = false;
			isModified = false;
			isPending = false;
		}

		/// <summary>
		/// Subclasses copy their working value into state and then call this. If the rebuilt date
		/// is invalid, the previous currentTime is kept, and SetDate re-derives all fields, which
		/// reverts the edit. With complete false, as GetValue passes, isModified and isPending stay
		/// set so typing can continue.
		/// </summary>
		internal virtual void Commit(bool complete)
		{
			if (complete)
				isModified = false;

			DateTime DateTimeResult;

			try
			{
				DateTimeResult = state.BuildDateTime();
			}
			catch (Exception)
			{
				DateTimeResult = state.currentTime;
			}

			state.SetDate(DateTimeResult);

			if (complete)
				isPending = false;
		}

		internal virtual void Increment()
		{
		}

		internal virtual void Decrement()
		{
		}

		internal virtual KeyResult HandleKey(KeyPressEventArgs e)
		{
			return KeyResult.Rejected;
		}

		internal virtual bool Accepts(char sepKeyChar)
		{
			return false;
		}
	}

	/// <summary>
	/// Offset counterpart of Commit: GetOffset and SetOffset normalise the sign, so a negative flag
	/// with zero hours and zero minutes becomes positive, because a zero TimeSpan has no negative
	/// ticks. isPending is cleared whether or not complete is set.
	/// </summary>
	private abstract class OffsetPart : Part
	{
		internal override void Commit(bool complete)
		{
			if (complete)
				isModified = false;

			TimeSpan TimeSpanResult;

			try
			{
				TimeSpanResult = state.GetOffset();
			}
			catch (Exception)
			{
				TimeSpanResult = state.utcOffset;
			}

			state.SetOffset(TimeSpanResult);

			isPending = false;
		}
	}

	private class LiteralPart : Part
	{
		/// <summary>
		/// Fixed text taken from the format pattern, including text that was quoted or escaped.
		/// </summary>
		string Text;

		internal LiteralPart(string text)
		{
			this.Text = text;
		}

		internal override void AppendTo(StringBuilder sb)
		{
			position = sb.Length;
			sb.Append(Text);
			length = sb.Length - position;
		}

		/// <summary>
		/// Lets a typed character skip ahead when it matches the literal's first character,
		/// compared also in upper case by the culture. If the literal begins with white space, the
		/// first non-space character also matches. Example: " - " accepts both ' ' and '-'.
		/// </summary>
		internal override bool Accepts(char sepKeyChar)
		{
			if (TextHelper.IsNullOrEmptyString(this.Text))
				return false;

			if (sepKeyChar == Text[0] ||
				this.state.textInfo.ToUpper(sepKeyChar) == this.state.textInfo.ToUpper(Text[0]))
				return true;

			if (char.IsWhiteSpace(Text, 0))
			{
				int i = 1;
				int len = Text.Length;
				for (; i < len; ++i)
				{
					if (!char.IsWhiteSpace(Text, i))
						break;
				}

				if (i < len)
				{
					if (sepKeyChar == Text[i] ||
						this.state.textInfo.ToUpper(sepKeyChar) == this.state.textInfo.ToUpper(Text[i]))
						return true;
				}
			}

			return false;
		}
	}

	private class TimeSeparatorPart : Part
	{
		/// <summary>
		/// The separator is read from the culture at every render, so it follows the culture loaded
		/// by SetValue rather than the pattern text.
		/// </summary>
		internal override void AppendTo(StringBuilder sb)
		{
			position = sb.Length;
			sb.Append(this.state.formatInfo.TimeSeparator);
			length = sb.Length - position;
		}

		internal override bool Accepts(char sepKeyChar)
		{
			string sep = this.state.formatInfo.TimeSeparator;
			if (TextHelper.IsNullOrEmptyString(sep))
				return false;

			return
				sepKeyChar == sep[0] || 
				this.state.textInfo.ToUpper(sepKeyChar) == this.state.textInfo.ToUpper(sep[0]);
		}
	}

	private class DateSeparatorPart : Part
	{
		internal override void AppendTo(StringBuilder sb)
		{
			position = sb.Length;
			sb.Append(this.state.formatInfo.DateSeparator);
			length = sb.Length - position;
		}

		internal override bool Accepts(char sepKeyChar)
		{
			string sep = this.state.formatInfo.DateSeparator;
			if (TextHelper.IsNullOrEmptyString(sep))
				return false;

			return
				sepKeyChar == sep[0] || 
				this.state.textInfo.ToUpper(sepKeyChar) == this.state.textInfo.ToUpper(sep[0]);
		}
	}

	/// <summary>
	/// EraVal is the working era; longName comes from "gg", symbol from a '.' after the g's, and
	/// szEraName holds typed letters while an era name is being matched. ApplyFormat makes this
	/// part editable only when the host calendar is a JapaneseCalendarEx.
	/// </summary>
	private class EraPart : Part
	{
		private int EraVal;
		private bool longName;
		private bool symbol;
		private string szEraName;

		internal EraPart(bool isEditable, bool longName, bool symbol)
		{
			this.longName = longName;
			this.symbol = symbol;
			this.isEditable = isEditable;
		}

		/// <summary>
		/// Picks the smallest era number above the current one; int.MaxValue marks "none found".
		/// With allowEmpty it wraps to the smallest era. Example: eras 1 to 5 and current 5 wrap to
		/// 1. The new era is clamped and committed at once.
		/// </summary>
		internal override void Increment()
		{
			this.szEraName = "";
			int[] eras = this.state.calendar.Eras;
			int NextValue = int.MaxValue;

			foreach (int era in eras)
			{
				if (era > EraVal && era < NextValue)
					NextValue = era;
			}

			if (NextValue == int.MaxValue && this.state.allowEmpty)
			{
				foreach (int era in eras)
				{
					if (era < NextValue)
						NextValue = era;
				}
			}

			if (NextValue != int.MaxValue)
			{
				base.Increment();

				EraVal = NextValue;
				CheckDayMonth();
				isModified = true;
				Commit(true);
			}
		}

		/// <summary>
		/// For JapaneseCalendarEx only: if the state date lies after the chosen era's end or before
		/// its start, the date is moved to that boundary and the time reset to 00:00:00. Boundaries
		/// come from the calendar's GetYear, GetMonth and GetDayOfMonth on the era's start and end
		/// times.
		/// </summary>
		private void CheckDayMonth()
		{
			if (this.state.calendar is JapaneseCalendarEx)
			{
				JapaneseCalendarEx calendar = this.state.calendar as JapaneseCalendarEx;
				EraInfo newEraInfo = calendar.GetEraInfo(EraVal);
				int startYear = calendar.GetYear(newEraInfo.StartTime);
				int endYear = calendar.GetYear(newEraInfo.EndTime);
				int startMonth = calendar.GetMonth(newEraInfo.StartTime);
				int endMonth = calendar.GetMonth(newEraInfo.EndTime);
				int startDayOfMonth = calendar.GetDayOfMonth(newEraInfo.StartTime);
				int endDayOfMonth = calendar.GetDayOfMonth(newEraInfo.EndTime);
				if (state.year > endYear ||
					(state.year == endYear && state.month > endMonth) ||
					(state.year == endYear && state.month == endMonth && state.day > endDayOfMonth))
				{
					state.year = endYear;
					state.month = endMonth;
					state.day = endDayOfMonth;
					state.hour = 0;
					state.minute = 0;
					state.second = 0;
				}
				else if (state.year < startYear ||
					(state.year == startYear && state.month < startMonth) ||
					(state.year == startYear && state.month == startMonth && state.day < startDayOfMonth))
				{
					state.year = startYear;
					state.month = startMonth;
					state.day = startDayOfMonth;
					state.hour = 0;
					state.minute = 0;
					state.second = 0;
				}
			}
		}

		/// <summary>
		/// Mirror of Increment: the largest era below the current one, with int.MinValue as the
		/// "none found" marker, wrapping to the largest era under allowEmpty.
		/// </summary>
		internal override void Decrement()
		{
			this.szEraName = "";

			int[] eras = this.state.calendar.Eras;
			int NextValue = int.MinValue;

			foreach (int era in eras)
			{
				if (era < EraVal && era > NextValue)
					NextValue = era;
			}

			if (NextValue == int.MinValue && this.state.allowEmpty)
			{
				foreach (int era in eras)
				{
					if (era > NextValue)
						NextValue = era;
				}
			}

			if (NextValue != int.MinValue)
			{
				base.Decrement();

				EraVal = NextValue;
				CheckDayMonth();
				isModified = true;
				Commit(true);
			}
		}

		/// <summary>
		/// Starts from the state's era and clears any half-typed era name.
		/// </summary>
		internal override void Enter()
		{
			base.Enter();
			EraVal = this.state.era;
			this.szEraName = "";
		}

		/// <summary>
		/// Does nothing unless modified. When the era changes under JapaneseCalendarEx, a date on
		/// or after the new era's end is set to the end date at midnight before rebuilding; after
		/// the base rebuild EraVal is re-read, so it matches the era the calendar derived.
		/// </summary>
		internal override void Commit(bool complete)
		{
			if (!isModified)
				return;

			if (this.state.era != EraVal)
			{
				this.state.era = EraVal;
				if (this.state.calendar is JapaneseCalendarEx)
				{
					JapaneseCalendarEx jCalendar = this.state.calendar as JapaneseCalendarEx;
					EraInfo newEraInfo = jCalendar.GetEraInfo(EraVal);
					if (state.year > jCalendar.GetYear(newEraInfo.EndTime) ||
						(state.year == jCalendar.GetYear(newEraInfo.EndTime) && this.state.month > jCalendar.GetMonth(newEraInfo.EndTime)) ||
						(state.year == jCalendar.GetYear(newEraInfo.EndTime) && this.state.month == jCalendar.GetMonth(newEraInfo.EndTime) && this.state.day >= jCalendar.GetDayOfMonth(newEraInfo.EndTime)))
					{
						state.year = jCalendar.GetYear(newEraInfo.EndTime);
						state.month = jCalendar.GetMonth(newEraInfo.EndTime);
						state.day = jCalendar.GetDayOfMonth(newEraInfo.EndTime);
						state.hour = 0;
						state.minute = 0;
						state.second = 0;
					}
				}
			}

			base.Commit(complete);
			EraVal = state.era;
		}

		/// <summary>
		/// Era -1 renders empty. For JapaneseCalendarEx the symbol form wins over the short form,
		/// and the full name is used only for a long, non-symbol pattern; other calendars use the
		/// culture's era name.
		/// </summary>
		private string GetEraName(int era)
		{
			if (era == -1)
				return "";

			string result;
			if (this.state.calendar is JapaneseCalendarEx)
			{
				JapaneseCalendarEx jcal = (JapaneseCalendarEx)this.state.calendar;
				result = jcal.GetEraInfo(era).EraName;
				if (symbol)
					result = jcal.GetEraInfo(era).SymbolEraName;
				else if (!longName)
					result = jcal.GetEraInfo(era).AbbreviatedEraName;
			}
			else
				result = this.state.formatInfo.GetEraName(era);
			return result;
		}

		/// <summary>
		/// While a name is being typed, the matched prefix is shown instead of the current era's
		/// name.
		/// </summary>
		internal override void AppendTo(StringBuilder sb)
		{
			position = sb.Length;

			if (!isEditing)
				EraVal = this.state.era;
			string tmpStr = GetEraName(EraVal);

			if (isModified && szEraName != "")
				tmpStr = szEraName;

			sb.Append(tmpStr);

			length = sb.Length - position;
		}

		internal override bool Accepts(char sepKeyChar)
		{
			string EraName = GetEraName(EraVal);
			if (TextHelper.IsNullOrEmptyString(EraName))
				return false;

			return
				sepKeyChar == EraName[0] ||
				this.state.textInfo.ToUpper(sepKeyChar) == this.state.textInfo.ToUpper(EraName[0]);
		}

		/// <summary>
		/// Digit entry: the number is taken as an era when some EraInfo has it; the part is only
		/// marked modified, and the change is applied at Commit.
		/// </summary>
		internal bool TrySetEra(int num)
		{
			if (this.state.calendar is JapaneseCalendarEx)
			{
				foreach (EraInfo info in ((JapaneseCalendarEx)this.state.calendar).ErasInfo)
				{
					if (info.Era == num)
					{
						EraVal = num;
						isModified = true;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Single-character entry matched case-insensitively against each era's symbol name; as
		/// with TrySetEra, nothing is committed here.
		/// </summary>
		internal bool TrySetEraSymbol(char ch)
		{
			if (this.state.calendar is JapaneseCalendarEx)
			{
				foreach (EraInfo info in ((JapaneseCalendarEx)this.state.calendar).ErasInfo)
				{
					if (string.Compare(info.SymbolEraName, ch.ToString(), true) == 0)
					{
						EraVal = info.Era;
						isModified = true;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Tries a digit as an era number, then the key as an era symbol, then adds it to a name
		/// prefix compared with each era's name in the form the pattern shows. A prefix of some
		/// name returns Edited and keeps the prefix; an exact match selects that era and returns
		/// Complete. Any other key returns Rejected.
		/// </summary>
		internal override KeyResult HandleKey(KeyPressEventArgs e)
		{
			if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
			{
				int num = int.Parse(e.KeyChar.ToString());
				if (TrySetEra(num))
					return KeyResult.Complete;
				else
					return KeyResult.Rejected;
			}
			else if (TrySetEraSymbol(e.KeyChar))
				return KeyResult.Complete;
			else if (this.state.calendar is JapaneseCalendarEx)
			{
				EraInfo[] eras = ((JapaneseCalendarEx)this.state.calendar).ErasInfo;
				string tmp = szEraName + e.KeyChar.ToString();
				foreach (EraInfo era in eras)
				{
					string compString = era.EraName;
					if (!longName)
						compString = era.AbbreviatedEraName;
					else if (symbol)
						compString = era.SymbolEraName;

					if (compString.Substring(0, tmp.Length) == tmp)
					{
						szEraName = tmp;
						if (szEraName == compString)
						{
							EraVal = era.Era;
							szEraName = "";
							isModified = true;
							return KeyResult.Complete;
						}
						isModified = true;
						return KeyResult.Edited;
					}
				}
			}
			return KeyResult.Rejected;
		}
	}

	/// <summary>
	/// Read-only segment derived from state.dayOfWeek; it follows any date change on the next
	/// render, and Accepts lets a key matching its first letter move past it.
	/// </summary>
	private class DayOfWeekPart : Part
	{
		private bool abbreviated;

		internal DayOfWeekPart(bool abbr)
		{
			this.abbreviated = abbr;
		}

		private string GetDayOfWeekName()
		{
			if (!this.abbreviated)
				return this.state.formatInfo.GetDayName(this.state.dayOfWeek);
			return this.state.formatInfo.GetAbbreviatedDayName(this.state.dayOfWeek);
		}

		internal override void AppendTo(StringBuilder sb)
		{
			position = sb.Length;
			sb.Append(GetDayOfWeekName());
			length = sb.Length - position;
		}

		internal override bool Accepts(char sepKeyChar)
		{
			string dow = GetDayOfWeekName();

			if (TextHelper.IsNullOrEmptyString(dow))
				return false;

			return
				sepKeyChar == dow[0] ||
				this.state.textInfo.ToUpper(sepKeyChar) == this.state.textInfo.ToUpper(dow[0]);
		}
	}

	/// <summary>
	/// DayVal is the working day; MaxValue, set in Enter, decides when a single typed digit already
	/// completes the field.
	/// </summary>
	private class DayPart : Part
	{
		private int DayVal;
		private int MaxValue;
		private bool zeroLead;

		internal DayPart(bool LZero)
		{
			this.zeroLead = LZero;
			this.isEditable = true;
		}

		/// <summary>
		/// Zero padding is shown only for unmodified values, so a typed "3" stays "3" until
		/// committed, then renders as "03".
		/// </summary>
		internal override void AppendTo(StringBuilder sb)
		{
			position = sb.Length;

			if (!isEditing)
				DayVal = this.state.day;

			if (!isModified && this.zeroLead && DayVal < 10)
				sb.Append('0');

			sb.Append(DayVal);
			length = sb.Length - position;
		}

		/// <summary>
		/// MaxValue is normally the length of the current month. With clampDays it is the longest
		/// month of the year, since the month may still change; for a Gregorian February that gives
		/// 31 rather than 28 or 29.
		/// </summary>
		internal override void Enter()
		{
			base.Enter();

			DayVal = this.state.day;
			if (!this.state.clampDays)
				MaxValue = this.state.calendar.GetDaysInMonth(this.state.year, this.state.month, this.state.era);
			else
			{
				this.MaxValue = this.state.calendar.GetDaysInMonth(this.state.year, 1, this.state.era);
				int moCount = this.state.calendar.GetMonthsInYear(this.state.year, this.state.era);
				for (int i = 2; i <= moCount; i++)
				{
					int dyCount = this.state.calendar.GetDaysInMonth(this.state.year, i, this.state.era);
					if (this.MaxValue < dyCount)
						this.MaxValue = dyCount;
				}
			}
		}

		/// <summary>
		/// After the rebuild DayVal is re-read, so a day the month cannot hold reverts to the
		/// previous day.
		/// </summary>
		internal override void Commit(bool complete)
		{
			if (isModified)
			{
				this.state.day = DayVal;
				base.Commit(complete);
				DayVal = this.state.day;
			}
		}

		/// <summary>
		/// At the calendar's last date the day moves only under noCascade, wrapping to 1. Otherwise
		/// it steps and, past month end, wraps to 1, carrying into month and year when cascading.
		/// Example: Jan 31 with cascading becomes Feb 1. Under noCascade within the calendar's
		/// first supported month, the wrap goes to that month's first supported day.
		/// </summary>
		internal override void Increment()
		{
			if (this.state.currentTime.Date == this.state.calendar.MaxSupportedDateTime.Date)
			{
				if (this.state.noCascade)
					DayVal = 1;
			}
			else
			{
				DayVal++;
				if (DayVal > this.state.calendar.GetDaysInMonth(this.state.year, this.state.month, this.state.era))
				{
					DayVal = 1;
					if (!this.state.noCascade)
					{
						if (this.state.month < this.state.calendar.GetMonthsInYear(this.state.year, this.state.era))
							this.state.month++;
						else if (this.state.year < DateTimeEditor.GetMaxYear())
						{
							this.state.month = 1;
							this.state.year++;
						}
					}
					else
					{
						if (this.state.currentTime.Year == this.state.calendar.MinSupportedDateTime.Year)
						{
							if (this.state.currentTime.Month == this.state.calendar.MinSupportedDateTime.Month)
								DayVal = this.state.calendar.MinSupportedDateTime.Day;
						}
					}
				}
			}

			isModified = true;
			Commit(true);
		}

		/// <summary>
		/// At the calendar's first date the day moves only under noCascade, to the month's last
		/// day. Otherwise, stepping below 1 with cascading moves to the previous month, or December
		/// of the previous year, and takes its length. Example: Mar 1 becomes Feb 28 or 29.
		/// Otherwise 0 or an over-long value is clamped to the current month's length.
		/// </summary>
		internal override void Decrement()
		{
			if (this.state.currentTime.Date == this.state.calendar.MinSupportedDateTime.Date)
			{
				if (this.state.noCascade)
					DayVal = this.state.calendar.GetDaysInMonth(this.state.year, this.state.month, this.state.era);
			}
			else
			{
				DayVal--;
				if (DayVal == 0 && !this.state.noCascade)
				{
					if (this.state.month > 1)
						this.state.month--;
					else if (this.state.year > 1)
					{
						this.state.year--;
						this.state.month = this.state.calendar.GetMonthsInYear(this.state.year, this.state.era);
					}
					DayVal = this.state.calendar.GetDaysInMonth(this.state.year, this.state.month, this.state.era);
				}
				else
				{
					int da = this.state.calendar.GetDaysInMonth(this.state.year, this.state.month, this.state.era);
					if (DayVal == 0 || DayVal > da)
						DayVal = da;
				}
			}

			isModified = true;
			Commit(true);
		}

		/// <summary>
		/// A digit after an earlier one forms a two-digit day when it fits the month. With
		/// clampDays, a larger day instead moves to the first month long enough. Otherwise the
		/// digit starts over, and a lone 0 only sets isPending. The field completes when pending or
		/// when no further digit could fit. Example with MaxValue 31: 4 completes (40 &gt; 31); 2
		/// then 5 gives 25; 0 then 7 gives 7.
		/// </summary>
		internal override KeyResult HandleKey(KeyPressEventArgs e)
		{
			if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
			{
				int d = e.KeyChar - '0';
				int val = DayVal * 10 + d;
				int daysInMonth = this.state.calendar.GetDaysInMonth(this.state.year, this.state.month, this.state.era);
				bool RollOver = false;
				if (this.isModified)
				{
					if (val <= daysInMonth)
					{
						this.DayVal = val;
						RollOver = true;
					}
					else if (this.state.clampDays)
					{
						for (int i = this.state.calendar.GetMonthsInYear(this.state.year, this.state.era), j = 1; j <= i; j++)
						{
							if (val <= this.state.calendar.GetDaysInMonth(this.state.year, j, this.state.era))
							{
								this.state.month = j;
								this.DayVal = val;
								RollOver = true;
								break;
							}
						}
					}
				}

				if (!RollOver)
				{
					if (d > 0 && d <= daysInMonth)
					{
						this.DayVal = d;
					}
					else if (d == 0)
					{
						this.isPending = true;
						return KeyResult.Edited;
					}
					else
						return KeyResult.Rejected;
				}

				this.isModified = true;

				if (this.isPending || this.DayVal * 10 > this.MaxValue)
				{
					this.isPending = false;
					return KeyResult.Complete;
				}
			}
			else if (e.KeyChar == (char)8 && this.isModified)
			{
				if (isPending)
				{
					isPending = false;
					isModified = false;
					return KeyResult.Edited;
				}
				else
				{
					if (DayVal > 10)
						DayVal /= 10;
					else
					{
						isModified = false;
						DayVal = this.state.day;
					}
				}
			}
			else
				return KeyResult.Rejected;

			return KeyResult.Edited;
		}
	}

	/// <summary>
	/// Numeric or name-based month segment. monthNames is an upper-cased name list used for letter
	/// matching, mon collects typed letters while monthPending is set, and DayVal remembers the day
	/// at Enter so Commit can restore it when a later month is long enough.
	/// </summary>
	private class MonthPart : Part
	{
		private bool numeric;
		private bool zeroLead;
		private bool abbreviated;
		private int MonthVal;
		private int DayVal;
		private string mon;
		private string[] monthNames;
		private bool monthPending;

		internal MonthPart(bool numeric, bool zeroLead, bool abbreviated)
		{
			this.numeric = numeric;
			this.zeroLead = zeroLead;
			this.abbreviated = abbreviated;
			this.isEditable = true;
		}

		internal override void AppendTo(StringBuilder sb)
		{
			position = sb.Length;

			if (!isEditing)
				MonthVal = this.state.month;
			if (!this.isModified && this.numeric && this.zeroLead && MonthVal < 10)
				sb.Append('0');

			if (this.numeric)
				sb.Append(MonthVal);
			else
				if (abbreviated)
				sb.Append(this.state.formatInfo.GetAbbreviatedMonthName(MonthVal));
			else
				sb.Append(this.state.formatInfo.GetMonthName(MonthVal));

			length = sb.Length - position;
		}

		internal override void Enter()
		{
			base.Enter();
			MonthVal = this.state.month;
			DayVal = this.state.day;
			monthPending = false;
			if (!this.numeric)
			{
				// Names are upper-cased once at Enter so prefix matching in HandleKey only needs
				// to upper-case the typed letter.
				monthNames = abbreviated ? this.state.formatInfo.AbbreviatedMonthNames : this.state.formatInfo.MonthNames;
				TextInfo ti = this.state.textInfo;
				for (int i = 0; i < monthNames.Length; i++)
					monthNames[i] = ti.ToUpper(monthNames[i]);
			}
		}

		/// <summary>
		/// The day is clamped to the new month and restored from the Enter snapshot when it fits
		/// again. Example: entered on Jan 31, spinning to Feb sets day 28; spinning on to Mar finds
		/// 28 &lt;= 31 and DayVal 31 &lt;= 31, so day 31 returns.
		/// </summary>
		internal override void Commit(bool complete)
		{
			if (isModified)
			{
				this.state.month = MonthVal;
				int odc = this.state.calendar.GetDaysInMonth(this.state.year, MonthVal, this.state.era);
				if (this.state.day > odc)
					this.state.day = odc;
				else
					if (DayVal <= odc)
						this.state.day = DayVal;
				base.Commit(complete);
				MonthVal = this.state.month;
				monthPending = false;
			}
		}

		/// <summary>
		/// At the calendar's last year and month, the month moves only under noCascade, wrapping to
		/// 1. Otherwise it steps and, past the year's month count, wraps to 1, carrying into the
		/// year below the max year when cascading. Under noCascade in the calendar's first
		/// supported year, it lands on that year's first supported month.
		/// </summary>
		internal override void Increment()
		{
			if (this.state.currentTime.Year == this.state.calendar.MaxSupportedDateTime.Year && this.state.currentTime.Month == this.state.calendar.MaxSupportedDateTime.Month)
			{
				if (this.state.noCascade)
					MonthVal = 1;
			}
			else
			{
				MonthVal++;
				if (MonthVal > this.state.calendar.GetMonthsInYear(this.state.year, this.state.era))
				{
					MonthVal = 1;
					if (!this.state.noCascade)
					{
						if (this.state.year < DateTimeEditor.GetMaxYear())
							this.state.year++;
					}
					else
					{
						if (this.state.currentTime.Year == this.state.calendar.MinSupportedDateTime.Year)
							this.MonthVal = this.state.calendar.MinSupportedDateTime.Month;
					}
				}
			}
			isModified = true;
			Commit(true);
		}

		/// <summary>
		/// Mirror of Increment; after a year carry the month count is read for the new year, since
		/// calendars with leap months can have more months in some years.
		/// </summary>
		internal override void Decrement()
		{
			if (this.state.currentTime.Year == this.state.calendar.MinSupportedDateTime.Year && this.state.currentTime.Month == this.state.calendar.MinSupportedDateTime.Month)
			{
				if (this.state.noCascade)
					MonthVal = this.state.calendar.GetMonthsInYear(this.state.year, this.state.era);
			}
			else
			{
				MonthVal--;
				if (MonthVal == 0)
				{
					if (!this.state.noCascade)
					{
						if (this.state.year > 1)
							this.state.year--;
					}
					MonthVal = this.state.calendar.GetMonthsInYear(this.state.year, this.state.era);
				}
			}
			
			isModified = true;
			Commit(true);
		}

		/// <summary>
		/// Digits work like DayPart with the year's month count as limit; the field completes when
		/// no further digit could fit. Example with 12 months: 1 then 2 gives 12, and 3 completes
		/// at once. Name formats collect upper-cased letters. Example in English: J and JU match
		/// several months, so they stay Edited; JUN is unique and completes with June; a prefix
		/// matching nothing restarts the collection.
		/// </summary>
		internal override KeyResult HandleKey(KeyPressEventArgs e)
		{
			if (e.KeyChar >= '0' && e.KeyChar <= '9')
			{
				monthPending = false;
				int d = e.KeyChar - '0';
				int val = MonthVal * 10 + d;
				int abd = this.state.calendar.GetMonthsInYear(this.state.year, this.state.era);
				if (isModified && val <= abd)
					this.MonthVal = val;
				else if (d >= 1 && d <= abd)
				{
					this.MonthVal = d;
				}
				else if (d == 0)
				{
					isPending = true;
					return KeyResult.Edited;
				}
				else
					return KeyResult.Rejected;

				isModified = true;

				if (isPending || this.MonthVal * 10 > abd)
				{
					isPending = false;
					return KeyResult.Complete;
				}
			}
			else if (!numeric && Char.IsLetter(e.KeyChar))
			{
				if (!monthPending)
				{
					monthPending = true;
					mon = "";
				}
				mon += this.state.textInfo.ToUpper(e.KeyChar).ToString();
				int vc = this.state.calendar.GetMonthsInYear(this.state.year, this.state.era);
				int found = 0;
				for (int i = 0; i < vc; i++)
				{
					if (monthNames[i].StartsWith(mon))
					{
						if (found == 0)
							found = i + 1;
						else
						{
							found = -1;
							break;
						}
					}
				}

				if (found > 0)
				{
					MonthVal = found;
					monthPending = false;
					isModified = true;
					return KeyResult.Complete;
				}
				else
				{
					if (found == 0)
						monthPending = false;
					return KeyResult.Edited;
				}
			}
			else if (e.KeyChar == (char)8)
			{
				if (monthPending)
					monthPending = false;
				else if (this.isModified)
				{
					if (isPending)
					{
						isPending = false;
						isModified = false;
						return KeyResult.Edited;
					}
					else
					{
						if (MonthVal > 10)
							MonthVal /= 10;
						else
						{
							isModified = false;
							MonthVal = this.state.month;
						}
					}
				}
				else
					return KeyResult.Rejected;
			}
			else
				return KeyResult.Rejected;

			return KeyResult.Edited;
		}
	}

	/// <summary>
	/// szYear is the year text, as typed or as rendered. useKanjiFirstYear selects the 'E' pattern
	/// form, where year 1 is shown as a fixed one-character literal and other years with at least
	/// two digits.
	/// </summary>
	private class YearPart : Part
	{
		private int DayVal;
		private int MonthVal;
		private bool fourDigitYear;
		private bool zeroLead;
		private string szYear;
		internal bool useKanjiFirstYear;

		internal YearPart(bool fourDigitYear, bool zeroLead, bool useKanjiFirstYear = false)
		{
			this.fourDigitYear = fourDigitYear;
			this.zeroLead = zeroLead;
			this.isEditable = true;
			this.useKanjiFirstYear = useKanjiFirstYear;
		}

		/// <summary>
		/// Two-digit forms show the year modulo 100: 2024 renders as "24", and 2005 as "05" with
		/// zeroLead or "5" without.
		/// </summary>
		private void RefreshString()
		{
			if (useKanjiFirstYear)
				szYear = this.state.year == 1 ? "元" : this.state.year.ToString("d2");
			else if (fourDigitYear)
				szYear = this.state.year.ToString("d4", state.culture);
			else if (zeroLead)
				szYear = (this.state.year % 100).ToString("d2", state.culture);
			else
				szYear = (this.state.year % 100).ToString(state.culture);
		}

		/// <summary>
		/// Parses the typed text; in two-digit mode, or for a value below twoDigitYearMax, only 0
		/// to 99 is accepted and, except for JapaneseCalendarEx, expanded by the calendar's
		/// ToFourDigitYear, falling back to 2000 if that throws. Example: four-digit mode, window
		/// 300: "24" expands per the calendar's two-digit setting, "150" leaves the year unchanged,
		/// "1999" is stored as is. Only positive results are stored.
		/// </summary>
		private void ApplyTypedYear()
		{
			if (isModified)
			{
				int CurrAsInt = int.Parse(szYear, state.culture);
				if (!fourDigitYear || CurrAsInt < this.state.twoDigitYearMax)
				{
					if (CurrAsInt < 0 || CurrAsInt > 99)
						return;
					else if (!(this.state.calendar is JapaneseCalendarEx))
					{
						try
						{
							CurrAsInt = this.state.calendar.ToFourDigitYear(CurrAsInt);
						}
						catch
						{
							CurrAsInt = 2000;
						}
					}
				}
				if (CurrAsInt > 0)
					this.state.year = CurrAsInt;
			}
		}

		/// <summary>
		/// Restores the month and day captured at Enter when the new year allows them, otherwise
		/// clamps. Example: Feb 29, 2024 stepped to 2023 becomes Feb 28; stepped on to 2028 it is
		/// Feb 29 again. Exceptions are swallowed and base.Commit decides.
		/// </summary>
		private void AdjustResultDate()
		{
			try
			{
				int ma = this.state.calendar.GetMonthsInYear(this.state.year, this.state.era);
				if (state.month > ma)
					state.month = ma;
				else if (MonthVal <= ma)
					state.month = MonthVal;
				int da = this.state.calendar.GetDaysInMonth(this.state.year, this.state.month, this.state.era);
				if (state.day > da)
					state.day = da;
				else if (DayVal <= da)
					state.day = DayVal;
			}
			catch (Exception)
			{
			}
		}

		internal override void AppendTo(StringBuilder sb)
		{
			position = sb.Length;
			if (!isEditing)
				RefreshString();

			sb.Append(szYear);

			length = sb.Length - position;
		}

		internal override void Enter()
		{
			base.Enter();

			DayVal = this.state.day;
			MonthVal = this.state.month;

			RefreshString();
		}

		/// <summary>
		/// Typed text is applied only when modified; a partial commit leaves szYear as typed so the
		/// user can keep typing.
		/// </summary>
		internal override void Commit(bool complete)
		{
			if (isModified)
			{
				ApplyTypedYear();
				AdjustResultDate();
				base.Commit(complete);
				if (complete)
					RefreshString();
			}
		}

		/// <summary>
		/// Typed digits are applied first so the step starts from what the user sees. Under
		/// JapaneseCalendarEx with cascading, stepping past an era's last year moves to the next
		/// era, one day after its start, and stops if no next era exists. Other calendars step up
		/// to the max year and, with allowEmpty, then wrap to the calendar's first supported year.
		/// base.Commit runs directly, so the spin applies even without a modified flag.
		/// </summary>
		internal override void Increment()
		{
			ApplyTypedYear();
			if (this.state.calendar is JapaneseCalendarEx)
			{
				JapaneseCalendarEx calendar = (JapaneseCalendarEx)this.state.calendar;
				if (!this.state.noCascade && state.year == calendar.GetMaxEraYear(state.era))
				{
					if (calendar.GetEraInfo(state.era + 1) == null)
						return;
					state.era++;
					DateTime dt = calendar.GetEraInfo(state.era).StartTime.AddDays(1);
					state.year = calendar.GetYear(dt);
					state.month = calendar.GetMonth(dt);
					state.day = calendar.GetDayOfMonth(dt);
				}
				else
					state.year++;
			}
			else
			{
				if (state.year < DateTimeEditor.GetMaxYear())
					state.year++;
				else if (state.allowEmpty)
					state.year = state.calendar.MinSupportedDateTime.Year;
			}

			AdjustResultDate();
			
			base.Commit(true);
			RefreshString();
		}

		/// <summary>
		/// The year never goes below 1; month and day are then fitted to the new year before the
		/// rebuild.
		/// </summary>
		internal override void Decrement()
		{
			ApplyTypedYear();

			if (state.year > 1)
				state.year--;

			AdjustResultDate();

			base.Commit(true);
			RefreshString();
		}

		/// <summary>
		/// Digits are appended until the field holds 2 or 4 characters, and the full length returns
		/// Complete. A digit after a full field, or as the first key, starts over. Example in
		/// four-digit mode: 2, 0, 2, 4 completes with "2024". Backspace removes the last character,
		/// and on the last one reverts to the state's year.
		/// </summary>
		internal override KeyResult HandleKey(KeyPressEventArgs e)
		{
			if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
			{
				if (isModified)
				{
					if ((fourDigitYear && szYear.Length < 4) ||
						(!fourDigitYear && szYear.Length < 2))
						szYear += e.KeyChar.ToString();
					else
						szYear = e.KeyChar.ToString(CultureInfo.InvariantCulture);
				}
				else
					szYear = e.KeyChar.ToString(CultureInfo.InvariantCulture);

				isModified = true;
				if ((fourDigitYear && szYear.Length == 4) ||
					(!fourDigitYear && szYear.Length == 2))
					return KeyResult.Complete;
			}
			else if (e.KeyChar == (char)8 && this.isModified)
			{
				if (szYear.Length > 1)
					szYear = szYear.Substring(0, szYear.Length - 1);
				else
				{
					isModified = false;
					RefreshString();
				}
			}
			else
				return KeyResult.Rejected;

			return KeyResult.Edited;
		}
	}

	/// <summary>
	/// HourVal is always 0 to 23; DisplayVal is what is rendered, and isPm records the half of day
	/// for 12-hour patterns ('h').
	/// </summary>
	private class HourPart : Part
	{
		private bool h24;
		private bool zeroLead;
		private int HourVal;
		private int DisplayVal;
		private bool isPm;

		internal HourPart(bool h24, bool zeroLead)
		{
			this.h24 = h24;
			this.zeroLead = zeroLead;
			this.isEditable = true;
		}

		/// <summary>
		/// In 12-hour mode 0 shows as 12 with AM, 12 as 12 with PM, and 13 as 1 with PM; 24-hour
		/// mode shows HourVal unchanged.
		/// </summary>
		private void RefreshString()
		{
			if (!h24)
			{
				if (HourVal < 12)
				{
					isPm = false;
					DisplayVal = HourVal;
				}
				else
				{
					isPm = true;
					DisplayVal = HourVal - 12;
				}
				if (DisplayVal == 0)
					DisplayVal = 12;
			}
			else
			{
				DisplayVal = HourVal;
			}
		}

		internal override void AppendTo(StringBuilder sb)
		{
			position = sb.Length;

			if (!isEditing)
			{
				HourVal = this.state.hour;
				RefreshString();
			}

			if (!isModified && this.zeroLead)
				if (DisplayVal < 10)
					sb.Append('0');

			sb.Append(DisplayVal);
			length = sb.Length - position;
		}

		internal override void Enter()
		{
			base.Enter();

			HourVal = this.state.hour;
			RefreshString();
		}

		internal override void Commit(bool complete)
		{
			if (isModified)
			{
				this.state.hour = HourVal;
				base.Commit(complete);
				HourVal = this.state.hour;
				RefreshString();
			}
		}

		/// <summary>
		/// 23 wraps to 0 and, when cascading, asks DateState.IncrementDay to carry into the date;
		/// Decrement mirrors this from 0 to 23 with DecrementDay.
		/// </summary>
		internal override void Increment()
		{
			if (HourVal < 23)
				HourVal++;
			else
			{
				HourVal = 0;
				if (!this.state.noCascade)
					this.state.IncrementDay();
			}

			isModified = true;
			Commit(true);
		}

		internal override void Decrement()
		{ 
			if (HourVal > 0)
				HourVal--;
			else
			{
				if (!this.state.noCascade)
					this.state.DecrementDay();
				
				HourVal = 23;
			}

			isModified = true;
			Commit(true);
		}

		/// <summary>
		/// In 12-hour mode a PM hour is first reduced by 12 so digits combine with the shown hour,
		/// and 12 is added back at the end while isPm holds. Example, 12-hour, showing 3 PM
		/// (HourVal 15): typing 1 gives HourVal 13, shown as 1 PM; typing 1 again gives 11,
		/// completes, and becomes 23, shown as 11 PM. Completion also comes after a pending zero or
		/// a first digit above 2, or exactly 2 in 12-hour mode.
		/// </summary>
		internal override KeyResult HandleKey(KeyPressEventArgs e)
		{
			KeyResult res = KeyResult.Edited;
			if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
			{
				int d = e.KeyChar - '0';
				if (!h24 && HourVal > 12)
					HourVal -= 12;
				int val = HourVal * 10 + d;
				bool RollOver = isPending;
				if (isModified && val < 24)
					HourVal = val;
				else
				{
					HourVal = d;

					if (d == 0)
					{
						RollOver = false;
						isPending = true;
					}
				}

				isModified = true;

				if (RollOver || this.HourVal > 2 || (this.HourVal == 2 && !h24))
				{
					isPending = false;
					res = KeyResult.Complete;
				}
			}
			else if (e.KeyChar == (char)8 && this.isModified)
			{
				isPending = false;
				if (!h24)
					HourVal = DisplayVal;
				if (HourVal > 10)
					HourVal /= 10;
				else
				{
					isModified = false;
					HourVal = this.state.hour;
					RefreshString();
					return KeyResult.Edited;
				}
			}
			else
				return KeyResult.Rejected;

			if (!h24 && isPm && HourVal < 12)
				HourVal += 12;

			RefreshString();

			return res;
		}
	}

	/// <summary>
	/// Minute segment; spinning past 59 or below 0 carries into the hour and, through DateState,
	/// into the date when cascading.
	/// </summary>
	private class MinutePart : Part
	{
		private bool zeroLead;
		private int MinVal;

		internal MinutePart(bool zeroLead)
		{
			this.zeroLead = zeroLead;
			this.isEditable = true;
		}

		internal override void AppendTo(StringBuilder sb)
		{
			position = sb.Length;
			if (!isEditing)
				MinVal = this.state.minute;

			if (!isModified && this.zeroLead)
				if (MinVal < 10)
					sb.Append('0');

			sb.Append(MinVal);
			length = sb.Length - position;
		}

		internal override void Enter()
		{
			base.Enter();

			MinVal = this.state.minute;
		}

		internal override void Commit(bool complete)
		{
			if (isModified)
			{
				this.state.minute = MinVal;
				base.Commit(complete);
				MinVal = this.state.minute;
			}
		}

		internal override void Increment()
		{
			if (MinVal < 59)
				MinVal++;
			else
			{
				MinVal = 0;
				if (!this.state.noCascade)
				{
					if (this.state.hour < 23)
						this.state.hour++;
					else
					{
						this.state.hour = 0;
						this.state.IncrementDay();
					}
				}
			}

			isModified = true;
			Commit(true);
		}

		internal override void Decrement()
		{
			if (MinVal > 0)
				MinVal--;
			else
			{
				MinVal = 59;
				if (!this.state.noCascade)
				{
					if (this.state.hour > 0)
						this.state.hour--;
					else
					{
						this.state.hour = 23;
						this.state.DecrementDay();
					}
				}
			}

			isModified = true;
			Commit(true);
		}

		/// <summary>
		/// A digit above 5 completes at once, since no second digit could stay below 60; otherwise
		/// a second digit completes. Example: 4 then 5 gives 45, while 7 alone completes with 7. A
		/// first 0 sets isPending, and the next digit then completes.
		/// </summary>
		internal override KeyResult HandleKey(KeyPressEventArgs e)
		{
			if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
			{
				int d = e.KeyChar - '0';
				int val = MinVal * 10 + d;
				bool RollOver = isPending;
				if (isModified && val < 60)
					MinVal = val;
				else
				{
					MinVal = d;

					if (d == 0)
					{
						RollOver = false;
						isPending = true;
					}
				}

				isModified = true;

				if (RollOver || this.MinVal > 5)
				{
					isPending = false;
					return KeyResult.Complete;
				}
			}
			else if (e.KeyChar == (char)8 && this.isModified)
			{
				isPending = false;
				if (MinVal > 10)
					MinVal /= 10;
				else
				{
					isModified = false;
					MinVal = this.state.minute;
				}
			}
			else
				return KeyResult.Rejected;

			return KeyResult.Edited;
		}
	}

	/// <summary>
	/// Second segment; its carry reaches minute, hour and, through DateState, the date.
	/// </summary>
	private class SecondPart : Part
	{
		private bool zeroLead;
		private int SecVal;

		internal SecondPart(bool zeroLead)
		{
			this.zeroLead = zeroLead;
			this.isEditable = true;
		}

		internal override void AppendTo(StringBuilder sb)
		{
			position = sb.Length;
			
			if (!isEditing)
				SecVal = this.state.second;
			
			if (!isModified && this.zeroLead)
				if (SecVal < 10)
					sb.Append('0');
			
			sb.Append(SecVal);
			
			length = sb.Length - position;
		}

		internal override void Enter()
		{
			base.Enter();

			SecVal = this.state.second;
		}

		internal override void Commit(bool complete)
		{
			if (isModified)
			{
				this.state.second = SecVal;
				base.Commit(complete);
				SecVal = this.state.second;
			}
		}

		internal override void Increment()
		{
			if (SecVal < 59)
				SecVal++;
			else
			{
				SecVal = 0;
				if (!this.state.noCascade)
				{
					if (this.state.minute < 59)
						this.state.minute++;
					else
					{
						this.state.minute = 0;
						if (this.state.hour < 23)
							this.state.hour++;
						else
						{
							this.state.hour = 0;
							this.state.IncrementDay();
						}
					}
				}
			}

			isModified = true;
			Commit(true);
		}

		internal override void Decrement()
		{
			if (SecVal > 0)
				SecVal--;
			else
			{
				SecVal = 59;
				if (!this.state.noCascade)
				{
					if (this.state.minute > 0)
						this.state.minute--;
					else
					{
						this.state.minute = 59;
						if (this.state.hour > 0)
							this.state.hour--;
						else
						{
							this.state.hour = 23;
							this.state.DecrementDay();
						}
					}
				}
			}

			isModified = true;
			Commit(true);
		}

		/// <summary>
		/// Same digit rules as MinutePart: completion after a digit above 5, after a second digit,
		/// or after a digit that follows a pending zero.
		/// </summary>
		internal override KeyResult HandleKey(KeyPressEventArgs e)
		{
			if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
			{
				int d = e.KeyChar - '0';
				int val = SecVal * 10 + d;
				bool RollOver = isPending;

				if (isModified && val < 60) SecVal = val;
				else
				{
					SecVal = d;

					if (d == 0)
					{
						RollOver = false;
						isPending = true;
					}
				}

				isModified = true;

				if (RollOver || this.SecVal > 5)
				{
					isPending = false;
					return KeyResult.Complete;
				}
			}
			else if (e.KeyChar == (char)8 && this.isModified)
			{
				isPending = false;
				if (SecVal > 10)
					SecVal /= 10;
				else
				{
					isModified = false;
					SecVal = this.state.second;
				}
			}
			else
				return KeyResult.Rejected;

			return KeyResult.Edited;
		}
	}

	/// <summary>
	/// digits is the number of shown fraction digits (1 to 7); increment is 10 to the power (7 -
	/// digits) ticks, so a spin changes the last shown digit. Example: "fff" gives digits 3 and
	/// increment 10000 ticks, one millisecond.
	/// </summary>
	private class FractionPart : Part
	{
		private int digits;
		private int increment;
		private string szSubsecond;

		internal FractionPart(int digits)
		{
			this.digits = digits;
			this.increment = 1;
			while (digits < 7)
			{
				increment *= 10;
				digits++;
			}

			this.isEditable = true;
		}

		private void RefreshString()
		{
			// The fraction is padded to seven digits and cut to the shown count; fraction 1234567
			// with three digits shows "123".
			this.szSubsecond = this.state.fraction.ToString("d7", state.culture).Substring(0, this.digits);
		}

		/// <summary>
		/// The typed text is right-padded with zeros to seven digits, so a prefix keeps its place
		/// value: "5" typed in a three-digit field means 5000000 ticks, half a second.
		/// </summary>
		private void ApplyTypedFraction()
		{
			if (isModified)
			{
				StringBuilder sbTmp = new StringBuilder(this.szSubsecond);
				sbTmp.Append('0', 7 - sbTmp.Length);
				this.state.fraction = long.Parse(sbTmp.ToString(), state.culture);
			}
		}

		internal override void AppendTo(StringBuilder sb)
		{
			position = sb.Length;
			if (!isEditing)
				RefreshString();
			
			sb.Append(szSubsecond);
			
			length = sb.Length - position;
		}

		internal override void Enter()
		{
			base.Enter();
			RefreshString();
		}

		internal override void Commit(bool complete)
		{
			if (isModified)
			{
				ApplyTypedFraction();
				base.Commit(complete);
				if (complete)
					RefreshString();
			}
		}

		/// <summary>
		/// Typed digits are applied first; passing 9999999 ticks subtracts one second's worth and
		/// carries through second, minute and hour into the date when cascading.
		/// </summary>
		internal override void Increment()
		{
			ApplyTypedFraction();
			this.state.fraction += increment;
			
			if (this.state.fraction > 9999999)
			{
				this.state.fraction -= 10000000;
				if (!this.state.noCascade)
				{
					if (this.state.second < 59)
						this.state.second++;
					else
					{
						this.state.second = 0;
						if (this.state.minute < 59)
							this.state.minute++;
						else
						{
							this.state.minute = 0;
							if (this.state.hour < 23)
								this.state.hour++;
							else
							{
								this.state.hour = 0;
								this.state.IncrementDay();
							}
						}
					}
				}
			}

			base.Commit(true);
			RefreshString();
		}

		/// <summary>
		/// Mirror of Increment: going below zero adds one second's worth of ticks and borrows from
		/// the larger units when cascading.
		/// </summary>
		internal override void Decrement()
		{
			ApplyTypedFraction();
			this.state.fraction -= increment;

			if (this.state.fraction < 0)
			{
				this.state.fraction += 10000000;
				if (!this.state.noCascade)
				{
					if (this.state.second > 0)
						this.state.second--;
					else
					{
						this.state.second = 59;
						if (this.state.minute > 0)
							this.state.minute--;
						else
						{
							this.state.minute = 59;
							if (this.state.hour > 0)
								this.state.hour--;
							else
							{
								this.state.hour = 23;
								this.state.DecrementDay();
							}
						}
					}
				}
			}

			base.Commit(true);
			RefreshString();
		}

		/// <summary>
		/// Digits are appended until the field holds the configured count, which returns Complete;
		/// backspace drops the last digit and, on the last one, reverts to the state's fraction.
		/// </summary>
		internal override KeyResult HandleKey(KeyPressEventArgs e)
		{
			if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
			{
				if (isModified && szSubsecond.Length < this.digits)
					szSubsecond += e.KeyChar.ToString();
				else
					szSubsecond = e.KeyChar.ToString(CultureInfo.InvariantCulture);

				isModified = true;

				if (szSubsecond.Length == this.digits)
					return KeyResult.Complete;
			}
			else if (e.KeyChar == (char)8 && this.isModified)
			{
				if (szSubsecond.Length > 1)
					szSubsecond = szSubsecond.Substring(0, szSubsecond.Length - 1);
				else
				{
					isModified = false;
					RefreshString();
				}
			}
			else
				return KeyResult.Rejected;

			return KeyResult.Edited;
		}
	}

	/// <summary>
	/// Edits only the half of day by moving HourVal by 12; the hour part and this part share
	/// state.hour through Commit.
	/// </summary>
	private class AmPmPart : Part
	{
		private bool abbr;
		private int HourVal;

		internal AmPmPart(bool abbr)
		{
			this.abbr = abbr;
			this.isEditable = true;
		}

		internal override void AppendTo(StringBuilder sb)
		{
			position = sb.Length;
			if (!isEditing)
				HourVal = this.state.hour;
			DateTimeFormatInfo dtfi = this.state.formatInfo;
			// A culture with an empty AM designator renders nothing here, so the part's length is
			// 0; the single 't' pattern shows only the designator's first character.
			if (dtfi.AMDesignator != null && dtfi.AMDesignator.Length > 0)
			{
				if (HourVal < 12)
					sb.Append(this.abbr ? dtfi.AMDesignator[0].ToString(CultureInfo.InvariantCulture) : dtfi.AMDesignator);
				else
					sb.Append(this.abbr ? dtfi.PMDesignator[0].ToString(CultureInfo.InvariantCulture) : dtfi.PMDesignator);
			}
			length = sb.Length - position;
		}

		internal override void Enter()
		{
			base.Enter();
			HourVal = this.state.hour;
		}

		internal override void Commit(bool complete)
		{
			if (isModified)
			{
				this.state.hour = HourVal;
				base.Commit(complete);
				HourVal = this.state.hour;
			}
		}

		/// <summary>
		/// Up and Down do the same thing: both toggle between the two halves of the day, for
		/// example 09 to 21 or 21 to 09.
		/// </summary>
		internal override void Increment()
		{
			this.HourVal += HourVal < 12 ? 12 : -12;

			isModified = true;
			Commit(true);
		}

		internal override void Decrement()
		{
			this.HourVal += HourVal < 12 ? 12 : -12;

			isModified = true;
			Commit(true);
		}

		/// <summary>
		/// Matches the key against the first character of the AM or PM designator, or 'A' and 'P'
		/// when the culture has none, ignoring case by the culture's TextInfo. Either key completes
		/// the field, even when the half does not change.
		/// </summary>
		internal override KeyResult HandleKey(KeyPressEventArgs e)
		{
			TextInfo ti = this.state.textInfo;
			char am = 'A';
			char pm = 'P';
			if (this.state.formatInfo.AMDesignator != null && this.state.formatInfo.AMDesignator.Length > 0)
			{
				am = this.state.formatInfo.AMDesignator[0];
				pm = this.state.formatInfo.PMDesignator[0];
			}
			if (e.KeyChar == am || ti.ToUpper(e.KeyChar) == ti.ToUpper(am))
			{
				if (HourVal >= 12)
					HourVal -= 12;
			}
			else if (e.KeyChar == pm || ti.ToUpper(e.KeyChar) == ti.ToUpper(pm))
			{
				if (HourVal < 12)
					HourVal += 12;
			}
			else if (e.KeyChar == (char)8 && this.isModified)
			{
				isModified = false;
				HourVal = this.state.hour;
				return KeyResult.Edited;
			}
			else
				return KeyResult.Rejected;

			isModified = true;
			return KeyResult.Complete;
		}
	}

	/// <summary>
	/// Sign of the offset, kept in tzNegative while editing; Up and Down both flip it, and
	/// OffsetPart.Commit turns a negative zero offset back into positive.
	/// </summary>
	private class SignPart : OffsetPart
	{
		bool tzNegative;

		internal SignPart()
		{
			this.isEditable = true;
		}

		internal override void AppendTo(StringBuilder sb)
		{
			position = sb.Length;
			if (!isEditing)
				tzNegative = this.state.offsetNegative;
			sb.Append(tzNegative ? '-' : '+');
			length = sb.Length - position;
		}

		internal override void Enter()
		{
			base.Enter();

			tzNegative = this.state.offsetNegative;
		}

		internal override void Commit(bool complete)
		{
			if (isModified)
			{
				this.state.offsetNegative = tzNegative;
				base.Commit(complete);
				tzNegative = this.state.offsetNegative;
			}
		}

		internal override void Increment()
		{
			tzNegative = !tzNegative;

			isModified = true;
			Commit(true);
		}

		internal override void Decrement()
		{
			tzNegative = !tzNegative;

			isModified = true;
			Commit(true);
		}

		/// <summary>
		/// '+' or '-' makes the sign match the key, flipping only when it differs, and completes
		/// the field; backspace after a change reverts to the state's sign.
		/// </summary>
		internal override KeyResult HandleKey(KeyPressEventArgs e)
		{
			if (e.KeyChar == '+' && tzNegative || e.KeyChar == '-' && !tzNegative)
			{
				tzNegative = !tzNegative;
				isModified = true;
			}
			else if (e.KeyChar == (char)8 && this.isModified)
			{
				isModified = false;
				tzNegative = this.state.offsetNegative;
				return KeyResult.Edited;
			}
			else if (e.KeyChar != '+' && e.KeyChar != '-')
				return KeyResult.Rejected;
			
			return KeyResult.Complete;
		}
	}

	/// <summary>
	/// Hour magnitude of the offset; combined with SignPart and OffsetMinutePart through the shared
	/// offsetHours, offsetMinutes and offsetNegative fields.
	/// </summary>
	private class OffsetHourPart : OffsetPart
	{
		private bool zeroLead;
		private int tzHourVal;

		internal OffsetHourPart(bool zeroLead)
		{
			this.zeroLead = zeroLead;
			this.isEditable = true;
		}

		internal override void AppendTo(StringBuilder sb)
		{
			position = sb.Length;
			
			if (!isEditing)
				tzHourVal = this.state.offsetHours;
			
			if (!isModified && this.zeroLead)
				if (tzHourVal < 10)
					sb.Append('0');
			
			sb.Append(tzHourVal);
			
			length = sb.Length - position;
		}

		internal override void Enter()
		{
			base.Enter();
			tzHourVal = this.state.offsetHours;
		}

		internal override void Commit(bool complete)
		{
			if (isModified)
			{
				this.state.offsetHours = tzHourVal;
				base.Commit(complete);
				tzHourVal = this.state.offsetHours;
			}
		}

		/// <summary>
		/// Under noCascade the magnitude wraps from 23 to 0. Otherwise the offset steps along the
		/// signed scale: a negative offset loses an hour and turns positive at zero (for example
		/// -01:00 becomes +00:00), and at +23 the sign turns negative while the hours stay 23.
		/// </summary>
		internal override void Increment()
		{
			if (this.state.noCascade)
			{
				if (tzHourVal < 23)
					tzHourVal++;
				else
					tzHourVal = 0;
			}
			else if (state.offsetNegative)
			{
				if (tzHourVal > 0)
				{
					--tzHourVal;
					if (tzHourVal == 0 && state.offsetMinutes == 0)
						state.offsetNegative = false;
				}
				else
					state.offsetNegative = false;
			}
			else if (tzHourVal < 23)
				tzHourVal++;
			else
				state.offsetNegative = true;

			isModified = true;
			Commit(true);
		}

		/// <summary>
		/// Signed stepping downward. A negative offset gains an hour until 23, then turns positive.
		/// At +00:00 it becomes -01:00. At +00 with nonzero minutes only the sign flips, for
		/// example +00:30 to -00:30.
		/// </summary>
		internal override void Decrement()
		{
			if (state.noCascade)
			{
				if (tzHourVal > 0)
					--tzHourVal;
				else
					tzHourVal = 23;
			}
			else if (state.offsetNegative)
			{
				if (tzHourVal < 23)
					tzHourVal++;
				else
					state.offsetNegative = false;
			}
			else if (tzHourVal > 0)
				--tzHourVal;
			else
			{
				if (state.offsetMinutes == 0)
					tzHourVal = 1;
				state.offsetNegative = true;
			}

			isModified = true;
			Commit(true);
		}

		/// <summary>
		/// Digits form values up to 23; a first digit above 2, or a digit after a pending zero,
		/// completes the field.
		/// </summary>
		internal override KeyResult HandleKey(KeyPressEventArgs e)
		{
			if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
			{
				int d = e.KeyChar - '0';
				int val = tzHourVal * 10 + d;
				bool RollOver = isPending;

				if (isModified && val <= 23) tzHourVal = val;
				else
				{
					tzHourVal = d;

					if (d == 0)
					{
						RollOver = false;
						isPending = true;
					}
				}

				isModified = true;

				if (RollOver || this.tzHourVal > 2)
				{
					isPending = false;
					return KeyResult.Complete;
				}
			}
			else if (e.KeyChar == (char)8 && this.isModified)
			{
				isPending = false;
				if (tzHourVal > 10)
					tzHourVal /= 10;
				else
				{
					isModified = false;
					tzHourVal = this.state.offsetHours;
				}
			}
			else
				return KeyResult.Rejected;
			
			return KeyResult.Edited;
		}
	}

	/// <summary>
	/// Minute magnitude of the offset, always rendered with two digits while not being typed,
	/// whatever the pattern length.
	/// </summary>
	private class OffsetMinutePart : OffsetPart
	{
		private int tzMinuteVal;

		internal OffsetMinutePart()
		{
			this.isEditable = true;
		}

		internal override void AppendTo(StringBuilder sb)
		{
			position = sb.Length;
			
			if (!isEditing)
				tzMinuteVal = this.state.offsetMinutes;
			
			if (!isModified)
				if (tzMinuteVal < 10)
					sb.Append('0');

			sb.Append(tzMinuteVal);

			length = sb.Length - position;
		}

		internal override void Enter()
		{
			base.Enter();
			tzMinuteVal = this.state.offsetMinutes;
		}

		internal override void Commit(bool complete)
		{
			if (isModified)
			{
				this.state.offsetMinutes = tzMinuteVal;
				base.Commit(complete);
				tzMinuteVal = this.state.offsetMinutes;
			}
		}

		/// <summary>
		/// Under noCascade the minutes wrap from 59 to 0. Otherwise stepping carries into
		/// offsetHours on the signed scale: +05:59 becomes +06:00, and -00:01 becomes +00:00
		/// because the negative flag is cleared at zero.
		/// </summary>
		internal override void Increment()
		{
			if (state.noCascade)
			{
				if (tzMinuteVal < 59)
					tzMinuteVal++;
				else
					tzMinuteVal = 0;
			}
			else if (state.offsetNegative)
			{
				if (tzMinuteVal > 0)
				{
					--tzMinuteVal;
					if (tzMinuteVal == 0 && state.offsetHours == 0)
						state.offsetNegative = false;
				}
				else if (state.offsetHours > 0)
				{
					tzMinuteVal = 59;
					--state.offsetHours;
				}
				else
					state.offsetNegative = false;
			}
			else if (tzMinuteVal < 59)
				tzMinuteVal++;
			else if (state.offsetHours < 23)
			{
				tzMinuteVal = 0;
				++state.offsetHours;
			}
			else
				state.offsetNegative = true;

			isModified = true;
			Commit(true);
		}

		/// <summary>
		/// Signed stepping downward: +06:00 becomes +05:59 by borrowing an hour, +00:00 becomes
		/// -00:01, and a negative offset grows toward -23:59.
		/// </summary>
		internal override void Decrement()
		{
			if (state.noCascade)
			{
				if (tzMinuteVal > 0)
					tzMinuteVal--;
				else
					tzMinuteVal = 59;
			}
			else if (state.offsetNegative)
			{
				if (tzMinuteVal < 59)
					tzMinuteVal++;
				else if (state.offsetHours < 23)
				{
					tzMinuteVal = 0;
					++state.offsetHours;
				}
				else
					state.offsetNegative = false;
			}
			else if (tzMinuteVal > 0)
				tzMinuteVal--;
			else if (state.offsetHours > 0)
			{
				tzMinuteVal = 59;
				--state.offsetHours;
			}
			else
			{
				tzMinuteVal = 1;
				state.offsetNegative = true;
			}

			isModified = true;
			Commit(true);
		}

		internal override KeyResult HandleKey(KeyPressEventArgs e)
		{
			if ((e.KeyChar >= '0') && (e.KeyChar <= '9'))
			{
				int d = e.KeyChar - '0';
				int val = tzMinuteVal * 10 + d;
				bool RollOver = isPending;

				if (isModified && val < 60) tzMinuteVal = val;
				else
				{
					tzMinuteVal = d;

					if (d == 0)
					{
						RollOver = false;
						isPending = true;
					}
				}

				isModified = true;

				if (RollOver || this.tzMinuteVal > 5)
				{
					isPending = false;
					return KeyResult.Complete;
				}
			}
			else if (e.KeyChar == (char)8 && this.isModified)
			{
				isPending = false;
				if (tzMinuteVal > 10)
					tzMinuteVal /= 10;
				else
				{
					isModified = false;
					tzMinuteVal = this.state.offsetMinutes;
				}
			}
			else
				return KeyResult.Rejected;
			
			return KeyResult.Edited;
		}
	}

	#endregion

	#region ** ctor

	/// <summary>
	/// Throws ArgumentException unless the control implements IInputBehavior, which the editor
	/// needs for all text, culture and selection access.
	/// </summary>
	internal DateTimeEditor(Control control)
	{
		if (!(control is IInputBehavior))
			throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");
		this._owner = (IInputBehavior)control;
	}
	
	#endregion

	#region ** properties

	/// <summary>
	/// The part being edited, or null when no field is selected.
	/// </summary>
	internal Part ActivePart
	{
		get
		{
			return _currentField;
		}
	}

	internal bool Active
	{
		get { return _isActive; }
		// Deactivating discards the current part's uncommitted input without a commit and leaves
		// no field selected.
		set
		{
			_isActive = value;
			
			if (!_isActive && _currentField != null)
			{
				_currentField.ResetEdit();
				_currentField = null;
			}
		}
	}

	internal int YearWindow
	{
		get { return _yearWindow; }
		// Clamped to 1 through 1000 (5000 becomes 1000) and pushed into a live state; ApplyFormat
		// passes the stored value to each new state.
		set
		{
			if (value < 1)
				_yearWindow = 1;
			else if (value > 1000)
				_yearWindow = 1000;
			else
				_yearWindow = value;

			if (this.dtc != null)
				this.dtc.twoDigitYearMax = _yearWindow;
		}
	}

	internal bool AllowRollover
	{
		get { return _allowRollover; }
		// Stored and mirrored into the state's noCascade flag, so true makes parts wrap within
		// themselves instead of carrying.
		set { _allowRollover = value; if (this.dtc != null) this.dtc.noCascade = value; }
	}

	internal bool AutoAdvance
	{
		get { return _autoAdvance; }
		set { _autoAdvance = value; }
	}

	internal bool WrapAround
	{
		get { return _wrapAround; }
		set { _wrapAround = value; }
	}

	#endregion

	#region ** public methods

	/// <summary>
	/// Resolves mode and pattern into part objects and returns false for an unknown mode. The new
	/// DateState has no culture or calendar until SetValue calls InitializeWithCalendar, so
	/// SetValue runs after this before the parts are rendered.
	/// </summary>
	internal bool ApplyFormat(FormatTypeEnum mode, string strFormat)
	{
		_isActive = false;
		switch (mode)
		{
			case FormatTypeEnum.DefaultFormat:
			case FormatTypeEnum.ShortDateLongTime:
				strFormat = "G";//"General Date";
				break;
			case FormatTypeEnum.GeneralDate:
			case FormatTypeEnum.ShortDateShortTime:
				strFormat = "g";//"Short Date Short Time";
				break;
			case FormatTypeEnum.CustomFormat:
				// A custom mode without a pattern behaves like the general date with long time.
				if (TextHelper.IsNullOrEmptyString(strFormat))
					strFormat = "G";
				break;
			case FormatTypeEnum.LongDate:
				strFormat = "D";//"Long Date";
				break;
			case FormatTypeEnum.MediumDate:
				strFormat = "dd-MMM-yy";
				break;
			case FormatTypeEnum.ShortDate:
				strFormat = "d";//"Short Date";
				break;
			case FormatTypeEnum.LongTime:
				strFormat = "T";//"Long Time";
				break;
			case FormatTypeEnum.MediumTime:
				strFormat = "hh:mm tt";//"Medium Time";
				break;
			case FormatTypeEnum.ShortTime:
				strFormat = "t";//"Short Time";
				break;
			case FormatTypeEnum.LongDateShortTime:
				strFormat = "f";//"Long Date Short Time";
				break;
			case FormatTypeEnum.LongDateLongTime:
				strFormat = "F";//"Long Date Long Time";
				break;
			case FormatTypeEnum.MonthAndDay:
				strFormat = "m";//"Month And Day";
				break;
			case FormatTypeEnum.DateAndTimeGMT:
				strFormat = "r";//"Date And Time GMT";
				break;
			case FormatTypeEnum.DateTimeSortable:
				strFormat = "s";//"Date Time Sortable";
				break;
			case FormatTypeEnum.GMTSortable:
				strFormat = "u";//"GMT Sortable";
				break;
			case FormatTypeEnum.LongDateTimeGMT:
				strFormat = "U";//"Long Date Time GMT";
				break;
			case FormatTypeEnum.YearAndMonth:
				strFormat = "y";//"Year And Month";
				break;
			default:
				return false;
		}

		DateTimeFormatInfo dtfi = this._owner.GetCulture().DateTimeFormat;
		// Single-character patterns, including a one-character custom pattern, are expanded to the
		// host culture's full patterns; characters outside this list are left as written.
		if (strFormat.Length == 1)
		{
			switch (strFormat[0])
			{
				case 'd':
					strFormat = dtfi.ShortDatePattern;
					break;
				case 'D':
					strFormat = dtfi.LongDatePattern;
					break;
				case 'f':
					strFormat = dtfi.LongDatePattern + " " + dtfi.ShortTimePattern;
					break;
				case 'F': case 'U':
					strFormat = dtfi.FullDateTimePattern;
					break;
				case 'g':
					strFormat = dtfi.ShortDatePattern + " " + dtfi.ShortTimePattern;
					break;
				case 'G':
					strFormat = dtfi.ShortDatePattern + " " + dtfi.LongTimePattern;
					break;
				case 'm': case 'M':
					strFormat = dtfi.MonthDayPattern;
					break;
				case 'r': case 'R':
					strFormat = dtfi.RFC1123Pattern;
					break;
				case 's':
					strFormat = dtfi.SortableDateTimePattern;
					break;
				case 't':
					strFormat = dtfi.ShortTimePattern;
					break;
				case 'T':
					strFormat = dtfi.LongTimePattern;
					break;
				case 'u':
					strFormat = dtfi.UniversalSortableDateTimePattern;
					break;
				case 'y': case 'Y':
					strFormat = dtfi.YearMonthPattern;
					break;
			}
		}

		StringBuilder fmtR = new StringBuilder(strFormat);
		StringBuilder tempString = new StringBuilder(30);

		// Each call builds a fresh part list and a fresh DateState, so any value loaded before is
		// dropped until SetValue is called again.
		_parts = new ArrayList(30);
		dtc = new DateState(this._yearWindow, this._allowRollover);
		dtc.hasOffset = false;
		dtc.clampDays = false;
		
		PartFlags NewPartsUsed = PartFlags.None;

		while (fmtR.Length > 0)
		{
			// A '%' before a specifier is removed so that, for example, "%d" is read as a day
			// field; a '%' before anything else falls to the literal case.
			if (fmtR[0] == '%' && fmtR.Length > 1)
			{
				char chnext = fmtR[1];
				if (chnext == 'd' || chnext == 'D' || chnext == 't' || chnext == 'T' ||
					chnext == 'f' || chnext == 'F' || chnext == 'g' || chnext == 'G' ||
					chnext == 'h' || chnext == 'H' || chnext == 'm' || chnext == 'M' ||
					chnext == 'r' || chnext == 'R' || chnext == 's' || chnext == 'u' ||
					chnext == 'U' || chnext == 'y' || chnext == 'Y' || chnext == 'z' ||
					chnext == 'E')
					fmtR.Remove(0, 1);
			}

			int fmtLen = fmtR.Length;
			if (fmtLen == 0)
				break;

			int nSize = 1;
			Part Pt;
			char ch = fmtR[0];

			switch (ch)
			{
				// One or two d's give a numeric day (two with a leading zero), three an
				// abbreviated weekday name, and four or more a full name. Only the numeric day
				// sets DayRollover.
				case 'd':
					while (nSize < fmtLen)
						if (fmtR[nSize] == 'd')
							nSize++;
						else
							break;

					if (nSize < 3)
					{
						Pt = new DayPart(nSize == 2);
						NewPartsUsed |= PartFlags.DayRollover;
					}
					else
						Pt = new DayOfWeekPart(nSize == 3);
					break;
				case 'f':
					// At most seven f's are read, matching the seven digits of a tick fraction.
					while (nSize < fmtLen && nSize < 7)
						if (fmtR[nSize] == 'f')
							nSize++;
						else
							break;
					Pt = new FractionPart(nSize);
					break;
				case 'g':
					while (nSize < fmtLen)
						if (fmtR[nSize] == 'g')
							nSize++;
						else
							break;
					// A '.' after the g's selects the symbol era form and is consumed with them;
					// two or more g's select the long name.
					bool dot = nSize < fmtLen && fmtR[nSize] == '.';
					Pt = new EraPart(_owner.GetCalendar() is JapaneseCalendarEx, nSize > 1, dot);
					if (dot)
						nSize++;
					break;
				case 'E':
					while (nSize < fmtLen && fmtR[nSize] == 'E')
						nSize++;
					Pt = new YearPart(true, false, true);
					break;
				case 'h':
					while (nSize < fmtLen)
						if (fmtR[nSize] == 'h')
							nSize++;
						else
							break;
					Pt = new HourPart(false, nSize > 1);
					break;
				case 'H':
					while (nSize < fmtLen)
						if (fmtR[nSize] == 'H')
							nSize++;
						else
							break;
					Pt = new HourPart(true, nSize > 1);
					break;
				case 'm':
					while (nSize < fmtLen)
						if (fmtR[nSize] == 'm')
							nSize++;
						else
							break;
					Pt = new MinutePart(nSize > 1);
					break;
				case 'M':
					// At most four M's are read: one or two give a numeric month, three an
					// abbreviated name, four a full name. A month after a day field turns on
					// clampDays, so "dd/MM/yyyy" sets it and "MM/dd/yyyy" does not.
					while (nSize < fmtLen)
						if (nSize < 4 && fmtR[nSize] == 'M')
							nSize++;
						else
							break;
					if (nSize < 3)
					{
						Pt = new MonthPart(true, nSize > 1, false);
					}
					else
					{
						Pt = new MonthPart(false, false, nSize == 3);
					}

					if ((NewPartsUsed & PartFlags.DayRollover) == PartFlags.DayRollover)
						dtc.clampDays = true;
					NewPartsUsed |= PartFlags.MonthRollover;
					break;
				case 's':
					while (nSize < fmtLen)
						if (fmtR[nSize] == 's')
							nSize++;
						else
							break;
					Pt = new SecondPart(nSize > 1);
					break;
				case 't':
					while (nSize < fmtLen)
						if (fmtR[nSize] == 't')
							nSize++;
						else
							break;
					Pt = new AmPmPart(nSize == 1);
					break;
				case 'y':
					// At most four y's are read; three are treated as two. One y gives an unpadded
					// two-digit year, two a padded one, four a four-digit year.
					while (nSize < fmtLen)
						if (nSize < 4 && fmtR[nSize] == 'y')
							nSize++;
						else
							break;
					if (nSize == 3)
						nSize = 2;
					if (nSize < 4)
						Pt = new YearPart(false, nSize > 1);
					else
						Pt = new YearPart(true, false);
					NewPartsUsed |= PartFlags.YearRollover;
					break;
				case 'z':
					while (nSize < fmtLen)
						if (fmtR[nSize] == 'z')
							nSize++;
						else
							break;
					// 'z' and "zz" yield a sign and an hour part; "zzz" adds a ':' literal and a
					// minute part. The last part created is added after the switch like any other.
					Pt = new SignPart();
					Pt.state = this.dtc;
					_parts.Add(Pt);
					Pt = new OffsetHourPart(nSize > 1);
					if (nSize > 2)
					{
						Pt.state = this.dtc;
						_parts.Add(Pt);
						Part separator = new LiteralPart(":");
						separator.state = this.dtc;
						_parts.Add(separator);
						Pt = new OffsetMinutePart();
					}
					this.dtc.hasOffset = true;
					break;
				case ':':
					Pt = new TimeSeparatorPart();
					break;
				case '/':
					Pt = new DateSeparatorPart();
					break;
				default:
					// Collects a literal run up to the next specifier character. A backslash
					// escapes the following character, and quoted text is copied without its
					// quotes, specifiers included. Example: "'at' h" yields the literal "at " and
					// leaves "h" for the next pass.
					tempString.Length = 0;
					nSize = 0;
					while (nSize < fmtLen)
					{
						char tmp1 = fmtR[nSize];

						if ((nSize > 0 && (
								tmp1 == 'd' || tmp1 == 'f' ||
								tmp1 == 'g' || tmp1 == 'h' || tmp1 == 'H' || tmp1 == 'm' ||
								tmp1 == 'M' || tmp1 == 's' || tmp1 == 't' || tmp1 == 'y' ||
								tmp1 == 'z' || tmp1 == ':' || tmp1 == '/' || tmp1 == '%' || tmp1 == 'E')))
							break;
						else
							nSize++;

						if (tmp1 == '\\' && nSize < fmtLen)
						{
							tempString.Append(fmtR[nSize]);
							nSize++;
						}
						else if (tmp1 == '"')
						{
							while (nSize < fmtLen && fmtR[nSize] != '"')
								tempString.Append(fmtR[nSize++]);
							if (nSize < fmtLen) nSize++;
						}
						else if (tmp1 == '\'')
						{
							while (nSize < fmtLen && fmtR[nSize] != '\'')
								tempString.Append(fmtR[nSize++]);
							if (nSize < fmtLen) nSize++;
						}
						else
							tempString.Append(tmp1);
					}
					Pt = new LiteralPart(tempString.ToString());
					break;
			}
			// Every part shares the one DateState, which is how a change in one field shows up in
			// the others.
			Pt.state = this.dtc;
			_parts.Add(Pt);

			fmtR.Remove(0, nSize);
		}
		
		dtc.rollFlags = NewPartsUsed;
		// allowEmpty is taken from AcceptsPartialInput, which returns true.
		dtc.allowEmpty = AcceptsPartialInput();

		_currentField = null;
		return true;
	}

	/// <summary>
	/// Returns true unconditionally, so every state built by ApplyFormat has allowEmpty set.
	/// </summary>
	protected internal bool AcceptsPartialInput()
	{
		return true;
	}

	private void Write(string szText)
	{
		// settingValue stays set while the host updates its text, so CanLeave returns true for
		// calls made during the write; restoring the old value in finally keeps nested writes
		// consistent.
		bool oldSettingValue = settingValue;
		settingValue = true;
		try
		{
			_owner.SetText(szText, true);
		}
		finally
		{
			settingValue = oldSettingValue;
		}
	}

	/// <summary>
	/// Each AppendTo refreshes its part's position and length, so the selection placed afterwards
	/// covers the current part exactly as rendered in this pass.
	/// </summary>
	internal void UpdateDisplay()
	{
		StringBuilder szTemp = new StringBuilder(60);
		for (int i = 0; i < _parts.Count; i++)
			((Part)_parts[i]).AppendTo(szTemp);

		Write(szTemp.ToString());
		if (_currentField != null)
			_owner.SetSelection(_currentField.position, _currentField.length);
		else
			_owner.SetSelection(0, 0);
	}

	/// <summary>
	/// Returns false for field kinds without a matching part type, such as the offset fields.
	/// </summary>
	internal bool SelectField(DateTimeField part, bool focus)
	{
		switch (part)
		{
			case DateTimeField.DayOfMonth:
				return ResetField(typeof(DayPart), focus);
			case DateTimeField.Month:
				return ResetField(typeof(MonthPart), focus);
			case DateTimeField.Year:
				return ResetField(typeof(YearPart), focus);
			case DateTimeField.Era:
				return ResetField(typeof(EraPart), focus);
			case DateTimeField.AMPM:
				return ResetField(typeof(AmPmPart), focus);
			case DateTimeField.Hour:
				return ResetField(typeof(HourPart), focus);
			case DateTimeField.Minute:
				return ResetField(typeof(MinutePart), focus);
			case DateTimeField.Second:
				return ResetField(typeof(SecondPart), focus);
			default:
				return false;
		}
	}

	#endregion

	#region ** private methods
	
	/// <summary>
	/// Walks from the first editable part with MoveNext(false), which commits each part it leaves,
	/// until one of the requested type is found; only the first part of that type can be reached.
	/// If none matches, the previous part reference is put back. Redraws only when focus is
	/// requested.
	/// </summary>
	private bool ResetField(Type field, bool focus)
	{
		if (!this.Active)
			return false;
		
		Part currentPart = _currentField;
		bool result = false;
		this.SelectFirstPart(false);
		do
		{
			if (_currentField.GetType() == field)
			{
				result = true;
				break;
			}
		} while (MoveNext(false));

		if (!result)
			_currentField = currentPart;
		else
			if (focus)
			this.UpdateDisplay();

		return result;
	}

	/// <summary>
	/// Leave commits the current part before the move. When no later editable part exists and wrap
	/// is false, it returns false with the current part left but still current, so callers re-enter
	/// it.
	/// </summary>
	private bool MoveNext(bool wrap)
	{
		if (_currentField != null)
		{
			_currentField.Leave();
			int total = _parts.Count;
			for (int i = curField + 1; i < total; i++)
			{
				if (((Part)_parts[i]).isEditable)
				{
					_currentField = (Part)_parts[i];
					curField = i;
					_currentField.Enter();
					return true;
				}
			}
		}

		if (wrap)
		{
			SelectFirstPart(false);
			return true;
		}
		return false;
	}

	private bool MovePrev(bool wrap)
	{
		if (_currentField != null)
		{
			_currentField.Leave();
			for (int i = curField - 1; i >= 0; i--)
			{
				if (((Part)_parts[i]).isEditable)
				{
					_currentField = (Part)_parts[i];
					curField = i;
					_currentField.Enter();
					return true;
				}
			}
		}

		if (wrap)
		{
			SelectLastPart(false);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Empty means the host shows no text, which happens after SetValue with allowEmpty or after
	/// Delete with the whole text selected.
	/// </summary>
	private bool IsEmpty()
	{
		return TextHelper.IsNullOrEmptyString(_owner.GetPromptText());
	}

	#endregion

	#region ** public methods
	
	/// <summary>
	/// Commits the current part and enters the first editable one; with no editable parts the
	/// current part becomes null. refresh controls whether the display is redrawn.
	/// </summary>
	internal void SelectFirstPart(bool refresh)
	{
		if (_currentField != null) _currentField.Leave();
		bool found = false;
		for (int i = 0; i < _parts.Count; i++)
		{
			_currentField = (Part)_parts[i];
			if (_currentField.isEditable)
			{
				curField = i;
				_currentField.Enter();
				found = true;
				break;
			}
		}

		if (!found) _currentField = null;
		
		if (refresh)
			UpdateDisplay(); 
	}

	internal void SelectLastPart(bool refresh)
	{
		if (_currentField != null) _currentField.Leave();
		bool found = false;
		for (int i = _parts.Count - 1; i >= 0; i--)
		{
			_currentField = (Part)_parts[i];
			if (_currentField.isEditable)
			{
				curField = i;
				_currentField.Enter();
				found = true;
				break;
			}
		}

		if (!found) _currentField = null;

		if (refresh)
			UpdateDisplay(); 
	}

	/// <summary>
	/// Also true when the whole text is selected and the format has more than one part; otherwise
	/// based on the index, counting literal parts too.
	/// </summary>
	internal bool HasPreviousPart()
	{
		if (_owner.GetSelectionLength() == _owner.GetPromptText().Length && (_parts != null && _parts.Count > 1))
			return true;
		return curField - 1 >= 0;
	}

	internal bool HasNextPart()
	{
		return curField + 1 < _parts.Count;
	}

	/// <summary>
	/// Finds the first editable part whose end, from the last render's lengths, is at or after the
	/// position. Example: "12/05" with day, separator and month parts: position 2 selects the day,
	/// position 3 the month. Clicking into the part already being edited keeps its typed input.
	/// </summary>
	internal void SelectPartAtPosition(int selstart)
	{
		int end = 0;
		for (int i = 0; i < _parts.Count; i++)
		{
			Part part = (Part)_parts[i];
			end += part.length;

			if (selstart <= end && part.isEditable)
			{
				if (_currentField != null)
				{
					if (_currentField.Equals(part))
						break;
					_currentField.Leave();
				}
				_currentField = part;
				curField = i;
				_currentField.Enter();
				break;
			}
		}

		UpdateDisplay();
	}

	/// <summary>
	/// Activates the editor, discards uncommitted input, and loads the value with the host's
	/// culture and calendar. With allowEmpty the text is cleared and no field is selected;
	/// otherwise the first editable field is selected and drawn.
	/// </summary>
	internal void SetValue(DateTime value, bool allowEmpty)
	{
		_isActive = true;
		if (_currentField != null) _currentField.ResetEdit();

		dtc.InitializeWithCalendar(value, _owner.GetCulture(), _owner.GetCalendar());

		if (allowEmpty)
		{
			_currentField = null;
			Write("");
		}
		else
		{
			SelectFirstPart(true);
		}
	}

	/// <summary>
	/// A partial commit pushes typed digits into the state without ending the edit, so the returned
	/// value includes input still being typed.
	/// </summary>
	internal DateTime GetValue()
	{
		if (_currentField != null)
			_currentField.Commit(false);

		return dtc.ToDateTime();
	}

	internal void IncrementPart()
	{
		if (_currentField != null)
			_currentField.Increment();
		UpdateDisplay();
	}

	internal void DecrementPart()
	{
		if (_currentField != null)
			_currentField.Decrement();
		UpdateDisplay();
	}

	/// <summary>
	/// Ignored when inactive or with Ctrl or Alt; Shift passes only with Tab and Home. Left and
	/// Right move between fields with wrap, and Up and Down spin the current field.
	/// </summary>
	internal void ProcessKeyDown(KeyEventArgs e)
	{
		if (!this._isActive)
			return;

		if ((e.Modifiers & (Keys.Control | Keys.Alt)) != 0)
			return;

		if ((e.Modifiers & Keys.Shift) == Keys.Shift && e.KeyCode != Keys.Tab && e.KeyCode != Keys.Home)
			return;

		switch (e.KeyCode)
		{
			case Keys.Left:
				MovePrev(true);
				UpdateDisplay();
				e.Handled = true;
				break;
			case Keys.Right:
				MoveNext(true);
				UpdateDisplay();
				e.Handled = true;
				break;
			case Keys.Tab:
				{
					// Tab moves between fields without wrapping. Past the last or first field, or
					// at once when the text is empty, the host's SetValidationState is called,
					// with true for forward and false for backward.
					if (!IsEmpty())
					{
						if ((e.Modifiers & Keys.Shift) == 0)
						{
							if (MoveNext(false))
								UpdateDisplay();
							else
							{
								this._currentField = null;
								UpdateDisplay();
								this._owner.SetValidationState(true, true);
							}
						}
						else
						{
							if (MovePrev(false))
								UpdateDisplay();
							else
							{
								this._currentField = null;
								UpdateDisplay();

								this._owner.SetValidationState(false, true);
							}
						}
					}
					else
					{
						if ((e.Modifiers & Keys.Shift) == 0)
						{
							this._owner.SetValidationState(true, true);
						}
						else
						{
							this._owner.SetValidationState(false, true);
						}
					}
					e.Handled = true;
				}
				break;
			case Keys.Delete:
				string text = _owner.GetPromptText();
				// When the whole text is selected from the start, the current field is committed
				// and dropped and the display cleared; otherwise only the current field's
				// uncommitted input is discarded.
				if (text != null
					&& _owner.GetSelectionStart() == 0
					&& text.Length == _owner.GetSelectionLength())
				{
					if (_currentField != null)
					{
						_currentField.Leave();
						_currentField = null;
					}
					Write("");
				}
				else if (_currentField != null)
				{
					_currentField.ResetEdit();
				}
				e.Handled = true;
				break;
			case Keys.Up:
				IncrementPart();
				e.Handled = true;
				break;
			case Keys.Down:
				DecrementPart();
				e.Handled = true;
				break;
			case Keys.Home:
				// The end of the previously current field is kept so Shift+Home can select from
				// the start up to it after the first field is selected.
				int st = -1;
				if (null != _currentField)
				{
					st = _currentField.position + _currentField.length;
					_currentField.Leave();
				}
				SelectFirstPart(true);

				if (e.Modifiers == Keys.Shift && st != -1)
					_owner.SetSelection(0, st);

				e.Handled = true;
				break;
			case Keys.End:
				if (null != _currentField)
				{
					_currentField.Leave();
				}
				SelectLastPart(true);
				e.Handled = true;
				break;
			// These keys are left unhandled for the host, while Page Up and Page Down are
			// swallowed.
			case Keys.Select:
			case Keys.Print:
			case Keys.Execute:
			case Keys.Snapshot:
			case Keys.Insert: 
				break;
			case Keys.Prior:
			case Keys.Next:
				e.Handled = true;
				break;
		}
	}

	/// <summary>
	/// Selects the first field if none is current and passes the character to it. Complete with
	/// AutoAdvance moves on, using WrapAround. Rejected moves on when the next part accepts the
	/// character, so typing a separator jumps to the following field. A failed move re-enters the
	/// current field, since MoveNext already committed it. The key is always marked handled.
	/// </summary>
	internal void ProcessKeyPress(KeyPressEventArgs e)
	{
		if (!this._isActive)
			return;

		if (_currentField == null)
			SelectFirstPart(false);
		
		if (_currentField != null)
		{
			KeyResult res = _currentField.HandleKey(e);
			if (res == KeyResult.Complete && this.AutoAdvance)
			{
				if (!MoveNext(this.WrapAround) && _currentField != null)
					_currentField.Enter();
			}
			else if (res == KeyResult.Rejected
				&& curField + 1 < _parts.Count
				&& ((Part)_parts[curField + 1]).Accepts(e.KeyChar)
				&& !MoveNext(false)
				&& _currentField != null)
			{
				_currentField.Enter();
			}
		}

		UpdateDisplay();
		e.Handled = true;
	}

	/// <summary>
	/// Returns true when inactive or while a write is in progress, and when the text is empty; with
	/// text present it redraws and returns false.
	/// </summary>
	internal bool CanLeave()
	{
		if (!this._isActive || settingValue) return true;
		if (!IsEmpty())
		{
			UpdateDisplay();
			return false;
		}
		else return true;
	}
	#endregion

	#region Every variable and method
	/// <summary>
	/// The state shared by all parts, created by ApplyFormat; null until then, which YearWindow and
	/// AllowRollover check before updating it.
	/// </summary>
	private DateState dtc;
	/// <summary>
	/// Default for YearWindow, passed to each new DateState as twoDigitYearMax.
	/// </summary>
	private int _yearWindow = 300;

	/// <summary>
	/// Default true, so new states start with noCascade set and fields wrap within themselves.
	/// </summary>
	private bool _allowRollover = true;
	private bool _autoAdvance = true;
	private bool _wrapAround;
	private bool settingValue;
	/// <summary>
	/// Index in _parts of _currentField, kept in step by every method that changes the current
	/// part.
	/// </summary>
	private int curField;
	private Part _currentField;
	#endregion
}
#endregion
