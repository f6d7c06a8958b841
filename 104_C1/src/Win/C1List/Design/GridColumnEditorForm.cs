/*
 * A designer dialog that edits a private copy of a C1List's column, split and style layout and
 * writes the copy back to the user's list only when OK is pressed. InitGrid loads the user's
 * property bag, images, data view and item height into the preview list _c1List. The property grid
 * shows the selected data columns, display columns, current split or first style, depending on
 * m_prop. Toolbar clicks pass through HandleButton with m_bFreezeUpdate set, and the selection,
 * menus and preview are then refreshed once. Most lookups read the current split through the
 * clamped SplitIndex property.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1List;
using C1.Win.C1List.ListBase;
using C1.Util;
using C1.Util.Localization;
using C1.Util.Win;

namespace C1.Win.C1List.Design
{
	internal class GridColumnEditorForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.PropertyGrid ppg;
		private System.Windows.Forms.ToolBarButton tbDelete;
		private System.Windows.Forms.ToolBarButton tbSep1;
		private System.Windows.Forms.ToolBarButton tbAlignLeft;
		private System.Windows.Forms.ToolBarButton tbAlignCenter;
		private System.Windows.Forms.ToolBarButton tbAlignRight;
		private System.Windows.Forms.ToolBarButton tbSep2;
		private System.Windows.Forms.ToolBarButton tbSep3;
		private System.Windows.Forms.ToolBarButton tbMakeVisible;
		private System.Windows.Forms.ToolBarButton tbHelp;
		private System.Windows.Forms.ImageList ilToolbar;
		private System.Windows.Forms.ToolBarButton tbSameWidth;
		private System.Windows.Forms.ToolBarButton tbWider;
		private System.Windows.Forms.ToolBarButton tbNarrower;
		private System.Windows.Forms.ToolBarButton tbSep0;
		private System.Windows.Forms.ToolBarButton tbCategorized;
		private System.Windows.Forms.ToolBarButton tbSep4;
		private System.Windows.Forms.ToolBarButton tbAlignJustify;
		private System.Windows.Forms.ToolBarButton tbAlignTop;
		private System.Windows.Forms.ToolBarButton tbAlignMiddle;
		private System.Windows.Forms.ToolBarButton tbAlignBottom;
		private System.Windows.Forms.ToolBarButton tbSwitch;
		private System.Windows.Forms.ToolBarButton tbVertSplit;
		private System.Windows.Forms.ToolBarButton tbHorzSplit;
		private System.Windows.Forms.ToolBarButton tbInsert;
		private System.Windows.Forms.ToolBarButton tbDisplayColumn;
		private System.Windows.Forms.ContextMenu m_menuDisplayColumns;
		private System.Windows.Forms.ContextMenu m_menuColumns;
		private System.Windows.Forms.ContextMenu m_menuProp;
		private System.Windows.Forms.MenuItem miDataCols;
		private System.Windows.Forms.MenuItem miDisplayCols;
		private System.Windows.Forms.MenuItem miSplits;
		private System.Windows.Forms.ToolBar toolBar;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblHelp;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Display column the editor treats as current; it stands in for the selection when no
		/// columns are selected, and it stays null if the list had no columns at load.
		/// </summary>
		private C1DisplayColumn m_vc;
		C1List _c1ListUser;
		/// <summary>
		/// Lowest display index covered by the selection, as computed by UpdateSelection; the width
		/// and alignment buttons read it.
		/// </summary>
		private int m_col1;
		/// <summary>
		/// Highest display index covered by the selection.
		/// </summary>
		private int m_col2;
		/// <summary>
		/// Number of columns the editor acts on: the selected count, or 1 when nothing is selected
		/// but a current display column exists.
		/// </summary>
		private int m_nCount;
		/// <summary>
		/// Set while HandleButton runs so that ColSelected events raised by its own changes do not
		/// call UpdateSelection partway through.
		/// </summary>
		private bool m_bFreezeUpdate = false;
		private System.Windows.Forms.ToolBarButton tbDelVertSplit;
		private System.Windows.Forms.ToolBarButton tbDelHorzSplit;
		/// <summary>
		/// Which kind of object the property grid edits; its integer value is also used as the
		/// image index of the switch button.
		/// </summary>
		PropertiesEnum m_prop;
		/// <summary>
		/// Preview list created by InitializeComponent; every edit goes to it, not to the user's
		/// list.
		/// </summary>
		C1List _c1List;
		bool _uiEditor;
		/// <summary>
		/// Header and footer flags of the user's list, saved because the preview forces its own
		/// values and OK must restore these.
		/// </summary>
		bool _showColHeader;
		bool _showColFooter;
		/// <summary>
		/// Width of the user's list at load; OK reapplies it after copying the layout back.
		/// </summary>
		int _oldWidth;
		#region ControlInterface
		/// <summary>
		/// uieditor hides the switch button here and the split buttons in EnabledButtons.
		/// </summary>
		public GridColumnEditorForm(C1List list, PropertiesEnum start, bool uieditor)
		{
			// Must be set before InitGrid, whose EnabledButtons call reads this flag.
			_uiEditor = uieditor;
			InitGrid(list, start);
			if (_uiEditor)
			{
				tbSwitch.Visible = false;
			}				
		}
		/// <summary>
		/// Leaves _uiEditor false, so the switch and split buttons stay available.
		/// </summary>
		public GridColumnEditorForm(C1List list, PropertiesEnum start)
		{
			InitGrid(list, start);			
		}
		/// <summary>
		/// Copies the user's list into the preview and sets up the editor state; the order matters
		/// because later steps read columns created by earlier ones.
		/// </summary>
		private void InitGrid(C1List list, PropertiesEnum start)
		{
			// Must run first: it creates _c1List, which every following line uses.
			InitializeComponent();
			C1Localizer.LocalizeForm(this, this.components);
			_oldWidth = list.Width;
			_c1ListUser = list;
			_showColHeader = list.ColumnHeaders;
			_showColFooter = list.ColumnFooters;
			// The preview always shows headers and hides footers, whatever the user's list uses.
			_c1List.ColumnHeaders = true;
			_c1List.ColumnFooters = false;
			_c1List.DataView = _c1ListUser.DataView;

			// inherit properties
			_c1List.ItemHeight = _c1ListUser.ItemHeight;

			// make sure everything looks right:
			m_prop = start;
			// With a null argument SwitchProperties only syncs the menu checks and switch icon to
			// the starting m_prop.
			SwitchProperties(null);
			// The layout flag is raised while the property bag is loaded and the data columns are
			// re-attached, and it is cleared after both.
			_c1List.m_loadingLayout = true;
			// Images are saved on the user's list before its image set is cloned into the preview.
			list.saveImages();
			_c1List.m_propImages = list.m_propImages.Clone();
			_c1List.PropBag = list.PropBag;
			// After loading the property bag, each data column is attached to the preview so that
			// it belongs to _c1List.
			foreach(C1DataColumn dc in _c1List.m_gridColumns)
				dc.Attach(_c1List);
			_c1List.m_loadingLayout = false;

			// With no columns m_vc stays null; the code that dereferences it runs only when a
			// display column exists.
			if (list.Columns.Count > 0)
				m_vc = _c1List.Splits[SplitIndex].DisplayColumns[_c1List.Col];

			// editor operates in select mode:
			_c1List.AllowColSelect = true;

			// Property grid content must exist before the menus and button states are computed
			// from the same split.
			UpdateSelection();
			MenuPopulate();
			EnabledButtons();

			// The existing comment covers this flag; it is set after the layout load, not before
			// it.
			_c1List.m_bDesigner = true; // Bind the split stuff at design time

			// Initialize the cached rows so we don't have to keep doing it at runtime
			int maxRows = _c1List.getMaxRows();
			// Each split caches the same maximum row count computed once from the preview.
			foreach(Split split in _c1List.Splits)
				split.InitializeRows(maxRows);
		}
		#endregion
		#region WindowsFormDesigner generated fields
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridColumnEditorForm));
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblHelp = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.tbSwitch = new System.Windows.Forms.ToolBarButton();
			this.m_menuProp = new System.Windows.Forms.ContextMenu();
			this.miDataCols = new System.Windows.Forms.MenuItem();
			this.miDisplayCols = new System.Windows.Forms.MenuItem();
			this.miSplits = new System.Windows.Forms.MenuItem();
			this.tbCategorized = new System.Windows.Forms.ToolBarButton();
			this.tbHelp = new System.Windows.Forms.ToolBarButton();
			this.tbSep0 = new System.Windows.Forms.ToolBarButton();
			this.tbInsert = new System.Windows.Forms.ToolBarButton();
			this.m_menuColumns = new System.Windows.Forms.ContextMenu();
			this.tbDelete = new System.Windows.Forms.ToolBarButton();
			this.tbSep1 = new System.Windows.Forms.ToolBarButton();
			this.tbSameWidth = new System.Windows.Forms.ToolBarButton();
			this.tbWider = new System.Windows.Forms.ToolBarButton();
			this.tbNarrower = new System.Windows.Forms.ToolBarButton();
			this.tbMakeVisible = new System.Windows.Forms.ToolBarButton();
			this.tbDisplayColumn = new System.Windows.Forms.ToolBarButton();
			this.m_menuDisplayColumns = new System.Windows.Forms.ContextMenu();
			this.tbSep2 = new System.Windows.Forms.ToolBarButton();
			this.tbAlignLeft = new System.Windows.Forms.ToolBarButton();
			this.tbAlignCenter = new System.Windows.Forms.ToolBarButton();
			this.tbAlignRight = new System.Windows.Forms.ToolBarButton();
			this.tbAlignJustify = new System.Windows.Forms.ToolBarButton();
			this.tbSep3 = new System.Windows.Forms.ToolBarButton();
			this.tbAlignTop = new System.Windows.Forms.ToolBarButton();
			this.tbAlignMiddle = new System.Windows.Forms.ToolBarButton();
			this.tbAlignBottom = new System.Windows.Forms.ToolBarButton();
			this.tbSep4 = new System.Windows.Forms.ToolBarButton();
			this.tbVertSplit = new System.Windows.Forms.ToolBarButton();
			this.tbHorzSplit = new System.Windows.Forms.ToolBarButton();
			this.tbDelVertSplit = new System.Windows.Forms.ToolBarButton();
			this.tbDelHorzSplit = new System.Windows.Forms.ToolBarButton();
			this.ilToolbar = new System.Windows.Forms.ImageList(this.components);
			this.ppg = new System.Windows.Forms.PropertyGrid();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this._c1List = new C1.Win.C1List.C1List();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._c1List)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.lblHelp);
			this.panel1.Controls.Add(this.btnOK);
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 348);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(628, 35);
			this.panel1.TabIndex = 1;
			// 
			// lblHelp
			// 
			this.lblHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblHelp.Location = new System.Drawing.Point(-2, 7);
			this.lblHelp.Name = "lblHelp";
			this.lblHelp.Size = new System.Drawing.Size(195, 20);
			this.lblHelp.TabIndex = 1;
			this.lblHelp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnOK.Location = new System.Drawing.Point(422, 4);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 25);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnCancel.Location = new System.Drawing.Point(526, 4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 25);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// toolBar
			// 
			this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.tbSwitch,
																					   this.tbCategorized,
																					   this.tbHelp,
																					   this.tbSep0,
																					   this.tbInsert,
																					   this.tbDelete,
																					   this.tbSep1,
																					   this.tbSameWidth,
																					   this.tbWider,
																					   this.tbNarrower,
																					   this.tbMakeVisible,
																					   this.tbDisplayColumn,
																					   this.tbSep2,
																					   this.tbAlignLeft,
																					   this.tbAlignCenter,
																					   this.tbAlignRight,
																					   this.tbAlignJustify,
																					   this.tbSep3,
																					   this.tbAlignTop,
																					   this.tbAlignMiddle,
																					   this.tbAlignBottom,
																					   this.tbSep4,
																					   this.tbVertSplit,
																					   this.tbHorzSplit,
																					   this.tbDelVertSplit,
																					   this.tbDelHorzSplit});
			this.toolBar.DropDownArrows = true;
			this.toolBar.ImageList = this.ilToolbar;
			this.toolBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.toolBar.Location = new System.Drawing.Point(0, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.ShowToolTips = true;
			this.toolBar.Size = new System.Drawing.Size(628, 28);
			this.toolBar.TabIndex = 4;
			this.toolBar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			this.toolBar.ButtonDropDown += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonDropDown);
			// 
			// tbSwitch
			// 
			this.tbSwitch.DropDownMenu = this.m_menuProp;
			this.tbSwitch.ImageIndex = 14;
			this.tbSwitch.Name = "tbSwitch";
			this.tbSwitch.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.tbSwitch.ToolTipText = "Switch properties";
			// 
			// m_menuProp
			// 
			this.m_menuProp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.miDataCols,
																					   this.miDisplayCols,
																					   this.miSplits});
			// 
			// miDataCols
			// 
			this.miDataCols.Checked = true;
			this.miDataCols.Index = 0;
			this.miDataCols.RadioCheck = true;
			this.miDataCols.Text = "Data columns";
			this.miDataCols.Click += new System.EventHandler(this.OnMenuProperties);
			// 
			// miDisplayCols
			// 
			this.miDisplayCols.Index = 1;
			this.miDisplayCols.RadioCheck = true;
			this.miDisplayCols.Text = "Display columns";
			this.miDisplayCols.Click += new System.EventHandler(this.OnMenuProperties);
			// 
			// miSplits
			// 
			this.miSplits.Index = 2;
			this.miSplits.RadioCheck = true;
			this.miSplits.Text = "Splits";
			this.miSplits.Click += new System.EventHandler(this.OnMenuProperties);
			// 
			// tbCategorized
			// 
			this.tbCategorized.ImageIndex = 2;
			this.tbCategorized.Name = "tbCategorized";
			this.tbCategorized.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbCategorized.ToolTipText = "Group properties by category";
			// 
			// tbHelp
			// 
			this.tbHelp.ImageIndex = 6;
			this.tbHelp.Name = "tbHelp";
			this.tbHelp.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbHelp.ToolTipText = "Show property help";
			// 
			// tbSep0
			// 
			this.tbSep0.Name = "tbSep0";
			this.tbSep0.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbInsert
			// 
			this.tbInsert.DropDownMenu = this.m_menuColumns;
			this.tbInsert.ImageIndex = 8;
			this.tbInsert.Name = "tbInsert";
			this.tbInsert.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.tbInsert.ToolTipText = "Insert column";
			this.m_menuColumns.Popup += new System.EventHandler(this.OnMenuItem);
			// 
			// tbDelete
			// 
			this.tbDelete.ImageIndex = 4;
			this.tbDelete.Name = "tbDelete";
			this.tbDelete.ToolTipText = "Delete selected columns";
			// 
			// tbSep1
			// 
			this.tbSep1.Name = "tbSep1";
			this.tbSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbSameWidth
			// 
			this.tbSameWidth.ImageIndex = 0;
			this.tbSameWidth.Name = "tbSameWidth";
			this.tbSameWidth.ToolTipText = "Make all columns the same width";
			// 
			// tbWider
			// 
			this.tbWider.ImageIndex = 23;
			this.tbWider.Name = "tbWider";
			this.tbWider.ToolTipText = "Make all columns wider";
			// 
			// tbNarrower
			// 
			this.tbNarrower.ImageIndex = 13;
			this.tbNarrower.Name = "tbNarrower";
			this.tbNarrower.ToolTipText = "Make all columns narrower";
			// 
			// tbMakeVisible
			// 
			this.tbMakeVisible.ImageIndex = 11;
			this.tbMakeVisible.Name = "tbMakeVisible";
			this.tbMakeVisible.ToolTipText = "Make all columns visible";
			// 
			// tbDisplayColumn
			// 
			this.tbDisplayColumn.DropDownMenu = this.m_menuDisplayColumns;
			this.tbDisplayColumn.ImageIndex = 18;
			this.tbDisplayColumn.Name = "tbDisplayColumn";
			this.tbDisplayColumn.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.tbDisplayColumn.ToolTipText = "Select column";
			// 
			// tbSep2
			// 
			this.tbSep2.Name = "tbSep2";
			this.tbSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbAlignLeft
			// 
			this.tbAlignLeft.ImageIndex = 10;
			this.tbAlignLeft.Name = "tbAlignLeft";
			this.tbAlignLeft.ToolTipText = "Align left";
			// 
			// tbAlignCenter
			// 
			this.tbAlignCenter.ImageIndex = 3;
			this.tbAlignCenter.Name = "tbAlignCenter";
			this.tbAlignCenter.ToolTipText = "Align center";
			// 
			// tbAlignRight
			// 
			this.tbAlignRight.ImageIndex = 19;
			this.tbAlignRight.Name = "tbAlignRight";
			this.tbAlignRight.ToolTipText = "Align right";
			// 
			// tbAlignJustify
			// 
			this.tbAlignJustify.ImageIndex = 9;
			this.tbAlignJustify.Name = "tbAlignJustify";
			this.tbAlignJustify.ToolTipText = "Align justify";
			// 
			// tbSep3
			// 
			this.tbSep3.Name = "tbSep3";
			this.tbSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbAlignTop
			// 
			this.tbAlignTop.ImageIndex = 21;
			this.tbAlignTop.Name = "tbAlignTop";
			this.tbAlignTop.ToolTipText = "Align top";
			// 
			// tbAlignMiddle
			// 
			this.tbAlignMiddle.ImageIndex = 12;
			this.tbAlignMiddle.Name = "tbAlignMiddle";
			this.tbAlignMiddle.ToolTipText = "Align vertical center";
			// 
			// tbAlignBottom
			// 
			this.tbAlignBottom.ImageIndex = 1;
			this.tbAlignBottom.Name = "tbAlignBottom";
			this.tbAlignBottom.ToolTipText = "Align bottom";
			// 
			// tbSep4
			// 
			this.tbSep4.Name = "tbSep4";
			this.tbSep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbVertSplit
			// 
			this.tbVertSplit.ImageIndex = 7;
			this.tbVertSplit.Name = "tbVertSplit";
			this.tbVertSplit.ToolTipText = "Vertical Split";
			// 
			// tbHorzSplit
			// 
			this.tbHorzSplit.ImageIndex = 22;
			this.tbHorzSplit.Name = "tbHorzSplit";
			this.tbHorzSplit.ToolTipText = "Horizontal Split";
			// 
			// tbDelVertSplit
			// 
			this.tbDelVertSplit.ImageIndex = 25;
			this.tbDelVertSplit.Name = "tbDelVertSplit";
			this.tbDelVertSplit.ToolTipText = "Delete Vertical Split";
			// 
			// tbDelHorzSplit
			// 
			this.tbDelHorzSplit.ImageIndex = 24;
			this.tbDelHorzSplit.Name = "tbDelHorzSplit";
			this.tbDelHorzSplit.ToolTipText = "Delete Horizontal Split";
			// 
			// ilToolbar
			// 
			this.ilToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilToolbar.ImageStream")));
			this.ilToolbar.TransparentColor = System.Drawing.Color.Silver;
			this.ilToolbar.Images.SetKeyName(0, "");
			this.ilToolbar.Images.SetKeyName(1, "");
			this.ilToolbar.Images.SetKeyName(2, "");
			this.ilToolbar.Images.SetKeyName(3, "");
			this.ilToolbar.Images.SetKeyName(4, "");
			this.ilToolbar.Images.SetKeyName(5, "");
			this.ilToolbar.Images.SetKeyName(6, "");
			this.ilToolbar.Images.SetKeyName(7, "");
			this.ilToolbar.Images.SetKeyName(8, "");
			this.ilToolbar.Images.SetKeyName(9, "");
			this.ilToolbar.Images.SetKeyName(10, "");
			this.ilToolbar.Images.SetKeyName(11, "");
			this.ilToolbar.Images.SetKeyName(12, "");
			this.ilToolbar.Images.SetKeyName(13, "");
			this.ilToolbar.Images.SetKeyName(14, "");
			this.ilToolbar.Images.SetKeyName(15, "");
			this.ilToolbar.Images.SetKeyName(16, "");
			this.ilToolbar.Images.SetKeyName(17, "");
			this.ilToolbar.Images.SetKeyName(18, "");
			this.ilToolbar.Images.SetKeyName(19, "");
			this.ilToolbar.Images.SetKeyName(20, "");
			this.ilToolbar.Images.SetKeyName(21, "");
			this.ilToolbar.Images.SetKeyName(22, "");
			this.ilToolbar.Images.SetKeyName(23, "");
			this.ilToolbar.Images.SetKeyName(24, "");
			this.ilToolbar.Images.SetKeyName(25, "");
			// 
			// ppg
			// 
			this.ppg.Dock = System.Windows.Forms.DockStyle.Left;
			this.ppg.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.ppg.Location = new System.Drawing.Point(0, 28);
			this.ppg.Name = "ppg";
			this.ppg.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.ppg.Size = new System.Drawing.Size(305, 320);
			this.ppg.TabIndex = 3;
			this.ppg.ToolbarVisible = false;
			// 
			// splitter1
			// 
			this.splitter1.BackColor = System.Drawing.SystemColors.Info;
			this.splitter1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.splitter1.Location = new System.Drawing.Point(305, 28);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(4, 320);
			this.splitter1.TabIndex = 2;
			this.splitter1.TabStop = false;
			// 
			// _c1List
			// 
			this._c1List.AddItemSeparator = ';';
			this._c1List.DeadAreaBackColor = System.Drawing.SystemColors.ControlDark;
			this._c1List.Dock = System.Windows.Forms.DockStyle.Fill;
			this._c1List.Images.Add(((System.Drawing.Image)(resources.GetObject("_c1List.Images"))));
			this._c1List.ItemHeight = 15;
			this._c1List.Location = new System.Drawing.Point(309, 28);
			this._c1List.MatchEntryTimeout = ((long)(2000));
			this._c1List.Name = "_c1List";
			this._c1List.RowSubDividerColor = System.Drawing.Color.DarkGray;
			this._c1List.Size = new System.Drawing.Size(319, 320);
			this._c1List.TabIndex = 5;
			this._c1List.Text = "_c1List";
			this._c1List.ColSelected += new C1.Win.C1List.ColEventHandler(this._c1List_ColSelected);
			this._c1List.SplitRemoved += new System.EventHandler(this._c1List_SplitRemoved);
			this._c1List.PropBag = resources.GetString("_c1List.PropBag");
			// 
			// GridColumnEditorForm
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(628, 383);
			this.Controls.Add(this._c1List);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.ppg);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "GridColumnEditorForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "C1List Designer";
			this.Load += new System.EventHandler(this.GridColumnEditorForm_Load);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._c1List)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#region Methods
		/// <summary>
		/// Enables the column buttons only when the current split has display columns. In the UI
		/// editor the four split buttons are hidden and disabled; otherwise their state follows the
		/// preview list.
		/// </summary>
		void EnabledButtons()
		{
			bool en = _c1List.Splits[SplitIndex].DisplayColumns.Count > 0;

			tbDelete.Enabled = en;
			tbAlignLeft.Enabled = en ;
			tbAlignCenter.Enabled = en ;
			tbAlignRight.Enabled = en ;
			tbMakeVisible.Enabled = en ;
			tbSameWidth.Enabled = en ;
			tbWider.Enabled = en ;
			tbNarrower.Enabled = en ;
			tbAlignJustify.Enabled = en ;
			tbAlignTop.Enabled = en ;
			tbAlignMiddle.Enabled = en ;
			tbAlignBottom.Enabled = en ;
			if(_uiEditor)
			{
				tbVertSplit.Visible = false;
				tbHorzSplit.Visible = false;
				tbDelHorzSplit.Visible = false;
				tbDelVertSplit.Visible = false;
				tbVertSplit.Enabled = false;
				tbHorzSplit.Enabled = false;
				tbDelHorzSplit.Enabled = false;
				tbDelVertSplit.Enabled = false;
			}
			else
			{
				// Creating a split depends only on what the preview reports.
				tbVertSplit.Enabled = _c1List.canCreateSplits();
				tbHorzSplit.Enabled = _c1List.canCreateSplits();
				// The horizontal-split delete button checks split columns, and the vertical one
				// checks split rows, matching HandleButton.
				tbDelHorzSplit.Enabled = _c1List.Splits.ColCount > 1;
				tbDelVertSplit.Enabled = _c1List.Splits.RowCount > 1;
			}
		}

		/// <summary>
		/// Rebuilds the insert menu from the data columns. Click handlers are detached before Clear
		/// so that old items do not stay wired.
		/// </summary>
		void MenuPopulate()
		{
			foreach(MenuItem item in m_menuColumns.MenuItems)
				item.Click -= new EventHandler(this.OnMenuItem);

			m_menuColumns.MenuItems.Clear();
			foreach (C1DataColumn column in _c1List.Columns)
			{
				// Each item shows the data field, or the caption when the field is empty;
				// OnMenuItem later uses this text as both field and caption.
				string name = column.DataField;
				if (name.Length == 0)
					name = column.Caption;

				MenuItem item = m_menuColumns.MenuItems.Add(name);

				item.Click += new EventHandler(this.OnMenuItem);
			}
			ViewMenuPopulate();
		}

		/// <summary>
		/// Rebuilds the column-select menu so that each item's Index equals its display-column
		/// index in the current split, which OnViewMenuItem relies on.
		/// </summary>
		void ViewMenuPopulate()
		{
			m_menuDisplayColumns.MenuItems.Clear();
			for (int i = 0; i < _c1List.Splits[SplitIndex].DisplayColumns.Count; i++)
			{
				C1DisplayColumn vc = _c1List.Splits[SplitIndex].DisplayColumns[i];
				string name = vc.Name;
				MenuItem item = m_menuDisplayColumns.MenuItems.Add(name);
				// Hidden display columns still get an item, but the item is not shown, so indexes
				// stay aligned.
				item.Visible = vc.Visible;

				item.Click += new EventHandler(this.OnViewMenuItem);
			}
		}

		/// <summary>
		/// With a null argument, checks the menu item that matches m_prop. With an item, makes it
		/// the only checked one and sets m_prop from it. In both cases the switch icon follows
		/// m_prop.
		/// </summary>
		void SwitchProperties(MenuItem miActive)
		{
			int id = -1;
			foreach(MenuItem item in m_menuProp.MenuItems)
			{
				if (miActive == null)
				{
					if (item == miDataCols)
						item.Checked = m_prop == PropertiesEnum.DataColumns;
					else if  (item == miDisplayCols)
						item.Checked = m_prop == PropertiesEnum.DisplayColumns;
					else if  (item == miSplits)
						item.Checked = m_prop == PropertiesEnum.Splits;

					if (item.Checked)
						id = (int)m_prop;
				}
				else if (item == miActive)
				{
					if (item == miDataCols)
						m_prop = PropertiesEnum.DataColumns;
					else if  (item == miDisplayCols)
						m_prop = PropertiesEnum.DisplayColumns;
					else if  (item == miSplits)
						m_prop = PropertiesEnum.Splits;

					item.Checked = true;
					id = (int)m_prop;
				}
				else
					item.Checked = false;

			}
			// id stays -1 only when no item is checked, and then the icon is left unchanged.
			if (id >= 0)
				tbSwitch.ImageIndex = id;
		}

		/// <summary>
		/// Falls back to the current display column of the current split when nothing is selected.
		/// The result is empty if that split has no display columns.
		/// </summary>
		SelectedColumnCollection GetSelectedCols
		{
			get
			{
				if (_c1List.SelectedCols.Count > 0)
					return _c1List.SelectedCols;

				SelectedColumnCollection cols = new SelectedColumnCollection(_c1List);

				C1DisplayColumnCollection vcols = _c1List.Splits[SplitIndex].DisplayColumns;
				if (vcols.Count > 0)
					cols.Add(m_vc.DataColumn);

				return cols;
			}
		}

		/// <summary>
		/// Recomputes m_nCount and the m_col1..m_col2 range, and loads the property grid. For
		/// example, with selected columns at display indices 3 and 1 and Col 2, m_col1 ends at 1
		/// and m_col2 at 3.
		/// </summary>
		void UpdateSelection()
		{
			SelectedColumnCollection cols = _c1List.SelectedCols;
			m_nCount = cols.Count;
			m_col1 = m_col2 = _c1List.Col;
			// No selection but a current display column means the editor acts on one column, which
			// is m_vc.
			if ((m_col1 >= 0) && (m_nCount == 0) && (_c1List.Splits[SplitIndex].DisplayColumns[m_col1] != null))
				m_nCount = 1;

			object[] arr = null;
			C1DataColumn dc = null;
			if (m_nCount > 0)
			{
				// One slot per column acted on; the grid edits all of them together.
				arr = (object[])Array.CreateInstance(typeof(object), m_nCount);
				if (cols.Count == 0)
				{
					// In display-column mode the grid gets the display column; in the other modes
					// it gets the underlying data column.
					if (m_prop == PropertiesEnum.DisplayColumns)
					{
						arr[0] = m_vc;
						dc = ((C1DisplayColumn)arr[0]).DataColumn;
					}
					else
						arr[0] = dc = m_vc.DataColumn;
				}
				else
				{
					for(int i = 0; i < m_nCount; i++)
					{
						// If the selected data column is not in this split, col keeps the starting
						// value of m_col1, so the lowest index found so far is used.
						int col = m_col1;
						C1DataColumn cdc = cols[i];
						for(int index = 0; index < _c1List.Splits[SplitIndex].DisplayColumns.Count; index++)
						{
							if (cdc == _c1List.Splits[SplitIndex].DisplayColumns[index].DataColumn)
							{
								dc = cdc;
								m_col1 = Math.Min(m_col1, index);
								m_col2 = Math.Max(m_col2, index);
								col = index;
								break;
							}
						}
						if (m_prop == PropertiesEnum.DisplayColumns)
						{
							C1DisplayColumn vc = _c1List.Splits[SplitIndex].DisplayColumns[col];
							arr[i] = vc;
						}
						else
							arr[i] = cdc;
					}
				}
			}
			// Grid, Splits and Styles modes show one object and ignore the column array.
			if (m_prop == PropertiesEnum.Grid)
			{
				ppg.SelectedObject = _c1List;
				lblHelp.Text = C1Localizer.GetString("Properties for C1List");
			}
			else if (m_prop == PropertiesEnum.Splits)
			{
				Split split = null;
				if (_c1List.Splits.Count > 0)
					split = _c1List.Splits[SplitIndex];
				ppg.SelectedObject = split;
				lblHelp.Text = string.Format(C1Localizer.GetString("Properties for split: {0}"), split.Name == "" ? C1Localizer.GetString("single") : split.Name);
			}
			else if (m_prop == PropertiesEnum.Styles)
			{
				C1.Win.C1List.Style style = null;
				if (_c1List.Styles.Count > 0)
					style = _c1List.Styles[0];
				ppg.SelectedObject = style;
				lblHelp.Text = string.Format(C1Localizer.GetString("Properties for style: {0}"), style.Name);
			}
			else
			{
				// Column modes: the label reads the count, or the caption of dc when only one
				// column is edited.
				ppg.SelectedObjects = arr;
				if (m_nCount == 0) lblHelp.Text = "";
				else if (m_nCount == 1) lblHelp.Text = string.Format(C1Localizer.GetString("Properties for column: {0}"), dc.Caption);
				else lblHelp.Text = string.Format(C1Localizer.GetString("Properties for {0} columns"), m_nCount);	
				{
					// Moves the preview's current column to the display position of dc when that
					// column belongs to the current split.
					int splitIdx = SplitIndex;
					int colIdx = _c1List.Splits[splitIdx].DisplayColumns.IndexOf(dc);
					if (colIdx > -1)
						_c1List.Col = colIdx;
				}
			}
		}

		#endregion

		/// <summary>
		/// Runs the button action while frozen and then does one full refresh of the selection,
		/// both menus, the preview and the property grid.
		/// </summary>
		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			m_bFreezeUpdate = true;
			HandleButton(e.Button);
			m_bFreezeUpdate = false;

			UpdateSelection();
			ViewMenuPopulate();
			MenuPopulate();
			_c1List.Invalidate();
			ppg.Refresh();
		}

		/// <summary>
		/// Rebuilds both menus just before a drop-down opens, so they list the columns as they are
		/// now.
		/// </summary>
		private void toolBar_ButtonDropDown(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			ViewMenuPopulate();
			MenuPopulate();
		}

		/// <summary>
		/// Handles the Data columns, Display columns and Splits items: it switches mode and reloads
		/// the grid.
		/// </summary>
		public void OnMenuProperties(object sender, System.EventArgs e)
		{
			if (sender is System.Windows.Forms.MenuItem)
			{
				System.Windows.Forms.MenuItem item = (System.Windows.Forms.MenuItem)sender;
				SwitchProperties(item);
				UpdateSelection();
				ppg.Refresh();
			}
		}

		/// <summary>
		/// Also wired to the insert menu's Popup event; there the sender is the menu, not an item,
		/// so the type check makes that call a no-op.
		/// </summary>
		public void OnMenuItem(object sender, System.EventArgs e)
		{
			if (sender is System.Windows.Forms.MenuItem)
			{
				System.Windows.Forms.MenuItem item = (System.Windows.Forms.MenuItem)sender;
				// The new data column takes the clicked item's text as both caption and data
				// field.
				C1DataColumn dcNew = new C1DataColumn();
				dcNew.Caption = item.Text;
				dcNew.DataField = item.Text;

				_c1List.Columns.Add(dcNew);
				
				// Finds the display column created for the new data column in the current split,
				// shows it and makes it current.
				foreach(C1DisplayColumn vc in _c1List.Splits[SplitIndex].DisplayColumns)
					if (dcNew == vc.DataColumn)
					{
						vc.Visible = true;
						m_vc = vc;
						break;
					}
				ViewMenuPopulate();
				MenuPopulate();
				// View sizes are recomputed because a column was added.
				_c1List.m_views.OnSizeChanged();

				EnabledButtons();

				UpdateSelection();
			}
		}

		/// <summary>
		/// Selects the display column whose index equals the clicked item's Index. A hidden column
		/// becomes m_vc without being selected, so UpdateSelection still shows it through the
		/// fallback.
		/// </summary>
		public void OnViewMenuItem(object sender, System.EventArgs e)
		{
			if (sender is System.Windows.Forms.MenuItem)
			{
				System.Windows.Forms.MenuItem item = (System.Windows.Forms.MenuItem)sender;
				_c1List.SelectedCols.Clear();

				m_vc = _c1List.Splits[SplitIndex].DisplayColumns[item.Index];
				if (m_vc.Visible)
				{
					_c1List.Col = item.Index;
					_c1List.SelectedCols.Add(m_vc.DataColumn);
				}

				UpdateSelection();
				ppg.Refresh();
			}
		}

		/// <summary>
		/// Maps the i-th selected data column to its display index in the current split. With no
		/// selection it returns m_col1, and m_nCount is then 1, so the loops call it only once.
		/// </summary>
		private int SelectedDisplayIndex(int i)
		{
			if (_c1List.SelectedCols.Count == 0)
				return m_col1;
			return _c1List.Splits[SplitIndex].DisplayColumns.IndexOf(_c1List.SelectedCols[i]);
		}

		/// <summary>
		/// Applies one toolbar action to the preview. Holding Shift changes the width buttons to a
		/// fixed 100 and makes Make Visible hide all columns.
		/// </summary>
		private void HandleButton(System.Windows.Forms.ToolBarButton btn)
		{
			bool shiftKeyPressed = (ModifierKeys & Keys.Shift) != 0;
			// switch properties editors
			if (btn == tbSwitch)
			{
				// A plain click resets to data-column mode; the drop-down picks the other modes.
				m_prop = PropertiesEnum.DataColumns;
				SwitchProperties(null);
			}
				// change layout
			else if (btn == tbCategorized)
			{
				try
				{
					ppg.PropertySort = btn.Pushed ? PropertySort.Categorized : PropertySort.Alphabetical;
				}
				catch {}
			}
			else if (btn == tbHelp)
				ppg.HelpVisible = btn.Pushed;

				// insert column
			else if (btn == tbInsert)
			{
				// The new column is made visible in every split and becomes m_vc for the current
				// one.
				C1DataColumn dcNew = new C1DataColumn();
				dcNew.Caption = C1Localizer.GetString("Column New");
				_c1List.Columns.Add(dcNew);
				foreach(Split split in _c1List.Splits)
					split.DisplayColumns[dcNew].Visible = true;

				m_vc = _c1List.Splits[SplitIndex].DisplayColumns[dcNew];
				_c1List.m_views.OnSizeChanged();

				EnabledButtons();
			}
				// delete columns
			else if (btn == tbDelete)
			{
				// Deletes the selected columns, or m_vc's data column when nothing is selected.
				foreach(C1DataColumn dc in GetSelectedCols)
				{
					int idx = _c1List.Columns.IndexOf(dc);
					// If the column being removed is the current and last one: when it is the only
					// column, all columns are cleared and the loop ends; otherwise Col moves to 0
					// first.
					if ((idx == _c1List.Col) && (idx == _c1List.Columns.Count-1))
					{
						if (idx == 0)
						{
							_c1List.Columns.Clear();
							break;
						}
						_c1List.Col = 0;
					}
					_c1List.Columns.RemoveAt(idx);
				}
				// The selection is cleared because it may refer to removed columns.
				_c1List.SelectedCols.internalClear();
				_c1List.m_views.OnSizeChanged();
				EnabledButtons();
				// Col may no longer index a display column after the removals; m_vc is then null.
				try
				{
					m_vc = _c1List.Splits[SplitIndex].DisplayColumns[_c1List.Col];
				}
				catch
				{
					m_vc = null;
				}
				UpdateSelection();
			}
				// display widths
			else if (btn == tbSameWidth)
			{
				// All columns in the split take the width of the column at m_col1, or 100 with
				// Shift or with no selection.
				int width = _c1List.Splits[SplitIndex].DisplayColumns[m_col1].Width;
				width = ((m_nCount == 0)|(shiftKeyPressed)) ? 100 : width;
				foreach(C1DisplayColumn vc in _c1List.Splits[SplitIndex].DisplayColumns)
					vc.Width = width;
			}
			else if (btn == tbWider)
			{
				int width = _c1List.Splits[SplitIndex].DisplayColumns[m_col1].Width;

				// Example: if the column at m_col1 is 80 wide, every display column in the split
				// becomes 81.
				width = ((m_nCount == 0)|(shiftKeyPressed)) ? 100 : width + 1;
				
				foreach(C1DisplayColumn vc in _c1List.Splits[SplitIndex].DisplayColumns)
					vc.Width = width;
			}
			else if (btn == tbNarrower)
			{
				int width = _c1List.Splits[SplitIndex].DisplayColumns[m_col1].Width;
				// Example: if the column at m_col1 is 80 wide, every display column in the split
				// becomes 79.
				width = ((m_nCount == 0)|(shiftKeyPressed)) ? 100 : width - 1;
				foreach(C1DisplayColumn vc in _c1List.Splits[SplitIndex].DisplayColumns)
					vc.Width = width;
			}
			else if (btn == tbMakeVisible)
			{
				// Shows every column, or hides every column while Shift is held.
				foreach(C1DisplayColumn vc in _c1List.Splits[SplitIndex].DisplayColumns)
					vc.Visible = !shiftKeyPressed;
			}
			else if (btn == tbDisplayColumn)
			{
			}
				// set alignment
			else if (btn == tbAlignLeft)
			{
				// Alignment covers the m_nCount selected display columns, or the current column
				// when nothing is selected.
				for(int i = 0; i < m_nCount; i++)
					_c1List.Splits[SplitIndex].DisplayColumns[SelectedDisplayIndex(i)].Style.HorizontalAlignment = AlignHorzEnum.Near;
			}
			else if (btn == tbAlignCenter)
			{
				// Same loop as Align Left: it covers m_nCount columns through
				// SelectedDisplayIndex.
				for(int i = 0; i < m_nCount; i++)
					_c1List.Splits[SplitIndex].DisplayColumns[SelectedDisplayIndex(i)].Style.HorizontalAlignment = AlignHorzEnum.Center;
			}
			else if (btn == tbAlignRight)
			{
				for(int i = 0; i < m_nCount; i++)
					_c1List.Splits[SplitIndex].DisplayColumns[SelectedDisplayIndex(i)].Style.HorizontalAlignment = AlignHorzEnum.Far;
			}
			else if (btn == tbAlignJustify)
			{
				for(int i = 0; i < m_nCount; i++)
					_c1List.Splits[SplitIndex].DisplayColumns[SelectedDisplayIndex(i)].Style.HorizontalAlignment = AlignHorzEnum.Justify;
			}
			else if (btn == tbAlignTop)
			{
				// Vertical alignment uses the same selection loop as the horizontal buttons.
				for(int i = 0; i < m_nCount; i++)
					_c1List.Splits[SplitIndex].DisplayColumns[SelectedDisplayIndex(i)].Style.VerticalAlignment = AlignVertEnum.Top;
			}
			else if (btn == tbAlignMiddle)
			{
				for(int i = 0; i < m_nCount; i++)
					_c1List.Splits[SplitIndex].DisplayColumns[SelectedDisplayIndex(i)].Style.VerticalAlignment = AlignVertEnum.Center;
			}
			else if (btn == tbAlignBottom)
			{
				for(int i = 0; i < m_nCount; i++)
					_c1List.Splits[SplitIndex].DisplayColumns[SelectedDisplayIndex(i)].Style.VerticalAlignment = AlignVertEnum.Bottom;
			}
				// split views
			else if (btn == tbVertSplit)
			{
				// The split is inserted at position 0, and the button states are recomputed from
				// the new split count.
				_c1List.InsertVerticalSplit(0);
				EnabledButtons();
			}
			else if (btn == tbHorzSplit)
			{
				_c1List.InsertHorizontalSplit(0);
				EnabledButtons();
			}
			else if (btn == tbDelHorzSplit)
			{
				// With a single split column there is nothing to remove; the buttons are only
				// refreshed.
				if(_c1List.Splits.ColCount <= 1)
				{
					EnabledButtons();
					return;
				}

				// First find the currently selected view's position in the grid.
				// Note: This is done because we might have two identical splits,
				// thus if we simply did an IndexOf on the current view in the grid's
				// internal array, we might get the wrong index.
				
				C1.Win.C1List.ListBase.View currView = _c1List.m_views.CurrentView;
				// Scans the split grid for the current view by reference and keeps the column
				// where it appears.
				int colIndex = -1;
				for(int r = 0; r < _c1List.Splits.RowCount; r++)
				{
					for(int c = 0; c < _c1List.Splits.ColCount; c++)
					{	
						if(currView == _c1List.Splits[r, c])
						{
							colIndex = c;
							break;
						}
					}
				}
				// If the current view was not found, nothing is removed.
				if(colIndex != -1)
					_c1List.RemoveHorizontalSplit(colIndex);

				EnabledButtons();
			}
			else if (btn == tbDelVertSplit)
			{
				// With a single split row there is nothing to remove; the buttons are only
				// refreshed.
				if(_c1List.Splits.RowCount <= 1)
				{
					EnabledButtons();
					return;
				}


				// First find the currently selected view's position in the grid.
				// Note: This is done because we might have two identical splits,
				// thus if we simply did an IndexOf on the current view in the grid's
				// internal array, we might get the wrong index.
				
				C1.Win.C1List.ListBase.View currView = _c1List.m_views.CurrentView;
				// Same scan as above, but keeps the row index of the current view.
				int rowIndex = -1;
				for(int r = 0; r < _c1List.Splits.RowCount; r++)
				{
					for(int c = 0; c < _c1List.Splits.ColCount; c++)
					{	
						if(currView == _c1List.Splits[r, c])
						{
							rowIndex = r;
							break;
						}
					}
				}
				if(rowIndex != -1)
					_c1List.RemoveVerticalSplit(rowIndex);

				EnabledButtons();
			}
		}

		/// <summary>
		/// Copies the preview back to the user's list through the property bag string and a cloned
		/// image set. Window painting of the user's list is locked from the start until the last
		/// step.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			Win32.LockWindowUpdate(_c1ListUser.Handle);
			_c1ListUser.DataView = _c1List.DataView;
			_c1ListUser.m_loadingLayout = true;
			// Child controls of the user's list are removed before the new layout is loaded.
			_c1ListUser.Controls.Clear();
			_c1List.saveImages();
			_c1ListUser.m_propImages = _c1List.m_propImages.Clone();
			string s = _c1List.PropBag;
			_c1ListUser.PropBag = s;
			// The data columns are re-attached to the user's list after the bag is loaded, as
			// InitGrid does for the preview.
			foreach(C1DataColumn dc in _c1ListUser.m_gridColumns)
				dc.Attach(_c1ListUser);
			// Restores the user's own header and footer flags, which the preview overrode.
			_c1ListUser.ColumnHeaders = _showColHeader;
			_c1ListUser.ColumnFooters = _showColFooter;
			_c1ListUser.m_loadingLayout = false;
			_c1ListUser.ItemHeight = _c1List.ItemHeight;
			_c1ListUser.Width = _oldWidth;	// width is propagated, force size to remain constant after OK
			// View sizes are recomputed from the preview's data rectangle before the list computes
			// its own.
			_c1ListUser.m_views.ComputeViewSize(_c1List.m_dataRect, _c1ListUser.m_dataRect);
			_c1ListUser._computeViewSize();
			// rebinding keeps the record selector in place when leaving the editor with OK
			if(!_c1ListUser.IsDesignMode())
				_c1ListUser.rebindData(true);
			Win32.LockWindowUpdate(IntPtr.Zero);
		}

		/// <summary>
		/// Does nothing; the button's Cancel DialogResult closes the form, and nothing is copied
		/// back.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// Narrows the property grid, focuses the preview and makes the help toggle match whether
		/// the help pane is visible.
		/// </summary>
		private void GridColumnEditorForm_Load(object sender, System.EventArgs e)
		{
			ppg.Width = 200;
			_c1List.Focus();
			tbHelp.Pushed = ppg.HelpVisible;
		}

		/// <summary>
		/// Selection changes made by the user refresh the grid; those raised inside HandleButton
		/// are skipped.
		/// </summary>
		private void _c1List_ColSelected(object sender, C1.Win.C1List.ColEventArgs e)
		{
			if ((!m_bFreezeUpdate))
			{
				UpdateSelection();
				_c1List.Invalidate();
			}
		}

		/// <summary>
		/// Removing a split can change which split buttons apply.
		/// </summary>
		private void _c1List_SplitRemoved(object sender, System.EventArgs e)
		{
			EnabledButtons();
		}

		/// <summary>
		/// The preview's current split index, clamped to 0 when it is negative or not less than the
		/// split count. For example, an index of 3 with 2 splits gives 0.
		/// </summary>
		private int SplitIndex
		{
			get
			{
				int splitIndex = _c1List.SplitIndex;
				if(splitIndex<0)
					return 0;
				if(splitIndex>= _c1List.Splits.Count)
					splitIndex = 0;
				return splitIndex;
			}
		}

	}
}
