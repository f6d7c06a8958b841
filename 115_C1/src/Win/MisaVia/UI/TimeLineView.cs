/*
 * Lays out a schedule as horizontal time slots, with one grid row for each visible group item
 * under a shared horizontal ruler. RefreshData rebuilds the ruler, the grids and the scroller
 * content. Layout then sizes the title column, appointment heights, grid heights and slot widths,
 * and LayoutChildren positions everything. The horizontal scroll bar moves the slots in every grid
 * and the ruler together. The vertical scroll bar and the scrollable panel mirror each other
 * through two handlers. GoToDate, and any width change of more than 20 pixels, set a flag that
 * runs a base data refresh at the end of the next Layout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using C1.Framework;
using C1.MisaVia;


namespace C1.Win.MisaVia.UI
{
	/// <summary>
	/// Represents timeline view.
	/// </summary>
	internal class TimeLineView : SlotsView
	{
		#region ** fields
		/// <summary>
		/// Thin separator placed 2 pixels left of the horizontal scroll bar; it is recreated on
		/// every RefreshData.
		/// </summary>
		private Element _slotsScroller;
		/// <summary>
		/// Vertical scroll bar whose Value is the negated vertical ScrollPosition of _scroller.
		/// </summary>
		private ScrollBarElement _scroll;
		/// <summary>
		/// Hosts the GridPanel that holds the grids, one row per group.
		/// </summary>
		private ScrollablePanel _scroller;
		private TimeLineStyleEnum _viewStyle;

		// default minimum widths of slots
		private static int DefaultMinSlotWidth = 50;
		private static int DefaultMinDaySlotWidth = 136;

		// minimum widths of slots
		private int _minSlotWidth = 50;
		/// <summary>
		/// Replaced in RefreshData by the Schedule values when those are positive.
		/// </summary>
		private int _minDaySlotWidth = 136;

		/// <summary>
		/// Computed in CountGridHeights and stays -1 until the first layout; UpdateScrollPosition
		/// uses it as the auto-scroll margin.
		/// </summary>
		private int _slotWidth = -1;
		/// <summary>
		/// Width at the last significant resize; 0 means no width has been recorded yet.
		/// </summary>
		private int _currentWidth;
		/// <summary>
		/// Set by GoToDate and by large resizes, and consumed at the end of Layout.
		/// </summary>
		private bool _refreshAtEndOfLayout = false;
		#endregion

		#region ** ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Win.MisaVia.UI.TimeLineView"/> class.
		/// </summary>
		/// <param name="owner">The view owner.</param>
		/// <param name="days">The collection of days being visualised.</param>
		/// <param name="dates">The array of dates being visualised.</param>
		/// <param name="viewStyle">The view style.</param>
		internal TimeLineView(ScheduleView owner, DayCollection days, DateTime[] dates, TimeLineStyleEnum viewStyle) : base(owner, days)
		{
			_viewStyle = viewStyle;
			FillDays(dates);
			// Requires a non-empty dates array.
			FirstDate = dates[0];

			// horizontal scroll bar for handling horizontal scrolling of time slots
			_slotsScroll = new ScrollBarElement(true);
			_slotsScroll.Focusable = false;
			_slotsScroll.Height = SystemInformation.HorizontalScrollBarHeight;
			Children.Add(_slotsScroll);
			_slotsScroll.ValueChanged += new EventHandler(ScrollSlotsHoriz);

			_scroller = new ScrollablePanel();
			Children.Add(_scroller);
			_scroller.ScrollPositionChanged += new EventHandler(_scroller_ScrollPositionChanged);

			// vertical scroll bar for handling grid scrolling
			_scroll = new ScrollBarElement(false);
			_scroll.Width = SystemInformation.VerticalScrollBarWidth;
			Children.Add(_scroll);
			_scroll.ValueChanged += new EventHandler(ScrollVert);

			// Runs after all bars exist, because the override also styles _scroll.
			ApplyScrollBarElementsStyles();
			// Builds the ruler and grids without recomputing the day list.
			RefreshData(false);
		}
		#endregion

		#region ** C1 properties
		internal TimeLineStyleEnum ViewStyle
		{
			get { return _viewStyle; }
			set
			{
				// Refreshes only on a real change; the full refresh reruns CheckDates.
				if (_viewStyle != value)
				{
					_viewStyle = value;
					RefreshData(true);
				}
			}
		}

		internal override TimeSpan TimeScale
		{
			get
			{
				// The Days style always uses one-day slots, whatever the calendar's scale.
				if (ViewStyle == TimeLineStyleEnum.Days)
					return TimeSpan.FromDays(1);
				return _calendarInfo.TimeScale;
			}
		}

		private TimeSpan MinAppTime
		{
			get
			{
				// Converts MinAppointmentWidth pixels into time using the actual slot width,
				// raised to at least the minimum slot width. For example, a 100-pixel slot, a
				// 30-minute scale and a 10-pixel minimum give 30 * 10 / 100 = 3 minutes.
				int mw = (Grids.Count > 0) ? ((TimeLineGrid)Grids[0]).GetActualSlotWidth() : 0;
				mw = Math.Max(GetMinSlotWidth(46 + Theme.TimeLineRuler.Padding.Width), mw);
				return TimeSpan.FromMinutes(
					MinAppointmentWidth * ((ViewStyle == TimeLineStyleEnum.Days ?
					TimeSpan.FromDays(1) : _calendarInfo.TimeScale).TotalMinutes) / mw);
			}
		}

		internal int MinAppointmentWidth
		{
			get
			{
				// A value of -1 falls back to the ruler's minimum appointment height, and the
				// result is at least 1.
				int w = Schedule.MinAppointmentWidth == -1 ? _ruler.AppointmentMinHeight : Schedule.MinAppointmentWidth;
				return Math.Max(w, 1);
			}
		}
		#endregion

		#region ** C1 methods
		internal override void GoToDate(DateTime date, bool moveSelectionToDate)
		{
			_refreshAtEndOfLayout = true;
			base.GoToDate(date, moveSelectionToDate);
		}

		internal override void OnSizeChanged(Size oldSize, Size newSize)
		{
			base.OnSizeChanged(oldSize, newSize);

			// The first call only records the width. Later, 800 to 815 pixels triggers nothing,
			// but 800 to 830 pixels schedules a refresh.
			if (_currentWidth == 0)
				_currentWidth = Bounds.Width;
			else if (Math.Abs(_currentWidth - Bounds.Width) > 20)
			{
				_currentWidth = Bounds.Width;
				_refreshAtEndOfLayout = true;
			}
		}

		protected override DateTime LastTime
		{
			get
			{
				if (Grids.Count > 0)
					return ((TimeLineGrid)Grids[0]).GetLastTime();
				return base.LastTime;
			}
		}
		#endregion

		/// <summary>
		/// Method used to obtain appointment element's start while inplace editing.
		/// </summary>
		/// <param name="appointment">Appointment being edited.</param>
		/// <param name="proposedStart">Proposed appointment element's start.</param>
		/// <returns>The start that must be applied to appointment.</returns>
		protected override DateTime GetAppElementStart(Appointment appointment, DateTime proposedStart)
		{
			// A start before LastTime is pulled back so that at least MinAppTime remains before
			// LastTime.
			if (proposedStart < LastTime)
			{
				if (proposedStart > LastTime.Subtract(MinAppTime))
					proposedStart = LastTime.Subtract(MinAppTime);
			}
			return base.GetAppElementStart(appointment, proposedStart);
		}

		/// <summary>
		/// Method used to obtain appointment element's end while inplace editing.
		/// </summary>
		/// <param name="appointment">Appointment being edited.</param>
		/// <param name="start">Start of the element.</param>
		/// <param name="proposedEnd">Proposed appointment element's end.</param>
		/// <returns>The end that must be applied to appointment.</returns>
		protected override DateTime GetAppElementEnd(Appointment appointment, DateTime start, DateTime proposedEnd)
		{
			// Lengthens the end so the element spans at least MinAppTime.
			if (proposedEnd.Subtract(start) < MinAppTime)
				proposedEnd = start.Add(MinAppTime);
			return base.GetAppElementEnd(appointment, start, proposedEnd);
		}

		#region ** base overrides
		protected override void MoveLeft(Appointment app)
		{
			// GetNextSlot with false steps to the previous slot; the grid then scrolls so the new
			// start is visible.
			app.Start = ((HorizontalRuler)_ruler).GetNextSlot(app.Start, false);
			// we should make sure that resulting slot's start time is visible
			Grids[0].ScrollTimeIntoView(app.Start);
		}

		protected override void MoveRight(Appointment app)
		{
			app.Start = ((HorizontalRuler)_ruler).GetNextSlot(app.Start, true);
			// we should make sure that resulting slot's start time is visible
			Grids[0].ScrollTimeIntoView(app.Start);
		}

		internal override void RefreshData(bool full)
		{
			BeforeRefreshData();

			Style baseStyle = Theme.TimeLine;
			Style.BackColor = baseStyle.BackColor;
			Style.BackColor2 = baseStyle.BackColor2;
			Style.GradientMode = baseStyle.GradientMode;
			Style.GradientCenter = baseStyle.GradientCenter;
			Style.GradientBlend = baseStyle.GradientBlend;
			Style.Border = new Thickness(0);
			Style.BackImage = baseStyle.BackImage;

			// Zero or negative Schedule values fall back to the defaults.
			_minSlotWidth = Schedule.MinSlotWidth > 0 ? Schedule.MinSlotWidth : TimeLineView.DefaultMinSlotWidth;
			_minDaySlotWidth = Schedule.MinDaySlotWidth > 0 ? Schedule.MinDaySlotWidth : TimeLineView.DefaultMinDaySlotWidth;
			// The vertical bar steps by the minimum slot width of the current style.
			_scroll.SmallChange = GetMinSlotWidth();
			_appHeight = Schedule.AppointmentHeight;

			this.Clear();
			Grids.Clear();

			// clean up visual tree
			for (int i = Children.Count - 1; i >= 0; i--)
			{
				// Walks backwards so removals don't shift the indices still to be visited; the
				// scroll bars and _scroller are kept.
				Element child = Children[i];
				if (!(child is ScrollBarElement) && child != _scroller)
					Children.RemoveAt(i);
			}

			_scroller.Children.Clear();

			Style wm = Theme.TimeLine.Clone();
			wm.Padding = new Thickness(0);
			wm.Border = new Thickness(0, 0, 2, 0);

			_slotsScroller = new Element(wm);
			_slotsScroller.Width = 2;
			_slotsScroller.Height = SystemInformation.HorizontalScrollBarHeight;
			Children.Add(_slotsScroller);

			// A full refresh rebuilds the day list from FirstDate.
			if (full)
				CheckDates(FirstDate);

			// With no days, no ruler or grids are created, and Layout then returns early.
			if (DayCount == 0)
				return;

			// creating all children
			_ruler = TimeRulerBase.CreateRuler(this);
			Children.Add(_ruler);

			ScheduleGroupItemCollection groups = Schedule.VisibleGroupItems;

			// One column, with one row per visible group.
			GridPanel parent = new GridPanel(groups.Count, 1);
			for (int i = 0; i < groups.Count; i++)
			{
				BaseGrid grid = new TimeLineGrid(this, _days, _ruler, groups[i]);
				Grids.Add(grid);
				parent[i, 0].Element = grid;
			}
			_scroller.ContentElement = parent;

			// The now marker is created only when today is one of the shown days.
			if (_days.Contains(DateTime.Today))
				_ruler.CreateNow();

			base.RefreshData(full);
		}

		protected override bool UpdateAppointment(AppElement app, Point point, DateTime newStart)
		{
			// After the base update, Start is recomputed as startBackup plus the drag distance.
			// With a one-day scale the distance is measured from the date of the drag start. So if
			// newStart falls at midnight, the time of day is kept: a backup of Mon 9:30 dragged to
			// Wed 00:00 gives a delta of 2 days and a start of Wed 9:30.
			bool result = base.UpdateAppointment(app, point, newStart);

			Appointment appointment = app.Appointment;
			DateTime proposedStart = appointment.Start;
			DateTime startValue = appointment._dragStartValue;
			// MinValue means no drag start was recorded, so the element's start is used.
			if (startValue == DateTime.MinValue)
				startValue = app.Start;

			TimeSpan deltaT = newStart.Subtract(TimeScale.TotalDays == 1 ? startValue.Date :
				startValue);
			appointment.Start = appointment.startBackup.Add(deltaT);

			// Reports a change if the base did or if the start moved.
			return result || appointment.Start != proposedStart;
		}

		// for timeline we should also apply scroll bar element styles to extra scroll bar
		internal override void ApplyScrollBarElementsStyles()
		{
			base.ApplyScrollBarElementsStyles();
			Owner.ScrollBarElementStyles.ApplyScrollBarElementStyles(_scroll, true);
		}
		#endregion

		#region ** helpers
		private int GetMinSlotWidth()
		{
			return _viewStyle == TimeLineStyleEnum.Days ? _minDaySlotWidth : _minSlotWidth;
		}
		private int GetMinSlotWidth(int min)
		{
			return Math.Max(GetMinSlotWidth(), min);
		}

		protected override void CheckDates(DateTime date)
		{
			// Normalizes the date to midnight and clamps it to LastDate when it falls after
			// LastTime.
			date = date.Date;
			if (date > _calendarInfo.LastTime)
				date = _calendarInfo.LastDate;

			// Keeps the current day count, with at least one day.
			int dc = 1;
			if (DayCount > 0)
				dc = DayCount;
			if (ShowWorkTimeOnly && !_calendarInfo.NoWorkingDays)
			{
				// With work time only, the target is offset from the last day when moving
				// backwards and from the first day otherwise. It then walks in that direction,
				// skipping non-working days, until DayCount reaches the previous count.
				TimeSpan diff = date.Subtract(_days[0]);
				int minus = (int)diff.TotalDays;
				DateTime baseDate = minus < 0 ? _days[dc - 1] : _days[0];
				date = baseDate.AddDays(minus);

				// this is to understand what is the direction of incrementing
				int baseIncrement = minus < 0 ? -1 : 1;

				_days = new List<DateTime>();
				for (int i = 0; DayCount < dc; )
				{
					while (!_calendarInfo.IsWorkingDay(date))
						date = date.AddDays(baseIncrement);
					_days.Add(date);
					date = date.AddDays(baseIncrement);
					i++;
				}
			}
			else
			{
				_days = new List<DateTime>();
				for (int i = 0; i < dc; i++)
					_days.Add(date.AddDays(i));
			}
			// A backward walk adds dates in descending order, so sorting restores ascending order
			// before FirstDate is read.
			_days.Sort();
			FirstDate = _days[0];
		}

		private void CountGridHeights(Graphics g)
		{
			if (DayCount == 0) return;

			// count grid heights
			int height = Height - _ruler.Height - _slotsScroll.Height;
			// The available height excludes the ruler and the horizontal bar. Each grid gets an
			// equal share of at least 34 pixels. For example, 200 pixels and 3 grids give 66 each,
			// and the 2 pixels left over go to the last grid.
			ScrollBarElement scroll = _scroll;
			scroll.Height = _scroller.Height = height;
			int mh = Math.Max(height / Grids.Count, 34);
			foreach (BaseGrid grid in Grids)
			{
				// we have to set new heights for slots here
				((TimeLineGrid)grid).SetSlotsHeight(mh);
				height -= mh;
			}
			if (height > 0)
			{
				TimeLineGrid grid = (TimeLineGrid)Grids[Grids.Count - 1];
				grid.SetSlotsHeight(grid.Height + height);
			}

			// we have to apply the column width of the ruler to grids
			_ruler.Columns[1].Width = Grids[0].Columns[1].Width + 2;

			// Width available for slots after the title column, 10 pixels, and the vertical bar
			// when it is enabled.
			int maxWidth = Width - _ruler.Columns[1].Width - 10;
			if (_scroll.Enabled)
				maxWidth -= _scroll.Width;
			int LastCol = _ruler.Slots.Count - 1;
			// The minimum slot width comes from a measured sample label plus the ruler padding.
			Size s = (new TextElement(Theme.TimeLineRuler)).Measure(g, "22am");
			int minWidth = GetMinSlotWidth(s.Width + Theme.TimeLineRuler.Padding.Width);
			// Total slot width is either the minimum per interval or the available width,
			// whichever is larger. For example, a minimum of 50 over 10 intervals is 500; with 700
			// available, wk is 700 and _slotWidth is 700 / 10 - 4 = 66.
			int wk = Math.Max(minWidth * LastCol, maxWidth);
			_slotWidth = wk / LastCol - 4;

			_slotsScroll.Width = maxWidth;
			// The range equals the overflow, so the bar is enabled only when the slots exceed the
			// visible width.
			_slotsScroll.Maximum = (wk - _slotsScroll.Width);
			_slotsScroll.SmallChange = minWidth; ;
			_slotsScroll.Enabled = _slotsScroll.Maximum > 0;

			height = Height;
			foreach (TimeLineGrid grid in Grids)
			{
				Element bt = grid;
				// Each grid and its parent take the full view width, while their slots span wk.
				bt.Parent.Width = height = Width;
				bt.Width = height;
				grid.SetSlotsWidth(wk);
			}

			_ruler.SetSlotsSize(wk);
		}

		protected override void LayoutChildren(Graphics g)
		{
			Rectangle bounds = ContentBounds;

			// Grids are laid out and their appointments positioned first; then the ruler goes at
			// the top and p moves below it.
			Point p = bounds.Location;
			foreach (BaseGrid grid in Grids)
			{
				grid.Layout(g);
				grid.PositionAppointments();
			}
			foreach (Element child in Children)
			{
				child.SetFlags(ElementFlags.Visible, true);
				child.Layout(g);
			}
			_ruler.Location = p;
			if (_ruler.Height > 0) p.Offset(0, _ruler.Height);

			int totalHeight = 0;
			foreach (BaseGrid grid in Grids)
				totalHeight += grid.Height;
			// The scroll range is the total grid height minus the visible scroller height.
			_scroll.Maximum = totalHeight - _scroller.Height;
			_scroll.Enabled = _scroll.Maximum > 0;

			// compare heights that could be occupied by grids with the one occupied
			if (_scroll.Enabled)
			{
				// here we understand that scrollbar is visible
				_scroller.Width = _ruler.Width = Width - _scroll.Width;
				_scroll.Visible = true;
				// In right-to-left mode the vertical bar sits at the left and pushes the scroller
				// right.
				if (RightToLeft)
				{
					_scroll.Location = p;
					p.Offset(_scroll.Width, 0);
				}
				else
					_scroll.Location = new Point(p.X + _ruler.Width, p.Y);
			}
			else
			{
				// hide scrollbar
				_scroller.Width = _ruler.Width = Width;
				_scroll.Visible = false;
			}
			_scroller.Location = p;
			if (_scroller.Height > 0) p.Offset(0, _scroller.Height);

			// we have to position the ruler and grids(call PositionAppointments)
			if (_ruler.IsDirty) _ruler.Layout(g);
			_ruler.Refresh();

			// Left-to-right mode offsets the bar past the title column plus 10 pixels, matching
			// GetScrollOrigin.
			if (RightToLeft)
				_slotsScroll.Location = new Point(p.X, p.Y);
			else
				_slotsScroll.Location = new Point(p.X + _ruler.Columns[1].Width + 10, p.Y);
			_slotsScroller.Location = new Point(_slotsScroll.Location.X - 2, p.Y);
			foreach (BaseGrid grid in Grids)
			{
				if (grid.IsDirty) grid.Layout(g);
			}

			foreach (Element child in Children)
				if (child.IsDirty) child.Layout(g);
		}

		protected override void AlignChildren(Graphics g)
		{
			// Initial scrolling is handled before the base aligns the children.
			HandleInitialScrolling();
			base.AlignChildren(g);
		}

		public override void Layout(Graphics g)
		{
			// Does nothing when there are no grids, for example when there are no days.
			if (Grids.Count == 0) return;
			Size size = this.Size;
			if (!size.Equals(Owner.ClientSize))
				base.SizeToContent(g, false, Owner.ClientSize);
			// The title column is at least 80 pixels wide, widened to the widest title; every grid
			// gets the same width so the rows line up.
			int max = 80;
			foreach (BaseGrid grid in Grids)
			{
				size = ((TimeLineGrid)grid).LayoutTitle(g);
				int w = size.Width;
				if (max < w)
					max = w;
			}
			// max is max width for grid title
			foreach (BaseGrid item in Grids)
				((TimeLineGrid)item).Columns[1].Width = max;

			// Order matters: appointment heights first, then grid heights and slot widths, and
			// only then the base layout.
			CountAppHeight(g);
			CountGridHeights(g);
			base.Layout(g);

			foreach (BaseGrid grid in Grids)
				((TimeLineGrid)grid).SetScrollPositionByOwner();

			if (_refreshAtEndOfLayout)
			{
				// Cleared before the refresh so each request runs it once.
				_refreshAtEndOfLayout = false;
				base.RefreshData(false);
			}
		}

		public override Point GetScrollOrigin()
		{
			return new Point(_ruler.Columns[1].Width + 10, 0);
		}
		#endregion

		#region ** event handlers
		private void _scroller_ScrollPositionChanged(object sender, EventArgs e)
		{
			// The panel's offset and the bar's value have opposite signs.
			_scroll.Value = -_scroller.ScrollPosition.Y;
		}
		private void ScrollVert(object sender, EventArgs e)
		{
			_scroller.ScrollPosition = new Point(0, -_scroll.Value);
		}
		private void ScrollSlotsHoriz(object sender, EventArgs e)
		{
			// Applies the base ScrollPosition to every grid and to the ruler, so the slots move in
			// step.
			Point sp = new Point(ScrollPosition, 0);
			foreach (TimeLineGrid grid in Grids)
				grid.SetSlotsScrollPosition(sp);
			_ruler.SetSlotsScrollPosition(sp);
		}
		#endregion

		#region ** overridd methods
		internal override bool UpdateScrollPosition(MouseEventArgs e)
		{
			// While the mouse drags, a pointer within one slot width of the right edge shifts the
			// bounds right by a slot. A pointer left of the bounds moves them to the pointer, and
			// one within a slot of the left edge shifts them left. For example, X 100, Right 600,
			// slot 66 and pointer 560 give a dif of -66, so left-to-right ScrollPosition drops by
			// 66.
			Rectangle scr = Owner.ScrollableRectangle;
			Rectangle bounds = scr;
			if (e.X >= bounds.Right - _slotWidth) bounds.X += _slotWidth;
			if (e.X < bounds.X)
				bounds.X = e.X;
			else if (e.X <= bounds.X + _slotWidth)
				bounds.X -= _slotWidth;
			if (bounds != scr)
			{
				int dif = scr.X - bounds.X;
				if (dif != 0)
				{
					ScrollPosition = ScrollPosition + (RightToLeft ? -dif : dif);
					UpdateFirstDate();
					return true;
				}
			}
			return false;
		}

		internal override void ScrollAppointmentIntoView(Appointment app)
		{
			// Scrolls horizontally to the start first; then, if the vertical bar shows, it brings
			// the first element into view and resets X to 0, keeping only the vertical movement.
			Grids[0].ScrollTimeIntoView(app.Start);

			if (_scroll.Visible)
			{
                List<AppElement> elements = this[app];
				if (elements.Count > 0)
				{
                    _scroller.ScrollIntoView(elements[0]);
					_scroller.ScrollPosition = new Point(0, _scroller.ScrollPosition.Y);
				}
			}
		}
		#endregion
	}
}
