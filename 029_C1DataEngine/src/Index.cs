/*
 * Builds and extends a sorted index over one column. The index is a values column holding the
 * column's values in ascending order, plus a parallel oids column holding, for each sorted value,
 * the row position it came from. Both are registered as metadata entries keyed by the column's
 * full name, so Load can attach to an index built earlier and Exec only appends rows the column
 * reports as unindexed. Exec takes the object's monitor, creates the two columns under a column
 * lock if none exist, then locks every involved column. It reads new rows in chunks of up to ten
 * million, sorts each chunk with its row positions and merges it backward into the existing sorted
 * data. String columns backed by a StringColumn are ordered through a StringIndexComparer, and a
 * registered grouping is rebuilt after each run.
 */
using System;
using System.Collections.Generic;

namespace C1.DataEngine
{
    /// <summary>
    /// Index over a single column; the state loaded or created here lives in the base-class fields
    /// _values, _oids, _stringColumn and _comparer.
    /// </summary>
    class Index : BaseIndex
    {
        /// <summary>
        /// The set of columns locked by LockColumns, kept so UnlockColumns releases exactly that
        /// set; it is null outside a locked section.
        /// </summary>
        ColumnImpl[] _lockColumns;
        /// <summary>
        /// Column whose values are indexed; its full name is also the key under which the index
        /// columns are registered in its metadata.
        /// </summary>
        ColumnImpl _column;

        /// <summary>
        /// True only when the column displays strings and its source is a StringColumn; then row
        /// keys are ordered through StringIndexComparer instead of numerically.
        /// </summary>
        bool _useAlphabeticalSort;

        /// <summary>
        /// Captures the column and its string source, then tries to attach to an index already
        /// stored in metadata; _values may stay null until Exec builds one.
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
        /// Looks up previously registered index columns under the column lock; Exec treats a null
        /// _values after this call as no index yet.
        /// </summary>
        internal override void Load()
        {
            // The finally releases the column lock even if a lookup throws.
            try
            {
                Locker.LockColumn(_column);
                _values = _column.Meta.Find("IndexValues", new string[] { _column.FullName }, false);
                _oids = _column.Meta.Find("IndexOids", new string[] { _column.FullName }, false);
            }
            finally
            {
                Locker.UnlockColumn(_column);
            }
        }

        /// <summary>
        /// Grouping column attached to the sorted values, or null when there is no index or no
        /// grouping entry; Exec uses its presence to decide whether to rebuild grouping.
        /// </summary>
        public override ColumnImpl Groups
        {
            get
            {
                if (_values == null)
                    return null;

                return _values.Meta.Find("Grouping", new string[] { _values.FullName }, false);
            }
        }

        /// <summary>
        /// Always false, since Exec can keep appending rows to this index.
        /// </summary>
        public bool ReadOnly
        {
            get { return false; }
        }

        internal ColumnImpl Column
        {
            get { return _column; }
        }

        /// <summary>
        /// Indexes every row the column currently reports as unindexed.
        /// </summary>
        public override void Exec()
        {
            Exec(_column.UnindexedValues);
        }

        /// <summary>
        /// Appends up to count unindexed rows to the index. The monitor on this serializes Exec
        /// calls on one Index, while the column locks serialize against other users of the columns;
        /// with the lockTaken form of Monitor.Enter, Exit runs only if the lock was actually
        /// acquired.
        /// </summary>
        public override void Exec(long count)
        {
            bool lockTaken = false;

            try
            {
                // protect this object only, not columns
                System.Threading.Monitor.Enter(this, ref lockTaken);

                Log.StartOperation(this);

                // First run on this instance: the index columns may not exist yet.
                if (_values == null)
                {
                    try
                    {
                        Locker.LockColumn(_column);

                        // this should be done in lock to ensure
                        // only one index is created
                        Load();

                        // Still null after reloading under the lock, so no index is registered:
                        // create a values column matching the source column's type, capacity,
                        // source and null settings, and a long column for row positions.
                        if (_values == null)
                        {
                            _values = ColumnImpl.Get(_column.Meta, null, _column.DisplayType, _column.Table, _column.Capacity, _column.Source);
                            _values.AllowNull = _column.AllowNull;
                            _values.NullValue = _column.NullValue;
                            _oids = ColumnImpl.Get(_column.Meta, null, typeof(long), _column.Table, _column.Count * 8, null);

                            // Registering both under the column's full name is what lets Load on a
                            // later Index instance find them.
                            _column.Meta.Add(_values,
                                "IndexValues",
                                new string[] { _column.FullName },
                                null,
                                _column.Info.Source);

                            _column.Meta.Add(_oids,
                                "IndexOids",
                                new string[] { _column.FullName },
                                "",
                                "");
                        }
                    }
                    finally
                    {
                        Locker.UnlockColumn(_column);
                    }
                }

                // Column locks are taken only after the index columns exist, because
                // GetColumnsForLock includes _values and _oids.
                try
                {
                    LockColumns();

                    // ensure enough space is available
                    _values.Resize(_column.Capacity);
                    // Merge writes past the current Count into this reserved space, so both
                    // resizes must come before any merge.
                    _oids.Resize(_column.Count * 8);

                    // limits total count of sorted values
                    long total = Math.Min(count, _column.UnindexedValues);

                    // the position where new values start
                    long index = _values.Count;

                    // A read session on the column, and on the string source when alphabetical
                    // ordering is used, stays open across all chunks of this run.
                    _column.BeginRead();

                    if (_stringColumn != null && _useAlphabeticalSort)
                    {
                        _stringColumn.BeginRead();
                        // The comparer is kept in a field only for this run so the long-typed
                        // merge can reach it; it is cleared once all chunks are merged.
                        _comparer = new StringIndexComparer(_stringColumn, _column.AllowNull, _column.NullValue.longValue);
                    }

                    // Example: total 25,000,000 gives an initial buffer of 10,000,000, and the
                    // process overloads then handle chunks of 10,000,000, 10,000,000 and 5,000,000
                    // rows.
                    const int BufferLen = 10000000;
                    // With total 0 the buffer is empty, no chunk is processed and the index is
                    // left unchanged.
                    int bufIndexLen = (int)Math.Min(total, BufferLen);

                    Exec(total, index, bufIndexLen);

                    if (_stringColumn != null && _useAlphabeticalSort)
                    {
                        _comparer = null;
                        _stringColumn.EndRead();
                    }

                    _column.EndRead();
                }
                finally
                {
                    // Unlocking in finally keeps the columns from staying locked if reading,
                    // sorting or merging throws.
                    UnlockColumns();
                }

                // Grouping is rebuilt only if one was registered earlier, and only after the
                // column locks have been released.
                if (Groups != null)
                    CreateGrouping();

                Log.EndOperation(this);
            }
            finally
            {
                // Exit is paired with a successful Enter only.
                if (lockTaken)
                    System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Columns that must stay locked while rows are read and merged: the source column, both
        /// index columns and, with alphabetical ordering, the string source the comparer reads.
        /// Virtual so a derived index can lock more.
        /// </summary>
        protected virtual ColumnImpl[] GetColumnsForLock()
        {
            List<ColumnImpl> cols = new List<ColumnImpl>();

            cols.Add(_column);
            cols.Add(_values);
            cols.Add(_oids);

            if (_stringColumn != null && _useAlphabeticalSort)
                cols.Add(_stringColumn);

            return cols.ToArray();
        }

        /// <summary>
        /// Stores the locked set so the matching unlock does not depend on calling
        /// GetColumnsForLock a second time.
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

        /// <summary>
        /// Dispatches on the element type of the values column to the matching typed process
        /// overload, allocating the first value buffer of bufIndexLen elements. At most one branch
        /// matches; for a type not listed here no rows are added and both counts stay as they were.
        /// </summary>
        void Exec(long total, long index, int bufIndexLen)
        {
            if (_values.Type == typeof(long))
            {
                long[] bufIndexV = new long[bufIndexLen];
                process(total, index, bufIndexLen, bufIndexV);
            }

            if (_values.Type == typeof(int))
            {
                int[] bufIndexV = new int[bufIndexLen];
                process(total, index, bufIndexLen, bufIndexV);
            }

            if (_values.Type == typeof(short))
            {
                short[] bufIndexV = new short[bufIndexLen];
                process(total, index, bufIndexLen, bufIndexV);
            }

            if (_values.Type == typeof(sbyte))
            {
                sbyte[] bufIndexV = new sbyte[bufIndexLen];
                process(total, index, bufIndexLen, bufIndexV);
            }

            if (_values.Type == typeof(byte))
            {
                byte[] bufIndexV = new byte[bufIndexLen];
                process(total, index, bufIndexLen, bufIndexV);
            }

            if (_values.Type == typeof(char))
            {
                char[] bufIndexV = new char[bufIndexLen];
                process(total, index, bufIndexLen, bufIndexV);
            }

            if (_values.Type == typeof(double))
            {
                double[] bufIndexV = new double[bufIndexLen];
                process(total, index, bufIndexLen, bufIndexV);
            }

            if (_values.Type == typeof(float))
            {
                float[] bufIndexV = new float[bufIndexLen];
                process(total, index, bufIndexLen, bufIndexV);
            }

            if (_values.Type == typeof(decimal))
            {
                decimal[] bufIndexV = new decimal[bufIndexLen];
                process(total, index, bufIndexLen, bufIndexV);
            }
        }

        /// <summary>
        /// Chunked read, sort and merge for long-typed values, the only overload that honours
        /// alphabetical string ordering. Each chunk reads bufIndexLen values starting at row index,
        /// pairs each with its row position, sorts the pairs and merges them; index keeps advancing
        /// across chunks so each row position is recorded once.
        /// </summary>
        void process(long total, long index, int bufIndexLen, long[] bufIndexV)
        {
            const int BufferLen = 10000000;

            // Row positions travel alongside the values, so after sorting bufOids[k] is the row
            // that held bufIndexV[k].
            long[] bufOids = new long[bufIndexLen];

            while (total > 0)
            {
                bufIndexLen = (int)Math.Min(total, BufferLen);

                // Only a final, shorter chunk needs new buffers, because Merge takes the chunk
                // length from the array length.
                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new long[bufIndexLen];
                    bufOids = new long[bufIndexLen];
                }

                _column.ReadArray(index, bufIndexV, bufIndexLen);

                int i = 0;
                while (i < bufIndexLen)
                {
                    // Example: if the second chunk starts at index 10,000,000, its positions are
                    // 10,000,000 through 19,999,999.
                    bufOids[i] = index;
                    i++;
                    index++;
                }

                if (_stringColumn == null || !_useAlphabeticalSort)
                {
                    // Array.Sort with a key array moves each oid together with its value; it is
                    // not a stable sort, so rows with equal values inside one chunk may come out
                    // in any order.
                    Array.Sort(bufIndexV, bufOids);
                    Merge(bufIndexV, bufOids, false);
                }
                else
                {
                    // For alphabetical ordering the long keys are sorted by the comparer, and
                    // Merge is told to use the same comparer so the chunk and the existing index
                    // agree on order.
                    Array.Sort(bufIndexV, bufOids, _comparer);
                    Merge(bufIndexV, bufOids, true);
                }

                total -= bufIndexLen;
            }
        }

        /// <summary>
        /// Counts how many consecutive elements ending at position i, walking backwards, are
        /// greater than or equal to x. Example: a = {1, 3, 5, 5}, i = 3, x = 4 stops at j = 1
        /// because 3 &lt; 4 and returns 2; if every element from 0 to i qualifies, j reaches -1 and
        /// the result is i + 1.
        /// </summary>
        int find(long[] a, int i, long x)
        {
            int j = i;

            while (j >= 0 && a[j] >= x)
                j--;

            return i - j;
        }

        /// <summary>
        /// Opens write sessions on both index columns and pins the chunk arrays so their addresses
        /// stay fixed for the pointer merge; the pins last only for that call.
        /// </summary>
        unsafe void Merge(long[] values, long[] oids, bool isString)
        {
            _values.BeginWrite();
            _oids.BeginWrite();

            fixed (long* pOids = oids)
            fixed (long* pv = values)
                Merge(pv, pOids, values.Length, isString);

            _values.EndWrite();
            _oids.EndWrite();
        }

        /// <summary>
        /// In-place backward merge. The index already holds Count sorted entries at the start of
        /// its storage, and the sorted chunk of len entries is merged into slots 0 to Count + len -
        /// 1 by repeatedly moving the larger of the two tails to the highest free slot, carrying
        /// each oid with its value. Working from the end means no existing entry is overwritten
        /// before it has been moved.
        /// </summary>
        unsafe void Merge(long* values, long* oids, int len, bool isString)
        {
            long* pvl = (long*)_values.PtrRead;
            long* pvv = values;
            values += len - 1;

            long* poi = (long*)_oids.PtrRead;
            oids += len - 1;

            // With an empty index these start one before the storage, so the test le >= pvl fails
            // and only chunk entries are copied.
            long* le = pvl + _values.Count - 1;
            long* loi = poi + _values.Count - 1;

            long* r = pvl + _values.Count + len - 1;
            long* ro = poi + _values.Count + len - 1;

            // The loop ends once r meets le: every chunk entry has then been placed, and the
            // remaining existing prefix is already in position and is not touched.
            while (r > le && (le >= pvl || values >= pvv))
            {
                // An existing entry moves only when strictly greater, so on ties the chunk entry
                // takes the higher slot and new rows sort after older rows of equal value.
                // Example: existing {2, 5, 9} and chunk {3, 5} place 9, the chunk's 5, the
                // existing 5 and 3, then stop with 2 in place: {2, 3, 5, 5, 9}.
                if (values < pvv || le >= pvl && (!isString && *le > *values || isString && _comparer.Compare(*le, *values) > 0))
                {
                    *r-- = *le--;
                    *ro-- = *loi--;
                }
                else
                {
                    *r-- = *values--;
                    *ro-- = *oids--;
                }
            }

            // Counts grow only after the merge, so during it Count still marks the end of the old
            // sorted data.
            _values.Count += len;
            _oids.Count += len;
        }

        /// <summary>
        /// Same chunked read, sort and merge as the long overload, for int values, with numeric
        /// ordering only.
        /// </summary>
        void process(long total, long index, int bufIndexLen, int[] bufIndexV)
        {
            const int BufferLen = 10000000;

            long[] bufOids = new long[bufIndexLen];

            while (total > 0)
            {
                bufIndexLen = (int)Math.Min(total, BufferLen);

                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new int[bufIndexLen];
                    bufOids = new long[bufIndexLen];
                }

                _column.ReadArray(index, bufIndexV, bufIndexLen);

                int i = 0;
                while (i < bufIndexLen)
                {
                    bufOids[i] = index;
                    i++;
                    index++;
                }

                Array.Sort(bufIndexV, bufOids);
                Merge(bufIndexV, bufOids, false);

                total -= bufIndexLen;
            }
        }

        /// <summary>
        /// int form of find: length of the backward run of elements &gt;= x ending at i.
        /// </summary>
        int find(int[] a, int i, int x)
        {
            int j = i;

            while (j >= 0 && a[j] >= x)
                j--;

            return i - j;
        }

        /// <summary>
        /// Pins the int chunk and its long oids inside write sessions on both index columns for the
        /// int pointer merge.
        /// </summary>
        unsafe void Merge(int[] values, long[] oids, bool isString)
        {
            _values.BeginWrite();
            _oids.BeginWrite();

            fixed (long* pOids = oids)
            fixed (int* pv = values)
                Merge(pv, pOids, values.Length, isString);

            _values.EndWrite();
            _oids.EndWrite();
        }

        /// <summary>
        /// Backward merge for int values. The oids storage is always addressed as long, so value
        /// and oid pointers step by different byte widths but the same element count.
        /// </summary>
        unsafe void Merge(int* values, long* oids, int len, bool isString)
        {
            int* pvl = (int*)_values.PtrRead;
            int* pvv = values;
            values += len - 1;

            oids += len - 1;

            int* le = pvl + _values.Count - 1;
            long* loi = (long*)_oids.PtrRead + _values.Count - 1;

            int* r = pvl + _values.Count + len - 1;
            long* ro = (long*)_oids.PtrRead + _values.Count + len - 1;

            while (r > le && (le >= pvl || values >= pvv))
            {
                // Ties go to the chunk entry, keeping newer rows after older rows of equal value.
                if (values < pvv || le >= pvl && (!isString && *le > *values))
                {
                    *r-- = *le--;
                    *ro-- = *loi--;
                }
                else
                {
                    *r-- = *values--;
                    *ro-- = *oids--;
                }
            }

            // Both counts advance together, so values and oids always have the same length.
            _values.Count += len;
            _oids.Count += len;
        }

        /// <summary>
        /// Chunked read, sort and merge for short values; the buffers are replaced only when the
        /// last chunk is shorter.
        /// </summary>
        void process(long total, long index, int bufIndexLen, short[] bufIndexV)
        {
            const int BufferLen = 10000000;

            long[] bufOids = new long[bufIndexLen];

            while (total > 0)
            {
                bufIndexLen = (int)Math.Min(total, BufferLen);

                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new short[bufIndexLen];
                    bufOids = new long[bufIndexLen];
                }

                _column.ReadArray(index, bufIndexV, bufIndexLen);

                int i = 0;
                while (i < bufIndexLen)
                {
                    bufOids[i] = index;
                    i++;
                    index++;
                }

                Array.Sort(bufIndexV, bufOids);
                Merge(bufIndexV, bufOids, false);

                total -= bufIndexLen;
            }
        }

        /// <summary>
        /// short form of find, same backward count as the long version.
        /// </summary>
        int find(short[] a, int i, short x)
        {
            int j = i;

            while (j >= 0 && a[j] >= x)
                j--;

            return i - j;
        }

        /// <summary>
        /// Pins the short chunk and its oids for the short pointer merge.
        /// </summary>
        unsafe void Merge(short[] values, long[] oids, bool isString)
        {
            _values.BeginWrite();
            _oids.BeginWrite();

            fixed (long* pOids = oids)
            fixed (short* pv = values)
                Merge(pv, pOids, values.Length, isString);

            _values.EndWrite();
            _oids.EndWrite();
        }

        /// <summary>
        /// Backward merge for short values; existing entries at or beyond Count + len are outside
        /// the merge and untouched.
        /// </summary>
        unsafe void Merge(short* values, long* oids, int len, bool isString)
        {
            short* pvl = (short*)_values.PtrRead;
            short* pvv = values;
            values += len - 1;

            oids += len - 1;

            short* le = pvl + _values.Count - 1;
            long* loi = (long*)_oids.PtrRead + _values.Count - 1;

            short* r = pvl + _values.Count + len - 1;
            long* ro = (long*)_oids.PtrRead + _values.Count + len - 1;

            while (r > le && (le >= pvl || values >= pvv))
            {
                if (values < pvv || le >= pvl && (!isString && *le > *values))
                {
                    *r-- = *le--;
                    *ro-- = *loi--;
                }
                else
                {
                    *r-- = *values--;
                    *ro-- = *oids--;
                }
            }

            _values.Count += len;
            _oids.Count += len;
        }

        /// <summary>
        /// Chunked read, sort and merge for sbyte values, ordered numerically including negatives.
        /// </summary>
        void process(long total, long index, int bufIndexLen, sbyte[] bufIndexV)
        {
            const int BufferLen = 10000000;

            long[] bufOids = new long[bufIndexLen];

            while (total > 0)
            {
                bufIndexLen = (int)Math.Min(total, BufferLen);

                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new sbyte[bufIndexLen];
                    bufOids = new long[bufIndexLen];
                }

                _column.ReadArray(index, bufIndexV, bufIndexLen);

                int i = 0;
                while (i < bufIndexLen)
                {
                    bufOids[i] = index;
                    i++;
                    index++;
                }

                Array.Sort(bufIndexV, bufOids);
                Merge(bufIndexV, bufOids, false);

                total -= bufIndexLen;
            }
        }

        /// <summary>
        /// sbyte form of find.
        /// </summary>
        int find(sbyte[] a, int i, sbyte x)
        {
            int j = i;

            while (j >= 0 && a[j] >= x)
                j--;

            return i - j;
        }

        /// <summary>
        /// Pins the sbyte chunk and its oids for the sbyte pointer merge.
        /// </summary>
        unsafe void Merge(sbyte[] values, long[] oids, bool isString)
        {
            _values.BeginWrite();
            _oids.BeginWrite();

            fixed (long* pOids = oids)
            fixed (sbyte* pv = values)
                Merge(pv, pOids, values.Length, isString);

            _values.EndWrite();
            _oids.EndWrite();
        }

        /// <summary>
        /// Backward merge for sbyte values, with the same tie rule and stop condition as the long
        /// version.
        /// </summary>
        unsafe void Merge(sbyte* values, long* oids, int len, bool isString)
        {
            sbyte* pvl = (sbyte*)_values.PtrRead;
            sbyte* pvv = values;
            values += len - 1;

            oids += len - 1;

            sbyte* le = pvl + _values.Count - 1;
            long* loi = (long*)_oids.PtrRead + _values.Count - 1;

            sbyte* r = pvl + _values.Count + len - 1;
            long* ro = (long*)_oids.PtrRead + _values.Count + len - 1;

            while (r > le && (le >= pvl || values >= pvv))
            {
                if (values < pvv || le >= pvl && (!isString && *le > *values))
                {
                    *r-- = *le--;
                    *ro-- = *loi--;
                }
                else
                {
                    *r-- = *values--;
                    *ro-- = *oids--;
                }
            }

            _values.Count += len;
            _oids.Count += len;
        }

        /// <summary>
        /// Chunked read, sort and merge for byte values.
        /// </summary>
        void process(long total, long index, int bufIndexLen, byte[] bufIndexV)
        {
            const int BufferLen = 10000000;

            long[] bufOids = new long[bufIndexLen];

            while (total > 0)
            {
                bufIndexLen = (int)Math.Min(total, BufferLen);

                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new byte[bufIndexLen];
                    bufOids = new long[bufIndexLen];
                }

                _column.ReadArray(index, bufIndexV, bufIndexLen);

                int i = 0;
                while (i < bufIndexLen)
                {
                    bufOids[i] = index;
                    i++;
                    index++;
                }

                Array.Sort(bufIndexV, bufOids);
                Merge(bufIndexV, bufOids, false);

                total -= bufIndexLen;
            }
        }

        /// <summary>
        /// byte form of find.
        /// </summary>
        int find(byte[] a, int i, byte x)
        {
            int j = i;

            while (j >= 0 && a[j] >= x)
                j--;

            return i - j;
        }

        /// <summary>
        /// Pins the byte chunk and its oids for the byte pointer merge.
        /// </summary>
        unsafe void Merge(byte[] values, long[] oids, bool isString)
        {
            _values.BeginWrite();
            _oids.BeginWrite();

            fixed (long* pOids = oids)
            fixed (byte* pv = values)
                Merge(pv, pOids, values.Length, isString);

            _values.EndWrite();
            _oids.EndWrite();
        }

        /// <summary>
        /// Backward merge for byte values; PtrRead is already a byte pointer, so the values base
        /// needs no cast.
        /// </summary>
        unsafe void Merge(byte* values, long* oids, int len, bool isString)
        {
            byte* pvl = _values.PtrRead;
            byte* pvv = values;
            values += len - 1;

            oids += len - 1;

            byte* le = pvl + _values.Count - 1;
            long* loi = (long*)_oids.PtrRead + _values.Count - 1;

            byte* r = pvl + _values.Count + len - 1;
            long* ro = (long*)_oids.PtrRead + _values.Count + len - 1;

            while (r > le && (le >= pvl || values >= pvv))
            {
                if (values < pvv || le >= pvl && (!isString && *le > *values))
                {
                    *r-- = *le--;
                    *ro-- = *loi--;
                }
                else
                {
                    *r-- = *values--;
                    *ro-- = *oids--;
                }
            }

            _values.Count += len;
            _oids.Count += len;
        }

        /// <summary>
        /// Chunked read, sort and merge for char values, ordered by numeric code unit rather than
        /// by culture.
        /// </summary>
        void process(long total, long index, int bufIndexLen, char[] bufIndexV)
        {
            const int BufferLen = 10000000;

            long[] bufOids = new long[bufIndexLen];

            while (total > 0)
            {
                bufIndexLen = (int)Math.Min(total, BufferLen);

                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new char[bufIndexLen];
                    bufOids = new long[bufIndexLen];
                }
              
                _column.ReadArray(index, bufIndexV, bufIndexLen);

                int i = 0;
                while (i < bufIndexLen)
                {
                    bufOids[i] = index;
                    i++;
                    index++;
                }

                Array.Sort(bufIndexV, bufOids);
                Merge(bufIndexV, bufOids, false);

                total -= bufIndexLen;
            }
        }

        /// <summary>
        /// char form of find, comparing code units.
        /// </summary>
        int find(char[] a, int i, char x)
        {
            int j = i;

            while (j >= 0 && a[j] >= x)
                j--;

            return i - j;
        }

        /// <summary>
        /// Pins the char chunk and its oids for the char pointer merge.
        /// </summary>
        unsafe void Merge(char[] values, long[] oids, bool isString)
        {
            _values.BeginWrite();
            _oids.BeginWrite();

            fixed (long* pOids = oids)
            fixed (char* pv = values)
                Merge(pv, pOids, values.Length, isString);

            _values.EndWrite();
            _oids.EndWrite();
        }

        /// <summary>
        /// Backward merge for char values, two bytes per value against eight per oid.
        /// </summary>
        unsafe void Merge(char* values, long* oids, int len, bool isString)
        {
            char* pvl = (char*)_values.PtrRead;
            char* pvv = values;
            values += len - 1;

            oids += len - 1;

            char* le = pvl + _values.Count - 1;
            long* loi = (long*)_oids.PtrRead + _values.Count - 1;

            char* r = pvl + _values.Count + len - 1;
            long* ro = (long*)_oids.PtrRead + _values.Count + len - 1;

            while (r > le && (le >= pvl || values >= pvv))
            {
                if (values < pvv || le >= pvl && (!isString && *le > *values))
                {
                    *r-- = *le--;
                    *ro-- = *loi--;
                }
                else
                {
                    *r-- = *values--;
                    *ro-- = *oids--;
                }
            }

            _values.Count += len;
            _oids.Count += len;
        }

        /// <summary>
        /// Chunked read, sort and merge for double values.
        /// </summary>
        void process(long total, long index, int bufIndexLen, double[] bufIndexV)
        {
            const int BufferLen = 10000000;

            long[] bufOids = new long[bufIndexLen];

            while (total > 0)
            {
                bufIndexLen = (int)Math.Min(total, BufferLen);

                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new double[bufIndexLen];
                    bufOids = new long[bufIndexLen];
                }

                _column.ReadArray(index, bufIndexV, bufIndexLen);

                int i = 0;
                while (i < bufIndexLen)
                {
                    bufOids[i] = index;
                    i++;
                    index++;
                }

                Array.Sort(bufIndexV, bufOids);
                Merge(bufIndexV, bufOids, false);

                total -= bufIndexLen;
            }
        }

        /// <summary>
        /// double form of find.
        /// </summary>
        int find(double[] a, int i, double x)
        {
            int j = i;

            while (j >= 0 && a[j] >= x)
                j--;

            return i - j;
        }

        /// <summary>
        /// Pins the double chunk and its oids for the double pointer merge.
        /// </summary>
        unsafe void Merge(double[] values, long[] oids, bool isString)
        {
            _values.BeginWrite();
            _oids.BeginWrite();

            fixed (long* pOids = oids)
            fixed (double* pv = values)
                Merge(pv, pOids, values.Length, isString);

            _values.EndWrite();
            _oids.EndWrite();
        }

        /// <summary>
        /// Backward merge for double values using the numeric greater-than test.
        /// </summary>
        unsafe void Merge(double* values, long* oids, int len, bool isString)
        {
            double* pvl = (double*)_values.PtrRead;
            double* pvv = values;
            values += len - 1;

            oids += len - 1;

            double* le = pvl + _values.Count - 1;
            long* loi = (long*)_oids.PtrRead + _values.Count - 1;

            double* r = pvl + _values.Count + len - 1;
            long* ro = (long*)_oids.PtrRead + _values.Count + len - 1;

            while (r > le && (le >= pvl || values >= pvv))
            {
                if (values < pvv || le >= pvl && (!isString && *le > *values))
                {
                    *r-- = *le--;
                    *ro-- = *loi--;
                }
                else
                {
                    *r-- = *values--;
                    *ro-- = *oids--;
                }
            }

            _values.Count += len;
            _oids.Count += len;
        }

        /// <summary>
        /// Chunked read, sort and merge for float values.
        /// </summary>
        void process(long total, long index, int bufIndexLen, float[] bufIndexV)
        {
            const int BufferLen = 10000000;

            long[] bufOids = new long[bufIndexLen];

            while (total > 0)
            {
                bufIndexLen = (int)Math.Min(total, BufferLen);

                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new float[bufIndexLen];
                    bufOids = new long[bufIndexLen];
                }

                _column.ReadArray(index, bufIndexV, bufIndexLen);

                int i = 0;
                while (i < bufIndexLen)
                {
                    bufOids[i] = index;
                    i++;
                    index++;
                }

                Array.Sort(bufIndexV, bufOids);
                Merge(bufIndexV, bufOids, false);

                total -= bufIndexLen;
            }
        }

        /// <summary>
        /// float form of find.
        /// </summary>
        int find(float[] a, int i, float x)
        {
            int j = i;

            while (j >= 0 && a[j] >= x)
                j--;

            return i - j;
        }

        /// <summary>
        /// Pins the float chunk and its oids for the float pointer merge.
        /// </summary>
        unsafe void Merge(float[] values, long[] oids, bool isString)
        {
            _values.BeginWrite();
            _oids.BeginWrite();

            fixed (long* pOids = oids)
            fixed (float* pv = values)
                Merge(pv, pOids, values.Length, isString);

            _values.EndWrite();
            _oids.EndWrite();
        }

        /// <summary>
        /// Backward merge for float values; the chunk must already be sorted ascending for the tail
        /// comparisons to hold.
        /// </summary>
        unsafe void Merge(float* values, long* oids, int len, bool isString)
        {
            float* pvl = (float*)_values.PtrRead;
            float* pvv = values;
            values += len - 1;

            oids += len - 1;

            float* le = pvl + _values.Count - 1;
            long* loi = (long*)_oids.PtrRead + _values.Count - 1;

            float* r = pvl + _values.Count + len - 1;
            long* ro = (long*)_oids.PtrRead + _values.Count + len - 1;

            while (r > le && (le >= pvl || values >= pvv))
            {
                if (values < pvv || le >= pvl && (!isString && *le > *values))
                {
                    *r-- = *le--;
                    *ro-- = *loi--;
                }
                else
                {
                    *r-- = *values--;
                    *ro-- = *oids--;
                }
            }

            _values.Count += len;
            _oids.Count += len;
        }

        /// <summary>
        /// Chunked read, sort and merge for decimal values.
        /// </summary>
        void process(long total, long index, int bufIndexLen, decimal[] bufIndexV)
        {
            const int BufferLen = 10000000;

            long[] bufOids = new long[bufIndexLen];

            while (total > 0)
            {
                bufIndexLen = (int)Math.Min(total, BufferLen);

                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new decimal[bufIndexLen];
                    bufOids = new long[bufIndexLen];
                }

                _column.ReadArray(index, bufIndexV, bufIndexLen);

                int i = 0;
                while (i < bufIndexLen)
                {
                    bufOids[i] = index;
                    i++;
                    index++;
                }

                Array.Sort(bufIndexV, bufOids);
                Merge(bufIndexV, bufOids, false);

                total -= bufIndexLen;
            }
        }

        /// <summary>
        /// decimal form of find.
        /// </summary>
        int find(decimal[] a, int i, decimal x)
        {
            int j = i;

            while (j >= 0 && a[j] >= x)
                j--;

            return i - j;
        }

        /// <summary>
        /// Pins the decimal chunk and its oids for the decimal pointer merge.
        /// </summary>
        unsafe void Merge(decimal[] values, long[] oids, bool isString)
        {
            _values.BeginWrite();
            _oids.BeginWrite();

            fixed (long* pOids = oids)
            fixed (decimal* pv = values)
                Merge(pv, pOids, values.Length, isString);

            _values.EndWrite();
            _oids.EndWrite();
        }

        /// <summary>
        /// Backward merge for decimal values; each decimal takes 16 bytes, so the values pointer
        /// steps 16 bytes per element while the oids pointer steps 8.
        /// </summary>
        unsafe void Merge(decimal* values, long* oids, int len, bool isString)
        {
            decimal* pvl = (decimal*)_values.PtrRead;
            decimal* pvv = values;
            values += len - 1;

            oids += len - 1;

            decimal* le = pvl + _values.Count - 1;
            long* loi = (long*)_oids.PtrRead + _values.Count - 1;

            decimal* r = pvl + _values.Count + len - 1;
            long* ro = (long*)_oids.PtrRead + _values.Count + len - 1;

            while (r > le && (le >= pvl || values >= pvv))
            {
                if (values < pvv || le >= pvl && (!isString && *le > *values))
                {
                    *r-- = *le--;
                    *ro-- = *loi--;
                }
                else
                {
                    *r-- = *values--;
                    *ro-- = *oids--;
                }
            }

            // Both counts grow by the chunk length only after the merge finishes.
            _values.Count += len;
            _oids.Count += len;
        }
    }
}
