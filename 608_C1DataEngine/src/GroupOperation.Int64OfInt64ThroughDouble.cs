/*
 * Computes one long aggregate per group, or one for a whole row range, over columns of long, int,
 * short, sbyte, byte, char or double values, with one region of near-identical methods per value
 * type. Group boundaries are running end positions: each group spans from _prevGroupValue up to
 * its end, and _prevGroupValue is moved to that end after the group is done. Each aggregate is
 * built by InitAccumulator, then one or more Accumulate calls, then ResultAccumulator; the base
 * Accumulate overloads return the accumulator unchanged. Rows are read either through raw pointers
 * into the column or by copying them into a typed buffer with ReadArray, and an optional filter
 * column of row offsets picks which rows take part. Each loop also checks _cancelled and stops
 * early when it is set.
 */
using System;
using System.Runtime.CompilerServices;

namespace C1.DataEngine
{
    internal partial class GroupOperation : BaseGroupOperation
    {
        #region int64
        /// <summary>
        /// Walks groups _rangeGroups.StartPosition through EndPosition of the groups column in
        /// memory and writes one result per group, reading long values from _column through a
        /// pointer. Each element of groups is a group's end position, so a group's length is its
        /// end minus the previous end; ends 3, 5, 9 with _prevGroupValue 0 give lengths 3, 2 and 4.
        /// </summary>
        unsafe private void process(ColumnImpl groups, long[] indexBuf, long[] res)
        {
            // A non-null _filterOids switches this method, and the others here, from contiguous
            // rows to rows picked one by one through the offsets it holds.
            var hasFilter = _filterOids != null;
            long* oi = hasFilter ? (long*)_filterOids.PtrRead : null;
            // PtrRead is stepped in bytes, so group positions are scaled by sizeof(long) before
            // the cast; p points one past the last group in the range and is the loop's exclusive
            // bound.
            long* p = (long*)(groups.PtrRead + (_rangeGroups.EndPosition + 1L) * sizeof(long));
            // Results go out sequentially through r from the start of _resultColumn, one long per
            // group, so the result column needs room for _rangeGroups.Length values.
            long* r = (long*)_resultColumn.PtrRead;
            long accumulator;

            // Unfiltered offsets below subtract _startGroupValue, so position _startGroupValue
            // maps to start[0].
            long* start = (long*)_column.PtrRead;
            for (long* g = (long*)(groups.PtrRead + _rangeGroups.StartPosition * sizeof(long)); g < p && !_cancelled; g++)
            {
                // _prevGroupValue must already hold the end of the group before the first one in
                // range when the loop begins; this method only advances it and never resets it.
                _curGroupLen = *g - _prevGroupValue;
                // Reset per group so a count from the previous group does not carry over.
                _curGroupNullsCount = 0;
                InitAccumulator(out accumulator);
                if (hasFilter)
                {
                    // With a filter, positions _prevGroupValue through _prevGroupValue + length -
                    // 1 index the filter, and each value found there is a row offset into the
                    // column, accumulated one row at a time with count 1.
                    for (int i = 0; i < _curGroupLen && !_cancelled; i++)
                        accumulator = Accumulate(accumulator, start + oi[_prevGroupValue + i], 1);
                }
                else
                {
                    // Without a filter the group's rows are contiguous, so the whole group goes to
                    // the pointer overload in one call.
                    accumulator = Accumulate(accumulator, start + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
                *r++ = ResultAccumulator(accumulator);
                // Moving _prevGroupValue here, after the result is stored, is what makes the next
                // *g - _prevGroupValue the next group's length.
                _prevGroupValue = *g;
            }

            // Set to the full range length even when _cancelled ended the loop early, in which
            // case the loop did not write the remaining slots.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array overload used by the buffered paths, which pass count values starting at
        /// values[offset]; the base version ignores them and returns acc.
        /// </summary>
        virtual internal long Accumulate(long acc, long[] values, int offset, int count) { return acc; }
        /// <summary>
        /// Pointer overload used by the direct paths, called either with a whole contiguous group
        /// or with a single filtered row and count 1; the base version returns acc as is.
        /// </summary>
        virtual unsafe internal long Accumulate(long acc, long* values, long count) { return acc; }

        /// <summary>
        /// Aggregates every row of _range, or every row listed in _filterOids, into a single value
        /// stored at index 0 of _resultColumn.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(long[] buf, long[] a)
        {
            long accumulator;
            InitAccumulator(out accumulator);
            // Both Begin calls are matched by EndRead and EndWrite at the end of the method,
            // closed in reverse order of opening.
            _resultColumn.BeginWrite();
            _column.BeginRead();
            // The aggregated rows count as one group for any override that reads _curGroupLen.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            var hasFilter = _filterOids != null;
            long count = hasFilter ? _filterOids.Count : _range.EndPosition + 1;

            // Filtered rows are visited in filter order, each as a one-row Accumulate call.
            if (hasFilter)
            {
                long* oi = (long*)_filterOids.PtrRead;
                long* start = (long*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                    accumulator = Accumulate(accumulator, start + oi[i], 1);
            }
            else
            {
                // The range's rows are contiguous, so they go in one call; with
                // _range.StartPosition equal to _startGroupValue the pointer starts at the first
                // mapped value.
                accumulator = Accumulate(accumulator, (long*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            // Written even when _cancelled cut the filtered loop short, so the value at index 0
            // then covers only the rows visited.
            _resultColumn.Write(0, ResultAccumulator(accumulator));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Aggregates the current group by copying its rows into indexBuf in chunks, stores the
        /// result in res[_curGroupIndex] and moves on to the next group. _curGroupLen must be set
        /// before the call, since this method reads it but never computes it.
        /// </summary>
        private void ProcessGroup(long[] indexBuf, long[] res)
        {
            long accumulator;
            InitAccumulator(out accumulator);

            long cnt = 0;
            while (cnt < _curGroupLen && !_cancelled)
            {
                // Chunks hold at most 100000 rows, so indexBuf needs at least min(_curGroupLen,
                // 100000) slots; a group of 250000 rows is read as 100000, 100000 and 50000.
                int cntInBuf = (int)Math.Min(_curGroupLen - cnt, 100000L);
                // The source position is the group start plus the rows already read, less
                // _startGroupValue, and _filterOids goes along with every read.
                _column.ReadArray(_filterOids, _prevGroupValue + cnt - _startGroupValue, indexBuf, cntInBuf);
                // Offset 0 each time, because indexBuf is refilled from its start for every chunk.
                accumulator = Accumulate(accumulator, indexBuf, 0, cntInBuf);
                cnt += cntInBuf;
            }

            // Stored even if _cancelled ended the loop before all chunks were read.
            res[_curGroupIndex] = ResultAccumulator(accumulator);
            // Group ends come from _groupBuf; this group's end becomes the next group's start.
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Handles several consecutive groups with one ReadArray: it reads every row from
        /// _prevGroupValue to the end of group lastGroupIndex, then slices the buffer group by
        /// group. count is used only to pick that last group through findGroupNum.
        /// </summary>
        private void ProcessGroups(long[] indexBuf, int count, long[] res)
        {
            int lastGroupIndex = findGroupNum(count);
            // Total rows across groups _curGroupIndex through lastGroupIndex; _prevGroupValue 10
            // with group ends 14, 17, 25 gives 15, which indexBuf must hold and which must fit in
            // int.
            int cntInBuf = (int)(_groupBuf[lastGroupIndex] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cntInBuf);

            // bufPos marks where the current group starts inside indexBuf; in the example above
            // the groups start at 0, 4 and 7 with lengths 4, 3 and 8.
            long bufPos = 0;
            // The for statement advances _curGroupIndex itself, so after a full pass it equals
            // lastGroupIndex + 1, the same state repeated ProcessGroup calls leave.
            for (; _curGroupIndex <= lastGroupIndex && !_cancelled; _curGroupIndex++)
            {
                // Unlike ProcessGroup, this path computes each group's length from _groupBuf
                // itself.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                long accumulator;
                InitAccumulator(out accumulator);

                // The int casts hold because every offset and length lies inside the slice whose
                // total already fit the int cast of cntInBuf.
                accumulator = Accumulate(accumulator, indexBuf, (int)bufPos, (int)_curGroupLen);
                bufPos += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(accumulator);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }
        #endregion

        #region int32
        /// <summary>
        /// Same direct walk as the long version, but the column is read as 32-bit ints; group ends,
        /// filter offsets and results stay long, and so does the accumulator.
        /// </summary>
        unsafe private void process(ColumnImpl groups, int[] indexBuf, long[] res)
        {
            var hasFilter = _filterOids != null;
            long* oi = hasFilter ? (long*)_filterOids.PtrRead : null;
            // groups holds long positions in every region, so this bound is scaled by sizeof(long)
            // whatever the value type.
            long* p = (long*)(groups.PtrRead + (_rangeGroups.EndPosition + 1L) * sizeof(long));
            long* r = (long*)_resultColumn.PtrRead;
            long accumulator;

            // Pointer arithmetic on int* moves four bytes per step, so the row offsets added below
            // are counts of values, not bytes.
            int* start = (int*)_column.PtrRead;
            for (long* g = (long*)(groups.PtrRead + _rangeGroups.StartPosition * sizeof(long)); g < p && !_cancelled; g++)
            {
                // Same length rule as in every region: current end minus the end of the previous
                // group.
                _curGroupLen = *g - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out accumulator);
                if (hasFilter)
                {
                    for (int i = 0; i < _curGroupLen && !_cancelled; i++)
                        accumulator = Accumulate(accumulator,
                            start + oi[_prevGroupValue + i], 1);
                }
                else
                {
                    // One call covers the whole contiguous group of ints.
                    accumulator = Accumulate(accumulator, start + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
                *r++ = ResultAccumulator(accumulator);
                _prevGroupValue = *g;
            }

            // The count is the range length whether or not the loop ran to the end.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Int array overload fed by the buffered int paths; the base version returns acc
        /// unchanged.
        /// </summary>
        virtual internal long Accumulate(long acc, int[] values, int offset, int count) { return acc; }
        /// <summary>
        /// Int pointer overload fed by the direct int paths; the base version returns acc
        /// unchanged.
        /// </summary>
        virtual unsafe internal long Accumulate(long acc, int* values, long count) { return acc; }

        /// <summary>
        /// Single aggregate over int values, written at index 0 of the result column, with the same
        /// filtered and contiguous branches as the long version.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(int[] buf, long[] a)
        {
            long accumulator;
            InitAccumulator(out accumulator);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            var hasFilter = _filterOids != null;
            // This value is not passed to any call below; the filtered loop re-reads
            // _filterOids.Count instead.
            long count = hasFilter ? _filterOids.Count : _range.EndPosition + 1;

            if (hasFilter)
            {
                long* oi = (long*)_filterOids.PtrRead;
                int* start = (int*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                    accumulator = Accumulate(accumulator, start + oi[i], 1);
            }
            else
            {
                // The int* cast makes _range.StartPosition - _startGroupValue count int values.
                accumulator = Accumulate(accumulator, (int*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(accumulator));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked aggregation of one group of int values into res[_curGroupIndex]; relies on
        /// _curGroupLen set by the caller.
        /// </summary>
        private void ProcessGroup(int[] indexBuf, long[] res)
        {
            long accumulator;
            InitAccumulator(out accumulator);

            long cnt = 0;
            while (cnt < _curGroupLen && !_cancelled)
            {
                // Chunk size is capped at 100000, so a group of 30 rows is read in one pass of 30.
                int cntInBuf = (int)Math.Min(_curGroupLen - cnt, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + cnt - _startGroupValue, indexBuf, cntInBuf);
                accumulator = Accumulate(accumulator, indexBuf, 0, cntInBuf);
                cnt += cntInBuf;
            }

            res[_curGroupIndex] = ResultAccumulator(accumulator);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batch version for int values: one read covers groups _curGroupIndex through
        /// lastGroupIndex, then each group is accumulated from its slice of indexBuf.
        /// </summary>
        private void ProcessGroups(int[] indexBuf, int count, long[] res)
        {
            int lastGroupIndex = findGroupNum(count);
            // This count sets how many ints ReadArray copies, so indexBuf must be at least this
            // long.
            int cntInBuf = (int)(_groupBuf[lastGroupIndex] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cntInBuf);

            long bufPos = 0;
            for (; _curGroupIndex <= lastGroupIndex && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                long accumulator;
                InitAccumulator(out accumulator);

                accumulator = Accumulate(accumulator, indexBuf, (int)bufPos, (int)_curGroupLen);
                bufPos += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(accumulator);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }
        #endregion

        #region int16
        /// <summary>
        /// Direct per-group walk for 16-bit values; each group's short values go to the short
        /// overloads and the long result goes to _resultColumn.
        /// </summary>
        unsafe private void process(ColumnImpl groups, short[] indexBuf, long[] res)
        {
            var hasFilter = _filterOids != null;
            long* oi = hasFilter ? (long*)_filterOids.PtrRead : null;
            long* p = (long*)(groups.PtrRead + (_rangeGroups.EndPosition + 1L) * sizeof(long));
            long* r = (long*)_resultColumn.PtrRead;
            long accumulator;

            // short* arithmetic moves two bytes per row.
            short* start = (short*)_column.PtrRead;
            for (long* g = (long*)(groups.PtrRead + _rangeGroups.StartPosition * sizeof(long)); g < p && !_cancelled; g++)
            {
                _curGroupLen = *g - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out accumulator);
                if (hasFilter)
                {
                    // Filtered groups are accumulated one short at a time, looking up each row
                    // through the filter.
                    for (int i = 0; i < _curGroupLen && !_cancelled; i++)
                        accumulator = Accumulate(accumulator,
                            start + oi[_prevGroupValue + i], 1);
                }
                else
                {
                    accumulator = Accumulate(accumulator, start + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
                *r++ = ResultAccumulator(accumulator);
                // Advancing after storing the result keeps the next group's length correct.
                _prevGroupValue = *g;
            }

            // Result count is the full group range length.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Short array overload for the buffered short paths; the base version returns acc
        /// unchanged.
        /// </summary>
        virtual internal long Accumulate(long acc, short[] values, int offset, int count) { return acc; }
        /// <summary>
        /// Short pointer overload for the direct short paths; the base version returns acc
        /// unchanged.
        /// </summary>
        virtual unsafe internal long Accumulate(long acc, short* values, long count) { return acc; }

        /// <summary>
        /// Single aggregate over short values of the range or the filtered rows, stored at index 0.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(short[] buf, long[] a)
        {
            long accumulator;
            InitAccumulator(out accumulator);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            var hasFilter = _filterOids != null;
            long count = hasFilter ? _filterOids.Count : _range.EndPosition + 1;

            if (hasFilter)
            {
                long* oi = (long*)_filterOids.PtrRead;
                short* start = (short*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                    accumulator = Accumulate(accumulator, start + oi[i], 1);
            }
            else
            {
                // The short* cast keeps the offset in values, not bytes.
                accumulator = Accumulate(accumulator, (short*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(accumulator));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// One group of short values read through ReadArray in chunks of at most 100000.
        /// </summary>
        private void ProcessGroup(short[] indexBuf, long[] res)
        {
            long accumulator;
            InitAccumulator(out accumulator);

            long cnt = 0;
            while (cnt < _curGroupLen && !_cancelled)
            {
                int cntInBuf = (int)Math.Min(_curGroupLen - cnt, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + cnt - _startGroupValue, indexBuf, cntInBuf);
                accumulator = Accumulate(accumulator, indexBuf, 0, cntInBuf);
                cnt += cntInBuf;
            }

            res[_curGroupIndex] = ResultAccumulator(accumulator);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Several groups of short values read with one ReadArray and then sliced by bufPos.
        /// </summary>
        private void ProcessGroups(short[] indexBuf, int count, long[] res)
        {
            int lastGroupIndex = findGroupNum(count);
            int cntInBuf = (int)(_groupBuf[lastGroupIndex] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cntInBuf);

            long bufPos = 0;
            for (; _curGroupIndex <= lastGroupIndex && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                long accumulator;
                InitAccumulator(out accumulator);

                accumulator = Accumulate(accumulator, indexBuf, (int)bufPos, (int)_curGroupLen);
                bufPos += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(accumulator);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }
        #endregion

        #region sbyte
        /// <summary>
        /// Direct per-group walk for signed 8-bit values, one long result per group.
        /// </summary>
        unsafe private void process(ColumnImpl groups, sbyte[] indexBuf, long[] res)
        {
            var hasFilter = _filterOids != null;
            long* oi = hasFilter ? (long*)_filterOids.PtrRead : null;
            long* p = (long*)(groups.PtrRead + (_rangeGroups.EndPosition + 1L) * sizeof(long));
            long* r = (long*)_resultColumn.PtrRead;
            long accumulator;

            // sbyte* moves one byte per row, so offsets equal byte offsets here.
            sbyte* start = (sbyte*)_column.PtrRead;
            for (long* g = (long*)(groups.PtrRead + _rangeGroups.StartPosition * sizeof(long)); g < p && !_cancelled; g++)
            {
                _curGroupLen = *g - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out accumulator);
                if (hasFilter)
                {
                    for (int i = 0; i < _curGroupLen && !_cancelled; i++)
                        accumulator = Accumulate(accumulator,
                            start + oi[_prevGroupValue + i], 1);
                }
                else
                {
                    // A contiguous group goes to the sbyte pointer overload in one call.
                    accumulator = Accumulate(accumulator, start + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
                *r++ = ResultAccumulator(accumulator);
                _prevGroupValue = *g;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Sbyte array overload for the buffered paths; the base version returns acc unchanged.
        /// </summary>
        virtual internal long Accumulate(long acc, sbyte[] values, int offset, int count) { return acc; }
        /// <summary>
        /// Sbyte pointer overload for the direct paths; the base version returns acc unchanged.
        /// </summary>
        virtual unsafe internal long Accumulate(long acc, sbyte* values, long count) { return acc; }

        /// <summary>
        /// Single aggregate over sbyte values written at index 0 of the result column.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(sbyte[] buf, long[] a)
        {
            long accumulator;
            InitAccumulator(out accumulator);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            var hasFilter = _filterOids != null;
            long count = hasFilter ? _filterOids.Count : _range.EndPosition + 1;

            if (hasFilter)
            {
                long* oi = (long*)_filterOids.PtrRead;
                sbyte* start = (sbyte*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                    accumulator = Accumulate(accumulator, start + oi[i], 1);
            }
            else
            {
                accumulator = Accumulate(accumulator, (sbyte*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(accumulator));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked read of one group of sbyte values, advancing _prevGroupValue and _curGroupIndex
        /// at the end.
        /// </summary>
        private void ProcessGroup(sbyte[] indexBuf, long[] res)
        {
            long accumulator;
            InitAccumulator(out accumulator);

            long cnt = 0;
            while (cnt < _curGroupLen && !_cancelled)
            {
                int cntInBuf = (int)Math.Min(_curGroupLen - cnt, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + cnt - _startGroupValue, indexBuf, cntInBuf);
                accumulator = Accumulate(accumulator, indexBuf, 0, cntInBuf);
                cnt += cntInBuf;
            }

            res[_curGroupIndex] = ResultAccumulator(accumulator);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batch read of consecutive sbyte groups; the group loop leaves _curGroupIndex one past
        /// lastGroupIndex.
        /// </summary>
        private void ProcessGroups(sbyte[] indexBuf, int count, long[] res)
        {
            int lastGroupIndex = findGroupNum(count);
            int cntInBuf = (int)(_groupBuf[lastGroupIndex] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cntInBuf);

            long bufPos = 0;
            for (; _curGroupIndex <= lastGroupIndex && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                long accumulator;
                InitAccumulator(out accumulator);

                accumulator = Accumulate(accumulator, indexBuf, (int)bufPos, (int)_curGroupLen);
                bufPos += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(accumulator);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }
        #endregion

        #region byte
        /// <summary>
        /// Direct per-group walk for unsigned bytes, one long result per group.
        /// </summary>
        unsafe private void process(ColumnImpl groups, byte[] indexBuf, long[] res)
        {
            var hasFilter = _filterOids != null;
            long* oi = hasFilter ? (long*)_filterOids.PtrRead : null;
            long* p = (long*)(groups.PtrRead + (_rangeGroups.EndPosition + 1L) * sizeof(long));
            long* r = (long*)_resultColumn.PtrRead;
            long accumulator;

            // PtrRead is already a byte pointer, so no cast is needed and row offsets are byte
            // offsets.
            byte* start = _column.PtrRead;
            for (long* g = (long*)(groups.PtrRead + _rangeGroups.StartPosition * sizeof(long)); g < p && !_cancelled; g++)
            {
                _curGroupLen = *g - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out accumulator);
                if (hasFilter)
                {
                    for (int i = 0; i < _curGroupLen && !_cancelled; i++)
                        accumulator = Accumulate(accumulator,
                            start + oi[_prevGroupValue + i], 1);
                }
                else
                {
                    // A contiguous group of bytes goes to the byte pointer overload in one call.
                    accumulator = Accumulate(accumulator, start + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
                *r++ = ResultAccumulator(accumulator);
                _prevGroupValue = *g;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Byte array overload for the buffered paths; the base version returns acc unchanged.
        /// </summary>
        virtual internal long Accumulate(long acc, byte[] values, int offset, int count) { return acc; }
        /// <summary>
        /// Byte pointer overload for the direct paths; the base version returns acc unchanged.
        /// </summary>
        virtual unsafe internal long Accumulate(long acc, byte* values, long count) { return acc; }

        /// <summary>
        /// Single aggregate over byte values of the range or filtered rows, stored at index 0.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(byte[] buf, long[] a)
        {
            long accumulator;
            InitAccumulator(out accumulator);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            var hasFilter = _filterOids != null;
            long count = hasFilter ? _filterOids.Count : _range.EndPosition + 1;

            if (hasFilter)
            {
                long* oi = (long*)_filterOids.PtrRead;
                byte* start = _column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                    accumulator = Accumulate(accumulator, start + oi[i], 1);
            }
            else
            {
                // No cast is needed because PtrRead already steps one byte per row.
                accumulator = Accumulate(accumulator, _column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(accumulator));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked read of one group of bytes into indexBuf, up to 100000 per call.
        /// </summary>
        private void ProcessGroup(byte[] indexBuf, long[] res)
        {
            long accumulator;
            InitAccumulator(out accumulator);

            long cnt = 0;
            while (cnt < _curGroupLen && !_cancelled)
            {
                int cntInBuf = (int)Math.Min(_curGroupLen - cnt, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + cnt - _startGroupValue, indexBuf, cntInBuf);
                accumulator = Accumulate(accumulator, indexBuf, 0, cntInBuf);
                cnt += cntInBuf;
            }

            res[_curGroupIndex] = ResultAccumulator(accumulator);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batch read of consecutive byte groups, sliced by bufPos into per-group Accumulate calls.
        /// </summary>
        private void ProcessGroups(byte[] indexBuf, int count, long[] res)
        {
            int lastGroupIndex = findGroupNum(count);
            int cntInBuf = (int)(_groupBuf[lastGroupIndex] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cntInBuf);

            long bufPos = 0;
            for (; _curGroupIndex <= lastGroupIndex && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                long accumulator;
                InitAccumulator(out accumulator);

                accumulator = Accumulate(accumulator, indexBuf, (int)bufPos, (int)_curGroupLen);
                bufPos += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(accumulator);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }
        #endregion

        #region char
        /// <summary>
        /// Direct per-group walk over char values, each a two-byte UTF-16 code unit, producing one
        /// long result per group.
        /// </summary>
        unsafe private void process(ColumnImpl groups, char[] indexBuf, long[] res)
        {
            var hasFilter = _filterOids != null;
            long* oi = hasFilter ? (long*)_filterOids.PtrRead : null;
            long* p = (long*)(groups.PtrRead + (_rangeGroups.EndPosition + 1L) * sizeof(long));
            long* r = (long*)_resultColumn.PtrRead;
            long accumulator;

            // char* arithmetic steps two bytes per row.
            char* start = (char*)_column.PtrRead;
            for (long* g = (long*)(groups.PtrRead + _rangeGroups.StartPosition * sizeof(long)); g < p && !_cancelled; g++)
            {
                _curGroupLen = *g - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out accumulator);
                if (hasFilter)
                {
                    for (int i = 0; i < _curGroupLen && !_cancelled; i++)
                        accumulator = Accumulate(accumulator,
                            start + oi[_prevGroupValue + i], 1);
                }
                else
                {
                    // A contiguous group of chars goes to the char pointer overload in one call.
                    accumulator = Accumulate(accumulator, start + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
                *r++ = ResultAccumulator(accumulator);
                _prevGroupValue = *g;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Char array overload for the buffered paths; the base version returns acc unchanged.
        /// </summary>
        virtual internal long Accumulate(long acc, char[] values, int offset, int count) { return acc; }
        /// <summary>
        /// Char pointer overload for the direct paths; the base version returns acc unchanged.
        /// </summary>
        virtual unsafe internal long Accumulate(long acc, char* values, long count) { return acc; }

        /// <summary>
        /// Single aggregate over char values, stored at index 0 of the result column.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(char[] buf, long[] a)
        {
            long accumulator;
            InitAccumulator(out accumulator);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            var hasFilter = _filterOids != null;
            long count = hasFilter ? _filterOids.Count : _range.EndPosition + 1;

            if (hasFilter)
            {
                long* oi = (long*)_filterOids.PtrRead;
                char* start = (char*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                    accumulator = Accumulate(accumulator, start + oi[i], 1);
            }
            else
            {
                accumulator = Accumulate(accumulator, (char*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(accumulator));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked read of one group of chars, storing its result in res[_curGroupIndex].
        /// </summary>
        private void ProcessGroup(char[] indexBuf, long[] res)
        {
            long accumulator;
            InitAccumulator(out accumulator);

            long cnt = 0;
            while (cnt < _curGroupLen && !_cancelled)
            {
                int cntInBuf = (int)Math.Min(_curGroupLen - cnt, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + cnt - _startGroupValue, indexBuf, cntInBuf);
                accumulator = Accumulate(accumulator, indexBuf, 0, cntInBuf);
                cnt += cntInBuf;
            }

            res[_curGroupIndex] = ResultAccumulator(accumulator);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batch read of consecutive char groups with one ReadArray, then one Accumulate per group
        /// slice.
        /// </summary>
        private void ProcessGroups(char[] indexBuf, int count, long[] res)
        {
            int lastGroupIndex = findGroupNum(count);
            int cntInBuf = (int)(_groupBuf[lastGroupIndex] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cntInBuf);

            long bufPos = 0;
            for (; _curGroupIndex <= lastGroupIndex && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                long accumulator;
                InitAccumulator(out accumulator);

                accumulator = Accumulate(accumulator, indexBuf, (int)bufPos, (int)_curGroupLen);
                bufPos += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(accumulator);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }
        #endregion

        #region double
        /// <summary>
        /// Direct per-group walk over double values into a long accumulator; how doubles combine
        /// into that long is left to the double Accumulate overloads.
        /// </summary>
        unsafe private void process(ColumnImpl groups, double[] indexBuf, long[] res)
        {
            var hasFilter = _filterOids != null;
            long* oi = hasFilter ? (long*)_filterOids.PtrRead : null;
            long* p = (long*)(groups.PtrRead + (_rangeGroups.EndPosition + 1L) * sizeof(long));
            long* r = (long*)_resultColumn.PtrRead;
            long accumulator;

            // double* arithmetic steps eight bytes per row, the same stride as the long positions
            // in groups.
            double* start = (double*)_column.PtrRead;
            for (long* g = (long*)(groups.PtrRead + _rangeGroups.StartPosition * sizeof(long)); g < p && !_cancelled; g++)
            {
                _curGroupLen = *g - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out accumulator);
                if (hasFilter)
                {
                    for (int i = 0; i < _curGroupLen && !_cancelled; i++)
                        accumulator = Accumulate(accumulator,
                            start + oi[_prevGroupValue + i], 1);
                }
                else
                {
                    // A contiguous group of doubles goes to the double pointer overload in one
                    // call.
                    accumulator = Accumulate(accumulator, start + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
                *r++ = ResultAccumulator(accumulator);
                _prevGroupValue = *g;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Double array overload for the buffered paths; the base version returns acc unchanged.
        /// </summary>
        virtual internal long Accumulate(long acc, double[] values, int offset, int count) { return acc; }
        /// <summary>
        /// Double pointer overload for the direct paths; the base version returns acc unchanged.
        /// </summary>
        virtual unsafe internal long Accumulate(long acc, double* values, long count) { return acc; }

        /// <summary>
        /// Single aggregate over double values, written as a long at index 0 of the result column.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(double[] buf, long[] a)
        {
            long accumulator;
            InitAccumulator(out accumulator);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            var hasFilter = _filterOids != null;
            long count = hasFilter ? _filterOids.Count : _range.EndPosition + 1;

            if (hasFilter)
            {
                long* oi = (long*)_filterOids.PtrRead;
                double* start = (double*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                    accumulator = Accumulate(accumulator, start + oi[i], 1);
            }
            else
            {
                accumulator = Accumulate(accumulator, (double*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(accumulator));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked read of one group of doubles; the result is stored even if _cancelled stops the
        /// chunks early.
        /// </summary>
        private void ProcessGroup(double[] indexBuf, long[] res)
        {
            long accumulator;
            InitAccumulator(out accumulator);

            long cnt = 0;
            while (cnt < _curGroupLen && !_cancelled)
            {
                int cntInBuf = (int)Math.Min(_curGroupLen - cnt, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + cnt - _startGroupValue, indexBuf, cntInBuf);
                accumulator = Accumulate(accumulator, indexBuf, 0, cntInBuf);
                cnt += cntInBuf;
            }

            res[_curGroupIndex] = ResultAccumulator(accumulator);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batch read of consecutive double groups; cntInBuf doubles are copied, so indexBuf must
        /// hold them all.
        /// </summary>
        private void ProcessGroups(double[] indexBuf, int count, long[] res)
        {
            int lastGroupIndex = findGroupNum(count);
            int cntInBuf = (int)(_groupBuf[lastGroupIndex] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cntInBuf);

            long bufPos = 0;
            for (; _curGroupIndex <= lastGroupIndex && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                long accumulator;
                InitAccumulator(out accumulator);

                accumulator = Accumulate(accumulator, indexBuf, (int)bufPos, (int)_curGroupLen);
                bufPos += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(accumulator);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }
        #endregion
    }
}
