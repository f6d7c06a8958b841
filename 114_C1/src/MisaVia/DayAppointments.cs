/*
 * Keeps the appointments of one calendar day, stored by date part only, with expanded, visible and
 * read-only flags that callers set. Appointments are added without duplicates, removed with the
 * remaining count returned, and searched for an occurrence of a recurring series.
 */
namespace C1.MisaVia
{
	using System;
	using System.Collections.Generic;

	internal class DayAppointments
	{
		private DateTime _currentDate;
		private bool _isExpanded;
		private bool _isVisible;
		private bool _isReadOnly;
        private List<Appointment> _appointments;

        internal DayAppointments(DateTime currentDate)
		{
			// Dropping the time keeps Day and the date comparison in FindOccurrence on whole days.
			_currentDate = currentDate.Date;
			_appointments = new List<Appointment>();
		}

        internal DateTime Day
		{
			get
			{
				return _currentDate;
			}
		}

        internal bool HasAppointments
		{
			get
			{
                return _appointments.Count != 0;
			}
		}

        internal bool IsExpanded
		{
			get
			{
				return _isExpanded;
			}
			set
			{
				_isExpanded = value;
			}
		}

		internal List<Appointment> Appointments
		{
			get
			{
				return _appointments;
			}
		}

        internal bool IsVisible
		{
			get
			{
				return _isVisible;
			}
			set
			{
				_isVisible = value;
			}
		}

        internal bool IsReadOnly
		{
			get
			{
				return _isReadOnly;
			}
			set
			{
				_isReadOnly = value;
			}
		}

        internal void AddAppointment(Appointment app)
		{
            // Skips an appointment already in the list, so each is held once.
            if (!_appointments.Contains(app))
                _appointments.Add(app);
		}

        internal void ClearAppointments()
		{
            _appointments.Clear();
		}

        internal int RemoveAppointment(Appointment app)
        {
			_appointments.Remove(app);
			// The remaining count shows a caller when the day has emptied.
			return _appointments.Count;
		}

        internal Appointment FindOccurrence(Appointment recApp)
        {
            int count = _appointments.Count;

            for (int i = 0; i < count; i++)
            {
                Appointment app = _appointments[i];
				
				// Matches the first appointment whose parent recurrence has recApp's Id and which
				// starts on this day; null if none.
				if (app.ParentRecurrence != null)
				{
					if (app.ParentRecurrence.Id.Equals(recApp.Id))
					{
						if (app.Start.Date == _currentDate)
							return app;
					}
				}
			}

			return null;
		}

        public override string ToString()
        {
			return this.Day.ToString();
		}
	}
}
