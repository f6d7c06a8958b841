/*
 * Concrete segments of a date edit mask. Each segment writes its text into a shared StringBuilder
 * and records StartIndex and Length, so the list can map caret positions to segments; all segments
 * read and write one DateContext. LiteralSegment, SeparatorSegment and DayNameSegment only render
 * text and answer Matches for a typed character. DaySegment and MonthSegment are selectable: they
 * keep a working value that keystrokes, Increment and Decrement change, and Commit then writes it
 * into the context. Digit entry returns Finalize once no further digit could still fit. A day or
 * month that does not fit is placed by trying other months or up to three later years, depending
 * on whether the day and year come before the month in the pattern.
 */
using System;
using System.Text;
using System.Windows.Forms;

class LiteralSegment : MaskSegment
{
	private readonly string _text;
	internal LiteralSegment(string text)
	{
		this._text = text;
	}

	internal override void AppendTo(StringBuilder stringBuilder)
	{
        // StartIndex and Length frame exactly the text appended here, so the span always equals
        // the rendered text.
        StartIndex = stringBuilder.Length;
		stringBuilder.Append(_text);
        Length = (stringBuilder.Length - StartIndex);
	}

	internal override bool Matches(char valueChar)
	{
        // An empty literal never matches.
        if (string.IsNullOrEmpty(_text))
            return false;

        if (Context.CharsEqual(valueChar, _text[0]))
            return true;

        // A literal that starts with whitespace also matches its first non-blank character.
        // Example: with " - ", both ' ' and '-' match; a literal made only of blanks gets no
        // second chance.
        if (Char.IsWhiteSpace(_text, 0))
        {
            int i = 1, len = _text.Length;
            for (; i < len; ++i)
                if (!Char.IsWhiteSpace(_text, i))
                    break;
            if (i < len && Context.CharsEqual(valueChar, _text[i]))
                return true;
        }

        return false;
	}
}

class SeparatorSegment : MaskSegment
{
	internal override void AppendTo(StringBuilder stringBuilder)
	{
        StartIndex = stringBuilder.Length;
		// Renders the DateSeparator of the applied culture, whatever '/' was in the pattern.
		stringBuilder.Append(Context.DateFormat.DateSeparator);
        Length = (stringBuilder.Length - StartIndex);
	}

	internal override bool Matches(char valueChar)
	{
        string ds = Context.DateFormat.DateSeparator;
        if (string.IsNullOrEmpty(ds))
            return false;
        // Only the first character of the separator is compared, ignoring case.
        return Context.CharsEqual(valueChar, ds[0]);
	}
}

class DayNameSegment : MaskSegment
{
	internal DayNameSegment(bool isShort)
	{
		// BuildSegments passes true for "ddd" and false for four or more 'd'.
		this.UseAbbreviated = isShort;
	}

	internal override void AppendTo(StringBuilder stringBuilder)
	{
        StartIndex = stringBuilder.Length;
		stringBuilder.Append(this.NameDay());
        Length = (stringBuilder.Length - StartIndex);
	}

	internal override bool Matches(char valueChar)
	{
        string s = this.NameDay();
        if (string.IsNullOrEmpty(s))
            return false;
        return Context.CharsEqual(valueChar, s[0]);
	}

	private string NameDay()
	{
		// The name comes from Context.WeekDay, which SetFields keeps in step with the date.
		if (!UseAbbreviated)
            return Context.DateFormat.GetDayName(Context.WeekDay);
		return Context.DateFormat.GetAbbreviatedDayName(Context.WeekDay);
	}
}

class DaySegment : MaskSegment
{
	/// <summary>
	/// While the segment is not selected this mirrors Context.Day; while it is selected it holds
	/// the digits typed so far.
	/// </summary>
	private int _val;
    /// <summary>
    /// The longest month length found by Activate; HandleKeyPress uses it to decide when a single
    /// digit already ends input.
    /// </summary>
    private int _maxDayInMonth;

	internal DaySegment(bool IntStringValue)
	{
		// True for "dd": single-digit days are padded with '0' until the user starts typing.
		this.PadToTwoDigits = IntStringValue;
        this.IsSelectable = true;
	}

	internal override void AppendTo(StringBuilder stringBuilder)
	{
        StartIndex = stringBuilder.Length;

        if (!IsSelected)
            _val = Context.Day;

		// Padding stops once the value is edited, so a typed '3' shows as "3", not "03".
		if (!IsEdited && PadToTwoDigits && _val < 10)
			stringBuilder.Append('0');	// leading '0'

		stringBuilder.Append(_val);

        Length = (stringBuilder.Length - StartIndex);
	}

	/// <summary>
	/// Scans up to four years from the current one, staying below 9999, for the longest month the
	/// typed day could land in. If the day does not precede the month, only the current month is
	/// checked in each year; otherwise every month is. If the year precedes the month, only the
	/// current year is scanned. Example: February, day after month, year after month, years 2023 to
	/// 2026: 2024 gives 29.
	/// </summary>
	internal override void Activate()
	{
		base.Activate();

		this._val = Context.Day;

        var calendar = Context.CurrentCalendar;

        this._maxDayInMonth = 1;
        // first find max days across 4 consecutive years
        for (int y = Context.Year; y - Context.Year < 4 && y < 9999; y++)
        {
            int newval;
            if (!Context.DayInPattern)
            {
                newval = calendar.GetDaysInMonth(y, Context.Month);
                if (this._maxDayInMonth < newval)
                    this._maxDayInMonth = newval;
            }
            else
            {
                int months = calendar.GetMonthsInYear(y);
                for (int j = 1; j <= months; j++)
                {
                    newval = calendar.GetDaysInMonth(y, j);
                    if (this._maxDayInMonth < newval)
                        this._maxDayInMonth = newval;
                }
            }
            if (Context.YearInPattern)
                break;
        }
	}

	/// <summary>
	/// Unedited values are not written. After base.Commit normalises the date, _val is reread
	/// because an invalid day makes the context fall back to its previous date.
	/// </summary>
	internal override void Commit(bool finish)
	{
		if (IsEdited)
		{
			Context.Day = this._val;
			base.Commit(finish);
			this._val = Context.Day;
		}
	}

	/// <summary>
	/// Wraps past the current month's last day to 1, then commits at once. Example: 31 January
	/// becomes 1.
	/// </summary>
	internal override void Increment()
	{
		this._val++;
        if (this._val > Context.CurrentCalendar.GetDaysInMonth(Context.Year, Context.Month))
			this._val = 1;
		IsEdited = true;
		Context.IsDirty = true;
		this.Commit(true);
	}

	internal override void Decrement()
	{
		--this._val;
        int max = Context.CurrentCalendar.GetDaysInMonth(Context.Year, Context.Month);
        // Zero, or a value too large after the month changed, wraps to the month's last day.
        // Example: 31 in a 30-day month becomes 30.
        if (this._val == 0 || this._val > max)
            this._val = max;
		IsEdited = true;
		Context.IsDirty = true;
		this.Commit(true);
	}

	internal override KeyResult HandleKeyPress(System.Windows.Forms.KeyPressEventArgs e)
	{
        if (e.KeyChar >= '0' && e.KeyChar <= '9')
		{
            int digit = (int)e.KeyChar - 48;
            // The typed digit is appended to the working value, e.g. 2 then '5' gives 25; this
            // only counts when IsEdited shows digits were already typed.
            int newval = this._val * 10 + digit;
			var calendar = Context.CurrentCalendar;
			int maxDay = calendar.GetDaysInMonth(Context.Year, Context.Month);
			bool success = false;
			if (IsEdited)
			{
                if (newval <= maxDay)
			    {
				    this._val = newval;
                    success = true;
			    }
                else
                {
                    // try consecutive years
                    int year = Context.Year;
                    // When the day comes before the month, the month may move to the first month
                    // of this year where the value fits. Example: February 2023 with 30 typed
                    // selects January.
                    if (Context.DayInPattern)
                    {
                        int months = calendar.GetMonthsInYear(year);
                        for (int month = 1; month <= months; ++month)
                        {
                            if (newval <= calendar.GetDaysInMonth(year, month))
                            {
                                Context.Month = month;
                                this._val = newval;
                                success = true;
                                break;
                            }
                        }
                    }
                    // When the year does not come before the month, the next three years are tried
                    // as well. Example: with the day after the month, 29 in February 2023 moves
                    // the year to 2024.
                    if (!Context.YearInPattern)
                    {
                        while (!success && year - Context.Year < 3)
                        {
                            ++year;
                            if (!Context.DayInPattern)
                            {
                                if (newval <= calendar.GetDaysInMonth(year, Context.Month))
                                {
                                    Context.Year = year;
                                    this._val = newval;
                                    success = true;
                                }
                            }
                            else
                            {
                                int months = calendar.GetMonthsInYear(year);
                                for (int month = 1; month <= months; ++month)
                                {
                                    if (newval <= calendar.GetDaysInMonth(year, month))
                                    {
                                        Context.Month = month;
                                        Context.Year = year;
                                        this._val = newval;
                                        success = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
			}
            // If no combined value fits, input restarts with the single digit. A '0' alone sets
            // HasPendingValue and changes nothing, so "0" then "7" gives 7 and finalises at once.
            if (!success)
			{
				if (digit > 0 && digit <= maxDay)
					this._val = digit;
                else
                {
                    if (digit == 0)
                    {
                        HasPendingValue = true;

                        return KeyResult.Handled;
                    }
                    else
                        return KeyResult.NotHandled;
                }
			}
			IsEdited = true;
			// Finalises when another digit could not fit. Example: with a maximum of 31, '3' waits
			// because 30 is at most 31, while '4' finalises because 40 is over 31; with 29, '3'
			// finalises.
			if (HasPendingValue || this._val * 10 > this._maxDayInMonth)
			{
				HasPendingValue = false;
				return KeyResult.Finalize;
			}
		}
		else if (e.KeyChar == '\b' && IsEdited)
		{
			// Backspace first drops a pending '0'; otherwise it removes the last digit (25 becomes
			// 2), and a value of 10 or less returns to Context.Day and clears the edit.
			if (HasPendingValue)
			{
				HasPendingValue = false;
				IsEdited = false;

				return KeyResult.Handled;
			}
            if (this._val > 10)
                this._val /= 10;
            else
            {
                this._val = Context.Day;
                IsEdited = false;
            }
		}
        else
            return KeyResult.NotHandled;

        return KeyResult.Handled;
	}
}

class MonthSegment : MaskSegment
{
	/// <summary>
	/// The uppercase letters typed so far while IsTyping is set.
	/// </summary>
	private string searchString;
	/// <summary>
	/// Uppercased month names taken at activation and used for prefix matching; only the first
	/// GetMonthsInYear entries are searched.
	/// </summary>
	private string[] monthNames;
	private int val;
	/// <summary>
	/// The day at activation. Commit restores it whenever it fits the chosen month, so a clamp from
	/// an earlier pick is undone. Example: 31, then February clamps it to 28, then March brings
	/// back 31.
	/// </summary>
	private int oldVal;
	/// <summary>
	/// The year at activation. Every commit starts again from it, so year jumps from earlier picks
	/// do not pile up.
	/// </summary>
	private int oldYearVal;

	internal MonthSegment(bool isLong, bool isShort, bool isText)
	{
		// From BuildSegments: "M" and "MM" are numeric ("MM" padded), "MMM" uses abbreviated names
		// and "MMMM" full names.
		this.IsNumericMonth = isLong;
		this.PadToTwoDigits = isShort;
		this.UseAbbreviated = isText;
        this.IsSelectable = true;
	}

	internal override void AppendTo(StringBuilder stringBuilder)
	{
        StartIndex = stringBuilder.Length;

        if (!IsSelected)
            this.val = Context.Month;
            
        if (!IsEdited && IsNumericMonth && PadToTwoDigits && this.val < 10)
            stringBuilder.Append('0');	// leading '0'

        if (IsNumericMonth)
			stringBuilder.Append(this.val);
		else
            stringBuilder.Append(UseAbbreviated ? Context.DateFormat.GetAbbreviatedMonthName(this.val) : Context.DateFormat.GetMonthName(this.val));

        Length = (stringBuilder.Length - StartIndex);
	}

	internal override void Activate()
	{
		base.Activate();

		this.val = Context.Month;
		this.oldVal = Context.Day;
		this.oldYearVal = Context.Year;
		this.IsTyping = false;

		// Uppercasing with the culture's TextInfo makes letter matching case-insensitive.
		if (!IsNumericMonth)
		{
            this.monthNames = UseAbbreviated ? Context.DateFormat.AbbreviatedMonthNames : Context.DateFormat.MonthNames;
            var textInfo = Context.CultureTextInfo;

            for (int i = 0; i < this.monthNames.Length; ++i)
				this.monthNames[i] = textInfo.ToUpper(this.monthNames[i]);
		}
	}

	internal override void Commit(bool finish)
	{
		if (IsEdited)
		{
            Context.Month = this.val;
            Context.Year = this.oldYearVal;
            var calendar = Context.CurrentCalendar;
            int maxDayInMonth = calendar.GetDaysInMonth(Context.Year, this.val);

            // When the day is too long for the chosen month and only the day precedes the month,
            // the next three years are tried; otherwise the day is clamped. Example: 29 February
            // 2023 moves to 2024 if the year comes after the month, and becomes 28 if it comes
            // before.
            if (Context.Day > maxDayInMonth)
            {
                // check consecutive years
                bool success = false;
                if (Context.DayInPattern && !Context.YearInPattern)
                {
                    for (int newYearVal = Context.Year + 1; newYearVal - Context.Year < 4; ++newYearVal)
                    {
                        maxDayInMonth = calendar.GetDaysInMonth(newYearVal, this.val);
                        if (Context.Day <= maxDayInMonth)
                        {
                            Context.Year = newYearVal;
                            success = true;
                            break;
                        }
                    }
                }
                if (!success)
                    Context.Day = calendar.GetDaysInMonth(Context.Year, this.val);
            }
            else
            {
                if (this.oldVal <= maxDayInMonth)
                    Context.Day = this.oldVal;
            }

			base.Commit(finish);

			// The month is reread after base.Commit, which may have fallen back to the previous
			// date.
			this.val = Context.Month;
			this.IsTyping = false;
		}
	}

	internal override void Increment()
	{
        this.val++;
        // Wraps using the month count of the current year, so calendars with 13-month years get 13
        // before 1.
        if (this.val > Context.CurrentCalendar.GetMonthsInYear(Context.Year))
			this.val = 1;
		IsEdited = true;
        Context.IsDirty = true;
		this.Commit(true);
	}

	internal override void Decrement()
	{
		--this.val;
		if (this.val == 0)
			this.val = Context.CurrentCalendar.GetMonthsInYear(Context.Year);
		IsEdited = true;
		Context.IsDirty = true;
		this.Commit(true);
	}

	internal override KeyResult HandleKeyPress(KeyPressEventArgs e) {
		// Digits work as in DaySegment. Example with 12 months: '1' waits (10 is at most 12), '2'
		// finalises (20 is over 12), and "11" finalises after the second digit (110 is over 12).
		if (e.KeyChar >= '0' && e.KeyChar <= '9') {
			IsTyping = false;
            int digit = (int)e.KeyChar - 48;
            int newval = this.val * 10 + digit;
            var calendar = Context.CurrentCalendar;
			int months = calendar.GetMonthsInYear(Context.Year);
            if (IsEdited && newval <= months) {
				this.val = newval;
            } else if (digit >= 1 && digit <= months) {
				this.val = digit;
            } else {
                if (digit == 0) {
                    HasPendingValue = true;
                    return KeyResult.Handled;
                }
                return KeyResult.NotHandled;
            }
			
            IsEdited = true;

			if (HasPendingValue || this.val * 10 > months) {	 // MM part has maximal possible input
				this.HasPendingValue = false;
				return KeyResult.Finalize;
			}
		} else {
			// Letters narrow the month by prefix: exactly one match selects it and finalises,
			// several matches keep collecting, and none restarts the search with the next letter.
			// Example in English: "J" matches three months and waits; "JA" selects January.
			if (!IsNumericMonth && Char.IsLetter(e.KeyChar)) {
				// try to parse the String Month token
				if (!IsTyping) {
					IsTyping = true;
					searchString = "";
				}

				// append current char
				searchString += Context.CultureTextInfo.ToUpper(e.KeyChar).ToString();
				
				// search array for begining month's names
				int monthsCount = Context.CurrentCalendar.GetMonthsInYear(Context.Year);
				int NameIndex = 0;
				for (int i = 0; i < monthsCount; ++i) {
					if (monthNames[i].StartsWith(searchString)) {
						if (NameIndex == 0) {
							NameIndex = i + 1;
						} else {
							NameIndex = -1;
							break;
						}
					}
				}

				if (NameIndex > 0) {	// Found and only one
					val = NameIndex;
					this.IsTyping = false;
                    this.IsEdited = true;
					return KeyResult.Finalize;
				}
				if (NameIndex == 0) {
					this.IsTyping = false;
				}
				return KeyResult.Handled;
			}
			if (e.KeyChar == '\b') {
				// Backspace while searching only abandons the search; otherwise it edits digits as
				// DaySegment does.
				if (IsTyping) {
					IsTyping = false;
				} else if (IsEdited) {
					if (HasPendingValue) {
						HasPendingValue = false;
						IsEdited = false;
						return KeyResult.Handled;
					}
                    if (this.val > 10)
                        this.val /= 10;
                    else {
                        this.val = Context.Month;
                        this.IsEdited = false;
                    }
				} else
					return KeyResult.NotHandled;
			} else
				return KeyResult.NotHandled;
		}
		return KeyResult.Handled;
	}

}
