/*
 * Turns keyboard, mouse and wheel input on a calendar element into day and week selection on the
 * model and month changes on the view model. Handlers work out a target date and pass it to
 * PickDay. PickDay toggles or adds with Control, selects a range from an anchor with Shift or
 * drag, and otherwise selects one day. It then moves the view when the day lies outside the shown
 * range. Control and Shift are tracked from OnKeyDown and OnKeyUp, so both must receive events.
 * Drag starts on the first left-button move and ends on mouse up or leave.
 */
using System;
using System.Windows.Forms;
using C1.Framework;
using C1.CalendarView;

namespace C1.Win.Calendar.UI
{
    internal class CalendarController
    {
        /// <summary>
        /// Set by the first left-button move and cleared on mouse up or leave; while set, PickDay
        /// extends a range.
        /// </summary>
        private bool _dragSelection;
        private ICalendarProperties _model;
        private ICalendarViewModel _viewModel;
        private CalendarElement _presenter;

        public CalendarController(CalendarElement presenter)
        {
            _presenter = presenter;
            _viewModel = presenter.ViewModel;
            _model = presenter.Model;
        }

        public bool DragSelection
        {
            get { return _dragSelection; }
            private set { _dragSelection = value; }
        }

        public DateTime CurrentDay
        {
            get { return ViewModel.CurrentDay; }
            private set { ViewModel.CurrentDay = value; }
        }

        public CalendarElement Presenter
        {
            get { return _presenter; }
        }

        public ICalendarProperties Model
        {
            get { return _model; }
        }

        public ICalendarViewModel ViewModel
        {
            get { return _viewModel; }
        }

        public bool IsHorizontal
        {
            // With day titles above or below, left and right step by day and up and down by week;
            // otherwise the axes swap.
            get { return _viewModel.DayTitlePosition == Position.Top || _viewModel.DayTitlePosition == Position.Bottom; }
        }

        public bool IsRightToLeft
        {
            // Arrow directions flip only when both the layout and the text direction are
            // right-to-left.
            get { return _viewModel.RightToLeftLayout && _viewModel.RightToLeft; }
        }

        public bool IsMnemonic(char ch)
        {
            return _presenter.IsMnemonic(ch);
        }

        public bool ProcessMnemonic(char charCode)
        {
            // Selects today only while hotkeys are shown.
            if (IsMnemonic(charCode) && _presenter.ShowHotkey)
            {
                PickDay(DateTime.Today);
                return true;
            }
            return false;
        }

        public void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Menu:
                    // IsAltPressed blocks key repeat from toggling hotkeys again until OnKeyUp
                    // clears it.
                    if (!IsAltPressed)
                    {
                        _presenter.ShowHotkey = !_presenter.ShowHotkey;
                        IsAltPressed = true;
                    }
                    break;
                case Keys.ShiftKey:
                    IsShiftPressed = true;
                    break;
                case Keys.ControlKey:
                    IsControlPressed = true;
                    break;
                case Keys.Left:
                    if (IsHorizontal)
                        if (IsRightToLeft)
                            PickDay(NextDay);
                        else
                            PickDay(PrevDay);
                    else
                        if (IsRightToLeft)
                            PickDay(NextWeekDay);
                        else
                            PickDay(PrevWeekDay);
                    break;
                case Keys.Right:
                    if (IsHorizontal)
                        if (IsRightToLeft)
                            PickDay(PrevDay);
                        else
                            PickDay(NextDay);
                    else
                        if (IsRightToLeft)
                            PickDay(PrevWeekDay);
                        else
                            PickDay(NextWeekDay);
                    break;
                // Up and Down ignore right-to-left.
                case Keys.Up:
                    if (IsHorizontal)
                        PickDay(PrevWeekDay);
                    else
                        PickDay(PrevDay);
                    break;
                case Keys.Down:
                    if (IsHorizontal)
                        PickDay(NextWeekDay);
                    else
                        PickDay(NextDay);
                    break;
                case Keys.PageUp:
                    // Moves back a month when more days separate CurrentDay from MinDate than
                    // MinDate has left in its month; otherwise jumps to MinDate. Example: MinDate
                    // Jan 10 leaves 21 days; CurrentDay Mar 15 is 64 days on, so Feb 15 is picked.
                    bool currMonth = (CurrentDay - _model.MinDate).Days > (_viewModel.LastDayInMonth(_model.MinDate) - _model.MinDate).Days;
                    PickDay(currMonth ? CurrentDay.AddMonths(-1) : _model.MinDate);
                    break;
                case Keys.PageDown:
                    // Moves forward a month when the days left before MaxDate exceed the length of
                    // the current month; otherwise jumps to MaxDate. Example: CurrentDay Mar 10
                    // and MaxDate Mar 30 give 20, which is not above 31, so Mar 30 is picked.
                    bool nextMonth = (_model.MaxDate - CurrentDay).Days > _viewModel.LastDayInMonth(CurrentDay).Day;
                    PickDay(nextMonth ? CurrentDay.AddMonths(1) : _model.MaxDate);
                    break;
                case Keys.Home:
                    PickDay(new DateTime(CurrentDay.Year, CurrentDay.Month, 1));
                    break;
                case Keys.End:
                    PickDay(_viewModel.LastDayInMonth(CurrentDay));
                    break;
                case Keys.Enter:
                    _presenter.FinishEdit(true);
                    break;
                case Keys.Escape:
                    _presenter.FinishEdit(true);
                    break;
                case Keys.RButton | Keys.MButton | Keys.Back:
                    break;
                case Keys.LButton | Keys.RButton | Keys.MButton | Keys.Back:
                    break;
                case Keys.IMEConvert:
                    break;
                case Keys.IMENonconvert:
                    break;
                case Keys.IMEAccept:
                    break;
                case Keys.IMEModeChange:
                    break;
                case Keys.Space:
                    break;
            }
        }

        public void OnKeyUp(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Menu:
                    IsAltPressed = false;
                    break;
                case Keys.ShiftKey:
                    IsShiftPressed = false;
                    break;
                case Keys.ControlKey:
                    IsControlPressed = false;
                    break;
            }
        }

        public void OnMouseDown(MouseEventArgs e)
        {
            // Only the left button selects. A week number selects its whole week, and the today
            // element picks today before raising its event.
            if (e.Button == MouseButtons.Left)
            {
                Element element = _presenter.HitTest(e.Location);

                if (element is DayElement)
                    PickDay(((DayElement)element).Day);

                if (element is WeekNumberElement)
                    PickWeek(((WeekNumberElement)element).Week);

                if (element is TodayElement)
                {
                    PickDay(DateTime.Today);
                    OnTodayElementClick();
                }
            }
        }

        public void OnMouseUp(object sender, MouseEventArgs e)
        {
            DragSelection = false;
        }

        public void OnMouseMove(object sender, MouseEventArgs e)
        {
            // The first left-button move only starts dragging; later moves pick the day under the
            // pointer, which PickDay then treats as a range extension.
            if(DragSelection)
            {
                IDay day = _presenter.HitTestDay(e.Location);
                if (day != null)
                    PickDay(day);
            }
            else if(e.Button == MouseButtons.Left)
                DragSelection = true;
        }

        public void OnMouseLeave(object sender, EventArgs e)
        {
            DragSelection = false;
        }

        public void OnMouseWheel(MouseEventArgs e)
        {
            // A positive delta goes back one month; zero or negative goes forward. Month
            // arithmetic goes through the model's DateHelper.
            if (e.Delta > 0)
                _viewModel.CurrentMonth = _model.DateHelper.AddMonths(_viewModel.CurrentMonth, -1);
            else
                _viewModel.CurrentMonth = _model.DateHelper.AddMonths(_viewModel.CurrentMonth, 1);
        }

        internal event EventHandler DayElementSelected;

        private void OnTodayElementClick()
        {
            if (DayElementSelected != null)
                DayElementSelected(this, EventArgs.Empty);
        }

        internal event EventHandler TodayElementClick;

        private void OnDayElementSelected()
        {
            if (TodayElementClick != null)
                TodayElementClick(this, EventArgs.Empty);
        }

        internal void PickWeek(IWeek week)
        {
            // A null week is ignored. With Control the week is added to the selection; otherwise
            // it replaces the selection.
            if (week != null)
            {
                if (IsControlPressed)
                    _model.AddSelection(week);
                else
                    _model.SelectWeek(week);
            }

        }

        internal void PickDay(DateTime day)
        {
            // A null result from the model is ignored by the IDay overload.
            PickDay(_model.GetDay(day));
        }

        internal DateTime FirstDay
        {
            get { return _viewModel.FirstDay.Date; }
        }

        internal DateTime LastDay
        {
            get { return _viewModel.LastDay.Date; }
        }

        /// <summary>
        /// Null and disabled days are ignored. CurrentDay is updated before the selection so range
        /// logic can compare it with the previous day.
        /// </summary>
        internal void PickDay(IDay day)
        {
            if (day == null || day.State == DayState.Disabled)
                return;

            DateTime prevDay = CurrentDay;
            CurrentDay = day.Date;

            if (IsControlPressed)
            {
                // Dragging with Control adds days; a single Control click toggles one day.
                if(DragSelection)
                    _model.AddSelection(CurrentDay);
                else
                    _model.SwitchDaySelection(CurrentDay);
            }
            else if (IsShiftPressed || DragSelection)
            {
                DateTime first = FirstSelectedDay;
                DateTime last = LastSelectedDay;
                // The anchor is the selection's last day when the previous day was its first day,
                // or lay inside it after the new day; otherwise it is the first day. Example: Mar
                // 5–10 selected with Mar 5 current, Shift+Right gives prevDay equal to first, so
                // the anchor is Mar 10 and Mar 10 to Mar 6 is selected.
                DateTime start =    prevDay == first ||
                                    (prevDay < last && prevDay > CurrentDay) ? last : first;
                _model.SelectRange(start, CurrentDay);

                // Reads the edge of SelectedDates on the moving side and moves CurrentDay there if
                // the model's range does not end at the requested day.
                if (CurrentDay > start)
                {
                    var range = _model.SelectedDates;
                    DateTime end = range[range.Length - 1];
                    if (CurrentDay != end)
                        CurrentDay = end;
                }
                else
                {
                    var range = _model.SelectedDates;
                    DateTime begin = range[0];
                    if (CurrentDay != begin)
                        CurrentDay = begin;
                }
            }
            else
                _model.SelectDay(CurrentDay);

            // Moves the view to the day's month when the day falls outside the days currently
            // shown.
            if (ViewModel.FirstDay.Date > CurrentDay || ViewModel.LastDay.Date < CurrentDay)
                ViewModel.CurrentMonth = CurrentDay;

            OnDayElementSelected();
        }

        internal void DoKeyDown(Keys key)
        {
            // Lets code drive the same path as real key presses, including the modifier flags.
            OnKeyDown(new KeyEventArgs(key));
        }

        internal void DoKeyUp(Keys key)
        {
            OnKeyUp(new KeyEventArgs(key));
        }

        /// <summary>
        /// Changed only through OnKeyDown and OnKeyUp.
        /// </summary>
        private bool IsAltPressed { get; set; }
        private bool IsShiftPressed { get; set; }
        private bool IsControlPressed { get; set; }

        private DateTime NextWeekDay
        {
            // Stops at MaxDate when seven or fewer days remain. Example: CurrentDay Mar 25 and
            // MaxDate Mar 30 give 5, so Mar 30 is returned.
            get { return (_model.MaxDate - CurrentDay).Days > 7 ? CurrentDay.AddDays(7) : _model.MaxDate; }
        }

        private DateTime PrevWeekDay
        {
            get { return (CurrentDay - _model.MinDate).Days > 7 ? CurrentDay.AddDays(-7) : _model.MinDate; }
        }

        private DateTime NextDay
        {
            // Stays on CurrentDay once it equals MaxDate; the test compares full DateTime values.
            get { return CurrentDay != _model.MaxDate ? CurrentDay.AddDays(1) : CurrentDay; }
        }
        
        private DateTime PrevDay
        {
            get { return CurrentDay != _model.MinDate ? CurrentDay.AddDays(-1) : CurrentDay; }
        }

        private XView XView
        {
            get { return (XView)_presenter.HostControl; }
        }

        private DateTime LastSelectedDay
        {
            get 
            {
                DateTime[] range = _model.SelectedDates;
                // Falls back to CurrentDay when nothing is selected, so a new range is anchored at
                // the current day.
                return range != null && range.Length > 0 ? range[range.Length - 1] : CurrentDay;
            }
        }

        private DateTime FirstSelectedDay
        {
            get
            {
                DateTime[] range = _model.SelectedDates;
                return range != null && range.Length > 0 ? range[0] : CurrentDay;
            }
        }

    }
}
