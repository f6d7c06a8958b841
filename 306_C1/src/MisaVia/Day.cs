/*
 * Records one calendar date together with its selection, holiday and weekend flags and its
 * appointments. HasActivity is true as soon as the appointment list is non-empty.
 */
using System;
using System.Collections.Generic;

#pragma warning disable 1591

namespace C1.MisaVia
{
	internal class Day
	{
		private DateTime _date;
		private bool _selected;
		private bool _isHoliday;
		private bool _isWeekend;
		private System.Collections.Generic.List<Appointment> _appointments;

		internal Day(DateTime date)
		{
			// The time of day is dropped, so a Day built from 14:30 and one built from midnight
			// carry the same Date.
			_date = date.Date;
			_appointments = new System.Collections.Generic.List<Appointment>();
		}

		internal System.DateTime Date
		{
			get { return this._date; }
		}

		internal bool HasActivity
		{
			get { return this._appointments.Count != 0; }
		}

		internal bool Selected
		{
			get { return this._selected; }
			set { this._selected = value; }
		}

		internal System.Collections.Generic.List<Appointment> Appointments
		{
			get
			{
				return _appointments;
			}
		}

		internal bool IsHoliday
		{
			get { return this._isHoliday; }
			set { this._isHoliday = value; }
		}

		internal bool IsWeekend
		{
			get { return this._isWeekend; }
			set { this._isWeekend = value; }
		}

		public override string ToString()
		{
			return this.Date.ToString();
		}
	}
}
