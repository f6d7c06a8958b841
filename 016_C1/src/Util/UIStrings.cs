// Written from its callers (C1BaseDialog, the exporters and the PDF options form), which no part declares: the texts a
// host gives the print document's dialogs in place of its defaults (C1DefaultUIStrings), keyed by UIStringsEnum.
using System.Collections;

namespace C1.Util
{
	public class UIStrings
	{
		private readonly Hashtable texts = new Hashtable();

		public string this[C1.C1PrintDocument.UIStringsEnum key]
		{
			get { return (string)texts[key]; }
			set { texts[key] = value; }
		}
	}
}

namespace C1.C1PrintDocument
{
	public enum UIStringsEnum
	{
		PdfExportErrorCaption,
		PdfExportWarningCaption,
		PdfExportErrorOwnerPwdMismatch,
		PdfExportErrorUserPwdMismatch,
		PdfExportRestrictionsWarning,
	}
}
