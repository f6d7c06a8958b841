/*
 * Collects PDF export options in a Windows Forms dialog: compression, font embedding, Acrobat
 * preview, owner and user passwords each entered twice, and four permission checkboxes. The public
 * properties map straight onto control state, and PdfOptionsDialog reads and writes through them.
 * Clicking OK validates the password pairs and warns when permissions are restricted without an
 * owner password, setting DialogResult.OK only when the checks pass; Cancel closes through its own
 * DialogResult. Message texts come from UIStrings when it is set, otherwise from
 * C1DefaultUIStrings.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security;

namespace C1.C1PrintDocument.Export
{
	public class PdfOptionsForm : C1BaseExportDialogForm
	{

		/// <summary>
		/// Protected controls that the public properties and OnOKButtonClick read directly;
		/// subclasses can reach them too.
		/// </summary>
		protected System.Windows.Forms.CheckBox m_chkEmbedFonts;
        protected System.Windows.Forms.TextBox m_txtSecurityConfirmUserPassword;
        protected System.Windows.Forms.TextBox m_txtSecurityUserPassword;
        protected System.Windows.Forms.CheckBox m_chkPreview;
        protected System.Windows.Forms.Button m_btnCancel;
        protected System.Windows.Forms.Button m_btnOK;
        protected System.Windows.Forms.CheckBox m_chkSecurityAllowEditAnnotations;
        protected System.Windows.Forms.CheckBox m_chkSecurityAllowEditContent;
        protected System.Windows.Forms.CheckBox m_chkSecurityAllowCopyContent;
        protected System.Windows.Forms.CheckBox m_chkSecurityAllowPrint;
        protected System.Windows.Forms.CheckBox m_chkCompress;
        protected System.Windows.Forms.TextBox m_txtSecurityConfirmOwnerPassword;
        protected System.Windows.Forms.TextBox m_txtSecurityOwnerPassword;
        protected System.Windows.Forms.GroupBox m_SecurityGroupBox;
        protected System.Windows.Forms.GroupBox m_RestrictionsGroupBox;
        protected System.Windows.Forms.Label m_lblOwnerPwd;
        protected System.Windows.Forms.Label m_lblOwnerPwd2;
        protected System.Windows.Forms.Label m_lblUserPwd;
        protected System.Windows.Forms.Label m_lblUserPwd2;
        protected System.Windows.Forms.Label m_lblUserPwdHelp;
        protected System.Windows.Forms.Button m_btnDocumentInfo;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PdfOptionsForm()
		{
			// Localization runs after InitializeComponent, so the controls and component container
			// it receives already exist.
			InitializeComponent();
			C1.Util.Localization.Localizer.Localize(this, components);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only an explicit Dispose call (disposing true) releases the component container; the
			// base cleanup runs in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_chkEmbedFonts = new System.Windows.Forms.CheckBox();
            this.m_SecurityGroupBox = new System.Windows.Forms.GroupBox();
            this.m_lblUserPwdHelp = new System.Windows.Forms.Label();
            this.m_txtSecurityConfirmUserPassword = new System.Windows.Forms.TextBox();
            this.m_txtSecurityUserPassword = new System.Windows.Forms.TextBox();
            this.m_lblUserPwd2 = new System.Windows.Forms.Label();
            this.m_lblUserPwd = new System.Windows.Forms.Label();
            this.m_chkPreview = new System.Windows.Forms.CheckBox();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_RestrictionsGroupBox = new System.Windows.Forms.GroupBox();
            this.m_txtSecurityConfirmOwnerPassword = new System.Windows.Forms.TextBox();
            this.m_txtSecurityOwnerPassword = new System.Windows.Forms.TextBox();
            this.m_lblOwnerPwd2 = new System.Windows.Forms.Label();
            this.m_lblOwnerPwd = new System.Windows.Forms.Label();
            this.m_chkSecurityAllowEditAnnotations = new System.Windows.Forms.CheckBox();
            this.m_chkSecurityAllowEditContent = new System.Windows.Forms.CheckBox();
            this.m_chkSecurityAllowCopyContent = new System.Windows.Forms.CheckBox();
            this.m_chkSecurityAllowPrint = new System.Windows.Forms.CheckBox();
            this.m_chkCompress = new System.Windows.Forms.CheckBox();
            this.m_btnDocumentInfo = new System.Windows.Forms.Button();
            this.m_SecurityGroupBox.SuspendLayout();
            this.m_RestrictionsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_chkEmbedFonts
            // 
            this.m_chkEmbedFonts.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_chkEmbedFonts.Location = new System.Drawing.Point(16, 32);
            this.m_chkEmbedFonts.Name = "m_chkEmbedFonts";
            this.m_chkEmbedFonts.Size = new System.Drawing.Size(232, 24);
            this.m_chkEmbedFonts.TabIndex = 1;
            this.m_chkEmbedFonts.Text = "Embed TrueType fonts";
            // 
            // m_SecurityGroupBox
            // 
            this.m_SecurityGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                      this.m_lblUserPwdHelp,
                                                                                      this.m_txtSecurityConfirmUserPassword,
                                                                                      this.m_txtSecurityUserPassword,
                                                                                      this.m_lblUserPwd2,
                                                                                      this.m_lblUserPwd});
            this.m_SecurityGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_SecurityGroupBox.Location = new System.Drawing.Point(8, 64);
            this.m_SecurityGroupBox.Name = "m_SecurityGroupBox";
            this.m_SecurityGroupBox.Size = new System.Drawing.Size(248, 112);
            this.m_SecurityGroupBox.TabIndex = 2;
            this.m_SecurityGroupBox.TabStop = false;
            this.m_SecurityGroupBox.Text = " Document security: ";
            // 
            // m_lblUserPwdHelp
            // 
            this.m_lblUserPwdHelp.Location = new System.Drawing.Point(16, 72);
            this.m_lblUserPwdHelp.Name = "m_lblUserPwdHelp";
            this.m_lblUserPwdHelp.Size = new System.Drawing.Size(224, 32);
            this.m_lblUserPwdHelp.TabIndex = 4;
            this.m_lblUserPwdHelp.Text = "(Password is used to protect the document from viewing.)";
            // 
            // m_txtSecurityConfirmUserPassword
            // 
            this.m_txtSecurityConfirmUserPassword.Location = new System.Drawing.Point(136, 40);
            this.m_txtSecurityConfirmUserPassword.MaxLength = 32;
            this.m_txtSecurityConfirmUserPassword.Name = "m_txtSecurityConfirmUserPassword";
            this.m_txtSecurityConfirmUserPassword.PasswordChar = '*';
            this.m_txtSecurityConfirmUserPassword.TabIndex = 1;
            this.m_txtSecurityConfirmUserPassword.Text = "";
            // 
            // m_txtSecurityUserPassword
            // 
            this.m_txtSecurityUserPassword.Location = new System.Drawing.Point(136, 16);
            this.m_txtSecurityUserPassword.MaxLength = 32;
            this.m_txtSecurityUserPassword.Name = "m_txtSecurityUserPassword";
            this.m_txtSecurityUserPassword.PasswordChar = '*';
            this.m_txtSecurityUserPassword.TabIndex = 0;
            this.m_txtSecurityUserPassword.Text = "";
            // 
            // m_lblUserPwd2
            // 
            this.m_lblUserPwd2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_lblUserPwd2.Location = new System.Drawing.Point(16, 43);
            this.m_lblUserPwd2.Name = "m_lblUserPwd2";
            this.m_lblUserPwd2.Size = new System.Drawing.Size(120, 14);
            this.m_lblUserPwd2.TabIndex = 3;
            this.m_lblUserPwd2.Text = "Confirm user password:";
            this.m_lblUserPwd2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_lblUserPwd
            // 
            this.m_lblUserPwd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_lblUserPwd.Location = new System.Drawing.Point(16, 19);
            this.m_lblUserPwd.Name = "m_lblUserPwd";
            this.m_lblUserPwd.Size = new System.Drawing.Size(120, 14);
            this.m_lblUserPwd.TabIndex = 2;
            this.m_lblUserPwd.Text = "User password:";
            this.m_lblUserPwd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_chkPreview
            // 
            this.m_chkPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_chkPreview.Location = new System.Drawing.Point(16, 224);
            this.m_chkPreview.Name = "m_chkPreview";
            this.m_chkPreview.Size = new System.Drawing.Size(216, 24);
            this.m_chkPreview.TabIndex = 4;
            this.m_chkPreview.Text = "Preview in Adobe Acrobat Reader";
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_btnCancel.Location = new System.Drawing.Point(448, 224);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.TabIndex = 6;
            this.m_btnCancel.Text = "Cancel";
            // 
            // m_btnOK
            // 
            this.m_btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_btnOK.Location = new System.Drawing.Point(448, 192);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.TabIndex = 5;
            this.m_btnOK.Text = "OK";
            this.m_btnOK.Click += new System.EventHandler(this.OnOKButtonClick);
            // 
            // m_RestrictionsGroupBox
            // 
            this.m_RestrictionsGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                          this.m_txtSecurityConfirmOwnerPassword,
                                                                                          this.m_txtSecurityOwnerPassword,
                                                                                          this.m_lblOwnerPwd2,
                                                                                          this.m_lblOwnerPwd,
                                                                                          this.m_chkSecurityAllowEditAnnotations,
                                                                                          this.m_chkSecurityAllowEditContent,
                                                                                          this.m_chkSecurityAllowCopyContent,
                                                                                          this.m_chkSecurityAllowPrint});
            this.m_RestrictionsGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_RestrictionsGroupBox.Location = new System.Drawing.Point(264, 8);
            this.m_RestrictionsGroupBox.Name = "m_RestrictionsGroupBox";
            this.m_RestrictionsGroupBox.Size = new System.Drawing.Size(256, 168);
            this.m_RestrictionsGroupBox.TabIndex = 3;
            this.m_RestrictionsGroupBox.TabStop = false;
            this.m_RestrictionsGroupBox.Text = " Document restrictions: ";
            // 
            // m_txtSecurityConfirmOwnerPassword
            // 
            this.m_txtSecurityConfirmOwnerPassword.Location = new System.Drawing.Point(144, 40);
            this.m_txtSecurityConfirmOwnerPassword.MaxLength = 32;
            this.m_txtSecurityConfirmOwnerPassword.Name = "m_txtSecurityConfirmOwnerPassword";
            this.m_txtSecurityConfirmOwnerPassword.PasswordChar = '*';
            this.m_txtSecurityConfirmOwnerPassword.TabIndex = 1;
            this.m_txtSecurityConfirmOwnerPassword.Text = "";
            // 
            // m_txtSecurityOwnerPassword
            // 
            this.m_txtSecurityOwnerPassword.Location = new System.Drawing.Point(144, 16);
            this.m_txtSecurityOwnerPassword.MaxLength = 32;
            this.m_txtSecurityOwnerPassword.Name = "m_txtSecurityOwnerPassword";
            this.m_txtSecurityOwnerPassword.PasswordChar = '*';
            this.m_txtSecurityOwnerPassword.TabIndex = 0;
            this.m_txtSecurityOwnerPassword.Text = "";
            // 
            // m_lblOwnerPwd2
            // 
            this.m_lblOwnerPwd2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_lblOwnerPwd2.Location = new System.Drawing.Point(16, 43);
            this.m_lblOwnerPwd2.Name = "m_lblOwnerPwd2";
            this.m_lblOwnerPwd2.Size = new System.Drawing.Size(128, 14);
            this.m_lblOwnerPwd2.TabIndex = 3;
            this.m_lblOwnerPwd2.Text = "Confirm owner password:";
            this.m_lblOwnerPwd2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_lblOwnerPwd
            // 
            this.m_lblOwnerPwd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_lblOwnerPwd.Location = new System.Drawing.Point(16, 19);
            this.m_lblOwnerPwd.Name = "m_lblOwnerPwd";
            this.m_lblOwnerPwd.Size = new System.Drawing.Size(128, 14);
            this.m_lblOwnerPwd.TabIndex = 2;
            this.m_lblOwnerPwd.Text = "Owner password:";
            this.m_lblOwnerPwd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_chkSecurityAllowEditAnnotations
            // 
            this.m_chkSecurityAllowEditAnnotations.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_chkSecurityAllowEditAnnotations.Location = new System.Drawing.Point(16, 136);
            this.m_chkSecurityAllowEditAnnotations.Name = "m_chkSecurityAllowEditAnnotations";
            this.m_chkSecurityAllowEditAnnotations.Size = new System.Drawing.Size(216, 24);
            this.m_chkSecurityAllowEditAnnotations.TabIndex = 7;
            this.m_chkSecurityAllowEditAnnotations.Text = "Allow annotations editing";
            // 
            // m_chkSecurityAllowEditContent
            // 
            this.m_chkSecurityAllowEditContent.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_chkSecurityAllowEditContent.Location = new System.Drawing.Point(16, 112);
            this.m_chkSecurityAllowEditContent.Name = "m_chkSecurityAllowEditContent";
            this.m_chkSecurityAllowEditContent.Size = new System.Drawing.Size(216, 24);
            this.m_chkSecurityAllowEditContent.TabIndex = 6;
            this.m_chkSecurityAllowEditContent.Text = "Allow content editing";
            // 
            // m_chkSecurityAllowCopyContent
            // 
            this.m_chkSecurityAllowCopyContent.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_chkSecurityAllowCopyContent.Location = new System.Drawing.Point(16, 88);
            this.m_chkSecurityAllowCopyContent.Name = "m_chkSecurityAllowCopyContent";
            this.m_chkSecurityAllowCopyContent.Size = new System.Drawing.Size(216, 24);
            this.m_chkSecurityAllowCopyContent.TabIndex = 5;
            this.m_chkSecurityAllowCopyContent.Text = "Allow content copying or extraction";
            // 
            // m_chkSecurityAllowPrint
            // 
            this.m_chkSecurityAllowPrint.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_chkSecurityAllowPrint.Location = new System.Drawing.Point(16, 64);
            this.m_chkSecurityAllowPrint.Name = "m_chkSecurityAllowPrint";
            this.m_chkSecurityAllowPrint.Size = new System.Drawing.Size(216, 24);
            this.m_chkSecurityAllowPrint.TabIndex = 4;
            this.m_chkSecurityAllowPrint.Text = "Allow printing";
            // 
            // m_chkCompress
            // 
            this.m_chkCompress.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_chkCompress.Location = new System.Drawing.Point(16, 8);
            this.m_chkCompress.Name = "m_chkCompress";
            this.m_chkCompress.Size = new System.Drawing.Size(232, 24);
            this.m_chkCompress.TabIndex = 0;
            this.m_chkCompress.Text = "Use compression";
            // 
            // m_btnDocumentInfo
            // 
            this.m_btnDocumentInfo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_btnDocumentInfo.Location = new System.Drawing.Point(16, 192);
            this.m_btnDocumentInfo.Name = "m_btnDocumentInfo";
            this.m_btnDocumentInfo.Size = new System.Drawing.Size(96, 23);
            this.m_btnDocumentInfo.TabIndex = 7;
            this.m_btnDocumentInfo.Text = "Document Info...";
            this.m_btnDocumentInfo.Click += new System.EventHandler(this.m_btnDocumentInfo_Click);
            // 
            // PdfOptionsForm
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(530, 255);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                    this.m_btnDocumentInfo,
                                                                    this.m_chkEmbedFonts,
                                                                    this.m_SecurityGroupBox,
                                                                    this.m_chkPreview,
                                                                    this.m_btnCancel,
                                                                    this.m_btnOK,
                                                                    this.m_RestrictionsGroupBox,
                                                                    this.m_chkCompress});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PdfOptionsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Save as PDF";
            this.m_SecurityGroupBox.ResumeLayout(false);
            this.m_RestrictionsGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        #region Private Strings

        /// <summary>
        /// Gets the caption for the Errors Messages Boxes in the PdfOptionsForm.
        /// </summary>
        protected string ErrorCaption
        {
            get
            {
                #pragma warning disable 618
                // UIStrings is obsolete, hence warning 618 is suppressed; when it is set, its
                // entry overrides the built-in default from C1DefaultUIStrings.
                if( null != UIStrings )
                return  UIStrings[UIStringsEnum.PdfExportErrorCaption];
                #pragma warning restore 618 // "Obsolete"
                return C1DefaultUIStrings.ErrorCaption;
            }
        }

        /// <summary>
        /// Gets the text for Errors when Owner Passwords do not match in the PdfOptionsForm.
        /// </summary>
        protected string ErrorOwnerPasswordText
        {
            get
            {
                #pragma warning disable 618
                if ( null != UIStrings)
                return UIStrings[UIStringsEnum.PdfExportErrorOwnerPwdMismatch];
                #pragma warning restore 618 // "Obsolete"
                return C1DefaultUIStrings.OwnerPasswordsMismatch;
            }
        }

        /// <summary>
        /// Gets the text for Errors when User Passwords do not match for the PdfOptionsForm.
        /// </summary>
        protected string ErrorUserPasswordText
        {
            get
            {
                #pragma warning disable 618
                // Same fallback pattern as ErrorCaption: the UIStrings entry first, the built-in
                // text when UIStrings is null.
                if ( null != UIStrings)
                    return UIStrings[UIStringsEnum.PdfExportErrorUserPwdMismatch];
                #pragma warning restore 618 // "Obsolete"
                return C1DefaultUIStrings.UserPasswordsMismatch;
            }
        }

        /// <summary>
        /// Gets the caption for Warning Messages for the PdfOptionsForm.
        /// </summary>
        protected string WarningCaption
        {
            get
            {
                #pragma warning disable 618
                if ( null != UIStrings)
                    return UIStrings[UIStringsEnum.PdfExportWarningCaption];
                #pragma warning restore 618 // "Obsolete"
                return C1DefaultUIStrings.WarningCaption;
            }
        }

        /// <summary>
        /// Gets the text for Restriction Warning alert.
        /// </summary>
        protected string RestrictionsWarning
        {
            get
            {
                #pragma warning disable 618
                // Shown from OnOKButtonClick when no owner password is given but at least one
                // permission box is cleared.
                if ( null != UIStrings)
                    return UIStrings[UIStringsEnum.PdfExportRestrictionsWarning];
                #pragma warning restore 618 // "Obsolete"
                return C1DefaultUIStrings.NoOwnerPasswordWarning;
            }
        }

        #endregion


        #region Public Properties

        /// <summary>
        /// Null when the base owner is not a PdfOptionsDialog.
        /// </summary>
        public new PdfOptionsDialog OwnerDialog
        {
            get { return base.OwnerDialog as PdfOptionsDialog; }
        }

        /// <summary>
        /// The bool properties are thin views over checkbox state; nothing is cached, so reads
        /// always reflect the current controls.
        /// </summary>
        public virtual bool UseCompression
        {
            get { return m_chkCompress.Checked; }
            set { m_chkCompress.Checked = value; }
        }

        public virtual bool EmbedTrueTypeFonts
        {
            get { return this.m_chkEmbedFonts.Checked; }
            set { this.m_chkEmbedFonts.Checked = value; }
        }

        public virtual bool PreviewInAcrobat
        {
            get { return m_chkPreview.Checked; }
            set { m_chkPreview.Checked = value; }
        }

        /// <summary>
        /// Setting writes both the entry and confirmation boxes, so a value assigned in code passes
        /// the match check in OnOKButtonClick. The getter returns only the entry box, which accepts
        /// at most 32 characters.
        /// </summary>
        public virtual string SecurityOwnerPassword
        {
            get { return m_txtSecurityOwnerPassword.Text; }
            set
            {
                m_txtSecurityOwnerPassword.Text = value;
                m_txtSecurityConfirmOwnerPassword.Text = value;
            }
        }

        /// <summary>
        /// Same dual write as SecurityOwnerPassword, keeping the user password pair in step.
        /// </summary>
        public virtual string SecurityUserPassword
        {
            get { return m_txtSecurityUserPassword.Text; }
            set
            {
                m_txtSecurityUserPassword.Text = value;
                m_txtSecurityConfirmUserPassword.Text = value;
            }
        }

        public virtual bool SecurityAllowPrint
        {
            get { return m_chkSecurityAllowPrint.Checked; }
            set { m_chkSecurityAllowPrint.Checked = value; }
        }

        public virtual bool SecurityAllowCopyContent
        {
            get {return m_chkSecurityAllowCopyContent.Checked;}
            set {m_chkSecurityAllowCopyContent.Checked = value;}
        }

        public virtual bool SecurityAllowEditContent
        {
            get { return m_chkSecurityAllowEditContent.Checked; }
            set { m_chkSecurityAllowEditContent.Checked = value; }
        }

        public virtual bool SecurityAllowEditAnnotations
        {
            get { return m_chkSecurityAllowEditAnnotations.Checked; }
            set { m_chkSecurityAllowEditAnnotations.Checked = value; }
        }

        #endregion

        #region Window/Control Events

        /// <summary>
        /// OK has no DialogResult of its own, so the form closes only when this handler assigns
        /// DialogResult.OK; every failed check leaves it open.
        /// </summary>
        private void OnOKButtonClick(object sender, System.EventArgs e)
        {
            // The owner pair is checked before the user pair, so at most one mismatch error
            // appears per click. For example, owner "abc" with confirmation "abd" reports the
            // owner mismatch even if the user pair also differs.
            if (m_txtSecurityConfirmOwnerPassword.Text != m_txtSecurityOwnerPassword.Text)
            {
                // Focus moves to the entry box first, so after the error is dismissed the user is
                // back on the field to retype.
                this.ActiveControl = m_txtSecurityOwnerPassword;
                MessageBox.Show(this, ErrorOwnerPasswordText, ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (m_txtSecurityConfirmUserPassword.Text != m_txtSecurityUserPassword.Text)
            {
                this.ActiveControl = m_txtSecurityUserPassword;
                MessageBox.Show(this, ErrorUserPasswordText, ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if ((null == m_txtSecurityOwnerPassword.Text || m_txtSecurityOwnerPassword.Text.Length == 0))
            {
                if (!this.m_chkSecurityAllowCopyContent.Checked || !this.m_chkSecurityAllowEditAnnotations.Checked ||
                      !this.m_chkSecurityAllowEditContent.Checked || !this.m_chkSecurityAllowPrint.Checked)
                {
                    // Answering No returns focus to the owner password box and keeps the form
                    // open, while Yes falls through to accept. For example, an empty owner
                    // password with only Allow printing cleared still closes with OK after Yes.
                    if (MessageBox.Show(this, RestrictionsWarning, WarningCaption, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning) == DialogResult.No)
                    {
                        this.ActiveControl = m_txtSecurityOwnerPassword;
                        return;
                    }
                }
                DialogResult = DialogResult.OK;
            }
            else
                DialogResult = DialogResult.OK;
        }

		/// <summary>
		/// Delegates entirely to EditDocumentInfo; no option values on this form are read or
		/// changed here.
		/// </summary>
		private void m_btnDocumentInfo_Click(object sender, System.EventArgs e)
		{
		    EditDocumentInfo();
		}

        #endregion

	}
}
