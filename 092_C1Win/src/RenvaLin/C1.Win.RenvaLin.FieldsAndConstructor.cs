/*
 * Builds and persists a Gantt-chart UserControl. The fields hold default colors and sizes, display
 * flags, reentrancy guards, event delegates and the toolbar and menu items. The constructor
 * creates the model objects (project, schedule, columns, timescale, progress line, print info),
 * prepares the two embedded grids and routes mouse, keyboard and paint events from five child
 * controls to shared handlers. ISupportInitialize brackets designer setup with the initializing
 * flag and a timescale layout suspension; EndInit fills blank column captions, then initializes
 * schedule and project before ending the grids' own init. The file and stream overloads of SaveXml
 * and LoadXml all funnel into the XmlWriter and XmlDocument versions, which write or read one
 * "ganttView" element.
 */
namespace C1.Win.RenvaLin
{
    [C1.Win.RenvaLin.Localization.C1Description("RenvaLin", "Represents the Gantt Chart control.")]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Drawing.ToolboxBitmap(typeof(RenvaLin), "RenvaLin.png")]
    [System.ComponentModel.ToolboxItem(true)]
    [System.ComponentModel.LicenseProviderAttribute(typeof(System.ComponentModel.LicenseProvider))]
    [System.ComponentModel.Designer("C1.Win.RenvaLin.Design.GanttViewDesigner, C1.Win.RenvaLin.4")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    public partial class RenvaLin : System.Windows.Forms.UserControl, System.ComponentModel.ISupportInitialize, System.ComponentModel.ISite, C1.Win.C1Themes.Shared.IC1ThemeControl
    {
        /// <summary>
        /// Task model owner. It is created in the constructor, initialized in EndInit, disposed in
        /// Dispose, and its TaskModel is put in an update bracket while XML loads.
        /// </summary>
        private Project project;
        private Schedule schedule;
        private int rowHeight = 19;
        /// <summary>
        /// Used once, as the starting width of the left grid. initializeStyles writes gridWidth
        /// against the literal 300, so changing this value alone leaves the two out of step.
        /// </summary>
        private int gridWidthDefault = 300;
        private int gridLineWidth = 1;
        private int updateSuppressDepth;
        private float barOpacity = -1f;
        /// <summary>
        /// Bar, summary, milestone and nonworking-time colors start from GanttResources values
        /// rather than Color.Empty.
        /// </summary>
        private System.Drawing.Color barBackColor = GanttResources.RedColor;
        private System.Drawing.Color summaryBarColor = GanttResources.OrangeColor;
        private System.Drawing.Color milestoneColor = GanttResources.SilverColor;
        private System.Drawing.Color nonworkingTimeColorValue = GanttResources.SmokeColor;
        /// <summary>
        /// These colors start as Color.Empty. The constructor then runs Reset methods for the
        /// toolbar, splitter, cell border, fixed back/fore/border, highlight back/fore and
        /// empty-area colors, so those entries get their values only after these initializers.
        /// </summary>
        private System.Drawing.Color toolbarBackColorValue = System.Drawing.Color.Empty;
        private System.Drawing.Color fixedBackColorValue = System.Drawing.Color.Empty;
        private System.Drawing.Color fixedCellBorderColorValue = System.Drawing.Color.Empty;
        private System.Drawing.Color fixedForeColorValue = System.Drawing.Color.Empty;
        private System.Drawing.Color cellBorderColorValue = System.Drawing.Color.Empty;
        private System.Drawing.Color highlightBackColorValue = System.Drawing.Color.Empty;
        private System.Drawing.Color highlightForeColorValue = System.Drawing.Color.Empty;
        private System.Drawing.Color emptyAreaBackColorValue = System.Drawing.Color.Empty;
        private System.Drawing.Color splitterColorValue = System.Drawing.Color.Empty;
        private System.Drawing.Color gridForeColorValue = System.Drawing.Color.Empty;
        private System.Drawing.Color barTextForeColorValue = System.Drawing.Color.Empty;
        /// <summary>
        /// Group rows start from a GanttResources color. initializeStyles writes it only when
        /// ShouldSerializeGroupBackColor allows it.
        /// </summary>
        private System.Drawing.Color groupBackColor = GanttResources.ChiffonColor;
        private ColumnCollection columnList;
        private string captionText = string.Empty;
        /// <summary>
        /// True while the constructor runs, between BeginInit and EndInit, and again from the start
        /// of Dispose.
        /// </summary>
        private bool initializing;
        /// <summary>
        /// Set only at the end of EndInit, after the grids have finished their own EndInit.
        /// </summary>
        private bool initCompleted;
        private bool selectionChanging;
        private bool scrollSyncing;
        private bool showNonworkingTimeFlag = true;
        private bool showStartFinishFlag = true;
        private bool showLinksFlag = true;
        private bool showLinksFlag2 = true;
        private bool gridUpdating;
        private bool chartUpdating;
        private bool layoutPending;
        private bool gridWidthApplied;
        private bool gridWidthChanging;
        private bool showProjectSummaryFlag = true;
        private bool chartZoomUpdating;
        private bool zoomFactorSet;
        private int barHeightOverride = -1;
        private bool showProjectSummaryFlag2;
        private bool grouping;
        private bool groupingChanging;
        private bool readOnlyFlag;
        private int gridRowIndex;
        private Timescale timescale;
        private ProgressLine progressLine;
        private C1.Win.RenvaLin.Printing.PrintInfo printInfo;
        private bool printingEnabled;
        private GroupDefinition groupDefinition;
        private FilterDefinition filterDefinition;
        private System.Drawing.Font barTextFont;
        /// <summary>
        /// Only this override font, and not barTextFont, is written to XML, and only when it is
        /// non-null.
        /// </summary>
        private System.Drawing.Font barTextFontOverride;
        private System.Drawing.Font groupFont;
        private System.Drawing.Font summaryFont;
        /// <summary>
        /// initializeStyles writes this against the literal 11, and only when
        /// ShouldSerializeBarHeight returns true.
        /// </summary>
        private int barHeight = 11;
        /// <summary>
        /// Created in the constructor with this control as owner, the "VisualStyle" key and
        /// VisualStyle.Custom as its value.
        /// </summary>
        private ValueRegistry<VisualStyle> styleRegistry;
        /// <summary>
        /// Created with the field initializer, so it exists before the constructor body. SaveXml
        /// writes it last through XmlSerializer.
        /// </summary>
        private Options options = new Options();
        private GridFilterController sortDefinition;
        /// <summary>
        /// Both stacks are created only after initializing is cleared. Dispose clears them but does
        /// not release them.
        /// </summary>
        private CommandStack undoStack;
        private CommandStack redoStack;
        /// <summary>
        /// Created in the constructor with this control as its Site, because the control implements
        /// ISite itself.
        /// </summary>
        private C1.GanttView.RenvaLinStorage dataStorage;
        private BarHitInfo resourceStore;
        private bool adaptiveBarHeight;
        private C1.Win.C1SuperTooltip.C1SuperTooltip superTooltip;
        /// <summary>
        /// Looked up once per type by reflection as a non-public instance method. GetMethod returns
        /// null when no such method exists and throws AmbiguousMatchException when overloads share
        /// the name.
        /// </summary>
        private static System.Reflection.MethodInfo shouldSerializeForeColorMethod = typeof(RenvaLin).GetMethod("ShouldSerializeForeColor", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        /// <summary>
        /// Backing delegates for the events this control exposes, one field per event.
        /// </summary>
        private System.EventHandler cultureInfoChangedHandler;
        private System.EventHandler selectedIndexChangedHandler;
        private System.EventHandler zoomFactorChangedHandler;
        private System.EventHandler beforeZoomFactorChangeHandler;
        private System.ComponentModel.CancelEventHandler beforePrintHandler;
        private System.ComponentModel.CancelEventHandler beforePrintPreviewHandler;
        private System.ComponentModel.CancelEventHandler beforeFilterHandler;
        private System.EventHandler afterFilterHandler;
        private CancelTaskEventHandler beforeAddTaskHandler;
        private CancelTaskEventHandler beforeRemoveTaskHandler;
        private CancelTaskEventHandler beforeEditTaskHandler;
        private CancelTaskEventHandler afterEditTaskHandler;
        private ShowDialogEventHandler showDialogHandler;
        private System.EventHandler autoValidateChangedHandler;
        private System.EventHandler autoSizeChangedHandler;
        private System.EventHandler contextMenuStripChangedHandler;
        private System.EventHandler backgroundImageChangedHandler;
        private System.EventHandler backgroundImageLayoutChangedHandler;
        private System.EventHandler clickHandler;
        private System.EventHandler doubleClickHandler;
        private System.Windows.Forms.ControlEventHandler controlAddedHandler;
        private System.Windows.Forms.ControlEventHandler controlRemovedHandler;
        private System.EventHandler enterHandler;
        private System.EventHandler leaveHandler;
        private System.EventHandler paddingChangedHandler;
        private System.Windows.Forms.ScrollEventHandler scrollHandler;
        private System.EventHandler textChangedHandler;
        private System.EventHandler backColorChangedHandler;
        private bool eventsHooked;
        /// <summary>
        /// Container filled by InitializeComponent. Dispose disposes it only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Toolbar and context-menu items. Their Text values are assigned in applyLocalizedText,
        /// not in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.ToolStripButton gridColumnsButton;
        private System.Windows.Forms.ToolStripButton barStylesButton;
        private System.Windows.Forms.ToolStripButton taskInfoButton;
        private System.Windows.Forms.ToolStripButton projectResourcesButton;
        private System.Windows.Forms.ToolStripButton timescaleButton;
        private System.Windows.Forms.ToolStripButton workingTimeButton;
        private System.Windows.Forms.ToolStripSeparator separator1;
        private System.Windows.Forms.ToolStripButton projectInfoButton;
        private System.Windows.Forms.ToolStripButton saveXmlButton;
        private System.Windows.Forms.ToolStripSeparator separator2;
        private System.Windows.Forms.ToolStripButton addTaskButton;
        private System.Windows.Forms.ToolStripButton deleteTaskButton;
        private System.Windows.Forms.ToolStripMenuItem gridTaskInfoMenuItem;
        private System.Windows.Forms.ToolStripMenuItem chartTaskInfoMenuItem;
        private System.Windows.Forms.ToolStripMenuItem linkInfoMenuItem;
        private System.Windows.Forms.ToolStripMenuItem barStylesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem columnsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addTaskMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem deleteTaskMenuItem;
        private System.Windows.Forms.ToolStripMenuItem timescaleMenuItem;
        private System.Windows.Forms.ToolStripMenuItem workingTimeMenuItem;
        private System.Windows.Forms.ToolStripSeparator separator3;
        private System.Windows.Forms.ToolStripButton moveTaskUpButton;
        private System.Windows.Forms.ToolStripButton moveTaskDownButton;
        private System.Windows.Forms.ToolStripMenuItem moveUpMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveDownMenuItem;
        private System.Windows.Forms.ToolStripButton addBlankRowButton;
        private System.Windows.Forms.ToolStripMenuItem addBlankRowMenuItem;
        private System.Windows.Forms.ToolStripButton scrollToTaskButton;
        private System.Windows.Forms.ToolStripMenuItem scrollToTaskMenuItem;
        private System.Windows.Forms.ToolStripSeparator separator4;
        private System.Windows.Forms.ToolStripSeparator separator5;
        private System.Windows.Forms.ToolStripSeparator separator6;
        private System.Windows.Forms.ToolStripSeparator separator7;
        private System.Windows.Forms.ToolStripSeparator separator8;
        private System.Windows.Forms.ToolStripSeparator separator9;
        private System.Windows.Forms.ToolStripSeparator separator10;
        private System.Windows.Forms.ToolStripButton progressLineButton;
        private System.Windows.Forms.ToolStripMenuItem progressLineMenuItem;
        private System.Windows.Forms.ToolStripSeparator separator11;
        private System.Windows.Forms.ToolStripDropDownButton zoomDropDown;
        private System.Windows.Forms.ToolStripMenuItem zoomInMenuItem;
        private System.Windows.Forms.ToolStripSeparator zoomSeparator;
        private System.Windows.Forms.ToolStripMenuItem zoomDropDownDialogItem;
        private System.Windows.Forms.ToolStripMenuItem zoomDialogMenuItem;
        private System.Windows.Forms.ToolStripSeparator separator12;
        private System.Windows.Forms.ToolStripButton zoomSelectedTaskButton;
        private System.Windows.Forms.ToolStripButton zoomEntireProjectButton;
        private System.Windows.Forms.ToolStripSeparator separator13;
        private System.Windows.Forms.ToolStripButton addSummaryTaskButton;
        private System.Windows.Forms.ToolStripButton indentTaskButton;
        private System.Windows.Forms.ToolStripButton outdentTaskButton;
        private System.Windows.Forms.ToolStripDropDownButton groupByDropDown;
        private System.Windows.Forms.ToolStripMenuItem groupByTaskModeItem;
        private System.Windows.Forms.ToolStripMenuItem groupByDurationItem;
        private System.Windows.Forms.ToolStripMenuItem groupByMilestonesItem;
        private System.Windows.Forms.ToolStripMenuItem groupByResourceItem;
        private System.Windows.Forms.ToolStripMenuItem groupByStatusItem;
        private System.Windows.Forms.ToolStripMenuItem groupByCompleteItem;
        private System.Windows.Forms.ToolStripMenuItem groupByConstraintTypeItem;
        private System.Windows.Forms.ToolStripSeparator groupBySeparator;
        private System.Windows.Forms.ToolStripMenuItem clearGroupItem;
        private System.Windows.Forms.ToolStripMenuItem maintainHierarchyItem;
        private System.Windows.Forms.ToolStripMenuItem newGroupByItem;
        private System.Windows.Forms.ToolStripMenuItem addSummaryTaskMenuItem;
        private System.Windows.Forms.ToolStripDropDownButton filterDropDown;
        private System.Windows.Forms.ToolStripMenuItem noFilterItem;
        private System.Windows.Forms.ToolStripMenuItem completedTasksItem;
        private System.Windows.Forms.ToolStripMenuItem dateRangeItem;
        private System.Windows.Forms.ToolStripMenuItem incompleteTasksItem;
        private System.Windows.Forms.ToolStripMenuItem lateTasksItem;
        private System.Windows.Forms.ToolStripMenuItem milestonesItem;
        private System.Windows.Forms.ToolStripMenuItem summaryTasksItem;
        private System.Windows.Forms.ToolStripMenuItem durationOnlyItem;
        private System.Windows.Forms.ToolStripMenuItem usingResourceItem;
        private System.Windows.Forms.ToolStripSeparator filterSeparator;
        private System.Windows.Forms.ToolStripMenuItem showRelatedSummaryRowsItem;
        private System.Windows.Forms.ToolStripMenuItem advancedFilterItem;
        private System.Windows.Forms.ToolStripMenuItem moreFiltersItem;
        private System.Windows.Forms.ToolStripDropDownButton sortDropDown;
        private System.Windows.Forms.ToolStripMenuItem sortByNameItem;
        private System.Windows.Forms.ToolStripMenuItem sortByStartItem;
        private System.Windows.Forms.ToolStripMenuItem sortByFinishItem;
        private System.Windows.Forms.ToolStripMenuItem sortByDurationItem;
        private System.Windows.Forms.ToolStripSeparator sortSeparator;
        private System.Windows.Forms.ToolStripMenuItem removeSortItem;
        private System.Windows.Forms.ToolStripMenuItem sortByItem;
        private System.Windows.Forms.ToolStripButton undoButton;
        private System.Windows.Forms.ToolStripSeparator separator14;
        private System.Windows.Forms.ToolStripButton redoButton;
        private System.Windows.Forms.ToolStripMenuItem fieldStylesMenuItem;
        private System.Windows.Forms.ToolStripButton fieldStylesButton;
        private System.Windows.Forms.ToolStripSeparator separator15;
        private System.Windows.Forms.ToolStripMenuItem splitTaskMenuItem;
        private System.Windows.Forms.ToolStripButton inactiveButton;
        private System.Windows.Forms.ToolStripMenuItem layoutMenuItem;
        private System.Windows.Forms.ToolStripButton splitTaskButton;
        private const string resourcePrefix = "RenvaLin\\";
        private bool themeApplied;

        public RenvaLin()
        {
            // The license is created before any child control or model object exists.
            C1.Util.Licensing.RuntimeLicenseProvider.CreateLicense(typeof(RenvaLin), this);
            // Stays true through the grid setup and the color resets below, and is cleared just
            // before the undo stacks are built.
            this.initializing = true;
            this.styleRegistry = new ValueRegistry<VisualStyle>(this, "VisualStyle", C1.Win.RenvaLin.VisualStyle.Custom);
            // With Opaque set, WinForms does not paint the background first; the control and its
            // children must cover the whole area.
            this.SetStyle(System.Windows.Forms.ControlStyles.Opaque, true);
            // Creates the child controls and tool items. It must run before applyLocalizedText,
            // which assigns their Text, and before any code that touches gridView, chartGrid or
            // printButton.
            this.InitializeComponent();
            this.applyLocalizedText();
            // Each model object receives this control as its owner. Columns are built after
            // project and schedule, and their ListChanged is hooked immediately so later column
            // edits reach HandleListChanged.
            this.project = new Project(this);
            this.schedule = new Schedule(this);
            this.columnList = new ColumnCollection(this);
            this.columnList.ListChanged += new System.ComponentModel.ListChangedEventHandler(this.HandleListChanged);
            this.timescale = new Timescale(this);
            this.progressLine = new ProgressLine(this);
            this.printInfo = new C1.Win.RenvaLin.Printing.PrintInfo(this);
            // The print info's cancelable events are forwarded to this control's handlers, and the
            // print button takes its initial Enabled state from IsPrintingEnabled.
            this.printInfo.BeforePrint += new System.ComponentModel.CancelEventHandler(this.HandleBeforePrint);
            this.printInfo.BeforePrintPreview += new System.ComponentModel.CancelEventHandler(this.HandleBeforePrintPreview);
            this.printButton.Enabled = this.printInfo.IsPrintingEnabled;
            ((GanttGridBase)this.gridView).Initialize(this);
            ((System.Windows.Forms.Control)this.gridView).Width = this.gridWidthDefault;
            ((GanttGridBase)this.chartGrid).Initialize(this);
            // Marks that gridWidthDefault has been applied to the left grid, right after the grids
            // are initialized and the width is set.
            this.gridWidthApplied = true;
            ((C1.Win.BrateTra.BrateTraBase)this.gridView).VisualStyle = C1.Win.BrateTra.VisualStyle.Custom;
            ((C1.Win.BrateTra.BrateTraBase)this.chartGrid).VisualStyle = C1.Win.BrateTra.VisualStyle.Custom;
            // The toolbar, its label, both grids and the splitter all share one set of input and
            // paint handlers, so each handler can be raised by any of these five senders.
            foreach (System.Windows.Forms.Control control in new System.Windows.Forms.Control[] { this.toolStrip, this.toolbarLabel, this.gridView, this.splitter, this.chartGrid })
            {
                control.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GridMouseMove);
                control.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GridMouseDown);
                control.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GridMouseUp);
                control.MouseClick += new System.Windows.Forms.MouseEventHandler(this.GridMouseClick);
                control.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.GridMouseDoubleClick);
                control.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.GridMouseWheel);
                control.MouseHover += new System.EventHandler(this.GridMouseHover);
                control.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GridKeyDown);
                control.KeyUp += new System.Windows.Forms.KeyEventHandler(this.GridKeyUp);
                control.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.GridKeyPress);
                control.Paint += new System.Windows.Forms.PaintEventHandler(this.GridPaint);
            }
            // Resets run after the grids exist and while initializing is still true. BackColor is
            // reset here even though it has no field of its own in this list.
            ResetBackColor();
            ResetToolbarBackColor();
            ResetSplitterColor();
            ResetCellBorderColor();
            ResetFixedBackColor();
            ResetFixedForeColor();
            ResetFixedCellBorderColor();
            ResetHighlightBackColor();
            ResetHighlightForeColor();
            ResetEmptyAreaBackColor();
            // Set through base, which forces left-to-right layout at construction time.
            base.RightToLeft = System.Windows.Forms.RightToLeft.No;
            ((C1.Win.BrateTra.BrateTraBase)this.gridView).Tree.Indent = 10;
            // Setup that follows (undo stacks, storage, tooltip) runs with initializing already
            // false.
            this.initializing = false;
            this.undoStack = new CommandStack();
            this.redoStack = new CommandStack();
            // The storage component is sited on this control, which acts as its ISite.
            this.dataStorage = new C1.GanttView.RenvaLinStorage(this);
            ((System.ComponentModel.Component)this.dataStorage).Site = this;
            // The tooltip loads its "SplitTask" image from an embedded resource of this assembly.
            // The resource name must match the full manifest name exactly, or
            // GetManifestResourceStream returns null and the Bitmap cannot be built.
            this.superTooltip = new C1.Win.C1SuperTooltip.C1SuperTooltip();
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            ((C1.Win.SuperTooltip.C1SuperTooltipBase)this.superTooltip).Images.Add("SplitTask", new System.Drawing.Bitmap(assembly.GetManifestResourceStream("C1.Win.RenvaLin.Resources.Misc.SplitTask.png")));
            ((C1.Win.SuperTooltip.C1SuperTooltipBase)this.superTooltip).InitialDelay = 0;
            ((C1.Win.SuperTooltip.C1SuperTooltipBase)this.superTooltip).AutoPopDelay = 60000;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Setting initializing again before teardown puts the control back into the same
                // state as during construction while its parts are released.
                this.initializing = true;
                // The progress line is disposed before the project, and the undo and redo stacks
                // are emptied but kept.
                this.progressLine.Dispose();
                this.project.Dispose();
                this.undoStack.Clear();
                this.redoStack.Clear();
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            // Runs for both disposing and finalizer calls; only managed cleanup is skipped when
            // disposing is false.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Assigns display text to toolbar buttons, drop-downs and menu items from the Strings
        /// resources; it is called once from the constructor right after InitializeComponent. Some
        /// strings are shared, for example TaskInformation on the button and on both task-info menu
        /// items, and ZoomDialog on two zoom items.
        /// </summary>
        private void applyLocalizedText()
        {
            this.toolbarButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.LoadFromXml;
            this.saveXmlButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.SaveAsXml;
            this.undoButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.Undo;
            this.redoButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.Redo;
            this.gridColumnsButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.GridColumns;
            this.moveTaskUpButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.MoveTaskUp;
            this.moveTaskDownButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.MoveTaskDown;
            this.taskInfoButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.TaskInformation;
            this.fieldStylesButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.FieldStyles;
            this.addTaskButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.AddTask;
            this.addSummaryTaskButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.AddSummaryTask;
            this.addBlankRowButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.AddBlankRow;
            this.deleteTaskButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.DeleteTask;
            this.indentTaskButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.IndentTask;
            this.projectResourcesButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.ProjectResources;
            this.projectInfoButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.ProjectInformation;
            this.workingTimeButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.ChangeWorkingTime;
            this.timescaleButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.Timescale;
            this.barStylesButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.BarStyles;
            this.progressLineButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.ProgressLine;
            this.outdentTaskButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.OutdentTask;
            this.scrollToTaskButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.ScrollToTask;
            this.projectSummaryButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.ShowProjectSummary;
            this.timescaleMenuItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.Timescale;
            this.zoomDialogMenuItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.ZoomDialog;
            this.zoomDropDownDialogItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.ZoomDialog;
            this.zoomDropDown.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.Zoom;
            this.zoomInMenuItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.ZoomIn;
            this.menuItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.ZoomOut;
            this.zoomSelectedTaskButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.ZoomSelectedTask;
            this.zoomEntireProjectButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.ZoomEntireProject;
            this.printButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.Print;
            this.filterDropDown.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.Filter;
            this.groupByDropDown.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.GroupBy;
            this.sortDropDown.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.Sort;
            this.groupByTaskModeItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.GroupBy_TaskMode;
            this.groupByCompleteItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.GroupBy_TaskCompleteVsTaskIncomplete;
            this.groupByDurationItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.GroupBy_Duration;
            this.groupByMilestonesItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.GroupBy_Milestones;
            this.groupByResourceItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.GroupBy_Resource;
            this.groupByStatusItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.GroupBy_Status;
            this.groupByConstraintTypeItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.GroupBy_ConstraintType;
            this.clearGroupItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.GroupBy_ClearGroup;
            this.newGroupByItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.GroupBy_NewGroupBy;
            this.maintainHierarchyItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.GroupBy_MaintainHierarchy;
            this.noFilterItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.NoFilter;
            this.completedTasksItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.CompletedTasks;
            this.dateRangeItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.DateRange;
            this.incompleteTasksItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.IncompleteTasks;
            this.lateTasksItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.LateTasks;
            this.milestonesItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.Milestones;
            this.summaryTasksItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.SummaryTasks;
            this.durationOnlyItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.TasksWithDurationOnly;
            this.usingResourceItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.UsingResource;
            this.advancedFilterItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.AdvancedFilter;
            this.moreFiltersItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.MoreFilters;
            this.showRelatedSummaryRowsItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.ShowRelatedSummaryRows;
            this.sortByNameItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.SortByName;
            this.sortByStartItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.SortByStartDate;
            this.sortByFinishItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.SortByFinishDate;
            this.sortByDurationItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.SortByDuration;
            this.removeSortItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.RemoveSort;
            this.sortByItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.SortBy;
            this.chartTaskInfoMenuItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.TaskInformation;
            this.workingTimeMenuItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.ChangeWorkingTime;
            this.barStylesMenuItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.BarStyles;
            this.progressLineMenuItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.ProgressLine;
            this.columnsMenuItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.Columns;
            this.gridTaskInfoMenuItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.TaskInformation;
            this.fieldStylesMenuItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.FieldStyles;
            this.addBlankRowMenuItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.AddBlankRow;
            this.addTaskMenuItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.AddTask;
            this.addSummaryTaskMenuItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.AddSummaryTask;
            this.deleteTaskMenuItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.DeleteTask;
            this.scrollToTaskMenuItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.ScrollToTask;
            this.moveUpMenuItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.MoveUp;
            this.moveDownMenuItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.MoveDown;
            this.splitTaskMenuItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.SplitTask;
            this.splitTaskButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.SplitTask;
            this.inactiveButton.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.Inactive;
            this.linkInfoMenuItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.LinkInformation;
            this.layoutMenuItem.Text = C1.Win.RenvaLin.Localization.Strings.GanttView.LayoutFormCaption;
        }

        /// <summary>
        /// The grids enter their init state first, then the flag is set and timescale layout is
        /// suspended. EndInit undoes these in a different order: timescale layout first, the grids
        /// last.
        /// </summary>
        void System.ComponentModel.ISupportInitialize.BeginInit()
        {
            ((C1.Win.BrateTra.BrateTraBase)this.gridView).BeginInit();
            ((C1.Win.BrateTra.BrateTraBase)this.chartGrid).BeginInit();
            this.initializing = true;
            this.SuspendTimescaleLayout();
        }

        void System.ComponentModel.ISupportInitialize.EndInit()
        {
            // Fills blank captions after designer-set columns exist. A TaskPropertyColumn resets
            // its caption; any other column is cast to CustomFieldColumn and given its Name. This
            // assumes every column is one of those two types, because a null from the cast would
            // throw here.
            foreach (BaseColumn column in this.columnList)
            {
                if (string.IsNullOrEmpty(column.Caption))
                {
                    if (column is TaskPropertyColumn)
                    {
                        (column as TaskPropertyColumn).ResetCaption();
                    }
                    else
                    {
                        column.Caption = (column as CustomFieldColumn).Name;
                    }
                }
            }
            // Timescale layout resumes and the flag clears before schedule and project are
            // initialized, so their setup runs outside the initializing state.
            this.ResumeTimescaleLayout();
            this.initializing = false;
            // Order: schedule, then grid fonts, then project, then grouping. The grids end their
            // init only after all of these steps.
            this.schedule.Initialize();
            this.ApplyFontToGrids();
            this.project.Initialize();
            this.RefreshGrouping();
            ((C1.Win.BrateTra.BrateTraBase)this.gridView).EndInit();
            ((C1.Win.BrateTra.BrateTraBase)this.chartGrid).EndInit();
            // initCompleted is set before RefreshGridState(true), so the refresh already sees a
            // completed initialization.
            this.initCompleted = true;
            this.RefreshGridState(true);
        }

        public void SaveXml(string fileName)
        {
            // Defaults to Encoding.UTF8, whose preamble makes XmlWriter emit a byte-order mark at
            // the start of the output.
            SaveXml(fileName, System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// Creates or overwrites the file with indented output. Flush runs only after a successful
        /// write, while Close runs in finally, so the file handle is released even when writing
        /// throws.
        /// </summary>
        public void SaveXml(string fileName, System.Text.Encoding encoding)
        {
            System.Xml.XmlWriter writer = null;
            try
            {
                System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                settings.Encoding = encoding;
                settings.Indent = true;
                writer = System.Xml.XmlWriter.Create(fileName, settings);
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

        public void SaveXml(System.IO.Stream stream)
        {
            SaveXml(stream, System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// Same as the file version, but XmlWriter.Create on a stream leaves CloseOutput false by
        /// default, so Close flushes the writer and leaves the caller's stream open and positioned
        /// after the XML.
        /// </summary>
        public void SaveXml(System.IO.Stream stream, System.Text.Encoding encoding)
        {
            System.Xml.XmlWriter writer = null;
            try
            {
                System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                settings.Encoding = encoding;
                settings.Indent = true;
                writer = System.Xml.XmlWriter.Create(stream, settings);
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
        /// Writes only the ganttView element and its content through initializeStyles. It never
        /// writes a document start, so the caller owns the writer's state and lifetime.
        /// </summary>
        public void SaveXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("ganttView");
            this.initializeStyles(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// With XmlResolver set to null, external entities and DTDs referenced by the file are not
        /// fetched during Load.
        /// </summary>
        public void LoadXml(string fileName)
        {
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            document.XmlResolver = null;
            document.Load(fileName);
            LoadXml(document);
        }

        /// <summary>
        /// Same loading rules as the file version. Document.Load reads from the stream's current
        /// position.
        /// </summary>
        public void LoadXml(System.IO.Stream stream)
        {
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            document.XmlResolver = null;
            document.Load(stream);
            LoadXml(document);
        }

        public void LoadXml(System.Xml.XmlDocument doc)
        {
            // SelectSingleNode on the document matches only a root element named ganttView. When
            // it is missing, the exception is thrown before any update bracket opens, so nothing
            // is left suspended.
            System.Xml.XmlNode node = doc.SelectSingleNode("ganttView");
            if (node == null)
            {
                throw new System.Xml.XmlException(C1.Win.RenvaLin.Localization.Strings.Design.GanttViewNotFound);
            }
            // The control's and the task model's updates are both suspended while LoadFromXml
            // rebuilds state.
            BeginUpdate();
            this.project.TaskModel.BeginUpdate();
            try
            {
                this.LoadFromXml(node);
                // Clearing the pending scroll happens only on the success path.
                this.chartGrid.SetScrollPending(false);
            }
            finally
            {
                // The finally block ends the control's update first, then the model's, which is
                // not the reverse of the order they began. Grouping and sort menu checks are
                // refreshed even when loading threw.
                EndUpdate();
                this.project.TaskModel.EndUpdate();
                this.RefreshGrouping();
                this.UpdateSortMenuChecks();
            }
        }

        /// <summary>
        /// Writes the ganttView attributes and child sections.
        /// </summary>
        private void initializeStyles(System.Xml.XmlWriter writer)
        {
            // Each scalar goes through XmlAttributeHelper.WriteAttribute with its value and a
            // literal default: version 1 against 0, gridWidth against 300, the display flags
            // against true.
            XmlAttributeHelper.WriteAttribute(writer, "version", 1, 0);
            XmlAttributeHelper.WriteAttribute(writer, "gridWidth", GridWidth, 300);
            XmlAttributeHelper.WriteAttribute(writer, "showNonworkingTime", ShowNonworkingTime, true);
            // Colors are written as strings through GanttHelpers.ColorToString, and only when
            // their ShouldSerialize method agrees.
            if (ShouldSerializeNonworkingTimeColor())
            {
                writer.WriteAttributeString("nonworkingTimeColor", GanttHelpers.ColorToString(NonworkingTimeColor));
            }
            XmlAttributeHelper.WriteAttribute(writer, "showStartFinish", ShowStartFinish, true);
            if (ShouldSerializeStartFinishLineColor())
            {
                writer.WriteAttributeString("startFinishLineColor", GanttHelpers.ColorToString(StartFinishLineColor));
            }
            XmlAttributeHelper.WriteAttribute(writer, "showToday", ShowToday, true);
            XmlAttributeHelper.WriteAttribute(writer, "showLinks", ShowLinks, true);
            if (ShouldSerializeTodayLineColor())
            {
                writer.WriteAttributeString("todayLineColor", GanttHelpers.ColorToString(TodayLineColor));
            }
            if (ShouldSerializeMarqueeColor())
            {
                writer.WriteAttributeString("marqueeColor", GanttHelpers.ColorToString(MarqueeColor));
            }
            if (ShouldSerializeBarTextForeColor())
            {
                writer.WriteAttributeString("barTextForeColor", GanttHelpers.ColorToString(BarTextForeColor));
            }
            // Fonts are tested by field rather than by property, so only the override, group and
            // summary fonts are written, and only when set.
            if (this.barTextFontOverride != null)
            {
                writer.WriteAttributeString("barTextFont", GanttHelpers.FontToString(this.barTextFontOverride));
            }
            if (this.groupFont != null)
            {
                writer.WriteAttributeString("groupFont", GanttHelpers.FontToString(this.groupFont));
            }
            if (this.summaryFont != null)
            {
                writer.WriteAttributeString("summaryFont", GanttHelpers.FontToString(this.summaryFont));
            }
            if (ShouldSerializeGroupBackColor())
            {
                writer.WriteAttributeString("groupBackColor", GanttHelpers.ColorToString(this.groupBackColor));
            }
            // barHeight needs both the ShouldSerializeBarHeight check and the default 11 passed to
            // the helper. adaptiveBarHeight is passed with default false and has no extra check.
            if (ShouldSerializeBarHeight())
            {
                XmlAttributeHelper.WriteAttribute(writer, "barHeight", this.barHeight, 11);
            }
            XmlAttributeHelper.WriteAttribute(writer, "adaptiveBarHeight", this.adaptiveBarHeight, false);
            // Child sections are written after all attributes, because XmlWriter does not accept
            // attributes once child content has started. Order: timescale, progressLine, schedule,
            // project, columns, groupDefinition, filterDefinition.
            this.Timescale.WriteXml(writer, "timescale");
            this.ProgressLine.WriteXml(writer, "progressLine");
            this.Schedule.WriteXml(writer, "schedule");
            this.Project.WriteXml(writer, "project");
            Columns.WriteXml(writer, "columns");
            this.GroupDefinition.SaveSection(writer, "groupDefinition");
            this.FilterDefinition.SaveSection(writer, "filterDefinition");
            // An empty prefix mapped to an empty namespace keeps XmlSerializer from adding its
            // default xsi and xsd namespace declarations to the Options element.
            System.Xml.Serialization.XmlSerializerNamespaces namespaces = new System.Xml.Serialization.XmlSerializerNamespaces();
            namespaces.Add("", "");
            // A new serializer is built on every save. Options is written as its own child element
            // after all other sections.
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(Options));
            serializer.Serialize(writer, this.Options, namespaces);
        }
    }
}
