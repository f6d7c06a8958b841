// Written from their callers (in no part): one group of a MisaViar view (the appointments of one owner
// when the scheduler is grouped, or all of them in the single ungrouped item that each view model
// starts with) and its visual intervals, the time slots its presenters show and the cover panes
// draw the appointments over.
using System;
using System.Collections.ObjectModel;
using Windows.UI.Xaml;
using C1.MisaVia;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents one group of the scheduler: its owner and the visual intervals of the visible dates.
    /// </summary>
    public class SchedulerGroupItem : DependencyObject
    {
        internal MisaViarViewModel _view;
        private BaseObject _owner;
        private readonly VisualIntervalCollection _visualIntervals = new VisualIntervalCollection();
        private readonly VisualIntervalCollection _visualIntervalGroups = new VisualIntervalCollection();
        private C1CollectionView _visualIntervalsView;

        internal SchedulerGroupItem(MisaViarViewModel view, BaseObject owner)
        {
            _view = view;
            _owner = owner;
        }

        /// <summary>
        /// Identifies the "HasVisibleAppointments" dependency property: the scheduler sets it where an
        /// appointment of this group falls on a visible date.
        /// </summary>
        public static readonly DependencyProperty HasVisibleAppointmentsProperty =
            DependencyProperty.Register("HasVisibleAppointments", typeof(bool), typeof(SchedulerGroupItem), new PropertyMetadata(false));

        /// <summary>
        /// Gets whether an appointment of this group falls on one of the visible dates.
        /// </summary>
        public bool HasVisibleAppointments
        {
            get { return (bool)GetValue(HasVisibleAppointmentsProperty); }
        }

        /// <summary>
        /// Gets the object (resource, category or contact) that the group's appointments share;
        /// null for the ungrouped scheduler.
        /// </summary>
        public BaseObject Owner
        {
            get { return _owner; }
        }

        /// <summary>
        /// Gets the visual intervals of the visible dates, in time order.
        /// </summary>
        public VisualIntervalCollection VisualIntervals
        {
            get { return _visualIntervals; }
        }

        /// <summary>
        /// Gets the groups that the presenter builds of the visual intervals (by the scheduler's
        /// group descriptions).
        /// </summary>
        public VisualIntervalCollection VisualIntervalGroups
        {
            get { return _visualIntervalGroups; }
        }

        /// <summary>
        /// Gets the collection view over <see cref="VisualIntervals"/> that the presenters group and show.
        /// </summary>
        public C1CollectionView VisualIntervalsView
        {
            get
            {
                if (_visualIntervalsView == null)
                    _visualIntervalsView = new C1CollectionView(_visualIntervals);
                return _visualIntervalsView;
            }
        }

        internal void BeginUpdate()
        {
            _visualIntervals.BeginUpdate();
        }

        internal void EndUpdate()
        {
            if (_visualIntervals.InUpdate)
                _visualIntervals.EndUpdate();
        }

        /// <summary>
        /// Replaces the intervals by those of the given dates: each date from its start to the next
        /// day, one interval a scheduler's VisualIntervalScale (a whole day where the scale is a day or
        /// more).
        /// </summary>
        internal void RebuildVisualIntervals(DateTime start, DateTime end, C1.Xaml.Calendar.DateList dates)
        {
            ClearIntervals();
            var scheduler = _view.Scheduler;
            var scale = scheduler.VisualIntervalScale;
            if (scale <= TimeSpan.Zero || scale > TimeSpan.FromDays(1))
                scale = TimeSpan.FromDays(1);
            for (int i = 0; i < dates.Count; i++)
            {
                var day = dates[i].Date;
                if (day < start.Date || day >= end)
                    continue;
                var dayEnd = day.AddDays(1);
                for (var t = day; t < dayEnd; t = t.Add(scale))
                {
                    _visualIntervals.Add(new VisualInterval(scheduler, this, t, scale));
                }
            }
        }

        /// <summary>
        /// Adds the appointment to each interval it overlaps where it belongs to this group; true
        /// where it was added to one.
        /// </summary>
        internal bool AddAppointmentToIntervals(Appointment app)
        {
            if (!IsMember(app))
                return false;
            bool added = false;
            foreach (var interval in _visualIntervals[app.Start, app.End])
            {
                if (interval != null)
                    added = interval.AddAppointment(app) || added;
            }
            return added;
        }

        /// <summary>
        /// Removes the appointment (with its occurrences) from every interval; true where one held it.
        /// </summary>
        internal bool RemoveAppointmentFromIntervals(Appointment app)
        {
            bool removed = false;
            for (int i = 0; i < _visualIntervals.Count; i++)
            {
                removed = _visualIntervals[i].RemoveAppointment(app) || removed;
            }
            return removed;
        }

        internal void Dispose()
        {
            ClearIntervals();
            _visualIntervalsView = null;
            _view = null;
            _owner = null;
        }

        private bool IsMember(Appointment app)
        {
            var scheduler = _view == null ? null : _view.Scheduler;
            return app.IsGroupMember(_owner, scheduler == null ? null : scheduler.GroupBy);
        }

        private void ClearIntervals()
        {
            for (int i = _visualIntervals.Count - 1; i >= 0; i--)
            {
                _visualIntervals[i].Dispose();
            }
            _visualIntervals.Clear();
        }
    }

    /// <summary>
    /// Represents the collection of <see cref="SchedulerGroupItem"/> objects.
    /// </summary>
    public class SchedulerGroupItemCollection : ObservableCollection<SchedulerGroupItem>
    {
        /// <summary>
        /// Gets the group item of the given owner (null for the ungrouped item), or null where none has it.
        /// </summary>
        public SchedulerGroupItem this[object owner]
        {
            get
            {
                foreach (var item in this)
                {
                    if (object.Equals(item.Owner, owner))
                        return item;
                }
                return null;
            }
        }
    }
}
