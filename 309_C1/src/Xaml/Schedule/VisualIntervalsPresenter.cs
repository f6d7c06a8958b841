/*
 * Shows a scheduler's visual intervals as a multi-select list and keeps its selection in step with
 * the scheduler's selected date-time interval, in both directions. OnApplyTemplate detaches from
 * the scheduler of the last attach, then attaches to the MisaViar found above it in the visual
 * tree, using the first visible group item. UpdateSelection pulls the scheduler's selection into
 * the list. OnSelectionChanged pushes the user's selection back, widening it to a contiguous index
 * range for Ctrl and pointer drags and setting each item's IsSelected flag by hand. The
 * _updatingSelection and _handlingSelectionChanged flags stop each direction from re-triggering
 * the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using C1.MisaVia;

namespace C1.Xaml.Schedule
{
	/// <summary>
	/// Provides basic functions for the VisualIntervalGroupsPresenter and VisualIntervalsPresenter.
	/// </summary>
	public partial class VisualIntervalsPresenter : ListBox
	{
		#region Fields
		/// <summary>
		/// Scheduler captured by AttachToScheduler. OnApplyTemplate passes it to
		/// DetachFromScheduler before attaching again, since Scheduler is recomputed from the
		/// visual tree on every read.
		/// </summary>
		[CLSCompliant(false)]
		protected MisaViar _prevScheduler;
		/// <summary>
		/// SelectedItem as it stood at the end of the last OnSelectionChanged. It serves as the
		/// anchor for pointer range selection, and ClearSelection resets it together with its
		/// IsSelected flag.
		/// </summary>
		private object _previousSelectedItem;
		/// <summary>
		/// True from a pointer press until its release, cancel or exit. OnSelectionChanged widens a
		/// range only while this is set and the control has focus.
		/// </summary>
		private bool _leftButtonDown;

		/// <summary>
		/// Set while OnSelectionChanged pushes the selection to the scheduler, so UpdateSelection
		/// returns at once instead of reselecting items in reply to that change.
		/// </summary>
		[CLSCompliant(false)]
		protected bool _updatingSelection;
		/// <summary>
		/// Guards OnSelectionChanged against reentry, because adding and removing SelectedItems
		/// inside it raises SelectionChanged again.
		/// </summary>
		private bool _handlingSelectionChanged;
		#endregion
		#region Overrides
		///<summary>
		///Returns true if the object is its own item container, otherwise falses.
		///</summary>
		///<returns>
		///Returns <see cref="T:System.Object" />.
		///</returns>
		protected override DependencyObject GetContainerForItemOverride()
		{
			// Every item is wrapped in a VisualIntervalPresenter, which handles double tap and
			// Enter for its interval.
			return new VisualIntervalPresenter();
		}
		#endregion
		#region public properties
		/// <summary>
		/// Used internally.
		/// </summary>
		internal SchedulerGroupItem SchedulerGroup
		{
			get;
			set;
		}
		/// <summary>
		/// Gets a reference to the <see cref="MisaViar"/> that owns the <see cref="GraphicalInterval"/>. 
		/// </summary>
		public MisaViar Scheduler
		{
			get
            {
                // Recomputed on each access by walking up the visual tree, so it can be null
                // before the presenter is placed under a scheduler. AttachToScheduler and
                // UpdateSelection check for that.
                return (MisaViar)VTreeHelper.GetParentOfType(this, typeof(MisaViar));
            }
		}
		#endregion

		#region Public Methods
        ///<summary>
        ///When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        ///</summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The detach reads _prevScheduler from the last attach, so it has to run before
            // AttachToScheduler overwrites that field.
            this.DetachFromScheduler(_prevScheduler);
            this.AttachToScheduler();
        }

        /// <summary>
        /// Subscribes events.
        /// </summary>
        protected void AttachToScheduler()
        {
            // Stored even when null, so a later detach then receives null.
            _prevScheduler = this.Scheduler;
            // A MisaViarViewModel DataContext supplies the first visible group item, otherwise the
            // scheduler does. Either list must be non-empty for index 0, and AttachSchedulerEvents
            // runs only after SchedulerGroup is set.
            if (this.Scheduler != null)
            {
                // attach scheduler events:
                var viewModel = this.DataContext as MisaViarViewModel;
                // View.KVM case
                if (viewModel != null)
                    this.SchedulerGroup = viewModel.VisibleGroupItems[0];
                else
                    this.SchedulerGroup = this.Scheduler.VisibleGroupItems[0];
                //
                this.AttachSchedulerEvents();
            }
        }

        /// <summary>
        /// Both handlers detach from the scheduler that raised the event. The cast yields null when
        /// the sender is not a MisaViar.
        /// </summary>
        private void Scheduler_TemplateChanged(object sender, EventArgs e)
        {
            this.DetachFromScheduler(sender as MisaViar);
        }

        private void Scheduler_Unloaded(object sender, RoutedEventArgs e)
        {
            this.DetachFromScheduler(sender as MisaViar);
        }

        protected override void OnItemsChanged(object e)
        {
            base.OnItemsChanged(e);
        }

        /// <summary>
        /// Called when scheduler's SelectedDateTime changes. Used to update selection when selected property is set from the code (set it to false initially) or navigation performed via controls.
        /// </summary>
        protected virtual void UpdateSelection()
        {
            // Returns while OnSelectionChanged is pushing a user selection to the scheduler, so
            // the change it causes does not reselect the items.
            if (_updatingSelection)
                return;

            // The first item's TimeScale is taken as the scale of the whole list.
            if (this.Items.Count > 0 && (Items[0] != null) && ((this.Scheduler != null)))
            {
                DateTimeInterval selection = this.Scheduler.SelectedDateTimeInterval;  //#8466
                TimeSpan itemsTimeScale = ((VisualInterval)Items[0]).TimeScale;
                // No selection leaves the item selection as it is. So does a full-day selection
                // with no selected visual interval while the items are shorter than a day.
                if (selection == null || (this.Scheduler.SelectedVisualInterval == null && selection.IsFullDay && itemsTimeScale.TotalDays < 1))
                    return;
                DateTime start = selection.Start, end = selection.End; //#8475
                TimeSpan selectedSpan = end - start;
                // A full-day selection counts as one day. Across midnight, the span is the shorter
                // of the part after the last midnight and the part before the first. For example,
                // 22:00 to 01:00 the next day gives 1 h after and 2 h before, so 1 h. 22:00 to
                // 00:00 the next day keeps the whole 2 h, because the end sits exactly on
                // midnight.
                if (selection.IsFullDay)
                {
                    selectedSpan = TimeSpan.FromDays(1);
                }
                else if (end.Date != start.Date)
                {
                    if (end != end.Date)
                        selectedSpan = end - end.Date; // #16541
                    if (start != start.Date) // #16535
                    {
                        TimeSpan otherDaySpan = start.Date.AddDays(1) - start;
                        if (otherDaySpan < selectedSpan)
                            selectedSpan = otherDaySpan;
                    }
                }

                var visualInterval = this.Scheduler.SelectedVisualInterval;
                // Items are reselected when there is no selected visual interval, when the items
                // are at least as coarse as it, or when the span is smaller than it. With
                // 30-minute items and a one-day selected interval, a 1.5 h span reselects, while a
                // full-day span of exactly one day does not.
                if (visualInterval == null || itemsTimeScale >= visualInterval.TimeScale || selectedSpan < visualInterval.TimeScale)
                {
                    // select new items:
                    this.SelectItems(start, end);
                }
            }
        }

        /// <summary>
        /// Selects visual interval items falling into the specified range.
        /// </summary>
        /// <param name="start">Start date.</param>
        /// <param name="end">End date.</param>
        protected virtual void SelectItems(DateTime start, DateTime end)
        {
            // Adds every interval lying wholly inside start to end. Nothing is cleared first, so
            // items already selected stay selected.
            int count = this.Items.Count;
            var selItems = this.SelectedItems;
            // select all that lies within range:
            for (int i = 0; i < count; i++)
            {
                VisualInterval item = this.Items[i] as VisualInterval;
                if (item != null)
                {
                    if (item.StartTime >= start && item.EndTime <= end)
                        selItems.Add(item);
                }
            }
            // try to select these that equals to the current selected visual interval:
            VisualInterval current = this.Scheduler.SelectedVisualInterval;
            // Among all selected items, the first whose start and end equal the scheduler's
            // selected visual interval becomes SelectedItem.
            if (current != null)
            {
                DateTime sd = current.StartTime;
                DateTime ed = current.EndTime;
                count = selItems.Count;
                for (int i = 0; i < count; i++)
                {
                    VisualInterval item = selItems[i] as VisualInterval;
                    if (item.StartTime == sd && item.EndTime == ed)
                    {
                        this.SelectedItem = item;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Removes selection from scheduler's selection.
        /// </summary>
        protected void ClearSelection()
        {
            // Dropping the anchor means the next pointer range starts from the new SelectedItem
            // rather than from an old item.
            if (_previousSelectedItem != null)
            {
                ((VisualInterval)_previousSelectedItem).IsSelected = false;
                _previousSelectedItem = null;
            }

            if (this.SelectedItem != null)
            {
                ((VisualInterval)this.SelectedItem).IsSelected = false;
            }

            // IsSelected is reset by hand for the anchor, the current item and every selected item,
            // since SelectedItems.Clear alone does not update the VisualInterval flags.
            foreach (VisualInterval item in this.SelectedItems.OfType<VisualInterval>())
                item.IsSelected = false;
            this.SelectedItems.Clear();
        }

        protected override void OnKeyDown(KeyRoutedEventArgs e)
        {
            // PageDown and PageUp move the scheduler's start time by a large step and take focus
            // back. Home selects today. Each is marked handled but still passed to the base
            // ListBox.
            switch (e.Key)
            {
                case Windows.System.VirtualKey.PageDown:
                    this.Scheduler.IncrementStartTimeLarge();
                    this.Focus();
                    e.Handled = true;
                    break;
                case Windows.System.VirtualKey.PageUp:
                    this.Scheduler.DecrementStartTimeLarge();
                    this.Focus();
                    e.Handled = true;
                    break;
                case Windows.System.VirtualKey.Home:
                    this.Scheduler.SelectedDateTime = DateTime.Today;
                    e.Handled = true;
                    break;
            }
            base.OnKeyDown(e);
        }

        protected override void OnPointerPressed(PointerRoutedEventArgs e)
        {
            // Any pointer press sets the flag, and every end of contact (release, cancel or exit)
            // clears it.
            _leftButtonDown = true;
            base.OnPointerPressed(e);
        }

        protected override void OnPointerCanceled(PointerRoutedEventArgs e)
        {
            _leftButtonDown = false;
            base.OnPointerCanceled(e);
        }

        protected override void OnPointerReleased(PointerRoutedEventArgs e)
        {
            _leftButtonDown = false;
            base.OnPointerReleased(e);
        }

        protected override void OnPointerExited(PointerRoutedEventArgs e)
        {
            _leftButtonDown = false;
            base.OnPointerExited(e);
        }

        /// <summary>
        /// Handles <see cref="E:System.Windows.Controls.Primitives.Selector.SelectionChanged"/> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An <see cref="T:System.Windows.Controls.SelectionChangedEventArgs"/> that contains the event data.</param>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Returns on reentry and when nothing is selected, so deselecting the last item never
            // reaches the scheduler.
            if (_handlingSelectionChanged || this.SelectedItem == null)
                return;

            // Both flags stay set until the very end. Meanwhile UpdateSelection and nested
            // SelectionChanged calls return early.
            _updatingSelection = true;
            _handlingSelectionChanged = true;

            // The scheduler's selected visual interval follows SelectedItem before the
            // multi-selection is rebuilt.
            if (this.SelectedItem != null)
                this.Scheduler.SelectedVisualInterval = (VisualInterval)this.SelectedItem;
            // selItems is the working list of what should end up selected. removedSelItems starts
            // as the items the ListBox has just removed.
            List<object> selItems = new List<object>(this.SelectedItems);  // #8311: Removed items are not removed from SelectedItems

            // build list of removed items so that the original selection is the same:
            List<object> removedSelItems = new List<object>();
            foreach (Object item in e.RemovedItems)
                removedSelItems.Add(item);
            // With Ctrl and an added item, every other selected item moves to the removed list,
            // leaving only the new one. With Ctrl and only removals, the gap inside the remaining
            // selection is filled in.
            if (KeyboardUtil.Ctrl)
            {
                if (e.AddedItems.Count > 0)
                {
                    for (int i = this.SelectedItems.Count - 1; i >= 0; i--)
                    {
                        if (selItems[i] != e.AddedItems[0])
                        {
                            removedSelItems.Add(selItems[i]);
                            selItems.RemoveAt(i);
                        }
                    }
                }
                else if (selItems.Count > 0)
                {
                    // handle unselect:
                    var firstSelectedItemIndex = this.Items.IndexOf(selItems[0]);  // #8379: on backward scrolling the first element is not selected, and mess up with indexes
                    // For example, remaining items at indexes 5, 3 and 8 give start 3 and end 8.
                    // Items 3 through 8 are all selected and taken off the removed list.
                    int start = firstSelectedItemIndex;
                    int end = start;
                    foreach (VisualInterval vis in selItems)
                    {
                        int index = this.Items.IndexOf(vis);
                        if (index < start)
                            start = index;
                        else if (index > end)
                            end = index;
                    }
                    for (int i = start; i <= end; i++)
                    {
                        object visItem = this.Items[i];
                        if (removedSelItems.Contains(visItem))
                            removedSelItems.Remove(visItem);
                        if (!selItems.Contains(visItem))
                            selItems.Add(visItem); //#8271
                    }
                }
            }

            // While the pointer is down and the list has focus, the selection is widened to a
            // contiguous range.
            if (_leftButtonDown && this.HasFocus())
            {
                if (e.AddedItems.Count > 0)
                {
                    // The range runs from the new SelectedItem to the furthest removed item. With
                    // SelectedItem at 6 and removed items at 2 and 4, indexes 2 to 6 are selected,
                    // and the removed list is emptied so none of them is deselected.
                    int start = this.Items.IndexOf(this.SelectedItem);
                    int end = start;
                    foreach (VisualInterval vis in removedSelItems)
                    {
                        int index = this.Items.IndexOf(vis);
                        if (index < start)
                            start = index;
                        else if (index > end)
                            end = index;
                    }
                    removedSelItems.Clear();
                    for (int i = start; i <= end; i++)
                    {
                        if (!selItems.Contains(this.Items[i]))
                            selItems.Add(this.Items[i]);
                    }
                }
                else
                {
                    if (e.RemovedItems.Count > 0)
                    {
                        // With only removals and a known anchor, removed items extend the range
                        // only on the side of SelectedItem away from the anchor: forward when
                        // SelectedItem lies after it, backward otherwise. The removed list is then
                        // emptied.
                        if (_previousSelectedItem != null)
                        {
                            int start = this.Items.IndexOf(this.SelectedItem);
                            int end = start;
                            if (this.Items.IndexOf(this.SelectedItem) > this.Items.IndexOf(_previousSelectedItem))
                            {
                                foreach (VisualInterval vis in removedSelItems)
                                {
                                    int index = this.Items.IndexOf(vis);
                                    if (index > end)
                                        end = index;
                                }
                            }
                            else
                            {
                                foreach (VisualInterval vis in removedSelItems)
                                {
                                    int index = this.Items.IndexOf(vis);
                                    if (index < start)
                                        start = index;
                                }
                            }
                            removedSelItems.Clear();
                            for (int i = start; i <= end; i++)
                            {
                                if (!selItems.Contains(this.Items[i]))
                                    selItems.Add(this.Items[i]);
                            }
                        }
                    }
                }
            }

            // The old anchor loses its IsSelected flag only if it is no longer among
            // SelectedItems. SelectedItem then becomes the anchor for the next change.
            if (_previousSelectedItem != null && _previousSelectedItem != this.SelectedItem)
            {
                if (!this.SelectedItems.Contains(_previousSelectedItem))
                    ((VisualInterval)_previousSelectedItem).IsSelected = false;
            }
            _previousSelectedItem = this.SelectedItem;

            // Removals run before additions, so an item that is in both lists ends up selected.
            if (removedSelItems.Count > 0)
            {
                for (int i = removedSelItems.Count - 1; i >= 0; i--)
                {
                    VisualInterval item = removedSelItems[i] as VisualInterval;
                    if (item != null)
                    {
                        this.SelectedItems.Remove(item);
                        item.IsSelected = false;
                    }
                }
            }

            // IsSelected is set by hand alongside SelectedItems, matching the manual reset in
            // ClearSelection.
            for (int i = selItems.Count - 1; i >= 0; i--)
            {
                VisualInterval item = selItems[i] as VisualInterval;
                if (item != null)
                {
                    this.SelectedItems.Add(item);
                    item.IsSelected = true;
                }
            }

            // avoid messing up selection on mouse hover because of hit testing turned called and ListBox's OnMouseMove sets selected property for the items under cursor
            if (this.Scheduler != null && this.HasFocus())
                this.Scheduler.UpdateSelectedDateTimeInterval(this.SelectedItems);

            // The flags are cleared only after the scheduler has been updated, so UpdateSelection
            // ignores the interval change this handler caused.
            _handlingSelectionChanged = false;
            _updatingSelection = false;
        }
        #endregion

        #region Scheduler event handlers
        /// <summary>
        /// Without focus, the list drops its selection. With focus, it re-reads the scheduler's
        /// interval through UpdateSelection, which returns early while this list is the one pushing
        /// the change.
        /// </summary>
        private void Scheduler_SelectedDateTimeIntervalChanged(object sender, EventArgs e)
        {
            if (!this.HasFocus())
                this.ClearSelection();
            else
                this.UpdateSelection();
        }
        #endregion
    }
}
