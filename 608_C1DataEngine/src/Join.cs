/*
 * Computes sort-merge inner joins and left outer joins between two columns or two column sets, and
 * returns oid columns that link the matching rows. Each public entry point names and creates the
 * result columns, locks the inputs and outputs, and runs both indexes. It then hands the index
 * Values and Oids to a wrapper that brackets the work with BeginRead/BeginWrite and
 * EndRead/EndWrite. A dispatcher picks an overload from the element type: a pointer-based merge
 * for numeric and char data, or a chunked buffered merge for string data. Column-set merges
 * compare rows one column at a time. Inner joins emit aligned pairs of outer and inner oids. Outer
 * joins write, at each outer oid, either the matching inner oid or NullOid.
 */
using System;

namespace C1.DataEngine
{
    /// <summary>
    /// Implements join operation of 2 simple columns or sets of columns.
    /// </summary>
    internal partial class Join
    {
        /// <summary>
        /// Number of elements per chunk in the buffered merges. It is also the length of the string
        /// buffers the dispatchers allocate. Each buffered merge allocates its own oid and result
        /// buffers of this length, so one buffered inner join holds four long arrays of 100000
        /// entries each.
        /// </summary>
        private const int BufSize = 100000;
        /// <summary>
        /// Oid stored for an outer row that has no partner in an outer join. The public entry
        /// points also register it through Utils.AllowNull as the null value of every result column
        /// they create. Inner joins never write it.
        /// </summary>
        private const long NullOid = -1L;

        // Inner join between 2 simple columns
        public static ColumnImpl[] InnerJoin(ColumnImpl outerColumn, ColumnImpl innerColumn, string[] resultOidsNames = null)
        {
            // Starts null, so the finally block receives null if name building or ColumnImpl.Get
            // throws before the lock list is built.
            ColumnImpl[] lockList = null;
            try
            {
                // Default names combine both column names. For example, columns A (outer) and B
                // (inner) give A_outer_for_B and B_inner_for_A. A caller-supplied array must have
                // at least two entries: entry 0 names the outer oids and entry 1 names the inner
                // oids. Only a null array is replaced here; an array of any content is used as
                // given.
                if (resultOidsNames == null)
                    resultOidsNames = new string[] { outerColumn.Name + "_outer_for_" + innerColumn.Name, innerColumn.Name + "_inner_for_" + outerColumn.Name };

                // Max length of resulting column array - maximum 200m items
                long maxLen = 8 * Math.Min(200000000, outerColumn.Count * innerColumn.Count);

                // The size argument above caps the product of the row counts. For 1000 outer rows
                // and 500 inner rows it is 8 × 500000 = 4000000. Past 200000000 possible pairs it
                // stays at 8 × 200000000. Both result columns are created in the outer column's
                // Meta with long elements, even though the second one holds inner oids.
                var outerOidsCol = ColumnImpl.Get(outerColumn.Meta, resultOidsNames[0], typeof(long), maxLen);
                var innerOidsCol = ColumnImpl.Get(outerColumn.Meta, resultOidsNames[1], typeof(long), maxLen);
                // One array lists both inputs and both outputs. The same array is passed to
                // LockColumns here and to UnlockColumns in the finally block, so the lock and the
                // unlock always cover the same columns.
                lockList = new ColumnImpl[] { outerColumn, innerColumn, outerOidsCol, innerOidsCol };
                Locker.LockColumns(lockList);
                // Runs after locking, so the null registration happens while the result columns
                // are held. Only the outer joins actually store NullOid.
                Utils.AllowNull(outerOidsCol, NullOid);
                Utils.AllowNull(innerOidsCol, NullOid);

                // Both indexes run before the wrapper reads their Values and Oids. The merge finds
                // every match only if each index presents its values in ascending order, with Oids
                // at the same positions.
                outerColumn.Index.Exec();
                innerColumn.Index.Exec();

                // Fills the two result columns pairwise: entry k of outerOidsCol and entry k of
                // innerOidsCol identify one matching row pair. The pairs come out in ascending key
                // order.
                InnerJoin(outerColumn.Index, innerColumn.Index, outerOidsCol, innerOidsCol);

                // Returned in the order outer, inner, matching resultOidsNames[0] and
                // resultOidsNames[1]. After the pointer merges, the Count of each column is the
                // number of matched pairs.
                return new ColumnImpl[] { outerOidsCol, innerOidsCol };
            }
            finally
            {
                // Runs on success and on exceptions alike, so columns locked above are released
                // even when an index run or the merge throws.
                Locker.UnlockColumns(lockList);
            }
        }

        /// <summary>
        /// Opens every column the merge touches: index values and oids for reading, and the two
        /// result columns for writing. It then delegates to the type dispatcher and closes the
        /// columns afterwards. Read access is requested on all four inputs before write access on
        /// the outputs, and the closing calls follow the same order.
        /// </summary>
        static void InnerJoin(BaseIndex outerIndex, BaseIndex innerIndex, ColumnImpl outerResultOids, ColumnImpl innerResultOids)
        {
            var outerVals = outerIndex.Values;
            var innerVals = innerIndex.Values;
            var outerOids = outerIndex.Oids;
            var innerOids = innerIndex.Oids;
            outerVals.BeginRead();
            innerVals.BeginRead();
            outerOids.BeginRead();
            innerOids.BeginRead();
            outerResultOids.BeginWrite();
            innerResultOids.BeginWrite();

            // The dispatcher chooses the element type from outerVals alone and reads innerVals
            // with that same type. Both sides must therefore store the same element type, or the
            // inner bytes are misread.
            InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids);

            outerVals.EndRead();
            innerVals.EndRead();
            outerOids.EndRead();
            innerOids.EndRead();
            outerResultOids.EndWrite();
            innerResultOids.EndWrite();
        }

        // Inner join between 2 sets of columns
        public static ColumnImpl[] InnerJoin(MultiColumn outerColumn, MultiColumn innerColumn, string[] resultOidsNames = null)
        {
            // Column-set inner join. The flow matches the single-column overload, but it locks
            // each member column of both sets and compares whole rows of key columns.
            ColumnImpl[] lockList = null;
            try
            {
                // Default names use the set names. For example, sets K and L give K_outer_for_L
                // and L_inner_for_K. As in the single-column case, only a null array is replaced.
                if (resultOidsNames == null)
                    resultOidsNames = new string[] { outerColumn.Name + "_outer_for_" + innerColumn.Name, innerColumn.Name + "_inner_for_" + outerColumn.Name };

                // Max length of resulting column array - maximum 200m items
                long maxLen = 8 * Math.Min(200000000, outerColumn.Count * innerColumn.Count);

                // The size cap works as in the single-column overload, using the Count of each
                // set. Both result columns live in outerColumn.Meta.
                var outerOidsCol = ColumnImpl.Get(outerColumn.Meta, resultOidsNames[0], typeof(long), maxLen);
                var innerOidsCol = ColumnImpl.Get(outerColumn.Meta, resultOidsNames[1], typeof(long), maxLen);
                // Sized for every member column of both sets plus two result slots. For example, 2
                // outer and 3 inner columns give length 7, with the result columns at indexes 5
                // and 6.
                lockList = new ColumnImpl[outerColumn.Columns.Length + innerColumn.Columns.Length + 2];
                // Outer member columns fill slots 0 through n-1. The loop below appends the inner
                // member columns directly after them, starting at slot n.
                outerColumn.Columns.CopyTo(lockList, 0);
                for (int i = 0; i < innerColumn.Columns.Length; i++)
                {
                    lockList[outerColumn.Columns.Length + i] = innerColumn.Columns[i];
                }
                // The results take the last two slots, which the member columns never reach
                // because the array length adds exactly two.
                lockList[lockList.Length - 2] = outerOidsCol;
                lockList[lockList.Length - 1] = innerOidsCol;
                // All member columns and both outputs are locked before either index runs, and the
                // same array is released in the finally block.
                Locker.LockColumns(lockList);
                Utils.AllowNull(outerOidsCol, NullOid);
                Utils.AllowNull(innerOidsCol, NullOid);

                // The column-set merge compares rows column by column in the order of
                // outerColumn.Columns. Both sets must therefore list their key columns in the same
                // order, with matching storage types.
                outerColumn.Index.Exec();
                innerColumn.Index.Exec();

                // Hands the set indexes to the column-set wrapper, which fills the two result
                // columns with aligned oid pairs.
                InnerJoin(outerColumn.Index, innerColumn.Index, outerOidsCol, innerOidsCol);

                // Same return shape as the single-column overload: outer oids first, inner oids
                // second.
                return new ColumnImpl[] { outerOidsCol, innerOidsCol };
            }
            finally
            {
                // Releases every member column and both result columns, whether the join completed
                // or threw.
                Locker.UnlockColumns(lockList);
            }
        }

        /// <summary>
        /// Column-set counterpart of the BaseIndex wrapper. It opens the index values, the oids and
        /// the two results, calls the merge, and closes them again.
        /// </summary>
        static void InnerJoin(BaseIndex2 outerIndex, BaseIndex2 innerIndex, ColumnImpl outerResultOids, ColumnImpl innerResultOids)
        {
            var outerVals = outerIndex.Values;
            var innerVals = innerIndex.Values;
            var outerOids = outerIndex.Oids;
            var innerOids = innerIndex.Oids;
            outerVals.BeginRead();
            innerVals.BeginRead();
            outerOids.BeginRead();
            innerOids.BeginRead();
            outerResultOids.BeginWrite();
            innerResultOids.BeginWrite();

            // Overload resolution on the index Values selects the column-set merge. Rows are
            // compared tuple by tuple there, instead of through a single typed pointer.
            InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids);

            outerVals.EndRead();
            innerVals.EndRead();
            outerOids.EndRead();
            innerOids.EndRead();
            outerResultOids.EndWrite();
            innerResultOids.EndWrite();
        }

        // Outer join between 2 simple columns
        public static ColumnImpl OuterJoin(ColumnImpl outerColumn, ColumnImpl innerColumn, string resultOidsName = null)
        {
            // Single-column left outer join. Every outer row gets one entry in the returned
            // column: the oid of one matching inner row, or NullOid.
            ColumnImpl[] lockList = null;
            try
            {
                // An empty name counts as missing here as well as null. Columns A (outer) and B
                // (inner) give B_joined_to_A.
                if (string.IsNullOrEmpty(resultOidsName))
                    resultOidsName = innerColumn.Name + "_joined_to_" + outerColumn.Name;

                // Max length of resulting column array
                long maxLen = 8 * outerColumn.Count;

                // The result is addressed by outer oid, so it needs one slot per outer row. For
                // 1000 outer rows the size argument is 8 × 1000 = 8000.
                var innerOidsCol = ColumnImpl.Get(outerColumn.Meta, resultOidsName, typeof(long), maxLen);
                // Only one output exists, so the lock list has three entries: both inputs and the
                // result.
                lockList = new ColumnImpl[] { outerColumn, innerColumn, innerOidsCol };
                Locker.LockColumns(lockList);
                // NullOid marks outer rows whose key is the null sentinel or has no equal value in
                // the inner index.
                Utils.AllowNull(innerOidsCol, NullOid);

                // Both indexes must run before their Values and Oids are read. As with the inner
                // join, the merge needs both value sequences in ascending order.
                outerColumn.Index.Exec();
                innerColumn.Index.Exec();

                // The wrapper fills innerOidsCol so that position p holds the partner for the
                // outer row whose oid is p.
                OuterJoin(outerColumn.Index, innerColumn.Index, innerOidsCol);

                // After the pointer merges, the returned column's Count equals the outer value
                // count, so the column covers every outer row, null ones included.
                return innerOidsCol;
            }
            finally
            {
                // The single result column is unlocked together with the inputs, even if the join
                // throws.
                Locker.UnlockColumns(lockList);
            }
        }

        /// <summary>
        /// Outer-join counterpart of the BaseIndex wrapper. It opens four input columns for reading
        /// and one result column for writing, runs the dispatcher, and closes them.
        /// </summary>
        static void OuterJoin(BaseIndex outerIndex, BaseIndex innerIndex, ColumnImpl innerResultOids)
        {
            var outerVals = outerIndex.Values;
            var innerVals = innerIndex.Values;
            var outerOids = outerIndex.Oids;
            var innerOids = innerIndex.Oids;
            outerVals.BeginRead();
            innerVals.BeginRead();
            outerOids.BeginRead();
            innerOids.BeginRead();
            innerResultOids.BeginWrite();

            // The dispatcher again reads both value columns with the element type of the outer
            // values.
            OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids);

            outerVals.EndRead();
            innerVals.EndRead();
            outerOids.EndRead();
            innerOids.EndRead();
            innerResultOids.EndWrite();
        }

        // Outer join between 2 sets of columns
        public static ColumnImpl OuterJoin(MultiColumn outerColumn, MultiColumn innerColumn, string resultOidsName = null)
        {
            // Column-set left outer join. It locks each member column of both sets plus the single
            // result column.
            ColumnImpl[] lockList = null;
            try
            {
                // Default name as in the single-column outer join, built from the set names.
                if (string.IsNullOrEmpty(resultOidsName))
                    resultOidsName = innerColumn.Name + "_joined_to_" + outerColumn.Name;

                // Max length of resulting column array
                long maxLen = 8 * outerColumn.Count;

                // One slot per outer set row, because the merge writes by outer oid.
                var innerOidsCol = ColumnImpl.Get(outerColumn.Meta, resultOidsName, typeof(long), maxLen);
                // For example, 2 outer and 2 inner member columns give length 5, with the result
                // column at index 4.
                lockList = new ColumnImpl[outerColumn.Columns.Length + innerColumn.Columns.Length + 1];
                outerColumn.Columns.CopyTo(lockList, 0);
                for (int i = 0; i < innerColumn.Columns.Length; i++)
                {
                    lockList[outerColumn.Columns.Length + i] = innerColumn.Columns[i];
                }
                // The result takes the final slot, after all member columns.
                lockList[lockList.Length - 1] = innerOidsCol;
                Locker.LockColumns(lockList);
                Utils.AllowNull(innerOidsCol, NullOid);

                // Both set indexes run before reading. Key columns must line up by position and
                // type across the two sets.
                outerColumn.Index.Exec();
                innerColumn.Index.Exec();

                // Runs the column-set outer merge through the BaseIndex2 wrapper.
                OuterJoin(outerColumn.Index, innerColumn.Index, innerOidsCol);

                // Each entry of the returned column is an inner oid or NullOid, indexed by outer
                // oid.
                return innerOidsCol;
            }
            finally
            {
                // Unlocks the member columns and the result column on every exit path.
                Locker.UnlockColumns(lockList);
            }
        }

        /// <summary>
        /// Opens index values and oids for reading and the result for writing, delegates to the
        /// column-set outer merge, and then closes them.
        /// </summary>
        static void OuterJoin(BaseIndex2 outerIndex, BaseIndex2 innerIndex, ColumnImpl innerResultOids)
        {
            var outerVals = outerIndex.Values;
            var innerVals = innerIndex.Values;
            var outerOids = outerIndex.Oids;
            var innerOids = innerIndex.Oids;
            outerVals.BeginRead();
            innerVals.BeginRead();
            outerOids.BeginRead();
            innerOids.BeginRead();
            innerResultOids.BeginWrite();

            OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids);

            outerVals.EndRead();
            outerOids.EndRead();
            innerVals.EndRead();
            innerOids.EndRead();

            // The result column is closed last, after every input read has been ended.
            innerResultOids.EndWrite();
        }

        /// <summary>
        /// Chooses the inner merge implementation from the element type of the outer values. It
        /// reinterprets each side's raw storage pointer accordingly and hands both pointers to the
        /// matching typed merge.
        /// </summary>
        static unsafe void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids)
        {
            // A null value column leaves nothing to join. The result columns stay as created and
            // their Count is not assigned here.
            if (outerVals == null)
                return;
            // DisplayType is tested first, so string columns go to the chunked string merge with
            // two fresh BufSize buffers, whatever their storage Type. Every other branch tests the
            // storage Type and reinterprets PtrRead; it is passed uncast for byte, so it is
            // already a byte pointer. A type that matches no branch leaves the results untouched.
            if (outerVals.DisplayType == typeof(string))
                InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids, new string[BufSize], new string[BufSize]);
            else if (outerVals.Type == typeof(long))
                InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids,
                    (long*)outerVals.PtrRead, (long*)innerVals.PtrRead);
            else if (outerVals.Type == typeof(int))
                InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids,
                    (int*)outerVals.PtrRead, (int*)innerVals.PtrRead);
            else if (outerVals.Type == typeof(short))
                InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids,
                    (short*)outerVals.PtrRead, (short*)innerVals.PtrRead);
            else if (outerVals.Type == typeof(sbyte))
                InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids,
                    (sbyte*)outerVals.PtrRead, (sbyte*)innerVals.PtrRead);
            else if (outerVals.Type == typeof(byte))
                InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids,
                    outerVals.PtrRead, innerVals.PtrRead);
            else if (outerVals.Type == typeof(char))
                InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids,
                    (char*)outerVals.PtrRead, (char*)innerVals.PtrRead);
            else if (outerVals.Type == typeof(double))
                InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids,
                    (double*)outerVals.PtrRead, (double*)innerVals.PtrRead);
            else if (outerVals.Type == typeof(float))
                InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids,
                    (float*)outerVals.PtrRead, (float*)innerVals.PtrRead);
            else if (outerVals.Type == typeof(decimal))
                InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids,
                    (decimal*)outerVals.PtrRead, (decimal*)innerVals.PtrRead);
        }

        /// <summary>
        /// Outer-join dispatcher. It has the same type order as the inner one, and each branch
        /// passes typed pointers to one of the pointer-based outer merges.
        /// </summary>
        static unsafe void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids)
        {
            // With no outer values there are no outer rows, so no result entry is written.
            if (outerVals == null)
                return;
            // String display types take the chunked string outer merge with two BufSize buffers.
            // The remaining branches select a pointer merge by storage Type, and any other type
            // writes nothing.
            if (outerVals.DisplayType == typeof(string))
                OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids, new string[BufSize], new string[BufSize]);
            else if (outerVals.Type == typeof(long))
                OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids, (long*)outerVals.PtrRead, (long*)innerVals.PtrRead);
            else if (outerVals.Type == typeof(int))
                OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids, (int*)outerVals.PtrRead, (int*)innerVals.PtrRead);
            else if (outerVals.Type == typeof(short))
                OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids, (short*)outerVals.PtrRead, (short*)innerVals.PtrRead);
            else if (outerVals.Type == typeof(sbyte))
                OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids, (sbyte*)outerVals.PtrRead, (sbyte*)innerVals.PtrRead);
            else if (outerVals.Type == typeof(byte))
                OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids, outerVals.PtrRead, innerVals.PtrRead);
            else if (outerVals.Type == typeof(char))
                OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids, (char*)outerVals.PtrRead, (char*)innerVals.PtrRead);
            else if (outerVals.Type == typeof(double))
                OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids, (double*)outerVals.PtrRead, (double*)innerVals.PtrRead);
            else if (outerVals.Type == typeof(float))
                OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids, (float*)outerVals.PtrRead, (float*)innerVals.PtrRead);
            else if (outerVals.Type == typeof(decimal))
                OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids, (decimal*)outerVals.PtrRead, (decimal*)innerVals.PtrRead);
        }

        //-----------------------------------------------
        static unsafe void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, long* outerValsPtr, long* innerValsPtr)
        {
            // Pointer-based inner merge over long values. Two cursors walk the outer and inner
            // value arrays. On a match, both oids are appended as one result pair. A smaller outer
            // value advances the outer cursor and a smaller inner value advances the inner cursor.
            // Every match is found only if both sequences are ascending. Value positions double as
            // oid positions, because each index stores values and oids in parallel.
            long outerIndex = 0, innerIndex = 0;     //loop iterator
            // resultCount is both the number of pairs found and the next slot to write in the two
            // result arrays.
            long resultCount = 0;
            // Set whenever the outer cursor has just advanced. The next pass then checks whether
            // the inner cursor must rewind for a repeated outer key.
            bool nextFlag = false;
            // Inner position of the first match in the current run of equal keys, or -1 when no
            // run is open. It is the rewind target used when an outer key repeats.
            long innerFirstIndex = -1;

            // Oid arrays are read as longs through PtrRead. The result arrays are obtained through
            // PtrRead too and are stored into directly by pointer.
            long* outerOidsPtr = (long*)outerOids.PtrRead;
            long* innerOidsPtr = (long*)innerOids.PtrRead;
            long* outerResultOidsPtr = (long*)outerResultOids.PtrRead;
            long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

            //filter the null value
            if (outerVals.AllowNull)
            {
                // Null rows are only skipped while they form the leading prefix. The loop stops at
                // the first value that differs from the sentinel, and any later sentinel values
                // are compared like ordinary keys.
                long nullValue = (long)outerVals.NullValue.longValue;
                {
                    while (outerIndex < outerVals.Count)
                    {
                        if (outerValsPtr[outerIndex] != nullValue)
                            break;
                        else
                            outerIndex++;
                    }
                }
            }
            // Leading inner entries equal to the sentinel are skipped the same way, which leaves
            // innerIndex at the first entry the merge compares.
            if (innerVals.AllowNull)
            {
                long nullValue = (long)outerVals.NullValue.longValue;
                while (innerIndex < innerVals.Count)
                {
                    if (innerValsPtr[innerIndex] != nullValue)
                        break;
                    else
                        innerIndex++;
                }
            }

            // Receives each outer value before its comparison, and the rewind test compares the
            // next outer value against it. The initial 0 is never tested, because nextFlag starts
            // false.
            long lastOuterIndex = 0;
            // Stops as soon as either side is exhausted. Remaining outer rows have no partners
            // left and produce nothing in an inner join.
            while (outerIndex < outerVals.Count && innerIndex < innerVals.Count)
            {
                long outerVal = outerValsPtr[outerIndex];
                // Checked only right after the outer cursor moved. If the new outer value equals
                // the previous one and a run was recorded, the inner cursor jumps back to the
                // start of the run. The repeated key then pairs with every equal inner row again.
                // Example: outer 1,1 against inner 1,1,2 gives (o0,i0) and (o0,i1); outer then
                // moves on at 2, rewinds to i0, and adds (o1,i0) and (o1,i1), four pairs in all.
                if (nextFlag)
                {
                    nextFlag = false;
                    if (lastOuterIndex == outerVal && innerFirstIndex != -1)
                    {
                        // Clearing the run start lets the next match record a fresh one at the
                        // rewound position.
                        innerIndex = innerFirstIndex;
                        innerFirstIndex = -1;
                    }
                }
                // Saved before comparing, so that after the next outer step the rewind test sees
                // this row's value.
                lastOuterIndex = outerVal;
                long innerVal = innerValsPtr[innerIndex];
                // Equal keys: append the pair, remember where the run began, then advance one
                // cursor.
                if (outerVal == innerVal)
                {
                    // Both result arrays must already have room for this pair, because slot
                    // resultCount is written directly.
                    outerResultOidsPtr[resultCount] = outerOidsPtr[outerIndex];
                    innerResultOidsPtr[resultCount] = innerOidsPtr[innerIndex];
                    resultCount++;
                    // Only the first match of a run sets the rewind target. Later matches in the
                    // same run keep it.
                    if (innerFirstIndex == -1)
                    {
                        innerFirstIndex = innerIndex;
                    }
                    // At the last inner row the inner cursor cannot move, so the outer cursor
                    // advances and arms the rewind check. Example: outer 1,1 against inner 1
                    // matches o0, moves to o1, rewinds to i0 and matches again, giving two pairs.
                    if (innerIndex == innerVals.Count - 1)
                    {
                        outerIndex++;
                        nextFlag = true;
                    }
                    else
                    {
                        // Otherwise stay on this outer row and test the next inner row, which may
                        // extend the run.
                        innerIndex++;
                        nextFlag = false;
                    }
                }
                else if (outerVal < innerVal)
                {
                    // The outer value is smaller, so no later inner row can equal it. Move the
                    // outer cursor and let the next pass test for a rewind.
                    outerIndex++;
                    nextFlag = true;
                }
                else
                {
                    // The inner value is smaller and can match no remaining outer row, so only the
                    // inner cursor moves and nextFlag stays clear.
                    innerIndex++;
                    nextFlag = false;
                }
            }

            // Both result columns receive the same Count. Slots past resultCount are not part of
            // the result.
            outerResultOids.Count = resultCount;
            innerResultOids.Count = resultCount;
        }

        /// <summary>
        /// Pointer-based inner merge for int keys, with 4-byte elements. Example: outer 3,5,5
        /// against inner 5,5. First 3 &lt; 5 moves outer. The first 5 matches i0 and i1, reaches
        /// the last inner row, and moves outer. The second 5 equals the previous value, rewinds to
        /// i0, and matches i0 and i1 again, for four pairs.
        /// </summary>
        static unsafe void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, int* outerValsPtr, int* innerValsPtr)
        {
            // Absolute positions in both value arrays. The oid arrays are indexed with the same
            // positions.
            long outerIndex = 0, innerIndex = 0;
            long resultCount = 0;
            bool nextFlag = false;
            long innerFirstIndex = -1;

            long* outerOidsPtr = (long*)outerOids.PtrRead;
            long* innerOidsPtr = (long*)innerOids.PtrRead;
            long* outerResultOidsPtr = (long*)outerResultOids.PtrRead;
            long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

            //filter the null value
            if (outerVals.AllowNull)
            {
                // Leading outer rows equal to the int sentinel are stepped over. The first
                // non-sentinel row starts the merge.
                int nullValue = (int)outerVals.NullValue.intValue;
                {
                    while (outerIndex < outerVals.Count)
                    {
                        if (outerValsPtr[outerIndex] != nullValue)
                            break;
                        else
                            outerIndex++;
                    }
                }
            }
            // The inner prefix of sentinel values is stepped over before any comparison.
            if (innerVals.AllowNull)
            {
                int nullValue = (int)outerVals.NullValue.intValue;
                while (innerIndex < innerVals.Count)
                {
                    if (innerValsPtr[innerIndex] != nullValue)
                        break;
                    else
                        innerIndex++;
                }
            }

            // The int holder for the previous outer value. It is only compared after nextFlag has
            // been set by an outer step.
            int lastOuterIndex = 0;
            while (outerIndex < outerVals.Count && innerIndex < innerVals.Count)
            {
                int outerVal = outerValsPtr[outerIndex];
                if (nextFlag)
                {
                    nextFlag = false;
                    if (lastOuterIndex == outerVal && innerFirstIndex != -1)
                    {
                        innerIndex = innerFirstIndex;
                        innerFirstIndex = -1;
                    }
                }
                lastOuterIndex = outerVal;
                int innerVal = innerValsPtr[innerIndex];
                // Compared as signed 32-bit integers, so negative keys must precede zero in both
                // sequences.
                if (outerVal == innerVal)
                {
                    outerResultOidsPtr[resultCount] = outerOidsPtr[outerIndex];
                    innerResultOidsPtr[resultCount] = innerOidsPtr[innerIndex];
                    resultCount++;
                    if (innerFirstIndex == -1)
                    {
                        innerFirstIndex = innerIndex;
                    }

                    // When the inner cursor is on its last row, the outer side steps instead, and
                    // the rewind check runs on the next pass.
                    if (innerIndex == innerVals.Count - 1)
                    {
                        outerIndex++;
                        nextFlag = true;
                    }
                    else
                    {
                        innerIndex++;
                        nextFlag = false;
                    }
                }
                else if (outerVal < innerVal)
                {
                    outerIndex++;
                    nextFlag = true;
                }
                else
                {
                    innerIndex++;
                    nextFlag = false;
                }
            }

            // Both result columns report the number of pairs written.
            outerResultOids.Count = resultCount;
            innerResultOids.Count = resultCount;
        }

        /// <summary>
        /// Pointer-based inner merge for short keys, with 2-byte elements. The comparisons promote
        /// both operands to int, which keeps signed order: -2 sorts before 1. Example: outer -2,1
        /// against inner 1 gives one pair, (o1,i0).
        /// </summary>
        static unsafe void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, short* outerValsPtr, short* innerValsPtr)
        {
            long outerIndex = 0, innerIndex = 0;
            long resultCount = 0;
            bool nextFlag = false;
            long innerFirstIndex = -1;

            long* outerOidsPtr = (long*)outerOids.PtrRead;
            long* innerOidsPtr = (long*)innerOids.PtrRead;
            long* outerResultOidsPtr = (long*)outerResultOids.PtrRead;
            long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

            //filter the null value
            if (outerVals.AllowNull)
            {
                // The short sentinel is read from the null value and compared with each leading
                // outer entry.
                short nullValue = (short)outerVals.NullValue.shortValue;
                {
                    while (outerIndex < outerVals.Count)
                    {
                        if (outerValsPtr[outerIndex] != nullValue)
                            break;
                        else
                            outerIndex++;
                    }
                }
            }
            // Inner sentinel prefix, skipped before merging.
            if (innerVals.AllowNull)
            {
                short nullValue = (short)outerVals.NullValue.shortValue;
                while (innerIndex < innerVals.Count)
                {
                    if (innerValsPtr[innerIndex] != nullValue)
                        break;
                    else
                        innerIndex++;
                }
            }

            // Holds the previous outer short value for the rewind test, starting at an unused 0.
            short lastOuterIndex = 0;
            while (outerIndex < outerVals.Count && innerIndex < innerVals.Count)
            {
                short outerVal = outerValsPtr[outerIndex];
                if (nextFlag)
                {
                    nextFlag = false;
                    if (lastOuterIndex == outerVal && innerFirstIndex != -1)
                    {
                        innerIndex = innerFirstIndex;
                        innerFirstIndex = -1;
                    }
                }
                lastOuterIndex = outerVal;
                short innerVal = innerValsPtr[innerIndex];
                // An equal key appends a pair. A smaller outer value moves the outer cursor, and a
                // smaller inner value moves the inner cursor.
                if (outerVal == innerVal)
                {
                    outerResultOidsPtr[resultCount] = outerOidsPtr[outerIndex];
                    innerResultOidsPtr[resultCount] = innerOidsPtr[innerIndex];
                    resultCount++;
                    if (innerFirstIndex == -1)
                    {
                        innerFirstIndex = innerIndex;
                    }

                    // The last-row guard keeps innerIndex within the inner count.
                    if (innerIndex == innerVals.Count - 1)
                    {
                        outerIndex++;
                        nextFlag = true;
                    }
                    else
                    {
                        innerIndex++;
                        nextFlag = false;
                    }
                }
                else if (outerVal < innerVal)
                {
                    outerIndex++;
                    nextFlag = true;
                }
                else
                {
                    innerIndex++;
                    nextFlag = false;
                }
            }

            // The two result Counts equal resultCount.
            outerResultOids.Count = resultCount;
            innerResultOids.Count = resultCount;
        }

        /// <summary>
        /// Pointer-based inner merge for sbyte keys, range -128 to 127. Ordering is signed, so both
        /// sequences must be ascending in signed order, for example -1 before 0 before 5.
        /// </summary>
        static unsafe void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, sbyte* outerValsPtr, sbyte* innerValsPtr)
        {
            long outerIndex = 0, innerIndex = 0;
            long resultCount = 0;
            bool nextFlag = false;
            long innerFirstIndex = -1;

            long* outerOidsPtr = (long*)outerOids.PtrRead;
            long* innerOidsPtr = (long*)innerOids.PtrRead;
            long* outerResultOidsPtr = (long*)outerResultOids.PtrRead;
            long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

            //filter the null value
            if (outerVals.AllowNull)
            {
                // The sbyte sentinel is compared with each leading outer byte until one differs.
                sbyte nullValue = (sbyte)outerVals.NullValue.sbyteValue;
                {
                    while (outerIndex < outerVals.Count)
                    {
                        if (outerValsPtr[outerIndex] != nullValue)
                            break;
                        else
                            outerIndex++;
                    }
                }
            }
            // The leading inner sentinel entries are skipped.
            if (innerVals.AllowNull)
            {
                sbyte nullValue = (sbyte)outerVals.NullValue.sbyteValue;
                while (innerIndex < innerVals.Count)
                {
                    if (innerValsPtr[innerIndex] != nullValue)
                        break;
                    else
                        innerIndex++;
                }
            }

            // Previous outer value as sbyte; unused until the first outer step.
            sbyte lastOuterIndex = 0;
            while (outerIndex < outerVals.Count && innerIndex < innerVals.Count)
            {
                sbyte outerVal = outerValsPtr[outerIndex];
                if (nextFlag)
                {
                    nextFlag = false;
                    if (lastOuterIndex == outerVal && innerFirstIndex != -1)
                    {
                        innerIndex = innerFirstIndex;
                        innerFirstIndex = -1;
                    }
                }
                lastOuterIndex = outerVal;
                sbyte innerVal = innerValsPtr[innerIndex];
                // Signed comparison decides which cursor moves: outer -3 against inner 2 advances
                // the outer cursor.
                if (outerVal == innerVal)
                {
                    outerResultOidsPtr[resultCount] = outerOidsPtr[outerIndex];
                    innerResultOidsPtr[resultCount] = innerOidsPtr[innerIndex];
                    resultCount++;
                    if (innerFirstIndex == -1)
                    {
                        innerFirstIndex = innerIndex;
                    }

                    // At the last inner row the outer cursor moves, which arms the rewind for a
                    // repeated key.
                    if (innerIndex == innerVals.Count - 1)
                    {
                        outerIndex++;
                        nextFlag = true;
                    }
                    else
                    {
                        innerIndex++;
                        nextFlag = false;
                    }
                }
                else if (outerVal < innerVal)
                {
                    outerIndex++;
                    nextFlag = true;
                }
                else
                {
                    innerIndex++;
                    nextFlag = false;
                }
            }

            // Final pair count for both result columns.
            outerResultOids.Count = resultCount;
            innerResultOids.Count = resultCount;
        }

        /// <summary>
        /// Pointer-based inner merge for byte keys. The dispatcher passes PtrRead without a cast
        /// for this type. Ordering is unsigned, so 200 sorts after 10, whereas the sbyte overload
        /// would read the same bits of 200 as -56 and place it first.
        /// </summary>
        static unsafe void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, byte* outerValsPtr, byte* innerValsPtr)
        {
            long outerIndex = 0, innerIndex = 0;
            long resultCount = 0;
            bool nextFlag = false;
            long innerFirstIndex = -1;

            long* outerOidsPtr = (long*)outerOids.PtrRead;
            long* innerOidsPtr = (long*)innerOids.PtrRead;
            long* outerResultOidsPtr = (long*)outerResultOids.PtrRead;
            long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

            //filter the null value
            if (outerVals.AllowNull)
            {
                // Leading outer entries equal to the byte sentinel are skipped.
                byte nullValue = (byte)outerVals.NullValue.byteValue;
                {
                    while (outerIndex < outerVals.Count)
                    {
                        if (outerValsPtr[outerIndex] != nullValue)
                            break;
                        else
                            outerIndex++;
                    }
                }
            }
            // Same prefix skip on the inner side.
            if (innerVals.AllowNull)
            {
                byte nullValue = (byte)outerVals.NullValue.byteValue;
                while (innerIndex < innerVals.Count)
                {
                    if (innerValsPtr[innerIndex] != nullValue)
                        break;
                    else
                        innerIndex++;
                }
            }

            // Previous outer byte for the rewind test.
            byte lastOuterIndex = 0;
            while (outerIndex < outerVals.Count && innerIndex < innerVals.Count)
            {
                byte outerVal = outerValsPtr[outerIndex];
                if (nextFlag)
                {
                    nextFlag = false;
                    if (lastOuterIndex == outerVal && innerFirstIndex != -1)
                    {
                        innerIndex = innerFirstIndex;
                        innerFirstIndex = -1;
                    }
                }
                lastOuterIndex = outerVal;
                byte innerVal = innerValsPtr[innerIndex];
                // An equal key appends the pair, and a run start is recorded if none is open.
                if (outerVal == innerVal)
                {
                    outerResultOidsPtr[resultCount] = outerOidsPtr[outerIndex];
                    innerResultOidsPtr[resultCount] = innerOidsPtr[innerIndex];
                    resultCount++;
                    if (innerFirstIndex == -1)
                    {
                        innerFirstIndex = innerIndex;
                    }

                    // The last inner row forces an outer step.
                    if (innerIndex == innerVals.Count - 1)
                    {
                        outerIndex++;
                        nextFlag = true;
                    }
                    else
                    {
                        innerIndex++;
                        nextFlag = false;
                    }
                }
                else if (outerVal < innerVal)
                {
                    outerIndex++;
                    nextFlag = true;
                }
                else
                {
                    innerIndex++;
                    nextFlag = false;
                }
            }

            // Sets the pair count on both results.
            outerResultOids.Count = resultCount;
            innerResultOids.Count = resultCount;
        }

        /// <summary>
        /// Pointer-based inner merge for char keys. It compares UTF-16 code units numerically with
        /// no culture rules, so 'Z' (90) comes before 'a' (97), and both sequences must be in that
        /// code-unit order.
        /// </summary>
        static unsafe void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, char* outerValsPtr, char* innerValsPtr)
        {
            long outerIndex = 0, innerIndex = 0;
            long resultCount = 0;
            bool nextFlag = false;
            long innerFirstIndex = -1;

            long* outerOidsPtr = (long*)outerOids.PtrRead;
            long* innerOidsPtr = (long*)innerOids.PtrRead;
            long* outerResultOidsPtr = (long*)outerResultOids.PtrRead;
            long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

            //filter the null value
            if (outerVals.AllowNull)
            {
                // The char sentinel ends the outer prefix skip at the first different code unit.
                char nullValue = (char)outerVals.NullValue.charValue;
                {
                    while (outerIndex < outerVals.Count)
                    {
                        if (outerValsPtr[outerIndex] != nullValue)
                            break;
                        else
                            outerIndex++;
                    }
                }
            }
            // Leading inner sentinel code units are skipped.
            if (innerVals.AllowNull)
            {
                char nullValue = (char)outerVals.NullValue.charValue;
                while (innerIndex < innerVals.Count)
                {
                    if (innerValsPtr[innerIndex] != nullValue)
                        break;
                    else
                        innerIndex++;
                }
            }

            // A start value only; the rewind test reads it after an outer step has replaced it.
            char lastOuterIndex = '\0';
            while (outerIndex < outerVals.Count && innerIndex < innerVals.Count)
            {
                char outerVal = outerValsPtr[outerIndex];
                if (nextFlag)
                {
                    nextFlag = false;
                    if (lastOuterIndex == outerVal && innerFirstIndex != -1)
                    {
                        innerIndex = innerFirstIndex;
                        innerFirstIndex = -1;
                    }
                }
                lastOuterIndex = outerVal;
                char innerVal = innerValsPtr[innerIndex];
                // Code-unit equality: 'A' and 'a' are different keys here.
                if (outerVal == innerVal)
                {
                    outerResultOidsPtr[resultCount] = outerOidsPtr[outerIndex];
                    innerResultOidsPtr[resultCount] = innerOidsPtr[innerIndex];
                    resultCount++;
                    if (innerFirstIndex == -1)
                    {
                        innerFirstIndex = innerIndex;
                    }

                    // Guard for the last inner row, as in the other pointer merges.
                    if (innerIndex == innerVals.Count - 1)
                    {
                        outerIndex++;
                        nextFlag = true;
                    }
                    else
                    {
                        innerIndex++;
                        nextFlag = false;
                    }
                }
                else if (outerVal < innerVal)
                {
                    outerIndex++;
                    nextFlag = true;
                }
                else
                {
                    innerIndex++;
                    nextFlag = false;
                }
            }

            // Stores the number of pairs in both result columns.
            outerResultOids.Count = resultCount;
            innerResultOids.Count = resultCount;
        }

        /// <summary>
        /// Pointer-based inner merge for double keys. The comparisons follow IEEE 754. -0.0 and 0.0
        /// are equal and match. A NaN outer value is neither equal to nor less than anything, so it
        /// takes the final branch, which advances only the inner cursor.
        /// </summary>
        static unsafe void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, double* outerValsPtr, double* innerValsPtr)
        {
            long outerIndex = 0, innerIndex = 0;
            long resultCount = 0;
            bool nextFlag = false;
            long innerFirstIndex = -1;

            long* outerOidsPtr = (long*)outerOids.PtrRead;
            long* innerOidsPtr = (long*)innerOids.PtrRead;
            long* outerResultOidsPtr = (long*)outerResultOids.PtrRead;
            long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

            //filter the null value
            if (outerVals.AllowNull)
            {
                // With a NaN sentinel the != test is always true, so the prefix skip stops at
                // once. Sentinels match only by exact numeric equality.
                double nullValue = (double)outerVals.NullValue.doubleValue;
                {
                    while (outerIndex < outerVals.Count)
                    {
                        if (outerValsPtr[outerIndex] != nullValue)
                            break;
                        else
                            outerIndex++;
                    }
                }
            }
            // The inner sentinel prefix is skipped by the same exact equality.
            if (innerVals.AllowNull)
            {
                double nullValue = (double)outerVals.NullValue.doubleValue;
                while (innerIndex < innerVals.Count)
                {
                    if (innerValsPtr[innerIndex] != nullValue)
                        break;
                    else
                        innerIndex++;
                }
            }

            // Previous outer double for the rewind test. Because NaN never equals itself, a
            // repeated NaN outer value never triggers a rewind.
            double lastOuterIndex = 0;
            while (outerIndex < outerVals.Count && innerIndex < innerVals.Count)
            {
                double outerVal = outerValsPtr[outerIndex];
                if (nextFlag)
                {
                    nextFlag = false;
                    if (lastOuterIndex == outerVal && innerFirstIndex != -1)
                    {
                        innerIndex = innerFirstIndex;
                        innerFirstIndex = -1;
                    }
                }
                lastOuterIndex = outerVal;
                double innerVal = innerValsPtr[innerIndex];
                // Exact equality: 0.1 + 0.2 stored as a double is not equal to a stored 0.3, so
                // such keys do not match.
                if (outerVal == innerVal)
                {
                    outerResultOidsPtr[resultCount] = outerOidsPtr[outerIndex];
                    innerResultOidsPtr[resultCount] = innerOidsPtr[innerIndex];
                    resultCount++;
                    if (innerFirstIndex == -1)
                    {
                        innerFirstIndex = innerIndex;
                    }

                    // Last-row guard that keeps innerIndex in range.
                    if (innerIndex == innerVals.Count - 1)
                    {
                        outerIndex++;
                        nextFlag = true;
                    }
                    else
                    {
                        innerIndex++;
                        nextFlag = false;
                    }
                }
                else if (outerVal < innerVal)
                {
                    outerIndex++;
                    nextFlag = true;
                }
                else
                {
                    innerIndex++;
                    nextFlag = false;
                }
            }

            // Pair count for both outputs.
            outerResultOids.Count = resultCount;
            innerResultOids.Count = resultCount;
        }

        /// <summary>
        /// Pointer-based inner merge for float keys, with 4-byte elements. Both sides are float, so
        /// equality is exact between values stored at the same precision. NaN and signed zero
        /// behave as in the double overload.
        /// </summary>
        static unsafe void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, float* outerValsPtr, float* innerValsPtr)
        {
            long outerIndex = 0, innerIndex = 0;
            long resultCount = 0;
            bool nextFlag = false;
            long innerFirstIndex = -1;

            long* outerOidsPtr = (long*)outerOids.PtrRead;
            long* innerOidsPtr = (long*)innerOids.PtrRead;
            long* outerResultOidsPtr = (long*)outerResultOids.PtrRead;
            long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

            //filter the null value
            if (outerVals.AllowNull)
            {
                // The float sentinel is compared exactly against each leading outer value.
                float nullValue = (float)outerVals.NullValue.floatValue;
                {
                    while (outerIndex < outerVals.Count)
                    {
                        if (outerValsPtr[outerIndex] != nullValue)
                            break;
                        else
                            outerIndex++;
                    }
                }
            }
            // The inner sentinel prefix is skipped the same way.
            if (innerVals.AllowNull)
            {
                float nullValue = (float)outerVals.NullValue.floatValue;
                while (innerIndex < innerVals.Count)
                {
                    if (innerValsPtr[innerIndex] != nullValue)
                        break;
                    else
                        innerIndex++;
                }
            }

            // Previous outer float for the rewind test.
            float lastOuterIndex = 0;
            while (outerIndex < outerVals.Count && innerIndex < innerVals.Count)
            {
                float outerVal = outerValsPtr[outerIndex];
                if (nextFlag)
                {
                    nextFlag = false;
                    if (lastOuterIndex == outerVal && innerFirstIndex != -1)
                    {
                        innerIndex = innerFirstIndex;
                        innerFirstIndex = -1;
                    }
                }
                lastOuterIndex = outerVal;
                float innerVal = innerValsPtr[innerIndex];
                // An equal float key appends a pair. Otherwise the smaller side moves.
                if (outerVal == innerVal)
                {
                    outerResultOidsPtr[resultCount] = outerOidsPtr[outerIndex];
                    innerResultOidsPtr[resultCount] = innerOidsPtr[innerIndex];
                    resultCount++;
                    if (innerFirstIndex == -1)
                    {
                        innerFirstIndex = innerIndex;
                    }

                    // At the final inner row the outer side advances.
                    if (innerIndex == innerVals.Count - 1)
                    {
                        outerIndex++;
                        nextFlag = true;
                    }
                    else
                    {
                        innerIndex++;
                        nextFlag = false;
                    }
                }
                else if (outerVal < innerVal)
                {
                    outerIndex++;
                    nextFlag = true;
                }
                else
                {
                    innerIndex++;
                    nextFlag = false;
                }
            }

            // Records the pair count on both result columns.
            outerResultOids.Count = resultCount;
            innerResultOids.Count = resultCount;
        }

        /// <summary>
        /// Pointer-based inner merge for decimal keys, 16 bytes per element. The == operator
        /// compares numeric value, so 1.0m and 1.00m match even though their scales differ.
        /// </summary>
        static unsafe void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, decimal* outerValsPtr, decimal* innerValsPtr)
        {
            long outerIndex = 0, innerIndex = 0;
            long resultCount = 0;
            bool nextFlag = false;
            long innerFirstIndex = -1;

            long* outerOidsPtr = (long*)outerOids.PtrRead;
            long* innerOidsPtr = (long*)innerOids.PtrRead;
            long* outerResultOidsPtr = (long*)outerResultOids.PtrRead;
            long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

            //filter the null value
            if (outerVals.AllowNull)
            {
                // Leading outer values equal to the decimal sentinel, by numeric value, are
                // skipped.
                decimal nullValue = (decimal)outerVals.NullValue.decimalValue;
                {
                    while (outerIndex < outerVals.Count)
                    {
                        if (outerValsPtr[outerIndex] != nullValue)
                            break;
                        else
                            outerIndex++;
                    }
                }
            }
            // Inner sentinel prefix, skipped by the same rule.
            if (innerVals.AllowNull)
            {
                decimal nullValue = (decimal)outerVals.NullValue.decimalValue;
                while (innerIndex < innerVals.Count)
                {
                    if (innerValsPtr[innerIndex] != nullValue)
                        break;
                    else
                        innerIndex++;
                }
            }

            // Previous outer decimal for the rewind test; its initial 0 is never read.
            decimal lastOuterIndex = 0;
            while (outerIndex < outerVals.Count && innerIndex < innerVals.Count)
            {
                decimal outerVal = outerValsPtr[outerIndex];
                if (nextFlag)
                {
                    nextFlag = false;
                    if (lastOuterIndex == outerVal && innerFirstIndex != -1)
                    {
                        innerIndex = innerFirstIndex;
                        innerFirstIndex = -1;
                    }
                }
                lastOuterIndex = outerVal;
                decimal innerVal = innerValsPtr[innerIndex];
                // Numeric comparison chooses the branch. For example, 2.50m against 2.5m is a
                // match.
                if (outerVal == innerVal)
                {
                    outerResultOidsPtr[resultCount] = outerOidsPtr[outerIndex];
                    innerResultOidsPtr[resultCount] = innerOidsPtr[innerIndex];
                    resultCount++;
                    if (innerFirstIndex == -1)
                    {
                        innerFirstIndex = innerIndex;
                    }

                    // Guard for the last inner row.
                    if (innerIndex == innerVals.Count - 1)
                    {
                        outerIndex++;
                        nextFlag = true;
                    }
                    else
                    {
                        innerIndex++;
                        nextFlag = false;
                    }
                }
                else if (outerVal < innerVal)
                {
                    outerIndex++;
                    nextFlag = true;
                }
                else
                {
                    innerIndex++;
                    nextFlag = false;
                }
            }

            // Final pair count for both result columns.
            outerResultOids.Count = resultCount;
            innerResultOids.Count = resultCount;
        }

        /// <summary>
        /// Inner merge over column sets. Each outer row is copied into an array of any, one entry
        /// per key column, and compared column by column with the inner row at innerIndex. The
        /// first unequal column decides the order. The rewind rule mirrors the pointer merges but
        /// tests the whole row. Example: outer (2,"b") against inner (2,"c") is equal in column 0;
        /// string.Compare then gives a negative result in column 1, so the outer cursor advances.
        /// </summary>
        static unsafe void InnerJoin(MultiColumn outerVals, MultiColumn innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids)
        {
            // The cursors are replaced by the SkipNull results before the merge starts.
            long outerIndex = 0, innerIndex = 0;     //loop iterator
            long resultCount = 0;
            bool nextFlag = false;
            // Rewind target for a run of equal tuples, or -1 when no run is open.
            long innerFirstIndex = -1;

            // The outer set defines the column count. innerVals.Columns is indexed with the same
            // i, so the inner set needs at least as many columns in the same order.
            int colsCount = outerVals.Columns.Length;
            // Previous outer tuple for the rewind test. Its default entries are never compared,
            // because nextFlag starts false.
            any[] lastOuterVal = new any[colsCount];
            // One key type per column. The read, rewind and compare chains below all branch on it.
            Type[] columnTypes = new Type[colsCount];
            for (int i = 0; i < colsCount; i++)
            {
                Type colExt = outerVals.Columns[i].DisplayType;
                // bool, DateTime and Guid columns keep their display type here; all other columns
                // use their storage Type.
                columnTypes[i] = (colExt != typeof(bool) && colExt != typeof(DateTime) && colExt != typeof(Guid)) ?
                                outerVals.Columns[i].Type : colExt;
            }
            // Raw storage base addresses, one per column. Each is offset by row index times
            // element width.
            var outerValsPtr = new byte*[colsCount];
            var innerValsPtr = new byte*[colsCount];
            var outerOidsPtr = (long*)outerOids.PtrRead;
            var innerOidsPtr = (long*)innerOids.PtrRead;
            var outerResultOidsPtr = (long*)outerResultOids.PtrRead;
            var innerResultOidsPtr = (long*)innerResultOids.PtrRead;
            for (int i = 0; i < colsCount; i++)
            {
                // The inner column at position i is read with the type found for the outer column
                // at i, so paired columns must share a storage type.
                outerValsPtr[i] = outerVals.Columns[i].PtrRead;
                innerValsPtr[i] = innerVals.Columns[i].PtrRead;
            }

            //filter the null value
            outerIndex = SkipNull(outerVals, columnTypes, outerValsPtr, null, null);
            // Both calls return the first row where no nullable key column holds its sentinel. The
            // null oid and destination arguments mean that skipped rows are only stepped over and
            // nothing is written for them.
            innerIndex = SkipNull(innerVals, columnTypes, innerValsPtr, null, null);
            // Stops as soon as either set runs out of rows; unmatched outer rows produce nothing
            // in an inner join.
            while (outerIndex < outerVals.Count && innerIndex < innerVals.Count)
            {
                // A fresh array on each pass, so keeping its reference in lastOuterVal leaves the
                // previous row intact when the next row is read.
                any[] outerVal = new any[colsCount];
                // Element widths are 8 for long, double and string handles, 4 for int and float, 2
                // for short and char, 1 for sbyte and byte, and 16 for decimal. For example, row 3
                // of an int column starts 12 bytes past its base.
                for (int i = 0; i < colsCount; i++)
                    if (columnTypes[i] == typeof(long))
                    {
                        outerVal[i].longValue = *(long*)(outerValsPtr[i] + (outerIndex * 8));
                    }
                    else if (columnTypes[i] == typeof(int))
                    {
                        outerVal[i].intValue = *(int*)(outerValsPtr[i] + (outerIndex * 4));
                    }
                    else if (columnTypes[i] == typeof(short))
                    {
                        outerVal[i].shortValue = *(short*)(outerValsPtr[i] + (outerIndex * 2));
                    }
                    else if (columnTypes[i] == typeof(sbyte))
                    {
                        // Single-byte columns need no width multiplier.
                        outerVal[i].sbyteValue = *(sbyte*)(outerValsPtr[i] + outerIndex);
                    }
                    else if (columnTypes[i] == typeof(byte))
                    {
                        outerVal[i].byteValue = *(byte*)(outerValsPtr[i] + outerIndex);
                    }
                    else if (columnTypes[i] == typeof(char))
                    {
                        outerVal[i].charValue = *(char*)(outerValsPtr[i] + (outerIndex * 2));
                    }
                    else if (columnTypes[i] == typeof(double))
                    {
                        outerVal[i].doubleValue = *(double*)(outerValsPtr[i] + (outerIndex * 8));
                    }
                    else if (columnTypes[i] == typeof(float))
                    {
                        outerVal[i].floatValue = *(float*)(outerValsPtr[i] + (outerIndex * 4));
                    }
                    else if (columnTypes[i] == typeof(decimal))
                    {
                        // Decimal rows are 16 bytes apart, so row 2 starts 32 bytes in.
                        outerVal[i].decimalValue = *(decimal*)(outerValsPtr[i] + (outerIndex * 16));
                    }
                    else if (columnTypes[i] == typeof(string))
                    {
                        // String columns store one long handle per row. It is copied here and
                        // resolved to text only when compared.
                        outerVal[i].longValue = *(long*)(outerValsPtr[i] + (outerIndex * 8));
                    }
                    else
                    { }

                // Same rewind rule as the pointer merges, but a repeat requires every column of
                // the new outer row to equal the previous row.
                if (nextFlag)
                {
                    nextFlag = false;
                    if (innerFirstIndex != -1)
                    {
                        // Starts true and is cleared by the first column that differs, so only a
                        // full-row repeat rewinds.
                        bool shouldBackToLast = true;
                        for (int i = 0; i < colsCount; i++)
                            if (columnTypes[i] == typeof(long))
                            {
                                if (outerVal[i].longValue != lastOuterVal[i].longValue)
                                {
                                    shouldBackToLast = false;
                                    break;
                                }
                            }
                            else if (columnTypes[i] == typeof(int))
                            {
                                if (outerVal[i].intValue != lastOuterVal[i].intValue)
                                {
                                    shouldBackToLast = false;
                                    break;
                                }
                            }
                            else if (columnTypes[i] == typeof(short))
                            {
                                if (outerVal[i].shortValue != lastOuterVal[i].shortValue)
                                {
                                    shouldBackToLast = false;
                                    break;
                                }
                            }
                            else if (columnTypes[i] == typeof(sbyte))
                            {
                                if (outerVal[i].sbyteValue != lastOuterVal[i].sbyteValue)
                                {
                                    shouldBackToLast = false;
                                    break;
                                }
                            }
                            else if (columnTypes[i] == typeof(byte))
                            {
                                if (outerVal[i].byteValue != lastOuterVal[i].byteValue)
                                {
                                    shouldBackToLast = false;
                                    break;
                                }
                            }
                            else if (columnTypes[i] == typeof(char))
                            {
                                if (outerVal[i].charValue != lastOuterVal[i].charValue)
                                {
                                    shouldBackToLast = false;
                                    break;
                                }
                            }
                            else if (columnTypes[i] == typeof(double))
                            {
                                if (outerVal[i].doubleValue != lastOuterVal[i].doubleValue)
                                {
                                    shouldBackToLast = false;
                                    break;
                                }
                            }
                            else if (columnTypes[i] == typeof(float))
                            {
                                if (outerVal[i].floatValue != lastOuterVal[i].floatValue)
                                {
                                    shouldBackToLast = false;
                                    break;
                                }
                            }
                            else if (columnTypes[i] == typeof(decimal))
                            {
                                if (outerVal[i].decimalValue != lastOuterVal[i].decimalValue)
                                {
                                    shouldBackToLast = false;
                                    break;
                                }
                            }
                            else if (columnTypes[i] == typeof(string))
                            {
                                string outerStrVal;
                                // String columns are compared by resolved text through the
                                // column's Source, so two different handles with the same text
                                // count as one key.
                                outerStrVal = outerVals.Columns[i].Source.Read(outerVal[i].longValue, out outerStrVal);
                                string lastStrVal;
                                lastStrVal = outerVals.Columns[i].Source.Read(lastOuterVal[i].longValue, out lastStrVal);
                                if (outerStrVal != lastStrVal)
                                {
                                    shouldBackToLast = false;
                                    break;
                                }
                            }
                            else
                            {
                            }
                        // Restart the inner scan at the first match of the run and close the run.
                        if (shouldBackToLast)
                        {
                            innerIndex = innerFirstIndex;
                            innerFirstIndex = -1;
                        }
                    }
                }
                // Keep this row as the previous one for the next rewind test.
                lastOuterVal = outerVal;
                //compare
                int cmp = 0;
                // Lexicographic comparison. Equal columns continue to the next column, and the
                // first difference sets cmp to 1 (outer greater) or -1 (outer smaller) and stops.
                // cmp stays 0 only when every compared column is equal.
                for (int i = 0; i < colsCount; i++)
                    if (columnTypes[i] == typeof(long))
                    {
                        // The inner value is read straight from storage at innerIndex, while the
                        // outer value comes from the copied tuple.
                        var innerVal = *(long*)(innerValsPtr[i] + (innerIndex * 8));
                        var outerVal_ = outerVal[i].longValue;
                        if (outerVal_ == innerVal)
                            continue;
                        else if (outerVal_ > innerVal)
                        {
                            cmp = 1;
                            break;
                        }
                        else
                        {
                            cmp = -1;
                            break;
                        }
                    }
                    else if (columnTypes[i] == typeof(int))
                    {
                        var innerVal = *(int*)(innerValsPtr[i] + (innerIndex * 4));
                        var outerVal_ = outerVal[i].intValue;
                        if (outerVal_ == innerVal)
                            continue;
                        else if (outerVal_ > innerVal)
                        {
                            cmp = 1;
                            break;
                        }
                        else
                        {
                            cmp = -1;
                            break;
                        }
                    }
                    else if (columnTypes[i] == typeof(short))
                    {
                        var innerVal = *(short*)(innerValsPtr[i] + (innerIndex * 2));
                        var outerVal_ = outerVal[i].shortValue;
                        if (outerVal_ == innerVal)
                            continue;
                        else if (outerVal_ > innerVal)
                        {
                            cmp = 1;
                            break;
                        }
                        else
                        {
                            cmp = -1;
                            break;
                        }
                    }
                    else if (columnTypes[i] == typeof(sbyte))
                    {
                        // Byte-wide inner values need no width multiplier.
                        var innerVal = *(sbyte*)(innerValsPtr[i] + (innerIndex));
                        var outerVal_ = outerVal[i].sbyteValue;
                        if (outerVal_ == innerVal)
                            continue;
                        else if (outerVal_ > innerVal)
                        {
                            cmp = 1;
                            break;
                        }
                        else
                        {
                            cmp = -1;
                            break;
                        }
                    }
                    else if (columnTypes[i] == typeof(byte))
                    {
                        var innerVal = *(byte*)(innerValsPtr[i] + (innerIndex));
                        var outerVal_ = outerVal[i].byteValue;
                        if (outerVal_ == innerVal)
                            continue;
                        else if (outerVal_ > innerVal)
                        {
                            cmp = 1;
                            break;
                        }
                        else
                        {
                            cmp = -1;
                            break;
                        }
                    }
                    else if (columnTypes[i] == typeof(char))
                    {
                        var innerVal = *(char*)(innerValsPtr[i] + (innerIndex * 2));
                        var outerVal_ = outerVal[i].charValue;
                        if (outerVal_ == innerVal)
                            continue;
                        else if (outerVal_ > innerVal)
                        {
                            cmp = 1;
                            break;
                        }
                        else
                        {
                            cmp = -1;
                            break;
                        }
                    }
                    else if (columnTypes[i] == typeof(double))
                    {
                        var innerVal = *(double*)(innerValsPtr[i] + (innerIndex * 8));
                        var outerVal_ = outerVal[i].doubleValue;
                        if (outerVal_ == innerVal)
                            continue;
                        else if (outerVal_ > innerVal)
                        {
                            cmp = 1;
                            break;
                        }
                        else
                        {
                            cmp = -1;
                            break;
                        }
                    }
                    else if (columnTypes[i] == typeof(float))
                    {
                        var innerVal = *(float*)(innerValsPtr[i] + (innerIndex * 4));
                        var outerVal_ = outerVal[i].floatValue;
                        if (outerVal_ == innerVal)
                            continue;
                        else if (outerVal_ > innerVal)
                        {
                            cmp = 1;
                            break;
                        }
                        else
                        {
                            cmp = -1;
                            break;
                        }
                    }
                    else if (columnTypes[i] == typeof(decimal))
                    {
                        // Decimal inner values are 16 bytes apart, matching the outer read above.
                        var innerVal = *(decimal*)(innerValsPtr[i] + (innerIndex * 16));
                        var outerVal_ = outerVal[i].decimalValue;
                        if (outerVal_ == innerVal)
                            continue;
                        else if (outerVal_ > innerVal)
                        {
                            cmp = 1;
                            break;
                        }
                        else
                        {
                            cmp = -1;
                            break;
                        }
                    }
                    else if (columnTypes[i] == typeof(string))
                    {
                        string outerVal_;
                        // Both handles are resolved to text before comparing, the outer one
                        // through the outer column's Source and the inner one through the inner
                        // column's Source.
                        outerVal_ = outerVals.Columns[i].Source.Read(outerVal[i].longValue, out outerVal_);
                        string innerStrVal;
                        innerStrVal = innerVals.Columns[i].Source.Read(*(long*)(innerValsPtr[i] + (innerIndex * 8)), out innerStrVal);
                        // string.Compare is culture-sensitive and may return any negative or
                        // positive number, so only its sign is used. The merge stays in step only
                        // if both indexes ordered their strings consistently with this comparison.
                        cmp = string.Compare(outerVal_, innerStrVal);
                        if (cmp == 0)
                            continue;
                        else
                            break;
                    }
                    else
                    { }
                // Three-way step as in the pointer merges: a match appends a pair, cmp < 0
                // advances outer, and cmp > 0 advances inner.
                if (cmp == 0)
                {
                    outerResultOidsPtr[resultCount] = outerOidsPtr[outerIndex];
                    innerResultOidsPtr[resultCount] = innerOidsPtr[innerIndex];
                    resultCount++;
                    if (innerFirstIndex == -1)
                    {
                        innerFirstIndex = innerIndex;
                    }

                    // At the last inner row the outer cursor moves and arms the rewind check,
                    // instead of stepping past the end.
                    if (innerIndex == innerVals.Count - 1)
                    {
                        outerIndex++;
                        nextFlag = true;
                    }
                    else
                    {
                        innerIndex++;
                        nextFlag = false;
                    }
                }
                else if (cmp < 0)
                {
                    // The outer tuple is smaller than every remaining inner tuple. Move on and
                    // test for a repeated key next pass.
                    outerIndex++;
                    nextFlag = true;
                }
                else
                {
                    // The inner tuple is smaller, so it can match nothing further.
                    innerIndex++;
                    nextFlag = false;
                }
            }

            // Both result columns report the number of pairs written.
            outerResultOids.Count = resultCount;
            innerResultOids.Count = resultCount;
        }

        /// <summary>
        /// Pointer-based left outer merge over long keys. Every outer row gets exactly one entry,
        /// at the position given by its outer oid. A match stores the inner oid, while a null outer
        /// value, a smaller outer value or an exhausted inner side stores NullOid. Only the outer
        /// cursor moves on a match, so repeated outer keys share the first inner row of the run.
        /// Example: outer 1,3,3 with oids 2,0,1 against inner 3,4 with oids 1,0 gives result[2]=-1,
        /// result[0]=1, result[1]=1.
        /// </summary>
        static unsafe void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, long* outerValsPtr, long* innerValsPtr)
        {
            long outerIndex = 0, innerIndex = 0;     //loop iterator

            long* outerOidsPtr = (long*)outerOids.PtrRead;
            long* innerOidsPtr = (long*)innerOids.PtrRead;
            // Written by outer oid rather than sequentially, so every outer oid must be a valid
            // position in the result column.
            long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

            //filter the outer null value
            if (outerVals.AllowNull)
            {
                // Leading outer sentinel rows still receive NullOid, so no outer row is left
                // unset.
                while (outerIndex < outerVals.Count)
                {
                    long nullValue = (long)outerVals.NullValue.longValue;
                    if (outerValsPtr[outerIndex] != nullValue)
                        break;
                    else
                    {
                        // Writes at the row's oid and advances the cursor in one expression.
                        innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
                    }
                }
            }
            //filter the inner null value
            if (innerVals.AllowNull)
            {
                // Leading inner sentinels are only stepped over; they never become a partner.
                while (innerIndex < innerVals.Count)
                {
                    long nullValue = (long)outerVals.NullValue.longValue;
                    if (innerValsPtr[innerIndex] != nullValue)
                        break;
                    else
                        innerIndex++;
                }
            }

            //left join, on the left, fill the values matching, comparator, final result
            while (outerIndex < outerVals.Count && innerIndex < innerVals.Count)
            {
                long outerVal = outerValsPtr[outerIndex];
                long innerVal = innerValsPtr[innerIndex];
                // On equality, store the current inner oid and move only the outer cursor, so the
                // next outer row with the same key finds the same inner row.
                if (outerVal == innerVal)
                    innerResultOidsPtr[outerOidsPtr[outerIndex++]] = innerOidsPtr[innerIndex];
                else if (outerVal < innerVal)
                    innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
                else
                    innerIndex++;
            }
            // Outer rows left after the inner side runs out have no partner and receive NullOid.
            while (outerIndex < outerVals.Count)
            {
                innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
            }

            // Count becomes the outer value count: one entry per outer row, null rows included.
            innerResultOids.Count = outerVals.Count;
        }

        /// <summary>
        /// Pointer-based left outer merge for int keys. Example: outer 4,4,9 against inner 4,7.
        /// Both outer 4 rows store the inner oid of 4, since only the outer cursor moves on a
        /// match. 9 then exceeds 4 and 7, exhausting the inner side, so the trailing loop gives the
        /// 9 row NullOid.
        /// </summary>
        static unsafe void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, int* outerValsPtr, int* innerValsPtr)
        {
            long outerIndex = 0, innerIndex = 0;     //loop iterator

            long* outerOidsPtr = (long*)outerOids.PtrRead;
            long* innerOidsPtr = (long*)innerOids.PtrRead;
            long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

            //filter the outer null value
            if (outerVals.AllowNull)
            {
                while (outerIndex < outerVals.Count)
                {
                    // The sentinel is re-read on each pass of the prefix loop; its value does not
                    // change during the loop.
                    int nullValue = (int)outerVals.NullValue.intValue;
                    if (outerValsPtr[outerIndex] != nullValue)
                        break;
                    else
                    {
                        // A null outer key can match nothing, so its slot gets NullOid before
                        // merging.
                        innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
                    }
                }
            }
            //filter the inner null value
            if (innerVals.AllowNull)
            {
                while (innerIndex < innerVals.Count)
                {
                    // Inner sentinel rows are skipped without writing anything.
                    int nullValue = (int)outerVals.NullValue.intValue;
                    if (innerValsPtr[innerIndex] != nullValue)
                        break;
                    else
                        innerIndex++;
                }
            }

            //left join, on the left, fill the values matching, comparator, final result
            while (outerIndex < outerVals.Count && innerIndex < innerVals.Count)
            {
                int outerVal = outerValsPtr[outerIndex];
                int innerVal = innerValsPtr[innerIndex];
                // A match stores the inner oid at the outer oid's slot, and a smaller outer value
                // stores NullOid there.
                if (outerVal == innerVal)
                    innerResultOidsPtr[outerOidsPtr[outerIndex++]] = innerOidsPtr[innerIndex];
                else if (outerVal < innerVal)
                    innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
                else
                    innerIndex++;
            }
            // Fills every remaining outer slot with NullOid once the inner side is used up.
            while (outerIndex < outerVals.Count)
            {
                innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
            }

            // One result entry per outer row.
            innerResultOids.Count = outerVals.Count;
        }

        /// <summary>
        /// Pointer-based left outer merge for short keys, compared after promotion to int. Example:
        /// non-null outer -1,2 against inner 2: -1 &lt; 2 stores NullOid for the first row, and 2
        /// stores the inner oid for the second.
        /// </summary>
        static unsafe void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, short* outerValsPtr, short* innerValsPtr)
        {
            long outerIndex = 0, innerIndex = 0;     //loop iterator

            long* outerOidsPtr = (long*)outerOids.PtrRead;
            long* innerOidsPtr = (long*)innerOids.PtrRead;
            long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

            //filter the outer null value
            if (outerVals.AllowNull)
            {
                while (outerIndex < outerVals.Count)
                {
                    // The short sentinel ends the outer prefix at the first different value.
                    short nullValue = (short)outerVals.NullValue.shortValue;
                    if (outerValsPtr[outerIndex] != nullValue)
                        break;
                    else
                    {
                        // Each null outer row's slot is set to NullOid.
                        innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
                    }
                }
            }
            //filter the inner null value
            if (innerVals.AllowNull)
            {
                while (innerIndex < innerVals.Count)
                {
                    // Inner sentinel prefix skipped.
                    short nullValue = (short)outerVals.NullValue.shortValue;
                    if (innerValsPtr[innerIndex] != nullValue)
                        break;
                    else
                        innerIndex++;
                }
            }

            //left join, on the left, fill the values matching, comparator, final result
            while (outerIndex < outerVals.Count && innerIndex < innerVals.Count)
            {
                short outerVal = outerValsPtr[outerIndex];
                short innerVal = innerValsPtr[innerIndex];
                // Three-way step: match, then outer-only NullOid, then inner-only advance.
                if (outerVal == innerVal)
                    innerResultOidsPtr[outerOidsPtr[outerIndex++]] = innerOidsPtr[innerIndex];
                else if (outerVal < innerVal)
                    innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
                else
                    innerIndex++;
            }
            // Rows past the last inner value get NullOid.
            while (outerIndex < outerVals.Count)
            {
                innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
            }

            // The result covers every outer row.
            innerResultOids.Count = outerVals.Count;
        }

        /// <summary>
        /// Pointer-based left outer merge for sbyte keys, in signed order. Example: outer -5,0
        /// against inner 0: -5 stores NullOid and 0 stores the inner oid.
        /// </summary>
        static unsafe void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, sbyte* outerValsPtr, sbyte* innerValsPtr)
        {
            long outerIndex = 0, innerIndex = 0;     //loop iterator

            long* outerOidsPtr = (long*)outerOids.PtrRead;
            long* innerOidsPtr = (long*)innerOids.PtrRead;
            long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

            //filter the outer null value
            if (outerVals.AllowNull)
            {
                while (outerIndex < outerVals.Count)
                {
                    // Leading outer sbyte sentinels are marked NullOid.
                    sbyte nullValue = (sbyte)outerVals.NullValue.sbyteValue;
                    if (outerValsPtr[outerIndex] != nullValue)
                        break;
                    else
                    {
                        // Writes NullOid at the null row's oid and moves on.
                        innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
                    }
                }
            }
            //filter the inner null value
            if (innerVals.AllowNull)
            {
                while (innerIndex < innerVals.Count)
                {
                    // Inner sentinel rows are skipped.
                    sbyte nullValue = (sbyte)outerVals.NullValue.sbyteValue;
                    if (innerValsPtr[innerIndex] != nullValue)
                        break;
                    else
                        innerIndex++;
                }
            }

            //left join, on the left, fill the values matching, comparator, final result
            while (outerIndex < outerVals.Count && innerIndex < innerVals.Count)
            {
                sbyte outerVal = outerValsPtr[outerIndex];
                sbyte innerVal = innerValsPtr[innerIndex];
                // Only the outer cursor moves on a match, so repeated outer keys reuse this inner
                // oid.
                if (outerVal == innerVal)
                    innerResultOidsPtr[outerOidsPtr[outerIndex++]] = innerOidsPtr[innerIndex];
                else if (outerVal < innerVal)
                    innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
                else
                    innerIndex++;
            }
            // Unmatched tail rows get NullOid.
            while (outerIndex < outerVals.Count)
            {
                innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
            }

            // One entry per outer row.
            innerResultOids.Count = outerVals.Count;
        }

        /// <summary>
        /// Pointer-based left outer merge for byte keys, unsigned 0 to 255. PtrRead arrives without
        /// a cast.
        /// </summary>
        static unsafe void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, byte* outerValsPtr, byte* innerValsPtr)
        {
            long outerIndex = 0, innerIndex = 0;     //loop iterator

            long* outerOidsPtr = (long*)outerOids.PtrRead;
            long* innerOidsPtr = (long*)innerOids.PtrRead;
            long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

            //filter the outer null value
            if (outerVals.AllowNull)
            {
                while (outerIndex < outerVals.Count)
                {
                    // The byte sentinel is compared with leading outer bytes.
                    byte nullValue = (byte)outerVals.NullValue.byteValue;
                    if (outerValsPtr[outerIndex] != nullValue)
                        break;
                    else
                    {
                        // Null outer rows get NullOid at their oid.
                        innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
                    }
                }
            }
            //filter the inner null value
            if (innerVals.AllowNull)
            {
                while (innerIndex < innerVals.Count)
                {
                    // Inner sentinel prefix skipped.
                    byte nullValue = (byte)outerVals.NullValue.byteValue;
                    if (innerValsPtr[innerIndex] != nullValue)
                        break;
                    else
                        innerIndex++;
                }
            }

            //left join, on the left, fill the values matching, comparator, final result
            while (outerIndex < outerVals.Count && innerIndex < innerVals.Count)
            {
                byte outerVal = outerValsPtr[outerIndex];
                byte innerVal = innerValsPtr[innerIndex];
                // Unsigned comparison chooses the branch: outer 10 against inner 200 stores
                // NullOid.
                if (outerVal == innerVal)
                    innerResultOidsPtr[outerOidsPtr[outerIndex++]] = innerOidsPtr[innerIndex];
                else if (outerVal < innerVal)
                    innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
                else
                    innerIndex++;
            }
            // Unmatched tail rows get NullOid.
            while (outerIndex < outerVals.Count)
            {
                innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
            }

            // Result Count equals the outer row count.
            innerResultOids.Count = outerVals.Count;
        }

        /// <summary>
        /// Pointer-based left outer merge for char keys, in UTF-16 code-unit order. For example,
        /// outer 'a' against inner 'A' moves the inner cursor, because 97 &gt; 65.
        /// </summary>
        static unsafe void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, char* outerValsPtr, char* innerValsPtr)
        {
            long outerIndex = 0, innerIndex = 0;     //loop iterator

            long* outerOidsPtr = (long*)outerOids.PtrRead;
            long* innerOidsPtr = (long*)innerOids.PtrRead;
            long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

            //filter the outer null value
            if (outerVals.AllowNull)
            {
                while (outerIndex < outerVals.Count)
                {
                    // The char sentinel marks the leading null outer rows.
                    char nullValue = (char)outerVals.NullValue.charValue;
                    if (outerValsPtr[outerIndex] != nullValue)
                        break;
                    else
                    {
                        // Null outer rows get NullOid.
                        innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
                    }
                }
            }
            //filter the inner null value
            if (innerVals.AllowNull)
            {
                while (innerIndex < innerVals.Count)
                {
                    // Inner sentinel code units are skipped.
                    char nullValue = (char)outerVals.NullValue.charValue;
                    if (innerValsPtr[innerIndex] != nullValue)
                        break;
                    else
                        innerIndex++;
                }
            }

            //left join, on the left, fill the values matching, comparator, final result
            while (outerIndex < outerVals.Count && innerIndex < innerVals.Count)
            {
                char outerVal = outerValsPtr[outerIndex];
                char innerVal = innerValsPtr[innerIndex];
                // Code-unit equality stores the inner oid; case differences do not match.
                if (outerVal == innerVal)
                    innerResultOidsPtr[outerOidsPtr[outerIndex++]] = innerOidsPtr[innerIndex];
                else if (outerVal < innerVal)
                    innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
                else
                    innerIndex++;
            }
            // Remaining outer rows get NullOid.
            while (outerIndex < outerVals.Count)
            {
                innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
            }

            // One entry per outer row.
            innerResultOids.Count = outerVals.Count;
        }

        /// <summary>
        /// Pointer-based left outer merge for double keys under IEEE 754 rules. A NaN outer value
        /// fails both == and &lt;, so it only advances the inner cursor; if the inner side runs
        /// out, the trailing loop gives it NullOid.
        /// </summary>
        static unsafe void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, double* outerValsPtr, double* innerValsPtr)
        {
            long outerIndex = 0, innerIndex = 0;     //loop iterator

            long* outerOidsPtr = (long*)outerOids.PtrRead;
            long* innerOidsPtr = (long*)innerOids.PtrRead;
            long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

            //filter the outer null value
            if (outerVals.AllowNull)
            {
                while (outerIndex < outerVals.Count)
                {
                    // With a NaN sentinel the != test is always true, so no outer row is treated
                    // as null here.
                    double nullValue = (double)outerVals.NullValue.doubleValue;
                    if (outerValsPtr[outerIndex] != nullValue)
                        break;
                    else
                    {
                        // Outer rows equal to the sentinel receive NullOid.
                        innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
                    }
                }
            }
            //filter the inner null value
            if (innerVals.AllowNull)
            {
                while (innerIndex < innerVals.Count)
                {
                    // Inner sentinel prefix skipped by exact equality.
                    double nullValue = (double)outerVals.NullValue.doubleValue;
                    if (innerValsPtr[innerIndex] != nullValue)
                        break;
                    else
                        innerIndex++;
                }
            }

            //left join, on the left, fill the values matching, comparator, final result
            while (outerIndex < outerVals.Count && innerIndex < innerVals.Count)
            {
                double outerVal = outerValsPtr[outerIndex];
                double innerVal = innerValsPtr[innerIndex];
                // Exact equality stores the partner, and -0.0 matches 0.0.
                if (outerVal == innerVal)
                    innerResultOidsPtr[outerOidsPtr[outerIndex++]] = innerOidsPtr[innerIndex];
                else if (outerVal < innerVal)
                    innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
                else
                    innerIndex++;
            }
            // Tail rows with no inner values left get NullOid.
            while (outerIndex < outerVals.Count)
            {
                innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
            }

            // Count covers every outer row.
            innerResultOids.Count = outerVals.Count;
        }

        /// <summary>
        /// Pointer-based left outer merge for float keys, compared exactly at float precision, with
        /// the same NaN behaviour as the double overload.
        /// </summary>
        static unsafe void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, float* outerValsPtr, float* innerValsPtr)
        {
            long outerIndex = 0, innerIndex = 0;     //loop iterator

            long* outerOidsPtr = (long*)outerOids.PtrRead;
            long* innerOidsPtr = (long*)innerOids.PtrRead;
            long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

            //filter the outer null value
            if (outerVals.AllowNull)
            {
                while (outerIndex < outerVals.Count)
                {
                    // The float sentinel marks the leading null outer rows.
                    float nullValue = (float)outerVals.NullValue.floatValue;
                    if (outerValsPtr[outerIndex] != nullValue)
                        break;
                    else
                    {
                        // Null outer rows get NullOid.
                        innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
                    }
                }
            }
            //filter the inner null value
            if (innerVals.AllowNull)
            {
                while (innerIndex < innerVals.Count)
                {
                    // Inner sentinel prefix skipped.
                    float nullValue = (float)outerVals.NullValue.floatValue;
                    if (innerValsPtr[innerIndex] != nullValue)
                        break;
                    else
                        innerIndex++;
                }
            }

            //left join, on the left, fill the values matching, comparator, final result
            while (outerIndex < outerVals.Count && innerIndex < innerVals.Count)
            {
                float outerVal = outerValsPtr[outerIndex];
                float innerVal = innerValsPtr[innerIndex];
                // A matching float stores the inner oid. A smaller outer value stores NullOid, and
                // a larger one advances the inner cursor.
                if (outerVal == innerVal)
                    innerResultOidsPtr[outerOidsPtr[outerIndex++]] = innerOidsPtr[innerIndex];
                else if (outerVal < innerVal)
                    innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
                else
                    innerIndex++;
            }
            // Unmatched tail rows get NullOid.
            while (outerIndex < outerVals.Count)
            {
                innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
            }

            // One entry per outer row.
            innerResultOids.Count = outerVals.Count;
        }

        /// <summary>
        /// Pointer-based left outer merge for decimal keys, 16 bytes each, compared by numeric
        /// value, so 3.0m finds an inner 3m.
        /// </summary>
        static unsafe void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, decimal* outerValsPtr, decimal* innerValsPtr)
        {
            long outerIndex = 0, innerIndex = 0;     //loop iterator

            long* outerOidsPtr = (long*)outerOids.PtrRead;
            long* innerOidsPtr = (long*)innerOids.PtrRead;
            long* innerResultOidsPtr = (long*)innerResultOids.PtrRead;

            //filter the outer null value
            if (outerVals.AllowNull)
            {
                while (outerIndex < outerVals.Count)
                {
                    // The decimal sentinel marks the leading null outer rows, compared by numeric
                    // value.
                    decimal nullValue = (decimal)outerVals.NullValue.decimalValue;
                    if (outerValsPtr[outerIndex] != nullValue)
                        break;
                    else
                    {
                        // Null outer rows get NullOid.
                        innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
                    }
                }
            }
            //filter the inner null value
            if (innerVals.AllowNull)
            {
                while (innerIndex < innerVals.Count)
                {
                    // Inner sentinel prefix skipped.
                    decimal nullValue = (decimal)outerVals.NullValue.decimalValue;
                    if (innerValsPtr[innerIndex] != nullValue)
                        break;
                    else
                        innerIndex++;
                }
            }

            //left join, on the left, fill the values matching, comparator, final result
            while (outerIndex < outerVals.Count && innerIndex < innerVals.Count)
            {
                decimal outerVal = outerValsPtr[outerIndex];
                decimal innerVal = innerValsPtr[innerIndex];
                // A numeric match stores the inner oid and moves only the outer cursor.
                if (outerVal == innerVal)
                    innerResultOidsPtr[outerOidsPtr[outerIndex++]] = innerOidsPtr[innerIndex];
                else if (outerVal < innerVal)
                    innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
                else
                    innerIndex++;
            }
            // Tail rows get NullOid.
            while (outerIndex < outerVals.Count)
            {
                innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
            }

            // Count equals the outer row count.
            innerResultOids.Count = outerVals.Count;
        }

        /// <summary>
        /// Left outer merge over column sets. Each outer row gets one entry at its outer oid: the
        /// inner oid of the first matching row, or NullOid. Unlike the column-set inner merge,
        /// values are read straight from storage at every comparison, because no previous row is
        /// kept for a rewind test. Example: outer (1,"x") against inner (1,"y"): column 0 is equal,
        /// and the string comparison puts "x" first, so the outer row gets NullOid.
        /// </summary>
        static unsafe void OuterJoin(MultiColumn outerVals, MultiColumn innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids)
        {
            long outerIndex = 0, innerIndex = 0;     //loop iterator

            // Column count comes from the outer set, and the inner set is read at the same
            // positions.
            int colsCount = outerVals.Columns.Length;
            Type[] columnTypes = new Type[colsCount];
            for (int i = 0; i < colsCount; i++)
            {
                // bool, DateTime and Guid columns keep their display type; the others use their
                // storage Type.
                Type colExt = outerVals.Columns[i].DisplayType;
                columnTypes[i] = (colExt != typeof(bool) && colExt != typeof(DateTime) && colExt != typeof(Guid)) ? 
                                outerVals.Columns[i].Type : colExt;
            }
            // Per-column base addresses, offset by row index times element width.
            byte*[] outerValsPtr = new byte*[colsCount];
            byte*[] innerValsPtr = new byte*[colsCount];
            var outerOidsPtr = (long*)outerOids.PtrRead;
            var innerOidsPtr = (long*)innerOids.PtrRead;
            // The result is written by outer oid, so the pointer covers one slot per outer row.
            var innerResultOidsPtr = (long*)innerResultOids.PtrRead;
            for (int i = 0; i < colsCount; i++)
            {
                // Inner columns are read with the types found for the outer columns, so paired
                // columns must share a storage type.
                outerValsPtr[i] = outerVals.Columns[i].PtrRead;
                innerValsPtr[i] = innerVals.Columns[i].PtrRead;
            }

            //filter the outer null value
            outerIndex = SkipNull(outerVals, columnTypes, outerValsPtr, outerOidsPtr, innerResultOidsPtr);
            //filter the inner null value
            innerIndex = SkipNull(innerVals, columnTypes, innerValsPtr, null, null);

            //left join, on the left, fill the values matching, comparator, final result
            while (outerIndex < outerVals.Count && innerIndex < innerVals.Count)
            {
                // After SkipNull, skipped outer rows already hold NullOid, because the outer call
                // passed the oids and the result pointer. Skipped inner rows are only stepped
                // over. cmp is reset for each pair of rows compared.
                int cmp = 0;
                // Lexicographic comparison: equal columns continue, and the first difference sets
                // cmp to 1 or -1 and stops.
                for (int i = 0; i < colsCount; i++)
                    if (columnTypes[i] == typeof(long))
                    {
                        // Both sides are read at their current row with the 8-byte width of long.
                        var outerVal = *(long*)(outerValsPtr[i] + (outerIndex * 8));
                        var innerVal = *(long*)(innerValsPtr[i] + (innerIndex * 8));
                        if (outerVal == innerVal)
                            continue;
                        else if (outerVal > innerVal)
                        {
                            cmp = 1;
                            break;
                        }
                        else
                        {
                            cmp = -1;
                            break;
                        }
                    }
                    else if (columnTypes[i] == typeof(int))
                    {
                        var outerVal = *(int*)(outerValsPtr[i] + (outerIndex * 4));
                        var innerVal = *(int*)(innerValsPtr[i] + (innerIndex * 4));
                        if (outerVal == innerVal)
                            continue;
                        else if (outerVal > innerVal)
                        {
                            cmp = 1;
                            break;
                        }
                        else
                        {
                            cmp = -1;
                            break;
                        }
                    }
                    else if (columnTypes[i] == typeof(short))
                    {
                        var outerVal = *(short*)(outerValsPtr[i] + (outerIndex * 2));
                        var innerVal = *(short*)(innerValsPtr[i] + (innerIndex * 2));
                        if (outerVal == innerVal)
                            continue;
                        else if (outerVal > innerVal)
                        {
                            cmp = 1;
                            break;
                        }
                        else
                        {
                            cmp = -1;
                            break;
                        }
                    }
                    else if (columnTypes[i] == typeof(sbyte))
                    {
                        // Single-byte columns need no width multiplier.
                        var outerVal = *(sbyte*)(outerValsPtr[i] + outerIndex);
                        var innerVal = *(sbyte*)(innerValsPtr[i] + innerIndex);
                        if (outerVal == innerVal)
                            continue;
                        else if (outerVal > innerVal)
                        {
                            cmp = 1;
                            break;
                        }
                        else
                        {
                            cmp = -1;
                            break;
                        }
                    }
                    else if (columnTypes[i] == typeof(byte))
                    {
                        var outerVal = *(byte*)(outerValsPtr[i] + outerIndex);
                        var innerVal = *(byte*)(innerValsPtr[i] + innerIndex);
                        if (outerVal == innerVal)
                            continue;
                        else if (outerVal > innerVal)
                        {
                            cmp = 1;
                            break;
                        }
                        else
                        {
                            cmp = -1;
                            break;
                        }
                    }
                    else if (columnTypes[i] == typeof(char))
                    {
                        var outerVal = *(char*)(outerValsPtr[i] + (outerIndex * 2));
                        var innerVal = *(char*)(innerValsPtr[i] + (innerIndex * 2));
                        if (outerVal == innerVal)
                            continue;
                        else if (outerVal > innerVal)
                        {
                            cmp = 1;
                            break;
                        }
                        else
                        {
                            cmp = -1;
                            break;
                        }
                    }
                    else if (columnTypes[i] == typeof(double))
                    {
                        var outerVal = *(double*)(outerValsPtr[i] + (outerIndex * 8));
                        var innerVal = *(double*)(innerValsPtr[i] + (innerIndex * 8));
                        if (outerVal == innerVal)
                            continue;
                        else if (outerVal > innerVal)
                        {
                            cmp = 1;
                            break;
                        }
                        else
                        {
                            cmp = -1;
                            break;
                        }
                    }
                    else if (columnTypes[i] == typeof(float))
                    {
                        var outerVal = *(float*)(outerValsPtr[i] + (outerIndex * 4));
                        var innerVal = *(float*)(innerValsPtr[i] + (innerIndex * 4));
                        if (outerVal == innerVal)
                            continue;
                        else if (outerVal > innerVal)
                        {
                            cmp = 1;
                            break;
                        }
                        else
                        {
                            cmp = -1;
                            break;
                        }
                    }
                    else if (columnTypes[i] == typeof(decimal))
                    {
                        // Decimal values are 16 bytes apart on both sides.
                        var outerVal = *(decimal*)(outerValsPtr[i] + (outerIndex * 16));
                        var innerVal = *(decimal*)(innerValsPtr[i] + (innerIndex * 16));
                        if (outerVal == innerVal)
                            continue;
                        else if (outerVal > innerVal)
                        {
                            cmp = 1;
                            break;
                        }
                        else
                        {
                            cmp = -1;
                            break;
                        }
                    }
                    else if (columnTypes[i] == typeof(string))
                    {
                        string outerStrVal;
                        // Handles are resolved to text through each column's own Source before
                        // comparing.
                        outerStrVal = outerVals.Columns[i].Source.Read(*(long*)(outerValsPtr[i] + (outerIndex * 8)), out outerStrVal);
                        string innerStrVal;
                        innerStrVal = innerVals.Columns[i].Source.Read(*(long*)(innerValsPtr[i] + (innerIndex * 8)), out innerStrVal);
                        // Culture-sensitive string.Compare; only its sign drives the merge, and
                        // equal text continues to the next column.
                        cmp = string.Compare(outerStrVal, innerStrVal);
                        if (cmp == 0)
                            continue;
                        else
                            break;
                    }
                    else
                    { }
                // A match stores the inner oid and moves only the outer cursor. cmp < 0 stores
                // NullOid, and cmp > 0 moves the inner cursor.
                if (cmp == 0)
                    innerResultOidsPtr[outerOidsPtr[outerIndex++]] = innerOidsPtr[innerIndex];
                else if (cmp < 0)
                    innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
                else
                    innerIndex++;
            }
            // Outer rows left after the inner side runs out get NullOid.
            while (outerIndex < outerVals.Count)
            {
                innerResultOidsPtr[outerOidsPtr[outerIndex++]] = NullOid;
            }

            // One entry per outer row, null rows included.
            innerResultOids.Count = outerVals.Count;
        }

        /// <summary>
        /// Returns the number of leading rows in which at least one nullable key column holds its
        /// null sentinel; the merge starts at that row. When destPtr is given, each skipped row's
        /// oid position in destPtr is set to NullOid. Example: two columns where only the second
        /// allows null, with sentinel -1, and rows (5,-1),(3,-1),(4,7): rows 0 and 1 are skipped
        /// and 2 is returned.
        /// </summary>
        private static unsafe long SkipNull(MultiColumn col, Type[] types, byte*[] valsPtr, long* oidsPtr, long* destPtr)
        {
            long index = 0;     //loop iterator
            // First used to record whether any column allows null. If none does, the loop never
            // runs and 0 is returned.
            bool nextFlag = false;
            int colsCount = col.Columns.Length;
            // Per-column flag and sentinel. Columns that do not allow null keep false and are
            // never tested.
            bool[] hasNullValue = new bool[colsCount];
            any[] nullValue = new any[colsCount];
            for (int i = 0; i < colsCount; i++)
            {
                if (col.Columns[i].AllowNull)
                {
                    hasNullValue[i] = true;
                    // Stored as an any value, so each type branch below reads the field matching
                    // its width.
                    nullValue[i] = col.Columns[i].NullValue;
                    nextFlag = true;
                }
            }
            // Each pass tests one row. Skipping stops at the first row where no nullable column
            // equals its sentinel.
            while (nextFlag && index < col.Count)
            {
                for (int i = 0; i < colsCount; i++)
                    if (types[i] == typeof(long))
                    {
                        // Same widths as the merges: long values 8 bytes apart.
                        if (hasNullValue[i] && *(long*)(valsPtr[i] + (index * 8)) == nullValue[i].longValue)
                        {
                            nextFlag = false;
                            break;
                        }
                    }
                    else if (types[i] == typeof(int))
                    {
                        if (hasNullValue[i] && *(int*)(valsPtr[i] + (index * 4)) == nullValue[i].intValue)
                        {
                            nextFlag = false;
                            break;
                        }
                    }
                    else if (types[i] == typeof(short))
                    {
                        if (hasNullValue[i] && *(short*)(valsPtr[i] + (index * 2)) == nullValue[i].shortValue)
                        {
                            nextFlag = false;
                            break;
                        }
                    }
                    else if (types[i] == typeof(sbyte))
                    {
                        if (hasNullValue[i] && *(sbyte*)(valsPtr[i] + index) == nullValue[i].sbyteValue)
                        {
                            nextFlag = false;
                            break;
                        }
                    }
                    else if (types[i] == typeof(byte))
                    {
                        if (hasNullValue[i] && *(byte*)(valsPtr[i] + index) == nullValue[i].byteValue)
                        {
                            nextFlag = false;
                            break;
                        }
                    }
                    else if (types[i] == typeof(char))
                    {
                        if (hasNullValue[i] && *(char*)(valsPtr[i] + (index * 2)) == nullValue[i].charValue)
                        {
                            nextFlag = false;
                            break;
                        }
                    }
                    else if (types[i] == typeof(double))
                    {
                        if (hasNullValue[i] && *(double*)(valsPtr[i] + (index * 8)) == nullValue[i].doubleValue)
                        {
                            nextFlag = false;
                            break;
                        }
                    }
                    else if (types[i] == typeof(float))
                    {
                        if (hasNullValue[i] && *(float*)(valsPtr[i] + (index * 4)) == nullValue[i].floatValue)
                        {
                            nextFlag = false;
                            break;
                        }
                    }
                    else if (types[i] == typeof(decimal))
                    {
                        if (hasNullValue[i] && *(decimal*)(valsPtr[i] + (index * 16)) == nullValue[i].decimalValue)
                        {
                            nextFlag = false;
                            break;
                        }
                    }
                    else if (types[i] == typeof(string))
                    {
                        // String columns compare the stored long handle with the sentinel's
                        // longValue, not resolved text.
                        if (hasNullValue[i] && *(long*)(valsPtr[i] + (index * 8)) == nullValue[i].longValue)
                        {
                            nextFlag = false;
                            break;
                        }
                    }
                    else
                    { }
                // A null key column cleared nextFlag above; flipping it keeps skipping such rows
                // and stops at the first row with no null key column.
                nextFlag = !nextFlag;
                if (nextFlag)
                {
                    // Only the outer side of an outer join passes oids and a destination, so
                    // oidsPtr is read only in that case.
                    if (destPtr != null)
                        destPtr[oidsPtr[index]] = NullOid;
                    index++;
                }
            }
            // Both the count of skipped rows and the first row position the merge compares.
            return index;
        }

        /// <summary>
        /// Chunked inner merge for long values. It reads values and oids through ReadArray in
        /// blocks of up to BufSize and writes result pairs through WriteArray. ov_pos and iv_pos
        /// are absolute positions; outerIdx and innerIdx point inside the loaded chunks and move
        /// together with them. Pairs collect in local buffers that are flushed at BufSize entries
        /// and once more at the end.
        /// </summary>
        private static void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids,
            ColumnImpl outerResultOids, ColumnImpl innerResultOids,
            long[] outerValsBuf,
            long[] innerValsBuf)
        {
            // Absolute cursors into both sequences. The main loop runs until either reaches its
            // Count.
            long ov_pos = 0, iv_pos = 0;
            // Position in the result columns where the next flushed block is written.
            long write_pos = 0;
            // Previous outer value for the rewind test. Its start value is unused, because
            // shouldBackward starts false.
            long lastOuterValue = 0;
            // Set after each outer step, as nextFlag is in the pointer merges.
            bool shouldBackward = false;
            // Absolute inner position of the current run's first match, or -1.
            long innerFirstIndex = -1;

            // Oid buffers are filled only at the first match in a chunk. The result buffers gather
            // pairs until a flush.
            long[] outerOidsBuf = new long[BufSize];
            long[] innerOidsBuf = new long[BufSize];
            long[] outerResultOidsBuf = new long[BufSize];
            long[] innerResultOidsBuf = new long[BufSize];

            // outerEnd is one past the last absolute position in the outer chunk. At 0 it forces a
            // load on the first main-loop pass, unless the null skip already loaded a chunk.
            long outerEnd = 0;
            int outerCount = 0, outerIdx = 0, outerOidsIdx = 0;
            bool outerOidsRead = false;
            // innerStart and innerEnd bound the inner chunk. innerStart lets a rewind detect a
            // target below the chunk.
            long innerEnd = 0, innerStart = 0;
            int innerCount = 0, innerIdx = 0, innerOidsIdx = 0;
            bool innerOidsRead = false;
            // Number of pairs buffered but not yet written.
            int result_count;

            //filter the null value
            if (outerVals.AllowNull)
            {
                // stop stays true while every value read is null, so a chunk made entirely of
                // nulls leads to the next read. With BufSize 100000 and 150000 leading nulls, the
                // first chunk leaves ov_pos at 100000. The second stops at outerIdx 50000, leaving
                // ov_pos at 150000 with that chunk still loaded.
                bool stop = true;
                long nullValue = outerVals.NullValue.longValue;
                while (stop && ov_pos < outerVals.Count)
                {
                    // Reads at most BufSize values, fewer at the tail. For example, 120000 rows
                    // with ov_pos at 100000 give outerCount 20000.
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    while (stop && outerIdx < outerCount)
                    {
                        if (outerValsBuf[outerIdx] == nullValue)
                            outerIdx++;
                        else
                            stop = false;
                    }
                    // Adds only the nulls seen, so ov_pos lands on the first non-null value and
                    // outerIdx points to it in the loaded chunk.
                    ov_pos += outerIdx;
                }
            }
            // The inner prefix is skipped the same way, and innerStart is set so the chunk bounds
            // are complete for a later rewind.
            if (innerVals.AllowNull)
            {
                bool stop = true;
                long nullValue = innerVals.NullValue.longValue;
                while (stop && iv_pos < innerVals.Count)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerStart = iv_pos;
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    while (stop && innerIdx < innerCount)
                    {
                        if (innerValsBuf[innerIdx] == nullValue)
                            innerIdx++;
                        else
                            stop = false;
                    }
                    iv_pos += innerIdx;
                }
            }
            // No pairs are buffered yet when the merge begins.
            result_count = 0;
            // Each pass reloads any exhausted chunk, then merges until one loaded chunk runs out.
            while (ov_pos < outerVals.Count && iv_pos < innerVals.Count)
            {
                // The outer chunk is used up, so the next block is loaded from ov_pos and its oids
                // are marked as not read.
                if (ov_pos >= outerEnd)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    outerOidsIdx = 0;
                    outerOidsRead = false;
                }
                // Reloads when the chunk is used up or when a rewind moved iv_pos before
                // innerStart; the reload then begins exactly at the rewind target.
                if (iv_pos >= innerEnd || iv_pos < innerStart)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerStart = iv_pos;
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    innerOidsIdx = 0;
                    innerOidsRead = false;
                }
                // Works only within the loaded chunks. Leaving this loop returns to the reload
                // checks.
                while (outerIdx < outerCount && innerIdx < innerCount)
                {
                    long outerVal = outerValsBuf[outerIdx];
                    // A repeated outer key after an outer step rewinds iv_pos to the first match
                    // of the run, as in the pointer merges.
                    if (shouldBackward)
                    {
                        shouldBackward = false;
                        if (lastOuterValue == outerVal && innerFirstIndex != -1)
                        {
                            iv_pos = innerFirstIndex;
                            innerFirstIndex = -1;
                            // offset is the rewind target's place in the current inner chunk. If
                            // it is negative, the target lies in an earlier chunk: the loop breaks
                            // and the reload check reads a chunk starting at iv_pos.
                            long offset = iv_pos - innerStart;
                            if (offset < 0)
                                break;
                            // Moves innerOidsIdx by the same amount as innerIdx, keeping the two
                            // the same distance apart. The continue then tests the same outer
                            // value against the rewound inner value.
                            innerOidsIdx = (int)offset + (innerOidsIdx - innerIdx);
                            innerIdx = (int)offset;
                            continue;
                        }
                    }
                    // Saved before comparing, for the next rewind test.
                    lastOuterValue = outerVal;
                    long innerVal = innerValsBuf[innerIdx];
                    if (outerVal == innerVal)
                    {
                        // Outer oids are fetched at the first match in this chunk, from ov_pos to
                        // the chunk end, so outerOidsIdx counts from that row. For example, a
                        // first match at outerIdx 40 of a 100-value chunk reads 60 oids, and
                        // outerOidsIdx 0 maps to that ov_pos.
                        if (!outerOidsRead)
                        {
                            outerOidsRead = true;
                            outerOidsIdx = 0;
                            outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount - outerIdx);
                        }
                        // Inner oids are fetched the same way from iv_pos. After a reload they are
                        // fetched again from the new chunk start.
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsIdx = 0;
                            innerOids.ReadArray(iv_pos, innerOidsBuf, innerCount - innerIdx);
                        }
                        // Pairs go into the local buffers at result_count.
                        outerResultOidsBuf[result_count] = outerOidsBuf[outerOidsIdx];
                        innerResultOidsBuf[result_count] = innerOidsBuf[innerOidsIdx];
                        // A full buffer is flushed to both result columns at write_pos before more
                        // pairs are added.
                        if (++result_count == BufSize)
                        {
                            outerResultOids.WriteArray(write_pos, outerResultOidsBuf, result_count);
                            innerResultOids.WriteArray(write_pos, innerResultOidsBuf, result_count);
                            write_pos += result_count;
                            result_count = 0;
                        }
                        // Only the first match of a run sets the rewind target.
                        if (innerFirstIndex == -1)
                        {
                            innerFirstIndex = iv_pos;
                        }
                        // At the last inner row the outer cursor moves and arms the rewind check.
                        if (iv_pos == innerVals.Count - 1)
                        {
                            outerIdx++;
                            outerOidsIdx++;
                            ov_pos++;
                            shouldBackward = true;
                        }
                        else
                        {
                            innerIdx++;
                            innerOidsIdx++;
                            iv_pos++;
                            shouldBackward = false;
                        }
                    }
                    else if (outerVal < innerVal)
                    {
                        // The outer value is smaller. The oid index moves with the value index so
                        // the two stay aligned once oids are loaded.
                        outerIdx++;
                        outerOidsIdx++;
                        ov_pos++;
                        shouldBackward = true;
                    }
                    else
                    {
                        // The inner value is smaller, so the inner value, oid and absolute cursors
                        // all step together.
                        innerIdx++;
                        innerOidsIdx++;
                        iv_pos++;
                        shouldBackward = false;
                    }
                }
            }
            // Flushes the remaining pairs. With no matches this writes zero entries at position 0.
            outerResultOids.WriteArray(write_pos, outerResultOidsBuf, result_count);
            innerResultOids.WriteArray(write_pos, innerResultOidsBuf, result_count);
        }

        /// <summary>
        /// Chunked inner merge for int values, with the same block and cursor handling as the long
        /// overload. Example: inner values 7,7 in one chunk and outer 7,7: the second outer 7
        /// rewinds iv_pos to the first 7, and offset is 0 within the chunk, giving four pairs.
        /// </summary>
        private static void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids,
            ColumnImpl outerResultOids, ColumnImpl innerResultOids, int[] outerValsBuf, int[] innerValsBuf)
        {
            long ov_pos = 0, iv_pos = 0;
            long write_pos = 0;
            int lastOuterValue = 0;
            bool shouldBackward = false;
            long innerFirstIndex = -1;

            long[] outerOidsBuf = new long[BufSize];
            long[] innerOidsBuf = new long[BufSize];
            long[] outerResultOidsBuf = new long[BufSize];
            long[] innerResultOidsBuf = new long[BufSize];

            long outerEnd = 0;
            int outerCount = 0, outerIdx = 0, outerOidsIdx = 0;
            bool outerOidsRead = false;
            long innerEnd = 0, innerStart = 0;
            int innerCount = 0, innerIdx = 0, innerOidsIdx = 0;
            bool innerOidsRead = false;
            int result_count;

            //filter the null value
            if (outerVals.AllowNull)
            {
                bool stop = true;
                // The int sentinel ends the outer prefix skip, which may span several chunks.
                int nullValue = outerVals.NullValue.intValue;
                while (stop && ov_pos < outerVals.Count)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    while (stop && outerIdx < outerCount)
                    {
                        if (outerValsBuf[outerIdx] == nullValue)
                            outerIdx++;
                        else
                            stop = false;
                    }
                    ov_pos += outerIdx;
                }
            }
            if (innerVals.AllowNull)
            {
                bool stop = true;
                int nullValue = innerVals.NullValue.intValue;
                while (stop && iv_pos < innerVals.Count)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    // innerStart records where the inner chunk begins, for later rewind offsets.
                    innerStart = iv_pos;
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    while (stop && innerIdx < innerCount)
                    {
                        if (innerValsBuf[innerIdx] == nullValue)
                            innerIdx++;
                        else
                            stop = false;
                    }
                    iv_pos += innerIdx;
                }
            }
            result_count = 0;
            while (ov_pos < outerVals.Count && iv_pos < innerVals.Count)
            {
                if (ov_pos >= outerEnd)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    outerOidsIdx = 0;
                    outerOidsRead = false;
                }
                // Also reloads when a rewind moved iv_pos before the chunk start.
                if (iv_pos >= innerEnd || iv_pos < innerStart)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerStart = iv_pos;
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    innerOidsIdx = 0;
                    innerOidsRead = false;
                }
                while (outerIdx < outerCount && innerIdx < innerCount)
                {
                    int outerVal = outerValsBuf[outerIdx];
                    if (shouldBackward)
                    {
                        shouldBackward = false;
                        if (lastOuterValue == outerVal && innerFirstIndex != -1)
                        {
                            iv_pos = innerFirstIndex;
                            innerFirstIndex = -1;
                            // A negative offset breaks out so the outer loop can reload from the
                            // rewind target.
                            long offset = iv_pos - innerStart;
                            if (offset < 0)
                                break;
                            innerOidsIdx = (int)offset + (innerOidsIdx - innerIdx);
                            innerIdx = (int)offset;
                            continue;
                        }
                    }
                    lastOuterValue = outerVal;
                    int innerVal = innerValsBuf[innerIdx];
                    if (outerVal == innerVal)
                    {
                        // Outer oids are read lazily from the first matching row of the chunk.
                        if (!outerOidsRead)
                        {
                            outerOidsRead = true;
                            outerOidsIdx = 0;
                            outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount - outerIdx);
                        }
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsIdx = 0;
                            innerOids.ReadArray(iv_pos, innerOidsBuf, innerCount - innerIdx);
                        }
                        outerResultOidsBuf[result_count] = outerOidsBuf[outerOidsIdx];
                        innerResultOidsBuf[result_count] = innerOidsBuf[innerOidsIdx];
                        // Flush point: every BufSize pairs are written as one block.
                        if (++result_count == BufSize)
                        {
                            outerResultOids.WriteArray(write_pos, outerResultOidsBuf, result_count);
                            innerResultOids.WriteArray(write_pos, innerResultOidsBuf, result_count);
                            write_pos += result_count;
                            result_count = 0;
                        }
                        if (innerFirstIndex == -1)
                        {
                            innerFirstIndex = iv_pos;
                        }
                        if (iv_pos == innerVals.Count - 1)
                        {
                            outerIdx++;
                            outerOidsIdx++;
                            ov_pos++;
                            shouldBackward = true;
                        }
                        else
                        {
                            innerIdx++;
                            innerOidsIdx++;
                            iv_pos++;
                            shouldBackward = false;
                        }
                    }
                    else if (outerVal < innerVal)
                    {
                        outerIdx++;
                        outerOidsIdx++;
                        ov_pos++;
                        shouldBackward = true;
                    }
                    else
                    {
                        innerIdx++;
                        innerOidsIdx++;
                        iv_pos++;
                        shouldBackward = false;
                    }
                }
            }
            // Writes the remaining pairs.
            outerResultOids.WriteArray(write_pos, outerResultOidsBuf, result_count);
            innerResultOids.WriteArray(write_pos, innerResultOidsBuf, result_count);
        }

        /// <summary>
        /// Chunked inner merge for short values, in signed order after promotion to int. Aside from
        /// the element type, the block and rewind handling is that of the long overload.
        /// </summary>
        private static void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids,
            ColumnImpl outerResultOids, ColumnImpl innerResultOids, short[] outerValsBuf, short[] innerValsBuf)
        {
            long ov_pos = 0, iv_pos = 0;
            long write_pos = 0;
            short lastOuterValue = 0;
            bool shouldBackward = false;
            long innerFirstIndex = -1;

            long[] outerOidsBuf = new long[BufSize];
            long[] innerOidsBuf = new long[BufSize];
            long[] outerResultOidsBuf = new long[BufSize];
            long[] innerResultOidsBuf = new long[BufSize];

            long outerEnd = 0;
            int outerCount = 0, outerIdx = 0, outerOidsIdx = 0;
            bool outerOidsRead = false;
            long innerEnd = 0, innerStart = 0;
            int innerCount = 0, innerIdx = 0, innerOidsIdx = 0;
            bool innerOidsRead = false;
            int result_count;

            //filter the null value
            if (outerVals.AllowNull)
            {
                bool stop = true;
                // The short sentinel is compared with leading values chunk by chunk.
                short nullValue = outerVals.NullValue.shortValue;
                while (stop && ov_pos < outerVals.Count)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    while (stop && outerIdx < outerCount)
                    {
                        if (outerValsBuf[outerIdx] == nullValue)
                            outerIdx++;
                        else
                            stop = false;
                    }
                    ov_pos += outerIdx;
                }
            }
            if (innerVals.AllowNull)
            {
                bool stop = true;
                short nullValue = innerVals.NullValue.shortValue;
                while (stop && iv_pos < innerVals.Count)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerStart = iv_pos;
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    while (stop && innerIdx < innerCount)
                    {
                        if (innerValsBuf[innerIdx] == nullValue)
                            innerIdx++;
                        else
                            stop = false;
                    }
                    iv_pos += innerIdx;
                }
            }
            result_count = 0;
            while (ov_pos < outerVals.Count && iv_pos < innerVals.Count)
            {
                if (ov_pos >= outerEnd)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    outerOidsIdx = 0;
                    outerOidsRead = false;
                }
                // Reload check for a used-up chunk or a rewind target before it.
                if (iv_pos >= innerEnd || iv_pos < innerStart)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerStart = iv_pos;
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    innerOidsIdx = 0;
                    innerOidsRead = false;
                }
                while (outerIdx < outerCount && innerIdx < innerCount)
                {
                    short outerVal = outerValsBuf[outerIdx];
                    if (shouldBackward)
                    {
                        shouldBackward = false;
                        if (lastOuterValue == outerVal && innerFirstIndex != -1)
                        {
                            iv_pos = innerFirstIndex;
                            innerFirstIndex = -1;
                            // Rewind offset within the inner chunk; a negative value forces a
                            // reload.
                            long offset = iv_pos - innerStart;
                            if (offset < 0)
                                break;
                            innerOidsIdx = (int)offset + (innerOidsIdx - innerIdx);
                            innerIdx = (int)offset;
                            continue;
                        }
                    }
                    lastOuterValue = outerVal;
                    short innerVal = innerValsBuf[innerIdx];
                    if (outerVal == innerVal)
                    {
                        // Lazy outer oid read at the first match in the chunk.
                        if (!outerOidsRead)
                        {
                            outerOidsRead = true;
                            outerOidsIdx = 0;
                            outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount - outerIdx);
                        }
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsIdx = 0;
                            innerOids.ReadArray(iv_pos, innerOidsBuf, innerCount - innerIdx);
                        }
                        outerResultOidsBuf[result_count] = outerOidsBuf[outerOidsIdx];
                        innerResultOidsBuf[result_count] = innerOidsBuf[innerOidsIdx];
                        // Flush after BufSize pairs.
                        if (++result_count == BufSize)
                        {
                            outerResultOids.WriteArray(write_pos, outerResultOidsBuf, result_count);
                            innerResultOids.WriteArray(write_pos, innerResultOidsBuf, result_count);
                            write_pos += result_count;
                            result_count = 0;
                        }
                        if (innerFirstIndex == -1)
                        {
                            innerFirstIndex = iv_pos;
                        }
                        if (iv_pos == innerVals.Count - 1)
                        {
                            outerIdx++;
                            outerOidsIdx++;
                            ov_pos++;
                            shouldBackward = true;
                        }
                        else
                        {
                            innerIdx++;
                            innerOidsIdx++;
                            iv_pos++;
                            shouldBackward = false;
                        }
                    }
                    else if (outerVal < innerVal)
                    {
                        outerIdx++;
                        outerOidsIdx++;
                        ov_pos++;
                        shouldBackward = true;
                    }
                    else
                    {
                        innerIdx++;
                        innerOidsIdx++;
                        iv_pos++;
                        shouldBackward = false;
                    }
                }
            }
            // Final flush of the buffered pairs.
            outerResultOids.WriteArray(write_pos, outerResultOidsBuf, result_count);
            innerResultOids.WriteArray(write_pos, innerResultOidsBuf, result_count);
        }

        /// <summary>
        /// Chunked inner merge for sbyte values, in signed order; for example, -7 must precede 3 in
        /// both sequences.
        /// </summary>
        private static void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids,
            ColumnImpl outerResultOids, ColumnImpl innerResultOids, sbyte[] outerValsBuf, sbyte[] innerValsBuf)
        {
            long ov_pos = 0, iv_pos = 0;
            long write_pos = 0;
            sbyte lastOuterValue = 0;
            bool shouldBackward = false;
            long innerFirstIndex = -1;

            long[] outerOidsBuf = new long[BufSize];
            long[] innerOidsBuf = new long[BufSize];
            long[] outerResultOidsBuf = new long[BufSize];
            long[] innerResultOidsBuf = new long[BufSize];

            long outerEnd = 0;
            int outerCount = 0, outerIdx = 0, outerOidsIdx = 0;
            bool outerOidsRead = false;
            long innerEnd = 0, innerStart = 0;
            int innerCount = 0, innerIdx = 0, innerOidsIdx = 0;
            bool innerOidsRead = false;
            int result_count;

            //filter the null value
            if (outerVals.AllowNull)
            {
                bool stop = true;
                // The sbyte sentinel marks leading null values.
                sbyte nullValue = outerVals.NullValue.sbyteValue;
                while (stop && ov_pos < outerVals.Count)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    while (stop && outerIdx < outerCount)
                    {
                        if (outerValsBuf[outerIdx] == nullValue)
                            outerIdx++;
                        else
                            stop = false;
                    }
                    ov_pos += outerIdx;
                }
            }
            if (innerVals.AllowNull)
            {
                bool stop = true;
                sbyte nullValue = innerVals.NullValue.sbyteValue;
                while (stop && iv_pos < innerVals.Count)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerStart = iv_pos;
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    while (stop && innerIdx < innerCount)
                    {
                        if (innerValsBuf[innerIdx] == nullValue)
                            innerIdx++;
                        else
                            stop = false;
                    }
                    iv_pos += innerIdx;
                }
            }
            result_count = 0;
            while (ov_pos < outerVals.Count && iv_pos < innerVals.Count)
            {
                if (ov_pos >= outerEnd)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    outerOidsIdx = 0;
                    outerOidsRead = false;
                }
                // Reload check for the inner chunk.
                if (iv_pos >= innerEnd || iv_pos < innerStart)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerStart = iv_pos;
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    innerOidsIdx = 0;
                    innerOidsRead = false;
                }
                while (outerIdx < outerCount && innerIdx < innerCount)
                {
                    sbyte outerVal = outerValsBuf[outerIdx];
                    if (shouldBackward)
                    {
                        shouldBackward = false;
                        if (lastOuterValue == outerVal && innerFirstIndex != -1)
                        {
                            iv_pos = innerFirstIndex;
                            innerFirstIndex = -1;
                            // Negative offset: the rewind target is outside the chunk.
                            long offset = iv_pos - innerStart;
                            if (offset < 0)
                                break;
                            innerOidsIdx = (int)offset + (innerOidsIdx - innerIdx);
                            innerIdx = (int)offset;
                            continue;
                        }
                    }
                    lastOuterValue = outerVal;
                    sbyte innerVal = innerValsBuf[innerIdx];
                    if (outerVal == innerVal)
                    {
                        // Outer oids are read starting at the first matching row.
                        if (!outerOidsRead)
                        {
                            outerOidsRead = true;
                            outerOidsIdx = 0;
                            outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount - outerIdx);
                        }
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsIdx = 0;
                            innerOids.ReadArray(iv_pos, innerOidsBuf, innerCount - innerIdx);
                        }
                        outerResultOidsBuf[result_count] = outerOidsBuf[outerOidsIdx];
                        innerResultOidsBuf[result_count] = innerOidsBuf[innerOidsIdx];
                        // Flush every BufSize pairs.
                        if (++result_count == BufSize)
                        {
                            outerResultOids.WriteArray(write_pos, outerResultOidsBuf, result_count);
                            innerResultOids.WriteArray(write_pos, innerResultOidsBuf, result_count);
                            write_pos += result_count;
                            result_count = 0;
                        }
                        if (innerFirstIndex == -1)
                        {
                            innerFirstIndex = iv_pos;
                        }
                        if (iv_pos == innerVals.Count - 1)
                        {
                            outerIdx++;
                            outerOidsIdx++;
                            ov_pos++;
                            shouldBackward = true;
                        }
                        else
                        {
                            innerIdx++;
                            innerOidsIdx++;
                            iv_pos++;
                            shouldBackward = false;
                        }
                    }
                    else if (outerVal < innerVal)
                    {
                        outerIdx++;
                        outerOidsIdx++;
                        ov_pos++;
                        shouldBackward = true;
                    }
                    else
                    {
                        innerIdx++;
                        innerOidsIdx++;
                        iv_pos++;
                        shouldBackward = false;
                    }
                }
            }
            // Final flush.
            outerResultOids.WriteArray(write_pos, outerResultOidsBuf, result_count);
            innerResultOids.WriteArray(write_pos, innerResultOidsBuf, result_count);
        }

        /// <summary>
        /// Chunked inner merge for byte values, in unsigned order 0 to 255.
        /// </summary>
        private static void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids,
            ColumnImpl outerResultOids, ColumnImpl innerResultOids, byte[] outerValsBuf, byte[] innerValsBuf)
        {
            long ov_pos = 0, iv_pos = 0;
            long write_pos = 0;
            byte lastOuterValue = 0;
            bool shouldBackward = false;
            long innerFirstIndex = -1;

            long[] outerOidsBuf = new long[BufSize];
            long[] innerOidsBuf = new long[BufSize];
            long[] outerResultOidsBuf = new long[BufSize];
            long[] innerResultOidsBuf = new long[BufSize];

            long outerEnd = 0;
            int outerCount = 0, outerIdx = 0, outerOidsIdx = 0;
            bool outerOidsRead = false;
            long innerEnd = 0, innerStart = 0;
            int innerCount = 0, innerIdx = 0, innerOidsIdx = 0;
            bool innerOidsRead = false;
            int result_count;

            //filter the null value
            if (outerVals.AllowNull)
            {
                bool stop = true;
                // The byte sentinel marks leading null values.
                byte nullValue = outerVals.NullValue.byteValue;
                while (stop && ov_pos < outerVals.Count)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    while (stop && outerIdx < outerCount)
                    {
                        if (outerValsBuf[outerIdx] == nullValue)
                            outerIdx++;
                        else
                            stop = false;
                    }
                    ov_pos += outerIdx;
                }
            }
            if (innerVals.AllowNull)
            {
                bool stop = true;
                byte nullValue = innerVals.NullValue.byteValue;
                while (stop && iv_pos < innerVals.Count)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerStart = iv_pos;
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    while (stop && innerIdx < innerCount)
                    {
                        if (innerValsBuf[innerIdx] == nullValue)
                            innerIdx++;
                        else
                            stop = false;
                    }
                    iv_pos += innerIdx;
                }
            }
            result_count = 0;
            while (ov_pos < outerVals.Count && iv_pos < innerVals.Count)
            {
                if (ov_pos >= outerEnd)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    outerOidsIdx = 0;
                    outerOidsRead = false;
                }
                // Inner reload for a used-up chunk or an earlier rewind target.
                if (iv_pos >= innerEnd || iv_pos < innerStart)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerStart = iv_pos;
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    innerOidsIdx = 0;
                    innerOidsRead = false;
                }
                while (outerIdx < outerCount && innerIdx < innerCount)
                {
                    byte outerVal = outerValsBuf[outerIdx];
                    if (shouldBackward)
                    {
                        shouldBackward = false;
                        if (lastOuterValue == outerVal && innerFirstIndex != -1)
                        {
                            iv_pos = innerFirstIndex;
                            innerFirstIndex = -1;
                            // Offset of the rewind target in the current inner chunk.
                            long offset = iv_pos - innerStart;
                            if (offset < 0)
                                break;
                            innerOidsIdx = (int)offset + (innerOidsIdx - innerIdx);
                            innerIdx = (int)offset;
                            continue;
                        }
                    }
                    lastOuterValue = outerVal;
                    byte innerVal = innerValsBuf[innerIdx];
                    if (outerVal == innerVal)
                    {
                        // Lazy outer oid read.
                        if (!outerOidsRead)
                        {
                            outerOidsRead = true;
                            outerOidsIdx = 0;
                            outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount - outerIdx);
                        }
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsIdx = 0;
                            innerOids.ReadArray(iv_pos, innerOidsBuf, innerCount - innerIdx);
                        }
                        outerResultOidsBuf[result_count] = outerOidsBuf[outerOidsIdx];
                        innerResultOidsBuf[result_count] = innerOidsBuf[innerOidsIdx];
                        // Flush after BufSize pairs.
                        if (++result_count == BufSize)
                        {
                            outerResultOids.WriteArray(write_pos, outerResultOidsBuf, result_count);
                            innerResultOids.WriteArray(write_pos, innerResultOidsBuf, result_count);
                            write_pos += result_count;
                            result_count = 0;
                        }
                        if (innerFirstIndex == -1)
                        {
                            innerFirstIndex = iv_pos;
                        }
                        if (iv_pos == innerVals.Count - 1)
                        {
                            outerIdx++;
                            outerOidsIdx++;
                            ov_pos++;
                            shouldBackward = true;
                        }
                        else
                        {
                            innerIdx++;
                            innerOidsIdx++;
                            iv_pos++;
                            shouldBackward = false;
                        }
                    }
                    else if (outerVal < innerVal)
                    {
                        outerIdx++;
                        outerOidsIdx++;
                        ov_pos++;
                        shouldBackward = true;
                    }
                    else
                    {
                        innerIdx++;
                        innerOidsIdx++;
                        iv_pos++;
                        shouldBackward = false;
                    }
                }
            }
            // Final flush.
            outerResultOids.WriteArray(write_pos, outerResultOidsBuf, result_count);
            innerResultOids.WriteArray(write_pos, innerResultOidsBuf, result_count);
        }

        /// <summary>
        /// Chunked inner merge for char values, compared by UTF-16 code unit.
        /// </summary>
        private static void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids,
            ColumnImpl outerResultOids, ColumnImpl innerResultOids, char[] outerValsBuf, char[] innerValsBuf)
        {
            long ov_pos = 0, iv_pos = 0;
            long write_pos = 0;
            char lastOuterValue = '\0';
            bool shouldBackward = false;
            long innerFirstIndex = -1;

            long[] outerOidsBuf = new long[BufSize];
            long[] innerOidsBuf = new long[BufSize];
            long[] outerResultOidsBuf = new long[BufSize];
            long[] innerResultOidsBuf = new long[BufSize];

            long outerEnd = 0;
            int outerCount = 0, outerIdx = 0, outerOidsIdx = 0;
            bool outerOidsRead = false;
            long innerEnd = 0, innerStart = 0;
            int innerCount = 0, innerIdx = 0, innerOidsIdx = 0;
            bool innerOidsRead = false;
            int result_count;

            //filter the null value
            if (outerVals.AllowNull)
            {
                bool stop = true;
                // The char sentinel marks leading null values.
                char nullValue = outerVals.NullValue.charValue;
                while (stop && ov_pos < outerVals.Count)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    while (stop && outerIdx < outerCount)
                    {
                        if (outerValsBuf[outerIdx] == nullValue)
                            outerIdx++;
                        else
                            stop = false;
                    }
                    ov_pos += outerIdx;
                }
            }
            if (innerVals.AllowNull)
            {
                bool stop = true;
                char nullValue = innerVals.NullValue.charValue;
                while (stop && iv_pos < innerVals.Count)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerStart = iv_pos;
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    while (stop && innerIdx < innerCount)
                    {
                        if (innerValsBuf[innerIdx] == nullValue)
                            innerIdx++;
                        else
                            stop = false;
                    }
                    iv_pos += innerIdx;
                }
            }
            result_count = 0;
            while (ov_pos < outerVals.Count && iv_pos < innerVals.Count)
            {
                if (ov_pos >= outerEnd)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    outerOidsIdx = 0;
                    outerOidsRead = false;
                }
                // Inner reload check.
                if (iv_pos >= innerEnd || iv_pos < innerStart)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerStart = iv_pos;
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    innerOidsIdx = 0;
                    innerOidsRead = false;
                }
                while (outerIdx < outerCount && innerIdx < innerCount)
                {
                    char outerVal = outerValsBuf[outerIdx];
                    if (shouldBackward)
                    {
                        shouldBackward = false;
                        if (lastOuterValue == outerVal && innerFirstIndex != -1)
                        {
                            iv_pos = innerFirstIndex;
                            innerFirstIndex = -1;
                            // Negative offset forces a reload from the rewind target.
                            long offset = iv_pos - innerStart;
                            if (offset < 0)
                                break;
                            innerOidsIdx = (int)offset + (innerOidsIdx - innerIdx);
                            innerIdx = (int)offset;
                            continue;
                        }
                    }
                    lastOuterValue = outerVal;
                    char innerVal = innerValsBuf[innerIdx];
                    if (outerVal == innerVal)
                    {
                        // Lazy outer oid read.
                        if (!outerOidsRead)
                        {
                            outerOidsRead = true;
                            outerOidsIdx = 0;
                            outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount - outerIdx);
                        }
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsIdx = 0;
                            innerOids.ReadArray(iv_pos, innerOidsBuf, innerCount - innerIdx);
                        }
                        outerResultOidsBuf[result_count] = outerOidsBuf[outerOidsIdx];
                        innerResultOidsBuf[result_count] = innerOidsBuf[innerOidsIdx];
                        // Flush after BufSize pairs.
                        if (++result_count == BufSize)
                        {
                            outerResultOids.WriteArray(write_pos, outerResultOidsBuf, result_count);
                            innerResultOids.WriteArray(write_pos, innerResultOidsBuf, result_count);
                            write_pos += result_count;
                            result_count = 0;
                        }
                        if (innerFirstIndex == -1)
                        {
                            innerFirstIndex = iv_pos;
                        }
                        if (iv_pos == innerVals.Count - 1)
                        {
                            outerIdx++;
                            outerOidsIdx++;
                            ov_pos++;
                            shouldBackward = true;
                        }
                        else
                        {
                            innerIdx++;
                            innerOidsIdx++;
                            iv_pos++;
                            shouldBackward = false;
                        }
                    }
                    else if (outerVal < innerVal)
                    {
                        outerIdx++;
                        outerOidsIdx++;
                        ov_pos++;
                        shouldBackward = true;
                    }
                    else
                    {
                        innerIdx++;
                        innerOidsIdx++;
                        iv_pos++;
                        shouldBackward = false;
                    }
                }
            }
            // Final flush.
            outerResultOids.WriteArray(write_pos, outerResultOidsBuf, result_count);
            innerResultOids.WriteArray(write_pos, innerResultOidsBuf, result_count);
        }

        /// <summary>
        /// Chunked inner merge for double values under IEEE 754 comparison. A NaN outer value takes
        /// the final branch, which only moves the inner cursor.
        /// </summary>
        private static void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids,
            ColumnImpl outerResultOids, ColumnImpl innerResultOids, double[] outerValsBuf, double[] innerValsBuf)
        {
            long ov_pos = 0, iv_pos = 0;
            long write_pos = 0;
            double lastOuterValue = 0;
            bool shouldBackward = false;
            long innerFirstIndex = -1;

            long[] outerOidsBuf = new long[BufSize];
            long[] innerOidsBuf = new long[BufSize];
            long[] outerResultOidsBuf = new long[BufSize];
            long[] innerResultOidsBuf = new long[BufSize];

            long outerEnd = 0;
            int outerCount = 0, outerIdx = 0, outerOidsIdx = 0;
            bool outerOidsRead = false;
            long innerEnd = 0, innerStart = 0;
            int innerCount = 0, innerIdx = 0, innerOidsIdx = 0;
            bool innerOidsRead = false;
            int result_count;

            //filter the null value
            if (outerVals.AllowNull)
            {
                bool stop = true;
                // Sentinel matching uses exact double equality.
                double nullValue = outerVals.NullValue.doubleValue;
                while (stop && ov_pos < outerVals.Count)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    while (stop && outerIdx < outerCount)
                    {
                        if (outerValsBuf[outerIdx] == nullValue)
                            outerIdx++;
                        else
                            stop = false;
                    }
                    ov_pos += outerIdx;
                }
            }
            if (innerVals.AllowNull)
            {
                bool stop = true;
                double nullValue = innerVals.NullValue.doubleValue;
                while (stop && iv_pos < innerVals.Count)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerStart = iv_pos;
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    while (stop && innerIdx < innerCount)
                    {
                        if (innerValsBuf[innerIdx] == nullValue)
                            innerIdx++;
                        else
                            stop = false;
                    }
                    iv_pos += innerIdx;
                }
            }
            result_count = 0;
            while (ov_pos < outerVals.Count && iv_pos < innerVals.Count)
            {
                if (ov_pos >= outerEnd)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    outerOidsIdx = 0;
                    outerOidsRead = false;
                }
                // Inner reload check.
                if (iv_pos >= innerEnd || iv_pos < innerStart)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerStart = iv_pos;
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    innerOidsIdx = 0;
                    innerOidsRead = false;
                }
                while (outerIdx < outerCount && innerIdx < innerCount)
                {
                    double outerVal = outerValsBuf[outerIdx];
                    if (shouldBackward)
                    {
                        shouldBackward = false;
                        if (lastOuterValue == outerVal && innerFirstIndex != -1)
                        {
                            iv_pos = innerFirstIndex;
                            innerFirstIndex = -1;
                            // Rewind offset within the inner chunk.
                            long offset = iv_pos - innerStart;
                            if (offset < 0)
                                break;
                            innerOidsIdx = (int)offset + (innerOidsIdx - innerIdx);
                            innerIdx = (int)offset;
                            continue;
                        }
                    }
                    lastOuterValue = outerVal;
                    double innerVal = innerValsBuf[innerIdx];
                    if (outerVal == innerVal)
                    {
                        // Lazy outer oid read.
                        if (!outerOidsRead)
                        {
                            outerOidsRead = true;
                            outerOidsIdx = 0;
                            outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount - outerIdx);
                        }
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsIdx = 0;
                            innerOids.ReadArray(iv_pos, innerOidsBuf, innerCount - innerIdx);
                        }
                        outerResultOidsBuf[result_count] = outerOidsBuf[outerOidsIdx];
                        innerResultOidsBuf[result_count] = innerOidsBuf[innerOidsIdx];
                        // Flush after BufSize pairs.
                        if (++result_count == BufSize)
                        {
                            outerResultOids.WriteArray(write_pos, outerResultOidsBuf, result_count);
                            innerResultOids.WriteArray(write_pos, innerResultOidsBuf, result_count);
                            write_pos += result_count;
                            result_count = 0;
                        }
                        if (innerFirstIndex == -1)
                        {
                            innerFirstIndex = iv_pos;
                        }
                        if (iv_pos == innerVals.Count - 1)
                        {
                            outerIdx++;
                            outerOidsIdx++;
                            ov_pos++;
                            shouldBackward = true;
                        }
                        else
                        {
                            innerIdx++;
                            innerOidsIdx++;
                            iv_pos++;
                            shouldBackward = false;
                        }
                    }
                    else if (outerVal < innerVal)
                    {
                        outerIdx++;
                        outerOidsIdx++;
                        ov_pos++;
                        shouldBackward = true;
                    }
                    else
                    {
                        innerIdx++;
                        innerOidsIdx++;
                        iv_pos++;
                        shouldBackward = false;
                    }
                }
            }
            // Final flush.
            outerResultOids.WriteArray(write_pos, outerResultOidsBuf, result_count);
            innerResultOids.WriteArray(write_pos, innerResultOidsBuf, result_count);
        }

        /// <summary>
        /// Chunked inner merge for float values, compared exactly at float precision.
        /// </summary>
        private static void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids,
            ColumnImpl outerResultOids, ColumnImpl innerResultOids, float[] outerValsBuf, float[] innerValsBuf)
        {
            long ov_pos = 0, iv_pos = 0;
            long write_pos = 0;
            float lastOuterValue = 0;
            bool shouldBackward = false;
            long innerFirstIndex = -1;

            long[] outerOidsBuf = new long[BufSize];
            long[] innerOidsBuf = new long[BufSize];
            long[] outerResultOidsBuf = new long[BufSize];
            long[] innerResultOidsBuf = new long[BufSize];

            long outerEnd = 0;
            int outerCount = 0, outerIdx = 0, outerOidsIdx = 0;
            bool outerOidsRead = false;
            long innerEnd = 0, innerStart = 0;
            int innerCount = 0, innerIdx = 0, innerOidsIdx = 0;
            bool innerOidsRead = false;
            int result_count;

            //filter the null value
            if (outerVals.AllowNull)
            {
                bool stop = true;
                // The float sentinel marks leading null values.
                float nullValue = outerVals.NullValue.floatValue;
                while (stop && ov_pos < outerVals.Count)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    while (stop && outerIdx < outerCount)
                    {
                        if (outerValsBuf[outerIdx] == nullValue)
                            outerIdx++;
                        else
                            stop = false;
                    }
                    ov_pos += outerIdx;
                }
            }
            if (innerVals.AllowNull)
            {
                bool stop = true;
                float nullValue = innerVals.NullValue.floatValue;
                while (stop && iv_pos < innerVals.Count)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerStart = iv_pos;
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    while (stop && innerIdx < innerCount)
                    {
                        if (innerValsBuf[innerIdx] == nullValue)
                            innerIdx++;
                        else
                            stop = false;
                    }
                    iv_pos += innerIdx;
                }
            }
            result_count = 0;
            while (ov_pos < outerVals.Count && iv_pos < innerVals.Count)
            {
                if (ov_pos >= outerEnd)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    outerOidsIdx = 0;
                    outerOidsRead = false;
                }
                // Inner reload check.
                if (iv_pos >= innerEnd || iv_pos < innerStart)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerStart = iv_pos;
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    innerOidsIdx = 0;
                    innerOidsRead = false;
                }
                while (outerIdx < outerCount && innerIdx < innerCount)
                {
                    float outerVal = outerValsBuf[outerIdx];
                    if (shouldBackward)
                    {
                        shouldBackward = false;
                        if (lastOuterValue == outerVal && innerFirstIndex != -1)
                        {
                            iv_pos = innerFirstIndex;
                            innerFirstIndex = -1;
                            // Rewind offset; a negative value breaks out for a reload.
                            long offset = iv_pos - innerStart;
                            if (offset < 0)
                                break;
                            innerOidsIdx = (int)offset + (innerOidsIdx - innerIdx);
                            innerIdx = (int)offset;
                            continue;
                        }
                    }
                    lastOuterValue = outerVal;
                    float innerVal = innerValsBuf[innerIdx];
                    if (outerVal == innerVal)
                    {
                        // Lazy outer oid read.
                        if (!outerOidsRead)
                        {
                            outerOidsRead = true;
                            outerOidsIdx = 0;
                            outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount - outerIdx);
                        }
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsIdx = 0;
                            innerOids.ReadArray(iv_pos, innerOidsBuf, innerCount - innerIdx);
                        }
                        outerResultOidsBuf[result_count] = outerOidsBuf[outerOidsIdx];
                        innerResultOidsBuf[result_count] = innerOidsBuf[innerOidsIdx];
                        // Flush after BufSize pairs.
                        if (++result_count == BufSize)
                        {
                            outerResultOids.WriteArray(write_pos, outerResultOidsBuf, result_count);
                            innerResultOids.WriteArray(write_pos, innerResultOidsBuf, result_count);
                            write_pos += result_count;
                            result_count = 0;
                        }
                        if (innerFirstIndex == -1)
                        {
                            innerFirstIndex = iv_pos;
                        }
                        if (iv_pos == innerVals.Count - 1)
                        {
                            outerIdx++;
                            outerOidsIdx++;
                            ov_pos++;
                            shouldBackward = true;
                        }
                        else
                        {
                            innerIdx++;
                            innerOidsIdx++;
                            iv_pos++;
                            shouldBackward = false;
                        }
                    }
                    else if (outerVal < innerVal)
                    {
                        outerIdx++;
                        outerOidsIdx++;
                        ov_pos++;
                        shouldBackward = true;
                    }
                    else
                    {
                        innerIdx++;
                        innerOidsIdx++;
                        iv_pos++;
                        shouldBackward = false;
                    }
                }
            }
            // Final flush.
            outerResultOids.WriteArray(write_pos, outerResultOidsBuf, result_count);
            innerResultOids.WriteArray(write_pos, innerResultOidsBuf, result_count);
        }

        /// <summary>
        /// Chunked inner merge for decimal values, compared by numeric value, so 5.0m pairs with
        /// 5m.
        /// </summary>
        private static void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids,
            ColumnImpl outerResultOids, ColumnImpl innerResultOids, decimal[] outerValsBuf, decimal[] innerValsBuf)
        {
            long ov_pos = 0, iv_pos = 0;
            long write_pos = 0;
            decimal lastOuterValue = 0;
            bool shouldBackward = false;
            long innerFirstIndex = -1;

            long[] outerOidsBuf = new long[BufSize];
            long[] innerOidsBuf = new long[BufSize];
            long[] outerResultOidsBuf = new long[BufSize];
            long[] innerResultOidsBuf = new long[BufSize];

            long outerEnd = 0;
            int outerCount = 0, outerIdx = 0, outerOidsIdx = 0;
            bool outerOidsRead = false;
            long innerEnd = 0, innerStart = 0;
            int innerCount = 0, innerIdx = 0, innerOidsIdx = 0;
            bool innerOidsRead = false;
            int result_count;

            //filter the null value
            if (outerVals.AllowNull)
            {
                bool stop = true;
                // The decimal sentinel marks leading null values.
                decimal nullValue = outerVals.NullValue.decimalValue;
                while (stop && ov_pos < outerVals.Count)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    while (stop && outerIdx < outerCount)
                    {
                        if (outerValsBuf[outerIdx] == nullValue)
                            outerIdx++;
                        else
                            stop = false;
                    }
                    ov_pos += outerIdx;
                }
            }
            if (innerVals.AllowNull)
            {
                bool stop = true;
                decimal nullValue = innerVals.NullValue.decimalValue;
                while (stop && iv_pos < innerVals.Count)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerStart = iv_pos;
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    while (stop && innerIdx < innerCount)
                    {
                        if (innerValsBuf[innerIdx] == nullValue)
                            innerIdx++;
                        else
                            stop = false;
                    }
                    iv_pos += innerIdx;
                }
            }
            result_count = 0;
            while (ov_pos < outerVals.Count && iv_pos < innerVals.Count)
            {
                if (ov_pos >= outerEnd)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    outerOidsIdx = 0;
                    outerOidsRead = false;
                }
                // Inner reload check.
                if (iv_pos >= innerEnd || iv_pos < innerStart)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerStart = iv_pos;
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    innerOidsIdx = 0;
                    innerOidsRead = false;
                }
                while (outerIdx < outerCount && innerIdx < innerCount)
                {
                    decimal outerVal = outerValsBuf[outerIdx];
                    if (shouldBackward)
                    {
                        shouldBackward = false;
                        if (lastOuterValue == outerVal && innerFirstIndex != -1)
                        {
                            iv_pos = innerFirstIndex;
                            innerFirstIndex = -1;
                            // Rewind offset within the chunk.
                            long offset = iv_pos - innerStart;
                            if (offset < 0)
                                break;
                            innerOidsIdx = (int)offset + (innerOidsIdx - innerIdx);
                            innerIdx = (int)offset;
                            continue;
                        }
                    }
                    lastOuterValue = outerVal;
                    decimal innerVal = innerValsBuf[innerIdx];
                    if (outerVal == innerVal)
                    {
                        // Lazy outer oid read.
                        if (!outerOidsRead)
                        {
                            outerOidsRead = true;
                            outerOidsIdx = 0;
                            outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount - outerIdx);
                        }
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsIdx = 0;
                            innerOids.ReadArray(iv_pos, innerOidsBuf, innerCount - innerIdx);
                        }
                        outerResultOidsBuf[result_count] = outerOidsBuf[outerOidsIdx];
                        innerResultOidsBuf[result_count] = innerOidsBuf[innerOidsIdx];
                        // Flush after BufSize pairs.
                        if (++result_count == BufSize)
                        {
                            outerResultOids.WriteArray(write_pos, outerResultOidsBuf, result_count);
                            innerResultOids.WriteArray(write_pos, innerResultOidsBuf, result_count);
                            write_pos += result_count;
                            result_count = 0;
                        }
                        if (innerFirstIndex == -1)
                        {
                            innerFirstIndex = iv_pos;
                        }
                        if (iv_pos == innerVals.Count - 1)
                        {
                            outerIdx++;
                            outerOidsIdx++;
                            ov_pos++;
                            shouldBackward = true;
                        }
                        else
                        {
                            innerIdx++;
                            innerOidsIdx++;
                            iv_pos++;
                            shouldBackward = false;
                        }
                    }
                    else if (outerVal < innerVal)
                    {
                        outerIdx++;
                        outerOidsIdx++;
                        ov_pos++;
                        shouldBackward = true;
                    }
                    else
                    {
                        innerIdx++;
                        innerOidsIdx++;
                        iv_pos++;
                        shouldBackward = false;
                    }
                }
            }
            // Final flush.
            outerResultOids.WriteArray(write_pos, outerResultOidsBuf, result_count);
            innerResultOids.WriteArray(write_pos, innerResultOidsBuf, result_count);
        }

        /// <summary>
        /// Chunked string inner merge, which the dispatcher's string branch uses with two BufSize
        /// buffers. Leading null references are treated as null rows. Equality and order come from
        /// String.Compare, which is culture-sensitive and places null before any string. Under
        /// ordinal order 'B' (66) would precede 'a' (97); under culture rules "apple" precedes
        /// "Banana". Both sequences must follow the culture order.
        /// </summary>
        private static void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids,
            ColumnImpl outerResultOids, ColumnImpl innerResultOids, string[] outerValsBuf, string[] innerValsBuf)
        {
            long ov_pos = 0, iv_pos = 0;
            long write_pos = 0;
            string lastOuterValue = null;
            bool shouldBackward = false;
            long innerFirstIndex = -1;

            long[] outerOidsBuf = new long[BufSize];
            long[] innerOidsBuf = new long[BufSize];
            long[] outerResultOidsBuf = new long[BufSize];
            long[] innerResultOidsBuf = new long[BufSize];

            long outerEnd = 0;
            int outerCount = 0, outerIdx = 0, outerOidsIdx = 0;
            bool outerOidsRead = false;
            long innerEnd = 0, innerStart = 0;
            int innerCount = 0, innerIdx = 0, innerOidsIdx = 0;
            bool innerOidsRead = false;
            int result_count;

            //filter the null value
            if (outerVals.AllowNull)
            {
                bool stop = true;
                // A null reference is the sentinel, so only leading null strings are skipped.
                string nullValue = null;
                while (stop && ov_pos < outerVals.Count)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    while (stop && outerIdx < outerCount)
                    {
                        if (outerValsBuf[outerIdx] == nullValue)
                            outerIdx++;
                        else
                            stop = false;
                    }
                    ov_pos += outerIdx;
                }
            }
            if (innerVals.AllowNull)
            {
                bool stop = true;
                // The same null-reference prefix rule applies on the inner side.
                string nullValue = null;
                while (stop && iv_pos < innerVals.Count)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerStart = iv_pos;
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    while (stop && innerIdx < innerCount)
                    {
                        if (innerValsBuf[innerIdx] == nullValue)
                            innerIdx++;
                        else
                            stop = false;
                    }
                    iv_pos += innerIdx;
                }
            }
            result_count = 0;
            while (ov_pos < outerVals.Count && iv_pos < innerVals.Count)
            {
                if (ov_pos >= outerEnd)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    outerOidsIdx = 0;
                    outerOidsRead = false;
                }
                // Inner reload check for a used-up chunk or an earlier rewind target.
                if (iv_pos >= innerEnd || iv_pos < innerStart)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerStart = iv_pos;
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    innerOidsIdx = 0;
                    innerOidsRead = false;
                }
                while (outerIdx < outerCount && innerIdx < innerCount)
                {
                    string outerVal = outerValsBuf[outerIdx];
                    if (shouldBackward)
                    {
                        shouldBackward = false;
                        // A repeat is detected by String.Compare returning 0, so two strings that
                        // compare equal under culture rules count as one key.
                        if (String.Compare(lastOuterValue, outerVal) == 0 && innerFirstIndex != -1)
                        {
                            iv_pos = innerFirstIndex;
                            innerFirstIndex = -1;
                            // Rewind offset; a negative value breaks out for a reload.
                            long offset = iv_pos - innerStart;
                            if (offset < 0)
                                break;
                            innerOidsIdx = (int)offset + (innerOidsIdx - innerIdx);
                            innerIdx = (int)offset;
                            continue;
                        }
                    }
                    lastOuterValue = outerVal;
                    string innerVal = innerValsBuf[innerIdx];
                    // A zero comparison appends a pair.
                    if (String.Compare(outerVal, innerVal) == 0)
                    {
                        if (!outerOidsRead)
                        {
                            outerOidsRead = true;
                            outerOidsIdx = 0;
                            outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount - outerIdx);
                        }
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsIdx = 0;
                            innerOids.ReadArray(iv_pos, innerOidsBuf, innerCount - innerIdx);
                        }
                        outerResultOidsBuf[result_count] = outerOidsBuf[outerOidsIdx];
                        innerResultOidsBuf[result_count] = innerOidsBuf[innerOidsIdx];
                        // Flush after BufSize pairs.
                        if (++result_count == BufSize)
                        {
                            outerResultOids.WriteArray(write_pos, outerResultOidsBuf, result_count);
                            innerResultOids.WriteArray(write_pos, innerResultOidsBuf, result_count);
                            write_pos += result_count;
                            result_count = 0;
                        }
                        if (innerFirstIndex == -1)
                        {
                            innerFirstIndex = iv_pos;
                        }
                        if (iv_pos == innerVals.Count - 1)
                        {
                            outerIdx++;
                            outerOidsIdx++;
                            ov_pos++;
                            shouldBackward = true;
                        }
                        else
                        {
                            innerIdx++;
                            innerOidsIdx++;
                            iv_pos++;
                            shouldBackward = false;
                        }
                    }
                    else if (String.Compare(outerVal, innerVal) < 0)
                    {
                        outerIdx++;
                        outerOidsIdx++;
                        ov_pos++;
                        shouldBackward = true;
                    }
                    else
                    {
                        innerIdx++;
                        innerOidsIdx++;
                        iv_pos++;
                        shouldBackward = false;
                    }
                }
            }
            // Final flush.
            outerResultOids.WriteArray(write_pos, outerResultOidsBuf, result_count);
            innerResultOids.WriteArray(write_pos, innerResultOidsBuf, result_count);
        }

        /// <summary>
        /// Chunked left outer merge for long values. Outer values and outer oids are read together
        /// per block, because every outer row produces a write; inner oids are read only at the
        /// first match in a block. Each result is written through innerResultOids.Write at the
        /// position of its outer oid. Only the outer cursor moves on a match, so repeated outer
        /// keys get the same inner oid.
        /// </summary>
        private static void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids,
            long[] outerValsBuf,
            long[] innerValsBuf)
        {
            long[] outerOidsBuf = new long[BufSize];
            long[] innerOidsBuf = new long[BufSize];
            // Absolute cursors. ov_pos also marks where the trailing NullOid pass resumes.
            long ov_pos = 0, iv_pos = 0;     //loop iterator
            // One past the last absolute position of each loaded chunk; 0 forces the first load.
            long outerEnd = 0, innerEnd = 0;
            int outerCount = 0, outerIdx = 0;
            // Inner positions within the chunk. innerOidsIdx counts from the row where inner oids
            // were fetched.
            int innerCount = 0, innerIdx = 0, innerOidsIdx = 0;
            // Cleared on each inner reload, so the next match fetches oids from the current
            // iv_pos.
            bool innerOidsRead = false;

            //filter the outer null value
            if (outerVals.AllowNull)
            {
                // Keeps loading outer chunks while every value seen so far is null.
                bool stop = true;
                long nullValue = outerVals.NullValue.longValue;
                while (stop && ov_pos < outerVals.Count)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    // Oids are loaded with the values, so each null row's oid is at hand for its
                    // NullOid write.
                    outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    while (stop && outerIdx < outerCount)
                    {
                        // Null outer rows receive NullOid at their oid.
                        if (outerValsBuf[outerIdx] == nullValue)
                            innerResultOids.Write(outerOidsBuf[outerIdx++], NullOid);
                        else
                            stop = false;
                    }
                    // Advances past the nulls only. If the chunk held a non-null row, it stays
                    // loaded with outerIdx on that row.
                    ov_pos += outerIdx;
                }
            }
            //filter the inner null value
            if (innerVals.AllowNull)
            {
                // Leading inner nulls are stepped over, leaving innerIdx on the first non-null
                // value in the loaded chunk.
                bool stop = true;
                long nullValue = innerVals.NullValue.longValue;
                while (stop && iv_pos < innerVals.Count)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    while (stop && innerIdx < innerCount)
                    {
                        if (innerValsBuf[innerIdx] == nullValue)
                            innerIdx++;
                        else
                            stop = false;
                    }
                    iv_pos += innerIdx;
                }
            }

            //left join, on the left, fill the values matching, comparator, final result
            while (ov_pos < outerVals.Count && iv_pos < innerVals.Count)
            {
                // Loads the next outer block with both values and oids, whose positions line up
                // with outerIdx.
                if (ov_pos >= outerEnd)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                }
                // No rewind exists here, so the inner chunk is reloaded only when used up.
                if (iv_pos >= innerEnd)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    innerOidsIdx = 0;
                    innerOidsRead = false;
                }
                // Merges within the loaded chunks; leaving the loop triggers the reload checks.
                while (outerIdx < outerCount && innerIdx < innerCount)
                {
                    long outerVal = outerValsBuf[outerIdx];
                    long innerVal = innerValsBuf[innerIdx];
                    if (outerVal == innerVal)
                    {
                        // Inner oids are read from the first matching row to the chunk end, so
                        // innerOidsIdx 0 maps to that iv_pos.
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsIdx = 0;
                            innerOids.ReadArray(iv_pos, innerOidsBuf, innerCount - innerIdx);
                        }
                        // Stores the partner at the outer oid and moves only the outer cursor.
                        innerResultOids.Write(outerOidsBuf[outerIdx], innerOidsBuf[innerOidsIdx]);
                        outerIdx++;
                        ov_pos++;
                    }
                    else if (outerVal < innerVal)
                    {
                        // A smaller outer value has no partner and gets NullOid.
                        innerResultOids.Write(outerOidsBuf[outerIdx], NullOid);
                        outerIdx++;
                        ov_pos++;
                    }
                    else
                    {
                        // The inner oid index moves with the value index so they stay aligned
                        // after a lazy read.
                        innerIdx++;
                        innerOidsIdx++;
                        iv_pos++;
                    }
                }
            }
            // Handles outer rows left once the inner side runs out; their values are no longer
            // read.
            while (ov_pos < outerVals.Count)
            {
                // Each remaining block is read fresh from ov_pos, oids only, because every row
                // gets NullOid.
                outerIdx = 0;
                outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                while (outerIdx < outerCount)
                {
                    innerResultOids.Write(outerOidsBuf[outerIdx++], NullOid);
                }
                // Advances by the whole block written.
                ov_pos += outerCount;
            }
        }

        /// <summary>
        /// Chunked left outer merge for int values. Example: outer 1,5,5 against inner 5 stores
        /// NullOid for 1 and the inner oid of 5 for both 5 rows.
        /// </summary>
        private static void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids,
            int[] outerValsBuf,
            int[] innerValsBuf)
        {
            long[] outerOidsBuf = new long[BufSize];
            long[] innerOidsBuf = new long[BufSize];
            long ov_pos = 0, iv_pos = 0;     //loop iterator
            long outerEnd = 0, innerEnd = 0;
            int outerCount = 0, outerIdx = 0;
            int innerCount = 0, innerIdx = 0, innerOidsIdx = 0;
            bool innerOidsRead = false;

            //filter the outer null value
            if (outerVals.AllowNull)
            {
                bool stop = true;
                // The int sentinel marks leading null outer values, each written as NullOid.
                int nullValue = outerVals.NullValue.intValue;
                while (stop && ov_pos < outerVals.Count)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    // Outer oids are loaded alongside the values for the NullOid writes.
                    outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    while (stop && outerIdx < outerCount)
                    {
                        if (outerValsBuf[outerIdx] == nullValue)
                            innerResultOids.Write(outerOidsBuf[outerIdx++], NullOid);
                        else
                            stop = false;
                    }
                    ov_pos += outerIdx;
                }
            }
            //filter the inner null value
            if (innerVals.AllowNull)
            {
                bool stop = true;
                // Inner nulls are only stepped over.
                int nullValue = innerVals.NullValue.intValue;
                while (stop && iv_pos < innerVals.Count)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    while (stop && innerIdx < innerCount)
                    {
                        if (innerValsBuf[innerIdx] == nullValue)
                            innerIdx++;
                        else
                            stop = false;
                    }
                    iv_pos += innerIdx;
                }
            }

            //left join, on the left, fill the values matching, comparator, final result
            while (ov_pos < outerVals.Count && iv_pos < innerVals.Count)
            {
                // The next outer block is loaded with values and oids together.
                if (ov_pos >= outerEnd)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                }
                if (iv_pos >= innerEnd)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    innerOidsIdx = 0;
                    innerOidsRead = false;
                }
                while (outerIdx < outerCount && innerIdx < innerCount)
                {
                    int outerVal = outerValsBuf[outerIdx];
                    int innerVal = innerValsBuf[innerIdx];
                    if (outerVal == innerVal)
                    {
                        // Lazy inner oid read at the first match in the chunk.
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsIdx = 0;
                            innerOids.ReadArray(iv_pos, innerOidsBuf, innerCount - innerIdx);
                        }
                        innerResultOids.Write(outerOidsBuf[outerIdx], innerOidsBuf[innerOidsIdx]);
                        outerIdx++;
                        ov_pos++;
                    }
                    else if (outerVal < innerVal)
                    {
                        innerResultOids.Write(outerOidsBuf[outerIdx], NullOid);
                        outerIdx++;
                        ov_pos++;
                    }
                    else
                    {
                        innerIdx++;
                        innerOidsIdx++;
                        iv_pos++;
                    }
                }
            }
            // Writes NullOid for the remaining outer rows, block by block.
            while (ov_pos < outerVals.Count)
            {
                outerIdx = 0;
                outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                while (outerIdx < outerCount)
                {
                    innerResultOids.Write(outerOidsBuf[outerIdx++], NullOid);
                }
                ov_pos += outerCount;
            }
        }

        /// <summary>
        /// Chunked left outer merge for short values, in signed order.
        /// </summary>
        private static void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids,
            short[] outerValsBuf,
            short[] innerValsBuf)
        {
            long[] outerOidsBuf = new long[BufSize];
            long[] innerOidsBuf = new long[BufSize];
            long ov_pos = 0, iv_pos = 0;     //loop iterator
            long outerEnd = 0, innerEnd = 0;
            int outerCount = 0, outerIdx = 0;
            int innerCount = 0, innerIdx = 0, innerOidsIdx = 0;
            bool innerOidsRead = false;

            //filter the outer null value
            if (outerVals.AllowNull)
            {
                bool stop = true;
                // The short sentinel marks leading null outer values.
                short nullValue = outerVals.NullValue.shortValue;
                while (stop && ov_pos < outerVals.Count)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    while (stop && outerIdx < outerCount)
                    {
                        if (outerValsBuf[outerIdx] == nullValue)
                            innerResultOids.Write(outerOidsBuf[outerIdx++], NullOid);
                        else
                            stop = false;
                    }
                    ov_pos += outerIdx;
                }
            }
            //filter the inner null value
            if (innerVals.AllowNull)
            {
                bool stop = true;
                // Inner short sentinels are stepped over.
                short nullValue = innerVals.NullValue.shortValue;
                while (stop && iv_pos < innerVals.Count)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    while (stop && innerIdx < innerCount)
                    {
                        if (innerValsBuf[innerIdx] == nullValue)
                            innerIdx++;
                        else
                            stop = false;
                    }
                    iv_pos += innerIdx;
                }
            }

            //left join, on the left, fill the values matching, comparator, final result
            while (ov_pos < outerVals.Count && iv_pos < innerVals.Count)
            {
                // Loads the next outer block of values and oids.
                if (ov_pos >= outerEnd)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                }
                if (iv_pos >= innerEnd)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    innerOidsIdx = 0;
                    innerOidsRead = false;
                }
                while (outerIdx < outerCount && innerIdx < innerCount)
                {
                    short outerVal = outerValsBuf[outerIdx];
                    short innerVal = innerValsBuf[innerIdx];
                    if (outerVal == innerVal)
                    {
                        // Lazy inner oid read.
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsIdx = 0;
                            innerOids.ReadArray(iv_pos, innerOidsBuf, innerCount - innerIdx);
                        }
                        innerResultOids.Write(outerOidsBuf[outerIdx], innerOidsBuf[innerOidsIdx]);
                        outerIdx++;
                        ov_pos++;
                    }
                    else if (outerVal < innerVal)
                    {
                        innerResultOids.Write(outerOidsBuf[outerIdx], NullOid);
                        outerIdx++;
                        ov_pos++;
                    }
                    else
                    {
                        innerIdx++;
                        innerOidsIdx++;
                        iv_pos++;
                    }
                }
            }
            // Tail rows get NullOid.
            while (ov_pos < outerVals.Count)
            {
                outerIdx = 0;
                outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                while (outerIdx < outerCount)
                {
                    innerResultOids.Write(outerOidsBuf[outerIdx++], NullOid);
                }
                ov_pos += outerCount;
            }
        }

        /// <summary>
        /// Chunked left outer merge for sbyte values, in signed order.
        /// </summary>
        private static void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids,
            sbyte[] outerValsBuf,
            sbyte[] innerValsBuf)
        {
            long[] outerOidsBuf = new long[BufSize];
            long[] innerOidsBuf = new long[BufSize];
            long ov_pos = 0, iv_pos = 0;     //loop iterator
            long outerEnd = 0, innerEnd = 0;
            int outerCount = 0, outerIdx = 0;
            int innerCount = 0, innerIdx = 0, innerOidsIdx = 0;
            bool innerOidsRead = false;

            //filter the outer null value
            if (outerVals.AllowNull)
            {
                bool stop = true;
                // The sbyte sentinel marks leading null outer values.
                sbyte nullValue = outerVals.NullValue.sbyteValue;
                while (stop && ov_pos < outerVals.Count)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    while (stop && outerIdx < outerCount)
                    {
                        if (outerValsBuf[outerIdx] == nullValue)
                            innerResultOids.Write(outerOidsBuf[outerIdx++], NullOid);
                        else
                            stop = false;
                    }
                    ov_pos += outerIdx;
                }
            }
            //filter the inner null value
            if (innerVals.AllowNull)
            {
                bool stop = true;
                // Inner sbyte sentinels are stepped over.
                sbyte nullValue = innerVals.NullValue.sbyteValue;
                while (stop && iv_pos < innerVals.Count)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    while (stop && innerIdx < innerCount)
                    {
                        if (innerValsBuf[innerIdx] == nullValue)
                            innerIdx++;
                        else
                            stop = false;
                    }
                    iv_pos += innerIdx;
                }
            }

            //left join, on the left, fill the values matching, comparator, final result
            while (ov_pos < outerVals.Count && iv_pos < innerVals.Count)
            {
                // Loads the next outer block of values and oids.
                if (ov_pos >= outerEnd)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                }
                if (iv_pos >= innerEnd)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    innerOidsIdx = 0;
                    innerOidsRead = false;
                }
                while (outerIdx < outerCount && innerIdx < innerCount)
                {
                    sbyte outerVal = outerValsBuf[outerIdx];
                    sbyte innerVal = innerValsBuf[innerIdx];
                    if (outerVal == innerVal)
                    {
                        // Lazy inner oid read.
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsIdx = 0;
                            innerOids.ReadArray(iv_pos, innerOidsBuf, innerCount - innerIdx);
                        }
                        innerResultOids.Write(outerOidsBuf[outerIdx], innerOidsBuf[innerOidsIdx]);
                        outerIdx++;
                        ov_pos++;
                    }
                    else if (outerVal < innerVal)
                    {
                        innerResultOids.Write(outerOidsBuf[outerIdx], NullOid);
                        outerIdx++;
                        ov_pos++;
                    }
                    else
                    {
                        innerIdx++;
                        innerOidsIdx++;
                        iv_pos++;
                    }
                }
            }
            // Tail rows get NullOid.
            while (ov_pos < outerVals.Count)
            {
                outerIdx = 0;
                outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                while (outerIdx < outerCount)
                {
                    innerResultOids.Write(outerOidsBuf[outerIdx++], NullOid);
                }
                ov_pos += outerCount;
            }
        }

        /// <summary>
        /// Chunked left outer merge for byte values, in unsigned order.
        /// </summary>
        private static void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids,
            byte[] outerValsBuf,
            byte[] innerValsBuf)
        {
            long[] outerOidsBuf = new long[BufSize];
            long[] innerOidsBuf = new long[BufSize];
            long ov_pos = 0, iv_pos = 0;     //loop iterator
            long outerEnd = 0, innerEnd = 0;
            int outerCount = 0, outerIdx = 0;
            int innerCount = 0, innerIdx = 0, innerOidsIdx = 0;
            bool innerOidsRead = false;

            //filter the outer null value
            if (outerVals.AllowNull)
            {
                bool stop = true;
                // The byte sentinel marks leading null outer values.
                byte nullValue = outerVals.NullValue.byteValue;
                while (stop && ov_pos < outerVals.Count)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    while (stop && outerIdx < outerCount)
                    {
                        if (outerValsBuf[outerIdx] == nullValue)
                            innerResultOids.Write(outerOidsBuf[outerIdx++], NullOid);
                        else
                            stop = false;
                    }
                    ov_pos += outerIdx;
                }
            }
            //filter the inner null value
            if (innerVals.AllowNull)
            {
                bool stop = true;
                // Inner byte sentinels are stepped over.
                byte nullValue = innerVals.NullValue.byteValue;
                while (stop && iv_pos < innerVals.Count)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    while (stop && innerIdx < innerCount)
                    {
                        if (innerValsBuf[innerIdx] == nullValue)
                            innerIdx++;
                        else
                            stop = false;
                    }
                    iv_pos += innerIdx;
                }
            }

            //left join, on the left, fill the values matching, comparator, final result
            while (ov_pos < outerVals.Count && iv_pos < innerVals.Count)
            {
                // Loads the next outer block of values and oids.
                if (ov_pos >= outerEnd)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                }
                if (iv_pos >= innerEnd)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    innerOidsIdx = 0;
                    innerOidsRead = false;
                }
                while (outerIdx < outerCount && innerIdx < innerCount)
                {
                    byte outerVal = outerValsBuf[outerIdx];
                    byte innerVal = innerValsBuf[innerIdx];
                    if (outerVal == innerVal)
                    {
                        // Lazy inner oid read.
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsIdx = 0;
                            innerOids.ReadArray(iv_pos, innerOidsBuf, innerCount - innerIdx);
                        }
                        innerResultOids.Write(outerOidsBuf[outerIdx], innerOidsBuf[innerOidsIdx]);
                        outerIdx++;
                        ov_pos++;
                    }
                    else if (outerVal < innerVal)
                    {
                        innerResultOids.Write(outerOidsBuf[outerIdx], NullOid);
                        outerIdx++;
                        ov_pos++;
                    }
                    else
                    {
                        innerIdx++;
                        innerOidsIdx++;
                        iv_pos++;
                    }
                }
            }
            // Tail rows get NullOid.
            while (ov_pos < outerVals.Count)
            {
                outerIdx = 0;
                outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                while (outerIdx < outerCount)
                {
                    innerResultOids.Write(outerOidsBuf[outerIdx++], NullOid);
                }
                ov_pos += outerCount;
            }
        }

        /// <summary>
        /// Chunked left outer merge for char values, compared by UTF-16 code unit.
        /// </summary>
        private static void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids,
            char[] outerValsBuf,
            char[] innerValsBuf)
        {
            long[] outerOidsBuf = new long[BufSize];
            long[] innerOidsBuf = new long[BufSize];
            long ov_pos = 0, iv_pos = 0;     //loop iterator
            long outerEnd = 0, innerEnd = 0;
            int outerCount = 0, outerIdx = 0;
            int innerCount = 0, innerIdx = 0, innerOidsIdx = 0;
            bool innerOidsRead = false;

            //filter the outer null value
            if (outerVals.AllowNull)
            {
                bool stop = true;
                // The char sentinel marks leading null outer values.
                char nullValue = outerVals.NullValue.charValue;
                while (stop && ov_pos < outerVals.Count)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    while (stop && outerIdx < outerCount)
                    {
                        if (outerValsBuf[outerIdx] == nullValue)
                            innerResultOids.Write(outerOidsBuf[outerIdx++], NullOid);
                        else
                            stop = false;
                    }
                    ov_pos += outerIdx;
                }
            }
            //filter the inner null value
            if (innerVals.AllowNull)
            {
                bool stop = true;
                // Inner char sentinels are stepped over.
                char nullValue = innerVals.NullValue.charValue;
                while (stop && iv_pos < innerVals.Count)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    while (stop && innerIdx < innerCount)
                    {
                        if (innerValsBuf[innerIdx] == nullValue)
                            innerIdx++;
                        else
                            stop = false;
                    }
                    iv_pos += innerIdx;
                }
            }

            //left join, on the left, fill the values matching, comparator, final result
            while (ov_pos < outerVals.Count && iv_pos < innerVals.Count)
            {
                // Loads the next outer block of values and oids.
                if (ov_pos >= outerEnd)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                }
                if (iv_pos >= innerEnd)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    innerOidsIdx = 0;
                    innerOidsRead = false;
                }
                while (outerIdx < outerCount && innerIdx < innerCount)
                {
                    char outerVal = outerValsBuf[outerIdx];
                    char innerVal = innerValsBuf[innerIdx];
                    if (outerVal == innerVal)
                    {
                        // Lazy inner oid read.
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsIdx = 0;
                            innerOids.ReadArray(iv_pos, innerOidsBuf, innerCount - innerIdx);
                        }
                        innerResultOids.Write(outerOidsBuf[outerIdx], innerOidsBuf[innerOidsIdx]);
                        outerIdx++;
                        ov_pos++;
                    }
                    else if (outerVal < innerVal)
                    {
                        innerResultOids.Write(outerOidsBuf[outerIdx], NullOid);
                        outerIdx++;
                        ov_pos++;
                    }
                    else
                    {
                        innerIdx++;
                        innerOidsIdx++;
                        iv_pos++;
                    }
                }
            }
            // Tail rows get NullOid.
            while (ov_pos < outerVals.Count)
            {
                outerIdx = 0;
                outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                while (outerIdx < outerCount)
                {
                    innerResultOids.Write(outerOidsBuf[outerIdx++], NullOid);
                }
                ov_pos += outerCount;
            }
        }

        /// <summary>
        /// Chunked left outer merge for double values under IEEE 754 comparison. A NaN outer value
        /// moves only the inner cursor, and ends with NullOid if the inner side runs out.
        /// </summary>
        private static void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids,
            double[] outerValsBuf,
            double[] innerValsBuf)
        {
            long[] outerOidsBuf = new long[BufSize];
            long[] innerOidsBuf = new long[BufSize];
            long ov_pos = 0, iv_pos = 0;     //loop iterator
            long outerEnd = 0, innerEnd = 0;
            int outerCount = 0, outerIdx = 0;
            int innerCount = 0, innerIdx = 0, innerOidsIdx = 0;
            bool innerOidsRead = false;

            //filter the outer null value
            if (outerVals.AllowNull)
            {
                bool stop = true;
                // The double sentinel marks leading null outer values by exact equality.
                double nullValue = outerVals.NullValue.doubleValue;
                while (stop && ov_pos < outerVals.Count)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    while (stop && outerIdx < outerCount)
                    {
                        if (outerValsBuf[outerIdx] == nullValue)
                            innerResultOids.Write(outerOidsBuf[outerIdx++], NullOid);
                        else
                            stop = false;
                    }
                    ov_pos += outerIdx;
                }
            }
            //filter the inner null value
            if (innerVals.AllowNull)
            {
                bool stop = true;
                // Inner double sentinels are stepped over.
                double nullValue = innerVals.NullValue.doubleValue;
                while (stop && iv_pos < innerVals.Count)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    while (stop && innerIdx < innerCount)
                    {
                        if (innerValsBuf[innerIdx] == nullValue)
                            innerIdx++;
                        else
                            stop = false;
                    }
                    iv_pos += innerIdx;
                }
            }

            //left join, on the left, fill the values matching, comparator, final result
            while (ov_pos < outerVals.Count && iv_pos < innerVals.Count)
            {
                // Loads the next outer block of values and oids.
                if (ov_pos >= outerEnd)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                }
                if (iv_pos >= innerEnd)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    innerOidsIdx = 0;
                    innerOidsRead = false;
                }
                while (outerIdx < outerCount && innerIdx < innerCount)
                {
                    double outerVal = outerValsBuf[outerIdx];
                    double innerVal = innerValsBuf[innerIdx];
                    if (outerVal == innerVal)
                    {
                        // Lazy inner oid read.
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsIdx = 0;
                            innerOids.ReadArray(iv_pos, innerOidsBuf, innerCount - innerIdx);
                        }
                        innerResultOids.Write(outerOidsBuf[outerIdx], innerOidsBuf[innerOidsIdx]);
                        outerIdx++;
                        ov_pos++;
                    }
                    else if (outerVal < innerVal)
                    {
                        innerResultOids.Write(outerOidsBuf[outerIdx], NullOid);
                        outerIdx++;
                        ov_pos++;
                    }
                    else
                    {
                        innerIdx++;
                        innerOidsIdx++;
                        iv_pos++;
                    }
                }
            }
            // Tail rows get NullOid.
            while (ov_pos < outerVals.Count)
            {
                outerIdx = 0;
                outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                while (outerIdx < outerCount)
                {
                    innerResultOids.Write(outerOidsBuf[outerIdx++], NullOid);
                }
                ov_pos += outerCount;
            }
        }

        /// <summary>
        /// Chunked left outer merge for float values, compared exactly at float precision.
        /// </summary>
        private static void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids,
            float[] outerValsBuf,
            float[] innerValsBuf)
        {
            long[] outerOidsBuf = new long[BufSize];
            long[] innerOidsBuf = new long[BufSize];
            long ov_pos = 0, iv_pos = 0;     //loop iterator
            long outerEnd = 0, innerEnd = 0;
            int outerCount = 0, outerIdx = 0;
            int innerCount = 0, innerIdx = 0, innerOidsIdx = 0;
            bool innerOidsRead = false;

            //filter the outer null value
            if (outerVals.AllowNull)
            {
                bool stop = true;
                // The float sentinel marks leading null outer values.
                float nullValue = outerVals.NullValue.floatValue;
                while (stop && ov_pos < outerVals.Count)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    while (stop && outerIdx < outerCount)
                    {
                        if (outerValsBuf[outerIdx] == nullValue)
                            innerResultOids.Write(outerOidsBuf[outerIdx++], NullOid);
                        else
                            stop = false;
                    }
                    ov_pos += outerIdx;
                }
            }
            //filter the inner null value
            if (innerVals.AllowNull)
            {
                bool stop = true;
                // Inner float sentinels are stepped over.
                float nullValue = innerVals.NullValue.floatValue;
                while (stop && iv_pos < innerVals.Count)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    while (stop && innerIdx < innerCount)
                    {
                        if (innerValsBuf[innerIdx] == nullValue)
                            innerIdx++;
                        else
                            stop = false;
                    }
                    iv_pos += innerIdx;
                }
            }

            //left join, on the left, fill the values matching, comparator, final result
            while (ov_pos < outerVals.Count && iv_pos < innerVals.Count)
            {
                // Loads the next outer block of values and oids.
                if (ov_pos >= outerEnd)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                }
                if (iv_pos >= innerEnd)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    innerOidsIdx = 0;
                    innerOidsRead = false;
                }
                while (outerIdx < outerCount && innerIdx < innerCount)
                {
                    float outerVal = outerValsBuf[outerIdx];
                    float innerVal = innerValsBuf[innerIdx];
                    if (outerVal == innerVal)
                    {
                        // Lazy inner oid read.
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsIdx = 0;
                            innerOids.ReadArray(iv_pos, innerOidsBuf, innerCount - innerIdx);
                        }
                        innerResultOids.Write(outerOidsBuf[outerIdx], innerOidsBuf[innerOidsIdx]);
                        outerIdx++;
                        ov_pos++;
                    }
                    else if (outerVal < innerVal)
                    {
                        innerResultOids.Write(outerOidsBuf[outerIdx], NullOid);
                        outerIdx++;
                        ov_pos++;
                    }
                    else
                    {
                        innerIdx++;
                        innerOidsIdx++;
                        iv_pos++;
                    }
                }
            }
            // Tail rows get NullOid.
            while (ov_pos < outerVals.Count)
            {
                outerIdx = 0;
                outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                while (outerIdx < outerCount)
                {
                    innerResultOids.Write(outerOidsBuf[outerIdx++], NullOid);
                }
                ov_pos += outerCount;
            }
        }

        /// <summary>
        /// Chunked left outer merge for decimal values, compared by numeric value.
        /// </summary>
        private static void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids,
            decimal[] outerValsBuf,
            decimal[] innerValsBuf)
        {
            long[] outerOidsBuf = new long[BufSize];
            long[] innerOidsBuf = new long[BufSize];
            long ov_pos = 0, iv_pos = 0;     //loop iterator
            long outerEnd = 0, innerEnd = 0;
            int outerCount = 0, outerIdx = 0;
            int innerCount = 0, innerIdx = 0, innerOidsIdx = 0;
            bool innerOidsRead = false;

            //filter the outer null value
            if (outerVals.AllowNull)
            {
                bool stop = true;
                // The decimal sentinel marks leading null outer values.
                decimal nullValue = outerVals.NullValue.decimalValue;
                while (stop && ov_pos < outerVals.Count)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    while (stop && outerIdx < outerCount)
                    {
                        if (outerValsBuf[outerIdx] == nullValue)
                            innerResultOids.Write(outerOidsBuf[outerIdx++], NullOid);
                        else
                            stop = false;
                    }
                    ov_pos += outerIdx;
                }
            }
            //filter the inner null value
            if (innerVals.AllowNull)
            {
                bool stop = true;
                // Inner decimal sentinels are stepped over.
                decimal nullValue = innerVals.NullValue.decimalValue;
                while (stop && iv_pos < innerVals.Count)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    while (stop && innerIdx < innerCount)
                    {
                        if (innerValsBuf[innerIdx] == nullValue)
                            innerIdx++;
                        else
                            stop = false;
                    }
                    iv_pos += innerIdx;
                }
            }

            //left join, on the left, fill the values matching, comparator, final result
            while (ov_pos < outerVals.Count && iv_pos < innerVals.Count)
            {
                // Loads the next outer block of values and oids.
                if (ov_pos >= outerEnd)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                }
                if (iv_pos >= innerEnd)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    innerOidsIdx = 0;
                    innerOidsRead = false;
                }
                while (outerIdx < outerCount && innerIdx < innerCount)
                {
                    decimal outerVal = outerValsBuf[outerIdx];
                    decimal innerVal = innerValsBuf[innerIdx];
                    if (outerVal == innerVal)
                    {
                        // Lazy inner oid read.
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsIdx = 0;
                            innerOids.ReadArray(iv_pos, innerOidsBuf, innerCount - innerIdx);
                        }
                        innerResultOids.Write(outerOidsBuf[outerIdx], innerOidsBuf[innerOidsIdx]);
                        outerIdx++;
                        ov_pos++;
                    }
                    else if (outerVal < innerVal)
                    {
                        innerResultOids.Write(outerOidsBuf[outerIdx], NullOid);
                        outerIdx++;
                        ov_pos++;
                    }
                    else
                    {
                        innerIdx++;
                        innerOidsIdx++;
                        iv_pos++;
                    }
                }
            }
            // Tail rows get NullOid.
            while (ov_pos < outerVals.Count)
            {
                outerIdx = 0;
                outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                while (outerIdx < outerCount)
                {
                    innerResultOids.Write(outerOidsBuf[outerIdx++], NullOid);
                }
                ov_pos += outerCount;
            }
        }

        /// <summary>
        /// Chunked string left outer merge, used by the outer dispatcher's string branch. Leading
        /// null references count as null rows, and order comes from culture-sensitive
        /// String.Compare. Example: outer "a","c" against inner "b": "a" gets NullOid; "c" then
        /// moves the inner cursor past "b", and the tail loop gives "c" NullOid.
        /// </summary>
        static void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids,
            string[] outerValsBuf,
            string[] innerValsBuf)
        {
            long[] outerOidsBuf = new long[BufSize];
            long[] innerOidsBuf = new long[BufSize];
            long ov_pos = 0, iv_pos = 0;     //loop iterator
            long outerEnd = 0, innerEnd = 0;
            int outerCount = 0, outerIdx = 0;
            int innerCount = 0, innerIdx = 0, innerOidsIdx = 0;
            bool innerOidsRead = false;

            //filter the outer null value
            if (outerVals.AllowNull)
            {
                bool stop = true;
                // A null reference is the outer sentinel, so each leading null string receives
                // NullOid.
                string nullValue = null;
                while (stop && ov_pos < outerVals.Count)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                    while (stop && outerIdx < outerCount)
                    {
                        if (outerValsBuf[outerIdx] == nullValue)
                            innerResultOids.Write(outerOidsBuf[outerIdx++], NullOid);
                        else
                            stop = false;
                    }
                    ov_pos += outerIdx;
                }
            }
            //filter the inner null value
            if (innerVals.AllowNull)
            {
                bool stop = true;
                // Leading null inner strings are stepped over.
                string nullValue = null;
                while (stop && iv_pos < innerVals.Count)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    while (stop && innerIdx < innerCount)
                    {
                        if (innerValsBuf[innerIdx] == nullValue)
                            innerIdx++;
                        else
                            stop = false;
                    }
                    iv_pos += innerIdx;
                }
            }

            //left join, on the left, fill the values matching, comparator, final result
            while (ov_pos < outerVals.Count && iv_pos < innerVals.Count)
            {
                // Loads the next outer block of strings and their oids.
                if (ov_pos >= outerEnd)
                {
                    outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                    outerVals.ReadArray(ov_pos, outerValsBuf, outerCount);
                    outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                    outerEnd = ov_pos + outerCount;
                    outerIdx = 0;
                }
                if (iv_pos >= innerEnd)
                {
                    innerCount = (int)Math.Min(BufSize, innerVals.Count - iv_pos);
                    innerVals.ReadArray(iv_pos, innerValsBuf, innerCount);
                    innerEnd = iv_pos + innerCount;
                    innerIdx = 0;
                    innerOidsIdx = 0;
                    innerOidsRead = false;
                }
                while (outerIdx < outerCount && innerIdx < innerCount)
                {
                    string outerVal = outerValsBuf[outerIdx];
                    string innerVal = innerValsBuf[innerIdx];
                    // A zero comparison stores the partner; a negative comparison stores NullOid.
                    if (String.Compare(outerVal, innerVal) == 0)
                    {
                        // Lazy inner oid read from the first matching row.
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsIdx = 0;
                            innerOids.ReadArray(iv_pos, innerOidsBuf, innerCount - innerIdx);
                        }
                        innerResultOids.Write(outerOidsBuf[outerIdx], innerOidsBuf[innerOidsIdx]);
                        outerIdx++;
                        ov_pos++;
                    }
                    else if (String.Compare(outerVal, innerVal) < 0)
                    {
                        innerResultOids.Write(outerOidsBuf[outerIdx], NullOid);
                        outerIdx++;
                        ov_pos++;
                    }
                    else
                    {
                        innerIdx++;
                        innerOidsIdx++;
                        iv_pos++;
                    }
                }
            }
            // Remaining outer rows get NullOid once the inner strings are used up.
            while (ov_pos < outerVals.Count)
            {
                outerIdx = 0;
                outerCount = (int)Math.Min(BufSize, outerVals.Count - ov_pos);
                outerOids.ReadArray(ov_pos, outerOidsBuf, outerCount);
                while (outerIdx < outerCount)
                {
                    innerResultOids.Write(outerOidsBuf[outerIdx++], NullOid);
                }
                ov_pos += outerCount;
            }
        }
    }
}
