/*
 * Presents several ColumnImpl columns as one composite column: its name joins the member names
 * with "#", its size is their sum, and its row count is the smallest member count. Lock, open and
 * close calls are passed on to each member. Rows move in and out as any[] arrays holding one
 * element per member, read and written directly at each member's data pointer with the row offset
 * scaled by the member's item size. An index for the composite is looked up through Find.Index at
 * construction, or else built as a new Index2.
 */
using System;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	/// <summary>
	/// Represents a union of multiple columns. This is a convenient class to consistently 
	/// interact with the columns without knowing anything about the columns. It consolidates 
	/// the access to the individual columns
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
    internal partial class MultiColumn : IColumn
    {
		/// <summary>
		/// Constructs a union of the supplied columns
		/// </summary>
		/// <param name="columns">The columns to union</param>
		public MultiColumn(ColumnImpl[] columns)
		{
			_columns = columns;
			
			string[] colNames = new string[columns.Length];
			for (int i = 0; i < colNames.Length; i++)
				colNames[i] = columns[i].Name;
			// Member names are joined with "#", so columns A and B give "A#B".
			_name = string.Join("#", colNames);

			// Runs only after _columns and _name are set; when no index is returned, a new Index2
			// is built over this column.
			_index = Find.Index(this);
			if (_index == null)
				_index = new Index2(this);

			// The buffer is allocated with 100000 slots once per instance, whatever the row count.
			_bufferAny = new any[100000];
		}

        internal Metadata Meta
        {
            // The first member's metadata stands for all members; with no members the result is
            // null.
            get { return _columns != null && _columns.Length > 0 ? _columns[0].Meta : null; }
        }
		/// <summary>
		/// Gets the length of the column data in bytes
		/// </summary>
		public long Size
		{
			get
			{
				// No members, or a null array, gives zero.
				if (_columns == null || _columns.Length == 0)
					return 0;

				long result = 0;
				for (int i = 0; i < _columns.Length; i++)
					result += _columns[i].Size;
				return result;
			}
		}

		/// <summary>
		/// Gets the number of items in the column
		/// </summary>
		public long Count
		{
			get
			{
				if (_columns == null || _columns.Length == 0)
					return 0;

				// The smallest member count is used, so only rows present in every member are
				// counted: counts 10, 8 and 12 give 8.
				long count = _columns[0].Count;
				for (int i = 1; i < _columns.Length; i++)
					if (_columns[i].Count < count)
						count = _columns[i].Count;
				return count;
			}
		}

		/// <summary>
		/// The name of the column
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// The name of the column prefixed with the name of the parent table
		/// </summary>
		public string FullName
		{
			// The first member's Table is formatted as the prefix, with an empty prefix when there
			// are no members, giving ".A#B".
			get { return string.Format("{0}.{1}", _columns != null && _columns.Length > 0 ? _columns[0].Table : "", _name); }
		}

		/// <summary>
		/// Gets the original columns which were unioned into this class
		/// </summary>
		public ColumnImpl[] Columns
		{
            get { return _columns; }
		}

        public long UnindexedValues
        {
            get
            {
                // Counts the rows not yet covered by the index: Count 1000 with an index count of
                // 900 gives 100.
                return Count - Index.Count;
            }
        }

        public BaseIndex2 Index
        {
            get
            {
                return _index;
            }
            internal set
            {
                _index = value;
            }
        }

        public IIndex IIndex
		{
			// Returns the same object as Index, exposed through the IIndex interface.
			get { return _index; }
		}
		#region Synchronized access

		/// <summary>
		/// Begins shared access to the column. Call before any read operations
		/// E.g. 
		/// col.BeginRead() 
		/// while(...)
		/// col.Read(...)
		/// col.EndRead()
		/// </summary>
		public void BeginRead()
		{
			// Members are locked in array order. Unlike Open and Close, no member is skipped, so
			// every entry must be non-null.
			for (int i = 0; i < _columns.Length; i++)
				_columns[i].BeginRead();
		}

		/// <summary>
		/// Begins exclusive access to the column. Call before any write operations
		/// E.g. 
		/// col.BeginWrite() 
		/// while(...)
		/// col.Write(...)
		/// col.EndWrite()
		/// </summary>
		public void BeginWrite()
		{
			for (int i = 0; i < _columns.Length; i++)
				_columns[i].BeginWrite();
		}

		/// <summary>
		/// Ends shared access to the column.
		/// </summary>
		public void EndRead()
		{
			for (int i = 0; i < _columns.Length; i++)
				_columns[i].EndRead();
		}

		/// <summary>
		/// Ends exclusive access to the column.
		/// </summary>
		public void EndWrite()
		{
			for (int i = 0; i < _columns.Length; i++)
				_columns[i].EndWrite();
		}

		#endregion

		/// <summary>
		/// Opens all columns
		/// </summary>
		public void Open()
		{
			// Null members are skipped.
			for (int i = 0; i < _columns.Length; i++)
				if (_columns[i] != null)
					_columns[i].Open();
		}

		/// <summary>
		/// Closes all columns
		/// </summary>
		public void Close()
		{
			for (int i = 0; i < _columns.Length; i++)
				if (_columns[i] != null)
					_columns[i].Close();
		}

        /// <summary>
        /// Copies count rows of every member from this column's row offsetFrom to dest's row
        /// offsetTo, byte by byte through the raw data pointers. dest must have at least as many
        /// members, with matching item sizes, in the same order.
        /// </summary>
        public unsafe void CopyTo(MultiColumn dest, long offsetFrom, long offsetTo, long count)
        {
            for (int i = 0; i < _columns.Length; i++)
            {
                long itemsize = _columns[i].ItemSize;
                // Row offsets and the count become byte offsets through the item size: for an
                // Int32 member, offsetFrom 10 and count 5 copy bytes 40 to 59.
                long startFrom = offsetFrom * itemsize;
                long size = count * itemsize;
                long startTo = offsetTo * itemsize;
                byte* end = (byte*)_columns[i].PtrRead + startFrom + size;
                // The loop stops at the source end, and the destination pointer advances in step
                // with the source.
                for (byte* pfrom = (byte*)_columns[i].PtrRead + startFrom, pto = (byte*)dest.Columns[i].PtrRead + startTo; pfrom < end; pfrom++, pto++)
                    *pto = *pfrom;
            }
        }

		#region Array reading & writing

        /// <summary>
        /// Reads count rows, starting at row offset, into buf[row][member]; buf needs count rows,
        /// each with an element for every member.
        /// </summary>
        public unsafe void ReadArray(long offset, any[][] buf, int count)
        {
            // No members or a zero count leaves buf unchanged.
            if (_columns.Length == 0 || count == 0)
                return;

            for (int r = 0; r < _columns.Length; r++)
            {
                // A member whose type matches none of the branches below leaves its field of buf
                // untouched.
                if (_columns[r].Type == typeof(Int64))
                {
                    // Offset is in rows and is scaled by the item size: 8 bytes for Int64 and
                    // Double, 4 for Int32 and Single, 2 for Int16 and Char, 1 for Byte and SByte,
                    // and 16 for Decimal. Row offset 3 of an Int64 member starts at byte 24.
                    Int64* p = (Int64*)((byte*)_columns[r].PtrRead + offset * 8);
                    for (int i = 0; i < count; i++)
                        buf[i][r].longValue = *p++;
                }
                else if (_columns[r].Type == typeof(Int32))
                {
                    Int32* p = (Int32*)((byte*)_columns[r].PtrRead + offset * 4);
                    for (int i = 0; i < count; i++)
                        buf[i][r].intValue = *p++;
                }
                else if (_columns[r].Type == typeof(Int16))
                {
                    Int16* p = (Int16*)((byte*)_columns[r].PtrRead + offset * 2);
                    for (int i = 0; i < count; i++)
                        buf[i][r].shortValue = *p++;
                }
                else if (_columns[r].Type == typeof(SByte))
                {
                    SByte* p = (SByte*)((byte*)_columns[r].PtrRead + offset);
                    for (int i = 0; i < count; i++)
                        buf[i][r].sbyteValue = *p++;
                }
                else if (_columns[r].Type == typeof(Byte))
                {
                    Byte* p = (Byte*)((byte*)_columns[r].PtrRead + offset);
                    for (int i = 0; i < count; i++)
                        buf[i][r].byteValue = *p++;
                }
                else if (_columns[r].Type == typeof(Char))
                {
                    Char* p = (Char*)((byte*)_columns[r].PtrRead + offset * 2);
                    for (int i = 0; i < count; i++)
                        buf[i][r].charValue = *p++;
                }
                else if (_columns[r].Type == typeof(Double))
                {
                    Double* p = (Double*)((byte*)_columns[r].PtrRead + offset * 8);
                    for (int i = 0; i < count; i++)
                        buf[i][r].doubleValue = *p++;
                }
                else if (_columns[r].Type == typeof(Single))
                {
                    Single* p = (Single*)((byte*)_columns[r].PtrRead + offset * 4);
                    for (int i = 0; i < count; i++)
                        buf[i][r].floatValue = *p++;
                }
                else if (_columns[r].Type == typeof(Decimal))
                {
                    Decimal* p = (Decimal*)((byte*)_columns[r].PtrRead + offset * 16);
                    for (int i = 0; i < count; i++)
                        buf[i][r].decimalValue = *p++;
                }
            }
        }

        /// <summary>
        /// Works like the plain read, except that the i-th stored row goes to buf[order[i]]: with
        /// order {2, 0, 1} the first row read lands in buf[2]. order must hold at least count
        /// entries, each a valid index into buf.
        /// </summary>
        public unsafe void ReadArray(long offset, any[][] buf, int count, long[] order)
        {
            if (_columns.Length == 0 || count == 0)
                return;

            for (int r = 0; r < _columns.Length; r++)
            {
                if (_columns[r].Type == typeof(Int64))
                {
                    Int64* p = (Int64*)((byte*)_columns[r].PtrRead + offset * 8);
                    for (int i = 0; i < count; i++)
                        buf[order[i]][r].longValue = *p++;
                }
                else if (_columns[r].Type == typeof(Int32))
                {
                    Int32* p = (Int32*)((byte*)_columns[r].PtrRead + offset * 4);
                    for (int i = 0; i < count; i++)
                        buf[order[i]][r].intValue = *p++;
                }
                else if (_columns[r].Type == typeof(Int16))
                {
                    Int16* p = (Int16*)((byte*)_columns[r].PtrRead + offset * 2);
                    for (int i = 0; i < count; i++)
                        buf[order[i]][r].shortValue = *p++;
                }
                else if (_columns[r].Type == typeof(SByte))
                {
                    SByte* p = (SByte*)((byte*)_columns[r].PtrRead + offset);
                    for (int i = 0; i < count; i++)
                        buf[order[i]][r].sbyteValue = *p++;
                }
                else if (_columns[r].Type == typeof(Byte))
                {
                    Byte* p = (Byte*)((byte*)_columns[r].PtrRead + offset);
                    for (int i = 0; i < count; i++)
                        buf[order[i]][r].byteValue = *p++;
                }
                else if (_columns[r].Type == typeof(Char))
                {
                    Char* p = (Char*)((byte*)_columns[r].PtrRead + offset * 2);
                    for (int i = 0; i < count; i++)
                        buf[order[i]][r].charValue = *p++;
                }
                else if (_columns[r].Type == typeof(Double))
                {
                    Double* p = (Double*)((byte*)_columns[r].PtrRead + offset * 8);
                    for (int i = 0; i < count; i++)
                        buf[order[i]][r].doubleValue = *p++;
                }
                else if (_columns[r].Type == typeof(Single))
                {
                    Single* p = (Single*)((byte*)_columns[r].PtrRead + offset * 4);
                    for (int i = 0; i < count; i++)
                        buf[order[i]][r].floatValue = *p++;
                }
                else if (_columns[r].Type == typeof(Decimal))
                {
                    Decimal* p = (Decimal*)((byte*)_columns[r].PtrRead + offset * 16);
                    for (int i = 0; i < count; i++)
                        buf[order[i]][r].decimalValue = *p++;
                }
            }
        }

        /// <summary>
        /// The reverse of ReadArray: writes count rows from buf[row][member] back into each
        /// member's data from row offset on, using the same item sizes. Members of other types are
        /// not written.
        /// </summary>
        public unsafe void WriteArray(long offset, any[][] buf, int count)
        {
            if (_columns.Length == 0 || count == 0)
                return;

            for (int r = 0; r < _columns.Length; r++)
            {
                if (_columns[r].Type == typeof(Int64))
                {
                    Int64* p = (Int64*)((byte*)_columns[r].PtrRead + offset * 8);
                    for (int i = 0; i < count; i++)
                        *p++ = buf[i][r].longValue;
                }
                // Types are checked in separate if statements, but a member has only one type, so
                // at most one block runs.
                if (_columns[r].Type == typeof(Int32))
                {
                    Int32* p = (Int32*)((byte*)_columns[r].PtrRead + offset * 4);
                    for (int i = 0; i < count; i++)
                        *p++ = buf[i][r].intValue;
                }
                if (_columns[r].Type == typeof(Int16))
                {
                    Int16* p = (Int16*)((byte*)_columns[r].PtrRead + offset * 2);
                    for (int i = 0; i < count; i++)
                        *p++ = buf[i][r].shortValue;
                }
                if (_columns[r].Type == typeof(SByte))
                {
                    SByte* p = (SByte*)((byte*)_columns[r].PtrRead + offset);
                    for (int i = 0; i < count; i++)
                        *p++ = buf[i][r].sbyteValue;
                }
                if (_columns[r].Type == typeof(Byte))
                {
                    Byte* p = (Byte*)((byte*)_columns[r].PtrRead + offset);
                    for (int i = 0; i < count; i++)
                        *p++ = buf[i][r].byteValue;
                }
                if (_columns[r].Type == typeof(Char))
                {
                    Char* p = (Char*)((byte*)_columns[r].PtrRead + offset * 2);
                    for (int i = 0; i < count; i++)
                        *p++ = buf[i][r].charValue;
                }
                if (_columns[r].Type == typeof(Double))
                {
                    Double* p = (Double*)((byte*)_columns[r].PtrRead + offset * 8);
                    for (int i = 0; i < count; i++)
                        *p++ = buf[i][r].doubleValue;
                }
                if (_columns[r].Type == typeof(Single))
                {
                    Single* p = (Single*)((byte*)_columns[r].PtrRead + offset * 4);
                    for (int i = 0; i < count; i++)
                        *p++ = buf[i][r].floatValue;
                }
                if (_columns[r].Type == typeof(Decimal))
                {
                    Decimal* p = (Decimal*)((byte*)_columns[r].PtrRead + offset * 16);
                    for (int i = 0; i < count; i++)
                        *p++ = buf[i][r].decimalValue;
                }
            }
        }
		#endregion
	}
}
