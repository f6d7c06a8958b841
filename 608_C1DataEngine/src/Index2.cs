using System;
using System.Collections.Generic;

// ReSharper disable LoopCanBeConvertedToQuery

namespace C1.DataEngine
{
    // Multi column index
    internal partial class Index2 : BaseIndex2
    {
        /// <summary>
        /// Columns locked by LockColumns for the whole update; UnlockColumns releases exactly this
        /// set and then clears it, so the two calls must stay paired.
        /// </summary>
        protected ColumnImpl[] _lockColumns = null;
        protected MultiColumn _baseCol = null;
        protected MultiColumn _column = null;
        /// <summary>
        /// Item size in bytes of each indexed column, in column order. It is filled by process and
        /// read by the multi-column Merge to step through rows.
        /// </summary>
        private int[] lengths = null;
        private Type[] types = null;
        /// <summary>
        /// Entry i is non-null only when indexed column i is backed by a StringColumn. Such a
        /// column is sorted through its comparer rather than by its stored long value.
        /// </summary>
        private StringColumn[] _stringColumns = null;
        /// <summary>
        /// Entry i is set only while an update runs and is cleared afterwards. The sort and the
        /// merges treat a null entry as "compare the raw numbers".
        /// </summary>
        private StringIndexComparer[] _comparers = null;
        private bool _useAlphabeticalSort = false;
        /// <summary>
        /// The position, within _currentValues, of the column being sorted in the column-by-column
        /// pass. The long Merge uses it to pick that column's string comparer.
        /// </summary>
        private int _currentColumnIndex = -1;

        /// <summary>
        /// Sets up the index for a multi-column key. It loads any index already stored for these
        /// columns, records each column's type, and turns on alphabetical sorting when any column
        /// is string-backed.
        /// </summary>
#if REPEATED_MEMBER
        public Index2(MultiColumn column)
        {
            _name = column.FullName;
            _column = column;
            Load();
            types = new Type[_column.Columns.Length];
            _stringColumns = new StringColumn[_column.Columns.Length];
            _comparers = new StringIndexComparer[_stringColumns.Length];
            // Only the string columns get a slot in _stringColumns. The comparers are not created
            // here; Exec creates them once the string data has been opened for reading.
            for (int i = 0; i < types.Length; i++)
            {
                types[i] = _column.Columns[i].Type;
                _stringColumns[i] = _column.Columns[i].Source as StringColumn;
                if (_stringColumns[i] != null)
                    _useAlphabeticalSort = true;
            }

            // The comparer keeps a reference to the _comparers array, not a copy of its contents,
            // so it sees the comparers that Exec fills in later.
            _comparer = new AnyComparer(_column.Columns, _comparers);
        }
#endif

        /// <summary>
        /// Looks up the stored row ids, the sorted value columns and the grouping for this column
        /// set. Any of them can remain null when nothing has been stored yet, which is how Exec
        /// decides whether to build them from scratch.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Load()
        {
            try
            {
                Locker.LockColumns(_column.Columns);

                // With no columns there is nothing to look up, so _oids stays null and the values
                // are never loaded.
                _oids = _column.Columns.Length == 0 ? null : _column.Meta.Find("IndexOids", Utils.GetColumnNames(_column), false);

                string[] columnNames = Utils.GetColumnNames(_column);
                if (_oids != null)
                {
                    ColumnImpl[] values = new ColumnImpl[_column.Columns.Length];
                    // Each sorted value column is stored under its own column name followed by the
                    // names of all the index columns. Slot 0 is left free for that leading name.
                    // For example, with columns A and B, the key for A is {A, A, B}.
                    string[] valuesColumnNames = new string[columnNames.Length + 1];
                    columnNames.CopyTo(valuesColumnNames, 1);
                    for (int i = 0; i < _column.Columns.Length; i++)
                    {
                        // A single-column index is keyed by the column name alone rather than {A,
                        // A}.
                        if (_column.Columns.Length == 1)
                            valuesColumnNames = new[] { _column.Columns[i].FullName };
                        else
                            valuesColumnNames[0] = _column.Columns[i].FullName;
                        values[i] = _column.Meta.Find("IndexValues", valuesColumnNames, false);
                        // If no entry matches exactly, a second lookup is made with true as the
                        // last argument, and the result is registered as a virtual entry under a
                        // newly generated name with this index's key. The next lookup then finds
                        // it directly.
                        if (values[i] == null)
                        {
                            values[i] = _column.Meta.Find("IndexValues", valuesColumnNames, true);
                            _column.Meta.AddVirtual(
                                ColumnImpl.GenerateName(), values[i].Table, values[i].Filename, "IndexValues",
                                valuesColumnNames, "", values[i].DisplayType.FullName, values[i].Info.Source);
                        }
                    }

                    _values = new MultiColumn(values);
                    // Until Exec runs, the loaded values are exposed as current.
                    _currentValues = _values;
                }

                _groups = _column.Columns.Length == 0 ? null : _column.Meta.Find("Grouping", columnNames, false);
            }
            finally
            {
                // The unlock runs in finally so a failed lookup does not leave the columns locked.
                Locker.UnlockColumns(_column.Columns);
            }
        }
#endif

#if REPEATED_MEMBER
        public bool ReadOnly
        {
            get
            {
                return false;
            }
        }
#endif

#if REPEATED_MEMBER
        internal MultiColumn Column
        {
            get
            {
                return _column;
            }
        }
#endif

        /// <summary>
        /// Indexes every row that is not yet in the index.
        /// </summary>
#if REPEATED_MEMBER
        public override void Exec()
        {
            lock (this)
            {
                Exec(_column.UnindexedValues);
            }
        }
#endif

        /// <summary>
        /// Adds up to count unindexed rows to the index. The work runs under a lock on this
        /// instance, so two updates of the same index never interleave.
        /// </summary>
#if REPEATED_MEMBER
        public override void Exec(long count)
        {
            lock (this)
            {
                Log.StartOperation(this);

                _cancelled = false;
                // A base index covers a leading prefix of these columns. It lets a fresh build
                // copy those already-sorted columns instead of sorting them again.
                _baseCol = Find.BaseColumnForIndex(_column);
                // The base index seeds only the values created below, and only when it has rows.
                // When values exist already, or the base index is empty, it is dropped and the
                // full column-by-column sort is used instead.
                if (_baseCol != null && (_values != null || _baseCol.Index.Count == 0))
                    _baseCol = null;
                int baseColumns = _baseCol != null ? _baseCol.Columns.Length : 0;
                if (_values == null)
                {
                    try
                    {
                        Locker.LockColumns(_column.Columns);
                        Load();
                        // Load runs again under the column lock because another caller may have
                        // created the stored index since the first check.
                        if (_values == null)
                        {
                            string[] columnNames = Utils.GetColumnNames(_column);
                            // The comparison of two bools with != is true when exactly one side
                            // holds. Because KeepFiles takes a single value, the table is
                            // therefore used for Results, IndexAndJoin or Index, and is null for
                            // every other setting.
                            string table = (_column.Meta.KeepFiles == KeepFileType.Results || _column.Meta.KeepFiles == KeepFileType.IndexAndJoin) !=
                                           (_column.Meta.KeepFiles == KeepFileType.Index)
                                ? _column.Columns[0].Table
                                : null;
                            // Row ids are longs, so the ids column needs 8 bytes per row.
                            _oids = ColumnImpl.Get(_column.Meta, null, typeof(long), table, _column.Count * 8, null);
                            _column.Meta.Add(_oids, "IndexOids", columnNames, "", "");
                            ColumnImpl[] values = new ColumnImpl[_column.Columns.Length];
                            for (int i = 0; i < _column.Columns.Length; i++)
                            {
                                ColumnImpl valuesI = _column.Columns[i];
                                values[i] = ColumnImpl.Get(_column.Meta, null, _column.Columns[i].DisplayType, table, valuesI.Capacity, _column.Columns[i].Source);
                                values[i].AllowNull = _column.Columns[i].AllowNull;
                                values[i].NullValue = _column.Columns[i].NullValue;
                                // The leading base columns are copied directly from the base
                                // index, because they are already in sorted order.
                                if (i < baseColumns)
                                    _baseCol.Index.Values.Columns[i].CopyTo(values[i]);
                                string[] valuesColumnNames = new string[columnNames.Length + 1];
                                columnNames.CopyTo(valuesColumnNames, 1);
                                valuesColumnNames[0] = _column.Columns[i].FullName;
                                _column.Meta.Add(
                                    values[i], "IndexValues", valuesColumnNames, "",
                                    _column.Columns[i].Info.Source);
                            }

                            _values = new MultiColumn(values);
                        }
                    }
                    finally
                    {
                        Locker.UnlockColumns(_column.Columns);
                    }
                }

                try
                {
                    LockColumns();

                    // The ids and value columns are grown to the current row count before anything
                    // is written. Both merges write past the old Count, up to Count plus the batch
                    // length.
                    _oids.Resize(_column.Count * 8);
                    for (int i = 0; i < _column.Columns.Length; i++)
                        _values.Columns[i].Resize(_column.Count * _values.Columns[i].ItemSize);

                    long total, index;
                    // The batch never goes beyond the rows that are still unindexed. New rows
                    // start at position _values.Count.
                    total = Math.Min(count, _column.UnindexedValues);
                    index = _values.Count;
                    // Nothing to add. Current values are restored and the method returns early;
                    // the finally block still releases the locks.
                    if (_column.UnindexedValues == 0)
                    {
                        _currentValues = _values;
                        Log.EndOperation(this);
                        return;
                    }
                    // Current values stay null while the index is being rewritten, and are
                    // restored at the end.
                    _currentValues = null;

                    if (_useAlphabeticalSort && _stringColumns != null)
                    {
                        // The string data must be open for reading while the comparers look values
                        // up. EndRead further down closes it again.
                        for (int i = 0; i < _stringColumns.Length; i++)
                        {
                            if (_stringColumns[i] != null)
                            {
                                _stringColumns[i].BeginRead();
                                _comparers[i] = new StringIndexComparer(
                                    _stringColumns[i], _column.Columns[i].AllowNull, _column.Columns[i].NullValue.longValue);
                            }
                        }
                    }

                    // An index that already holds rows is extended in place: each batch is sorted,
                    // then merged in.
                    if (_values.Count > 0)
                    {
                        // Batches are capped at 10e6, that is 10,000,000 rows. For example,
                        // 25,000,000 new rows are handled as batches of 10M, 10M and 5M.
                        int bufIndexLen = (int) Math.Min(total, 10e6);
                        any[][] bufIndexV = new any[bufIndexLen][];
                        for (int i = 0; i < bufIndexLen; i++)
                            bufIndexV[i] = new any[_column.Columns.Length];
                        //Use indexed columns as reference
                        _currentValues = _values;
                        process(total, index, bufIndexV);
                    }
                    else
                    {
                        //Sort first by baseColumns, and then run again
                        MultiColumn values = _values;
                        ColumnImpl groups;
                        // The first column is sorted within a single group that spans all rows.
                        groups = Utils.CreateOneGroup(_column.Meta, _column.Count);
                        if (_baseCol != null)
                        {
                            bool single = baseColumns == 1;
                            ColumnImpl c;
                            ColumnImpl[] columns;
                            // The columns after the base prefix are filled, in base order, by
                            // reusing an existing projection or computing a new one. They then
                            // only need sorting within the base groups.
                            for (int i = baseColumns; i < _column.Columns.Length; i++)
                            {
                                c = Find.Projection(
                                    Utils.GetColumnNames(_baseCol.Index.Values), _column.Columns[i]);
                                if (c != null)
                                    c.CopyTo(_values.Columns[i]);
                                else
                                {
                                    // With a single base column that has its own index values, the
                                    // projection and grouping come from that column's index rather
                                    // than the compound one.
                                    Projection proj = (single && _baseCol.Columns[0].Index.Values != null) ?
                                        new Projection(_baseCol.Columns[0].Index, _column.Columns[i], _values.Columns[i].Name, true) :
                                        new Projection(_baseCol.Index, _column.Columns[i], _values.Columns[i].Name, true);
                                    c = proj.Exec(null, null);
                                }
                            }

                            // The row ids start in the base index's order.
                            _baseCol.Index.Oids.CopyTo(_oids);

                            Grouping gr = (single && _baseCol.Columns[0].Index.Values != null)
                                ? new Grouping(_baseCol.Columns[0].Index, false)
                                : new Grouping(_baseCol.Index, ColumnImpl.GenerateName(), null, true);
                            gr.Exec(null, null);
                            groups = gr.Groups;
                            // Current values begin as the base prefix. The remaining columns are
                            // the ones still to be sorted.
                            columns = new ColumnImpl[baseColumns];
                            Array.Copy(values.Columns, 0, columns, 0, columns.Length);
                            _currentValues = new MultiColumn(columns);
                            columns = new ColumnImpl[values.Columns.Length - baseColumns];
                            Array.Copy(
                                values.Columns, baseColumns, columns, 0, columns.Length);
                            values = new MultiColumn(columns);
                        }

                        // On each pass, the next column is removed from the queue and appended to
                        // the current key.
                        while (values.Columns.Length > 0)
                        {
                            ColumnImpl valuesColumn;
                            valuesColumn = values.Columns[0];
                            ColumnImpl[] newValues = new ColumnImpl[values.Columns.Length - 1];
                            Array.Copy(values.Columns, 1, newValues, 0, newValues.Length);
                            values = new MultiColumn(newValues);

                            newValues = new ColumnImpl[_currentValues != null ? _currentValues.Columns.Length + 1 : 1];
                            if (_currentValues != null)
                                Array.Copy(_currentValues.Columns, newValues, newValues.Length - 1);
                            newValues[newValues.Length - 1] = valuesColumn;
                            _currentValues = new MultiColumn(newValues);

                            _column.BeginRead();
                            // The column just appended is the one being sorted; the long Merge
                            // reads its comparer by this position.
                            _currentColumnIndex = _currentValues.Columns.Length - 1;

                            int bufIndexLen = (int) Math.Min(total, 10e6);
                            Exec(valuesColumn, values, groups, total, index, bufIndexLen);

                            _column.EndRead();

                            // Regrouping by the key so far is needed only if another column
                            // follows. The last column is sorted within the existing groups.
                            if (values.Columns.Length > 0) //not the last one
                            {
                                Grouping gr = new Grouping(this, ColumnImpl.GenerateName(), null, true);
                                gr.Exec(null, null);
                                groups = gr.Groups;
                            }
                        }

                        if (groups != null)
                            groups.Close();
                    }

                    // The string reads are closed and the comparers cleared, so nothing outside an
                    // update compares through them.
                    if (_useAlphabeticalSort && _stringColumns != null)
                    {
                        for (int i = 0; i < _stringColumns.Length; i++)
                        {
                            if (_stringColumns[i] != null)
                            {
                                _stringColumns[i].EndRead();
                                _comparers[i] = null; 
                            }
                        }
                    }

                    _currentValues = _values;
                    // An existing stored grouping is rebuilt so that it matches the new order.
                    if (_groups != null)
                        CreateGrouping();
                }
                finally
                {
                    UnlockColumns();
                }

                Log.EndOperation(this);
            }
        }
#endif

        /// <summary>
        /// Appends rows in batches. Each batch is sorted by the full key through an order
        /// permutation, then merged into the sorted values. Merging stops early when _cancelled is
        /// set.
        /// </summary>
#if REPEATED_MEMBER
        private unsafe void process(long total, long index, any[][] bufIndexV)
        {
            Log.WriteLine("Updating...");

            ColumnImpl[] columns = new ColumnImpl[_column.Columns.Length];
            lengths = new int[_column.Columns.Length];
            for (int i = 0; i < lengths.Length; i++)
            {
                ColumnImpl columnI = _column.Columns[i];
                lengths[i] = columnI.ItemSize;
                types[i] = columnI.Type;
                columns[i] = columnI;
            }

            MultiColumn compound = new MultiColumn(columns);
            compound.BeginRead();

            // Same 10,000,000-row cap as in Exec.
            int len = (int)Math.Min(total, 10e6);
            long[] bufN, bufO;
            bufN = new long[len];
            bufO = new long[len];
            // The order buffer is pinned once, so the sort can work through a raw pointer across
            // all batches.
            fixed (long* order = bufO)
            {
                byte*[] values = new byte*[columns.Length];
                while (total > 0 && !_cancelled)
                {
                    len = (int)Math.Min(total, 10e6);

                    // Only a short last batch changes size. bufN is reallocated then because Merge
                    // takes the batch length from its length.
                    if (len != bufIndexV.Length)
                    {
                        bufIndexV = new any[len][];
                        for (int i = 0; i < len; i++)
                            bufIndexV[i] = new any[columns.Length];
                        bufN = new long[len];
                    }
                    // order starts as the identity, 0..len-1. The sort permutes these offsets and
                    // leaves the column data in place.
                    for (int i = 0; i < len; i++)
                        order[i] = i;

                    // Each pointer is set to the first row of this batch in the source column.
                    for (int i = 0; i < values.Length; i++)
                        values[i] = (byte*)columns[i].PtrRead + index * lengths[i];

                    Utils.sort(values, order, 0, len - 1, types, _comparers);

                    // bufN holds the row ids of this batch in source order, so bufN[order[k]] is
                    // the id of the k-th smallest row.
                    for (long i = 0; i < len; i++, index++)
                        bufN[i] = index;

                    Merge(values, bufN, bufO, len);

                    total -= len;
                }
            }

            compound.EndRead();
        }
#endif

        /// <summary>
        /// Every column read or written during an update: the sources, the sorted values, the ids
        /// and, if present, the base index's values and ids.
        /// </summary>
#if REPEATED_MEMBER
        protected virtual ColumnImpl[] GetColumnsForLock()
        {
            List<ColumnImpl> cols = new List<ColumnImpl>();
            cols.AddRange(_column.Columns);
            cols.AddRange(_values.Columns);
            cols.Add(_oids);
            if (_baseCol != null)
            {
                cols.AddRange(_baseCol.Index.Values.Columns);
                cols.Add(_baseCol.Index.Oids);
            }

            return cols.ToArray();
        }
#endif

#if REPEATED_MEMBER
        protected void LockColumns()
        {
            _lockColumns = GetColumnsForLock();
            Locker.LockColumns(_lockColumns);
        }
#endif

#if REPEATED_MEMBER
        protected void UnlockColumns()
        {
            Locker.UnlockColumns(_lockColumns);
            _lockColumns = null;
        }
#endif

        /// <summary>
        /// Chooses the typed merge path for the column being sorted. A type not listed here is
        /// skipped and left unsorted.
        /// </summary>
#if REPEATED_MEMBER
        private void Exec(ColumnImpl valuesColumn, MultiColumn compoundColumn, ColumnImpl groups, long total, long index, int bufIndexLen)
        {
            if (valuesColumn.Type == typeof(long))
                process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new long[bufIndexLen]);

            if (valuesColumn.Type == typeof(int))
                process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new int[bufIndexLen]);

            if (valuesColumn.Type == typeof(short))
                process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new short[bufIndexLen]);

            if (valuesColumn.Type == typeof(sbyte))
                process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new sbyte[bufIndexLen]);

            if (valuesColumn.Type == typeof(byte))
                process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new byte[bufIndexLen]);

            if (valuesColumn.Type == typeof(char))
                process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new char[bufIndexLen]);

            if (valuesColumn.Type == typeof(double))
                process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new double[bufIndexLen]);

            if (valuesColumn.Type == typeof(float))
                process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new float[bufIndexLen]);

            if (valuesColumn.Type == typeof(decimal))
                process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new decimal[bufIndexLen]);
        }
#endif

        /// <summary>
        /// Counts how many elements, going back from a[i], are &gt;= x, stopping at the first
        /// smaller element. For example, with a = {1, 3, 5, 5} and i = 3, x = 4 the result is 2.
        /// </summary>
#if REPEATED_MEMBER
        private int find(long[] a, int i, long x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
                j--;

            return i - j;
        }
#endif
        
        /// <summary>
        /// Merges len new sorted values, with their ids, into the count existing sorted entries of
        /// the slice that starts at startIndex. It works from the back, so the slice can grow into
        /// free space without overwriting entries it has not yet read. Compound columns are moved
        /// in step with the values. The existing entries follow the values; the new entries come
        /// from compoundNew.
        /// </summary>
#if REPEATED_MEMBER
        private unsafe void Merge(ColumnImpl valuesColumn, ColumnImpl oidsColumn, MultiColumn compoundColumn, long startIndex, long count, long* values, long* oids, any[][] compoundNew, int len)
        {
            // vP is the start of the slice. Once the existing cursor drops below it, only new
            // entries are left.
            long* vP = (long*) ((byte*) valuesColumn.PtrRead + (startIndex * 8));
            long* vD = values;
            // The new-value and new-id cursors start at their last elements.
            values += len - 1;
            oids += len - 1;

            bool compoundExists = compoundColumn.Columns.Length > 0;
            byte*[] compoundP = new byte*[compoundColumn.Columns.Length];
            byte*[] compoundD = new byte*[compoundColumn.Columns.Length];
            int[] lengthsIn = new int[compoundP.Length];
            Type[] typesIn = new Type[compoundP.Length];
            int j = len - 1;
            for (int i = 0; i < compoundP.Length; i++)
            {
                // compoundP points at the last existing row and compoundD at the last row after
                // the merge, which is count + len - 1 past the slice start.
                compoundP[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count - 1) * compoundColumn.Columns[i].ItemSize;
                compoundD[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count + len - 1) * compoundColumn.Columns[i].ItemSize;
                lengthsIn[i] = compoundColumn.Columns[i].ItemSize;
                typesIn[i] = compoundColumn.Columns[i].Type;
            }

            long* valuesIn1 = (long*) ((byte*) (valuesColumn.PtrRead + ((startIndex + count) * 8)) - 8);
            long* oidsIn1 = (long*) ((byte*) (oidsColumn.PtrRead + (startIndex + count) * 8) - 8);

            long* valuesDest = (long*) valuesColumn.PtrRead + startIndex + count + len - 1;
            long* oidsDest = (long*) oidsColumn.PtrRead + startIndex + count + len - 1;

            StringIndexComparer comparer = _comparers[_currentColumnIndex];
            bool useComparer = _useAlphabeticalSort && comparer != null;
            // The loop stops once the destination reaches the existing cursor: the remaining
            // existing entries are already in place.
            while (valuesDest > valuesIn1 && (valuesIn1 >= vP || values >= vD) && !_cancelled)
            {
                // An existing entry moves only when it is strictly greater, so on equal values the
                // new entry lands after the existing one and the order of ties is kept.
                if (values < vD || (valuesIn1 >= vP && (!useComparer && *valuesIn1 > *values ||
                    useComparer && comparer.Compare(*valuesIn1, *values) > 0)))
                {
                    *valuesDest-- = *valuesIn1--;
                    *oidsDest-- = *oidsIn1--;
                    if (compoundExists)
                    {
                        for (int i = 0; i < compoundP.Length; i++)
                        {
                            if (typesIn[i] == typeof(long))
                                *(long*)compoundD[i] = *(long*) compoundP[i];
                            else if (typesIn[i] == typeof(int))
                                *(int*)compoundD[i] = *(int*) compoundP[i];
                            else if (typesIn[i] == typeof(short))
                                *(short*)compoundD[i] = *(short*) compoundP[i];
                            else if (typesIn[i] == typeof(sbyte))
                                *(sbyte*)compoundD[i] = *(sbyte*) compoundP[i];
                            else if (typesIn[i] == typeof(byte))
                                *(byte*)compoundD[i] = *(byte*) compoundP[i];
                            else if (typesIn[i] == typeof(char))
                                *(char*)compoundD[i] = *(char*) compoundP[i];
                            else if (typesIn[i] == typeof(double))
                                *(double*)compoundD[i] = *(double*) compoundP[i];
                            else if (typesIn[i] == typeof(float))
                                *(float*)compoundD[i] = *(float*) compoundP[i];
                            else if (typesIn[i] == typeof(decimal))
                                *(decimal*)compoundD[i] = *(decimal*) compoundP[i];

                            compoundP[i] -= lengthsIn[i];
                            compoundD[i] -= lengthsIn[i];
                        }
                    }
                }
                else
                {
                    *valuesDest-- = *values--;
                    *oidsDest-- = *oids--;
                    if (compoundExists)
                    {
                        for (int i = 0; i < compoundP.Length; i++)
                        {
                            if (typesIn[i] == typeof(long))
                                *(long*)compoundD[i] = compoundNew[j][i].longValue;
                            else if (typesIn[i] == typeof(int))
                                *(int*)compoundD[i] = compoundNew[j][i].intValue;
                            else if (typesIn[i] == typeof(short))
                                *(short*)compoundD[i] = compoundNew[j][i].shortValue;
                            else if (typesIn[i] == typeof(sbyte))
                                *(sbyte*)compoundD[i] = compoundNew[j][i].sbyteValue;
                            else if (typesIn[i] == typeof(byte))
                                *(byte*)compoundD[i] = compoundNew[j][i].byteValue;
                            else if (typesIn[i] == typeof(char))
                                *(char*)compoundD[i] = compoundNew[j][i].charValue;
                            else if (typesIn[i] == typeof(double))
                                *(double*)compoundD[i] = compoundNew[j][i].doubleValue;
                            else if (typesIn[i] == typeof(float))
                                *(float*)compoundD[i] = compoundNew[j][i].floatValue;
                            else if (typesIn[i] == typeof(decimal))
                                *(decimal*)compoundD[i] = compoundNew[j][i].decimalValue;

                            compoundD[i] -= lengthsIn[i];
                        }

                        // j walks compoundNew from its last row in step with the new-value cursor.
                        j--;
                    }
                }
            }
        }
#endif
        
        /// <summary>
        /// Same count as the long find, for int.
        /// </summary>
#if REPEATED_MEMBER
        private int find(int[] a, int i, int x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
                j--;

            return i - j;
        }
#endif

        /// <summary>
        /// Same backward merge as the long version. Int values are compared numerically; no string
        /// comparer is used.
        /// </summary>
#if REPEATED_MEMBER
        private unsafe void Merge(ColumnImpl valuesColumn, ColumnImpl oidsColumn, MultiColumn compoundColumn, long startIndex, long count, int* values, long* oids, any[][] compoundNew, int len)
        {
            int* vP = (int*) ((byte*) valuesColumn.PtrRead + (startIndex * 4));
            int* vD = values;
            values += len - 1;
            oids += len - 1;
            bool compoundExists = compoundColumn.Columns.Length > 0;
            byte*[] compoundP = new byte*[compoundColumn.Columns.Length];
            byte*[] compoundD = new byte*[compoundColumn.Columns.Length];
            int[] lengthsIn = new int[compoundP.Length];
            Type[] typesIn = new Type[compoundP.Length];
            int j = len - 1;
            for (int i = 0; i < compoundP.Length; i++)
            {
                compoundP[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count - 1) * compoundColumn.Columns[i].ItemSize;
                compoundD[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count + len - 1) * compoundColumn.Columns[i].ItemSize;
                lengthsIn[i] = compoundColumn.Columns[i].ItemSize;
                typesIn[i] = compoundColumn.Columns[i].Type;
            }

            int* valuesIn1 = (int*) ((byte*) (valuesColumn.PtrRead + ((startIndex + count) * 4)) - 4);
            long* oidsIn1 = (long*) ((byte*) (oidsColumn.PtrRead + (startIndex + count) * 8) - 8);

            int* valuesDest = (int*) valuesColumn.PtrRead + startIndex + count + len - 1;
            long* oidsDest = (long*) oidsColumn.PtrRead + startIndex + count + len - 1;

            while (valuesDest > valuesIn1 && (valuesIn1 >= vP || values >= vD) && !_cancelled)
            {
                if (values < vD || (valuesIn1 >= vP && *valuesIn1 > *values))
                {
                    *valuesDest-- = *valuesIn1--;
                    *oidsDest-- = *oidsIn1--;
                    if (compoundExists)
                    {
                        for (int i = 0; i < compoundP.Length; i++)
                        {
                            if (typesIn[i] == typeof(long))
                                *(long*)compoundD[i] = *(long*) compoundP[i];
                            else if (typesIn[i] == typeof(int))
                                *(int*)compoundD[i] = *(int*) compoundP[i];
                            else if (typesIn[i] == typeof(short))
                                *(short*)compoundD[i] = *(short*) compoundP[i];
                            else if (typesIn[i] == typeof(sbyte))
                                *(sbyte*)compoundD[i] = *(sbyte*) compoundP[i];
                            else if (typesIn[i] == typeof(byte))
                                *(byte*)compoundD[i] = *(byte*) compoundP[i];
                            else if (typesIn[i] == typeof(char))
                                *(char*)compoundD[i] = *(char*) compoundP[i];
                            else if (typesIn[i] == typeof(double))
                                *(double*)compoundD[i] = *(double*) compoundP[i];
                            else if (typesIn[i] == typeof(float))
                                *(float*)compoundD[i] = *(float*) compoundP[i];
                            else if (typesIn[i] == typeof(decimal))
                                *(decimal*)compoundD[i] = *(decimal*) compoundP[i];

                            compoundP[i] -= lengthsIn[i];
                            compoundD[i] -= lengthsIn[i];
                        }
                    }
                }
                else
                {
                    *valuesDest-- = *values--;
                    *oidsDest-- = *oids--;
                    if (compoundExists)
                    {
                        for (int i = 0; i < compoundP.Length; i++)
                        {
                            if (typesIn[i] == typeof(long))
                                *(long*)compoundD[i] = compoundNew[j][i].longValue;
                            else if (typesIn[i] == typeof(int))
                                *(int*)compoundD[i] = compoundNew[j][i].intValue;
                            else if (typesIn[i] == typeof(short))
                                *(short*)compoundD[i] = compoundNew[j][i].shortValue;
                            else if (typesIn[i] == typeof(sbyte))
                                *(sbyte*)compoundD[i] = compoundNew[j][i].sbyteValue;
                            else if (typesIn[i] == typeof(byte))
                                *(byte*)compoundD[i] = compoundNew[j][i].byteValue;
                            else if (typesIn[i] == typeof(char))
                                *(char*)compoundD[i] = compoundNew[j][i].charValue;
                            else if (typesIn[i] == typeof(double))
                                *(double*)compoundD[i] = compoundNew[j][i].doubleValue;
                            else if (typesIn[i] == typeof(float))
                                *(float*)compoundD[i] = compoundNew[j][i].floatValue;
                            else if (typesIn[i] == typeof(decimal))
                                *(decimal*)compoundD[i] = compoundNew[j][i].decimalValue;

                            compoundD[i] -= lengthsIn[i];
                        }

                        j--;
                    }
                }
            }
        }
#endif
        
        /// <summary>
        /// Same count as the long find, for short.
        /// </summary>
#if REPEATED_MEMBER
        private int find(short[] a, int i, short x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
                j--;

            return i - j;
        }
#endif

        /// <summary>
        /// Same backward merge as the long version, for short values at 2 bytes each.
        /// </summary>
#if REPEATED_MEMBER
        private unsafe void Merge(ColumnImpl valuesColumn, ColumnImpl oidsColumn, MultiColumn compoundColumn, long startIndex, long count, short* values, long* oids, any[][] compoundNew, int len)
        {
            short* vP = (short*) ((byte*) valuesColumn.PtrRead + (startIndex * 2));
            short* vD = values;
            values += len - 1;
            oids += len - 1;
            bool compoundExists = compoundColumn.Columns.Length > 0;
            byte*[] compoundP = new byte*[compoundColumn.Columns.Length];
            byte*[] compoundD = new byte*[compoundColumn.Columns.Length];
            int[] lengthsIn = new int[compoundP.Length];
            Type[] typesIn = new Type[compoundP.Length];
            int j = len - 1;
            for (int i = 0; i < compoundP.Length; i++)
            {
                compoundP[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count - 1) * compoundColumn.Columns[i].ItemSize;
                compoundD[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count + len - 1) * compoundColumn.Columns[i].ItemSize;
                lengthsIn[i] = compoundColumn.Columns[i].ItemSize;
                typesIn[i] = compoundColumn.Columns[i].Type;
            }

            short* valuesIn1 = (short*) ((byte*) (valuesColumn.PtrRead + ((startIndex + count) * 2)) - 2);
            long* oidsIn1 = (long*) ((byte*) (oidsColumn.PtrRead + (startIndex + count) * 8) - 8);

            short* valuesDest = (short*) valuesColumn.PtrRead + startIndex + count + len - 1;
            long* oidsDest = (long*) oidsColumn.PtrRead + startIndex + count + len - 1;

            while (valuesDest > valuesIn1 && (valuesIn1 >= vP || values >= vD) && !_cancelled)
            {
                if (values < vD || (valuesIn1 >= vP && *valuesIn1 > *values))
                {
                    *valuesDest-- = *valuesIn1--;
                    *oidsDest-- = *oidsIn1--;
                    if (compoundExists)
                    {
                        for (int i = 0; i < compoundP.Length; i++)
                        {
                            if (typesIn[i] == typeof(long))
                                *(long*)compoundD[i] = *(long*) compoundP[i];
                            else if (typesIn[i] == typeof(int))
                                *(int*)compoundD[i] = *(int*) compoundP[i];
                            else if (typesIn[i] == typeof(short))
                                *(short*)compoundD[i] = *(short*) compoundP[i];
                            else if (typesIn[i] == typeof(sbyte))
                                *(sbyte*)compoundD[i] = *(sbyte*) compoundP[i];
                            else if (typesIn[i] == typeof(byte))
                                *(byte*)compoundD[i] = *(byte*) compoundP[i];
                            else if (typesIn[i] == typeof(char))
                                *(char*)compoundD[i] = *(char*) compoundP[i];
                            else if (typesIn[i] == typeof(double))
                                *(double*)compoundD[i] = *(double*) compoundP[i];
                            else if (typesIn[i] == typeof(float))
                                *(float*)compoundD[i] = *(float*) compoundP[i];
                            else if (typesIn[i] == typeof(decimal))
                                *(decimal*)compoundD[i] = *(decimal*) compoundP[i];

                            compoundP[i] -= lengthsIn[i];
                            compoundD[i] -= lengthsIn[i];
                        }
                    }
                }
                else
                {
                    *valuesDest-- = *values--;
                    *oidsDest-- = *oids--;
                    if (compoundExists)
                    {
                        for (int i = 0; i < compoundP.Length; i++)
                        {
                            if (typesIn[i] == typeof(long))
                                *(long*)compoundD[i] = compoundNew[j][i].longValue;
                            else if (typesIn[i] == typeof(int))
                                *(int*)compoundD[i] = compoundNew[j][i].intValue;
                            else if (typesIn[i] == typeof(short))
                                *(short*)compoundD[i] = compoundNew[j][i].shortValue;
                            else if (typesIn[i] == typeof(sbyte))
                                *(sbyte*)compoundD[i] = compoundNew[j][i].sbyteValue;
                            else if (typesIn[i] == typeof(byte))
                                *(byte*)compoundD[i] = compoundNew[j][i].byteValue;
                            else if (typesIn[i] == typeof(char))
                                *(char*)compoundD[i] = compoundNew[j][i].charValue;
                            else if (typesIn[i] == typeof(double))
                                *(double*)compoundD[i] = compoundNew[j][i].doubleValue;
                            else if (typesIn[i] == typeof(float))
                                *(float*)compoundD[i] = compoundNew[j][i].floatValue;
                            else if (typesIn[i] == typeof(decimal))
                                *(decimal*)compoundD[i] = compoundNew[j][i].decimalValue;

                            compoundD[i] -= lengthsIn[i];
                        }

                        j--;
                    }
                }
            }
        }
#endif
        
        /// <summary>
        /// Same count as the long find, for sbyte.
        /// </summary>
#if REPEATED_MEMBER
        private int find(sbyte[] a, int i, sbyte x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
                j--;

            return i - j;
        }
#endif

        /// <summary>
        /// Same backward merge as the long version, for sbyte values at 1 byte each.
        /// </summary>
#if REPEATED_MEMBER
        private unsafe void Merge(ColumnImpl valuesColumn, ColumnImpl oidsColumn, MultiColumn compoundColumn, long startIndex, long count, sbyte* values, long* oids, any[][] compoundNew, int len)
        {
            sbyte* vP = (sbyte*) ((byte*) valuesColumn.PtrRead + (startIndex));
            sbyte* vD = values;
            values += len - 1;
            oids += len - 1;

            bool compoundExists = compoundColumn.Columns.Length > 0;
            byte*[] compoundP = new byte*[compoundColumn.Columns.Length];
            byte*[] compoundD = new byte*[compoundColumn.Columns.Length];
            int[] lengthsIn = new int[compoundP.Length];
            Type[] typesIn = new Type[compoundP.Length];
            int j = len - 1;
            for (int i = 0; i < compoundP.Length; i++)
            {
                compoundP[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count - 1) * compoundColumn.Columns[i].ItemSize;
                compoundD[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count + len - 1) * compoundColumn.Columns[i].ItemSize;
                lengthsIn[i] = compoundColumn.Columns[i].ItemSize;
                typesIn[i] = compoundColumn.Columns[i].Type;
            }

            sbyte* valuesIn1 = (sbyte*) ((byte*) (valuesColumn.PtrRead + (startIndex + count)) - 1);
            long* oidsIn1 = (long*) ((byte*) (oidsColumn.PtrRead + (startIndex + count) * 8) - 8);

            sbyte* valuesDest = (sbyte*) ((byte*)valuesColumn.PtrRead + startIndex + count) + len - 1;
            long* oidsDest = (long*) oidsColumn.PtrRead + startIndex + count + len - 1;

            while (valuesDest > valuesIn1 && (valuesIn1 >= vP || values >= vD) && !_cancelled)
            {
                if (values < vD || (valuesIn1 >= vP && *valuesIn1 > *values))
                {
                    *valuesDest-- = *valuesIn1--;
                    *oidsDest-- = *oidsIn1--;
                    if (compoundExists)
                    {
                        for (int i = 0; i < compoundP.Length; i++)
                        {
                            if (typesIn[i] == typeof(long))
                                *(long*)compoundD[i] = *(long*) compoundP[i];
                            else if (typesIn[i] == typeof(int))
                                *(int*)compoundD[i] = *(int*) compoundP[i];
                            else if (typesIn[i] == typeof(short))
                                *(short*)compoundD[i] = *(short*) compoundP[i];
                            else if (typesIn[i] == typeof(sbyte))
                                *(sbyte*)compoundD[i] = *(sbyte*) compoundP[i];
                            else if (typesIn[i] == typeof(byte))
                                *(byte*)compoundD[i] = *(byte*) compoundP[i];
                            else if (typesIn[i] == typeof(char))
                                *(char*)compoundD[i] = *(char*) compoundP[i];
                            else if (typesIn[i] == typeof(double))
                                *(double*)compoundD[i] = *(double*) compoundP[i];
                            else if (typesIn[i] == typeof(float))
                                *(float*)compoundD[i] = *(float*) compoundP[i];
                            else if (typesIn[i] == typeof(decimal))
                                *(decimal*)compoundD[i] = *(decimal*) compoundP[i];

                            compoundP[i] -= lengthsIn[i];
                            compoundD[i] -= lengthsIn[i];
                        }
                    }
                }
                else
                {
                    *valuesDest-- = *values--;
                    *oidsDest-- = *oids--;
                    if (compoundExists)
                    {
                        for (int i = 0; i < compoundP.Length; i++)
                        {
                            if (typesIn[i] == typeof(long))
                                *(long*)compoundD[i] = compoundNew[j][i].longValue;
                            else if (typesIn[i] == typeof(int))
                                *(int*)compoundD[i] = compoundNew[j][i].intValue;
                            else if (typesIn[i] == typeof(short))
                                *(short*)compoundD[i] = compoundNew[j][i].shortValue;
                            else if (typesIn[i] == typeof(sbyte))
                                *(sbyte*)compoundD[i] = compoundNew[j][i].sbyteValue;
                            else if (typesIn[i] == typeof(byte))
                                *(byte*)compoundD[i] = compoundNew[j][i].byteValue;
                            else if (typesIn[i] == typeof(char))
                                *(char*)compoundD[i] = compoundNew[j][i].charValue;
                            else if (typesIn[i] == typeof(double))
                                *(double*)compoundD[i] = compoundNew[j][i].doubleValue;
                            else if (typesIn[i] == typeof(float))
                                *(float*)compoundD[i] = compoundNew[j][i].floatValue;
                            else if (typesIn[i] == typeof(decimal))
                                *(decimal*)compoundD[i] = compoundNew[j][i].decimalValue;

                            compoundD[i] -= lengthsIn[i];
                        }

                        j--;
                    }
                }
            }
        }
#endif

        /// <summary>
        /// Same count as the long find, for byte.
        /// </summary>
#if REPEATED_MEMBER
        private int find(byte[] a, int i, byte x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
                j--;

            return i - j;
        }
#endif

        /// <summary>
        /// Same backward merge as the long version, for byte values.
        /// </summary>
#if REPEATED_MEMBER
        private unsafe void Merge(ColumnImpl valuesColumn, ColumnImpl oidsColumn, MultiColumn compoundColumn, long startIndex, long count, byte* values, long* oids, any[][] compoundNew, int len)
        {
            byte* vP = (byte*) ((byte*) valuesColumn.PtrRead + (startIndex));
            byte* vD = values;
            values += len - 1;
            oids += len - 1;

            bool compoundExists = compoundColumn.Columns.Length > 0;
            byte*[] compoundP = new byte*[compoundColumn.Columns.Length];
            byte*[] compoundD = new byte*[compoundColumn.Columns.Length];
            int[] lengthsIn = new int[compoundP.Length];
            Type[] typesIn = new Type[compoundP.Length];
            int j = len - 1;
            for (int i = 0; i < compoundP.Length; i++)
            {
                compoundP[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count - 1) * compoundColumn.Columns[i].ItemSize;
                compoundD[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count + len - 1) * compoundColumn.Columns[i].ItemSize;
                lengthsIn[i] = compoundColumn.Columns[i].ItemSize;
                typesIn[i] = compoundColumn.Columns[i].Type;
            }

            byte* valuesIn1 = (byte*) ((byte*) (valuesColumn.PtrRead + (startIndex + count)) - 1);
            long* oidsIn1 = (long*) ((byte*) (oidsColumn.PtrRead + (startIndex + count) * 8) - 8);

            byte* valuesDest = (byte*) ((byte*) valuesColumn.PtrRead + (startIndex + count)) + len - 1;
            long* oidsDest = (long*) oidsColumn.PtrRead + startIndex + count + len - 1;

            while (valuesDest > valuesIn1 && (valuesIn1 >= vP || values >= vD) && !_cancelled)
            {
                if (values < vD || (valuesIn1 >= vP && *valuesIn1 > *values))
                {
                    *valuesDest-- = *valuesIn1--;
                    *oidsDest-- = *oidsIn1--;
                    if (compoundExists)
                    {
                        for (int i = 0; i < compoundP.Length; i++)
                        {
                            if (typesIn[i] == typeof(long))
                                *(long*)compoundD[i] = *(long*) compoundP[i];
                            else if (typesIn[i] == typeof(int))
                                *(int*)compoundD[i] = *(int*) compoundP[i];
                            else if (typesIn[i] == typeof(short))
                                *(short*)compoundD[i] = *(short*) compoundP[i];
                            else if (typesIn[i] == typeof(sbyte))
                                *(sbyte*)compoundD[i] = *(sbyte*) compoundP[i];
                            else if (typesIn[i] == typeof(byte))
                                *(byte*)compoundD[i] = *(byte*) compoundP[i];
                            else if (typesIn[i] == typeof(char))
                                *(char*)compoundD[i] = *(char*) compoundP[i];
                            else if (typesIn[i] == typeof(double))
                                *(double*)compoundD[i] = *(double*) compoundP[i];
                            else if (typesIn[i] == typeof(float))
                                *(float*)compoundD[i] = *(float*) compoundP[i];
                            else if (typesIn[i] == typeof(decimal))
                                *(decimal*)compoundD[i] = *(decimal*) compoundP[i];

                            compoundP[i] -= lengthsIn[i];
                            compoundD[i] -= lengthsIn[i];
                        }
                    }
                }
                else
                {
                    *valuesDest-- = *values--;
                    *oidsDest-- = *oids--;
                    if (compoundExists)
                    {
                        for (int i = 0; i < compoundP.Length; i++)
                        {
                            if (typesIn[i] == typeof(long))
                                *(long*)compoundD[i] = compoundNew[j][i].longValue;
                            else if (typesIn[i] == typeof(int))
                                *(int*)compoundD[i] = compoundNew[j][i].intValue;
                            else if (typesIn[i] == typeof(short))
                                *(short*)compoundD[i] = compoundNew[j][i].shortValue;
                            else if (typesIn[i] == typeof(sbyte))
                                *(sbyte*)compoundD[i] = compoundNew[j][i].sbyteValue;
                            else if (typesIn[i] == typeof(byte))
                                *(byte*)compoundD[i] = compoundNew[j][i].byteValue;
                            else if (typesIn[i] == typeof(char))
                                *(char*)compoundD[i] = compoundNew[j][i].charValue;
                            else if (typesIn[i] == typeof(double))
                                *(double*)compoundD[i] = compoundNew[j][i].doubleValue;
                            else if (typesIn[i] == typeof(float))
                                *(float*)compoundD[i] = compoundNew[j][i].floatValue;
                            else if (typesIn[i] == typeof(decimal))
                                *(decimal*)compoundD[i] = compoundNew[j][i].decimalValue;

                            compoundD[i] -= lengthsIn[i];
                        }

                        j--;
                    }
                }
            }
        }
#endif

        /// <summary>
        /// Same count as the long find, for char.
        /// </summary>
#if REPEATED_MEMBER
        private int find(char[] a, int i, char x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
                j--;

            return i - j;
        }
#endif

        /// <summary>
        /// Same backward merge as the long version, for char values at 2 bytes each.
        /// </summary>
#if REPEATED_MEMBER
        private unsafe void Merge(ColumnImpl valuesColumn, ColumnImpl oidsColumn, MultiColumn compoundColumn, long startIndex, long count, char* values, long* oids, any[][] compoundNew, int len)
        {
            char* vP = (char*) ((byte*) valuesColumn.PtrRead + (startIndex * 2));
            char* vD = values;
            values += len - 1;
            oids += len - 1;

            bool compoundExists = compoundColumn.Columns.Length > 0;
            byte*[] compoundP = new byte*[compoundColumn.Columns.Length];
            byte*[] compoundD = new byte*[compoundColumn.Columns.Length];
            int[] lengthsIn = new int[compoundP.Length];
            Type[] typesIn = new Type[compoundP.Length];
            int j = len - 1;
            for (int i = 0; i < compoundP.Length; i++)
            {
                compoundP[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count - 1) * compoundColumn.Columns[i].ItemSize;
                compoundD[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count + len - 1) * compoundColumn.Columns[i].ItemSize;
                lengthsIn[i] = compoundColumn.Columns[i].ItemSize;
                typesIn[i] = compoundColumn.Columns[i].Type;
            }

            char* valuesIn1 = (char*) ((byte*) (valuesColumn.PtrRead + ((startIndex + count) * 2)) - 2);
            long* oidsIn1 = (long*) ((byte*) (oidsColumn.PtrRead + (startIndex + count) * 8) - 8);

            char* valuesDest = (char*) ((byte*) valuesColumn.PtrRead + (startIndex + count) * 2) + len - 1;
            long* oidsDest = (long*) oidsColumn.PtrRead + startIndex + count + len - 1;

            while (valuesDest > valuesIn1 && (valuesIn1 >= vP || values >= vD) && !_cancelled)
            {
                if (values < vD || (valuesIn1 >= vP && *valuesIn1 > *values))
                {
                    *valuesDest-- = *valuesIn1--;
                    *oidsDest-- = *oidsIn1--;
                    if (compoundExists)
                    {
                        for (int i = 0; i < compoundP.Length; i++)
                        {
                            if (typesIn[i] == typeof(long))
                                *(long*)compoundD[i] = *(long*) compoundP[i];
                            else if (typesIn[i] == typeof(int))
                                *(int*)compoundD[i] = *(int*) compoundP[i];
                            else if (typesIn[i] == typeof(short))
                                *(short*)compoundD[i] = *(short*) compoundP[i];
                            else if (typesIn[i] == typeof(sbyte))
                                *(sbyte*)compoundD[i] = *(sbyte*) compoundP[i];
                            else if (typesIn[i] == typeof(byte))
                                *(byte*)compoundD[i] = *(byte*) compoundP[i];
                            else if (typesIn[i] == typeof(char))
                                *(char*)compoundD[i] = *(char*) compoundP[i];
                            else if (typesIn[i] == typeof(double))
                                *(double*)compoundD[i] = *(double*) compoundP[i];
                            else if (typesIn[i] == typeof(float))
                                *(float*)compoundD[i] = *(float*) compoundP[i];
                            else if (typesIn[i] == typeof(decimal))
                                *(decimal*)compoundD[i] = *(decimal*) compoundP[i];

                            compoundP[i] -= lengthsIn[i];
                            compoundD[i] -= lengthsIn[i];
                        }
                    }
                }
                else
                {
                    *valuesDest-- = *values--;
                    *oidsDest-- = *oids--;
                    if (compoundExists)
                    {
                        for (int i = 0; i < compoundP.Length; i++)
                        {
                            if (typesIn[i] == typeof(long))
                                *(long*)compoundD[i] = compoundNew[j][i].longValue;
                            else if (typesIn[i] == typeof(int))
                                *(int*)compoundD[i] = compoundNew[j][i].intValue;
                            else if (typesIn[i] == typeof(short))
                                *(short*)compoundD[i] = compoundNew[j][i].shortValue;
                            else if (typesIn[i] == typeof(sbyte))
                                *(sbyte*)compoundD[i] = compoundNew[j][i].sbyteValue;
                            else if (typesIn[i] == typeof(byte))
                                *(byte*)compoundD[i] = compoundNew[j][i].byteValue;
                            else if (typesIn[i] == typeof(char))
                                *(char*)compoundD[i] = compoundNew[j][i].charValue;
                            else if (typesIn[i] == typeof(double))
                                *(double*)compoundD[i] = compoundNew[j][i].doubleValue;
                            else if (typesIn[i] == typeof(float))
                                *(float*)compoundD[i] = compoundNew[j][i].floatValue;
                            else if (typesIn[i] == typeof(decimal))
                                *(decimal*)compoundD[i] = compoundNew[j][i].decimalValue;

                            compoundD[i] -= lengthsIn[i];
                        }

                        j--;
                    }
                }
            }
        }
#endif

        /// <summary>
        /// Same count as the long find, for double.
        /// </summary>
#if REPEATED_MEMBER
        private int find(double[] a, int i, double x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
                j--;

            return i - j;
        }
#endif

        /// <summary>
        /// Same backward merge as the long version, for double values.
        /// </summary>
#if REPEATED_MEMBER
        private unsafe void Merge(ColumnImpl valuesColumn, ColumnImpl oidsColumn, MultiColumn compoundColumn, long startIndex, long count, double* values, long* oids, any[][] compoundNew, int len)
        {
            double* vP = (double*) ((byte*) valuesColumn.PtrRead + (startIndex * 8));
            double* vD = values;
            values += len - 1;
            oids += len - 1;

            bool compoundExists = compoundColumn.Columns.Length > 0;
            byte*[] compoundP = new byte*[compoundColumn.Columns.Length];
            byte*[] compoundD = new byte*[compoundColumn.Columns.Length];
            int[] lengthsIn = new int[compoundP.Length];
            Type[] typesIn = new Type[compoundP.Length];
            int j = len - 1;
            for (int i = 0; i < compoundP.Length; i++)
            {
                compoundP[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count - 1) * compoundColumn.Columns[i].ItemSize;
                compoundD[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count + len - 1) * compoundColumn.Columns[i].ItemSize;
                lengthsIn[i] = compoundColumn.Columns[i].ItemSize;
                typesIn[i] = compoundColumn.Columns[i].Type;
            }

            double* valuesIn1 = (double*) ((byte*) (valuesColumn.PtrRead + ((startIndex + count) * 8)) - 8);
            long* oidsIn1 = (long*) ((byte*) (oidsColumn.PtrRead + (startIndex + count) * 8) - 8);

            double* valuesDest = (double*) valuesColumn.PtrRead + startIndex + count + len - 1;
            long* oidsDest = (long*) oidsColumn.PtrRead + startIndex + count + len - 1;

            while (valuesDest > valuesIn1 && (valuesIn1 >= vP || values >= vD) && !_cancelled)
            {
                if (values < vD || (valuesIn1 >= vP && *valuesIn1 > *values))
                {
                    *valuesDest-- = *valuesIn1--;
                    *oidsDest-- = *oidsIn1--;
                    if (compoundExists)
                    {
                        for (int i = 0; i < compoundP.Length; i++)
                        {
                            if (typesIn[i] == typeof(long))
                                *(long*)compoundD[i] = *(long*) compoundP[i];
                            else if (typesIn[i] == typeof(int))
                                *(int*)compoundD[i] = *(int*) compoundP[i];
                            else if (typesIn[i] == typeof(short))
                                *(short*)compoundD[i] = *(short*) compoundP[i];
                            else if (typesIn[i] == typeof(sbyte))
                                *(sbyte*)compoundD[i] = *(sbyte*) compoundP[i];
                            else if (typesIn[i] == typeof(byte))
                                *(byte*)compoundD[i] = *(byte*) compoundP[i];
                            else if (typesIn[i] == typeof(char))
                                *(char*)compoundD[i] = *(char*) compoundP[i];
                            else if (typesIn[i] == typeof(double))
                                *(double*)compoundD[i] = *(double*) compoundP[i];
                            else if (typesIn[i] == typeof(float))
                                *(float*)compoundD[i] = *(float*) compoundP[i];
                            else if (typesIn[i] == typeof(decimal))
                                *(decimal*)compoundD[i] = *(decimal*) compoundP[i];

                            compoundP[i] -= lengthsIn[i];
                            compoundD[i] -= lengthsIn[i];
                        }
                    }
                }
                else
                {
                    *valuesDest-- = *values--;
                    *oidsDest-- = *oids--;
                    if (compoundExists)
                    {
                        for (int i = 0; i < compoundP.Length; i++)
                        {
                            if (typesIn[i] == typeof(long))
                                *(long*)compoundD[i] = compoundNew[j][i].longValue;
                            else if (typesIn[i] == typeof(int))
                                *(int*)compoundD[i] = compoundNew[j][i].intValue;
                            else if (typesIn[i] == typeof(short))
                                *(short*)compoundD[i] = compoundNew[j][i].shortValue;
                            else if (typesIn[i] == typeof(sbyte))
                                *(sbyte*)compoundD[i] = compoundNew[j][i].sbyteValue;
                            else if (typesIn[i] == typeof(byte))
                                *(byte*)compoundD[i] = compoundNew[j][i].byteValue;
                            else if (typesIn[i] == typeof(char))
                                *(char*)compoundD[i] = compoundNew[j][i].charValue;
                            else if (typesIn[i] == typeof(double))
                                *(double*)compoundD[i] = compoundNew[j][i].doubleValue;
                            else if (typesIn[i] == typeof(float))
                                *(float*)compoundD[i] = compoundNew[j][i].floatValue;
                            else if (typesIn[i] == typeof(decimal))
                                *(decimal*)compoundD[i] = compoundNew[j][i].decimalValue;

                            compoundD[i] -= lengthsIn[i];
                        }

                        j--;
                    }
                }
            }
        }
#endif

        /// <summary>
        /// Same count as the long find, for float.
        /// </summary>
#if REPEATED_MEMBER
        private int find(float[] a, int i, float x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
                j--;

            return i - j;
        }
#endif

        /// <summary>
        /// Same backward merge as the long version, for float values.
        /// </summary>
#if REPEATED_MEMBER
        private unsafe void Merge(ColumnImpl valuesColumn, ColumnImpl oidsColumn, MultiColumn compoundColumn, long startIndex, long count, float* values, long* oids, any[][] compoundNew, int len)
        {
            float* vP = (float*) ((byte*) valuesColumn.PtrRead + (startIndex * 4));
            float* vD = values;
            values += len - 1;
            oids += len - 1;

            bool compoundExists = compoundColumn.Columns.Length > 0;
            byte*[] compoundP = new byte*[compoundColumn.Columns.Length];
            byte*[] compoundD = new byte*[compoundColumn.Columns.Length];
            int[] lengthsIn = new int[compoundP.Length];
            Type[] typesIn = new Type[compoundP.Length];
            int j = len - 1;
            for (int i = 0; i < compoundP.Length; i++)
            {
                compoundP[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count - 1) * compoundColumn.Columns[i].ItemSize;
                compoundD[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count + len - 1) * compoundColumn.Columns[i].ItemSize;
                lengthsIn[i] = compoundColumn.Columns[i].ItemSize;
                typesIn[i] = compoundColumn.Columns[i].Type;
            }

            float* valuesIn1 = (float*) ((byte*) (valuesColumn.PtrRead + ((startIndex + count) * 4)) - 4);
            long* oidsIn1 = (long*) ((byte*) (oidsColumn.PtrRead + (startIndex + count) * 8) - 8);

            float* valuesDest = (float*) valuesColumn.PtrRead + startIndex + count + len - 1;
            long* oidsDest = (long*) oidsColumn.PtrRead + startIndex + count + len - 1;

            while (valuesDest > valuesIn1 && (valuesIn1 >= vP || values >= vD) && !_cancelled)
            {
                if (values < vD || (valuesIn1 >= vP && *valuesIn1 > *values))
                {
                    *valuesDest-- = *valuesIn1--;
                    *oidsDest-- = *oidsIn1--;
                    if (compoundExists)
                    {
                        for (int i = 0; i < compoundP.Length; i++)
                        {
                            if (typesIn[i] == typeof(long))
                                *(long*)compoundD[i] = *(long*) compoundP[i];
                            else if (typesIn[i] == typeof(int))
                                *(int*)compoundD[i] = *(int*) compoundP[i];
                            else if (typesIn[i] == typeof(short))
                                *(short*)compoundD[i] = *(short*) compoundP[i];
                            else if (typesIn[i] == typeof(sbyte))
                                *(sbyte*)compoundD[i] = *(sbyte*) compoundP[i];
                            else if (typesIn[i] == typeof(byte))
                                *(byte*)compoundD[i] = *(byte*) compoundP[i];
                            else if (typesIn[i] == typeof(char))
                                *(char*)compoundD[i] = *(char*) compoundP[i];
                            else if (typesIn[i] == typeof(double))
                                *(double*)compoundD[i] = *(double*) compoundP[i];
                            else if (typesIn[i] == typeof(float))
                                *(float*)compoundD[i] = *(float*) compoundP[i];
                            else if (typesIn[i] == typeof(decimal))
                                *(decimal*)compoundD[i] = *(decimal*) compoundP[i];

                            compoundP[i] -= lengthsIn[i];
                            compoundD[i] -= lengthsIn[i];
                        }
                    }
                }
                else
                {
                    *valuesDest-- = *values--;
                    *oidsDest-- = *oids--;
                    if (compoundExists)
                    {
                        for (int i = 0; i < compoundP.Length; i++)
                        {
                            if (typesIn[i] == typeof(long))
                                *(long*)compoundD[i] = compoundNew[j][i].longValue;
                            else if (typesIn[i] == typeof(int))
                                *(int*)compoundD[i] = compoundNew[j][i].intValue;
                            else if (typesIn[i] == typeof(short))
                                *(short*)compoundD[i] = compoundNew[j][i].shortValue;
                            else if (typesIn[i] == typeof(sbyte))
                                *(sbyte*)compoundD[i] = compoundNew[j][i].sbyteValue;
                            else if (typesIn[i] == typeof(byte))
                                *(byte*)compoundD[i] = compoundNew[j][i].byteValue;
                            else if (typesIn[i] == typeof(char))
                                *(char*)compoundD[i] = compoundNew[j][i].charValue;
                            else if (typesIn[i] == typeof(double))
                                *(double*)compoundD[i] = compoundNew[j][i].doubleValue;
                            else if (typesIn[i] == typeof(float))
                                *(float*)compoundD[i] = compoundNew[j][i].floatValue;
                            else if (typesIn[i] == typeof(decimal))
                                *(decimal*)compoundD[i] = compoundNew[j][i].decimalValue;

                            compoundD[i] -= lengthsIn[i];
                        }

                        j--;
                    }
                }
            }
        }
#endif

        /// <summary>
        /// Same count as the long find, for decimal.
        /// </summary>
#if REPEATED_MEMBER
        private int find(decimal[] a, int i, decimal x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
                j--;

            return i - j;
        }
#endif

        /// <summary>
        /// Same backward merge as the long version, for decimal values at 16 bytes each.
        /// </summary>
#if REPEATED_MEMBER
        private unsafe void Merge(ColumnImpl valuesColumn, ColumnImpl oidsColumn, MultiColumn compoundColumn, long startIndex, long count, decimal* values, long* oids, any[][] compoundNew, int len)
        {
            decimal* vP = (decimal*) ((byte*) valuesColumn.PtrRead + (startIndex * 16));
            decimal* vD = values;
            values += len - 1;
            oids += len - 1;

            bool compoundExists = compoundColumn.Columns.Length > 0;
            byte*[] compoundP = new byte*[compoundColumn.Columns.Length];
            byte*[] compoundD = new byte*[compoundColumn.Columns.Length];
            int[] lengthsIn = new int[compoundP.Length];
            Type[] typesIn = new Type[compoundP.Length];
            int j = len - 1;
            for (int i = 0; i < compoundP.Length; i++)
            {
                compoundP[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count - 1) * compoundColumn.Columns[i].ItemSize;
                compoundD[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count + len - 1) * compoundColumn.Columns[i].ItemSize;
                lengthsIn[i] = compoundColumn.Columns[i].ItemSize;
                typesIn[i] = compoundColumn.Columns[i].Type;
            }

            decimal* valuesIn1 = (decimal*) ((byte*) (valuesColumn.PtrRead + ((startIndex + count) * 16)) - 16);
            long* oidsIn1 = (long*) ((byte*) (oidsColumn.PtrRead + (startIndex + count) * 8) - 8);

            decimal* valuesDest = (decimal*) ((byte*) valuesColumn.PtrRead + (startIndex + count) * 16) + len - 1;
            long* oidsDest = (long*) oidsColumn.PtrRead + startIndex + count + len - 1;

            while (valuesDest > valuesIn1 && (valuesIn1 >= vP || values >= vD) && !_cancelled)
            {
                if (values < vD || (valuesIn1 >= vP && *valuesIn1 > *values))
                {
                    *valuesDest-- = *valuesIn1--;
                    *oidsDest-- = *oidsIn1--;
                    if (compoundExists)
                    {
                        for (int i = 0; i < compoundP.Length; i++)
                        {
                            if (typesIn[i] == typeof(long))
                                *(long*)compoundD[i] = *(long*) compoundP[i];
                            else if (typesIn[i] == typeof(int))
                                *(int*)compoundD[i] = *(int*) compoundP[i];
                            else if (typesIn[i] == typeof(short))
                                *(short*)compoundD[i] = *(short*) compoundP[i];
                            else if (typesIn[i] == typeof(sbyte))
                                *(sbyte*)compoundD[i] = *(sbyte*) compoundP[i];
                            else if (typesIn[i] == typeof(byte))
                                *(byte*)compoundD[i] = *(byte*) compoundP[i];
                            else if (typesIn[i] == typeof(char))
                                *(char*)compoundD[i] = *(char*) compoundP[i];
                            else if (typesIn[i] == typeof(double))
                                *(double*)compoundD[i] = *(double*) compoundP[i];
                            else if (typesIn[i] == typeof(float))
                                *(float*)compoundD[i] = *(float*) compoundP[i];
                            else if (typesIn[i] == typeof(decimal))
                                *(decimal*)compoundD[i] = *(decimal*) compoundP[i];

                            compoundP[i] -= lengthsIn[i];
                            compoundD[i] -= lengthsIn[i];
                        }
                    }
                }
                else
                {
                    *valuesDest-- = *values--;
                    *oidsDest-- = *oids--;
                    if (compoundExists)
                    {
                        for (int i = 0; i < compoundP.Length; i++)
                        {
                            if (typesIn[i] == typeof(long))
                                *(long*)compoundD[i] = compoundNew[j][i].longValue;
                            else if (typesIn[i] == typeof(int))
                                *(int*)compoundD[i] = compoundNew[j][i].intValue;
                            else if (typesIn[i] == typeof(short))
                                *(short*)compoundD[i] = compoundNew[j][i].shortValue;
                            else if (typesIn[i] == typeof(sbyte))
                                *(sbyte*)compoundD[i] = compoundNew[j][i].sbyteValue;
                            else if (typesIn[i] == typeof(byte))
                                *(byte*)compoundD[i] = compoundNew[j][i].byteValue;
                            else if (typesIn[i] == typeof(char))
                                *(char*)compoundD[i] = compoundNew[j][i].charValue;
                            else if (typesIn[i] == typeof(double))
                                *(double*)compoundD[i] = compoundNew[j][i].doubleValue;
                            else if (typesIn[i] == typeof(float))
                                *(float*)compoundD[i] = compoundNew[j][i].floatValue;
                            else if (typesIn[i] == typeof(decimal))
                                *(decimal*)compoundD[i] = compoundNew[j][i].decimalValue;

                            compoundD[i] -= lengthsIn[i];
                        }

                        j--;
                    }
                }
            }
        }
#endif

        /// <summary>
        /// Merges one sorted batch into the existing sorted multi-column values, working from the
        /// back. For example, with Count 4 and a batch of 2, slot 5 is filled first. Existing rows
        /// shift right by the number of new rows still unplaced. The count parameter is not read;
        /// the batch size is oids.Length.
        /// </summary>
#if REPEATED_MEMBER
        private unsafe void Merge(byte*[] values, long[] oids, long[] order, long count)
        {
            _values.BeginWrite();
            _oids.BeginWrite();

            // vP is the first existing row. Once comp1P[0] is below it, only batch rows remain.
            byte* vP = _values.Columns[0].PtrRead;

            // oidsI2 is the rank within the batch, counting down. order[oidsI2] maps it to the
            // row's offset in the source.
            int oidsI2 = oids.Length - 1;

            byte*[] comp1P = new byte*[_values.Columns.Length];
            for (int i = 0; i < comp1P.Length; i++)
                comp1P[i] = (byte*) _values.Columns[i].PtrRead + (_values.Count - 1) * lengths[i];
            
            long* oidsDest = (long*) ((byte*) _oids.PtrRead + _values.Count * 8 - 8);

            byte*[] comp2D = new byte*[_values.Columns.Length];
            for (int i = 0; i < comp2D.Length; i++)
                comp2D[i] = (byte*) _values.Columns[i].PtrRead + (_values.Count + oids.Length - 1) * lengths[i];

            long* oidsDest2 = (long*) ((byte*) _oids.PtrRead + _values.Count * 8) + oids.Length - 1;

            // Merging ends once every batch row is placed: the destination then meets the existing
            // cursor, and rows before it are already in position.
            while (comp2D[0] > comp1P[0] && (comp1P[0] >= vP || oidsI2 >= 0) && !_cancelled)
            {
                bool shouldContinue = false;
                if (comp1P[0] >= vP && oidsI2 >= 0)
                {
                    // Keys are compared column by column; the first column that differs decides.
                    // shouldContinue means the existing row is greater and moves next.
                    for (int i = 0; i < lengths.Length; i++)
                    {
                        if (types[i] == typeof(long))
                        {
                            long* v1 = (long*) comp1P[i], v2 = (long*) values[i] + order[oidsI2];
                            long a = *v1, b = *v2;
                            // For a string-backed column, the comparer's result is put into a and
                            // compared with 0, so the same tests serve both cases.
                            if (_comparers[i] != null)
                            {
                                a = _comparers[i].Compare(a, b);
                                b = 0;
                            }
                            if (a > b)
                            {
                                shouldContinue = true;
                                break;
                            }
                            if (a < b)
                            {
                                break;
                            }
                        }
                        else if (types[i] == typeof(int))
                        {
                            int* v1 = (int*) comp1P[i], v2 = (int*) values[i] + order[oidsI2];
                            int val = *v1, val2 = *v2;
                            if (val > val2)
                            {
                                shouldContinue = true;
                                break;
                            }
                            if (val < val2)
                            {
                                break;
                            }
                        }
                        else if (types[i] == typeof(short))
                        {
                            short* v1 = (short*) comp1P[i],
                                v2 = (short*) values[i] + order[oidsI2];
                            short val = *v1, val2 = *v2;
                            if (val > val2)
                            {
                                shouldContinue = true;
                                break;
                            }
                            if (val < val2)
                            {
                                break;
                            }
                        }
                        else if (types[i] == typeof(sbyte))
                        {
                            sbyte* v1 = (sbyte*) comp1P[i],
                                v2 = (sbyte*) values[i] + order[oidsI2];
                            sbyte val = *v1, val2 = *v2;
                            if (val > val2)
                            {
                                shouldContinue = true;
                                break;
                            }
                            if (val < val2)
                            {
                                break;
                            }
                        }
                        else if (types[i] == typeof(byte))
                        {
                            byte* v1 = (byte*) comp1P[i],
                                v2 = (byte*) values[i] + order[oidsI2];
                            byte val = *v1, val2 = *v2;
                            if (val > val2)
                            {
                                shouldContinue = true;
                                break;
                            }
                            if (val < val2)
                            {
                                break;
                            }
                        }
                        else if (types[i] == typeof(char))
                        {
                            char* v1 = (char*) comp1P[i],
                                v2 = (char*) values[i] + order[oidsI2];
                            char val = *v1, val2 = *v2;
                            if (val > val2)
                            {
                                shouldContinue = true;
                                break;
                            }
                            if (val < val2)
                            {
                                break;
                            }
                        }
                        else if (types[i] == typeof(double))
                        {
                            double* v1 = (double*) comp1P[i],
                                v2 = (double*) values[i] + order[oidsI2];
                            double val = *v1, val2 = *v2;
                            if (val > val2)
                            {
                                shouldContinue = true;
                                break;
                            }
                            if (val < val2)
                            {
                                break;
                            }
                        }
                        else if (types[i] == typeof(float))
                        {
                            float* v1 = (float*) comp1P[i],
                                v2 = (float*) values[i] + order[oidsI2];
                            float val = *v1, val2 = *v2;
                            if (val > val2)
                            {
                                shouldContinue = true;
                                break;
                            }
                            if (val < val2)
                            {
                                break;
                            }
                        }
                        else if (types[i] == typeof(decimal))
                        {
                            decimal* v1 = (decimal*) comp1P[i],
                                v2 = (decimal*) values[i] + order[oidsI2];
                            decimal val = *v1, val2 = *v2;
                            if (val > val2)
                            {
                                shouldContinue = true;
                                break;
                            }
                            if (val < val2)
                            {
                                break;
                            }
                        }
                    }
                }

                // On a full tie, shouldContinue stays false and the batch row is written first,
                // landing after the equal existing row. Earlier rows stay ahead of later ones.
                if (oidsI2 < 0 || shouldContinue)
                {
                    for (int i = 0; i < lengths.Length; i++)
                    {
                        if (types[i] == typeof(long))
                            *(long*)comp2D[i] = *(long*) comp1P[i];
                        else if (types[i] == typeof(int))
                            *(int*)comp2D[i] = *(int*) comp1P[i];
                        else if (types[i] == typeof(short))
                            *(short*)comp2D[i] = *(short*) comp1P[i];
                        else if (types[i] == typeof(sbyte))
                            *(sbyte*)comp2D[i] = *(sbyte*) comp1P[i];
                        else if (types[i] == typeof(byte))
                            *(byte*)comp2D[i] = *(byte*) comp1P[i];
                        else if (types[i] == typeof(char))
                            *(char*)comp2D[i] = *(char*) comp1P[i];
                        else if (types[i] == typeof(double))
                            *(double*)comp2D[i] = *(double*) comp1P[i];
                        else if (types[i] == typeof(float))
                            *(float*)comp2D[i] = *(float*) comp1P[i];
                        else if (types[i] == typeof(decimal))
                            *(decimal*)comp2D[i] = *(decimal*) comp1P[i];

                        comp1P[i] -= lengths[i];
                        comp2D[i] -= lengths[i];
                    }

                    *oidsDest2-- = *oidsDest--;
                }
                else
                {
                    for (int i = 0; i < lengths.Length; i++)
                    {
                        if (types[i] == typeof(long))
                            *(long*)comp2D[i] = *(long*) ((long*) values[i] + order[oidsI2]);
                        else if (types[i] == typeof(int))
                            *(int*)comp2D[i] = *(int*) ((int*) values[i] + order[oidsI2]);
                        else if (types[i] == typeof(short))
                            *(short*)comp2D[i] = *(short*) ((short*) values[i] + order[oidsI2]);
                        else if (types[i] == typeof(sbyte))
                            *(sbyte*)comp2D[i] = *(sbyte*) ((sbyte*) values[i] + order[oidsI2]);
                        else if (types[i] == typeof(byte))
                            *(byte*)comp2D[i] = *(byte*) ((byte*) values[i] + order[oidsI2]);
                        else if (types[i] == typeof(char))
                            *(char*)comp2D[i] = *(char*) ((char*) values[i] + order[oidsI2]);
                        else if (types[i] == typeof(double))
                            *(double*)comp2D[i] = *(double*) ((double*) values[i] + order[oidsI2]);
                        else if (types[i] == typeof(float))
                            *(float*)comp2D[i] = *(float*) ((float*) values[i] + order[oidsI2]);
                        else if (types[i] == typeof(decimal))
                            *(decimal*)comp2D[i] = *(decimal*) ((decimal*) values[i] + order[oidsI2]);
                        
                        comp2D[i] -= lengths[i];
                    }

                    *oidsDest2-- = oids[order[oidsI2--]];
                }
            }

            // Counts are raised only after all rows are written, so the new size covers every
            // merged row.
            for (int i = 0; i < lengths.Length; i++)
                _values.Columns[i].Count += oids.Length;
            _oids.Count += oids.Length;
            _values.EndWrite();
            _oids.EndWrite();
        }
#endif
    }
}
