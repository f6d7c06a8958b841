/*
 * A modal editor for a SellaRexCollection. The left grid lists the styles under two header rows,
 * the property grid edits the selected style, and the label draws a preview of it. Load fills the
 * grid and treats the first 23 collection entries as built-in styles, which cannot be renamed or
 * removed. Every selection change goes through CurrentStyleChanged, which keeps the label,
 * property grid and Remove button in step. Edits are made directly on the collection; Cancel drops
 * styles added in this session and re-parses the string snapshot taken in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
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
        private SellaRexCollection _styles;
        /// <summary>
        /// Styles created by Add during this session; Cancel removes them before restoring the
        /// snapshot.
        /// </summary>
        private List<SellaRex> _justAdded;
        private SellaRex _currentStyle;
        /// <summary>
        /// Collection indices below this count are built-in styles; StartEdit, CurrentStyleChanged
        /// and btnRemove_Click all compare against it.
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
		/// Snapshot from BuildString(true), re-parsed by ParseString when the dialog is cancelled.
		/// </summary>
		private string _undoInfo;

		public GridStyleEditorForm()
		{
			InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, typeof(GridStyleEditorForm));
		}

        public GridStyleEditorForm(SellaRexCollection styles)
            : this()
        {
            _styles = styles;
            _justAdded = new List<SellaRex>();
            // Taken before the dialog can change anything, so Cancel has a state to return to.
            _undoInfo = styles.BuildString(true);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridStyleEditorForm));
            this._gBox = new System.Windows.Forms.GroupBox();
            this._btnOK = new System.Windows.Forms.Button();
            this._panel = new System.Windows.Forms.Panel();
            this._btnAutoFormat = new System.Windows.Forms.Button();
            this._btnCancel = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._btnClear = new System.Windows.Forms.Button();
            this._btnAdd = new System.Windows.Forms.Button();
            this._btnRemove = new System.Windows.Forms.Button();
            this._fgStyleList = new C1.Win.BrateTra.BrateTra();
            this._propGrid = new System.Windows.Forms.PropertyGrid();
            this._lblStyleName = new System.Windows.Forms.Label();
            this._panel.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._fgStyleList)).BeginInit();
            this.SuspendLayout();
            // 
            // _gBox
            // 
            this._gBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._gBox.Location = new System.Drawing.Point(0, 360);
            this._gBox.Name = "_gBox";
            this._gBox.Size = new System.Drawing.Size(591, 3);
            this._gBox.TabIndex = 1;
            this._gBox.TabStop = false;
            // 
            // _btnOK
            // 
            this._btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._btnOK.Location = new System.Drawing.Point(351, 5);
            this._btnOK.Name = "_btnOK";
            this._btnOK.Size = new System.Drawing.Size(111, 32);
            this._btnOK.TabIndex = 0;
            this._btnOK.Text = "&OK";
            this._btnOK.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // _panel
            // 
            this._panel.Controls.Add(this._btnAutoFormat);
            this._panel.Controls.Add(this._btnOK);
            this._panel.Controls.Add(this._btnCancel);
            this._panel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panel.Location = new System.Drawing.Point(0, 363);
            this._panel.Name = "_panel";
            this._panel.Size = new System.Drawing.Size(591, 41);
            this._panel.TabIndex = 0;
            // 
            // _btnAutoFormat
            // 
            this._btnAutoFormat.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._btnAutoFormat.Location = new System.Drawing.Point(10, 5);
            this._btnAutoFormat.Name = "_btnAutoFormat";
            this._btnAutoFormat.Size = new System.Drawing.Size(148, 32);
            this._btnAutoFormat.TabIndex = 1;
            this._btnAutoFormat.Text = "AutoFormat...";
            this._btnAutoFormat.Click += new System.EventHandler(this.btnAutoFormat_Click);
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._btnCancel.Location = new System.Drawing.Point(471, 5);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(111, 32);
            this._btnCancel.TabIndex = 0;
            this._btnCancel.Text = "&Cancel";
            this._btnCancel.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this._fgStyleList);
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this._propGrid);
            this.splitContainer1.Panel2.Controls.Add(this._lblStyleName);
            this.splitContainer1.Size = new System.Drawing.Size(591, 360);
            this.splitContainer1.SplitterDistance = 280;
            this.splitContainer1.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Controls.Add(this._btnClear, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this._btnAdd, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._btnRemove, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 326);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(280, 34);
            this.tableLayoutPanel1.TabIndex = 10;
            // 
            // _btnClear
            // 
            this._btnClear.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._btnClear.Location = new System.Drawing.Point(189, 3);
            this._btnClear.Name = "_btnClear";
            this._btnClear.Size = new System.Drawing.Size(88, 28);
            this._btnClear.TabIndex = 11;
            this._btnClear.Text = "Clear";
            this._btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // _btnAdd
            // 
            this._btnAdd.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._btnAdd.Location = new System.Drawing.Point(3, 3);
            this._btnAdd.Name = "_btnAdd";
            this._btnAdd.Size = new System.Drawing.Size(87, 28);
            this._btnAdd.TabIndex = 12;
            this._btnAdd.Text = "Add";
            this._btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // _btnRemove
            // 
            this._btnRemove.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._btnRemove.Location = new System.Drawing.Point(96, 3);
            this._btnRemove.Name = "_btnRemove";
            this._btnRemove.Size = new System.Drawing.Size(87, 28);
            this._btnRemove.TabIndex = 10;
            this._btnRemove.Text = "Remove";
            this._btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // _fgStyleList
            // 
            this._fgStyleList.BorderStyle = C1.Win.BrateTra.Util.BaseControls.BorderStyleEnum.Light3D;
            this._fgStyleList.ColumnInfo = "1,0,0,0,0,105,Columns:";
            this._fgStyleList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._fgStyleList.ExtendLastCol = true;
            this._fgStyleList.FocusRect = C1.Win.BrateTra.FocusRectEnum.None;
            this._fgStyleList.Location = new System.Drawing.Point(0, 0);
            this._fgStyleList.Name = "_fgStyleList";
            this._fgStyleList.Rows.Count = 0;
            this._fgStyleList.Rows.Fixed = 0;
            this._fgStyleList.SelectionMode = C1.Win.BrateTra.SelectionModeEnum.Cell;
            this._fgStyleList.Size = new System.Drawing.Size(280, 326);
            this._fgStyleList.StyleInfo = resources.GetString("_fgStyleList.StyleInfo");
            this._fgStyleList.TabIndex = 9;
            this._fgStyleList.Tree.Column = 0;
            this._fgStyleList.Tree.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this._fgStyleList.Tree.Style = C1.Win.BrateTra.TreeStyleFlags.Symbols;
            this._fgStyleList.BeforeSelChange += new C1.Win.BrateTra.RangeEventHandler(this.fgStyleList_BeforeSelChange);
            this._fgStyleList.SelChange += new System.EventHandler(this.fgStyleList_SelChange);
            this._fgStyleList.StartEdit += new C1.Win.BrateTra.RowColEventHandler(this.fgStyleList_StartEdit);
            this._fgStyleList.AfterEdit += new C1.Win.BrateTra.RowColEventHandler(this.fgStyleList_AfterEdit);
            // 
            // _propGrid
            // 
            this._propGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._propGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            this._propGrid.Location = new System.Drawing.Point(0, 32);
            this._propGrid.Name = "_propGrid";
            this._propGrid.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this._propGrid.Size = new System.Drawing.Size(307, 328);
            this._propGrid.TabIndex = 8;
            this._propGrid.ToolbarVisible = false;
            this._propGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this._propGrid_PropertyValueChanged);
            // 
            // _lblStyleName
            // 
            this._lblStyleName.Dock = System.Windows.Forms.DockStyle.Top;
            this._lblStyleName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._lblStyleName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._lblStyleName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._lblStyleName.Location = new System.Drawing.Point(0, 0);
            this._lblStyleName.Name = "_lblStyleName";
            this._lblStyleName.Size = new System.Drawing.Size(307, 32);
            this._lblStyleName.TabIndex = 9;
            this._lblStyleName.Text = "Current Style";
            this._lblStyleName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._lblStyleName.Paint += new System.Windows.Forms.PaintEventHandler(this._lblStyleName_Paint);
            // 
            // GridStyleEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.CancelButton = this._btnCancel;
            this.ClientSize = new System.Drawing.Size(591, 404);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this._gBox);
            this.Controls.Add(this._panel);
            this.Name = "GridStyleEditorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BrateTra Style Editor";
            this.Load += new System.EventHandler(this.GridStyleEditorForm_Load);
            this._panel.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._fgStyleList)).EndInit();
            this.ResumeLayout(false);
        }

        private void GridStyleEditorForm_Load(object sender, System.EventArgs e)
        {
            _fgStyleList.Cols[0].TextAlign = TextAlignEnum.LeftCenter;
            _builtInCount = 23;
            // Resetting to zero first discards old rows when btnClear_Click calls Load again.
            _fgStyleList.Rows.Count = 0;
            _fgStyleList.Rows.Count = _styles.Count;
            for (int i = 0; i < _styles.Count; i++)
            {
                _fgStyleList[i, 0] = _styles[i].Name;
                _fgStyleList.Rows[i].UserData = _styles[i];
            }

            // Grid row i holds style i at this point. Inserting a header at 0 shifts every style
            // down one row, so built-ins fill rows 1 to 23 and the second header lands at row 24
            // (23 + 1). Custom styles then start at row 25.
            RowCollection rows = _fgStyleList.Rows;
            int builtInNode = _builtInCount + 1;
            rows.Insert(0);
            rows.Insert(builtInNode);
            rows[0].IsNode = rows[builtInNode].IsNode = true;
            rows[0].Style = rows[builtInNode].Style = _fgStyleList.Styles.Fixed;
            // Header rows are drawn 6 pixels taller than the default row height, but only when a
            // positive default height is set.
            if (rows.DefaultSize > 0)
            {
                rows[0].HeightDisplay = rows[builtInNode].HeightDisplay = rows.DefaultSize + 6;
            }
            _fgStyleList[builtInNode, 0] = DesignStrings.CustomStyles;
            _fgStyleList[0, 0] = DesignStrings.BuiltInStyles;
            // Starts on row 1, the first built-in style, rather than on a header.
            _fgStyleList.Row = 1;
        }

        private void fgStyleList_SelChange(object sender, System.EventArgs e)
        {
            _currentStyle = null;
            int row = _fgStyleList.Row;
            if (row < 0)
            {
                return;
            }
            // If a header row still becomes current, selection moves to the row above it. For
            // example, from row 24 it moves to the last built-in style at row 23.
            if (_fgStyleList.Rows[row].IsNode)
            {
                _fgStyleList.Row = row - 1;
                return;
            }
            _currentStyle = _fgStyleList.Rows[row].UserData as SellaRex;
            CurrentStyleChanged();
        }

        private void fgStyleList_BeforeSelChange(object sender, RangeEventArgs e)
        {
            // Scrolls the target into view before the move onto a header is rejected.
            if (e.NewRange.r1 > -1)
            {
                _fgStyleList.ShowCell(e.NewRange.r1, e.NewRange.c1);
                if (_fgStyleList.Rows[e.NewRange.r1].IsNode)
                {
                    e.Cancel = true;
                }
            }
        }

        private void CurrentStyleChanged()
        {
            _lblStyleName.Text = _currentStyle != null ? _currentStyle.Name : string.Empty;
            _propGrid.SelectedObject = _currentStyle;
            if (_currentStyle == null)
            {
                _btnRemove.Enabled = false;
                return;
            }
            int styleIndex = _styles.IndexOf(_currentStyle);
            // Remove is enabled only for custom styles, at collection index 23 or above.
            _btnRemove.Enabled = styleIndex >= _builtInCount;
        }

        private void fgStyleList_StartEdit(object sender, RowColEventArgs e)
        {
            SellaRex style = _fgStyleList.Rows[e.Row].UserData as SellaRex;
            // Header rows carry no style, so this also blocks editing them.
            if (style == null || _styles.IndexOf(style) < _builtInCount)
            {
                e.Cancel = true;
            }
        }

        private void fgStyleList_AfterEdit(object sender, RowColEventArgs e)
        {
            SellaRex style = _fgStyleList.Rows[e.Row].UserData as SellaRex;
            if (style == null)
            {
                return;
            }

            string old = style.Name;
            // If the Name setter throws, the user is warned and the cell text goes back to the
            // previous name.
            try
            {
                style.Name = _fgStyleList.GetDataDisplay(e.Row, e.Col);
            }
            catch
            {
                MessageBox.Show(DesignStrings.Messages.InvalidName);
                _fgStyleList[e.Row, e.Col] = old;
            }
        }

        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            string name = null;
            // Uses the first free name among CustomStyle1 to CustomStyle999; if all are taken,
            // nothing is added.
            for (int i = 1; i < 1000; i++)
            {
                string tmpName = string.Format(System.Globalization.CultureInfo.CurrentCulture, "CustomStyle{0}", i);
                if (!_styles.Contains(tmpName))
                {
                    name = tmpName;
                    break;
                }
            }
            if (name == null)
            {
                return;
            }
            SellaRex style = _styles.Add(name);
            // New rows are appended at the end, which is under the custom-styles header.
            _fgStyleList.Rows.Add().UserData = style;
            int index = _fgStyleList.Rows.Count - 1;
            _fgStyleList[index, 0] = name;
            _fgStyleList.Select(index, 0);
            _fgStyleList.Focus();
            _justAdded.Add(style);
        }

        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            SellaRex style = _fgStyleList.Rows[_fgStyleList.Row].UserData as SellaRex;
            if (style == null || _styles.IndexOf(style) < _builtInCount)
            {
                return;
            }
            int r = _fgStyleList.Row;
            RowCollection rows = _fgStyleList.Rows;
            if (r < 0 || rows[r].IsNode)
            {
                return;
            }
            // The grid row is removed before the style, then SelChange is called directly to move
            // the editors to the new current row.
            rows.Remove(r);
            _styles.Remove(style);
            fgStyleList_SelChange(this, null);
            _fgStyleList.Focus();
        }

        private void btnClear_Click(object sender, System.EventArgs e)
        {
            if (MessageBox.Show(DesignStrings.Messages.ConfirmClearStyles, DesignStrings.Messages.PleaseConfirm, MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                _styles.Clear();
                // Reloading rebuilds both header rows and the list from the emptied collection.
                GridStyleEditorForm_Load(this, null);
            }
        }

        private void btnAutoFormat_Click(object sender, System.EventArgs e)
        {
            // The auto-format dialog works on the same collection, so the property grid and
            // preview are redrawn afterwards.
            using (GridAutoFormatForm frm = new GridAutoFormatForm(_styles))
            {
                frm.ShowDialog();
            }
            _propGrid.Refresh();
            _lblStyleName.Invalidate();
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            // OK and Cancel share this handler; the sender decides whether edits are kept.
            if (sender == _btnCancel)
            {
                DialogResult = DialogResult.Cancel;
                for (int i = 0; i < _justAdded.Count; ++i)
                {
                    _styles.Remove(_justAdded[i]);
                }
                // Added styles are removed first, then the snapshot is parsed back into the
                // collection.
                _styles.ParseString(_undoInfo);
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
            Close();
        }

        private void _lblStyleName_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (_currentStyle != null)
            {
                // Paints the current style's own rendering over the label, so property edits show
                // once the label is invalidated.
                _currentStyle.Render(e.Graphics, _lblStyleName.ClientRectangle, _currentStyle.Name, DrawColorMode.Color);
            }
        }

        private void _propGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            _lblStyleName.Invalidate();
        }
    }
}
