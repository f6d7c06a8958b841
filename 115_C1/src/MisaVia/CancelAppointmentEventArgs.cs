using System.Windows.Forms;

namespace C1.MisaVia
{
	/// <summary>
	/// Contains information about an appointment for a cancelable event.
	/// </summary>
	public class CancelAppointmentEventArgs : System.ComponentModel.CancelEventArgs
	{
		private Appointment _appointment;
		/// <summary>
		/// Initializes a new instance of the <see cref="CancelAppointmentEventArgs"/> class with the specified appointment.
		/// </summary>
		/// <param name="appointment">The appointment.</param>
		public CancelAppointmentEventArgs(Appointment appointment)
		{
			// The appointment is kept by reference, not copied.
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
