/*
 * Base grid for time-slot layouts. It keeps the days shown and the ruler, and it copies the owning
 * view's time scale once, when it is built. Its visible slot elements are indexed by start time in
 * a sorted list. Mouse down starts a selection at the element under the pointer, and a left-button
 * release over this same grid, while its group is selected, continues it. Time lookups scan the
 * sorted slots for one whose span, one time-scale step long, holds the value. Scroll methods hand
 * the element found, or its bounds, to the slots panel, and subclasses supply the selection logic.
 */
using System;
using System.Collections.Generic;
using C1.Win.MisaVia;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.MisaVia.UI
{
	internal abstract class SlotsGrid : BaseGrid
	{
		protected IList<DateTime> _days;
		protected TimeRulerBase _ruler;
		/// <summary>
		/// Fixed at construction, so it can fall behind the owner's scale;
		/// SlotsView.BeforeRefreshData compares the two to detect a scale change.
		/// </summary>
		private TimeSpan _timeScale;

		// columns must be sorted by dates
		protected SortedList<DateTime, CoveredElement> _visibleSlots = new SortedList<DateTime, CoveredElement>();
		/// <summary>
		/// The last entry's Start is what GetLastSelectedInterval reports, and SlotsView.GoToDate
		/// reuses the first entry's time of day.
		/// </summary>
		internal List<TimeSlot> _selection = new List<TimeSlot>();
		internal abstract void Select(DateTime dateTime, bool next);
		internal abstract void StartMouseSelection(CoveredElement coveredElement, MouseButtons button);
		internal abstract void ContinueMouseSelection(CoveredElement coveredElement, MouseButtons button);
		protected C1.Framework.ScrollablePanel _slotsPanel = new C1.Framework.ScrollablePanel();

		internal SlotsGrid(BaseView owner, IList<DateTime> days, TimeRulerBase ruler, ScheduleGroupItem ownerGroup, int rows, int cols)
			: base(owner, rows, cols, ownerGroup)
		{
			this._timeScale = owner.TimeScale;
			this._ruler = ruler;
			this._days = days;
			this.Focusable = true;
			this.HitTestable = true;
			this.ShowFocusRectangle = false;
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			Point p = e.Location;
			CoveredElement column = this._owner.HitTest(p) as CoveredElement;
			this.StartMouseSelection(column, e.Button);
			base.OnMouseDown(e);
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			// The selection continues only if the grid under the release point is this grid, so a
			// drag that ends over another grid leaves this selection alone.
			if (e.Button == MouseButtons.Left && this.ScheduleGroup.IsSelected)
			{
				Point p = e.Location;
				BaseGrid grid = this._owner.GetSelectedGrid(p);
				if (grid != null && grid == this)
				{
					CoveredElement column = this._owner.HitTest(p) as CoveredElement;
					this.ContinueMouseSelection(column, e.Button);
				}
			}
			base.OnMouseUp(e);
		}

		internal TimeSpan TimeScale
		{
			get { return _timeScale; }
		}

		internal DateTime LastTime
		{
			// The last key of the sorted list is the latest visible slot start; with no visible
			// slots the index is -1 and the list throws.
			get { return this._visibleSlots.Keys[this._visibleSlots.Count - 1]; }
		}

		protected virtual bool IsViewAppointment(C1.MisaVia.Appointment app, DateTime date)
		{
			// In work-time mode with start before end, an appointment is hidden if it ends on the
			// date at or before work start, or starts on the date at or after work end. With
			// 9:00–17:00, one ending 8:30 that day is hidden. In the wrapped case, both conditions
			// must hold on the same date. Outside work-time mode, only dates missing from _days
			// are hidden.
			if (_ruler.ShowWorkTimeOnly)
			{
				if (_ci.StartDayTime < _ci.EndDayTime)
				{
					if (app.End.Date == date && app.End.TimeOfDay <= _ci.StartDayTime ||
						app.Start.Date == date && app.Start.TimeOfDay >= _ci.EndDayTime)
					{
						return false;
					}
				}
				else if (app.End.Date == date)
				{
					if (app.End.TimeOfDay < _ci.StartDayTime)
					{
						if (app.Start.Date == date && app.Start.TimeOfDay >= _ci.EndDayTime)
						{
							return false;
						}
					}
				}
			}
			else if(!_days.Contains(date))
			{
				return false;
			}
			return true;
		}

		internal override DateTime? GetLastSelectedInterval()
		{
			if (this._selection.Count > 0)
			{
				return this._selection[this._selection.Count - 1].Start;
			}
			return null;
		}

		internal void ClearSelectedSlots()
		{
			while (_selection.Count > 0)
			{
				// Each slot's Selected flag is cleared before it leaves the list, so no element
				// stays highlighted.
				_selection[0].Selected = false;
				_selection.RemoveAt(0);
			}
		}

		internal int GetSlotsWidth()
		{
			return this._slotsPanel.Width;
		}

		internal Rectangle GetTimeRectangle(TimeSpan time)
		{
			CoveredElement slot = GetTimeUI(time);
			if (slot != null)
			{
				return slot.GetBounds(_slotsPanel);
			}
			// Callers such as EnsureVisibleTime receive Rectangle.Empty when no slot holds the
			// time.
			return Rectangle.Empty;
		}

		internal virtual CoveredElement GetTimeUI(TimeSpan time)
		{
			// Only the time of day is matched, so with several days the earliest date's slot wins;
			// with a 30-minute scale, 9:45 matches the slot starting 9:30.
			TimeSpan ts = _ci.TimeScale;
			foreach (DateTime start in this._visibleSlots.Keys)
			{
				TimeSpan start_ts = start.TimeOfDay;
				if (time >= start_ts && time < start_ts.Add(ts))
				{
					return _visibleSlots[start];
				}
			}
			return null;
		}

		internal virtual CoveredElement GetDateTimeUI(DateTime time)
		{
			TimeSpan ts = _ci.TimeScale;
			foreach (DateTime start in this._visibleSlots.Keys)
			{
				if (time >= start && time < start.Add(ts))
				{
					return _visibleSlots[start];
				}
			}
			return null;
		}

		internal override void ScrollTimeIntoView(DateTime time)
		{
			// Laying out first makes _visibleSlots current before the search; if no slot holds the
			// time, nothing scrolls.
			if (this.IsDirty && this.HostControl != null)
			{
				this.Layout();
			}
			TimeSpan ts = _ci.TimeScale;
			foreach (DateTime start in this._visibleSlots.Keys)
			{
				if (time >= start && time < start.Add(ts))
				{
					this._slotsPanel.ScrollIntoView(_visibleSlots[start]);
					return;
				}
			}
		}

		internal override void EnsureVisibleTime(TimeSpan time)
		{
			Rectangle rect = GetTimeRectangle(time);
			this._slotsPanel.ScrollIntoView(rect);
		}

		internal void SetSlotsScrollPosition(Point point)
		{
			this._slotsPanel.ScrollPosition = point;
		}

		public Size ScrollSize
		{
			get
			{
				return _slotsPanel.ContentElement.Size;
			}
		}

		public Rectangle ScrollableRectangle
		{
			get
			{
				return _slotsPanel.ContentBounds;
			}
		}
	}
}
