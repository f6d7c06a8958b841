/*
 * Base view for slot layouts that owns a separate slots scroll bar and drives scrolling through
 * its first grid. Each refresh re-arms a one-time scroll. HandleInitialScrolling then restores the
 * time that BeforeRefreshData saved on a scale change. Otherwise it scrolls to the earliest
 * visible appointment when that setting is on. On first layout it falls back to the configured
 * first visible time or a default scroll. FillDays builds the day list from requested dates inside
 * the calendar range, and GoToDate resets the first date, refreshes and can move the selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.MisaVia.UI
{
	internal abstract class SlotsView : BaseView
	{
		internal TimeRulerBase _ruler;

		bool _showWorkTimeOnly;
		protected C1.Framework.ScrollBarElement _slotsScroll;
		bool _isInitialized;
		bool _needScroll = true;
		/// <summary>
		/// DateTime.MinValue means no saved time is pending.
		/// </summary>
		DateTime _firstTimeToScroll = DateTime.MinValue;

		internal abstract bool UpdateScrollPosition(MouseEventArgs e);
		protected abstract void CheckDates(DateTime date);

		internal SlotsView(ScheduleView owner, C1.MisaVia.DayCollection days)
			: base(owner, days)
		{
			// The owner's scroll bars are turned off because this view scrolls with its own
			// _slotsScroll.
			owner.ScrollBars = ScrollBars.None;
			this._showWorkTimeOnly = owner.ShowWorkTimeOnly;
		}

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
					RefreshData(true);
				}
			}
		}

		public int ScrollPosition
		{
			// The bar value is stored negated: a value of -120 reads as 120, and setting 120
			// writes -120.
			get { return -_slotsScroll.Value; }
			set { _slotsScroll.Value = -value; }
		}

		public Size ScrollSize
		{
			get
			{
				Size ss = ((SlotsGrid)Grids[0]).ScrollSize;
				// DayView scrolls vertically, so it takes its width from the view; other layouts
				// scroll horizontally and take the view's height.
				if (this is DayView)
				{
					return new Size(this.ContentBounds.Width, ss.Height);
				}
				else
				{
					return new Size(ss.Width, this.ContentBounds.Height);
				}
			}
		}

		public Rectangle ScrollableRectangle
		{
			get
			{
				Rectangle r = ((SlotsGrid)Grids[0]).ScrollableRectangle;
				if (this is DayView)
				{
					return new Rectangle(r.X, r.Y, this.ContentBounds.Width, r.Height);
				}
				else
				{
					return new Rectangle(r.X, r.Y, r.Width, this.ContentBounds.Height);
				}
			}
		}

		protected void HandleInitialScrolling()
		{
			// Returning early leaves _needScroll set, so a later call after layout retries.
			if (Grids.Count == 0 || Grids[0].Bounds.Height <= 0)
				return;

			bool isTimeLineView = this is TimeLineView;
			if (_needScroll)
			{
				if (_firstTimeToScroll != DateTime.MinValue)
				{
					// Applying time scale change
					Grids[0].ScrollTimeIntoView(LastTime.AddMinutes(-1));
					Grids[0].ScrollTimeIntoView(_firstTimeToScroll);
					_firstTimeToScroll = DateTime.MinValue;
					_needScroll = false;
					return;
				}
				else
					_needScroll = !this._isInitialized;
				if (this.Schedule.Settings.AutoScrollToFirstAppointment && _appointments.Count > 0)
				{
					// After sorting, the first visible appointment is used; day layouts skip
					// all-day and multi-day ones.
					_appointments.Sort(new Comparison<AppElement>(AppElement.Compare));

					foreach (AppElement appElement in _appointments)
					{
						if (appElement.Visible)
						{
							if (isTimeLineView || !appElement.Appointment.IsAllDayOrMultiDay)
							{
								Grids[0].ScrollTimeIntoView(appElement.Appointment.Start);
								_needScroll = false;
								return;
							}
						}
					}
				}
			}

			if (!_isInitialized && _needScroll)
			{
				_needScroll = false;
				if (this.Schedule.Settings.FirstVisibleTime.TotalMinutes > 0)
				{
					// also scroll position depends on RightToLeft
					Rectangle tr = ((SlotsGrid)Grids[0]).GetTimeRectangle(this.Schedule.Settings.FirstVisibleTime);
					// In right-to-left mode the position is set from the slot's right edge: width
					// 2000, Left 400, Width 50 gives -1550. Left-to-right timelines use -Left and
					// day layouts use -Top, and the setter negates the value again.
					if (isTimeLineView)
					{
						if (this.RightToLeft)
							this.ScrollPosition = -((SlotsGrid)Grids[0]).GetSlotsWidth() + tr.Left + tr.Width;
						else
							this.ScrollPosition = -tr.Left;
					}
					else
					{
						this.ScrollPosition = -tr.Top;
					}
					// Only this branch marks the view initialized; the other branch calls
					// ScrollTimeIntoView(null).
					this._isInitialized = true;
				}
				else
					this.ScrollTimeIntoView(null);
			}
		}

		protected void FillDays(DateTime[] dates)
		{
			_days = new List<DateTime>();
			foreach (DateTime d in dates)
			{
				DateTime dt = d.Date;
				if (dt >= _calendarInfo.FirstDate &&
					dt <= _calendarInfo.LastDate)
				{
					_days.Add(dt);
					// In DayView with a scale under one day, collection stops at 14 in-range days,
					// taken in input order before sorting.
					if (DayCount >= 14)
					{
						// More than 12 (+2 for padding) days displayed at a time can negatively affect performance,
						// so apply this limit in DayView when the time scale is less than a day.
						if (TimeScale.TotalDays < 1 && this is DayView)
							break;
					}
				}
			}
			// A fallback day keeps _days[0] valid when no requested date is in range.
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
			// Re-arms the scroll that HandleInitialScrolling performs after this refresh.
			_needScroll = true;
		}

		internal override void UpdateFirstDate()
		{
			_ruler.Refresh();
		}

		internal override void ShowDates(DateTime[] dates)
		{
			FillDays(dates);
			RefreshData(false);
		}

		internal override void GoToDate(DateTime date, bool moveSelectionToDate)
		{
			date = date.Date;
			this.FirstDate = date;
			RefreshData(true);
			// The selection moves only onto a shown day, keeping the first selected slot's time of
			// day.
			if (moveSelectionToDate && _days.Contains(date))
			{
				// move selection to date
				foreach (SlotsGrid grid in this.Grids)
				{
					if (grid.ScheduleGroup.IsSelected)
					{
						if (grid._selection.Count > 0)
						{
							date = date.Add(grid._selection[0].Start.TimeOfDay);
						}
						grid.Select(date, true);
					}
				}
			}
		}

		protected void BeforeRefreshData()
		{
			if (Grids.Count > 0)
			{
				// The scale saved in the grid differs from the view's current one, so the first
				// visible time is saved before the grids are rebuilt.
				if (!((SlotsGrid)Grids[0]).TimeScale.Equals(this.TimeScale))
				{
					if (this.Bounds.Height > 0)
					{
						_firstTimeToScroll = GetFirstVisibleTime();
					}
				}
			}
			this.Style.BackColor = this.Schedule.BackColor;
			this.RightToLeft = ((Control)this.Owner).RightToLeft == System.Windows.Forms.RightToLeft.Yes;
		}

		private DateTime GetFirstVisibleTime()
		{
			BaseGrid grid = Grids[0];
			if (grid != null)
			{
				Rectangle r = grid.GetBounds(this);
				if (r.Width > 0 && r.Height > 0)
				{
					r.Offset(this.GetScrollOrigin());
					// The probe point sits 5 pixels inside the first grid's top-left corner,
					// shifted by the scroll origin; if no slot is found, FirstDate is returned.
					CoveredElement slot = grid.GetSlotAtPoint(new Point(r.Left + 5, r.Top + 5)) as CoveredElement;
					if (slot != null)
					{
						return slot.Start;
					}
				}
			}
			return FirstDate;
		}
	}
}
