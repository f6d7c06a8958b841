/*
 * Keeps the scheduler's time window, visible date list and selection consistent with each other,
 * and rebuilds the visual intervals whenever the scale, time span, start or end changes. Changes
 * to these properties lead to RebuildVisualIntervals. It suspends layout through
 * _rebuildingIntervals, recomputes the visible dates in InvalidateRepresentation, copies them into
 * the current view, clears the selection, and then asks the current view to rebuild. The selection
 * properties update one another, and _selStartDateInitiator and _selIntervalDateInitiator record
 * which property started a change so that callbacks re-entered by it do not loop back.
 * AttachToStorage subscribes to the data storage events and DetachFromStorage removes them;
 * Dispose detaches and disposes the views and the storage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using C1.MisaVia;
using C1.Framework;
using C1.Silverlight.Collections;
using C1.Silverlight.DateTimeEditors;
using C1.Silverlight.Schedule;
using C1.Util.Localization;

namespace C1.Silverlight.Schedule
{
    /// <summary>
    /// Displays data connected to <see cref="C1.MisaVia.Appointment"/>
    /// objects in a different graphical representations. 
    /// </summary>
	public partial class MisaViar : Control,
        ICoverPaneHostControl,
        IDisposable
    {
        #region Dependency properties

        #region VisualIntervalScale
        /// <summary>
        /// In timeline style, and unless _startChangeStyle is set, the span is first capped for the
        /// new scale. If the cap changes VisualTimeSpan, the method returns early, because
        /// OnVisualTimeSpanChanged already runs a full rebuild. Otherwise the intervals are rebuilt
        /// without recomputing the visible dates.
        /// </summary>
        private static void OnVisualIntervalScaleChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MisaViar c = d as MisaViar;
            if (c.Style == c.TimeLineStyle && !c._startChangeStyle)
            {
                TimeSpan newTimeSpan = c.UpdateVisualTimeSpan(c.VisualTimeSpan);
                if (newTimeSpan != c.VisualTimeSpan)
                {
                    c.VisualTimeSpan = newTimeSpan;
                    return;
                }
            }
            c.RebuildVisualIntervals(false);
        }

        /// <summary>
        /// The small scale is copied into VisualIntervalScale only while the current scale is under
        /// one day, so a scale of a day or longer is left alone. The assignment re-enters
        /// OnVisualIntervalScaleChanged only when the value really changes.
        /// </summary>
        private static void OnSmallVisualIntervalScaleChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MisaViar c = d as MisaViar;
            if (c.VisualIntervalScale.TotalDays < 1)
            {
                c.VisualIntervalScale = c.SmallVisualIntervalScale;
            }
        }

        /// <summary>
        /// Limits a span to at most 336 intervals of the current scale. Example: scale 30 min, span
        /// 14 days = 672 intervals, so the coefficient is (int)(30*0.23) = 6 and the result is 6
        /// days (288 intervals). With a 1-minute scale the coefficient truncates to 0, so the scale
        /// itself is raised to 5 minutes and the span becomes 1 day.
        /// </summary>
        private TimeSpan UpdateVisualTimeSpan(TimeSpan sp)
        {
            var maxElements = (int)(sp.TotalMinutes / VisualIntervalScale.TotalMinutes);
            if (maxElements > 336)
            {
                var diversionCoef = (int)(VisualIntervalScale.TotalMinutes * 0.23);
                if (diversionCoef == 0)
                {
                    diversionCoef = 1;
                    // Assigning the scale here re-enters OnVisualIntervalScaleChanged while this
                    // method is still running.
                    VisualIntervalScale = TimeSpan.FromMinutes(5);
                }
                sp = TimeSpan.FromDays(diversionCoef);
            }
            return sp;
        }
        #endregion

        #region SelectedDateTimeInterval
        /// <summary>
        /// Forwards the change to any handlers stored in _intervalChanged, passing null event
        /// arguments.
        /// </summary>
        private static void OnSelectedDateTimeIntervalPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MisaViar c = (MisaViar)d;
            if (c._intervalChanged != null)
            {
                c._intervalChanged(c, null);
            }
        }
        #endregion

        #region SelectedDateTime
        private static void OnSelectedDateTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnSelectedDateTimeChanged(e);
        }

        /// <summary>
        /// If coercion alters the value, the coerced value is written back and this call returns;
        /// the nested callback then does the rest with the corrected value. After that,
        /// VisualStartTime is made to follow the selection unless VisualStartTime started the
        /// change. The matching visual interval is selected unless SelectedVisualInterval started
        /// it. Finally the event is raised and the scroll bar is synchronized.
        /// </summary>
        private void OnSelectedDateTimeChanged(DependencyPropertyChangedEventArgs e)
        {
            object coerced = this.CoerceSelectedDateTime(this.SelectedDateTime);
            DateTime newSelected = (DateTime)coerced;
            if (newSelected != SelectedDateTime)
            {
                SetValue(SelectedDateTimeProperty, newSelected);
                return;
            }

            if (_selStartDateInitiator != VisualStartTimeProperty)
            {
                // Marks SelectedDateTime as the source, so callbacks triggered by setting
                // VisualStartTime do not push the selection back. The finally block clears the
                // mark even if the setter throws.
                _selStartDateInitiator = SelectedDateTimeProperty;
                try
                {
                    // While intervals are being rebuilt, the visible start is not touched, because
                    // the rebuild sets it itself.
                    if (!_rebuildingIntervals)
                    {
                        DateTime newStartVisibleDate = (DateTime)CoerceVisualStartTime((DateTime)VisualStartTime);
                        if (newStartVisibleDate != VisualStartTime)
                        {
                            SetValue(VisualStartTimeProperty, newStartVisibleDate);
                        }
                    }
                }
                finally
                {
                    _selStartDateInitiator = null;
                }
            }

            if (_selIntervalDateInitiator != SelectedVisualIntervalProperty)
            {
                _selIntervalDateInitiator = SelectedDateTimeProperty;
                try
                {
                    // Prevent the exception by preventing the selection of intervals which by some reason in SelectedDateTimeIntervals, but ..
                    //          .. not in VisibleGroupItems[0].VisualIntervals.
                    VisualInterval viSD = (SelectedGroupItem == null) ? VisibleGroupItems[0].VisualIntervals[SelectedDateTime] : SelectedGroupItem.VisualIntervals[SelectedDateTime];
                    System.Diagnostics.Debug.Assert(viSD != null);
                    if (viSD != null)
                        SetValue(SelectedVisualIntervalProperty, viSD);
                }
                finally
                {
                    _selIntervalDateInitiator = null;
                }
            }

            // The old value comes from the event arguments, and the new value is the property as
            // it now stands after any coercion.
            this.OnSelectedDateTimeChanged(new DateTimePropertyChangeEventArgs(SelectedDateTimeProperty, (DateTime)e.OldValue, SelectedDateTime));
            this.SynchScrollBarWithScheduler();
        }



        /// <summary>
        /// The result depends on which property started the change. When VisualStartTime drives it,
        /// the current selection is clamped into [VisualStartTime, VisualEndTime - scale]. Example:
        /// window 08:00–18:00 with a 30-minute scale moves 18:00 to 17:30 and 07:00 to 08:00. When
        /// SelectedVisualInterval drives it, the selection snaps to that interval's start, or stays
        /// as it is if no interval is selected. Otherwise baseValue is returned unchanged.
        /// </summary>
        private object CoerceSelectedDateTime(object baseValue)
        {
            if (_selStartDateInitiator == VisualStartTimeProperty)
            {
                DateTime newSelected = this.SelectedDateTime;
                DateTime start = this.VisualStartTime;
                DateTime end = this.VisualEndTime;

                if (newSelected < start)
                {
                    return start;
                }
                if (newSelected >= end)
                {
                    return end - VisualIntervalScale;
                }
                return newSelected;
            }
            if (_selIntervalDateInitiator == SelectedVisualIntervalProperty)
            {
                VisualInterval SelectedInterval = this.SelectedVisualInterval;
                return SelectedInterval == null ? SelectedDateTime : SelectedInterval.StartTime;
            }
            return baseValue;
        }


        #endregion

        #region VisualTimeSpan
        private static void OnVisualTimeSpanChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnVisualTimeSpanChanged(e);
        }

        /// <summary>
        /// The end is computed from the current start plus the new span before the start is
        /// re-coerced. Then a full rebuild recomputes the visible dates.
        /// </summary>
        private void OnVisualTimeSpanChanged(DependencyPropertyChangedEventArgs e)
        {
            this.SetValue(VisualEndTimeProperty, VisualStartTime + (TimeSpan)e.NewValue);
            this.SetValue(VisualStartTimeProperty, (DateTime)this.CoerceVisualStartTime(this.VisualStartTime));
            this.RebuildVisualIntervals(true);
        }
        #endregion

        #region SelectedVisualInterval

        private static void OnSelectedVisualIntervalChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnSelectedVisualIntervalChanged(e);
        }

        /// <summary>
        /// Acts only when SelectedDateTime did not start the change. It clears the selected
        /// interval appointment and then snaps SelectedDateTime to the new interval's start through
        /// the SelectedVisualInterval branch of CoerceSelectedDateTime.
        /// </summary>
        private void OnSelectedVisualIntervalChanged(DependencyPropertyChangedEventArgs e)
        {
            if (_selIntervalDateInitiator != SelectedDateTimeProperty)
            {
                _selIntervalDateInitiator = SelectedVisualIntervalProperty;
                try
                {
                    this.SelectedIntervalAppointment = null;
                    SetValue(SelectedDateTimeProperty, (DateTime)(CoerceSelectedDateTime(SelectedDateTime)));
                }
                finally
                {
                    _selIntervalDateInitiator = null;
                }
            }
        }

        /// <summary>
        /// Builds the union range of the selected intervals, seeded from SelectedVisualInterval or
        /// else from the first list entry. Example: a selected interval of 9:00–9:30 with list
        /// entries 8:30–9:00 and 10:00–10:30 gives 8:30–10:30, and gaps are ignored. With no
        /// selected interval and an empty list, SelectedDateTimeIntervalProperty keeps its old
        /// value.
        /// </summary>
        internal void UpdateSelectedDateTimeInterval(IList selectedVisualIntervals)
        {
            DateTimeInterval dti = null;
            if (SelectedVisualInterval != null)
            {
                dti = new DateTimeInterval(SelectedVisualInterval.StartTime, SelectedVisualInterval.EndTime);
            }
            else if (selectedVisualIntervals.Count > 0)
            {
                VisualInterval vi = (VisualInterval)selectedVisualIntervals[0];
                dti = new DateTimeInterval(vi.StartTime, vi.EndTime);
            }
            if (dti != null)
            {
                foreach (VisualInterval vi in selectedVisualIntervals)
                {
                    if (vi.StartTime < dti.Start) dti.Start = vi.StartTime;
                    if (vi.EndTime > dti.End) dti.End = vi.EndTime;
                }
                SetValue(SelectedDateTimeIntervalProperty, dti);
            }
        }
        #endregion

        #region SelectedIntervalAppointment

        private static void OnSelectedIntervalAppointmentChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnSelectedIntervalAppointmentChanged(e);
        }

        /// <summary>
        /// Moves the IsSelected flag from the old interval appointment to the new one. It also
        /// copies the new one's appointment into SelectedAppointment only when it differs, which
        /// ends the mutual updates between the two properties, marks the owner group as selected
        /// and focuses the appointment. A null value clears SelectedAppointment.
        /// </summary>
        private void OnSelectedIntervalAppointmentChanged(DependencyPropertyChangedEventArgs e)
        {
            IntervalAppointment newIntApp = (IntervalAppointment)e.NewValue;
            IntervalAppointment oldIntApp = (IntervalAppointment)e.OldValue;
            if (oldIntApp != null && oldIntApp.IsSelected)
            {
                oldIntApp.IsSelected = false;
            }
            if (newIntApp != null)
            {
                if (!newIntApp.IsSelected)
                {
                    newIntApp.IsSelected = true;
                }
                // synchronize SelectedAppointment
                if (newIntApp.Appointment != this.SelectedAppointment)
                {
                    this.SelectedAppointment = newIntApp.Appointment;
                }
                newIntApp.Interval.OwnerGroup.IsSelected = true;
                FocusAppointment(newIntApp.Appointment, false);
            }
            else
            {
                this.SelectedAppointment = null;
            }
        }
		#endregion

		#region SelectedAppointment
        private static void OnSelectedAppointmentChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnSelectedAppointmentChanged(e);
        }

        private void OnSelectedAppointmentChanged(DependencyPropertyChangedEventArgs e)
        {
            // Changes raised during or after Dispose are ignored, since the views have been
            // cleared by then.
            if (_isDisposed) return;
            Appointment newApp = e.NewValue as Appointment;
            // The interval appointment is cleared first, so a null appointment does not leave a
            // stale interval selection behind.
            if (newApp == null && SelectedIntervalAppointment != null)
            {
                this.SelectedIntervalAppointment = null;
            }
            this.UpdateSelectedAppointments(
                newApp,
                _currView.GetCoverPaneIntervalAppointments());
            this.OnSelectedAppointmentChanged(
                new PropertyChangeEventArgsBase(SelectedAppointmentProperty));
        }

        /// <summary>
        /// An appointment can appear as several interval appointments, for example one per day it
        /// spans. Every piece belonging to newApp gets IsSelectedAppointment set, and all other
        /// pieces are cleared. The flags are written only when they change.
        /// </summary>
        private void UpdateSelectedAppointments(Appointment newApp, IEnumerable intAppEnumeration)
        {
        	IntervalAppointment selIntApp = null;
            foreach (IntervalAppointment IntApp in intAppEnumeration)
            {
                if (IntApp.Appointment == newApp)
                {
                    if (selIntApp == null)
                    {
						selIntApp = IntApp;
					}
                    if (!IntApp.IsSelectedAppointment)
                    {
						IntApp.IsSelectedAppointment = true;
                    }
                }
                else if (IntApp.IsSelectedAppointment)
                {
                    IntApp.IsSelectedAppointment = false;
                }
            }
			if (newApp != null)
			{
				// The first matching piece becomes SelectedIntervalAppointment, unless the current
				// one already belongs to newApp; this keeps a piece the user picked directly from
				// being replaced.
				if (selIntApp != null && (SelectedIntervalAppointment == null ||
					SelectedIntervalAppointment.Appointment != newApp))
				{
					SelectedIntervalAppointment = selIntApp;
				}
			}
			else
			{
				this.SelectedIntervalAppointment = null;
			}
        }
        #endregion

		#region Start

		/// <summary>
		/// If coercion replaces the value, it is written back and this call returns; the nested
		/// callback then pushes the value to CalendarHelper.FirstDate, raises the event, reloads
		/// appointment data once loaded, and syncs the scroll bar.
		/// </summary>
		private static void OnStartChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
			MisaViar owner = (MisaViar)d;
			DateTime newStart = (DateTime)owner.CoerceStart(e.NewValue);
			if (newStart != (DateTime)e.NewValue)
			{
                owner.SetValue(StartProperty, newStart);
                return;
            }

			owner.CalendarHelper.FirstDate = (DateTime)e.NewValue;
			owner.OnStartChanged(new DateTimePropertyChangeEventArgs(StartProperty, (DateTime)e.OldValue, (DateTime)e.NewValue));
			if (owner.IsLoaded)
			{
				owner._appCollection.RefreshData(true);
			}
			owner.SynchScrollBarWithScheduler();
        }

        /// <summary>
        /// Null, non-DateTime, DateTime.MinValue and DateTime.MaxValue are all replaced with the
        /// calendar helper's current first date.
        /// </summary>
        private object CoerceStart(object baseValue)
        {
            if (baseValue == null || !(baseValue is DateTime) ||
                (DateTime)baseValue == DateTime.MinValue || (DateTime)baseValue == DateTime.MaxValue)
            {
                return this.CalendarHelper.FirstDate;
            }
            return baseValue;
        }

		#endregion

        #region End

        /// <summary>
        /// Mirrors OnStartChanged for the end bound, writing to CalendarHelper.LastDate.
        /// </summary>
        private static void OnEndChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
			MisaViar owner = (MisaViar)d;
			DateTime newEnd = (DateTime)owner.CoerceEnd(e.NewValue);
			if (newEnd != (DateTime)e.NewValue)
			{
                owner.SetValue(EndProperty, newEnd);
                return;
            }

            owner.CalendarHelper.LastDate = (DateTime)e.NewValue;
			owner.OnEndChanged(new DateTimePropertyChangeEventArgs(EndProperty, (DateTime)e.OldValue, (DateTime)e.NewValue));
			if (owner.IsLoaded)
			{
				owner._appCollection.RefreshData(true);
			}
			owner.SynchScrollBarWithScheduler();
        }

        /// <summary>
        /// Applies the same replacement rule as CoerceStart, using the calendar helper's last date.
        /// </summary>
        private object CoerceEnd(object baseValue)
        {
            if (baseValue == null || !(baseValue is DateTime) ||
                (DateTime)baseValue == DateTime.MinValue || (DateTime)baseValue == DateTime.MaxValue)
            {
                return this.CalendarHelper.LastDate;
            }
            return baseValue;
        }

        // Common code for propertyChanged handlers
        private void RebuildVisualIntervals(bool rebuildVisibleDates)
        {
            // Returns without work while layout is suspended, which includes being inside a
            // rebuild already, before initialization, or with no views.
            if (IsLayoutSuspended || !IsInitialized || _views.Count == 0)
			{
				return;
			}
			{
				// Setting this flag makes IsLayoutSuspended true, so property changes made below
				// re-enter this method and return at once instead of nesting rebuilds.
				_rebuildingIntervals = true;

                this.CalendarHelper.InvalidateCulture(this);
				// A batch already open is reused; EndUpdate in the finally block closes it in
				// either case.
				if (!_visibleDates.InUpdate)
				{
					_visibleDates.BeginUpdate();
				}
				// update visual dates
				InvalidateRepresentation(rebuildVisibleDates);
				// update visible dates
				UpdateVisibleDatesInViews();
                // This is essential for a case when a new view style
                // has less group items than the older one, and SelectedVisualInterval
                // refers to one of the removed group items. Exception:
                // "The property 'C1.Silverlight.Schedule.MisaViar.SelectedVisualInterval' cannot be set twice".
                this.ClearValue(SelectedVisualIntervalProperty);
                // Similarly with SelectedIntervalAppointment.
                this.ClearValue(SelectedIntervalAppointmentProperty);
                // rebuild intervals
                try
				{
					// Runs inside try so that the batch, the flag and the scroll bar are restored
					// even if the rebuild throws.
					_currView.RebuildVisualIntervals();
				}
				finally
				{
					_visibleDates.EndUpdate();
					_rebuildingIntervals = false;
					this.SynchScrollBarWithScheduler();
				}
				MisaViar_LayoutUpdated(null, null);
				// Called after the finally block because UpdateHasVisibleAppointments returns
				// early while _rebuildingIntervals is still set.
				UpdateHasVisibleAppointments();
				CoverPanesDirty(false);
			}
		}

		/// <summary>
		/// With rebuildVisibleDates, the date list is regenerated from VisualStartTime and
		/// VisualEndTime. Otherwise, if _visibleDatesChanged is set, the current list is treated as
		/// a requested set of dates. A style is chosen for it, the range is fitted to the calendar
		/// bounds, and BeforeViewChange is raised before anything is applied.
		/// </summary>
		private void InvalidateRepresentation(bool rebuildVisibleDates)
		{
			if (rebuildVisibleDates)
			{
				_visibleDates.Clear();
                // Outside one-day and timeline styles, the start snaps back to the first day of
                // its week, unless SelectedDateTime is driving the start.
                if (_selStartDateInitiator == null &&
                    base.Style != OneDayStyle &&
                    base.Style != TimeLineStyle)
                {
                    this.VisualStartTime = DateTimeUtils.GetFirstWeekDate(VisualStartTime, this.CalendarHelper.WeekStart);
                }
				// The working-week style scans seven days from the start and keeps only working
				// days; this branch has no fallback, so an empty result stays empty.
				if (base.Style == WorkingWeekStyle)
				{
					DateTime start = VisualStartTime;
					// Starting at the beginning of week
					DateTime dt = start.Date;
					for (int i = 0; i < 7; i++)
					{
						if (this.CalendarHelper.Info.IsWorkingDay(dt))
						{
							_visibleDates.Insert(_visibleDates.Count, dt);
						}
						dt += TimeSpan.FromDays(1);
					}
					return;
				}

				// treat other cases
				DateTime end = VisualEndTime;
				TimeSpan inc = TimeSpan.FromDays(1);
				// Adds one entry per calendar day while the day is before the end. Example: start
				// Mon 10:00 and end Wed 00:00 give Mon and Tue.
				for (DateTime dt = VisualStartTime.Date; dt < end; dt += inc)
				{
					_visibleDates.Insert(_visibleDates.Count, dt);
				}
				// Ensures at least one date when the end does not lie past the start date.
				if (_visibleDates.Count == 0)
				{
					_visibleDates.Add(VisualStartTime.Date);
				}
            }
			else if (_visibleDatesChanged)
			{
				// Works on a copy, so _visibleDates stays untouched if the handler cancels.
				List<DateTime> dates = new List<DateTime>();
				dates.AddRange(_visibleDates);
				BeforeViewChangeEventArgs evnt = new BeforeViewChangeEventArgs();

				DateTime first = dates[0];
				DateTime last = dates[dates.Count - 1];
				int count = dates.Count;
				// daysNumber is the inclusive calendar span, while count is the number of entries;
				// they are equal only for a contiguous run. Example: Mon, Tue and Thu give a count
				// of 3 and a daysNumber of 4.
				int daysNumber = last.Subtract(first).Days + 1;
				DayOfWeek ws = this.CalendarHelper.WeekStart;

				DateTime firstDate = this.CalendarHelper.FirstDate;
				DateTime firstFDate = DateTimeUtils.GetFirstWeekDate(firstDate, ws);
                DateTime lastDate = this.CalendarHelper.LastDate;

				// in the enlarged cases (number of dates increased) are we seeing View representation as weeks?
				bool isWeekView = false;

                if (this.ViewStyleSelector != null)
                {
                    var styleResult = ViewStyleSelector.SelectStyle(this, this);
                    evnt.Style = styleResult;
                    // With a style selector, the selector picks the style, and week layout is used
                    // only when the dates start on the week start and span whole weeks.
                    isWeekView = dates[0].DayOfWeek == ws && daysNumber % 7 == 0;
                }
                else if (daysNumber <= 7 && base.Style == TimeLineStyle)
                {
                    // decrease interval count
                    var span = UpdateVisualTimeSpan(TimeSpan.FromDays(count));
                    while (span.TotalDays < dates.Count)
                    {
                        dates.RemoveAt(dates.Count - 1);
                    }
                    last = dates[dates.Count - 1];
                    count = dates.Count;
                    evnt.Style = TimeLineStyle;
                }
                else if (first.DayOfWeek == ws && count == daysNumber && daysNumber % 7 == 0)
				{
					// whole weeks selected, not larger than month view
					// keep define's start dates
					if (daysNumber == 7)
					{
						evnt.Style = WeekStyle;
					}
					else
					{
						evnt.Style = MonthStyle;
					}
					isWeekView = true;
				}
				else if (count >= 14)
				{
					evnt.Style = MonthStyle;
					first = DateTimeUtils.GetFirstWeekDate(first, ws);
					daysNumber = last.Subtract(first).Days + 1;
					int diff = daysNumber % 7;
					if (diff != 0)
					{
						last = last.AddDays(7 - diff);
					}
					count = (last - first).Days + 1;
					isWeekView = true;
				}
				else
				{
					// Remaining short selections, such as three separate days, keep their dates in
					// one-day style.
					evnt.Style = OneDayStyle;
				}

				// Past the calendar's last date, week layout ends on the last day of LastDate's
				// week and keeps count days. Any other layout shifts the whole range back by the
				// overshoot, so its length is kept.
				if (last > lastDate)
				{
					if (isWeekView)
					{
						DateTime lastFDate = DateTimeUtils.GetFirstWeekDate(lastDate.AddDays(7), ws);
						last = lastFDate.AddDays(-1);
						first = last.AddDays(-count + 1);
					}
					else
					{
						int diff = (lastDate - last).Days;
						first = first.AddDays(diff);
						last = last.AddDays(diff);
					}
				}
				// Before the calendar's first date, week layout starts at that date's week start,
				// and last is moved only if the new last date stays before LastDate; any other
				// layout simply moves first up, which shortens the range.
				if (first < firstDate)
				{
					if (isWeekView)
					{
						first = firstFDate;
						DateTime newLast = first.AddDays(count - 1);
						if (newLast < lastDate)
						{
							last = newLast;
						}
					}
					else
					{
						first = firstDate;
					}
				}
				// A range whose start is not before its end gets an end one day after the start.
				if (first >= last)
				{
					last = first.AddDays(1);
				}

				// New dates are built only if the count or either endpoint changed. Week layout
				// fills every day from first to last. Other layouts shift the original dates by
				// the same offset as first and drop those past last, so a single selected day
				// stays a single day.
				if (dates.Count != count || dates[0] != first || dates[count - 1] != last)
				{
					List<DateTime> datesNew = new List<DateTime>();
					if (isWeekView)
					{
						for (; first <= last; first = first.AddDays(1))
						{
							datesNew.Add(first);
						}
					}
					else
					{
						int diff = (first - dates[0]).Days;
						foreach (DateTime dt in dates)
						{
							DateTime dtDate = dt.AddDays(diff);
							if (dtDate <= last)
							{
								datesNew.Add(dtDate);
							}
						}
					}
					dates = datesNew;
				}

                // The handler receives a copy and may replace Dates and Style. If it sets Handled,
                // the method returns and neither the style nor the visible dates change.
                DateTime[] tempArray = new DateTime[dates.Count];
                dates.CopyTo(tempArray, 0);
				evnt.Dates = tempArray;
				this.OnBeforeViewChange(evnt);
				if (evnt.Handled)
				{
					return;
				}
				_visibleDates.Clear();
				// The style is switched before the dates are refilled. The window then becomes the
				// first date through the day after the last; for Mon–Sun the span is 7 days.
				// Setting VisualTimeSpan re-enters RebuildVisualIntervals, which returns early
				// while _rebuildingIntervals is set.
				this.ChangeStyle(evnt.Style);
                tempArray = evnt.Dates;
                for (int i = 0, n = tempArray.Length; i < n; i++)
				{
                    _visibleDates.Add(tempArray[i]);
				}

				VisualStartTime = _visibleDates[0];
				VisualTimeSpan = _visibleDates[_visibleDates.Count - 1].AddDays(1) - VisualStartTime;
			}
		}

        /// <summary>
        /// Pushes the master list into the current view and realigns VisualStartTime to its first
        /// date; this expects the list to hold at least one date.
        /// </summary>
        private void UpdateVisibleDatesInViews()
		{
            CopyDateList(_currView.VisibleDates, _visibleDates);
			VisualStartTime = _visibleDates[0];
		}

        /// <summary>
        /// Begins and ends an update only when the target is not already batching, so an outer
        /// batch is not closed early.
        /// </summary>
        private void CopyDateList(DateList target, DateList source)
		{
			bool targetInUpdate = target.InUpdate;
			if (!targetInUpdate)
			{
				target.BeginUpdate();
			}
			target.Clear();
			foreach (DateTime d in source)
			{
				target.Add(d);
			}
			if (!targetInUpdate)
			{
				target.EndUpdate();
			}
		}
        #endregion

        #endregion

        #region Visual intervals manipulation methods
        /// <summary>
        /// The |= operator visits every view without short-circuiting and returns true if any view
        /// reported a change.
        /// </summary>
        private bool AddAppointmentToIntervals(Appointment app)
        {
			bool res = false;
            foreach(MisaViarViewModel view in _views)
            {
                res |= view.AddAppointmentToIntervals(app);
            }
			return res;
        }

		private bool RemoveAppointmentFromIntervals(Appointment app)
		{
			bool res = false;
			foreach (MisaViarViewModel view in _views)
			{
				res |= view.RemoveAppointmentFromIntervals(app);
			}
			return res;
		}

        /// <summary>
        /// The add step always runs after the remove step, and the result is true if either step
        /// changed something.
        /// </summary>
        private bool RefreshAppointmentInIntervals(Appointment app)
        {
			bool res = RemoveAppointmentFromIntervals(app);
			res = AddAppointmentToIntervals(app) ? true : res;
			return res;
        }
        #endregion

        #region VisibleIntervals
        /// <summary>
        /// Copies the storage's bolded dates into the local list inside one update batch, so
        /// listeners see a single change.
        /// </summary>
        private void Days_BoldedDatesChanged(object sender, EventArgs e)
        {
			_boldedDates.BeginUpdate();
			_boldedDates.Clear();
			List<DateTime> dts = _dataStorage.Days._boldedDates.Items;
			for (int i = 0, n = dts.Count; i < n; i++)
			{
                _boldedDates.Add(dts[i]);
			}
			_boldedDates.EndUpdate();
        }

        /// <summary>
        /// Only marks the cover panes as stale; an arrange pass is forced only on request and while
        /// layout is not suspended.
        /// </summary>
        internal void CoverPanesDirty(bool forceLayoutProcess)
        {
            _coverPanesNeedRedraw = true;
            if (forceLayoutProcess && !IsLayoutSuspended)
            {
                InvalidateArrange();
            }
        }

		#endregion

		#region MisaViarHelperProperty
		/// <summary>
		/// True during an update batch or an interval rebuild; rebuilds and flag updates check it
		/// to skip work meanwhile.
		/// </summary>
		internal bool IsLayoutSuspended
		{
			get
			{
				return _isUpdating || _rebuildingIntervals;
			}
		}

		/// <summary>
		/// Updates the flags which tell whether there is at least one visible appointment
		/// (including recurring appointments) in the scheduler and in each visible group.
		/// </summary>
		private void UpdateHasVisibleAppointments()
		{
			if (!this.IsInitialized || IsLayoutSuspended)
			{
				return;
			}
			DayCollection days = _dataStorage.Days;
			List<DateTime> boldedDates = days._boldedDates.Items;
			int n = _visibleDates.Count;
			bool visAppExists = false;
			// Every visible group starts out unresolved and is removed once an appointment on a
			// bolded visible date belongs to it, so each group is set to true at most once. Groups
			// left over are set to false at the end.
			List<SchedulerGroupItem> unprocessedGroups = new List<SchedulerGroupItem>(this.VisibleGroupItems);
			for (int i = 0; i < n; i++)
			{
				DateTime dt = _visibleDates[i];
				// The scheduler-level flag becomes true as soon as any visible date is bolded,
				// even if that date's appointments match no visible group.
				if (boldedDates.Contains(dt))
				{
					visAppExists = true;
					List<Appointment> apps = days[dt].Appointments;
					foreach (Appointment app in apps)
					{
						// Iterates backwards so that RemoveAt does not skip the next group.
						for (int j = unprocessedGroups.Count - 1; j >= 0; j--)
						{
							SchedulerGroupItem group = unprocessedGroups[j];
							if (app.IsGroupMember(group.Owner, _groupBy))
							{
								group.SetValue(SchedulerGroupItem.HasVisibleAppointmentsProperty, true);
								unprocessedGroups.RemoveAt(j);
							}
						}
					}
				}
			}

			// set remaining groups to false
			foreach (SchedulerGroupItem group in unprocessedGroups)
			{
				group.SetValue(SchedulerGroupItem.HasVisibleAppointmentsProperty, false);
			}

			SetValue(HasVisibleAppointmentsProperty, visAppExists);
		}
		#endregion

		#region Attach/Detach handling of Underlying storages (data sources)
		private void AttachToStorage()
		{
			// Detaching first keeps a repeated call from subscribing the handlers twice; removal
			// with new delegate instances works because delegates compare by target and method.
			DetachFromStorage();
            _dataStorage.Reminders.ReminderAdd += new EventHandler<ReminderEventArgs>(Reminders_ReminderAdd);
			_dataStorage.Reminders.ReminderFire += new EventHandler<ReminderEventArgs>(Reminders_ReminderFire);
			_dataStorage.Reminders.ReminderChange += new EventHandler<ReminderEventArgs>(Reminders_ReminderChange);
			_dataStorage.Reminders.ReminderSnooze += new EventHandler<ReminderEventArgs>(Reminders_ReminderSnooze);
            _dataStorage.Reminders.ReminderRemove += new EventHandler<ReminderEventArgs>(Reminders_ReminderRemove);
			_appCollection.AppointmentAdded += new EventHandler<AppointmentEventArgs>(Appointments_AppointmentAdded);
			_appCollection.AppointmentChanged += new EventHandler<AppointmentEventArgs>(Appointments_AppointmentChanged);
			_appCollection.AppointmentRemoved += new EventHandler<AppointmentEventArgs>(Appointments_AppointmentRemoved);
            _appCollection.AppointmentCustomAction += new CancelAppointmentEventHandler(Appointments_AppointmentCustomAction);
            _appCollection.AppointmentRecurrenceStateChanged += new EventHandler<AppointmentEventArgs>(Appointments_AppointmentRecurrenceStateChanged);
			_dataStorage.Days.BoldedDatesChanged += new EventHandler(Days_BoldedDatesChanged);
			((INotifyCollectionChanged)_dataStorage.CategoryStorage.Categories).CollectionChanged
				+= new NotifyCollectionChangedEventHandler(Categories_CollectionChanged);
			((INotifyCollectionChanged)_dataStorage.ContactStorage.Contacts).CollectionChanged
				+= new NotifyCollectionChangedEventHandler(Contacts_CollectionChanged);
            ((INotifyCollectionChanged)_dataStorage.OwnerStorage.Contacts).CollectionChanged
				+= new NotifyCollectionChangedEventHandler(Owners_CollectionChanged);
			((INotifyCollectionChanged)_dataStorage.ResourceStorage.Resources).CollectionChanged
				+= new NotifyCollectionChangedEventHandler(Resources_CollectionChanged);
			_dataStorage.AppointmentStorage.DataSourceItemSynchronized += new DataSourceItemSynchronizedEventHandler(DataSourceItemSynchronized_EH);
			_dataStorage.CategoryStorage.DataSourceItemSynchronized += new DataSourceItemSynchronizedEventHandler(DataSourceItemSynchronized_EH);
			_dataStorage.ContactStorage.DataSourceItemSynchronized += new DataSourceItemSynchronizedEventHandler(DataSourceItemSynchronized_EH);
			_dataStorage.OwnerStorage.DataSourceItemSynchronized += new DataSourceItemSynchronizedEventHandler(DataSourceItemSynchronized_EH);
			_dataStorage.LabelStorage.DataSourceItemSynchronized += new DataSourceItemSynchronizedEventHandler(DataSourceItemSynchronized_EH);
			_dataStorage.ResourceStorage.DataSourceItemSynchronized += new DataSourceItemSynchronizedEventHandler(DataSourceItemSynchronized_EH);
			_dataStorage.StatusStorage.DataSourceItemSynchronized += new DataSourceItemSynchronizedEventHandler(DataSourceItemSynchronized_EH);
		}

		/// <summary>
		/// Removing a handler that was never added has no effect, so this can run before any
		/// attach.
		/// </summary>
		private void DetachFromStorage()
		{
            _dataStorage.Reminders.ReminderAdd -= new EventHandler<ReminderEventArgs>(Reminders_ReminderAdd);
			_dataStorage.Reminders.ReminderFire -= new EventHandler<ReminderEventArgs>(Reminders_ReminderFire);
			_dataStorage.Reminders.ReminderChange -= new EventHandler<ReminderEventArgs>(Reminders_ReminderChange);
			_dataStorage.Reminders.ReminderSnooze -= new EventHandler<ReminderEventArgs>(Reminders_ReminderSnooze);
			_dataStorage.Reminders.ReminderRemove -= new EventHandler<ReminderEventArgs>(Reminders_ReminderRemove);
			_dataStorage.Days.BoldedDatesChanged -= new EventHandler(Days_BoldedDatesChanged);
			_appCollection.AppointmentAdded -= new EventHandler<AppointmentEventArgs>(Appointments_AppointmentAdded);
			_appCollection.AppointmentChanged -= new EventHandler<AppointmentEventArgs>(Appointments_AppointmentChanged);
			_appCollection.AppointmentRemoved -= new EventHandler<AppointmentEventArgs>(Appointments_AppointmentRemoved);
			_appCollection.AppointmentCustomAction -= new CancelAppointmentEventHandler(Appointments_AppointmentCustomAction);
			_appCollection.AppointmentRecurrenceStateChanged -= new EventHandler<AppointmentEventArgs>(Appointments_AppointmentRecurrenceStateChanged);
			((INotifyCollectionChanged)_dataStorage.CategoryStorage.Categories).CollectionChanged
				-= new NotifyCollectionChangedEventHandler(Categories_CollectionChanged);
			((INotifyCollectionChanged)_dataStorage.ContactStorage.Contacts).CollectionChanged
				-= new NotifyCollectionChangedEventHandler(Contacts_CollectionChanged);
            ((INotifyCollectionChanged)_dataStorage.OwnerStorage.Contacts).CollectionChanged
				-= new NotifyCollectionChangedEventHandler(Owners_CollectionChanged);
			((INotifyCollectionChanged)_dataStorage.ResourceStorage.Resources).CollectionChanged
				-= new NotifyCollectionChangedEventHandler(Resources_CollectionChanged);
			_dataStorage.AppointmentStorage.DataSourceItemSynchronized -= new DataSourceItemSynchronizedEventHandler(DataSourceItemSynchronized_EH);
			_dataStorage.CategoryStorage.DataSourceItemSynchronized -= new DataSourceItemSynchronizedEventHandler(DataSourceItemSynchronized_EH);
			_dataStorage.ContactStorage.DataSourceItemSynchronized -= new DataSourceItemSynchronizedEventHandler(DataSourceItemSynchronized_EH);
			_dataStorage.OwnerStorage.DataSourceItemSynchronized -= new DataSourceItemSynchronizedEventHandler(DataSourceItemSynchronized_EH);
			_dataStorage.LabelStorage.DataSourceItemSynchronized -= new DataSourceItemSynchronizedEventHandler(DataSourceItemSynchronized_EH);
			_dataStorage.ResourceStorage.DataSourceItemSynchronized -= new DataSourceItemSynchronizedEventHandler(DataSourceItemSynchronized_EH);
			_dataStorage.StatusStorage.DataSourceItemSynchronized -= new DataSourceItemSynchronizedEventHandler(DataSourceItemSynchronized_EH);
		}

		#endregion

        #region Dispose and the like
		/// <summary>
		/// Disposes the calendar.
		/// </summary>
		public void Dispose()
        {
            // The finalizer is suppressed because Dispose(true) has already released the
            // resources.
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
			// Set before cleanup, so OnSelectedAppointmentChanged ignores the property changes
			// raised by the teardown below.
			_isDisposed = true;
			if (disposing && _dataStorage != null)
			{
				LayoutUpdated -= MisaViar_LayoutUpdated;
				_groupBy = String.Empty;
				// Setting _isUpdating makes IsLayoutSuspended true, so the teardown cannot start a
				// rebuild or an arrange pass.
				_isUpdating = true;
				DisposeScrolling(true);
				CleanUpSetters();
				VisualIntervalPanel = null;
                DetachFromStorage();
				foreach (MisaViarViewModel view in _views)
				{
					view.Dispose();
				}
				_views.Clear();
				((Collection<Reminder>)_activeRemindersInternal).Clear();
				this._dataStorage.Dispose();
				schedulerResources = null;
				ClearWindows();

				// An update batch is opened before the dates are cleared, and the selections are
				// then reset so no interval objects stay referenced.
				if (!_visibleDates.InUpdate)
				{
					_visibleDates.BeginUpdate();
				}
				_visibleDates.Clear();
				this.ClearValue(SelectedVisualIntervalProperty);
				this.ClearValue(SelectedIntervalAppointmentProperty);
			}
        }
        #endregion

		#region TodayBackground

		/// <summary>
		/// Gets or sets a Brush object used to color current day.
		/// </summary>
		[C1Category("Brushes")]
		[C1Description("MisaViar.TodayBackground", "Gets or sets a Brush object used to color current day.")]
		public Brush TodayBackground
		{
			// The getter and setter go through the dependency property, so values set by styles or
			// bindings show up here.
			get
			{
				return (Brush)GetValue(TodayBackgroundProperty);
			}
			set
			{
				SetValue(TodayBackgroundProperty, value);
			}
		}
		#endregion

		#region CurrentTimeBrush

		/// <summary>
		/// Gets or sets a Brush object used to color the current time.
		/// </summary>
        [C1Category("Brushes")]
        [C1Description("MisaViar.CurrentTimeBrush", "Gets or sets a Brush object used to color the current time.")]
		public Brush CurrentTimeBrush
		{
			// Like TodayBackground, this wrapper reads and writes its dependency property
			// directly.
			get
			{
				return (Brush)GetValue(CurrentTimeBrushProperty);
			}
			set
			{
				SetValue(CurrentTimeBrushProperty, value);
			}
		}
		#endregion
	}
}
