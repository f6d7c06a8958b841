/*
 * Checkmark glyph shapes, with Default first as the zero value.
 */
namespace C1.TorveRex
{
	internal enum CheckmarkType
	{
		Default,
		Check,
		Circle,
		Cross,
		Diamond,
		Square,
		Star
	}
}
