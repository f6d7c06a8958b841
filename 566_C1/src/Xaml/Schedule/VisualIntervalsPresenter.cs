using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using C1.Xaml;
using C1.Xaml.Calendar;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// ListBox derived class which serves as an ItemsPresenter for the time intervals in day, week and month scheduler views.
    /// </summary>
    public partial class VisualIntervalsPresenter : ListBox
    {
        /// <summary>
        /// The MisaViar to which the presenter is attached.
        /// </summary>
        [System.CLSCompliant(false)]
        protected MisaViar _prevScheduler;

        private object _previousSelectedItem;
        private bool _leftButtonDown;
        [System.CLSCompliant(false)]
        protected bool _updatingSelection;
        private bool _handlingSelectionChanged;

        ///<summary>
        /// Override to create and return an item that is used to visualize the VisualInterval (VisualIntervalPresenter).
        ///</summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new VisualIntervalPresenter();
        }

        internal SchedulerGroupItem SchedulerGroup { get; set; }

        /// <summary>
        /// Returns the MisaViar to which the presenter is attached.
        /// </summary>
        public MisaViar Scheduler
        {
            get
            {
                return (MisaViar)VTreeHelper.GetParentOfType(this, typeof(MisaViar));
            }
        }

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            DetachFromScheduler(_prevScheduler);
            AttachToScheduler();
        }

        /// <summary>
        /// Correctly attaches the presenter to the MisaViar when calling OnApplyTemplate.
        /// </summary>
        protected void AttachToScheduler()
        {
            _prevScheduler = Scheduler;
            if (Scheduler == null)
                return;

            var vm = DataContext as MisaViarViewModel;
            if (vm != null)
            {
                SchedulerGroup = vm.VisibleGroupItems[0];
            }
            else
            {
                SchedulerGroup = Scheduler.VisibleGroupItems[0];
            }
            AttachSchedulerEvents();
        }

        private void Scheduler_TemplateChanged(object sender, EventArgs e)
        {
            DetachFromScheduler(sender as MisaViar);
        }

        private void Scheduler_Unloaded(object sender, RoutedEventArgs e)
        {
            DetachFromScheduler(sender as MisaViar);
        }

        ///<summary>
        /// Called when the items collection of an ItemsControl has changed.
        ///</summary>
        protected override void OnItemsChanged(object e)
        {
            base.OnItemsChanged(e);
        }

        /// <summary>
        /// Updates the selected VisualIntervals to match the SelectedVisualInterval upon receiving notification from SelectionService.CurrentSelection
        /// </summary>
        protected virtual void UpdateSelection()
        {
            if (_updatingSelection)
            {
                return;
            }

            // Runs only when there are items and the presenter sits under a scheduler; the first
            // item's TimeScale stands for the whole list.
            if (Items.Count > 0 && Items[0] != null && Scheduler != null)
            {
                DateTimeInterval selInterval = Scheduler.SelectedDateTimeInterval;
                TimeSpan timeScale = ((VisualInterval)Items[0]).TimeScale;
                // Nothing to select when there is no selected range, or when a full-day range with
                // no selected slot meets a view whose slots are shorter than a day.
                if (selInterval == null || ((Scheduler.SelectedVisualInterval == null)
                    && (selInterval.IsFullDay && timeScale.TotalDays < 1)))
                {
                    return;
                }
                DateTime start = selInterval.Start;
                DateTime end = selInterval.End;
                var span = end - start;
                // A full-day range is treated as one day long whatever its start and end, so it
                // can be compared with day-sized slots.
                if (selInterval.IsFullDay)
                {
                    span = TimeSpan.FromDays(1);
                }
                else if (end.Date != start.Date)
                {
                    if (end != end.Date)
                    {
                        span = end - end.Date;
                    }
                    if (start != start.Date)
                    {
                        // The start day counts only up to midnight, e.g. 23:00 gives one hour.
                        var time = start.Date.AddDays(1) - start;
                        if (time < span)
                        {
                            span = time;
                        }
                    }
                }
                VisualInterval vi = Scheduler.SelectedVisualInterval;
                // Reselects when there is no selected slot, when this view's slots are at least as
                // long as that slot, or when the range is shorter than that slot.
                if (vi == null || timeScale >= vi.TimeScale ||
                    span < vi.TimeScale)
                {
                    SelectItems(start, end);
                }
            }
        }

        /// <summary>
        /// Selects the items in the VisualIntervalsPresenter which are contained by the supplied time interval, also selecting the item corresponding to SelectedVisualInterval of the Scheduler.
        /// </summary>
        /// <param name="start">The start date of the time interval.</param>
        /// <param name="end">The end date of the time interval.</param>
        protected virtual void SelectItems(DateTime start, DateTime end)
        {
            var count = Items.Count;
            var list = this.SelectedItems;
            // Adds to the existing selection and never clears it first; only slots lying wholly
            // inside [start, end] are added.
            for (int i = 0; i < count; i++)
            {
                var vi = Items[i] as VisualInterval;
                if (vi != null && vi.StartTime >= start && vi.EndTime <= end)
                {
                    list.Add(vi);
                }
            }
            if (Scheduler.SelectedVisualInterval == null)
                return;
            var startS = Scheduler.SelectedVisualInterval.StartTime;
            var endS = Scheduler.SelectedVisualInterval.EndTime;
            count = list.Count;
            // Of the newly selected slots, the one matching the scheduler's selected slot exactly
            // becomes SelectedItem.
            for (int i = 0; i < count; i++)
            {
                var vi = list[i] as VisualInterval;
                if (vi.StartTime == startS && vi.EndTime == endS)
                {
                    SelectedItem = vi;
                    break;
                }
            }
        }

        /// <summary>
        /// Clears the current selection.
        /// </summary>
        protected void ClearSelection()
        {
            // The previous item's IsSelected flag is cleared on its own, since the selection
            // change alone does not reset it.
            if (_previousSelectedItem != null)
            {
                ((VisualInterval)_previousSelectedItem).IsSelected = false;
                _previousSelectedItem = null;
            }
            if (SelectedItem != null)
            {
                ((VisualInterval)SelectedItem).IsSelected = false;
            }
            foreach (VisualInterval item in SelectedItems.OfType<VisualInterval>())
                item.IsSelected = false;
            ((IList<object>)SelectedItems).Clear();
        }

        /// <summary>
        /// Called before the UIElement.KeyDown event occurs.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnKeyDown(KeyRoutedEventArgs e)
        {
            switch (e.Key)
            {
                case VirtualKey.PageDown:
                    Scheduler.IncrementStartTimeLarge();
                    this.Focus();
                    e.Handled = true;
                    break;

                case VirtualKey.PageUp:
                    Scheduler.DecrementStartTimeLarge();
                    this.Focus();
                    e.Handled = true;
                    break;

                case VirtualKey.Home:
                    // Home moves the selected date to today but keeps base handling and focus
                    // unchanged, unlike the paging keys.
                    Scheduler.SelectedDateTime = DateTime.Today;
                    e.Handled = true;
                    break;
                default:
                    break;
            }
            // The base handler runs even for keys marked handled here.
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Occurs when the left mouse button is pressed down when this control has mouse capture.
        /// </summary>
        protected override void OnPointerPressed(PointerRoutedEventArgs e)
        {
            // The flag records a pointer drag in progress; OnSelectionChanged uses it to extend
            // the selection into a range.
            _leftButtonDown = true;
            base.OnPointerPressed(e);
        }

        /// <summary>
        /// Called when a pointer loses contact with this element in an abnormal way.
        /// </summary>
        protected override void OnPointerCanceled(PointerRoutedEventArgs e)
        {
            // Cancel, release and exit all end the drag so that a later change is not treated as
            // range selection.
            _leftButtonDown = false;
            base.OnPointerCanceled(e);
        }

        /// <summary>
        /// Called when the PointerReleasedEvent_br (defined by UIElement) is raised by this element. Implement this method to add class handling for this event.
        /// </summary>
        protected override void OnPointerReleased(PointerRoutedEventArgs e)
        {
            _leftButtonDown = false;
            base.OnPointerReleased(e);
        }

        /// <summary>
        /// Occurs when the user moves the mouse pointer outside the bounds of this element when the mouse button is pressed while the pointer is over this element.
        /// </summary>
        protected override void OnPointerExited(PointerRoutedEventArgs e)
        {
            _leftButtonDown = false;
            base.OnPointerExited(e);
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The _handlingSelectionChanged guard stops reentry when SelectedItems is edited
            // below. A null SelectedItem ends handling.
            if (_handlingSelectionChanged || SelectedItem == null)
            {
                return;
            }
            // _updatingSelection makes UpdateSelection skip while this handler pushes changes back
            // to the scheduler.
            _updatingSelection = true;
            _handlingSelectionChanged = true;
            if (SelectedItem != null)
            {
                Scheduler.SelectedVisualInterval = (VisualInterval)SelectedItem;
            }

            // Works on copies, since SelectedItems is changed inside the loops below.
            var newItems = new List<object>(SelectedItems);
            var selectedRemovedList = new List<object>();
            foreach (var item in e.RemovedItems)
            {
                selectedRemovedList.Add(item);
            }

            // With Ctrl held, a click keeps only the clicked slot. Otherwise the selection is
            // filled to a contiguous run from its lowest to its highest index.
            if (KeyboardUtil.Ctrl)
            {
                if (e.AddedItems.Count > 0)
                {
                    // newItems starts as a copy of SelectedItems, so the indexes line up while
                    // walking back.
                    for (int i = SelectedItems.Count - 1; i >= 0; i--)
                    {
                        if (newItems[i] != e.AddedItems[0])
                        {
                            selectedRemovedList.Add(newItems[i]);
                            newItems.RemoveAt(i);
                        }
                    }
                }
                else if (newItems.Count > 0)
                {
                    var first = Items.IndexOf(newItems[0]);
                    var last = first;
                    foreach (VisualInterval vi in newItems)
                    {
                        var index = Items.IndexOf(vi);
                        if (index < first)
                        {
                            first = index;
                        }
                        else if (index > last)
                        {
                            last = index;
                        }
                    }
                    for (var i = first; i <= last; i++)
                    {
                        var vi = Items[i];
                        // Slots inside the filled run are kept selected even if the list reported
                        // them as removed.
                        if (selectedRemovedList.Contains(vi))
                        {
                            selectedRemovedList.Remove(vi);
                        }
                        if (!newItems.Contains(vi))
                        {
                            newItems.Add(vi);
                        }
                    }
                }
            }
            // During a drag with focus, the selection grows to cover every slot between
            // SelectedItem and the farthest slot just removed.
            if (_leftButtonDown && this.HasFocus())
            {
                if (e.AddedItems.Count > 0)
                {
                    var first = Items.IndexOf(SelectedItem);
                    var last = first;
                    foreach (VisualInterval vi in selectedRemovedList)
                    {
                        var index = Items.IndexOf(vi);
                        if (index < first)
                        {
                            first = index;
                        }
                        else if (index > last)
                        {
                            last = index;
                        }
                    }
                    selectedRemovedList.Clear();
                    for (var i = first; i <= last; i++)
                    {
                        if (!newItems.Contains(Items[i]))
                        {
                            newItems.Add(Items[i]);
                        }
                    }
                }
                else if (e.RemovedItems.Count > 0 && _previousSelectedItem != null)
                {
                    var first = Items.IndexOf(SelectedItem);
                    var last = first;
                    if (Items.IndexOf(SelectedItem) > Items.IndexOf(_previousSelectedItem))
                    {
                        foreach (VisualInterval vi in selectedRemovedList)
                        {
                            var index = Items.IndexOf(vi);
                            if (index > last)
                            {
                                last = index;
                            }
                        }
                    }
                    else
                    {
                        foreach (VisualInterval vi in selectedRemovedList)
                        {
                            var index = Items.IndexOf(vi);
                            if (index < first)
                            {
                                first = index;
                            }
                        }
                    }
                    selectedRemovedList.Clear();
                    for (var i = first; i <= last; i++)
                    {
                        if (!newItems.Contains(Items[i]))
                        {
                            newItems.Add(Items[i]);
                        }
                    }
                }
            }
            // The old item's flag is cleared only when it is neither the current item nor still in
            // the selection.
            if ((_previousSelectedItem != null) && (_previousSelectedItem != SelectedItem) &&
                !SelectedItems.Contains(_previousSelectedItem))
            {
                ((VisualInterval)_previousSelectedItem).IsSelected = false;
            }
            _previousSelectedItem = SelectedItem;


            if (selectedRemovedList.Count > 0)
            {
                // Removals run before additions, so a slot in both lists ends up selected.
                for (int i = selectedRemovedList.Count - 1; i >= 0; i--)
                {
                    var vi = selectedRemovedList[i] as VisualInterval;
                    if (vi != null)
                    {
                        SelectedItems.Remove(vi);
                        vi.IsSelected = false;
                    }
                }
            }

            for (int i = newItems.Count - 1; i >= 0; i--)
            {
                var vi = newItems[i] as VisualInterval;
                if (vi != null)
                {
                    SelectedItems.Add(vi);
                    vi.IsSelected = true;
                }
            }

            // The scheduler's date range is updated only while this presenter has focus; otherwise
            // the reverse handler would clear it.
            if (Scheduler != null && this.HasFocus())
                Scheduler.UpdateSelectedDateTimeInterval(SelectedItems);
            _handlingSelectionChanged = false;
            _updatingSelection = false;
        }

        private void Scheduler_SelectedDateTimeIntervalChanged(object sender, EventArgs e)
        {
            // A presenter without focus drops its selection and does not mirror the scheduler's
            // range.
            if (!this.HasFocus())
            {
                ClearSelection();
                return;
            }
            UpdateSelection();
        }


    }
}
