/*
 * Modal dialog that wraps a ComboListUIControl above OK and Cancel buttons and passes its
 * ComboList string straight through to that control. The OK button's DialogResult lets ShowDialog
 * report acceptance, and CancelButton makes Escape cancel.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Win.BrateTra.Design
{
	internal class ComboListForm : System.Windows.Forms.Form
	{
		#region Designer Generated Code
		private System.ComponentModel.IContainer components;

		public ComboListForm()
			: base()
		{
			InitializeComponent();
			// Runs after InitializeComponent so the controls and the components container handed
			// over already exist.
			C1.Util.Localization.C1Localizer.LocalizeForm(this, components);
		}

		public string ComboList
		{
			get { return comboListUIControl1.ComboList; }
			set { comboListUIControl1.ComboList = value; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Forms Designer

		private void InitializeComponent()
		{
			this.comboListUIControl1 = new C1.Win.BrateTra.Design.ComboListUIControl();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// comboListUIControl1
			// 
			this.comboListUIControl1.ComboList = "";
			this.comboListUIControl1.Location = new System.Drawing.Point(12, 12);
			this.comboListUIControl1.Name = "comboListUIControl1";
			this.comboListUIControl1.Size = new System.Drawing.Size(328, 187);
			this.comboListUIControl1.TabIndex = 1;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(265, 215);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(184, 215);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// ComboListForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(352, 250);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.comboListUIControl1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ComboListForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Combo List";
			this.ResumeLayout(false);

		}
		#endregion
		#region Private Data Members
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private C1.Win.BrateTra.Design.ComboListUIControl comboListUIControl1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		#endregion
		#endregion
	}
}
