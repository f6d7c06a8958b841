/// <summary>
/// Utilities for bits.
/// </summary>
internal class BitHelper
{
    /// <summary>
    /// Bit i of the value lands at index i, so the least significant bit comes first: 6 gives
    /// [0,1,1,0,0,0,0,0].
    /// </summary>
    public static byte[] ToBits(byte value)
    {
        var length = 8;
        var bitArray = new byte[length];
        for (int i = 0; i < length; ++i)
        {
            bitArray[i] = (byte)((value >> i) & 0x1);
        }
        return bitArray;
    }
    /// <summary>
    /// Reads in the opposite order to ToBits: the first argument is the most significant bit, so
    /// FromBits(1,0,1) is 5. Bits shifted past position 7 are lost in the byte cast.
    /// </summary>
    public static byte FromBits(params int[] a)
    {
        byte result = 0;
        for (int i = 0; i < a.Length; ++i)
        {
            result |= (byte)(a[i] << (a.Length - i - 1));
        }
        return result;
    }

    /// <summary>
    /// Uses the same order as ToBits: bits[index] has weight 1, the next weight 2, and so on. Bits
    /// [1,1,0] read from index 0 with count 3 give 3.
    /// </summary>
    static internal byte ReadBits(byte[] bits, int index, int count)
    {
        byte result = 0;
        int factor = 1;
        for (int i = 0; i < count; ++i)
        {
            result += (byte)(bits[index + i] * factor);
            factor *= 2;
        }

        return result;
    }

    static internal bool TestBit(int flags, byte pos)
    {
        // The shift binds tighter than &, so this tests the single bit at pos.
        return (flags & 1 << pos) != 0;
    }
}
