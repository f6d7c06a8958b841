/*
 * Builds and updates a sorted index over the columns of a MultiColumn. For each indexed row it
 * stores the row number in an oids column and copies of the key values in parallel values columns,
 * and it registers both in the column metadata so Load can find them again. Exec either builds the
 * index from empty or, when rows are already indexed, sorts the new rows in chunks and merges each
 * chunk back-to-front into the existing arrays. A full build sorts one key column at a time within
 * groups of rows that are equal on the earlier columns, and it can start from an existing base
 * index. The typed Merge overloads merge one sorted key column and move any trailing columns with
 * it; the byte*[] Merge compares whole rows. Exec holds the instance lock and the column locks
 * while it reads and writes shared fields such as _values, _oids, _currentValues, _comparers,
 * _currentColumnIndex, lengths and types.
 */
namespace C1.DataEngine {
    using System;
    using System.Collections.Generic;

    internal partial class Index2 : BaseIndex2 {

        /// <summary>
        /// Attaches any stored index columns through Load, then prepares per-column type,
        /// string-column and comparer slots. The index itself is not computed here; that happens in
        /// Exec.
        /// </summary>
        public Index2(MultiColumn column) {
            // -1 means no column pass is running. Exec sets it before each per-column pass, and
            // the long Merge uses it to pick the comparer slot for the column being merged.
            _currentColumnIndex = -1;
            _name = column.FullName;
			_column = column;
            // Load reads only _column and its metadata, so it can run before the arrays below
            // exist.
            Load();

            // Element type of each key column, in index column order. process writes the same
            // values into it again before sorting a chunk.
            types = new Type[_column.Columns.Length];
            _stringColumns = new StringColumn[_column.Columns.Length];
            // One slot per key column. Slots stay null until Exec creates comparers for
            // string-backed columns, and they are set back to null when Exec finishes. A null slot
            // means the raw numeric value decides the order.
            _comparers = new StringIndexComparer[_stringColumns.Length];
            for (int i = 0; i < types.Length; i++) {
                types[i] = _column.Columns[i].Type;
                // The as cast gives null for any source that is not a StringColumn, so only
                // string-backed columns get a non-null entry.
                _stringColumns[i] = _column.Columns[i].Source as StringColumn;
                if (_stringColumns[i] != null)
                {
                    // Set if at least one key column is string-backed. Exec checks it before it
                    // creates or releases comparers, and the long Merge checks it before it uses a
                    // comparer.
                    _useAlphabeticalSort = true;
                }
            }
            // AnyComparer is given the same _comparers array object that Exec fills and clears
            // later. It is not given a snapshot of the current entries.
            _comparer = new AnyComparer(_column.Columns, _comparers);
        }

        /// <summary>
        /// Reconnects to index columns already registered in the metadata, keyed by this index's
        /// column names. When no oids column is registered, _values is not touched, which leaves it
        /// null on first use and tells Exec to create fresh storage.
        /// </summary>
        internal override void Load() {
			try {
				// The key columns stay locked during every metadata lookup. The finally block
				// releases them even if a lookup throws.
				Locker.LockColumns(_column.Columns);
				// An index with no columns skips the lookup, and _oids stays null.
				_oids = _column.Columns.Length > 0 ? _column.Meta.Find("IndexOids", Utils.GetColumnNames(_column), false) : null;
				String[] columnNames = Utils.GetColumnNames(_column);

				// Values columns are looked up only when an oids column exists, because the two
				// are created and registered together.
				if (_oids != null) {
					ColumnImpl[] columns = new ColumnImpl[_column.Columns.Length];
					// Key layout for a values column: slot 0 holds that column's full name, and
					// the following slots hold every name from Utils.GetColumnNames. Slot 0 is
					// overwritten for each column in turn.
					String[] names = new String[columnNames.Length + 1];
					columnNames.CopyTo(names, 1);
					for (int i = 0; i < _column.Columns.Length; i++) {
						// A single-column index searches with a one-element key holding only the
						// column's full name, instead of the two-part layout.
						if (_column.Columns.Length == 1) {
							names = new String[] { _column.Columns[i].FullName };
						} else {
							names[0] = _column.Columns[i].FullName;
						}
                    
						// The lookup with false is tried first. Only when it returns null is the
						// lookup with true used.
						columns[i] = _column.Meta.Find("IndexValues", names, false);
						if (columns[i] == null) {
							// The fallback result is registered with AddVirtual under a generated
							// name. It keeps the same table, file name, kind, key names, display
							// type name and source info.
							columns[i] = _column.Meta.Find("IndexValues", names, true);

							_column.Meta.AddVirtual(ColumnImpl.GenerateName(), columns[i].Table, columns[i].Filename, "IndexValues", names, "", columns[i].DisplayType.FullName, columns[i].Info.Source);
						}
					}
                
					// Once loaded, _currentValues is the full values set, which means no
					// per-column pass is in progress.
					_values = new MultiColumn(columns);
					_currentValues = _values;
				}
				// A stored Grouping entry for these columns is remembered so Exec can rebuild it
				// with CreateGrouping after the index changes.
				_groups = _column.Columns.Length > 0 ? _column.Meta.Find("Grouping", columnNames, false) : null;
			}
			finally {
				// Runs on every path out of the try block, so the key columns are never left
				// locked by Load.
				Locker.UnlockColumns(_column.Columns);
			}
        }

        /// <summary>
        /// Always false for this type.
        /// </summary>
        public bool ReadOnly {
            get { return false; }
        }


        /// <summary>
        /// The source MultiColumn whose rows this index orders.
        /// </summary>
        internal MultiColumn Column {
            get { return _column; }
        }

        /// <summary>
        /// Indexes every row that is not yet indexed. lock(this) is reentrant, so the nested lock
        /// taken in Exec(long) does not block this thread.
        /// </summary>
        public override void Exec() {
            lock (this) {
                Exec(_column.UnindexedValues);
            }
        }

        /// <summary>
        /// Indexes up to count pending rows. It first makes sure index storage exists, either
        /// loaded or newly created. It then takes the incremental path (chunk sort plus merge) when
        /// rows are already indexed, or the full-build path (column-by-column sort) when the index
        /// is empty. At the end it restores _currentValues and rebuilds the stored grouping.
        /// </summary>
        public override void Exec(long count) {
            lock (this) {
                Log.StartOperation(this);
                // Clears a cancel request left from an earlier run. The chunk loop in process and
                // every Merge loop stop as soon as _cancelled is true.
                _cancelled = false;

                //locate index column if we can
                _baseCol = Find.BaseColumnForIndex(_column);
                // A base index seeds only the values created below, and only when it has rows.
                if (_baseCol != null && (_values != null || _baseCol.Index.Count == 0))
                {
                    // Clearing _baseCol also keeps the base index's columns out of the set that
                    // GetColumnsForLock returns.
                    _baseCol = null;
                }

                // Number of leading key columns taken from the base index. They are treated as
                // matching the first baseCols columns of this index, in order. For example, a base
                // index on A under an index on (A, B, C) gives 1, so only B and C are sorted here.
                int baseCols = _baseCol == null ? 0 : _baseCol.Columns.Length;

                // Storage is created only when neither construction nor this call's Load found
                // registered index columns.
                if (_values == null) {
                    try {
                        Locker.LockColumns(_column.Columns);
						// Load runs again inside the column lock before anything is created, so
						// entries registered since construction are reused and not registered a
						// second time.
						Load();
                        if (_values == null) {
                            string[] columnNames = Utils.GetColumnNames(_column);

                            // A table name is passed only for the Results, IndexAndJoin and Index
                            // keep-file modes, and it is the first key column's table. Every other
                            // mode passes null.
                            string table = _column.Meta.KeepFiles == KeepFileType.Results || _column.Meta.KeepFiles == KeepFileType.IndexAndJoin || _column.Meta.KeepFiles == KeepFileType.Index ? _column.Columns[0].Table : null;
                            // One 8-byte long per source row. A 1,000-row source gives an initial
                            // size of 8,000 bytes.
                            _oids = ColumnImpl.Get(_column.Meta, null, typeof(long), table, _column.Count * 8, null);
                            // Registered under "IndexOids" with the plain column names, which is
                            // the key Load searches for.
                            _column.Meta.Add(_oids, "IndexOids", columnNames, "", "");

                            ColumnImpl[] columns = new ColumnImpl[_column.Columns.Length];
                            for (int i = 0; i < _column.Columns.Length; i++) {
                                var c = _column.Columns[i];
                                // Each values column takes the display type, capacity and source
                                // of its key column. AllowNull and NullValue are copied too, so
                                // nulls in the copy are marked the same way.
                                columns[i] = ColumnImpl.Get(_column.Meta, null, _column.Columns[i].DisplayType, table, c.Capacity, _column.Columns[i].Source);
                                columns[i].AllowNull = _column.Columns[i].AllowNull;
                                columns[i].NullValue = _column.Columns[i].NullValue;

                                // Leading columns covered by the base index are filled from its
                                // already sorted values, so the full-build path does not sort them
                                // again.
                                if (i < baseCols) {
                                    _baseCol.Index.Values.Columns[i].CopyTo(columns[i]);
                                }
                                // Registered with the two-part key layout: this column's full name
                                // first, then all index column names.
                                String[] names = new String[columnNames.Length + 1];
                                columnNames.CopyTo(names, 1);
                                names[0] = _column.Columns[i].FullName;
                                _column.Meta.Add(columns[i], "IndexValues", names, "", _column.Columns[i].Info.Source);
                            }
                            _values = new MultiColumn(columns);
                        }
                    }
                    finally {
                        Locker.UnlockColumns(_column.Columns);
                    }
                }

                try {
                    // Locks the source, values and oids columns, plus the base index columns when
                    // one is in use. The finally block below unlocks the same set.
                    LockColumns();
                    // Both are sized in bytes for every source row before any merge writes past
                    // the current end. With 1,500 rows, _oids becomes 12,000 bytes and an int
                    // values column becomes 6,000 bytes.
                    _oids.Resize(_column.Count * 8);
                    for (int i = 0; i < _column.Columns.Length; i++) {
                        _values.Columns[i].Resize(_column.Count * _values.Columns[i].ItemSize);
                    }
                    // Never more rows than are pending. Calling with count 5,000 when 300 rows are
                    // unindexed processes 300.
                    long total = Math.Min(count, _column.UnindexedValues);

                    // Rows already in the index. This is also the position of the first unindexed
                    // source row and where merging starts.
                    long index = _values.Count;
                    // Nothing is pending, so the current values are restored and the method
                    // returns. Because this return skips the EndOperation call at the bottom, it
                    // is logged here; the finally block still unlocks.
                    if (_column.UnindexedValues == 0) {
                        _currentValues = _values;
                        Log.EndOperation(this);
                        return;
                    }

                    // During a full build, _currentValues grows by one column per pass, starting
                    // from null or from the base-seeded columns.
                    _currentValues = null;
                    // String comparers exist only while this run is active. BeginRead happens
                    // before each comparer is created, and the matching EndRead and null reset
                    // happen after sorting.
                    if (_useAlphabeticalSort && _stringColumns != null)
                    {
                        for (int i = 0; i < _stringColumns.Length; i++)
                        {
                            if (_stringColumns[i] != null)
                            {
                                _stringColumns[i].BeginRead();
                                // The comparer receives the string column and that key column's
                                // null settings, with the null value read as a long.
                                _comparers[i] = new StringIndexComparer(_stringColumns[i], _column.Columns[i].AllowNull, _column.Columns[i].NullValue.longValue);
                            }
                        }
                    }

                    // Non-empty index: sort the new rows and merge them in. Empty index: full
                    // column-by-column build.
                    if (_values.Count > 0) {
                        // Chunk size is capped at 10,000,000 rows. A total of 25,000,000 runs as
                        // chunks of 10,000,000, 10,000,000 and 5,000; a total of 300 runs as one
                        // chunk of 300.
                        var bufIndex = (int)Math.Min(total, 10000000L);
                        // One any[] per chunk row, each with one slot per key column. process
                        // reallocates this array when the last chunk is shorter.
                        any[][] bufIndexV = new any[bufIndex][];
                        for (int j = 0; j < bufIndex; j++) {
                            bufIndexV[j] = new any[_column.Columns.Length];
                        }
                        // Merging compares against every key column at once, so the full values
                        // set must be current before process runs.
                        _currentValues = _values;

                        process(total, index, bufIndexV);
                    }
                    else {
                        // tempCol holds the columns still to be sorted. It shrinks by one column
                        // per pass below.
                        MultiColumn tempCol = _values;
                        // Every row starts in a single group, so the first column pass sorts the
                        // whole table.
                        ColumnImpl groups = Utils.CreateOneGroup(_column.Meta, _column.Count);
                        
                        if (_baseCol != null) {
                            // true when the base index covers exactly one column. In that case the
                            // base column's own index can seed projections and grouping when it
                            // has values.
                            bool isFirst = baseCols == 1;
                            //make the starting index based only on first base column
                            for (int i = baseCols; i < _column.Columns.Length; i++) {
                                // Reuses an existing projection of column i over the base index's
                                // value names when the metadata has one.
                                ColumnImpl c = Find.Projection(Utils.GetColumnNames(_baseCol.Index.Values), _column.Columns[i]);
                                if (c != null) {
                                    c.CopyTo(_values.Columns[i]);
                                }
                                else {
                                    // Otherwise a projection is computed now, targeting the values
                                    // column's name. Its result is not copied here.
                                    c = (isFirst && _baseCol.Columns[0].Index.Values != null ? 
                                        new Projection(_baseCol.Columns[0].Index, _column.Columns[i], _values.Columns[i].Name, true) :
                                        new Projection(_baseCol.Index, _column.Columns[i], _values.Columns[i].Name, true)).Exec(null, null);
                                }
                            }

                            // The seeded order of rows comes from the base index.
                            _baseCol.Index.Oids.CopyTo(_oids);
                            // Groups rows that are equal on the base prefix, so the next sorted
                            // column is ordered only within each group.
                            Grouping ggc = isFirst && _baseCol.Columns[0].Index.Values != null ? 
                                new Grouping(_baseCol.Columns[0].Index, false) :
                                new Grouping(_baseCol.Index, ColumnImpl.GenerateName(), null, true);
                            // Grouping runs with no arguments, the same way it runs inside the
                            // pass loop below.
                            ggc.Exec(null, null);

                            // Groups from the base index replace the single all-rows group.
                            groups = ggc.Groups;
                        
                            // The base-seeded columns become the starting current key.
                            ColumnImpl[] cols = new ColumnImpl[baseCols];
                            Array.Copy(tempCol.Columns, 0, cols, 0, cols.Length);
                            _currentValues = new MultiColumn(cols);

                            // The remaining, unsorted columns become tempCol.
                            cols = new ColumnImpl[tempCol.Columns.Length - baseCols];
                            Array.Copy(tempCol.Columns, baseCols, cols, 0, cols.Length);
                            tempCol = new MultiColumn(cols);
                        }

                        // Each pass sorts one more column inside groups of rows that are equal on
                        // all earlier columns. For (A, B) with no base: pass 1 sorts A in one
                        // group; grouping on A then gives runs of equal A; pass 2 sorts B within
                        // each run.
                        while (tempCol.Columns.Length > 0) {
                            ColumnImpl oldCol = tempCol.Columns[0];
                            // The first pending column is removed. The rest are passed on as the
                            // compound columns that must move with it.
                            ColumnImpl[] cols = new ColumnImpl[tempCol.Columns.Length - 1];
                            Array.Copy(tempCol.Columns, 1, cols, 0, cols.Length);
                            tempCol = new MultiColumn(cols);

                            // The popped column is appended, so the current key grows by one
                            // column per pass.
                            cols = new ColumnImpl[_currentValues != null ? _currentValues.Columns.Length + 1 : 1];
                            if (_currentValues != null) {
                                Array.Copy(_currentValues.Columns, 0, cols, 0, cols.Length - 1);
                            }
                            cols[cols.Length - 1] = oldCol;
                            _currentValues = new MultiColumn(cols);

                            // Source reads stay open for the whole pass.
                            _column.BeginRead();
                            // Columns are appended in index order, so this position is also the
                            // column's position in _column.Columns. That is what makes the
                            // _comparers lookup in the long Merge pick the right slot.
                            _currentColumnIndex = _currentValues.Columns.Length - 1;
                            // Same 10,000,000-row cap as the incremental path.
                            var bufIndex = (int)Math.Min(total, 10000000L);
                            // Dispatches on the column's element type.
                            Exec(oldCol, tempCol, groups, total, index, bufIndex);
                            _column.EndRead();
                            // New groups are computed only when another column is still to be
                            // sorted. Grouping is built on this index, so it sees the key that
                            // _currentValues just grew to.
                            if (tempCol.Columns.Length > 0) {
                                Grouping gc = new Grouping(this, ColumnImpl.GenerateName(), null, true);
                                gc.Exec(null, null);
                                groups = gc.Groups;
                            }
    
                        }

                        // Closes the groups column that is current after the last pass.
                        if (groups != null) {
                            groups.Close();
                        }
                    }
                    // Releases the string reads opened before sorting and clears the comparer
                    // slots, which sends the next run back to numeric comparison until it creates
                    // new ones.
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

                    // Both paths end with the full values set current.
                    _currentValues = _values;
                    // Rebuilt only when Load found a stored Grouping for these columns.
                    if (_groups != null) {
                        CreateGrouping();
                    }
                }
                finally {
                    // Runs even when a merge or projection throws, releasing exactly the columns
                    // that LockColumns locked.
                    UnlockColumns();
                }
                // Reached only on the paths that did not return early.
                Log.EndOperation(this);
            }
        }

        // more efficient method for sorting and updating index
        unsafe private void process(long total, long index, any[][] bufIndexV) {
            // Processes the pending rows in chunks. For each chunk it fills an index permutation,
            // sorts the permutation through pointers into the source columns, records the chunk's
            // row numbers and merges the sorted chunk into _values and _oids. `index` starts at
            // the number of rows already indexed and advances by each chunk's size.
            Log.WriteLine("Updating...");

            // Records each source column's item size in the lengths field and its type in types.
            // The multi-column Merge reads both fields.
            ColumnImpl[] columns = new ColumnImpl[_column.Columns.Length];
            lengths = new int[_column.Columns.Length];
            for (int j = 0; j < lengths.Length; j++) {
                ColumnImpl c = _column.Columns[j];
                lengths[j] = c.ItemSize;
                types[j] = c.Type;
                columns[j] = c;
            }
            // Source reads stay open across every chunk, so the PtrRead addresses used below stay
            // usable.
            MultiColumn tCol = new MultiColumn(columns);
            tCol.BeginRead();
            // Matches the size of the incoming bufIndexV, so the first pass does not reallocate.
            var bufIndex = (int)Math.Min(total, 10000000L);
            // bufIndex0 holds the row numbers of the current chunk. bufOrder holds its sorted
            // permutation.
            long[] bufIndex0 = new long[bufIndex];
            long[] bufOrder = new long[bufIndex];

            // fixed pins bufOrder so its address can be given to Utils.sort. bufOrder is not
            // reallocated later; a shorter last chunk uses only its first entries.
            fixed (long* orderV = bufOrder) {
                byte*[] bufIndexP = new byte*[columns.Length];
                // Cancellation is checked between chunks, and the Merge loop also checks it.
                while (total > 0 && !_cancelled) {
                    bufIndex = (int)Math.Min(total, 10000000L);

                    // Reallocated only when the chunk size changes, which normally happens only on
                    // the last chunk. This keeps bufIndex0.Length equal to the chunk size, and
                    // Merge uses oids.Length as the chunk length.
                    if (bufIndex != bufIndexV.Length) {
                        bufIndexV = new any[bufIndex][];
                        for (int j = 0; j < bufIndex; j++) {
                            bufIndexV[j] = new any[columns.Length];
                        }
                        bufIndex0 = new long[bufIndex];
                    }
                    // Resets the permutation to 0, 1, ..., bufIndex-1 before every sort.
                    for (int k = 0; k < bufIndex; k++) {
                        bufOrder[k] = k;
                    }
                    for (int j = 0; j < bufIndexP.Length; j++) {
                        // Points at row `index` of column j. With 1,000 indexed rows and a 4-byte
                        // column, that is 4,000 bytes past the column start.
                        bufIndexP[j] = (byte*)columns[j].PtrRead + index * lengths[j];
                    }
                    // Sorts the inclusive range 0..bufIndex-1 of the order array using the column
                    // pointers, types and string comparers. Merge then reads chunk rows only
                    // through order[k], from last to first.
                    Utils.sort(bufIndexP, orderV, 0, bufIndex - 1, types, _comparers);
                    // Row numbers of the chunk. For index 1,000 and a chunk of 300 this gives
                    // 1,000..1,299, and index ends at 1,300, the first row of the next chunk.
                    long j2 = 0;
                    while (j2 < bufIndex) {
                        bufIndex0[j2] = index;
                        j2++;
                        index++;
                    }
                    // Merges this chunk's sorted rows after the existing index rows.
                    Merge(bufIndexP, bufIndex0, bufOrder, bufIndex);
                    total -= bufIndex;
                }
            }
            tCol.EndRead();
        }

        /// <summary>
        /// Every column Exec reads or writes while merging. Callers must have set _values and _oids
        /// first, because both are read here without a null check.
        /// </summary>
        protected virtual ColumnImpl[] GetColumnsForLock() {
            List<ColumnImpl> list = new List<ColumnImpl>();

            list.AddRange(_column.Columns);
            list.AddRange(_values.Columns);
            list.Add(_oids);

            // Base index columns are included only when _baseCol survived the check at the start
            // of Exec.
            if (_baseCol != null) {
                list.AddRange(_baseCol.Index.Values.Columns);
                list.Add(_baseCol.Index.Oids);
            }

            return list.ToArray();

        }

        /// <summary>
        /// Stores the exact array it locks, so UnlockColumns releases the same set.
        /// </summary>
        protected void LockColumns() {
            _lockColumns = GetColumnsForLock();
            Locker.LockColumns(_lockColumns);
        }

        /// <summary>
        /// Clears the stored set after unlocking.
        /// </summary>
        protected void UnlockColumns() {
            Locker.UnlockColumns(_lockColumns);
            _lockColumns = null;
        }    

        /// <summary>
        /// Chooses the process overload that matches the column's element type and passes a scratch
        /// array of that type with bufIndexLen entries. A column of any other type returns without
        /// doing anything.
        /// </summary>
        private void Exec(ColumnImpl valuesColumn, MultiColumn compoundColumn, ColumnImpl groups, long total, long index, int bufIndexLen) {
            if (valuesColumn.Type == typeof(long)) {
                process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new long[bufIndexLen]);
                return;
            }
            if (valuesColumn.Type == typeof(int)) {
                process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new int[bufIndexLen]);
                return;
            }
            if (valuesColumn.Type == typeof(short)) {
                process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new short[bufIndexLen]);
                return;
            }
            if (valuesColumn.Type == typeof(sbyte)) {
                process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new sbyte[bufIndexLen]);
                return;
            }
            if (valuesColumn.Type == typeof(byte)) {
                process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new byte[bufIndexLen]);
                return;
            }
            if (valuesColumn.Type == typeof(char)) {
                process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new char[bufIndexLen]);
                return;
            }
            if (valuesColumn.Type == typeof(double)) {
                process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new double[bufIndexLen]);
                return;
            }
            if (valuesColumn.Type == typeof(float)) {
                process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new float[bufIndexLen]);
                return;
            }
            if (valuesColumn.Type == typeof(decimal)) {
                process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new decimal[bufIndexLen]);
                return;
            }
        }

        /// <summary>
        /// Walks back from position i while elements are &gt;= x and returns how many it passed.
        /// For a = [1, 3, 5, 7], i = 3 and x = 4 the walk passes 7 and 5 and stops at 3, giving 2.
        /// It gives 0 when a[i] &lt; x, and i+1 when every element is &gt;= x.
        /// </summary>
        private int find(long[] a, int i, long x) {
            int j = i;
            while (j >= 0 && a[j] >= x) {
                j--;
            }
            return i - j;
        }

        /// <summary>
        /// Merges len new sorted values and their oids into the already sorted region [startIndex,
        /// startIndex+count) of one long column, producing [startIndex, startIndex+count+len). Work
        /// runs from the back so no slot is overwritten before it is read. The compound columns
        /// after the current key move in step: existing rows shift within their columns, and new
        /// rows are written from compoundNew.
        /// </summary>
        unsafe private void Merge(ColumnImpl valuesColumn, ColumnImpl oidsColumn, MultiColumn compoundColumn, long startIndex, long count, long* values, long* oids, any[][] compoundNew, int len) {
            // Start of the existing region, at 8 bytes per long. Once vFrom drops below it, no
            // existing values remain.
            long* v0 = (long*)((byte*)valuesColumn.PtrRead + (startIndex * 8));
            // v remembers the start of the new buffer. values and oids then move to their last
            // elements because the merge consumes from the end.
            long* v = values;
            values += len - 1;
            oids += len - 1;

            // With no trailing columns, only values and oids move.
            bool hasBaseCompoundColumns = compoundColumn.Columns.Length != 0;

            // compoundIndex is the read cursor for existing trailing values. compoundV is the
            // write cursor in the grown region.
            byte*[] compoundIndex = new byte*[compoundColumn.Columns.Length];
            byte*[] compoundV = new byte*[compoundColumn.Columns.Length];
            var lengths = new int[compoundIndex.Length];
            var types = new Type[compoundIndex.Length];

            // k walks the compoundNew rows backwards in step with the new values.
            int k = len - 1;
            for (int i = 0; i < compoundIndex.Length; i++) {
                // The read cursor starts at the last existing row (startIndex+count-1), and the
                // write cursor at the last slot of the grown region.
                compoundIndex[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count - 1) * compoundColumn.Columns[i].ItemSize;
                compoundV[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count + len - 1) * compoundColumn.Columns[i].ItemSize;
                lengths[i] = compoundColumn.Columns[i].ItemSize;
                types[i] = compoundColumn.Columns[i].Type;
            }

            // Read cursors point at the last existing value and oid. Write cursors point at the
            // last slot after growth. With startIndex 0, count 3 and len 2, reads start at slot 2
            // and writes at slot 4.
            var vFrom = (long*)((byte*)valuesColumn.PtrRead + (startIndex + count) * 8) - 1;
            var iFrom = (long*)((byte*)oidsColumn.PtrRead + (startIndex + count) * 8) - 1;
            var vTo = (long*)((byte*)valuesColumn.PtrRead + startIndex * 8 + count * 8) + len - 1;
            var iTo = (long*)((byte*)oidsColumn.PtrRead + startIndex * 8 + count * 8) + len - 1;
            // Null unless this column is string-backed. _currentColumnIndex must be set before the
            // call.
            var comparer = _comparers[_currentColumnIndex];
            // Only this long overload can compare through a comparer; every other overload
            // compares raw values.
            var stringMode = _useAlphabeticalSort && comparer != null;
            // Stops once the write cursor meets the read cursor, because the remaining existing
            // values are already in place. Merging [2, 5, 9] with new [4, 9] fills slots 4 to 1
            // with 9 (new), 9, 5 and 4, then stops with 2 untouched at slot 0.
            while (vTo > vFrom && ((vFrom >= v0 || values >= v) && !_cancelled)) {
                // The existing value moves only when it is strictly greater, so on a tie the new
                // value goes to the later slot and equal existing rows stay ahead of it.
                if (values < v || (vFrom >= v0 && ((!stringMode && *vFrom > *values) || (stringMode && comparer.Compare(*vFrom, *values) > 0)))) {
                    *vTo-- = *vFrom--;
                    *iTo-- = *iFrom--;

                    // compound columns
                    if (hasBaseCompoundColumns) {
                        // Moves each trailing column's existing value from its old row to the
                        // destination row, together with the key value.
                        for (int i = 0; i < compoundIndex.Length; i++) {
                            // char is copied as ushort, which has the same 2-byte size.
                            if (types[i] == typeof(long)) {
                                *(long*)compoundV[i] = *(long*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(int)) {
                                *(int*)compoundV[i] = *(int*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(short)) {
                                *(short*)compoundV[i] = *(short*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(sbyte)) {
                                *(sbyte*)compoundV[i] = *(sbyte*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(byte)) {
                                *(byte*)compoundV[i] = *(byte*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(char)) {
                                *(ushort*)compoundV[i] = *(ushort*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(double)) {
                                *(double*)compoundV[i] = *(double*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(float)) {
                                *(float*)compoundV[i] = *(float*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(decimal)) {
                                *(decimal*)compoundV[i] = *(decimal*)compoundIndex[i];
                            }

                            // Both cursors step back one item, because the source row was
                            // consumed.
                            compoundIndex[i] = compoundIndex[i] - lengths[i];
                            compoundV[i] = compoundV[i] - lengths[i];
                        }
                    }
                }
                else {
                    *vTo-- = *values--;
                    *iTo-- = *oids--;

                    // A new row's trailing values come from compoundNew[k], not from the columns.
                    if (hasBaseCompoundColumns) {
                        for (int i = 0; i < compoundIndex.Length; i++) {
                            if (types[i] == typeof(long)) {
                                *(long*)compoundV[i] = compoundNew[k][i].longValue;
                            }
                            else if (types[i] == typeof(int)) {
                                *(int*)compoundV[i] = compoundNew[k][i].intValue;
                            }
                            else if (types[i] == typeof(short)) {
                                *(short*)compoundV[i] = compoundNew[k][i].shortValue;
                            }
                            else if (types[i] == typeof(sbyte)) {
                                *(sbyte*)compoundV[i] = compoundNew[k][i].sbyteValue;
                            }
                            else if (types[i] == typeof(byte)) {
                                *(byte*)compoundV[i] = compoundNew[k][i].byteValue;
                            }
                            else if (types[i] == typeof(char)) {
                                *(char*)compoundV[i] = compoundNew[k][i].charValue;
                            }
                            else if (types[i] == typeof(double)) {
                                *(double*)compoundV[i] = compoundNew[k][i].doubleValue;
                            }
                            else if (types[i] == typeof(float)) {
                                *(float*)compoundV[i] = compoundNew[k][i].floatValue;
                            }
                            else if (types[i] == typeof(decimal)) {
                                *(decimal*)compoundV[i] = compoundNew[k][i].decimalValue;
                            }
                            // Only the write cursor moves, because existing trailing values were
                            // not consumed.
                            compoundV[i] = compoundV[i] - lengths[i];
                        }
                        // k decreases only when trailing columns exist, because nothing else reads
                        // it.
                        k--;
                    }
                }
            }
        }
        #region Specialized Merge functions (int, short, sbyte, byte, char, double, float, decimal)
        /// <summary>
        /// Same backward count as the long version, over int. For a = [2, 4, 4], i = 2 and x = 4 it
        /// returns 2.
        /// </summary>
        private int find(int[] a, int i, int x) {
            int j = i;
            while (j >= 0 && a[j] >= x) {
                j--;
            }
            return i - j;
        }

        /// <summary>
        /// Same back-to-front merge as the long overload for a 4-byte int column, with plain
        /// numeric comparison and no comparer. Oids are still 8-byte longs.
        /// </summary>
        unsafe private void Merge(ColumnImpl valuesColumn, ColumnImpl oidsColumn, MultiColumn compoundColumn, long startIndex, long count, int* values, long* oids, any[][] compoundNew, int len) {
            // Existing region starts startIndex ints, that is startIndex*4 bytes, into the column.
            int* v0 = (int*)((byte*)valuesColumn.PtrRead + (startIndex * 4));
            // v marks the start of the new buffer, and values and oids move to their last entries
            // so the merge consumes from the end.
            int* v = values;
            values += len - 1;
            oids += len - 1;

            // Trailing columns move only when this is not the last key column.
            bool hasBaseCompoundColumns = compoundColumn.Columns.Length != 0;

            // Read cursors for existing trailing values and write cursors for the grown region,
            // one pair per column.
            byte*[] compoundIndex = new byte*[compoundColumn.Columns.Length];
            byte*[] compoundV = new byte*[compoundColumn.Columns.Length];
            var lengths = new int[compoundIndex.Length];
            var types = new Type[compoundIndex.Length];

            // Starts at the last new row and follows values backwards.
            int k = len - 1;
            // Trailing cursors start at existing row startIndex+count-1 and at destination row
            // startIndex+count+len-1.
            for (int i = 0; i < compoundIndex.Length; i++) {
                compoundIndex[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count - 1) * compoundColumn.Columns[i].ItemSize;
                compoundV[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count + len - 1) * compoundColumn.Columns[i].ItemSize;
                lengths[i] = compoundColumn.Columns[i].ItemSize;
                types[i] = compoundColumn.Columns[i].Type;
            }

            // Value cursors use 4-byte steps; oid cursors use 8-byte steps.
            var vFrom = (int*)((byte*)valuesColumn.PtrRead + (startIndex + count) * 4) - 1;
            var iFrom = (long*)((byte*)oidsColumn.PtrRead + (startIndex + count) * 8) - 1;
            var vTo = (int*)((byte*)valuesColumn.PtrRead + startIndex * 4 + count * 4) + len - 1;
            var iTo = (long*)((byte*)oidsColumn.PtrRead + startIndex * 8 + count * 8) + len - 1;
            // Ends when the write cursor reaches the untouched existing prefix, when both inputs
            // are used up, or on cancel.
            while (vTo > vFrom && ((vFrom >= v0 || values >= v) && !_cancelled)) {
                // The strict > makes ties keep existing values ahead of new ones.
                if (values < v || (vFrom >= v0 && *vFrom > *values)) {
                    *vTo-- = *vFrom--;
                    *iTo-- = *iFrom--;

                    // compound columns
                    if (hasBaseCompoundColumns) {
                        // Carries each trailing column's existing value down to the destination
                        // row.
                        for (int i = 0; i < compoundIndex.Length; i++) {
                            if (types[i] == typeof(long)) {
                                *(long*)compoundV[i] = *(long*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(int)) {
                                *(int*)compoundV[i] = *(int*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(short)) {
                                *(short*)compoundV[i] = *(short*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(sbyte)) {
                                *(sbyte*)compoundV[i] = *(sbyte*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(byte)) {
                                *(byte*)compoundV[i] = *(byte*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(char)) {
                                *(ushort*)compoundV[i] = *(ushort*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(double)) {
                                *(double*)compoundV[i] = *(double*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(float)) {
                                *(float*)compoundV[i] = *(float*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(decimal)) {
                                *(decimal*)compoundV[i] = *(decimal*)compoundIndex[i];
                            }

                            // One item back on both sides.
                            compoundIndex[i] = compoundIndex[i] - lengths[i];
                            compoundV[i] = compoundV[i] - lengths[i];
                        }
                    }
                }
                else {
                    *vTo-- = *values--;
                    *iTo-- = *oids--;

                    // Writes the new row's trailing values from the buffer row k.
                    if (hasBaseCompoundColumns) {
                        for (int i = 0; i < compoundIndex.Length; i++) {
                            if (types[i] == typeof(long)) {
                                *(long*)compoundV[i] = compoundNew[k][i].longValue;
                            }
                            else if (types[i] == typeof(int)) {
                                *(int*)compoundV[i] = compoundNew[k][i].intValue;
                            }
                            else if (types[i] == typeof(short)) {
                                *(short*)compoundV[i] = compoundNew[k][i].shortValue;
                            }
                            else if (types[i] == typeof(sbyte)) {
                                *(sbyte*)compoundV[i] = compoundNew[k][i].sbyteValue;
                            }
                            else if (types[i] == typeof(byte)) {
                                *(byte*)compoundV[i] = compoundNew[k][i].byteValue;
                            }
                            else if (types[i] == typeof(char)) {
                                *(char*)compoundV[i] = compoundNew[k][i].charValue;
                            }
                            else if (types[i] == typeof(double)) {
                                *(double*)compoundV[i] = compoundNew[k][i].doubleValue;
                            }
                            else if (types[i] == typeof(float)) {
                                *(float*)compoundV[i] = compoundNew[k][i].floatValue;
                            }
                            else if (types[i] == typeof(decimal)) {
                                *(decimal*)compoundV[i] = compoundNew[k][i].decimalValue;
                            }
                            // Only the destination advances for a new row.
                            compoundV[i] = compoundV[i] - lengths[i];
                        }
                        // Next new row.
                        k--;
                    }
                }
            }
        }

        /// <summary>
        /// Backward count of trailing elements &gt;= x over short values. With a[i] &lt; x it
        /// returns 0.
        /// </summary>
        private int find(short[] a, int i, short x) {
            int j = i;
            while (j >= 0 && a[j] >= x) {
                j--;
            }
            return i - j;
        }

        /// <summary>
        /// Short (2-byte) variant of the back-to-front merge. Existing values win only when
        /// strictly greater.
        /// </summary>
        unsafe private void Merge(ColumnImpl valuesColumn, ColumnImpl oidsColumn, MultiColumn compoundColumn, long startIndex, long count, short* values, long* oids, any[][] compoundNew, int len) {
            // 2 bytes per item: startIndex*2 bytes into the column.
            short* v0 = (short*)((byte*)valuesColumn.PtrRead + (startIndex * 2));
            // v is the start of the new buffer; values and oids move to their last entries.
            short* v = values;
            values += len - 1;
            oids += len - 1;

            // False for the last key column, which then moves only values and oids.
            bool hasBaseCompoundColumns = compoundColumn.Columns.Length != 0;

            // Per-column read and write cursors for the trailing columns.
            byte*[] compoundIndex = new byte*[compoundColumn.Columns.Length];
            byte*[] compoundV = new byte*[compoundColumn.Columns.Length];
            var lengths = new int[compoundIndex.Length];
            var types = new Type[compoundIndex.Length];

            // Index into compoundNew, moving backwards with the new values.
            int k = len - 1;
            // Trailing cursors start at the last existing row and at the last grown slot, each
            // using that column's own item size.
            for (int i = 0; i < compoundIndex.Length; i++) {
                compoundIndex[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count - 1) * compoundColumn.Columns[i].ItemSize;
                compoundV[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count + len - 1) * compoundColumn.Columns[i].ItemSize;
                lengths[i] = compoundColumn.Columns[i].ItemSize;
                types[i] = compoundColumn.Columns[i].Type;
            }

            // The read cursor is the last existing short; the write cursor is len items beyond it.
            var vFrom = (short*)((byte*)valuesColumn.PtrRead + (startIndex + count) * 2) - 1;
            var iFrom = (long*)((byte*)oidsColumn.PtrRead + (startIndex + count) * 8) - 1;
            var vTo = (short*)((byte*)valuesColumn.PtrRead + startIndex * 2 + count * 2) + len - 1;
            var iTo = (long*)((byte*)oidsColumn.PtrRead + startIndex * 8 + count * 8) + len - 1;
            // Same stopping rule: once the cursors meet, the prefix is already ordered.
            while (vTo > vFrom && ((vFrom >= v0 || values >= v) && !_cancelled)) {
                // Equal values take the new item first, placing it after equal existing items.
                if (values < v || (vFrom >= v0 && *vFrom > *values)) {
                    *vTo-- = *vFrom--;
                    *iTo-- = *iFrom--;

                    // compound columns
                    if (hasBaseCompoundColumns) {
                        // Existing trailing values shift down with their row.
                        for (int i = 0; i < compoundIndex.Length; i++) {
                            if (types[i] == typeof(long)) {
                                *(long*)compoundV[i] = *(long*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(int)) {
                                *(int*)compoundV[i] = *(int*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(short)) {
                                *(short*)compoundV[i] = *(short*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(sbyte)) {
                                *(sbyte*)compoundV[i] = *(sbyte*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(byte)) {
                                *(byte*)compoundV[i] = *(byte*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(char)) {
                                *(ushort*)compoundV[i] = *(ushort*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(double)) {
                                *(double*)compoundV[i] = *(double*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(float)) {
                                *(float*)compoundV[i] = *(float*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(decimal)) {
                                *(decimal*)compoundV[i] = *(decimal*)compoundIndex[i];
                            }

                            // Both trailing cursors move back by the column's item size.
                            compoundIndex[i] = compoundIndex[i] - lengths[i];
                            compoundV[i] = compoundV[i] - lengths[i];
                        }
                    }
                }
                else {
                    *vTo-- = *values--;
                    *iTo-- = *oids--;

                    // New-row trailing values come from compoundNew[k].
                    if (hasBaseCompoundColumns) {
                        for (int i = 0; i < compoundIndex.Length; i++) {
                            if (types[i] == typeof(long)) {
                                *(long*)compoundV[i] = compoundNew[k][i].longValue;
                            }
                            else if (types[i] == typeof(int)) {
                                *(int*)compoundV[i] = compoundNew[k][i].intValue;
                            }
                            else if (types[i] == typeof(short)) {
                                *(short*)compoundV[i] = compoundNew[k][i].shortValue;
                            }
                            else if (types[i] == typeof(sbyte)) {
                                *(sbyte*)compoundV[i] = compoundNew[k][i].sbyteValue;
                            }
                            else if (types[i] == typeof(byte)) {
                                *(byte*)compoundV[i] = compoundNew[k][i].byteValue;
                            }
                            else if (types[i] == typeof(char)) {
                                *(char*)compoundV[i] = compoundNew[k][i].charValue;
                            }
                            else if (types[i] == typeof(double)) {
                                *(double*)compoundV[i] = compoundNew[k][i].doubleValue;
                            }
                            else if (types[i] == typeof(float)) {
                                *(float*)compoundV[i] = compoundNew[k][i].floatValue;
                            }
                            else if (types[i] == typeof(decimal)) {
                                *(decimal*)compoundV[i] = compoundNew[k][i].decimalValue;
                            }
                            // Only the write cursor moves.
                            compoundV[i] = compoundV[i] - lengths[i];
                        }
                        // Step to the previous new row.
                        k--;
                    }
                }
            }
        }

        /// <summary>
        /// Counts the run of values &gt;= x ending at i, over signed bytes.
        /// </summary>
        private int find(sbyte[] a, int i, sbyte x) {
            int j = i;
            while (j >= 0 && a[j] >= x) {
                j--;
            }
            return i - j;
        }

        /// <summary>
        /// Signed-byte variant. Item size is 1, so positions equal byte offsets.
        /// </summary>
        unsafe private void Merge(ColumnImpl valuesColumn, ColumnImpl oidsColumn, MultiColumn compoundColumn, long startIndex, long count, sbyte* values, long* oids, any[][] compoundNew, int len) {
            // With 1-byte items the byte offset is startIndex itself.
            sbyte* v0 = (sbyte*)((byte*)valuesColumn.PtrRead + (startIndex)) ;
            // v keeps the start of the new buffer; values and oids move to their last elements.
            sbyte* v = values;
            values += len - 1;
            oids += len - 1;

            // Trailing columns are present unless this column is last in the key.
            bool hasBaseCompoundColumns = compoundColumn.Columns.Length != 0;

            // Read cursors for existing trailing values and write cursors for the grown region.
            byte*[] compoundIndex = new byte*[compoundColumn.Columns.Length];
            byte*[] compoundV = new byte*[compoundColumn.Columns.Length];
            var lengths = new int[compoundIndex.Length];
            var types = new Type[compoundIndex.Length];

            // k follows values from the last new row backwards.
            int k = len - 1;
            // Each trailing column uses its own item size for the start positions.
            for (int i = 0; i < compoundIndex.Length; i++) {
                compoundIndex[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count - 1) * compoundColumn.Columns[i].ItemSize;
                compoundV[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count + len - 1) * compoundColumn.Columns[i].ItemSize;
                lengths[i] = compoundColumn.Columns[i].ItemSize;
                types[i] = compoundColumn.Columns[i].Type;
            }

            // The read cursor is the byte before startIndex+count; the write cursor is len bytes
            // further on.
            var vFrom = (sbyte*)((byte*)valuesColumn.PtrRead + (startIndex + count)) - 1;
            var iFrom = (long*)((byte*)oidsColumn.PtrRead + (startIndex + count) * 8) - 1;
            var vTo = (sbyte*)((byte*)valuesColumn.PtrRead + startIndex + count) + len - 1;
            var iTo = (long*)((byte*)oidsColumn.PtrRead + startIndex * 8 + count * 8) + len - 1;
            // Loop ends when the cursors meet, when both inputs are used up, or on cancel.
            while (vTo > vFrom && ((vFrom >= v0 || values >= v) && !_cancelled)) {
                // A tie places the new value after the existing one.
                if (values < v || (vFrom >= v0 && *vFrom > *values)) {
                    *vTo-- = *vFrom--;
                    *iTo-- = *iFrom--;

                    // compound columns
                    if (hasBaseCompoundColumns) {
                        // Existing trailing values shift with the key.
                        for (int i = 0; i < compoundIndex.Length; i++) {
                            if (types[i] == typeof(long)) {
                                *(long*)compoundV[i] = *(long*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(int)) {
                                *(int*)compoundV[i] = *(int*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(short)) {
                                *(short*)compoundV[i] = *(short*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(sbyte)) {
                                *(sbyte*)compoundV[i] = *(sbyte*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(byte)) {
                                *(byte*)compoundV[i] = *(byte*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(char)) {
                                *(ushort*)compoundV[i] = *(ushort*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(double)) {
                                *(double*)compoundV[i] = *(double*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(float)) {
                                *(float*)compoundV[i] = *(float*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(decimal)) {
                                *(decimal*)compoundV[i] = *(decimal*)compoundIndex[i];
                            }

                            // Step both trailing cursors back.
                            compoundIndex[i] = compoundIndex[i] - lengths[i];
                            compoundV[i] = compoundV[i] - lengths[i];
                        }
                    }
                }
                else {
                    *vTo-- = *values--;
                    *iTo-- = *oids--;

                    // Buffer row k supplies the new row's trailing values.
                    if (hasBaseCompoundColumns) {
                        for (int i = 0; i < compoundIndex.Length; i++) {
                            if (types[i] == typeof(long)) {
                                *(long*)compoundV[i] = compoundNew[k][i].longValue;
                            }
                            else if (types[i] == typeof(int)) {
                                *(int*)compoundV[i] = compoundNew[k][i].intValue;
                            }
                            else if (types[i] == typeof(short)) {
                                *(short*)compoundV[i] = compoundNew[k][i].shortValue;
                            }
                            else if (types[i] == typeof(sbyte)) {
                                *(sbyte*)compoundV[i] = compoundNew[k][i].sbyteValue;
                            }
                            else if (types[i] == typeof(byte)) {
                                *(byte*)compoundV[i] = compoundNew[k][i].byteValue;
                            }
                            else if (types[i] == typeof(char)) {
                                *(char*)compoundV[i] = compoundNew[k][i].charValue;
                            }
                            else if (types[i] == typeof(double)) {
                                *(double*)compoundV[i] = compoundNew[k][i].doubleValue;
                            }
                            else if (types[i] == typeof(float)) {
                                *(float*)compoundV[i] = compoundNew[k][i].floatValue;
                            }
                            else if (types[i] == typeof(decimal)) {
                                *(decimal*)compoundV[i] = compoundNew[k][i].decimalValue;
                            }
                            // Only the destination moves here.
                            compoundV[i] = compoundV[i] - lengths[i];
                        }
                        // Previous new row.
                        k--;
                    }
                }
            }
        }

        /// <summary>
        /// Counts the run of unsigned bytes &gt;= x ending at i. With x = 0 every element qualifies
        /// and it returns i+1.
        /// </summary>
        private int find(byte[] a, int i, byte x) {
            int j = i;
            while (j >= 0 && a[j] >= x) {
                j--;
            }
            return i - j;
        }

        /// <summary>
        /// Unsigned-byte variant with 1-byte items.
        /// </summary>
        unsafe private void Merge(ColumnImpl valuesColumn, ColumnImpl oidsColumn, MultiColumn compoundColumn, long startIndex, long count, byte* values, long* oids, any[][] compoundNew, int len) {
            // With 1-byte items the existing region starts exactly startIndex bytes in.
            byte* v0 = (byte*)valuesColumn.PtrRead + startIndex;
            // v marks the start of the new buffer; values and oids move to their last items.
            byte* v = values;
            values += len - 1;
            oids += len - 1;

            // No trailing columns when this is the last key column.
            bool hasBaseCompoundColumns = compoundColumn.Columns.Length != 0;

            // Per-column read and write cursors for the trailing columns.
            byte*[] compoundIndex = new byte*[compoundColumn.Columns.Length];
            byte*[] compoundV = new byte*[compoundColumn.Columns.Length];
            var lengths = new int[compoundIndex.Length];
            var types = new Type[compoundIndex.Length];

            // k tracks the current new row, from last to first.
            int k = len - 1;
            // Trailing cursor starts use each column's item size.
            for (int i = 0; i < compoundIndex.Length; i++) {
                compoundIndex[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count - 1) * compoundColumn.Columns[i].ItemSize;
                compoundV[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count + len - 1) * compoundColumn.Columns[i].ItemSize;
                lengths[i] = compoundColumn.Columns[i].ItemSize;
                types[i] = compoundColumn.Columns[i].Type;
            }

            // Read cursor at the last existing byte; write cursor len bytes past it.
            var vFrom = (byte*)valuesColumn.PtrRead + (startIndex + count) - 1;
            var iFrom = (long*)((byte*)oidsColumn.PtrRead + (startIndex + count) * 8) - 1;
            var vTo = (byte*)valuesColumn.PtrRead + startIndex + count + len - 1;
            var iTo = (long*)((byte*)oidsColumn.PtrRead + startIndex * 8 + count * 8) + len - 1;
            // Stops once nothing is left to move or cancellation is requested.
            while (vTo > vFrom && ((vFrom >= v0 || values >= v) && !_cancelled)) {
                // Existing bytes move only when strictly greater, so ties keep existing rows
                // first.
                if (values < v || (vFrom >= v0 && *vFrom > *values)) {
                    *vTo-- = *vFrom--;
                    *iTo-- = *iFrom--;

                    // compound columns
                    if (hasBaseCompoundColumns) {
                        // Existing trailing values follow their row down.
                        for (int i = 0; i < compoundIndex.Length; i++) {
                            if (types[i] == typeof(long)) {
                                *(long*)compoundV[i] = *(long*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(int)) {
                                *(int*)compoundV[i] = *(int*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(short)) {
                                *(short*)compoundV[i] = *(short*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(sbyte)) {
                                *(sbyte*)compoundV[i] = *(sbyte*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(byte)) {
                                *(byte*)compoundV[i] = *(byte*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(char)) {
                                *(ushort*)compoundV[i] = *(ushort*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(double)) {
                                *(double*)compoundV[i] = *(double*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(float)) {
                                *(float*)compoundV[i] = *(float*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(decimal)) {
                                *(decimal*)compoundV[i] = *(decimal*)compoundIndex[i];
                            }

                            // Step both trailing cursors back.
                            compoundIndex[i] = compoundIndex[i] - lengths[i];
                            compoundV[i] = compoundV[i] - lengths[i];
                        }
                    }
                }
                else {
                    *vTo-- = *values--;
                    *iTo-- = *oids--;

                    // New-row trailing values from compoundNew[k].
                    if (hasBaseCompoundColumns) {
                        for (int i = 0; i < compoundIndex.Length; i++) {
                            if (types[i] == typeof(long)) {
                                *(long*)compoundV[i] = compoundNew[k][i].longValue;
                            }
                            else if (types[i] == typeof(int)) {
                                *(int*)compoundV[i] = compoundNew[k][i].intValue;
                            }
                            else if (types[i] == typeof(short)) {
                                *(short*)compoundV[i] = compoundNew[k][i].shortValue;
                            }
                            else if (types[i] == typeof(sbyte)) {
                                *(sbyte*)compoundV[i] = compoundNew[k][i].sbyteValue;
                            }
                            else if (types[i] == typeof(byte)) {
                                *(byte*)compoundV[i] = compoundNew[k][i].byteValue;
                            }
                            else if (types[i] == typeof(char)) {
                                *(char*)compoundV[i] = compoundNew[k][i].charValue;
                            }
                            else if (types[i] == typeof(double)) {
                                *(double*)compoundV[i] = compoundNew[k][i].doubleValue;
                            }
                            else if (types[i] == typeof(float)) {
                                *(float*)compoundV[i] = compoundNew[k][i].floatValue;
                            }
                            else if (types[i] == typeof(decimal)) {
                                *(decimal*)compoundV[i] = compoundNew[k][i].decimalValue;
                            }
                            // Only the write cursor moves.
                            compoundV[i] = compoundV[i] - lengths[i];
                        }
                        // Next new row, backwards.
                        k--;
                    }
                }
            }
        }

        /// <summary>
        /// Counts the run of chars &gt;= x ending at i, comparing UTF-16 code unit values.
        /// </summary>
        private int find(char[] a, int i, char x) {
            int j = i;
            while (j >= 0 && a[j] >= x) {
                j--;
            }
            return i - j;
        }

        /// <summary>
        /// char variant. Items are 2 bytes and compare by code unit value, not culture order.
        /// </summary>
        unsafe private void Merge(ColumnImpl valuesColumn, ColumnImpl oidsColumn, MultiColumn compoundColumn, long startIndex, long count, char* values, long* oids, any[][] compoundNew, int len) {
            // 2 bytes per char: startIndex*2 bytes in.
            char* v0 = (char*)((byte*)valuesColumn.PtrRead + (startIndex * 2));
            // v is the start of the new buffer; values and oids move to their last entries.
            char* v = values;
            values += len - 1;
            oids += len - 1;

            // Trailing columns exist unless this is the last key column.
            bool hasBaseCompoundColumns = compoundColumn.Columns.Length != 0;

            // Read and write cursors for the trailing columns.
            byte*[] compoundIndex = new byte*[compoundColumn.Columns.Length];
            byte*[] compoundV = new byte*[compoundColumn.Columns.Length];
            var lengths = new int[compoundIndex.Length];
            var types = new Type[compoundIndex.Length];

            // Index of the current new row, moving backwards.
            int k = len - 1;
            // Cursor starts follow each trailing column's item size.
            for (int i = 0; i < compoundIndex.Length; i++) {
                compoundIndex[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count - 1) * compoundColumn.Columns[i].ItemSize;
                compoundV[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count + len - 1) * compoundColumn.Columns[i].ItemSize;
                lengths[i] = compoundColumn.Columns[i].ItemSize;
                types[i] = compoundColumn.Columns[i].Type;
            }

            // Read cursor at the last existing char; write cursor at the last slot of the grown
            // region.
            var vFrom = (char*)((byte*)valuesColumn.PtrRead + (startIndex + count) * 2) - 1;
            var iFrom = (long*)((byte*)oidsColumn.PtrRead + (startIndex + count) * 8) - 1;
            var vTo = (char*)((byte*)valuesColumn.PtrRead + startIndex * 2 + count * 2) + len - 1;
            var iTo = (long*)((byte*)oidsColumn.PtrRead + startIndex * 8 + count * 8) + len - 1;
            // Ends when the cursors meet, both inputs are used up, or on cancel.
            while (vTo > vFrom && ((vFrom >= v0 || values >= v) && !_cancelled)) {
                // Equal chars: the new one goes to the later slot.
                if (values < v || (vFrom >= v0 && *vFrom > *values)) {
                    *vTo-- = *vFrom--;
                    *iTo-- = *iFrom--;

                    // compound columns
                    if (hasBaseCompoundColumns) {
                        // Existing trailing values shift down with their row.
                        for (int i = 0; i < compoundIndex.Length; i++) {
                            if (types[i] == typeof(long)) {
                                *(long*)compoundV[i] = *(long*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(int)) {
                                *(int*)compoundV[i] = *(int*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(short)) {
                                *(short*)compoundV[i] = *(short*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(sbyte)) {
                                *(sbyte*)compoundV[i] = *(sbyte*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(byte)) {
                                *(byte*)compoundV[i] = *(byte*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(char)) {
                                *(ushort*)compoundV[i] = *(ushort*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(double)) {
                                *(double*)compoundV[i] = *(double*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(float)) {
                                *(float*)compoundV[i] = *(float*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(decimal)) {
                                *(decimal*)compoundV[i] = *(decimal*)compoundIndex[i];
                            }

                            // Both cursors step back one item.
                            compoundIndex[i] = compoundIndex[i] - lengths[i];
                            compoundV[i] = compoundV[i] - lengths[i];
                        }
                    }
                }
                else {
                    *vTo-- = *values--;
                    *iTo-- = *oids--;

                    // Buffer row k provides the new row's trailing values.
                    if (hasBaseCompoundColumns) {
                        for (int i = 0; i < compoundIndex.Length; i++) {
                            if (types[i] == typeof(long)) {
                                *(long*)compoundV[i] = compoundNew[k][i].longValue;
                            }
                            else if (types[i] == typeof(int)) {
                                *(int*)compoundV[i] = compoundNew[k][i].intValue;
                            }
                            else if (types[i] == typeof(short)) {
                                *(short*)compoundV[i] = compoundNew[k][i].shortValue;
                            }
                            else if (types[i] == typeof(sbyte)) {
                                *(sbyte*)compoundV[i] = compoundNew[k][i].sbyteValue;
                            }
                            else if (types[i] == typeof(byte)) {
                                *(byte*)compoundV[i] = compoundNew[k][i].byteValue;
                            }
                            else if (types[i] == typeof(char)) {
                                *(char*)compoundV[i] = compoundNew[k][i].charValue;
                            }
                            else if (types[i] == typeof(double)) {
                                *(double*)compoundV[i] = compoundNew[k][i].doubleValue;
                            }
                            else if (types[i] == typeof(float)) {
                                *(float*)compoundV[i] = compoundNew[k][i].floatValue;
                            }
                            else if (types[i] == typeof(decimal)) {
                                *(decimal*)compoundV[i] = compoundNew[k][i].decimalValue;
                            }
                            // Only the destination steps.
                            compoundV[i] = compoundV[i] - lengths[i];
                        }
                        // Previous new row.
                        k--;
                    }
                }
            }
        }
        /// <summary>
        /// Counts the run of doubles &gt;= x ending at i. A NaN on either side fails &gt;=, so the
        /// walk stops there.
        /// </summary>
        private int find(double[] a, int i, double x) {
            int j = i;
            while (j >= 0 && a[j] >= x) {
                j--;
            }
            return i - j;
        }

        /// <summary>
        /// double variant with 8-byte items. A NaN on either side makes the &gt; test false, so the
        /// new value is placed at the current slot.
        /// </summary>
        unsafe private void Merge(ColumnImpl valuesColumn, ColumnImpl oidsColumn, MultiColumn compoundColumn, long startIndex, long count, double* values, long* oids, any[][] compoundNew, int len) {
            // Existing region starts startIndex*8 bytes in.
            double* v0 = (double*)((byte*)valuesColumn.PtrRead + (startIndex * 8));
            // v keeps the start of the new buffer; values and oids move to their last entries.
            double* v = values;
            values += len - 1;
            oids += len - 1;

            // Trailing columns are present unless this column is last in the key.
            bool hasBaseCompoundColumns = compoundColumn.Columns.Length != 0;

            // Read cursors for existing trailing values and write cursors for the grown region.
            byte*[] compoundIndex = new byte*[compoundColumn.Columns.Length];
            byte*[] compoundV = new byte*[compoundColumn.Columns.Length];
            var lengths = new int[compoundIndex.Length];
            var types = new Type[compoundIndex.Length];

            // k follows the new values from last to first.
            int k = len - 1;
            // Each trailing column's start positions use its own item size.
            for (int i = 0; i < compoundIndex.Length; i++) {
                compoundIndex[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count - 1) * compoundColumn.Columns[i].ItemSize;
                compoundV[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count + len - 1) * compoundColumn.Columns[i].ItemSize;
                lengths[i] = compoundColumn.Columns[i].ItemSize;
                types[i] = compoundColumn.Columns[i].Type;
            }

            // Read cursor at the last existing double, at byte (startIndex+count)*8 minus one
            // item.
            var vFrom = (double*)((byte*)valuesColumn.PtrRead + (startIndex + count) * 8) - 1;
            var iFrom = (long*)((byte*)oidsColumn.PtrRead + (startIndex + count) * 8) - 1;
            // Going through long* gives the same address as a direct double* cast, because both
            // are 8 bytes: len-1 items past the end of the existing region.
            var vTo = (double*)((long*)((byte*)valuesColumn.PtrRead + startIndex * 8 + count * 8)) + len - 1;
            var iTo = (long*)((byte*)oidsColumn.PtrRead + startIndex * 8 + count * 8) + len - 1;
            // Same stopping rule as the other overloads.
            while (vTo > vFrom && ((vFrom >= v0 || values >= v) && !_cancelled)) {
                // Existing doubles move only when strictly greater.
                if (values < v || (vFrom >= v0 && *vFrom > *values)) {
                    *vTo-- = *vFrom--;
                    *iTo-- = *iFrom--;

                    // compound columns
                    if (hasBaseCompoundColumns) {
                        // Existing trailing values shift with the row.
                        for (int i = 0; i < compoundIndex.Length; i++) {
                            if (types[i] == typeof(long)) {
                                *(long*)compoundV[i] = *(long*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(int)) {
                                *(int*)compoundV[i] = *(int*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(short)) {
                                *(short*)compoundV[i] = *(short*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(sbyte)) {
                                *(sbyte*)compoundV[i] = *(sbyte*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(byte)) {
                                *(byte*)compoundV[i] = *(byte*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(char)) {
                                *(ushort*)compoundV[i] = *(ushort*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(double)) {
                                *(double*)compoundV[i] = *(double*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(float)) {
                                *(float*)compoundV[i] = *(float*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(decimal)) {
                                *(decimal*)compoundV[i] = *(decimal*)compoundIndex[i];
                            }

                            // Step both trailing cursors back.
                            compoundIndex[i] = compoundIndex[i] - lengths[i];
                            compoundV[i] = compoundV[i] - lengths[i];
                        }
                    }
                }
                else {
                    *vTo-- = *values--;
                    *iTo-- = *oids--;

                    // New-row trailing values from compoundNew[k].
                    if (hasBaseCompoundColumns) {
                        for (int i = 0; i < compoundIndex.Length; i++) {
                            if (types[i] == typeof(long)) {
                                *(long*)compoundV[i] = compoundNew[k][i].longValue;
                            }
                            else if (types[i] == typeof(int)) {
                                *(int*)compoundV[i] = compoundNew[k][i].intValue;
                            }
                            else if (types[i] == typeof(short)) {
                                *(short*)compoundV[i] = compoundNew[k][i].shortValue;
                            }
                            else if (types[i] == typeof(sbyte)) {
                                *(sbyte*)compoundV[i] = compoundNew[k][i].sbyteValue;
                            }
                            else if (types[i] == typeof(byte)) {
                                *(byte*)compoundV[i] = compoundNew[k][i].byteValue;
                            }
                            else if (types[i] == typeof(char)) {
                                *(char*)compoundV[i] = compoundNew[k][i].charValue;
                            }
                            else if (types[i] == typeof(double)) {
                                *(double*)compoundV[i] = compoundNew[k][i].doubleValue;
                            }
                            else if (types[i] == typeof(float)) {
                                *(float*)compoundV[i] = compoundNew[k][i].floatValue;
                            }
                            else if (types[i] == typeof(decimal)) {
                                *(decimal*)compoundV[i] = compoundNew[k][i].decimalValue;
                            }
                            // Only the write cursor moves.
                            compoundV[i] = compoundV[i] - lengths[i];
                        }
                        // Next new row, backwards.
                        k--;
                    }
                }
            }
        }

        /// <summary>
        /// Counts the run of floats &gt;= x ending at i. A NaN stops the walk as it does for
        /// double.
        /// </summary>
        private int find(float[] a, int i, float x) {
            int j = i;
            while (j >= 0 && a[j] >= x) {
                j--;
            }
            return i - j;
        }

        /// <summary>
        /// float variant with 4-byte items. Ties place the new value after the existing one.
        /// </summary>
        unsafe private void Merge(ColumnImpl valuesColumn, ColumnImpl oidsColumn, MultiColumn compoundColumn, long startIndex, long count, float* values, long* oids, any[][] compoundNew, int len) {
            // Existing region starts startIndex*4 bytes in.
            float* v0 = (float*)((byte*)valuesColumn.PtrRead + (startIndex * 4));
            // v marks the start of the new buffer; values and oids move to their last entries.
            float* v = values;
            values += len - 1;
            oids += len - 1;

            // False for the last key column.
            bool hasBaseCompoundColumns = compoundColumn.Columns.Length != 0;

            // Read and write cursors for the trailing columns.
            byte*[] compoundIndex = new byte*[compoundColumn.Columns.Length];
            byte*[] compoundV = new byte*[compoundColumn.Columns.Length];
            var lengths = new int[compoundIndex.Length];
            var types = new Type[compoundIndex.Length];

            // Index of the current new row, decreasing.
            int k = len - 1;
            // Trailing cursor starts use each column's item size.
            for (int i = 0; i < compoundIndex.Length; i++) {
                compoundIndex[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count - 1) * compoundColumn.Columns[i].ItemSize;
                compoundV[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count + len - 1) * compoundColumn.Columns[i].ItemSize;
                lengths[i] = compoundColumn.Columns[i].ItemSize;
                types[i] = compoundColumn.Columns[i].Type;
            }

            // Read cursor at the last existing float.
            var vFrom = (float*)((byte*)valuesColumn.PtrRead + (startIndex + count) * 4) - 1;
            var iFrom = (long*)((byte*)oidsColumn.PtrRead + (startIndex + count) * 8) - 1;
            // The int* cast does not change the address, because int and float are both 4 bytes.
            var vTo = (float*)((int*)((byte*)valuesColumn.PtrRead + startIndex * 4 + count * 4)) + len - 1;
            var iTo = (long*)((byte*)oidsColumn.PtrRead + startIndex * 8 + count * 8) + len - 1;
            // Ends when the cursors meet, both inputs are used up, or on cancel.
            while (vTo > vFrom && ((vFrom >= v0 || values >= v) && !_cancelled)) {
                // Strict > keeps equal existing values ahead of new ones.
                if (values < v || (vFrom >= v0 && *vFrom > *values)) {
                    *vTo-- = *vFrom--;
                    *iTo-- = *iFrom--;

                    // compound columns
                    if (hasBaseCompoundColumns) {
                        // Existing trailing values move with their row.
                        for (int i = 0; i < compoundIndex.Length; i++) {
                            if (types[i] == typeof(long)) {
                                *(long*)compoundV[i] = *(long*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(int)) {
                                *(int*)compoundV[i] = *(int*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(short)) {
                                *(short*)compoundV[i] = *(short*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(sbyte)) {
                                *(sbyte*)compoundV[i] = *(sbyte*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(byte)) {
                                *(byte*)compoundV[i] = *(byte*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(char)) {
                                *(ushort*)compoundV[i] = *(ushort*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(double)) {
                                *(double*)compoundV[i] = *(double*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(float)) {
                                *(float*)compoundV[i] = *(float*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(decimal)) {
                                *(decimal*)compoundV[i] = *(decimal*)compoundIndex[i];
                            }

                            // Both cursors step back.
                            compoundIndex[i] = compoundIndex[i] - lengths[i];
                            compoundV[i] = compoundV[i] - lengths[i];
                        }
                    }
                }
                else {
                    *vTo-- = *values--;
                    *iTo-- = *oids--;

                    // Trailing values for a new row come from buffer row k.
                    if (hasBaseCompoundColumns) {
                        for (int i = 0; i < compoundIndex.Length; i++) {
                            if (types[i] == typeof(long)) {
                                *(long*)compoundV[i] = compoundNew[k][i].longValue;
                            }
                            else if (types[i] == typeof(int)) {
                                *(int*)compoundV[i] = compoundNew[k][i].intValue;
                            }
                            else if (types[i] == typeof(short)) {
                                *(short*)compoundV[i] = compoundNew[k][i].shortValue;
                            }
                            else if (types[i] == typeof(sbyte)) {
                                *(sbyte*)compoundV[i] = compoundNew[k][i].sbyteValue;
                            }
                            else if (types[i] == typeof(byte)) {
                                *(byte*)compoundV[i] = compoundNew[k][i].byteValue;
                            }
                            else if (types[i] == typeof(char)) {
                                *(char*)compoundV[i] = compoundNew[k][i].charValue;
                            }
                            else if (types[i] == typeof(double)) {
                                *(double*)compoundV[i] = compoundNew[k][i].doubleValue;
                            }
                            else if (types[i] == typeof(float)) {
                                *(float*)compoundV[i] = compoundNew[k][i].floatValue;
                            }
                            else if (types[i] == typeof(decimal)) {
                                *(decimal*)compoundV[i] = compoundNew[k][i].decimalValue;
                            }
                            // Only the destination moves.
                            compoundV[i] = compoundV[i] - lengths[i];
                        }
                        // Previous new row.
                        k--;
                    }
                }
            }
        }

        /// <summary>
        /// Counts the run of decimals &gt;= x ending at i.
        /// </summary>
        private int find(decimal[] a, int i, decimal x) {
            int j = i;
            while (j >= 0 && a[j] >= x) {
                j--;
            }
            return i - j;
        }

        /// <summary>
        /// decimal variant with 16-byte items. Positions are computed in bytes and then cast.
        /// </summary>
        unsafe private void Merge(ColumnImpl valuesColumn, ColumnImpl oidsColumn, MultiColumn compoundColumn, long startIndex, long count, decimal* values, long* oids, any[][] compoundNew, int len) {
            // Existing region starts startIndex*16 bytes in.
            decimal* v0 = (decimal*)((byte*)valuesColumn.PtrRead + (startIndex * 16));
            // v keeps the start of the new buffer; values and oids move to their last entries.
            decimal* v = values;
            values += len - 1;
            oids += len - 1;

            // Trailing columns exist unless this is the last key column.
            bool hasBaseCompoundColumns = compoundColumn.Columns.Length != 0;

            // Read and write cursors for the trailing columns.
            byte*[] compoundIndex = new byte*[compoundColumn.Columns.Length];
            byte*[] compoundV = new byte*[compoundColumn.Columns.Length];
            var lengths = new int[compoundIndex.Length];
            var types = new Type[compoundIndex.Length];

            // k follows the new values backwards.
            int k = len - 1;
            // Each trailing column's start positions use its own item size.
            for (int i = 0; i < compoundIndex.Length; i++) {
                compoundIndex[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count - 1) * compoundColumn.Columns[i].ItemSize;
                compoundV[i] = (byte*)compoundColumn.Columns[i].PtrRead + (startIndex + count + len - 1) * compoundColumn.Columns[i].ItemSize;
                lengths[i] = compoundColumn.Columns[i].ItemSize;
                types[i] = compoundColumn.Columns[i].Type;
            }

            // Read cursor at the last existing decimal.
            var vFrom = (decimal*)((byte*)valuesColumn.PtrRead + (startIndex + count) * 16) - 1;
            var iFrom = (long*)((byte*)oidsColumn.PtrRead + (startIndex + count) * 8) - 1;
            // Computed wholly in bytes: the end of the grown region, (startIndex+count+len)*16,
            // minus one item. This is the same slot the other overloads reach by adding len-1
            // items.
            var vTo = (decimal*)((byte*)valuesColumn.PtrRead + startIndex * 16 + count * 16 + len * 16) - 1;
            var iTo = (long*)((byte*)oidsColumn.PtrRead + startIndex * 8 + count * 8) + len - 1;
            // Same stopping rule as the other overloads.
            while (vTo > vFrom && ((vFrom >= v0 || values >= v) && !_cancelled)) {
                // Existing decimals move only when strictly greater.
                if (values < v || (vFrom >= v0 && *vFrom > *values)) {
                    *vTo-- = *vFrom--;
                    *iTo-- = *iFrom--;

                    // compound columns
                    if (hasBaseCompoundColumns) {
                        // Existing trailing values shift with their row.
                        for (int i = 0; i < compoundIndex.Length; i++) {
                            if (types[i] == typeof(long)) {
                                *(long*)compoundV[i] = *(long*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(int)) {
                                *(int*)compoundV[i] = *(int*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(short)) {
                                *(short*)compoundV[i] = *(short*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(sbyte)) {
                                *(sbyte*)compoundV[i] = *(sbyte*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(byte)) {
                                *(byte*)compoundV[i] = *(byte*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(char)) {
                                *(ushort*)compoundV[i] = *(ushort*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(double)) {
                                *(double*)compoundV[i] = *(double*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(float)) {
                                *(float*)compoundV[i] = *(float*)compoundIndex[i];
                            }
                            else if (types[i] == typeof(decimal)) {
                                *(decimal*)compoundV[i] = *(decimal*)compoundIndex[i];
                            }

                            // Both trailing cursors move back 16 bytes or the column's own size.
                            compoundIndex[i] = compoundIndex[i] - lengths[i];
                            compoundV[i] = compoundV[i] - lengths[i];
                        }
                    }
                }
                else {
                    *vTo-- = *values--;
                    *iTo-- = *oids--;

                    // New-row trailing values from compoundNew[k].
                    if (hasBaseCompoundColumns) {
                        for (int i = 0; i < compoundIndex.Length; i++) {
                            if (types[i] == typeof(long)) {
                                *(long*)compoundV[i] = compoundNew[k][i].longValue;
                            }
                            else if (types[i] == typeof(int)) {
                                *(int*)compoundV[i] = compoundNew[k][i].intValue;
                            }
                            else if (types[i] == typeof(short)) {
                                *(short*)compoundV[i] = compoundNew[k][i].shortValue;
                            }
                            else if (types[i] == typeof(sbyte)) {
                                *(sbyte*)compoundV[i] = compoundNew[k][i].sbyteValue;
                            }
                            else if (types[i] == typeof(byte)) {
                                *(byte*)compoundV[i] = compoundNew[k][i].byteValue;
                            }
                            else if (types[i] == typeof(char)) {
                                *(char*)compoundV[i] = compoundNew[k][i].charValue;
                            }
                            else if (types[i] == typeof(double)) {
                                *(double*)compoundV[i] = compoundNew[k][i].doubleValue;
                            }
                            else if (types[i] == typeof(float)) {
                                *(float*)compoundV[i] = compoundNew[k][i].floatValue;
                            }
                            else if (types[i] == typeof(decimal)) {
                                *(decimal*)compoundV[i] = compoundNew[k][i].decimalValue;
                            }
                            // Only the write cursor moves.
                            compoundV[i] = compoundV[i] - lengths[i];
                        }
                        // Next new row, backwards.
                        k--;
                    }
                }
            }
        }
        #endregion

        // not particularly efficient but 'ok' as long as runs relatively infrequent/small amount of data
        unsafe private void Merge(byte*[] values, long[] oids, long[] order, long count) {
            // Merges one sorted chunk into _values and _oids from the back, comparing whole rows
            // across every key column. values holds per-column pointers to the chunk's first
            // source row, oids holds the chunk's row numbers, and order holds the sorted
            // permutation. Existing [(1,5),(2,3)] merged with new [(1,7),(2,3)] gives
            // [(1,5),(1,7),(2,3),(2,3)].
            _values.BeginWrite();
            _oids.BeginWrite();
            // Start of key column 0. Every column moves in lockstep, so column 0's read cursor
            // alone shows whether existing rows remain.
            byte* v0 = _values.Columns[0].PtrRead;
            // Starts at the chunk's last sorted position. oids.Length equals the chunk size
            // because process reallocates the row-number array with each chunk size.
            int k = oids.Length - 1;
            byte*[] vFrom = new byte*[_values.Columns.Length];
            for (int i = 0; i < vFrom.Length; i++) {
                // Read cursor at the last existing row of each column, using the lengths process
                // recorded.
                vFrom[i] = (byte*)_values.Columns[i].PtrRead + (_values.Count - 1) * lengths[i];
            }
            // Last existing oid.
            long* iFrom = (long*)((byte*)_oids.PtrRead + _values.Count * 8) - 1;
            byte*[] vTo = new byte*[_values.Columns.Length];
            for (int i = 0; i < vTo.Length; i++) {
                // Write cursor at the last slot after the chunk is appended: existing count plus
                // chunk length, minus one.
                vTo[i] = (byte*)_values.Columns[i].PtrRead + (_values.Count + oids.Length - 1) * lengths[i];
            }
            // Matching oid write slot.
            long* iTo = (long*)_oids.PtrRead + _values.Count + oids.Length - 1;
            // Stops when the write cursor meets the read cursor, because the remaining existing
            // rows are already in order. Also stops when both inputs are used up or on cancel.
            while (vTo[0] > vFrom[0] && ((vFrom[0] >= v0 || k >= 0) && !_cancelled)) {
                // Stays false on a full tie, so the new row is written to the later slot.
                bool copyFromIndex = false;
                // Rows are compared only while both inputs have rows left; otherwise whichever
                // side remains supplies the row.
                if (vFrom[0] >= v0 && k >= 0) {
                    // Columns are compared in key order. The first column that differs decides,
                    // and equal columns pass on to the next.
                    for (int jj = 0; jj < lengths.Length; jj++) {
                        if (types[jj] == typeof(long)) {
                            long c = *(long*)vFrom[jj];
                            long j6 = *(long*)(values[jj] + (order[k] * 8));
                            // For a string-backed column the comparer's result replaces the raw
                            // value and the other side becomes 0, so the same tests below work on
                            // the result's sign.
                            if (_comparers[jj] != null) {
                                c = _comparers[jj].Compare(c, j6);
                                j6 = 0;
                            }
                            // The existing row sorts after the new one, so it moves first.
                            if (c > j6) {
                                copyFromIndex = true;
                                break;
                            }
                            // Equal in this column, so the next column decides.
                            if (c >= j6) {
                                continue;
                            }
                            // Existing is smaller, so the new row is written here.
                            break;
                        }
                        else if (types[jj] == typeof(int)) {
                            int c2 = *(int*)vFrom[jj];
                            int j7 = *(int*)(values[jj] + (order[k] * 4));
                            // int columns use the same three-way test, without a comparer.
                            if (c2 > j7) {
                                copyFromIndex = true;
                                break;
                            }
                            if (c2 >= j7) {
                                continue;
                            }
                            break;
                        }
                        else if (types[jj] == typeof(short)) {
                            short c3 = *(short*)vFrom[jj];
                            short j8 = *(short*)(values[jj] + (order[k] * 2));
                            if (c3 > j8) {
                                copyFromIndex = true;
                                break;
                            }
                            if (c3 >= j8) {
                                continue;
                            }
                            break;
                        }
                        else if (types[jj] == typeof(sbyte)) {
                            sbyte c4 = *(sbyte*)vFrom[jj];
                            sbyte j9 = *(sbyte*)(values[jj] + order[k]);
                            if (c4 > j9) {
                                copyFromIndex = true;
                                break;
                            }
                            if (c4 >= j9) {
                                continue;
                            }
                            break;
                        }
                        else if (types[jj] == typeof(byte)) {
                            byte c5 = *vFrom[jj];
                            byte j10 = *(byte*)(values[jj] + order[k]);
                            if (c5 > j10) {
                                copyFromIndex = true;
                                break;
                            }
                            if (c5 >= j10) {
                                continue;
                            }
                            break;
                        }
                        else if (types[jj] == typeof(char)) {
                            char c6 = *(char*)vFrom[jj];
                            char j11 = *(char*)(values[jj] + (order[k] * 2));
                            if (c6 > j11) {
                                copyFromIndex = true;
                                break;
                            }
                            if (c6 >= j11) {
                                continue;
                            }
                            break;
                        }
                        else if (types[jj] == typeof(double)) {
                            // For double the tests are > and then <. A NaN on either side passes
                            // neither, so it counts as equal and the next column decides.
                            double c7 = *(double*)vFrom[jj];
                            double j13 = *(double*)(values[jj] + (order[k] * 8));
                            if (c7 > j13) {
                                copyFromIndex = true;
                                break;
                            }
                            if (c7 < j13) {
                                break;
                            }
                            continue;
                        }
                        else if (types[jj] == typeof(float)) {
                            // float follows the same rule as double, including the NaN case.
                            float c8 = *(float*)vFrom[jj];
                            float j14 = *(float*)(values[jj] + (order[k] * 4));
                            if (c8 > j14) {
                                copyFromIndex = true;
                                break;
                            }
                            if (c8 < j14) {
                                break;
                            }
                            continue;
                        }
                        else if (types[jj] == typeof(decimal)) {
                            // 16-byte decimal. When equal, the loop moves on to the next column.
                            decimal c9 = *(decimal*)vFrom[jj];
                            decimal j15 = *(decimal*)(values[jj] + (order[k] * 16));
                            if (c9 > j15) {
                                copyFromIndex = true;
                                break;
                            }
                            if (c9 < j15) {
                                break;
                            }
                        }
                    }
                }
                // Copies the existing row when no new rows remain or when it compared greater.
                if (k < 0 || copyFromIndex) {
                    for (int i = 0; i < lengths.Length; i++) {
                        // Each column copies its own item size. char is copied as ushort, which
                        // has the same 2 bytes.
                        if (types[i] == typeof(long)) {
                            *(long*)vTo[i] = *(long*)vFrom[i];
                        }
                        else if (types[i] == typeof(int)) {
                            *(int*)vTo[i] = *(int*)vFrom[i];
                        }
                        else if (types[i] == typeof(short)) {
                            *(short*)vTo[i] = *(short*)vFrom[i];
                        }
                        else if (types[i] == typeof(sbyte)) {
                            *(sbyte*)vTo[i] = *(sbyte*)vFrom[i];
                        }
                        else if (types[i] == typeof(byte)) {
                            *(byte*)vTo[i] = *(byte*)vFrom[i];
                        }
                        else if (types[i] == typeof(char)) {
                            *(ushort*)vTo[i] = *(ushort*)vFrom[i];
                        }
                        else if (types[i] == typeof(double)) {
                            *(double*)vTo[i] = *(double*)vFrom[i];
                        }
                        else if (types[i] == typeof(float)) {
                            *(float*)vTo[i] = *(float*)vFrom[i];
                        }
                        else if (types[i] == typeof(decimal)) {
                            *(decimal*)vTo[i] = *(decimal*)vFrom[i];
                        }
                        // Read and write cursors of every column step back one item, keeping the
                        // columns aligned.
                        vTo[i] = vTo[i] - lengths[i];
                        vFrom[i] = vFrom[i] - lengths[i];
                    }
                    *iTo-- = *iFrom--;
                }
                else {
                    // Writes the new row order[k], reading each column at order[k] times its item
                    // size from the chunk start.
                    for (int i2 = 0; i2 < lengths.Length; i2++) {
                        if (types[i2] == typeof(long)) {
                            *(long*)vTo[i2] = *(long*)(values[i2] + (order[k] * 8));
                        }
                        else if (types[i2] == typeof(int)) {
                            *(int*)vTo[i2] = *(int*)(values[i2] + (order[k] * 4));
                        }
                        else if (types[i2] == typeof(short)) {
                            *(short*)vTo[i2] = *(short*)(values[i2] + (order[k] * 2));
                        }
                        else if (types[i2] == typeof(sbyte)) {
                            *(sbyte*)vTo[i2] = *(sbyte*)(values[i2] + order[k]);
                        }
                        else if (types[i2] == typeof(byte)) {
                            *(byte*)vTo[i2] = *(byte*)(values[i2] + order[k]);
                        }
                        else if (types[i2] == typeof(char)) {
                            *(ushort*)vTo[i2] = *(ushort*)(values[i2] + (order[k] * 2));
                        }
                        else if (types[i2] == typeof(double)) {
                            *(double*)vTo[i2] = *(double*)(values[i2] + (order[k] * 8));
                        }
                        else if (types[i2] == typeof(float)) {
                            *(float*)vTo[i2] = *(float*)(values[i2] + (order[k] * 4));
                        }
                        else if (types[i2] == typeof(decimal)) {
                            *(decimal*)vTo[i2] = *(decimal*)(values[i2] + (order[k] * 16));
                        }
                        // Only the write cursor moves, because existing rows were not consumed.
                        vTo[i2] = vTo[i2] - lengths[i2];
                    }
                    *iTo-- = oids[order[k]];
                    // The next smaller new row in sorted order.
                    k--;
                }
            }
            // Counts grow only after every row is placed. The cursors above were derived from the
            // counts before the merge.
            for (int l = 0; l < lengths.Length; l++) {
                _values.Columns[l].Count += oids.Length;
            }
            // The oids count grows by the same chunk length, so it stays equal to the values
            // count.
            _oids.Count += oids.Length;
            // Ends the writes opened at the start of this merge.
            _values.EndWrite();
            _oids.EndWrite();
        }
    }
}
