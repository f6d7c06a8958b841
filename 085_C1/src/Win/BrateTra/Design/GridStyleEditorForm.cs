/*
 * Modal editor for a SellaRexCollection: a BrateTra grid lists the styles under two header node
 * rows, the property grid edits the selected style, and a label paints a preview of it. Each grid
 * row carries its SellaRex in UserData, so handlers reach the style without mapping row numbers to
 * collection indexes. Styles whose collection index is below _minUser count as built-in and cannot
 * be renamed or removed. Edits change the collection directly; the constructor saves it as a
 * string, and Cancel rebuilds the collection from that string.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Security.Permissions;
using C1.Util.Localization;

namespace C1.Win.BrateTra.Design
{
	internal class GridStyleEditorForm : System.Windows.Forms.Form
	{
		#region Variables
		private System.Windows.Forms.Panel _panel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox _gBox;
		private System.Windows.Forms.Button _btnAdd;
		private System.Windows.Forms.Button _btnRemove;
		private System.Windows.Forms.Button _btnClear;
		private System.Windows.Forms.Button _btnAutoFormat;
		private System.Windows.Forms.Label _lblStyleName;
		private System.Windows.Forms.PropertyGrid _propGrid;
		private BrateTra _fgStyleList;
		private SellaRexCollection _cscStyles;
		private SellaRex _csCurrent;
		/// <summary>
		/// Collection index where custom styles start; Load sets it to 20.
		/// </summary>
		private int _minUser;
		/// <summary>
		/// Snapshot from BuildString(true) that Cancel parses back into the collection.
		/// </summary>
		private string _original;
		#endregion

		#region Constructor
		public GridStyleEditorForm(SellaRexCollection A_0)
		{
			InitializeComponent();

            C1.Util.Localization.Localizer.ff(this, null);
			_cscStyles = A_0;
			_original = A_0.BuildString(true);
		}
		#endregion

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
            this._btnClear = new System.Windows.Forms.Button();
            this._gBox = new System.Windows.Forms.GroupBox();
            this.btnOK = new System.Windows.Forms.Button();
            this._lblStyleName = new System.Windows.Forms.Label();
            this._btnRemove = new System.Windows.Forms.Button();
            this._propGrid = new System.Windows.Forms.PropertyGrid();
            this._panel = new System.Windows.Forms.Panel();
            this._btnAutoFormat = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this._fgStyleList = new C1.Win.BrateTra.BrateTra();
            this._btnAdd = new System.Windows.Forms.Button();
            this._panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._fgStyleList)).BeginInit();
            this.SuspendLayout();
            // 
            // _btnClear
            // 
            this._btnClear.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._btnClear.Location = new System.Drawing.Point(167, 332);
            this._btnClear.Name = "_btnClear";
            this._btnClear.Size = new System.Drawing.Size(75, 24);
            this._btnClear.TabIndex = 4;
            this._btnClear.Text = "Clear";
            this._btnClear.Click += new System.EventHandler(this._btnClear_Click);
            // 
            // _gBox
            // 
            this._gBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._gBox.Location = new System.Drawing.Point(0, 366);
            this._gBox.Name = "_gBox";
            this._gBox.Size = new System.Drawing.Size(506, 2);
            this._gBox.TabIndex = 1;
            this._gBox.TabStop = false;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnOK.Location = new System.Drawing.Point(306, 4);
            this.btnOK.Name = "_btnOK";
            this.btnOK.Size = new System.Drawing.Size(92, 28);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // _lblStyleName
            // 
            this._lblStyleName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)); 
            this._lblStyleName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._lblStyleName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._lblStyleName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._lblStyleName.Location = new System.Drawing.Point(252, 4);
            this._lblStyleName.Name = "_lblStyleName";
            this._lblStyleName.Size = new System.Drawing.Size(245, 28);
            this._lblStyleName.TabIndex = 7;
            this._lblStyleName.Text = "Current Style";
            this._lblStyleName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._lblStyleName.Paint += new System.Windows.Forms.PaintEventHandler(this._lblStyleName_Paint);
            // 
            // _btnRemove
            // 
            this._btnRemove.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._btnRemove.Location = new System.Drawing.Point(86, 332);
            this._btnRemove.Name = "_btnRemove";
            this._btnRemove.Size = new System.Drawing.Size(75, 24);
            this._btnRemove.TabIndex = 4;
            this._btnRemove.Text = "Remove";
            this._btnRemove.Click += new System.EventHandler(this._btnRemove_Click);
            // 
            // _propGrid
            // 
            this._propGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._propGrid.CommandsVisibleIfAvailable = true;
            this._propGrid.LargeButtons = false;
            this._propGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            this._propGrid.Location = new System.Drawing.Point(252, 36);
            this._propGrid.Name = "_propGrid";
            this._propGrid.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this._propGrid.Size = new System.Drawing.Size(245, 320);
            this._propGrid.TabIndex = 6;
            this._propGrid.Text = "_propGrid";
            this._propGrid.ToolbarVisible = false;
            this._propGrid.ViewBackColor = System.Drawing.SystemColors.Window;
            this._propGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
            this._propGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this._propGrid_PropertyValueChanged);
            // 
            // _panel
            // 
            this._panel.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                 this._btnAutoFormat,
                                                                                 this.btnOK,
                                                                                 this.btnCancel});
            this._panel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panel.Location = new System.Drawing.Point(0, 368);
            this._panel.Name = "_panel";
            this._panel.Size = new System.Drawing.Size(506, 36);
            this._panel.TabIndex = 0;
            // 
            // _btnAutoFormat
            // 
            this._btnAutoFormat.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._btnAutoFormat.Location = new System.Drawing.Point(8, 4);
            this._btnAutoFormat.Name = "_btnAutoFormat";
            this._btnAutoFormat.Size = new System.Drawing.Size(234, 28);
            this._btnAutoFormat.TabIndex = 1;
            this._btnAutoFormat.Text = "AutoFormat...";
            this._btnAutoFormat.Click += new System.EventHandler(this._btnAutoFormat_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCancel.Location = new System.Drawing.Point(406, 4);
            this.btnCancel.Name = "_btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(92, 28);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // _fgStyleList
            // 
            this._fgStyleList.BorderStyle = C1.Win.BrateTra.Util.BaseControls.BorderStyleEnum.Light3D;
            this._fgStyleList.ColumnInfo = "1,0,0,0,0,80,Columns:";
            this._fgStyleList.ExtendLastCol = true;
            this._fgStyleList.FocusRect = C1.Win.BrateTra.FocusRectEnum.None;
            this._fgStyleList.Location = new System.Drawing.Point(5, 4);
            this._fgStyleList.Name = "_fgStyleList";
            this._fgStyleList.Rows.Count = 0;
            this._fgStyleList.Rows.DefaultSize = 17;
            this._fgStyleList.Rows.Fixed = 0;
            this._fgStyleList.SelectionMode = C1.Win.BrateTra.SelectionModeEnum.Cell;
            this._fgStyleList.Size = new System.Drawing.Size(236, 324);
            this._fgStyleList.StyleInfo = "Normal{Font:Microsoft Sans Serif, 8.25pt;Border:None,1,Black,Both;}\tAlternate{}" +
                "\tFixed{Font:Microsoft Sans Serif, 8.25pt, style=Bold;BackColor:Control;ForeColor:" +
                "ControlText;Border:Flat,1,ControlDark,Both;}\tHighlight{BackColor:Highlight;Fore" +
                "Color:HighlightText;}\tFocus{}\tEditor{}\tSearch{BackColor:Highlight;ForeColor:Hi" +
                "ghlightText;}\tFrozen{BackColor:LightBlue;}\tNewRow{}\tEmptyArea{BackColor:AppWork" +
                "space;Border:Flat,1,ControlDarkDark,Both;}\tSelectedColumnHeader{}\tSelectedRowHe" +
                "ader{}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:Control" +
                ";ForeColor:ControlText;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;}\tS" +
                "ubtotal2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:Control" +
                "DarkDark;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:White;}" +
                "\tSubtotal5{BackColor:ControlDarkDark;ForeColor:White;}\t";
            this._fgStyleList.TabIndex = 5;
            this._fgStyleList.Tree.Column = 0;
            this._fgStyleList.Tree.LineColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
            this._fgStyleList.Tree.Style = C1.Win.BrateTra.TreeStyleFlags.Symbols;
            this._fgStyleList.AfterEdit += new C1.Win.BrateTra.RowColEventHandler(this._fgStyleList_AfterEdit);
            this._fgStyleList.SelChange += new System.EventHandler(this._fgStyleList_SelChange);
            this._fgStyleList.BeforeSelChange += new C1.Win.BrateTra.RangeEventHandler(this._fgStyleList_BeforeSelChange);
            this._fgStyleList.StartEdit += new C1.Win.BrateTra.RowColEventHandler(this._fgStyleList_StartEdit);
            // 
            // _btnAdd
            // 
            this._btnAdd.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._btnAdd.Location = new System.Drawing.Point(5, 332);
            this._btnAdd.Name = "_btnAdd";
            this._btnAdd.Size = new System.Drawing.Size(75, 24);
            this._btnAdd.TabIndex = 4;
            this._btnAdd.Text = "Add";
            this._btnAdd.Click += new System.EventHandler(this._btnAdd_Click);
            // 
            // GridStyleEditorForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(506, 404);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this._lblStyleName,
                                                                          this._propGrid,
                                                                          this._fgStyleList,
                                                                          this._btnAdd,
                                                                          this._gBox,
                                                                          this._panel,
                                                                          this._btnRemove,
                                                                          this._btnClear});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "GridStyleEditorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BrateTra Style Editor";
            this.Load += new System.EventHandler(this.GridStyleEditorForm_Load);
            this._panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._fgStyleList)).EndInit();
            this.ResumeLayout(false);
        }
		#endregion

		#region Events
		#region control's
		private void GridStyleEditorForm_Load(object sender, System.EventArgs e)
		{
			_fgStyleList.Cols[0].TextAlign = TextAlignEnum.LeftCenter;
			// number of built-in styles
			_minUser = 20;

			// fill grid
			_fgStyleList.Rows.Count = 0;
			// Row i first holds style i; the two header inserts below then shift these rows.
			_fgStyleList.Rows.Count = _cscStyles.Count;
			for (int i = 0; i < _cscStyles.Count; i++)
			{
				_fgStyleList[i, 0] = _cscStyles[i].Name;
				_fgStyleList.Rows[i].UserData = _cscStyles[i];
			}

			// node rows (groups)
			RowCollection rows = _fgStyleList.Rows;
			int r = _minUser + 1;
			// After this insert, style i sits on row i+1, so style 20 (the first custom one) is on
			// row 21.
			rows.Insert(0);  // built in styles
			// Inserting at row 21 puts the Custom Styles header between style 19 (row 20) and
			// style 20, which moves to row 22.
			rows.Insert(r);  // user styles
			rows[0].IsNode  = rows[r].IsNode = true;
			rows[0].Style  = rows[r].Style = _fgStyleList.Styles.Fixed;
			rows[0].HeightDisplay = rows[r].HeightDisplay = rows.DefaultSize + 6;

			_fgStyleList[r, 0] = Localizer.a("Custom Styles");
			_fgStyleList[0, 0] = Localizer.a("Built-In Styles");

			// start with first style
			_fgStyleList_SelChange(this, null);
		}

        private void _fgStyleList_SelChange(object sender, System.EventArgs e)
		{
			// select current style
			_csCurrent = null;
			int r = _fgStyleList.Row;
			if (r < 0)
				return;
			// A header row is never shown; selection moves to the row above, so the Custom Styles
			// header lands on the last built-in style.
			if (_fgStyleList.Rows[r].IsNode)
			{
				_fgStyleList.Row = r - 1;
				return;
			}
			_csCurrent = _fgStyleList.Rows[r].UserData as SellaRex;
			SelectCurrentStyle();
		}
		private void _fgStyleList_BeforeSelChange(object sender, C1.Win.BrateTra.RangeEventArgs e)
		{
			if (e.NewRange.r1 < 0)
				return;
			// Scrolls the target into view before a header target is refused, so header rows stay
			// visible but cannot be selected.
			_fgStyleList.ShowCell(e.NewRange.r1, e.NewRange.c1);
			if (_fgStyleList.Rows[e.NewRange.r1].IsNode)
				e.Cancel = true;
		}
		private void SelectCurrentStyle()
		{
			this._lblStyleName.Text = (_csCurrent != null) ? _csCurrent.Name : string.Empty;
			this._propGrid.SelectedObject = _csCurrent;
			if (_csCurrent == null)
			{
				_btnRemove.Enabled = false;
				return;
			}
			int n = _cscStyles.IndexOf(_csCurrent);
			// For example, the first custom style has index 20 and enables Remove, while index 19
			// does not.
			_btnRemove.Enabled = (n >= _minUser);
		}
		private void _fgStyleList_StartEdit(object sender, C1.Win.BrateTra.RowColEventArgs e)
		{
			// cancel editing builtin styles
			SellaRex cs = _fgStyleList.Rows[e.Row].UserData as SellaRex;
			// Header rows carry no style, so they are refused along with built-ins.
			if (cs == null || _cscStyles.IndexOf(cs) < _minUser)
				e.Cancel = true;
		}
		private void _fgStyleList_AfterEdit(object sender, C1.Win.BrateTra.RowColEventArgs e)
		{
			// update current style's name
			SellaRex cs = _fgStyleList.Rows[e.Row].UserData as SellaRex;
			if (cs == null)
				return;

			// validate/update name
			string name = cs.Name;
			// The old name is kept so the cell can be reset if the name setter throws.
			try
			{
				cs.Name = _fgStyleList.GetDataDisplay(e.Row, e.Col);
			}
			catch
			{
				MessageBox.Show(Localizer.a("Sorry, this name is invalid."));
				_fgStyleList[e.Row, e.Col] = name;
			}
		}
        private void _btnAdd_Click(object sender, System.EventArgs e)
		{
			// find a name not in use
			string name = null;
			// Takes the first free name from CustomStyle1 to CustomStyle999; if all are taken,
			// nothing is added.
			for (int i = 1; i < 1000; i++)
			{
                string sTmp = string.Format(System.Globalization.CultureInfo.CurrentCulture, "CustomStyle{0}", i);
                if (!_cscStyles.Contains(sTmp))
				{
                    name = sTmp;
					break;
				}
			}
			if (name == null)
				return;

			// add style to the collection
			SellaRex cs = _cscStyles.Add(name);

			// and bind it to the new row
			Row r = _fgStyleList.Rows.Add();
			r.UserData = cs;

			// select the new style
			int n = _fgStyleList.Rows.Count - 1;
			// The new row is appended last, under the Custom Styles header, so n is its row index.
			_fgStyleList[n, 0] = name;
			_fgStyleList.Select(n, 0);
			_fgStyleList.Focus();
		}

        private void _btnRemove_Click(object sender, System.EventArgs e)
		{
			// get style and row
			if (_fgStyleList.Row < 0)
				return;
			SellaRex cs = _fgStyleList.Rows[_fgStyleList.Row].UserData as SellaRex;
			// Row is tested for a negative value before Rows[Row] is read; the style check runs
			// before the header row check.
			if (cs == null || _cscStyles.IndexOf(cs) < _minUser)
				return;
			int r = _fgStyleList.Row;
			RowCollection rows = _fgStyleList.Rows;
			if (r < 0 || rows[r].IsNode)
				return;

			// remove row/style
			rows.Remove(r);
			// The row and the style are both removed so the grid and the collection stay in step.
			_cscStyles.Remove(cs);

			// update
			_fgStyleList_SelChange(this, null);
			_fgStyleList.Focus();
		}

		private void _btnClear_Click(object sender, System.EventArgs e)
		{
			// clear styles
            System.Windows.Forms.DialogResult dr = MessageBox.Show(
                Localizer.a("Are you sure you want to clear all styles?"),
                Localizer.a("Please confirm"),
                MessageBoxButtons.YesNo);
            if (dr != System.Windows.Forms.DialogResult.Yes)
                return;

			_cscStyles.Clear();
			// Load resets the row count first, so rerunning it rebuilds the grid, headers
			// included, from the now-empty collection.
			GridStyleEditorForm_Load(this, null);
		}
		private void _btnAutoFormat_Click(object sender, System.EventArgs e)
		{
			// show auto-format dialog
			GridAutoFormatForm af = new GridAutoFormatForm(_cscStyles);
			// The dialog works on the same collection, so the property grid and the preview are
			// refreshed afterwards to show any change.
			af.ShowDialog();

			// update
			_propGrid.Refresh();
			_lblStyleName.Invalidate();
		}
        private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Handles both buttons; Cancel replaces the collection's contents with the snapshot
			// taken in the constructor, undoing adds, removes, renames and property edits.
			if (sender == btnCancel)
			{
				DialogResult = DialogResult.Cancel;
				_cscStyles.Clear();
				_cscStyles.ParseString(_original);
			}
			else
				DialogResult = DialogResult.OK;
			Close();
		}
		#endregion

		#region extra controls
		private void _lblStyleName_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// render current style on label
			if (_csCurrent != null)
				_csCurrent.Render(e.Graphics, _lblStyleName.ClientRectangle, _csCurrent.Name);
		}
		private void _propGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// Repaints the preview after each property edit.
			_lblStyleName.Invalidate();
		}
		#endregion
		#endregion
	}
}
