using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Util.Localization;
using C1.C1PrintDocument;
using C1.C1PrintDocument.Util;

namespace C1.C1PrintDocument.Export
{
	/// <summary>
	/// Base of all exporters.
	/// </summary>
	public abstract class Exporter : IExporter
	{
		/// <summary>
		/// Generates list of metafiles from the printDocument object.
		/// This items of this collection can then be exported using
		/// ImportedMetaPageCollection and MetafilesExporter classes.
		/// Used to export any document, that supports printing, to PDF, HTML, XLS and so forth.
		/// </summary>
		/// <param name="printDocument">Document, that should be converted
		/// to list of metafiles.</param>
		/// <returns>List of metafiles.</returns>
		protected ArrayList PrintDocumentToMetafiles(System.Drawing.Printing.PrintDocument printDocument)
		{
			ArrayList m = new ArrayList();

			System.Drawing.Printing.PrintController c = new PrintDocumentPrintController(m, false);
			System.Drawing.Printing.PrintController oldController = printDocument.PrintController;
			printDocument.PrintController = c;
			printDocument.Print();
			printDocument.PrintController = oldController;

			return m;
		}

		/// <summary>
		/// Retunes set of DocumentInfoFields that the exporter supports.
		/// </summary>
		/// <returns></returns>
		protected virtual DocumentInfoFields GetSupportedDocumentInfoFields()
		{
			return DocumentInfoFields.None;
		}

		/// <summary>
		/// Sets last error text of the exporter.
		/// Used internally by exporters to pass the message about error to dialog
		/// or to form, that is using exporter.
		/// </summary>
		/// <param name="errorText">Text of error.</param>
		protected void SetLastErrorText(string errorText)
		{
			lastErrorText = errorText;
		}

		/// <summary>
		/// When ShowOptionsDialog is called this method is called for
		/// transfering public properties of exporter to 
		/// fields of this dialog. Inherited more specific
		/// dialogs or exporters should override this method
		/// to transfer more specific properties to more specific
		/// dialog fields.
		/// </summary>
		/// <param name="dialog">Dialog to set fields of.</param>
		protected virtual void CopyPropertiesToOptionsDialog(C1BaseExportDialog dialog)
		{
			dialog.UIStrings = this.UIStrings;
			dialog.DocumentInfo = this.DocumentInfo;
			dialog.SupportedFields = GetSupportedDocumentInfoFields();
			dialog.DocumentInfoFormClassName = this.DocumentInfoFormClassName;
		}

		/// <summary>
		/// When ShowOptionsDialog is called and user presses OK button
		/// this method is called for transfering fields from options dialog
		/// to Exporter's properties. Inherited more specific
		/// dialogs or exporters should override this method
		/// to transfer fields of more specific dialog to more specific
		/// properties in the exporter.
		/// </summary>
		protected virtual void CopyPropertiesFromOptionsDialog(C1BaseExportDialog dialog)
		{
			this.DocumentInfo.Assign(dialog.DocumentInfo);
		}

		/// <summary>
		/// Creates options dialog, that corresponds to the current exporter.
		/// </summary>
		/// <returns>Options dialog.</returns>
		protected virtual C1BaseExportDialog CreateOptionsDialog()
		{
			return null;
		}

		/// <summary>
		/// Shows options dialog.
		/// </summary>
		/// <returns>If ExportProvider have no options dialog - true;
		/// Else if user presses OK button, then true;
		/// else false;</returns>
		public virtual bool ShowOptionsDialog()
		{
			if (!ExportProvider.CanShowOptions)
				return true;

			C1BaseExportDialog dialog = CreateOptionsDialog();

			try
			{
				CopyPropertiesToOptionsDialog(dialog);

				if (dialog.ShowDialog() != DialogResult.OK)
					return false;

				CopyPropertiesFromOptionsDialog(dialog);
				return true;
			}
			finally
			{
				if (dialog != null)
					dialog.Dispose();
			}
		}

		/// <summary>
		/// Export document.
		/// </summary>
		public virtual void Export()
		{
		}

		/// <summary>
		/// Current export provider.
		/// </summary>
		public virtual IExportProvider ExportProvider
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Document, that is exporting.
		/// </summary>
		public virtual object Document
		{
			get
			{
				return null;
			}
			set
			{
			}
		}
		string outputFileName = null;

		/// <summary>
		/// Name of resulting document file.
		/// </summary>
		public virtual string OutputFileName
		{
			get
			{
				return outputFileName;
			}
			set
			{
				outputFileName = value;
			}
		}

		/// <summary>
		/// Provider of long operations of exporter.
		/// LongOp methods should be called in exporters during
		/// long operaions to repaint window.
		/// </summary>
		public virtual C1.Util.IOnLongOpInProgressProvider OnLongOpInProgressProvider
		{
			get
			{
				return onLongOpProvider;
			}
			set
			{
				onLongOpProvider = value;
			}
		}
		string lastErrorText = null;
		IEnumerable addOutlineEntries = null;
		string optionsFormClass = null;

		/// <summary>
		/// Shows last error in the exporter.
		/// </summary>
		public virtual string LastErrorText
		{
			get
			{
				return lastErrorText;
			}
		}

		/// <summary>
		/// Shows whether or not exporter shows options dialog.
		/// </summary>
		public virtual bool ShowOptions
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		/// <summary>
		/// Additional item of outline, if outline option is enabled.
		/// </summary>
		public virtual IEnumerable AdditionalOutlineEntries
		{
			get
			{
				return addOutlineEntries;
			}
			set
			{
				addOutlineEntries = value;
			}
		}

		/// <summary>
		/// The class of options dialog, that should be displayed
		/// within C1BaseDialog for getting common options from user.
		/// </summary>
		public string OptionsFormClassName
		{
			get
			{
				return optionsFormClass;
			}
			set
			{
				optionsFormClass = value;
			}
		}

		DocumentInfo docInfo = new DocumentInfo();
		C1.Util.UIStrings _uiStrings = null;
		string m_DocInfoFormClassName = null;

		/// <summary>
		/// Document properties that should be set to documents created by exporters.
		/// </summary>
		public DocumentInfo DocumentInfo
		{
			get
			{
				return docInfo;
			}
		}

		/// <summary>
		/// UIStrings for strings to be displayed to user.
		/// </summary>
		public C1.Util.UIStrings UIStrings
		{
			get
			{
				return _uiStrings;
			}
			set
			{
				_uiStrings = value;
			}
		}
		C1.Util.IOnLongOpInProgressProvider onLongOpProvider = null;

		/// <summary>
		/// The name of a class of document info form, that should be displayed
		/// within C1BaseDialog for getting document info options from user.
		/// </summary>
		public string DocumentInfoFormClassName
		{
			get
			{
				return m_DocInfoFormClassName;
			}
			set
			{
				m_DocInfoFormClassName = value;
			}
		}
	}
}
