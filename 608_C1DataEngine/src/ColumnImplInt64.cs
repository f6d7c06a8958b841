/*
 * Typed access to a column's mapped view, one region per stored type. Item offsets are scaled by
 * the item size from the start of data at ptrRead + hlen. Each region offers a contiguous read, a
 * gather read where another column supplies 64-bit row numbers, a converting read that reads the
 * stored Type and casts to the requested element type, a contiguous write, and single-item reads
 * and writes. Writes grow the mapping when their end would pass Capacity and raise Count, storing
 * it at view offset 0. The accessors rely on a prior BeginRead or BeginWrite for the pointer;
 * CopyTo takes the pointer itself.
 */
using System;

namespace C1.DataEngine
{
    partial class ColumnImpl
    {
        #region long

        /// <summary>
        /// Copies count Int64 items starting at item offset into buf with Marshal.Copy. There is no
        /// bounds check, so offset + count must stay within the mapped items and ptrRead must be
        /// acquired.
        /// </summary>
        public unsafe void ReadArray(long offset, Int64[] buf, int count)
        {
            byte* ptr = ((byte*)(ptrRead + hlen)) + offset * _itemSize;
            System.Runtime.InteropServices.Marshal.Copy(new IntPtr(ptr), buf, 0, count);
        }

        /// <summary>
        /// Gather read: item i comes from row filterOids[offset + i] of this column. If filterOids
        /// holds rows 5, its sentinel and 2, and allows null, buf gets item 5, this column's own
        /// null value, and item 2. A null filterOids falls back to a contiguous read.
        /// </summary>
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, Int64[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
            }
            else
            {
                bool isNullAllowed = filterOids.AllowNull;
                Int64 nullValue = filterOids.NullValue.longValue;
                Int64 nuller = NullValue.longValue;
                // Row numbers are read straight from the mapped data of filterOids, so that column
                // must also be between BeginRead and EndRead.
                Int64* poids = (Int64*)(filterOids.PtrRead + offset * sizeof(Int64));
                Int64* psrc = (Int64*)(ptrRead + hlen);

                // The sentinel test is chosen once, outside the loop. Without AllowNull, every
                // stored row number is used as an index as it is.
                if (isNullAllowed == true)
                {
                    for (int i = 0; i < count; i++, poids++)
                        buf[i] = (nullValue == *poids) ? nuller : *(Int64*)((byte*)psrc + (*poids * sizeof(Int64)));
                }
                else
                {
                    for (int i = 0; i < count; i++)
                        buf[i] = *(Int64*)((byte*)psrc + (*poids++ * sizeof(Int64)));
                }
            }
        }

        /// <summary>
        /// Converting read without a row filter.
        /// </summary>
        public void ReadAsArray(long offset, Int64[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Reads the stored Type into a scratch array of that type, then widens or casts each item
        /// to Int64. Floating and decimal values lose their fraction toward zero: 2.9 becomes 2 and
        /// -2.9 becomes -2. If the stored Type is not listed, buf is left unchanged.
        /// </summary>
        public void ReadAsArray(ColumnImpl filterOids, long offset, Int64[] buf, int count)
        {
            if (Type == typeof(Int64))
                ReadArray(filterOids, offset, buf, count);
            else if (Type == typeof(Int32))
            {
                Int32[] obuf = new Int32[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(Int16))
            {
                Int16[] obuf = new Int16[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(sbyte))
            {
                sbyte[] obuf = new sbyte[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(byte))
            {
                byte[] obuf = new byte[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(char))
            {
                char[] obuf = new char[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(Double))
            {
                Double[] obuf = new Double[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (Int64)obuf[i];
            }
            else if (Type == typeof(float))
            {
                float[] obuf = new float[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (Int64)obuf[i];
            }
            else if (Type == typeof(decimal))
            {
                decimal[] obuf = new decimal[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (Int64)obuf[i];
            }
        }

        /// <summary>
        /// Copies count items to item offset, growing first if the end would pass Capacity. For 300
        /// items at offset 900 in a column with Count 1000 and no room left,
        /// ResizeCapacityStrategy(1200) asks for 1000 + max(1000, 1200) = 2200 items, which is
        /// 17600 bytes.
        /// </summary>
        public unsafe void WriteArray(long offset, Int64[] buf, int count)
        {
            if (count == 0) return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));
            byte* ptr = ((byte*)(ptrRead + hlen)) + offset * _itemSize;
            // Marshal.Copy moves count elements of 8 bytes each, whatever the column's item size.
            System.Runtime.InteropServices.Marshal.Copy(buf, 0, new IntPtr(ptr), count);
            // Restates count in column items when the item size is not 8: 3 longs written to a
            // 4-byte column cover 6 items.
            if (_itemSize != 8)
                count = (int)count * 8 / _itemSize;
            // Count only rises; writing inside the existing items leaves it unchanged. The new
            // count is written at view offset 0, which is the header's Count.
            var inc = offset + count - _count;
            if (inc > 0)
            {
                _count += inc;
                _view.Write(0, _count);
            }
        }

        /// <summary>
        /// Returns the item at offset and also places it in value; there is no bounds check.
        /// </summary>
        public unsafe Int64 Read(long offset, out Int64 value)
        {
            Int64* ptr = (Int64*)(ptrRead + hlen) + offset;
            value = *ptr;
            return value;
        }

        /// <summary>
        /// Grows when the item's end reaches Capacity, passing the number of items past Count as
        /// newItems. With Count 10 and offset 10, it asks for 10 + max(10, 1) = 20 items.
        /// </summary>
        public unsafe void Write(long offset, Int64 value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            Int64* ptr = (Int64*)(ptrRead + hlen) + offset;
            *ptr = value;
            // Writing at offset 15 with Count 10 sets Count to 16; the slots in between keep
            // whatever bytes the mapping held.
            var inc = offset + 1 - _count;
            if (inc > 0)
            {
                _count += inc;  // may be already updated in the index
                _view.Write(0, _count);
            }
        }

        #endregion

        #region int

        /// <summary>
        /// Int32 version of the contiguous read; Marshal.Copy has an int[] overload, so the bytes
        /// move in one call.
        /// </summary>
        public unsafe void ReadArray(long offset, Int32[] buf, int count)
        {
            byte* ptr = ((byte*)(ptrRead + hlen)) + offset * _itemSize;
            System.Runtime.InteropServices.Marshal.Copy(new IntPtr(ptr), buf, 0, count);
        }

        /// <summary>
        /// Gather read of 4-byte items. Row numbers stay 64-bit, so each step moves poids by 8
        /// bytes, and row r is read 4 * r bytes into the data; row 7 is at byte 28.
        /// </summary>
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, Int32[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
            }
            else
            {
                bool isNullAllowed = filterOids.AllowNull;
                Int64 nullValue = filterOids.NullValue.longValue;
                // Value stored for a null row: this column's own Int32 sentinel, not the one from
                // filterOids.
                Int32 nuller = NullValue.intValue;
                Int64* poids = (Int64*)(filterOids.PtrRead + offset * sizeof(Int64));
                Int32* psrc = (Int32*)(ptrRead + hlen);

                if (isNullAllowed == true)
                {
                    for (int i = 0; i < count; i++, poids++)
                        buf[i] = (nullValue == *poids) ? nuller : *(Int32*)((byte*)psrc + (*poids * sizeof(Int32)));
                }
                else
                {
                    for (int i = 0; i < count; i++)
                        buf[i] = *(Int32*)((byte*)psrc + (*poids++ * sizeof(Int32)));
                }
            }
        }

        /// <summary>
        /// Converting Int32 read without a row filter.
        /// </summary>
        public void ReadAsArray(long offset, Int32[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Casts stored values to Int32. Smaller integer types and char widen without loss; double,
        /// float and decimal truncate toward zero, so 7.8 becomes 7.
        /// </summary>
        public void ReadAsArray(ColumnImpl filterOids, long offset, Int32[] buf, int count)
        {
            if (Type == typeof(Int32))
                ReadArray(filterOids, offset, buf, count);
            else if (Type == typeof(Int64))
            {
                Int64[] obuf = new Int64[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (Int32)obuf[i];
            }
            else if (Type == typeof(Int16))
            {
                Int16[] obuf = new Int16[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(sbyte))
            {
                sbyte[] obuf = new sbyte[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(byte))
            {
                byte[] obuf = new byte[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(char))
            {
                char[] obuf = new char[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(Double))
            {
                Double[] obuf = new Double[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (Int32)obuf[i];
            }
            else if (Type == typeof(float))
            {
                float[] obuf = new float[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (Int32)obuf[i];
            }
            else if (Type == typeof(decimal))
            {
                decimal[] obuf = new decimal[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (Int32)obuf[i];
            }
        }

        /// <summary>
        /// Same growth and count rules as the Int64 write, with count restated for 4-byte elements:
        /// 6 ints into an 8-byte column cover 3 items.
        /// </summary>
        public unsafe void WriteArray(long offset, Int32[] buf, int count)
        {
            if (count == 0) return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));
            byte* ptr = ((byte*)(ptrRead + hlen)) + offset * _itemSize;
            System.Runtime.InteropServices.Marshal.Copy(buf, 0, new IntPtr(ptr), count);
            if (_itemSize != 4)
                count = (int)count * 4 / _itemSize;
            var inc = offset + count - _count;
            if (inc > 0)
            {
                _count += inc;
                _view.Write(0, _count);
            }
        }

        /// <summary>
        /// Reads one 4-byte item; offset counts items, not bytes.
        /// </summary>
        public unsafe Int32 Read(long offset, out Int32 value)
        {
            Int32* ptr = (Int32*)(ptrRead + hlen) + offset;
            value = *ptr;
            return value;
        }

        /// <summary>
        /// Single Int32 write. On a 4-byte column, growth starts at (offset + 1) * 4 &gt;=
        /// Capacity, so offset 249 grows when 1000 bytes of room are mapped.
        /// </summary>
        public unsafe void Write(long offset, Int32 value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            Int32* ptr = (Int32*)(ptrRead + hlen) + offset;
            *ptr = value;
            var inc = offset + 1 - _count;
            if (inc > 0)
            {
                _count += inc;  // may be already updated in the index
                _view.Write(0, _count);
            }
        }
        #endregion

        #region Int16

        /// <summary>
        /// Contiguous read of 2-byte items through the short[] overload of Marshal.Copy.
        /// </summary>
        public unsafe void ReadArray(long offset, Int16[] buf, int count)
        {
            byte* ptr = ((byte*)(ptrRead + hlen)) + offset * _itemSize;
            System.Runtime.InteropServices.Marshal.Copy(new IntPtr(ptr), buf, 0, count);
        }

        /// <summary>
        /// Gather read of Int16 items. Row r lies 2 * r bytes past the data start, so row 50 is at
        /// byte 100.
        /// </summary>
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, Int16[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
            }
            else
            {
                bool isNullAllowed = filterOids.AllowNull;
                Int64 nullValue = filterOids.NullValue.longValue;
                // Value written for null rows, taken from this column's header.
                Int16 nuller = NullValue.shortValue;
                Int64* poids = (Int64*)(filterOids.PtrRead + offset * sizeof(Int64));
                Int16* psrc = (Int16*)(ptrRead + hlen);

                if (isNullAllowed == true)
                {
                    for (int i = 0; i < count; i++, poids++)
                        buf[i] = (nullValue == *poids) ? nuller : *(Int16*)((byte*)psrc + (*poids * sizeof(Int16)));
                }
                else
                {
                    for (int i = 0; i < count; i++)
                        buf[i] = *(Int16*)((byte*)psrc + (*poids++ * sizeof(Int16)));
                }
            }
        }

        /// <summary>
        /// Converting Int16 read without a row filter.
        /// </summary>
        public void ReadAsArray(long offset, Int16[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Casts to Int16. Wider integers and char are cast down, sbyte and byte widen, and
        /// floating and decimal types truncate toward zero, so -3.5 becomes -3.
        /// </summary>
        public void ReadAsArray(ColumnImpl filterOids, long offset, Int16[] buf, int count)
        {
            if (Type == typeof(Int16))
                ReadArray(filterOids, offset, buf, count);
            else if (Type == typeof(Int64))
            {
                Int64[] obuf = new Int64[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (Int16)obuf[i];
            }
            else if (Type == typeof(Int32))
            {
                Int32[] obuf = new Int32[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (Int16)obuf[i];
            }
            else if (Type == typeof(sbyte))
            {
                sbyte[] obuf = new sbyte[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(byte))
            {
                byte[] obuf = new byte[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(char))
            {
                char[] obuf = new char[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (Int16)obuf[i];
            }
            else if (Type == typeof(Double))
            {
                Double[] obuf = new Double[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (Int16)obuf[i];
            }
            else if (Type == typeof(float))
            {
                float[] obuf = new float[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (Int16)obuf[i];
            }
            else if (Type == typeof(decimal))
            {
                decimal[] obuf = new decimal[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (Int16)obuf[i];
            }
        }

        /// <summary>
        /// Write of 2-byte elements: 10 shorts into a 4-byte column restate count as 10 * 2 / 4 = 5
        /// items.
        /// </summary>
        public unsafe void WriteArray(long offset, Int16[] buf, int count)
        {
            if (count == 0) return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));
            byte* ptr = ((byte*)(ptrRead + hlen)) + offset * _itemSize;
            System.Runtime.InteropServices.Marshal.Copy(buf, 0, new IntPtr(ptr), count);
            if (_itemSize != 2)
                count = (int)count * 2 / _itemSize;
            var inc = offset + count - _count;
            if (inc > 0)
            {
                _count += inc;
                _view.Write(0, _count);
            }
        }

        /// <summary>
        /// One 2-byte item at item offset.
        /// </summary>
        public unsafe Int16 Read(long offset, out Int16 value)
        {
            Int16* ptr = (Int16*)(ptrRead + hlen) + offset;
            value = *ptr;
            return value;
        }

        /// <summary>
        /// Single Int16 write, using the shared growth and count rules.
        /// </summary>
        public unsafe void Write(long offset, Int16 value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            Int16* ptr = (Int16*)(ptrRead + hlen) + offset;
            *ptr = value;
            var inc = offset + 1 - _count;
            if (inc > 0)
            {
                _count += inc;  // may be already updated in the index
                _view.Write(0, _count);
            }
        }
        #endregion

        #region sbyte
        /// <summary>
        /// Copies byte by byte, because Marshal.Copy has no sbyte[] overload. offset is used
        /// directly as a byte position, which matches a 1-byte item.
        /// </summary>
        public unsafe void ReadArray(long offset, sbyte[] buf, int count)
        {
            sbyte* ptr = ((sbyte*)(ptrRead + hlen)) + offset;
            for (int i = 0; i < count; i++)
                buf[i] = ptr[i];
        }

        /// <summary>
        /// Gather read of 1-byte signed items: row r is byte r of the data.
        /// </summary>
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, sbyte[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
            }
            else
            {
                bool isNullAllowed = filterOids.AllowNull;
                Int64 nullValue = filterOids.NullValue.longValue;
                sbyte nuller = NullValue.sbyteValue;
                Int64* poids = (Int64*)(filterOids.PtrRead + offset * sizeof(Int64));
                sbyte* psrc = (sbyte*)(ptrRead + hlen);

                if (isNullAllowed == true)
                {
                    for (int i = 0; i < count; i++, poids++)
                        buf[i] = (nullValue == *poids) ? nuller : *(sbyte*)((byte*)psrc + (*poids * sizeof(sbyte)));
                }
                else
                {
                    for (int i = 0; i < count; i++)
                        buf[i] = *(sbyte*)((byte*)psrc + (*poids++ * sizeof(sbyte)));
                }
            }
        }

        /// <summary>
        /// Converting sbyte read without a row filter.
        /// </summary>
        public void ReadAsArray(long offset, sbyte[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Casts stored values to sbyte. Values already in -128..127 keep their value; for example,
        /// 100 stays 100.
        /// </summary>
        public void ReadAsArray(ColumnImpl filterOids, long offset, sbyte[] buf, int count)
        {
            if (Type == typeof(sbyte))
                ReadArray(filterOids, offset, buf, count);
            else if (Type == typeof(Int64))
            {
                Int64[] obuf = new Int64[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (sbyte)obuf[i];
            }
            else if (Type == typeof(Int32))
            {
                Int32[] obuf = new Int32[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (sbyte)obuf[i];
            }
            else if (Type == typeof(Int16))
            {
                Int16[] obuf = new Int16[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (sbyte)obuf[i];
            }
            else if (Type == typeof(byte))
            {
                byte[] obuf = new byte[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (sbyte)obuf[i];
            }
            else if (Type == typeof(char))
            {
                char[] obuf = new char[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (sbyte)obuf[i];
            }
            else if (Type == typeof(Double))
            {
                Double[] obuf = new Double[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (sbyte)obuf[i];
            }
            else if (Type == typeof(float))
            {
                float[] obuf = new float[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (sbyte)obuf[i];
            }
            else if (Type == typeof(decimal))
            {
                decimal[] obuf = new decimal[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (sbyte)obuf[i];
            }
        }

        /// <summary>
        /// Writes byte by byte, with offset as a byte position. count is then divided by the item
        /// size, so 8 sbytes into a 4-byte column cover 2 items.
        /// </summary>
        public unsafe void WriteArray(long offset, sbyte[] buf, int count)
        {
            if (count == 0) return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));
            sbyte* ptr = ((sbyte*)(ptrRead + hlen)) + offset;
            for (int i = 0; i < count; i++, ptr++)
                *ptr = buf[i];
            if (_itemSize != 1)
                count = (int)count / _itemSize;
            var inc = offset + count - _count;
            if (inc > 0)
            {
                _count += inc;
                _view.Write(0, _count);
            }
        }

        /// <summary>
        /// Reads the signed byte at offset; the object-returning Read uses this overload for bool
        /// columns.
        /// </summary>
        public unsafe sbyte Read(long offset, out sbyte value)
        {
            sbyte* ptr = (sbyte*)(ptrRead + hlen) + offset;
            value = *ptr;
            return value;
        }

        /// <summary>
        /// Single signed-byte write, using the shared growth and count rules.
        /// </summary>
        public unsafe void Write(long offset, sbyte value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            sbyte* ptr = (sbyte*)(ptrRead + hlen) + offset;
            *ptr = value;
            var inc = offset + 1 - _count;
            if (inc > 0)
            {
                _count += inc;  // may be already updated in the index
                _view.Write(0, _count);
            }
        }

        #endregion

        #region byte
        /// <summary>
        /// Contiguous byte read. offset is scaled by _itemSize, so on a wider column it selects an
        /// item start while count still counts bytes; Prepare relies on this and passes c *
        /// _itemSize bytes.
        /// </summary>
        public unsafe void ReadArray(long offset, byte[] buf, int count)
        {
            byte* ptr = ((byte*)(ptrRead + hlen)) + offset * _itemSize;
            System.Runtime.InteropServices.Marshal.Copy(new IntPtr(ptr), buf, 0, count);
        }

        /// <summary>
        /// Gather read of byte items: row r is byte r of the data, and null rows get this column's
        /// byte sentinel.
        /// </summary>
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, byte[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
            }
            else
            {
                bool isNullAllowed = filterOids.AllowNull;
                Int64 nullValue = filterOids.NullValue.longValue;
                byte nuller = NullValue.byteValue;
                Int64* poids = (Int64*)(filterOids.PtrRead + offset * sizeof(Int64));
                byte* psrc = (byte*)(ptrRead + hlen);

                if (isNullAllowed == true)
                {
                    for (int i = 0; i < count; i++, poids++)
                        buf[i] = (nullValue == *poids) ? nuller : *(byte*)((byte*)psrc + (*poids * sizeof(byte)));
                }
                else
                {
                    for (int i = 0; i < count; i++)
                        buf[i] = *(byte*)((byte*)psrc + (*poids++ * sizeof(byte)));
                }
            }
        }

        /// <summary>
        /// Converting byte read without a row filter.
        /// </summary>
        public void ReadAsArray(long offset, byte[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Casts stored values to byte. bool columns are stored as byte and take the first branch.
        /// </summary>
        public void ReadAsArray(ColumnImpl filterOids, long offset, byte[] buf, int count)
        {
            if (Type == typeof(byte))
                ReadArray(filterOids, offset, buf, count);
            else if (Type == typeof(Int64))
            {
                Int64[] obuf = new Int64[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (byte)obuf[i];
            }
            else if (Type == typeof(Int32))
            {
                Int32[] obuf = new Int32[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (byte)obuf[i];
            }
            else if (Type == typeof(Int16))
            {
                Int16[] obuf = new Int16[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (byte)obuf[i];
            }
            else if (Type == typeof(sbyte))
            {
                sbyte[] obuf = new sbyte[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (byte)obuf[i];
            }
            else if (Type == typeof(char))
            {
                char[] obuf = new char[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (byte)obuf[i];
            }
            else if (Type == typeof(Double))
            {
                Double[] obuf = new Double[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (byte)obuf[i];
            }
            else if (Type == typeof(float))
            {
                float[] obuf = new float[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (byte)obuf[i];
            }
            else if (Type == typeof(decimal))
            {
                decimal[] obuf = new decimal[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (byte)obuf[i];
            }
        }
        /// <summary>
        /// Byte write: offset is scaled by _itemSize and count is in bytes. So 16 bytes at item 2
        /// of a 4-byte column fill items 2 to 5 and cover 16 / 4 = 4 items.
        /// </summary>
        public unsafe void WriteArray(long offset, byte[] buf, int count)
        {
            if (count == 0) return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));
            byte* ptr = ((byte*)(ptrRead + hlen)) + offset * _itemSize;
            System.Runtime.InteropServices.Marshal.Copy(buf, 0, new IntPtr(ptr), count);
            if (_itemSize != 1)
                count = (int)count / _itemSize;
            var inc = offset + count - _count;
            if (inc > 0)
            {
                _count += inc;
                _view.Write(0, _count);
            }
        }

        /// <summary>
        /// One byte at offset, which is a byte position; this also serves bool columns.
        /// </summary>
        public unsafe byte Read(long offset, out byte value)
        {
            byte* ptr = (byte*)(ptrRead + hlen) + offset;
            value = *ptr;
            return value;
        }

        /// <summary>
        /// Single byte write; bool values arrive here as 1 or 0 from Write(long, bool).
        /// </summary>
        public unsafe void Write(long offset, byte value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            byte* ptr = (byte*)(ptrRead + hlen) + offset;
            *ptr = value;
            var inc = offset + 1 - _count;
            if (inc > 0)
            {
                _count += inc;  // may be already updated in the index
                _view.Write(0, _count);
            }
        }

        #endregion

        #region char

        /// <summary>
        /// Contiguous read of 2-byte chars through the char[] overload of Marshal.Copy.
        /// </summary>
        public unsafe void ReadArray(long offset, char[] buf, int count)
        {
            byte* ptr = ((byte*)(ptrRead + hlen)) + offset * _itemSize;
            System.Runtime.InteropServices.Marshal.Copy(new IntPtr(ptr), buf, 0, count);
        }

        /// <summary>
        /// Gather read of chars: row r sits 2 * r bytes into the data.
        /// </summary>
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, char[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
            }
            else
            {
                bool isNullAllowed = filterOids.AllowNull;
                Int64 nullValue = filterOids.NullValue.longValue;
                char nuller = NullValue.charValue;
                Int64* poids = (Int64*)(filterOids.PtrRead + offset * sizeof(Int64));
                char* psrc = (char*)(ptrRead + hlen);

                if (isNullAllowed == true)
                {
                    for (int i = 0; i < count; i++, poids++)
                        buf[i] = (char)((nullValue == *poids) ? nuller : *(char*)((byte*)psrc + (*poids * sizeof(char))));
                }
                else
                {
                    for (int i = 0; i < count; i++)
                        buf[i] = *(char*)((byte*)psrc + (*poids++ * sizeof(char)));
                }
            }
        }

        /// <summary>
        /// Converting char read without a row filter.
        /// </summary>
        public void ReadAsArray(long offset, char[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Casts stored values to char. double and float pass through UInt16 first, so 65.7 becomes
        /// 65, the character 'A'.
        /// </summary>
        public void ReadAsArray(ColumnImpl filterOids, long offset, char[] buf, int count)
        {
            if (Type == typeof(char))
                ReadArray(filterOids, offset, buf, count);
            else if (Type == typeof(Int64))
            {
                Int64[] obuf = new Int64[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (char)obuf[i];
            }
            else if (Type == typeof(Int32))
            {
                Int32[] obuf = new Int32[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (char)obuf[i];
            }
            else if (Type == typeof(Int16))
            {
                Int16[] obuf = new Int16[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (char)obuf[i];
            }
            else if (Type == typeof(sbyte))
            {
                sbyte[] obuf = new sbyte[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (char)obuf[i];
            }
            else if (Type == typeof(byte))
            {
                byte[] obuf = new byte[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (char)obuf[i];
            }
            else if (Type == typeof(Double))
            {
                Double[] obuf = new Double[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (char)(UInt16)obuf[i];
            }
            else if (Type == typeof(float))
            {
                float[] obuf = new float[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (char)(UInt16)obuf[i];
            }
            else if (Type == typeof(decimal))
            {
                decimal[] obuf = new decimal[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (char)obuf[i];
            }
        }

        /// <summary>
        /// Write of 2-byte chars: 4 chars into an 8-byte column cover 4 * 2 / 8 = 1 item.
        /// </summary>
        public unsafe void WriteArray(long offset, char[] buf, int count)
        {
            if (count == 0) return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));
            byte* ptr = ((byte*)(ptrRead + hlen)) + offset * _itemSize;
            System.Runtime.InteropServices.Marshal.Copy(buf, 0, new IntPtr(ptr), count);
            if (_itemSize != 2)
                count = (int)count * 2 / _itemSize;
            var inc = offset + count - _count;
            if (inc > 0)
            {
                _count += inc;
                _view.Write(0, _count);
            }
        }

        /// <summary>
        /// Reads one UTF-16 code unit at item offset.
        /// </summary>
        public unsafe char Read(long offset, out char value)
        {
            char* ptr = (char*)(ptrRead + hlen) + offset;
            value = *ptr;
            return value;
        }

        /// <summary>
        /// Single char write, using the shared growth and count rules.
        /// </summary>
        public unsafe void Write(long offset, char value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            char* ptr = (char*)(ptrRead + hlen) + offset;
            *ptr = value;
            var inc = offset + 1 - _count;
            if (inc > 0)
            {
                _count += inc;  // may be already updated in the index
                _view.Write(0, _count);
            }
        }

        #endregion

        #region double

        /// <summary>
        /// Contiguous read of 8-byte doubles through Marshal.Copy.
        /// </summary>
        public unsafe void ReadArray(long offset, Double[] buf, int count)
        {
            byte* ptr = ((byte*)(ptrRead + hlen)) + offset * _itemSize;
            System.Runtime.InteropServices.Marshal.Copy(new IntPtr(ptr), buf, 0, count);
        }

        /// <summary>
        /// Gather read of doubles: row r lies 8 * r bytes into the data, so row 3 is at byte 24.
        /// </summary>
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, Double[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
            }
            else
            {
                bool isNullAllowed = filterOids.AllowNull;
                Int64 nullValue = filterOids.NullValue.longValue;
                Double nuller = NullValue.doubleValue;
                Int64* poids = (Int64*)(filterOids.PtrRead + offset * sizeof(Int64));
                Double* psrc = (Double*)(ptrRead + hlen);

                if (isNullAllowed == true)
                {
                    for (int i = 0; i < count; i++, poids++)
                        buf[i] = (nullValue == *poids) ? nuller : *(double*)((byte*)psrc + (*poids * sizeof(Double)));
                }
                else
                {
                    for (int i = 0; i < count; i++)
                        buf[i] = *(double*)((byte*)psrc + (*poids++ * sizeof(Double)));
                }
            }
        }

        /// <summary>
        /// Converting double read without a row filter.
        /// </summary>
        public void ReadAsArray(long offset, Double[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Converts stored values to double: integers and float widen, and decimal is cast. Large
        /// Int64 values round to the nearest double, so 9007199254740993 reads as 9007199254740992.
        /// </summary>
        public void ReadAsArray(ColumnImpl filterOids, long offset, Double[] buf, int count)
        {
            if (Type == typeof(Double))
                ReadArray(filterOids, offset, buf, count);
            else if (Type == typeof(Int64))
            {
                Int64[] obuf = new Int64[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(Int32))
            {
                Int32[] obuf = new Int32[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(Int16))
            {
                Int16[] obuf = new Int16[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(sbyte))
            {
                sbyte[] obuf = new sbyte[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(byte))
            {
                byte[] obuf = new byte[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(char))
            {
                char[] obuf = new char[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(float))
            {
                float[] obuf = new float[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(decimal))
            {
                decimal[] obuf = new decimal[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (Double)obuf[i];
            }
        }

        /// <summary>
        /// Double write: 2 doubles into a 4-byte column cover 2 * 8 / 4 = 4 items.
        /// </summary>
        public unsafe void WriteArray(long offset, Double[] buf, int count)
        {
            if (count == 0) return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));
            byte* ptr = ((byte*)(ptrRead + hlen)) + offset * _itemSize;
            System.Runtime.InteropServices.Marshal.Copy(buf, 0, new IntPtr(ptr), count);
            if (_itemSize != 8)
                count = (int)count * 8 / _itemSize;
            var inc = offset + count - _count;
            if (inc > 0)
            {
                _count += inc;
                _view.Write(0, _count);
            }
        }

        /// <summary>
        /// One double at item offset.
        /// </summary>
        public unsafe double Read(long offset, out Double value)
        {
            Double* ptr = (Double*)(ptrRead + hlen) + offset;
            value = *ptr;
            return value;
        }

        /// <summary>
        /// Single double write, using the shared growth and count rules.
        /// </summary>
        public unsafe void Write(long offset, Double value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            Double* ptr = (Double*)(ptrRead + hlen) + offset;
            *ptr = value;
            var inc = offset + 1 - _count;
            if (inc > 0)
            {
                _count += inc;  // may be already updated in the index
                _view.Write(0, _count);
            }
        }

        #endregion

        #region float
        /// <summary>
        /// Contiguous read of 4-byte floats through Marshal.Copy.
        /// </summary>
        public unsafe void ReadArray(long offset, float[] buf, int count)
        {
            byte* ptr = ((byte*)(ptrRead + hlen)) + offset * _itemSize;
            System.Runtime.InteropServices.Marshal.Copy(new IntPtr(ptr), buf, 0, count);
        }

        /// <summary>
        /// Gather read of floats: row r is at byte 4 * r.
        /// </summary>
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, float[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
            }
            else
            {
                bool isNullAllowed = filterOids.AllowNull;
                Int64 nullValue = filterOids.NullValue.longValue;
                float nuller = NullValue.floatValue;
                Int64* poids = (Int64*)(filterOids.PtrRead + offset * sizeof(Int64));
                float* psrc = (float*)(ptrRead + hlen);

                if (isNullAllowed == true)
                {
                    for (int i = 0; i < count; i++, poids++)
                        buf[i] = (nullValue == *poids) ? nuller : *(float*)((byte*)psrc + (*poids * sizeof(float)));
                }
                else
                {
                    for (int i = 0; i < count; i++)
                        buf[i] = *(float*)((byte*)psrc + (*poids++ * sizeof(float)));
                }
            }
        }

        /// <summary>
        /// Converting float read without a row filter.
        /// </summary>
        public void ReadAsArray(long offset, float[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Converts to float: integer types and char convert implicitly, and double and decimal are
        /// cast. An Int64 of 16777217 reads as 16777216.
        /// </summary>
        public void ReadAsArray(ColumnImpl filterOids, long offset, float[] buf, int count)
        {
            if (Type == typeof(float))
                ReadArray(filterOids, offset, buf, count);
            else if (Type == typeof(Int64))
            {
                Int64[] obuf = new Int64[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(Int32))
            {
                Int32[] obuf = new Int32[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(Int16))
            {
                Int16[] obuf = new Int16[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(sbyte))
            {
                sbyte[] obuf = new sbyte[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(byte))
            {
                byte[] obuf = new byte[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(char))
            {
                char[] obuf = new char[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(Double))
            {
                Double[] obuf = new Double[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (float)obuf[i];
            }
            else if (Type == typeof(decimal))
            {
                decimal[] obuf = new decimal[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (float)obuf[i];
            }
        }

        /// <summary>
        /// Float write, with count restated for 4-byte elements: 8 floats into an 8-byte column
        /// cover 4 items.
        /// </summary>
        public unsafe void WriteArray(long offset, float[] buf, int count)
        {
            if (count == 0) return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));
            byte* ptr = ((byte*)(ptrRead + hlen)) + offset * _itemSize;
            System.Runtime.InteropServices.Marshal.Copy(buf, 0, new IntPtr(ptr), count);
            if (_itemSize != 4)
                count = (int)count * 4 / _itemSize;
            var inc = offset + count - _count;
            if (inc > 0)
            {
                _count += inc;
                _view.Write(0, _count);
            }
        }

        /// <summary>
        /// One float at item offset.
        /// </summary>
        public unsafe float Read(long offset, out float value)
        {
            float* ptr = (float*)(ptrRead + hlen) + offset;
            value = *ptr;
            return value;
        }

        /// <summary>
        /// Single float write, using the shared growth and count rules.
        /// </summary>
        public unsafe void Write(long offset, float value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            float* ptr = (float*)(ptrRead + hlen) + offset;
            *ptr = value;
            var inc = offset + 1 - _count;
            if (inc > 0)
            {
                _count += inc;  // may be already updated in the index
                _view.Write(0, _count);
            }
        }

        #endregion

        #region decimal

        /// <summary>
        /// Copies item by item, because Marshal.Copy has no decimal[] overload; each item is 16
        /// bytes.
        /// </summary>
        public unsafe void ReadArray(long offset, decimal[] buf, int count)
        {
            decimal* psrc = (decimal*)(ptrRead + hlen) + offset;
            for (int i = 0; i < count; i++)
                buf[i] = *(decimal*)((byte*)psrc + i * sizeof(decimal));
        }

        /// <summary>
        /// Gather read of 16-byte decimals: row r is at byte 16 * r. Guid columns, which are stored
        /// as decimal, are read through here.
        /// </summary>
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, decimal[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
            }
            else
            {
                bool isNullAllowed = filterOids.AllowNull;
                Int64 nullValue = filterOids.NullValue.longValue;
                decimal nuller = NullValue.decimalValue;
                Int64* poids = (Int64*)(filterOids.PtrRead + offset * sizeof(Int64));
                decimal* psrc = (decimal*)(ptrRead + hlen);

                if (isNullAllowed == true)
                {
                    for (int i = 0; i < count; i++, poids++)
                        buf[i] = (nullValue == *poids) ? nuller : *(decimal*)((byte*)psrc + (*poids * sizeof(decimal)));
                }
                else
                {
                    for (int i = 0; i < count; i++)
                        buf[i] = *(decimal*)((byte*)psrc + (*poids++ * sizeof(decimal)));
                }
            }
        }

        /// <summary>
        /// Converting decimal read without a row filter.
        /// </summary>
        public void ReadAsArray(long offset, decimal[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Converts to decimal: integers and char widen exactly, and double and float are cast.
        /// </summary>
        public void ReadAsArray(ColumnImpl filterOids, long offset, decimal[] buf, int count)
        {
            if (Type == typeof(decimal))
                ReadArray(filterOids, offset, buf, count);
            else if (Type == typeof(Int64))
            {
                Int64[] obuf = new Int64[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(Int32))
            {
                Int32[] obuf = new Int32[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(Int16))
            {
                Int16[] obuf = new Int16[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(sbyte))
            {
                sbyte[] obuf = new sbyte[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(byte))
            {
                byte[] obuf = new byte[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(char))
            {
                char[] obuf = new char[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = obuf[i];
            }
            else if (Type == typeof(Double))
            {
                Double[] obuf = new Double[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (decimal)obuf[i];
            }
            else if (Type == typeof(float))
            {
                float[] obuf = new float[count];
                ReadArray(filterOids, offset, obuf, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (decimal)obuf[i];
            }
        }

        /// <summary>
        /// Decimal write, item by item: 3 decimals into an 8-byte column cover 3 * 16 / 8 = 6
        /// items.
        /// </summary>
        public unsafe void WriteArray(long offset, decimal[] buf, int count)
        {
            if (count == 0) return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));
            decimal* ptr = (decimal*)(ptrRead + hlen) + offset;
            for (int i = 0; i < count; i++, ptr = (decimal*)((byte*)ptr + sizeof(decimal)))
                *ptr = buf[i];
            if (_itemSize != 16)
                count = (int)count * 16 / _itemSize;
            var inc = offset + count - _count;
            if (inc > 0)
            {
                _count += inc;
                _view.Write(0, _count);
            }
        }

        /// <summary>
        /// One 16-byte decimal at item offset.
        /// </summary>
        public unsafe decimal Read(long offset, out decimal value)
        {
            decimal* ptr = (decimal*)(ptrRead + hlen) + offset;
            value = *ptr;
            return value;
        }

        /// <summary>
        /// Single decimal write, using the shared growth and count rules.
        /// </summary>
        public unsafe void Write(long offset, decimal value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            decimal* ptr = (decimal*)(ptrRead + hlen) + offset;
            *ptr = value;
            var inc = offset + 1 - _count;
            if (inc > 0)
            {
                _count += inc;  // may be already updated in the index
                _view.Write(0, _count);
            }
        }

        #endregion

        #region any

        /// <summary>
        /// Fills, for each any element, the member that matches the stored Type, reading count
        /// items from offset through PtrRead. Each branch uses a fixed item size (8, 4, 2, 1 or 16)
        /// rather than _itemSize. A count of 0 returns before the pointer is touched.
        /// </summary>
        public unsafe void ReadAsArray(long offset, any[] buf, int count)
        {
            if (count == 0) return;
            if (Type == typeof(Int64))
            {
                Int64* ptr = (Int64*)(PtrRead + offset * 8);
                for (int i = 0; i < count; i++)
                    buf[i].longValue = *ptr++;
            }
            else if (Type == typeof(Int32))
            {
                Int32* ptr = (Int32*)(PtrRead + offset * 4);
                for (int i = 0; i < count; i++)
                    buf[i].intValue = *ptr++;
            }
            else if (Type == typeof(Int16))
            {
                Int16* ptr = (Int16*)(PtrRead + offset * 2);
                for (int i = 0; i < count; i++)
                    buf[i].shortValue = *ptr++;
            }
            else if (Type == typeof(sbyte))
            {
                sbyte* ptr = (sbyte*)(PtrRead + offset);
                for (int i = 0; i < count; i++)
                    buf[i].sbyteValue = *ptr++;
            }
            else if (Type == typeof(byte))
            {
                byte* ptr = (byte*)(PtrRead + offset);
                for (int i = 0; i < count; i++)
                    buf[i].byteValue = *ptr++;
            }
            else if (Type == typeof(char))
            {
                char* ptr = (char*)(PtrRead + offset * 2);
                for (int i = 0; i < count; i++)
                    buf[i].charValue = *ptr++;
            }
            else if (Type == typeof(Double))
            {
                Double* ptr = (Double*)(PtrRead + offset * 8);
                for (int i = 0; i < count; i++)
                    buf[i].doubleValue = *ptr++;
            }
            else if (Type == typeof(float))
            {
                float* ptr = (float*)(PtrRead + offset * 4);
                for (int i = 0; i < count; i++)
                    buf[i].floatValue = *ptr++;
            }
            else if (Type == typeof(decimal))
            {
                decimal* ptr = (decimal*)(PtrRead + offset * 16);
                for (int i = 0; i < count; i++)
                    buf[i].decimalValue = *ptr++;
            }
        }

        /// <summary>
        /// Writes, for each any element, the member that matches the stored Type, after growing the
        /// mapping if needed. Unlike the WriteArray overloads, it leaves Count unchanged.
        /// </summary>
        public unsafe void WriteAsArray(long offset, any[] buf, int count)
        {
            if (count == 0) return;
            // The growth request covers every item up to the end of the write.
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));
            if (Type == typeof(Int64))
            {
                Int64* ptr = (Int64*)(PtrRead + offset * 8);
                for (int i = 0; i < count; i++)
                    ptr[i] = buf[i].longValue;
            }
            else if (Type == typeof(Int32))
            {
                Int32* ptr = (Int32*)(PtrRead + offset * 4);
                for (int i = 0; i < count; i++)
                    ptr[i] = buf[i].intValue;
            }
            else if (Type == typeof(Int16))
            {
                Int16* ptr = (Int16*)(PtrRead + offset * 2);
                for (int i = 0; i < count; i++)
                    ptr[i] = buf[i].shortValue;
            }
            else if (Type == typeof(sbyte))
            {
                sbyte* ptr = (sbyte*)(PtrRead + offset);
                for (int i = 0; i < count; i++)
                    ptr[i] = buf[i].sbyteValue;
            }
            else if (Type == typeof(byte))
            {
                byte* ptr = (byte*)(PtrRead + offset);
                for (int i = 0; i < count; i++)
                    ptr[i] = buf[i].byteValue;
            }
            else if (Type == typeof(char))
            {
                char* ptr = (char*)(PtrRead + offset * 2);
                for (int i = 0; i < count; i++)
                    ptr[i] = buf[i].charValue;
            }
            else if (Type == typeof(Double))
            {
                Double* ptr = (Double*)(PtrRead + offset * 8);
                for (int i = 0; i < count; i++)
                    ptr[i] = buf[i].doubleValue;
            }
            else if (Type == typeof(float))
            {
                float* ptr = (float*)(PtrRead + offset * 4);
                for (int i = 0; i < count; i++)
                    ptr[i] = buf[i].floatValue;
            }
            else if (Type == typeof(decimal))
            {
                decimal* ptr = (decimal*)(PtrRead + offset * 16);
                for (int i = 0; i < count; i++, ptr = (decimal*)((byte*)ptr + 16))
                    *ptr = buf[i].decimalValue;
            }
        }

        #endregion

        /// <summary>
        /// Copies count items from offsetFrom in this column to offsetTo in dst, holding both
        /// pointers throughout. dst must already have room, since nothing here resizes it.
        /// </summary>
        public virtual unsafe void CopyTo(ColumnImpl dst, long offsetFrom, long offsetTo, long count)
        {
            BeginRead();
            dst.BeginWrite();

            if (Type == typeof(Int64))
                Utils.Copy((Int64*)(PtrRead + offsetFrom * 8), (Int64*)(dst.PtrRead + offsetTo * 8), count);
            else if (Type == typeof(Int32))
                Utils.Copy((Int32*)(PtrRead + offsetFrom * 4), (Int32*)(dst.PtrRead + offsetTo * 4), count);
            else if (Type == typeof(Int16))
                Utils.Copy((Int16*)(PtrRead + offsetFrom * 2), (Int16*)(dst.PtrRead + offsetTo * 2), count);
            else if (Type == typeof(sbyte))
                Utils.Copy((sbyte*)(PtrRead + offsetFrom), (sbyte*)(dst.PtrRead + offsetTo), count);
            else if (Type == typeof(byte))
                Utils.Copy((byte*)(PtrRead + offsetFrom), (byte*)(dst.PtrRead + offsetTo), count);
            else if (Type == typeof(char))
                Utils.Copy((char*)(PtrRead + offsetFrom * 2), (char*)(dst.PtrRead + offsetTo * 2), count);
            else if (Type == typeof(Double))
                Utils.Copy((Double*)(PtrRead + offsetFrom * 8), (Double*)(dst.PtrRead + offsetTo * 8), count);
            else if (Type == typeof(float))
                Utils.Copy((float*)(PtrRead + offsetFrom * 4), (float*)(dst.PtrRead + offsetTo * 4), count);
            else if (Type == typeof(decimal))
                Utils.Copy((decimal*)(PtrRead + offsetFrom * 16), (decimal*)(dst.PtrRead + offsetTo * 16), count);

            // dst.Count becomes this column's full Count, not offsetTo + count. Resize's copy out
            // and back depends on this so the restored column keeps its item count.
            dst.Count = Count;
            dst.EndWrite();
            EndRead();
        }
    }
}
