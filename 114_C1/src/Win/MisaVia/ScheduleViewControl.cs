/*
 * Hosts one schedule layout at a time inside a scrollable view and switches it among day,
 * work-week, week, month and timeline layouts as the owning MisaVia asks. The owner must be
 * assigned through schedule1 first, since the calendar info and day collection cached there are
 * used by Refresh and DoShowView. DoShowView turns a date list and an optional view type into a
 * final date range, lets BeforeViewChange handlers cancel or change it, then reuses or rebuilds
 * the layout and raises SelectionChanged. Mouse, wheel, scroll-bar and key input goes to the
 * current layout, while drag-and-drop acceptance and drops go to the owner.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.MisaVia.UI;
using C1.MisaVia;

namespace C1.Win.MisaVia
{
	class ScheduleViewControl : XView
	{
		#region members

		/// <summary>
		/// Win32 scroll bar identifier and WM_VSCROLL request codes, compared against the low word
		/// of the message WParam in HandleScrollMessage.
		/// </summary>
		const int SB_VERT = 1;
		const int SB_LINEUP = 0;
		const int SB_LINEDOWN = 1;
		const int SB_PAGEUP = 2;
		const int SB_PAGEDOWN = 3;
		const int SB_THUMBPOSITION = 4;
		const int SB_THUMBTRACK = 5;
		const int SB_TOP = 6;
		const int SB_BOTTOM = 7;

		MisaVia schedule;
		/// <summary>
		/// The current layout, also assigned to Element; it stays null until the first DoShowView,
		/// which is what IsEmpty reports.
		/// </summary>
		ViewLayoutBase scheduler;
		CalendarInfo cnl;
		DayCollection days;
		/// <summary>
		/// Kind of layout currently shown; DoShowView compares the requested kind with it to decide
		/// between reusing the layout and building a new one.
		/// </summary>
		ScheduleViewEnum viewType;
		EditOptions editOptions;
		WeekViewStyleEnum wvStyle;
		TimeLineStyleEnum tlViewStyle;

		#endregion

		#region method members

		internal ScheduleViewControl()
		{
			ShowToolTips = true;
			editOptions = EditOptions.All;
			wvStyle = WeekViewStyleEnum.Office2007;
			viewType = ScheduleViewEnum.DayView;
		}

		/// <summary>
		/// A layout without an explicit date list reports its start-to-end range; otherwise its
		/// selected dates are reported as given.
		/// </summary>
		internal void FireSelectedDatesChanged()
		{
			if (scheduler == null)
				return;
			if (scheduler.SelectedDates == null)
				schedule.RaiseSelectionChanged(new SelectionChangedEventArgs(scheduler.GetStartDate(), scheduler.GetEndDate()));
			else
				schedule.RaiseSelectionChanged(new SelectionChangedEventArgs((IList<DateTime>)scheduler.SelectedDates));
		}

		/// <summary>
		/// Right-to-left mirroring changes geometry, so the layout is rebuilt with forced layout.
		/// </summary>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged(e);
			Refresh(true);
		}

		/// <summary>
		/// Reapplies tooltip theme and cursor, and if the layout's start date lies outside the
		/// calendar's FirstDate..LastDate it first jumps to the owner's current date so the refresh
		/// never shows an out-of-range period.
		/// </summary>
		private void Refresh(bool forceLayout)
		{
			InitToolTip();
			schedule.ApplyCursor(this);
			if (scheduler != null)
			{
				if (scheduler.GetStartDate() < cnl.FirstDate || scheduler.GetStartDate() > cnl.LastDate)
					scheduler.GoToDate(schedule.CurrentDate.Date);
				scheduler.OnRefresh(forceLayout);
			}
		}

		private void InitToolTip()
		{
			InnerTooltip.BackgroundGradient = schedule.Theme.ToolTipBackgroundGradient;
			InnerTooltip.RoundedCorners = schedule.Theme.ToolTipRoundedCorners;
		}

		internal UI.ScheduleTheme Theme
		{
			get
			{
				return schedule.Theme;
			}
			// The value is not stored here: it is pushed to the current layout, and the getter
			// keeps reading the owner's theme.
			set
			{
				if (scheduler != null)
					scheduler.ApplyTheme(value);
				UpdateToolTip();
			}
		}

		internal MisaVia schedule1
		{
			get
			{
				return schedule;
			}
			// The value is dereferenced immediately, so it must be non-null; caching CalendarInfo
			// and Days here is what later members rely on.
			set
			{
				schedule = value;
				cnl = schedule.CalendarInfo;
				days = schedule.DataStorage.Days;
			}
		}

		internal EditOptions EditOptions
		{
			get
			{
				return editOptions;
			}
			set
			{
				if (editOptions != value)
				{
					editOptions = value;
				}
			}
		}

		#region Most usefull properties

		internal bool AllowDrag
		{
			get
			{
				return (editOptions & EditOptions.AllowDrag) != 0;
			}
		}

		internal CalendarInfo CalendarInfo
		{
			get
			{
				return cnl;
			}
		}

		internal ScheduleViewEnum ViewType
		{
			get
			{
				return viewType;
			}
			// Passing null dates lets DoShowView derive them from the current selection or current
			// date; since notify is true a handler may cancel, leaving viewType unchanged.
			set
			{
				if (viewType != value)
				{
					DoShowView(null, value, true);
				}
			}
		}

		public WeekViewStyleEnum WeekViewStyle
		{
			get
			{
				return wvStyle;
			}
			set
			{
				wvStyle = value;
				if (ViewType == ScheduleViewEnum.WeekView)
				{
					// Resetting viewType makes DoShowView see a change of kind, so it builds a
					// layout in the new style instead of only navigating the existing one.
					viewType = ScheduleViewEnum.DayView;
					DoShowView(null, ScheduleViewEnum.WeekView, true);
				}
			}
		}

		public TimeLineStyleEnum TimeLineViewStyle
		{
			get
			{
				return tlViewStyle;
			}
			set
			{
				// An existing timeline gets the new style in place; otherwise the value is only
				// stored for the next TimeLineView2 that DoShowView creates.
				tlViewStyle = value;
				if (ViewType == ScheduleViewEnum.TimeLineView)
				{
					TimeLineView2 dv = scheduler as TimeLineView2;
					if (dv != null)
						dv.SetLineStyle(value);
				}
			}
		}

		internal bool IsWeekView
		{
			get
			{
				return scheduler is ScheduleViewBase3;
			}
		}

		#endregion Most usefull properties

		internal bool IsEmpty
		{
			get
			{
				return scheduler == null;
			}
		}

		internal bool ShowWorkTimeOnly
		{
			// Like the following options, the getter reads the owner while the setter reaches only
			// a layout type that supports the option and does nothing otherwise.
			get
			{
				return schedule.ShowWorkTimeOnly;
			}
			set
			{
				DayView3 dtdw = scheduler as DayView3;
				if (dtdw != null)
					dtdw.ShowWorkTimeOnly = value;
				else
				{
					TimeLineView2 dv = scheduler as TimeLineView2;
					if (dv != null)
						dv.ShowWorkTimeOnly = value;
				}
			}
		}

		internal bool ShowAllDayArea
		{
			get
			{
				return schedule.ShowAllDayArea;
			}
			set
			{
				DayView3 dtdw = scheduler as DayView3;
				if (dtdw != null)
					dtdw.AllDayExpanded = value;
			}
		}

		internal bool ShowWeekends
		{
			get
			{
				return schedule.ShowWeekends;
			}
			set
			{
				WeekMonthView v = scheduler as WeekMonthView;
				if (v != null)
					v.SetShowWeekTabs(value);
			}
		}

		internal WeekTabFormat WeekTabFormat
		{
			get
			{
				return schedule.WeekTabFormat;
			}
			set
			{
				WeekMonthView v = scheduler as WeekMonthView;
				if (v != null)
					v.SetTabFormat(value);
			}
		}

		internal bool IsEqual(ViewLayoutBase source)
		{
			// Reference comparison with the current layout.
			return scheduler == source;
		}

		internal void EditAppointment(C1.MisaVia.Appointment apt)
		{
			// This and the following editing commands forward to the current layout and do nothing
			// while no layout exists.
			if (scheduler != null)
				scheduler.EditAppointment(apt);
		}

		internal void Edit(C1.MisaVia.Appointment apt)
		{
			if (scheduler != null)
				scheduler.BeginEdit(apt);
		}

		internal void Cut()
		{
			if (scheduler != null)
				scheduler.Cut();
		}

		internal void Paste()
		{
			if (scheduler != null)
				scheduler.Paste();
		}

		internal void ClearSelection()
		{
			if (scheduler != null)
				scheduler.ClearSelection();
		}

		internal void Copy(C1.MisaVia.Appointment apt)
		{
			if (scheduler != null)
				scheduler.Copy(apt);
		}

		internal void TimeTravel(C1.MisaVia.Appointment apt)
		{
			if (scheduler != null)
				scheduler.TimeTravel(apt);
		}

		internal void Duplicate(C1.MisaVia.Appointment apt)
		{
			if (scheduler != null)
				scheduler.Duplicate(apt);
		}

		// focused time interval stuff
		internal DateTime DateFromPoint(Point pt)
		{
			// DateTime.MinValue means no layout, so no date.
			if (scheduler == null)
				return DateTime.MinValue;
			return scheduler.GetDateAt(pt);
		}

		internal BaseObject AppointmentFromPoint(Point pt)
		{
			// pt is in screen coordinates; it is converted to client, then to layout content
			// coordinates before the hit test.
			if (scheduler != null)
			{
				ScheduleViewBase2 af = scheduler.GetGroupViewAt(scheduler.ToContentPoint(PointToClient(pt)));
				if (af != null)
					return af.GroupObject;
			}
			return null;
		}

		internal ScheduleViewBase2 PickAppointment(Point pt)
		{
			// Same hit test as AppointmentFromPoint, returning the group view itself; pt is in
			// screen coordinates.
			return scheduler.GetGroupViewAt(scheduler.ToContentPoint(PointToClient(pt)));
		}

		// visibility rectangle in content coords
		internal bool IsVisible(Element e)
		{
			// The visible area is the scrollable rectangle shifted by the vertical scroll offset,
			// compared against the element's bounds relative to the layout.
			Rectangle vr = ScrollableRectangle;
			vr.Offset(0, -ScrollPosition.Y);
			return e.GetBounds(scheduler).IntersectsWith(vr);
		}

		// selecting by dates
		internal void DoShowView(DateTime[] sdt, ScheduleViewEnum? vt, bool notify)
		{
			// preprocess dates
			List<DateTime> dates = new List<DateTime>();
			if (sdt != null)
				dates.AddRange(sdt);
			// With no dates given: switching from a day layout to timeline keeps its selected
			// dates, a Days-style timeline gets seven days from the current date, and anything
			// else gets the current date alone.
			if (dates.Count == 0)
			{
				if (vt != null && vt == ScheduleViewEnum.TimeLineView && scheduler is DayView3)
				{
					foreach (DateTime dt in ((DayView3)scheduler).SelectedDates)
						dates.Add(dt);
				}
				else if (vt != null && vt == ScheduleViewEnum.TimeLineView && tlViewStyle == TimeLineStyleEnum.Days)
				{
					for (int i = 0; i < 7; i++)
						dates.Add(schedule.CurrentDate.Date.AddDays(i));
				}
				else
					dates.Add(schedule.CurrentDate.Date);
			}
			dates.Sort();

			// get required preparation info about selected dates
			int selCount = dates.Count;
			DayOfWeek weekStart = cnl.WeekStart;
			DateTime firstDate = cnl.FirstDate;
			DateTime wsFirstDate = days.GetWeekStart(firstDate);
			DateTime lastDate = cnl.LastDate;
			DateTime firstSelDate = dates[0];
			DateTime lastSelDate = dates[selCount - 1];
			// Inclusive day span; it equals selCount only for a contiguous run, e.g. 3, 4, 5 March
			// gives span 3 and count 3, while 3 and 5 March gives span 3 and count 2.
			int selDateSpan = selCount > 0 ? dates[selCount - 1].Subtract(firstSelDate).Days + 1 : 1;

			// choose type of view if it is not set explicitly
			if ( vt == null )
			{
				// Automatic choice, in priority order: a Days-style timeline stays a timeline;
				// more than 14 contiguous days is a month; a timeline stays a timeline; whole
				// contiguous weeks from WeekStart give a week (7 days) or month (14, 21...); a
				// contiguous run matching the work-day count where every day is working gives a
				// work week; otherwise a day view.
				if (viewType == ScheduleViewEnum.TimeLineView && tlViewStyle == TimeLineStyleEnum.Days)
					vt = ScheduleViewEnum.TimeLineView;
				else if ( selCount > 14 && selDateSpan == selCount )
					vt = ScheduleViewEnum.MonthView;
				else if ( viewType == ScheduleViewEnum.TimeLineView )
					vt = ScheduleViewEnum.TimeLineView;
				else if ( firstSelDate.DayOfWeek == weekStart && selCount == selDateSpan && selDateSpan % 7 == 0 )
				{
					if ( selDateSpan == 7 )
						vt = ScheduleViewEnum.WeekView;
					else
						vt = ScheduleViewEnum.MonthView;
				}
				else
				{
					vt = ScheduleViewEnum.DayView;
					if ( selCount == selDateSpan && selDateSpan == cnl.WorkDays.Count )
					{
						vt = ScheduleViewEnum.WorkWeekView;
						foreach ( DateTime dt in dates )
							if ( !cnl.IsWorkingDay( dt ) )
							{
								vt = ScheduleViewEnum.DayView;
								break;
							}
					}
				}
			}

			// adjust dates selections for the view chosen
			bool longView = vt == ScheduleViewEnum.MonthView || vt == ScheduleViewEnum.WeekView;
			// Week and month layouts show whole weeks: the start snaps to its week start, a single
			// date in month view becomes 35 days (five weeks), and the end is padded to complete
			// the last week, e.g. a 10-day span has 10 % 7 = 3 and gains 4 days.
			if ( longView )
			{
				firstSelDate = days.GetWeekStart( firstSelDate );
				if ( selCount == 1 && vt == ScheduleViewEnum.MonthView )
					lastSelDate = firstSelDate.AddDays( 34 );
				selDateSpan = lastSelDate.Subtract( firstSelDate ).Days + 1;
				int diff = selDateSpan % 7;
				if ( diff != 0 )
					lastSelDate = lastSelDate.AddDays( 7 - diff );
				selCount = ( lastSelDate - firstSelDate ).Days + 1;
			}
			// Past LastDate, long views end on the last day of LastDate's week, or the day before
			// LastDate when it is a week start, and keep their length by moving the start back;
			// short views shift the whole range back by the overrun, keeping its pattern.
			if ( lastSelDate > lastDate )
			{
				if ( longView )
				{
					if ( lastDate.DayOfWeek != weekStart )
						lastSelDate = days.GetWeekStart( lastDate.AddDays( 7d ) ).AddDays( -1 );
					else
						lastSelDate = lastDate.AddDays( -1 );
					firstSelDate = lastSelDate.AddDays( -selCount + 1 );
				}
				else
				{
					int diff = ( lastDate - lastSelDate ).Days;
					firstSelDate = firstSelDate.AddDays( diff );
					lastSelDate = lastSelDate.AddDays( diff );
				}
			}
			// Before FirstDate, long views restart at FirstDate's week start and keep their length
			// unless that reaches LastDate; short views only move the start.
			if ( firstSelDate < firstDate )
			{
				if ( longView )
				{
					firstSelDate = wsFirstDate;
					DateTime dt = firstSelDate.AddDays( selCount - 1 );
					if ( dt < lastDate )
						lastSelDate = dt;
				}
				else
					firstSelDate = firstDate;
			}
			// A one-day range gets lastSelDate one day later; the rebuild below still keeps a
			// single date, because only shifted original dates are added.
			if ( firstSelDate >= lastSelDate )
				lastSelDate = firstSelDate.AddDays( 1 );

			// setup correct dates listing and view type for the view
			if ( dates.Count != selCount || dates[0] != firstSelDate || dates[selCount - 1] != lastSelDate )
			{
				List<DateTime> selectedDates = new List<DateTime>();
				if ( longView )
				{
					for ( ; firstSelDate <= lastSelDate; firstSelDate = firstSelDate.AddDays( 1 ) )
						selectedDates.Add( firstSelDate );
				}
				else
				{
					int diff = ( firstSelDate - dates[0] ).Days;
					foreach ( DateTime dt in dates )
					{
						DateTime newDT = dt.AddDays( diff );
						if ( newDT <= lastSelDate )
							selectedDates.Add( newDT );
					}
				}
				dates = selectedDates;
			}
			sdt = new DateTime[dates.Count];
			dates.CopyTo( sdt, 0 );

			// Handlers may cancel, or replace the dates or view type; null or empty dates
			// afterwards fall back to the current date.
			BeforeViewChangeEventArgs bvc = new BeforeViewChangeEventArgs();
			bvc.Dates = sdt;
			bvc.ViewType = vt.Value;
			if (notify)
			{
				schedule.RaiseBeforeViewChange(bvc);
				if (bvc.Cancel)
					return;
			}
			if (bvc.Dates == null || bvc.Dates.Length == 0)
				bvc.Dates = new DateTime[] { schedule.CurrentDate.Date };
			sdt = bvc.Dates;
			// A matching existing layout only gets new dates or navigates; otherwise Element is
			// cleared before the new layout is built and reassigned after it.
			switch (bvc.ViewType)
			{
				case ScheduleViewEnum.DayView:
					if (scheduler is DayView3)
						scheduler.SetDates(sdt);
					else
					{
						viewType = ScheduleViewEnum.DayView;
						Element = null;
						scheduler = new DayView3(this, days, sdt);
						Element = scheduler;
					}
					break;
				case ScheduleViewEnum.TimeLineView:
					if (scheduler is TimeLineView2)
						scheduler.SetDates(sdt);
					else
					{
						viewType = ScheduleViewEnum.TimeLineView;
						Element = null;
						scheduler = new TimeLineView2(this, days, sdt, TimeLineViewStyle);
						Element = scheduler;
					}
					break;
				case ScheduleViewEnum.MonthView:
					// Whole weeks starting on WeekStart give a layout of daySpan / 7 weeks, e.g.
					// 28 days gives 4; any other range lets the layout pick its own extent from
					// the first date.
					int daySpan = sdt[sdt.Length - 1].Subtract(sdt[0]).Days + 1;
					if (viewType == ScheduleViewEnum.MonthView)
					{
						if (sdt[0].DayOfWeek == weekStart && sdt.Length == daySpan && daySpan % 7 == 0)
							scheduler.SetDates(sdt);
						else
							scheduler.NavigateToDate(sdt[0], true);
					}
					else
					{
						Element = null;
						viewType = ScheduleViewEnum.MonthView;
						if (sdt[0].DayOfWeek == weekStart && sdt.Length == daySpan && daySpan % 7 == 0)
							scheduler = new WeekMonthView(this, days, sdt[0], daySpan / 7);
						else
							scheduler = new WeekMonthView(this, days, sdt[0]);
						Element = scheduler;
					}
					break;
				case ScheduleViewEnum.WeekView:
					// Office2000 style uses a separate week layout; other styles use the day
					// layout in week mode.
					if (viewType == ScheduleViewEnum.WeekView)
						scheduler.NavigateToDate(sdt[0], true);
					else
					{
						Element = null;
						viewType = ScheduleViewEnum.WeekView;
						if (WeekViewStyle == WeekViewStyleEnum.Office2000)
							scheduler = new WeekView2(this, days, sdt[0]);
						else
							scheduler = new DayView3(this, days, sdt[0], DayView3.DayViewMode.Week);
						Element = scheduler;
					}
					break;
				case ScheduleViewEnum.WorkWeekView:
					if (viewType == ScheduleViewEnum.WorkWeekView)
					{
						// If the first date is already in the owner's selected date list, the work
						// week only refreshes instead of resetting its dates.
						if (!schedule.selectedDateList.Contains(sdt[0]))
							scheduler.SetDates(sdt);
						else
							scheduler.OnRefresh(false);
					}
					else
					{
						viewType = ScheduleViewEnum.WorkWeekView;
						Element = null;
						scheduler = new DayView3(this, days, sdt[0], DayView3.DayViewMode.WorkWeek);
						Element = scheduler;
					}
					break;
			}
			// Taken from the event args so it reflects a handler's change of view type.
			viewType = bvc.ViewType;
			FireSelectedDatesChanged();
		}

		public void Show(DateTime date)
		{
			scheduler.NavigateToDate(date.Date, true);
		}

		internal void ScrollCurrentPosition(int oldValue)
		{
			// The value is handed to the layout's Navigate unchanged.
			scheduler.Navigate(oldValue);
		}

		internal void ScrollTime(TimeSpan st)
		{
			if (scheduler != null)
				scheduler.ScrollToTime(st);
		}

		internal void ScrollTime(C1.MisaVia.Appointment value)
		{
			if (scheduler != null)
				scheduler.ShowAppointment(value);
		}

		internal void ShowCutted(bool visible)
		{
			// visible is passed on as the forceLayout flag.
			Refresh(visible);
			FireSelectedDatesChanged();
		}

		public override void Refresh()
		{
			// Refreshes the layout without forcing layout, then repaints.
			Refresh(false);
			base.Refresh();
		}
		#endregion

		#region overriden methods
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			// A click on empty space does nothing; otherwise the group item under the point is
			// marked selected.
			Element el = HitTest(e.Location);
			if (el == null)
				return;

			ScheduleViewBase2 appointmentElement = scheduler.GetGroupViewAt(scheduler.ToContentPoint(e.Location));
			if ( appointmentElement != null )
				appointmentElement.GroupItem.IsSelected = true;

			// A click outside any appointment element clears the selection, and raises
			// SelectedAppointmentsChanged only if something was selected.
			if ( ( el as AppointmentElement ?? (AppointmentElement)el.GetParentOfType( typeof( AppointmentElement ) ) ) == null && scheduler != null )
			{
				if ( schedule1.SelectedAppointments.Count > 0 )
				{
					scheduler.ClearSelection();
					schedule1.SelectedAppointments.Clear();
					schedule1.RaiseSelectedAppointmentsChanged( new SelectedAppointmentsChangedEventArgs( null ) );
				}
				return;
			}

			// Walks backwards from the clicked element to the nearest hyperlink; only one that
			// marks a link start, inside an AppointmentPanel, raises AppointmentLinkClicked, and
			// any other hyperlink ends the search.
			ElementList el2 = el.Parent.Children;
			for (int i = el2.IndexOf(el); i >= 0; i--)
			{
				C1.Framework.Html.HyperlinkElement l = el2[i] as C1.Framework.Html.HyperlinkElement;
				if (l != null)
				{
					if (!l.Start)
						break;
					AppointmentPanel apt = (AppointmentPanel)el.GetParentOfType(typeof(AppointmentPanel));
					if ( apt == null )
						break;
					AppointmentLinkClickedEventArgs lce = new AppointmentLinkClickedEventArgs(apt.Appointment, e.Button, l.HRef, l.Target);
					schedule1.RaiseAppointmentLinkClicked(lce);
					return;
				}
			}
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			if (Element != null)
			{ 
				// Keeps the layout as wide as the client area and marks it dirty so it is
				// recalculated.
				Element.Width = ClientSize.Width;
				Element.SetDirty();
			}
			base.OnSizeChanged(e);		
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// Layouts other than ScheduleViewBase3 scroll here when focused and no mouse button is
			// held: negative Delta scrolls down by the layout's step, the result is clamped, and
			// nothing happens if the position is unchanged.
			if (!(scheduler is ScheduleViewBase3) && Focused)
			{
				if (MouseButtons != MouseButtons.None)
					return;
				Point pos = ScrollPosition;
				int vsb = GetScrollPos(SB_VERT); 
				int delta = scheduler.GetScrollStep(e);
				vsb = (e.Delta < 0 ? vsb + delta : vsb - delta);
				vsb = scheduler.ClampScrollPosition(vsb);
				if (vsb == GetScrollPos(SB_VERT))
					return;
				SetScrollPos(SB_VERT, vsb);
				// ScrollPosition uses the negated scroll bar value as its vertical offset.
				pos.Y = -GetScrollPos(SB_VERT);
				ScrollPosition = pos;
				scheduler.OnScrolled();
				schedule.OnViewMouseWheel(this, e);
				return;
			}
			base.OnMouseWheel(e);
		}

		protected override void HandleScrollMessage(Message m)
		{
			const int WM_VSCROLL = 0x115;

			int fnBar = 0;
			int vsc = 0;
			int chunk = 0;
            switch (m.Msg)
            {
                case WM_VSCROLL:
                    fnBar = SB_VERT;
                    vsc = scheduler.GetScrollStep(null);
                    chunk = scheduler.GetPageStep();
                    chunk = chunk < vsc ? vsc : chunk;
                    break;
                default:
                    return;
            }
			int oldVsb = GetScrollPos(fnBar);
			int newVsb = oldVsb;
			// SB_BOTTOM uses int.MaxValue and relies on the clamp below; thumb dragging is applied
			// only when ScrollTrack is set, otherwise the final position arrives with
			// SB_THUMBPOSITION.
			switch ((uint)(m.WParam.ToInt64() & 0xFFFFL))
			{
				case SB_TOP: newVsb = 0; break;
				case SB_BOTTOM: newVsb = int.MaxValue; break;
				case SB_LINEDOWN: newVsb += vsc; break;
				case SB_LINEUP: newVsb -= vsc; break;
				case SB_PAGEDOWN: newVsb += chunk; break;
				case SB_PAGEUP: newVsb -= chunk; break;
				case SB_THUMBPOSITION: newVsb = GetTrackPos(fnBar); break;
				case SB_THUMBTRACK:
					newVsb = GetTrackPos(fnBar);
					newVsb = scheduler.ClampScrollPosition(newVsb);
					if (!ScrollTrack)
						return;
					break;
			}
			if (newVsb == oldVsb)
				return;
			newVsb = scheduler.ClampScrollPosition(newVsb);
			SetScrollPos(fnBar, newVsb);
			Point pos = ScrollPosition;
			pos.Y = -GetScrollPos(SB_VERT);
			ScrollPosition = pos;
			scheduler.OnScrolled();	
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.F2:
					// F2, Tab and Shift+Tab act when checked here and return true so WinForms does
					// not use them for focus navigation; F2 edits only when exactly one
					// appointment is selected.
					if (schedule.SelectedAppointments.Count == 1)
						Edit(schedule.SelectedAppointments[0]);
					return true;
				case Keys.Tab:
					schedule.SelectAdjacentAppointment(true);
					return true;
				case Keys.Tab | Keys.Shift:
					schedule.SelectAdjacentAppointment(false);
					return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnDragOver(DragEventArgs drgevent)
		{
			if (DragCheck(drgevent))
				base.OnDragOver(drgevent);
			// The owner is notified on every drag-over, even when the data is refused.
			schedule.OnControlDragOver(this, drgevent);
		}

		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			if (DragCheck(drgevent))
				base.OnDragEnter(drgevent);
		}

		private bool DragCheck(DragEventArgs e)
		{
			// Starts as refused; accepted data other than file drops must also be over a date,
			// MinValue meaning none, and Copy is preferred over Move when both are allowed.
			e.Effect = DragDropEffects.None;
			if (schedule.CanAcceptData(e.Data))
			{
				if (!e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					Point cp = PointToClient(new Point(e.X, e.Y));
					if (schedule.GetDateAtClientPoint(cp) == DateTime.MinValue)
					{
						e.Effect = DragDropEffects.None;
						return false;
					}
				}
				if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
					e.Effect = DragDropEffects.Copy;
				else if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
					e.Effect = DragDropEffects.Move;
				return true;
			}
			return false;
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			// The owner handles the drop before the base handlers run.
			schedule.HandleDragDrop(drgevent);
			base.OnDragDrop(drgevent);
		}
		#endregion
	}
}
