/*
 * Wraps a PdfOptionsForm as an export dialog. Each PDF option property reads and writes straight
 * through to the matching property of the form, so values set before the dialog is shown appear in
 * its controls, and values read afterward are whatever the controls hold.
 */
using System;
using System.Windows.Forms;

namespace C1.C1PrintDocument.Export
{
	public class PdfOptionsDialog : C1BaseExportDialog
	{
		public PdfOptionsDialog() : base()
		{
			// Creates the form directly and links it back to this dialog through OwnerDialog, so
			// the form can reach its owning dialog.
			DialogFormProtected = new PdfOptionsForm();
			DialogFormProtected.OwnerDialog = this;
		}

		public PdfOptionsDialog(string dialogFormClassName) : base(dialogFormClassName)
		{
		}

		protected override Type GetDefaultDialogFormType()
		{
			return typeof(PdfOptionsForm);
		}

		/// <summary>
		/// Cast with as, so this is null when the form held by the base is not a PdfOptionsForm;
		/// every property below dereferences it.
		/// </summary>
		public new PdfOptionsForm DialogForm
		{
			get { return base.DialogForm as PdfOptionsForm; }
		}

		public virtual bool UseCompression
		{
			get { return DialogForm.UseCompression; }
			set { DialogForm.UseCompression = value; }
		}

		public virtual bool EmbedTrueTypeFonts
		{
			get { return DialogForm.EmbedTrueTypeFonts; }
			set { DialogForm.EmbedTrueTypeFonts = value; }
		}
		
		public bool PreviewInAcrobat
		{
			get { return DialogForm.PreviewInAcrobat; }
			set { DialogForm.PreviewInAcrobat = value; }
		}

		public string SecurityOwnerPassword
		{
			get { return DialogForm.SecurityOwnerPassword; }
			set { DialogForm.SecurityOwnerPassword = value; }
		}

		public string SecurityUserPassword
		{
			get { return DialogForm.SecurityUserPassword; }
			set { DialogForm.SecurityUserPassword = value; }
		}

		public bool SecurityAllowPrint
		{
			get { return DialogForm.SecurityAllowPrint; }
			set { DialogForm.SecurityAllowPrint = value; }
		}

		public bool SecurityAllowCopyContent
		{
			get { return DialogForm.SecurityAllowCopyContent; }
			set { DialogForm.SecurityAllowCopyContent = value; }
		}

		public virtual bool SecurityAllowEditContent
		{
			get { return DialogForm.SecurityAllowEditContent; }
			set { DialogForm.SecurityAllowEditContent = value; }
		}

		public virtual bool SecurityAllowEditAnnotations
		{
			get { return DialogForm.SecurityAllowEditAnnotations; }
			set { DialogForm.SecurityAllowEditAnnotations = value; }
		}
	}
}
