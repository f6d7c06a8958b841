/*
 * Builds and extends a sorted index over one column. The index is a values column holding the
 * column's values in ascending order and a parallel oids column holding, at each position, the row
 * number that value came from. Index finds or creates these two columns through the column's Meta
 * registry. It then reads unindexed rows in chunks of at most ten million, sorts each chunk
 * together with its row numbers, and merges it in place into the existing sorted data, working
 * from the back. Only the long path can order by string text, through StringIndexComparer, and a
 * registered grouping is rebuilt after indexing. BaseIndex2 wraps multi-column value, oid and
 * grouping columns that already exist, registers them in Meta, and offers open, close, projection
 * and cancel operations.
 */
using System;
using System.Collections.Generic;


namespace C1.DataEngine
{
    /// <summary>
    /// Single-column index over _column. The sorted values and their row numbers live in _values
    /// and _oids, which stay null until Load finds them in Meta or Exec creates them. _values.Count
    /// is the number of rows already indexed.
    /// </summary>
    internal class Index : BaseIndex
    {
        /// <summary>
        /// Holds the set of columns locked by LockColumns, so that UnlockColumns releases exactly
        /// the same set; it is null outside a build.
        /// </summary>
        protected ColumnImpl[] _lockColumns = null;
        protected ColumnImpl _column = null;
        /// <summary>
        /// The indexed column's source when that source is a StringColumn, else null; its long ids
        /// are turned into text for alphabetical ordering.
        /// </summary>
        protected StringColumn _stringColumn = null;
        /// <summary>
        /// Created at the start of a build that sorts alphabetically and cleared at its end, so the
        /// string comparisons in Merge only work inside Exec.
        /// </summary>
        protected StringIndexComparer _comparer = null;
        /// <summary>
        /// True only when the column displays as string and its source is a StringColumn; in that
        /// case chunks are ordered by text rather than by raw id.
        /// </summary>
        protected bool _useAlphabeticalSort = false;

        /// <summary>
        /// Takes the index name from the column's full name and attaches any index already
        /// registered for it. A new instance over an indexed column therefore starts with its
        /// _values.Count rows treated as indexed.
        /// </summary>
        public Index(ColumnImpl column)
        {
            _name = column.FullName;
            _column = column;
            _stringColumn = _column.Source as StringColumn;
            _useAlphabeticalSort = _column.DisplayType == typeof(string) && _stringColumn != null;
            Load();
        }

        /// <summary>
        /// Looks up the values and oids columns registered under the column's full name; each stays
        /// null when none is registered. The column lock is held during the lookup and released
        /// even if Find throws.
        /// </summary>
        internal override void Load()
        {
            try
            {
                Locker.LockColumn(_column);
                _values = (ColumnImpl)_column.Meta.Find("IndexValues", new string[] { _column.FullName }, false); 
                _oids = (ColumnImpl)_column.Meta.Find("IndexOids", new string[] { _column.FullName }, false);
            }
            finally
            {
                Locker.UnlockColumn(_column);
            }
        }

        /// <summary>
        /// Looked up again on each access; it is null when no values column exists yet or no
        /// grouping is registered for it.
        /// </summary>
        public override ColumnImpl Groups => _values != null ? (_values.Meta.Find("Grouping", new string[] { _values.FullName }, false)) : null;

        /// <summary>
        /// Always false here, unlike BaseIndex2.ReadOnly, because Exec can extend this index.
        /// </summary>
        public bool ReadOnly => false;

        internal ColumnImpl Column => _column;

        /// <summary>
        /// Indexes every row of the column that is not yet indexed.
        /// </summary>
        public override void Exec()
        {
            Exec(_column.UnindexedValues);
        }

        /// <summary>
        /// Indexes up to count rows that are not yet indexed. The lock on this instance keeps two
        /// builds of the same index from running at once. Cancel only sets a flag, which the chunk
        /// loops check before each chunk, so a merge that has started always completes.
        /// </summary>
        public override void Exec(long count)
        {
            lock (this)
            {
                Log.StartOperation((IIndex)this);
                // Clearing the flag here means a Cancel issued during an earlier build does not
                // stop this one.
                _cancelled = false;
                // Creation happens only once; later builds find the columns and only append to
                // them.
                if (_values == null)
                {
                    try
                    {
                        Locker.LockColumn(_column);
                        // Loading again under the column lock picks up index columns registered
                        // after the first Load, so they are not created and registered twice.
                        Load();
                        if (_values == null)
                        {
                            // tableName is the column's table when KeepFiles is Results,
                            // IndexAndJoin or Index, and null for any other setting; it is passed
                            // to ColumnImpl.Get for both new columns.
                            string tableName = !(_column.Meta.KeepFiles != KeepFileType.Results && _column.Meta.KeepFiles != KeepFileType.IndexAndJoin) || _column.Meta.KeepFiles == KeepFileType.Index ? _column.Table : null;
                            // The values column copies the source column's display type, capacity,
                            // source and null settings, so values read from the column can be
                            // stored as they are.
                            _values = ColumnImpl.Get(_column.Meta, null, _column.DisplayType, tableName, _column.Capacity, _column.Source);
                            _values.AllowNull = _column.AllowNull;
                            _values.NullValue = _column.NullValue;
                            // Row numbers are stored as long, and the size argument is eight times
                            // the row count.
                            _oids = ColumnImpl.Get(_column.Meta, null, typeof(long), tableName, _column.Count * 8L, null);
                            // Registering both columns under the column's full name is what lets
                            // Load and later Index instances find them.
                            _column.Meta.Add(_values, "IndexValues", new string[] { _column.FullName }, null, _column.Info.Source);
                            _column.Meta.Add(_oids, "IndexOids", new string[] { _column.FullName }, "", "");
                        }
                    }
                    finally
                    {
                        Locker.UnlockColumn(_column);
                    }
                }
                try
                {
                    // Locks the source, values and oids columns, plus the string column when
                    // sorting alphabetically, and the finally block releases them even when the
                    // build throws.
                    LockColumns();
                    // Both targets are grown before any merge, because the pointer merge writes
                    // past the current Count without checking bounds.
                    _values.Resize(_column.Capacity);
                    _oids.Resize(_column.Count * 8);
                    // count limits the work: with 5 unindexed rows and count 3, only 3 rows are
                    // indexed now and the other 2 are left for a later call.
                    long unindexedValues = Math.Min(count, _column.UnindexedValues);
                    // Reading starts at row _values.Count, so the indexed rows are taken to be the
                    // first _values.Count rows of the column, with new rows following them.
                    long index = _values.Count;
                    _column.BeginRead();
                    if (_stringColumn != null && _useAlphabeticalSort)
                    {
                        _stringColumn.BeginRead();
                        // The comparer reads text through _stringColumn, which is why its read
                        // session is opened first and closed only after all merging is done.
                        _comparer = new StringIndexComparer(_stringColumn, _column.AllowNull, _column.NullValue.longValue);
                    }
                    // Sets the length of the first chunk buffer; each process loop recomputes it
                    // per chunk. For example, 25,000,000 rows give chunks of 10,000,000,
                    // 10,000,000 and 5,000,000.
                    int len = (int)Math.Min(unindexedValues, 10000000);
                    Exec(unindexedValues, index, len);
                    if (_stringColumn != null && _useAlphabeticalSort)
                    {
                        _comparer = null;
                        _stringColumn.EndRead();
                    }
                    _column.EndRead();
                }
                finally
                {
                    UnlockColumns();
                }
                // The grouping is rebuilt only when one is already registered for the values, so
                // it reflects the rows just merged.
                if (Groups != null)
                    CreateGrouping();
                Log.EndOperation((IIndex)this);
            }
        }

        /// <summary>
        /// Returns the columns a build must hold locked; it is virtual so a derived index can
        /// change the set.
        /// </summary>
        protected virtual ColumnImpl[] GetColumnsForLock()
        {
            List<ColumnImpl> list = new List<ColumnImpl>();
            list.Add(_column);
            list.Add(_values);
            list.Add(_oids);
            if (_stringColumn != null && _useAlphabeticalSort)
                list.Add(_stringColumn);
            return list.ToArray();
        }
        /// <summary>
        /// Must be paired with UnlockColumns, which releases the array saved here.
        /// </summary>
        protected void LockColumns()
        {
            _lockColumns = GetColumnsForLock();
            Locker.LockColumns(_lockColumns);
        }
        protected void UnlockColumns()
        {
            Locker.UnlockColumns(_lockColumns);
            _lockColumns = null;
        }

        #region Specialized

        /// <summary>
        /// Picks the process overload that matches the values column type; a type not listed leaves
        /// the index unchanged. Only the long overload applies the string comparer.
        /// </summary>
        private void Exec(long total, long index, int bufIndexLen)
        {
            if (_values.Type == typeof(long))
                process(total, index, bufIndexLen, new long[bufIndexLen]);
            if (_values.Type == typeof(int))
                process(total, index, bufIndexLen, new int[bufIndexLen]);
            if (_values.Type == typeof(short))
                process(total, index, bufIndexLen, new short[bufIndexLen]);
            if (_values.Type == typeof(sbyte))
                process(total, index, bufIndexLen, new sbyte[bufIndexLen]);
            if (_values.Type == typeof(byte))
                process(total, index, bufIndexLen, new byte[bufIndexLen]);
            if (_values.Type == typeof(char))
                process(total, index, bufIndexLen, new char[bufIndexLen]);
            if (_values.Type == typeof(double))
                process(total, index, bufIndexLen, new double[bufIndexLen]);
            if (_values.Type == typeof(float))
                process(total, index, bufIndexLen, new float[bufIndexLen]);
            if (_values.Type == typeof(decimal))
                process(total, index, bufIndexLen, new decimal[bufIndexLen]);
        }

        /// <summary>
        /// Reads total rows starting at row index, in chunks of at most ten million, and sorts and
        /// merges each chunk before reading the next. The cancel flag is checked once per chunk, so
        /// a cancelled build leaves every chunk merged so far in the index.
        /// </summary>
        private void process(long total, long index, int bufIndexLen, long[] bufIndexV)
        {
            long[] bufOids = new long[bufIndexLen];
            while (total > 0 && !_cancelled)
            {
                bufIndexLen = (int)Math.Min(total, 10000000);
                // Buffers are reused between chunks and reallocated only when the length changes,
                // which happens for a shorter last chunk.
                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new long[bufIndexLen];
                    bufOids = new long[bufIndexLen];
                }
                _column.ReadArray(index, bufIndexV, bufIndexLen);
                // Each row's oid is its position in the column. index carries on across chunks, so
                // the second chunk starts at the first row plus 10,000,000.
                for (long i = 0; i < bufIndexLen; i++, index++)
                    bufOids[i] = index;
                if (_stringColumn == null || !_useAlphabeticalSort)
                {
                    // Array.Sort with a keys array and an items array reorders the oids together
                    // with the values, so each oid stays beside its value.
                    Array.Sort(bufIndexV, bufOids);
                    Merge(bufIndexV, bufOids, false);
                }
                else
                {
                    // Here the values are string ids, and the comparer orders them by their text
                    // under the column's culture and case rule.
                    Array.Sort(bufIndexV, bufOids, _comparer);
                    Merge(bufIndexV, bufOids, true);
                }
                total -= bufIndexLen;
            }
        }
        /// <summary>
        /// Walks backward from position i while the elements are at least x and returns how many it
        /// passed. For a = {1, 3, 3, 5}, i = 3 and x = 3, it passes 5, 3 and 3 and returns 3.
        /// </summary>
        private int find(long[] a, int i, long x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
            {
                j--;
            }
            return i - j;
        }

        /// <summary>
        /// Pins both chunk arrays so the pointer overload can walk them, inside one write session
        /// on each target column.
        /// </summary>
        unsafe private void Merge(long[] values, long[] oids, bool isString)
        {
            _values.BeginWrite();
            _oids.BeginWrite();
            fixed (long* pOids = oids)
            fixed (long* pValues = values)
                Merge(pValues, pOids, values.Length, isString);
            _values.EndWrite();
            _oids.EndWrite();
        }
        /// <summary>
        /// Merges a sorted chunk into the sorted data already in _values and _oids, working
        /// backward from the end so that no extra buffer is needed. Each step writes the largest
        /// remaining item into the last free slot. Example: with stored {1, 4, 7} and chunk {2, 5},
        /// slots 4 down to 1 receive 7, 5, 4 and 2. The loop stops when the write pointer reaches
        /// the stored 1, which is already in place, giving {1, 2, 4, 5, 7}.
        /// </summary>
        unsafe private void Merge(long* values, long* oids, int len, bool isString)
        {
            // PtrRead is used for writing as well; the room for len more items after Count comes
            // from the Resize done before the build.
            long* psrc = (long*)_values.PtrRead;
            long* pdst = (long*)values;
            // Both chunk pointers start at the chunk's last item, and pdst marks its first item so
            // the loop can tell when the chunk is used up.
            values += len - 1;
            oids += len - 1;
            long* pDest = psrc + _values.Count - 1;
            long* pOidsDest = (long*)_oids.PtrRead + _values.Count - 1;
            long* pResult = psrc + _values.Count + len - 1;
            long* pOidsResult = (long*)_oids.PtrRead + _values.Count + len - 1;
            // When pResult reaches pDest, every chunk item has been placed, and the stored items
            // left below are already in their final slots.
            while (pResult > pDest && (pDest >= psrc || values >= pdst))
            {
                // A stored item moves up only when it is strictly greater, so on a tie the chunk
                // item lands after the equal stored items. For string data the comparer decides
                // instead of comparing ids.
                if (values < pdst || pDest >= psrc && (!isString && *pDest > *values || isString && _comparer.Compare(*pDest, *values) > 0))
                {
                    *pResult-- = *pDest--;
                    *pOidsResult-- = *pOidsDest--;
                }
                else
                {
                    *pResult-- = *values--;
                    *pOidsResult-- = *oids--;
                }
            }
            // The counts grow only after the loop, so during the merge Count still marks the end
            // of the old data.
            _values.Count += len;
            _oids.Count += len;
        }

        /// <summary>
        /// Same chunk loop as the long overload, for int values; the order is always numeric.
        /// </summary>
        private void process(long total, long index, int bufIndexLen, int[] bufIndexV)
        {
            long[] bufOids = new long[bufIndexLen];
            while (total > 0 && !_cancelled)
            {
                bufIndexLen = (int)Math.Min(total, 10000000);
                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new int[bufIndexLen];
                    bufOids = new long[bufIndexLen];
                }
                _column.ReadArray(index, bufIndexV, bufIndexLen);
                for (long i = 0; i < bufIndexLen; i++, index++)
                    bufOids[i] = index;
                Array.Sort(bufIndexV, bufOids);
                Merge(bufIndexV, bufOids, false);
                total -= bufIndexLen;
            }
        }
        /// <summary>
        /// Same backward count as the long version, for int arrays.
        /// </summary>
        private int find(int[] a, int i, int x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
            {
                j--;
            }
            return i - j;
        }

        /// <summary>
        /// Pins the int chunk and its oids for the pointer merge, inside write sessions on both
        /// targets.
        /// </summary>
        unsafe private void Merge(int[] values, long[] oids, bool isString)
        {
            _values.BeginWrite();
            _oids.BeginWrite();
            fixed (long* pOids = oids)
            fixed (int* pValues = values)
                Merge(pValues, pOids, values.Length, isString);
            _values.EndWrite();
            _oids.EndWrite();
        }
        /// <summary>
        /// Same backward merge as the long overload, comparing int values numerically; the shown
        /// callers pass false for isString.
        /// </summary>
        unsafe private void Merge(int* values, long* oids, int len, bool isString)
        {
            int* psrc = (int*)_values.PtrRead;
            int* pdst = (int*)values;
            values += len - 1;
            oids += len - 1;
            int* pDest = psrc + _values.Count - 1;
            long* pOidsDest = (long*)_oids.PtrRead + _values.Count - 1;
            int* pResult = psrc + _values.Count + len - 1;
            long* pOidsResult = (long*)_oids.PtrRead + _values.Count + len - 1;
            while (pResult > pDest && (pDest >= psrc || values >= pdst))
            {
                if (values < pdst || (pDest >= psrc && !isString && *pDest > *values))
                {
                    *pResult-- = *pDest--;
                    *pOidsResult-- = *pOidsDest--;
                }
                else
                {
                    *pResult-- = *values--;
                    *pOidsResult-- = *oids--;
                }
            }
            _values.Count += len;
            _oids.Count += len;
        }

        /// <summary>
        /// Chunk loop for short values, sorted numerically before each merge.
        /// </summary>
        private void process(long total, long index, int bufIndexLen, short[] bufIndexV)
        {
            long[] bufOids = new long[bufIndexLen];
            while (total > 0 && !_cancelled)
            {
                bufIndexLen = (int)Math.Min(total, 10000000);
                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new short[bufIndexLen];
                    bufOids = new long[bufIndexLen];
                }
                _column.ReadArray(index, bufIndexV, bufIndexLen);
                for (long i = 0; i < bufIndexLen; i++, index++)
                    bufOids[i] = index;
                Array.Sort(bufIndexV, bufOids);
                Merge(bufIndexV, bufOids, false);
                total -= bufIndexLen;
            }
        }
        private int find(short[] a, int i, short x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
            {
                j--;
            }
            return i - j;
        }

        unsafe private void Merge(short[] values, long[] oids, bool isString)
        {
            _values.BeginWrite();
            _oids.BeginWrite();
            fixed (long* pOids = oids)
            fixed (short* pValues = values)
                Merge(pValues, pOids, values.Length, isString);
            _values.EndWrite();
            _oids.EndWrite();
        }
        /// <summary>
        /// Backward in-place merge for short values; stored items move up only when strictly
        /// greater than the chunk item.
        /// </summary>
        unsafe private void Merge(short* values, long* oids, int len, bool isString)
        {
            short* psrc = (short*)_values.PtrRead;
            short* pdst = (short*)values;
            values += len - 1;
            oids += len - 1;
            short* pDest = psrc + _values.Count - 1;
            long* pOidsDest = (long*)_oids.PtrRead + _values.Count - 1;
            short* pResult = psrc + _values.Count + len - 1;
            long* pOidsResult = (long*)_oids.PtrRead + _values.Count + len - 1;
            while (pResult > pDest && (pDest >= psrc || values >= pdst))
            {
                if (values < pdst || (pDest >= psrc && !isString && *pDest > *values))
                {
                    *pResult-- = *pDest--;
                    *pOidsResult-- = *pOidsDest--;
                }
                else
                {
                    *pResult-- = *values--;
                    *pOidsResult-- = *oids--;
                }
            }
            _values.Count += len;
            _oids.Count += len;
        }

        /// <summary>
        /// Chunk loop for sbyte values; negative values sort before zero.
        /// </summary>
        private void process(long total, long index, int bufIndexLen, sbyte[] bufIndexV)
        {
            long[] bufOids = new long[bufIndexLen];
            while (total > 0 && !_cancelled)
            {
                bufIndexLen = (int)Math.Min(total, 10000000);
                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new sbyte[bufIndexLen];
                    bufOids = new long[bufIndexLen];
                }
                _column.ReadArray(index, bufIndexV, bufIndexLen);
                for (long i = 0; i < bufIndexLen; i++, index++)
                    bufOids[i] = index;
                Array.Sort(bufIndexV, bufOids);
                Merge(bufIndexV, bufOids, false);
                total -= bufIndexLen;
            }
        }
        private int find(sbyte[] a, int i, sbyte x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
            {
                j--;
            }
            return i - j;
        }

        unsafe private void Merge(sbyte[] values, long[] oids, bool isString)
        {
            _values.BeginWrite();
            _oids.BeginWrite();
            fixed (long* pOids = oids)
            fixed (sbyte* pValues = values)
                Merge(pValues, pOids, values.Length, isString);
            _values.EndWrite();
            _oids.EndWrite();
        }
        /// <summary>
        /// Backward in-place merge for sbyte values, using the same pointer walk as the long
        /// overload.
        /// </summary>
        unsafe private void Merge(sbyte* values, long* oids, int len, bool isString)
        {
            sbyte* psrc = (sbyte*)_values.PtrRead;
            sbyte* pdst = (sbyte*)values;
            values += len - 1;
            oids += len - 1;
            sbyte* pDest = psrc + _values.Count - 1;
            long* pOidsDest = (long*)_oids.PtrRead + _values.Count - 1;
            sbyte* pResult = psrc + _values.Count + len - 1;
            long* pOidsResult = (long*)_oids.PtrRead + _values.Count + len - 1;
            while (pResult > pDest && (pDest >= psrc || values >= pdst))
            {
                if (values < pdst || (pDest >= psrc && !isString && *pDest > *values))
                {
                    *pResult-- = *pDest--;
                    *pOidsResult-- = *pOidsDest--;
                }
                else
                {
                    *pResult-- = *values--;
                    *pOidsResult-- = *oids--;
                }
            }
            _values.Count += len;
            _oids.Count += len;
        }

        /// <summary>
        /// Chunk loop for byte values, ordered from 0 to 255.
        /// </summary>
        private void process(long total, long index, int bufIndexLen, byte[] bufIndexV)
        {
            long[] bufOids = new long[bufIndexLen];
            while (total > 0 && !_cancelled)
            {
                bufIndexLen = (int)Math.Min(total, 10000000);
                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new byte[bufIndexLen];
                    bufOids = new long[bufIndexLen];
                }
                _column.ReadArray(index, bufIndexV, bufIndexLen);
                for (long i = 0; i < bufIndexLen; i++, index++)
                    bufOids[i] = index;
                Array.Sort(bufIndexV, bufOids);
                Merge(bufIndexV, bufOids, false);
                total -= bufIndexLen;
            }
        }
        private int find(byte[] a, int i, byte x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
            {
                j--;
            }
            return i - j;
        }

        unsafe private void Merge(byte[] values, long[] oids, bool isString)
        {
            _values.BeginWrite();
            _oids.BeginWrite();
            fixed (long* pOids = oids)
            fixed (byte* pValues = values)
                Merge(pValues, pOids, values.Length, isString);
            _values.EndWrite();
            _oids.EndWrite();
        }
        /// <summary>
        /// Backward in-place merge for byte values; on a tie the chunk item is placed after the
        /// stored one.
        /// </summary>
        unsafe private void Merge(byte* values, long* oids, int len, bool isString)
        {
            byte* psrc = (byte*)_values.PtrRead;
            byte* pdst = (byte*)values;
            values += len - 1;
            oids += len - 1;
            byte* pDest = psrc + _values.Count - 1;
            long* pOidsDest = (long*)_oids.PtrRead + _values.Count - 1;
            byte* pResult = psrc + _values.Count + len - 1;
            long* pOidsResult = (long*)_oids.PtrRead + _values.Count + len - 1;
            while (pResult > pDest && (pDest >= psrc || values >= pdst))
            {
                if (values < pdst || (pDest >= psrc && !isString && *pDest > *values))
                {
                    *pResult-- = *pDest--;
                    *pOidsResult-- = *pOidsDest--;
                }
                else
                {
                    *pResult-- = *values--;
                    *pOidsResult-- = *oids--;
                }
            }
            _values.Count += len;
            _oids.Count += len;
        }

        /// <summary>
        /// Chunk loop for char values; both the sort and the merge compare UTF-16 code units, not
        /// culture rules.
        /// </summary>
        private void process(long total, long index, int bufIndexLen, char[] bufIndexV)
        {
            long[] bufOids = new long[bufIndexLen];
            while (total > 0 && !_cancelled)
            {
                bufIndexLen = (int)Math.Min(total, 10000000);
                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new char[bufIndexLen];
                    bufOids = new long[bufIndexLen];
                }
                _column.ReadArray(index, bufIndexV, bufIndexLen);
                for (long i = 0; i < bufIndexLen; i++, index++)
                    bufOids[i] = index;
                Array.Sort(bufIndexV, bufOids);
                Merge(bufIndexV, bufOids, false);
                total -= bufIndexLen;
            }
        }
        private int find(char[] a, int i, char x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
            {
                j--;
            }
            return i - j;
        }

        unsafe private void Merge(char[] values, long[] oids, bool isString)
        {
            _values.BeginWrite();
            _oids.BeginWrite();
            fixed (long* pOids = oids)
            fixed (char* pValues = values)
                Merge(pValues, pOids, values.Length, isString);
            _values.EndWrite();
            _oids.EndWrite();
        }
        /// <summary>
        /// Backward in-place merge for char values, comparing code units with the &gt; operator.
        /// </summary>
        unsafe private void Merge(char* values, long* oids, int len, bool isString)
        {
            char* psrc = (char*)_values.PtrRead;
            char* pdst = (char*)values;
            values += len - 1;
            oids += len - 1;
            char* pDest = psrc + _values.Count - 1;
            long* pOidsDest = (long*)_oids.PtrRead + _values.Count - 1;
            char* pResult = psrc + _values.Count + len - 1;
            long* pOidsResult = (long*)_oids.PtrRead + _values.Count + len - 1;
            while (pResult > pDest && (pDest >= psrc || values >= pdst))
            {
                if (values < pdst || (pDest >= psrc && !isString && *pDest > *values))
                {
                    *pResult-- = *pDest--;
                    *pOidsResult-- = *pOidsDest--;
                }
                else
                {
                    *pResult-- = *values--;
                    *pOidsResult-- = *oids--;
                }
            }
            _values.Count += len;
            _oids.Count += len;
        }

        /// <summary>
        /// Chunk loop for double values, using Array.Sort's default double ordering.
        /// </summary>
        private void process(long total, long index, int bufIndexLen, double[] bufIndexV)
        {
            long[] bufOids = new long[bufIndexLen];
            while (total > 0 && !_cancelled)
            {
                bufIndexLen = (int)Math.Min(total, 10000000);
                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new double[bufIndexLen];
                    bufOids = new long[bufIndexLen];
                }
                _column.ReadArray(index, bufIndexV, bufIndexLen);
                for (long i = 0; i < bufIndexLen; i++, index++)
                    bufOids[i] = index;
                Array.Sort(bufIndexV, bufOids);
                Merge(bufIndexV, bufOids, false);
                total -= bufIndexLen;
            }
        }
        private int find(double[] a, int i, double x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
            {
                j--;
            }
            return i - j;
        }

        unsafe private void Merge(double[] values, long[] oids, bool isString)
        {
            _values.BeginWrite();
            _oids.BeginWrite();
            fixed (long* pOids = oids)
            fixed (double* pValues = values)
                Merge(pValues, pOids, values.Length, isString);
            _values.EndWrite();
            _oids.EndWrite();
        }
        /// <summary>
        /// Backward in-place merge for double values, comparing with the &gt; operator.
        /// </summary>
        unsafe private void Merge(double* values, long* oids, int len, bool isString)
        {
            double* psrc = (double*)_values.PtrRead;
            double* pdst = (double*)values;
            values += len - 1;
            oids += len - 1;
            double* pDest = psrc + _values.Count - 1;
            long* pOidsDest = (long*)_oids.PtrRead + _values.Count - 1;
            double* pResult = psrc + _values.Count + len - 1;
            long* pOidsResult = (long*)_oids.PtrRead + _values.Count + len - 1;
            while (pResult > pDest && (pDest >= psrc || values >= pdst))
            {
                if (values < pdst || (pDest >= psrc && !isString && *pDest > *values))
                {
                    *pResult-- = *pDest--;
                    *pOidsResult-- = *pOidsDest--;
                }
                else
                {
                    *pResult-- = *values--;
                    *pOidsResult-- = *oids--;
                }
            }
            _values.Count += len;
            _oids.Count += len;
        }

        /// <summary>
        /// Chunk loop for float values, using Array.Sort's default float ordering.
        /// </summary>
        private void process(long total, long index, int bufIndexLen, float[] bufIndexV)
        {
            long[] bufOids = new long[bufIndexLen];
            while (total > 0 && !_cancelled)
            {
                bufIndexLen = (int)Math.Min(total, 10000000);
                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new float[bufIndexLen];
                    bufOids = new long[bufIndexLen];
                }
                _column.ReadArray(index, bufIndexV, bufIndexLen);
                for (long i = 0; i < bufIndexLen; i++, index++)
                    bufOids[i] = index;
                Array.Sort(bufIndexV, bufOids);
                Merge(bufIndexV, bufOids, false);
                total -= bufIndexLen;
            }
        }
        private int find(float[] a, int i, float x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
            {
                j--;
            }
            return i - j;
        }

        unsafe private void Merge(float[] values, long[] oids, bool isString)
        {
            _values.BeginWrite();
            _oids.BeginWrite();
            fixed (long* pOids = oids)
            fixed (float* pValues = values)
                Merge(pValues, pOids, values.Length, isString);
            _values.EndWrite();
            _oids.EndWrite();
        }
        /// <summary>
        /// Backward in-place merge for float values, comparing with the &gt; operator.
        /// </summary>
        unsafe private void Merge(float* values, long* oids, int len, bool isString)
        {
            float* psrc = (float*)_values.PtrRead;
            float* pdst = (float*)values;
            values += len - 1;
            oids += len - 1;
            float* pDest = psrc + _values.Count - 1;
            long* pOidsDest = (long*)_oids.PtrRead + _values.Count - 1;
            float* pResult = psrc + _values.Count + len - 1;
            long* pOidsResult = (long*)_oids.PtrRead + _values.Count + len - 1;
            while (pResult > pDest && (pDest >= psrc || values >= pdst))
            {
                if (values < pdst || (pDest >= psrc && !isString && *pDest > *values))
                {
                    *pResult-- = *pDest--;
                    *pOidsResult-- = *pOidsDest--;
                }
                else
                {
                    *pResult-- = *values--;
                    *pOidsResult-- = *oids--;
                }
            }
            _values.Count += len;
            _oids.Count += len;
        }

        /// <summary>
        /// Chunk loop for decimal values; each chunk buffer holds up to ten million decimals.
        /// </summary>
        private void process(long total, long index, int bufIndexLen, decimal[] bufIndexV)
        {
            long[] bufOids = new long[bufIndexLen];
            while (total > 0 && !_cancelled)
            {
                bufIndexLen = (int)Math.Min(total, 10000000);
                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new decimal[bufIndexLen];
                    bufOids = new long[bufIndexLen];
                }
                _column.ReadArray(index, bufIndexV, bufIndexLen);
                for (long i = 0; i < bufIndexLen; i++, index++)
                    bufOids[i] = index;
                Array.Sort(bufIndexV, bufOids);
                Merge(bufIndexV, bufOids, false);
                total -= bufIndexLen;
            }
        }
        private int find(decimal[] a, int i, decimal x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
            {
                j--;
            }
            return i - j;
        }

        unsafe private void Merge(decimal[] values, long[] oids, bool isString)
        {
            _values.BeginWrite();
            _oids.BeginWrite();
            fixed (long* pOids = oids)
            fixed (decimal* pValues = values)
                Merge(pValues, pOids, values.Length, isString);
            _values.EndWrite();
            _oids.EndWrite();
        }
        /// <summary>
        /// Backward in-place merge for decimal values, comparing with decimal's &gt; operator.
        /// </summary>
        unsafe private void Merge(decimal* values, long* oids, int len, bool isString)
        {
            decimal* psrc = (decimal*)_values.PtrRead;
            decimal* pdst = (decimal*)values;
            values += len - 1;
            oids += len - 1;
            decimal* pDest = psrc + _values.Count - 1;
            long* pOidsDest = (long*)_oids.PtrRead + _values.Count - 1;
            decimal* pResult = psrc + _values.Count + len - 1;
            long* pOidsResult = (long*)_oids.PtrRead + _values.Count + len - 1;
            while (pResult > pDest && (pDest >= psrc || values >= pdst))
            {
                if (values < pdst || (pDest >= psrc && !isString && *pDest > *values))
                {
                    *pResult-- = *pDest--;
                    *pOidsResult-- = *pOidsDest--;
                }
                else
                {
                    *pResult-- = *values--;
                    *pOidsResult-- = *oids--;
                }
            }
            _values.Count += len;
            _oids.Count += len;
        }
        #endregion
    }

    /// <summary>
    /// Orders string ids by the text they point to in a StringColumn, which lets Array.Sort and the
    /// long Merge sort string data alphabetically while handling only ids.
    /// </summary>
    internal class StringIndexComparer : Comparer<long>
    {
        private StringColumn _column;
        private bool _caseSensitive;
        private System.Globalization.CultureInfo _culture;
        private bool _allowNull;
        private long _nullValue;

        public StringIndexComparer(StringColumn column, bool allowNull, long nullValue)
        {
            _column = column;
            // Case sensitivity and culture are read once here; a column without a culture is
            // compared under the invariant culture.
            _caseSensitive = column.CaseSensitive;
            _culture = column.Culture ?? System.Globalization.CultureInfo.InvariantCulture;
            _allowNull = allowNull;
            _nullValue = nullValue;
        }
        /// <summary>
        /// Equal ids return 0 without reading any text. The configured null id becomes a null
        /// string, and CompareInfo.Compare orders null before any string, so null rows sort first.
        /// Each other comparison reads both texts.
        /// </summary>
        public override int Compare(long x, long y)
        {
            if (x == y)
                return 0;
            string sx = _allowNull && x == _nullValue ? null : _column.Read(x, out string _);
            string sy = _allowNull && y == _nullValue ? null : _column.Read(y, out string _);
            return _culture.CompareInfo.Compare(sx, sy, _caseSensitive ? System.Globalization.CompareOptions.None : System.Globalization.CompareOptions.IgnoreCase);
        }
    }

    /// <summary>
    /// Index over several columns whose value, oid and grouping columns are supplied ready-made.
    /// ReadOnly is true, and Load and both Exec overloads do nothing here, so the class only
    /// exposes and registers existing data.
    /// </summary>
    internal class BaseIndex2 : IIndex, ICancelable
    {
        protected bool _cancelled;
        protected MultiColumn _values;
        protected MultiColumn _currentValues;
        protected ColumnImpl _oids;
        protected ColumnImpl _groups;
        protected Grouping _grouping;
        protected string _name;

        /// <summary>
        /// Creates an empty index with no columns; Count and ColumnsCount report 0.
        /// </summary>
        public BaseIndex2()
        {
            _cancelled = false;
            _values = null;
            _currentValues = null;
            _oids = null;
            _groups = null;
            _grouping = null;
            _name = "";
        }

        /// <summary>
        /// Fields are reset first and then set from the arguments. When column is null, the given
        /// columns are kept but nothing is registered or looked up.
        /// </summary>
        public BaseIndex2(MultiColumn column, MultiColumn values, ColumnImpl oids, ColumnImpl groups)
        {
            _cancelled = false;
            _values = null;
            _currentValues = null;
            _oids = null;
            _groups = null;
            _grouping = null;
            _name = "";

            _name = column != null ? column.FullName : "";
            _values = values;
            _oids = oids;
            _groups = groups;
            _currentValues = values;

            if (column != null)
            {
                string[] cS = Utils.GetColumnNames(column);
                // An existing grouping is looked up only when none was passed in and values has at
                // least one column.
                if (values != null && values.Columns.Length != 0 && _groups == null)
                    _groups = (ColumnImpl)values.Meta.Find("Grouping", cS, false);

                // With several value columns, each one is registered under a key made of its own
                // full name followed by all the source column names, one registration per source
                // name. A single value column is registered under the source names alone.
                if (_values.Columns.Length > 1)
                {
                    for (int i = 0; i < cS.Length; i++)
                    {
                        string[] name = new string[cS.Length + 1];
                        name[0] = _values.Columns[i].FullName;
                        cS.CopyTo(name, 1);
                        _values.Meta.Add(_values.Columns[i], "IndexValues", name, "", column.Columns[i].Info.Source);
                    }
                }
                else
                    _values.Meta.Add(_values.Columns[0], "IndexValues", cS, "", column.Columns[0].Info.Source);
                // The oids are registered under the source column names, so a lookup by those
                // names finds them.
                _oids.Meta.Add(_oids, "IndexOids", cS, "", "");
            }
        }

        public bool ReadOnly => true;

        public string Name => _name;

        public MultiColumn Values => _values;
        public MultiColumn CurrentValues => _currentValues;

        public ColumnImpl Oids => _oids;

        /// <summary>
        /// Both counts are null-safe: an index without values reports 0 rows and 0 columns.
        /// </summary>
        public long Count => _values != null ? _values.Count : 0;

        public int ColumnsCount => _values != null ? _values.Columns.Length : 0;

        public ColumnImpl Groups => _groups;
        internal virtual void Load() { }
        public virtual void Exec() { }
        public virtual void Exec(long count) { }
        /// <summary>
        /// The Grouping object is created once and reused; each call runs it again and replaces
        /// _groups with its result.
        /// </summary>
        public void CreateGrouping()
        {
            if (_grouping == null)
                _grouping = new Grouping(this);
            _grouping.Exec(null, null);
            _groups = _grouping.Groups;
        }
        /// <summary>
        /// Closes whichever of the values, oids and groups columns exist; Open mirrors this.
        /// </summary>
        public void Close()
        {
            if (Values != null)
                Values.Close();
            if (Oids != null)
                Oids.Close();
            if (Groups != null)
                Groups.Close();
        }
        public void Open()
        {
            if (Values != null)
                Values.Open();
            if (Oids != null)
                Oids.Open();
            if (Groups != null)
                Groups.Open();
        }
        /// <summary>
        /// Reuses a projection already found for these value columns when it covers at least as
        /// many rows as col; otherwise it builds a new one. For example, if col holds 100 rows and
        /// the stored projection has 80, a new projection is built.
        /// </summary>
        public ColumnImpl GetProjection(ColumnImpl col, string name = null)
        {
            ColumnImpl proj = Values != null ? Find.Projection(Utils.GetColumnNames(Values), col) : null;
            if (proj == null || proj.Count < col.Count)
            {
                Projection projection = new Projection(this, col, name, false);
                proj = projection.Exec(null, null);
            }
            return proj;
        }
        /// <summary>
        /// Only raises the flag. Work stops at the next check in the chunk loops, and chunks
        /// merged before that check stay in the index.
        /// </summary>
        public void Cancel()
        {
            _cancelled = true;
        }

    }
}
