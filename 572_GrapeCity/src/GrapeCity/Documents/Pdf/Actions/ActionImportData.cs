/*
 * Import-data action whose file specification is read from the F entry.
 */
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.Actions
{
	internal class ActionImportData : ActionBase
	{
		public ActionImportData() { }

		public ActionImportData(FileSpecification file)
		{
			File = file;
		}

		private protected override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
		{
			base.Read(doc, pdh);
			_file = pdh.GetObject(doc, "F", FileSpecification.Parser.Instance);
		}

		public FileSpecification File
		{
			get { return _file; }
			set
			{
				// Assigning the same reference again does nothing.
				if (_file == value) return;
				_file = value;
			}
		}

		#region --------------------------------------- backing fields -----------------------------------------

		FileSpecification _file;
		#endregion
	}
}
