namespace C1.Win.RenvaLin.Design.Forms
{
	partial class GanttViewBaseMappingControl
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
				_tmpSource.Dispose();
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
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this._cmbDM = new System.Windows.Forms.ComboBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this._lbl1 = new System.Windows.Forms.Label();
			this._cmb1 = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this._lblStatus = new System.Windows.Forms.Label();
			this._cmbDS = new C1.Win.MisaVia.Design.DataSourcePicker();
			this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(11, 12);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(70, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Data &Source:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(11, 40);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(75, 13);
			this.label4.TabIndex = 2;
			this.label4.Text = "Data &Member:";
			// 
			// _cmbDM
			// 
			this._cmbDM.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbDM.FormattingEnabled = true;
			this._cmbDM.Items.AddRange(new object[] {
            ""});
			this._cmbDM.Location = new System.Drawing.Point(112, 37);
			this._cmbDM.Name = "_cmbDM";
			this._cmbDM.Size = new System.Drawing.Size(163, 21);
			this._cmbDM.TabIndex = 3;
			this._cmbDM.SelectedIndexChanged += new System.EventHandler(this._cmbDM_SelectedIndexChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.panel1);
			this.groupBox1.Location = new System.Drawing.Point(13, 62);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
			this.groupBox1.Size = new System.Drawing.Size(345, 292);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Mappings";
			// 
			// panel1
			// 
			this.panel1.AutoScroll = true;
			this.panel1.Controls.Add(this._lbl1);
			this.panel1.Controls.Add(this._cmb1);
			this.panel1.Location = new System.Drawing.Point(5, 19);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(335, 268);
			this.panel1.TabIndex = 6;
			// 
			// _lbl1
			// 
			this._lbl1.AutoSize = true;
			this._lbl1.Location = new System.Drawing.Point(3, 6);
			this._lbl1.Name = "_lbl1";
			this._lbl1.Size = new System.Drawing.Size(33, 13);
			this._lbl1.TabIndex = 4;
			this._lbl1.Text = "_lbl1:";
			// 
			// _cmb1
			// 
			this._cmb1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmb1.FormattingEnabled = true;
			this._cmb1.Location = new System.Drawing.Point(119, 3);
			this._cmb1.Name = "_cmb1";
			this._cmb1.Size = new System.Drawing.Size(195, 21);
			this._cmb1.TabIndex = 5;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.label5.Location = new System.Drawing.Point(134, 357);
			this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(84, 13);
			this.label5.TabIndex = 100;
			this.label5.Text = "* Optional items";
			// 
			// _lblStatus
			// 
			this._lblStatus.AutoSize = true;
			this._lblStatus.ForeColor = System.Drawing.SystemColors.HotTrack;
			this._lblStatus.Location = new System.Drawing.Point(279, 40);
			this._lblStatus.Name = "_lblStatus";
			this._lblStatus.Size = new System.Drawing.Size(79, 13);
			this._lblStatus.TabIndex = 4;
			this._lblStatus.Text = "Unbound mode";
			// 
			// _cmbDS
			// 
			this._cmbDS.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this._cmbDS.DropDownHeight = 200;
			this._cmbDS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbDS.DropDownWidth = 281;
			this._cmbDS.FormattingEnabled = true;
			this._cmbDS.IntegralHeight = false;
			this._cmbDS.Location = new System.Drawing.Point(112, 9);
			this._cmbDS.MaxDropDownItems = 18;
			this._cmbDS.Name = "_cmbDS";
			this._cmbDS.Provider = null;
			this._cmbDS.Size = new System.Drawing.Size(248, 22);
			this._cmbDS.TabIndex = 1;
			this._cmbDS.Text = "(none)";
			this._cmbDS.ValueChanged += new System.EventHandler(this._cmbDS_SelectedValueChanged);
			this._cmbDS.DropDownClosed += new System.EventHandler(this._cmbDS_DropDownClosed);
			// 
			// GanttViewBaseMappingControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._cmbDS);
			this.Controls.Add(this._lblStatus);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label4);
			this.Controls.Add(this._cmbDM);
			this.Controls.Add(this.label5);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "GanttViewBaseMappingControl";
			this.Size = new System.Drawing.Size(380, 393);
			this.groupBox1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
		protected System.Windows.Forms.Label label3;
		protected System.Windows.Forms.Label label4;
		protected System.Windows.Forms.ComboBox _cmbDM;
		protected System.Windows.Forms.GroupBox groupBox1;
		protected System.Windows.Forms.ComboBox _cmb1;
		protected System.Windows.Forms.Label _lbl1;
		protected System.Windows.Forms.Label _lblStatus;
		public Win.MisaVia.Design.DataSourcePicker _cmbDS;
		protected System.Windows.Forms.Label label5;
		private System.Windows.Forms.Panel panel1;
	}
}
