/*
 * A borderless popup form hosts the filter editor supplied by a column's filter state, places it
 * next to a grid cell, and applies or drops the filter when it closes. ShowEditor must run first:
 * it stores the grid, column index and state, adds the editor control above the bottom toolstrip,
 * sizes and positions the form, and shows it with the grid control as owner. Apply (the button or
 * Enter) validates the editor, lets it write its filter, and closes with OK. OnClosing then asks
 * the grid to apply the filter once and ends filter editing. Cancel, Escape, or losing activation
 * while the editor has no window of its own close the form without applying.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Grid.Editing;
using App.Drag;

namespace C1.Win.C1TrueDBGrid
{
    /// <summary>
    /// Базовая форма для редакторов фильтра.
    /// </summary>
    internal class FilterEditorForm : Form
    {
        #region fields
        /// <summary>
        ///  Состояние фильтра текущего столбца.
        /// </summary>
        private IFilterState _dgvList;
        /// <summary>
        ///  Текущий редактор.
        /// </summary>
        private IFilterEditor _editor;
        /// <summary>
        ///  Таблица, для которой открыт редактор.
        /// </summary>
        private IViewHost _grid;

        /// <summary>
        /// Makes sure DoSetFilter runs at most once per activation; OnActivated clears it again.
        /// </summary>
        private bool _applyFilter;
        private int _columnIndex;
        private const int EditorMargin = 4;
        #endregion fields

        // constructor
        public FilterEditorForm() : base()
        {
            InitializeComponent();
            base.KeyPreview = true;
        }

        #region internal methods
        /// <summary>
        /// Initializes the column's filter editor and displays the editor form.
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="columnIndex"></param>
        /// <param name="cellbounds"></param>
        /// <param name="dgvList"></param>
        /// <returns></returns>
        public DialogResult ShowEditor(IViewHost grid, int columnIndex, Rectangle cellbounds,
            IFilterState dgvList)
        {
            this.Font = grid.GetFont();
            Color backColor = grid.GetBackColor();
            // The grid color is copied only when it is fully opaque (alpha 255); otherwise the
            // form keeps its own background.
            if (backColor.A == 255)
                this.BackColor = backColor;
            this.RightToLeft = grid.GetRightToLeft();
            ControlBinder.ApplyStyle(this, grid.GetVisualStyle());
            _columnIndex = columnIndex;
            _grid = grid;
            _dgvList = dgvList;

            _editor = _dgvList.CurrentEditor;
            // With no current editor the method returns Cancel before adding or showing anything,
            // although the grid, column and state fields are already stored.
            if (_editor == null)
                return DialogResult.Cancel;
            _toolStrip.Font = this.Font;
            _editor.InitializeEditor(grid, columnIndex, dgvList);
            Control c = _editor as Control;
            base.Controls.Add(c);
            // The width grows to fit the editor plus 4 pixels on each side but never drops below
            // the designer width. The height always follows the editor: for example, an editor 183
            // high and a toolstrip 25 high give 183 + 25 + 8 = 216.
            this.Width = Math.Max(this.Width, c.Width + 8);
            this.Height = c.Height + _toolStrip.Height + 8;
            c.Location = new Point(4, 4);

            Rectangle screenBounds = Screen.FromControl(grid.GridControl).Bounds;
            // The form is right-aligned with the cell but never starts left of the cell's left
            // edge. For a cell with X 100 and Right 200 and a form 420 wide, X = max(100, -220) =
            // 100, and Y is the cell's bottom.
            Point pt = new Point(Math.Max(cellbounds.X, cellbounds.Right - this.Width), cellbounds.Bottom);
            // If the form would run past the bottom of the screen, it is moved above the cell
            // instead.
            if (pt.Y + this.Height > screenBounds.Bottom)
            {
                pt.Y = cellbounds.Y - this.Height;
            }
            // If it would run past the right edge of the screen, it is shifted left to end on that
            // edge.
            if (pt.X + this.Width > screenBounds.Right)
            {
                pt.X = screenBounds.Right - this.Width;
            }
            this.Location = pt;

            c.Focus();

            // The form is shown modelessly, so OK here only means the editor was opened; the
            // editing result is handled in OnClosing.
            this.Show(grid.GridControl);
            return DialogResult.OK;
        }

        /// <summary>
        /// Custom paint.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            var rect = ClientRectangle;
            // Before painting, the rectangle is enlarged by 10 pixels on every side, so it extends
            // past every edge of the client area.
            rect.Inflate(10, 10);
            ControlPainter.DrawHeaderBorder(e.Graphics, rect, SystemBrushes.Control, default(Border3DStyle), 1, false);
            base.OnPaint(e);
        }
        /// <summary>
        /// Post-event handler.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnFontChanged(EventArgs e)
        {
            // Keeps the toolstrip font in step with the form font, just as ShowEditor sets it.
            _toolStrip.Font = this.Font;
            base.OnFontChanged(e);
        }
        #endregion internal methods

        #region protected methods

        /// <summary>
        /// Adds a drop shadow to the form.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ClassStyle |= 0x20000 /* CS_DROPSHADOW */; 
                return cp;
            }
        }

        /// <summary>
        /// Post-event handler.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            // With this setting, a control whose validation fails keeps the focus, and the
            // Validate call in btnApply_Click depends on that.
            AutoValidate = AutoValidate.EnablePreventFocusChange;
            // when activating, select the value list, not the toolbox
            ((Control)_editor).Focus();
            // Cleared so the next close with OK can apply the filter again.
            _applyFilter = false;
        }

        /// <summary>
        /// Post-event handler.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            // A click outside the popup closes it as Cancel, unless the editor has a window of its
            // own. Turning off AutoValidate stops failed validation from blocking the close.
            if (!_editor.HasEditorWindow)
            {
                AutoValidate = AutoValidate.Disable;
                DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        /// <summary>
        /// Applies the filter when the form is closing.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            // Only a close that is not cancelled and has the result OK applies the grid filter.
            // EndFilterEdit below runs on every close attempt, even a cancelled one.
            if (!e.Cancel && this.DialogResult == DialogResult.OK)
            {
                if (!_applyFilter)
                {
                    _grid.DoSetFilter();
                    _applyFilter = true;
                }
            }
            _grid.EndFilterEdit();
        }

        /// <summary>
        /// Post-event handler.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.Handled)
                return;

            switch (e.KeyCode)
            {
                case Keys.Escape:
                    // Escape does not set DialogResult, so no filter is applied unless the result
                    // is already OK.
                    this.Close();
                    break;
                case Keys.Return:
                    btnApply_Click(this, EventArgs.Empty);
                    break;
            }
        }

        /// <summary>
        /// Post-event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnApply_Click(object sender, EventArgs e)
        {
            // If validation fails, the form stays open and the editor is not asked for its filter.
            if (this.Validate())
            {
                // The editor writes its selection into the filter state before the close makes the
                // grid call DoSetFilter.
                _editor.SetFilter();
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Post-event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClearFilter_Click(object sender, EventArgs e)
        {
            AutoValidate = AutoValidate.Disable;
            // The state is cleared and the column filter is reapplied at once. Because the result
            // is still OK, OnClosing also calls DoSetFilter.
            _dgvList.ClearValue();
            _grid.GetColumn(_columnIndex).ApplyFilter();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Post-event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            AutoValidate = AutoValidate.Disable;
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Post-event handler.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion protected methods

        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The toolstrip is docked at the bottom and holds three right-aligned buttons. ShowEditor
        /// adds its height into the form height.
        /// </summary>
        private System.Windows.Forms.ToolStrip _toolStrip;

        private System.Windows.Forms.ToolStripButton _btnCancel;

        private System.Windows.Forms.ToolStripButton _btnClearFilter;
        private System.Windows.Forms.ToolStripButton _btnApplyFilter;

        /// <summary>
        /// Initializes the control and its child controls.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterEditorForm));
            this._toolStrip = new System.Windows.Forms.ToolStrip();
            this._btnCancel = new System.Windows.Forms.ToolStripButton();
            this._btnClearFilter = new System.Windows.Forms.ToolStripButton();
            this._btnApplyFilter = new System.Windows.Forms.ToolStripButton();
            this._toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _toolStrip
            // 
            this._toolStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._btnCancel,
            this._btnClearFilter,
            this._btnApplyFilter});
            this._toolStrip.Location = new System.Drawing.Point(0, 53);
            this._toolStrip.Name = "_toolStrip";
            this._toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this._toolStrip.Size = new System.Drawing.Size(420, 25);
            this._toolStrip.TabIndex = 2;
            this._toolStrip.Text = "toolStrip1";
            // 
            // _btnCancel
            // 
            this._btnCancel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this._btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("_btnCancel.Image")));
            this._btnCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(70, 22);
            this._btnCancel.Text = "&Cancel";
            this._btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // _btnClearFilter
            // 
            this._btnClearFilter.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this._btnClearFilter.AutoToolTip = false;
            this._btnClearFilter.Image = ((System.Drawing.Image)(resources.GetObject("_btnClearFilter.Image")));
            this._btnClearFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnClearFilter.Margin = new System.Windows.Forms.Padding(4, 1, 0, 2);
            this._btnClearFilter.Name = "_btnClearFilter";
            this._btnClearFilter.Size = new System.Drawing.Size(60, 22);
            this._btnClearFilter.Text = "C&lear";
            this._btnClearFilter.Click += new System.EventHandler(this.btnClearFilter_Click);
            // 
            // _btnApplyFilter
            // 
            this._btnApplyFilter.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this._btnApplyFilter.AutoToolTip = false;
            this._btnApplyFilter.Image = ((System.Drawing.Image)(resources.GetObject("_btnApplyFilter.Image")));
            this._btnApplyFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnApplyFilter.Name = "_btnApplyFilter";
            this._btnApplyFilter.Size = new System.Drawing.Size(63, 22);
            this._btnApplyFilter.Text = "&Apply";
            this._btnApplyFilter.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // FilterEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(420, 78);
            this.Controls.Add(this._toolStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FilterEditorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this._toolStrip.ResumeLayout(false);
            this._toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Component Designer generated code

    }
}
