/*
 * Defines fixed-size packed records and a code-point set. UCDInterval and UCDDecomposition decode
 * from big-endian 24-bit fields through a byte pointer, and CopyTo writes the same layout back.
 * UCDCodeSet answers membership queries from a sorted range list, using a bitmap for code points
 * below 8192 and binary search above. It serializes through CalcByteCount, WriteTo and a stream
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Text
{
    /// <summary>
    /// Six-byte record with two layouts, chosen by bit 23 of the leading 24-bit value. If the bit
    /// is clear: a 23-bit code, a 16-bit ExtraCount and one Value, with Value2 set to 0xff. If it
    /// is set: a 23-bit code, an 8-bit ExtraCount, Value and Value2. Example: 00 00 41 00 19 07
    /// gives FirstCode 0x41, ExtraCount 25, LastCode 0x5A, Value 7.
    /// </summary>
    internal struct UCDInterval
    {
        public int FirstCode;
        public ushort ExtraCount;
        public byte Value;
        public byte Value2;

        internal unsafe UCDInterval(byte* p)
        {
            int cp = (p[0] << 16) + (p[1] << 8) + p[2];
            if ((cp & 0x00800000) == 0)
            {
                FirstCode = cp;
                ExtraCount = (ushort)((p[3] << 8) + p[4]);
                Value = p[5];
                Value2 = 0xff;
                return;
            }

            FirstCode = cp & 0x007fffff;
            ExtraCount = p[3];
            Value = p[4];
            Value2 = p[5];
        }

        /// <summary>
        /// Inclusive end, so a single-code interval has ExtraCount 0.
        /// </summary>
        internal int LastCode
        {
            get { return FirstCode + ExtraCount; }
        }

        /// <summary>
        /// Chooses the layout from Value2 alone: 0xff selects the single-value form, so a record
        /// whose second value is 0xff is written that way. In the two-value form ExtraCount keeps
        /// only its low byte. bytes must hold at least six entries.
        /// </summary>
        internal void CopyTo(byte[] bytes)
        {
            uint cp = (uint)FirstCode;
            if (Value2 == 0xff)
            {
                bytes[0] = (byte) (cp >> 16);
                bytes[1] = (byte) (cp >> 8);
                bytes[2] = (byte) cp;
                bytes[3] = (byte) (ExtraCount >> 8);
                bytes[4] = (byte) ExtraCount;
                bytes[5] = Value;
                return;
            }

            cp |= 0x00800000;
            bytes[0] = (byte)(cp >> 16);
            bytes[1] = (byte)(cp >> 8);
            bytes[2] = (byte)cp;
            bytes[3] = (byte) ExtraCount;
            bytes[4] = (byte) Value;
            bytes[5] = (byte) Value2;
        }
    }

    /// <summary>
    /// Nine-byte record of three big-endian 24-bit fields. A stored LastCode of FF FF FF is read as
    /// -1, and CopyTo writes any negative LastCode back as FF FF FF.
    /// </summary>
    internal struct UCDDecomposition
    {
        public int CodePoint;
        public int FirstCode;
        public int LastCode;

        internal unsafe UCDDecomposition(byte* p)
        {
            CodePoint = (p[0] << 16) + (p[1] << 8) + p[2];
            FirstCode = (p[3] << 16) + (p[4] << 8) + p[5];
            LastCode = (p[6] << 16) + (p[7] << 8) + p[8];
            if (LastCode == 0x00ffffff) LastCode = -1;
        }

        internal void CopyTo(byte[] bytes)
        {
            uint cp = (uint)CodePoint;
            bytes[0] = (byte)(cp >> 16);
            bytes[1] = (byte)(cp >> 8);
            bytes[2] = (byte)cp;
            cp = (uint)FirstCode;
            bytes[3] = (byte)(cp >> 16);
            bytes[4] = (byte)(cp >> 8);
            bytes[5] = (byte)cp;

            if (LastCode >= 0)
            {
                cp = (uint)LastCode;
                bytes[6] = (byte)(cp >> 16);
                bytes[7] = (byte)(cp >> 8);
                bytes[8] = (byte)cp;
            }
            else
            {
                bytes[6] = 0xff;
                bytes[7] = 0xff;
                bytes[8] = 0xff;
            }
        }
    }

    internal struct UCDSetRange
    {
        public int FirstCode;
        public int LastCode;

        internal UCDSetRange(int firstCode, int lastCode)
        {
            FirstCode = firstCode;
            LastCode = lastCode;
        }

        /// <summary>
        /// Expects list sorted by FirstCode. Folds each following range that overlaps or touches
        /// the current one (next.FirstCode at most LastCode + 1) into it and removes the absorbed
        /// entries. Example: [10-20],[21-30],[25-40],[50-60] becomes [10-40],[50-60], because 41
        /// &lt; 50 stops the merge.
        /// </summary>
        internal static void MergeAdjacentRanges(List<UCDSetRange> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                UCDSetRange current = list[i];
                bool merged = false;
                int j = i + 1;
                while (j < list.Count)
                {
                    UCDSetRange next = list[j];
                    if (current.LastCode + 1 < next.FirstCode) break;
                    current.LastCode = Math.Max(next.LastCode, current.LastCode);
                    list.RemoveAt(j);
                    merged = true;
                }

                if (merged)
                {
                    list[i] = current;
                }
            }
        }
    }

    internal class UCDCodeSet
    {
        /// <summary>
        /// One bit per code point from 0 to 8191 (256 × 32 bits).
        /// </summary>
        private uint[] _bits;
        private readonly UCDSetRange[] _ranges;
        /// <summary>
        /// Index of the first range that reaches 8192 or above; Contains begins its binary search
        /// there, so a range straddling 8192 is both in the bitmap and searchable.
        /// </summary>
        private int _firstIndexAboveCache;

        internal UCDCodeSet(UCDSetRange[] ranges)
        {
            _ranges = ranges;
            InitBits();
        }

        /// <summary>
        /// Ranges must be sorted ascending and must not overlap. The loop stops at the first range
        /// reaching 8192 or above and puts only its lower part into the bitmap. If no range reaches
        /// that far, the index becomes the last range, whose LastCode is below 8192, so Contains
        /// rejects every larger code point at its bounds check.
        /// </summary>
        private void InitBits()
        {
            uint[] bits = new uint[256];
            _bits = bits;
            UCDSetRange[] ranges = _ranges;
            int firstIndexAboveCache = -1;
            for (int i = 0; i < ranges.Length; i++)
            {
                int first = ranges[i].FirstCode;
                if (first < 8192)
                {
                    int last = ranges[i].LastCode;
                    if (last < 8192)
                    {
                        for (int codePoint = first; codePoint <= last; codePoint++)
                        {
                            bits[codePoint >> 5] |= 1u << (codePoint & 31);
                        }
                    }
                    else
                    {
                        for (int codePoint = first; codePoint < 8192; codePoint++)
                        {
                            bits[codePoint >> 5] |= 1u << (codePoint & 31);
                        }
                        firstIndexAboveCache = i;
                        break;
                    }
                }
                else
                {
                    firstIndexAboveCache = i;
                    break;
                }
            }

            if (firstIndexAboveCache < 0)
            {
                firstIndexAboveCache = ranges.Length - 1;
            }

            _firstIndexAboveCache = firstIndexAboveCache;
        }

        internal bool Contains(int codePoint)
        {
            if (codePoint < 8192)
            {
                return (_bits[codePoint >> 5] & (1u << (codePoint & 31))) != 0;
            }

            UCDSetRange[] ranges = _ranges;
            int start = _firstIndexAboveCache;
            int end = ranges.Length - 1;
            if (codePoint < ranges[start].FirstCode || codePoint > ranges[end].LastCode) return false;
            while (start <= end)
            {
                int mid = (start + end) >> 1;
                if (codePoint < ranges[mid].FirstCode)
                {
                    end = mid - 1;
                }
                else if (codePoint > ranges[mid].LastCode)
                {
                    start = mid + 1;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Three bytes for the count, then three per single-code range and five per wider one,
        /// matching what WriteTo emits. Example: ranges [9000] and [0x3000-0x303F] need 3 + 3 + 5 =
        /// 11 bytes.
        /// </summary>
        internal int CalcByteCount()
        {
            int n = 3;          // count
            var bytes = _ranges;
            for (int cnt = bytes.Length, i = 0; i < cnt; i++)
            {
                UCDSetRange r = bytes[i];
                n += r.FirstCode == r.LastCode ? 3 : 5;
            }
            return n;
        }

        internal unsafe void WriteTo(byte* p)
        {
            var bytes = _ranges;
            int count = bytes.Length;
            LE.WriteUInt24(p, count);
            p += 3;
            for (int i = 0; i < count; i++)
            {
                UCDSetRange r = bytes[i];
                if (r.FirstCode == r.LastCode)
                {
                    // A single code point is written negated. The reader takes a negative first
                    // field as this short form, and a non-negative one as a start followed by a
                    // 16-bit span.
                    LE.WriteInt24(p, - r.FirstCode);
                    p += 3;
                }
                else
                {
                    LE.WriteInt24(p, r.FirstCode);
                    LE.WriteUInt16(p + 3, r.LastCode - r.FirstCode);
                    p += 5;
                }
            }
        }

        /// <summary>
        /// Reads the whole stream, which must report Length, then rebuilds the range array and the
        /// bitmap through InitBits.
        /// </summary>
        internal unsafe UCDCodeSet(Stream stream)
        {
            int count = (int)stream.Length;
            fixed (byte* p = Common.Util.ReadBytes(stream, count))
            {
                byte* o = p;
                int n = LE.ReadUInt24_Int(o);
                o += 3;
                UCDSetRange[] ranges = new UCDSetRange[n];
                _ranges = ranges;
                for (int i = 0; i < n; i++)
                {
                    int firstCode = LE.ReadInt24_Int(o);
                    if (firstCode >= 0)
                    {
                        ranges[i] = new UCDSetRange(firstCode, LE.ReadUInt16_Int(o + 3) + firstCode);
                        o += 5;
                    }
                    else
                    {
                        ranges[i] = new UCDSetRange(-firstCode, -firstCode);
                        o += 3;
                    }
                }
            }

            InitBits();
        }

    }

}
