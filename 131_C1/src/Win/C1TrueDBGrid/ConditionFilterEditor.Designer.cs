namespace C1.Win.C1TrueDBGrid
{
	partial class ConditionFilterEditor
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.RadioButton _btnOr;
		private System.Windows.Forms.RadioButton _btnAnd;
		private System.Windows.Forms.ComboBox _cmbOp2;
		private System.Windows.Forms.Label _label;
		private System.Windows.Forms.ErrorProvider _error;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.ComboBox _cmbOp1;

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
			this.components = new System.ComponentModel.Container();
			this._btnOr = new System.Windows.Forms.RadioButton();
			this._btnAnd = new System.Windows.Forms.RadioButton();
			this._cmbOp2 = new System.Windows.Forms.ComboBox();
			this._label = new System.Windows.Forms.Label();
			this._error = new System.Windows.Forms.ErrorProvider(this.components);
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this._cmbOp1 = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this._error)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// _btnOr
			// 
			this._btnOr.AutoSize = true;
			this._btnOr.Dock = System.Windows.Forms.DockStyle.Fill;
			this._btnOr.Location = new System.Drawing.Point(55, 47);
			this._btnOr.Margin = new System.Windows.Forms.Padding(2);
			this._btnOr.Name = "_btnOr";
			this._btnOr.Size = new System.Drawing.Size(116, 17);
			this._btnOr.TabIndex = 4;
			this._btnOr.TabStop = true;
			this._btnOr.Text = "&Or";
			this._btnOr.UseVisualStyleBackColor = true;
			// 
			// _btnAnd
			// 
			this._btnAnd.AutoSize = true;
			this._btnAnd.Dock = System.Windows.Forms.DockStyle.Fill;
			this._btnAnd.Location = new System.Drawing.Point(2, 47);
			this._btnAnd.Margin = new System.Windows.Forms.Padding(2);
			this._btnAnd.Name = "_btnAnd";
			this._btnAnd.Size = new System.Drawing.Size(49, 17);
			this._btnAnd.TabIndex = 3;
			this._btnAnd.TabStop = true;
			this._btnAnd.Text = "A&nd";
			this._btnAnd.UseVisualStyleBackColor = true;
			// 
			// _cmbOp2
			// 
			this.tableLayoutPanel1.SetColumnSpan(this._cmbOp2, 2);
			this._cmbOp2.Dock = System.Windows.Forms.DockStyle.Fill;
			this._cmbOp2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbOp2.FormattingEnabled = true;
			this._cmbOp2.Location = new System.Drawing.Point(3, 69);
			this._cmbOp2.Name = "_cmbOp2";
			this._cmbOp2.Size = new System.Drawing.Size(167, 21);
			this._cmbOp2.TabIndex = 5;
			this._cmbOp2.SelectedIndexChanged += new System.EventHandler(this._cmbOp_SelectedIndexChanged);
			// 
			// _label
			// 
			this._label.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this._label, 3);
			this._label.Location = new System.Drawing.Point(2, 5);
			this._label.Margin = new System.Windows.Forms.Padding(2, 5, 2, 0);
			this._label.Name = "_label";
			this._label.Size = new System.Drawing.Size(138, 13);
			this._label.TabIndex = 0;
			this._label.Text = "Show rows where the value";
			// 
			// _error
			// 
			this._error.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this._error.ContainerControl = this;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.ColumnCount = 3;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 105F));
			this.tableLayoutPanel1.Controls.Add(this._cmbOp1, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this._label, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this._cmbOp2, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this._btnAnd, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this._btnOr, 1, 2);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(2);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 5;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(278, 93);
			this.tableLayoutPanel1.TabIndex = 6;
			// 
			// _cmbOp1
			// 
			this.tableLayoutPanel1.SetColumnSpan(this._cmbOp1, 2);
			this._cmbOp1.Dock = System.Windows.Forms.DockStyle.Fill;
			this._cmbOp1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbOp1.FormattingEnabled = true;
			this._cmbOp1.Items.AddRange(new object[] {
            "(Not Set)",
            "Equals",
            "Does Not Equal",
            "Is Greater than",
            "Is Less than",
            "Is Greater than or Equal to",
            "Is Less than or Equal to",
            "Contains",
            "Does Not Contain",
            "Begins with",
            "Ends with"});
			this._cmbOp1.Location = new System.Drawing.Point(3, 21);
			this._cmbOp1.Name = "_cmbOp1";
			this._cmbOp1.Size = new System.Drawing.Size(167, 21);
			this._cmbOp1.TabIndex = 1;
			this._cmbOp1.SelectedIndexChanged += new System.EventHandler(this._cmbOp_SelectedIndexChanged);
			// 
			// ConditionFilterEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "ConditionFilterEditor";
			this.Size = new System.Drawing.Size(278, 93);
			((System.ComponentModel.ISupportInitialize)(this._error)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
