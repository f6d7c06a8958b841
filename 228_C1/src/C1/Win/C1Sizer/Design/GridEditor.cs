/*
 * Provides a modal dialog for editing the rows and columns of a Grid. Two tabbed list boxes mirror
 * _grid.Rows and _grid.Columns, and the tab that is showing decides which list and which
 * BandCollection every button acts on. Each editing handler first clears the grid's
 * SelectedObjects, then changes the collection, rebuilds both lists with UpdateLists, restores a
 * selection, and calls UpdatePropertyGrid to push the selected bands to both the property grid and
 * the grid. The handlers all read _grid, so the form must be built through the Grid constructor.
 * Closing the form clears the selection, re-lays out the grid and snaps the sizer to it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Localization;
using System.Resources;

namespace C1.Win.C1Sizer.Design
{
	/// <summary>
	/// Dialog for editing the rows and columns of a grid.
	/// </summary>
	internal class GridEditor : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage _tabRows;
		private System.Windows.Forms.TabPage _tabCols;
		private System.Windows.Forms.ListBox _listRows;
		private System.Windows.Forms.ListBox _listCols;
        private IContainer components = null;
		private System.Windows.Forms.Button _btnInsert;
		private System.Windows.Forms.Button _btnDelete;
		private System.Windows.Forms.Button _btnEven;
		private System.Windows.Forms.PropertyGrid propertyGrid1;
		private System.Windows.Forms.Button _btnClear;
		private System.Windows.Forms.Button _btnAuto;
		private System.Windows.Forms.Button _btnOk;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Button _btnAdd;

		// current grid
		private Grid _grid;
        /// <summary>
        /// Initializes a new instance of the <see cref="GridEditor"/> class.
        /// </summary>
		public GridEditor()
		{
			// controls
			this.Font = SystemInformation.MenuFont;
			// The controls must exist before localization runs. The SetToolTip calls that follow
			// replace the designer's tooltip text with localized strings.
			InitializeComponent();
			StringsManager.LocalizeControl(typeof(Localization.DesignStrings), this, typeof(GridEditor));

			// tooltips
			toolTip1.SetToolTip(_btnInsert, Localization.DesignStrings.GridEditor.ToolTip_btnInsert);
			toolTip1.SetToolTip(_btnDelete, Localization.DesignStrings.GridEditor.ToolTip_btnDelete);
			toolTip1.SetToolTip(_btnEven, Localization.DesignStrings.GridEditor.ToolTip_btnEven);
			toolTip1.SetToolTip(_btnClear, Localization.DesignStrings.GridEditor.ToolTip_btnClear);
			toolTip1.SetToolTip(_btnAuto, Localization.DesignStrings.GridEditor.ToolTip_btnAuto);
			toolTip1.SetToolTip(_btnAdd, Localization.DesignStrings.GridEditor.ToolTip_btnAdd);
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="GridEditor"/> class.
        /// </summary>
        /// <param name="grid">Grid that will be used in the GridEditor</param>
        public GridEditor(Grid grid) : this()
        {
            // the grid to edit
            this._grid = grid;

            // load row and column values in the respective list box controls
            this.UpdateLists();
        }

        /// <summary>
        /// Runs however the dialog closes. It drops the band highlight and makes the grid and sizer
        /// reflect the edits.
        /// </summary>
        private void GridEditor_Closing(object sender, CancelEventArgs e)
        {
            // refresh grid's style
            _grid.SelectedObjects = null;
            _grid.UpdateLayout();
            _grid.Sizer.SnapToGrid();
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			tabControl1 = new System.Windows.Forms.TabControl();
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
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this._btnAdd = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this._tabRows.SuspendLayout();
			this._tabCols.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this._tabRows);
			this.tabControl1.Controls.Add(this._tabCols);
			this.tabControl1.Location = new System.Drawing.Point(9, 9);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(199, 225);
			this.tabControl1.TabIndex = 0;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.SelectedListValueChanged);
			// 
			// _tabRows
			// 
			this._tabRows.Controls.Add(this._listRows);
			this._tabRows.Location = new System.Drawing.Point(4, 22);
			this._tabRows.Name = "_tabRows";
			this._tabRows.Size = new System.Drawing.Size(191, 199);
			this._tabRows.TabIndex = 0;
			this._tabRows.Text = "Rows";
			// 
			// _listRows
			// 
			this._listRows.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._listRows.Dock = System.Windows.Forms.DockStyle.Fill;
			this._listRows.IntegralHeight = false;
			this._listRows.Location = new System.Drawing.Point(0, 0);
			this._listRows.Name = "_listRows";
			this._listRows.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this._listRows.Size = new System.Drawing.Size(191, 199);
			this._listRows.TabIndex = 0;
			this._listRows.SelectedValueChanged += new System.EventHandler(this.SelectedListValueChanged);
			// 
			// _tabCols
			// 
			this._tabCols.Controls.Add(this._listCols);
			this._tabCols.Location = new System.Drawing.Point(4, 22);
			this._tabCols.Name = "_tabCols";
			this._tabCols.Size = new System.Drawing.Size(191, 199);
			this._tabCols.TabIndex = 1;
			this._tabCols.Text = "Columns";
			// 
			// _listCols
			// 
			this._listCols.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._listCols.Dock = System.Windows.Forms.DockStyle.Fill;
			this._listCols.IntegralHeight = false;
			this._listCols.Location = new System.Drawing.Point(0, 0);
			this._listCols.Name = "_listCols";
			this._listCols.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this._listCols.Size = new System.Drawing.Size(191, 199);
			this._listCols.TabIndex = 0;
			this._listCols.SelectedValueChanged += new System.EventHandler(this.SelectedListValueChanged);
			// 
			// _btnInsert
			// 
			this._btnInsert.Location = new System.Drawing.Point(9, 242);
			this._btnInsert.Name = "_btnInsert";
			this._btnInsert.Size = new System.Drawing.Size(64, 28);
			this._btnInsert.TabIndex = 1;
			this._btnInsert.Text = "&Insert";
			this.toolTip1.SetToolTip(this._btnInsert, "Insert a new band at the selection");
			this._btnInsert.Click += new System.EventHandler(this._btnInsert_Click);
			// 
			// _btnDelete
			// 
			this._btnDelete.Location = new System.Drawing.Point(146, 242);
			this._btnDelete.Name = "_btnDelete";
			this._btnDelete.Size = new System.Drawing.Size(64, 28);
			this._btnDelete.TabIndex = 3;
			this._btnDelete.Text = "&Delete";
			this.toolTip1.SetToolTip(this._btnDelete, "Delete the selected bands");
			this._btnDelete.Click += new System.EventHandler(this._btnDelete_Click);
			// 
			// _btnEven
			// 
			this._btnEven.Location = new System.Drawing.Point(9, 276);
			this._btnEven.Name = "_btnEven";
			this._btnEven.Size = new System.Drawing.Size(64, 28);
			this._btnEven.TabIndex = 4;
			this._btnEven.Text = "&Even";
			this.toolTip1.SetToolTip(this._btnEven, "Make all bands the same size");
			this._btnEven.Click += new System.EventHandler(this._btnEven_Click);
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid1.Location = new System.Drawing.Point(223, 11);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.Size = new System.Drawing.Size(215, 292);
			this.propertyGrid1.TabIndex = 7;
			this.propertyGrid1.ToolbarVisible = false;
			// 
			// _btnClear
			// 
			this._btnClear.Location = new System.Drawing.Point(77, 276);
			this._btnClear.Name = "_btnClear";
			this._btnClear.Size = new System.Drawing.Size(64, 28);
			this._btnClear.TabIndex = 5;
			this._btnClear.Text = "&Clear";
			this.toolTip1.SetToolTip(this._btnClear, "Remove all bands");
			this._btnClear.Click += new System.EventHandler(this._btnClear_Click);
			// 
			// _btnAuto
			// 
			this._btnAuto.Location = new System.Drawing.Point(146, 276);
			this._btnAuto.Name = "_btnAuto";
			this._btnAuto.Size = new System.Drawing.Size(64, 28);
			this._btnAuto.TabIndex = 6;
			this._btnAuto.Text = "A&uto";
			this.toolTip1.SetToolTip(this._btnAuto, "Create bands based on child controls");
			this._btnAuto.Click += new System.EventHandler(this._btnAuto_Click);
			// 
			// _btnOk
			// 
			this._btnOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnOk.Location = new System.Drawing.Point(329, 314);
			this._btnOk.Name = "_btnOk";
			this._btnOk.Size = new System.Drawing.Size(109, 28);
			this._btnOk.TabIndex = 8;
			this._btnOk.Text = "&OK";
			this._btnOk.Click += new System.EventHandler(this._btnOk_Click);
			// 
			// _btnAdd
			// 
			this._btnAdd.Location = new System.Drawing.Point(77, 242);
			this._btnAdd.Name = "_btnAdd";
			this._btnAdd.Size = new System.Drawing.Size(64, 28);
			this._btnAdd.TabIndex = 2;
			this._btnAdd.Text = "&Add";
			this.toolTip1.SetToolTip(this._btnAdd, "Add a new band to the collection");
			this._btnAdd.Click += new System.EventHandler(this._btnAdd_Click);
			// 
			// GridEditor
			// 
			this.AcceptButton = this._btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this._btnOk;
			this.ClientSize = new System.Drawing.Size(447, 350);
			this.Controls.Add(this.propertyGrid1);
			this.Controls.Add(this._btnInsert);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this._btnDelete);
			this.Controls.Add(this._btnEven);
			this.Controls.Add(this._btnClear);
			this.Controls.Add(this._btnAuto);
			this.Controls.Add(this._btnOk);
			this.Controls.Add(this._btnAdd);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GridEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "C1Sizer Grid Editor";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.GridEditor_Closing);
			this.tabControl1.ResumeLayout(false);
			this._tabRows.ResumeLayout(false);
			this._tabCols.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void UpdateLists()
		{
            // load row and column values in the respective list box controls
			_listRows.Items.Clear();
			_listCols.Items.Clear();
			// List order matches collection order, so a list index is also a band index. The
			// insert, delete and even handlers rely on this.
			foreach (Row r in _grid.Rows)
            {
				_listRows.Items.Add(r);
			}
			foreach (Column c in _grid.Columns)
            {
				_listCols.Items.Add(c);
			}
			// Setting the selected index raises SelectedValueChanged, which refreshes the property
			// grid. An empty collection leaves its list without a selection.
			if (_listRows.Items.Count > 0)
				_listRows.SelectedIndex = 0;
			if (_listCols.Items.Count > 0)
				_listCols.SelectedIndex = 0;
		}

		/// <summary>
		/// Copies the selected bands into a new array, which is empty when nothing is selected.
		/// </summary>
		private object[] GetSelectedObjs()
		{
			ListBox lb = GetSelectedListBox();
			object[] objs = new object[lb.SelectedItems.Count];
			lb.SelectedItems.CopyTo(objs, 0);
			return objs;
		}
		/// <summary>
		/// The same array goes to both targets, so the property grid and the grid highlight always
		/// show the same bands.
		/// </summary>
		private void UpdatePropertyGrid()
		{
			// update prop grid
			object[] objs = GetSelectedObjs();
			propertyGrid1.SelectedObjects = objs;
			
			// update grid control
			_grid.SelectedObjects = objs;
		}
		/// <summary>
		/// Uses the same tab test as GetSelectedBandCollection, which keeps the returned list and
		/// collection paired.
		/// </summary>
		private ListBox GetSelectedListBox()
		{
			if (tabControl1.SelectedTab == _tabRows)
				return _listRows;
			if (tabControl1.SelectedTab == _tabCols)
				return _listCols;
			return null;
		}
		private BandCollection GetSelectedBandCollection()
		{
			if (tabControl1.SelectedTab == _tabRows)
				return _grid.Rows;
			if (tabControl1.SelectedTab == _tabCols)
				return _grid.Columns;
			return null;
		}

		#region Event Handlers

		/// <summary>
		/// Also wired to the tab change, so switching tabs shows the other list's current
		/// selection.
		/// </summary>
		private void SelectedListValueChanged(object sender, EventArgs e)
		{
			UpdatePropertyGrid();
		}
		private void _btnInsert_Click(object sender, EventArgs e)
		{
			// clear grid
			_grid.SelectedObjects = null;

			// insert a new band in front of the selected one
			ListBox lb = GetSelectedListBox();
			BandCollection bandColl = GetSelectedBandCollection();
			int index = lb.SelectedIndex;
			// With no selection SelectedIndex is -1, and nothing is inserted.
			if (index < 0)
				return;
			// Inserts before the selected band, so the new band takes its index. For example, with
			// band 2 selected the new band becomes 2 and the old one moves to 3, so re-selecting
			// index 2 picks the new band.
			bandColl.Insert(index);
			UpdateLists();

			// restore selection
			lb.ClearSelected();
			lb.SelectedIndex = index;
			UpdatePropertyGrid();
		}
		private void _btnAdd_Click(object sender, EventArgs e)
		{
			// clear grid
			_grid.SelectedObjects = null;

			// add a new band
			ListBox lb = GetSelectedListBox();
			BandCollection bandColl = GetSelectedBandCollection();
			// Inserting at Count appends to the end.
			bandColl.Insert(bandColl.Count);
			UpdateLists();

			// select the new band
			lb.ClearSelected();
			// After the append, Count - 1 is the new band. For example, 3 bands get an insert at
			// 3, Count becomes 4, and index 3 is selected.
			lb.SelectedIndex = bandColl.Count - 1;
			UpdatePropertyGrid();
		}
		private void _btnDelete_Click(object sender, EventArgs e)
		{
			// clear grid
			_grid.SelectedObjects = null;

			// remove the selected bands
			ListBox lb = GetSelectedListBox();
			BandCollection bandColl = GetSelectedBandCollection();
			// In a multi-select list this is the lowest selected index, or -1 when nothing is
			// selected.
			int tmpindex = lb.SelectedIndex;
			// Walks backward so that removing band i does not shift the indices of lower items
			// still to be checked.
			for (int i = lb.Items.Count - 1; i >= 0; i--)
            {
				if (lb.SelectedItems.Contains(lb.Items[i]))
					bandColl.Remove(i);
			}
			UpdateLists();

			// restore selection
			lb.ClearSelected();
			// Selects the band just before the first deleted one, or 0. For example, deleting
			// bands 2 and 3 of 5 gives tmpindex 2, so band 1 is selected. If every band was
			// deleted, nothing is selected.
			if (lb.Items.Count > 0)
				lb.SelectedIndex = (tmpindex > 0) ? tmpindex - 1 : 0;
			UpdatePropertyGrid();
		}
		private void _btnClear_Click(object sender, EventArgs e)
		{
			// clear grid style?
			if (_grid.ConfirmClear() != DialogResult.Yes)
				return;

			// clear
			_grid.SelectedObjects = null;
			_grid.Clear();
			UpdateLists();
			// The lists may now be empty, in which case the property grid receives an empty array.
			UpdatePropertyGrid();
		}
		private void _btnAuto_Click(object sender, EventArgs e)
		{
			_grid.SelectedObjects = null;
			_grid.AutoGenerate();
			UpdateLists();
			// Selects the first row and the first column. UpdatePropertyGrid then shows the one on
			// the visible tab.
			_listRows.SelectedIndex = 0;
			_listCols.SelectedIndex = 0;
			UpdatePropertyGrid();
		}
		private void _btnEven_Click(object sender, EventArgs e)
		{
			_grid.SelectedObjects = null;
			ListBox lb = GetSelectedListBox();
			BandCollection bandColl = GetSelectedBandCollection();
			if (lb.SelectedItems.Count == 0)
				return;

			// get total size of current bands
			int size = 0;
			foreach (Band b in lb.SelectedItems)
				size += b.Size;

			// get equal size
			int eq = size / lb.SelectedItems.Count;
			// Covers the whole collection by list index. A value of -1 marks a band that is not
			// selected.
			int[] sizes = new int[bandColl.Count];
			for (int i = 0; i < sizes.Length; i++)
            {
				sizes[i] = lb.SelectedIndices.Contains(i) ? eq : -1;
			}

			// leftovers
			int left = size - (lb.SelectedItems.Count * eq);
			for (int i = 0; i < sizes.Length && left > 0; i++)
            {
				if (sizes[i] >= 0)
                {
					sizes[i]++;
					left--;
				}
			}

			// set new sizes
			bandColl.SetSizes(sizes);
			UpdatePropertyGrid();
		}
		/// <summary>
		/// The button's own DialogResult is Cancel, so a click overrides it to OK.
		/// </summary>
		private void _btnOk_Click(object sender, EventArgs e)
		{
            // OK: close the dialog box
			this.DialogResult = DialogResult.OK;
		}
		#endregion
	}
}
