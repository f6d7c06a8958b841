/*
 * Computes one sbyte aggregate per group, or one for all rows, over column data held as raw long,
 * int, short, sbyte, byte, char or double elements, with the same routines repeated for these
 * element types. Group ends are cumulative boundary positions, taken from _groupBuf or from a long
 * column of groups. _prevGroupValue carries the end of the last finished group, so a group's
 * length is its boundary minus that value, and _startGroupValue turns a position into an offset
 * within the column data. When _filterOids is set, rows are reached through oids rather than as
 * one contiguous block. Every group value is seeded by InitAccumulator, folded by the virtual
 * Accumulate overloads and finished by ResultAccumulator, and every loop checks _cancelled between
 * steps.
 */
using System;
using System.Linq;

namespace C1.DataEngine
{
    internal partial class GroupOperation : BaseGroupOperation
    {
        /// <summary>
        /// Aggregates every row of the range, or every filtered row, into a single value written at
        /// index 0 of the result column, for long data. BeginWrite and BeginRead are opened in that
        /// order and closed in reverse order around the whole pass.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(long[] buf, sbyte[] a)
        {
            sbyte accum;
            // The seed, fold and finish sequence (InitAccumulator, then Accumulate, then
            // ResultAccumulator) is used by every aggregation routine here, so an override must
            // treat the initial value as the starting state of each group.
            InitAccumulator(out accum);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            // Group length and null count are reset so that an override looking at them sees the
            // aggregated rows as one group with no nulls counted yet.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;
            bool hasFilter = _filterOids != null;
            long count = hasFilter ? _filterOids.Count : _range.EndPosition + 1;
            // With a filter, Accumulate is called once per oid with a count of 1. _cancelled is
            // checked between calls, so a cancelled pass stops early and still writes the partial
            // aggregate below.
            if (hasFilter)
            {
                long* oidsPtr = (long*) _filterOids.PtrRead;
                long* colPtr = (long*) _column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                {
                    // Pointer arithmetic here is in long elements: oid 5 addresses bytes 40 to 47
                    // of the column data.
                    accum = Accumulate(accum, colPtr + (oidsPtr[i]), 1);
                }
            }
            else
            {
                // Without a filter the rows are contiguous, so the whole range goes to one
                // Accumulate call. The start is shifted by StartPosition minus _startGroupValue;
                // for example, StartPosition 100 with _startGroupValue 100 starts at the first
                // element.
                accum = Accumulate(accum, ((long*) _column.PtrRead + (_range.StartPosition) - (_startGroupValue)), _range.Length);
            }

            // ResultAccumulator converts the folded accumulator into the final sbyte stored at
            // result row 0.
            _resultColumn.Write(0, ResultAccumulator(accum));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Aggregates the single group at _curGroupIndex. The caller must have placed the group's
        /// length in _curGroupLen. Rows are read through ReadArray into indexBuf in chunks, so the
        /// buffer must hold up to 100000 elements.
        /// </summary>
        private void ProcessGroup(long[] indexBuf, sbyte[] res)
        {
            sbyte accum;
            InitAccumulator(out accum);
            long rest = 0;
            while (rest < _curGroupLen && !_cancelled)
            {
                // The chunk is the remaining length capped at 100000, which keeps it within int
                // range before the cast. A 250000-row group is read as 100000, 100000 and then
                // 50000.
                int cnt = (int) Math.Min(_curGroupLen - rest, 100000L);
                // The chunk's start is the group start (_prevGroupValue) plus the rows already
                // folded, made relative by subtracting _startGroupValue. _filterOids is passed
                // along to ReadArray.
                _column.ReadArray(_filterOids, _prevGroupValue + rest - _startGroupValue, indexBuf, cnt);
                accum = Accumulate(accum, indexBuf, 0, cnt);
                rest += cnt;
            }

            // These steps run even after a cancel. The result goes to res at the group's index,
            // _prevGroupValue moves to this group's end boundary so the next group starts there,
            // and _curGroupIndex advances.
            res[_curGroupIndex] = ResultAccumulator(accum);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Aggregates a batch of consecutive groups, from _curGroupIndex through the index returned
        /// by findGroupNum(count). All their rows are read with one ReadArray call, and indexBuf is
        /// then sliced per group.
        /// </summary>
        private void ProcessGroups(long[] indexBuf, int count, sbyte[] res)
        {
            int groupNum = findGroupNum(count);
            // cnt spans from the current group's start to the end boundary of the last group in
            // the batch, so indexBuf must hold at least cnt elements.
            int cnt = (int)(_groupBuf[groupNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cnt);
            long offset = 0;
            for (; _curGroupIndex <= groupNum && !_cancelled; _curGroupIndex++)
            {
                // Each group's length is its boundary minus the previous one. The length and a
                // zero null count are set before Accumulate runs for that group.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                sbyte accum;
                InitAccumulator(out accum);
                // Example: _prevGroupValue 10 with boundaries 13 and 20 reads 10 rows. The first
                // group folds offset 0, length 3, and the second folds offset 3, length 7.
                accum = Accumulate(accum, indexBuf, (int) offset, (int) _curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(accum);
                // The for header then increments _curGroupIndex, so a batch that is not cancelled
                // leaves it at groupNum + 1, ready for the next batch.
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        /// <summary>
        /// Pointer-based grouping over int data. End boundaries are read straight from the long
        /// column groups at positions _rangeGroups.StartPosition through EndPosition, and results
        /// are written one per group straight into the result column memory. Unlike
        /// ProcessWithNoGrouping, this method calls neither BeginRead nor BeginWrite.
        /// </summary>
        unsafe private void process(ColumnImpl groups, int[] indexBuf, sbyte[] res)
        {
            bool hasFilter = _filterOids != null;
            long* oidsPtr = (long*) (hasFilter ? _filterOids.PtrRead : null);
            // groupsPtr points one past the boundary at EndPosition, so the loop includes
            // EndPosition; StartPosition 2 and EndPosition 4 visit three boundaries.
            long* groupsPtr = (long*) groups.PtrRead + _rangeGroups.EndPosition + 1;
            sbyte* resPtr = (sbyte*) _resultColumn.PtrRead;
            int* colPtr = (int*) _column.PtrRead;
            for (long* groupBufPtr = (long*) groups.PtrRead + _rangeGroups.StartPosition;
                groupBufPtr < groupsPtr && !_cancelled;
                groupBufPtr++)
            {
                // Example: with _prevGroupValue 0 and boundaries 4 and 9, the groups hold 4 and 5
                // rows.
                _curGroupLen = *groupBufPtr - _prevGroupValue;
                _curGroupNullsCount = 0;
                sbyte accum;
                InitAccumulator(out accum);
                if (hasFilter)
                {
                    // In the filtered case, the group's rows are oid-list entries _prevGroupValue
                    // through _prevGroupValue + length - 1, and each entry is an element offset
                    // into the int column.
                    for (long j = 0; j < _curGroupLen && !_cancelled; j++)
                    {
                        accum = Accumulate(accum, colPtr + (oidsPtr[_prevGroupValue + j]), 1);
                    }
                }
                else
                {
                    // Unfiltered group rows are contiguous, so the group needs one Accumulate call
                    // starting at _prevGroupValue minus _startGroupValue.
                    accum = Accumulate(accum, ((int*) _column.PtrRead + (_prevGroupValue) - (_startGroupValue)), _curGroupLen);
                }

                *(resPtr++) = ResultAccumulator(accum);
                // resPtr has already advanced one sbyte for this group. This boundary now becomes
                // the next group's start.
                _prevGroupValue = *groupBufPtr;
            }

            // The result row count is set to the number of group positions in _rangeGroups.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Base fold over a slice of an int buffer filled by ReadArray. It returns acc unchanged,
        /// so without an override a group's result depends only on InitAccumulator and
        /// ResultAccumulator.
        /// </summary>
        internal virtual sbyte Accumulate(sbyte acc, int[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Pointer form of the fold over count int elements starting at values, used by the direct
        /// and filtered paths. The base also leaves acc unchanged.
        /// </summary>
        internal virtual unsafe sbyte Accumulate(sbyte acc, int* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation as in the long version, here over int elements, where oid and
        /// range offsets count 4-byte elements.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(int[] buf, sbyte[] a)
        {
            sbyte accum;
            InitAccumulator(out accum);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            // _curGroupLen covers every row folded in this pass: the filter count if filtered,
            // otherwise the range length.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;
            bool hasFilter = _filterOids != null;
            long count = hasFilter ? _filterOids.Count : _range.EndPosition + 1;
            if (hasFilter)
            {
                long* oidsPtr = (long*) _filterOids.PtrRead;
                int* colPtr = (int*) _column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                {
                    accum = Accumulate(accum, colPtr + (oidsPtr[i]), 1);
                }
            }
            else
            {
                // The contiguous range starts StartPosition minus _startGroupValue int elements
                // into the column.
                accum = Accumulate(accum, ((int*) _column.PtrRead + (_range.StartPosition) - (_startGroupValue)), _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(accum));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked single-group aggregation for int data, with the same 100000-element cap and the
        /// same closing updates to res, _prevGroupValue and _curGroupIndex.
        /// </summary>
        private void ProcessGroup(int[] indexBuf, sbyte[] res)
        {
            sbyte accum;
            InitAccumulator(out accum);
            long rest = 0;
            while (rest < _curGroupLen && !_cancelled)
            {
                int cnt = (int) Math.Min(_curGroupLen - rest, 100000L);
                // Each chunk continues where the previous one stopped: rest grows by cnt, so a
                // second chunk starts 100000 rows after the group start.
                _column.ReadArray(_filterOids, _prevGroupValue + rest - _startGroupValue, indexBuf, cnt);
                accum = Accumulate(accum, indexBuf, 0, cnt);
                rest += cnt;
            }

            res[_curGroupIndex] = ResultAccumulator(accum);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batched aggregation for int data: one read of every row up to the end of group
        /// findGroupNum(count), then one slice per group.
        /// </summary>
        private void ProcessGroups(int[] indexBuf, int count, sbyte[] res)
        {
            int groupNum = findGroupNum(count);
            int cnt = (int)(_groupBuf[groupNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cnt);
            long offset = 0;
            for (; _curGroupIndex <= groupNum && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                sbyte accum;
                InitAccumulator(out accum);
                // The offset advances by each group's length, so slices sit back to back inside
                // indexBuf in group order.
                accum = Accumulate(accum, indexBuf, (int) offset, (int) _curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(accum);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        /// <summary>
        /// Pointer-based grouping over short data. Boundaries come from the long groups column, and
        /// one sbyte result is written per group.
        /// </summary>
        unsafe private void process(ColumnImpl groups, short[] indexBuf, sbyte[] res)
        {
            bool hasFilter = _filterOids != null;
            long* oidsPtr = (long*) (hasFilter ? _filterOids.PtrRead : null);
            long* groupsPtr = (long*) groups.PtrRead + _rangeGroups.EndPosition + 1;
            sbyte* resPtr = (sbyte*) _resultColumn.PtrRead;
            // Column memory is read as 2-byte short elements, so both oid offsets and the
            // unfiltered start are counted in shorts.
            short* colPtr = (short*) _column.PtrRead;
            for (long* groupBufPtr = (long*) groups.PtrRead + _rangeGroups.StartPosition;
                groupBufPtr < groupsPtr && !_cancelled;
                groupBufPtr++)
            {
                _curGroupLen = *groupBufPtr - _prevGroupValue;
                _curGroupNullsCount = 0;
                sbyte accum;
                InitAccumulator(out accum);
                if (hasFilter)
                {
                    for (long j = 0; j < _curGroupLen && !_cancelled; j++)
                    {
                        // Filtered rows are picked one oid at a time from the slice of the oid
                        // list that belongs to this group.
                        accum = Accumulate(accum, colPtr + (oidsPtr[_prevGroupValue + j]), 1);
                    }
                }
                else
                {
                    // Unfiltered rows are handed over as one contiguous run of _curGroupLen
                    // shorts.
                    accum = Accumulate(accum, ((short*) _column.PtrRead + (_prevGroupValue) - (_startGroupValue)), _curGroupLen);
                }

                *(resPtr++) = ResultAccumulator(accum);
                _prevGroupValue = *groupBufPtr;
            }

            // The row count equals the number of boundaries in _rangeGroups.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Base short-slice fold. It returns acc unchanged until a derived operation overrides it.
        /// </summary>
        internal virtual sbyte Accumulate(sbyte acc, short[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Base short-pointer fold over count elements. It returns acc unchanged.
        /// </summary>
        internal virtual unsafe sbyte Accumulate(sbyte acc, short* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation over short elements, writing result row 0 and closing the read
        /// before the write.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(short[] buf, sbyte[] a)
        {
            sbyte accum;
            InitAccumulator(out accum);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;
            bool hasFilter = _filterOids != null;
            long count = hasFilter ? _filterOids.Count : _range.EndPosition + 1;
            if (hasFilter)
            {
                long* oidsPtr = (long*) _filterOids.PtrRead;
                short* colPtr = (short*) _column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                {
                    accum = Accumulate(accum, colPtr + (oidsPtr[i]), 1);
                }
            }
            else
            {
                // The unfiltered start is StartPosition minus _startGroupValue shorts into the
                // column.
                accum = Accumulate(accum, ((short*) _column.PtrRead + (_range.StartPosition) - (_startGroupValue)), _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(accum));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Single-group aggregation for short data. It reads at most 100000 elements per ReadArray
        /// call into indexBuf.
        /// </summary>
        private void ProcessGroup(short[] indexBuf, sbyte[] res)
        {
            sbyte accum;
            InitAccumulator(out accum);
            long rest = 0;
            while (rest < _curGroupLen && !_cancelled)
            {
                int cnt = (int) Math.Min(_curGroupLen - rest, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + rest - _startGroupValue, indexBuf, cnt);
                accum = Accumulate(accum, indexBuf, 0, cnt);
                rest += cnt;
            }

            // Storing the result and moving _prevGroupValue to _groupBuf at this index must happen
            // before _curGroupIndex advances, because both use the old index.
            res[_curGroupIndex] = ResultAccumulator(accum);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batched aggregation for short data. indexBuf must hold every row of the batch at once.
        /// </summary>
        private void ProcessGroups(short[] indexBuf, int count, sbyte[] res)
        {
            int groupNum = findGroupNum(count);
            int cnt = (int)(_groupBuf[groupNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cnt);
            long offset = 0;
            for (; _curGroupIndex <= groupNum && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                sbyte accum;
                InitAccumulator(out accum);
                // Each group folds its own slice of indexBuf, starting from a fresh
                // InitAccumulator value.
                accum = Accumulate(accum, indexBuf, (int) offset, (int) _curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(accum);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        /// <summary>
        /// Pointer-based grouping over sbyte data, with boundaries from groups and results written
        /// sequentially through resPtr.
        /// </summary>
        unsafe private void process(ColumnImpl groups, sbyte[] indexBuf, sbyte[] res)
        {
            bool hasFilter = _filterOids != null;
            long* oidsPtr = (long*) (hasFilter ? _filterOids.PtrRead : null);
            long* groupsPtr = (long*) groups.PtrRead + _rangeGroups.EndPosition + 1;
            sbyte* resPtr = (sbyte*) _resultColumn.PtrRead;
            // sbyte elements are one byte each, so an oid maps directly to a byte offset in the
            // column data.
            sbyte* colPtr = (sbyte*) _column.PtrRead;
            for (long* groupBufPtr = (long*) groups.PtrRead + _rangeGroups.StartPosition;
                groupBufPtr < groupsPtr && !_cancelled;
                groupBufPtr++)
            {
                _curGroupLen = *groupBufPtr - _prevGroupValue;
                _curGroupNullsCount = 0;
                sbyte accum;
                InitAccumulator(out accum);
                if (hasFilter)
                {
                    for (long j = 0; j < _curGroupLen && !_cancelled; j++)
                    {
                        // Filtered rows: entry _prevGroupValue + j of the oid list gives the
                        // element offset of row j of this group.
                        accum = Accumulate(accum, colPtr + (oidsPtr[_prevGroupValue + j]), 1);
                    }
                }
                else
                {
                    // Unfiltered rows form one contiguous run of _curGroupLen sbytes starting at
                    // _prevGroupValue minus _startGroupValue.
                    accum = Accumulate(accum, ((sbyte*) _column.PtrRead + (_prevGroupValue) - (_startGroupValue)), _curGroupLen);
                }

                *(resPtr++) = ResultAccumulator(accum);
                _prevGroupValue = *groupBufPtr;
            }

            // The row count is set from _rangeGroups.Length after the loop ends.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Base sbyte-slice fold. It returns acc unchanged.
        /// </summary>
        internal virtual sbyte Accumulate(sbyte acc, sbyte[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Base sbyte-pointer fold. It returns acc unchanged.
        /// </summary>
        internal virtual unsafe sbyte Accumulate(sbyte acc, sbyte* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation over sbyte elements, covering either every oid or the
        /// contiguous range.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(sbyte[] buf, sbyte[] a)
        {
            sbyte accum;
            InitAccumulator(out accum);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;
            bool hasFilter = _filterOids != null;
            long count = hasFilter ? _filterOids.Count : _range.EndPosition + 1;
            if (hasFilter)
            {
                long* oidsPtr = (long*) _filterOids.PtrRead;
                sbyte* colPtr = (sbyte*) _column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                {
                    accum = Accumulate(accum, colPtr + (oidsPtr[i]), 1);
                }
            }
            else
            {
                // The contiguous range start is StartPosition minus _startGroupValue sbytes into
                // the column.
                accum = Accumulate(accum, ((sbyte*) _column.PtrRead + (_range.StartPosition) - (_startGroupValue)), _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(accum));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Single-group aggregation for sbyte data, in chunks of at most 100000 elements.
        /// </summary>
        private void ProcessGroup(sbyte[] indexBuf, sbyte[] res)
        {
            sbyte accum;
            InitAccumulator(out accum);
            long rest = 0;
            while (rest < _curGroupLen && !_cancelled)
            {
                int cnt = (int) Math.Min(_curGroupLen - rest, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + rest - _startGroupValue, indexBuf, cnt);
                accum = Accumulate(accum, indexBuf, 0, cnt);
                rest += cnt;
            }

            // These updates also run after cancellation, so res holds a partial value for an
            // interrupted group.
            res[_curGroupIndex] = ResultAccumulator(accum);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batched aggregation for sbyte data through one ReadArray call covering every group up to
        /// findGroupNum(count).
        /// </summary>
        private void ProcessGroups(sbyte[] indexBuf, int count, sbyte[] res)
        {
            int groupNum = findGroupNum(count);
            int cnt = (int)(_groupBuf[groupNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cnt);
            long offset = 0;
            for (; _curGroupIndex <= groupNum && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                sbyte accum;
                InitAccumulator(out accum);
                // The (int) casts on offset and length assume the batch fits in an int-sized
                // buffer, as cnt above already does.
                accum = Accumulate(accum, indexBuf, (int) offset, (int) _curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(accum);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        /// <summary>
        /// Pointer-based grouping over byte data. Group ends come from the long groups column.
        /// </summary>
        unsafe private void process(ColumnImpl groups, byte[] indexBuf, sbyte[] res)
        {
            bool hasFilter = _filterOids != null;
            long* oidsPtr = (long*) (hasFilter ? _filterOids.PtrRead : null);
            long* groupsPtr = (long*) groups.PtrRead + _rangeGroups.EndPosition + 1;
            sbyte* resPtr = (sbyte*) _resultColumn.PtrRead;
            // PtrRead is assigned to a byte* with no cast, so column memory is exposed as bytes,
            // and the other element types reinterpret the same pointer.
            byte* colPtr = _column.PtrRead;
            for (long* groupBufPtr = (long*) groups.PtrRead + _rangeGroups.StartPosition;
                groupBufPtr < groupsPtr && !_cancelled;
                groupBufPtr++)
            {
                _curGroupLen = *groupBufPtr - _prevGroupValue;
                _curGroupNullsCount = 0;
                sbyte accum;
                InitAccumulator(out accum);
                if (hasFilter)
                {
                    for (long j = 0; j < _curGroupLen && !_cancelled; j++)
                    {
                        // Filtered rows are taken one at a time, each at the oid's byte offset.
                        accum = Accumulate(accum, colPtr + (oidsPtr[_prevGroupValue + j]), 1);
                    }
                }
                else
                {
                    // Unfiltered rows are one contiguous byte run starting at _prevGroupValue
                    // minus _startGroupValue.
                    accum = Accumulate(accum, ((byte*) _column.PtrRead + (_prevGroupValue) - (_startGroupValue)), _curGroupLen);
                }

                *(resPtr++) = ResultAccumulator(accum);
                _prevGroupValue = *groupBufPtr;
            }

            // The row count equals the number of boundary positions processed in _rangeGroups.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Base byte-slice fold. It returns acc unchanged.
        /// </summary>
        internal virtual sbyte Accumulate(sbyte acc, byte[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Base byte-pointer fold. It returns acc unchanged.
        /// </summary>
        internal virtual unsafe sbyte Accumulate(sbyte acc, byte* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation over byte elements, written to result row 0.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(byte[] buf, sbyte[] a)
        {
            sbyte accum;
            InitAccumulator(out accum);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;
            bool hasFilter = _filterOids != null;
            long count = hasFilter ? _filterOids.Count : _range.EndPosition + 1;
            if (hasFilter)
            {
                long* oidsPtr = (long*) _filterOids.PtrRead;
                byte* colPtr = _column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                {
                    accum = Accumulate(accum, colPtr + (oidsPtr[i]), 1);
                }
            }
            else
            {
                // The contiguous range starts StartPosition minus _startGroupValue bytes into the
                // column.
                accum = Accumulate(accum, ((byte*) _column.PtrRead + (_range.StartPosition) - (_startGroupValue)), _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(accum));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Single-group aggregation for byte data, reading chunks of at most 100000 elements.
        /// </summary>
        private void ProcessGroup(byte[] indexBuf, sbyte[] res)
        {
            sbyte accum;
            InitAccumulator(out accum);
            long rest = 0;
            while (rest < _curGroupLen && !_cancelled)
            {
                int cnt = (int) Math.Min(_curGroupLen - rest, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + rest - _startGroupValue, indexBuf, cnt);
                accum = Accumulate(accum, indexBuf, 0, cnt);
                rest += cnt;
            }

            // _prevGroupValue takes this group's end so that the next group's length is measured
            // from it.
            res[_curGroupIndex] = ResultAccumulator(accum);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batched aggregation for byte data: one read, then back-to-back slices per group.
        /// </summary>
        private void ProcessGroups(byte[] indexBuf, int count, sbyte[] res)
        {
            int groupNum = findGroupNum(count);
            int cnt = (int)(_groupBuf[groupNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cnt);
            long offset = 0;
            for (; _curGroupIndex <= groupNum && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                sbyte accum;
                InitAccumulator(out accum);
                // Each group gets a fresh accumulator, so no value carries over between groups in
                // the batch.
                accum = Accumulate(accum, indexBuf, (int) offset, (int) _curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(accum);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        /// <summary>
        /// Pointer-based grouping over char data, writing one sbyte per group into the result
        /// column memory.
        /// </summary>
        unsafe private void process(ColumnImpl groups, char[] indexBuf, sbyte[] res)
        {
            bool hasFilter = _filterOids != null;
            long* oidsPtr = (long*) (hasFilter ? _filterOids.PtrRead : null);
            long* groupsPtr = (long*) groups.PtrRead + _rangeGroups.EndPosition + 1;
            sbyte* resPtr = (sbyte*) _resultColumn.PtrRead;
            // Column memory is read as 2-byte char elements, so offsets are counted in chars.
            char* colPtr = (char*) _column.PtrRead;
            for (long* groupBufPtr = (long*) groups.PtrRead + _rangeGroups.StartPosition;
                groupBufPtr < groupsPtr && !_cancelled;
                groupBufPtr++)
            {
                _curGroupLen = *groupBufPtr - _prevGroupValue;
                _curGroupNullsCount = 0;
                sbyte accum;
                InitAccumulator(out accum);
                if (hasFilter)
                {
                    for (long j = 0; j < _curGroupLen && !_cancelled; j++)
                    {
                        // Filtered rows are taken one oid at a time from this group's part of the
                        // oid list.
                        accum = Accumulate(accum, colPtr + (oidsPtr[_prevGroupValue + j]), 1);
                    }
                }
                else
                {
                    // Unfiltered rows are one contiguous run of _curGroupLen chars.
                    accum = Accumulate(accum, ((char*) _column.PtrRead + (_prevGroupValue) - (_startGroupValue)), _curGroupLen);
                }

                *(resPtr++) = ResultAccumulator(accum);
                _prevGroupValue = *groupBufPtr;
            }

            // The row count is set to _rangeGroups.Length.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Base char-slice fold. It returns acc unchanged.
        /// </summary>
        internal virtual sbyte Accumulate(sbyte acc, char[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Base char-pointer fold. It returns acc unchanged.
        /// </summary>
        internal virtual unsafe sbyte Accumulate(sbyte acc, char* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation over char elements, stored at result row 0.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(char[] buf, sbyte[] a)
        {
            sbyte accum;
            InitAccumulator(out accum);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;
            bool hasFilter = _filterOids != null;
            long count = hasFilter ? _filterOids.Count : _range.EndPosition + 1;
            if (hasFilter)
            {
                long* oidsPtr = (long*) _filterOids.PtrRead;
                char* colPtr = (char*) _column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                {
                    accum = Accumulate(accum, colPtr + (oidsPtr[i]), 1);
                }
            }
            else
            {
                // The contiguous range starts StartPosition minus _startGroupValue chars into the
                // column.
                accum = Accumulate(accum, ((char*) _column.PtrRead + (_range.StartPosition) - (_startGroupValue)), _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(accum));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Single-group aggregation for char data in chunks of at most 100000 elements.
        /// </summary>
        private void ProcessGroup(char[] indexBuf, sbyte[] res)
        {
            sbyte accum;
            InitAccumulator(out accum);
            long rest = 0;
            while (rest < _curGroupLen && !_cancelled)
            {
                int cnt = (int) Math.Min(_curGroupLen - rest, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + rest - _startGroupValue, indexBuf, cnt);
                accum = Accumulate(accum, indexBuf, 0, cnt);
                rest += cnt;
            }

            // The group's result lands at res[_curGroupIndex], and the index advances only after
            // the boundary is read.
            res[_curGroupIndex] = ResultAccumulator(accum);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batched aggregation for char data covering groups _curGroupIndex through
        /// findGroupNum(count).
        /// </summary>
        private void ProcessGroups(char[] indexBuf, int count, sbyte[] res)
        {
            int groupNum = findGroupNum(count);
            int cnt = (int)(_groupBuf[groupNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cnt);
            long offset = 0;
            for (; _curGroupIndex <= groupNum && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                sbyte accum;
                InitAccumulator(out accum);
                // Slices follow one another: offset grows by each group's length, so the last
                // slice ends at cnt.
                accum = Accumulate(accum, indexBuf, (int) offset, (int) _curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(accum);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        /// <summary>
        /// Pointer-based grouping over double data. Boundaries come from the long groups column,
        /// and one sbyte result is written per group.
        /// </summary>
        unsafe private void process(ColumnImpl groups, double[] indexBuf, sbyte[] res)
        {
            bool hasFilter = _filterOids != null;
            long* oidsPtr = (long*) (hasFilter ? _filterOids.PtrRead : null);
            long* groupsPtr = (long*) groups.PtrRead + _rangeGroups.EndPosition + 1;
            sbyte* resPtr = (sbyte*) _resultColumn.PtrRead;
            // Column memory is read as 8-byte double elements, so oid 3 addresses bytes 24 to 31.
            double* colPtr = (double*) _column.PtrRead;
            for (long* groupBufPtr = (long*) groups.PtrRead + _rangeGroups.StartPosition;
                groupBufPtr < groupsPtr && !_cancelled;
                groupBufPtr++)
            {
                _curGroupLen = *groupBufPtr - _prevGroupValue;
                _curGroupNullsCount = 0;
                sbyte accum;
                InitAccumulator(out accum);
                if (hasFilter)
                {
                    for (long j = 0; j < _curGroupLen && !_cancelled; j++)
                    {
                        // Filtered rows go to Accumulate one element at a time, each at its oid's
                        // offset.
                        accum = Accumulate(accum, colPtr + (oidsPtr[_prevGroupValue + j]), 1);
                    }
                }
                else
                {
                    // Unfiltered rows are one contiguous run of _curGroupLen doubles starting at
                    // _prevGroupValue minus _startGroupValue.
                    accum = Accumulate(accum, ((double*) _column.PtrRead + (_prevGroupValue) - (_startGroupValue)), _curGroupLen);
                }

                *(resPtr++) = ResultAccumulator(accum);
                _prevGroupValue = *groupBufPtr;
            }

            // The row count is set to the number of group positions in _rangeGroups.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Base double-slice fold. It returns acc unchanged.
        /// </summary>
        internal virtual sbyte Accumulate(sbyte acc, double[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Base double-pointer fold. It returns acc unchanged.
        /// </summary>
        internal virtual unsafe sbyte Accumulate(sbyte acc, double* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation over double elements, opening the write before the read and
        /// closing them in reverse order.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(double[] buf, sbyte[] a)
        {
            sbyte accum;
            InitAccumulator(out accum);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;
            bool hasFilter = _filterOids != null;
            long count = hasFilter ? _filterOids.Count : _range.EndPosition + 1;
            if (hasFilter)
            {
                long* oidsPtr = (long*) _filterOids.PtrRead;
                double* colPtr = (double*) _column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                {
                    accum = Accumulate(accum, colPtr + (oidsPtr[i]), 1);
                }
            }
            else
            {
                // The contiguous range starts StartPosition minus _startGroupValue doubles into
                // the column.
                accum = Accumulate(accum, ((double*) _column.PtrRead + (_range.StartPosition) - (_startGroupValue)), _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(accum));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Single-group aggregation for double data. Chunks are capped at 100000 elements, so
        /// indexBuf never needs more.
        /// </summary>
        private void ProcessGroup(double[] indexBuf, sbyte[] res)
        {
            sbyte accum;
            InitAccumulator(out accum);
            long rest = 0;
            while (rest < _curGroupLen && !_cancelled)
            {
                int cnt = (int) Math.Min(_curGroupLen - rest, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + rest - _startGroupValue, indexBuf, cnt);
                accum = Accumulate(accum, indexBuf, 0, cnt);
                rest += cnt;
            }

            // The group's result is stored, _prevGroupValue moves to its end boundary, and the
            // index advances, ready for the next group.
            res[_curGroupIndex] = ResultAccumulator(accum);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batched aggregation for double data: one ReadArray call for all rows up to the end of
        /// group findGroupNum(count).
        /// </summary>
        private void ProcessGroups(double[] indexBuf, int count, sbyte[] res)
        {
            int groupNum = findGroupNum(count);
            int cnt = (int)(_groupBuf[groupNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cnt);
            long offset = 0;
            for (; _curGroupIndex <= groupNum && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                sbyte accum;
                InitAccumulator(out accum);
                // Each group folds its slice of indexBuf from a fresh accumulator, and the result
                // goes to res at that group's index.
                accum = Accumulate(accum, indexBuf, (int) offset, (int) _curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(accum);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }
    }
}
