/*
 * Implements reversible editing operations as command objects, each pairing a Do step that applies
 * a change with an Undo step that restores the state captured when the command was built. Most
 * commands snapshot the old value in the constructor, so each must be built before the view or
 * task is changed. Execute and Unexecute, inherited or overridden, wrap Do and Undo with optional
 * confirmation callbacks on the view: if the after-edit check fails, the change is rolled back.
 * Only a successful Execute pushes the command onto the undo stack; Unexecute never touches it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;

namespace C1.Win.RenvaLin
{
    /// <summary>
    /// Shared base for commands that edit several tasks at once, applying the confirm, apply,
    /// confirm-again pattern to every task in the array.
    /// </summary>
    abstract class TaskArrayCommand : BaseCommand
    {
        #region ctor

        /// <summary>
        /// The tasks edited by this command, kept as the array reference passed in; subclasses read
        /// it in Do and Undo.
        /// </summary>
        protected Task[] tasks;

        public TaskArrayCommand(RenvaLin view, Task[] tasks) : base (view)
        {
            this.tasks = tasks;
        }

        #endregion //ctor

        #region implementation

        /// <summary>
        /// When check is true, every task must pass ConfirmEditTask before anything changes, so one
        /// refusal cancels the whole batch with no edit made. When check is false, both
        /// confirmation loops are skipped and the command always succeeds.
        /// </summary>
        internal override bool Execute(bool check)
        {
            foreach (Task t in tasks)
            {
                if (check && !View.ConfirmEditTask(t))
                {
                    return false;
                }
            }

            Do();

            foreach (Task t in tasks)
            {
                if (check && !View.ConfirmAfterEditTask(t))
                {
                    // The change is already applied to all tasks, so one refused task rolls back
                    // the whole batch, not just that task.
                    Undo();
                    return false;
                }
            }

            // Only a fully confirmed execution is recorded; both failure paths return before this
            // line, leaving the undo stack unchanged.
            this.AddCommandToUndoStack();

            return true;
        }

        /// <summary>
        /// Mirror of Execute for undoing: same confirmations around Undo, and a refused after-check
        /// re-applies Do so the tasks return to their edited state. The undo stack is not modified
        /// here.
        /// </summary>
        internal override bool Unexecute(bool check)
        {
            foreach (Task t in tasks)
            {
                if (check && !View.ConfirmEditTask(t))
                {
                    return false;
                }
            }

            Undo();

            foreach (Task t in tasks)
            {
                if (check && !View.ConfirmAfterEditTask(t))
                {
                    Do();
                    return false;
                }
            }

            return true;
        }

        #endregion //implementation
    }

    /// <summary>
    /// Moves tasks to a new outline position and, on undo, nests each one back under the parent it
    /// had when the command was created.
    /// </summary>
    class ChangeOutlineLevelCommand : TaskArrayCommand
    {
        int position;
        Task[] oldParentTasks;

        public ChangeOutlineLevelCommand(RenvaLin view, int position, Task[] tasks) : base(view, tasks)
        {
            this.position = position;
            this.tasks = tasks;

            // Parents are recorded index by index, so oldParentTasks[i] always belongs to
            // tasks[i]; building the command after RelinkTasks would record the new parents
            // instead.
            oldParentTasks = new Task[tasks.Length];

            for (int i = 0; i < tasks.Length; i++)
            {
                oldParentTasks[i] = tasks[i].OutlineParent;
            }
        }

        protected override void Do()
        {
            View.RelinkTasks(position, tasks);
        }

        /// <summary>
        /// Restores tasks one at a time in array order, each under its recorded parent at the same
        /// position.
        /// </summary>
        protected override void Undo()
        {
            for (int i = 0; i < tasks.Length; i++)
            {
                View.NestTask(position, tasks[i], oldParentTasks[i]);
            }
        }
    }

    /// <summary>
    /// Sets the Inactive flag on a group of tasks to one value and restores each task's own
    /// previous flag on undo.
    /// </summary>
    class SetInactiveCommand : TaskArrayCommand
    {
        bool active;
        /// <summary>
        /// Keyed by task, so a task listed twice is stored once; its value is read before any
        /// change, so both entries hold the same original flag.
        /// </summary>
        Dictionary<Task, bool> oldValues = new Dictionary<Task, bool>();

        public SetInactiveCommand(RenvaLin view, bool active,  Task[] tasks) : base(view, tasks)
        {
            this.active = active;

            foreach (var task in this.tasks)
            {
                oldValues[task] = task.Inactive;
            }
        }

        protected override void Do()
        {
            foreach (var task in tasks)
            {
                // Uninitialized tasks are skipped in both directions, so their flag is neither set
                // nor restored.
                if (task.Initialized)
                {
                    task.Inactive = active;
                }
            }           
        }

        protected override void Undo()
        {
            foreach (var task in tasks)
            {
                if (task.Initialized)
                {
                    task.Inactive = oldValues[task];
                }
            }           
        }
    }

    /// <summary>
    /// Flips the view's project summary row; the stored value is the one Undo restores, and Do
    /// always sets the opposite.
    /// </summary>
    class ToggleProjectSummaryCommand : BaseCommand
    {
        bool showProjectSummary;

        public ToggleProjectSummaryCommand(RenvaLin view, bool showProjectSummary) : base(view) { this.showProjectSummary = showProjectSummary; }

        protected override void Do()
        {
            View.ShowProjectSummary = !showProjectSummary;
        }

        protected override void Undo()
        {
            View.ShowProjectSummary = showProjectSummary;
        }
    }

    /// <summary>
    /// Replaces the view's grouping and its MaintainHierarchy flag, keeping the previous set of
    /// group items so they can be reapplied on undo.
    /// </summary>
    class GroupCommand : BaseCommand
    {
        bool oldMaintainHierarchy, newMaintainHierarchy;
        GroupModelCollection oldGroup;
        GroupModelCollection newGroup;

        /// <summary>
        /// Snapshots the current group items and hierarchy flag; newGroup starts empty and must be
        /// filled through AddGroup or AddGroups before the command executes.
        /// </summary>
        public GroupCommand(RenvaLin view) : base(view)
        {
            oldGroup = new GroupModelCollection();

            GroupDefinition groupDef = View.GroupDefinition;

            foreach (BaseGroup item in groupDef.Items)
            {
                oldGroup.Add(item);
            }

            oldMaintainHierarchy = groupDef.MaintainHierarchy;

            newGroup = new GroupModelCollection();
        }

        protected override void Do()
        {
            // Items are cleared before the hierarchy flag changes, so the new mode never runs with
            // the old items. If AddGroups was never called, newMaintainHierarchy stays false, so a
            // view in hierarchy mode is switched off here.
            if (oldMaintainHierarchy != newMaintainHierarchy)
            {
                View.GroupDefinition.Items.Clear();
                View.GroupDefinition.MaintainHierarchy = newMaintainHierarchy;
            }

            // An empty group list means no grouping: for example, a command with no groups added
            // clears grouping on Do, and Undo clears it again if there were no groups before.
            if (newGroup.Count > 0)
            {
                View.Group(newGroup);
            }
            else
            {
                View.ClearGroup();
            }
        }

        protected override void Undo()
        {
            if (oldMaintainHierarchy != newMaintainHierarchy)
            {
                View.GroupDefinition.Items.Clear();
                View.GroupDefinition.MaintainHierarchy = oldMaintainHierarchy;
            }

            if (oldGroup.Count > 0)
            {
                View.Group(oldGroup);
            }
            else
            {
                View.ClearGroup();
            }
        }

        public void AddGroup(BaseGroup newValue)
        {
            newGroup.Add(newValue);
        }

        /// <summary>
        /// Sets the target hierarchy mode as well as appending the groups; AddGroup appends without
        /// touching the mode.
        /// </summary>
        public void AddGroups(ICollection<BaseGroup> newValue, bool newMaintainHierarchy)
        {
            this.newMaintainHierarchy = newMaintainHierarchy;

            foreach (var item in newValue)
            {
                newGroup.Add(item);
            }
        }
    }

    /// <summary>
    /// Toggles the view's MaintainHierarchy setting: Do applies the negation of the stored value
    /// and Undo applies the stored value itself.
    /// </summary>
    class ToggleFlagCommand : BaseCommand
    {
        bool active;

        public ToggleFlagCommand(RenvaLin view, bool newValue) : base(view)
        {
            active = newValue;
        }

        protected override void Do()
        {
            View.SetMaintainHierarchy(!active);
        }

        protected override void Undo()
        {
            View.SetMaintainHierarchy(active);
        }
    }

    /// <summary>
    /// Switches the view's current task filter, with null meaning no filter at all.
    /// </summary>
    class ChangeFilterCommand : BaseCommand
    {
        BaseTaskFilter oldFilter, newFilter;

        public ChangeFilterCommand(RenvaLin view, BaseTaskFilter newFilter) : base(view)
        {
            var oldFilter = view.FilterDefinition.CurrentFilter;

            // When the caller passes the very filter that is already current, a clone is stored as
            // the new filter so that old and new are separate objects. Advanced filters are kept
            // as the same instance.
            if (oldFilter != null && (object)oldFilter == (object)newFilter &&
                !(oldFilter is AdvancedFilter))
            {
                this.newFilter = newFilter.Clone() as BaseTaskFilter;
            }
            else
            {
                this.newFilter = newFilter;
            }

            // The field takes the current filter here; the local with the same name above is only
            // used for the instance check.
            this.oldFilter = view.FilterDefinition.CurrentFilter;
        }

        /// <summary>
        /// A null filter, for example from a command whose previous state had no filter, clears all
        /// filters instead of applying one.
        /// </summary>
        private void ApplyFilter(BaseTaskFilter filter)
        {
            if(filter == null)
            {
                View.ClearFilters();
            }
            else
            {
                View.ApplyFilter(filter);
            }
        }

        protected override void Do()
        {
            ApplyFilter(newFilter);
        }

        protected override void Undo()
        {
            ApplyFilter(oldFilter);
        }
    }

    /// <summary>
    /// Replaces the whole list of advanced filters and restores the previous list on undo.
    /// </summary>
    class ChangeAdvancedFiltersCommand : BaseCommand
    {
        List<AdvancedFilter> oldValue;
        List<AdvancedFilter> newValue;

        AdvancedFilterCollection currentFilters;

        public ChangeAdvancedFiltersCommand(RenvaLin view, ICollection<AdvancedFilter> newValue) : base(view)
        {
            // Keeps a reference to the view's live collection; old and new contents are copied
            // into separate lists so later changes to the collection do not alter them.
            this.currentFilters = view.FilterDefinition.Items;

            oldValue = new List<AdvancedFilter>();
            oldValue.AddRange(currentFilters);

            this.newValue = new List<AdvancedFilter>();
            this.newValue.AddRange(newValue);
        }

        protected override void Do()
        {
            ApplyValue(newValue);
        }

        protected override void Undo()
        {
            ApplyValue(oldValue);
        }

        /// <summary>
        /// Clears the live collection and refills it in list order, so the result holds exactly the
        /// given filters; an empty list leaves it empty.
        /// </summary>
        private void ApplyValue(List<AdvancedFilter> newFilters)
        {
            currentFilters.Clear();

            foreach (var item in newFilters)
            {
                currentFilters.Add(item);
            }
        }
    }

    /// <summary>
    /// Replaces the conditions of one advanced filter, together with its name, and restores both on
    /// undo.
    /// </summary>
    class ChangeFilterConditionsCommand : BaseCommand
    {
        private AdvancedFilter filter;
        private List<ConditionTaskFilter> oldValue;
        private List<ConditionTaskFilter> newValue;

        private string filterName;
        private string oldName;

        public ChangeFilterConditionsCommand(RenvaLin view, AdvancedFilter filter, string oldName, ICollection<ConditionTaskFilter> newValue) : base(view)
        {
            this.filter = filter;
            this.filterName = filter.Name;

            oldValue = new List<ConditionTaskFilter>();

            // Conditions are cloned for both states, so later edits to the filter or to the
            // caller's objects do not change what Do and Undo reapply.
            foreach (ConditionTaskFilter item in filter.Conditions)
            {
                oldValue.Add(item.Clone() as ConditionTaskFilter);
            }

            this.oldName = oldName;

            this.newValue = new List<ConditionTaskFilter>();

            foreach (var item in newValue)
            {
                this.newValue.Add(item.Clone() as ConditionTaskFilter);
            }
        }

        /// <summary>
        /// Do applies the name passed in as oldName; Undo restores the name the filter had when the
        /// command was built.
        /// </summary>
        protected override void Do()
        {
            filter.SetConditions(oldName, newValue);
        }

        protected override void Undo()
        {
            filter.SetConditions(filterName, oldValue);
        }
    }

    /// <summary>
    /// Toggles the view's related summary rows option, applying the negated stored value on Do and
    /// the stored value on Undo.
    /// </summary>
    class ToggleOptionCommand : BaseCommand
    {
        bool active;

        public ToggleOptionCommand(RenvaLin view, bool newValue) : base(view)
        {
            active = newValue;
        }

        protected override void Do()
        {
            View.SetShowRelatedSummaryRows(!active);
        }

        protected override void Undo()
        {
            View.SetShowRelatedSummaryRows(active);
        }
    }
   
    /// <summary>
    /// Changes the task sort order; a null comparer stands for the unsorted state, both for the new
    /// order and the one captured from the view.
    /// </summary>
    class SortCommand : BaseCommand
    {
        IComparer<Task> oldComparer;
        IComparer<Task> newComparer;

        public SortCommand(RenvaLin view, IComparer<Task> newComparer) : base(view)
        {
            oldComparer = view.CurrentComparer;
            this.newComparer = newComparer;
        }

        /// <summary>
        /// For example, if the view was unsorted, oldComparer is null and Undo removes the sort
        /// rather than calling SortTasks.
        /// </summary>
        protected override void Do()
        {
            if(newComparer != null)
            {
                View.SortTasks(newComparer);
            }
            else
            {
                View.RemoveSort();
            }
        }

        protected override void Undo()
        {
            if(oldComparer != null)
            {
                View.SortTasks(oldComparer);
            }
            else
            {
                View.RemoveSort();
            }
        }
    }

    /// <summary>
    /// Swaps schedule settings between two values supplied by the caller; nothing is captured from
    /// the view, so the caller must pass the current settings as oldValue.
    /// </summary>
    class ReplaceValueCommand : BaseCommand
    {
        ScheduleSettings oldValue;
        ScheduleSettings newValue;

        public ReplaceValueCommand(RenvaLin view, ScheduleSettings oldValue, ScheduleSettings newValue) : base(view)
        {
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        protected override void Do()
        {
            View.ApplyScheduleSettings(newValue);
        }

        protected override void Undo()
        {
            View.ApplyScheduleSettings(oldValue);
        }
    }

    /// <summary>
    /// Same old/new swap as the schedule settings command, applied to calendar settings.
    /// </summary>
    class ReplaceCeValueCommand : BaseCommand
    {
        CalendarSettings oldValue;
        CalendarSettings newValue;

        public ReplaceCeValueCommand(RenvaLin view, CalendarSettings oldValue, CalendarSettings newValue) : base (view)
        {
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        protected override void Do()
        {
            View.ApplyCalendarSettings(newValue);
        }

        protected override void Undo()
        {
            View.ApplyCalendarSettings(oldValue);
        }
    }

    /// <summary>
    /// Same old/new swap, applied to progress line settings.
    /// </summary>
    class ReplaceAyValueCommand : BaseCommand
    {
        ProgressLineSettings oldValue;
        ProgressLineSettings newValue;

        public ReplaceAyValueCommand(RenvaLin view, ProgressLineSettings oldValue, ProgressLineSettings newValue) : base(view)
        {
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        protected override void Do()
        {
            View.ApplyProgressLineSettings(newValue);
        }

        protected override void Undo()
        {
            View.ApplyProgressLineSettings(oldValue);
        }
    }

    /// <summary>
    /// Same old/new swap, applied to resource settings.
    /// </summary>
    class ReplaceA4ValueCommand : BaseCommand
    {
        ResourceData oldValue;
        ResourceData newValue;

        public ReplaceA4ValueCommand(RenvaLin view, ResourceData oldValue, ResourceData newValue) : base(view)
        {
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        protected override void Do()
        {
            View.ApplyResourceSettings(newValue);
        }

        protected override void Undo()
        {
            View.ApplyResourceSettings(oldValue);
        }
    }

    /// <summary>
    /// Same old/new swap, applied to timescale settings.
    /// </summary>
    class ReplaceA5ValueCommand : BaseCommand
    {
        TimescaleSettings oldValue;
        TimescaleSettings newValue;

        public ReplaceA5ValueCommand(RenvaLin view, TimescaleSettings oldValue, TimescaleSettings newValue) : base(view)
        {
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        protected override void Do()
        {
            View.ApplyTimescaleSettings(newValue);
        }

        protected override void Undo()
        {
            View.ApplyTimescaleSettings(oldValue);
        }
    }

    /// <summary>
    /// Applies one list of field styles to several tasks and restores each task's own previous
    /// styles on undo.
    /// </summary>
    class ChangeFieldStylesCommand : BaseCommand, IDisposable
    {
        BaseTask[] tasks;

        List<FieldStyle>[] oldValue;
        List<FieldStyle> newValue; 

        public ChangeFieldStylesCommand(RenvaLin view, BaseTask[] tasks, ICollection<FieldStyle> newValue) : base(view)
        {
            this.tasks = tasks;

            // Takes one snapshot list per task, index-aligned with tasks, so Undo can give each
            // task back its own styles.
            oldValue = new List<FieldStyle>[tasks.Length];
            for(int i = 0; i < this.tasks.Length; i ++)
            {
                oldValue[i] = new List<FieldStyle>();
                oldValue[i].AddRange(this.tasks[i].FieldStyles);
            }

            this.newValue = new List<FieldStyle>();
            this.newValue.AddRange(newValue);
        }

        protected override void Do()
        {
            // The foreach casts each element to Task, so every element must be a Task or this loop
            // throws InvalidCastException.
            foreach (Task task in tasks)
            {
                View.SetFieldStyles(task, newValue);
            }
            
        }

        protected override void Undo()
        {
            for (int i = 0; i < tasks.Length; i ++)
            {
                View.SetFieldStyles(tasks[i], oldValue[i]);
            }
        }

        /// <summary>
        /// Copies the new styles into an array and empties the list before disposing each one, so
        /// the command no longer holds them once they are disposed.
        /// </summary>
        public void Dispose()
        {
            FieldStyle[] styles = (FieldStyle[])Array.CreateInstance(typeof(FieldStyle) ,newValue.Count);
            newValue.CopyTo(styles, 0);
            newValue.Clear();

            for (int i = 0; i < styles.Length; i++)
            {
                styles[i].Dispose();
            }
        }
    }

    /// <summary>
    /// Applies bar style changes, with the view's ApplyBarStyles result deciding whether the
    /// operation succeeded.
    /// </summary>
    class ApplyPairCommand : BaseCommand, IDisposable
    {
        BarStyleChanges oldValue;
        BarStyleChanges newValue;

        public ApplyPairCommand(RenvaLin view, BarStyleChanges oldValue, BarStyleChanges newValue) : base(view)
        {
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        /// <summary>
        /// The check flag is ignored; the command is pushed onto the undo stack only when
        /// ApplyBarStyles reports success.
        /// </summary>
        internal override bool Execute(bool check)
        {
            if(View.ApplyBarStyles(newValue))
            {
                AddCommandToUndoStack();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Do and Undo delegate to the parameterless Execute and Unexecute of the base class rather
        /// than calling ApplyBarStyles directly.
        /// </summary>
        protected override void Do()
        {
            Execute();
        }

        /// <summary>
        /// Returns the view's result for reapplying the old styles without any confirmation.
        /// </summary>
        internal override bool Unexecute(bool check)
        {
            return View.ApplyBarStyles(oldValue);
        }

        protected override void Undo()
        {
            Unexecute();
        }

        /// <summary>
        /// Disposes both style sets, skipping either one that is null.
        /// </summary>
        public void Dispose()
        {
            if (oldValue != null)
            {
                oldValue.Dispose();
            }   
            if (newValue != null)
            {
                newValue.Dispose();
            }
        }
    }

    /// <summary>
    /// Base for timescale zoom commands: it captures the timescale state when it is built, and Do
    /// and Undo apply the after and before states.
    /// </summary>
    class ZoomCommand : BaseCommand
    {
        TimescaleState rangeBeforChange;
        TimescaleState rangeAfterChange;

        public TimescaleState GetZoomState()
        {
            return rangeAfterChange;
        }

        public void SetZoomState(TimescaleState value)
        {
            rangeAfterChange = value;
        }

        /// <summary>
        /// The before state is read here, so the command must be created before the zoom happens.
        /// </summary>
        public ZoomCommand(RenvaLin view) : base(view)
        {
            this.rangeBeforChange = view.GetTimescaleState();
        }

        /// <summary>
        /// Layout is suspended around the state change so the timescale is laid out once, after the
        /// whole state is applied.
        /// </summary>
        protected override void Do()
        {
            View.SuspendTimescaleLayout();
            View.ApplyTimescaleState(rangeAfterChange);
            View.ResumeTimescaleLayout();
        }

        protected override void Undo()
        {
            View.SuspendTimescaleLayout();
            View.ApplyTimescaleState(rangeBeforChange);
            View.ResumeTimescaleLayout();
        }
    }

    /// <summary>
    /// The first Do performs the zoom and records the resulting state. A later Do, such as a redo,
    /// finds that state is non-null and reapplies it through base.Do instead of zooming out again
    /// from wherever the view is then.
    /// </summary>
    class ZoomOutCommand : ZoomCommand
    {
        public ZoomOutCommand(RenvaLin view) : base(view) { }

        protected override void Do()
        {
            if (GetZoomState() != null)
            {
                base.Do(); 
            }
            else
            {
                View.ZoomOut();

                SetZoomState(View.GetTimescaleState());
            }
        }
    }

    /// <summary>
    /// Same first-run and redo pattern as ZoomOutCommand, using the zoom to the entire project.
    /// </summary>
    class ZoomEntireProjectCommand : ZoomCommand
    {
        public ZoomEntireProjectCommand(RenvaLin view) : base(view) { }

        protected override void Do()
        {
            if (GetZoomState() != null)
            {
                base.Do();
            }
            else
            {
                View.ZoomEntireProject();

                SetZoomState(View.GetTimescaleState());
            }
        }
    }

    /// <summary>
    /// Same first-run and redo pattern, resetting the timescale to days on the first run.
    /// </summary>
    class ResetTimescaleCommand : ZoomCommand
    {
        public ResetTimescaleCommand(RenvaLin view) : base(view)  { }

        protected override void Do()
        {
            if (GetZoomState() != null)
            {
                base.Do();
            }
            else
            {
				View.Timescale.ResetToDays();

				SetZoomState(View.GetTimescaleState());
            }
        }
    }

    /// <summary>
    /// Same first-run and redo pattern, zooming to the selected task on the first run.
    /// </summary>
    class ZoomResetCommand : ZoomCommand
    {
        public ZoomResetCommand(RenvaLin view) : base(view) { }

        protected override void Do()
        {
            if (GetZoomState() != null)
            {
                base.Do();
            }
            else
            {
                View.ZoomToSelectedTask();

                SetZoomState(View.GetTimescaleState());
            }
        }                
    }

    /// <summary>
    /// Single-task counterpart of TaskArrayCommand: optionally confirm, apply, confirm again, and
    /// roll back if refused.
    /// </summary>
    abstract class TaskCommand : BaseCommand
    {
        protected BaseTask task;

        public TaskCommand(RenvaLin view, BaseTask task) : base(view)
        {
            this.task = task;
        }

        internal override bool Execute(bool check)
        {
            if (check && !View.ConfirmEditTask(task))
            {
                return false;
            }

            Do();

            if (check && !View.ConfirmAfterEditTask(task))
            {
                Undo();
                return false;
            }

            this.AddCommandToUndoStack();

            return true;
        }

        internal override bool Unexecute(bool check)
        {
            if (check && !View.ConfirmEditTask(task))
            {
                return false;
            }

            Undo();

            if (check && !View.ConfirmAfterEditTask(task))
            {
                Do();
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Applies a full set of task properties and restores the snapshot taken from the task at
    /// construction.
    /// </summary>
    class ChangeTaskDataCommand : TaskCommand
    {
        TaskProperties oldValue;
        TaskProperties newValue;
        bool taskInitialized;

        public ChangeTaskDataCommand(RenvaLin view, Task task, TaskProperties newValue) : base(view, task)
        {
            oldValue = task.ToTaskData();
            this.newValue = newValue;

            taskInitialized = task.Initialized;
        }

        protected override void Do()
        {
            View.ApplyTaskProperties((Task)task, newValue);
        }

        protected override void Undo()
        {
            View.ApplyTaskProperties((Task)task, oldValue);
            // The Initialized flag captured at construction is set explicitly after the old
            // properties are applied.
            task.Initialized = taskInitialized;
        }

        /// <summary>
        /// Unlike the base, no ConfirmEditTask call is made before the change; only the after-edit
        /// check can refuse it, and a refusal triggers Undo.
        /// </summary>
        internal override bool Execute(bool check)
        {
            Do();

            if (check && !View.ConfirmAfterEditTask(task))
            {
                Undo();
                return false;
            }

            this.AddCommandToUndoStack();

            return true;
        }

        /// <summary>
        /// Undoes without a pre-edit confirmation and re-applies the new properties if the
        /// after-edit check refuses.
        /// </summary>
        internal override bool Unexecute(bool check)
        {
            Undo();

            if (check && !View.ConfirmAfterEditTask(task))
            {
                Do();
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Adds a link between a task and its predecessor and, on undo, restores the constraints and
    /// dates both tasks had before.
    /// </summary>
    class ChangeConstraintCommand : TaskCommand
    {
        GanttChartGrid manager;
        BaseTask linkedTask;
        BaseTask curPredecessor;

        ConstraintType oldTaskContraintType;
        DateTime? oldTaskContraintDate;

        ConstraintType oldPrdecessorContraintType;
        DateTime? oldPrdecessorContraintDate;

        DateTime? oldTaskStart;
        DateTime? oldTaskFinish;

        DateTime? oldPdredecessorStart;
        DateTime? oldPdredecessorFinish;

        /// <summary>
        /// The base receives the predecessor, so the inherited confirmations check the predecessor
        /// rather than the linked task.
        /// </summary>
        public ChangeConstraintCommand(RenvaLin view, BaseTask task, BaseTask predecessor) : base(view, predecessor)
        {
            manager = view.Chart;

            this.linkedTask = task;

            oldTaskStart = task.Start;
            oldTaskFinish = task.Finish;

            curPredecessor = predecessor;
            oldPdredecessorStart = predecessor.Start;
            oldPdredecessorFinish = predecessor.Finish;

            oldTaskContraintType = task.ConstraintType;
            oldTaskContraintDate = GanttHelpers.CloneNullable<DateTime>(task.ConstraintDate);

            oldPrdecessorContraintType = predecessor.ConstraintType;
            oldPrdecessorContraintDate = GanttHelpers.CloneNullable<DateTime>(predecessor.ConstraintDate);
        }

        protected override void Do()
        {
            manager.AddLink(linkedTask, curPredecessor);
        }

        /// <summary>
        /// Passes every captured value back so ReplaceLink can restore the constraint type,
        /// constraint date, start and finish of both tasks.
        /// </summary>
        protected override void Undo()
        {
            manager.ReplaceLink(linkedTask, curPredecessor, oldTaskContraintType, oldTaskContraintDate, oldPrdecessorContraintType, oldPrdecessorContraintDate,
                        oldTaskStart, oldTaskFinish, oldPdredecessorStart, oldPdredecessorFinish);
        }
    }

    /// <summary>
    /// Base for commands that move or resize a task: it stores the target start and end dates and a
    /// logical snapshot of the task taken before any change.
    /// </summary>
    abstract class TaskMoveCommand : TaskCommand
    {
        private TaskLogicalData taskData;

        protected TaskLogicalData GetState()
        {
            return taskData;
        }

        protected BaseTask GetTask()
        {
            return task;
        }

        DateTime start;
        DateTime end;

        protected DateTime GetStart()
        {
            return start;
        }

        protected DateTime GetFinish()
        {
            return end;
        }

        public TaskMoveCommand(RenvaLin view, BaseTask task, DateTime taskStart, DateTime taskEnd) : base(view, task)
        {
            start = taskStart;
            end = taskEnd;

            // The snapshot is taken in the constructor, so it reflects the task as it was before
            // Do runs.
            taskData = task.CreateTaskLogicalData();
        }
    }

    /// <summary>
    /// Moves a task to the stored start and end; Undo reapplies the whole logical snapshot rather
    /// than the old dates alone.
    /// </summary>
    class MoveTaskCommand2 : TaskMoveCommand
    {
        public MoveTaskCommand2(RenvaLin view, BaseTask task, DateTime newStart, DateTime newEnd) : base(view, task, newStart, newEnd) { }

        protected override void Do()
        {
            GetTask().SetFinish(GetStart(), GetFinish());
        }

        protected override void Undo()
        {
            GetTask().ApplyTaskLogicalData(GetState());
        }
    }

    /// <summary>
    /// Base for commands that change a split task's parts; it keeps a copy of the parts list for
    /// undo.
    /// </summary>
    class TaskPartsCommand : TaskMoveCommand
    {
        Parts taskPart;

        /// <summary>
        /// Index of the affected part; -1 is used by commands that do not target a single part.
        /// </summary>
        protected int partIndex = -1;

        public TaskPartsCommand(RenvaLin view, BaseTask task, DateTime start, DateTime end, int partIndex) : base(view, task, start, end)
        {
            // Parts are copied only when present; otherwise taskPart stays null and Undo sets the
            // task's parts to null.
            if (task.Parts != null)
            {
                this.taskPart = new Parts(task.Parts, task);
            }

            this.partIndex = partIndex;
        }

        protected override void Undo()
        {
            task.Parts = taskPart;
        }

    }

    /// <summary>
    /// Splits a task at a point in time, leaving a gap given by taskgaps.
    /// </summary>
    class SplitTaskCommand : TaskPartsCommand
    {
        double taskgaps;

        /// <summary>
        /// Only the split point matters, so the end date is fixed at DateTime.MaxValue and no part
        /// index is used.
        /// </summary>
        public SplitTaskCommand(RenvaLin view, BaseTask task, DateTime splitPoint, double taskgaps) :
            base(view, task, splitPoint, DateTime.MaxValue, -1)
        {
            this.taskgaps = taskgaps;
        }

        internal override bool Execute(bool check)
        {
            if (check && !View.ConfirmEditTask(task))
            {
                return false;
            }

            // When SplitTask reports that nothing was split, the method returns true without an
            // after-edit check and without adding an undo entry.
            if (!task.SplitTask(GetStart(), taskgaps))
            {
                return true;
            }

            if (check && !View.ConfirmAfterEditTask(task))
            {
                Undo();
                return false;
            }

            this.AddCommandToUndoStack();

            return true;
        }

        /// <summary>
        /// Restores the copied parts first, then clears splits against the logical snapshot.
        /// </summary>
        protected override void Undo()
        {
            base.Undo();
            task.ClearSplits(GetState());
        }
    }

    /// <summary>
    /// Changes the duration of one part of a split task, identified by partIndex.
    /// </summary>
    class ChangeTaskDurationCommand : TaskPartsCommand
    {
        public ChangeTaskDurationCommand(RenvaLin view, BaseTask task, DateTime start, DateTime end, int partIndex) : base(view, task, start, end, partIndex) { }

        protected override void Do()
        {
            task.SetSplitTaskDuration(GetStart(), GetFinish(), partIndex);
        }

        /// <summary>
        /// Undo order is parts restore first, then ClearSplits with the snapshot, as in
        /// SplitTaskCommand.
        /// </summary>
        protected override void Undo()
        {
            base.Undo();
            task.ClearSplits(GetState());
        }
    }

    /// <summary>
    /// Removes a split part between the stored dates; undo uses only the inherited restoration of
    /// the copied parts.
    /// </summary>
    class ScheduleTaskCommand : TaskPartsCommand
    {
        public ScheduleTaskCommand(RenvaLin view, BaseTask task, DateTime start, DateTime end, int partIndex) : base(view, task, start, end, partIndex) { }

        protected override void Do()
        {
            task.RemoveSplitPart(GetStart(), GetFinish(), partIndex);
        }
    }

    /// <summary>
    /// Resizes a task to a new start and finish, with no part index.
    /// </summary>
    class ChangeTaskWindowCommand : TaskPartsCommand
    {
        public ChangeTaskWindowCommand(RenvaLin view, BaseTask task, DateTime start, DateTime end) : base(view, task, start, end, -1) { }

        protected override void Do()
        {
            GetTask().Resize(GetStart(), GetFinish());
        }

        /// <summary>
        /// The reverse of the order in the other part commands: splits are cleared against the
        /// snapshot first, then the copied parts are put back.
        /// </summary>
        protected override void Undo()
        {
            GetTask().ClearSplits(GetState());
            base.Undo();
        }
    }

    /// <summary>
    /// Changes a task's start date, using a ChangeStartDate overload that takes the logical
    /// snapshot to restore it on undo.
    /// </summary>
    class ChangeTaskSpanCommand : TaskMoveCommand
    {
        public ChangeTaskSpanCommand(RenvaLin view, BaseTask task, DateTime start, DateTime end) : base(view, task, start, end) { }

        protected override void Do()
        {
            GetTask().ChangeStartDate(GetStart(), GetFinish());
        }

        protected override void Undo()
        {
            GetTask().ChangeStartDate(GetState());
        }
    }

    /// <summary>
    /// Sets a task's percent complete, keeping the value it had at construction for undo.
    /// </summary>
    class ChangePercentCompleteCommand : TaskCommand
    {
        double oldValue;
        double value;

        public ChangePercentCompleteCommand(RenvaLin view, BaseTask task, double value) : base(view, task)
        {
            this.task = task;
            oldValue = task.PercentComplete;
            this.value = value;
        }

        protected override void Do()
        {
            task.PercentComplete = value;
        }

        protected override void Undo()
        {
            task.PercentComplete = oldValue;
        }
    }

    /// <summary>
    /// Sets one property through a PropertyDescriptor on an object that may or may not be a task.
    /// When it is a Task, undo also restores its Initialized flag and parts.
    /// </summary>
    class ChangePropertyCommand : TaskCommand
    {
        PropertyDescriptor property;
        object target;
        object oldValue;
        object newValue;

        bool taskinitialized;
        Parts taskPart;

        public ChangePropertyCommand(RenvaLin view, PropertyDescriptor property, object taskObj, object newValue) :
            base(view, taskObj as Task)
        {
            this.property = property;
            this.target = taskObj;

            // When taskObj is not a Task, the base task is null and these Task-specific values are
            // left at their defaults.
            if (target is Task)
            {
                taskinitialized = ((Task)target).Initialized;
            }

            // The old value is read through the same descriptor before any change, so Undo writes
            // back exactly what the property returned then.
            oldValue = property.GetValue(taskObj);
            if (newValue is ICloneable)
            {
                this.newValue = (newValue as ICloneable).Clone();
            }
            this.newValue = newValue;

            var task = taskObj as Task;
            if (task != null && task.Parts != null)
            {
                taskPart = new Parts(task.Parts, task);
            }
        }

        protected override void Do()
        {
            property.SetValue(target, newValue);
        }

        /// <summary>
        /// After the property is restored, a Task target gets its Initialized flag back only if it
        /// differs, and its parts list is always replaced with the copy, which is null if the task
        /// had no parts.
        /// </summary>
        protected override void Undo()
        {
            property.SetValue(target, oldValue);

            if (target is Task)
            {
                if (taskinitialized != ((Task)target).Initialized)
                {
                    ((Task)target).Initialized = taskinitialized;
                }

                ((Task)target).Parts = taskPart;
            }
        }
    }

    /// <summary>
    /// Sets a named field on a task and restores the field value read at construction on undo.
    /// </summary>
    class ChangeFieldValueCommand : TaskCommand
    {
        string fieldName;
        object oldValue;
        object newValue;

        public ChangeFieldValueCommand(RenvaLin view, BaseTask task, string fieldname, object value) : base(view, task)
        {
            this.task = task;
            this.fieldName = fieldname;

            this.oldValue = task.GetFieldValue(fieldname, null);
            this.newValue = value;
        }

        protected override void Do()
        {
            task.SetFieldValue(fieldName, newValue);
        }

        protected override void Undo()
        {
            task.SetFieldValue(fieldName, oldValue);
        }
    }

    /// <summary>
    /// Abstract base for test operators used by filter conditions; the TypeConverter attribute ties
    /// it to BaseTestOperatorConverter for conversion, such as in property grids.
    /// </summary>
    [TypeConverter(typeof(BaseTestOperatorConverter))]
    public abstract class BaseTestOperator
    {
        protected BaseTestOperator()
        {
        }

        /// <summary>
        /// Each subclass decides whether obj passes the test against target and returns the outcome
        /// as a bool.
        /// </summary>
        public abstract bool PerformOperation(object obj, object target);

        public abstract string Name
        {
            get;
        }

        /// <summary>
        /// Internal name kept apart from the public display Name; subclasses supply both.
        /// </summary>
        internal abstract string NodeName
        {
            get;
        }
    }
}
