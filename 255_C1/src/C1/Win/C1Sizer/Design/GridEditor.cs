/*
 * Modal dialog for editing the row and column bands of a Grid. UpdateLists fills one list box per
 * tab from _grid.Rows and _grid.Columns. Changing the tab or either list's selection sends the
 * selected bands to both the PropertyGrid and _grid.SelectedObjects. Each button handler clears
 * that selection, changes the active tab's band collection, then rebuilds the lists and picks a
 * new selection. Closing the dialog updates the grid layout and snaps the sizer to the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Sizer.Design
{
	internal class GridEditor : System.Windows.Forms.Form
	{
		private TabControl tabControl1;
		private TabPage _tabRows;
		private TabPage _tabCols;
		private ListBox _listRows;
		private ListBox _listCols;
		private System.ComponentModel.IContainer components;
		private Button _btnInsert;
		private Button _btnDelete;
		private Button _btnEven;
		private PropertyGrid propertyGrid1;
		private Button _btnClear;
		private Button _btnAuto;
		private Button _btnOk;
		private ToolTip toolTip1;
		private Button _btnAdd;
		private Grid _grid;

		//---------------------------------------------------------------------------
		#region ** ctor

		public GridEditor()
		{
			// Set before the controls are created so that children without their own font inherit
			// it.
			Font = SystemInformation.MenuFont;

			InitializeComponent();
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, typeof(GridEditor));
			
			// Replaces the English tooltips set in InitializeComponent with the DesignStrings
			// texts.
			toolTip1.SetToolTip(this._btnInsert, DesignStrings.GridEditor.ToolTip_btnInsert);
			toolTip1.SetToolTip(this._btnDelete, DesignStrings.GridEditor.ToolTip_btnDelete);
			toolTip1.SetToolTip(this._btnEven, DesignStrings.GridEditor.ToolTip_btnEven);
			toolTip1.SetToolTip(this._btnClear, DesignStrings.GridEditor.ToolTip_btnClear);
			toolTip1.SetToolTip(this._btnAuto, DesignStrings.GridEditor.ToolTip_btnAuto);
			toolTip1.SetToolTip(this._btnAdd, DesignStrings.GridEditor.ToolTip_btnAdd);
		}

		/// <summary>
		/// The parameterless constructor leaves _grid null, and UpdateLists and every handler
		/// dereference it.
		/// </summary>
		public GridEditor(Grid grid) : this()
		{
			_grid = grid;
			UpdateLists();
		}

		#endregion

		#region ** events

		protected override void Dispose(bool disposing)
		{
			if (disposing  && 
				components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		// required method for Designer support - do not modify
		// the contents of this method with the code editor!
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tabControl1 = new TabControl();
			this._tabRows = new TabPage();
			this._listRows = new ListBox();
			this._tabCols = new TabPage();
			this._listCols = new ListBox();
			this._btnInsert = new Button();
			this._btnDelete = new Button();
			this._btnEven = new Button();
			this.propertyGrid1 = new PropertyGrid();
			this._btnClear = new Button();
			this._btnAuto = new Button();
			this._btnOk = new Button();
			this.toolTip1 = new ToolTip(this.components);
			this._btnAdd = new Button();
			this.tabControl1.SuspendLayout();
			this._tabRows.SuspendLayout();
			this._tabCols.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this._tabRows);
			this.tabControl1.Controls.Add(this._tabCols);
			this.tabControl1.Location = new Point(9, 9);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new Size(199, 225);
			this.tabControl1.TabIndex = 0;
			this.tabControl1.SelectedIndexChanged += new EventHandler(SelectedListValueChanged);
			// 
			// _tabRows
			// 
			this._tabRows.Controls.Add(this._listRows);
			this._tabRows.Location = new Point(4, 22);
			this._tabRows.Name = "_tabRows";
			this._tabRows.Size = new Size(191, 199);
			this._tabRows.TabIndex = 0;
			this._tabRows.Text = "Rows";
			// 
			// _listRows
			// 
			this._listRows.BorderStyle = BorderStyle.None;
			this._listRows.Dock = DockStyle.Fill;
			this._listRows.IntegralHeight = false;
			this._listRows.Location = new Point(0, 0);
			this._listRows.Name = "_listRows";
			this._listRows.SelectionMode = SelectionMode.MultiExtended;
			this._listRows.Size = new Size(191, 199);
			this._listRows.TabIndex = 0;
			this._listRows.SelectedValueChanged += new EventHandler(SelectedListValueChanged);
			// 
			// _tabCols
			// 
			this._tabCols.Controls.Add(this._listCols);
			this._tabCols.Location = new Point(4, 22);
			this._tabCols.Name = "_tabCols";
			this._tabCols.Size = new Size(191, 199);
			this._tabCols.TabIndex = 1;
			this._tabCols.Text = "Columns";
			// 
			// _listCols
			// 
			this._listCols.BorderStyle = BorderStyle.None;
			this._listCols.Dock = DockStyle.Fill;
			this._listCols.IntegralHeight = false;
			this._listCols.Location = new Point(0, 0);
			this._listCols.Name = "_listCols";
			this._listCols.SelectionMode = SelectionMode.MultiExtended;
			this._listCols.Size = new Size(191, 199);
			this._listCols.TabIndex = 0;
			this._listCols.SelectedValueChanged += new EventHandler(SelectedListValueChanged);
			// 
			// _btnInsert
			// 
			this._btnInsert.Location = new Point(9, 242);
			this._btnInsert.Name = "_btnInsert";
			this._btnInsert.Size = new Size(64, 28);
			this._btnInsert.TabIndex = 1;
			this._btnInsert.Text = "&Insert";
			this.toolTip1.SetToolTip(this._btnInsert, "Insert a new band at the selection");
			this._btnInsert.Click += new EventHandler(_btnInsert_Click);
			// 
			// _btnDelete
			// 
			this._btnDelete.Location = new Point(146, 242);
			this._btnDelete.Name = "_btnDelete";
			this._btnDelete.Size = new Size(64, 28);
			this._btnDelete.TabIndex = 3;
			this._btnDelete.Text = "&Delete";
			this.toolTip1.SetToolTip(this._btnDelete, "Delete the selected bands");
			this._btnDelete.Click += new EventHandler(_btnDelete_Click);
			// 
			// _btnEven
			// 
			this._btnEven.Location = new Point(9, 276);
			this._btnEven.Name = "_btnEven";
			this._btnEven.Size = new Size(64, 28);
			this._btnEven.TabIndex = 4;
			this._btnEven.Text = "&Even";
			this.toolTip1.SetToolTip(this._btnEven, "Make all bands the same size");
			this._btnEven.Click += new EventHandler(_btnEven_Click);
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid1.Location = new Point(223, 11);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.Size = new Size(215, 292);
			this.propertyGrid1.TabIndex = 7;
			this.propertyGrid1.ToolbarVisible = false;
			// 
			// _btnClear
			// 
			this._btnClear.Location = new Point(77, 276);
			this._btnClear.Name = "_btnClear";
			this._btnClear.Size = new Size(64, 28);
			this._btnClear.TabIndex = 5;
			this._btnClear.Text = "&Clear";
			this.toolTip1.SetToolTip(this._btnClear, "Remove all bands");
			this._btnClear.Click += new EventHandler(_btnClear_Click);
			// 
			// _btnAuto
			// 
			this._btnAuto.Location = new Point(146, 276);
			this._btnAuto.Name = "_btnAuto";
			this._btnAuto.Size = new Size(64, 28);
			this._btnAuto.TabIndex = 6;
			this._btnAuto.Text = "A&uto";
			this.toolTip1.SetToolTip(this._btnAuto, "Create bands based on child controls");
			this._btnAuto.Click += new EventHandler(_btnAuto_Click);
			// 
			// _btnOk
			// 
			this._btnOk.DialogResult = DialogResult.Cancel;
			this._btnOk.Location = new Point(329, 314);
			this._btnOk.Name = "_btnOk";
			this._btnOk.Size = new Size(109, 28);
			this._btnOk.TabIndex = 8;
			this._btnOk.Text = "&OK";
			this._btnOk.Click += new EventHandler(_btnOk_Click);
			// 
			// _btnAdd
			// 
			this._btnAdd.Location = new Point(77, 242);
			this._btnAdd.Name = "_btnAdd";
			this._btnAdd.Size = new Size(64, 28);
			this._btnAdd.TabIndex = 2;
			this._btnAdd.Text = "&Add";
			this.toolTip1.SetToolTip(this._btnAdd, "Add a new band to the collection");
			this._btnAdd.Click += new EventHandler(_btnAdd_Click);
			// 
			// GridEditor
			// 
			this.AcceptButton = this._btnOk;
			this.CancelButton = this._btnOk;
			this.ClientSize = new Size(447, 350);
			this.Controls.Add(this.propertyGrid1);
			this.Controls.Add(this._btnInsert);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this._btnDelete);
			this.Controls.Add(this._btnEven);
			this.Controls.Add(this._btnClear);
			this.Controls.Add(this._btnAuto);
			this.Controls.Add(this._btnOk);
			this.Controls.Add(this._btnAdd);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GridEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "C1Sizer Grid Editor";
			this.Closing += new System.ComponentModel.CancelEventHandler(GridEditor_Closing);
			this.tabControl1.ResumeLayout(false);
			this._tabRows.ResumeLayout(false);
			this._tabCols.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		//---------------------------------------------------------------------------
		#region ** implementation

		// update the contents of the rows and columns lists
		void UpdateLists()
		{
			// add current bands
			_listRows.Items.Clear();
			_listCols.Items.Clear();
			// The lists hold the Row and Column objects themselves, so a list position equals the
			// band's index in its collection.
			foreach (Row row in _grid.Rows)
			{
				_listRows.Items.Add(row);
			}
			foreach (Column col in _grid.Columns)
			{
				_listCols.Items.Add(col);
			}
			if (_listRows.Items.Count > 0)
			{
				_listRows.SelectedIndex = 0;
			}
			if (_listCols.Items.Count > 0)
			{
				_listCols.SelectedIndex = 0;
			}
		}

		// get the objects currently selected in the rows/cols lists
		object[] GetSelectedObjs()
		{
			var lb = GetSelectedListBox();

			// convert selected items to array
			var non = new object[lb.SelectedItems.Count];
			lb.SelectedItems.CopyTo(non, 0);

			// return array
			return non;
		}

		// update the propertyGrid contents
		void UpdatePropertyGrid()
		{
			var non = GetSelectedObjs();
			propertyGrid1.SelectedObjects = non;
			// The grid receives the same array, so it knows which bands are being edited.
			_grid.SelectedObjects = non;
		}

		// get the selected list box
		ListBox GetSelectedListBox()
		{
			// The active tab alone decides which list and collection the buttons act on.
			if (tabControl1.SelectedTab == _tabRows)
			{
				return _listRows;
			}
			if (tabControl1.SelectedTab == _tabCols)
			{
				return _listCols;
			}
			Debug.Assert(false, "should never get here...");
			return null;
		}

		// get the band collection for the selected list box
		BandCollection GetSelectedBandCollection()
		{
			if (tabControl1.SelectedTab == _tabRows)
			{
				return _grid.Rows;
			}
			if (tabControl1.SelectedTab == _tabCols)
			{
				return _grid.Columns;
			}
			Debug.Assert(false, "should never get here...");
			return null;
		}

		#endregion

		#region ** event handlers

		// selected value changed - update properties
		void SelectedListValueChanged(object sender, EventArgs e)
		{
			UpdatePropertyGrid();
		}

		// insert a new band at the selected position
		void _btnInsert_Click(object sender, EventArgs e)
		{
			// clear properties
			_grid.SelectedObjects = null;

			// get selected list box
			ListBox lb = GetSelectedListBox();
			var bc = GetSelectedBandCollection();

			// insert new band at selected position
			int index = lb.SelectedIndex;
			// With nothing selected, Insert does nothing.
			if (index < 0)
				return;
			bc.Insert(index);

			// refresh
			UpdateLists();
			// Drops the index-0 selection that UpdateLists made, so only the chosen band stays
			// selected.
			lb.ClearSelected();
			// Reselects the same position. With index 2 selected, the insert goes at 2 and index 2
			// is selected again.
			lb.SelectedIndex = index;
			UpdatePropertyGrid();
		}

		// add a new band at the end of the collection
		void _btnAdd_Click(object sender, EventArgs e)
		{
			// clear properties
			_grid.SelectedObjects = null;

			// get selected list box
			ListBox lb = GetSelectedListBox();
			var bc = GetSelectedBandCollection();

			// add
			bc.Insert(bc.Count);

			// refresh
			UpdateLists();
			lb.ClearSelected();
			// With 3 bands, Insert(3) appends, Count becomes 4, and index 3 is selected.
			lb.SelectedIndex = bc.Count - 1;
			UpdatePropertyGrid();
		}

		// delete selected bands
		void _btnDelete_Click(object sender, EventArgs e)
		{
			// clear properties
			_grid.SelectedObjects = null;

			// get selected list box
			ListBox lb = GetSelectedListBox();
			var bc = GetSelectedBandCollection();
			// Captured before removal so the selection can move to the preceding band afterwards.
			int index = lb.SelectedIndex;

			// remove bands
			for (int i = lb.Items.Count - 1; i >= 0; i--)
			{
				if (lb.SelectedItems.Contains(lb.Items[i]))
				{
					bc.Remove(i);
				}
			}

			// refresh
			UpdateLists();
			lb.ClearSelected();
			if (lb.Items.Count > 0)
			{
				// Deleting at index 2 selects 1, and deleting at index 0 selects 0.
				lb.SelectedIndex = index > 0 ? index - 1 : 0;
			}
			UpdatePropertyGrid();
		}

		// remove all bands
		void _btnClear_Click(object sender, EventArgs e)
		{
			// confirm
			if (_grid.ConfirmClear() != DialogResult.Yes)
				return;

			// clear
			_grid.SelectedObjects = null;
			_grid.Clear();
			UpdateLists();
			UpdatePropertyGrid();
		}

		// create bands based on child controls
		void _btnAuto_Click(object sender, EventArgs e)
		{
			// clear properties
			_grid.SelectedObjects = null;

			// auto-generate grid
			_grid.AutoGenerate();

			// refresh UI
			UpdateLists();
			_listRows.SelectedIndex = 0;
			_listCols.SelectedIndex = 0;
			UpdatePropertyGrid();
		}

		// make selected bands even in size
		void _btnEven_Click(object sender, EventArgs e)
		{
			// clear properties
			_grid.SelectedObjects = null;

			// ignore if nothing selected
			var lb = GetSelectedListBox();
			var bc = GetSelectedBandCollection();
			if (lb.SelectedItems.Count == 0)
				return;

			// find average bands size
			int sum = 0;
			foreach (var o in lb.SelectedItems)
			{
				sum += ((Band)o).Size;
			}
			// Integer average. For sizes 10 and 13, sum is 23, bs is 11, and the remainder is 1.
			int bs = sum / lb.SelectedItems.Count;

			// calculate new bands
			var cur = new int[bc.Count];
			for (int i = 0; i < cur.Length; i++)
			{
				// A -1 marks each unselected band, and every selected band gets the average.
				cur[i] = lb.SelectedIndices.Contains(i) ? bs : -1;
			}

			// distribute remainder
			int rem = sum - lb.SelectedItems.Count * bs;
			// The remainder is smaller than the selected count, so earlier selected bands get at
			// most one extra unit each. In the example, the sizes become 12 and 11, which still
			// total 23.
			for (int i = 0; i < cur.Length && rem > 0; i++)
			{
				if (cur[i] >= 0)
				{
					cur[i]++;
					rem--;
				}
			}

			// apply
			bc.SetSizes(cur);

			// refresh UI
			UpdatePropertyGrid();
		}

		// OK button clicked
		void _btnOk_Click(object sender, EventArgs e)
		{
			// The button's own DialogResult is Cancel, so this handler is what makes a click
			// return OK.
			DialogResult = DialogResult.OK;
		}

		// closing
		void GridEditor_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Runs on every close, whatever the result, so the edits reach the layout before the
			// dialog goes away.
			_grid.SelectedObjects = null;
			_grid.UpdateLayout();
			_grid.Sizer.SnapToGrid();
		}

		#endregion
	}
}
