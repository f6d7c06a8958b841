/*
 * Applies and reverts task and project-setting edits, asks the user how to resolve scheduling
 * conflicts, forwards input and paint events from child controls to this control, and handles
 * toolbar and context-menu clicks. Most edits come in pairs: one method applies a change and an
 * Undo method reverses it, using state captured before the edit (deleted-task positions, old
 * outline parent, old children). Toolbar handlers check the current grid row or selection, build a
 * command object and call Execute on it. Many changes run between BeginUpdate(true) and EndUpdate
 * so several property writes cause one refresh. Event forwarding converts child-control
 * coordinates into this control's client coordinates before raising the control's own handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	public partial class RenvaLin
	{
		#region Task actions

		/// <summary>
		/// Inserts the task at the row and selects it. With showForm set, it then opens the task
		/// form. If the form is cancelled, it undoes commands until the undo stack is shorter than
		/// before the form opened, and then disposes the task. Example: count 5 before the form and
		/// 2 pushed by it gives 7; undo runs at 7, 6 and 5 and stops at 4. So every entry added
		/// while the form was open is undone, plus one more. The loop also stops if Undo reports
		/// failure.
		/// </summary>
		internal void AddTaskAction(int rowIndex, Task task, bool showForm)
		{
			IgnoreChartScrollingAdjust();
			AddTask(rowIndex, task);
			// Processes pending window messages before the task's row index is looked up.
			Application.DoEvents();
			int taskRow = IndexOfTask(task);
			_grid.Row = taskRow;
			if (showForm)
			{
				int undoCount = _undoCommands.Count;
				if (ShowTaskForm(EditTaskMode.Default))
				{
					_grid.Row = taskRow;
					return;
				}
				// Uses >= rather than >, so the entry that was on top before the form opened is
				// undone as well.
				while (_undoCommands.Count >= undoCount)
				{
					if (!Undo(false))
						break;
				}
				task.Dispose();
			}
		}

		internal void UndoAddTaskAction(Task task)
		{
			IgnoreChartScrollingAdjust();
			Tasks.Remove(task);
			CheckSelectedTask();
		}

		/// <summary>
		/// Nests the control's update and the task model's update, and ends them in reverse order,
		/// so the removal of all tasks is handled as one batch.
		/// </summary>
		internal void DeleteTaskAction(Task[] tasks)
		{
			BeginUpdate(true);
			this.Project.TaskModel.BeginUpdate();
			this.Project.Tasks.RemoveTasks(tasks);
			this.Project.TaskModel.EndUpdate();
			EndUpdate();
			CheckSelectedTask();
		}

		/// <summary>
		/// Each DeletingTask records its visible index, its index in the original list and its
		/// outline parent. Note that Array.Sort reorders the caller's array in place.
		/// </summary>
		internal void UndoDeleteTaskAction(DeletingTask[] deletedTasks)
		{
			TaskCollection tasks = Tasks;
			List<Task> originalList = Tasks.OriginalList;
			BeginUpdate();

			// restore the visible order first
			Array.Sort<DeletingTask>(deletedTasks, (x, y) => x.Index.CompareTo(y.Index));
			for (int i = 0; i < deletedTasks.Length; i++)
			{
				int index = deletedTasks[i].Index;
				Task task = deletedTasks[i].Task;
				// An index past the end of the list appends the task instead of inserting it.
				if (tasks.Count >= index)
					tasks.Insert(index, task);
				else
					tasks.Add(task);
			}

			// then the original order
			Array.Sort<DeletingTask>(deletedTasks, (x, y) => x.OrigIndex.CompareTo(y.OrigIndex));
			for (int i = 0; i < deletedTasks.Length; i++)
			{
				originalList.Insert(deletedTasks[i].OrigIndex, deletedTasks[i].Task);
			}

			// Parents are reattached only after both lists hold every task again.
			foreach (DeletingTask deleted in deletedTasks)
			{
				if (deleted.Parent != null)
					deleted.Parent.AdoptChild(deleted.Task);
			}
			EndUpdate();
		}

		/// <summary>
		/// Puts the summary task directly above the child, gives it the child's outline parent, and
		/// then adopts the child. The child is the new subTask if one is given, otherwise the task
		/// bound to rowIndex. With neither, the summary is appended at the end.
		/// </summary>
		internal void AddSummaryTaskAction(int rowIndex, Task summaryTask, Task subTask)
		{
			TaskCollection tasks = this.Project.Tasks;
			C1.Win.BrateTra.RowCollection rows = _grid.Rows;
			IgnoreChartScrollingAdjust();
			// A rowIndex of -1 means there is no current row to wrap.
			Task child = rowIndex > -1 ? rows[rowIndex].DataSource as Task : null;
			if (subTask != null)
			{
				AddTask(rowIndex, subTask);
				child = subTask;
			}
			if (child != null)
			{
				int index = tasks.IndexOf(child.ID);
				summaryTask.OutlineParent = tasks[index].OutlineParent;
				tasks.Insert(index, summaryTask);
				summaryTask.AdoptChild(child);
			}
			else
			{
				tasks.Add(summaryTask);
			}
			// Re-sorts while a sort comparer is active, because the plain insert ignores the sort
			// order.
			if (CurrentComparer != null)
				tasks.SortInternal();
			_grid.Row = IndexOfTask(summaryTask);
		}

		/// <summary>
		/// Removes the subTask that AddSummaryTaskAction created, if any. It then hands the
		/// summary's remaining children back before removing the summary itself.
		/// </summary>
		internal void UndoAddSummaryTaskAction(Task summaryTask, Task subTask)
		{
			TaskCollection tasks = Tasks;
			if (subTask != null)
				tasks.RemoveTask(subTask);
			Task parent = summaryTask.OutlineParent;
			OutlineChildren children = summaryTask.OutlineChildren;
			if (parent == null)
			{
				// With no outline parent, the children are outdented to the top level, last first,
				// so none of them gains a later sibling as its own child.
				for (int i = children.Count - 1; i >= 0; i--)
				{
					Task child = children[i] as Task;
					if (child != null)
						child.Outdent();
				}
			}
			else
			{
				// This loop ends only because AdoptChild takes the child out of this collection.
				// Each pass moves the current first child to the former parent, which keeps their
				// order.
				while (children.Count > 0)
				{
					parent.AdoptChild(children[0]);
				}
			}
			tasks.RemoveTask(summaryTask);
		}

		internal void AddNewBlankRowAction(int rowIndex, Task task)
		{
			IgnoreChartScrollingAdjust();
			AddTask(rowIndex, task);
			_grid.Row = IndexOfTask(task);
		}

		internal void UndoAddBlankRowAction(Task task)
		{
			Tasks.RemoveTask(task);
		}

		/// <summary>
		/// Outdents each task and re-sorts when a comparer is active. It scrolls to the first task
		/// only if at least one outdent succeeded; the |= keeps any success.
		/// </summary>
		internal void OutdentTaskAction(int rowIndex, Task[] tasks)
		{
			TaskCollection taskCollection = Tasks;
			bool sorted = taskCollection.CurrentComparer != null;
			if (sorted)
				BeginUpdate(true);
			bool outdented = false;
			foreach (Task task in tasks)
			{
				outdented |= task.Outdent();
			}
			if (sorted)
			{
				taskCollection.SortInternal();
				// Sorting can move rows, so the grid row is reset to the given index afterwards.
				_grid.Row = rowIndex;
			}
			if (sorted)
				EndUpdate();
			if (tasks.Length != 0 && outdented)
				ScrollToTask(tasks[0]);
		}

		/// <summary>
		/// Does nothing when there was no old outline parent. Otherwise it puts the task back under
		/// that parent. Any child the task gained by outdenting, meaning one not in oldChildren,
		/// returns to the old parent as well.
		/// </summary>
		internal void UndoOutdentTaskAction(int rowIndex, Task task, Task oldOutlineParent, List<Task> oldChildren)
		{
			if (oldOutlineParent == null)
				return;
			TaskCollection taskCollection = Tasks;
			bool sorted = taskCollection.CurrentComparer != null;
			if (sorted)
				BeginUpdate(true);
			oldOutlineParent.AdoptChild(task);
			OutlineChildren children = task.OutlineChildren;
			// Goes last-first, because adopting a child shrinks this collection and would shift
			// the indices still to visit.
			for (int i = children.Count - 1; i >= 0; i--)
			{
				Task child = children[i] as Task;
				if (child != null && !oldChildren.Contains(child))
					oldOutlineParent.AdoptChild(child);
			}
			if (sorted)
			{
				taskCollection.SortInternal();
				_grid.Row = rowIndex;
			}
			if (sorted)
				EndUpdate();
		}

		internal void ShowRelatedSummaryRowsAction(bool value)
		{
			this.FilterDefinition.ShowRelatedSummaryRows = value;
		}

		internal void CreateAndInvokeSortCommand(string propertyName, ListSortDirection direction)
		{
			// Looks the property up by name on Task. An unknown name gives a null descriptor,
			// which is passed to the comparer as is.
			TaskComparer comparer = new TaskComparer(TypeDescriptor.GetProperties(typeof(Task))[propertyName], direction);
			new SortCommand(this, comparer).Execute();
		}

		#endregion

		#region Project setting actions

		/// <summary>
		/// ScheduleFrom is set first. Only the date that matches the new mode is applied: the start
		/// date for start-date scheduling, otherwise the finish date.
		/// </summary>
		internal void ChangeProjectAction(ProjectState state)
		{
			BeginUpdate(true);
			Schedule schedule = this.Schedule;
			this.ScheduleFrom = state.ScheduleFrom;
			if (state.ScheduleFrom == C1.Win.RenvaLin.ScheduleFrom.ProjectStartDate)
				StartDate = state.StartDate;
			else
				FinishDate = state.FinishDate;
			Util.UpdateWorkingTimes(schedule.DefaultWorkingTimes, state.DefaultWorkingTimes);
			schedule.DefaultDaysOff = state.DaysOff;
			schedule.FirstDayOfWeek = state.FirstDayOfWeek;
			schedule.DaysPerMonth = state.DaysPerMonth;
			schedule.HoursPerDay = state.HoursPerDay;
			schedule.HoursPerWeek = state.HoursPerWeek;
			schedule.GridDateFormat = state.GridDateFormat;
			schedule.ChartDateFormat = state.ChartDateFormat;
			schedule.FirstMonthOfFY = state.FirstMonthOfFY;
			schedule.UseStartingYearForFY = state.UseStartingYearForFY;
			this.Project.DurationUnitMasks = state.DurationUnitMasks;
			EndUpdate();
		}

		/// <summary>
		/// Replaces the default work week, all calendar exceptions and all custom calendars with
		/// the state's copies. It also reassigns each recorded task's calendar ID.
		/// </summary>
		internal void ChangeWorkingTimeAction(WorkingTimeState state)
		{
			BeginUpdate(true);
			state.DefaultWorkWeek.CopyTo(DefaultWorkWeek);
			CalendarExceptionCollection exceptions = CalendarExceptions;
			exceptions.Clear();
			foreach (CalendarException exception in state.Exceptions)
			{
				exceptions.Add(exception);
			}
			foreach (TaskCalendarInfo info in state.TaskCalendarInfos)
			{
				info.Task.CalendarID = info.CalendarID;
			}
			CustomCalendarCollection calendars = CustomCalendars;
			calendars.Clear();
			foreach (CustomCalendar calendar in state.CustomCalendars)
			{
				calendars.Add(calendar);
			}
			EndUpdate();
		}

		internal void ChangeProgressLineAction(ProgressLineState state)
		{
			BeginUpdate(true);
			ProgressLine progressLine = this.ProgressLine;
			progressLine.StatusDate = state.StatusDate;
			progressLine.Visible = state.Visible;
			progressLine.LineStyle = state.LineStyle;
			progressLine.LineColor = state.LineColor;
			progressLine.UseAntialiasing = state.UseAntialiasing;
			progressLine.PointShape = state.PointShape;
			progressLine.PointColor = state.PointColor;
			EndUpdate();
		}

		/// <summary>
		/// Replaces the resource list wholesale. It then adds or removes each recorded
		/// task-resource reference according to its Exist flag. Unlike the other setting actions,
		/// it does not batch updates.
		/// </summary>
		internal void ChangeResourcesAction(ResourcesState state)
		{
			ResourceCollection resources = Resources;
			resources.Clear();
			foreach (Resource resource in state.Resources)
			{
				resources.Add(resource);
			}
			foreach (TaskResourceRelation relation in state.Relations)
			{
				ResourceRefCollection resourceRefs = relation.Task.ResourceRefs;
				ResourceRef resourceRef = relation.ResRef;
				if (relation.Exist)
					resourceRefs.Add(resourceRef);
				else
					resourceRefs.Remove(resourceRef);
			}
		}

		internal void ChangeTimescaleAction(TimescaleState state)
		{
			BeginUpdate(true);
			Timescale timescale = this.Timescale;
			timescale.TopTier.UpdateFromTierSetting(state.TopTier);
			timescale.MiddleTier.UpdateFromTierSetting(state.MiddleTier);
			timescale.BottomTier.UpdateFromTierSetting(state.BottomTier);
			ShowToday = state.ShowToday;
			TodayLineColor = state.TodayLineColor;
			ShowNonworkingTime = state.ShowNonworkingTime;
			NonworkingTimeColor = state.NonworkingTimeColor;
			ShowStartFinish = state.ShowStartFinish;
			StartFinishLineColor = state.StartFinishLineColor;
			MarqueeColor = state.MarqueeColor;
			EndUpdate();
		}

		internal void ChangeFieldStylesAction(BaseTask task, ICollection<FieldStyle> fieldStyles)
		{
			FieldStyleCollection styles = task.FieldStyles;
			styles.Clear();
			foreach (FieldStyle style in fieldStyles)
			{
				styles.Add(style);
			}
		}

		/// <summary>
		/// Batching is skipped when BeforeEditTask or AfterEditTask has subscribers. Returns true
		/// if at least one item's styles were applied and kept.
		/// </summary>
		internal bool ChangeBarStylesAction(BarStylesState state)
		{
			bool changed = false;
			if (AfterEditTask == null && BeforeEditTask == null)
				BeginUpdate(true);
			TaskCollection tasks = Tasks;
			int projectSummaryID = _project.ProjectSummary.ID;
			foreach (BarStylesItem item in state.Items)
			{
				BarStyleCollection barStyles = null;
				// The item's ID chooses the target collection: a task in the list, then the
				// project summary, then the control-wide bar styles.
				Task task = tasks.Search(item.TaskID);
				if (task != null)
					barStyles = task.BarStyles;
				else if (item.TaskID == projectSummaryID)
					barStyles = _project.ProjectSummary.BarStyles;
				else
					barStyles = BarStyles;

				// Edit events are raised only for a found task whose item is Dirty, and a false
				// result from BeforeEditTask skips the item.
				if (task == null || !item.Dirty || RaiseBeforeEditTask(task))
				{
					BarStyle[] oldStyles = new BarStyle[barStyles.Count];
					barStyles.CopyTo(oldStyles, 0);
					barStyles.Clear();
					foreach (BarStyle style in item.BarStyles)
					{
						// New styles are cloned, so the collection does not share objects with the
						// state item.
						barStyles.Add(style.Clone() as BarStyle);
					}
					// Non-dirty items raise no AfterEditTask. The old styles are disposed only
					// once the new ones are kept.
					if (!item.Dirty || RaiseAfterEditTask(task))
					{
						for (int i = 0; i < oldStyles.Length; i++)
						{
							oldStyles[i].Dispose();
						}
						changed = true;
					}
					else
					{
						// edit was rejected, put the old styles back
						barStyles.ClearAndDispose();
						foreach (BarStyle style in oldStyles)
						{
							barStyles.Add(style);
						}
					}
				}
			}
			if (AfterEditTask == null && BeforeEditTask == null)
				EndUpdate();
			return changed;
		}

		/// <summary>
		/// ZoomAction and CreateZoomState are a pair: one applies a snapshot of the three timescale
		/// tiers and the chart scroll position, the other captures it. The scroll position is
		/// restored only while the chart is visible.
		/// </summary>
		internal void ZoomAction(ZoomState state)
		{
			Timescale timescale = this.Timescale;
			timescale.TopTier.UpdateFromTierSetting(state.TopTier);
			timescale.MiddleTier.UpdateFromTierSetting(state.MiddleTier);
			timescale.BottomTier.UpdateFromTierSetting(state.BottomTier);
			if (_chartVisible)
				_chart.ScrollPosition = state.ScrollPosition;
		}

		internal ZoomState CreateZoomState()
		{
			ZoomState state = new ZoomState();
			Timescale timescale = this.Timescale;
			state.TopTier = new ScaleTierSettings(timescale.TopTier);
			state.MiddleTier = new ScaleTierSettings(timescale.MiddleTier);
			state.BottomTier = new ScaleTierSettings(timescale.BottomTier);
			state.ScrollPosition = _chart.ScrollPosition;
			return state;
		}

		internal void ZoomSelectedTaskAction()
		{
			Task task = SelectedTask;
			if (task != null)
				ZoomTask(task);
		}

		/// <summary>
		/// Copies every field of the state onto the task. Dates and predecessors are handled so
		/// that scheduling recalculates once, and the finally block always resumes list
		/// notifications.
		/// </summary>
		internal void ChangeTaskAction(Task task, TaskState state)
		{
			Project project = this.Project;
			bool updateEnded = false;
			try
			{
				Tasks.Updating = true;
				BeginUpdate(true);
				task.Name = state.Name;
				task.Notes = state.Notes;
				double completedWork = double.NaN;
				task.HideBar = state.HideBar;
				double oldPercentComplete = task.PercentComplete;
				double oldDuration = task.Duration;
				// Keeps the amount of completed work so percent complete can be rescaled when only
				// the duration changes. Example: 0.5 complete of 10 gives 5; a new duration of 20
				// then yields 5 / 20 = 0.25.
				if (oldPercentComplete > 0d && !double.IsNaN(oldDuration))
					completedWork = oldPercentComplete * oldDuration;
				task.Deadline = Util.CloneNullable<DateTime>(state.Deadline);
				task.CalendarID = state.CalendarID;
				TaskMode mode = state.Mode;
				task.Mode = mode;
				// Duration is cleared before Start and Finish are set so the dates decide it. The
				// state's duration is written back only for automatic tasks or when a date is
				// missing.
				task.Duration = double.NaN;
				task.Start = Util.CloneNullable<DateTime>(state.Start);
				task.Finish = Util.CloneNullable<DateTime>(state.Finish);
				if (!double.IsNaN(state.Duration)
					&& (mode == TaskMode.Automatic || !task.Start.HasValue || !task.Finish.HasValue))
				{
					task.Duration = state.Duration;
				}
				task.ConstraintType = state.ConstraintType;
				task.ConstraintDate = Util.CloneNullable<DateTime>(state.ConstraintDate);
				task.DurationUnits = state.DurationUnits;

				PredecessorCollection predecessors = task.Predecessors;
				List<Predecessor> newPredecessors = state.Predecessors;
				List<Predecessor> oldPredecessors = new List<Predecessor>();
				oldPredecessors.AddRange(predecessors);
				task.ReflectOnSummary = state.ReflectOnSummary;
				task.ReflectOnGroup = state.ReflectOnGroup;
				predecessors.Clear();
				bool predecessorsChanged = false;
				List<Task> switchedTasks = null;
				if (project.ScheduleFrom == C1.Win.RenvaLin.ScheduleFrom.ProjectStartDate)
				{
					// For start-date scheduling the flag starts true only when the new list is
					// non-empty and its length differs. Otherwise pairs at the same index are
					// compared by predecessor task ID and type, and lag is not compared.
					predecessorsChanged = newPredecessors.Count != 0 && newPredecessors.Count != oldPredecessors.Count;
					for (int i = 0; i < newPredecessors.Count; i++)
					{
						Predecessor predecessor = newPredecessors[i];
						if (!predecessorsChanged)
						{
							Predecessor oldPredecessor = oldPredecessors[i];
							if (oldPredecessor.PredecessorTaskID != predecessor.PredecessorTaskID
								|| oldPredecessor.PredecessorType != predecessor.PredecessorType)
							{
								predecessorsChanged = true;
							}
						}
						predecessors.Add(((ICloneable)predecessor).Clone() as Predecessor);
					}
				}
				else
				{
					// For finish-date scheduling, predecessors are matched by task ID. A new link,
					// or one whose type or lag changed, switches a manual predecessor task to
					// automatic with a default constraint. That task is recorded so it can be made
					// manual again after the update.
					switchedTasks = new List<Task>();
					for (int i = 0; i < newPredecessors.Count; i++)
					{
						Predecessor predecessor = ((ICloneable)newPredecessors[i]).Clone() as Predecessor;
						Predecessor oldPredecessor = null;
						foreach (Predecessor old in oldPredecessors)
						{
							if (old.PredecessorTaskID == predecessor.PredecessorTaskID)
							{
								oldPredecessor = old;
								break;
							}
						}
						predecessors.Add(predecessor);
						if (oldPredecessor == null || oldPredecessor.PredecessorType != predecessor.PredecessorType
							|| oldPredecessor.Lag != predecessor.Lag)
						{
							Task predecessorTask = predecessor.PredecessorTask;
							if (predecessorTask != null && predecessorTask.Mode == TaskMode.Manual)
							{
								predecessorTask.Mode = TaskMode.Automatic;
								predecessorTask.ConstraintType = ConstraintType.Default;
								predecessorTask.ConstraintDate = null;
								switchedTasks.Add(predecessorTask);
							}
						}
					}
				}

				List<ResourceRef> resourceRefs = state.ResourceRefs;
				ResourceRefCollection taskResourceRefs = task.ResourceRefs;
				taskResourceRefs.Clear();
				foreach (ResourceRef resourceRef in resourceRefs)
				{
					taskResourceRefs.Add(((ICloneable)resourceRef).Clone() as ResourceRef);
				}
				// The update ends here so the rescaled percent complete below uses the
				// recalculated duration.
				EndUpdate();
				updateEnded = true;

				if (oldPercentComplete != state.PercentComplete)
					task.PercentComplete = state.PercentComplete;
				else if (!double.IsNaN(completedWork) && !double.IsNaN(task.Duration) && task.Duration > 0d)
					task.PercentComplete = completedWork / task.Duration;

				if (project.ScheduleFrom == C1.Win.RenvaLin.ScheduleFrom.ProjectStartDate)
				{
					// Toggling a manual task to automatic and back makes changed predecessor links
					// take effect once.
					if (predecessorsChanged && task.Mode == TaskMode.Manual)
					{
						// reschedule once so the new links take effect
						task.Mode = TaskMode.Automatic;
						task.Mode = TaskMode.Manual;
					}
				}
				else
				{
					// Restores manual mode on the switched predecessors in a separate batch, after
					// their dates were recalculated as automatic tasks.
					BeginUpdate(true);
					foreach (Task switchedTask in switchedTasks)
					{
						switchedTask.Mode = TaskMode.Manual;
					}
					EndUpdate();
				}
			}
			finally
			{
				Tasks.ResumeListChanged(task);
				Tasks.Updating = false;
				// EndUpdate runs here only if an exception came before the normal EndUpdate, so it
				// is never called twice.
				if (!updateEnded)
					EndUpdate();
			}
		}

		#endregion

		#region Conflict resolution

		/// <summary>
		/// Returns whether to continue. If the option says to ask, a dialog decides, and Cancel
		/// counts as not continuing; otherwise the configured default decides.
		/// </summary>
		internal bool ResolveConstraintType(ConstraintType constraintType)
		{
			if (this.Options.AskAboutConstraintType)
			{
				using (WizConstraintTypeForm form = new WizConstraintTypeForm(this, constraintType))
				{
					return form.ShowDialog() != DialogResult.Cancel && form.HowToResolve == ResolveConflict.Continue;
				}
			}
			return this.Options.HowToResolveConstraintType == ResolveConflict.Continue;
		}

		/// <summary>
		/// Manual tasks and dates within the project limits pass at once. Only the limit of the
		/// current scheduling mode is checked: an early start under start-date scheduling, or a
		/// late finish under finish-date scheduling.
		/// </summary>
		internal bool ResolveProjectLimits(BaseTask task, DateTime start, DateTime finish)
		{
			if (task.Mode == TaskMode.Manual)
				return true;
			bool beforeStart = this.Project.ScheduleFrom == C1.Win.RenvaLin.ScheduleFrom.ProjectStartDate && start < this.Project.StartDate;
			bool afterFinish = this.Project.ScheduleFrom == C1.Win.RenvaLin.ScheduleFrom.ProjectFinishDate && finish > this.Project.FinishDate;
			if (!(beforeStart || afterFinish))
				return true;

			if (this.Options.AskAboutProjectLimits)
			{
				// Converts the zero-based list index into the one-based task number shown in the
				// message.
				int taskNumber = Tasks.IndexOf(task.ID) + 1;
				string message, continueText;
				if (beforeStart)
				{
					message = string.Format(CultureInfo.DateTimeFormat, Strings.WizProjectLimitsForm.LabelStart, new object[] { taskNumber, start, this.Project.StartDate });
					continueText = Strings.WizProjectLimitsForm.ContinueRadioButtonStart;
				}
				else
				{
					message = string.Format(CultureInfo.DateTimeFormat, Strings.WizProjectLimitsForm.LabelFinish, new object[] { taskNumber, finish, this.Project.FinishDate });
					continueText = Strings.WizProjectLimitsForm.ContinueRadioButtonFinish;
				}
				using (WizProjectLimitsForm form = new WizProjectLimitsForm(this, message, continueText))
				{
					return form.ShowDialog() != DialogResult.Cancel && form.HowToResolve == ResolveConflict.Continue;
				}
			}
			return this.Options.HowToResolveProjectLimits == ResolveConflict.Continue;
		}

		#endregion

		#region Child element event forwarding

		/// <summary>
		/// Left and Top are relative to the child's parent, so adding them gives this control's
		/// coordinates when the child sits directly on it. Example: (5, 7) in a child at (100, 20)
		/// becomes (105, 27).
		/// </summary>
		private void MouseEvent(RenvaLin.OnMouseDelegate handler, object sender, MouseEventArgs e)
		{
			Control control = sender as Control;
			if (control != null)
			{
				MouseEventArgs args = new MouseEventArgs(e.Button, e.Clicks, e.X + control.Left, e.Y + control.Top, e.Delta);
				handler(args);
			}
		}

		private void element_MouseMove(object sender, MouseEventArgs e)
		{
			MouseEvent(this.OnMouseMove, sender, e);
		}

		private void element_MouseDown(object sender, MouseEventArgs e)
		{
			MouseEvent(this.OnMouseDown, sender, e);
		}

		private void element_MouseUp(object sender, MouseEventArgs e)
		{
			MouseEvent(this.OnMouseUp, sender, e);
		}

		private void element_MouseClick(object sender, MouseEventArgs e)
		{
			MouseEvent(this.OnMouseClick, sender, e);
		}

		private void element_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			MouseEvent(this.OnMouseDoubleClick, sender, e);
		}

		private void element_MouseWheel(object sender, MouseEventArgs e)
		{
			MouseEvent(this.OnMouseWheel, sender, e);
		}

		private void element_MouseHover(object sender, EventArgs e)
		{
			this.OnMouseHover(e);
		}

		private void element_KeyDown(object sender, KeyEventArgs e)
		{
			this.OnKeyDown(e);
		}

		private void element_KeyUp(object sender, KeyEventArgs e)
		{
			this.OnKeyUp(e);
		}

		private void element_KeyPress(object sender, KeyPressEventArgs e)
		{
			this.OnKeyPress(e);
		}

		/// <summary>
		/// Lets this control paint over the child's surface. The graphics are shifted by minus the
		/// child's offset, so drawing in this control's coordinates lands in place. Example: with
		/// offset (100, 20), point (110, 30) is drawn at (10, 10) in the child. The clip rectangle
		/// is converted the same way, and the shift is undone afterwards.
		/// </summary>
		private void element_Paint(object sender, PaintEventArgs e)
		{
			Control control = sender as Control;
			if (control != null)
			{
				Point offset = this.PointToClient(control.PointToScreen(new Point(0, 0)));
				Rectangle clip = this.RectangleToClient(control.RectangleToScreen(e.ClipRectangle));
				e.Graphics.TranslateTransform(-offset.X, -offset.Y);
				PaintEventArgs args = new PaintEventArgs(e.Graphics, clip);
				this.OnPaint(args);
				e.Graphics.TranslateTransform(offset.X, offset.Y);
			}
		}

		#endregion

		#region Toolbar and context menu handlers

		/// <summary>
		/// The undo and redo history is cleared whether loading succeeds or fails. Any load
		/// exception is reported with a message box.
		/// </summary>
		private void tsbOpen_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.DefaultExt = ".xml";
				dialog.Filter = Strings.GanttView.FileNameFilter;
				dialog.Title = Strings.GanttView.LoadFromXml;
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					try
					{
						LoadXml(dialog.FileName);
					}
					catch
					{
						MessageBox.Show(Strings.GanttView.BadXml, dialog.Title);
					}
					finally
					{
						ClearUndoRedo();
					}
				}
			}
		}

		private void cmSplitTask_Click(object sender, EventArgs e)
		{
			// Splits at the task and date found by the last chart hit test.
			new SplitTaskCommand(this, _hitTestChartInfo.Task, _hitTestChartInfo.CurrentDate, 1d).Execute();
		}

		private void tsbSplitTask_Click(object sender, EventArgs e)
		{
			ShowSplitTaskSuperTooltip(null, DateTime.MinValue);
			_chart.SplitTask();
		}

		private void tsbSave_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.DefaultExt = ".xml";
				dialog.FileName = "ganttview";
				dialog.Filter = Strings.GanttView.FileNameFilter;
				dialog.Title = Strings.GanttView.SaveAsXml;
				if (dialog.ShowDialog() == DialogResult.OK)
					SaveXml(dialog.FileName);
			}
		}

		private void tsbAddTask_Click(object sender, EventArgs e)
		{
			int row = _grid.Row;
			if (!CanInsertTask(row))
				return;
			Task task = CreateNewRegularTask();
			new AddTaskCommand(this, row, task).Execute();
		}

		/// <summary>
		/// Creates a new regular subtask to go under the summary when there is no current task from
		/// row 1 on, or when that task is not initialized.
		/// </summary>
		private void tsbAddSummaryTask_Click(object sender, EventArgs e)
		{
			int row = _grid.Row;
			if (!CanInsertTask(row))
				return;
			C1.Win.BrateTra.RowCollection rows = _grid.Rows;
			Task currentTask = null;
			Task subTask = null;
			if (row > 0 && row < rows.Count)
				currentTask = rows[row].DataSource as Task;
			if (currentTask == null || !currentTask.Initialized)
				subTask = CreateNewRegularTask();
			Task summaryTask = CreateNewSummaryTask();
			new AddSummaryTaskCommand(this, row, summaryTask, subTask).Execute();
		}

		private void tsbAddBlankRow_Click(object sender, EventArgs e)
		{
			int row = _grid.Row;
			if (!CanInsertTask(row))
				return;
			new AddNewBlankRowCommand(this, row).Execute();
		}

		/// <summary>
		/// Adds each task and, recursively, all its outline descendants, unwrapping TaskWrapper
		/// entries and skipping duplicates.
		/// </summary>
		private void CollectDeletingTasks(IEnumerable<BaseTask> tasks, List<Task> tasksList)
		{
			foreach (BaseTask baseTask in tasks)
			{
				Task task = baseTask as Task ?? (baseTask as TaskWrapper).WrappedTask;
				if (task != null)
				{
					if (!tasksList.Contains(task))
						tasksList.Add(task);
					CollectDeletingTasks(task.OutlineChildren, tasksList);
				}
			}
		}

		/// <summary>
		/// Deleting a task also deletes its descendants. The whole delete is cancelled if the
		/// project summary is among them. Group and alias tasks are left out, and each DeletingTask
		/// records the positions and parent that UndoDeleteTaskAction needs.
		/// </summary>
		private void tsbDeleteTask_Click(object sender, EventArgs e)
		{
			List<Task> collected = new List<Task>();
			Task[] selected = GetSelectedTasks(false);
			CollectDeletingTasks(selected, collected);
			if (collected.Count > 0)
			{
				List<Task> toDelete = new List<Task>();
				List<DeletingTask> deletingTasks = new List<DeletingTask>();
				string lastName = "";
				foreach (Task task in collected)
				{
					if (task == _project.ProjectSummary)
					{
						MessageBox.Show(Strings.GanttView.CannotDeleteProjectSummaryTask, "RenvaLin", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
					if (task != null && !(task is GroupTask) && !(task is AliasTask))
					{
						if (!toDelete.Contains(task))
						{
							deletingTasks.Add(new DeletingTask()
							{
								Task = task,
								Parent = task.OutlineParent,
								Index = Tasks.IndexOf(task),
								OrigIndex = Tasks.OriginalIndexOf(task)
							});
							toDelete.Add(task);
						}
						if (task.Name.Length > 0)
							lastName = task.Name;
					}
				}
				if (toDelete.Count > 0)
				{
					// Asks for confirmation only if some task has a name. Several tasks get a
					// count message and a single task gets its name.
					if (lastName.Length > 0)
					{
						if (toDelete.Count > 1)
						{
							if (MessageBox.Show(string.Format(Strings.GanttView.SureToDeleteTasks, toDelete.Count), Strings.GanttView.Confirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
								return;
						}
						else if (MessageBox.Show(string.Format(Strings.GanttView.SureToDelete, lastName), Strings.GanttView.Confirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
						{
							return;
						}
					}
					new DeleteTaskCommand(this, deletingTasks.ToArray()).Execute();
				}
			}
		}

		/// <summary>
		/// Returns tasks from the selected rows in top-to-bottom order, skipping hidden or unbound
		/// rows and unwrapping TaskWrapper data sources. With initializedOnly set, tasks that are
		/// not initialized are dropped.
		/// </summary>
		internal Task[] GetSelectedTasks(bool initializedOnly = false)
		{
			C1.Win.BrateTra.CellRange selection = _grid.Selection;
			List<Task> result = new List<Task>();
			if (Tasks.Count > 0 && selection.TopRow > -1)
			{
				for (int i = selection.TopRow; i <= selection.BottomRow; i++)
				{
					C1.Win.BrateTra.Row row = _grid.Rows[i];
					if (row.Visible && row.DataSource != null)
					{
						Task task = row.DataSource as Task ?? (row.DataSource as TaskWrapper).WrappedTask;
						if (task != null && (!initializedOnly || task.Initialized))
							result.Add(task);
					}
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// Selects one contiguous row range from the lowest to the highest row of the given tasks.
		/// The range covers any rows between them. Inserting is set while the selection changes.
		/// </summary>
		private void SelectTasks(Task[] tasks)
		{
			Inserting = true;
			C1.Win.BrateTra.CellRange selection = _grid.Selection;
			selection.r1 = -1;
			selection.r2 = -1;
			foreach (Task task in tasks)
			{
				int index = IndexOfTask(task);
				if (selection.r1 == -1 || index < selection.r1)
					selection.r1 = index;
				if (selection.r2 == -1 || index > selection.r2)
					selection.r2 = index;
			}
			_grid.Select(selection);
			Inserting = false;
		}

		private void tsbMoveUp_Click(object sender, EventArgs e)
		{
			Task[] tasks = GetSelectedTasks(false);
			if (tasks.Length != 0)
			{
				// Moves only when the first selected task sits below the given index: 2 with the
				// project summary shown, 1 otherwise. Afterwards the moved tasks are reselected so
				// the selection follows them.
				if (IndexOfTask(tasks[0]) > (ShowProjectSummary ? 2 : 1))
				{
					new MoveUpCommand(this, tasks).Execute();
					SelectTasks(tasks);
				}
			}
		}

		#endregion
	}
}
