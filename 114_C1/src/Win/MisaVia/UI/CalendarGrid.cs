/*
 * Lays out and drives one month page of a calendar as an 8-by-8 grid. Row 0 holds a header with
 * previous/next buttons and month/year dropdowns, row 1 holds the weekday names, and rows 2 to 7
 * hold up to six weeks, with column 0 for week labels and columns 1 to 7 for days. BuildLayout
 * rebuilds every cell from the owning CalendarPanel's theme, culture and selection state, and it
 * runs again whenever the display month, the leading/trailing-day options or the common style
 * change. Button clicks and dropdown changes do not set DisplayMonth here; they ask the owning
 * panel to NavigateTo a date. CalculatePageFirstDate stores the page's first date, which
 * GridStart, GridEnd and the week rows depend on.
 */
using System;
using System.Drawing;
using C1.Framework;
using C1.MisaVia;
using System.Windows.Forms;

namespace C1.Win.MisaVia.UI
{
    internal class CalendarGrid : GridPanel
    {
        /// <summary>
        /// Owning panel: it supplies theme, calendar info, selection and bold sets and navigation,
        /// and it is what DayCell and DayItem reach through their parent lookup.
        /// </summary>
        internal CalendarPanel Schedule;

        /// <summary>
        /// Eight rows (header, weekday names, six week rows) by eight columns (a week-label column
        /// plus seven day columns).
        /// </summary>
        internal CalendarGrid(CalendarPanel model, DateTime d)
            : base(8, 8)
        {
            Schedule = model;

            // Mirrors the panel's right-to-left setting only when the panel also allows
            // right-to-left.
            this.RightToLeft = model.RightToLeft && model.GetAllowRightToLeft();

            this.Style = new Style();
            this.Style.HorizontalAlignment = Alignment.Center;

            // The display month is kept as the first day of its month; the DisplayMonth setter
            // follows the same rule.
            _curDate = new DateTime(d.Year, d.Month, 1);
            _showLeadingDays = _showTrailingDays = _showPrevButton = _showNextButton = true;

            this.Focusable = false;

            // The second argument is the month offset that the shared click handler reads back
            // from NavigationEventArgs.
            _prev = new NavigationButton(Schedule.GetTheme().Button, -1);
            _next = new NavigationButton(Schedule.GetTheme().Button, +1);

            _prev.ButtonClicked += new EventHandler<NavigationEventArgs>(_p_MonthButtonClicked);
            _next.ButtonClicked += new EventHandler<NavigationEventArgs>(_p_MonthButtonClicked);

            // The month dropdown starts at the display month and the year dropdown at January 1 of
            // its year, the same values that BuildLayout and UpdateDayItems assign later.
            _month = new ExpandState(_curDate, 1);
            _year = new ExpandState(new DateTime(_curDate.Year, 1, 1), 12);

            _month.SelectedItemChanged += new EventHandler(_p_UIMonthChanged);
            _year.SelectedItemChanged += new EventHandler(_p_UIYearChanged);

            // Builds the first layout, so every field above must already be set.
            this.ApplyCommonStyle();
        }

        void _p_MonthButtonClicked(object sender, NavigationEventArgs e)
        {
            // Offset 0 means jump to today; the focus date is set before navigating.
            if (e.Offset == 0)
            {
                Schedule.SetFocusDate(DateTime.Today);
                Schedule.NavigateTo(DateTime.Today);
            }
            else
            {
                // Moves the panel's display month by the offset, negated when the panel is
                // right-to-left. For example, offset +1 from March goes to April, or to February
                // in right-to-left.
                Schedule.NavigateTo(Schedule.GetDisplayMonth().AddMonths(Schedule.RightToLeft ? -e.Offset : e.Offset));
            }
        }

        void _p_UIYearChanged(object sender, EventArgs e)
        {
            int pre = 12;
            // m is how many months this grid's page lies ahead of the panel's display month, so
            // the panel can be moved in a way that puts the chosen value on this grid. Example:
            // this grid shows March 2024 and the panel shows January 2024, so m = 12*0 + 3 - 1 =
            // 2.
            int m = (pre * (this.DisplayMonth.Year - Schedule.GetDisplayMonth().Year) + this.DisplayMonth.Month) - Schedule.GetDisplayMonth().Month;

            // Max is 1 only when the header format has no month part (set in BuildLayout), so the
            // selected value is used as it is.
            if (_year.Max == 1)
            {
                Schedule.NavigateTo(_year.SelectedValue.AddMonths(-m));
            }
            else
            {
                // Keeps this grid's month and swaps only the year. Choosing 2025 in the example
                // gives March 2025 minus 2 months, so the panel goes to January 2025 and this grid
                // shows March 2025.
                Schedule.NavigateTo(new DateTime(_year.SelectedValue.Year, this.DisplayMonth.Month, 1).AddMonths(-m));
            }
        }

        void _p_UIMonthChanged(object sender, EventArgs e)
        {
            // Uses the same offset as the year handler. Choosing May 2024 with m = 2 navigates the
            // panel to March 2024, so this grid shows May.
            int m = (12 * (this.DisplayMonth.Year - Schedule.GetDisplayMonth().Year) + this.DisplayMonth.Month) - Schedule.GetDisplayMonth().Month;
            Schedule.NavigateTo(_month.SelectedValue.AddMonths(-m));
        }

        internal void ApplyCommonStyle()
        {
            // Works on a copy of the theme's common style so the theme stays unchanged, clears
            // border, fill, gradient and image for the grid itself, then rebuilds.
            Style tempStyle = Schedule.GetTheme().Common.Clone();
            tempStyle.Border = new Thickness(0);
            tempStyle.BackColor = Color.Transparent;
            tempStyle.GradientMode = GradientMode.None;
            tempStyle.BackImage = null;
            Style = tempStyle;
            this.BuildLayout();
        }

        internal DateTime DisplayMonth
        {
            get
            {
                return _curDate;
            }
            set
            {
                // Time of day and day of month are dropped, so assigning another date in the same
                // month leaves the layout untouched.
                DateTime d = new DateTime(value.Year, value.Month, 1);

                if (_curDate != d)
                {
                    _curDate = d;
                    this.BuildLayout();
                }
            }
        }

        internal bool HeaderVisible
        {
            get
            {
                // Row 0 holds the header DockPanel built by BuildLayout.
                return this.Rows[0].Visible;
            }
            set
            {
                this.Rows[0].Visible = value;
            }
        }

        internal bool ShowPrevious
        {
            get
            {
                return _showPrevButton;
            }
            set
            {
                if (_showPrevButton != value)
                {
                    _showPrevButton = value;
                }

                // The theme image or symbol is reapplied only when the button is turned on; hiding
                // it only changes visibility.
                if (value)
                {
                    _prev.Style = Schedule.GetTheme().Button;
                    if (Schedule.GetTheme().ImagePrevious != null)
                    {
                        _prev.Image = Schedule.GetTheme().ImagePrevious;
                        // Text is cleared so the image and the symbol do not show together.
                        _prev.Text = string.Empty;
                    }
                    else
                    {
                        _prev.Image = null;
                        _prev.Text = Schedule.GetTheme().SymbolPrevious.ToString();
                    }
                }
                _prev.Visible = value;
            }
        }

        internal bool ShowNext
        {
            get
            {
                return _showNextButton;
            }
            set
            {
                if (_showNextButton != value)
                {
                    _showNextButton = value;
                }

                // Same rule as ShowPrevious: the theme look is refreshed only when the button is
                // shown.
                if (value)
                {
                    _next.Style = Schedule.GetTheme().Button;
                    if (Schedule.GetTheme().ImageNext != null)
                    {
                        _next.Image = Schedule.GetTheme().ImageNext;
                        _next.Text = string.Empty;
                    }
                    else
                    {
                        _next.Image = null;
                        _next.Text = Schedule.GetTheme().SymbolNext.ToString();
                    }
                }
                _next.Visible = value;
            }
        }

        internal bool ShowLeadingDays
        {
            get
            {
                return _showLeadingDays;
            }
            set
            {
                // Rebuilds only on a real change, since BuildLayout recreates every cell.
                if (_showLeadingDays != value)
                {
                    _showLeadingDays = value;
                    this.BuildLayout();
                }
            }
        }

        internal bool ShowTrailingDays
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
                    this.BuildLayout();
                }
            }
        }

        internal DateTime GridStart
        {
            get
            {
                // Value stored by the most recent CalculatePageFirstDate call.
                return _firstWeekDay;
            }
        }

        internal DateTime GridEnd
        {
            get 
            {
                // Last of the 42 cells in six full weeks (start plus 41 days), whether or not
                // those rows are filled.
                return _firstWeekDay.AddDays(6 * 7 - 1); 
            }
        }

        /// <summary>
        /// Builds a day's style from the theme, then lets the calendar's BeforeDayFormat handlers
        /// replace it; the result is e.Style, which may differ from the style built here.
        /// </summary>
        internal Style GetDayStyle(DayItem day)
        {
            CalendarTheme modelVisual = this.Schedule.GetTheme();
            Style style = modelVisual.Day.Clone();

            DateTime date = day.Date.Date;

            // Days outside the display month start from DayTrail and only borrow single properties
            // (back brush, font, today border) from the other styles, so they keep their trailing
            // look.
            if (date.Month != DisplayMonth.Month)
            {
                style = modelVisual.DayTrail.Clone();
                if (modelVisual.DaySelected != null && Schedule.selectedDates.Contains(date))
                {
                    style.BackBrush = modelVisual.DaySelected.BackBrush;
                }

                if (modelVisual.DayBold != null && Schedule.boldDates.Contains(date))
                {
                    style.Font = modelVisual.DayBold.Font;
                }

                if (modelVisual.DayToday != null && date == DateTime.Now.Date)
                {
                    style.Border = modelVisual.DayToday.Border;
                    style.BorderBrush = modelVisual.DayToday.BorderBrush;
                }
            }
            else
            {
                // In-month days replace the whole style in rising precedence: Day, weekend (a
                // non-working day), selected, selected-and-bold, then bold. Each step clones, so
                // the theme's own Style objects are not mutated here.
                if (modelVisual.DayWeekend != null && !Schedule.GetCalendarInfo().IsWorkingDay(date))
                {
                    style = modelVisual.DayWeekend.Clone();
                }
                if (Schedule.selectedDates.Contains(date))
                {
                    if (modelVisual.DaySelected != null)
                    {
                        style = modelVisual.DaySelected.Clone();
                    }
                    if (modelVisual.DaySelectedBold != null && Schedule.boldDates.Contains(date))
                    {
                        style = modelVisual.DaySelectedBold.Clone();
                    }
                }
                if (Schedule.boldDates.Contains(date))
                {
                    // Bold wins over selected unless a DaySelectedBold style exists. For example,
                    // a date that is both selected and bold, with no DaySelectedBold, gets
                    // DayBold.
                    if (!Schedule.selectedDates.Contains(date) || modelVisual.DaySelectedBold == null)
                    {
                        if (modelVisual.DayBold != null)
                        {
                            style = modelVisual.DayBold.Clone();
                        }
                    }
                }

                // Today's marker is layered on top of whatever was chosen, copying only border,
                // border brush and padding.
                if (modelVisual.DayToday != null && date == DateTime.Now.Date)
                {
                    style = style.Clone();
                    style.Border = modelVisual.DayToday.Border;
                    style.BorderBrush = modelVisual.DayToday.BorderBrush;
                    style.Padding = modelVisual.DayToday.Padding;
                }
            }

            BeforeDayFormatEventArgs e = new BeforeDayFormatEventArgs(date, style);
            Schedule.GetCalendar().OnBeforeDayFormat(e);
            return e.Style;
        }

        /// <summary>
        /// Re-dates the existing day cells without recreating them; each Date assignment recomputes
        /// that cell's style through GetDayStyle.
        /// </summary>
        internal void UpdateDayItems()
        {
            _month.SelectedValue = this.DisplayMonth;
            _year.SelectedValue = new DateTime(this.DisplayMonth.Year, 1, 1);

            // Also refreshes _firstWeekDay.
            DateTime date = this.CalculatePageFirstDate();
            for (int r = 2; r < this.Rows.Count; r++)
            {
                int c = 1;
                // The date advances for all seven columns, including empty cells left by hidden
                // leading or trailing days, so each column keeps its weekday.
                for (int i = 0; i < 7; i++)
                {
                    DayItem day = this[r, c].Element as DayItem;
                    if (day != null)
                    {
                        day.Date = date;
                    }
                    c++;
                    date = date.AddDays(1);
                }
            }
        }

        /// <summary>
        /// Searches the week rows in order. Column 0 holds DayCell labels, which fail the cast and
        /// are skipped. Matching uses exact DateTime equality, so the argument needs a midnight
        /// time, and null comes back for dates not on this page or in cleared cells.
        /// </summary>
        internal DayItem FindDayItem(DateTime date)
        {
            for (int r = 2; r < this.Rows.Count; r++)
            {
                for (int c = 0; c < 8; c++)
                {
                    DayItem day = this[r, c].Element as DayItem;

                    if (day != null && day.Date == date)
                    {
                        return day;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Steps back from the 1st to the calendar's week start, at most six days. Example with a
        /// Monday week start: a month beginning on a Thursday starts the page on the Monday three
        /// days earlier.
        /// </summary>
        private DateTime CalculatePageFirstDate()
        {
            DateTime first = new DateTime(_curDate.Year, _curDate.Month, 1);
            while (first.DayOfWeek != Schedule.GetCalendarInfo().WeekStart)
            {
                first = first.AddDays(-1);
            }

            // When the month starts exactly on the week start there would be no leading days, so
            // with ShowLeadingDays a whole earlier week is added.
            if (this.ShowLeadingDays && first == _curDate)
            {
                first = first.AddDays(-7); // Add one full week prior the first day of the Month
            }

            // Stored for GridStart, GridEnd and the week rows in BuildLayout.
            _firstWeekDay = first;
            return first;
        }

        /// <summary>
        /// Chooses the name length from the theme's header format: "dddd" gives the full name,
        /// "ddd" the abbreviated name, and anything else, null included, the shortest name. Only
        /// the weekday of d matters.
        /// </summary>
        private void CreateDayHeader(DateTime d, System.Globalization.CultureInfo culture, string format, int col)
        {
            string dayName;
            if ("dddd".Equals(format))
            {
                dayName = culture.DateTimeFormat.GetDayName(d.DayOfWeek);
            }
            else if ("ddd".Equals(format))
            {
                dayName = culture.DateTimeFormat.GetAbbreviatedDayName(d.DayOfWeek);
            }
            else
            {
                dayName = culture.DateTimeFormat.GetShortestDayName(d.DayOfWeek);
            }

            TextElement te = new TextElement(Schedule.GetTheme().DayHeader, dayName);
            this[1, col].Element = te;
        }

        /// <summary>
        /// Set up the calendar, laying out grid elements.
        /// </summary>
        internal void BuildLayout()
        {
            CalendarInfo calendarInfo = Schedule.GetCalendarInfo();
            System.Globalization.CultureInfo culture = calendarInfo.CultureInfo;

            // The buttons and dropdowns are reused across rebuilds, but the header panels are new
            // each time, so each is detached from its previous parent first.
            _prev.SetParent(null);
            _next.SetParent(null);
            _month.SetParent(null);
            _year.SetParent(null);

            _prev.Style = _next.Style = Schedule.GetTheme().Button;

            if (Schedule.GetTheme().ImagePrevious != null)
            {
                _prev.Image = Schedule.GetTheme().ImagePrevious;
            }
            else
            {
                _prev.Text = Schedule.GetTheme().SymbolPrevious.ToString();
            }

            if (Schedule.GetTheme().ImageNext != null)
            {
                _next.Image = Schedule.GetTheme().ImageNext;
            }
            else
            {
                _next.Text = Schedule.GetTheme().SymbolNext.ToString();
            }

            Style headerFormat = new Style();
            headerFormat.Padding = Schedule.GetTheme().Header.Padding;
            headerFormat.HorizontalAlignment = Schedule.GetTheme().Header.HorizontalAlignment;
            headerFormat.VerticalAlignment = Schedule.GetTheme().Header.VerticalAlignment;

            int buttonWidth = -1;
            using (Graphics g = Schedule.GetCalendar().CreateGraphics())
            {
                // Button height is the measured height of "MM" in the button style plus its
                // padding, border and margins, so the buttons match one line of text.
                int height = new TextElement(_prev.Style).Measure(g, "MM").Height + _prev.Style.Padding.Height +
                    _prev.Style.Border.Height + _prev.Style.Margins.Height;

                _prev.Height = _next.Height = buttonWidth = height;
            }

            DockPanel header = new DockPanel(Schedule.GetTheme().Header.Clone());
            header.Style.Padding = new Thickness(0);

            this[0, 0].Element = header;
            // The header spans all columns of row 0.
            this[0, 0].ColSpan = this.Columns.Count;

            // In right-to-left the previous button docks on the right and the next button on the
            // left.
            header.AddChild(_prev, Schedule.RightToLeft ? DockStyle.Right : DockStyle.Left);
            header.AddChild(_next, Schedule.RightToLeft ? DockStyle.Left : DockStyle.Right);

            _month.CacheDataItems();
            _year.CacheDataItems();
            _month.SelectedValue = this.DisplayMonth;
            _year.SelectedValue = new DateTime(this.DisplayMonth.Year, 1, 1);
            // Reset to 12 on every build; only the year-only branch below sets 1, which the year
            // handler checks.
            _year.Max = 12;
            _year.DropDownCount = _month.DropDownCount = Schedule.GetCalendar().DropDownMonthCount;
            _year.Culture = culture;
            _month.Culture = culture;

            string format = Schedule.GetTheme().Header.Format;

            RowPanel tpm = new RowPanel();
            tpm.Style = headerFormat;
            tpm.Style.ChildSpacing = new Size(6, 0);

            // The header format is split into month and year parts. Month first: it is split at
            // the first y or Y, so "MMMM yyyy" gives month "MMMM" and year "yyyy"; with no y the
            // header shows only the month.
            if (format.StartsWith("M"))
            {
                tpm.Children.Add(_month);
                if (format.Contains("y") || format.Contains("Y"))
                {
                    _month.Format = format.Substring(0, format.IndexOf("y", StringComparison.OrdinalIgnoreCase)).Trim();
                    _year.Format = format.Substring(format.IndexOf("y", StringComparison.OrdinalIgnoreCase)).Trim();
                    tpm.Children.Add(_year);
                }
                else
                {
                    _month.Format = format;
                }
            }
            else 
            {
                // Year first: it is split at the first capital M, so "yyyy MMMM" gives year "yyyy"
                // and month "MMMM"; with no M only the year dropdown appears, with Max 1.
                tpm.Children.Add(_year);
                if (format.Contains("M"))
                {
                    _year.Format = format.Substring(0, format.IndexOf("M")).Trim();
                    _month.Format = format.Substring(format.IndexOf("M")).Trim();
                    tpm.Children.Add(_month);
                }
                else 
                {
                    _year.Max = 1;
                    _year.Format = format;
                }
            }

            _month.ResetButtons();
            _year.ResetButtons();

            header.AddChild(tpm, DockStyle.Fill);

            _prev.Visible = _showPrevButton;
            _next.Visible = _showNextButton;
            
            // The week-label style is a DayHeader copy, top aligned, with a one-unit border on one
            // side, the resource cursor, and a font 3 points smaller with a floor of 6. For
            // example, 12 pt becomes 9 pt, and anything at or below 9 pt becomes 6 pt.
            _labelStyle = Schedule.GetTheme().DayHeader.Clone();
            _labelStyle.VerticalAlignment = Alignment.Top;
            _labelStyle.Border = new Thickness(0, 0, 1, 0);
            _labelStyle.Cursor = _cursor;
            Font font = _labelStyle.Font == null ? SystemFonts.DefaultFont : _labelStyle.Font;
            float size = font.Size;
            size = size > 9 ? size - 3 : 6;
            _labelStyle.Font = new Font(font.Name, size, font.Style);
            _labelStyle.Format = "d";

            // Weekday names start from the page's first date, so they line up with the day columns
            // below.
            DateTime d = this.CalculatePageFirstDate();
            int c = 1;
            for (int i = 0; i < 7; i++)
            {
                this.CreateDayHeader(d, culture, Schedule.GetTheme().DayHeader.Format, c);
                c++;
                d = d.AddDays(1);
            }

            d = _firstWeekDay;
            DateTime firstDayOfNextMonth;
            // firstDayOfNextMonth is the exclusive limit for filling rows.
            firstDayOfNextMonth = this.DisplayMonth.AddMonths(1);

            if (this.ShowTrailingDays)
            {
                // With trailing days shown, and the month ending before all 42 cells are used, one
                // extra week past the month is allowed. Example: the page starts 35 days before
                // the next month's 1st, so the limit moves 7 days later and the sixth row shows
                // the next month's first week.
                if (firstDayOfNextMonth.Subtract(d).TotalDays < 42)
                {
                    firstDayOfNextMonth = firstDayOfNextMonth.AddDays(7);
                }
            }

            for (int r = 2; r < this.Rows.Count; r++)
            {
                // Once a row would start on or after the limit, that row's cells are cleared and
                // filling stops.
                if (d.Date >= firstDayOfNextMonth)
                {
                    // no more dates are added.
                    for (int i = 0; i < 8; i++)
                    {
                        this[r, i].Element = null;
                    }
                    break;
                }

                DayCell labelElement;
                // With headers shown, the label carries the week number; otherwise an empty label
                // still holds the row's first date for week selection.
                if (Schedule.GetShowHeaders())
                {
                    labelElement = new DayCell(_labelStyle, calendarInfo.GetWeekOfYear(d), d);
                }
                else
                {
                    labelElement = new DayCell(_labelStyle, d);
                }
                this[r, 0].Element = labelElement;

                c = 1;
                for (int i = 0; i < 7; i++, d = d.AddDays(1), c++)
                {
                    // Hidden leading days are those before the 1st, and hidden trailing days are
                    // those after the month's last minute. Their cells are set to null, but the
                    // loop increment still advances d and c.
                    if ((!_showLeadingDays && d.Date < this.DisplayMonth) ||
                        (!_showTrailingDays && d.Date > this.DisplayMonth.AddMonths(1).AddMinutes(-1)))
                    {
                        this[r, c].Element = null;
                        continue;
                    }
                    DayItem dayElement = new DayItem(d);
                    // The style is computed directly because the new item is not yet placed in a
                    // cell for its Date setter to find this grid.
                    dayElement.Style = this.GetDayStyle(dayElement);
                    this[r, c].Element = dayElement;
                }
            }


            // Syncs the dropdowns to DisplayMonth and re-dates the placed items, which now reach
            // this grid through their Date setter.
            this.UpdateDayItems();
        }

        /// <summary>
        /// Before the base layout, sizes column 0 to fit a two-digit week number in the label font
        /// plus its border and padding, or to 1 when headers are hidden.
        /// </summary>
        public override void Layout(Graphics g)
        {
            Size size = System.Windows.Forms.TextRenderer.MeasureText(g, "22", _labelStyle.Font);
            this.Columns[0].Width = Schedule.GetShowHeaders() ? size.Width + _labelStyle.Border.Width + _labelStyle.Padding.Width : 1;
            base.Layout(g);
        }

        #region ** fields
        /// <summary>
        /// First date shown on the page; only CalculatePageFirstDate writes it.
        /// </summary>
        private DateTime _firstWeekDay;
        /// <summary>
        /// Always the first day of a month.
        /// </summary>
        private DateTime _curDate;
        private NavigationButton _prev;
        private NavigationButton _next;

        private ExpandState _month;
        private ExpandState _year;

        private bool _showPrevButton;
        private bool _showNextButton;
        private bool _showLeadingDays;
        private bool _showTrailingDays;

        private Style _labelStyle;

        /// <summary>
        /// Shared by all grids; the static constructor loads it once, and it becomes the cursor of
        /// the week labels.
        /// </summary>
        private static Cursor _cursor;
        #endregion

        static CalendarGrid()
        {
            // Loads the cursor from the assembly resource "right.cur"; the stream is disposed once
            // the Cursor has been created.
            using (System.IO.Stream fs = ResourceLoader.GetStream(typeof(CalendarGrid).Assembly, "right.cur"))
            {
                _cursor = new Cursor(fs);
            }
        }
    }
}
