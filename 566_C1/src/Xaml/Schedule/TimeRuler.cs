/*
 * Shows one day of time slots taken from the owning scheduler and draws a current-time indicator
 * over them. OnApplyTemplate finds the indicator part, then detaches from any previous scheduler
 * and reattaches through the visual tree. Assigning Scheduler subscribes to its visible-date and
 * interval-rebuild notifications, and both lead to Update. Update rebuilds ItemsSource when the
 * slot layout changes, shows or hides the indicator, and invalidates arrange. ArrangeOverride then
 * places the indicator from the current time of day. The indicator reference, the cached time
 * format and ItemsSource are the state shared between these steps.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;

using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using C1.Xaml.Calendar;

namespace C1.Xaml.Schedule
{
	/// <summary>
	/// Control to present time ruler.
	/// </summary>
	[TemplatePart(Name = CurrentTimeName, Type = typeof(ContentControl))]
	public class TimeRuler : ItemsControl
    {
        #region Ctor and overrides
        private const string CurrentTimeName = "CurrentTimeIndicator";
		private ContentControl _currentTime = null;

        /// <summary>
        /// Time format that was in effect when ItemsSource was last built; a different scheduler
        /// TimeFormatInternal makes UpdateItemsSource rebuild the slots.
        /// </summary>
        private string _timeFormatInternal = null;

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) apply the control template.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

			// The indicator is an optional template part; every later use checks it for null.
			_currentTime = GetTemplateChild(CurrentTimeName) as ContentControl;
            if (_currentTime != null)
            {
                // The indicator sits on top of the slots, so it is kept out of hit testing and tab
                // order to let pointer input and focus reach what lies beneath it.
                _currentTime.IsHitTestVisible = false;
                _currentTime.IsTabStop = false;
            }
            // A CurrentTimeTemplate set before the template was applied could not be applied then,
            // because _currentTime was still null, so it is applied here.
            OnCurrentTimeTemplateChanged();

            // Detaching first removes the handlers and items of any earlier scheduler; attaching
            // then assigns Scheduler again, and OnSchedulerChanged subscribes and refreshes.
            DetachFromScheduler();
            AttachToScheduler();
        }
        #endregion

        #region Scheduler
        private static void OnSchedulerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimeRuler)d).OnSchedulerChanged(e);
        }

        private void OnSchedulerChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only the new scheduler is handled here; DetachFromScheduler removes the handlers
            // before Scheduler is cleared.
            if (e.NewValue != null)
            {
                Scheduler.VisibleDates.CollectionChanged += new NotifyCollectionChangedEventHandler(VisibleDates_CollectionChanged);
                Scheduler.CurrViewIntervalsRebuilt += new EventHandler(Scheduler_CurrViewIntervalsRebuilt);
                Update();
            }
        }

        /// <summary>
        /// Gets or sets a scheduler that owns this time ruler.
        /// </summary>
        public MisaViar Scheduler
        {
            get { return (MisaViar)GetValue(SchedulerProperty); }
            set { SetValue(SchedulerProperty, value); }
        }

        /// <summary>
        /// Identifies the Scheduler dependency property.
        /// </summary>
        public static readonly DependencyProperty SchedulerProperty =
            DependencyProperty.Register("Scheduler", typeof(MisaViar), typeof(TimeRuler), new PropertyMetadata(null, OnSchedulerChanged));
        #endregion

        #region CurrentTimeTemplate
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
        /// Gets or sets data template used to present current time indicator.
        /// </summary>
        public DataTemplate CurrentTimeTemplate
        {
            get { return (DataTemplate)GetValue(CurrentTimeTemplateProperty); }
            set { SetValue(CurrentTimeTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the CurrentTimeTemplate dependency property.
        /// </summary>
        public static readonly DependencyProperty CurrentTimeTemplateProperty =
            DependencyProperty.Register("CurrentTimeTemplate", typeof(DataTemplate), typeof(TimeRuler),
            new PropertyMetadata(null, OnCurrentTimeTemplateChanged));
        #endregion

        #region Layout
        /// <summary>
        /// Overridden arrange method. We need this one for arranging current time item.
        /// </summary>
        /// <param name="finalSize">The final size of the element, set in previous layout pass.</param>
        /// <returns></returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            base.ArrangeOverride(finalSize);
            if (_currentTime != null && _currentTime.Visibility == Visibility.Visible)
            {
                ItemCollection items = Items;
                int numSlots = items.Count;
                if (numSlots > 0)
                {
                    // The time of day is combined with the first slot's date so that it can be
                    // compared with slot times, whatever date the items carry.
                    DateTime start = ((VisualInterval)items[0]).StartTime;
                    DateTime now = start.Date.Add(DateTime.Now.TimeOfDay);
                    VisualInterval interval = null;
                    int index = -1;
                    for (int i = 0; i < numSlots; i++)
                    {
                        VisualInterval vi = items[i] as VisualInterval;
                        // The first slot containing now is chosen; slots are half-open, so a time
                        // equal to a slot's end falls into the next slot.
                        if (now >= vi.StartTime && now < vi.EndTime)
                        {
                            if (vi is VisualIntervalGroup)
                            {
                                VisualIntervalCollection coll = ((VisualIntervalGroup)vi).VisualIntervals;
                                foreach (VisualInterval vi_child in coll)
                                {
                                    if (now >= vi_child.StartTime && now < vi_child.EndTime)
                                    {
                                        interval = vi_child;
                                        // For grouped slots the position is flattened: with 24
                                        // hourly groups of 2 half-hour children and now at 10:45,
                                        // i is 10 and the child index is 1, so index is 21 and
                                        // numSlots becomes 48. Every group is counted as having as
                                        // many children as the matched one.
                                        index = (i * coll.Count + coll.IndexOf(vi_child));
                                        numSlots *= coll.Count;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                interval = vi;
                                index = i;
                            }
                            break;
                        }
                    }
                    if (interval != null)
                    {
                        // typical slot duration
                        DateTime iStart = interval.StartTime;
                        DateTime iEnd = interval.EndTime;
                        TimeSpan slot = iEnd - iStart;
                        TimeSpan timeSpan = now - iStart;

                        // With a height of 960 and 48 slots, each slot is 20 high; index 21 plus
                        // 15 of 30 minutes gives 420 + 10 = 430. Half the indicator height is then
                        // subtracted so that its centre lies on that time.
                        double slotHeight = finalSize.Height / numSlots;
                        double top = slotHeight * index + slotHeight * timeSpan.TotalMilliseconds / slot.TotalMilliseconds;
                        top = top - _currentTime.DesiredSize.Height / 2;
                        _currentTime.Arrange(new Rect(0, top, finalSize.Width, _currentTime.DesiredSize.Height));
                    }
                    else
                    {
                        // "now" is outside visible intervals
                        _currentTime.Visibility = Visibility.Collapsed;
                    }
                }
            }


            return finalSize;
        }

        #endregion

        #region Scheduler linkage

       /// <summary>
        /// Attaches this instance to scheduler by using visual tree.
        /// </summary>
        private void AttachToScheduler()
        {
            // Looks up the nearest MisaViar ancestor, which gives null when there is none; the
            // assignment itself runs OnSchedulerChanged.
            Scheduler = VTreeHelper.GetParentOfType(this, typeof(MisaViar)) as MisaViar;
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
        /// Detaches this instance from scheduler.
        /// </summary>
        private void DetachFromScheduler()
        {
			if (Scheduler != null)
            {
                // Clearing ItemsSource makes the next UpdateItemsSource build the slots again.
                ItemsSource = null;

                Scheduler.CurrViewIntervalsRebuilt -= new EventHandler(Scheduler_CurrViewIntervalsRebuilt);
                Scheduler.VisibleDates.CollectionChanged -= new NotifyCollectionChangedEventHandler(VisibleDates_CollectionChanged);
                Scheduler = null;
            }
        }

        /// <summary>
        /// Gets the date collection to display.
        /// </summary>
        /// <returns></returns>
        private DateList GetVisibleDates()
        {
            // When no scheduler has been linked yet, one more visual-tree lookup is attempted
            // before falling back to null.
            if (Scheduler == null)
                AttachToScheduler();
            if (Scheduler != null)
            {
                MisaViarViewModel viewModel = DataContext as MisaViarViewModel;
                // When the DataContext is a MisaViarViewModel, its dates take precedence over
                // the scheduler's own.
                return viewModel == null ? Scheduler.VisibleDates : viewModel.VisibleDates;
            }
            return null;
        }

        /// <summary>
        /// Conditionally updates items source and layout.
        /// </summary>
        private void UpdateItemsSource()
        {
            // Only the first visible group is used; when it holds interval groups, the children of
            // its first group become the source slots.
            var group = Scheduler.VisibleGroupItems[0];
            if (group == null)
                return;

            VisualIntervalCollection coll = null;

            if (group.VisualIntervalGroups.Count > 0)
            {
                var integalGroup = (VisualIntervalGroup)group.VisualIntervalGroups[0];
                if (integalGroup == null)
                    return;
                coll = integalGroup.VisualIntervals;
            }
            else
            {
                coll = group.VisualIntervals;
            }

            if (coll != null && coll.Count > 0)
            {
                VisualIntervalCollection intervals = ItemsSource as VisualIntervalCollection;
                if (intervals != null)
                {
                    // The slots are rebuilt only when the count, the time format or the starting
                    // time of day differ. A change of date alone keeps the existing items, because
                    // only TimeOfDay is compared.
                    if (intervals.Count != coll.Count || _timeFormatInternal != Scheduler.TimeFormatInternal ||
                        intervals[0].StartTime.TimeOfDay != coll[0].StartTime.TimeOfDay)
                    {
                        // invalidate
                        ItemsSource = null;
                    }
                }

                if (ItemsSource == null)
                {
                    _timeFormatInternal = Scheduler.TimeFormatInternal;
                    // Only the intervals that share the first interval's date are copied, so a
                    // multi-day view still yields a single day of slots. Each one is recreated
                    // from its start time and time scale.
                    DateTime start = coll[0].StartTime.Date;
                    intervals = new VisualIntervalCollection();
                    for (int i = 0; i < coll.Count; i++)
                    {
                        VisualInterval vi = coll[i];
                        if (vi.StartTime.Date != start)
                            break;
                        intervals.Add(new VisualInterval(Scheduler, Scheduler.VisibleGroupItems[0], vi.StartTime, vi.TimeScale));
                    }

                    ItemsSource = intervals;
                }
            }
        }

        private void Update()
        {
            // A ruler with no parent has been removed from the tree, so it unlinks from the
            // scheduler instead of refreshing.
            if (Parent == null)
            {
                DetachFromScheduler();
                return;
            }
            if (Scheduler == null)
                return;
            UpdateItemsSource();

            if (_currentTime != null)
            {
                DateList visibleDates = GetVisibleDates();
                // The indicator is shown only while today is among the visible dates. The arrange
                // pass that follows positions it, or collapses it again if now lies outside every
                // slot.
                _currentTime.Visibility = visibleDates.Contains(DateTime.Today)
                    ? Visibility.Visible
                    : Visibility.Collapsed;
                InvalidateArrange();
            }
        }
        #endregion

        private void TimeRuler_Unloaded(object s, RoutedEventArgs e)
        {
            DetachFromScheduler();
        }
    }
}
