/*
 * Runs a modal dialog that edits a Grid's rows and columns. Two list boxes mirror _grid.Rows and
 * _grid.Columns, and the active tab decides which list and band collection the buttons act on.
 * Each selection change sends the selected bands to both the property grid and
 * _grid.SelectedObjects. Most editing handlers first clear _grid.SelectedObjects, change the
 * collection, rebuild the lists with UpdateLists, reselect and refresh the property grid. On close
 * the grid is deselected, its layout updated and its sizer snapped to the grid.
 */
using System;
using System.ComponentModel;
using C1.Util.Localization;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1Sizer.Design
{
    internal class GridEditor : Form
    {
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage _tabRows;
        private System.Windows.Forms.TabPage _tabCols;
        private System.Windows.Forms.ListBox _listRows;
        private System.Windows.Forms.ListBox _listCols;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button _btnInsert;
        private System.Windows.Forms.Button _btnDelete;
        private System.Windows.Forms.Button _btnEven;
        private System.Windows.Forms.PropertyGrid propertyGrid1;
        private System.Windows.Forms.Button _btnClear;
        private System.Windows.Forms.Button _btnAuto;
        private System.Windows.Forms.Button _btnOk;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button _btnAdd;
        private Grid _grid;

        public GridEditor(Grid grid)
        {
            // Set before InitializeComponent so the child controls, which set no font of their
            // own, take the menu font.
            Font = System.Windows.Forms.SystemInformation.MenuFont;
            InitializeComponent();
            // Must be assigned before UpdateLists, because setting SelectedIndex there fires
            // SelectedValueChanged, which reaches _grid through UpdatePropertyGrid.
            _grid = grid;
            // localize a few things
            C1Localizer.LocalizeForm(this, components);

            UpdateLists();
        }
       
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // dispose of managed resources if we are disposing
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl1 = new System.Windows.Forms.TabControl();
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

        /// <summary>
        /// The list items are the band objects themselves, so list index n matches band index n;
        /// _btnDelete_Click relies on this. Selecting index 0 fires SelectedValueChanged and so
        /// refreshes the property grid.
        /// </summary>
        private void UpdateLists()
        {
            _listRows.Items.Clear();
            _listCols.Items.Clear();
            foreach (Row row in _grid.Rows)
                _listRows.Items.Add(row);
            foreach (Column col in _grid.Columns)
                _listCols.Items.Add(col);
            if (_listRows.Items.Count > 0)
                _listRows.SelectedIndex = 0;
            if (_listCols.Items.Count > 0)
                _listCols.SelectedIndex = 0;
        }
        /// <summary>
        /// Returns an empty array when nothing is selected, which clears the property grid.
        /// </summary>
        private object[] GetSelectedObjs()
        {
            ListBox box = GetSelectedListBox();
            int n = box.SelectedItems.Count;
            object[] objs = new object[n];
            box.SelectedItems.CopyTo(objs, 0);
            return objs;
        }
        private void UpdatePropertyGrid()
        {
            var objs = GetSelectedObjs();
            propertyGrid1.SelectedObjects = objs;
            // The grid gets the same array as the property grid, so both show the same bands.
            _grid.SelectedObjects = objs;
        }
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

        private void SelectedListValueChanged(object sender, System.EventArgs e)
        {
            UpdatePropertyGrid();
        }
        private void _btnInsert_Click(object sender, System.EventArgs e)
        {
            _grid.SelectedObjects = null;
            ListBox box = GetSelectedListBox();
            BandCollection bands = GetSelectedBandCollection();
            int i = box.SelectedIndex;
            // With nothing selected SelectedIndex is -1, and nothing is inserted.
            if (i < 0)
                return;
            bands.Insert(i);
            UpdateLists();
            // In MultiExtended mode, setting SelectedIndex adds to the selection. Clearing first
            // drops the index 0 that UpdateLists selected, so only the new band stays selected.
            box.ClearSelected();
            box.SelectedIndex = i;
            UpdatePropertyGrid();
        }
        private void _btnAdd_Click(object sender, System.EventArgs e)
        {
            _grid.SelectedObjects = null;
            ListBox box = GetSelectedListBox();
            BandCollection bands = GetSelectedBandCollection();
            // Inserting at Count appends, so the new band is the last one selected below.
            bands.Insert(bands.Count);
            UpdateLists();
            box.ClearSelected();
            box.SelectedIndex = bands.Count - 1;
            UpdatePropertyGrid();
        }
        private void _btnDelete_Click(object sender, System.EventArgs e)
        {
            _grid.SelectedObjects = null;
            ListBox box = GetSelectedListBox();
            BandCollection bands = GetSelectedBandCollection();
            int i = box.SelectedIndex;
            // Walks from the end so each removal leaves the lower indices still to be visited
            // unchanged. Example: with bands 1 and 3 of 5 selected, 3 is removed before 1.
            for (int n = box.Items.Count - 1; n >= 0; n--)
                if (box.SelectedItems.Contains(box.Items[n]))
                    bands.Remove(n);
            UpdateLists();
            box.ClearSelected();
            if (box.Items.Count > 0)
                box.SelectedIndex = i > 0 ? i - 1 : 0;
            UpdatePropertyGrid();
        }
        private void _btnClear_Click(object sender, System.EventArgs e)
        {
            // Nothing changes unless the grid's confirmation returns Yes.
            if (_grid.ConfirmClear() != DialogResult.Yes)
                return;
            _grid.SelectedObjects = null;
            _grid.Clear();
            UpdateLists();
            UpdatePropertyGrid();
        }
        private void _btnAuto_Click(object sender, System.EventArgs e)
        {
            _grid.SelectedObjects = null;
            _grid.AutoGenerate();
            UpdateLists();
            _listRows.SelectedIndex = 0;
            _listCols.SelectedIndex = 0;
            UpdatePropertyGrid();
        }
        private void _btnEven_Click(object sender, System.EventArgs e)
        {
            _grid.SelectedObjects = null;
            ListBox box = GetSelectedListBox();
            BandCollection bands = GetSelectedBandCollection();
            if (box.SelectedItems.Count == 0)
                return;
            int total = 0;
            foreach (Band b in box.SelectedItems)
                total += b.Size;
            // Integer division; the remainder is handed out in the loop below. Example: sizes 10
            // and 15 selected at indices 0 and 2 of 3 give total 25, each 12, remainder 1, so
            // sizes becomes [13, -1, 12].
            int each = total / box.SelectedItems.Count;
            int[] sizes = new int[bands.Count];
            for (int i = 0; i < sizes.Length; i++)
                sizes[i] = box.SelectedIndices.Contains(i) ? each : -1;
            int n, k;
            for (n = total - box.SelectedItems.Count * each, k = 0; k < sizes.Length && n > 0; k++)
            {
                if (sizes[k] >= 0) { sizes[k]++; n--; }
            }
            // The lists are not rebuilt because the band objects stay the same; only their sizes
            // change.
            bands.SetSizes(sizes);
            UpdatePropertyGrid();
        }
        private void _btnOk_Click(object sender, System.EventArgs e)
        {
            // Replaces the Cancel result that InitializeComponent gives this button, so clicking
            // it closes the dialog with OK.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Runs however the dialog closes, so the grid's selection is cleared and its layout and
        /// sizer updated in every case.
        /// </summary>
        private void GridEditor_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _grid.SelectedObjects = null;
            _grid.UpdateLayout();
            _grid.Sizer.SnapToGrid();
        }
    }
}
