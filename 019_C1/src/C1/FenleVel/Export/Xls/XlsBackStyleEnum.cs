/*
 * Cell background is transparent or opaque; Transparent is the zero default.
 */
namespace C1.FenleVel.Export.Xls
{
	internal enum XlsBackStyleEnum
	{
		Transparent,
		Opaque
	}
}
