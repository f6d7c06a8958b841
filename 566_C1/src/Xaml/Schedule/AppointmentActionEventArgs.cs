using System;
using Windows.UI.Xaml;
using C1.MisaVia;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Provides the basic class for all EventArgs classes related to appointments, (Adding, Missed, ...).
    /// </summary>
    public class AppointmentActionEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// This is protected so that AddingAppointmentEventArgs can replace the appointment.
        /// </summary>
        [System.CLSCompliant(false)]
        protected Appointment _appointment;

        /// <summary>
        /// Constructs a new instance of the 
        /// <see cref="AppointmentActionEventArgs"/> class.
        /// </summary>
        /// <param name="appointment">The appointment the event is raised for.</param>
        public AppointmentActionEventArgs(Appointment appointment)
        {
            _appointment = appointment;
        }

        /// <summary>
        /// Provides the appointment the event is raised for.
        /// </summary>
        public Appointment Appointment
        {
            get { return _appointment; }
        }

        /// <summary>
        /// Gets or sets whether or not the event was handled.
        /// </summary>
        /// <remarks>
        /// Set this property to true to halt subsequent processing of this event.
        /// Set this property to false (the default) to allow the subsequent default processing of this event.
        /// </remarks>
        public bool Handled
        {
            // A handler can set this to true to stop the default processing.
            get; set;
        }
    }

    /// <summary>
    /// Provides the base class for all events before adding new appointment.
    /// </summary>
    public class AddingAppointmentEventArgs : AppointmentActionEventArgs
    {
        /// <summary>
        /// Constructs a new instance of the
        /// <see cref="AddingAppointmentEventArgs"/> class.
        /// </summary>
        /// <param name="appointment">The appointment the event is raised for.</param>
        public AddingAppointmentEventArgs(Appointment appointment)
            : base(appointment)
        {

        }

        /// <summary>
        /// Provides the appointment the event is raised for.
        /// </summary>
        public new Appointment Appointment
        {
            get { return _appointment; }
            // A handler may replace or set to null the appointment about to be added. The hiding
            // property makes it writable only through this type.
            set { _appointment = value; }
        }
    }
}
