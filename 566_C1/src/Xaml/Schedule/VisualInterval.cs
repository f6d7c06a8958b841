using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using C1.MisaVia;
using System.Diagnostics.CodeAnalysis;
using C1.Xaml;
using C1.Xaml.Calendar;
using Windows.UI.Xaml.Automation.Peers;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents a base class for various MisaViar visualization intervals.
    /// Intervals are responsible for organization of the scheduler view.
    /// </summary>
    /// <seealso cref="VisualIntervalGroup"/>
    public class VisualInterval : DependencyObject, INotifyPropertyChanged
    {
        #region Construction

        /// <summary>
        /// Creates a new instance of the <see cref="VisualInterval"/> class.
        /// </summary>
        /// <param name="scheduler">An owner scheduler.</param>
        /// <param name="ownerGroup">A group item that contains this interval.</param>
        /// <param name="startTime">A <see cref="System.DateTime"/> that represents the start of the interval.</param>
        /// <param name="timescale">A <see cref="TimeSpan"/> that represents the duration of the interval.</param>
        public VisualInterval(MisaViar scheduler, SchedulerGroupItem ownerGroup, DateTime startTime, TimeSpan timescale)
            : this(scheduler, ownerGroup, startTime, timescale, true)
        {
            // Only this public constructor creates the appointment wrapper. The internal
            // constructor leaves _appointments null, so Appointments returns null and
            // AddAppointment throws for instances built through that path.
            this._appointments = new IntervalAppointmentCollection(_appointmentsInternal);
        }

        private readonly ObservableCollection<IntervalAppointment> _appointmentsInternal = new ObservableCollection<IntervalAppointment>();
        internal VisualInterval(MisaViar scheduler, SchedulerGroupItem ownerGroup, DateTime startTime, TimeSpan timescale, bool setBinding)
        {
            _scheduler = scheduler;
            _ownerGroup = ownerGroup;
            // ownerGroup must not be null, because its Owner is read right away.
            Owner = ownerGroup.Owner;
            _start = startTime;

            // IsToday is fixed when the interval is created. An interval that lives past midnight
            // keeps its old value.
            IsToday = (_start.Date == DateTime.Today);

            // End is start plus timescale and is exclusive. For example, a start of 9:00 with a
            // scale of 0:30 gives an end of 9:30.
            _end = _start.Add(timescale);
            _timescale = timescale;
            this.SetValue(StartTimeInfoProperty, new DateTimeInfo(_start, scheduler.CalendarHelper));
        }

        #endregion //Construction


        #region Properties

        /// <summary>
        /// Gets a value determinig that the <see cref="StartTime"/> of the Interval is the
        /// same as <see cref="DateTime.Today"/> - the current date.
        /// </summary>
        public bool IsToday
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets reference to a <see cref="SchedulerGroupItem"/> object that contains current interval.
        /// </summary>
        public SchedulerGroupItem OwnerGroup
        {
            get
            {
                return _ownerGroup;
            }
        }

        /// <summary>
        /// Gets the owner object <see cref="C1.MisaVia.BaseObject"/> which defines grouping of the interval.
        /// It contains the group value that all appointments owned by this interval have in common.
        /// </summary>
        internal BaseObject Owner
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the items in the MisaViar that match the criteria of this interval.
        /// </summary>
        /// <returns>The items of the source that match the criteria of this interval.</returns>
        public virtual ReadOnlyObservableCollection<object> Items
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets an owner scheduler. All intervals correspond to one of the MisaViar's views.
        /// </summary>
        /// <returns>
        /// Instance of <see cref="MisaViar"/> that owns this interval.
        /// </returns>
        public MisaViar Scheduler
        {
            get
            {
                return _scheduler;
            }
        }

        /// <summary>
        /// Gets the start point of the interval.
        /// </summary>
        /// <returns>A <see cref="System.DateTime"/> that represents the start of the interval.</returns>
        public DateTime StartTime
        {
            get
            {
                return _start;
            }
        }

        /// <summary>
        /// Gets the duration of the interval.
        /// </summary>
        /// <returns>
        /// A <see cref="TimeSpan"/> that represents the duration of the interval.
        /// </returns>
        public TimeSpan TimeScale
        {
            get
            {
                return _timescale;
            }
        }

        /// <summary>
        /// Gets the exclusive end point of the interval.
        /// </summary>
        /// <returns>
        /// A <see cref="DateTime"/> that represents the exclusive end of the interval.
        /// </returns>
        public DateTime EndTime
        {
            get
            {
                return _end;
            }
        }

        /// <summary>
        /// Gets the inclusive end moment of the interval.
        /// </summary>
        /// <returns>
        /// A <see cref="DateTime"/> that represents the inclusive end of the interval.
        /// </returns>
        public DateTime InclusiveEndTime
        {
            get
            {
                // The cached value is rebuilt only until InclusiveEndTimeInfo has been created.
                // This step sits on _end minus one tick, for example 9:29:59.9999999 for an end of
                // 9:30, and MinValue guards the subtraction against underflow.
                if (_inclusiveEndTimeInfo == null)
                    _inclusiveEndTime = (_end != DateTime.MinValue) ? _end - TimeSpan.FromTicks(1) : _end;
                return _inclusiveEndTime;
            }
        }

        /// <summary>
        /// Gets culture of the interval.
        /// </summary>
        public CultureInfo Culture
        {
            get
            {
                // Dispose sets _scheduler to null, so after disposal the current culture is used.
                if (_scheduler == null)
                    return CultureInfo.CurrentCulture;
                return _scheduler.CalendarHelper.Culture;
            }
        }

        /// <summary>
        /// Gets object that contains information about <see cref="StartTime"/>.
        /// </summary>
        public DateTimeInfo StartTimeInfo
        {
            get { return (DateTimeInfo)this.GetValue(StartTimeInfoProperty); }
        }

        /// <summary>
        /// Gets an object that contains information about <see cref="EndTime"/>.
        /// </summary>
        public DateTimeInfo EndTimeInfo
        {
            // This is created lazily and needs _scheduler, so calling it for the first time after
            // Dispose throws.
            get { return _endTimeInfo ?? (_endTimeInfo = new DateTimeInfo(_end, _scheduler.CalendarHelper)); }
        }

        /// <summary>
        /// Gets an object that contains information about <see cref="InclusiveEndTime"/>.
        /// </summary>
        public DateTimeInfo InclusiveEndTimeInfo
        {
            get { return _inclusiveEndTimeInfo ?? (_inclusiveEndTimeInfo = new DateTimeInfo(InclusiveEndTime, _scheduler.CalendarHelper)); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the <see cref="VisualInterval"/> is selected.
        /// </summary>
        /// <returns>
        /// True if the <see cref="VisualInterval"/> is selected; otherwise, false.
        /// </returns>
        /// <seealso cref="IsSelectedProperty"/>
        public bool IsSelected
        {
            get { return (bool)this.GetValue(IsSelectedProperty); }
            set { this.SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Gets the index of the interval inside the owner group.
        /// If owner group has no different sub-groupings the Index property value corresponds
        /// to the position of the interval in the columns (for Day and WorkWeek views) or
        /// in the rows (for WeekView and MonthView).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Come code analysis considers that access to 'Monitor.Enter(this.syncStarted);' line could raise an exception.")]
        public int Index
        {
            get
            {
                // this class contains links and we should check if it is already disposed before using any properties
                if (_scheduler != null)
                    return _ownerGroup.VisualIntervals.IndexOf(this);
                return -1;
            }
        }

        /// <summary>
        /// Gets a collection of <see cref="IntervalAppointment"/> objects that are contained by the current interval.
        /// </summary>
        /// <returns>
        /// The read-only collection of <see cref="IntervalAppointment"/> objects.
        /// </returns>
        public IntervalAppointmentCollection Appointments
        {
            get
            {
                return _appointments;
            }
        }

        internal bool HasAppointments
        {
            get
            {
                return this._appointmentsInternal.Count > 0;
            }
        }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// Checks whether the given date-time value is contained between the start and the end of the current interval.
        /// </summary>
        /// <param name="time">A <see cref="DateTime"/> to check for inclusion in the interval.</param>
        /// <returns>
        /// <para>true if the given time is between the <see cref="StartTime"/> and <see cref="EndTime"/> values of the interval;</para>
        /// <para>otherwise false.</para>
        /// </returns>
        public bool ContainsTime(DateTime time)
        {
            // The range is half-open, so a time equal to EndTime belongs to the next interval.
            return time >= _start && time < EndTime;
        }


        #endregion //Methods


        #region Interval API

        /// <summary>
        /// The return value tells the caller whether the appointment occupies this interval. A
        /// duplicate returns true unless it is all-day, and a removed occurrence is never added.
        /// </summary>
        internal bool AddAppointment(Appointment appointment)
        {
            if (_appointments.Contains(appointment))
                return !appointment.AllDayEvent;
            if (appointment.RecurrenceState == RecurrenceStateEnum.Removed)
                return false;
            // A zero-length appointment that ends exactly at _start is kept, for example a 9:00 to
            // 9:00 appointment in a 9:00 slot. An appointment with positive duration must end
            // after _start to count.
            if ((appointment.Duration.Ticks > 0 && appointment.End <= _start) ||
                appointment.End < _start || appointment.Start >= _end)
                return false;
            this._appointmentsInternal.Add(new IntervalAppointment(this, appointment));
            return true;
        }

        internal bool RemoveAppointment(Appointment appointment)
        {
            bool removed = false;
            // The loop runs backwards so that RemoveAt does not shift the indexes still to be
            // visited.
            for (int i = _appointmentsInternal.Count - 1; i >= 0; i--)
            {
                Appointment appInInterval = this._appointmentsInternal[i].Appointment;
                // Along with the appointment itself, this removes its occurrences, and also any
                // occurrence whose parent recurrence has left the collection. So one call can
                // remove entries unrelated to the argument.
                if (appInInterval == appointment || appInInterval.ParentRecurrence == appointment || (appInInterval.ParentRecurrence != null && appInInterval.ParentRecurrence.ParentCollection == null))
                {
                    this._appointmentsInternal.RemoveAt(i);
                    removed = true;
                }
            }
            return removed;
        }

        /// <summary>
        /// This uses the same overlap test as AddAppointment. An appointment that has moved out of
        /// the interval is removed, and one that is still inside is added if it is missing.
        /// </summary>
        internal bool RefreshAppointment(Appointment appointment)
        {
            if (appointment.RecurrenceState == RecurrenceStateEnum.Removed)
                // remove deleted appointment
                return this.RemoveAppointment(appointment);
            else if ((appointment.Duration.Ticks > 0 && appointment.End <= _start) || appointment.End < _start || appointment.Start >= _end)
                return this.RemoveAppointment(appointment);
            else
                // try to add
                return this.AddAppointment(appointment);
        }

        internal void ClearAppointments()
        {
            this._appointmentsInternal.Clear();
        }

        /// <summary>
        /// contextApps gathers appointments from many intervals, and the Contains check keeps each
        /// appointment in it only once.
        /// </summary>
        internal virtual void CollectAppointments(AppointmentsCoverPane pane, AppointmentFilterEnum filter, ref List<Appointment> contextApps)
        {
            for (int count = this._appointmentsInternal.Count, i = 0; i < count; i++)
            {
                var app = this._appointmentsInternal[i].Appointment;

                // Check to make sure the appointment is not in the list first before checking 
                // if the appointment is valid. Doing this in this order will reduce the number of 
                // AppoinmentPane validation checks.
                if (!contextApps.Contains(app))
                {
                    // Make sure that the appointment is a valid one based on the current
                    // state of the AppointmentsCoverPane.
                    if (pane.IsPaneAppointment(app, filter))
                        contextApps.Add(app);
                }
            }
        }
        #endregion // Interval API


        #region Disposable

        /// <summary>
        /// Selection values are cleared and the back-references set to null so the disposed
        /// interval does not keep the scheduler alive. Index then reports -1.
        /// </summary>
        internal virtual void Dispose()
        {
            this.ClearAppointments();
            this.ClearValue(VisualInterval.IsSelectedProperty);
            this.ClearValue(VisualInterval.StartTimeInfoProperty);
            _ownerGroup = null;
            _scheduler = null;
            this._isDisposed = true;
        }

        [CLSCompliant(false)]
        internal protected MisaViar _scheduler;

        [CLSCompliant(false)]
        internal protected bool _isDisposed;

        #endregion Disposable

        #region Events

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion //INotifyPropertyChanged Members

        #endregion Events

        #region Dependency properties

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
            typeof(VisualInterval),
            new PropertyMetadata(false));

        /// <summary>
        /// Identifies the StartTimeInfo dependency property.
        /// </summary>
        private static readonly DependencyProperty StartTimeInfoProperty =
            DependencyProperty.Register(
            "StartTimeInfo",
            typeof(DateTimeInfo),
            typeof(VisualInterval),
            new PropertyMetadata(null));

        #endregion

        #region Fields

        private readonly DateTime _start;
        private readonly DateTime _end;
        private readonly TimeSpan _timescale;
        private SchedulerGroupItem _ownerGroup;
        private DateTimeInfo _endTimeInfo;
        private DateTime _inclusiveEndTime;
        private DateTimeInfo _inclusiveEndTimeInfo;
        private readonly IntervalAppointmentCollection _appointments;

        #endregion
    }
}
