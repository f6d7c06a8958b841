/*
 * Dialog that asks for a toolbar name: designer code prefills the text box, and OK and Cancel are
 * the form's accept and cancel buttons, so Enter and Esc close it with the matching DialogResult.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	public class C1NewToolbarForm : System.Windows.Forms.Form
	{
		#region MyRegion
		protected System.Windows.Forms.TextBox m_toolbarName;
		protected System.Windows.Forms.Label m_prompt;
		protected System.Windows.Forms.Button m_btnOK;
		protected System.Windows.Forms.Button m_btnCancel;

		public C1NewToolbarForm()
		{

			InitializeComponent();
			// Runs after InitializeComponent so the controls it is handed already exist.
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.CalviNix.Localization.DesignStrings), this, typeof(C1NewToolbarForm));
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}

		#endregion



		/// <summary>
		/// Reads and writes the text box directly, so it can be set before the dialog is shown and
		/// read after it closes; no check is made, so an empty name comes back as is.
		/// </summary>
		public string ToolbarName
		{
			get 
			{
				return m_toolbarName.Text;
			}
			set
			{
				m_toolbarName.Text = value;
			}
		}

		#region Designer code
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_toolbarName = new System.Windows.Forms.TextBox();
			this.m_prompt = new System.Windows.Forms.Label();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_toolbarName
			// 
			this.m_toolbarName.Location = new System.Drawing.Point(15, 27);
			this.m_toolbarName.Name = "m_toolbarName";
			this.m_toolbarName.Size = new System.Drawing.Size(225, 20);
			this.m_toolbarName.TabIndex = 0;
			this.m_toolbarName.Text = "Custom1";
			// 
			// m_prompt
			// 
			this.m_prompt.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_prompt.Location = new System.Drawing.Point(13, 9);
			this.m_prompt.Name = "m_prompt";
			this.m_prompt.Size = new System.Drawing.Size(99, 15);
			this.m_prompt.TabIndex = 1;
			this.m_prompt.Text = "New toolbar name";
			// 
			// m_btnOK
			// 
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnOK.Location = new System.Drawing.Point(79, 55);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.TabIndex = 2;
			this.m_btnOK.Text = "OK";
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnCancel.Location = new System.Drawing.Point(166, 55);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.TabIndex = 3;
			this.m_btnCancel.Text = "Cancel";
			// 
			// C1NewToolbarForm
			// 
			this.AcceptButton = this.m_btnOK;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(258, 86);
			this.ControlBox = false;
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOK);
			this.Controls.Add(this.m_prompt);
			this.Controls.Add(this.m_toolbarName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "C1NewToolbarForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "New toolbar";
			this.TopMost = true;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
