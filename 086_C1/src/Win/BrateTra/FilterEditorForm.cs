/*
 * Shows a column filter's editor in a borderless pop-up next to a grid rectangle and applies the
 * grid's filters when it closes with OK. Show sizes the form around the editor and toolstrip,
 * keeps it inside the screen's working area and shows it non-modally, owned by the grid. Apply and
 * Clear set OK and close; Cancel, Escape and losing activation close without changing the result.
 * OnClosing runs ApplyFilters at most once per activation and always repaints the grid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using C1.Win.BrateTra.Util;

namespace C1.Win.BrateTra
{
	internal class FilterEditorForm : System.Windows.Forms.Form
	{
		const int CMARGIN = 4;
		IC1ColumnFilter _filter;
		IC1ColumnFilterEditor _editor;
		BrateTraBase _grid;
		bool _appliedChanges = false;
        private System.ComponentModel.IContainer components;
        private ToolStrip _toolStrip;
        private ToolStripButton _btnCancel;
        private ToolStripButton _btnClearFilter;
        private ToolStripButton _btnApplyFilter;

		public FilterEditorForm()
		{
			InitializeComponent();
			KeyPreview = true;
		}

		/// <summary>
		/// Returns Cancel without showing anything when the filter has no editor; otherwise it
		/// returns OK as soon as the form is shown, and the user's choice is handled in OnClosing.
		/// </summary>
		public DialogResult Show(BrateTraBase grid, int columnIndex, Rectangle rc, IC1ColumnFilter filter)
		{
            SellaRex st = grid.Styles.FilterEditor;
			Font = st.Font;
            // A Form rejects a translucent BackColor, so the style color is used only at full
            // alpha.
            if (st.BackColor.A == 0xFF)
            {
                BackColor = st.BackColor; 
            }
            RightToLeft = grid.RightToLeft;
            C1.Util.Localization.LocalizationHelper.ApplyLocalization(grid, this);
			_grid = grid;
			_filter = filter;
			_editor = filter.GetEditor();
			if (_editor == null) return DialogResult.Cancel;

            _toolStrip.Font = Font;
			_editor.Initialize(grid, columnIndex, filter);
			Control ctrl = _editor as Control;
			Controls.Add(ctrl);
			FormBorderStyle = FormBorderStyle.None;
			// Example: a 391x192 editor with a 27-pixel toolstrip gives Width max(322, 399) = 399
			// and Height 192 + 27 + 8 = 227, within MaximumSize.
			Width = Math.Max(Width, ctrl.Width + CMARGIN * 2);
			Height = ctrl.Height + _toolStrip.Height + CMARGIN * 2;
			ctrl.Location = new Point(CMARGIN, CMARGIN);

            Rectangle scr = Screen.FromControl(grid).WorkingArea;
            // The form's right edge aligns with rc's, but it never starts left of rc.X, and it
            // overlaps rc's bottom by one pixel. If it would pass the screen bottom, it moves
            // above rc; if it would pass the right edge, it shifts left.
            Point loc = new Point(Math.Max(rc.X, rc.Right - Width), rc.Bottom - 1);
            if (loc.Y + Height > scr.Bottom)
            {
                loc.Y = rc.Y - Height;
            }
            if (loc.X + Width > scr.Right)
            {
                loc.X = scr.Right - Width;
            }
            Location = loc;

			ctrl.Focus();
			Show(grid);

			return DialogResult.OK;
		}

        protected override void OnPaint(PaintEventArgs e)
        {
            var rc = ClientRectangle;
            // Inflating by 10 makes the drawn header cell extend past every client edge.
            rc.Inflate(10, 10);
            ThemeRenderer.DrawHeaderCell(e.Graphics, rc, SystemBrushes.Control, default(Border3DStyle), 1, false);
            base.OnPaint(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            _toolStrip.Font = Font;
            base.OnFontChanged(e);
        }

        protected override CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;
                createParams.ClassStyle |= 0x0020000; // CS_DROPSHADOW
                return createParams;
			}
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated (e);
			((Control)_editor).Focus();
			// Reset on each activation so the next OK close applies filters again.
			_appliedChanges = false;
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate (e);
			if (!_editor.KeepFormOpen && !IsCancelClosing && Control.MouseButtons != MouseButtons.Middle)
				Close();
		}

		/// <summary>
		/// Set by an editor whose own pop-up takes the focus (the date editor's calendar), so that the
		/// form stays open while it is shown (joined from 087's version).
		/// </summary>
		internal bool IsCancelClosing { get; set; }

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing (e);

			// Invalidate runs even on Cancel so the grid repaints its filter state.
			if (!e.Cancel && DialogResult == DialogResult.OK && !_appliedChanges)
			{
				_grid.ApplyFilters();
				_appliedChanges = true;
			}
			_grid.Invalidate();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);
			if (e.Handled) return;

			switch (e.KeyCode)
			{
				case System.Windows.Forms.Keys.Escape:
					Close();
					break;

				case System.Windows.Forms.Keys.Enter:
					_btnApplyFilter_Click(this, EventArgs.Empty);
					break;
			}
		}

		private void _btnApplyFilter_Click(object sender, System.EventArgs e)
		{
			// If validation of the focused control fails, nothing is applied and the form stays
			// open.
			if (Validate())
			{
				_editor.ApplyChanges();
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		private void _btnClearFilter_Click(object sender, System.EventArgs e)
		{
			// The reset filter is applied by OnClosing because the result is OK.
			_filter.Reset();
			DialogResult = DialogResult.OK;
			Close();
		}

		private void _btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

        #region Dispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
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
            this._toolStrip.Location = new System.Drawing.Point(0, 56);
            this._toolStrip.Name = "_toolStrip";
            this._toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this._toolStrip.Size = new System.Drawing.Size(322, 27);
            this._toolStrip.TabIndex = 2;
            this._toolStrip.Text = "toolStrip1";
            // 
            // _btnCancel
            // 
            this._btnCancel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this._btnCancel.AutoToolTip = false;
            this._btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("_btnCancel.Image")));
            this._btnCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(73, 24);
            this._btnCancel.Text = "&Cancel";
            this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
            // 
            // _btnClearFilter
            // 
            this._btnClearFilter.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this._btnClearFilter.AutoToolTip = false;
            this._btnClearFilter.Image = ((System.Drawing.Image)(resources.GetObject("_btnClearFilter.Image")));
            this._btnClearFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnClearFilter.Margin = new System.Windows.Forms.Padding(4, 1, 0, 2);
            this._btnClearFilter.Name = "_btnClearFilter";
            this._btnClearFilter.Size = new System.Drawing.Size(63, 24);
            this._btnClearFilter.Text = "C&lear";
            this._btnClearFilter.Click += new System.EventHandler(this._btnClearFilter_Click);
            // 
            // _btnApplyFilter
            // 
            this._btnApplyFilter.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this._btnApplyFilter.AutoToolTip = false;
            this._btnApplyFilter.Image = ((System.Drawing.Image)(resources.GetObject("_btnApplyFilter.Image")));
            this._btnApplyFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnApplyFilter.Name = "_btnApplyFilter";
            this._btnApplyFilter.Size = new System.Drawing.Size(68, 24);
            this._btnApplyFilter.Text = "&Apply";
            this._btnApplyFilter.Click += new System.EventHandler(this._btnApplyFilter_Click);
            // 
            // FilterEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(322, 83);
            this.Controls.Add(this._toolStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximumSize = new System.Drawing.Size(550, 360);
            this.Name = "FilterEditorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this._toolStrip.ResumeLayout(false);
            this._toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
