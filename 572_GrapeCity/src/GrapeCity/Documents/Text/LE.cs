/*
 * Reads and writes little-endian integers and IEEE floats at raw byte pointers, least significant
 * byte first. The 32- and 64-bit methods test the address's alignment. On a 4- or 8-byte boundary
 * they use one typed access in the machine's native order; otherwise they build or split the value
 * byte by byte. On little-endian hardware both paths give the same bytes. Nothing checks bounds.
 */
using System.Runtime.CompilerServices;

namespace GrapeCity.Documents.Text
{
    internal static class LE
    {
        #region read (little endian)

        internal static unsafe short ReadInt16(byte* p)
        {
            return (short) (*p | (p[1] << 8));
        }

        internal static unsafe int ReadInt16_Int(byte* p)
        {
            // The short cast sign-extends before widening to int, so 0xFE 0xFF gives -2.
            return (short) (*p | (p[1] << 8));
        }

        internal static unsafe ushort ReadUInt16(byte* p)
        {
            return (ushort) (*p | (p[1] << 8));
        }

        internal static unsafe int ReadUInt16_Int(byte* p)
        {
            // Without a short cast, the same bytes 0xFE 0xFF give 65534.
            return *p | (p[1] << 8);
        }

        internal static unsafe int ReadInt24_Int(byte* p)
        {
            var result = ((uint) *p) | ((uint) p[1] << 8) | ((uint) p[2] << 16);
            // Bit 23 is the sign; values from 0x800000 up get their top byte filled with ones, so
            // 0xFF 0xFF 0xFF gives -1.
            if (result >= 0x800000u)
                result |= 0xff000000u;
            return (int) result;
        }

        internal static unsafe int ReadUInt24_Int(byte* p)
        {
            // No sign extension; the range is 0..0xFFFFFF.
            return *p | (p[1] << 8) | (p[2] << 16);
        }

        internal static unsafe int ReadInt32(byte* p)
        {
            // (ulong)p & 3 tests the low two address bits; zero means 4-byte aligned.
            return ((ulong) p & 3) == 0
                ? *(int*) p
                : *p | (p[1] << 8) | (p[2] << 16) | (p[3] << 24);
        }

        internal static unsafe uint ReadUInt32(byte* p)
        {
            return ((ulong) p & 3) == 0
                ? *(uint*) p
                : ((uint) *p) | ((uint) p[1] << 8) | ((uint) p[2] << 16) | ((uint) p[3] << 24);
        }

        internal static unsafe long ReadInt64(byte* p)
        {
            if (((ulong) p & 7) == 0)
                return *(long*) p;
            // Bytes 0-3 supply bits 0-31 and bytes 4-7 supply bits 32-63; the first part is
            // zero-extended before the OR.
            var high = (uint) (*p | (p[1] << 8) | (p[2] << 16) | (p[3] << 24));
            // ReSharper disable once RedundantCast
            var low = (uint) (p[4] | ((uint) p[5] << 8) | ((uint) p[6] << 16) | ((uint) p[7] << 24));
            return high | ((long) low << 32);
        }

        internal static unsafe float ReadSingle(byte* p)
        {
            if (((ulong) p & 3) == 0)
                return *(float*) p;
            // ReSharper disable once RedundantCast
            var i = *p | ((uint) p[1] << 8) | ((uint) p[2] << 16) | ((uint) p[3] << 24);
            // The assembled integer is reinterpreted as float bits, not converted numerically, so
            // NaN payloads and signs survive.
            return *(float*) &i;
        }

        internal static unsafe double ReadDouble(byte* p)
        {
            if (((ulong) p & 7) == 0)
                return *(double*) p;
            uint high = (uint) ((*p) | (p[1] << 8) | (p[2] << 16) | (p[3] << 24));
            // ReSharper disable once RedundantCast
            var low = (uint) ((p[4]) | ((uint) p[5] << 8) | ((uint) p[6] << 16) | ((uint) p[7] << 24));
            ulong i = high | ((ulong) low << 32);
            // As with ReadSingle, the 64-bit pattern is reinterpreted as a double without numeric
            // conversion.
            return *(double*) &i;
        }
        #endregion read (little endian)

        #region write (little endian)

        internal static unsafe void WriteInt16(byte* p, int v)
        {
            *p = (byte) v;
            // The byte casts keep only the low bits of v, so 0x12345 stores 0x45 0x23.
            p[1] = (byte) (v >> 8);
        }

        internal static unsafe void WriteInt16(byte* p, short v)
        {
            *p = (byte) v;
            p[1] = (byte) (v >> 8);
        }

        internal static unsafe void WriteUInt16(byte* p, int v)
        {
            *p = (byte) v;
            p[1] = (byte) (v >> 8);
        }

        internal static unsafe void WriteUInt16(byte* p, ushort v)
        {
            *p = (byte) v;
            p[1] = (byte) (v >> 8);
        }

        internal static unsafe void WriteInt24(byte* p, int v)
        {
            *p = (byte) v;
            // Both 24-bit writers store the same three low bytes; the sign matters only when
            // reading back.
            p[1] = (byte) (v >> 8);
            p[2] = (byte) (v >> 16);
        }

        internal static unsafe void WriteUInt24(byte* p, int v)
        {
            *p = (byte) v;
            p[1] = (byte) (v >> 8);
            p[2] = (byte) (v >> 16);
        }

        internal static unsafe void WriteInt32(byte* p, int v)
        {
            // Aligned addresses get one typed store and the rest get four byte stores, low byte
            // first.
            if (((ulong) p & 3) == 0)
            {
                *(int*) p = v;
            }
            else
            {
                *p = (byte) v;
                p[1] = (byte) (v >> 8);
                p[2] = (byte) (v >> 16);
                p[3] = (byte) (v >> 24);
            }
        }

        internal static unsafe void WriteUInt32(byte* p, uint v)
        {
            if (((ulong) p & 3) == 0)
            {
                *(int*) p = (int) v;
            }
            else
            {
                *p = (byte) v;
                p[1] = (byte) (v >> 8);
                p[2] = (byte) (v >> 16);
                p[3] = (byte) (v >> 24);
            }
        }

        internal static unsafe void WriteInt64(byte* p, long v)
        {
            if (((ulong) p & 7) == 0)
                *(long*) p = v;
            else
            {
                *p = (byte) v;
                // The arithmetic shift of a negative long fills with ones, but each byte cast
                // keeps only the low 8 bits, so the stored bytes are correct.
                p[1] = (byte) (v >> 8);
                p[2] = (byte) (v >> 16);
                p[3] = (byte) (v >> 24);
                p[4] = (byte) (v >> 32);
                p[5] = (byte) (v >> 40);
                p[6] = (byte) (v >> 48);
                p[7] = (byte) (v >> 56);
            }
        }

        internal static unsafe void WriteSingle(byte* p, float v)
        {
            if (((ulong) p & 3) == 0)
                *(float*) p = v;
            else
            {
                // Reading the float's bits through a uint pointer keeps the exact IEEE pattern for
                // the byte stores.
                var l = *(uint*) &v;
                *p = (byte) l;
                p[1] = (byte) (l >> 8);
                p[2] = (byte) (l >> 16);
                p[3] = (byte) (l >> 24);
            }
        }

        internal static unsafe void WriteDouble(byte* p, double v)
        {
            if (((ulong) p & 7) == 0)
                *(double*) p = v;
            else
            {
                // The double's exact 64-bit pattern is taken through a ulong pointer and stored
                // low byte first.
                var l = *(ulong*) &v;
                *p = (byte)l;
                p[1] = (byte)(l >> 8);
                p[2] = (byte)(l >> 16);
                p[3] = (byte)(l >> 24);
                p[4] = (byte)(l >> 32);
                p[5] = (byte)(l >> 40);
                p[6] = (byte)(l >> 48);
                p[7] = (byte)(l >> 56);
            }
        }
        #endregion write (little endian)
    }
}
