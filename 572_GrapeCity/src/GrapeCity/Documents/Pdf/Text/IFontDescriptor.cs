/*
 * Declares read-only font traits: the family name, plus optional weight, italic angle and stretch.
 */
namespace GrapeCity.Documents.Pdf.Text
{
	interface IFontDescriptor
	{
		string FontFamily { get; }
		FontWeight? FontWeight { get; }
		float? ItalicAngle { get; }
		PdfEnum<FontStretch>? FontStretch { get; }
	}
}
