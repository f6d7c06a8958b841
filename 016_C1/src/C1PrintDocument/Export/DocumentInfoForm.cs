/*
 * A modal Windows Forms dialog for viewing and editing document metadata (title, author, subject,
 * keywords, creation and revision times and more) that goes with an export. Setting DocumentInfo
 * copies the given object into a privately held instance and fills the controls from it. Reading
 * DocumentInfo writes the controls back into that same instance and returns it. SupportedFields
 * enables only the label and control pairs whose flag is set, and it shows a warning unless the
 * value equals All.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.C1PrintDocument.Util;

namespace C1.C1PrintDocument.Export
{
	#region класс DocumentInfoForm

	/// <summary>
	/// Summary description for DocumentInfoForm.
	/// </summary>
	public class DocumentInfoForm : C1.C1PrintDocument.Util.C1BaseDialogForm
	{
		#region Protected Controls

		protected System.Windows.Forms.Button m_btnOk;
		protected System.Windows.Forms.Button m_btnCancel;
		protected System.Windows.Forms.TextBox m_txtTitle;
		protected System.Windows.Forms.TextBox m_txtAuthor;
		protected System.Windows.Forms.TextBox m_txtManager;
		protected System.Windows.Forms.TextBox m_txtOperator;
		protected System.Windows.Forms.TextBox m_txtCompany;
		protected System.Windows.Forms.TextBox m_txtSubject;
		protected System.Windows.Forms.TextBox m_txtComment;
		protected System.Windows.Forms.TextBox m_txtKeywords;
		protected System.Windows.Forms.TextBox m_txtCreator;
		protected System.Windows.Forms.TextBox m_txtProducer;
		protected System.Windows.Forms.DateTimePicker m_dtpCreationTime;
		protected System.Windows.Forms.DateTimePicker m_dtpRevisionTime;

		protected System.Windows.Forms.Label m_lblTitle;
		protected System.Windows.Forms.Label m_lblAuthor;
		protected System.Windows.Forms.Label m_lblManager;
		protected System.Windows.Forms.Label m_lblOperator;
		protected System.Windows.Forms.Label m_lblCreator;
		protected System.Windows.Forms.Label m_lblCompany;
		protected System.Windows.Forms.Label m_lblComment;
		protected System.Windows.Forms.Label m_lblSubject;
		protected System.Windows.Forms.Label m_lblCreationTime;
		protected System.Windows.Forms.Label m_lblRevisionTime;
		protected System.Windows.Forms.Label m_lblKeywords;
		protected System.Windows.Forms.Label m_lblKeywordsHelp;
		protected System.Windows.Forms.Label m_lblProducer;
		protected System.Windows.Forms.Label m_lblUnsupportedFieldsWarn;

		#endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Private Fields

		/// <summary>
		/// Callers receive this same instance on every get. A reference kept from an earlier get is
		/// overwritten by the next one.
		/// </summary>
		private DocumentInfo m_documentInfo = new DocumentInfo();
		/// <summary>
		/// The initial value alone changes no control. Enabling, disabling and the warning label
		/// only change when the SupportedFields setter runs.
		/// </summary>
		private DocumentInfoFields m_supportedFields = DocumentInfoFields.All;

		#endregion

		public DocumentInfoForm() : base()
		{
			// Controls and components must exist before Localize can translate their texts, so
			// this order is required.
			InitializeComponent();
			C1.Util.Localization.Localizer.Localize(this, components);
		}

		#region Dispose

		/// <summary>
		/// The designer's component container is released only on an explicit dispose, not from a
		/// finalizer.
		/// </summary>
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

		#endregion

		#region Component visual initialization

		/// <summary>
		/// The tab order runs through the inputs top to bottom (0 to 11), then OK (12) and Cancel
		/// (13). Both buttons carry a DialogResult, and AcceptButton and CancelButton map Enter and
		/// Escape to them, so the form closes with OK or Cancel without any click handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_lblTitle = new System.Windows.Forms.Label();
			this.m_txtTitle = new System.Windows.Forms.TextBox();
			this.m_txtAuthor = new System.Windows.Forms.TextBox();
			this.m_txtManager = new System.Windows.Forms.TextBox();
			this.m_txtOperator = new System.Windows.Forms.TextBox();
			this.m_txtCompany = new System.Windows.Forms.TextBox();
			this.m_txtSubject = new System.Windows.Forms.TextBox();
			this.m_txtComment = new System.Windows.Forms.TextBox();
			this.m_dtpCreationTime = new System.Windows.Forms.DateTimePicker();
			this.m_dtpRevisionTime = new System.Windows.Forms.DateTimePicker();
			this.m_txtKeywords = new System.Windows.Forms.TextBox();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_lblAuthor = new System.Windows.Forms.Label();
			this.m_lblManager = new System.Windows.Forms.Label();
			this.m_lblOperator = new System.Windows.Forms.Label();
			this.m_lblCreator = new System.Windows.Forms.Label();
			this.m_lblCompany = new System.Windows.Forms.Label();
			this.m_lblComment = new System.Windows.Forms.Label();
			this.m_lblSubject = new System.Windows.Forms.Label();
			this.m_lblCreationTime = new System.Windows.Forms.Label();
			this.m_lblRevisionTime = new System.Windows.Forms.Label();
			this.m_lblKeywords = new System.Windows.Forms.Label();
			this.m_lblKeywordsHelp = new System.Windows.Forms.Label();
			this.m_txtCreator = new System.Windows.Forms.TextBox();
			this.m_txtProducer = new System.Windows.Forms.TextBox();
			this.m_lblProducer = new System.Windows.Forms.Label();
			this.m_lblUnsupportedFieldsWarn = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_lblTitle
			// 
			this.m_lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.m_lblTitle.Location = new System.Drawing.Point(8, 10);
			this.m_lblTitle.Name = "m_lblTitle";
			this.m_lblTitle.Size = new System.Drawing.Size(104, 16);
			this.m_lblTitle.TabIndex = 14;
			this.m_lblTitle.Text = "Title:";
			this.m_lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_txtTitle
			// 
			this.m_txtTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.m_txtTitle.Location = new System.Drawing.Point(115, 8);
			this.m_txtTitle.Name = "m_txtTitle";
			this.m_txtTitle.Size = new System.Drawing.Size(400, 20);
			this.m_txtTitle.TabIndex = 0;
			this.m_txtTitle.Text = "";
			// 
			// m_txtAuthor
			// 
			this.m_txtAuthor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.m_txtAuthor.Location = new System.Drawing.Point(115, 32);
			this.m_txtAuthor.Name = "m_txtAuthor";
			this.m_txtAuthor.Size = new System.Drawing.Size(400, 20);
			this.m_txtAuthor.TabIndex = 1;
			this.m_txtAuthor.Text = "";
			// 
			// m_txtManager
			// 
			this.m_txtManager.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.m_txtManager.Location = new System.Drawing.Point(115, 56);
			this.m_txtManager.Name = "m_txtManager";
			this.m_txtManager.Size = new System.Drawing.Size(400, 20);
			this.m_txtManager.TabIndex = 2;
			this.m_txtManager.Text = "";
			// 
			// m_txtOperator
			// 
			this.m_txtOperator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.m_txtOperator.Location = new System.Drawing.Point(115, 80);
			this.m_txtOperator.Name = "m_txtOperator";
			this.m_txtOperator.Size = new System.Drawing.Size(400, 20);
			this.m_txtOperator.TabIndex = 3;
			this.m_txtOperator.Text = "";
			// 
			// m_txtCompany
			// 
			this.m_txtCompany.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.m_txtCompany.Location = new System.Drawing.Point(115, 104);
			this.m_txtCompany.Name = "m_txtCompany";
			this.m_txtCompany.Size = new System.Drawing.Size(400, 20);
			this.m_txtCompany.TabIndex = 4;
			this.m_txtCompany.Text = "";
			// 
			// m_txtSubject
			// 
			this.m_txtSubject.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.m_txtSubject.Location = new System.Drawing.Point(115, 128);
			this.m_txtSubject.Name = "m_txtSubject";
			this.m_txtSubject.Size = new System.Drawing.Size(400, 20);
			this.m_txtSubject.TabIndex = 5;
			this.m_txtSubject.Text = "";
			// 
			// m_txtComment
			// 
			this.m_txtComment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.m_txtComment.Location = new System.Drawing.Point(115, 152);
			this.m_txtComment.Name = "m_txtComment";
			this.m_txtComment.Size = new System.Drawing.Size(400, 20);
			this.m_txtComment.TabIndex = 6;
			this.m_txtComment.Text = "";
			// 
			// m_dtpCreationTime
			// 
			this.m_dtpCreationTime.Location = new System.Drawing.Point(115, 224);
			this.m_dtpCreationTime.Name = "m_dtpCreationTime";
			this.m_dtpCreationTime.Size = new System.Drawing.Size(197, 20);
			this.m_dtpCreationTime.TabIndex = 9;
			// 
			// m_dtpRevisionTime
			// 
			this.m_dtpRevisionTime.Location = new System.Drawing.Point(115, 248);
			this.m_dtpRevisionTime.Name = "m_dtpRevisionTime";
			this.m_dtpRevisionTime.Size = new System.Drawing.Size(197, 20);
			this.m_dtpRevisionTime.TabIndex = 10;
			// 
			// m_txtKeywords
			// 
			this.m_txtKeywords.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_txtKeywords.Location = new System.Drawing.Point(115, 272);
			this.m_txtKeywords.Multiline = true;
			this.m_txtKeywords.Name = "m_txtKeywords";
			this.m_txtKeywords.Size = new System.Drawing.Size(400, 56);
			this.m_txtKeywords.TabIndex = 11;
			this.m_txtKeywords.Text = "";
			// 
			// m_btnOk
			// 
			this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOk.Location = new System.Drawing.Point(360, 360);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.TabIndex = 12;
			this.m_btnOk.Text = "OK";
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.Location = new System.Drawing.Point(440, 360);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.TabIndex = 13;
			this.m_btnCancel.Text = "Cancel";
			// 
			// m_lblAuthor
			// 
			this.m_lblAuthor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.m_lblAuthor.Location = new System.Drawing.Point(8, 32);
			this.m_lblAuthor.Name = "m_lblAuthor";
			this.m_lblAuthor.Size = new System.Drawing.Size(104, 16);
			this.m_lblAuthor.TabIndex = 15;
			this.m_lblAuthor.Text = "Author:";
			this.m_lblAuthor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lblManager
			// 
			this.m_lblManager.Location = new System.Drawing.Point(8, 56);
			this.m_lblManager.Name = "m_lblManager";
			this.m_lblManager.Size = new System.Drawing.Size(104, 16);
			this.m_lblManager.TabIndex = 16;
			this.m_lblManager.Text = "Manager:";
			this.m_lblManager.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lblOperator
			// 
			this.m_lblOperator.Location = new System.Drawing.Point(8, 80);
			this.m_lblOperator.Name = "m_lblOperator";
			this.m_lblOperator.Size = new System.Drawing.Size(104, 16);
			this.m_lblOperator.TabIndex = 17;
			this.m_lblOperator.Text = "Operator:";
			this.m_lblOperator.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lblCreator
			// 
			this.m_lblCreator.Location = new System.Drawing.Point(8, 176);
			this.m_lblCreator.Name = "m_lblCreator";
			this.m_lblCreator.Size = new System.Drawing.Size(104, 16);
			this.m_lblCreator.TabIndex = 21;
			this.m_lblCreator.Text = "Creator:";
			this.m_lblCreator.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lblCompany
			// 
			this.m_lblCompany.Location = new System.Drawing.Point(8, 104);
			this.m_lblCompany.Name = "m_lblCompany";
			this.m_lblCompany.Size = new System.Drawing.Size(104, 16);
			this.m_lblCompany.TabIndex = 18;
			this.m_lblCompany.Text = "Company:";
			this.m_lblCompany.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lblComment
			// 
			this.m_lblComment.Location = new System.Drawing.Point(8, 152);
			this.m_lblComment.Name = "m_lblComment";
			this.m_lblComment.Size = new System.Drawing.Size(104, 16);
			this.m_lblComment.TabIndex = 20;
			this.m_lblComment.Text = "Comment:";
			this.m_lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lblSubject
			// 
			this.m_lblSubject.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.m_lblSubject.Location = new System.Drawing.Point(8, 128);
			this.m_lblSubject.Name = "m_lblSubject";
			this.m_lblSubject.Size = new System.Drawing.Size(104, 16);
			this.m_lblSubject.TabIndex = 19;
			this.m_lblSubject.Text = "Subject:";
			this.m_lblSubject.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lblCreationTime
			// 
			this.m_lblCreationTime.Location = new System.Drawing.Point(8, 224);
			this.m_lblCreationTime.Name = "m_lblCreationTime";
			this.m_lblCreationTime.Size = new System.Drawing.Size(104, 16);
			this.m_lblCreationTime.TabIndex = 23;
			this.m_lblCreationTime.Text = "Creation time:";
			this.m_lblCreationTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lblRevisionTime
			// 
			this.m_lblRevisionTime.Location = new System.Drawing.Point(8, 248);
			this.m_lblRevisionTime.Name = "m_lblRevisionTime";
			this.m_lblRevisionTime.Size = new System.Drawing.Size(104, 16);
			this.m_lblRevisionTime.TabIndex = 24;
			this.m_lblRevisionTime.Text = "Revision time:";
			this.m_lblRevisionTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lblKeywords
			// 
			this.m_lblKeywords.Location = new System.Drawing.Point(8, 272);
			this.m_lblKeywords.Name = "m_lblKeywords";
			this.m_lblKeywords.Size = new System.Drawing.Size(104, 16);
			this.m_lblKeywords.TabIndex = 25;
			this.m_lblKeywords.Text = "Keywords:";
			this.m_lblKeywords.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lblKeywordsHelp
			// 
			this.m_lblKeywordsHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_lblKeywordsHelp.Location = new System.Drawing.Point(115, 328);
			this.m_lblKeywordsHelp.Name = "m_lblKeywordsHelp";
			this.m_lblKeywordsHelp.Size = new System.Drawing.Size(400, 16);
			this.m_lblKeywordsHelp.TabIndex = 27;
			this.m_lblKeywordsHelp.Text = "Keywords must be delimited by spaces.";
			this.m_lblKeywordsHelp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_txtCreator
			// 
			this.m_txtCreator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.m_txtCreator.Location = new System.Drawing.Point(115, 176);
			this.m_txtCreator.Name = "m_txtCreator";
			this.m_txtCreator.Size = new System.Drawing.Size(400, 20);
			this.m_txtCreator.TabIndex = 7;
			this.m_txtCreator.Text = "";
			// 
			// m_txtProducer
			// 
			this.m_txtProducer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.m_txtProducer.Location = new System.Drawing.Point(115, 200);
			this.m_txtProducer.Name = "m_txtProducer";
			this.m_txtProducer.Size = new System.Drawing.Size(400, 20);
			this.m_txtProducer.TabIndex = 8;
			this.m_txtProducer.Text = "";
			// 
			// m_lblProducer
			// 
			this.m_lblProducer.Location = new System.Drawing.Point(8, 200);
			this.m_lblProducer.Name = "m_lblProducer";
			this.m_lblProducer.Size = new System.Drawing.Size(104, 16);
			this.m_lblProducer.TabIndex = 22;
			this.m_lblProducer.Text = "Producer:";
			this.m_lblProducer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lblUnsupportedFieldsWarn
			// 
			this.m_lblUnsupportedFieldsWarn.BackColor = System.Drawing.SystemColors.Info;
			this.m_lblUnsupportedFieldsWarn.ForeColor = System.Drawing.SystemColors.InfoText;
			this.m_lblUnsupportedFieldsWarn.Location = new System.Drawing.Point(8, 360);
			this.m_lblUnsupportedFieldsWarn.Name = "m_lblUnsupportedFieldsWarn";
			this.m_lblUnsupportedFieldsWarn.Size = new System.Drawing.Size(288, 16);
			this.m_lblUnsupportedFieldsWarn.TabIndex = 26;
			this.m_lblUnsupportedFieldsWarn.Text = "Fields unsupported by the target format are disabled.";
			this.m_lblUnsupportedFieldsWarn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// DocumentInfoForm
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(522, 391);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.m_lblUnsupportedFieldsWarn,
																		  this.m_lblProducer,
																		  this.m_txtProducer,
																		  this.m_txtCreator,
																		  this.m_lblKeywordsHelp,
																		  this.m_lblKeywords,
																		  this.m_lblRevisionTime,
																		  this.m_lblCreationTime,
																		  this.m_lblSubject,
																		  this.m_lblComment,
																		  this.m_lblCompany,
																		  this.m_lblCreator,
																		  this.m_lblOperator,
																		  this.m_lblManager,
																		  this.m_lblAuthor,
																		  this.m_btnCancel,
																		  this.m_btnOk,
																		  this.m_txtKeywords,
																		  this.m_dtpRevisionTime,
																		  this.m_dtpCreationTime,
																		  this.m_txtComment,
																		  this.m_txtSubject,
																		  this.m_txtCompany,
																		  this.m_txtOperator,
																		  this.m_txtManager,
																		  this.m_txtAuthor,
																		  this.m_txtTitle,
																		  this.m_lblTitle});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DocumentInfoForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Document Information";
			this.ResumeLayout(false);

		}

		#endregion

		#region Public instance properties

		/// <summary>
		/// Returns owner dialog.
		/// </summary>
		public DocumentInfoDialog OwnerDialog
		{
			get
			{
				// The "as" cast yields null when the base owner is absent or is not a
				// DocumentInfoDialog.
				return base.OwnerDialog as DocumentInfoDialog;
			}
		}

		/// <summary>
		/// Returns or sets document info.
		/// </summary>
		public virtual DocumentInfo DocumentInfo
		{
			get
			{
				// Every control is read on each get, including disabled ones. A field unsupported
				// by the target format still receives whatever the control holds.
				m_documentInfo.Author = m_txtAuthor.Text;
				m_documentInfo.Comment = m_txtComment.Text;
				m_documentInfo.Company = m_txtCompany.Text;
				m_documentInfo.CreationTime = m_dtpCreationTime.Value;
				m_documentInfo.RevisionTime = m_dtpRevisionTime.Value;
				m_documentInfo.Creator = m_txtCreator.Text;
				// The keyword box is free text, and the help label asks for space-delimited words.
				// SetKeywordsAsText does the splitting.
				m_documentInfo.SetKeywordsAsText(m_txtKeywords.Text);
				m_documentInfo.Manager = m_txtManager.Text;
				m_documentInfo.Operator = m_txtOperator.Text;
				m_documentInfo.Producer = m_txtProducer.Text;
				m_documentInfo.Subject = m_txtSubject.Text;
				m_documentInfo.Title = m_txtTitle.Text;
				return m_documentInfo;
			}
			set
			{
				// The incoming object is copied into the held instance first, and the controls are
				// filled from that copy.
				m_documentInfo.Assign(value);
				m_txtAuthor.Text = m_documentInfo.Author;
				m_txtComment.Text = m_documentInfo.Comment;
				m_txtCompany.Text = m_documentInfo.Company;
				// DateTimePicker.Value throws when a date lies outside MinDate..MaxDate; for
				// example, DateTime.MinValue is before the picker's 1753 minimum. The empty catch
				// then leaves the picker on its previous date. As a result, a later get returns
				// that previous date instead of the original one.
				try
				{ m_dtpCreationTime.Value = m_documentInfo.CreationTime; }
				catch{}
				try
				{ m_dtpRevisionTime.Value = m_documentInfo.RevisionTime; }
				catch{}
				m_txtCreator.Text = m_documentInfo.Creator;
				m_txtKeywords.Text = m_documentInfo.GetKeywordsAsText();
				m_txtManager.Text = m_documentInfo.Manager;
				m_txtOperator.Text = m_documentInfo.Operator;
				m_txtProducer.Text = m_documentInfo.Producer;
				m_txtSubject.Text = m_documentInfo.Subject;
				m_txtTitle.Text = m_documentInfo.Title;
			}
		}

		/// <summary>
		/// Determines whether output format supports listed above fields.
		/// </summary>
		public virtual DocumentInfoFields SupportedFields
		{
			get
			{
				return m_supportedFields;
			}
			set
			{
				m_supportedFields = value;
				
				// Each label and input pair is enabled only when its flag bit is set. For example,
				// a value of Title | Author enables just those two pairs and disables the other
				// ten.
				m_lblAuthor.Enabled = !(
					(m_supportedFields & DocumentInfoFields.Author) == 0);
				m_txtAuthor.Enabled = !(
					(m_supportedFields & DocumentInfoFields.Author) == 0);

				m_lblComment.Enabled = !(
					(m_supportedFields & DocumentInfoFields.Comment) == 0);
				m_txtComment.Enabled = !(
					(m_supportedFields & DocumentInfoFields.Comment) == 0);

				m_lblCompany.Enabled = !(
					(m_supportedFields & DocumentInfoFields.Company) == 0);
				m_txtCompany.Enabled = !(
					(m_supportedFields & DocumentInfoFields.Company) == 0);

				m_dtpCreationTime.Enabled = !(
					(m_supportedFields & DocumentInfoFields.CreationTime) == 0);
				m_lblCreationTime.Enabled = !(
					(m_supportedFields & DocumentInfoFields.CreationTime) == 0);

				m_lblRevisionTime.Enabled = !(
					(m_supportedFields & DocumentInfoFields.RevisionTime) == 0);
				m_dtpRevisionTime.Enabled = !(
					(m_supportedFields & DocumentInfoFields.RevisionTime) == 0);

				m_lblCreator.Enabled = !(
					(m_supportedFields & DocumentInfoFields.Creator) == 0);
				m_txtCreator.Enabled = !(
					(m_supportedFields & DocumentInfoFields.Creator) == 0);

				m_lblKeywords.Enabled = !(
					(m_supportedFields & DocumentInfoFields.Keywords) == 0);
				m_txtKeywords.Enabled = !(
					(m_supportedFields & DocumentInfoFields.Keywords) == 0);

				m_txtManager.Enabled = !(
					(m_supportedFields & DocumentInfoFields.Manager) == 0);
				m_lblManager.Enabled = !(
					(m_supportedFields & DocumentInfoFields.Manager) == 0);

				m_txtOperator.Enabled = !(
					(m_supportedFields & DocumentInfoFields.Operator) == 0);
				m_lblOperator.Enabled = !(
					(m_supportedFields & DocumentInfoFields.Operator) == 0);

				m_txtProducer.Enabled = !(
					(m_supportedFields & DocumentInfoFields.Producer) == 0);
				m_lblProducer.Enabled = !(
					(m_supportedFields & DocumentInfoFields.Producer) == 0);

				m_txtSubject.Enabled = !(
					(m_supportedFields & DocumentInfoFields.Subject) == 0);
				m_lblSubject.Enabled = !(
					(m_supportedFields & DocumentInfoFields.Subject) == 0);

				m_txtTitle.Enabled = !(
					(m_supportedFields & DocumentInfoFields.Title) == 0);
				m_lblTitle.Enabled = !(
					(m_supportedFields & DocumentInfoFields.Title) == 0);

				// The warning shows for any value other than exactly All, so Title | Author shows
				// it.
				m_lblUnsupportedFieldsWarn.Visible = !(
					m_supportedFields == DocumentInfoFields.All);

			}
		}
		#endregion
	}

	#endregion
}
