/*
 * Draws and drives the chart side of a Gantt grid: a header row of up to three timescale tiers,
 * and one task-area cell per task row holding bars, links, progress and deadline markers.
 * InitHeaderInfo turns the visible tiers and the project dates into shared geometry:
 * _minDate/_maxDate, _dayWidth in pixels per day, and a snapped _baseDate with its _xOffset.
 * GetDateX, every rectangle method and every drawing method read that geometry, so it is rebuilt
 * lazily whenever InvalidateHeader has cleared _initialized. Owner-draw and print cells go through
 * DrawHeader for row 0 and DrawTaskArea for the rest. Mouse and key handlers hold the state of
 * several gestures (deadline drag, link drawing, pending bar creation, marquee drag, split) and
 * finish them through command objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using C1.Win.RenvaLin.Printing;

namespace C1.Win.RenvaLin
{
    /// <summary>
    /// Derives from BaseView. Column 0 spans the whole timeline, because InitHeaderInfo sets its
    /// width from the date range, and row 0 is the timescale header.
    /// </summary>
    internal class ChartView : BaseView
	{
		/// <summary>
		/// _lastClickPoint and _lastClickTick keep the previous left press in client pixels and UTC
		/// ticks, so OnMouseDown can detect a double click itself.
		/// </summary>
		private Point _lastClickPoint;
		private long _lastClickTick;
		/// <summary>
		/// Owned by this control: created in AttachGanttView and disposed in Dispose. OnMouseMove
		/// and OnMouseDown start bar drags through it.
		/// </summary>
		private Marquee _marquee;
		private LinkData _linkData;
		/// <summary>
		/// Range of dates the timeline covers. InitHeaderInfo pads it beyond the project range
		/// unless ChartStartDate or ChartFinishDate override it, and CalcDayWidth walks this range.
		/// </summary>
		private DateTime _minDate;
		private DateTime _maxDate;
		/// <summary>
		/// _minUnit is the lowest unit among the visible tiers and _minSt is that tier. _minSt
		/// stays null when every visible tier uses Years, and the Util position helpers then take
		/// its place.
		/// </summary>
		private TimescaleUnits _minUnit;
		private ScaleTier _minSt;
		/// <summary>
		/// Pixels per day: the largest value any visible tier needs. It is 0 when no tier is
		/// visible, and DrawTaskArea then draws only borders.
		/// </summary>
		private double _dayWidth;
		/// <summary>
		/// _baseDate is _minDate snapped down to a boundary of _minUnit, and _baseM0 is its tier
		/// position for units above Weeks (0 otherwise). _xOffset is the pixel distance from
		/// _baseDate to _minDate, so GetDateX maps _minDate to x = 0.
		/// </summary>
		private DateTime _baseDate;
		private double _xOffset;
		private int _baseM0;
		/// <summary>
		/// False after InvalidateHeader. While it is false, drawing and rectangle queries call
		/// InitHeaderInfo first.
		/// </summary>
		private bool _initialized;
		/// <summary>
		/// Set by InvalidateHeader(true) and consumed by InitHeaderInfo, which rebinds the grid
		/// once, unless updating is suppressed.
		/// </summary>
		private bool _dirtyGrid;
		/// <summary>
		/// Hit-test from a press on the empty area of an unscheduled task. OnMouseMove turns it
		/// into a marquee drag after 3 pixels of horizontal movement, and OnMouseUp drops it.
		/// </summary>
		private HitTestChartInfo _waitHt;
		/// <summary>
		/// State of a deadline drag: the task, its notification window, the pending date and the
		/// task's row. A non-null _deadlineTask means a drag is in progress.
		/// </summary>
		private BaseTask _deadlineTask;
		private DragNotification _deadDn;
		private DateTime _newDeadline;
		private C1.Win.BrateTra.Row _deadlineRow;
		/// <summary>
		/// Set when a deadline change is committed, so the next InitHeaderInfo skips its scroll
		/// adjustment once.
		/// </summary>
		private bool _ignoreNextScroll;
		/// <summary>
		/// A non-null _linkSourceTask means the user is drawing a link. _linkTargetTask is the task
		/// under the cursor that may accept it, or null.
		/// </summary>
		private BaseTask _linkSourceTask;
		private BaseTask _linkTargetTask;
		/// <summary>
		/// _gridPoint and _lastPoint hold the link line's ends with the scroll position subtracted,
		/// and OnPaint adds the current scroll back. _lastPoint also stores the press point for
		/// _waitHt.
		/// </summary>
		private Point _gridPoint;
		private Point _lastPoint;
		/// <summary>
		/// False while the mouse is outside the client area in link mode. The line is then not
		/// painted, and releasing the button cancels the link.
		/// </summary>
		private bool _linkPointInClient;
		/// <summary>
		/// _ignoreScrollingAdjust lets a caller keep the current scroll position through one
		/// InitHeaderInfo call, but only after the scroll bar has been positioned once
		/// (_scollBarInitialized).
		/// </summary>
		private bool _ignoreScrollingAdjust;
		private bool _scollBarInitialized;

        internal LinkData LinkData
        {
            get
            {
                return _linkData; 
            }
        }
        internal double DayWidth
        {
            get
            {
                return _dayWidth;
            }
        }
        internal DateTime BaseDate
        {
            get
            {
                return _baseDate;
            }
        }
        /// <summary>
        /// Date at the left edge of the client area: GetDateX inverted, with the scroll offset
        /// included. If ScrollPosition.X = -GetDateX(d), the expression reduces back to d.
        /// </summary>
        internal DateTime LeftDate
        {
            get
            {
                return _baseDate.AddDays((_xOffset - ScrollPosition.X) / _dayWidth);
            }
        }
        internal DateTime RightDate
        {
            get
            {
                return _baseDate.AddDays((ClientSize.Width - ScrollPosition.X) / _dayWidth);
            }
        }
        /// <summary>
        /// When set, these replace the padded range that InitHeaderInfo computes for _minDate and
        /// _maxDate.
        /// </summary>
        internal DateTime? ChartStartDate
        {
            get; set;
        }
        internal DateTime? ChartFinishDate
        {
            get; set;
        }
        internal DateTime MaxDate
        {
            get
            {
                return _maxDate;
            }
        }
        internal DateTime MinDate
        {
            get
            {
                return _minDate;
            }
        }
        internal double XOffset
        {
            get
            {
                return _xOffset;
            }
        }
        /// <summary>
        /// Pending date to scroll to on the next InitHeaderInfo; DateTime.MaxValue means none.
        /// InitHeaderInfo consumes it and resets it to MaxValue.
        /// </summary>
        internal DateTime ScrollDate
        {
            get
            {
                return _scrollDate;
            }
            set
            {
                _scrollDate = value;
            }
        }
        internal TimescaleUnits MinUnit
        {
            get
            {
                return _minUnit;
            }
        }

        /// <summary>
        /// Every InitHeaderInfo call that requests a scroll adjustment clears it again, so a true
        /// value affects one call only.
        /// </summary>
        internal bool IgnoreScrollingAdjust
        {
            get
            {
                return _ignoreScrollingAdjust;
            }
            set
            {
                _ignoreScrollingAdjust = value;
            }
        }

        /// <summary>
        /// Must run before InitHeaderInfo, which ends by calling _linkData.Prepare.
        /// </summary>
        internal override void AttachGanttView(RenvaLin view)
        {
            base.AttachGanttView(view);
            _linkData = new LinkData(this);
            _marquee = new Marquee(this);
        }
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (_marquee != null)
            {
                _marquee.Dispose();
                _marquee = null;
            }
        }

		/// <summary>
		/// Marks the header geometry stale: repaints the header row, drops the working-time cache
		/// (keyed by cell start dates that change with the timescale) and clears _initialized.
		/// dirtyGrid is OR-ed in, so an earlier rebind request survives a later call with false.
		/// </summary>
		internal void InvalidateHeader(bool dirtyGrid)
		{
			Invalidate(GetCellRange(0, 0, 0, Cols.Count - 1));
			_workTimes.Clear();
			_dirtyGrid |= dirtyGrid;
			_initialized = false;
		}
		/// <summary>
		/// Each visible tier adds DefaultRowHeight - 1 pixels, the same step DrawHeader uses
		/// between tiers, and the final border pixel is removed. For DefaultRowHeight 22 and three
		/// visible tiers: 3 × 21 = 63, so 62 is returned. With no visible tier the chart is hidden
		/// and 0 is returned.
		/// </summary>
		internal int UpdateHeaderHeight()
		{
			InvalidateHeader(false);

			int newHeaderHeight = 0;
			Timescale ts = View.Timescale;
			if (ts.TopTier.Visible)
				newHeaderHeight += View.DefaultRowHeight - 1;
			if (ts.MiddleTier.Visible)
				newHeaderHeight += View.DefaultRowHeight - 1;
			if (ts.BottomTier.Visible)
				newHeaderHeight += View.DefaultRowHeight - 1;
			View.ShowChart(newHeaderHeight > 0);

			return Math.Max(0, newHeaderHeight - 1);
		}
		/// <summary>
		/// Uses the project's timescale dates and allows the scroll position to be adjusted.
		/// </summary>
		internal void InitHeaderInfo()
		{
			Project project = View.Project;
			DateTime startDate = project.GetTimescaleStartDate();
			DateTime endDate = project.GetTimescaleFinishDate();

            InitHeaderInfo(startDate, endDate, true);
		}
		/// <summary>
		/// Computes the geometry in a fixed order: units, padded date range, pixels per day, column
		/// width, snapped base and offset, scroll position, then link layout. CalcDayWidth reads
		/// _minDate and _maxDate for calendar tiers, so both must be assigned before it runs.
		/// </summary>
		internal void InitHeaderInfo(DateTime startDate, DateTime endDate, bool scrollingAdjust)
		{
			RenvaLin view = View;
			Project project = view.Project;
			Timescale timescale = view.Timescale;

			//----- find min./max. time units, regardless of visible/hidden
			double d;
			// Two separate choices are made here. minUnit is the lowest enum value among the
			// visible tiers. maxUnit and maxCount come from the visible tier whose span in days
			// (GetUnitWidth) is smallest. For Days×1, Weeks×1 and Months×1 tiers that is Days with
			// count 1.
			double minWidth = 10000; // used for min. unit calculation
			TimescaleUnits minUnit = TimescaleUnits.Years;
			TimescaleUnits maxUnit = TimescaleUnits.Years;
			ScaleTier minSt = null;
			int maxCount = 1;

			ScaleTier st = timescale.BottomTier;
			if (st.Visible)
			{
				if (st.Units < minUnit)
				{
					minUnit = st.Units;
					minSt = st;
				}
				d = GetUnitWidth(st.Units, st.Count);
				if (d < minWidth)
				{
					maxUnit = st.Units;
					maxCount = st.Count;
					minWidth = d;
				}
			}
			st = timescale.MiddleTier;
			if (st.Visible)
			{
				if (st.Units < minUnit)
				{
					minUnit = st.Units;
					minSt = st;
				}
				d = GetUnitWidth(st.Units, st.Count);
				if (d < minWidth)
				{
					maxUnit = st.Units;
					maxCount = st.Count;
					minWidth = d;
				}
			}
			st = timescale.TopTier;
			if (st.Visible)
			{
				if (st.Units < minUnit)
				{
					minUnit = st.Units;
					minSt = st;
				}
				d = GetUnitWidth(st.Units, st.Count);
				if (d < minWidth)
				{
					maxUnit = st.Units;
					maxCount = st.Count;
					minWidth = d;
				}
			}
			// If every visible tier uses Years, minUnit never drops below its start value, and
			// _minSt stays null.
			_minUnit = minUnit;
			_minSt = minSt;

			//----- 
			if (_minSt != null)
				CustomSmallChange = new Size(_minSt.MinWidth, View.DefaultRowHeight);

			//----- update _minDate, _maxDate
			DateTime dt0 = startDate;
			DateTime dt1 = endDate;
			DateTime scrollDate = dt0;
			// Pads the range by 25 of the shortest tier's cells on each side, and opens the view 5
			// cells before the start. Days×1 gives 25 days of padding and a start 5 days early.
			// Weeks×2 gives 350 days and 70 days.
			int n25 = 25 * maxCount;
			int n5 = 5 * maxCount;
			switch (maxUnit)
			{
				case TimescaleUnits.Minutes:
					dt0 = dt0.AddMinutes(-n25);
					dt1 = dt1.AddMinutes(n25);
					scrollDate = scrollDate.AddMinutes(-n5);
					break;
				case TimescaleUnits.Hours:
					dt0 = dt0.AddHours(-n25);
					dt1 = dt1.AddHours(n25);
					scrollDate = scrollDate.AddHours(-n5);
					break;
				case TimescaleUnits.Days:
					dt0 = dt0.AddDays(-n25);
					dt1 = dt1.AddDays(n25);
					scrollDate = scrollDate.AddDays(-n5);
					break;
				case TimescaleUnits.Weeks:
					dt0 = dt0.AddDays(-7 * n25);
					dt1 = dt1.AddDays(7 * n25);
					scrollDate = scrollDate.AddDays(-7 * n5);
					break;
				case TimescaleUnits.ThirdsOfMonths:
					dt0 = dt0.AddDays(-10 * n25);
					dt1 = dt1.AddDays(10 * n25);
					scrollDate = scrollDate.AddDays(-51.0 * maxCount);
					break;
				case TimescaleUnits.Months:
					dt0 = dt0.AddMonths(-n25);
					dt1 = dt1.AddMonths(n25);
					scrollDate = scrollDate.AddMonths(-n5);
					break;
				case TimescaleUnits.Quarters:
					dt0 = dt0.AddMonths(-3 * n25);
					dt1 = dt1.AddMonths(3 * n25);
					scrollDate = scrollDate.AddMonths(-3 * n5);
					break;
				case TimescaleUnits.HalfYears:
					dt0 = dt0.AddMonths(-6 * n25);
					dt1 = dt1.AddMonths(6 * n25);
					scrollDate = scrollDate.AddMonths(-6 * n5);
					break;
				case TimescaleUnits.Years:
					dt0 = dt0.AddYears(-n25);
					dt1 = dt1.AddYears(n25);
					scrollDate = scrollDate.AddYears(-n5);
					break;
			}
			// An explicit ChartStartDate wins; otherwise seconds and sub-second parts are dropped
			// from the padded start.
			DateTime minDate = ChartStartDate.HasValue ? ChartStartDate.Value : new DateTime(dt0.Year, dt0.Month, dt0.Day, dt0.Hour, dt0.Minute, 0);
			_minDate = minDate;

			DateTime maxDate = ChartFinishDate.HasValue ? ChartFinishDate.Value : new DateTime(dt1.Year, dt1.Month, dt1.Day, dt1.Hour, dt1.Minute, 0);
			_maxDate = maxDate;

			//----- update _dayWidth
			double dayWidth = 0.0;
			// Taking the maximum lets every visible tier's cells reach their MinWidth. A tier that
			// needs fewer pixels per day simply gets wider cells.
			st = timescale.TopTier;
			if (st.Visible)
				dayWidth = Math.Max(dayWidth, CalcDayWidth(st));
			st = timescale.MiddleTier;
			if (st.Visible)
				dayWidth = Math.Max(dayWidth, CalcDayWidth(st));
			st = timescale.BottomTier;
			if (st.Visible)
				dayWidth = Math.Max(dayWidth, CalcDayWidth(st));
			// The chart column is then sized to the whole range, rounded up by adding 0.99999
			// before truncating: 10.2 pixels becomes 11.
			_dayWidth = dayWidth;

			//----- update Grid.Cols[0].Width
			Cols[0].Width = (int)((maxDate.Subtract(minDate).TotalDays * dayWidth) + 0.99999);

			//----- 
			int baseM0 = 0;
			DateTime baseDate = minDate;
			if (_minUnit > TimescaleUnits.Weeks)
			{
				if (_minSt != null)
				{
					baseM0 = _minSt.GetPos(minDate);
					baseDate = _minSt.PosToDateTime(baseM0);
				}
				else
				{
					baseM0 = Util.GetTsPos(_minUnit, minDate);
					baseDate = Util.TsPosToDateTime(_minUnit, baseM0);
				}
			}
			else
			{
				switch (_minUnit)
				{
					case TimescaleUnits.Hours:
						baseDate = new DateTime(baseDate.Year, baseDate.Month, baseDate.Day, baseDate.Hour, 0, 0);
						break;
					case TimescaleUnits.Days:
						baseDate = baseDate.Date;
						break;
					case TimescaleUnits.Weeks:
						baseDate = Util.GetFirstDayOfWeek(baseDate, (int)View.CultureInfo.DateTimeFormat.FirstDayOfWeek);
						break;
				}
			}
			_baseM0 = baseM0;
			_baseDate = baseDate;

			// Pixels between the snapped base and minDate; GetDateX subtracts this so minDate maps
			// to x = 0. Example: a week base on Monday, minDate on Wednesday and 10 px/day give
			// _xOffset 20.
			_xOffset = 0.0;
			if (baseDate < minDate)
			{
				_xOffset = (minDate.Subtract(baseDate).TotalDays * dayWidth);
			}

			_initialized = true;

			// A pending _scrollDate replaces the default opening date and is consumed. The link
			// actions set it to the current left edge.
			if (_scrollDate < DateTime.MaxValue)
			{
				scrollDate = _scrollDate;
				_scrollDate = DateTime.MaxValue;
			}

			//----- 
			Point oldSp = ScrollPosition;

			// While updating is suppressed, _dirtyGrid stays set so a later call can rebind.
			if (_dirtyGrid && !view.UpdatingSuppressed)
			{
				_dirtyGrid = false;
				view.Grid.RebindGrid(true);
			}
			// A committed deadline change sets _ignoreNextScroll, so this pass leaves the scroll
			// position alone and only resets the flag.
			if (_ignoreNextScroll)
			{
				_ignoreNextScroll = false;
			}
			else
			{
				if (scrollingAdjust)
				{                    
					// The first adjustment requested with scrollingAdjust happens even if
					// _ignoreScrollingAdjust is set. Setting ScrollPosition.X to
					// -GetDateX(scrollDate) puts scrollDate at the left edge (see LeftDate).
					if (!_ignoreScrollingAdjust || !_scollBarInitialized)
					{
						_scollBarInitialized = true;
						Point sp = oldSp;
						sp.X = -GetDateX(scrollDate);
						ScrollPosition = sp;
					}
					_ignoreScrollingAdjust = false;
				}
			}

			//----- 
			_linkData.Prepare();
		}
		/// <summary>
		/// Approximate length in days of count units, used only to compare tiers. Calendar units
		/// use upper bounds (31-day month, 366-day year), so Months×1 is 31 and Hours×6 is 0.25.
		/// Unknown units give 0.
		/// </summary>
		private static double GetUnitWidth(TimescaleUnits units, int count)
		{
			switch (units)
			{
				case TimescaleUnits.Minutes:
					return count / (24.0 * 60);
				case TimescaleUnits.Hours:
					return count / 24.0;
				case TimescaleUnits.Days:
					return count;
				case TimescaleUnits.Weeks:
					return 7 * count;
				case TimescaleUnits.ThirdsOfMonths:
					return count * 10.34;
				case TimescaleUnits.Months:
					return 31 * count;
				case TimescaleUnits.Quarters:
					return 92 * count;
				case TimescaleUnits.HalfYears:
					return 183 * count;
				case TimescaleUnits.Years:
					return 366 * count;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Linear search of the rows for the one bound to task; Rectangle.Empty when no row shows
		/// it. The result is in scrolled client coordinates and includes reflected children.
		/// </summary>
		internal Rectangle GetTaskRect(BaseTask task)
		{
			foreach (C1.Win.BrateTra.Row row in Rows)
			{
				if (row.DataSource == task)
				{
					BarType bt = task.IdentifyBarType();
					return GetTaskRect(row, task, bt, task.GetStyle(bt));
				}
			}
			return Rectangle.Empty;
		}
		/// <summary>
		/// Empty when the row is null, the view is detached, the control is hidden, or the row is
		/// not bound to a BaseTask.
		/// </summary>
		internal Rectangle GetTaskRect(C1.Win.BrateTra.Row row)
		{
			Rectangle rc = Rectangle.Empty;
			if (row == null || View == null || !Visible)
				return rc;

			BaseTask task = row.DataSource as BaseTask;
			if (task != null)
			{
				BarType bt = task.IdentifyBarType();
				rc = GetTaskRect(row, task, bt, task.GetStyle(bt));
			}
			return rc;
		}

		/// <summary>
		/// Pixel x of a date relative to _minDate, before scrolling, converted from fractional
		/// pixels by Util.DoubleToInt. Example: 10 px/day, base equal to minDate, and dt two and a
		/// half days later gives 25.
		/// </summary>
		internal int GetDateX(DateTime dt)
		{
			return Util.DoubleToInt(dt.Subtract(_baseDate).TotalDays * _dayWidth - _xOffset);
		}
		/// <summary>
		/// Like GetDateX, but moves dt to an edge of its smallest-unit cell according to working
		/// time. That cell is clamped to [minDate, maxDate]. Dates outside that range use the plain
		/// formula.
		/// </summary>
		internal int GetDateX(DateTime dt, DateTime minDate, DateTime maxDate)
		{
			if (dt < minDate || dt > maxDate)
				return Util.DoubleToInt(dt.Subtract(_baseDate).TotalDays * _dayWidth - _xOffset);

			RenvaLin view = View;

			//----- 
			TimescaleUnits unit = _minUnit;
			DateTime dateSt = dt;
			DateTime dateEd = dt;
			if (unit > TimescaleUnits.Weeks)
			{
				if (_minSt != null)
				{
					int pos = _minSt.GetPos(dt);
					dateSt = _minSt.PosToDateTime(pos);
					dateEd = _minSt.PosToDateTime(pos + 1);
				}
				else
				{
					int pos = Util.GetTsPos(unit, dt);
					dateSt = Util.TsPosToDateTime(unit, pos);
					dateEd = Util.TsPosToDateTime(unit, pos + 1);
				}
			}
			else
			{
				switch (unit)
				{
					case TimescaleUnits.Minutes:
						dateSt = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0);
						dateEd = dateSt.AddMinutes(1);
						break;
					case TimescaleUnits.Hours:
						dateSt = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 0);
						dateEd = dateSt.AddHours(1);
						break;
					case TimescaleUnits.Days:
						dateSt = dt.Date;
						dateEd = dateSt.AddDays(1);
						break;
					case TimescaleUnits.Weeks:
						dateSt = Util.GetFirstDayOfWeek(dt, (int)view.CultureInfo.DateTimeFormat.FirstDayOfWeek);
						dateEd = dateSt.AddDays(7);
						break;
                }
			}

			// Clamping keeps the snapped x inside the span that minDate and maxDate bound.
			if (dateSt < minDate)
				dateSt = minDate;
			if (dateEd > maxDate)
				dateEd = maxDate;

			//----- 
			int st = Util.DoubleToInt(dateSt.Subtract(_baseDate).TotalDays * _dayWidth - _xOffset);
			// Checks run in this order. Within half a minute of the cell start, x snaps left. A
			// cell that collapses to one pixel returns its start. No working time from dt to the
			// cell end moves x to the end, and none from the start to dt keeps the start.
			// Otherwise x is the midpoint. Example: day cell at 100..110, dt 17:00, work ending at
			// 17:00 gives 110.
			if (dt.Subtract(dateSt).TotalMinutes < 0.5)
				return st;
			int ed = Util.DoubleToInt(dateEd.Subtract(_baseDate).TotalDays * _dayWidth - _xOffset);
			if (st == ed)
				return st;
			if (!view.Schedule.ContainsWorkingTime(dt, dateEd))
				return ed;
			if (!view.Schedule.ContainsWorkingTime(dateSt, dt))
				return st;
			return ((st + ed) / 2);
		}
		/// <summary>
		/// Union of the entire-task rectangles, reflected children included. entireTask true always
		/// yields at least one rectangle, so rects[0] exists.
		/// </summary>
		internal Rectangle GetTaskRect(C1.Win.BrateTra.Row row, BaseTask task, BarType bt, BarStyle bs)
		{
			BarStyle[] barstyles;
			Rectangle[] rects = GetTaskRects(row, task, bt, bs, true, out barstyles);
			Rectangle rc = rects[0];
			for (int rp = 1; rp < rects.Length; rp++)
			{
				rc = Rectangle.Union(rc, rects[rp]);
			}
			return rc;
		}
		internal Rectangle[] GetTaskRects(C1.Win.BrateTra.Row row, BaseTask task, BarType bt, BarStyle bs, out BarStyle[] barStyles)
		{
			return GetTaskRects(row, task, bt, bs, false, out barStyles);
		}
		/// <summary>
		/// Builds geometry first if it is stale, then shifts the unscrolled rectangles by
		/// ScrollPosition into client coordinates.
		/// </summary>
		internal Rectangle[] GetTaskRects(C1.Win.BrateTra.Row row, BaseTask task, BarType bt, BarStyle bs, bool entireTask, out BarStyle[] barStyles)
		{
			if (!_initialized)	// horizontal scroll bar active
				InitHeaderInfo();
			Rectangle[] rects = GetTaskRectsDirect(row, task, bt, bs, entireTask, out barStyles);

			for (int rp = 0; rp < rects.Length; rp++)
				rects[rp].Offset(ScrollPosition);
			return rects;
		}
		internal Rectangle[] GetTaskRectsDirect(C1.Win.BrateTra.Row row, BaseTask task, BarType bt, BarStyle bs, bool entireTask)
		{
			BarStyle[] barStyles;
			return GetTaskRectsDirect(row, task, bt, bs, entireTask, out barStyles);
		}

		/// <summary>
		/// Builds unscrolled rectangles for one task. barStyles is filled only on the whole-bar
		/// path, index-aligned with the rectangles: the main style, then a faded style per
		/// reflected child. It stays null for milestones and split parts, which DrawTaskArea relies
		/// on to draw slack lines only between parts.
		/// </summary>
		internal Rectangle[] GetTaskRectsDirect(C1.Win.BrateTra.Row row, BaseTask task, BarType bt, BarStyle bs, bool entireTask, out BarStyle[] barStyles)
		{
			barStyles = null;
			List<Rectangle> rects = new List<Rectangle>();
			Rectangle rc = Rectangle.Empty;

			rc.Height = bs.BarHeight;
			// Vertical placement depends on whether any text sits above or below the bar. For
			// manual, auto and duration-only bars, the progress style's texts count as well.
			bool hasTopText = bs.TopText1_ID != 0;
			bool hasBottomText = bs.BottomText1_ID != 0;
			if (bt == BarType.ManualTask || bt == BarType.AutoTask || bt == BarType.DurationOnly)
			{
				BarStyle style = task.GetStyle(BarType.Progress);
				hasTopText |= style.TopText1_ID != 0;
				hasBottomText |= style.BottomText1_ID != 0;
			}
			rc.Y = GetRectY(row, hasTopText, hasBottomText, bs);

			//----- task stretch status
			C1.Win.RenvaLin.Project project = View.Project;
			// Milestones are centred on one date: the finish, else the start, else the project
			// start or finish depending on the schedule direction. halfWidth is the end or start
			// shape width adjusted by the style, and 0 when neither shape is set.
			if (bt == BarType.Milestone || bt == BarType.DurationOnlyMilestone)
			{
				int halfWidth = 0;
				int shape = bs.EndShape;
				if (shape == 0)
					shape = bs.StartShape;
				if (shape > 0)
				{
					halfWidth = bs.AdjustWidth(Preset.OuterShapes[shape].Width);
				}

				if (task.Finish.HasValue)
					rc.X = GetDateX(task.Finish.Value);
				else if (task.Start.HasValue)
					rc.X = GetDateX(task.Start.Value);
				else if (project.ScheduleFrom == ScheduleType.From_PS)
					rc.X = GetDateX(project.GetProjectStartDate());
				else
					rc.X = GetDateX(project.GetProjectFinishDate());
				rc.X -= (halfWidth / 2);

				rc.Width = halfWidth;
				rects.Add(rc);
			}
			else
			{
				// Unsplit tasks, or callers asking for the whole span, get one bar plus reflected
				// children. ScanChildren recurses through all descendants only for a GroupTask.
				if (task.Parts == null || entireTask)
				{
					rects.Add(GetTaskRect(task, bt, rc));

					List<BarStyle> barstyleList = new List<BarStyle>();
					barstyleList.Add(bs);
					ScanChildren(task, bt, rc, rects, barstyleList, task is GroupTask);
					barStyles = barstyleList.ToArray();
				}
				else
				{
                    // PartDates holds start/finish pairs, so its count must be even. Each pair
                    // becomes one rectangle sharing the bar's y and height.
                    for (int pp = 0; pp < task.Parts.PartDates.Count; pp += 2)
					{
						DateTime st = task.Parts.PartDates[pp];
						DateTime ed = task.Parts.PartDates[pp + 1];
						rc.X = GetDateX(st);
						rc.Width = GetDateX(ed) - rc.X;
						rects.Add(new Rectangle(rc.X, rc.Y, rc.Width, rc.Height));
					}
				}
			}
			return rects.ToArray();
		}
		/// <summary>
		/// With scanChildren false, only direct children marked ReflectOnSummary are added. With
		/// true (group tasks), every descendant marked ReflectOnGroup is added at any depth. Each
		/// added rectangle keeps the parent's y and height and gets a cloned style at a third of
		/// its alpha: 255 becomes 85.
		/// </summary>
		private void ScanChildren(BaseTask task, BarType bt, Rectangle rc, List<Rectangle> rcs, List<BarStyle> barstyleList, bool scanChildren)
		{
			foreach (BaseTask child in task.OutlineChildren)
			{
				if (child.ReflectOnSummary && !scanChildren || child.ReflectOnGroup && scanChildren)
				{
					BarType cbt = child.IdentifyBarType();
					BarStyle cbs = child.GetStyle(cbt);
					Rectangle crc = GetTaskRect(child, cbt, rc);
					if (cbt == BarType.Milestone || cbt == BarType.DurationOnlyMilestone)
					{
						int halfWidth = 0;
						int shape = cbs.EndShape;
						if (shape == 0)
							shape = cbs.StartShape;
						if (shape > 0)
						{
							halfWidth = cbs.AdjustWidth(Preset.OuterShapes[shape].Width);
						}
						crc.X -= (halfWidth / 2);
						crc.Width = halfWidth;
					}
					rcs.Add(crc);
					BarStyle nbs = (BarStyle)cbs.Clone();
					nbs.BarColor = Color.FromArgb(cbs.BarColor.A / 3, cbs.BarColor);
					barstyleList.Add(nbs);
				}
				if (scanChildren)
					ScanChildren(child, bt, rc, rcs, barstyleList, scanChildren);
			}
		}
		/// <summary>
		/// Sets only the horizontal extent; rc already carries the y and height. Duration-only bars
		/// have no dates of their own. They are laid forward from the project start, or back from
		/// the project finish, over the task duration using its calendar.
		/// </summary>
		private Rectangle GetTaskRect(BaseTask task, BarType bt, Rectangle rc)
		{
			Project project = View.Project;
			if (bt == BarType.InactiveDurationOnly || bt == BarType.DurationOnly ||
				bt == BarType.DurationOnlyMilestone)
			{
				if (project.ScheduleFrom == ScheduleType.From_PS)
				{
					DateTime start = project.GetProjectStartDate();
					rc.X = GetDateX(start);
					DateTime finish = Util.GetFinish(task.Calendar, View.Schedule, start, task.Duration, task.DurationUnits);
					rc.Width = GetDateX(finish) - rc.X;
				}
				else
				{
					DateTime finish = project.GetProjectFinishDate();
					rc.X = GetDateX(finish);
					DateTime start = Util.GetStart(task.Calendar, View.Schedule, finish, task.Duration, task.DurationUnits);
					rc.Width = rc.X - GetDateX(start);
					rc.X -= rc.Width;
				}
			}
			else
			{
				// With only a finish date, the bar starts there with rc's incoming width of 0,
				// which the floor below raises to 3 pixels; a lone start date behaves the same
				// way.
				if (task.Start.HasValue)
					rc.X = GetDateX(task.Start.Value);
				if (task.Finish.HasValue)
				{
					if (task.Start.HasValue)
						rc.Width = GetDateX(task.Finish.Value) - rc.X;
					else
						rc.X = GetDateX(task.Finish.Value);
				}
			}

			//---- avoid too small bar causing user unable to grab it if the start date is too close to the finish date
			if (rc.Width < 3)
				rc.Width = 3;

			return rc;
		}

		/// <summary>
		/// Pixel width of the completed part of a bar, measured from its start. Bar types without
		/// progress, NaN or zero duration, and zero percent all give 0. Full completion returns the
		/// whole bar width. Otherwise the completed work is turned into a date with the task
		/// calendar and snapped by the ranged GetDateX.
		/// </summary>
		internal int GetProgressWidth(C1.Win.BrateTra.Row row, BaseTask task, BarType bt)
		{
			if (bt != BarType.InactiveDurationOnly && bt != BarType.DurationOnly &&
				bt != BarType.ManualTask && bt != BarType.AutoTask &&
				bt != BarType.ProjectSummary && bt != BarType.SummaryTask &&
				bt != BarType.InactiveSummary && bt != BarType.InactiveTask)
			{
				return 0;
			}
			if (double.IsNaN(task.Duration) || task.Duration == 0 || task.PercentComplete == 0)
			{
				return 0;
			}

			if (!_initialized)	// horizontal scroll bar active
				InitHeaderInfo();

			DateTime start, finish;
			Project project;
			if (bt == BarType.InactiveDurationOnly || bt == BarType.DurationOnly)
			{
				project = View.Project;
				if (project.ScheduleFrom == ScheduleType.From_PS)
				{
					start = project.GetProjectStartDate();
					finish = Util.GetFinish(task.Calendar, View.Schedule, start, task.Duration, task.DurationUnits);
				}
				else
				{
					finish = project.GetProjectFinishDate();
					start = Util.GetStart(task.Calendar, View.Schedule, finish, task.Duration, task.DurationUnits);
				}
			}
			else
			{
				// Bar types other than duration-only are expected to carry both Start and Finish
				// here.
				start = task.Start.Value;
				finish = task.Finish.Value;
			}

			int x0 = GetDateX(start);

			if (task.PercentComplete == 1.0)
				return GetDateX(finish) - x0;

			DateTime dt1 = Util.GetFinish(task.Calendar, View.Schedule, start, task.GetCompletedUnits(), task.DurationUnits);
			return GetDateX(dt1, start, finish) - x0;
		}

		/// <summary>
		/// Returns the bar top in unscrolled coordinates. With text on both sides or neither, the
		/// bar is centred in the row. With only top text, the row splits 3/7 above and 4/7 below,
		/// and the bar is centred in the lower part; with only bottom text it is centred in the
		/// upper 4/7. Example: HeightDisplay 21, BarHeight 9, top text only gives Top + 9 + 1.
		/// </summary>
		internal int GetRectY(C1.Win.BrateTra.Row row, bool hasTopText, bool hasBottomText, BarStyle bs)
		{
			if (!hasTopText && !hasBottomText)
			{
				return (row.Top + (row.HeightDisplay - bs.BarHeight) / 2);
			}
			if (hasTopText && hasBottomText)
			{
				return (row.Top + (row.HeightDisplay - bs.BarHeight) / 2);
			}

			if (hasTopText)
			{
				return row.Top + row.HeightDisplay * 3 / 7 + (row.HeightDisplay * 4 / 7 - bs.BarHeight) / 2; // row.HeightDisplay is divided into 4/3
			}
			if (hasBottomText)
			{
				return row.Top + (row.HeightDisplay * 4 / 7 - bs.BarHeight) / 2; // row.HeightDisplay is divided into 4/3
			}
			return 0;
		}

		/// <summary>
		/// pt is in screen coordinates. Both link ends are stored with the scroll offset removed,
		/// so they stay attached to the grid while the view autoscrolls. A null task leaves link
		/// mode off.
		/// </summary>
		internal void StartLinkMode(BaseTask task, Point pt)
		{
			_linkSourceTask = task;

			if (_linkSourceTask != null)
			{
				_linkPointInClient = true;
				Capture = true;
				UpdateLinkTarget();
				Cursor = Preset.AddLinkCursor;

				Point oldSp = ScrollPosition;

				pt = PointToClient(pt);
				pt.X -= oldSp.X;
				pt.Y -= oldSp.Y;
				_gridPoint = pt;

				pt = PointToClient(Control.MousePosition);
				pt.X -= oldSp.X;
				pt.Y -= oldSp.Y;
				_lastPoint = pt;

				Invalidate();
			}
		}
		/// <summary>
		/// Link state is cleared, the cursor reset and capture released before the command runs.
		/// The link is created only when ok is true and a valid target was found.
		/// </summary>
		private void StopLinkMode(bool ok)
		{
			BaseTask target = _linkTargetTask;
			BaseTask source = _linkSourceTask;

			_linkSourceTask = null;
			_linkTargetTask = null;
			ResetCursor();
			Capture = false;
			if (ok && target != null)
			{
				CreateLinkTaskCommand command = new CreateLinkTaskCommand(View, source, target);
				command.Execute();
			}
			Invalidate();
		}

		/// <summary>
		/// Hit-tests the current mouse position. The hit task becomes the target only if it differs
		/// from the source and CanAddLinkToTask accepts it.
		/// </summary>
		private void UpdateLinkTarget()
		{
			_linkTargetTask = null;
			Point pt = PointToClient(Control.MousePosition);
			HitTestChartInfo ht = new HitTestChartInfo(this, pt.X, pt.Y);
			if (ht.Type != HitTestChartType.None)
			{
				BaseTask task = ht.Task;
				if (task != _linkSourceTask)
				{
					if (CanAddLinkToTask(_linkSourceTask, task, 0))
						_linkTargetTask = task;
				}
			}
		}
		/// <summary>
		/// Decides whether toTask may take fromTask as a predecessor. Ancestor/descendant pairs and
		/// group or alias tasks are refused. The search then walks fromTask's predecessor chain, up
		/// to 10 levels, looking for toTask, which would close a cycle. At depth 10 the search
		/// stops and accepts.
		/// </summary>
		internal bool CanAddLinkToTask(BaseTask fromTask, BaseTask toTask, int depth)
		{
			const int MaxDepth = 10;

			if (depth >= MaxDepth)
				return true;

			//----- cannot be a parent of
			if (fromTask.IsAncestorOf(toTask) || toTask.IsAncestorOf(fromTask) ||
				fromTask is GroupTask || toTask is GroupTask ||
				fromTask is AliasTask || toTask is AliasTask)
			{
				return false;
			}

			//----- cannot be a direct cycle
			int taskID = toTask.ID;
			foreach (Predecessor pred in fromTask.Predecessors)
			{
				if (pred.PredecessorTaskID == taskID)
					return false;
				BaseTask fromPred = pred.PredecessorTask;
				if (fromPred != null)
				{
					if (!CanAddLinkToTask(fromPred, toTask, depth + 1))
						return false;
				}
			}

			//----- cannot be a direct cycle along the top level of a linking
			if (depth == 0)
			{
				// Only the top-level call also rejects a link that toTask already has from
				// fromTask.
				taskID = fromTask.ID;
				foreach (Predecessor pred in toTask.Predecessors)
				{
					if (pred.PredecessorTaskID == taskID)
						return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Adds srcTask as a predecessor of dstTask. In start-scheduled projects a manual
		/// destination has its constraint cleared and is made automatic while the predecessor is
		/// added, then set back to manual. Finish-scheduled projects treat a manual source that way
		/// instead. A manual duration-only task is switched to automatic and straight back to
		/// manual first.
		/// </summary>
		internal void CreateLinkTaskAction(BaseTask srcTask, BaseTask dstTask)
		{
			// Remembers the current left date so the next InitHeaderInfo restores the same view;
			// with zero day width there is no position to remember.
			if (_dayWidth > 0.0)	// horizontal scroll bar active
				_scrollDate = _baseDate.AddDays((_xOffset - ScrollPosition.X) / _dayWidth);

			Predecessor pred = new Predecessor();

			pred.PredecessorTaskID = srcTask.ID;
			if (View.Project.ScheduleFrom == ScheduleType.From_PS)
			{
				if (srcTask.Mode == TaskMode.Manual)
				{
					if (srcTask.IdentifyBarType() == BarType.DurationOnly ||
						srcTask.IdentifyBarType() == BarType.InactiveDurationOnly)
					{
						srcTask.Mode = TaskMode.Automatic;
						srcTask.Mode = TaskMode.Manual;
					}
				}
				if (dstTask.Mode == TaskMode.Automatic)
				{
					dstTask.Predecessors.Add(pred);
				}
				else
				{
					dstTask.ConstraintType = ConstraintType.Default;
					dstTask.ConstraintDate = null;
					dstTask.Mode = TaskMode.Automatic;

					dstTask.Predecessors.Add(pred);

					dstTask.Mode = TaskMode.Manual;
				}
			}
			else
			{
				if (dstTask.Mode == TaskMode.Manual)
				{
					if (dstTask.IdentifyBarType() == BarType.DurationOnly ||
						dstTask.IdentifyBarType() == BarType.InactiveDurationOnly)
					{
						dstTask.Mode = TaskMode.Automatic;
						dstTask.Mode = TaskMode.Manual;
					}
				}
				if (srcTask.Mode == TaskMode.Automatic)
				{
					dstTask.Predecessors.Add(pred);
				}
				else
				{
					srcTask.ConstraintType = ConstraintType.Default;
					srcTask.ConstraintDate = null;
					srcTask.Mode = TaskMode.Automatic;

					dstTask.Predecessors.Add(pred);

					srcTask.Mode = TaskMode.Manual;
				}
			}
			Invalidate();
		}
		/// <summary>
		/// Reverses CreateLinkTaskAction: removes the predecessor entry pointing at srcTask. It
		/// then restores the saved constraint and start or finish date on whichever side was
		/// changed, passing through automatic mode in the same way.
		/// </summary>
		internal void UndoCreateLinkTaskAction(BaseTask srcTask, BaseTask dstTask,
			ConstraintType prevSrcCT, DateTime? prevSrcCD, ConstraintType prevDstCT, DateTime? prevDstCD,
			DateTime? srcStartDate, DateTime? srcFinishDate, DateTime? dstStartDate, DateTime? dstFinishDate)
		{
			if (_dayWidth > 0.0)	// horizontal scroll bar active
				_scrollDate = _baseDate.AddDays((_xOffset - ScrollPosition.X) / _dayWidth);

			foreach (Predecessor pred in dstTask.Predecessors)
			{
				if (pred.PredecessorTaskID == srcTask.ID)
				{
					// Only the first match is removed, and the loop ends right after the removal.
					dstTask.Predecessors.Remove(pred);
					break;
				}
			}
			if (View.Project.ScheduleFrom == ScheduleType.From_PS)
			{
				if (srcTask.Mode == TaskMode.Manual)
				{
					if (srcTask.IdentifyBarType() == BarType.DurationOnly ||
						srcTask.IdentifyBarType() == BarType.InactiveDurationOnly)
					{
						srcTask.Mode = TaskMode.Automatic;
						srcTask.Mode = TaskMode.Manual;
						srcTask.Start = srcStartDate;
					}
				}
				if (dstTask.Mode == TaskMode.Manual)
				{
					dstTask.ConstraintType = prevDstCT;
					dstTask.ConstraintDate = prevDstCD;
					dstTask.Mode = TaskMode.Automatic;
					dstTask.Mode = TaskMode.Manual;
					dstTask.Start = dstStartDate;
				}
			}
			else
			{
				if (dstTask.Mode == TaskMode.Manual)
				{
					if (dstTask.IdentifyBarType() == BarType.DurationOnly ||
						dstTask.IdentifyBarType() == BarType.InactiveDurationOnly)
					{
						dstTask.Mode = TaskMode.Automatic;
						dstTask.Mode = TaskMode.Manual;
						dstTask.Finish = dstFinishDate;
					}
				}
				if (srcTask.Mode == TaskMode.Manual)
				{
					srcTask.ConstraintType = prevSrcCT;
					srcTask.ConstraintDate = prevSrcCD;
					srcTask.Mode = TaskMode.Automatic;
					srcTask.Mode = TaskMode.Manual;
					srcTask.Finish = srcFinishDate;
				}
			}
			Invalidate();
		}

		/// <summary>
		/// Only raises the view's splitting flag. The next left press on a task in OnMouseDown
		/// performs the split; Escape or a press elsewhere cancels it.
		/// </summary>
		internal void SplitTask()
		{
			View.SplittingTask = true;
		}

        /// <summary>
        /// Pixels per day a tier needs for each of its cells to reach MinWidth. Fixed units divide
        /// directly: Hours×2 at MinWidth 20 gives 20 × 24 / 2 = 240, and Weeks×1 at 35 gives 5.
        /// Calendar units walk every cell between _minDate and _maxDate and keep the largest
        /// MinWidth/days. A 28-day February at MinWidth 56 gives 2, beating 1.8 for 31-day months.
        /// </summary>
        internal double CalcDayWidth(ScaleTier st)
        {
            double dayWidth;

            TimescaleUnits selectedUnit = st.Units;
            switch (selectedUnit)
            {
                case TimescaleUnits.Minutes:
                    dayWidth = st.MinWidth * 24.0 * 60.0 / st.Count;
                    break;
                case TimescaleUnits.Hours:
                    dayWidth = st.MinWidth * 24.0 / st.Count;
                    break;
                case TimescaleUnits.Days:
                    dayWidth = (double)st.MinWidth / st.Count;
                    break;
                case TimescaleUnits.Weeks:
                    dayWidth = (double)st.MinWidth / (st.Count * 7);
                    break;
                default:
                    {
                        dayWidth = 0.0;
                        DateTime dt0 = _minDate;
                        int pos0;
                        int pos1;
                        DateTime dt1;
                        pos0 = st.GetPos(dt0);
                        dt1 = st.PosToDateTime(pos0);
                        // If _minDate falls inside a cell, the first cell is aligned to end at the
                        // next boundary and to begin Count positions before that.
                        if (dt1 == dt0)
                            pos1 = pos0 + st.Count;
                        else
                        {
                            pos1 = pos0 + 1;
                            pos0 = pos1 - st.Count;
                        }
                        dt1 = st.PosToDateTime(pos1);
                        while (dt0 < _maxDate)
                        {
                            int days = st.CountDays(pos0, pos1);
                            double mw0 = (double)st.MinWidth / days;
                            if (dayWidth < mw0)
                                dayWidth = mw0;
                            pos0 = pos1;
                            dt0 = dt1;
                            pos1 += st.Count;
                            dt1 = st.PosToDateTime(pos1);
                        }
                    }
                    break;
            }

            return dayWidth;
        }

        /// <summary>
        /// Draws a calendar-unit tier whose cells vary in length. It starts at the cell containing
        /// _minDate, or the print segment start, shifting x left by the part of that cell before
        /// the start. It then steps one cell of Count positions at a time until x passes the right
        /// edge. Each visible cell goes through View.OnPaintDay, an optional fill, its label and a
        /// one-pixel right border.
        /// </summary>
        internal void DrawFloatingTier(ScaleTier st, Rectangle rc, Brush borderBrush, C1.Win.BrateTra.OwnerDrawCellEventArgs e)
        {
            var isPrintMode = e is OwnerPrintCellEventArgs;
            var printEventArgs = e as OwnerPrintCellEventArgs;

            TimescaleUnits selectedUnit = st.Units;

            // Printing starts at the segment's own date; screen drawing starts at _minDate, which
            // maps to rc.X.
            DateTime dt0 = isPrintMode ? printEventArgs.StartDate : _minDate;
            int pos0;
            int pos1;
            DateTime dt1;
            DateTime dt2;

            pos0 = st.GetPos(dt0);
            dt1 = st.PosToDateTime(pos0);

            double dayWidth = _dayWidth;
            double x0 = rc.X;

            // Understands something that may exceed the min/max dates.
            if (dt0 == dt1)
                pos1 = pos0 + st.Count;
            else
            {
                // For Count 1 the partial first cell is [dt1, next boundary). For larger counts it
                // begins Count - 1 positions earlier, so its end still falls on the next boundary.
                pos1 = pos0 + 1;

                if (st.Count > 1)
                {
                    pos0 = pos1 - st.Count;
                    dt1 = st.PosToDateTime(pos0);
                }

                TimeSpan ts = dt0.Subtract(dt1);
                x0 -= ts.TotalDays * dayWidth;
            }
            // dt2 keeps the first cell start and is passed as the minimum date for printed labels.
            dt2 = dt1;
            dt1 = st.PosToDateTime(pos1);
            Font font = e.Style.Font;
            Color foreColor = e.Style.ForeColor;

            var graphics = !isPrintMode || printEventArgs.BigMetafileForChart == null
                               ? e.Graphics
                               : printEventArgs.BigMetafileForChart;

            double clientRight;
            if (isPrintMode)
            {
                // The last position of one part being printed must be the first position of the other side of the full size part.
                clientRight = rc.Width;
            }
            else
            {
                clientRight = ClientRectangle.Width;
            }

            double lastX0 = x0;
            // The loop stops when x reaches the right edge. It stops earlier once the distance
            // advanced minus the current cell exceeds both the margin (column or print width) and
            // the right edge.
            var margin = isPrintMode ? rc.Width : Cols[0].Width;
            // If the margin is defined and x0 exceeds that value, stop drawing.
            while (x0 < clientRight)
            {
                TimeSpan ts = dt1.Subtract(dt0);
                double x1 = ts.TotalDays * dayWidth;
                double a = x0 - lastX0 - x1; // The width between days.
                if (a > margin && a > clientRight)
                    break;
                double x2 = x1 + x0;
                int iX2 = Util.DoubleToInt(x2);
                // Cells ending at or left of x = 0 are not drawn but still advance x and the
                // dates.
                if (iX2 > 0)
                {
                    int iX0 = Util.DoubleToInt(x0);
                    rc = new Rectangle(iX0, rc.Y, iX2 - iX0, rc.Height);
                    PaintDayEventArgs pe = new PaintDayEventArgs();
                    pe.DateTime = dt0;
                    pe.Date = dt0.Date;
                    pe.Task = null;
                    pe.Graphics = graphics;
                    pe.Rectangle = rc;
                    pe.EndDateTime = dt1;
                    pe.ForeColor = foreColor;
                    pe.Tier = st;
                    View.OnPaintDay(pe);
                    // A fore color returned by the PaintDay handler carries over to the following
                    // cells of this tier.
                    foreColor = pe.ForeColor;
                    if (!pe.BackColor.IsEmpty)
                    {
                        using (Brush bk = new SolidBrush(pe.BackColor))
                        {
                            graphics.FillRectangle(bk, rc);
                        }
                    }

                    if (st.Format.Length > 0)
                    {
                        if (!isPrintMode)
                        {
                            DrawTierText(graphics, dt0, dt1, st, rc, font, foreColor);
                        }
                        else
                        {
                            DrawTierText(graphics, dt0, dt1, st, rc, font, foreColor, dt2, Const.PrintTextFlags);
                        }
                    }

                    // The right border occupies the cell's last pixel column.
                    rc.X = iX2 - 1;
                    rc.Width = 1;
                    graphics.FillRectangle(borderBrush, rc);
                }
                x0 = x2;
                pos0 = pos1;
                dt0 = dt1;
                pos1 += st.Count;
                dt1 = st.PosToDateTime(pos1);
            }
        }
        /// <summary>
        /// Draws a tier with fixed-length units, Minutes through Weeks. The anchor is _minDate
        /// snapped to the unit (hour, day, or the culture's first day of week; minutes are not
        /// snapped), and x moves left by the part snapped off. Each later boundary is computed as
        /// the anchor plus pos units, not by adding to the previous boundary.
        /// </summary>
        internal void DrawFixedTier(ScaleTier st, Rectangle rc, Brush borderBrush, C1.Win.BrateTra.OwnerDrawCellEventArgs e)
        {
            var isPrintMode = e is OwnerPrintCellEventArgs;
            var printEventArgs = e as OwnerPrintCellEventArgs;

            double x0 = rc.X;
            DateTime dt0 = _minDate;
            DateTime dt1 = dt0;
            TimescaleUnits selectedUnit = st.Units;
            double dayWidth = _dayWidth;

            switch (selectedUnit)
            {
                case TimescaleUnits.Hours:
                    dt1 = new DateTime(dt0.Year, dt0.Month, dt0.Day, dt0.Hour, 0, 0);
                    break;
                case TimescaleUnits.Days:
                    dt1 = dt0.Date;
                    break;
                case TimescaleUnits.Weeks:
                    dt1 = Util.GetFirstDayOfWeek(dt0, (int)View.CultureInfo.DateTimeFormat.FirstDayOfWeek);
                    break;
            }
            if (dt1 < dt0)
            {
                TimeSpan ts = dt0.Subtract(dt1);
                x0 -= ts.TotalDays * dayWidth;
                dt0 = dt1;
            }

            Font font = e.Style.Font;
            Color foreColor = e.Style.ForeColor;

            var graphics = !isPrintMode || printEventArgs.BigMetafileForChart == null
                               ? e.Graphics
                               : printEventArgs.BigMetafileForChart;

            double pos = 0;
            double clientRight;
            if (isPrintMode)
            {
                // The last position of one part being printed must be the first position of the other side of the full size part.
                clientRight = rc.Width;
            }
            else
            {
                clientRight = ClientRectangle.Width;
            }

            double x1;

            // For printing, the anchor moves forward by whole multiples of Count units up to the
            // segment date, and x is set so the segment date lands at rc.X. Example: Days×2 with
            // the segment 5.5 days after the anchor gives 2 steps, so the anchor moves 4 days and
            // x0 = rc.X − 1.5 × dayWidth.
            if (isPrintMode)
            {
                var segment = printEventArgs.StartDate;
                TimeSpan ts = segment.Subtract(dt1);
                switch (selectedUnit)
                {
                    case TimescaleUnits.Minutes:
                        var totalMinutes = ts.TotalMinutes;
                        totalMinutes = Math.Floor(totalMinutes / st.Count);
                        ts = new TimeSpan(0, (int) totalMinutes * st.Count, 0);
                        break;
                    case TimescaleUnits.Hours:
                        var totalHours = ts.TotalHours;
                        totalHours = Math.Floor(totalHours / st.Count);
                        ts = new TimeSpan((int) (totalHours * st.Count), 0, 0);
                        break;
                    case TimescaleUnits.Days:
                        var totalDays = ts.TotalDays;
                        totalDays = Math.Floor(totalDays / st.Count);
                        ts = new TimeSpan((int) totalDays * st.Count, 0, 0, 0);
                        break;
                    case TimescaleUnits.Weeks:
                        totalDays = ts.TotalDays / 7;
                        totalDays = Math.Floor(totalDays / st.Count);
                        ts = new TimeSpan((int)totalDays * st.Count * 7, 0, 0, 0);
                        break;
                }

                dt1 = dt1.AddDays(ts.TotalDays);
                dt0 = dt1;

                double r = rc.X - segment.Subtract(dt1).TotalDays * dayWidth;
                x0 = r;
            }


            double lastEndX = x0;
            x1 = isPrintMode ? rc.Width : Cols[0].Width;
            while (x0 < clientRight)
            {
                DateTime dt2 = dt0;
                pos += st.Count;
                switch (selectedUnit)
                {
                    case TimescaleUnits.Minutes:
                        dt0 = dt1.AddDays(pos / (24.0 * 60.0));
                        break;
                    case TimescaleUnits.Hours:
                        dt0 = dt1.AddDays(pos / 24.0);
                        break;
                    case TimescaleUnits.Days:
                        dt0 = dt1.AddDays(pos);
                        break;
                    case TimescaleUnits.Weeks:
                        dt0 = dt1.AddDays(pos * 7.0);
                        break;
                }

                TimeSpan ts = dt0.Subtract(dt2);
                double span = ts.TotalDays * dayWidth;
                double wBetweenDays = x0 - lastEndX - span;
                if (wBetweenDays > x1 && wBetweenDays > clientRight)
                    break;
                double totalW = span + x0;

                int iTotalW = Util.DoubleToInt(totalW);
                // In print mode every cell is processed regardless of its right edge; on screen
                // only cells ending right of 0 are drawn.
                if (iTotalW > 0 || isPrintMode)
                {
                    int ix0 = Util.DoubleToInt(x0);
                    rc = new Rectangle(ix0, rc.Y, iTotalW - ix0, rc.Height);
                    PaintDayEventArgs pe = new PaintDayEventArgs();
                    pe.DateTime = dt2;
                    pe.Date = dt2.Date;
                    pe.Task = null;
                    pe.Graphics = graphics;
                    pe.Rectangle = rc;
                    pe.EndDateTime = dt0;
                    pe.ForeColor = foreColor;
                    pe.Tier = st;
                    View.OnPaintDay(pe);
                    foreColor = pe.ForeColor;
                    if (!pe.BackColor.IsEmpty)
                    {
                        using (Brush bk = new SolidBrush(pe.BackColor))
                        {
                            graphics.FillRectangle(bk, rc);
                        }
                    }

                    if (st.Format.Length > 0)
                    {
                        if (!isPrintMode)
                        {
                            DrawTierText(graphics, dt2, dt0, st, rc, font, foreColor);
                        }
                        else
                        {
                            DrawTierText(graphics, dt2, dt0, st, rc, font, foreColor, dt1, Const.PrintTextFlags);
                        }
                    }

                    rc.X = iTotalW - 1;
                    rc.Width = 1;
                    graphics.FillRectangle(borderBrush, rc);
                }
                x0 = totalW;
            }
        }
        /// <summary>
        /// Screen drawing: labels for dates before _minDate are suppressed.
        /// </summary>
        internal void DrawTierText(Graphics g, DateTime dt0, DateTime dt1, ScaleTier st, Rectangle rc, Font font, Color c)
        {
            DrawTierText(g, dt0, dt1, st, rc, font, c, _minDate, Const.DrawTextFlags);
        }

        /// <summary>
        /// Alignment flags are added to the caller's flags; Justify and unknown values add Default.
        /// Instant picks the labelled date: Start uses the cell start, and End the minute before
        /// the cell end (a month ending 1 Feb 00:00 shows 31 Jan 23:59). Middle uses the midpoint,
        /// found by halving the tick span, and Range uses both ends.
        /// </summary>
        internal void DrawTierText(Graphics g, DateTime dt0, DateTime dt1, ScaleTier st, 
            Rectangle rc, Font font, Color c, 
            DateTime minDate, TextFormatFlags flags)
        {
            #region flags
            if (st.Align == ScaleLabelAlignment.Default)
                flags |= TextFormatFlags.Default;
            else if (st.Align == ScaleLabelAlignment.Center)
                flags |= TextFormatFlags.HorizontalCenter;
            else if (st.Align == ScaleLabelAlignment.Right)
                flags |= TextFormatFlags.Right;
            else
                flags |= TextFormatFlags.Default;
            #endregion flags

            switch (st.Instant)
            {
                case ScaleLabelInstant.Start:
                    {
                        // A Start or Middle label dated before minDate is skipped, so a cell cut
                        // off at the left of the range shows no label.
                        if (dt0 < minDate)
                            return;
                        TextRenderer.DrawText(g, st.FormatValue(dt0), font, rc, c, flags);
                    }
                    break;
                case ScaleLabelInstant.End:
                    {
                        dt1 = dt1.AddMinutes(-1);
                        TextRenderer.DrawText(g, st.FormatValue(dt1), font, rc, c, flags);
                    }
                    break;
                case ScaleLabelInstant.Middle:
                    {
                        dt0 = dt0.Add(new TimeSpan(dt1.Subtract(dt0).Ticks >> 1));
                        if (dt0 < minDate)
                            return;
                        TextRenderer.DrawText(g, st.FormatValue(dt0), font, rc, c, flags);
                    }
                    break;
                case ScaleLabelInstant.Range:
                case ScaleLabelInstant.RangeOverlapped:
                    {
                        // Range labels the minute before the end, while RangeOverlapped uses the
                        // boundary itself. With Justify, the start is drawn left-aligned (unless
                        // before minDate) and the end right-aligned in the same rectangle.
                        // Otherwise both dates go into one formatted string.
                        if (st.Instant == ScaleLabelInstant.Range)
                            dt1 = dt1.AddMinutes(-1);
                        string s;
                        if (st.Align != ScaleLabelAlignment.Justify)
                        {
                            s = string.Format(Localization.Strings.GanttView.ScaleLabelRangeFormat, st.FormatValue(dt0), st.FormatValue(dt1));
                        }
                        else
                        {
                            if (dt0 >= minDate)
                                TextRenderer.DrawText(g, st.FormatValue(dt0), font, rc, c, flags);
                            flags |= TextFormatFlags.Right;
                            s = st.FormatValue(dt1);
                        }
                        TextRenderer.DrawText(g, s, font, rc, c, flags);
                    }
                    break;
            }
        }
        /// <summary>
        /// Units above Weeks vary in length and use the per-cell walk; the rest step in fixed
        /// sizes.
        /// </summary>
        internal void DrawTier(ScaleTier st, Rectangle rc, Brush borderBrush, C1.Win.BrateTra.OwnerDrawCellEventArgs e)
        {
            if (st.Units > TimescaleUnits.Weeks)
            {
                DrawFloatingTier(st, rc, borderBrush, e);
            }
            else
            {
                DrawFixedTier(st, rc, borderBrush, e);
            }
        }

        /// <summary>
        /// Draws the header cell from the bottom up. The bottom tier sits at the cell bottom, and
        /// each further visible tier moves up by tierHeight, with a one-pixel border line between
        /// tiers. With DefaultRowHeight 22 each tier is 20 pixels tall and steps 21, the same
        /// DefaultRowHeight - 1 that UpdateHeaderHeight reserves.
        /// </summary>
        internal void DrawHeader(C1.Win.BrateTra.OwnerDrawCellEventArgs e)
        {
            RenvaLin view = View;
            Timescale timescale = view.Timescale;

            Rectangle rc = e.Bounds;
            var isPrintMode = e is OwnerPrintCellEventArgs;
            var printEventArgs = e as OwnerPrintCellEventArgs;

            if (!isPrintMode)
            {
                e.DrawCell(C1.Win.BrateTra.DrawCellFlags.Background | C1.Win.BrateTra.DrawCellFlags.Border);
            }
            else
            {
                printEventArgs.PrintCell(C1.Win.BrateTra.DrawCellFlags.Background |
                                         C1.Win.BrateTra.DrawCellFlags.Border);
            }

            var graphics = !isPrintMode || printEventArgs.BigMetafileForChart == null
                               ? e.Graphics
                               : printEventArgs.BigMetafileForChart;

            const int tierHeightOffset = 2;
            int tierHeight = view.DefaultRowHeight - tierHeightOffset;
            rc.Y = rc.Bottom - tierHeight;
            rc.Height = tierHeight;
            tierHeight++;
            // The border line spans the client width (or print width), one pixel above the current
            // tier.
            Rectangle rcBorder = new Rectangle(0, rc.Y - 1, isPrintMode ? rc.Width : ClientSize.Width, 1);
            Brush borderBrush = new SolidBrush(e.Style.Border.Color);
            if (timescale.BottomTier.Visible)
            {
                DrawTier(timescale.BottomTier, rc, borderBrush, e);
                if (timescale.MiddleTier.Visible || timescale.TopTier.Visible)
                {
                    graphics.FillRectangle(borderBrush, rcBorder);
                    rc.Y -= tierHeight;
                    rcBorder.Y -= tierHeight;
                }
            }
            if (timescale.MiddleTier.Visible)
            {
                DrawTier(timescale.MiddleTier, rc, borderBrush, e);
                if (timescale.TopTier.Visible)
                {
                    graphics.FillRectangle(borderBrush, rcBorder);
                    rc.Y -= tierHeight;
                }
            }
            if (timescale.TopTier.Visible)
                DrawTier(timescale.TopTier, rc, borderBrush, e);

            // Printed headers get a closing line along the bottom of the cell.
            if (isPrintMode)
            {
                graphics.FillRectangle(borderBrush,
                    new Rectangle(0, e.Bounds.Bottom - 1, rc.Width, 1));
            }

            borderBrush.Dispose();
        }
        /// <summary>
        /// Paints one task row across the timeline. In order: per-cell backgrounds from the
        /// PaintDay hook, nonworking shading, today and project start/finish lines, links, the bar
        /// with its parts and reflected children, progress, texts, the deadline marker and the
        /// progress line. Printing starts at the segment date and offsets by its x, and also draws
        /// into a bitmap whose bar area is copied onto the target.
        /// </summary>
        internal void DrawTaskArea(C1.Win.BrateTra.OwnerDrawCellEventArgs e)
        {
            C1.Win.BrateTra.Row row = Rows[e.Row];
            BaseTask task = row.DataSource as BaseTask;

            var isPrintMode = e is OwnerPrintCellEventArgs;
            var usePMDrawing = !isPrintMode;
            var printEventArgs = e as OwnerPrintCellEventArgs;
            // useBigBmp is printing without a chart metafile: the cell is drawn with y measured
            // from 0.
            var useBigBmp = isPrintMode && printEventArgs.BigMetafileForChart == null;

            Rectangle rc = e.Bounds;
            if (useBigBmp)
                rc.Y = 0;
            double dayWidth = _dayWidth;
            TimescaleUnits minUnit = _minUnit;
            RenvaLin view = View;

            // Screen drawing starts at the snapped base date, _xOffset pixels left of the cell.
            // pos counts smallest-unit cells from _baseM0.
            double x0 = rc.X - _xOffset;

            int xOffset = 0;
            if (isPrintMode)
            {
                x0 = rc.X;
                xOffset = GetDateX(printEventArgs.StartDate);
            }

            DateTime dt0 = usePMDrawing ? _baseDate : printEventArgs.StartDate;
            DateTime dt1 = dt0;
            int pos = _baseM0;

            var graphics = usePMDrawing || useBigBmp ? e.Graphics : printEventArgs.BigMetafileForChart;

            if (isPrintMode)
            {
                Brush bBrush = new SolidBrush(BackColor);
                graphics.FillRectangle(bBrush, rc);
                bBrush.Dispose();
            }

            if (usePMDrawing)
            {
                e.DrawCell(C1.Win.BrateTra.DrawCellFlags.Border);
            }
            else if (View.PrintInfo.PrintBorders)
            {
                printEventArgs.PrintCell(C1.Win.BrateTra.DrawCellFlags.Border);
            }

            // No day width means nothing should be displayed.
            if (_dayWidth == 0)
                return;

            double clientRight = usePMDrawing ? ClientRectangle.Width : rc.Width;
            Brush nonworkingBrush = new SolidBrush(view.NonworkingTimeColor);
            C1.Win.RenvaLin.Project project = view.Project;
            Schedule schedule = view.Schedule;
            // The half-minute shift puts each marker date inside the cell that begins at it, so
            // the test dt0 <= d < dt2 picks that cell even if its computed boundary lands slightly
            // late.
            DateTime today = DateTime.Today.AddMinutes(0.5);
            DateTime ps = project.GetProjectStartDate().AddMinutes(0.5);
            DateTime pf = project.GetProjectFinishDate().AddMinutes(0.5);

            #region Special Bitmap Drawing
            Bitmap taskAreaBitmap = null;
            Graphics taskAreaGraphics = null;
            // Print mode mirrors bars and shading into an ARGB bitmap the size of the cell at the
            // target's DPI. It is translated so cell coordinates map to the bitmap origin.
            if (isPrintMode)
            {
                taskAreaBitmap = new Bitmap(e.Bounds.Width, e.Bounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                taskAreaBitmap.SetResolution(graphics.DpiX, graphics.DpiY);
                taskAreaGraphics = Graphics.FromImage(taskAreaBitmap);

                SolidBrush bBrush = new SolidBrush(BackColor);
                var bgRC = e.Bounds;

                if (useBigBmp)
                    bgRC.Y = 0;

                taskAreaGraphics.TranslateTransform(-bgRC.X, -bgRC.Y);
                taskAreaGraphics.FillRectangle(bBrush, bgRC);
                bBrush.Dispose();
                taskAreaGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            }
            #endregion

            // True when the previous cell was nonworking; a separator is drawn only where a
            // nonworking cell follows another nonworking cell.
            bool prevDiffWT = false;

            double lastX0 = x0;
            var margin = isPrintMode ? rc.Width : Cols[0].Width;
            while (x0 <= clientRight)
            {
                // Cell end: the next tier position for calendar units, or the base plus pos units
                // for fixed units. dt0 and dt1 start at the base, so pos counts cells from it; for
                // Hours, pos 3 is the base plus 3 hours.
                pos++;
                DateTime dt2;
                if (minUnit > TimescaleUnits.Weeks)
                {
                    if (_minSt != null)
                        dt2 = _minSt.PosToDateTime(pos);
                    else
                        dt2 = Util.TsPosToDateTime(minUnit, pos);
                }
                else
                {
                    switch (minUnit)
                    {
                        case TimescaleUnits.Minutes:
                            dt2 = dt1.AddDays(pos / (24.0 * 60.0));
                            break;
                        case TimescaleUnits.Hours:
                            dt2 = dt1.AddDays(pos / 24.0);
                            break;
                        case TimescaleUnits.Days:
                            dt2 = dt1.AddDays(pos);
                            break;
                        case TimescaleUnits.Weeks:
                            dt2 = dt1.AddDays(pos * 7.0);
                            break;
                        default:
                            dt2 = dt0;
                            break;
                    }
                }
                TimeSpan ts = dt2.Subtract(dt0);
                double x1 = ts.TotalDays * dayWidth;
                double xx = x0 - lastX0 - x1; // The width between days.
                if (xx > margin && xx > clientRight)
                    break;
                double totalW = x1 + x0;

                int ix0 = Util.DoubleToInt(x0);

                int iTotalW = Util.DoubleToInt(totalW);
                // The cell rectangle starts one pixel left of x0 and reaches the rounded end.
                rc = new Rectangle(ix0 - 1, rc.Y, iTotalW - ix0 + 1, rc.Height);
                if (useBigBmp)
                    rc.Y = 0;
                PaintDayEventArgs pe = new PaintDayEventArgs();
                pe.DateTime = dt0;
                pe.Date = dt0.Date;
                pe.Task = task;
                pe.Graphics = graphics;
                pe.Rectangle = rc;
                pe.EndDateTime = dt2;
                View.OnPaintDay(pe);
                if (!pe.BackColor.IsEmpty)
                {
                    using (Brush bk = new SolidBrush(pe.BackColor))
                    {
                        graphics.FillRectangle(bk, rc);
                        if (isPrintMode)
                            taskAreaGraphics.FillRectangle(bk, rc);
                    }
                }

                #region shading
                if (iTotalW > 0)
                {
                    // timeline: non-working time coloring
                    if (view.ShowNonworkingTime)
                    {
                        bool diffWT;
                        // Whether a cell holds working time is cached by its start date in
                        // _workTimes; InvalidateHeader clears the cache.
                        if (!_workTimes.TryGetValue(dt0, out diffWT))
                        {
                            diffWT = schedule.ContainsWorkingTime(dt0, dt2);
                            _workTimes[dt0] = diffWT;
                        }

                        if (diffWT)
                        {
                            prevDiffWT = false;
                        }
                        else
                        {
                            // A back color set by the PaintDay handler takes precedence over the
                            // nonworking shade.
                            if (pe.BackColor.IsEmpty)
                            {
                                graphics.FillRectangle(nonworkingBrush, rc);
                                if (isPrintMode)
                                    taskAreaGraphics.FillRectangle(nonworkingBrush, rc);
                            }
                            // overlay a white vertical line at the left of each nonworking section;
                            if (prevDiffWT && ix0 > 0 && minUnit <= TimescaleUnits.Days)
                            {
                                // The separator follows day boundaries: every cell qualifies for
                                // Days, and for smaller units only cells starting at midnight,
                                // with half a minute of tolerance.
                                if (minUnit == TimescaleUnits.Days || (int)dt0.AddMinutes(.5).TimeOfDay.TotalMinutes == 0)
                                {
                                    rc.Width = 1;
                                    SolidBrush bk = new SolidBrush(BackColor);
                                    graphics.FillRectangle(bk, rc);
                                    if (isPrintMode)
                                        taskAreaGraphics.FillRectangle(bk, rc);
                                    bk.Dispose();
                                }
                            }
                            prevDiffWT = true;
                        }
                    }

                    // timeline: today highlight
                    if (view.ShowToday && ix0 > 0)
                    {
                        if (dt0 <= today && dt2 > today)
                        {
                            rc.Width = 1;
                            SolidBrush bk = new SolidBrush(view.TodayLineColor);
                            graphics.FillRectangle(bk, rc);
                            if (isPrintMode)
                                taskAreaGraphics.FillRectangle(bk, rc);
                            bk.Dispose();
                        }
                    }

                    // timeline: project start / finish highlight
                    if (view.ShowStartFinish && ix0 > 0)
                    {
                        if (dt0 <= ps && dt2 > ps || dt0 <= pf && dt2 > pf)
                        {
                            Pen pen = new Pen(view.StartFinishLineColor);
                            pen.DashStyle = DashStyle.Dot;
                            graphics.DrawLine(pen, rc.Left, rc.Top, rc.Left, rc.Bottom);
                            if (isPrintMode)
                                taskAreaGraphics.DrawLine(pen, rc.Left, rc.Top, rc.Left, rc.Bottom);
                            pen.Dispose();
                        }
                    }
                }
                #endregion shading                

                x0 = totalW;
                dt0 = dt2;
            }
            nonworkingBrush.Dispose();

            // Links are drawn before bars, so bars paint over link lines.
            if (view.ShowLinks)
            {
                if (usePMDrawing)
                {
                    _linkData.DrawRow(graphics, e.Row);
                }
                else
                {
                    _linkData.PrintRow(graphics, printEventArgs);
                    _linkData.PrintRow(taskAreaGraphics, printEventArgs);
                }
            }

            var tRcOrg = Rectangle.Empty;
            Rectangle tContainerRc = Rectangle.Empty;
            Rectangle srcRc = rc;
            BarStyle bs = null;
            if (task != null && !task.HideBar)
            {
                BarType bt = task.IdentifyBarType();
                if (bt != BarType.None)
                {
                    bs = task.GetStyle(bt);
                    // rc is the union rectangle in client coordinates; tRcOrg keeps it for the
                    // texts and the progress line.
                    rc = GetTaskRect(row, task, bt, bs);

                    if (useBigBmp)
                    {
                        rc.Y = rc.Y - e.Bounds.Y;
                    }

                    tContainerRc = bs.GetBarStyleContainerRectangle(rc);

                    if (isPrintMode)
                    {
                        // Print coordinates remove scrolling and shift by the print segment's
                        // start x.
                        rc.Offset(-ScrollPosition.X - xOffset, -ScrollPosition.Y);
                        tContainerRc.Offset(-ScrollPosition.X - xOffset, -ScrollPosition.Y);
                    }

                    tRcOrg = rc;
                    srcRc = rc;

                    BarStyle[] barstyles;
                    Rectangle[] tRects = GetTaskRects(row, task, bt, bs, out barstyles);
                    int tX2 = -1;
                    for (int tp = 0; tp < tRects.Length; tp++)
                    {
                        Rectangle tRc = tRects[tp];

                        if (useBigBmp)
                        {
                            tRc.Y = tRc.Y - e.Bounds.Y;
                        }

                        BarStyle tBs = barstyles != null ? barstyles[tp] : bs;
                        Rectangle tBsCr = tBs.GetBarStyleContainerRectangle(tRc);

                        if (isPrintMode)
                        {
                            tRc.Offset(-ScrollPosition.X - xOffset, -ScrollPosition.Y);
                            tBsCr.Offset(-ScrollPosition.X - xOffset, -ScrollPosition.Y);
                        }

                        // Only rectangles whose styled container overlaps the visible width are
                        // drawn.
                        if (tBsCr.Right >= 0 && tBsCr.Left <= clientRight)
                        {
                            // slack indicator
                            if (tX2 > -1 && barstyles == null)
                            {
                                // Dotted slack line from the end of one split part to the start of
                                // the next, along the bar bottom. It appears only when barstyles
                                // is null, which covers split parts and milestones.
                                Pen pen = new Pen(tBs.BarColor);
                                pen.DashStyle = DashStyle.Dot;
                                pen.Width = 2;

                                Point p1 = new Point(tX2, tRc.Bottom - 1);
                                Point p2 = new Point(tRc.Left, tRc.Bottom - 1);
                                if (usePMDrawing)
                                {
                                    graphics.DrawLine(pen, p1, p2);
                                }
                                else
                                {
                                    taskAreaGraphics.DrawLine(pen, p1, p2);
                                }
                                pen.Dispose();
                            }
                            // draw task
                            tX2 = tRc.Right;
                            // The task's own style is drawn opaque; faded reflected-child styles
                            // are drawn at 0.6.
                            float alpha = tBs == bs ? 1.0f : .6f;
                            if (usePMDrawing)
                                tBs.Draw(graphics, tRc, false, alpha);
                            else
                                tBs.Draw(taskAreaGraphics, tRc, false, alpha);

                            if (task == _linkSourceTask || task == _linkTargetTask)
                            {
                                DrawLinkMarquee(graphics, tRc);
                            }
                        }
                    }

                    // Progress is overlaid from the bar start with the Progress or ProgressSummary
                    // style; widths of 1 pixel or less are not drawn.
                    if (bt == BarType.AutoTask || bt == BarType.ManualTask ||
                        bt == BarType.DurationOnly || bt == BarType.ProjectSummary ||
                        bt == BarType.SummaryTask || bt == BarType.InactiveTask ||
                        bt == BarType.InactiveSummary || bt == BarType.InactiveDurationOnly)
                    {
                        BarType bt2 = !task.Summary ? BarType.Progress : BarType.ProgressSummary;
                        rc.Width = GetProgressWidth(row, task, bt);
                        BarStyle bs2 = task.GetStyle(bt2);
                        if (rc.Width > 1)
                        {
                            if (usePMDrawing)
                            {
                                bs2.Draw(graphics, rc, false, 1.0f);
                                DrawStyleText(graphics, task, rc, bs2);
                            }
                            else
                            {
                                bs2.Draw(taskAreaGraphics, rc, false, 1.0f);

                                DrawStyleText(graphics, task, rc, bs2, Const.PrintTextFlags);
                                DrawStyleText(taskAreaGraphics, task, rc, bs2, Const.PrintTextFlags);
                            }
                        }
                    }

                    if (usePMDrawing)
                    {
                        DrawStyleText(graphics, task, tRcOrg, bs);
                    }
                }
                #region for Printing
                // The bar container area is copied from the print bitmap onto the target, and the
                // bar texts are then drawn on top.
                if (isPrintMode)
                {
                    taskAreaGraphics.Dispose();

                    Rectangle destRc = new Rectangle(tContainerRc.X - e.Bounds.X, useBigBmp ? tContainerRc.Y : tContainerRc.Y - e.Bounds.Y, tContainerRc.Width, tContainerRc.Height);

                    graphics.DrawImage(taskAreaBitmap, tContainerRc, destRc, GraphicsUnit.Pixel);

                    if (bs != null)
                    {
                        DrawStyleText(graphics, task, tRcOrg, bs, Const.PrintTextFlags);
                    }
                }

                if (taskAreaBitmap != null)
                {
                    taskAreaBitmap.Dispose();
                }
                #endregion for Printing

                // The deadline marker is drawn at zero width on the deadline date. During a
                // deadline drag, a second, recoloured marker shows the pending date.
                if (task.Deadline.HasValue)
                {
                    bs = task.GetStyle(BarType.Deadline);
                    rc.Height = bs.BarHeight;
                    rc.Y = GetRectY(row, bs.TopText1_ID != 0, bs.BottomText1_ID != 0, bs);

                    rc.X = GetDateX(task.Deadline.Value);

                    if (usePMDrawing)
                    {
                        rc.X = rc.X + ScrollPosition.X;
                        rc.Y = rc.Y + ScrollPosition.Y;
                    }
                    else
                    {
                        rc.Offset(-xOffset, useBigBmp ? -e.Bounds.Y : 0);
                    }

                    rc.Width = 0;
                    bs.Draw(graphics, rc, false, 1.0f);

                    if (usePMDrawing)
                    {
                        DrawStyleText(graphics, task, rc, bs);
                    }
                    else
                    {
                        DrawStyleText(graphics, task, rc, bs, Const.PrintTextFlags);
                    }

                    if (task == _deadlineTask)
                    {
                        bs = (BarStyle)bs.Clone();
                        bs.StartColor = Preset.DraggedDeadlineColor;
                        rc.X = GetDateX(_newDeadline);
                        if (usePMDrawing)
                            rc.X = rc.X + ScrollPosition.X;
                        else
                            rc.Offset(-xOffset, 0);
                        rc.Width = 0;
                        bs.Draw(graphics, rc, false, 1.0f);
                    }
                }
            }

            #region progress line
            // Progress line: a vertical line at the status date, or today when unset. It bends to
            // the bar's progress point, where a marker image is drawn, for a manual or automatic
            // task that has started or has progress and is not finished by the status date.
            if (view.ProgressLine.Visible && task != null)
            {
                C1.Win.RenvaLin.ProgressLine prgLine = view.ProgressLine;
                DateTime sd = prgLine.StatusDate.HasValue ? prgLine.StatusDate.Value : DateTime.Today;
                Point p0 = new Point(GetDateX(sd) - 1, useBigBmp ? 1 : row.Top);

                if (usePMDrawing)
                    p0.Offset(ScrollPosition);
                else
                    p0.Offset(-xOffset, 0);

                Point p1 = p0;
                Point p2 = p0;
                p2.Y += row.HeightDisplay - 1;
                bool sameTimeline = false;
                if (!task.HideBar)
                {
                    BarType bt = task.IdentifyBarType();
                    if (bt == BarType.ManualTask || bt == BarType.AutoTask)
                    {
                        if (task.PercentComplete > 0.0 || task.Start.Value < sd)
                        {
                            if (task.PercentComplete < 1.0 || task.Finish.Value > sd)
                            {
                                sameTimeline = true;
                                p1.Y = tRcOrg.Height / 2 + tRcOrg.Y;
                                if (task.PercentComplete == 1.0)
                                {
                                    p1.X = tRcOrg.Right;
                                }
                                else
                                {
                                    p1.X = tRcOrg.Left;
                                    p1.X += GetProgressWidth(row, task, bt);
                                }
                                p1.X -= 1;
                            }
                        }
                    }
                }

                Pen pen = prgLine.CreatePen(isPrintMode);
                if (pen != null)
                {
                    // In print mode, a line starting exactly at the row top is raised by one
                    // pixel.
                    if (isPrintMode && p0.Y == Rows[e.Row].Top)
                        p0.Y--;

                    if (!sameTimeline)
                    {
                        graphics.DrawLine(pen, p0, p2);
                    }
                    else
                    {
                        // Smoothing settings change only for the bent line and are restored
                        // afterwards, because graphics is shared with the rest of the cell.
                        var sm = graphics.SmoothingMode;
                        var cq = graphics.CompositingQuality;
                        if (prgLine.UseAntialiasing)
                        {
                            graphics.SmoothingMode = SmoothingMode.HighQuality;
                            graphics.CompositingQuality = CompositingQuality.HighQuality;
                        }
                        graphics.DrawLine(pen, p0, p1);
                        graphics.DrawLine(pen, p1, p2);
                        if (prgLine.UseAntialiasing)
                        {
                            graphics.SmoothingMode = sm;
                            graphics.CompositingQuality = cq;
                        }
                    }
                    pen.Dispose();
                }

                if (sameTimeline && p1.X >= 0 && p1.X <= clientRight)
                {
                    Image image = prgLine.GetPointImage();
                    if (image != null)
                    {
                        p1.X -= image.Width / 2;
                        p1.Y -= image.Height / 2;
                        graphics.DrawImage(image, p1.X, p1.Y);
                    }
                }
            }
            #endregion progress line
        }

        /// <summary>
        /// Three nested dotted rectangles, from one pixel outside the bar to one pixel inside it,
        /// mark the link source and target.
        /// </summary>
        private void DrawLinkMarquee(Graphics g, Rectangle rc)
        {
            rc.Inflate(1, 1);
            rc.Width -= 1;
            rc.Height -= 1;
            Pen pen = new Pen(View.MarqueeColor);
            pen.DashPattern = new float[] { 1, 1 };
            g.DrawRectangle(pen, rc);
            rc.Inflate(-1, -1);
            g.DrawRectangle(pen, rc);
            rc.Inflate(-1, -1);
            g.DrawRectangle(pen, rc);
            pen.Dispose();
        }

        private void DrawStyleText(Graphics g, BaseTask task, Rectangle rc, BarStyle bs)
		{
			DrawStyleText(g, task, rc, bs, Const.DrawTextFlags);
		}
		/// <summary>
		/// Returns rc grown to cover the bar's labels. It starts 12 pixels wider on each side. Left
		/// text moves the left edge to its width plus 8 pixels before the bar; right text adds its
		/// width plus 8. Centred top or bottom text wider than the bar widens it further. If no bar
		/// text font is set, a temporary bold copy of the control font is used and disposed.
		/// </summary>
		internal Rectangle GetTextIncludeRect(BaseTask task, Rectangle rc,
			BarStyle bs, TextFormatFlags flags)
		{
			TextFormatFlags flags2;
			string s;

			Font font = View.BarTextFont;
			if (font == null)
			{
				font = Font;
				font = new Font(font.FontFamily, font.Size, FontStyle.Bold | font.Style);
			}

			Rectangle rcOrg = rc;
			Rectangle rcW = rc;

			const int TabWidth = 12;
			rcW.X -= TabWidth;
			rcW.Width += 2 * TabWidth;

			s = GetText(task, bs.LeftText1_ID, bs.LeftText2_ID);
			if (s.Length > 0)
			{
				flags2 = flags | TextFormatFlags.Right;
				Size extent = new Size(int.MaxValue, int.MaxValue);
				int wText = TextRenderer.MeasureText(s, font, extent, flags2).Width;
				const int HorzMargin = 8;

				rcW.X = rc.X - wText - HorzMargin;
				rcW.Width += wText + HorzMargin;
			}

			s = GetText(task, bs.RightText1_ID, bs.RightText2_ID);
			if (s.Length > 0)
			{
				flags2 = flags | TextFormatFlags.Default;
				Size extent = new Size(int.MaxValue, int.MaxValue);
				int wText = TextRenderer.MeasureText(s, font, extent, flags2).Width;
				const int HorzMargin = 8;

				rcW.Width += wText + HorzMargin;
			}

			s = GetText(task, bs.TopText1_ID, bs.TopText2_ID);
			if (s.Length > 0)
			{
				flags2 = flags | TextFormatFlags.HorizontalCenter;
				Size extent = new Size(int.MaxValue, int.MaxValue);
				int wText = TextRenderer.MeasureText(s, font, extent, flags2).Width;

				// Centred text starts at rc.X - (wText - rc.Width) / 2. A 40-pixel bar at x 100
				// with 60-pixel text gives a start of 90 and an end of 150.
				int tmpVal = rc.X - (wText - rc.Width) / 2;
				rcW.X = Math.Min(rcW.X, tmpVal);
				if (tmpVal + wText > rcW.Right)
					rcW.Width += tmpVal + wText - rcW.Right;
			}

			s = GetText(task, bs.BottomText1_ID, bs.BottomText2_ID);
			if (s.Length > 0)
			{
				flags2 = flags | TextFormatFlags.HorizontalCenter;
				Size extent = new Size(int.MaxValue, int.MaxValue);
				int wText = TextRenderer.MeasureText(s, font, extent, flags2).Width;
				int tmpVal = rc.X - (wText - rc.Width) / 2;
				rcW.X = Math.Min(rcW.X, tmpVal);
				if (tmpVal + wText > rcW.Right)
					rcW.Width += tmpVal + wText - rcW.Right;
			}

			if (View.BarTextFont == null)
				font.Dispose();
			return rcW;
		}
		/// <summary>
		/// Draws five label positions around the bar, after widening it by its end shapes. Left
		/// text ends 8 pixels before the bar and right text starts 8 after it, both centred
		/// vertically. Top text sits 4 pixels above and bottom text 3 below, both centred
		/// horizontally. Centre text stays in the original rectangle, inset 3 pixels and cut to its
		/// width minus 6.
		/// </summary>
		private void DrawStyleText(Graphics g, BaseTask task, Rectangle rc,
			BarStyle bs, TextFormatFlags flags)
		{
			TextFormatFlags flags2;
			string s;

			Rectangle rcOrg = rc;
			int myLeftInset, myRightInset;
			bs.InflateTaskRectangleByShapes(false, out myLeftInset, out myRightInset, ref rc);

			Font font = View.BarTextFont;
			if (font == null)
			{
				font = Font;
				font = new Font(font.FontFamily, font.Size, FontStyle.Bold | font.Style);
			}
			Size extent = new Size(int.MaxValue, int.MaxValue);

			s = GetText(task, bs.LeftText1_ID, bs.LeftText2_ID);
			Size sTemp = TextRenderer.MeasureText(g, s, font, extent, TextFormatFlags.NoPrefix);
			Rectangle rc2 = new Rectangle(0, 0, sTemp.Width, sTemp.Height);
			if (s.Length > 0)
			{
				flags2 = flags | TextFormatFlags.Right;
				rc2.Y = rc.Y - (rc2.Height - rc.Height) / 2 - 1;
				rc2.X = rc.X - rc2.Width - 8;

				TextRenderer.DrawText(g, s, font, rc2, ForeColor, flags2);
			}

			s = GetText(task, bs.RightText1_ID, bs.RightText2_ID);
			sTemp = TextRenderer.MeasureText(g, s, font, extent, TextFormatFlags.NoPrefix);
			rc2 = new Rectangle(0, 0, sTemp.Width, sTemp.Height);
			if (s.Length > 0)
			{
				flags2 = flags | TextFormatFlags.Default;
				rc2.Y = rc.Y - (rc2.Height - rc.Height) / 2 - 1;
				rc2.X = rc.Right + 8;

				TextRenderer.DrawText(g, s, font, rc2, ForeColor, flags2);
			}

			s = GetText(task, bs.TopText1_ID, bs.TopText2_ID);
			sTemp = TextRenderer.MeasureText(g, s, font, extent, TextFormatFlags.NoPrefix);
			rc2 = new Rectangle(0, 0, sTemp.Width, sTemp.Height);
			if (s.Length > 0)
			{
				flags2 = flags | TextFormatFlags.HorizontalCenter;
				rc2.Y = rc.Y - rc2.Height - 4;
				rc2.X = rc.X - (rc2.Width - rc.Width) / 2;

				TextRenderer.DrawText(g, s, font, rc2, ForeColor, flags2);
			}

			s = GetText(task, bs.BottomText1_ID, bs.BottomText2_ID);
			sTemp = TextRenderer.MeasureText(g, s, font, extent, TextFormatFlags.NoPrefix);
			rc2 = new Rectangle(0, 0, sTemp.Width, sTemp.Height);
			if (s.Length > 0)
			{
				flags2 = flags | TextFormatFlags.HorizontalCenter;
				rc2.Y = rc.Bottom + 3;
				rc2.X = rc.X - (rc2.Width - rc.Width) / 2;

				TextRenderer.DrawText(g, s, font, rc2, ForeColor, flags2);
			}

			s = GetText(task, bs.CenterText1_ID, bs.CenterText2_ID);
			sTemp = TextRenderer.MeasureText(g, s, font, extent, TextFormatFlags.NoPrefix);
			rc2 = new Rectangle(0, 0, sTemp.Width, sTemp.Height);
			if (s.Length > 0)
			{
				flags2 = flags | TextFormatFlags.VerticalCenter;
				rc2.Y = rcOrg.Y - (rc2.Height - rcOrg.Height) / 2 - 1;
				rc2.X = rcOrg.Left + 3;
				int cx = rcOrg.Width - 6;
				if (cx < 0)
					cx = 0;
				if (rc2.Width > cx)
					rc2.Width = cx;

				TextRenderer.DrawText(g, s, font, rc2, ForeColor, flags2);
			}

			if (View.BarTextFont == null)
				font.Dispose();
		}
		/// <summary>
		/// Joins the values of two columns with the localized bar text format. An empty first value
		/// hides the pair when the second column is the duration unit or there is no first column,
		/// so a bare unit never appears. An empty second value returns the first alone.
		/// </summary>
		private string GetText(BaseTask task, int id1, int id2)
		{
			string s1 = GetColumnValue(task, id1);
			string s2 = GetColumnValue(task, id2);

			if (s1.Length == 0)
			{
				if (GetTaskProperty(id2) == TaskProperty.DurationUnits || id1 == 0)
					return "";
			}

			if (s2.Length == 0)
				return s1;

			return string.Format(C1.Win.RenvaLin.Localization.Strings.FormatBar.BarTextFormat, s1, s2);
		}

		private TaskProperty GetTaskProperty(int id)
		{
			TaskPropertyColumn column = Util.GetColumnByID(id, View) as TaskPropertyColumn;
			if (column != null)
				return column.Property;
			return TaskProperty.None;
		}
		
		/// <summary>
		/// Text of one task property or custom field for bar labels. Unknown ids and enum values
		/// without a case give an empty string. Dates fall back to the schedule's chart date format
		/// when the column has none. A formatted percent is scaled first, so 0.25 is formatted as
		/// 25.
		/// </summary>
		private string GetColumnValue(BaseTask task, int id)
		{
			string s = string.Empty;
			BaseColumn column = Util.GetColumnByID(id, View);

			if (column != null)
			{
				System.Globalization.CultureInfo ci = View.CultureInfo;

				TaskPropertyColumn tp = column as TaskPropertyColumn;
				if (tp != null)
				{
					switch (tp.Property)
					{
						case TaskProperty.Duration:
							if (!string.IsNullOrEmpty(column.Format))
							{
								return FormatValue(task.Duration, column.Format, ci);
							}
							return task.Duration.ToString(ci);
						case TaskProperty.DurationUnits:
							switch (task.DurationUnits)
							{
								case DurationUnits.Days:
									return Localization.Strings.Task.DurationUnits_Days;
								case DurationUnits.Hours:
									return Localization.Strings.Task.DurationUnits_Hours;
								case DurationUnits.Minutes:
									return Localization.Strings.Task.DurationUnits_Minutes;
								case DurationUnits.Months:
									return Localization.Strings.Task.DurationUnits_Months;
								case DurationUnits.Weeks:
									return Localization.Strings.Task.DurationUnits_Weeks;
							}
							break;
						case TaskProperty.Start:
							return FormatValue(task.Start,
								!string.IsNullOrEmpty(column.Format) ? column.Format : View.Schedule.GetChartDateFormat(),
								ci);
						case TaskProperty.Finish:
							return FormatValue(task.Finish,
								!string.IsNullOrEmpty(column.Format) ? column.Format : View.Schedule.GetChartDateFormat(),
								ci);
						case TaskProperty.ConstraintType:
							switch (task.ConstraintType)
							{
								case ConstraintType.Default: return Localization.Strings.Task.ConstraintType_Default;
								case ConstraintType.FinishNoEarlierThan: return Localization.Strings.Task.ConstraintType_FinishNoEarlier;
								case ConstraintType.FinishNoLaterThan: return Localization.Strings.Task.ConstraintType_FinishNoLater;
								case ConstraintType.MustFinishOn: return Localization.Strings.Task.ConstraintType_MustFinishOn;
								case ConstraintType.MustStartOn: return Localization.Strings.Task.ConstraintType_MustStartOn;
								case ConstraintType.StartNoEarlierThan: return Localization.Strings.Task.ConstraintType_StartNoEarlier;
								case ConstraintType.StartNoLaterThan: return Localization.Strings.Task.ConstraintType_StartNoLater;
							}
							break;
						case TaskProperty.ConstraintDate:
							return FormatValue(task.ConstraintDate,
								!string.IsNullOrEmpty(column.Format) ? column.Format : View.Schedule.GetChartDateFormat(),
								ci);
						case TaskProperty.Calendar:
							CustomCalendar cc = task.Calendar;
							if (cc != null)
								return cc.Name;
							break;
						case TaskProperty.ResourceNames:
							return task.ResourceNames;
						case TaskProperty.Predecessors:
							return task.GridPredecessors;
						case TaskProperty.PercentComplete:
							if (!string.IsNullOrEmpty(column.Format))
							{
								return FormatValue(task.PercentComplete * 100, column.Format, ci);
							}
							PercentConverter pc = new PercentConverter();
							return pc.ConvertToString(task.PercentComplete);
						case TaskProperty.Mode:
							switch (task.Mode)
							{
								case TaskMode.Automatic: return Localization.Strings.Task.AutoScheduled;
								case TaskMode.Manual: return Localization.Strings.Task.ManuallyScheduled;
							}
							break;
						case TaskProperty.Name:
							return task.Name;
						case TaskProperty.Deadline:
							return FormatValue(task.Deadline,
								!string.IsNullOrEmpty(column.Format) ? column.Format : View.Schedule.GetChartDateFormat(),
								ci);
						case TaskProperty.Notes:
							return task.Notes;
					}
				}
				else if (column is CustomFieldColumn)
				{
					CustomFieldColumn cfCol = (CustomFieldColumn)column;
					object o = task.GetFieldValue(cfCol.Name, null);
					
					s = FormatValue(o, cfCol.Format, ci);
				}
			}
			return s;
		}
		/// <summary>
		/// A null value gives an empty string. The format is applied only to IFormattable values;
		/// anything else uses ToString().
		/// </summary>
		internal string FormatValue(object value, string format, System.Globalization.CultureInfo ci)
		{
			if (value != null)
			{
				if (format.Length > 0)
				{
					IFormattable iFormattable = value as IFormattable;
					if (iFormattable != null)
						return iFormattable.ToString(format, ci);
				}
				return value.ToString();
			}
			return string.Empty;
		}

        /// <summary>
        /// Print width of a date span, truncated: 3.5 days at 10 px/day gives 35.
        /// </summary>
        internal int GetColumnPrintWidth(DateTime start, DateTime end)
        {
            return (int) (end.Subtract(start).TotalDays*DayWidth);
        }

        /// <summary>
        /// Row -1 is ignored instead of being passed to the base class.
        /// </summary>
        public override void ShowCell(int row, int col)
        {
            if (row == -1)
                return;

            base.ShowCell(row, col);
        }

        /// <summary>
        /// With a chart metafile, the cell is clipped to its print width and row height, extended 5
        /// pixels above and 1 below. The saved graphics state is restored afterwards, so the clip
        /// does not carry into later cells.
        /// </summary>
        internal override void OnOwnerPrintCell(OwnerPrintCellEventArgs e)
        {
            if(e.BigMetafileForChart != null)
            {
                var gfxState = e.BigMetafileForChart.Save();

                var clip = new Rectangle(e.Bounds.X, e.Bounds.Y - 5, GetColumnPrintWidth(e.StartDate, e.EndDate), Rows[e.Row].HeightDisplay + 6);

                e.BigMetafileForChart.SetClip(clip);
                
                OnOwnerDrawCell(e);

                e.BigMetafileForChart.Restore(gfxState);
            }
            else
            {
                OnOwnerDrawCell(e);
            }
        }

        /// <summary>
        /// Geometry is rebuilt here when stale. Row 0 is the timescale header and every other row
        /// is a task row; Handled is set before the base call.
        /// </summary>
        protected override void OnOwnerDrawCell(C1.Win.BrateTra.OwnerDrawCellEventArgs e)
		{
			if (View != null)
			{
				if (!_initialized)
					InitHeaderInfo();

				if (e.Row == 0)
				{
					DrawHeader(e);
				}
				else
				{
					DrawTaskArea(e);
				}
				e.Handled = true;
			}
			base.OnOwnerDrawCell(e);
		}
		/// <summary>
		/// In link mode, the rubber line runs from the stored grid point to the last mouse point,
		/// both shifted by the current scroll. The clip starts at the first non-fixed row.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (_linkSourceTask != null && _linkPointInClient)
			{
				Point sp = ScrollPosition;
				Point p0 = _gridPoint;
				Point p1 = _lastPoint;
				p0.Offset(sp);
				p1.Offset(sp);

				// the link line must not be drawn on fixed rows.
                int fixedHeight = Rows[Rows.Fixed].Top;
                e.Graphics.SetClip(new RectangleF(e.Graphics.ClipBounds.Left, fixedHeight, e.Graphics.ClipBounds.Width, e.Graphics.ClipBounds.Height));

				e.Graphics.DrawLine(Pens.Black, p0, p1);				

			}
		}
		/// <summary>
		/// With no button held, builds the tooltip (link, deadline, header date, or task with any
		/// reflected tasks appended). It then picks a cursor from the hit type, except for
		/// summaries and read-only views. With a button held, it serves a pending create, a
		/// deadline drag or a link drag, in that order.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.None)
			{
				HitTestChartInfo ht = new HitTestChartInfo(this, e.X, e.Y);
				string s;
				if (ht.Predecessor != null)
				{
					s = ht.Predecessor.GetToolTip();
				}
				else if (ht.Type == HitTestChartType.Deadline)
				{
					s = ht.Task.GetDeadlineToolTip();
				}
				else if (ht.Type == HitTestChartType.None)
				{
					if (ht.RowIndex == 0)
					{
						// The header tooltip shows only the date part under the cursor.
						DateTime dt = ht.CurrentDate;
						dt = dt.Date;
						s = dt.ToString(View.Schedule.GetGridDateFormat());
					}
					else
						s = string.Empty;
				}
				else
				{
					s = ht.Task.GetToolTip();
				}
				if (ht.Type != HitTestChartType.None)
				{
					s = View.RaiseTaskBarTooltip(ht.Task, s);
				}

				if (View.SplittingTask)
				{
					Cursor = Preset.SplitTaskCursor;
					View.ShowSplitTaskSuperTooltip(ht.Task, ht.CurrentDate);
				}
				else
				{
					View.HideSplitTaskSuperTooltip();

					if (ht.CurrentReflectedTasks != null)
					{
						foreach (BaseTask task in ht.CurrentReflectedTasks)
						{
							s += "\n\n" + task.GetToolTip();
						}
					}

					View.SetChartToolTip(s);

					if (ht.Task != null && ht.Task.Summary)
					{
						ResetCursor();
					}
					else if (!View.ReadOnly)
					{
						switch (ht.Type)
						{
							case HitTestChartType.Deadline:
								Cursor = Preset.TaskMovingCursor;
								break;
							case HitTestChartType.TaskMove:
							case HitTestChartType.SubtaskMove:
								Cursor = Preset.MoveTaskCursor;
								break;
							case HitTestChartType.TaskPercent:
								Cursor = Preset.ChangePercentCursor;
								break;
							case HitTestChartType.TaskStart:
								Cursor = Preset.StretchLeftCursor;
								break;
							case HitTestChartType.TaskFinish:
							case HitTestChartType.SubtaskFinish:
								Cursor = Preset.StretchRightCursor;
								break;
							default:
								ResetCursor();
								break;
						}
					}
				}
			}
			else if (!View.ReadOnly)
			{
				if (_waitHt != null)
				{
					// A pending create becomes a marquee drag only after the mouse moves more than
					// 3 pixels horizontally from the press point.
					if (Math.Abs(e.X - _lastPoint.X) > 3)
					{
						_marquee.StartDragging(_waitHt, _lastPoint.X, _lastPoint.Y);
						_waitHt = null;
					}
				}
				else if (_deadlineTask != null && !_deadlineTask.Summary)
				{
					if (e.Button == MouseButtons.Left)
					{
						Point pt = PointToClient(Control.MousePosition);
						Point sp = ScrollPosition;
						// Within 4 pixels of the left or right edge, the view scrolls by one
						// default row size per move. DoEvents lets the scroll apply before the
						// position is read back.
						if (pt.X < 4 || pt.X > ClientRectangle.Right - 4)
						{
							sp.X += Rows.DefaultSize * (pt.X < 4 ? 1 : -1);
							ScrollPosition = sp;
							Application.DoEvents();
							sp = ScrollPosition;
						}
						if (_deadlineTask != null)
						{
							if (_deadlineRow != null)
							{
								pt.Y -= sp.Y;
								// Within 20 pixels above or below the deadline row, the date under
								// the cursor (GetDateX inverted, with scrolling) becomes the new
								// deadline, rounded to the smallest timescale unit. Outside that
								// band it falls back to the current deadline.
								if (pt.Y > _deadlineRow.Top - 20 && pt.Y < _deadlineRow.Bottom + 20)
								{
									DurationUnits unit = Util.TsToDurationUnits(_minUnit);
									DateTime dt = _baseDate.AddDays((pt.X + _xOffset - sp.X) / _dayWidth);
									_newDeadline = _deadlineTask.RoundToNearestUnit(dt, unit);
								}
								else
								{
									_newDeadline = _deadlineTask.Deadline.Value;
								}
							}
						}
						if (_deadDn != null)
							_deadDn.UpdateDeadline(_newDeadline);

						Invalidate();
					}
				}
				else if (_linkSourceTask != null)
				{
					Point pt = PointToClient(Control.MousePosition);
					if (!ClientRectangle.Contains(pt))
					{
						_linkPointInClient = false;
						Invalidate();
					}
					else
					{
						Point sp = ScrollPosition;
						if (pt.X < 4 || pt.X > ClientRectangle.Right - 4)
						{
							sp.X += Rows.DefaultSize * (pt.X < 4 ? 1 : -1);
							ScrollPosition = sp;
							Application.DoEvents();
							sp = ScrollPosition;
						}
                        int realHeight = Rows[Rows.Fixed].Top;
                        // Vertical autoscroll uses half a row step. It starts within 4 pixels
                        // below the fixed rows or above the bottom edge.
                        if (pt.Y < realHeight + 4 || pt.Y > ClientRectangle.Bottom - 4)
						{
							sp.Y += Rows.DefaultSize * (pt.Y < realHeight + 4 ? 1 : -1) / 2;
							ScrollPosition = sp;
							Application.DoEvents();
							sp = ScrollPosition;
						}

						pt.X -= sp.X;
						pt.Y -= sp.Y;
						// The target is re-tested and the view repainted only when the point moved
						// or the mouse re-entered the client area.
						if (!_linkPointInClient
							|| pt.X != _lastPoint.X || pt.Y != _lastPoint.Y)
						{
							_lastPoint = pt;
							_linkPointInClient = true;
							UpdateLinkTarget();
							Invalidate();
						}
					}
				}
			}
			base.OnMouseMove(e);
		}
        /// <summary>
        /// Ctrl plus wheel zooms in on a positive delta and out on a negative one; other wheel use
        /// goes to the base class.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (View != null && (ModifierKeys & Keys.Control) == Keys.Control)
            {
                if (e.Delta > 0)
                {
                    View.ZoomIn();
                }
                else if (e.Delta < 0)
                {
                    View.ZoomOut();
                }
            }
            else
            {
                base.OnMouseWheel(e);
            }
        }

		#region MouseUp, MouseDown
		/// <summary>
		/// Raises the bar click for any hit task first, then completes the active left-button
		/// gesture. A deadline drag is committed through a command, and the next scroll adjustment
		/// is skipped. Link mode ends, creating the link only if the mouse is in the client area. A
		/// pending create is dropped.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			HitTestChartInfo ht = new HitTestChartInfo(this, e.X, e.Y);
			if (ht.Task != null && ht.Type != HitTestChartType.None)
				View.RaiseTaskBarClick(ht.Task, e);

			if (e.Button == MouseButtons.Left && !View.ReadOnly)
			{
				if (_deadlineTask != null)
				{
					CloseDeadDn();
					_ignoreNextScroll = true;
					ChangeDeadlineCommand command = new ChangeDeadlineCommand(View, _deadlineTask, _newDeadline);
					command.Execute();
					_deadlineTask = null;
					_deadlineRow = null;
					Invalidate();
				}
				else if (_linkSourceTask != null)
				{
					StopLinkMode(_linkPointInClient);
				}
				else if (_waitHt != null)
				{
					_waitHt = null;
					ResetCursor();
				}
			}
			base.OnMouseUp(e);
		}
		/// <summary>
		/// Handles left presses in an editable view. A press outside any task cancels split mode;
		/// in split mode, a press on an initialized task splits it at the hit date. Otherwise a
		/// double-click check may open the link or task form. A single press starts a deadline
		/// drag, a pending create on an unscheduled task's empty area, or a marquee drag.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			BaseTask task;

			if (e.Button == MouseButtons.Left && !View.ReadOnly)
			{
				HitTestChartInfo ht = new HitTestChartInfo(this, e.X, e.Y);

				task = ht.Task as BaseTask;
				if (task == null || task.Project == null)
				{
					View.SplittingTask = false;
					base.OnMouseDown(e);
					return;
				}
				if (View.SplittingTask)
				{
					if (ht.Task != null)
					{
						if (ht.Task.Initialized)
						{
							SplitTaskCommand command = new SplitTaskCommand(View, ht.Task, ht.CurrentDate, 1.0);
							command.Execute();
						}
					}
					View.SplittingTask = false;
					return;
				}

				long tick0 = DateTime.UtcNow.Ticks;
				Point pt = new Point(e.X, e.Y);
				// Ticks are 100 ns, so dividing by 10000 gives milliseconds to compare with
				// DoubleClickTime: presses 3,000,000 ticks apart are 300 ms apart. The earlier
				// press must also lie within DoubleClickSize centred on this one.
				if ((tick0 - _lastClickTick) / 10000 <= SystemInformation.DoubleClickTime)
				{
					Size size = SystemInformation.DoubleClickSize;
					Rectangle rc = new Rectangle(pt.X - size.Width / 2, pt.Y - size.Height / 2,
						size.Width, size.Height);

					if (rc.Contains(_lastClickPoint))
					{
						if (ht.Predecessor != null)
						{
							View.ShowLinkForm(ht.Predecessor);
							return;
						}
						else if (!(task is GroupTask || task is AliasTask))
						{
							View.ShowTaskForm(EditTaskMode.Default);
							return;
						}
					}
				}
				_lastClickPoint = pt;
				_lastClickTick = tick0;

				if (_dayWidth > 0 && !task.HideBar)
				{
					if (ht.Type == HitTestChartType.Deadline)
					{
						_newDeadline = task.Deadline.Value;
						_deadlineTask = task;
						_deadlineRow = ht.Row;

						// The notification is placed 10 pixels above the task row, in screen
						// coordinates. Capture keeps mouse moves arriving during the drag.
						_deadDn = new DragNotification(this, Localization.Strings.TaskProperty.Deadline, BarType.Deadline,
							PointToScreen(new Point(e.X, ht.Row.Top - 10 + ScrollPosition.Y)));
						_deadDn.UpdateDeadline(_newDeadline);
						_deadDn.Parent = this;
						_deadDn.Visible = true;

						Invalidate();
						Capture = true;
					}
					else
					{
						bool emptyTask = ht.Type == HitTestChartType.EmptyArea;
						bool scheduleStart = task.Start.HasValue;
						bool scheduleFinish = task.Finish.HasValue;

						// A press on the empty area of a task with neither date waits for a drag
						// to create the bar. On a task with both dates, a press on the empty area
						// does nothing.
						if (emptyTask && !scheduleStart && !scheduleFinish)
						{
							_lastPoint = new Point(e.X, e.Y);
							Cursor = Preset.CreateTaskCursor;
							_waitHt = ht;
						}
						else if (!emptyTask || !scheduleStart || !scheduleFinish)
						{
							Select(ht.Row.Index, 0);
							_marquee.StartDragging(ht, e.X, e.Y);
						}
					}
				}
			}
			base.OnMouseDown(e);
		}
		#endregion MouseUp, MouseDown
		/// <summary>
		/// Escape cancels the active gesture in priority order: deadline drag, then marquee drag,
		/// then link mode. Split mode is cancelled in every case.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (e.KeyChar == (char)27)
			{
				if (_deadlineTask != null)
				{
					CancelDeadDn();
				}
				else if (_marquee != null && _marquee.Capture)
				{
					_marquee.Finish(false);
				}
				else if (_linkSourceTask != null)
				{
					StopLinkMode(false);
				}
				View.SplittingTask = false;
			}
		}
		/// <summary>
		/// Discards the pending deadline without running a command.
		/// </summary>
		private void CancelDeadDn()
		{
			CloseDeadDn();
			_deadlineTask = null;
			_deadlineRow = null;
			Invalidate();
		}
		/// <summary>
		/// _deadDn is set to null before capture is released, so a capture change raised by that
		/// release finds no notification to cancel.
		/// </summary>
		private void CloseDeadDn()
		{
			if (_deadDn != null)
			{
				_deadDn.Dispose();
				_deadDn = null;
				Capture = false;
			}
		}

		/// <summary>
		/// Losing capture during a deadline drag cancels it, unless the notification still reports
		/// Creating.
		/// </summary>
		protected override void OnMouseCaptureChanged(EventArgs e)
		{
			base.OnMouseCaptureChanged(e);
			if (_deadDn != null && !_deadDn.Creating)
			{
				CancelDeadDn();
			}
		}

		/// <summary>
		/// Maps a cell start date to whether that cell contains working time. DrawTaskArea fills it
		/// and InvalidateHeader clears it.
		/// </summary>
		Dictionary<DateTime, bool> _workTimes = new Dictionary<DateTime, bool>();
		/// <summary>
		/// MaxValue marks that no scroll target is pending.
		/// </summary>
		DateTime _scrollDate = DateTime.MaxValue;
	}
}
