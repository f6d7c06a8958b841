/*
 * A modal dialog for editing a sizer grid's rows and columns in place, with one multi-select list
 * per tab and a property grid for the selected bands. Every button handler follows the same cycle:
 * clear `_grid.FixedBands`, change the current tab's collection, rebuild both lists with
 * `FillListBoxes`, reselect, then call `RefreshPropGrid`. `RefreshPropGrid` sends the selection to
 * both the property grid and `_grid.FixedBands`. Closing the form clears `FixedBands` and asks the
 * grid and its sizer to recompute sizes and drop cached data.
 */
namespace C1.Win.C1Sizer.Design
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using C1.Util.Localization;

    /// <summary>
    /// GridEditorForm.
    /// </summary>
    internal partial class GridEditorForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TabControl _tabCtrl;
        private System.Windows.Forms.TabPage _tabRows;
        private System.Windows.Forms.TabPage _tabCols;
        private System.Windows.Forms.ListBox _listRows;
        private System.Windows.Forms.ListBox _listCols;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button _btnInsert;
        private System.Windows.Forms.Button _btnDelete;
        private System.Windows.Forms.Button _btnEven;
        private System.Windows.Forms.PropertyGrid _propGrid;
        private System.Windows.Forms.Button _btnClear;
        private System.Windows.Forms.Button _btnAuto;
        private System.Windows.Forms.Button _btnOk;
        private System.Windows.Forms.ToolTip _toolTip;
        private System.Windows.Forms.Button _btnAdd;
        /// <summary>
        /// The grid being edited; inserts, deletes, clears and auto-generation change its own
        /// collections directly, not a copy.
        /// </summary>
        private Grid _grid;
        public GridEditorForm(Grid grid)
        {
            // The controls must exist before localization and list filling touch them, and `_grid`
            // must be set before `FillListBoxes` reads its rows and columns.
            InitializeComponent();
            _grid = grid;
            C1Localizer.Localize(this, components);
            FillListBoxes();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tabCtrl = new System.Windows.Forms.TabControl();
            this._tabRows = new System.Windows.Forms.TabPage();
            this._listRows = new System.Windows.Forms.ListBox();
            this._tabCols = new System.Windows.Forms.TabPage();
            this._listCols = new System.Windows.Forms.ListBox();
            this._btnInsert = new System.Windows.Forms.Button();
            this._btnDelete = new System.Windows.Forms.Button();
            this._btnEven = new System.Windows.Forms.Button();
            this._propGrid = new System.Windows.Forms.PropertyGrid();
            this._btnClear = new System.Windows.Forms.Button();
            this._btnAuto = new System.Windows.Forms.Button();
            this._btnOk = new System.Windows.Forms.Button();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._btnAdd = new System.Windows.Forms.Button();
            this._tabCtrl.SuspendLayout();
            this._tabRows.SuspendLayout();
            this._tabCols.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tabCtrl
            // 
            this._tabCtrl.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this._tabRows,
                                                                                    this._tabCols});
            this._tabCtrl.Location = new System.Drawing.Point(9, 9);
            this._tabCtrl.Name = "tabControl1";
            this._tabCtrl.SelectedIndex = 0;
            this._tabCtrl.Size = new System.Drawing.Size(199, 225);
            this._tabCtrl.TabIndex = 0;
            this._tabCtrl.SelectedIndexChanged += new System.EventHandler(this.OnSelChanged);
            // 
            // _tabRows
            // 
            this._tabRows.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                   this._listRows});
            this._tabRows.Location = new System.Drawing.Point(4, 22);
            this._tabRows.Name = "_tabRows";
            this._tabRows.Size = new System.Drawing.Size(191, 199);
            this._tabRows.TabIndex = 0;
            this._tabRows.Text = "Rows";
            // 
            // _listRows
            // 
            this._listRows.Dock = System.Windows.Forms.DockStyle.Fill;
            this._listRows.IntegralHeight = false;
            this._listRows.Name = "_listRows";
            this._listRows.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this._listRows.Size = new System.Drawing.Size(191, 199);
            this._listRows.TabIndex = 0;
            this._listRows.SelectedValueChanged += new System.EventHandler(this.OnSelChanged);
            // 
            // _tabCols
            // 
            this._tabCols.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                   this._listCols});
            this._tabCols.Location = new System.Drawing.Point(4, 22);
            this._tabCols.Name = "_tabCols";
            this._tabCols.Size = new System.Drawing.Size(191, 199);
            this._tabCols.TabIndex = 1;
            this._tabCols.Text = "Columns";
            // 
            // _listCols
            // 
            this._listCols.Dock = System.Windows.Forms.DockStyle.Fill;
            this._listCols.IntegralHeight = false;
            this._listCols.Name = "_listCols";
            this._listCols.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this._listCols.Size = new System.Drawing.Size(191, 199);
            this._listCols.TabIndex = 0;
            this._listCols.SelectedValueChanged += new System.EventHandler(this.OnSelChanged);
            // 
            // _btnInsert
            // 
            this._btnInsert.Location = new System.Drawing.Point(9, 242);
            this._btnInsert.Name = "_btnInsert";
            this._btnInsert.Size = new System.Drawing.Size(64, 28);
            this._btnInsert.TabIndex = 1;
            this._btnInsert.Text = "&Insert";
            this._toolTip.SetToolTip(this._btnInsert, "Insert a new band at the selection");
            this._btnInsert.Click += new System.EventHandler(this.OnInsert);
            // 
            // _btnDelete
            // 
            this._btnDelete.Location = new System.Drawing.Point(146, 242);
            this._btnDelete.Name = "_btnDelete";
            this._btnDelete.Size = new System.Drawing.Size(64, 28);
            this._btnDelete.TabIndex = 3;
            this._btnDelete.Text = "&Delete";
            this._toolTip.SetToolTip(this._btnDelete, "Delete the selected bands");
            this._btnDelete.Click += new System.EventHandler(this.OnDelete);
            // 
            // _btnEven
            // 
            this._btnEven.Location = new System.Drawing.Point(9, 276);
            this._btnEven.Name = "_btnEven";
            this._btnEven.Size = new System.Drawing.Size(64, 28);
            this._btnEven.TabIndex = 4;
            this._btnEven.Text = "&Even";
            this._toolTip.SetToolTip(this._btnEven, "Make all bands the same size");
            this._btnEven.Click += new System.EventHandler(this.OnEven);
            // 
            // _propGrid
            // 
            this._propGrid.CommandsVisibleIfAvailable = true;
            this._propGrid.LargeButtons = false;
            this._propGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            this._propGrid.Location = new System.Drawing.Point(223, 11);
            this._propGrid.Name = "propertyGrid1";
            this._propGrid.Size = new System.Drawing.Size(215, 292);
            this._propGrid.TabIndex = 7;
            this._propGrid.Text = "propertyGrid1";
            this._propGrid.ToolbarVisible = false;
            this._propGrid.ViewBackColor = System.Drawing.SystemColors.Window;
            this._propGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
            // 
            // _btnClear
            // 
            this._btnClear.Location = new System.Drawing.Point(77, 276);
            this._btnClear.Name = "_btnClear";
            this._btnClear.Size = new System.Drawing.Size(64, 28);
            this._btnClear.TabIndex = 5;
            this._btnClear.Text = "&Clear";
            this._toolTip.SetToolTip(this._btnClear, "Remove all bands");
            this._btnClear.Click += new System.EventHandler(this.OnClear);
            // 
            // _btnAuto
            // 
            this._btnAuto.Location = new System.Drawing.Point(146, 276);
            this._btnAuto.Name = "_btnAuto";
            this._btnAuto.Size = new System.Drawing.Size(64, 28);
            this._btnAuto.TabIndex = 6;
            this._btnAuto.Text = "A&uto";
            this._toolTip.SetToolTip(this._btnAuto, "Create bands based on child controls");
            this._btnAuto.Click += new System.EventHandler(this.OnAuto);
            // 
            // _btnOk
            // 
            this._btnOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnOk.Location = new System.Drawing.Point(329, 314);
            this._btnOk.Name = "_btnOk";
            this._btnOk.Size = new System.Drawing.Size(109, 28);
            this._btnOk.TabIndex = 8;
            this._btnOk.Text = "&OK";
            this._btnOk.Click += new System.EventHandler(this.OnOK);
            // 
            // _btnAdd
            // 
            this._btnAdd.Location = new System.Drawing.Point(77, 242);
            this._btnAdd.Name = "_btnAdd";
            this._btnAdd.Size = new System.Drawing.Size(64, 28);
            this._btnAdd.TabIndex = 2;
            this._btnAdd.Text = "&Add";
            this._toolTip.SetToolTip(this._btnAdd, "Add a new band to the collection");
            this._btnAdd.Click += new System.EventHandler(this.OnAdd);
            // 
            // GridEditorForm
            // 
            this.AcceptButton = this._btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this._btnOk;
            this.ClientSize = new System.Drawing.Size(447, 350);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this._propGrid,
                                                                          this._btnInsert,
                                                                          this._tabCtrl,
                                                                          this._btnDelete,
                                                                          this._btnEven,
                                                                          this._btnClear,
                                                                          this._btnAuto,
                                                                          this._btnOk,
                                                                          this._btnAdd});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GridEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "C1Sizer Grid Editor";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
            this._tabCtrl.ResumeLayout(false);
            this._tabRows.ResumeLayout(false);
            this._tabCols.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        // fill list boxes with updated data
        void FillListBoxes()
        {
            _listRows.Items.Clear();
            _listCols.Items.Clear();
            // The list items are the band objects themselves, so the property grid edits the live
            // bands.
            foreach(Row row in _grid.Rows)
                _listRows.Items.Add(row);
            foreach(Column col in _grid.Columns)
                _listCols.Items.Add(col);
            // Index 0 is selected only in a list that has items, since setting it throws on
            // an empty list.
            if (_listRows.Items.Count > 0) _listRows.SelectedIndex = 0;
            if (_listCols.Items.Count > 0) _listCols.SelectedIndex = 0;
        }
        // get current items selected in current tab
        object[] GetSelectedItems()
        {
            // Copies the current tab's selection into a new array, which has length zero when
            // nothing is selected.
            ListBox lb = GetCurListBox();
            int count = lb.SelectedItems.Count;
            object[] items = new object[count];
            lb.SelectedItems.CopyTo(items, 0);
            return items;
        }
        // update property grid with the current selection
        void RefreshPropGrid()
        {
            object[] items = GetSelectedItems();
            // With several bands selected, the property grid edits them together; an empty array
            // leaves it blank.
            _propGrid.SelectedObjects = items;
            
            // tell the grid (for UI refresh)
            _grid.FixedBands = items;
        }
        // get current listbox (row/col)
        ListBox GetCurListBox()
        {
            // Both helpers decide by the selected tab, so the list box and the collection they
            // return always describe the same kind of band.
            if (_tabCtrl.SelectedTab == _tabRows) return _listRows;
            if (_tabCtrl.SelectedTab == _tabCols) return _listCols;
            return null;
        }
        // get current collection (row/col)
        BandCollection GetCurCollection()
        {
            if (_tabCtrl.SelectedTab == _tabRows) return _grid.Rows;
            if (_tabCtrl.SelectedTab == _tabCols) return _grid.Columns;
            return null;
        }
        // refresh UI and PropertyGrid
        void OnSelChanged(object sender, System.EventArgs e)
        {
            RefreshPropGrid();
        }
        // insert new items
        void OnInsert(object sender, System.EventArgs e)
        {
            // Drops the grid's reference to the old selection before the collection changes;
            // `RefreshPropGrid` sets it again at the end.
            _grid.FixedBands = null;
            ListBox lb = GetCurListBox();
            BandCollection coll = GetCurCollection();
            int i = lb.SelectedIndex;
            // In a multi-select list `SelectedIndex` is the lowest selected index; with nothing
            // selected, no band is inserted.
            if (i < 0) return;
            coll.Insert(i);
            FillListBoxes();
            // `FillListBoxes` has already selected index 0, and in a multi-select list setting
            // `SelectedIndex` would add to that selection rather than replace it.
            lb.ClearSelected();
            // Reselects index `i`, where the new band was inserted; for example, with bands 2 and
            // 4 selected, the new band goes in at 2 and becomes the only selection.
            lb.SelectedIndex = i;
            RefreshPropGrid();
        }
        // add new items
        void OnAdd(object sender, System.EventArgs e)
        {
            _grid.FixedBands = null;
            ListBox lb = GetCurListBox();
            BandCollection coll = GetCurCollection();
            coll.Insert(coll.Count);
            FillListBoxes();
            lb.ClearSelected();
            // The appended band is the last one, at `Count - 1`.
            lb.SelectedIndex = coll.Count - 1;
            RefreshPropGrid();
        }
        // delete selected items
        void OnDelete(object sender, System.EventArgs e)
        {
            _grid.FixedBands = null;
            ListBox lb = GetCurListBox();
            BandCollection coll = GetCurCollection();
            int i = lb.SelectedIndex;
            // The list items stay unchanged until `FillListBoxes`, and walking backward keeps
            // index `k` aligned with the collection; for example, with 1 and 3 selected out of 5,
            // band 3 is removed before band 1.
            for (int k = lb.Items.Count - 1; k >= 0; k--)
            {
                if (lb.SelectedItems.Contains(lb.Items[k]))
                    coll.Remove(k);
            }
            FillListBoxes();
            lb.ClearSelected();
            // Selects the band just before the first deleted one, or the first band; for example,
            // `i` = 3 gives 2 and `i` = 0 gives 0. An emptied list is left with no selection.
            if (lb.Items.Count > 0) lb.SelectedIndex = i > 0 ? i - 1 : 0;
            RefreshPropGrid();
        }
        // clear collections
        void OnClear(object sender, System.EventArgs e)
        {
            // Any answer other than Yes leaves the grid untouched.
            if (_grid.ConfirmClear() != DialogResult.Yes)
                return;
            _grid.FixedBands = null;
            _grid.Clear();
            FillListBoxes();
            RefreshPropGrid();
        }
        // auto-generate collections
        void OnAuto(object sender, System.EventArgs e)
        {
            _grid.FixedBands = null;
            _grid.AutoGenerate();
            FillListBoxes();
            if (_listRows.Items.Count > 0) _listRows.SelectedIndex = 0;
            if (_listCols.Items.Count > 0) _listCols.SelectedIndex = 0;
            RefreshPropGrid();
        }
        void OnOK(object sender, System.EventArgs e)
        {
            // This button's `DialogResult` is Cancel, and setting the form's `DialogResult` here
            // makes the dialog return OK instead.
            DialogResult = DialogResult.OK;
        }
        void OnClosing(object sender, CancelEventArgs e)
        {
            // Runs on every close, including by OK.
            _grid.FixedBands = null;
            _grid.RefreshBandSizes();
            _grid.Sizer.ResetCachedData();
        }
    }
}
