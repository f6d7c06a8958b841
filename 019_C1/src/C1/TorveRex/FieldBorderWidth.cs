/*
 * Border widths from None through Thick, numbered zero to three.
 */
namespace C1.TorveRex
{
	internal enum FieldBorderWidth
	{
		None,
		Thin,
		Medium,
		Thick
	}
}
