/*
 * Groups several Column objects into one composite column, so that one index can cover all of them
 * together. The constructor joins the member names with "#", asks Find.Index for a matching index
 * and creates an Index2 only when none comes back. Open, Close and the Begin/End read and write
 * calls are passed on to each member column in array order. ReadArray and WriteArray move values
 * between each column's raw memory at PtrRead and a row-major any[][] buffer, choosing the any
 * field by the column's element type. CopyTo copies a range of rows byte by byte into another
 * MultiColumn.
 */
using System;

namespace C1.DataEngine
{
    /// <summary>
    /// Multi column index
    /// </summary>
    internal class MultiColumn : IColumn
    {
        /// <summary>
        /// Member columns in order; a column's position here is the col index used in buf[row][col]
        /// by ReadArray and WriteArray, and is matched by position against the destination in
        /// CopyTo.
        /// </summary>
        Column[] _columns;
        string _name;
        BaseIndex2 _index;
        any[] _bufferAny;

        /// <summary>
        /// _columns and _name are both set before the index lookup, which is passed this instance
        /// while it is still being constructed.
        /// </summary>
        public MultiColumn(Column[] columns)
        {
            _columns = columns;
            string[] uu = new string[columns.Length];
            for (int i = 0; i < uu.Length; i++)
            {
                uu[i] = columns[i].Name;
            }
            // For example, columns named "A" and "B" give the composite name "A#B".
            _name = String.Join("#", uu);

            // Find an existing index from store
            _index = Find.Index(this);

            // A new Index2 is built only when the lookup returns null, so an index that already
            // exists is reused. After this point _index is never null unless the Index setter
            // later replaces it.
            if (_index == null)
            {
                // Create a new index
                _index = new Index2(this);
            }

            _bufferAny = new any[100000];
        }

        /// <summary>
        /// Total size of all member columns added together, or 0 when there are no columns.
        /// </summary>
        public long Size
        {
            get
            {
                if (_columns == null || _columns.Length == 0) return 0;

                long size = 0;
                for (int i = 0; i < _columns.Length; i++)
                {
                    size += _columns[i].Size;
                }

                return size;
            }
        }

        /// <summary>
        /// Size of indexed values
        /// </summary>
        public long Count
        {
            get
            {
                if (_columns == null || _columns.Length == 0) return 0;

                // Count is the smallest member count, so only rows present in every column are
                // counted. For example, counts 10, 7 and 12 give 7.
                long count = _columns[0].Count;
                for (int i = 1; i < _columns.Length; i++)
                {
                    if (_columns[i].Count < count) count = _columns[i].Count;
                }

                return count;
            }
        }

        /// <summary>
        /// Name of column
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Full name of column which starts with table name: table.column
        /// </summary>
        public string FullName
        {
            get
            {
                // The table prefix comes from the first column only. With no columns the prefix is
                // empty and the result starts with ".".
                return String.Format("{0}.{1}", _columns != null && _columns.Length > 0 ? _columns[0].Table : "", _name);
            }
        }

        /// <summary>
        /// Columns
        /// </summary>
        public Column[] Columns
        {
            get { return _columns; }
        }

        /// <summary>
        /// Number of unindexed values
        /// </summary>
        public long UnindexedValues
        {
            // Rows not yet covered by the index. For example, Count 7 with an index holding 5
            // entries gives 2.
            get { return Count - Index.Count; }
        }

        /// <summary>
        /// The internal setter lets other code in the assembly replace the index that the
        /// constructor found or created.
        /// </summary>
        public BaseIndex2 Index
        {
            get { return _index; }
            internal set { _index = value; }
        }

        /// <summary>
        /// Start reading
        /// </summary>
        public void BeginRead(bool force = true)
        {
            // Unlike Open and Close, this loop has no null check, so every entry in _columns must
            // be non-null here and in the other Begin/End methods.
            for (int i = 0; i < _columns.Length; i++)
            {
                _columns[i].BeginRead(force);
            }
        }

        /// <summary>
        /// Start writing
        /// </summary>
        public void BeginWrite(bool force = true)
        {
            for (int i = 0; i < _columns.Length; i++)
            {
                _columns[i].BeginWrite(force);
            }
        }

        /// <summary>
        /// End reading
        /// </summary>
        public void EndRead(bool force = true)
        {
            for (int i = 0; i < _columns.Length; i++)
            {
                _columns[i].EndRead(force);
            }
        }

        /// <summary>
        /// End writing
        /// </summary>
        public void EndWrite(bool force = true)
        {
            for (int i = 0; i < _columns.Length; i++)
            {
                _columns[i].EndWrite(force);
            }
        }

        public void Open()
        {
            for (int i = 0; i < _columns.Length; i++)
            {
                // Null entries in _columns are skipped rather than opened.
                if (_columns[i] != null) _columns[i].Open();
            }
        }

        public void Close(bool dispose = true)
        {
            for (int i = 0; i < _columns.Length; i++)
            {
                if (_columns[i] != null) _columns[i].Close(dispose);
            }
        }

        /// <summary>
        /// Offsets and count are in rows and are turned into bytes per column using that column's
        /// ItemSize. For example, with ItemSize 8, offsetFrom 3 and count 2, source bytes 24 to 39
        /// are copied to destination byte offset offsetTo*8. dest must have at least as many
        /// columns as this one, and its column i is written with the source column's width.
        /// </summary>
        unsafe public void CopyTo(MultiColumn dest, long offsetFrom, long offsetTo, long count)
        {
            for (int i = 0; i < _columns.Length; i++)
            {
                // Because ItemSize gives the width directly, no type switch is needed here, unlike
                // in ReadArray.
                long size = _columns[i].ItemSize;

                long byteOffsetFrom = offsetFrom * size;
                long byteCount = count * size;
                long byteOffsetTo = offsetTo * size;

                // The end pointer is exclusive: the loop below stops once from reaches the first
                // byte after the range.
                byte* to = (byte*)(_columns[i].PtrRead + byteOffsetFrom + byteCount);
                byte* from = (byte*) (_columns[i].PtrRead + byteOffsetFrom);
                // The destination is written through its PtrRead pointer.
                byte* ptr2Write = (byte*) (dest.Columns[i].PtrRead + byteOffsetTo);

                while (from < to)
                {
                    *ptr2Write = *from;

                    from++;
                    ptr2Write++;
                }
            }
        }

        /// <summary>
        /// Read values
        /// </summary>
        /// <param name="offset">Reading start offset</param>
        /// <param name="buf">Buffer</param>
        /// <param name="count">Number of values</param>
        unsafe public void ReadArray(long offset, any[][] buf, int count)
        {
            // Returns early when there are no columns or nothing to read. Each buf[i] for i <
            // count must already hold an any[] with at least one entry per column. Values are
            // filled column by column: each column reads count consecutive values starting at row
            // offset. A column whose Type matches none of the branches leaves its buffer slots
            // unchanged.
            if (_columns.Length == 0 || count == 0) return;

            for (int col = 0; col < _columns.Length; col++)
            {
                if (_columns[col].Type == typeof(long))
                {
                    // The byte offset is the row offset times the element width: 8 for long and
                    // double, 4 for int and float, 2 for short and char, 1 for byte and 16 for
                    // decimal. For example, offset 5 on a long column starts 40 bytes in.
                    long* ptr = (long*)(_columns[col].PtrRead + offset * 8);

                    for (int i = 0; i < count; i++)
                    {
                        buf[i][col].longValue = *(ptr++);
                    }
                }
                else if (_columns[col].Type == typeof(int))
                {
                    int* ptr = (int*)(_columns[col].PtrRead + offset * 4);

                    for (int i = 0; i < count; i++)
                    {
                        buf[i][col].intValue = *(ptr++);
                    }
                }
                else if (_columns[col].Type == typeof(short))
                {
                    short* ptr = (short*)(_columns[col].PtrRead + offset * 2);

                    for (int i = 0; i < count; i++)
                    {
                        buf[i][col].shortValue = *(ptr++);
                    }
                }
                else if (_columns[col].Type == typeof(byte))
                {
                    byte* ptr = (byte*)(_columns[col].PtrRead + offset);

                    for (int i = 0; i < count; i++)
                    {
                        buf[i][col].byteValue = *(ptr++);
                    }
                }
                else if (_columns[col].Type == typeof(char))
                {
                    char* ptr = (char*)(_columns[col].PtrRead + offset * 2);

                    for (int i = 0; i < count; i++)
                    {
                        buf[i][col].charValue = *(ptr++);
                    }
                }
                else if (_columns[col].Type == typeof(double))
                {
                    double* ptr = (double*)(_columns[col].PtrRead + offset * 8);

                    for (int i = 0; i < count; i++)
                    {
                        buf[i][col].doubleValue = *(ptr++);
                    }
                }
                else if (_columns[col].Type == typeof(float))
                {
                    float* ptr = (float*)(_columns[col].PtrRead + offset * 4);

                    for (int i = 0; i < count; i++)
                    {
                        buf[i][col].floatValue = *(ptr++);
                    }
                }
                else if (_columns[col].Type == typeof(decimal))
                {
                    // Decimal values take 16 bytes each, so row offset 2 starts at byte 32.
                    decimal* ptr = (decimal*)(_columns[col].PtrRead + offset * 16);

                    for (int i = 0; i < count; i++)
                    {
                        buf[i][col].decimalValue = *(ptr++);
                    }
                }
            }
        }

        /// <summary>
        /// Read values with a specific order
        /// </summary>
        /// <param name="offset">Reading start offset</param>
        /// <param name="buf">Buffer</param>
        /// <param name="count">Number of values</param>
        /// <param name="order">Reading order</param>
        unsafe public void ReadArray(long offset, any[][] buf, int count, long[] order)
        {
            // Works like the unordered ReadArray, except that the value at row offset+i goes to
            // buf[order[i]] rather than buf[i]. For example, with order {2, 0, 1}, the first value
            // read lands in buf[2]. order needs at least count entries, each a valid index into
            // buf.
            if (_columns.Length == 0 || count == 0) return;

            for (int col = 0; col < _columns.Length; col++)
            {
                if (_columns[col].Type == typeof(long))
                {
                    long* ptr = (long*)(_columns[col].PtrRead + offset * 8);

                    for (int i = 0; i < count; i++)
                    {
                        // order is read again for every column, so all fields of one source row
                        // end up in the same buffer row.
                        buf[order[i]][col].longValue = *(ptr++);
                    }
                }
                else if (_columns[col].Type == typeof(int))
                {
                    int* ptr = (int*)(_columns[col].PtrRead + offset * 4);

                    for (int i = 0; i < count; i++)
                    {
                        buf[order[i]][col].intValue = *(ptr++);
                    }
                }
                else if (_columns[col].Type == typeof(short))
                {
                    short* ptr = (short*)(_columns[col].PtrRead + offset * 2);

                    for (int i = 0; i < count; i++)
                    {
                        buf[order[i]][col].shortValue = *(ptr++);
                    }
                }
                else if (_columns[col].Type == typeof(byte))
                {
                    byte* ptr = (byte*)(_columns[col].PtrRead + offset);

                    for (int i = 0; i < count; i++)
                    {
                        buf[order[i]][col].byteValue = *(ptr++);
                    }
                }
                else if (_columns[col].Type == typeof(char))
                {
                    char* ptr = (char*)(_columns[col].PtrRead + offset * 2);

                    for (int i = 0; i < count; i++)
                    {
                        buf[order[i]][col].charValue = *(ptr++);
                    }
                }
                else if (_columns[col].Type == typeof(double))
                {
                    double* ptr = (double*)(_columns[col].PtrRead + offset * 8);

                    for (int i = 0; i < count; i++)
                    {
                        buf[order[i]][col].doubleValue = *(ptr++);
                    }
                }
                else if (_columns[col].Type == typeof(float))
                {
                    float* ptr = (float*)(_columns[col].PtrRead + offset * 4);

                    for (int i = 0; i < count; i++)
                    {
                        buf[order[i]][col].floatValue = *(ptr++);
                    }
                }
                else if (_columns[col].Type == typeof(decimal))
                {
                    decimal* ptr = (decimal*)(_columns[col].PtrRead + offset * 16);

                    for (int i = 0; i < count; i++)
                    {
                        buf[order[i]][col].decimalValue = *(ptr++);
                    }
                }
            }
        }

        /// <summary>
        /// Write values
        /// </summary>
        /// <param name="offset">Writing start offset</param>
        /// <param name="buf">Buffer</param>
        /// <param name="count">Number of values</param>
        unsafe public void WriteArray(long offset, any[][] buf, int count)
        {
            // Mirrors the unordered ReadArray: for each column, count values from
            // buf[0..count-1][col] are stored as consecutive elements starting at row offset. The
            // stores go through the column's PtrRead pointer, the same one the read methods use.
            if (_columns.Length == 0 || count == 0) return;

            for (int col = 0; col < _columns.Length; col++)
            {
                if (_columns[col].Type == typeof(long))
                {
                    long* ptr = (long*)(_columns[col].PtrRead + offset * 8);

                    for (int i = 0; i < count; i++)
                    {
                        *(ptr++) = buf[i][col].longValue;
                    }
                }

                // A column's Type equals at most one of the tested types, so at most one of these
                // separate if blocks runs for each column.
                if (_columns[col].Type == typeof(int))
                {
                    int* ptr = (int*)(_columns[col].PtrRead + offset * 4);

                    for (int i = 0; i < count; i++)
                    {
                        *(ptr++) = buf[i][col].intValue;
                    }
                }

                if (_columns[col].Type == typeof(short))
                {
                    short* ptr = (short*)(_columns[col].PtrRead + offset * 2);

                    for (int i = 0; i < count; i++)
                    {
                        *(ptr++) = buf[i][col].shortValue;
                    }
                }

                if (_columns[col].Type == typeof(byte))
                {
                    byte* ptr = (byte*)(_columns[col].PtrRead + offset);

                    for (int i = 0; i < count; i++)
                    {
                        *(ptr++) = buf[i][col].byteValue;
                    }
                }

                if (_columns[col].Type == typeof(char))
                {
                    char* ptr = (char*)(_columns[col].PtrRead + offset * 2);

                    for (int i = 0; i < count; i++)
                    {
                        *(ptr++) = buf[i][col].charValue;
                    }
                }

                if (_columns[col].Type == typeof(double))
                {
                    double* ptr = (double*)(_columns[col].PtrRead + offset * 8);

                    for (int i = 0; i < count; i++)
                    {
                        *(ptr++) = buf[i][col].doubleValue;
                    }
                }

                if (_columns[col].Type == typeof(float))
                {
                    float* ptr = (float*)(_columns[col].PtrRead + offset * 4);

                    for (int i = 0; i < count; i++)
                    {
                        *(ptr++) = buf[i][col].floatValue;
                    }
                }

                if (_columns[col].Type == typeof(decimal))
                {
                    // Each decimal is stored as 16 bytes, matching the width used by both
                    // ReadArray overloads, so values written here read back at the same row
                    // offsets.
                    decimal* ptr = (decimal*)(_columns[col].PtrRead + offset * 16);

                    for (int i = 0; i < count; i++)
                    {
                        *(ptr++) = buf[i][col].decimalValue;
                    }
                }
            }
        }
    }
}
