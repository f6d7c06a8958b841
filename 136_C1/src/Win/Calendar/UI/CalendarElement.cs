/*
 * Builds, measures and arranges the calendar's grid of month elements and an optional today row,
 * using a view model, a day view model and a theme provider. One handler listens to property
 * changes from the view model, its CalendarInfo and the theme provider, and decides by property
 * name what to do: rebuild the months, refresh certain days, restyle, or re-place the arrow
 * buttons. Update keeps _months, a date-sorted list whose MonthElements are also added to
 * Children, covering the range around CurrentMonth. Layout measures the children, works out how
 * many months and columns fit, and calls Update when that count changes. LayoutChildren then
 * positions the months in rows or columns, and AlignChildren aligns each group and places the
 * today element last. BeginUpdate and EndUpdate defer rebuilding, and Dispose detaches the
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using C1.CalendarView;
using C1.Framework;
using C1.Win.Calendar.Localization;
using System.ComponentModel;
using System.Drawing.Text;

namespace C1.Win.Calendar.UI
{
    internal class CalendarElement: BasePanel, IDisposable
    {
        /// <summary>
        /// Pixel gap between month elements. The same value is added to every cell size in the
        /// layout, fit and auto-size calculations.
        /// </summary>
        private static int CHILD_SPACING = 10;

        /// <summary>
        /// Created only by UpdateTodayRow while ShowToday is true, and stays null until then;
        /// ShowHotkey and IsMnemonic read through it.
        /// </summary>
        private TodayElement _today = null;

        ImageWorkerService _imageWorker;
        ICalendarViewModel _viewModel;
        AltName[] _dayOfWeekNames;
        AltName[] _monthNames;
        /// <summary>
        /// Number of months requested by CalendarDimensions; _realDimensions is the number actually
        /// shown, which Layout limits to what fits.
        /// </summary>
        int _dimensions;
        int _realDimensions;
        /// <summary>
        /// Largest child width and height from the last Layout, including the today element; every
        /// month cell is stepped by these values, not by its own size.
        /// </summary>
        int _maxWidth;
        int _maxHeight;
        int _todayHeight;
        /// <summary>
        /// Months per row in horizontal layout, recomputed by Layout; _maxColumns caps it when
        /// above zero, and zero means no cap.
        /// </summary>
        int _columns;
        int _maxColumns;
        /// <summary>
        /// BeginUpdate nesting depth; Update returns immediately while this is above zero.
        /// </summary>
        int _update;
        bool _verticalOrientationLayout;
        bool _titleNavigation = true;
        /// <summary>
        /// Starts true so that the first Layout refreshes every month's day styles once.
        /// </summary>
        bool _needRaiseDayFormatting = true;
        CalendarThemeProvider _themeProvider;
        DayViewModel _dayViewModel;
        CaptionProvider _captionProvider;
        /// <summary>
        /// Month elements keyed by their month date, so Values[0] is always the earliest month
        /// shown.
        /// </summary>
        SortedList<DateTime, MonthElement> _months;

        public CalendarElement(ICalendarViewModel viewModel, DayViewModel dayModel, CalendarThemeProvider themeProvider) {
            Focusable = true;
            ShowFocusRectangle = false;
            HitTestable = true;
            _update = 0;
            _imageWorker = new ImageWorkerService();

            _dayViewModel = dayModel;

            Style = new C1.Framework.Style();
            _viewModel = viewModel;
            // Set before the handler is attached a few lines below, so this change never reaches
            // ViewModel_PropertyChanged.
            _viewModel.CurrentMonth = DateTime.Now;

            _months = new SortedList<DateTime, MonthElement>(1);

            _captionProvider = new CaptionProvider(_viewModel.CalendarInfo.DateHelper, "");
            _monthNames = _captionProvider.MonthNames;

            _viewModel.PropertyChanged += ViewModel_PropertyChanged;
            _dayOfWeekNames = _viewModel.GetDayOfWeekNames();
            _viewModel.CalendarInfo.PropertyChanged += ViewModel_PropertyChanged;
            // _realDimensions is still 0 here, so the setter stores the count in the view model
            // but skips Update because _months is empty; the first build happens in the Update
            // call at the end.
            RealDimensions = _dimensions = _viewModel.CalendarDimensions;

            // Must be assigned before Update runs, because Update reads Theme through
            // _themeProvider.
            _themeProvider = themeProvider;
            _themeProvider.PropertyChanged += ViewModel_PropertyChanged;
            _columns = 1;
            Update();
        }

        /// <summary>
        /// Detaches the same handler from all three sources and clears _viewModel, so a second call
        /// does nothing.
        /// </summary>
        public void Dispose() {
            if (_viewModel != null) {
                if (_viewModel.CalendarInfo != null) {
                    _viewModel.CalendarInfo.PropertyChanged -= ViewModel_PropertyChanged;
                }
                _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
                _themeProvider.PropertyChanged -= ViewModel_PropertyChanged;
                _viewModel = null;
            }
        }

        /// <summary>
        /// Shared by all three event sources and matched only by property name, so a name from any
        /// source selects the same case; unmatched names are ignored.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                case "AutoSize":
                    Update();
                    break;
                case "PeriodSelectionType":
                    foreach (var month in _months.Values) {
                        month.MonthNavigationElement.PopulateCaption();
                    }
                    break;
                case "TodayFormat":
                    UpdateTodayRow();
                    break;
                case "CaptionFormat":
                    // The format is set first so that MonthNames is regenerated before the full
                    // rebuild uses it.
                    _captionProvider.FormatString = _viewModel.CaptionFormat;
                    _monthNames = _captionProvider.MonthNames;
                    Update(true);
                    break;
                case "Calendar":
                case "CurrentCulture":
                    _dayOfWeekNames = _viewModel.GetDayOfWeekNames();
                    _captionProvider.Update();
                    _monthNames = _captionProvider.MonthNames;
                    Update(true);
                    break;
                case "DisabledDates":
                    // Refreshes only the days for the listed dates in the existing months, with no
                    // rebuild.
                    UpdateDays(_viewModel.CalendarInfo.DisabledDates);
                    break;
                case "AnnuallyBoldedDates":
                    UpdateDays(_viewModel.CalendarInfo.AnnuallyBoldedDates);
                    break;
                case "BoldedDates":
                    UpdateDays(_viewModel.CalendarInfo.BoldedDates);
                    break;
                case "SelectedDates":
                    UpdateDays(_viewModel.CalendarInfo.SelectedDates);
                    break;
                case "DayNameLength":
                case "FirstDayOfWeek":
                    _dayOfWeekNames = _viewModel.GetDayOfWeekNames();
                    Update(true);
                    break;
                case "CalendarDimensions":
                    // Resets both the requested and the shown counts; a later Layout may lower the
                    // shown count again if not all months fit.
                    RealDimensions = _dimensions = _viewModel.CalendarDimensions;
                    Update(true);
                    break;
                case "CurrentMonth":
                case "ShowToday":
                case "ShowWeekNumbers":
                case "MonthTitlePosition":
                case "DayTitlePosition":
                case "CurrentMonthDisplayOffset":
                case "MaxDate":
                case "MinDate":
                    Update(true);
                    break;
                case "ShowArrowButtons":
                    UpdateArrowButtons();
                    break;
                case "RightToLeftLayout":
                case "RightToLeft":
                    UpdateRightToLeft();
                    break;
                case "Styles":
                    Update(true);
                    break;
                case "WorkDays":
                    UpdateStyle();
                    break;
                case "VerticalOrientationLayout":
                    // Only marks the element for re-layout; the existing month elements are
                    // reused.
                    _verticalOrientationLayout = _viewModel.VerticalOrientationLayout;
                    SetDirty();
                    break;
            }
        }

        #region ** overrides

        /// <summary>
        /// Chooses a style source from the dynamic style's name (Day, DayName, WeekNumber or Arrow)
        /// and copies its brushes and colors; any other name falls through to the base, and true
        /// means the style was handled here.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, C1.Framework.Element targetElement) {
            Style s = null;

            if (ds.Name == "Day") {
                // DayFormatting is raised before the border and brushes are copied from s below.
                IDay day = ((DayElement)targetElement).Day;
                s = _dayViewModel.GetDayStyle(day);
                var dayStyle = new DayStyle(s);
                dayStyle.CalendarThemeProvider = ThemeProvider;
                var e = new DayFormattingEventArgs(day.Date, dayStyle);

                RaiseDayFormatting(e);

                ds.Border = s.Border;
            }
            if (ds.Name == "DayName") {
                s = _themeProvider.CurrentTheme.Titles.Day.Style;
                ds.BackImage = s.BackImage;
                // The day-name border uses the theme's bottom border width as its only nonzero
                // side; DayTitlePosition picks which side.
                switch (_viewModel.DayTitlePosition) {
                    case Position.Bottom:
                        ds.Border = new C1.Framework.Thickness(0, s.Border.Bottom, 0, 0);
                        break;
                    case Position.Left:
                        ds.Border = new C1.Framework.Thickness(0, 0, s.Border.Bottom, 0);
                        break;
                    case Position.Right:
                        ds.Border = new C1.Framework.Thickness(s.Border.Bottom, 0, 0, 0);
                        break;
                    case Position.Top:
                        ds.Border = new C1.Framework.Thickness(0, 0, 0, s.Border.Bottom);
                        break;
                }
            }
            if (ds.Name == "WeekNumber") {
                s = _themeProvider.CurrentTheme.Titles.Week.Style;
                // Also keyed on DayTitlePosition, so the week-number border side follows where the
                // day titles sit.
                switch (_viewModel.DayTitlePosition) {
                    case Position.Bottom:
                        ds.Border = new C1.Framework.Thickness(0, 0, s.Border.Bottom, 0);
                        break;
                    case Position.Left:
                        ds.Border = new C1.Framework.Thickness(0, 0, 0, s.Border.Bottom);
                        break;
                    case Position.Right:
                        ds.Border = new C1.Framework.Thickness(0, 0, 0, s.Border.Bottom);
                        break;
                    case Position.Top:
                        ds.Border = new C1.Framework.Thickness(0, 0, s.Border.Bottom, 0);
                        break;
                }
            }
            if (ds.Name == "Arrow") {
                // Arrow styles belong to the ArrowElement that owns the dynamic style; while the
                // target is hot, the Hot sub-style replaces the normal one.
                ArrowElement el = (ArrowElement)ds.Owner;
                if (el.IsNext) {
                    s = _themeProvider.CurrentTheme.NavigationButtons.ArrowNext.Style;
                    if (targetElement.IsHot)
                        s = _themeProvider.CurrentTheme.NavigationButtons.ArrowNext.Style.Hot;
                }
                else {
                    s = _themeProvider.CurrentTheme.NavigationButtons.ArrowPrevious.Style;
                    if (targetElement.IsHot)
                        s = _themeProvider.CurrentTheme.NavigationButtons.ArrowPrevious.Style.Hot;
                }
            }
            if (s != null) {
                ds.BackBrushProvider = s.BackBrushProvider;
                ds.ForeColor = s.ForeColor;
                ds.BorderBrush = s.BorderBrush;
                return true;
            }
            else
                return base.UpdateStyle(ds, targetElement);
        }

        /// <summary>
        /// Runs only while dirty. TodayElement is skipped here and positioned afterwards by
        /// PlaceToday. Each placed child moves the cursor by _maxWidth or _maxHeight plus spacing,
        /// so cells line up on the largest month, and a zero-sized child takes no slot.
        /// </summary>
        protected override void LayoutChildren(Graphics g) {
            // left the default layout - rtl or ltr
            if (IsDirty) {
                Rectangle contentBounds = this.ContentBounds;
                Point point = contentBounds.Location;
                int rowElementsCount = 0;
                ElementList childs = this.Children;

                // if currect layout is RightToLeft - layout element right to left
                if (RightToLeft) {
                    if (_verticalOrientationLayout) {
                        // In right-to-left mode the cursor starts at the right edge, and each
                        // element is placed so that its right edge sits at point.X.
                        point.X += contentBounds.Width;
                        foreach (C1.Framework.Element elem in childs) {
                            if (elem is TodayElement)
                                continue;

                            // if it is the end of the row - return to left side 
                            // depending by vertical or horizontal layout  
                            if (point.Y + _maxHeight + CHILD_SPACING + _todayHeight > contentBounds.Height) {
                                if (rowElementsCount > 0) {
                                    rowElementsCount = 0;
                                    point.X -= _maxWidth + CHILD_SPACING;
                                    point.Y = contentBounds.Y;
                                }
                            }

                            // calculate new element's position
                            elem.Location = new Point(point.X - elem.Width, point.Y);
                            rowElementsCount++;

                            if (elem.Height > 0)
                            {
                                point.Offset(0, _maxHeight + CHILD_SPACING);
                            }
                        }
                    }
                    else {
                        point.X += contentBounds.Width;
                        int right = point.X;

                        foreach (C1.Framework.Element elem in childs) {
                            if (elem is TodayElement)
                                continue;

                            // if it is the end of the row - return to left side 
                            // depending by vertical or horizontal layout  
                            if ((rowElementsCount > 0 && point.X - _maxWidth < contentBounds.X) || (MaxColumns > 0 && rowElementsCount == _columns)) {
                                rowElementsCount = 0;
                                point.Y += _maxHeight + CHILD_SPACING;
                                point.X = right;
                            }

                            // calculate new element's position
                            elem.Location = new Point(point.X - elem.Width, point.Y);
                            rowElementsCount++;

                            if (elem.Width > 0)
                            {
                                point.Offset(-_maxWidth - CHILD_SPACING, 0);
                            }
                        }
                    }
                }
                else {
                    foreach (C1.Framework.Element elem in childs) {
                        if (elem is TodayElement)
                            continue;

                        if (_verticalOrientationLayout) {
                            // if it is the end of the row - return to left side 
                            // depending by vertical or horizontal layout  
                            if (point.Y + _maxHeight + CHILD_SPACING + _todayHeight > contentBounds.Height && rowElementsCount > 0) {
                                rowElementsCount = 0;
                                point.X += _maxWidth + CHILD_SPACING;
                                point.Y = contentBounds.Y;
                            }

                            // calculate new element's position
                            elem.Location = point;
                            rowElementsCount++;

                            if (elem.Height > 0)
                            {
                                point.Offset(0, _maxHeight + CHILD_SPACING);
                            }
                        }
                        else {
                            // if it is the end of the row - return to left side 
                            // depending by vertical or horizontal layout  
                            if ((rowElementsCount > 0 && point.X + _maxWidth > contentBounds.Width) || (MaxColumns > 0 && rowElementsCount == _columns)) {
                                rowElementsCount = 0;
                                point.Y += _maxHeight + CHILD_SPACING;
                                point.X = contentBounds.X;
                            }

                            // calculate new element's position
                            elem.Location = point;
                            rowElementsCount++;

                            if (elem.Width > 0)
                            {
                                point.Offset(_maxWidth + CHILD_SPACING, 0);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Groups the laid-out months into rows (horizontal) or columns (vertical) by comparing
        /// positions, then passes each group to AlignHorizontally or AlignVertically as a start
        /// index and a count.
        /// </summary>
        protected override void AlignChildren(Graphics g) {
            // align elements to the center
            if (HasChildren) {
                Rectangle contentBounds = ContentBounds;
                int count = this.Children.Count;
                if (ViewModel.ShowToday) {
                    // The last child is treated as the today element and left out of the groups;
                    // Inflate with a negative height moves the top down and the bottom up by the
                    // today height each.
                    count = this.Children.Count - 1;
                    contentBounds.Inflate(0, -_today.Height);
                }

                Alignment verticalAlignment = _themeProvider.CurrentTheme.Common.VerticalAlignment;
                Alignment horizontalAlignment = _themeProvider.CurrentTheme.Common.HorizontalAlignment;
                int first = 0, top = this.Children[first].Top, left = this.Children[first].Left;
                for (int i = 0; i < count; i++) {
                    int childTop = this.Children[i].Top;
                    int childLeft = this.Children[i].Left;

                    // A larger Top starts a new row. Example: tops 0, 0, 210 give the groups [0,1]
                    // and [2].
                    if (childTop > top && !_verticalOrientationLayout) {
                        AlignHorizontally(contentBounds, horizontalAlignment, first, i - first);
                        first = i;
                        top = childTop;
                    }
                    // In vertical flow a new column begins when Left grows, or when it shrinks in
                    // right-to-left mode, which matches the direction LayoutChildren moves.
                    if (((childLeft > left && !RightToLeft) || (childLeft < left && RightToLeft)) && _verticalOrientationLayout) {
                        AlignVertically(contentBounds, verticalAlignment, first, i - first);
                        first = i;
                        left = childLeft;
                    }
                }

                // The last group has no following change of position to close it, so it is aligned
                // here.
                if (_verticalOrientationLayout)
                    AlignVertically(contentBounds, verticalAlignment, first, count - first);
                else
                    AlignHorizontally(contentBounds, horizontalAlignment, first, count - first);

                if (ViewModel.ShowToday)
                    PlaceToday();
            }
        }

        /// <summary>
        /// Calculate calendar columns count and update RealDimensions.
        /// </summary>
        /// <param name="g">Graphics element.</param>
        public override void Layout(Graphics g) {
            // Done only on the first Layout, because nothing else sets the flag back to true.
            if (_needRaiseDayFormatting) {
                _needRaiseDayFormatting = false;
                foreach (var month in _months.Values) {
                    month.UpdateDaysStyle();
                }
            }

            _maxWidth = _maxHeight = 0;
            var currentColumns = _columns;
            // The second pass runs only when the first one changed RealDimensions and called
            // Update; it measures the rebuilt children. Otherwise the loop breaks after one pass.
            for (int i = 0; i < 2; i++) {// one for layout-update states, second for actual layout info
                foreach (C1.Framework.Element elem in this.Children) {
                    if (elem.IsDirty) {
                        elem.Layout(g);
                    }

                    _maxWidth = Math.Max(_maxWidth, elem.Width);
                    _maxHeight = Math.Max(_maxHeight, elem.Height);
                    if (elem is TodayElement)
                        _todayHeight = elem.Height;
                }

                var calendarBounds = ContentBounds;
                if (calendarBounds.Width > 0 && calendarBounds.Height > 0 && _maxHeight > 0 && _maxWidth > 0) {
                    CommonStyle commonStyle = Theme.Common;

                    int additionalHeight = commonStyle.Border.Height + commonStyle.Margins.Height + commonStyle.Padding.Height + (ViewModel.ShowToday ? _today.Height : 0);
                    int additionalWidth = commonStyle.Border.Width + commonStyle.Margins.Width + commonStyle.Padding.Width;

                    if (_viewModel.AutoSize) {
                        // AutoSize sizes the control for every requested month. Example: with
                        // MaxColumns 0 the merge width is 4; 6 months give (6+3)/4 = 2 rows and 4
                        // columns, while 3 months give 1 row and 3 columns.
                        int mergeColumns = MaxColumns > 0 ? MaxColumns : 4;
                        int newRows = (_dimensions + mergeColumns - 1) / mergeColumns;
                        _columns = newRows > 1 ? mergeColumns : _dimensions;
                        Size newSize = new Size(((_maxWidth + CHILD_SPACING) * _columns) + additionalWidth, ((_maxHeight + CHILD_SPACING) * newRows) + additionalHeight);
                        SetSize(newSize);

                        // The parent's size follows only when the parent is not docked.
                        if (HostControl.Parent.Dock == System.Windows.Forms.DockStyle.None)
                            HostControl.Parent.Size = newSize;
                    }

                    // Example: height 430, extra height 30, _maxHeight 190 give (430+10-30)/200 =
                    // 2 rows; width 640 and _maxWidth 200 give 650/210 = 3 columns, so min(6, 12)
                    // = 6 months are shown when 12 are requested.
                    int newRealRows = Math.Max(1, (calendarBounds.Height + CHILD_SPACING - additionalHeight) / (_maxHeight + CHILD_SPACING));
                    _columns = Math.Max(1, (calendarBounds.Width + CHILD_SPACING) / (_maxWidth + CHILD_SPACING));
                    if (MaxColumns > 0)
                        _columns = Math.Min(MaxColumns, _columns);
                    int newRealDimensions = Math.Min(newRealRows * _columns, _dimensions);

                    // Also reacts to a column change when MaxColumns is set, because
                    // LayoutChildren wraps rows on _columns only in that case.
                    if ((newRealDimensions != _realDimensions) || ((currentColumns != _columns) && (MaxColumns > 0))) {
                        RealDimensions = newRealDimensions;
                        if (_verticalOrientationLayout)
                            _columns = newRealRows > _realDimensions ? 1 : (_realDimensions + newRealRows - 1) / newRealRows;
                        else
                            _columns = _columns > _realDimensions ? _realDimensions : _columns;

                        Update();
                    }
                    else {
                        if (currentColumns != _columns) {
                            // A column change alone moves where the next arrow belongs, without a
                            // rebuild.
                            UpdateArrowButtons();
                        }

                        break;
                    }
                }
            }

            // Every child, including the today element, is stretched to the widest child's width
            // before the dirty ones are laid out again.
            foreach (C1.Framework.Element elem in this.Children) {
                elem.Width = _maxWidth;
            }

            foreach (C1.Framework.Element elem in this.Children) {
                if (elem.IsDirty) {
                    elem.Layout(g);
                }
            }

            base.Layout(g);
        }

        #endregion

        #region ** public api

        /// <summary>
        /// Forwards to the view model so that DayFormatting handlers can adjust a day's style.
        /// </summary>
        public void RaiseDayFormatting(DayFormattingEventArgs args) {
            ViewModel.OnDayFormatting(args);
        }

        /// <summary>
        /// Ends editing in the first month whose title is being edited; cancel defaults to true.
        /// </summary>
        public void FinishEdit(bool cancel = true) {
            var monthEditing = _months.Values.FirstOrDefault(x => x.MonthNavigationElement.IsEditing);
            if (monthEditing != null)
                monthEditing.MonthNavigationElement.FinishEdit(cancel);
        }

        public bool IsEditing {
            get {
                return _months.Values.Where(x => x.MonthNavigationElement.IsEditing).Count() > 0;
            }
        }

        /// <summary>
        /// Height reserved below the months for the today row, spacing included; it is 0 when
        /// ShowToday is false.
        /// </summary>
        internal int TodayHeight => ViewModel.ShowToday ? _today.Height + CHILD_SPACING : 0;

        internal int MaxHeight => _maxHeight;
        internal int MaxWidth => _maxWidth;

        internal int RealDimensions {
            get {
                return _realDimensions;
            }
            // Also writes the value to ViewModel.RealCalendarDimensions. When months will be
            // dropped, the last month that stays visible (index value - 1) refreshes its visible
            // days, and then the months are rebuilt if any exist.
            set {
                if (_realDimensions != value) {
                    ViewModel.RealCalendarDimensions = _realDimensions = value;
                    if (_months.Count > _realDimensions)
                        _months.Values[_realDimensions - 1].UpdateVisibleDays();
                    if (_months.Count > 0)
                        Update(true);
                }
            }
        }

        internal bool TitleNavigation {
            get {
                return _titleNavigation; 
            }
            set {
                _titleNavigation = value;
            }
        }

        public AltName[] MonthNames => _monthNames;
        public ICalendarViewModel ViewModel => _viewModel;
        public CaptionProvider CaptionProvider => _captionProvider;
        public CalendarTheme Theme => _themeProvider.CurrentTheme;

        public CalendarThemeProvider ThemeProvider => _themeProvider;
        public DayViewModel DayViewModel => _dayViewModel;

        public ICalendarProperties Model => _viewModel.CalendarInfo;
        
        /// <summary>
        /// A change only marks the element dirty; the next Layout recomputes the columns with the
        /// new limit.
        /// </summary>
        public int MaxColumns {
            get {
                return _maxColumns;
            }
            set {
                if (_maxColumns != value) {
                    _maxColumns = value;
                    SetDirty();
                }
            }
        }
        public bool ShowHotkey {
            get {
                return _today.ShowHotkey;
            }
            set {
                _today.ShowHotkey = value;
            }
        }

        #endregion

        #region ** public API internal

        public bool IsMnemonic(char ch) {
            return _today.IsMnemonic(ch);
        }

        /// <summary>
        /// Returns null when the hit element is not a day, such as a title or empty space.
        /// </summary>
        public IDay HitTestDay(Point point) {
            var element = HitTest(point);
            if (element is DayElement)
                return ((DayElement)element).Day;

            return null;
        }

        public IWeek HitTestNumberWeek(Point point) {
            var element = HitTest(point);
            if (element is WeekNumberElement)
                return ((WeekNumberElement)element).Week;

            return null;
        }

        /// <summary>
        /// Indexes the names last read from GetDayOfWeekNames, which are refreshed when the
        /// culture, calendar, first day of the week or name length changes.
        /// </summary>
        public string GetDayOfWeekName(int index) {
            return _dayOfWeekNames[index].ShortName;
        }

        /// <summary>
        /// For vertical titles every character is followed by a newline, including the last; a name
        /// "2024" gives 2, 0, 2 and 4 on separate lines.
        /// </summary>
        public string GetYearName(int year, bool isHorizontal) {
            var yearName = _captionProvider.GetYearName(year);
            if (isHorizontal)
                return yearName;
            else
                return string.Concat(yearName.Select(x => x.ToString() + Environment.NewLine));
        }

        public Image GetArrowImage(string arrow, Color color) {
            return _imageWorker.GetColoredArrow(arrow, color);
        }

        #endregion

        #region ** implementation

        #region ** update calendar

        /// <summary>
        /// Rebuilds this element's style from a clone of the theme's common style, then restyles
        /// each month and the today row.
        /// </summary>
        private void UpdateStyle() {
            Style = Theme.Clone(Theme.Common.Style.Clone());
            foreach (var month in _months.Values) {
                month.UpdateStyle();
            }
            UpdateTodayRow();
        }

        /// <summary>
        /// Maps each date to its IDay once and hands the whole list to every month.
        /// </summary>
        private void UpdateDays(DateTime[] dates) {
            ICalendarProperties calendarInfo = _viewModel.CalendarInfo;
            List<IDay> days = new List<IDay>();
            foreach (DateTime d in dates)
                days.Add(calendarInfo.GetDay(d));

            foreach (MonthElement month in _months.Values)
                month.UpdateDays(days, calendarInfo);
        }

        /// <summary>
        /// Hides the arrows on the first _months.Count children, then shows "previous" on the
        /// earliest month and "next" on one chosen month, depending on where the month titles sit.
        /// </summary>
        private void UpdateArrowButtons() {
            bool showArrows = _viewModel.ShowArrowButtons;
            for (int i = 0; i < _months.Count; i++) {
                MonthElement monthElement = (MonthElement)Children[i];
                monthElement.SetArrowButtonsVisible(false);
            }

            if (!showArrows)
                return;

            _months.Values[0].SetArrowPrevVisible(true);
            int nextArrowElementIndex = 0;
            if (_viewModel.MonthTitlePosition == Position.Bottom || 
                _viewModel.MonthTitlePosition == Position.Top) {
                // With titles on top or bottom, "next" goes on the last month of the first row.
                // Example: 3 columns and 6 months give index 2; 5 columns and 2 months give index
                // 1.
                nextArrowElementIndex = (_columns > _months.Count) ? _months.Count - 1 : _columns - 1;
            }
            else {
                // With titles at the side, "next" goes on the first month of the last row.
                // Example: 7 months in 3 columns give 7 % 3 = 1, so index 6; 6 months give a
                // remainder of 0, treated as 3, so index 3.
                int divPos = _realDimensions % _columns;
                divPos = divPos > 0 ? divPos : _columns;
                nextArrowElementIndex = (_columns < _months.Count) ? _realDimensions - divPos : 0;
            }
            _months.Values[nextArrowElementIndex].SetArrowNextVisible(true);
        }

        private void UpdateRightToLeft() {
            // Right-to-left layout applies only when both view-model flags are set, and a rebuild
            // happens only when the combined value changes.
            bool rightToLeft = _viewModel.RightToLeft && _viewModel.RightToLeftLayout;
            if (rightToLeft != RightToLeft) {
                RightToLeft = rightToLeft;
                Style.RightToLeft = rightToLeft;
                Update(true);
            }
        }

        // Rebuild calendar structure
        private void Update(bool clear = false) {
            // Skipped while inside BeginUpdate/EndUpdate or while the model reports it is busy;
            // EndUpdate runs the deferred rebuild.
            if (_update > 0 || Model.IsBusy)
                return;

            if (clear) {
                _months.Clear();
                // Clearing Children also removes the today element; UpdateTodayRow below adds it
                // back.
                Children.Clear();
            }
            DateTime fromDay = _viewModel.CurrentMonth;
            // Example: CurrentMonth in March, offset 1 and 3 months shown give first in February
            // and last in May, and the add loop stops after February, March and April.
            DateTime first = _viewModel.AddMonths(fromDay, -_viewModel.CurrentMonthDisplayOffset);
            DateTime last = _viewModel.AddMonths(fromDay, _realDimensions - 1);

            // Remove unnecessary elements:
            // we will save monthElement to reduce time for next Update() call
            for (int i = _months.Count - 1; i >= 0; i--) {
                if (_months.Keys[i] < first || _months.Keys[i] > last) {
                    MonthElement elem = _months.Values[i];
                    Children.Remove(elem);
                    _months.RemoveAt(i);
                }
            }

            // Add necessary elements:
            while (_months.Count < _realDimensions) {
                if (!_months.ContainsKey(first)) {
                    MonthElement monthElement = new MonthElement(this, first, _viewModel.GetWeeks(first), _viewModel);
                    Children.Add(monthElement);
                    _months.Add(first, monthElement);
                    monthElement.SetDirty();
                }
                first = _viewModel.FirstDayInMonth(_viewModel.AddMonths(first, 1));
                DateTime nextMonth = _viewModel.FirstDayInMonth(_viewModel.AddMonths(first, 1));
                // Stops when adding a month no longer moves the date, which keeps the loop from
                // running forever.
                if (first == nextMonth)
                    break;
            }
            // Restyling and arrow placement run after the month set is final, because
            // UpdateArrowButtons indexes _months.
            Style = Theme.Clone(Theme.Common.Style.Clone());
            UpdateTodayRow();
            UpdateArrowButtons();
        }
        #endregion
        #region ** prev/next navigation
        public void NextMonth() {
            // The month change is left to the view model; a CurrentMonth change it reports is
            // handled by Update(true) in ViewModel_PropertyChanged.
            _viewModel.NextMonth();
        }

        public void PrevMonth() {
            _viewModel.PrevMonth();
        }

        internal bool IsArrowEnabled(bool isNext) {
            return _viewModel.IsArrowEnabled(isNext);
        }
        #endregion
        #region ** today
        /// <summary>
        /// Place today element. 
        /// To avoid excess recalculations today element does not 
        /// included into childs collection in the LayoutChildren phase.
        /// Thus PlaceToday() executed after all child elements layouted.
        /// </summary>
        private void PlaceToday() {
            // Places the today element below the lowest month row and aligns it as a group of one
            // when the layout is horizontal.
            var contentBounds = ContentBounds;
            int todayTop = 0;//first visible column top position.
            int lastColumn = Children.Count - 1;
            // Takes the largest Top among all children except the last one, which is taken to be
            // the today element.
            for (int i = 0; i < lastColumn; i++)
                if (todayTop < Children[i].Top)
                    todayTop = Children[i].Top;

            var commonStyle = Theme.Common;
            // Half of the common border, margins and padding width. Example: 2 + 4 + 6 = 12 gives
            // an offset of 6, used as the left gap, or as the right gap in right-to-left mode.
            int offset = (commonStyle.Border.Width + commonStyle.Margins.Width + commonStyle.Padding.Width) / 2;
            int x = RightToLeft ? (contentBounds.Location.X + contentBounds.Width - _today.Width - offset) : offset;
            int y = todayTop + _maxHeight + CHILD_SPACING;
            _today.Location = new Point(x, y);

            if (!_verticalOrientationLayout)
                AlignHorizontally(ContentBounds, _themeProvider.CurrentTheme.Common.HorizontalAlignment, lastColumn, 1);        
        }

        /// <summary>
        /// Creates the today element once, with the hotkey hidden; later calls refresh its text and
        /// style, add it back if Update cleared Children, and mark it dirty. When ShowToday is
        /// false the element is removed.
        /// </summary>
        private void UpdateTodayRow() {
            if (ViewModel.ShowToday) {
                if (_today == null) {
                    _today = new TodayElement(ViewModel.TodayText, this);
                    _today.ShowHotkey = false;
                }
                else {
                    _today.Text = ViewModel.TodayText;
                    _today.UpdateStyle();
                }
                if (!Children.Contains(_today))
                    Children.Add(_today);
                _today.SetDirty();
            }
            else {
                Children.Remove(_today);
            }
        }
        #endregion
        #region ** update manager
        /// <summary>
        /// Calls nest; only the EndUpdate that brings the count back to zero triggers a rebuild,
        /// and that rebuild is a full clear.
        /// </summary>
        public void BeginUpdate() {
            _update++;
        }

        public void EndUpdate() {
            _update--;
            if (_update == 0)
                Update(true);
        }
        #endregion

        #endregion

    }
}
