// The toolbar and menu items of the Gantt view under the names its other partials use, written from those
// callers (no part declares them): RenvaLin.Designer.cs creates the items as tsb*/tsm*/cm*, while ClickButton
// (RenvaLin.PublicMethods.cs) reads them as mi*TBB and the command state code (RenvaLin.PrivateMethods.cs) as *Command, three versions
// of one toolbar. Each other name reads the item the designer file creates; tsbScrollToTask, which the designer
// file creates and wires but does not declare, is declared here. Not compiled yet: see the project file.
using System.Windows.Forms;

namespace C1.Win.RenvaLin
{
	public partial class RenvaLin
	{
		private ToolStripButton tsbScrollToTask;
		private ToolStripButton miSaveAsXmlTBB { get { return tsbSaveAsXml; } }
		private ToolStripButton miGridColumnsTBB { get { return tsbGridColumns; } }
		private ToolStripButton miMoveUpTBB { get { return tsbMoveTaskUp; } }
		private ToolStripButton miMoveDownTBB { get { return tsbMoveTaskDown; } }
		private ToolStripButton miTaskInfoTBB { get { return tsbTaskInfo; } }
		private ToolStripButton miAddTaskTBB { get { return tsbAddTask; } }
		private ToolStripButton miAddBlankRowTBB { get { return tsbAddBlankRow; } }
		private ToolStripButton miDeleteTaskTBB { get { return tsbDeleteTask; } }
		private ToolStripButton miProjectInfoTBB { get { return tsbProjectInfo; } }
		private ToolStripButton miWorkingTimeTBB { get { return tsbWorkingTime; } }
		private ToolStripButton miResourcesTBB { get { return tsbResources; } }
		private ToolStripButton miTimescaleTBB { get { return tsbTimescale; } }
		private ToolStripButton miBarStylesTBB { get { return tsbBarStyles; } }
		private ToolStripButton miProgressLinesTBB { get { return tsbProgressLine; } }
		private ToolStripButton miScrollToTaskTBB { get { return tsbScrollToTask; } }
		private ToolStripMenuItem miZoomTBB { get { return tsmZoomDialog; } }
		private ToolStripButton miZoomProjectTBB { get { return tsbZoomEntireProject; } }
		private ToolStripButton miZoomSelectedTBB { get { return tsbZoomSelectedTask; } }
		private ToolStripMenuItem miZoomInTBB { get { return tsmZoomIn; } }
		private ToolStripButton miAddSummaryTaskTBB { get { return tsbAddSummaryTask; } }
		private ToolStripButton miOutdentTBB { get { return tsbOutdentTask; } }
		private ToolStripButton miIndentTBB { get { return tsbIndentTask; } }
		private ToolStripMenuItem miGroupTBB { get { return tsmNewGroupBy; } }
		private ToolStripMenuItem miNoFilterTBB { get { return tsmNoFilter; } }
		private ToolStripMenuItem miCompletedTasksFilterTBB { get { return tsmCompletedTasksFilter; } }
		private ToolStripMenuItem miDateRangeFilterTBB { get { return tsmDateRangeFilter; } }
		private ToolStripMenuItem miIncompleteTasksFilterTBB { get { return tsmIncompleteTasksFilter; } }
		private ToolStripMenuItem miLateTasksFilterTBB { get { return tsmLateTasksFilter; } }
		private ToolStripMenuItem miMilestonesFilterTBB { get { return tsmMilestonesFilter; } }
		private ToolStripMenuItem miSummaryTasksFilterTBB { get { return tsmSummaryTasksFilter; } }
		private ToolStripMenuItem miTasksWithDurationOnlyFilterTBB { get { return tsmDurationOnlyTasksFilter; } }
		private ToolStripMenuItem miUsingResourceFilterTBB { get { return tsmUsingResourceFilter; } }
		private ToolStripMenuItem miAdvancedFilterTBB { get { return tsmAdvancedFilter; } }
		private ToolStripMenuItem miMoreFiltersTBB { get { return tsmMoreFilters; } }
		private ToolStripMenuItem miShowRelatedSummaryTasksTBB { get { return tsmShowRelatedSummaryRows; } }
		private ToolStripMenuItem miSortByNameTBB { get { return tsmSortByName; } }
		private ToolStripMenuItem miSortByStartDateTBB { get { return tsmSortByStartDate; } }
		private ToolStripMenuItem miSortByFinishDateTBB { get { return tsmSortByFinishDate; } }
		private ToolStripMenuItem miSortByDurationTBB { get { return tsmSortByDuration; } }
		private ToolStripMenuItem miRemoveSortTBB { get { return tsmRemoveSort; } }
		private ToolStripMenuItem miSortByTBB { get { return tsmSortBy; } }
		private ToolStripButton miUndoTBB { get { return tsbUndo; } }
		private ToolStripButton miRedoTBB { get { return tsbRedo; } }
		private ToolStripButton miFieldStyleTBB { get { return tsbFieldStyles; } }
		private ToolStripButton undoCommand { get { return tsbUndo; } }
		private ToolStripButton redoCommand { get { return tsbRedo; } }
		private ToolStripMenuItem groupByTypeCommand { get { return tsmTaskMode; } }
		private ToolStripMenuItem groupByCompleteCommand { get { return tsmTaskComplete; } }
		private ToolStripMenuItem groupByDurationCommand { get { return tsmDuration; } }
		private ToolStripMenuItem groupByMilestonesCommand { get { return tsmMilestones; } }
		private ToolStripMenuItem groupByResourceCommand { get { return tsmResource; } }
		private ToolStripMenuItem groupByStatusCommand { get { return tsmStatus; } }
		private ToolStripMenuItem groupByConstraintTypeCommand { get { return tsmConstraintType; } }
		private ToolStripMenuItem filterDisplayAllTasksCommand { get { return tsmNoFilter; } }
		private ToolStripMenuItem filterByCompleteTasksCommand { get { return tsmCompletedTasksFilter; } }
		private ToolStripMenuItem filterByDateRangeCommand { get { return tsmDateRangeFilter; } }
		private ToolStripMenuItem filterByIncompleteTasksCommand { get { return tsmIncompleteTasksFilter; } }
		private ToolStripMenuItem filterByLateTasksCommand { get { return tsmLateTasksFilter; } }
		private ToolStripMenuItem filterByMilestoneTasksCommand { get { return tsmMilestonesFilter; } }
		private ToolStripMenuItem filterBySummaryTasksCommand { get { return tsmSummaryTasksFilter; } }
		private ToolStripMenuItem filterByDurationOnlyTasksCommand { get { return tsmDurationOnlyTasksFilter; } }
		private ToolStripMenuItem filterByUsingResourceCommand { get { return tsmUsingResourceFilter; } }
		private ToolStripMenuItem filterByAdvancedFilterCommand { get { return tsmAdvancedFilter; } }
		private ToolStripMenuItem sortByNameCommand { get { return tsmSortByName; } }
		private ToolStripMenuItem sortByDurationCommand { get { return tsmSortByDuration; } }
		private ToolStripMenuItem sortByStartCommand { get { return tsmSortByStartDate; } }
		private ToolStripMenuItem sortByFinishCommand { get { return tsmSortByFinishDate; } }
		private ToolStripButton toolSplitCommand { get { return tsbSplitTask; } }
		private ToolStripMenuItem splitTaskCtxCommand { get { return cmSplitTask; } }
		private ToolStripButton taskInfoCommand { get { return tsbTaskInfo; } }
		private ToolStripButton columnsCommand { get { return tsbGridColumns; } }
		private ToolStripButton deleteTaskCommand { get { return tsbDeleteTask; } }
		private ToolStripButton addTaskCommand { get { return tsbAddTask; } }
		private ToolStripButton moveTaskUpCommand { get { return tsbMoveTaskUp; } }
		private ToolStripButton moveTaskDownCommand { get { return tsbMoveTaskDown; } }
		private ToolStripMenuItem taskLinkCommand { get { return cmLinkInfo; } }
		private ToolStripButton indentTaskCommand { get { return tsbIndentTask; } }
		private ToolStripButton outdentTaskCommand { get { return tsbOutdentTask; } }
		private ToolStripDropDownButton sortCommand { get { return tsdSort; } }
		private ToolStripDropDownButton filterCommand { get { return tsdFilter; } }
		private ToolStripDropDownButton groupCommand { get { return tsdGroupBy; } }
		private ToolStripButton barStylesCommand { get { return tsbBarStyles; } }
		private ToolStripMenuItem toolZoomInCommand { get { return tsmZoomIn; } }
		private ToolStripMenuItem toolZoomOutCommand { get { return menuItem; } }
		private ToolStripButton toolZoomAllCommand { get { return tsbZoomEntireProject; } }
		private ToolStripButton toolFitCommand { get { return tsbZoomSelectedTask; } }
		private ToolStripButton toolTimescaleCommand { get { return tsbTimescale; } }
		private ToolStripButton inactivateTaskCommand { get { return tsbInactive; } }
	}
}
