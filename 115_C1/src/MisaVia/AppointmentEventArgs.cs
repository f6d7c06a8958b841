using System;

namespace C1.MisaVia
{
	/// <summary>
	/// Contains information about changed appointment.
	/// </summary>
	public class AppointmentEventArgs : EventArgs
	{
		private Appointment _appointment;
		/// <summary>
		/// Initializes a new instance of the <see cref="AppointmentEventArgs"/> class with the specified appointment.
		/// </summary>
		/// <param name="appointment">The appointment.</param>
		public AppointmentEventArgs(Appointment appointment)
		{
			// The reference is stored as given, so handlers see the live appointment.
			_appointment = appointment;
		}
		/// <summary>
		/// Gets the <see cref="Appointment"/> object.
		/// </summary>
		public Appointment Appointment
		{
			get { return _appointment; }
		}
	}
}
