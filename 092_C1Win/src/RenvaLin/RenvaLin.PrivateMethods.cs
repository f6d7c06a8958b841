/*
 * Private helpers behind the RenvaLin Gantt control keep its two grids, the task list (gridView)
 * and the chart (chartGrid), in step with each other and with the project model. The helpers
 * scroll the chart to bars or dates, apply fonts and color schemes to both grids, and toggle the
 * split layout. They rebuild row visibility from filters and collapsed outlines, recompute the
 * timescale zoom level, run the undo and redo stacks, and enable or check toolbar and menu
 * commands from the current selection. State is shared through fields such as gridWidthApplied,
 * which is true while the chart pane is shown, and UpdatingSuppressed and chartZoomUpdating, which
 * defer work.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using C1.Win.BrateTra;
using C1.Win.BrateTra.Util;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	public partial class RenvaLin : UserControl
	,System.ComponentModel.ISupportInitialize, System.ComponentModel.ISite, C1.Win.C1Themes.Shared.IC1ThemeControl
	{
		#region Private methods

		#region ScrollToTaskBar

		/// <summary>
		/// Scrolls the chart so the task's bar is at the left edge (bringToTop) or about centered.
		/// With clientWidth 800, a bar width of 200 and an unscrolled X of 1000, 800 &gt; 240, so X
		/// becomes min(0, 300 - 1000) = -700 and the bar starts at pixel 300.
		/// </summary>
		private void ScrollToTaskBar(BaseTask task, Row row, bool bringToTop)
		{
			// Nothing happens while the chart pane is hidden, for a null task, or when the bar is
			// hidden.
			if(gridWidthApplied && task != null && !task.HideBar)
			{
				// Horizontal scrolling only if the bar has a duration or manual dates
				if(!double.IsNaN(task.Duration) || (task.Mode == TaskMode.Manual &&
					(task.Start != null || task.Finish != null)))
				{
					BarType barType = task.IdentifyBarType();
					Rectangle bounds = Chart.CalcTaskRectangle(row, task, barType, task.GetStyle(barType));
					Point scrollPosition = Chart.ScrollPosition;
					// Removing the current scroll offset leaves bounds.X measured from the chart's
					// unscrolled origin, so the new offset can be computed from scratch.
					bounds.X -= scrollPosition.X;
					int clientWidth = Chart.ClientRectangle.Width;
					if(bringToTop)
						scrollPosition.X = -bounds.X;
					else
						if(clientWidth > bounds.Width + 40)
							scrollPosition.X = Math.Min(0, (clientWidth - bounds.Width) / 2 - bounds.X);
						else
							scrollPosition.X = Math.Min(0, clientWidth / 4 - bounds.X);
					Chart.ScrollPosition = scrollPosition;
				}
			}
		}

		/// <summary>
		/// Puts the given date at the chart's left edge by negating its pixel position. This does
		/// nothing while the chart pane is hidden.
		/// </summary>
		private void ScrollToDate(DateTime date)
		{
			if(gridWidthApplied)
			{
				Point scrollPosition = Chart.ScrollPosition;
				scrollPosition.X = -Chart.CalcPosition(date);
				Chart.ScrollPosition = scrollPosition;
			}
		}

		#endregion

		#region FormatDate

		/// <summary>
		/// Passes the control's culture and fiscal-year settings, so every date shown by the
		/// control uses the same pattern rules.
		/// </summary>
		internal string FormatDate(DateTime d, string format)
		{
			return GanttHelpers.FormatDateWithPattern(d, format, CultureInfo, this.FirstMonthOfFY, UseStartingYearForFY);
		}

		#endregion

		internal int DefaultRowHeight
		{
			get { return rowHeight; }
		}

		#region ApplyFontToGrids
		/// <summary>
		/// Copies the control's font to both grids and their Normal styles. The base row height is
		/// derived from it as font height plus 6, so a 15-pixel font gives 21-pixel rows. The
		/// header row is then resized to match.
		/// </summary>
		internal void ApplyFontToGrids()
		{
			Font font = this.Font;
			gridView.Font = font;
			gridView.Styles[SellaRexEnum.Normal].Font = font;
			chartGrid.Font = font;
			chartGrid.Styles[SellaRexEnum.Normal].Font = font;

			rowHeight = font.Height + 6;
			UpdateHeaderRowHeight();
		}
		#endregion

		internal void SetGridBusy(bool isHeader)
		{
			chartGrid.SetRowHeight(isHeader);
		}

		#region UpdateHeaderRowHeight
		/// <summary>
		/// Both grids get the same header height so their data rows line up side by side. That
		/// height is the chart's best fit but never less than the base row height. The step is
		/// skipped during initialization.
		/// </summary>
		internal void UpdateHeaderRowHeight()
		{
			if(!Initializing)
			{
				int newHeight = chartGrid.GetBestRowHeight();
				if(newHeight < rowHeight)
					newHeight = rowHeight;
				chartGrid.Rows[0].Height = newHeight;
				gridView.Rows[0].Height = newHeight;
			}
		}
		#endregion

		internal void InvalidateChart()
		{
			if(!UpdatingSuppressed)
				chartGrid.Invalidate();
		}

		#region RefreshGridState

		/// <summary>
		/// Syncs the selected row and the chart row heights. SelectedIndexChanged is raised only
		/// when the index differs from the one last reported, which is cached in barHeightOverride.
		/// It is skipped before load, while updates are suppressed, and between SaveSelectionState
		/// and RestoreSelectionState.
		/// </summary>
		internal void RefreshGridState(bool scrollIntoView)
		{
			if(controlLoaded && !UpdatingSuppressed && !updatingSelectedTask)
			{
				gridView.UpdateSelectedTaskRow(scrollIntoView);
				chartGrid.SetRowHeight(false);
				if(barHeightOverride != SelectedTaskIndex)
				{
					barHeightOverride = SelectedTaskIndex;
					RaiseSelectedIndexChanged();
				}
			}
		}
		#endregion

		/// <summary>
		/// The last text is cached so the tooltip is only reset when the message actually changes.
		/// </summary>
		internal void SetChartToolTip(string message)
		{
			if(message != captionText)
			{
				captionText = message;
				toolTip.SetToolTip(chartGrid, message);
			}
		}

		/// <summary>
		/// Switches between the split view (list plus chart) and a list-only view. splittersBlocked
		/// is raised for the duration and cleared in finally, even if a step throws.
		/// </summary>
		internal void SetSplitLayout(bool newValue)
		{
			if(gridWidthApplied != newValue)
			{
				try
				{
					splittersBlocked = true;
					gridWidthApplied = newValue;
					toolTimescaleCommand.Enabled = newValue;
					toolFitCommand.Enabled = newValue;
					toolZoomAllCommand.Enabled = newValue;
					if(newValue)
					{
						gridView.ScrollBars = ScrollBars.Horizontal;
						gridView.Dock = DockStyle.Left;
						gridView.Width = gridWidthDefault;
						splitter.Visible = true;
						chartGrid.Visible = true;
						// The controls are re-added in a fixed order because add order sets the
						// z-order. That z-order decides which docked control claims space first.
						this.Controls.Clear();
						this.Controls.Add(chartGrid);
						this.Controls.Add(splitter);
						this.Controls.Add(gridView);
						this.Controls.Add(toolbarLabel);
						this.Controls.Add(toolStrip);
						toolZoomInCommand.Enabled = true;
						toolZoomOutCommand.Enabled = true;
					}
					else
					{
						chartGrid.Visible = false;
						splitter.Visible = false;
						// With the order added above, indexes 0 and 1 are chartGrid and splitter,
						// so these two calls take the chart pane out. The list then fills the
						// control.
						this.Controls.RemoveAt(0);
						this.Controls.RemoveAt(0);
						gridView.Dock = DockStyle.Fill;
						gridView.ScrollBars = ScrollBars.Both;
						toolZoomInCommand.Enabled = false;
						toolZoomOutCommand.Enabled = false;
					}
				}
				finally
				{
					splittersBlocked = false;
				}
			}
		}

		internal void RefreshChartLayout()
		{
			if(!initializing)
				chartGrid.UpdateLayout(true);
		}

		/// <summary>
		/// Must be paired with RestoreSelectionState. It opens an update batch, blocks
		/// RefreshGridState, and remembers the list row so it can be reselected afterwards.
		/// </summary>
		internal void SaveSelectionState()
		{
			BeginUpdateInternal(true);
			updatingSelectedTask = true;
			gridRowIndex = gridView.Row;
		}

		/// <summary>
		/// Closes the batch opened by SaveSelectionState, then restores the remembered row after
		/// the guard is lifted.
		/// </summary>
		internal void RestoreSelectionState()
		{
			EndUpdate();
			updatingSelectedTask = false;
			gridView.Row = gridRowIndex;
		}

		#region ApplyVisualStyle
		/// <summary>
		/// Preset styles overwrite the stored *Value colors through ApplyColorScheme. A later
		/// switch to Custom therefore reapplies whatever colors were stored last.
		/// </summary>
		private void ApplyVisualStyle()
		{
			switch(VisualStyle)
			{
				case VisualStyle.Custom:
					ApplyColorScheme(toolbarBackColorValue, splitterColorValue, cellBorderColorValue, fixedBackColorValue, fixedForeColorValue,
						fixedCellBorderColorValue, highlightBackColorValue, highlightForeColorValue);
					break;
				case VisualStyle.Office2007Black:
					ApplyColorScheme(Color.FromArgb(237, 237, 237), Color.FromArgb(167, 167, 167), Color.FromArgb(240, 240, 240), Color.FromArgb(237, 237, 237), Color.Black, Color.FromArgb(182, 182, 182), Color.FromArgb(234, 236, 245), Color.Black);
					break;
				case VisualStyle.Office2007Blue:
					ApplyColorScheme(Color.FromArgb(228, 236, 247), Color.FromArgb(158, 182, 206), Color.FromArgb(240, 240, 240), Color.FromArgb(228, 236, 247), Color.Black, Color.FromArgb(158, 182, 206), Color.FromArgb(234, 236, 245), Color.Black);
					break;
				case VisualStyle.Office2007Silver:
					ApplyColorScheme(Color.FromArgb(231, 231, 231), Color.FromArgb(144, 145, 146), Color.FromArgb(240, 240, 240), Color.FromArgb(231, 231, 231), Color.Black, Color.FromArgb(144, 145, 146), Color.FromArgb(234, 236, 245), Color.Black);
					break;

				case VisualStyle.Office2010Black:
					ApplyColorScheme(Color.FromArgb(220, 220, 220), Color.FromArgb(80, 80, 80), Color.FromArgb(240, 240, 240), Color.FromArgb(106, 106, 106), Color.FromArgb(226, 226, 226), Color.FromArgb(68, 68, 68), Color.FromArgb(183, 219, 255), Color.Black);
					break;
				case VisualStyle.Office2010Blue:
					ApplyColorScheme(Color.FromArgb(218, 231, 244), Color.FromArgb(160, 176, 199), Color.FromArgb(240, 240, 240), Color.FromArgb(218, 231, 244), Color.Black, Color.FromArgb(160, 176, 199), Color.FromArgb(183, 219, 255), Color.Black);
					break;
				case VisualStyle.Office2010Silver:
					ApplyColorScheme(Color.FromArgb(223, 227, 232), Color.FromArgb(177, 181, 186), Color.FromArgb(240, 240, 240), Color.FromArgb(223, 227, 232), Color.Black, Color.FromArgb(177, 181, 186), Color.FromArgb(183, 219, 255), Color.Black);
					break;

				case VisualStyle.Windows7:
					ApplyColorScheme(Color.FromArgb(241, 242, 244), Color.FromArgb(213, 213, 213), Color.FromArgb(240, 240, 240), Color.FromArgb(247, 248, 250), Color.Black, Color.FromArgb(213, 213, 213), Color.FromArgb(51, 153, 255), Color.White);
					break;
			}
		}

		/// <summary>
		/// Each color is stored in its backing field and applied to the matching style of both
		/// grids. The one exception is the cell border: in the list it also colors the Highlight
		/// style, and in the chart only the Normal style.
		/// </summary>
		private void ApplyColorScheme(Color toolbarBack, Color splitterColor, Color cellBorder, Color fixedBack, Color fixedFore, Color fixedBorder, Color highlightBack, Color highlightFore)
		{
			toolbarBackColorValue = toolbarBack;
			toolStrip.BackColor = toolbarBack;
			splitterColorValue = splitterColor;
			splitter.BackColor = splitterColor;
			cellBorderColorValue = cellBorder;
			gridView.Styles.Normal.Border.Color = cellBorder;
			gridView.Styles.Highlight.Border.Color = cellBorder;
			chartGrid.Styles.Normal.Border.Color = cellBorder;
			fixedBackColorValue = fixedBack;
			gridView.Styles.Fixed.BackColor = fixedBack;
			chartGrid.Styles.Fixed.BackColor = fixedBack;
			fixedForeColorValue = fixedFore;
			gridView.Styles.Fixed.ForeColor = fixedFore;
			chartGrid.Styles.Fixed.ForeColor = fixedFore;
			fixedCellBorderColorValue = fixedBorder;
			gridView.Styles.Fixed.Border.Color = fixedBorder;
			chartGrid.Styles.Fixed.Border.Color = fixedBorder;
			highlightBackColorValue = highlightBack;
			gridView.Styles.Highlight.BackColor = highlightBack;
			chartGrid.Styles.Highlight.BackColor = highlightBack;
			highlightForeColorValue = highlightFore;
			gridView.Styles.Highlight.ForeColor = highlightFore;
			chartGrid.Styles.Highlight.ForeColor = highlightFore;
		}
		#endregion

		private Task CreateNewTask()
		{
			return new Task() { Name = Strings.GanttView.NewTaskName };
		}

		private Task CreateNewSummaryTask()
		{
			return new Task() { Name = Strings.GanttView.NewSummaryTaskName, Summary = true, Mode = TaskMode.Automatic };
		}

		/// <summary>
		/// Row 0 is the header. An index of 0 or one out of range therefore inserts at the start of
		/// Project.Tasks. Otherwise the new task goes in just before the task bound to that row.
		/// </summary>
		private void InsertTaskAt(int rowInex, Task task)
		{
			RowCollection rows = gridView.Rows;
			Task rowTask = null;
			if(rowInex > 0 && rowInex < rows.Count)
				rowTask = rows[rowInex].DataSource as Task;
			TaskCollection tc = Project.Tasks;
			int tcInsertIndex = rowTask == null ? 0 : tc.IndexOf(rowTask.ID);
			tc.Insert(tcInsertIndex, task);
		}

		/// <summary>
		/// A rowIndex of -1 means no row is targeted and is allowed. The project summary row
		/// refuses insertion and shows a message box.
		/// </summary>
		private bool CanInsertTaskAt(int rowIndex)
		{
			if(rowIndex == -1)
				return true;

			BaseTask task = gridView.Rows[rowIndex].DataSource as BaseTask;
			if(task != null && task == project.ProjectSummary)
			{
				MessageBox.Show(Strings.GanttView.CannotInsertTask, "RenvaLin", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Looks up the style for a bar type. If it is missing, the predefined style is created and
		/// added to BarStyles, so later lookups return that same instance.
		/// </summary>
		internal BarStyle GetBarStyle(BarType barType)
		{
			BarStyleCollection bsc = BarStyles;
			BarStyle style = bsc.Search(barType);
			if(style == null)
			{
				style = GetPredefinedBarStyle(barType);
				bsc.Add(style);
			}
			return style;
		}
		#endregion

		#region Timescale

		internal void SuspendTimescaleLayout()
		{
			chartZoomUpdating = true;
		}

		/// <summary>
		/// Ends a suspension begun by SuspendTimescaleLayout. It recalculates only if
		/// RequestTimescaleRecalc asked for it in the meantime, and raises ZoomFactorChanged only
		/// when the level actually moved.
		/// </summary>
		internal void ResumeTimescaleLayout()
		{
			chartZoomUpdating = false;
			if(showProjectSummaryFlag && RecalculateTimescaleZoom() && !UpdatingSuppressed)
				RaiseZoomFactorChanged();
		}

		/// <summary>
		/// Derives the zoom level, from 0 to 11, from the autofit tier's pixels per day. Say the
		/// first label density at least that large is 30 at spec i, the previous density is 10 and
		/// pixels per day is 20. Then d = 0.5 and the level is i - 1 + 0.5.
		/// </summary>
		internal bool RecalculateTimescaleZoom()
		{
			bool changed = false;
			ScaleTier tier = this.Timescale.GetBestAutofitTier();
			// If no spec density reaches widthFactor, the loop never breaks and the level stays at
			// 11.
			float newZoomLevel = 11;
			if(tier != null)
			{
				TierLayer layer = this.Timescale.GetTierLayer(tier);
				// Pixels per day: the tier's minimum width divided by the length of one tier unit
				// in days.
				double widthFactor = (double)tier.MinWidth / GanttHelpers.ToTimeSpan(tier.Units, tier.Count).TotalDays;
				TimescaleSpec[] specs = GanttHelpers.BuildTierSpecs(layer, CultureInfo);
				for(int i = 1; i < specs.Length; i++)
				{
					TimescaleSpec rs = specs[i];
					double rshd = GanttHelpers.GetLabelDensity(rs.Units, rs.Amount, rs.Label, Font, CultureInfo);
					if(widthFactor <= rshd)
					{
						TimescaleSpec prs = specs[i - 1];
						double prshd = GanttHelpers.GetLabelDensity(prs.Units, prs.Amount, prs.Label, Font, CultureInfo);
						float d = (float)((widthFactor - prshd) / (rshd - prshd));
						// d is NaN when both densities equal widthFactor (0/0) and is then treated
						// as 0. A negative d at i = 1 is clamped up to 0 below.
						newZoomLevel = i - 1 + (float.IsNaN(d) ? 0 : d);
						newZoomLevel = Math.Max(newZoomLevel, 0);
						newZoomLevel = Math.Min(newZoomLevel, 11);
						break;
					}
				}
				// barOpacity holds the current zoom level. BeforeZoomFactorChange is raised only
				// outside a suspension, and zoomFactorSet is cleared because the level is now
				// computed rather than set.
				if(newZoomLevel != barOpacity)
				{
					if(!chartZoomUpdating && !UpdatingSuppressed)
						RaiseBeforeZoomFactorChange();
					barOpacity = newZoomLevel;
					zoomFactorSet = false;
					changed = true;
				}
			}
			// The pending-request flag is cleared even when there is no autofit tier, so a request
			// is consumed once.
			showProjectSummaryFlag = false;
			return changed;
		}

		/// <summary>
		/// Marks a recalculation as pending. While suspended or suppressed, the work is deferred to
		/// ResumeTimescaleLayout.
		/// </summary>
		internal void RequestTimescaleRecalc()
		{
			showProjectSummaryFlag = true;
			if(!chartZoomUpdating && !UpdatingSuppressed && RecalculateTimescaleZoom())
				RaiseZoomFactorChanged();
		}
		#endregion

		/// <summary>
		/// If the current list row is invalid or hidden, selects the first visible data row that
		/// also exists in the chart, in both grids. If there is none, the row is left as it was.
		/// Command states are refreshed either way.
		/// </summary>
		internal void EnsureVisibleRow()
		{
			if(!this.DesignMode && !UpdatingSuppressed)
			{
				RowCollection rows = gridView.Rows;
				int ri = gridView.Row;
				if(ri < 0 || !rows[ri].Visible)
				{
					for(int i = 1; i < rows.Count; i++)
					{
						if(rows[i].Visible && i < chartGrid.Rows.Count)
						{
							gridView.Row = chartGrid.Row = i;
							break;
						}
					}
				}
				UpdateCommandStates();
			}
		}

		internal void SetFilterEnabled(bool enable)
		{
			printButton.Enabled = enable;
		}

		/// <summary>
		/// Rebuilds row visibility in three passes inside update batches on both grids. Pass 1 uses
		/// each task's filter result. Pass 2 decides summary rows. Pass 3 hides rows under
		/// collapsed ancestors. Row 0, the header, is never touched.
		/// </summary>
		internal void ApplyFilterVisibility()
		{
			gridView.BeginUpdate();
			chartGrid.BeginUpdate();

			RowCollection rows = gridView.Rows;

			// show rows that pass the filter
			for(int i = 1; i < rows.Count; i++)
			{
				BaseTask task = rows[i].DataSource as BaseTask;
				if(task != null)
					SetRowVisible(i, task.IsFilterd);
			}

			FilterDefinition fd = this.FilterDefinition;

			// apply current filter collapsing or removing rows
			if(fd.CurrentFilter != null)
			{
				// This pass walks bottom-up so child rows, including nested summaries, are already
				// decided when their parent is checked. A summary that fails the filter, or a
				// GroupTask2, stays visible only if some child passes or is visible. Without
				// ShowRelatedSummaryRows, and unless it is a GroupTask2 or PlaceholderTask, it is
				// hidden.
				for(int i = rows.Count - 1; i >= 1; i--)
				{
					Row row = rows[i];
					BaseTask task = row.DataSource as BaseTask;
					if(task != null)
					{
						bool visible = row.Visible;
						if(task.Summary && task.OutlineChildren.Count > 0)
						{
							if(!task.IsFilterd || task is GroupTask2)
							{
								bool bd = false;
								if(fd.ShowRelatedSummaryRows || task is GroupTask2 || task is PlaceholderTask)
								{
									foreach(BaseTask c in task.OutlineChildren)
									{
										int cri = FindRowIndex(c);
										if(c.IsFilterd || rows[cri].Visible)
										{
											bd = true;
											break;
										}
									}
								}
								visible = bd;
							}
						}
						SetRowVisible(i, visible);
					}
				}
			}

			// Only rows that are still visible are checked here, so a collapsed ancestor can hide
			// a row but never reveal one.
			for(int i = 1; i < rows.Count; i++)
			{
				Row row = rows[i];
				BaseTask task = row.DataSource as BaseTask;
				if(task != null && row.Visible)
					SetRowVisible(i, !task.AncestorIsCollapsed);
			}

			chartGrid.EndUpdate();
			gridView.EndUpdate();
		}

		/// <summary>
		/// Grouping is on whenever any group item exists. After the task model rebuilds its view,
		/// the first data row is selected, or -1 when only the header remains.
		/// </summary>
		internal void RefreshGrouping()
		{
			Grouping = this.GroupDefinition.Items.Count > 0;

			project.TaskModel.RefreshView();

			gridView.Row = (gridView.Rows.Count > 1) ? 1 : -1;
			EnsureVisibleRow();
		}

		#region TryUndo
		/// <summary>
		/// Undo moves the command onto the redo stack.
		/// </summary>
		internal bool TryUndo()
		{
			return UnexecuteCommand(true);
		}
		/// <summary>
		/// Peek is used before Pop so a command whose Execute fails stays on the redo stack. An
		/// empty stack counts as success.
		/// </summary>
		internal bool TryRedo()
		{
			bool result = true;
			if(redoStack.Count > 0)
			{
				BaseCommand c = (BaseCommand)redoStack.Peek();

				result = c.Execute(true);
				if(result)
				{
					redoStack.Pop();
					undoStack.Push(c);
				}

				undoCommand.Enabled = undoStack.Count > 0;
				redoCommand.Enabled = redoStack.Count > 0;
			}
			return result;
		}
		#endregion

		#region UpdateCommandStates

		/// <summary>
		/// A menu item is checked only when exactly one group item exists. With none or several,
		/// all stay unchecked.
		/// </summary>
		private void UpdateGroupMenuChecks()
		{
			groupByTypeCommand.Checked = false;
			groupByCompleteCommand.Checked = false;
			groupByDurationCommand.Checked = false;
			groupByMilestonesCommand.Checked = false;
			groupByResourceCommand.Checked = false;
			groupByStatusCommand.Checked = false;
			groupByConstraintTypeCommand.Checked = false;

			if(this.GroupDefinition.Items.Count == 1)
			{
				BaseGroup g = (BaseGroup)this.GroupDefinition.Items[0];
				if(g is TaskModeGroup)
					this.groupByTypeCommand.Checked = true;
				else if(g is TaskCompleteGroup)
					this.groupByCompleteCommand.Checked = true;
				else if(g is DurationGroup)
					this.groupByDurationCommand.Checked = true;
				else if(g is MilestonesGroup)
					this.groupByMilestonesCommand.Checked = true;
				else if(g is ResourceGroup)
					this.groupByResourceCommand.Checked = true;
				else if(g is StatusGroup)
					this.groupByStatusCommand.Checked = true;
				else if(g is ConstraintTypeGroup)
					this.groupByConstraintTypeCommand.Checked = true;
			}
		}

		private void UpdateFilterMenuChecks()
		{
			filterDisplayAllTasksCommand.Checked = false;
			filterByCompleteTasksCommand.Checked = false;
			filterByDateRangeCommand.Checked = false;
			filterByIncompleteTasksCommand.Checked = false;
			filterByLateTasksCommand.Checked = false;
			filterByMilestoneTasksCommand.Checked = false;
			filterBySummaryTasksCommand.Checked = false;
			filterByDurationOnlyTasksCommand.Checked = false;
			filterByUsingResourceCommand.Checked = false;
			filterByAdvancedFilterCommand.Checked = false;

			BaseTaskFilter f = this.FilterDefinition.CurrentFilter;
			if(f != null)
			{
				if(f is CompletedTasksFilter)
					this.filterByCompleteTasksCommand.Checked = true;
				else if(f is DateRangeFilter)
					this.filterByDateRangeCommand.Checked = true;
				else if(f is IncompleteTasksFilter)
					this.filterByIncompleteTasksCommand.Checked = true;
				else if(f is LateTasksFilter)
					this.filterByLateTasksCommand.Checked = true;
				else if(f is MilestoneTasksFilter)
					this.filterByMilestoneTasksCommand.Checked = true;
				else if(f is SummaryTasksFilter)
					this.filterBySummaryTasksCommand.Checked = true;
				else if(f is DurationOnlyTasksFilter)
					this.filterByDurationOnlyTasksCommand.Checked = true;
				else if(f is UsingResourceFilter)
					this.filterByUsingResourceCommand.Checked = true;
				else if(f is AdvancedFilter)
					this.filterByAdvancedFilterCommand.Checked = true;
			}
			else
				filterDisplayAllTasksCommand.Checked = true;
		}

		/// <summary>
		/// Only a single ascending sort on Name, Duration, Start or Finish checks an item. Any
		/// other comparer leaves all four unchecked.
		/// </summary>
		private void UpdateSortMenuChecks()
		{
			sortByNameCommand.Checked = false;
			sortByDurationCommand.Checked = false;
			sortByStartCommand.Checked = false;
			sortByFinishCommand.Checked = false;

			TaskComparer tc = CurrentComparer as TaskComparer;
			if(tc != null && tc.Properties.Count == 1)
			{
				PropertyComparerInfo pci = tc.Properties[0];
				string propName = pci.PropertyDescriptor.Name;
				if(pci.Direction == ListSortDirection.Ascending)
					switch(propName)
					{
						case "Name":
							sortByNameCommand.Checked = true;
							break;
						case "Duration":
							sortByDurationCommand.Checked = true;
							break;
						case "Start":
							sortByStartCommand.Checked = true;
							break;
						case "Finish":
							sortByFinishCommand.Checked = true;
							break;
					}
			}
		}

		/// <summary>
		/// BeforeFilter handlers may cancel. In that case, or with no current filter, only the menu
		/// checks are refreshed. Otherwise the filter is marked dirty and AfterFilter is raised.
		/// </summary>
		internal void ApplyCurrentFilter()
		{
			if(this.FilterDefinition.CurrentFilter != null && !UpdatingSuppressed)
			{
				CancelEventArgs e = new CancelEventArgs();
				OnBeforeFilter(e);
				if(e.Cancel == false)
				{
					Filter.SetDirty();
					RaiseAfterFilter();
				}
				else
					UpdateFilterMenuChecks();
			}
			else
				UpdateFilterMenuChecks();

			UpdateCommandStates();
		}

		/// <summary>
		/// The chart row is changed only while the chart pane is shown and only if it has that many
		/// rows.
		/// </summary>
		private void SetRowVisible(int rowNumber, bool visibility)
		{
			gridView.Rows[rowNumber].Visible = visibility;
			if(gridWidthApplied)
			{
				if(rowNumber < chartGrid.Rows.Count)
					chartGrid.Rows[rowNumber].Visible = visibility;
			}
		}

		private bool CanEditTask(BaseTask o)
		{
			return o != null && !(this.ReadOnly) && (!o.Initialized ||
				(!(o is PlaceholderTask) && !(o is GroupTask2)));
		}

		/// <summary>
		/// Derives every command's Enabled state from the selection, the read-only flag and
		/// grouping. Note that isNotSummaryTask tests only for PlaceholderTask or GroupTask2, not
		/// the Summary flag, and is true when nothing initialized is selected.
		/// </summary>
		private void UpdateCommandStates()
		{
			if(!DesignMode)
			{
				Task o = SelectedTask;
				Task[] selTasks = GetSelectedTasks(true);

				bool taskSelected = o != null;
				bool editTask = taskSelected && o.Initialized;
				bool isNotSummaryTask = !editTask ||
					(!(o is PlaceholderTask) && !(o is GroupTask2));
				bool isNotGrouping = !Grouping;
				bool isEditMode = !ReadOnly;
				bool isGroupingAndEditable = isEditMode && isNotGrouping;
				bool isTaskAndGroupingEditable = taskSelected && isGroupingAndEditable;
				bool isTaskAndEditable = taskSelected && isEditMode && isNotSummaryTask;

				toolSplitCommand.Enabled = isTaskAndGroupingEditable && !(o == project.ProjectSummary);
				splitTaskCtxCommand.Enabled = isTaskAndGroupingEditable && !(o == project.ProjectSummary);
				undoCommand.Enabled = undoStack.Count > 0 && isEditMode;
				redoCommand.Enabled = redoStack.Count > 0 && isEditMode;
				taskInfoCommand.Enabled = taskSelected && isNotSummaryTask;
				columnsCommand.Enabled = isEditMode;
				deleteTaskCommand.Enabled = isTaskAndEditable;
				addTaskCommand.Enabled = isGroupingAndEditable;
				moveTaskUpCommand.Enabled = isGroupingAndEditable;
				moveTaskDownCommand.Enabled = isGroupingAndEditable;
				taskLinkCommand.Enabled = isTaskAndEditable;
				indentTaskCommand.Enabled = isTaskAndGroupingEditable;
				outdentTaskCommand.Enabled = isTaskAndGroupingEditable;
				sortCommand.Enabled = isEditMode;
				filterCommand.Enabled = isEditMode;
				groupCommand.Enabled = isEditMode;
				barStylesCommand.Enabled = isEditMode;
				copyTaskCommand.Enabled = isEditMode && editTask && selTasks.Length == 1;
				toolZoomInCommand.Enabled = taskSelected;
				toolZoomAllCommand.Enabled = gridWidthApplied && editTask && taskSelected;
				projectSummaryButton.Enabled = isNotGrouping;
				// taskSelected is tested first, so o is non-null in the later checks. Checked
				// reads o.Inactive only when Enabled is true, for the same reason.
				inactivateTaskCommand.Enabled = taskSelected && isGroupingAndEditable && selTasks.Length != 0 &&
					o != project.ProjectSummary && (o.Summary || o is Task);
				inactivateTaskCommand.Checked = inactivateTaskCommand.Enabled && o.Inactive;
			}
		}

		/// <summary>
		/// Peek is used before Pop so a failed undo leaves the command in place. With push2stack
		/// false, a successful undo drops the command instead of making it redoable.
		/// </summary>
		private bool UnexecuteCommand(bool push2stack)
		{
			bool result = true;
			if(undoStack.Count > 0)
			{
				BaseCommand c = (BaseCommand)undoStack.Peek();
				result = c.Unexecute(true);

				if(result)
				{
					undoStack.Pop();
					if(push2stack)
						redoStack.Push(c);
				}
				redoCommand.Enabled = redoStack.Count > 0;
				undoCommand.Enabled = undoStack.Count > 0;
			}
			return result;
		}
		#endregion

		#region CreateDefaultFont
		internal Font CreateDefaultFont()
		{
			return new System.Drawing.Font("Segoe UI", 9F);
		}
		#endregion

		#region SetSplitTooltip
		/// <summary>
		/// When the task is null or has no subtask to split at relativeTo, both placeholders in the
		/// tooltip show the None text.
		/// </summary>
		internal void SetSplitTooltip(BaseTask task, DateTime relativeTo)
		{
			bool hasSplits = task != null && task.GetSubtaskToSplit(relativeTo) > -1;
			superTooltip.SetToolTip(this,
				string.Format(Strings.GanttView.SplitTaskHtml,
				hasSplits ? task.Name : Strings.Common.None,
				hasSplits ? relativeTo.ToString(this.Schedule.GetCalendarDateFormat(), CultureInfo) : Strings.Common.None));
		}
		#endregion

		#region HideSuperTooltip
		internal void HideSuperTooltip()
		{
			superTooltip.RemoveAll();
			superTooltip.Hide();
		}
		#endregion

		#region SplittingTask
		internal bool SplittingTask
		{
			get
			{
				return splittingTask;
			}
			set
			{
				splittingTask = value;
			}
		}
		#endregion

		/// <summary>
		/// Records a performed command. The redo stack is left as is; ClearRedoStack handles that
		/// separately.
		/// </summary>
		internal void PushCommand(BaseCommand c)
		{
			undoStack.Push(c);
			undoCommand.Enabled = true;
		}

		internal void ClearRedoStack()
		{
			redoStack.Clear();
			undoCommand.Enabled = undoStack.Count > 0;
			redoCommand.Enabled = false;
		}

		#region SetColumns
		/// <summary>
		/// Replaces all columns in one update batch, so the grid sees the new set as a whole.
		/// </summary>
		internal void SetColumns(ICollection<BaseColumn> columns)
		{
			BeginUpdateInternal(true);
			ColumnCollection cc = Columns;
			cc.Clear();
			foreach(BaseColumn c in columns)
				cc.Add(c);
			EndUpdate();
		}
		#endregion

		#region SetMaintainHierarchy
		internal void SetMaintainHierarchy(bool value)
		{
			GroupDefinition.MaintainHierarchy = value;
		}
		#endregion

		#region MoveTasks

		internal void OutdentTasks(Task[] tasks)
		{
			MoveTasks(tasks, -1);
		}

		internal void IndentTasksUnder(Task[] tasks, Task[] linkTasks)
		{
			MoveTasks(tasks, 1, linkTasks);
		}

		internal void IndentTasks(Task[] tasks)
		{
			MoveTasks(tasks, 1);
		}

		internal void OutdentTasksAfter(Task[] tasks, Task[] linkTasks)
		{
			MoveTasks(tasks, -1, linkTasks);
		}

		/// <summary>
		/// An outline level change of -1 outdents and 1 indents. linkTasks is null here, and the
		/// overloads with a link task pass it through.
		/// </summary>
		internal int MoveTasks(Task[] tasks, int intendedOutlineLevel)
		{
			return MoveTasks(tasks, intendedOutlineLevel, null);
		}

		internal int MoveTask(Task task, int intendedOutlineLevel)
		{
			return MoveTasks(new Task[] { task }, intendedOutlineLevel, null);
		}

		internal int MoveTaskAfter(Task task, int intendedOutlineLevel, Task linkTask)
		{
			return MoveTasks(new Task[] { task }, intendedOutlineLevel, new Task[] { linkTask });
		}
		#endregion
	}
}
