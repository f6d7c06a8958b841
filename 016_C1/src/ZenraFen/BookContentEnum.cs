// What the workbook export puts into the sheets (C1.ZenraFen.BookContentEnum). No part declares it: written from its
// callers, the XLS export's options dialog and form (Export/XlsOptionsDialog.cs, XlsOptionsForm.cs) and its renderer.
namespace C1.ZenraFen
{
	public enum BookContentEnum
	{
		/// <summary>Tables as cells, the rest as text, as the document holds them.</summary>
		Auto,
		/// <summary>The document's text.</summary>
		Text,
		/// <summary>The document's tables.</summary>
		Table,
	}
}
