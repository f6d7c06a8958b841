// Written from its callers (ExportProvider.Format and the providers' overrides), which no part declares: the formats
// an export provider writes.
namespace C1.C1PrintDocument.Export
{
	public enum FormatEnum
	{
		Unknown,
		C1D,
		Emf,
		RTF,
		HTML,
	}
}
