using System.Collections.Specialized;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using C1.MisaVia;

namespace C1.Xaml.Schedule
{
	/// <summary>
	/// Defines class VisualIntervalGroupsPresenter. Derives from the VisualIntervalsPresenter to provide rendering of visual interval groups.
	/// </summary>
	public class VisualIntervalGroupsPresenter : VisualIntervalsPresenter, ICollectionChangedListener
	{
		#region Fields
		private WeakCollectionChangedListener _listener;
		#endregion

		#region Base overrides
		///<summary>
		/// Attaches Scheduler events.
		///</summary>
		protected override void AttachSchedulerEvents()
		{
			if (this.SchedulerGroup != null)
			{
				VisualIntervalCollection obs = this.SchedulerGroup.VisualIntervalGroups;
				// The listener is created before the base subscription, which lets UWP deliver
				// collection changes after attaching.
				_listener = WeakCollectionChangedListener.CreateIfNecessary(obs, this);
			}
			// in UWP we should call the base method after subscription to collection changed event:
			base.AttachSchedulerEvents();
		}
        
        ///<summary>
        ///Disconnects scheduler events.
        ///</summary>
        protected override void DetachFromScheduler(MisaViar scheduler)
		{
			if (this.SchedulerGroup != null)
			{
				// _listener can be null here even when SchedulerGroup is set, so it is checked
				// before disconnecting.
				if (_listener != null) //#8504: got _listener as null while switching to week tab
				{
					_listener.Disconnect();
					_listener = null;
				}
			}
            base.DetachFromScheduler(scheduler);
            if (scheduler != null)
            {
                // ItemsSource is cleared later on the UI thread, not during the detach callback
                // itself.
                PlatformIndependent.C1BeginInvoke(this, () =>
                {
                    this.ItemsSource = null;
                });
            }
        }

		/// <summary>
		/// Updates selection to show in interval groups container intervals included into current selection.
		/// </summary>
		protected override void UpdateSelection()
		{
			if (_updatingSelection)
				return;

			if (this.Items.Count > 0)
			{
				DateTimeInterval selection = this.Scheduler.SelectedDateTimeInterval;    //#8466

                // Group items only show full-day selections; any other selection clears them.
                if (selection != null && selection.IsFullDay)
                {
                    this.SelectItems(selection.Start, selection.End);
                    return;
                }
                else
                {
                    this.ClearSelection();
                }
			}
		}
		#endregion
		#region Scheduler events
		void ICollectionChangedListener.OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
            // A collection change arriving after this control has left the scheduler detaches from
            // the remembered scheduler.
            if (this.Scheduler == null)
            {
                DetachFromScheduler(_prevScheduler);
                return;
            } 
				
			if (this.SchedulerGroup != null && sender == this.SchedulerGroup.VisualIntervalGroups && this.Items.Count > 0 && Items[0] != null)
			{
				this.UpdateSelection();
			}
		}
		#endregion
	}
}
