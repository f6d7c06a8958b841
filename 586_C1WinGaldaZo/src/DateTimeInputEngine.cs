/*
 * Turns a date/time format into a row of mask segments so that a text control can edit a date one
 * field at a time. BuildSegments expands a format kind or one-letter standard format into a
 * pattern from the owner's culture. It then parses that pattern into literal, separator and field
 * segments, and all of them share one DateState holding the broken-down date and UTC offset.
 * BuildSegments must run before SetDateTime, which loads that state and selects the first editable
 * field. Key handlers send digits, letters and arrows to the current segment, which buffers its
 * own value and writes it into the state on Commit. RefreshText then rebuilds the whole text and
 * selects the current segment's span.
 */
namespace C1.Win.GaldaZo
{
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

internal partial class DateTimeInputEngine
{
    /// <summary>
    /// Only an EditableControl is accepted, because every later call for text, selection, culture
    /// and focus goes through that type; any other control throws ArgumentException naming the
    /// parameter.
    /// </summary>
    internal DateTimeInputEngine(Control control) {
        if (!(control is EditableControl)) {
            throw new ArgumentException(InputResources.ControlInterfaceMessage, "control");
        }
        owner = (EditableControl) control;
    }

    /// <summary>
    /// Callback target for reading and writing the text, selection and culture, and for moving
    /// focus.
    /// </summary>
    private EditableControl owner;
    /// <summary>
    /// Ordered list of every segment, literal or editable, rebuilt by each BuildSegments call; it
    /// stays null until that first call, so the text and navigation methods need it to have run.
    /// </summary>
    private ArrayList segments;
    /// <summary>
    /// Index of current within segments. It is left unchanged when current is set to null, so
    /// HasNextSegment and CanMoveBack then read the last selected position.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// Set by SetDateTime and cleared by BuildSegments; while false, the key handlers ignore input
    /// and CommitIfValid returns true.
    /// </summary>
    private bool active = false;
    /// <summary>
    /// Threshold copied into each new DateState; ParseYear sends a four-digit year field's typed
    /// value below it through the calendar's two-digit year rule.
    /// </summary>
    private int minShortYear = 300;
    private bool wrapFields = true;
    private bool autoAdvance = true;
    /// <summary>
    /// Shared by every segment of the current mask and replaced on each BuildSegments, so segments
    /// from an older list never see the new state.
    /// </summary>
    private DateState state = null;
    /// <summary>
    /// Segment that holds the selection. It is null when the pattern has no editable field, after
    /// the text is cleared, or after Tab leaves the last field.
    /// </summary>
    private MaskSegment current;
    /// <summary>
    /// True only while SetText is inside owner.OnSetText, so CommitIfValid can tell a text change
    /// the engine caused itself.
    /// </summary>
    private bool settingText = false;

    internal bool Active {
        get { return active; }
        // Turning off drops the current segment's edit flags without committing, so a typed but
        // uncommitted value is discarded rather than written to the state.
        set {
            active = value;
            if (!active && current != null) {
                current.ClearFlags();
                current = null;
            }
        }
    }

    internal int MinShortYear {
        get { return minShortYear; }
        // Clamped into 1 to 1000; for example 0 becomes 1 and 5000 becomes 1000. The value is also
        // pushed into the live state so the current mask uses it at once.
        set {
            if (value < 1) {
                minShortYear = 1;
            }
            else if (value > 1000) {
                minShortYear = 1000;
            }
            else {
                minShortYear = value;
            }
            if (state != null) {
                state.MinShortYear = minShortYear;
            }
        }
    }

    internal bool WrapFields {
        get { return wrapFields; }
        set {
            // When true, stepping a field past its limit wraps inside that field; when false, the
            // step carries into the neighbouring fields. The value is pushed into the live state
            // as well.
            wrapFields = value;
            if (state != null) {
                state.WrapFields = value;
            }
        }
    }

    /// <summary>
    /// Only HandleKeyPress reads this; when false, a segment that reports Advance keeps the
    /// selection.
    /// </summary>
    internal bool AutoAdvance {
        get { return autoAdvance; }
        set { autoAdvance = value; }
    }

    /// <summary>
    /// Base for every piece of the mask. AppendText records Start and Length, which RefreshText
    /// uses for the selection and SelectSegmentAt uses for hit testing. Loaded means the segment
    /// shows its own copy of the value taken at Select rather than rereading the state. Edited
    /// means the user has changed that copy. Pending means a leading zero digit is waiting for a
    /// second digit.
    /// </summary>
    private abstract class MaskSegment
    {
        internal DateState State;

        internal abstract void AppendText(StringBuilder p);

        /// <summary>
        /// Loaded makes AppendText show the segment's own buffer from now on instead of the state.
        /// </summary>
        internal virtual void Select() {
            Loaded = true;
            Edited = false;
            Pending = false;
        }

        /// <summary>
        /// Commits with a text refresh before clearing the flags, so leaving a segment always
        /// writes its typed value into the state.
        /// </summary>
        internal virtual void Deselect() {
            Commit(true);
            Loaded = false;
            Edited = false;
            Pending = false;
        }

        /// <summary>
        /// Unlike Deselect, nothing is committed here: buffered edits are dropped and the next
        /// AppendText rereads the state.
        /// </summary>
        internal void ClearFlags() {
            Loaded = false;
            Edited = false;
            Pending = false;
        }

        /// <summary>
        /// Subclasses copy their buffered value into State before calling this. The DateTime is
        /// rebuilt from the state's parts. If those parts form no valid date, for example day 31 in
        /// a 30-day month, the exception is swallowed and the previous Time is passed to SetTime
        /// instead. Clearing Edited only on refresh makes the next AppendText show the padded form;
        /// with false, the typed form stays on screen.
        /// </summary>
        internal virtual void Commit(bool refreshText) {
            if (refreshText) {
                Edited = false;
            }
            DateTime newTime;
            try {
                newTime = State.BuildDateTime();
            }
            catch (Exception) {
                newTime = State.Time;
            }
            State.SetTime(newTime);
            Pending = false;
        }

        /// <summary>
        /// No effect for segments that hold no value, such as literals and separators.
        /// </summary>
        internal virtual void Increment() {
        }

        internal virtual void Decrement() {
        }

        /// <summary>
        /// Segments without input reject every key, which lets HandleKeyPress test whether the next
        /// segment matches it.
        /// </summary>
        internal virtual SegmentResult HandleKey(KeyPressEventArgs e) {
            return SegmentResult.Rejected;
        }

        /// <summary>
        /// Asked about the segment after one that rejected a key. True means the key is this
        /// segment's leading character, so the caret skips past it.
        /// </summary>
        internal virtual bool Matches(char c) {
            return false;
        }

        /// <summary>
        /// Set only by the constructors of editable segments; all navigation skips segments where
        /// it is false.
        /// </summary>
        internal bool Selectable = false;
        internal int Start = 0;
        internal int Length = 0;
        protected bool Loaded = false;
        protected bool Edited = false;
        protected bool Pending = false;
    }

    private partial class DateState
    {
        /// <summary>
        /// Holds the broken-down date, time and offset that every segment of one mask reads and
        /// writes.
        /// </summary>
        internal DateState(int minShortYear, bool wrapDateTimeFields) {
            MinShortYear = minShortYear;
            WrapFields = wrapDateTimeFields;
        }

        /// <summary>
        /// Last committed value; the Commit methods fall back to it when the parts cannot be built
        /// into a date.
        /// </summary>
        internal DateTime Time;
        internal TimeSpan Offset;
        internal CultureInfo Culture;
        internal TextInfo TextSettings;
        internal DateTimeFormatInfo FormatInfo;
        internal Calendar CalendarInfo;
        internal int Year;
        internal int Month;
        internal int Day;
        internal DayOfWeek Weekday;
        internal int Hour;
        internal int Minute;
        internal int Second;
        /// <summary>
        /// Sub-second ticks, kept in the range 0 to 9999999 by FractionSegment and added on top of
        /// the whole-second value in BuildDateTime.
        /// </summary>
        internal long Fraction;
        internal int Era;
        internal int OffsetHours;
        internal int OffsetMinutes;
        internal int MinShortYear;
        internal bool WrapFields;
        /// <summary>
        /// Set when the pattern contains z. It makes Load read the machine's offset and makes
        /// GetLocalTime convert back through Offset.
        /// </summary>
        internal bool HasOffset;
        /// <summary>
        /// True only when the pattern has a day-of-month, a month and a year. IncrementDate and
        /// DecrementDate do nothing otherwise, so time carries stop at the date.
        /// </summary>
        internal bool HasFullDate;
        internal bool OffsetNegative;
        /// <summary>
        /// True when a day-of-month field comes before the first month field. The day can then be
        /// typed while the month may still change, so the day field allows the longest month.
        /// </summary>
        internal bool DayPrecedesMonth;

        /// <summary>
        /// The culture objects are captured before SetTime, because segments read FormatInfo,
        /// CalendarInfo and TextSettings while rendering. The offset comes from the current time
        /// zone for this value, and only when the pattern shows one.
        /// </summary>
        internal void Load(DateTime value, CultureInfo culture) {
            Culture = culture;
            TextSettings = culture.TextInfo;
            FormatInfo = culture.DateTimeFormat;
            CalendarInfo = FormatInfo.Calendar;
            SetTime(value);
            if (HasOffset) {
                SetOffset(System.TimeZone.CurrentTimeZone.GetUtcOffset(value));
            }
        }

        internal DateTime GetLocalTime() {
            // With an offset field, Time is taken as local to the edited offset: subtracting
            // Offset and then calling ToLocalTime gives the machine's local time. For example,
            // 10:00 at +02:00 becomes 08:00 before that conversion. Values below the fixed tick
            // threshold, and any value when no offset is shown, are returned unchanged.
            if (HasOffset && Time.Ticks >= 1728000000000L) {
                return Time.Subtract(Offset).ToLocalTime();
            }
            return Time;
        }

        /// <summary>
        /// Splits the offset into a sign and two non-negative parts; for example -05:30 gives
        /// OffsetNegative true, OffsetHours 5 and OffsetMinutes 30. Any whole days in the TimeSpan
        /// are not kept.
        /// </summary>
        internal void SetOffset(TimeSpan value) {
            Offset = value;
            if (value.Ticks < 0) {
                OffsetNegative = true;
                OffsetHours = -value.Hours;
                OffsetMinutes = -value.Minutes;
            }
            else {
                OffsetNegative = false;
                OffsetHours = value.Hours;
                OffsetMinutes = value.Minutes;
            }
        }

        internal DateTime BuildDateTime() {
            // Converts through the culture's calendar with zero milliseconds and era 0, then adds
            // Fraction as raw ticks. Out-of-range parts throw, and every caller catches that.
            return new DateTime(CalendarInfo.ToDateTime(Year, Month, Day, Hour, Minute, Second, 0, 0).Ticks + Fraction);
        }

        /// <summary>
        /// Applies the sign to both parts; for example negative, 5 and 30 give -05:30.
        /// </summary>
        internal TimeSpan BuildOffset() {
            if (OffsetNegative) {
                return new TimeSpan(-OffsetHours, -OffsetMinutes, 0);
            }
            return new TimeSpan(OffsetHours, OffsetMinutes, 0);
        }

        /// <summary>
        /// Moves one day forward, rolling into the next month or year; on the last day of year 9999
        /// nothing changes.
        /// </summary>
        internal void IncrementDate() {
            if (HasFullDate) {
                if (Day < CalendarInfo.GetDaysInMonth(Year, Month)) {
                    Day++;
                }
                else if (Month < CalendarInfo.GetMonthsInYear(Year)) {
                    Day = 1;
                    Month++;
                }
                else if (Year < 9999) {
                    Day = 1;
                    Month = 1;
                    Year++;
                }
            }
        }

        /// <summary>
        /// Moves one day back; for example the first of a month becomes the calendar's last day of
        /// the previous month. On the first day of year 1 nothing changes.
        /// </summary>
        internal void DecrementDate() {
            if (HasFullDate) {
                if (Day > 1) {
                    Day--;
                }
                else if (Month > 1) {
                    Month--;
                    Day = CalendarInfo.GetDaysInMonth(Year, Month);
                }
                else if (Year > 1) {
                    Year--;
                    Month = CalendarInfo.GetMonthsInYear(Year);
                    Day = CalendarInfo.GetDaysInMonth(Year, Month);
                }
            }
        }
    }

    /// <summary>
    /// Commits the offset fields instead of the date: the state's sign, hours and minutes are
    /// rebuilt into Offset. If that fails, the old Offset is kept, and the date parts are left
    /// untouched.
    /// </summary>
    private abstract class UtcOffsetSegment : MaskSegment
    {
        internal override void Commit(bool refreshText) {
            if (refreshText) {
                Edited = false;
            }
            TimeSpan newOffset;
            try {
                newOffset = State.BuildOffset();
            }
            catch (Exception) {
                newOffset = State.Offset;
            }
            State.SetOffset(newOffset);
            Pending = false;
        }
    }

    /// <summary>
    /// Fixed text taken from the pattern, such as spaces, commas or quoted words; it is never
    /// selectable.
    /// </summary>
    private class LiteralSegment : MaskSegment
    {
        internal LiteralSegment(string text) {
            this.text = text;
        }

        /// <summary>
        /// Every AppendText follows this pattern: remember where its text starts in the shared
        /// builder and how long it is, so RefreshText and SelectSegmentAt can locate it.
        /// </summary>
        internal override void AppendText(StringBuilder p) {
            Start = p.Length;
            p.Append(text);
            Length = p.Length - Start;
        }

        /// <summary>
        /// Compares the key with the literal's first character, case-insensitively through the
        /// culture. A literal that starts with whitespace also matches its first non-blank
        /// character, so " at" matches 'a'. If the IsNullOrEmpty check holds, no key matches.
        /// </summary>
        internal override bool Matches(char c) {
            if (InternalUtils.IsNullOrEmpty(text)) {
                return false;
            }
            if (c == text[0] || State.TextSettings.ToUpper(c) == State.TextSettings.ToUpper(text[0])) {
                return true;
            }
            if (Char.IsWhiteSpace(text, 0)) {
                int pos = 1;
                int l = text.Length;
                while ((pos < l) && Char.IsWhiteSpace(text, pos)) {
                    pos++;
                }
                if (pos < l) {
                    if (c == text[pos] || State.TextSettings.ToUpper(c) == State.TextSettings.ToUpper(text[pos])) {
                        return true;
                    }
                }
            }
            return false;
        }

        private string text;
    }

    /// <summary>
    /// The separator comes from the culture at each render, so its length follows the culture.
    /// </summary>
    private class TimeSeparatorSegment : MaskSegment
    {
        internal override void AppendText(StringBuilder p) {
            Start = p.Length;
            p.Append(State.FormatInfo.TimeSeparator);
            Length = p.Length - Start;
        }

        internal override bool Matches(char c) {
            string s = State.FormatInfo.TimeSeparator;
            return !InternalUtils.IsNullOrEmpty(s) && (c == s[0] || State.TextSettings.ToUpper(c) == State.TextSettings.ToUpper(s[0]));
        }
    }

    /// <summary>
    /// Same as the time separator, but uses the culture's date separator string.
    /// </summary>
    private class DateSeparatorSegment : MaskSegment
    {
        internal override void AppendText(StringBuilder p) {
            Start = p.Length;
            p.Append(State.FormatInfo.DateSeparator);
            Length = p.Length - Start;
        }

        internal override bool Matches(char c) {
            string s = State.FormatInfo.DateSeparator;
            return !InternalUtils.IsNullOrEmpty(s) && (c == s[0] || State.TextSettings.ToUpper(c) == State.TextSettings.ToUpper(s[0]));
        }
    }

    /// <summary>
    /// Shows the name of State.Era and is not selectable, so the era cannot be edited here.
    /// </summary>
    private class EraSegment : MaskSegment
    {
        internal override void AppendText(StringBuilder p) {
            Start = p.Length;
            p.Append(State.FormatInfo.GetEraName(State.Era));
            Length = p.Length - Start;
        }

        internal override bool Matches(char c) {
            string s = State.FormatInfo.GetEraName(State.Era);
            return !InternalUtils.IsNullOrEmpty(s) && (c == s[0] || State.TextSettings.ToUpper(c) == State.TextSettings.ToUpper(s[0]));
        }
    }

    /// <summary>
    /// Weekday name read from State.Weekday; it is not selectable and only changes when the date
    /// does. The constructor flag picks the abbreviated name for ddd and the full name for longer
    /// runs.
    /// </summary>
    private class DayNameSegment : MaskSegment
    {
        internal DayNameSegment(bool abbreviated) {
            this.abbreviated = abbreviated;
        }

        private string GetName() {
            if (!abbreviated) {
                return State.FormatInfo.GetDayName(State.Weekday);
            }
            return State.FormatInfo.GetAbbreviatedDayName(State.Weekday);
        }

        internal override void AppendText(StringBuilder p) {
            Start = p.Length;
            p.Append(GetName());
            Length = p.Length - Start;
        }

        internal override bool Matches(char c) {
            string s = GetName();
            return !InternalUtils.IsNullOrEmpty(s) && (c == s[0] || State.TextSettings.ToUpper(c) == State.TextSettings.ToUpper(s[0]));
        }

        private bool abbreviated;
    }

    private class DayOfMonthSegment : MaskSegment
    {
        /// <summary>
        /// The flag asks for two-digit display of days below 10.
        /// </summary>
        internal DayOfMonthSegment(bool leadingZero) {
            this.leadingZero = leadingZero;
            Selectable = true;
        }

        /// <summary>
        /// While Loaded, the buffered day is shown. Padding is added only when not edited, so a
        /// half-typed "3" shows as "3" rather than "03".
        /// </summary>
        internal override void AppendText(StringBuilder p) {
            Start = p.Length;
            if (!Loaded) {
                day = State.Day;
            }
            if (!Edited && leadingZero && day < 10) {
                p.Append('0');
            }
            p.Append(day);
            Length = p.Length - Start;
        }

        /// <summary>
        /// maxDays is the limit HandleKey uses to decide when to advance. When the day comes before
        /// the month, the month may still change, so the longest month of the year is used; in the
        /// Gregorian calendar that is 31 even while the month is February.
        /// </summary>
        internal override void Select() {
            base.Select();
            day = State.Day;
            if (!State.DayPrecedesMonth) {
                maxDays = State.CalendarInfo.GetDaysInMonth(State.Year, State.Month);
            }
            else {
                maxDays = State.CalendarInfo.GetDaysInMonth(State.Year, 1);
                int mim = State.CalendarInfo.GetMonthsInYear(State.Year);
                for (int m = 2; m <= mim; m++) {
                    int d = State.CalendarInfo.GetDaysInMonth(State.Year, m);
                    if (maxDays < d) {
                        maxDays = d;
                    }
                }
            }
        }

        /// <summary>
        /// Runs only after an edit. The day is copied into the state, rebuilt by the base, then
        /// read back, because a failed build restores the previous parts.
        /// </summary>
        internal override void Commit(bool refreshText) {
            if (Edited) {
                State.Day = day;
                base.Commit(refreshText);
                day = State.Day;
            }
        }

        /// <summary>
        /// Past the month's last day the value goes back to 1. With WrapFields false the state's
        /// month also advances, and December moves to January of the next year unless the year is
        /// 9999.
        /// </summary>
        internal override void Increment() {
            day++;
            if (day > State.CalendarInfo.GetDaysInMonth(State.Year, State.Month)) {
                day = 1;
                if (!State.WrapFields) {
                    if (State.Month < State.CalendarInfo.GetMonthsInYear(State.Year)) {
                        State.Month++;
                    }
                    else if (State.Year < 9999) {
                        State.Month = 1;
                        State.Year++;
                    }
                }
            }
            Edited = true;
            Commit(true);
        }

        /// <summary>
        /// From day 1 with WrapFields false, the state moves to the previous month (or the last
        /// month of the previous year) and takes its last day. Otherwise a day of 0 or beyond the
        /// month's length becomes the current month's last day, so 1 March wraps to 31 March.
        /// </summary>
        internal override void Decrement() {
            day--;
            if (day == 0 && !State.WrapFields) {
                if (State.Month > 1) {
                    State.Month--;
                }
                else if (State.Year > 1) {
                    State.Year--;
                    State.Month = State.CalendarInfo.GetMonthsInYear(State.Year);
                }
                day = State.CalendarInfo.GetDaysInMonth(State.Year, State.Month);
            }
            else {
                int mid = State.CalendarInfo.GetDaysInMonth(State.Year, State.Month);
                if (day == 0 || day > mid) {
                    day = mid;
                }
            }
            Edited = true;
            Commit(true);
        }

        /// <summary>
        /// Digits build a day of up to two digits. While Edited, the new digit is appended if the
        /// result fits this month. When it does not fit and the day comes first, the first month
        /// that is long enough is picked: typing 3 then 1 while in February switches to January.
        /// Otherwise the digit starts a new value, and a lone 0 is held as Pending.
        /// </summary>
        internal override SegmentResult HandleKey(KeyPressEventArgs e) {
            if (e.KeyChar >= '0' && e.KeyChar <= '9') {
                int num = e.KeyChar - '0';
                int intVal = day * 10 + num;
                int daysInMonth = State.CalendarInfo.GetDaysInMonth(State.Year, State.Month);

                bool valueSet = false;
                if (Edited) {
                    if (intVal <= daysInMonth) {
                        day = intVal;
                        valueSet = true;
                    }
                    else if (State.DayPrecedesMonth) {
                        int mim = State.CalendarInfo.GetMonthsInYear(State.Year);
                        for (int m = 1; m <= mim; m++) {
                            if (intVal <= State.CalendarInfo.GetDaysInMonth(State.Year, m)) {
                                State.Month = m;
                                day = intVal;
                                valueSet = true;
                                break;
                            }
                        }
                    }
                }
                if (!valueSet) {
                    // Example: with a 30-day month, typing 3 after an earlier 3 gives 33, which no
                    // month fits, so the day restarts at 3.
                    if (num > 0 && num <= daysInMonth) {
                        day = num;
                    }
                    else if (num == 0) {
                        Pending = true;
                        return SegmentResult.Handled;
                    }
                    else {
                        return SegmentResult.Rejected;
                    }
                }
                Edited = true;
                // Advances after a pending zero, or when no second digit could follow: 4 gives 40,
                // above a maxDays of 31, so it advances; 3 gives 30, so it waits.
                if (Pending || day * 10 > maxDays) {
                    Pending = false;
                    return SegmentResult.Advance;
                }
            }
            else if (e.KeyChar == '\b' && Edited) {
                if (Pending) {
                    Pending = false;
                    Edited = false;
                    return SegmentResult.Handled;
                }
                if (day > 10) {
                    day = day / 10;
                }
                else {
                    Edited = false;
                    day = State.Day;
                }
            }
            else {
                return SegmentResult.Rejected;
            }
            return SegmentResult.Handled;
        }

        private int day;
        private int maxDays;
        private bool leadingZero;
    }

    private class MonthSegment : MaskSegment
    {
        /// <summary>
        /// numeric covers M and MM, with leadingZero for MM; otherwise names are shown, abbreviated
        /// for MMM.
        /// </summary>
        internal MonthSegment(bool numeric, bool leadingZero, bool abbreviated) {
            this.numeric = numeric;
            this.leadingZero = leadingZero;
            this.abbreviated = abbreviated;
            Selectable = true;
        }

        /// <summary>
        /// Month names are looked up by number through the culture's format info.
        /// </summary>
        internal override void AppendText(StringBuilder p) {
            Start = p.Length;
            if (!Loaded) {
                month = State.Month;
            }
            if (!Edited && numeric && leadingZero && month < 10) {
                p.Append('0');
            }
            if (numeric) {
                p.Append(month);
            }
            else {
                p.Append(abbreviated ? State.FormatInfo.GetAbbreviatedMonthName(month) : State.FormatInfo.GetMonthName(month));
            }
            Length = p.Length - Start;
        }

        /// <summary>
        /// The day is saved so Commit can return to it after a short month clamped it. For name
        /// fields the names are uppercased so typed prefixes can be compared directly.
        /// </summary>
        internal override void Select() {
            base.Select();
            month = State.Month;
            day = State.Day;
            typing = false;
            if (!numeric) {
                names = (abbreviated) ? State.FormatInfo.AbbreviatedMonthNames : State.FormatInfo.MonthNames;
                TextInfo ti = State.TextSettings;
                for (int m = 0; m < names.Length; m++) {
                    names[m] = ti.ToUpper(names[m]);
                }
            }
        }

        /// <summary>
        /// Clamps the state's day to the new month, or restores the day saved at Select when it
        /// fits. For example 31 January moved to February becomes 28, and moving on to March gives
        /// 31 again.
        /// </summary>
        internal override void Commit(bool refreshText) {
            if (Edited) {
                State.Month = month;
                int dim = State.CalendarInfo.GetDaysInMonth(State.Year, month);
                if (State.Day > dim) {
                    State.Day = dim;
                }
                else if (day <= dim) {
                    State.Day = day;
                }
                base.Commit(refreshText);
                month = State.Month;
                typing = false;
            }
        }

        /// <summary>
        /// Past the calendar's last month the value wraps to 1; with WrapFields false the year also
        /// advances, up to 9999.
        /// </summary>
        internal override void Increment() {
            month++;
            if (month > State.CalendarInfo.GetMonthsInYear(State.Year)) {
                month = 1;
                if (!State.WrapFields && State.Year < 9999) {
                    State.Year++;
                }
            }
            Edited = true;
            Commit(true);
        }

        /// <summary>
        /// Below 1 the value wraps to the last month of the year, counted after any year carry, so
        /// calendars with 13 months get the right count.
        /// </summary>
        internal override void Decrement() {
            month--;
            if (month == 0) {
                if (!State.WrapFields && State.Year > 1) {
                    State.Year--;
                }
                month = State.CalendarInfo.GetMonthsInYear(State.Year);
            }
            Edited = true;
            Commit(true);
        }

        /// <summary>
        /// Digits behave as in the day field. Advance happens when no second digit could fit: 2
        /// gives 20, above 12, so it advances, while 1 waits for 10 to 12. A lone 0 is held as
        /// Pending.
        /// </summary>
        internal override SegmentResult HandleKey(KeyPressEventArgs e) {
            if (e.KeyChar >= '0' && e.KeyChar <= '9') {
                typing = false;
                int num = e.KeyChar - '0';
                int intVal = month * 10 + num;
                int monthsInYear = State.CalendarInfo.GetMonthsInYear(State.Year);

                if (Edited && intVal <= monthsInYear) {
                    month = intVal;
                }
                else if (num >= 1 && num <= monthsInYear) {
                    month = num;
                }
                else if (num == 0) {
                    Pending = true;
                    return SegmentResult.Handled;
                }
                else {
                    return SegmentResult.Rejected;
                }
                Edited = true;
                if (Pending || month * 10 > monthsInYear) {
                    Pending = false;
                    return SegmentResult.Advance;
                }
            }
            else if (!numeric && Char.IsLetter(e.KeyChar)) {
                if (!typing) {
                    typing = true;
                    typed = "";
                }
                typed = typed + State.TextSettings.ToUpper(e.KeyChar);

                int monthsInYear = State.CalendarInfo.GetMonthsInYear(State.Year);
                int found = 0;
                for (int pos = 0; pos < monthsInYear; pos++) {
                    if (names[pos].StartsWith(typed)) {
                        if (found == 0) {
                            found = pos + 1;
                        }
                        else {
                            found = -1;
                            break;
                        }
                    }
                }
                if (found > 0) {
                    month = found;
                    typing = false;
                    Edited = true;
                    return SegmentResult.Advance;
                }
                else if (found == 0) {
                    typing = false;
                }
                return SegmentResult.Handled;
            }
            else if (e.KeyChar == '\b') {
                if (typing) {
                    typing = false;
                }
                else if (Edited) {
                    if (Pending) {
                        Pending = false;
                        Edited = false;
                        return SegmentResult.Handled;
                    }
                    if (month > 10) {
                        month = month / 10;
                    }
                    else {
                        Edited = false;
                        month = State.Month;
                    }
                }
                else {
                    return SegmentResult.Rejected;
                }
            }
            else {
                return SegmentResult.Rejected;
            }
            return SegmentResult.Handled;
        }

        private bool numeric;
        private bool leadingZero;
        private bool abbreviated;
        private int month;
        private int day;
        private string typed;
        private string[] names;
        private bool typing;
    }

    /// <summary>
    /// Keeps the year as text because digits arrive one at a time and the typed width decides how
    /// the value is read.
    /// </summary>
    private class YearSegment : MaskSegment
    {
        internal YearSegment(bool fourDigits, bool leadingZero) {
            this.fourDigits = fourDigits;
            this.leadingZero = leadingZero;
            Selectable = true;
        }

        /// <summary>
        /// Four-digit fields pad to four places. Other fields show the last two digits, padded only
        /// for yy, so 2005 gives "05" for yy and "5" for y.
        /// </summary>
        private void FormatYear() {
            if (fourDigits) {
                text = State.Year.ToString("d4", State.Culture);
            }
            else if (leadingZero) {
                text = (State.Year % 100).ToString("d2", State.Culture);
            }
            else {
                text = (State.Year % 100).ToString(State.Culture);
            }
        }

        /// <summary>
        /// Only edited text is parsed; it holds digits typed through HandleKey. Short input in a
        /// two-digit field, or in a four-digit field when below MinShortYear, goes through the
        /// calendar's ToFourDigitYear. In a four-digit field, "250" is left unapplied while "0250"
        /// becomes year 250. A conversion failure uses 2000, and results of zero are ignored.
        /// </summary>
        private void ParseYear() {
            if (Edited) { // no sense in doing it if not modified
                int val = Int32.Parse(text, State.Culture);
                int len = text.Length;
                if (!fourDigits || val < State.MinShortYear) {
                    if (val < 0 || (val > 99 && len < 4)) {
                        return;
                    }
                    if (len < 4) {
                        try {
                            val = State.CalendarInfo.ToFourDigitYear(val);
                        }
                        catch {
                            val = 2000;
                        }
                    }
                }
                if (val > 0) {
                    State.Year = val;
                }
            }
        }

        /// <summary>
        /// After a year change, the month and day are clamped to that year. The values saved at
        /// Select are restored when they fit again, so 29 February moved to a non-leap year becomes
        /// 28 and returns to 29 in a leap year. Calendar errors are swallowed so the commit can go
        /// on.
        /// </summary>
        private void AdjustDate() {
            try {
                int months = State.CalendarInfo.GetMonthsInYear(State.Year);
                if (State.Month > months) {
                    State.Month = months;
                }
                else if (month <= months) {
                    State.Month = month;
                }
                int days = State.CalendarInfo.GetDaysInMonth(State.Year, State.Month);
                if (State.Day > days) {
                    State.Day = days;
                }
                else if (day <= days) {
                    State.Day = day;
                }
            }
            catch (Exception) {
            }
        }

        internal override void AppendText(StringBuilder p) {
            Start = p.Length;
            if (!Loaded) {
                FormatYear();
            }
            p.Append(text);
            Length = p.Length - Start;
        }

        internal override void Select() {
            base.Select();
            day = State.Day;
            month = State.Month;
            FormatYear();
        }

        /// <summary>
        /// The typed text is parsed before the date is adjusted. The text is reformatted only on a
        /// refresh, so a commit without a refresh leaves the typed digits on screen.
        /// </summary>
        internal override void Commit(bool refreshText) {
            if (Edited) {
                ParseYear();
                AdjustDate();
                base.Commit(refreshText);
                if (refreshText) {
                    FormatYear();
                }
            }
        }

        /// <summary>
        /// Typed digits are parsed first so the arrow step starts from what the user typed. The
        /// year is capped at 9999, and the base Commit is called directly because the new year is
        /// already in the state.
        /// </summary>
        internal override void Increment() {
            ParseYear();
            if (State.Year < 9999) {
                State.Year++;
            }
            AdjustDate();
            base.Commit(true);
            FormatYear();
        }

        internal override void Decrement() {
            ParseYear();
            if (State.Year > 1) {
                State.Year--;
            }
            AdjustDate();
            base.Commit(true);
            FormatYear();
        }

        /// <summary>
        /// Digits are appended up to the field width; once the field is full, or before any edit, a
        /// digit starts a new value. Advance happens at full width. Backspace drops the last digit,
        /// and removing the only one cancels the edit and shows the state's year.
        /// </summary>
        internal override SegmentResult HandleKey(KeyPressEventArgs e) {
            if (e.KeyChar >= '0' && e.KeyChar <= '9') {
                if (Edited && (fourDigits && text.Length < 4 || !fourDigits && text.Length < 2)) {
                    text += e.KeyChar;
                }
                else {
                    text = e.KeyChar.ToString(CultureInfo.InvariantCulture);
                }
                Edited = true;
                if (fourDigits && text.Length == 4 || !fourDigits && text.Length == 2) {
                    return SegmentResult.Advance;
                }
            }
            else if (e.KeyChar == '\b' && Edited) {
                if (text.Length > 1) {
                    text = text.Substring(0, text.Length - 1);
                }
                else {
                    Edited = false;
                    FormatYear();
                }
            }
            else {
                return SegmentResult.Rejected;
            }
            return SegmentResult.Handled;
        }

        private int day;
        private int month;
        private bool fourDigits;
        private bool leadingZero;
        private string text;
    }

    /// <summary>
    /// mode24 is true for H and false for h. The hour is always stored as 0 to 23, with displayHour
    /// derived from it.
    /// </summary>
    private class HourSegment : MaskSegment
    {
        internal HourSegment(bool mode24, bool leadingZero) {
            this.mode24 = mode24;
            this.leadingZero = leadingZero;
            Selectable = true;
        }

        /// <summary>
        /// In 12-hour mode, 0 shows as 12, 13 shows as 1 with pm set, and 12 shows as 12 with pm
        /// set.
        /// </summary>
        private void UpdateDisplayHour() {
            if (!mode24) {
                if (hour < 12) {
                    pm = false;
                    displayHour = hour;
                }
                else {
                    pm = true;
                    displayHour = hour - 12;
                }
                if (displayHour == 0) {
                    displayHour = 12;
                }
            }
            else {
                displayHour = hour;
            }
        }

        internal override void AppendText(StringBuilder p) {
            Start = p.Length;
            if (!Loaded) {
                hour = State.Hour;
                UpdateDisplayHour();
            }
            if (!Edited && leadingZero && displayHour < 10) {
                p.Append('0');
            }
            p.Append(displayHour);
            Length = p.Length - Start;
        }

        internal override void Select() {
            base.Select();
            hour = State.Hour;
            UpdateDisplayHour();
        }

        internal override void Commit(bool refreshText) {
            if (Edited) {
                State.Hour = hour;
                base.Commit(refreshText);
                hour = State.Hour;
                UpdateDisplayHour();
            }
        }

        /// <summary>
        /// From 23 the hour returns to 0; with WrapFields false the date also moves on, but only
        /// when the pattern has a full date.
        /// </summary>
        internal override void Increment() {
            if (hour < 23) {
                hour++;
            }
            else {
                hour = 0;
                if (!State.WrapFields) {
                    State.IncrementDate();
                }
            }
            Edited = true;
            Commit(true);
        }

        internal override void Decrement() {
            if (hour > 0) {
                hour--;
            }
            else {
                if (!State.WrapFields) {
                    State.DecrementDate();
                }
                hour = 23;
            }
            Edited = true;
            Commit(true);
        }

        /// <summary>
        /// In 12-hour mode an afternoon hour is folded down before digits are appended. A second
        /// digit is taken while the result stays below 24. Advance happens after a pending zero,
        /// above 2, or at 2 in 12-hour mode. In 24-hour mode, 1 then 7 gives 17.
        /// </summary>
        internal override SegmentResult HandleKey(KeyPressEventArgs e) {
            SegmentResult ret = SegmentResult.Handled;
            if (e.KeyChar >= '0' && e.KeyChar <= '9') {
                // save where we are
                int num = e.KeyChar - '0';
                if (!mode24 && hour > 12) {
                    hour -= 12;
                }
                // get new value
                int intVal = hour * 10 + num;

                // try filling with two digits
                bool sawZero = Pending;
                if (Edited && intVal < 24) {
                    hour = intVal;
                }
                else {
                    hour = num;
                    if (num == 0) {
                        sawZero = false;
                        Pending = true;
                    }
                }

                Edited = true;
                if (sawZero || hour > 2 || (hour == 2 && !mode24)) {
                    // can't set 2 digits - move on
                    Pending = false;
                    ret = SegmentResult.Advance;
                }
            }
            else if (e.KeyChar == '\b' && Edited) {
                // In 12-hour mode backspace works on the shown hour. Above 10 it drops a digit;
                // otherwise it cancels the edit and restores the state's hour.
                Pending = false;
                if (!mode24) {
                    hour = displayHour;
                }
                if (hour > 10) {
                    hour = hour / 10;
                }
                else {
                    Edited = false;
                    hour = State.Hour;
                    UpdateDisplayHour();
                    return SegmentResult.Handled;
                }
            }
            else {
                return SegmentResult.Rejected;
            }
            // Restores the afternoon half so the stored hour stays 0 to 23. For example, at 3 PM
            // typing 4 gives 4, and this step turns it into 16.
            if (!mode24 && pm && hour < 12) {
                hour += 12;
            }
            UpdateDisplayHour();
            return ret;
        }

        private bool mode24;
        private bool leadingZero;
        private int hour;
        private int displayHour;
        private bool pm;
    }

    private class MinuteSegment : MaskSegment
    {
        internal MinuteSegment(bool leadingZero) {
            this.leadingZero = leadingZero;
            Selectable = true;
        }

        /// <summary>
        /// Same padding rule as the day field: the zero is added only to an unedited value.
        /// </summary>
        internal override void AppendText(StringBuilder p) {
            Start = p.Length;
            if (!Loaded) {
                minute = State.Minute;
            }
            if (!Edited && leadingZero && minute < 10) {
                p.Append('0');
            }
            p.Append(minute);
            Length = p.Length - Start;
        }

        internal override void Select() {
            base.Select();
            minute = State.Minute;
        }

        internal override void Commit(bool refreshText) {
            if (Edited) {
                State.Minute = minute;
                base.Commit(refreshText);
                minute = State.Minute;
            }
        }

        /// <summary>
        /// From 59 the minute returns to 0; with WrapFields false the hour advances, and past hour
        /// 23 the date advances too.
        /// </summary>
        internal override void Increment() {
            if (minute < 59) {
                minute++;
            }
            else {
                minute = 0;
                if (!State.WrapFields) {
                    if (State.Hour < 23) {
                        State.Hour++;
                    }
                    else {
                        State.Hour = 0;
                        State.IncrementDate();
                    }
                }
            }
            Edited = true;
            Commit(true);
        }

        internal override void Decrement() {
            if (minute > 0) {
                minute--;
            }
            else {
                minute = 59;
                if (!State.WrapFields) {
                    if (State.Hour > 0) {
                        State.Hour--;
                    }
                    else {
                        State.Hour = 23;
                        State.DecrementDate();
                    }
                }
            }
            Edited = true;
            Commit(true);
        }

        /// <summary>
        /// Digits work as in the hour field, with a limit of 59. Advance happens when the value is
        /// above 5, because 60 and above cannot be formed, or after a pending zero: 7 advances,
        /// while 4 waits for 40 to 49.
        /// </summary>
        internal override SegmentResult HandleKey(KeyPressEventArgs e) {
            if (e.KeyChar >= '0' && e.KeyChar <= '9') {
                // save where we are
                int num = e.KeyChar - '0';
                // get new value
                int intVal = minute * 10 + num;

                // try filling with two digits
                bool sawZero = Pending;
                if (Edited && intVal < 60) {
                    minute = intVal;
                }
                else {
                    minute = num;
                    if (num == 0) {
                        sawZero = false;
                        Pending = true;
                    }
                }

                Edited = true;
                if (sawZero || minute > 5) {
                    // can't set 2 digits - move on
                    Pending = false;
                    return SegmentResult.Advance;
                }
            }
            else if (e.KeyChar == '\b' && Edited) {
                // Backspace cancels any pending zero, drops a digit from values above 10, or else
                // restores the state's minute.
                Pending = false;
                if (minute > 10) {
                    minute = minute / 10;
                }
                else {
                    Edited = false;
                    minute = State.Minute;
                }
            }
            else {
                return SegmentResult.Rejected;
            }
            return SegmentResult.Handled;
        }

        private bool leadingZero;
        private int minute;
    }

    private class SecondSegment : MaskSegment
    {
        internal SecondSegment(bool leadingZero) {
            this.leadingZero = leadingZero;
            Selectable = true;
        }

        internal override void AppendText(StringBuilder p) {
            Start = p.Length;
            if (!Loaded) {
                second = State.Second;
            }
            if (!Edited && leadingZero && second < 10) {
                p.Append('0');
            }
            p.Append(second);
            Length = p.Length - Start;
        }

        internal override void Select() {
            base.Select();
            second = State.Second;
        }

        internal override void Commit(bool refreshText) {
            if (Edited) {
                State.Second = second;
                base.Commit(refreshText);
                second = State.Second;
            }
        }

        /// <summary>
        /// From 59 the second returns to 0; with WrapFields false the carry runs through minute,
        /// hour and date.
        /// </summary>
        internal override void Increment() {
            if (second < 59) {
                second++;
            }
            else {
                second = 0;
                if (!State.WrapFields) {
                    if (State.Minute < 59) {
                        State.Minute++;
                    }
                    else {
                        State.Minute = 0;
                        if (State.Hour < 23) {
                            State.Hour++;
                        }
                        else {
                            State.Hour = 0;
                            State.IncrementDate();
                        }
                    }
                }
            }
            Edited = true;
            Commit(true);
        }

        internal override void Decrement() {
            if (second > 0) {
                second--;
            }
            else {
                second = 59;
                if (!State.WrapFields) {
                    if (State.Minute > 0) {
                        State.Minute--;
                    }
                    else {
                        State.Minute = 59;
                        if (State.Hour > 0) {
                            State.Hour--;
                        }
                        else {
                            State.Hour = 23;
                            State.DecrementDate();
                        }
                    }
                }
            }
            Edited = true;
            Commit(true);
        }

        /// <summary>
        /// Same two-digit input rules as the minute field: values above 5 or a pending zero
        /// advance.
        /// </summary>
        internal override SegmentResult HandleKey(KeyPressEventArgs e) {
            if (e.KeyChar >= '0' && e.KeyChar <= '9') {
                // save where we are
                int num = e.KeyChar - '0';
                // get new value
                int intVal = second * 10 + num;

                // try filling with two digits
                bool sawZero = Pending;
                if (Edited && intVal < 60) {
                    second = intVal;
                }
                else {
                    second = num;
                    if (num == 0) {
                        sawZero = false;
                        Pending = true;
                    }
                }

                Edited = true;
                if (sawZero || second > 5) {
                    // can't set 2 digits - move on
                    Pending = false;
                    return SegmentResult.Advance;
                }
            }
            else if (e.KeyChar == '\b' && Edited) {
                Pending = false;
                if (second > 10) {
                    second = second / 10;
                }
                else {
                    Edited = false;
                    second = State.Second;
                }
            }
            else {
                return SegmentResult.Rejected;
            }
            return SegmentResult.Handled;
        }

        private bool leadingZero;
        private int second;
    }

    private class FractionSegment : MaskSegment
    {
        /// <summary>
        /// step is the tick count of one unit in the last shown digit, ten to the power of the
        /// missing digits. For example, fff gives step 10000, one millisecond.
        /// </summary>
        internal FractionSegment(int digits) {
            digitCount = digits;
            step = 1;
            for (; digits < 7; digits++) {
                step *= 10;
            }
            Selectable = true;
        }

        /// <summary>
        /// Shows the leading digits of the seven-digit tick count; for example 1234567 with ff
        /// shows "12".
        /// </summary>
        private void FormatFraction() {
            text = State.Fraction.ToString("d7", State.Culture).Substring(0, digitCount);
        }

        /// <summary>
        /// Typed digits are padded on the right to seven places, so "5" becomes 5000000 ticks, half
        /// a second.
        /// </summary>
        private void ParseFraction() {
            if (Edited) {
                StringBuilder val = new StringBuilder(text);
                val.Append('0', 7 - val.Length);
                State.Fraction = Int64.Parse(val.ToString(), State.Culture);
            }
        }

        internal override void AppendText(StringBuilder p) {
            Start = p.Length;
            if (!Loaded) {
                FormatFraction();
            }
            p.Append(text);
            Length = p.Length - Start;
        }

        internal override void Select() {
            base.Select();
            FormatFraction();
        }

        internal override void Commit(bool refreshText) {
            if (Edited) {
                ParseFraction();
                base.Commit(refreshText);
                if (refreshText) {
                    FormatFraction();
                }
            }
        }

        /// <summary>
        /// Steps by one unit of the last shown digit. Going past 9999999 subtracts one second's
        /// worth of ticks and, with WrapFields false, carries through second, minute, hour and
        /// date.
        /// </summary>
        internal override void Increment() {
            ParseFraction();
            State.Fraction += step;
            if (State.Fraction > 9999999) {
                State.Fraction -= 10000000;

                if (!State.WrapFields) {
                    if (State.Second < 59) {
                        State.Second++;
                    }
                    else {
                        State.Second = 0;
                        if (State.Minute < 59) {
                            State.Minute++;
                        }
                        else {
                            State.Minute = 0;
                            if (State.Hour < 23) {
                                State.Hour++;
                            }
                            else {
                                State.Hour = 0;
                                State.IncrementDate();
                            }
                        }
                    }
                }
            }
            base.Commit(true);
            FormatFraction();
        }

        /// <summary>
        /// Mirrors Increment: going below zero adds one second's worth of ticks and borrows through
        /// the larger fields unless they wrap.
        /// </summary>
        internal override void Decrement() {
            ParseFraction();
            State.Fraction -= step;
            if (State.Fraction < 0) {
                State.Fraction += 10000000;

                if (!State.WrapFields) {
                    if (State.Second > 0) {
                        State.Second--;
                    }
                    else {
                        State.Second = 59;
                        if (State.Minute > 0) {
                            State.Minute--;
                        }
                        else {
                            State.Minute = 59;
                            if (State.Hour > 0) {
                                State.Hour--;
                            }
                            else {
                                State.Hour = 23;
                                State.DecrementDate();
                            }
                        }
                    }
                }
            }
            base.Commit(true);
            FormatFraction();
        }

        /// <summary>
        /// Digits fill up to the shown width and then start over. Advance happens when the field is
        /// full. Backspace drops the last digit, and removing the only one cancels the edit and
        /// shows the state's value again.
        /// </summary>
        internal override SegmentResult HandleKey(KeyPressEventArgs e) {
            if (e.KeyChar >= '0' && e.KeyChar <= '9') {
                if (Edited && text.Length < digitCount) {
                    text += e.KeyChar;
                }
                else {
                    text = e.KeyChar.ToString(CultureInfo.InvariantCulture);
                }
                Edited = true;
                if (text.Length == digitCount) {
                    return SegmentResult.Advance;
                }
            }
            else if (e.KeyChar == '\b' && Edited) {
                if (text.Length > 1) {
                    text = text.Substring(0, text.Length - 1);
                }
                else {
                    Edited = false;
                    FormatFraction();
                }
            }
            else {
                return SegmentResult.Rejected;
            }
            return SegmentResult.Handled;
        }

        private int digitCount;
        private int step;
        private string text;
    }
    
    /// <summary>
    /// Edits the half of the day for the state's hour. firstChar comes from a single t and shows
    /// only the first character of the designator.
    /// </summary>
    private class AmPmSegment : MaskSegment
    {
        internal AmPmSegment(bool firstChar) {
            this.firstChar = firstChar;
            Selectable = true;
        }

        internal override void AppendText(StringBuilder p) {
            Start = p.Length;
            if (!Loaded) {
                hour = State.Hour;
            }
            DateTimeFormatInfo dtf = State.FormatInfo;
            // When the culture's AM designator is empty, nothing is written and the segment has
            // zero length.
            if (dtf.AMDesignator != null && dtf.AMDesignator.Length > 0) {
                if (hour < 12) {
                    p.Append(firstChar ? dtf.AMDesignator[0].ToString(CultureInfo.InvariantCulture) : dtf.AMDesignator);
                }
                else {
                    p.Append(firstChar ? dtf.PMDesignator[0].ToString(CultureInfo.InvariantCulture) : dtf.PMDesignator);
                }
            }
            Length = p.Length - Start;
        }

        internal override void Select() {
            base.Select();
            hour = State.Hour;
        }

        internal override void Commit(bool refreshText) {
            if (Edited) {
                State.Hour = hour;
                base.Commit(refreshText);
                hour = State.Hour;
            }
        }

        /// <summary>
        /// Up and down both toggle the half by 12 hours, so 9 becomes 21 and 21 becomes 9.
        /// </summary>
        internal override void Increment() {
            hour += hour < 12 ? 12 : -12;
            Edited = true;
            Commit(true);
        }

        internal override void Decrement() {
            hour += hour < 12 ? 12 : -12;
            Edited = true;
            Commit(true);
        }

        /// <summary>
        /// A key matching the first character of the AM or PM designator, case-insensitively, sets
        /// that half and always advances, even when the half was already right. 'A' and 'P' are
        /// used when the culture has no AM designator. Backspace cancels the edit and restores the
        /// state's hour.
        /// </summary>
        internal override SegmentResult HandleKey(KeyPressEventArgs e) {
            TextInfo ti = State.TextSettings;
            char am = 'A';
            char pm = 'P';
            if (State.FormatInfo.AMDesignator != null && State.FormatInfo.AMDesignator.Length > 0) {
                am = State.FormatInfo.AMDesignator[0];
                pm = State.FormatInfo.PMDesignator[0];
            }
            if (e.KeyChar == am || ti.ToUpper(e.KeyChar) == ti.ToUpper(am)) {
                if (hour >= 12) {
                    hour -= 12;
                }
            }
            else if (e.KeyChar == pm || ti.ToUpper(e.KeyChar) == ti.ToUpper(pm)) {
                if (hour < 12) {
                    hour += 12;
                }
            }
            else if (e.KeyChar == '\b' && Edited) {
                Edited = false;
                hour = State.Hour;
                return SegmentResult.Handled;
            }
            else {
                return SegmentResult.Rejected;
            }
            Edited = true;
            return SegmentResult.Advance;
        }

        private bool firstChar;
        private int hour;
    }

    /// <summary>
    /// Shows the offset sign as '+' or '-'; the arrows flip it.
    /// </summary>
    private class OffsetSignSegment : UtcOffsetSegment
    {
        internal OffsetSignSegment() {
            Selectable = true;
        }

        internal override void AppendText(StringBuilder p) {
            Start = p.Length;
            if (!Loaded) {
                negative = State.OffsetNegative;
            }
            p.Append(negative ? '-' : '+');
            Length = p.Length - Start;
        }

        internal override void Select() {
            base.Select();
            negative = State.OffsetNegative;
        }

        internal override void Commit(bool refreshText) {
            if (Edited) {
                State.OffsetNegative = negative;
                base.Commit(refreshText);
                negative = State.OffsetNegative;
            }
        }

        internal override void Increment() {
            negative = !negative;
            Edited = true;
            Commit(true);
        }

        internal override void Decrement() {
            negative = !negative;
            Edited = true;
            Commit(true);
        }

        /// <summary>
        /// Typing the opposite sign flips it and advances, typing the same sign just advances, and
        /// any other key except backspace is rejected.
        /// </summary>
        internal override SegmentResult HandleKey(KeyPressEventArgs e) {
            if (e.KeyChar == '+' && negative || e.KeyChar == '-' && !negative) {
                negative = !negative;
                Edited = true;
            }
            else if (e.KeyChar == '\b' && Edited) {
                Edited = false;
                negative = State.OffsetNegative;
                return SegmentResult.Handled;
            }
            else if (e.KeyChar != '+' && e.KeyChar != '-') {
                return SegmentResult.Rejected;
            }
            return SegmentResult.Advance;
        }

        private bool negative;
    }

    private class OffsetHourSegment : UtcOffsetSegment
    {
        internal OffsetHourSegment(bool leadingZero) {
            this.leadingZero = leadingZero;
            Selectable = true;
        }

        internal override void AppendText(StringBuilder p) {
            Start = p.Length;
            if (!Loaded) {
                hours = State.OffsetHours;
            }
            if (!Edited && leadingZero && hours < 10) {
                p.Append('0');
            }
            p.Append(hours);
            Length = p.Length - Start;
        }

        internal override void Select() {
            base.Select();
            hours = State.OffsetHours;
        }

        internal override void Commit(bool refreshText) {
            if (Edited) {
                State.OffsetHours = hours;
                base.Commit(refreshText);
                hours = State.OffsetHours;
            }
        }

        /// <summary>
        /// With WrapFields false the offset moves as one signed value: -01:00 steps to +00:00 when
        /// the minutes are zero. At +23 hours the sign flips to negative and the 23 is kept. The
        /// sign is written straight into the state, and Commit then rebuilds Offset from it.
        /// </summary>
        internal override void Increment() {
            if (State.WrapFields) {
                if (hours < 23) {
                    hours++;
                }
                else {
                    hours = 0;
                }
            }
            else if (State.OffsetNegative) {
                if (hours > 0) {
                    hours--;
                    if (hours == 0 && State.OffsetMinutes == 0) {
                        State.OffsetNegative = false;
                    }
                }
                else {
                    State.OffsetNegative = false;
                }
            }
            else if (hours < 23) {
                hours++;
            }
            else {
                State.OffsetNegative = true;
            }
            Edited = true;
            Commit(true);
        }

        /// <summary>
        /// Mirror of Increment: with WrapFields false, +00:00 with zero minutes steps to -01:00. At
        /// -23 hours the sign flips back to positive.
        /// </summary>
        internal override void Decrement() {
            if (State.WrapFields) {
                if (hours > 0) {
                    hours--;
                }
                else {
                    hours = 23;
                }
            }
            else if (State.OffsetNegative) {
                if (hours < 23) {
                    hours++;
                }
                else {
                    State.OffsetNegative = false;
                }
            }
            else if (hours > 0) {
                hours--;
            }
            else {
                if (State.OffsetMinutes == 0) {
                    hours = 1;
                }
                State.OffsetNegative = true;
            }
            Edited = true;
            Commit(true);
        }

        /// <summary>
        /// Digits build an hour offset of at most 23. Advance happens above 2 or after a pending
        /// zero, so 1 waits for 10 to 19 while 3 advances.
        /// </summary>
        internal override SegmentResult HandleKey(KeyPressEventArgs e) {
            if (e.KeyChar >= '0' && e.KeyChar <= '9') {
                // save where we are
                int num = e.KeyChar - '0';
                // get new value
                int intVal = hours * 10 + num;

                // try filling with two digits
                bool sawZero = Pending;
                if (Edited && intVal <= 23) {
                    hours = intVal;
                }
                else {
                    hours = num;
                    if (num == 0) {
                        sawZero = false;
                        Pending = true;
                    }
                }

                Edited = true;
                if (sawZero || hours > 2) {
                    // can't set 2 digits - move on
                    Pending = false;
                    return SegmentResult.Advance;
                }
            }
            else if (e.KeyChar == '\b' && Edited) {
                Pending = false;
                if (hours > 10) {
                    hours = hours / 10;
                }
                else {
                    Edited = false;
                    hours = State.OffsetHours;
                }
            }
            else {
                return SegmentResult.Rejected;
            }
            return SegmentResult.Handled;
        }

        private int hours;
        private bool leadingZero;
    }

    /// <summary>
    /// Offset minutes are always shown with two digits until edited; the segment exists only for
    /// zzz and longer runs.
    /// </summary>
    private class OffsetMinuteSegment : UtcOffsetSegment
    {
        internal OffsetMinuteSegment() {
            Selectable = true;
        }

        internal override void AppendText(StringBuilder p) {
            Start = p.Length;
            if (!Loaded) {
                minutes = State.OffsetMinutes;
            }
            if (!Edited && minutes < 10) {
                p.Append('0');
            }
            p.Append(minutes);
            Length = p.Length - Start;
        }

        internal override void Select() {
            base.Select();
            minutes = State.OffsetMinutes;
        }

        internal override void Commit(bool refreshText) {
            if (Edited) {
                State.OffsetMinutes = minutes;
                base.Commit(refreshText);
                minutes = State.OffsetMinutes;
            }
        }

        /// <summary>
        /// With WrapFields false the carry goes through the hours: +00:59 steps to +01:00, and
        /// -00:01 steps to +00:00 by clearing the sign.
        /// </summary>
        internal override void Increment() {
            if (State.WrapFields) {
                if (minutes < 59) {
                    minutes++;
                }
                else {
                    minutes = 0;
                }
            }
            else if (State.OffsetNegative) {
                if (minutes > 0) {
                    minutes--;
                    if (minutes == 0 && State.OffsetHours == 0) {
                        State.OffsetNegative = false;
                    }
                }
                else if (State.OffsetHours > 0) {
                    minutes = 59;
                    State.OffsetHours--;
                }
                else {
                    State.OffsetNegative = false;
                }
            }
            else if (minutes < 59) {
                minutes++;
            }
            else if (State.OffsetHours < 23) {
                minutes = 0;
                State.OffsetHours++;
            }
            else {
                State.OffsetNegative = true;
            }
            Edited = true;
            Commit(true);
        }

        /// <summary>
        /// With WrapFields false, +00:00 steps to -00:01 and -00:59 steps to -01:00. At -23:59 the
        /// sign flips back to positive.
        /// </summary>
        internal override void Decrement() {
            if (State.WrapFields) {
                if (minutes > 0) {
                    minutes--;
                }
                else {
                    minutes = 59;
                }
            }
            else if (State.OffsetNegative) {
                if (minutes < 59) {
                    minutes++;
                }
                else if (State.OffsetHours < 23) {
                    minutes = 0;
                    State.OffsetHours++;
                }
                else {
                    State.OffsetNegative = false;
                }
            }
            else if (minutes > 0) {
                minutes--;
            }
            else if (State.OffsetHours > 0) {
                minutes = 59;
                State.OffsetHours--;
            }
            else {
                minutes = 1;
                State.OffsetNegative = true;
            }
            Edited = true;
            Commit(true);
        }

        internal override SegmentResult HandleKey(KeyPressEventArgs e) {
            if (e.KeyChar >= '0' && e.KeyChar <= '9') {
                // save where we are
                int num = e.KeyChar - '0';
                // get new value
                int intVal = minutes * 10 + num;

                // try filling with two digits
                bool sawZero = Pending;
                if (Edited && intVal < 60) {
                    minutes = intVal;
                }
                else {
                    minutes = num;
                    if (num == 0) {
                        sawZero = false;
                        Pending = true;
                    }
                }

                Edited = true;
                if (sawZero || minutes > 5) {
                    // can't set 2 digits - move on
                    Pending = false;
                    return SegmentResult.Advance;
                }
            }
            else if (e.KeyChar == '\b' && Edited) {
                Pending = false;
                if (minutes > 10) {
                    minutes = minutes / 10;
                }
                else {
                    Edited = false;
                    minutes = State.OffsetMinutes;
                }
            }
            else {
                return SegmentResult.Rejected;
            }
            return SegmentResult.Handled;
        }

        private int minutes;
    }

    /// <summary>
    /// Returns false for an unknown format kind without touching the existing segments. active is
    /// always cleared, so a successful build must be followed by SetDateTime before keys are
    /// handled. Each format kind maps to a one-letter standard format or a fixed custom pattern.
    /// </summary>
    internal bool BuildSegments(FormatTypeEnum dtf, string fmt) {
        active = false;

        switch (dtf) {
            case FormatTypeEnum.DefaultFormat:
            case FormatTypeEnum.ShortDateLongTime:
                fmt = "G";
                break;
            case FormatTypeEnum.GeneralDate:
            case FormatTypeEnum.ShortDateShortTime:
                fmt = "g";
                break;
            case FormatTypeEnum.CustomFormat:
                // An empty custom format falls back to the general date and long time form.
                if (InternalUtils.IsNullOrEmpty(fmt)) {
                    fmt = "G";
                }
                break;
            case FormatTypeEnum.LongDate:
                fmt = "D";
                break;
            case FormatTypeEnum.MediumDate:
                fmt = "dd-MMM-yy";
                break;
            case FormatTypeEnum.ShortDate:
                fmt = "d";
                break;
            case FormatTypeEnum.LongTime:
                fmt = "T";
                break;
            case FormatTypeEnum.MediumTime:
                fmt = "hh:mm tt";
                break;
            case FormatTypeEnum.ShortTime:
                fmt = "t";
                break;
            case FormatTypeEnum.LongDateShortTime:
                fmt = "f";
                break;
            case FormatTypeEnum.LongDateLongTime:
                fmt = "F";
                break;
            case FormatTypeEnum.MonthAndDay:
                fmt = "m";
                break;
            case FormatTypeEnum.DateAndTimeGMT:
                fmt = "r";
                break;
            case FormatTypeEnum.DateTimeSortable:
                fmt = "s";
                break;
            case FormatTypeEnum.GMTSortable:
                fmt = "u";
                break;
            case FormatTypeEnum.LongDateTimeGMT:
                fmt = "U";
                break;
            case FormatTypeEnum.YearAndMonth:
                fmt = "y";
                break;
            default:
                return false;
        }

        // Uses the same culture source that SetDateTime later passes to DateState.Load.
        DateTimeFormatInfo dtfi = owner.OnGetLanguage().DateTimeFormat;

        // Check if the character is a standard format
        if (fmt.Length == 1) {
            // Standard format
            switch (fmt[0]) {
                // A one-letter standard format expands to the culture's pattern; for example g
                // becomes the short date pattern, a space, then the short time pattern. A letter
                // not listed here stays as it is and is parsed below as a custom pattern.
                case 'd':
                    // Short date.
                    fmt = dtfi.ShortDatePattern;
                    break;
                case 'D':
                    // Long date.
                    fmt = dtfi.LongDatePattern;
                    break;
                case 'f':
                    // Full (long date + short time)
                    fmt = dtfi.LongDatePattern + " " + dtfi.ShortTimePattern;
                    break;
                case 'F':
                    // Full (long date + long time).
                    fmt = dtfi.FullDateTimePattern;
                    break;
                case 'g':
                    // Short date + short time.
                    fmt = dtfi.ShortDatePattern + " " + dtfi.ShortTimePattern;
                    break;
                case 'G':
                    // Short date + Long time.
                    fmt = dtfi.ShortDatePattern + " " + dtfi.LongTimePattern;
                    break;
                case 'M':
                case 'm':
                    // Month/Day date.
                    fmt = dtfi.MonthDayPattern;
                    break;
                case 'R':
                case 'r':
                    // RFC 1123 standard.
                    fmt = dtfi.RFC1123Pattern;
                    break;
                case 's':
                    // Sortable without Time Zone Info.
                    fmt = dtfi.SortableDateTimePattern;
                    break;
                case 't':
                    // Short time.
                    fmt = dtfi.ShortTimePattern;
                    break;
                case 'T':
                    // Long time.
                    fmt = dtfi.LongTimePattern;
                    break;
                case 'u':
                    // Universal time with sortable format.
                    fmt = dtfi.UniversalSortableDateTimePattern;
                    break;
                case 'U':
                    // Universal time with full (long date + long time) format.
                    fmt = dtfi.FullDateTimePattern;
                    break;
                case 'Y':
                case 'y':
                    // Year/Month date.
                    fmt = dtfi.YearMonthPattern;
                    break;
            }
        }

        StringBuilder sb = new StringBuilder(fmt);
        StringBuilder sb1 = new StringBuilder(30);

        // A fresh list and state are made for each build, with the offset and day-order flags
        // reset before parsing sets them again.
        segments = new ArrayList(30);
        state = new DateState(minShortYear, wrapFields);
        state.HasOffset = false;
        state.DayPrecedesMonth = false;

        // Bit 1 marks a day-of-month field, bit 2 a month and bit 4 a year; all three together
        // mean a full date.
        int mask = 0;

        while (sb.Length > 0) {
            // For the listed letters, a leading % is stripped so the letter is read on its own as
            // a custom specifier; "%d" gives a day field rather than the short date pattern.
            // Before any other character the % stays and the literal reader takes it as text.
            if (sb[0] == '%' && sb.Length > 1) {
                // custom single char format
                char ch = sb[1];
                if (ch == 'd' || ch == 'D' || ch == 't' || ch == 'T' || ch == 'f' || ch == 'F' || ch == 'g' || ch == 'G' ||
                    ch == 'h' || ch == 'H' || ch == 'm' || ch == 'M' || ch == 'r' || ch == 'R' || ch == 's' || ch == 'u' ||
                    ch == 'U' || ch == 'y' || ch == 'Y' || ch == 'z') {
                    sb.Remove(0, 1);
                }
            }
            int l = sb.Length;
            if (l == 0) {
                break;
            }
            // Length of the repeated specifier run, which is also the number of characters removed
            // from the pattern after the switch.
            int pos = 1;
            MaskSegment c;

            switch (sb[0]) {
                // d and dd give the day of month, padded for dd; three or more give the weekday
                // name, abbreviated only at exactly three. A weekday name does not count toward a
                // full date.
                case 'd':
                    while (pos < l && sb[pos] == 'd') {
                        pos++;
                    }
                    if (pos < 3) { // d or dd
                        c = new DayOfMonthSegment(pos == 2);
                        mask |= 1; // have a date part
                    }
                    else { // ddd or dddd
                        c = new DayNameSegment(pos == 3);
                    }
                    break;
                // Runs are capped at seven f's, so a longer run produces a second fraction
                // segment.
                case 'f':
                    while (pos < l && pos < 7 && sb[pos] == 'f') {
                        pos++;
                    }
                    c = new FractionSegment(pos);
                    break;
                case 'g':
                    while (pos < l && sb[pos] == 'g') { // g, gg, ggg
                        pos++;
                    }
                    c = new EraSegment();
                    break;
                case 'h':
                    while (pos < l && sb[pos] == 'h') {
                        pos++;
                    }
                    c = new HourSegment(false, pos > 1);
                    break;
                case 'H':
                    while (pos < l && sb[pos] == 'H') {
                        pos++;
                    }
                    c = new HourSegment(true, pos > 1);
                    break;
                case 'm':
                    while (pos < l && sb[pos] == 'm') {
                        pos++;
                    }
                    c = new MinuteSegment(pos > 1);
                    break;
                // Runs are capped at four: M and MM are numeric, MMM uses abbreviated names and
                // MMMM full names. An earlier day-of-month field marks the day as coming first.
                case 'M':
                    while (pos < l && pos < 4 && sb[pos] == 'M') {
                        pos++;
                    }
                    if (pos < 3) { // M or MM
                        c = new MonthSegment(true, pos > 1, false);
                    }
                    else { // MMM or MMMM
                        c = new MonthSegment(false, false, pos == 3);
                    }
                    if ((mask & 1) != 0) {
                        state.DayPrecedesMonth = true;
                    }
                    mask |= 2;
                    break;
                case 's':
                    while (pos < l && sb[pos] == 's') {
                        pos++;
                    }
                    c = new SecondSegment(pos > 1);
                    break;
                // A single t shows only the first character of the designator, and longer runs
                // show the full one.
                case 't':
                    while (pos < l && sb[pos] == 't') {
                        pos++;
                    }
                    c = new AmPmSegment(pos == 1);
                    break;
                // Runs are capped at four. A run of three is cut to two, so only yy is consumed
                // here and the third y starts another year segment.
                case 'y':
                    while (pos < l && pos < 4 && sb[pos] == 'y') {
                        pos++;
                    }
                    if (pos == 3) {
                        pos = 2;
                    }
                    if (pos < 4) { // y or yy
                        c = new YearSegment(false, pos > 1);
                    }
                    else { // yyyy
                        c = new YearSegment(true, false);
                    }
                    mask |= 4; // have a date part
                    break;
                // z adds a sign and an unpadded hour, and zz pads the hour. zzz and longer also
                // add a colon literal and the minutes. The last of these segments is added by the
                // shared code after the switch.
                case 'z':
                    while (pos < l && sb[pos] == 'z') {
                        pos++;
                    }
                    c = new OffsetSignSegment();
                    c.State = state;
                    segments.Add(c);
                    c = new OffsetHourSegment(pos > 1);
                    if (pos > 2) {
                        c.State = state;
                        segments.Add(c);
                        // The separator literal needs the State too, since the literal Matches
                        // reads State.TextSettings.
                        c = new LiteralSegment(":");
                        c.State = state;
                        segments.Add(c);
                        c = new OffsetMinuteSegment();
                    }
                    state.HasOffset = true; // have time zone
                    break;
                // : and / stand for the culture's separators, which are read again at each render.
                case ':':
                    c = new TimeSeparatorSegment();
                    break;
                case '/':
                    c = new DateSeparatorSegment();
                    break;
                // Collects literal text until the next specifier character. A backslash copies the
                // following character. Text inside single or double quotes is copied without the
                // quotes, and an unclosed quote runs to the end. For example, "dd 'de' MMMM"
                // yields the literal " de " between the day and the month.
                default:
                    // read a literal string
                    sb1.Length = 0;
                    pos = 0;
                    while (pos < l) {
                        char ch = sb[pos];
                        if (pos > 0) {
                            // these chars signify the start of a new element
                            if (ch == 'd' || ch == 'f' || ch == 'g' || ch == 'h' || ch == 'H' || ch == 'm' || ch == 'M' ||
                                ch == 's' || ch == 't' || ch == 'y' || ch == 'z' || ch == ':' || ch == '/' || ch == '%') {
                                break;
                            }
                        }
                        pos++;
                        if (ch == '\\' && pos < l) {
                            sb1.Append(sb[pos]);
                            pos++;
                        }
                        else if (ch == '\"') {
                            while (pos < l && sb[pos] != '\"') {
                                sb1.Append(sb[pos]);
                                pos++;
                            }
                            if (pos < l) {
                                pos++;
                            }
                        }
                        else if (ch == '\'') {
                            while (pos < l && sb[pos] != '\'') {
                                sb1.Append(sb[pos]);
                                pos++;
                            }
                            if (pos < l) {
                                pos++;
                            }
                        }
                        else {
                            sb1.Append(ch);
                        }
                    }
                    c = new LiteralSegment(sb1.ToString());
                    break;
            }
            // Every segment gets the shared state, because rendering and matching all read from
            // it.
            c.State = state;
            segments.Add(c);

            // remove that portion of it
            sb.Remove(0, pos);
        }

        // Bits 1, 2 and 4 together sum to 7, so only a day-of-month, a month and a year make a
        // full date.
        state.HasFullDate = mask == 7; // have day, month and year
        // Any segment from the previous list is dropped, so the old selection is not reused.
        current = null;
        return true;
    }

    /// <summary>
    /// The previous flag is saved and restored so nested calls keep it set. The finally block
    /// clears it even when OnSetText throws.
    /// </summary>
    private void SetText(string val) {
        bool wasAdjusting = settingText;
        settingText = true;
        try {
            owner.OnSetText(val);
        }
        finally {
            settingText = wasAdjusting;
        }
    }

    /// <summary>
    /// Each AppendText also updates its Start and Length, so the selection set afterwards uses
    /// offsets from this same pass. Without a current segment, an empty selection at the start is
    /// set.
    /// </summary>
    internal void RefreshText() {
        StringBuilder sb = new StringBuilder(60);
        for (int i = 0; i < segments.Count; i++) {
            ((MaskSegment) segments[i]).AppendText(sb);
        }
        SetText(sb.ToString());

        // setup caret
        if (current != null) {
            owner.OnSelect(current.Start, current.Length);
        }
        else {
            owner.OnSelect(0, 0);
        }
    }

    /// <summary>
    /// The previous segment is not deselected here, so callers that need its value committed do
    /// that first, as Home does. The scan writes current as it goes, so current is set to null
    /// explicitly when nothing is selectable.
    /// </summary>
    internal void SelectFirstSegment(bool updateEdit) {
        bool found = false;
        for (int pos = 0; pos < segments.Count; pos++) {
            current = (MaskSegment) segments[pos];
            if (current.Selectable) {
                currentIndex = pos;
                current.Select();
                found = true;
                break;
            }
        }
        if (!found) {
            current = null;
        }
        if (updateEdit) {
            RefreshText();
        }
    }

    /// <summary>
    /// Same as SelectFirstSegment, but scans from the end.
    /// </summary>
    internal void SelectLastSegment(bool updateEdit) {
        bool found = false;
        for (int pos = segments.Count - 1; pos >= 0; pos--) {
            current = (MaskSegment) segments[pos];
            if (current.Selectable) {
                currentIndex = pos;
                current.Select();
                found = true;
                break;
            }
        }
        if (!found) {
            current = null;
        }
        if (updateEdit) {
            RefreshText();
        }
    }

    /// <summary>
    /// Deselecting commits the current field. When no selectable field follows, updateEdit wraps to
    /// the first field, as the Right arrow needs. Without it, false is returned so Tab can hand
    /// focus onward, and current stays the segment just deselected.
    /// </summary>
    private bool SelectNextSegment(bool updateEdit) {
        if (current != null) {
            current.Deselect();
            for (int pos = currentIndex + 1; pos < segments.Count; pos++) {
                if (((MaskSegment) segments[pos]).Selectable) {
                    current = (MaskSegment) segments[pos];
                    currentIndex = pos;
                    current.Select();
                    return true;
                }
            }
        }
        if (updateEdit) {
            SelectFirstSegment(false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Mirror of SelectNextSegment: moves back, wrapping to the last field only when updateEdit is
    /// set.
    /// </summary>
    private bool SelectPreviousSegment(bool updateEdit) {
        if (current != null) {
            current.Deselect();
            for (int pos = currentIndex - 1; pos >= 0; pos--) {
                if (((MaskSegment) segments[pos]).Selectable) {
                    current = (MaskSegment) segments[pos];
                    currentIndex = pos;
                    current.Select();
                    return true;
                }
            }
        }
        if (updateEdit) {
            SelectLastSegment(false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when the whole text is selected and there is more than one segment. Otherwise it
    /// depends only on whether any segment, selectable or not, lies before the current index.
    /// </summary>
    internal bool CanMoveBack() {
        if (owner.OnGetSelectionLength() == owner.OnGetText().Length && segments != null && segments.Count > 1) {
            return true;
        }
        return (currentIndex - 1 >= 0);
    }

    /// <summary>
    /// Counts every later segment, literals included, not only selectable ones.
    /// </summary>
    internal bool HasNextSegment() {
        return (currentIndex + 1 < segments.Count);
    }

    /// <summary>
    /// curStart adds up segment lengths, so it holds each segment's end offset. The first
    /// selectable segment whose end reaches pos is chosen; with "12/05/2024", pos 4 passes the
    /// first field and the separator and lands on the second field. Picking the segment that is
    /// already current changes nothing, and a pos past every end keeps the old selection.
    /// </summary>
    internal void SelectSegmentAt(int pos) {
        int curStart = 0;
        for (int i = 0 ; i < segments.Count ; i++) {
            MaskSegment c = (MaskSegment) segments[i];
            curStart += c.Length;
            if (pos <= curStart && c.Selectable) {
                // found the active element
                if (current != null) {
                    if (current.Equals(c)) {
                        break;
                    }
                    current.Deselect();
                }
                current = c;
                currentIndex = i;
                current.Select();
                break;
            }
        }
        RefreshText();
    }

    /// <summary>
    /// The state from BuildSegments must exist. Old edit flags are dropped before loading so no
    /// stale buffer is shown. With resetWhenNull the text is emptied and no field is selected;
    /// otherwise the first field is selected and the text redrawn.
    /// </summary>
    internal void SetDateTime(DateTime value, bool resetWhenNull) {
        active = true;

        if (current != null) {
            current.ClearFlags();
        }

        state.Load(value, owner.OnGetLanguage());

        if (resetWhenNull) {
            current = null;
            SetText("");
        }
        else {
            SelectFirstSegment(true);
        }
    }

    /// <summary>
    /// A commit without a refresh puts the typed value into the state while the display keeps the
    /// typed form.
    /// </summary>
    internal DateTime GetDateTime() {
        if (current != null) {
            current.Commit(false);
        }

        return state.GetLocalTime();
    }

    /// <summary>
    /// The segment's Increment commits on its own, and the text is redrawn even when no field is
    /// selected.
    /// </summary>
    internal void IncrementSegment() {
        if (current != null) {
            current.Increment();
        }
        RefreshText();
    }

    internal void DecrementSegment() {
        if (current != null) {
            current.Decrement();
        }
        RefreshText();
    }

    /// <summary>
    /// Only plain keys and Shift+Tab are handled; combinations with Alt or Ctrl, and other shifted
    /// keys, are left to the control.
    /// </summary>
    internal void HandleKeyDown(KeyEventArgs e) {
        if (active && ((e.Modifiers & (Keys.Alt | Keys.Control)) == 0) &&
          ((e.Modifiers & Keys.Shift) == 0 || e.KeyCode == Keys.Tab)) {
            switch (e.KeyCode) {
                case Keys.Left:
                    SelectPreviousSegment(true);
                    RefreshText();
                    e.Handled = true;
                    break;
                case Keys.Right:
                    SelectNextSegment(true);
                    RefreshText();
                    e.Handled = true;
                    break;
                // With text present, Tab moves between fields; past either end it clears the
                // selection, redraws and asks the owner to move focus. With empty text, focus
                // moves at once.
                case Keys.Tab:
                    if (!IsTextEmpty()) {
                        if ((e.Modifiers & Keys.Shift) == 0) {
                            if (SelectNextSegment(false)) {
                                RefreshText();
                            }
                            else {
                                current = null;
                                RefreshText();
                                owner.OnMoveFocus(true, true);
                            }
                        }
                        else {
                            if (SelectPreviousSegment(false)) {
                                RefreshText();
                            }
                            else {
                                current = null;
                                RefreshText();
                                owner.OnMoveFocus(false, true);
                            }
                        }
                    }
                    else if ((e.Modifiers & Keys.Shift) == 0) {
                        owner.OnMoveFocus(true, true);
                    }
                    else {
                        owner.OnMoveFocus(false, true);
                    }
                    e.Handled = true;
                    break;
                // When the whole text is selected, the current field is committed and dropped,
                // then the text is cleared. Otherwise only the current edit flags are dropped.
                // Marking the key handled keeps the control from deleting characters itself.
                case Keys.Delete:
                    string editText = owner.OnGetText();
                    if (editText != null && owner.OnGetSelectionStart() == 0 && editText.Length == owner.OnGetSelectionLength()) {
                        if (current != null) {
                            current.Deselect();
                            current = null;
                        }
                        SetText("");
                    }
                    else if (current != null) {
                        current.ClearFlags();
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
                // Deselecting first commits the current field before jumping to the first or last
                // one.
                case Keys.Home:
                    if (current != null) {
                        current.Deselect();
                    }
                    SelectFirstSegment(true);
                    e.Handled = true;
                    break;
                case Keys.End:
                    if (current != null) {
                        current.Deselect();
                    }
                    SelectLastSegment(true);
                    e.Handled = true;
                    break;
                // These keys are consumed so the control does nothing with them.
                case Keys.PageUp:
                case Keys.PageDown:
                    e.Handled = true;
                    break;
            } // switch
        }
    }

    /// <summary>
    /// Ignored until SetDateTime has run. The first field is selected on demand when nothing is
    /// current.
    /// </summary>
    internal void HandleKeyPress(KeyPressEventArgs e) {
        if (!active) {
            return;
        }

        if (current == null) {
            SelectFirstSegment(false);
        }

        if (current != null) {
            // process character for current element
            SegmentResult ret = current.HandleKey(e);
            
            // On the last field, SelectNextSegment with updateEdit wraps around to the first
            // field.
            if (ret == SegmentResult.Advance && AutoAdvance) {
                // move to next element
                if (!SelectNextSegment(true) && current != null) {
                    current.Select();
                }
            }
            else if (ret == SegmentResult.Rejected) {
                // try filling next element
                if (currentIndex + 1 < segments.Count && ((MaskSegment) segments[currentIndex + 1]).Matches(e.KeyChar)) {
                    if (!SelectNextSegment(false)) {
                        if (current != null) {
                            current.Select();
                        }
                    }
                }
            }
        }

        // The text is always redrawn, and the key is marked handled, so the control never inserts
        // the character itself.
        RefreshText();
        e.Handled = true;
    }

    /// <summary>
    /// Returns true when inactive, during the engine's own SetText, or when the text is empty.
    /// Otherwise the text is rebuilt from the segments and false is returned.
    /// </summary>
    internal bool CommitIfValid() {
        if (active && !settingText) {
            if (!IsTextEmpty()) {
                RefreshText();
                return false;
            }
        }
        return true;
    }

    private bool IsTextEmpty() {
        return InternalUtils.IsNullOrEmpty(owner.OnGetText());
    }

    /// <summary>
    /// Handled keeps the selection, Rejected lets HandleKeyPress try the next segment, and Advance
    /// moves on when AutoAdvance is on.
    /// </summary>
    internal enum SegmentResult
    {
        Handled,
        Rejected,
        Advance
    }
}
}
