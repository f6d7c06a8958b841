namespace C1.Win.C1Sizer.Design
{
	internal partial class StyleEditor
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.button1 = new System.Windows.Forms.Button();
			this.btnFlip = new System.Windows.Forms.Button();
			this._cmbStockBlends = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this._blendPanel = new BlendEditor();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this._preview = new GradientPreview();
			this.label4 = new System.Windows.Forms.Label();
			this._chkGamma = new System.Windows.Forms.CheckBox();
			this._cmbBackColor2 = new ColorPicker();
			this._cmbBackColor = new ColorPicker();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this._cmbGradientMode = new System.Windows.Forms.ComboBox();
			this._btnOK = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.button1);
			this.groupBox2.Controls.Add(this.btnFlip);
			this.groupBox2.Controls.Add(this._cmbStockBlends);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this._blendPanel);
			this.groupBox2.Location = new System.Drawing.Point(12, 149);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(401, 168);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Blend";
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(259, 102);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(130, 28);
			this.button1.TabIndex = 5;
			this.button1.Text = "Flip &Vertical";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.btnFlipVertical_Click);
			// 
			// btnFlip
			// 
			this.btnFlip.Location = new System.Drawing.Point(259, 68);
			this.btnFlip.Name = "btnFlip";
			this.btnFlip.Size = new System.Drawing.Size(130, 28);
			this.btnFlip.TabIndex = 4;
			this.btnFlip.Text = "Flip &Horizontal";
			this.btnFlip.UseVisualStyleBackColor = true;
			this.btnFlip.Click += new System.EventHandler(this.btnFlipHorizintal_Click);
			// 
			// _cmbStockBlends
			// 
			this._cmbStockBlends.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbStockBlends.FormattingEnabled = true;
			this._cmbStockBlends.Location = new System.Drawing.Point(110, 19);
			this._cmbStockBlends.Name = "_cmbStockBlends";
			this._cmbStockBlends.Size = new System.Drawing.Size(143, 21);
			this._cmbStockBlends.TabIndex = 1;
			this._cmbStockBlends.SelectedIndexChanged += new System.EventHandler(this._cmbStockBlends_SelectedIndexChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(6, 52);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(88, 13);
			this.label6.TabIndex = 2;
			this.label6.Text = "Customize Blend:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 22);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(73, 13);
			this.label5.TabIndex = 0;
			this.label5.Text = "&Stock Blends:";
			// 
			// _blendPanel
			// 
			this._blendPanel.Color1 = System.Drawing.Color.Transparent;
			this._blendPanel.Color2 = System.Drawing.Color.Transparent;
			this._blendPanel.Location = new System.Drawing.Point(9, 68);
			this._blendPanel.Name = "_blendPanel";
			this._blendPanel.Size = new System.Drawing.Size(244, 84);
			this._blendPanel.TabIndex = 3;
			this._blendPanel.Text = "blendPanel1";
			this.toolTip1.SetToolTip(this._blendPanel, "Double-click to add a marker, drag markers to modify the Blend.");
			this._blendPanel.BlendChanged += new System.EventHandler(this.blendPanel_BlendChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this._preview);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this._chkGamma);
			this.groupBox1.Controls.Add(this._cmbBackColor2);
			this.groupBox1.Controls.Add(this._cmbBackColor);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this._cmbGradientMode);
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(401, 131);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Gradient";
			// 
			// _preview
			// 
			this._preview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this._preview.Location = new System.Drawing.Point(259, 32);
			this._preview.Name = "_preview";
			this._preview.Size = new System.Drawing.Size(130, 93);
			this._preview.TabIndex = 8;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(259, 16);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(48, 13);
			this.label4.TabIndex = 7;
			this.label4.Text = "Preview:";
			// 
			// _chkGamma
			// 
			this._chkGamma.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this._chkGamma.Location = new System.Drawing.Point(6, 100);
			this._chkGamma.Name = "_chkGamma";
			this._chkGamma.Size = new System.Drawing.Size(119, 20);
			this._chkGamma.TabIndex = 6;
			this._chkGamma.Text = "&GammaCorrection:";
			this._chkGamma.UseVisualStyleBackColor = true;
			this._chkGamma.CheckedChanged += new System.EventHandler(this._chkGamma_CheckedChanged);
			// 
			// _cmbBackColor2
			// 
			this._cmbBackColor2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this._cmbBackColor2.FormattingEnabled = true;
			this._cmbBackColor2.Location = new System.Drawing.Point(110, 46);
			this._cmbBackColor2.Name = "_cmbBackColor2";
			this._cmbBackColor2.Size = new System.Drawing.Size(143, 21);
			this._cmbBackColor2.TabIndex = 3;
			this._cmbBackColor2.ValueChanged += new System.EventHandler(this._cmbBackColor2_ValueChanged);
			// 
			// _cmbBackColor
			// 
			this._cmbBackColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this._cmbBackColor.FormattingEnabled = true;
			this._cmbBackColor.Location = new System.Drawing.Point(110, 19);
			this._cmbBackColor.Name = "_cmbBackColor";
			this._cmbBackColor.Size = new System.Drawing.Size(143, 21);
			this._cmbBackColor.TabIndex = 1;
			this._cmbBackColor.ValueChanged += new System.EventHandler(this._cmbBackColor_ValueChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 49);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(65, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "BackColor&2:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 22);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(59, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "&BackColor:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 76);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(77, 13);
			this.label1.TabIndex = 4;
			this.label1.Text = "Gradient&Mode:";
			// 
			// _cmbGradientMode
			// 
			this._cmbGradientMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbGradientMode.FormattingEnabled = true;
			this._cmbGradientMode.Location = new System.Drawing.Point(110, 73);
			this._cmbGradientMode.Name = "_cmbGradientMode";
			this._cmbGradientMode.Size = new System.Drawing.Size(143, 21);
			this._cmbGradientMode.TabIndex = 5;
			this._cmbGradientMode.SelectedIndexChanged += new System.EventHandler(this._cmbGradientMode_SelectedIndexChanged);
			// 
			// _btnOK
			// 
			this._btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._btnOK.Location = new System.Drawing.Point(207, 329);
			this._btnOK.Name = "_btnOK";
			this._btnOK.Size = new System.Drawing.Size(100, 28);
			this._btnOK.TabIndex = 2;
			this._btnOK.Text = "&OK";
			this._btnOK.UseVisualStyleBackColor = true;
			// 
			// _btnCancel
			// 
			this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.Location = new System.Drawing.Point(313, 329);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(100, 28);
			this._btnCancel.TabIndex = 3;
			this._btnCancel.Text = "&Cancel";
			this._btnCancel.UseVisualStyleBackColor = true;
			// 
			// StyleEditor
			// 
			this.AcceptButton = this._btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._btnCancel;
			this.ClientSize = new System.Drawing.Size(425, 366);
			this.Controls.Add(this._btnCancel);
			this.Controls.Add(this._btnOK);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "StyleEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "C1Sizer Gradient Editor";
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.GroupBox groupBox2;
		private BlendEditor _blendPanel;
		private System.Windows.Forms.Button btnFlip;
		private System.Windows.Forms.ComboBox _cmbStockBlends;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox _cmbGradientMode;
		private ColorPicker _cmbBackColor;
		private System.Windows.Forms.Label label1;
		private ColorPicker _cmbBackColor2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private GradientPreview _preview;
		private System.Windows.Forms.Button _btnOK;
		private System.Windows.Forms.Button _btnCancel;
		private System.Windows.Forms.CheckBox _chkGamma;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ToolTip toolTip1;
	}
}
