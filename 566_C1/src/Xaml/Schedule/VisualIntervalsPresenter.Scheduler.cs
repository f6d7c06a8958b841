// Written from their callers (in no part): the presenter's hooks to its scheduler, which
// AttachToScheduler and the presenter's handlers call and the derived presenters override
// (MisaViarPresenter, VisualIntervalGroupsPresenter call the base after their own work).
namespace C1.Xaml.Schedule
{
    public partial class VisualIntervalsPresenter
    {
        /// <summary>
        /// Subscribes the presenter to its scheduler: the template change and unloading detach it, a
        /// new selected range is mirrored, and the presenter's own selection is pushed to the scheduler.
        /// </summary>
        protected virtual void AttachSchedulerEvents()
        {
            var scheduler = _prevScheduler;
            if (scheduler == null)
                return;
            scheduler.TemplateChanged += Scheduler_TemplateChanged;
            scheduler.Unloaded += Scheduler_Unloaded;
            scheduler.SelectedDateTimeIntervalChanged += Scheduler_SelectedDateTimeIntervalChanged;
            SelectionChanged += OnSelectionChanged;
        }

        /// <summary>
        /// Removes what <see cref="AttachSchedulerEvents"/> added and forgets the scheduler and its group.
        /// </summary>
        protected virtual void DetachFromScheduler(MisaViar scheduler)
        {
            SelectionChanged -= OnSelectionChanged;
            if (scheduler != null)
            {
                scheduler.TemplateChanged -= Scheduler_TemplateChanged;
                scheduler.Unloaded -= Scheduler_Unloaded;
                scheduler.SelectedDateTimeIntervalChanged -= Scheduler_SelectedDateTimeIntervalChanged;
            }
            if (scheduler == _prevScheduler)
                _prevScheduler = null;
            SchedulerGroup = null;
        }
    }
}
