using System;

namespace C1.DataEngine
{
    /// <summary>
    /// Joins sorted indexes by a merge walk over their value columns. Inner joins emit (outer oid,
    /// inner oid) pairs. Outer joins write one inner oid, or -1, per outer oid. Every merge here
    /// assumes both sides are sorted ascending, with null rows placed first.
    /// </summary>
    internal partial class Join
    {
        /// <summary>
        /// Batch size for the chunked merges: values, oids and buffered results move ChunkSize rows
        /// at a time. The dispatchers allocate their string buffers with the same literal 100000,
        /// so the two must stay equal or ReadArray can overrun those buffers.
        /// </summary>
        const int ChunkSize = 100000;

        /// <summary>
        /// Returns two columns of oids, each corresponding to inner/outer matches.
        /// </summary>
        /// <param name="outerColumn">Represents a "driving" column, that is, oids are gotten from aligning all 
        /// columns with the driving column.</param>
#if REPEATED_MEMBER
        public static ColumnImpl[] InnerJoin(ColumnImpl outerColumn, ColumnImpl innerColumn, string[] resultOidsNames = null)
        {
            // The merge reads each index's Values and Oids and relies on them being sorted
            // ascending with nulls first. Exec is called on both indexes before any of that is
            // read.
            outerColumn.Index.Exec();
            innerColumn.Index.Exec();

            // Only a null array takes the defaults. For outer column "A" and inner column "B" the
            // names are "A_outer_for_B" and "B_inner_for_A".
            if (resultOidsNames == null)
            {
                resultOidsNames = new[] { string.Concat(outerColumn.Name, "_outer_for_", innerColumn.Name), string.Concat(innerColumn.Name, "_inner_for_", outerColumn.Name) };
            }

            // Caps the row bound below so the capacity requested from ColumnImpl.Get stays
            // bounded.
            long maxChunk = 200000000;
            // outer.Count * inner.Count is the most pairs an inner join can emit, when every row
            // matches every row. For 1000 and 500 rows this is min(200000000, 500000) * 8 =
            // 4000000, the factor 8 being the size of a long. At the cap the request is
            // 1600000000.
            long unknownCount = 8 * Math.Min(maxChunk, outerColumn.Count * innerColumn.Count);

            // Both result columns live in the outer column's Meta and hold long oids, so they can
            // be used together as one pair table.
            ColumnImpl resultOuterOids = ColumnImpl.Get(outerColumn.Meta, resultOidsNames[0], typeof(long), unknownCount, null);
            ColumnImpl resultInnerOids = ColumnImpl.Get(outerColumn.Meta, resultOidsNames[1], typeof(long), unknownCount, null);

            // -1 is the null marker of the result columns, the same value the outer join writes
            // for "no match".
            Utils.AllowNull(resultOuterOids, -1L);
            Utils.AllowNull(resultInnerOids, -1L);

            // Pairs come out in ascending join-value order, not in the row order of either column.
            InnerJoin(outerColumn.Index, innerColumn.Index, resultOuterOids, resultInnerOids);

            // Element 0 holds outer oids and element 1 inner oids. Row k of both columns is one
            // matching pair.
            return new[] { resultOuterOids, resultInnerOids };
        }
#endif

        /// <summary>
        /// Opens read access on both indexes and write access on both result columns, runs the
        /// typed merge, then closes them all. The typed merges read through PtrRead or ReadArray
        /// and write through PtrRead or WriteArray, so they must run between the Begin and End
        /// calls.
        /// </summary>
#if REPEATED_MEMBER
        public static void InnerJoin(BaseIndex outerIndex, BaseIndex innerIndex, ColumnImpl outerResultOids, ColumnImpl innerResultOids)
        {
            ColumnImpl outerVals = outerIndex.Values;
            ColumnImpl innerVals = innerIndex.Values;
            ColumnImpl outerOids = outerIndex.Oids;
            ColumnImpl innerOids = innerIndex.Oids;

            // All four inputs are opened for reading before the outputs are opened for writing.
            outerVals.BeginRead();
            innerVals.BeginRead();
            outerOids.BeginRead();
            innerOids.BeginRead();
            // The result pointers taken inside the merge are written through, so both outputs are
            // opened for writing before the merge starts.
            outerResultOids.BeginWrite();
            innerResultOids.BeginWrite();

            // The dispatcher picks the merge from the value column's type. A null Values column
            // returns without writing anything.
            InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids);

            // Every Begin above has a matching End here, in the same order.
            outerVals.EndRead();
            innerVals.EndRead();
            outerOids.EndRead();
            innerOids.EndRead();
            // Results are closed last. Their Count was already set inside the merge.
            outerResultOids.EndWrite();
            innerResultOids.EndWrite();
        }
#endif

        /// <summary>
        /// Composite-key version: each side is a MultiColumn, and keys are compared column by
        /// column in declared order.
        /// </summary>
#if REPEATED_MEMBER
        public static ColumnImpl[] InnerJoin(MultiColumn outerColumn, MultiColumn innerColumn, string[] resultOidsNames = null)
        {
            // The composite merge reads every key column of both indexes, which must be sorted the
            // same way as the single-column case.
            outerColumn.Index.Exec();
            innerColumn.Index.Exec();

            // Same defaults as the single-column overload, built from the MultiColumn names.
            if (resultOidsNames == null)
            {
                resultOidsNames = new[] { string.Concat(outerColumn.Name, "_outer_for_", innerColumn.Name), string.Concat(innerColumn.Name, "_inner_for_", outerColumn.Name) };
            }

            // Same bound as the single-column case: the worst case is the full cross product,
            // capped at 200000000 rows.
            long maxChunk = 200000000;
            long unknownCount = 8 * Math.Min(maxChunk, outerColumn.Count * innerColumn.Count);

            // Result columns are plain long columns in the outer MultiColumn's Meta, independent
            // of how many key columns there are.
            ColumnImpl resultOuterOids = ColumnImpl.Get(outerColumn.Meta, resultOidsNames[0], typeof(long), unknownCount, null);
            ColumnImpl resultInnerOids = ColumnImpl.Get(outerColumn.Meta, resultOidsNames[1], typeof(long), unknownCount, null);

            // -1 marks null in both result columns, matching the outer join's "no match" value.
            Utils.AllowNull(resultOuterOids, -1L);
            Utils.AllowNull(resultInnerOids, -1L);

            // Pairs come out in ascending composite-key order.
            InnerJoin(outerColumn.Index, innerColumn.Index, resultOuterOids, resultInnerOids);

            return new[] { resultOuterOids, resultInnerOids };
        }
#endif

        /// <summary>
        /// Composite-key wrapper: Values is a MultiColumn, and Oids is one long column per side.
        /// </summary>
#if REPEATED_MEMBER
        public static void InnerJoin(BaseIndex2 outerIndex, BaseIndex2 innerIndex, ColumnImpl outerResultOids, ColumnImpl innerResultOids)
        {
            MultiColumn outerVals = outerIndex.Values;
            MultiColumn innerVals = innerIndex.Values;
            ColumnImpl outerOids = outerIndex.Oids;
            ColumnImpl innerOids = innerIndex.Oids;

            // BeginRead on a MultiColumn is called once per side. The merge then takes PtrRead
            // from each of its Columns.
            outerVals.BeginRead();
            innerVals.BeginRead();
            outerOids.BeginRead();
            innerOids.BeginRead();
            outerResultOids.BeginWrite();
            innerResultOids.BeginWrite();

            // The composite merge skips leading rows through SkipNull and then merges column-wise.
            InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids);

            outerVals.EndRead();
            innerVals.EndRead();
            outerOids.EndRead();
            innerOids.EndRead();
            outerResultOids.EndWrite();
            innerResultOids.EndWrite();
        }
#endif

        /// <summary>
        /// Outer join on one column: the result has one row per outer row, holding the matching
        /// inner oid or -1.
        /// </summary>
#if REPEATED_MEMBER
        public static ColumnImpl OuterJoin(ColumnImpl outerColumn, ColumnImpl innerColumn, string resultOidsName = null)
        {
            // The merge below relies on both indexes being sorted ascending with nulls first. Exec
            // runs on both before their Values and Oids are read.
            outerColumn.Index.Exec();
            innerColumn.Index.Exec();

            // Unlike the inner join, an empty name is also replaced here. For inner "B" and outer
            // "A" the default is "B_joined_to_A".
            if (string.IsNullOrEmpty(resultOidsName))
            {
                resultOidsName = string.Concat(innerColumn.Name, "_joined_to_", outerColumn.Name);
            }

            // Exactly one result per outer row: 1000 outer rows request 8 * 1000 = 8000, the
            // factor being the size of a long.
            long unknownCount = 8 * outerColumn.Count;
            ColumnImpl resultInnerOids = ColumnImpl.Get(outerColumn.Meta, resultOidsName, typeof(long), unknownCount, null);

            // -1 doubles as the null marker and the "no match" value, so rows without a partner
            // read as null.
            Utils.AllowNull(resultInnerOids, -1L);
            // The result is addressed by outer oid, so it follows the outer column's original row
            // order, not the sorted index order.
            OuterJoin(outerColumn.Index, innerColumn.Index, resultInnerOids);
            // Row r of the result is the inner oid joined to outer row r, or -1.
            return resultInnerOids;
        }
#endif

        /// <summary>
        /// Single-column outer join wrapper: four inputs are opened for reading and the one result
        /// for writing.
        /// </summary>
#if REPEATED_MEMBER
        public static void OuterJoin(BaseIndex outerIndex, BaseIndex innerIndex, ColumnImpl innerResultOids)
        {
            ColumnImpl outerVals = outerIndex.Values;
            ColumnImpl innerVals = innerIndex.Values;
            ColumnImpl outerOids = outerIndex.Oids;
            ColumnImpl innerOids = innerIndex.Oids;

            // The typed merge dereferences PtrRead on all four inputs, so every read is begun
            // before it runs.
            outerVals.BeginRead();
            innerVals.BeginRead();
            outerOids.BeginRead();
            innerOids.BeginRead();
            innerResultOids.BeginWrite();

            // The merge writes into the result at offsets equal to outer oids, so the result must
            // have room for every outer oid.
            OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids);

            outerVals.EndRead();
            innerVals.EndRead();
            outerOids.EndRead();
            innerOids.EndRead();
            innerResultOids.EndWrite();
        }
#endif

        /// <summary>
        /// Composite-key outer join: one result row per outer row, keyed by all columns of the
        /// MultiColumn.
        /// </summary>
#if REPEATED_MEMBER
        public static ColumnImpl OuterJoin(MultiColumn outerColumn, MultiColumn innerColumn, string resultOidsName = null)
        {
            outerColumn.Index.Exec();
            innerColumn.Index.Exec();

            // An empty or null name is replaced with "<inner>_joined_to_<outer>".
            if (string.IsNullOrEmpty(resultOidsName))
            {
                resultOidsName = string.Concat(innerColumn.Name, "_joined_to_", outerColumn.Name);
            }

            // One long per outer row: 2000 rows request 16000.
            long unknownCount = 8 * outerColumn.Count;
            ColumnImpl resultInnerOids = ColumnImpl.Get(outerColumn.Meta, resultOidsName, typeof(long), unknownCount, null);

            Utils.AllowNull(resultInnerOids, -1L);
            // The result is addressed by outer oid, so it keeps the outer column's row order.
            OuterJoin(outerColumn.Index, innerColumn.Index, resultInnerOids);
            return resultInnerOids;
        }
#endif

        /// <summary>
        /// Composite outer join wrapper: opens both MultiColumns, both oid columns and the result.
        /// </summary>
#if REPEATED_MEMBER
        public static void OuterJoin(BaseIndex2 outerIndex, BaseIndex2 innerIndex, ColumnImpl innerResultOids)
        {
            MultiColumn outerVals = outerIndex.Values;
            MultiColumn innerVals = innerIndex.Values;
            ColumnImpl outerOids = outerIndex.Oids;
            ColumnImpl innerOids = innerIndex.Oids;

            outerVals.BeginRead();
            innerVals.BeginRead();
            outerOids.BeginRead();
            innerOids.BeginRead();
            innerResultOids.BeginWrite();

            // Reads are ended below in a different order than they were begun. Each Begin still
            // has its matching End.
            OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids);

            outerVals.EndRead();
            outerOids.EndRead();
            innerVals.EndRead();
            innerOids.EndRead();
            innerResultOids.EndWrite();
        }
#endif

        // assumes that both columns are indexed ascending
#if REPEATED_MEMBER
        static unsafe void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids)
        {
            // A null outerVals returns at once and leaves both result columns as they were.
            if (outerVals == null) return;

            // String columns are recognised by DisplayType before the storage Type is tested, and
            // they take the chunked merge. Its string buffers of 100000 must be at least
            // ChunkSize, which ReadArray fills.
            if (outerVals.DisplayType == typeof(string))
            {
                // The buffers hold one chunk of decoded strings per side. They are allocated per
                // call and dropped afterwards.
                InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids, new string[100000], new string[100000]);
                return;
            }
            // Numeric and char columns are merged in place through raw pointers over the whole
            // column. The pointer type is chosen from the outer column and applied to the inner
            // column too, so both must have the same storage type.
            if (outerVals.Type == typeof(long))
            {
                // PtrRead is only read inside the BeginRead/EndRead span opened by the caller.
                InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids, (long*)outerVals.PtrRead, (long*)innerVals.PtrRead);
                return;
            }
            if (outerVals.Type == typeof(int))
            {
                InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids, (int*)outerVals.PtrRead, (int*)innerVals.PtrRead);
                return;
            }
            if (outerVals.Type == typeof(short))
            {
                InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids, (short*)outerVals.PtrRead, (short*)innerVals.PtrRead);
                return;
            }
            if (outerVals.Type == typeof(sbyte))
            {
                InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids, (sbyte*)outerVals.PtrRead, (sbyte*)innerVals.PtrRead);
                return;
            }
            if (outerVals.Type == typeof(byte))
            {
                InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids, (byte*)outerVals.PtrRead, (byte*)innerVals.PtrRead);
                return;
            }
            if (outerVals.Type == typeof(char))
            {
                InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids, (char*)outerVals.PtrRead, (char*)innerVals.PtrRead);
                return;
            }
            if (outerVals.Type == typeof(double))
            {
                InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids, (double*)outerVals.PtrRead, (double*)innerVals.PtrRead);
                return;
            }
            if (outerVals.Type == typeof(float))
            {
                InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids, (float*)outerVals.PtrRead, (float*)innerVals.PtrRead);
                return;
            }
            // A Type matching none of these branches falls through, leaving the result columns
            // untouched.
            if (outerVals.Type == typeof(decimal))
            {
                InnerJoin(outerVals, innerVals, outerOids, innerOids, outerResultOids, innerResultOids, (decimal*)outerVals.PtrRead, (decimal*)innerVals.PtrRead);
                return;
            }
        }
#endif

        /// <summary>
        /// Merge join over two sorted long columns, addressed directly through pointers. When a run
        /// of equal outer values meets a run of equal inner values, j is rewound to the first inner
        /// row of the run for each further outer row, so every pair is emitted once. Example: outer
        /// [1,2,2] and inner [2,2,3] give the index pairs (1,0),(1,1),(2,0),(2,1), stored as their
        /// oids.
        /// </summary>
#if REPEATED_MEMBER
        static unsafe void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, long* outerValsPtr, long* innerValsPtr)
        {
            // cardResult counts the pairs written so far. It is also the next write slot in both
            // result columns.
            long i = 0, j = 0, cardResult = 0;
            long prev = 0;
            bool continueFirst = false;
            // firstPos is the inner index of the first match of the current run, or -1 when no run
            // is recorded.
            long firstPos = -1;

            // Index positions map to row ids through these oid arrays. Results store oids, never
            // index positions.
            long* oidsOuter = (long*)outerOids.PtrRead;
            long* oidsInner = (long*)innerOids.PtrRead;
            // The result columns are written through PtrRead. The capacity requested when they
            // were created must cover every pair written.
            long* resOuter = (long*)outerResultOids.PtrRead;
            long* resInner = (long*)innerResultOids.PtrRead;

            // Sorted indexes place nulls first, so skipping forward to the first non-null outer
            // value leaves i at the start of the real data.
            if (outerVals.AllowNull)
            {
                long nullV = outerVals.NullValue.longValue;
                for (; i < outerVals.Count; i++)
                {
                    // Equality with the column's null marker is the only null test. A null marker
                    // value occurring after the leading run is merged like any other value.
                    if (*(outerValsPtr + i) == nullV) continue;
                    break;
                }
            }
            if (innerVals.AllowNull)
            {
                long nullV = outerVals.NullValue.longValue;
                for (; j < innerVals.Count; j++)
                {
                    if (*(innerValsPtr + j) == nullV) continue;
                    break;
                }
            }

            // The loop stops as soon as either side is exhausted. Outer rows left over have no
            // partner and produce nothing in an inner join.
            while (i < outerVals.Count && j < innerVals.Count)
            {
                // cur is read before the rewind check, so the check can compare it with the
                // previous outer value.
                long cur = *(outerValsPtr + i);

                // continueFirst is set only after the outer side moved. It asks whether the new
                // outer row repeats the value just matched.
                if (continueFirst)
                {
                    continueFirst = false;
                    // firstPos is cleared only by a rewind, so it can still point at a run of an
                    // earlier, smaller value. In that case j jumps back further and the cur >
                    // inner branch steps it forward again.
                    if (prev == cur && firstPos != -1)
                    {
                        // Rewinding lets the repeated outer value pair with the same inner run
                        // again. Without it the second equal outer row would see only the inner
                        // rows after the run.
                        j = firstPos;
                        firstPos = -1;
                    }
                }
                // prev is set on every pass, so the rewind test always compares consecutive outer
                // rows.
                prev = cur;

                // j is always below innerVals.Count here, because the loop condition and the
                // last-row branch below both guard it.
                long inner = *(innerValsPtr + j);
                // On a match, the pair is written at slot cardResult in both result columns, so
                // the two columns stay aligned row by row.
                if (cur == inner)
                {
                    *(resOuter + cardResult) = *(oidsOuter + i);
                    *(resInner + cardResult) = *(oidsInner + j);
                    // cardResult is the only output counter. Both result Counts are set from it
                    // when the loop ends.
                    cardResult++;

                    // Only the first match of a run is remembered. Later matches in the same run
                    // keep the earlier position.
                    if (firstPos == -1)
                    {
                        firstPos = j;
                    }
                    // At the last inner row j cannot advance without ending the loop, so i
                    // advances instead and continueFirst lets the next equal outer row rewind.
                    if (j == innerVals.Count - 1)
                    {
                        // Moving i here, while j stays on the last row, keeps the loop running for
                        // further outer rows of the same value.
                        i++;
                        continueFirst = true;
                    }
                    else
                    {
                        // j moves past the matched row so the same outer row can pair with the
                        // next inner row of equal value.
                        j++;
                        continueFirst = false;
                    }
                }
                else
                {
                    // An inner value above cur means no later inner row can match cur. The outer
                    // side advances, and the next outer row rewinds if it repeats the value.
                    if (cur < inner)
                    {
                        // i moves on while j stays put, because the next outer value may equal the
                        // current inner value.
                        i++;
                        continueFirst = true;
                    }
                    else
                    {
                        // cur is above inner, so the inner row cannot match this or any later
                        // outer row. continueFirst is cleared because i did not move.
                        j++;
                        continueFirst = false;
                    }
                }
            }

            // Both result columns are set to the same Count, because they are written in lockstep.
            outerResultOids.Count = cardResult;
            innerResultOids.Count = cardResult;
        }
#endif

        /// <summary>
        /// Same rewinding merge as the long version, over int values. Comparisons use int ordering,
        /// so negative values sort before positive ones.
        /// </summary>
#if REPEATED_MEMBER
        static unsafe void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, int* outerValsPtr, int* innerValsPtr)
        {
            long i = 0, j = 0, cardResult = 0;
            // prev is always assigned before it is first compared, because continueFirst starts
            // false.
            int prev = 0;
            bool continueFirst = false;
            long firstPos = -1;

            long* oidsOuter = (long*)outerOids.PtrRead;
            long* oidsInner = (long*)innerOids.PtrRead;
            long* resOuter = (long*)outerResultOids.PtrRead;
            long* resInner = (long*)innerResultOids.PtrRead;

            // Leading rows equal to the int null marker are skipped on the outer side before
            // merging.
            if (outerVals.AllowNull)
            {
                int nullV = outerVals.NullValue.intValue;
                for (; i < outerVals.Count; i++)
                {
                    if (*(outerValsPtr + i) == nullV) continue;
                    break;
                }
            }
            if (innerVals.AllowNull)
            {
                int nullV = outerVals.NullValue.intValue;
                for (; j < innerVals.Count; j++)
                {
                    if (*(innerValsPtr + j) == nullV) continue;
                    break;
                }
            }

            // Ends when either side is exhausted. Remaining outer rows have no partner.
            while (i < outerVals.Count && j < innerVals.Count)
            {
                int cur = *(outerValsPtr + i);
                // Rewind check for a repeated outer value after the outer side moved.
                if (continueFirst)
                {
                    continueFirst = false;
                    // A stale firstPos from an earlier, smaller run rewinds further back. The cur
                    // > inner branch then walks j forward again.
                    if (prev == cur && firstPos != -1)
                    {
                        j = firstPos;
                        firstPos = -1;
                    }
                }
                prev = cur;
                int inner = *(innerValsPtr + j);
                if (cur == inner)
                {
                    *(resOuter + cardResult) = *(oidsOuter + i);
                    *(resInner + cardResult) = *(oidsInner + j);
                    cardResult++;

                    if (firstPos == -1)
                    {
                        firstPos = j;
                    }
                    // At the last inner row, i advances instead of j so the loop can continue for
                    // repeated outer values.
                    if (j == innerVals.Count - 1)
                    {
                        i++;
                        continueFirst = true;
                    }
                    else
                    {
                        j++;
                        continueFirst = false;
                    }
                }
                else
                {
                    // The inner value exceeds cur, so cur's run is finished. Advance outer and
                    // allow a rewind for an equal next value.
                    if (cur < inner)
                    {
                        i++;
                        continueFirst = true;
                    }
                    else
                    {
                        j++;
                        continueFirst = false;
                    }
                }
            }

            // Both result columns share cardResult as their Count.
            outerResultOids.Count = cardResult;
            innerResultOids.Count = cardResult;
        }
#endif

        /// <summary>
        /// Rewinding merge over short values. Both operands are widened to int for == and &lt;,
        /// which does not change their order.
        /// </summary>
#if REPEATED_MEMBER
        static unsafe void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, short* outerValsPtr, short* innerValsPtr)
        {
            long i = 0, j = 0, cardResult = 0;
            // Only read after the first assignment below, because continueFirst starts false.
            short prev = 0;
            bool continueFirst = false;
            long firstPos = -1;

            long* oidsOuter = (long*)outerOids.PtrRead;
            long* oidsInner = (long*)innerOids.PtrRead;
            long* resOuter = (long*)outerResultOids.PtrRead;
            long* resInner = (long*)innerResultOids.PtrRead;

            // Leading outer rows equal to the short null marker are passed over.
            if (outerVals.AllowNull)
            {
                short nullV = outerVals.NullValue.shortValue;
                for (; i < outerVals.Count; i++)
                {
                    if (*(outerValsPtr + i) == nullV) continue;
                    break;
                }
            }
            if (innerVals.AllowNull)
            {
                short nullV = outerVals.NullValue.shortValue;
                for (; j < innerVals.Count; j++)
                {
                    if (*(innerValsPtr + j) == nullV) continue;
                    break;
                }
            }

            // Stops when either side runs out. Unpaired outer rows are dropped.
            while (i < outerVals.Count && j < innerVals.Count)
            {
                short cur = *(outerValsPtr + i);
                // After an outer step, a repeated value sends j back to firstPos.
                if (continueFirst)
                {
                    continueFirst = false;
                    // A firstPos left from an earlier run points lower. The merge then skips those
                    // smaller inner values again.
                    if (prev == cur && firstPos != -1)
                    {
                        j = firstPos;
                        firstPos = -1;
                    }
                }
                prev = cur;
                short inner = *(innerValsPtr + j);
                if (cur == inner)
                {
                    *(resOuter + cardResult) = *(oidsOuter + i);
                    *(resInner + cardResult) = *(oidsInner + j);
                    cardResult++;

                    if (firstPos == -1)
                    {
                        firstPos = j;
                    }
                    // At the last inner row, i steps instead of j so repeated outer values can
                    // still rewind.
                    if (j == innerVals.Count - 1)
                    {
                        i++;
                        continueFirst = true;
                    }
                    else
                    {
                        j++;
                        continueFirst = false;
                    }
                }
                else
                {
                    // cur is below inner, so cur has no more matches. Advance outer and flag the
                    // rewind check.
                    if (cur < inner)
                    {
                        i++;
                        continueFirst = true;
                    }
                    else
                    {
                        j++;
                        continueFirst = false;
                    }
                }
            }

            // Counts are equal because each pair wrote one row to each column.
            outerResultOids.Count = cardResult;
            innerResultOids.Count = cardResult;
        }
#endif

        /// <summary>
        /// Rewinding merge over sbyte values, which order from -128 to 127.
        /// </summary>
#if REPEATED_MEMBER
        static unsafe void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, sbyte* outerValsPtr, sbyte* innerValsPtr)
        {
            long i = 0, j = 0, cardResult = 0;
            // Assigned before first use, since continueFirst is false on entry.
            sbyte prev = 0;
            bool continueFirst = false;
            long firstPos = -1;

            long* oidsOuter = (long*)outerOids.PtrRead;
            long* oidsInner = (long*)innerOids.PtrRead;
            long* resOuter = (long*)outerResultOids.PtrRead;
            long* resInner = (long*)innerResultOids.PtrRead;

            // Leading outer rows holding the sbyte null marker are passed over.
            if (outerVals.AllowNull)
            {
                sbyte nullV = outerVals.NullValue.sbyteValue;
                for (; i < outerVals.Count; i++)
                {
                    if (*(outerValsPtr + i) == nullV) continue;
                    break;
                }
            }
            if (innerVals.AllowNull)
            {
                sbyte nullV = outerVals.NullValue.sbyteValue;
                for (; j < innerVals.Count; j++)
                {
                    if (*(innerValsPtr + j) == nullV) continue;
                    break;
                }
            }

            // Stops when either side is exhausted.
            while (i < outerVals.Count && j < innerVals.Count)
            {
                sbyte cur = *(outerValsPtr + i);
                // Rewind check: a repeated outer value after an outer step returns j to firstPos.
                if (continueFirst)
                {
                    continueFirst = false;
                    if (prev == cur && firstPos != -1)
                    {
                        j = firstPos;
                        firstPos = -1;
                    }
                }
                prev = cur;
                sbyte inner = *(innerValsPtr + j);
                if (cur == inner)
                {
                    *(resOuter + cardResult) = *(oidsOuter + i);
                    *(resInner + cardResult) = *(oidsInner + j);
                    cardResult++;

                    if (firstPos == -1)
                    {
                        firstPos = j;
                    }
                    // At the last inner row, advance the outer side instead of j.
                    if (j == innerVals.Count - 1)
                    {
                        i++;
                        continueFirst = true;
                    }
                    else
                    {
                        j++;
                        continueFirst = false;
                    }
                }
                else
                {
                    // Inner has moved past cur, so advance outer and allow the rewind check.
                    if (cur < inner)
                    {
                        i++;
                        continueFirst = true;
                    }
                    else
                    {
                        j++;
                        continueFirst = false;
                    }
                }
            }

            // Result Counts equal the number of pairs written.
            outerResultOids.Count = cardResult;
            innerResultOids.Count = cardResult;
        }
#endif

        /// <summary>
        /// Rewinding merge over byte values, which order from 0 to 255.
        /// </summary>
#if REPEATED_MEMBER
        static unsafe void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, byte* outerValsPtr, byte* innerValsPtr)
        {
            long i = 0, j = 0, cardResult = 0;
            // Assigned before first use, since continueFirst is false on entry.
            byte prev = 0;
            bool continueFirst = false;
            long firstPos = -1;

            long* oidsOuter = (long*)outerOids.PtrRead;
            long* oidsInner = (long*)innerOids.PtrRead;
            long* resOuter = (long*)outerResultOids.PtrRead;
            long* resInner = (long*)innerResultOids.PtrRead;

            // Leading outer rows equal to the byte null marker are passed over.
            if (outerVals.AllowNull)
            {
                byte nullV = outerVals.NullValue.byteValue;
                for (; i < outerVals.Count; i++)
                {
                    if (*(outerValsPtr + i) == nullV) continue;
                    break;
                }
            }
            if (innerVals.AllowNull)
            {
                byte nullV = outerVals.NullValue.byteValue;
                for (; j < innerVals.Count; j++)
                {
                    if (*(innerValsPtr + j) == nullV) continue;
                    break;
                }
            }

            // Stops when either side runs out.
            while (i < outerVals.Count && j < innerVals.Count)
            {
                byte cur = *(outerValsPtr + i);
                // A repeated outer value after an outer step rewinds j to firstPos.
                if (continueFirst)
                {
                    continueFirst = false;
                    if (prev == cur && firstPos != -1)
                    {
                        j = firstPos;
                        firstPos = -1;
                    }
                }
                prev = cur;
                byte inner = *(innerValsPtr + j);
                if (cur == inner)
                {
                    *(resOuter + cardResult) = *(oidsOuter + i);
                    *(resInner + cardResult) = *(oidsInner + j);
                    cardResult++;

                    if (firstPos == -1)
                    {
                        firstPos = j;
                    }
                    // At the last inner row, advance i instead of j.
                    if (j == innerVals.Count - 1)
                    {
                        i++;
                        continueFirst = true;
                    }
                    else
                    {
                        j++;
                        continueFirst = false;
                    }
                }
                else
                {
                    // Inner is above cur, so step outer and enable the rewind check.
                    if (cur < inner)
                    {
                        i++;
                        continueFirst = true;
                    }
                    else
                    {
                        j++;
                        continueFirst = false;
                    }
                }
            }

            // Both result Counts equal cardResult.
            outerResultOids.Count = cardResult;
            innerResultOids.Count = cardResult;
        }
#endif

        /// <summary>
        /// Rewinding merge over char values. They are read as ushort, the same 16 bits, and
        /// compared by UTF-16 code unit, not by culture.
        /// </summary>
#if REPEATED_MEMBER
        static unsafe void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, char* outerValsPtr, char* innerValsPtr)
        {
            long i = 0, j = 0, cardResult = 0;
            // Assigned before first use, since continueFirst is false on entry.
            char prev = '\0';
            bool continueFirst = false;
            long firstPos = -1;

            long* oidsOuter = (long*)outerOids.PtrRead;
            long* oidsInner = (long*)innerOids.PtrRead;
            long* resOuter = (long*)outerResultOids.PtrRead;
            long* resInner = (long*)innerResultOids.PtrRead;

            // Leading outer rows equal to the char null marker are passed over.
            if (outerVals.AllowNull)
            {
                char nullV = outerVals.NullValue.charValue;
                for (; i < outerVals.Count; i++)
                {
                    // The ushort read yields the same code unit as a char read, and the comparison
                    // promotes both sides to int.
                    if (*(ushort*)(outerValsPtr + i) == nullV) continue;
                    break;
                }
            }
            if (innerVals.AllowNull)
            {
                char nullV = outerVals.NullValue.charValue;
                for (; j < innerVals.Count; j++)
                {
                    if (*(ushort*)(innerValsPtr + j) == nullV) continue;
                    break;
                }
            }

            // Stops when either side is exhausted.
            while (i < outerVals.Count && j < innerVals.Count)
            {
                // Code-unit order: 'B' (66) sorts before 'a' (97).
                char cur = (char)*(ushort*)(outerValsPtr + i);
                // After an outer step, a repeated code unit rewinds j to firstPos.
                if (continueFirst)
                {
                    continueFirst = false;
                    if (prev == cur && firstPos != -1)
                    {
                        j = firstPos;
                        firstPos = -1;
                    }
                }
                prev = cur;
                char inner = (char)*(ushort*)(innerValsPtr + j);
                if (cur == inner)
                {
                    *(resOuter + cardResult) = *(oidsOuter + i);
                    *(resInner + cardResult) = *(oidsInner + j);
                    cardResult++;

                    if (firstPos == -1)
                    {
                        firstPos = j;
                    }
                    // At the last inner row, advance i instead of j.
                    if (j == innerVals.Count - 1)
                    {
                        i++;
                        continueFirst = true;
                    }
                    else
                    {
                        j++;
                        continueFirst = false;
                    }
                }
                else
                {
                    // Inner is above cur, so step outer and allow the rewind check.
                    if (cur < inner)
                    {
                        i++;
                        continueFirst = true;
                    }
                    else
                    {
                        j++;
                        continueFirst = false;
                    }
                }
            }

            // Both result Counts equal cardResult.
            outerResultOids.Count = cardResult;
            innerResultOids.Count = cardResult;
        }
#endif

        /// <summary>
        /// Rewinding merge over double values. NaN compares neither equal nor less, so a NaN outer
        /// value always takes the j++ branch. 0.0 and -0.0 compare equal and pair with each other.
        /// </summary>
#if REPEATED_MEMBER
        static unsafe void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, double* outerValsPtr, double* innerValsPtr)
        {
            long i = 0, j = 0, cardResult = 0;
            // Assigned before first use, since continueFirst is false on entry.
            double prev = 0;
            bool continueFirst = false;
            long firstPos = -1;

            long* oidsOuter = (long*)outerOids.PtrRead;
            long* oidsInner = (long*)innerOids.PtrRead;
            long* resOuter = (long*)outerResultOids.PtrRead;
            long* resInner = (long*)innerResultOids.PtrRead;

            // Leading outer rows equal to the double null marker are passed over.
            if (outerVals.AllowNull)
            {
                double nullV = outerVals.NullValue.doubleValue;
                for (; i < outerVals.Count; i++)
                {
                    if (*(outerValsPtr + i) == nullV) continue;
                    break;
                }
            }
            if (innerVals.AllowNull)
            {
                double nullV = outerVals.NullValue.doubleValue;
                for (; j < innerVals.Count; j++)
                {
                    if (*(innerValsPtr + j) == nullV) continue;
                    break;
                }
            }

            // Stops when either side is exhausted.
            while (i < outerVals.Count && j < innerVals.Count)
            {
                double cur = *(outerValsPtr + i);
                // The rewind test also uses ==, so two NaN outer rows never count as a repeated
                // value.
                if (continueFirst)
                {
                    continueFirst = false;
                    if (prev == cur && firstPos != -1)
                    {
                        j = firstPos;
                        firstPos = -1;
                    }
                }
                prev = cur;

                double inner = *(innerValsPtr + j);
                // Equality is exact bit-level value equality apart from signed zero, so 0.1 + 0.2
                // does not match 0.3.
                if (cur == inner)
                {
                    *(resOuter + cardResult) = *(oidsOuter + i);
                    *(resInner + cardResult) = *(oidsInner + j);
                    cardResult++;

                    if (firstPos == -1)
                    {
                        firstPos = j;
                    }
                    // At the last inner row, advance i instead of j.
                    if (j == innerVals.Count - 1)
                    {
                        i++;
                        continueFirst = true;
                    }
                    else
                    {
                        j++;
                        continueFirst = false;
                    }
                }
                else
                {
                    // Inner is above cur, so step outer and allow the rewind check.
                    if (cur < inner)
                    {
                        i++;
                        continueFirst = true;
                    }
                    else
                    {
                        j++;
                        continueFirst = false;
                    }
                }
            }

            // Both result Counts equal cardResult.
            outerResultOids.Count = cardResult;
            innerResultOids.Count = cardResult;
        }
#endif

        /// <summary>
        /// Rewinding merge over float values. NaN never matches or orders below anything, and 0.0f
        /// and -0.0f compare equal.
        /// </summary>
#if REPEATED_MEMBER
        static unsafe void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, float* outerValsPtr, float* innerValsPtr)
        {
            long i = 0, j = 0, cardResult = 0;
            // Assigned before first use, since continueFirst is false on entry.
            float prev = 0;
            bool continueFirst = false;
            long firstPos = -1;

            long* oidsOuter = (long*)outerOids.PtrRead;
            long* oidsInner = (long*)innerOids.PtrRead;
            long* resOuter = (long*)outerResultOids.PtrRead;
            long* resInner = (long*)innerResultOids.PtrRead;

            // Leading outer rows equal to the float null marker are passed over.
            if (outerVals.AllowNull)
            {
                float nullV = outerVals.NullValue.floatValue;
                for (; i < outerVals.Count; i++)
                {
                    if (*(outerValsPtr + i) == nullV) continue;
                    break;
                }
            }
            if (innerVals.AllowNull)
            {
                float nullV = outerVals.NullValue.floatValue;
                for (; j < innerVals.Count; j++)
                {
                    if (*(innerValsPtr + j) == nullV) continue;
                    break;
                }
            }

            // Stops when either side is exhausted.
            while (i < outerVals.Count && j < innerVals.Count)
            {
                float cur = *(outerValsPtr + i);
                // A repeated outer value after an outer step rewinds j to firstPos.
                if (continueFirst)
                {
                    continueFirst = false;
                    if (prev == cur && firstPos != -1)
                    {
                        j = firstPos;
                        firstPos = -1;
                    }
                }
                prev = cur;
                float inner = *(innerValsPtr + j);
                if (cur == inner)
                {
                    *(resOuter + cardResult) = *(oidsOuter + i);
                    *(resInner + cardResult) = *(oidsInner + j);
                    cardResult++;

                    if (firstPos == -1)
                    {
                        firstPos = j;
                    }
                    // At the last inner row, advance i instead of j.
                    if (j == innerVals.Count - 1)
                    {
                        i++;
                        continueFirst = true;
                    }
                    else
                    {
                        j++;
                        continueFirst = false;
                    }
                }
                else
                {
                    // Inner is above cur, so step outer and enable the rewind check.
                    if (cur < inner)
                    {
                        i++;
                        continueFirst = true;
                    }
                    else
                    {
                        j++;
                        continueFirst = false;
                    }
                }
            }

            // Both result Counts equal cardResult.
            outerResultOids.Count = cardResult;
            innerResultOids.Count = cardResult;
        }
#endif

        /// <summary>
        /// Rewinding merge over decimal values. decimal == ignores scale, so 1.0m and 1.00m match
        /// each other.
        /// </summary>
#if REPEATED_MEMBER
        static unsafe void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, decimal* outerValsPtr, decimal* innerValsPtr)
        {
            long i = 0, j = 0, cardResult = 0;
            // Assigned before first use, since continueFirst is false on entry.
            decimal prev = decimal.Zero;
            bool continueFirst = false;
            long firstPos = -1;

            long* oidsOuter = (long*)outerOids.PtrRead;
            long* oidsInner = (long*)innerOids.PtrRead;
            long* resOuter = (long*)outerResultOids.PtrRead;
            long* resInner = (long*)innerResultOids.PtrRead;

            // Leading outer rows equal to the decimal null marker are passed over. That test also
            // ignores scale.
            if (outerVals.AllowNull)
            {
                decimal nullV = outerVals.NullValue.decimalValue;
                for (; i < outerVals.Count; i++)
                {
                    if (*(outerValsPtr + i) == nullV) continue;
                    break;
                }
            }
            if (innerVals.AllowNull)
            {
                decimal nullV = outerVals.NullValue.decimalValue;
                for (; j < innerVals.Count; j++)
                {
                    if (*(innerValsPtr + j) == nullV) continue;
                    break;
                }
            }

            // Stops when either side is exhausted.
            while (i < outerVals.Count && j < innerVals.Count)
            {
                decimal cur = *(outerValsPtr + i);
                // A repeated value means numerically equal, so 2.0m followed by 2.00m also
                // triggers the rewind.
                if (continueFirst)
                {
                    continueFirst = false;
                    if (prev == cur && firstPos != -1)
                    {
                        j = firstPos;
                        firstPos = -1;
                    }
                }
                prev = cur;

                decimal inner = *(innerValsPtr + j);
                // Equality here is numeric, not representational.
                if (cur == inner)
                {
                    *(resOuter + cardResult) = *(oidsOuter + i);
                    *(resInner + cardResult) = *(oidsInner + j);
                    cardResult++;

                    if (firstPos == -1)
                    {
                        firstPos = j;
                    }
                    // At the last inner row, advance i instead of j.
                    if (j == innerVals.Count - 1)
                    {
                        i++;
                        continueFirst = true;
                    }
                    else
                    {
                        j++;
                        continueFirst = false;
                    }
                }
                else
                {
                    // Inner is above cur, so step outer and enable the rewind check.
                    if (cur < inner)
                    {
                        i++;
                        continueFirst = true;
                    }
                    else
                    {
                        j++;
                        continueFirst = false;
                    }
                }
            }

            // Both result Counts equal cardResult.
            outerResultOids.Count = cardResult;
            innerResultOids.Count = cardResult;
        }
#endif
        
        /// <summary>
        /// Composite-key version of the rewinding merge. Keys compare column by column, and the
        /// first differing column decides the order. Both MultiColumns must have the same column
        /// types in the same order, because types are taken from the outer side only and also used
        /// to read inner pointers.
        /// </summary>
#if REPEATED_MEMBER
        static unsafe void InnerJoin(MultiColumn outerVals, MultiColumn innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids)
        {
            long i = 0, j = 0, cardResult = 0;
            bool continueFirst = false;
            long firstPos = -1;

            // The inner MultiColumn must have at least this many columns, since every loop indexes
            // inner Columns by k up to colCount.
            int colCount = outerVals.Columns.Length;
            // prevVals is assigned before its first comparison, because continueFirst starts
            // false.
            any[] prevVals = new any[colCount];

            // For each key column this picks the type the raw bytes are read as.
            Type[] types = new Type[colCount];
            for (int k = 0; k < colCount; k++)
            {
                Type t = outerVals.Columns[k].DisplayType;
                // bool, DateTime and Guid are compared through their storage Type. Every other
                // column uses its DisplayType, which for strings means comparing decoded text.
                types[k] = t == typeof(bool) || t == typeof(DateTime) || t == typeof(Guid) ? outerVals.Columns[k].Type : t;
            }

            // Raw column pointers, cast per column to the type in types[k] when read.
            byte*[] allPtrOuter = new byte*[colCount];
            byte*[] allPtrInner = new byte*[colCount];

            long* oidsOuter = (long*)outerOids.PtrRead;
            long* oidsInner = (long*)innerOids.PtrRead;
            long* resOuter = (long*)outerResultOids.PtrRead;
            long* resInner = (long*)innerResultOids.PtrRead;
            // PtrRead is taken once per column. Both MultiColumns were opened for reading by the
            // caller.
            for (int k = 0; k < colCount; k++)
            {
                allPtrOuter[k] = outerVals.Columns[k].PtrRead;
                allPtrInner[k] = innerVals.Columns[k].PtrRead;
            }

            // No destination is passed, so SkipNull only returns a start index and writes nothing.
            i = SkipNull(outerVals, types, allPtrOuter, null, null);
            // The inner side uses its own nullable columns and null markers.
            j = SkipNull(innerVals, types, allPtrInner, null, null);

            // Stops when either side is exhausted. Unpaired outer rows produce nothing.
            while (i < outerVals.Count && j < innerVals.Count)
            {
                // A fresh array for every row matters: prevVals keeps a reference to it, and
                // reusing one array would make prevVals always equal cur.
                any[] cur = new any[colCount];
                for (int k = 0; k < colCount; k++)
                {
                    // A column whose type matches none of these branches is never loaded, so it
                    // stays default in cur.
                    if (types[k] == typeof(long))
                    {
                        cur[k].longValue = *((long*)allPtrOuter[k] + i);
                        continue;
                    }
                    if (types[k] == typeof(int))
                    {
                        cur[k].intValue = *((int*)allPtrOuter[k] + i);
                        continue;
                    }
                    if (types[k] == typeof(short))
                    {
                        cur[k].shortValue = *((short*)allPtrOuter[k] + i);
                        continue;
                    }
                    if (types[k] == typeof(sbyte))
                    {
                        cur[k].sbyteValue = *((sbyte*)allPtrOuter[k] + i);
                        continue;
                    }
                    if (types[k] == typeof(byte))
                    {
                        cur[k].byteValue = *((byte*)allPtrOuter[k] + i);
                        continue;
                    }
                    // Read as ushort, then cast, which gives the same UTF-16 code unit.
                    if (types[k] == typeof(char))
                    {
                        cur[k].charValue = (char)*((ushort*)allPtrOuter[k] + i);
                        continue;
                    }
                    if (types[k] == typeof(double))
                    {
                        cur[k].doubleValue = *((double*)allPtrOuter[k] + i);
                        continue;
                    }
                    if (types[k] == typeof(float))
                    {
                        cur[k].floatValue = *((float*)allPtrOuter[k] + i);
                        continue;
                    }
                    // Decimal keys compare numerically, so scale differences do not separate keys.
                    if (types[k] == typeof(decimal))
                    {
                        cur[k].decimalValue = *((decimal*)allPtrOuter[k] + i);
                        continue;
                    }
                    // String key columns store a long handle per row. Only the handle is loaded
                    // here, and the text is read from Source when compared.
                    if (types[k] == typeof(string))
                    {
                        cur[k].longValue = *((long*)allPtrOuter[k] + i);
                        continue;
                    }
                }
                // After an outer step, the whole key must equal the previous outer key before j is
                // rewound.
                if (continueFirst)
                {
                    continueFirst = false;
                    // Without a recorded run there is nothing to rewind to, so the key comparison
                    // is skipped.
                    if (firstPos != -1)
                    {
                        // Stays true unless some column differs. A column of unmatched type is
                        // skipped, so it never makes keys differ.
                        bool areEqual = true;
                        for (int k = 0; k < colCount; k++)
                        {
                            if (types[k] == typeof(long))
                            {
                                if (cur[k].longValue != prevVals[k].longValue)
                                {
                                    areEqual = false;
                                    break;
                                }
                                continue;
                            }
                            if (types[k] == typeof(int))
                            {
                                if (cur[k].intValue != prevVals[k].intValue)
                                {
                                    areEqual = false;
                                    break;
                                }
                                continue;
                            }
                            if (types[k] == typeof(short))
                            {
                                if (cur[k].shortValue != prevVals[k].shortValue)
                                {
                                    areEqual = false;
                                    break;
                                }
                                continue;
                            }
                            if (types[k] == typeof(sbyte))
                            {
                                if (cur[k].sbyteValue != prevVals[k].sbyteValue)
                                {
                                    areEqual = false;
                                    break;
                                }
                                continue;
                            }
                            if (types[k] == typeof(byte))
                            {
                                if (cur[k].byteValue != prevVals[k].byteValue)
                                {
                                    areEqual = false;
                                    break;
                                }
                                continue;
                            }
                            if (types[k] == typeof(char))
                            {
                                if (cur[k].charValue != prevVals[k].charValue)
                                {
                                    areEqual = false;
                                    break;
                                }
                                continue;
                            }
                            if (types[k] == typeof(double))
                            {
                                if (cur[k].doubleValue != prevVals[k].doubleValue)
                                {
                                    areEqual = false;
                                    break;
                                }
                                continue;
                            }
                            if (types[k] == typeof(float))
                            {
                                if (cur[k].floatValue != prevVals[k].floatValue)
                                {
                                    areEqual = false;
                                    break;
                                }
                                continue;
                            }
                            if (types[k] == typeof(decimal))
                            {
                                if (cur[k].decimalValue != prevVals[k].decimalValue)
                                {
                                    areEqual = false;
                                    break;
                                }
                                continue;
                            }
                            // String columns compare by text, because different handles may still
                            // decode to equal strings.
                            if (types[k] == typeof(string))
                            {
                                string left, right;
                                // Both strings come from the outer column's Source, since both
                                // rows are outer rows.
                                left = outerVals.Columns[k].Source.Read(cur[k].longValue, out left);
                                right = outerVals.Columns[k].Source.Read(prevVals[k].longValue, out right);
                                if (left != right)
                                {
                                    areEqual = false;
                                    break;
                                }
                                continue;
                            }
                        }
                        // Only a fully equal key rewinds. firstPos is then cleared until the next
                        // match.
                        if (areEqual)
                        {
                            j = firstPos;
                            firstPos = -1;
                        }
                    }
                }
                // Keeps this row's key for the next rewind test.
                prevVals = cur;
                // cmp ends as 0 for equal keys, -1 when outer is lower, and 1 when outer is
                // higher. For string columns it is whatever string.Compare returned.
                int cmp = 0;
                // Columns are compared in order, and the first unequal one breaks out with the
                // result.
                for (int k = 0; k < colCount; k++)
                {
                    if (types[k] == typeof(long))
                    {
                        long innerLong = *((long*)allPtrInner[k] + j);
                        long curVal = cur[k].longValue;
                        // An equal column defers to the next one, so [1,5] vs [1,7] is decided by
                        // the second column.
                        if (curVal == innerLong) continue;
                        if (curVal > innerLong)
                        {
                            cmp = 1;
                            break;
                        }
                        cmp = -1;
                        break;
                    }
                    if (types[k] == typeof(int))
                    {
                        int innerInt = *((int*)allPtrInner[k] + j);
                        int curVal = cur[k].intValue;
                        if (curVal == innerInt) continue;
                        if (curVal > innerInt)
                        {
                            cmp = 1;
                            break;
                        }
                        cmp = -1;
                        break;
                    }
                    if (types[k] == typeof(short))
                    {
                        short innerShort = *((short*)allPtrInner[k] + j);
                        short curVal = cur[k].shortValue;
                        if (curVal == innerShort) continue;
                        if (curVal > innerShort)
                        {
                            cmp = 1;
                            break;
                        }
                        cmp = -1;
                        break;
                    }
                    if (types[k] == typeof(sbyte))
                    {
                        sbyte innerSbyte = *((sbyte*)allPtrInner[k] + j);
                        sbyte curVal = cur[k].sbyteValue;
                        if (curVal == innerSbyte) continue;
                        if (curVal > innerSbyte)
                        {
                            cmp = 1;
                            break;
                        }
                        cmp = -1;
                        break;
                    }
                    if (types[k] == typeof(byte))
                    {
                        byte innerByte = *((byte*)allPtrInner[k] + j);
                        byte curVal = cur[k].byteValue;
                        if (curVal == innerByte) continue;
                        if (curVal > innerByte)
                        {
                            cmp = 1;
                            break;
                        }
                        cmp = -1;
                        break;
                    }
                    if (types[k] == typeof(char))
                    {
                        char innerChar = (char)*((ushort*)allPtrInner[k] + j);
                        char curVal = cur[k].charValue;
                        if (curVal == innerChar) continue;
                        if (curVal > innerChar)
                        {
                            cmp = 1;
                            break;
                        }
                        cmp = -1;
                        break;
                    }
                    if (types[k] == typeof(double))
                    {
                        double innerDouble = *((double*)allPtrInner[k] + j);
                        double curVal = cur[k].doubleValue;
                        if (curVal == innerDouble) continue;
                        if (curVal > innerDouble)
                        {
                            cmp = 1;
                            break;
                        }
                        cmp = -1;
                        break;
                    }
                    if (types[k] == typeof(float))
                    {
                        float innerFloat = *((float*)allPtrInner[k] + j);
                        float curVal = cur[k].floatValue;
                        if (curVal == innerFloat) continue;
                        if (curVal > innerFloat)
                        {
                            cmp = 1;
                            break;
                        }
                        cmp = -1;
                        break;
                    }
                    if (types[k] == typeof(decimal))
                    {
                        decimal innerDecimal = *((decimal*)allPtrInner[k] + j);
                        decimal curVal = cur[k].decimalValue;
                        if (curVal == innerDecimal) continue;
                        if (curVal > innerDecimal)
                        {
                            cmp = 1;
                            break;
                        }
                        cmp = -1;
                        break;
                    }
                    // Strings are decoded from each side's own Source and ordered by
                    // string.Compare. That culture-sensitive order must agree with the order the
                    // indexes were sorted in.
                    if (types[k] == typeof(string))
                    {
                        string outerStr, innerStr;
                        // The outer string comes from the cached handle in cur. The inner string
                        // is read at j directly.
                        outerStr = outerVals.Columns[k].Source.Read(cur[k].longValue, out outerStr);
                        innerStr = innerVals.Columns[k].Source.Read(*((long*)allPtrInner[k] + j), out innerStr);
                        // A nonzero result ends the comparison, and zero moves on to the next
                        // column.
                        cmp = string.Compare(outerStr, innerStr);
                        if (cmp != 0) break;
                    }
                }

                // cmp is 0 when every compared column was equal.
                if (cmp == 0)
                {
                    // if equal push results and move inner sequence
                    *(resOuter + cardResult) = *(oidsOuter + i);
                    *(resInner + cardResult) = *(oidsInner + j);
                    cardResult++;
                    // The first inner match of a run is kept for the rewind of repeated outer
                    // keys.
                    if (firstPos == -1)
                    {
                        firstPos = j;
                    }
                    // At the last inner row, i advances instead of j so that repeated outer keys
                    // can still rewind.
                    if (j == innerVals.Count - 1)
                    {
                        i++;
                        continueFirst = true;
                    }
                    else
                    {
                        j++;
                        continueFirst = false;
                    }
                }
                else if (cmp < 0)
                {
                    // skip and move outer sequence
                    i++;
                    continueFirst = true;
                }
                else
                {
                    // skip and move inner sequence
                    j++;
                    continueFirst = false;
                }
            }

            // Both result Counts equal the number of pairs written.
            outerResultOids.Count = cardResult;
            innerResultOids.Count = cardResult;
        }
#endif

#if REPEATED_MEMBER
        static unsafe void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids)
        {
            // A null outerVals returns without writing any result rows.
            if (outerVals == null) return;

            // String columns are detected by DisplayType first and take the chunked merge. The
            // 100000-element buffers must be at least ChunkSize.
            if (outerVals.DisplayType == typeof(string))
            {
                // One chunk of decoded strings per side, allocated for this call only.
                OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids, new string[100000], new string[100000]);
                return;
            }
            // Other types use the pointer merge. The outer column's Type decides the pointer type
            // for both columns.
            if (outerVals.Type == typeof(long))
            {
                OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids, (long*)outerVals.PtrRead, (long*)innerVals.PtrRead);
                return;
            }
            if (outerVals.Type == typeof(int))
            {
                OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids, (int*)outerVals.PtrRead, (int*)innerVals.PtrRead);
                return;
            }
            if (outerVals.Type == typeof(short))
            {
                OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids, (short*)outerVals.PtrRead, (short*)innerVals.PtrRead);
                return;
            }
            if (outerVals.Type == typeof(sbyte))
            {
                OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids, (sbyte*)outerVals.PtrRead, (sbyte*)innerVals.PtrRead);
                return;
            }
            if (outerVals.Type == typeof(byte))
            {
                OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids, (byte*)outerVals.PtrRead, (byte*)innerVals.PtrRead);
                return;
            }
            if (outerVals.Type == typeof(char))
            {
                OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids, (char*)outerVals.PtrRead, (char*)innerVals.PtrRead);
                return;
            }
            if (outerVals.Type == typeof(double))
            {
                OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids, (double*)outerVals.PtrRead, (double*)innerVals.PtrRead);
                return;
            }
            if (outerVals.Type == typeof(float))
            {
                OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids, (float*)outerVals.PtrRead, (float*)innerVals.PtrRead);
                return;
            }
            // Any other Type leaves the result untouched.
            if (outerVals.Type == typeof(decimal))
            {
                OuterJoin(outerVals, innerVals, outerOids, innerOids, innerResultOids, (decimal*)outerVals.PtrRead, (decimal*)innerVals.PtrRead);
            }
        }
#endif

        /// <summary>
        /// Outer join over sorted long columns. Every outer row gets exactly one write at
        /// resInner[its oid], either an inner oid or -1. j never moves on a match, so a run of
        /// equal outer values all take the inner row j stands on, which is the first of the inner
        /// run. Example: outer [1,2,2,5] and inner [2,2,4] give -1, inner oid at 0, inner oid at 0,
        /// -1.
        /// </summary>
#if REPEATED_MEMBER
        static unsafe void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, long* outerValsPtr, long* innerValsPtr)
        {
            long i = 0, j = 0;

            // Oids turn sorted positions back into row ids: outer oids address the result, and
            // inner oids are its values.
            long* oidsOuter = (long*)outerOids.PtrRead;
            long* oidsInner = (long*)innerOids.PtrRead;
            // Writes land at resInner + outer oid, so every outer oid must be below
            // outerVals.Count, the Count set at the end.
            long* resInner = (long*)innerResultOids.PtrRead;

            // indexed columns are sorted with nulls placed in the beginning. So find first non-null.
            if (outerVals.AllowNull)
            {
                long nullV;
                while (i < outerVals.Count)
                {
                    nullV = outerVals.NullValue.longValue;
                    // Null outer rows never match. Each one gets -1 before i moves past it, so no
                    // outer row is left unwritten.
                    if (*(outerValsPtr + i) != nullV) break;
                    *(resInner + (*(oidsOuter + i++))) = -1;
                }
            }

            if (innerVals.AllowNull)
            {
                long nullV;
                for (; j < innerVals.Count; j++)
                {
                    nullV = outerVals.NullValue.longValue;
                    if (*(innerValsPtr + j) == nullV) continue;
                    break;
                }
            }

            // Stops when either side runs out. The loop after it fills the outer rows left over.
            while (i < outerVals.Count && j < innerVals.Count)
            {
                long cur = *(outerValsPtr + i);
                long inner = *(innerValsPtr + j);
                // On a match only i advances. The next outer row is compared with the same inner
                // row, which keeps duplicates in outer paired.
                if (cur == inner)
                {
                    *(resInner + (*(oidsOuter + i++))) = *(oidsInner + j);
                    continue;
                }
                // No inner row at or after j can equal cur, so this outer row gets -1.
                if (cur < inner)
                {
                    *(resInner + (*(oidsOuter + i++))) = -1;
                    continue;

                }
                // The inner value is below cur and cannot match any later outer row, so j
                // advances.
                j++;
            }
            // Once inner is exhausted, every remaining outer row has no partner.
            while (i < outerVals.Count)
            {
                *(resInner + (*(oidsOuter + i++))) = -1;
            }
            // Every outer row has been written once, so Count is the outer row count.
            innerResultOids.Count = outerVals.Count;
        }
#endif

        /// <summary>
        /// Outer join over int values: each outer row gets the first inner oid of its matching run,
        /// or -1.
        /// </summary>
#if REPEATED_MEMBER
        static unsafe void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, int* outerValsPtr, int* innerValsPtr)
        {
            long i = 0, j = 0;

            long* oidsOuter = (long*)outerOids.PtrRead;
            long* oidsInner = (long*)innerOids.PtrRead;
            long* resInner = (long*)innerResultOids.PtrRead;

            if (outerVals.AllowNull)
            {
                int nullV;
                while (i < outerVals.Count)
                {
                    nullV = outerVals.NullValue.intValue;
                    // Leading null outer rows each get -1 as they are passed.
                    if (*(outerValsPtr + i) != nullV) break;
                    *(resInner + (*(oidsOuter + i++))) = -1;
                }
            }
            if (innerVals.AllowNull)
            {
                int nullV;
                for (; j < innerVals.Count; j++)
                {
                    nullV = outerVals.NullValue.intValue;
                    if (*(innerValsPtr + j) == nullV) continue;
                    break;
                }
            }

            while (i < outerVals.Count && j < innerVals.Count)
            {
                int cur = *(outerValsPtr + i);
                int inner = *(innerValsPtr + j);
                // A match advances only i, so repeated outer values reuse inner row j.
                if (cur == inner)
                {
                    *(resInner + (*(oidsOuter + i++))) = *(oidsInner + j);
                    continue;
                }
                // Inner is above cur, so there is no match: write -1.
                if (cur < inner)
                {
                    *(resInner + (*(oidsOuter + i++))) = -1;
                    continue;

                }
                j++;
            }
            // Outer rows left after inner runs out get -1.
            while (i < outerVals.Count)
            {
                *(resInner + (*(oidsOuter + i++))) = -1;
            }
            // One write per outer row gives Count = outer row count.
            innerResultOids.Count = outerVals.Count;
        }
#endif

        /// <summary>
        /// Outer join over short values: each outer row gets the matched inner oid or -1, written
        /// at its own oid.
        /// </summary>
#if REPEATED_MEMBER
        static unsafe void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, short* outerValsPtr, short* innerValsPtr)
        {
            long i = 0, j = 0;

            long* oidsOuter = (long*)outerOids.PtrRead;
            long* oidsInner = (long*)innerOids.PtrRead;
            long* resInner = (long*)innerResultOids.PtrRead;

            if (outerVals.AllowNull)
            {
                short nullV;
                while (i < outerVals.Count)
                {
                    nullV = outerVals.NullValue.shortValue;
                    // Leading null outer rows get -1.
                    if (*(outerValsPtr + i) != nullV) break;
                    *(resInner + (*(oidsOuter + i++))) = -1;
                }
            }
            if (innerVals.AllowNull)
            {
                short nullV;
                for (; j < innerVals.Count; j++)
                {
                    nullV = outerVals.NullValue.shortValue;
                    if (*(innerValsPtr + j) == nullV) continue;
                    break;
                }
            }

            while (i < outerVals.Count && j < innerVals.Count)
            {
                short cur = *(outerValsPtr + i);
                short inner = *(innerValsPtr + j);
                // On a match only i advances, so equal outer rows share inner row j.
                if (cur == inner)
                {
                    *(resInner + (*(oidsOuter + i++))) = *(oidsInner + j);
                    continue;
                }
                // No match is possible for cur, so write -1.
                if (cur < inner)
                {
                    *(resInner + (*(oidsOuter + i++))) = -1;
                    continue;

                }
                j++;
            }
            // Unpaired outer rows after inner is exhausted get -1.
            while (i < outerVals.Count)
            {
                *(resInner + (*(oidsOuter + i++))) = -1;
            }
            // Count is the outer row count, since every outer row was written once.
            innerResultOids.Count = outerVals.Count;
        }
#endif

        /// <summary>
        /// Outer join over sbyte values, with signed order -128..127.
        /// </summary>
#if REPEATED_MEMBER
        static unsafe void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, sbyte* outerValsPtr, sbyte* innerValsPtr)
        {
            long i = 0, j = 0;

            long* oidsOuter = (long*)outerOids.PtrRead;
            long* oidsInner = (long*)innerOids.PtrRead;
            long* resInner = (long*)innerResultOids.PtrRead;

            if (outerVals.AllowNull)
            {
                sbyte nullV;
                while (i < outerVals.Count)
                {
                    nullV = outerVals.NullValue.sbyteValue;
                    // Leading null outer rows get -1.
                    if (*(outerValsPtr + i) != nullV) break;
                    *(resInner + (*(oidsOuter + i++))) = -1;
                }
            }
            if (innerVals.AllowNull)
            {
                sbyte nullV;
                for (; j < innerVals.Count; j++)
                {
                    nullV = outerVals.NullValue.sbyteValue;
                    if (*(innerValsPtr + j) == nullV) continue;
                    break;
                }
            }

            while (i < outerVals.Count && j < innerVals.Count)
            {
                sbyte cur = *(outerValsPtr + i);
                sbyte inner = *(innerValsPtr + j);
                // A match advances only i.
                if (cur == inner)
                {
                    *(resInner + (*(oidsOuter + i++))) = *(oidsInner + j);
                    continue;
                }
                // Inner is above cur, so write -1 for this outer row.
                if (cur < inner)
                {
                    *(resInner + (*(oidsOuter + i++))) = -1;
                    continue;

                }
                j++;
            }
            // Outer rows left after inner runs out get -1.
            while (i < outerVals.Count)
            {
                *(resInner + (*(oidsOuter + i++))) = -1;
            }
            // Every outer row was written once.
            innerResultOids.Count = outerVals.Count;
        }
#endif

        /// <summary>
        /// Outer join over byte values, with unsigned order 0..255.
        /// </summary>
#if REPEATED_MEMBER
        static unsafe void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, byte* outerValsPtr, byte* innerValsPtr)
        {
            long i = 0, j = 0;

            long* oidsOuter = (long*)outerOids.PtrRead;
            long* oidsInner = (long*)innerOids.PtrRead;
            long* resInner = (long*)innerResultOids.PtrRead;

            if (outerVals.AllowNull)
            {
                byte nullV;
                while (i < outerVals.Count)
                {
                    nullV = outerVals.NullValue.byteValue;
                    // Leading null outer rows get -1.
                    if (*(outerValsPtr + i) != nullV) break;
                    *(resInner + (*(oidsOuter + i++))) = -1;
                }
            }
            if (innerVals.AllowNull)
            {
                byte nullV;
                for (; j < innerVals.Count; j++)
                {
                    nullV = outerVals.NullValue.byteValue;
                    if (*(innerValsPtr + j) == nullV) continue;
                    break;
                }
            }

            while (i < outerVals.Count && j < innerVals.Count)
            {
                byte cur = *(outerValsPtr + i);
                byte inner = *(innerValsPtr + j);
                // A match advances only i.
                if (cur == inner)
                {
                    *(resInner + (*(oidsOuter + i++))) = *(oidsInner + j);
                    continue;
                }
                // Inner is above cur, so write -1.
                if (cur < inner)
                {
                    *(resInner + (*(oidsOuter + i++))) = -1;
                    continue;

                }
                j++;
            }
            // Outer rows left after inner runs out get -1.
            while (i < outerVals.Count)
            {
                *(resInner + (*(oidsOuter + i++))) = -1;
            }
            // Every outer row was written once.
            innerResultOids.Count = outerVals.Count;
        }
#endif

        /// <summary>
        /// Outer join over char values, compared by UTF-16 code unit.
        /// </summary>
#if REPEATED_MEMBER
        static unsafe void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, char* outerValsPtr, char* innerValsPtr)
        {
            long i = 0, j = 0;

            long* oidsOuter = (long*)outerOids.PtrRead;
            long* oidsInner = (long*)innerOids.PtrRead;
            long* resInner = (long*)innerResultOids.PtrRead;

            if (outerVals.AllowNull)
            {
                char nullV;
                while (i < outerVals.Count)
                {
                    nullV = outerVals.NullValue.charValue;
                    // Leading outer rows equal to the char null marker get -1.
                    if (*(outerValsPtr + i) != nullV) break;
                    *(resInner + (*(oidsOuter + i++))) = -1;
                }
            }
            if (innerVals.AllowNull)
            {
                char nullV;
                for (; j < innerVals.Count; j++)
                {
                    nullV = outerVals.NullValue.charValue;
                    if (*(innerValsPtr + j) == nullV) continue;
                    break;
                }
            }

            while (i < outerVals.Count && j < innerVals.Count)
            {
                // Read through ushort and cast back, which gives the same code unit.
                char cur = (char)*(ushort*)(outerValsPtr + i);
                char inner = (char)*(ushort*)(innerValsPtr + j);
                // A match advances only i.
                if (cur == inner)
                {
                    *(resInner + (*(oidsOuter + i++))) = *(oidsInner + j);
                    continue;
                }
                // Inner is above cur, so write -1.
                if (cur < inner)
                {
                    *(resInner + (*(oidsOuter + i++))) = -1;
                    continue;

                }
                j++;
            }
            // Outer rows left after inner runs out get -1.
            while (i < outerVals.Count)
            {
                *(resInner + (*(oidsOuter + i++))) = -1;
            }
            // Every outer row was written once.
            innerResultOids.Count = outerVals.Count;
        }
#endif

        /// <summary>
        /// Outer join over double values. A NaN outer value never takes the equal or less branch,
        /// so j moves past it until inner is exhausted, and the NaN row gets -1 in the trailing
        /// loop.
        /// </summary>
#if REPEATED_MEMBER
        static unsafe void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, double* outerValsPtr, double* innerValsPtr)
        {
            long i = 0, j = 0;

            long* oidsOuter = (long*)outerOids.PtrRead;
            long* oidsInner = (long*)innerOids.PtrRead;
            long* resInner = (long*)innerResultOids.PtrRead;

            if (outerVals.AllowNull)
            {
                double nullV;
                while (i < outerVals.Count)
                {
                    nullV = outerVals.NullValue.doubleValue;
                    // Leading null outer rows get -1.
                    if (*(outerValsPtr + i) != nullV) break;
                    *(resInner + (*(oidsOuter + i++))) = -1;
                }
            }
            if (innerVals.AllowNull)
            {
                double nullV;
                for (; j < innerVals.Count; j++)
                {
                    nullV = outerVals.NullValue.doubleValue;
                    if (*(innerValsPtr + j) == nullV) continue;
                    break;
                }
            }

            while (i < outerVals.Count && j < innerVals.Count)
            {
                double cur = *(outerValsPtr + i);
                double inner = *(innerValsPtr + j);
                // Exact equality: values that differ only by rounding do not match.
                if (cur == inner)
                {
                    *(resInner + (*(oidsOuter + i++))) = *(oidsInner + j);
                    continue;
                }
                // Inner is above cur, so write -1.
                if (cur < inner)
                {
                    *(resInner + (*(oidsOuter + i++))) = -1;
                    continue;

                }
                j++;
            }
            // Outer rows left after inner runs out get -1.
            while (i < outerVals.Count)
            {
                *(resInner + (*(oidsOuter + i++))) = -1;
            }
            // Every outer row was written once.
            innerResultOids.Count = outerVals.Count;
        }
#endif

        /// <summary>
        /// Outer join over float values, with the same NaN and signed-zero behaviour as double.
        /// </summary>
#if REPEATED_MEMBER
        static unsafe void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, float* outerValsPtr, float* innerValsPtr)
        {
            long i = 0, j = 0;

            long* oidsOuter = (long*)outerOids.PtrRead;
            long* oidsInner = (long*)innerOids.PtrRead;
            long* resInner = (long*)innerResultOids.PtrRead;

            if (outerVals.AllowNull)
            {
                float nullV;
                while (i < outerVals.Count)
                {
                    nullV = outerVals.NullValue.floatValue;
                    // Leading null outer rows get -1.
                    if (*(outerValsPtr + i) != nullV) break;
                    *(resInner + (*(oidsOuter + i++))) = -1;
                }
            }
            if (innerVals.AllowNull)
            {
                float nullV;
                for (; j < innerVals.Count; j++)
                {
                    nullV = outerVals.NullValue.floatValue;
                    if (*(innerValsPtr + j) == nullV) continue;
                    break;
                }
            }

            while (i < outerVals.Count && j < innerVals.Count)
            {
                float cur = *(outerValsPtr + i);
                float inner = *(innerValsPtr + j);
                // A match advances only i.
                if (cur == inner)
                {
                    *(resInner + (*(oidsOuter + i++))) = *(oidsInner + j);
                    continue;
                }
                // Inner is above cur, so write -1.
                if (cur < inner)
                {
                    *(resInner + (*(oidsOuter + i++))) = -1;
                    continue;

                }
                j++;
            }
            // Outer rows left after inner runs out get -1.
            while (i < outerVals.Count)
            {
                *(resInner + (*(oidsOuter + i++))) = -1;
            }
            // Every outer row was written once.
            innerResultOids.Count = outerVals.Count;
        }
#endif

        /// <summary>
        /// Outer join over decimal values. Equality ignores scale, so 1.0m matches 1.00m.
        /// </summary>
#if REPEATED_MEMBER
        static unsafe void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, decimal* outerValsPtr, decimal* innerValsPtr)
        {
            long i = 0, j = 0;

            long* oidsOuter = (long*)outerOids.PtrRead;
            long* oidsInner = (long*)innerOids.PtrRead;
            long* resInner = (long*)innerResultOids.PtrRead;

            if (outerVals.AllowNull)
            {
                decimal nullV;
                while (i < outerVals.Count)
                {
                    nullV = outerVals.NullValue.decimalValue;
                    // Leading null outer rows get -1. The null test also ignores scale.
                    if (*(outerValsPtr + i) != nullV) break;
                    *(resInner + (*(oidsOuter + i++))) = -1;
                }
            }
            if (innerVals.AllowNull)
            {
                decimal nullV;
                for (; j < innerVals.Count; j++)
                {
                    nullV = outerVals.NullValue.decimalValue;
                    if (*(innerValsPtr + j) == nullV) continue;
                    break;
                }
            }

            while (i < outerVals.Count && j < innerVals.Count)
            {
                decimal cur = *(outerValsPtr + i);
                decimal inner = *(innerValsPtr + j);
                // A match advances only i, so equal outer rows share inner row j.
                if (cur == inner)
                {
                    *(resInner + (*(oidsOuter + i++))) = *(oidsInner + j);
                    continue;
                }
                // Inner is above cur, so write -1.
                if (cur < inner)
                {
                    *(resInner + (*(oidsOuter + i++))) = -1;
                    continue;

                }
                j++;
            }
            // Outer rows left after inner runs out get -1.
            while (i < outerVals.Count)
            {
                *(resInner + (*(oidsOuter + i++))) = -1;
            }
            // Every outer row was written once.
            innerResultOids.Count = outerVals.Count;
        }
#endif

        /// <summary>
        /// Composite-key outer join: every outer row gets the inner oid at the current j when all
        /// key columns match, otherwise -1. Column types come from the outer side and are also used
        /// to read the inner columns, so both sides need the same column types in the same order.
        /// </summary>
#if REPEATED_MEMBER
        static unsafe void OuterJoin(MultiColumn outerVals, MultiColumn innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids)
        {
            long i = 0, j = 0;

            int colCount = outerVals.Columns.Length;

            // Same storage-type mapping as the composite inner join.
            Type[] types = new Type[colCount];
            for (int k = 0; k < colCount; k++)
            {
                Type t = outerVals.Columns[k].DisplayType;
                // bool, DateTime and Guid compare by storage Type. Other columns use DisplayType,
                // and string columns compare by decoded text.
                types[k] = t == typeof(bool) || t == typeof(DateTime) || t == typeof(Guid) ? outerVals.Columns[k].Type : t;
            }

            byte*[] allPtrOuter = new byte*[colCount];
            byte*[] allPtrInner = new byte*[colCount];

            long* oidsOuter = (long*)outerOids.PtrRead;
            long* oidsInner = (long*)innerOids.PtrRead;
            long* resInner = (long*)innerResultOids.PtrRead;
            for (int k = 0; k < colCount; k++)
            {
                allPtrOuter[k] = outerVals.Columns[k].PtrRead;
                allPtrInner[k] = innerVals.Columns[k].PtrRead;
            }

            // indexed columns are "sorted" so that nulls are at the beginning
            i = SkipNull(outerVals, types, allPtrOuter, oidsOuter, resInner);
            // The inner side passes no destination, so SkipNull only moves its start index.
            j = SkipNull(innerVals, types, allPtrInner, null, null);

            // Stops when either side runs out. The loop after it writes the rest.
            while (i < outerVals.Count && j < innerVals.Count)
            {
                int cmp = 0;
                // Key columns compare in order, and the first unequal column sets cmp.
                for (int k = 0; k < colCount; k++)
                {
                    if (types[k] == typeof(long))
                    {
                        long outerLong = *((long*)allPtrOuter[k] + i);
                        long innerLong = *((long*)allPtrInner[k] + j);
                        if (outerLong == innerLong) continue;
                        if (outerLong > innerLong)
                        {
                            cmp = 1;
                            break;
                        }
                        cmp = -1;
                        break;
                    }
                    if (types[k] == typeof(int))
                    {
                        int outerInt = *((int*)allPtrOuter[k] + i);
                        int innerInt = *((int*)allPtrInner[k] + j);
                        if (outerInt == innerInt) continue;
                        if (outerInt > innerInt)
                        {
                            cmp = 1;
                            break;
                        }
                        cmp = -1;
                        break;
                    }
                    if (types[k] == typeof(short))
                    {
                        short outerShort = *((short*)allPtrOuter[k] + i);
                        short innerShort = *((short*)allPtrInner[k] + j);
                        if (outerShort == innerShort) continue;
                        if (outerShort > innerShort)
                        {
                            cmp = 1;
                            break;
                        }
                        cmp = -1;
                        break;
                    }
                    if (types[k] == typeof(sbyte))
                    {
                        sbyte outerSbyte = *((sbyte*)allPtrOuter[k] + i);
                        sbyte innerSbyte = *((sbyte*)allPtrInner[k] + j);
                        if (outerSbyte == innerSbyte) continue;
                        if (outerSbyte > innerSbyte)
                        {
                            cmp = 1;
                            break;
                        }
                        cmp = -1;
                        break;
                    }
                    if (types[k] == typeof(byte))
                    {
                        byte outerByte = *((byte*)allPtrOuter[k] + i);
                        byte innerByte = *((byte*)allPtrInner[k] + j);
                        if (outerByte == innerByte) continue;
                        if (outerByte > innerByte)
                        {
                            cmp = 1;
                            break;
                        }
                        cmp = -1;
                        break;
                    }
                    if (types[k] == typeof(char))
                    {
                        char outerChar = (char)*((ushort*)allPtrOuter[k] + i);
                        char innerChar = (char)*((ushort*)allPtrInner[k] + j);
                        if (outerChar == innerChar) continue;
                        if (outerChar > innerChar)
                        {
                            cmp = 1;
                            break;
                        }
                        cmp = -1;
                        break;
                    }
                    if (types[k] == typeof(double))
                    {
                        double outerDouble = *((double*)allPtrOuter[k] + i);
                        double innerDouble = *((double*)allPtrInner[k] + j);
                        if (outerDouble == innerDouble) continue;
                        if (outerDouble > innerDouble)
                        {
                            cmp = 1;
                            break;
                        }
                        cmp = -1;
                        break;
                    }
                    if (types[k] == typeof(float))
                    {
                        float outerFloat = *((float*)allPtrOuter[k] + i);
                        float innerFloat = *((float*)allPtrInner[k] + j);
                        if (outerFloat == innerFloat) continue;
                        if (outerFloat > innerFloat)
                        {
                            cmp = 1;
                            break;
                        }
                        cmp = -1;
                        break;
                    }
                    if (types[k] == typeof(decimal))
                    {
                        decimal outerDecimal = *((decimal*)allPtrOuter[k] + i);
                        decimal innerDecimal = *((decimal*)allPtrInner[k] + j);
                        if (outerDecimal == innerDecimal) continue;
                        if (outerDecimal > innerDecimal)
                        {
                            cmp = 1;
                            break;
                        }
                        cmp = -1;
                        break;
                    }
                    // String key columns hold long handles. Text is decoded from each side's own
                    // Source for every comparison.
                    if (types[k] == typeof(string))
                    {
                        string outerStr, innerStr;
                        outerStr = outerVals.Columns[k].Source.Read(*((long*)allPtrOuter[k] + i), out outerStr);
                        innerStr = innerVals.Columns[k].Source.Read(*((long*)allPtrInner[k] + j), out innerStr);
                        // string.Compare is culture-sensitive. It must agree with the order the
                        // indexes were sorted in, or the merge can step past matches.
                        cmp = string.Compare(outerStr, innerStr);
                        if (cmp != 0) break;
                    }
                }

                if (cmp == 0)
                {
                    // if equal push results and move outer sequence
                    *(resInner + (*(oidsOuter + i++))) = *(oidsInner + j);
                    continue;
                }
                if (cmp < 0)
                {
                    // if lt skip and move outer sequence
                    *(resInner + (*(oidsOuter + i++))) = -1;
                    continue;
                }
                // if gt skip and move inner sequence
                j++;
            }
            // Outer rows left when inner is exhausted get -1.
            while (i < outerVals.Count)
            {
                *(resInner + (*(oidsOuter + i++))) = -1;
            }
            // Every outer row was written once, so Count is the outer row count.
            innerResultOids.Count = outerVals.Count;
        }
#endif

        /// <summary>
        /// Returns the row index where the merge of col starts. When destPtr is given, each row
        /// stepped over gets -1 at destPtr[oidsPtr[row]], so oidsPtr must then be non-null. Both
        /// are null for the inner side.
        /// </summary>
#if REPEATED_MEMBER
        static unsafe long SkipNull(MultiColumn col, Type[] types, byte*[] valsPtr, long* oidsPtr, long* destPtr)
        {
            long i = 0;
            // With no nullable column in col this stays false, and 0 is returned without reading
            // any row.
            bool continueAssigning = false;
            int colCount = col.Columns.Length;

            // Per-column copies of AllowNull and NullValue, so the row loop does not query the
            // columns again.
            bool[] allowNull = new bool[colCount];
            any[] nullValue = new any[colCount];

            // Columns that do not allow null keep false here and are never tested against a
            // marker.
            for (int k = 0; k < colCount; k++)
            {
                if (col.Columns[k].AllowNull)
                {
                    allowNull[k] = true;
                    nullValue[k] = col.Columns[k].NullValue;
                    continueAssigning = true;
                }
            }

            // Bounded by col.Count, so a column made only of stepped-over rows returns col.Count.
            while (continueAssigning && i < col.Count)
            {
                for (int k = 0; k < colCount; k++)
                {
                    if (types[k] == typeof(long))
                    {
                        if (allowNull[k] && *((long*)valsPtr[k] + i) == nullValue[k].longValue)
                        {
                            continueAssigning = false;
                            break;
                        }
                        continue;
                    }
                    if (types[k] == typeof(int))
                    {
                        if (allowNull[k] && *((int*)valsPtr[k] + i) == nullValue[k].intValue)
                        {
                            continueAssigning = false;
                            break;
                        }
                        continue;
                    }
                    if (types[k] == typeof(short))
                    {
                        if (allowNull[k] && *((short*)valsPtr[k] + i) == nullValue[k].shortValue)
                        {
                            continueAssigning = false;
                            break;
                        }
                        continue;
                    }
                    if (types[k] == typeof(sbyte))
                    {
                        if (allowNull[k] && *((sbyte*)valsPtr[k] + i) == nullValue[k].sbyteValue)
                        {
                            continueAssigning = false;
                            break;
                        }
                        continue;
                    }
                    if (types[k] == typeof(byte))
                    {
                        if (allowNull[k] && *((byte*)valsPtr[k] + i) == nullValue[k].byteValue)
                        {
                            continueAssigning = false;
                            break;
                        }
                        continue;
                    }
                    if (types[k] == typeof(char))
                    {
                        if (allowNull[k] && *((ushort*)valsPtr[k] + i) == nullValue[k].charValue)
                        {
                            continueAssigning = false;
                            break;
                        }
                        continue;
                    }
                    if (types[k] == typeof(double))
                    {
                        if (allowNull[k] && *((double*)valsPtr[k] + i) == nullValue[k].doubleValue)
                        {
                            continueAssigning = false;
                            break;
                        }
                        continue;
                    }
                    if (types[k] == typeof(float))
                    {
                        if (allowNull[k] && *((float*)valsPtr[k] + i) == nullValue[k].floatValue)
                        {
                            continueAssigning = false;
                            break;
                        }
                        continue;
                    }
                    if (types[k] == typeof(decimal))
                    {
                        if (allowNull[k] && *((decimal*)valsPtr[k] + i) == nullValue[k].decimalValue)
                        {
                            continueAssigning = false;
                            break;
                        }
                        continue;
                    }
                    // String columns store long handles, so their null marker is compared as
                    // longValue.
                    if (types[k] == typeof(string))
                    {
                        if (allowNull[k] && *((long*)valsPtr[k] + i) == nullValue[k].longValue)
                        {
                            continueAssigning = false;
                            break;
                        }
                    }
                }
                // A null key cleared the flag; flipping it keeps skipping such rows and stops at
                // the first row with no null key.
                continueAssigning = !continueAssigning;
                if (continueAssigning)
                {
                    // Only the outer side passes a destination. Its stepped-over rows then get -1
                    // at their oid.
                    if (destPtr != null)
                    {
                        *(destPtr + *(oidsPtr + i)) = -1;
                    }
                    i++;
                }
            }
            // The merge starts at this index for col.
            return i;
        }
#endif

        /// <summary>
        /// Chunked version of the rewinding inner-join merge over long values. Values are read
        /// ChunkSize rows at a time, oids are read lazily from the first match in each chunk, and
        /// pairs are written in batches of ChunkSize. Invariants: innerPos = innerStart +
        /// innerLocalPos, and outerPos advances in step with outerLocalPos.
        /// </summary>
#if REPEATED_MEMBER
        static void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, long[] outerValsBuf, long[] innerValsBuf)
        {
            // resultStart is the absolute row in the result columns where the next batch is
            // written.
            long outerPos = 0, innerPos = 0, resultStart = 0;
            long prev = 0;
            bool continueFirst = false;
            long firstPos = -1;
            // Oid and result buffers hold at most one chunk, matching the value chunk length.
            long[] oidsOuter = new long[ChunkSize];
            long[] oidsInner = new long[ChunkSize];
            long[] resOuterOids = new long[ChunkSize];
            long[] resInnerOids = new long[ChunkSize];

            // outerEnd = 0 means no outer chunk is loaded, so the first pass of the main loop
            // reads one.
            long outerEnd = 0;
            int outerLocalCount = 0;
            int outerLocalPos = 0;
            // outerOidsPos counts from the position where the outer oids of this chunk were read,
            // not from the chunk start.
            int outerOidsPos = 0;
            bool outerOidsRead = false;

            // innerStart is kept so that a rewind can tell whether firstPos is still inside the
            // loaded inner chunk.
            long innerStart = 0;
            long innerEnd = 0;
            int innerLocalCount = 0;
            int innerLocalPos = 0;
            // Like outerOidsPos, this counts from where inner oids were read in this chunk.
            int innerOidsPos = 0;
            bool innerOidsRead = false;

            // advance 'outer' past nulls
            if (outerVals.AllowNull) // outer column may contain nulls
            {
                long nullV = outerVals.NullValue.longValue;
                bool isNull = true;
                while (isNull && outerPos < outerVals.Count)
                {
                    // Chunk length is the smaller of ChunkSize and the rows left. 250000 rows load
                    // as 100000, 100000 and 50000.
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    while (isNull && outerLocalPos < outerLocalCount)
                    {
                        if (outerValsBuf[outerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            outerLocalPos++;
                        }
                    }
                    // A fully null chunk advances outerPos by its whole length and the next chunk
                    // is read. Otherwise the chunk stays loaded with outerLocalPos at the first
                    // non-null row, and outerPos < outerEnd keeps the main loop from re-reading
                    // it.
                    outerPos += outerLocalPos;
                }
            }
            // advance 'inner' past nulls
            if (innerVals.AllowNull) // inner column may contain nulls
            {
                bool isNull = true;
                long nullV = innerVals.NullValue.longValue;
                while (isNull && innerPos < innerVals.Count)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    // innerStart marks the absolute row of innerValsBuf[0] for later rewinds.
                    innerStart = innerPos;
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    while (isNull && innerLocalPos < innerLocalCount)
                    {
                        if (innerValsBuf[innerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            innerLocalPos++;
                        }
                    }
                    // innerPos now points at the first non-null inner row, inside the loaded
                    // chunk.
                    innerPos += innerLocalPos;
                }
            }

            // resultCount is the number of pairs buffered and not yet written.
            int resultCount = 0;

            // Each pass reloads whichever side's chunk ran out. The loop ends when either column
            // is exhausted.
            while (outerPos < outerVals.Count && innerPos < innerVals.Count)
            {
                // Reading a new outer chunk invalidates its oid buffer, so the oids are read again
                // on the next match.
                if (outerPos >= outerEnd)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    outerOidsPos = 0;
                    outerOidsRead = false;
                }

                // Reload when innerPos ran past the chunk end, or when a rewind moved it before
                // innerStart. In the second case the new chunk starts at the rewind target.
                if (innerPos >= innerEnd || innerPos < innerStart)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerStart = innerPos;
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    innerOidsPos = 0;
                    innerOidsRead = false;
                }

                // Runs until one loaded chunk is exhausted or a rewind needs a chunk re-read.
                while (outerLocalPos < outerLocalCount && innerLocalPos < innerLocalCount)
                {
                    long cur = outerValsBuf[outerLocalPos];
                    // The rewind check runs only after the outer side moved.
                    if (continueFirst)
                    {
                        continueFirst = false;
                        if (prev == cur && firstPos != -1)
                        {
                            // go back to the first inner match of the repeated value
                            innerPos = firstPos;
                            firstPos = -1;
                            // diff is the offset of firstPos inside the loaded inner chunk.
                            long diff = innerPos - innerStart;
                            if (diff < 0)
                            {
                                // the first match lies before the current inner chunk, re-read it
                                break;
                            }
                            // Keeps the fixed gap between innerLocalPos and innerOidsPos. With
                            // oids read at local 40, moving from local 60 (oid slot 20) back to
                            // local 45 gives 45 + (20 - 60) = 5, which is 45 - 40.
                            innerOidsPos = (int)diff + (innerOidsPos - innerLocalPos);
                            innerLocalPos = (int)diff;
                            // The same outer row runs again with continueFirst cleared, so the
                            // rewind cannot repeat for it.
                            continue;
                        }
                    }
                    prev = cur;

                    // innerLocalPos is below innerLocalCount here, guaranteed by the loop
                    // condition.
                    long inner = innerValsBuf[innerLocalPos];
                    if (cur == inner)
                    {
                        // Outer oids are read only once a match occurs in this chunk, starting at
                        // outerPos, for the rest of the chunk. outerOidsPos = 0 then lines up with
                        // the current outerLocalPos.
                        if (!outerOidsRead)
                        {
                            outerOidsRead = true;
                            outerOidsPos = 0;
                            outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount - outerLocalPos);
                        }
                        // Inner oids are read from innerPos to the chunk end, and innerOidsPos = 0
                        // lines up with the current innerLocalPos.
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsPos = 0;
                            innerOids.ReadArray(innerPos, oidsInner, innerLocalCount - innerLocalPos);
                        }

                        // Oid positions differ from local positions by the offset at which the
                        // oids were read, and both advance together.
                        resOuterOids[resultCount] = oidsOuter[outerOidsPos];
                        resInnerOids[resultCount] = oidsInner[innerOidsPos];
                        // A full batch is written at resultStart in both result columns, so the
                        // pair rows stay aligned.
                        if (++resultCount == ChunkSize)
                        {
                            outerResultOids.WriteArray(resultStart, resOuterOids, resultCount);
                            innerResultOids.WriteArray(resultStart, resInnerOids, resultCount);
                            resultStart += resultCount;
                            resultCount = 0;
                        }

                        // An absolute inner position, so a rewind can still find it after the
                        // inner chunk changes.
                        if (firstPos == -1)
                        {
                            firstPos = innerPos;
                        }
                        // At the last row of the inner column the outer side advances
                        // instead of the inner one, and continueFirst lets the next equal outer
                        // row rewind to firstPos.
                        if (innerPos == innerVals.Count - 1)
                        {
                            outerLocalPos++;
                            outerOidsPos++;
                            outerPos++;
                            continueFirst = true;
                        }
                        else
                        {
                            innerLocalPos++;
                            innerOidsPos++;
                            innerPos++;
                            continueFirst = false;
                        }
                    }
                    else if (cur < inner)
                    {
                        // Local, oid and absolute outer positions move together.
                        outerLocalPos++;
                        outerOidsPos++;
                        outerPos++;
                        continueFirst = true;
                    }
                    else
                    {
                        // Local, oid and absolute inner positions move together. innerOidsPos also
                        // moves before oids are read, but it is reset to 0 when they are.
                        innerLocalPos++;
                        innerOidsPos++;
                        innerPos++;
                        continueFirst = false;
                    }
                }
            }
            // Writes the last partial batch, which may hold zero pairs.
            outerResultOids.WriteArray(resultStart, resOuterOids, resultCount);
            innerResultOids.WriteArray(resultStart, resInnerOids, resultCount);
        }
#endif

        /// <summary>
        /// Chunked rewinding inner join over int values. Values are read in ChunkSize blocks, oids
        /// lazily from the first match, and pairs are written in batches of ChunkSize.
        /// </summary>
#if REPEATED_MEMBER
        static void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, int[] outerValsBuf, int[] innerValsBuf)
        {
            long outerPos = 0, innerPos = 0, resultStart = 0;
            int prev = 0;
            bool continueFirst = false;
            long firstPos = -1;
            long[] oidsOuter = new long[ChunkSize];
            long[] oidsInner = new long[ChunkSize];
            long[] resOuterOids = new long[ChunkSize];
            long[] resInnerOids = new long[ChunkSize];

            // outerEnd = 0 forces the first outer chunk read in the main loop.
            long outerEnd = 0;
            int outerLocalCount = 0;
            int outerLocalPos = 0;
            int outerOidsPos = 0;
            bool outerOidsRead = false;

            // innerStart locates innerValsBuf[0] absolutely for rewinds.
            long innerStart = 0;
            long innerEnd = 0;
            int innerLocalCount = 0;
            int innerLocalPos = 0;
            int innerOidsPos = 0;
            bool innerOidsRead = false;

            // advance 'outer' past nulls
            if (outerVals.AllowNull) // outer column may contain nulls
            {
                int nullV = outerVals.NullValue.intValue;
                bool isNull = true;
                while (isNull && outerPos < outerVals.Count)
                {
                    // Chunk length example: 130000 rows load as 100000, then 30000.
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    while (isNull && outerLocalPos < outerLocalCount)
                    {
                        if (outerValsBuf[outerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            outerLocalPos++;
                        }
                    }
                    // A fully null chunk moves on to the next. Otherwise the chunk stays loaded at
                    // its first non-null row.
                    outerPos += outerLocalPos;
                }
            }
            // advance 'inner' past nulls
            if (innerVals.AllowNull) // inner column may contain nulls
            {
                bool isNull = true;
                int nullV = innerVals.NullValue.intValue;
                while (isNull && innerPos < innerVals.Count)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerStart = innerPos;
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    while (isNull && innerLocalPos < innerLocalCount)
                    {
                        if (innerValsBuf[innerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            innerLocalPos++;
                        }
                    }
                    innerPos += innerLocalPos;
                }
            }

            int resultCount = 0;

            // Each pass reloads the exhausted side.
            while (outerPos < outerVals.Count && innerPos < innerVals.Count)
            {
                if (outerPos >= outerEnd)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    outerOidsPos = 0;
                    outerOidsRead = false;
                }

                // Reload after running off the chunk end, or after a rewind to before innerStart.
                if (innerPos >= innerEnd || innerPos < innerStart)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerStart = innerPos;
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    innerOidsPos = 0;
                    innerOidsRead = false;
                }

                while (outerLocalPos < outerLocalCount && innerLocalPos < innerLocalCount)
                {
                    int cur = outerValsBuf[outerLocalPos];
                    if (continueFirst)
                    {
                        continueFirst = false;
                        if (prev == cur && firstPos != -1)
                        {
                            // go back to the first inner match of the repeated value
                            innerPos = firstPos;
                            firstPos = -1;
                            // Offset of the rewind target inside the loaded inner chunk.
                            long diff = innerPos - innerStart;
                            if (diff < 0)
                            {
                                // the first match lies before the current inner chunk, re-read it
                                break;
                            }
                            // Keeps the fixed gap between local and oid positions.
                            innerOidsPos = (int)diff + (innerOidsPos - innerLocalPos);
                            innerLocalPos = (int)diff;
                            // Re-runs the same outer row with continueFirst cleared.
                            continue;
                        }
                    }
                    prev = cur;

                    int inner = innerValsBuf[innerLocalPos];
                    if (cur == inner)
                    {
                        // Lazy read of outer oids from outerPos to the chunk end.
                        if (!outerOidsRead)
                        {
                            outerOidsRead = true;
                            outerOidsPos = 0;
                            outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount - outerLocalPos);
                        }
                        // Lazy read of inner oids from innerPos to the chunk end.
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsPos = 0;
                            innerOids.ReadArray(innerPos, oidsInner, innerLocalCount - innerLocalPos);
                        }

                        resOuterOids[resultCount] = oidsOuter[outerOidsPos];
                        resInnerOids[resultCount] = oidsInner[innerOidsPos];
                        // Flushes a full batch to both result columns at the same offset.
                        if (++resultCount == ChunkSize)
                        {
                            outerResultOids.WriteArray(resultStart, resOuterOids, resultCount);
                            innerResultOids.WriteArray(resultStart, resInnerOids, resultCount);
                            resultStart += resultCount;
                            resultCount = 0;
                        }

                        if (firstPos == -1)
                        {
                            firstPos = innerPos;
                        }
                        // At the last row of the inner column, the outer side advances.
                        if (innerPos == innerVals.Count - 1)
                        {
                            outerLocalPos++;
                            outerOidsPos++;
                            outerPos++;
                            continueFirst = true;
                        }
                        else
                        {
                            innerLocalPos++;
                            innerOidsPos++;
                            innerPos++;
                            continueFirst = false;
                        }
                    }
                    else if (cur < inner)
                    {
                        outerLocalPos++;
                        outerOidsPos++;
                        outerPos++;
                        continueFirst = true;
                    }
                    else
                    {
                        innerLocalPos++;
                        innerOidsPos++;
                        innerPos++;
                        continueFirst = false;
                    }
                }
            }
            // Writes the final partial batch.
            outerResultOids.WriteArray(resultStart, resOuterOids, resultCount);
            innerResultOids.WriteArray(resultStart, resInnerOids, resultCount);
        }
#endif

        /// <summary>
        /// Chunked rewinding inner join over short values, with the same chunk and batch layout as
        /// the long version.
        /// </summary>
#if REPEATED_MEMBER
        static void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, short[] outerValsBuf, short[] innerValsBuf)
        {
            long outerPos = 0, innerPos = 0, resultStart = 0;
            short prev = 0;
            bool continueFirst = false;
            long firstPos = -1;
            long[] oidsOuter = new long[ChunkSize];
            long[] oidsInner = new long[ChunkSize];
            long[] resOuterOids = new long[ChunkSize];
            long[] resInnerOids = new long[ChunkSize];

            // outerEnd = 0 forces the first outer chunk read.
            long outerEnd = 0;
            int outerLocalCount = 0;
            int outerLocalPos = 0;
            int outerOidsPos = 0;
            bool outerOidsRead = false;

            long innerStart = 0;
            long innerEnd = 0;
            int innerLocalCount = 0;
            int innerLocalPos = 0;
            int innerOidsPos = 0;
            bool innerOidsRead = false;

            // advance 'outer' past nulls
            if (outerVals.AllowNull) // outer column may contain nulls
            {
                short nullV = outerVals.NullValue.shortValue;
                bool isNull = true;
                while (isNull && outerPos < outerVals.Count)
                {
                    // Chunk length is at most ChunkSize.
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    while (isNull && outerLocalPos < outerLocalCount)
                    {
                        if (outerValsBuf[outerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            outerLocalPos++;
                        }
                    }
                    // A fully null chunk moves on. Otherwise the chunk stays loaded at its first
                    // non-null row.
                    outerPos += outerLocalPos;
                }
            }
            // advance 'inner' past nulls
            if (innerVals.AllowNull) // inner column may contain nulls
            {
                bool isNull = true;
                short nullV = innerVals.NullValue.shortValue;
                while (isNull && innerPos < innerVals.Count)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerStart = innerPos;
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    while (isNull && innerLocalPos < innerLocalCount)
                    {
                        if (innerValsBuf[innerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            innerLocalPos++;
                        }
                    }
                    innerPos += innerLocalPos;
                }
            }

            int resultCount = 0;

            while (outerPos < outerVals.Count && innerPos < innerVals.Count)
            {
                if (outerPos >= outerEnd)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    outerOidsPos = 0;
                    outerOidsRead = false;
                }

                // Reload after running past the chunk end, or after a rewind before innerStart.
                if (innerPos >= innerEnd || innerPos < innerStart)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerStart = innerPos;
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    innerOidsPos = 0;
                    innerOidsRead = false;
                }

                while (outerLocalPos < outerLocalCount && innerLocalPos < innerLocalCount)
                {
                    short cur = outerValsBuf[outerLocalPos];
                    if (continueFirst)
                    {
                        continueFirst = false;
                        if (prev == cur && firstPos != -1)
                        {
                            // go back to the first inner match of the repeated value
                            innerPos = firstPos;
                            firstPos = -1;
                            long diff = innerPos - innerStart;
                            if (diff < 0)
                            {
                                // the first match lies before the current inner chunk, re-read it
                                break;
                            }
                            // Keeps the gap between local and oid positions.
                            innerOidsPos = (int)diff + (innerOidsPos - innerLocalPos);
                            innerLocalPos = (int)diff;
                            continue;
                        }
                    }
                    prev = cur;

                    short inner = innerValsBuf[innerLocalPos];
                    if (cur == inner)
                    {
                        // Lazy read of outer oids from the first match in this chunk.
                        if (!outerOidsRead)
                        {
                            outerOidsRead = true;
                            outerOidsPos = 0;
                            outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount - outerLocalPos);
                        }
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsPos = 0;
                            innerOids.ReadArray(innerPos, oidsInner, innerLocalCount - innerLocalPos);
                        }

                        resOuterOids[resultCount] = oidsOuter[outerOidsPos];
                        resInnerOids[resultCount] = oidsInner[innerOidsPos];
                        // Flushes a full batch at resultStart.
                        if (++resultCount == ChunkSize)
                        {
                            outerResultOids.WriteArray(resultStart, resOuterOids, resultCount);
                            innerResultOids.WriteArray(resultStart, resInnerOids, resultCount);
                            resultStart += resultCount;
                            resultCount = 0;
                        }

                        if (firstPos == -1)
                        {
                            firstPos = innerPos;
                        }
                        // At the last row of the inner chunk, advance outer.
                        if (innerPos == innerVals.Count - 1)
                        {
                            outerLocalPos++;
                            outerOidsPos++;
                            outerPos++;
                            continueFirst = true;
                        }
                        else
                        {
                            innerLocalPos++;
                            innerOidsPos++;
                            innerPos++;
                            continueFirst = false;
                        }
                    }
                    else if (cur < inner)
                    {
                        outerLocalPos++;
                        outerOidsPos++;
                        outerPos++;
                        continueFirst = true;
                    }
                    else
                    {
                        innerLocalPos++;
                        innerOidsPos++;
                        innerPos++;
                        continueFirst = false;
                    }
                }
            }
            // Writes the final partial batch.
            outerResultOids.WriteArray(resultStart, resOuterOids, resultCount);
            innerResultOids.WriteArray(resultStart, resInnerOids, resultCount);
        }
#endif

        /// <summary>
        /// Chunked rewinding inner join over sbyte values, with the same layout as the long
        /// version.
        /// </summary>
#if REPEATED_MEMBER
        static void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, sbyte[] outerValsBuf, sbyte[] innerValsBuf)
        {
            long outerPos = 0, innerPos = 0, resultStart = 0;
            sbyte prev = 0;
            bool continueFirst = false;
            long firstPos = -1;
            long[] oidsOuter = new long[ChunkSize];
            long[] oidsInner = new long[ChunkSize];
            long[] resOuterOids = new long[ChunkSize];
            long[] resInnerOids = new long[ChunkSize];

            // outerEnd = 0 forces the first outer chunk read.
            long outerEnd = 0;
            int outerLocalCount = 0;
            int outerLocalPos = 0;
            int outerOidsPos = 0;
            bool outerOidsRead = false;

            long innerStart = 0;
            long innerEnd = 0;
            int innerLocalCount = 0;
            int innerLocalPos = 0;
            int innerOidsPos = 0;
            bool innerOidsRead = false;

            // advance 'outer' past nulls
            if (outerVals.AllowNull) // outer column may contain nulls
            {
                sbyte nullV = outerVals.NullValue.sbyteValue;
                bool isNull = true;
                while (isNull && outerPos < outerVals.Count)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    while (isNull && outerLocalPos < outerLocalCount)
                    {
                        if (outerValsBuf[outerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            outerLocalPos++;
                        }
                    }
                    // A fully null chunk moves on. Otherwise the chunk stays loaded at its first
                    // non-null row.
                    outerPos += outerLocalPos;
                }
            }
            // advance 'inner' past nulls
            if (innerVals.AllowNull) // inner column may contain nulls
            {
                bool isNull = true;
                sbyte nullV = innerVals.NullValue.sbyteValue;
                while (isNull && innerPos < innerVals.Count)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerStart = innerPos;
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    while (isNull && innerLocalPos < innerLocalCount)
                    {
                        if (innerValsBuf[innerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            innerLocalPos++;
                        }
                    }
                    innerPos += innerLocalPos;
                }
            }

            int resultCount = 0;

            while (outerPos < outerVals.Count && innerPos < innerVals.Count)
            {
                if (outerPos >= outerEnd)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    outerOidsPos = 0;
                    outerOidsRead = false;
                }

                // Reload after running past the chunk end, or after a rewind before innerStart.
                if (innerPos >= innerEnd || innerPos < innerStart)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerStart = innerPos;
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    innerOidsPos = 0;
                    innerOidsRead = false;
                }

                while (outerLocalPos < outerLocalCount && innerLocalPos < innerLocalCount)
                {
                    sbyte cur = outerValsBuf[outerLocalPos];
                    if (continueFirst)
                    {
                        continueFirst = false;
                        if (prev == cur && firstPos != -1)
                        {
                            // go back to the first inner match of the repeated value
                            innerPos = firstPos;
                            firstPos = -1;
                            long diff = innerPos - innerStart;
                            if (diff < 0)
                            {
                                // the first match lies before the current inner chunk, re-read it
                                break;
                            }
                            // Keeps the gap between local and oid positions.
                            innerOidsPos = (int)diff + (innerOidsPos - innerLocalPos);
                            innerLocalPos = (int)diff;
                            continue;
                        }
                    }
                    prev = cur;

                    sbyte inner = innerValsBuf[innerLocalPos];
                    if (cur == inner)
                    {
                        // Lazy read of outer oids from the first match in this chunk.
                        if (!outerOidsRead)
                        {
                            outerOidsRead = true;
                            outerOidsPos = 0;
                            outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount - outerLocalPos);
                        }
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsPos = 0;
                            innerOids.ReadArray(innerPos, oidsInner, innerLocalCount - innerLocalPos);
                        }

                        resOuterOids[resultCount] = oidsOuter[outerOidsPos];
                        resInnerOids[resultCount] = oidsInner[innerOidsPos];
                        // Flushes a full batch at resultStart.
                        if (++resultCount == ChunkSize)
                        {
                            outerResultOids.WriteArray(resultStart, resOuterOids, resultCount);
                            innerResultOids.WriteArray(resultStart, resInnerOids, resultCount);
                            resultStart += resultCount;
                            resultCount = 0;
                        }

                        if (firstPos == -1)
                        {
                            firstPos = innerPos;
                        }
                        // At the last row of the inner chunk, advance outer.
                        if (innerPos == innerVals.Count - 1)
                        {
                            outerLocalPos++;
                            outerOidsPos++;
                            outerPos++;
                            continueFirst = true;
                        }
                        else
                        {
                            innerLocalPos++;
                            innerOidsPos++;
                            innerPos++;
                            continueFirst = false;
                        }
                    }
                    else if (cur < inner)
                    {
                        outerLocalPos++;
                        outerOidsPos++;
                        outerPos++;
                        continueFirst = true;
                    }
                    else
                    {
                        innerLocalPos++;
                        innerOidsPos++;
                        innerPos++;
                        continueFirst = false;
                    }
                }
            }
            // Writes the final partial batch.
            outerResultOids.WriteArray(resultStart, resOuterOids, resultCount);
            innerResultOids.WriteArray(resultStart, resInnerOids, resultCount);
        }
#endif

        /// <summary>
        /// Chunked rewinding inner join over byte values, with the same layout as the long version.
        /// </summary>
#if REPEATED_MEMBER
        static void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, byte[] outerValsBuf, byte[] innerValsBuf)
        {
            long outerPos = 0, innerPos = 0, resultStart = 0;
            byte prev = 0;
            bool continueFirst = false;
            long firstPos = -1;
            long[] oidsOuter = new long[ChunkSize];
            long[] oidsInner = new long[ChunkSize];
            long[] resOuterOids = new long[ChunkSize];
            long[] resInnerOids = new long[ChunkSize];

            // outerEnd = 0 forces the first outer chunk read.
            long outerEnd = 0;
            int outerLocalCount = 0;
            int outerLocalPos = 0;
            int outerOidsPos = 0;
            bool outerOidsRead = false;

            long innerStart = 0;
            long innerEnd = 0;
            int innerLocalCount = 0;
            int innerLocalPos = 0;
            int innerOidsPos = 0;
            bool innerOidsRead = false;

            // advance 'outer' past nulls
            if (outerVals.AllowNull) // outer column may contain nulls
            {
                byte nullV = outerVals.NullValue.byteValue;
                bool isNull = true;
                while (isNull && outerPos < outerVals.Count)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    while (isNull && outerLocalPos < outerLocalCount)
                    {
                        if (outerValsBuf[outerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            outerLocalPos++;
                        }
                    }
                    // A fully null chunk moves on. Otherwise the chunk stays loaded at its first
                    // non-null row.
                    outerPos += outerLocalPos;
                }
            }
            // advance 'inner' past nulls
            if (innerVals.AllowNull) // inner column may contain nulls
            {
                bool isNull = true;
                byte nullV = innerVals.NullValue.byteValue;
                while (isNull && innerPos < innerVals.Count)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerStart = innerPos;
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    while (isNull && innerLocalPos < innerLocalCount)
                    {
                        if (innerValsBuf[innerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            innerLocalPos++;
                        }
                    }
                    innerPos += innerLocalPos;
                }
            }

            int resultCount = 0;

            while (outerPos < outerVals.Count && innerPos < innerVals.Count)
            {
                if (outerPos >= outerEnd)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    outerOidsPos = 0;
                    outerOidsRead = false;
                }

                // Reload after running past the chunk end, or after a rewind before innerStart.
                if (innerPos >= innerEnd || innerPos < innerStart)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerStart = innerPos;
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    innerOidsPos = 0;
                    innerOidsRead = false;
                }

                while (outerLocalPos < outerLocalCount && innerLocalPos < innerLocalCount)
                {
                    byte cur = outerValsBuf[outerLocalPos];
                    if (continueFirst)
                    {
                        continueFirst = false;
                        if (prev == cur && firstPos != -1)
                        {
                            // go back to the first inner match of the repeated value
                            innerPos = firstPos;
                            firstPos = -1;
                            long diff = innerPos - innerStart;
                            if (diff < 0)
                            {
                                // the first match lies before the current inner chunk, re-read it
                                break;
                            }
                            // Keeps the gap between local and oid positions.
                            innerOidsPos = (int)diff + (innerOidsPos - innerLocalPos);
                            innerLocalPos = (int)diff;
                            continue;
                        }
                    }
                    prev = cur;

                    byte inner = innerValsBuf[innerLocalPos];
                    if (cur == inner)
                    {
                        // Lazy read of outer oids from the first match in this chunk.
                        if (!outerOidsRead)
                        {
                            outerOidsRead = true;
                            outerOidsPos = 0;
                            outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount - outerLocalPos);
                        }
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsPos = 0;
                            innerOids.ReadArray(innerPos, oidsInner, innerLocalCount - innerLocalPos);
                        }

                        resOuterOids[resultCount] = oidsOuter[outerOidsPos];
                        resInnerOids[resultCount] = oidsInner[innerOidsPos];
                        // Flushes a full batch at resultStart.
                        if (++resultCount == ChunkSize)
                        {
                            outerResultOids.WriteArray(resultStart, resOuterOids, resultCount);
                            innerResultOids.WriteArray(resultStart, resInnerOids, resultCount);
                            resultStart += resultCount;
                            resultCount = 0;
                        }

                        if (firstPos == -1)
                        {
                            firstPos = innerPos;
                        }
                        // At the last row of the inner chunk, advance outer.
                        if (innerPos == innerVals.Count - 1)
                        {
                            outerLocalPos++;
                            outerOidsPos++;
                            outerPos++;
                            continueFirst = true;
                        }
                        else
                        {
                            innerLocalPos++;
                            innerOidsPos++;
                            innerPos++;
                            continueFirst = false;
                        }
                    }
                    else if (cur < inner)
                    {
                        outerLocalPos++;
                        outerOidsPos++;
                        outerPos++;
                        continueFirst = true;
                    }
                    else
                    {
                        innerLocalPos++;
                        innerOidsPos++;
                        innerPos++;
                        continueFirst = false;
                    }
                }
            }
            // Writes the final partial batch.
            outerResultOids.WriteArray(resultStart, resOuterOids, resultCount);
            innerResultOids.WriteArray(resultStart, resInnerOids, resultCount);
        }
#endif

        /// <summary>
        /// Chunked rewinding inner join over char values, ordered by UTF-16 code unit.
        /// </summary>
#if REPEATED_MEMBER
        static void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, char[] outerValsBuf, char[] innerValsBuf)
        {
            long outerPos = 0, innerPos = 0, resultStart = 0;
            char prev = '\0';
            bool continueFirst = false;
            long firstPos = -1;
            long[] oidsOuter = new long[ChunkSize];
            long[] oidsInner = new long[ChunkSize];
            long[] resOuterOids = new long[ChunkSize];
            long[] resInnerOids = new long[ChunkSize];

            // outerEnd = 0 forces the first outer chunk read.
            long outerEnd = 0;
            int outerLocalCount = 0;
            int outerLocalPos = 0;
            int outerOidsPos = 0;
            bool outerOidsRead = false;

            long innerStart = 0;
            long innerEnd = 0;
            int innerLocalCount = 0;
            int innerLocalPos = 0;
            int innerOidsPos = 0;
            bool innerOidsRead = false;

            // advance 'outer' past nulls
            if (outerVals.AllowNull) // outer column may contain nulls
            {
                char nullV = outerVals.NullValue.charValue;
                bool isNull = true;
                while (isNull && outerPos < outerVals.Count)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    while (isNull && outerLocalPos < outerLocalCount)
                    {
                        if (outerValsBuf[outerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            outerLocalPos++;
                        }
                    }
                    // A fully null chunk moves on. Otherwise the chunk stays loaded at its first
                    // non-null row.
                    outerPos += outerLocalPos;
                }
            }
            // advance 'inner' past nulls
            if (innerVals.AllowNull) // inner column may contain nulls
            {
                bool isNull = true;
                char nullV = innerVals.NullValue.charValue;
                while (isNull && innerPos < innerVals.Count)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerStart = innerPos;
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    while (isNull && innerLocalPos < innerLocalCount)
                    {
                        if (innerValsBuf[innerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            innerLocalPos++;
                        }
                    }
                    innerPos += innerLocalPos;
                }
            }

            int resultCount = 0;

            while (outerPos < outerVals.Count && innerPos < innerVals.Count)
            {
                if (outerPos >= outerEnd)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    outerOidsPos = 0;
                    outerOidsRead = false;
                }

                // Reload after running past the chunk end, or after a rewind before innerStart.
                if (innerPos >= innerEnd || innerPos < innerStart)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerStart = innerPos;
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    innerOidsPos = 0;
                    innerOidsRead = false;
                }

                while (outerLocalPos < outerLocalCount && innerLocalPos < innerLocalCount)
                {
                    char cur = outerValsBuf[outerLocalPos];
                    if (continueFirst)
                    {
                        continueFirst = false;
                        if (prev == cur && firstPos != -1)
                        {
                            // go back to the first inner match of the repeated value
                            innerPos = firstPos;
                            firstPos = -1;
                            long diff = innerPos - innerStart;
                            if (diff < 0)
                            {
                                // the first match lies before the current inner chunk, re-read it
                                break;
                            }
                            // Keeps the gap between local and oid positions.
                            innerOidsPos = (int)diff + (innerOidsPos - innerLocalPos);
                            innerLocalPos = (int)diff;
                            continue;
                        }
                    }
                    prev = cur;

                    char inner = innerValsBuf[innerLocalPos];
                    if (cur == inner)
                    {
                        // Lazy read of outer oids from the first match in this chunk.
                        if (!outerOidsRead)
                        {
                            outerOidsRead = true;
                            outerOidsPos = 0;
                            outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount - outerLocalPos);
                        }
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsPos = 0;
                            innerOids.ReadArray(innerPos, oidsInner, innerLocalCount - innerLocalPos);
                        }

                        resOuterOids[resultCount] = oidsOuter[outerOidsPos];
                        resInnerOids[resultCount] = oidsInner[innerOidsPos];
                        // Flushes a full batch at resultStart.
                        if (++resultCount == ChunkSize)
                        {
                            outerResultOids.WriteArray(resultStart, resOuterOids, resultCount);
                            innerResultOids.WriteArray(resultStart, resInnerOids, resultCount);
                            resultStart += resultCount;
                            resultCount = 0;
                        }

                        if (firstPos == -1)
                        {
                            firstPos = innerPos;
                        }
                        // At the last row of the inner chunk, advance outer.
                        if (innerPos == innerVals.Count - 1)
                        {
                            outerLocalPos++;
                            outerOidsPos++;
                            outerPos++;
                            continueFirst = true;
                        }
                        else
                        {
                            innerLocalPos++;
                            innerOidsPos++;
                            innerPos++;
                            continueFirst = false;
                        }
                    }
                    else if (cur < inner)
                    {
                        outerLocalPos++;
                        outerOidsPos++;
                        outerPos++;
                        continueFirst = true;
                    }
                    else
                    {
                        innerLocalPos++;
                        innerOidsPos++;
                        innerPos++;
                        continueFirst = false;
                    }
                }
            }
            // Writes the final partial batch.
            outerResultOids.WriteArray(resultStart, resOuterOids, resultCount);
            innerResultOids.WriteArray(resultStart, resInnerOids, resultCount);
        }
#endif

        /// <summary>
        /// Chunked rewinding inner join over double values. NaN never matches and always takes the
        /// inner-advance branch.
        /// </summary>
#if REPEATED_MEMBER
        static void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, double[] outerValsBuf, double[] innerValsBuf)
        {
            long outerPos = 0, innerPos = 0, resultStart = 0;
            double prev = 0;
            bool continueFirst = false;
            long firstPos = -1;
            long[] oidsOuter = new long[ChunkSize];
            long[] oidsInner = new long[ChunkSize];
            long[] resOuterOids = new long[ChunkSize];
            long[] resInnerOids = new long[ChunkSize];

            // outerEnd = 0 forces the first outer chunk read.
            long outerEnd = 0;
            int outerLocalCount = 0;
            int outerLocalPos = 0;
            int outerOidsPos = 0;
            bool outerOidsRead = false;

            long innerStart = 0;
            long innerEnd = 0;
            int innerLocalCount = 0;
            int innerLocalPos = 0;
            int innerOidsPos = 0;
            bool innerOidsRead = false;

            // advance 'outer' past nulls
            if (outerVals.AllowNull) // outer column may contain nulls
            {
                double nullV = outerVals.NullValue.doubleValue;
                bool isNull = true;
                while (isNull && outerPos < outerVals.Count)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    while (isNull && outerLocalPos < outerLocalCount)
                    {
                        if (outerValsBuf[outerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            outerLocalPos++;
                        }
                    }
                    // A fully null chunk moves on. Otherwise the chunk stays loaded at its first
                    // non-null row.
                    outerPos += outerLocalPos;
                }
            }
            // advance 'inner' past nulls
            if (innerVals.AllowNull) // inner column may contain nulls
            {
                bool isNull = true;
                double nullV = innerVals.NullValue.doubleValue;
                while (isNull && innerPos < innerVals.Count)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerStart = innerPos;
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    while (isNull && innerLocalPos < innerLocalCount)
                    {
                        if (innerValsBuf[innerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            innerLocalPos++;
                        }
                    }
                    innerPos += innerLocalPos;
                }
            }

            int resultCount = 0;

            while (outerPos < outerVals.Count && innerPos < innerVals.Count)
            {
                if (outerPos >= outerEnd)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    outerOidsPos = 0;
                    outerOidsRead = false;
                }

                // Reload after running past the chunk end, or after a rewind before innerStart.
                if (innerPos >= innerEnd || innerPos < innerStart)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerStart = innerPos;
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    innerOidsPos = 0;
                    innerOidsRead = false;
                }

                while (outerLocalPos < outerLocalCount && innerLocalPos < innerLocalCount)
                {
                    double cur = outerValsBuf[outerLocalPos];
                    if (continueFirst)
                    {
                        continueFirst = false;
                        if (prev == cur && firstPos != -1)
                        {
                            // go back to the first inner match of the repeated value
                            innerPos = firstPos;
                            firstPos = -1;
                            long diff = innerPos - innerStart;
                            if (diff < 0)
                            {
                                // the first match lies before the current inner chunk, re-read it
                                break;
                            }
                            // Keeps the gap between local and oid positions.
                            innerOidsPos = (int)diff + (innerOidsPos - innerLocalPos);
                            innerLocalPos = (int)diff;
                            continue;
                        }
                    }
                    prev = cur;

                    double inner = innerValsBuf[innerLocalPos];
                    if (cur == inner)
                    {
                        // Lazy read of outer oids from the first match in this chunk.
                        if (!outerOidsRead)
                        {
                            outerOidsRead = true;
                            outerOidsPos = 0;
                            outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount - outerLocalPos);
                        }
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsPos = 0;
                            innerOids.ReadArray(innerPos, oidsInner, innerLocalCount - innerLocalPos);
                        }

                        resOuterOids[resultCount] = oidsOuter[outerOidsPos];
                        resInnerOids[resultCount] = oidsInner[innerOidsPos];
                        // Flushes a full batch at resultStart.
                        if (++resultCount == ChunkSize)
                        {
                            outerResultOids.WriteArray(resultStart, resOuterOids, resultCount);
                            innerResultOids.WriteArray(resultStart, resInnerOids, resultCount);
                            resultStart += resultCount;
                            resultCount = 0;
                        }

                        if (firstPos == -1)
                        {
                            firstPos = innerPos;
                        }
                        // At the last row of the inner chunk, advance outer.
                        if (innerPos == innerVals.Count - 1)
                        {
                            outerLocalPos++;
                            outerOidsPos++;
                            outerPos++;
                            continueFirst = true;
                        }
                        else
                        {
                            innerLocalPos++;
                            innerOidsPos++;
                            innerPos++;
                            continueFirst = false;
                        }
                    }
                    else if (cur < inner)
                    {
                        outerLocalPos++;
                        outerOidsPos++;
                        outerPos++;
                        continueFirst = true;
                    }
                    else
                    {
                        innerLocalPos++;
                        innerOidsPos++;
                        innerPos++;
                        continueFirst = false;
                    }
                }
            }
            // Writes the final partial batch.
            outerResultOids.WriteArray(resultStart, resOuterOids, resultCount);
            innerResultOids.WriteArray(resultStart, resInnerOids, resultCount);
        }
#endif

        /// <summary>
        /// Chunked rewinding inner join over float values. NaN never matches.
        /// </summary>
#if REPEATED_MEMBER
        static void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, float[] outerValsBuf, float[] innerValsBuf)
        {
            long outerPos = 0, innerPos = 0, resultStart = 0;
            float prev = 0;
            bool continueFirst = false;
            long firstPos = -1;
            long[] oidsOuter = new long[ChunkSize];
            long[] oidsInner = new long[ChunkSize];
            long[] resOuterOids = new long[ChunkSize];
            long[] resInnerOids = new long[ChunkSize];

            // outerEnd = 0 forces the first outer chunk read.
            long outerEnd = 0;
            int outerLocalCount = 0;
            int outerLocalPos = 0;
            int outerOidsPos = 0;
            bool outerOidsRead = false;

            long innerStart = 0;
            long innerEnd = 0;
            int innerLocalCount = 0;
            int innerLocalPos = 0;
            int innerOidsPos = 0;
            bool innerOidsRead = false;

            // advance 'outer' past nulls
            if (outerVals.AllowNull) // outer column may contain nulls
            {
                float nullV = outerVals.NullValue.floatValue;
                bool isNull = true;
                while (isNull && outerPos < outerVals.Count)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    while (isNull && outerLocalPos < outerLocalCount)
                    {
                        if (outerValsBuf[outerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            outerLocalPos++;
                        }
                    }
                    // A fully null chunk moves on. Otherwise the chunk stays loaded at its first
                    // non-null row.
                    outerPos += outerLocalPos;
                }
            }
            // advance 'inner' past nulls
            if (innerVals.AllowNull) // inner column may contain nulls
            {
                bool isNull = true;
                float nullV = innerVals.NullValue.floatValue;
                while (isNull && innerPos < innerVals.Count)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerStart = innerPos;
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    while (isNull && innerLocalPos < innerLocalCount)
                    {
                        if (innerValsBuf[innerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            innerLocalPos++;
                        }
                    }
                    innerPos += innerLocalPos;
                }
            }

            int resultCount = 0;

            while (outerPos < outerVals.Count && innerPos < innerVals.Count)
            {
                if (outerPos >= outerEnd)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    outerOidsPos = 0;
                    outerOidsRead = false;
                }

                // Reload after running past the chunk end, or after a rewind before innerStart.
                if (innerPos >= innerEnd || innerPos < innerStart)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerStart = innerPos;
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    innerOidsPos = 0;
                    innerOidsRead = false;
                }

                while (outerLocalPos < outerLocalCount && innerLocalPos < innerLocalCount)
                {
                    float cur = outerValsBuf[outerLocalPos];
                    if (continueFirst)
                    {
                        continueFirst = false;
                        if (prev == cur && firstPos != -1)
                        {
                            // go back to the first inner match of the repeated value
                            innerPos = firstPos;
                            firstPos = -1;
                            long diff = innerPos - innerStart;
                            if (diff < 0)
                            {
                                // the first match lies before the current inner chunk, re-read it
                                break;
                            }
                            // Keeps the gap between local and oid positions.
                            innerOidsPos = (int)diff + (innerOidsPos - innerLocalPos);
                            innerLocalPos = (int)diff;
                            continue;
                        }
                    }
                    prev = cur;

                    float inner = innerValsBuf[innerLocalPos];
                    if (cur == inner)
                    {
                        // Lazy read of outer oids from the first match in this chunk.
                        if (!outerOidsRead)
                        {
                            outerOidsRead = true;
                            outerOidsPos = 0;
                            outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount - outerLocalPos);
                        }
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsPos = 0;
                            innerOids.ReadArray(innerPos, oidsInner, innerLocalCount - innerLocalPos);
                        }

                        resOuterOids[resultCount] = oidsOuter[outerOidsPos];
                        resInnerOids[resultCount] = oidsInner[innerOidsPos];
                        // Flushes a full batch at resultStart.
                        if (++resultCount == ChunkSize)
                        {
                            outerResultOids.WriteArray(resultStart, resOuterOids, resultCount);
                            innerResultOids.WriteArray(resultStart, resInnerOids, resultCount);
                            resultStart += resultCount;
                            resultCount = 0;
                        }

                        if (firstPos == -1)
                        {
                            firstPos = innerPos;
                        }
                        // At the last row of the inner chunk, advance outer.
                        if (innerPos == innerVals.Count - 1)
                        {
                            outerLocalPos++;
                            outerOidsPos++;
                            outerPos++;
                            continueFirst = true;
                        }
                        else
                        {
                            innerLocalPos++;
                            innerOidsPos++;
                            innerPos++;
                            continueFirst = false;
                        }
                    }
                    else if (cur < inner)
                    {
                        outerLocalPos++;
                        outerOidsPos++;
                        outerPos++;
                        continueFirst = true;
                    }
                    else
                    {
                        innerLocalPos++;
                        innerOidsPos++;
                        innerPos++;
                        continueFirst = false;
                    }
                }
            }
            // Writes the final partial batch.
            outerResultOids.WriteArray(resultStart, resOuterOids, resultCount);
            innerResultOids.WriteArray(resultStart, resInnerOids, resultCount);
        }
#endif

        /// <summary>
        /// Chunked rewinding inner join over decimal values. Equality ignores scale.
        /// </summary>
#if REPEATED_MEMBER
        static void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, decimal[] outerValsBuf, decimal[] innerValsBuf)
        {
            long outerPos = 0, innerPos = 0, resultStart = 0;
            decimal prev = decimal.Zero;
            bool continueFirst = false;
            long firstPos = -1;
            long[] oidsOuter = new long[ChunkSize];
            long[] oidsInner = new long[ChunkSize];
            long[] resOuterOids = new long[ChunkSize];
            long[] resInnerOids = new long[ChunkSize];

            // outerEnd = 0 forces the first outer chunk read.
            long outerEnd = 0;
            int outerLocalCount = 0;
            int outerLocalPos = 0;
            int outerOidsPos = 0;
            bool outerOidsRead = false;

            long innerStart = 0;
            long innerEnd = 0;
            int innerLocalCount = 0;
            int innerLocalPos = 0;
            int innerOidsPos = 0;
            bool innerOidsRead = false;

            // advance 'outer' past nulls
            if (outerVals.AllowNull) // outer column may contain nulls
            {
                decimal nullV = outerVals.NullValue.decimalValue;
                bool isNull = true;
                while (isNull && outerPos < outerVals.Count)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    while (isNull && outerLocalPos < outerLocalCount)
                    {
                        if (outerValsBuf[outerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            outerLocalPos++;
                        }
                    }
                    // A fully null chunk moves on. Otherwise the chunk stays loaded at its first
                    // non-null row.
                    outerPos += outerLocalPos;
                }
            }
            // advance 'inner' past nulls
            if (innerVals.AllowNull) // inner column may contain nulls
            {
                bool isNull = true;
                decimal nullV = innerVals.NullValue.decimalValue;
                while (isNull && innerPos < innerVals.Count)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerStart = innerPos;
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    while (isNull && innerLocalPos < innerLocalCount)
                    {
                        if (innerValsBuf[innerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            innerLocalPos++;
                        }
                    }
                    innerPos += innerLocalPos;
                }
            }

            int resultCount = 0;

            while (outerPos < outerVals.Count && innerPos < innerVals.Count)
            {
                if (outerPos >= outerEnd)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    outerOidsPos = 0;
                    outerOidsRead = false;
                }

                // Reload after running past the chunk end, or after a rewind before innerStart.
                if (innerPos >= innerEnd || innerPos < innerStart)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerStart = innerPos;
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    innerOidsPos = 0;
                    innerOidsRead = false;
                }

                while (outerLocalPos < outerLocalCount && innerLocalPos < innerLocalCount)
                {
                    decimal cur = outerValsBuf[outerLocalPos];
                    if (continueFirst)
                    {
                        continueFirst = false;
                        if (prev == cur && firstPos != -1)
                        {
                            // go back to the first inner match of the repeated value
                            innerPos = firstPos;
                            firstPos = -1;
                            long diff = innerPos - innerStart;
                            if (diff < 0)
                            {
                                // the first match lies before the current inner chunk, re-read it
                                break;
                            }
                            // Keeps the gap between local and oid positions.
                            innerOidsPos = (int)diff + (innerOidsPos - innerLocalPos);
                            innerLocalPos = (int)diff;
                            continue;
                        }
                    }
                    prev = cur;

                    decimal inner = innerValsBuf[innerLocalPos];
                    if (cur == inner)
                    {
                        // Lazy read of outer oids from the first match in this chunk.
                        if (!outerOidsRead)
                        {
                            outerOidsRead = true;
                            outerOidsPos = 0;
                            outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount - outerLocalPos);
                        }
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsPos = 0;
                            innerOids.ReadArray(innerPos, oidsInner, innerLocalCount - innerLocalPos);
                        }

                        resOuterOids[resultCount] = oidsOuter[outerOidsPos];
                        resInnerOids[resultCount] = oidsInner[innerOidsPos];
                        // Flushes a full batch at resultStart.
                        if (++resultCount == ChunkSize)
                        {
                            outerResultOids.WriteArray(resultStart, resOuterOids, resultCount);
                            innerResultOids.WriteArray(resultStart, resInnerOids, resultCount);
                            resultStart += resultCount;
                            resultCount = 0;
                        }

                        if (firstPos == -1)
                        {
                            firstPos = innerPos;
                        }
                        // At the last row of the inner chunk, advance outer.
                        if (innerPos == innerVals.Count - 1)
                        {
                            outerLocalPos++;
                            outerOidsPos++;
                            outerPos++;
                            continueFirst = true;
                        }
                        else
                        {
                            innerLocalPos++;
                            innerOidsPos++;
                            innerPos++;
                            continueFirst = false;
                        }
                    }
                    else if (cur < inner)
                    {
                        outerLocalPos++;
                        outerOidsPos++;
                        outerPos++;
                        continueFirst = true;
                    }
                    else
                    {
                        innerLocalPos++;
                        innerOidsPos++;
                        innerPos++;
                        continueFirst = false;
                    }
                }
            }
            // Writes the final partial batch.
            outerResultOids.WriteArray(resultStart, resOuterOids, resultCount);
            innerResultOids.WriteArray(resultStart, resInnerOids, resultCount);
        }
#endif

        /// <summary>
        /// Chunked rewinding inner join over decoded strings. Equality and order both come from
        /// string.Compare, so matching uses the same culture-sensitive order as the &lt; test and
        /// must agree with the index sort.
        /// </summary>
#if REPEATED_MEMBER
        static void InnerJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl outerResultOids, ColumnImpl innerResultOids, string[] outerValsBuf, string[] innerValsBuf)
        {
            long outerPos = 0, innerPos = 0, resultStart = 0;
            // null sorts before any string in string.Compare. prev is only compared after its
            // first assignment.
            string prev = null;
            bool continueFirst = false;
            long firstPos = -1;
            long[] oidsOuter = new long[ChunkSize];
            long[] oidsInner = new long[ChunkSize];
            long[] resOuterOids = new long[ChunkSize];
            long[] resInnerOids = new long[ChunkSize];

            long outerEnd = 0;
            int outerLocalCount = 0;
            int outerLocalPos = 0;
            int outerOidsPos = 0;
            bool outerOidsRead = false;

            long innerStart = 0;
            long innerEnd = 0;
            int innerLocalCount = 0;
            int innerLocalPos = 0;
            int innerOidsPos = 0;
            bool innerOidsRead = false;

            // advance 'outer' past nulls
            if (outerVals.AllowNull) // outer column may contain nulls
            {
                // String nulls are null references, and != tests them by reference, so an empty
                // string is not a null row.
                string nullV = null;
                bool isNull = true;
                while (isNull && outerPos < outerVals.Count)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    while (isNull && outerLocalPos < outerLocalCount)
                    {
                        if (outerValsBuf[outerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            outerLocalPos++;
                        }
                    }
                    outerPos += outerLocalPos;
                }
            }
            // advance 'inner' past nulls
            if (innerVals.AllowNull) // inner column may contain nulls
            {
                bool isNull = true;
                // On the inner side the null row is likewise a null reference.
                string nullV = null;
                while (isNull && innerPos < innerVals.Count)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerStart = innerPos;
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    while (isNull && innerLocalPos < innerLocalCount)
                    {
                        if (innerValsBuf[innerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            innerLocalPos++;
                        }
                    }
                    innerPos += innerLocalPos;
                }
            }

            int resultCount = 0;

            while (outerPos < outerVals.Count && innerPos < innerVals.Count)
            {
                if (outerPos >= outerEnd)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    outerOidsPos = 0;
                    outerOidsRead = false;
                }

                // Reload after running past the chunk end, or after a rewind before innerStart.
                if (innerPos >= innerEnd || innerPos < innerStart)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerStart = innerPos;
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    innerOidsPos = 0;
                    innerOidsRead = false;
                }

                while (outerLocalPos < outerLocalCount && innerLocalPos < innerLocalCount)
                {
                    string cur = outerValsBuf[outerLocalPos];
                    if (continueFirst)
                    {
                        continueFirst = false;
                        // A repeated value means string.Compare returns 0, not reference equality.
                        if (string.Compare(prev, cur) == 0 && firstPos != -1)
                        {
                            // go back to the first inner match of the repeated value
                            innerPos = firstPos;
                            firstPos = -1;
                            long diff = innerPos - innerStart;
                            if (diff < 0)
                            {
                                // the first match lies before the current inner chunk, re-read it
                                break;
                            }
                            // Keeps the gap between local and oid positions.
                            innerOidsPos = (int)diff + (innerOidsPos - innerLocalPos);
                            innerLocalPos = (int)diff;
                            continue;
                        }
                    }
                    prev = cur;

                    string inner = innerValsBuf[innerLocalPos];
                    // Two different strings that string.Compare treats as equal are paired.
                    if (string.Compare(cur, inner) == 0)
                    {
                        // Lazy read of outer oids from the first match in this chunk.
                        if (!outerOidsRead)
                        {
                            outerOidsRead = true;
                            outerOidsPos = 0;
                            outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount - outerLocalPos);
                        }
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsPos = 0;
                            innerOids.ReadArray(innerPos, oidsInner, innerLocalCount - innerLocalPos);
                        }

                        resOuterOids[resultCount] = oidsOuter[outerOidsPos];
                        resInnerOids[resultCount] = oidsInner[innerOidsPos];
                        // Flushes a full batch at resultStart.
                        if (++resultCount == ChunkSize)
                        {
                            outerResultOids.WriteArray(resultStart, resOuterOids, resultCount);
                            innerResultOids.WriteArray(resultStart, resInnerOids, resultCount);
                            resultStart += resultCount;
                            resultCount = 0;
                        }

                        if (firstPos == -1)
                        {
                            firstPos = innerPos;
                        }
                        // At the last row of the inner chunk, advance outer.
                        if (innerPos == innerVals.Count - 1)
                        {
                            outerLocalPos++;
                            outerOidsPos++;
                            outerPos++;
                            continueFirst = true;
                        }
                        else
                        {
                            innerLocalPos++;
                            innerOidsPos++;
                            innerPos++;
                            continueFirst = false;
                        }
                    }
                    else if (string.Compare(cur, inner) < 0)
                    {
                        outerLocalPos++;
                        outerOidsPos++;
                        outerPos++;
                        continueFirst = true;
                    }
                    else
                    {
                        innerLocalPos++;
                        innerOidsPos++;
                        innerPos++;
                        continueFirst = false;
                    }
                }
            }
            // Writes the final partial batch.
            outerResultOids.WriteArray(resultStart, resOuterOids, resultCount);
            innerResultOids.WriteArray(resultStart, resInnerOids, resultCount);
        }
#endif

        /// <summary>
        /// Chunked outer join over long values. Every outer row gets one Write(outer oid, inner oid
        /// or -1), and j never moves on a match, so equal outer rows share the first inner row of
        /// the run. Example: outer [1,2,2,5] and inner [2,2,4] give -1, inner oid at 0, inner oid
        /// at 0, -1.
        /// </summary>
#if REPEATED_MEMBER
        static void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, long[] outerValsBuf, long[] innerValsBuf)
        {
            // Outer oids are read with every outer chunk because every outer row is written. Inner
            // oids are read only after a match in the chunk.
            long[] oidsOuter = new long[ChunkSize];
            long[] oidsInner = new long[ChunkSize];

            long outerPos = 0;
            // outerEnd = 0 forces the first outer chunk read in the main loop.
            long outerEnd = 0;
            int outerLocalCount = 0;
            int outerLocalPos = 0;

            long innerPos = 0;
            long innerEnd = 0;
            int innerLocalCount = 0;
            int innerLocalPos = 0;
            int innerOidsPos = 0;
            bool innerOidsRead = false;

            // advance 'outer' past nulls
            if (outerVals.AllowNull) // outer column may contain nulls
            {
                long nullV = outerVals.NullValue.longValue;
                bool isNull = true;
                while (isNull && outerPos < outerVals.Count)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    // Null rows need their oids to receive -1, so oids are read along with the
                    // values.
                    outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    while (isNull && outerLocalPos < outerLocalCount)
                    {
                        if (outerValsBuf[outerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            // Each leading null outer row gets -1 as it is passed.
                            innerResultOids.Write(oidsOuter[outerLocalPos++], -1L);
                        }
                    }
                    // A fully null chunk moves on. Otherwise the chunk stays loaded at the first
                    // non-null row.
                    outerPos += outerLocalPos;
                }
            }
            // advance 'inner' past nulls
            if (innerVals.AllowNull) // inner column may contain nulls
            {
                bool isNull = true;
                long nullV = innerVals.NullValue.longValue;
                while (isNull && innerPos < innerVals.Count)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    while (isNull && innerLocalPos < innerLocalCount)
                    {
                        if (innerValsBuf[innerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            innerLocalPos++;
                        }
                    }
                    // innerPos now points at the first non-null inner row of the loaded chunk.
                    innerPos += innerLocalPos;
                }
            }

            // Each pass reloads the exhausted side. The trailing loop handles outer rows left
            // after inner runs out.
            while (outerPos < outerVals.Count && innerPos < innerVals.Count)
            {
                // A new outer chunk brings its oids with it.
                if (outerPos >= outerEnd)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                }

                // The inner side only moves forward here, so a reload happens only past the chunk
                // end.
                if (innerPos >= innerEnd)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    innerOidsPos = 0;
                    innerOidsRead = false;
                }

                // Runs until either loaded chunk is exhausted.
                while (outerLocalPos < outerLocalCount && innerLocalPos < innerLocalCount)
                {
                    long cur = outerValsBuf[outerLocalPos];
                    long inner = innerValsBuf[innerLocalPos];
                    if (cur == inner)
                    {
                        // Inner oids are read from innerPos to the chunk end, and innerOidsPos = 0
                        // lines up with the current innerLocalPos.
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsPos = 0;
                            innerOids.ReadArray(innerPos, oidsInner, innerLocalCount - innerLocalPos);
                        }
                        // Only the outer side advances, so the next outer row is compared with the
                        // same inner row.
                        innerResultOids.Write(oidsOuter[outerLocalPos], oidsInner[innerOidsPos]);
                        outerLocalPos++;
                        outerPos++;
                    }
                    else if (cur < inner)
                    {
                        // No inner row left can match cur, so this outer row gets -1.
                        innerResultOids.Write(oidsOuter[outerLocalPos], -1L);
                        outerLocalPos++;
                        outerPos++;
                    }
                    else
                    {
                        // innerOidsPos moves with innerLocalPos. Before the oids are read its
                        // value is unused, and it resets to 0 on the read.
                        innerLocalPos++;
                        innerOidsPos++;
                        innerPos++;
                    }
                }
            }
            // remaining outer values have no match
            while (outerPos < outerVals.Count)
            {
                // The read starts at outerPos, which may be mid-chunk, so local positions restart
                // at 0. Only oids are needed, because every remaining row gets -1.
                outerLocalPos = 0;
                outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                while (outerLocalPos < outerLocalCount)
                {
                    innerResultOids.Write(oidsOuter[outerLocalPos++], -1L);
                }
                outerPos += outerLocalCount;
            }
        }
#endif

        /// <summary>
        /// Chunked outer join over int values: one Write per outer row, of the first matching inner
        /// oid or -1.
        /// </summary>
#if REPEATED_MEMBER
        static void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, int[] outerValsBuf, int[] innerValsBuf)
        {
            long[] oidsOuter = new long[ChunkSize];
            long[] oidsInner = new long[ChunkSize];

            long outerPos = 0;
            // outerEnd = 0 forces the first outer chunk read.
            long outerEnd = 0;
            int outerLocalCount = 0;
            int outerLocalPos = 0;

            long innerPos = 0;
            long innerEnd = 0;
            int innerLocalCount = 0;
            int innerLocalPos = 0;
            int innerOidsPos = 0;
            bool innerOidsRead = false;

            // advance 'outer' past nulls
            if (outerVals.AllowNull) // outer column may contain nulls
            {
                int nullV = outerVals.NullValue.intValue;
                bool isNull = true;
                while (isNull && outerPos < outerVals.Count)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    // Outer oids are read with the values so null rows can receive -1.
                    outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    while (isNull && outerLocalPos < outerLocalCount)
                    {
                        if (outerValsBuf[outerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            // Leading null outer rows get -1.
                            innerResultOids.Write(oidsOuter[outerLocalPos++], -1L);
                        }
                    }
                    outerPos += outerLocalPos;
                }
            }
            // advance 'inner' past nulls
            if (innerVals.AllowNull) // inner column may contain nulls
            {
                bool isNull = true;
                int nullV = innerVals.NullValue.intValue;
                while (isNull && innerPos < innerVals.Count)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    while (isNull && innerLocalPos < innerLocalCount)
                    {
                        if (innerValsBuf[innerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            innerLocalPos++;
                        }
                    }
                    innerPos += innerLocalPos;
                }
            }

            while (outerPos < outerVals.Count && innerPos < innerVals.Count)
            {
                if (outerPos >= outerEnd)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                }

                // Inner moves only forward, so reload only past the chunk end.
                if (innerPos >= innerEnd)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    innerOidsPos = 0;
                    innerOidsRead = false;
                }

                while (outerLocalPos < outerLocalCount && innerLocalPos < innerLocalCount)
                {
                    int cur = outerValsBuf[outerLocalPos];
                    int inner = innerValsBuf[innerLocalPos];
                    if (cur == inner)
                    {
                        // Lazy read of inner oids from the first match in this chunk.
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsPos = 0;
                            innerOids.ReadArray(innerPos, oidsInner, innerLocalCount - innerLocalPos);
                        }
                        // A match advances only the outer side.
                        innerResultOids.Write(oidsOuter[outerLocalPos], oidsInner[innerOidsPos]);
                        outerLocalPos++;
                        outerPos++;
                    }
                    else if (cur < inner)
                    {
                        // Inner is above cur, so write -1.
                        innerResultOids.Write(oidsOuter[outerLocalPos], -1L);
                        outerLocalPos++;
                        outerPos++;
                    }
                    else
                    {
                        innerLocalPos++;
                        innerOidsPos++;
                        innerPos++;
                    }
                }
            }
            // remaining outer values have no match
            while (outerPos < outerVals.Count)
            {
                // Remaining rows need only their oids. Positions restart at 0 because the read
                // starts at outerPos.
                outerLocalPos = 0;
                outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                while (outerLocalPos < outerLocalCount)
                {
                    innerResultOids.Write(oidsOuter[outerLocalPos++], -1L);
                }
                outerPos += outerLocalCount;
            }
        }
#endif

        /// <summary>
        /// Chunked outer join over short values, with the same layout as the long version.
        /// </summary>
#if REPEATED_MEMBER
        static void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, short[] outerValsBuf, short[] innerValsBuf)
        {
            long[] oidsOuter = new long[ChunkSize];
            long[] oidsInner = new long[ChunkSize];

            long outerPos = 0;
            // outerEnd = 0 forces the first outer chunk read.
            long outerEnd = 0;
            int outerLocalCount = 0;
            int outerLocalPos = 0;

            long innerPos = 0;
            long innerEnd = 0;
            int innerLocalCount = 0;
            int innerLocalPos = 0;
            int innerOidsPos = 0;
            bool innerOidsRead = false;

            // advance 'outer' past nulls
            if (outerVals.AllowNull) // outer column may contain nulls
            {
                short nullV = outerVals.NullValue.shortValue;
                bool isNull = true;
                while (isNull && outerPos < outerVals.Count)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    while (isNull && outerLocalPos < outerLocalCount)
                    {
                        if (outerValsBuf[outerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            // Leading null outer rows get -1.
                            innerResultOids.Write(oidsOuter[outerLocalPos++], -1L);
                        }
                    }
                    outerPos += outerLocalPos;
                }
            }
            // advance 'inner' past nulls
            if (innerVals.AllowNull) // inner column may contain nulls
            {
                bool isNull = true;
                short nullV = innerVals.NullValue.shortValue;
                while (isNull && innerPos < innerVals.Count)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    while (isNull && innerLocalPos < innerLocalCount)
                    {
                        if (innerValsBuf[innerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            innerLocalPos++;
                        }
                    }
                    innerPos += innerLocalPos;
                }
            }

            while (outerPos < outerVals.Count && innerPos < innerVals.Count)
            {
                if (outerPos >= outerEnd)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                }

                // Inner moves only forward, so reload only past the chunk end.
                if (innerPos >= innerEnd)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    innerOidsPos = 0;
                    innerOidsRead = false;
                }

                while (outerLocalPos < outerLocalCount && innerLocalPos < innerLocalCount)
                {
                    short cur = outerValsBuf[outerLocalPos];
                    short inner = innerValsBuf[innerLocalPos];
                    if (cur == inner)
                    {
                        // Lazy read of inner oids from the first match in this chunk.
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsPos = 0;
                            innerOids.ReadArray(innerPos, oidsInner, innerLocalCount - innerLocalPos);
                        }
                        // A match advances only the outer side.
                        innerResultOids.Write(oidsOuter[outerLocalPos], oidsInner[innerOidsPos]);
                        outerLocalPos++;
                        outerPos++;
                    }
                    else if (cur < inner)
                    {
                        // Inner is above cur, so write -1.
                        innerResultOids.Write(oidsOuter[outerLocalPos], -1L);
                        outerLocalPos++;
                        outerPos++;
                    }
                    else
                    {
                        innerLocalPos++;
                        innerOidsPos++;
                        innerPos++;
                    }
                }
            }
            // remaining outer values have no match
            while (outerPos < outerVals.Count)
            {
                // Remaining outer rows get -1 from their oids alone.
                outerLocalPos = 0;
                outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                while (outerLocalPos < outerLocalCount)
                {
                    innerResultOids.Write(oidsOuter[outerLocalPos++], -1L);
                }
                outerPos += outerLocalCount;
            }
        }
#endif

        /// <summary>
        /// Chunked outer join over sbyte values, with the same layout as the long version.
        /// </summary>
#if REPEATED_MEMBER
        static void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, sbyte[] outerValsBuf, sbyte[] innerValsBuf)
        {
            long[] oidsOuter = new long[ChunkSize];
            long[] oidsInner = new long[ChunkSize];

            long outerPos = 0;
            // outerEnd = 0 forces the first outer chunk read.
            long outerEnd = 0;
            int outerLocalCount = 0;
            int outerLocalPos = 0;

            long innerPos = 0;
            long innerEnd = 0;
            int innerLocalCount = 0;
            int innerLocalPos = 0;
            int innerOidsPos = 0;
            bool innerOidsRead = false;

            // advance 'outer' past nulls
            if (outerVals.AllowNull) // outer column may contain nulls
            {
                sbyte nullV = outerVals.NullValue.sbyteValue;
                bool isNull = true;
                while (isNull && outerPos < outerVals.Count)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    while (isNull && outerLocalPos < outerLocalCount)
                    {
                        if (outerValsBuf[outerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            // Leading null outer rows get -1.
                            innerResultOids.Write(oidsOuter[outerLocalPos++], -1L);
                        }
                    }
                    outerPos += outerLocalPos;
                }
            }
            // advance 'inner' past nulls
            if (innerVals.AllowNull) // inner column may contain nulls
            {
                bool isNull = true;
                sbyte nullV = innerVals.NullValue.sbyteValue;
                while (isNull && innerPos < innerVals.Count)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    while (isNull && innerLocalPos < innerLocalCount)
                    {
                        if (innerValsBuf[innerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            innerLocalPos++;
                        }
                    }
                    innerPos += innerLocalPos;
                }
            }

            while (outerPos < outerVals.Count && innerPos < innerVals.Count)
            {
                if (outerPos >= outerEnd)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                }

                // Inner moves only forward, so reload only past the chunk end.
                if (innerPos >= innerEnd)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    innerOidsPos = 0;
                    innerOidsRead = false;
                }

                while (outerLocalPos < outerLocalCount && innerLocalPos < innerLocalCount)
                {
                    sbyte cur = outerValsBuf[outerLocalPos];
                    sbyte inner = innerValsBuf[innerLocalPos];
                    if (cur == inner)
                    {
                        // Lazy read of inner oids from the first match in this chunk.
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsPos = 0;
                            innerOids.ReadArray(innerPos, oidsInner, innerLocalCount - innerLocalPos);
                        }
                        // A match advances only the outer side.
                        innerResultOids.Write(oidsOuter[outerLocalPos], oidsInner[innerOidsPos]);
                        outerLocalPos++;
                        outerPos++;
                    }
                    else if (cur < inner)
                    {
                        // Inner is above cur, so write -1.
                        innerResultOids.Write(oidsOuter[outerLocalPos], -1L);
                        outerLocalPos++;
                        outerPos++;
                    }
                    else
                    {
                        innerLocalPos++;
                        innerOidsPos++;
                        innerPos++;
                    }
                }
            }
            // remaining outer values have no match
            while (outerPos < outerVals.Count)
            {
                // Remaining outer rows get -1 from their oids alone.
                outerLocalPos = 0;
                outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                while (outerLocalPos < outerLocalCount)
                {
                    innerResultOids.Write(oidsOuter[outerLocalPos++], -1L);
                }
                outerPos += outerLocalCount;
            }
        }
#endif

        /// <summary>
        /// Chunked outer join over byte values, with the same layout as the long version.
        /// </summary>
#if REPEATED_MEMBER
        static void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, byte[] outerValsBuf, byte[] innerValsBuf)
        {
            long[] oidsOuter = new long[ChunkSize];
            long[] oidsInner = new long[ChunkSize];

            long outerPos = 0;
            // outerEnd = 0 forces the first outer chunk read.
            long outerEnd = 0;
            int outerLocalCount = 0;
            int outerLocalPos = 0;

            long innerPos = 0;
            long innerEnd = 0;
            int innerLocalCount = 0;
            int innerLocalPos = 0;
            int innerOidsPos = 0;
            bool innerOidsRead = false;

            // advance 'outer' past nulls
            if (outerVals.AllowNull) // outer column may contain nulls
            {
                byte nullV = outerVals.NullValue.byteValue;
                bool isNull = true;
                while (isNull && outerPos < outerVals.Count)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    while (isNull && outerLocalPos < outerLocalCount)
                    {
                        if (outerValsBuf[outerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            // Leading null outer rows get -1.
                            innerResultOids.Write(oidsOuter[outerLocalPos++], -1L);
                        }
                    }
                    outerPos += outerLocalPos;
                }
            }
            // advance 'inner' past nulls
            if (innerVals.AllowNull) // inner column may contain nulls
            {
                bool isNull = true;
                byte nullV = innerVals.NullValue.byteValue;
                while (isNull && innerPos < innerVals.Count)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    while (isNull && innerLocalPos < innerLocalCount)
                    {
                        if (innerValsBuf[innerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            innerLocalPos++;
                        }
                    }
                    innerPos += innerLocalPos;
                }
            }

            while (outerPos < outerVals.Count && innerPos < innerVals.Count)
            {
                if (outerPos >= outerEnd)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                }

                // Inner moves only forward, so reload only past the chunk end.
                if (innerPos >= innerEnd)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    innerOidsPos = 0;
                    innerOidsRead = false;
                }

                while (outerLocalPos < outerLocalCount && innerLocalPos < innerLocalCount)
                {
                    byte cur = outerValsBuf[outerLocalPos];
                    byte inner = innerValsBuf[innerLocalPos];
                    if (cur == inner)
                    {
                        // Lazy read of inner oids from the first match in this chunk.
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsPos = 0;
                            innerOids.ReadArray(innerPos, oidsInner, innerLocalCount - innerLocalPos);
                        }
                        // A match advances only the outer side.
                        innerResultOids.Write(oidsOuter[outerLocalPos], oidsInner[innerOidsPos]);
                        outerLocalPos++;
                        outerPos++;
                    }
                    else if (cur < inner)
                    {
                        // Inner is above cur, so write -1.
                        innerResultOids.Write(oidsOuter[outerLocalPos], -1L);
                        outerLocalPos++;
                        outerPos++;
                    }
                    else
                    {
                        innerLocalPos++;
                        innerOidsPos++;
                        innerPos++;
                    }
                }
            }
            // remaining outer values have no match
            while (outerPos < outerVals.Count)
            {
                // Remaining outer rows get -1 from their oids alone.
                outerLocalPos = 0;
                outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                while (outerLocalPos < outerLocalCount)
                {
                    innerResultOids.Write(oidsOuter[outerLocalPos++], -1L);
                }
                outerPos += outerLocalCount;
            }
        }
#endif

        /// <summary>
        /// Chunked outer join over char values, compared by code unit.
        /// </summary>
#if REPEATED_MEMBER
        static void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, char[] outerValsBuf, char[] innerValsBuf)
        {
            long[] oidsOuter = new long[ChunkSize];
            long[] oidsInner = new long[ChunkSize];

            long outerPos = 0;
            // outerEnd = 0 forces the first outer chunk read.
            long outerEnd = 0;
            int outerLocalCount = 0;
            int outerLocalPos = 0;

            long innerPos = 0;
            long innerEnd = 0;
            int innerLocalCount = 0;
            int innerLocalPos = 0;
            int innerOidsPos = 0;
            bool innerOidsRead = false;

            // advance 'outer' past nulls
            if (outerVals.AllowNull) // outer column may contain nulls
            {
                char nullV = outerVals.NullValue.charValue;
                bool isNull = true;
                while (isNull && outerPos < outerVals.Count)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    while (isNull && outerLocalPos < outerLocalCount)
                    {
                        if (outerValsBuf[outerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            // Leading null outer rows get -1.
                            innerResultOids.Write(oidsOuter[outerLocalPos++], -1L);
                        }
                    }
                    outerPos += outerLocalPos;
                }
            }
            // advance 'inner' past nulls
            if (innerVals.AllowNull) // inner column may contain nulls
            {
                bool isNull = true;
                char nullV = innerVals.NullValue.charValue;
                while (isNull && innerPos < innerVals.Count)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    while (isNull && innerLocalPos < innerLocalCount)
                    {
                        if (innerValsBuf[innerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            innerLocalPos++;
                        }
                    }
                    innerPos += innerLocalPos;
                }
            }

            while (outerPos < outerVals.Count && innerPos < innerVals.Count)
            {
                if (outerPos >= outerEnd)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                }

                // Inner moves only forward, so reload only past the chunk end.
                if (innerPos >= innerEnd)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    innerOidsPos = 0;
                    innerOidsRead = false;
                }

                while (outerLocalPos < outerLocalCount && innerLocalPos < innerLocalCount)
                {
                    char cur = outerValsBuf[outerLocalPos];
                    char inner = innerValsBuf[innerLocalPos];
                    if (cur == inner)
                    {
                        // Lazy read of inner oids from the first match in this chunk.
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsPos = 0;
                            innerOids.ReadArray(innerPos, oidsInner, innerLocalCount - innerLocalPos);
                        }
                        // A match advances only the outer side.
                        innerResultOids.Write(oidsOuter[outerLocalPos], oidsInner[innerOidsPos]);
                        outerLocalPos++;
                        outerPos++;
                    }
                    else if (cur < inner)
                    {
                        // Inner is above cur, so write -1.
                        innerResultOids.Write(oidsOuter[outerLocalPos], -1L);
                        outerLocalPos++;
                        outerPos++;
                    }
                    else
                    {
                        innerLocalPos++;
                        innerOidsPos++;
                        innerPos++;
                    }
                }
            }
            // remaining outer values have no match
            while (outerPos < outerVals.Count)
            {
                // Remaining outer rows get -1 from their oids alone.
                outerLocalPos = 0;
                outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                while (outerLocalPos < outerLocalCount)
                {
                    innerResultOids.Write(oidsOuter[outerLocalPos++], -1L);
                }
                outerPos += outerLocalCount;
            }
        }
#endif

        /// <summary>
        /// Chunked outer join over double values. A NaN outer row never matches.
        /// </summary>
#if REPEATED_MEMBER
        static void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, double[] outerValsBuf, double[] innerValsBuf)
        {
            long[] oidsOuter = new long[ChunkSize];
            long[] oidsInner = new long[ChunkSize];

            long outerPos = 0;
            // outerEnd = 0 forces the first outer chunk read.
            long outerEnd = 0;
            int outerLocalCount = 0;
            int outerLocalPos = 0;

            long innerPos = 0;
            long innerEnd = 0;
            int innerLocalCount = 0;
            int innerLocalPos = 0;
            int innerOidsPos = 0;
            bool innerOidsRead = false;

            // advance 'outer' past nulls
            if (outerVals.AllowNull) // outer column may contain nulls
            {
                double nullV = outerVals.NullValue.doubleValue;
                bool isNull = true;
                while (isNull && outerPos < outerVals.Count)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    while (isNull && outerLocalPos < outerLocalCount)
                    {
                        if (outerValsBuf[outerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            // Leading null outer rows get -1.
                            innerResultOids.Write(oidsOuter[outerLocalPos++], -1L);
                        }
                    }
                    outerPos += outerLocalPos;
                }
            }
            // advance 'inner' past nulls
            if (innerVals.AllowNull) // inner column may contain nulls
            {
                bool isNull = true;
                double nullV = innerVals.NullValue.doubleValue;
                while (isNull && innerPos < innerVals.Count)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    while (isNull && innerLocalPos < innerLocalCount)
                    {
                        if (innerValsBuf[innerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            innerLocalPos++;
                        }
                    }
                    innerPos += innerLocalPos;
                }
            }

            while (outerPos < outerVals.Count && innerPos < innerVals.Count)
            {
                if (outerPos >= outerEnd)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                }

                // Inner moves only forward, so reload only past the chunk end.
                if (innerPos >= innerEnd)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    innerOidsPos = 0;
                    innerOidsRead = false;
                }

                while (outerLocalPos < outerLocalCount && innerLocalPos < innerLocalCount)
                {
                    double cur = outerValsBuf[outerLocalPos];
                    double inner = innerValsBuf[innerLocalPos];
                    if (cur == inner)
                    {
                        // Lazy read of inner oids from the first match in this chunk.
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsPos = 0;
                            innerOids.ReadArray(innerPos, oidsInner, innerLocalCount - innerLocalPos);
                        }
                        // A match advances only the outer side.
                        innerResultOids.Write(oidsOuter[outerLocalPos], oidsInner[innerOidsPos]);
                        outerLocalPos++;
                        outerPos++;
                    }
                    else if (cur < inner)
                    {
                        // Inner is above cur, so write -1.
                        innerResultOids.Write(oidsOuter[outerLocalPos], -1L);
                        outerLocalPos++;
                        outerPos++;
                    }
                    else
                    {
                        innerLocalPos++;
                        innerOidsPos++;
                        innerPos++;
                    }
                }
            }
            // remaining outer values have no match
            while (outerPos < outerVals.Count)
            {
                // Remaining outer rows get -1 from their oids alone.
                outerLocalPos = 0;
                outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                while (outerLocalPos < outerLocalCount)
                {
                    innerResultOids.Write(oidsOuter[outerLocalPos++], -1L);
                }
                outerPos += outerLocalCount;
            }
        }
#endif

        /// <summary>
        /// Chunked outer join over float values. A NaN outer row never matches.
        /// </summary>
#if REPEATED_MEMBER
        static void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, float[] outerValsBuf, float[] innerValsBuf)
        {
            long[] oidsOuter = new long[ChunkSize];
            long[] oidsInner = new long[ChunkSize];

            long outerPos = 0;
            // outerEnd = 0 forces the first outer chunk read.
            long outerEnd = 0;
            int outerLocalCount = 0;
            int outerLocalPos = 0;

            long innerPos = 0;
            long innerEnd = 0;
            int innerLocalCount = 0;
            int innerLocalPos = 0;
            int innerOidsPos = 0;
            bool innerOidsRead = false;

            // advance 'outer' past nulls
            if (outerVals.AllowNull) // outer column may contain nulls
            {
                float nullV = outerVals.NullValue.floatValue;
                bool isNull = true;
                while (isNull && outerPos < outerVals.Count)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    while (isNull && outerLocalPos < outerLocalCount)
                    {
                        if (outerValsBuf[outerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            // Leading null outer rows get -1.
                            innerResultOids.Write(oidsOuter[outerLocalPos++], -1L);
                        }
                    }
                    outerPos += outerLocalPos;
                }
            }
            // advance 'inner' past nulls
            if (innerVals.AllowNull) // inner column may contain nulls
            {
                bool isNull = true;
                float nullV = innerVals.NullValue.floatValue;
                while (isNull && innerPos < innerVals.Count)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    while (isNull && innerLocalPos < innerLocalCount)
                    {
                        if (innerValsBuf[innerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            innerLocalPos++;
                        }
                    }
                    innerPos += innerLocalPos;
                }
            }

            while (outerPos < outerVals.Count && innerPos < innerVals.Count)
            {
                if (outerPos >= outerEnd)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                }

                // Inner moves only forward, so reload only past the chunk end.
                if (innerPos >= innerEnd)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    innerOidsPos = 0;
                    innerOidsRead = false;
                }

                while (outerLocalPos < outerLocalCount && innerLocalPos < innerLocalCount)
                {
                    float cur = outerValsBuf[outerLocalPos];
                    float inner = innerValsBuf[innerLocalPos];
                    if (cur == inner)
                    {
                        // Lazy read of inner oids from the first match in this chunk.
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsPos = 0;
                            innerOids.ReadArray(innerPos, oidsInner, innerLocalCount - innerLocalPos);
                        }
                        // A match advances only the outer side.
                        innerResultOids.Write(oidsOuter[outerLocalPos], oidsInner[innerOidsPos]);
                        outerLocalPos++;
                        outerPos++;
                    }
                    else if (cur < inner)
                    {
                        // Inner is above cur, so write -1.
                        innerResultOids.Write(oidsOuter[outerLocalPos], -1L);
                        outerLocalPos++;
                        outerPos++;
                    }
                    else
                    {
                        innerLocalPos++;
                        innerOidsPos++;
                        innerPos++;
                    }
                }
            }
            // remaining outer values have no match
            while (outerPos < outerVals.Count)
            {
                // Remaining outer rows get -1 from their oids alone.
                outerLocalPos = 0;
                outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                while (outerLocalPos < outerLocalCount)
                {
                    innerResultOids.Write(oidsOuter[outerLocalPos++], -1L);
                }
                outerPos += outerLocalCount;
            }
        }
#endif

        /// <summary>
        /// Chunked outer join over decimal values. Equality ignores scale.
        /// </summary>
#if REPEATED_MEMBER
        static void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, decimal[] outerValsBuf, decimal[] innerValsBuf)
        {
            long[] oidsOuter = new long[ChunkSize];
            long[] oidsInner = new long[ChunkSize];

            long outerPos = 0;
            // outerEnd = 0 forces the first outer chunk read.
            long outerEnd = 0;
            int outerLocalCount = 0;
            int outerLocalPos = 0;

            long innerPos = 0;
            long innerEnd = 0;
            int innerLocalCount = 0;
            int innerLocalPos = 0;
            int innerOidsPos = 0;
            bool innerOidsRead = false;

            // advance 'outer' past nulls
            if (outerVals.AllowNull) // outer column may contain nulls
            {
                decimal nullV = outerVals.NullValue.decimalValue;
                bool isNull = true;
                while (isNull && outerPos < outerVals.Count)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    while (isNull && outerLocalPos < outerLocalCount)
                    {
                        if (outerValsBuf[outerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            // Leading null outer rows get -1.
                            innerResultOids.Write(oidsOuter[outerLocalPos++], -1L);
                        }
                    }
                    outerPos += outerLocalPos;
                }
            }
            // advance 'inner' past nulls
            if (innerVals.AllowNull) // inner column may contain nulls
            {
                bool isNull = true;
                decimal nullV = innerVals.NullValue.decimalValue;
                while (isNull && innerPos < innerVals.Count)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    while (isNull && innerLocalPos < innerLocalCount)
                    {
                        if (innerValsBuf[innerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            innerLocalPos++;
                        }
                    }
                    innerPos += innerLocalPos;
                }
            }

            while (outerPos < outerVals.Count && innerPos < innerVals.Count)
            {
                if (outerPos >= outerEnd)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                }

                // Inner moves only forward, so reload only past the chunk end.
                if (innerPos >= innerEnd)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    innerOidsPos = 0;
                    innerOidsRead = false;
                }

                while (outerLocalPos < outerLocalCount && innerLocalPos < innerLocalCount)
                {
                    decimal cur = outerValsBuf[outerLocalPos];
                    decimal inner = innerValsBuf[innerLocalPos];
                    if (cur == inner)
                    {
                        // Lazy read of inner oids from the first match in this chunk.
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsPos = 0;
                            innerOids.ReadArray(innerPos, oidsInner, innerLocalCount - innerLocalPos);
                        }
                        // A match advances only the outer side.
                        innerResultOids.Write(oidsOuter[outerLocalPos], oidsInner[innerOidsPos]);
                        outerLocalPos++;
                        outerPos++;
                    }
                    else if (cur < inner)
                    {
                        // Inner is above cur, so write -1.
                        innerResultOids.Write(oidsOuter[outerLocalPos], -1L);
                        outerLocalPos++;
                        outerPos++;
                    }
                    else
                    {
                        innerLocalPos++;
                        innerOidsPos++;
                        innerPos++;
                    }
                }
            }
            // remaining outer values have no match
            while (outerPos < outerVals.Count)
            {
                // Remaining outer rows get -1 from their oids alone.
                outerLocalPos = 0;
                outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                while (outerLocalPos < outerLocalCount)
                {
                    innerResultOids.Write(oidsOuter[outerLocalPos++], -1L);
                }
                outerPos += outerLocalCount;
            }
        }
#endif

        /// <summary>
        /// Chunked outer join over decoded strings. Order and equality both come from
        /// string.Compare, which must agree with the index sort.
        /// </summary>
#if REPEATED_MEMBER
        static void OuterJoin(ColumnImpl outerVals, ColumnImpl innerVals, ColumnImpl outerOids, ColumnImpl innerOids, ColumnImpl innerResultOids, string[] outerValsBuf, string[] innerValsBuf)
        {
            long[] oidsOuter = new long[ChunkSize];
            long[] oidsInner = new long[ChunkSize];

            long outerPos = 0;
            // outerEnd = 0 forces the first outer chunk read.
            long outerEnd = 0;
            int outerLocalCount = 0;
            int outerLocalPos = 0;

            long innerPos = 0;
            long innerEnd = 0;
            int innerLocalCount = 0;
            int innerLocalPos = 0;
            int innerOidsPos = 0;
            bool innerOidsRead = false;

            // advance 'outer' past nulls
            if (outerVals.AllowNull) // outer column may contain nulls
            {
                // Null rows are null references, and an empty string counts as a value.
                string nullV = null;
                bool isNull = true;
                while (isNull && outerPos < outerVals.Count)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                    while (isNull && outerLocalPos < outerLocalCount)
                    {
                        if (outerValsBuf[outerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            // Leading null outer rows get -1.
                            innerResultOids.Write(oidsOuter[outerLocalPos++], -1L);
                        }
                    }
                    outerPos += outerLocalPos;
                }
            }
            // advance 'inner' past nulls
            if (innerVals.AllowNull) // inner column may contain nulls
            {
                bool isNull = true;
                string nullV = null;
                while (isNull && innerPos < innerVals.Count)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    while (isNull && innerLocalPos < innerLocalCount)
                    {
                        if (innerValsBuf[innerLocalPos] != nullV)
                        {
                            isNull = false;
                        }
                        else
                        {
                            innerLocalPos++;
                        }
                    }
                    innerPos += innerLocalPos;
                }
            }

            while (outerPos < outerVals.Count && innerPos < innerVals.Count)
            {
                if (outerPos >= outerEnd)
                {
                    outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                    outerVals.ReadArray(outerPos, outerValsBuf, outerLocalCount);
                    outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                    outerEnd = outerPos + outerLocalCount;
                    outerLocalPos = 0;
                }

                // Inner moves only forward, so reload only past the chunk end.
                if (innerPos >= innerEnd)
                {
                    innerLocalCount = (int)Math.Min(ChunkSize, innerVals.Count - innerPos);
                    innerVals.ReadArray(innerPos, innerValsBuf, innerLocalCount);
                    innerEnd = innerPos + innerLocalCount;
                    innerLocalPos = 0;
                    innerOidsPos = 0;
                    innerOidsRead = false;
                }

                while (outerLocalPos < outerLocalCount && innerLocalPos < innerLocalCount)
                {
                    string cur = outerValsBuf[outerLocalPos];
                    string inner = innerValsBuf[innerLocalPos];
                    // Strings that string.Compare treats as equal are matched even if they differ
                    // in their characters.
                    if (string.Compare(cur, inner) == 0)
                    {
                        // Lazy read of inner oids from the first match in this chunk.
                        if (!innerOidsRead)
                        {
                            innerOidsRead = true;
                            innerOidsPos = 0;
                            innerOids.ReadArray(innerPos, oidsInner, innerLocalCount - innerLocalPos);
                        }
                        // A match advances only the outer side.
                        innerResultOids.Write(oidsOuter[outerLocalPos], oidsInner[innerOidsPos]);
                        outerLocalPos++;
                        outerPos++;
                    }
                    else if (string.Compare(cur, inner) < 0)
                    {
                        // Inner is above cur, so write -1.
                        innerResultOids.Write(oidsOuter[outerLocalPos], -1L);
                        outerLocalPos++;
                        outerPos++;
                    }
                    else
                    {
                        innerLocalPos++;
                        innerOidsPos++;
                        innerPos++;
                    }
                }
            }
            // remaining outer values have no match
            while (outerPos < outerVals.Count)
            {
                // Remaining outer rows get -1 from their oids alone.
                outerLocalPos = 0;
                outerLocalCount = (int)Math.Min(ChunkSize, outerVals.Count - outerPos);
                outerOids.ReadArray(outerPos, oidsOuter, outerLocalCount);
                while (outerLocalPos < outerLocalCount)
                {
                    innerResultOids.Write(oidsOuter[outerLocalPos++], -1L);
                }
                outerPos += outerLocalCount;
            }
        }
#endif
    }
}
