/*
 * Edits a working copy of a C1List in a dialog and, on OK, writes the edited layout back to the
 * caller's list. InitGrid copies the user's property bag, images, data view and item height into
 * the embedded _c1List. Toolbar buttons, drop-down menus and the property grid then change only
 * that copy, and btnOK_Click copies the copy's layout back to the user's list. UpdateSelection
 * fills the shared selection state (m_vc, m_col1, m_col2, m_nCount and m_prop), and HandleButton
 * relies on it. For that reason every toolbar click runs HandleButton first and then refreshes the
 * selection, the menus and the grid.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Data;

using C1.Util.Localization;
using C1.Util;
namespace C1.Win.C1List.Design
{
	/// <summary>
	/// C1List Editing Dialog.
	/// </summary> 
	internal class GridColumnEditorForm : System.Windows.Forms.Form
	{
        Panel panel1;
        Splitter splitter1;
        PropertyGrid ppg;
		/// <summary>
		/// Display column treated as current when nothing is selected. GetSelectedCols and
		/// UpdateSelection fall back to it, and it stays null if the user's list had no columns at
		/// startup.
		/// </summary>
		C1DisplayColumn		m_vc;	
		C1List				_c1ListUser = null;
		/// <summary>
		/// Lowest display index among the selected columns in the current split. UpdateSelection
		/// sets it, and the alignment buttons start from it.
		/// </summary>
		int					m_col1 = -1;
		/// <summary>
		/// Highest display index among the selected columns. UpdateSelection widens it together
		/// with m_col1.
		/// </summary>
		int					m_col2 = -1;
		/// <summary>
		/// Number of objects shown in the property grid. This is the selected-column count, or 1
		/// when nothing is selected but a current column exists.
		/// </summary>
		int					m_nCount = 0;
		ToolBarButton tbDelete;
		ToolBarButton tbSep1;
		ToolBarButton tbAlignLeft;
		ToolBarButton tbAlignCenter;
		ToolBarButton tbAlignRight;
		ToolBarButton tbSep2;
		ToolBarButton tbSep3;
		ToolBarButton tbMakeVisible;
		ToolBarButton tbHelp;
		ImageList ilToolbar;
		ToolBarButton tbSameWidth;
		ToolBarButton tbWider;
		ToolBarButton tbNarrower;
		ToolBarButton tbSep0;
		ToolBarButton tbCategorized;
		ToolBarButton tbSep4;
		ToolBarButton tbAlignJustify;
		ToolBarButton tbAlignTop;
		ToolBarButton tbAlignMiddle;
		ToolBarButton tbAlignBottom;
		ToolBarButton tbSwitch;
		ToolBarButton tbVertSplit;
		ToolBarButton tbHorzSplit;
		ToolBarButton tbInsert;
		ToolBarButton tbDisplayColumn;
		ContextMenu m_menuDisplayColumns;
		ContextMenu m_menuColumns;
		ContextMenu m_menuProp;
		MenuItem miDataCols;
		MenuItem miDisplayCols;
		MenuItem miSplits;
		ToolBar toolBar;
		Button btnOK;
		Button btnCancel;
		Label lblHelp;
		System.ComponentModel.IContainer components;
		/// <summary>
		/// True while HandleButton runs, so ColSelected events raised by button actions do not
		/// rebuild the selection halfway through.
		/// </summary>
		bool m_bFreezeUpdate = false;
		ToolBarButton tbDelVertSplit;
		ToolBarButton tbDelHorzSplit;
		/// <summary>
		/// Chooses what the property grid shows: the list, the current split, the first style, or
		/// data or display columns.
		/// </summary>
		PropertiesEnum m_prop = PropertiesEnum.DataColumns;
		C1List _c1List = null;
		/// <summary>
		/// When true, the switch button and all four split buttons are hidden and disabled.
		/// </summary>
		private bool _uiEditor;
		/// <summary>
		/// Header, footer and width settings of the user's list, captured in InitGrid and restored
		/// in btnOK_Click after the property bag is copied back.
		/// </summary>
		bool _showColHeader;
		bool _showColFooter;
		int _oldWidth;

        /// <summary>
        /// Used when uieditor is true; hides tbSwitch so the grid can't be switched between data
        /// columns, display columns and splits.
        /// </summary>
        public GridColumnEditorForm(C1List list, PropertiesEnum start, bool uieditor)
        {
            _uiEditor = uieditor;
            InitGrid(list, start);
            if (_uiEditor)
            {
                tbSwitch.Visible = false;
            }
        }
        /// <summary>
        /// Leaves _uiEditor false, so split buttons and the switch button stay available.
        /// </summary>
        public GridColumnEditorForm(C1List list, PropertiesEnum start)
        {
            InitGrid(list, start);
        }
		private void InitGrid(C1List list, PropertiesEnum start)
		{
			// Must run first: it creates _c1List and all toolbar buttons that the rest of this
			// method uses.
			InitializeComponent();
            C1Localizer.LocalizeForm(this, components);

			_oldWidth = list.Width;
			_c1ListUser = list;
			_showColHeader = list.ColumnHeaders;
			_showColFooter = list.ColumnFooters;
			// The preview always shows column headers and hides footers; the user's own settings
			// were saved just above and are reapplied on OK.
			_c1List.ColumnHeaders = true;
			_c1List.ColumnFooters = false;
			_c1List.DataView = _c1ListUser.DataView;
			_c1List.ItemHeight = _c1ListUser.ItemHeight;
			m_prop = start;
			// With null, only syncs the menu check marks and the switch icon to the start value.
			SwitchProperties(null);

			// The layout flag stays set while the property bag loads and every data column is
			// re-attached to the preview list, and is cleared only after that.
			_c1List.m_loadingLayout = true;
			// Images are saved on the user's list before its image collection is cloned into the
			// preview.
			list.saveImages();
			_c1List.m_propImages = list.m_propImages.Clone();
			_c1List.PropBag = list.PropBag;
			foreach (C1DataColumn gridColumn in _c1List.m_gridColumns)
			{
				gridColumn.Attach(_c1List);
			}
			_c1List.m_loadingLayout = false;

			// The count is taken from the user's list; with no columns m_vc stays null.
			if (list.Columns.Count > 0)
			{
				m_vc = _c1List.Splits[SplitIndex].DisplayColumns[_c1List.Col];
			}

			_c1List.AllowColSelect = true;
			UpdateSelection();
			MenuPopulate();
			EnabledButtons();
			_c1List.m_bDesigner = true;

			// Each split gets the same row count, taken from getMaxRows.
			int nMaxRows = _c1List.getMaxRows();
			for (int s = 0; s < _c1List.Splits.Count; s++)
			{
				_c1List.Splits[s].InitializeRows(nMaxRows );
			}

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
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
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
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

		//--------------------------------------------------------------------
		void EnabledButtons()
		{
			// Editing buttons are enabled only when the current split has at least one display
			// column.
			bool b = (_c1List.Splits[SplitIndex].DisplayColumns.Count > 0);
			tbDelete.Enabled =		b;
			tbAlignLeft.Enabled =	b;
			tbAlignCenter.Enabled = b;
			tbAlignRight.Enabled =	b;
			tbMakeVisible.Enabled = b;
			tbSameWidth.Enabled =	b;
			tbWider.Enabled =		b;
			tbNarrower.Enabled =	b;
			tbAlignJustify.Enabled = b;
			tbAlignTop.Enabled = b;
			tbAlignMiddle.Enabled = b;
			tbAlignBottom.Enabled = b;

            if (_uiEditor)
            {
                tbVertSplit.Visible     = false;
                tbHorzSplit.Visible     = false;
                tbDelHorzSplit.Visible  = false;
                tbDelVertSplit.Visible  = false;

                tbVertSplit.Enabled = false;
                tbHorzSplit.Enabled = false;
                tbDelHorzSplit.Enabled = false;
                tbDelVertSplit.Enabled = false;
            }
            else
            {
                // Split buttons are enabled per canCreateSplits. Deleting a horizontal split needs
                // more than one split column, and deleting a vertical split needs more than one
                // split row.
                tbVertSplit.Enabled     = _c1List.canCreateSplits();
                tbHorzSplit.Enabled     = _c1List.canCreateSplits();

                tbDelHorzSplit.Enabled  = (_c1List.Splits.ColCount > 1);
                tbDelVertSplit.Enabled  = (_c1List.Splits.RowCount > 1);              
            }
		}
		//--------------------------------------------------------------------
		void MenuPopulate()
		{
			// Handlers are detached before clearing so discarded items no longer call OnMenuItem.
			foreach ( MenuItem mi in m_menuColumns.MenuItems )
				mi.Click -= new EventHandler(OnMenuItem);
			m_menuColumns.MenuItems.Clear();
			string label;
			MenuItem mi2;
			foreach (C1DataColumn column in _c1List.Columns)
			{
				// An empty DataField falls back to the caption, so unbound columns still get a
				// label.
				label = column.DataField;
				if (label.Length == 0)
					label = column.Caption;
				mi2 = m_menuColumns.MenuItems.Add(label);
				mi2.Click += new EventHandler(OnMenuItem);
			}

			ViewMenuPopulate();
		}

		/// <summary>
		/// Builds one item per display column of the current split, in index order. OnViewMenuItem
		/// relies on that order, using mi.Index as the display column index. Hidden columns get
		/// hidden items.
		/// </summary>
		void ViewMenuPopulate()
		{
			m_menuDisplayColumns.MenuItems.Clear();
			for (int i = 0; i < _c1List.Splits[SplitIndex].DisplayColumns.Count; ++i)
			{
				C1DisplayColumn col2 = _c1List.Splits[SplitIndex].DisplayColumns[i];
				string label = col2.Name;
				MenuItem miViewItem = m_menuDisplayColumns.MenuItems.Add(label);
				miViewItem.Visible = col2.Visible;
				miViewItem.Click += new EventHandler(OnViewMenuItem);
			}
		}
		//--------------------------------------------------------------------
		void SwitchProperties(MenuItem miActive)
		{
			// With null, the check marks follow m_prop. With an item, m_prop follows that item and
			// every other item is unchecked. The enum's integer value doubles as the toolbar image
			// index.
			int iImageIndex = -1;
			foreach (MenuItem mi in m_menuProp.MenuItems)
			{
				if (miActive == null)
				{
					if (mi == miDataCols)
						mi.Checked = (m_prop == PropertiesEnum.DataColumns);
					else if (mi == miDisplayCols)
						mi.Checked = (m_prop == PropertiesEnum.DisplayColumns);
					else if (mi == miSplits)
						mi.Checked = (m_prop == PropertiesEnum.Splits);
					if (mi.Checked)
						iImageIndex = (int)m_prop;
				}
				else
				{
					if (mi == miActive)
					{
						if (mi == miDataCols)
							m_prop = PropertiesEnum.DataColumns;
						else if (mi == miDisplayCols)
							m_prop = PropertiesEnum.DisplayColumns;
						else if (mi == miSplits)
							m_prop = PropertiesEnum.Splits;
						mi.Checked = true;
						iImageIndex = (int)m_prop;
					}
					else
						mi.Checked = false;
				}
			}

			// The icon only changes when an item was checked; for Grid or Styles with null, no
			// item matches and the icon keeps its old image.
			if (iImageIndex >= 0)
				tbSwitch.ImageIndex = iImageIndex;
		}
		//--------------------------------------------------------------------
		SelectedColumnCollection GetSelectedCols
		{
			get
			{
				// Returns the list's own selection when it is non-empty. Otherwise it returns a
				// new collection holding m_vc's data column, or an empty collection if the split
				// has no display columns.
				if (_c1List.SelectedCols.Count > 0)
					return _c1List.SelectedCols;
				else
				{
					SelectedColumnCollection col = new SelectedColumnCollection(_c1List);
					C1DisplayColumnCollection dispCols = _c1List.Splits[SplitIndex].DisplayColumns;
					if (dispCols.Count > 0)
						col.Add(m_vc.DataColumn);
					return col;
				}
			}
		}
		//--------------------------------------------------------------------
		void UpdateSelection()
		{
			// update object selection
			SelectedColumnCollection cols = _c1List.SelectedCols;
			// With nothing selected, the current column (if any) still counts as one object.
			m_nCount = cols.Count;
			// Both bounds start at Col and widen to each selected column's display index. For
			// example, Col 2 with selections at display positions 1 and 4 gives m_col1 1 and
			// m_col2 4.
			m_col1 = m_col2 = _c1List.Col;
			if (m_col1 >= 0 && m_nCount == 0 && _c1List.Splits[SplitIndex].DisplayColumns[m_col1] != null)
				++m_nCount;		

			object[] objs = null;
			C1DataColumn col = null;
			int jj;
			if (m_nCount > 0)
			{
				objs = (object[])Array.CreateInstance(typeof(object), m_nCount);
				if (cols.Count == 0)
				{
					if (m_prop == PropertiesEnum.DisplayColumns)
					{
						objs[0] = m_vc;
						col = ((C1DisplayColumn)objs[0]).DataColumn;
					}
					else
					{
						objs[0] = col = m_vc.DataColumn;
					}
				}
				else
				{
					for (int i = 0; i < m_nCount; ++i)
					{
						// If a selected column is not in the current split, jj stays at m_col1, so
						// that display column is shown instead.
						jj = m_col1;
						C1DataColumn selCol = cols[i];
						for (int j = 0; j < _c1List.Splits[SplitIndex].DisplayColumns.Count; ++j)
						{
							if (selCol == _c1List.Splits[SplitIndex].DisplayColumns[j].DataColumn)
							{
								col = selCol;
								m_col1 = Math.Min(m_col1, j);
								m_col2 = Math.Max(m_col2, j);
								jj = j;
								break;
							}
						}
						if (m_prop == PropertiesEnum.DisplayColumns)
						{
							C1DisplayColumn dispCol = _c1List.Splits[SplitIndex].DisplayColumns[jj];
							objs[i] = dispCol;
						}
						else
							objs[i] = selCol;
					}
				}
			}

			// The branches choose the list itself, the current split, the first style, or the
			// column objects gathered above.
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
                // An unnamed split is labelled with the localized "single".
                lblHelp.Text = string.Format(C1Localizer.GetString("Properties for split: {0}"), split.Name == "" ? C1Localizer.GetString("single") : split.Name);
			}
			else if (m_prop == PropertiesEnum.Styles)
			{
				Style style = null;
				if (_c1List.Styles.Count > 0)
					style = _c1List.Styles[0];
				ppg.SelectedObject = style;
                lblHelp.Text = string.Format(C1Localizer.GetString("Properties for style: {0}"), style.Name);
			}
			else
			{
				ppg.SelectedObjects = objs;
				if (m_nCount == 0)
					lblHelp.Text = "";
				else
				{
                    lblHelp.Text = m_nCount == 1 ?
                          string.Format(C1Localizer.GetString("Properties for column: {0}"), col.Caption) :
                          string.Format(C1Localizer.GetString("Properties for {0} columns"), m_nCount);
                    // Moves the current column to the display position of the last matched column,
                    // if it is found in the split.
                    int colIndex = _c1List.Splits[SplitIndex].DisplayColumns.IndexOf(col);
                    if (colIndex > -1)
                        _c1List.Col = colIndex;
				}
			}
		}
		//-------------------------------------------------------------------
		private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// Updates are frozen only for the button action; the single rebuild afterwards
			// refreshes selection, menus, preview and grid.
			m_bFreezeUpdate = true;
			HandleButton(e.Button);
			m_bFreezeUpdate = false;
			UpdateSelection();
			ViewMenuPopulate();
			MenuPopulate();
			_c1List.Invalidate();
			ppg.Refresh();
		}
		//---------------------------------------------------------------------
		private void toolBar_ButtonDropDown(object sender, ToolBarButtonClickEventArgs e)
		{
			// Rebuilt before the drop-down opens so the menus reflect columns added or removed
			// since the last build.
			ViewMenuPopulate();
			MenuPopulate();
		}
		//-------------------------------------------------------------------
		public void OnMenuProperties(object sender, EventArgs e)
		{
			// Only menu items are handled; any other sender is ignored.
			if (typeof(MenuItem).IsInstanceOfType(sender))
			{
				MenuItem mi = (MenuItem)sender;
				SwitchProperties(mi);
				UpdateSelection();
				ppg.Refresh();
			}
		}
		//---------------------------------------------------------------------
		public void OnMenuItem(object sender, EventArgs e)
		{
			// The type check skips senders that are not menu items, such as the ContextMenu whose
			// Popup event is also wired here.
			if (typeof(MenuItem).IsInstanceOfType(sender))
			{
				MenuItem mi = (MenuItem)sender;
				// Adds a data column whose caption and DataField are both the clicked item's text.
				// Its display column in the current split becomes visible and current.
				C1DataColumn col = new C1DataColumn();
				col.Caption = mi.Text;
				col.DataField = mi.Text;
				_c1List.Columns.Add(col);
				foreach (C1DisplayColumn disp in _c1List.Splits[SplitIndex].DisplayColumns)
				{
					if (col == disp.DataColumn)
					{
						disp.Visible = true;
						m_vc = disp;
						break;
					}
				}
				ViewMenuPopulate();
				MenuPopulate();
				_c1List.m_views.OnSizeChanged();
				EnabledButtons();
				UpdateSelection();
			}
		}
		//---------------------------------------------------------------------
		public void OnViewMenuItem(object sender, EventArgs e)
		{
			if (typeof(MenuItem).IsInstanceOfType(sender))
			{
				MenuItem mi = (MenuItem)sender;
				_c1List.SelectedCols.Clear();
				// Because ViewMenuPopulate adds items in display order, the item index is the
				// display column index.
				m_vc = _c1List.Splits[SplitIndex].DisplayColumns[mi.Index];
				// Only a visible column becomes Col and the sole selection; a hidden one just
				// becomes m_vc.
				if (m_vc.Visible)
				{
					_c1List.Col = mi.Index;
					_c1List.SelectedCols.Add(m_vc.DataColumn);
				}
				UpdateSelection();
				ppg.Refresh();
			}
		}
		//---------------------------------------------------------------------
		void HandleButton(ToolBarButton btn)
		{
			// Holding Shift makes the width buttons reset every column to 100 and makes
			// tbMakeVisible hide all columns.
			bool fShift = (ModifierKeys & Keys.Shift) != 0;
			if (btn == tbSwitch)
			{
				// Clicking the button body, rather than its drop-down, always returns to
				// data-column properties.
				m_prop = PropertiesEnum.DataColumns;
				SwitchProperties(null);
			}
			else if (btn == tbCategorized)
			{
				try
				{
					// Exceptions from changing the sort are swallowed and the grid keeps its
					// current sort.
					ppg.PropertySort = btn.Pushed ? PropertySort.Categorized : PropertySort.Alphabetical;
				}
				catch
				{
				}
			}
			else if (btn == tbHelp)
			{
				ppg.HelpVisible = btn.Pushed;
			}
			else if (btn == tbInsert)
			{
				C1DataColumn col = new C1DataColumn();
				col.Caption = C1Localizer.GetString("Column New");
				_c1List.Columns.Add(col);
				foreach (Split split in _c1List.Splits)
				{
					// The new column is made visible in every split, not just the current one.
					split.DisplayColumns[col].Visible = true;
				}
				m_vc = _c1List.Splits[SplitIndex].DisplayColumns[col];
				_c1List.m_views.OnSizeChanged();
				EnabledButtons();
			}
			else if (btn == tbDelete)
			{
				// Each selected column is removed by its position in Columns.
				foreach (C1DataColumn col in GetSelectedCols)
				{
					int pos = _c1List.Columns.IndexOf(col);
					// When the column being removed is both current and last, the current column
					// moves first. If it is also the only column, everything is cleared and the
					// loop stops; otherwise Col moves to 0 before removal.
					if (pos == _c1List.Col && pos == _c1List.Columns.Count - 1)
					{
						if (pos == 0)
						{
							_c1List.Columns.Clear();
							break;
						}
						else
							_c1List.Col = 0;
					}
					_c1List.Columns.RemoveAt(pos);
				}
				_c1List.SelectedCols.internalClear();
				_c1List.m_views.OnSizeChanged();
				EnabledButtons();
				// If the lookup throws, for example when no columns remain, m_vc becomes null.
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
			else if (btn == tbSameWidth)
			{
				// Uses the width of the column at m_col1, or 100 with Shift or no selection, and
				// applies it to every display column in the split.
				int w = _c1List.Splits[SplitIndex].DisplayColumns[m_col1].Width;
				w = (m_nCount == 0 || fShift) ? 100 : w;
				foreach (C1DisplayColumn col in _c1List.Splits[SplitIndex].DisplayColumns)
					col.Width = w;
			}
			else if (btn == tbWider)
			{
				// Adds one pixel to the width at m_col1 and gives it to every column, so a width
				// of 80 makes all columns 81.
				int w = _c1List.Splits[SplitIndex].DisplayColumns[m_col1].Width;
				w = (m_nCount == 0 || fShift) ? 100 : ++w;
				foreach (C1DisplayColumn col in _c1List.Splits[SplitIndex].DisplayColumns)
				{
					col.Width = w;
				}
			}
			else if (btn == tbNarrower)
			{
				// Subtracts one from the width at m_col1 for all columns, so a width of 80 makes
				// all columns 79.
				int w = _c1List.Splits[SplitIndex].DisplayColumns[m_col1].Width;
				w = (m_nCount == 0 || fShift) ? 100 : --w;
				foreach (C1DisplayColumn col in _c1List.Splits[SplitIndex].DisplayColumns)
				{
					col.Width = w;
				}
			}
			else if (btn == tbMakeVisible)
			{
				foreach (C1DisplayColumn col in _c1List.Splits[SplitIndex].DisplayColumns)
				{
					col.Visible = !fShift;
				}
			}
			else if (btn == tbDisplayColumn)
			{
				// Nothing to do
			}
			else if (btn == tbAlignLeft)
			{
				// Alignment goes to m_nCount consecutive display columns starting at m_col1.
				for (int i = 0; i < m_nCount; ++i)
					_c1List.Splits[SplitIndex].DisplayColumns[m_col1 + i].Style.HorizontalAlignment = AlignHorzEnum.Near;
			}
			else if (btn == tbAlignCenter)
			{
				for (int i = 0; i < m_nCount; ++i)
					_c1List.Splits[SplitIndex].DisplayColumns[m_col1 + i].Style.HorizontalAlignment = AlignHorzEnum.Center;
			}
			else if (btn == tbAlignRight)
			{
				for (int i = 0; i < m_nCount; ++i)
					_c1List.Splits[SplitIndex].DisplayColumns[m_col1 + i].Style.HorizontalAlignment = AlignHorzEnum.Far;
			}
			else if (btn == tbAlignJustify)
			{
				for (int i = 0; i < m_nCount; ++i)
					_c1List.Splits[SplitIndex].DisplayColumns[m_col1 + i].Style.HorizontalAlignment = AlignHorzEnum.Justify;
			}
			else if (btn == tbAlignTop)
			{
				for (int i = 0; i < m_nCount; ++i)
					_c1List.Splits[SplitIndex].DisplayColumns[m_col1 + i].Style.VerticalAlignment = AlignVertEnum.Top;
			}
			else if (btn == tbAlignMiddle)
			{
				for (int i = 0; i < m_nCount; ++i)
					_c1List.Splits[SplitIndex].DisplayColumns[m_col1 + i].Style.VerticalAlignment = AlignVertEnum.Center;
			}
			else if (btn == tbAlignBottom)
			{
				for (int i = 0; i < m_nCount; ++i)
					_c1List.Splits[SplitIndex].DisplayColumns[m_col1 + i].Style.VerticalAlignment = AlignVertEnum.Bottom;
			}
			else if (btn == tbVertSplit)
			{
				// The new split is inserted at index 0, then split-button states are refreshed.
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
				// Does nothing when there is only one split column, apart from refreshing the
				// buttons.
				if (_c1List.Splits.ColCount <= 1) 
				{
                    EnabledButtons();
					return;
				}
					
				C1.Win.C1List.ListBase.View currentView = _c1List.m_views.CurrentView;
				int nSplitIndexToDelete = -1;
				// Finds the grid cell holding the current view and keeps its column index. The
				// break leaves only the inner loop. If no cell matches, nothing is removed.
				for (int i = 0; i < _c1List.Splits.RowCount; i++)
					for (int j = 0; j < _c1List.Splits.ColCount; j++)
						if( currentView == _c1List.Splits[i, j])
						{
							nSplitIndexToDelete = j;
							break;
						}

				if (nSplitIndexToDelete != -1) 
					_c1List.RemoveHorizontalSplit(nSplitIndexToDelete);
				
				EnabledButtons();
			}
			else if (btn == tbDelVertSplit)
			{
                if (_c1List.Splits.RowCount <= 1) 
				{
                    EnabledButtons();
					return;
				}

				C1.Win.C1List.ListBase.View currentView = _c1List.m_views.CurrentView;
				int nSplitIndexToDelete = -1;
				// Same search as above, but keeps the row index of the current view's split for
				// removal.
				for (int i = 0; i < _c1List.Splits.RowCount; i++)
					for (int j = 0; j < _c1List.Splits.ColCount; j++)
						if( currentView == _c1List.Splits[i, j])
						{
							nSplitIndexToDelete = i;
							break;
						}

				if (nSplitIndexToDelete != -1) 
					_c1List.RemoveVerticalSplit(nSplitIndexToDelete);
				
						EnabledButtons();
			}
		}
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Painting of the user's list is suspended during the copy and released with
            // IntPtr.Zero at the end.
            Win32.LockWindowUpdate(_c1ListUser.Handle);
            _c1ListUser.DataView = _c1List.DataView;
            _c1ListUser.m_loadingLayout = true;
            // The user's child controls are cleared before the new layout is loaded.
            _c1ListUser.Controls.Clear();

            // Images are saved on the preview before its image collection is cloned back,
            // mirroring the copy made in InitGrid.
            _c1List.saveImages();
            _c1ListUser.m_propImages = _c1List.m_propImages.Clone();
            string prop = _c1List.PropBag;
            _c1ListUser.PropBag = prop;
            foreach (C1DataColumn gridColumn in _c1ListUser.m_gridColumns)
            {
                gridColumn.Attach(_c1ListUser);
            }

            // Restores the header, footer and width values saved in InitGrid, since the preview
            // forced its own header and footer settings.
            _c1ListUser.ColumnHeaders = this._showColHeader;
            _c1ListUser.ColumnFooters = this._showColFooter;
            _c1ListUser.m_loadingLayout = false;
            _c1ListUser.ItemHeight = _c1List.ItemHeight;
            _c1ListUser.Width = _oldWidth;
            // View sizes are recomputed from the preview's data rectangle to the user's data
            // rectangle.
            _c1ListUser.m_views.ComputeViewSize(_c1List.m_dataRect, _c1ListUser.m_dataRect);
            _c1ListUser._computeViewSize();
            // Data is rebound only when the user's list is not in design mode.
            if (!_c1ListUser.IsDesignMode())
            {
                _c1ListUser.rebindData(true);
            }
            Win32.LockWindowUpdate(IntPtr.Zero);
        }
		//---------------------------------------------------------------------
		private void btnCancel_Click(object sender, EventArgs e)
		{
			// nothing to do
		}
		//---------------------------------------------------------------------
		private void GridColumnEditorForm_Load(object sender, EventArgs e)
		{
			// Sets the property grid's width and syncs the help toggle to whether the grid's help
			// pane is already visible.
			ppg.Width = 200;
			_c1List.Focus();
			tbHelp.Pushed = ppg.HelpVisible;
		}
		//---------------------------------------------------------------------
		private void _c1List_ColSelected(object sender, ColEventArgs e)
		{
			// Ignored while a toolbar action runs; toolBar_ButtonClick refreshes afterwards.
			if (m_bFreezeUpdate)
				return;
			UpdateSelection();
			_c1List.Invalidate();
		}
		//---------------------------------------------------------------------
		private void _c1List_SplitRemoved(object sender, System.EventArgs e)
		{
			// Split counts changed, so split-button states are recomputed.
			EnabledButtons();
		}

        //---------------------------------------------------------------------
        private int SplitIndex
        {
            get
            {
                // A negative index or one past the last split falls back to 0. For example, an
                // index of 3 with 2 splits gives split 0.
                int idx = _c1List.SplitIndex;
                if (idx < 0)
                    return 0;
                if (idx >= _c1List.Splits.Count)
                    idx = 0;
                return idx;
            }
        }

	}
}
