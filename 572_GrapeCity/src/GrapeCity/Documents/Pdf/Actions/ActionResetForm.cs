/*
 * Reset-form action that reads its Flags only to learn whether the listed fields are included or
 * excluded.
 */
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.Actions
{
	internal class ActionResetForm : ActionFieldsBase
	{
		public ActionResetForm() { }

		private protected override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
		{
			base.Read(doc, pdh);
			var format = (Flags)pdh.GetInt("Flags");
			ReadProcessedFields(pdh, (format & Flags.IncludeExclude) != 0);
		}
	}
}
