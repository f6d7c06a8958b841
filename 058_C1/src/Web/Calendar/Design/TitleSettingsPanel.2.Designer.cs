using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Web.UI.WebControls;
using C1.Util.Localization;

namespace C1.Web.Calendar.Design
{
	partial class TitleSettingsPanel
	{
		#region Designer generated code

		private void InitializeComponent()
		{
			this._groupBox1 = new System.Windows.Forms.GroupBox();
			this._label1 = new System.Windows.Forms.Label();
			this._chkShowTitle = new System.Windows.Forms.CheckBox();
			this._chkShowNavButtons = new System.Windows.Forms.CheckBox();
			this._label5 = new System.Windows.Forms.Label();
			this._cmbAlignment = new System.Windows.Forms.ComboBox();
			this._label7 = new System.Windows.Forms.Label();
			this._txtTitle = new System.Windows.Forms.TextBox();
			this._txtMonthTitle = new System.Windows.Forms.TextBox();
			this._label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _groupBox1
			// 
			this._groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this._groupBox1.Location = new System.Drawing.Point(34, 7);
			this._groupBox1.Name = "groupBox1";
			this._groupBox1.Size = new System.Drawing.Size(429, 2);
			this._groupBox1.TabIndex = 1;
			this._groupBox1.TabStop = false;
			// 
			// _label1
			// 
			this._label1.AutoSize = true;
			this._label1.Location = new System.Drawing.Point(0, 0);
			this._label1.Name = "label1";
			this._label1.Size = new System.Drawing.Size(27, 13);
			this._label1.TabIndex = 0;
			this._label1.Text = "Title";
			// 
			// _chkShowTitle
			// 
			this._chkShowTitle.Location = new System.Drawing.Point(10, 27);
			this._chkShowTitle.Name = "_chkShowTitle";
			this._chkShowTitle.Size = new System.Drawing.Size(144, 18);
			this._chkShowTitle.TabIndex = 2;
			this._chkShowTitle.Text = "&Show calendar title";
			this._chkShowTitle.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// _chkShowNavButtons
			// 
			this._chkShowNavButtons.Location = new System.Drawing.Point(10, 60);
			this._chkShowNavButtons.Name = "_chkShowNavButtons";
			this._chkShowNavButtons.Size = new System.Drawing.Size(168, 18);
			this._chkShowNavButtons.TabIndex = 9;
			this._chkShowNavButtons.Text = "Show &navigation buttons";
			this._chkShowNavButtons.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// _label5
			// 
			this._label5.AutoSize = true;
			this._label5.Location = new System.Drawing.Point(8, 140);
			this._label5.Name = "label5";
			this._label5.Size = new System.Drawing.Size(58, 13);
			this._label5.TabIndex = 10;
			this._label5.Text = "Alignment:";
			// 
			// _cmbAlignment
			// 
			this._cmbAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbAlignment.Location = new System.Drawing.Point(8, 156);
			this._cmbAlignment.Name = "_cmbAlignment";
			this._cmbAlignment.Size = new System.Drawing.Size(168, 21);
			this._cmbAlignment.TabIndex = 11;
			this._cmbAlignment.SelectedIndexChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// _label7
			// 
			this._label7.AutoSize = true;
			this._label7.Location = new System.Drawing.Point(8, 97);
			this._label7.Name = "label7";
			this._label7.Size = new System.Drawing.Size(75, 13);
			this._label7.TabIndex = 14;
			this._label7.Text = "&Calendar title:";
			// 
			// _txtTitle
			// 
			this._txtTitle.Location = new System.Drawing.Point(8, 113);
			this._txtTitle.Name = "_txtTitle";
			this._txtTitle.Size = new System.Drawing.Size(168, 21);
			this._txtTitle.TabIndex = 15;
			this._txtTitle.TextChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// _txtMonthTitle
			// 
			this._txtMonthTitle.Location = new System.Drawing.Point(200, 113);
			this._txtMonthTitle.Name = "_txtMonthTitle";
			this._txtMonthTitle.Size = new System.Drawing.Size(168, 21);
			this._txtMonthTitle.TabIndex = 21;
			this._txtMonthTitle.TextChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// _label2
			// 
			this._label2.AutoSize = true;
			this._label2.Location = new System.Drawing.Point(200, 97);
			this._label2.Name = "label2";
			this._label2.Size = new System.Drawing.Size(87, 13);
			this._label2.TabIndex = 20;
			this._label2.Text = "&Month view title:";
			// 
			// TitleSettingsPanel
			// 
			this.Controls.Add(this._txtMonthTitle);
			this.Controls.Add(this._label2);
			this.Controls.Add(this._txtTitle);
			this.Controls.Add(this._label5);
			this.Controls.Add(this._cmbAlignment);
			this.Controls.Add(this._chkShowTitle);
			this.Controls.Add(this._groupBox1);
			this.Controls.Add(this._label1);
			this.Controls.Add(this._chkShowNavButtons);
			this.Controls.Add(this._label7);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "TitlePanel";
			this.Size = new System.Drawing.Size(472, 238);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private System.Windows.Forms.GroupBox _groupBox1;
		private System.Windows.Forms.Label _label1;
		private System.Windows.Forms.CheckBox _chkShowTitle;
		private System.Windows.Forms.CheckBox _chkShowNavButtons;
		private System.Windows.Forms.Label _label5;
		private System.Windows.Forms.ComboBox _cmbAlignment;
		private System.Windows.Forms.Label _label7;
		private System.Windows.Forms.TextBox _txtTitle;
		private System.Windows.Forms.TextBox _txtMonthTitle;
		private System.Windows.Forms.Label _label2;

		#endregion
	}
}
