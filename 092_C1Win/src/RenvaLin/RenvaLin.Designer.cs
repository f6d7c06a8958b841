using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using C1.Win.MisaVia;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.ComponentModel;

using C1.Win.BrateTra;

namespace C1.Win.RenvaLin
{
	/// <summary>A Gantt view control.</summary>
	public partial class RenvaLin
	{
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RenvaLin));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolbarButton = new System.Windows.Forms.ToolStripButton();
            this.tsbSaveAsXml = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbUndo = new System.Windows.Forms.ToolStripButton();
            this.tsbRedo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbGridColumns = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbMoveTaskUp = new System.Windows.Forms.ToolStripButton();
            this.tsbMoveTaskDown = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbTaskInfo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbFieldStyles = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbAddTask = new System.Windows.Forms.ToolStripButton();
            this.tsbAddSummaryTask = new System.Windows.Forms.ToolStripButton();
            this.tsbInactive = new System.Windows.Forms.ToolStripButton();
            this.tsbSplitTask = new System.Windows.Forms.ToolStripButton();
            this.tsbAddBlankRow = new System.Windows.Forms.ToolStripButton();
            this.tsbDeleteTask = new System.Windows.Forms.ToolStripButton();
            this.tsbOutdentTask = new System.Windows.Forms.ToolStripButton();
            this.tsbIndentTask = new System.Windows.Forms.ToolStripButton();
            this.projectSummaryButton = new System.Windows.Forms.ToolStripButton();
            this.tsdGroupBy = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmTaskMode = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmTaskComplete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDuration = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmMilestones = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmResource = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmStatus = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmConstraintType = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmClearGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmNewGroupBy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmMaintainHierarchy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsdFilter = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmNoFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmCompletedTasksFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDateRangeFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmIncompleteTasksFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmLateTasksFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmMilestonesFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSummaryTasksFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDurationOnlyTasksFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmUsingResourceFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmAdvancedFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmMoreFilters = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmShowRelatedSummaryRows = new System.Windows.Forms.ToolStripMenuItem();
            this.tsdSort = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmSortByName = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSortByStartDate = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSortByFinishDate = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSortByDuration = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmRemoveSort = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSortBy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbProjectInfo = new System.Windows.Forms.ToolStripButton();
            this.tsbWorkingTime = new System.Windows.Forms.ToolStripButton();
            this.tsbProgressLine = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbResources = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbTimescale = new System.Windows.Forms.ToolStripButton();
            this.tsbBarStyles = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbScrollToTask = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.ddbZoom = new System.Windows.Forms.ToolStripDropDownButton();
            this.menuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmZoomIn = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmZoomDialog = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbZoomEntireProject = new System.Windows.Forms.ToolStripButton();
            this.tsbZoomSelectedTask = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.printButton = new System.Windows.Forms.ToolStripButton();
            this.splitter = new System.Windows.Forms.Splitter();
            this.toolbarLabel = new System.Windows.Forms.Label();
            this.chartContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmTimescale = new System.Windows.Forms.ToolStripMenuItem();
            this.cmZoom = new System.Windows.Forms.ToolStripMenuItem();
            this.cmTaskInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.cmLinkInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.cmWorkingTime = new System.Windows.Forms.ToolStripMenuItem();
            this.cmBarStyles = new System.Windows.Forms.ToolStripMenuItem();
            this.cmLayout = new System.Windows.Forms.ToolStripMenuItem();
            this.chartSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.cmProgressLine = new System.Windows.Forms.ToolStripMenuItem();
            this.cmSplitTask = new System.Windows.Forms.ToolStripMenuItem();
            this.gridContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.gmGridColumns = new System.Windows.Forms.ToolStripMenuItem();
            this.gmTaskInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.gmFieldStyles = new System.Windows.Forms.ToolStripMenuItem();
            this.gmSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.gmAddBlankRow = new System.Windows.Forms.ToolStripMenuItem();
            this.gmAddTask = new System.Windows.Forms.ToolStripMenuItem();
            this.gmAddSummaryTask = new System.Windows.Forms.ToolStripMenuItem();
            this.gmDeleteTask = new System.Windows.Forms.ToolStripMenuItem();
            this.gmSep2 = new System.Windows.Forms.ToolStripSeparator();
            this.gmScrollToTask = new System.Windows.Forms.ToolStripMenuItem();
            this.gmMoveUp = new System.Windows.Forms.ToolStripMenuItem();
            this.gmMoveDown = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.chartGrid = new GanttChartGrid();
            this.gridView = new GanttGrid();
            this.toolStrip.SuspendLayout();
            this.chartContextMenu.SuspendLayout();
            this.gridContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolbarButton,
            this.tsbSaveAsXml,
            this.toolStripSeparator15,
            this.tsbUndo,
            this.tsbRedo,
            this.toolStripSeparator4,
            this.tsbGridColumns,
            this.toolStripSeparator8,
            this.tsbMoveTaskUp,
            this.tsbMoveTaskDown,
            this.toolStripSeparator7,
            this.tsbTaskInfo,
            this.toolStripSeparator16,
            this.tsbFieldStyles,
            this.toolStripSeparator2,
            this.tsbAddTask,
            this.tsbAddSummaryTask,
            this.tsbInactive,
            this.tsbSplitTask,
            this.tsbAddBlankRow,
            this.tsbDeleteTask,
            this.tsbOutdentTask,
            this.tsbIndentTask,
            this.projectSummaryButton,
            this.tsdGroupBy,
            this.tsdFilter,
            this.tsdSort,
            this.toolStripSeparator5,
            this.tsbProjectInfo,
            this.tsbWorkingTime,
            this.tsbProgressLine,
            this.toolStripSeparator6,
            this.tsbResources,
            this.toolStripSeparator3,
            this.tsbTimescale,
            this.tsbBarStyles,
            this.toolStripSeparator1,
            this.tsbScrollToTask,
            this.toolStripSeparator10,
            this.ddbZoom,
            this.tsbZoomEntireProject,
            this.tsbZoomSelectedTask,
            this.toolStripSeparator11,
            this.printButton});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "_toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip.Size = new System.Drawing.Size(457, 25);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler (this.OnPreviewKeyDown);
            // 
            // toolbarButton
            // 
            this.toolbarButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.toolbarButton.Image = ((System.Drawing.Image)(resources.GetObject("tsbLoadFromXml.Image")));
            this.toolbarButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolbarButton.Name = "tsbLoadFromXml";
            this.toolbarButton.Size = new System.Drawing.Size(23, 22);
            this.toolbarButton.Text = "Load From XML File";
            this.toolbarButton.Click += new System.EventHandler(this.OpenXmlFile);
            // 
            // tsbSaveAsXml
            // 
            this.tsbSaveAsXml.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbSaveAsXml.Image = ((System.Drawing.Image)(resources.GetObject("tsbSaveAsXml.Image")));
            this.tsbSaveAsXml.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSaveAsXml.Name = "tsbSaveAsXml";
            this.tsbSaveAsXml.Size = new System.Drawing.Size(23, 22);
            this.tsbSaveAsXml.Text = "Save As XML File";
            this.tsbSaveAsXml.Click += new System.EventHandler(this.SaveXmlFile);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbUndo
            // 
            this.tsbUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbUndo.Enabled = false;
            this.tsbUndo.Image = ((System.Drawing.Image)(resources.GetObject("tsbUndo.Image")));
            this.tsbUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUndo.Name = "tsbUndo";
            this.tsbUndo.Size = new System.Drawing.Size(23, 22);
            this.tsbUndo.Text = "Undo";
            this.tsbUndo.Click += new System.EventHandler(this.OnUndoClick);
            // 
            // tsbRedo
            // 
            this.tsbRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbRedo.Enabled = false;
            this.tsbRedo.Image = ((System.Drawing.Image)(resources.GetObject("tsbRedo.Image")));
            this.tsbRedo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRedo.Name = "tsbRedo";
            this.tsbRedo.Size = new System.Drawing.Size(23, 22);
            this.tsbRedo.Text = "Redo";
            this.tsbRedo.Click += new System.EventHandler(this.OnRedoClick);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbGridColumns
            // 
            this.tsbGridColumns.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbGridColumns.Image = ((System.Drawing.Image)(resources.GetObject("tsbGridColumns.Image")));
            this.tsbGridColumns.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbGridColumns.Name = "tsbGridColumns";
            this.tsbGridColumns.Size = new System.Drawing.Size(23, 22);
            this.tsbGridColumns.Text = "Grid Columns";
            this.tsbGridColumns.Click += new System.EventHandler(this.OnGridColumnsClick);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbMoveTaskUp
            // 
            this.tsbMoveTaskUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbMoveTaskUp.Image = ((System.Drawing.Image)(resources.GetObject("tsbMoveTaskUp.Image")));
            this.tsbMoveTaskUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMoveTaskUp.Name = "tsbMoveTaskUp";
            this.tsbMoveTaskUp.Size = new System.Drawing.Size(23, 22);
            this.tsbMoveTaskUp.Text = "Move Task Up";
            this.tsbMoveTaskUp.Click += new System.EventHandler(this.PromoteSelectedTasks);
            // 
            // tsbMoveTaskDown
            // 
            this.tsbMoveTaskDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbMoveTaskDown.Image = ((System.Drawing.Image)(resources.GetObject("tsbMoveTaskDown.Image")));
            this.tsbMoveTaskDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMoveTaskDown.Name = "tsbMoveTaskDown";
            this.tsbMoveTaskDown.Size = new System.Drawing.Size(23, 22);
            this.tsbMoveTaskDown.Text = "Move Task Down";
            this.tsbMoveTaskDown.Click += new System.EventHandler(this.OnMoveTaskDownClick);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbTaskInfo
            // 
            this.tsbTaskInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbTaskInfo.Image = ((System.Drawing.Image)(resources.GetObject("tsbTaskInfo.Image")));
            this.tsbTaskInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbTaskInfo.Name = "tsbTaskInfo";
            this.tsbTaskInfo.Size = new System.Drawing.Size(23, 22);
            this.tsbTaskInfo.Text = "Task Information";
            this.tsbTaskInfo.Click += new System.EventHandler(this.OnTaskInfoClick);
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            this.toolStripSeparator16.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbFieldStyles
            // 
            this.tsbFieldStyles.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbFieldStyles.Image = ((System.Drawing.Image)(resources.GetObject("tsbFieldStyles.Image")));
            this.tsbFieldStyles.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFieldStyles.Name = "tsbFieldStyles";
            this.tsbFieldStyles.Size = new System.Drawing.Size(23, 22);
            this.tsbFieldStyles.Text = "Field Styles";
            this.tsbFieldStyles.Click += new System.EventHandler(this.OnFieldStylesClick);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbAddTask
            // 
            this.tsbAddTask.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbAddTask.Image = ((System.Drawing.Image)(resources.GetObject("tsbAddTask.Image")));
            this.tsbAddTask.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddTask.Name = "tsbAddTask";
            this.tsbAddTask.Size = new System.Drawing.Size(23, 22);
            this.tsbAddTask.Text = "Add Task";
            this.tsbAddTask.Click += new System.EventHandler(this.IndentSelectedTask);
            // 
            // tsbAddSummaryTask
            // 
            this.tsbAddSummaryTask.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbAddSummaryTask.Image = ((System.Drawing.Image)(resources.GetObject("tsbAddSummaryTask.Image")));
            this.tsbAddSummaryTask.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddSummaryTask.Name = "tsbAddSummaryTask";
            this.tsbAddSummaryTask.Size = new System.Drawing.Size(23, 22);
            this.tsbAddSummaryTask.Click += new System.EventHandler(this.InsertTaskBelow);
            // 
            // tsbInactive
            // 
            this.tsbInactive.CheckOnClick = true;
            this.tsbInactive.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbInactive.Image = ((System.Drawing.Image)(resources.GetObject("tsbInactive.Image")));
            this.tsbInactive.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbInactive.Name = "tsbInactive";
            this.tsbInactive.Size = new System.Drawing.Size(23, 22);
            this.tsbInactive.Text = "Inactive";
            this.tsbInactive.Click += new System.EventHandler(this.OnInactiveClick);
            // 
            // tsbSplitTask
            // 
            this.tsbSplitTask.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbSplitTask.Image = ((System.Drawing.Image)(resources.GetObject("tsbSplitTask.Image")));
            this.tsbSplitTask.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSplitTask.Name = "tsbSplitTask";
            this.tsbSplitTask.Size = new System.Drawing.Size(23, 22);
            this.tsbSplitTask.Text = "Split task";
            this.tsbSplitTask.Click += new System.EventHandler(this.ResetStartDate);
            // 
            // tsbAddBlankRow
            // 
            this.tsbAddBlankRow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbAddBlankRow.Image = ((System.Drawing.Image)(resources.GetObject("tsbAddBlankRow.Image")));
            this.tsbAddBlankRow.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddBlankRow.Name = "tsbAddBlankRow";
            this.tsbAddBlankRow.Size = new System.Drawing.Size(23, 22);
            this.tsbAddBlankRow.Text = "Add Blank Row";
            this.tsbAddBlankRow.Click += new System.EventHandler(this.OutdentSelectedTask);
            // 
            // tsbDeleteTask
            // 
            this.tsbDeleteTask.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbDeleteTask.Image = ((System.Drawing.Image)(resources.GetObject("tsbDeleteTask.Image")));
            this.tsbDeleteTask.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDeleteTask.Name = "tsbDeleteTask";
            this.tsbDeleteTask.Size = new System.Drawing.Size(23, 22);
            this.tsbDeleteTask.Text = "Delete Task";
            this.tsbDeleteTask.Click += new System.EventHandler(this.DeleteSelectedTasks);
            // 
            // tsbOutdentTask
            // 
            this.tsbOutdentTask.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbOutdentTask.Image = ((System.Drawing.Image)(resources.GetObject("tsbOutdentTask.Image")));
            this.tsbOutdentTask.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbOutdentTask.Name = "tsbOutdentTask";
            this.tsbOutdentTask.Size = new System.Drawing.Size(23, 22);
            this.tsbOutdentTask.Click += new System.EventHandler(this.OnOutdentTaskClick);
            // 
            // tsbIndentTask
            // 
            this.tsbIndentTask.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbIndentTask.Image = ((System.Drawing.Image)(resources.GetObject("tsbIndentTask.Image")));
            this.tsbIndentTask.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbIndentTask.Name = "tsbIndentTask";
            this.tsbIndentTask.Size = new System.Drawing.Size(23, 22);
            this.tsbIndentTask.Click += new System.EventHandler(this.OnIndentTaskClick);
            // 
            // projectSummaryButton
            // 
            this.projectSummaryButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.projectSummaryButton.Image = ((System.Drawing.Image)(resources.GetObject("tsbShowProjectSummary.Image")));
            this.projectSummaryButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.projectSummaryButton.Name = "tsbShowProjectSummary";
            this.projectSummaryButton.Size = new System.Drawing.Size(23, 20);
            this.projectSummaryButton.Click += new System.EventHandler(this.OnShowProjectSummaryClick);
            // 
            // tsdGroupBy
            // 
            this.tsdGroupBy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsdGroupBy.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmTaskMode,
            this.tsmTaskComplete,
            this.tsmDuration,
            this.tsmMilestones,
            this.tsmResource,
            this.tsmStatus,
            this.tsmConstraintType,
            this.toolStripSeparator12,
            this.tsmClearGroup,
            this.tsmNewGroupBy,
            this.tsmMaintainHierarchy});

            this.tsdGroupBy.Image = ((System.Drawing.Image)(resources.GetObject("tsdGroupBy.Image")));
            this.tsdGroupBy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsdGroupBy.Name = "tsdGroupBy";
            this.tsdGroupBy.Size = new System.Drawing.Size(29, 20);
            // 
            // tsmTaskMode
            // 
            this.tsmTaskMode.Name = "tsmTaskMode";
            this.tsmTaskMode.Size = new System.Drawing.Size(257, 22);
            this.tsmTaskMode.Text = "Task Mode";
            this.tsmTaskMode.Click += new System.EventHandler(this.OnGroupByTaskModeClick);
            // 
            // tsmTaskComplete
            // 
            this.tsmTaskComplete.Name = "tsmTaskComplete";
            this.tsmTaskComplete.Size = new System.Drawing.Size(257, 22);
            this.tsmTaskComplete.Text = "Task Complete vs Task Incomplete";
            this.tsmTaskComplete.Click += new System.EventHandler(this.OnGroupByTaskCompleteClick);
            // 
            // tsmDuration
            // 
            this.tsmDuration.Name = "tsmDuration";
            this.tsmDuration.Size = new System.Drawing.Size(257, 22);
            this.tsmDuration.Text = "Duration";
            this.tsmDuration.Click += new System.EventHandler(this.OnGroupByDurationClick);
            // 
            // tsmMilestones
            // 
            this.tsmMilestones.Name = "tsmMilestones";
            this.tsmMilestones.Size = new System.Drawing.Size(257, 22);
            this.tsmMilestones.Text = "Milestones";
            this.tsmMilestones.Click += new System.EventHandler(this.OnGroupByMilestonesClick);
            // 
            // tsmResource
            // 
            this.tsmResource.Name = "tsmResource";
            this.tsmResource.Size = new System.Drawing.Size(257, 22);
            this.tsmResource.Text = "Resource";
            this.tsmResource.Click += new System.EventHandler(this.OnGroupByResourceClick);
            // 
            // tsmStatus
            // 
            this.tsmStatus.Name = "tsmStatus";
            this.tsmStatus.Size = new System.Drawing.Size(257, 22);
            this.tsmStatus.Text = "Status";
            this.tsmStatus.Click += new System.EventHandler(this.OnGroupByStatusClick);
            // 
            // tsmConstraintType
            // 
            this.tsmConstraintType.Name = "tsmConstraintType";
            this.tsmConstraintType.Size = new System.Drawing.Size(257, 22);
            this.tsmConstraintType.Text = "Constraint Type";
            this.tsmConstraintType.Click += new System.EventHandler(this.OnGroupByConstraintTypeClick);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(254, 6);
            // 
            // tsmClearGroup
            // 
            this.tsmClearGroup.Name = "tsmClearGroup";
            this.tsmClearGroup.Size = new System.Drawing.Size(257, 22);
            this.tsmClearGroup.Text = "Clear Group";
            this.tsmClearGroup.Click += new System.EventHandler(this.OnClearGroupClick);
            // 
            // tsmNewGroupBy
            // 
            this.tsmNewGroupBy.Name = "tsmNewGroupBy";
            this.tsmNewGroupBy.Size = new System.Drawing.Size(257, 22);
            this.tsmNewGroupBy.Text = "New Group By";
            this.tsmNewGroupBy.Click += new System.EventHandler(this.OnNewGroupByClick);
            // 
            // tsmMaintainHierarchy
            // 
            this.tsmMaintainHierarchy.CheckOnClick = true;
            this.tsmMaintainHierarchy.Name = "tsmMaintainHierarchy";
            this.tsmMaintainHierarchy.Size = new System.Drawing.Size(257, 22);
            this.tsmMaintainHierarchy.Text = "Maintain Hierarchy";
            this.tsmMaintainHierarchy.Click += new System.EventHandler(this.OnMaintainHierarchyClick);
            // 
            // tsdFilter
            // 
            this.tsdFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsdFilter.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmNoFilter,
            this.tsmCompletedTasksFilter,
            this.tsmDateRangeFilter,
            this.tsmIncompleteTasksFilter,
            this.tsmLateTasksFilter,
            this.tsmMilestonesFilter,
            this.tsmSummaryTasksFilter,
            this.tsmDurationOnlyTasksFilter,
            this.tsmUsingResourceFilter,
            this.toolStripSeparator13,
            this.tsmAdvancedFilter,
            this.tsmMoreFilters,
            this.tsmShowRelatedSummaryRows});

            this.tsdFilter.Image = ((System.Drawing.Image)(resources.GetObject("tsdFilter.Image")));
            this.tsdFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsdFilter.Name = "tsdFilter";
            this.tsdFilter.Size = new System.Drawing.Size(29, 20);
            // 
            // tsmNoFilter
            // 
            this.tsmNoFilter.Name = "tsmNoFilter";
            this.tsmNoFilter.Size = new System.Drawing.Size(230, 22);
            this.tsmNoFilter.Text = "No Filter";
            this.tsmNoFilter.Click += new System.EventHandler(this.OnNoFilterClick);
            // 
            // tsmCompletedTasksFilter
            // 
            this.tsmCompletedTasksFilter.Name = "tsmCompletedTasksFilter";
            this.tsmCompletedTasksFilter.Size = new System.Drawing.Size(230, 22);
            this.tsmCompletedTasksFilter.Text = "Completed Tasks";
            this.tsmCompletedTasksFilter.Click += new System.EventHandler(this.OnCompletedTasksFilterClick);
            // 
            // tsmDateRangeFilter
            // 
            this.tsmDateRangeFilter.Name = "tsmDateRangeFilter";
            this.tsmDateRangeFilter.Size = new System.Drawing.Size(230, 22);
            this.tsmDateRangeFilter.Text = "Date Range...";
            this.tsmDateRangeFilter.Click += new System.EventHandler(this.OnDateRangeFilterClick);
            // 
            // tsmIncompleteTasksFilter
            // 
            this.tsmIncompleteTasksFilter.Name = "tsmIncompleteTasksFilter";
            this.tsmIncompleteTasksFilter.Size = new System.Drawing.Size(230, 22);
            this.tsmIncompleteTasksFilter.Text = "Incomplete Tasks";
            this.tsmIncompleteTasksFilter.Click += new System.EventHandler(this.OnIncompleteTasksFilterClick);
            // 
            // tsmLateTasksFilter
            // 
            this.tsmLateTasksFilter.Name = "tsmLateTasksFilter";
            this.tsmLateTasksFilter.Size = new System.Drawing.Size(230, 22);
            this.tsmLateTasksFilter.Text = "Late Tasks";
            this.tsmLateTasksFilter.Click += new System.EventHandler(this.OnLateTasksFilterClick);
            // 
            // tsmMilestonesFilter
            // 
            this.tsmMilestonesFilter.Name = "tsmMilestonesFilter";
            this.tsmMilestonesFilter.Size = new System.Drawing.Size(230, 22);
            this.tsmMilestonesFilter.Text = "Milestones";
            this.tsmMilestonesFilter.Click += new System.EventHandler(this.OnMilestonesFilterClick);
            // 
            // tsmSummaryTasksFilter
            // 
            this.tsmSummaryTasksFilter.Name = "tsmSummaryTasksFilter";
            this.tsmSummaryTasksFilter.Size = new System.Drawing.Size(230, 22);
            this.tsmSummaryTasksFilter.Text = "Summary Tasks";
            this.tsmSummaryTasksFilter.Click += new System.EventHandler(this.OnSummaryTasksFilterClick);
            // 
            // tsmDurationOnlyTasksFilter
            // 
            this.tsmDurationOnlyTasksFilter.Name = "tsmDurationOnlyTasksFilter";
            this.tsmDurationOnlyTasksFilter.Size = new System.Drawing.Size(230, 22);
            this.tsmDurationOnlyTasksFilter.Text = "Task With Duration Only";
            this.tsmDurationOnlyTasksFilter.Click += new System.EventHandler(this.OnDurationOnlyTasksFilterClick);
            // 
            // tsmUsingResourceFilter
            // 
            this.tsmUsingResourceFilter.Name = "tsmUsingResourceFilter";
            this.tsmUsingResourceFilter.Size = new System.Drawing.Size(230, 22);
            this.tsmUsingResourceFilter.Text = "Using Resource";
            this.tsmUsingResourceFilter.Click += new System.EventHandler(this.OnUsingResourceFilterClick);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(227, 6);
            // 
            // tsmAdvancedFilter
            // 
            this.tsmAdvancedFilter.Name = "tsmAdvancedFilter";
            this.tsmAdvancedFilter.Size = new System.Drawing.Size(230, 22);
            this.tsmAdvancedFilter.Text = "Advanced Filter";
            this.tsmAdvancedFilter.Click += new System.EventHandler(this.OnAdvancedFilterClick);
            // 
            // tsmMoreFilters
            // 
            this.tsmMoreFilters.Name = "tsmMoreFilters";
            this.tsmMoreFilters.Size = new System.Drawing.Size(230, 22);
            this.tsmMoreFilters.Text = "More Filters...";
            this.tsmMoreFilters.Click += new System.EventHandler(this.OnMoreFiltersClick);
            // 
            // tsmShowRelatedSummaryRows
            // 
            this.tsmShowRelatedSummaryRows.CheckOnClick = true;
            this.tsmShowRelatedSummaryRows.Name = "tsmShowRelatedSummaryRows";
            this.tsmShowRelatedSummaryRows.Size = new System.Drawing.Size(230, 22);
            this.tsmShowRelatedSummaryRows.Text = "Show Related Summary Rows";
            this.tsmShowRelatedSummaryRows.Click += new System.EventHandler(this.OnShowRelatedSummaryRowsClick);
            // 
            // tsdSort
            // 
            this.tsdSort.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsdSort.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmSortByName,
            this.tsmSortByStartDate,
            this.tsmSortByFinishDate,
            this.tsmSortByDuration,
            this.toolStripSeparator14,
            this.tsmRemoveSort,
            this.tsmSortBy});

            this.tsdSort.Image = ((System.Drawing.Image)(resources.GetObject("tsdSort.Image")));
            this.tsdSort.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsdSort.Name = "tsdSort";
            this.tsdSort.Size = new System.Drawing.Size(29, 20);
            this.tsdSort.Text = "toolStripDropDownButton1";
            // 
            // tsmSortByName
            // 
            this.tsmSortByName.Name = "tsmSortByName";
            this.tsmSortByName.Size = new System.Drawing.Size(148, 22);
            this.tsmSortByName.Text = "By Name";
            this.tsmSortByName.Click += new System.EventHandler(this.OnSortByNameClick);
            // 
            // tsmSortByStartDate
            // 
            this.tsmSortByStartDate.Name = "tsmSortByStartDate";
            this.tsmSortByStartDate.Size = new System.Drawing.Size(148, 22);
            this.tsmSortByStartDate.Text = "By Start Date";
            this.tsmSortByStartDate.Click += new System.EventHandler(this.OnSortByStartDateClick);
            // 
            // tsmSortByFinishDate
            // 
            this.tsmSortByFinishDate.Name = "tsmSortByFinishDate";
            this.tsmSortByFinishDate.Size = new System.Drawing.Size(148, 22);
            this.tsmSortByFinishDate.Text = "By Finish Date";
            this.tsmSortByFinishDate.Click += new System.EventHandler(this.OnSortByFinishDateClick);
            // 
            // tsmSortByDuration
            // 
            this.tsmSortByDuration.Name = "tsmSortByDuration";
            this.tsmSortByDuration.Size = new System.Drawing.Size(148, 22);
            this.tsmSortByDuration.Text = "By Duration";
            this.tsmSortByDuration.Click += new System.EventHandler(this.OnSortByDurationClick);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new System.Drawing.Size(145, 6);
            // 
            // tsmRemoveSort
            // 
            this.tsmRemoveSort.Name = "tsmRemoveSort";
            this.tsmRemoveSort.Size = new System.Drawing.Size(148, 22);
            this.tsmRemoveSort.Text = "Remove Sort";
            this.tsmRemoveSort.Click += new System.EventHandler(this.OnRemoveSortClick);
            // 
            // tsmSortBy
            // 
            this.tsmSortBy.Image = ((System.Drawing.Image)(resources.GetObject("tsmSortBy.Image")));
            this.tsmSortBy.Name = "tsmSortBy";
            this.tsmSortBy.Size = new System.Drawing.Size(148, 22);
            this.tsmSortBy.Text = "Sort By...";
            this.tsmSortBy.Click += new System.EventHandler(this.OnSortByClick);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbProjectInfo
            // 
            this.tsbProjectInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbProjectInfo.Image = ((System.Drawing.Image)(resources.GetObject("tsbProjectInfo.Image")));
            this.tsbProjectInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbProjectInfo.Name = "tsbProjectInfo";
            this.tsbProjectInfo.Size = new System.Drawing.Size(23, 20);
            this.tsbProjectInfo.Text = "Project Information";
            this.tsbProjectInfo.Click += new System.EventHandler(this.OnProjectInfoClick);
            // 
            // tsbWorkingTime
            // 
            this.tsbWorkingTime.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbWorkingTime.Image = ((System.Drawing.Image)(resources.GetObject("tsbWorkingTime.Image")));
            this.tsbWorkingTime.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbWorkingTime.Name = "tsbWorkingTime";
            this.tsbWorkingTime.Size = new System.Drawing.Size(23, 20);
            this.tsbWorkingTime.Text = "Change Working Time";
            this.tsbWorkingTime.Click += new System.EventHandler(this.OnWorkingTimeClick);
            // 
            // tsbProgressLine
            // 
            this.tsbProgressLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbProgressLine.Image = ((System.Drawing.Image)(resources.GetObject("tsbProgressLine.Image")));
            this.tsbProgressLine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbProgressLine.Name = "tsbProgressLine";
            this.tsbProgressLine.Size = new System.Drawing.Size(23, 20);
            this.tsbProgressLine.Text = "Progress Line";
            this.tsbProgressLine.Click += new System.EventHandler(this.OnProgressLineClick);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbResources
            // 
            this.tsbResources.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            
            this.tsbResources.Image = ((System.Drawing.Image)(resources.GetObject("tsbResources.Image")));
            this.tsbResources.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbResources.Name = "tsbResources";
            this.tsbResources.Size = new System.Drawing.Size(23, 20);
            this.tsbResources.Text = "Project Resources";
            this.tsbResources.Click += new System.EventHandler(this.OnResourcesClick);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbTimescale
            // 
            this.tsbTimescale.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbTimescale.Image = ((System.Drawing.Image)(resources.GetObject("tsbTimescale.Image")));
            this.tsbTimescale.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbTimescale.Name = "tsbTimescale";
            this.tsbTimescale.Size = new System.Drawing.Size(23, 20);
            this.tsbTimescale.Text = "Timescale";
            this.tsbTimescale.Click += new System.EventHandler(this.OnTimescaleClick);
            // 
            // tsbBarStyles
            // 
            this.tsbBarStyles.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbBarStyles.Image = ((System.Drawing.Image)(resources.GetObject("tsbBarStyles.Image")));
            this.tsbBarStyles.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbBarStyles.Name = "tsbBarStyles";
            this.tsbBarStyles.Size = new System.Drawing.Size(23, 20);
            this.tsbBarStyles.Text = "Bar Styles";
            this.tsbBarStyles.Click += new System.EventHandler(this.OnBarStylesClick);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbScrollToTask
            // 
            this.tsbScrollToTask.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbScrollToTask.Image = ((System.Drawing.Image)(resources.GetObject("tsbScrollToTask.Image")));
            this.tsbScrollToTask.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbScrollToTask.Name = "tsbScrollToTask";
            this.tsbScrollToTask.Size = new System.Drawing.Size(23, 20);
            this.tsbScrollToTask.Text = "Scroll to Task";
            this.tsbScrollToTask.Click += new System.EventHandler(this.OnScrollToTaskClick);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(6, 25);
            // 
            // ddbZoom
            // 
            this.ddbZoom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ddbZoom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem,
            this.tsmZoomIn,
            this.toolStripSeparator9,
            this.tsmZoomDialog});

            this.ddbZoom.Image = ((System.Drawing.Image)(resources.GetObject("ddbZoom.Image")));
            this.ddbZoom.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ddbZoom.Name = "ddbZoom";
            this.ddbZoom.Size = new System.Drawing.Size(29, 20);
            this.ddbZoom.Text = "Zoom...";
            // 
            // menuItem
            // 
            this.menuItem.Image = ((System.Drawing.Image)(resources.GetObject("tsmZoomOut.Image")));
            this.menuItem.Name = "tsmZoomOut";
            this.menuItem.Size = new System.Drawing.Size(129, 22);
            this.menuItem.Text = "Zoom Out";
            this.menuItem.Click += new System.EventHandler(this.zoomOutToolStripMenuItem_Click);
            // 
            // tsmZoomIn
            // 
            this.tsmZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("tsmZoomIn.Image")));
            this.tsmZoomIn.Name = "tsmZoomIn";
            this.tsmZoomIn.Size = new System.Drawing.Size(129, 22);
            this.tsmZoomIn.Text = "Zoom In";
            this.tsmZoomIn.Click += new System.EventHandler(this.zoomInToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(126, 6);
            // 
            // tsmZoomDialog
            // 
            this.tsmZoomDialog.Image = ((System.Drawing.Image)(resources.GetObject("tsmZoomDialog.Image")));
            this.tsmZoomDialog.Name = "tsmZoomDialog";
            this.tsmZoomDialog.Size = new System.Drawing.Size(129, 22);
            this.tsmZoomDialog.Text = "Zoom";
            this.tsmZoomDialog.Click += new System.EventHandler(this.zoomDlgButton_Click);
            // 
            // tsbZoomEntireProject
            // 
            this.tsbZoomEntireProject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbZoomEntireProject.Image = ((System.Drawing.Image)(resources.GetObject("tsbZoomEntireProject.Image")));
            this.tsbZoomEntireProject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbZoomEntireProject.Name = "tsbZoomEntireProject";
            this.tsbZoomEntireProject.Size = new System.Drawing.Size(23, 20);
            this.tsbZoomEntireProject.Text = "Zoom Entire Project";
            this.tsbZoomEntireProject.Click += new System.EventHandler(this.OnZoomEntireProjectClick);
            // 
            // tsbZoomSelectedTask
            // 
            this.tsbZoomSelectedTask.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.tsbZoomSelectedTask.Image = ((System.Drawing.Image)(resources.GetObject("tsbZoomSelectedTask.Image")));
            this.tsbZoomSelectedTask.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbZoomSelectedTask.Name = "tsbZoomSelectedTask";
            this.tsbZoomSelectedTask.Size = new System.Drawing.Size(23, 20);
            this.tsbZoomSelectedTask.Text = "Zoom Selected Task";
            this.tsbZoomSelectedTask.Click += new System.EventHandler(this.OnZoomSelectedTaskClick);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(6, 6);
            // 
            // printButton
            // 
            this.printButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            this.printButton.Image = ((System.Drawing.Image)(resources.GetObject("tsbPrint.Image")));
            this.printButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.printButton.Name = "tsbPrint";
            this.printButton.Size = new System.Drawing.Size(23, 20);
            this.printButton.Text = "toolStripButton1";
            this.printButton.Click += new System.EventHandler(this.OnPrintClick);
            // 
            // splitter
            // 
            this.splitter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))),
                                                                     ((int)(((byte)(160)))),
                                                                     ((int)(((byte)(180)))));
            this.splitter.Location = new System.Drawing.Point(216, 26);
            this.splitter.MinExtra = 80;
            this.splitter.MinSize = 80;
            this.splitter.Name = "_splitter";
            this.splitter.Size = new System.Drawing.Size(4, 265);
            this.splitter.TabIndex = 2;
            this.splitter.TabStop = false;
            this.splitter.SplitterMoving += new SplitterEventHandler(this.OnSplitterMoving);
            this.splitter.SplitterMoved += new SplitterEventHandler(this.OnSplitterMoved);
            this.splitter.Layout += new LayoutEventHandler(this.OnSplitterLayout);
            // 
            // toolbarLabel
            // 
            this.toolbarLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.toolbarLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolbarLabel.Location = new System.Drawing.Point(0, 25);
            this.toolbarLabel.Name = "_borderLabel";
            this.toolbarLabel.Size = new System.Drawing.Size(457, 1);
            this.toolbarLabel.TabIndex = 4;
            // 
            // chartContextMenu
            // 
            this.chartContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmTimescale,
            this.cmZoom,
            this.cmTaskInfo,
            this.cmLinkInfo,
            this.cmWorkingTime,
            this.cmBarStyles,
            this.cmLayout,
            this.chartSep1,
            this.cmProgressLine,
            this.cmSplitTask});
            this.chartContextMenu.Name = "chartContextMenu";
            this.chartContextMenu.Size = new System.Drawing.Size(194, 208);
            this.chartContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnChartContextMenuOpening);
            // 
            // cmTimescale
            // 
            this.cmTimescale.Image = ((System.Drawing.Image)(resources.GetObject("cmTimescale.Image")));
            this.cmTimescale.Name = "cmTimescale";
            this.cmTimescale.Size = new System.Drawing.Size(193, 22);
            this.cmTimescale.Text = "Timescale";
            this.cmTimescale.Click += new System.EventHandler(this.OnTimescaleClick);
            // 
            // cmZoom
            // 
            this.cmZoom.Image = ((System.Drawing.Image)(resources.GetObject("cmZoom.Image")));
            this.cmZoom.Name = "cmZoom";
            this.cmZoom.Size = new System.Drawing.Size(193, 22);
            this.cmZoom.Text = "Zoom...";
            this.cmZoom.Click += new System.EventHandler(this.OnZoomMenuClick);
            // 
            // cmTaskInfo
            // 
            this.cmTaskInfo.Image = ((System.Drawing.Image)(resources.GetObject("cmTaskInfo.Image")));
            this.cmTaskInfo.Name = "cmTaskInfo";
            this.cmTaskInfo.Size = new System.Drawing.Size(193, 22);
            this.cmTaskInfo.Text = "Task Information";
            this.cmTaskInfo.Click += new System.EventHandler(this.OnTaskInfoClick);
            // 
            // cmLinkInfo
            // 
            this.cmLinkInfo.Image = ((System.Drawing.Image)(resources.GetObject("cmLinkInfo.Image")));
            this.cmLinkInfo.Name = "cmLinkInfo";
            this.cmLinkInfo.Size = new System.Drawing.Size(193, 22);
            this.cmLinkInfo.Text = "Link Information";
            this.cmLinkInfo.Click += new System.EventHandler(this.OnLinkInfoClick);
            // 
            // cmWorkingTime
            // 
            this.cmWorkingTime.Image = ((System.Drawing.Image)(resources.GetObject("cmWorkingTime.Image")));
            this.cmWorkingTime.Name = "cmWorkingTime";
            this.cmWorkingTime.Size = new System.Drawing.Size(193, 22);
            this.cmWorkingTime.Text = "Change Working Time";
            this.cmWorkingTime.Click += new System.EventHandler(this.OnWorkingTimeClick);
            // 
            // cmBarStyles
            // 
            this.cmBarStyles.Image = ((System.Drawing.Image)(resources.GetObject("cmBarStyles.Image")));
            this.cmBarStyles.Name = "cmBarStyles";
            this.cmBarStyles.Size = new System.Drawing.Size(193, 22);
            this.cmBarStyles.Text = "Bar Styles";
            this.cmBarStyles.Click += new System.EventHandler(this.OnChartBarStylesClick);
            // 
            // cmLayout
            // 
            this.cmLayout.Image = ((System.Drawing.Image)(resources.GetObject("cmLayout.Image")));
            this.cmLayout.Name = "cmLayout";
            this.cmLayout.Size = new System.Drawing.Size(193, 22);
            this.cmLayout.Text = "Layout";
            this.cmLayout.Click += new System.EventHandler(this.OnLayoutClick);
            // 
            // chartSep1
            // 
            this.chartSep1.Name = "chartSep1";
            this.chartSep1.Size = new System.Drawing.Size(190, 6);
            // 
            // cmProgressLine
            // 
            this.cmProgressLine.Image = ((System.Drawing.Image)(resources.GetObject("cmProgressLine.Image")));
            this.cmProgressLine.Name = "cmProgressLine";
            this.cmProgressLine.Size = new System.Drawing.Size(193, 22);
            this.cmProgressLine.Text = "Progress Line";
            this.cmProgressLine.Click += new System.EventHandler(this.OnProgressLineClick);
            // 
            // cmSplitTask
            // 
            this.cmSplitTask.Image = ((System.Drawing.Image)(resources.GetObject("cmSplitTask.Image")));
            this.cmSplitTask.Name = "cmSplitTask";
            this.cmSplitTask.Size = new System.Drawing.Size(193, 22);
            this.cmSplitTask.Text = "Split task";
            this.cmSplitTask.Click += new System.EventHandler(this.ZoomIn2);
            // 
            // gridContextMenu
            // 
            this.gridContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.gmGridColumns,
            this.gmTaskInfo,
            this.gmFieldStyles,
            this.gmSep1,
            this.gmAddBlankRow,
            this.gmAddTask,
            this.gmAddSummaryTask,
            this.gmDeleteTask,
            this.gmSep2,
            this.gmScrollToTask,
            this.gmMoveUp,
            this.gmMoveDown});
            this.gridContextMenu.Name = "taskContextMenu";
            this.gridContextMenu.Size = new System.Drawing.Size(178, 236);
            this.gridContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnTaskContextMenuOpening);
            // 
            // gmGridColumns
            // 
            this.gmGridColumns.Image = ((System.Drawing.Image)(resources.GetObject("gmGridColumns.Image")));
            this.gmGridColumns.Name = "gmGridColumns";
            this.gmGridColumns.Size = new System.Drawing.Size(177, 22);
            this.gmGridColumns.Text = "Columns";
            this.gmGridColumns.Click += new System.EventHandler(this.OnGridColumnsClick);
            // 
            // gmTaskInfo
            // 
            this.gmTaskInfo.Image = ((System.Drawing.Image)(resources.GetObject("gmTaskInfo.Image")));
            this.gmTaskInfo.Name = "gmTaskInfo";
            this.gmTaskInfo.Size = new System.Drawing.Size(177, 22);
            this.gmTaskInfo.Text = "Task Information";
            this.gmTaskInfo.Click += new System.EventHandler(this.OnTaskInfoClick);
            // 
            // gmFieldStyles
            // 
            this.gmFieldStyles.Image = ((System.Drawing.Image)(resources.GetObject("gmFieldStyles.Image")));
            this.gmFieldStyles.Name = "gmFieldStyles";
            this.gmFieldStyles.Size = new System.Drawing.Size(177, 22);
            this.gmFieldStyles.Text = "Field Styles...";
            this.gmFieldStyles.Click += new System.EventHandler(this.OnFieldStylesClick);
            // 
            // gmSep1
            // 
            this.gmSep1.Name = "gmSep1";
            this.gmSep1.Size = new System.Drawing.Size(174, 6);
            // 
            // gmAddBlankRow
            // 
            this.gmAddBlankRow.Image = ((System.Drawing.Image)(resources.GetObject("gmAddBlankRow.Image")));
            this.gmAddBlankRow.Name = "gmAddBlankRow";
            this.gmAddBlankRow.Size = new System.Drawing.Size(177, 22);
            this.gmAddBlankRow.Text = "Add Blank Row";
            this.gmAddBlankRow.Click += new System.EventHandler(this.OutdentSelectedTask);
            // 
            // gmAddTask
            // 
            this.gmAddTask.Image = ((System.Drawing.Image)(resources.GetObject("gmAddTask.Image")));
            this.gmAddTask.Name = "gmAddTask";
            this.gmAddTask.Size = new System.Drawing.Size(177, 22);
            this.gmAddTask.Text = "Add Task";
            this.gmAddTask.Click += new System.EventHandler(this.IndentSelectedTask);
            // 
            // gmAddSummaryTask
            // 
            this.gmAddSummaryTask.Image = ((System.Drawing.Image)(resources.GetObject("gmAddSummaryTask.Image")));
            this.gmAddSummaryTask.Name = "gmAddSummaryTask";
            this.gmAddSummaryTask.Size = new System.Drawing.Size(177, 22);
            this.gmAddSummaryTask.Text = "Add Summary Task";
            this.gmAddSummaryTask.Click += new System.EventHandler(this.InsertTaskBelow);
            // 
            // gmDeleteTask
            // 
            this.gmDeleteTask.Image = ((System.Drawing.Image)(resources.GetObject("gmDeleteTask.Image")));
            this.gmDeleteTask.Name = "gmDeleteTask";
            this.gmDeleteTask.Size = new System.Drawing.Size(177, 22);
            this.gmDeleteTask.Text = "Delete Task";
            this.gmDeleteTask.Click += new System.EventHandler(this.DeleteSelectedTasks);
            // 
            // gmSep2
            // 
            this.gmSep2.Name = "gmSep2";
            this.gmSep2.Size = new System.Drawing.Size(174, 6);
            // 
            // gmScrollToTask
            // 
            this.gmScrollToTask.Image = ((System.Drawing.Image)(resources.GetObject("gmScrollToTask.Image")));
            this.gmScrollToTask.Name = "gmScrollToTask";
            this.gmScrollToTask.Size = new System.Drawing.Size(177, 22);
            this.gmScrollToTask.Text = "Scroll to Task";
            this.gmScrollToTask.Click += new System.EventHandler(this.OnScrollToTaskClick);
            // 
            // gmMoveUp
            // 
            this.gmMoveUp.Image = ((System.Drawing.Image)(resources.GetObject("gmMoveUp.Image")));
            this.gmMoveUp.Name = "gmMoveUp";
            this.gmMoveUp.Size = new System.Drawing.Size(177, 22);
            this.gmMoveUp.Text = "Move Up";
            this.gmMoveUp.Click += new System.EventHandler(this.PromoteSelectedTasks);
            // 
            // gmMoveDown
            // 
            this.gmMoveDown.Image = ((System.Drawing.Image)(resources.GetObject("gmMoveDown.Image")));
            this.gmMoveDown.Name = "gmMoveDown";
            this.gmMoveDown.Size = new System.Drawing.Size(177, 22);
            this.gmMoveDown.Text = "Move Down";
            this.gmMoveDown.Click += new System.EventHandler(this.OnMoveTaskDownClick);
            // 
            // chartGrid
            // 
            this.chartGrid.AllowEditing = false;
            this.chartGrid.AutoGenerateColumns = false;
            this.chartGrid.BorderStyle = C1.Win.BrateTra.Util.BaseControls.BorderStyleEnum.None;
            this.chartGrid.ColumnInfo = "1,0,0,0,0,95,Columns:0{AllowEditing:False;}\t";
            this.chartGrid.ContextMenuStrip = this.chartContextMenu;
            this.chartGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartGrid.DrawMode = C1.Win.BrateTra.DrawModeEnum.OwnerDraw;
            this.chartGrid.ExtendLastCol = true;
            this.chartGrid.FocusRect = C1.Win.BrateTra.FocusRectEnum.None;
            this.chartGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.chartGrid.Location = new System.Drawing.Point(220, 26);
            this.chartGrid.Name = "_chart";
            this.chartGrid.Rows.DefaultSize = 19;
            this.chartGrid.ScrollOptions = C1.Win.BrateTra.ScrollFlags.DelayedScroll;
            this.chartGrid.Size = new System.Drawing.Size(237, 265);
            this.chartGrid.StyleInfo = resources.GetString("_chart.StyleInfo");
            this.chartGrid.TabIndex = 3;
            this.chartGrid.TabStop = false;
            this.chartGrid.AfterScroll += new RangeEventHandler(this.OnGridAfterScroll);
            this.chartGrid.AfterSelChange += new RangeEventHandler(this.OnGridAfterSelChange);
            this.chartGrid.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnPreviewKeyDown);
            // 
            // gridView
            // 
            this.gridView.AllowDragging = C1.Win.BrateTra.AllowDraggingEnum.Both;
            this.gridView.AllowFreezing = C1.Win.BrateTra.AllowFreezingEnum.Columns;
            this.gridView.AllowMerging = C1.Win.BrateTra.AllowMergingEnum.FixedOnly;
            this.gridView.AllowResizing = C1.Win.BrateTra.AllowResizingEnum.Both;
            this.gridView.AllowSorting = C1.Win.BrateTra.AllowSortingEnum.None;
            this.gridView.BorderStyle = C1.Win.BrateTra.Util.BaseControls.BorderStyleEnum.None;
            this.gridView.ColumnInfo = "10,1,0,0,0,95,Columns:0{AllowMerging:True;}\t1{AllowMerging:True;}\t2{AllowMerging:True;}\t3{AllowMerging:True;}\t";
            this.gridView.ContextMenuStrip = this.gridContextMenu;
            this.gridView.Dock = System.Windows.Forms.DockStyle.Left;
            this.gridView.DrawMode = C1.Win.BrateTra.DrawModeEnum.OwnerDraw;
            this.gridView.ExtendLastCol = true;
            this.gridView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.gridView.Location = new System.Drawing.Point(0, 26);
            this.gridView.Name = "_grid";
            this.gridView.Rows.DefaultSize = 19;
            this.gridView.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.gridView.ScrollOptions = C1.Win.BrateTra.ScrollFlags.DelayedScroll;
            this.gridView.ShowCellLabels = true;
            this.gridView.ShowErrors = true;
            this.gridView.Size = new System.Drawing.Size(216, 265);
            this.gridView.StyleInfo = resources.GetString("_grid.StyleInfo");
            this.gridView.TabIndex = 1;
            this.gridView.BeforeDragRow += new C1.Win.BrateTra.DragRowColEventHandler(this.OnGridBeforeDragRow);
            this.gridView.AfterResizeRow += new C1.Win.BrateTra.RowColEventHandler(this.OnGridAfterResizeRow);
            this.gridView.AfterScroll += new RangeEventHandler(this.OnGridAfterScroll);
            this.gridView.AfterSelChange += new RangeEventHandler(this.OnGridAfterSelChange);
            this.gridView.StartEdit += new C1.Win.BrateTra.RowColEventHandler(this.OnGridStartEdit);
            this.gridView.LeaveEdit += new C1.Win.BrateTra.RowColEventHandler(this.OnGridLeaveEdit);
            this.gridView.AfterAddRow += new C1.Win.BrateTra.RowColEventHandler(this.OnGridAfterAddDeleteRow);
            this.gridView.AfterDeleteRow += new C1.Win.BrateTra.RowColEventHandler(this.OnGridAfterAddDeleteRow);
            this.gridView.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnPreviewKeyDown);
            // 
            // RenvaLin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chartGrid);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.gridView);
            this.Controls.Add(this.toolbarLabel);
            this.Controls.Add(this.toolStrip);
            this.Name = "RenvaLin";
            this.Size = new System.Drawing.Size(457, 291);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.chartContextMenu.ResumeLayout(false);
            this.gridContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
			
		private ToolStrip toolStrip;
		private GanttGrid gridView;
		private Splitter splitter;
		private GanttChartGrid chartGrid;
		private ToolStripButton printButton;
		private ToolStripDropDownButton ddbZoom;
		private ToolStripMenuItem menuItem;
		private ToolStripMenuItem tsmZoomIn;
        private ToolStripSeparator toolStripSeparator9;
		private ToolStripMenuItem tsmZoomDialog;
        private ToolStripButton tsbZoomEntireProject;
		private ToolStripButton tsbZoomSelectedTask;
		private ToolStripSeparator toolStripSeparator10;
		private ToolStripButton tsbTimescale;
		private ToolStripButton tsbBarStyles;
		private ToolStripSeparator toolStripSeparator11;
		private ToolStripButton tsbResources;
		private Label toolbarLabel;
		private ContextMenuStrip chartContextMenu;
		private ToolStripMenuItem cmTimescale;
		private ToolStripMenuItem cmZoom;
		private ToolStripMenuItem cmTaskInfo;
		private ToolStripMenuItem cmLinkInfo;
		private ToolStripMenuItem cmWorkingTime;
		private ToolStripMenuItem cmBarStyles;
		private ContextMenuStrip gridContextMenu;
		private ToolStripMenuItem gmGridColumns;
		private ToolStripMenuItem gmTaskInfo;
		private ToolStripMenuItem gmFieldStyles;
		private ToolStripSeparator gmSep1;
		private ToolStripMenuItem gmAddBlankRow;
		private ToolStripMenuItem gmAddTask;
		private ToolStripMenuItem gmAddSummaryTask;
		private ToolStripMenuItem gmScrollToTask;
		private ToolStripSeparator gmSep2;
		private ToolStripMenuItem gmMoveUp;
		private ToolTip toolTip;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem gmMoveDown;
		private ToolStripMenuItem gmDeleteTask;
		private ToolStripMenuItem cmLayout;
	    private ToolStripSeparator toolStripSeparator7;
	    private ToolStripButton tsbMoveTaskUp;
	    private ToolStripButton tsbMoveTaskDown;
	    private ToolStripButton tsbTaskInfo;
	    private ToolStripButton tsbAddTask;
	    private ToolStripButton tsbAddBlankRow;
	    private ToolStripButton tsbDeleteTask;

	    private ToolStripSeparator chartSep1;
	    private ToolStripMenuItem cmProgressLine;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton tsbFieldStyles;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton tsbProjectInfo;
        private ToolStripButton tsbWorkingTime;
        private ToolStripButton tsbProgressLine;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton tsbGridColumns;
        private ToolStripButton tsbAddSummaryTask;
        private ToolStripButton tsbOutdentTask;
        private ToolStripButton tsbIndentTask;
        private ToolStripButton tsbInactive;
        private ToolStripButton projectSummaryButton;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripDropDownButton tsdGroupBy;
        private ToolStripMenuItem tsmTaskMode;
        private ToolStripMenuItem tsmTaskComplete;
        private ToolStripMenuItem tsmDuration;
        private ToolStripMenuItem tsmMilestones;
        private ToolStripMenuItem tsmResource;
        private ToolStripMenuItem tsmStatus;
        private ToolStripMenuItem tsmConstraintType;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripMenuItem tsmClearGroup;
        private ToolStripMenuItem tsmNewGroupBy;
        private ToolStripMenuItem tsmMaintainHierarchy;
        private ToolStripDropDownButton tsdFilter;
        private ToolStripMenuItem tsmNoFilter;
        private ToolStripMenuItem tsmCompletedTasksFilter;
        private ToolStripMenuItem tsmDateRangeFilter;
        private ToolStripMenuItem tsmIncompleteTasksFilter;
        private ToolStripMenuItem tsmLateTasksFilter;
        private ToolStripMenuItem tsmMilestonesFilter;
        private ToolStripMenuItem tsmSummaryTasksFilter;
        private ToolStripMenuItem tsmDurationOnlyTasksFilter;
        private ToolStripMenuItem tsmUsingResourceFilter;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripMenuItem tsmAdvancedFilter;
        private ToolStripMenuItem tsmMoreFilters;
        private ToolStripMenuItem tsmShowRelatedSummaryRows;
        private ToolStripDropDownButton tsdSort;
        private ToolStripMenuItem tsmSortByName;
        private ToolStripMenuItem tsmSortByStartDate;
        private ToolStripMenuItem tsmSortByFinishDate;
        private ToolStripMenuItem tsmSortByDuration;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripMenuItem tsmRemoveSort;
        private ToolStripMenuItem tsmSortBy;
        private ToolStripButton tsbUndo;
        private ToolStripButton tsbRedo;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripButton tsbSaveAsXml;
        private ToolStripButton toolbarButton;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripSeparator toolStripSeparator16;
        private ToolStripButton tsbSplitTask;
        private ToolStripMenuItem cmSplitTask;

    }   //end of class RenvaLin

}   //end of namespace C1.Win.RenvaLin
