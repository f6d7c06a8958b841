/*
 * Low-level helpers for binary data: U holds float checks, an integer log, 32-bit-word bitsets and
 * raw byte copies; LE reads and writes little-endian integers and floats through byte pointers; BE
 * reads the big-endian numeric forms used in font tables, including 16.16 fixed, 2.14 fixed and
 * 64-bit second counts. Every method works on raw pointers with no bounds checks, so callers must
 * make sure each access stays in range.
 */
using System;
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Text
{
	internal static class U
	{
		internal static unsafe bool IsNaNOrInfinity(float f)
		{
			// Clearing the sign bit and comparing with the all-ones exponent pattern catches both
			// infinities and every NaN, whatever its sign or payload.
			return (*(int*)&f & int.MaxValue) >= 0x7F800000;
		}

		internal static int Log2(int v)
		{
			// Returns floor(log2(v)) capped at 15, and 0 for any v below 2; for v = 10 the bound
			// passes 2, 4 and 8, then stops at 16, giving 3.
			int result = 0;
			for (int bound = 2; result < 15 && v >= bound; bound <<= 1)
				result++;
			return result;
		}

		public static uint[] CreateBits(int elementCount)
		{
			if (elementCount <= 0)
				return null;
			// One uint per 32 elements, rounded up: 33 elements give 2 words; zero or a negative
			// count gives null.
			return new uint[(elementCount + 31) >> 5];
		}

		internal static int GetBitsLength(int elementCount)
		{
			if (elementCount <= 0)
				return 0;
			return (elementCount + 31) >> 5;
		}

		internal static bool GetBit(uint[] bits, int index)
		{
			// index >> 5 picks the word and index & 31 picks the bit; an index of 37 tests bit 5
			// of word 1.
			return (bits[index >> 5] & (1u << (index & 31))) != 0;
		}

		internal static void SetBit(uint[] bits, int index)
		{
			bits[index >> 5] |= 1u << (index & 31);
		}

		internal static unsafe void CopyBytes(byte[] src, byte[] dst, int srcIndex, int byteCount)
		{
			// The count is widened via uint, so a negative byteCount becomes a very large copy
			// size.
			ulong count = (uint)byteCount;
			fixed (byte* pSrc = src, pDst = dst)
			{
				// Copies from src at srcIndex into dst from index 0; the caller must make sure
				// both ranges fit.
				BufferEx.MemoryCopy(pSrc + srcIndex, pDst, count, count);
			}
		}

		internal static unsafe void ReadBytes(byte* p, byte[] bytes, int byteCount)
		{
			fixed (byte* pBytes = bytes)
			{
				ulong count = (uint)byteCount;
				BufferEx.MemoryCopy(p, pBytes, count, count);
			}
		}

		internal static unsafe void WriteBytes(byte* p, byte[] bytes, int byteCount)
		{
			fixed (byte* pBytes = bytes)
			{
				ulong count = (uint)byteCount;
				BufferEx.MemoryCopy(pBytes, p, count, count);
			}
		}
	}

	/// <summary>
	/// Little-endian readers and writers.
	/// </summary>
	internal static class LE
	{
		internal static unsafe short ReadInt16(byte* p)
		{
			// Assembles low byte first; the ushort-to-short cast makes bytes FF FF read as -1.
			return (short)(ushort)(p[0] | p[1] << 8);
		}

		internal static unsafe int ReadInt16_Int(byte* p)
		{
			return (short)(ushort)(p[0] | p[1] << 8);
		}

		internal static unsafe ushort ReadUInt16(byte* p)
		{
			return (ushort)(p[0] | p[1] << 8);
		}

		internal static unsafe int ReadUInt16_Int(byte* p)
		{
			return p[0] | p[1] << 8;
		}

		internal static unsafe int ReadInt24_Int(byte* p)
		{
			// Values from 0x800000 up have the 24-bit sign bit set, so the top byte is filled to
			// sign-extend: bytes FF FF FF give -1.
			uint value = p[0] | (uint)p[1] << 8 | (uint)p[2] << 16;
			if (value >= 0x800000u)
				value |= 0xFF000000u;
			return (int)value;
		}

		internal static unsafe int ReadUInt24_Int(byte* p)
		{
			return p[0] | p[1] << 8 | p[2] << 16;
		}

		internal static unsafe int ReadInt32(byte* p)
		{
			// When the address is 4-byte aligned, a direct load is used; it gives the same value
			// as the byte path only on a little-endian host.
			if (((ulong)p & 3) == 0)
				return *(int*)p;
			return p[0] | p[1] << 8 | p[2] << 16 | p[3] << 24;
		}

		internal static unsafe uint ReadUInt32(byte* p)
		{
			if (((ulong)p & 3) == 0)
				return *(uint*)p;
			return p[0] | (uint)p[1] << 8 | (uint)p[2] << 16 | (uint)p[3] << 24;
		}

		internal static unsafe long ReadInt64(byte* p)
		{
			if (((ulong)p & 7) == 0)
				return *(long*)p;
			int low = p[0] | p[1] << 8 | p[2] << 16 | p[3] << 24;
			uint high = p[4] | (uint)p[5] << 8 | (uint)p[6] << 16 | (uint)p[7] << 24;
			// low is cast to uint so a negative low word does not sign-extend into the high 32
			// bits.
			return (uint)low | (long)high << 32;
		}

		internal static unsafe float ReadSingle(byte* p)
		{
			if (((ulong)p & 3) == 0)
				return *(float*)p;
			uint bits = p[0] | (uint)p[1] << 8 | (uint)p[2] << 16 | (uint)p[3] << 24;
			// The assembled bits are reinterpreted as a float without numeric conversion, which
			// keeps NaN payloads intact.
			return *(float*)&bits;
		}

		internal static unsafe double ReadDouble(byte* p)
		{
			if (((ulong)p & 7) == 0)
				return *(double*)p;
			int low = p[0] | p[1] << 8 | p[2] << 16 | p[3] << 24;
			uint high = p[4] | (uint)p[5] << 8 | (uint)p[6] << 16 | (uint)p[7] << 24;
			ulong bits = (uint)low | (ulong)high << 32;
			return *(double*)&bits;
		}

		internal static unsafe void WriteInt16(byte* p, int v)
		{
			// Only the low 16 bits of v are written; higher bits are dropped.
			p[0] = (byte)v;
			p[1] = (byte)(v >> 8);
		}

		internal static unsafe void WriteInt16(byte* p, short v)
		{
			p[0] = (byte)v;
			p[1] = (byte)(v >> 8);
		}

		internal static unsafe void WriteUInt16(byte* p, int v)
		{
			p[0] = (byte)v;
			p[1] = (byte)(v >> 8);
		}

		internal static unsafe void WriteUInt16(byte* p, ushort v)
		{
			p[0] = (byte)v;
			p[1] = (byte)(v >> 8);
		}

		internal static unsafe void WriteInt24(byte* p, int v)
		{
			p[0] = (byte)v;
			p[1] = (byte)(v >> 8);
			p[2] = (byte)(v >> 16);
		}

		internal static unsafe void WriteUInt24(byte* p, int v)
		{
			p[0] = (byte)v;
			p[1] = (byte)(v >> 8);
			p[2] = (byte)(v >> 16);
		}

		internal static unsafe void WriteInt32(byte* p, int v)
		{
			if (((ulong)p & 3) == 0)
			{
				*(int*)p = v;
				return;
			}
			p[0] = (byte)v;
			p[1] = (byte)(v >> 8);
			p[2] = (byte)(v >> 16);
			p[3] = (byte)(v >> 24);
		}

		internal static unsafe void WriteUInt32(byte* p, uint v)
		{
			if (((ulong)p & 3) == 0)
			{
				*(uint*)p = v;
				return;
			}
			p[0] = (byte)v;
			p[1] = (byte)(v >> 8);
			p[2] = (byte)(v >> 16);
			p[3] = (byte)(v >> 24);
		}

		internal static unsafe void WriteInt64(byte* p, long v)
		{
			if (((ulong)p & 7) == 0)
			{
				*(long*)p = v;
				return;
			}
			// The unaligned path writes the least significant byte first.
			for (int i = 0; i < 8; i++)
				p[i] = (byte)(v >> (i * 8));
		}

		internal static unsafe void WriteSingle(byte* p, float v)
		{
			if (((ulong)p & 3) == 0)
			{
				*(float*)p = v;
				return;
			}
			uint bits = *(uint*)&v;
			p[0] = (byte)bits;
			p[1] = (byte)(bits >> 8);
			p[2] = (byte)(bits >> 16);
			p[3] = (byte)(bits >> 24);
		}

		internal static unsafe void WriteDouble(byte* p, double v)
		{
			if (((ulong)p & 7) == 0)
			{
				*(double*)p = v;
				return;
			}
			ulong bits = *(ulong*)&v;
			for (int i = 0; i < 8; i++)
				p[i] = (byte)(bits >> (i * 8));
		}
	}

	/// <summary>
	/// Big-endian readers used for font tables.
	/// </summary>
	internal static class BE
	{
		/// <summary>
		/// Indexed readers add i as a byte offset from p.
		/// </summary>
		internal static unsafe int ReadBYTE(byte* p, int i)
		{
			return p[i];
		}

		internal static unsafe int ReadSBYTE(byte* p, int i)
		{
			return (sbyte)p[i];
		}

		internal static unsafe uint ReadUSHORT_UInt(byte* p)
		{
			// Big-endian: the first byte is the high byte, so 01 02 reads as 0x0102 = 258.
			return (uint)p[0] << 8 | p[1];
		}

		internal static unsafe uint ReadUSHORT_UInt(byte* p, int i)
		{
			return (uint)p[i] << 8 | p[i + 1];
		}

		internal static unsafe ushort ReadUSHORT(byte* p)
		{
			return (ushort)(p[0] << 8 | p[1]);
		}

		internal static unsafe ushort ReadUSHORT(byte* p, int i)
		{
			return (ushort)(p[i] << 8 | p[i + 1]);
		}

		internal static unsafe int ReadUSHORT_Int(byte* p)
		{
			return p[0] << 8 | p[1];
		}

		internal static unsafe int ReadUSHORT_Int(byte* p, int i)
		{
			return p[i] << 8 | p[i + 1];
		}

		internal static unsafe int ReadSHORT_Int(byte* p)
		{
			// Casting through short makes 0xFFFE read as -2 even though the result is an int.
			return (short)(ushort)(p[0] << 8 | p[1]);
		}

		internal static unsafe int ReadSHORT_Int(byte* p, int i)
		{
			return (short)(ushort)(p[i] << 8 | p[i + 1]);
		}

		internal static unsafe short ReadSHORT(byte* p)
		{
			return (short)(ushort)(p[0] << 8 | p[1]);
		}

		internal static unsafe short ReadSHORT(byte* p, int i)
		{
			return (short)(ushort)(p[i] << 8 | p[i + 1]);
		}

		/// <summary>
		/// Copies <paramref name="count"/> 16-bit values, swapping the byte order of each.
		/// </summary>
		internal static unsafe void ReadSHORTs(byte* pSrc, byte* pDst, int count)
		{
			// Swaps four values (8 bytes) per pass, then finishes the rest one at a time; count 6
			// gives one block of four and then two single swaps.
			while (count >= 4)
			{
				for (int i = 0; i < 8; i += 2)
				{
					pDst[i] = pSrc[i + 1];
					pDst[i + 1] = pSrc[i];
				}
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
			// Three bytes, high first; unlike the LE version, no sign extension is applied.
			return (p[0] << 8 | p[1]) << 8 | p[2];
		}

		internal static unsafe int ReadUINT24_Int(byte* p, int i)
		{
			return (p[i] << 8 | p[i + 1]) << 8 | p[i + 2];
		}

		internal static unsafe uint ReadULONG(byte* p)
		{
			return (((uint)p[0] << 8 | p[1]) << 8 | p[2]) << 8 | p[3];
		}

		internal static unsafe uint ReadULONG(byte* p, int i)
		{
			return (((uint)p[i] << 8 | p[i + 1]) << 8 | p[i + 2]) << 8 | p[i + 3];
		}

		internal static unsafe int ReadLONG(byte* p)
		{
			// The int shifts wrap, so a first byte of 0x80 or more gives a negative result.
			return ((p[0] << 8 | p[1]) << 8 | p[2]) << 8 | p[3];
		}

		internal static unsafe int ReadLONG(byte* p, int i)
		{
			return ((p[i] << 8 | p[i + 1]) << 8 | p[i + 2]) << 8 | p[i + 3];
		}

		internal static unsafe float ReadFIXED(byte* p)
		{
			// 16.16 fixed point: 0x00018000 / 65536 = 1.5.
			return ReadLONG(p) / 65536f;
		}

		internal static unsafe float ReadFIXED(byte* p, int i)
		{
			return ReadLONG(p, i) / 65536f;
		}

		internal static unsafe float ReadF2DOT14(byte* p)
		{
			// Putting the two bytes in the top of an int lets the int's sign bit carry the sign,
			// and dividing by 2^30 scales back: 0x4000 gives 1.0 and 0xC000 gives -1.0.
			return (float)((p[0] << 24 | p[1] << 16) / 1073741824.0);
		}

		internal static unsafe float ReadF2DOT14(byte* p, int i)
		{
			return (float)((p[i] << 24 | p[i + 1] << 16) / 1073741824.0);
		}

		internal static unsafe DateTime ReadLONGDATETIME(byte* p)
		{
			return ReadLONGDATETIME(p, 0);
		}

		internal static unsafe DateTime ReadLONGDATETIME(byte* p, int i)
		{
			ulong seconds = 0;
			// Eight bytes are read high first as an unsigned count of seconds.
			for (int k = 0; k < 8; k++)
				seconds = seconds << 8 | p[i + k];
			// Counts above 0x1FFFFFFFF return the base date, which keeps the seconds-to-ticks
			// product well within the range of long.
			if (seconds > 0x1FFFFFFFFul)
				return Const.DateTimeBase;
			return Const.DateTimeBase.AddTicks((long)seconds * TimeSpan.TicksPerSecond);
		}
	}
}
