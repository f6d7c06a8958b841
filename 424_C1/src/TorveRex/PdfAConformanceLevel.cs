/*
 * PDF/A conformance targets by part and level, with None first as the default.
 */
namespace C1.TorveRex
{
	internal enum PdfAConformanceLevel
	{
		None,
		PdfA1a,
		PdfA1b,
		PdfA2a,
		PdfA2b,
		PdfA2u,
		PdfA3a,
		PdfA3b,
		PdfA3u
	}
}
