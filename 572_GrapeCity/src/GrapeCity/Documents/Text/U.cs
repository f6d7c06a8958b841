/*
 * Gathers small numeric and memory helpers: float classification, integer log base 2, a bitset
 * packed into uint words, byte copies between pointers and arrays, capacity rounding, and a score
 * of how closely two fonts match. The bit helpers share one layout: element i sits in word i/32 at
 * bit i%32. CreateBits, GetBitsLength, GetBit and SetBit must all keep to this layout.
 */
using System;
using System.Runtime.CompilerServices;
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Text
{
    internal static class U
    {
        internal static unsafe bool IsNaNOrInfinity(float f)
        {
            // Masking off the sign bit and comparing with 0x7f800000 catches every float whose
            // exponent bits are all ones, which covers both infinities and every NaN.
            return (*(int*) &f & Int32.MaxValue) >= 0x7f800000;
        }

        internal static int Log2(int v)
        {
            // A binary search on thresholds returns floor(log2 v) for 1..0xFFFF; for example, 1000
            // gives 9. Zero and negative values give 0, and values from 0x10000 up give 15.
            if (v < 0x100)
            {
                if (v < 0x10)
                {
                    if (v < 0x4)
                        return v < 0x2 ? 0 : 1;
                    else
                        return v < 0x8 ? 2 : 3;
                }
                else if (v < 0x40)
                    return v < 0x20 ? 4 : 5;
                else
                    return v < 0x80 ? 6 : 7;
            }
            else if (v < 0x1000)
            {
                if (v < 0x400)
                    return v < 0x200 ? 8 : 9;
                else
                    return v < 0x800 ? 10 : 11;
            }
            else if (v < 0x4000)
                return v < 0x2000 ? 12 : 13;
            else
                return v < 0x8000 ? 14 : 15;
        }

        public static uint[] CreateBits(int elementCount)
        {
            // Allocates one uint per 32 elements, rounded up, so 33 elements need 2 words. A zero
            // or negative count gives null, which callers must check before indexing.
            return elementCount > 0 ? new uint[(elementCount + 31) >> 5] : null;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static int GetBitsLength(int elementCount)
        {
            // Gives the same word count as CreateBits, but returns 0 instead of null for empty
            // input.
            return elementCount > 0 ? (elementCount + 31) >> 5 : 0;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static bool GetBit(uint[] bits, int index)
        {
            // index >> 5 picks the word and index & 0x1F the bit; index 37 is bit 5 of word 1.
            return (bits[index >> 5] & (1 << (index & 0x1F))) != 0;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void SetBit(uint[] bits, int index)
        {
            // Only turns bits on; nothing here clears a bit.
            bits[index >> 5] |= (uint) (1 << (index & 0x1F));
        }

        internal static unsafe void ReadBytes(byte* p, byte[] bytes, int byteCount)
        {
            // Copies byteCount bytes from p into the start of bytes; WriteBytes passes the same
            // pair of buffers in reverse order.
            fixed (byte* pBytes = bytes)
                BufferEx.MemoryCopy(p, pBytes, (uint) byteCount, (uint) byteCount);
        }

        internal static unsafe byte[] ReadBytes(byte* p, int byteCount)
        {
            // Allocates exactly byteCount bytes and fills them through the overload above.
            var bytes = new byte[byteCount];
            ReadBytes(p, bytes, byteCount);
            return bytes;
        }

        internal static unsafe void WriteBytes(byte* p, byte[] bytes, int byteCount)
        {
            fixed (byte* pBytes = bytes)
                BufferEx.MemoryCopy(pBytes, p, (uint) byteCount, (uint) byteCount);
        }

        internal static unsafe void CopyBytes(byte[] src, byte[] dst, int srcIndex, int byteCount)
        {
            // Copies from offset srcIndex in src to the start of dst.
            fixed (byte* pSrc = src, pDst = dst)
                BufferEx.MemoryCopy(pSrc + srcIndex, pDst, (uint) byteCount, (uint) byteCount);
        }

        internal static int RoundCapacityUp(int requiredCapacity)
        {
            // Requests below 32 give 32. From 32 to 16383 the value rounds up to the next power of
            // two: the highest set bit of n-1 is spread into every lower bit and then 1 is added.
            // For example, 100 becomes 99 = 0b1100011, then 127, then 128, while 64 stays 64.
            // Requests of 16384 and above come back unchanged.
            if (requiredCapacity < 32)
                return 32;
            if (requiredCapacity < 16384)
            {
                requiredCapacity--;
                requiredCapacity |= requiredCapacity >> 1;
                requiredCapacity |= requiredCapacity >> 2;
                requiredCapacity |= requiredCapacity >> 4;
                requiredCapacity |= requiredCapacity >> 8;
                requiredCapacity++;
            }
            return requiredCapacity;
        }

        internal static int CalcFontDiffIndex(Font src, Font test, bool bold, bool italic,
            bool vertical, bool lookForGPOS)
        {
            // A lower score means a closer match. Each unit of difference in the first Panose byte
            // weighs 4096, and bytes 1 to 9 weigh 256 each, so both arrays need at least 10 bytes.
            byte[] p1 = src.Panose, p2 = test.Panose;
            int diff = Math.Abs(p1[0] - p2[0]) << 12;
            for (int i = 1; i < 10; i++)
                diff += Math.Abs(p1[i] - p2[i]) << 8;
            // A family class difference weighs 16 per unit.
            diff += Math.Abs(((short) src.FamilyClass - (short) test.FamilyClass) << 4);
            var fontBold = test.FontBold;
            // A requested weight that the candidate lacks costs 256; otherwise any bold mismatch
            // with the source costs 64. The italic test below works the same way.
            if (bold && !fontBold)
                diff += 256;
            else if (fontBold != src.FontBold)
                diff += 64;
            var fontItalic = test.FontItalic;
            if (italic && !fontItalic)
                diff += 256;
            else if (fontItalic != src.FontItalic)
                diff += 64;
            // Fixed penalties are added on top of the Panose distance: 5000 for a pitch mismatch,
            // 10000 for a required vertical font that is missing, and 20000 for required GPOS data
            // that is missing.
            if (src.IsFixedPitch != test.IsFixedPitch)
                diff += 5000;
            if (vertical && !test.IsVerticalFont)
                diff += 10000;
            if (lookForGPOS && !test.HasGPOS)
                diff += 20000;
            return diff;
        }
    }
}
