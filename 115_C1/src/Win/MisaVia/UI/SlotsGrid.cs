/*
 * Base grid for time-slot views, one per schedule group. It keeps the visible days, a ruler shared
 * with the view, a sorted map from slot start to slot element, and a scrollable panel that hosts
 * those slots. A mouse press starts a selection on the slot under the pointer. A left-button
 * release continues it only when the group is selected and the pointer is still over this grid.
 * Lookups find the slot whose interval from its start to start plus the calendar's TimeScale
 * covers a given time, and the scroll methods move the panel to it.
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
	internal abstract class SlotsGrid : BaseGrid
	{
        protected IList<DateTime> _days;
        protected TimeRulerBase _ruler;
        /// <summary>
        /// Captured when the grid is built; SlotsView.BeforeRefreshData compares it with the view's
        /// current scale to detect a scale change.
        /// </summary>
        TimeSpan _timeScale;

        /// <summary>
        /// Kept in order: the last entry's start is returned by GetLastSelectedInterval, and
        /// SlotsView.GoToDate reuses the first entry's time of day.
        /// </summary>
        internal List<TimeSlot> _selection = new List<TimeSlot>();

        protected SortedList<DateTime, CoveredElement> _visibleSlots = new SortedList<DateTime, CoveredElement>();
        protected ScrollablePanel _slotsPanel = new ScrollablePanel();

        internal SlotsGrid(BaseView owner, IList<DateTime> days, TimeRulerBase ruler, 
            ScheduleGroupItem ownerGroup, int rows, int cols) : base(owner, rows, cols, ownerGroup)
		{
            _timeScale = owner.TimeScale;

            _ruler = ruler;
            _days = days;

            Focusable = true;
            HitTestable = true;

            ShowFocusRectangle = false;
        }

        internal abstract void Select(DateTime dateTime, bool next);
        internal abstract void StartMouseSelection(CoveredElement coveredElement, MouseButtons button);
        internal abstract void ContinueMouseSelection(CoveredElement coveredElement, MouseButtons button);

        internal TimeSpan TimeScale { get { return _timeScale; } }
        /// <summary>
        /// Because the keys are sorted, the last key is the latest slot start; this needs at least
        /// one slot.
        /// </summary>
        internal DateTime LastTime { get { return _visibleSlots.Keys[_visibleSlots.Count - 1]; } }
		
        #region WinForms mouse events
		public override void OnMouseDown(MouseEventArgs e)
		{
            System.Drawing.Point p = e.Location;

            CoveredElement slot = _owner.HitTest(p) as CoveredElement;
            StartMouseSelection(slot, e.Button);

            base.OnMouseDown(e);
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (ScheduleGroup.IsSelected)
                {
                    System.Drawing.Point p = e.Location;
                    BaseGrid grid = _owner.GetSelectedGrid(p);

                    if (grid != null && grid == this) // update selection if in the same grid
                    {
                        CoveredElement element = _owner.HitTest(p) as CoveredElement;
                        ContinueMouseSelection(element, e.Button);
                    }
                }
            }
            base.OnMouseUp(e);
        }
        #endregion

        #region View appointment
        protected virtual bool IsViewAppointment(Appointment app, DateTime date)
        {
            if (_ruler.ShowWorkTimeOnly == true)
            {
                // With work time only, an appointment is hidden for a date when it ends on that
                // date at or before the day's start, or starts on that date at or after the day's
                // end. With overnight hours such as 22:00 to 06:00, it is hidden only when it
                // starts and ends that date between 06:00 and 22:00.
                if (_ci.StartDayTime < _ci.EndDayTime)
                {
                    if (app.End.Date == date && app.End.TimeOfDay <= _ci.StartDayTime ||
                        app.Start.Date == date && app.Start.TimeOfDay >= _ci.EndDayTime)
                            return false;
                }
                else
                {
                    if (app.End.Date == date)
                    {
                        if (app.End.TimeOfDay < _ci.StartDayTime)
                        {
                            if (app.Start.Date == date && app.Start.TimeOfDay >= _ci.EndDayTime)
                                return false;
                        }
                    }
                }
            }
            return true;
        }
		#endregion

        #region Initial scroll position
        internal override DateTime? GetLastSelectedInterval()
        {
            if (_selection.Count > 0)
                return new DateTime?(this._selection[this._selection.Count - 1].Start);
            return null;
        }
        #endregion

        #region Selection
        internal void ClearSelectedSlots()
        {
            while (_selection.Count > 0)
            {
                // Each slot is marked unselected before it is removed, so its drawn state is
                // cleared along with the list.
                _selection[0].Selected = false;
                _selection.RemoveAt(0);
            }
        }
        #endregion

        #region Slots access
        internal int GetSlotsWidth()
        {
            return _slotsPanel.Width;
        }

        internal Rectangle GetTimeRectangle(TimeSpan time)
        {
            // Returns Rectangle.Empty when no slot covers the time, and EnsureVisibleTime passes
            // that on to the panel unchanged.
            CoveredElement ui = GetTimeUI(time);
            if (ui != null)
                return ui.GetBounds(_slotsPanel);
            return Rectangle.Empty;
        }

        internal virtual CoveredElement GetTimeUI(TimeSpan time)
        {
            TimeSpan timeScale = _ci.TimeScale;
            // Only the time of day is compared, so when several days are shown, the slot of the
            // earliest date in key order wins.
            foreach (DateTime key in _visibleSlots.Keys)
            {
                TimeSpan start = key.TimeOfDay;
                if (time >= start && time < start.Add(timeScale))
                    return _visibleSlots[key];
            }
            return null;
        }

        internal virtual CoveredElement GetDateTimeUI(DateTime time)
        {
            TimeSpan timeScale = _ci.TimeScale;
            foreach (DateTime key in _visibleSlots.Keys)
            {
                if (time >= key && time < key.Add(timeScale))
                    return _visibleSlots[key];
            }
            return null;
        }

        internal override void ScrollTimeIntoView(DateTime time)
        {
            // Pending layout is done first so the slot bounds used for scrolling are current; this
            // needs a host control.
            if (IsDirty && HostControl != null)
                Layout();

            TimeSpan timeScale = _ci.TimeScale;
            foreach (DateTime key in _visibleSlots.Keys)
            {
                if (time >= key && time < key.Add(timeScale))
                {
                    _slotsPanel.ScrollIntoView(_visibleSlots[key]);
                    break;
                }
            }
        }

        internal override void EnsureVisibleTime(TimeSpan time)
        {
            Rectangle timeRect = GetTimeRectangle(time);
            _slotsPanel.ScrollIntoView(timeRect);
        }

        internal void SetSlotsScrollPosition(Point point)
        {
            _slotsPanel.ScrollPosition = point;
        }
        #endregion
    }
}
