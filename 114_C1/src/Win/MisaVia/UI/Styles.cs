/*
 * Two abstract bases for schedule views. ScheduleViewBase3 keeps the selected dates, owns a scroll
 * bar and picks the scroll position after each refresh. ScheduleColumnBase maps times to time-slot
 * panels inside a scrollable panel. The view scrolls by calling SetDate or GetBoundsAt on its
 * first column (ab()[0]). OnRefresh sets scrollPending again and ScrollToFirstAppointment clears
 * it. initialScrollApplied stops the configured first visible time from being applied more than
 * once.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing.Imaging;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Security;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

using C1.Framework;
using C1.MisaVia;
using C1.MisaVia.Recurrence;
using C1.Win.MisaVia.Painting;
using C1.Win.MisaVia.Vsp;

namespace C1.Win.MisaVia.UI
{
#pragma warning disable 1591, 1573, 1572

	internal abstract class ScheduleViewBase3 : ViewLayoutBase
	{
		internal ScheduleRowBase State;
		bool autoScroll;
		protected ScrollBarElement ScrollBar;
		bool scrollPending = true;
		bool initialScrollApplied;
		internal ScheduleViewBase3(C1.Win.MisaVia.ScheduleControl A_0, C1.MisaVia.DayCollection A_1): base(A_0, A_1)
		{
			A_0.ScrollBars = ScrollBars.None;
			autoScroll = A_0.p();
		}
		internal abstract bool HandleMouseDown(MouseEventArgs A_0);
		protected abstract void SetDate(DateTime A_0);
		internal bool GetAutoScroll()
		{
			return autoScroll;
		}
		internal void SetAutoScroll(bool A_0)
		{
			if (autoScroll != A_0)
			{
				autoScroll = A_0;
				OnRefresh(true);
			}
		}

		/// <summary>
		/// The offset is the negated scroll bar value, so a value of 120 gives an offset of -120.
		/// SetScrollOffset negates the same way, so the two round-trip.
		/// </summary>
		public int GetScrollOffset() { return -ScrollBar.Value; }
		public void SetScrollOffset(int A_0) { ScrollBar.Value = -A_0; }

		protected void ScrollToFirstAppointment()
		{
			bool isTimeLine = this is TimeLineView2;

			if (scrollPending)
			{
				// Once the initial scroll has been applied, the flag is cleared here, so only the
				// appointment search below can still scroll. Before that it stays set, so the
				// fallback branch can run when no appointment is found.
				scrollPending = !initialScrollApplied;
				if (this.q().Settings.AutoScrollToFirstAppointment)
				{
					if (aak.Count > 0)
					{
						// Sorting first means the earliest visible appointment in
						// CompareAppointments order wins. Views other than the timeline skip
						// all-day and multi-day appointments.
						aak.Sort(AppointmentElement.CompareAppointments);
						foreach (AppointmentElement a2g in this.aak)
						{
							if (a2g.Visible)
							{
								if (isTimeLine || !a2g.GetAppointment().IsAllDayOrMultiDay)
								{
									this.ab()[0].SetDate(a2g.GetAppointment().Start);
									scrollPending = false;
									break;
								}
							}
						}
					}
				}
			}
			if (!initialScrollApplied && scrollPending)
			{
				scrollPending = false;
				// A zero FirstVisibleTime goes to a(null) and leaves initialScrollApplied false,
				// so this branch runs again on later refreshes.
				if (this.q().Settings.FirstVisibleTime.TotalMinutes > 0)
				{
					System.Drawing.Rectangle a2i = ((ScheduleColumnBase)this.ab()[0]).GetBoundsAt(this.q().Settings.FirstVisibleTime);
					if (isTimeLine)
					{
						if (this.RightToLeft)
						{
							// For a slot with Left 300 and Width 50 in content 400 wide, the
							// offset is 50, which mirrors the left-to-right position.
							SetScrollOffset(-a2i.Left + ScrollBar.ContentBounds.Width - a2i.Width);
						}
						else
						{
							SetScrollOffset(-a2i.Left);
						}
					}
					else
					{
						// Views other than the timeline scroll vertically, so the slot's Top is
						// used.
						SetScrollOffset(-a2i.Top);
					}
					initialScrollApplied = true;
				}
				else
					this.a((DateTime?)null);
			}
		}
		protected void SetDates(System.DateTime[] A_0)
		{
			// The list is rebuilt each time. Times are dropped, and dates outside aai's
			// FirstDate..LastDate are ignored.
			this.aan = new List<DateTime>();
			foreach (DateTime A_1 in A_0)
			{
				DateTime dt2 = A_1.Date;
				if ((dt2 >= this.aai.FirstDate) && (dt2 <= this.aai.LastDate))
				{
					this.aan.Add(dt2);
					// Once e() reaches 14, a DayView3 whose d() is under one day stops taking more
					// dates.
					if (this.e() >= 14)
					{
						if (this.d().TotalDays < 1 && this is DayView3)
						{
							break;
						}
					}
				}
			}
			// When e() is 0, aai.LastDate is added. After sorting, the earliest date goes to
			// base.b.
			if (this.e() == 0)
				this.aan.Add(this.aai.LastDate);
			this.aan.Sort();
			base.b(this.aan[0]);
		}

		internal override void OnRefresh(bool A_0)
		{
			base.OnRefresh(A_0);
			scrollPending = true;
		}
		internal override void ResetState()
		{
			State.a();
		}
		internal override void SetSelectedDates(DateTime[] A_0)
		{
			this.SetDates(A_0);
			OnRefresh(false);
		}
		internal override void SelectDate(DateTime A_0, bool A_1)
		{
			A_0 = A_0.Date;
			base.b(A_0);
			OnRefresh(true);
			if (A_1)
			{
				// Scrolling happens only for a date that is already selected. Each selected group
				// column scrolls to that date plus the time of its first appointment, or to
				// midnight when it has none.
				if (this.aan.Contains(A_0))
				{
					foreach (ScheduleColumnBase current in this.ab())
					{
						if (current.GroupItem().IsSelected)
						{
							DateTime target = A_0;
							if (current.Appointments.Count > 0)
								target = A_0.Add(current.Appointments[0].Start().TimeOfDay);
							current.ScrollToDate(target, true);
						}
					}
				}
			}
		}
	}

	internal abstract class ScheduleColumnBase : ScheduleViewBase2
	{
		protected IList<DateTime> Dates;
		internal List<HighlightableTimeRangePanel> Appointments = new List<HighlightableTimeRangePanel>();
		protected SortedDictionary<DateTime, TimeRangePanel> TimeSlots = new SortedDictionary<DateTime, TimeRangePanel>();
		protected ScrollablePanel Panel = new ScrollablePanel();
		protected ScheduleRowBase Options;
		internal ScheduleColumnBase(ViewLayoutBase A_0, IList<DateTime> A_1, ScheduleRowBase A_2, ScheduleGroupItem A_3, int A_4, int A_5) : base(A_0, A_4, A_5, A_3)
		{
			Options = A_2;
			Dates = A_1;
			base.Focusable = true;
			this.HitTestable = true;
			this.ShowFocusRectangle = false;
		}
		internal abstract void ScrollToDate(DateTime A_0, bool A_1);
		protected virtual bool IsVisibleOnDay(Appointment A_0, DateTime A_1)
		{
			// Appointments are hidden only when Options.g() is true. For an 08:00 to 17:00 day,
			// one ending on that day at 07:30 is hidden.
			if (this.Options.g())
			{
				if (this.calendarInfo.StartDayTime < this.calendarInfo.EndDayTime)
				{
					if ((A_0.End.Date == A_1 && A_0.End.TimeOfDay <= this.calendarInfo.StartDayTime) || (A_0.Start.Date == A_1 && A_0.Start.TimeOfDay >= this.calendarInfo.EndDayTime))
						return false;
				}
				else
				{
					// When the day wraps (start not before end), an appointment is hidden only if,
					// on this day, it both ends before StartDayTime and starts at or after
					// EndDayTime.
					if (A_0.End.Date == A_1)
					{
						if (A_0.End.TimeOfDay < this.calendarInfo.StartDayTime)
						{
							if (A_0.Start.Date == A_1)
							{
								if (A_0.Start.TimeOfDay >= this.calendarInfo.EndDayTime)
									return false;
							}
						}
					}
				}
			}
			return true;
		}
		internal override System.DateTime? GetSelectedDate()
		{
			// The start of the last appointment in the list is reported.
			if (this.Appointments.Count > 0)
				return this.Appointments[this.Appointments.Count - 1].Start();
			return null;
		}
		internal void ClearAppointments2()
		{
			for (;;)
			{
				if (this.Appointments.Count <= 0)
					break;
				// Each entry is un-highlighted before it is removed, so none is left highlighted
				// after the list empties.
				this.Appointments[0].SetHighlighted(false);
				this.Appointments.RemoveAt(0);
			}
		}

		internal Rectangle GetBoundsAt(TimeSpan A_0)
		{
			TimeSpan a78 = this.calendarInfo.TimeScale;
			// This compares only the time of day against each slot key in sorted order and returns
			// the first slot covering [start, start+TimeScale). With a 30-minute scale, 09:40
			// matches the 09:30 slot. If nothing matches, Rectangle.Empty is returned.
			foreach (DateTime a79 in this.TimeSlots.Keys)
			{
				TimeSpan a7a = a79.TimeOfDay;
				if (A_0 >= a7a && A_0 < a7a + a78)
				{
					return this.TimeSlots[a79].GetBounds(this.Panel);
				}
			}
			return Rectangle.Empty;
		}
		internal override void SetDate(DateTime A_0)
		{
			// A dirty column is laid out first, so TimeSlots reflects current settings before the
			// search.
			if (this.IsDirty)
			{
				if (this.HostControl != null)
					Layout();
			}
			TimeSpan a76 = this.calendarInfo.TimeScale;
			foreach (DateTime a74 in this.TimeSlots.Keys)
			{
				// Unlike GetBoundsAt, this compares the full DateTime, so the date must match the
				// slot's date too.
				if (A_0 >= a74 && A_0 < a74 + a76)
				{
					this.Panel.ScrollIntoView(this.TimeSlots[a74]);
					break;
				}
			}
		}
		internal override void SetTimeOffset(TimeSpan A_0)
		{
			// When no slot covers the time, Rectangle.Empty is passed on.
			System.Drawing.Rectangle a75 = this.GetBoundsAt(A_0);
			this.Panel.ScrollIntoView(a75);
		}
		internal void SetScrollPosition(System.Drawing.Point A_0)
		{
			this.Panel.ScrollPosition = A_0;
		}
	}
#pragma warning restore 1591, 1573, 1572
}
