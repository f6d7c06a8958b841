/*
 * Builds and maintains a result column whose rows are the values of one source column, read in the
 * row order that an index's Oids column gives. Init looks up a projection already registered in
 * the column metadata under the names of the source and index columns; otherwise it creates a new
 * result column and registers it. Exec has three outcomes: it returns the result as it is, extends
 * it in place with newly appended rows through updateProjection and mergeProjection, or fills it
 * from scratch through the typed process overloads, which work in blocks of 100,000 ids. Exec,
 * updateProjection and GetResultDisplayType lock this instance. The typed overloads for long, int,
 * short, sbyte, byte, char, double, float and decimal repeat one pattern with a different element
 * type.
 */
using System;
using System.Collections.Generic;

namespace C1.DataEngine
{
    /// <summary>
    /// Represents a result column that is a projection according to an index.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal partial class Projection : UnaryOperation
    {
        /// <summary>
        /// Passes no operand to the base and does all setup in Init. With tempProjection set, the
        /// new result column is kept out of the metadata registry, so a later Init for the same
        /// column and index will not find it there.
        /// </summary>
        public Projection(IIndex index, ColumnImpl column, string name = null, bool tempProjection = false) : base(null, "")
        {
            _iIndex = null;
            Init(index, column, name, tempProjection);
        }
        /// <summary>
        /// Builds the argument list under which a projection is registered and looked up: the
        /// source column name first, then the name of each value column of the index. A BaseIndex
        /// over column A with values V gives [A, V]. A BaseIndex2 over three value columns gives
        /// four names. Any other index type yields null.
        /// </summary>
        private string[] GetNames(IIndex index, ColumnImpl column)
        {
            string[] names = null;
            if (index is BaseIndex)
            {
                var baseIndex = (BaseIndex)index;
                names = new string[] { column.FullName, baseIndex.Values.FullName };
            }
            else if (index is BaseIndex2)
            {
                var index2 = (BaseIndex2)index;
                // One slot for the source column, plus one slot for each value column of the
                // composite index.
                names = new string[index2.Values.Columns.Length + 1];
                names[0] = column.FullName;
                // The value-column names fill slots 1 onward, after the source name in slot 0.
                Utils.GetColumnNames(index2.Values).CopyTo(names, 1);
            }
            return names;
        }
        /// <summary>
        /// Chooses the result column. In order of preference it takes an existing registered
        /// projection with the same argument names, the index's own values when the index is over
        /// the projected column itself, or a new column sized for index.Count items. A newly
        /// created column is registered unless tempProjection is set.
        /// </summary>
        private void Init(IIndex index, ColumnImpl column, string name, bool tempProjection)
        {
            _name = "Projection";
            _iIndex = index;
            // Parses the optional name. Its Name part names a newly created column, and its Table
            // part can override the table below.
            ColumnId id = new ColumnId(name);
            // The result gets a table name only when the metadata keeps result or index files. In
            // that case a table given in name wins over the source column's table; in every other
            // case the table stays null.
            string table = (column.Meta.KeepFiles != KeepFileType.Results &&
                column.Meta.KeepFiles != KeepFileType.IndexAndJoin &&
                column.Meta.KeepFiles != KeepFileType.Index) ? null : string.IsNullOrEmpty(id.Table) ? column.Table : id.Table;
            _columns = new ColumnImpl[1];
            _columns[0] = column;
            string[] prjArgs = GetNames(index, column);
            // The lookup key is the operation name plus the names from GetNames. A second
            // projection of the same column through the same index therefore reuses the stored
            // column instead of building a new one.
            _resultColumn = column.Meta.Find("Projection", prjArgs, false);
            if (_resultColumn == null)
            {
                // A BaseIndex named after the projected column already holds the values in index
                // order in its Values column, so no copy is made. Exec and updateProjection return
                // early on this same name test.
                if (index is BaseIndex && index.Name == column.FullName)
                    _resultColumn = ((BaseIndex)index).Values;
                else
                {
                    // Capacity is index.Count * ItemSize bytes, one item for each index entry;
                    // 1,000 entries of an 8-byte type reserve 8,000 bytes. The parsed column name
                    // is used only when a name was passed.
                    _resultColumn = ColumnImpl.Get(column.Meta, name != null? id.Name : null, column.DisplayType, table, index.Count * column.ItemSize, column.Source);
                    // Nullability and the null marker are copied from the source, so null source
                    // values stay recognizable in the result.
                    _resultColumn.AllowNull = column.AllowNull;
                    _resultColumn.NullValue = column.NullValue;
                }
                // projection should allow null if index can contain null values
                if (_iIndex.Oids.AllowNull && !_resultColumn.AllowNull)
                {
                    // The process overloads write the result's NullValue wherever an index id
                    // equals the Oids null marker, so a marker must exist here.
                    // Utils.GetDefaultValue supplies one for the result's type.
                    _resultColumn.AllowNull = true;
                    _resultColumn.NullValue = Utils.GetDefaultValue(_resultColumn);
                }
                // Registration lets the Find above return this column on a later Init for the same
                // source column and index.
                if(!tempProjection)
                    column.Meta.Add(_resultColumn, "Projection", prjArgs, null, column.Info.Source);
            }
            else if (_resultColumn.Count == 0 && (index is BaseIndex && index.Name == column.FullName))
                _resultColumn = ((BaseIndex)index).Values;
        }

        /// <summary>
        /// Reports the source column's display type, and falls back to long when there is no source
        /// column.
        /// </summary>
        public override Type GetResultDisplayType()
        {
            lock (this)
            {
                if(_columns[0] != null)
                    return _columns[0].DisplayType;
                return typeof(long);
            }
        }

        /// <summary>
        /// Returns the result column that Init chose. Exec fills or extends it.
        /// </summary>
        public ColumnImpl Column
        {
            get
            {
                return _resultColumn;
            }
        }

        /// <summary>
        /// Appends the values for index entries beyond the current result Count. It grows the
        /// result first, then merges the new rows in batches of at most 10,000,000. With an index
        /// Count of 12 and a result Count of 10, there are 2 new rows to add.
        /// </summary>
        public void updateProjection(long count = 0)
        {
            lock (this)
            {
                // do nothing if index is excore
                if (_iIndex.Name == _columns[0].FullName)
                    return;

                // The index count is the target length here. Its difference from the result Count
                // is the number of rows still missing.
                long oldItemsCount = _iIndex.Count;
                long newItemsCount = oldItemsCount - _resultColumn.Count;

                // A positive count caps how many rows this call takes; with 2 rows missing, count
                // = 1 takes only 1. Zero, the default, takes all missing rows.
                if (count > 0)
                    newItemsCount = Math.Min(count, oldItemsCount - _resultColumn.Count);
                // Resize reserves room for the old and new rows together, because mergeProjection
                // writes the new tail in place. ItemSize 4, Count 10 and 2 new rows resize the
                // column to 48 bytes.
                _resultColumn.Resize(_resultColumn.ItemSize * (_resultColumn.Count + newItemsCount));
                // Batch size for the merge buffers. When fewer rows are new than the cap, there is
                // a single batch of exactly that size; zero new rows give a zero-length buffer and
                // no merge pass.
                long bulk = Math.Min(newItemsCount, 10000000);

                // Dispatches on the source column's element type. A type outside the nine handled
                // ones leaves the resized result's values untouched.
                updateProjection(_columns[0], newItemsCount, bulk);
                // A cancelled merge leaves the result partly shifted, so it is emptied and the next
                // Exec builds it again from the start.
                if (_cancelled)
                    _resultColumn.Count = 0;
            }
        }
        /// <summary>
        /// Returns the projection for the whole index; a range or a filter is rejected. There are
        /// three outcomes: return the result unchanged when it already matches the index length,
        /// merge in only the appended rows when a shorter non-empty result exists, or project every
        /// index entry from scratch.
        /// </summary>
        public override ColumnImpl Exec(Range range = null, ColumnImpl filterOids = null)
        {
            lock (this)
            {
                if(range != null) 
                    throw new ArgumentException("Argument 'range' must be null");
                if (filterOids != null)
                    throw new ArgumentException("Argument 'filterOids' must be null");

                Log.StartOperation(this);
                // The index is built over the projected column itself, so the result is that
                // index's values column and nothing is computed.
                if (_iIndex.Name == _columns[0].FullName)
                {
                    Log.EndOperation(this);
                    return _resultColumn;
                }
                // Oids are built on demand, because every later step reads the index through them.
                if (_iIndex != null && _iIndex.Oids == null)
                    _iIndex.Exec();

                try
                {
                    // The columns stay locked until the finally block, which releases them on
                    // every exit from the try, the early returns included.
                    LockColumns();

                    long newItemsCount = _iIndex.Oids.Count;
                    // Byte size of the index's value column or columns, used below to decide
                    // whether the source is loaded into memory. The cast assumes the index is one
                    // of the two base index types.
                    long srcSize = (_iIndex is BaseIndex) ? (_iIndex as BaseIndex).Values.Size : (_iIndex as BaseIndex2).Values.Size;

                    // The result already holds one value for each index entry, so it is up to
                    // date.
                    if (_resultColumn.Count == newItemsCount)
                    {
                        Log.EndOperation(this);
                        return _resultColumn;
                    }

                    // A gap of more than 10,000,000 missing rows is handled as a rebuild. Count is
                    // reset and the buffer is resized to the source size, so the full-build path
                    // below runs. A result Count of 5,000 against 12,000,000 index entries is
                    // above the limit.
                    if (newItemsCount - _resultColumn.Count > 10000000)
                    {
                        _resultColumn.Count = 0;
                        _resultColumn.Resize(_columns[0].Size);
                    }

                    // A non-empty result that is shorter than the index is extended in place
                    // rather than rebuilt.
                    if (_resultColumn.Count > 0)
                    {
                        Log.WriteLine("Updating...");
                        updateProjection();
                        Log.EndOperation(this);
                        return _resultColumn;
                    }

                    // For the full build, Oids and the source are opened for reading and the
                    // result for writing for the whole pass. All three are closed after process
                    // returns.
                    ColumnImpl oids = _iIndex.Oids;
                    oids.BeginRead();
                    _columns[0].BeginRead();
                    _resultColumn.BeginWrite();

                    // This flag selects the sorted read path in the process overloads; false is
                    // the path taken here.
                    bool naive = false;

                    // When the index values take up to 1,000,000,000 bytes, the whole source
                    // column is copied into a managed array and read by id. Above that, values are
                    // read one id at a time through the column.
                    bool isRAM = srcSize <= 1000000000;

                    process(_columns[0], naive, isRAM);

                    _resultColumn.EndWrite();
                    oids.EndRead();
                    _columns[0].EndRead();

                    Log.EndOperation(this);
                }
                finally
                {
                    UnlockColumns();
                }

                return _resultColumn;
            }
        }
        /// <summary>
        /// Sorts ids ascending and carries their original positions along, so order[i] tells where
        /// the i-th smallest id came from. For example, ids [7, 2, 5] become [2, 5, 7] and order
        /// becomes [1, 2, 0]. Both arrays are sorted in full, so their length must equal count.
        /// </summary>
        private static void GetOrder(long[] ids, long[] order, int count)
        {
            for (int i = 0; i < count; ++i)
                order[i] = i;
            Array.Sort(ids, order);
        }
        /// <summary>
        /// Rebuilds a projection from stored metadata. OperationColumns[0] names the projected
        /// column and OperationColumns[1] names the index column. The index column's own stored
        /// operation columns list the indexed columns.
        /// </summary>
        public static Projection Deserialize(Metadata.ColumnInfo info)
        {
            Projection col = null;
            // With exactly two operands, the index column's first operand is the single indexed
            // column, and that column's Index is used.
            if (info.OperationColumns.Length == 2)
            {
                ColumnImpl column = info.Meta.FindByFullname(info.OperationColumns[0]);
                Metadata.ColumnInfo info3 = info.Meta.GetColumnInfo(info.OperationColumns[1]);
                ColumnImpl icol = info.Meta.FindByFullname(info3.OperationColumns[0]);
                // The stored full name is passed as name, so a newly created result column takes
                // its name and table from it.
                col = new Projection(icol.Index, column, info.FullName);
            }
            else
            {
                ColumnImpl column = info.Meta.FindByFullname(info.OperationColumns[0]);
                Metadata.ColumnInfo info3 = info.Meta.GetColumnInfo(info.OperationColumns[1]);
                // In this case the indexed columns are the index column's operands from position 1
                // onward; operands [x, a, b] give a composite over a and b.
                ColumnImpl[] idxCols = new ColumnImpl[info3.OperationColumns.Length - 1];
                for (int i = 1; i < info3.OperationColumns.Length; ++i)
                    idxCols[i - 1] = info.Meta.FindByFullname(info3.OperationColumns[i]);
                MultiColumn mc = new MultiColumn(idxCols);
                col = new Projection(mc.Index, column, info.FullName);
            }
            return col;
        }

        /// <summary>
        /// Lists the columns this operation reads or writes: the index Oids, the index value column
        /// or columns, the source column and the result.
        /// </summary>
        protected override ColumnImpl[] GetColumnsForLock()
        {
            List<ColumnImpl> columns = new List<ColumnImpl>();
            columns.Add(_iIndex.Oids);
            if (_iIndex is BaseIndex)
            {
                columns.Add(((BaseIndex)_iIndex).Values);
            }
            else if (_iIndex is BaseIndex2)
            {
                columns.AddRange(((BaseIndex2)_iIndex).Values.Columns);
            }
            columns.Add(_columns[0]);
            columns.Add(_resultColumn);
            return columns.ToArray();
        }
        /// <summary>
        /// Picks a 100,000-element value buffer that matches the source column's element type and
        /// runs the typed full build. A null column or an unhandled element type writes nothing.
        /// </summary>
        private void process(ColumnImpl col, bool naive, bool isRAM)
        {
            if (col == null)
                return;
            if (col.Type == typeof(long))
                process(col, new long[100000], naive, isRAM);
            else if (col.Type == typeof(int))
                process(col, new int[100000], naive, isRAM);
            else if (col.Type == typeof(short))
                process(col, new short[100000], naive, isRAM);
            else if (col.Type == typeof(sbyte))
                process(col, new sbyte[100000], naive, isRAM);
            else if (col.Type == typeof(byte))
                process(col, new byte[100000], naive, isRAM);
            else if (col.Type == typeof(char))
                process(col, new char[100000], naive, isRAM);
            else if (col.Type == typeof(double))
                process(col, new double[100000], naive, isRAM);
            else if (col.Type == typeof(float))
                process(col, new float[100000], naive, isRAM);
            else if (col.Type == typeof(decimal))
                process(col, new decimal[100000], naive, isRAM);
        }

        /// <summary>
        /// Allocates a value buffer of bulk elements for the source type and runs the typed
        /// incremental merge. The tests are separate ifs, but a column has a single Type, so at
        /// most one of them matches.
        /// </summary>
        private void updateProjection(ColumnImpl column, long newItemsCount, long bulk)
        {
            if (column.Type == typeof(long))
                updateProjection(column, newItemsCount, bulk, new long[bulk]);
            if (column.Type == typeof(int))
                updateProjection(column, newItemsCount, bulk, new int[bulk]);
            if (column.Type == typeof(short))
                updateProjection(column, newItemsCount, bulk, new short[bulk]);
            if (column.Type == typeof(sbyte))
                updateProjection(column, newItemsCount, bulk, new sbyte[bulk]);
            if (column.Type == typeof(byte))
                updateProjection(column, newItemsCount, bulk, new byte[bulk]);
            if (column.Type == typeof(char))
                updateProjection(column, newItemsCount, bulk, new char[bulk]);
            if (column.Type == typeof(double))
                updateProjection(column, newItemsCount, bulk, new double[bulk]);
            if (column.Type == typeof(float))
                updateProjection(column, newItemsCount, bulk, new float[bulk]);
            if (column.Type == typeof(decimal))
                updateProjection(column, newItemsCount, bulk, new decimal[bulk]);
        }
        /// <summary>
        /// Reorders the new row ids by the values of the indexed columns at those rows, reading
        /// newItemsIds.Length values starting at offset. A BaseIndex sorts by its single column
        /// through Array.Sort. An Index2 sorts by all of its columns at once with Utils.sort.
        /// </summary>
        private unsafe void sortIDsBySourceColumn(long[] newItemsIds, long offset)
        {
            if (_iIndex is BaseIndex)
            {
                // The single indexed column is found by the index's name.
                ColumnImpl column = Meta.FindByFullname(_iIndex.Name);
                if (column.Type == typeof(long))
                    sortIDsBySourceColumn(column, newItemsIds, new long[newItemsIds.Length], offset);
                if (column.Type == typeof(int))
                    sortIDsBySourceColumn(column, newItemsIds, new int[newItemsIds.Length], offset);
                if (column.Type == typeof(short))
                    sortIDsBySourceColumn(column, newItemsIds, new short[newItemsIds.Length], offset);
                if (column.Type == typeof(sbyte))
                    sortIDsBySourceColumn(column, newItemsIds, new sbyte[newItemsIds.Length], offset);
                if (column.Type == typeof(byte))
                    sortIDsBySourceColumn(column, newItemsIds, new byte[newItemsIds.Length], offset);
                if (column.Type == typeof(char))
                    sortIDsBySourceColumn(column, newItemsIds, new char[newItemsIds.Length], offset);
                if (column.Type == typeof(double))
                    sortIDsBySourceColumn(column, newItemsIds, new double[newItemsIds.Length], offset);
                if (column.Type == typeof(float))
                    sortIDsBySourceColumn(column, newItemsIds, new float[newItemsIds.Length], offset);
                if (column.Type == typeof(decimal))
                    sortIDsBySourceColumn(column, newItemsIds, new decimal[newItemsIds.Length], offset);
            }
            else if (_iIndex is Index2)
            {
                // Composite index: its columns are read through raw pointers and compared column
                // by column.
                MultiColumn indexColumn = ((Index2)_iIndex).Column;

                indexColumn.BeginRead();
                var comparers = new StringIndexComparer[indexColumn.Columns.Length];
                var scolumns = new StringColumn[comparers.Length];
                for (int i = 0; i < comparers.Length; i++)
                {
                    // A column whose source is a StringColumn gets a comparer over that string
                    // storage, built with the column's null settings. The comparer slots for other
                    // columns stay null.
                    scolumns[i] = indexColumn.Columns[i].Source as StringColumn;
                    if(scolumns[i] != null)
                    {
                        scolumns[i].BeginRead();
                        comparers[i] = new StringIndexComparer(scolumns[i], indexColumn.Columns[i].AllowNull, indexColumn.Columns[i].NullValue.longValue);
                    }
                }

                // The id array is pinned so Utils.sort can reorder it through a pointer while it
                // reads column data through pColumns. The bounds 0 and Length - 1 cover the whole
                // array.
                fixed (long* pIndex = newItemsIds)
                {
                    byte*[] pColumns = new byte*[indexColumn.Columns.Length];
                    Type[] types = new Type[indexColumn.Columns.Length];
                    for (int i = 0; i < pColumns.Length; i++)
                    {
                        pColumns[i] = indexColumn.Columns[i].PtrRead;
                        types[i] = indexColumn.Columns[i].Type;
                    }
                    Utils.sort(pColumns, pIndex, 0, newItemsIds.Length - 1, types, comparers);
                }

                // Closes the read sessions opened above: the composite column, and each string
                // source that was opened.
                indexColumn.EndRead();
                for (int i = 0; i < scolumns.Length; i++)
                    if(scolumns[i] != null)
                        scolumns[i].EndRead();
            }
        }
        /// <summary>
        /// Full build for long values. Index ids are read in blocks of up to 100,000, and each id
        /// becomes the source value at that row, or the result's null marker when it equals the
        /// Oids null marker. Each block is written to the result at the position it was read from;
        /// 250,000 index entries take blocks of 100,000, 100,000 and 50,000. A cancel is noticed
        /// between blocks.
        /// </summary>
        private void process(ColumnImpl col, long[] values, bool naive, bool isRAM)
        {
            long[] ids = new long[100000];
            long[] order = null; // order of elements inside bloc - from naive projection
            if (!naive)
                order = new long[100000];

            long[] ram = null;
            if (isRAM)
            {
                // allocate memory and load 
                ram = new long[col.Count];
                // The whole source column is read once; after that, each id is a plain array
                // lookup.
                col.ReadArray(0, ram, ram.Length);
            }

            long pos = 0;
            ColumnImpl index = _iIndex.Oids;
            bool allowNull = index.AllowNull;
            // The null markers are fetched only when the Oids allow null. Otherwise both stay 0
            // and are never compared.
            long nullValue = !allowNull ? 0 : index.NullValue.longValue;
            long nullValueRes = !allowNull ? 0 : _resultColumn.NullValue.longValue;
            while (pos < index.Count && !_cancelled)
            {
                int count = (int)Math.Min(100000, index.Count - pos);

                // The last, shorter block gets arrays of exactly count elements, because GetOrder
                // sorts whole arrays. A longer ids array would pull stale ids from the previous
                // block into the sort.
                if (!naive && count < ids.Length)
                {
                    ids = new long[count];
                    order = new long[count];
                }

                // Reads the next count ids from Oids into the front of ids.
                index.ReadArray(pos, ids, count);

                if (isRAM)
                {
                    // ram -> quick
                    if (allowNull)
                    {
                        for (int i = 0; i < count; i++)
                            values[i] = ids[i] == nullValue ? nullValueRes : ram[ids[i]];
                    }
                    else
                    {
                        for (int i = 0; i < count; i++)
                            values[i] = ram[ids[i]];
                    }
                }
                else
                {
                    if (naive)
                        NaiveProjectionRead(col, ids, values, count, allowNull, nullValue, nullValueRes);
                    else
                        NaiveSortedProjectionRead(col, ids, values, order, count, allowNull, nullValue, nullValueRes);
                }
                // Each block lands at the offset it was read from, so result row pos + i matches
                // index entry pos + i.
                _resultColumn.WriteArray(pos, values, count);

                pos += count;
            }
        }
        /// <summary>
        /// Single-column sort on long keys. It reads one source value for each new id starting at
        /// offset, then sorts those values and carries the ids along, leaving the ids in key order.
        /// </summary>
        private unsafe void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, long[] newItems, long offset)
        {
            srcColumn.BeginRead();
            srcColumn.ReadArray(offset, newItems, newItems.Length);
            srcColumn.EndRead();
            // Array.Sort(keys, items) moves newItemsIds in step with the keys; the value array is
            // only scratch space.
            Array.Sort(newItems, newItemsIds);
        }
        /// <summary>
        /// Incremental merge for long values. Each batch's ids start at the current result Count
        /// and cover up to bulk rows; the batch is sorted by source value and merged, which raises
        /// Count, so the next batch starts after it. Count 10 with 25 new rows and bulk 10 gives
        /// batches 10..19, 20..29 and 30..34.
        /// </summary>
        private unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, long[] newValues)
        {
            long[] oids = new long[bulk];
            long pos = 0, count;

            while (pos < newItemsCount)
            {
                count = Math.Min(newItemsCount - pos, bulk);
                // A final short batch gets arrays of its own length, because the sort reads
                // exactly newItemsIds.Length source values.
                if (count != bulk)
                {
                    oids = new long[count];
                    newValues = new long[count];
                }

                long size = _resultColumn.Count;
                // New rows follow the rows already projected, so their ids are Count, Count + 1,
                // and so on.
                for (int i = 0; i < count; i++)
                    oids[i] = size + i;

                // Sorted by key, starting at the first new row.
                sortIDsBySourceColumn(oids, size);

                column.BeginRead();
                // The source column's pointer is passed as the value base, so mergeProjection
                // reads each new row's value at that row's id.
                mergeProjection(_resultColumn, oids, (long*)column.PtrRead, count); // merge new ids with new values

                column.EndRead();
                pos += count;
            }
        }
        /// <summary>
        /// Merges newly appended rows into an existing long projection in place, without a second
        /// buffer. _iIndex.Oids holds row ids in sorted order. Ids below the old projection count
        /// were projected earlier, and they appear in the same relative order as in the old
        /// projection. Ids at or above it are new rows, and their values are read directly from the
        /// source at that id; ids past the rows merged in this call are skipped. The merge runs
        /// from the last index entry backwards. It writes into
        /// the tail that Resize reserved, so old values slide right before anything overwrites
        /// them. Example: an old Count of 3 and 2 new rows gives target at slot 2 and pTarget at
        /// slot 4.
        /// </summary>
        private unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, long* newValues, long newItemsCount)
        {
            ColumnImpl index = _iIndex.Oids;
            index.BeginRead();
            projection.BeginWrite();

            long oldProjectionCount = projection.Count;
            // Count 3 with 8-byte items puts target at byte 16 (3 * 8 - 8), the last old value.
            long* target = (long*)(((byte*)projection.PtrRead + (oldProjectionCount * 8)) - 8); // end pointer in old projection column minus 1 - space for merging
            long* pTarget = target + newItemsCount; // end position that needs to be set, starting point for target pointer
            long* pIndex = (long*)((long*)index.PtrRead + index.Count); // old index column end
            long* pIStart = (long*)index.PtrRead; // old index column start
            while (pIndex != pIStart && !_cancelled) // starting with end
            {
                --pIndex;
                long oldIndex = *pIndex;
                // An id below the old count takes the next old value from the back, so each old
                // value moves up by the number of new rows still to place.
                if (oldIndex < oldProjectionCount)
                    *pTarget-- = *target--; // write old value
                else if (oldIndex < oldProjectionCount + newItemsCount)
                {
                    *pTarget-- = *(newValues + oldIndex); // write new values
                    // Once every new row has been placed, pTarget meets target, and the remaining
                    // old values already sit in their final slots.
                    if (pTarget == target) // if pointers are at the same position, merging is finished
                        break;
                }
            }
            // Count covers the old rows and the merged new rows even if the loop stopped early
            // through cancellation; updateProjection then empties the result.
            projection.Count = oldProjectionCount + newItemsCount;
            index.EndRead();
            projection.EndWrite();
        }
        /// <summary>
        /// Sorted read for long values. The ids are sorted first, so the source is read in
        /// ascending row order, and each value is written back to the slot its id held before the
        /// sort. ids is left sorted afterwards.
        /// </summary>
        private static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, long[] values, long[] order, int count, bool allowNull, long nullValue, long nullValueRes)
        {
            GetOrder(ids, order, count);
            if (allowNull)
            {
                for (int i = 0; i < count; ++i)
                    values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    values[order[i]] = col.Read(ids[i], out values[order[i]]);
            }
        }
        /// <summary>
        /// Unsorted read for long values: each id is read from the source in index order and its
        /// value stored at the same position, or the null marker stored for a null id.
        /// </summary>
        private static void NaiveProjectionRead(ColumnImpl col, long[] ids, long[] values, int count, bool allowNull, long nullValue, long nullValueRes)
        {
            if (allowNull)
            {
                for (int i = 0; i < count; ++i)
                    values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    values[i] = col.Read(ids[i], out values[i]);
            }
        }
        /// <summary>
        /// Full build for int values. It follows the long overload: block-wise reads of Oids, then
        /// either a lookup in a RAM copy or a sorted read from the column, and a write of each
        /// block at its own offset. The result's null marker is read as intValue.
        /// </summary>
        private void process(ColumnImpl col, int[] values, bool naive, bool isRAM)
        {
            long[] ids = new long[100000];
            long[] order = null; // order of elements inside bloc - from naive projection
            if (!naive)
                order = new long[100000];

            int[] ram = null;
            if (isRAM)
            {
                // allocate memory and load 
                ram = new int[col.Count];
                // A source of 1,000 rows becomes a 1,000-element int array, indexed directly by
                // row id.
                col.ReadArray(0, ram, ram.Length);
            }

            long pos = 0;
            ColumnImpl index = _iIndex.Oids;
            bool allowNull = index.AllowNull;
            long nullValue = !allowNull ? 0 : index.NullValue.longValue;
            int nullValueRes = !allowNull ? 0 : _resultColumn.NullValue.intValue;
            while (pos < index.Count && !_cancelled)
            {
                int count = (int)Math.Min(100000, index.Count - pos);

                // A block shorter than 100,000 gets exact-size arrays, so GetOrder sorts only this
                // block's ids.
                if (!naive && count < ids.Length)
                {
                    ids = new long[count];
                    order = new long[count];
                }

                index.ReadArray(pos, ids, count);

                if (isRAM)
                {
                    // ram -> quick
                    if (allowNull)
                    {
                        // An id equal to the Oids null marker has no source row, so it maps to the
                        // result's null value instead of indexing ram.
                        for (int i = 0; i < count; i++)
                            values[i] = ids[i] == nullValue ? nullValueRes : ram[ids[i]];
                    }
                    else
                    {
                        for (int i = 0; i < count; i++)
                            values[i] = ram[ids[i]];
                    }
                }
                else
                {
                    if (naive)
                        NaiveProjectionRead(col, ids, values, count, allowNull, nullValue, nullValueRes);
                    else
                        NaiveSortedProjectionRead(col, ids, values, order, count, allowNull, nullValue, nullValueRes);
                }
                _resultColumn.WriteArray(pos, values, count);

                pos += count;
            }
        }
        /// <summary>
        /// Sorts new ids by their int key at rows offset onward. Keys [9, 4] for ids [10, 11]
        /// reorder the ids to [11, 10].
        /// </summary>
        private unsafe void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, int[] newItems, long offset)
        {
            srcColumn.BeginRead();
            srcColumn.ReadArray(offset, newItems, newItems.Length);
            srcColumn.EndRead();
            Array.Sort(newItems, newItemsIds);
        }
        /// <summary>
        /// Incremental merge for int values, in batches of up to bulk rows. Each batch is sorted,
        /// then merged into the result tail.
        /// </summary>
        private unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, int[] newValues)
        {
            long[] oids = new long[bulk];
            long pos = 0, count;

            while (pos < newItemsCount)
            {
                count = Math.Min(newItemsCount - pos, bulk);
                if (count != bulk)
                {
                    oids = new long[count];
                    newValues = new int[count];
                }

                long size = _resultColumn.Count;
                // With Count 10 and a batch of 3, the ids are 10, 11 and 12.
                for (int i = 0; i < count; i++)
                    oids[i] = size + i;

                sortIDsBySourceColumn(oids, size);

                column.BeginRead();
                mergeProjection(_resultColumn, oids, (int*)column.PtrRead, count); // merge new ids with new values

                column.EndRead();
                pos += count;
            }
        }
        /// <summary>
        /// The same backward in-place merge as the long overload, with 4-byte elements.
        /// </summary>
        private unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, int* newValues, long newItemsCount)
        {
            ColumnImpl index = _iIndex.Oids;
            index.BeginRead();
            projection.BeginWrite();

            long oldProjectionCount = projection.Count;
            // With Count 3, the last old int sits at byte 8 (3 * 4 - 4).
            int* target = (int*)(((byte*)projection.PtrRead + (oldProjectionCount * 4)) - 4); // end pointer in old projection column minus 1 - space for merging
            // Two new rows put the first write slot at element 4, two slots past target.
            int* pTarget = target + newItemsCount; // end position that needs to be set, starting point for target pointer
            long* pIndex = (long*)((long*)index.PtrRead + index.Count); // old index column end
            long* pIStart = (long*)index.PtrRead; // old index column start
            while (pIndex != pIStart && !_cancelled) // starting with end
            {
                --pIndex;
                long oldIndex = *pIndex;
                // Old rows are copied down from the back, and rows in the new range read the
                // source at their id. Ids at or beyond oldProjectionCount + newItemsCount belong
                // to later batches and are skipped.
                if (oldIndex < oldProjectionCount)
                    *pTarget-- = *target--; // write old value
                else if (oldIndex < oldProjectionCount + newItemsCount)
                {
                    *pTarget-- = *(newValues + oldIndex); // write new values
                    if (pTarget == target) // if pointers are at the same position, merging is finished
                        break;
                }
            }
            // Setting Count after the loop makes the next batch's ids start right after these
            // rows; 3 old and 2 new rows give Count 5.
            projection.Count = oldProjectionCount + newItemsCount;
            index.EndRead();
            projection.EndWrite();
        }
        /// <summary>
        /// Sorted int read: after GetOrder, values[order[i]] receives the value of the i-th
        /// smallest id, so the block keeps index order.
        /// </summary>
        private static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, int[] values, long[] order, int count, bool allowNull, long nullValue, int nullValueRes)
        {
            GetOrder(ids, order, count);
            if (allowNull)
            {
                for (int i = 0; i < count; ++i)
                    values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    values[order[i]] = col.Read(ids[i], out values[order[i]]);
            }
        }
        /// <summary>
        /// Reads each int value in index order, and stores the null marker for each null id.
        /// </summary>
        private static void NaiveProjectionRead(ColumnImpl col, long[] ids, int[] values, int count, bool allowNull, long nullValue, int nullValueRes)
        {
            if (allowNull)
            {
                for (int i = 0; i < count; ++i)
                    values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    values[i] = col.Read(ids[i], out values[i]);
            }
        }
        /// <summary>
        /// Full build for short values. When the Oids disallow null, the null marker defaults to
        /// (short)0 and is never used.
        /// </summary>
        private void process(ColumnImpl col, short[] values, bool naive, bool isRAM)
        {
            long[] ids = new long[100000];
            long[] order = null; // order of elements inside bloc - from naive projection
            if (!naive)
                order = new long[100000];

            short[] ram = null;
            if (isRAM)
            {
                // allocate memory and load 
                ram = new short[col.Count];
                // Whole-column copy; row id n reads ram[n].
                col.ReadArray(0, ram, ram.Length);
            }

            long pos = 0;
            ColumnImpl index = _iIndex.Oids;
            bool allowNull = index.AllowNull;
            long nullValue = !allowNull ? 0 : index.NullValue.longValue;
            short nullValueRes = !allowNull ? (short)0 : _resultColumn.NullValue.shortValue;
            while (pos < index.Count && !_cancelled)
            {
                int count = (int)Math.Min(100000, index.Count - pos);

                // An exact-size last block keeps stale ids out of the whole-array sort in
                // GetOrder.
                if (!naive && count < ids.Length)
                {
                    ids = new long[count];
                    order = new long[count];
                }

                index.ReadArray(pos, ids, count);

                if (isRAM)
                {
                    // ram -> quick
                    if (allowNull)
                    {
                        for (int i = 0; i < count; i++)
                            values[i] = ids[i] == nullValue ? nullValueRes : ram[ids[i]];
                    }
                    else
                    {
                        for (int i = 0; i < count; i++)
                            values[i] = ram[ids[i]];
                    }
                }
                else
                {
                    if (naive)
                        NaiveProjectionRead(col, ids, values, count, allowNull, nullValue, nullValueRes);
                    else
                        NaiveSortedProjectionRead(col, ids, values, order, count, allowNull, nullValue, nullValueRes);
                }
                _resultColumn.WriteArray(pos, values, count);

                pos += count;
            }
        }
        /// <summary>
        /// Sorts new ids by their short key. Array.Sort is not stable, so ids with equal keys end
        /// in no defined order.
        /// </summary>
        private unsafe void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, short[] newItems, long offset)
        {
            srcColumn.BeginRead();
            srcColumn.ReadArray(offset, newItems, newItems.Length);
            srcColumn.EndRead();
            Array.Sort(newItems, newItemsIds);
        }
        /// <summary>
        /// Incremental merge for short values. Each batch of up to bulk rows raises Count before
        /// the next batch computes its ids.
        /// </summary>
        private unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, short[] newValues)
        {
            long[] oids = new long[bulk];
            long pos = 0, count;

            while (pos < newItemsCount)
            {
                count = Math.Min(newItemsCount - pos, bulk);
                if (count != bulk)
                {
                    oids = new long[count];
                    newValues = new short[count];
                }

                long size = _resultColumn.Count;
                for (int i = 0; i < count; i++)
                    oids[i] = size + i;

                sortIDsBySourceColumn(oids, size);

                column.BeginRead();
                mergeProjection(_resultColumn, oids, (short*)column.PtrRead, count); // merge new ids with new values

                column.EndRead();
                pos += count;
            }
        }
        /// <summary>
        /// Backward in-place merge for 2-byte short elements.
        /// </summary>
        private unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, short* newValues, long newItemsCount)
        {
            ColumnImpl index = _iIndex.Oids;
            index.BeginRead();
            projection.BeginWrite();

            long oldProjectionCount = projection.Count;
            // Count 3 places target at byte 4 (3 * 2 - 2), the last old short.
            short* target = (short*)(((byte*)projection.PtrRead + (oldProjectionCount * 2)) - 2); // end pointer in old projection column minus 1 - space for merging
            short* pTarget = target + newItemsCount; // end position that needs to be set, starting point for target pointer
            long* pIndex = (long*)((long*)index.PtrRead + index.Count); // old index column end
            long* pIStart = (long*)index.PtrRead; // old index column start
            while (pIndex != pIStart && !_cancelled) // starting with end
            {
                --pIndex;
                long oldIndex = *pIndex;
                // Index entries are visited from the last, so the highest result slot is filled
                // first and no old value is overwritten before it has moved.
                if (oldIndex < oldProjectionCount)
                    *pTarget-- = *target--; // write old value
                else if (oldIndex < oldProjectionCount + newItemsCount)
                {
                    *pTarget-- = *(newValues + oldIndex); // write new values
                    // Stops as soon as all new rows are in. The remaining index entries refer only
                    // to old values that are already in place, or to later rows.
                    if (pTarget == target) // if pointers are at the same position, merging is finished
                        break;
                }
            }
            projection.Count = oldProjectionCount + newItemsCount;
            index.EndRead();
            projection.EndWrite();
        }
        /// <summary>
        /// Sorted short read: ids are ordered so the column is read in ascending row order, and
        /// order puts each value back at its block position.
        /// </summary>
        private static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, short[] values, long[] order, int count, bool allowNull, long nullValue, short nullValueRes)
        {
            GetOrder(ids, order, count);
            if (allowNull)
            {
                for (int i = 0; i < count; ++i)
                    values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    values[order[i]] = col.Read(ids[i], out values[order[i]]);
            }
        }
        /// <summary>
        /// Reads each short value in index order, and stores the null marker for each null id.
        /// </summary>
        private static void NaiveProjectionRead(ColumnImpl col, long[] ids, short[] values, int count, bool allowNull, long nullValue, short nullValueRes)
        {
            if (allowNull)
            {
                for (int i = 0; i < count; ++i)
                    values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    values[i] = col.Read(ids[i], out values[i]);
            }
        }
        /// <summary>
        /// Full build for sbyte values, using the same block, RAM and sorted-read steps as the
        /// other element types.
        /// </summary>
        private void process(ColumnImpl col, sbyte[] values, bool naive, bool isRAM)
        {
            long[] ids = new long[100000];
            long[] order = null; // order of elements inside bloc - from naive projection
            if (!naive)
                order = new long[100000];

            sbyte[] ram = null;
            if (isRAM)
            {
                // allocate memory and load 
                ram = new sbyte[col.Count];
                // One byte per row, so a RAM copy of N rows takes N bytes.
                col.ReadArray(0, ram, ram.Length);
            }

            long pos = 0;
            ColumnImpl index = _iIndex.Oids;
            bool allowNull = index.AllowNull;
            long nullValue = !allowNull ? 0 : index.NullValue.longValue;
            // The signed-byte null marker; it is 0 and never used when the Oids disallow null.
            sbyte nullValueRes = !allowNull ? (sbyte)0 : _resultColumn.NullValue.sbyteValue;
            while (pos < index.Count && !_cancelled)
            {
                int count = (int)Math.Min(100000, index.Count - pos);

                // Exact-size arrays for the final block, because GetOrder sorts whole arrays.
                if (!naive && count < ids.Length)
                {
                    ids = new long[count];
                    order = new long[count];
                }

                index.ReadArray(pos, ids, count);

                if (isRAM)
                {
                    // ram -> quick
                    if (allowNull)
                    {
                        for (int i = 0; i < count; i++)
                            values[i] = ids[i] == nullValue ? nullValueRes : ram[ids[i]];
                    }
                    else
                    {
                        for (int i = 0; i < count; i++)
                            values[i] = ram[ids[i]];
                    }
                }
                else
                {
                    if (naive)
                        NaiveProjectionRead(col, ids, values, count, allowNull, nullValue, nullValueRes);
                    else
                        NaiveSortedProjectionRead(col, ids, values, order, count, allowNull, nullValue, nullValueRes);
                }
                _resultColumn.WriteArray(pos, values, count);

                pos += count;
            }
        }
        /// <summary>
        /// Sorts new ids by their sbyte key at rows offset onward.
        /// </summary>
        private unsafe void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, sbyte[] newItems, long offset)
        {
            srcColumn.BeginRead();
            srcColumn.ReadArray(offset, newItems, newItems.Length);
            srcColumn.EndRead();
            Array.Sort(newItems, newItemsIds);
        }
        /// <summary>
        /// Incremental merge for sbyte values, one sorted batch at a time.
        /// </summary>
        private unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, sbyte[] newValues)
        {
            long[] oids = new long[bulk];
            long pos = 0, count;

            while (pos < newItemsCount)
            {
                count = Math.Min(newItemsCount - pos, bulk);
                if (count != bulk)
                {
                    oids = new long[count];
                    newValues = new sbyte[count];
                }

                long size = _resultColumn.Count;
                for (int i = 0; i < count; i++)
                    oids[i] = size + i;

                sortIDsBySourceColumn(oids, size);

                column.BeginRead();
                mergeProjection(_resultColumn, oids, (sbyte*)column.PtrRead, count); // merge new ids with new values

                column.EndRead();
                pos += count;
            }
        }
        /// <summary>
        /// Backward in-place merge for 1-byte sbyte elements.
        /// </summary>
        private unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, sbyte* newValues, long newItemsCount)
        {
            ColumnImpl index = _iIndex.Oids;
            index.BeginRead();
            projection.BeginWrite();

            long oldProjectionCount = projection.Count;
            // With 1-byte elements, the byte offset equals the element index; Count 3 gives target
            // at byte 2.
            sbyte* target = (sbyte*)(((byte*)projection.PtrRead + (oldProjectionCount)) - 1); // end pointer in old projection column minus 1 - space for merging
            sbyte* pTarget = target + newItemsCount; // end position that needs to be set, starting point for target pointer
            long* pIndex = (long*)((long*)index.PtrRead + index.Count); // old index column end
            long* pIStart = (long*)index.PtrRead; // old index column start
            while (pIndex != pIStart && !_cancelled) // starting with end
            {
                --pIndex;
                long oldIndex = *pIndex;
                // Ids below the old count move an old value up. Ids in the batch range pull the
                // source value at that id.
                if (oldIndex < oldProjectionCount)
                    *pTarget-- = *target--; // write old value
                else if (oldIndex < oldProjectionCount + newItemsCount)
                {
                    *pTarget-- = *(newValues + oldIndex); // write new values
                    if (pTarget == target) // if pointers are at the same position, merging is finished
                        break;
                }
            }
            projection.Count = oldProjectionCount + newItemsCount;
            index.EndRead();
            projection.EndWrite();
        }
        /// <summary>
        /// Sorted sbyte read: values land at their original block positions through order.
        /// </summary>
        private static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, sbyte[] values, long[] order, int count, bool allowNull, long nullValue, sbyte nullValueRes)
        {
            GetOrder(ids, order, count);
            if (allowNull)
            {
                for (int i = 0; i < count; ++i)
                    values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    values[order[i]] = col.Read(ids[i], out values[order[i]]);
            }
        }
        /// <summary>
        /// Reads each sbyte value in index order, and stores the null marker for each null id.
        /// </summary>
        private static void NaiveProjectionRead(ColumnImpl col, long[] ids, sbyte[] values, int count, bool allowNull, long nullValue, sbyte nullValueRes)
        {
            if (allowNull)
            {
                for (int i = 0; i < count; ++i)
                    values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    values[i] = col.Read(ids[i], out values[i]);
            }
        }
        /// <summary>
        /// Full build for byte values, using the same block, RAM and sorted-read steps as the other
        /// element types.
        /// </summary>
        private void process(ColumnImpl col, byte[] values, bool naive, bool isRAM)
        {
            long[] ids = new long[100000];
            long[] order = null; // order of elements inside bloc - from naive projection
            if (!naive)
                order = new long[100000];

            byte[] ram = null;
            if (isRAM)
            {
                // allocate memory and load 
                ram = new byte[col.Count];
                // The RAM copy is indexed by row id, so the id read from Oids is used as the array
                // index.
                col.ReadArray(0, ram, ram.Length);
            }

            long pos = 0;
            ColumnImpl index = _iIndex.Oids;
            bool allowNull = index.AllowNull;
            long nullValue = !allowNull ? 0 : index.NullValue.longValue;
            // The byte null marker is 0 when nulls are disallowed, in which case it is never used.
            byte nullValueRes = !allowNull ? (byte)0 : _resultColumn.NullValue.byteValue;
            while (pos < index.Count && !_cancelled)
            {
                int count = (int)Math.Min(100000, index.Count - pos);

                // The last block is sized exactly, so the whole-array sort sees only current ids.
                if (!naive && count < ids.Length)
                {
                    ids = new long[count];
                    order = new long[count];
                }

                index.ReadArray(pos, ids, count);

                if (isRAM)
                {
                    // ram -> quick
                    if (allowNull)
                    {
                        for (int i = 0; i < count; i++)
                            values[i] = ids[i] == nullValue ? nullValueRes : ram[ids[i]];
                    }
                    else
                    {
                        for (int i = 0; i < count; i++)
                            values[i] = ram[ids[i]];
                    }
                }
                else
                {
                    if (naive)
                        NaiveProjectionRead(col, ids, values, count, allowNull, nullValue, nullValueRes);
                    else
                        NaiveSortedProjectionRead(col, ids, values, order, count, allowNull, nullValue, nullValueRes);
                }
                _resultColumn.WriteArray(pos, values, count);

                pos += count;
            }
        }
        /// <summary>
        /// Sorts new ids by their byte key. For ids [20, 21, 22] with keys [3, 1, 2], the ids
        /// become [21, 22, 20].
        /// </summary>
        private unsafe void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, byte[] newItems, long offset)
        {
            srcColumn.BeginRead();
            srcColumn.ReadArray(offset, newItems, newItems.Length);
            srcColumn.EndRead();
            Array.Sort(newItems, newItemsIds);
        }
        /// <summary>
        /// Incremental merge for byte values; each batch's ids begin at the Count left by the
        /// previous batch.
        /// </summary>
        private unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, byte[] newValues)
        {
            long[] oids = new long[bulk];
            long pos = 0, count;

            while (pos < newItemsCount)
            {
                count = Math.Min(newItemsCount - pos, bulk);
                if (count != bulk)
                {
                    oids = new long[count];
                    newValues = new byte[count];
                }

                long size = _resultColumn.Count;
                for (int i = 0; i < count; i++)
                    oids[i] = size + i;

                sortIDsBySourceColumn(oids, size);

                column.BeginRead();
                mergeProjection(_resultColumn, oids, (byte*)column.PtrRead, count); // merge new ids with new values

                column.EndRead();
                pos += count;
            }
        }
        /// <summary>
        /// Backward in-place merge for 1-byte elements.
        /// </summary>
        private unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, byte* newValues, long newItemsCount)
        {
            ColumnImpl index = _iIndex.Oids;
            index.BeginRead();
            projection.BeginWrite();

            long oldProjectionCount =  projection.Count;
            // Count 3 gives target at byte 2; with 2 new rows, pTarget starts at byte 4.
            byte* target = (byte*)((byte*)projection.PtrRead + (oldProjectionCount * 1)) - 1; // end pointer in old projection column minus 1 - space for merging
            byte* pTarget = target + newItemsCount; // end position that needs to be set, starting point for target pointer
            long* pIndex = (long*)((long*)index.PtrRead + index.Count); // old index column end
            long* pIStart = (long*)index.PtrRead; // old index column start
            while (pIndex != pIStart && !_cancelled) // starting with end
            {
                --pIndex;
                long oldIndex = *pIndex;
                // Each old value is copied once, from its old slot to a slot that is higher by the
                // number of new rows not yet written.
                if (oldIndex < oldProjectionCount)
                    *pTarget-- = *target--; // write old value
                else if (oldIndex < oldProjectionCount + newItemsCount)
                {
                    *pTarget-- = *(newValues + oldIndex); // write new values
                    if (pTarget == target) // if pointers are at the same position, merging is finished
                        break;
                }
            }
            projection.Count = oldProjectionCount + newItemsCount;
            index.EndRead();
            projection.EndWrite();
        }
        /// <summary>
        /// Sorted byte read: the column is read in ascending id order, and the values are scattered
        /// back through order.
        /// </summary>
        private static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, byte[] values, long[] order, int count, bool allowNull, long nullValue, byte nullValueRes)
        {
            GetOrder(ids, order, count);
            if (allowNull)
            {
                for (int i = 0; i < count; ++i)
                    values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    values[order[i]] = col.Read(ids[i], out values[order[i]]);
            }
        }
        /// <summary>
        /// Reads each byte value in index order, and stores the null marker for each null id.
        /// </summary>
        private static void NaiveProjectionRead(ColumnImpl col, long[] ids, byte[] values, int count, bool allowNull, long nullValue, byte nullValueRes)
        {
            if (allowNull)
            {
                for (int i = 0; i < count; ++i)
                    values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    values[i] = col.Read(ids[i], out values[i]);
            }
        }
        /// <summary>
        /// Full build for char values, using the same block, RAM and sorted-read steps as the other
        /// element types.
        /// </summary>
        private void process(ColumnImpl col, char[] values, bool naive, bool isRAM)
        {
            long[] ids = new long[100000];
            long[] order = null; // order of elements inside bloc - from naive projection
            if (!naive)
                order = new long[100000];

            char[] ram = null;
            if (isRAM)
            {
                // allocate memory and load 
                ram = new char[col.Count];
                // Two bytes per row in the RAM copy.
                col.ReadArray(0, ram, ram.Length);
            }

            long pos = 0;
            ColumnImpl index = _iIndex.Oids;
            bool allowNull = index.AllowNull;
            long nullValue = !allowNull ? 0 : index.NullValue.longValue;
            // The char null marker falls back to '\0' when nulls are disallowed, and is then never
            // used.
            char nullValueRes = !allowNull ? '\0' : _resultColumn.NullValue.charValue;
            while (pos < index.Count && !_cancelled)
            {
                int count = (int)Math.Min(100000, index.Count - pos);

                // The final block is sized to count, for the whole-array sort in GetOrder.
                if (!naive && count < ids.Length)
                {
                    ids = new long[count];
                    order = new long[count];
                }

                index.ReadArray(pos, ids, count);

                if (isRAM)
                {
                    // ram -> quick
                    if (allowNull)
                    {
                        for (int i = 0; i < count; i++)
                            values[i] = ids[i] == nullValue ? nullValueRes : ram[ids[i]];
                    }
                    else
                    {
                        for (int i = 0; i < count; i++)
                            values[i] = ram[ids[i]];
                    }
                }
                else
                {
                    if (naive)
                        NaiveProjectionRead(col, ids, values, count, allowNull, nullValue, nullValueRes);
                    else
                        NaiveSortedProjectionRead(col, ids, values, order, count, allowNull, nullValue, nullValueRes);
                }
                _resultColumn.WriteArray(pos, values, count);

                pos += count;
            }
        }
        /// <summary>
        /// Sorts new ids by their char key, in ordinal character order.
        /// </summary>
        private unsafe void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, char[] newItems, long offset)
        {
            srcColumn.BeginRead();
            srcColumn.ReadArray(offset, newItems, newItems.Length);
            srcColumn.EndRead();
            Array.Sort(newItems, newItemsIds);
        }
        /// <summary>
        /// Incremental merge for char values, one sorted batch at a time.
        /// </summary>
        private unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, char[] newValues)
        {
            long[] oids = new long[bulk];
            long pos = 0, count;

            while (pos < newItemsCount)
            {
                count = Math.Min(newItemsCount - pos, bulk);
                if (count != bulk)
                {
                    oids = new long[count];
                    newValues = new char[count];
                }

                long size = _resultColumn.Count;
                for (int i = 0; i < count; i++)
                    oids[i] = size + i;

                sortIDsBySourceColumn(oids, size);

                column.BeginRead();
                mergeProjection(_resultColumn, oids, (char*)column.PtrRead, count); // merge new ids with new values

                column.EndRead();
                pos += count;
            }
        }
        /// <summary>
        /// Backward in-place merge for 2-byte char elements.
        /// </summary>
        private unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, char* newValues, long newItemsCount)
        {
            ColumnImpl index = _iIndex.Oids;
            index.BeginRead();
            projection.BeginWrite();

            long oldProjectionCount = projection.Count;
            // Count 3 places target at byte 4 (3 * 2 - 2).
            char* target = (char*)(((byte*)projection.PtrRead + (oldProjectionCount * 2)) - 2); // end pointer in old projection column minus 1 - space for merging
            char* pTarget = target + newItemsCount; // end position that needs to be set, starting point for target pointer
            long* pIndex = (long*)((long*)index.PtrRead + index.Count); // old index column end
            long* pIStart = (long*)index.PtrRead; // old index column start
            while (pIndex != pIStart && !_cancelled) // starting with end
            {
                --pIndex;
                long oldIndex = *pIndex;
                // Ids below the old count shift old values up; ids in the batch range read the
                // source at their id.
                if (oldIndex < oldProjectionCount)
                    *pTarget-- = *target--; // write old value
                else if (oldIndex < oldProjectionCount + newItemsCount)
                {
                    *pTarget-- = (char)*(newValues + oldIndex); // write new values
                    if (pTarget == target) // if pointers are at the same position, merging is finished
                        break;
                }
            }
            projection.Count = oldProjectionCount + newItemsCount;
            index.EndRead();
            projection.EndWrite();
        }
        /// <summary>
        /// Sorted char read: ascending id order for the column reads, and order restores the block
        /// positions.
        /// </summary>
        private static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, char[] values, long[] order, int count, bool allowNull, long nullValue, char nullValueRes)
        {
            GetOrder(ids, order, count);
            if (allowNull)
            {
                for (int i = 0; i < count; ++i)
                    values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    values[order[i]] = col.Read(ids[i], out values[order[i]]);
            }
        }
        /// <summary>
        /// Reads each char value in index order, and stores the null marker for each null id.
        /// </summary>
        private static void NaiveProjectionRead(ColumnImpl col, long[] ids, char[] values, int count, bool allowNull, long nullValue, char nullValueRes)
        {
            if (allowNull)
            {
                for (int i = 0; i < count; ++i)
                    values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    values[i] = col.Read(ids[i], out values[i]);
            }
        }
        /// <summary>
        /// Full build for double values, using the same block, RAM and sorted-read steps as the
        /// other element types.
        /// </summary>
        private void process(ColumnImpl col, double[] values, bool naive, bool isRAM)
        {
            long[] ids = new long[100000];
            long[] order = null; // order of elements inside bloc - from naive projection
            if (!naive)
                order = new long[100000];

            double[] ram = null;
            if (isRAM)
            {
                // allocate memory and load 
                ram = new double[col.Count];
                // Eight bytes per row in the RAM copy, so 1,000,000 rows take 8,000,000 bytes.
                col.ReadArray(0, ram, ram.Length);
            }

            long pos = 0;
            ColumnImpl index = _iIndex.Oids;
            bool allowNull = index.AllowNull;
            long nullValue = !allowNull ? 0 : index.NullValue.longValue;
            // The double null marker is 0 when nulls are disallowed, and is then never used.
            double nullValueRes = !allowNull ? 0 : _resultColumn.NullValue.doubleValue;
            while (pos < index.Count && !_cancelled)
            {
                int count = (int)Math.Min(100000, index.Count - pos);

                // The final block is sized to count, so GetOrder sorts only live ids.
                if (!naive && count < ids.Length)
                {
                    ids = new long[count];
                    order = new long[count];
                }

                index.ReadArray(pos, ids, count);

                if (isRAM)
                {
                    // ram -> quick
                    if (allowNull)
                    {
                        for (int i = 0; i < count; i++)
                            values[i] = ids[i] == nullValue ? nullValueRes : ram[ids[i]];
                    }
                    else
                    {
                        for (int i = 0; i < count; i++)
                            values[i] = ram[ids[i]];
                    }
                }
                else
                {
                    if (naive)
                        NaiveProjectionRead(col, ids, values, count, allowNull, nullValue, nullValueRes);
                    else
                        NaiveSortedProjectionRead(col, ids, values, order, count, allowNull, nullValue, nullValueRes);
                }
                _resultColumn.WriteArray(pos, values, count);

                pos += count;
            }
        }
        /// <summary>
        /// Sorts new ids by their double key, through Array.Sort's default comparison for double.
        /// </summary>
        private unsafe void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, double[] newItems, long offset)
        {
            srcColumn.BeginRead();
            srcColumn.ReadArray(offset, newItems, newItems.Length);
            srcColumn.EndRead();
            Array.Sort(newItems, newItemsIds);
        }
        /// <summary>
        /// Incremental merge for double values, one sorted batch at a time.
        /// </summary>
        private unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, double[] newValues)
        {
            long[] oids = new long[bulk];
            long pos = 0, count;

            while (pos < newItemsCount)
            {
                count = Math.Min(newItemsCount - pos, bulk);
                if (count != bulk)
                {
                    oids = new long[count];
                    newValues = new double[count];
                }

                long size = _resultColumn.Count;
                for (int i = 0; i < count; i++)
                    oids[i] = size + i;

                sortIDsBySourceColumn(oids, size);

                column.BeginRead();
                mergeProjection(_resultColumn, oids, (double*)column.PtrRead, count); // merge new ids with new values

                column.EndRead();
                pos += count;
            }
        }
        /// <summary>
        /// Backward in-place merge for 8-byte double elements.
        /// </summary>
        private unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, double* newValues, long newItemsCount)
        {
            ColumnImpl index = _iIndex.Oids;
            index.BeginRead();
            projection.BeginWrite();

            long oldProjectionCount = projection.Count;
            // Count 3 places target at byte 16 (3 * 8 - 8); with 2 new rows, pTarget starts at
            // byte 32.
            double* target = (double*)(((byte*)projection.PtrRead + (oldProjectionCount * 8)) - 8); // end pointer in old projection column minus 1 - space for merging
            double* pTarget = target + newItemsCount; // end position that needs to be set, starting point for target pointer
            long* pIndex = (long*)((long*)index.PtrRead + index.Count); // old index column end
            long* pIStart = (long*)index.PtrRead; // old index column start
            while (pIndex != pIStart && !_cancelled) // starting with end
            {
                --pIndex;
                long oldIndex = *pIndex;
                // Ids below the old count shift old values up; ids in the batch range read the
                // source at their id.
                if (oldIndex < oldProjectionCount)
                    *pTarget-- = *target--; // write old value
                else if (oldIndex < oldProjectionCount + newItemsCount)
                {
                    *pTarget-- = *(newValues + oldIndex); // write new values
                    if (pTarget == target) // if pointers are at the same position, merging is finished
                        break;
                }
            }
            projection.Count = oldProjectionCount + newItemsCount;
            index.EndRead();
            projection.EndWrite();
        }
        /// <summary>
        /// Sorted double read: ascending id order for the column reads, and order restores the
        /// block positions.
        /// </summary>
        private static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, double[] values, long[] order, int count, bool allowNull, long nullValue, double nullValueRes)
        {
            GetOrder(ids, order, count);
            if (allowNull)
            {
                for (int i = 0; i < count; ++i)
                    values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    values[order[i]] = col.Read(ids[i], out values[order[i]]);
            }
        }
        /// <summary>
        /// Reads each double value in index order, and stores the null marker for each null id.
        /// </summary>
        private static void NaiveProjectionRead(ColumnImpl col, long[] ids, double[] values, int count, bool allowNull, long nullValue, double nullValueRes)
        {
            if (allowNull)
            {
                for (int i = 0; i < count; ++i)
                    values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    values[i] = col.Read(ids[i], out values[i]);
            }
        }
        /// <summary>
        /// Full build for float values, using the same block, RAM and sorted-read steps as the
        /// other element types.
        /// </summary>
        private void process(ColumnImpl col, float[] values, bool naive, bool isRAM)
        {
            long[] ids = new long[100000];
            long[] order = null; // order of elements inside bloc - from naive projection
            if (!naive)
                order = new long[100000];

            float[] ram = null;
            if (isRAM)
            {
                // allocate memory and load 
                ram = new float[col.Count];
                // Four bytes per row in the RAM copy.
                col.ReadArray(0, ram, ram.Length);
            }

            long pos = 0;
            ColumnImpl index = _iIndex.Oids;
            bool allowNull = index.AllowNull;
            long nullValue = !allowNull ? 0 : index.NullValue.longValue;
            // The float null marker is 0 when nulls are disallowed, and is then never used.
            float nullValueRes = !allowNull ? 0 : _resultColumn.NullValue.floatValue;
            while (pos < index.Count && !_cancelled)
            {
                int count = (int)Math.Min(100000, index.Count - pos);

                // The final block is sized to count, so GetOrder sorts only live ids.
                if (!naive && count < ids.Length)
                {
                    ids = new long[count];
                    order = new long[count];
                }

                index.ReadArray(pos, ids, count);

                if (isRAM)
                {
                    // ram -> quick
                    if (allowNull)
                    {
                        for (int i = 0; i < count; i++)
                            values[i] = ids[i] == nullValue ? nullValueRes : ram[ids[i]];
                    }
                    else
                    {
                        for (int i = 0; i < count; i++)
                            values[i] = ram[ids[i]];
                    }
                }
                else
                {
                    if (naive)
                        NaiveProjectionRead(col, ids, values, count, allowNull, nullValue, nullValueRes);
                    else
                        NaiveSortedProjectionRead(col, ids, values, order, count, allowNull, nullValue, nullValueRes);
                }
                _resultColumn.WriteArray(pos, values, count);

                pos += count;
            }
        }
        /// <summary>
        /// Sorts new ids by their float key.
        /// </summary>
        private unsafe void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, float[] newItems, long offset)
        {
            srcColumn.BeginRead();
            srcColumn.ReadArray(offset, newItems, newItems.Length);
            srcColumn.EndRead();
            Array.Sort(newItems, newItemsIds);
        }
        /// <summary>
        /// Incremental merge for float values, one sorted batch at a time.
        /// </summary>
        private unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, float[] newValues)
        {
            long[] oids = new long[bulk];
            long pos = 0, count;

            while (pos < newItemsCount)
            {
                count = Math.Min(newItemsCount - pos, bulk);
                if (count != bulk)
                {
                    oids = new long[count];
                    newValues = new float[count];
                }

                long size = _resultColumn.Count;
                for (int i = 0; i < count; i++)
                    oids[i] = size + i;

                sortIDsBySourceColumn(oids, size);

                column.BeginRead();
                mergeProjection(_resultColumn, oids, (float*)column.PtrRead, count); // merge new ids with new values

                column.EndRead();
                pos += count;
            }
        }
        /// <summary>
        /// Backward in-place merge for 4-byte float elements.
        /// </summary>
        private unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, float* newValues, long newItemsCount)
        {
            ColumnImpl index = _iIndex.Oids;
            index.BeginRead();
            projection.BeginWrite();

            long oldProjectionCount = projection.Count;
            // Count 3 places target at byte 8 (3 * 4 - 4).
            float* target = (float*)(((byte*)projection.PtrRead + (oldProjectionCount * 4)) - 4); // end pointer in old projection column minus 1 - space for merging
            float* pTarget = target + newItemsCount; // end position that needs to be set, starting point for target pointer
            long* pIndex = (long*)((long*)index.PtrRead + index.Count); // old index column end
            long* pIStart = (long*)index.PtrRead; // old index column start
            while (pIndex != pIStart && !_cancelled) // starting with end
            {
                --pIndex;
                long oldIndex = *pIndex;
                // Ids below the old count shift old values up; ids in the batch range read the
                // source at their id.
                if (oldIndex < oldProjectionCount)
                    *pTarget-- = *target--; // write old value
                else if (oldIndex < oldProjectionCount + newItemsCount)
                {
                    *pTarget-- = *(newValues + oldIndex); // write new values
                    if (pTarget == target) // if pointers are at the same position, merging is finished
                        break;
                }
            }
            projection.Count = oldProjectionCount + newItemsCount;
            index.EndRead();
            projection.EndWrite();
        }
        /// <summary>
        /// Sorted float read: ascending id order for the column reads, and order restores the block
        /// positions.
        /// </summary>
        private static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, float[] values, long[] order, int count, bool allowNull, long nullValue, float nullValueRes)
        {
            GetOrder(ids, order, count);
            if (allowNull)
            {
                for (int i = 0; i < count; ++i)
                    values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    values[order[i]] = col.Read(ids[i], out values[order[i]]);
            }
        }
        /// <summary>
        /// Reads each float value in index order, and stores the null marker for each null id.
        /// </summary>
        private static void NaiveProjectionRead(ColumnImpl col, long[] ids, float[] values, int count, bool allowNull, long nullValue, float nullValueRes)
        {
            if (allowNull)
            {
                for (int i = 0; i < count; ++i)
                    values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    values[i] = col.Read(ids[i], out values[i]);
            }
        }
        /// <summary>
        /// Full build for decimal values, using the same block, RAM and sorted-read steps as the
        /// other element types.
        /// </summary>
        private void process(ColumnImpl col, decimal[] values, bool naive, bool isRAM)
        {
            long[] ids = new long[100000];
            long[] order = null; // order of elements inside bloc - from naive projection
            if (!naive)
                order = new long[100000];

            decimal[] ram = null;
            if (isRAM)
            {
                // allocate memory and load 
                ram = new decimal[col.Count];
                // Sixteen bytes per row in the RAM copy, so 1,000,000 rows take 16,000,000 bytes.
                col.ReadArray(0, ram, ram.Length);
            }

            long pos = 0;
            ColumnImpl index = _iIndex.Oids;
            bool allowNull = index.AllowNull;
            long nullValue = !allowNull ? 0 : index.NullValue.longValue;
            // decimal.Zero stands in for the null marker when nulls are disallowed, and is then
            // never used.
            decimal nullValueRes = !allowNull ? decimal.Zero : _resultColumn.NullValue.decimalValue;
            while (pos < index.Count && !_cancelled)
            {
                int count = (int)Math.Min(100000, index.Count - pos);

                // The final block is sized to count, so GetOrder sorts only live ids.
                if (!naive && count < ids.Length)
                {
                    ids = new long[count];
                    order = new long[count];
                }

                index.ReadArray(pos, ids, count);

                if (isRAM)
                {
                    // ram -> quick
                    if (allowNull)
                    {
                        for (int i = 0; i < count; i++)
                            values[i] = ids[i] == nullValue ? nullValueRes : ram[ids[i]];
                    }
                    else
                    {
                        for (int i = 0; i < count; i++)
                            values[i] = ram[ids[i]];
                    }
                }
                else
                {
                    if (naive)
                        NaiveProjectionRead(col, ids, values, count, allowNull, nullValue, nullValueRes);
                    else
                        NaiveSortedProjectionRead(col, ids, values, order, count, allowNull, nullValue, nullValueRes);
                }
                _resultColumn.WriteArray(pos, values, count);

                pos += count;
            }
        }
        /// <summary>
        /// Sorts new ids by their decimal key.
        /// </summary>
        private unsafe void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, decimal[] newItems, long offset)
        {
            srcColumn.BeginRead();
            srcColumn.ReadArray(offset, newItems, newItems.Length);
            srcColumn.EndRead();
            Array.Sort(newItems, newItemsIds);
        }
        /// <summary>
        /// Incremental merge for decimal values, one sorted batch at a time.
        /// </summary>
        private unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, decimal[] newValues)
        {
            long[] oids = new long[bulk];
            long pos = 0, count;

            while (pos < newItemsCount)
            {
                count = Math.Min(newItemsCount - pos, bulk);
                if (count != bulk)
                {
                    oids = new long[count];
                    newValues = new decimal[count];
                }

                long size = _resultColumn.Count;
                for (int i = 0; i < count; i++)
                    oids[i] = size + i;

                sortIDsBySourceColumn(oids, size);

                column.BeginRead();
                mergeProjection(_resultColumn, oids, (decimal*)column.PtrRead, count); // merge new ids with new values

                column.EndRead();
                pos += count;
            }
        }
        /// <summary>
        /// Backward in-place merge for 16-byte decimal elements.
        /// </summary>
        private unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, decimal* newValues, long newItemsCount)
        {
            ColumnImpl index = _iIndex.Oids;
            index.BeginRead();
            projection.BeginWrite();

            long oldProjectionCount = projection.Count;
            // Count 3 places target at byte 32 (3 * 16 - 16); with 2 new rows, pTarget starts at
            // byte 64.
            decimal* target = (decimal*)(((byte*)projection.PtrRead + (oldProjectionCount * 16)) - 16); // end pointer in old projection column minus 1 - space for merging
            decimal* pTarget = target + newItemsCount; // end position that needs to be set, starting point for target pointer
            long* pIndex = (long*)((long*)index.PtrRead + index.Count); // old index column end
            long* pIStart = (long*)index.PtrRead; // old index column start
            while (pIndex != pIStart && !_cancelled) // starting with end
            {
                --pIndex;
                long oldIndex = *pIndex;
                // Ids below the old count shift old values up; ids in the batch range read the
                // source at their id.
                if (oldIndex < oldProjectionCount)
                    *pTarget-- = *target--; // write old value
                else if (oldIndex < oldProjectionCount + newItemsCount)
                {
                    *pTarget-- = *(newValues + oldIndex); // write new values
                    if (pTarget == target) // if pointers are at the same position, merging is finished
                        break;
                }
            }
            projection.Count = oldProjectionCount + newItemsCount;
            index.EndRead();
            projection.EndWrite();
        }
        /// <summary>
        /// Sorted decimal read: ascending id order for the column reads, and order restores the
        /// block positions.
        /// </summary>
        private static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, decimal[] values, long[] order, int count, bool allowNull, long nullValue, decimal nullValueRes)
        {
            GetOrder(ids, order, count);
            if (allowNull)
            {
                for (int i = 0; i < count; ++i)
                    values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    values[order[i]] = col.Read(ids[i], out values[order[i]]);
            }
        }
        /// <summary>
        /// Reads each decimal value in index order, and stores the null marker for each null id.
        /// </summary>
        private static void NaiveProjectionRead(ColumnImpl col, long[] ids, decimal[] values, int count, bool allowNull, long nullValue, decimal nullValueRes)
        {
            if (allowNull)
            {
                for (int i = 0; i < count; ++i)
                    values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    values[i] = col.Read(ids[i], out values[i]);
            }
        }
    }
}
