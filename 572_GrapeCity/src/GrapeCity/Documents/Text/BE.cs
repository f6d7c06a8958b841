/*
 * Decodes big-endian values at raw byte pointers in the fixed-width formats of OpenType tables:
 * 8-, 16-, 24- and 32-bit integers, 16.16 and 2.14 fixed point, and 64-bit second counts turned
 * into dates. Each read has a pointer-only overload and one that adds a byte offset i. The _Int
 * and _UInt variants return the same value widened to int or uint. Nothing checks bounds, so
 * callers must make sure enough bytes are present at the address.
 */
using System;

namespace GrapeCity.Documents.Text
{
    internal static class BE //big endian
    {
        #region read (big endian)

        internal static unsafe int ReadBYTE(byte* p, int i) 
        {
            return p[i];
        }

        internal static unsafe int ReadSBYTE(byte* p, int i)
        {
            // The sbyte cast sign-extends, so 0xFF reads as -1.
            return (sbyte) p[i];
        }

        internal static unsafe uint ReadUSHORT_UInt(byte* p)
        {
            // The first byte is the high byte; bytes 0x12 0x34 give 0x1234.
            return (uint) (*p) << 8 | p[1];
        }

        internal static unsafe uint ReadUSHORT_UInt(byte* p, int i)
        {
            return (uint) p[i] << 8 | p[i + 1];
        }

        internal static unsafe ushort ReadUSHORT(byte* p)
        {
            return (ushort) ((*p) << 8 | p[1]);
        }

        internal static unsafe ushort ReadUSHORT(byte* p, int i)
        {
            return (ushort) (p[i] << 8 | p[i + 1]);
        }

        internal static unsafe int ReadUSHORT_Int(byte* p)
        {
            return (*p) << 8 | p[1];
        }

        internal static unsafe int ReadUSHORT_Int(byte* p, int i)
        {
            return p[i] << 8 | p[i + 1];
        }

        internal static unsafe int ReadSHORT_Int(byte* p)
        {
            // Casting through short sign-extends before widening, so 0xFF 0xFE gives -2 rather
            // than 65534.
            return (short) (((*p) << 8) | p[1]);
        }

        internal static unsafe int ReadSHORT_Int(byte* p, int i)
        {
            return (short) ((p[i] << 8) | p[i + 1]);
        }

        internal static unsafe short ReadSHORT(byte* p)
        {
            return (short) ((*p << 8) | p[1]);
        }

        internal static unsafe short ReadSHORT(byte* p, int i)
        {
            return (short) (p[i] << 8 | p[i + 1]);
        }

        /// <summary>
        /// Copies count 16-bit values and swaps each byte pair, turning big-endian into native
        /// little-endian order. count is a number of values, so 2*count bytes are read and written.
        /// For example, count 6 runs one four-value pass and then two single steps.
        /// </summary>
        internal static unsafe void ReadSHORTs(byte* pSrc, byte* pDst, int count)
        {
            while (count >= 4)
            {
                pDst[0] = pSrc[1];
                pDst[1] = pSrc[0];
                pDst[2] = pSrc[3];
                pDst[3] = pSrc[2];
                pDst[4] = pSrc[5];
                pDst[5] = pSrc[4];
                pDst[6] = pSrc[7];
                pDst[7] = pSrc[6];
                pSrc += 8;
                pDst += 8;
                count -= 4;
            }
            while (count != 0)
            {
                pDst[0] = pSrc[1];
                pDst[1] = pSrc[0];
                pSrc += 2;
                pDst += 2;
                count--;
            }
        }

        internal static unsafe int ReadUINT24_Int(byte* p)
        {
            // Three bytes combine into 0..0xFFFFFF with no sign extension.
            return (((*p) << 8 | p[1]) << 8) | p[2];
        }

        internal static unsafe int ReadUINT24_Int(byte* p, int i)
        {
            return (((p[i] << 8 | p[i + 1]) << 8)) | p[i + 2];
        }

        internal static unsafe uint ReadULONG(byte* p)
        {
            // Casting the first byte to uint keeps the top bit from turning the result negative
            // during the shifts.
            return ((((uint) *p << 8 | p[1]) << 8) | p[2]) << 8 | p[3];
        }

        internal static unsafe uint ReadULONG(byte* p, int i)
        {
            return ((((uint) p[i] << 8 | p[i + 1]) << 8) | p[i + 2]) << 8 | p[i + 3];
        }

        internal static unsafe int ReadLONG(byte* p)
        {
            // In int arithmetic the top byte's high bit lands in the sign bit, so patterns from
            // 0x80000000 up come out negative, as a signed 32-bit value should.
            return ((((*p) << 8 | p[1]) << 8) | p[2]) << 8 | p[3];
        }

        internal static unsafe int ReadLONG(byte* p, int i)
        {
            return ((((p[i] << 8 | p[i + 1]) << 8) | p[i + 2]) << 8) | p[i + 3];
        }

        internal static unsafe float ReadFIXED(byte* p)
        {
            // Signed 16.16 fixed point is the 32-bit value divided by 65536; 0x00018000 gives 1.5.
            return (((((*p) << 8 | p[1]) << 8) | p[2]) << 8 | p[3]) / (65536f);
        }

        internal static unsafe float ReadFIXED(byte* p, int i)
        {
            return (((((p[i] << 8 | p[i + 1]) << 8) | p[i + 2]) << 8) | p[i + 3]) / 65536f;
        }

        internal static unsafe float ReadF2DOT14(byte* p)
        {
            // The 16-bit value is shifted into the top of an int so its sign bit becomes the int's
            // sign. Dividing by 65536*16384 undoes the shift and applies the 14 fraction bits. For
            // example, 0x4000 gives 1.0 and 0xC000 gives -1.0.
            return ((((*p) << 8 | p[1]) << 16)) / (65536.0f * 16384.0f);
        }

        internal static unsafe float ReadF2DOT14(byte* p, int i)
        {
            return (((p[i] << 8 | p[i + 1]) << 16)) / (65536.0f * 16384.0f);
        }

        internal static unsafe DateTime ReadLONGDATETIME(byte* p)
        {
            unchecked
            {
                // Eight bytes form an unsigned count of seconds after Const.DateTimeBase; one
                // second is 10,000,000 ticks.
                ulong count =
                    (((((((ulong) *p << 8 | p[1]) << 8 | p[2]) << 8 | p[3]) << 8 | p[4]) << 8 | p[5]) << 8 | p[6]) << 8 |
                    p[7];
                // Counts above 0x1FFFFFFFF give the base date itself. Counts up to that limit stay
                // under about 8.6e16 ticks, well inside long range.
                if (count > 0x1FFFFFFFFul)
                    return Const.DateTimeBase;
                return Const.DateTimeBase.AddTicks((long) count * 10000000L);
            }
        }

        internal static unsafe DateTime ReadLONGDATETIME(byte* p, int i)
        {
            unchecked
            {
                ulong count =
                    (((((((ulong) p[i] << 8 | p[i + 1]) << 8 | p[i + 2]) << 8 | p[i + 3]) << 8 | p[i + 4]) << 8 |
                      p[i + 5]) << 8 | p[i + 6]) << 8 |
                    p[i + 7];
                if (count > 0x1FFFFFFFFul)
                    return Const.DateTimeBase;
                return Const.DateTimeBase.AddTicks((long) count * 10000000L);
            }
        }
        #endregion read (big endian)
    }
}
