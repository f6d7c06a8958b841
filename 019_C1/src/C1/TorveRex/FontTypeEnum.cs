/*
 * Font sources: standard, TrueType or embedded, with Standard as the zero default.
 */
namespace C1.TorveRex
{
	internal enum FontTypeEnum
	{
		Standard,
		TrueType,
		Embedded
	}
}
