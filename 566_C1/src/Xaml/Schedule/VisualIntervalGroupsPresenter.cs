/*
 * Shows visual interval groups and keeps their selection in step with the scheduler's selected
 * interval. Attaching watches the group's VisualIntervalGroups collection through a weak listener,
 * and detaching disconnects that listener before the base detach runs. Each collection change
 * either detaches, when no scheduler remains, or refreshes the selection.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using C1.Xaml.Calendar;
using System.Collections.Specialized;
using C1.MisaVia;

namespace C1.Xaml.Schedule
{
	/// <summary>
	/// Represents an items control that displays <see cref="VisualIntervalGroup"/> items in the MisaVia control.
	/// </summary>
	public class VisualIntervalGroupsPresenter : VisualIntervalsPresenter, ICollectionChangedListener
	{
		WeakCollectionChangedListener _listener;

		protected override void AttachSchedulerEvents()
		{
			if (SchedulerGroup != null)
			{
				VisualIntervalCollection intervals = SchedulerGroup.VisualIntervalGroups;

				_listener = WeakCollectionChangedListener.CreateIfNecessary(intervals, this);
			}

			base.AttachSchedulerEvents();
		}

		protected override void DetachFromScheduler(MisaViar scheduler)
		{
			if (SchedulerGroup != null)
			{
				if (_listener != null)
				{
					_listener.Disconnect();
					_listener = null;
				}
			}

			base.DetachFromScheduler(scheduler);

			if (scheduler != null)
			{
				// ItemsSource is cleared through C1BeginInvoke, and only when a scheduler was
				// passed in.
				this.C1BeginInvoke(() =>
				{
					this.ItemsSource = null;
				});
			}
		}

		protected override void UpdateSelection()
		{
			// Skips the update while a selection update is already in progress.
			if (_updatingSelection)
				return;

			if (this.Items.Count > 0)
			{
				DateTimeInterval interval = Scheduler.SelectedDateTimeInterval;
				// Only a full-day interval selects the items from its start to its end; a missing
				// or partial-day interval clears the selection.
				if (interval != null && interval.IsFullDay)
					SelectItems(interval.Start, interval.End);
				else
					ClearSelection();
			}
		}

		void ICollectionChangedListener.OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (Scheduler == null)
			{
				// With no scheduler left, the previous one is used to unhook the listener.
				DetachFromScheduler(_prevScheduler);
				return;
			}


			// Only changes to this group's own collection, with a non-null first item, refresh the
			// selection.
			if (SchedulerGroup != null && sender == SchedulerGroup.VisualIntervalGroups && Items.Count > 0 && Items[0] != null)
			{
				UpdateSelection();
			}
		}
	}
}
