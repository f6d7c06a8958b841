/*
 * Builds a one-month calendar on a nine-column TableLayoutPanel. Row 0 holds the title, row 1
 * seven day names, row 2 a one-pixel separator, and rows 3 to 8 six weeks of DayLabel cells in
 * columns 2 to 8, with WeekLabels in column 0. Most property setters call _refresh, which
 * reformats the title, rewrites day names and places the month's days by weekday, then fills
 * leading days, trailing days and week numbers. Each DayLabel keeps its date in Tag and takes
 * colors and fonts from the owner. Day-cell mouse handlers preview a selection on press and commit
 * it on click, while Month and SelectedDate keep each other consistent.
 */
namespace C1.Win.GaldaZo
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing.Design;
	using System.Drawing.Text;
	using System.Globalization;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Summary description for C1OneMonthCalendar.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true),SmartAssembly.Attributes.DoNotObfuscateType]
	internal class C1OneMonthCalendar : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Each event has its own key object into the inherited Events handler list, so the add,
        /// remove and raise paths for one event never see another event's handlers.
        /// </summary>
        static readonly object EVENT_UserChange = new object();
        static readonly object EVENT_SelectedDateChanged = new object();
        static readonly object EVENT_MonthChanged = new object();
        //------------------------------------------------------------------------------
        #region [EventArgs & Delegates]
        public enum UserChangeKind
        {
            None,
            DateClicked,
            DateChanged
        }
        /// <summary>
        /// Carries the kind of user action behind a UserChange event; dl_MouseClick raises it with
        /// DateClicked after a left click on an enabled day.
        /// </summary>
        public class UserChangeEventArgs : EventArgs
        {
            public UserChangeKind UserChangeKind;

            public UserChangeEventArgs(UserChangeKind userChangeKind)
            {
                UserChangeKind = userChangeKind;
            }
        }
        public delegate void UserChangeEventHandler(object sender, UserChangeEventArgs e);
        #endregion

		//------------------------------------------------------------------------------
        #region [DateLabelBase]
        internal abstract class DateLabelBase : Label
        {
            //------------------------------------------------------------------------------
            #region [TranslateNumbersToNative]
            protected string TranslateNumbersToNative(string value)
            {
                // Every label subclass converts digit text through this one shared helper, so day
                // numbers, week numbers and title pieces translate the same way.
                return DateTimeCultureHelper.TranslateNumbersToNative(value);
            }
            #endregion
            #region [Constructor]
            protected DateLabelBase()
            {
            }
			#endregion
        }
        #endregion
		//------------------------------------------------------------------------------
        #region [DayLabel]
        internal class DayLabel : DateLabelBase
        {
            //------------------------------------------------------------------------------
            #region [Fields]
            private DateHitTestArea _current;
            /// <summary>
            /// Null means no calendar has been assigned; the Calendar getter then falls back to the
            /// current culture's calendar on every read.
            /// </summary>
            System.Globalization.Calendar _calendar;
            #endregion
			//------------------------------------------------------------------------------
            #region [Constructor]
            public DayLabel()
            {
                // Tag holds the cell's date, and the DateTime property unboxes it, so Tag must
                // always hold a DateTime. It is set before the first Update because Update reads
                // the previous date from Tag.
                Tag = DateEditMonthCalendar.NoDate;
                Dock = DockStyle.Fill;
                AutoSize = true;
                // A 25-pixel minimum width keeps one-digit and two-digit day columns equally wide,
                // so the grid does not shift when the month changes.
                MinimumSize = new Size(25, 1);

                TextAlign = ContentAlignment.MiddleRight;
                Margin = new Padding(0);
                Padding = new Padding(0, 1, 0, 1);
                // With a null owner and NoDate, Update takes the else branch: _current becomes
                // NoWhere, and because the previous Tag was already NoDate, font and colors are
                // left at their defaults.
                Update(null, DateEditMonthCalendar.NoDate, DateHitTestArea.NoWhere, false, false);
            }
            #endregion
			//------------------------------------------------------------------------------
            #region [Properties]
            internal Calendar Calendar
            {
                get
                {
                    // Evaluated on each read, so a label without its own calendar follows whatever
                    // calendar the current culture has at that moment.
                    return _calendar == null ? CultureInfo.CurrentCulture.Calendar : _calendar;
                }
                set
                {
                    _calendar = value;
                }
            }
            public DateTime DateTime
            {
                get
                {
                    // Unboxing cast; it throws if anything other than a DateTime was ever put in
                    // Tag.
                    return (DateTime)Tag;
                }
            }
            public DateHitTestArea Current
            {
                get
                {
                    return _current;
                }
            }
            /// <summary>
            /// Reaches the calendar through the layout table (label, then m_table, then this
            /// control). The result is null when the label's parent is not hosted in a
            /// C1OneMonthCalendar.
            /// </summary>
            private C1OneMonthCalendar _owner
            {
                get
                {
                    return Parent.Parent as C1OneMonthCalendar;
                }
            }
            #endregion
			//------------------------------------------------------------------------------
			#region [Methods]
            public void Update(C1OneMonthCalendar owner, DateTime dt, DateHitTestArea currentMonth, bool bolded, bool selected, bool enabled = true)
            {
                bool isToday = owner != null && DateTime.Date == owner.TodayDate;
                bool noDate = (DateTime == DateEditMonthCalendar.NoDate);

                Tag = dt;
                // The day number is read in the label's Calendar rather than from DateTime.Day, so
                // a non-Gregorian calendar shows its own day numbering. Text is set even for
                // NoDate, and OnPaint is what keeps such cells blank.
                string s = DateTimeCultureHelper.GetDay(dt, Calendar).ToString();
                if (C1DateEdit.UseNativeNumbers)
                    s = TranslateNumbersToNative(s);
                Text = s;
                _current = currentMonth;
                // Font and colors are applied only when an owner is given and the new date is
                // real; a cell becoming empty goes to the else branch instead.
                if (owner != null && (dt != DateEditMonthCalendar.NoDate))
                {
                    // The bold font is chosen before the month and enabled checks, so leading,
                    // trailing and disabled dates can still appear bold.
                    if (bolded)
                        Font = owner.BoldedFont;
                    else
                        ResetFont();
                    // Out-of-month or disabled cells get the trailing color and default
                    // background. The selected flag is ignored for them, and the today repaint
                    // check below is skipped.
                    if (currentMonth != DateHitTestArea.CurrentDays || !enabled)
                    {
                        ForeColor = owner.TrailingForeColor;
                        ResetBackColor();
                        return;
                    }
                    if (selected)
                    {
                        ForeColor = owner.SelectionForeColor;
                        BackColor = owner.SelectionBackColor;
                    }
                    else
                    {
                        ResetForeColor();
                        ResetBackColor();
                    }

                    // When the old date's match with owner.TodayDate differs from the new date's
                    // match with DateTime.Today, the cell is invalidated so OnPaint adds or drops
                    // the border rectangle.
                    if ((dt.Date == DateTime.Today) != isToday)
                        Invalidate();
                }
                else
                {
                    // Empty cells, and cells updated without an owner, report NoWhere as their
                    // area.
                    _current = DateHitTestArea.NoWhere;
                    // Styling is reset only when the cell held a real date before this call; a
                    // cell that was already empty is left as it is.
                    if (!noDate)
                    {
                        ResetFont();
                        ResetForeColor();
                        ResetBackColor();
                    }
                }
            }
            protected override void OnPaint(PaintEventArgs e)
            {
                // Skipping base.OnPaint is what hides the text Update still writes for NoDate
                // cells. The background is painted separately, so an empty cell keeps its back
                // color.
                if (DateTime == DateEditMonthCalendar.NoDate) return;
                base.OnPaint(e);
                var parent = Parent.Parent as C1OneMonthCalendar;
                // The border is drawn only for the cell whose date equals the owner's TodayDate,
                // and only while ShowTodayCircle is on.
                if (parent != null && (DateTime.Date == parent.TodayDate && parent.ShowTodayCircle))
                {
                    Pen pn;
                    // The default red reuses the stock pen; any other color builds a new Pen on
                    // each paint.
                    if (parent.TodayBorderColor == Color.Red)
                        pn = Pens.Red;
                    else
                        pn = new Pen(parent.TodayBorderColor);
                    // DrawRectangle covers width + 1 by height + 1 pixels, so both sizes shrink by
                    // one to keep the right and bottom edges visible. For example, a 25 by 17
                    // client area draws from (0,0) to (24,16).
                    var rc = ClientRectangle;
                    rc.Width--;
                    rc.Height--;
                    e.Graphics.DrawRectangle(pn, rc);
                }
            }
			#endregion
        }
        #endregion
		//------------------------------------------------------------------------------
        #region [WeekLabel]
        internal class WeekLabel : DateLabelBase
        {
            #region [Constructor]
            public WeekLabel()
            {
                // Tag holds the week number, and 0 means a blank label. WeekNum unboxes it as int,
                // so Tag must always hold an int.
                Tag = 0;
                Dock = DockStyle.Fill;
                AutoSize = true;

                TextAlign = ContentAlignment.MiddleRight;
                Margin = new Padding(0);
                Padding = new Padding(0, 1, 0, 1);
                // Week 0 with no owner clears the text and leaves the color alone.
                Update(null, 0);
            }
			#endregion
			//------------------------------------------------------------------------------
            #region [Properties]
            public int WeekNum
            {
                get
                {
                    return (int)Tag;
                }
            }
            private C1OneMonthCalendar _owner
            {
                get
                {
                    // Same lookup as DayLabel: the label's parent table must sit inside a
                    // C1OneMonthCalendar for this to return an owner.
                    return Parent.Parent as C1OneMonthCalendar;
                }
            }
			#endregion
			//------------------------------------------------------------------------------
            #region [Methods]
            public void Update(C1OneMonthCalendar owner, int week)
            {
                Tag = week;
                // 0 is used both when week numbers are hidden and for rows below the last week
                // shown, giving an empty label in both cases.
                if (week == 0)
                {
                    Text = "";
                }
                else
                {
                    bool useNativeDigits = C1DateEdit.UseNativeNumbers;
                    string s = week.ToString();
                    if (useNativeDigits) s = TranslateNumbersToNative(s);
                    Text = s;
                }
                // Only a real week number with an owner takes DayNamesColor, so week numbers share
                // the day-name color.
                if (owner != null && week != 0)
                {
                    ForeColor = owner.DayNamesColor;
                    Invalidate();
                }
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                // A zero week paints no text, even though Text is already empty.
                if (WeekNum == 0) return;
                base.OnPaint(e);
            }
            #endregion
        }
        #endregion
        //------------------------------------------------------------------------------
        #region [MonthYearLabel]
        internal class MonthYearLabel : DateLabelBase
        {
            /// <summary>
            /// Full formatted title; MeasureRanges measures this string, so it must match the text
            /// the label shows.
            /// </summary>
            string _text;
            string _monText;
            string _yearText;
            /// <summary>
            /// Holds the month, year and era character ranges set in SetDateToText, plus the
            /// centering set in the constructor; MeasureRanges uses both.
            /// </summary>
            System.Drawing.StringFormat _stringFormat = new System.Drawing.StringFormat();
            /// <summary>
            /// Starts at the earliest date of the current culture's calendar, so the title is
            /// defined before Date is first assigned.
            /// </summary>
            DateTime _date = CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime;
            /// <summary>
            /// Hit-test rectangles stay empty until MeasureRanges runs, so GetHitTest returns
            /// NoWhere before that.
            /// </summary>
            System.Drawing.RectangleF _monRect = System.Drawing.RectangleF.Empty;
            System.Drawing.RectangleF _yearRect = System.Drawing.RectangleF.Empty;
            System.Drawing.RectangleF _eraRect = System.Drawing.RectangleF.Empty;
            Calendar _calendar;
            CultureInfo _currentCulture;
            /// <summary>
            /// An empty string selects the culture's YearMonthPattern in SetDateToText; the
            /// constructor sets it to empty.
            /// </summary>
            public string TitleFormat { get; set; }

            //------------------------------------------------------------------------------
            #region [Properties]
            internal Calendar Calendar
            {
                get
                {
                    return _calendar == null ? CultureInfo.CurrentCulture.Calendar : _calendar;
                }
                set
                {
                    _calendar = value;
                }
            }
            /// <summary>
            /// Hides Label.Text so it is read-only through this type. SetDateToText writes
            /// base.Text, which keeps the title and the measured ranges in step.
            /// </summary>
            public new string Text
            {
                get
                {
                    return base.Text;
                }
            }
            #endregion
            //------------------------------------------------------------------------------
            #region [Methods]
            public void SetDateToText(DateTime date)
            {
                // Turns a date format into a composite format string, with {0} for the month, {1}
                // for the year and {2} for the era, then fills the three pieces and records where
                // each lands. It reads _date rather than the parameter, which works because the
                // Date setter assigns _date first.
                string _pattern;
                string fullFormat;
                string eraText;
                JapaneseCalendarEx calEx = null;
                if (Calendar is JapaneseCalendarEx)
                    calEx = (JapaneseCalendarEx)Calendar;

                eraText = "";

                // An empty TitleFormat uses the culture's YearMonthPattern; any other value is
                // used as the pattern as given.
                if (TitleFormat == "")
                    fullFormat = _pattern = CurrentCulture.DateTimeFormat.YearMonthPattern;
                else
                    fullFormat = _pattern = TitleFormat;

                // Quote marks are dropped so quoted literals stay as plain text. For example,
                // yyyy'年'M'月' becomes yyyy年M月 and then {1}年{0}月 after the replacements below.
                _pattern = _pattern.Replace("'", "");
                // Longer month tokens are replaced first, so MMMM becomes one {0} instead of four.
                // The braces of {0} contain no M, y or g, so later replacements leave it
                // untouched.
                _pattern = _pattern.Replace("MMMM", "{0}");
                _pattern = _pattern.Replace("MM", "{0}");
                _pattern = _pattern.Replace("M", "{0}");

                // The year tokens use the same longest-first order; for example, MMMM yyyy ends as
                // {0} {1}.
                _pattern = _pattern.Replace("yyyy", "{1}");
                _pattern = _pattern.Replace("yy", "{1}");
                _pattern = _pattern.Replace("y", "{1}");

                // Era handling runs only when a g is left in the pattern.
                if (_pattern.Contains("g"))
                {
                    // gg is replaced first, so the lone g, g. and g.. forms are what remain for
                    // the replacements below.
                    _pattern = _pattern.Replace("gg", "{2}");
                    if (calEx != null)
                    {
                        // An era of -1 leaves the era text empty.
                        int era = calEx.GetEra(_date);
                        if (era != -1)
                        {
                            EraInfo info = calEx.GetEraInfo(era);
                            // g.. is tested before g. because any format with g.. also contains
                            // g.. The placeholder swallows the dots of the token, so the g.. case
                            // adds one dot back to the symbol name itself.
                            if (fullFormat.Contains("g.."))
                                eraText = info.SymbolEraName + ".";
                            else if (fullFormat.Contains("g."))
                                eraText = info.SymbolEraName;
                            else if (fullFormat.Contains("gg")) // long format.
                                eraText = calEx.GetEraInfo(era).EraName;
                            else
                                eraText = calEx.GetEraInfo(era).AbbreviatedEraName;
                        }
                        else
                            eraText = ""; // Gregorian.

                        // The same longest-first order keeps g.. from being split into g. plus a
                        // stray dot.
                        _pattern = _pattern.Replace("g..", "{2}");
                        _pattern = _pattern.Replace("g.", "{2}");
                        _pattern = _pattern.Replace("g", "{2}");
                    }
                    else
                    {
                        // Without the extended Japanese calendar, the era comes from the standard
                        // gg era specifier in CurrentCulture. Only gg was replaced in the pattern
                        // on this path.
                        eraText = _date.ToString("gg", CurrentCulture);
                        if (Calendar is JapaneseCalendarEx)
                        {
                            JapaneseFormatProvider info = new JapaneseFormatProvider(CurrentCulture);
                            if (fullFormat.Contains("g.."))
                                eraText = info.Format("g..", _date, info);
                            else if (fullFormat.Contains("g."))
                                eraText = info.Format("g.", _date, info);
                            else if (fullFormat.Contains("gg")) // long format.
                                eraText = info.Format("gg", _date, info);
                            else
                                eraText = info.Format("g", _date, info);
                            _pattern = _pattern.Replace("g..", "{2}");
                            _pattern = _pattern.Replace("g.", "{2}");
                            _pattern = _pattern.Replace("g", "{2}");
                        }
                    }
                }

                try
                {
                    // MMMM takes the month name from the helper in this label's Calendar and
                    // culture. MM gives a two-digit number. Otherwise the format ' 'M is used,
                    // because a lone M is a standard month-day pattern in .NET; the leading space
                    // makes it a custom month format, and TrimStart then drops the space.
                    if (fullFormat.Contains("MMMM"))
                        _monText = DateTimeCultureHelper.GetMonthName(_date, Calendar, CurrentCulture);
                    else if (fullFormat.Contains("MM"))
                        _monText = TranslateNumbersToNative(_date.ToString("MM"));
                    else
                        _monText = TranslateNumbersToNative(_date.ToString("' 'M").TrimStart((char[])null));
                }
                catch (ArgumentOutOfRangeException)
                {
                    // If the date cannot be formatted in range, the title falls back to the plain
                    // DateTime month number, untranslated.
                    _monText = Convert.ToString(_date.Month);
                }

                try
                {
                    // The year uses JapaneseFormatProvider for the extended Japanese calendar,
                    // with E checked first. Otherwise any format without four y's gets two digits;
                    // for example, 2024 becomes 24.
                    if (Calendar is JapaneseCalendarEx)
                    {
                        JapaneseFormatProvider info = new JapaneseFormatProvider(CurrentCulture);
                        if (fullFormat.Contains("E"))
                            _yearText = info.Format("E", _date, info);
                        else if (fullFormat.Contains("yyyy"))
                            _yearText = TranslateNumbersToNative(info.Format("yyyy", _date, info));
                        else
                            _yearText = TranslateNumbersToNative(info.Format("yy", _date, info));
                    }
                    else if (fullFormat.Contains("yyyy"))
                        _yearText = TranslateNumbersToNative(_date.ToString("yyyy", CurrentCulture));
                    else
                        _yearText = TranslateNumbersToNative(_date.ToString("yy", CurrentCulture));
                }
                catch (ArgumentOutOfRangeException)
                {
                    // Same fallback as the month: the plain DateTime year, untranslated.
                    _yearText = Convert.ToString(_date.Year);
                }

                // Example: the pattern {0} {1} with the pieces March and 2024 gives March 2024; an
                // empty era fills {2} with nothing.
                string text = string.Format(_pattern, _monText, _yearText, eraText);

                // The pieces are translated along with the full text so their lengths match the
                // displayed title; the character ranges below are computed from those lengths.
                if (C1DateEdit.UseNativeNumbers)
                {
                    text = TranslateNumbersToNative(text);
                    eraText = TranslateNumbersToNative(eraText);
                    _yearText = TranslateNumbersToNative(_yearText);
                    _monText = TranslateNumbersToNative(_monText);
                }

                _text = text;
                // The ranges are stored in _stringFormat before the text is shown; MeasureRanges
                // later measures _text with them.
                _stringFormat.SetMeasurableCharacterRanges(GetEraYearMonthCharRanges(_pattern, eraText, _yearText, _monText));
                base.Text = text;
            }
            /// <summary>
            /// Finds each piece's start by formatting the pattern with that piece's placeholder
            /// written literally and the other two pieces replaced by underscores of the same
            /// length. Example: pattern {1}年{0}月, year 2024, month 3 gives ____年{0}月; {0} is found
            /// at index 5, so the month range is (5, 1), matching 2024年3月.
            /// </summary>
            public static CharacterRange[] GetEraYearMonthCharRanges(string pattern, string era, string year, string month)
            {
                CharacterRange[] ranges = new CharacterRange[3];
                int loc;

                loc = String.Format(pattern, "{0}", new string('_', year.Length), new string('_', era.Length)).IndexOf("{0}");
                // A pattern without the placeholder gives -1, and that slot stays the default
                // range starting at 0 with length 0.
                if (loc >= 0) ranges[0] = new CharacterRange(loc, month.Length);

                loc = String.Format(pattern, new string('_', month.Length), "{1}", new string('_', era.Length)).IndexOf("{1}");
                if (loc >= 0) ranges[1] = new CharacterRange(loc, year.Length);

                loc = String.Format(pattern, new string('_', month.Length), new string('_', year.Length), "{2}").IndexOf("{2}");
                if (loc >= 0) ranges[2] = new CharacterRange(loc, era.Length);

                return ranges;
            }
            /// <summary>
            /// Measures _text with the current Font, ClientRectangle and stored ranges, so it must
            /// run after SetDateToText and after the label has its final size. Otherwise GetHitTest
            /// works with stale rectangles.
            /// </summary>
            public void MeasureRanges()
            {
                Region[] regions = new Region[3];
                // A Graphics for the zero window handle measures against the screen instead of the
                // label's own device context.
                using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    // The regions come back in the order the ranges were set: month, year, then
                    // era.
                    regions = g.MeasureCharacterRanges(_text, Font, ClientRectangle, _stringFormat);
                    _monRect = regions[0].GetBounds(g);
                    _yearRect = regions[1].GetBounds(g);
                    _eraRect = regions[2].GetBounds(g);
                }
            }
            /// <summary>
            /// Coordinates are in the label's client space. Month is tested first, then year, then
            /// era, and the first rectangle containing the point decides the result.
            /// </summary>
            public MonthHitTestArea GetHitTest(int x, int y)
            {
                if (_monRect.Contains(x, y))
                    return MonthHitTestArea.Month;
                if (_yearRect.Contains(x, y))
                    return MonthHitTestArea.Year;
                if (_eraRect.Contains(x, y))
                    return MonthHitTestArea.Era;
                return MonthHitTestArea.NoWhere;
            }
            #endregion
            //------------------------------------------------------------------------------
            #region [Constructor]
            public MonthYearLabel()
            {
                AutoSize = true;
                Dock = DockStyle.Fill;
                Margin = new Padding(0, 0, 0, 2);
                TextAlign = ContentAlignment.MiddleCenter;
                // Centered measurement matches TextAlign.MiddleCenter, so the measured rectangles
                // sit over the text the Label actually draws.
                _stringFormat.Alignment = StringAlignment.Center;
                _stringFormat.LineAlignment = StringAlignment.Center;
                // Empty rather than null, because SetDateToText compares with an empty string and
                // then calls Replace on the chosen pattern.
                TitleFormat = "";
            }
            #endregion
            //------------------------------------------------------------------------------
            #region [Overrides]
            protected override void OnTextChanged(EventArgs e)
            {
                base.OnTextChanged(e);
            }
			#endregion
			//------------------------------------------------------------------------------
            #region [Properties]
            public System.DateTime Date
            {
                get { return _date; }
                // Every assignment reformats, even with an equal date, so CurrentCulture,
                // TitleFormat and Calendar must be set before Date.
                set 
                {
                    _date = value;
                    SetDateToText(_date);
                }
            }
            public System.Drawing.Rectangle YearRect
            {
                get
                {
                    // Each float coordinate is truncated toward zero; for example, an X of 12.7
                    // becomes 12.
                    return new System.Drawing.Rectangle((int)this._yearRect.X, (int)this._yearRect.Y, (int)this._yearRect.Width, (int)this._yearRect.Height);
                }
            }
            internal CultureInfo CurrentCulture
            {
                get
                {
                    // Null means the label follows the thread's current culture at each read;
                    // _refresh copies the owner's culture here before setting Date.
                    return _currentCulture == null ? CultureInfo.CurrentCulture : _currentCulture;
                }
                set
                {
                    _currentCulture = value;
                }
            }
			#endregion
        }
        #endregion
        //------------------------------------------------------------------------------
		#region [Fields]
        private MonthYearLabel m_lblMonth;
        /// <summary>
        /// The enum's zero value, FirstDay, until CalendarWeekRule is set.
        /// </summary>
        System.Globalization.CalendarWeekRule _calendarWeekRule;
        /// <summary>
        /// False until ShowWeekNumbers is set, so _fillWeekNum blanks every week label.
        /// </summary>
        bool _showWeekNumbers;
        #endregion
		//------------------------------------------------------------------------------
        #region [Fields - Protected]
        private DateTime _month = DateEditMonthCalendar.NoDate;
        /// <summary>
        /// NoDate means nothing is selected; _labelByDate returns null for it.
        /// </summary>
        private DateTime _selectedDate = DateEditMonthCalendar.NoDate;
        /// <summary>
        /// Both visible-day fields are rewritten by _refresh and the fill methods; they hold
        /// whatever the last fill produced.
        /// </summary>
        private DateTime _firstVisibleDay = DateEditMonthCalendar.NoDate;
        private DateTime _lastVisibleDay = DateEditMonthCalendar.NoDate;
        /// <summary>
        /// NoDate makes TodayDate follow DateTime.Today on every read; any other value pins it.
        /// </summary>
        private DateTime _todayDate = DateEditMonthCalendar.NoDate;
        private DateTime _minDate = DateTime.MinValue;
        private DateTime _maxDate = DateTime.MaxValue;
        /// <summary>
        /// Taken from the culture once, at construction; it sets the column order used by
        /// DayOfWeekIndex and the row breaks in every fill loop.
        /// </summary>
        private DayOfWeek _firstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;

        private bool _showLeadingDays = true;
        private bool _showTrailingDays = true;
        private bool _showTodayCircle = true;

        private Color _selectionForeColor = SystemColors.ActiveCaptionText;
        private Color _selectionBackColor = SystemColors.ActiveCaption;
        private Color _titleForeColor = SystemColors.ActiveCaptionText;
        private Color _titleBackColor = SystemColors.ActiveCaption;
        private Color _todayBorderColor = Color.Red;
        private Color _trailingForeColor = SystemColors.GrayText;
        private Color _dayNamesColor = SystemColors.ActiveCaption;
        private string _titleFormat = "";

        /// <summary>
        /// Day rows run from c_dayStartRow up to, but not including, c_dayEndRow: rows 3 to 8, six
        /// weeks. c_dayEndRow is also the table's RowCount.
        /// </summary>
        private const int c_dayStartRow = 3;
        private const int c_dayEndRow = 9;

        /// <summary>
        /// The number of characters of each day name shown; _setDayNames widens or truncates names
        /// to it.
        /// </summary>
        private int _dayNameLength = 1;
        /// <summary>
        /// 0 lets the title row size itself; see _refresh for the other ranges.
        /// </summary>
        private int _titleHeight = 0;
        private Font _titleFont;
        private Font _dayNamesFont;
        /// <summary>
        /// Built once from the control's Font in the constructor, so later Font changes do not
        /// change it unless BoldedFont is assigned.
        /// </summary>
        Font _boldedFont;

        /// <summary>
        /// Null in any of these lists means no dates of that kind; they are matched through
        /// DateTimeCultureHelper in the control's Calendar.
        /// </summary>
        private DateTime[] _disabledDates;
        private DateTime[] _boldedDates;
        private DateTime[] _annuallyBoldedDates;
        private DateTime[] _monthlyBoldedDates;

        CultureInfo _currentCulture;
        // ----- _calendar:
        // ----- System.Globalization.Calendar in use by this calendar
        //       this contains the names of the months and information about what
        //       is a leap year
        System.Globalization.Calendar _calendar;

        #endregion

		//------------------------------------------------------------------------------
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1OneMonthCalendar"/> class.
        /// </summary>
        public C1OneMonthCalendar()
        {
            // Selectable allows the control to take focus, and double buffering with all painting
            // in WM_PAINT limits flicker while 42 cells repaint.
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true); 
            InitializeComponent();

            // The bold font is built after InitializeComponent so it derives from the control's
            // final Font.
            _boldedFont = new Font(Font, FontStyle.Bold);
            // Layout is suspended while 1 title, 6 week labels and 42 day labels are added, then
            // resumed without forcing an immediate layout.
            SuspendLayout();
            m_lblMonth = new MonthYearLabel();
            // This passes the getter's value, which is the culture calendar while none has been
            // assigned.
            m_lblMonth.Calendar = Calendar;
            m_table.Controls.Add(m_lblMonth, 0, 0);
            // The title spans all nine columns, including the week-number and vertical-line
            // columns.
            m_table.SetColumnSpan(m_lblMonth, 9);
            m_table.Dock = DockStyle.Fill;
            m_table.AutoSize = true;
            m_lblMonth.Location = new Point(0, 2);
            // Rows 3 to 8 each get a WeekLabel in column 0 and seven DayLabels in columns 2 to 8;
            // column 1 stays for the vertical line. All cells start empty until a fill assigns
            // dates.
            for (int i = 3; i < 9; ++i)
            {
                WeekLabel lblWeek = new WeekLabel();
                // _titleFont is still null here, so week labels are constructed with no font
                // assigned.
                lblWeek.Font = _titleFont;
                m_table.Controls.Add(lblWeek, 0, i);
                for (int j = 2; j <= 8; ++j)
                {
                    DayLabel dl = new DayLabel();
                    // The handlers keep no per-cell state; each reads the date from the sender, so
                    // all 42 cells share them.
                    dl.MouseDown += new MouseEventHandler(dl_MouseDown);
                    dl.MouseClick += new MouseEventHandler(dl_MouseClick);
                    dl.MouseUp += new MouseEventHandler(dl_MouseUp);
                    m_table.Controls.Add(dl, j, i);
                }
            }
            ResumeLayout(false);
        }
        #endregion

        private void dl_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button previews a selection.
            if (e.Button != MouseButtons.Left) return;
            var dt = ((DayLabel)sender).DateTime;
            // Dates outside MinDate and MaxDate, or listed in DisabledDates, get no press
            // feedback.
            if (!IsEnabledDate(dt)) return;
            // Pressing a real, unselected date moves the highlight to the pressed cell without
            // changing SelectedDate; the click or mouse-up then commits or reverts it.
            if (dt != DateEditMonthCalendar.NoDate && dt != SelectedDate)
            {
                // The old selection's cell is found by weekday column and date, and null means it
                // is not currently shown.
                var label = _labelByDate(SelectedDate);
                if (label != null)
                {
                    // The area passed to Update follows where the date lies relative to Month.
                    // Leading and trailing areas are painted in TrailingForeColor, and Update
                    // ignores the selected flag for them.
                    if (ContainsDate(SelectedDate))
                        label.Update(this, SelectedDate, DateHitTestArea.CurrentDays, IsBoldedDate(SelectedDate), false);
                    else
                        if (SelectedDate < Month)
                            label.Update(this, SelectedDate, DateHitTestArea.LeadingDays, IsBoldedDate(SelectedDate), false);
                        else
                            label.Update(this, SelectedDate, DateHitTestArea.TrailingDays, IsBoldedDate(SelectedDate), false);
                }

                // The pressed cell gets the same area choice with selected set to true, so only an
                // in-month press shows the selection colors.
                if (ContainsDate(dt))
                    ((DayLabel)sender).Update(this, dt, DateHitTestArea.CurrentDays, IsBoldedDate(dt), true);
                else
                    if (dt < Month)
                        ((DayLabel)sender).Update(this, dt, DateHitTestArea.LeadingDays, IsBoldedDate(dt), true);
                    else
                        ((DayLabel)sender).Update(this, dt, DateHitTestArea.TrailingDays, IsBoldedDate(dt), true);
            }
        }

        private void dl_MouseClick(object sender, MouseEventArgs e)
        {
            // When the host is a DateEditMonthCalendar and CloseYearUpDown returns true, the click
            // is consumed and no date is selected.
            if (Parent is DateEditMonthCalendar && ((DateEditMonthCalendar)Parent).CloseYearUpDown())
            {
                        return;
                    }
            if (e.Button != MouseButtons.Left) return;
            var dt = ((DayLabel)sender).DateTime;
            if (!IsEnabledDate(dt)) return;
            // The SelectedDate setter repaints the cells and may move Month when a leading or
            // trailing date is clicked.
            if (dt != DateEditMonthCalendar.NoDate)
            SelectedDate = dt;
            // UserChange is raised for every enabled left click that reaches here, including one
            // on the date already selected.
            OnUserChange(new UserChangeEventArgs(UserChangeKind.DateClicked));
        }

        /// <summary>
        /// WinForms raises Click and MouseClick before MouseUp. After a completed click
        /// SelectedDate already equals the date, so the block below does nothing; it only undoes
        /// MouseDown's preview when no click happened.
        /// </summary>
        private void dl_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            var dt = ((DayLabel)sender).DateTime;
            if (!IsEnabledDate(dt)) return;
            if (dt != DateEditMonthCalendar.NoDate && dt != SelectedDate)
            {
                if (ContainsDate(dt))
                {
                    // Within the month, the area comes from comparing the month numbers of the
                    // date and _month, so a contained date is painted as CurrentDays.
                    DateHitTestArea day = (dt.Month == _month.Month ? DateHitTestArea.CurrentDays : (dt > _month ? DateHitTestArea.TrailingDays : DateHitTestArea.LeadingDays));
                    ((DayLabel)sender).Update(this, dt, day, IsBoldedDate(dt), false);
                }
                else
                    if (dt < Month)
                        ((DayLabel)sender).Update(this, dt, DateHitTestArea.LeadingDays, IsBoldedDate(dt), false);
                    else
                        ((DayLabel)sender).Update(this, dt, DateHitTestArea.TrailingDays, IsBoldedDate(dt), false);

                // The selected date's cell gets its highlight back, undoing MouseDown's preview.
                var label = _labelByDate(SelectedDate);
                if (label != null)
                {
                    if (ContainsDate(SelectedDate))
                        label.Update(this, SelectedDate, DateHitTestArea.CurrentDays, IsBoldedDate(SelectedDate), true);
                    else
                        if (SelectedDate < Month)
                            label.Update(this, SelectedDate, DateHitTestArea.LeadingDays, IsBoldedDate(SelectedDate), true);
                        else
                            label.Update(this, SelectedDate, DateHitTestArea.TrailingDays, IsBoldedDate(SelectedDate), true);
                }
            }
        }

		//------------------------------------------------------------------------------
        #region [Properties]
        #region [MonthLabel]
        internal MonthYearLabel MonthLabel
        {
            // Gives access to the title label, for example for its GetHitTest and YearRect.
            get { return m_lblMonth; }
        }
        #endregion
        #endregion
		//------------------------------------------------------------------------------
        #region [Events]

        /// <summary>
        /// Occurs when [user change].
        /// </summary>
        public event UserChangeEventHandler UserChange
        {
            add
            {
                Events.AddHandler(EVENT_UserChange, value); 
            }
            remove
            {
                Events.RemoveHandler(EVENT_UserChange, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:UserChange"/> event.
        /// </summary>
        /// <param name="e">The <see cref="C1.Win.GaldaZo.C1OneMonthCalendar.UserChangeEventArgs"/> instance containing the event data.</param>
        protected virtual void OnUserChange(UserChangeEventArgs e)
        {
            // The handler list returns the combined delegate stored under the key, or null when
            // nothing is attached; the null check skips raising in that case.
            UserChangeEventHandler handler = Events[EVENT_UserChange] as UserChangeEventHandler; 
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Occurs when [selected date changed].
        /// </summary>
		public event EventHandler SelectedDateChanged
		{
			add
			{
                Events.AddHandler(EVENT_SelectedDateChanged, value); 
			}
			remove
			{
                Events.RemoveHandler(EVENT_SelectedDateChanged, value);
			}
		}

        /// <summary>
        /// Raises the <see cref="E:SelectedDateChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected virtual void OnSelectedDateChanged(System.EventArgs e)
		{
			// Raised by the SelectedDate setter after the cells are repainted, or after the month
			// has moved.
			EventHandler handler = Events[EVENT_SelectedDateChanged] as EventHandler; 
			if (handler != null) handler(this, e);
		}

        /// <summary>
        /// Occurs when [month changed].
        /// </summary>
		public event EventHandler MonthChanged
		{
			add
			{
                Events.AddHandler(EVENT_MonthChanged, value); 
			}
			remove
			{
                Events.RemoveHandler(EVENT_MonthChanged, value);
			}
		}

        /// <summary>
        /// Raises the <see cref="E:MonthChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected virtual void OnMonthChanged(System.EventArgs e)
		{
			// Raised by the Month setter after _refresh, so handlers see the new cells and
			// visible-day range.
			EventHandler handler = Events[EVENT_MonthChanged] as EventHandler; 
			if (handler != null) handler(this, e);
		}
        #endregion
		//------------------------------------------------------------------------------
        #region [Methods - Public]

        /// <summary>
        /// Days the of week to abs index.
        /// </summary>
        /// <param name="dayOfWeek">The day of week.</param>
        /// <returns></returns>
        private static int DayOfWeekToAbsIndex(DayOfWeek dayOfWeek)
        {
            // Sunday maps to 0 through Saturday to 6. A value outside the enum gives -1, which
            // would make DayOfWeekIndex produce a column outside 0 to 6.
            switch (dayOfWeek)
            {
                case DayOfWeek.Sunday:
                    return 0;
                case DayOfWeek.Monday:
                    return 1;
                case DayOfWeek.Tuesday:
                    return 2;
                case DayOfWeek.Wednesday:
                    return 3;
                case DayOfWeek.Thursday:
                    return 4;
                case DayOfWeek.Friday:
                    return 5;
                case DayOfWeek.Saturday:
                    return 6;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Dates the to day of week.
        /// </summary>
        /// <param name="day">The day.</param>
        /// <returns></returns>
        private static DayOfWeek DayToDayOfWeek(Day day)
        {
            // Day.Default, and any unknown value, resolves to the current culture's first day of
            // the week at the moment of the call.
            switch (day)
            {
                case Day.Sunday:
                    return DayOfWeek.Sunday;
                case Day.Monday:
                    return DayOfWeek.Monday;
                case Day.Tuesday:
                    return DayOfWeek.Tuesday;
                case Day.Wednesday:
                    return DayOfWeek.Wednesday;
                case Day.Thursday:
                    return DayOfWeek.Thursday;
                case Day.Friday:
                    return DayOfWeek.Friday;
                case Day.Saturday:
                    return DayOfWeek.Saturday;
                case Day.Default:
                default:
                    return CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            }
        }

        /// <summary>
        /// Days the of week to day.
        /// </summary>
        /// <param name="dayOfWeek">The day of week.</param>
        /// <returns></returns>
        private static Day DayOfWeekToDay(DayOfWeek dayOfWeek)
        {
            // _firstDayOfWeek always holds a concrete day, so after Default is set the
            // FirstDayOfWeek getter reports the culture's resolved day, not Default.
            switch (dayOfWeek)
            {
                case DayOfWeek.Sunday:
                    return Day.Sunday;
                case DayOfWeek.Monday:
                    return Day.Monday;
                case DayOfWeek.Tuesday:
                    return Day.Tuesday;
                case DayOfWeek.Wednesday:
                    return Day.Wednesday;
                case DayOfWeek.Thursday:
                    return Day.Thursday;
                case DayOfWeek.Friday:
                    return Day.Friday;
                case DayOfWeek.Saturday:
                    return Day.Saturday;
                default:
                    return Day.Default;
            }
        }

        /// <summary>
        /// Gets the week of year.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <param name="calendarWeekRule">The calendar week rule.</param>
        /// <param name="firstDayOfWeek">The first day of week.</param>
        /// <returns></returns>
        internal static int GetWeekOfYear(DateTime date, CalendarWeekRule calendarWeekRule, Day firstDayOfWeek)
        {
            // The week number is taken from the current culture's calendar, whatever the Calendar
            // property is set to.
            return CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(date, calendarWeekRule, DayToDayOfWeek(firstDayOfWeek));
        }

        /// <summary>
        /// Days the of week index.
        /// </summary>
        /// <param name="dayOfWeek">The day of week.</param>
        /// <returns></returns>
        private int DayOfWeekIndex(DayOfWeek dayOfWeek)
        {
            // Gives the zero-based column of a weekday relative to _firstDayOfWeek. With a Monday
            // first day, Wednesday gives 3 - 1 = 2, and Sunday gives 7 + 0 - 1 = 6, the last
            // column.
            int firstDayOfWeekIndex = DayOfWeekToAbsIndex(_firstDayOfWeek);
            int dayOfWeekIndex = DayOfWeekToAbsIndex(dayOfWeek);
            if (dayOfWeekIndex >= firstDayOfWeekIndex)
                return dayOfWeekIndex - firstDayOfWeekIndex;
            return 7 + dayOfWeekIndex - firstDayOfWeekIndex;
        }

        /// <summary>
        /// Sets the day names.
        /// </summary>
        private void _setDayNames()
        {
            // Walks seven consecutive days starting today and stores each name at its column
            // index, so the order follows _firstDayOfWeek whichever weekday today is.
            SuspendLayout();
            m_table.SuspendLayout();
            string[] names = new string[7];
            DateTime dt = DateTime.Today;
            int i = 0;
            while (i < 7)
            {
                int index = DayOfWeekIndex(dt.DayOfWeek);
                // The shortest name is tried first; if it is shorter than _dayNameLength the full
                // name is used, then the result is cut to _dayNameLength. With length 3 and en-US
                // names, Mo is too short, Monday is taken, and Mon is shown.
                names[index] = CurrentCulture.DateTimeFormat.GetShortestDayName(dt.DayOfWeek);
                if (names[index].Length < _dayNameLength)
                    names[index] = CurrentCulture.DateTimeFormat.GetDayName(dt.DayOfWeek);
                if (names[index].Length > _dayNameLength)
                    names[index] = names[index].Substring(0, _dayNameLength);
                i++;
                dt = dt.AddDays(1);
            }

            // m_lblDay1 to m_lblDay7 sit in columns 2 to 8, so names[0] belongs to the first day
            // of the week.
            m_lblDay1.Text = names[0];
            m_lblDay1.ForeColor = DayNamesColor;
            m_lblDay1.Font = DayNamesFont;
            m_lblDay2.Text = names[1];
            m_lblDay2.ForeColor = DayNamesColor;
            m_lblDay2.Font = DayNamesFont;
            m_lblDay3.Text = names[2];
            m_lblDay3.ForeColor = DayNamesColor;
            m_lblDay3.Font = DayNamesFont;
            m_lblDay4.Text = names[3];
            m_lblDay4.ForeColor = DayNamesColor;
            m_lblDay4.Font = DayNamesFont;
            m_lblDay5.Text = names[4];
            m_lblDay5.ForeColor = DayNamesColor;
            m_lblDay5.Font = DayNamesFont;
            m_lblDay6.Text = names[5];
            m_lblDay6.ForeColor = DayNamesColor;
            m_lblDay6.Font = DayNamesFont;
            m_lblDay7.Text = names[6];
            m_lblDay7.ForeColor = DayNamesColor;
            m_lblDay7.Font = DayNamesFont;
            m_table.ResumeLayout(true);
            ResumeLayout(true);
        }

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        private void _refresh()
        {
            SuspendLayout();
            m_table.SuspendLayout();

            // 1 to 999 is a fixed pixel height. Any value of 1000 or more with a TitleFont gives
            // 2.5 times the font height; a 16-pixel font gives 40. Zero, negatives, or 1000 and up
            // without a TitleFont let the row size itself.
            if (TitleHeight > 0 && TitleHeight < 1000)
            {
                m_table.RowStyles[0].SizeType = SizeType.Absolute;
                m_table.RowStyles[0].Height = TitleHeight;
            }
            else if (TitleHeight >= 1000 && TitleFont != null)
            {
                m_table.RowStyles[0].SizeType = SizeType.Absolute;
                m_table.RowStyles[0].Height = (int)(TitleFont.Height * 2.5);
            }
            else
            {
                m_table.RowStyles[0].SizeType = SizeType.AutoSize;
            }

            // Setting Date formats the title at once, so CurrentCulture and TitleFormat are copied
            // before it.
            m_lblMonth.BackColor = TitleBackColor;
            m_lblMonth.ForeColor = TitleForeColor;
            m_lblMonth.CurrentCulture = CurrentCulture;
            m_lblMonth.TitleFormat = TitleFormat;
            // Date reformats on every assignment, so the title is rebuilt here even when _month
            // did not change.
            m_lblMonth.Date = _month;
            // Day names are rebuilt on each refresh, so DayNamesColor, DayNamesFont and
            // FirstDayOfWeek changes reach the headers.
            _setDayNames();
            // The first of the month in Calendar; _firstVisibleDay is set here and moved earlier
            // by _fillLeadingDays when leading days are shown.
            DateTime dayLabelDate = DateTimeCultureHelper.GetFirstDayOfMonth(_month, Calendar);
            _firstVisibleDay = dayLabelDate;
            int rowend = c_dayStartRow;
            // The walk stops at the calendar's last supported date, where adding a day would fail.
            var maxDate = Calendar.MaxSupportedDateTime.Date;
            do
            {
                int num = DayOfWeekIndex(dayLabelDate.DayOfWeek);
                // When leading days are shown and day 1 falls in the first column, day 1 moves
                // down a row so row 3 shows the previous month's last week in full.
                if (_showLeadingDays && DateTimeCultureHelper.GetDay(dayLabelDate, Calendar) == 1 && num == 0) rowend++;
                ((DayLabel)m_table.GetControlFromPosition(num + 2, rowend)).Update(this, dayLabelDate, DateHitTestArea.CurrentDays, IsBoldedDate(dayLabelDate), dayLabelDate == _selectedDate, IsEnabledDate(dayLabelDate));
                _lastVisibleDay = dayLabelDate;
                if (dayLabelDate == maxDate) break;
                dayLabelDate = dayLabelDate.AddDays(1);
                // A new row begins each time the next day is the first day of the week.
                if (dayLabelDate.DayOfWeek == _firstDayOfWeek) rowend++;
            } while (DateTimeCultureHelper.GetMonth(dayLabelDate, Calendar) == DateTimeCultureHelper.GetMonth(_month, Calendar));

            // Leading days work back from the first of the month, trailing days fill from rowend
            // to row 8, and week numbers cover rows up to rowend.
            _fillLeadingDays();
            _fillTrailingDays(rowend);
            _fillWeekNum(rowend);
            // The vertical line goes back to 1 by 23 before layout resumes; docking then stretches
            // it over its six rows.
            m_lblVertLine.Size = new Size(1, 23);
            m_table.ResumeLayout(true);
            ResumeLayout(true);
        }

        /// <summary>
        /// Fills the week num.
        /// </summary>
        /// <param name="rowend">The rowend.</param>
        private void _fillWeekNum(int rowend) 
        {
            // The count starts from column 8 of row 3, the last day of the first displayed week;
            // this cell always holds a date once the month and leading days are filled.
            var wild = GetWeekOfYear(((DayLabel)m_table.GetControlFromPosition(8, c_dayStartRow)).DateTime, CalendarWeekRule, FirstDayOfWeek);
            // A first week numbered 52 or higher means the next row starts week 1. In a January
            // view, for example, rows read 53, 1, 2, and so on; after that the rows count up by
            // one.
            bool change = wild >= 52;
            for (int row = c_dayStartRow; row <= rowend; ++row)
            {
                var lbl = (WeekLabel)m_table.GetControlFromPosition(0, row);
                // With week numbers hidden each label gets 0, which blanks it but keeps the rows
                // in place.
                if (_showWeekNumbers)
                    lbl.Update(this, wild);
                else
                    lbl.Update(this, 0);
                if (change)
                {
                    wild = 1;
                    change = false;
                }
                else
                    wild++;
                }
            // Rows below rowend, which hold only trailing days or nothing, get blank week labels.
            for (int row = rowend + 1; row < 9; row++)
                ((WeekLabel)m_table.GetControlFromPosition(0, row)).Update(this, 0);
            }

        /// <summary>
        /// Fills the leading days.
        /// </summary>
        private void _fillLeadingDays()
        {
            // Nothing is filled before a month has been set.
            if (_month == DateEditMonthCalendar.NoDate) return;
            try
            {
                DateTime dt = DateTimeCultureHelper.GetFirstDayOfMonth(_month, Calendar);
                // The walk starts on the day before the first of the month and steps backward
                // through row 3.
                dt = DateTimeCultureHelper.AddDays(dt, -1, Calendar);
                // This is the column of the day before the month starts. With a Sunday first day
                // and a month starting Wednesday, Tuesday is column 4, so cells 4, 3 and 2 receive
                // Tuesday, Monday and Sunday.
                int day = DayOfWeekIndex(dt.DayOfWeek) + 2;
                // day is 8 only when the month starts in the first column. With leading days
                // hidden, day 1 then already sits in row 3 and no cell needs touching.
                if (day < 8 || _showLeadingDays)
                {
                    for (int i = day; i >= 2; i--)
                    {
                        ((DayLabel)m_table.GetControlFromPosition(i, c_dayStartRow)).Update(this, _showLeadingDays ? dt : DateEditMonthCalendar.NoDate, DateHitTestArea.LeadingDays, IsBoldedDate(dt), false);
                        if (_showLeadingDays)
                        {
                            // Ends at the date in column 2, the earliest visible day.
                            _firstVisibleDay = dt;
                        }
                        // Stepping back in Calendar throws at its earliest supported date, which
                        // lands in the catch below.
                        dt = DateTimeCultureHelper.AddDays(dt, -1, Calendar);
                    }
                }
            }
            catch
            {
                // In the calendar's first month the previous days do not exist, so the cells
                // before its first date are cleared. If that date is a Monday with a Sunday first
                // day, firstIdx is 2 and only column 2 is emptied.
                DateTime mindt = Calendar.MinSupportedDateTime.Date;
                int firstIdx = DayOfWeekIndex(mindt.DayOfWeek == DayOfWeek.Sunday ? DayOfWeek.Saturday : mindt.DayOfWeek - 1) + 2;
                for (int i = 2; i <= firstIdx; i++)
                {
                    ((DayLabel)m_table.GetControlFromPosition(i, c_dayStartRow)).Update(this, DateEditMonthCalendar.NoDate, DateHitTestArea.LeadingDays, false, false);
                }
            }
            }

        /// <summary>
        /// Fills the trailing days.
        /// </summary>
        /// <param name="row">The row.</param>
        private void _fillTrailingDays(int row)
        {
            // Trailing days start in the column after the month's last day, on the row passed in.
            DateTime dt = DateTimeCultureHelper.GetFirstDayOfMonth(_month, Calendar);
            var maxdt = Calendar.MaxSupportedDateTime.Date;
            // In the calendar's last supported month there is no next month, so the cells after
            // the last date are emptied and marked disabled.
            if (dt.Year == maxdt.Year && dt.Month == maxdt.Month)
            {
                // Starts from the weekday after the last supported date, wrapping from Saturday to
                // Sunday.
                DayOfWeek day = maxdt.DayOfWeek == DayOfWeek.Saturday ? DayOfWeek.Sunday : maxdt.DayOfWeek + 1;
                while (row < c_dayEndRow)
                {
                    for (int i = DayOfWeekIndex(day) + 2; i < 9; i++)
                    {
                        ((DayLabel)m_table.GetControlFromPosition(i, row)).Update(this, DateEditMonthCalendar.NoDate, DateHitTestArea.TrailingDays, false, false, false);
                        // The row advances when the weekday reaches the first day of the week;
                        // that happens after column 8, so the next pass starts again at column 2.
                        day = day == DayOfWeek.Saturday ? DayOfWeek.Sunday : day + 1;
                        if (day == _firstDayOfWeek)
                            row++;
                    }
                }
                return;
            }
            // From here every remaining cell through row 8 gets consecutive next-month dates, or
            // NoDate when trailing days are hidden.
            dt = DateTimeCultureHelper.AddMonths(dt, 1, Calendar);
            while (row < c_dayEndRow)
            {
                for (int i = DayOfWeekIndex(dt.DayOfWeek) + 2; i < 9; i++)
                {
                    ((DayLabel)m_table.GetControlFromPosition(i, row)).Update(this, _showTrailingDays ? dt : DateEditMonthCalendar.NoDate, DateHitTestArea.TrailingDays, IsBoldedDate(dt), false);
                    if (_showTrailingDays)
                    {
                        // When trailing days are hidden, _lastVisibleDay keeps the value set
                        // before this call.
                        _lastVisibleDay = dt;
                    }
                    dt = DateTimeCultureHelper.AddDays(dt, 1, Calendar);
                    // The row advances when the week wraps; the while loop stops once row 9 is
                    // reached.
                    if (dt.DayOfWeek == _firstDayOfWeek) row++;
                }
            }
        }
        #endregion
		//------------------------------------------------------------------------------
        #region [Methods - Private]
		/// <summary>
        /// Labels the by date.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns></returns>
        private DayLabel _labelByDate(DateTime date)
        {
            // An unselected date has no cell.
            if (date == DateEditMonthCalendar.NoDate) return null;
            // Only the date's weekday column is searched, across all six rows. Comparing Day,
            // Month and Year ignores the time of day; null is returned when the date is not shown.
            int ci = DayOfWeekIndex(date.DayOfWeek) + 2;
            for (int ri = c_dayStartRow; ri < c_dayEndRow; ri++)
            {
                DayLabel dl = m_table.GetControlFromPosition(ci, ri) as DayLabel; 
                if (dl != null)
                {
                    if (dl.DateTime.Day == date.Day)
                        if (dl.DateTime.Month == date.Month)
                            if (dl.DateTime.Year == date.Year)
                                return dl;
                }
            }
            return null;
        }
        #endregion
		//------------------------------------------------------------------------------
        #region [Properties - Public]

        /// <summary>
        /// Gets or sets the today date.
        /// </summary>
        /// <value>The today date.</value>
        /// <remarks>By default, this value is the current <see cref="DateTime.Today"/> value on the system.</remarks>
        public DateTime TodayDate
        {
            get
            {
                // NoDate tracks the system date; assigning NoDate to the setter returns to that.
                return _todayDate == DateEditMonthCalendar.NoDate ? DateTime.Today : _todayDate;
            }
            set
            {
                if (_todayDate != value)
                {
                    _todayDate = value;
                    // The whole grid is refilled so the today border and isToday checks use the
                    // new date.
                    _refresh();
                }
            }
        }

        /// <summary>
        /// Gets or sets the month.
        /// </summary>
        /// <value>The month.</value>
        /// <remarks>If <see cref="Month"/> is set to a different value, the <see cref="SelectedDate"/> will be set to <see cref="DateEditMonthCalendar.NoDate"/>  unless the selected date is contained within the <see cref="Month"/>.</remarks>
        public DateTime Month
        {
            get
            {
                return _month;
            }
            set
            {
                // Any date inside a month selects it; the fills always start from its first day in
                // Calendar.
                if (value != _month)
                {
                    _month = value;
                    // The check uses the new month. Clearing the selection first means
                    // SelectedDateChanged is raised before MonthChanged.
                    if (!ContainsDate(_selectedDate))
                        SelectedDate = DateEditMonthCalendar.NoDate;
                    _refresh();
                    OnMonthChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected date.
        /// </summary>
        /// <value>The selected date.</value>
        /// <remarks>If the selected date lies outside the <see cref="Month"/>, the <see cref="Month"/> will be updated to contain the selected date.</remarks>
        public DateTime SelectedDate
        {
            get
            {
                return _selectedDate;
            }
            set
            {
                if (_selectedDate != value)
                {
                    // The old cell is looked up before _selectedDate changes, since _labelByDate
                    // searches by date.
                    DayLabel oldLabel = _labelByDate(_selectedDate);
                    _selectedDate = value;
                    // A date in the shown month, or a cleared selection, only needs two cells
                    // repainted: the old one unselected and the new one selected.
                    if (ContainsDate(_selectedDate) || _selectedDate == DateEditMonthCalendar.NoDate)
                    {
                        if (oldLabel != null)
                            oldLabel.Update(this, oldLabel.DateTime, DateHitTestArea.CurrentDays, IsBoldedDate(oldLabel.DateTime), false, IsEnabledDate(oldLabel.DateTime));
                        oldLabel = _labelByDate(_selectedDate);
                        if (oldLabel != null)
                            oldLabel.Update(this, oldLabel.DateTime, DateHitTestArea.CurrentDays, IsBoldedDate(oldLabel.DateTime), true, IsEnabledDate(oldLabel.DateTime));
                    }
                    else
                        Month = _selectedDate;
                    OnSelectedDateChanged(EventArgs.Empty);
                }
            }
        }

		/// <summary>
		/// Determines whether or not the leading days (trailing days 
		/// occuring before the first day of the month for the current
		/// first day of the week configuration) should be visible.
		/// </summary>
        /// <value><c>true</c> if [show leading days]; otherwise, <c>false</c>.</value>
        [DefaultValue(true)]
        public bool ShowLeadingDays
        {
            get
            {
                return _showLeadingDays;
            }
            set
            {
                if (_showLeadingDays != value)
                {
                    _showLeadingDays = value;
                    // Leading days also change where day 1 sits, so the whole grid is rebuilt.
                    _refresh();
                }
            }
        }

        /// <summary>
        /// Determines whether or not the trailing days (trailing days occur
        /// following the last day of the month) should be visible.
        /// </summary>
        /// <value><c>true</c> if [show trailing days]; otherwise, <c>false</c>.</value>
        [DefaultValue(true)]
        public bool ShowTrailingDays
        {
            get
            {
                return _showTrailingDays;
            }
            set
            {
                if (_showTrailingDays != value)
                {
                    _showTrailingDays = value;
                    // Recomputes the row after the month's last day the same way _refresh does,
                    // without repainting current-month cells.
                    var dt = DateTimeCultureHelper.GetFirstDayOfMonth(_month, Calendar);
                    int rowend = c_dayStartRow;
                    do
                    {
                        int num = DayOfWeekIndex(dt.DayOfWeek);
                        if (_showLeadingDays && dt.Day == 1 && num == 0) rowend++;
                        dt = DateTimeCultureHelper.AddDays(dt, 1, Calendar);
                        if (dt.DayOfWeek == _firstDayOfWeek) rowend++;
                    } while (DateTimeCultureHelper.GetMonth(dt, Calendar) == DateTimeCultureHelper.GetMonth(_month, Calendar));
                    SuspendLayout();
                    m_table.SuspendLayout();
                    // Only trailing cells are refilled; week labels and current-month cells keep
                    // their state.
                    _fillTrailingDays(rowend);
                    m_table.ResumeLayout(true);
                    ResumeLayout(true);
                }
            }
        }

        /// <summary>
        /// Contains the <see cref="System.Globalization.Calendar" /> that is to be used
        /// for these date calculations.
        /// </summary>
        /// <value>The calendar.</value>
        /// <remarks>Changing the calendar will change all date calculations to be
        /// based on the new calendar.</remarks>
        public System.Globalization.Calendar Calendar
        {
            get
            {
                return _calendar == null ? CultureInfo.CurrentCulture.Calendar : _calendar;
            }
            set
            {
                // Assigning the calendar does not refresh; the new calendar shows after the next
                // _refresh.
                _calendar = value;
                OnCalendarChanged();
            }
        }

        /// <summary>
        /// Handles the <see cref="E:CalendarChanged"/> event.
        /// </summary>
        private void OnCalendarChanged()
        {
            // A month before the calendar's first supported date is moved to one month after it.
            // The field is written directly, so no MonthChanged is raised and nothing is redrawn
            // here.
            if (this.Calendar.MinSupportedDateTime > _month)
            {
                _month = this.Calendar.MinSupportedDateTime.AddMonths(1);
            }
            if (m_lblMonth != null)
            {
                // The raw field, possibly null, is passed so the title label falls back to the
                // culture calendar on its own.
                m_lblMonth.Calendar = _calendar;
            }

        }

        /// <summary>
        /// Gets or sets the current culture.
        /// </summary>
        /// <value>The current culture.</value>
        public CultureInfo CurrentCulture
        {
            get
            {
                return _currentCulture == null ? CultureInfo.CurrentCulture : _currentCulture;
            }
            set
            {
                // No refresh; the title and day names pick the culture up at the next _refresh.
                _currentCulture = value;
            }
        }

        /// <summary>
        /// Determines which <see cref="CalendarWeekRule" /> is 
        /// used to determine the week with week numbers are
        /// calculated.
        /// </summary>
        /// <value>The calendar week rule.</value>        
        [DefaultValue(System.Globalization.CalendarWeekRule.FirstDay)]
        public System.Globalization.CalendarWeekRule CalendarWeekRule
        {
            get { return _calendarWeekRule; }
            set
            {
                // The grid is refreshed on every assignment, even with an equal value.
                _calendarWeekRule = value;
                _refresh();
            }
        }

        /// <summary>
        /// Determines whether the week numbers should appear on
        /// the left side of the calendar.
        /// </summary>
        /// <value><c>true</c> if [show week numbers]; otherwise, <c>false</c>.</value>
        [DefaultValue(false)]
        public bool ShowWeekNumbers
        {
            get { return _showWeekNumbers; }
            set
            {
                // When on, the vertical line takes the separator's color; when off, it takes
                // BackColor so it blends in.
                _showWeekNumbers = value;
                if (value)
                    m_lblVertLine.BackColor = m_lblLine.BackColor;
                else
                    m_lblVertLine.BackColor = BackColor;
                _refresh();
            }
        }
        /// <summary>
        /// Determines the <see cref="Color"/> value of the <see cref="SelectedDate"/> foreground in the calendar.
        /// </summary>
        /// <value>The selection fore color.</value>
        [RefreshProperties(RefreshProperties.Repaint)]
        public Color SelectionForeColor
        {
            get
            {
                return _selectionForeColor;
            }
            set
            {
                if (_selectionForeColor != value)
                {
                    _selectionForeColor = value;
                    // Only the selected cell is repainted, as a current-month day with the
                    // selection colors.
                    var label = _labelByDate(_selectedDate);
                    if (label != null) label.Update(this, _selectedDate, DateHitTestArea.CurrentDays, IsBoldedDate(_selectedDate), true);
                }
            }
        }

        /// <summary>
        /// Determines the <see cref="Color"/> value of the <see cref="SelectedDate"/> background in the calendar.
        /// </summary>
        /// <value>The color of the selection background.</value>
        [RefreshProperties(RefreshProperties.Repaint)]
        public Color SelectionBackColor
        {
            get
            {
                return _selectionBackColor;
            }
            set
            {
                if (_selectionBackColor != value)
                {
                    _selectionBackColor = value;
                    var label = _labelByDate(_selectedDate);
                    if (label != null) label.Update(this, _selectedDate, DateHitTestArea.CurrentDays, IsBoldedDate(_selectedDate), true);
                }
            }
        }

        /// <summary>
        /// Determines the <see cref="Color"/> value of the month and year text in the <see cref="Control"/>.
        /// </summary>
        /// <value>The color of the title fore.</value>
        [RefreshProperties(RefreshProperties.Repaint)]
        public Color TitleForeColor
        {
            get
            {
                return _titleForeColor;
            }
            set
            {
                if (_titleForeColor != value)
                {
                    _titleForeColor = value;
                    // Both title colors are copied to the title label during _refresh.
                    _refresh();
                }
            }
        }

        /// <summary>
        /// Determines the <see cref="Color"/> value of the month and year text background in the <see cref="Control"/>.
        /// </summary>
        /// <value>The color of the title back.</value>
        [RefreshProperties(RefreshProperties.Repaint)]
        public Color TitleBackColor
        {
            get
            {
                return _titleBackColor;
            }
            set
            {
                if (_titleBackColor != value)
                {
                    _titleBackColor = value;
                    _refresh();
                }
            }
        }

        /// <summary>
        /// Determines the <see cref="Color"/> value of line on the third row of the <see cref="Control"/>.
        /// </summary>
        /// <value>The color of the line.</value>
        [RefreshProperties(RefreshProperties.Repaint)]
        public Color LineColor
        {
            get
            {
                // The color lives on m_lblLine. m_table_CellPaint fills the separator row from it,
                // and the vertical line follows it while week numbers are shown.
                return m_lblLine.BackColor;
            }
            set
            {
                if (m_lblLine.BackColor != value)
                {
                    m_lblLine.BackColor = value;
                    if (_showWeekNumbers)
                        m_lblVertLine.BackColor = m_lblLine.BackColor;
                    else
                        m_lblVertLine.BackColor = BackColor;
                }
            }
        }

        /// <summary>
        /// Determines the <see cref="Color"/> value of the border around <see cref="TodayDate"/> on the calendar.
        /// </summary>
        /// <value>The color of the today border.</value>
        public Color TodayBorderColor
        {
            get
            {
                return _todayBorderColor;
            }
            set
            {
                if (_todayBorderColor != value)
                {
                    _todayBorderColor = value;
                    // Only today's cell is invalidated; OnPaint reads the new color from the
                    // owner.
                    DayLabel todayLabel = _labelByDate(TodayDate);
                    if (todayLabel != null) todayLabel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Determines the <see cref="Color"/> value for the foreground of trailing days.
        /// </summary>
        /// <value>The color of the trailing fore.</value>
        public Color TrailingForeColor
        {
            get
            {
                return _trailingForeColor;
            }
            set
            {
                if (_trailingForeColor != value)
                {
                    _trailingForeColor = value;
                    // Every cell is refilled, because Update applies this color to leading,
                    // trailing and disabled days.
                    _refresh();
                }
            }
        }

        /// <summary>
        /// Determines the <see cref="Color"/> in which the short names of the days of the week are displayed.
        /// </summary>
        /// <value>The color of the day names.</value>
        public Color DayNamesColor
        {
            get
            {
                return _dayNamesColor;
            }
            set
            {
                if (_dayNamesColor != value)
                {
                    _dayNamesColor = value;
                    // The refresh recolors the day headers in _setDayNames and the week labels in
                    // _fillWeekNum.
                    _refresh();
                }
            }
        }

        /// <summary>
        /// The first day of the week as a <see cref="Day"/> value.
        /// </summary>
        /// <value>The first day of week.</value>
        [DefaultValue(Day.Default)]
        public Day FirstDayOfWeek
        {
            get
            { return DayOfWeekToDay(_firstDayOfWeek); }
            set
            {
                if (FirstDayOfWeek != value)
                {
                    // Default is resolved to the culture's first day here, and the whole grid is
                    // relaid.
                    _firstDayOfWeek = DayToDayOfWeek(value);
                    _refresh();
                }
            }
        }

        /// <summary>
        /// Determines how the month and year title is displayed.
        /// </summary>
        /// <value>The title format.</value>
        [DefaultValue("")]
        public String TitleFormat
        {
            get
            {
                return _titleFormat;
            }
            set
            {
                if (_titleFormat != value)
                {
                    _titleFormat = value;
                    _refresh();
                }
            }
        }

        /// <summary>
        /// The <see cref="Font"/> used to display the calendar title.
        /// </summary>
        /// <value>The titlefont.</value>
        [DefaultValue(null)]
        public Font TitleFont
        {
            get
            {
                return _titleFont;
            }
            set
            {
                if (_titleFont != value)
                {
                    _titleFont = value;
                    // Only the title label takes the font. Week labels keep what the constructor
                    // gave them, and a height of 1000 or more changes only at the next _refresh.
                    m_lblMonth.Font = _titleFont;
                }
            }
        }

        /// <summary>
        /// The <see cref="Font"/> used to display the day names (S, M, T, W, T, F, S).
        /// </summary>
        /// <value>The font of day names.</value>
        [DefaultValue(null)]
        public Font DayNamesFont
        {
            get
            {
                return _dayNamesFont;
            }
            set
            {
                if (_dayNamesFont != value)
                {
                    _dayNamesFont = value;
                    // The refresh reapplies the font to all seven day-name labels.
                    _refresh();
                }
            }
        }

        /// <summary>
        /// Determines the number of characters to display within the day names.
        /// </summary>
        /// <value>The length of the day name.</value>
        [DefaultValue(1)]
        public int DayNameLength
        {
            get
            {
                return _dayNameLength;
            }
            set
            {
                if (_dayNameLength != value)
                {
                    _dayNameLength = value;
                    // Only the day names are rebuilt; the grid stays as it is.
                    _setDayNames();
                }
            }
        }

        /// <summary>
        /// Determines the height of the calendar title.
        /// </summary>
        /// <value>The height of the title.</value>
        ///<remarks>If <see cref="TitleHeight"/> is 0, the height of the control
        /// will be determined based on the height of <see cref="TitleFont"/> or 
        /// the <see cref="C1OneMonthCalendar"/> if <see cref="TitleFont"/> is <c>null</c>.
        /// <br/>If <see cref="TitleHeight"/> is greater than or equal to 1000, the value of
        /// <see cref="TitleHeight"/> - 1000 will determine the ratio of the size of 
        /// the calendar title to the font height.
        /// <br/>If <see cref="TitleHeight"/> is greater than 0, the calendar title
        /// will be this size.</remarks>
        [DefaultValue(0)]
        public int TitleHeight
        {
            get
            {
                return _titleHeight;
            }
            set
            {
                if (_titleHeight != value)
                {
                    _titleHeight = value;
                    // The refresh resizes row 0 by the rules in _refresh.
                    _refresh();
                }
            }
        }

        /// <summary>
        /// Gets or sets the bolded font to use for a date on the calendar to emphasize an event or important work on that day.
        /// </summary>
        /// <value>The bolded font.</value>
        /// <remarks>If the <see cref="BoldedFont"/> is defined, any custom font for the control is assumed to be bold.</remarks>
        public Font BoldedFont
        {
            get
            {
                return _boldedFont;
            }
            set
            {
                if (_boldedFont != value)
                {
                    _boldedFont = value;
                    _refresh();
                }
            }
        }

        /// <summary>
        /// Determines the dates to be emphasize on the calendar by displaying them in bold.
        /// </summary>
        /// <value>The bolded dates.</value>
        /// <remarks>
        /// <para>The dates defined within the <see cref="BoldedDates"/> 
        ///     member, <see cref="MonthlyBoldedDates"/> member and 
        ///     the <see cref="AnnuallyBoldedDates"/> member constitute the 
        ///     full set of dates in bold.</para>       
        /// <para>Note : dates that are included in 
        ///     the disabled dates will not be highlighted even if specified 
        ///     on bolded dates.</para> 
        /// </remarks>
        [DefaultValue(null)]
        public DateTime[] BoldedDates
        {
            get
            {
                return _boldedDates;
            }
            set
            {
                // Arrays are compared by reference, so editing the same array in place does not
                // refresh; a new array must be assigned.
                if (_boldedDates != value)
                {
                    _boldedDates = value;
                    _refresh();
                }
            }
        }

        /// <summary>
        /// Determines the maximum selectable date on the <see cref="C1OneMonthCalendar"/>.
        /// </summary>
        /// <value>The max date.</value>
        public DateTime MaxDate
        {
            get
            {
                return _maxDate;
            }
            set
            {
                if (_maxDate != value)
                {
                    // MaxDate and MinDate are compared with the full DateTime, time included, in
                    // IsEnabledDate; the refresh recolors the days they exclude.
                    _maxDate = value;
                    _refresh();
                }
            }
        }

        /// <summary>
        /// Determines the minimum selectable date on the <see cref="C1OneMonthCalendar"/>.
        /// </summary>
        /// <value>The min date.</value>
        public DateTime MinDate
        {
            get
            {
                return _minDate;
            }
            set
            {
                if (_minDate != value)
                {
                    _minDate = value;
                    _refresh();
                }
            }
        }

        /// <summary>
        /// Determines the disabled dates that cannot be selected on the <see cref="C1OneMonthCalendar"/>.
        /// </summary>
        /// <value>The disabled dates.</value>
        [DefaultValue(null)]
        public DateTime[] DisabledDates
        {
            get
            {
                return _disabledDates;
            }
            set
            {
                if (_disabledDates != value)
                {
                    // Compared by reference, like BoldedDates; the refresh repaints matching days
                    // as disabled.
                    _disabledDates = value;
                    _refresh();
                }
            }
        }

        /// <summary>
        /// Determines the dates on the <see cref="C1OneMonthCalendar"/> that 
        /// are emphasized by being displayed in bold yearly.
        /// </summary>
        /// <value>The annually bolded dates.</value>
        [DefaultValue(null)]
        public DateTime[] AnnuallyBoldedDates
        {
            get
            {
                return _annuallyBoldedDates;
            }
            set
            {
                if (_annuallyBoldedDates != value)
                {
                    _annuallyBoldedDates = value;
                    _refresh();
                }
            }
        }

        /// <summary>
        /// Determines the dates on the <see cref="C1OneMonthCalendar"/> that 
        /// are emphasized by being displayed in bold monthly.
        /// </summary>
        /// <value>The bolded dates.</value>
        [DefaultValue(null)]
        public DateTime[] MonthlyBoldedDates
        {
            get
            {
                return _monthlyBoldedDates;
            }
            set
            {
                if (_monthlyBoldedDates != value)
                {
                    _monthlyBoldedDates = value;
                    _refresh();
                }
            }
        }

        /// <summary>
        /// Determines whether the <see cref="TodayDate"/> is surrounded by a circle.
        /// </summary>
        /// <value><c>true</c> if [show today circle]; otherwise, <c>false</c>.</value>
        [DefaultValue(true)]
        public bool ShowTodayCircle
        {
            get
            {
                return _showTodayCircle;
            }
            set
            {
                if (_showTodayCircle != value)
                {
                    _showTodayCircle = value;
                    // The refresh repaints the cells, and OnPaint draws today's border only while
                    // this is on.
                    _refresh();
                }
            }
        }

        /// <summary>
        /// Gets the first visible day in the <see cref="C1OneMonthCalendar"/>.
        /// </summary>
        /// <value>The first visible day.</value>
        public DateTime FirstVisibleDay
        {
            get
            {
                // Includes leading days only while they are shown; this is the date in row 3,
                // column 2.
                return _firstVisibleDay;
            }
        }

        /// <summary>
        /// Gets the last visible day in the <see cref="C1OneMonthCalendar"/>.
        /// </summary>
        /// <value>The last visible day.</value>
        public DateTime LastVisibleDay
        {
            get
            {
                // The last date filled by _refresh or _fillTrailingDays.
                return _lastVisibleDay;
            }
        }
        #endregion
		//------------------------------------------------------------------------------
        #region [Methods - Public]
		/// <summary>
        /// Determines if the <see cref="C1OneMonthCalendar"/> contains a <see cref="DateTime"/>.
        /// </summary>
        /// <param name="date">Date to test for.</param>
        /// <returns>
        ///     <c>true</c> if the <see cref="C1OneMonthCalendar"/> contains
        /// the <c>date</c>, <c>false</c> if it does not.
        /// </returns>
        public bool ContainsDate(DateTime date)
        {
            // Tests the half-open range from the first of the month to the first of the next. For
            // a March 2024 month, 2024-03-31 23:00 is inside and 2024-04-01 is not.
            DateTime date1 = DateTimeCultureHelper.GetFirstDayOfMonth(_month, Calendar);
            DateTime date2;
            // December 9999 has no following month in DateTime, so the upper bound becomes
            // DateTime.MaxValue.
            if (date1.Year == 9999 && date1.Month == 12)
                date2 = DateTime.MaxValue;
            else
                date2 = DateTimeCultureHelper.AddMonths(date1, 1, Calendar);
            return date.CompareTo(date1) >= 0 && date.CompareTo(date2) < 0;
        }

        /// <summary>
        /// Determines whether the given date should be emphasized on the calendar.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns>
        /// 	<c>true</c> if the given date is emphasized on the calendar; otherwise, <c>false</c>.
        /// </returns>
        public bool IsBoldedDate(DateTime date)
        {

            // The lists are checked from exact date, to day and month every year, to day every
            // month, in Calendar. The first match returns true.
            if (BoldedDates != null)
            {
                foreach (DateTime boldedDate in BoldedDates)
                {
                    if (DateTimeCultureHelper.CompareDayMonthYear(date, boldedDate, Calendar)) return true;
                }
            }
            if (AnnuallyBoldedDates != null)
            {
                foreach (DateTime boldedDate in AnnuallyBoldedDates)
                {
                    if (DateTimeCultureHelper.CompareDayMonth(date, boldedDate, Calendar)) return true;
                }
            }
            if (MonthlyBoldedDates != null)
            {
                foreach (DateTime boldedDate in MonthlyBoldedDates)
                {
                    if (DateTimeCultureHelper.CompareDay(date, boldedDate, Calendar)) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether the given date can be selected on the calendar.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns>
        /// 	<c>true</c> if the given date can be selected; otherwise, <c>false</c>.
        /// </returns>
        public bool IsEnabledDate(DateTime date)
        {
            // MinDate and MaxDate bound inclusively. DisabledDates entries match on day, month and
            // year in Calendar, ignoring time.
            if (date < MinDate || date > MaxDate) return false;
            if (DisabledDates == null) return true;
            foreach (DateTime disabledDate in DisabledDates)
            {
                if (DateTimeCultureHelper.CompareDayMonthYear(date, disabledDate, Calendar)) return false;
            }
            return true;
        }
        #endregion
        /// <summary>
        /// Handles m_table cell paint event.
        /// </summary>
        /// <param name="sender">The sender of the m_table cell paint event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.TableLayoutCellPaintEventArgs"/> instance containing the event data.</param>
        private void m_table_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            // Only cells in columns 2 to 8 of the one-pixel row 2 are filled, drawing the
            // separator under the day names in the line color.
            if (e.Column > 1 && e.Row == 2)
            {
                Graphics g = e.Graphics;
                using (Brush br = new SolidBrush(m_lblLine.BackColor))
                {
                    g.FillRectangle(br, e.CellBounds.Location.X, e.CellBounds.Location.Y, e.CellBounds.Width, e.CellBounds.Height);
                }
            }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created components; the child controls are disposed by the
            // base class along with the control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Nine columns by nine rows; the constructor adds the title, week and day labels to it.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel m_table;
        /// <summary>
        /// The one-pixel separator in row 2, spanning columns 2 to 8; its BackColor is the
        /// LineColor value.
        /// </summary>
        private System.Windows.Forms.Label m_lblLine;
        /// <summary>
        /// Column 1, spanning rows 3 to 8, between the week numbers and the days.
        /// </summary>
        private System.Windows.Forms.Label m_lblVertLine;
        /// <summary>
        /// m_lblDay1 to m_lblDay7 are the day-name headers in row 1, columns 2 to 8; _setDayNames
        /// overwrites their design-time text.
        /// </summary>
        private Label m_lblDay1;
        private Label m_lblDay2;
        private Label m_lblDay3;
        private Label m_lblDay4;
        private Label m_lblDay5;
        private Label m_lblDay6;
        private Label m_lblDay7;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            m_table = new System.Windows.Forms.TableLayoutPanel();
            m_lblDay1 = new Label();
            m_lblDay2 = new Label();
            m_lblDay3 = new Label();
            m_lblDay4 = new Label();
            m_lblDay5 = new Label();
            m_lblDay6 = new Label();
            m_lblDay7 = new Label();
            m_lblLine = new System.Windows.Forms.Label();
            m_lblVertLine = new System.Windows.Forms.Label();
            m_table.SuspendLayout();
            SuspendLayout();
            // 
            // m_table
            // 
            m_table.AutoSize = true;
            m_table.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            m_table.BackColor = Color.Transparent;
            m_table.ColumnCount = 9;
            m_table.ColumnStyles.Add(new ColumnStyle());
            m_table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 1F));
            m_table.ColumnStyles.Add(new ColumnStyle());
            m_table.ColumnStyles.Add(new ColumnStyle());
            m_table.ColumnStyles.Add(new ColumnStyle());
            m_table.ColumnStyles.Add(new ColumnStyle());
            m_table.ColumnStyles.Add(new ColumnStyle());
            m_table.ColumnStyles.Add(new ColumnStyle());
            m_table.ColumnStyles.Add(new ColumnStyle());
            m_table.Controls.Add(m_lblDay1, 2, 1);
            m_table.Controls.Add(m_lblDay2, 3, 1);
            m_table.Controls.Add(m_lblDay3, 4, 1);
            m_table.Controls.Add(m_lblDay4, 5, 1);
            m_table.Controls.Add(m_lblDay5, 6, 1);
            m_table.Controls.Add(m_lblDay6, 7, 1);
            m_table.Controls.Add(m_lblDay7, 8, 1);
            m_table.Controls.Add(m_lblLine, 2, 2);
            m_table.Controls.Add(m_lblVertLine, 1, 3);
            m_table.Location = new Point(0, 0);
            m_table.Margin = new Padding(0);
            m_table.Name = "m_table";
            m_table.RowCount = c_dayEndRow;
            m_table.RowStyles.Add(new RowStyle());
            m_table.RowStyles.Add(new RowStyle());
            m_table.RowStyles.Add(new RowStyle(SizeType.Absolute, 1F));
            m_table.RowStyles.Add(new RowStyle());
            m_table.RowStyles.Add(new RowStyle());
            m_table.RowStyles.Add(new RowStyle());
            m_table.RowStyles.Add(new RowStyle());
            m_table.RowStyles.Add(new RowStyle());
            m_table.RowStyles.Add(new RowStyle());
            m_table.Dock = DockStyle.Fill;
            m_table.CellPaint += new TableLayoutCellPaintEventHandler(m_table_CellPaint);
            m_table.Size = new Size(106, 39);
            m_table.TabIndex = 0;
            // lblDay1
            // 
            m_lblDay1.AutoSize = true;
            m_lblDay1.Dock = DockStyle.Fill;
            m_lblDay1.Location = new Point(1, 0);
            m_lblDay1.Margin = new Padding(0);
            m_lblDay1.Name = "m_lblDay1";
            m_lblDay1.Size = new Size(14, 15);
            m_lblDay1.TabIndex = 2;
            m_lblDay1.Text = "S";
            m_lblDay1.TextAlign = ContentAlignment.MiddleRight;
            // lblDay2
            // 
            m_lblDay2.AutoSize = true;
            m_lblDay2.Dock = DockStyle.Fill;
            m_lblDay2.Location = new Point(15, 0);
            m_lblDay2.Margin = new Padding(0);
            m_lblDay2.Name = "m_lblDay2";
            m_lblDay2.Size = new Size(16, 15);
            m_lblDay2.TabIndex = 3;
            m_lblDay2.Text = "M";
            m_lblDay2.TextAlign = ContentAlignment.MiddleRight;
            // lblDay3
            // 
            m_lblDay3.AutoSize = true;
            m_lblDay3.Dock = DockStyle.Fill;
            m_lblDay3.Location = new Point(31, 0);
            m_lblDay3.Margin = new Padding(0);
            m_lblDay3.Name = "m_lblDay3";
            m_lblDay3.Padding = new Padding(1);
            m_lblDay3.Size = new Size(16, 15);
            m_lblDay3.TabIndex = 3;
            m_lblDay3.Text = "T";
            m_lblDay3.TextAlign = ContentAlignment.MiddleRight;
            // lblDay4
            // 
            m_lblDay4.AutoSize = true;
            m_lblDay4.Dock = DockStyle.Fill;
            m_lblDay4.Location = new Point(47, 0);
            m_lblDay4.Margin = new Padding(0);
            m_lblDay4.Name = "m_lblDay4";
            m_lblDay4.Size = new Size(18, 15);
            m_lblDay4.TabIndex = 3;
            m_lblDay4.Text = "W";
            m_lblDay4.TextAlign = ContentAlignment.MiddleRight;
            // lblDay5
            // 
            m_lblDay5.AutoSize = true;
            m_lblDay5.Dock = DockStyle.Fill;
            m_lblDay5.Location = new Point(65, 0);
            m_lblDay5.Margin = new Padding(0);
            m_lblDay5.Name = "m_lblDay5";
            m_lblDay5.Size = new Size(14, 15);
            m_lblDay5.TabIndex = 3;
            m_lblDay5.Text = "T";
            m_lblDay5.TextAlign = ContentAlignment.MiddleRight;
            // lblDay6
            // 
            m_lblDay6.AutoSize = true;
            m_lblDay6.Dock = DockStyle.Fill;
            m_lblDay6.Location = new Point(79, 0);
            m_lblDay6.Margin = new Padding(0);
            m_lblDay6.Name = "m_lblDay6";
            m_lblDay6.Size = new Size(13, 15);
            m_lblDay6.TabIndex = 3;
            m_lblDay6.Text = "F";
            m_lblDay6.TextAlign = ContentAlignment.MiddleRight;
            // lblDay7
            // 
            m_lblDay7.AutoSize = true;
            m_lblDay7.Dock = DockStyle.Fill;
            m_lblDay7.Location = new Point(92, 0);
            m_lblDay7.Margin = new Padding(0);
            m_lblDay7.Name = "m_lblDay7";
            m_lblDay7.Size = new Size(14, 15);
            m_lblDay7.TabIndex = 3;
            m_lblDay7.Text = "S";
            m_lblDay7.TextAlign = ContentAlignment.MiddleRight;
            // 
            // m_lblLine
            // 
            m_lblLine.BackColor = Color.Black;
            m_table.SetColumnSpan(m_lblLine, 7);
            m_lblLine.Location = new Point(1, 15);
            m_lblLine.Margin = new Padding(0);
            m_lblLine.Name = "m_lblLine";
            m_lblLine.Size = new System.Drawing.Size(1, 1);
            m_lblLine.TabIndex = 1;
            // 
            // m_lblVertLine
            // 
            m_lblVertLine.BackColor = Color.Black;
            m_lblVertLine.Dock = DockStyle.Fill;
            m_lblVertLine.Location = new Point(0, 16);
            m_lblVertLine.Margin = new Padding(0);
            m_lblVertLine.Name = "m_lblVertLine";
            m_table.SetRowSpan(m_lblVertLine, 6);
            m_lblVertLine.Size = new Size(1, 23);
            m_lblVertLine.TabIndex = 4;

            // 
            // C1OneMonthCalendar
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(m_table);
            Margin = new Padding(0);
            Name = "C1OneMonthCalendar";
            Size = new System.Drawing.Size(106, 39);
            m_table.ResumeLayout(false);
            m_table.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
