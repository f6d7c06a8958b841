/*
 * Computes one aggregate per group over a column, with float and decimal values giving long
 * results and long, int, short, sbyte and byte values giving int results. Group boundaries are
 * cumulative end positions, so each group's length is its end minus the previous end, which is
 * carried in _prevGroupValue. Four paths exist: process walks raw pointers across a range of
 * groups, ProcessGroup reads one large group in chunks, ProcessGroups reads several groups in one
 * buffer, and ProcessWithNoGrouping folds a whole range into a single value. Every path runs
 * InitAccumulator, then Accumulate, then ResultAccumulator, and shares _prevGroupValue,
 * _curGroupIndex, _curGroupLen, _curGroupNullsCount and the optional _filterOids row list.
 */
using System;

namespace C1.DataEngine
{
    internal partial class GroupOperation : BaseGroupOperation
    {
        /// <summary>
        /// Walks the group end positions in _rangeGroups and aggregates each group straight from
        /// column memory. One long per group is written into _resultColumn's memory in group order.
        /// _prevGroupValue must already hold the end of the group before
        /// _rangeGroups.StartPosition, and the result memory must have room for _rangeGroups.Length
        /// values.
        /// </summary>
        private unsafe void process(ColumnImpl groups, float[] indexBuf, long[] res)
        {
            bool filter = _filterOids != null;
            // In filter mode the group boundaries index into this list of row ids rather than into
            // the column itself.
            long* oids = filter ? (long*)_filterOids.PtrRead : null;
            // EndPosition is inclusive, so the stop pointer sits one past it; StartPosition 2 and
            // EndPosition 4 visit entries 2, 3 and 4.
            long* endPtr = ((long*)groups.PtrRead) + _rangeGroups.EndPosition + 1;
            long* resPtr = (long*)_resultColumn.PtrRead;
            long acc;
            float* ptr = (float*)_column.PtrRead;
            long* groupPtr = ((long*)groups.PtrRead) + _rangeGroups.StartPosition;

            while (groupPtr < endPtr && !_cancelled)
            {
                // Entries are running end offsets: with _prevGroupValue 0 and entries 3, 7, 7, the
                // lengths are 3, 4 and 0. A zero-length group still gets a result through
                // ResultAccumulator.
                _curGroupLen = *groupPtr - _prevGroupValue;
                // Reset per group so the all-null test in ResultAccumulator counts only this
                // group's rows.
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                // Filtered rows of a group are scattered, so each one is accumulated alone with
                // count 1. Each oid is used as an absolute index into the column pointer, with no
                // _startGroupValue adjustment. Without a filter the group is one block: column
                // memory starts at row _startGroupValue, so start 1000 and _prevGroupValue 1003
                // give ptr + 3.
                if (filter)
                {
                    for (long i = 0; i < _curGroupLen && !_cancelled; i++)
                        acc = Accumulate(acc, ptr + *(oids + _prevGroupValue + i), 1);
                }
                else
                    acc = Accumulate(acc, ptr + _prevGroupValue - _startGroupValue, _curGroupLen);

                *resPtr++ = ResultAccumulator(acc);
                // Advancing only after the write makes this group's end the next group's start.
                // The value also persists after the loop, so a later call continues from it.
                _prevGroupValue = *groupPtr++;
            }

            // The count is set to the full range length once the loop ends.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The base version passes the accumulator through unchanged. The actual folding of
        /// values[offset] through values[offset + count - 1] comes from overrides, so with this
        /// base a group's result is just the InitAccumulator value passed through
        /// ResultAccumulator.
        /// </summary>
        internal virtual long Accumulate(long acc, float[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// The count is a long, so an unfiltered group of any length can be passed in one call; the
        /// filter paths call it with count 1.
        /// </summary>
        internal virtual unsafe long Accumulate(long acc, float* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Folds every row of _range, or every filtered oid, into one accumulator and writes the
        /// single value at index 0. The BeginRead and BeginWrite calls bracket all pointer access,
        /// and the matching End calls follow the write.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(float[] buf, long[] res)
        {
            long acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();
            // For the no-grouping case the aggregated rows count as one group. An all-null check in
            // ResultAccumulator therefore compares against their count.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            bool filter = _filterOids != null;
            long len = filter ? _filterOids.Count : _range.EndPosition + 1;
            // With a filter, each oid is an absolute column position. Without one, the range is
            // one contiguous block starting _range.StartPosition - _startGroupValue values into
            // the column memory, with _range.Length values.
            if (filter)
            {
                long* oids = (long*)_filterOids.PtrRead;
                float* ptr = (float*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                    acc = Accumulate(acc, ptr + *(oids + i), 1);
            }
            else
                acc = Accumulate(acc, (float*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            // Index 0, because the whole input forms a single group.
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Aggregates one group by reading it through indexBuf in chunks of at most 100000 values.
        /// The accumulator is carried across chunks, so the result covers the whole group: a group
        /// of 250000 rows is read as 100000, 100000 and 50000. It reads _curGroupLen and
        /// _curGroupNullsCount without setting them, so the caller must set both first.
        /// </summary>
        private void ProcessGroup(float[] indexBuf, long[] res)
        {
            long acc;
            InitAccumulator(out acc);

            long offset = 0;
            while (offset < _curGroupLen && !_cancelled)
            {
                // The 100000 cap bounds each read, which keeps the value in int range for the
                // cast; indexBuf must hold at least that many values.
                int toRead = (int)Math.Min(_curGroupLen - offset, 100000);
                // The position is relative to _startGroupValue, and offset moves it past the
                // chunks already read. _filterOids is handed to ReadArray so it can resolve
                // filtered rows.
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, toRead);
                acc = Accumulate(acc, indexBuf, 0, toRead);
                offset += toRead;
            }
            // The result is stored before _curGroupIndex advances, because
            // _groupBuf[_curGroupIndex] must still refer to this group when it becomes the next
            // start.
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batches consecutive groups from _curGroupIndex through the group returned by
        /// findGroupNum(count) into one ReadArray, then slices indexBuf per group. Example:
        /// _prevGroupValue 10 and _groupBuf entries 14, 20, 21 give len 11, and groups of length 4,
        /// 6 and 1 start at buffer offsets 0, 4 and 10.
        /// </summary>
        private void ProcessGroups(float[] indexBuf, int count, long[] res)
        {
            var endGroup = findGroupNum(count);
            // len spans every group up to and including endGroup, and indexBuf must hold all of
            // those values.
            var len = (int)(_groupBuf[endGroup] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
            long offset = 0;
            // The loop leaves _curGroupIndex one past the last finished group, so the next call
            // resumes there. If the loop is cancelled, the index points at the first group not yet
            // processed.
            for (; _curGroupIndex <= endGroup && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                long acc;
                InitAccumulator(out acc);
                // The buffer begins at the first batched group's start, so offset is the running
                // total of earlier group lengths in this batch.
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        /// <summary>
        /// Same pointer walk as the float version, with decimal values and long results; the group
        /// and filter arithmetic is identical.
        /// </summary>
        private unsafe void process(ColumnImpl groups, decimal[] indexBuf, long[] res)
        {
            bool filter = _filterOids != null;
            long* oids = filter ? (long*)_filterOids.PtrRead : null;
            long* endPtr = ((long*)groups.PtrRead) + _rangeGroups.EndPosition + 1;
            long* resPtr = (long*)_resultColumn.PtrRead;
            long acc;
            decimal* ptr = (decimal*)_column.PtrRead;
            long* groupPtr = ((long*)groups.PtrRead) + _rangeGroups.StartPosition;

            while (groupPtr < endPtr && !_cancelled)
            {
                _curGroupLen = *groupPtr - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (filter)
                {
                    for (long i = 0; i < _curGroupLen && !_cancelled; i++)
                        acc = Accumulate(acc, ptr + *(oids + _prevGroupValue + i), 1);
                }
                else
                    acc = Accumulate(acc, ptr + _prevGroupValue - _startGroupValue, _curGroupLen);

                *resPtr++ = ResultAccumulator(acc);
                _prevGroupValue = *groupPtr++;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array overload for decimal values; the base returns the accumulator unchanged.
        /// </summary>
        internal virtual long Accumulate(long acc, decimal[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Pointer overload for decimal values, used with count 1 per filtered row or a whole group
        /// length otherwise.
        /// </summary>
        internal virtual unsafe long Accumulate(long acc, decimal* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result path for decimal values; the input range or filter list is folded into one
        /// value written at index 0.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(decimal[] buf, long[] res)
        {
            long acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();
            // The aggregated rows are treated as one group for the all-null check.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            bool filter = _filterOids != null;
            long len = filter ? _filterOids.Count : _range.EndPosition + 1;
            if (filter)
            {
                long* oids = (long*)_filterOids.PtrRead;
                decimal* ptr = (decimal*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                    acc = Accumulate(acc, ptr + *(oids + i), 1);
            }
            else
                acc = Accumulate(acc, (decimal*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked single-group read for decimal values; _curGroupLen and _curGroupNullsCount must
        /// be set by the caller.
        /// </summary>
        private void ProcessGroup(decimal[] indexBuf, long[] res)
        {
            long acc;
            InitAccumulator(out acc);

            long offset = 0;
            while (offset < _curGroupLen && !_cancelled)
            {
                int toRead = (int)Math.Min(_curGroupLen - offset, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, toRead);
                acc = Accumulate(acc, indexBuf, 0, toRead);
                offset += toRead;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batched multi-group read for decimal values; one ReadArray covers all groups through
        /// findGroupNum(count).
        /// </summary>
        private void ProcessGroups(decimal[] indexBuf, int count, long[] res)
        {
            var endGroup = findGroupNum(count);
            var len = (int)(_groupBuf[endGroup] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
            long offset = 0;
            for (; _curGroupIndex <= endGroup && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                long acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        /// <summary>
        /// Int accumulators start at zero, so without an override of Accumulate every group yields
        /// 0 unless the null rule applies.
        /// </summary>
        internal virtual void InitAccumulator(out int acc)
        {
            acc = 0;
        }

        /// <summary>
        /// Returns the result column's null int when nulls are allowed and the null count equals
        /// the group length. An empty group also matches, since both values are 0. With _allowNull
        /// true, length 5 and 2 nulls, acc is returned; with length 0, the null value is returned.
        /// </summary>
        internal virtual int ResultAccumulator(int acc)
        {
            if (_allowNull && _curGroupNullsCount == _curGroupLen)
                return _resultColumn.NullValue.intValue;
            else
                return acc;
        }

        /// <summary>
        /// Pointer walk over long values producing int results. The stores go through an int
        /// pointer, so the result column memory holds 4-byte entries here.
        /// </summary>
        private unsafe void process(ColumnImpl groups, long[] indexBuf, int[] res)
        {
            bool filter = _filterOids != null;
            long* oids = filter ? (long*)_filterOids.PtrRead : null;
            long* endPtr = ((long*)groups.PtrRead) + _rangeGroups.EndPosition + 1;
            int* resPtr = (int*)_resultColumn.PtrRead;
            int acc;
            // ptr addresses column values and groupPtr addresses the group end positions; both are
            // declared in one statement.
            long*
                ptr = (long*)_column.PtrRead,
                groupPtr = ((long*)groups.PtrRead) + _rangeGroups.StartPosition;

            while (groupPtr < endPtr && !_cancelled)
            {
                _curGroupLen = *groupPtr - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (filter)
                {
                    for (long i = 0; i < _curGroupLen && !_cancelled; i++)
                        acc = Accumulate(acc, ptr + *(oids + _prevGroupValue + i), 1);
                }
                else
                    acc = Accumulate(acc, ptr + _prevGroupValue - _startGroupValue, _curGroupLen); 

                *resPtr++ = ResultAccumulator(acc);
                // This group's end becomes the next group's start.
                _prevGroupValue = *groupPtr++;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array overload for long values with an int accumulator; the base returns it unchanged.
        /// </summary>
        internal virtual int Accumulate(int acc, long[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Pointer overload for long values.
        /// </summary>
        internal virtual unsafe int Accumulate(int acc, long* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result path for long values, written as one int at index 0.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(long[] buf, int[] res)
        {
            int acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();
            // The aggregated rows count as one group for the all-null check.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            bool filter = _filterOids != null;
            long len = filter ? _filterOids.Count : _range.EndPosition + 1;
            if (filter)
            {
                long* oids = (long*)_filterOids.PtrRead;
                long* ptr = (long*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                    acc = Accumulate(acc, ptr + *(oids + i), 1);
            }
            else
                acc = Accumulate(acc, (long*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked single-group read for long values, at most 100000 per ReadArray.
        /// </summary>
        private void ProcessGroup(long[] indexBuf, int[] res)
        {
            int acc;
            InitAccumulator(out acc);

            long offset = 0;
            while (offset < _curGroupLen && !_cancelled)
            {
                int toRead = (int)Math.Min(_curGroupLen - offset, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, toRead);
                acc = Accumulate(acc, indexBuf, 0, toRead);
                offset += toRead;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batched multi-group read for long values; _curGroupIndex ends one past the last group
        /// processed.
        /// </summary>
        private void ProcessGroups(long[] indexBuf, int count, int[] res)
        {
            var endGroup = findGroupNum(count);
            var len = (int)(_groupBuf[endGroup] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
            long offset = 0;
            for (; _curGroupIndex <= endGroup && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                int acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        /// <summary>
        /// Pointer walk over int values producing int results, with the same boundary and filter
        /// arithmetic as the other element types.
        /// </summary>
        private unsafe void process(ColumnImpl groups, int[] indexBuf, int[] res)
        {
            bool filter = _filterOids != null;
            long* oids = filter ? (long*)_filterOids.PtrRead : null;
            long* endPtr = ((long*)groups.PtrRead) + _rangeGroups.EndPosition + 1;
            int* resPtr = (int*)_resultColumn.PtrRead;
            int acc;
            int* ptr = (int*)_column.PtrRead;
            long* groupPtr = ((long*)groups.PtrRead) + _rangeGroups.StartPosition;

            while (groupPtr < endPtr && !_cancelled)
            {
                _curGroupLen = *groupPtr - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (filter)
                {
                    for (long i = 0; i < _curGroupLen && !_cancelled; i++)
                        acc = Accumulate(acc, ptr + *(oids + _prevGroupValue + i), 1);
                }
                else
                    acc = Accumulate(acc, ptr + _prevGroupValue - _startGroupValue, _curGroupLen);

                *resPtr++ = ResultAccumulator(acc);
                _prevGroupValue = *groupPtr++;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array overload for int values; the base returns the accumulator unchanged.
        /// </summary>
        internal virtual int Accumulate(int acc, int[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Pointer overload for int values.
        /// </summary>
        internal virtual unsafe int Accumulate(int acc, int* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result path for int values; _curGroupLen becomes the filter count or the range
        /// length for the all-null check.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(int[] buf, int[] res)
        {
            int acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            bool filter = _filterOids != null;
            long len = filter ? _filterOids.Count : _range.EndPosition + 1;
            if (filter)
            {
                long* oids = (long*)_filterOids.PtrRead;
                int* ptr = (int*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                    acc = Accumulate(acc, ptr + *(oids + i), 1);
            }
            else
                acc = Accumulate(acc, (int*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked single-group read for int values.
        /// </summary>
        private void ProcessGroup(int[] indexBuf, int[] res)
        {
            int acc;
            InitAccumulator(out acc);

            long offset = 0;
            while (offset < _curGroupLen && !_cancelled)
            {
                int toRead = (int)Math.Min(_curGroupLen - offset, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, toRead);
                acc = Accumulate(acc, indexBuf, 0, toRead);
                offset += toRead;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batched multi-group read for int values.
        /// </summary>
        private void ProcessGroups(int[] indexBuf, int count, int[] res)
        {
            var endGroup = findGroupNum(count);
            var len = (int)(_groupBuf[endGroup] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
            long offset = 0;
            for (; _curGroupIndex <= endGroup && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                int acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        /// <summary>
        /// Pointer walk over short values producing int results.
        /// </summary>
        private unsafe void process(ColumnImpl groups, short[] indexBuf, int[] res)
        {
            bool filter = _filterOids != null;
            long* oids = filter ? (long*)_filterOids.PtrRead : null;
            long* endPtr = ((long*)groups.PtrRead) + _rangeGroups.EndPosition + 1;
            int* resPtr = (int*)_resultColumn.PtrRead;
            int acc;
            short* ptr = (short*)_column.PtrRead;
            long* groupPtr = ((long*)groups.PtrRead) + _rangeGroups.StartPosition;

            while (groupPtr < endPtr && !_cancelled)
            {
                _curGroupLen = *groupPtr - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (filter)
                {
                    for (long i = 0; i < _curGroupLen && !_cancelled; i++)
                        acc = Accumulate(acc, ptr + *(oids + _prevGroupValue + i), 1);
                }
                else
                    acc = Accumulate(acc, ptr + _prevGroupValue - _startGroupValue, _curGroupLen);

                *resPtr++ = ResultAccumulator(acc);
                _prevGroupValue = *groupPtr++;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array overload for short values.
        /// </summary>
        internal virtual int Accumulate(int acc, short[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Pointer overload for short values.
        /// </summary>
        internal virtual unsafe int Accumulate(int acc, short* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result path for short values.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(short[] buf, int[] res)
        {
            int acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            bool filter = _filterOids != null;
            long len = filter ? _filterOids.Count : _range.EndPosition + 1;
            if (filter)
            {
                long* oids = (long*)_filterOids.PtrRead;
                short* ptr = (short*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                    acc = Accumulate(acc, ptr + *(oids + i), 1);
            }
            else
                acc = Accumulate(acc, (short*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked single-group read for short values.
        /// </summary>
        private void ProcessGroup(short[] indexBuf, int[] res)
        {
            int acc;
            InitAccumulator(out acc);

            long offset = 0;
            while (offset < _curGroupLen && !_cancelled)
            {
                int toRead = (int)Math.Min(_curGroupLen - offset, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, toRead);
                acc = Accumulate(acc, indexBuf, 0, toRead);
                offset += toRead;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batched multi-group read for short values.
        /// </summary>
        private void ProcessGroups(short[] indexBuf, int count, int[] res)
        {
            var endGroup = findGroupNum(count);
            var len = (int)(_groupBuf[endGroup] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
            long offset = 0;
            for (; _curGroupIndex <= endGroup && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                int acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        /// <summary>
        /// Pointer walk over sbyte values producing int results.
        /// </summary>
        private unsafe void process(ColumnImpl groups, sbyte[] indexBuf, int[] res)
        {
            bool filter = _filterOids != null;
            long* oids = filter ? (long*)_filterOids.PtrRead : null;
            long* endPtr = ((long*)groups.PtrRead) + _rangeGroups.EndPosition + 1;
            int* resPtr = (int*)_resultColumn.PtrRead;
            int acc;
            sbyte* ptr = (sbyte*)_column.PtrRead;
            long* groupPtr = ((long*)groups.PtrRead) + _rangeGroups.StartPosition;

            while (groupPtr < endPtr && !_cancelled)
            {
                _curGroupLen = *groupPtr - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (filter)
                {
                    for (long i = 0; i < _curGroupLen && !_cancelled; i++)
                        acc = Accumulate(acc, ptr + *(oids + _prevGroupValue + i), 1);
                }
                else
                    acc = Accumulate(acc, ptr + _prevGroupValue - _startGroupValue, _curGroupLen);

                *resPtr++ = ResultAccumulator(acc);
                _prevGroupValue = *groupPtr++;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array overload for sbyte values.
        /// </summary>
        internal virtual int Accumulate(int acc, sbyte[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Pointer overload for sbyte values.
        /// </summary>
        internal virtual unsafe int Accumulate(int acc, sbyte* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result path for sbyte values.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(sbyte[] buf, int[] res)
        {
            int acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            bool filter = _filterOids != null;
            long len = filter ? _filterOids.Count : _range.EndPosition + 1;
            if (filter)
            {
                long* oids = (long*)_filterOids.PtrRead;
                sbyte* ptr = (sbyte*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                    acc = Accumulate(acc, ptr + *(oids + i), 1);
            }
            else
                acc = Accumulate(acc, (sbyte*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked single-group read for sbyte values.
        /// </summary>
        private void ProcessGroup(sbyte[] indexBuf, int[] res)
        {
            int acc;
            InitAccumulator(out acc);

            long offset = 0;
            while (offset < _curGroupLen && !_cancelled)
            {
                int toRead = (int)Math.Min(_curGroupLen - offset, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, toRead);
                acc = Accumulate(acc, indexBuf, 0, toRead);
                offset += toRead;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batched multi-group read for sbyte values.
        /// </summary>
        private void ProcessGroups(sbyte[] indexBuf, int count, int[] res)
        {
            var endGroup = findGroupNum(count);
            var len = (int)(_groupBuf[endGroup] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
            long offset = 0;
            for (; _curGroupIndex <= endGroup && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                int acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        /// <summary>
        /// Pointer walk over byte values producing int results.
        /// </summary>
        private unsafe void process(ColumnImpl groups, byte[] indexBuf, int[] res)
        {
            bool filter = _filterOids != null;
            long* oids = filter ? (long*)_filterOids.PtrRead : null;
            long* endPtr = ((long*)groups.PtrRead) + _rangeGroups.EndPosition + 1;
            int* resPtr = (int*)_resultColumn.PtrRead;
            int acc;
            // PtrRead is already a byte pointer, so no cast is needed here, unlike the other
            // element types.
            byte* ptr = _column.PtrRead;
            long* groupPtr = ((long*)groups.PtrRead) + _rangeGroups.StartPosition;

            while (groupPtr < endPtr && !_cancelled)
            {
                _curGroupLen = *groupPtr - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (filter)
                {
                    for (long i = 0; i < _curGroupLen && !_cancelled; i++)
                        acc = Accumulate(acc, ptr + *(oids + _prevGroupValue + i), 1);
                }
                else
                    acc = Accumulate(acc, ptr + _prevGroupValue - _startGroupValue, _curGroupLen); 

                *resPtr++ = ResultAccumulator(acc);
                _prevGroupValue = *groupPtr++;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array overload for byte values.
        /// </summary>
        internal virtual int Accumulate(int acc, byte[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Pointer overload for byte values.
        /// </summary>
        internal virtual unsafe int Accumulate(int acc, byte* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result path for byte values.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(byte[] buf, int[] res)
        {
            int acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            bool filter = _filterOids != null;
            long len = filter ? _filterOids.Count : _range.EndPosition + 1;
            if (filter)
            {
                long* oids = (long*)_filterOids.PtrRead;
                // Byte values need no pointer cast; the oids still index the column absolutely.
                byte* ptr = _column.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                    acc = Accumulate(acc, ptr + *(oids + i), 1);
            }
            else
                acc = Accumulate(acc, _column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked single-group read for byte values; it advances _curGroupIndex and
        /// _prevGroupValue like the other element types.
        /// </summary>
        private void ProcessGroup(byte[] indexBuf, int[] res)
        {
            int acc;
            InitAccumulator(out acc);

            long offset = 0;
            while (offset < _curGroupLen && !_cancelled)
            {
                int toRead = (int)Math.Min(_curGroupLen - offset, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, toRead);
                acc = Accumulate(acc, indexBuf, 0, toRead);
                offset += toRead;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
    }
}
