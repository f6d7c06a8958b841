/*
 * Declares one checksum method that takes a starting value and a slice of buf set by index and
 * len.
 */
using System.Runtime.CompilerServices;
using SmartAssembly.Attributes;

namespace C1.C1Zip.ZLib
{
    internal interface IChecksum
    {
        long checkSum(long value, byte[] buf, int index, int len);
    }
}
