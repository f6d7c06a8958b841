// The storage's days (one DayAppointments a day of the calendar's range) with the appointments and
// occurrences that fall on each, which the views read and which tell the calendar its bolded dates:
// written from its callers (MisaViaStorage, AppointmentCollection, RecurrencePattern, the control); no
// part declares it. DayAppointments (114_C1) is the day.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace C1.MisaVia
{
	internal class DayCollection : KeyedCollection<DateTime, DayAppointments>
	{
		readonly CalendarInfo _info;
		internal AppointmentCollection _parentCollection;
		int _updateCount;
		bool _boldedChanged;

		internal DayCollection(CalendarInfo info)
		{
			_info = info;
		}

		/// <summary>Tells that the set of days with appointments changed.</summary>
		internal event EventHandler BoldedDatesChanged;

		protected override DateTime GetKeyForItem(DayAppointments item)
		{
			return item.Day;
		}

		/// <summary>The first day of the week (by the calendar's week start) that holds <paramref name="date"/>.</summary>
		internal DateTime GetFirstWeekDay(DateTime date)
		{
			return _info.GetFirstWeekDay(date);
		}

		/// <summary>The last day of the week that holds <paramref name="date"/>.</summary>
		internal DateTime GetLastWeekDay(DateTime date)
		{
			return _info.GetFirstWeekDay(date).AddDays(6);
		}

		/// <summary>The day of <paramref name="date"/>, or null outside the range.</summary>
		internal DayAppointments GetDay(DateTime date)
		{
			date = date.Date;
			return Contains(date) ? this[date] : null;
		}

		/// <summary>The days that hold at least one appointment.</summary>
		internal DateList BoldedDates
		{
			get
			{
				DateList list = new DateList();
				foreach (DayAppointments day in Items)
					if (day.HasAppointments)
						list.Add(day.Day);
				return list;
			}
		}

		#region range
		/// <summary>Makes one day for each date of the calendar's range.</summary>
		internal void FillDayCollection()
		{
			FillDayCollection(_info.FirstDate, _info.LastDate.AddDays(1));
		}

		/// <summary>Adds the days from <paramref name="start"/> up to <paramref name="end"/> that are missing.</summary>
		internal void FillDayCollection(DateTime start, DateTime end)
		{
			for (DateTime d = start.Date; d < end; d = d.AddDays(1))
				if (!Contains(d))
					Add(new DayAppointments(d));
		}
		#endregion

		#region appointments
		/// <summary>Puts the appointment on each day it covers.</summary>
		internal void AddAppointment(Appointment app)
		{
			DateTime first = app.Start.Date;
			DateTime last = app.End > app.Start ? app.End.AddTicks(-1).Date : first;
			for (DateTime d = first; d <= last; d = d.AddDays(1))
			{
				DayAppointments day = GetDay(d);
				if (day != null)
				{
					bool had = day.HasAppointments;
					day.AddAppointment(app);
					if (!had)
						BoldedChanged();
				}
			}
		}

		/// <summary>Takes the appointment off every day.</summary>
		internal void RemoveAppointment(Appointment app)
		{
			RemoveAppointment(app, false);
		}

		/// <summary>Takes the appointment off every day; with <paramref name="withOccurrences"/>, its series' occurrences and exceptions too.</summary>
		internal void RemoveAppointment(Appointment app, bool withOccurrences)
		{
			foreach (DayAppointments day in Items)
			{
				if (!day.HasAppointments)
					continue;
				List<Appointment> list = day.Appointments;
				for (int i = list.Count - 1; i >= 0; i--)
				{
					Appointment a = list[i];
					if (object.ReferenceEquals(a, app) || withOccurrences && object.ReferenceEquals(a.ParentRecurrence, app))
						list.RemoveAt(i);
				}
				if (!day.HasAppointments)
					BoldedChanged();
			}
		}

		/// <summary>Moves a changed appointment to the days it covers now.</summary>
		internal void ChangeAppointment(Appointment app)
		{
			BeginUpdate();
			try
			{
				RemoveAppointment(app);
				AddAppointment(app);
			}
			finally
			{
				EndUpdate();
			}
		}

		/// <summary>Empties every day.</summary>
		internal void ClearAppointments()
		{
			foreach (DayAppointments day in Items)
				day.ClearAppointments();
			BoldedChanged();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			BoldedChanged();
		}
		#endregion

		#region batch
		internal void BeginUpdate()
		{
			_updateCount++;
		}

		internal void EndUpdate()
		{
			if (_updateCount > 0 && --_updateCount == 0 && _boldedChanged)
			{
				_boldedChanged = false;
				if (BoldedDatesChanged != null)
					BoldedDatesChanged(this, EventArgs.Empty);
			}
		}

		void BoldedChanged()
		{
			if (_updateCount > 0)
			{
				_boldedChanged = true;
				return;
			}
			if (BoldedDatesChanged != null)
				BoldedDatesChanged(this, EventArgs.Empty);
		}
		#endregion
	}
}
