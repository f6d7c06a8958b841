/*
 * Handles the view-style and template dependency properties, the three-slot loop navigation
 * between periods, scroll synchronisation, wheel and touch input, and the Settings and
 * CalendarHelper callbacks. Each view-style callback puts the resource default back when the style
 * is set to null, and re-applies the style when it was the active one. InitializeScrolling fills a
 * flip-view items control with three view models (previous, current, next) hosted in a
 * C1LoopPanel. When the panel's selection changes, OnLoopPanelSelectionChaged rotates the three
 * roles and rebuilds stale neighbours. Every ScrollViewer found in those views is registered in
 * _scrollViewers and kept at the current view's offsets. CalendarHelper changes reconcile Start
 * and End with the helper and queue an asynchronous rebuild of the visual intervals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using C1.Util.Localization;
using C1.Xaml;
using C1.Xaml.Calendar;

using Windows.Devices.Input;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// The MisaViar control offers a variety of options for displaying information about available and reserved time periods.
    /// By default these appear as appointments in Outlook-style calendar views.
    /// The control can display schedule information in daily, weekly, or monthly tabular formats.
    /// </summary>
    public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable
    {
        /// <summary>
        /// Shared pattern of the four view-style callbacks. Setting null writes the resource
        /// default, which re-enters this callback with OldValue null, so the nested call never
        /// restyles. The outer call then continues with the original OldValue. If that old style
        /// was the active Style, ChangeStyle applies the default just written. During a theme
        /// change the style is stored but not applied.
        /// </summary>
        static void OnOneDayStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var scheduler = (MisaViar)d;
            if (scheduler.OneDayStyle == null)
            {
                // Re-enters this callback; after it returns, OneDayStyle holds the resource
                // default rather than null.
                scheduler.SetValue(OneDayStyleProperty, scheduler.schedulerResources.OneDayStyle);
            }

            if (scheduler._themeChanging)
            {
                return;
            }

            // Only a style that is currently applied is swapped, so editing an inactive view's
            // style has no visible effect until that view is chosen.
            if (e.OldValue != null && scheduler.Style == e.OldValue)
            {
                scheduler.ChangeStyle(scheduler.OneDayStyle);
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="Style"/> object that defines a UI representation of the control in a Work Week View mode.
        /// </summary>
        [C1Category("View")]
        [C1Description("MisaViar.WorkingWeekStyle", "Gets or sets a Style object that defines a UI representation of the control in a Work Week View mode.")]
        public Style WorkingWeekStyle
        {
            get { return (Style)GetValue(WorkingWeekStyleProperty); }
            set { SetValue(WorkingWeekStyleProperty, value); }
        }


        /// <summary>
        /// Same null-fallback and restyle logic as OnOneDayStyleChanged, for the work-week style.
        /// </summary>
        static void OnWorkingWeekStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var scheduler = (MisaViar)d;
            if (scheduler.WorkingWeekStyle == null)
            {
                scheduler.SetValue(WorkingWeekStyleProperty, scheduler.schedulerResources.WorkingWeekStyle);
            }

            if (scheduler._themeChanging)
            {
                return;
            }

            if (e.OldValue != null && scheduler.Style == e.OldValue)
            {
                scheduler.ChangeStyle(scheduler.WorkingWeekStyle);
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="Style"/> object that defines a UI representation of the control in a Week View mode.
        /// </summary>
        [C1Category("View")]
        [C1Description("MisaViar.WeekStyle", "Gets or sets a Style object that defines a UI representation of the control in a Week View mode.")]
        public Style WeekStyle
        {
            get { return (Style)GetValue(WeekStyleProperty); }
            set { SetValue(WeekStyleProperty, value); }
        }


        /// <summary>
        /// Same null-fallback and restyle logic as OnOneDayStyleChanged, for the week style.
        /// </summary>
        static void OnWeekStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var scheduler = (MisaViar)d;
            if (scheduler.WeekStyle == null)
            {
                scheduler.SetValue(WeekStyleProperty, scheduler.schedulerResources.WeekStyle);
            }

            if (scheduler._themeChanging)
            {
                return;
            }

            if (e.OldValue != null && scheduler.Style == e.OldValue)
            {
                scheduler.ChangeStyle(scheduler.WeekStyle);
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="Style"/> object that defines a UI representation of the control in a Month View mode.
        /// </summary>
        [C1Category("View")]
        [C1Description("MisaViar.MonthStyle", "Gets or sets a Style object that defines a UI representation of the control in a Month View mode.")]
        public Style MonthStyle
        {
            get { return (Style)GetValue(MonthStyleProperty); }
            set { SetValue(MonthStyleProperty, value); }
        }


        /// <summary>
        /// Same null-fallback and restyle logic as OnOneDayStyleChanged, for the month style.
        /// OnPointerWheelChanged compares Style with MonthStyle, so this property also decides when
        /// wheel navigation is active.
        /// </summary>
        static void OnMonthStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var scheduler = (MisaViar)d;
            if (scheduler.MonthStyle == null)
            {
                scheduler.SetValue(MonthStyleProperty, scheduler.schedulerResources.MonthStyle);
            }

            if (scheduler._themeChanging)
            {
                return;
            }

            if (e.OldValue != null && scheduler.Style == e.OldValue)
            {
                scheduler.ChangeStyle(scheduler.MonthStyle);
            }
        }
        #region VisualIntervalTemplate

        /// <summary>
        /// Gets ot setc the <see cref="Windows.UI.Xaml.DataTemplate"/> for <see cref="VisualInterval"/>.
        /// </summary>
        public DataTemplate VisualIntervalTemplate
        {
            get { return (DataTemplate)GetValue(VisualIntervalTemplateProperty); }
            set { SetValue(VisualIntervalTemplateProperty, value); }
        }
        #endregion VisualIntervalTemplate
        #region VisualIntervalPanel

        /// <summary>
        /// Gets or sets the panel to display visual intervals. 
        /// </summary>
        public ItemsPanelTemplate VisualIntervalPanel
        {
            get { return (ItemsPanelTemplate)GetValue(VisualIntervalPanelProperty); }
            set { SetValue(VisualIntervalPanelProperty, value); }
        }
        #endregion VisualIntervalPanel

        /// <summary>
        /// Gets or set <see cref="Windows.UI.Xaml.DataTemplate"/> for <see cref="Intervals.IntervalAppointment"/>.
        /// </summary>
        [C1Category("View")]
        [C1Description("MisaViar.IntervalAppointmentTemplate", "Gets or sets a DataTemplate that defines a UI representation of an IntervalAppointment object.")]
        public DataTemplate IntervalAppointmentTemplate
        {
            get { return (DataTemplate)GetValue(IntervalAppointmentTemplateProperty); }
            set { SetValue(IntervalAppointmentTemplateProperty, value); }
        }

        private static void OnIntervalAppointmentTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnIntervalAppointmentTemplateChanged();
        }

        private void OnIntervalAppointmentTemplateChanged()
        {
            // Reference comparison: the flag is true only when the template is the very instance
            // held in the scheduler resources, not an equal copy.
            _defaultIntervalAppointmentTemplate = (IntervalAppointmentTemplate == schedulerResources.IntervalAppointmentTemplate);
        }

        /// <summary>
        /// Gets or set <see cref="Windows.UI.Xaml.DataTemplate"/> with contents of a <c>Edit Appointment</c> dialog.
        /// </summary>
        [C1Category("View")]
        [C1Description("MisaViar.EditAppointmentTemplate", "Gets or sets a DataTemplate that defines a UI for the Edit Appointment dialog.")]
        public DataTemplate EditAppointmentTemplate
        {
            get { return (DataTemplate)GetValue(EditAppointmentTemplateProperty); }
            set { SetValue(EditAppointmentTemplateProperty, value); }
        }
        /// <summary>
        /// Gets or set <see cref="Windows.UI.Xaml.DataTemplate"/> with contents of a <c>Show Reminders</c> dialog.
        /// </summary>
        [C1Category("View")]
        [C1Description("MisaViar.ShowRemindersTemplate", "Gets or sets a DataTemplate that defines a UI for the Show Reminders dialog.")]
        public DataTemplate ShowRemindersTemplate
        {
            get { return (DataTemplate)GetValue(ShowRemindersTemplateProperty); }
            set { SetValue(ShowRemindersTemplateProperty, value); }
        }
        #region VisualIntervalGroupStyles

        /// <summary>
        /// Gets or sets a collection of <see cref="IntervalGroupStyle"/>.
        /// </summary>
        public IntervalGroupStyleCollection VisualIntervalGroupStyles
        {
            get { return (IntervalGroupStyleCollection)GetValue(VisualIntervalGroupStylesProperty); }
            set { SetValue(VisualIntervalGroupStylesProperty, value); }
        }
        #endregion VisualIntervalGroupStyles
        #region ViewStyleSelector

        /// <summary>
        /// Gets or sets the <see cref="C1.Xaml.Schedule.C1StyleSelector"/> for each view type.
        /// </summary>
        public C1StyleSelector ViewStyleSelector
        {
            get { return (C1StyleSelector)GetValue(ViewStyleSelectorProperty); }
            set { SetValue(ViewStyleSelectorProperty, value); }
        }
        #endregion ViewStyleSelector

        #region Internals

        private void SynchScrollBarWithScheduler()
        {
        }

        #endregion Internals
        #region Loop navigation

        /// <summary>
        /// Rebuilds the navigation state from the template. It runs DisposeScrolling first so
        /// handlers from an earlier template are not attached twice. It then seeds three view
        /// models around _currView and hands them to the flip view. Visual intervals are rebuilt at
        /// the end.
        /// </summary>
        private void InitializeScrolling()
        {
            DisposeScrolling(false);
            // Only horizontal translation is delivered to the manipulation overrides below;
            // vertical scrolling is handled per ScrollViewer in OnManipulationDelta.
            ManipulationMode = ManipulationModes.TranslateX;

            _flipView = GetTemplateChild("PART_FlipView") as ItemsControl;
            if (_flipView != null)
            {
                // add all three
                _views.Clear();
                if (_views.Count < 3)
                {
                    // _curViewIndex keeps the current view in its slot. Slots are ordered so that
                    // GetPrevIndex and GetNextIndex find the right neighbours. Index 0 gives [cur,
                    // next, prev], where the previous of 0 is 2 and the next is 1. Index 2 gives
                    // [next, prev, cur], where the previous of 2 is 1 and the next is 0. Any other
                    // value gives [prev, cur, next].
                    if (_curViewIndex == 0 || _curViewIndex == 2)
                    {
                        var prevView = new MisaViarViewModel(this, MisaViarViewModel.ViewModelType.Previous);
                        var nextView = new MisaViarViewModel(this, MisaViarViewModel.ViewModelType.Next);
                        if (_curViewIndex == 0)
                        {
                            _views.Add(_currView);
                            _views.Add(nextView);
                            _views.Add(prevView);
                        }
                        else
                        {
                            _views.Add(nextView);
                            _views.Add(prevView);
                            _views.Add(_currView);
                        }
                    }
                    else
                    {
                        var prevView = new MisaViarViewModel(this, MisaViarViewModel.ViewModelType.Previous);
                        var nextView = new MisaViarViewModel(this, MisaViarViewModel.ViewModelType.Next);

                        _views.Add(prevView);
                        _views.Add(_currView);
                        _views.Add(nextView);
                    }

                    // Marks the slot index as consumed; the next call to InitializeScrolling uses
                    // the middle-slot layout unless the index is set again.
                    _curViewIndex = -1;
                }

                _flipView.ItemsSource = _views;
                _flipView.ApplyTemplate();
                // The loop panel may not exist yet. _flipView_Loaded fetches it again and attaches
                // the selection and prepare-element handlers once the panel is created.
                _flipView.Loaded += _flipView_Loaded;

                // wait until flipview loads
                _loopPanel = _flipView.ItemsPanelRoot as C1LoopPanel;
            }
            else if (_views.Count > 1)
            {
                _views.Clear();
                _views.Add(_currView);
            }

            // initialize scroll viewers
            InitializeScrollViewers();

            // Called with false, unlike the asynchronous rebuild queued by CallRebuildAsync.
            RebuildVisualIntervals(false);
        }
        /// <summary>
        /// Walks the visual tree under element (or the whole control) and registers each
        /// ScrollViewer not yet known. Registration hooks ViewChanged and a one-shot SizeChanged.
        /// Viewers whose Height equals AllDayAreaHeight are skipped, so they never take part in
        /// offset syncing. After registration, the first visible time is applied and all viewers
        /// are aligned with the current view's viewer.
        /// </summary>
        private void InitializeScrollViewers(UIElement element = null)
        {
            System.Collections.Generic.IList<DependencyObject> list = new System.Collections.Generic.List<DependencyObject>();
            VTreeHelper.GetChildrenOfType(element ?? this, typeof(ScrollViewer), ref list);
            foreach (ScrollViewer sv in list)
            {
                if (sv.Height != AllDayAreaHeight && !_scrollViewers.Contains(sv))
                {
                    sv.ViewChanged += sv_ViewChanged;
                    sv.SizeChanged += sv_SizeChanged;
                    _scrollViewers.Add(sv);
                    // A viewer bound to the current view means the current view's content has just
                    // been realised, so the first-visible-time scroll must be applied to it.
                    if (sv.DataContext == _currView) // first time
                    {
                        _needHonorFirstVisibleTime = true;
                    }
                }
            }

            HonorFirstVisibleTime();
            SyncScrollViewers();
        }
        /// <summary>
        /// One-shot handler: it unsubscribes on the first size change, then re-aligns offsets,
        /// because ChangeView before the first layout may not reach the target offset.
        /// </summary>
        void sv_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ((ScrollViewer)sender).SizeChanged -= sv_SizeChanged;
            SyncScrollViewers();
        }

        /// <summary>
        /// Needs at least two registered viewers to have anything to align. It uses the first
        /// viewer whose DataContext is the current view as the source.
        /// </summary>
        private void SyncScrollViewers()
        {
            if (_scrollViewers.Count < 2)
            {
                return;
            }

            foreach (var sv in _scrollViewers)
            {
                if (sv.DataContext == _currView)
                {
                    SyncScrollPositions(sv);
                    break;
                }
            }
        }

        /// <summary>
        /// Detaches every handler this part attaches and empties _views, _scrollViewers and the
        /// loop panel's children. BeginUpdate is called on each view model before it is dropped.
        /// The full argument is not read here.
        /// </summary>
        private void DisposeScrolling(bool full)
        {
            if (_flipView != null)
            {
                _flipView.Loaded -= _flipView_Loaded;
                _flipView.ItemsSource = null;
            }
            foreach (var v in _views)
            {
                v.BeginUpdate();
            }

            _views.Clear();

            if (_loopPanel != null)
            {
                _loopPanel.PrepareElement -= OnLoopPanelPrepareElement;
                _loopPanel.SelectionChanged -= OnLoopPanelSelectionChaged;
                _loopPanel.Children.Clear();
                _loopPanel = null;
            }

            foreach (ScrollViewer sv in _scrollViewers)
            {
                sv.ViewChanged -= sv_ViewChanged;
                sv.SizeChanged -= sv_SizeChanged;
            }

            _scrollViewers.Clear();
        }

        /// <summary>
        /// Only the current view's viewers or the time ruler's viewer drive syncing, so scrolling
        /// an off-screen neighbour never moves the visible view.
        /// </summary>
        void sv_ViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
        {
            ScrollViewer scrollViewer = sender as ScrollViewer;
            if (scrollViewer != null)
            {
                if (scrollViewer.DataContext == _currView || scrollViewer.Content is TimeRuler)
                {
                    SyncScrollPositions(scrollViewer);
                }
            }
        }

        /// <summary>
        /// Copies the source's horizontal and vertical offsets to every other registered viewer of
        /// the same ActualHeight, with animation disabled. The _syncingScrollPositions flag blocks
        /// re-entry from ViewChanged events raised while the loop runs. Nothing happens before the
        /// loop panel is known or with fewer than two viewers.
        /// </summary>
        private void SyncScrollPositions(ScrollViewer source)
        {
            if (source != null && _loopPanel != null && !_syncingScrollPositions && _scrollViewers.Count > 1)
            {
                _syncingScrollPositions = true;
                foreach (ScrollViewer scrollViewer in _scrollViewers)
                {
                    if (scrollViewer != source && scrollViewer.ActualHeight == source.ActualHeight)
                    {
                        // A time ruler whose extent differs from the source is resized to the
                        // source's ExtentHeight, so both have the same scroll range and the
                        // ruler's hours stay aligned with the time slots.
                        if (scrollViewer.ExtentHeight != source.ExtentHeight && scrollViewer.Content is TimeRuler)
                        {
                            (scrollViewer.Content as TimeRuler).Height = source.ExtentHeight;
                        }
                        scrollViewer.ChangeView(source.HorizontalOffset, source.VerticalOffset, null, true);
                    }
                }

                _syncingScrollPositions = false;
            }
        }

        /// <summary>
        /// One-shot handler for the flip view's Loaded event. Existing loop-panel handlers are
        /// removed first so the lambda below never subscribes them twice.
        /// </summary>
        void _flipView_Loaded(object sender, RoutedEventArgs e)
        {
            _flipView.Loaded -= _flipView_Loaded;

            if (_loopPanel != null)
            {
                _loopPanel.SelectionChanged -= OnLoopPanelSelectionChaged;
                _loopPanel.PrepareElement -= OnLoopPanelPrepareElement;
            }

            Action clickAction = () =>
            {
                _loopPanel = _flipView.ItemsPanelRoot as C1LoopPanel;
                if (_loopPanel != null)
                {
                    _loopPanel.SelectionChanged += OnLoopPanelSelectionChaged;
                    _loopPanel.PrepareElement += OnLoopPanelPrepareElement;
                }
                // Scroll viewers are collected here only if none were found yet, or if the only
                // one found so far hosts the time ruler. Otherwise OnLoopPanelPrepareElement has
                // already registered those in the views.
                if (_scrollViewers.Count == 0 || (_scrollViewers.Count == 1 && _scrollViewers[0].Content is TimeRuler))
                {
                    InitializeScrollViewers();
                }
            };

            // ItemsPanelRoot may still be null right after Loaded, so the attach step is deferred
            // to a later dispatcher pass instead of finding no panel.
            if (_flipView.ItemsPanelRoot == null)
            {
                this.C1BeginInvoke(clickAction);
                return;
            }

            clickAction();
        }

        private void OnLoopPanelPrepareElement(object sender, PrepareElementEventArgs args)
        {
            // Each element the loop panel prepares gets its ScrollViewers registered; duplicates
            // are filtered inside InitializeScrollViewers.
            InitializeScrollViewers(args.Element);
        }

        private void OnLoopPanelSelectionChaged(object sender, object args)
        {
            var curIndex = _loopPanel.SelectedIndex;
            OnLoopPanelSelectionChaged(curIndex);
        }

        /// <summary>
        /// Reassigns roles after the loop panel settles on slot curIndex. For example, curIndex 0
        /// makes slot 0 Current, slot 2 Previous and slot 1 Next. _isUpdating is held true while
        /// the roles and visible dates change.
        /// </summary>
        private void OnLoopPanelSelectionChaged(int curIndex)
        {
            _isUpdating = true;
            MisaViarViewModel currview = _views[curIndex];
            currview.ViewType = MisaViarViewModel.ViewModelType.Current;
            _currView = currview;
            // Keeps the control's own _visibleDates list equal to the newly current view's dates
            // before the neighbours are updated from it.
            CopyDateList(_visibleDates, _currView.VisibleDates);
            MisaViarViewModel prevview = _views[GetPrevIndex(curIndex)];
            prevview.ViewType = MisaViarViewModel.ViewModelType.Previous;
            MisaViarViewModel nextview = _views[GetNextIndex(curIndex)];
            nextview.ViewType = MisaViarViewModel.ViewModelType.Next;

            UpdateVisibleDatesInViews();
            // The first-visible-time scroll is only for the first display; after navigation the
            // synced scroll offsets are kept instead.
            _needHonorFirstVisibleTime = false;

            // A neighbour is rebuilt only when its first group has no intervals, or its first
            // interval does not start on its first visible date. For example, after moving forward
            // a week, a neighbour still showing the old week's intervals fails the date check and
            // is rebuilt. This assumes VisibleGroupItems has at least one entry.
            if (prevview.VisibleGroupItems[0].VisualIntervals.Count == 0 ||
                prevview.VisibleGroupItems[0].VisualIntervals[0].StartTime.Date != prevview.VisibleDates[0])
            {
                prevview.RebuildVisualIntervals();
            }

            if (nextview.VisibleGroupItems[0].VisualIntervals.Count == 0 ||
                nextview.VisibleGroupItems[0].VisualIntervals[0].StartTime.Date != nextview.VisibleDates[0])
            {
                nextview.RebuildVisualIntervals();
            }

            _isUpdating = false;

            // load remaining views
            MisaViar_LayoutUpdated(null, null);

            UpdateHasVisibleAppointments();
            CoverPanesDirty(false);
        }

        /// <summary>
        /// Wraps forward over the three slots: 0 to 1, 1 to 2, 2 to 0.
        /// </summary>
        int GetNextIndex(int index)
        {
            int retval = index + 1;
            if (retval > 2)
            {
                retval = 0;
            }
            return retval;
        }

        /// <summary>
        /// Wraps backward over the three slots: 2 to 1, 1 to 0, 0 to 2.
        /// </summary>
        int GetPrevIndex(int index)
        {
            int retval = index - 1;
            if (retval < 0)
            {
                retval = 2;
            }
            return retval;
        }

        #endregion Loop navigation
        #region MouseWheel
        /// <summary>
        /// Wheel navigation applies only while the month style is active; base handling runs in
        /// every case.
        /// </summary>
        protected override void OnPointerWheelChanged(PointerRoutedEventArgs e)
        {
            if (Style == MonthStyle)
            {
                double delta = e.GetCurrentPoint(null).Properties.MouseWheelDelta;
                if (_loopPanel != null)
                {
                    // A positive delta (wheel rolled away from the user) moves to the previous
                    // period; zero or a negative delta moves to the next.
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
                    // Without a loop panel the start time is shifted by whole wheel notches of 120
                    // units. For example, a delta of 120 with a 7-day SmallStartTimeChange gives
                    // -7 days, and -240 gives +14 days. A delta of 60 truncates to 0 notches and
                    // shifts nothing.
                    TimeSpan ts = TimeSpan.FromDays(-SmallStartTimeChange.Days * (int)(delta / 120));
                    ShiftStartTime(ts);
                }
            }
            base.OnPointerWheelChanged(e);
        }

        #endregion MouseWheel

        #region Gesture support

        protected override void OnManipulationCompleted(ManipulationCompletedRoutedEventArgs e)
        {
            if (_loopPanel != null)
            {
                // Re-enables swiping between periods, which OnManipulationDelta turns off while a
                // touch drag scrolls content.
                _loopPanel.CanMove = true;
            }
            base.OnManipulationCompleted(e);
        }

        /// <summary>
        /// Lets a touch drag scroll the ScrollViewer under the finger before the loop panel turns
        /// it into navigation. This is skipped while the panel is already looping between periods.
        /// The viewer is the original source itself or its nearest ScrollViewer ancestor within
        /// this control.
        /// </summary>
        protected override void OnManipulationDelta(ManipulationDeltaRoutedEventArgs e)
        {
            if (e.PointerDeviceType == PointerDeviceType.Touch && !e.Handled)
            {
                if (_loopPanel == null || !_loopPanel.IsLooping)
                {
                    var element = e.OriginalSource as DependencyObject;
                    if (element != null)
                    {
                        var sv = element as ScrollViewer ?? VTreeHelper.GetParentOfType(element, typeof(ScrollViewer), this) as ScrollViewer;
                        if (sv != null)
                        {
                            // Offsets move opposite to the finger, so dragging down by 30 pixels
                            // lowers VerticalOffset by 30 and shows earlier content.
                            double? newVerticalOffset = sv.VerticalOffset - e.Delta.Translation.Y;
                            double? newHorizontalOffset = sv.HorizontalOffset - e.Delta.Translation.X;
                            // With horizontal scrolling disabled, the horizontal offset is never
                            // changed. A mostly horizontal drag also leaves the vertical offset
                            // alone, so the gesture is left for period navigation.
                            if (sv.HorizontalScrollBarVisibility == ScrollBarVisibility.Disabled)
                            {
                                if (Math.Abs(e.Delta.Translation.X) > Math.Abs(e.Delta.Translation.Y))
                                {
                                    newVerticalOffset = null;
                                }
                                newHorizontalOffset = null;
                            }
                            // If the viewer actually moved, loop movement is blocked until the
                            // manipulation completes and the event is marked handled. Otherwise
                            // the event falls through unhandled.
                            bool changed = sv.ChangeView(newHorizontalOffset, newVerticalOffset, null, true);
                            if (changed)
                            {
                                if (_loopPanel != null)
                                {
                                    _loopPanel.CanMove = false;
                                }
                                e.Handled = true;
                                base.OnManipulationDelta(e);
                                return;
                            }
                        }
                    }
                }
            }
            base.OnManipulationDelta(e);
        }

        #endregion Gesture support
        #region Public Interface
        /// <summary>
        /// Gets or sets MisaViar settings.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MisaViar.Settings", "Gets or sets MisaViar settings.")]
        public MisaViarSettings Settings // never null
        {
            get { return (MisaViarSettings)GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }

        private static void OnSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnSettingsChanged(e);
        }

        private void OnSettingsChanged(DependencyPropertyChangedEventArgs e)
        {
            // Enforces the non-null guarantee on Settings: clearing it or setting null stores a
            // fresh default instance, which re-enters this callback with a non-null value.
            if (e.NewValue == null)
            {
                SetValue(SettingsProperty, new MisaViarSettings());
            }
        }
        #region Calendar Helper

        /// <summary>
        /// Gets or sets the <see cref="CalendarHelper"/> object which provides calendar-dependant properties.
        /// </summary>
        [C1Category("Calendar")]
        [C1Description("MisaViar.CalendarHelper", "Gets or sets the CalendarHelper object which provides calendar-dependant properties.")]
        public CalendarHelper CalendarHelper
        {
            get { return (CalendarHelper)GetValue(CalendarHelperProperty); }
            set { SetValue(CalendarHelperProperty, value); }
        }

        /// <summary>
        /// A change of WeekStart clears the local VisualStartTime value, so the visible range no
        /// longer keeps a start computed for the old first weekday. A change of Culture refreshes
        /// culture-dependent defaults and group names. Any property change queues a rebuild.
        /// </summary>
        void CalendarHelper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            {
                if (e.PropertyName == "WeekStart")
                {
                    ClearValue(VisualStartTimeProperty);
                }

                if (e.PropertyName == "Culture")
                {
                    RefreshCalendarDependantValues();
                    _currView.RefreshGroupNames();
                }
            }
            CallRebuildAsync();
        }

        /// <summary>
        /// Queues RebuildVisualIntervals(true) on the dispatcher through BeginInvokeOnce, only
        /// after the control is loaded and when no rebuild is in progress. The queued action clears
        /// _rebuildOp before rebuilding.
        /// </summary>
        void CallRebuildAsync()
        {
            if (IsLoaded && !_rebuildingIntervals)
            {
                Action rebuildAction = () =>
                {
                    _rebuildOp = null;
                    RebuildVisualIntervals(true);
                };

                BeginInvokeOnce(rebuildAction);
            }
        }

        /// <summary>
        /// Re-creates the default categories, labels and statuses and re-applies the time format,
        /// which all depend on the helper's culture.
        /// </summary>
        void RefreshCalendarDependantValues()
        {
            _dataStorage.CategoryStorage.Categories.RefreshDefaults();
            _dataStorage.LabelStorage.Labels.RefreshDefaults();
            _dataStorage.StatusStorage.Statuses.RefreshDefaults();
            OnTimeFormatChanged();
        }

        private static void OnCalendarHelperChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnCalendarHelperChanged(e);
        }

        /// <summary>
        /// Unhooks and deactivates the previous helper. A null helper with no binding is replaced
        /// by a default one built from DataStorage.Info. Otherwise the new helper is adopted and
        /// Start and End are reconciled with it.
        /// </summary>
        private void OnCalendarHelperChanged(DependencyPropertyChangedEventArgs e)
        {
            var vcal = e.OldValue as CalendarHelper;
            if (vcal != null)
            {
                vcal.Deactivate();
                vcal.PropertyChanged -= CalendarHelper_PropertyChanged;
            }

            if (CalendarHelper == null && GetBindingExpression(CalendarHelperProperty) == null)
            {
                // Re-enters this callback with the new helper, which does the setup below;
                // returning avoids doing it twice.
                SetValue(CalendarHelperProperty, new CalendarHelper(DataStorage.Info));
                return;
            }

            var helper = CalendarHelper;
            if (helper != null)
            {
                helper.SetOwner(this);
                ClearValue(VisualStartTimeProperty);
                // A locally set Start or End wins and is pushed into the helper. Otherwise the
                // control takes the helper's FirstDate or LastDate.
                if (ReadLocalValue(StartProperty) != DependencyProperty.UnsetValue)
                {
                    helper.FirstDate = Start;
                }
                else
                {
                    Start = helper.FirstDate;
                }

                if (ReadLocalValue(EndProperty) != DependencyProperty.UnsetValue)
                {
                    helper.LastDate = End;
                }
                else
                {
                    End = helper.LastDate;
                }

                RefreshCalendarDependantValues();
                CallRebuildAsync();
                // Subscribed last so the FirstDate and LastDate assignments above do not run
                // CalendarHelper_PropertyChanged during setup.
                helper.PropertyChanged += CalendarHelper_PropertyChanged;
            }
        }
        #endregion Calendar Helper

        #region Header formats

        /// <summary>
        /// Gets or sets format string used to display day header in a Day view.
        /// </summary>
        [DefaultValue("dddd MMM d")]
        [C1Category("Calendar")]
        [C1Description("MisaViar.DayViewDayHeaderFormat", "Gets or sets format string used to display day header in a Day view.")]
        public string DayViewDayHeaderFormat
        {
            get { return (string)GetValue(DayViewDayHeaderFormatProperty); }
            set { SetValue(DayViewDayHeaderFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets format string used to display day header in a Week view.
        /// </summary>
        [C1Category("Calendar")]
        [C1Description("MisaViar.WeekViewDayHeaderFormat", "Gets or sets format string used to display day header in a Week view.")]
        [DefaultValue("D")]
        public string WeekViewDayHeaderFormat
        {
            get { return (string)GetValue(WeekViewDayHeaderFormatProperty); }
            set { SetValue(WeekViewDayHeaderFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets format string used to display month name in a day headers of a Month view.
        /// </summary>
        [DefaultValue("MMMM")]
        [C1Category("Calendar")]
        [C1Description("MisaViar.MonthViewDayHeaderMonthFormat", "Gets or sets format string used to display month name in a day headers of a Month view.")]
        public string MonthViewDayHeaderMonthFormat
        {
            get { return (string)GetValue(MonthViewDayHeaderMonthFormatProperty); }
            set { SetValue(MonthViewDayHeaderMonthFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets format string used to display day name in a day headers of a Month view.
        /// </summary>
        [DefaultValue("%d")]
        [C1Category("Calendar")]
        [C1Description("MisaViar.MonthViewDayHeaderDayFormat", "Gets or sets format string used to display day name in a day headers of a Month view.")]
        public string MonthViewDayHeaderDayFormat
        {
            get { return (string)GetValue(MonthViewDayHeaderDayFormatProperty); }
            set { SetValue(MonthViewDayHeaderDayFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets format string used to display day names in a Month view header.
        /// </summary>
        [DefaultValue("dddd")]
        [C1Category("Calendar")]
        [C1Description("MisaViar.MonthViewHeaderFormat", "Gets or sets format string used to display day names in a Month view header.")]
        public string MonthViewHeaderFormat
        {
            get { return (string)GetValue(MonthViewHeaderFormatProperty); }
            set { SetValue(MonthViewHeaderFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets time format string used to display time ruler.
        /// </summary>
        [DefaultValue("")]
        [C1Category("Calendar")]
        [C1Description("MisaViar.TimeFormat", "Gets or sets time format string used to display time ruler.")]
        public string TimeFormat
        {
            get { return (string)GetValue(TimeFormatProperty); }
            set { SetValue(TimeFormatProperty, value); }
        }

        /// <summary>
        /// Forwards to the instance OnTimeFormatChanged, which RefreshCalendarDependantValues also
        /// calls after a culture change.
        /// </summary>
        static void OnTimeFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnTimeFormatChanged();
        }
        #endregion Header formats
        #endregion Public Interface
    }
}
