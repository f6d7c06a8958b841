/*
 * Hosts a single schedule view (day, timeline, month, week or work week) in _view and forwards
 * most calls to it, doing nothing when no view exists yet. The Schedule setter must run before
 * anything else, because it caches the calendar info and day collection that InitializeView and
 * RefreshUI read. InitializeView picks or accepts a view type for a set of dates, fits the dates
 * to whole weeks and to the calendar range, and raises the owner's BeforeViewChange event. It then
 * either reuses the current view or builds a new one and hosts it as Element. Scroll messages and
 * mouse wheel input become positions that the view validates, and UpdateFirstDate is called after
 * each move; drag-drop and key handling are passed to the owner.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.MisaVia.UI;
using C1.MisaVia;
using C1.Win.Shared.Themes;
using C1.Framework.Html;
using C1.Framework;
using DrawingSize = System.Drawing.Size;
using DrawingPoint = System.Drawing.Point;

namespace C1.Win.MisaVia
{
	internal class ScheduleView: XView
	{
		private MisaVia _owner;
		private BaseView _view;
		private CalendarInfo _info;
		private DayCollection _days;
		private ScheduleViewEnum _viewType;
		private EditOptions _editOptions;
		private WeekViewStyleEnum _weekViewStyle;
		private TimeLineStyleEnum _timeLineStyle;

		/// <summary>
		/// Scroll-bar codes: SB_VERT is the bar passed to GetScrollPos and SetScrollPos, and the
		/// others are matched against the low word of WParam in HandleScrollMessage.
		/// </summary>
		private const int SB_VERT = 1;
		private const int SB_LINEUP = 0;
		private const int SB_LINEDOWN = 1;
		private const int SB_PAGEUP = 2;
		private const int SB_PAGEDOWN = 3;
		private const int SB_THUMBPOSITION = 4;
		private const int SB_THUMBTRACK = 5;
		private const int SB_TOP = 6;
		private const int SB_BOTTOM = 7;

		internal ScheduleView()
		{
			ShowToolTips = true;
			_editOptions = EditOptions.All;
			_weekViewStyle = WeekViewStyleEnum.Office2007;
			_viewType = ScheduleViewEnum.DayView;
		}

		/// <summary>
		/// Reports the view's explicit day list when it has one, otherwise its FirstDate to
		/// LastDate range.
		/// </summary>
		internal void OnSelectionChanged()
		{
			if (_view == null)
				return;
			if (_view._days == null)
			{
				_owner.OnSelectionChanged(new SelectionChangedEventArgs(_view.FirstDate, _view.LastDate));
				return;
			}
			_owner.OnSelectionChanged(new SelectionChangedEventArgs(_view._days));
		}

		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged(e);
			// A layout direction change needs a full rebuild of the view's data.
			RefreshUI(true);
		}

		/// <summary>
		/// Schedule theme.
		/// </summary>
		internal ScheduleTheme Theme
		{
			get { return _owner.Theme; }
			// The value is not stored here, because the getter reads the owner's theme. The setter
			// only pushes the theme into the current view and refreshes tooltips.
			set
			{
				if (_view != null)
					_view.Theme = value;
				UpdateToolTip();
			}
		}

		/// <summary>
		/// Owner schedule.
		/// </summary>
		internal MisaVia Schedule
		{
			get { return _owner; }
			set
			{
				// Later members dereference _owner, _info and _days, so this must be set before
				// InitializeView or RefreshUI runs.
				_owner = value;
				_info = _owner.CalendarInfo;
				_days = _owner.DataStorage.Days;
			}
		}

		/// <summary>
		/// Gets or sets edit options.
		/// </summary>
		internal EditOptions EditOptions
		{
			get { return _editOptions; }
			set
			{
				if (_editOptions != value)
				{
					_editOptions = value;
				}
			}
		}

		internal bool AllowDrag
		{
			get { return (_editOptions & EditOptions.AllowDrag) != EditOptions.None; }
		}

		internal bool AllowKeyboardDrag
		{
			// Keyboard dragging needs both flags; AllowKeyboardDrag alone gives false.
			get { return AllowDrag && (_editOptions & EditOptions.AllowKeyboardDrag) != EditOptions.None; }
		}

		internal CalendarInfo CalendarInfo
		{
			get { return _info; }
		}

		/// <summary>
		/// Get or sets view type.
		/// </summary>
		internal ScheduleViewEnum ViewType
		{
			get { return _viewType; }
			set
			{
				if (_viewType != value)
				{
					// Passes no dates, so InitializeView derives them from the current view or
					// CurrentDate. If the BeforeViewChange handler cancels, _viewType keeps its
					// old value.
					InitializeView(null, value, true);
				}
			}
		}

		/// <summary>
		/// Gets or sets week view style.
		/// </summary>
		public WeekViewStyleEnum WeekViewStyle
		{
			get { return _weekViewStyle; }
			set
			{
				_weekViewStyle = value;
				if (ViewType == ScheduleViewEnum.WeekView)
				{
					// Setting _viewType to DayView makes the WeekView branch of InitializeView
					// build a new view in the new style instead of calling GoToDate on the old
					// one.
					_viewType = ScheduleViewEnum.DayView;
					InitializeView(null, ScheduleViewEnum.WeekView, true);
				}
			}
		}

		public TimeLineStyleEnum TimeLineStyle
		{
			get { return _timeLineStyle; }
			set
			{
				// Applied at once to an open timeline view; a timeline built later in
				// InitializeView reads TimeLineStyle.
				_timeLineStyle = value;
				if (ViewType == ScheduleViewEnum.TimeLineView)
				{
					TimeLineView view = _view as TimeLineView;
					if (view != null)
						view.ViewStyle = value;
				}
			}
		}

		internal bool IsSlotsView
		{
			get { return _view is SlotsView; }
		}

		internal bool IsNoView
		{
			get { return _view == null; }
		}

		internal bool ShowWorkTimeOnly
		{
			get { return _owner.ShowWorkTimeOnly; }
			// The getter reads the owner, while the setter only passes the value to a day or
			// timeline view; any other view ignores it.
			set
			{
				DayView dayView = _view as DayView;
				if (dayView != null)
				{
					dayView.ShowWorkTimeOnly = value;
					return;
				}
				TimeLineView timeLineView = _view as TimeLineView;
				if (timeLineView != null) timeLineView.ShowWorkTimeOnly = value;
			}
		}

		internal bool ShowAllDayArea
		{
			get { return _owner.ShowAllDayArea; }
			set
			{
				DayView dayView = _view as DayView;
				if (dayView != null) dayView.ShowAllDayArea = value;
			}
		}

		internal bool ShowWeekends
		{
			get { return _owner.ShowWeekends; }
			set
			{
				MonthView monthView = _view as MonthView;
				if (monthView != null) monthView.ShowWeekends = value;
			}
		}

		internal WeekTabFormat WeekTabFormat
		{
			get { return _owner.WeekTabFormat; }
			set
			{
				MonthView monthView = _view as MonthView;
				if (monthView != null) monthView.WeekTabFormat = value;
			}
		}

		private ScrollBarElementStyles _scrollBarElementStyles = new ScrollBarElementStyles();

		internal ScrollBarElementStyles ScrollBarElementStyles
		{
			get { return _scrollBarElementStyles; }
			set { _scrollBarElementStyles = value; }
		}

		internal bool IsCurrentView(BaseView view)
		{
			return _view == view;
		}

		internal void FinishDraggingAppointment(Appointment appointment)
		{
			if (_view != null)
				_view.FinishDraggingAppointment(appointment);
		}

		internal void EnterEditMode(Appointment app)
		{
			if (_view != null)
				_view.EnterEditMode(app);
		}

		internal void UpdateSelectedAppointments()
		{
			if (_view != null)
				_view.UpdateSelectedAppointments();
		}

		internal void UpdateGroups()
		{
			if (_view != null)
				_view.UpdateGroups();
		}

		internal void ClearSelectedSlots()
		{
			if (_view != null)
				_view.ClearSelectedSlots();
		}

		internal void ClearSelectedAppointments()
		{
			if (_view != null)
				_view.ClearSelectedAppointments();
		}

		internal void MoveSelectionToSlots(AppElement app, Appointment appointment)
		{
			if (_view != null)
				_view.MoveSelectionToSlots(app, appointment);
		}

		internal void RemoveAppointment(Appointment appointment)
		{
			if (_view != null)
				_view.RemoveAppointment(appointment);
		}

		internal void AddAppointment(Appointment appointment)
		{
			if (_view != null)
				_view.AddAppointment(appointment);
		}

		internal void RefreshAppointment(Appointment appointment)
		{
			if (_view != null)
				_view.RefreshAppointment(appointment);
		}


		/// <summary>
		/// Gets data time at given point.
		/// </summary>
		/// <param name="location">Mouse location or drag pointer location in client coordinate system.</param>
		/// <returns>DateTime value.</returns>
		internal DateTime GetDateTime(Point location)
		{
			// DateTime.MinValue serves as the "no date here" result, and the drag checks compare
			// against it.
			if (_view == null)
				return DateTime.MinValue;
			return _view.GetDateTime(location);
		}

		internal BaseObject GetOwner(Point location)
		{
			if (_view != null)
			{
				// The location arrives in screen coordinates; it is converted to client
				// coordinates, then to view coordinates by GetLocation.
				location = PointToClient(location);
				BaseGrid grid = _view.GetSelectedGrid(_view.GetLocation(location));
				if (grid != null)
				{
					return grid.Owner;
				}
			}
			return null;
		}

		internal BaseGrid GetSelectedGrid(Point location)
		{
			// Unlike GetOwner, this assumes a view exists.
			location = _view.GetLocation(PointToClient(location));
			return _view.GetSelectedGrid(location);
		}

		internal bool IsInView(Element el)
		{
			// ScrollPosition.Y is negative when scrolled, so the offset moves the visible
			// rectangle into content coordinates. For example, scrolled by 120 px,
			// ScrollPosition.Y is -120 and the rectangle shifts down by 120.
			Rectangle rect = ScrollableRectangle;
			rect.Offset(0, -ScrollPosition.Y);
			return el.GetBounds(_view).IntersectsWith(rect);
		}

		internal void InitializeView(DateTime[] dates, ScheduleViewEnum? viewType, bool fireEvent)
		{
			List<DateTime> list = new List<DateTime>();
			if (dates != null) list.AddRange(dates);
			// With no dates supplied, defaults are used: the day view's own days when switching to
			// a timeline, seven days from CurrentDate for a Days-style timeline, otherwise
			// CurrentDate alone.
			if (list.Count == 0)
			{
				if (viewType != null && viewType.Value == ScheduleViewEnum.TimeLineView && (_view is DayView))
				{
					foreach(DateTime date in (_view as DayView)._days)
					{
						list.Add(date);
					}
				}
				else if (viewType != null && viewType.Value == ScheduleViewEnum.TimeLineView && _timeLineStyle == TimeLineStyleEnum.Days)
				{
					for (int i = 0; i < 7; i++) list.Add(_owner.CurrentDate.Date.AddDays(i));
				}
				else
					list.Add(_owner.CurrentDate.Date);
			}
			list.Sort();
			int days = list.Count;
			DayOfWeek ws = _info.WeekStart;
			DateTime first = _info.FirstDate;
			DateTime firstWeekDay = _days.GetFirstWeekDay(first);
			DateTime last = _info.LastTime;
			DateTime start = list[0];
			DateTime end = list[days - 1];
			// days counts the dates and dayCount is the inclusive span. For example, March 1, 2
			// and 5 give days 3 and dayCount 5, and the dates are contiguous only when the two are
			// equal.
			int dayCount = days > 0 ? list[days - 1].Subtract(start).Days + 1 : 1;
			// The automatic choice keeps a Days-style timeline, and more than 14 contiguous dates
			// become a month view. Otherwise a timeline stays a timeline, and contiguous whole
			// weeks from the week start become a week view (7 days) or a month view. A contiguous
			// run as long as the work-day count, with every date a working day, becomes a work
			// week; anything else becomes a day view.
			if (viewType == null)
			{
				if (_viewType == ScheduleViewEnum.TimeLineView && _timeLineStyle == TimeLineStyleEnum.Days)
					viewType = ScheduleViewEnum.TimeLineView;
				else
					if (days > 14 && dayCount == days)
						viewType = ScheduleViewEnum.MonthView;
					else
						if (_viewType == ScheduleViewEnum.TimeLineView)
							viewType = ScheduleViewEnum.TimeLineView;
						else
						{
							if (start.DayOfWeek == ws && days == dayCount && dayCount % 7 == 0)
							{
								if (dayCount == 7)
									viewType = ScheduleViewEnum.WeekView;
								else
									viewType = ScheduleViewEnum.MonthView;
							}
							else
							{
								viewType = ScheduleViewEnum.DayView;
								if (days == dayCount && dayCount == _info.WorkDays.Count)
								{
									viewType = ScheduleViewEnum.WorkWeekView;
									foreach (DateTime d in list)
									{
										if (!_info.IsWorkingDay(d))
										{
											viewType = ScheduleViewEnum.DayView;
											break;
										}
									}
								}
							}
						}
			}
			// Month and week views show whole weeks. Start snaps back to its week start, and a
			// single date in month view gets 35 days. End is then extended to a multiple of 7; for
			// example, a span of 10 days has mod 3, so end moves 4 days, giving 14.
			bool month = viewType.Value == ScheduleViewEnum.MonthView || viewType.Value == ScheduleViewEnum.WeekView;
			if (month)
			{
				start = _days.GetFirstWeekDay(start);
				if (days == 1 && viewType.Value == ScheduleViewEnum.MonthView)
					end = start.AddDays(34);
				dayCount = end.Subtract(start).Days + 1;
				int mod = dayCount % 7;
				if (mod != 0)
					end = end.AddDays(7 - mod); 
				days = (int)(end - start).Days + 1;
			}
			// Month ranges end on the last day of the week holding last, or on the day before last
			// when last begins a week. Start then moves back to keep the same length. Other views
			// shift the whole range back by the overshoot.
			if (end > last)
			{
				if (month)
				{
					DateTime ne;
					if (last.DayOfWeek != ws)
					{
						ne = _days.GetFirstWeekDay(last.AddDays(7)); 
						ne = ne.AddDays(-1);
					}
					else
						ne = last.AddDays(-1);
					end = ne;
					start = end.AddDays(-days + 1);
				}
				else
				{
					int shift = (last - end).Days;
					start = start.AddDays(shift);
					end = end.AddDays(shift);
				}
			}
			// Month ranges restart at the first week day and keep their length only if that still
			// ends before last; other views move just the start to first.
			if (start < first)
			{
				if (month)
				{
					start = firstWeekDay;
					DateTime e = start.AddDays(days - 1);
					if (e < last)
						end = e;
				}
				else
					start = first;
			}
			// Guarantees end is after start, so the range has at least two days.
			if (start >= end)
				end = start.AddDays(1);
			// The list is rebuilt only when the range moved. Month views get every day from start
			// to end. Other views shift each original date by the same offset, which keeps gaps,
			// and drop dates past end.
			if (list.Count != days || list[0] != start || list[days - 1] != end)
			{
				List<DateTime> l = new List<DateTime>();
				if (month)
				{
					for (; start <= end; start = start.AddDays(1))
						l.Add(start);
				}
				else
				{
					int s = (int)(start - list[0]).Days;
					foreach (DateTime d in list)
					{
						DateTime nd = d.AddDays(s);
						if (nd <= end)
							l.Add(nd);
					}
				}
				list = l;
			}
			dates = new DateTime[list.Count];
			list.CopyTo(dates, 0);
			// Handlers may cancel, replace the dates or change the view type; an empty replacement
			// falls back to CurrentDate.
			BeforeViewChangeEventArgs e2 = new BeforeViewChangeEventArgs();
			e2.Dates = dates;
			e2.ViewType = viewType.Value;
			if(fireEvent)
			{
				_owner.OnBeforeViewChange(e2);
				if (e2.Cancel) return;
			}
			if(e2.Dates == null || e2.Dates.Length == 0)
				e2.Dates = new DateTime[]{_owner.CurrentDate.Date};
			dates = e2.Dates; 
			// Each case reuses the current view when it is already of the requested kind.
			// Otherwise Element is cleared, the new view is built, and it is assigned as Element.
			switch(e2.ViewType)
			{
				case ScheduleViewEnum.DayView:
					if(_view is DayView)
						_view.ShowDates(dates);
					else
					{
						_viewType = ScheduleViewEnum.DayView;
						Element = null;
						_view = new DayView(this, _days, dates);
						Element = _view;
					}
					break;
				case ScheduleViewEnum.TimeLineView:
					if (_view is TimeLineView)
						_view.ShowDates(dates);
					else
					{
						_viewType = ScheduleViewEnum.TimeLineView;
						Element = null;
						_view = new TimeLineView(this, _days, dates, TimeLineStyle);
						Element = _view;
					}
					break;
				case ScheduleViewEnum.MonthView:
					// The span is recomputed from the possibly replaced dates. Whole weeks
					// starting on the week start give a month view of exactly dayCount / 7 weeks;
					// otherwise the view is positioned from the first date.
					dayCount = dates[dates.Length - 1].Subtract(dates[0]).Days + 1;
					if (_viewType == ScheduleViewEnum.MonthView)
					{
						if (dates[0].DayOfWeek == ws && dates.Length == dayCount && dayCount % 7 == 0)
							_view.ShowDates(dates);
						else
							_view.GoToDate(dates[0], true);
					}
					else
					{
						Element = null;
						_viewType = ScheduleViewEnum.MonthView;
						if (dates[0].DayOfWeek == ws && dates.Length == dayCount && dayCount % 7 == 0)
							_view = new MonthView(this, _days, dates[0], dayCount / 7);
						else
							_view = new MonthView(this, _days, dates[0]);
						Element = _view;
					}
					break;
				case ScheduleViewEnum.WeekView:
					if (_viewType == ScheduleViewEnum.WeekView)
						_view.GoToDate(dates[0], true);
					else
					{
						Element = null;
						_viewType = ScheduleViewEnum.WeekView;
						// Office2003 style uses a separate week view, and other styles use a
						// full-week day view.
						if (WeekViewStyle == WeekViewStyleEnum.Office2003)
							_view = new WeekView(this, _days, dates[0]);
						else
							_view = new DayView(this, _days, dates[0], DayView.ViewType.FullWeek);
						Element = _view;
					}
					break;
				case ScheduleViewEnum.WorkWeekView:
					if (_viewType == ScheduleViewEnum.WorkWeekView)
					{
						// If the first date is already among the owner's selected dates, the view
						// only refreshes its data instead of reloading dates.
						if (!_owner._selectedDates.Contains(dates[0]))
							_view.ShowDates(dates);
						else
							_view.RefreshData(false);
					}
					else
					{
						_viewType = ScheduleViewEnum.WorkWeekView;
						Element = null;
						_view = new DayView(this, _days, dates[0], DayView.ViewType.WorkWeek);
						Element = _view;
					}
					break;
			}
			// The type comes from the event arguments, since a handler may have changed it.
			_viewType = e2.ViewType;
			OnSelectionChanged();
		}

		public void GoToDate(DateTime date)
		{
			// GoToDate and Navigate assume a view exists.
			_view.GoToDate(date.Date, true);
		}

		internal void Navigate(int increment)
		{
			_view.Navigate(increment);
		}

		internal void EnsureVisibleTime(TimeSpan time)
		{
			if (_view != null)
				_view.EnsureVisibleTime(time);
		}

		internal void ScrollAppointmentIntoView(Appointment app)
		{
			if (_view != null)
				_view.ScrollAppointmentIntoView(app);

		}

		internal void RefreshData(bool full)
		{
			RefreshUI(full);
			OnSelectionChanged();
		}

		internal void ApplyScrollBarElementsStyles()
		{
			(_view as SlotsView)?.ApplyScrollBarElementsStyles();
		}

		/// <summary>
		/// Refreshes the current view.
		/// </summary>
		public override void Refresh()
		{
			if (_owner.Disposing || _owner.IsDisposed) return;
			RefreshUI(false);
			base.Refresh();
		}

		private void RefreshUI(bool full)
		{
			if (_owner.Disposing || _owner.IsDisposed) return;
			UpdateToolTipStyle();
			_owner.SetChildCursor(this);
			if (_view != null)
			{
				// A view whose first date falls outside the calendar range is moved to CurrentDate
				// before reloading.
				if (_view.FirstDate < _info.FirstDate || _view.FirstDate > _info.LastDate)
					_view.FirstDate = _owner.CurrentDate.Date;
				_view.RefreshData(full);
			}
		}

		private void UpdateToolTipStyle()
		{
			InnerTooltip.BackgroundGradient = _owner.Theme.ToolTipBackgroundGradient;
			InnerTooltip.RoundedCorners = _owner.Theme.ToolTipRoundedCorners;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Clicking inside a grid selects that grid's group before the appointment checks.
			Element el = HitTest(e.Location);
			if (el == null) return;
			BaseGrid grid = _view.GetSelectedGrid(_view.GetLocation(e.Location));
			if (grid != null)
			{
				grid.ScheduleGroup.IsSelected = true;
			}
			AppElement appel = el as AppElement ?? (AppElement)el.GetParentOfType(typeof(AppElement));
			if (appel == null)
			{
				// A click outside any appointment clears the selection and raises the change
				// event, but only when something was selected.
				if (_view != null && Schedule.SelectedAppointments.Count > 0)
				{
					_view.ClearSelectedAppointments();
					Schedule.SelectedAppointments.Clear();
					Schedule.OnSelectedAppointmentsChanged(new SelectedAppointmentsChangedEventArgs(null));
				}
			}
			else
			{
				string href = null;
				ElementList list = el.Parent.Children;
				// Walks backward through the clicked element's siblings to the nearest hyperlink
				// marker. A start marker means the click lies inside a link, which is reported
				// with the appointment of the enclosing AppText. A closing marker means the click
				// is outside any link.
				for (int i = list.IndexOf(el); i >= 0; i--)
				{
					HyperlinkElement h = list[i] as HyperlinkElement;
					if (h != null)
					{
						if (!h.Start)
							break;
						AppText at = (AppText)el.GetParentOfType(typeof(AppText));
						if (at == null) break;
						href = h.HRef;
						string target = h.Target;
						AppointmentLinkClickedEventArgs ee = new AppointmentLinkClickedEventArgs(at.Appointment, e.Button, href, target);
						Schedule.OnAppointmentLinkClicked(ee);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Holds the previous client size, which is passed to the view together with the new one.
		/// </summary>
		private DrawingSize _oldSize = new DrawingSize(0, 0);
		protected override void OnSizeChanged(EventArgs e)
		{
			if (Element != null)
			{
				Element.Width = ClientSize.Width;
				((BaseView)Element).OnSizeChanged(_oldSize, ClientSize);
			}
			_oldSize = ClientSize;
			base.OnSizeChanged(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// Slot views scroll themselves through the base handler; other views scroll here, and
			// only when no mouse button is held.
			if (!(_view is SlotsView))
			{
				if (MouseButtons != MouseButtons.None) return;
				DrawingPoint pt = ScrollPosition;
				bool onlyVert = ScrollBars == ScrollBars.Vertical || ScrollBars == ScrollBars.Both;
				int vpos = onlyVert ? GetScrollPos(1) : -pt.Y;
				int step = _view.GetScrollStep(e);
				// A negative delta (wheel down) raises the position. For example, position 100
				// with step 20 becomes 120, then GetValidPosition clamps it.
				vpos = e.Delta < 0 ? vpos + step : vpos - step;
				vpos = _view.GetValidPosition(vpos);
				// Scroll bar, ScrollPosition, first date and the owner are updated only when the
				// validated position actually changed.
				if (vpos != GetScrollPos(1))
				{
					SetScrollPos(1, vpos);
					pt.Y = onlyVert ? -GetScrollPos(1) : -vpos;
					ScrollPosition = pt;
					_view.UpdateFirstDate();
					_owner.child_MouseWheel(this, e);
				}
			}
			else
				base.OnMouseWheel(e);
		}

		protected override void HandleScrollMessage(Message m)
		{
			int barType = 0;
			int step = 0, bigstep = 0;
			// Only messages with code 0x115 are handled; all others return untouched.
			if (m.Msg == 0x115)
			{
				barType = SB_VERT;
				step = _view.GetScrollStep(null);
				bigstep = _view.GetBigScrollStep();
				// The page step is never smaller than the line step.
				bigstep = bigstep < step ? step : bigstep;
			}
			else
				return;
			int pos = GetScrollPos(barType);
			long loword = (long)(m.WParam.ToInt64() & 0xffff);
			switch (loword)
			{
				case SB_TOP:
					pos = 0;
					break;
				case SB_BOTTOM:
					// int.MaxValue relies on GetValidPosition to clamp it to the real bottom.
					pos = int.MaxValue;
					break;
				case SB_LINEDOWN:
					pos += step;
					break;
				case SB_LINEUP:
					pos -= step;
					break;
				case SB_PAGEDOWN:
					pos += bigstep;
					break;
				case SB_PAGEUP:
					pos -= bigstep;
					break;
				case SB_THUMBPOSITION:
					pos = GetTrackPos(barType);
					break;
				case SB_THUMBTRACK:
					pos = GetTrackPos(barType);
					pos = _view.GetValidPosition(pos);
					// Live thumb dragging moves the content only when ScrollTrack is on.
					if (!ScrollTrack) return;
					break;
			}
			// Nothing happens when the action leaves the position unchanged.
			if (pos == GetScrollPos(barType)) return;
			pos = _view.GetValidPosition(pos);
			SetScrollPos(barType, pos);
			DrawingPoint pt = ScrollPosition;
			pt.Y = -GetScrollPos(1);
			ScrollPosition = pt;
			_view.UpdateFirstDate();
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// These keys are claimed as input keys and acted on here. F2 edits only when exactly
			// one appointment is selected, and Tab and Shift+Tab move the appointment selection
			// forward or back.
			switch (keyData)
			{
				case Keys.F2:
					if (_owner.SelectedAppointments.Count == 1)
						EnterEditMode(_owner.SelectedAppointments[0]);
					return true;
				case Keys.Tab:
					_owner.SelectAppointment(true);
					return true;
				case Keys.Tab | Keys.Shift:
					_owner.SelectAppointment(false);
					return true;
			}
			return base.IsInputKey(keyData);
		}

		#region Drag'n'Drop

		protected override void OnDragOver(DragEventArgs drgevent)
		{
			if (GetDrgEvent(drgevent))
				base.OnDragOver(drgevent);
			// The owner is told of every drag-over, accepted or not.
			_owner.FireDragOver(this, drgevent);
		}

		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			if (GetDrgEvent(drgevent))
				base.OnDragEnter(drgevent);
		}

		private bool GetDrgEvent(DragEventArgs drgevent)
		{
			// The effect defaults to None. Data is accepted only if the owner validates it, and
			// non-file data must also be over a point that maps to a date. Copy is preferred over
			// Move, and the return value tells the caller whether to run the base handler.
			drgevent.Effect = DragDropEffects.None;
			if (_owner.IsValidData(drgevent.Data))
			{
				if (!drgevent.Data.GetDataPresent(DataFormats.FileDrop))
				{
					Point p = new Point(drgevent.X, drgevent.Y);
					if (_owner.GetDateTimeAtPointInternal(p) == DateTime.MinValue)
					{
						drgevent.Effect = DragDropEffects.None;
						return false;
					}
				}
				if ((drgevent.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
				{
					drgevent.Effect = DragDropEffects.Copy;
				}
				else
					if ((drgevent.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
					{
						drgevent.Effect = DragDropEffects.Move;
					}
				return true;
			}
			return false;
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			_owner.PerformDragDrop(drgevent);
			base.OnDragDrop(drgevent);
		}
		#endregion

		#region Proxy properties
		#region View Scroll properties
		/// <summary>
		/// Slot views keep one scroll coordinate: a day view scrolls on Y, other slot views on X.
		/// Other views use the control's own scroll position, and setting it also updates the
		/// view's first date.
		/// </summary>
		public Point ViewScrollPosition
		{
			get
			{
				SlotsView view = _view as SlotsView;
				if (view != null)
					return view is DayView ? new Point(0, view.ScrollPosition) : new Point(view.ScrollPosition, 0);
				return base.ScrollPosition;
			}
			set
			{
				SlotsView view = _view as SlotsView;
				if (view != null)
				{
					if (view is DayView)
						view.ScrollPosition = value.Y;
					else
						view.ScrollPosition = value.X;
				}
				else
				{
					base.ScrollPosition = value;
					_view.UpdateFirstDate();
				}
			}
		}

		public Size ViewScrollSize
		{
			get
			{
				SlotsView view = _view as SlotsView;
				return view != null ? view.ScrollSize : base.ScrollSize;
			}
		}

		public Rectangle ViewScrollableRectangle
		{
			get
			{
				SlotsView view = _view as SlotsView;
				return view != null ? view.ScrollableRectangle : base.ScrollableRectangle;
			}
		}
		#endregion
		#endregion
	}
}
