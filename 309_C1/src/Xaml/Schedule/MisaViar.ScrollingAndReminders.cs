/*
 * Keeps the scheduler's scroll viewers in step, rotates a ring of three view models as the looping
 * panel pages, and turns wheel and touch input into paging or scrolling. It also exposes calendar,
 * format and behavior properties and runs reminders and the appointment editor.
 * InitializeScrollViewers hooks each new ScrollViewer so its ViewChanged flows into
 * SyncScrollPositions, which copies that viewer's offsets to all the others. CalendarHelper,
 * TimeFormat and ShowWorkTimeOnly changes all end in RebuildVisualIntervals, either at once or
 * deferred through CallRebuildAsync. Reminders go either to an in-app Flyout or, once a
 * ToastNotifier is set, to scheduled toasts; ShowReminder returns early whenever a notifier is
 * set, so only one of the two paths is used at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using C1.MisaVia;
using C1.Util.Localization;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// MisaViar control represents a some kind of an appointment book (usually bigger than DatePicker) with varies appointments relative to a certain date.
    /// You can outwardly similar to MS Outlook or MS Exchange Scheduler.
    /// </summary>
    public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable
    {
        /// <summary>
        /// Walks the visual tree below element, or below the control itself when element is null,
        /// and registers each ScrollViewer not yet known. Viewers whose Height equals
        /// AllDayAreaHeight are never registered. Because already-registered viewers are skipped,
        /// calling this repeatedly after template or page changes attaches no duplicate handlers.
        /// HonorFirstVisibleTime runs at the end even when no viewer was added.
        /// </summary>
        private void InitializeScrollViewers(UIElement element = null)
        {
            IList<DependencyObject> list = new List<DependencyObject>();
            VTreeHelper.GetChildrenOfType(element ?? this, typeof(ScrollViewer), ref list);
            foreach (ScrollViewer item in list)
            {
                // The Contains check is what keeps ViewChanged and SizeChanged from being
                // subscribed twice to the same viewer.
                if (item.Height != AllDayAreaHeight && !_scrollViewers.Contains(item))
                {
                    // sync current scroll viewer with time ruler ()
                    if (!(item.Content is TimeRuler) && item.ExtentHeight > 0)
                    {
                        // Before a content viewer with real extent joins, the first time-ruler
                        // viewer found is sized to that extent and scrolled to its offset, so the
                        // ruler lines up with panes after paging; the break stops at that first
                        // ruler.
                        foreach (var sv in _scrollViewers)
                        {
                            if (sv.Content is TimeRuler)
                            {
                                ((TimeRuler)sv.Content).Height = item.ExtentHeight;
                                // I have strange behavior with this code: if I do this, time ruler jumping to top value
                                // but I need to do this to sync time ruler with other panes after moving to next/previous
                                // page in week/day views.
                                // but why is it jumping to top value???
                                if (item.VerticalOffset > 0)
                                    sv.ChangeView(null, item.VerticalOffset, null, false);
                                break;
                            }
                        }
                    }
                    // From here on, scrolling this viewer calls sv_ViewChanged, which may drive
                    // every other registered viewer.
                    item.ViewChanged += sv_ViewChanged;
                    item.SizeChanged += sv_SizeChanged;
                    _scrollViewers.Add(item);
                    // A viewer of the current view model was just added, so the first-visible-time
                    // position must be applied again.
                    if (item.DataContext == _currView)
                        _needHonorFirstVisibleTime = true;
                }
            }
            HonorFirstVisibleTime();
        }

        /// <summary>
        /// Only viewers bound to the current view model, or the one holding the TimeRuler,
        /// propagate their offsets; scrolling a viewer of the previous or next page leaves the
        /// visible page where it is.
        /// </summary>
        private void sv_ViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
        {
            ScrollViewer sv = sender as ScrollViewer;
            if (sv != null && (sv.DataContext == _currView || sv.Content is TimeRuler))
            {
                SyncScrollPositions(sv);
            }
        }

        /// <summary>
        /// Copies both offsets of source to every other registered viewer without animation. Time
        /// rulers are first resized to the source's extent height so they can scroll as far as the
        /// content does.
        /// </summary>
        private void SyncScrollPositions(ScrollViewer source)
        {
            // With a flip view but no loop panel, offsets are not synced at all.
            if (_flipView != null && _loopPanel == null)
                return;
            // _syncingScrollPositions turns calls made while the loop runs into no-ops, so the
            // ChangeView calls below cannot start a second sync pass. A single registered viewer
            // has nothing to sync with.
            if (source != null && !_syncingScrollPositions && _scrollViewers.Count > 1)
            {
                _syncingScrollPositions = true;
                foreach (ScrollViewer sv in _scrollViewers)
                {
                    if (sv != source)
                    {
                        if (sv.Content is TimeRuler && sv.ExtentHeight != source.ExtentHeight)
                        {
                            ((TimeRuler)sv.Content).Height = source.ExtentHeight;
                        }
                        sv.ChangeView(source.HorizontalOffset, source.VerticalOffset, null, true);
                    }
                }
                // The flag is cleared only after every viewer was moved; the next user scroll can
                // then sync again.
                _syncingScrollPositions = false;
            }
        }

        /// <summary>
        /// Loop panel selection handler; it forwards the panel's new SelectedIndex to the overload
        /// that rotates the three view models.
        /// </summary>
        private void OnLoopPanelSelectionChaged(object sender, object args)
        {
            var curIndex = _loopPanel.SelectedIndex;
            OnLoopPanelSelectionChaged(curIndex);
        }

        /// <summary>
        /// Rotates the three view models around the newly selected index: the selected one becomes
        /// Current and its neighbours in the ring become Previous and Next. For example, curIndex 0
        /// gives prevIndex 2 and nextIndex 1. _isUpdating is held true during the rotation, so
        /// OnShowWorkTimeChanged skips its rebuild while the views are being reassigned.
        /// </summary>
        private void OnLoopPanelSelectionChaged(int curIndex)
        {
            _isUpdating = true;

            _views[curIndex].ViewType = MisaViarViewModel.ViewModelType.Current;
            _currView = _views[curIndex];
            CopyDateList(_visibleDates, _currView.VisibleDates);

            var prevIndex = GetPrevIndex(curIndex);
            var prevView = _views[prevIndex];
            prevView.ViewType = MisaViarViewModel.ViewModelType.Previous;

            var nextIndex = GetNextIndex(curIndex);
            var nextView = _views[nextIndex];
            nextView.ViewType = MisaViarViewModel.ViewModelType.Next;

            // Visible dates are recomputed only after all three ViewType values are assigned, so
            // each view gets dates for its new role.
            UpdateVisibleDatesInViews();

            // The rotation itself sets the scroll position, so the pending first-visible-time
            // request raised by newly added viewers is dropped.
            _needHonorFirstVisibleTime = false;
            // if next view has no visual intervals or first visual interval in next view has wrong start date
            // regenerate visual intervals in nextView
            if (prevView.VisibleGroupItems[0].VisualIntervals.Count == 0 ||
                prevView.VisibleGroupItems[0].VisualIntervals[0].StartTime.Date != prevView.VisibleDates[0])
            {
                // A neighbour is rebuilt when its first group has no intervals, or when its first
                // interval starts on a date other than its first visible date, meaning the
                // intervals predate the rotation. This test reads index 0, so it needs at least
                // one visible group item and one visible date.
                prevView.RebuildVisualIntervals();
            }
            if (nextView.VisibleGroupItems[0].VisualIntervals.Count == 0 ||
                nextView.VisibleGroupItems[0].VisualIntervals[0].StartTime.Date != nextView.VisibleDates[0])
            {
                nextView.RebuildVisualIntervals();
            }

            // _isUpdating must be false again before the layout and appointment refreshes below
            // run.
            _isUpdating = false;

            // Invoked directly with null arguments to run the layout pass logic for the new
            // current view immediately.
            MisaViar_LayoutUpdated(null, null);
            // reinitialize HasVisibleAppointments property after direction changed
            UpdateHasVisibleAppointments();
            // reset cover panes after direction changed, because recurrences may be done visible/hidden
            CoverPanesDirty(false);
        }

        /// <summary>
        /// Next index in the ring of three views: 0 gives 1, 1 gives 2, and 2 wraps to 0.
        /// </summary>
        private int GetNextIndex(int index)
        {
            var next = index + 1;
            if (next > 2)
                next = 0;
            return next;
        }

        /// <summary>
        /// Previous index in the ring of three views: 2 gives 1, 1 gives 0, and 0 wraps to 2.
        /// </summary>
        private int GetPrevIndex(int index)
        {
            var prev = index - 1;
            if (prev < 0)
                prev = 2;
            return prev;
        }

        /// <summary>
        /// The wheel pages only in MonthStyle; in other styles it goes straight to the base
        /// handler. With a loop panel, a positive delta moves back and any other delta moves
        /// forward one page.
        /// </summary>
        protected override void OnPointerWheelChanged(PointerRoutedEventArgs e)
        {
            if( Style == MonthStyle )
            {
                var delta = e.GetCurrentPoint(null).Properties.MouseWheelDelta;
                if (_loopPanel != null)
                {
                    if (delta > 0)
                    {
                        _loopPanel.MoveBack();
                    }
                    else
                    {
                        _loopPanel.MoveNext();
                    }
                }
                else
                {
                    // Windows doesn't allow direct modification of MouseWheelDelta
                    // so we'll ignor it's value
                    var td = TimeSpan.FromDays(-SmallStartTimeChange.Days * (int)(delta / 120));
                    // Without a loop panel the start time shifts by SmallStartTimeChange days per
                    // 120 wheel units, and the sign is flipped. For example, delta -240 with a
                    // seven-day change gives -7 * -2 = 14 days forward. A delta under 120 in size
                    // divides to 0 and shifts by zero days.
                    ShiftStartTime(td);
                }
            }
            // The base handler runs in every case, after any paging.
            base.OnPointerWheelChanged(e);
        }

        /// <summary>
        /// Lets the loop panel page again once a touch gesture ends, because OnManipulationDelta
        /// blocks paging while a scroll viewer is consuming the drag.
        /// </summary>
        protected override void OnManipulationCompleted(ManipulationCompletedRoutedEventArgs e)
        {
            if (_loopPanel != null)
            {
                _loopPanel.CanMove = true;
            }
            base.OnManipulationCompleted(e);
        }

        /// <summary>
        /// Only touch deltas are handled here. Mouse and pen deltas, already-handled deltas, and
        /// deltas arriving while the loop panel is looping all go straight to the base handler.
        /// </summary>
        protected override void OnManipulationDelta(ManipulationDeltaRoutedEventArgs e)
        {
            if (e.PointerDeviceType != Windows.Devices.Input.PointerDeviceType.Touch)
            {
                base.OnManipulationDelta(e);
                return;
            }
            if (e.Handled == false)
            {
                if (_loopPanel != null && _loopPanel.IsLooping)
                {
                    base.OnManipulationDelta(e);
                    return;
                }
                var d = e.OriginalSource as DependencyObject;
                if (d != null)
                {
                    // workaround for incapability of MS ScrollViewer to handle manipulation started not in-place. "OriginalSource" cannot be ScrollViewer in most cases.
                    ScrollViewer scrollViewer = d as ScrollViewer;
                    if (scrollViewer == null)
                    {
                        // The nearest ScrollViewer at or above the touched element, searched no
                        // higher than this control, receives the drag.
                        scrollViewer = VTreeHelper.GetParentOfType(d, typeof(ScrollViewer), this) as ScrollViewer;
                    }
                    if (scrollViewer != null)
                    {
                        // New offsets are the current offsets minus the finger's movement. For
                        // example, dragging down by 30 from VerticalOffset 200 requests 170, so
                        // the content follows the finger.
                        double? dheight = scrollViewer.VerticalOffset - e.Delta.Translation.Y,
                               dwidth = scrollViewer.HorizontalOffset - e.Delta.Translation.X;
                        // When horizontal scrolling is disabled, the horizontal offset is never
                        // requested. If the drag is mostly horizontal, the vertical offset is
                        // dropped too, so the gesture does not scroll the viewer.
                        if (scrollViewer.HorizontalScrollBarVisibility == ScrollBarVisibility.Disabled)
                        {   // ScrollViewer doesn't allow change horisontal view when horisontal scrolling is disabled (native bug) 
                            if (Math.Abs(e.Delta.Translation.X) > Math.Abs(e.Delta.Translation.Y))
                                dheight = null; // allow horizontal scrolling only, restrict vertical scrolling
                            dwidth = null;  // restrict horizontal scrolling
                        }
                        // When ChangeView accepts the new offsets, the delta is marked handled and
                        // the loop panel is told not to move, so one drag cannot both scroll and
                        // page.
                        if (scrollViewer.ChangeView(dwidth, dheight, null, true))
                        {
                            if (_loopPanel != null)
                                _loopPanel.CanMove = false;
                            e.Handled = true;
                            base.OnManipulationDelta(e);
                            return;
                        }
                    }
                }
            }
            base.OnManipulationDelta(e);
        }

        /// <summary>
        /// Gets or sets MisaViar settings.
        /// </summary>
        [C1Category("Behavior"), C1Description("MisaViar.Settings", "Gets or sets MisaViar settings.")]
        public MisaViarSettings Settings
        {
            get { return (MisaViarSettings)GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }

        /// <summary>
        /// Static callback that forwards the Settings change to the instance handler.
        /// </summary>
        private static void OnSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnSettingsChanged(e);
        }

        /// <summary>
        /// Assigning null replaces the value with a fresh MisaViarSettings, so members such as
        /// ShowReminder can read Settings without a null check after any change.
        /// </summary>
        private void OnSettingsChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
                SetValue(SettingsProperty, new MisaViarSettings());
        }

        /// <summary>
        /// Gets or sets the CalendarHelper object which provides calendar-dependant properties.
        /// </summary>
        [C1Category("Calendar"), C1Description("MisaViar.CalendarHelper", "Gets or sets the CalendarHelper object which provides calendar-dependant properties.")]
        public CalendarHelper CalendarHelper
        {
            get { return (CalendarHelper)GetValue(CalendarHelperProperty); }
            set { SetValue(CalendarHelperProperty, value); }
        }

        /// <summary>
        /// WeekStart changes clear the local VisualStartTime. Culture changes refresh
        /// culture-dependent defaults and group names. Every property change, including ones not
        /// listed, ends in a deferred rebuild.
        /// </summary>
        private void CalendarHelper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "WeekStart")
            {
                ClearValue(VisualStartTimeProperty);
            }
            if (e.PropertyName == "Culture")
            {
                RefreshCalendarDependantValues();
                // if it's not month view then rebuild view visual model
                _currView.RefreshGroupNames();

            }
            CallRebuildAsync();
        }

        /// <summary>
        /// Rebuilds are only queued once the control is loaded and while no rebuild is already
        /// running. The queued callback clears _rebuildOp before rebuilding with true.
        /// </summary>
        private void CallRebuildAsync()
        {
            if (IsLoaded == true && _rebuildingIntervals == false)
            {
                // Workaround:
                // to prevent false OnVisibleTimeIntervalChanged on 
                // synchronous ( after that LoadFromXml calls ) EndRebuildVisualIntervals and new rebuild with brand new VisibleTimeIntervals is happening.
                // I don't know why it happens exactly here, but because of the strong FocusScrollViewer.BringIntoView request takes by this and neighbour scrollViewers.
                BeginInvokeOnce(() =>
                {
                    _rebuildOp = null;
                    RebuildVisualIntervals(true);
                });
            }
        }
        
        /// <summary>
        /// Resets the default categories, labels and statuses and reapplies the time format; these
        /// are the values tied to the calendar culture.
        /// </summary>
        private void RefreshCalendarDependantValues()
        {
            _dataStorage.CategoryStorage.Categories.RefreshDefaults();
            _dataStorage.LabelStorage.Labels.RefreshDefaults();
            _dataStorage.StatusStorage.Statuses.RefreshDefaults();
            OnTimeFormatChanged();
        }
        
        /// <summary>
        /// Static callback that forwards the CalendarHelper change to the instance handler.
        /// </summary>
        private static void OnCalendarHelperChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnCalendarHelperChanged(e);
        }
        
        /// <summary>
        /// The old helper is deactivated and unsubscribed so its later changes no longer reach this
        /// control. A null value with no binding is replaced by a default helper built from
        /// DataStorage.Info. Setting it re-enters this method, which then takes the else branch.
        /// </summary>
        private void OnCalendarHelperChanged(DependencyPropertyChangedEventArgs e)
        {
            CalendarHelper oldCalendarHelper = e.OldValue as CalendarHelper;
            if (oldCalendarHelper != null)
            {
                oldCalendarHelper.Deactivate();
                oldCalendarHelper.PropertyChanged -= new PropertyChangedEventHandler(CalendarHelper_PropertyChanged);
            }

            if (CalendarHelper == null && GetBindingExpression(CalendarHelperProperty) == null)
            {
                SetValue(CalendarHelperProperty, new CalendarHelper(DataStorage.Info));
            }
            else
            {
                var newCalendarHelper = CalendarHelper;
                if (newCalendarHelper != null)
                {
                    // The new helper is bound to this control. Its subscription is added last, so
                    // the FirstDate and LastDate assignments below do not trigger
                    // CalendarHelper_PropertyChanged.
                    newCalendarHelper.SetOwner(this);

                    ClearValue(VisualStartTimeProperty);

                    // Start and End set locally on the control win and are pushed into the helper;
                    // otherwise the control takes its range from the helper.
                    if (ReadLocalValue(StartProperty) != DependencyProperty.UnsetValue)
                    {
                        newCalendarHelper.FirstDate = Start;
                    }
                    else
                    {
                        Start = newCalendarHelper.FirstDate;
                    }
                    if (ReadLocalValue(EndProperty) != DependencyProperty.UnsetValue)
                    {
                        newCalendarHelper.LastDate = End;
                    }
                    else
                    {
                        End = newCalendarHelper.LastDate;
                    }

                    RefreshCalendarDependantValues();
                    CallRebuildAsync();
                    newCalendarHelper.PropertyChanged += new PropertyChangedEventHandler(CalendarHelper_PropertyChanged);
                }
            }            
        }

        /// <summary>
        /// Gets or sets format string used to display day header in a Day view.
        /// </summary>
        [DefaultValue("dddd MMM d")]
        [C1Category("Calendar"), C1Description("MisaViar.DayViewDayHeaderFormat", "Gets or sets format string used to display day header in a Day view.")]
        public string DayViewDayHeaderFormat
        {
            get { return (string)GetValue(DayViewDayHeaderFormatProperty); }
            set { SetValue(DayViewDayHeaderFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets format string used to display day header in a Week view.
        /// </summary>
        [C1Category("Calendar"), C1Description("MisaViar.WeekViewDayHeaderFormat", "Gets or sets format string used to display day header in a Week view.")]
        [DefaultValue("D")]
        public string WeekViewDayHeaderFormat
        {
            get { return (string)GetValue(WeekViewDayHeaderFormatProperty); }
            set { SetValue(WeekViewDayHeaderFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets format string used to display month name in a day headers of a Month view.
        /// </summary>
        [C1Category("Calendar"), C1Description("MisaViar.MonthViewDayHeaderMonthFormat", "Gets or sets format string used to display month name in a day headers of a Month view.")]
        [DefaultValue("MMMM")]
        public string MonthViewDayHeaderMonthFormat
        {
            get { return (string)GetValue(MonthViewDayHeaderMonthFormatProperty); }
            set { SetValue(MonthViewDayHeaderMonthFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets format string used to display day name in a day headers of a Month view.
        /// </summary>
        [C1Category("Calendar"), C1Description("MisaViar.MonthViewDayHeaderDayFormat", "Gets or sets format string used to display day name in a day headers of a Month view.")]
        [DefaultValue("%d")]
        public string MonthViewDayHeaderDayFormat
        {
            get { return (string)GetValue(MonthViewDayHeaderDayFormatProperty); }
            set { SetValue(MonthViewDayHeaderDayFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets format string used to display day names in a Month view header.
        /// </summary>
        [C1Category("Calendar"), C1Description("MisaViar.MonthViewHeaderFormat", "Gets or sets format string used to display day names in a Month view header.")]
        [DefaultValue("dddd")]
        public string MonthViewHeaderFormat
        {
            get { return (string)GetValue(MonthViewHeaderFormatProperty); }
            set { SetValue(MonthViewHeaderFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets time format string used to display time ruler.
        /// </summary>
        [C1Category("Calendar"), C1Description("MisaViar.TimeFormat", "Gets or sets time format string used to display time ruler.")]
        [DefaultValue("")]
        public string TimeFormat
        {
            get { return (string)GetValue(TimeFormatProperty); }
            set { SetValue(TimeFormatProperty, value); }
        }

        /// <summary>
        /// Static callback that forwards the TimeFormat change to the instance handler.
        /// </summary>
        private static void OnTimeFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnTimeFormatChanged();
        }

        /// <summary>
        /// Computes the effective time format and the hour-only pattern used by the ruler. An empty
        /// or null TimeFormat falls back to the current culture's ShortTimePattern. Nothing happens
        /// when the effective format equals the one already stored.
        /// </summary>
        private void OnTimeFormatChanged()
        {
            string format = TimeFormat;
            if (string.IsNullOrEmpty(format))
            {
                format = this.GetCurrentDateTimeFormat().ShortTimePattern;
            }

            // already processed, nothing to do:
            if (TimeFormatInternal == format)
                return;

            TimeFormatInternal = format;

            // extract the hours pattern:
            string h = "hh";
            // Both searches ignore case, so 12-hour h and 24-hour H are both found. The hour
            // pattern spans from the first to the last of these characters.
            int fhi = format.IndexOf("h", 0, StringComparison.OrdinalIgnoreCase);
            int ehi = format.LastIndexOf("h", format.Length - 1, StringComparison.OrdinalIgnoreCase);

            if (fhi >= 0)
            {
                // For example, "HH:mm" gives fhi 0 and ehi 1, so h becomes "HH". A format with no
                // hour character keeps the default "hh".
                h = format.Substring(fhi, (ehi - fhi) + 1);
            }

            // prepend with % if the pattern is one character
            if (h.Length == 1)
            {
                // A lone custom specifier such as "h" would be read by .NET as a standard format
                // string, so "h:mm tt" yields "%h".
                h = "%" + h;
            }

            HourFormatInternal = h;
            // Only scales under 24 hours show a time ruler, so only they need rebuilding when the
            // hour text changes.
            if (this.VisualIntervalScale.TotalHours < 24)
            {
                this.RebuildVisualIntervals(false);
            }
        }

        /// <summary>
        /// Cached effective format; OnTimeFormatChanged compares against it to skip redundant
        /// rebuilds.
        /// </summary>
        internal string TimeFormatInternal { get; private set; }
        internal string HourFormatInternal { get; private set; }

        /// <summary>
        /// Lazily defaults to Compare. Assigning null restores that default on the next read.
        /// </summary>
        public Comparison<Appointment> AppointmentComparison
        {
            get
            {
                if (_appointmentComparison == null)
                {
                    _appointmentComparison = new Comparison<Appointment>(Compare);
                }
                return _appointmentComparison;
            }
            set
            {
                _appointmentComparison = value;
            }
        }

        /// <summary>
        /// Orders appointments by Start; equal starts fall back to Subject, compared
        /// case-insensitively in the current culture. For example, two 9:00 items "beta" and
        /// "Alpha" sort as Alpha, then beta.
        /// </summary>
        public int Compare(Appointment x, Appointment y)
        {
            int c = x.Start.CompareTo(y.Start);
            if (c == 0)
            {
                c = string.Compare(x.Subject, y.Subject, StringComparison.CurrentCultureIgnoreCase);
            }
            return c;
        }

        /// <summary>
        /// Disables drag and drop operations.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior"), C1Description("MisaViar.IsDragDropDisabled", "Disables drag and drop operations.")]
        public bool IsDragDropDisabled
        {
            get { return (bool)GetValue(IsDragDropDisabledProperty); }
            set { SetValue(IsDragDropDisabledProperty, value); }
        }

        /// <summary>
        /// Disables in-place editing.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior"), C1Description("MisaViar.IsInPlaceEditingDisabled", "Disables in-place editing.")]
        public bool IsInPlaceEditingDisabled
        {
            get { return (bool)GetValue(IsInPlaceEditingDisabledProperty); }
            set { SetValue(IsInPlaceEditingDisabledProperty, value); }
        }

        /// <summary>
        /// Determines whether control shows working time only.
        /// </summary>
        [C1Category("Behavior"), C1Description("MisaViar.ShowWorkTimeOnly", "Determines whether control shows working time only.")]
        public bool ShowWorkTimeOnly
        {
            get { return (bool)GetValue(ShowWorkTimeOnlyProperty); }
            set { SetValue(ShowWorkTimeOnlyProperty, value); }
        }

        private static void OnShowWorkTimeOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnShowWorkTimeChanged();
        }

        /// <summary>
        /// Rebuilds only when the scale is under one day, such as 30-minute slots, and no view
        /// rotation is in progress. Day-or-larger scales ignore work time.
        /// </summary>
        private void OnShowWorkTimeChanged()
        {
            if (!_isUpdating && VisualIntervalScale.Days < 1)
                RebuildVisualIntervals(false);
        }

        /// <summary>
        /// The default theme is applied only when no Theme is set and the default dictionary has
        /// keys or merged dictionaries, so an empty default does not replace the unset value.
        /// </summary>
        private void CoerceTheme()
        {
            if (Theme == null && schedulerResources.DefaultTheme != null)
            {
                if (schedulerResources.DefaultTheme.Keys.Count > 0 || schedulerResources.DefaultTheme.MergedDictionaries.Count > 0)
                {
                    SetValue(ThemeProperty, schedulerResources.DefaultTheme);
                }
            }
        }
        /// <summary>
        /// The base handler runs first. A double tap on an element whose DataContext is a
        /// VisualInterval then opens the new-appointment dialog for that interval; taps elsewhere
        /// do nothing more.
        /// </summary>
        protected override void OnDoubleTapped(Windows.UI.Xaml.Input.DoubleTappedRoutedEventArgs e)
        {
            base.OnDoubleTapped(e);
            var fe = e.OriginalSource as FrameworkElement;
            if (fe != null)
            {
                var vis = fe.DataContext as VisualInterval;
                if (vis != null)
                {
                    NewAppointmentDialog(vis);
                }
            }
        }

        #region private members
        internal bool IsLoaded
        {
            get
            {
                return _isLoaded;
            }
        }
        /// <summary>
        /// Reports the same _isLoaded flag that IsLoaded returns.
        /// </summary>
        internal bool IsInitialized
        {
            get
            {
                return _isLoaded;
            }
        }

        #region Reminders

        /// <summary>
        /// Hides the reminders flyout as soon as the last active reminder leaves the collection.
        /// </summary>
        void _activeRemindersInternal_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_activeRemindersInternal.Count == 0 && _remindersWindow != null)
                _remindersWindow.Hide();
        }

        /// <summary>
        /// Shows nothing unless the control is loaded, not disposed, and Settings allow the
        /// reminder dialog. It also returns when a toast notifier is set, because reminders are
        /// then delivered as toasts. The flyout is built once, and later calls only retarget its
        /// content Tag and show it at this control.
        /// </summary>
        void ShowReminder(Reminder reminder)
        {
            if (!IsLoaded || _isDisposed || !Settings.ShowReminderDialog)
                return;

            if (_notifier != null)
                return;

            if (_remindersWindow != null)
            {
                ((ContentControl)_remindersWindow.Content).Tag = reminder;
                _remindersWindow.ShowAt(this);
            }
            else
            {
                // The first reminder builds the flyout. Its content uses ShowRemindersTemplate
                // with this control as DataContext and a fixed 480 height, and the presenter style
                // gives a 640 minimum width and no padding.
                _remindersWindow = new Flyout();

                var cc3 = new ContentControl();

                Style style = new Style() { TargetType = typeof(FlyoutPresenter) };
                style.Setters.Add(new Setter(FlyoutPresenter.MinWidthProperty, 640));
                style.Setters.Add(new Setter(Control.PaddingProperty, 0));

                
                cc3.ContentTemplate = ShowRemindersTemplate;
                cc3.DataContext = this;
                cc3.Height = 480;
                cc3.VerticalContentAlignment = VerticalAlignment.Stretch;
                cc3.HorizontalContentAlignment = Windows.UI.Xaml.HorizontalAlignment.Stretch;
                cc3.ApplyTemplate(); // the content filled with data in new thread so I need to initialize it here
                cc3.Tag = reminder;
                _remindersWindow.Content = cc3;
                _remindersWindow.Placement = Windows.UI.Xaml.Controls.Primitives.FlyoutPlacementMode.Right;
                _remindersWindow.FlyoutPresenterStyle = style;

                cc3.RequestedTheme = GetThemeForFlyout();


                // MisaViar may be initialized before the Window content is loaded,
                // but flyout cannot be attached until the content is loaded
                PlatformIndependent.C1BeginInvoke(this, () =>
                {
                    // Checked again inside the callback because the control may be disposed, or
                    // the flyout cleared, before the queued call runs.
                    if (!_isDisposed && _remindersWindow != null)
                    {
                        _remindersWindow.ShowAt(Window.Current.Content as FrameworkElement);
                    }
                });
            }
        }

        /// <summary>
        /// On a real change, every toast already scheduled on the old notifier is removed. Then
        /// each reminder in _appCollection.Reminders is scheduled on the new one. Assigning the
        /// same instance does nothing, and assigning null only clears the old schedule.
        /// </summary>
        public Windows.UI.Notifications.ToastNotifier ToastNotifier
        {
            get
            {
                return _notifier;
            }
            set
            {
                if (_notifier != value)
                {
                    if (_notifier != null)
                    {
                        var existingNotifications = _notifier.GetScheduledToastNotifications();
                        for (int i = 0; i < existingNotifications.Count; i++)
                        {
                            _notifier.RemoveFromSchedule(existingNotifications[i]);
                        }
                    }
                    _notifier = value;
                    if (_notifier != null)
                    {
                        foreach (Reminder reminder in _appCollection.Reminders)
                        {
                            ScheduleReminder(reminder);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Schedules one toast per appointment, and only while the notifier's setting is Enabled.
        /// Appointments that already started are skipped. The toast ID is the string form of the
        /// hash of the appointment's first key element.
        /// </summary>
        private void ScheduleReminder(Reminder rem)
        {
            if (_notifier != null && _notifier.Setting == Windows.UI.Notifications.NotificationSetting.Enabled)
            {
                Appointment app = rem.ParentAppointment;
                if (app.Start < DateTime.Now) // shouldn't plan 
                    return;

                TimeSpan timeTillInvoke;
                DateTime tschDate = rem.OriginalReminderDate;
                string id = app.Key[0].GetHashCode().ToString();
                // A reminder time already passed fires ten seconds from now. Otherwise the delay
                // is the remaining time; a reminder at 9:45 checked at 9:30 waits 15 minutes.
                if (tschDate <= DateTime.Now)
                    timeTillInvoke = new TimeSpan(0, 0, 10); // launch immediatelly
                else
                    timeTillInvoke = tschDate - DateTime.Now;

                // do not create multiple toasts with the same ID
                var notifications = _notifier.GetScheduledToastNotifications();
                // If a toast with this ID is already scheduled, the method returns.
                // ChangeScheduledReminder therefore has to remove the old toast before calling
                // this.
                for (int i = 0; i < notifications.Count; i++)
                {
                    if (notifications[i].Id == id)
                    {
                        return;
                    }
                }
                var toastXml = Windows.UI.Notifications.ToastNotificationManager.GetTemplateContent(Windows.UI.Notifications.ToastTemplateType.ToastText04);
                // The first text line holds the subject and the second holds start and end in
                // short time format.
                toastXml.GetElementsByTagName("text")[0].AppendChild(toastXml.CreateTextNode(app.Subject));
                toastXml.GetElementsByTagName("text")[1].AppendChild(toastXml.CreateTextNode(app.Start.ToString("t") + " - " + app.End.ToString("t")));
                var toastTimeout = DateTimeOffset.Now.Add(timeTillInvoke);
                var schedNotif = new Windows.UI.Notifications.ScheduledToastNotification(toastXml, toastTimeout);
                schedNotif.Id = id;
                var toastNode = toastXml.SelectSingleNode("/toast");
                ((Windows.Data.Xml.Dom.XmlElement)toastNode).SetAttribute("launch", "{\"type\":\"toast\",\"param1\":\"" + schedNotif.Id + "\"}");
                ((Windows.Data.Xml.Dom.XmlElement)toastNode).SetAttribute("duration", "long");
                _notifier.AddToSchedule(schedNotif);
            }
        }

        /// <summary>
        /// Remove-then-schedule replaces the toast with one built from the reminder's current data;
        /// without the removal, the ID match in ScheduleReminder would keep the old toast.
        /// </summary>
        private void ChangeScheduledReminder(Reminder rem)
        {
            if (_notifier != null)
            {
                RemoveScheduledReminder(rem);
                ScheduleReminder(rem);
            }
        }

        /// <summary>
        /// Removes every scheduled toast carrying this appointment's ID. Since the ID is per
        /// appointment, this clears it for every reminder of that appointment.
        /// </summary>
        private void RemoveScheduledReminder(Reminder rem)
        {
            if (_notifier != null)
            {
                Appointment app = rem.ParentAppointment;
                var notifications = _notifier.GetScheduledToastNotifications();
                string id=app.Key[0].GetHashCode().ToString();
                for (int i = 0; i < notifications.Count; i++)
                {
                    if (notifications[i].Id == id)
                    {
                        _notifier.RemoveFromSchedule(notifications[i]);
                    }
                }
            }
        }
        #endregion

        #region common operations

        /// <summary>
        /// Closes the open editor when it shows app itself or a copy whose Tag is app.
        /// EditAppointmentInternal tags its clones with the original, which is why the Tag test is
        /// needed.
        /// </summary>
        private void CloseAppointmentForms(Appointment app)
        {
            if (_appointmentWindow != null)
            {
                var appFromWindow = _appointmentWindow.DataContext as Appointment;
                if (appFromWindow != null)
                {
                    if (appFromWindow == app || appFromWindow.Tag == app)
                    {
                        _appointmentWindow.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Only one editor may be open at a time; an open dialog blocks new ones.
        /// </summary>
        private bool CanShowAppointment()
        {
            if (_appointmentWindow != null)
            {
                if (_appointmentWindow.IsOpen)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Edits a copy, not the appointment itself: the clone enters edit mode and keeps the
        /// original in its Tag while the full-screen dialog shows it. A null appointment or an
        /// already open editor makes this a no-op.
        /// </summary>
        private void EditAppointmentInternal(Appointment appointment)
        {
            if(appointment==null || !CanShowAppointment())
                return;

            var appClone = appointment.Copy();
            appClone.BeginEdit();
            appClone.Tag = appointment;

            C1FullscreenDialog window = new C1FullscreenDialog()
            {
                RequestedTheme = GetThemeForFlyout(),
            };

            PropagatePropsToDialog(window);

            window.DataContext = appClone;
            window.Content = appClone;
            window.ContentTemplate=EditAppointmentTemplate;
            // appWindow_Closed receives the dialog's Closed event and so decides what happens to
            // the edited clone.
            window.Closed += appWindow_Closed;

            // Stored so that CanShowAppointment and CloseAppointmentForms can find the open
            // dialog.
            _appointmentWindow = window;
            window.Show();
        }

        /// <summary>
        /// Gives the dialog the control's FlowDirection, so it lays out in the same direction as
        /// the scheduler.
        /// </summary>
        private void PropagatePropsToDialog(FrameworkElement window)
        {
            window.FlowDirection = FlowDirection;
        }

        #endregion

        #endregion
    }
}
