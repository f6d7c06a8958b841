using System;
using Windows.UI.Xaml;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents the visualized appointment in the <see cref="VisualInterval"/>.
    /// </summary>
    /// <remarks>
    /// Each <see cref="VisualInterval"/> object contains the collection of visualized appointments
    /// that belong to this interval - <see cref="IntervalAppointment"/> class.
    /// This class defines which concrete appointment belongs to the current interval, 
    /// and whether it is selected or not.
    /// </remarks>
    public class IntervalAppointment : DependencyObject
    {
        #region Properties

        /// <summary>
        /// Gets <see cref="VisualInterval"/> that owns the appointment.
        /// </summary>
        public VisualInterval Interval
        {
            get { return this._interval; }
        }

        /// <summary>
        /// Gets current appointment of the <see cref="VisualInterval"/>.
        /// </summary>
        public C1.MisaVia.Appointment Appointment
        {
            get { return this._appointment; }
        }

        /// <summary>
        /// Gets or sets value indicating whether current <see cref="Appointment"/> should be visualized as selected.
        /// </summary>
        /// <returns>
        /// True if the appointment is selected; otherwise false.
        /// </returns>
        /// <seealso cref="IsSelectedAppointmentProperty"/>
        public bool IsSelected
        {
            get { return (bool)this.GetValue(IsSelectedProperty); }
            set { this.SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Determines whether underlying <see cref="Appointment"/> is selected or not.
        /// The <see cref="VisualInterval.Appointments"/> collection can contain several <see cref="IntervalAppointment"/> objects
        /// referencing one and the same underlying appointment. This is always true in the agenda view,
        /// when all recurrences of a single appointment are displayed.
        /// Use this property to identify which appointment is currently selected.
        /// </summary>
        /// <returns>
        /// True if the appointment is selected; otherwise false.
        /// </returns>
        /// <seealso cref="IsSelectedProperty"/>
        public bool IsSelectedAppointment
        {
            get { return (bool)this.GetValue(IsSelectedAppointmentProperty); }
            set { this.SetValue(IsSelectedAppointmentProperty, value); }
        }

        #endregion


        #region Construction

        /// <summary>
        /// The constructor rejects null interval and appointment, so Interval and Appointment are
        /// never null afterwards. Setting IsSelectedAppointment here runs its change callback,
        /// which finds the scheduler already pointing at this appointment and leaves it unchanged.
        /// </summary>
        internal IntervalAppointment(VisualInterval interval, C1.MisaVia.Appointment appointment)
        {
            if (interval == null)
                throw new ArgumentNullException("interval");
            if (appointment == null)
                throw new ArgumentNullException("appointment");
            this._interval = interval;
            this._appointment = appointment;
            if (interval.Scheduler.SelectedAppointment == appointment)
                IsSelectedAppointment = true;
        }

        #endregion


        #region Implementation

        /// <summary>
        /// IsSelected is pushed to the scheduler's SelectedIntervalAppointment, and the scheduler
        /// is trusted to update the flags of the other items. The setter is guarded by an equality
        /// check, so a callback that re-enters this one finds nothing to change and stops.
        /// </summary>
        static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            IntervalAppointment ctl = (IntervalAppointment)d;
            bool newValue = (bool)e.NewValue;
            var interval = ctl.Interval;
            bool processed = false;
            if (interval != null)
            {
                var scheduler = interval.Scheduler;
                if (scheduler != null)
                {
                    processed = true;
                    if (newValue)
                    {
                        if (scheduler.SelectedIntervalAppointment != ctl)
                            scheduler.SelectedIntervalAppointment = ctl;
                    }
                    else if (scheduler.SelectedIntervalAppointment == ctl)
                    {
                        scheduler.SelectedIntervalAppointment = null;
                    }
                }
            }
            // With no interval or scheduler to hold the selection, the two flags are kept equal
            // locally. Each flag's callback sets the other one, and a dependency property raises
            // no change when the value is already equal, so this mirroring ends after one round.
            if (!processed)
                ctl.IsSelectedAppointment = newValue;
        }

        /// <summary>
        /// This is the appointment-level twin of OnIsSelectedChanged. It sets the scheduler's
        /// SelectedAppointment, and several IntervalAppointment objects that share one appointment
        /// can show as selected together.
        /// </summary>
        static void OnIsSelectedAppointmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            IntervalAppointment ctl = (IntervalAppointment)d;
            bool newValue = (bool)e.NewValue;
            var interval = ctl.Interval;
            bool processed = false;
            if (interval != null)
            {
                var scheduler = interval.Scheduler;
                if (scheduler != null)
                {
                    processed = true;
                    if (newValue)
                    {
                        // Comparing before assigning avoids re-raising the scheduler's selection
                        // change when the appointment is already the selected one.
                        if (scheduler.SelectedAppointment != ctl.Appointment)
                            scheduler.SelectedAppointment = ctl.Appointment;
                    }
                    else if (scheduler.SelectedAppointment == ctl.Appointment)
                    {
                        scheduler.SelectedAppointment = null;
                    }
                }
            }
            if (!processed)
                ctl.IsSelected = newValue;
        }

        #endregion


        #region Fields

        /// <summary>
        /// Identifies the <see cref="IsSelectedProperty"/> dependency property.
        /// </summary>
        /// <returns>
        /// The identifier for the <see cref="IsSelected"/> property.
        /// </returns>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register(
            "IsSelected",
            typeof(bool),
            typeof(IntervalAppointment),
            new PropertyMetadata(false, OnIsSelectedChanged));

        /// <summary>
        /// Identifies the <see cref="IsSelectedAppointmentProperty"/> dependency property.
        /// </summary>
        /// <returns>
        /// The identifier for the <see cref="IsSelectedAppointment"/> property.
        /// </returns>
        public static readonly DependencyProperty IsSelectedAppointmentProperty =
            DependencyProperty.Register(
            "IsSelectedAppointment",
            typeof(bool),
            typeof(IntervalAppointment),
            new PropertyMetadata(false, OnIsSelectedAppointmentChanged));

        private readonly VisualInterval _interval;
        private readonly C1.MisaVia.Appointment _appointment;

        #endregion
    }
}
