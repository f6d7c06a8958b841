/*
 * Hosts the one scheduler view currently shown (day, work week, week, month or timeline) as the
 * Element of a scrolling element control, and forwards settings, appointment operations and
 * navigation from the owning MisaVia control to it. InitializeView is the central path. It turns a
 * set of dates and an optional requested kind into a normalized date range, lets the owner cancel
 * or alter the change through OnBeforeViewChange, then reuses or replaces the view and reports the
 * selection. Schedule must be assigned first, because view creation and refreshes read the
 * calendar settings and day collection it caches. Mouse, wheel, scrollbar, key and drag-and-drop
 * events are routed to the view or back to the owner.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.Shared.Themes;

namespace C1.Win.MisaVia
{
	internal class ScheduleView : C1.Framework.XView
	{
		#region Fields

		// View
		private MisaVia _schedule;
		private UI.BaseView _view = null;
		private C1.MisaVia.CalendarInfo _calendarInfo;
		private C1.MisaVia.DayCollection _days;
		/// <summary>
		/// Records which kind _view is; InitializeView compares against it to decide whether to
		/// reuse or recreate the view.
		/// </summary>
		private ScheduleViewEnum _viewType;

		private EditOptions _editOptions;
		private WeekViewStyleEnum _weekViewStyle;
		private TimeLineStyleEnum _timeLineStyle;

		private ScrollBarElementStyles _scrollBarElementStyles = new ScrollBarElementStyles();

		/// <summary>
		/// Previous client size, passed to the view together with the new one in OnSizeChanged.
		/// </summary>
		private Size _clientSize = new Size(0, 0);

		#endregion

		#region EventHandlers

		/// <summary>
		/// Views that track a discrete day collection report those days; the others report their
		/// first-to-last range.
		/// </summary>
		internal void OnSelectionChanged()
		{
			if (_view==null)
				return;
			if (_view._days==null)
				_schedule.OnSelectionChanged(new SelectionChangedEventArgs(_view.FirstDate,_view.LastDate));
			else
				_schedule.OnSelectionChanged(new SelectionChangedEventArgs(_view._days));
		} 

		#endregion

		#region Constructors

		internal ScheduleView() : base()
		{
			ShowToolTips = true;
			_editOptions = EditOptions.All;
			_weekViewStyle = WeekViewStyleEnum.Office2007;
			_viewType = ScheduleViewEnum.DayView;
		}

		#endregion

		#region OnRightToLeftChanged

		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged(e);
			
			_initialize(true);
		}

		#endregion

		#region EditOptions

		internal UI.ScheduleTheme Theme
		{
			get
			{
				return _schedule.Theme;
			}
			set
			{
				if (_view!=null)
					_view.Theme = value;

				UpdateToolTip();
			}
		}

		internal MisaVia Schedule
		{
			get
			{
				return _schedule;
			}
			// Caches the owner's calendar settings and day collection. InitializeView and
			// _initialize read these, so this must run before any view is built.
			set
			{
				_schedule = value;
				_calendarInfo = _schedule.CalendarInfo;
				_days = _schedule.DataStorage.Days;
			}
		}

		internal EditOptions EditOptions
		{
			get
			{
				return _editOptions;
			}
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
			get
			{
				return (_editOptions & EditOptions.AllowDrag) != 0;
			}
		}

		#endregion
		#region ViewType

		internal C1.MisaVia.CalendarInfo CalendarInfo
		{
			get
			{
				return _calendarInfo;
			}
		}

		internal ScheduleViewEnum ViewType
		{
			get
			{
				return _viewType;
			}
			// No dates are given, so the view is rebuilt from the current date, and the
			// before-change event is raised.
			set
			{
				if (_viewType != value)
				{
					InitializeView(null,value,true);
				}
			}
		}

		public WeekViewStyleEnum WeekViewStyle
		{
			get
			{
				return _weekViewStyle;
			}
			// Setting _viewType to DayView first makes InitializeView treat WeekView as a
			// different kind, so the view is recreated with the new style instead of only moving
			// to a date.
			set
			{
				_weekViewStyle = value;
				if (ViewType==ScheduleViewEnum.WeekView)
				{
					this._viewType = ScheduleViewEnum.DayView;
					InitializeView(null,ScheduleViewEnum.WeekView,true);
				}
			}
		}

		public TimeLineStyleEnum TimeLineStyle
		{
			get
			{
				return _timeLineStyle;
			}
			// A timeline that is already shown takes the style at once; otherwise the style is
			// used the next time a timeline view is created.
			set
			{
				_timeLineStyle = value;
				if (ViewType==ScheduleViewEnum.TimeLineView)
				{
					UI.TimeLineView view = _view as UI.TimeLineView;
					if (view!=null)
						view.ViewStyle = value;
				}
			}
		}

		internal bool IsSlotsView
		{
			get
			{
				return _view is UI.SlotsView;
			}
		}

		internal bool IsNoView
		{
			get
			{
				return _view==null;
			}
		}
		#endregion

		#region Properties for View

		internal bool ShowWorkTimeOnly
		{
			get
			{
				return _schedule.ShowWorkTimeOnly;
			}
			// The value is only pushed to a day or timeline view; the getter still reads the
			// owner, which this setter does not update.
			set
			{
				UI.DayView dayView = _view as UI.DayView;
				if (dayView!=null)
					dayView.ShowWorkTimeOnly = value;
				else
				{
					UI.TimeLineView timeLineView = _view as UI.TimeLineView;
					if (timeLineView!=null)
						timeLineView.ShowWorkTimeOnly = value;
				}
			}
		}

		internal bool ShowAllDayArea
		{
			get
			{
				return _schedule.ShowAllDayArea;
			}
			set
			{
				UI.DayView view = _view as UI.DayView;
				if (view!=null)
					view.ShowAllDayArea = value;
			}
		}

		internal bool ShowWeekends
		{
			get
			{
				return _schedule.ShowWeekends;
			}
			set
			{
				UI.MonthView view = _view as UI.MonthView;
				if (view!=null)
					view.ShowWeekends = value;
			}
		}

		internal WeekTabFormat WeekTabFormat
		{
			get
			{
				return _schedule.WeekTabFormat;
			}
			set
			{
				UI.MonthView view = _view as UI.MonthView;
				if (view!=null)
					view.WeekTabFormat = value;
			}
		}

		#endregion Properties for View
		
		internal ScrollBarElementStyles ScrollBarElementStyles
		{
			get
			{
				return _scrollBarElementStyles;
			}
			set
			{
				_scrollBarElementStyles = value;
			}
		}

		internal bool IsCurrentView(UI.BaseView view)
		{
			return _view == view;
		}

		internal void FinishDraggingAppointment(C1.MisaVia.Appointment appointment)
		{
			if (_view!=null)
				_view.FinishDraggingAppointment(appointment);
		}

		internal void EnterEditMode(C1.MisaVia.Appointment app)
		{
			if (_view!=null)
				_view.EnterEditMode(app);
		}

		internal void UpdateSelectedAppointments()
		{
			if (_view!=null)
				_view.UpdateSelectedAppointments();
		}

		internal void UpdateGroups()
		{
			if (_view!=null)
				_view.UpdateGroups();
		}

		internal void ClearSelectedAppointments()
		{
			if (_view!=null)
				_view.ClearSelectedAppointments();
		}

		internal void RemoveAppointment(C1.MisaVia.Appointment appointment)
		{
			if (_view!=null)
				_view.RemoveAppointment(appointment);
		}

		internal void AddAppointment(C1.MisaVia.Appointment appointment)
		{
			if (_view!=null)
				_view.AddAppointment(appointment);
		}

		internal void RefreshAppointment(C1.MisaVia.Appointment appointment)
		{
			if (_view!=null)
				_view.RefreshAppointment(appointment);
		}

		internal DateTime GetDateTime(Point location)
		{
			if (_view==null)
				return DateTime.MinValue;
			return _view.GetDateTime(location);
		}

		/// <summary>
		/// location is in screen coordinates. It is converted to client coordinates and then to
		/// view coordinates to find the grid whose owner is returned.
		/// </summary>
		internal C1.MisaVia.BaseObject GetOwner(Point location)
		{
			if (_view!=null)
			{
				Point pt = PointToClient(location);
				UI.BaseGrid grid = _view.GetSelectedGrid(_view.GetLocation(pt));
				if (grid!= null)
					return grid.Owner;
			}

			return null;
		}
		
		internal UI.BaseGrid GetSelectedGrid(Point location)
		{
			return _view.GetSelectedGrid(_view.GetLocation(this.PointToClient(location)));
		}

		/// <summary>
		/// ScrollPosition.Y holds the negated scroll offset, so shifting the visible rectangle by
		/// its negation puts it in the view's content coordinates before the intersection test.
		/// </summary>
		internal bool IsInView(C1.Framework.Element el)
		{
			Rectangle rect = this.ScrollableRectangle;

			rect.Offset(0, -this.ScrollPosition.Y);

			return el.GetBounds(_view).IntersectsWith(rect);
		}

		/// <summary>
		/// dates may be null or unsorted, and a null viewType lets the kind be inferred. The steps
		/// are: default and sort the dates, infer the kind, widen week-based ranges to whole weeks,
		/// shift or clamp the range into the calendar's first and last dates, raise
		/// OnBeforeViewChange when fireEvent is set, then show the resulting dates.
		/// </summary>
		internal void InitializeView(DateTime[] dates, ScheduleViewEnum? viewType, bool fireEvent)
		{
			List<DateTime> list = new List<DateTime>();

			if (dates!=null)
				list.AddRange(dates);
			
			// With no dates given, a switch from a day view to the timeline keeps the day view's
			// days. A Days-style timeline shows seven days from the current date, and anything
			// else shows the current date alone.
			if (list.Count==0)
				if (viewType.HasValue && viewType.Value == ScheduleViewEnum.TimeLineView && _view is UI.DayView)
				{
					foreach (DateTime day in ((UI.DayView)_view)._days)
						list.Add(day);
				}
				else if (viewType.HasValue && viewType.Value == ScheduleViewEnum.TimeLineView && TimeLineStyle == TimeLineStyleEnum.Days)
				{
					for (int i = 0; i < 7; i++)
						list.Add(_schedule.CurrentDate.Date.AddDays(i));
				}
				else
					list.Add(_schedule.CurrentDate.Date);

			list.Sort();

			int count = list.Count;
			DayOfWeek weekStart = _calendarInfo.WeekStart;

			DateTime firstDate = _calendarInfo.FirstDate;
			DateTime firstWeekDate = _days.GetFirstWeekDay(firstDate);
			DateTime lastDate = _calendarInfo.LastTime;

			DateTime selectedFirstDate = list[0];
			DateTime selectedLastDate = list[count-1];
			// Inclusive span in days of the sorted dates; it equals count when the dates are
			// consecutive.
			int selectedDateCount = count <= 0 ? 1 : list[count-1].Subtract(selectedFirstDate).Days + 1;

			// With weeks starting on Sunday, Sunday through Saturday gives WeekView. Fourteen
			// consecutive days from a Sunday give MonthView, and so do any 15 or more consecutive
			// days. Monday to Friday gives WorkWeekView when there are five work days and all five
			// are working days. Dates with gaps give DayView. A Days-style timeline stays a
			// timeline, and so does any other timeline unless the range is 15 or more consecutive
			// days.
			if (viewType==null)
			{
				if (_viewType == ScheduleViewEnum.TimeLineView && TimeLineStyle == TimeLineStyleEnum.Days)
					viewType = ScheduleViewEnum.TimeLineView;
				else
				if (count > 14 && selectedDateCount == count)	// range > 2 weeks
					viewType = ScheduleViewEnum.MonthView;
				else
				if (_viewType == ScheduleViewEnum.TimeLineView)
					viewType = ScheduleViewEnum.TimeLineView;
				else 
				if (selectedFirstDate.DayOfWeek == weekStart && count == selectedDateCount && selectedDateCount%7 == 0)
				{
					if (selectedDateCount == 7)
						viewType = ScheduleViewEnum.WeekView;
					else
						viewType = ScheduleViewEnum.MonthView;
				}
				else
				{
					viewType = ScheduleViewEnum.DayView;
						// check for work week
					if (count == selectedDateCount && selectedDateCount == _calendarInfo.WorkDays.Count)
					{
						viewType = ScheduleViewEnum.WorkWeekView;
						foreach(DateTime day in list)
							if (!_calendarInfo.IsWorkingDay(day))
							{
								viewType = ScheduleViewEnum.DayView;
								break;
							}
					}
				}
			}

			bool isWeekBased = viewType.Value == ScheduleViewEnum.MonthView || viewType.Value == ScheduleViewEnum.WeekView;

			// Snaps the start to the week start and pads the end to a whole week; a single date in
			// month view spans five weeks. For example, with weeks starting Sunday, Wednesday day
			// 10 to Friday day 19 becomes Sunday day 7 to Saturday day 20, so count becomes 14.
			if (isWeekBased)
			{
				selectedFirstDate = _days.GetFirstWeekDay(selectedFirstDate);
				if (count == 1 && viewType.Value == ScheduleViewEnum.MonthView)
					selectedLastDate = selectedFirstDate.AddDays(35-1);	// 5 weeks
				selectedDateCount = selectedLastDate.Subtract(selectedFirstDate).Days + 1;

				int rem = selectedDateCount%7;
				if (rem > 0)
					selectedLastDate = selectedLastDate.AddDays(7-rem);
			
				count = (selectedLastDate-selectedFirstDate).Days + 1;
			}

			// If the range runs past the calendar's end, a week-based range is moved to end on the
			// last day of the week that contains lastDate, keeping its length; when lastDate falls
			// on the week start, it ends the day before lastDate instead. Other ranges are shifted
			// back by the overshoot and keep their spacing.
			if (selectedLastDate > lastDate)
			{
				if (isWeekBased)
				{
					DateTime last;

					if (lastDate.DayOfWeek != weekStart)
					{
						DateTime dt = _days.GetFirstWeekDay(lastDate.AddDays(7));
						last = dt.AddDays(-1);
					}
					else
						last = lastDate.AddDays(-1);
					
					selectedLastDate = last;
					selectedFirstDate = selectedLastDate.AddDays(-count+1);
				}
				else
				{
					int days = (lastDate-selectedLastDate).Days;

					selectedFirstDate = selectedFirstDate.AddDays(days);
					selectedLastDate = selectedLastDate.AddDays(days);
				}
			}

			// If the range starts before the calendar's start, a week-based range restarts at the
			// first week's start and keeps its length unless that would reach lastDate. Other
			// ranges only have their start moved to firstDate.
			if (selectedFirstDate < firstDate)
			{
				if (isWeekBased)
				{
					selectedFirstDate = firstWeekDate;
					DateTime dt = selectedFirstDate.AddDays(count-1);
					if (dt< lastDate)
						selectedLastDate = dt;
				}
				else
					selectedFirstDate = firstDate;
			}

			// A single-day range gets an end on the next day. This only bounds the rebuild below,
			// which for a day view still keeps just the one date, because the offset there is
			// zero.
			if (selectedFirstDate >= selectedLastDate)
				selectedLastDate = selectedFirstDate.AddDays(1);

			// Rebuilds the list only when the range changed. Week-based views get every day of the
			// range; other views keep their original pattern of dates, shifted by the start's
			// offset, and drop any date past the end.
			if (list.Count != count || list[0] != selectedFirstDate || list[count-1] != selectedLastDate)
			{
				List<DateTime> l = new List<DateTime>();

				if (isWeekBased)
				{
					while(selectedFirstDate <= selectedLastDate)
					{
						l.Add(selectedFirstDate);
						selectedFirstDate = selectedFirstDate.AddDays(1);
					}
				}
				else
				{
					int days = (selectedFirstDate-list[0]).Days;

					foreach (DateTime day in list)
					{
						DateTime dt = day.AddDays(days);
						if (dt <= selectedLastDate)
							l.Add(dt);
					}
				}

				list = l;
			}

			dates = new DateTime[list.Count];
			list.CopyTo(dates, 0);

			BeforeViewChangeEventArgs viewArgs = new BeforeViewChangeEventArgs();
			viewArgs.Dates = dates;
			viewArgs.ViewType = viewType.Value;

			// Handlers may cancel the change or replace the dates and the kind; if they leave the
			// dates empty or null, the current date is used.
			if (fireEvent)
			{
				_schedule.OnBeforeViewChange(viewArgs);
				if (viewArgs.Cancel)
					return;	// cancel
			}

			if (viewArgs.Dates==null || viewArgs.Dates.Length==0)
				viewArgs.Dates = new DateTime[1] {_schedule.CurrentDate.Date};

			dates = viewArgs.Dates;

			// A view of the same kind is reused by showing the new dates or moving to the first
			// date. Otherwise Element is cleared, the new view is built, and Element is then set
			// to it.
			switch(viewArgs.ViewType)
			{
				case ScheduleViewEnum.DayView:
					if (_view is UI.DayView)
						_view.ShowDates(dates);
					else
					{
						_viewType = ScheduleViewEnum.DayView;
						Element = null;
						_view = new UI.DayView(this,_days,dates);
						Element = _view;
					}
					break;
				case ScheduleViewEnum.TimeLineView:
					if (_view is UI.TimeLineView)
						_view.ShowDates(dates);
					else
					{
						_viewType = ScheduleViewEnum.TimeLineView;
						Element = null;
						_view = new UI.TimeLineView(this,_days,dates,TimeLineStyle);
						Element = _view;
					}
					break;
				case ScheduleViewEnum.MonthView:
				
					selectedDateCount = dates[dates.Length-1].Subtract(dates[0]).Days + 1;

					if (_viewType == ScheduleViewEnum.MonthView)
					{
						// Dates that form whole weeks from the week start are shown as that many
						// weeks, so 35 days give five; any other set only moves the month view to
						// its first date.
						if (dates[0].DayOfWeek==weekStart && dates.Length==selectedDateCount && selectedDateCount%7==0)
							_view.ShowDates(dates);
						else
							_view.GoToDate(dates[0], true);
					}
					else
					{
						Element = null;
						_viewType = ScheduleViewEnum.MonthView;
					
						if (dates[0].DayOfWeek==weekStart && dates.Length==selectedDateCount && selectedDateCount%7==0)
							_view = new UI.MonthView(this,_days, dates[0],selectedDateCount / 7);
						else
							_view = new UI.MonthView(this,_days, dates[0]);

						Element = _view;
					}
					break;
				case ScheduleViewEnum.WeekView:
				{
					if (_viewType == ScheduleViewEnum.WeekView)
					{
						_view.GoToDate(dates[0], true);
					}
					else
					{
						Element = null;
						_viewType = ScheduleViewEnum.WeekView;
						if (WeekViewStyle == WeekViewStyleEnum.Classic)
							_view = new UI.WeekView(this, _days, dates[0]);
						else
							_view = new UI.DayView(this, _days, dates[0], UI.DayView.ViewType.FullWeek);

						Element = _view;
					}
					break;
				}
				case ScheduleViewEnum.WorkWeekView:
				{
					if (_viewType == ScheduleViewEnum.WorkWeekView)
					{
						// If the first date is already among the owner's selected dates, the data
						// is only refreshed.
						if (!_schedule._selectedDates.Contains(dates[0]))
							_view.ShowDates(dates);
						else
							_view.RefreshData(false);
					}
					else
					{
						_viewType = ScheduleViewEnum.WorkWeekView;
						Element = null;
						_view = new UI.DayView(this, _days, dates[0], UI.DayView.ViewType.WorkWeek);
						Element = _view;
					}
					break;
				}
			}

			// Taken from the event arguments, so the kind a handler chose is the one recorded.
			_viewType = viewArgs.ViewType;
			OnSelectionChanged();
		}

		public void GoToDate(DateTime date)
		{
			_view.GoToDate(date.Date, true);
		}

		#region Navigation

		internal void Navigate(int increment)
		{
			_view.Navigate(increment);
		}

		internal void EnsureVisibleTime(TimeSpan time)
		{
			if (_view!=null)
				_view.EnsureVisibleTime(time);
		}

		internal void ScrollAppointmentIntoView(C1.MisaVia.Appointment app)
		{
			if (_view!=null)
				_view.ScrollAppointmentIntoView(app);
		}

		#endregion Navigation

		internal void RefreshData(bool full)
		{
			_initialize(full);
			
			OnSelectionChanged();
		}

		internal void ApplyScrollBarElementsStyles()
		{
			UI.SlotsView view = _view as UI.SlotsView;
			if (view!=null)
				view.ApplyScrollBarElementsStyles();
		}

		public override void Refresh()
		{
			_initialize(false);

			base.Refresh();
		}

		/// <summary>
		/// Applies theme values to the tooltip, moves the view back to the current date when its
		/// first date lies outside the calendar's range, then refreshes the view with full.
		/// </summary>
		private void _initialize(bool full)
		{
			InitializeTheme();

			_schedule.SetChildCursor(this);

			if (_view != null)
			{
				// check if first date in CalendarInfo
				if (_view.FirstDate < _calendarInfo.FirstDate || _view.FirstDate > _calendarInfo.LastDate)
					_view.FirstDate = _schedule.CurrentDate.Date;

				_view.RefreshData(full);
			}
		}

		private void InitializeTheme()
		{
			InnerTooltip.BackgroundGradient = _schedule.Theme.ToolTipBackgroundGradient;
			InnerTooltip.RoundedCorners = _schedule.Theme.ToolTipRoundedCorners;
		}

		#region Events

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			C1.Framework.Element el = HitTest(e.Location);
			
			if (el == null)
				return;

			// A click on an element first selects the group of the grid under the pointer.
			UI.BaseGrid grid = _view.GetSelectedGrid(_view.GetLocation(e.Location));

			if (grid!=null)
				grid.ScheduleGroup.IsSelected = true;

			UI.AppElement parent = el as UI.AppElement ?? (UI.AppElement)el.GetParentOfType(typeof(UI.AppElement));

			// A click outside any appointment clears the selection, and the change event is raised
			// only if something was selected.
			if (parent == null)
			{
				if (_view != null)
				{
					if (_schedule.SelectedAppointments.Count>0)
					{
						_view.ClearSelectedAppointments();
						_schedule.SelectedAppointments.Clear();

						_schedule.OnSelectedAppointmentsChanged(
							new SelectedAppointmentsChangedEventArgs(null));
					}
				}
				return;
			}

			// Walks back from the clicked element through its siblings to the nearest hyperlink
			// element. If that element is marked Start, the click counts as a link click for the
			// enclosing appointment text; otherwise the search ends.
			C1.Framework.ElementList list = el.Parent.Children;

			for (int i=list.IndexOf(el); i>=0; i--)
			{
				C1.Framework.Html.HyperlinkElement link = list[i] as C1.Framework.Html.HyperlinkElement;
				
				if (link != null)
				{
					if (link.Start)
					{
						UI.AppText txt = (UI.AppText)el.GetParentOfType(typeof(UI.AppText));

						if (txt == null)
							break;

						AppointmentLinkClickedEventArgs e2 = new AppointmentLinkClickedEventArgs(txt.Appointment, e.Button, link.HRef, link.Target);
						_schedule.OnAppointmentLinkClicked(e2);
						return;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The view's width follows the client width, and the view receives both the previous and
		/// the new size before the stored previous size is updated.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			if (Element != null)
			{
				Element.Width = ClientSize.Width;
				((UI.BaseView)Element).OnSizeChanged(_clientSize, ClientSize);
			}

			_clientSize = ClientSize;

			base.OnSizeChanged(e);
		}

		/// <summary>
		/// Slots views use the base scrolling. Other views scroll vertically by their own step, and
		/// a negative delta moves down. The wheel is ignored while a mouse button is held, and
		/// nothing happens when the validated position is unchanged. ScrollPosition.Y is kept as
		/// the negated scroll position, and the view's first date is updated from it.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if (!(_view is UI.SlotsView))
			{
				if (Control.MouseButtons!= MouseButtons.None)
					return;

				Point pt = ScrollPosition;

				int pos = GetScrollPos(1);
				int step = _view.GetScrollStep(e);

				pos = e.Delta<0 ? pos+step : pos-step;

				pos = _view.GetValidPosition(pos);

				if (pos==GetScrollPos(1))
					return;

				SetScrollPos(1, pos);

				pt.Y = -GetScrollPos(1);
				ScrollPosition = pt;

				_view.UpdateFirstDate();
				_schedule.child_MouseWheel(this, e);
			}
			else
				base.OnMouseWheel(e);
		}

		/// <summary>
		/// The actions run while the key is being classified. F2 edits the appointment when exactly
		/// one is selected, and Tab or Shift+Tab move the appointment selection forward or back.
		/// Returning true keeps these keys from being handled as focus navigation.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			switch(keyData)
			{
				case Keys.F2:
				{
					if (_schedule.SelectedAppointments.Count == 1)
						EnterEditMode(_schedule.SelectedAppointments[0]);
					return true;
				}
				case Keys.Tab:
				{
					_schedule.SelectAppointment(true);
					return true;
				}
				case Keys.Shift | Keys.Tab:
				{
					_schedule.SelectAppointment(false);
					return true;
				}	
			}
			
			return base.IsInputKey (keyData);
		}

		#region Scrollbars

		/// <summary>
		/// Only vertical scroll messages are handled. The low word of WParam is the scroll request,
		/// and the page step is at least the line step. SB_BOTTOM's int.MaxValue, like every other
		/// result, passes through GetValidPosition before it is applied.
		/// </summary>
		protected override void HandleScrollMessage(Message m)
		{
			int  t_direction=0, t_step=0, t_big_step=0; 
			if(m.Msg == (int)Win32Message.WM_VSCROLL)
			{
				t_direction=Direction.SB_VERT;
				t_step=_view.GetScrollStep(null);
				t_big_step=_view.GetBigScrollStep();
				t_big_step= (t_big_step<t_step)?t_step:t_big_step;
			}		
			else {
				return;
			}				

			int  t_pos= base.GetScrollPos(t_direction);
			

			long n = (m.WParam.ToInt64() & 0xFFFF);
			
			switch(n) 
			{
				case Direction.SB_TOP    : t_pos = 0;                      break;
				case Direction.SB_BOTTOM : t_pos = int.MaxValue;           break;
				case Direction.SB_LINEUP : t_pos-= t_step;            break;
				case Direction.SB_LINEDOWN : t_pos+= t_step;    break;           
				case Direction.SB_PAGEUP : t_pos-= t_big_step;          break;
				case Direction.SB_PAGEDOWN: t_pos+= t_big_step;        break;
				case Direction.SB_THUMBPOSITION: t_pos = base.GetTrackPos(t_direction);   break;
                // While the thumb is dragged, the view moves only if ScrollTrack is on; otherwise
                // it waits for SB_THUMBPOSITION when the thumb is released.
                case Direction.SB_THUMBTRACK:
					{
						t_pos = base.GetTrackPos(t_direction);
						t_pos = _view.GetValidPosition(t_pos);
						if (!this.ScrollTrack)
							return;
						break;
					}
			}             

			// Requests not listed above leave the position unchanged and end here.
			if( t_pos== base.GetScrollPos(t_direction))
			{
				return;			
			}		

			t_pos = _view.GetValidPosition(t_pos);

			base.SetScrollPos(t_direction, t_pos);

			Point pnt = this.ScrollPosition;
			pnt.Y = -base.GetScrollPos(1);
			ScrollPosition = pnt;	

			_view.UpdateFirstDate();
		}

		#endregion

		#region D&D

		protected override void OnDragOver(DragEventArgs drgevent)
		{
			if(ShowDragDrop(drgevent))
				base.OnDragOver(drgevent);

			// The owner is notified on every drag-over, whether or not the data was accepted.
			_schedule.FireDragOver(this, drgevent);
		}

		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			if(ShowDragDrop(drgevent))
				base.OnDragEnter(drgevent);
		}

		/// <summary>
		/// Effect starts at None so that rejected data shows no drop cursor. Data other than file
		/// drops is accepted only over a point that maps to a date, where MinValue means no date.
		/// Copy is preferred over Move when both are allowed.
		/// </summary>
		private bool ShowDragDrop(DragEventArgs e)
		{
			bool result=false;

			e.Effect = DragDropEffects.None;

			if(_schedule.IsValidData(e.Data))
			{
				if(!e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					Point pnt = new Point(e.X, e.Y);

					if (_schedule.GetDateTimeAtPointInternal(pnt)== DateTime.MinValue)
					{
						e.Effect = DragDropEffects.None;
						return false;
					}
				}

				if((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
					e.Effect = DragDropEffects.Copy;
				else if((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
					e.Effect = DragDropEffects.Move;

				result=true;
			}

			return result;
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			_schedule.PerformDragDrop(drgevent);

			base.OnDragDrop(drgevent);
		}

		#endregion D&D

		#endregion Events
	}
}
