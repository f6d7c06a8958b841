/*
 * Barcode error status: zero means none, one means the input cannot be encoded.
 */
namespace C1.FenleVel.BarCode
{
	internal enum ErrorCode
	{
		None = 0,
		CanNotEncode = 1
	}
}
