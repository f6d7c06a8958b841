/*
 * Implements the control's task-editing operations, the application of settings objects, and the
 * forwarding of input from its child grids. Structural edits (move, nest, indent, outdent, insert,
 * delete) change the project's TaskCollection through parent/child adoption. Many of them wrap the
 * change in BeginUpdateInternal/EndUpdate and, when a sort comparer is active, refresh the
 * collection and restore the grid row afterwards. The Apply* methods copy values from settings
 * objects into the schedule, calendars, resources, timescale, bar styles or a single task. The
 * private handlers translate grid mouse and paint events into this control's coordinates, run file
 * dialogs, or build command objects and call Execute on them.
 */
namespace C1.Win.RenvaLin
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using C1.Win.MisaVia;
    using C1.Win.BrateTra;
    using C1.Win.C1Themes.Shared;
    using C1.Win.RenvaLin.Localization;
    using System.Collections.Generic;
    using System.Drawing;

    public partial class RenvaLin : UserControl, ISupportInitialize, ISite, IC1ThemeControl
    {
        /// <summary>
        /// Moves each task in tasks, together with its subtree, by insertShift positions in the
        /// collection and returns the grid row that is current afterwards. When insertShift is 0 or
        /// tasks is empty nothing changes, and the current row is returned as it stands.
        /// targetTasks, when given, runs parallel to tasks and names the new parent of each one.
        /// </summary>
        internal int MoveTasks(Task[] tasks, int insertShift, Task[] targetTasks)
        {
            TaskCollection tasksCollection = Project.Tasks;
            if (insertShift != 0 && tasks.Length > 0)
            {
                GanttChartGrid chart = chartGrid;
                // Records the date at the chart's scrolled edge as the scroll target before the
                // collection changes, so the chart can be placed again after the reorder. The
                // pixels-per-day check keeps the division from running with a zero divisor. If the
                // origin offset is 100, ScrollPosition.X is -300 and there are 20 pixels per day,
                // the target is (100 + 300) / 20 = 20 days after the origin date.
                if (chart.GetPixelsPerDay() > 0)
                {
                    chart.SetScrollTargetDate(chart.GetOriginDate().AddDays((chart.GetOriginOffset() - chart.ScrollPosition.X) / chart.GetPixelsPerDay()));
                }

                // Collects one moved block at a time. Descendants are queued from the bottom up
                // and the task itself last, so inserting each dequeued item at the same index
                // rebuilds the block in its original top-down order.
                Queue<Task> bodyTasksContainer = new Queue<Task>();
                BeginUpdate();
                tasksCollection.BeginBatchUpdate();

                // Keeps the selected task by reference, because its row index changes once tasks
                // are moved; the row is looked up again at the end.
                var selectedTask = (gridView.Rows[gridView.Row].DataSource as Task);

                // Moving up processes tasks from first to last and moving down from last to first,
                // so the task nearest the direction of travel moves first.
                int changeLevel = insertShift < 0 ? 0:tasks.Length - 1;
                while (true)
                {
                    Task task = tasks[changeLevel];
                    Task targetTask = targetTasks == null ? null:targetTasks[changeLevel];

                    int i = tasksCollection.IndexOf(task);
                    // The range from the task to its last descendant can hold rows that are not
                    // descendants. Only descendants and uninitialized rows in that range travel
                    // with the task. When the last descendant is the task itself, the inner loop
                    // does not run.
                    Task lastDescendant = tasksCollection[task.GetMaxDescendantIndex()];
                    for (int j = tasksCollection.IndexOf(lastDescendant); j > i; j--)
                    {
                        Task bodyTask = tasksCollection[j];
                        if (task.IsAncestorOf(bodyTask) || !bodyTask.Initialized)
                        {
                            tasksCollection.RemoveAt(j);
                            bodyTasksContainer.Enqueue(bodyTask);
                        }
                    }
                    bodyTasksContainer.Enqueue(task);
                    tasksCollection.RemoveAt(i);
                    // i is the block's old start, and the block has already been removed, so the
                    // shift is applied to the shortened collection and clamped to 0..Count.
                    // Example: i = 5 with shift -2 gives 3; i = 1 with shift -3 gives 0; any
                    // result beyond Count appends the block.
                    int newIndex = Math.Max(i + insertShift, 0);

                    newIndex = Math.Min(newIndex, tasksCollection.Count);

                    // Without an explicit target, the new parent is inferred from the row just
                    // above the new position. A summary task there becomes the parent; otherwise
                    // its own outline parent is used; at index 0, or when that row has no parent,
                    // the project summary is used.
                    Task newParent = targetTask ?? project.ProjectSummary;
                    if (targetTask == null)
                    {
                        Task previousSibling = null;
                        if (newIndex > 0)
                        {
                            previousSibling = tasksCollection[newIndex - 1];
                            if (previousSibling.Summary)
                            {
                                newParent = previousSibling;
                            }
                            else if (previousSibling.OutlineParent != null)
                            {
                                newParent = previousSibling.OutlineParent;
                            }
                        }
                    }
                    while (bodyTasksContainer.Count > 0)
                    {
                        tasksCollection.Insert(newIndex, bodyTasksContainer.Dequeue());
                    }
                    // Re-parenting happens after the block is back in the collection; the
                    // descendants already sit below the task, so only the moved task itself is
                    // adopted.
                    newParent.AdoptChild(task);
                    if (insertShift < 0)
                    {
                        changeLevel++;
                        if (changeLevel == tasks.Length)
                            break;
                    }
                    else
                    {
                        changeLevel--;
                        if (changeLevel == -1)
                            break;
                    }
                }
                // The batch is closed and the saved task's row is looked up again before the
                // control's update is ended.
                tasksCollection.EndBatchUpdate();
                gridView.Row = FindRowIndex(selectedTask);
                EndUpdate();
            }
            return gridView.Row;
        }

        /// <summary>
        /// Indents every given task under one shared parent. The first task's IndentUnder(null)
        /// chooses that parent and returns it, and each later task is indented under the same one,
        /// so all of them end up as siblings. Update suspension, the re-sort and the row reset
        /// happen only when a sort comparer is active.
        /// </summary>
        internal void RelinkTasks(int row, Task[] tasks)
        {
            TaskCollection tasks2 = Tasks;
            bool flag = tasks2.CurrentComparer != null;
            if (flag)
            {
                this.BeginUpdateInternal(true);
            }
            BaseTask firstParent = null;
            for (int i = 0; i < tasks.Length; i++)
            {
                Task task = tasks[i];
                if (firstParent == null)
                {
                    firstParent = task.IndentUnder(null);
                }
                else
                {
                    task.IndentUnder(firstParent);
                }
            }
            if (flag)
            {
                // With a comparer active, the collection is refreshed so the sort order is applied
                // again after the structural change, and the caller's row is restored.
                tasks2.Refresh(); gridView.Row = row;
            }
            if (flag)
            {
                this.EndUpdate();
            }
        }

        /// <summary>
        /// Makes childTask a child of parentTask. It follows the same comparer-dependent suspend,
        /// refresh and row-restore pattern as RelinkTasks.
        /// </summary>
        internal void NestTask(int row, Task childTask, Task parentTask)
        {
            TaskCollection tasks = Tasks;
            bool flag = tasks.CurrentComparer != null;
            if (flag)
            {
                this.BeginUpdateInternal(true);
            }
            parentTask.AdoptChild(childTask);
            if (flag)
            {
                tasks.Refresh(); gridView.Row = row;
            }
            if (flag)
            {
                this.EndUpdate();
            }
        }

        /// <summary>
        /// Inserts task at row and selects it. When showDialog is set and ShowTaskDialog returns
        /// false, the command history is unwound and the task is disposed.
        /// </summary>
        internal void InsertTask(int row, Task task, bool showDialog)
        {
            this.RefreshChartLayout();
            this.InsertTaskAt(row, task);
            Application.DoEvents();
            int idx = FindRowIndex(task);
            gridView.Row = idx;

            if (showDialog)
            {
                // The loop condition is >=, so it also undoes the entry that was on top when the
                // dialog opened. Example: 4 entries before the dialog and 6 after it is cancelled
                // leads to three undos, leaving 3. It stops early if UnexecuteCommand returns
                // false.
                int undoCount = undoStack.Count;
                if (ShowTaskDialog(FilterMode.Default))
                {
                    gridView.Row = idx;
                    return;
                }
                while (undoStack.Count >= undoCount)
                {
                    if (!UnexecuteCommand(false))
                    {
                        break;
                    }
                }
                task.Dispose();
            }
        }

        internal void RemoveTask(Task task)
        {
            this.RefreshChartLayout();
            Tasks.Remove(task);
            this.EnsureVisibleRow();
        }

        /// <summary>
        /// Suspends both the control and the task model around a bulk delete and ends them in
        /// reverse order. Then it makes sure a row is visible again.
        /// </summary>
        internal void RemoveTasks(Task[] tasks)
        {
            this.BeginUpdateInternal(true);
            Project.TaskModel.BeginUpdate();
            Project.Tasks.DeleteTasks(tasks);
            Project.TaskModel.EndUpdate();
            this.EndUpdate();
            this.EnsureVisibleRow();
        }

        /// <summary>
        /// subtasks, parentCellRows and parentTasks are parallel arrays, one entry per group, and
        /// empty groups are skipped. In each group the first task is the summary and the rest
        /// become its children. A non-null entry in parentTasks then adopts the summary. After each
        /// group the summary's row is selected, so the last non-empty group ends up selected.
        /// </summary>
        internal void InsertTaskGroups(int[] parentCellRows, List<Task>[] subtasks, Task[] parentTasks)
        {
            for (int subtaskIndex = 0; subtaskIndex < subtasks.Length; subtaskIndex++)
            {
                List<Task> task = subtasks[subtaskIndex];
                if (task.Count > 0)
                {
                    // Inserting
                    this.BeginUpdateInternal(true);
                    TaskCollection collection = this.Tasks;
                    Task summaryTask = task[0];
                    // Every task is inserted at the same row index, working backwards, and the
                    // summary goes in last. Example: group [S, A, B] at row 7 inserts B at 7, then
                    // A at 7 (B moves to 8), then S at 7, giving S, A, B on rows 7, 8 and 9.
                    for (int taskIndex = task.Count - 1; taskIndex > 0; taskIndex--)
                        collection.Insert(parentCellRows[subtaskIndex], task[taskIndex]);

                    collection.Insert(parentCellRows[subtaskIndex], summaryTask);
                    for (int taskIndex = task.Count - 1; taskIndex > 0; taskIndex--)
                        summaryTask.AdoptChild(task[taskIndex]);

                    if (parentTasks[subtaskIndex] != null)
                        parentTasks[subtaskIndex].AdoptChild(summaryTask);
                    this.EndUpdate();
                    gridView.Row = this.FindRowIndexForTask(summaryTask);
                }
            }
        }

        /// <summary>
        /// Inserts a task before the task at the specified row.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="task">The task.</param>
        /// <param name="pred">The task to insert first at the row.</param>
        internal void InsertTaskBefore(int row, Task task, Task pred)
        {
            TaskCollection tasks = this.Project.Tasks;
            RowCollection rows = gridView.Rows;
            RefreshChartLayout();
            // Finds the task that the new one will be placed above and will take as its child: the
            // task at row, or pred once pred has been inserted there. If neither exists, the new
            // task is simply appended.
            Task forSelection = ((row > -1) ? (rows[row].DataSource as Task) : null);
            if (pred != null)
            {
                this.InsertTaskAt(row, pred);
                forSelection = pred;
            }
            if (forSelection != null)
            {
                // The new task takes the existing task's outline parent and its position in the
                // collection. It then adopts that task, which becomes its first child.
                int num = tasks.IndexOf(forSelection.ID);
                task.OutlineParent = tasks[num].OutlineParent;
                tasks.Insert(num, task);
                task.AdoptChild(forSelection);
            }
            else
            {
                tasks.Add(task);
            }
            if (CurrentComparer != null)
            {
                tasks.Refresh();
            }
            gridView.Row = this.FindRowIndex(task);
        }

        /// <summary>
        /// Detaches targetParent if one is given. It then hands all of source's children to
        /// source's own outline parent and detaches source.
        /// </summary>
        internal void UnlinkTask(Task source, Task targetParent)
        {
            TaskCollection tasks = Tasks;
            if (targetParent != null)
                tasks.Detach(targetParent);
            Task parent = source.OutlineParent;
            ChildCollection children = source.OutlineChildren;
            // The loop always takes index 0 and ends when the list is empty, so it depends on
            // AdoptChild taking the child out of source.OutlineChildren.
            while (children.Count > 0)
                parent.AdoptChild(children[0]);
            tasks.Detach(source);
        }

        /// <summary>
        /// Inserts task at row and selects its row, without the dialog handling that InsertTask
        /// has.
        /// </summary>
        internal void AddTaskAt(int row, Task task)
        {
            RefreshChartLayout();
            InsertTaskAt(row, task);
            gridView.Row = FindRowIndex(task);
        }

        internal void DetachTask(Task parentTask)
        {
            Tasks.Detach(parentTask);
        }

        /// <summary>
        /// Outdents each task in array order. It uses the comparer-dependent suspend, refresh and
        /// row-restore pattern.
        /// </summary>
        internal void ResetTasks(int row, Task[] taskArray)
        {
            TaskCollection tasks = this.Tasks;
            bool flag = tasks.CurrentComparer != null;
            if (flag)
            {
                this.BeginUpdateInternal(true);
            }
            foreach (Task task in taskArray)
            {
                task.Outdent();
            }
            if (flag)
            {
                tasks.Refresh(); gridView.Row = row;
            }
            if (flag)
            {
                this.EndUpdate();
            }
        }

        /// <summary>
        /// Moves oldTask under parentTask, then moves the children of oldTask that are not in
        /// selectedTasks up to parentTask as well, so only the selected children stay under
        /// oldTask. Children that are not Task instances are left in place.
        /// </summary>
        internal void AdoptChildrenExcept(int row, Task oldTask, Task parentTask, List<Task> selectedTasks)
        {
            TaskCollection tasks = this.Tasks;
            bool flag = tasks.CurrentComparer != null;
            if (flag)
            {
                this.BeginUpdateInternal(true);
            }
            parentTask.AdoptChild(oldTask);
            ChildCollection children = oldTask.OutlineChildren;
            // Iterates from the end, so that if an adoption removes an item from children, the
            // indexes still to be visited do not shift.
            for (int i = children.Count - 1; i >= 0; i--)
            {
                Task item = children[i] as Task;
                if (item != null && !selectedTasks.Contains(item))
                {
                    parentTask.AdoptChild(item);
                }
            }
            if (flag)
            {
                tasks.Refresh(); gridView.Row = row;
            }
            if (flag)
            {
                this.EndUpdate();
            }
        }

        internal void SetShowRelatedSummaryRows(bool value)
        {
            FilterDefinition.ShowRelatedSummaryRows = value;
        }

        /// <summary>
        /// Looks up the Task property named propertyName through TypeDescriptor, builds a comparer
        /// for it in the given direction, and runs the sort as a SortCommand.
        /// </summary>
        internal void SortTasks2(string propertyName, ListSortDirection sortDir)
        {
            TaskComparer newComparer = new TaskComparer(TypeDescriptor.GetProperties(typeof(Task))[propertyName], sortDir);
            new SortCommand(this, newComparer).Execute();
        }

        /// <summary>
        /// Applies every schedule setting inside one update batch. ScheduleFrom decides whether the
        /// start date or the finish date is taken from properties; the other date is left
        /// unchanged.
        /// </summary>
        internal void ApplyScheduleSettings(ScheduleSettings properties)
        {
            this.BeginUpdateInternal(true);
            Schedule schedule = this.Schedule;
            this.ScheduleFrom = properties.GetScheduleFrom();
            if (properties.GetScheduleFrom() == ScheduleFrom.ProjectStartDate)
            {
                this.StartDate = properties.GetStartDate();
            }
            else
            {
                this.FinishDate = properties.GetFinishDate();
            }
            // Default working times are copied into the schedule's existing collection, not
            // replaced by a new one.
            GanttHelpers.CopyWorkingTimes(schedule.DefaultWorkingTimes, properties.GetDefaultWorkingTimes());
            schedule.DefaultDaysOff = properties.GetDefaultDaysOff();
            schedule.FirstDayOfWeek = properties.GetFirstDayOfWeek();
            schedule.DaysPerMonth = properties.GetDaysPerMonth();
            schedule.HoursPerDay = properties.GetHoursPerDay();
            schedule.HoursPerWeek = properties.GetHoursPerWeek();
            schedule.GridDateFormat = properties.GetGridDateFormat();
            schedule.ChartDateFormat = properties.GetChartDateFormat();
            schedule.FirstMonthOfFY = properties.GetFirstMonthOfFY();
            schedule.UseStartingYearForFY = properties.GetUseStartingYearForFY();
            this.Project.DurationUnitMasks = properties.GetDurationUnitMasks();
            EndUpdate();
        }

        /// <summary>
        /// Replaces the default work week, the calendar exceptions and the custom calendars with
        /// those in calendarList. Before the custom calendars are added again, each binding writes
        /// its calendar ID onto its calendar.
        /// </summary>
        internal void ApplyCalendarSettings(CalendarSettings calendarList)
        {
            this.BeginUpdateInternal(true);
            calendarList.GetDefaultWorkWeek().CopyTo(this.DefaultWorkWeek);
            CalendarExceptionCollection exceptions = this.CalendarExceptions;
            exceptions.Clear();
            foreach (CalendarException exception in calendarList.GetExceptions())
            {
                exceptions.Add(exception);
            }
            foreach (CalendarBinding binding in calendarList.GetCalendarBindings())
            {
                binding.GetCalendar().CalendarID = binding.GetCalendarId();
            }
            CustomCalendarCollection customCalendars = this.CustomCalendars;
            customCalendars.Clear();
            foreach (CustomCalendar calendar in calendarList.GetCustomCalendars())
            {
                customCalendars.Add(calendar);
            }
            this.EndUpdate();
        }

        /// <summary>
        /// Copies every progress-line setting from data inside one update batch.
        /// </summary>
        internal void ApplyProgressLineSettings(ProgressLineSettings data)
        {
            this.BeginUpdateInternal(true);
            ProgressLine progressLine = this.ProgressLine;
            progressLine.StatusDate = data.GetStatusDate();
            progressLine.Visible = data.GetVisible();
            progressLine.LineStyle = data.GetLineStyle();
            progressLine.LineColor = data.GetLineColor();
            progressLine.UseAntialiasing = data.GetUseAntialiasing();
            progressLine.PointShape = data.GetPointShape();
            progressLine.PointColor = data.GetPointColor();
            this.EndUpdate();
        }

        /// <summary>
        /// Replaces the resource list outright, then applies each assignment as a change to its
        /// task's resource references: an assignment marked new adds the reference, and any other
        /// removes it.
        /// </summary>
        internal void ApplyResourceSettings(ResourceData list)
        {
            ResourceCollection resources = this.Resources;
            resources.Clear();
            foreach (Resource resource in list.GetResources())
            {
                resources.Add(resource);
            }
            foreach (ResourceAssignment assignment in list.GetAssignments())
            {
                ResourceRefCollection tempResourceRefs = assignment.GetTask().ResourceRefs;
                ResourceRef newResourceRef = assignment.GetResourceRef();
                if (assignment.GetIsNew())
                {
                    tempResourceRefs.Add(newResourceRef);
                    continue;
                }
                tempResourceRefs.Remove(newResourceRef);
            }
        }

        /// <summary>
        /// Copies the three timescale tiers and the chart's today, nonworking-time, start/finish
        /// and marquee display options inside one update batch.
        /// </summary>
        internal void ApplyTimescaleSettings(TimescaleSettings view)
        {
            BeginUpdateInternal(true);

            Timescale timescale = this.Timescale;
            timescale.TopTier.ApplyValues(view.GetTopTier());
            timescale.MiddleTier.ApplyValues(view.GetMiddleTier());
            timescale.BottomTier.ApplyValues(view.GetBottomTier());
            ShowToday = view.GetShowToday();
            TodayLineColor = view.GetTodayLineColor();
            ShowNonworkingTime = view.GetShowNonworkingTime();
            NonworkingTimeColor = view.GetNonworkingTimeColor();
            ShowStartFinish = view.GetShowStartFinish();
            StartFinishLineColor = view.GetStartFinishLineColor();
            MarqueeColor = view.GetMarqueeColor();

            EndUpdate();
        }

        /// <summary>
        /// Replaces the task's field styles with those in fieldStyles by clearing the existing
        /// collection and adding each one.
        /// </summary>
        internal void SetFieldStyles(BaseTask task, ICollection<FieldStyle> fieldStyles)
        {
            FieldStyleCollection originalStyles = task.FieldStyles;
            originalStyles.Clear();
            foreach (FieldStyle fieldStyle in fieldStyles)
            {
                originalStyles.Add(fieldStyle);
            }
        }

        /// <summary>
        /// Replaces bar styles entry by entry and returns true if at least one entry's change was
        /// kept. An entry targets the task with its ID; if no task has that ID, it targets the
        /// project summary when the IDs match, and otherwise the control-wide BarStyles.
        /// </summary>
        internal bool ApplyBarStyles(BarStyleChanges src)
        {
            bool result = false;
            // The whole operation runs in an update batch only when neither edit handler is
            // attached; the same test decides whether EndUpdate is called at the end.
            if (afterEditTaskHandler == null && beforeEditTaskHandler == null)
            {
                BeginUpdateInternal(true);
            }

            TaskCollection tasks = this.Tasks;
            int summaryRowID = project.ProjectSummary.ID;

            foreach (BarStyleEntry entry in src.GetEntries())
            {
                BarStyleCollection targetStyles = null;
                Task targetTask = tasks.Search(entry.GetTaskId());

                if (targetTask != null)
                {
                    targetStyles = targetTask.BarStyles;
                }
                else if (entry.GetTaskId() == summaryRowID)
                {
                    targetStyles = project.ProjectSummary.BarStyles;
                }
                else
                {
                    targetStyles = BarStyles;
                }

                // Local entries for a real task must pass ConfirmEditTask first. Non-local
                // entries, and entries with no matching task, skip that check.
                if (targetTask == null || !entry.GetIsLocal() || ConfirmEditTask(targetTask))
                {
                    // The previous styles are kept so they can be restored. The new styles are
                    // clones, so the entry's own BarStyle objects are never placed in the
                    // collection.
                    BarStyle[] previousStyles = new BarStyle[targetStyles.Count];
                    targetStyles.CopyTo(previousStyles, 0);
                    targetStyles.Clear();
                    foreach (BarStyle barStyle in entry.GetBarStyles())
                    {
                        targetStyles.Add(barStyle.Clone() as BarStyle);
                    }

                    // If the change is kept, the old styles are disposed. If ConfirmAfterEditTask
                    // rejects it, the clones are cleared and disposed and the old styles are put
                    // back.
                    if (!entry.GetIsLocal() || ConfirmAfterEditTask(targetTask))
                    {
                        foreach (BarStyle barStyle in previousStyles)
                        {
                            barStyle.Dispose();
                        }

                        result = true;
                    }
                    else
                    {
                        targetStyles.ClearAndDispose();
                        foreach (BarStyle barStyle in previousStyles)
                        {
                            targetStyles.Add(barStyle);
                        }
                    }
                }
            }

            if (afterEditTaskHandler == null && beforeEditTaskHandler == null)
            {
                EndUpdate();
            }

            return result;
        }

        /// <summary>
        /// Restores tier settings from a TimescaleState like the one GetTimescaleState builds. The
        /// scroll position is applied only once gridWidthApplied is set.
        /// </summary>
        internal void ApplyTimescaleState(TimescaleState template)
        {
            Timescale timescale = this.Timescale;
            timescale.TopTier.ApplyValues(template.GetTopTier());
            timescale.MiddleTier.ApplyValues(template.GetMiddleTier());
            timescale.BottomTier.ApplyValues(template.GetBottomTier());

            if (gridWidthApplied)
            {
                chartGrid.ScrollPosition = template.GetScrollPosition();
            }
        }

        /// <summary>
        /// Takes a snapshot of the current tiers, each copied into a new TierSettings, together
        /// with the chart's scroll position, for later use by ApplyTimescaleState.
        /// </summary>
        internal TimescaleState GetTimescaleState()
        {
            TimescaleState tem = new TimescaleState();

            Timescale ts = this.Timescale;
            tem.SetTopTier(new TierSettings(ts.TopTier));
            tem.SetMiddleTier(new TierSettings(ts.MiddleTier));
            tem.SetBottomTier(new TierSettings(ts.BottomTier));
            tem.SetScrollPosition(chartGrid.ScrollPosition);

            return tem;
        }

        internal void ZoomToSelectedTask()
        {
            Task tsk = this.SelectedTask;
            if (tsk != null)
                this.ZoomTask(tsk);
        }

        /// <summary>
        /// Writes every value in properties to task inside one update batch while Tasks.Updating is
        /// set. Predecessors and resource references are rebuilt from clones. Mode changes on
        /// related tasks and the percent-complete adjustment are made after the batch ends. The
        /// finally block always relinks the task's object links and clears Updating, even on the
        /// early return.
        /// </summary>
        internal void ApplyTaskProperties(Task task, TaskProperties properties)
        {
            Project project = Project;
            bool EndCalled = false;

            try
            {
                Tasks.Updating = true;
                BeginUpdateInternal(true);

                // Task Name
                task.Name = properties.Name;
                // Notes
                task.Notes = properties.GetNotes();

                // If need to save work
                double savedWork = double.NaN;

                // Hide Task
                task.HideBar = properties.GetIsActive();

                // Work Calculate
                double percentsSaving = task.PercentComplete;
                // Captures the finished work (percent times duration) before Duration is cleared,
                // so it can be scaled to the new duration later. Example: 0.5 complete over 4
                // gives savedWork 2.
                double taskDuration = task.Duration;
                if (percentsSaving > 0 && !double.IsNaN(taskDuration))
                {
                    savedWork = percentsSaving * taskDuration;
                }

                // Deadline
                task.Deadline = GanttHelpers.CloneNullable(properties.GetStartDate());
                // Calendar
                task.CalendarID = properties.GetPercentComplete();

                TaskMode newTaskMode = properties.GetMode();
                task.Mode = newTaskMode;
                // Duration is cleared to NaN before Start and Finish are assigned, and it is set
                // again only when properties supplies one.
                task.Duration = double.NaN;

                // Start & Finish
                task.Start = GanttHelpers.CloneNullable(properties.GetActualStart());
                task.Finish = GanttHelpers.CloneNullable(properties.GetActualFinish());

                // Setting duration
                if (!double.IsNaN(properties.GetDuration()))
                {
                    // A supplied duration is applied unless the task is manual and has both a
                    // start and a finish; in that case the two dates are left to stand.
                    if (newTaskMode != TaskMode.Manual || !task.Start.HasValue || !task.Finish.HasValue)
                    {
                        task.Duration = properties.GetDuration();
                    }
                }
                // Constraint Type
                task.ConstraintType = properties.GetConstraintKind();
                // Constraint Date
                task.ConstraintDate = GanttHelpers.CloneNullable(properties.GetConstraintDate());
                // Duration Units
                task.DurationUnits = properties.GetDurationUnit();

                // Predecessors
                PredecessorCollection predecessors = task.Predecessors;
                // The old predecessors are copied before the collection is cleared, so the new
                // list can be compared with them.
                List<Predecessor> propertyPreds = properties.GetPredecessors();
                List<Predecessor> prevPreds = new List<Predecessor>();
                prevPreds.AddRange(predecessors);
                task.ReflectOnSummary = properties.GetIsMilestone();
                task.ReflectOnGroup = properties.GetIsCompleted();
                predecessors.Clear();

                bool supressAuto = false;
                List<Task> orphanTask = null;

                if (project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
                {
                    // When scheduling from the start date, supressAuto becomes true if the new
                    // list is non-empty and either its length differs or any position has a
                    // different predecessor task ID or type. Example: old [A finish-start] and new
                    // [A start-start] gives true; an empty new list gives false.
                    supressAuto = propertyPreds.Count != 0 && propertyPreds.Count != prevPreds.Count;
                    for (int i = 0; i < propertyPreds.Count; i++)
                    {
                        Predecessor propPred = propertyPreds[i];
                        if (!supressAuto)
                        {
                            Predecessor prevPred = prevPreds[i];
                            if (prevPred.PredecessorTaskID != propPred.PredecessorTaskID || prevPred.PredecessorType != propPred.PredecessorType)
                            {
                                supressAuto = true;
                            }
                        }
                        predecessors.Add(((ICloneable)propPred).Clone() as Predecessor);
                    }
                }
                else
                {
                    // When not scheduling from the start date, each new predecessor is matched to
                    // an old one by task ID. If it is new, or its type or lag changed, a manual
                    // predecessor task is switched to automatic with the default constraint and no
                    // constraint date, and it is recorded so it can be switched back to manual
                    // later.
                    orphanTask = new List<Task>();
                    for (int i = 0; i < propertyPreds.Count; i++)
                    {
                        Predecessor propPred = ((ICloneable)propertyPreds[i]).Clone() as Predecessor;
                        Predecessor sameTask = null;
                        foreach (Predecessor prevPred in prevPreds)
                        {
                            if (prevPred.PredecessorTaskID == propPred.PredecessorTaskID)
                            {
                                sameTask = prevPred;
                                break;
                            }
                        }
                        predecessors.Add(propPred);
                        if (sameTask == null || sameTask.PredecessorType != propPred.PredecessorType || sameTask.Lag != propPred.Lag)
                        {
                            Task predecessorTask = propPred.PredecessorTask;
                            if (predecessorTask != null && predecessorTask.Mode == TaskMode.Manual)
                            {
                                predecessorTask.Mode = TaskMode.Automatic;
                                predecessorTask.ConstraintType = ConstraintType.Default;
                                predecessorTask.ConstraintDate = null;
                                orphanTask.Add(predecessorTask);
                            }
                        }
                    }

                }

                // Resource
                List<ResourceRef> resourcesProps = properties.GetResourceRefs();
                ResourceRefCollection taskResources = task.ResourceRefs;
                taskResources.Clear();
                foreach (ResourceRef res in resourcesProps)
                {
                    taskResources.Add(((ICloneable)res).Clone() as ResourceRef);
                }

                // EndCalled records that this EndUpdate ran, so the finally block ends the update
                // only when an exception skipped this point.
                EndUpdate();
                EndCalled = true;

                // The supplied percent is applied when it differs from the old one. Otherwise the
                // saved work is divided by the Duration read after EndUpdate. Example: savedWork 2
                // with a duration of 8 gives 0.25.
                if (percentsSaving != properties.GetEffort())
                {
                    task.PercentComplete = properties.GetEffort();
                }
                else if (!double.IsNaN(savedWork) && !double.IsNaN(task.Duration) && task.Duration > 0)
                {
                    task.PercentComplete = savedWork / task.Duration;
                }

                if (project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
                {
                    // With supressAuto set, a manual task is switched to automatic and straight
                    // back to manual.
                    if (supressAuto && task.Mode == TaskMode.Manual)
                    {
                        task.Mode = TaskMode.Automatic;
                        task.Mode = TaskMode.Manual;
                    }

                    return;
                }
                else
                {
                    // Predecessor tasks that were made automatic above are set back to manual in a
                    // separate update batch.
                    BeginUpdateInternal(true);

                    foreach (Task orphan in orphanTask)
                    {
                        orphan.Mode = TaskMode.Manual;
                    }

                    EndUpdate();
                }

            }
            finally
            {
                Tasks.ReRefreshObjectLinks(task);
                Tasks.Updating = false;
                if (!EndCalled)
                    EndUpdate();
            }
        }

        /// <summary>
        /// Re-raises a child control's mouse event with its position moved into this control's
        /// coordinates, for example (10, 5) in a grid at Left 200, Top 30 becomes (210, 35). Left
        /// and Top are relative to the sender's parent, so the sum is in this control's coordinates
        /// when that parent is this control. Senders that are not Controls are ignored.
        /// </summary>
        private void InvokeMouseEvent(MouseEventCallback mouseEvent, object sender, MouseEventArgs e)
        {
            Control ce = sender as Control;
            if (ce != null)
            {
                MouseEventArgs ev = new MouseEventArgs(e.Button, e.Clicks, e.X + ce.Left, e.Y + ce.Top, e.Delta);
                mouseEvent.Invoke(ev);
            }
        }
        /// <summary>
        /// These handlers pass grid input to the control's own On* methods, so the control's
        /// MouseMove, key and hover events are raised for input received by the grids.
        /// </summary>
        private void GridMouseMove(object sender, MouseEventArgs e)
        {
            InvokeMouseEvent(OnMouseMove, sender, e);
        }

        private void GridMouseDown(object sender, MouseEventArgs e)
        {
            InvokeMouseEvent(OnMouseDown, sender, e);
        }

        private void GridMouseUp(object sender, MouseEventArgs e)
        {
            InvokeMouseEvent(OnMouseUp, sender, e);
        }

        private void GridMouseClick(object sender, MouseEventArgs e)
        {
            InvokeMouseEvent(OnMouseClick, sender, e);
        }

        private void GridMouseDoubleClick(object sender, MouseEventArgs e)
        {
            InvokeMouseEvent(OnMouseDoubleClick, sender, e);
        }

        private void GridMouseWheel(object sender, MouseEventArgs e)
        {
            InvokeMouseEvent(OnMouseWheel, sender, e);
        }

        private void GridMouseHover(object sender, EventArgs e)
        {
            OnMouseHover(e);
        }

        private void GridKeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        private void GridKeyUp(object sender, KeyEventArgs e)
        {
            OnKeyUp(e);
        }

        private void GridKeyPress(object sender, KeyPressEventArgs e)
        {
            OnKeyPress(e);
        }

        /// <summary>
        /// Lets this control's OnPaint draw onto a child's surface. The child's origin and clip
        /// rectangle are converted into this control's client coordinates through screen
        /// coordinates. The graphics are shifted by the negative origin and then shifted back.
        /// Example: with the child at (200, 30), a point that OnPaint draws at (250, 40) lands at
        /// (50, 10) on the child.
        /// </summary>
        private void GridPaint(object sender, PaintEventArgs e)
        {
            var ctl = sender as Control;
            if (ctl != null)
            {
                Point ctlPos = this.PointToClient(ctl.PointToScreen(new Point(0, 0)));
                Rectangle ctlClipRect = this.RectangleToClient(ctl.RectangleToScreen(e.ClipRectangle));
                e.Graphics.TranslateTransform(-ctlPos.X, -ctlPos.Y);
                PaintEventArgs invArgs = new PaintEventArgs(e.Graphics, ctlClipRect);
                OnPaint(invArgs);
                e.Graphics.TranslateTransform(ctlPos.X, ctlPos.Y);
            }
        }

        /// <summary>
        /// Loads a project from the XML file the user picks; cancelling does nothing. Any exception
        /// from LoadXml is reported with the bad-XML message. The undo/redo history is cleared
        /// whether or not the load succeeds.
        /// </summary>
        private void OpenXmlFile(object sender, EventArgs e)
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.DefaultExt = ".xml";
                dlg.Filter = Strings.GanttView.FileNameFilter;
                dlg.Title = Strings.GanttView.LoadFromXml;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        LoadXml(dlg.FileName);
                    }
                    catch
                    {
                        MessageBox.Show(Strings.GanttView.BadXml, dlg.Title);
                    }
                    finally
                    {
                        ClearUndoRedo();
                    }
                }
            }
        }

        /// <summary>
        /// Runs a SplitTaskCommand for the task and start value held in resourceStore, with 1.0 as
        /// the final argument.
        /// </summary>
        private void ZoomIn2(object sender, EventArgs e)
        {
            new SplitTaskCommand(this, resourceStore.GetTask(),
                resourceStore.GetStart(), 1.0).Execute();
        }

        /// <summary>
        /// Clears the split tooltip by passing null and DateTime.MinValue, then starts split mode
        /// on the chart.
        /// </summary>
        private void ResetStartDate(object sender, EventArgs e)
        {
            SetSplitTooltip(null, DateTime.MinValue);
            chartGrid.BeginSplitTask();
        }

        /// <summary>
        /// Offers "ganttview" as the default file name and saves only if the user confirms the
        /// dialog.
        /// </summary>
        private void SaveXmlFile(object sender, EventArgs e)
        {
            using (var dlg = new SaveFileDialog())
            {
                dlg.DefaultExt = ".xml";
                dlg.FileName = "ganttview";
                dlg.Filter = Strings.GanttView.FileNameFilter;
                dlg.Title = Strings.GanttView.SaveAsXml;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    SaveXml(dlg.FileName);
                }
            }
        }
        /// <summary>
        /// Does nothing when CanInsertTaskAt rejects the current row; otherwise runs an
        /// IndentCommand with a newly created task.
        /// </summary>
        private void IndentSelectedTask(object sender, EventArgs e)
        {
            int row = gridView.Row;
            if (!CanInsertTaskAt(row))
            {
                return;
            }
            Task newTask = CreateNewTask();
            IndentCommand indentCommand = new IndentCommand(this, row, newTask);
            indentCommand.Execute();
        }

        private void InsertTaskBelow(object sender, EventArgs e)
        {
            int row = gridView.Row;
            if (!CanInsertTaskAt(row))
            {
                return;
            }
            RowCollection rows = gridView.Rows;
            Task currentTask = null;
            Task additionalTask = null;
            // Row 0, rows outside the grid, rows without a Task and uninitialized tasks all lead
            // to an extra new task being created, which is passed to InsertBelowCommand along with
            // the new summary task.
            if (row > 0 && row < rows.Count)
            {
                currentTask = rows[row].DataSource as Task;
            }
            if (currentTask == null || !currentTask.Initialized)
            {
                additionalTask = CreateNewTask();
            }
            Task newTask = CreateNewSummaryTask();
            InsertBelowCommand insertCommand = new InsertBelowCommand(this, row, newTask, additionalTask);
            insertCommand.Execute();
        }

        /// <summary>
        /// Runs an OutdentCommand on the current row only when CanInsertTaskAt accepts that row.
        /// </summary>
        private void OutdentSelectedTask(object sender, EventArgs e)
        {
            int row = gridView.Row;
            if (!CanInsertTaskAt(row))
            {
                return;
            }

            new OutdentCommand(this, row).Execute();
        }

        private void DeleteSelectedTasks(object sender, EventArgs e)
        {
            List<Task> filteredTasks = new List<Task>();
            Task[] TasksContainer = GetSelectedTasks(false);

            // Leaves out tasks whose outline parent is also selected, so only the top task of each
            // selected branch is passed on.
            foreach (Task tsk in TasksContainer)
            {
                if (Array.IndexOf(TasksContainer, tsk.OutlineParent) == -1)
                {
                    filteredTasks.Add(tsk);
                }
            }
            if (filteredTasks.Count > 0)
            {
                List<Task> visibleTasks = new List<Task>();
                List<int> visibleTaskIndeces = new List<int>();
                string lastTaskName = "";
                // Selecting the project summary cancels the whole delete with an error message.
                // Null entries, group tasks and placeholder tasks are skipped, duplicates are
                // dropped, and each kept task's collection index is captured for DeleteCommand.
                foreach (Task tsk in filteredTasks)
                {
                    if (tsk == project.ProjectSummary)
                    {
                        MessageBox.Show(Localization.Strings.GanttView.CannotDeleteProjectSummaryTask, "RenvaLin", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    else if (tsk != null && !(tsk is GroupTask2) && !(tsk is PlaceholderTask))
                    {
                        if (!visibleTasks.Contains(tsk))
                        {
                            visibleTasks.Add(tsk);
                            visibleTaskIndeces.Add(Tasks.IndexOf(tsk));
                        }
                        if (tsk.Name.Length > 0)
                        {
                            lastTaskName = tsk.Name;
                        }
                    }
                }
                if (visibleTasks.Count > 0)
                {
                    // A confirmation is shown only when at least one kept task has a non-empty
                    // name. Several tasks produce a count prompt and a single task a prompt with
                    // its name; for example, three unnamed tasks are deleted without asking.
                    if (lastTaskName.Length > 0)
                    {
                        if (visibleTasks.Count > 1)
                        {
                            if (MessageBox.Show(string.Format(Localization.Strings.GanttView.SureToDeleteTasks, visibleTasks.Count), Localization.Strings.GanttView.Confirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                            {
                                return;
                            }
                        }
                        else if (MessageBox.Show(string.Format(Localization.Strings.GanttView.SureToDelete, lastTaskName), Localization.Strings.GanttView.Confirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            return;
                        }
                    }
                    DeleteCommand deleteCommand = new DeleteCommand(this, visibleTaskIndeces.ToArray(), visibleTasks.ToArray());
                    deleteCommand.Execute();
                }
            }
        }

        /// <summary>
        /// Returns all currently selected tasks.
        /// </summary>
        /// <param name="aOnlyInitializedTasks">if true then only initialized tasks will return.</param>
        /// <returns></returns>
        internal Task[] GetSelectedTasks(bool aOnlyInitializedTasks = false)
        {
            // Walks every row in the grid selection and collects the Task behind each one, taken
            // either directly or from a TaskRowSource. Returns an empty array when there are no
            // tasks or no selection (TopRow is -1). With aOnlyInitializedTasks set, uninitialized
            // tasks are left out.
            CellRange cellRange = gridView.Selection;
            List<Task> foundTasks = new List<Task>();

            if (Tasks.Count > 0 && cellRange.TopRow != -1)
            {
                for (int row = cellRange.TopRow; row <= cellRange.BottomRow; row++)
                {
                    if (gridView.Rows[row].DataSource != null)
                    {
                        Task tsk = (gridView.Rows[row].DataSource as Task) ?? (gridView.Rows[row].DataSource as TaskRowSource).GetTask();
                        if (tsk != null)
                        {
                            if (!aOnlyInitializedTasks || tsk.Initialized)
                            {
                                foundTasks.Add(tsk);
                            }
                        }
                    }
                }
            }


            return foundTasks.ToArray();
        }

        /// <summary>
        /// Selects the smallest row range that covers all the given tasks, with Inserting set while
        /// the selection changes. Example: tasks on rows 8, 5 and 6 select rows 5 to 8.
        /// </summary>
        private void SelectInsertedTasks(Task[] tasks)
        {
            Inserting = true;

            CellRange range = gridView.Selection;
            range.r1 = -1;
            range.r2 = -1;
            foreach (Task task in tasks)
            {
                int row = FindRowIndex(task);
                if (range.r1 == -1 || row < range.r1)
                    range.r1 = row;
                if (range.r2 == -1 || row > range.r2)
                    range.r2 = row;
            }
            gridView.Select(range);

            Inserting = false;
        }

        private void PromoteSelectedTasks(object sender, EventArgs e)
        {
            // Getting selected Tasks
            Task[] selectedTasks = this.GetSelectedTasks(false);

            // Promotes only when the first selected task lies below row 1, or below row 2 when the
            // project summary row is shown. For example, with the summary shown, a first selection
            // on row 2 does nothing and row 3 proceeds; the tasks are selected again afterwards.
            if (selectedTasks.Length != 0 && FindRowIndex(selectedTasks[0]) > (this.ShowProjectSummary ? (2) : (1)))
            {
                new PromoteCommand(this, selectedTasks).Execute();

                // Reselect Task
                SelectInsertedTasks(selectedTasks);
            }
        }
    }
}
