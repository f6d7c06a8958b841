/*
 * A modal dialog for editing the rows and columns of a Grid. FillBands copies the grid's Rows and
 * Columns into two list boxes on separate tabs, and the selected tab decides which list and which
 * band collection the buttons act on. Every selection change pushes the selected bands into the
 * property grid and into the grid's _selection field. Each editing handler clears _selection,
 * changes the collection, rebuilds the lists, reselects and refreshes the property grid.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;
#endregion

namespace C1.Win.C1Sizer.Design
{
	/// <summary>
	/// User interface for editing grids.
	/// </summary>
	public partial class GridEditor : Form
	{
		TabControl _tabs;
		TabPage _tabRows;
		TabPage _tabCols;
		ListBox _listRows;
		ListBox _listCols;
		private System.ComponentModel.IContainer components;
		Button _btnInsert;
		Button _btnDelete;
		Button _btnEven;
		PropertyGrid propertyGrid1;
		Button _btnClear;
		Button _btnAuto;
		Button _btnOk;
		ToolTip _tipText;
		Button _btnAdd;
		Grid _grid;

		public GridEditor(Grid grid)
		{
			// The list boxes must exist before FillBands fills them.
			InitializeComponent();
			_grid = grid;
			FillBands();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary>
		///    DO NOT MODIFY!
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._tabs = new System.Windows.Forms.TabControl();
			this._tabRows = new System.Windows.Forms.TabPage();
			this._listRows = new System.Windows.Forms.ListBox();
			this._tabCols = new System.Windows.Forms.TabPage();
			this._listCols = new System.Windows.Forms.ListBox();
			this._btnInsert = new System.Windows.Forms.Button();
			this._btnDelete = new System.Windows.Forms.Button();
			this._btnEven = new System.Windows.Forms.Button();
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this._btnClear = new System.Windows.Forms.Button();
			this._btnAuto = new System.Windows.Forms.Button();
			this._btnOk = new System.Windows.Forms.Button();
			this._tipText = new System.Windows.Forms.ToolTip(this.components);
			this._btnAdd = new System.Windows.Forms.Button();
			this._tabs.SuspendLayout();
			this._tabRows.SuspendLayout();
			this._tabCols.SuspendLayout();
			this.SuspendLayout();
			// 
			// _tabs
			// 
			this._tabs.Controls.AddRange(new System.Windows.Forms.Control[] {
																				this._tabRows,
																				this._tabCols});
			this._tabs.Location = new System.Drawing.Point(10, 10);
			this._tabs.Name = "tabControl1";
			this._tabs.SelectedIndex = 0;
			this._tabs.Size = new System.Drawing.Size(218, 237);
			this._tabs.TabIndex = 0;
			this._tabs.SelectedIndexChanged += new System.EventHandler(this.OnListSelectedIndexChanged);
			// 
			// _tabRows
			// 
			this._tabRows.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this._listRows});
			this._tabRows.Location = new System.Drawing.Point(4, 25);
			this._tabRows.Name = "_tabRows";
			this._tabRows.Size = new System.Drawing.Size(210, 208);
			this._tabRows.TabIndex = 0;
			this._tabRows.Text = "Rows";
			// 
			// _listRows
			// 
			this._listRows.Dock = System.Windows.Forms.DockStyle.Fill;
			this._listRows.IntegralHeight = false;
			this._listRows.ItemHeight = 16;
			this._listRows.Name = "_listRows";
			this._listRows.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this._listRows.Size = new System.Drawing.Size(210, 208);
			this._listRows.TabIndex = 0;
			this._listRows.SelectedValueChanged += new System.EventHandler(this.OnListSelectedIndexChanged);
			// 
			// _tabCols
			// 
			this._tabCols.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this._listCols});
			this._tabCols.Location = new System.Drawing.Point(4, 25);
			this._tabCols.Name = "_tabCols";
			this._tabCols.Size = new System.Drawing.Size(187, 208);
			this._tabCols.TabIndex = 1;
			this._tabCols.Text = "Columns";
			// 
			// _listCols
			// 
			this._listCols.Dock = System.Windows.Forms.DockStyle.Fill;
			this._listCols.ItemHeight = 16;
			this._listCols.Name = "_listCols";
			this._listCols.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this._listCols.Size = new System.Drawing.Size(187, 196);
			this._listCols.TabIndex = 0;
			this._listCols.SelectedValueChanged += new System.EventHandler(this.OnListSelectedIndexChanged);
			// 
			// _btnInsert
			// 
			this._btnInsert.Location = new System.Drawing.Point(10, 256);
			this._btnInsert.Name = "_btnInsert";
			this._btnInsert.Size = new System.Drawing.Size(70, 29);
			this._btnInsert.TabIndex = 1;
			this._btnInsert.Text = "&Insert";
			this._tipText.SetToolTip(this._btnInsert, "Insert a new band");
			this._btnInsert.Click += new System.EventHandler(this.OnInsert);
			// 
			// _btnDelete
			// 
			this._btnDelete.Location = new System.Drawing.Point(160, 256);
			this._btnDelete.Name = "_btnDelete";
			this._btnDelete.Size = new System.Drawing.Size(70, 29);
			this._btnDelete.TabIndex = 3;
			this._btnDelete.Text = "&Delete";
			this._tipText.SetToolTip(this._btnDelete, "Delete the selected bands");
			this._btnDelete.Click += new System.EventHandler(this.OnDelete);
			// 
			// _btnEven
			// 
			this._btnEven.Location = new System.Drawing.Point(10, 292);
			this._btnEven.Name = "_btnEven";
			this._btnEven.Size = new System.Drawing.Size(70, 29);
			this._btnEven.TabIndex = 4;
			this._btnEven.Text = "&Even";
			this._tipText.SetToolTip(this._btnEven, "Make all bands the same size");
			this._btnEven.Click += new System.EventHandler(this.OnEven);
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.CommandsVisibleIfAvailable = true;
			this.propertyGrid1.LargeButtons = false;
			this.propertyGrid1.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid1.Location = new System.Drawing.Point(244, 12);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.Size = new System.Drawing.Size(236, 308);
			this.propertyGrid1.TabIndex = 7;
			this.propertyGrid1.Text = "propertyGrid1";
			this.propertyGrid1.ToolbarVisible = false;
			this.propertyGrid1.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid1.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// _btnClear
			// 
			this._btnClear.Location = new System.Drawing.Point(84, 292);
			this._btnClear.Name = "_btnClear";
			this._btnClear.Size = new System.Drawing.Size(70, 29);
			this._btnClear.TabIndex = 5;
			this._btnClear.Text = "&Clear";
			this._tipText.SetToolTip(this._btnClear, "Remove all bands");
			this._btnClear.Click += new System.EventHandler(this.OnClear);
			// 
			// _btnAuto
			// 
			this._btnAuto.Location = new System.Drawing.Point(160, 292);
			this._btnAuto.Name = "_btnAuto";
			this._btnAuto.Size = new System.Drawing.Size(70, 29);
			this._btnAuto.TabIndex = 6;
			this._btnAuto.Text = "&Auto";
			this._tipText.SetToolTip(this._btnAuto, "Create bands based on child controls");
			this._btnAuto.Click += new System.EventHandler(this.OnAuto);
			// 
			// _btnOk
			// 
			this._btnOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnOk.Location = new System.Drawing.Point(360, 332);
			this._btnOk.Name = "_btnOk";
			this._btnOk.Size = new System.Drawing.Size(120, 29);
			this._btnOk.TabIndex = 8;
			this._btnOk.Text = "&Ok";
			this._btnOk.Click += new System.EventHandler(this.OnOk);
			// 
			// _btnAdd
			// 
			this._btnAdd.Location = new System.Drawing.Point(84, 256);
			this._btnAdd.Name = "_btnAdd";
			this._btnAdd.Size = new System.Drawing.Size(70, 29);
			this._btnAdd.TabIndex = 2;
			this._btnAdd.Text = "&Add";
			this._tipText.SetToolTip(this._btnAdd, "Add a new band at the end");
			this._btnAdd.Click += new System.EventHandler(this.OnAdd);
			// 
			// GridEditor
			// 
			this.AcceptButton = this._btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this._btnOk;
			this.ClientSize = new System.Drawing.Size(490, 370);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.propertyGrid1,
																		  this._btnInsert,
																		  this._tabs,
																		  this._btnDelete,
																		  this._btnEven,
																		  this._btnClear,
																		  this._btnAuto,
																		  this._btnOk,
																		  this._btnAdd});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GridEditor";
			this.Text = "C1Sizer Grid Editor";
			this._tabs.ResumeLayout(false);
			this._tabRows.ResumeLayout(false);
			this._tabCols.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Rebuilding drops any earlier selection and selects the first item of each non-empty
		/// list, so callers reselect afterwards.
		/// </summary>
		void FillBands()
		{
			_listRows.Items.Clear();
			_listCols.Items.Clear();

			foreach(Row row in _grid.Rows)
				_listRows.Items.Add(row);
			foreach(Column col in _grid.Columns)
				_listCols.Items.Add(col);

			if(_listRows.Items.Count > 0)
				_listRows.SelectedIndex = 0;
			if(_listCols.Items.Count > 0)
				_listCols.SelectedIndex = 0;
		}

		object[] SelectedObjects()
		{
			ListBox list = SelectedList();
			int n = list.SelectedItems.Count;
			object[] objArray = new object[n];
			list.SelectedItems.CopyTo(objArray, 0);
			return objArray;
		}

		void UpdateProperyGrid()
		{
			object[] objArray = SelectedObjects();
			propertyGrid1.SelectedObjects = objArray;
			// The same array goes to the grid, so the grid and the property grid share one
			// selection.
			_grid._selection = objArray;
		}

		ListBox SelectedList()
		{
			if(_tabs.SelectedTab == _tabRows)
				return _listRows;
			else if(_tabs.SelectedTab == _tabCols)
				return _listCols;
			// Null when neither tab is selected.
			return null;
		}

		BandCollection SelectedBands()
		{
			if(_tabs.SelectedTab == _tabRows)
				return _grid.Rows;
			else if(_tabs.SelectedTab == _tabCols)
				return _grid.Columns;
			return null;
		}

		void OnListSelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateProperyGrid();
		}

		void OnInsert(object sender, System.EventArgs e)
		{
			_grid._selection = null;
			ListBox list = SelectedList();
			BandCollection bands = SelectedBands();

			int n = list.SelectedIndex;
			// Insert needs a selected item as anchor; with none, nothing changes.
			if(n < 0)
				return;

			// The new band takes index n: with item 2 selected, it goes before the old band 2 and
			// is then reselected at 2.
			bands.Insert(n);
			FillBands();
			list.ClearSelected();
			list.SelectedIndex = n;
			UpdateProperyGrid();
		}

		void OnAdd(object sender, System.EventArgs e)
		{
			_grid._selection = null;
			ListBox list = SelectedList();
			BandCollection bands = SelectedBands();

			// Inserting at Count appends, so after FillBands the new band sits at Count-1.
			bands.Insert(bands.Count);
			FillBands();
			list.ClearSelected();
			list.SelectedIndex = bands.Count-1;
			UpdateProperyGrid();
		}

		void OnDelete(object sender, System.EventArgs e)
		{
			_grid._selection = null;
			ListBox list = SelectedList();
			BandCollection bands = SelectedBands();

			int n = list.SelectedIndex;
			// Walking from the last index down keeps earlier indices valid while removing: with 1
			// and 3 selected, 3 is removed before 1.
			for(int i = list.Items.Count-1; i >= 0; --i)
			{
				if(list.SelectedItems.Contains(list.Items[i]))
					bands.Remove(i);
			}
			FillBands();
			list.ClearSelected();
			if(list.Items.Count > 0)
				list.SelectedIndex = n>0? n-1 : 0;
			UpdateProperyGrid();
		}

		void OnClear(object sender, System.EventArgs e)
		{
			// With at most one band in each collection there is nothing to clear; otherwise the
			// user must confirm.
			if(_grid.Rows.Count <= 1 && _grid.Columns.Count <= 1)
				return;
			if(_grid.ConfirmDialog() != DialogResult.Yes)
				return;
			_grid._selection = null;
			_grid.Clear();
			FillBands();
			UpdateProperyGrid();
		}

		private void OnAuto(object sender, System.EventArgs e)
		{
			_grid._selection = null;
			_grid.Auto();
			FillBands();
			_listRows.SelectedIndex = 0;
			_listCols.SelectedIndex = 0;
			UpdateProperyGrid();
		}

		void OnOk(object sender, System.EventArgs e)
		{
			_grid._selection = null;
			// The layout is finished before the grid's selection is synced.
			_grid.FinishLayout();
			_grid._gridSel.SyncSelection();
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
