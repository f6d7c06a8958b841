/*
 * A modal dialog that hosts a format editor control of type TFormatEditor above OK and Cancel
 * buttons. The constructor creates the editor and the buttons, lays them out in a three-column
 * table and wires the Load and click handlers. On Load the editor's PostFormLoad runs, so the
 * editor can finish its setup once the form exists. OK and Cancel set DialogResult and close the
 * form, and the caller reaches the edited settings through FormatEditor.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Windows.Forms.Design.Behavior;
using System.Web.UI.Design;
using Microsoft.Win32;
using C1.Web.Wijmo.Controls.Design.Localization;
using C1.Web.Wijmo.Controls.Design.WijmoControlDesigners;
using C1.Web.Wijmo.Controls;
using EnvDTE;
using C1.Web.Wijmo.Controls.Design.Utils;
using System.Security.Cryptography;
using System.Web.UI.Design.WebControls;

namespace C1.Web.Wijmo.Controls.Design.UITypeEditors
{
	internal class SetFormatDialog<TFormatEditor> : Form where TFormatEditor : System.Windows.Forms.Control, IFormatEditor, new()
	{
		private System.Windows.Forms.Button _cancelButton;
		private System.Windows.Forms.Button _okButton;
		private TFormatEditor _formatEditor;
		private TableLayoutPanel tableLayoutPanel1;

		public SetFormatDialog()
		{
			_cancelButton = new System.Windows.Forms.Button();
			_okButton = new System.Windows.Forms.Button();
			_formatEditor = new TFormatEditor();
			tableLayoutPanel1 = new TableLayoutPanel();

			// Layout is suspended while the children and sizes are set and resumed at the end, so
			// the table lays out once.
			tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();

			_cancelButton.AutoSize = true;
			_cancelButton.Dock = DockStyle.Fill;
			// Moving focus to Cancel does not trigger validation of the editor, so the dialog can
			// be dismissed even while the editor holds invalid input.
			_cancelButton.CausesValidation = false;
			_cancelButton.DialogResult = DialogResult.Cancel;
			_cancelButton.Margin = new Padding(0, 5, 12, 0);
			_cancelButton.TabIndex = 2;
			this._cancelButton.Text = C1Localizer.GetString("Base.Cancel");
			_cancelButton.Click += new EventHandler(CancelButton_Click);

			_okButton.AutoSize = true;
			_okButton.Dock = DockStyle.Fill;
			_okButton.Margin = new Padding(0, 5, 12, 0);
			_okButton.TabIndex = 1;
			this._okButton.Text = C1Localizer.GetString("Base.OK");
			_okButton.Click += new EventHandler(OKButton_Click);

			// The editor spans all three columns of row 0, and the OK and Cancel buttons sit in
			// columns 1 and 2 of row 1.
			tableLayoutPanel1.SetColumnSpan(_formatEditor, 3);
			_formatEditor.Dock = DockStyle.Fill;
			_formatEditor.Margin = new Padding(12, 12, 12, 3);
			_formatEditor.TabIndex = 0;

			tableLayoutPanel1.ColumnCount = 3;
			// Column 0 takes the spare width, which pushes the two 100-pixel button columns to the
			// right.
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
			tableLayoutPanel1.Controls.Add(_formatEditor, 0, 0);
			tableLayoutPanel1.Controls.Add(_okButton, 1, 1);
			tableLayoutPanel1.Controls.Add(_cancelButton, 2, 1);
			tableLayoutPanel1.Dock = DockStyle.Fill;
			tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 3;
			// Row 0 grows with the form, row 1 sizes itself to the buttons, and row 2 is a
			// 10-pixel bottom margin.
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
			tableLayoutPanel1.Size = new System.Drawing.Size(532, 423);
			tableLayoutPanel1.TabIndex = 0;

			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(396, 430);
			this.Controls.Add(tableLayoutPanel1);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			// Enter triggers OK and Esc triggers Cancel.
			this.AcceptButton = _okButton;
			this.CancelButton = _cancelButton;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = C1Localizer.GetString("GaldaZoSetFormatDialog.DialogTitle");

			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);

			this.Load += new EventHandler(SetFormatDialog_Load);
		}

		#region ** form events

		private void SetFormatDialog_Load(object sender, EventArgs e)
		{
			this._formatEditor.PostFormLoad();
		}

		private void OKButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Replaces the localized default title set in the constructor.
		/// </summary>
		internal void SetTitle(string title)
		{
			this.Text = title;
		}

		private void CancelButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		#endregion

		/// <summary>
		/// Gives callers the hosted editor so they can set or read its state around showing the
		/// dialog.
		/// </summary>
		public TFormatEditor FormatEditor
		{
			get { return this._formatEditor; }
		}
	}
}
