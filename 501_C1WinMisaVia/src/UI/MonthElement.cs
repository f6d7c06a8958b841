/*
 * Builds and maintains the grid for one calendar month, and the day and week-number cells inside
 * it. MonthElement is an 8 by 8 grid. Row 0 holds a header with previous/next browse buttons and
 * month/year pickers, row 1 the weekday names, and rows 2 to 7 six weeks, with a week-number cell
 * in column 0 and days in columns 1 to 7. BuildCalendar recreates every cell from the owner's
 * theme and CalendarInfo. Setting CurrentMonth, First or Last to a new value rebuilds the grid,
 * and UpdateCalendar only re-dates the existing cells. Navigation does not change this element
 * directly but sets the owner's CurrentMonth, and day and week cells find their MonthElement
 * ancestor lazily and pass mouse and key input to the owning CalendarElement.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Globalization;

using C1.Framework;
using C1.MisaVia;

namespace C1.Win.MisaVia.UI
{
    internal class MonthElement : GridPanel
    {
        internal CalendarElement _owner;
        /// <summary>
        /// Always normalized to the first day of the month; the CurrentMonth setter and the
        /// constructor drop the day part.
        /// </summary>
        private DateTime _currMonth;
        private BrowseButton _buttonPrev;
        private BrowseButton _buttonNext;
        /// <summary>
        /// Requested visibility of the browse buttons, kept apart from the buttons' own Visible so
        /// BuildCalendar can reapply it after it re-parents them.
        /// </summary>
        private bool _buttonPrevVisible;
        private bool _buttonNextVisible;
        private DateListPicker _monthPicker;
        private DateListPicker _yearPicker;
        private Style _weekNumberStyle;

        /// <summary>
        /// When true, days of the previous month are shown in the leading cells; when false those
        /// cells are left empty.
        /// </summary>
        private bool _first;
        /// <summary>
        /// When true, days of the next month are shown in the trailing cells and rows; when false
        /// those cells are left empty.
        /// </summary>
        private bool _last;

        /// <summary>
        /// First date shown in the grid, written by GetFirstDay; FirstDay and LastDay read it, so
        /// it is only meaningful after a build.
        /// </summary>
        private DateTime _firstDay;

        private static Cursor _rightCursor;

        /// <summary>
        /// Loads the week-number cursor once for the type; the resource stream is disposed as soon
        /// as the Cursor has been constructed from it.
        /// </summary>
        static MonthElement()
        {
            using (System.IO.Stream stream = ResourceLoader.GetStream(typeof(MonthElement).Assembly, "right.cur"))
                _rightCursor = new Cursor(stream);
        }

        /// <summary>
        /// The pickers and buttons must exist before the final Refresh, because BuildCalendar
        /// places them into the header.
        /// </summary>
        internal MonthElement(CalendarElement owner, DateTime month)
            : base(8, 8)
        {
            UniformColumnWidths = true;
            _owner = owner;
            // Mirrored layout is used only when the owner is right-to-left and also asks for a
            // right-to-left layout.
            RightToLeft = ((Element)owner).RightToLeft && owner.RightToLeftLayout;
            Style = new Style();
            Style.HorizontalAlignment = Alignment.Center;
            _currMonth = new DateTime(month.Year, month.Month, 1);
            _first = _last = _buttonPrevVisible = _buttonNextVisible = true;
            Focusable = false;
            _buttonPrev = new BrowseButton(_owner.Theme.Button, -1);
            _buttonNext = new BrowseButton(_owner.Theme.Button, 1);
            _buttonPrev.BrowseButtonClick += _BrowseButtonClick;
            _buttonNext.BrowseButtonClick += _BrowseButtonClick;
            _monthPicker = new DateListPicker(_currMonth, 1);
            _yearPicker = new DateListPicker(new DateTime(_currMonth.Year, 1, 1), 12);
            _monthPicker.UserChangedCurrentDate += _monthPicker_DateChanged;
            _yearPicker.UserChangedCurrentDate += _yearPicker_DateChanged;
            Refresh();
        }

        private void _BrowseButtonClick(object sender, BrowseButtonClickEventArgs e)
        {
            // An increment of zero means go to today: today is selected and its month is shown.
            if (e.Increment == 0)
            {
                _owner.SelectedDate = DateTime.Today;
                _owner.CurrentMonth = DateTime.Today;
            }
            else
            {
                // In right-to-left mode the buttons are docked on swapped sides, so the step is
                // negated to keep the left-hand button moving backwards.
                _owner.CurrentMonth = _owner.CurrentMonth.AddMonths(((Element)_owner).RightToLeft ? -e.Increment : e.Increment);
            }
        }

        /// <summary>
        /// inc is how many months this panel lies after the owner's CurrentMonth. Example: this
        /// panel shows March 2024 and the owner shows January 2024, so inc = 12*0 + 3 - 1 = 2. If
        /// the user picks 2026, the owner gets new DateTime(2026, 3, 1).AddMonths(-2), which is
        /// January 2026, so this panel shows March 2026.
        /// </summary>
        private void _yearPicker_DateChanged(object sender, EventArgs e)
        {
            int step = 12;
            int inc = (step * (CurrentMonth.Year - _owner.CurrentMonth.Year) + CurrentMonth.Month) - _owner.CurrentMonth.Month;

            // Step is 1 only for a year-only header format; the picked date is then used as is
            // instead of keeping this panel's month.
            if (_yearPicker.Step == 1)
                _owner.CurrentMonth = _yearPicker.CurrentDate.AddMonths(-inc);
            else
                _owner.CurrentMonth = new DateTime(_yearPicker.CurrentDate.Year, CurrentMonth.Month, 1).AddMonths(-inc);
        }

        private void _monthPicker_DateChanged(object sender, EventArgs e)
        {
            // Same offset as for the year picker: the owner is moved back by inc so that this
            // panel lands on the month the user picked.
            int inc = (12 * (CurrentMonth.Year - _owner.CurrentMonth.Year) + CurrentMonth.Month) - _owner.CurrentMonth.Month;
            _owner.CurrentMonth = _monthPicker.CurrentDate.AddMonths(-inc);
        }

        internal void Refresh()
        {
            // The common theme style is cloned and stripped of border, background colour, gradient
            // and image, so the month draws no frame or background of its own.
            Style = _owner.Theme.Common.Clone();
            Style.Border = new Thickness(0);
            Style.BackColor = System.Drawing.Color.Transparent;
            Style.GradientMode = GradientMode.None;
            Style.BackImage = null;
            BuildCalendar();
        }

        internal DateTime CurrentMonth
        {
            get
            {
                return _currMonth;
            }

            set
            {
                // Only the year and month matter; an unchanged month causes no rebuild.
                DateTime dt = new DateTime(value.Year, value.Month, 1);
                if (_currMonth != dt)
                {
                    _currMonth = dt;
                    BuildCalendar();
                }
            }
        }

        internal bool ShowHeader
        {
            get
            {
                // Row 0 is the header row holding the buttons and pickers.
                return Rows[0].Visible;
            }

            set
            {
                Rows[0].Visible = value;
            }
        }

        internal bool ShowPrev
        {
            get
            {
                return _buttonPrevVisible;
            }

            set
            {
                if (_buttonPrevVisible != value)
                {
                    _buttonPrevVisible = value;
                }
                // A shown button takes the theme's button style, and the image wins over the text
                // symbol when the theme defines one.
                if (value)
                {
                    _buttonPrev.Style = _owner.Theme.Button;
                    if (_owner.Theme.ImagePrevious != null)
                    {
                        _buttonPrev.Image = _owner.Theme.ImagePrevious;
                        _buttonPrev.Text = string.Empty;
                    }
                    else
                    {
                        _buttonPrev.Image = null;
                        _buttonPrev.Text = _owner.Theme.SymbolPrevious.ToString();
                    }
                }
                _buttonPrev.Visible = value;
            }
        }

        internal bool ShowNext
        {
            get
            {
                return _buttonNextVisible;
            }

            set
            {
                if (_buttonNextVisible != value)
                {
                    _buttonNextVisible = value;
                }
                if (value)
                {
                    _buttonNext.Style = _owner.Theme.Button;
                    if (_owner.Theme.ImageNext != null)
                    {
                        _buttonNext.Image = _owner.Theme.ImageNext;
                        _buttonNext.Text = string.Empty;
                    }
                    else
                    {
                        _buttonNext.Image = null;
                        _buttonNext.Text = _owner.Theme.SymbolNext.ToString();
                    }
                }
                _buttonNext.Visible = value;
            }
        }

        internal bool First
        {
            get
            {
                return _first;
            }

            set
            {
                if (_first != value)
                {
                    _first = value;
                    BuildCalendar();
                }
            }
        }

        internal bool Last
        {
            get
            {
                return _last;
            }

            set
            {
                if (_last != value)
                {
                    _last = value;
                    BuildCalendar();
                }
            }
        }
        internal DateTime FirstDay
        {
            get
            {
                return _firstDay;
            }
        }

        internal DateTime LastDay
        {
            get
            {
                // Six rows of seven days cover 42 dates, so the last shown date is 41 days after
                // the first.
                return _firstDay.AddDays(41);
            }
        }

        /// <summary>
        /// Picks the display style for a day cell from the owner's theme, selection and bolded
        /// dates, then lets handlers of the owner's BeforeDayFormat event replace it. The Style
        /// that comes back on the event args is the result.
        /// </summary>
        internal Style GetStyle(CalendarDayElement day)
        {
            CalendarTheme theme = _owner.Theme;
            Style result = theme.Day.Clone();
            DateTime date = day.Day.Date;
            BeforeDayFormatEventArgs e;

            // trail month
            if (date.Month != CurrentMonth.Month)
            {
                result = theme.DayTrail.Clone();
                if (theme.DaySelected != null && _owner._selection.Contains(date))
                    result.BackBrush = theme.DaySelected.BackBrush;

                if (theme.DayBold != null && _owner._boldedDates.Contains(date))
                    result.Font = theme.DayBold.Font;

                if (theme.DayToday != null)
                {
                    if (!theme.DayToday.Border.IsEmpty && date == DateTime.Today)
                    {
                        result.Border = theme.DayToday.Border;
                        result.BorderBrush = theme.DayToday.BorderBrush;
                    }
                }
            }
            // current month
            else
            {
                // For days of the current month the later checks override the earlier ones:
                // weekend, then selected, then selected-bold, then bold, then today.
                if (theme.DayWeekend != null && !_owner.CalendarInfo.IsWorkingDay(date))
                    result = theme.DayWeekend.Clone();

                if (_owner._selection.Contains(date))
                {
                    if (theme.DaySelected != null)
                        result = theme.DaySelected.Clone();
                    if (theme.DaySelectedBold != null && _owner._boldedDates.Contains(date))
                        result = theme.DaySelectedBold.Clone();
                }

                if (_owner._boldedDates.Contains(date))
                {
                    // Bold replaces the style unless the day is selected and a selected-bold style
                    // exists, so the selected-bold style set above is kept.
                    if (!_owner._selection.Contains(date) || theme.DaySelectedBold == null)
                    {
                        if (theme.DayBold != null)
                            result = theme.DayBold.Clone();
                    }
                }

                if (theme.DayToday != null && date == DateTime.Today)
                {
                    // With a border defined for today, the style chosen so far is kept and only
                    // the border, border brush and padding are overlaid; otherwise the today style
                    // replaces it, keeping the bold font for a bolded date.
                    if (!theme.DayToday.Border.IsEmpty)
                    {
                        result = result.Clone();
                        result.Border = theme.DayToday.Border;
                        result.BorderBrush = theme.DayToday.BorderBrush;
                        result.Padding = theme.DayToday.Padding;
                    }
                    else
                    {
                        result = theme.DayToday.Clone();
                        if (_owner._boldedDates.Contains(date) && theme.DayBold != null)
                            result.Font = theme.DayBold.Font;
                    }
                }
            }
            e = new BeforeDayFormatEventArgs(date, result);
            _owner.Owner.OnBeforeDayFormat(e);
            return e.Style;
        }

        internal void UpdateCalendar()
        {
            // Re-dates the cells that already exist, without recreating them, and keeps the
            // pickers in step with CurrentMonth.
            _monthPicker.CurrentDate = CurrentMonth;
            _yearPicker.CurrentDate = new DateTime(CurrentMonth.Year, 1, 1);

            CalendarDayElement cde;
            DateTime dt = GetFirstDay();
            // for row 0 is header, row 1 is dayOfWeek names - start from 2
            for (int i = 2; i < Rows.Count; i++)
            {
                // Column 0 holds the week number, so days start at column 1.
                int dayIndex = 1;
                for (int j = 0; j < 7; j++)
                {
                    cde = this[i, dayIndex].Element as CalendarDayElement;
                    // Cells emptied by the First/Last rules are skipped, but dt still advances so
                    // later cells keep their correct dates; setting Day also recomputes the cell's
                    // style.
                    if (cde != null)
                        cde.Day = dt;
                    dayIndex++;
                    dt = dt.AddDays(1);
                }
            }
        }

        internal CalendarDayElement GetDayElement(DateTime day)
        {
            // All 8 columns are scanned; column 0 never matches because it holds week-number
            // elements. The result is null when the date has no cell in this month's grid.
            for (int i = 2; i < Rows.Count; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    CalendarDayElement el = this[i, j].Element as CalendarDayElement;
                    if (el != null && el.Day == day)
                        return el;
                }
            }
            return null;
        }

        private void OnSelectionChanged()
        {
            _owner.OnSelectionChanged(true);
        }

        private DateTime GetFirstDay()
        {
            DateTime dt = new DateTime(_currMonth.Year, _currMonth.Month, 1);
            // Walks back from the 1st to the week's start day. Example: with weeks starting Monday
            // and the 1st on a Thursday, the grid starts on the previous Monday, three days
            // earlier.
            while (dt.DayOfWeek != _owner.CalendarInfo.WeekStart)
                dt = dt.AddDays(-1);
            // When the 1st already falls on the week start and leading days are wanted, a whole
            // row of the previous month is added so the first row is not all current days.
            if (First && dt == _currMonth)
                dt = dt.AddDays(-7);
            _firstDay = dt;
            return dt;
        }

        private void CreateDayHeader(DateTime day, CultureInfo info, string format, int col)
        {
            string sDayName;

            // The theme's format picks the name length: "dddd" gives the full name, "ddd" the
            // abbreviated name, and anything else the shortest name.
            if ("dddd".Equals(format))
                sDayName = info.DateTimeFormat.GetDayName(day.DayOfWeek);
            else if ("ddd".Equals(format))
                sDayName = info.DateTimeFormat.GetAbbreviatedDayName(day.DayOfWeek);
            else
                sDayName = info.DateTimeFormat.GetShortestDayName(day.DayOfWeek);

            TextElement te = new TextElement(_owner.Theme.DayHeader, sDayName);
            this[1, col].Element = te;
        }

        // this builds (BuildCalendar()) the calendar (clears all old data in cells and fills in new data)
        internal void BuildCalendar()
        {
            CalendarInfo info = _owner.CalendarInfo;
            CultureInfo dtInfo = info.CultureInfo;
            // The header panel is recreated on every build, so the reused buttons and pickers are
            // detached from the old one before being added to the new one.
            _buttonPrev.SetParent(null);
            _buttonNext.SetParent(null);
            _monthPicker.SetParent(null);
            _yearPicker.SetParent(null);
            _buttonPrev.Style = _buttonNext.Style = _owner.Theme.Button;
            if (_owner.Theme.ImagePrevious != null)
                _buttonPrev.Image = _owner.Theme.ImagePrevious;
            else
                _buttonPrev.Text = _owner.Theme.SymbolPrevious.ToString();
            if (_owner.Theme.ImageNext != null)
                _buttonNext.Image = _owner.Theme.ImageNext;
            else
                _buttonNext.Text = _owner.Theme.SymbolNext.ToString();
            Style s = new Style();
            s.Padding = _owner.Theme.Header.Padding;
            s.HorizontalAlignment = _owner.Theme.Header.HorizontalAlignment;
            s.VerticalAlignment = _owner.Theme.Header.VerticalAlignment;
            int heightBtn = -1;
            using (Graphics gr = _owner.Owner.CreateGraphics())
            {
                // Button height is the measured height of "MM" in the button style plus its
                // vertical padding, border and margins, and both buttons share it.
                heightBtn = new TextElement(_buttonPrev.Style).Measure(gr, "MM").Height + _buttonPrev.Style.Padding.Height +
                    _buttonPrev.Style.Border.Height + _buttonPrev.Style.Margins.Height;
                _buttonPrev.Height = _buttonNext.Height = heightBtn;
            }
            // layout panel
            DockPanel panel = new DockPanel(_owner.Theme.Header.Clone());
            panel.Style.Padding = new Thickness(0);
            this[0, 0].Element = panel;
            // The header cell spans all 8 columns.
            this[0, 0].ColSpan = Columns.Count;
            panel.AddChild(_buttonPrev, ((Element)_owner).RightToLeft ? DockStyle.Right : DockStyle.Left);
            panel.AddChild(_buttonNext, ((Element)_owner).RightToLeft ? DockStyle.Left : DockStyle.Right);
            // Picker changes are batched between BeginUpdate and EndUpdate.
            _monthPicker.BeginUpdate();
            _yearPicker.BeginUpdate();
            _monthPicker.CurrentDate = CurrentMonth;
            _yearPicker.CurrentDate = new DateTime(CurrentMonth.Year, 1, 1);
            _yearPicker.Step = 12;
            _yearPicker.ItemCount = _monthPicker.ItemCount = _owner.Owner.DropDownMonthCount;
            _monthPicker.Culture = _yearPicker.Culture = dtInfo;
            string strFormat = _owner.Theme.Header.Format;
            RowPanel header = new RowPanel();
            header.Style = s;
            header.Style.ChildSpacing = new Size(6, 0);
            // The header format decides picker order. A format starting with "M" puts the month
            // first and is split at the first y or Y, so "MMMM yyyy" gives month "MMMM" and year
            // "yyyy". Otherwise the year comes first and the format is split at the first
            // uppercase "M", so "yyyy MMMM" gives "yyyy" and "MMMM".
            if (strFormat.StartsWith("M"))
            {
                header.Children.Add(_monthPicker);
                if (strFormat.Contains("y") || strFormat.Contains("Y"))
                {
                    _monthPicker.Format = strFormat.Substring(0, strFormat.IndexOf("y", StringComparison.OrdinalIgnoreCase)).Trim();
                    _yearPicker.Format = strFormat.Substring(strFormat.IndexOf("y", StringComparison.OrdinalIgnoreCase)).Trim();
                    header.Children.Add(_yearPicker);
                }
                else
                    _monthPicker.Format = strFormat;
            }
            else
            {
                header.Children.Add(_yearPicker);
                if (strFormat.Contains("M"))
                {
                    _yearPicker.Format = strFormat.Substring(0, strFormat.IndexOf("M")).Trim();
                    _monthPicker.Format = strFormat.Substring(strFormat.IndexOf("M")).Trim();
                    header.Children.Add(_monthPicker);
                }
                else
                {
                    // A year-only format makes the year picker step by single months instead of
                    // whole years.
                    _yearPicker.Step = 1;
                    _yearPicker.Format = strFormat;
                }
            }
            _monthPicker.EndUpdate();
            _yearPicker.EndUpdate();
            panel.AddChild(header, DockStyle.Fill);

            _buttonPrev.Visible = _buttonPrevVisible;
            _buttonNext.Visible = _buttonNextVisible;
            _weekNumberStyle = _owner.Theme.DayHeader.Clone();
            _weekNumberStyle.VerticalAlignment = Alignment.Far;
            _weekNumberStyle.Border = new Thickness(0, 0, 1, 0);
            _weekNumberStyle.Cursor = _rightCursor;
            Font f = _weekNumberStyle.Font ?? SystemFonts.DefaultFont;
            float size = f.Size;
            // The week-number font is made smaller: 9 points or less becomes 6, larger sizes lose
            // 3, so 12 points becomes 9.
            size = (size <= 9) ? 6 : (size - 3);
            _weekNumberStyle.Font = new Font(f.Name, size, f.Style);
            _weekNumberStyle.Format = "d";

            DateTime startDate = GetFirstDay();

            int startCol = 1;
            // Weekday names start from the first shown date, so they follow
            // CalendarInfo.WeekStart.
            for (int j = 0; j < 7; j++)
            {
                CreateDayHeader(startDate, dtInfo, _owner.Theme.DayHeader.Format, startCol);
                startCol++;
                startDate = startDate.AddDays(1);
            }
            // GetFirstDay set _firstDay above, so the day loop restarts from the grid's first
            // date.
            startDate = _firstDay;

            // lastDay is exclusive, starting as the 1st of the next month. With Last set and fewer
            // than 42 days covered, one more week is allowed. Example: February 2021 with Monday
            // weeks and First off starts on Feb 1; Mar 1 is 28 days away, so lastDay becomes Mar 8
            // and five rows are filled while row 7 (starting Mar 8) is emptied.
            DateTime lastDay = CurrentMonth.AddMonths(1);
            if (Last)
            {
                if (lastDay.Subtract(startDate).TotalDays < 42)
                    lastDay = lastDay.AddDays(7);
            }
            for (int i = 2; i < Rows.Count; i++)
            {
                // Every row past the end is emptied, so a month that needs five
                // weeks leaves its remaining rows blank.
                if (startDate.Date >= lastDay)
                {
                    for (int j = 0; j < 8; j++)
                        this[i, j].Element = null;
                    continue;
                }

                WeekNumberElement weekNumber;
                // With week numbers hidden the cell still exists, with no text, so clicking the
                // first column still selects the week.
                if (_owner.ShowWeekNumbers)
                    weekNumber = new WeekNumberElement(_weekNumberStyle, info.GetWeekOfYear(startDate), startDate);
                else
                    weekNumber = new WeekNumberElement(_weekNumberStyle, startDate);
                this[i, 0].Element = weekNumber;

                startCol = 1;
                for (int j = 0; j < 7; startCol++, startDate = startDate.AddDays(1), j++)
                {
                    // The && pairs bind before ||: a cell is emptied when it lies before the month
                    // while First is off, or after the month's last minute while Last is off.
                    if (!_first && startDate.Date < CurrentMonth || (!_last && startDate.Date > CurrentMonth.AddMonths(1).AddMinutes(-1)))
                    {
                        this[i, startCol].Element = null;
                        continue;
                    }
                    // Value is set through the constructor rather than Day, because Day looks up
                    // the parent MonthElement and this cell is not yet in the grid; GetStyle does
                    // not need the parent.
                    CalendarDayElement dayElement = new CalendarDayElement(startDate);
                    dayElement.Style = GetStyle(dayElement);
                    this[i, startCol].Element = dayElement;
                }
            }
            UpdateCalendar();

        }

        public override void Layout(Graphics g)
        {
            Size s = TextRenderer.MeasureText(g, "22", _weekNumberStyle.Font);
            // When week numbers are shown, column 0 is as wide as "22" in the week-number font
            // plus that style's border and padding; otherwise it shrinks to 1.
            Columns[0].Width = _owner.ShowWeekNumbers ? s.Width + _weekNumberStyle.Border.Width + _weekNumberStyle.Padding.Width : 1;
            base.Layout(g);
        }
    }

    internal class WeekNumberElement : ValueElement
    {
        #region Fields

        DateTime _date;
        MonthElement _month;
        CalendarElement _calendar;

        #endregion

        #region Ctor

        /// <summary>
        /// Shows the week number and keeps the date of the row's first cell, which SelectWeek uses.
        /// </summary>
        internal WeekNumberElement(Style s, int number, DateTime date)
        {
            _date = date;
            Style = s;
            Value = number;
            HitTestable = true;
            ShowFocusRectangle = false;
        }

        /// <summary>
        /// Blank variant: only the cursor is taken from the given style, and the value is empty
        /// text.
        /// </summary>
        internal WeekNumberElement(Style s, DateTime date)
        {
            _date = date;
            Style = new Style();
            Style.Cursor = s.Cursor;
            Value = "";
            HitTestable = true;
            ShowFocusRectangle = false;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Looked up on first use from the nearest MonthElement ancestor, so it needs the element
        /// to be inside a month grid. Both the month and the calendar are cached.
        /// </summary>
        private CalendarElement Calendar
        {
            get
            {
                if (_calendar == null)
                {
                    _month = (MonthElement)GetParentOfType(typeof(MonthElement));
                    _calendar = _month._owner;
                }
                return _calendar;
            }
        }

        public override void OnMouseEnterHover(EventArgs e)
        {
            // While the left button is held after a press, hovering over other week cells extends
            // the selection, which is how dragging selects several weeks.
            if (Calendar._mouseDown && (Control.MouseButtons & MouseButtons.Left) != 0)
                Calendar.SelectWeek(_date, SelectionCommand.Extend);
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            if ((Control.MouseButtons & MouseButtons.Left) != 0)
            {
                Calendar._mouseDown = true;
                Calendar._lastPressedDay = _date;

                // A plain click selects the week, Ctrl toggles it and Shift extends to it. Shift
                // is checked last, so it wins when both keys are held.
                SelectionCommand cmd = SelectionCommand.Select;
                if ((Control.ModifierKeys & Keys.Control) != 0)
                    cmd = SelectionCommand.Toggle;
                if ((Control.ModifierKeys & Keys.Shift) != 0)
                    cmd = SelectionCommand.Extend;
                Calendar.SelectWeek(_date, cmd);
            }
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            // Ends the drag started in OnMouseDown, so later hovering no longer extends the
            // selection.
            Calendar._mouseDown = false;
            Calendar._lastPressedDay = DateTime.MinValue;
            base.OnMouseUp(e);
        }
        #endregion
    }

    internal class CalendarDayElement : ValueElement, IToolTipElement
    {
        private MonthElement _month;
        private CalendarElement _calendar;

        /// <summary>
        /// A header cell is neither hit-testable nor focusable.
        /// </summary>
        internal CalendarDayElement(DateTime day, bool header)
        {
            Value = day;
            HitTestable = Focusable = !header;
            ShowFocusRectangle = false;
        }

        internal CalendarDayElement(DateTime day) : this(day, false)
        {
        }

        internal DateTime Day
        {
            get
            {
                return (DateTime)Value;
            }
            set
            {
                Value = value;
                // Setting a date restyles the cell through the parent MonthElement, so the cell
                // must already be in a month grid.
                Style = Month.GetStyle(this);
            }
        }

        private CalendarElement Calendar
        {
            get
            {
                if (_calendar == null)
                {
                    _month = (MonthElement)GetParentOfType(typeof(MonthElement));
                    _calendar = _month._owner;
                }
                return _calendar;
            }
        }

        private MonthElement Month
        {
            get
            {
                if (_month == null)
                {
                    _month = (MonthElement)GetParentOfType(typeof(MonthElement));
                    _calendar = _month._owner;
                }
                return _month;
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

        public override void OnKeyDown(KeyEventArgs e)
        {
            // General:
            // arrow keys   : move focus to next cell (cell with date),
            //                do not squeeze at month borders, do not change month
            // Home         : select today
            // End          : ignored

            DateTime dt;

            switch (e.KeyCode)
            {
                case Keys.Left:
                    // In right-to-left mode the arrow keys are mirrored, so Left moves forward one
                    // day.
                    dt = Day.AddDays(((Element)Calendar).RightToLeft ? 1 : -1);
                    break;
                case Keys.Right:
                    dt = Day.AddDays(((Element)Calendar).RightToLeft ? -1 : 1);
                    break;
                case Keys.Up:
                    dt = Day.AddDays(-7);
                    break;
                case Keys.Down:
                    dt = Day.AddDays(7);
                    break;
                case Keys.PageUp:
                    // Ctrl with PageUp or PageDown moves by a year instead of a month.
                    if ((Control.ModifierKeys & Keys.Control) != 0)
                        dt = Day.AddYears(-1);
                    else
                        dt = Day.AddMonths(-1);
                    break;
                case Keys.PageDown:
                    if ((Control.ModifierKeys & Keys.Control) != 0)
                        dt = Day.AddYears(1);
                    else
                        dt = Day.AddMonths(1);
                    break;
                case Keys.Home:
                    dt = DateTime.Today;
                    break;
                case Keys.End:
                    // do not move focus on End key
                    return;
                default:
                    // this is not our key, we don't dill with it
                    return;
            }

            // fix date (not allow to move by arrow keys out of limits)
            if (dt < _calendar.CalendarInfo.FirstDate)
                dt = _calendar.CalendarInfo.FirstDate;
            // The target date is clamped to the range allowed by CalendarInfo.
            if (dt > _calendar.CalendarInfo.LastDate)
                dt = _calendar.CalendarInfo.LastDate;

            // select day
            SelectionCommand cmd = SelectionCommand.Select;
            if ((Control.ModifierKeys & Keys.Shift) != 0)
                cmd = SelectionCommand.Extend;
            // Shift+arrow extends the selection; otherwise the target date alone is selected.
            Calendar.Select(dt, cmd);

            // move focus
            CalendarDayElement cde = Calendar.GetDayElement(dt);
            // Focus moves only when the owner returns a cell for the date; the key counts as
            // handled either way.
            if (cde != null)
                cde.Focus();
            e.Handled = true;
        }

        #region ** IToolTipElement interface

        public string ToolTipText
        {
            get
            {
                // Handlers of the owner's BeforeDayTooltipShow event can set the text or cancel; a
                // cancelled event gives an empty tooltip.
                BeforeDayTooltipShowEventArgs e = new BeforeDayTooltipShowEventArgs(Day);
                Calendar.Owner.OnBeforeDayTooltipShow(e);
                if (e.Cancel)
                    return string.Empty;
                else
                    return e.Text;
            }
        }

        #endregion
    }
}
