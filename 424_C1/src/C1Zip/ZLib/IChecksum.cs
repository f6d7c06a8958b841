/*
 * Declares a checksum over a byte-array range, given a starting long value.
 */
using System.Security.Cryptography;

namespace C1.C1Zip.ZLib
{
    #region ** IChecksum
    internal interface IChecksum
    {
        long checkSum(long value, byte[] buf, int index, int len);
    }
    #endregion
}
