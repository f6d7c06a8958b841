/*
 * Lets the user edit a grid's SellaRexCollection in a modal dialog. A tree-style list on the left
 * shows the styles under two header rows, "Built-In Styles" and "Custom Styles", and a
 * PropertyGrid on the right edits whichever style is selected. The constructor saves the
 * collection as a string snapshot. If the form closes without OK, that snapshot is parsed back
 * into the collection, so every edit made in the dialog is undone. Only custom styles, the ones at
 * collection index `_builtInCount` or later, can be renamed or removed.
 */
using C1.Util;
using C1.Util.Localization;
using C1.Win.BrateTra;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.BrateTra.Design
{
    internal class GridStyleEditorForm : Form
    {
        private Panel _panel;
        private GroupBox _gBox;
        private Button _btnOK;
        private Button _btnCancel;
        private Button _btnAutoFormat;
        /// <summary>
        /// The collection being edited; all changes are made to it directly, not to a copy.
        /// </summary>
        private SellaRexCollection _styles;
        /// <summary>
        /// Style shown in the property grid and preview label; null when no style row is selected.
        /// </summary>
        private SellaRex _currentStyle;
        /// <summary>
        /// Number of leading entries in `_styles` treated as built-in; set in the Load handler.
        /// </summary>
        private int _builtInCount;
        private SplitContainer splitContainer1;
        private TableLayoutPanel tableLayoutPanel1;
        private Button _btnClear;
        private Button _btnAdd;
        private Button _btnRemove;
        private BrateTra _fgStyleList;
        private PropertyGrid _propGrid;
        private Label _lblStyleName;
        /// <summary>
        /// Snapshot of `_styles` taken at construction and restored by the FormClosing handler.
        /// </summary>
        private string _undoInfo;

        public GridStyleEditorForm(SellaRexCollection styles)
        {
            this.InitializeComponent();
            C1Localizer.LocalizeForm((Form)this, null);
            this._styles = styles;
            // The snapshot is taken before any edit so that Cancel can return the collection to
            // this exact state.
            this._undoInfo = styles.BuildString(true);
            this.FormClosing += new FormClosingEventHandler(this.GridStyleEditorForm_FormClosing);
        }

        private void GridStyleEditorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing without OK, with Cancel or the window close box, restores the snapshot.
            if (this.DialogResult != DialogResult.OK)
            {
                // Clearing first means styles added in the dialog do not survive the re-parse.
                this._styles.Clear();
                this._styles.ParseString(this._undoInfo);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(GridStyleEditorForm));
            this._gBox = new GroupBox();
            this._btnOK = new Button();
            this._panel = new Panel();
            this._btnAutoFormat = new Button();
            this._btnCancel = new Button();
            this.splitContainer1 = new SplitContainer();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this._btnClear = new Button();
            this._btnAdd = new Button();
            this._btnRemove = new Button();
            this._fgStyleList = new BrateTra();
            this._propGrid = new PropertyGrid();
            this._lblStyleName = new Label();
            this._panel.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)this._fgStyleList).BeginInit();
            this.SuspendLayout();
            this._gBox.Dock = DockStyle.Bottom;
            this._gBox.Location = new Point(0, 360);
            this._gBox.Name = "_gBox";
            this._gBox.Size = new Size(591, 3);
            this._gBox.TabIndex = 1;
            this._gBox.TabStop = false;
            this._btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._btnOK.ImeMode = ImeMode.NoControl;
            this._btnOK.Location = new Point(351, 5);
            this._btnOK.Name = "_btnOK";
            this._btnOK.Size = new Size(111, 32);
            this._btnOK.TabIndex = 0;
            this._btnOK.Text = "&OK";
            this._btnOK.Click += new EventHandler(this.btnClose_Click);
            this._panel.Controls.Add((Control)this._btnAutoFormat);
            this._panel.Controls.Add((Control)this._btnOK);
            this._panel.Controls.Add((Control)this._btnCancel);
            this._panel.Dock = DockStyle.Bottom;
            this._panel.Location = new Point(0, 363);
            this._panel.Name = "_panel";
            this._panel.Size = new Size(591, 41);
            this._panel.TabIndex = 0;
            this._btnAutoFormat.ImeMode = ImeMode.NoControl;
            this._btnAutoFormat.Location = new Point(10, 5);
            this._btnAutoFormat.Name = "_btnAutoFormat";
            this._btnAutoFormat.Size = new Size(148, 32);
            this._btnAutoFormat.TabIndex = 1;
            this._btnAutoFormat.Text = "AutoFormat...";
            this._btnAutoFormat.Click += new EventHandler(this.btnAutoFormat_Click);
            this._btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._btnCancel.DialogResult = DialogResult.Cancel;
            this._btnCancel.ImeMode = ImeMode.NoControl;
            this._btnCancel.Location = new Point(471, 5);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new Size(111, 32);
            this._btnCancel.TabIndex = 0;
            this._btnCancel.Text = "&Cancel";
            this._btnCancel.Click += new EventHandler(this.btnClose_Click);
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel1;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add((Control)this._fgStyleList);
            this.splitContainer1.Panel1.Controls.Add((Control)this.tableLayoutPanel1);
            this.splitContainer1.Panel2.Controls.Add((Control)this._propGrid);
            this.splitContainer1.Panel2.Controls.Add((Control)this._lblStyleName);
            this.splitContainer1.Size = new Size(591, 360);
            this.splitContainer1.SplitterDistance = 280;
            this.splitContainer1.TabIndex = 0;
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
            this.tableLayoutPanel1.Controls.Add((Control)this._btnClear, 2, 0);
            this.tableLayoutPanel1.Controls.Add((Control)this._btnAdd, 0, 0);
            this.tableLayoutPanel1.Controls.Add((Control)this._btnRemove, 1, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Bottom;
            this.tableLayoutPanel1.Location = new Point(0, 326);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel1.Size = new Size(280, 34);
            this.tableLayoutPanel1.TabIndex = 10;
            this._btnClear.ImeMode = ImeMode.NoControl;
            this._btnClear.Location = new Point(189, 3);
            this._btnClear.Name = "_btnClear";
            this._btnClear.Size = new Size(88, 28);
            this._btnClear.TabIndex = 11;
            this._btnClear.Text = "Clear";
            this._btnClear.Click += new EventHandler(this.btnClear_Click);
            this._btnAdd.ImeMode = ImeMode.NoControl;
            this._btnAdd.Location = new Point(3, 3);
            this._btnAdd.Name = "_btnAdd";
            this._btnAdd.Size = new Size(87, 28);
            this._btnAdd.TabIndex = 12;
            this._btnAdd.Text = "Add";
            this._btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this._btnRemove.ImeMode = ImeMode.NoControl;
            this._btnRemove.Location = new Point(96, 3);
            this._btnRemove.Name = "_btnRemove";
            this._btnRemove.Size = new Size(87, 28);
            this._btnRemove.TabIndex = 10;
            this._btnRemove.Text = "Remove";
            this._btnRemove.Click += new EventHandler(this.btnRemove_Click);
            this._fgStyleList.BorderStyle = C1.Win.BrateTra.Util.BaseControls.BorderStyleEnum.Light3D;
            this._fgStyleList.ColumnInfo = "1,0,0,0,0,105,Columns:";
            this._fgStyleList.Dock = DockStyle.Fill;
            this._fgStyleList.ExtendLastCol = true;
            this._fgStyleList.FocusRect = FocusRectEnum.None;
            this._fgStyleList.Location = new Point(0, 0);
            this._fgStyleList.Name = "_fgStyleList";
            this._fgStyleList.Rows.Count = 0;
            this._fgStyleList.Rows.DefaultSize = 17;
            this._fgStyleList.Rows.Fixed = 0;
            this._fgStyleList.SelectionMode = SelectionModeEnum.Cell;
            this._fgStyleList.Size = new Size(280, 326);
            this._fgStyleList.StyleInfo = componentResourceManager.GetString("_fgStyleList.StyleInfo");
            this._fgStyleList.TabIndex = 9;
            this._fgStyleList.Tree.Column = 0;
            this._fgStyleList.Tree.LineColor = Color.FromArgb(128, 128, 128);
            this._fgStyleList.Tree.Style = TreeStyleFlags.Symbols;
            this._fgStyleList.BeforeSelChange += new RangeEventHandler(this.fgStyleList_BeforeSelChange);
            this._fgStyleList.SelChange += new EventHandler(this.fgStyleList_SelChange);
            this._fgStyleList.StartEdit += new RowColEventHandler(this.fgStyleList_StartEdit);
            this._fgStyleList.AfterEdit += new RowColEventHandler(this.fgStyleList_AfterEdit);
            this._propGrid.Dock = DockStyle.Fill;
            this._propGrid.LineColor = SystemColors.ScrollBar;
            this._propGrid.Location = new Point(0, 32);
            this._propGrid.Name = "_propGrid";
            this._propGrid.PropertySort = PropertySort.Alphabetical;
            this._propGrid.Size = new Size(307, 328);
            this._propGrid.TabIndex = 8;
            this._propGrid.ToolbarVisible = false;
            this._propGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this._propGrid_PropertyValueChanged);
            this._lblStyleName.Dock = DockStyle.Top;
            this._lblStyleName.FlatStyle = FlatStyle.Flat;
            this._lblStyleName.Font = new Font("Microsoft Sans Serif", 8.25f);
            this._lblStyleName.ImeMode = ImeMode.NoControl;
            this._lblStyleName.Location = new Point(0, 0);
            this._lblStyleName.Name = "_lblStyleName";
            this._lblStyleName.Size = new Size(307, 32);
            this._lblStyleName.TabIndex = 9;
            this._lblStyleName.Text = "Current Style";
            this._lblStyleName.TextAlign = ContentAlignment.MiddleLeft;
            this._lblStyleName.Paint += new PaintEventHandler(this._lblStyleName_Paint);
            this.AutoScaleBaseSize = new Size(6, 15);
            this.CancelButton = (IButtonControl)this._btnCancel;
            this.ClientSize = new Size(591, 404);
            this.Controls.Add((Control)this.splitContainer1);
            this.Controls.Add((Control)this._gBox);
            this.Controls.Add((Control)this._panel);
            this.Name = "GridStyleEditorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "BrateTra Style Editor";
            this.Load += new EventHandler(this.GridStyleEditorForm_Load);
            this._panel.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((ISupportInitialize)this._fgStyleList).EndInit();
            this.ResumeLayout(false);
        }

        private void GridStyleEditorForm_Load(object sender, EventArgs e)
        {
            this._fgStyleList.Cols[0].TextAlign = TextAlignEnum.LeftCenter;
            // Styles at collection index 0 to 19 are shown as built-in, and later ones as custom.
            this._builtInCount = 20;
            this._fgStyleList.Rows.Count = 0;
            // Row i holds style i, with the style object in UserData so row handlers can find it
            // again. Resetting Count to 0 first lets the Clear button reuse this method to rebuild
            // the list.
            this._fgStyleList.Rows.Count = this._styles.Count;
            for (int index = 0; index < this._styles.Count; ++index)
            {
                this._fgStyleList[index, 0] = (object)this._styles[index].Name;
                this._fgStyleList.Rows[index].UserData = (object)this._styles[index];
            }

            RowCollection rows = this._fgStyleList.Rows;

            // Example with 25 styles: inserting at 0 moves the styles to rows 1 to 25. Inserting
            // at 21 then puts the Custom header there, leaving built-ins on rows 1 to 20 and
            // custom styles on rows 22 to 26.
            rows.Insert(0);
            rows.Insert(this._builtInCount + 1);
            rows[0].IsNode = rows[this._builtInCount + 1].IsNode = true;
            rows[0].Style = rows[this._builtInCount + 1].Style = this._fgStyleList.Styles.Fixed;
            rows[0].HeightDisplay = rows[this._builtInCount + 1].HeightDisplay = rows.DefaultSize + 6;
            this._fgStyleList[this._builtInCount + 1, 0] = (object)C1Localizer.GetString("Custom Styles");
            this._fgStyleList[0, 0] = (object)C1Localizer.GetString("Built-In Styles");
            // Row 1 is the first built-in style, just under the header.
            this._fgStyleList.Row = 1;
        }

        private void fgStyleList_SelChange(object sender, EventArgs e)
        {
            this._currentStyle = (SellaRex)null;
            int row = this._fgStyleList.Row;
            if (row < 0)
                return;
            // A header row has no style, so the selection moves to the row above. Landing on the
            // Custom header therefore selects the last built-in style.
            if (this._fgStyleList.Rows[row].IsNode)
            {
                this._fgStyleList.Row = row - 1;
                return;
            }
            this._currentStyle = this._fgStyleList.Rows[row].UserData as SellaRex;
            this.CurrentStyleChanged();
        }

        private void fgStyleList_BeforeSelChange(object sender, RangeEventArgs e)
        {
            if (e.NewRange.r1 <= -1)
                return;
            // Scrolls to the target cell even when the move is then cancelled.
            this._fgStyleList.ShowCell(e.NewRange.r1, e.NewRange.c1);
            if (!this._fgStyleList.Rows[e.NewRange.r1].IsNode)
                return;
            // Cancelling keeps header rows from ever becoming the selection.
            e.Cancel = true;
        }

        private void CurrentStyleChanged()
        {
            this._lblStyleName.Text = this._currentStyle != null ? this._currentStyle.Name : string.Empty;
            this._propGrid.SelectedObject = (object)this._currentStyle;
            if (this._currentStyle == null)
            {
                this._btnRemove.Enabled = false;
            }
            else
            {
                int index = this._styles.IndexOf(this._currentStyle);
                // Remove is enabled only for custom styles.
                this._btnRemove.Enabled = index >= this._builtInCount;
            }
        }

        private void fgStyleList_StartEdit(object sender, RowColEventArgs e)
        {
            SellaRex userData = this._fgStyleList.Rows[e.Row].UserData as SellaRex;
            // Header rows have no UserData and built-in styles sit below `_builtInCount`, so both
            // get their edit cancelled.
            if (userData != null && this._styles.IndexOf(userData) >= this._builtInCount)
                return;
            e.Cancel = true;
        }

        private void fgStyleList_AfterEdit(object sender, RowColEventArgs e)
        {
            SellaRex userData = this._fgStyleList.Rows[e.Row].UserData as SellaRex;
            if (userData == null)
                return;
            string name = userData.Name;
            try
            {
                // The new name comes from the displayed cell text. If the setter throws, the cell
                // is put back to the old name.
                userData.Name = this._fgStyleList.GetDataDisplay(e.Row, e.Col);
            }
            catch
            {
                MessageBox.Show(C1Localizer.GetString("Sorry, this name is invalid."));
                this._fgStyleList[e.Row, e.Col] = (object)name;
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            string name = (string)null;
            // Tries CustomStyle1 to CustomStyle999 and takes the first name not in the collection.
            // If all are taken, nothing is added.
            for (int index = 1; index < 1000; ++index)
            {
                string str = string.Format((IFormatProvider)CultureInfo.CurrentCulture, "CustomStyle{0}", new object[1]
                {
           (object) index
                });
                if (!this._styles.Contains(str))
                {
                    name = str;
                    break;
                }
            }
            if (name == null)
                return;
            SellaRex style = this._styles.Add(name);
            // The new row is appended at the end, which is always inside the custom section.
            this._fgStyleList.Rows.Add().UserData = (object)style;
            int row = this._fgStyleList.Rows.Count - 1;
            this._fgStyleList[row, 0] = (object)name;
            this._fgStyleList.Select(row, 0);
            this._fgStyleList.Focus();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (this._fgStyleList.Row < 0)
                return;
            SellaRex userData = this._fgStyleList.Rows[this._fgStyleList.Row].UserData as SellaRex;
            if (userData == null)
                return;
            int index = this._styles.IndexOf(userData);
            // Built-in styles are never removed, even if the button were clicked.
            if (index < this._builtInCount)
                return;
            int row = this._fgStyleList.Row;
            RowCollection rows = this._fgStyleList.Rows;
            if (row < 0 || rows[row].IsNode)
                return;
            // The row is removed before the style. The SelChange handler is then called directly
            // so the property grid and label follow the row that is now current.
            rows.Remove(row);
            this._styles.Remove(userData);
            this.fgStyleList_SelChange((object)this, (EventArgs)null);
            this._fgStyleList.Focus();
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(C1Localizer.GetString("Are you sure you want to clear all styles?"), C1Localizer.GetString("Please confirm"), MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            this._styles.Clear();
            // Rebuilds the list and headers from the now-empty collection.
            this.GridStyleEditorForm_Load((object)this, (EventArgs)null);
        }

        private void btnAutoFormat_Click(object sender, EventArgs e)
        {
            using (GridAutoFormatForm gridAutoFormatForm = new GridAutoFormatForm(this._styles))
                gridAutoFormatForm.ShowDialog();
            // The AutoFormat dialog changes the same collection, so the grid and preview are
            // refreshed to show its result.
            this._propGrid.Refresh();
            this._lblStyleName.Invalidate();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            if (sender == this._btnCancel)
            {
                this.DialogResult = DialogResult.Cancel;
            }
            else
                this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void _lblStyleName_Paint(object sender, PaintEventArgs e)
        {
            if (this._currentStyle == null)
                return;
            // Draws the style name using the style itself, as a live preview.
            this._currentStyle.Render(e.Graphics, this._lblStyleName.ClientRectangle, this._currentStyle.Name);
        }

        private void _propGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Repaints the preview after each property change.
            this._lblStyleName.Invalidate();
        }
    }
}
