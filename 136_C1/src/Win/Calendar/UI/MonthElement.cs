/*
 * Lays out one calendar month as a grid of cells: a month navigation header, a row or column of
 * day-of-week names, optional week numbers, and one day cell per visible day. The constructor
 * sizes the grid from the weeks and the view model's title positions, places the navigation
 * element, then fills weeks and day names. The same offset arithmetic is repeated in the layout,
 * refresh and fill methods, so all of them must agree. Non-default days are tracked in a set so
 * that UpdateDays can refresh them and UpdateDaysStyle can restyle them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using C1.Framework;
using C1.CalendarView;

namespace C1.Win.Calendar.UI
{
    internal class MonthElement : GridPanel
    {
        private MonthNavigationElement _navigation;
        private CalendarElement _owner;

        private Position _monthTitlePosition;
        private IWeek[] _weeks;
        private bool _showWeekNumbers;
        private Position _dayTitlePosition;

        /// <summary>
        /// Days shown in this month whose IsDefault is false; GetDay adds to it and UpdateDays
        /// refreshes and prunes it.
        /// </summary>
        private HashSet<IDay> _flaggetDays;
        /// <summary>
        /// Passed to the view model's CheckMonth when visible days are refreshed.
        /// </summary>
        private DateTime _month;

        /// <summary>
        /// The owner must be assigned before InitMonthNavigation runs, because that method reads
        /// Owner.
        /// </summary>
        public MonthElement(CalendarElement owner, DateTime month, IWeek[] weeks, ICalendarViewModel viewModel)
        {
            _month = month;
            _flaggetDays = new HashSet<IDay>();
            _owner = owner;

            _dayTitlePosition = viewModel.DayTitlePosition;
            _showWeekNumbers = viewModel.ShowWeekNumbers;
            _monthTitlePosition = viewModel.MonthTitlePosition;
            _weeks = weeks;

            // With day titles at Top or Bottom, rows are weeks and columns are weekdays; with Left
            // or Right the grid is transposed, so days of the week become rows and weeks become
            // columns. The extra week or column holds the day names, and week numbers add one more
            // line across the other axis.
            switch (_dayTitlePosition)
            {
                case Position.Top:
                case Position.Bottom:
                    for (int i = 0; i < 7; i++)
                        Columns.Add();

                    for (int i = 0; i < weeks.Length + 1; i++)
                        Rows.Add();

                    if (_showWeekNumbers)
                        Columns.Add();
                    break;
                case Position.Left:
                case Position.Right:
                    for (int i = 0; i < 8; i++)
                        Rows.Add();

                    for (int i = 0; i < weeks.Length + 1; i++)
                        Columns.Add();
                    if (_showWeekNumbers)
                        Rows.Add();
                    break;
            }

            // Navigation goes in after the day grid is sized so its span covers every existing row
            // or column; it adds its own row or column first.
            InitMonthNavigation(month);
            InitWeeks();
            _navigation.UpdateStyle();
        }

        public MonthNavigationElement MonthNavigationElement
        {
            get
            {
                return _navigation;
            }
        }

        /// <summary>
        /// Falls back to searching ancestors for a CalendarElement when no owner was passed in.
        /// </summary>
        public CalendarElement Owner
        {
            get
            {
                if (_owner == null)
                {
                    _owner = (CalendarElement)GetParentOfType(typeof(CalendarElement));
                }

                return _owner;
            }
        }

        /// <summary>
        /// Shows or hides both the next and previous arrows of the navigation header together.
        /// </summary>
        public void SetArrowButtonsVisible(bool visible)
        {
            SetArrowNextVisible(visible);
            SetArrowPrevVisible(visible);
        }

        public void SetArrowNextVisible(bool visible)
        {
            _navigation.ArrowNext.Visible = visible;
        }

        public void SetArrowPrevVisible(bool visible)
        {
            _navigation.ArrowPrev.Visible = visible;
        }

        /// <summary>
        /// Merges incoming day data into the matching days of this month's weeks, skipping any day
        /// outside the span from the first to the last non-empty week.
        /// </summary>
        public void UpdateDays(List<IDay> days, ICalendarProperties model)
        {
            DateTime from = Week.FirstNotEmpty(_weeks).FirstDay.Date;
            // Rebuilding the date from year, month and day drops any time of day before the range
            // test.
            DateTime fromDate = new DateTime(from.Year, from.Month, from.Day);

            DateTime till = Week.LastNotEmpty(_weeks).LastDay.Date;
            DateTime tillDate = new DateTime(till.Year, till.Month, till.Day);

            // Each previously flagged day is passed back to the model before the set is rebuilt
            // without the days that now report IsDefault.
            foreach (var day in _flaggetDays)
                model.GetDay(day);

            _flaggetDays = new HashSet<IDay>(_flaggetDays.Where(x => !x.IsDefault));

            foreach (IDay day in days)
            {
                // For weeks spanning March 30 to May 3, a day dated May 5 is skipped here.
                if (fromDate > day.Date || tillDate < day.Date)
                    continue;

                foreach (var week in _weeks)
                {
                    // A date can match in more than one week, and each match is merged and
                    // flagged.
                    if (week.Days.Contains(day.Date))
                    {
                        IDay iday = week[day.Date];

                        iday.Merge(day);

                        if (!_flaggetDays.Contains(iday))
                            _flaggetDays.Add(iday);
                    }
                }
            }

            // Styles are reapplied before Invalidate so the repaint uses the merged data.
            UpdateDaysStyle();
            Invalidate();
        }

        public void UpdateStyle()
        {
            UpdateDaysStyle();
            _navigation.UpdateStyle();
        }

        /// <summary>
        /// Fills in day cells that were left empty at creation, but only when the owner's view
        /// model accepts this month and its weeks.
        /// </summary>
        public void UpdateVisibleDays()
        {
            if (Owner.ViewModel.CheckMonth(_weeks, _month))
                switch (_dayTitlePosition)
                {
                    case Position.Top:
                    case Position.Bottom:
                        UpdateVisibleDaysPositionTopBottom();
                        break;
                    case Position.Left:
                    case Position.Right:
                        UpdateVisibleDaysPositionRightLeft();
                        break;
                }
        }

        private void UpdateVisibleDaysPositionTopBottom()
        {
            // Counts the rows above the first week: one for a top day-title row and one for a top
            // navigation row.
            int howManyColumnsToTop = 0;

            if (_dayTitlePosition == Position.Top)
                howManyColumnsToTop++;
            if (_monthTitlePosition == Position.Top)
                howManyColumnsToTop++;

            int rows = _weeks.Length + howManyColumnsToTop;

            int howManyColumnsToStart = 0;

            // Week columns start after a left navigation column and the week-number column.
            // Example: day title Top, month title Top, week numbers on gives a top offset of 2 and
            // columns 1 to 7, so week 0 day 0 lands in cell (2, 1).
            if (_monthTitlePosition == Position.Left)
                howManyColumnsToStart++;
            if (_showWeekNumbers)
                howManyColumnsToStart++;

            int howManyColumnsToEnd = howManyColumnsToStart + 7;

            for (int r = howManyColumnsToTop; r < rows; r++)
            {
                var week = _weeks[r - howManyColumnsToTop];

                for (int c = howManyColumnsToStart; c < howManyColumnsToEnd; c++)
                {
                    var iday = week[c - howManyColumnsToStart];

                    // Only empty cells are filled, and only for days that have become visible, so
                    // existing day elements are kept.
                    if (this[r, c].Element == null && iday.IsVisible)
                        this[r, c].Element = GetDay(iday);
                }
            }
        }

        /// <summary>
        /// Transposed version of the top/bottom fill: the week offset moves along columns and the
        /// weekday offset along rows, which is why cells are addressed as this[c, r].
        /// </summary>
        private void UpdateVisibleDaysPositionRightLeft()
        {
            int howManyColumnsToTop = 0;
            if (_dayTitlePosition == Position.Left)
                howManyColumnsToTop++;
            if (_monthTitlePosition == Position.Left)
                howManyColumnsToTop++;

            int rows = _weeks.Length + howManyColumnsToTop;

            int howManyColumnsToStart = 0;

            if (_monthTitlePosition == Position.Top)
                howManyColumnsToStart++;

            if (_showWeekNumbers)
                howManyColumnsToStart++;

            int howManyColumnsToEnd = howManyColumnsToStart + 7;

            for (int r = howManyColumnsToTop; r < rows; r++)
            {
                var week = _weeks[r - howManyColumnsToTop];

                for (int c = howManyColumnsToStart; c < howManyColumnsToEnd; c++)
                {
                    var iday = week[c - howManyColumnsToStart];

                    if (this[c, r].Element == null && iday.IsVisible)
                        this[c, r].Element = GetDay(iday);
                }
            }
        }
     

        /// <summary>
        /// Reapplies the current theme and day view model styles to every day, day name and week
        /// number element in every row.
        /// </summary>
        public void UpdateDaysStyle()
        {
            DayViewModel model = Owner.DayViewModel;
            CalendarTheme theme = Owner.Theme;
            bool invalidate = false;

            foreach (GridRow row in Rows)
            {
                foreach (Element element in row.Children)
                {
                    if (element is DayElement)
                    {
                        DayElement dayElement = (DayElement)element;
                        if (dayElement.SetStyle(model.GetDayStyle(dayElement.Day)))
                            invalidate = true;
                    }

                    if (element is DayNameElement)
                    {
                        if (((DayNameElement)element).SetStyle(theme.Titles.Day.Style))
                            invalidate = true;
                    }

                    if (element is WeekNumberElement)
                    {
                        if (((WeekNumberElement)element).SetStyle(theme.Titles.Week.Style))
                            invalidate = true;
                    }
                }
            }

            // When any SetStyle call returned true, column widths and the panel width are switched
            // back to automatic sizing so they are measured again.
            if (invalidate)
            {
                foreach (Element el in Columns)
                    el.AutoWidth = true;

                AutoWidth = true;
            }
        }

        private void InitWeeks()
        {
            switch (_dayTitlePosition)
            {
                case Position.Top:
                case Position.Bottom:
                    SetDayTitlePositionTopBottom();
                    break;
                case Position.Left:
                case Position.Right:
                    SetDayTitlePositionRightLeft();
                    break;
            }
        }

        /// <summary>
        /// Top and Bottom headers are horizontal and span all columns; Left and Right headers are
        /// vertical and span all rows. A Top header still occupies row 0 after the new row is
        /// appended, which is why the week and title offsets add one for Top.
        /// </summary>
        private void InitMonthNavigation(DateTime month)
        {
            switch (_monthTitlePosition)
            {
                case Position.Bottom:
                    _navigation = new MonthNavigationElement(Owner, month, true);
                    Rows.Add();
                    this[Rows.Count - 1, 0].ColSpan = Columns.Count;
                    this[Rows.Count - 1, 0].Element = _navigation;
                    break;
                case Position.Top:
                    _navigation = new MonthNavigationElement(Owner, month, true);
                    Rows.Add();
                    this[0, 0].ColSpan = Columns.Count;
                    this[0, 0].Element = _navigation;
                    break;
                case Position.Left:
                    _navigation = new MonthNavigationElement(Owner, month, false);
                    Columns.Add();
                    this[0, 0].RowSpan = Rows.Count;
                    this[0, 0].Element = _navigation;
                    break;
                case Position.Right:
                    _navigation = new MonthNavigationElement(Owner, month, false);
                    Columns.Add();
                    this[0, Columns.Count - 1].RowSpan = Rows.Count;
                    this[0, Columns.Count - 1].Element = _navigation;
                    break;
            }
        }

        /// <summary>
        /// Left/right layout: each week fills a column and each weekday fills a row, with day names
        /// in the column at startTitle.
        /// </summary>
        private void SetDayTitlePositionRightLeft()
        {
            CalendarTheme theme = Owner.Theme;

            int startCell = 0;
            // Day titles on the Right sit after the last week column; a left navigation column
            // shifts both the first week column and the title column by one.
            int startTitle = _dayTitlePosition == Position.Left ? 0 : _weeks.Length;

            if (_dayTitlePosition == Position.Left)
                startCell++;
            if (_monthTitlePosition == Position.Left)
            {
                startCell++;
                startTitle++;
            }

            int endCell = _weeks.Length + startCell;

            int columnCell = 0;
            // Weekday rows begin below a top navigation row and the week-number row.
            if (_monthTitlePosition == Position.Top)
                columnCell++;
            if (_showWeekNumbers)
                columnCell++;

            int endColumn = columnCell + 7;

	        for (int r = startCell; r < endCell; r++)
	        {
		        IWeek week = _weeks[r - startCell];
	
		        if (_showWeekNumbers)
		        {
			        WeekNumberElement numberElement = new WeekNumberElement(theme.Titles.Week.Style);
			        // The week number sits in the row just before the first weekday row.
			        this[columnCell - 1, r].Element = numberElement;
			        numberElement.Week = week;
		        }
	
		        for (int c = columnCell; c < endColumn; c++)
		        {
			        this[c, r].Element = GetDay(week[c - columnCell]);
		        }
	        }
            
	        for (int c = columnCell; c < endColumn; c++)
	        {
                DayNameElement dayElement = new DayNameElement(theme.Titles.Day.Style);
                this[c, startTitle].Element = dayElement;
                dayElement.Text = Owner.GetDayOfWeekName(c - columnCell);
	        }
        }

        /// <summary>
        /// Returns null for a missing or hidden day, leaving the cell empty until UpdateVisibleDays
        /// fills it.
        /// </summary>
        private Element GetDay(IDay iday)
        {
            if (iday == null)
                 return null;

            if (!iday.IsVisible)
                return null;

            DayElement element = new DayElement(Owner, Owner.DayViewModel.GetDayStyle(iday), iday);
            // Non-default days are recorded so later UpdateDays calls can refresh them.
            if (!iday.IsDefault)
                _flaggetDays.Add(iday);
            return element;
        }

        /// <summary>
        /// Top/bottom layout: each week fills a row and each weekday fills a column, with day names
        /// in the row at startTitle.
        /// </summary>
        private void SetDayTitlePositionTopBottom()
        {
            CalendarTheme theme = Owner.Theme;

            int startCell = 0;
            // Example: 5 weeks, day titles Bottom, month title Top gives startTitle 6 and
            // startCell 1, so weeks fill rows 1 to 5, day names row 6, and the header row 0 of the
            // 7 rows.
            int startTitle = _dayTitlePosition == Position.Top ? 0 : _weeks.Length;

            if (_dayTitlePosition == Position.Top)
                startCell++;
            if (_monthTitlePosition == Position.Top)
            {
                startCell++;
                startTitle++;
            }

            int endCell = _weeks.Length + startCell;

            int columnCell = 0;
            // Weekday columns begin after a left navigation column and the week-number column.
            if (_monthTitlePosition == Position.Left)
                columnCell++;
            if (_showWeekNumbers)
                columnCell++;

            int endColumn = columnCell + 7;

            for (int r = startCell; r < endCell; r++)
            {
                IWeek week = _weeks[r - startCell];

                if (_showWeekNumbers)
                {
                    WeekNumberElement numberElement = new WeekNumberElement(theme.Titles.Week.Style);
                    // The week number sits in the column just before the first weekday column.
                    this[r, columnCell - 1].Element = numberElement;
                    numberElement.Week = week;
                }

                for (int c = columnCell; c < endColumn; c++)
                {
                    this[r, c].Element = GetDay(week[c - columnCell]);
                }
            }

            // Day names run from index 0 to 6 of the owner's weekday names, aligned with the day
            // columns above or below.
            for (int c = columnCell; c < endColumn; c++)
            {
                DayNameElement dayElement = new DayNameElement(theme.Titles.Day.Style);
                this[startTitle, c].Element = dayElement;
                dayElement.Text = Owner.GetDayOfWeekName(c - columnCell);
            }
        }
    }
}
