/*
 * Drives group paging and scroll input for the scheduler control. Setting GroupBy or
 * ShowEmptyGroupItem, or a matching storage collection change, makes UpdateGroups rebuild
 * GroupItems from DataStorage; the item at index 0 is kept and its IsChecked follows
 * ShowEmptyGroupItem. Navigation commands pass through OnGroupCommand to UpdateVisibleGroups,
 * which picks a start index, and then to NavigateToGroup, which fills VisibleGroupItems with up to
 * GroupPageSize checked items. UpdateCanNavigate then refreshes the navigation flags and the
 * per-item buttons. Wheel and touch-drag handlers scroll horizontally, page groups or move the
 * visible start date, and they raise _synchingWithScheduler before doing so.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using C1.Util.Localization;
using C1.MisaVia;
using System.Collections.Specialized;
using System.Windows.Browser;
using System.Windows.Automation.Peers;
using System.Windows.Media.Animation;
using C1.Util;
using System.Windows.Threading;
using System.Windows.Automation;

namespace C1.Silverlight.Schedule
{
    /// <summary>
    /// Represents a scheduler user interface component that displays appointments in one of the standard views.
    /// Provides powerful scheduling, editing and viewing capabilities.
    /// </summary>
    [TemplatePart(Name = "PART_GroupNavigationScrollBar", Type = typeof(ScrollBar))]
    [TemplatePart(Name = "PART_MisaViarScrollBar", Type = typeof(ScrollBar))]
    [System.Windows.Markup.ContentProperty("NestedSetters")]
    public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable
    {
        #region Group navigation

        /// <summary>
        /// Identifies the <see cref="IsGrouped"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsGroupedProperty = DependencyPropertyEx.Register("IsGrouped", typeof(bool), typeof(MisaViar), new PropertyMetadata(default(bool)));
        /// <summary>
        /// Identifies the <see cref="SelectedGroupItem"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedGroupItemProperty = DependencyPropertyEx.Register("SelectedGroupItem", typeof(SchedulerGroupItem), typeof(MisaViar), new PropertyMetadata(default(SchedulerGroupItem)));
        /// <summary>
        /// Identifies the <see cref="GroupPageSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupPageSizeProperty = DependencyPropertyEx.Register("GroupPageSize", typeof(int), typeof(MisaViar), new PropertyMetadata(10, OnGroupPageSizeChanged));
        /// <summary>
        /// Identifies the <see cref="CanNavigateNextGroup"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CanNavigateNextGroupProperty = DependencyPropertyEx.Register("CanNavigateNextGroup", typeof(bool), typeof(MisaViar), new PropertyMetadata(default(bool)));
        /// <summary>
        /// Identifies the <see cref="CanNavigatePreviousGroup"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CanNavigatePreviousGroupProperty = DependencyPropertyEx.Register("CanNavigatePreviousGroup", typeof(bool), typeof(MisaViar), new PropertyMetadata(default(bool)));
        /// <summary>
        /// Identifies the <see cref="IsTotalGroupItemEnabled"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsTotalGroupItemEnabledProperty = DependencyPropertyEx.Register("IsTotalGroupItemEnabled", typeof(bool), typeof(MisaViar), new PropertyMetadata(default(bool)));

        #region Commands

        /// <summary>
        /// A command that allows to navigate to the previous group page.
        /// </summary>
        /// <remarks>
        /// If parameter is "Page" then <see cref="GroupPageSize"/> groups is moved, "Home" - to the first page(0).
        /// If parameter is null or other value then only one group is moved.
        /// </remarks>
        public static readonly CalviNix NavigateToPreviousGroupCommand = new CalviNix() { Command = OnGroupCommand, CommandCan = OnCanExecutePreviousGroupCommand };
        /// <summary>
        /// A command that allows to navigate to the next group page.
        /// </summary>
        /// <remarks>
        /// If parameter is "Page" then <see cref="GroupPageSize"/> groups is moved, "End" - to the last page.
        /// If parameter is null or other value then only one group is moved.
        /// </remarks>
        public static readonly CalviNix NavigateToNextGroupCommand = new CalviNix() { Command = OnGroupCommand, CommandCan = OnCanExecuteNextGroupCommand };
        /// <summary>
        /// A command that allows to remove the group from the view.
        /// </summary>
        /// <remarks>
        /// If does not have a parameter, it applies to the <see cref="SelectedGroupItem"/>.
        /// </remarks>
        public static readonly CalviNix HideGroupCommand = new CalviNix() { Command = OnGroupCommand };

#endregion

        private const double GESTURE_THRESHOLD = 20d;

        /// <summary>
        /// OnMouseWheel and OnDragDelta do nothing while this is null, and its Orientation picks
        /// which drag axis is measured.
        /// </summary>
        private ScrollBar _scrollBar;
        /// <summary>
        /// Wheel-driven group navigation is used only while this is non-null and enabled.
        /// </summary>
        private ScrollBar _groupScrollBar;
        /// <summary>
        /// Set to true just before the wheel and drag handlers change the start time or navigate
        /// groups.
        /// </summary>
        private bool _synchingWithScheduler;
        private C1DragHelper _dragHelper;
        /// <summary>
        /// Drag direction that IsCrossSlide compares with the main scroll bar's orientation.
        /// </summary>
        private C1DragDirection _direction;
        /// <summary>
        /// Start time that OnDragDelta offsets by the cumulative translation, so each new start
        /// depends on the whole drag so far rather than on the last step.
        /// </summary>
        private DateTime _initialVisualStartTime;

        /// <summary>
        /// Shared handler for all three group commands; hiding is done by unchecking an item,
        /// because the paging methods only place checked items on a page.
        /// </summary>
        private static void OnGroupCommand(object target, ExecutedRoutedEventArgs args)
        {
            MisaViar scheduler = (MisaViar)target;
            if (scheduler.HasFocus())
                scheduler.Focus();

            if (args.Command == HideGroupCommand)
            {
                // An explicit SchedulerGroupItem parameter wins; with no item parameter and no
                // selection, the command does nothing.
                SchedulerGroupItem item = args.Parameter as SchedulerGroupItem ?? scheduler.SelectedGroupItem;
                if (item != null)
                    item.IsChecked = false;
            }
            else
                scheduler.OnGroupNavigationCommand(args.Command, args.Parameter);
        }

        private void OnGroupNavigationCommand(ICommand command, object parameter)
        {
            // An int parameter is a relative step from the first visible group, for either
            // direction; otherwise the parameter is read as a string keyword.
            int? page = parameter as int?;
            if (page != null)
            {
                UpdateVisibleGroups(page.Value);
            }
            else if (command == NavigateToPreviousGroupCommand)
            {
                switch ((string)parameter)
                {
                    case "Page":
                        // With GroupPageSize 10, "Page" gives an increment of -10, so the page
                        // starts ten items earlier, clamped at 0.
                        UpdateVisibleGroups(-this.GroupPageSize);
                        break;
                    case "Home":
                        // Home passes 0 as the increment, so UpdateVisibleGroups does not walk
                        // back over unchecked items.
                        UpdateVisibleGroups(0, true);
                        break;
                    default:
                        UpdateVisibleGroups(-1);
                        break;
                }
            }
            else if (command == NavigateToNextGroupCommand)
            {
                switch ((string)parameter)
                {
                    case "Page":
                        UpdateVisibleGroups(GroupPageSize);
                        break;
                    case "End":
                        // End starts at the last index; NavigateToGroup then backfills earlier
                        // items so the last page is full where possible.
                        UpdateVisibleGroups(0, false);
                        break;
                    default:
                        UpdateVisibleGroups(1);
                        break;
                }
            }
        }

        /// <summary>
        /// CanExecute mirrors the flag computed by UpdateCanNavigate; for a target that is not a
        /// MisaViar, args is left unchanged.
        /// </summary>
        private static void OnCanExecutePreviousGroupCommand(object target, CanExecuteRoutedEventArgs args)
        {
            MisaViar scheduler = target as MisaViar;
            if (scheduler != null)
                args.CanExecute = scheduler.CanNavigatePreviousGroup;
        }

        private static void OnCanExecuteNextGroupCommand(object target, CanExecuteRoutedEventArgs args)
        {
            MisaViar scheduler = target as MisaViar;
            if (scheduler != null)
                args.CanExecute = scheduler.CanNavigateNextGroup;
        }

        /// <summary>
        /// A new page size re-pages from the current first visible group (increment 0), so the page
        /// grows or shrinks at its end.
        /// </summary>
        private static void OnGroupPageSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).UpdateVisibleGroups(0);
        }

        /// <summary>
        /// Gets a value indicating whether the scheduler is grouped.
        /// </summary>
        public bool IsGrouped
        {
            get { return (bool)GetValue(IsGroupedProperty); }
            private set { SetValue(IsGroupedProperty, value); }
        }

        /// <summary>
        /// Gets the currently selected group item.
        /// </summary>
        public SchedulerGroupItem SelectedGroupItem
        {
            get { return (SchedulerGroupItem)GetValue(SelectedGroupItemProperty); }
            internal set { SetValue(SelectedGroupItemProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether the group can be changed by using the <see cref="NavigateToNextGroupCommand"/> command.
        /// </summary>
        public bool CanNavigateNextGroup
        {
            get { return (bool)GetValue(CanNavigateNextGroupProperty); }
            private set { SetValue(CanNavigateNextGroupProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether the group can be changed by using the <see cref="NavigateToPreviousGroupCommand"/> command.
        /// </summary>
        public bool CanNavigatePreviousGroup
        {
            get { return (bool)GetValue(CanNavigatePreviousGroupProperty); }
            private set { SetValue(CanNavigatePreviousGroupProperty, value); }
        }

        /// <summary>
        /// Gets or sets the size of the group page (how many groups could be shown simultaneously).
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MisaViar.GroupPageSize", "Determines the maximum number of GroupItems displayed in UI.")]
        public int GroupPageSize
        {
            get { return (int)GetValue(GroupPageSizeProperty); }
            set { SetValue(GroupPageSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the total group item is shown.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MisaViar.IsTotalGroupItemEnabled", "Determines whether the total group is enabled.")]
        public bool IsTotalGroupItemEnabled
        {
            get { return (bool)GetValue(IsTotalGroupItemEnabledProperty); }
            set { SetValue(IsTotalGroupItemEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets a type of grouping.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MisaViar.GroupBy", "Gets or sets the type of grouping.")]
        [DefaultValue("")]
        public string GroupBy
        {
            get { return _groupBy; }
            set
            {
                // A rebuild runs only on a real change; UpdateGroups throws NotSupportedException
                // for any value other than null, empty, "Category", "Contact", "Owner" or
                // "Resource".
                if (_groupBy != value)
                {
                    _groupBy = value;
                    UpdateGroups();
                }
            }
        }

        private bool _showEmptyGroup;
        /// <summary>
        /// Gets or sets a value indicating whether to show "Empty" group item.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("MisaViar.ShowEmptyGroupItem", "Determines whether to show an empty group item.")]
        public bool ShowEmptyGroupItem
        {
            get { return _showEmptyGroup; }
            set
            {
                if (_showEmptyGroup != value)
                {
                    // A change rebuilds all groups, because the rebuild is what sets the item at
                    // index 0 checked or unchecked.
                    _showEmptyGroup = value;
                    UpdateGroups();
                }
            }
        }

        /// <summary>
        /// Gets the collection of the group items.
        /// </summary>
        public SchedulerGroupItemCollection GroupItems
        {
            // These group collections belong to _currView, so they follow the current view.
            get { return _currView.GroupItems; }
        }

        /// <summary>
        /// Gets the collection of the visible group items.
        /// </summary>
        public SchedulerGroupItemCollection VisibleGroupItems
        {
            get { return _currView.VisibleGroupItems; }
        }

        /// <summary>
        /// Gets the group item that represents the sum of all group data.
        /// </summary>
        public SchedulerGroupItem TotalGroupItem
        {
            get { return _currView.TotalGroupItem; }
        }

        /// <summary>
        /// Navigates to the specified group page.
        /// </summary>
        /// <param name="index">Index of the group you need to navigate.</param>
        public void NavigateToGroup(int index)
        {
            // Without a grouping there is nothing to page.
            if (string.IsNullOrEmpty(_groupBy))
                return;

            VisibleGroupItems.BeginUpdate();

            // The requested index is clamped into the valid range before filling.
            int maxIndex = GroupItems.Count - 1;
            index = Math.Max(0, index);
            index = Math.Min(index, maxIndex);

            // Items leaving the page are put into update mode too and released only after the new
            // page and intervals are in place.
            System.Collections.Generic.List<SchedulerGroupItem> updatingItems = new System.Collections.Generic.List<SchedulerGroupItem>();
            foreach (SchedulerGroupItem item in VisibleGroupItems)
            {
                item.BeginUpdate();
                updatingItems.Add(item);
            }

            VisibleGroupItems.Clear();
            int i;
            // Forward fill skips unchecked items. Example: 25 items, all checked, page size 10,
            // index 20: this loop adds 20 to 24.
            for (i = index; i <= maxIndex && VisibleGroupItems.Count < GroupPageSize; i++)
            {
                SchedulerGroupItem item = GroupItems[i];
                if (item.IsChecked)
                    VisibleGroupItems.Add(item);
            }

            if (VisibleGroupItems.Count < GroupPageSize && i >= 0)
            {
                // Backfill to a full page by inserting earlier checked items at the front; in the
                // example, 19 down to 15 are inserted, so the page shows 15 to 24.
                for (i = index - 1; i >= 0 && VisibleGroupItems.Count < GroupPageSize; i--)
                {
                    SchedulerGroupItem item = GroupItems[i];
                    if (item.IsChecked)
                        VisibleGroupItems.Insert(0, item);
                }
            }

            // When no item is checked, item 0 is shown so the page is never empty.
            if (VisibleGroupItems.Count == 0)
                VisibleGroupItems.Add(GroupItems[0]);

            // A selection that left the page is deselected and cleared.
            if (SelectedGroupItem != null && !VisibleGroupItems.Contains(this.SelectedGroupItem))
            {
                this.SelectedGroupItem.IsSelected = false;
                this.SelectedGroupItem = null;
            }

            // Visual intervals are rebuilt while the collections are still in update mode, before
            // EndUpdate releases them.
            RebuildVisualIntervals(false);
            VisibleGroupItems.EndUpdate();
            foreach (SchedulerGroupItem item in updatingItems)
                item.EndUpdate();
            // Flags and buttons are computed only after the final page is known.
            UpdateCanNavigate();
            UpdateGroupScrollBar();
        }

        private void Categories_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Each storage handler rebuilds only when the current grouping uses that storage.
            if (this._groupBy == "Category")
                UpdateGroups();
        }

        private void Contacts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this._groupBy == "Contact")
                UpdateGroups();
        }

        private void Owners_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this._groupBy == "Owner")
                UpdateGroups();
        }

        private void Resources_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this._groupBy == "Resource")
                UpdateGroups();
        }

        internal void UpdateVisibleGroups(int increment, bool? home = null)
        {
            if (string.IsNullOrEmpty(_groupBy))
                return;

            int index = 0;
            int maxIndex = GroupItems.Count - 1;
            // The current page position is the GroupItems index of the first visible item, or 0
            // when nothing is visible.
            if (VisibleGroupItems.Count > 0)
                index = GroupItems.IndexOf(VisibleGroupItems[0]);

            // true means first page and false means last; otherwise the increment is added, then
            // the index is clamped.
            if (home != null)
                index = home.Value ? 0 : maxIndex;
            else
                index += increment;
            index = Math.Max(0, index);
            index = Math.Min(index, maxIndex);

            // Backward moves land on a checked item. Example: the first visible item is at 5, the
            // increment is -1, and 4 is unchecked: the index walks to 3, or to the nearest checked
            // item, stopping at 0. Forward moves rely on NavigateToGroup skipping unchecked items.
            if (increment < 0)
                for (; index > 0 && !GroupItems[index].IsChecked; index--)
                { }

            NavigateToGroup(index);
        }

        /// <summary>
        /// Re-entry guard: calls made while a rebuild is running return at once.
        /// </summary>
        private bool _updatingGroups;
        /// <summary>
        /// Updates grouping.
        /// </summary>
        private void UpdateGroups()
        {
            if (_updatingGroups)
                return;
            _updatingGroups = true;

            SetValue(IsGroupedProperty, !string.IsNullOrEmpty(_groupBy));

            // Item 0 is checked from ShowEmptyGroupItem before the other items are rebuilt, so the
            // first page can include it.
            GroupItems[0].IsChecked = ShowEmptyGroupItem;
            GroupItems.BeginUpdate();
            VisibleGroupItems.BeginUpdate();

            // Every item after index 0 is disposed and removed, from the end toward index 1, so
            // item 0 survives every rebuild.
            for (int i = GroupItems.Count - 1; i >= 1; i--)
            {
                GroupItems[i].Dispose();
                GroupItems.RemoveAt(i);
            }
            VisibleGroupItems.Clear();

            // Ungrouped, the single visible item is item 0.
            if (string.IsNullOrEmpty(this._groupBy))
            {
                VisibleGroupItems.Add(GroupItems[0]);
            }
            else
            {
                switch (this._groupBy)
                {
                    case "Category":
                        // One group item is created per storage entry, in storage order, each
                        // bound to the current view.
                        foreach (var category in DataStorage.CategoryStorage.Categories)
                        {
                            SchedulerGroupItem item = new SchedulerGroupItem(this._currView, category);
                            GroupItems.Add(item);
                        }
                        break;
                    case "Contact":
                        foreach (var contact in DataStorage.ContactStorage.Contacts)
                        {
                            SchedulerGroupItem item = new SchedulerGroupItem(this._currView, contact);
                            GroupItems.Add(item);
                        }
                        break;
                    case "Owner":
                        foreach (var owner in DataStorage.OwnerStorage.Contacts)
                        {
                            SchedulerGroupItem item = new SchedulerGroupItem(this._currView, owner);
                            GroupItems.Add(item);
                        }
                        break;
                    case "Resource":
                        foreach (var resource in DataStorage.ResourceStorage.Resources)
                        {
                            SchedulerGroupItem item = new SchedulerGroupItem(this._currView, resource);
                            GroupItems.Add(item);
                        }
                        break;
                    default:
                        throw new NotSupportedException("In the current version supported grouping by Resource, Contact, Category or Owner only");
                }
                // The first page is filled from the start of the list with checked items, up to
                // GroupPageSize.
                for (int i = 0; i < GroupItems.Count && VisibleGroupItems.Count < GroupPageSize; i++)
                {
                    SchedulerGroupItem item = GroupItems[i];
                    if (item.IsChecked)
                        VisibleGroupItems.Add(item);
                }

                // Same empty-page fallback as in NavigateToGroup.
                if (VisibleGroupItems.Count == 0)
                    VisibleGroupItems.Add(GroupItems[0]);
            }

            if (SelectedGroupItem != null && !VisibleGroupItems.Contains(this.SelectedGroupItem))
            {
                this.SelectedGroupItem.IsSelected = false;
                this.SelectedGroupItem = null;
            }

            RebuildVisualIntervals(false);
            VisibleGroupItems.EndUpdate();
            GroupItems.EndUpdate();
            // The guard is cleared before the navigation state is refreshed.
            _updatingGroups = false;
            UpdateCanNavigate();
            UpdateGroupScrollBar();
        }

        internal void UpdateCanNavigate()
        {
            int count = GroupItems.Count;
            // Buttons are cleared on every visible item first; below, only the first and last
            // visible items can get one back.
            foreach (SchedulerGroupItem groupItem in VisibleGroupItems)
                groupItem.ShowNextButton = groupItem.ShowPreviousButton = false;

            CanNavigateNextGroup = false;
            CanNavigatePreviousGroup = false;

            // With nothing visible, or no grouping, both flags stay false.
            if (VisibleGroupItems.Count == 0 || !IsGrouped)
                return;

            SchedulerGroupItem first = VisibleGroupItems[0];
            int index = GroupItems.IndexOf(first);
            // Going back is possible only if some checked item lies before the first visible one;
            // the previous button is then shown on that first item.
            if (index > 0)
            {
                for (int i = index - 1; i >= 0; i--)
                    if (GroupItems[i].IsChecked)
                    {
                        CanNavigatePreviousGroup = true;
                        first.ShowPreviousButton = true;
                        break;
                    }
            }

            SchedulerGroupItem last = VisibleGroupItems[VisibleGroupItems.Count - 1];
            index = GroupItems.IndexOf(last);
            // Going forward is possible only if a checked item lies after the last visible one;
            // the next button is then shown on that last item.
            if (index < count - 1)
            {
                for (int i = index + 1; i < count; i++)
                    if (GroupItems[i].IsChecked)
                    {
                        CanNavigateNextGroup = true;
                        last.ShowNextButton = true;
                        break;
                    }
            }
        }

        #endregion

        #region Scrolling

        private void sv_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer sv = sender as ScrollViewer;
            if (sv != null)
            {
                FrameworkElement elem = e.OriginalSource as FrameworkElement;
                if (elem != null)
                {
                    // allow nested scrollviewers to scroll with the wheel
                    ScrollViewer childSV = VTreeHelper.GetParentOfType(elem, typeof(ScrollViewer)) as ScrollViewer;
                    // When the wheel comes from inside a nested scroll viewer whose content
                    // overflows and has a visible scroll bar, the event is left alone so that
                    // viewer scrolls instead.
                    if (childSV != null && childSV != sv)
                    {
                        if (childSV.ComputedVerticalScrollBarVisibility == Visibility.Visible || childSV.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
                        {
                            if (childSV.ExtentHeight > childSV.ViewportHeight || childSV.ExtentWidth > childSV.ViewportWidth)
                                return;
                        }
                    }
                }

                var delta = e.Delta;
                // The wheel acts only while the horizontal scroll bar is visible.
                if (sv.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
                {
                    // In TimeLineStyle with UseMouseWheelForGroupNavigation on, the wheel pages
                    // groups: a negative delta goes to the next group, a positive delta to the
                    // previous one.
                    if (Style == TimeLineStyle && Settings.UseMouseWheelForGroupNavigation)
                        if (_groupScrollBar != null && _groupScrollBar.IsEnabled)
                        {
                            CalviNix command = null;
                            command = delta < 0 ? NavigateToNextGroupCommand : NavigateToPreviousGroupCommand;
                            this._synchingWithScheduler = true;
                            try
                            {
                                command.Execute(null, this);
                            }
                            finally
                            {
                                // The group scroll bar is synced in finally, so it runs even if
                                // the command throws.
                                SynchScrollBarWithScheduler(_groupScrollBar);
                            }
                            e.Handled = true;
                            return;
                        }

                    // Otherwise the delta moves the horizontal offset, clamped to 0 to
                    // ScrollableWidth. Example: offset 50 and delta -120 give 170.
                    var pos = sv.HorizontalOffset - delta;
                    if (pos > sv.ScrollableWidth)
                        pos = sv.ScrollableWidth;
                    else if (pos < 0)
                        pos = 0;
                    (sv).ScrollToHorizontalOffset(pos);
                }
            }
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            if (_scrollBar != null)
            {
                var delta = e.Delta;
                // Each 120 units of delta is one step of SmallStartTimeChange's whole days, and
                // the sign is reversed. Example: 1 day and delta 120 give -1 day; delta -240 gives
                // +2 days; an integer delta under 120 in size gives zero.
                var amount = TimeSpan.FromDays(-SmallStartTimeChange.Days * (int)(delta / 120));
                this._synchingWithScheduler = true;
                ShiftStartTime(amount);
            }
            // The base handler runs whether or not the start time moved.
            base.OnMouseWheel(e);
        }

        private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            // Only touch drags are used; the null check comes before IsCrossSlide, which reads
            // _scrollBar.
            if (e.PointerDeviceType != C1PointerDeviceType.Touch || _scrollBar == null || IsCrossSlide)
                return;

            double deltaAmount;
            // Pixel translation becomes a day count: translation times visible dates over the
            // bar's size. With a vertical bar, X 300, 7 dates and width 700 give 3.
            if (_scrollBar.Orientation == Orientation.Vertical)
                deltaAmount = e.CumulativeTranslation.X * _visibleDates.Count / _scrollBar.ActualWidth;
            else
                deltaAmount = e.CumulativeTranslation.Y * _visibleDates.Count / _scrollBar.ActualHeight;

            var value = deltaAmount;
            DateTime start;
            if (Style == MonthStyle)
            {
                // Month style rounds to whole weeks, with a bias of 3 away from zero: 4 gives 7, 3
                // gives 0, and -5 gives -7.
                var days = (int)(value + Math.Sign(value) * 3) /7*7;
                start = _initialVisualStartTime.AddDays(-days);
                var amount = start - VisualStartTime;
                // Changes of less than a week from the current start are ignored.
                if (Math.Abs(amount.TotalDays) < 7)
                    return;
            }
            else
            {
                // Other styles round to whole days with a 0.4 bias: 0.6 gives 1 and 0.5 gives 0; a
                // positive translation moves the start earlier.
                var days = (int)(value + Math.Sign(value) * 0.4);
                start = _initialVisualStartTime.AddDays(-days);
                if (Math.Abs((start - VisualStartTime).TotalDays) < 1)
                    return;
            }
            _synchingWithScheduler = true;
            VisualStartTime = start;
        }
        /// <summary>
        /// True when the drag is Right with a vertical scroll bar or Down with a horizontal one;
        /// OnDragDelta ignores such drags.
        /// </summary>
        private bool IsCrossSlide
        {
            get
            {
                return
                    _scrollBar.Orientation == Orientation.Vertical && _direction == C1DragDirection.Right ||
                    _scrollBar.Orientation == Orientation.Horizontal && _direction == C1DragDirection.Down;
            }
        }
        #endregion
    }
}
