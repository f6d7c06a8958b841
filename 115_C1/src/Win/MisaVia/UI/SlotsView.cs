/*
 * Base for views built from time slots. It holds the time ruler, the slots scroll bar, the
 * work-time-only flag and the scrolling done when the view first appears. Subclasses pick the
 * dates through CheckDates, reached from GoToDate's full refresh, or FillDays for an explicit
 * list. Each RefreshData sets _autoScrollOnceOnStart again, and HandleInitialScrolling uses it
 * after layout. It restores the time saved before a time-scale change, or else scrolls to the
 * first visible timed appointment, or else scrolls once to FirstVisibleTime.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.MisaVia;

namespace C1.Win.MisaVia.UI
{
	///<exclude/>
	internal abstract class SlotsView : BaseView
	{
        internal TimeRulerBase _ruler;
        bool _showWorkTimeOnly;
        protected ScrollBarElement _slotsScroll;
        bool _alreadyScrolled = false; // Action occured first time when it's false but then switches it's state (and stops manage slots scrolling)

        protected bool _autoScrollOnceOnStart = true;
        /// <summary>
        /// DateTime.MinValue means no scroll time is waiting to be restored.
        /// </summary>
        DateTime _scrollTimeOnResize = DateTime.MinValue;
        internal SlotsView(ScheduleView owner, DayCollection days) : base(owner, days)
        {
            ((ScrollableControl)owner).ScrollBars = ScrollBars.None;
            _showWorkTimeOnly = owner.ShowWorkTimeOnly;
        }

        internal abstract bool UpdateScrollPosition(MouseEventArgs e);
        protected abstract void CheckDates(DateTime date);

        #region Public properties
        internal bool ShowWorkTimeOnly
        {
            get
            {
                return _showWorkTimeOnly;
            }
            set
            {
                if (_showWorkTimeOnly != value)
                {
                    _showWorkTimeOnly = value;
                    // A full refresh is needed because the visible days and the ruler both depend
                    // on this flag.
                    RefreshData(true);
                }
            }
        }

        public int ScrollPosition
        {
            // Stored negated, as in DayView.AllDayScrollPosition.
            get { return -_slotsScroll.Value; }
            set { _slotsScroll.Value = -value; }
        }
        #endregion

        #region Scrolling for views
        protected void HandleInitialScrolling()
        {
            // Nothing happens until the first grid has a real height, so an early call leaves the
            // pending flags in place.
            if (Grids.Count == 0 || Grids[0].Bounds.Height <= 0)
            {
                return;
            }

            bool timeLineOnly = this is TimeLineView;

            if (_autoScrollOnceOnStart)
            {
                if (_scrollTimeOnResize != DateTime.MinValue)
                {
                    // The view scrolls to the end of the range first and then to the saved time,
                    // so the second scroll reaches it from the far side.
                    Grids[0].ScrollTimeIntoView(LastTime.AddMinutes(-1));
                    Grids[0].ScrollTimeIntoView(_scrollTimeOnResize);

                    _scrollTimeOnResize = DateTime.MinValue;
                    _autoScrollOnceOnStart = false;
                }
                else
                {
                    // Once FirstVisibleTime has been applied, this is false; later refreshes can
                    // then still scroll to an appointment but not to FirstVisibleTime again.
                    _autoScrollOnceOnStart = !_alreadyScrolled;
                    if (Schedule.Settings.AutoScrollToFirstAppointment && _appointments.Count > 0)
                    {
                        _appointments.Sort(AppElement.Compare);
                        foreach (AppElement app in _appointments)
                        {
                            // Timeline views accept any visible appointment, while the other views
                            // skip all-day and multi-day items because those sit outside the time
                            // slots.
                            if (app.Visible && (timeLineOnly || !app.Appointment.IsAllDayOrMultiDay))
                            {
                                Grids[0].ScrollTimeIntoView(app.Appointment.Start);
                                _autoScrollOnceOnStart = false;
                                break;
                            }
                        }
                    }
                }
            }

            if (!_alreadyScrolled && _autoScrollOnceOnStart)
            {
                _autoScrollOnceOnStart = false; // Scroll first visible time regardless of schedule's settings
                if (Schedule.Settings.FirstVisibleTime.TotalMinutes > 0)
                {
                    SlotsGrid grid = Grids[0] as SlotsGrid;
                    Rectangle timeRect = grid.GetTimeRectangle(Schedule.Settings.FirstVisibleTime);

                    if (timeLineOnly == true)
                    {
                        // Right-to-left timelines measure from the right edge: with slots 2000 px
                        // wide and a target slot at left 500, width 50, the position becomes
                        // -1450.
                        if (RightToLeft == true)
                            ScrollPosition = -grid.GetSlotsWidth() + timeRect.Left + timeRect.Width;
                        else
                            ScrollPosition = -timeRect.Left;
                    }
                    else
                        ScrollPosition = -timeRect.Top;

                    // Only this path sets _alreadyScrolled, so FirstVisibleTime is applied at most
                    // once for the life of the view.
                    _alreadyScrolled = true;
                }
                else
                    ScrollTimeIntoView(null);
            }
        }
        #endregion

        #region Days and RefreshData
        protected void FillDays(DateTime[] dates)
        {
            _days = new List<DateTime>();
            foreach (DateTime day in dates)
            {
                DateTime date = day.Date;
                // Dates outside the calendar range are dropped and times are discarded. A DayView
                // with a scale under one day stops after 14 days.
                if (date >= _calendarInfo.FirstDate && date <= _calendarInfo.LastDate)
                {
                    _days.Add(date);
                    if (DayCount >= 14)
                    {
                        if (TimeScale.TotalDays < 1 && this is DayView)
                            break;
                    }
                }
            }
            // An empty result falls back to the calendar's last date, so _days[0] below always
            // exists.
            if (DayCount == 0)
                _days.Add(_calendarInfo.LastDate);
            _days.Sort();
            FirstDate = _days[0];
        }

        internal virtual void ApplyScrollBarElementsStyles()
        {
            Owner.ScrollBarElementStyles.ApplyScrollBarElementStyles(_slotsScroll, true);
        }

        internal override void RefreshData(bool full)
        {
            base.RefreshData(full);

            // This is set after every refresh so the next layout runs the initial scrolling again.
            _autoScrollOnceOnStart = true;
        }
        #endregion

        #region Display methods
        internal override void UpdateFirstDate()
        {
            _ruler.Refresh();
        }

        internal override void ShowDates(DateTime[] dates)
        {
            FillDays(dates);
            // A partial refresh keeps the explicit list instead of calling CheckDates.
            RefreshData(false);
        }

        internal override void GoToDate(DateTime date, bool moveSelectionToDate)
        {
            date = date.Date;
            FirstDate = date;
            // A full refresh lets the subclass's CheckDates build the visible days starting from
            // this date.
            RefreshData(true);

            // #32777
            if (moveSelectionToDate && _days.Contains(date))
            {
                foreach (SlotsGrid grid in Grids)
                {
                    if (grid.ScheduleGroup.IsSelected)
                    {
                        if (grid._selection.Count > 0)
                        {
                            // The selected grid selects the new date, keeping the time of day of
                            // its first selected slot.
                            date = date.Add(grid._selection[0].Start.TimeOfDay);
                        }
                        grid.Select(date, true);
                    }
                }
            }
        }
        #endregion

        #region Resizing
        protected void BeforeRefreshData()
        {
            if (Grids.Count > 0)
            {
                //To determine time scale changed or not
                if (!((SlotsGrid)Grids[0]).TimeScale.Equals(TimeScale))
                {
                    // A zero height means the view has never been laid out, so there is no visible
                    // time to keep.
                    if (Bounds.Height > 0)// it seems not first layout
                        _scrollTimeOnResize = CalculateScrollTimeOnResize();
                }
            }
            Style.BackColor = Schedule.BackColor;

            // Right-to-left is refreshed on every data refresh because LayoutChildren reads it to
            // order the children.
            RightToLeft = Owner.RightToLeft == System.Windows.Forms.RightToLeft.Yes;
        }

        private DateTime CalculateScrollTimeOnResize()
        {
            BaseGrid grid = Grids[0];
            if (grid != null)
            {
                Rectangle gridBounds = grid.GetBounds(this);
                if (gridBounds.Width > 0 && gridBounds.Height > 0)
                {
                    // The probe point is shifted by the scroll origin so it lands 5 px inside the
                    // slot area below the headers. FirstDate is returned when the grid has no size
                    // or no slot is found there.
                    gridBounds.Offset(GetScrollOrigin());
                    CoveredElement visibleSlot = grid.GetSlotAtPoint(new Point(gridBounds.Left + 5, gridBounds.Top + 5)) as CoveredElement;
                    if (visibleSlot != null)
                        return visibleSlot.Start;
                }
            }
            return FirstDate;
        }
        #endregion
    }
}
