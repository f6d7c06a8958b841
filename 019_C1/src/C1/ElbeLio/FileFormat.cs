/*
 * Three document formats: RTF, Open XML and plain text, with Rtf as the zero default.
 */
namespace C1.ElbeLio
{
	internal enum FileFormat
	{
		Rtf,
		OpenXml,
		Text
	}
}
