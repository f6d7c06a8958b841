/*
 * Wraps a CalendarInfo object and exposes its week start, work days, working hours, date range,
 * holidays and weekend exceptions as bindable properties. Most setters raise PropertyChanged only
 * when the stored value actually differs. Holidays and WeekendExceptions are observable copies of
 * the info's own lists, and their change handlers push every edit back into those lists so both
 * stay in step. SetOwner replaces the wrapped info with the one held by a MisaViar's DataStorage,
 * copying the current settings into it first, then rebuilds both observable copies. Culture is
 * stored on the info and refreshed from a framework element through InvalidateCulture.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using C1.MisaVia;
using C1.Xaml.Calendar;
using C1.Util.Localization;
using Windows.UI.Xaml;
using WX = Windows.UI.Xaml;
using WXM = Windows.UI.Xaml.Media;
using WXC = Windows.UI.Xaml.Controls;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// The helper class for a calendar: initialization formation of the shifting dates and etc.
    /// It has a specific <see cref="System.Globalization.CultureInfo"/> object.
    /// </summary>    
    public class CalendarHelper : DependencyObject, INotifyPropertyChanged
    {
        /// <summary>
        /// The settings store that every property reads and writes. SetOwner replaces it, so a
        /// reference taken earlier may point at an info object this helper no longer uses.
        /// </summary>
        private CalendarInfo _info;

        /// <summary>
        /// Writable backing list for FullMonthNames; only this class can change it, and callers see
        /// its changes through the read-only wrapper below.
        /// </summary>
        private readonly DeferrableObservableCollection<string> _fullMonthNamesInternal;
        private readonly ReadOnlyObservableCollection<string> _fullMonthNames;

        /// <summary>
        /// Writable backing list for FullDayNames, exposed read-only in the same way as the month
        /// names.
        /// </summary>
        private readonly DeferrableObservableCollection<string> _fullDayNamesInternal;
        private readonly ReadOnlyObservableCollection<string> _fullDayNames;

        /// <summary>
        /// Observable copy of _info.Holidays handed out to callers. It is rebuilt whenever the list
        /// or _info is replaced, and an instance a caller still holds from before is no longer
        /// mirrored into _info.
        /// </summary>
        private ObservableCollection<DateTime> _holidays;
        private ObservableCollection<DateTime> _weekendExceptions;

        /// <summary>
        /// Fired when the property of CalendarHelper object was changed.
        /// </summary>
        [C1Description("CalendarHelper.PropertyChanged", "Fired when the property of CalendarHelper object was changed.")]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name; nothing happens when no handler is attached.
        /// </summary>
        internal void OnPropertyChanged( string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Starts from a fresh CalendarInfo, so settings live only in this helper until SetOwner
        /// ties it to a scheduler's info.
        /// </summary>
        public CalendarHelper()
            : this(new CalendarInfo())
        {            
        }

        /// <summary>
        /// The order of steps matters here. Both name collections exist before CultureChanged runs,
        /// and the culture is stored on the info before anything reads Culture. Assigning WorkDays
        /// from the info fires OnWorkDaysChanged when the value differs from the null default, and
        /// that callback writes the same value back and raises "WorkDays".
        /// </summary>
        internal CalendarHelper(CalendarInfo info)
        {            
            _info = info;            

            _fullMonthNamesInternal = new DeferrableObservableCollection<string>();
            _fullMonthNames = new ReadOnlyObservableCollection<string>(_fullMonthNamesInternal);

            _fullDayNamesInternal = new DeferrableObservableCollection<string>();
            _fullDayNames = new ReadOnlyObservableCollection<string>(_fullDayNamesInternal);

            // Starts from the current thread culture; InvalidateCulture can later replace it with
            // the culture found for an element.
            _info.CultureInfo = CultureInfo.CurrentCulture;
            WorkDays = _info.WorkDays;
            newHolidays();
            newWeekendExceptions();

            CultureChanged();
        }

        /// <summary>
        /// Fills the new collection from _info.Holidays before subscribing. If it subscribed first,
        /// every copied item would be added to _info.Holidays a second time through the Add branch
        /// of the handler.
        /// </summary>
        private void newHolidays()
        {
            _holidays = new ObservableCollection<DateTime>();
            foreach (DateTime day in _info.Holidays)
            {
                _holidays.Add(day);
            }
            _holidays.CollectionChanged += _holidays_CollectionChanged;
        }

        private void newWeekendExceptions()
        {
            _weekendExceptions = new ObservableCollection<DateTime>();
            foreach (DateTime day in _info.WeekendExceptions)
            {
                _weekendExceptions.Add(day);
            }
            _weekendExceptions.CollectionChanged += _weekendExceptions_CollectionChanged;
        }

        /// <summary>
        /// Unhooks the mirror handlers so that later edits to the current collections no longer
        /// reach _info. SetOwner calls this before it switches to another info object.
        /// </summary>
        internal void Deactivate()
        {
            if (_holidays != null)
            {
                _holidays.CollectionChanged -= _holidays_CollectionChanged;
            }

            if (_weekendExceptions != null)
            {
                _weekendExceptions.CollectionChanged -= _weekendExceptions_CollectionChanged;
            }
        }
        /// <summary>
        /// CultureInfo does not overload the != operator, so the setter compares object references.
        /// The new value is stored even when nothing is raised.
        /// </summary>
        internal System.Globalization.CultureInfo Culture
        {
            get { return _info.CultureInfo; }
            private set
            {
                CultureInfo oldValue = Culture;
                _info.CultureInfo = value;
                if (oldValue != value)
                {
                    CultureChanged();
                    OnPropertyChanged("Culture");
                }
            }
        }
        /// <summary>
        /// Uses Equals rather than reference identity, so an equal culture obtained from the
        /// element leaves the current one in place and raises nothing.
        /// </summary>
        internal void InvalidateCulture(WX.FrameworkElement element)
        {
            CultureInfo culture = DateTimeUtils.GetCulture(element);
            if (!Culture.Equals(culture))
            {
                Culture = culture;
            }
        }
        /// <summary>
        /// The first working day of the week.
        /// </summary>
        [C1Description("CalendarHelper.WeekStart", "The first working day of the week.")]
        public DayOfWeek WeekStart
        {
            get { return _info.WeekStart; }
            set
            {
                if (_info.WeekStart != value)
                {
                    _info.WeekStart = value;
                    OnPropertyChanged("WeekStart");
                }
            }
        }

        /// <summary>
        /// Static dependency property callback that forwards to the instance handler below.
        /// </summary>
        private static void OnWorkDaysChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CalendarHelper) d).OnWorkDaysChanged(e);
        }

        /// <summary>
        /// Copies the new value into _info before raising the event, so listeners already see the
        /// updated info.
        /// </summary>
        private void OnWorkDaysChanged(DependencyPropertyChangedEventArgs e)
        {
            _info.WorkDays = (WorkDays)e.NewValue;
            OnPropertyChanged("WorkDays");
        }

        /// <summary>
        /// The list of working days of a week.
        /// </summary>
        /// <remarks>This is dependency property.</remarks>
        /// <seealso cref="WorkDaysProperty"/>
        [C1Description("CalendarHelper.WorkDays", "The list of working days of a week.")]
        public WorkDays WorkDays
        {
            get { return (WorkDays) GetValue(WorkDaysProperty); }
            set { SetValue(WorkDaysProperty, value); }
        }

        /// <summary>
        /// A value indicating the empty set of working days.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(false)]
        public bool NoWorkingDays
        {
            // The getter reports an empty set. Setting false does nothing; setting true clears the
            // existing WorkDays object in place. Because the dependency property value keeps the
            // same object, OnWorkDaysChanged does not fire, which is why "WorkDays" is raised
            // explicitly.
            get { return WorkDays.Count == 0; }
            set
            {
                if (value)
                {
                    WorkDays.Clear();
                    OnPropertyChanged("WorkDays");
                }
            }
        }

        /// <summary>
        /// The start time of the working day.
        /// </summary>
        [C1Description("CalendarHelper.StartDayTime", "The start time of the working day.")]
        public TimeSpan StartDayTime
        {
            get { return _info.StartDayTime; }
            set
            {
                if (_info.StartDayTime != value)
                {
                    _info.StartDayTime = value;
                    OnPropertyChanged("StartDayTime");
                }
            }
        }

        /// <summary>
        /// The end time of the working day.
        /// </summary>
        [C1Description("CalendarHelper.EndDayTime", "The end time of the working day.")]
        public TimeSpan EndDayTime
        {
            get { return _info.EndDayTime; }
            set
            {
                if (_info.EndDayTime != value)
                {
                    _info.EndDayTime = value;
                    OnPropertyChanged("EndDayTime");
                }
            }
        }

        /// <summary>
        /// DateTime kind.
        /// </summary>
        [DefaultValue(DateTimeKind.Unspecified)]
        [C1Description("CalendarHelper.DateTimeKind", "DateTime kind.")]
        public DateTimeKind DateTimeKind
        {
            get { return _info.DateTimeKind; }
            set
            {
                if (_info.DateTimeKind != value)
                {
                    _info.DateTimeKind = value;
                    OnPropertyChanged("DateTimeKind");
                }
            }
        }

        /// <summary>
        /// The minimum date allowed.
        /// </summary>
        [C1Description("CalendarHelper.FirstDate", "The minimum date allowed.")]
        internal DateTime FirstDate
        {
            get { return _info.FirstDate; }
            set
            {
                // Compares and stores only the date part. A value at 15:30 is kept as midnight of
                // that day, and setting another time on the same day raises nothing.
                if (_info.FirstDate != value.Date)
                {
                    _info.FirstDate = value.Date;
                    OnPropertyChanged("FirstDate");
                }
            }
        }

        /// <summary>
        /// The maximum date allowed.
        /// </summary>
        [C1Description("CalendarHelper.LastDate", "The maximum date allowed.")]
        internal DateTime LastDate
        {
            get { return _info.LastDate; }
            set
            {
                // Same date-only rule as FirstDate.
                if (_info.LastDate != value.Date)
                {
                    _info.LastDate = value.Date;
                    OnPropertyChanged("LastDate");
                }
            }
        }

        /// <summary>
        /// The CalendarInfo object.
        /// </summary>
        [C1Description("CalendarHelper.Info", "The CalendarInfo object.")]
        public CalendarInfo Info
        {
            get { return _info; }
        }

        /// <summary>
        /// The list of holidays. 
        /// </summary>
        [C1Description("CalendarHelper.Holidays", "The list of holidays.")]
        public ObservableCollection<DateTime> Holidays
        {
            // The getter returns the current observable copy.
            get { return _holidays; }
            set
            {
                // The old copy is unhooked first so that clearing _info below is not echoed back
                // by its handler.
                _holidays.CollectionChanged -= _holidays_CollectionChanged;
                _info.Holidays.Clear();
                _info.Holidays.AddRange(value);
                // The property afterwards returns a new collection rebuilt from _info, not the
                // instance that was passed in, so later edits to the passed collection are not
                // mirrored.
                newHolidays();
                OnPropertyChanged("Holidays");
            }
        }
        /// <summary>
        /// The list of working weekend days.
        /// </summary>
        [C1Description("CalendarHelper.WeekendExceptions", "The list of working weekend days.")]
        public ObservableCollection<DateTime> WeekendExceptions
        {
            get { return _weekendExceptions; }
            set
            {
                // Same replacement sequence as Holidays, with the same rule that the getter
                // afterwards returns a new collection.
                _weekendExceptions.CollectionChanged -= _weekendExceptions_CollectionChanged;
                _info.WeekendExceptions.Clear();
                _info.WeekendExceptions.AddRange(value);
                newWeekendExceptions();
                OnPropertyChanged("WeekendExceptions");
            }
        }

        public ReadOnlyObservableCollection<string> FullMonthNames
        {
            get { return _fullMonthNames; }
        }

        public ReadOnlyObservableCollection<string> FullDayNames
        {
            get { return _fullDayNames; }
        }
        
        /// <summary>
        /// If the scheduler holds a different info object, this helper's current settings are
        /// copied into it with CopyFrom. The helper then adopts the scheduler's info, so later
        /// edits go straight to the scheduler's storage.
        /// </summary>
        internal void SetOwner(object value)
        {
            Deactivate();
            MisaViar scheduler = value as MisaViar;
            if (scheduler != null && scheduler.DataStorage.Info != _info)
            {
                scheduler.DataStorage.Info.CopyFrom(_info);
            }
            // A value that is not a MisaViar makes scheduler null and this line throws.
            _info = scheduler.DataStorage.Info;
            // Both copies are rebuilt from the adopted info and announced, so bindings can pick up
            // the new collection instances.
            newHolidays();
            OnPropertyChanged("Holidays");
            newWeekendExceptions();
            OnPropertyChanged("WeekendExceptions");
        }
       
        private void _weekendExceptions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Add and Remove are mirrored item by item; other actions copy the whole list into _info.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (DateTime day in e.NewItems)
                    {
                        _info.WeekendExceptions.Add(day);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (DateTime day in e.OldItems)
                    {
                        _info.WeekendExceptions.Remove(day);
                    }
                    break;
                default:
                    _info.WeekendExceptions.Clear();
                    _info.WeekendExceptions.AddRange(_weekendExceptions);
                    break;
            }
            OnPropertyChanged("WeekendExceptions");
        }

        /// <summary>
        /// Add and Remove are applied item by item; Replace, Move and Reset take the default
        /// branch, which copies the whole list. For example, calling Clear on Holidays raises
        /// Reset, so _info.Holidays is cleared and then refilled from the now-empty collection.
        /// </summary>
        private void _holidays_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (DateTime day in e.NewItems)
                    {
                        _info.Holidays.Add(day);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (DateTime day in e.OldItems)
                    {
                        // Removes one matching entry from _info for each removed item, so
                        // duplicates are removed one at a time.
                        _info.Holidays.Remove(day);
                    }
                    break;
                default:
                    _info.Holidays.Clear();
                    _info.Holidays.AddRange(_holidays);
                    break;
            }
            OnPropertyChanged("Holidays");
        }

        private void CultureChanged()
        {
        }

        #region DependencyProperties
        /// <summary>
        /// Identifies the <see cref="WorkDays"/> dependency property.
        /// </summary>
        public static readonly WX.DependencyProperty WorkDaysProperty =
            WX.DependencyProperty.Register("WorkDays", typeof (WorkDays), typeof (CalendarHelper),
                new WX.PropertyMetadata(null, OnWorkDaysChanged));

        #endregion
    }
}
