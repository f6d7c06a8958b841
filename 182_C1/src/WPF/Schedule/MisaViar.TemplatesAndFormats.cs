/*
 * Provides the templates, formats, scrolling and calendar wiring of the schedule control. When a
 * template, Settings or CalendarHelper value is null or unset, a default replaces it, so readers
 * never get null. InitializeScrolling finds the template's scroll bars and scroll viewers and
 * hooks them up. Their scroll, wheel and touch-drag handlers turn input into routed commands or
 * time shifts, then call SynchScrollBarWithScheduler to move the thumb back to match the control.
 * _synchingWithScheduler is raised while that happens so the scroll handlers ignore their own
 * echoes. CalendarHelper changes re-link a weak listener, align Start and End, and queue one
 * dispatcher rebuild of the visual intervals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.ComponentModel;
using C1.WPF.Schedule.Theming;
using C1.WPF.Core;
using C1.Util.Localization;
using System.Windows.Threading;


namespace C1.WPF.Schedule
{
	public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable, ICalendarHelperOwner, IWeakEventListener
	{
		#region public

        #region public dependency properties

        #region templates


        /// <summary>
        /// Gets or sets a custom <see cref="DataTemplate"/> to use to display SchedulerGroupItem.
        /// </summary>
        [C1Category("View")]
        [C1Description("MisaViar.GroupHeaderTemplate",
            "Gets or sets a DataTemplate that defines a UI representation of the SchedulerGroupItem header.")]
        public DataTemplate GroupHeaderTemplate
        {
            get
            {
                return (DataTemplate)GetValue(GroupHeaderTemplateProperty);
            }
            set
            {
                SetValue(GroupHeaderTemplateProperty, value);
            }
        }

        /// <summary>
        /// Replaces a null or unset value with the GroupHeaderTemplate held in schedulerResources,
        /// so clearing the property falls back to that template instead of leaving the header with
        /// no template. Any other value, including a user template, passes through unchanged.
        /// </summary>
        private static object CoerceGroupHeaderTemplate(DependencyObject d,
                    object baseValue)
        {
            if (baseValue == null ||
                baseValue == DependencyProperty.UnsetValue)
            {
                return ((MisaViar)d).schedulerResources.GroupHeaderTemplate;
            }

            return baseValue;
        }

        /// <summary>
        /// Gets or sets a custom <see cref="DataTemplate"/> to use to display edit appointment dialog.
        /// </summary>
        [C1Category("View")]
        [C1Description("MisaViar.EditAppointmentTemplate",
            "Gets or sets a DataTemplate that defines a UI for the Edit Appointment dialog.")]
        public DataTemplate EditAppointmentTemplate
        {
            get
            {
                return (DataTemplate)GetValue(EditAppointmentTemplateProperty);
            }
            set
            {
                SetValue(EditAppointmentTemplateProperty, value);
            }
        }

        /// <summary>
        /// Same fallback rule as the group header: a null or unset value is swapped for
        /// schedulerResources.EditAppointmentTemplate, so the edit dialog always has a template to
        /// show.
        /// </summary>
        private static object CoerceEditAppointmentTemplate(DependencyObject d,
            object baseValue)
        {
            if (baseValue == null ||
                baseValue == DependencyProperty.UnsetValue)
            {
                return ((MisaViar)d).schedulerResources.EditAppointmentTemplate;
            }

            return baseValue;
        }

        /// <summary>
        /// Gets or sets a custom <see cref="DataTemplate"/> to use to display edit recurrence dialog.
        /// </summary>
        [C1Category("View")]
        [C1Description("MisaViar.EditRecurrenceTemplate", 
            "Gets or sets a DataTemplate that defines a UI for the Edit Recurrence dialog.")]
        public DataTemplate EditRecurrenceTemplate
        {
            get
            {
                return (DataTemplate)GetValue(EditRecurrenceTemplateProperty);
            }
            set
            {
                SetValue(EditRecurrenceTemplateProperty, value);
            }
        }

        /// <summary>
        /// Null or unset falls back to schedulerResources.EditRecurrenceTemplate; any other value
        /// is kept as given.
        /// </summary>
        private static object CoerceEditRecurrenceTemplate(DependencyObject d,
            object baseValue)
        {
            if (baseValue == null ||
                baseValue == DependencyProperty.UnsetValue)
            {
                return ((MisaViar)d).schedulerResources.EditRecurrenceTemplate;
            }

            return baseValue;
        }

        /// <summary>
        /// Gets or sets a custom <see cref="DataTemplate"/> to use to display show reminders dialog.
        /// </summary>
        [C1Category("View")]
        [C1Description("MisaViar.ShowRemindersTemplate", 
            "Gets or sets a DataTemplate that defines a UI for the Show Reminders dialog.")]
        public DataTemplate ShowRemindersTemplate
        {
            get
            {
                return (DataTemplate)GetValue(ShowRemindersTemplateProperty);
            }
            set
            {
                SetValue(ShowRemindersTemplateProperty, value);
            }
        }

        /// <summary>
        /// Null or unset falls back to schedulerResources.ShowRemindersTemplate; any other value is
        /// kept as given.
        /// </summary>
        private static object CoerceShowRemindersTemplate(DependencyObject d,
            object baseValue)
        {
            if (baseValue == null ||
                baseValue == DependencyProperty.UnsetValue)
            {
                return ((MisaViar)d).schedulerResources.ShowRemindersTemplate;
            }

            return baseValue;
        }

        /// <summary>
        /// Gets or sets a custom <see cref="DataTemplate"/> to use to display select dialog for resources, contacts and status.
        /// </summary>
        [C1Category("View")]
        [C1Description("MisaViar.SelectFromListTemplate",
            "Gets or sets a DataTemplate that defines a UI for Select Resources, Select Categories and Select Contacts dialogs.")]
        public DataTemplate SelectFromListTemplate
        {
            get
            {
                return (DataTemplate)GetValue(SelectFromListTemplateProperty);
            }
            set
            {
                SetValue(SelectFromListTemplateProperty, value);
            }
        }

        /// <summary>
        /// Null or unset falls back to schedulerResources.SelectFromListTemplate. One template
        /// serves the resource, category and contact selection dialogs.
        /// </summary>
        private static object CoerceSelectFromListTemplate(DependencyObject d,
            object baseValue)
        {
            if (baseValue == null ||
                baseValue == DependencyProperty.UnsetValue)
            {
                return ((MisaViar)d).schedulerResources.SelectFromListTemplate;
            }

            return baseValue;
        }

        #endregion templates

        #region visual styles override

        /// <summary>
        /// Gets or sets custom set of visual interval group styles to use while displaying.
        /// </summary>
        /// <remarks>
        /// Null by default.
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IntervalGroupStyleCollection VisualIntervalGroupStyles
        {
            get
            {
                return (IntervalGroupStyleCollection)GetValue(VisualIntervalGroupStylesProperty);
            }
            set
            {
                SetValue(VisualIntervalGroupStylesProperty, value);
            }
        }

        #endregion visual styles override

        #region ViewStyleSelector

        /// <summary>
        /// Gets or sets an object used for providing different visual styles based on current view.
        /// </summary>
        public StyleSelector ViewStyleSelector
        {
            get
            {
                return (StyleSelector)GetValue(ViewStyleSelectorProperty);
            }
            set
            {
                SetValue(ViewStyleSelectorProperty, value);
            }
        }

        #endregion ViewStyleSelector

        #endregion public dependency properties

        #region overrides

        /// <summary>
        /// The string key "C1.WPF.C1Window" is checked before the C1Window type key, so a
        /// string-keyed entry wins when both exist. Returns null when the theme argument is null or
        /// contains neither key.
        /// </summary>
        private Style GetC1WindowStyle(ResourceDictionary theme)
        {
            if (theme != null)
            {
                if (theme.Contains("C1.WPF.C1Window"))
                {
                    return (Style)Theme["C1.WPF.C1Window"];
                }
                else if (theme.Contains(typeof(C1Window)))
                {
                    return (Style)Theme[typeof(C1Window)];
                }
            }

            return null;
        }

        #endregion
        /// <summary>
        /// Attached to every templated ScrollViewer with handledEventsToo, so it runs even after an
        /// inner control has marked the wheel event handled. It acts only when the sender's
        /// horizontal scroll bar is visible. Then the wheel either steps between groups or scrolls
        /// sideways. Otherwise the event is left alone.
        /// </summary>
        private void sv_MouseWheel(object sender, RoutedEventArgs args)
        {
            MouseWheelEventArgs e = args as MouseWheelEventArgs;
            ScrollViewer sv = sender as ScrollViewer;

            if (sv != null)
            {
                FrameworkElement orig = e.OriginalSource as FrameworkElement;
                // find whether sender has another scrollbar in e.OriginalSource
                // if so - check if this scrollbar is scrollable and, if it is - let it scroll instead.
                // By default, sender is an outer scrollbar
                if (orig != null)
                {
                    // If the pointer is over a different, nested ScrollViewer that shows a scroll
                    // bar and has more content than fits, the method returns early. That lets the
                    // inner viewer take the wheel instead of the outer one.
                    ScrollViewer inner = VTreeHelper.GetParentOfType(orig, typeof(ScrollViewer)) as ScrollViewer;
                    if (inner != null && inner != sv)
                    {
                        if ((inner.ComputedVerticalScrollBarVisibility == System.Windows.Visibility.Visible ||
                          inner.ComputedHorizontalScrollBarVisibility == System.Windows.Visibility.Visible) &&
                            (inner.ExtentHeight > inner.ViewportHeight || inner.ExtentWidth > inner.ViewportWidth))
                        {
                            return;
                        }
                    }
                }

                double delta = e.Delta;
                if (sv.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
                {
                    // Group navigation by wheel needs all of these: the timeline style, the
                    // setting turned on, and an enabled group scroll bar. Otherwise the wheel
                    // falls through to plain horizontal scrolling.
                    if (Style == TimeLineStyle && Settings.UseMouseWheelForGroupNavigation &&
                        _groupScrollBar != null && _groupScrollBar.IsEnabled)
                    {
                        RoutedCommand rc = null;
                        // A negative delta (wheel rolled toward the user) moves to the next group
                        // and a positive delta to the previous one, matching the direction of
                        // ordinary scrolling.
                        rc = delta < 0 ? NavigateToNextGroupCommand : NavigateToPreviousGroupCommand;
                        // Raising the flag makes _groupScrollBar_Scroll ignore scroll events
                        // caused by the command. The resync in the finally block repositions the
                        // group thumb even if the command throws.
                        _synchingWithScheduler = true;
                        try
                        {
                            rc.Execute(null, this);
                        }
                        finally
                        {
                            SynchScrollBarWithScheduler(_groupScrollBar);
                        }

                        e.Handled = true;
                        return;
                    }
                    else
                    {
                        // The wheel delta is used directly as a pixel offset, clamped to
                        // 0..ScrollableWidth. Example: offset 50 and delta 120 gives -70, which is
                        // clamped to 0.
                        double offset = sv.HorizontalOffset - delta;
                        if (offset > sv.ScrollableWidth)
                            offset = sv.ScrollableWidth;
                        else if (offset < 0)
                            offset = 0;

                        sv.ScrollToHorizontalOffset(offset);
                    }
                }
            }
        }

        /// <summary>
        /// Eventually call corresponding "back" and "forward" commands.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            if (_scrollBar != null)
            {
                double delta = e.Delta;
                // Whole wheel notches become whole days: delta -120 with a one-day
                // SmallStartTimeChange gives -1 * (int)(-1) = +1 day, moving forward. Deltas
                // smaller than 120 in magnitude truncate to zero and shift nothing. Only the Days
                // part of SmallStartTimeChange counts.
                TimeSpan ms = TimeSpan.FromDays(-SmallStartTimeChange.Days * (int)(delta / 120));
                // Raised before the shift so _scrollBar_Scroll ignores any scroll events that come
                // from moving the start time.
                _synchingWithScheduler = true;
                ShiftStartTime(ms);
            }

            base.OnMouseWheel(e);
        }

        #region scrollbar interop

        /// <summary>
        /// Turns a touch drag along the main scroll bar's axis into a change of VisualStartTime. It
        /// works from the start time recorded when the drag began plus the cumulative translation,
        /// so repeated deltas do not pile up rounding errors. Mouse drags are cancelled in
        /// OnDragStarting, and cross-axis swipes are ignored.
        /// </summary>
        void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            if (e.PointerDeviceType == C1PointerDeviceType.Touch &&
                _scrollBar != null && !IsCrossSlide)
            {
                double delta;
                if (_scrollBar.Orientation != Orientation.Vertical)
                {
                    // Converts pixels to days so that dragging the full length of the bar moves by
                    // the number of visible days. Example: 7 visible dates, a 350-pixel bar and a
                    // 100-pixel drag give a delta of 2 days.
                    delta = e.CumulativeTranslation.X * _visibleDates.Count / _scrollBar.ActualWidth;
                }
                else
                {
                    delta = e.CumulativeTranslation.Y * _visibleDates.Count / _scrollBar.ActualHeight;
                }

                DateTime visualStart;
                if (Style == MonthStyle)
                {
                    // Month style snaps to whole weeks: the day count is pushed 3 days away from
                    // zero, truncated, then rounded down to a multiple of 7. Example: delta 4.2
                    // becomes 7.2, then 7, then one week. Delta 3.5 becomes 6.5, then 6, then 0.
                    int days = (int)(delta + Math.Sign(delta) * 3) / 7 * 7;
                    // Subtracting the days makes a drag in the positive direction move the view
                    // back in time, like pulling content along with the finger.
                    visualStart = _initialVisualStartTime.AddDays(-days);
                    TimeSpan ts = visualStart - VisualStartTime;
                    // Skips the assignment while the target is less than a week from the current
                    // start, so small drags do not reset the same week again.
                    if (Math.Abs(ts.TotalDays) < 7)
                        return;
                }
                else
                {
                    // Other styles round toward a whole day once the drag covers about 0.6 of a
                    // day. Example: 0.6 + 0.4 = 1 day, while 0.5 + 0.4 = 0.9 truncates to 0.
                    int days = (int)(delta + Math.Sign(delta)*0.4);
                    visualStart = _initialVisualStartTime.AddDays(-days);
                    if (Math.Abs((visualStart - VisualStartTime).TotalDays) < 1)
                        return;
                }

                // Raised so the scroll bar handler ignores the scroll feedback from setting
                // VisualStartTime.
                _synchingWithScheduler = true;
                VisualStartTime = visualStart;
            }
        }

        /// <summary>
        /// True when the swipe runs across the scroll bar rather than along it, for example a
        /// horizontal swipe on a vertical bar. Such swipes are left to other handlers.
        /// </summary>
        bool IsCrossSlide
        {
            get
            {
                return (_scrollBar.Orientation == Orientation.Vertical &&
                              _direction == C1DragDirection.Horizontal) ||
                         (_scrollBar.Orientation == Orientation.Horizontal &&
                              _direction == C1DragDirection.Vertical);
            }
        }

        /// <summary>
        /// Maps each kind of scroll bar interaction to a start-time command. Types with no case,
        /// such as ThumbTrack, leave rc null and do nothing, so dragging the thumb only takes
        /// effect at ThumbPosition or EndScroll.
        /// </summary>
        private void _scrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            if (_synchingWithScheduler || sender == null)
                return;

            ScrollEventType type = e.ScrollEventType;
            object parameter = null;
            RoutedCommand rc = null;

            switch (type)
            {
                case ScrollEventType.SmallDecrement:
                    rc = DecrementStartTimeSmallCommand;
                    break;

                case ScrollEventType.LargeDecrement:
                    rc = DecrementStartTimeLargeCommand;
                    break;

                case ScrollEventType.SmallIncrement:
                    rc = IncrementStartTimeSmallCommand;
                    break;

                case ScrollEventType.LargeIncrement:
                    rc = IncrementStartTimeLargeCommand;
                    break;

                case ScrollEventType.EndScroll:
                case ScrollEventType.ThumbPosition:
                    rc = SetRelativeStartTimeCommand;
                    // Passes the thumb position as a fraction of the range. Example: with Minimum
                    // 0 and Maximum 1, a thumb at 0.25 passes 0.25.
                    parameter = _scrollBar.Value / (_scrollBar.Maximum - _scrollBar.Minimum);
                    break;

                case ScrollEventType.First:
                    rc = SetRelativeStartTimeCommand;
                    parameter = 0;
                    break;

                case ScrollEventType.Last:
                    rc = SetRelativeStartTimeCommand;
                    parameter = 1;
                    break;
            }

            if (rc != null)
            {
                // The flag blocks re-entry from scroll events raised while the command runs. The
                // finally block recomputes the thumb from the resulting start time even if the
                // command throws.
                _synchingWithScheduler = true;
                try
                {
                    rc.Execute(parameter, this);
                }
                finally
                {
                    SynchScrollBarWithScheduler(_scrollBar);
                }
            }
        }

        private void OnDragStarting(object sender, C1DragStartingEventArgs e)
        {
            // Only touch drags may proceed. Mouse and pen users scroll through the scroll bar and
            // the wheel instead.
            if (e.PointerDeviceType != C1PointerDeviceType.Touch)
                e.Cancel = true;
        }

        private void OnDragStarted(object sender, C1DragStartedEventArgs e)
        {
            // Records the drag axis for IsCrossSlide and the starting VisualStartTime that
            // OnDragDelta offsets from.
            _direction = e.Direction;
            _initialVisualStartTime = VisualStartTime;
        }

        /// <summary>
        /// Maps group scroll bar interactions to next/previous group commands. Page, Home and End
        /// moves pass the strings "Page", "Home" and "End" as the command parameter. A thumb move
        /// passes a signed group count.
        /// </summary>
        void _groupScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            if (_synchingWithScheduler || sender == null)
                return;

            ScrollEventType type = e.ScrollEventType;
            object parameter = null;
            RoutedCommand rc = null;

            switch (type)
            {
                case ScrollEventType.SmallDecrement:
                    rc = NavigateToPreviousGroupCommand;
                    break;

                case ScrollEventType.LargeDecrement:
                    rc = NavigateToPreviousGroupCommand;
                    parameter = "Page";
                    break;

                case ScrollEventType.SmallIncrement:
                    rc = NavigateToNextGroupCommand;
                    break;

                case ScrollEventType.LargeIncrement:
                    rc = NavigateToNextGroupCommand;
                    parameter = "Page";
                    break;

                case ScrollEventType.EndScroll:
                case ScrollEventType.ThumbPosition:
                    int groupIndex = 0;
                    int firstIndex = 0;
                    // Counts the checked groups and finds the zero-based position of the first
                    // visible group among them. Unchecked groups are skipped in both counts.
                    SchedulerGroupItem firstGroupItem = VisibleGroupItems[0];
                    foreach (var gi in GroupItems)
                    {
                        if (gi.IsChecked)
                        {
                            groupIndex++;
                            if (gi == firstGroupItem)
                            {
                                firstIndex = groupIndex - 1;
                            }
                        }
                    }
                    // Turns the count into the number of positions the first visible group can
                    // take beyond the start: checked minus visible, never below 0.
                    groupIndex = Math.Max(groupIndex - VisibleGroupItems.Count, 0);
                    // Example: 10 checked groups with 3 visible gives 7 scrollable positions. A
                    // thumb at 0.5 in a 0..1 range gives index 3. With the first visible group at
                    // position 2, the parameter is 1, meaning move one group forward.
                    int index = (int)(_groupScrollBar.Value * groupIndex / (_groupScrollBar.Maximum - _groupScrollBar.Minimum));
                    parameter = index - firstIndex;
                    // A zero or negative offset selects the previous-group command, and the signed
                    // count is passed through as the parameter.
                    rc = (int)parameter > 0 ? NavigateToNextGroupCommand : NavigateToPreviousGroupCommand;
                    break;

                case ScrollEventType.First:
                    rc = NavigateToPreviousGroupCommand;
                    parameter = "Home";
                    break;

                case ScrollEventType.Last:
                    rc = NavigateToNextGroupCommand;
                    parameter = "End";
                    break;
            }

            if (rc != null)
            {
                _synchingWithScheduler = true;
                try
                {
                    rc.Execute(parameter, this);
                }
                finally
                {
                    SynchScrollBarWithScheduler(_groupScrollBar);
                }
            }
        }

        /// <summary>
        /// Sizes the group scroll bar from the checked groups, then moves its thumb to the current
        /// first visible group.
        /// </summary>
        private void UpdateGroupScrollBar()
        {
            if (_groupScrollBar == null)
                return;

            int groupItemsCount = 0;
            foreach (var group in GroupItems)
            {
                if (group.IsChecked)
                    groupItemsCount++;
            }
            // A count of zero is raised to one so the viewport division below never divides by
            // zero.
            if (groupItemsCount == 0)
                groupItemsCount = 1;

            // The thumb size is the visible share of the checked groups. Example: 3 of 10 checked
            // groups visible gives 0.3.
            _groupScrollBar.ViewportSize = VisibleGroupItems.Count/(double) groupItemsCount;
            // When all checked groups fit within GroupPageSize the range collapses to 0..0, so the
            // thumb cannot move. Otherwise the range is 0..1, which the thumb fractions assume.
            _groupScrollBar.Maximum = groupItemsCount <= GroupPageSize ? 0 : 1d;

            SynchScrollBarWithScheduler(_groupScrollBar);
        }

        private void SynchScrollBarWithScheduler()
        {
            SynchScrollBarWithScheduler(_scrollBar);
        }

        /// <summary>
        /// Places the thumb of either scroll bar at the fraction given by current offset divided by
        /// the largest possible offset. Nothing happens for a null bar, a bar outside the visual
        /// tree, or when there are no visible dates.
        /// </summary>
        private void SynchScrollBarWithScheduler(ScrollBar scrollBar)
        {
            if (scrollBar == null || VisibleDates.Count == 0 ||
                !PlatformIndependent.IsInVisualTree(scrollBar))
                return;

            _synchingWithScheduler = true;
            try
            {
                double value = -1;
                long vst = 0;
                int groupIndex = 0;

                if (scrollBar == _scrollBar)
                {
                    // For the time bar the current offset is the distance, in ticks, from Start to
                    // VisualStartTime.
                    vst = (VisualStartTime - Start).Ticks;
                }
                else
                {
                    int vIndex = 0;
                    // Returns with no visible groups, since the first visible group is needed
                    // below. The finally block still clears the sync flag.
                    if (VisibleGroupItems.Count == 0)
                        return;
                    SchedulerGroupItem firstGroupItem = VisibleGroupItems[0];
                    foreach (var gi in GroupItems)
                    {
                        if (gi.IsChecked)
                        {
                            groupIndex++;
                            if (gi == firstGroupItem)
                            {
                                vIndex = groupIndex - 1;
                            }
                        }
                    }
                    // For the group bar the current offset is the index of the first visible group
                    // among the checked groups. The loop also leaves the total checked count in
                    // groupIndex.
                    vst = vIndex;
                }

                if (vst <= 0)
                {
                    value = 0;
                }
                else
                {
                    long last = 0;
                    if (scrollBar == _scrollBar)
                    {
                        // compute scale using the whole available range
                        DateTime start = Start;
                        DateTime end = End;
                        if (Style == MonthStyle)
                        {
                            // Month style widens the range to whole weeks, from the week holding
                            // Start to the end of the week holding End, so offsets match
                            // week-aligned visual start times.
                            start = DateTimeUtils.GetFirstWeekDate(start, CalendarHelper.WeekStart);
                            end = DateTimeUtils.GetFirstWeekDate(end, CalendarHelper.WeekStart).AddDays(7);
                        }

                        // The largest offset is the range length minus the visible span. Example:
                        // Start Jan 1, End Jan 31 and a 7-day span give 23 days. A view starting
                        // Jan 13 is 12 days in, so the thumb sits at about 0.52.
                        TimeSpan ms = (end - start.Add(VisualTimeSpan));
                        last = ms.Ticks;
                        // The thumb size is the visible days over the total days in the range. It
                        // is only updated here, when the current offset is positive.
                        _scrollBar.ViewportSize = VisibleDates.Count / (double)(end - start).Days;
                    }
                    else
                    {
                        // For groups, the largest offset is the checked count minus the visible
                        // count.
                        last = groupIndex - VisibleGroupItems.Count;
                    }

                    if (last <= 0)
                    {
                        value = 0;
                    }
                    else
                    {
                        value = (double)vst / last;
                    }
                }

                // NaN, infinite and negative fractions are skipped. A fraction above 1 can still
                // reach Value, where the scroll bar's range limits it.
                if (!double.IsNaN(value) && !double.IsInfinity(value) && value >= 0)
                    scrollBar.Value = scrollBar.Minimum + (scrollBar.Maximum - scrollBar.Minimum) * value;
            }
            finally
            {
                // Always cleared here once past the early guard, which ends the echo suppression
                // raised by the callers.
                _synchingWithScheduler = false;
            }
        }

        /// <summary>
        /// (Re)wires every scrolling part of the current template. Existing hooks are removed first
        /// so that repeated calls do not attach handlers twice.
        /// </summary>
        private void InitializeScrolling()
        {
            DisposeScrolling(false);
            // Applying the template first makes sure the named parts can be found by
            // GetTemplateChild.
            this.ApplyTemplate();
            _synchingWithScheduler = false;

            _scrollBar = this.GetTemplateChild("PART_MisaViarScrollBar") as ScrollBar;

            if (_scrollBar != null)
            {
                _scrollBar.Scroll += new ScrollEventHandler(_scrollBar_Scroll);
                SynchScrollBarWithScheduler(_scrollBar);
                // The drag helper follows the scroll bar's axis, so touch drags are tracked along
                // the same direction the bar scrolls.
                C1DragHelperMode mode =
                    _scrollBar.Orientation == Orientation.Vertical
                        ? C1DragHelperMode.TranslateY | C1DragHelperMode.TranslateRailY
                        : C1DragHelperMode.TranslateX | C1DragHelperMode.TranslateRailX;

                _dragHelper = new C1DragHelper(this, mode, GESTURE_THRESHOLD, false, true);
                _dragHelper.DragStarting += OnDragStarting;
                _dragHelper.DragStarted += OnDragStarted;
                _dragHelper.DragDelta += OnDragDelta;
            }

            _groupScrollBar = this.GetTemplateChild("PART_GroupNavigationScrollBar") as ScrollBar;
            if (_groupScrollBar != null)
            {
                _groupScrollBar.Scroll += _groupScrollBar_Scroll;
                // Sizes the group bar and sets its thumb as soon as it is found.
                UpdateGroupScrollBar();
            }

            InitializeScrollViewers();
        }

        /// <summary>
        /// Collects every ScrollViewer below the control and attaches the wheel handler with
        /// handledEventsToo set to true. The list is kept so DisposeScrolling can detach them all
        /// later.
        /// </summary>
        private void InitializeScrollViewers()
        {
            IList<DependencyObject> visualChilds = new List<DependencyObject>();
            VTreeHelper.GetChildrenOfType(this, typeof(ScrollViewer), ref visualChilds);
            foreach (ScrollViewer sv in visualChilds)
            {
                sv.AddHandler(MouseWheelEvent, new RoutedEventHandler(sv_MouseWheel), true);
                _scrollViewers.Add(sv);
            }
            _needHonorFirstVisibleTime = true;
        }

        /// <summary>
        /// Detaches everything InitializeScrolling attached and clears the part references.
        /// </summary>
        private void DisposeScrolling(bool full)
        {
            if (_dragHelper != null)
            {
                _dragHelper.DragStarting -= OnDragStarting;
                _dragHelper.DragStarted -= OnDragStarted;
                _dragHelper.DragDelta -= OnDragDelta;
                _dragHelper.FinalizeHelper();
                _dragHelper = null;
            }

            if (_scrollBar != null)
            {
                _scrollBar.Scroll -= _scrollBar_Scroll;
                _scrollBar = null;
            }

            if (_groupScrollBar != null)
            {
                _groupScrollBar.Scroll -= _groupScrollBar_Scroll;
                _groupScrollBar = null;
            }

            foreach (ScrollViewer sv in _scrollViewers)
            {
                // A new delegate for the same method on the same instance compares equal, so
                // RemoveHandler removes the handler added earlier.
                sv.RemoveHandler(MouseWheelEvent, new RoutedEventHandler(sv_MouseWheel));
            }
            _scrollViewers.Clear();
        }
        #endregion scrollbar interop

        #region MisaViarSettings

        /// <summary>
        /// Gets or sets MisaViar settings.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("MisaViar.Settings",
            "Gets or sets MisaViar settings.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [C1Category("Behavior")]
        public MisaViarSettings Settings
        {
            get
            {
                return (MisaViarSettings)GetValue(SettingsProperty);
            }
            set
            {
                SetValue(SettingsProperty, value);
            }
        }

        private static void OnSettingsChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnSettingsChanged(e);
        }

        private void OnSettingsChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        private static object CoerceSettings(DependencyObject d, object baseValue)
        {
            if (baseValue == null ||
                baseValue == DependencyProperty.UnsetValue)
            {
                // A null or unset value is replaced by a new default settings object. Code such as
                // the wheel handler can therefore read Settings without a null check.
                return new MisaViarSettings();
            }

            return baseValue;
        }
        #endregion MisaViarSettings

        #region ICalendarHelperOwner Members

        /// <summary>
        /// Gets or sets the CalendarHelper object which provides calendar-dependant properties.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Calendar")]
        [C1Description("MisaViar.CalendarHelper", "Gets or sets the CalendarHelper object which provides calendar-dependant properties.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public CalendarHelper CalendarHelper
        {
            get
            {
                return (CalendarHelper)GetValue(CalendarHelperProperty);
            }
            set
            {
                SetValue(CalendarHelperProperty, value);
            }
        }

        /// <summary>
        /// Runs for property changes on the current CalendarHelper. A WeekStart change drops the
        /// local VisualStartTime, since a start aligned to the old week start would no longer line
        /// up. A Culture change refreshes culture-dependent defaults and group names. Every change
        /// queues an interval rebuild.
        /// </summary>
        void CalendarHelper_PropertyChanged(object sender, PropertyChangedEventArgs e)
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
            CallRebuildAsync();
        }

        /// <summary>
        /// Skipped before the control is loaded or while a rebuild is already running. The
        /// dispatcher callback clears _rebuildOp before rebuilding, so later changes can schedule
        /// again.
        /// </summary>
        void CallRebuildAsync()
        {
            if (IsLoaded && !_rebuildingIntervals)
            {
                BeginInvokeOnce(delegate
                {
                    _rebuildOp = null;
                    RebuildVisualIntervals(true);
                });
            }
        }

        /// <summary>
        /// Coalesces requests: while an operation is pending, _rebuildOp is non-null and further
        /// calls do nothing. Example: a WeekStart change followed by a Culture change in the same
        /// dispatcher turn yields a single rebuild.
        /// </summary>
        void BeginInvokeOnce(Action action)
        {
            if (_rebuildOp == null)
            {
                _rebuildOp = Dispatcher.BeginInvoke(action);
            }
        }

        void RefreshCalendarDependantValues()
        {
            // The default categories, labels and statuses are refreshed so their defaults follow
            // the current calendar settings.
            _dataStorage.CategoryStorage.Categories.RefreshDefaults();
            _dataStorage.LabelStorage.Labels.RefreshDefaults();
            _dataStorage.StatusStorage.Statuses.RefreshDefaults();

            // Invalidation makes these text properties re-evaluate their effective values. The
            // time and hour patterns are then rebuilt from the current culture.
            InvalidateProperty(PreviousAppointmentTextProperty);
			InvalidateProperty(NextAppointmentTextProperty);
			InvalidateProperty(EmptyGroupNameProperty);
            OnTimeFormatChanged();
        }

        static void OnCalendarHelperChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnCalendarHelperChanged(e);
        }

        /// <summary>
        /// Swaps the CalendarHelper: detaches and deactivates the old one, then attaches the new
        /// one and aligns it with the control. A null new value is coerced back into a default
        /// helper, which re-enters this method with a non-null value.
        /// </summary>
        void OnCalendarHelperChanged(DependencyPropertyChangedEventArgs e)
        {
            CalendarHelper old = e.OldValue as CalendarHelper;
            if (old != null)
            {
                // The weak listener on the old helper is removed so its further property changes
                // no longer reach this control.
                old.Deactivate();
                PropertyChangedEventManager.RemoveListener(old, this, String.Empty);
            }

            if (CalendarHelper == null)
            {
                CoerceValue(CalendarHelperProperty);
            }
            else
            {
                CalendarHelper calendarHelper = CalendarHelper;
                if (calendarHelper != null)
                {
                    calendarHelper.SetOwner(this);

                    // clear visualstarttime
                    ClearValue(VisualStartTimeProperty);

                    // align start
                    if (ReadLocalValue(StartProperty) != DependencyProperty.UnsetValue)
                    {
                        // A locally set Start on the control wins and is pushed into the helper.
                        // Otherwise the control takes the helper's FirstDate. End follows the same
                        // rule with LastDate.
                        calendarHelper.FirstDate = Start;
                    }
                    else
                    {
                        Start = calendarHelper.FirstDate;
                    }

                    if (ReadLocalValue(EndProperty) != DependencyProperty.UnsetValue)
                    {
                        calendarHelper.LastDate = End;
                    }
                    else
                    {
                        End = calendarHelper.LastDate;
                    }

                    RefreshCalendarDependantValues();
                    CallRebuildAsync();

                    // An empty property name subscribes to every property change of the helper,
                    // through a weak listener so the helper does not keep the control alive.
                    PropertyChangedEventManager.AddListener(CalendarHelper, this, String.Empty);

                    if (CalendarHelperChanged != null)
                    {
                        // ICalendarHelperOwner subscribers are notified after the new helper is
                        // fully wired, with null event arguments.
                        CalendarHelperChanged(this, null);
                    }
                }
            }
        }

        static object CoerceCalendarHelper(DependencyObject d, object baseValue)
        {
            if (baseValue == null || baseValue == DependencyProperty.UnsetValue)
            {
                // The default helper is built from DataStorage.Info.
                return new CalendarHelper(((MisaViar)d).DataStorage.Info);
            }
            return baseValue;
        }

        event EventHandler CalendarHelperChanged;
        /// <summary>
        /// Explicit interface event that forwards subscriptions to the private
        /// CalendarHelperChanged event raised in OnCalendarHelperChanged.
        /// </summary>
        event EventHandler ICalendarHelperOwner.CalendarHelperChanged
        {
            add { CalendarHelperChanged += value; }
            remove { CalendarHelperChanged -= value; }
        }
        #endregion
        #region CalendarHelper delegates

        #region DayViewDayHeaderFormat
        /// <summary>
        /// Gets or sets format string used to display day header in a Day view.
        /// </summary>
        [C1Category("Calendar")]
        [C1Description("MisaViar.DayViewDayHeaderFormat",
            "Gets or sets format string used to display day header in a Day view.")]
        [DefaultValue("dddd MMM d")]
        public string DayViewDayHeaderFormat
        {
            get
            {
                return (string)GetValue(DayViewDayHeaderFormatProperty);
            }
            set
            {
                SetValue(DayViewDayHeaderFormatProperty, value);
            }
        }
        #endregion

        #region WeekViewDayHeaderFormat
        /// <summary>
        /// Gets or sets format string used to display day header in a Week view.
        /// </summary>
        [C1Category("Calendar")]
        [C1Description("MisaViar.WeekViewDayHeaderFormat",
            "Gets or sets format string used to display day header in a Week view.")]
        [DefaultValue("D")] // e.g. April 8, 1973
        public string WeekViewDayHeaderFormat
        {
            get
            {
                return (string)GetValue(WeekViewDayHeaderFormatProperty);
            }
            set
            {
                SetValue(WeekViewDayHeaderFormatProperty, value);
            }
        }
        #endregion

        #region MonthViewDayHeaderMonthFormat
        /// <summary>
        /// Gets or sets format string used to display month name in a day headers of a Month view.
        /// </summary>
        [C1Category("Calendar")]
        [C1Description("MisaViar.MonthViewDayHeaderMonthFormat",
            "Gets or sets format string used to display month name in a day headers of a Month view.")]
        [DefaultValue("MMMM")]
        public string MonthViewDayHeaderMonthFormat
        {
            get
            {
                return (string)GetValue(MonthViewDayHeaderMonthFormatProperty);
            }
            set
            {
                SetValue(MonthViewDayHeaderMonthFormatProperty, value);
            }
        }
        #endregion

        #region MonthViewDayHeaderDayFormat
        /// <summary>
        /// Gets or sets format string used to display day name in a day headers of a Month view.
        /// </summary>
        [C1Category("Calendar")]
        [C1Description("MisaViar.MonthViewDayHeaderDayFormat",
            "Gets or sets format string used to display day name in a day headers of a Month view.")]
        [DefaultValue("%d")] // e.g. 8
        public string MonthViewDayHeaderDayFormat
        {
            get
            {
                return (string)GetValue(MonthViewDayHeaderDayFormatProperty);
            }
            set
            {
                SetValue(MonthViewDayHeaderDayFormatProperty, value);
            }
        }
        #endregion

        #region MonthViewHeaderFormat
        /// <summary>
        /// Gets or sets format string used to display day names in a Month view header.
        /// </summary>
        [C1Category("Calendar")]
        [C1Description("MisaViar.MonthViewHeaderFormat",
            "Gets or sets format string used to display day names in a Month view header.")]
        [DefaultValue("dddd")] // e.g. Sunday
        public string MonthViewHeaderFormat
        {
            get
            {
                return (string)GetValue(MonthViewHeaderFormatProperty);
            }
            set
            {
                SetValue(MonthViewHeaderFormatProperty, value);
            }
        }
        #endregion

        #region TimeFormat
        /// <summary>
        /// Gets or sets time format string used to display time ruler.
        /// </summary>
        [C1Category("Calendar")]
        [C1Description("MisaViar.TimeFormat",
            "Gets or sets time format string used to display time ruler.")]
        [DefaultValue("")]
        public string TimeFormat
        {
            get
            {
                return (string)GetValue(TimeFormatProperty);
            }
            set
            {
                SetValue(TimeFormatProperty, value);
            }
        }

        /// <summary>
        /// Forwards to the instance method, which recomputes both internal patterns.
        /// </summary>
        static void OnTimeFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnTimeFormatChanged();
        }

        void OnTimeFormatChanged()
        {
            // time pattern
            string tf = TimeFormat;
            // An empty or null TimeFormat falls back to the current culture's short time pattern.
            if (string.IsNullOrEmpty(tf))
            {
                tf = DateTimeUtils.GetCurrentDateTimeFormat(this).ShortTimePattern;
            }

            TimeFormatInternal = tf;

            // hour pattern
            string hf = "hh";
            // The hour pattern runs from the first to the last 'h' or 'H', ignoring case. Example:
            // "HH:mm" gives "HH". If there is no h at all, "hh" is used.
            int start = tf.IndexOf("h", 0, StringComparison.InvariantCultureIgnoreCase);
            int end = tf.LastIndexOf("h", tf.Length - 1, StringComparison.InvariantCultureIgnoreCase);
            if (start >= 0)
            {
                hf = tf.Substring(start, end - start + 1);
            }

            if (hf.Length == 1) // culture pattern contains h-only
            {
                // A single-letter format such as "h" would be read by .NET as a standard format
                // specifier. The "%" prefix forces it to be read as a custom hour specifier.
                hf = "%" + hf;
            }

            // When the interval scale is under a day, the intervals are rebuilt right away,
            // because the hour ruler labels use this pattern.
            HourFormatInternal = hf;

            // hour/minute ruler depends on it
            if (VisualIntervalScale.TotalHours < 24)
            {
                // update hours
                RebuildVisualIntervals(false);
            }
        }

        #endregion

        #endregion CalendarHelperdelegates
        #endregion public
    }
}
