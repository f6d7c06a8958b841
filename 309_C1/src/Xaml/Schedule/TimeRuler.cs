/*
 * An ItemsControl that lists one day's time slots, taken from the nearest MisaViar ancestor, and
 * positions a current-time indicator across them. OnApplyTemplate gets the indicator part and
 * re-attaches to the ancestor. Setting Scheduler subscribes to its VisibleDates and
 * CurrViewIntervalsRebuilt events, and both lead to Update. Update rebuilds the items only when
 * the slot layout or time format changed, shows the indicator only when today is visible, and
 * requests an arrange. ArrangeOverride then places the indicator at the right point within the
 * slot that contains the current time.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using C1.Xaml.Calendar;
using Windows.UI.Xaml.Data;
using C1.Util.Localization;
using Windows.Globalization;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents the time ruler that is displayed to the left of the days in the <see cref="C1.Xaml.Schedule.MisaViar"/> control.
    /// </summary>
    [TemplatePart(Name = "CurrentTimeIndicator", Type = typeof(ContentControl))]
    public class TimeRuler : ItemsControl
    {
        #region fields

        /// <summary>
        /// The indicator template part. It is null when the template lacks the part, and every use
        /// checks for that.
        /// </summary>
        ContentControl _currentTime;
        const string CurrentTimeName = "CurrentTimeIndicator";
        /// <summary>
        /// The scheduler's time format at the last rebuild; it is compared with TimeFormatInternal
        /// to detect format changes.
        /// </summary>
        string _timeFormatInternal;

        #endregion

        #region overrides

        /// <summary>
        /// Override OnApplyTemplate.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _currentTime = GetTemplateChild(CurrentTimeName) as ContentControl;

            if (_currentTime != null)
            {
                // The indicator lies over the slots, so it takes no input and no focus.
                _currentTime.IsHitTestVisible = false;
                _currentTime.IsTabStop = false;
            }

            // Reapplies the template because the indicator part may be a new instance.
            OnCurrentTimeTemplateChanged();

            // OnSchedulerChanged only subscribes and never unhooks the previous value. Detaching
            // first removes the old handlers and sets the property to null, so the following
            // attach always changes the value and subscribes exactly once, even when the ancestor
            // is the same scheduler.
            DetachFromScheduler();
            AttachToScheduler();
        }      

        #endregion

        #region public

        /// <summary>
        /// Gets or sets the scheduler this time ruler belongs to.
        /// </summary>

        public MisaViar Scheduler
        {
            get { return (MisaViar)GetValue(SchedulerProperty); }
            set { SetValue(SchedulerProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Scheduler"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SchedulerProperty =
            DependencyProperty.Register("Scheduler", typeof(MisaViar), typeof(TimeRuler), new PropertyMetadata(null, OnSchedulerChanged));

        private static void OnSchedulerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimeRuler)d).OnSchedulerChanged(e);
        }

        /// <summary>
        /// A null new value does nothing here; DetachFromScheduler unhooks the handlers before it
        /// clears the property.
        /// </summary>
        private void OnSchedulerChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                Scheduler.VisibleDates.CollectionChanged += VisibleDates_CollectionChanged;
                Scheduler.CurrViewIntervalsRebuilt += Scheduler_CurrViewIntervalsRebuilt;
                Update();
            }
        }

        /// <summary>
        /// A value that represents the current time template.
        /// </summary>

        public DataTemplate CurrentTimeTemplate
        {
            get { return (DataTemplate)GetValue(CurrentTimeTemplateProperty); }
            set { SetValue(CurrentTimeTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="CurrentTimeTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CurrentTimeTemplateProperty =
            DependencyProperty.Register("CurrentTimeTemplate", typeof(DataTemplate), typeof(TimeRuler), new PropertyMetadata(null, OnCurrentTimeTemplateChanged));

        private static void OnCurrentTimeTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimeRuler)d).OnCurrentTimeTemplateChanged();
        }

        private void OnCurrentTimeTemplateChanged()
        {
            if (_currentTime != null)
            {
                _currentTime.ContentTemplate = CurrentTimeTemplate;
            }
        }

        /// <summary>
        /// Arranges and sizes the control according to the specified layout slot.
        /// </summary>

        protected override Size ArrangeOverride(Size finalSize)
        {
            base.ArrangeOverride(finalSize);

            if (_currentTime != null && _currentTime.Visibility == Visibility.Visible)
            {
                ItemCollection items = Items;

                int cnt = items.Count;
                if (cnt > 0)
                {
                    // Puts the current clock time on the first slot's date, so the comparisons
                    // below depend only on the time of day.
                    DateTime currentTime = ((VisualInterval)items[0]).StartTime.Date.Add(DateTime.Now.TimeOfDay);
                    VisualInterval thisInterval = null;
                    int thisIntervalIndex = -1;

                    // Finds the first slot containing the time. For a group, it searches the
                    // group's inner slots and flattens the position by treating every group as
                    // having as many inner slots as this one. With 24 groups of 4, a match in
                    // group 9 at inner slot 2 gives index 38 and a total count of 96.
                    for (int i = 0; i < cnt; i++)
                    {
                        VisualInterval interval = items[i] as VisualInterval;
                        if (currentTime >= interval.StartTime && currentTime < interval.EndTime)
                        {
                            VisualIntervalGroup group = interval as VisualIntervalGroup;
                            if (group != null)
                            {
                                VisualIntervalCollection innerCollection = group.VisualIntervals;
                                foreach (VisualInterval innerInterval in innerCollection)
                                {
                                    if (currentTime >= innerInterval.StartTime && currentTime < innerInterval.EndTime)
                                    {
                                        thisInterval = innerInterval;
                                        thisIntervalIndex = i * innerCollection.Count + innerCollection.IndexOf(innerInterval);
                                        cnt *= innerCollection.Count;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                thisInterval = interval;
                                thisIntervalIndex = i;
                            }
                            break;
                        }
                    }

                    if (thisInterval != null)
                    {
                        DateTime thisStart = thisInterval.StartTime;
                        TimeSpan thisDuration = thisInterval.EndTime - thisStart;
                        TimeSpan fromStart = currentTime - thisStart;

                        // Each slot gets an equal share of the height. With a height of 960 and 24
                        // slots, each slot is 40 high. Being halfway into slot 9 gives 360 + 20 =
                        // 380; half the indicator's height is then subtracted so the indicator is
                        // centred on that line.
                        double itemHeight = finalSize.Height / cnt;
                        double timeOffset = itemHeight * thisIntervalIndex + itemHeight * fromStart.TotalMilliseconds / thisDuration.TotalMilliseconds - _currentTime.DesiredSize.Height / 2;
                        _currentTime.Arrange(new Rect(0, timeOffset, finalSize.Width, _currentTime.DesiredSize.Height));
                    }
                    else
                    {
                        // The time falls outside every slot, or outside every inner slot of the
                        // matched group, so the indicator is hidden until Update shows it again.
                        _currentTime.Visibility = Visibility.Collapsed;
                    }
                }
            }

            return finalSize;
        }

        #endregion

        #region private

        /// <summary>
        /// Sets the nearest MisaViar ancestor, or null if there is none; a non-null value triggers
        /// subscription through OnSchedulerChanged.
        /// </summary>
        private void AttachToScheduler()
        {
            Scheduler = (MisaViar)VTreeHelper.GetParentOfType(this, typeof(MisaViar));
        }

        private void Scheduler_CurrViewIntervalsRebuilt(object sender, EventArgs e)
        {
            Update();
        }

        private void VisibleDates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Update();
        }


        /// <summary>
        /// Clearing ItemsSource makes the next UpdateItemsSource build the slots from scratch.
        /// </summary>
        private void DetachFromScheduler()
        {
            if (Scheduler != null)
            {
                ItemsSource = null;
                Scheduler.CurrViewIntervalsRebuilt -= Scheduler_CurrViewIntervalsRebuilt;
                Scheduler.VisibleDates.CollectionChanged -= VisibleDates_CollectionChanged;
                Scheduler = null;
            }
        }

        /// <summary>
        /// Prefers the visible dates of a MisaViarViewModel data context over those of the
        /// scheduler. Returns null when no scheduler can be found.
        /// </summary>
        DateList GetVisibleDates()
        {
            if (Scheduler == null)
            {
                AttachToScheduler();
            }


            if (Scheduler != null)
            {
                MisaViarViewModel vm = DataContext as MisaViarViewModel;
                if (vm == null)
                {
                    return Scheduler.VisibleDates;
                }
                else
                {
                    return vm.VisibleDates;
                }
            }

            return null;
        }

        /// <summary>
        /// Slots come from the first visible group item: from its first interval group if it has
        /// one, otherwise from its own intervals. The method returns early, leaving the items
        /// untouched, when any of these is missing or empty.
        /// </summary>
        private void UpdateItemsSource()
        {
            MisaViar scheduler = Scheduler;

            SchedulerGroupItem groupItem = scheduler.VisibleGroupItems[0];
           
            if (groupItem == null) return;
            VisualIntervalCollection _visualIntervals = null; 
            if (groupItem.VisualIntervalGroups.Count > 0)
            {
               VisualIntervalGroup visualIntervalGroup = (VisualIntervalGroup)groupItem.VisualIntervalGroups[0];
               if(visualIntervalGroup == null) return;
                _visualIntervals = visualIntervalGroup.VisualIntervals;
            }
            else
            {
                _visualIntervals = groupItem.VisualIntervals;
            }            
            if (_visualIntervals == null || _visualIntervals.Count == 0) return;            
            VisualIntervalCollection visualIntervals = ItemsSource as VisualIntervalCollection;
            if (visualIntervals != null)
            {
                // Rebuilds when the slot count, the time format or the first slot's time of day
                // differs from the current items.
                if (visualIntervals.Count != _visualIntervals.Count
                    || _timeFormatInternal != scheduler.TimeFormatInternal
                    || visualIntervals[0].StartTime.TimeOfDay != _visualIntervals[0].StartTime.TimeOfDay)
                {
                    ItemsSource = null;
                }
            }
          
            if (ItemsSource != null) return;            
            
           
            _timeFormatInternal = scheduler.TimeFormatInternal;
            // Copies only the slots that fall on the first slot's date, each using the first
            // slot's TimeScale. A three-day view with 48 half-hour slots per day therefore yields
            // 48 rows.
            DateTime day = _visualIntervals[0].StartTime.Date;
            TimeSpan sourceInterval = _visualIntervals[0].TimeScale;
            

            visualIntervals = new VisualIntervalCollection();
            for (int i = 0; i < _visualIntervals.Count; i++)
            {
                DateTime start = _visualIntervals[i].StartTime;
                if (start.Date != day)
                {
                    break;
                }
                visualIntervals.Add(new VisualInterval(scheduler, groupItem, start, sourceInterval));
            }
            ItemsSource = visualIntervals;
        }

        private void Update()
        {
            // A ruler with no parent has left the tree, so it drops its scheduler and handlers.
            if (Parent == null)
            {
                DetachFromScheduler();
                return;
            }


            if (Scheduler == null) return;

            UpdateItemsSource();

            if (_currentTime != null)
            {
                DateList visibleDates = GetVisibleDates();
                // Scheduler is set at this point, so GetVisibleDates returns a list rather than
                // null.
                _currentTime.Visibility = visibleDates.Contains(DateTime.Today)
                    ? Visibility.Visible
                    : Visibility.Collapsed;
                // The indicator's position depends on the current items and on the time, so it is
                // recomputed in ArrangeOverride.
                InvalidateArrange();                
            }
        }

        #endregion        

        #region Events handler

        void OnUnloaded(object s, RoutedEventArgs e)
        {
            DetachFromScheduler();
        }

        /// <summary>
        /// Attaches and refreshes only when no scheduler is set yet, so an existing subscription is
        /// not doubled.
        /// </summary>
        void OnLoaded(object s, RoutedEventArgs e)
        {
            if (Scheduler == null)
            {
                AttachToScheduler();
                Update();
            }
        }
        #endregion
    }
}
