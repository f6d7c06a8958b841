// The RTF export's options form and dialog (C1.C1PrintDocument.Export.RtfOptionsForm, RtfOptionsDialog). No part
// declares them: written from their callers, the RTF exporter (Export/RtfExportProvider.cs: the dialog made by the
// form's class name, its Preview option read and set) and the preview's form-class editor (107_C1), after the EMF
// export's form and dialog (Export/EmfOptionsDialog.cs).
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.C1PrintDocument.Export
{
	/// <summary>
	/// Exporting to RTF options form.
	/// </summary>
	[ToolboxItem(false)]
	public class RtfOptionsForm : C1BaseExportDialogForm
	{
		protected Button m_btnCancel;
		protected Button m_btnOK;
		/// <summary>The only storage of the Preview option.</summary>
		protected CheckBox m_chkPreview;
		private System.ComponentModel.Container components = null;

		public RtfOptionsForm()
		{
			InitializeComponent();
			Localizer.Translate(this, components);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.m_btnCancel = new Button();
			this.m_btnOK = new Button();
			this.m_chkPreview = new CheckBox();
			this.SuspendLayout();
			this.m_btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.m_btnCancel.DialogResult = DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = FlatStyle.System;
			this.m_btnCancel.Location = new System.Drawing.Point(240, 48);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.TabIndex = 2;
			this.m_btnCancel.Text = "Cancel";
			this.m_btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.m_btnOK.DialogResult = DialogResult.OK;
			this.m_btnOK.FlatStyle = FlatStyle.System;
			this.m_btnOK.Location = new System.Drawing.Point(240, 16);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.TabIndex = 1;
			this.m_btnOK.Text = "OK";
			this.m_chkPreview.FlatStyle = FlatStyle.System;
			this.m_chkPreview.Location = new System.Drawing.Point(12, 12);
			this.m_chkPreview.Name = "m_chkPreview";
			this.m_chkPreview.Size = new System.Drawing.Size(204, 24);
			this.m_chkPreview.TabIndex = 0;
			this.m_chkPreview.Text = "Open the document after exporting";
			this.AcceptButton = this.m_btnOK;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(330, 79);
			this.Controls.AddRange(new Control[] { this.m_chkPreview, this.m_btnCancel, this.m_btnOK });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RtfOptionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Save as RTF";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Gets the <see cref="RtfOptionsDialog"/> object associated with this form.
		/// </summary>
		public new RtfOptionsDialog OwnerDialog
		{
			get { return base.OwnerDialog as RtfOptionsDialog; }
		}

		/// <summary>
		/// Whether the document is opened for viewing after it is exported.
		/// </summary>
		public virtual bool Preview
		{
			get { return m_chkPreview.Checked; }
			set { m_chkPreview.Checked = value; }
		}
	}

	/// <summary>
	/// RTF options dialog.
	/// </summary>
	public class RtfOptionsDialog : C1BaseExportDialog
	{
		public RtfOptionsDialog()
		{
			this.DialogFormProtected = new RtfOptionsForm();
			DialogFormProtected.OwnerDialog = this;
		}

		public RtfOptionsDialog(string dialogFormClassName)
			: base(dialogFormClassName)
		{
		}

		protected override Type GetDefaultDialogFormType()
		{
			return typeof(RtfOptionsForm);
		}

		public new RtfOptionsForm DialogForm
		{
			get { return base.DialogForm as RtfOptionsForm; }
		}

		/// <summary>
		/// Whether the document is opened for viewing after it is exported.
		/// </summary>
		public virtual bool Preview
		{
			get { return this.DialogForm.Preview; }
			set { this.DialogForm.Preview = value; }
		}
	}
}
