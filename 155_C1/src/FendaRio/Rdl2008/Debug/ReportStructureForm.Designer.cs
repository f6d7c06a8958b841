namespace C1.FendaRio.Rdl2008.Debug
{
	partial class ReportStructureForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tpDataRuntime = new System.Windows.Forms.TabPage();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.tvDataRuntime = new System.Windows.Forms.TreeView();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.tpStructure = new System.Windows.Forms.TabPage();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.tvStructure = new System.Windows.Forms.TreeView();
			this.label3 = new System.Windows.Forms.Label();
			this.lvReportItems = new System.Windows.Forms.ListView();
			this.chName = new System.Windows.Forms.ColumnHeader();
			this.chCrosstab = new System.Windows.Forms.ColumnHeader();
			this.chDetails = new System.Windows.Forms.ColumnHeader();
			this.label4 = new System.Windows.Forms.Label();
			this.tabControl.SuspendLayout();
			this.tpDataRuntime.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.tpStructure.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl.Controls.Add(this.tpDataRuntime);
			this.tabControl.Controls.Add(this.tpStructure);
			this.tabControl.Location = new System.Drawing.Point(12, 12);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(664, 474);
			this.tabControl.TabIndex = 0;
			// 
			// tpDataRuntime
			// 
			this.tpDataRuntime.Controls.Add(this.splitContainer1);
			this.tpDataRuntime.Location = new System.Drawing.Point(4, 22);
			this.tpDataRuntime.Name = "tpDataRuntime";
			this.tpDataRuntime.Padding = new System.Windows.Forms.Padding(3);
			this.tpDataRuntime.Size = new System.Drawing.Size(656, 448);
			this.tpDataRuntime.TabIndex = 0;
			this.tpDataRuntime.Text = "Data";
			this.tpDataRuntime.UseVisualStyleBackColor = true;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(3, 3);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.tvDataRuntime);
			this.splitContainer1.Panel1.Controls.Add(this.label1);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.label2);
			this.splitContainer1.Size = new System.Drawing.Size(650, 442);
			this.splitContainer1.SplitterDistance = 257;
			this.splitContainer1.TabIndex = 0;
			// 
			// tvDataRuntime
			// 
			this.tvDataRuntime.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvDataRuntime.Location = new System.Drawing.Point(0, 17);
			this.tvDataRuntime.Name = "tvDataRuntime";
			this.tvDataRuntime.Size = new System.Drawing.Size(257, 425);
			this.tvDataRuntime.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(58, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "Hierarchy:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label1.UseCompatibleTextRendering = true;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Dock = System.Windows.Forms.DockStyle.Top;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label2.Location = new System.Drawing.Point(0, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(122, 17);
			this.label2.TabIndex = 0;
			this.label2.Text = "Data of selected node:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label2.UseCompatibleTextRendering = true;
			// 
			// tpStructure
			// 
			this.tpStructure.Controls.Add(this.splitContainer2);
			this.tpStructure.Location = new System.Drawing.Point(4, 22);
			this.tpStructure.Name = "tpStructure";
			this.tpStructure.Padding = new System.Windows.Forms.Padding(3);
			this.tpStructure.Size = new System.Drawing.Size(656, 448);
			this.tpStructure.TabIndex = 1;
			this.tpStructure.Text = "Structure";
			this.tpStructure.UseVisualStyleBackColor = true;
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.Location = new System.Drawing.Point(3, 3);
			this.splitContainer2.Name = "splitContainer2";
			// 
			// splitContainer2.Panel1
			// 
			this.splitContainer2.Panel1.Controls.Add(this.tvStructure);
			this.splitContainer2.Panel1.Controls.Add(this.label3);
			// 
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.lvReportItems);
			this.splitContainer2.Panel2.Controls.Add(this.label4);
			this.splitContainer2.Size = new System.Drawing.Size(650, 442);
			this.splitContainer2.SplitterDistance = 216;
			this.splitContainer2.TabIndex = 0;
			// 
			// tvStructure
			// 
			this.tvStructure.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvStructure.Location = new System.Drawing.Point(0, 17);
			this.tvStructure.Name = "tvStructure";
			this.tvStructure.Size = new System.Drawing.Size(216, 425);
			this.tvStructure.TabIndex = 2;
			this.tvStructure.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvStructure_AfterSelect);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Dock = System.Windows.Forms.DockStyle.Top;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label3.Location = new System.Drawing.Point(0, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(91, 17);
			this.label3.TabIndex = 1;
			this.label3.Text = "Structure nodes:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label3.UseCompatibleTextRendering = true;
			// 
			// lvReportItems
			// 
			this.lvReportItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chName,
            this.chCrosstab,
            this.chDetails});
			this.lvReportItems.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvReportItems.Location = new System.Drawing.Point(0, 17);
			this.lvReportItems.Name = "lvReportItems";
			this.lvReportItems.Size = new System.Drawing.Size(430, 425);
			this.lvReportItems.TabIndex = 3;
			this.lvReportItems.UseCompatibleStateImageBehavior = false;
			this.lvReportItems.View = System.Windows.Forms.View.Details;
			// 
			// chName
			// 
			this.chName.Text = "Name";
			this.chName.Width = 132;
			// 
			// chCrosstab
			// 
			this.chCrosstab.Text = "Crosstab";
			this.chCrosstab.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// chDetails
			// 
			this.chDetails.Text = "Details";
			this.chDetails.Width = 214;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Dock = System.Windows.Forms.DockStyle.Top;
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label4.Location = new System.Drawing.Point(0, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(161, 17);
			this.label4.TabIndex = 2;
			this.label4.Text = "ReportItems in selected node:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label4.UseCompatibleTextRendering = true;
			// 
			// ReportStructureForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(688, 498);
			this.Controls.Add(this.tabControl);
			this.Name = "ReportStructureForm";
			this.ShowInTaskbar = false;
			this.Text = "ReportStructureForm";
			this.tabControl.ResumeLayout(false);
			this.tpDataRuntime.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.tpStructure.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel1.PerformLayout();
			this.splitContainer2.Panel2.ResumeLayout(false);
			this.splitContainer2.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
			this.splitContainer2.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tpDataRuntime;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TreeView tvDataRuntime;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TabPage tpStructure;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private System.Windows.Forms.TreeView tvStructure;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ListView lvReportItems;
		private System.Windows.Forms.ColumnHeader chName;
		private System.Windows.Forms.ColumnHeader chDetails;
		private System.Windows.Forms.ColumnHeader chCrosstab;

	}
}
