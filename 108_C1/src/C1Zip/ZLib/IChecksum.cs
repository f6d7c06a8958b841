/*
 * Declares a checksum contract whose Update takes a running long value and a byte range, and
 * returns a long.
 */
namespace C1.C1Zip.ZLib
{
	internal interface IChecksum
	{
		long Update(long value, byte[] buffer, int offset, int count);
	}
}
