/*
 * Computes one aggregate value per group of rows from a column, with one set of methods for each
 * element type. Groups are given by ascending end positions. For each group the methods run
 * InitAccumulator, then Accumulate over the group's values, then ResultAccumulator, and the result
 * lands at the group's slot. State shared across calls (_prevGroupValue, _curGroupIndex,
 * _curGroupLen, _curGroupNullsCount) carries each group's start forward to the next group. The
 * data comes in one of three ways: raw pointers over a groups column (process), values copied
 * through ReadArray in batches (ProcessGroup and ProcessGroups), or the whole range or filter
 * taken as one group (ProcessWithNoGrouping).
 */
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace C1.DataEngine
{
    internal partial class GroupOperation : BaseGroupOperation
    {
        /// <summary>
        /// Handles a batch of consecutive groups with one read: all their rows are loaded once into
        /// indexBuf, then each group takes its own slice. On entry, _prevGroupValue must be the end
        /// boundary of the group before _curGroupIndex; on return both have moved past group
        /// groupNum.
        /// </summary>
        private void ProcessGroups(byte[] indexBuf, int count, int[] res)
        {
            // groupNum is the last group index handled in this batch; the loop below stops after
            // it.
            int groupNum = findGroupNum(count);
            // Row count of the whole batch, from the current start to that group's end boundary.
            // For example, _prevGroupValue 10 and _groupBuf[groupNum] 20 give len 10.
            var len = (int)(_groupBuf[groupNum] - _prevGroupValue);
            // The position is made relative to _startGroupValue because the column is addressed
            // from that origin; _filterOids is passed along so the read can go through the filter
            // when one is set.
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
            long offset = 0;
            // The cancellation flag is checked before each group, so a cancelled run leaves the
            // later res slots unwritten and _curGroupIndex pointing at the first group not done.
            for (; _curGroupIndex <= groupNum && !_cancelled; _curGroupIndex++)
            {
                // A group's length is its end boundary minus the previous boundary. With
                // boundaries 14 and 20 after a start of 10, the lengths are 4 and 6.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                // Reset for each group so ResultAccumulator compares the null count against this
                // group's length only.
                _curGroupNullsCount = 0;
                InitAccumulator(out var acc);
                // offset is where this group's slice starts inside indexBuf. In the example above
                // the two groups read indexBuf[0..4) and indexBuf[4..10).
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                // Slices follow each other in indexBuf because the batch was read in group order.
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                // The end of this group becomes the start of the next one; the next group's length
                // is derived from it.
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        /// <summary>
        /// Aggregates every group in _rangeGroups by reading the column, filter and groups storage
        /// through raw pointers rather than copying. groups holds cumulative end positions as
        /// longs. Results are written one after another from the start of _resultColumn.
        /// </summary>
        unsafe private void process(ColumnImpl groups, char[] indexBuf, int[] res)
        {
            // With a filter, the rows of a group are entries of _filterOids, and each entry holds
            // the column offset of a row.
            long* pFilter = _filterOids != null ? (long*) _filterOids.PtrRead : null;

            // One past the last group in the range, so the loop covers StartPosition through
            // EndPosition inclusive.
            long* pGroup = (long*) groups.PtrRead + _rangeGroups.EndPosition + 1;
            // Results go from index 0 of the result column regardless of where the group range
            // starts.
            int* pRes = (int*) _resultColumn.PtrRead;

            InitAccumulator(out var acc);
            char* pCol = (char*) _column.PtrRead;
            // Each *pV is a group's end boundary. With boundaries 3, 7, 7, 12 and a start of 0,
            // the groups have 3, 4, 0 and 5 rows.
            for (var pV = (long*) groups.PtrRead + _rangeGroups.StartPosition; pV < pGroup && !_cancelled; pV++)
            {
                // The third group in the example has a length of 0; the aggregate loop does not
                // run, and ResultAccumulator decides what an empty group yields.
                _curGroupLen = *pV - _prevGroupValue;
                _curGroupNullsCount = 0;
                // Each group starts from a fresh accumulator, so values never leak from one group
                // into the next.
                InitAccumulator(out acc);
                if (_filterOids != null)
                {
                    // The filter is walked one entry at a time because the rows it selects need
                    // not be adjacent in the column.
                    for (var i = 0; i < _curGroupLen && !_cancelled; i++)
                    {
                        // The filter index is the cumulative position _prevGroupValue + i. The
                        // value read there is a column offset, and it is used directly from pCol
                        // without subtracting _startGroupValue.
                        var offset = *(pFilter + (_prevGroupValue + i)); // oid value from the filter buffer
                        acc = Accumulate(acc, pCol + offset, 1);
                    }
                }
                else
                {
                    // Without a filter, a group's rows sit next to each other in the column, so
                    // one call covers the whole group starting at its position relative to
                    // _startGroupValue.
                    var curGroupIdx = (_prevGroupValue - _startGroupValue);
                    acc = Accumulate(acc, pCol + curGroupIdx, _curGroupLen);
                }
                *pRes++ = ResultAccumulator(acc);
                // Advances the running boundary so the next group's length is measured from this
                // group's end.
                _prevGroupValue = *pV;
            }
            // The count is set to the number of groups in the range, because results were written
            // through the pointer rather than through Write.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Virtual folding step over count buffered values starting at values[offset]. As shown it
        /// returns acc unchanged, so a derived class has to override it to produce an aggregate.
        /// </summary>
        internal virtual int Accumulate(int acc, char[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Pointer form of the folding step, used by the process and ProcessWithNoGrouping paths;
        /// count is a long so a group can exceed int range.
        /// </summary>
        internal virtual unsafe int Accumulate(int acc, char* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Aggregates all selected rows into a single result at index 0 of _resultColumn. The
        /// selected rows are the filter entries when a filter is set, and the whole _range
        /// otherwise.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(char[] buf, int[] res)
        {
            InitAccumulator(out var acc);

            // The write and read sessions are opened before any pointer is taken and closed only
            // after the result is written.
            _resultColumn.BeginWrite();
            _column.BeginRead();

            // acc variable should be set
            // With no groups the aggregated rows count as one group for the null check in
            // ResultAccumulator.
            _curGroupNullsCount = 0;
            // With a filter, the group length is the number of filter entries rather than the
            // range length. That length is what the null check in ResultAccumulator compares
            // against.
            var hasFilter = (_filterOids != null);
            var lenGroup = hasFilter ? _filterOids.Count : _range.Length;
            // Set before accumulating so ResultAccumulator sees the length of the single group.
            _curGroupLen = lenGroup;
            if (hasFilter)
            {
                // Each filter entry is a long column offset, read in order and passed one value at
                // a time.
                long* pIndex = (long*) _filterOids.PtrRead;
                char* pCol = (char*) _column.PtrRead;
                for (var i = 0L; i < _filterOids.Count && !_cancelled; i++)
                {
                    var offset = *(pIndex + i); // oid value index
                    acc = Accumulate(acc, pCol + offset, 1);
                }
            }
            else
            {
                // Without a filter, the range is contiguous. Its start is taken relative to
                // _startGroupValue, and its full length goes to one Accumulate call.
                var curGroupIdx = _range.StartPosition - _startGroupValue;
                acc = Accumulate(acc, (char*) _column.PtrRead + curGroupIdx, _range.Length);
            }
            // Only one value is written, at position 0, since the whole input counts as one group.
            _resultColumn.Write(0, ResultAccumulator(acc));

            // Sessions close in the reverse order they were opened: the column read first, then
            // the result write.
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Aggregates one group that may be too large for one buffer, reading it in chunks of at
        /// most 100000 rows into the start of indexBuf. _curGroupLen must already be set by the
        /// caller, since this method reads it but does not assign it.
        /// </summary>
        private void ProcessGroup(char[] indexBuf, int[] res)
        {
            InitAccumulator(out var acc);
            long offset = 0;
            while (offset < _curGroupLen && !_cancelled)
            {
                // Chunk size is capped at 100000. A 250000-row group is read as 100000, 100000 and
                // then 50000 rows.
                var len = (int) Math.Min(_curGroupLen - offset, 100000L);
                // Each chunk starts at the group start plus the rows already consumed, relative to
                // _startGroupValue. Every chunk overwrites indexBuf from index 0.
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, len);
                acc = Accumulate(acc, indexBuf, 0, len);
                offset += len;
            }
            // The accumulator spans every chunk, so the result covers the whole group, not only
            // the last chunk.
            res[_curGroupIndex] = ResultAccumulator(acc);
            // Advancing both the boundary and the index hands the next call the correct starting
            // point for the following group.
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Same batch algorithm as the byte overload, for char values. _prevGroupValue and
        /// _curGroupIndex must point at the first group of the batch.
        /// </summary>
        private void ProcessGroups(char[] indexBuf, int count, int[] res)
        {
            int groupNum = findGroupNum(count);
            var len = (int)(_groupBuf[groupNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
            long offset = 0;
            for (; _curGroupIndex <= groupNum && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out var acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        /// <summary>
        /// Pointer-based aggregation over the group range for double columns. The flow matches the
        /// char version: there is one result slot per group, and the filter is walked entry by
        /// entry when it is present.
        /// </summary>
        unsafe private void process(ColumnImpl groups, double[] indexBuf, int[] res)
        {
            long* pFilter = _filterOids != null ? (long*) _filterOids.PtrRead : null;

            // Exclusive end pointer: EndPosition + 1 makes the last group in the range part of the
            // loop.
            long* pGroup = (long*) groups.PtrRead + _rangeGroups.EndPosition + 1;
            int* pRes = (int*) _resultColumn.PtrRead;

            InitAccumulator(out var acc);
            double* pCol = (double*) _column.PtrRead;
            for (var pV = (long*) groups.PtrRead + _rangeGroups.StartPosition; pV < pGroup && !_cancelled; pV++)
            {
                _curGroupLen = *pV - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (_filterOids != null)
                {
                    for (var i = 0; i < _curGroupLen && !_cancelled; i++)
                    {
                        var offset = *(pFilter + (_prevGroupValue + i)); // oid value from the filter buffer
                        acc = Accumulate(acc, pCol + offset, 1);
                    }
                }
                else
                {
                    // The group start is made relative to _startGroupValue for contiguous reads;
                    // filtered reads above use raw offsets.
                    var curGroupIdx = _prevGroupValue - _startGroupValue;
                    acc = Accumulate(acc, pCol + curGroupIdx, _curGroupLen);
                }
                *pRes++ = ResultAccumulator(acc);
                _prevGroupValue = *pV;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Buffered folding step for double values, starting at values[offset]. The base returns
        /// acc unchanged.
        /// </summary>
        internal virtual int Accumulate(int acc, double[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Pointer folding step for double values, called once per group or once per filter entry.
        /// </summary>
        internal virtual unsafe int Accumulate(int acc, double* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation over double values, written to slot 0 of the result column.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(double[] buf, int[] res)
        {
            InitAccumulator(out var acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();

            // acc variable should be set
            _curGroupNullsCount = 0;
            var hasFilter = (_filterOids != null);
            // The filter count or the range length becomes the group length for the null check.
            var lenGroup = hasFilter ? _filterOids.Count : _range.Length;
            _curGroupLen = lenGroup;
            if (hasFilter)
            {
                long* pIndex = (long*) _filterOids.PtrRead;
                double* pCol = (double*) _column.PtrRead;
                for (var i = 0L; i < _filterOids.Count && !_cancelled; i++)
                {
                    var offset = *(pIndex + i); // oid value index
                    acc = Accumulate(acc, pCol + offset, 1);
                }
            }
            else
            {
                // Contiguous path: one call over _range.Length values starting at the range start
                // minus _startGroupValue.
                var curGroupIdx = _range.StartPosition - _startGroupValue;
                acc = Accumulate(acc, (double*) _column.PtrRead + curGroupIdx, _range.Length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked single-group aggregation for double values. It uses the same 100000-row cap and
        /// the same advance of _prevGroupValue and _curGroupIndex as the char version.
        /// </summary>
        private void ProcessGroup(double[] indexBuf, int[] res)
        {
            InitAccumulator(out var acc);
            long offset = 0;
            while (offset < _curGroupLen && !_cancelled)
            {
                // The last chunk is whatever is left of _curGroupLen, so the sum of the chunks
                // equals the group length.
                var len = (int) Math.Min(_curGroupLen - offset, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, len);
                acc = Accumulate(acc, indexBuf, 0, len);
                offset += len;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batch aggregation for double values: one ReadArray for the whole batch, then per-group
        /// slices walked by offset.
        /// </summary>
        private void ProcessGroups(double[] indexBuf, int count, int[] res)
        {
            int groupNum = findGroupNum(count);
            // Batch length runs from the current start to the end boundary of group groupNum.
            var len = (int)(_groupBuf[groupNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
            long offset = 0;
            for (; _curGroupIndex <= groupNum && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out var acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        /// <summary>
        /// Pointer-based aggregation over the group range for float columns. Results are written to
        /// consecutive int slots.
        /// </summary>
        unsafe private void process(ColumnImpl groups, float[] indexBuf, int[] res)
        {
            long* pFilter = _filterOids != null ? (long*) _filterOids.PtrRead : null;

            // The loop bound covers groups StartPosition through EndPosition inclusive.
            long* pGroup = (long*) groups.PtrRead + _rangeGroups.EndPosition + 1;
            int* pRes = (int*) _resultColumn.PtrRead;

            InitAccumulator(out var acc);
            float* pCol = (float*) _column.PtrRead;
            for (var pV = (long*) groups.PtrRead + _rangeGroups.StartPosition; pV < pGroup && !_cancelled; pV++)
            {
                _curGroupLen = *pV - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (_filterOids != null)
                {
                    for (var i = 0; i < _curGroupLen && !_cancelled; i++)
                    {
                        var offset = *(pFilter + (_prevGroupValue + i)); // oid value from the filter buffer
                        acc = Accumulate(acc, pCol + offset, 1);
                    }
                }
                else
                {
                    // Relative start of a contiguous group. For example, _prevGroupValue 120 and
                    // _startGroupValue 100 give 20.
                    var curGroupIdx = _prevGroupValue - _startGroupValue;
                    acc = Accumulate(acc, pCol + curGroupIdx, _curGroupLen);
                }
                *pRes++ = ResultAccumulator(acc);
                _prevGroupValue = *pV;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Buffered folding step for float values. The base returns acc unchanged.
        /// </summary>
        internal virtual int Accumulate(int acc, float[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Pointer folding step for float values.
        /// </summary>
        internal virtual unsafe int Accumulate(int acc, float* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation over float values, either through the filter entries or over
        /// the contiguous range.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(float[] buf, int[] res)
        {
            InitAccumulator(out var acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();

            // acc variable should be set
            _curGroupNullsCount = 0;
            var hasFilter = (_filterOids != null);
            // Group length used by ResultAccumulator for the single group.
            var lenGroup = hasFilter ? _filterOids.Count : _range.Length;
            _curGroupLen = lenGroup;
            if (hasFilter)
            {
                long* pIndex = (long*) _filterOids.PtrRead;
                float* pCol = (float*) _column.PtrRead;
                for (var i = 0L; i < _filterOids.Count && !_cancelled; i++)
                {
                    var offset = *(pIndex + i); // oid value index
                    acc = Accumulate(acc, pCol + offset, 1);
                }
            }
            else
            {
                var curGroupIdx = _range.StartPosition - _startGroupValue;
                // Contiguous range read directly from the column memory with no copy.
                acc = Accumulate(acc, (float*) _column.PtrRead + curGroupIdx, _range.Length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked single-group aggregation for float values. The caller sets _curGroupLen first.
        /// </summary>
        private void ProcessGroup(float[] indexBuf, int[] res)
        {
            InitAccumulator(out var acc);
            long offset = 0;
            while (offset < _curGroupLen && !_cancelled)
            {
                var len = (int) Math.Min(_curGroupLen - offset, 100000L);
                // The chunk position is the group start plus the rows consumed so far, minus
                // _startGroupValue.
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, len);
                acc = Accumulate(acc, indexBuf, 0, len);
                offset += len;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batch aggregation for float values across groups _curGroupIndex through groupNum.
        /// </summary>
        private void ProcessGroups(float[] indexBuf, int count, int[] res)
        {
            int groupNum = findGroupNum(count);
            var len = (int)(_groupBuf[groupNum] - _prevGroupValue);
            // One read covers every group in the batch; the later slicing depends on groups being
            // stored in order.
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
            long offset = 0;
            for (; _curGroupIndex <= groupNum && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out var acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        /// <summary>
        /// Pointer-based aggregation over the group range for decimal columns.
        /// </summary>
        unsafe private void process(ColumnImpl groups, decimal[] indexBuf, int[] res)
        {
            long* pFilter = _filterOids != null ? (long*) _filterOids.PtrRead : null;

            long* pGroup = (long*) groups.PtrRead + _rangeGroups.EndPosition + 1;
            int* pRes = (int*) _resultColumn.PtrRead;

            InitAccumulator(out var acc);
            decimal* pCol = (decimal*) _column.PtrRead;
            for (var pV = (long*) groups.PtrRead + _rangeGroups.StartPosition; pV < pGroup && !_cancelled; pV++)
            {
                _curGroupLen = *pV - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (_filterOids != null)
                {
                    for (var i = 0; i < _curGroupLen && !_cancelled; i++)
                    {
                        // The filter entry at the group's cumulative position gives the decimal's
                        // column offset.
                        var offset = *(pFilter + (_prevGroupValue + i)); // oid value from the filter buffer
                        acc = Accumulate(acc, pCol + offset, 1);
                    }
                }
                else
                {
                    var curGroupIdx = _prevGroupValue - _startGroupValue;
                    acc = Accumulate(acc, pCol + curGroupIdx, _curGroupLen);
                }
                *pRes++ = ResultAccumulator(acc);
                _prevGroupValue = *pV;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Buffered folding step for decimal values. The base returns acc unchanged.
        /// </summary>
        internal virtual int Accumulate(int acc, decimal[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Pointer folding step for decimal values.
        /// </summary>
        internal virtual unsafe int Accumulate(int acc, decimal* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation over decimal values into slot 0.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(decimal[] buf, int[] res)
        {
            InitAccumulator(out var acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();

            // acc variable should be set
            _curGroupNullsCount = 0;
            var hasFilter = (_filterOids != null);
            // With a filter, only the filtered rows count toward the group length.
            var lenGroup = hasFilter ? _filterOids.Count : _range.Length;
            _curGroupLen = lenGroup;
            if (hasFilter)
            {
                long* pIndex = (long*) _filterOids.PtrRead;
                decimal* pCol = (decimal*) _column.PtrRead;
                for (var i = 0L; i < _filterOids.Count && !_cancelled; i++)
                {
                    var offset = *(pIndex + i); // oid value index
                    acc = Accumulate(acc, pCol + offset, 1);
                }
            }
            else
            {
                var curGroupIdx = _range.StartPosition - _startGroupValue;
                acc = Accumulate(acc, (decimal*) _column.PtrRead + curGroupIdx, _range.Length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked single-group aggregation for decimal values, capped at 100000 rows per read.
        /// </summary>
        private void ProcessGroup(decimal[] indexBuf, int[] res)
        {
            InitAccumulator(out var acc);
            long offset = 0;
            while (offset < _curGroupLen && !_cancelled)
            {
                // Bounds each ReadArray so indexBuf needs room for one chunk only.
                var len = (int) Math.Min(_curGroupLen - offset, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, len);
                acc = Accumulate(acc, indexBuf, 0, len);
                offset += len;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batch aggregation for decimal values using slices of one shared read.
        /// </summary>
        private void ProcessGroups(decimal[] indexBuf, int count, int[] res)
        {
            int groupNum = findGroupNum(count);
            var len = (int)(_groupBuf[groupNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
            long offset = 0;
            for (; _curGroupIndex <= groupNum && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out var acc);
                // Each group consumes its own length from indexBuf, starting where the previous
                // group stopped.
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        /// <summary>
        /// Starts each short accumulator at zero; being virtual, a derived class can give it
        /// another starting value.
        /// </summary>
        internal virtual void InitAccumulator(out short acc)
        {
            acc = 0;
        }
        /// <summary>
        /// Turns a finished accumulator into the stored result. When nulls are allowed and every
        /// row of the group was counted as null, it returns the result column's null marker
        /// instead. A group of 0 rows with a null count of 0 also meets this rule and yields the
        /// null marker.
        /// </summary>
        internal virtual short ResultAccumulator(short acc)
        {
            // Both conditions are needed. With _allowNull false, a group of all nulls still
            // returns acc. With _curGroupLen 5 and 3 nulls, acc is returned.
            if (_allowNull && _curGroupNullsCount == _curGroupLen)
                return _resultColumn.NullValue.shortValue;
            return acc;
        }

        /// <summary>
        /// Pointer-based aggregation over the group range, reading long column values and writing
        /// short results.
        /// </summary>
        unsafe private void process(ColumnImpl groups, long[] indexBuf, short[] res)
        {
            long* pFilter = _filterOids != null ? (long*) _filterOids.PtrRead : null;

            long* pGroup = (long*) groups.PtrRead + _rangeGroups.EndPosition + 1;
            // Result pointer is typed short to match the short accumulator and result column.
            short* pRes = (short*) _resultColumn.PtrRead;

            InitAccumulator(out var acc);
            long* pCol = (long*)_column.PtrRead;
            for (var pV = (long*) groups.PtrRead + _rangeGroups.StartPosition; pV < pGroup && !_cancelled; pV++)
            {
                _curGroupLen = *pV - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (_filterOids != null)
                {
                    for (var i = 0; i < _curGroupLen && !_cancelled; i++)
                    {
                        // The long value read from the filter is a column offset into pCol.
                        var offset = *(pFilter + (_prevGroupValue + i)); // oid value from the filter buffer
                        acc = Accumulate(acc, pCol + offset, 1);
                    }
                }
                else
                {
                    var curGroupIdx = _prevGroupValue - _startGroupValue;
                    acc = Accumulate(acc, pCol + curGroupIdx, _curGroupLen);
                }
                *pRes++ = ResultAccumulator(acc);
                _prevGroupValue = *pV;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Buffered folding step from long values into a short accumulator. The base returns acc
        /// unchanged.
        /// </summary>
        internal virtual short Accumulate(short acc, long[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Pointer folding step from long values into a short accumulator.
        /// </summary>
        internal virtual unsafe short Accumulate(short acc, long* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation over long values, producing one short in slot 0.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(long[] buf, short[] res)
        {
            InitAccumulator(out var acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();

            // acc variable should be set
            _curGroupNullsCount = 0;
            var hasFilter = (_filterOids != null);
            var lenGroup = hasFilter ? _filterOids.Count : _range.Length;
            _curGroupLen = lenGroup;
            if (hasFilter)
            {
                long* pIndex = (long*) _filterOids.PtrRead;
                long* pCol = (long*)_column.PtrRead;
                for (var i = 0L; i < _filterOids.Count && !_cancelled; i++)
                {
                    var offset = *(pIndex + i); // oid value index
                    // One filtered row at a time, each addressed by its offset from the filter.
                    acc = Accumulate(acc, (long*)(pCol + offset), 1);
                }
            }
            else
            {
                var curGroupIdx = _range.StartPosition - _startGroupValue;
                acc = Accumulate(acc, (long*) _column.PtrRead + curGroupIdx, _range.Length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked single-group aggregation for long values, with the same chunking and state
        /// advance as the other ProcessGroup overloads.
        /// </summary>
        private void ProcessGroup(long[] indexBuf, short[] res)
        {
            InitAccumulator(out var acc);
            long offset = 0;
            while (offset < _curGroupLen && !_cancelled)
            {
                var len = (int) Math.Min(_curGroupLen - offset, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, len);
                acc = Accumulate(acc, indexBuf, 0, len);
                offset += len;
            }
            // Stored at the current group index in res before that index is advanced.
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batch aggregation for long values into short results. It reads the batch once, then
        /// slices per group.
        /// </summary>
        private void ProcessGroups(long[] indexBuf, int count, short[] res)
        {
            int groupNum = findGroupNum(count);
            var len = (int)(_groupBuf[groupNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
            long offset = 0;
            for (; _curGroupIndex <= groupNum && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out var acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        /// <summary>
        /// Pointer-based aggregation over the group range, reading int column values and writing
        /// short results.
        /// </summary>
        unsafe private void process(ColumnImpl groups, int[] indexBuf, short[] res)
        {
            long* pFilter = _filterOids != null ? (long*) _filterOids.PtrRead : null;

            long* pGroup = (long*) groups.PtrRead + _rangeGroups.EndPosition + 1;
            short* pRes = (short*) _resultColumn.PtrRead;

            InitAccumulator(out var acc);
            int* pCol = (int*) _column.PtrRead;
            for (var pV = (long*) groups.PtrRead + _rangeGroups.StartPosition; pV < pGroup && !_cancelled; pV++)
            {
                _curGroupLen = *pV - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (_filterOids != null)
                {
                    for (var i = 0; i < _curGroupLen && !_cancelled; i++)
                    {
                        // Filter entries are longs even though the column holds ints; the entry is
                        // an element offset into pCol.
                        var offset = *(pFilter + (_prevGroupValue + i)); // oid value from the filter buffer
                        acc = Accumulate(acc, pCol + offset, 1);
                    }
                }
                else
                {
                    var curGroupIdx = _prevGroupValue - _startGroupValue;
                    acc = Accumulate(acc, pCol + curGroupIdx, _curGroupLen);
                }
                *pRes++ = ResultAccumulator(acc);
                _prevGroupValue = *pV;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Buffered folding step from int values into a short accumulator. The base returns acc
        /// unchanged.
        /// </summary>
        internal virtual short Accumulate(short acc, int[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Pointer folding step from int values into a short accumulator.
        /// </summary>
        internal virtual unsafe short Accumulate(short acc, int* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation over int values into slot 0 of the short result column.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(int[] buf, short[] res)
        {
            InitAccumulator(out var acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();

            // acc variable should be set
            _curGroupNullsCount = 0;
            var hasFilter = (_filterOids != null);
            var lenGroup = hasFilter ? _filterOids.Count : _range.Length;
            _curGroupLen = lenGroup;
            if (hasFilter)
            {
                long* pIndex = (long*) _filterOids.PtrRead;
                int* pCol = (int*) _column.PtrRead;
                for (var i = 0L; i < _filterOids.Count && !_cancelled; i++)
                {
                    var offset = *(pIndex + i); // oid value index
                    acc = Accumulate(acc, pCol + offset, 1);
                }
            }
            else
            {
                // Contiguous path: one pointer call over the whole range.
                var curGroupIdx = _range.StartPosition - _startGroupValue;
                acc = Accumulate(acc, (int*) _column.PtrRead + curGroupIdx, _range.Length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked single-group aggregation for int values. _curGroupLen must be set before the
        /// call.
        /// </summary>
        private void ProcessGroup(int[] indexBuf, short[] res)
        {
            InitAccumulator(out var acc);
            long offset = 0;
            while (offset < _curGroupLen && !_cancelled)
            {
                // Caps the read at 100000 rows, or fewer for the last chunk.
                var len = (int) Math.Min(_curGroupLen - offset, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, len);
                acc = Accumulate(acc, indexBuf, 0, len);
                offset += len;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batch aggregation for int values into short results.
        /// </summary>
        private void ProcessGroups(int[] indexBuf, int count, short[] res)
        {
            int groupNum = findGroupNum(count);
            // Rows from the current start through group groupNum's end are loaded in one read.
            var len = (int)(_groupBuf[groupNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
            long offset = 0;
            for (; _curGroupIndex <= groupNum && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out var acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        /// <summary>
        /// Pointer-based aggregation over the group range for short columns with short results.
        /// </summary>
        unsafe private void process(ColumnImpl groups, short[] indexBuf, short[] res)
        {
            long* pFilter = _filterOids != null ? (long*) _filterOids.PtrRead : null;

            long* pGroup = (long*) groups.PtrRead + _rangeGroups.EndPosition + 1;
            // Results fill the result column from index 0, one per group in the range.
            short* pRes = (short*) _resultColumn.PtrRead;

            InitAccumulator(out var acc);
            short* pCol = (short*) _column.PtrRead;
            for (var pV = (long*) groups.PtrRead + _rangeGroups.StartPosition; pV < pGroup && !_cancelled; pV++)
            {
                _curGroupLen = *pV - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (_filterOids != null)
                {
                    for (var i = 0; i < _curGroupLen && !_cancelled; i++)
                    {
                        var offset = *(pFilter + (_prevGroupValue + i)); // oid value from the filter buffer
                        acc = Accumulate(acc, pCol + offset, 1);
                    }
                }
                else
                {
                    var curGroupIdx = _prevGroupValue - _startGroupValue;
                    // Without a filter, the group's short values are contiguous starting at the
                    // relative position.
                    acc = Accumulate(acc, pCol + curGroupIdx, _curGroupLen);
                }
                *pRes++ = ResultAccumulator(acc);
                _prevGroupValue = *pV;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Buffered folding step for short values. The base returns acc unchanged.
        /// </summary>
        internal virtual short Accumulate(short acc, short[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Pointer folding step for short values.
        /// </summary>
        internal virtual unsafe short Accumulate(short acc, short* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation over short values. It treats the range or the filter as one
        /// group and writes slot 0.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(short[] buf, short[] res)
        {
            InitAccumulator(out var acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();

            // acc variable should be set
            _curGroupNullsCount = 0;
            var hasFilter = (_filterOids != null);
            // Sets the single group's length so the null rule in ResultAccumulator applies to all
            // selected rows.
            var lenGroup = hasFilter ? _filterOids.Count : _range.Length;
            _curGroupLen = lenGroup;
            if (hasFilter)
            {
                long* pIndex = (long*) _filterOids.PtrRead;
                short* pCol = (short*) _column.PtrRead;
                for (var i = 0L; i < _filterOids.Count && !_cancelled; i++)
                {
                    var offset = *(pIndex + i); // oid value index
                    acc = Accumulate(acc, pCol + offset, 1);
                }
            }
            else
            {
                var curGroupIdx = _range.StartPosition - _startGroupValue;
                acc = Accumulate(acc, (short*) _column.PtrRead + curGroupIdx, _range.Length);
            }
            // Writes the single aggregate, or the null marker when ResultAccumulator's null rule
            // applies.
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }
    }
}
