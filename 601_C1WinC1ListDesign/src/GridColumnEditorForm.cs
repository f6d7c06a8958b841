/*
 * A designer dialog for a C1List that edits a shadow copy, _c1List, built inside the form, and
 * changes the caller's list only when OK is clicked. InitGrid copies the caller's data view, item
 * height, images and PropBag into the shadow list, then builds the menus and sets which buttons
 * are enabled. Toolbar clicks go through HandleButton, which changes columns, widths, alignment
 * and splits on the shadow list. UpdateSelection then loads the PropertyGrid with data columns,
 * display columns, a split or a style, depending on m_prop. btnOK_Click copies the layout back and
 * restores the header, footer and column-select flags that InitGrid saved; the Cancel handler is
 * empty.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Diagnostics;
using System.Drawing.Design;

namespace C1.Win.C1List.Design
{
	/// <summary>
	/// Summary description for GridColumnEditorForm.
	/// </summary>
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
		/// The display column treated as current when nothing is selected; UpdateSelection shows
		/// it, or its data column, in the PropertyGrid.
		/// </summary>
		private C1DisplayColumn m_vc;
		/// <summary>
		/// The list passed in by the caller. Only InitGrid reads it and only btnOK_Click writes to
		/// it; all editing happens on _c1List.
		/// </summary>
		private C1List _c1ListUser;
		/// <summary>
		/// Lowest display-column index of the current selection, computed by UpdateSelection. The
		/// alignment buttons start here, and the width buttons read their base width from this
		/// column.
		/// </summary>
		private int m_col1;
		/// <summary>
		/// Highest display-column index covered by the selection; UpdateSelection widens it
		/// together with m_col1.
		/// </summary>
		private int m_col2;
		/// <summary>
		/// Number of objects shown in the PropertyGrid. The alignment buttons use it as the count
		/// of consecutive columns they change, and the width buttons fall back to 100 when it is 0.
		/// </summary>
		private int m_nCount;
		/// <summary>
		/// True while HandleButton runs, so that ColSelected events raised during an edit do not
		/// rerun UpdateSelection partway through the edit.
		/// </summary>
		private bool m_bFreezeUpdate;
        private System.Windows.Forms.ToolBarButton tbDelVertSplit;
        private System.Windows.Forms.ToolBarButton tbDelHorzSplit;
		/// <summary>
		/// Selects what UpdateSelection shows in the PropertyGrid. SwitchProperties also casts it
		/// to int and uses the result as the image index of tbSwitch.
		/// </summary>
		private PropertiesEnum m_prop;
		/// <summary>
		/// The shadow list created in InitializeComponent. Every toolbar action and the
		/// PropertyGrid work on it.
		/// </summary>
		private C1List _c1List;
		/// <summary>
		/// When true, the switch button and all four split buttons are hidden.
		/// </summary>
		private bool _uiEditor;

		public GridColumnEditorForm(C1List list, PropertiesEnum start, bool uieditor)
		{
			// Set before InitGrid runs, because InitGrid calls EnabledButtons, which reads this
			// flag to hide the split buttons.
			this._uiEditor=uieditor;
            InitGrid(list,start);
			if(this._uiEditor)
			{
				tbSwitch.Visible=false;
			}
		}

		/// <summary>
		/// This constructor leaves _uiEditor false, so the switch and split buttons stay available.
		/// </summary>
		public GridColumnEditorForm(C1List list, PropertiesEnum start)
		{
            InitGrid(list, start);
		}

        /// <summary>
        /// These four values are taken from the caller's list in InitGrid and written back in
        /// btnOK_Click. Header, footer and column-select settings are changed on the shadow list,
        /// and the width can change when ItemHeight is set.
        /// </summary>
        private bool _showColHeader;
        private bool _showColFooter;
        private bool _allowColSel;
        private int _oldWidth;

        /// <summary>
        /// Initializes data grid instance
        /// </summary>
        /// <param name="list"></param>
        /// <param name="start"></param>
        private void InitGrid(C1List list, PropertiesEnum start)
        {
            // InitializeComponent creates _c1List and the toolbar, so it must run before any other
            // step here touches them.
            InitializeComponent();
			C1.Util.Localization.C1Localizer.LocalizeForm(this, components);

            // Saved because assigning ItemHeight in btnOK_Click changes the size of the caller's
            // list, and this width is restored afterwards.
            _oldWidth = list.Width;
            _c1ListUser = list;
            // need to save values that have been changed automagically when
            // setting up shadow grid (_c1List)
            _showColHeader = list.ColumnHeaders;
            _showColFooter = list.ColumnFooters;
            _allowColSel = list.AllowColSelect;
            // only column headers and column selection are lost when creating
            // a copy of the existing grid
            _c1List.ColumnHeaders = true;
            _c1List.ColumnFooters = false;
            _c1List.DataView = _c1ListUser.DataView;
            _c1List.ItemHeight = _c1ListUser.ItemHeight;
			// SwitchProperties(null) checks the menu item that matches the starting property kind,
			// before any selection is shown.
			this.m_prop=start;
            this.SwitchProperties(null);
            // m_loadingLayout stays true while the PropBag is loaded and the columns are
            // reattached, and is cleared once every column is attached.
            _c1List.m_loadingLayout = true;
            // The caller's images are saved into m_propImages and a clone is given to the shadow
            // list before the PropBag is assigned.
            list.saveImages();
            _c1List.m_propImages = list.m_propImages.Clone();
            _c1List.PropBag = list.PropBag;
            // Each data column loaded from the PropBag is attached to the shadow list rather than
            // to the caller's list.
            foreach (C1DataColumn c in _c1List.m_gridColumns)
            {
                c.Attach(_c1List);
            }
            _c1List.m_loadingLayout = false;
			// m_vc is assigned only when the caller's list has columns, using the shadow list's
			// current column in the current split.
			if(list.Columns.Count>0)
				m_vc= _c1List.Splits[this.SplitIndex].DisplayColumns[_c1List.Col];
			// Column selection is forced on so header clicks select columns while editing; the
			// caller's value is restored on OK.
			this._c1List.AllowColSelect=true;
            this.UpdateSelection();
            this.MenuPopulate();
            this.EnabledButtons();
            _c1List.m_bDesigner = true;
            // Rows in each split are initialized using the shadow list's maximum row count.
            int cnt = _c1List.getMaxRows();
            foreach (Split s in _c1List.Splits)
                s.InitializeRows(cnt);
        }



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are disposed only on an explicit Dispose, not when called from a
			// finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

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
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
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
            this._c1List.CaptionHeight = 17;
            this._c1List.ColumnCaptionHeight = 17;
            this._c1List.ColumnFooterHeight = 17;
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


        /// <summary>
        /// Sets button enabled state
        /// </summary>
        private void EnabledButtons()
        {
            // The column-editing buttons are enabled only when the current split has at least one
            // display column.
            bool b = this._c1List.Splits[SplitIndex].DisplayColumns.Count > 0;
            tbDelete.Enabled = b;
            tbAlignLeft.Enabled = b;
            tbAlignCenter.Enabled = b;
            tbAlignRight.Enabled = b;
            tbMakeVisible.Enabled = b;
            tbSameWidth.Enabled = b;
            tbWider.Enabled = b;
            tbNarrower.Enabled = b;
            tbAlignJustify.Enabled = b;
            tbAlignTop.Enabled = b;
            tbAlignMiddle.Enabled = b;
            tbAlignBottom.Enabled = b;
            // In UI-editor mode the four split buttons are hidden and disabled, and the method
            // returns before their enabled state is computed.
            if (_uiEditor)
            {
                this.tbVertSplit.Visible = false;
                this.tbHorzSplit.Visible = false;
                this.tbDelHorzSplit.Visible = false;
                this.tbDelVertSplit.Visible = false;
                this.tbVertSplit.Enabled = false;
                this.tbHorzSplit.Enabled = false;
                this.tbDelHorzSplit.Enabled = false;
                this.tbDelVertSplit.Enabled = false;
                return;
            }
            tbVertSplit.Enabled = this._c1List.canCreateSplits();
            tbHorzSplit.Enabled = this._c1List.canCreateSplits();
            // Delete-horizontal depends on the split column count and delete-vertical on the split
            // row count, so each is enabled only when more than one split exists in that
            // direction.
            tbDelHorzSplit.Enabled = this._c1List.Splits.ColCount > 1;
            tbDelVertSplit.Enabled = this._c1List.Splits.RowCount > 1;

        }

        /// <summary>
        /// Populates the menu with data columns
        /// </summary>
        private void MenuPopulate()
        {
            // Click handlers are unhooked from the old items before the items are cleared, so each
            // rebuild attaches exactly one handler per new item.
            foreach (MenuItem mi in m_menuColumns.MenuItems)
            {
                mi.Click -= new EventHandler(OnMenuItem);
            }
            m_menuColumns.MenuItems.Clear();

            string sField;
            MenuItem mi2;
            foreach (C1DataColumn c in this._c1List.Columns)
            {
                sField = c.DataField;
                // A column with an empty DataField is listed by its Caption instead.
                if (sField.Length == 0)
                    sField = c.Caption;
                // Each item is labelled with the field name. Clicking it runs OnMenuItem, which
                // adds a new column bound to that text.
                mi2 = m_menuColumns.MenuItems.Add(sField);
                mi2.Click += new EventHandler(OnMenuItem);
            }
            // The display-column menu is rebuilt at the same time so both menus match the current
            // columns.
            ViewMenuPopulate();
        }

        /// <summary>
        /// Populates the menu with display columns
        /// </summary>
        private void ViewMenuPopulate()
        {
            m_menuDisplayColumns.MenuItems.Clear();
            string sField;

            MenuItem mi;
            // Items are added in display-column order of the current split, so OnViewMenuItem can
            // use mi.Index directly as the display-column index.
            for (int i = 0; i < this._c1List.Splits[SplitIndex].DisplayColumns.Count; i++)
            {
                C1DisplayColumn cDisp = this._c1List.Splits[SplitIndex].DisplayColumns[i];
                sField = cDisp.Name;

                mi = m_menuDisplayColumns.MenuItems.Add(sField);
                // Hidden display columns still get an item that is made invisible, which keeps the
                // menu index equal to the column index.
                mi.Visible = cDisp.Visible;
                mi.Click += new EventHandler(OnViewMenuItem);
            }
        }

        /// <summary>
        /// Switch between the various property types.
        /// </summary>
        /// <param name="miActive"></param>
        private void SwitchProperties(MenuItem miActive)
        {
            // i stays -1 unless an item ends up checked, and in that case the toolbar image is
            // left unchanged.
            int i = -1;
            foreach (MenuItem mi in m_menuProp.MenuItems)
            {
                // With a null argument, the checks are set from m_prop. A Grid or Styles value
                // matches no item, so all three items are left unchecked.
                if (miActive == null) // initial state
                {
                    if (mi == this.miDataCols)
                        mi.Checked = (this.m_prop == PropertiesEnum.DataColumns);
                    else if (mi == this.miDisplayCols)
                        mi.Checked = (this.m_prop == PropertiesEnum.DisplayColumns);
                    else if (mi == this.miSplits)
                        mi.Checked = (this.m_prop == PropertiesEnum.Splits);
                    if (mi.Checked)
                        i = (int)m_prop;
                }
                else if (mi == miActive)
                {
                    // The clicked item decides the new m_prop and becomes the only checked item;
                    // every other item is unchecked by the else branch.
                    if (mi == this.miDataCols)
                        this.m_prop = PropertiesEnum.DataColumns;
                    else if (mi == this.miDisplayCols)
                        this.m_prop = PropertiesEnum.DisplayColumns;
                    else if (mi == this.miSplits)
                        this.m_prop = PropertiesEnum.Splits;
                    mi.Checked = true;
                    i = (int)m_prop;
                }
                else
                    mi.Checked = false;
            }

            if (i >= 0)
                tbSwitch.ImageIndex = i;
        }

        /// <summary>
        /// Gets selected column collection
        /// </summary>
        private SelectedColumnCollection GetSelectedCols
        {
            get
            {
                // Returns the list's own SelectedCols when it has entries. Otherwise it returns a
                // new collection holding the first display column's data column, or an empty
                // collection when the split has no display columns.
                if (this._c1List.SelectedCols.Count > 0)
                    return this._c1List.SelectedCols;

                SelectedColumnCollection scCol = new SelectedColumnCollection(this._c1List);
                C1DisplayColumnCollection decCol = this._c1List.Splits[SplitIndex].DisplayColumns;

                if (decCol.Count > 0)
                    scCol.Add(decCol[0].DataColumn);

                return scCol;
            }
        }

        /// <summary>
        /// Updates the ppg
        /// </summary>
        private void UpdateSelection()
        {
            // The selection count starts from the list's selected columns and is raised to 1 below
            // when nothing is selected but a current column exists.
            SelectedColumnCollection scCol = this._c1List.SelectedCols;
            m_nCount = scCol.Count;

            // ASSUMES no discontinuity among selections
            m_col1 = m_col2 = this._c1List.Col;
            // With no selected columns, the current column Col counts as a one-item selection, and
            // its object is taken from m_vc.
            if (m_col1 >= 0 && m_nCount == 0 && this._c1List.Splits[SplitIndex].DisplayColumns[m_col1] != null)
                m_nCount = 1;

            object[] arr = null;
            C1DataColumn cSelected = null;

            if (m_nCount > 0)
            {
                arr = (object[])Array.CreateInstance(typeof(object), m_nCount);
                // Without explicit selection, the single entry is m_vc in display mode, or m_vc's
                // data column in every other mode.
                if (scCol.Count == 0)
                {
                    if (m_prop == PropertiesEnum.DisplayColumns)
                    {
                        arr[0] = m_vc;
                        cSelected = ((C1DisplayColumn)arr[0]).DataColumn;
                    }
                    else
                        arr[0] = cSelected = m_vc.DataColumn;
                }
                else
                {
                    int i, j;
                    C1DataColumn c;
                    // Each selected data column is matched to its display column in the current
                    // split, and m_col1 and m_col2 are widened to cover it. Example: Col 2 with
                    // selected columns at display indexes 1 and 4 gives m_col1 1 and m_col2 4.
                    for (i = 0; i < m_nCount; i++)
                    {
                        // If a selected data column has no display column in this split, j keeps
                        // m_col1 and that display column is used.
                        j = m_col1;
                        c = scCol[i];
                        for (int k = 0; k < this._c1List.Splits[SplitIndex].DisplayColumns.Count; k++)
                        {
                            if (c == this._c1List.Splits[SplitIndex].DisplayColumns[k].DataColumn)
                            {
                                cSelected = c;
                                m_col1 = Math.Min(m_col1, k);
                                m_col2 = Math.Max(m_col2, k);
                                j = k;
                                break;
                            }
                        }
                        // Display-column mode puts C1DisplayColumn objects in the grid, and any
                        // other mode puts the C1DataColumn objects.
                        if (m_prop == PropertiesEnum.DisplayColumns)
                        {
                            C1DisplayColumn cDisp = this._c1List.Splits[SplitIndex].DisplayColumns[j];
                            arr[i] = cDisp;
                        }
                        else
                            arr[i] = c;
                    }
                }
            }

            // Grid, Splits and Styles modes ignore the column array and show a single object.
            if (m_prop == PropertiesEnum.Grid)
            {
                ppg.SelectedObject = _c1List;
                lblHelp.Text = C1.Util.Localization.C1Localizer.GetString("Properties for C1List");
            }
            else if (m_prop == PropertiesEnum.Splits)
            {
                Split s = null;
                if (this._c1List.Splits.Count > 0)
                    s = this._c1List.Splits[SplitIndex];
                ppg.SelectedObject = s;
                // A split with an empty name is labelled with the localized word for "single".
                lblHelp.Text = String.Format(C1.Util.Localization.C1Localizer.GetString("Properties for split: {0}"), (s.Name == "") ? C1.Util.Localization.C1Localizer.GetString("single") : s.Name);
            }
            else if (m_prop == PropertiesEnum.Styles)
            {
                Style s = null;
                if (this._c1List.Styles.Count > 0)
                    s = this._c1List.Styles[0];
                ppg.SelectedObject = s;
                lblHelp.Text = String.Format(C1.Util.Localization.C1Localizer.GetString("Properties for style: {0}"), s.Name);
            }
            else
            {
                // Assigning several objects at once makes the PropertyGrid show only the
                // properties they share.
                ppg.SelectedObjects = arr;
                if (m_nCount == 0)
                {
                    lblHelp.Text = "";
                    return;
                }
                // The label names the column for a single selection and shows the count for
                // several.
                lblHelp.Text = m_nCount == 1 ? String.Format(C1.Util.Localization.C1Localizer.GetString("Properties for column: {0}"), cSelected.Caption) : String.Format(C1.Util.Localization.C1Localizer.GetString("Properties for {0} columns"), m_nCount);

                int nSplit = this.SplitIndex;
                // When the selected column is found in the current split, the list's current
                // column is moved to it.
                int nColumn = this._c1List.Splits[nSplit].DisplayColumns.IndexOf(cSelected);
                if (nColumn > -1)
                    this._c1List.Col = nColumn;
            }
        }

        /// <summary>
        /// Button Click Events
        /// </summary>
        private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // Updates are frozen only while the button action runs. After it, UpdateSelection runs
            // once, and both menus are rebuilt to reflect any added or removed columns.
            m_bFreezeUpdate = true;
            HandleButton(e.Button);
            m_bFreezeUpdate = false;
            UpdateSelection();

            this.ViewMenuPopulate();
            this.MenuPopulate();
            this._c1List.Invalidate();
            this.ppg.Refresh();
        }

        /// <summary>
        /// Toolbar dropdown event.
        /// </summary>
        private void toolBar_ButtonDropDown(object sender, ToolBarButtonClickEventArgs e)
        {
            // Both menus are rebuilt just before a dropdown opens, so they list the columns as
            // they are now.
            this.ViewMenuPopulate();
            this.MenuPopulate();
        }

        /// <summary>
        ///  Event when menu items are clicked
        /// </summary>
        public void OnMenuProperties(object sender, EventArgs e)
        {
            // The property-kind menu items switch the mode and then reload the PropertyGrid for
            // that mode.
            if (!(sender is MenuItem))
                return;
            this.SwitchProperties((MenuItem)sender);
            this.UpdateSelection();
            this.ppg.Refresh();
        }

        /// <summary>
        /// Event when menu items are clicked
        /// </summary>
        public void OnMenuItem(object sender, EventArgs e)
        {
            if (!(sender is MenuItem))
                return;

            MenuItem mi = (MenuItem)sender;
            // A new data column is added with its Caption and DataField both set to the chosen
            // menu text.
            C1DataColumn c = new C1DataColumn();
            c.Caption = mi.Text;
            c.DataField = mi.Text;
            this._c1List.Columns.Add(c);
            // find all display columns that have column c in them and
            // and set them visible
            foreach (C1DisplayColumn dc in this._c1List.Splits[SplitIndex].DisplayColumns)
            {
                if (c == dc.DataColumn)
                {
                    dc.Visible = true;
                    m_vc = dc;
                    break;
                }
            }

            this.ViewMenuPopulate();
            this.MenuPopulate();
            // The views are laid out again after the column change, before the buttons and the
            // selection are refreshed.
            this._c1List.m_views.OnSizeChanged();
            this.EnabledButtons();
            this.UpdateSelection();
        }

        /// <summary>
        /// Event when display menu items are clicked
        /// </summary>
        public void OnViewMenuItem(object sender, EventArgs e)
        {
            if (sender is MenuItem)
            {
                MenuItem mi = (MenuItem)sender;
                // The selection is cleared first, so picking a column from the menu replaces any
                // earlier selection.
                this._c1List.SelectedCols.Clear();
                m_vc = this._c1List.Splits[SplitIndex].DisplayColumns[mi.Index];
                // A hidden column becomes m_vc but is neither made current nor selected.
                if (m_vc.Visible)
                {
                    this._c1List.Col = mi.Index;
                    this._c1List.SelectedCols.Add(m_vc.DataColumn);
                }
                this.UpdateSelection();
                this.ppg.Refresh();
            }
        }

        /// <summary>
        /// Handles all button types
        /// </summary>
        private void HandleButton(ToolBarButton btn)
        {
            // Holding Shift makes the width buttons reset every width to 100 and makes the
            // visibility button hide all columns.
            bool bShift = (Control.ModifierKeys & Keys.Shift) != 0;

            // Top Level Toolbar Buttons .....
            if (btn == tbSwitch)
            {
                // Clicking the main part of tbSwitch, not its dropdown, resets the mode to data
                // columns.
                m_prop = PropertiesEnum.DataColumns;
                this.SwitchProperties(null);
                return;
            }
            if (btn == tbCategorized)
            {
                try
                {
                    // Any exception raised while changing the sort order is ignored.
                    ppg.PropertySort = btn.Pushed ? PropertySort.Categorized : PropertySort.Alphabetical;
                }
                catch
                {
                }
                return;
            }

            // Column Properties Group ..........
            if (btn == tbHelp)		// toggle help
            {
                ppg.HelpVisible = btn.Pushed;
                return;
            }

            if (btn == tbInsert)		// insert a new column
            {
                // A new column gets a localized default caption and is made visible in every
                // split, not only the current one.
                C1DataColumn c = new C1DataColumn();
                c.Caption = C1.Util.Localization.C1Localizer.GetString("Column New");
                this._c1List.Columns.Add(c);
                foreach (Split s in this._c1List.Splits)
                    s.DisplayColumns[c].Visible = true;
                m_vc = this._c1List.Splits[SplitIndex].DisplayColumns[c];
                this._c1List.m_views.OnSizeChanged();
                this.EnabledButtons();
                return;
            }

            if (btn == tbDelete)		// delete selected columns
            {
                int i;
                // Each column to delete is looked up by its index in the Columns collection.
                foreach (C1DataColumn c in this.GetSelectedCols)
                {
                    i = this._c1List.Columns.IndexOf(c);
                    // If the column being removed is both current and last, Col moves to 0 first.
                    // If it is also the only column, all columns are cleared and the loop stops.
                    if (i == this._c1List.Col /* if it's selected */ && i == this._c1List.Columns.Count - 1 /* ...and it's the last one */ )
                    {
                        if (i == 0)	// ... and the first one too, clear out the last column!
                        {
                            this._c1List.Columns.Clear();
                            break;
                        }
                        this._c1List.Col = 0;
                    }
                    this._c1List.Columns.RemoveAt(i);
                }
                // After deletion the selection is cleared, the views are laid out again, and m_vc
                // is fetched again for the current column.
                this._c1List.SelectedCols.internalClear();
                this._c1List.m_views.OnSizeChanged();
                this.EnabledButtons();
                try
                {
                    // If no display column exists at Col, for example after every column was
                    // deleted, the exception is caught and m_vc is set to null.
                    m_vc = this._c1List.Splits[SplitIndex].DisplayColumns[this._c1List.Col];
                }
                catch
                {
                    m_vc = null;
                }
                this.UpdateSelection();
                return;
            }

            // Display Column Properties .......
            if (btn == tbSameWidth)
            {
                // Every display column in the split gets the width of the column at m_col1, or 100
                // with Shift or with no selection.
                int x = this._c1List.Splits[SplitIndex].DisplayColumns[m_col1].Width;
                x = (m_nCount == 0 || bShift) ? 100 : x;
                foreach (C1DisplayColumn c in this._c1List.Splits[SplitIndex].DisplayColumns)
                {
                    c.Width = x;
                }
                return;
            }
            if (btn == tbWider)
            {
                int x = this._c1List.Splits[SplitIndex].DisplayColumns[m_col1].Width;
                // The new width is one pixel more than the m_col1 column's width. Example: 80 at
                // m_col1 sets every column in the split to 81.
                x = (m_nCount == 0 || bShift) ? 100 : x + 1;
                foreach (C1DisplayColumn c in this._c1List.Splits[SplitIndex].DisplayColumns)
                {
                    c.Width = x;
                }
                return;
            }
            if (btn == tbNarrower)
            {
                int x = this._c1List.Splits[SplitIndex].DisplayColumns[m_col1].Width;
                // The new width is one pixel less than the m_col1 column's width, applied to every
                // column in the split.
                x = (m_nCount == 0 || bShift) ? 100 : x - 1;
                foreach (C1DisplayColumn c in this._c1List.Splits[SplitIndex].DisplayColumns)
                {
                    c.Width = x;
                }
                return;
            }

            if (btn == tbMakeVisible)
            {
                // Without Shift every display column is shown; with Shift every column is hidden.
                bool b = !bShift;
                foreach (C1DisplayColumn c in this._c1List.Splits[SplitIndex].DisplayColumns)
                {
                    c.Visible = b;
                }
                return;
            }

            // This button only opens its dropdown menu, so a click on its main part does nothing.
            if (btn == tbDisplayColumn)
            {
                return;
            }
            if (btn == tbAlignLeft)
            {
                // The alignment buttons change m_nCount consecutive display columns starting at
                // m_col1. Example: m_col1 1 and m_nCount 2 change columns 1 and 2.
                for (int i = 0; i < m_nCount; i++)
                    this._c1List.Splits[SplitIndex].DisplayColumns[m_col1 + i].Style.HorizontalAlignment = AlignHorzEnum.Left;
                return;
            }
            if (btn == tbAlignCenter)
            {
                for (int i = 0; i < m_nCount; i++)
                    this._c1List.Splits[SplitIndex].DisplayColumns[m_col1 + i].Style.HorizontalAlignment = AlignHorzEnum.Center;
                return;
            }
            if (btn == tbAlignRight)
            {
                for (int i = 0; i < m_nCount; i++)
                    this._c1List.Splits[SplitIndex].DisplayColumns[m_col1 + i].Style.HorizontalAlignment = AlignHorzEnum.Right;
                return;
            }
            if (btn == tbAlignJustify)
            {
                for (int i = 0; i < m_nCount; i++)
                    this._c1List.Splits[SplitIndex].DisplayColumns[m_col1 + i].Style.HorizontalAlignment = AlignHorzEnum.Justify;
                return;
            }
            if (btn == tbAlignTop)
            {
                for (int i = 0; i < m_nCount; i++)
                    this._c1List.Splits[SplitIndex].DisplayColumns[m_col1 + i].Style.VerticalAlignment = AlignVertEnum.Top;
                return;
            }
            if (btn == tbAlignMiddle)
            {
                for (int i = 0; i < m_nCount; i++)
                    this._c1List.Splits[SplitIndex].DisplayColumns[m_col1 + i].Style.VerticalAlignment = AlignVertEnum.Center;
                return;
            }
            if (btn == tbAlignBottom)
            {
                for (int i = 0; i < m_nCount; i++)
                    this._c1List.Splits[SplitIndex].DisplayColumns[m_col1 + i].Style.VerticalAlignment = AlignVertEnum.Bottom;
                return;
            }
            // The split buttons do not return, so the later checks still run, but none of them
            // match the same button.
            if (btn == tbVertSplit)
            {
                _c1List.InsertVerticalSplit(0);
                EnabledButtons();
            }
            if (btn == tbHorzSplit)
            {
                _c1List.InsertHorizontalSplit(0);
                EnabledButtons();
            }
            if (btn == tbDelHorzSplit)
            {
                // With only one split column there is nothing to remove, and only the button
                // states are refreshed.
                if (_c1List.Splits.ColCount <= 1)
                {
                    EnabledButtons();
                    return;
                }
                // The current view is located in the split grid, and the split column index where
                // it sits is the one removed.
                C1.Win.C1List.ListBase.View v = _c1List.m_views.CurrentView;
                int part = -1;
                for (int i = 0; i < _c1List.Splits.RowCount; i++)
                {
                    for (int j = 0; j < _c1List.Splits.ColCount; j++)
                    {
                        if (v == _c1List.Splits[i, j])
                        {
                            part = j;
                            break;
                        }
                    }
                }

                // If the current view matches no split, nothing is removed.
                if (part != -1)
                    _c1List.RemoveHorizontalSplit(part);
                EnabledButtons();
            }
            if (btn == tbDelVertSplit)
            {
                if (_c1List.Splits.RowCount <= 1)
                {
                    EnabledButtons();
                    return;
                }
                // The same search as above, but the split row index of the current view is the one
                // removed.
                C1.Win.C1List.ListBase.View v = _c1List.m_views.CurrentView;
                int part = -1;
                for (int i = 0; i < _c1List.Splits.RowCount; i++)
                {
                    for (int j = 0; j < _c1List.Splits.ColCount; j++)
                    {
                        if (v == _c1List.Splits[i, j])
                        {
                            part = i;
                            break;
                        }
                    }
                }

                if (part != -1)
                    _c1List.RemoveVerticalSplit(part);
                EnabledButtons();
            }

        }

        /// <summary>
        /// OK Button Event
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Repainting of the caller's list is locked while it is rebuilt, and IntPtr.Zero
            // releases the lock at the end.
            Util.Win32.LockWindowUpdate(this._c1ListUser.Handle);

            // just set data view. This will invoke a relayout in _c1ListUser
            _c1ListUser.DataView = _c1List.DataView;
            _c1ListUser.m_loadingLayout = true;
            // The caller's child controls are cleared before the shadow layout is loaded into it.
            _c1ListUser.Controls.Clear();
            // The shadow list's images are saved and a clone is handed over before the PropBag is
            // assigned, the same order InitGrid uses.
            _c1List.saveImages();
            _c1ListUser.m_propImages = _c1List.m_propImages.Clone();
            string s = _c1List.PropBag;
            _c1ListUser.PropBag = s;
            // Columns loaded from the PropBag are attached to the caller's list.
            foreach (C1DataColumn c in _c1ListUser.m_gridColumns)
            {
                c.Attach(_c1ListUser);
            }            
            // The flags that InitGrid overrode on the shadow copy are restored from the values
            // saved before editing.
            _c1ListUser.AllowColSelect=this._allowColSel;
            _c1ListUser.ColumnHeaders = this._showColHeader;
            _c1ListUser.ColumnFooters = this._showColFooter;
            _c1ListUser.m_loadingLayout = false;
            // we want to keep the following setting from shadow grid (and tell that grid that they have changed)
            _c1ListUser.ItemHeight = this._c1List.ItemHeight;
            //size of data grid changes because of ItemHeight change above
            // change it to the value of original data grid
            _c1ListUser.Width = _oldWidth;
            // The caller's view sizes are computed from the shadow list's data area, and then its
            // own view size is computed again.
            _c1ListUser.m_views.ComputeViewSize(_c1List.m_dataRect, _c1ListUser.m_dataRect);
            _c1ListUser._computeViewSize();
            // Outside design mode the caller's list is bound to its data again.
            if (!_c1ListUser.IsDesignMode())
                _c1ListUser.rebindData(true);

            Util.Win32.LockWindowUpdate(IntPtr.Zero);

        }

        /// <summary>
        /// Cancel button event
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Load Event
        /// </summary>
        private void GridColumnEditorForm_Load(object sender, EventArgs e)
        {
            // The property grid is set to 200 pixels wide, and the help button starts in the same
            // state as the grid's help pane.
            ppg.Width = 200;
            _c1List.Focus();
            this.tbHelp.Pushed = ppg.HelpVisible;
        }

        /// <summary>
        /// Event when column selection changes
        /// </summary>
        private void _c1List_ColSelected(object sender, ColEventArgs e)
        {
            // Skipped while a toolbar action runs; toolBar_ButtonClick calls UpdateSelection
            // itself once the action is done.
            if (m_bFreezeUpdate)
                return;
            this.UpdateSelection();
            this._c1List.Invalidate();
        }

        /// <summary>
        /// Event for when a split is removed
        /// </summary>
        private void _c1List_SplitRemoved(object sender, EventArgs e)
        {
            // A removed split can change the split row and column counts, so the split buttons'
            // enabled states are computed again.
            this.EnabledButtons();
        }

        /// <summary>
        /// Retrieves selected split index
        /// </summary>
        private int SplitIndex
        {
            get
            {
                // An index below zero or at or past the split count becomes 0. Example: -1 gives
                // 0, and 3 with two splits gives 0.
                int i = this._c1List.SplitIndex;
                if (i < 0)
                    return 0;
                if (i >= this._c1List.Splits.Count)
                    i = 0;
                return i;
            }
        }
    }
}
