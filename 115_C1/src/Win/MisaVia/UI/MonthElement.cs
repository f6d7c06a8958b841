/*
 * Renders one month of a calendar as an eight-column grid. Row 0 holds a header with previous/next
 * browse buttons and month/year drop-down pickers, row 1 the weekday names, and the following rows
 * one week each, with a week-number cell in column 0. BuildCalendar rebuilds the whole layout from
 * the owning CalendarElement's theme and CalendarInfo, and GetStyle picks each day's style before
 * passing it through the owner's BeforeDayFormat hook. Button and picker input becomes a new
 * CurrentMonth on the owner. WeekNumberElement and CalendarDayElement look up their MonthElement
 * and calendar lazily through the parent chain and forward mouse and key input to the calendar for
 * week and day selection.
 */
namespace C1.Win.MisaVia.UI
{
    using C1.Framework;
    using C1.MisaVia;
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;

    internal class MonthElement : GridPanel
    {
        /// <summary>
        /// The calendar that owns this month; the day and week cells reach the calendar through
        /// this field.
        /// </summary>
        internal CalendarElement _owner = null;
        /// <summary>
        /// Kept at day 1 of its month by the constructor and the CurrentMonth setter, so date
        /// comparisons against it mean "before this month".
        /// </summary>
        private DateTime _month = DateTime.MinValue;

        private BrowseButton _previous = null;
        private BrowseButton _next = null;

        private bool _showPrev = true;
        private bool _showNext = true;
        
        private DateListPicker _monthsPicker = null;
        private DateListPicker _yearPicker = null;

        private Style _header = null;
        
        /// <summary>
        /// When true, leading days of the previous month are drawn, and a month that starts exactly
        /// on the week start gets an extra leading week; when false, those cells are left empty.
        /// </summary>
        private bool _first = true;
        /// <summary>
        /// When true, trailing days of the next month are drawn, and a short month gets an extra
        /// week row; when false, days after the month end are left empty.
        /// </summary>
        private bool _last = true;

        /// <summary>
        /// Set by AlignWeeksToHeader to the date shown in the first day column of the first week
        /// row; FirstDay and LastDay derive from it.
        /// </summary>
        private DateTime _firstDisplayedDayOfCalendar;

        /// <summary>
        /// Loaded once for the type from the embedded "right.cur" resource and assigned to the
        /// week-number style, so that cursor appears over column 0.
        /// </summary>
        private static Cursor cursorHorizontal;

        static MonthElement()
        {
            using (Stream s = ResourceLoader.GetStream(typeof(MonthElement).Assembly, "right.cur"))
            {
                cursorHorizontal = new Cursor(s);
            }
        }

        /// <summary>
        /// The buttons and pickers must exist before Refresh runs, because BuildCalendar places
        /// them into the header row. RightToLeft is mirrored only when the owner has both
        /// RightToLeft and RightToLeftLayout set.
        /// </summary>
        internal MonthElement(CalendarElement owner, DateTime month)
            : base(8, 8)
        {
            this.UniformColumnWidths = true;
            _owner = owner;
            this.RightToLeft = owner.RightToLeft && owner.RightToLeftLayout;
            this.Style = new Style();
            this.Style.HorizontalAlignment = Alignment.Center;
            _month = new DateTime(month.Year, month.Month, 1);
            _first = _last = _showPrev = _showNext = true;
            this.Focusable = false;

            _previous = new BrowseButton(_owner.Theme.Button, -1);
            _next = new BrowseButton(_owner.Theme.Button, 1);

            _previous.BrowseButtonClick += new EventHandler<BrowseButtonClickEventArgs>(Browse_BrowseButtonClick);
            _next.BrowseButtonClick += new EventHandler<BrowseButtonClickEventArgs>(Browse_BrowseButtonClick);

            _monthsPicker = new DateListPicker(_month, 1);
            _yearPicker = new DateListPicker(new DateTime(_month.Year, 1, 1), 12);
            _monthsPicker.UserChangedCurrentDate += new EventHandler(_monthsPicker_UserChangedCurrentDate);
            _yearPicker.UserChangedCurrentDate += new EventHandler(_yearPicker_UserChangedCurrentDate);

            Refresh();
        }

        /// <summary>
        /// Works out how many months this element sits after the owner's CurrentMonth and moves the
        /// owner so that this element shows the picked month. Example: owner at Jan 2024 and this
        /// element at Mar 2024 gives delta = 12*0 + 3 - 1 = 2; picking Jul 2024 sets the owner to
        /// May 2024.
        /// </summary>
        private void _monthsPicker_UserChangedCurrentDate(object sender, EventArgs e)
        {
            int delta = 12 * (this.CurrentMonth.Year - _owner.CurrentMonth.Year) + this.CurrentMonth.Month - _owner.CurrentMonth.Month;
            _owner.CurrentMonth = this._monthsPicker.CurrentDate.AddMonths(-delta);
        }
        
        /// <summary>
        /// Uses the same month offset as the month picker. Step 1 is set only when the header
        /// format has no month part, and then the picked date is used directly. Otherwise this
        /// element's month is kept within the picked year. Example: this element at Mar 2024, delta
        /// 2, user picks 2026, giving new DateTime(2026, 3, 1).AddMonths(-2) = Jan 2026 for the
        /// owner.
        /// </summary>
        private void _yearPicker_UserChangedCurrentDate(object sender, EventArgs e)
        {

            int delta = 12 * (this.CurrentMonth.Year - _owner.CurrentMonth.Year) + this.CurrentMonth.Month - _owner.CurrentMonth.Month;
            if (this._yearPicker.Step == 1)
                _owner.CurrentMonth = this._yearPicker.CurrentDate.AddMonths(-delta);
            else
                _owner.CurrentMonth = new DateTime(this._yearPicker.CurrentDate.Year, this.CurrentMonth.Month, 1).AddMonths(-delta);
        }

        /// <summary>
        /// An increment of 0 selects today and navigates to it. Any other increment moves the owner
        /// by that many months, negated in right-to-left mode because BuildCalendar docks the two
        /// buttons on swapped sides there.
        /// </summary>
        private void Browse_BrowseButtonClick(object sender, BrowseButtonClickEventArgs e)
        {
            if (e.Increment == 0)
            {
                _owner.SelectedDate = DateTime.Today;
                _owner.CurrentMonth = DateTime.Today;
            }
            else
            {
                if (this._owner.RightToLeft) _owner.CurrentMonth = _owner.CurrentMonth.AddMonths(-e.Increment);
                else _owner.CurrentMonth = _owner.CurrentMonth.AddMonths(e.Increment);
            }
        }

        /// <summary>
        /// Takes the theme's common style but removes border, background colour, gradient and
        /// image, so the month grid draws nothing behind its cells; then rebuilds the grid.
        /// </summary>
        internal void Refresh()
        {
            this.Style = this._owner.Theme.Common.Clone();
            this.Style.Border = new Thickness(0);
            this.Style.BackColor = Color.Transparent;
            this.Style.GradientMode = GradientMode.None;
            this.Style.BackImage = null;

            BuildCalendar();
        }
        /// <summary>
        /// The setter cuts the value to day 1, so any date in the shown month is a no-op; only a
        /// real month change triggers a rebuild.
        /// </summary>
        internal DateTime CurrentMonth
        {
            get
            {
                return _month;
            }
            set
            {
                DateTime d = new DateTime(value.Year, value.Month, 1);
                if (_month != d)
                {
                    _month = d;
                    BuildCalendar();
                }
            }
        }

        /// <summary>
        /// Shows or hides row 0, which holds the browse buttons and the pickers.
        /// </summary>
        internal bool ShowHeader
        {
            get { return this.Rows[0].Visible; }
            set 
            {
                this.Rows[0].Visible = value; 
            }
        }

        /// <summary>
        /// Setting true reapplies the theme button style. The text is emptied when the theme has an
        /// image, so image and symbol never show together, and the symbol is used otherwise.
        /// Setting false only hides the button.
        /// </summary>
        internal bool ShowPrev
        {
            get { return _showPrev; }
            set 
            { 
                if (_showPrev != value)
                {
                    _showPrev = value; 
                }
                if (value)
                {
                    this._previous.Style = this._owner.Theme.Button;
                    if (this._owner.Theme.ImagePrevious != null)
                    {
                        this._previous.Image = this._owner.Theme.ImagePrevious;
                        this._previous.Text = string.Empty;
                    }
                    else
                    {
                        this._previous.Image = null;
                        this._previous.Text = this._owner.Theme.SymbolPrevious.ToString();
                    }
                }
                _previous.Visible = value; 
            }
        }

        /// <summary>
        /// Same handling as ShowPrev, for the next button and the theme's next image or symbol.
        /// </summary>
        internal bool ShowNext
        {
            get { return _showNext; }
            set 
            { 
                if (_showNext != value)
                {
                    _showNext = value; 
                }
                if (value)
                {
                    this._next.Style = this._owner.Theme.Button;
                    if (this._owner.Theme.ImageNext != null)
                    {
                        this._next.Image = this._owner.Theme.ImageNext;
                        this._next.Text = string.Empty;
                    }
                    else
                    {
                        this._next.Image = null;
                        this._next.Text = this._owner.Theme.SymbolNext.ToString();
                    }
                }
                _next.Visible = value; 
            }
        }

        /// <summary>
        /// Rebuilds only on a real change, because this flag changes both the first-week alignment
        /// and which leading cells are blank.
        /// </summary>
        internal bool First
        {
            get { return _first; }
            set 
            {
                if (_first != value)
                {
                    _first = value;
                    BuildCalendar();
                }
            }
        }

        /// <summary>
        /// Rebuilds only on a real change, because this flag changes both the row count and which
        /// trailing cells are blank.
        /// </summary>
        internal bool Last
        {
            get { return _last; }
            set 
            {
                if (_last != value)
                {
                    _last = value;
                    BuildCalendar();
                }
            }
        }
        internal DateTime FirstDay { get { return this._firstDisplayedDayOfCalendar; } }
        /// <summary>
        /// Always 41 days after FirstDay, six full weeks, even when BuildCalendar has cleared
        /// trailing rows. Example: FirstDay Feb 27 gives LastDay Apr 8 of the same year.
        /// </summary>
        internal DateTime LastDay { get { return this._firstDisplayedDayOfCalendar.AddDays(42 - 1); } }

        /// <summary>
        /// Days outside the shown month start from DayTrail and only gain the selected background,
        /// the bold font and today's border on top. In-month days take the base style, then the
        /// weekend style, then selected or selected-bold, then bold, and finally today's border and
        /// padding. The BeforeDayFormat handler sees the chosen style and may replace it; its
        /// e.Style is returned.
        /// </summary>
        internal Style GetStyle(CalendarDayElement day)
        {
            CalendarTheme t = this._owner.Theme;

            Style style = t.Day.Clone();

            DateTime d = day.Day.Date;
            // Only the month number is compared; the grid spans six weeks around the month, so a
            // day with the same month number from another year cannot appear here.
            if (d.Month != this.CurrentMonth.Month)
            {
                style = t.DayTrail.Clone();
                if (t.DaySelected != null)
                if (this._owner._selection.Contains(d))
                {
                    style.BackBrush = t.DaySelected.BackBrush;
                }
                if (t.DayBold != null)
                if (this._owner._boldedDates.Contains(d))
                {
                    style.Font = t.DayBold.Font;
                }
                if (t.DayToday != null)
                if (d == DateTime.Today)
                {
                    style.Border = t.DayToday.Border;
                    style.BorderBrush = t.DayToday.BorderBrush;
                }
            }
            else
            {
                if (t.DayWeekend != null)
                if (!this._owner.CalendarInfo.IsWorkingDay(d))
                {
                    style = t.DayWeekend.Clone();
                }

                if (this._owner._selection.Contains(d))
                {
                    if (t.DaySelected != null)
                    {
                        style = t.DaySelected.Clone();
                    }
                    if (t.DaySelectedBold != null)
                    if (this._owner._boldedDates.Contains(d))
                    {
                        style = t.DaySelectedBold.Clone();
                    }
                }
                // A bolded day that is selected keeps its selected-bold style; if no
                // DaySelectedBold style exists, DayBold replaces the selected style.
                if (this._owner._boldedDates.Contains(d))
                {
                    if (!this._owner._selection.Contains(d) || t.DaySelectedBold == null)
                    {
                        if (t.DayBold != null)
                        {
                            style = t.DayBold.Clone();
                        }
                    }
                }

                if (t.DayToday != null)
                if (d == DateTime.Today)
                {
                    // Today's border, border brush and padding are set on a copy, so whatever
                    // style was picked above is left unchanged.
                    style = style.Clone();
                    style.Border = t.DayToday.Border;
                    style.BorderBrush = t.DayToday.BorderBrush;
                    style.Padding = t.DayToday.Padding;
                }
            }

            BeforeDayFormatEventArgs e = new BeforeDayFormatEventArgs(d, style);
            this._owner.Owner.OnBeforeDayFormat(e);
            return e.Style;
        }


        /// <summary>
        /// Syncs both pickers to the month, then walks the day cells from the first displayed day
        /// and reassigns their dates. The date advances even for blank cells, so each column keeps
        /// its weekday. Setting Day restyles each cell through GetStyle.
        /// </summary>
        internal void UpdateCalendar()
        {
            _monthsPicker.CurrentDate = this.CurrentMonth;
            _yearPicker.CurrentDate = new DateTime(this.CurrentMonth.Year, 1, 1);


            CalendarDayElement c ;
            DateTime d = AlignWeeksToHeader();
            for (int row = 2; row < this.Rows.Count; row++)
            {
                int index = 1;
                for (int column = 0; column < 7; column++)
                {
                    c = this[row, index].Element as CalendarDayElement;
                    if (c != null) c.Day = d;
                    index++;
                    d = d.AddDays(1);
                }
            }
        }

        /// <summary>
        /// Linear scan of the week rows across all eight columns; returns null when the date is not
        /// displayed or its cell was cleared. The match is an exact DateTime comparison, including
        /// time of day.
        /// </summary>
        internal CalendarDayElement GetDayElement(DateTime day)
        {
            for (int row = 2; row < this.Rows.Count; row++)
            {
                for (int col = 0; col < 8; col++)
                {
                    CalendarDayElement c = this[row, col].Element as CalendarDayElement;
                    if (c != null)
                    {
                        if (c.Day == day) return c;
                    }
                }
            }
            return null;
        }

        private void OnSelectionChanged()
        {
            this._owner.OnSelectionChanged(true);
        }

        /// <summary>
        /// Steps back from day 1 to the calendar's week start. Example: WeekStart Monday and Mar 1
        /// on a Wednesday gives Feb 27. When First is set and day 1 already falls on the week
        /// start, the start moves back one more week, so a row of previous-month days is still
        /// shown.
        /// </summary>
        private DateTime AlignWeeksToHeader()
        {
            DateTime d = new DateTime(_month.Year, _month.Month, 1);
            while (d.DayOfWeek != this._owner.CalendarInfo.WeekStart)
                d = d.AddDays(-1);
            if (this.First && d == _month)
                d = d.AddDays(-7);
            this._firstDisplayedDayOfCalendar = d;
            return d;
        }

        /// <summary>
        /// Format "dddd" gives the full day name, "ddd" the abbreviated one, and anything else the
        /// shortest name, all from the calendar's culture. The label goes into row 1 at the given
        /// column.
        /// </summary>
        private void AddWeekDayHeader(DateTime day, System.Globalization.CultureInfo culture, string format, int index)
        {
            string d;
            if ("dddd".Equals(format))
            {
                d = culture.DateTimeFormat.GetDayName(day.DayOfWeek);
            }
            else if ("ddd".Equals(format))
            {
                d = culture.DateTimeFormat.GetAbbreviatedDayName(day.DayOfWeek);
            }
            else
            {
                d = culture.DateTimeFormat.GetShortestDayName(day.DayOfWeek);
            }

            TextElement te = new TextElement(this._owner.Theme.DayHeader, d);

            this[1, index].Element = te;

        }


        /// <summary>
        /// The buttons and pickers are reused across rebuilds, so they are detached from the
        /// previous header before being docked into a new DockPanel.
        /// </summary>
        internal void BuildCalendar()
        {
            CalendarInfo ci = this._owner.CalendarInfo;
            CultureInfo culture = ci.CultureInfo;

            _previous.SetParent(null);
            _next.SetParent(null);
            _monthsPicker.SetParent(null);
            _yearPicker.SetParent(null);

            _previous.Style = _next.Style = this._owner.Theme.Button;
            if (this._owner.Theme.ImagePrevious != null)
            {
                _previous.Image = this._owner.Theme.ImagePrevious;
            }
            else _previous.Text = this._owner.Theme.SymbolPrevious.ToString();
            
            if (this._owner.Theme.ImageNext != null)
            {
                _next.Image = this._owner.Theme.ImageNext;
            }
            else _next.Text = this._owner.Theme.SymbolNext.ToString();

            Style header = new Style();
            header.Padding = this._owner.Theme.Header.Padding;
            header.HorizontalAlignment = this._owner.Theme.Header.HorizontalAlignment;
            header.VerticalAlignment = this._owner.Theme.Header.VerticalAlignment;
            int buttonsH = -1;
            using (Graphics g = this._owner.Owner.CreateGraphics())
            {
                TextElement te = new TextElement(_previous.Style);
                Size self = te.Measure(g, "MM");
                // Button height is the text height of "MM" in the button style plus its padding,
                // border and margins, so both buttons match the header text height.
                buttonsH = self.Height + _previous.Style.Padding.Height + _previous.Style.Border.Height + _previous.Style.Margins.Height;
                _previous.Height = _next.Height = buttonsH;
            }



            DockPanel dp = new DockPanel(this._owner.Theme.Header.Clone());
            dp.Style.Padding = new Thickness(0);
            this[0, 0].Element = dp;

            // The header cell spans every column, so the DockPanel covers the whole top row.
            this[0, 0].ColSpan = this.Columns.Count;
            dp.AddChild(_previous, this._owner.RightToLeft ? DockStyle.Right : DockStyle.Left);
            dp.AddChild(_next, this._owner.RightToLeft ? DockStyle.Left : DockStyle.Right);

            // Property changes to both pickers are wrapped between BeginUpdate and EndUpdate.
            _monthsPicker.BeginUpdate();
            _yearPicker.BeginUpdate();

            _monthsPicker.CurrentDate = this.CurrentMonth;
            _yearPicker.CurrentDate = new DateTime(this.CurrentMonth.Year, 1, 1);
            // By default the year picker moves 12 months per step; it is reset to 1 below only for
            // a year-only header format.
            _yearPicker.Step = 12;
            _yearPicker.ItemCount = _monthsPicker.ItemCount = this._owner.Owner.DropDownMonthCount;
            _monthsPicker.Culture = _yearPicker.Culture = culture;


            string fmt = this._owner.Theme.Header.Format;

            RowPanel rp = new RowPanel();
            rp.Style = header;
            rp.Style.ChildSpacing = new Size(6, 0);
            // The header format is split into a month part and a year part. A format starting with
            // "M" is split before the first y or Y, so "MMMM yyyy" gives "MMMM" and "yyyy".
            // Otherwise it is split before the first capital M, so "yyyy MMMM" gives "yyyy" and
            // "MMMM". A format with only one part adds a single picker.
            if (fmt.StartsWith("M"))
            {
                rp.Children.Add(_monthsPicker);
                if (fmt.Contains("y") || fmt.Contains("Y"))
                {
                    _monthsPicker.Format = fmt.Substring(0, fmt.IndexOf("y", StringComparison.OrdinalIgnoreCase)).Trim();
                    _yearPicker.Format = fmt.Substring(fmt.IndexOf("y", StringComparison.OrdinalIgnoreCase)).Trim();
                    rp.Children.Add(_yearPicker);
                }
                else
                {
                    _monthsPicker.Format = fmt;
                }
            }
            else
            {
                rp.Children.Add(_yearPicker);
                if (fmt.Contains("M"))
                {
                    _yearPicker.Format = fmt.Substring(0, fmt.IndexOf("M")).Trim();
                    _monthsPicker.Format = fmt.Substring(fmt.IndexOf("M")).Trim();
                    rp.Children.Add(_monthsPicker);
                }
                else
                {
                    _yearPicker.Step = 1;
                    _yearPicker.Format = fmt;
                }
            }

            _monthsPicker.EndUpdate();
            _yearPicker.EndUpdate();

            dp.AddChild(rp, DockStyle.Fill) ;
            _previous.Visible = this._showPrev;
            _next.Visible = this._showNext;

            // The week-number style is a copy of the day-header style, bottom-aligned, with its
            // own border and the horizontal cursor. Its font shrinks: 9pt or less becomes 6pt and
            // larger sizes lose 3pt, so 12pt becomes 9pt.
            this._header = this._owner.Theme.DayHeader.Clone();
            _header.VerticalAlignment = Alignment.Bottom;
            _header.Border = new Thickness(0, 0, 1, 0);
            _header.Cursor = MonthElement.cursorHorizontal;

            Font f = (_header.Font != null) ? _header.Font : SystemFonts.DefaultFont;
            float size = f.Size;
            size = size <= 9 ? 6 : size - 3;
            _header.Font = new Font(f.Name, size, f.Style);
            _header.Format = "d";

            // Weekday labels are taken from the first displayed day onward, so the header columns
            // start at the calendar's week start.
            DateTime date = AlignWeeksToHeader();

            {
                int index = 1;
                for (int i = 0; i < 7; i++)
                {
                    AddWeekDayHeader(date, culture, this._owner.Theme.DayHeader.Format, index);
                    index++;
                    date = date.AddDays(1);

                }

            }

            // The weekday loop advanced the date by seven days, so the date is reset to the first
            // displayed day before the rows are filled.
            date = this._firstDisplayedDayOfCalendar;


            // Rows stop at the first day of the next month. For the last month, fewer than 42 days
            // until then adds a week. Example: start Feb 27 and a March month give Apr 1; 33 days
            // is less than 42, so the end becomes Apr 8.
            DateTime dayEnd = this.CurrentMonth.AddMonths(1);
            if (this.Last)
            {
                if (dayEnd.Subtract(date).TotalDays < 42)
                {
                    dayEnd = dayEnd.AddDays(7);
                }
            }


            for (int row = 2; row < this.Rows.Count; row++)
            {
                WeekNumberElement we;
                // Every row past the end is cleared across all 8 columns, including the week
                // number column.
                if (date.Date >= dayEnd)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        this[row, i].Element = null;
                    }
                    continue;
                }
                // The week cell is created even when numbers are hidden, with a blank value and
                // only the cursor style, so clicking column 0 can still select the week.
                if (_owner.ShowWeekNumbers)
                {
                    we = new WeekNumberElement(_header, ci.GetWeekOfYear(date), date);
                }
                else
                {
                    we = new WeekNumberElement(_header, date);
                }
                this[row, 0].Element = we;

                int column = 1;
                for (int i = 0; i < 7; column++, date = date.AddDays(1), i++)
                {
                    // When this month is not the first, days before day 1 get empty cells.
                    if (!this._first)
                    if (date.Date < this.CurrentMonth.Date)
                    {
                        this[row, column].Element = null;
                        continue;
                    }
                    // When this month is not the last, days after the last minute of the month get
                    // empty cells; dates are at midnight, so this blanks from day 1 of the next
                    // month on.
                    if (!this._last)
                    if (date.Date > this.CurrentMonth.AddMonths(1).AddMinutes(-1))
                    {
                        this[row, column].Element = null;
                        continue;
                    }

                    CalendarDayElement d = new CalendarDayElement(date);
                    d.Style = this.GetStyle(d);
                    this[row, column].Element = d;
                }
            }


            // Syncs the pickers and reassigns day dates now that the cells are in the grid, so
            // each day's style lookup can find this MonthElement as its parent.
            UpdateCalendar();
        }

        /// <summary>
        /// Column 0 is sized to fit "22" in the week-number font plus that style's border and
        /// padding when week numbers are shown; otherwise it is set to width 1. This happens before
        /// base layout so the other columns share the remaining width.
        /// </summary>
        public override void Layout(Graphics g)
        {
            Size s = TextRenderer.MeasureText(g, "22", _header.Font);
            
            base.Columns[0].Width = this._owner.ShowWeekNumbers ? s.Width + _header.Border.Width + _header.Padding.Width : 1;
            
            base.Layout(g);
        }
    }

    /// <summary>
    /// A week-number cell stores the date that starts its row and selects that week when clicked or
    /// dragged over.
    /// </summary>
    internal class WeekNumberElement : ValueElement
    {
        private DateTime _day;
        private MonthElement _owner;
        private CalendarElement _calendar;
        internal WeekNumberElement(Style s, int number, DateTime date)
        {
            _day = date;
            this.Style = s;
            this.Value = number;
            this.HitTestable = true;
            this.ShowFocusRectangle = false;
        }
        /// <summary>
        /// Used when week numbers are hidden: a fresh style carrying only the cursor of the given
        /// style, with an empty value.
        /// </summary>
        internal WeekNumberElement(Style s, DateTime date)
        {
            _day = date;
            this.Style = new Style();
            this.Style.Cursor = s.Cursor;
            this.Value = "";
            this.HitTestable = true;
            this.ShowFocusRectangle = false;

        }

        /// <summary>
        /// The first access finds the nearest MonthElement ancestor and caches its calendar, so
        /// this works only after the cell has been placed in the grid.
        /// </summary>
        private CalendarElement Calendar
        {
            get
            {
                if (_calendar == null)
                {
                    _owner = (MonthElement)this.GetParentOfType(typeof(MonthElement));
                    _calendar = _owner._owner;
                }
                return _calendar;
            }

        }
        /// <summary>
        /// While a left-button drag that began with a mouse down is in progress, hovering extends
        /// the selection to this week.
        /// </summary>
        public override void OnMouseEnterHover(EventArgs e)
        {
            if (Calendar._mouseDown)
            {
                if ((Control.MouseButtons & MouseButtons.Left) != 0)
                {
                    Calendar.SelectWeek(_day, SelectionCommand.Extend);
                }
            }
        }

        /// <summary>
        /// Records the drag start in the calendar's fields. Shift is checked after Control, so
        /// Shift wins when both are held and the selection extends.
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            if ((Control.MouseButtons & MouseButtons.Left) != 0)
            {
                Calendar._mouseDown = true;
                Calendar._lastPressedDay = _day;
                SelectionCommand ss = SelectionCommand.Select;
                if ((Control.ModifierKeys & Keys.Control) != 0) ss = SelectionCommand.Toggle;
                if ((Control.ModifierKeys & Keys.Shift) != 0) ss = SelectionCommand.Extend;
                Calendar.SelectWeek(_day, ss);
            }
        }

        /// <summary>
        /// Clears the drag state set by OnMouseDown on any button release.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            Calendar._mouseDown = false;
            Calendar._lastPressedDay = DateTime.MinValue;
            base.OnMouseUp(e);
        }
    }

    /// <summary>
    /// A day cell whose value is its date; mouse input goes to the calendar's own handlers.
    /// </summary>
    internal class CalendarDayElement : ValueElement, IToolTipElement
    {
        private MonthElement _owner;
        private CalendarElement _calendar;
        /// <summary>
        /// A header cell is neither hit-testable nor focusable.
        /// </summary>
        internal CalendarDayElement(DateTime day, bool header)
        {
            this.Value = day;
            this.HitTestable = this.Focusable = !header;
            this.ShowFocusRectangle = false;
        }
        internal CalendarDayElement( DateTime day)
            : this( day, false)
        {
        }
        /// <summary>
        /// Each assignment restyles the cell through its MonthElement, which requires the cell to
        /// be in that month's grid.
        /// </summary>
        internal DateTime Day
        {
            get { return (DateTime)this.Value; }
            set 
            {
                this.Value = value;
                this.Style = this.Month.GetStyle(this);
            }
        }

        private CalendarElement Calendar
        {
            get
            {
                if (_calendar == null)
                {
                    _owner = (MonthElement)this.GetParentOfType(typeof(MonthElement));
                    _calendar = _owner._owner;
                }
                return _calendar;
            }

        }

        /// <summary>
        /// Resolves the parent MonthElement on first use and caches both it and its calendar.
        /// </summary>
        private MonthElement Month
        {
            get
            {
                if (_owner == null)
                {
                    _owner = (MonthElement)this.GetParentOfType(typeof(MonthElement));
                    _calendar = _owner._owner;
                }
                return _owner;
            }

        }


        public override void OnMouseEnterHover(EventArgs e)
        {
            Calendar.MouseEnterHover(this);
        }
        
        public override void OnMouseDown(MouseEventArgs e)
        {
            Calendar.MouseDown(this);
        }
        public override void OnMouseUp(MouseEventArgs e)
        {
            Calendar.MouseUp();
        }

        /// <summary>
        /// Arrow keys move one day (swapped in right-to-left mode) or one week. PageUp and
        /// Keys.Next (PageDown) move a month, or a year with Control held. Home goes to today. Any
        /// other key is left unhandled.
        /// </summary>
        public override void OnKeyDown(KeyEventArgs e)
        {
            DateTime selDay; 
            switch (e.KeyCode)
            {
                case Keys.Left: selDay = this.Day.AddDays(this.Calendar.RightToLeft ? 1 : -1); break;
                case Keys.Right: selDay = this.Day.AddDays(this.Calendar.RightToLeft ? -1 : +1); break;
                case Keys.Up: selDay = this.Day.AddDays(-7); ; break;
                case Keys.Down: selDay = this.Day.AddDays(+7); ; break;
                // AddMonths clamps to the target month's length, so Jan 31 with PageDown becomes
                // the last day of February.
                case Keys.PageUp:
                        if ((Control.ModifierKeys & Keys.Control) != 0) selDay = this.Day.AddYears(-1);
                        else selDay = this.Day.AddMonths(-1);
                    break;
                case Keys.Next:
                        if ((Control.ModifierKeys & Keys.Control) != 0) selDay = this.Day.AddYears(+1);
                        else selDay = this.Day.AddMonths(+1);
                    break;
                case Keys.Home:
                    selDay = DateTime.Today;
                    break;
                case Keys.End:
                    return;
                default: return;
            }

            // The target date is clamped to the calendar's FirstDate..LastDate range before
            // selecting; Shift extends the selection.
            if (selDay < this.Calendar.CalendarInfo.FirstDate) selDay = this.Calendar.CalendarInfo.FirstDate;
            if (selDay > this.Calendar.CalendarInfo.LastDate) selDay = this.Calendar.CalendarInfo.LastDate;
            SelectionCommand ss = SelectionCommand.Select;
            if ((Control.ModifierKeys & Keys.Shift) != 0) ss = SelectionCommand.Extend;
            this.Calendar.Select(selDay, ss);

            // Focus moves only when the calendar returns a day element for the new date.
            CalendarDayElement e1 = this.Calendar.GetDayElement(selDay);
            if (e1 != null) e1.Focus();

            e.Handled = true;
        }

        /// <summary>
        /// Raises BeforeDayTooltipShow for this day; a cancelled event gives an empty string,
        /// otherwise the handler's text is shown.
        /// </summary>
        public string ToolTipText
        {
            get 
            {
                BeforeDayTooltipShowEventArgs e = new BeforeDayTooltipShowEventArgs(this.Day);
                this.Calendar.Owner.OnBeforeDayTooltipShow(e);
                if (e.Cancel) return string.Empty;
                else return e.Text;
            }
        }
    }

}
