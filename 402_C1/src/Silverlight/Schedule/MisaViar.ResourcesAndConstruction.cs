/*
 * Keeps the MisaViar scheduler's time scroll bar and group-navigation scroll bar in step with the
 * view it shows. User scroll events are turned into CalviNix commands with a parameter.
 * SynchScrollBarWithScheduler then moves the thumb back to match VisualStartTime or the first
 * visible group. The shared _synchingWithScheduler flag makes the scroll handlers ignore events
 * while a command or a thumb update is running. InitializeScrolling first undoes any earlier
 * hookup through DisposeScrolling, then finds the template parts and attaches scroll, touch-drag
 * and mouse-wheel handlers.
 */
using C1.Silverlight.DateTimeEditors;
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using C1.Silverlight;
using C1.Util.Localization;
using C1.Silverlight.Data;
using System.Windows.Threading;
using System.Windows.Printing;
using System.Windows.Resources;
using System.Windows.Automation.Provider;
using System.Windows.Automation.Text;
using System.Windows.Automation.Peers;

namespace C1.Silverlight.Schedule
{
    #region Resources/Generic
    public partial class MisaViar
    {
        #region public scheduler items

        #region AllDayAreaHeightProperty
        /// <summary>
        /// Gets or sets the height on all day area.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Layout")]
        [C1Description("MisaViar.AllDayAreaHeight", @"Determines the height of All-Day area in a Day View.")]
        public double AllDayAreaHeight
        {
            // Wraps AllDayAreaHeightProperty; InitializeScrollViewers also compares ScrollViewer
            // heights against this value to leave out viewers of that exact height.
            get { return (double)GetValue(AllDayAreaHeightProperty); }
            set { SetValue(AllDayAreaHeightProperty, value); }
        }
        #endregion

        #endregion

        #region ctor

        /// <summary>
        /// Turns a time scroll bar event into a start-time command. Steps use the small or large
        /// increment and decrement commands. Thumb moves send the position as a fraction: with
        /// Minimum 0 and Maximum 10, Value 5 sends 0.5. First and Last send 0 and 1.
        /// </summary>
        private void _scrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // Ignores events that arrive while a command or a thumb update is running, so they
            // cannot start a second command.
            if (_synchingWithScheduler || sender == null)
                return;

            var eventType = e.ScrollEventType;

            object param = null;
            CalviNix command = null;

            switch (eventType)
            {
                #region cases
                case ScrollEventType.SmallDecrement:
                    command = DecrementStartTimeSmallCommand;
                    break;

                case ScrollEventType.LargeDecrement:
                    command = DecrementStartTimeLargeCommand;
                    break;

                case ScrollEventType.SmallIncrement:
                    command = IncrementStartTimeSmallCommand;
                    break;

                case ScrollEventType.LargeIncrement:
                    command = IncrementStartTimeLargeCommand;
                    break;

                case ScrollEventType.ThumbPosition:
                case ScrollEventType.EndScroll:
                    command = SetRelativeStartTimeCommand;
                    param = _scrollBar.Value / (_scrollBar.Maximum - _scrollBar.Minimum);
                    break;

                case ScrollEventType.First:
                    command = SetRelativeStartTimeCommand;
                    param = 0;
                    break;

                case ScrollEventType.Last:
                    command = SetRelativeStartTimeCommand;
                    param = 1;
                    break;
                    #endregion
            }

            if (command != null)
            {
                // The flag stays set while Execute runs. The finally block then aligns the thumb
                // with the resulting view, even if Execute throws.
                _synchingWithScheduler = true;
                try
                {
                    command.Execute(param, this);
                }
                finally
                {
                    SynchScrollBarWithScheduler(_scrollBar);
                }
            }
        }

        void OnDragStarting(object sender, C1DragStartingEventArgs e)
        {
            // Only touch drags may continue; a drag from any other pointer device is cancelled
            // here.
            if (e.PointerDeviceType != C1PointerDeviceType.Touch)
            {
                e.Cancel = true;
            }
        }

        private void OnDragStarted(object sender, C1DragStartedEventArgs e)
        {
            // Stores the gesture direction and the start time shown at the moment the drag began,
            // in fields kept for the rest of the drag.
            _direction = e.Direction;
            _initialVisualStartTime = VisualStartTime;
        }

        /// <summary>
        /// Turns a group scroll bar event into a group navigation command. Small steps pass no
        /// parameter, large steps pass "Page", and First or Last pass "Home" or "End".
        /// </summary>
        private void _groupScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            if (_synchingWithScheduler || sender == null)
                return;

            var eventType = e.ScrollEventType;
            object param = null;
            CalviNix command = null;

            switch (eventType)
            {
                case ScrollEventType.SmallDecrement:
                    command = NavigateToPreviousGroupCommand;
                    break;

                case ScrollEventType.LargeDecrement:
                    command = NavigateToPreviousGroupCommand;
                    param = "Page";
                    break;

                case ScrollEventType.SmallIncrement:
                    command = NavigateToNextGroupCommand;
                    break;

                case ScrollEventType.LargeIncrement:
                    command = NavigateToNextGroupCommand;
                    param = "Page";
                    break;

                case ScrollEventType.ThumbPosition:
                case ScrollEventType.EndScroll:
                    {
                        // Counts the checked groups and finds where the first visible group sits
                        // among them. If that group is not checked, its index stays 0.
                        var groupCount = 0;
                        var initialGroupCount = 0;
                        var initialGroupItem = VisibleGroupItems[0];
                        foreach (var groupItem in this.GroupItems)
                        {
                            // skip hidden items
                            if (!groupItem.IsChecked)
                                continue;

                            groupCount++;
                            if (groupItem == initialGroupItem)
                                initialGroupCount = groupCount - 1;
                        }

                        // groupCount becomes the number of positions the first visible group can
                        // move past index 0. Example: 10 checked groups, 3 visible, range 0..1 and
                        // Value 0.5 give 7 positions and a target of (int)3.5 = 3. If the first
                        // visible group is at index 2, the parameter is 1.
                        groupCount = Math.Max(groupCount - VisibleGroupItems.Count, 0);
                        var count = (int)(_groupScrollBar.Value * groupCount / (_groupScrollBar.Maximum - _groupScrollBar.Minimum));
                        param = count - initialGroupCount;
                        // A positive difference moves forward. Zero or a negative difference, such
                        // as -2, goes to the previous-group command with the signed count.
                        command = (int)param > 0 ? NavigateToNextGroupCommand : NavigateToPreviousGroupCommand;
                    }
                    break;

                case ScrollEventType.First:
                    command = NavigateToPreviousGroupCommand;
                    param = "Home";
                    break;

                case ScrollEventType.Last:
                    command = NavigateToNextGroupCommand;
                    param = "End";
                    break;
            }

            if (command != null)
            {
                _synchingWithScheduler = true;
                try
                {
                    command.Execute(param, this);
                }
                finally
                {
                    SynchScrollBarWithScheduler(_groupScrollBar);
                }
            }
        }

        /// <summary>
        /// Sizes the group scroll bar. ViewportSize is the visible groups divided by the checked
        /// groups, so 2 of 8 gives 0.25. Maximum is 0 when all checked groups fit in GroupPageSize,
        /// and 1 otherwise, so the thumb value is a fraction.
        /// </summary>
        private void UpdateGroupScrollBar()
        {
            if (_groupScrollBar == null)
                return;

            int visibleCount = 0;
            foreach (var group in GroupItems)
            {
                if (group.IsChecked)
                    visibleCount++;
            }

            // Keeps the ViewportSize division from dividing by zero when no group is checked.
            if (visibleCount == 0) visibleCount = 1;

            _groupScrollBar.ViewportSize = (double)VisibleGroupItems.Count / visibleCount;
            _groupScrollBar.Maximum = visibleCount <= GroupPageSize ? 0 : 1;

            SynchScrollBarWithScheduler(_groupScrollBar);
        }

        private void SynchScrollBarWithScheduler()
        {
            SynchScrollBarWithScheduler(_scrollBar);
        }

        /// <summary>
        /// Works out a fraction offset/viewPeriod and maps it into the bar's Minimum..Maximum
        /// range.
        /// </summary>
        private void SynchScrollBarWithScheduler(ScrollBar scrollBar)
        {
            // These early returns come before the try block, so they leave _synchingWithScheduler
            // unchanged.
            if (scrollBar == null || this.VisibleDates.Count == 0 || !PlatformIndependent.IsInVisualTree(scrollBar))
                return;
            _synchingWithScheduler = true;
            try
            {
                double value = -1;

                long offset = 0;
                var groupCount = 0;
                if (scrollBar == this._scrollBar)
                {
                    // For the time bar, the offset is the ticks from Start to VisualStartTime.
                    // Example: a 30-day range, a 7-day VisualTimeSpan and a VisualStartTime 11.5
                    // days in give 11.5/23 = 0.5.
                    var vst = VisualStartTime - this.Start;
                    offset = vst.Ticks;
                }
                else
                {
                    var initialGroupCount = 0;
                    // Returning inside the try still runs the finally, which clears the flag.
                    if (VisibleGroupItems.Count == 0)
                        return;
                    var initialGroupItem = VisibleGroupItems[0];
                    foreach(var groupItem in this.GroupItems)
                    {
                        // skip hidden items
                        if(!groupItem.IsChecked)
                            continue;

                        groupCount++;
                        if(groupItem == initialGroupItem)
                            initialGroupCount = groupCount - 1;
                    }
                    // For the group bar, the offset is the first visible group's index among
                    // checked groups. Index 3 of 10 checked with 4 visible gives 3/6 = 0.5.
                    offset = initialGroupCount;
                }

                if (offset <= 0)
                {
                    // At or before the first position, the thumb goes to Minimum. The time bar's
                    // ViewportSize is then left as it was, because it is only set in the else
                    // branch.
                    value = 0;
                }
                else
                {
                    long viewPeriod = 0;
                    if (scrollBar == this._scrollBar)
                    {
                        var adjustedStart = this.Start;
                        var adjustedEnd = this.End;
                        // In month style the range is widened to whole weeks: from the week
                        // containing Start to seven days after the week containing End.
                        if (Style == this.MonthStyle)
                        {
                            adjustedStart = DateTimeUtils.GetFirstWeekDate(adjustedStart, this.CalendarHelper.WeekStart);
                            adjustedEnd = DateTimeUtils.GetFirstWeekDate(adjustedEnd, this.CalendarHelper.WeekStart).AddDays(7);
                        }
                        TimeSpan diff = adjustedEnd - adjustedStart.Add(this.VisualTimeSpan);
                        viewPeriod = diff.Ticks;

                        _scrollBar.ViewportSize = (double)this.VisibleDates.Count / (adjustedEnd - adjustedStart).Days;
                    }
                    else
                    {
                        viewPeriod = groupCount - VisibleGroupItems.Count;
                    }

                    // When the whole range fits in view there is nothing to scroll, so the thumb
                    // stays at the start.
                    if (viewPeriod <= 0)
                        value = 0;
                    else
                        value = (double)offset / (double)viewPeriod;
                }

                // Skips the update when the division gave NaN, infinity or a negative value.
                if (!Double.IsNaN(value) && !double.IsInfinity(value) && value >= 0)
                    scrollBar.Value = scrollBar.Minimum + (scrollBar.Maximum - scrollBar.Minimum) * value;
            }
            finally
            {
                _synchingWithScheduler = false;
            }
        }

        private void InitializeScrolling()
        {
            // Detaching first keeps handlers from a previous template from staying attached or
            // being added twice.
            DisposeScrolling(false);

            _synchingWithScheduler = false;
            _scrollBar = GetTemplateChild("PART_MisaViarScrollBar") as ScrollBar;
            if (_scrollBar != null)
            {
                _scrollBar.Scroll += _scrollBar_Scroll;
                SynchScrollBarWithScheduler(_scrollBar);

                C1DragHelperMode mode = _scrollBar.Orientation == System.Windows.Controls.Orientation.Horizontal ? C1DragHelperMode.Horizontal : C1DragHelperMode.Vertical;

                // The drag helper is created only when the time scroll bar exists. It pans along
                // the same axis as that bar.
                _dragHelper = new C1DragHelper(this, mode, GESTURE_THRESHOLD, false, true, false, false);
                _dragHelper.DragStarting += OnDragStarting;
                _dragHelper.DragStarted += OnDragStarted;
                _dragHelper.DragDelta += OnDragDelta;
            }

            _groupScrollBar = GetTemplateChild("PART_GroupNavigationScrollBar") as ScrollBar;
            if (_groupScrollBar != null)
            {
                _groupScrollBar.Scroll += _groupScrollBar_Scroll;
                // Sets the viewport and range before placing the thumb.
                UpdateGroupScrollBar();
            }

            // bug170740 - wheel scrolling does not work for the calendar view
            InitializeScrollViewers();
        }

        /// <summary>
        /// Searches the given element, or the whole control, for ScrollViewers. It adds a
        /// MouseWheel handler to each one not yet in _scrollViewers, so calling it again does not
        /// subscribe twice.
        /// </summary>
        private void InitializeScrollViewers(UIElement element = null)
        {
            // bug170740 - wheel scrolling does not work for the calendar view
            IList<DependencyObject> scrollViewers = new List<DependencyObject>();
            VTreeHelper.GetChildrenOfType(element ?? this, typeof(ScrollViewer), ref scrollViewers);
            foreach (ScrollViewer sv in scrollViewers)
            {
                if (sv.Height != AllDayAreaHeight && !_scrollViewers.Contains(sv))
                {
                    sv.MouseWheel += sv_MouseWheel;
                    _scrollViewers.Add(sv);
                    // Records that the current view's own ScrollViewer has been hooked up.
                    if (sv.DataContext == this._currView)
                        _needHonorFirstVisibleTime = true;
                }
            }
        }

        /// <summary>
        /// Detaches every handler attached by InitializeScrolling and InitializeScrollViewers and
        /// releases the template parts. Calling it when nothing is attached does nothing.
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
                sv.MouseWheel -= sv_MouseWheel;
            // Clearing the list lets a later InitializeScrollViewers call subscribe the same
            // viewers again.
            _scrollViewers.Clear();
        }


        #endregion ctor
    }
    #endregion
}
