/*
 * Declares one checksum method that takes a starting value and a byte range of a buffer.
 */
namespace C1.C1Zip.ZLib{
	interface IChecksum{
        long checkSum(long value, byte[] buf, int index, int len);
	}
}
