/*
 * Builds a column holding the values of a source column in the row order given by an index's
 * `Oids`, and caches it in `Metadata` under the source column and the index's value columns. The
 * constructors look that cache up first and allocate a new result column only when none is found.
 * `Exec` then either returns the result unchanged, fills it from scratch in chunks of 100,000 ids,
 * or, when the result already holds some rows, appends only the missing ones. Appending works in
 * place: it walks the index's oids backwards and interleaves shifted old values with new source
 * values. Each supported element type (long, int, short, byte, char, double, float, decimal) has
 * its own copy of the reading, sorting and merging methods, chosen by the `Type` checks in the
 * dispatchers.
 */
using System;
using System.Collections.Generic;


namespace C1.DataEngine
{
internal class Projection : UnaryOperation
{
    /// <summary>
    /// Index whose `Oids` give the output order; shared by `Exec`, the update path and
    /// `mergeProjection`, which all read `Oids` and `Count` from it.
    /// </summary>
    IIndex _iIndex;

    /// <summary>
    /// Single-column index form. The dependency list has two entries, the source column's full name
    /// and the index values' full name, which is the shape `Deserialize` takes as its two-entry
    /// case.
    /// </summary>
    public Projection(BaseIndex index, Column column, string name = null, bool tempProjection = false) : base("", "")
    {
        _name = "Projection";
        _iIndex = index;
        
        // `name` may carry a table part; `rid.Table` overrides the source column's table and
        // `rid.Name` is used as the result column's name.
        ColumnId rid = new ColumnId(name);

        // Example: a name whose table part is empty falls back to `column.Table`, so the result
        // lives in the same table as its source.
        string table = string.IsNullOrEmpty(rid.Table) ? column.Table : rid.Table;
    
        _columns = new Column[1];
        _columns[0] = column;
        // The source and the operation columns are the same one-element array, so an assignment to
        // either slot changes both.
        _srcColumns = _columns;        

        // These two full names act as the cache key, so each pair of source column and index
        // values maps to at most one stored projection.
        string[] depList = { column.FullName, index.Values.FullName};
        // A cached projection found here is reused with whatever rows it already holds; `Exec`
        // then only adds the rows it is missing.
        _resultColumn = Metadata.Find("Projection", depList, false);
       
        if (_resultColumn == null)
        {
            // When the index is built on the projected column itself, the index's own values
            // already are the column in index order, so that column is reused instead of
            // allocated. Otherwise room for `index.Count` items of the source item size is
            // requested, e.g. 1,000 rows × 8 bytes = 8,000 bytes.
            _resultColumn = index.Name == column.FullName ? index.Values
                : Column.Get(name != null ? rid.Name : null, column.DisplayType, table, index.Count * column.ItemSize, column.Source);  
            // A temporary projection is not registered, so a later constructor call with the same
            // key will not find it and will build a new one.
            if (!tempProjection)
                Metadata.Add(_resultColumn, "Projection", depList, null, column.Info.Source);
        }
    }


    /// <summary>
    /// Multi-column index form. The cache key is the source column's full name followed by every
    /// value column name of the index, so it always has one more entry than the index has columns.
    /// </summary>
    public Projection(BaseIndex2 index, Column column, string name = null, bool tempProjection = false) : base("", "")
    {
        _name = "Projection";
        _iIndex = index;
                
        ColumnId rid = new ColumnId(name);

        string table = string.IsNullOrEmpty(rid.Table) ? column.Table : rid.Table;
    
        _columns = new Column[1];
        _columns[0] = column;
        _srcColumns = _columns;


        // Slot 0 holds the source column; the index column names are copied in from slot 1 on, the
        // layout `Deserialize` reads back in its multi-column branch.
        var listOfIndexColumns = new string[index.Values.Columns.Length + 1]; 
        listOfIndexColumns[0] = column.FullName;
        Utils.GetColumnNames(index.Values).CopyTo(listOfIndexColumns, 1);

        _resultColumn = Metadata.Find("Projection", listOfIndexColumns, false);
       
        if (_resultColumn == null)
        {
            // Unlike the single-column form, the index values are never reused as the result here;
            // a new column is always requested.
            _resultColumn = Column.Get(name != null ? rid.Name : null, column.DisplayType, table, index.Count * column.ItemSize, column.Source);  
            if (!tempProjection)
                Metadata.Add(_resultColumn, "Projection", listOfIndexColumns, null, column.Info.Source);
        }
    }


    /// <summary>
    /// Reports the source column's display type, or `long` when slot 0 is null.
    /// </summary>
    public override Type GetResultDisplayType()
    {
        if (_columns[0] != null)
        {
            return (_columns[0] as Column).DisplayType;
        }
        else
        {
            return typeof(long);
        }
    }

    public Column Column { get { return _resultColumn; } }
    
    /// <summary>
    /// Stored boxed. Each typed `process` unboxes it with an exact-type cast, so it must be boxed
    /// as the source column's element type (a boxed `int` on a `long` column throws
    /// `InvalidCastException`); null means the type's zero.
    /// </summary>
    object _nullValue = null;
    public object NullValue { get { return _nullValue; } set { _nullValue = value; } }

    /// <summary>
    /// Grows the result to cover rows the index has gained since the last fill. `count` above zero
    /// caps how many new rows are taken in this call; zero takes all of them.
    /// </summary>
    public void updateProjection(long count = 0)
    {
        // When the result is the index's own value column, it grows with the index and there is
        // nothing to add.
        if (_iIndex.Name == _columns[0].FullName)
            return;
        long oldCount = _iIndex.Count;
        // Example: index count 1,200 and result count 1,000 give 200 new rows; with `count` = 50
        // only 50 are taken.
        long newCount = oldCount - _resultColumn.Count;
        if (count > 0)
        {
            newCount = Math.Min(count, oldCount - _resultColumn.Count);
        }
        // The byte size is `ItemSize` × (current count + new rows), e.g. 8 × (1,000 + 50) = 8,400,
        // which leaves room for the in-place merge to write past the old end.
        _resultColumn.Resize(_resultColumn.ItemSize * (_resultColumn.Count + newCount));

        // Batches hold at most 10,000,000 rows, which bounds the id and key buffers the typed
        // update allocates.
        long bulkCount = Math.Min(newCount, 10000000L);
        updateProjection(_columns[0], newCount, bulkCount);
     }

    /// <summary>
    /// Only whole-column execution is supported; both optional arguments must be null. Ends the log
    /// operation on every return path.
    /// </summary>
    public override Column Exec(Range range = null, Column filterOids = null)
    {
        if (range != null)
            throw new ArgumentException("Argument 'range' must be null");
        if (filterOids != null)
            throw new ArgumentException("Argument 'filterOids' must be null");
        
        Log.StartOperation(this);
        // A projection of the index's own column is the index values themselves and needs no
        // computation.
        if (_iIndex.Name == _columns[0].FullName)
        {
            Log.EndOperation(this);
            return _resultColumn;
        }
        // Builds the index first if its oids are not there yet, since every path below reads
        // `Oids`.
        if (_iIndex != null && _iIndex.Oids == null)
            _iIndex.Exec();
        long newCount = _iIndex.Oids.Count;
        // Size of the index's value storage, read from either index kind; it only decides below
        // whether the source is loaded fully into memory.
        long valuesCount = (_iIndex is BaseIndex ? (_iIndex as BaseIndex).Values.Size : (_iIndex as BaseIndex2).Values.Size);
        // Already complete: the result has one value for every oid.
        if (_resultColumn.Count == newCount)
        {
            Log.EndOperation(this);
            return _resultColumn;
        }
        // If more than 10,000,000 rows are missing, incremental merging is dropped: the count is
        // reset to zero and the storage resized to the source column's size, so the branch below
        // is skipped and a full fill runs.
        if (newCount - _resultColumn.Count > 10000000L)
        {  // Re-sort all
            _resultColumn.Count = 0;
            _resultColumn.Resize(_columns[0].Size);
        }
        // A partly filled result is extended in place by `updateProjection` instead of being
        // rebuilt.
        if (_resultColumn.Count > 0)
        {
            Log.WriteLine("Updating...");
            updateProjection();
            Log.EndOperation(this);
            return _resultColumn;
        }

        Column oids = _iIndex.Oids;
        // Oids and source are opened for reading and the result for writing before the fill, and
        // are closed again after it.
        oids.BeginRead(true);
        _columns[0].BeginRead(true);
        _resultColumn.BeginWrite(true);
        bool naive = false;
        // Sorted reads are always chosen over naive ones here; the in-memory path applies when the
        // index values' size is at most 1,000,000,000.
        bool isRAM = valuesCount <= 1000000000;
        process(_columns[0], naive, isRAM);

        _resultColumn.EndWrite(true);
        oids.EndRead(true);
        _columns[0].EndRead(true);
        Log.EndOperation(this);
        return _resultColumn;
    }

    /// <summary>
    /// Sorts `ids` in place and reorders `order` with it, so `order[i]` becomes the position
    /// `ids[i]` had before sorting. Example: ids [7, 2, 5] give ids [2, 5, 7] and order [1, 2, 0].
    /// `Array.Sort` sorts the whole arrays, so `count` must equal their length.
    /// </summary>
    static void GetOrder(long[] ids, long[] order, int count)
    {
        for (int i = 0; i < count; i++)
            order[i] = i;
        Array.Sort<long, long>(ids, order);
    }

    /// <summary>
    /// Rebuilds a projection from stored metadata. Entry 0 of `OperationColumns` is the source
    /// column and entry 1 names the index's column, whose own metadata is then inspected.
    /// </summary>
    public static Projection Deserialize(Metadata.ColumnInfo info)
    {
        Projection p = null;
        // Two entries match the single-column constructor's key; the index column's first
        // operation column is the column that carries the index.
        if (info.OperationColumns.Length == 2)
        {
            Column src = Metadata.FindByFullname(info.OperationColumns[0]);
            Metadata.ColumnInfo ptsIndexInfo = Metadata.GetColumnInfo(info.OperationColumns[1]); 
            Column ptsIndex = Metadata.FindByFullname(ptsIndexInfo.OperationColumns[0]);
            p = new Projection(ptsIndex.Index, src, info.FullName);
        }
        else
        {
            // Any other length is taken as the multi-column form.
            Column src = Metadata.FindByFullname(info.OperationColumns[0]);
            Metadata.ColumnInfo ptsIndexInfo = Metadata.GetColumnInfo(info.OperationColumns[1]);
            // The index column's operation columns from entry 1 on are the sort columns, so one
            // fewer than that list's length is allocated.
            Column[] sortColumns = new Column[ptsIndexInfo.OperationColumns.Length - 1];
            for (int i = 1; i < ptsIndexInfo.OperationColumns.Length; i++)
                sortColumns[i - 1] = Metadata.FindByFullname(ptsIndexInfo.OperationColumns[i]);
            MultiColumn mc = new MultiColumn(sortColumns);
            p = new Projection(mc.Index, src, info.FullName);
        }
        return p;
    }

    /// <summary>
    /// Picks a typed buffer of 100,000 elements for the chunked fill; a null column or a type not
    /// listed here leaves the result unfilled.
    /// </summary>
    void process(Column col, bool naive, bool isRAM)
    {
        if (col == null)
            return;
        
        if (col.Type == typeof(long))
        {
            long[] values = new long[100000];
            process(col, values, naive, isRAM);
            return;
        }
        if (col.Type == typeof(int))
        {
            int[] values = new int[100000];
            process(col, values, naive, isRAM);
            return;
        }
        if (col.Type == typeof(short))
        {
            short[] values = new short[100000];
            process(col, values, naive, isRAM);
            return;
        }
        if (col.Type == typeof(byte))
        {
            byte[] values = new byte[100000];
            process(col, values, naive, isRAM);
            return;
        }
        if (col.Type == typeof(char))
        {
            char[] values = new char[100000];
            process(col, values, naive, isRAM);
            return;
        }
        if (col.Type == typeof(double))
        {
            double[] values = new double[100000];
            process(col, values, naive, isRAM);
            return;
        }
        if (col.Type == typeof(float))
        {
            float[] values = new float[100000];
            process(col, values, naive, isRAM);
            return;
        }
        if (col.Type == typeof(decimal))
        {
            decimal[] values = new decimal[100000];
            process(col, values, naive, isRAM);
            return;
        }                
    }

    /// <summary>
    /// Allocates a batch buffer of `bulk` elements of the column's type and runs the typed
    /// incremental update. The checks are not chained with `else`, but a `Type` matches at most one
    /// of them.
    /// </summary>
    private void updateProjection(Column column, long newItemsCount, long bulk)
    {
        if (column.Type == typeof(long))
        {
            long[] values = new long[bulk];
            updateProjection(column, newItemsCount, bulk, values);
        }
        if (column.Type == typeof(int))
        {
            int[] values = new int[bulk];
            updateProjection(column, newItemsCount, bulk, values);
        }
        if (column.Type == typeof(short))
        {
            short[] values = new short[bulk];
            updateProjection(column, newItemsCount, bulk, values);
        }
        if (column.Type == typeof(byte))
        {
            byte[] values = new byte[bulk];
            updateProjection(column, newItemsCount, bulk, values);
        }
        if (column.Type == typeof(char))
        {
            char[] values = new char[bulk];
            updateProjection(column, newItemsCount, bulk, values);
        }
        if (column.Type == typeof(double))
        {
            double[] values = new double[bulk];
            updateProjection(column, newItemsCount, bulk, values);
        }
        if (column.Type == typeof(float))
        {
            float[] values = new float[bulk];
            updateProjection(column, newItemsCount, bulk, values);
        }
        if (column.Type == typeof(decimal))
        {
            decimal[] values = new decimal[bulk];
            updateProjection(column, newItemsCount, bulk, values);
        }
    }

    /// <summary>
    /// Orders a batch of new row ids by their key in the index. `offset` is the first new row, so
    /// `newItemsIds` must hold offset, offset + 1, … in that order for keys and ids to line up.
    /// </summary>
    private void sortIDsBySourceColumn(long[] newItemsIds, long offset)
    {            
        if (_iIndex is BaseIndex)
        {
            // For a single-column index the sort column is found by the index's name, and its
            // values for the batch rows serve as sort keys.
            Column sortColumn = Metadata.FindByFullname(_iIndex.Name);

            if (sortColumn.Type == typeof(long))
                sortIDsBySourceColumn(sortColumn, newItemsIds, new long[newItemsIds.Length], offset);
            if (sortColumn.Type == typeof(int))
                sortIDsBySourceColumn(sortColumn, newItemsIds, new int[newItemsIds.Length], offset);
            if (sortColumn.Type == typeof(short))
                sortIDsBySourceColumn(sortColumn, newItemsIds, new short[newItemsIds.Length], offset);
            if (sortColumn.Type == typeof(byte))
                sortIDsBySourceColumn(sortColumn, newItemsIds, new byte[newItemsIds.Length], offset);
            if (sortColumn.Type == typeof(char))
                sortIDsBySourceColumn(sortColumn, newItemsIds, new char[newItemsIds.Length], offset);
            if (sortColumn.Type == typeof(double))
                sortIDsBySourceColumn(sortColumn, newItemsIds, new double[newItemsIds.Length], offset);
            if (sortColumn.Type == typeof(float))
                sortIDsBySourceColumn(sortColumn, newItemsIds, new float[newItemsIds.Length], offset);
            if (sortColumn.Type == typeof(decimal))
                sortIDsBySourceColumn(sortColumn, newItemsIds, new decimal[newItemsIds.Length], offset);
        }
        else if (_iIndex is Index2)
        {
            // For a multi-column index every member column is opened for reading, and
            // string-backed members get a comparer so their keys compare by text.
            var srcIndex = _iIndex as Index2;
            var srcMultiColumn = srcIndex.Column;
            srcMultiColumn.BeginRead(true);

            StringIndexComparer[] stringComparers = new StringIndexComparer[srcMultiColumn.Columns.Length];
            StringColumn[] stringColumns = new StringColumn[stringComparers.Length];
            for (int i = 0; i < stringComparers.Length; i++)
            {
                stringColumns[i] = srcMultiColumn.Columns[i].Source as StringColumn;
                if (stringColumns[i] != null)
                {
                    stringColumns[i].BeginRead(true);
                    stringComparers[i] = new StringIndexComparer(stringColumns[i]);
                }
            }
            
            unsafe
            {
                // The id array is pinned because `Utils.sort` works through raw pointers; each
                // member column's read pointer and type are collected for it.
                fixed (long* ids = newItemsIds)
                {
                    byte*[] srcPointers = new byte*[srcMultiColumn.Columns.Length];
                    Type[] srcTypes = new Type[srcMultiColumn.Columns.Length];
                    for (int i = 0; i < srcPointers.Length; i++)
                    {
                        srcPointers[i] = srcMultiColumn.Columns[i].PtrRead;
                        srcTypes[i] = srcMultiColumn.Columns[i].Type;
                    }

                    // Sorts the full id range, 0 to length − 1, using the member columns as keys.
                    Utils.sort(srcPointers, ids, 0, newItemsIds.Length - 1, srcTypes, stringComparers);
                }
            }

            // Closes the multi-column and every opened string column, matching the reads begun
            // above.
            srcMultiColumn.EndRead(true);
            for (int i = 0; i < stringColumns.Length; i++)
            {
                if (stringColumns[i] != null)
                {
                    stringColumns[i].EndRead(true);
                }
            }
        }
    }

    /// <summary>
    /// Fills the result in chunks of up to 100,000 oids. Each chunk's source values are gathered
    /// into `values` in oid order and written at the chunk's own offset, so after the loop position
    /// k of the result holds the value of row `Oids[k]`.
    /// </summary>
    private void process(Column col, long[] values, bool naive, bool isRAM)
    {
        // Negative oids get this value; the unboxing cast needs `_nullValue` to be a boxed `long`.
        long nullValue = _nullValue == null ? 0L : (long)_nullValue;
        long[] ids = new long[100000];
        long[] order = null;
        if (!naive)
            order = new long[100000];
        long[] array = null;
        // The in-memory path reads the whole source column once, so each lookup below is a plain
        // array index.
        if (isRAM)
        {
            array = new long[col.Count];
            col.ReadArray(0, array, array.Length);
        }
        Column oids = _iIndex.Oids;
        // Example: 250,000 oids give chunks of 100,000, 100,000 and 50,000 at offsets 0, 100,000
        // and 200,000.
        for (long index = 0; index < oids.Count; )
        {
            int currCount = (int)Math.Min(100000L, oids.Count - index);
            // The sorted read sorts entire arrays, so for a short last chunk both buffers are
            // reallocated to exactly `currCount` elements.
            if (!naive && currCount < ids.Length)
            {
                ids = new long[currCount];
                order = new long[currCount];
            }
            // Rereading the chunk from `oids` each time also undoes the in-place sorting the
            // sorted read did to `ids`.
            oids.ReadArray(index, ids, currCount);

            if (isRAM)
            {
                // Negative oids map to the null value; all others index the in-memory copy
                // directly.
                for (int i = 0; i < currCount; i++)
                    values[i] = ids[i] < 0 ? nullValue : array[ids[i]];
            }
            else
            if (naive)
                NaiveProjectionRead(col, ids, values, currCount, nullValue);
            else
                NaiveSortedProjectionRead(col, ids, values, order, currCount, nullValue);

            // Only `currCount` items are written, so leftovers from an earlier, larger chunk in
            // `values` never reach the result.
            _resultColumn.WriteArray(index, values, currCount);
            index += currCount;
        }
    }

    /// <summary>
    /// Reads the values of rows `offset` to `offset` + length − 1 as keys and sorts the ids by
    /// them; equal keys may come out in any order.
    /// </summary>
    unsafe private void sortIDsBySourceColumn(Column srcColumn, long[] newItemsIds, long[] newItems, long offset)
    {
        srcColumn.BeginRead(true);
        srcColumn.ReadArray(offset, newItems, newItems.Length);
        srcColumn.EndRead(true);

        Array.Sort<long, long>(newItems, newItemsIds);
    }
    
    /// <summary>
    /// Appends rows in batches of `bulk`. Each batch numbers its rows from the result's current
    /// count, sorts them by key, then merges them into the result, which grows by the batch size
    /// each time.
    /// </summary>
    unsafe private void updateProjection(Column column, long newItemsCount, long bulk, long[] newValues)
    {
        long[] currentIds = new long[bulk];
        
        for (long offset = 0; offset < newItemsCount; )
        {
            // Example: 25,000,000 new rows with a bulk of 10,000,000 give batches of 10,000,000,
            // 10,000,000 and 5,000,000; only the last needs buffers of a new size.
            long newBulk = Math.Min((newItemsCount - offset), bulk);
            if (newBulk != bulk)
            {
                currentIds = new long[newBulk];
                newValues = new long[newBulk];
            }

            // Read again in every batch, because each merge raises the result's count.
            long oldCount = _resultColumn.Count;

            // Row ids for the batch: oldCount, oldCount + 1, …, which is what
            // `sortIDsBySourceColumn` expects alongside `offset` = oldCount.
            for (int i = 0; i < newBulk; i++)
                currentIds[i] = i + oldCount;

            sortIDsBySourceColumn(currentIds, oldCount);
            //updating projection array
            {
                column.BeginRead(true);
                // The source column's raw read pointer is passed, so new values are read straight
                // from the source by row id during the merge.
                mergeProjection(_resultColumn, currentIds, (long*)column.PtrRead, newBulk);                
                column.EndRead(true);
            }

            offset += newBulk;
        }
    }

    /// <summary>
    /// Merges in place, from the back. The result holds `oldCount` values in oid order, restricted
    /// to rows below `oldCount`; its storage must already be large enough for `oldCount +
    /// newItemsCount` items. Walking the oids from last to first, an old row moves its value up
    /// from the old end and a new row takes its value from the source, filling the slots from the
    /// top down.
    /// </summary>
    unsafe private void mergeProjection(Column projection, long[] newItemsIds, long* newValues, long newItemsCount)
    {
        Column srcOids = _iIndex.Oids;
        srcOids.BeginRead(true);
        projection.BeginWrite(true);
        long oldCount = projection.Count;
        // Points at the last old value; with `oldCount` = 0 it sits one item before the start and
        // is only compared, never read.
        long* oldValuePtr = (long*)(projection.PtrRead + oldCount * 8 - 8);
        // Points at the last slot of the grown result.
        long* newValuePtr = oldValuePtr + newItemsCount;
        // Starts one past the last oid, since the loop decrements before reading.
        long* oidPtr = (long*)(srcOids.PtrRead + srcOids.Count * 8);
        long* firstOidPtr = (long*)srcOids.PtrRead;
        while (oidPtr != firstOidPtr)
        {
            long newOid = *(--oidPtr);
            // Oids past this batch are not in the projection yet and are skipped.
            if (newOid >= oldCount + newItemsCount)
                continue;
            // Example: oids [1, 3, 0, 4, 2], oldCount 3, two new rows, old values [v1, v0, v2].
            // Backwards: oid 2 moves v2 to slot 4, oid 4 writes row 4 to slot 3, oid 0 moves v0 to
            // slot 2, oid 3 writes row 3 to slot 1; the write cursor then meets the read cursor,
            // so the loop stops with v1 still in slot 0.
            if (newOid >= oldCount)
            {
                *(newValuePtr--) = newValues[newOid];
                // Once the two cursors meet, every slot below already holds the right old value,
                // so the walk can stop early.
                if (newValuePtr == oldValuePtr)
                    break;
            }
            else
                *(newValuePtr--) = *(oldValuePtr--);
        }

        // The count grows by exactly the batch size, so rows past this batch stay outside the
        // projection.
        projection.Count = oldCount + newItemsCount;
        srcOids.EndRead(true);
        projection.EndWrite(true);
    }

    /// <summary>
    /// Reads a chunk in ascending row order: after `GetOrder`, `ids[i]` is a sorted id and
    /// `order[i]` is where its value belongs in the chunk. Example: ids [7, 2, 5] read rows 2, 5, 7
    /// and store them at positions 1, 2, 0.
    /// </summary>
    static void NaiveSortedProjectionRead(Column col, long[] ids, long[] values, long[] order, int count, long nullValue)
    {
        GetOrder(ids, order, count);
        for (int i = 0; i < count; i++)
        {
            // `ids` is sorted by now, so the null check and the read use the sorted id while the
            // value lands at its original position.
            values[order[i]] = ids[i] < 0 ? nullValue : col.Read(ids[i], out values[order[i]]);
        }
    }

    /// <summary>
    /// Reads a chunk in oid order, one `Read` per id, with negative ids mapped to the null value.
    /// </summary>
    static void NaiveProjectionRead(Column col, long[] ids, long[] values, int count, long nullValue)
    {
        for (int i = 0; i < count; i++)
        {
            values[i] = ids[i] < 0 ? nullValue : col.Read(ids[i], out values[i]);
        }
    }

    /// <summary>
    /// Same chunked fill as the `long` version; `int` buffers, and `_nullValue` must be a boxed
    /// `int`.
    /// </summary>
    void process(Column col, int[] values, bool naive, bool isRAM)
    {
        int nullValue = _nullValue == null ? 0 : (int)_nullValue;
        long[] ids = new long[100000];
        long[] order = null;
        if (!naive)
            order = new long[100000];
        int[] array = null;
        if (isRAM)
        {
            array = new int[col.Count];
            col.ReadArray(0, array, array.Length);
        }
        Column oids = _iIndex.Oids;
        for (long index = 0; index < oids.Count; )
        {
            // Up to 100,000 oids per chunk, e.g. 150,000 oids give chunks of 100,000 and 50,000.
            int currCount = (int)Math.Min(100000L, oids.Count - index);
            // Sorted reads need buffers exactly `currCount` long, so the last short chunk
            // reallocates them.
            if (!naive && currCount < ids.Length)
            {
                ids = new long[currCount];
                order = new long[currCount];
            }
            oids.ReadArray(index, ids, currCount);

            if (isRAM)
            {
                for (int i = 0; i < currCount; i++)
                    values[i] = ids[i] < 0 ? nullValue : array[ids[i]];
            }
            else
            if (naive)
                NaiveProjectionRead(col, ids, values, currCount, nullValue);
            else
                NaiveSortedProjectionRead(col, ids, values, order, currCount, nullValue);

            _resultColumn.WriteArray(index, values, currCount);
            index += currCount;
        }
    }

    /// <summary>
    /// Reads the batch rows' `int` keys starting at `offset` and sorts the ids alongside them.
    /// </summary>
    unsafe private void sortIDsBySourceColumn(Column srcColumn, long[] newItemsIds, int[] newItems, long offset)
    {
        srcColumn.BeginRead(true);
        srcColumn.ReadArray(offset, newItems, newItems.Length);
        srcColumn.EndRead(true);

        Array.Sort<int, long>(newItems, newItemsIds);
    }
    
    /// <summary>
    /// Batched `int` update; each batch renumbers from the result's current count before sorting
    /// and merging.
    /// </summary>
    unsafe private void updateProjection(Column column, long newItemsCount, long bulk, int[] newValues)
    {
        long[] currentIds = new long[bulk];
        
        for (long offset = 0; offset < newItemsCount; )
        {
            long newBulk = Math.Min((newItemsCount - offset), bulk);
            if (newBulk != bulk)
            {
                currentIds = new long[newBulk];
                newValues = new int[newBulk];
            }

            long oldCount = _resultColumn.Count;

            for (int i = 0; i < newBulk; i++)
                currentIds[i] = i + oldCount;

            sortIDsBySourceColumn(currentIds, oldCount);
            //updating projection array
            {
                column.BeginRead(true);
                mergeProjection(_resultColumn, currentIds, (int*)column.PtrRead, newBulk);                
                column.EndRead(true);
            }

            offset += newBulk;
        }
    }

    /// <summary>
    /// `int` form of the backward in-place merge; slots are 4 bytes wide.
    /// </summary>
    unsafe private void mergeProjection(Column projection, long[] newItemsIds, int* newValues, long newItemsCount)
    {
        Column srcOids = _iIndex.Oids;
        srcOids.BeginRead(true);
        projection.BeginWrite(true);
        long oldCount = projection.Count;
        // Last old item sits at byte offset `oldCount` × 4 − 4, e.g. 3 items → byte 8.
        int* oldValuePtr = (int*)(projection.PtrRead + oldCount * 4 - 4);
        int* newValuePtr = oldValuePtr + newItemsCount;
        long* oidPtr = (long*)(srcOids.PtrRead + srcOids.Count * 8);
        long* firstOidPtr = (long*)srcOids.PtrRead;
        while (oidPtr != firstOidPtr)
        {
            long newOid = *(--oidPtr);
            // Oids beyond this batch stay out of the result until a later batch.
            if (newOid >= oldCount + newItemsCount)
                continue;
            if (newOid >= oldCount)
            {
                *(newValuePtr--) = newValues[newOid];
                // Write cursor meeting read cursor means the remaining lower slots are already
                // correct.
                if (newValuePtr == oldValuePtr)
                    break;
            }
            else
                *(newValuePtr--) = *(oldValuePtr--);
        }

        // The result grows by exactly this batch's size.
        projection.Count = oldCount + newItemsCount;
        srcOids.EndRead(true);
        projection.EndWrite(true);
    }

    /// <summary>
    /// `int` sorted-order chunk read; values land at their pre-sort positions.
    /// </summary>
    static void NaiveSortedProjectionRead(Column col, long[] ids, int[] values, long[] order, int count, int nullValue)
    {
        GetOrder(ids, order, count);
        for (int i = 0; i < count; i++)
        {
            values[order[i]] = ids[i] < 0 ? nullValue : col.Read(ids[i], out values[order[i]]);
        }
    }

    /// <summary>
    /// `int` chunk read in oid order.
    /// </summary>
    static void NaiveProjectionRead(Column col, long[] ids, int[] values, int count, int nullValue)
    {
        for (int i = 0; i < count; i++)
        {
            values[i] = ids[i] < 0 ? nullValue : col.Read(ids[i], out values[i]);
        }
    }

    /// <summary>
    /// `short` chunked fill; `_nullValue` must be a boxed `short`.
    /// </summary>
    void process(Column col, short[] values, bool naive, bool isRAM)
    {
        // The null value defaults to zero when unset.
        short nullValue = _nullValue == null ? (short)0 : (short)_nullValue;
        long[] ids = new long[100000];
        long[] order = null;
        if (!naive)
            order = new long[100000];
        short[] array = null;
        if (isRAM)
        {
            array = new short[col.Count];
            col.ReadArray(0, array, array.Length);
        }
        Column oids = _iIndex.Oids;
        for (long index = 0; index < oids.Count; )
        {
            int currCount = (int)Math.Min(100000L, oids.Count - index);
            // A short last chunk gets exact-size `ids` and `order` buffers for the sorted read.
            if (!naive && currCount < ids.Length)
            {
                ids = new long[currCount];
                order = new long[currCount];
            }
            oids.ReadArray(index, ids, currCount);

            if (isRAM)
            {
                for (int i = 0; i < currCount; i++)
                    values[i] = ids[i] < 0 ? nullValue : array[ids[i]];
            }
            else
            if (naive)
                NaiveProjectionRead(col, ids, values, currCount, nullValue);
            else
                NaiveSortedProjectionRead(col, ids, values, order, currCount, nullValue);

            _resultColumn.WriteArray(index, values, currCount);
            index += currCount;
        }
    }

    /// <summary>
    /// Reads the batch rows' `short` keys from `offset` and sorts the ids by them.
    /// </summary>
    unsafe private void sortIDsBySourceColumn(Column srcColumn, long[] newItemsIds, short[] newItems, long offset)
    {
        srcColumn.BeginRead(true);
        srcColumn.ReadArray(offset, newItems, newItems.Length);
        srcColumn.EndRead(true);

        Array.Sort<short, long>(newItems, newItemsIds);
    }
    
    /// <summary>
    /// Batched `short` update; the source's read pointer supplies new values to the merge.
    /// </summary>
    unsafe private void updateProjection(Column column, long newItemsCount, long bulk, short[] newValues)
    {
        long[] currentIds = new long[bulk];
        
        for (long offset = 0; offset < newItemsCount; )
        {
            long newBulk = Math.Min((newItemsCount - offset), bulk);
            if (newBulk != bulk)
            {
                currentIds = new long[newBulk];
                newValues = new short[newBulk];
            }

            long oldCount = _resultColumn.Count;

            for (int i = 0; i < newBulk; i++)
                currentIds[i] = i + oldCount;

            sortIDsBySourceColumn(currentIds, oldCount);
            //updating projection array
            {
                column.BeginRead(true);
                mergeProjection(_resultColumn, currentIds, (short*)column.PtrRead, newBulk);                
                column.EndRead(true);
            }

            offset += newBulk;
        }
    }

    /// <summary>
    /// `short` form of the backward merge; slots are 2 bytes wide.
    /// </summary>
    unsafe private void mergeProjection(Column projection, long[] newItemsIds, short* newValues, long newItemsCount)
    {
        Column srcOids = _iIndex.Oids;
        srcOids.BeginRead(true);
        projection.BeginWrite(true);
        long oldCount = projection.Count;
        // Last old item at byte offset `oldCount` × 2 − 2.
        short* oldValuePtr = (short*)(projection.PtrRead + oldCount * 2 - 2);
        short* newValuePtr = oldValuePtr + newItemsCount;
        long* oidPtr = (long*)(srcOids.PtrRead + srcOids.Count * 8);
        long* firstOidPtr = (long*)srcOids.PtrRead;
        while (oidPtr != firstOidPtr)
        {
            long newOid = *(--oidPtr);
            // Skips oids past this batch, as in the other merges.
            if (newOid >= oldCount + newItemsCount)
                continue;
            if (newOid >= oldCount)
            {
                *(newValuePtr--) = newValues[newOid];
                // Stops once every new value of the batch has been placed.
                if (newValuePtr == oldValuePtr)
                    break;
            }
            else
                *(newValuePtr--) = *(oldValuePtr--);
        }

        projection.Count = oldCount + newItemsCount;
        srcOids.EndRead(true);
        projection.EndWrite(true);
    }

    /// <summary>
    /// `short` sorted-order chunk read.
    /// </summary>
    static void NaiveSortedProjectionRead(Column col, long[] ids, short[] values, long[] order, int count, short nullValue)
    {
        GetOrder(ids, order, count);
        for (int i = 0; i < count; i++)
        {
            values[order[i]] = ids[i] < 0 ? nullValue : col.Read(ids[i], out values[order[i]]);
        }
    }

    /// <summary>
    /// `short` chunk read in oid order.
    /// </summary>
    static void NaiveProjectionRead(Column col, long[] ids, short[] values, int count, short nullValue)
    {
        for (int i = 0; i < count; i++)
        {
            values[i] = ids[i] < 0 ? nullValue : col.Read(ids[i], out values[i]);
        }
    }

    /// <summary>
    /// `byte` chunked fill; `_nullValue` must be a boxed `byte`.
    /// </summary>
    void process(Column col, byte[] values, bool naive, bool isRAM)
    {
        byte nullValue = _nullValue == null ? (byte)0 : (byte)_nullValue;
        long[] ids = new long[100000];
        long[] order = null;
        if (!naive)
            order = new long[100000];
        byte[] array = null;
        if (isRAM)
        {
            array = new byte[col.Count];
            col.ReadArray(0, array, array.Length);
        }
        Column oids = _iIndex.Oids;
        for (long index = 0; index < oids.Count; )
        {
            int currCount = (int)Math.Min(100000L, oids.Count - index);
            // The last short chunk reallocates the sorted-read buffers to exact size.
            if (!naive && currCount < ids.Length)
            {
                ids = new long[currCount];
                order = new long[currCount];
            }
            oids.ReadArray(index, ids, currCount);

            if (isRAM)
            {
                for (int i = 0; i < currCount; i++)
                    values[i] = ids[i] < 0 ? nullValue : array[ids[i]];
            }
            else
            if (naive)
                NaiveProjectionRead(col, ids, values, currCount, nullValue);
            else
                NaiveSortedProjectionRead(col, ids, values, order, currCount, nullValue);

            _resultColumn.WriteArray(index, values, currCount);
            index += currCount;
        }
    }

    /// <summary>
    /// Reads the batch rows' `byte` keys and sorts the ids alongside them.
    /// </summary>
    unsafe private void sortIDsBySourceColumn(Column srcColumn, long[] newItemsIds, byte[] newItems, long offset)
    {
        srcColumn.BeginRead(true);
        srcColumn.ReadArray(offset, newItems, newItems.Length);
        srcColumn.EndRead(true);

        Array.Sort<byte, long>(newItems, newItemsIds);
    }
    
    /// <summary>
    /// Batched `byte` update, using the same renumber, sort and merge steps.
    /// </summary>
    unsafe private void updateProjection(Column column, long newItemsCount, long bulk, byte[] newValues)
    {
        long[] currentIds = new long[bulk];
        
        for (long offset = 0; offset < newItemsCount; )
        {
            long newBulk = Math.Min((newItemsCount - offset), bulk);
            if (newBulk != bulk)
            {
                currentIds = new long[newBulk];
                newValues = new byte[newBulk];
            }

            long oldCount = _resultColumn.Count;

            for (int i = 0; i < newBulk; i++)
                currentIds[i] = i + oldCount;

            sortIDsBySourceColumn(currentIds, oldCount);
            //updating projection array
            {
                column.BeginRead(true);
                mergeProjection(_resultColumn, currentIds, (byte*)column.PtrRead, newBulk);                
                column.EndRead(true);
            }

            offset += newBulk;
        }
    }

    /// <summary>
    /// `byte` form of the backward merge.
    /// </summary>
    unsafe private void mergeProjection(Column projection, long[] newItemsIds, byte* newValues, long newItemsCount)
    {
        Column srcOids = _iIndex.Oids;
        srcOids.BeginRead(true);
        projection.BeginWrite(true);
        long oldCount = projection.Count;
        // Items are one byte wide, so no multiplier is needed: the last old item sits at byte
        // `oldCount` − 1.
        byte* oldValuePtr = (byte*)(projection.PtrRead + oldCount - 1);
        byte* newValuePtr = oldValuePtr + newItemsCount;
        long* oidPtr = (long*)(srcOids.PtrRead + srcOids.Count * 8);
        long* firstOidPtr = (long*)srcOids.PtrRead;
        while (oidPtr != firstOidPtr)
        {
            long newOid = *(--oidPtr);
            // Oids beyond the batch are skipped.
            if (newOid >= oldCount + newItemsCount)
                continue;
            if (newOid >= oldCount)
            {
                *(newValuePtr--) = newValues[newOid];
                // Cursors meeting ends the walk early.
                if (newValuePtr == oldValuePtr)
                    break;
            }
            else
                *(newValuePtr--) = *(oldValuePtr--);
        }

        projection.Count = oldCount + newItemsCount;
        srcOids.EndRead(true);
        projection.EndWrite(true);
    }

    /// <summary>
    /// `byte` sorted-order chunk read.
    /// </summary>
    static void NaiveSortedProjectionRead(Column col, long[] ids, byte[] values, long[] order, int count, byte nullValue)
    {
        GetOrder(ids, order, count);
        for (int i = 0; i < count; i++)
        {
            values[order[i]] = ids[i] < 0 ? nullValue : col.Read(ids[i], out values[order[i]]);
        }
    }

    /// <summary>
    /// `byte` chunk read in oid order.
    /// </summary>
    static void NaiveProjectionRead(Column col, long[] ids, byte[] values, int count, byte nullValue)
    {
        for (int i = 0; i < count; i++)
        {
            values[i] = ids[i] < 0 ? nullValue : col.Read(ids[i], out values[i]);
        }
    }

    /// <summary>
    /// `char` chunked fill; `_nullValue` must be a boxed `char`.
    /// </summary>
    void process(Column col, char[] values, bool naive, bool isRAM)
    {
        // An unset null value becomes the zero character.
        char nullValue = _nullValue == null ? '\0' : (char)_nullValue;
        long[] ids = new long[100000];
        long[] order = null;
        if (!naive)
            order = new long[100000];
        char[] array = null;
        if (isRAM)
        {
            array = new char[col.Count];
            col.ReadArray(0, array, array.Length);
        }
        Column oids = _iIndex.Oids;
        for (long index = 0; index < oids.Count; )
        {
            int currCount = (int)Math.Min(100000L, oids.Count - index);
            // Exact-size buffers for the last short chunk, as sorted reads sort entire arrays.
            if (!naive && currCount < ids.Length)
            {
                ids = new long[currCount];
                order = new long[currCount];
            }
            oids.ReadArray(index, ids, currCount);

            if (isRAM)
            {
                for (int i = 0; i < currCount; i++)
                    values[i] = ids[i] < 0 ? nullValue : array[ids[i]];
            }
            else
            if (naive)
                NaiveProjectionRead(col, ids, values, currCount, nullValue);
            else
                NaiveSortedProjectionRead(col, ids, values, order, currCount, nullValue);

            _resultColumn.WriteArray(index, values, currCount);
            index += currCount;
        }
    }

    /// <summary>
    /// Reads the batch rows' `char` keys and sorts the ids by them.
    /// </summary>
    unsafe private void sortIDsBySourceColumn(Column srcColumn, long[] newItemsIds, char[] newItems, long offset)
    {
        srcColumn.BeginRead(true);
        srcColumn.ReadArray(offset, newItems, newItems.Length);
        srcColumn.EndRead(true);

        Array.Sort<char, long>(newItems, newItemsIds);
    }
    
    /// <summary>
    /// Batched `char` update.
    /// </summary>
    unsafe private void updateProjection(Column column, long newItemsCount, long bulk, char[] newValues)
    {
        long[] currentIds = new long[bulk];
        
        for (long offset = 0; offset < newItemsCount; )
        {
            long newBulk = Math.Min((newItemsCount - offset), bulk);
            if (newBulk != bulk)
            {
                currentIds = new long[newBulk];
                newValues = new char[newBulk];
            }

            long oldCount = _resultColumn.Count;

            for (int i = 0; i < newBulk; i++)
                currentIds[i] = i + oldCount;

            sortIDsBySourceColumn(currentIds, oldCount);
            //updating projection array
            {
                column.BeginRead(true);
                mergeProjection(_resultColumn, currentIds, (char*)column.PtrRead, newBulk);                
                column.EndRead(true);
            }

            offset += newBulk;
        }
    }

    /// <summary>
    /// `char` form of the backward merge; slots are 2 bytes wide.
    /// </summary>
    unsafe private void mergeProjection(Column projection, long[] newItemsIds, char* newValues, long newItemsCount)
    {
        Column srcOids = _iIndex.Oids;
        srcOids.BeginRead(true);
        projection.BeginWrite(true);
        long oldCount = projection.Count;
        // Last old item at byte offset `oldCount` × 2 − 2.
        char* oldValuePtr = (char*)(projection.PtrRead + oldCount * 2 - 2);
        char* newValuePtr = oldValuePtr + newItemsCount;
        long* oidPtr = (long*)(srcOids.PtrRead + srcOids.Count * 8);
        long* firstOidPtr = (long*)srcOids.PtrRead;
        while (oidPtr != firstOidPtr)
        {
            long newOid = *(--oidPtr);
            // Oids beyond the batch are skipped.
            if (newOid >= oldCount + newItemsCount)
                continue;
            if (newOid >= oldCount)
            {
                *(newValuePtr--) = newValues[newOid];
                // Cursors meeting ends the walk early.
                if (newValuePtr == oldValuePtr)
                    break;
            }
            else
                *(newValuePtr--) = *(oldValuePtr--);
        }

        projection.Count = oldCount + newItemsCount;
        srcOids.EndRead(true);
        projection.EndWrite(true);
    }

    /// <summary>
    /// `char` sorted-order chunk read.
    /// </summary>
    static void NaiveSortedProjectionRead(Column col, long[] ids, char[] values, long[] order, int count, char nullValue)
    {
        GetOrder(ids, order, count);
        for (int i = 0; i < count; i++)
        {
            values[order[i]] = ids[i] < 0 ? nullValue : col.Read(ids[i], out values[order[i]]);
        }
    }

    /// <summary>
    /// `char` chunk read in oid order.
    /// </summary>
    static void NaiveProjectionRead(Column col, long[] ids, char[] values, int count, char nullValue)
    {
        for (int i = 0; i < count; i++)
        {
            values[i] = ids[i] < 0 ? nullValue : col.Read(ids[i], out values[i]);
        }
    }

    /// <summary>
    /// `double` chunked fill; `_nullValue` must be a boxed `double`.
    /// </summary>
    void process(Column col, double[] values, bool naive, bool isRAM)
    {
        double nullValue = _nullValue == null ? 0d : (double)_nullValue;
        long[] ids = new long[100000];
        long[] order = null;
        if (!naive)
            order = new long[100000];
        double[] array = null;
        if (isRAM)
        {
            array = new double[col.Count];
            col.ReadArray(0, array, array.Length);
        }
        Column oids = _iIndex.Oids;
        for (long index = 0; index < oids.Count; )
        {
            int currCount = (int)Math.Min(100000L, oids.Count - index);
            // Exact-size buffers for the last short chunk.
            if (!naive && currCount < ids.Length)
            {
                ids = new long[currCount];
                order = new long[currCount];
            }
            oids.ReadArray(index, ids, currCount);

            if (isRAM)
            {
                for (int i = 0; i < currCount; i++)
                    values[i] = ids[i] < 0 ? nullValue : array[ids[i]];
            }
            else
            if (naive)
                NaiveProjectionRead(col, ids, values, currCount, nullValue);
            else
                NaiveSortedProjectionRead(col, ids, values, order, currCount, nullValue);

            _resultColumn.WriteArray(index, values, currCount);
            index += currCount;
        }
    }

    /// <summary>
    /// Reads the batch rows' `double` keys and sorts the ids alongside them.
    /// </summary>
    unsafe private void sortIDsBySourceColumn(Column srcColumn, long[] newItemsIds, double[] newItems, long offset)
    {
        srcColumn.BeginRead(true);
        srcColumn.ReadArray(offset, newItems, newItems.Length);
        srcColumn.EndRead(true);

        Array.Sort<double, long>(newItems, newItemsIds);
    }
    
    /// <summary>
    /// Batched `double` update.
    /// </summary>
    unsafe private void updateProjection(Column column, long newItemsCount, long bulk, double[] newValues)
    {
        long[] currentIds = new long[bulk];
        
        for (long offset = 0; offset < newItemsCount; )
        {
            long newBulk = Math.Min((newItemsCount - offset), bulk);
            if (newBulk != bulk)
            {
                currentIds = new long[newBulk];
                newValues = new double[newBulk];
            }

            long oldCount = _resultColumn.Count;

            for (int i = 0; i < newBulk; i++)
                currentIds[i] = i + oldCount;

            sortIDsBySourceColumn(currentIds, oldCount);
            //updating projection array
            {
                column.BeginRead(true);
                mergeProjection(_resultColumn, currentIds, (double*)column.PtrRead, newBulk);                
                column.EndRead(true);
            }

            offset += newBulk;
        }
    }

    /// <summary>
    /// `double` form of the backward merge; slots are 8 bytes wide.
    /// </summary>
    unsafe private void mergeProjection(Column projection, long[] newItemsIds, double* newValues, long newItemsCount)
    {
        Column srcOids = _iIndex.Oids;
        srcOids.BeginRead(true);
        projection.BeginWrite(true);
        long oldCount = projection.Count;
        // Last old item at byte offset `oldCount` × 8 − 8.
        double* oldValuePtr = (double*)(projection.PtrRead + oldCount * 8 - 8);
        double* newValuePtr = oldValuePtr + newItemsCount;
        long* oidPtr = (long*)(srcOids.PtrRead + srcOids.Count * 8);
        long* firstOidPtr = (long*)srcOids.PtrRead;
        while (oidPtr != firstOidPtr)
        {
            long newOid = *(--oidPtr);
            // Oids beyond the batch are skipped.
            if (newOid >= oldCount + newItemsCount)
                continue;
            if (newOid >= oldCount)
            {
                *(newValuePtr--) = newValues[newOid];
                // Cursors meeting ends the walk early.
                if (newValuePtr == oldValuePtr)
                    break;
            }
            else
                *(newValuePtr--) = *(oldValuePtr--);
        }

        projection.Count = oldCount + newItemsCount;
        srcOids.EndRead(true);
        projection.EndWrite(true);
    }

    /// <summary>
    /// `double` sorted-order chunk read.
    /// </summary>
    static void NaiveSortedProjectionRead(Column col, long[] ids, double[] values, long[] order, int count, double nullValue)
    {
        GetOrder(ids, order, count);
        for (int i = 0; i < count; i++)
        {
            values[order[i]] = ids[i] < 0 ? nullValue : col.Read(ids[i], out values[order[i]]);
        }
    }

    /// <summary>
    /// `double` chunk read in oid order.
    /// </summary>
    static void NaiveProjectionRead(Column col, long[] ids, double[] values, int count, double nullValue)
    {
        for (int i = 0; i < count; i++)
        {
            values[i] = ids[i] < 0 ? nullValue : col.Read(ids[i], out values[i]);
        }
    }

    /// <summary>
    /// `float` chunked fill; `_nullValue` must be a boxed `float`.
    /// </summary>
    void process(Column col, float[] values, bool naive, bool isRAM)
    {
        float nullValue = _nullValue == null ? 0f : (float)_nullValue;
        long[] ids = new long[100000];
        long[] order = null;
        if (!naive)
            order = new long[100000];
        float[] array = null;
        if (isRAM)
        {
            array = new float[col.Count];
            col.ReadArray(0, array, array.Length);
        }
        Column oids = _iIndex.Oids;
        for (long index = 0; index < oids.Count; )
        {
            int currCount = (int)Math.Min(100000L, oids.Count - index);
            // Exact-size buffers for the last short chunk.
            if (!naive && currCount < ids.Length)
            {
                ids = new long[currCount];
                order = new long[currCount];
            }
            oids.ReadArray(index, ids, currCount);

            if (isRAM)
            {
                for (int i = 0; i < currCount; i++)
                    values[i] = ids[i] < 0 ? nullValue : array[ids[i]];
            }
            else
            if (naive)
                NaiveProjectionRead(col, ids, values, currCount, nullValue);
            else
                NaiveSortedProjectionRead(col, ids, values, order, currCount, nullValue);

            _resultColumn.WriteArray(index, values, currCount);
            index += currCount;
        }
    }

    /// <summary>
    /// Reads the batch rows' `float` keys and sorts the ids by them.
    /// </summary>
    unsafe private void sortIDsBySourceColumn(Column srcColumn, long[] newItemsIds, float[] newItems, long offset)
    {
        srcColumn.BeginRead(true);
        srcColumn.ReadArray(offset, newItems, newItems.Length);
        srcColumn.EndRead(true);

        Array.Sort<float, long>(newItems, newItemsIds);
    }
    
    /// <summary>
    /// Batched `float` update.
    /// </summary>
    unsafe private void updateProjection(Column column, long newItemsCount, long bulk, float[] newValues)
    {
        long[] currentIds = new long[bulk];
        
        for (long offset = 0; offset < newItemsCount; )
        {
            long newBulk = Math.Min((newItemsCount - offset), bulk);
            if (newBulk != bulk)
            {
                currentIds = new long[newBulk];
                newValues = new float[newBulk];
            }

            long oldCount = _resultColumn.Count;

            for (int i = 0; i < newBulk; i++)
                currentIds[i] = i + oldCount;

            sortIDsBySourceColumn(currentIds, oldCount);
            //updating projection array
            {
                column.BeginRead(true);
                mergeProjection(_resultColumn, currentIds, (float*)column.PtrRead, newBulk);                
                column.EndRead(true);
            }

            offset += newBulk;
        }
    }

    /// <summary>
    /// `float` form of the backward merge; slots are 4 bytes wide.
    /// </summary>
    unsafe private void mergeProjection(Column projection, long[] newItemsIds, float* newValues, long newItemsCount)
    {
        Column srcOids = _iIndex.Oids;
        srcOids.BeginRead(true);
        projection.BeginWrite(true);
        long oldCount = projection.Count;
        // Last old item at byte offset `oldCount` × 4 − 4.
        float* oldValuePtr = (float*)(projection.PtrRead + oldCount * 4 - 4);
        float* newValuePtr = oldValuePtr + newItemsCount;
        long* oidPtr = (long*)(srcOids.PtrRead + srcOids.Count * 8);
        long* firstOidPtr = (long*)srcOids.PtrRead;
        while (oidPtr != firstOidPtr)
        {
            long newOid = *(--oidPtr);
            // Oids beyond the batch are skipped.
            if (newOid >= oldCount + newItemsCount)
                continue;
            if (newOid >= oldCount)
            {
                *(newValuePtr--) = newValues[newOid];
                // Cursors meeting ends the walk early.
                if (newValuePtr == oldValuePtr)
                    break;
            }
            else
                *(newValuePtr--) = *(oldValuePtr--);
        }

        projection.Count = oldCount + newItemsCount;
        srcOids.EndRead(true);
        projection.EndWrite(true);
    }

    /// <summary>
    /// `float` sorted-order chunk read.
    /// </summary>
    static void NaiveSortedProjectionRead(Column col, long[] ids, float[] values, long[] order, int count, float nullValue)
    {
        GetOrder(ids, order, count);
        for (int i = 0; i < count; i++)
        {
            values[order[i]] = ids[i] < 0 ? nullValue : col.Read(ids[i], out values[order[i]]);
        }
    }

    /// <summary>
    /// `float` chunk read in oid order.
    /// </summary>
    static void NaiveProjectionRead(Column col, long[] ids, float[] values, int count, float nullValue)
    {
        for (int i = 0; i < count; i++)
        {
            values[i] = ids[i] < 0 ? nullValue : col.Read(ids[i], out values[i]);
        }
    }

    /// <summary>
    /// `decimal` chunked fill; `_nullValue` must be a boxed `decimal`.
    /// </summary>
    void process(Column col, decimal[] values, bool naive, bool isRAM)
    {
        decimal nullValue = _nullValue == null ? 0m : (decimal)_nullValue;
        long[] ids = new long[100000];
        long[] order = null;
        if (!naive)
            order = new long[100000];
        decimal[] array = null;
        if (isRAM)
        {
            array = new decimal[col.Count];
            col.ReadArray(0, array, array.Length);
        }
        Column oids = _iIndex.Oids;
        for (long index = 0; index < oids.Count; )
        {
            int currCount = (int)Math.Min(100000L, oids.Count - index);
            // Exact-size buffers for the last short chunk.
            if (!naive && currCount < ids.Length)
            {
                ids = new long[currCount];
                order = new long[currCount];
            }
            oids.ReadArray(index, ids, currCount);

            if (isRAM)
            {
                for (int i = 0; i < currCount; i++)
                    values[i] = ids[i] < 0 ? nullValue : array[ids[i]];
            }
            else
            if (naive)
                NaiveProjectionRead(col, ids, values, currCount, nullValue);
            else
                NaiveSortedProjectionRead(col, ids, values, order, currCount, nullValue);

            _resultColumn.WriteArray(index, values, currCount);
            index += currCount;
        }
    }

    /// <summary>
    /// Reads the batch rows' `decimal` keys and sorts the ids alongside them.
    /// </summary>
    unsafe private void sortIDsBySourceColumn(Column srcColumn, long[] newItemsIds, decimal[] newItems, long offset)
    {
        srcColumn.BeginRead(true);
        srcColumn.ReadArray(offset, newItems, newItems.Length);
        srcColumn.EndRead(true);

        Array.Sort<decimal, long>(newItems, newItemsIds);
    }
    
    /// <summary>
    /// Batched `decimal` update.
    /// </summary>
    unsafe private void updateProjection(Column column, long newItemsCount, long bulk, decimal[] newValues)
    {
        long[] currentIds = new long[bulk];
        
        for (long offset = 0; offset < newItemsCount; )
        {
            long newBulk = Math.Min((newItemsCount - offset), bulk);
            if (newBulk != bulk)
            {
                currentIds = new long[newBulk];
                newValues = new decimal[newBulk];
            }

            long oldCount = _resultColumn.Count;

            for (int i = 0; i < newBulk; i++)
                currentIds[i] = i + oldCount;

            sortIDsBySourceColumn(currentIds, oldCount);
            //updating projection array
            {
                column.BeginRead(true);
                mergeProjection(_resultColumn, currentIds, (decimal*)column.PtrRead, newBulk);                
                column.EndRead(true);
            }

            offset += newBulk;
        }
    }

    /// <summary>
    /// `decimal` form of the backward merge; slots are 16 bytes wide.
    /// </summary>
    unsafe private void mergeProjection(Column projection, long[] newItemsIds, decimal* newValues, long newItemsCount)
    {
        Column srcOids = _iIndex.Oids;
        srcOids.BeginRead(true);
        projection.BeginWrite(true);
        long oldCount = projection.Count;
        // Last old item at byte offset `oldCount` × 16 − 16, e.g. 2 items → byte 16.
        decimal* oldValuePtr = (decimal*)(projection.PtrRead + oldCount * 16 - 16);
        decimal* newValuePtr = oldValuePtr + newItemsCount;
        long* oidPtr = (long*)(srcOids.PtrRead + srcOids.Count * 8);
        long* firstOidPtr = (long*)srcOids.PtrRead;
        while (oidPtr != firstOidPtr)
        {
            long newOid = *(--oidPtr);
            // Oids beyond the batch are skipped.
            if (newOid >= oldCount + newItemsCount)
                continue;
            if (newOid >= oldCount)
            {
                *(newValuePtr--) = newValues[newOid];
                // Cursors meeting ends the walk early.
                if (newValuePtr == oldValuePtr)
                    break;
            }
            else
                *(newValuePtr--) = *(oldValuePtr--);
        }

        // The count grows by the batch size only.
        projection.Count = oldCount + newItemsCount;
        srcOids.EndRead(true);
        projection.EndWrite(true);
    }

    /// <summary>
    /// `decimal` sorted-order chunk read.
    /// </summary>
    static void NaiveSortedProjectionRead(Column col, long[] ids, decimal[] values, long[] order, int count, decimal nullValue)
    {
        GetOrder(ids, order, count);
        for (int i = 0; i < count; i++)
        {
            values[order[i]] = ids[i] < 0 ? nullValue : col.Read(ids[i], out values[order[i]]);
        }
    }

    /// <summary>
    /// `decimal` chunk read in oid order.
    /// </summary>
    static void NaiveProjectionRead(Column col, long[] ids, decimal[] values, int count, decimal nullValue)
    {
        for (int i = 0; i < count; i++)
        {
            values[i] = ids[i] < 0 ? nullValue : col.Read(ids[i], out values[i]);
        }
    }

}

}
