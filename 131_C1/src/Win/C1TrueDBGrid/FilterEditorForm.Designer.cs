namespace C1.Win.C1TrueDBGrid
{
	partial class FilterEditorForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ToolStrip _toolStrip;
		private System.Windows.Forms.ToolStripButton _btnClearFilter;
		private System.Windows.Forms.ToolStripButton _btnApplyFilter;
		private System.Windows.Forms.ToolStripButton _btnCancel;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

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
			this._btnClearFilter.Size = new System.Drawing.Size(60, 22);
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
			this._btnApplyFilter.Size = new System.Drawing.Size(63, 22);
			this._btnApplyFilter.Text = "&Apply";
			this._btnApplyFilter.Click += new System.EventHandler(this._btnApplyFilter_Click);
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

		#endregion
	}
}
