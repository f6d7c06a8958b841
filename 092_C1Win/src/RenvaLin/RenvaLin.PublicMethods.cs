namespace C1.Win.RenvaLin
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Security.Permissions;
	using System.IO;
	using System.Resources;
	using System.Windows.Forms;
	using C1.Win.MisaVia;
	using C1.Win.BrateTra;
	using C1.Win.BrateTra.Util;
	using C1.Win.C1SuperTooltip;
	using C1.Win.BrateTra.Util.BaseControls;
	using C1.Win.RenvaLin.Design;
	using C1.Win.RenvaLin.Localization;

	/// <exclude/>
	public partial class RenvaLin : UserControl, ISupportInitialize, ISite, C1.Win.C1Themes.Shared.IC1ThemeControl
	{
		// ControlRemoved event, hidden for clients.
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event ControlEventHandler ControlRemoved;

		// MouseCaptureChanged event, hidden for clients.
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler MouseCaptureChanged;

		// MouseEnter event, hidden for clients.
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler MouseEnter;

		// MouseLeave event, hidden for clients.
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler MouseLeave;

		/// <summary>
		/// Raised on scroll, hide it from the user.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event ScrollEventHandler Scroll;

		// PaddingChanged event, hidden for clients.
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler PaddingChanged;

		// RightToLeftChanged event, hidden for clients.
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler RightToLeftChanged;

		#region overriden methods & properties
		/// <summary>
		/// Nested update scopes share one counter. Only the outermost call suspends painting of
		/// both grids, so inner calls just raise the depth. A layout refresh, when asked for, runs
		/// before painting is suspended.
		/// </summary>
		internal void BeginUpdateInternal(bool refreshLayout)
		{
			if (refreshLayout) {
				this.RefreshChartLayout();
			}
			if (this.updateSuppressDepth == 0) {
				this.gridView.BeginUpdate();
				this.chartGrid.BeginUpdate();
			}
			this.updateSuppressDepth++;
		}

		/// <summary>
		/// Suspends the painting of the control until the EndUpdate method is called.
		/// </summary>
		public void BeginUpdate()
		{
			this.BeginUpdateInternal(false);
		}

		/// <summary>
		/// Resumes painting the grid. The grid is updated after every call to the EndUpdate method. It can be nested.
		/// </summary>
		public void EndUpdate()
		{
			// Inner scopes only lower the depth. The work that resumes painting and refreshes the
			// grid state and chart runs once, when the outermost scope closes.
			if (updateSuppressDepth > 1) {
				updateSuppressDepth--;
			} else if (updateSuppressDepth != 0) {
				// The depth is reset before the grids resume painting, so refresh code called
				// below sees the control as no longer suspended.
				updateSuppressDepth = 0;
				project.b();
				this.gridView.EndUpdate();
				this.chartGrid.EndUpdate();
				this.RefreshGridState(true);
				project.TaskModel.f();
				this.InvalidateChart();
			}
		}

		/// <summary>
		/// Scrolls the view to a specified Task. 
		/// </summary>
		/// <param name="task">Task to be scrolled into view.</param>
		public void ScrollToTask(Task task)
		{
			ScrollToTask(task, false);
		}

		/// <summary>
		/// Scrolls the view to a specified Task. 
		/// </summary>
		/// <param name="task">Task to be scrolled into view.</param>
		/// <param name="scrollToBegining">true to scroll to the beginning of task; otherwise, false.</param>
		public void ScrollToTask(Task task, bool scrollToBegining)
		{
			if (task != null) {
				int taskID = task.ID;
				int taskRow = this.FindRowIndex(task);
				// FindRowIndex returns 0 when the task is not found, and row 0 is never searched,
				// so only a match at row 1 or later scrolls.
				if (taskRow > 0) {
					// try to locate visible row for scrolling
					Rectangle viewRectangle = this.gridView.GetScrollableRect(true);
					Row dataRow = this.gridView.Rows[taskRow];

					// This is half of the space left after the row, so the row is centred
					// vertically. For example, a view 400 high and a row 20 high give (400 - 20)
					// >> 1 = 190.
					int m2 = (viewRectangle.Height - dataRow.HeightDisplay) >> 1;
            
					int newY = m2 + viewRectangle.Top;
					this.gridView.ScrollPosition = new Point(0, newY - dataRow.Top);
					this.ScrollToTaskBar(task, dataRow, scrollToBegining);
				}
			}
		}
		#endregion

		#region public methods used to manipulate with gantt control at runtime

		/// <summary>
		/// Gets Predefined Bar Style with a particular BarType
		/// </summary>
		/// <param name="barType">type of Bar Style</param>
		/// <returns></returns>
		public BarStyle GetPredefinedBarStyle(BarType barType)
		{
			// The style is cloned, so callers can change the returned style without touching the
			// shared predefined one.
			return (BarStyle)GanttResources.GetBarStyle(barType).Clone();
		}

		/// <summary>
		/// Invokes a particular toolbar button (or toolstrip item).
		/// For example it can be used to show the Task Dialog.
		/// </summary>
		/// <param name="button">Button to be invoked.</param>
		public void ClickButton(CommandButton button)
		{
			// The variable stays null for any value not handled in the switch. PerformClick below
			// then throws a NullReferenceException.
			ToolStripItem _toolStripItem = null;
			switch (button) {
				case CommandButton.LoadFromXml:
					_toolStripItem = this.toolbarButton;
					break;
				case CommandButton.SaveAsXml:
					_toolStripItem = this.miSaveAsXmlTBB;
					break;
				case CommandButton.GridColumns:
					_toolStripItem = this.miGridColumnsTBB;
					break;
				case CommandButton.MoveTaskUp:
					_toolStripItem = this.miMoveUpTBB;
					break;
				case CommandButton.MoveTaskDown:
					_toolStripItem = this.miMoveDownTBB;
					break;
				case CommandButton.TaskInfo:
					_toolStripItem = this.miTaskInfoTBB;
					break;
				case CommandButton.AddTask:
					_toolStripItem = this.miAddTaskTBB;
					break;
				case CommandButton.AddBlankRow:
					_toolStripItem = this.miAddBlankRowTBB;
					break;
				case CommandButton.DeleteTask:
					_toolStripItem = this.miDeleteTaskTBB;
					break;
				case CommandButton.ProjectInfo:
					_toolStripItem = this.miProjectInfoTBB;
					break;
				case CommandButton.WorkingTime:
					_toolStripItem = this.miWorkingTimeTBB;
					break;
				case CommandButton.Resources:
					_toolStripItem = this.miResourcesTBB;
					break;
				case CommandButton.Timescale:
					_toolStripItem = this.miTimescaleTBB;
					break;
				case CommandButton.BarStyles:
					_toolStripItem = this.miBarStylesTBB;
					break;
				case CommandButton.ProgressLines:
					_toolStripItem = this.miProgressLinesTBB;
					break;
				case CommandButton.ScrollToTask:
					_toolStripItem = this.miScrollToTaskTBB;
					break;
				case CommandButton.Zoom:
					_toolStripItem = this.miZoomTBB;
					break;
				case CommandButton.ZoomEntireProject:
					_toolStripItem = this.miZoomProjectTBB;
					break;
				case CommandButton.ZoomSelectedTask:
					_toolStripItem = this.miZoomSelectedTBB;
					break;
				case CommandButton.ZoomIn:
					_toolStripItem = this.miZoomInTBB;
					break;
				case CommandButton.ZoomOut:
					_toolStripItem = this.menuItem;
					break;
				case CommandButton.Print:
					_toolStripItem = this.printButton;
					break;
				case CommandButton.AddSummaryTask:
					_toolStripItem = this.miAddSummaryTaskTBB;
					break;
				case CommandButton.Outdent:
					_toolStripItem = this.miOutdentTBB;
					break;
				case CommandButton.Indent:
					_toolStripItem = this.miIndentTBB;
					break;
				case CommandButton.ShowProjectSummary:
					_toolStripItem = this.projectSummaryButton;
					break;
				case CommandButton.Group:
					_toolStripItem = this.miGroupTBB;
					break;
				case CommandButton.NoFilter:
					_toolStripItem = this.miNoFilterTBB;
					break;
				case CommandButton.CompletedTasksFilter:
					_toolStripItem = this.miCompletedTasksFilterTBB;
					break;
				case CommandButton.DateRangeFilter:
					_toolStripItem = this.miDateRangeFilterTBB;
					break;
				case CommandButton.IncompleteTasksFilter:
					_toolStripItem = this.miIncompleteTasksFilterTBB;
					break;
				case CommandButton.LateTasksFilter:
					_toolStripItem = this.miLateTasksFilterTBB;
					break;
				case CommandButton.MilestonesFilter:
					_toolStripItem = this.miMilestonesFilterTBB;
					break;
				case CommandButton.SummaryTasksFilter:
					_toolStripItem = this.miSummaryTasksFilterTBB;
					break;
				case CommandButton.TasksWithDurationOnlyFilter:
					_toolStripItem = this.miTasksWithDurationOnlyFilterTBB;
					break;
				case CommandButton.UsingResourceFilter:
					_toolStripItem = this.miUsingResourceFilterTBB;
					break;
				case CommandButton.AdvancedFilter:
					_toolStripItem = this.miAdvancedFilterTBB;
					break;
				case CommandButton.MoreFilters:
					_toolStripItem = this.miMoreFiltersTBB;
					break;
				case CommandButton.ShowRelatedSummaryTasks:
					_toolStripItem = this.miShowRelatedSummaryTasksTBB;
					break;
				case CommandButton.SortByName:
					_toolStripItem = this.miSortByNameTBB;
					break;
				case CommandButton.SortByStartDate:
					_toolStripItem = this.miSortByStartDateTBB;
					break;
				case CommandButton.SortByFinishDate:
					_toolStripItem = this.miSortByFinishDateTBB;
					break;
				case CommandButton.SortByDuration:
					_toolStripItem = this.miSortByDurationTBB;
					break;
				case CommandButton.RemoveSort:
					_toolStripItem = this.miRemoveSortTBB;
					break;
				case CommandButton.SortBy:
					_toolStripItem = this.miSortByTBB;
					break;
				case CommandButton.Undo:
					_toolStripItem = this.miUndoTBB;
					break;
				case CommandButton.Redo:
					_toolStripItem = this.miRedoTBB;
					break;
				case CommandButton.FieldStyles:
					_toolStripItem = this.miFieldStyleTBB;
					break;
			}
			_toolStripItem.PerformClick();
		}

		/// <summary>
		/// Display product's About box.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowAboutBox()
		{
			C1.Util.Licensing.RuntimeLicenseProvider.ShowAboutBox(this);
		}

		/// <summary>
		/// Get the bounds of the vertical splitter.
		/// </summary>
		/// <returns>An object of type <see cref="System.Drawing.Rectangle"/> that 
		/// represents the area occupied by the vertical gridsplitter.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Rectangle GetSplitterBounds()
		{ 
			return this.splitter.Bounds;
		}

		#endregion

		#region zoom methods

		/// <summary>
		/// Increase the FieldSize
		/// </summary>
		public void ZoomIn()
		{
			// A null top tier means there is no timescale to zoom, so the view is left unchanged.
			if (this.Timescale.b() == null) {
				return;
			}
			bool updateZoomFactor = false;

			// The visible span is taken before the zoom factor changes, so the change in span can
			// be measured afterwards.
			System.DateTime viewStart = Chart.GetDateAtScrollStart();
			TimeSpan oldViewSpan = this.Chart.GetDateAtViewportEnd().Subtract(this.Chart.GetDateAtScrollStart());
            
			// The zoom factor is capped at 10. A fractional factor is first rounded up to the next
			// whole number, and a whole factor grows by 1. For example, 2.4 becomes 3, and 3
			// becomes 4.
			if (ChartViewZoomFactor < 10) {
				if (ChartViewZoomFactor < Math.Ceiling(ChartViewZoomFactor)) {
					ChartViewZoomFactor = (float)Math.Ceiling(ChartViewZoomFactor);
					updateZoomFactor = true;
				} else {
					this.ChartViewZoomFactor += 1;
					updateZoomFactor = true;
				}
			}
            
			if (updateZoomFactor) {
				TimeSpan chartViewSpan = this.Chart.GetDateAtViewportEnd().Subtract(this.Chart.GetDateAtScrollStart());
				TimeSpan chartViewSpanDiff = oldViewSpan.Subtract(chartViewSpan);
				// The view start moves forward by a quarter of the span lost. For example, if the
				// visible span shrinks from 40 days to 32 days, the start moves 2 days later.
				TimeSpan chartSpanDivided = TimeSpan.FromMinutes(chartViewSpanDiff.TotalMinutes / 4);
				System.DateTime newViewStart = viewStart.Add(chartSpanDivided);
				this.ScrollToDate(newViewStart);
			}
		}

		/// <summary>
		/// Decrease the FieldSize
		/// </summary>
		public void ZoomOut()
		{
			ScaleTier currentZoomTier = this.Timescale.b();
			if (currentZoomTier == null) {
				return;
			}
            
			bool updateZoomFactor = false;

			System.DateTime viewStart = Chart.GetDateAtScrollStart();
			TimeSpan oldViewSpan = this.Chart.GetDateAtViewportEnd().Subtract(this.Chart.GetDateAtScrollStart());

			// The current top tier is passed back to the timescale before the factor changes. Its
			// Units and Count are also used below to pull the start back.
			this.Timescale.b(currentZoomTier);

			// The zoom factor never drops below 1. A fractional factor is first rounded down, and
			// a whole factor drops by 1. For example, 2.6 becomes 2, and 2 becomes 1.
			if (ChartViewZoomFactor > 1) {
				if (ChartViewZoomFactor > Math.Floor(ChartViewZoomFactor)) {
					ChartViewZoomFactor = (float)Math.Floor(ChartViewZoomFactor);
					updateZoomFactor = true;
				} else {
					ChartViewZoomFactor -= 1;
					updateZoomFactor = true;
				}
			}
            
			if (updateZoomFactor) {
				TimeSpan chartViewSpan = this.Chart.GetDateAtViewportEnd().Subtract(this.Chart.GetDateAtScrollStart());
				TimeSpan chartViewSpanDiff = chartViewSpan.Subtract(oldViewSpan);
				// The view start moves back by a quarter of the span gained, plus one top-tier
				// unit. For example, a span growing from 32 to 40 days with a 1-week tier moves
				// the start back 2 days and 1 week.
				TimeSpan chartSpanDivided = TimeSpan.FromMinutes(chartViewSpanDiff.TotalMinutes / 4);
				TimeSpan tierSpan = GanttHelpers.ToTimeSpan(currentZoomTier.Units, currentZoomTier.Count);
				System.DateTime newViewStart = viewStart.Subtract(chartSpanDivided);
				newViewStart = newViewStart.Subtract(tierSpan);
				this.ScrollToDate(newViewStart);
			}
		}

		/// <summary>
		/// Zooms the Timescale according to the specified <see cref="T:C1.Win.RenvaLin.TimescaleUnits"/> and count
		/// </summary>
		/// <param name="units">The units.</param>
		/// <param name="count">The count.</param>
		public void Zoom(TimescaleUnits units, int count)
		{
			this.RefreshChartLayout();
			TimeSpan ts = GanttHelpers.ToTimeSpan(units, count);
			// The whole span of count units is fitted to the view. After that, a pending scroll is
			// flagged, so the timescale refresh can restore the scroll position.
			this.Timescale.a(ts, units, true);
			this.chartGrid.SetScrollPending(true);
			this.chartGrid.RefreshTimescale();
		}

		/// <summary>
		/// Zooms the entire project.
		/// </summary>
		public void ZoomEntireProject()
		{
			// When no task is initialized, there is no project range to fit, so the view only
			// scrolls to today.
			bool uninitializedTasks = true;
			for (int i = 0; i < this.Tasks.Count; i++) {
				if (this.Tasks[i].Initialized) {
					uninitializedTasks = false;
					break;
				}
			}

			if (uninitializedTasks) {
				ScrollToDate(System.DateTime.Today);
				return;
			}

			System.DateTime startRange = this.Project.d();
			System.DateTime endRange = this.Project.h();
			TimeSpan span = endRange.Subtract(startRange);
			// The range is padded on each side by 10% of its length. For example, a 30-day project
			// is widened by 3 days at each end, giving 36 days in all.
			long extendTicks = (span.Ticks * 10) / 100;
			startRange = startRange.Subtract(new TimeSpan(extendTicks));
			endRange = endRange.AddTicks(extendTicks);

			ZoomToRange(startRange, endRange);
		}

		/// <summary>
		/// Zooms the task.
		/// </summary>
		/// <param name="task">The task.</param>
		public void ZoomTask(C1.Win.RenvaLin.Task task)
		{
			ZoomTasks(new List<C1.Win.RenvaLin.Task>(new C1.Win.RenvaLin.Task[] { task }));
		}

		/// <summary>
		/// Zooms the specified tasks.
		/// </summary>
		/// <param name="tasks">Tasks to be zoomed into view.</param>
		public void ZoomTasks(List<Task> tasks)
		{
			// A null or empty list leaves the view unchanged. The same happens when no task in the
			// list is initialized, because the bounds then stay at their sentinel values.
			if (tasks == null || tasks.Count == 0) {
				return;
			}
			DateTime minStart = DateTime.MaxValue;
			DateTime maxFinish = DateTime.MinValue;
			
			Task task = null;
			for (int i = 0, n = tasks.Count; i < n; i++) {
				task = tasks[i];
				if (task != null && task.Initialized) {
					// Start and finish begin as MaxValue and MinValue, so every branch below
					// replaces them before they are merged into the overall bounds.
					DateTime start = DateTime.MaxValue, finish = DateTime.MinValue;
					if (task.GridStart.HasValue) {
						start = (DateTime)task.GridStart;
						if (task.GridFinish.HasValue) {
							finish = (DateTime)task.GridFinish;
						} else if (!double.IsNaN(task.Duration)) {
							finish = GanttHelpers.SubtractWorkingDuration(task.Calendar, this.Schedule, start, task.Duration, task.DurationUnits);
						} else {
							finish = start;
						}
					} else if (task.GridFinish.HasValue) {
						finish = (DateTime)task.GridFinish;
						if (!double.IsNaN(task.Duration)) {
							start = GanttHelpers.AddWorkingDuration(task.Calendar, this.Schedule, finish, task.Duration, task.DurationUnits);
						} else {
							start = finish;
						}
					} else if (!double.IsNaN(task.Duration)) {
						// A task with only a duration is placed at the project's schedule anchor.
						// It runs from the project start, or back from the finish, depending on
						// ScheduleFrom.
						if (Project.ScheduleFrom == ScheduleFrom.ProjectStartDate) {
							start = Project.c();
							finish = GanttHelpers.SubtractWorkingDuration(task.Calendar, this.Schedule, start, task.Duration, task.DurationUnits);
						} else {
							finish = Project.i();
							start = GanttHelpers.AddWorkingDuration(task.Calendar, this.Schedule, finish, task.Duration, task.DurationUnits);
						}
					} else {
						start = Project.c();
						// A single tick keeps the span above zero, so ZoomToRange still applies
						// the zoom for this task.
						finish = start.AddTicks(1);
					}
					if (DateTime.Compare(minStart, start) > 0) {
						minStart = start;
					}
					if (DateTime.Compare(maxFinish, finish) < 0) {
						maxFinish = finish;
					}
				}
			}
			if (minStart != DateTime.MaxValue && maxFinish != DateTime.MinValue) {
				TimeSpan diff = maxFinish.Subtract(minStart);
				long extendTicks = (diff.Ticks * 10) / 100;
				minStart = minStart.Subtract(new TimeSpan(extendTicks));
				maxFinish = maxFinish.AddTicks(extendTicks);
				ZoomToRange(minStart, maxFinish);
			}
		}

		/// <summary>
		/// Zooms to range.
		/// </summary>
		/// <param name="startRange">The start range.</param>
		/// <param name="endRange">The end range.</param>
		public void ZoomToRange(System.DateTime startRange, System.DateTime endRange)
		{
			this.RefreshChartLayout();
			ScaleTier topTier = this.Timescale.b();
			if (topTier == null) {
				return;
			}
			TimeSpan ts = endRange.Subtract(startRange);
			// A zero or negative range leaves the zoom level as it is and only scrolls to the
			// start.
			if (ts.Ticks > 0) {
				this.Timescale.a(ts, topTier.Units, true);
			}
			// The layout range is widened to cover both the project and the requested range, so
			// the target dates can be scrolled to even when they lie outside the project.
			System.DateTime minStart = this.Project.d();
			System.DateTime maxFinish = this.Project.h();
			if (startRange < minStart) {
				minStart = startRange;
			}
			if (endRange > maxFinish) {
				maxFinish = endRange;
			}
			this.RefreshChartLayout();
			this.chartGrid.UpdateLayout(minStart, maxFinish, false);
			ScrollToDate(startRange);
		}

		#endregion

		#region printing methods

		/// <summary>
		/// Prints the Gantt View.
		/// This method is invoked when the user clicks on print toolbar button.
		/// </summary>
		public void Print()
		{
			this.printHelper.Print();
		}

		/// <summary>
		/// Previews the Gantt View.
		/// This method is invoked when the user clicks on print preview toolbar button.
		/// </summary>
		public void Preview()
		{
			this.printHelper.Preview();
		}
		#endregion

		#region group methods

		/// <summary>
		/// Groups the tasks by the specified criterion.
		/// </summary>
		public void Group(BaseGroup groupModel)
		{
			this.RefreshChartLayout();
			this.GroupDefinition.Items.Clear();
			this.GroupDefinition.Items.Add(groupModel);
			this.RefreshGrouping();
		}
		
		/// <summary>
		/// Groups the tasks by the specified criteria.
		/// </summary>
		public void Group(GroupModelCollection groupModels)
		{
			this.RefreshChartLayout();
			this.GroupDefinition.Items.Clear();
			this.GroupDefinition.AddRange(groupModels);
			this.RefreshGrouping();
		}

		/// <summary>
		/// Clears all grouping criteria from tasks.
		/// </summary>
		public void ClearGroup()
		{
			this.RefreshChartLayout();
			this.GroupDefinition.Items.Clear();
			this.RefreshGrouping();
		}

		#endregion

		#region sort methods

		/// <summary>
		/// Sorts the tasks according to a given property over current sorting.
		/// </summary>
		/// <param name="prop">Property to sort by.</param>
		/// <param name="direction">Sort direction.</param>
		public void SortTasks(PropertyDescriptor prop, ListSortDirection direction)
		{
			this.Tasks.Sort(prop, direction);
			this.UpdateSortMenuChecks();
		}

		/// <summary>
		/// Sorts the tasks with an custom IComparer{Task} comparer.
		/// </summary>
		/// <param name="comparer">Custom comparer for sort.</param>
		public void SortTasks(IComparer<C1.Win.RenvaLin.Task> comparer)
		{
			// Selection state is saved before sorting and restored in the finally block, so it
			// comes back even if the comparer throws.
			try {
				this.SaveSelectionState();

				int oldActiveRow = this.gridView.Row;
				BaseTask task = null;
				// The active row is tracked by its task rather than by its index, because sorting
				// moves rows.
				if (oldActiveRow >= 0) {
					task = this.gridView.Rows[oldActiveRow].DataSource as BaseTask;
				}

				this.Tasks.a(comparer);
            
				if (task != null) {
					this.gridView.Row = this.FindRowIndex(task);
				}
			} finally {
				this.RestoreSelectionState();
				this.UpdateSortMenuChecks();
			}
		}

		/// <summary>
		/// Removes sort from grid.
		/// </summary>
		public void RemoveSort()
		{
			this.Tasks.RemoveSort();
			this.UpdateSortMenuChecks();
		}

		#endregion

		#region filter methods

		/// <summary>
		/// Applies the filter to tasks.
		/// </summary>
		/// <param name="filter">Filter to be applied.</param>
		public void ApplyFilter(BaseTaskFilter filter)
		{
			// Handlers may cancel the filter. In that case the menu checks are refreshed, so they
			// match the filter that is still applied.
			CancelEventArgs e = new CancelEventArgs();
			this.OnBeforeFilter(e);
			if (e.Cancel) {
				this.UpdateFilterMenuChecks();
			} else {
				this.FilterDefinition.CurrentFilter = filter;
				this.Filter.b();
				this.RaiseAfterFilter();
			}
		}

		/// <summary>
		/// Clears the filter on tasks.
		/// </summary>
		public void ClearFilters()
		{
			// Unlike ApplyFilter, this raises neither the before-filter event nor the after-filter
			// event.
			this.FilterDefinition.CurrentFilter = null;
			this.Filter.b();
		}
		#endregion

		#region import/export methods

		/// <summary>
		/// Imports XML file, generated by Microsoft Project.
		/// </summary>
		/// <param name="fileName">File to be read from.</param>
		public void ImportFromMsProjectXml(string fileName)
		{
			MsProjectXml.Project.a(fileName, this);
		}

		#endregion

		#region undo/redo methods

		/// <summary>
		/// Clears undo/redo actions.
		/// </summary>
		public void ClearUndoRedo()
		{
			undoStack.a();
			redoStack.a();
			// Both buttons are disabled here because the stacks are now empty.
			miUndoTBB.Enabled = false;
			miRedoTBB.Enabled = false;
		}

		#endregion

		#region Control implementation & etc.
		/// <summary>
		/// Gets the required creation parameters when the control handle is created.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override CreateParams CreateParams
		{
			[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
			get
			{
				CreateParams baseParams = base.CreateParams;

				// Window style flags are ORed in for every handle. When BorderStyle is Fixed3D,
				// one extended style bit is cleared and another is set.
				baseParams.Style |= (int)(0x4000000 | 0x2000000);
				if (this.BorderStyle == BorderStyle.Fixed3D) {
					baseParams.ExStyle &= ~(0x200);
					baseParams.ExStyle |= 0x00020000;
				}

				return baseParams;
			}
		}

		/// <summary>
		/// Raises the <see cref="E:Control.FontChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			this.ApplyFontToGrids();
			// The grid is marked busy before its state is refreshed, so the new font is laid out
			// again.
			this.SetGridBusy(true);
			this.RefreshGridState(false);
		}

		/// <summary>
		/// <see cref="E:VisibleChanged"/> event handler.
		/// </summary>
		/// <param name="e">A <see cref="T:EventArgs"/> that contains the 
		/// event data.</param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (this.Visible) {
				// A layout pass is deferred until the control is visible, because sizes are not
				// reliable while it is hidden.
				this.layoutPending = true;
			}
		}

		/// <summary>
		/// Resets this control's <see cref="P:RenvaLin.BackColor"/> property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ResetBackColor()
		{
			this.BackColor = Color.FromKnownColor(KnownColor.Window);
		}

		/// <summary>
		/// Raises the <see cref="BackColorChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/>
		/// that contains the event data.
		/// </param>
		protected override void OnBackColorChanged(EventArgs e)
		{
			Color backColor = this.BackColor;
			this.gridView.BackColor = backColor;
			this.chartGrid.BackColor = backColor;
			base.OnBackColorChanged(e);
		}

		/// <summary>
		/// Raises the <see cref="ForeColorChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/>
		/// that contains the event data.
		/// </param>
		protected override void OnForeColorChanged(EventArgs e)
		{
			Color foreColor = this.ForeColor;
			// An empty stored grid color or bar text color means no explicit value was set, so
			// those grids follow the control's ForeColor. An explicit value is left alone.
			if (this.gridForeColorValue.IsEmpty) {
				this.gridView.ForeColor = foreColor;
			}
			if (this.barTextForeColorValue.IsEmpty) {
				this.chartGrid.ForeColor = foreColor;
			}
			base.OnForeColorChanged(e);
		}

		/// <summary>
		/// <see cref="E:ParentChanged"/> event handler.
		/// </summary>
		/// <param name="e">A <see cref="T:EventArgs"/> that contains the 
		/// event data.</param>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			if (!this.Disposing && !this.IsDisposed) {
				// A new parent can change the ambient ForeColor. It is pushed to the grids only
				// when ForeColor is not serialized as an explicit value, or when the method to
				// check that is missing.
				if (shouldSerializeForeColorMethod == null || !(bool)shouldSerializeForeColorMethod.Invoke(this, null)) {
					Color foreColor = this.ForeColor;
					if (this.gridForeColorValue.IsEmpty) {
						this.gridView.ForeColor = foreColor;
					}
					if (this.barTextForeColorValue.IsEmpty) {
						this.chartGrid.ForeColor = foreColor;
					}
				}
			}
		}
		#endregion
        
		#region Internal Show Dialog methods
		internal void ShowTimescaleDialog()
		{
			ProjectForm form = new ProjectForm();
			form.LoadSchedule(this);
			form.ShowDialog();
			form.Dispose();
		}

		internal void ShowToolsDialog()
		{
			FormatBarForm form = new FormatBarForm();
			form.SetView(this);
			form.ShowDialog();
			form.Dispose();
		}

		internal bool ShowTaskDialog(FilterMode mode)
		{
			TaskForm form = new TaskForm();
			bool res = false;

			ShowDialogEventArgs e = new ShowDialogEventArgs(DialogType.TaskInfo, form);
            
			this.OnShowDialog(e);

			// Handlers may replace the dialog or set it to null. Null skips the dialog entirely,
			// and the result is then false.
			Form shownForm = e.Dialog;
			if (shownForm != null)
			{
				bool showTaskDialog = true;

				// Only the built-in form is loaded with the task. It opens read-only when the
				// selected task cannot be edited, and it is not shown when loading returns false.
				if (shownForm is TaskForm) {
					showTaskDialog = (shownForm as TaskForm).LoadTask(this, mode, !this.CanEditTask(this.SelectedTask));
				}

				if (showTaskDialog) {
					res = (shownForm.ShowDialog() == DialogResult.OK);
				}

				// A replacement dialog is disposed here. The built-in form is always disposed
				// below, so it is never disposed twice.
				if (shownForm != form) {
					shownForm.Dispose();
				}
			}
            
			form.Dispose();
            return res;
		}

		internal bool ShowLinkDialog(Predecessor link)
		{
			LinkForm form = new LinkForm();
			bool res = false;

            ShowDialogEventArgs e = new ShowDialogEventArgs(DialogType.LinkInfo, form);
            
            this.OnShowDialog(e);

            Form shownForm = e.Dialog;
            if (shownForm != null)
            {
                bool showLinkDialog = true;

                if (shownForm is LinkForm) {
                    // The link is read-only when either of its two tasks cannot be edited.
                    showLinkDialog = (shownForm as LinkForm).a(this, link, !this.CanEditTask(link.OwnerTask) || !this.CanEditTask(link.PredecessorTask));
				}

                if (showLinkDialog) {
                    res = (shownForm.ShowDialog() == DialogResult.OK);
                }

                if (shownForm != form)
                {
                    shownForm.Dispose();
                }
            }
            
			form.Dispose();
			return res;
        }

		internal void ShowScheduleDialog()
		{
			ProjectForm form = new ProjectForm();
			form.LoadSchedule(this);
			form.ShowDialog();
			form.Dispose();
		}

		internal void ShowCalendarDialog()
		{
			TimescaleForm form = new TimescaleForm();
			form.LoadSettings(this);
			form.ShowDialog();
			form.Dispose();
		}

        internal void ShowOptionsDialog()
        {
            WorkTimeForm form = new WorkTimeForm();
            form.LoadSchedule(this);
			form.ShowDialog();
			form.Dispose();
		}

		internal void ShowProjectDialog()
		{
			ProjectForm form = new ProjectForm();
			form.LoadSchedule(this);
			form.ShowDialog();
			form.Dispose();
		}

		internal void ShowColumnsDialog()
		{
			ColumnsForm form = new ColumnsForm();
			form.a(this);
			form.ShowDialog();
			form.Dispose();
		}

		internal void ShowBarStylesDialog()
		{
			FormatBarForm form = new FormatBarForm();
			form.SetView(this);
			form.ShowDialog();
			form.Dispose();
		}

		internal void ShowGroupDialog()
		{
			GroupForm form = new GroupForm(this);
			form.ShowDialog();
			form.Dispose();
		}

		internal void ShowFieldDialog()
		{
			FieldStyleForm form = new FieldStyleForm(this, gridView.Row);
			form.ShowDialog();
			form.Dispose();
		}
		#endregion

		#region Internal Properties

		internal GanttGrid Grid
		{
			get
			{
				return this.gridView;
			}
		}

		internal bool ChartVisible
		{
			get
			{
				return gridWidthApplied;
			}
		}

		internal GanttChartGrid Chart
		{
			get
			{
				return chartGrid;
			}
		}

		internal bool SplitterMovingMode
		{
			get
			{
				return splitterMovingMode;
			}
		}

		internal bool DeadlineMode
		{
			get
			{
				return this.deadlineMode;
			}
		}

		internal bool Inserting
		{
			get
			{
				return this.inserting;
			}
			set
			{
				this.inserting = value;
			}
		}

		internal bool Sorting
		{
			get
			{
				return this.sorting;
			}
		}

		internal TaskModel TaskModel
		{
			get
			{
				return this.project.TaskModel;
			}
		}

        internal GridFilterController Filter
        {
            get
            {
                // The controller is created on first access, and its handler is attached only
                // once.
                if (this.sortDefinition == null)
                {
                    this.sortDefinition = new GridFilterController(this);
                    this.sortDefinition.b(new EventHandler(this.u));
                }
                return this.sortDefinition;
            }
        }
		#endregion

		#region Task Row

		// Gets data row, containing task
		private int FindRowIndex(BaseTask task)
		{
			return this.FindRowIndexFrom(task, 1);
		}

		/// <summary>
		/// The search starts at startRow and compares IDs, not references. It returns 0 when no row
		/// matches, so 0 means not found.
		/// </summary>
		private int FindRowIndexFrom(BaseTask task, int startRow)
		{
			RowCollection rows = this.gridView.Rows;
			int idx = 0;
			for (int i = startRow; i < rows.Count; i++) {
				BaseTask ts = rows[i].DataSource as BaseTask;
				if (null != ts && ts.ID == task.ID) {
					idx = i;
					break;
				}
			}
			return idx;
		}

		/// <summary>
		/// This search compares by reference and also matches rows that wrap the task. It starts at
		/// row 1 and returns 0 when no row matches.
		/// </summary>
		private int FindRowIndexForTask(Task task)
		{
			RowCollection rows = this.gridView.Rows;
			int idx = 0;
			for (int i = 1; i < rows.Count; i++) {
				BaseTask ts = rows[i].DataSource as BaseTask;
				if (task == ts) {
					idx = i;
					break;
				} else if (ts is TaskRowSource && ((TaskRowSource)ts).aq() == task) {
					idx = i;
					break;
				}
			}
			return idx;
		}
		#endregion
	}
}
