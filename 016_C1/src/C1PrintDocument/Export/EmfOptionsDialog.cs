using System;
using System.ComponentModel;
using System.Resources;
using System.Drawing;
using System.Windows.Forms;

using C1.C1PrintDocument;
using C1.Util.Localization;

namespace C1.C1PrintDocument.Export
{
	/// <summary>
	/// Exporting to EMF options form
	/// </summary>
	[ToolboxItem(false)]
	public class EmfOptionsForm : C1BaseExportDialogForm
	{
		#region UI

		protected System.Windows.Forms.Button		m_btnCancel;
		protected System.Windows.Forms.Button		m_btnOK;
		/// <summary>
		/// This check box is the only storage for EmfPlusToEmfOnly. Both the form and the dialog
		/// properties read and write it directly.
		/// </summary>
		protected System.Windows.Forms.CheckBox m_chkConvertEmfPlusToEmfOnly;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Initializes a new instance of <b>EmfOptionsForm</b> class
		/// </summary>
		public EmfOptionsForm()
		{
			InitializeComponent();
			// Runs after InitializeComponent so the controls exist when their texts are replaced
			// by localized ones.
			Localizer.Translate(this, components);
		}

		/// <summary>
		/// Disposes resources used by the component
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The buttons' DialogResult values close the form with OK or Cancel. AcceptButton and
		/// CancelButton map Enter and Esc to them.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_chkConvertEmfPlusToEmfOnly = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnCancel.Location = new System.Drawing.Point(240, 48);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.TabIndex = 28;
			this.m_btnCancel.Text = "Cancel";
			// 
			// m_btnOK
			// 
			this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnOK.Location = new System.Drawing.Point(240, 16);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.TabIndex = 27;
			this.m_btnOK.Text = "OK";
			// 
			// m_chkConvertEmfPlusToEmfOnly
			// 
			this.m_chkConvertEmfPlusToEmfOnly.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkConvertEmfPlusToEmfOnly.Location = new System.Drawing.Point(12, 12);
			this.m_chkConvertEmfPlusToEmfOnly.Name = "m_chkConvertEmfPlusToEmfOnly";
			this.m_chkConvertEmfPlusToEmfOnly.Size = new System.Drawing.Size(204, 24);
			this.m_chkConvertEmfPlusToEmfOnly.TabIndex = 29;
			this.m_chkConvertEmfPlusToEmfOnly.Text = "Convert EmfPlus metafiles to EmfOnly";
			// 
			// EmfOptionsForm
			// 
			this.AcceptButton = this.m_btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(330, 79);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
										  this.m_chkConvertEmfPlusToEmfOnly,
										  this.m_btnCancel,
										  this.m_btnOK});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EmfOptionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Save as EMF";
			this.ResumeLayout(false);

		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the <see cref="EmfOptionsDialog"/> object, which is associated with this dialog form instance
		/// </summary>
		public new EmfOptionsDialog OwnerDialog
		{
			// Yields null when the owner is not an EmfOptionsDialog.
			get { return base.OwnerDialog as EmfOptionsDialog; }
		}

		/// <summary>
		/// Property specifies whether convert to EmfOnly regardless of EmfPlus or EmfOnly EMFs are.
		/// </summary>
		public virtual bool EmfPlusToEmfOnly
		{
			get { return m_chkConvertEmfPlusToEmfOnly.Checked; }
			set{ m_chkConvertEmfPlusToEmfOnly.Checked = value;}
		}

		#endregion
	}


	/// <summary>
	/// EMF options dialog
	/// </summary>
	public class EmfOptionsDialog : C1BaseExportDialog
	{
		/// <summary>
		/// Initializes a new instance of the <b>EmfOptionsDialog</b> class.
		/// </summary>
		public EmfOptionsDialog()
		{
			// Creates the form directly and links it back, so the form's OwnerDialog resolves. The
			// string overload leaves form creation to the base class.
			this.DialogFormProtected = new EmfOptionsForm();
			DialogFormProtected.OwnerDialog = this;
		}

		/// <summary>
		/// Initializes a new instance of the <b>EmfOptionsDialog</b> class.
		/// </summary>
		public EmfOptionsDialog(string dialogFormClassName)
			: base(dialogFormClassName)
		{
		}

		protected override Type GetDefaultDialogFormType()
		{
			return typeof(EmfOptionsForm);
		}

		#region Public Properties

		/// <summary>
		/// Gets the Windows Form, associated with the current dialog box.
		/// </summary>
		public new EmfOptionsForm DialogForm
		{
			get { return base.DialogForm as EmfOptionsForm; }
		}

		/// <summary>
		/// Property specifies whether convert to EmfOnly regardless of EmfPlus or EmfOnly EMFs are.
		/// </summary>
		public virtual bool EmfPlusToEmfOnly
		{
			// There is no separate field here. The value needs DialogForm to be an EmfOptionsForm,
			// since the as-cast gives null otherwise.
			get { return this.DialogForm.EmfPlusToEmfOnly; }
			set{ this.DialogForm.EmfPlusToEmfOnly = value; }
		}

		#endregion
	}
}
