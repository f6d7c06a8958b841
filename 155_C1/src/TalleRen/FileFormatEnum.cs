/*
 * Seventeen export formats numbered 0 to 16 by position, with HTML first and PDFA last.
 */
namespace C1.TalleRen
{
	public enum FileFormatEnum
	{
		HTML,
		HTMLPaged,
		HTMLDrillDown,
		PDF,
		PDFEmbedFonts,
		Text,
		RTF,
		Excel,
		TIFF,
		PDFPrintUtil,
		PDFProtected,
		RTFLabels,
		TextSinglePage,
		Metafile,
		OpenXml,
		HTMLTableBased,
		PDFA
	}
}
