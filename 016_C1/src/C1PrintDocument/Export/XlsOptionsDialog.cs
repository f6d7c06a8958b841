namespace C1.C1PrintDocument.Export
{
	/// <summary>
	/// Dialog to show options to save document as XLS file.
	/// </summary>
	public class XlsOptionsDialog : C1BaseExportDialog {

		/// <summary>
		/// Just initializing constructor.
		/// </summary>
		public XlsOptionsDialog() : base() {
			// The form is created here and linked back to this dialog, so the form's OwnerDialog
			// cast finds this instance.
			DialogFormProtected = new XlsOptionsForm();
			DialogFormProtected.OwnerDialog = this;
		}

		/// <summary>
		/// Constructor by dialog form class name to be used.
		/// </summary>
		/// <param name="dialogFormClassName">Dialog form class name.</param>
		public XlsOptionsDialog(string dialogFormClassName) : base(dialogFormClassName) {
		}

		/// <summary>
		/// Gets type of default dialog form class type.
		/// </summary>
		/// <returns>Type of default dialog form class type.</returns>
		protected override System.Type GetDefaultDialogFormType() {
			// Used when no form class name is given; it must be XlsOptionsForm or a subclass, or
			// DialogForm returns null.
			return typeof(XlsOptionsForm);
		}

		/// <summary>
		/// Form of the dialog.
		/// </summary>
		public XlsOptionsForm DialogForm { get { return base.DialogForm as XlsOptionsForm; } }

		// Properties below redirect options form properties set/get functionality.

		/// <summary>
		/// Flag determining whether the exported XLS file should be previewed.
		/// </summary>
		public bool Preview {
			// Every property below goes through DialogForm. If the form is not an XlsOptionsForm,
			// the 'as' cast yields null and these accessors throw NullReferenceException.
			get { return DialogForm.Preview; }
			set { DialogForm.Preview = value; }
		}
		/// <summary>
		/// Content of the document: text, table or auto-detected.
		/// </summary>
		public C1.ZenraFen.BookContentEnum BookContent {
			get { return DialogForm.BookContent; }
			// Values other than Text and Table are stored as Auto.
			set { DialogForm.BookContent = value; }
		}
		/// <summary>
		/// Change fonts size degree.
		/// </summary>
		public float FontDegree {
			get { return DialogForm.FontDegree; }
			set { DialogForm.FontDegree = value; }
		}
		/// <summary>
		/// Auto convert flag.
		/// </summary>
		public bool AutoConvert {
			get { return DialogForm.AutoConvert; }
			set { DialogForm.AutoConvert = value; }
		}
		/// <summary>
		/// Tolerance searching text bounds.
		/// </summary>
		public int Tolerance {
			get { return DialogForm.Tolerance; }
			set { DialogForm.Tolerance = value; }
		}
		/// <summary>
		/// Export each page as new sheet.
		/// </summary>
		public bool OnePagePerSheet {
			get { return DialogForm.OnePagePerSheet; }
			set { DialogForm.OnePagePerSheet = value; }
		}
	}
}
