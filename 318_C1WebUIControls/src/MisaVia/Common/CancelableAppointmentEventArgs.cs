/*
 * Event data for a cancelable appointment event, carrying the appointment, which may be null,
 * alongside the inherited CancelEvent flag.
 */
using C1.MisaVia;


namespace C1.Web.UI.Controls.MisaVia.Common
{
    public class CancelableAppointmentEventArgs : CancelableEventArgs
    {
        private Appointment appointment;
        public CancelableAppointmentEventArgs(Appointment appointment)
        {
            this.appointment = appointment;
        }

        public Appointment Appointment
        {
            get { return appointment;}
        }
    }
}
