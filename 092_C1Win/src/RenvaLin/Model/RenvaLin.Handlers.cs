// The Gantt view's toolbar, menu, grid and splitter handlers that RenvaLin.Designer.cs wires and no part
// declares, written from that caller and the view's own members: each handler runs the view's command or opens
// the dialog that its item's text names (the view's Show...Dialog methods open the forms: ProjectForm is the
// project information, TimescaleForm the timescale, WorkTimeForm the working time, FormatBarForm the bar
// styles). Also the state fields the other partials read and do not declare.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.BrateTra;

namespace C1.Win.RenvaLin
{
	public partial class RenvaLin
	{
		private bool controlLoaded;
		private bool updatingSelectedTask;
		private bool splittersBlocked;
		private bool splitterMovingMode;
		private bool splittingTask;
		private bool deadlineMode;
		private bool inserting;
		private bool sorting;

		#region undo, dialogs

		private void OnUndoClick(object sender, EventArgs e) { TryUndo(); }
		private void OnRedoClick(object sender, EventArgs e) { TryRedo(); }
		private void OnTaskInfoClick(object sender, EventArgs e) { ShowTaskDialog(FilterMode.Default); }
		private void OnLinkInfoClick(object sender, EventArgs e)
		{
			// the link of the selected task to its first predecessor
			Task task = SelectedTask;
			if (task != null && task.Predecessors.Count > 0)
				ShowLinkDialog(task.Predecessors[0]);
		}
		private void OnGridColumnsClick(object sender, EventArgs e) { ShowColumnsDialog(); }
		private void OnBarStylesClick(object sender, EventArgs e) { ShowToolsDialog(); }
		private void OnChartBarStylesClick(object sender, EventArgs e) { ShowToolsDialog(); }
		private void OnFieldStylesClick(object sender, EventArgs e) { ShowFieldDialog(); }
		private void OnProjectInfoClick(object sender, EventArgs e) { ShowTimescaleDialog(); }
		private void OnTimescaleClick(object sender, EventArgs e) { ShowCalendarDialog(); }
		private void OnWorkingTimeClick(object sender, EventArgs e) { ShowOptionsDialog(); }
		private void OnResourcesClick(object sender, EventArgs e) { ShowScheduleDialog(); }
		private void OnProgressLineClick(object sender, EventArgs e) { ShowBarStylesDialog(); }
		private void OnLayoutClick(object sender, EventArgs e) { ShowProjectDialog(); }
		private void OnPrintClick(object sender, EventArgs e) { Print(); }

		#endregion

		#region tasks

		private void OnIndentTaskClick(object sender, EventArgs e) { PromoteSelectedTasks(sender, e); }
		private void OnOutdentTaskClick(object sender, EventArgs e) { OutdentSelectedTask(sender, e); }
		private void OnMoveTaskDownClick(object sender, EventArgs e)
		{
			Task[] tasks = GetSelectedTasks(false);
			if (tasks.Length != 0)
				MoveTasks(tasks, 1, null);
		}
		private void OnInactiveClick(object sender, EventArgs e)
		{
			Task[] tasks = GetSelectedTasks(true);
			if (tasks.Length != 0)
				new SetInactiveCommand(this, !tasks[0].Inactive, tasks).Execute();
		}
		private void OnScrollToTaskClick(object sender, EventArgs e)
		{
			Task task = SelectedTask;
			if (task != null)
				ScrollToTask(task);
		}
		private void OnShowProjectSummaryClick(object sender, EventArgs e)
		{
			new ToggleProjectSummaryCommand(this, ShowProjectSummary).Execute();
		}

		#endregion

		#region zoom

		private void OnZoomEntireProjectClick(object sender, EventArgs e) { ZoomEntireProject(); }
		private void OnZoomSelectedTaskClick(object sender, EventArgs e) { ZoomToSelectedTask(); }
		private void zoomInToolStripMenuItem_Click(object sender, EventArgs e) { ZoomIn(); }
		private void zoomOutToolStripMenuItem_Click(object sender, EventArgs e) { ZoomOut(); }
		private void zoomDlgButton_Click(object sender, EventArgs e) { ShowZoomDialog(); }
		private void OnZoomMenuClick(object sender, EventArgs e) { ShowZoomDialog(); }

		private void ShowZoomDialog()
		{
			using (ZoomForm form = new ZoomForm())
			{
				form.SetGanttView(this);
				form.ShowDialog();
			}
		}

		#endregion

		#region group, filter, sort

		private void ApplyGroup(BaseGroup group)
		{
			GroupCommand command = new GroupCommand(this);
			command.AddGroup(group);
			command.Execute();
		}
		private void OnGroupByTaskModeClick(object sender, EventArgs e) { ApplyGroup(new TaskModeGroup(true)); }
		private void OnGroupByTaskCompleteClick(object sender, EventArgs e) { ApplyGroup(new TaskCompleteGroup(true)); }
		private void OnGroupByDurationClick(object sender, EventArgs e) { ApplyGroup(new DurationGroup(true)); }
		private void OnGroupByMilestonesClick(object sender, EventArgs e) { ApplyGroup(new MilestonesGroup(true)); }
		private void OnGroupByResourceClick(object sender, EventArgs e) { ApplyGroup(new ResourceGroup(true)); }
		private void OnGroupByStatusClick(object sender, EventArgs e) { ApplyGroup(new StatusGroup(DateTime.Today, true)); }
		private void OnGroupByConstraintTypeClick(object sender, EventArgs e) { ApplyGroup(new ConstraintTypeGroup(true)); }
		private void OnClearGroupClick(object sender, EventArgs e) { new GroupCommand(this).Execute(); }
		private void OnNewGroupByClick(object sender, EventArgs e) { ShowGroupDialog(); }
		private void OnMaintainHierarchyClick(object sender, EventArgs e)
		{
			new ToggleFlagCommand(this, GroupDefinition.MaintainHierarchy).Execute();
		}

		private void ApplyFilterCommand(BaseTaskFilter filter) { new ChangeFilterCommand(this, filter).Execute(); }
		private void OnNoFilterClick(object sender, EventArgs e) { ApplyFilterCommand(null); }
		private void OnCompletedTasksFilterClick(object sender, EventArgs e) { ApplyFilterCommand(new CompletedTasksFilter()); }
		private void OnIncompleteTasksFilterClick(object sender, EventArgs e) { ApplyFilterCommand(new IncompleteTasksFilter()); }
		private void OnLateTasksFilterClick(object sender, EventArgs e) { ApplyFilterCommand(new LateTasksFilter()); }
		private void OnMilestonesFilterClick(object sender, EventArgs e) { ApplyFilterCommand(new MilestoneTasksFilter()); }
		private void OnSummaryTasksFilterClick(object sender, EventArgs e) { ApplyFilterCommand(new SummaryTasksFilter()); }
		private void OnDurationOnlyTasksFilterClick(object sender, EventArgs e) { ApplyFilterCommand(new DurationOnlyTasksFilter()); }
		private void OnDateRangeFilterClick(object sender, EventArgs e) { ApplyFilterCommand(new DateRangeFilter()); }
		private void OnUsingResourceFilterClick(object sender, EventArgs e) { ApplyFilterCommand(new UsingResourceFilter()); }
		private void OnAdvancedFilterClick(object sender, EventArgs e) { ShowTaskDialog(FilterMode.Advanced2); }
		private void OnMoreFiltersClick(object sender, EventArgs e) { ShowTaskDialog(FilterMode.Advanced2); }
		private void OnShowRelatedSummaryRowsClick(object sender, EventArgs e)
		{
			new ToggleOptionCommand(this, FilterDefinition.ShowRelatedSummaryRows).Execute();
		}

		private void SortBy(string propertyName)
		{
			PropertyDescriptor pd = TypeDescriptor.GetProperties(typeof(Task))[propertyName];
			new SortCommand(this, new TaskComparer(pd, ListSortDirection.Ascending)).Execute();
		}
		private void OnSortByNameClick(object sender, EventArgs e) { SortBy("Name"); }
		private void OnSortByDurationClick(object sender, EventArgs e) { SortBy("Duration"); }
		private void OnSortByStartDateClick(object sender, EventArgs e) { SortBy("Start"); }
		private void OnSortByFinishDateClick(object sender, EventArgs e) { SortBy("Finish"); }
		private void OnRemoveSortClick(object sender, EventArgs e) { new SortCommand(this, null).Execute(); }
		private void OnSortByClick(object sender, EventArgs e)
		{
			using (SortForm form = new SortForm(this))
				form.ShowDialog();
		}

		// the group and filter definitions' change notices
		private void GroupDef_OnMaintainHierarchyChanged(object sender, EventArgs e) { RefreshGrouping(); }
		private void Project_OnHierarchyChanged(object sender, EventArgs e) { RefreshGrouping(); }
		private void FilterDef_OnShowRelatedSummaryTasksChanged(object sender, EventArgs e) { ApplyCurrentFilter(); }
		// the sort definition's change notice
		private void u(object sender, EventArgs e) { RefreshGridState(false); }

		#endregion

		#region menus, grid, splitter

		private void OnTaskContextMenuOpening(object sender, CancelEventArgs e) { UpdateCommandStates(); }
		private void OnChartContextMenuOpening(object sender, CancelEventArgs e) { UpdateCommandStates(); }

		private void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			// the arrow keys move in the grids instead of leaving the control
			switch (e.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
					e.IsInputKey = true;
					break;
			}
		}

		// The chart scrolls vertically with the grid, and the grid with the chart.
		private void OnGridAfterScroll(object sender, RangeEventArgs e)
		{
			if (updatingSelectedTask)
				return;
			BrateTraBase source = (BrateTraBase)sender;
			BrateTraBase other = source == gridView ? (BrateTraBase)chartGrid : gridView;
			if (other.ScrollPosition.Y != source.ScrollPosition.Y)
				other.ScrollPosition = new System.Drawing.Point(other.ScrollPosition.X, source.ScrollPosition.Y);
		}

		// The selected row is the same in the grid and the chart.
		private void OnGridAfterSelChange(object sender, RangeEventArgs e)
		{
			if (updatingSelectedTask)
				return;
			BrateTraBase source = (BrateTraBase)sender;
			BrateTraBase other = source == gridView ? (BrateTraBase)chartGrid : gridView;
			if (other.Row != source.Row && source.Row >= 0 && source.Row < other.Rows.Count)
			{
				updatingSelectedTask = true;
				try { other.Row = source.Row; }
				finally { updatingSelectedTask = false; }
			}
			UpdateCommandStates();
			RefreshGridState(false);
		}

		private void OnGridStartEdit(object sender, RowColEventArgs e)
		{
			BaseTask task = gridView.Rows[e.Row].DataSource as BaseTask;
			if (task != null && !CanEditTask(task))
				e.Cancel = true;
		}

		private void OnGridLeaveEdit(object sender, RowColEventArgs e) { InvalidateChart(); }
		private void OnGridAfterAddDeleteRow(object sender, RowColEventArgs e) { RefreshGridState(false); }
		private void OnGridAfterResizeRow(object sender, RowColEventArgs e) { chartGrid.SetRowHeight(false); }

		private void OnGridBeforeDragRow(object sender, DragRowColEventArgs e)
		{
			// a row is dragged only while the tasks are in their own order (no sort, no grouping)
			if (CurrentComparer != null || Grouping)
				e.Cancel = true;
		}

		private void OnSplitterMoving(object sender, SplitterEventArgs e) { splitterMovingMode = true; }
		private void OnSplitterMoved(object sender, SplitterEventArgs e)
		{
			splitterMovingMode = false;
			if (!splittersBlocked)
				RefreshChartLayout();
		}
		private void OnSplitterLayout(object sender, LayoutEventArgs e)
		{
			if (!splittersBlocked && controlLoaded)
				RefreshChartLayout();
		}

		#endregion
	}
}

namespace C1.Win.RenvaLin
{
	using System.Collections.Generic;
	using System.Windows.Forms;

	public partial class RenvaLin
	{
		// ChangeCommandStates (RenvaLin.PrivateMethods.cs) enables a copy command that this version's toolbar and menus do not
		// show; its state is kept on an item that is not added to them.
		private readonly ToolStripMenuItem copyTaskCommand = new ToolStripMenuItem();

		// the comparer put aside while a collapse re-sorts the tasks in outline order (GanttGrid's collapse button)
		private IComparer<Task> setAsideComparer;

		internal void AppendSortToEndOfProps()
		{
			setAsideComparer = Tasks.CurrentComparer;
		}

		internal void Cfg_ApplyGrouping(bool suspendUpdates)
		{
			if (suspendUpdates)
				BeginUpdateInternal(true);
		}

		internal void RestoreInitialSettings()
		{
			if (setAsideComparer != null)
			{
				Tasks.SortWith(setAsideComparer);
				setAsideComparer = null;
			}
		}

		/// <summary>Rows of collapsed summary tasks and filtered tasks are hidden or shown again.</summary>
		internal void AdjustVisibleRows()
		{
			ApplyFilterVisibility();
		}

		/// <summary>The grid and the chart show the current rows, the selected one scrolled into view.</summary>
		internal void RefreshView()
		{
			RefreshGridState(true);
		}

		/// <summary>A cell button of the grid opens the task dialog on the page of its column.</summary>
		internal void RaiseShowEditor(FilterMode mode)
		{
			ShowTaskDialog(mode);
		}
	}

	public partial class TaskCollection
	{
		/// <summary>Sorts the tasks again with the current comparer.</summary>
		internal void Sort()
		{
			RebuildSortedList();
		}
	}
}
