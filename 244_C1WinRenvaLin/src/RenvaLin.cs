/*
 * Partial class of a Windows Forms user control that combines a task grid, a splitter and a chart
 * under a toolbar, with a project and schedule model behind them. The constructor builds the model
 * objects, attaches the grid and chart to the control, routes the mouse, key and paint events of
 * the child controls to shared handlers, and applies theme colour defaults. Designer loading is
 * bracketed by ISupportInitialize: BeginInit holds back zoom notifications and marks the control
 * as initializing, and EndInit fixes column captions, reschedules the project and binds the grid.
 * XML saving writes one "ganttView" root element, and loading reads that same element back while
 * updates and the task model are suspended.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Text;
using System.Reflection;
using System.ComponentModel.Design.Serialization;
using C1.Win.RenvaLin.UI;
using System.CodeDom;

#pragma warning disable 1591 // 1591: Missing XML comment for publicly visible type or member

namespace C1.Win.RenvaLin
{
	[
	LicenseProvider(typeof(LicenseProvider)),
	Designer(typeof(C1.Win.RenvaLin.Design.GanttViewDesigner)),
	ClassInterface(ClassInterfaceType.AutoDispatch), ComVisible(true),Localization.C1Description("RenvaLin", "Provides a graphical diagram of schedule that helps in project management tasks."), 
    ToolboxItem(true), ToolboxBitmap(typeof(C1.Win.RenvaLin.RenvaLin), "RenvaLin.png")
	]
	public partial class RenvaLin : UserControl, ISupportInitialize, ISite, IServiceProvider, C1.Win.C1Themes.Shared.IC1ThemeControl
	{
		#region NAMESPACE, PUBLIC EVENTS
		const string sRoot = "RenvaLin\\";

		#endregion end of NAMESPACE, PUBLIC EVENTS.

		#region FIELDS, PRIVATE
		private Project _project;
		private Schedule _schedule;
		/// <summary>
		/// Update nesting counter; the BeginUpdate and EndUpdate calls in LoadXml bracket a load
		/// with it.
		/// </summary>
		private int _updating = 0;
		private ColumnCollection _columns;
		private Timescale _timescale;
		private ProgressLine _progressLine;
		private Printing.PrintInfo _printInfo;
		private bool _enablePrinting;
		private Font _fixedFont, _barTextFont, _groupFont, _summaryFont;
		private AmbientProperty<VisualStyle> _ambVisualStyle;
		/// <summary>
		/// True while the constructor runs its setup, between BeginInit and EndInit, and from the
		/// start of a disposing Dispose call onward.
		/// </summary>
		private bool _initializing = false;
		/// <summary>
		/// Stays false through construction and designer loading; EndInit sets it to true just
		/// before the first full RebindGrid call.
		/// </summary>
		private bool _allowRebinding = false;
		private bool _inserting = false;
		private bool _spMoving = false;
		private bool _editMode = false;
		private bool _deadlineMode = false;
		private bool _prevTbEnabled = true;
		private bool _chartVisible;
		private bool _chartVisibleIsChanging = false;
		private bool _ignoreZoomFactorChanged;
		private bool _isZoomFactorAssignBySetMethod = false;
		private bool _showProjectSummary = false;
		private bool _grouping = false;
		private bool _sorting = false;
		private bool _readOnly = false;
		private int _selectedIndexBeforeSort;
		private GroupDefinition _groupDefinition = null;
		private FilterDefinition _filterDefinition = null;
		private TaskFilterHandler _filter = null;
		/// <summary>
		/// Undo and redo history; both stacks are created near the end of the constructor, and
		/// Dispose empties and disposes them.
		/// </summary>
		private CommandStack _undoCommands = null;
		private CommandStack _redoCommands = null;
		/// <summary>
		/// Storage component created for this control; the constructor sets its Site to this
		/// control, which implements ISite and IServiceProvider itself.
		/// </summary>
		private C1.GanttView.RenvaLinStorage _dataStorage;
		private HitTestChartInfo _hitTestChartInfo;
		private bool _adaptiveBarHeight = false;
		/// <summary>
		/// Rich tooltip created in the constructor, with a "SplitTask" image, no initial delay and
		/// a 60000 ms auto-pop delay.
		/// </summary>
		private C1SuperTooltip.C1SuperTooltip _superTooltip;
		private Options _options;
		private bool _themeApplied;
		/// <summary>
		/// Shared reflection handle to the non-public instance method ShouldSerializeForeColor; it
		/// is looked up once per type, and GetMethod gives null if no such method exists.
		/// </summary>
		private static MethodInfo _ssForeColor;
		#endregion end of FIELDS, PRIVATE.

		#region FIELDS, DESIGNER
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStrip _toolStrip;
		private System.Windows.Forms.ToolStripButton tsbGridColumns;
		private GridView _grid;
		private System.Windows.Forms.Splitter _splitter;
		private ChartView _chart;
		private System.Windows.Forms.Label _borderLabel;
		private System.Windows.Forms.ToolStripButton tsbBarStyles;
		private System.Windows.Forms.ToolStripButton tsbTaskInfo;
		private System.Windows.Forms.ToolStripButton tsbResources;
		private System.Windows.Forms.ToolStripButton tsbTimescale;
		private System.Windows.Forms.ToolStripButton tsbWorkingTime;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton tsbProjectInfo;
		private System.Windows.Forms.ToolStripButton tsbLoadFromXml;
		private System.Windows.Forms.ToolStripButton tsbSaveAsXml;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripButton tsbAddTask;
		private System.Windows.Forms.ToolStripButton tsbDeleteTask;
		private System.Windows.Forms.ContextMenuStrip gridContextMenu;
		private System.Windows.Forms.ToolStripMenuItem gmTaskInfo;
		private System.Windows.Forms.ContextMenuStrip chartContextMenu;
		private System.Windows.Forms.ToolStripMenuItem cmTaskInfo;
		private System.Windows.Forms.ToolStripMenuItem cmLinkInfo;
		private System.Windows.Forms.ToolStripMenuItem cmBarStyles;
		private System.Windows.Forms.ToolStripMenuItem gmGridColumns;
		private System.Windows.Forms.ToolStripMenuItem gmAddTask;
		internal System.Windows.Forms.ToolStripMenuItem gmDeleteTask;
		private System.Windows.Forms.ToolStripMenuItem cmTimescale;
		private System.Windows.Forms.ToolStripMenuItem cmWorkingTime;
		private System.Windows.Forms.ToolStripSeparator gmSep2;
		private System.Windows.Forms.ToolStripButton tsbMoveTaskUp;
		private System.Windows.Forms.ToolStripButton tsbMoveTaskDown;
		private System.Windows.Forms.ToolStripMenuItem gmMoveUp;
		private System.Windows.Forms.ToolStripMenuItem gmMoveDown;
		private System.Windows.Forms.ToolTip chartToolTip;
		private System.Windows.Forms.ToolStripButton tsbAddBlankRow;
		private System.Windows.Forms.ToolStripMenuItem gmAddBlankRow;
		private System.Windows.Forms.ToolStripButton tsbScrollToTask;
		private System.Windows.Forms.ToolStripMenuItem gmScrollToTask;
		private System.Windows.Forms.ToolStripSeparator gmSep1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripButton tsbProgressLine;
		private System.Windows.Forms.ToolStripMenuItem cmProgressLine;
		private System.Windows.Forms.ToolStripSeparator chartSep1;
		private System.Windows.Forms.ToolStripDropDownButton ddbZoom;
		private System.Windows.Forms.ToolStripMenuItem tsmZoomOut;
		private System.Windows.Forms.ToolStripMenuItem tsmZoomIn;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
		private System.Windows.Forms.ToolStripMenuItem tsmZoomDialog;
		private System.Windows.Forms.ToolStripMenuItem cmZoom;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
		private System.Windows.Forms.ToolStripButton tsbZoomSelectedTask;
		private System.Windows.Forms.ToolStripButton tsbZoomEntireProject;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
		private System.Windows.Forms.ToolStripButton tsbPrint;
		private System.Windows.Forms.ToolStripButton tsbAddSummaryTask;
		private System.Windows.Forms.ToolStripButton tsbIndentTask;
		private System.Windows.Forms.ToolStripButton tsbOutdentTask;
		private System.Windows.Forms.ToolStripButton tsbShowProjectSummary;
		private System.Windows.Forms.ToolStripDropDownButton tsdGroupBy;
		private System.Windows.Forms.ToolStripMenuItem tsmTaskMode;
		private System.Windows.Forms.ToolStripMenuItem tsmDuration;
		private System.Windows.Forms.ToolStripMenuItem tsmMilestones;
		private System.Windows.Forms.ToolStripMenuItem tsmResource;
		private System.Windows.Forms.ToolStripMenuItem tsmStatus;
		private System.Windows.Forms.ToolStripMenuItem tsmTaskComplete;
		private System.Windows.Forms.ToolStripMenuItem tsmConstraintType;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
		private System.Windows.Forms.ToolStripMenuItem tsmClearGroup;
		private System.Windows.Forms.ToolStripMenuItem tsmMaintainHierarchy;
		private System.Windows.Forms.ToolStripMenuItem tsmNewGroupBy;
		private System.Windows.Forms.ToolStripMenuItem gmAddSummaryTask;
		private System.Windows.Forms.ToolStripDropDownButton tsdFilter;
		private System.Windows.Forms.ToolStripMenuItem tsmNoFilter;
		private System.Windows.Forms.ToolStripMenuItem tsmCompletedTasksFilter;
		private System.Windows.Forms.ToolStripMenuItem tsmDateRangeFilter;
		private System.Windows.Forms.ToolStripMenuItem tsmIncompleteTasksFilter;
		private System.Windows.Forms.ToolStripMenuItem tsmLateTasksFilter;
		private System.Windows.Forms.ToolStripMenuItem tsmMilestonesFilter;
		private System.Windows.Forms.ToolStripMenuItem tsmSummaryTasksFilter;
		private System.Windows.Forms.ToolStripMenuItem tsmDurationOnlyTasksFilter;
		private System.Windows.Forms.ToolStripMenuItem tsmUsingResourceFilter;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
		private System.Windows.Forms.ToolStripMenuItem tsmShowRelatedSummaryRows;
		private System.Windows.Forms.ToolStripMenuItem tsmAdvancedFilter;
		private System.Windows.Forms.ToolStripMenuItem tsmMoreFilters;
		private System.Windows.Forms.ToolStripDropDownButton tsdSort;
		private System.Windows.Forms.ToolStripMenuItem tsmSortByName;
		private System.Windows.Forms.ToolStripMenuItem tsmSortByStartDate;
		private System.Windows.Forms.ToolStripMenuItem tsmSortByFinishDate;
		private System.Windows.Forms.ToolStripMenuItem tsmSortByDuration;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
		private System.Windows.Forms.ToolStripMenuItem tsmRemoveSort;
		private System.Windows.Forms.ToolStripMenuItem tsmSortBy;
		private System.Windows.Forms.ToolStripButton tsbUndo;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
		private System.Windows.Forms.ToolStripButton tsbRedo;
		private System.Windows.Forms.ToolStripMenuItem gmFieldStyles;
		private System.Windows.Forms.ToolStripButton tsbFieldStyles;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
		private System.Windows.Forms.ToolStripMenuItem cmSplitTask;
		private System.Windows.Forms.ToolStripButton tsbInactive;
		private System.Windows.Forms.ToolStripMenuItem cmLayout;
		private System.Windows.Forms.ToolStripButton tsbSplitTask;
		#endregion end of FIELDS, DESIGNER.

		#region FIELDS, PRIVATE, THEMES
		private System.Drawing.Font _font;
		private System.Drawing.Font _themedFont = null;
		private int _defaultRowHeight = 19;
		/// <summary>
		/// Initial grid width; the constructor assigns it to the grid control's Width before the
		/// chart is attached.
		/// </summary>
		private int _gridWidth = 300;
		private int _version = 1;
		private float _zoomFactor = -1;
		private Color _marqueeColor = Preset.DefaultMarqueeColor;
		private Color _todayLineColor = Preset.DefaultTodayColor;
		private Color _startFinishLineColor = Preset.DefaultStartFinishColor;
		private Color _nonworkingTimeColor = Preset.DefaultNWTColor;
		private Color _toolbarBackColor = Color.Empty;
		private Color _fixedBackColor = Color.Empty;
		private Color _fixedCellBorderColor = Color.Empty;
		private Color _fixedForeColor = Color.Empty;
		private Color _cellBorderColor = Color.Empty;
		private Color _highlightBackColor = Color.Empty;
		private Color _highlightForeColor = Color.Empty;
		private Color _emptyAreaBackColor = Color.Empty;
		private Color _splitterColor = Color.Empty;
		private Color _gridForeColor = Color.Empty;
		private Color _barTextForeColor = Color.Empty;
		private Color _groupBackColor = Preset.DefaultGroupBackColor;
		private string _lastToolTip = string.Empty;
		private bool _showNonworkingTime = true;
		private bool _showStartFinish = true;
		private bool _showToday = true;
		private bool _showLinks = true;
		private bool _isZoomFactorDirty = true;
		private int _lastSelectedIndex = -1;
		#endregion end of FIELDS, PRIVATE, THEMES..

        #region Updating
        private int _barHeight = 11;
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Static constructor runs once before the first use of the type, so the reflection lookup
        /// is not repeated for every instance.
        /// </summary>
        static RenvaLin()
        {
            _ssForeColor = typeof(RenvaLin).GetMethod("ShouldSerializeForeColor", BindingFlags.Instance | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenvaLin"/> class.
        /// </summary>
        public RenvaLin()
		{
			// Options receives this control before the license check and before
			// InitializeComponent runs.
			_options = new Options(this);
			// License validation for this type and instance comes before any child controls or
			// model objects are built.
			C1.Util.Licensing.ProviderInfo.Validate(typeof(RenvaLin), this);

			// Remains true until the setup below has created the children, wired events and reset
			// colours; it is set back to false after the tree indent is set.
			_initializing = true;
			// Ambient VisualStyle property on this control, defaulting to VisualStyle.Custom.
			_ambVisualStyle = new AmbientProperty<VisualStyle>(this, "VisualStyle", VisualStyle.Custom);
			// With ControlStyles.Opaque, Windows Forms does not paint this control's background,
			// so the child controls and paint handlers are left to cover the surface.
			SetStyle(ControlStyles.Opaque, true);

			// InitializeComponent creates the designer fields. Localize must run after it, because
			// it sets Text on those toolbar and menu items.
			InitializeComponent();
			// Localize assigns the toolbar and menu captions from the localized string tables.
			Localize();

			// Project and schedule are created after the designer controls and before the columns,
			// timescale and printing objects that follow.
			_project = new Project(this);
			_schedule = new Schedule(this);

			// Any change to the column list rebinds the grid without a full refresh, after first
			// telling the chart to skip its scroll adjustment for that rebind.
			_columns = new ColumnCollection(this);
			_columns.ListChanged += (s, e) =>
				{
					IgnoreChartScrollingAdjust();
                    RebindGrid(false);
                };

			// Timescale, progress line and print settings each receive this control as their
			// owner.
			_timescale = new Timescale(this);
			_progressLine = new ProgressLine(this);
			_printInfo = new Printing.PrintInfo(this);
			// Print and preview notifications from the print settings are raised again through
			// this control's OnBeforePrint and OnBeforePrintPreview, so callers can subscribe on
			// the control itself.
			_printInfo.BeforePrint += (s, e) => { OnBeforePrint(e); };
			_printInfo.BeforePrintPreview += (s, e) => { OnBeforePrintPreview(e); };
			// Print button state is read once here, from the print settings at construction time.
			tsbPrint.Enabled = _printInfo.IsPrintingEnabled;

			// Configure grid/chart
			_grid.AttachGanttView(this);
			((System.Windows.Forms.Control)(_grid)).Width = _gridWidth;
			// Chart is attached after the grid has been attached and given its width.
			_chart.AttachGanttView(this);

			// Chart starts out visible.
			_chartVisible = true;

			// Grid and chart both start with the custom visual style; theme colours are applied
			// separately through the Reset calls below.
			_grid.VisualStyle = C1.Win.BrateTra.VisualStyle.Custom;
			_chart.VisualStyle = C1.Win.BrateTra.VisualStyle.Custom;

			// Hooking up events
			foreach (var v in new System.Windows.Forms.Control[] { _toolStrip, _borderLabel, _grid, _splitter, _chart })
			{
				// Each of the five child controls (toolbar, border label, grid, splitter, chart)
				// is wired to the same set of element_ handlers, so input and painting on any of
				// them go through one code path.
				v.MouseMove += element_MouseMove;
				v.MouseDown += element_MouseDown;
				v.MouseUp += element_MouseUp;
				v.MouseClick += element_MouseClick;
				v.MouseDoubleClick += element_MouseDoubleClick;
				v.MouseWheel += element_MouseWheel;
				v.MouseHover += element_MouseHover;
				v.KeyDown += element_KeyDown;
				v.KeyUp += element_KeyUp;
				v.KeyPress += element_KeyPress;
				v.Paint += element_Paint;
			}

			// now for setting the backcolor accordingly to the Theme
			ResetBackColor();
			// Colour resets run after the grid, chart and toolbar exist, since each reset can
			// apply its value to those children.
			ResetToolbarBackColor();
			ResetSplitterColor();
			ResetCellBorderColor();
			ResetFixedBackColor();
			ResetFixedForeColor();
			ResetFixedCellBorderColor();
			ResetHighlightBackColor();
			ResetHighlightForeColor();
			ResetEmptyAreaBackColor();

			// to provide compatibility with earlier versions, which didn't support RTL:
			base.RightToLeft = System.Windows.Forms.RightToLeft.No;

			// to add spacing between the level indicator and check image of flexgrid
			// base cell.
			_grid.Tree.Indent = 10;

			// Initialization ends here; the undo stacks, data storage and tooltip below are
			// created after the flag is cleared.
			_initializing = false;


			_undoCommands = new CommandStack();
			_redoCommands = new CommandStack();
			// Storage receives this control as owner and also as its Site, so service lookups from
			// the storage go to this control.
			_dataStorage = new C1.GanttView.RenvaLinStorage(this);
			((System.ComponentModel.Component)(this._dataStorage)).Site = this;

			_superTooltip = new C1SuperTooltip.C1SuperTooltip();

			Assembly assembly = Assembly.GetExecutingAssembly();
			// Loads an embedded PNG from this assembly under the "SplitTask" key; if the resource
			// name does not match, GetManifestResourceStream returns null and Bitmap construction
			// throws.
			_superTooltip.Images.Add("SplitTask", new Bitmap(assembly.GetManifestResourceStream("C1.Win.RenvaLin.Resources.Misc.SplitTask.png")));

			// A zero initial delay shows the tooltip at once; AutoPopDelay 60000 keeps it visible
			// for 60 seconds.
			_superTooltip.InitialDelay = 0;
			_superTooltip.AutoPopDelay = 60000;
		}
		#endregion 

		#region MISCELLANEOUS

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed members are released only when disposing is true, that is, from an explicit
			// Dispose call and not from a finalizer.
			if( disposing )
			{
				// Sets the initializing flag for the rest of teardown, so code that checks it
				// treats the control as not fully set up.
				_initializing = true;

				_progressLine.Dispose();
				_project.Dispose();
				// Both command stacks are emptied and their commands disposed.
				_undoCommands.ClearAndDispose();
				_redoCommands.ClearAndDispose();

				if(components != null)
				{
					components.Dispose();
				}
			}
			// Base disposal runs in both cases, whatever the value of disposing.
			base.Dispose( disposing );
		}

		/// <summary>
		/// Copies localized captions onto toolbar buttons, drop-downs, drop-down items and
		/// context-menu items. Some strings are shared: TaskInformation is used by tsbTaskInfo,
		/// cmTaskInfo and gmTaskInfo. The grid menu uses its own keys, for example Columns for
		/// gmGridColumns and MoveUp for gmMoveUp.
		/// </summary>
		private void Localize()
		{
			tsbLoadFromXml.Text = Localization.Strings.GanttView.LoadFromXml;
			tsbSaveAsXml.Text = Localization.Strings.GanttView.SaveAsXml;
			tsbUndo.Text = Localization.Strings.GanttView.Undo;
			tsbRedo.Text = Localization.Strings.GanttView.Redo;
			tsbGridColumns.Text = Localization.Strings.GanttView.GridColumns;
			tsbMoveTaskUp.Text = Localization.Strings.GanttView.MoveTaskUp;
			tsbMoveTaskDown.Text = Localization.Strings.GanttView.MoveTaskDown;
			tsbTaskInfo.Text = Localization.Strings.GanttView.TaskInformation;
			tsbFieldStyles.Text = Localization.Strings.GanttView.FieldStyles;
			tsbAddTask.Text = Localization.Strings.GanttView.AddTask;
			tsbAddSummaryTask.Text = Localization.Strings.GanttView.AddSummaryTask;
			tsbAddBlankRow.Text = Localization.Strings.GanttView.AddBlankRow;
			tsbDeleteTask.Text = Localization.Strings.GanttView.DeleteTask;
			tsbIndentTask.Text = Localization.Strings.GanttView.IndentTask;
			tsbResources.Text = Localization.Strings.GanttView.ProjectResources;
			tsbProjectInfo.Text = Localization.Strings.GanttView.ProjectInformation;
			tsbWorkingTime.Text = Localization.Strings.GanttView.ChangeWorkingTime;
			tsbTimescale.Text = Localization.Strings.GanttView.Timescale;
			tsbBarStyles.Text = Localization.Strings.GanttView.BarStyles;
			tsbProgressLine.Text = Localization.Strings.GanttView.ProgressLine;
			tsbOutdentTask.Text = Localization.Strings.GanttView.OutdentTask;
			tsbScrollToTask.Text = Localization.Strings.GanttView.ScrollToTask;
			tsbShowProjectSummary.Text = Localization.Strings.GanttView.ShowProjectSummary;
			cmTimescale.Text = Localization.Strings.GanttView.Timescale;
			// Context-menu zoom item and the zoom drop-down's dialog item share the ZoomDialog
			// text; the drop-down button itself uses Zoom.
			cmZoom.Text = Localization.Strings.GanttView.ZoomDialog;
			tsmZoomDialog.Text = Localization.Strings.GanttView.ZoomDialog;
			ddbZoom.Text = Localization.Strings.GanttView.Zoom;
			tsmZoomIn.Text = Localization.Strings.GanttView.ZoomIn;
			tsmZoomOut.Text = Localization.Strings.GanttView.ZoomOut;
			tsbZoomSelectedTask.Text = Localization.Strings.GanttView.ZoomSelectedTask;
			tsbZoomEntireProject.Text = Localization.Strings.GanttView.ZoomEntireProject;
			tsbPrint.Text = Localization.Strings.GanttView.Print;
			tsdFilter.Text = Localization.Strings.GanttView.Filter;
			tsdGroupBy.Text = Localization.Strings.GanttView.GroupBy;
			tsdSort.Text = Localization.Strings.GanttView.Sort;
			tsmTaskMode.Text = Localization.Strings.GanttView.GroupBy_TaskMode;
			tsmTaskComplete.Text = Localization.Strings.GanttView.GroupBy_TaskCompleteVsTaskIncomplete;
			tsmDuration.Text = Localization.Strings.GanttView.GroupBy_Duration;
			tsmMilestones.Text = Localization.Strings.GanttView.GroupBy_Milestones;
			tsmResource.Text = Localization.Strings.GanttView.GroupBy_Resource;
			tsmStatus.Text = Localization.Strings.GanttView.GroupBy_Status;
			tsmConstraintType.Text = Localization.Strings.GanttView.GroupBy_ConstraintType;
			tsmClearGroup.Text = Localization.Strings.GanttView.GroupBy_ClearGroup;
			tsmNewGroupBy.Text = Localization.Strings.GanttView.GroupBy_NewGroupBy;
			tsmMaintainHierarchy.Text = Localization.Strings.GanttView.GroupBy_MaintainHierarchy;
			tsmNoFilter.Text = Localization.Strings.GanttView.NoFilter;
			tsmCompletedTasksFilter.Text = Localization.Strings.GanttView.CompletedTasks;
			tsmDateRangeFilter.Text = Localization.Strings.GanttView.DateRange;
			tsmIncompleteTasksFilter.Text = Localization.Strings.GanttView.IncompleteTasks;
			tsmLateTasksFilter.Text = Localization.Strings.GanttView.LateTasks;
			tsmMilestonesFilter.Text = Localization.Strings.GanttView.Milestones;
			tsmSummaryTasksFilter.Text = Localization.Strings.GanttView.SummaryTasks;
			tsmDurationOnlyTasksFilter.Text = Localization.Strings.GanttView.TasksWithDurationOnly;
			tsmUsingResourceFilter.Text = Localization.Strings.GanttView.UsingResource;
			tsmAdvancedFilter.Text = Localization.Strings.GanttView.AdvancedFilter;
			tsmMoreFilters.Text = Localization.Strings.GanttView.MoreFilters;
			tsmShowRelatedSummaryRows.Text = Localization.Strings.GanttView.ShowRelatedSummaryRows;
			tsmSortByName.Text = Localization.Strings.GanttView.SortByName;
			tsmSortByStartDate.Text = Localization.Strings.GanttView.SortByStartDate;
			tsmSortByFinishDate.Text = Localization.Strings.GanttView.SortByFinishDate;
			tsmSortByDuration.Text = Localization.Strings.GanttView.SortByDuration;
			tsmRemoveSort.Text = Localization.Strings.GanttView.RemoveSort;
			tsmSortBy.Text = Localization.Strings.GanttView.SortBy;
			cmTaskInfo.Text = Localization.Strings.GanttView.TaskInformation;
			cmWorkingTime.Text = Localization.Strings.GanttView.ChangeWorkingTime;
			cmBarStyles.Text = Localization.Strings.GanttView.BarStyles;
			cmProgressLine.Text = Localization.Strings.GanttView.ProgressLine;
			gmGridColumns.Text = Localization.Strings.GanttView.Columns;
			gmTaskInfo.Text = Localization.Strings.GanttView.TaskInformation;
			gmFieldStyles.Text = Localization.Strings.GanttView.FieldStyles;
			gmAddBlankRow.Text = Localization.Strings.GanttView.AddBlankRow;
			gmAddTask.Text = Localization.Strings.GanttView.AddTask;
			gmAddSummaryTask.Text = Localization.Strings.GanttView.AddSummaryTask;
			gmDeleteTask.Text = Localization.Strings.GanttView.DeleteTask;
			gmScrollToTask.Text = Localization.Strings.GanttView.ScrollToTask;
			gmMoveUp.Text = Localization.Strings.GanttView.MoveUp;
			gmMoveDown.Text = Localization.Strings.GanttView.MoveDown;
			cmSplitTask.Text = Localization.Strings.GanttView.SplitTask;
			tsbSplitTask.Text = Localization.Strings.GanttView.SplitTask;
			tsbInactive.Text = Localization.Strings.GanttView.Inactive;
			cmLinkInfo.Text = Localization.Strings.GanttView.LinkInformation;
			cmLayout.Text = Localization.Strings.GanttView.LayoutFormCaption;

		}
		#endregion end of MISCELLANEOUS.

		#region ICONTROLDESIGNER RELATED

		/// <summary>
		/// Designer initialization: the grid and chart enter their own init state first, then the
		/// control marks itself as initializing and suspends zoom-factor change handling until
		/// EndInit.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		void ISupportInitialize.BeginInit()
		{
			_grid.BeginInit();
			_chart.BeginInit();

			_initializing = true;
			SuspendZoomFactorChanged();
		}

		/// <summary>
		/// Finishes designer loading in a fixed order: column captions are checked, zoom handling
		/// is resumed, the initializing flag is cleared, the model is rebuilt, the grid and chart
		/// end their init, and only then is rebinding allowed and the grid bound.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		void ISupportInitialize.EndInit()
		{
			// Verify columns.
			foreach (BaseColumn c in _columns)
			{
				// Columns saved without a caption get one. A TaskPropertyColumn initializes its
				// own defaults; any other column is treated as a CustomFieldColumn and takes its
				// Name as the caption.
				if (string.IsNullOrEmpty(c.Caption))
				{
					if (c is TaskPropertyColumn)
					{
						(c as TaskPropertyColumn).InitColumn();
					}
					else
					{
						c.Caption = (c as CustomFieldColumn).Name;
					}
				}
			}

			// Zoom handling resumes while the initializing flag is still set, and the flag is
			// cleared right after.
			ResumeZoomFactorChanged();

			_initializing = false;
			
			// Culture settings are set up before the row height is recalculated and before the
			// project tasks are rescheduled and the task model refreshed.
			_schedule.SetupCultureInfo();
			UpdateDefaultRowHeight();			
			_project.RescheduleTasks();
			RefreshTaskModel();

			// Grid and chart leave their init state only after the task model has been refreshed.
			_grid.EndInit();
			_chart.EndInit();

			// Turning on rebinding here means the grid is first bound in full only once all
			// initialization is done.
			_allowRebinding = true;
			RebindGrid(true);
		}

		#endregion

		#region XML IMPORT AND EXPORT

		/// <summary>
		/// Saves XML output of RenvaLin control.
		/// </summary>
		/// <param name="fileName">Name of XML file.</param>
		public void SaveXml(string fileName)
		{
			// Defaults to UTF-8 encoding.
			SaveXml(fileName, System.Text.Encoding.UTF8);
		}

		/// <summary>
		/// Saves XML output of RenvaLin control using passed encoding.
		/// </summary>
		/// <param name="fileName">Name of XML file.</param>
		/// <param name="encoding">Encoding for XML.</param>
		public void SaveXml(string fileName, System.Text.Encoding encoding)
		{
			XmlWriter writer = null;

			try
			{
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Encoding = encoding;
				// Indented output puts each element on its own line.
				settings.Indent = true;

				// XmlWriter.Create with a file name creates the file or overwrites an existing
				// one.
				writer = XmlWriter.Create(fileName, settings);
				SaveXml(writer);
				writer.Flush();
			}
			finally
			{
				// Writer is closed in the finally block even when serialization throws; the null
				// check covers a failure inside XmlWriter.Create.
				if (writer != null)
				{
					writer.Close();
				}
			}
		}

		/// <summary>
		/// Saves XML output of RenvaLin control.
		/// </summary>
		/// <param name="stream">Output stream.</param>
		public void SaveXml(System.IO.Stream stream)
		{
			// Defaults to UTF-8 encoding.
			SaveXml(stream, System.Text.Encoding.UTF8);
		}

		/// <summary>
		/// Saves XML output of RenvaLin control using passed encoding.
		/// </summary>
		/// <param name="stream">Output stream of XML data.</param>
		/// <param name="encoding">Encoding for XML.</param>
		public void SaveXml(System.IO.Stream stream, System.Text.Encoding encoding)
		{
			XmlWriter writer = null;

			try
			{
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Encoding = encoding;
				settings.Indent = true;

				// Settings leave CloseOutput at its default of false, so closing this writer
				// leaves the caller's stream open; the caller keeps ownership of the stream.
				writer = XmlWriter.Create(stream, settings);
				SaveXml(writer);
				writer.Flush();
			}
			finally
			{
				if (writer != null)
				{
					writer.Close();
				}
			}
		}

		/// <summary>
		/// Saves XML output of RenvaLin control.
		/// Writes serialized data to the passed writer.
		/// </summary>
		/// <param name="writer"><see cref="System.Xml.XmlWriter"/> instance.</param>
		public void SaveXml(System.Xml.XmlWriter writer)
		{
			// Wraps the content in a "ganttView" element, the same name that LoadXml(XmlDocument)
			// looks for; SaveInner writes the content between the start and end tags.
			writer.WriteStartElement("ganttView");
			SaveInner(writer);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Loads XML file to list initializing <see cref="RenvaLin"/>.
		/// </summary>
		/// <param name="fileName">Name of XML file.</param>
		public void LoadXml(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			// A null XmlResolver stops the document from resolving external resources such as DTDs
			// or external entities while loading.
			doc.XmlResolver = null;
			doc.Load(fileName);
			LoadXml(doc);
		}

		/// <summary>
		/// Loads XML from stream initializing <see cref="RenvaLin"/>.
		/// </summary>
		/// <param name="stream">Input stream of XML data.</param>
		public void LoadXml(Stream stream)
		{
			XmlDocument doc = new XmlDocument();
			// Same setting as the file overload: external resources are not resolved while the
			// stream is loaded.
			doc.XmlResolver = null;
			doc.Load(stream);
			LoadXml(doc);
		}

		/// <summary>
		/// Initializes or loads <see cref="RenvaLin"/>
		/// from passed <see cref="XmlDocument"/>.
		/// </summary>
		/// <param name="doc"><see cref="XmlDocument"/> instance.</param>
		public void LoadXml(XmlDocument doc)
		{
			// "ganttView" must be a direct child of the document node, that is, the root element;
			// otherwise an XmlException with a localized message is thrown before any state
			// changes.
			XmlNode root = doc.SelectSingleNode("ganttView");
			if (root == null)
				throw new XmlException(Localization.DesignStrings.GanttViewNotFound);

			// Updates and task-model notifications are suspended for the whole load; the finally
			// block ends and resumes them in the same pairing.
			BeginUpdate();
			_project.TaskModel.SuspendTaskModel();

            try
			{
				// LoadInner reads the children of the root element into the control.
				LoadInner(root);

				// Chart scroll adjustment is turned back on only if loading finished without an
				// exception.
				_chart.IgnoreScrollingAdjust = false;
			}
			finally
			{
				// Cleanup runs whether or not LoadInner succeeded: updates end, the task model
				// resumes and is refreshed, and the sort check marks are brought up to date.
				EndUpdate();
				_project.TaskModel.ResumeTaskModel();
				RefreshTaskModel();
                // Sort menu check marks are updated after the task model has been refreshed from
                // the loaded data.
                UpdateSortCheckMark();
			}
		}
		#endregion
	}
}
