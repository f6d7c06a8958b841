using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Web.Wijmo.Controls.Design.C1GridView.UITypeEditors
{
	internal partial class C1GridViewFieldNamesForm
	{
		private IContainer components;
		private ListBox lbAvailableFields;
		private Label labAvailableFields;
		private Label labSelectedFields;
		private ListBox lbSelectedFields;
		private Button _btnOK;
		private Button _btnCancel;
		private Button btnRight;
		private Button btnLeft;
		private Button btnDown;
		private Button btnUp;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lbAvailableFields = new ListBox();
			this.labAvailableFields = new Label();
			this.labSelectedFields = new Label();
			this.lbSelectedFields = new ListBox();
			this._btnOK = new Button();
			this._btnCancel = new Button();
			this.btnRight = new Button();
			this.btnLeft = new Button();
			this.btnDown = new Button();
			this.btnUp = new Button();
			base.SuspendLayout();
			this.lbAvailableFields.FormattingEnabled = true;
			this.lbAvailableFields.ItemHeight = 0x10;
			this.lbAvailableFields.Location = new Point(12, 0x1d);
			this.lbAvailableFields.Name = "lbAvailableFields";
			this.lbAvailableFields.Size = new Size(0xad, 0xc4);
			this.lbAvailableFields.TabIndex = 0;
			this.lbAvailableFields.SelectedIndexChanged += new EventHandler(this.lbAvailableFields_SelectedIndexChanged);
			this.labAvailableFields.AutoSize = true;
			this.labAvailableFields.Location = new Point(13, 6);
			this.labAvailableFields.Name = "labAvailableFields";
			this.labAvailableFields.Size = new Size(0x6a, 0x11);
			this.labAvailableFields.TabIndex = 1;
			this.labAvailableFields.Text = C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("C1GridView.FieldNamesForm.AvailableFields");
			this.labSelectedFields.AutoSize = true;
			this.labSelectedFields.Location = new Point(0xf3, 6);
			this.labSelectedFields.Name = "labSelectedFields";
			this.labSelectedFields.Size = new Size(0x68, 0x11);
			this.labSelectedFields.TabIndex = 3;
			this.labSelectedFields.Text = C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("C1GridView.FieldNamesForm.SelectedFields");
			this.lbSelectedFields.FormattingEnabled = true;
			this.lbSelectedFields.ItemHeight = 0x10;
			this.lbSelectedFields.Location = new Point(0xf2, 0x1d);
			this.lbSelectedFields.Name = "lbSelectedFields";
			this.lbSelectedFields.Size = new Size(0xad, 0xc4);
			this.lbSelectedFields.TabIndex = 3;
			this.lbSelectedFields.SelectedIndexChanged += new EventHandler(this.lbSelectedFields_SelectedIndexChanged);
			this._btnOK.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
			this._btnOK.DialogResult = DialogResult.OK;
			this._btnOK.Location = new Point(0xff, 0xf3);
			this._btnOK.Name = "_btnOK";
			this._btnOK.Size = new Size(100, 0x1d);
			this._btnOK.TabIndex = 6;
			this._btnOK.Text = C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("Base.OK");
			this._btnOK.Click += new EventHandler(this._btnOK_Click);
			this._btnCancel.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
			this._btnCancel.DialogResult = DialogResult.Cancel;
			this._btnCancel.Location = new Point(0x169, 0xf3);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new Size(100, 0x1d);
			this._btnCancel.TabIndex = 7;
			this._btnCancel.Text = C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("Base.Cancel");
			this.btnRight.Enabled = false;
			this.btnRight.Location = new Point(195, 0x5e);
			this.btnRight.Name = "btnRight";
			this.btnRight.Size = new Size(0x25, 0x1d);
			this.btnRight.TabIndex = 1;
			this.btnRight.Text = ">";
			this.btnRight.Click += new EventHandler(this.btnRight_Click);
			this.btnLeft.Enabled = false;
			this.btnLeft.Location = new Point(195, 0x81);
			this.btnLeft.Name = "btnLeft";
			this.btnLeft.Size = new Size(0x25, 0x1d);
			this.btnLeft.TabIndex = 2;
			this.btnLeft.Text = "<";
			this.btnLeft.Click += new EventHandler(this.btnLeft_Click);
			this.btnDown.Enabled = false;
			this.btnDown.Image = C1.Web.Wijmo.Controls.Design.Properties.Resources.ArrowDownIco;
			this.btnDown.Location = new Point(0x1a8, 0x81);
			this.btnDown.Name = "btnDown";
			this.btnDown.Size = new Size(0x25, 0x1d);
			this.btnDown.TabIndex = 5;
			this.btnDown.Click += new EventHandler(this.btnDown_Click);
			this.btnUp.Enabled = false;
			this.btnUp.Image = C1.Web.Wijmo.Controls.Design.Properties.Resources.ArrowUpIco;
			this.btnUp.Location = new Point(0x1a8, 0x5e);
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new Size(0x25, 0x1d);
			this.btnUp.TabIndex = 4;
			this.btnUp.Click += new EventHandler(this.btnUp_Click);
			base.AcceptButton = this._btnOK;
			base.AutoScaleDimensions = new SizeF(8f, 16f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this._btnCancel;
			base.ClientSize = new Size(0x1d9, 0x11c);
			base.Controls.Add(this.btnDown);
			base.Controls.Add(this.btnUp);
			base.Controls.Add(this.btnLeft);
			base.Controls.Add(this.btnRight);
			base.Controls.Add(this._btnOK);
			base.Controls.Add(this._btnCancel);
			base.Controls.Add(this.labSelectedFields);
			base.Controls.Add(this.lbSelectedFields);
			base.Controls.Add(this.labAvailableFields);
			base.Controls.Add(this.lbAvailableFields);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "FieldNamesForm";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("C1GridView.FieldNamesForm.Title");
			base.Load += new EventHandler(this.FieldNamesForm_Load);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
