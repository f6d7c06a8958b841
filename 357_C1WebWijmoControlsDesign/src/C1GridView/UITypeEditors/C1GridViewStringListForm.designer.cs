using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace C1.Web.Wijmo.Controls.Design.C1GridView.UITypeEditors
{
	internal partial class C1GridViewStringListForm
	{
		private IContainer components;
		private TextBox tbLines;
		private Button _btnCancel;
		private Button _btnOK;
		private Label label1;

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
			this.tbLines = new TextBox();
			this._btnOK = new Button();
			this._btnCancel = new Button();
			this.label1 = new Label();
			base.SuspendLayout();
			this.tbLines.AcceptsReturn = true;
			this.tbLines.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
			this.tbLines.Location = new Point(12, 0x1d);
			this.tbLines.Multiline = true;
			this.tbLines.Name = "tbLines";
			this.tbLines.ScrollBars = ScrollBars.Vertical;
			this.tbLines.Size = new Size(0x11a, 0xb9);
			this.tbLines.TabIndex = 0;
			this._btnOK.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
			this._btnOK.DialogResult = DialogResult.OK;
			this._btnOK.Location = new Point(0x59, 0xe7);
			this._btnOK.Name = "_btnOK";
			this._btnOK.Size = new Size(100, 0x1d);
			this._btnOK.TabIndex = 1;
			this._btnOK.Text = C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("Base.OK");
			this._btnOK.Click += new EventHandler(this._btnOK_Click);
			this._btnCancel.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
			this._btnCancel.DialogResult = DialogResult.Cancel;
			this._btnCancel.Location = new Point(0xc3, 0xe7);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new Size(100, 0x1d);
			this._btnCancel.TabIndex = 2;
			this._btnCancel.Text = C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("Base.Cancel");
			this.label1.AutoSize = true;
			this.label1.Location = new Point(13, 8);
			this.label1.Name = "label1";
			this.label1.Size = new Size(0xcd, 0x11);
			this.label1.TabIndex = 3;
			this.label1.Text = C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("C1GridView.StringListForm.EnterStrings");
			base.AcceptButton = this._btnOK;
			base.AutoScaleDimensions = new SizeF(8f, 16f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this._btnCancel;
			base.ClientSize = new Size(0x133, 272);
			base.Controls.Add(this.label1);
			base.Controls.Add(this._btnOK);
			base.Controls.Add(this._btnCancel);
			base.Controls.Add(this.tbLines);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "StringListForm";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("C1GridView.StringListForm.StringListEditor");
			base.Load += new EventHandler(this.StringListForm_Load);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
