/*
 * Declares a value contract that exposes a GcPdfDocument through a read-only Doc property.
 */
namespace GrapeCity.Documents.Pdf.Spec
{
	interface IPdfComplexValue
	{
		GcPdfDocument Doc { get; }
	}
}
