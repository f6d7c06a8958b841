/*
 * Main window of a schema designer. It holds one static Schema, a SchemaDesignerPanel bound to it,
 * docked tool windows in the left, right and bottom panels, and a tab strip whose pages carry
 * per-object designer controls in their Tag. Main builds the form; with a "remoting" argument,
 * Load pulls a control name and schema XML from a SchemaProcess shared-data channel, and a timer
 * ends the app once that shared state is gone. Load reads options, window state and recent
 * connections from the registry, and Closing writes them back. Saving goes to a file, to the
 * shared channel, or to both, and a background thread compares the schema with a database through
 * static fields set before it starts.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Threading;

using C1.Data;
using C1.Data.SchemaObjects;
using static C1.Data.Design.SchemaImporter;
using C1.Data.Designer.Common;
using C1.Data.Design;
using C1.Util.Licensing;
using C1.Util.Localization;


namespace C1.Data.Designer.Gui {
	/// <summary>
	/// Constructor stores the form in the static _this, and the schema and designer panel are
	/// static too, so any control reaches them through Instance, SchemaInfo and SchemaDesigner.
	/// Only one instance is meant to exist at a time.
	/// </summary>
	[LicenseProvider]
	public class MainForm : System.Windows.Forms.Form {
		#region ** fields

		/// <summary>
		/// Window message WndProc intercepts so a system close goes through the same save prompt
		/// and registry persistence as File/Exit.
		/// </summary>
		private const int WM_CLOSE = 0x0010;

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuFileItemReopenEmptyline;
		private System.Windows.Forms.StatusBar statusBar1;
		internal System.Windows.Forms.Splitter splitterTop;
		private System.Windows.Forms.Panel panelRight;
		private System.Windows.Forms.Panel panelLeft;
		private System.Windows.Forms.Panel panelTop;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Panel panelClients;
		internal System.Windows.Forms.Splitter splitterBottom;
		internal System.Windows.Forms.Splitter splitterRight;
		internal System.Windows.Forms.Splitter splitterLeft;
		private System.Windows.Forms.ToolBar toolBarMain;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Tool windows are created and docked in the constructor. Their Visible state drives the
		/// View menu checks and is written to the registry on closing.
		/// </summary>
		private EntitiesListCtrl _entitiesListCtrl;
		private RelationshipsListCtrl _relationshipsListCtrl;
		private DiagramsListCtrl _diagramsListCtrl;
		private TablesListCtrl _tablesListCtrl;
		private ConnectionsListCtrl _connectionsListCtrl;
		private VerificationCtrl _verificationCtrl;
		private ObjectDescriptionCtrl _objectDescriptionCtrl;
		private DiagramDesignerCtrl _schemaGraphControl;
		/// <summary>
		/// Set in the constructor; every static accessor depends on it, so nothing may call
		/// Instance before the constructor reaches that assignment.
		/// </summary>
		private static MainForm _this;
		/// <summary>
		/// Replaced wholesale by OpenSchemaFile and OpenSchemaIfNeeded, so any code holding the old
		/// reference keeps the previous Schema object; ClearSchemaData keeps the same object
		/// instead.
		/// </summary>
		private static Schema _schemaInfo;
		/// <summary>
		/// Schema XML exchanged with the host process: LoadSharedData fills it in Load, and DoSave
		/// rebuilds it from the current schema before WriteSharedData.
		/// </summary>
		private string m_schemaXml;
		/// <summary>
		/// Set by Main from the "remoting" argument; it enables the shared-data load and the exit
		/// timer in Load and skips the license check.
		/// </summary>
		private bool _Remoting;
		/// <summary>
		/// True only while DoSave waits for the host's reply; Closing sends ExitSaved instead of
		/// Exit when it is set.
		/// </summary>
		private bool m_schemaXmlSaved;
		// Set once File/Exit has run the closing logic; Mono's Application.Exit raises Closing again and sends WM_CLOSE.
		private bool _exiting;
		private static SchemaDesignerPanel _schemaDesigner;
		/// <summary>
		/// Loaded from embedded resources in the constructor; the matching properties fall back to
		/// stock cursors or icons whenever a field is null.
		/// </summary>
		private System.Windows.Forms.Cursor _entityCursor;
		private System.Windows.Forms.Cursor _relationCursor;
		private System.Windows.Forms.Cursor _relationIgnoreCursor;
		private System.Drawing.Icon _infinityIcon;
		private System.Windows.Forms.MenuItem menuItemImport;
		private System.Windows.Forms.MenuItem menuItem18;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem27;
		private System.Windows.Forms.MenuItem menuItemClosePage;
		private System.Windows.Forms.MenuItem menuWindowItemClose;
		private System.Windows.Forms.MenuItem menuWindowItemCloseAll;
		private System.Windows.Forms.MenuItem menuItem22;
		private System.Windows.Forms.MenuItem menuFileItemOpen;
		private System.Windows.Forms.OpenFileDialog openFileDialogMain;
		private System.Windows.Forms.SaveFileDialog saveFileDialogMain;
		private System.Windows.Forms.MenuItem menuItemSaveThis;
		private System.Windows.Forms.MenuItem menuItemSaveAs;
		private System.Windows.Forms.MenuItem menuFileItem;
		private System.Windows.Forms.MenuItem menuFileItemExit;
		private System.Windows.Forms.MenuItem menuItemEdit;
		private System.Windows.Forms.MenuItem menuItemView;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem5;
		internal System.Windows.Forms.StatusBarPanel statePanel;
		private System.Windows.Forms.StatusBarPanel pageCounterLabelPanel;
		private System.Windows.Forms.MenuItem menuItemCut;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuItemAbout;
		private System.Windows.Forms.MenuItem menuItemVerify;
		private System.Windows.Forms.MenuItem menuEditItemClear;
		private System.Windows.Forms.MenuItem menuItemDBConnect;
		private System.Windows.Forms.MenuItem menuItemCopy;
		private System.Windows.Forms.MenuItem menuEditItemPaste;
		private System.Windows.Forms.MenuItem menuItem23;
		private System.Windows.Forms.MenuItem menuViewItemTables;
		private System.Windows.Forms.MenuItem menuViewItemDS;
		private System.Windows.Forms.MenuItem menuViewItemRelations;
		private System.Windows.Forms.MenuItem menuViewItemDBTables;
		private System.Windows.Forms.MenuItem menuFileItemReopen;
		private System.Windows.Forms.MenuItem menuViewItemConnections;
		private System.Windows.Forms.ImageList imageListSmallIcons;
		private System.Windows.Forms.ToolBarButton toolBarButtonOpen;
		private System.Windows.Forms.ToolBarButton toolBarButton6;
		private System.Windows.Forms.ToolBarButton toolBarButton14;
		internal System.Windows.Forms.ToolBarButton schemaGraphButton;
		internal System.Windows.Forms.ImageList tabImages;
		internal System.Windows.Forms.ToolBarButton tablesButton;
		internal System.Windows.Forms.ToolBarButton dataSetsButton;
		internal System.Windows.Forms.ToolBarButton relationsButton;
		internal System.Windows.Forms.ToolBarButton connectionsButton;
		internal System.Windows.Forms.ToolBarButton dbTablesButton;
		private System.Windows.Forms.MenuItem menuItem25;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.MenuItem menuViewItemSchemaGraph;
		private System.Windows.Forms.MenuItem windowsMenuItemList;
		private System.Windows.Forms.Panel panel1;
		internal System.Windows.Forms.TabControl clientTabs;
		internal System.Windows.Forms.Panel itemDesignerParent;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBar toolBar1;
		internal System.Windows.Forms.ToolBarButton closeTabButton;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem menuItem3;
		/// <summary>
		/// Statics shared with the DoDiffCheck worker thread; menuItem3_Click assigns all of them
		/// before starting the thread, which receives no arguments of its own.
		/// </summary>
		private static System.Windows.Forms.TreeView m_diffTree;
		private static Connection m_diffConnection;
		private static System.Threading.Thread m_diffThread;
		private static DiffProcessForm m_diffForm;
		/// <summary>
		/// Assigned in Main before Application.Run, so it is already set when Load and the timer
		/// use it.
		/// </summary>
		internal SchemaProcess DesignProcess;
		private System.Windows.Forms.MenuItem menuViewItemInformation;
		private DockPanel _dockPanelLeft;
		private DockPanel _dockPanelRight;
		internal System.Windows.Forms.ToolBarButton informationButton;
		private DockPanel _dockPanelBottom;
		/// <summary>
		/// Empty for a standalone session; non-empty marks a hosted session, which changes how
		/// DoSave, OpenSchemaFile, the dirty flag and DocumentName behave.
		/// </summary>
		private string _controlName = "";
		private SchemaDesignerOptions _options = new SchemaDesignerOptions();
		/// <summary>
		/// Empty until a file is opened or saved; DocumentName falls back to the empty-file text
		/// and DoSave falls back to Save As while it stays empty.
		/// </summary>
		private string _theFileName = "";
		internal C1.Data.Design.DataLibraryOptions libraryOptions = new C1.Data.Design.DataLibraryOptions();
		/// <summary>
		/// Schema used only as a container of recent connections; it round-trips as XML through the
		/// "RecentConnections" registry value.
		/// </summary>
		private Schema m_recentConnections = new Schema();
		#endregion

		#region ** constructors

		public MainForm() {
			InitializeComponent();

			// Runs after InitializeComponent because the controls must exist first; the two file
			// dialogs are components, not controls, so they are passed in separately.
			ResourceLocalizer.LocalizeControlTree(this, components, new object[] { openFileDialogMain, saveFileDialogMain });

			this.SetStyle(ControlStyles.DoubleBuffer, true);

			_this = this;

			// Schema and designer panel reference each other, and both links must be in place
			// before any Refresh call below reads them.
			_schemaInfo = new Schema();
			_schemaDesigner = new SchemaDesignerPanel();
			_schemaInfo.Designer = _schemaDesigner;
			_schemaDesigner.SetSchemaInfo(_schemaInfo);

			// Starting panel sizes: the top panel is collapsed to zero height and its splitter
			// disabled, so only left, right and bottom panels are resizable.
			panelLeft.Width = 180;
			panelBottom.Height = 150;
			panelTop.Height = 0;
			panelRight.Width = 180;
			splitterTop.Enabled = false;


			_objectDescriptionCtrl = new ObjectDescriptionCtrl();

            _dockPanelLeft = new DockPanel();
            _dockPanelLeft.Parent = panelLeft;
            _dockPanelLeft.Dock = DockStyle.Fill;
			_entitiesListCtrl = new EntitiesListCtrl();
			_diagramsListCtrl = new DiagramsListCtrl();
			// Diagrams list is docked first with a third of the left panel's height, then the
			// entities list is docked into the same panel.
			_dockPanelLeft.ManualDock(_diagramsListCtrl, DockStyle.Top, new int[] { -1, _dockPanelLeft.ClientSize.Height / 3 });
			_dockPanelLeft.ManualDock(_entitiesListCtrl, DockStyle.Top, new int[0]);

            _dockPanelRight = new DockPanel();
            _dockPanelRight.Parent = panelRight;
            _dockPanelRight.Dock = DockStyle.Fill;
			_relationshipsListCtrl = new RelationshipsListCtrl();
			_connectionsListCtrl = new ConnectionsListCtrl();
			_tablesListCtrl = new TablesListCtrl();
			_tablesListCtrl.Text = Consts.strDatabaseTables + " (" + Consts.strDOSchemaDesigner + ")";
			// Uses the small tab-strip toolbar's height, not the main toolbar's; with the designer
			// sizes (330 client height, 19 toolbar) this gives (330 - 19) / 4 = 77 pixels.
			int top = (this.ClientSize.Height - toolBar1.Height) / 4;
			_dockPanelRight.ManualDock(_objectDescriptionCtrl, DockStyle.Top, new int[] { -1, top });
			_dockPanelRight.ManualDock(_tablesListCtrl, DockStyle.Top, new int[] { -1, top });
			_dockPanelRight.ManualDock(_connectionsListCtrl, DockStyle.Top, new int[] { -1, top });
			_dockPanelRight.ManualDock(_relationshipsListCtrl, DockStyle.Top, new int[] { -1, top });

            _dockPanelBottom = new DockPanel();
            _dockPanelBottom.Parent = panelBottom;
            _dockPanelBottom.Dock = DockStyle.Fill;
			_verificationCtrl = new VerificationCtrl();
            _dockPanelBottom.ManualDock(_verificationCtrl, DockStyle.Top, new int[0]);


			// Fills the designer's node lists from the still-empty schema so the tool windows
			// start in a consistent state.
			_schemaDesigner.ClearEntity();
			_schemaDesigner.RefreshDataSetDefNodes();
			_schemaDesigner.RefreshRelationNodes();
			_schemaDesigner.RefreshConnectionNodes();


			// Each embedded resource is read through its manifest name; the stream feeds the
			// Cursor or Icon constructor directly.
			Assembly assembly = Assembly.GetAssembly(typeof(MainForm));
			Stream stream = assembly.GetManifestResourceStream("C1.Data.Designer.Resources.View.cur");
			_entityCursor = new Cursor(stream);
			stream = assembly.GetManifestResourceStream("C1.Data.Designer.Resources.Relationship.cur");
			_relationCursor = new Cursor(stream);
			stream = assembly.GetManifestResourceStream("C1.Data.Designer.Resources.Relationship_Ignore.cur");
			_relationIgnoreCursor = new Cursor(stream);
			stream = assembly.GetManifestResourceStream("C1.Data.Designer.Resources.Infinity.ico");
			_infinityIcon = new Icon(stream);
		}
		#endregion

		#region ** forms auto generated code

		/// <summary>
		/// Disposes the components container, which owns the image lists and timer created with it
		/// in InitializeComponent.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Designer-generated layout. Apart from the controls themselves, it wires every menu,
		/// toolbar, splitter and form event to the handlers below, and its menu Index values
		/// matter: reopen_Click relies on the Window menu positions.
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
            this.menuItemImport = new System.Windows.Forms.MenuItem();
            this.tabImages = new System.Windows.Forms.ImageList(this.components);
            this.panelClients = new System.Windows.Forms.Panel();
            this.itemDesignerParent = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.closeTabButton = new System.Windows.Forms.ToolBarButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.clientTabs = new System.Windows.Forms.TabControl();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItemClosePage = new System.Windows.Forms.MenuItem();
            this.menuItem27 = new System.Windows.Forms.MenuItem();
            this.windowsMenuItemList = new System.Windows.Forms.MenuItem();
            this.menuItemView = new System.Windows.Forms.MenuItem();
            this.menuViewItemSchemaGraph = new System.Windows.Forms.MenuItem();
            this.menuViewItemTables = new System.Windows.Forms.MenuItem();
            this.menuViewItemDS = new System.Windows.Forms.MenuItem();
            this.menuViewItemRelations = new System.Windows.Forms.MenuItem();
            this.menuViewItemConnections = new System.Windows.Forms.MenuItem();
            this.menuViewItemDBTables = new System.Windows.Forms.MenuItem();
            this.menuViewItemInformation = new System.Windows.Forms.MenuItem();
            this.menuItem25 = new System.Windows.Forms.MenuItem();
            this.toolBarButtonOpen = new System.Windows.Forms.ToolBarButton();
            this.menuItemSaveThis = new System.Windows.Forms.MenuItem();
            this.pageCounterLabelPanel = new System.Windows.Forms.StatusBarPanel();
            this.menuItem23 = new System.Windows.Forms.MenuItem();
            this.dbTablesButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton14 = new System.Windows.Forms.ToolBarButton();
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.statePanel = new System.Windows.Forms.StatusBarPanel();
            this.menuItemDBConnect = new System.Windows.Forms.MenuItem();
            this.connectionsButton = new System.Windows.Forms.ToolBarButton();
            this.tablesButton = new System.Windows.Forms.ToolBarButton();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.openFileDialogMain = new System.Windows.Forms.OpenFileDialog();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItemAbout = new System.Windows.Forms.MenuItem();
            this.menuItem22 = new System.Windows.Forms.MenuItem();
            this.schemaGraphButton = new System.Windows.Forms.ToolBarButton();
            this.menuItemVerify = new System.Windows.Forms.MenuItem();
            this.relationsButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton6 = new System.Windows.Forms.ToolBarButton();
            this.saveFileDialogMain = new System.Windows.Forms.SaveFileDialog();
            this.menuFileItemExit = new System.Windows.Forms.MenuItem();
            this.menuWindowItemCloseAll = new System.Windows.Forms.MenuItem();
            this.splitterBottom = new System.Windows.Forms.Splitter();
            this.menuFileItem = new System.Windows.Forms.MenuItem();
            this.menuFileItemOpen = new System.Windows.Forms.MenuItem();
            this.menuFileItemReopen = new System.Windows.Forms.MenuItem();
            this.menuFileItemReopenEmptyline = new System.Windows.Forms.MenuItem();
            this.menuItemSaveAs = new System.Windows.Forms.MenuItem();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.menuEditItemClear = new System.Windows.Forms.MenuItem();
            this.menuItem18 = new System.Windows.Forms.MenuItem();
            this.menuWindowItemClose = new System.Windows.Forms.MenuItem();
            this.splitterTop = new System.Windows.Forms.Splitter();
            this.menuItem11 = new System.Windows.Forms.MenuItem();
            this.menuItemCut = new System.Windows.Forms.MenuItem();
            this.splitterRight = new System.Windows.Forms.Splitter();
            this.splitterLeft = new System.Windows.Forms.Splitter();
            this.menuItemEdit = new System.Windows.Forms.MenuItem();
            this.menuItemCopy = new System.Windows.Forms.MenuItem();
            this.menuEditItemPaste = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.imageListSmallIcons = new System.Windows.Forms.ImageList(this.components);
            this.dataSetsButton = new System.Windows.Forms.ToolBarButton();
            this.panelRight = new System.Windows.Forms.Panel();
            this.panelTop = new System.Windows.Forms.Panel();
            this.toolBarMain = new System.Windows.Forms.ToolBar();
            this.informationButton = new System.Windows.Forms.ToolBarButton();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem10 = new System.Windows.Forms.MenuItem();
            this.menuItem13 = new System.Windows.Forms.MenuItem();
            this.menuItem15 = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panelClients.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageCounterLabelPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statePanel)).BeginInit();
            this.SuspendLayout();
            // 
            // menuItemImport
            // 
            this.menuItemImport.Index = 1;
            this.menuItemImport.Text = "&Import database structure...";
            this.menuItemImport.Click += new System.EventHandler(this.menuItemDBImport_Click);
            this.menuItemImport.Select += new System.EventHandler(this.menuItemDBImport_Select);
            // 
            // tabImages
            // 
            this.tabImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.tabImages.ImageSize = new System.Drawing.Size(16, 16);
            this.tabImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagesMain.ImageStream")));
            this.tabImages.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // panelClients
            // 
            this.panelClients.BackColor = System.Drawing.SystemColors.Control;
            this.panelClients.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelClients.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.itemDesignerParent,
            this.panel1});
            this.panelClients.Location = new System.Drawing.Point(64, 72);
            this.panelClients.Name = "panelClients";
            this.panelClients.Size = new System.Drawing.Size(440, 192);
            this.panelClients.TabIndex = 16;
            // 
            // itemDesignerParent
            // 
            this.itemDesignerParent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.itemDesignerParent.BackColor = System.Drawing.SystemColors.Control;
            this.itemDesignerParent.Location = new System.Drawing.Point(0, 24);
            this.itemDesignerParent.Name = "panelItemDesignerParent";
            this.itemDesignerParent.Size = new System.Drawing.Size(436, 164);
            this.itemDesignerParent.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.toolBar1,
            this.clientTabs});
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(436, 24);
            this.panel1.TabIndex = 2;
            // 
            // toolBar1
            // 
            this.toolBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.closeTabButton});
            this.toolBar1.ButtonSize = new System.Drawing.Size(13, 13);
            this.toolBar1.Divider = false;
            this.toolBar1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolBar1.DropDownArrows = true;
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.Location = new System.Drawing.Point(414, 2);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ShowToolTips = true;
            this.toolBar1.Size = new System.Drawing.Size(20, 19);
            this.toolBar1.TabIndex = 2;
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarDesigner_ButtonClick);
            // 
            // closeTabButton
            // 
            this.closeTabButton.ImageIndex = 0;
            this.closeTabButton.ToolTipText = "Close page";
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(12, 12);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // clientTabs
            // 
            this.clientTabs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.clientTabs.ContextMenu = this.contextMenu1;
            this.clientTabs.ImageList = this.tabImages;
            this.clientTabs.Name = "tabClients";
            this.clientTabs.SelectedIndex = 0;
            this.clientTabs.Size = new System.Drawing.Size(412, 24);
            this.clientTabs.TabIndex = 1;
            this.clientTabs.SelectedIndexChanged += new System.EventHandler(this.clientTabs_SelectedIndexChanged);
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemClosePage,
            this.menuItem27,
            this.windowsMenuItemList});
            this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
            // 
            // menuItemClosePage
            // 
            this.menuItemClosePage.Index = 0;
            this.menuItemClosePage.Text = "&Close page";
            this.menuItemClosePage.Click += new System.EventHandler(this.menuItemClosePage_Click);
            // 
            // menuItem27
            // 
            this.menuItem27.Index = 1;
            this.menuItem27.Text = "-";
            // 
            // windowsMenuItemList
            // 
            this.windowsMenuItemList.Index = 2;
            this.windowsMenuItemList.Text = "Windows";
            // 
            // menuItemView
            // 
            this.menuItemView.Index = 2;
            this.menuItemView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuViewItemSchemaGraph,
            this.menuViewItemTables,
            this.menuViewItemDS,
            this.menuViewItemRelations,
            this.menuViewItemConnections,
            this.menuViewItemDBTables,
            this.menuViewItemInformation,
            this.menuItem25});
            this.menuItemView.Text = "&View";
            this.menuItemView.Select += new System.EventHandler(this.menuItemView_Select);
            // 
            // menuViewItemSchemaGraph
            // 
            this.menuViewItemSchemaGraph.Index = 0;
            this.menuViewItemSchemaGraph.Text = "&Schema graph";
            this.menuViewItemSchemaGraph.Click += new System.EventHandler(this.menuViewItemSchemaGraph_Click);
            // 
            // menuViewItemTables
            // 
            this.menuViewItemTables.Index = 1;
            this.menuViewItemTables.Text = "&Tables";
            this.menuViewItemTables.Click += new System.EventHandler(this.menuViewItemTables_Click);
            this.menuViewItemTables.Select += new System.EventHandler(this.menuViewItemTables_Select);
            // 
            // menuViewItemDS
            // 
            this.menuViewItemDS.Index = 2;
            this.menuViewItemDS.Text = "&DataSets";
            this.menuViewItemDS.Click += new System.EventHandler(this.menuViewItemDS_Click);
            this.menuViewItemDS.Select += new System.EventHandler(this.menuViewItemDS_Select);
            // 
            // menuViewItemRelations
            // 
            this.menuViewItemRelations.Index = 3;
            this.menuViewItemRelations.Text = "&Relations";
            this.menuViewItemRelations.Click += new System.EventHandler(this.menuViewItemRelations_Click);
            this.menuViewItemRelations.Select += new System.EventHandler(this.menuViewItemRelations_Select);
            // 
            // menuViewItemConnections
            // 
            this.menuViewItemConnections.Index = 4;
            this.menuViewItemConnections.Text = "&Connections";
            this.menuViewItemConnections.Click += new System.EventHandler(this.menuViewItemConnections_Click);
            this.menuViewItemConnections.Select += new System.EventHandler(this.menuViewItemConnections_Select);
            // 
            // menuViewItemDBTables
            // 
            this.menuViewItemDBTables.Index = 5;
            this.menuViewItemDBTables.Text = "Data&base tables";
            this.menuViewItemDBTables.Click += new System.EventHandler(this.menuViewItemDBTables_Click);
            this.menuViewItemDBTables.Select += new System.EventHandler(this.menuViewItemDBTables_Select);
            // 
            // menuViewItemInformation
            // 
            this.menuViewItemInformation.Index = 6;
            this.menuViewItemInformation.Text = "Information";
            this.menuViewItemInformation.Click += new System.EventHandler(this.menuViewItemInformation_Click);
            this.menuViewItemInformation.Select += new System.EventHandler(this.menuViewItemInformation_Select);
            // 
            // menuItem25
            // 
            this.menuItem25.Index = 7;
            this.menuItem25.Text = "Output";
            this.menuItem25.Click += new System.EventHandler(this.menuItemWindowVerify_Click);
            this.menuItem25.Select += new System.EventHandler(this.menuItem25_Select);
            // 
            // toolBarButtonOpen
            // 
            this.toolBarButtonOpen.ImageIndex = 0;
            this.toolBarButtonOpen.ToolTipText = "Read schema from a file";
            // 
            // menuItemSaveThis
            // 
            this.menuItemSaveThis.Index = 2;
            this.menuItemSaveThis.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
            this.menuItemSaveThis.ShowShortcut = false;
            this.menuItemSaveThis.Text = "&Save";
            this.menuItemSaveThis.Click += new System.EventHandler(this.menuItemSaveThis_Click);
            this.menuItemSaveThis.Select += new System.EventHandler(this.menuItemSaveThis_Select);
            // 
            // pageCounterLabelPanel
            // 
            this.pageCounterLabelPanel.Width = 10000;
            // 
            // menuItem23
            // 
            this.menuItem23.Index = 3;
            this.menuItem23.Text = "&Delete";
            this.menuItem23.Click += new System.EventHandler(this.menuItemDelete_Click);
            this.menuItem23.Select += new System.EventHandler(this.menuItem23_Select);
            // 
            // dbTablesButton
            // 
            this.dbTablesButton.ImageIndex = 6;
            this.dbTablesButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.dbTablesButton.ToolTipText = "Shows or hides the Database tables window";
            // 
            // toolBarButton14
            // 
            this.toolBarButton14.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.toolBarButton14.Text = "toolBarButton1";
            // 
            // statusBar1
            // 
            this.statusBar1.Location = new System.Drawing.Point(0, 310);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statePanel,
            this.pageCounterLabelPanel});
            this.statusBar1.ShowPanels = true;
            this.statusBar1.Size = new System.Drawing.Size(568, 20);
            this.statusBar1.TabIndex = 4;
            this.statusBar1.Text = "statusBar1";
            // 
            // statePanel
            // 
            this.statePanel.Width = 70;
            // 
            // menuItemDBConnect
            // 
            this.menuItemDBConnect.Index = 0;
            this.menuItemDBConnect.Text = "&Connect to database...";
            this.menuItemDBConnect.Click += new System.EventHandler(this.OnConnectClick);
            this.menuItemDBConnect.Select += new System.EventHandler(this.menuItemDBConnect_Select);
            // 
            // connectionsButton
            // 
            this.connectionsButton.ImageIndex = 5;
            this.connectionsButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.connectionsButton.ToolTipText = "Shows or hides the Connections window";
            // 
            // tablesButton
            // 
            this.tablesButton.ImageIndex = 2;
            this.tablesButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.tablesButton.ToolTipText = "Shows or hides the Tables window";
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 4;
            this.menuItem4.Text = "-";
            this.menuItem4.Select += new System.EventHandler(this.menuItem4_Select);
            // 
            // openFileDialogMain
            // 
            this.openFileDialogMain.DefaultExt = "c1dscm";
            this.openFileDialogMain.Filter = "C1DataObjects schema files (*.c1dscm)|*.c1dscm|All files|*.*";
            this.openFileDialogMain.Title = "Open schema file";
            // 
            // panelBottom
            // 
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(37, 286);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(486, 24);
            this.panelBottom.TabIndex = 13;
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 5;
            this.menuItem5.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAbout});
            this.menuItem5.Text = "&Help";
            this.menuItem5.Select += new System.EventHandler(this.menuItem5_Select);
            // 
            // menuItemAbout
            // 
            this.menuItemAbout.Index = 0;
            this.menuItemAbout.Text = "&About...";
            this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
            this.menuItemAbout.Select += new System.EventHandler(this.menuItemAbout_Select);
            // 
            // menuItem22
            // 
            this.menuItem22.Index = 2;
            this.menuItem22.Text = "-";
            this.menuItem22.Select += new System.EventHandler(this.StatusBar_SetNeutralText);
            // 
            // schemaGraphButton
            // 
            this.schemaGraphButton.ImageIndex = 7;
            this.schemaGraphButton.Pushed = true;
            this.schemaGraphButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.schemaGraphButton.ToolTipText = "Shows or hides the schema graph";
            // 
            // menuItemVerify
            // 
            this.menuItemVerify.Index = 5;
            this.menuItemVerify.Text = "&Verify schema";
            this.menuItemVerify.Click += new System.EventHandler(this.menuItemVerify_Click);
            this.menuItemVerify.Select += new System.EventHandler(this.menuItemVerify_Select);
            // 
            // relationsButton
            // 
            this.relationsButton.ImageIndex = 4;
            this.relationsButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.relationsButton.ToolTipText = "Shows or hides the Relations window";
            // 
            // toolBarButton6
            // 
            this.toolBarButton6.ImageIndex = 1;
            this.toolBarButton6.ToolTipText = "Save the current schema";
            // 
            // saveFileDialogMain
            // 
            this.saveFileDialogMain.DefaultExt = "c1dscm";
            this.saveFileDialogMain.Filter = "C1DataObjects schema files (*.c1dscm)|*.c1dscm|All files|*.*";
            // 
            // menuFileItemExit
            // 
            this.menuFileItemExit.Index = 5;
            this.menuFileItemExit.Shortcut = System.Windows.Forms.Shortcut.AltF4;
            this.menuFileItemExit.ShowShortcut = false;
            this.menuFileItemExit.Text = "E&xit";
            this.menuFileItemExit.Click += new System.EventHandler(this.menuFileItemExit_Click);
            this.menuFileItemExit.Select += new System.EventHandler(this.menuFileItemExit_Select);
            // 
            // menuWindowItemCloseAll
            // 
            this.menuWindowItemCloseAll.Index = 1;
            this.menuWindowItemCloseAll.Text = "Close All";
            this.menuWindowItemCloseAll.Click += new System.EventHandler(this.menuWindowItemCloseAll_Click);
            this.menuWindowItemCloseAll.Select += new System.EventHandler(this.menuWindowItemCloseAll_Select);
            // 
            // splitterBottom
            // 
            this.splitterBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterBottom.Location = new System.Drawing.Point(37, 281);
            this.splitterBottom.Name = "splitterBottom";
            this.splitterBottom.Size = new System.Drawing.Size(486, 5);
            this.splitterBottom.TabIndex = 14;
            this.splitterBottom.TabStop = false;
            this.splitterBottom.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.OnSplitterMoved);
            // 
            // menuFileItem
            // 
            this.menuFileItem.Index = 0;
            this.menuFileItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuFileItemOpen,
            this.menuFileItemReopen,
            this.menuItemSaveThis,
            this.menuItemSaveAs,
            this.menuItem4,
            this.menuFileItemExit});
            this.menuFileItem.Text = "&File";
            this.menuFileItem.Select += new System.EventHandler(this.menuFileItem_Select);
            // 
            // menuFileItemOpen
            // 
            this.menuFileItemOpen.Index = 0;
            this.menuFileItemOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
            this.menuFileItemOpen.ShowShortcut = false;
            this.menuFileItemOpen.Text = "&Open...";
            this.menuFileItemOpen.Click += new System.EventHandler(this.menuFileItemOpen_Click);
            this.menuFileItemOpen.Select += new System.EventHandler(this.menuFileItemOpen_Select);
            // 
            // menuFileItemReopen
            // 
            this.menuFileItemReopen.Index = 1;
            this.menuFileItemReopen.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuFileItemReopenEmptyline});
            this.menuFileItemReopen.Text = "Reopen";
            this.menuFileItemReopen.Popup += new System.EventHandler(this.menuFileItemReopen_Popup);
            this.menuFileItemReopen.Select += new System.EventHandler(this.menuFileItemReopen_Select);
            // 
            // menuFileItemReopenEmptyline
            // 
            this.menuFileItemReopenEmptyline.Enabled = false;
            this.menuFileItemReopenEmptyline.Index = 0;
            this.menuFileItemReopenEmptyline.Text = "Empty";
            // 
            // menuItemSaveAs
            // 
            this.menuItemSaveAs.Index = 3;
            this.menuItemSaveAs.Text = "Sa&ve as...";
            this.menuItemSaveAs.Click += new System.EventHandler(this.menuItemSaveAs_Click);
            this.menuItemSaveAs.Select += new System.EventHandler(this.menuItemSaveAs_Select);
            // 
            // panelLeft
            // 
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 25);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(32, 285);
            this.panelLeft.TabIndex = 5;
            // 
            // menuEditItemClear
            // 
            this.menuEditItemClear.Index = 6;
            this.menuEditItemClear.Text = "Cl&ear schema...";
            this.menuEditItemClear.Click += new System.EventHandler(this.menuEditItemClear_Click);
            this.menuEditItemClear.Select += new System.EventHandler(this.menuEditItemClear_Select);
            // 
            // menuItem18
            // 
            this.menuItem18.Index = 4;
            this.menuItem18.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuWindowItemClose,
            this.menuWindowItemCloseAll,
            this.menuItem22});
            this.menuItem18.Text = "&Window";
            this.menuItem18.Select += new System.EventHandler(this.menuItem18_Select);
            // 
            // menuWindowItemClose
            // 
            this.menuWindowItemClose.Index = 0;
            this.menuWindowItemClose.Shortcut = System.Windows.Forms.Shortcut.CtrlF4;
            this.menuWindowItemClose.ShowShortcut = false;
            this.menuWindowItemClose.Text = "Close";
            this.menuWindowItemClose.Click += new System.EventHandler(this.menuItemClosePage_Click);
            this.menuWindowItemClose.Select += new System.EventHandler(this.menuWindowItemClose_Select);
            // 
            // splitterTop
            // 
            this.splitterTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitterTop.Location = new System.Drawing.Point(37, 41);
            this.splitterTop.Name = "splitterTop";
            this.splitterTop.Size = new System.Drawing.Size(486, 5);
            this.splitterTop.TabIndex = 15;
            this.splitterTop.TabStop = false;
            this.splitterTop.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.OnSplitterMoved);
            // 
            // menuItem11
            // 
            this.menuItem11.Index = 8;
            this.menuItem11.Text = "&Options...";
            this.menuItem11.Click += new System.EventHandler(this.menuItemOptions_Click);
            this.menuItem11.Select += new System.EventHandler(this.menuItem11_Select);
            // 
            // menuItemCut
            // 
            this.menuItemCut.Index = 0;
            this.menuItemCut.Text = "&Cut";
            this.menuItemCut.Click += new System.EventHandler(this.menuItemCut_Click);
            this.menuItemCut.Select += new System.EventHandler(this.menuItemCut_Select);
            // 
            // splitterRight
            // 
            this.splitterRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitterRight.Location = new System.Drawing.Point(523, 25);
            this.splitterRight.Name = "splitterRight";
            this.splitterRight.Size = new System.Drawing.Size(5, 285);
            this.splitterRight.TabIndex = 11;
            this.splitterRight.TabStop = false;
            this.splitterRight.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.OnSplitterMoved);
            // 
            // splitterLeft
            // 
            this.splitterLeft.Location = new System.Drawing.Point(32, 25);
            this.splitterLeft.Name = "splitterLeft";
            this.splitterLeft.Size = new System.Drawing.Size(5, 285);
            this.splitterLeft.TabIndex = 10;
            this.splitterLeft.TabStop = false;
            this.splitterLeft.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.OnSplitterMoved);
            // 
            // menuItemEdit
            // 
            this.menuItemEdit.Index = 1;
            this.menuItemEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCut,
            this.menuItemCopy,
            this.menuEditItemPaste,
            this.menuItem23});
            this.menuItemEdit.Text = "&Edit";
            this.menuItemEdit.Select += new System.EventHandler(this.menuItemEdit_Select);
            // 
            // menuItemCopy
            // 
            this.menuItemCopy.Index = 1;
            this.menuItemCopy.Text = "C&opy";
            this.menuItemCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
            this.menuItemCopy.Select += new System.EventHandler(this.menuItemCopy_Select);
            // 
            // menuEditItemPaste
            // 
            this.menuEditItemPaste.Index = 2;
            this.menuEditItemPaste.Text = "&Paste";
            this.menuEditItemPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
            this.menuEditItemPaste.Select += new System.EventHandler(this.menuEditItemPaste_Select);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 7;
            this.menuItem2.Text = "-";
            this.menuItem2.Select += new System.EventHandler(this.menuItem2_Select);
            // 
            // imageListSmallIcons
            // 
            this.imageListSmallIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageListSmallIcons.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListSmallIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagesToolBar.ImageStream")));
            this.imageListSmallIcons.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // dataSetsButton
            // 
            this.dataSetsButton.ImageIndex = 3;
            this.dataSetsButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.dataSetsButton.ToolTipText = "Shows or hides the DataSetDefs window";
            // 
            // panelRight
            // 
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRight.Location = new System.Drawing.Point(528, 25);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(40, 285);
            this.panelRight.TabIndex = 6;
            // 
            // panelTop
            // 
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(37, 25);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(486, 16);
            this.panelTop.TabIndex = 12;
            // 
            // toolBarMain
            // 
            this.toolBarMain.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBarMain.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonOpen,
            this.toolBarButton6,
            this.toolBarButton14,
            this.schemaGraphButton,
            this.tablesButton,
            this.dataSetsButton,
            this.relationsButton,
            this.connectionsButton,
            this.dbTablesButton,
            this.informationButton});
            this.toolBarMain.DropDownArrows = true;
            this.toolBarMain.ImageList = this.imageListSmallIcons;
            this.toolBarMain.Name = "toolBarMain";
            this.toolBarMain.ShowToolTips = true;
            this.toolBarMain.Size = new System.Drawing.Size(568, 25);
            this.toolBarMain.TabIndex = 5;
            this.toolBarMain.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
            this.toolBarMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarMain_ButtonClick);
            // 
            // informationButton
            // 
            this.informationButton.ImageIndex = 8;
            this.informationButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.informationButton.ToolTipText = "Shows or hides the Information window";
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuFileItem,
            this.menuItemEdit,
            this.menuItemView,
            this.menuItem10,
            this.menuItem18,
            this.menuItem5});
            // 
            // menuItem10
            // 
            this.menuItem10.Index = 3;
            this.menuItem10.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemDBConnect,
            this.menuItemImport,
            this.menuItem13,
            this.menuItem15,
            this.menuItem3,
            this.menuItemVerify,
            this.menuEditItemClear,
            this.menuItem2,
            this.menuItem11});
            this.menuItem10.Text = "&Schema";
            this.menuItem10.Select += new System.EventHandler(this.menuItem10_Select);
            // 
            // menuItem13
            // 
            this.menuItem13.Index = 2;
            this.menuItem13.Text = "Add absent database objects...";
            this.menuItem13.Click += new System.EventHandler(this.menuItem13_Click);
            this.menuItem13.Select += new System.EventHandler(this.menuItem13_Select);
            // 
            // menuItem15
            // 
            this.menuItem15.Index = 3;
            this.menuItem15.Text = "-";
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 4;
            this.menuItem3.Text = "Compare schema with database structure...";
            this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
            this.menuItem3.Select += new System.EventHandler(this.menuItem3_Select);
            // 
            // timer1
            // 
            this.timer1.Interval = 50;
            this.timer1.Tick += new System.EventHandler(this.OnTimer);
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(568, 330);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.splitterBottom,
            this.splitterTop,
            this.panelTop,
            this.panelBottom,
            this.panelClients,
            this.splitterRight,
            this.splitterLeft,
            this.panelLeft,
            this.panelRight,
            this.toolBarMain,
            this.statusBar1});
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Menu = this.mainMenu1;
            this.Name = "MainForm";
            this.Text = "Untitled - VelteNor DataObjects Schema Designer";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.MenuStart += new System.EventHandler(this.mainMenu1_MenuStart);
            this.MenuComplete += new System.EventHandler(this.mainMenu1_MenuComplete);
            this.panelClients.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pageCounterLabelPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statePanel)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		#region ** entry point

		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread for the clipboard and
		/// the dialogs used here.
		/// </summary>
		[STAThread]
		static void Main(string[] args) {
			System.Windows.Forms.Application.EnableVisualStyles();
			MainForm f = new MainForm();
			// Hosted start: the window opens minimized and Load reads its schema from the shared
			// channel instead of starting empty.
			if (args.Length > 0 && args[0] == "remoting") {
				f.Remoting = true;
                f.WindowState = FormWindowState.Minimized;
			}
			// A second argument is handed unchanged to SchemaProcess; without it the default
			// constructor is used.
			if (args.Length > 1) {
				f.DesignProcess = new SchemaProcess(args[1]);
			} else {
                f.DesignProcess = new SchemaProcess();
            }
			System.Windows.Forms.Application.Run(f);
		}
		#endregion

		#region ** overrides

		/// <summary>
		/// Any WM_CLOSE before _exiting is set is rerouted to menuFileItemExit_Click, which runs
		/// the closing logic once and then calls Application.Exit; after that the message reaches
		/// the base handler normally.
		/// </summary>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m) {
			if (m.Msg == WM_CLOSE && !_exiting) {
				EventArgs e = new EventArgs();
				menuFileItemExit_Click(this, e);
			} else {
				base.WndProc (ref m);
			}
		}
		#endregion

		#region ** private methods

		internal void UpdateCaption() {
			string caption = FullCaption;
			string itemName = ActiveSchemaItemName;
			if (!string.IsNullOrEmpty(itemName)) {
				caption = caption + " - " + itemName;
			}
			if (caption != Text) {
				Text = caption;
			}
		}
		/// <summary>
		/// Returns true only when the dialog is confirmed and Schema.Save does not throw. An empty
		/// dialog file name is first replaced with the empty-file text so the dialog proposes a
		/// name.
		/// </summary>
		private bool SaveAsFile() {
			if (string.IsNullOrEmpty(saveFileDialogMain.FileName)) {
				saveFileDialogMain.FileName = Consts.strEmptyFile;
			}
			if (saveFileDialogMain.ShowDialog() == DialogResult.OK) {
				bool res = true;
				try {
					this.Cursor = Cursors.WaitCursor;
					_theFileName = saveFileDialogMain.FileName;
					if (_theFileName != null) {
						// Saves before updating the caption and recent-files list, so a failed
						// save leaves both unchanged, although _theFileName already holds the new
						// name.
						_schemaInfo.Save(_theFileName);
						_theFileName = saveFileDialogMain.FileName;
						string itemName = ActiveSchemaItemName;
						if (!string.IsNullOrEmpty(itemName)) {
							Text = FullCaption + " - " + itemName;
						} else {
							Text = FullCaption;
						}
						ApplicationServices.AddToRecentFilesList(_theFileName);
						// In a hosted session the dirty flag is left alone here; only DoSave's
						// shared-data branch clears it then.
						if (string.IsNullOrEmpty(_controlName)) {
							_schemaDesigner.SetDirtyFlag(false);
						}
					} else {
						res = false;
					}
				} catch (Exception ex) {
					// Any save error becomes a warning box and a false return; the finally block
					// restores the cursor on both paths.
					MessageBox.Show(String.Format(System.Globalization.CultureInfo.CurrentUICulture, Consts.strUable2FSfile, ex.Message), 
						Consts.strCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					res = false;
				} finally {
					this.Cursor = Cursors.Default;
				}
				return res;
			}
			return false;
		}
		/// <summary>
		/// Validates first. Yes saves despite errors, No returns true without saving so callers
		/// such as Open or Exit proceed, and Cancel shows the verification results and returns
		/// false so the caller stops.
		/// </summary>
		private bool DoSave() {
			SchemaChecker checker = new SchemaChecker(_schemaInfo);
			checker.Validate();
			if (checker.ErrorCount > 0) {
				DialogResult res = MessageBox.Show(Consts.strDOSchemaIsntValid, 
					Consts.strCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
				if (res == DialogResult.Cancel) {
					menuItemVerify_Click(null, null);
					return false;
				}
				if (res == DialogResult.No) {
					return true;
				}
			}
			bool flag = true;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			try {
				// With a known file name the schema is written there first; in a hosted session
				// the shared-data branch below runs as well.
				if (!string.IsNullOrEmpty(_theFileName)) {
					_schemaInfo.Save(_theFileName);
					_schemaDesigner.SetDirtyFlag(false);
				}
				// Hosted save: the schema is serialized into memory, read back as a string and
				// handed to the host together with the library options XML.
				if (_controlName.Length > 0) {
					MemoryStream stream1 = new System.IO.MemoryStream();
					_schemaInfo.Save(stream1);
					// A second stream over ToArray gives the reader exactly the written bytes,
					// starting at position zero.
					MemoryStream stream2 = new System.IO.MemoryStream(stream1.ToArray());
					stream1.Close();
					StreamReader sr = new System.IO.StreamReader(stream2);
					m_schemaXml = sr.ReadToEnd();
					sr.Close();	
					stream2.Close();
					// When RecreateOnSave is set the generator is recreated before the options XML
					// is written out.
					if (DataLibraryOptions.RecreateOnSave) {
						DataLibraryOptions.RecreateGenerator();
					}
					DesignProcess.WriteSharedData(m_schemaXml, DataLibraryOptions.Xml);
					m_schemaXmlSaved =  true;
					// Signals the host with ActivateApp, then polls LoadState until it reads
					// Unset, giving up after 30 seconds; m_schemaXmlSaved stays true for the whole
					// wait.
					DesignProcess.SaveState(SchemaProcess.ProcessCommand.ActivateApp);
					DateTime t = DateTime.Now;
					while ((DateTime.Now - t).TotalSeconds < 30) {
						if (DesignProcess.LoadState() == SchemaProcess.ProcessCommand.Unset) {
							break;
						}
					}
					m_schemaXmlSaved = false;
					_schemaDesigner.SetDirtyFlag(false);
				} else if (string.IsNullOrEmpty(_theFileName)) {
					flag = SaveAsFile();
				}
			} catch (System.Exception ex) {
				System.Windows.Forms.MessageBox.Show(String.Format(System.Globalization.CultureInfo.CurrentUICulture, Consts.strUable2FSfile, ex.Message), 
					Consts.strCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				flag = false;
			} finally {
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
			return flag;
		}
		/// <summary>
		/// Returns true when the caller may go on. With isReading the user is asked first (Yes
		/// saves, No proceeds unsaved, Cancel stops); otherwise it saves without asking.
		/// </summary>
		private bool AskUserAndSave(bool isReading) {
			if (isReading) {
				DialogResult r = MessageBox.Show(String.Format(System.Globalization.CultureInfo.CurrentUICulture, Consts.strAskSchemaSave, MainForm.Instance.DocumentName), 
					Consts.strCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (r == DialogResult.Yes) {
					return DoSave();
				} else if (r == DialogResult.No) {
					return true;
				} else {
					return false;
				}
			} else {
				return DoSave();
			}
		}
		/// <summary>
		/// Menu hints go to the second status panel; mainMenu1_MenuComplete clears it when the menu
		/// closes.
		/// </summary>
		private void StatusBar_SetMessage(string s) {
			pageCounterLabelPanel.Text = s;
		}
		/// <summary>
		/// Empties the four collections but keeps the same Schema object, so the designer and graph
		/// need only a refresh, not a rebind.
		/// </summary>
		internal void ClearSchemaData() {
			_schemaInfo.DataSetDefs.Clear();
			_schemaInfo.Relations.Clear();
			_schemaInfo.Tables.Clear();
			_schemaInfo.Connections.Clear();
		}
		/// <summary>
		/// Rebuilds the designer's node lists and points an open schema graph at the current
		/// _schemaInfo, which matters after the field has been replaced.
		/// </summary>
		internal void RefreshSchemaViews() {
			_schemaDesigner.ClearEntity();
			_schemaDesigner.RefreshRelationNodes();
			_schemaDesigner.RefreshDataSetDefNodes();
			_schemaDesigner.RefreshConnectionNodes();
			if (SchemaGraphControl != null) {
				SchemaGraphControl.SchemaObject = _schemaInfo;
			}
		}
		/// <summary>
		/// True creates and shows a new diagram designer on every call; false closes the tab whose
		/// object is the schema itself.
		/// </summary>
		private void InitSchemaObjectGrid(bool graff) {
			if (graff) {
				_schemaGraphControl = new DiagramDesignerCtrl();
				_schemaGraphControl.SchemaObject = _schemaInfo;
				_schemaGraphControl.InitDone = true;
				_schemaGraphControl.ShowInMainForm();
			} else {
				CloseDesignerTab(_schemaInfo);
			}
		}
		/// <summary>
		/// Loads into a temporary first, so a failure leaves the current schema untouched. A null
		/// result returns false silently; an exception shows a warning and drops the file from the
		/// recent-files list.
		/// </summary>
		internal bool OpenSchemaFile(string filename) {
			bool res = false;
			try {
				Instance.Cursor = Cursors.WaitCursor;
				Schema tmp = Schema.LoadFile(filename, true);
				if (tmp !=  null) {
					_theFileName = filename;
					// Designer views are reset before the swap so no node still refers to the
					// outgoing schema.
					_schemaDesigner.RefreshMainForm();
					_schemaDesigner.FieldTree().Nodes.Clear();
					_schemaInfo = tmp;
					_schemaInfo.Designer = _schemaDesigner;
					_schemaDesigner.SetSchemaInfo(_schemaInfo);
					RefreshSchemaViews();
					Text = FullCaption;					
					ApplicationServices.AddToRecentFilesList(filename);
					// Clean after opening in a standalone session, dirty in a hosted one.
					if (_controlName.Length == 0) {
						_schemaDesigner.SetDirtyFlag(false);
					} else {
						_schemaDesigner.SetDirtyFlag(true);
					}
					res = true;
				}
			} catch (System.Exception ex) {
				System.Windows.Forms.MessageBox.Show(String.Format(System.Globalization.CultureInfo.CurrentUICulture, Consts.strUSchemaFile, ex.Message), 
					Consts.strCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				res = false;
				ApplicationServices.RemoveFromRecentFilesList(filename);
			} finally {
				Instance.Cursor = Cursors.Default;
			}
			return res;
		}
		/// <summary>
		/// Called once from Load. It replaces the constructor's empty schema with one parsed from
		/// the host's XML, or with a new empty one when none was received, then rebinds designer,
		/// views, caption and graph.
		/// </summary>
		private void OpenSchemaIfNeeded() {
			if (string.IsNullOrEmpty(m_schemaXml)) {
				_schemaInfo = new Schema();				
			} else {
				MemoryStream stream1 = new System.IO.MemoryStream();
				// Closing the writer flushes the text into stream1; MemoryStream.ToArray still
				// works after the stream is closed.
				StreamWriter sw = new System.IO.StreamWriter(stream1);
				sw.Write(m_schemaXml);
				sw.Close();
				// ToArray copies only the written bytes, so the parser gets the XML alone.
				MemoryStream stream2 = new System.IO.MemoryStream(stream1.ToArray());
				stream1.Close();
				_schemaInfo = Schema.ReadSchema(stream2, true);
				stream2.Close();
			}
			_schemaInfo.Designer = _schemaDesigner;
			_schemaDesigner.SetSchemaInfo(_schemaInfo);
			RefreshSchemaViews();
			Text = FullCaption;
			if (SchemaGraphControl != null) {
				SchemaGraphControl.SchemaObject = _schemaInfo;
			}
		}		
		/// <summary>
		/// Opens the object's tab in the default editor mode.
		/// </summary>
		internal bool ShowDesigner(object obj) {
			return ShowDesigner(obj, EditorModeKind.Default2);
		}
		/// <summary>
		/// Only selects an existing tab and sets its mode; false tells the caller no tab holds the
		/// object yet, so it must create one.
		/// </summary>
		internal bool ShowDesigner(object obj, EditorModeKind mode) {
			SchemaItemDesignerBaseCtrl ctrl = FindDesignerTab(obj);
			if (ctrl != null) {
				clientTabs.SelectedTab = ctrl.TabPage;
				ctrl.EditorMode =  mode;
			}
			return (ctrl == null) ? false : true;
		}
		/// <summary>
		/// Linear scan over tab Tags, comparing SchemaObject by reference; returns the first match
		/// or null.
		/// </summary>
		internal SchemaItemDesignerBaseCtrl FindDesignerTab(object obj) {
			for (int i = 0;i < clientTabs.TabCount; ++i) {
				SchemaItemDesignerBaseCtrl designerCtrl = (SchemaItemDesignerBaseCtrl) clientTabs.TabPages[i].Tag;
				if (designerCtrl != null && designerCtrl.SchemaObject == obj) {
					return designerCtrl;
				}
			}
			return null;
		}
		/// <summary>
		/// Before removing the tab it moves the selection to a neighbor: closing tab 2 of four
		/// selects tab 1, closing tab 0 of three selects the old tab 1. With no tab for obj, only
		/// the empty-strip check runs.
		/// </summary>
		internal void CloseDesignerTab(object obj) {
			SchemaItemDesignerBaseCtrl designerCtrl = FindDesignerTab(obj);
			int selectedIndex = -1;
			if (designerCtrl != null) {
				selectedIndex = ((TabControl) designerCtrl.TabPage.Parent).TabPages.IndexOf(designerCtrl.TabPage);
				if (selectedIndex > 0) {
					clientTabs.SelectedIndex = selectedIndex - 1;
				} else if (selectedIndex == 0 && clientTabs.TabCount > 1) {
					clientTabs.SelectedIndex = selectedIndex + 1;
				}
				designerCtrl.Visible = false;
				clientTabs.TabPages.Remove(designerCtrl.TabPage);
				// Nulls the graph field so SchemaGraphControl reports that no graph is open.
				if (designerCtrl == SchemaGraphControl) {
					_schemaGraphControl = null;
				}
				designerCtrl.Dispose();
			}
			// With no pages left the tab strip and its close button are hidden or disabled, and
			// the caption drops the item name.
			if (clientTabs.TabCount == 0) {
				clientTabs.Visible = false;
				closeTabButton.Enabled = false;
				// empty form name
				Text = FullCaption;
			}
		}
		/// <summary>
		/// Removes every tab except the schema graph. Each removal shifts the indices, so the scan
		/// restarts from zero until a whole pass finds only the graph.
		/// </summary>
		internal void CloseAllDesignerTabs() {
			bool existingServiceDesignerCtrl = true;
			while (existingServiceDesignerCtrl) {
				existingServiceDesignerCtrl = false;
				for (int i = 0;i < clientTabs.TabCount; ++i) {
					SchemaItemDesignerBaseCtrl designerCtrl = (SchemaItemDesignerBaseCtrl) clientTabs.TabPages[i].Tag;
					if (designerCtrl != SchemaGraphControl) {
						clientTabs.TabPages.RemoveAt(i);
						designerCtrl.Parent = null;
						designerCtrl.Dispose();
						existingServiceDesignerCtrl = true;
						break;
					}
				}
			}
			if (clientTabs.TabCount == 0) {
				clientTabs.Visible = false;
				closeTabButton.Enabled = false;
			}
		}
		/// <summary>
		/// Returns true without asking when the ConfirmDelete option is off; otherwise only a Yes
		/// answer confirms.
		/// </summary>
		internal static bool ConfirmDeleteItem(string msg) {
			return !Instance.Options.ConfirmDelete || MessageBox.Show(msg, Consts.strCaption, 
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}
		#endregion

		#region ** static private methods
		/// <summary>
		/// Runs on the worker thread that menuItem3_Click starts, reading its inputs from statics;
		/// each registry flag defaults to true when absent.
		/// </summary>
		static void DoDiffCheck() {
			
			if (m_diffConnection == null || m_diffTree == null) {
				return;
			}

			DiffChecker checker = new DiffChecker(MainForm.SchemaInfo, m_diffConnection, create_fields, create_relations);
			checker.ShowMissingTables = bool.Parse(ApplicationServices.GetRegValue(Consts.strRegMissingTables, true).ToString());
			checker.ShowMissingFields = bool.Parse(ApplicationServices.GetRegValue(Consts.strRegMissingColumns, true).ToString());
			checker.ShowMissingRelations = bool.Parse(ApplicationServices.GetRegValue(Consts.strRegMissingRelations, true).ToString());
			checker.ShowWarningForEmptyCommandText = bool.Parse(ApplicationServices.GetRegValue(Consts.strRegWarningForEmptyCommandText, true).ToString());
			checker.CheckColumnProperties = bool.Parse(ApplicationServices.GetRegValue(Consts.strRegCheckColumnProperties, true).ToString());
			checker.ImportObjects = import_array;

			m_diffTree.Nodes.Clear();
			checker.Execute(m_diffTree);
		}
		/// <summary>
		/// Appends a ready node to the diff output tree; OnDiffClosing uses it for the cancel
		/// notice.
		/// </summary>
		internal static void AddDiffTreeNode(object sender, TreeViewEventArgs e) {
			m_diffTree.Nodes.Add(e.Node);
		}
		/// <summary>
		/// Called with null arguments to reset before a new run and as a closing handler. It aborts
		/// a running worker; the cancel node is added only when e is non-null with Cancel set, and
		/// a modal progress form is closed.
		/// </summary>
		internal static void OnDiffClosing(object sender, System.ComponentModel.CancelEventArgs e) {
			if (m_diffThread != null) {
				if (m_diffThread.IsAlive) {
					m_diffThread.Abort();
					m_diffThread = null;
					if (e != null && e.Cancel) {
						TreeNode node = new TreeNode(Consts.strDiffWasCanceled);
						node.ImageIndex = node.SelectedImageIndex = Consts.comparingCance;
						AddDiffTreeNode(null, new TreeViewEventArgs(node));
					}
				}
			}
			if (m_diffForm != null && m_diffForm.Modal) {
				m_diffForm.Close();
			}
		}
		/// <summary>
		/// Copies the checker's status text to the progress form only while that form is shown
		/// modally.
		/// </summary>
		internal static void OnDiffProgress(object sender, DiffProgressEventArgs e) {
			if (m_diffForm != null && m_diffForm.Modal) {
				m_diffForm.labelStatus.Text = e.StatusText;
			}
		}
		#endregion

		#region ** Event handlers

		/// <summary>
		/// Recomputes the client panel's bounds from the splitter that moved. Example: left
		/// splitter at 180 and 5 wide, right splitter at 383, gives Left 185 and Width 383 - 180 -
		/// 5 = 198.
		/// </summary>
		internal void OnSplitterMoved(object sender, SplitterEventArgs e) {
			if (sender == splitterLeft) {
                int splitterLeftWidth = (splitterLeft.Visible) ? splitterLeft.Width : 0;
                panelClients.Left = splitterLeft.Left + splitterLeftWidth;

				if (splitterRight.Visible) {
                    panelClients.Width = splitterRight.Left - splitterLeft.Left - splitterLeftWidth;
				} else {
                    panelClients.Width = ClientSize.Width - splitterLeft.Left - splitterLeftWidth;
				}
			} else if (sender == splitterRight) {
                // The right splitter changes only the width, measured from the left splitter's
                // right edge.
                int splitterLeftWidth = (splitterLeft.Visible) ? splitterLeft.Width : 0;

				if (splitterRight.Visible) {
                    panelClients.Width = splitterRight.Left - splitterLeft.Left - splitterLeftWidth;
				} else {
                    panelClients.Width = ClientSize.Width - splitterLeft.Left - splitterLeftWidth;
				}
			} else if (sender == splitterBottom) {
                // Height runs from below the top splitter to the bottom splitter, or down to the
                // status bar when the bottom splitter is hidden.
                int splitterTopHeight = (splitterTop.Visible) ? splitterTop.Height : 0;

				if (splitterBottom.Visible) {
                    panelClients.Height = splitterBottom.Top - splitterTop.Top - splitterTopHeight;
				} else {
                    panelClients.Height = ClientSize.Height - splitterTop.Top - splitterTopHeight - statusBar1.Height;
				}
			} else if (sender == splitterTop) {
				// Top splitter: the panel starts below it and ends at the bottom splitter.
				panelClients.Top = splitterTop.Height + splitterTop.Top;
				panelClients.Height = splitterBottom.Top - splitterTop.Height - splitterTop.Top;
			}
		}
		/// <summary>
		/// Sets the client panel bounds from visible splitters; here top carries the x position and
		/// right the y position given to SetBounds, and each stays 0 when its splitter is hidden.
		/// </summary>
		private void MainForm_Resize(object sender, System.EventArgs e) {
			int top = 0;
			int right = 0;
			int topHeight = 0;
			int rightWidth = 0;
			if (splitterLeft.Visible) {
				top = splitterLeft.Left + splitterLeft.Width;
				rightWidth = splitterLeft.Width;
			}
			if (splitterTop.Visible) {
				right = splitterTop.Height + splitterTop.Top;
				topHeight = splitterTop.Height;
			}
			//
			int width;
			if (splitterRight.Visible) {
				width = splitterRight.Left - splitterLeft.Left - rightWidth;
			} else {
				width = ClientSize.Width - splitterLeft.Left - rightWidth;
			}
			int height;
			// Three height cases: up to the bottom splitter, up to the status bar, or the full
			// client height when both are hidden.
			if (splitterBottom.Visible) {
				height = splitterBottom.Top - splitterTop.Top - topHeight;
			} else if (statusBar1.Visible) {
				height = ClientSize.Height - splitterTop.Top - topHeight - statusBar1.Height;
			} else {
				height = ClientSize.Height - splitterTop.Top - topHeight;
			}
			// Example: left splitter at 180 and 5 wide, top at 25 and 5 high, right at 383, bottom
			// at 281 gives bounds (185, 30, 198, 251).
			panelClients.SetBounds(top, right, width, height);			
		}
		/// <summary>
		/// After a confirmed import the designer refreshes the main form so new tables show up.
		/// </summary>
		private void menuItemDBImport_Click(object sender, System.EventArgs e) {
			DBImportForm frm = new DBImportForm();
			if (frm.ShowDialog() == DialogResult.OK) {
				_schemaDesigner.RefreshMainForm();
			}
		}
		private void menuItemSaveAs_Click(object sender, System.EventArgs e) {
			SaveAsFile();
		}
		/// <summary>
		/// Window menu items carry the tab list after Close, Close All and a separator, so their
		/// Index is offset by 3; context-menu items start at 0 and need no offset.
		/// </summary>
		private void reopen_Click(object sender1, System.EventArgs e1) {
			MenuItem item1 = (MenuItem)sender1;
			int sel = item1.Index;
			if (item1.Parent == menuItem18) {
				sel -= 3;
			}
			clientTabs.SelectedIndex = sel;
		}
		private void menuItem18_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strCopyWin);
		}
		/// <summary>
		/// Closing the schema graph's tab also unpushes its toolbar button so both stay in step.
		/// </summary>
		private void menuItemClosePage_Click(object sender, System.EventArgs e) {
			if (clientTabs.TabPages.Count == 0) {
				return;
			}
			if (SelectedSchemaObject == _schemaInfo) {
				schemaGraphButton.Pushed = false;
			}
			CloseDesignerTab(SelectedSchemaObject);
		}
		/// <summary>
		/// Designer controls live in the tab Tags, and only the selected one is parented into
		/// itemDesignerParent; clearing that panel detaches the previous one without disposing it.
		/// </summary>
		private void clientTabs_SelectedIndexChanged(object sender, System.EventArgs e) {
			if (clientTabs.SelectedIndex < 0) {
				DescriptionCtrl.SelectedObject = null;
				return;
			}
			SchemaItemDesignerBaseCtrl designerCtrl = (SchemaItemDesignerBaseCtrl)
				clientTabs.SelectedTab.Tag;
			itemDesignerParent.Controls.Clear();
			designerCtrl.Visible = true;
			designerCtrl.Parent =  itemDesignerParent;
			designerCtrl.Dock = DockStyle.Fill;
			designerCtrl.BringToFront();
			//
			UpdateCaption();
			DescriptionCtrl.SelectedObject = SelectedSchemaObject;
		}
		/// <summary>
		/// Clears the schema in place, marks it dirty, and empties both the output and verification
		/// trees so no stale results point at removed objects.
		/// </summary>
		private void menuEditItemClear_Click(object sender, System.EventArgs e) {
			if (MessageBox.Show(Consts.strAskClearAll, Consts.strCaption, 
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
				_schemaDesigner.RefreshMainForm();
				ClearSchemaData();
				_schemaDesigner.SetDirtyFlag(true);
				RefreshSchemaViews();
				OutputCtrl ww = (OutputCtrl) _verificationCtrl.ItemsControl;
				ww._outputView.Nodes.Clear();
				ww._verifyView.Nodes.Clear();
			}
		}
		private void menuWindowItemCloseAll_Click(object sender, System.EventArgs e) {
			_schemaDesigner.RefreshMainForm();
		}
		/// <summary>
		/// The save prompt appears only when the schema is dirty and has content; cancelling it
		/// aborts the open before the file dialog is shown.
		/// </summary>
		private void menuFileItemOpen_Click(object sender, System.EventArgs e) {
			if (_schemaDesigner.IsDirty() && SchemaIsNotEmpty) {
				if (!AskUserAndSave(true)) {
					return;
				}
			}
			if (openFileDialogMain.ShowDialog() == DialogResult.OK) {
				OpenSchemaFile(openFileDialogMain.FileName);
			}
		}
		private void menuFileItemExit_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strExitWin);
		}
		private void menuFileItemOpen_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strOpenSchemeWin);
		}
		/// <summary>
		/// Runs the closing logic directly; if nothing cancelled, _exiting is set before
		/// Application.Exit so any further Closing or WM_CLOSE passes straight through.
		/// </summary>
		private void menuFileItemExit_Click(object sender, System.EventArgs e) {
			System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs(false);
			MainForm_Closing(null, args);
			if (!args.Cancel) {
				_exiting = true;
				System.Windows.Forms.Application.Exit();
			}
		}
		/// <summary>
		/// Non-empty status-panel text counts as unsaved changes. Yes saves and cancels closing
		/// when DoSave fails, Cancel always cancels, No closes without saving; persistence below
		/// runs only when not cancelled.
		/// </summary>
		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			if (_exiting) return;
			e.Cancel = false;
			if (statePanel.Text.Length != 0) {
				DialogResult r = MessageBox.Show(String.Format(System.Globalization.CultureInfo.CurrentUICulture, Consts.strAskSchemaSave, Instance.DocumentName), 
					Consts.strCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (r == DialogResult.Yes && !DoSave()) {
					e.Cancel = true;
				}
				if (r == DialogResult.Cancel) {
					e.Cancel = true;
				}
			}
			if (!e.Cancel) {
				// Registry names here must match those read in MainForm_Load, or settings silently
				// revert to their defaults.
				ApplicationServices.SetRegValue("AutoincrementDODLLBuild", DataLibraryOptions.AutoincrementBuild);
				ApplicationServices.SetRegValue("ToolBar", Options.ShowToolBar);
				ApplicationServices.SetRegValue("StatusBar", Options.ShowStatusBar);
				ApplicationServices.SetRegValue("ApplyRelationships", Options.ApplyRelationships);
				ApplicationServices.SetRegValue("ConfirmDelete", Options.ConfirmDelete);
				ApplicationServices.SetRegValue("AutoCreateFields", Options.AutoCreateFields);
				ApplicationServices.SetRegValue("RenameRelatedFields", Options.RenameRelatedFields);
				ApplicationServices.SetRegValue("RecentConnectionsCount", Options.RecentConnectionsCount);
				ApplicationServices.SaveFormState(this);
				ApplicationServices.SaveMruList("Recent");
				ApplicationServices.SetRegValue("ShowTables", _entitiesListCtrl.Visible);
				ApplicationServices.SetRegValue("ShowDataSets", _diagramsListCtrl.Visible);
				ApplicationServices.SetRegValue("ShowRelations", _relationshipsListCtrl.Visible);
				ApplicationServices.SetRegValue("ShowConnections", _connectionsListCtrl.Visible);
				ApplicationServices.SetRegValue("ShowDBTables", _tablesListCtrl.Visible);
				// Records whether the schema graph is open so Load can reopen it next time.
				ApplicationServices.SetRegValue("ShowGraph", _schemaDesigner.HasDesigner(_schemaInfo));
				// Tells the host process the designer is exiting, with a distinct command while a
				// shared-data save is pending.
				DesignProcess.SaveState(m_schemaXmlSaved ? SchemaProcess.ProcessCommand.ExitSaved : SchemaProcess.ProcessCommand.Exit);
				_dockPanelLeft.SaveClientDimentions(ApplicationServices.RegistryPath + "\\LeftDockPanel");
				_dockPanelRight.SaveClientDimentions(ApplicationServices.RegistryPath + "\\RightDockPanel");
				// Recent connections are serialized through memory to a string and stored in one
				// registry value.
				MemoryStream stream1 = new System.IO.MemoryStream();
				m_recentConnections.Save(stream1);
				MemoryStream stream2 = new System.IO.MemoryStream(stream1.ToArray());
				stream1.Close();
				StreamReader sr = new System.IO.StreamReader(stream2);
				string s = sr.ReadToEnd();
				sr.Close();
				stream2.Close();
				ApplicationServices.SetRegValue("RecentConnections", s);
				sr.Close();
			}
		}
		private void menuItemAbout_Click(object sender, System.EventArgs e) {
			LicenseDisplay.ShowAboutBox(this);
		}
		private void mainMenu1_MenuComplete(object sender, System.EventArgs e) {
			pageCounterLabelPanel.Text = "";
		}
		private void menuItemSaveAs_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strSaveAsSchemeWin);
		}
		private void menuItemSaveThis_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strSaveSchemeWin);
		}
		private void menuFileItemReopen_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strReopenWin);
		}
		private void menuItemCut_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strCutWin);
		}
		private void menuItemAbout_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strLicenseWin);
		}
		private void menuWindowItemClose_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strClosePage);
		}
		private void menuWindowItemCloseAll_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strCloseAllPages);
		}
		private void StatusBar_SetNeutralText(object sender, System.EventArgs e) {
			StatusBar_SetMessage("");
		}
		private void menuItem2_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage("");
		}
		private void menuItem4_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage("");
		}
		private void menuItemCopy_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strCopyWin);
		}
		private void menuEditItemPaste_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strPasteWin);
		}
		private void menuItem23_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strDeleteWin);
		}
		/// <summary>
		/// Syncs each View check mark with the real visibility before the menu shows; the graph
		/// item is checked only if a tab holds SchemaGraphControl.
		/// </summary>
		private void menuItemView_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage("");
			menuViewItemTables.Checked = _entitiesListCtrl.Visible;
			menuViewItemDS.Checked = _diagramsListCtrl.Visible;
			menuViewItemRelations.Checked = _relationshipsListCtrl.Visible;
			menuViewItemConnections.Checked = _connectionsListCtrl.Visible;
			menuViewItemDBTables.Checked = _tablesListCtrl.Visible;
			menuItem25.Checked = _verificationCtrl.Visible;
			menuViewItemInformation.Checked = _objectDescriptionCtrl.Visible;
			bool diagramFound = false;
			for (int i = 0; i < clientTabs.TabPages.Count; i++) {
				Control c = clientTabs.TabPages[i].Tag as Control;
				if (c == SchemaGraphControl) {
					diagramFound = true;
					break;
				}
			}
			menuViewItemSchemaGraph.Checked = diagramFound;
		}
		/// <summary>
		/// Disables the four edit commands, then re-enables them for the focused control's kind.
		/// UserControls that are not a diagram designer are unwrapped through ActiveControl
		/// recursively, and the resolved control is returned for the Cut, Copy, Paste and Delete
		/// handlers to dispatch on.
		/// </summary>
		private Control TranslateCurrentControl(Control c) {
			StatusBar_SetMessage("");
			menuItemCut.Enabled = false;
			menuItemCopy.Enabled = false;
			menuEditItemPaste.Enabled = false;
			menuItem23.Enabled = false;
			if (c == null) {
				return c;
			}
			if (c is PropertyGrid) {
				menuItemCut.Enabled = false;
				menuItemCopy.Enabled = false;
				menuItem23.Enabled = false;
				menuEditItemPaste.Enabled = false;
                
				PropertyGrid propGrid = (PropertyGrid) c;
				Type t = null;
				if (propGrid.SelectedGridItem != null) {
					t = propGrid.SelectedGridItem.PropertyDescriptor.PropertyType;
					// Only string and numeric properties take part; a Name property can be copied
					// but not cut or deleted.
					if (t == typeof(String) || t == typeof(Int32) || t == typeof(double) || t == typeof(long) || t == typeof(float)) {
						if (propGrid.SelectedGridItem.PropertyDescriptor.Name != "Name") {
							menuItemCut.Enabled = true;
							menuItem23.Enabled = true;
						}
						menuItemCopy.Enabled = true;
					}
				}
				// Paste depends on the clipboard holding data of the selected property's type.
				IDataObject idata = Clipboard.GetDataObject();
				// With no selected grid item t is null and paste stays disabled.
				menuEditItemPaste.Enabled = t != null && idata.GetDataPresent(t);
                
			} else if (c is ToolWindowContainerCtrl) {
				ToolWindowContainerCtrl ctrl = (ToolWindowContainerCtrl) c;
				if (ctrl.Client is ToolWindowBaseCtrl) {
					ToolWindowBaseCtrl winCtrl = (ToolWindowBaseCtrl)ctrl.Client;
					winCtrl.RefreshContextMenuState();
					menuItemCut.Enabled = winCtrl.menuCut.Enabled;
					menuItemCopy.Enabled = winCtrl.menuCopy.Enabled;
					menuEditItemPaste.Enabled = winCtrl.menuPaste.Enabled;
					menuItem23.Enabled = winCtrl.menuDelete.Enabled;
				}
			} else if (c is ToolWindowBaseCtrl) {
				ToolWindowBaseCtrl ctrl = (ToolWindowBaseCtrl) c;
				ctrl.RefreshContextMenuState();
				menuItemCut.Enabled = ctrl.menuCut.Enabled;
				menuItemCopy.Enabled = ctrl.menuCopy.Enabled;
				menuEditItemPaste.Enabled = ctrl.menuPaste.Enabled;
				menuItem23.Enabled = ctrl.menuDelete.Enabled;
			} else if (c is BaseCollectionEditorCtrl) {
				BaseCollectionEditorCtrl ctrl = (BaseCollectionEditorCtrl) c;
				menuItemCut.Enabled = ctrl.CanCut;
				menuItemCopy.Enabled = ctrl.CanCopy;
				menuEditItemPaste.Enabled = ctrl.CanPaste;
				menuItem23.Enabled = ctrl.CanDelete;
			} else if (c is DiagramEntityCtrl) {
				DiagramEntityCtrl ctrl = (DiagramEntityCtrl) c;
				menuItemCut.Enabled = ctrl.Designer.CanCut;
				menuItemCopy.Enabled = ctrl.Designer.CanCopy;
				menuEditItemPaste.Enabled = ctrl.Designer.CanPaste;
				menuItem23.Enabled = ctrl.Designer.CanDelete;
			} else if (c is UserControl && c.Parent != null) {
				DiagramDesignerCtrl designerCtrl = null;
				if (c is ObjectInspectorCtrl) {
					designerCtrl = (DiagramDesignerCtrl) c.Parent.Parent;
				}
				if (c.Name == "panelDesigner") {
					designerCtrl = c.Parent.Parent.Parent as DiagramDesignerCtrl;
				}
				if (designerCtrl != null) {
					menuItemCut.Enabled = designerCtrl.CanCut;
					menuItemCopy.Enabled = designerCtrl.CanCopy;
					menuEditItemPaste.Enabled = designerCtrl.CanPaste;
					menuItem23.Enabled = designerCtrl.CanDelete;
				} else {
					UserControl ctrl = (UserControl) c;
					Control active = ctrl.ActiveControl;
					if (active != null) {
						// Recursion descends the chain of active controls until a handled kind or
						// a control with no active child.
						return TranslateCurrentControl(active);
					}
				}
			}
			return c;
		}
		/// <summary>
		/// Recomputes the Edit item states each time the Edit menu is selected.
		/// </summary>
		private void menuItemEdit_Select(object sender, System.EventArgs e) {
			TranslateCurrentControl(this.ActiveControl);
		}
		private void menuFileItem_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage("");
		}
		private void menuItem10_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage("");
		}
		private void menuItem5_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage("");
		}
		private void menuItemDBConnect_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strConnectDlg);
		}
		private void menuItemDBImport_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strImportDbDlg);
		}
		private void menuItemVerify_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strVerifyWin);
		}
		private void menuEditItemClear_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strClearSchemeWin);
		}
		private void menuItem11_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strOptionsWin);
		}
		private void menuViewItemTables_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strTablesWin);
		}
		private void menuViewItemDS_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strDataSetsWin);
		}
		private void menuViewItemRelations_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strRelationsWin);
		}
		private void menuViewItemDBTables_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strDBTablesWin);
		}
		private void menuViewItemConnections_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strConnectionsWin);
		}
		/// <summary>
		/// Each button is tested separately; toggle buttons use their Pushed state as the requested
		/// visibility.
		/// </summary>
		private void toolBarMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e) {
			if (e.Button == toolBarButtonOpen) {
				menuFileItemOpen_Click(null, null);
			}
			if (e.Button == toolBarButton6) {
				menuItemSaveThis_Click(null, null);
			}
			if (e.Button == schemaGraphButton) {
				InitSchemaObjectGrid(schemaGraphButton.Pushed);
				menuViewItemSchemaGraph.Checked = schemaGraphButton.Pushed;
			}
			if (e.Button == tablesButton) {
				DockPanel.ShowToolWindow(_entitiesListCtrl, tablesButton.Pushed);
			}
			if (e.Button == dataSetsButton) {
				DockPanel.ShowToolWindow(_diagramsListCtrl, dataSetsButton.Pushed);
			}
			if (e.Button == relationsButton) {
				DockPanel.ShowToolWindow(_relationshipsListCtrl, relationsButton.Pushed);
			}
			if (e.Button == connectionsButton) {
				DockPanel.ShowToolWindow(_connectionsListCtrl, connectionsButton.Pushed);
			}
			if (e.Button == dbTablesButton) {
				DockPanel.ShowToolWindow(_tablesListCtrl, dbTablesButton.Pushed);
			}
			if (e.Button == informationButton) {
				DockPanel.ShowToolWindow(_objectDescriptionCtrl, informationButton.Pushed);
			}
		}
		private void menuItemSaveThis_Click(object sender, System.EventArgs e) {
			DoSave();
		}
		/// <summary>
		/// Rebuilds the Window menu on every menu open. Items past Close and Close All are
		/// disposed, then a separator and one checked-or-not item per tab are added; with one tab
		/// that is the schema graph, Close All is disabled because CloseAllDesignerTabs keeps it.
		/// </summary>
		private void mainMenu1_MenuStart(object sender, System.EventArgs e) {
			while (menuItem18.MenuItems.Count > 2) {
				menuItem18.MenuItems[2].Dispose();
			}
			bool flag = clientTabs.TabCount > 0;
			if (flag) {
				menuItem18.MenuItems.Add("-");
			}
			if (clientTabs.TabCount == 1) {
				SchemaItemDesignerBaseCtrl designerCtrl = FindDesignerTab(
					SchemaInfo);
				if (designerCtrl != null) {
					menuWindowItemCloseAll.Enabled = false;
				}
			} else {
				menuWindowItemCloseAll.Enabled = flag;
			}
			menuWindowItemClose.Enabled = flag;
			for (int i = 0;i < clientTabs.TabCount; ++i) {
				MenuItem menu = new MenuItem(clientTabs.TabPages[i].Text, new EventHandler(reopen_Click));
				menuItem18.MenuItems.Add(menu);
				if (clientTabs.SelectedIndex == i) {
					menu.Checked = true;
				}
			}
		}
		/// <summary>
		/// Hosted sessions only: every 50 ms it checks the shared state and exits once the host has
		/// removed it.
		/// </summary>
		private void OnTimer(object sender, System.EventArgs e) {
			if (!DesignProcess.HasSharedState()) {
				System.Windows.Forms.Application.Exit();
			}
		}
		/// <summary>
		/// The registry path must be set first, since every later GetRegValue and LoadFormState
		/// resolves against it. Missing values default to true, "AskConfirmation", 9 or an empty
		/// string.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e) {
			ApplicationServices.RegistryPath = "Software\\VelteNor\\Data\\1.0";
			ApplicationServices.LoadMruList("Recent");
			Options.ShowToolBar = bool.Parse(ApplicationServices.GetRegValue("ToolBar", true).ToString());
			Options.ShowStatusBar = bool.Parse(ApplicationServices.GetRegValue("StatusBar", true).ToString());
			Options.ApplyRelationships = bool.Parse(ApplicationServices.GetRegValue("ApplyRelationships", true).ToString());
			Options.ConfirmDelete = bool.Parse(ApplicationServices.GetRegValue("ConfirmDelete", true).ToString());
			Options.AutoCreateFields = bool.Parse(ApplicationServices.GetRegValue("AutoCreateFields", true).ToString());
			Options.RenameRelatedFields = (RenameRelatedFields) Enum.Parse(typeof(RenameRelatedFields), ApplicationServices.GetRegValue("RenameRelatedFields", "AskConfirmation").ToString(), true);
			Options.RecentConnectionsCount = int.Parse( ApplicationServices.GetRegValue("RecentConnectionsCount", 9).ToString());
			DataLibraryOptions.AutoincrementBuild = bool.Parse(ApplicationServices.GetRegValue("AutoincrementDODLLBuild", true).ToString());
			// Unreadable saved connections are ignored, leaving the empty Schema from the field
			// initializer.
			string s = (string) ApplicationServices.GetRegValue("RecentConnections", "");
			if (s.Length > 0) {
				MemoryStream stream1 = new System.IO.MemoryStream();
				StreamWriter sw = new System.IO.StreamWriter(stream1);
				sw.Write(s);
				sw.Close();
				MemoryStream stream2 = new System.IO.MemoryStream(stream1.ToArray());
				stream1.Close();
				try {
					m_recentConnections = Schema.ReadSchema(stream2, false);
				} catch {}
				stream2.Close();
			} else {
				m_recentConnections = new Schema();
			}
			//
			if (_Remoting) {
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				string vers = "";
				try {
					DesignProcess.LoadSharedData(ref _controlName, ref m_schemaXml, ref vers);
					DataLibraryOptions.Xml = vers;
				} catch (Exception ex) {
					MessageBox.Show(ex.Message, Consts.strCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				timer1.Enabled = true;
			}
			// The window state is read now but applied at the end, after the layout and schema are
			// set up.
			FormWindowState fstate = ApplicationServices.LoadFormState(this);
			//
			try {
				// The license check runs only outside hosted sessions; an invalid license shows
				// the About box, and an exception during the check exits the application.
				if (!_Remoting) {
					LicenseResult license = LicenseDisplay.GetLicense(typeof(MainForm), null);
					if (!license.IsValid()) {
						LicenseDisplay.ShowAboutBox(this);
					}
				}
			} catch {
				MessageBox.Show(null, Consts.strLicenseException, Consts.strMessageBoxCaption,MessageBoxButtons.OK,MessageBoxIcon.Error);
				System.Windows.Forms.Application.Exit();
			}

			// Output window starts hidden; the right dock panel's split is set before the saved
			// panel dimensions are loaded.
			DockPanel.ShowToolWindow(_verificationCtrl, false);
            (_dockPanelRight.Control1 as DockPanel).SplitterPosition = 0.33;
            _dockPanelLeft.LoadClientDimentions(ApplicationServices.RegistryPath + "\\LeftDockPanel");
			_dockPanelRight.LoadClientDimentions(ApplicationServices.RegistryPath + "\\RightDockPanel");
			
			// The schema graph opens by default unless the registry says otherwise; button and
			// menu check mirror the result.
			bool graffOpened  = bool.Parse(ApplicationServices.GetRegValue("ShowGraph", true).ToString());
			InitSchemaObjectGrid(graffOpened);
			schemaGraphButton.Pushed = graffOpened;
			menuViewItemSchemaGraph.Checked = graffOpened;
			
			if (!Options.ShowStatusBar) {
				statusBar1.Visible = false;
			}
			if (!Options.ShowToolBar) {
				toolBarMain.Visible = false;
			}
			// Layout is recomputed after the bars may have been hidden, so the client panel fills
			// the freed space.
			MainForm_Resize(null, null);
			// Replaces the constructor's schema after the graph was created; OpenSchemaIfNeeded
			// rebinds the graph to the new object.
			OpenSchemaIfNeeded();
			this.WindowState = fstate;
			System.Windows.Forms.Cursor.Current = Cursors.Default;

			// A hosted session with no tables opens the import dialog straight away.
			if (_schemaInfo.Tables.Count == 0 && _controlName.Length != 0) {
				menuItemDBImport_Click(null, null);
			}
		}
		internal void OnConnectClick(object sender1, System.EventArgs e1) {
			DBConnectForm frm = new DBConnectForm();
			frm.ShowDialog();
		}
		/// <summary>
		/// The three-state rename option maps to a checkbox plus radio buttons:
		/// ContainingOriginalName checks auto-rename and the "if containing" radio; AskConfirmation
		/// unchecks it and disables the group.
		/// </summary>
		private void menuItemOptions_Click(object sender, System.EventArgs e) {
			OptionsForm frm = new OptionsForm();
			try {	
				frm.checkApplyRelationships.Checked = Options.ApplyRelationships;
				frm.checkToolBar.Checked = Options.ShowToolBar;
				frm.checkStatusBar.Checked = Options.ShowStatusBar;
				frm.checkConfirmDelete.Checked = Options.ConfirmDelete;
				frm.checkAutoCreateFields.Checked = Options.AutoCreateFields;
				frm.checkAutoRename.Checked = (Options.RenameRelatedFields != RenameRelatedFields.AskConfirmation);
				if (frm.checkAutoRename.Checked) {
					if (Options.RenameRelatedFields == RenameRelatedFields.ContainingOriginalName) {
						frm.radioRenameIfContaining.Checked = true;
					} else {
						frm.radioRenameAll.Checked = true;
					}
				} else {
					frm.renameGroup.Enabled = false;
				}
				frm.recentFilesCount.Value = ApplicationServices.MruCount;
				frm.recentConnectionsCount.Value = Options.RecentConnectionsCount;
				if (frm.ShowDialog() == DialogResult.OK) {
					Options.ApplyRelationships = frm.checkApplyRelationships.Checked;
					Options.ShowToolBar = frm.checkToolBar.Checked;
					Options.ShowStatusBar = frm.checkStatusBar.Checked;
					Options.ConfirmDelete = frm.checkConfirmDelete.Checked;
					Options.AutoCreateFields = frm.checkAutoCreateFields.Checked;
					if (frm.checkAutoRename.Checked) {
						Options.RenameRelatedFields = (frm.radioRenameAll.Checked) ? RenameRelatedFields.All
							: RenameRelatedFields.ContainingOriginalName;
					} else {
						Options.RenameRelatedFields = RenameRelatedFields.AskConfirmation;
					}
					ApplicationServices.MruCount = (int) frm.recentFilesCount.Value;
					Options.RecentConnectionsCount = (int) frm.recentConnectionsCount.Value;
					// remove excess
					while (RecentConnections.Count > Options.RecentConnectionsCount) {
						RecentConnections.RemoveAt(0);
					}
					bool resize = false;
					// Layout is redone only when a bar's visibility actually changed.
					if (toolBarMain.Visible != Options.ShowToolBar) {
						toolBarMain.Visible = Options.ShowToolBar;
						resize = true;
					}
					if (statusBar1.Visible != Options.ShowStatusBar) {
						statusBar1.Visible = Options.ShowStatusBar;
						resize = true;
					}
					if (resize) {
						this.MainForm_Resize(null, null);
					}
				}
			} catch (Exception ex) {
				MessageBox.Show(ex.Message, Consts.strCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		/// <summary>
		/// Rebuilt on every popup; an empty list shows one disabled item. Item n is labeled "&amp;n
		/// &lt;path&gt;", so its menu Index equals its list position.
		/// </summary>
		private void menuFileItemReopen_Popup(object sender, System.EventArgs e) {
			menuFileItemReopen.MenuItems.Clear();
			if (ApplicationServices.MruList.Count == 0) {
				MenuItem empty = menuFileItemReopen.MenuItems.Add(Consts.strEmptyMruList);
				empty.Enabled = false;
				return;
			}
			for (int i = 0; i < ApplicationServices.MruList.Count; i++) {
				menuFileItemReopen.MenuItems.Add("&" + i.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + ApplicationServices.MruList[i], 
					new EventHandler(OnRecentFile_Click));
			}
		}
		/// <summary>
		/// Uses the item's Index as the list index, which holds because the popup adds nothing
		/// before the files.
		/// </summary>
		private void OnRecentFile_Click(object sender, System.EventArgs e) {
			MenuItem m = (MenuItem) sender;
			if (m == null) {
				return;
			}
			int num =  m.Index;
			if (_schemaDesigner.IsDirty() && SchemaIsNotEmpty && !AskUserAndSave(true)) {
				return;
			}
			// open recent
			if (num > -1) {
				OpenSchemaFile(ApplicationServices.MruList[num]);
			}
		}
		/// <summary>
		/// Flips the sender's check, then shows or hides the window to match; sender and the named
		/// item are the same menu item.
		/// </summary>
		private void menuItemWindowVerify_Click(object sender, System.EventArgs e) {
			((MenuItem) sender).Checked = !((MenuItem) sender).Checked ;
			DockPanel.ShowToolWindow(_verificationCtrl, menuItem25.Checked);
		}
		private void menuViewItemTables_Click(object sender, System.EventArgs e) {
			((MenuItem) sender).Checked = !((MenuItem) sender).Checked;
			DockPanel.ShowToolWindow(_entitiesListCtrl, menuViewItemTables.Checked);
		}
		private void menuViewItemDS_Click(object sender, System.EventArgs e) {
			((MenuItem) sender).Checked = !((MenuItem) sender).Checked;
			DockPanel.ShowToolWindow(_diagramsListCtrl, menuViewItemDS.Checked);
		}
		private void menuViewItemRelations_Click(object sender, System.EventArgs e) {
			((MenuItem) sender).Checked = !((MenuItem) sender).Checked;
			DockPanel.ShowToolWindow(_relationshipsListCtrl, menuViewItemRelations.Checked);
		}
		private void menuViewItemConnections_Click(object sender, System.EventArgs e) {
			((MenuItem) sender).Checked = !((MenuItem) sender).Checked;
			DockPanel.ShowToolWindow(_connectionsListCtrl, menuViewItemConnections.Checked);
		}
		private void menuViewItemDBTables_Click(object sender, System.EventArgs e) {
			((MenuItem) sender).Checked = !((MenuItem) sender).Checked;
			DockPanel.ShowToolWindow(_tablesListCtrl, menuViewItemDBTables.Checked);
		}
		/// <summary>
		/// Validates and lists results in the designer's field tree. Parent codes start a new root
		/// node and the codes after them nest under the latest root; each node's Tag holds the
		/// offending object.
		/// </summary>
		private void menuItemVerify_Click(object sender, System.EventArgs e) {
			SchemaChecker checker = new SchemaChecker(_schemaInfo);
			checker.Validate();
			DockPanel.ShowToolWindow(_verificationCtrl, true);
			OutputCtrl ww = (OutputCtrl) _verificationCtrl.ItemsControl;
			ww.ClearVerification();
			_schemaDesigner.FieldTree().Nodes.Clear();
			TreeNode start = null;
			for (int i = 0; i < checker.ErrorCodes.Count; ++i) {
				TreeNode node = null;
				if (checker.IsParentCode((int) checker.ErrorCodes[i])) {
					node = _schemaDesigner.FieldTree().Nodes.Add(Consts.GetText(checker, i));
					start = node;
				} else {
					node = start.Nodes.Add(Consts.GetText(checker, i));
				}
				node.Tag = checker.ErrorObjects[i];
				node.ImageIndex = Consts.GetImageIndex((int) checker.ErrorCodes[i]);
				node.SelectedImageIndex = node.ImageIndex;
			}
		}
		/// <summary>
		/// Collection editors copy then remove; a property grid puts the value on the clipboard
		/// with copy false (not kept after exit) and then sets the property to null; diagrams cut
		/// their selection.
		/// </summary>
		private void menuItemCut_Click(object sender, System.EventArgs e) {
			Control ctrl = TranslateCurrentControl(this.ActiveControl);
			if (ctrl is ToolWindowContainerCtrl) {
				ToolWindowContainerCtrl ctrl2 = (ToolWindowContainerCtrl) ctrl;
				if (ctrl2.Client is ToolWindowBaseCtrl) {
					ctrl = (ToolWindowBaseCtrl) ctrl2.Client;
				}
			}
			if (ctrl is ToolWindowBaseCtrl) {
				ToolWindowBaseCtrl ctrl2 = (ToolWindowBaseCtrl) ctrl;
				ctrl2.OnCutMenuItemClick(null, null);
			} else if (ctrl is BaseCollectionEditorCtrl) {
				BaseCollectionEditorCtrl ctrl2 = (BaseCollectionEditorCtrl) ctrl;
				ctrl2.CopySelectedItem();
				ctrl2.RemoveSelectedItem();
			} else if (ctrl is PropertyGrid) {
				PropertyGrid ctrl2 = (PropertyGrid) ctrl;
				if (ctrl2.SelectedGridItem != null) {
					object o = ctrl2.SelectedGridItem.Value;
					if (o != null) {
						Clipboard.SetDataObject(o, false);
					}
					ctrl2.SelectedGridItem.PropertyDescriptor.SetValue(ctrl2.SelectedObject, null);
					ctrl2.Refresh();
					return;
				}
			} else if (ctrl is DiagramEntityCtrl) {
				DiagramEntityCtrl ctrl2 = (DiagramEntityCtrl) ctrl;
				ctrl2.Designer.CutSelection();
			} else if (ctrl is UserControl && ctrl.Parent != null) {
				DiagramDesignerCtrl designerCtrl = null;
				if (ctrl is ObjectInspectorCtrl) {
					designerCtrl = (DiagramDesignerCtrl) ctrl.Parent.Parent;
				}
				if (ctrl.Name == "panelDesigner") {
					designerCtrl = ctrl.Parent.Parent.Parent as DiagramDesignerCtrl;
				}
				if (designerCtrl != null) {
					designerCtrl.CutSelection();
				}
			}
		}
		/// <summary>
		/// Same dispatch as Cut without removal; a property grid copies only a non-null value.
		/// </summary>
		private void menuItemCopy_Click(object sender, System.EventArgs e) {
			Control ctrl = TranslateCurrentControl(this.ActiveControl);
			if (ctrl is ToolWindowContainerCtrl) {
				ToolWindowContainerCtrl ctrl2 = (ToolWindowContainerCtrl) ctrl;
				if (ctrl2.Client is ToolWindowBaseCtrl) {
					ctrl = (ToolWindowBaseCtrl) ctrl2.Client;
				}
			}
			if (ctrl is ToolWindowBaseCtrl) {
				ToolWindowBaseCtrl ctrl2 = (ToolWindowBaseCtrl) ctrl;
				ctrl2.OnCopyMenuItemClick(null, null);
			} else if (ctrl is BaseCollectionEditorCtrl) {
				BaseCollectionEditorCtrl ctrl2 = (BaseCollectionEditorCtrl) ctrl;
				ctrl2.CopySelectedItem();
			} else if (ctrl is PropertyGrid) {
				PropertyGrid ctrl2 = (PropertyGrid) ctrl;
				if (ctrl2.SelectedGridItem != null) {
					object o = ctrl2.SelectedGridItem.Value;
					if (o != null) {
						Clipboard.SetDataObject(o, false);
						return;
					}
				}
			} else if (ctrl is DiagramEntityCtrl) {
				DiagramEntityCtrl ctrl2 = (DiagramEntityCtrl) ctrl;
				ctrl2.Designer.CopySelection();
			} else if (ctrl is UserControl && ctrl.Parent != null) {
				DiagramDesignerCtrl designerCtrl = null;
				if (ctrl is ObjectInspectorCtrl) {
					designerCtrl = (DiagramDesignerCtrl) ctrl.Parent.Parent;
				}
				if (ctrl.Name == "panelDesigner") {
					designerCtrl = ctrl.Parent.Parent.Parent as DiagramDesignerCtrl;
				}
				if (designerCtrl != null) {
					designerCtrl.CopySelection();
				}
			}
		}
		/// <summary>
		/// A pasted Name is set only for tables, relations, table views and view relations, then
		/// EnsureUniqueName checks it against the owning collection with the old name; for other
		/// objects a Name paste is ignored.
		/// </summary>
		private void menuItemPaste_Click(object sender, System.EventArgs e) {
			Control ctrl = TranslateCurrentControl(this.ActiveControl);
			if (ctrl is ToolWindowContainerCtrl) {
				ToolWindowContainerCtrl ctrl2 = (ToolWindowContainerCtrl) ctrl;
				if (ctrl2.Client is ToolWindowBaseCtrl) {
					ctrl = (ToolWindowBaseCtrl) ctrl2.Client;
				}
			}
			if (ctrl is ToolWindowBaseCtrl) {
				ToolWindowBaseCtrl ctrl2 = (ToolWindowBaseCtrl) ctrl;
				ctrl2.OnPasteMenuItemClick(null, null);
			} else if (ctrl is BaseCollectionEditorCtrl) {
				BaseCollectionEditorCtrl ctrl2 = (BaseCollectionEditorCtrl) ctrl;
				ctrl2.PasteItems();
			} else if (ctrl is PropertyGrid) {
				PropertyGrid ctrl2 = (PropertyGrid) ctrl;
				if (ctrl2.SelectedGridItem != null) {
					IDataObject idata = Clipboard.GetDataObject();
					object o = idata.GetData(ctrl2.SelectedGridItem.PropertyDescriptor.PropertyType);
					if (o != null) {
						if (ctrl2.SelectedGridItem.PropertyDescriptor.Name != "Name") {
							ctrl2.SelectedGridItem.PropertyDescriptor.SetValue(ctrl2.SelectedObject, o);
						} else {
							// otherwise make old name unique
							object old = ctrl2.SelectedGridItem.Value;
							System.Collections.CollectionBase coll = null;
							if (ctrl2.SelectedObject is Table) {
								coll = SchemaInfo.Tables;
							} else if (ctrl2.SelectedObject is Relation) {
								coll = SchemaInfo.Relations;
							} else if (ctrl2.SelectedObject is TableView) {
								coll = ((TableView)ctrl2.SelectedObject).Diagram.TableViews;
							} else if (ctrl2.SelectedObject is ViewRelation) {
								coll = ((ViewRelation)ctrl2.SelectedObject).Diagram.ViewRelations;
							}
							if (coll != null) {
								ctrl2.SelectedGridItem.PropertyDescriptor.SetValue(ctrl2.SelectedObject, o);
								_schemaDesigner.EnsureUniqueName(ctrl2.SelectedObject, coll, old);
							}
						}
						ctrl2.Refresh();
						return;
					}
				}
			} else if (ctrl is DiagramEntityCtrl) {
				DiagramEntityCtrl ctrl2 = (DiagramEntityCtrl) ctrl;
				ctrl2.Designer.PasteAtOrigin();
			} else if (ctrl is UserControl && ctrl.Parent != null) {
				DiagramDesignerCtrl designerCtrl = null;
				if (ctrl is ObjectInspectorCtrl) {
					designerCtrl = (DiagramDesignerCtrl) ctrl.Parent.Parent;
				}
				if (ctrl.Name == "panelDesigner") {
					designerCtrl = ctrl.Parent.Parent.Parent as DiagramDesignerCtrl;
				}
				if (designerCtrl != null) {
					designerCtrl.PasteAtOrigin();
				}
			}
		}
		/// <summary>
		/// Same dispatch as Cut, but nothing reaches the clipboard; on a property grid the selected
		/// property is set to null.
		/// </summary>
		private void menuItemDelete_Click(object sender, System.EventArgs e) {
			Control ctrl = TranslateCurrentControl(this.ActiveControl);
			if (ctrl is ToolWindowContainerCtrl) {
				ToolWindowContainerCtrl ctrl2 = (ToolWindowContainerCtrl) ctrl;
				if (ctrl2.Client is ToolWindowBaseCtrl) {
					ctrl = (ToolWindowBaseCtrl) ctrl2.Client;
				}
			}
			if (ctrl is ToolWindowBaseCtrl) {
				ToolWindowBaseCtrl ctrl2 = (ToolWindowBaseCtrl) ctrl;
				ctrl2.OnDeleteMenuItemClick(null, null);
			} else if (ctrl is BaseCollectionEditorCtrl) {
				BaseCollectionEditorCtrl ctrl2 = (BaseCollectionEditorCtrl) ctrl;
				ctrl2.RemoveSelectedItem();
			} else if (ctrl is DiagramEntityCtrl) {
				DiagramEntityCtrl ctrl2 = (DiagramEntityCtrl) ctrl;
				ctrl2.Designer.Delete();
			} else if (ctrl is UserControl && ctrl.Parent != null) {
				DiagramDesignerCtrl designerCtrl = null;
				if (ctrl is ObjectInspectorCtrl) {
					designerCtrl = (DiagramDesignerCtrl) ctrl.Parent.Parent;
				}
				if (ctrl.Name == "panelDesigner") {
					designerCtrl = ctrl.Parent.Parent.Parent as DiagramDesignerCtrl;
				}
				if (designerCtrl != null) {
					designerCtrl.Delete();
				}
			} else if (ctrl is PropertyGrid) {
				PropertyGrid ctrl2 = (PropertyGrid) ctrl;
				if (ctrl2.SelectedGridItem != null) {
					ctrl2.SelectedGridItem.PropertyDescriptor.SetValue(ctrl2.SelectedObject, null);
					ctrl2.Refresh();
				}
			}
		}
		/// <summary>
		/// Menu check and toolbar button are kept in step, whichever one the user toggles.
		/// </summary>
		private void menuViewItemSchemaGraph_Click(object sender, System.EventArgs e) {
			MenuItem item = (MenuItem) sender;
			item.Checked = !item.Checked;
			InitSchemaObjectGrid(item.Checked);
			schemaGraphButton.Pushed = item.Checked;
		}
		/// <summary>
		/// Rebuilt on each popup with one item per tab, the selected tab checked; reopen_Click maps
		/// the item back to its tab.
		/// </summary>
		private void contextMenu1_Popup(object sender, System.EventArgs e) {
			// windows
			windowsMenuItemList.MenuItems.Clear();
			for (int i = 0;i < clientTabs.TabCount; ++i) {
				MenuItem menu = new MenuItem(clientTabs.TabPages[i].Text, new EventHandler(reopen_Click));
				windowsMenuItemList.MenuItems.Add(menu);
				if (clientTabs.SelectedIndex == i) {
					menu.Checked = true;
				}
			}
		}
		/// <summary>
		/// The tab strip's only button closes the selected page.
		/// </summary>
		private void toolBarDesigner_ButtonClick(object sender, 
			System.Windows.Forms.ToolBarButtonClickEventArgs e) {
			Instance.menuItemClosePage_Click(null, null);
		}
		private void menuItem13_Click(object sender, System.EventArgs e) {
			ImportNewFieldsForm frm = new ImportNewFieldsForm();
			frm.ShowDialog();
		}
		/// <summary>
		/// Stops any previous run, then requires a real connection. The statics are set before the
		/// worker starts, and ShowDialog blocks the UI thread until OnDiffClosing closes the
		/// progress form.
		/// </summary>
		private void menuItem3_Click(object sender1, System.EventArgs e1) {
			DiffToolForm frm = new DiffToolForm();
			if (frm.ShowDialog() == DialogResult.OK) {
				// clear
				OnDiffClosing(null, null);
				DockPanel.ShowToolWindow(_verificationCtrl, true);
				OutputCtrl ww = (OutputCtrl) _verificationCtrl.ItemsControl;
				ww.ClearOutput();
				Connection conn = (Connection) frm.checkAllControl1.connectionCombo.SelectedItem;
				if (conn.ConnectionType == ConnectionTypeEnum.None) {
					MessageBox.Show(Consts.strNeedConnection, Consts.strCaption, 
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				m_diffTree = ww._outputView;
				m_diffConnection = conn;
				create_fields = frm.checkAllControl1.checkBoxFields.Checked;
				create_relations = frm.checkAllControl1.checkBoxRelations.Checked;
				import_array = C1.Data.Design.SchemaImporter.TableTypeCollection.GetCheckedIndices(frm.checkAllControl1.tableObjectList);
				ThreadStart t = new ThreadStart(DoDiffCheck);
				m_diffThread = new Thread(t);
				m_diffForm = new DiffProcessForm();
				m_diffThread.Start();   
				m_diffForm.ShowDialog();
			}
		}
		private void menuItem13_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strAddAbsentWin);
		}
		private void menuItem3_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strCompareWin);
		}
		private void menuViewItemInformation_Click(object sender, System.EventArgs e) {
			((MenuItem) sender).Checked = !((MenuItem) sender).Checked;
			DockPanel.ShowToolWindow(_objectDescriptionCtrl, menuViewItemInformation.Checked);
		}
		private void menuItem25_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strOutputWin);
		}
		private void menuViewItemInformation_Select(object sender, System.EventArgs e) {
			StatusBar_SetMessage(Consts.strInformationWin);
		}
		/// <summary>
		/// F5 switches the current designer to Both when it allows preview; Shift+F5 returns it to
		/// Default2.
		/// </summary>
		private void MainForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode == Keys.F5) {
				if (clientTabs.SelectedTab == null) {
					return;
				}
				SchemaItemDesignerBaseCtrl ctrl = clientTabs.SelectedTab.Tag as SchemaItemDesignerBaseCtrl;
				if (ctrl == null) {
					return;
				}
				if (!e.Shift && ctrl.AllowPreview) {
					ctrl.EditorMode = EditorModeKind.Both;
				} else if (e.Shift) {
					ctrl.EditorMode = EditorModeKind.Default2;
				}
			}
		}
		#endregion

		#region properties
		static internal Schema SchemaInfo {get {return _schemaInfo;}}
		static internal SchemaDesignerPanel SchemaDesigner {get {return _schemaDesigner;}}
		static internal MainForm Instance {get {return _this;}}
		/// <summary>
		/// Null when no tab is selected or the selected tab's Tag is not a designer control.
		/// </summary>
		internal object SelectedSchemaObject {
			get {
				if (clientTabs.SelectedTab == null) {
					return null;
				}
				SchemaItemDesignerBaseCtrl ctrl = clientTabs.SelectedTab.Tag as SchemaItemDesignerBaseCtrl;
				if (ctrl != null) {
					return ctrl.SchemaObject;
				}
				return null;
			}
		}
		internal Cursor EntityCursor {
			get {
				if (_entityCursor != null) {
					return _entityCursor;
				} else {
					return Cursors.Cross;
				}
			}
		}
		internal Icon InfinityIcon {
			get {
				if (_infinityIcon != null) {
					return _infinityIcon;
				} else {
					return SystemIcons.Hand;
				}
			}
		}

		internal Cursor RelationCursor {
			get {
				if (_relationCursor != null) {
					return _relationCursor;
				} else {
					return Cursors.Default;
				}
			}
		}
		internal Cursor RelationIgnoreCursor {
			get {
				if (_relationIgnoreCursor != null) {
					return _relationIgnoreCursor;
				} else {
					return Cursors.No;
				}
			}
		}
		internal SchemaDesignerOptions Options {get {return _options;}}
		/// <summary>
		/// Empty when there are no tabs or the selected tab has no schema object.
		/// </summary>
		private string ActiveSchemaItemName {
			get {
				if (clientTabs.TabCount > 0) {
					object selObject = SelectedSchemaObject;
					if (selObject != null) {
						return Consts.GetObjectName(selObject);
					}
					return "";
				} else {
					return "";
				}
			}
		}
		/// <summary>
		/// True when any of the four collections has items; Open and Reopen skip the save prompt
		/// for an empty schema.
		/// </summary>
		private bool SchemaIsNotEmpty {
			get {
				return (_schemaInfo.Tables.Count > 0 || _schemaInfo.DataSetDefs.Count > 0 ||
					_schemaInfo.Relations.Count > 0 || _schemaInfo.Connections.Count > 0);
			}
		}
		/// <summary>
		/// Control name and file name joined by " - ": "grid1" and "s1" give "grid1 - s1"; with
		/// neither set, the empty-file text.
		/// </summary>
		internal string DocumentName {
			get {
				string str = "";
				if (_controlName.Length > 0) {
					str += _controlName;
				}
				if (!string.IsNullOrEmpty(_theFileName)) {
					if (str.Length > 0) {
						str = str + " - " + _theFileName;
					} else {
						str = _theFileName;
					}
				} else {
					if (str.Length == 0) {
						str = Consts.strEmptyFile;
					}
				}
				return str;
			}
		}
		internal string FullCaption {
			get {
				return (DocumentName + " - " + Consts.strCaption);
			}
		}
		internal bool Remoting {
			get {return _Remoting;}
			set {_Remoting = value;}
		}
		internal DiagramDesignerCtrl SchemaGraphControl {
			get {
				return _schemaGraphControl;
			}
		}
		public string SchemaXml {
			get {return m_schemaXml;}
			set {m_schemaXml = value;}
		}
		public string ControlName {
			get {return _controlName;}
			set {_controlName = value;}
		}
		internal C1.Data.Design.DataLibraryOptions DataLibraryOptions {get {return libraryOptions;}}
		internal ObjDescPanelCtrl DescriptionCtrl {
			get {
				if (_objectDescriptionCtrl != null) {
					return _objectDescriptionCtrl.DescriptionPanel;
				} else {
					return null;
				}
			}
		}
		/// <summary>
		/// Live collection; trimming it in the options dialog changes what Closing saves.
		/// </summary>
		internal ConnectionCollection RecentConnections {get {return m_recentConnections.Connections;}}
		internal TablesListCtrl TablesCtrl {
			get {
				return _tablesListCtrl;
			}
		}
		/// <summary>
		/// Diff inputs; defaults apply only until the first comparison overwrites them.
		/// </summary>
		static bool create_fields = true;
		static bool create_relations = true;
		static System.Collections.ArrayList import_array = new System.Collections.ArrayList();
		#endregion
	}
}
