/*
 * Declares a checksum contract whose Update combines a running value with a byte range of buf.
 */
namespace C1.C1Zip.ZLib
{
	internal interface IChecksum
		{
			long Update(long adler, byte[] buf, int index, int len);
		}
}
