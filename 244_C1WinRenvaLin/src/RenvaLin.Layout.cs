/*
 * Builds the control's toolbar, context menus and a side-by-side grid and chart, with toolbar and
 * menu items sharing the same click handlers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using C1.Win.BrateTra;
using C1.Win.MisaVia;
using C1.Win.C1SuperTooltip;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	// creates and lays out the child controls, tool strip and context menus
	//
	partial class RenvaLin
	{
		/// <summary>
		/// The chart is added first, so it fills whatever space is left after the toolbar, border,
		/// grid and splitter dock.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RenvaLin));

			this._toolStrip = new System.Windows.Forms.ToolStrip();
			this.tsbLoadFromXml = new System.Windows.Forms.ToolStripButton();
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
			this.tsbShowProjectSummary = new System.Windows.Forms.ToolStripButton();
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
			this.tsmZoomOut = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmZoomIn = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.tsmZoomDialog = new System.Windows.Forms.ToolStripMenuItem();
			this.tsbZoomEntireProject = new System.Windows.Forms.ToolStripButton();
			this.tsbZoomSelectedTask = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbPrint = new System.Windows.Forms.ToolStripButton();
			this._splitter = new System.Windows.Forms.Splitter();
			this._borderLabel = new System.Windows.Forms.Label();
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
			this.chartToolTip = new System.Windows.Forms.ToolTip(this.components);
			this._chart = new C1.Win.RenvaLin.ChartView();
			this._grid = new C1.Win.RenvaLin.GridView();
			this._toolStrip.SuspendLayout();
			this.chartContextMenu.SuspendLayout();
			this.gridContextMenu.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._chart)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._grid)).BeginInit();
			this.SuspendLayout();

			// _toolStrip
			this._toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.tsbLoadFromXml,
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
				this.tsbShowProjectSummary,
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
				this.tsbPrint});
			this._toolStrip.Location = new System.Drawing.Point(0, 0);
			this._toolStrip.Name = "_toolStrip";
			this._toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this._toolStrip.Size = new System.Drawing.Size(457, 25);
			this._toolStrip.TabIndex = 0;
			this._toolStrip.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Children_PreviewKeyDown);

			// tsbLoadFromXml
			this.tsbLoadFromXml.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbLoadFromXml.Image = (System.Drawing.Image)resources.GetObject("tsbLoadFromXml.Image");
			this.tsbLoadFromXml.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbLoadFromXml.Name = "tsbLoadFromXml";
			this.tsbLoadFromXml.Size = new System.Drawing.Size(23, 22);
			this.tsbLoadFromXml.Text = "Load From XML File";
			this.tsbLoadFromXml.Click += new System.EventHandler(this.tsbOpen_Click);
			// tsbSaveAsXml
			this.tsbSaveAsXml.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbSaveAsXml.Image = (System.Drawing.Image)resources.GetObject("tsbSaveAsXml.Image");
			this.tsbSaveAsXml.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbSaveAsXml.Name = "tsbSaveAsXml";
			this.tsbSaveAsXml.Size = new System.Drawing.Size(23, 22);
			this.tsbSaveAsXml.Text = "Save As XML File";
			this.tsbSaveAsXml.Click += new System.EventHandler(this.tsbSave_Click);
			// toolStripSeparator15
			this.toolStripSeparator15.Name = "toolStripSeparator15";
			this.toolStripSeparator15.Size = new System.Drawing.Size(6, 25);
			// tsbUndo
			this.tsbUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbUndo.Enabled = false;
			this.tsbUndo.Image = (System.Drawing.Image)resources.GetObject("tsbUndo.Image");
			this.tsbUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbUndo.Name = "tsbUndo";
			this.tsbUndo.Size = new System.Drawing.Size(23, 22);
			this.tsbUndo.Text = "Undo";
			this.tsbUndo.Click += new System.EventHandler(this.tsbUndo_Click);
			// tsbRedo
			this.tsbRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbRedo.Enabled = false;
			this.tsbRedo.Image = (System.Drawing.Image)resources.GetObject("tsbRedo.Image");
			this.tsbRedo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbRedo.Name = "tsbRedo";
			this.tsbRedo.Size = new System.Drawing.Size(23, 22);
			this.tsbRedo.Text = "Redo";
			this.tsbRedo.Click += new System.EventHandler(this.tsbRedo_Click);
			// toolStripSeparator4
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// tsbGridColumns
			this.tsbGridColumns.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbGridColumns.Image = (System.Drawing.Image)resources.GetObject("tsbGridColumns.Image");
			this.tsbGridColumns.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbGridColumns.Name = "tsbGridColumns";
			this.tsbGridColumns.Size = new System.Drawing.Size(23, 22);
			this.tsbGridColumns.Text = "Grid Columns";
			this.tsbGridColumns.Click += new System.EventHandler(this.tsbColumns_Click);
			// toolStripSeparator8
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
			// tsbMoveTaskUp
			this.tsbMoveTaskUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbMoveTaskUp.Image = (System.Drawing.Image)resources.GetObject("tsbMoveTaskUp.Image");
			this.tsbMoveTaskUp.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbMoveTaskUp.Name = "tsbMoveTaskUp";
			this.tsbMoveTaskUp.Size = new System.Drawing.Size(23, 22);
			this.tsbMoveTaskUp.Text = "Move Task Up";
			this.tsbMoveTaskUp.Click += new System.EventHandler(this.tsbMoveUp_Click);
			// tsbMoveTaskDown
			this.tsbMoveTaskDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbMoveTaskDown.Image = (System.Drawing.Image)resources.GetObject("tsbMoveTaskDown.Image");
			this.tsbMoveTaskDown.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbMoveTaskDown.Name = "tsbMoveTaskDown";
			this.tsbMoveTaskDown.Size = new System.Drawing.Size(23, 22);
			this.tsbMoveTaskDown.Text = "Move Task Down";
			this.tsbMoveTaskDown.Click += new System.EventHandler(this.tsbMoveDown_Click);
			// toolStripSeparator7
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
			// tsbTaskInfo
			this.tsbTaskInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbTaskInfo.Image = (System.Drawing.Image)resources.GetObject("tsbTaskInfo.Image");
			this.tsbTaskInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbTaskInfo.Name = "tsbTaskInfo";
			this.tsbTaskInfo.Size = new System.Drawing.Size(23, 22);
			this.tsbTaskInfo.Text = "Task Information";
			this.tsbTaskInfo.Click += new System.EventHandler(this.tsbTaskInfo_Click);
			// toolStripSeparator16
			this.toolStripSeparator16.Name = "toolStripSeparator16";
			this.toolStripSeparator16.Size = new System.Drawing.Size(6, 25);
			// tsbFieldStyles
			this.tsbFieldStyles.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbFieldStyles.Image = (System.Drawing.Image)resources.GetObject("tsbFieldStyles.Image");
			this.tsbFieldStyles.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbFieldStyles.Name = "tsbFieldStyles";
			this.tsbFieldStyles.Size = new System.Drawing.Size(23, 22);
			this.tsbFieldStyles.Text = "Field Styles";
			this.tsbFieldStyles.Click += new System.EventHandler(this.tsbFieldStyles_Click);
			// toolStripSeparator2
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// tsbAddTask
			this.tsbAddTask.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbAddTask.Image = (System.Drawing.Image)resources.GetObject("tsbAddTask.Image");
			this.tsbAddTask.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbAddTask.Name = "tsbAddTask";
			this.tsbAddTask.Size = new System.Drawing.Size(23, 22);
			this.tsbAddTask.Text = "Add Task";
			this.tsbAddTask.Click += new System.EventHandler(this.tsbAddTask_Click);
			// tsbAddSummaryTask
			this.tsbAddSummaryTask.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbAddSummaryTask.Image = (System.Drawing.Image)resources.GetObject("tsbAddSummaryTask.Image");
			this.tsbAddSummaryTask.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbAddSummaryTask.Name = "tsbAddSummaryTask";
			this.tsbAddSummaryTask.Size = new System.Drawing.Size(23, 22);
			this.tsbAddSummaryTask.Click += new System.EventHandler(this.tsbAddSummaryTask_Click);
			// tsbInactive
			this.tsbInactive.CheckOnClick = true;
			this.tsbInactive.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbInactive.Image = (System.Drawing.Image)resources.GetObject("tsbInactive.Image");
			this.tsbInactive.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbInactive.Name = "tsbInactive";
			this.tsbInactive.Size = new System.Drawing.Size(23, 22);
			this.tsbInactive.Text = "Inactive";
			this.tsbInactive.Click += new System.EventHandler(this.tsbInactive_Click);
			// tsbSplitTask
			this.tsbSplitTask.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbSplitTask.Image = (System.Drawing.Image)resources.GetObject("tsbSplitTask.Image");
			this.tsbSplitTask.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbSplitTask.Name = "tsbSplitTask";
			this.tsbSplitTask.Size = new System.Drawing.Size(23, 22);
			this.tsbSplitTask.Text = "Split task";
			this.tsbSplitTask.Click += new System.EventHandler(this.tsbSplitTask_Click);
			// tsbAddBlankRow
			this.tsbAddBlankRow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbAddBlankRow.Image = (System.Drawing.Image)resources.GetObject("tsbAddBlankRow.Image");
			this.tsbAddBlankRow.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbAddBlankRow.Name = "tsbAddBlankRow";
			this.tsbAddBlankRow.Size = new System.Drawing.Size(23, 22);
			this.tsbAddBlankRow.Text = "Add Blank Row";
			this.tsbAddBlankRow.Click += new System.EventHandler(this.tsbAddBlankRow_Click);
			// tsbDeleteTask
			this.tsbDeleteTask.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbDeleteTask.Image = (System.Drawing.Image)resources.GetObject("tsbDeleteTask.Image");
			this.tsbDeleteTask.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbDeleteTask.Name = "tsbDeleteTask";
			this.tsbDeleteTask.Size = new System.Drawing.Size(23, 22);
			this.tsbDeleteTask.Text = "Delete Task";
			this.tsbDeleteTask.Click += new System.EventHandler(this.tsbDeleteTask_Click);
			// tsbOutdentTask
			this.tsbOutdentTask.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbOutdentTask.Image = (System.Drawing.Image)resources.GetObject("tsbOutdentTask.Image");
			this.tsbOutdentTask.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbOutdentTask.Name = "tsbOutdentTask";
			this.tsbOutdentTask.Size = new System.Drawing.Size(23, 22);
			this.tsbOutdentTask.Click += new System.EventHandler(this.tsbOutdentTask_Click);
			// tsbIndentTask
			this.tsbIndentTask.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbIndentTask.Image = (System.Drawing.Image)resources.GetObject("tsbIndentTask.Image");
			this.tsbIndentTask.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbIndentTask.Name = "tsbIndentTask";
			this.tsbIndentTask.Size = new System.Drawing.Size(23, 22);
			this.tsbIndentTask.Click += new System.EventHandler(this.tsbIndentTask_Click);
			// tsbShowProjectSummary
			this.tsbShowProjectSummary.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbShowProjectSummary.Image = (System.Drawing.Image)resources.GetObject("tsbShowProjectSummary.Image");
			this.tsbShowProjectSummary.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbShowProjectSummary.Name = "tsbShowProjectSummary";
			this.tsbShowProjectSummary.Size = new System.Drawing.Size(23, 20);
			this.tsbShowProjectSummary.Click += new System.EventHandler(this.tsbShowProjectSummary_Click);
			// tsdGroupBy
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
			this.tsdGroupBy.Image = (System.Drawing.Image)resources.GetObject("tsdGroupBy.Image");
			this.tsdGroupBy.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsdGroupBy.Name = "tsdGroupBy";
			this.tsdGroupBy.Size = new System.Drawing.Size(29, 20);
			// tsmTaskMode
			this.tsmTaskMode.Name = "tsmTaskMode";
			this.tsmTaskMode.Size = new System.Drawing.Size(257, 22);
			this.tsmTaskMode.Text = "Task Mode";
			this.tsmTaskMode.Click += new System.EventHandler(this.tsmTaskMode_Click);
			// tsmTaskComplete
			this.tsmTaskComplete.Name = "tsmTaskComplete";
			this.tsmTaskComplete.Size = new System.Drawing.Size(257, 22);
			this.tsmTaskComplete.Text = "Task Complete vs Task Incomplete";
			this.tsmTaskComplete.Click += new System.EventHandler(this.tsmTaskComplete_Click);
			// tsmDuration
			this.tsmDuration.Name = "tsmDuration";
			this.tsmDuration.Size = new System.Drawing.Size(257, 22);
			this.tsmDuration.Text = "Duration";
			this.tsmDuration.Click += new System.EventHandler(this.tsmDuration_Click);
			// tsmMilestones
			this.tsmMilestones.Name = "tsmMilestones";
			this.tsmMilestones.Size = new System.Drawing.Size(257, 22);
			this.tsmMilestones.Text = "Milestones";
			this.tsmMilestones.Click += new System.EventHandler(this.tsmMilestones_Click);
			// tsmResource
			this.tsmResource.Name = "tsmResource";
			this.tsmResource.Size = new System.Drawing.Size(257, 22);
			this.tsmResource.Text = "Resource";
			this.tsmResource.Click += new System.EventHandler(this.tsmResource_Click);
			// tsmStatus
			this.tsmStatus.Name = "tsmStatus";
			this.tsmStatus.Size = new System.Drawing.Size(257, 22);
			this.tsmStatus.Text = "Status";
			this.tsmStatus.Click += new System.EventHandler(this.tsmStatus_Click);
			// tsmConstraintType
			this.tsmConstraintType.Name = "tsmConstraintType";
			this.tsmConstraintType.Size = new System.Drawing.Size(257, 22);
			this.tsmConstraintType.Text = "Constraint Type";
			this.tsmConstraintType.Click += new System.EventHandler(this.tsmConstraintType_Click);
			// toolStripSeparator12
			this.toolStripSeparator12.Name = "toolStripSeparator12";
			this.toolStripSeparator12.Size = new System.Drawing.Size(254, 6);
			// tsmClearGroup
			this.tsmClearGroup.Name = "tsmClearGroup";
			this.tsmClearGroup.Size = new System.Drawing.Size(257, 22);
			this.tsmClearGroup.Text = "Clear Group";
			this.tsmClearGroup.Click += new System.EventHandler(this.tsmClearGroup_Click);
			// tsmNewGroupBy
			this.tsmNewGroupBy.Name = "tsmNewGroupBy";
			this.tsmNewGroupBy.Size = new System.Drawing.Size(257, 22);
			this.tsmNewGroupBy.Text = "New Group By";
			this.tsmNewGroupBy.Click += new System.EventHandler(this.tsmNewGroupBy_Click);
			// tsmMaintainHierarchy
			this.tsmMaintainHierarchy.CheckOnClick = true;
			this.tsmMaintainHierarchy.Name = "tsmMaintainHierarchy";
			this.tsmMaintainHierarchy.Size = new System.Drawing.Size(257, 22);
			this.tsmMaintainHierarchy.Text = "Maintain Hierarchy";
			this.tsmMaintainHierarchy.Click += new System.EventHandler(this.tsmMaintainHierarchy_Click);
			// tsdFilter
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
			this.tsdFilter.Image = (System.Drawing.Image)resources.GetObject("tsdFilter.Image");
			this.tsdFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsdFilter.Name = "tsdFilter";
			this.tsdFilter.Size = new System.Drawing.Size(29, 20);
			// tsmNoFilter
			this.tsmNoFilter.Name = "tsmNoFilter";
			this.tsmNoFilter.Size = new System.Drawing.Size(230, 22);
			this.tsmNoFilter.Text = "No Filter";
			this.tsmNoFilter.Click += new System.EventHandler(this.tsmNoFilter_Click);
			// tsmCompletedTasksFilter
			this.tsmCompletedTasksFilter.Name = "tsmCompletedTasksFilter";
			this.tsmCompletedTasksFilter.Size = new System.Drawing.Size(230, 22);
			this.tsmCompletedTasksFilter.Text = "Completed Tasks";
			this.tsmCompletedTasksFilter.Click += new System.EventHandler(this.tsmCompletedTasksFilter_Click);
			// tsmDateRangeFilter
			this.tsmDateRangeFilter.Name = "tsmDateRangeFilter";
			this.tsmDateRangeFilter.Size = new System.Drawing.Size(230, 22);
			this.tsmDateRangeFilter.Text = "Date Range...";
			this.tsmDateRangeFilter.Click += new System.EventHandler(this.tsmDateRangeFilter_Click);
			// tsmIncompleteTasksFilter
			this.tsmIncompleteTasksFilter.Name = "tsmIncompleteTasksFilter";
			this.tsmIncompleteTasksFilter.Size = new System.Drawing.Size(230, 22);
			this.tsmIncompleteTasksFilter.Text = "Incomplete Tasks";
			this.tsmIncompleteTasksFilter.Click += new System.EventHandler(this.tsmIncompleteTasksFilter_Click);
			// tsmLateTasksFilter
			this.tsmLateTasksFilter.Name = "tsmLateTasksFilter";
			this.tsmLateTasksFilter.Size = new System.Drawing.Size(230, 22);
			this.tsmLateTasksFilter.Text = "Late Tasks";
			this.tsmLateTasksFilter.Click += new System.EventHandler(this.tsmLateTasksFilter_Click);
			// tsmMilestonesFilter
			this.tsmMilestonesFilter.Name = "tsmMilestonesFilter";
			this.tsmMilestonesFilter.Size = new System.Drawing.Size(230, 22);
			this.tsmMilestonesFilter.Text = "Milestones";
			this.tsmMilestonesFilter.Click += new System.EventHandler(this.tsmMilestonesFilter_Click);
			// tsmSummaryTasksFilter
			this.tsmSummaryTasksFilter.Name = "tsmSummaryTasksFilter";
			this.tsmSummaryTasksFilter.Size = new System.Drawing.Size(230, 22);
			this.tsmSummaryTasksFilter.Text = "Summary Tasks";
			this.tsmSummaryTasksFilter.Click += new System.EventHandler(this.tsmSummaryTasksFilter_Click);
			// tsmDurationOnlyTasksFilter
			this.tsmDurationOnlyTasksFilter.Name = "tsmDurationOnlyTasksFilter";
			this.tsmDurationOnlyTasksFilter.Size = new System.Drawing.Size(230, 22);
			this.tsmDurationOnlyTasksFilter.Text = "Task With Duration Only";
			this.tsmDurationOnlyTasksFilter.Click += new System.EventHandler(this.tsmDurationOnlyTasksFilter_Click);
			// tsmUsingResourceFilter
			this.tsmUsingResourceFilter.Name = "tsmUsingResourceFilter";
			this.tsmUsingResourceFilter.Size = new System.Drawing.Size(230, 22);
			this.tsmUsingResourceFilter.Text = "Using Resource";
			this.tsmUsingResourceFilter.Click += new System.EventHandler(this.tsmUsingResourceFilter_Click);
			// toolStripSeparator13
			this.toolStripSeparator13.Name = "toolStripSeparator13";
			this.toolStripSeparator13.Size = new System.Drawing.Size(227, 6);
			// tsmAdvancedFilter
			this.tsmAdvancedFilter.Name = "tsmAdvancedFilter";
			this.tsmAdvancedFilter.Size = new System.Drawing.Size(230, 22);
			this.tsmAdvancedFilter.Text = "Advanced Filter";
			this.tsmAdvancedFilter.Click += new System.EventHandler(this.tsmAdvancedFilter_Click);
			// tsmMoreFilters
			this.tsmMoreFilters.Name = "tsmMoreFilters";
			this.tsmMoreFilters.Size = new System.Drawing.Size(230, 22);
			this.tsmMoreFilters.Text = "More Filters...";
			this.tsmMoreFilters.Click += new System.EventHandler(this.tsmMoreFilters_Click);
			// tsmShowRelatedSummaryRows
			this.tsmShowRelatedSummaryRows.CheckOnClick = true;
			this.tsmShowRelatedSummaryRows.Name = "tsmShowRelatedSummaryRows";
			this.tsmShowRelatedSummaryRows.Size = new System.Drawing.Size(230, 22);
			this.tsmShowRelatedSummaryRows.Text = "Show Related Summary Rows";
			this.tsmShowRelatedSummaryRows.Click += new System.EventHandler(this.tsmShowRelatedSummaryRows_Click);
			// tsdSort
			this.tsdSort.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsdSort.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.tsmSortByName,
				this.tsmSortByStartDate,
				this.tsmSortByFinishDate,
				this.tsmSortByDuration,
				this.toolStripSeparator14,
				this.tsmRemoveSort,
				this.tsmSortBy});
			this.tsdSort.Image = (System.Drawing.Image)resources.GetObject("tsdSort.Image");
			this.tsdSort.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsdSort.Name = "tsdSort";
			this.tsdSort.Size = new System.Drawing.Size(29, 20);
			this.tsdSort.Text = "toolStripDropDownButton1";
			// tsmSortByName
			this.tsmSortByName.Name = "tsmSortByName";
			this.tsmSortByName.Size = new System.Drawing.Size(148, 22);
			this.tsmSortByName.Text = "By Name";
			this.tsmSortByName.Click += new System.EventHandler(this.tsmSortByName_Click);
			// tsmSortByStartDate
			this.tsmSortByStartDate.Name = "tsmSortByStartDate";
			this.tsmSortByStartDate.Size = new System.Drawing.Size(148, 22);
			this.tsmSortByStartDate.Text = "By Start Date";
			this.tsmSortByStartDate.Click += new System.EventHandler(this.tsmSortByStartDate_Click);
			// tsmSortByFinishDate
			this.tsmSortByFinishDate.Name = "tsmSortByFinishDate";
			this.tsmSortByFinishDate.Size = new System.Drawing.Size(148, 22);
			this.tsmSortByFinishDate.Text = "By Finish Date";
			this.tsmSortByFinishDate.Click += new System.EventHandler(this.tsmSortByFinishDate_Click);
			// tsmSortByDuration
			this.tsmSortByDuration.Name = "tsmSortByDuration";
			this.tsmSortByDuration.Size = new System.Drawing.Size(148, 22);
			this.tsmSortByDuration.Text = "By Duration";
			this.tsmSortByDuration.Click += new System.EventHandler(this.tsmSortByDuration_Click);
			// toolStripSeparator14
			this.toolStripSeparator14.Name = "toolStripSeparator14";
			this.toolStripSeparator14.Size = new System.Drawing.Size(145, 6);
			// tsmRemoveSort
			this.tsmRemoveSort.Name = "tsmRemoveSort";
			this.tsmRemoveSort.Size = new System.Drawing.Size(148, 22);
			this.tsmRemoveSort.Text = "Remove Sort";
			this.tsmRemoveSort.Click += new System.EventHandler(this.tsmRemoveSort_Click);
			// tsmSortBy
			this.tsmSortBy.Image = (System.Drawing.Image)resources.GetObject("tsmSortBy.Image");
			this.tsmSortBy.Name = "tsmSortBy";
			this.tsmSortBy.Size = new System.Drawing.Size(148, 22);
			this.tsmSortBy.Text = "Sort By...";
			this.tsmSortBy.Click += new System.EventHandler(this.tsmSortBy_Click);
			// toolStripSeparator5
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
			// tsbProjectInfo
			this.tsbProjectInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbProjectInfo.Image = (System.Drawing.Image)resources.GetObject("tsbProjectInfo.Image");
			this.tsbProjectInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbProjectInfo.Name = "tsbProjectInfo";
			this.tsbProjectInfo.Size = new System.Drawing.Size(23, 20);
			this.tsbProjectInfo.Text = "Project Information";
			this.tsbProjectInfo.Click += new System.EventHandler(this.tsbProjectInfo_Click);
			// tsbWorkingTime
			this.tsbWorkingTime.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbWorkingTime.Image = (System.Drawing.Image)resources.GetObject("tsbWorkingTime.Image");
			this.tsbWorkingTime.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbWorkingTime.Name = "tsbWorkingTime";
			this.tsbWorkingTime.Size = new System.Drawing.Size(23, 20);
			this.tsbWorkingTime.Text = "Change Working Time";
			this.tsbWorkingTime.Click += new System.EventHandler(this.tsbWorkingTime_Click);
			// tsbProgressLine
			this.tsbProgressLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbProgressLine.Image = (System.Drawing.Image)resources.GetObject("tsbProgressLine.Image");
			this.tsbProgressLine.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbProgressLine.Name = "tsbProgressLine";
			this.tsbProgressLine.Size = new System.Drawing.Size(23, 20);
			this.tsbProgressLine.Text = "Progress Line";
			this.tsbProgressLine.Click += new System.EventHandler(this.tsbProgressLine_Click);
			// toolStripSeparator6
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
			// tsbResources
			this.tsbResources.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbResources.Image = (System.Drawing.Image)resources.GetObject("tsbResources.Image");
			this.tsbResources.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbResources.Name = "tsbResources";
			this.tsbResources.Size = new System.Drawing.Size(23, 20);
			this.tsbResources.Text = "Project Resources";
			this.tsbResources.Click += new System.EventHandler(this.tsbResources_Click);
			// toolStripSeparator3
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// tsbTimescale
			this.tsbTimescale.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbTimescale.Image = (System.Drawing.Image)resources.GetObject("tsbTimescale.Image");
			this.tsbTimescale.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbTimescale.Name = "tsbTimescale";
			this.tsbTimescale.Size = new System.Drawing.Size(23, 20);
			this.tsbTimescale.Text = "Timescale";
			this.tsbTimescale.Click += new System.EventHandler(this.tsbTimescale_Click);
			// tsbBarStyles
			this.tsbBarStyles.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbBarStyles.Image = (System.Drawing.Image)resources.GetObject("tsbBarStyles.Image");
			this.tsbBarStyles.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbBarStyles.Name = "tsbBarStyles";
			this.tsbBarStyles.Size = new System.Drawing.Size(23, 20);
			this.tsbBarStyles.Text = "Bar Styles";
			this.tsbBarStyles.Click += new System.EventHandler(this.tsbFormatBar_Click);
			// toolStripSeparator1
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// tsbScrollToTask
			this.tsbScrollToTask.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbScrollToTask.Image = (System.Drawing.Image)resources.GetObject("tsbScrollToTask.Image");
			this.tsbScrollToTask.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbScrollToTask.Name = "tsbScrollToTask";
			this.tsbScrollToTask.Size = new System.Drawing.Size(23, 20);
			this.tsbScrollToTask.Text = "Scroll to Task";
			this.tsbScrollToTask.Click += new System.EventHandler(this.tsbScrollToTask_Click);
			// toolStripSeparator10
			this.toolStripSeparator10.Name = "toolStripSeparator10";
			this.toolStripSeparator10.Size = new System.Drawing.Size(6, 25);
			// ddbZoom
			this.ddbZoom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ddbZoom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.tsmZoomOut,
				this.tsmZoomIn,
				this.toolStripSeparator9,
				this.tsmZoomDialog});
			this.ddbZoom.Image = (System.Drawing.Image)resources.GetObject("ddbZoom.Image");
			this.ddbZoom.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ddbZoom.Name = "ddbZoom";
			this.ddbZoom.Size = new System.Drawing.Size(29, 20);
			this.ddbZoom.Text = "Zoom...";
			// tsmZoomOut
			this.tsmZoomOut.Image = (System.Drawing.Image)resources.GetObject("tsmZoomOut.Image");
			this.tsmZoomOut.Name = "tsmZoomOut";
			this.tsmZoomOut.Size = new System.Drawing.Size(129, 22);
			this.tsmZoomOut.Text = "Zoom Out";
			this.tsmZoomOut.Click += new System.EventHandler(this.tsmZoomOut_Click);
			// tsmZoomIn
			this.tsmZoomIn.Image = (System.Drawing.Image)resources.GetObject("tsmZoomIn.Image");
			this.tsmZoomIn.Name = "tsmZoomIn";
			this.tsmZoomIn.Size = new System.Drawing.Size(129, 22);
			this.tsmZoomIn.Text = "Zoom In";
			this.tsmZoomIn.Click += new System.EventHandler(this.tsmZoomIn_Click);
			// toolStripSeparator9
			this.toolStripSeparator9.Name = "toolStripSeparator9";
			this.toolStripSeparator9.Size = new System.Drawing.Size(126, 6);
			// tsmZoomDialog
			this.tsmZoomDialog.Image = (System.Drawing.Image)resources.GetObject("tsmZoomDialog.Image");
			this.tsmZoomDialog.Name = "tsmZoomDialog";
			this.tsmZoomDialog.Size = new System.Drawing.Size(129, 22);
			this.tsmZoomDialog.Text = "Zoom";
			this.tsmZoomDialog.Click += new System.EventHandler(this.tsmZoomDialog_Click);
			// tsbZoomEntireProject
			this.tsbZoomEntireProject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbZoomEntireProject.Image = (System.Drawing.Image)resources.GetObject("tsbZoomEntireProject.Image");
			this.tsbZoomEntireProject.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbZoomEntireProject.Name = "tsbZoomEntireProject";
			this.tsbZoomEntireProject.Size = new System.Drawing.Size(23, 20);
			this.tsbZoomEntireProject.Text = "Zoom Entire Project";
			this.tsbZoomEntireProject.Click += new System.EventHandler(this.tsbZoomEntireProject_Click);
			// tsbZoomSelectedTask
			this.tsbZoomSelectedTask.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbZoomSelectedTask.Image = (System.Drawing.Image)resources.GetObject("tsbZoomSelectedTask.Image");
			this.tsbZoomSelectedTask.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbZoomSelectedTask.Name = "tsbZoomSelectedTask";
			this.tsbZoomSelectedTask.Size = new System.Drawing.Size(23, 20);
			this.tsbZoomSelectedTask.Text = "Zoom Selected Task";
			this.tsbZoomSelectedTask.Click += new System.EventHandler(this.tsbZoomSelectedTask_Click);
			// toolStripSeparator11
			this.toolStripSeparator11.Name = "toolStripSeparator11";
			this.toolStripSeparator11.Size = new System.Drawing.Size(6, 6);
			// tsbPrint
			this.tsbPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbPrint.Image = (System.Drawing.Image)resources.GetObject("tsbPrint.Image");
			this.tsbPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbPrint.Name = "tsbPrint";
			this.tsbPrint.Size = new System.Drawing.Size(23, 20);
			this.tsbPrint.Text = "toolStripButton1";
			this.tsbPrint.Click += new System.EventHandler(this.tsbPrint_Click);

			// _splitter
			this._splitter.BackColor = System.Drawing.Color.FromArgb(160, 160, 180);
			this._splitter.Location = new System.Drawing.Point(216, 26);
			this._splitter.MinExtra = 80;
			this._splitter.MinSize = 80;
			this._splitter.Name = "_splitter";
			this._splitter.Size = new System.Drawing.Size(4, 265);
			this._splitter.TabIndex = 2;
			this._splitter.TabStop = false;
			this._splitter.SplitterMoving += new System.Windows.Forms.SplitterEventHandler(this.Splitter_SplitterMoving);
			this._splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.Splitter_SplitterMoved);
			this._splitter.Layout += new System.Windows.Forms.LayoutEventHandler(this.Splitter_Layout);

			// _borderLabel
			this._borderLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._borderLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this._borderLabel.Location = new System.Drawing.Point(0, 25);
			this._borderLabel.Name = "_borderLabel";
			this._borderLabel.Size = new System.Drawing.Size(457, 1);
			this._borderLabel.TabIndex = 4;

			// chartContextMenu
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
			this.chartContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.chartContextMenu_Opening);
			// cmTimescale
			this.cmTimescale.Image = (System.Drawing.Image)resources.GetObject("cmTimescale.Image");
			this.cmTimescale.Name = "cmTimescale";
			this.cmTimescale.Size = new System.Drawing.Size(193, 22);
			this.cmTimescale.Text = "Timescale";
			this.cmTimescale.Click += new System.EventHandler(this.tsbTimescale_Click);
			// cmZoom
			this.cmZoom.Image = (System.Drawing.Image)resources.GetObject("cmZoom.Image");
			this.cmZoom.Name = "cmZoom";
			this.cmZoom.Size = new System.Drawing.Size(193, 22);
			this.cmZoom.Text = "Zoom...";
			this.cmZoom.Click += new System.EventHandler(this.cmZoom_Click);
			// cmTaskInfo
			this.cmTaskInfo.Image = (System.Drawing.Image)resources.GetObject("cmTaskInfo.Image");
			this.cmTaskInfo.Name = "cmTaskInfo";
			this.cmTaskInfo.Size = new System.Drawing.Size(193, 22);
			this.cmTaskInfo.Text = "Task Information";
			this.cmTaskInfo.Click += new System.EventHandler(this.tsbTaskInfo_Click);
			// cmLinkInfo
			this.cmLinkInfo.Image = (System.Drawing.Image)resources.GetObject("cmLinkInfo.Image");
			this.cmLinkInfo.Name = "cmLinkInfo";
			this.cmLinkInfo.Size = new System.Drawing.Size(193, 22);
			this.cmLinkInfo.Text = "Link Information";
			this.cmLinkInfo.Click += new System.EventHandler(this.cmLinkInfo_Click);
			// cmWorkingTime
			this.cmWorkingTime.Image = (System.Drawing.Image)resources.GetObject("cmWorkingTime.Image");
			this.cmWorkingTime.Name = "cmWorkingTime";
			this.cmWorkingTime.Size = new System.Drawing.Size(193, 22);
			this.cmWorkingTime.Text = "Change Working Time";
			this.cmWorkingTime.Click += new System.EventHandler(this.tsbWorkingTime_Click);
			// cmBarStyles
			this.cmBarStyles.Image = (System.Drawing.Image)resources.GetObject("cmBarStyles.Image");
			this.cmBarStyles.Name = "cmBarStyles";
			this.cmBarStyles.Size = new System.Drawing.Size(193, 22);
			this.cmBarStyles.Text = "Bar Styles";
			this.cmBarStyles.Click += new System.EventHandler(this.cmBarStyles_Click);
			// cmLayout
			this.cmLayout.Image = (System.Drawing.Image)resources.GetObject("cmLayout.Image");
			this.cmLayout.Name = "cmLayout";
			this.cmLayout.Size = new System.Drawing.Size(193, 22);
			this.cmLayout.Text = "Layout";
			this.cmLayout.Click += new System.EventHandler(this.cmLayout_Click);
			// chartSep1
			this.chartSep1.Name = "chartSep1";
			this.chartSep1.Size = new System.Drawing.Size(190, 6);
			// cmProgressLine
			this.cmProgressLine.Image = (System.Drawing.Image)resources.GetObject("cmProgressLine.Image");
			this.cmProgressLine.Name = "cmProgressLine";
			this.cmProgressLine.Size = new System.Drawing.Size(193, 22);
			this.cmProgressLine.Text = "Progress Line";
			this.cmProgressLine.Click += new System.EventHandler(this.tsbProgressLine_Click);
			// cmSplitTask
			this.cmSplitTask.Image = (System.Drawing.Image)resources.GetObject("cmSplitTask.Image");
			this.cmSplitTask.Name = "cmSplitTask";
			this.cmSplitTask.Size = new System.Drawing.Size(193, 22);
			this.cmSplitTask.Text = "Split task";
			this.cmSplitTask.Click += new System.EventHandler(this.cmSplitTask_Click);

			// gridContextMenu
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
			this.gridContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.gridContextMenu_Opening);
			// gmGridColumns
			this.gmGridColumns.Image = (System.Drawing.Image)resources.GetObject("gmGridColumns.Image");
			this.gmGridColumns.Name = "gmGridColumns";
			this.gmGridColumns.Size = new System.Drawing.Size(177, 22);
			this.gmGridColumns.Text = "Columns";
			this.gmGridColumns.Click += new System.EventHandler(this.tsbColumns_Click);
			// gmTaskInfo
			this.gmTaskInfo.Image = (System.Drawing.Image)resources.GetObject("gmTaskInfo.Image");
			this.gmTaskInfo.Name = "gmTaskInfo";
			this.gmTaskInfo.Size = new System.Drawing.Size(177, 22);
			this.gmTaskInfo.Text = "Task Information";
			this.gmTaskInfo.Click += new System.EventHandler(this.tsbTaskInfo_Click);
			// gmFieldStyles
			this.gmFieldStyles.Image = (System.Drawing.Image)resources.GetObject("gmFieldStyles.Image");
			this.gmFieldStyles.Name = "gmFieldStyles";
			this.gmFieldStyles.Size = new System.Drawing.Size(177, 22);
			this.gmFieldStyles.Text = "Field Styles...";
			this.gmFieldStyles.Click += new System.EventHandler(this.tsbFieldStyles_Click);
			// gmSep1
			this.gmSep1.Name = "gmSep1";
			this.gmSep1.Size = new System.Drawing.Size(174, 6);
			// gmAddBlankRow
			this.gmAddBlankRow.Image = (System.Drawing.Image)resources.GetObject("gmAddBlankRow.Image");
			this.gmAddBlankRow.Name = "gmAddBlankRow";
			this.gmAddBlankRow.Size = new System.Drawing.Size(177, 22);
			this.gmAddBlankRow.Text = "Add Blank Row";
			this.gmAddBlankRow.Click += new System.EventHandler(this.tsbAddBlankRow_Click);
			// gmAddTask
			this.gmAddTask.Image = (System.Drawing.Image)resources.GetObject("gmAddTask.Image");
			this.gmAddTask.Name = "gmAddTask";
			this.gmAddTask.Size = new System.Drawing.Size(177, 22);
			this.gmAddTask.Text = "Add Task";
			this.gmAddTask.Click += new System.EventHandler(this.tsbAddTask_Click);
			// gmAddSummaryTask
			this.gmAddSummaryTask.Image = (System.Drawing.Image)resources.GetObject("gmAddSummaryTask.Image");
			this.gmAddSummaryTask.Name = "gmAddSummaryTask";
			this.gmAddSummaryTask.Size = new System.Drawing.Size(177, 22);
			this.gmAddSummaryTask.Text = "Add Summary Task";
			this.gmAddSummaryTask.Click += new System.EventHandler(this.tsbAddSummaryTask_Click);
			// gmDeleteTask
			this.gmDeleteTask.Image = (System.Drawing.Image)resources.GetObject("gmDeleteTask.Image");
			this.gmDeleteTask.Name = "gmDeleteTask";
			this.gmDeleteTask.Size = new System.Drawing.Size(177, 22);
			this.gmDeleteTask.Text = "Delete Task";
			this.gmDeleteTask.Click += new System.EventHandler(this.tsbDeleteTask_Click);
			// gmSep2
			this.gmSep2.Name = "gmSep2";
			this.gmSep2.Size = new System.Drawing.Size(174, 6);
			// gmScrollToTask
			this.gmScrollToTask.Image = (System.Drawing.Image)resources.GetObject("gmScrollToTask.Image");
			this.gmScrollToTask.Name = "gmScrollToTask";
			this.gmScrollToTask.Size = new System.Drawing.Size(177, 22);
			this.gmScrollToTask.Text = "Scroll to Task";
			this.gmScrollToTask.Click += new System.EventHandler(this.tsbScrollToTask_Click);
			// gmMoveUp
			this.gmMoveUp.Image = (System.Drawing.Image)resources.GetObject("gmMoveUp.Image");
			this.gmMoveUp.Name = "gmMoveUp";
			this.gmMoveUp.Size = new System.Drawing.Size(177, 22);
			this.gmMoveUp.Text = "Move Up";
			this.gmMoveUp.Click += new System.EventHandler(this.tsbMoveUp_Click);
			// gmMoveDown
			this.gmMoveDown.Image = (System.Drawing.Image)resources.GetObject("gmMoveDown.Image");
			this.gmMoveDown.Name = "gmMoveDown";
			this.gmMoveDown.Size = new System.Drawing.Size(177, 22);
			this.gmMoveDown.Text = "Move Down";
			this.gmMoveDown.Click += new System.EventHandler(this.tsbMoveDown_Click);

			// _chart
			this._chart.AllowEditing = false;
			this._chart.AutoGenerateColumns = false;
			this._chart.BorderStyle = C1.Win.BrateTra.Util.BaseControls.BorderStyleEnum.None;
			this._chart.ColumnInfo = "1,0,0,0,0,95,Columns:0{AllowEditing:False;}\t";
			this._chart.ContextMenuStrip = this.chartContextMenu;
			this._chart.Dock = System.Windows.Forms.DockStyle.Fill;
			this._chart.DrawMode = C1.Win.BrateTra.DrawModeEnum.OwnerDraw;
			this._chart.ExtendLastCol = true;
			this._chart.FocusRect = C1.Win.BrateTra.FocusRectEnum.None;
			this._chart.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._chart.Location = new System.Drawing.Point(220, 26);
			this._chart.Name = "_chart";
			this._chart.Rows.DefaultSize = 19;
			this._chart.ScrollOptions = C1.Win.BrateTra.ScrollFlags.DelayedScroll;
			this._chart.Size = new System.Drawing.Size(237, 265);
			this._chart.StyleInfo = resources.GetString("_chart.StyleInfo");
			this._chart.TabIndex = 3;
			this._chart.TabStop = false;
			this._chart.AfterScroll += new C1.Win.BrateTra.RangeEventHandler(this.Grid_AfterScroll);
			this._chart.AfterSelChange += new C1.Win.BrateTra.RangeEventHandler(this.Grid_AfterSelChange);
			this._chart.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Children_PreviewKeyDown);
			// _grid
			this._grid.AllowDragging = C1.Win.BrateTra.AllowDraggingEnum.Both;
			this._grid.AllowFreezing = C1.Win.BrateTra.AllowFreezingEnum.Columns;
			this._grid.AllowMerging = C1.Win.BrateTra.AllowMergingEnum.FixedOnly;
			this._grid.AllowResizing = C1.Win.BrateTra.AllowResizingEnum.Both;
			this._grid.AllowSorting = C1.Win.BrateTra.AllowSortingEnum.None;
			this._grid.BorderStyle = C1.Win.BrateTra.Util.BaseControls.BorderStyleEnum.None;
			this._grid.ColumnInfo = "10,1,0,0,0,95,Columns:0{AllowMerging:True;}\t1{AllowMerging:True;}\t2{AllowMerging:True;}\t3{AllowMerging:True;}\t";
			this._grid.ContextMenuStrip = this.gridContextMenu;
			this._grid.Dock = System.Windows.Forms.DockStyle.Left;
			this._grid.DrawMode = C1.Win.BrateTra.DrawModeEnum.OwnerDraw;
			this._grid.ExtendLastCol = true;
			this._grid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._grid.Location = new System.Drawing.Point(0, 26);
			this._grid.Name = "_grid";
			this._grid.Rows.DefaultSize = 19;
			this._grid.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
			this._grid.ScrollOptions = C1.Win.BrateTra.ScrollFlags.DelayedScroll;
			this._grid.ShowCellLabels = true;
			this._grid.ShowErrors = true;
			this._grid.Size = new System.Drawing.Size(216, 265);
			this._grid.StyleInfo = resources.GetString("_grid.StyleInfo");
			this._grid.TabIndex = 1;
			this._grid.BeforeDragRow += new C1.Win.BrateTra.DragRowColEventHandler(this._grid_BeforeDragRow);
			this._grid.AfterResizeRow += new C1.Win.BrateTra.RowColEventHandler(this.Grid_AfterResizeRow);
			this._grid.AfterScroll += new C1.Win.BrateTra.RangeEventHandler(this.Grid_AfterScroll);
			this._grid.AfterSelChange += new C1.Win.BrateTra.RangeEventHandler(this.Grid_AfterSelChange);
			this._grid.StartEdit += new C1.Win.BrateTra.RowColEventHandler(this.Grid_StartEdit);
			this._grid.LeaveEdit += new C1.Win.BrateTra.RowColEventHandler(this.Grid_LeaveEdit);
			this._grid.AfterAddRow += new C1.Win.BrateTra.RowColEventHandler(this.Grid_AfterAddDeleteRow);
			this._grid.AfterDeleteRow += new C1.Win.BrateTra.RowColEventHandler(this.Grid_AfterAddDeleteRow);
			this._grid.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Children_PreviewKeyDown);

			// control itself
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._chart);
			this.Controls.Add(this._splitter);
			this.Controls.Add(this._grid);
			this.Controls.Add(this._borderLabel);
			this.Controls.Add(this._toolStrip);
			this.Name = "RenvaLin";
			this.Size = new System.Drawing.Size(457, 291);
			this._toolStrip.ResumeLayout(false);
			this._toolStrip.PerformLayout();
			this.chartContextMenu.ResumeLayout(false);
			this.gridContextMenu.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._chart)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._grid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
