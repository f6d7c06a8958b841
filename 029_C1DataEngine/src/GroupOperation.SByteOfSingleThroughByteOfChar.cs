/*
 * Computes per-group aggregates, with one overload set per source column element type (float and
 * decimal into sbyte results, then long, int, short, sbyte, byte and char into byte results).
 * Three paths do the work: process walks a column of cumulative group end offsets through raw
 * pointers; ProcessWithNoGrouping folds the whole range or filter into one value; ProcessGroup and
 * ProcessGroups copy values through a managed buffer with ReadArray. Each path shares the same
 * fields. _prevGroupValue holds the end of the last finished group, _curGroupLen and
 * _curGroupNullsCount describe the current group, and _curGroupIndex points into _groupBuf. For
 * each group the order is InitAccumulator, then one or more Accumulate calls, then
 * ResultAccumulator.
 */
using System;

namespace C1.DataEngine
{

    // operation with column values
    internal partial class GroupOperation : BaseGroupOperation
    {
        /// <summary>
        /// Walks the groups column from _rangeGroups.StartPosition through EndPosition inclusive.
        /// Each entry is a long holding the exclusive end row of a group, so group length is entry
        /// minus _prevGroupValue. For example, entries 3, 7, 8 with _prevGroupValue 0 give groups
        /// of rows 0–2, 3–6 and 7, with lengths 3, 4 and 1. One result per group is written in
        /// order from the start of the result column. _prevGroupValue must hold the start of the
        /// first group before the call, and it is left at the last group's end.
        /// </summary>
        private unsafe void process(ColumnImpl groups, float[] indexBuf, sbyte[] res)
        {
            // A null pointer marks the unfiltered case. When a filter is present, group positions
            // index into the filter, and the filter holds the actual column offsets.
            long* filterOids = _filterOids == null ? null : (long*)_filterOids.PtrRead;
            // PtrRead is advanced in bytes, so the index is multiplied by sizeof(long). The result
            // points one entry past EndPosition and serves as the loop's exclusive bound.
            long* tmpGroupsLast = (long*)(groups.PtrRead + (_rangeGroups.EndPosition + 1) * sizeof(long));

            // Results go through a raw pointer, so the result column must already have room for
            // _rangeGroups.Length values.
            sbyte* resPtr = (sbyte*)_resultColumn.PtrRead;
            float* columnRead = (float*)_column.PtrRead;
            // The column pointer is based at _startGroupValue, which is why row numbers are
            // shifted by _startGroupValue before being used as offsets below.
            for (long* tmpGroupsPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition; tmpGroupsPtr < tmpGroupsLast; tmpGroupsPtr++)
            {
                // set group length
                _curGroupLen = *(tmpGroupsPtr) - _prevGroupValue;
                // The null count is reset for each group so that ResultAccumulator compares only
                // this group's nulls against this group's length.
                _curGroupNullsCount = 0;

                // do operation
                sbyte acc;
                // A fresh accumulator is made per group so that values never carry over from the
                // previous group.
                InitAccumulator(out acc);
                // Without a filter, the group is one contiguous slice and is passed in a single
                // call. With a filter, the rows are scattered, so each filtered offset is
                // accumulated one element at a time. The filtered offsets are used as they stand,
                // without subtracting _startGroupValue.
                if (filterOids == null)
                    acc = Accumulate(acc, columnRead + _prevGroupValue - _startGroupValue, _curGroupLen);
                else
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, columnRead + filterOids[_prevGroupValue + i], 1);

                *resPtr++ = ResultAccumulator(acc);

                // last group value
                _prevGroupValue = *tmpGroupsPtr;
            }
            // The count is set only after every result has been written through the pointer, so
            // the column reports exactly one value per processed group.
            _resultColumn.Count = _rangeGroups.Length;
        }
        /// <summary>
        /// The default leaves the accumulator as InitAccumulator set it. The method is virtual so
        /// that an overriding operation can fold values[offset] through values[offset + count - 1]
        /// into acc.
        /// </summary>
        internal virtual sbyte Accumulate(sbyte acc, float[] values, int offset, int count)
        { return acc; }
        /// <summary>
        /// This is the pointer overload used by process and ProcessWithNoGrouping. The default
        /// returns acc unchanged, so a group's result is its initial accumulator unless an override
        /// supplies the fold.
        /// </summary>
        internal virtual unsafe sbyte Accumulate(sbyte acc, float* values, long count)
        { return acc; }

        /// <summary>
        /// Produces a single aggregate written to position 0 of the result column. It covers either
        /// every filtered offset, or the _range slice of the column when there is no filter.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(float[] buf, sbyte[] resBuf)
        {
            sbyte acc;
            InitAccumulator(out acc);
            // Write and read sessions are opened before PtrRead is used. They are closed at the
            // end in reverse order.
            _resultColumn.BeginWrite();
            _column.BeginRead();

            // set group length
            _curGroupLen = _column.Count;
            // _curGroupLen is set to the column's full count, not to the filter or range length.
            // ResultAccumulator compares the null count against this value.
            _curGroupNullsCount = 0;
            // Each filter entry is treated as a direct element offset into the column, and is
            // accumulated one value at a time.
            if (_filterOids != null)
            {
                long* pFilterOids = (long*)_filterOids.PtrRead;
                float* pColumn = (float*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, pColumn + pFilterOids[i], 1);
            }
            else
                acc = Accumulate(acc, (float*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

            // single value
            _resultColumn.Write(0, ResultAccumulator(acc));

            // The read session is closed before the write session, mirroring how they were opened.
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        #region ** grouping methods
        /// <summary>
        /// Aggregates one group of _curGroupLen values through the managed buffer. Values are read
        /// in chunks of at most 100000, so indexBuf only needs to hold one chunk rather than the
        /// whole group. The result is stored at res[_curGroupIndex]. _prevGroupValue then advances
        /// to that group's end from _groupBuf, and the index moves to the next group.
        /// </summary>
        private void ProcessGroup(float[] indexBuf, sbyte[] res)
        {
            sbyte acc;
            InitAccumulator(out acc);
            long j = 0;
            while (j < _curGroupLen)
            {
                // The chunk length is clamped so the int cast cannot overflow. For a group of
                // 250000 values the chunks are 100000, 100000 and 50000, after which j equals
                // _curGroupLen and the loop ends.
                int len = (int)Math.Min(_curGroupLen - j, 100000L);
                // The source position is relative to _startGroupValue, and it is passed together
                // with _filterOids so that ReadArray can map positions through the filter when one
                // exists.
                _column.ReadArray(_filterOids, _prevGroupValue + j - _startGroupValue, indexBuf, len);
                acc = Accumulate(acc, indexBuf, 0, len);

                j += len;
            }
            // result value
            res[_curGroupIndex] = ResultAccumulator(acc);
            // last group value
            _prevGroupValue = _groupBuf[_curGroupIndex];
            // Advancing the index here is what lets the next ProcessGroup or ProcessGroups call
            // continue with the following group.
            _curGroupIndex++;
        }
        /// <summary>
        /// Handles many small groups with a single read. findGroupNum(count) picks the last group
        /// index to finish. Every value from _prevGroupValue up to that group's end is read into
        /// indexBuf, and then each group takes the next consecutive slice of the buffer.
        /// </summary>
        private void ProcessGroups(float[] indexBuf, int count, sbyte[] res)
        {
            int curGroupLast = findGroupNum(count);
            // For example, _prevGroupValue 10 with group ends 13, 15 and 20 gives tmpCount 10. The
            // groups then use buffer slices at bufPos 0 (length 3), 3 (length 2) and 5 (length 5).
            int tmpCount = (int)(_groupBuf[curGroupLast] - _prevGroupValue);

            // add tail to buffer 
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, tmpCount);
            // bufPos tracks where the current group starts inside the buffer. It always equals
            // that group's start minus the _prevGroupValue held on entry.
            long bufPos = 0;

            // The bound is inclusive, so the group at curGroupLast is processed too, ending
            // exactly at the last value read into the buffer.
            while (_curGroupIndex <= curGroupLast)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                sbyte acc;
                InitAccumulator(out acc);
                // The casts to int rely on the group fitting inside the buffer that was read
                // above.
                acc = Accumulate(acc, indexBuf, (int)bufPos, (int)_curGroupLen);
                bufPos += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                // last group value
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        #endregion
        /// <summary>
        /// Same walk over cumulative group ends as the float overload, but over decimal column
        /// elements and producing sbyte results.
        /// </summary>
        private unsafe void process(ColumnImpl groups, decimal[] indexBuf, sbyte[] res)
        {
            long* filterOids = _filterOids == null ? null : (long*)_filterOids.PtrRead;
            long* tmpGroupsLast = (long*)(groups.PtrRead + (_rangeGroups.EndPosition + 1) * sizeof(long));

            sbyte* resPtr = (sbyte*)_resultColumn.PtrRead;
            decimal* columnRead = (decimal*)_column.PtrRead;
            for (long* tmpGroupsPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition; tmpGroupsPtr < tmpGroupsLast; tmpGroupsPtr++)
            {
                // set group length
                _curGroupLen = *(tmpGroupsPtr) - _prevGroupValue;
                _curGroupNullsCount = 0;

                // do operation
                sbyte acc;
                InitAccumulator(out acc);
                if (filterOids == null)
                    acc = Accumulate(acc, columnRead + _prevGroupValue - _startGroupValue, _curGroupLen);
                else
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, columnRead + filterOids[_prevGroupValue + i], 1);

                *resPtr++ = ResultAccumulator(acc);

                // last group value
                _prevGroupValue = *tmpGroupsPtr;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }
        /// <summary>
        /// Array fold hook for decimal values. The default returns acc untouched.
        /// </summary>
        internal virtual sbyte Accumulate(sbyte acc, decimal[] values, int offset, int count)
        { return acc; }
        /// <summary>
        /// Pointer fold hook for decimal values, used by the decimal process and
        /// ProcessWithNoGrouping. The default returns acc untouched.
        /// </summary>
        internal virtual unsafe sbyte Accumulate(sbyte acc, decimal* values, long count)
        { return acc; }

        /// <summary>
        /// Decimal counterpart of the single-aggregate path. It has the same session pairing, and
        /// _curGroupLen is again set to the whole column count.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(decimal[] buf, sbyte[] resBuf)
        {
            sbyte acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            _column.BeginRead();

            // set group length
            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;
            if (_filterOids != null)
            {
                long* pFilterOids = (long*)_filterOids.PtrRead;
                decimal* pColumn = (decimal*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, pColumn + pFilterOids[i], 1);
            }
            else
                acc = Accumulate(acc, (decimal*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

            // single value
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        #region ** grouping methods
        /// <summary>
        /// Decimal counterpart of the chunked single-group path. It uses the same 100000-value
        /// chunk limit and the same advance of _prevGroupValue and _curGroupIndex.
        /// </summary>
        private void ProcessGroup(decimal[] indexBuf, sbyte[] res)
        {
            sbyte acc;
            InitAccumulator(out acc);
            long j = 0;
            while (j < _curGroupLen)
            {
                int len = (int)Math.Min(_curGroupLen - j, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + j - _startGroupValue, indexBuf, len);
                acc = Accumulate(acc, indexBuf, 0, len);

                j += len;
            }
            // result value
            res[_curGroupIndex] = ResultAccumulator(acc);
            // last group value
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
        /// <summary>
        /// Decimal counterpart of the multi-group path. It does one ReadArray covering every group
        /// up to findGroupNum(count), then slices the buffer per group.
        /// </summary>
        private void ProcessGroups(decimal[] indexBuf, int count, sbyte[] res)
        {
            int curGroupLast = findGroupNum(count);
            int tmpCount = (int)(_groupBuf[curGroupLast] - _prevGroupValue);

            // add tail to buffer 
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, tmpCount);
            long bufPos = 0;

            while (_curGroupIndex <= curGroupLast)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                sbyte acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)bufPos, (int)_curGroupLen);
                bufPos += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                // last group value
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        #endregion
        /// <summary>
        /// Byte accumulators start at zero before the first Accumulate call of each group. Being
        /// virtual, an operation can choose another starting value.
        /// </summary>
        internal virtual void InitAccumulator(out byte acc)
        {
            acc = 0;
        }


        /// <summary>
        /// Returns the result column's null value instead of acc when nulls are allowed and every
        /// row of the group was counted as null. Because callers reset the count to zero per group,
        /// a zero-length group with nulls allowed also yields null, since 0 equals 0. A 5-row group
        /// with 5 nulls yields null, while 5 rows with 4 nulls yield acc.
        /// </summary>
        internal virtual byte ResultAccumulator(byte acc)
        {
            // if all elements are null, return null value
            if (_allowNull && _curGroupNullsCount == _curGroupLen)
                return _resultColumn.NullValue.byteValue;
            return acc;
        }
    
        /// <summary>
        /// Byte-result walk over a long column. Group ends, the filter mapping and the
        /// write-through-pointer pattern match the float overload.
        /// </summary>
        private unsafe void process(ColumnImpl groups, long[] indexBuf, byte[] res)
        {
            long* filterOids = _filterOids == null ? null : (long*)_filterOids.PtrRead;
            long* tmpGroupsLast = (long*)(groups.PtrRead + (_rangeGroups.EndPosition + 1) * sizeof(long));

            // No cast is needed here because PtrRead is already a byte pointer, which matches the
            // byte result type.
            byte* resPtr = _resultColumn.PtrRead;
            long* columnRead = (long*)_column.PtrRead;
            for (long* tmpGroupsPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition; tmpGroupsPtr < tmpGroupsLast; tmpGroupsPtr++)
            {
                // set group length
                _curGroupLen = *(tmpGroupsPtr) - _prevGroupValue;
                _curGroupNullsCount = 0;

                // do operation
                byte acc;
                InitAccumulator(out acc);
                if (filterOids == null)
                    acc = Accumulate(acc, columnRead + _prevGroupValue - _startGroupValue, _curGroupLen);
                else
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, columnRead + filterOids[_prevGroupValue + i], 1);

                *resPtr++ = ResultAccumulator(acc);

                // last group value
                _prevGroupValue = *tmpGroupsPtr;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }
        /// <summary>
        /// Array fold hook for long values into a byte accumulator. The default ignores the values.
        /// </summary>
        internal virtual byte Accumulate(byte acc, long[] values, int offset, int count)
        { return acc; }
        /// <summary>
        /// Pointer fold hook for long values. process calls it once per contiguous group, or once
        /// per filtered row with count 1.
        /// </summary>
        internal virtual unsafe byte Accumulate(byte acc, long* values, long count)
        { return acc; }

        /// <summary>
        /// Single aggregate over a long column. The filtered path still uses filter entries as raw
        /// element offsets.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(long[] buf, byte[] resBuf)
        {
            byte acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            _column.BeginRead();

            // set group length
            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;
            if (_filterOids != null)
            {
                long* pFilterOids = (long*)_filterOids.PtrRead;
                long* pColumn = (long*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, pColumn + pFilterOids[i], 1);
            }
            else
                acc = Accumulate(acc, (long*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

            // single value
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        #region ** grouping methods
        /// <summary>
        /// Chunked single-group path for long values. indexBuf must hold at least min(_curGroupLen,
        /// 100000) elements.
        /// </summary>
        private void ProcessGroup(long[] indexBuf, byte[] res)
        {
            byte acc;
            InitAccumulator(out acc);
            long j = 0;
            while (j < _curGroupLen)
            {
                int len = (int)Math.Min(_curGroupLen - j, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + j - _startGroupValue, indexBuf, len);
                acc = Accumulate(acc, indexBuf, 0, len);

                j += len;
            }
            // result value
            res[_curGroupIndex] = ResultAccumulator(acc);
            // last group value
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
        /// <summary>
        /// Multi-group path for long values. tmpCount values are read once, then sliced per group
        /// at bufPos.
        /// </summary>
        private void ProcessGroups(long[] indexBuf, int count, byte[] res)
        {
            int curGroupLast = findGroupNum(count);
            int tmpCount = (int)(_groupBuf[curGroupLast] - _prevGroupValue);

            // add tail to buffer 
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, tmpCount);
            long bufPos = 0;

            while (_curGroupIndex <= curGroupLast)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                byte acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)bufPos, (int)_curGroupLen);
                bufPos += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                // last group value
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        #endregion
        /// <summary>
        /// Byte-result walk over an int column, with the same pointer scheme as the other process
        /// overloads.
        /// </summary>
        private unsafe void process(ColumnImpl groups, int[] indexBuf, byte[] res)
        {
            long* filterOids = _filterOids == null ? null : (long*)_filterOids.PtrRead;
            long* tmpGroupsLast = (long*)(groups.PtrRead + (_rangeGroups.EndPosition + 1) * sizeof(long));

            byte* resPtr = _resultColumn.PtrRead;
            int* columnRead = (int*)_column.PtrRead;
            for (long* tmpGroupsPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition; tmpGroupsPtr < tmpGroupsLast; tmpGroupsPtr++)
            {
                // set group length
                _curGroupLen = *(tmpGroupsPtr) - _prevGroupValue;
                _curGroupNullsCount = 0;

                // do operation
                byte acc;
                InitAccumulator(out acc);
                if (filterOids == null)
                    acc = Accumulate(acc, columnRead + _prevGroupValue - _startGroupValue, _curGroupLen);
                else
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, columnRead + filterOids[_prevGroupValue + i], 1);

                *resPtr++ = ResultAccumulator(acc);

                // last group value
                _prevGroupValue = *tmpGroupsPtr;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }
        /// <summary>
        /// Array fold hook for int values. The default returns acc unchanged.
        /// </summary>
        internal virtual byte Accumulate(byte acc, int[] values, int offset, int count)
        { return acc; }
        /// <summary>
        /// Pointer fold hook for int values. The default returns acc unchanged.
        /// </summary>
        internal virtual unsafe byte Accumulate(byte acc, int* values, long count)
        { return acc; }

        /// <summary>
        /// Single aggregate over an int column. The result lands at index 0 of the result column.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(int[] buf, byte[] resBuf)
        {
            byte acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            _column.BeginRead();

            // set group length
            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;
            if (_filterOids != null)
            {
                long* pFilterOids = (long*)_filterOids.PtrRead;
                int* pColumn = (int*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, pColumn + pFilterOids[i], 1);
            }
            else
                acc = Accumulate(acc, (int*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

            // single value
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        #region ** grouping methods
        /// <summary>
        /// Chunked single-group path for int values. Results are stored at res[_curGroupIndex]
        /// before the index advances.
        /// </summary>
        private void ProcessGroup(int[] indexBuf, byte[] res)
        {
            byte acc;
            InitAccumulator(out acc);
            long j = 0;
            while (j < _curGroupLen)
            {
                int len = (int)Math.Min(_curGroupLen - j, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + j - _startGroupValue, indexBuf, len);
                acc = Accumulate(acc, indexBuf, 0, len);

                j += len;
            }
            // result value
            res[_curGroupIndex] = ResultAccumulator(acc);
            // last group value
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
        /// <summary>
        /// Multi-group path for int values. The groups from _curGroupIndex through curGroupLast
        /// share one buffer read.
        /// </summary>
        private void ProcessGroups(int[] indexBuf, int count, byte[] res)
        {
            int curGroupLast = findGroupNum(count);
            int tmpCount = (int)(_groupBuf[curGroupLast] - _prevGroupValue);

            // add tail to buffer 
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, tmpCount);
            long bufPos = 0;

            while (_curGroupIndex <= curGroupLast)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                byte acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)bufPos, (int)_curGroupLen);
                bufPos += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                // last group value
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        #endregion
        /// <summary>
        /// Byte-result walk over a short column, with group lengths taken as differences of
        /// consecutive group ends.
        /// </summary>
        private unsafe void process(ColumnImpl groups, short[] indexBuf, byte[] res)
        {
            long* filterOids = _filterOids == null ? null : (long*)_filterOids.PtrRead;
            long* tmpGroupsLast = (long*)(groups.PtrRead + (_rangeGroups.EndPosition + 1) * sizeof(long));

            byte* resPtr = _resultColumn.PtrRead;
            short* columnRead = (short*)_column.PtrRead;
            for (long* tmpGroupsPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition; tmpGroupsPtr < tmpGroupsLast; tmpGroupsPtr++)
            {
                // set group length
                _curGroupLen = *(tmpGroupsPtr) - _prevGroupValue;
                _curGroupNullsCount = 0;

                // do operation
                byte acc;
                InitAccumulator(out acc);
                if (filterOids == null)
                    acc = Accumulate(acc, columnRead + _prevGroupValue - _startGroupValue, _curGroupLen);
                else
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, columnRead + filterOids[_prevGroupValue + i], 1);

                *resPtr++ = ResultAccumulator(acc);

                // last group value
                _prevGroupValue = *tmpGroupsPtr;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }
        /// <summary>
        /// Array fold hook for short values. The default returns acc unchanged.
        /// </summary>
        internal virtual byte Accumulate(byte acc, short[] values, int offset, int count)
        { return acc; }
        /// <summary>
        /// Pointer fold hook for short values. The default returns acc unchanged.
        /// </summary>
        internal virtual unsafe byte Accumulate(byte acc, short* values, long count)
        { return acc; }

        /// <summary>
        /// Single aggregate over a short column, bracketed by the read and write sessions.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(short[] buf, byte[] resBuf)
        {
            byte acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            _column.BeginRead();

            // set group length
            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;
            if (_filterOids != null)
            {
                long* pFilterOids = (long*)_filterOids.PtrRead;
                short* pColumn = (short*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, pColumn + pFilterOids[i], 1);
            }
            else
                acc = Accumulate(acc, (short*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

            // single value
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        #region ** grouping methods
        /// <summary>
        /// Chunked single-group path for short values, reading at most 100000 values per ReadArray
        /// call.
        /// </summary>
        private void ProcessGroup(short[] indexBuf, byte[] res)
        {
            byte acc;
            InitAccumulator(out acc);
            long j = 0;
            while (j < _curGroupLen)
            {
                int len = (int)Math.Min(_curGroupLen - j, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + j - _startGroupValue, indexBuf, len);
                acc = Accumulate(acc, indexBuf, 0, len);

                j += len;
            }
            // result value
            res[_curGroupIndex] = ResultAccumulator(acc);
            // last group value
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
        /// <summary>
        /// Multi-group path for short values. bufPos advances by each group's length.
        /// </summary>
        private void ProcessGroups(short[] indexBuf, int count, byte[] res)
        {
            int curGroupLast = findGroupNum(count);
            int tmpCount = (int)(_groupBuf[curGroupLast] - _prevGroupValue);

            // add tail to buffer 
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, tmpCount);
            long bufPos = 0;

            while (_curGroupIndex <= curGroupLast)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                byte acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)bufPos, (int)_curGroupLen);
                bufPos += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                // last group value
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        #endregion
        /// <summary>
        /// Byte-result walk over an sbyte column. The filter, when present, supplies the element
        /// offsets.
        /// </summary>
        private unsafe void process(ColumnImpl groups, sbyte[] indexBuf, byte[] res)
        {
            long* filterOids = _filterOids == null ? null : (long*)_filterOids.PtrRead;
            long* tmpGroupsLast = (long*)(groups.PtrRead + (_rangeGroups.EndPosition + 1) * sizeof(long));

            byte* resPtr = _resultColumn.PtrRead;
            sbyte* columnRead = (sbyte*)_column.PtrRead;
            for (long* tmpGroupsPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition; tmpGroupsPtr < tmpGroupsLast; tmpGroupsPtr++)
            {
                // set group length
                _curGroupLen = *(tmpGroupsPtr) - _prevGroupValue;
                _curGroupNullsCount = 0;

                // do operation
                byte acc;
                InitAccumulator(out acc);
                if (filterOids == null)
                    acc = Accumulate(acc, columnRead + _prevGroupValue - _startGroupValue, _curGroupLen);
                else
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, columnRead + filterOids[_prevGroupValue + i], 1);

                *resPtr++ = ResultAccumulator(acc);

                // last group value
                _prevGroupValue = *tmpGroupsPtr;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }
        /// <summary>
        /// Array fold hook for sbyte values. The default returns acc unchanged.
        /// </summary>
        internal virtual byte Accumulate(byte acc, sbyte[] values, int offset, int count)
        { return acc; }
        /// <summary>
        /// Pointer fold hook for sbyte values. The default returns acc unchanged.
        /// </summary>
        internal virtual unsafe byte Accumulate(byte acc, sbyte* values, long count)
        { return acc; }

        /// <summary>
        /// Single aggregate over an sbyte column.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(sbyte[] buf, byte[] resBuf)
        {
            byte acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            _column.BeginRead();

            // set group length
            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;
            if (_filterOids != null)
            {
                long* pFilterOids = (long*)_filterOids.PtrRead;
                sbyte* pColumn = (sbyte*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, pColumn + pFilterOids[i], 1);
            }
            else
                acc = Accumulate(acc, (sbyte*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

            // single value
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        #region ** grouping methods
        /// <summary>
        /// Chunked single-group path for sbyte values.
        /// </summary>
        private void ProcessGroup(sbyte[] indexBuf, byte[] res)
        {
            byte acc;
            InitAccumulator(out acc);
            long j = 0;
            while (j < _curGroupLen)
            {
                int len = (int)Math.Min(_curGroupLen - j, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + j - _startGroupValue, indexBuf, len);
                acc = Accumulate(acc, indexBuf, 0, len);

                j += len;
            }
            // result value
            res[_curGroupIndex] = ResultAccumulator(acc);
            // last group value
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
        /// <summary>
        /// Multi-group path for sbyte values. tmpCount is the distance from _prevGroupValue to the
        /// end of group curGroupLast.
        /// </summary>
        private void ProcessGroups(sbyte[] indexBuf, int count, byte[] res)
        {
            int curGroupLast = findGroupNum(count);
            int tmpCount = (int)(_groupBuf[curGroupLast] - _prevGroupValue);

            // add tail to buffer 
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, tmpCount);
            long bufPos = 0;

            while (_curGroupIndex <= curGroupLast)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                byte acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)bufPos, (int)_curGroupLen);
                bufPos += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                // last group value
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        #endregion
        /// <summary>
        /// Byte-result walk over a byte column. Here both the column pointer and the result pointer
        /// come straight from PtrRead without casts.
        /// </summary>
        private unsafe void process(ColumnImpl groups, byte[] indexBuf, byte[] res)
        {
            long* filterOids = _filterOids == null ? null : (long*)_filterOids.PtrRead;
            long* tmpGroupsLast = (long*)(groups.PtrRead + (_rangeGroups.EndPosition + 1) * sizeof(long));

            byte* resPtr = _resultColumn.PtrRead;
            byte* columnRead = _column.PtrRead;
            for (long* tmpGroupsPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition; tmpGroupsPtr < tmpGroupsLast; tmpGroupsPtr++)
            {
                // set group length
                _curGroupLen = *(tmpGroupsPtr) - _prevGroupValue;
                _curGroupNullsCount = 0;

                // do operation
                byte acc;
                InitAccumulator(out acc);
                if (filterOids == null)
                    acc = Accumulate(acc, columnRead + _prevGroupValue - _startGroupValue, _curGroupLen);
                else
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, columnRead + filterOids[_prevGroupValue + i], 1);

                *resPtr++ = ResultAccumulator(acc);

                // last group value
                _prevGroupValue = *tmpGroupsPtr;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }
        /// <summary>
        /// Array fold hook for byte values. The default returns acc unchanged.
        /// </summary>
        internal virtual byte Accumulate(byte acc, byte[] values, int offset, int count)
        { return acc; }
        /// <summary>
        /// Pointer fold hook for byte values. The default returns acc unchanged.
        /// </summary>
        internal virtual unsafe byte Accumulate(byte acc, byte* values, long count)
        { return acc; }

        /// <summary>
        /// Single aggregate over a byte column.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(byte[] buf, byte[] resBuf)
        {
            byte acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            _column.BeginRead();

            // set group length
            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;
            if (_filterOids != null)
            {
                long* pFilterOids = (long*)_filterOids.PtrRead;
                byte* pColumn = (byte*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, pColumn + pFilterOids[i], 1);
            }
            else
                acc = Accumulate(acc, (byte*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

            // single value
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        #region ** grouping methods
        /// <summary>
        /// Chunked single-group path for byte values.
        /// </summary>
        private void ProcessGroup(byte[] indexBuf, byte[] res)
        {
            byte acc;
            InitAccumulator(out acc);
            long j = 0;
            while (j < _curGroupLen)
            {
                int len = (int)Math.Min(_curGroupLen - j, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + j - _startGroupValue, indexBuf, len);
                acc = Accumulate(acc, indexBuf, 0, len);

                j += len;
            }
            // result value
            res[_curGroupIndex] = ResultAccumulator(acc);
            // last group value
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
        /// <summary>
        /// Multi-group path for byte values.
        /// </summary>
        private void ProcessGroups(byte[] indexBuf, int count, byte[] res)
        {
            int curGroupLast = findGroupNum(count);
            int tmpCount = (int)(_groupBuf[curGroupLast] - _prevGroupValue);

            // add tail to buffer 
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, tmpCount);
            long bufPos = 0;

            while (_curGroupIndex <= curGroupLast)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                byte acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)bufPos, (int)_curGroupLen);
                bufPos += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                // last group value
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        #endregion
        /// <summary>
        /// Byte-result walk over a char column. Each char element is two bytes, and the typed
        /// pointer accounts for that when offsetting by row.
        /// </summary>
        private unsafe void process(ColumnImpl groups, char[] indexBuf, byte[] res)
        {
            long* filterOids = _filterOids == null ? null : (long*)_filterOids.PtrRead;
            long* tmpGroupsLast = (long*)(groups.PtrRead + (_rangeGroups.EndPosition + 1) * sizeof(long));

            byte* resPtr = _resultColumn.PtrRead;
            char* columnRead = (char*)_column.PtrRead;
            for (long* tmpGroupsPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition; tmpGroupsPtr < tmpGroupsLast; tmpGroupsPtr++)
            {
                // set group length
                _curGroupLen = *(tmpGroupsPtr) - _prevGroupValue;
                _curGroupNullsCount = 0;

                // do operation
                byte acc;
                InitAccumulator(out acc);
                if (filterOids == null)
                    acc = Accumulate(acc, columnRead + _prevGroupValue - _startGroupValue, _curGroupLen);
                else
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, columnRead + filterOids[_prevGroupValue + i], 1);

                *resPtr++ = ResultAccumulator(acc);

                // last group value
                _prevGroupValue = *tmpGroupsPtr;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }
        /// <summary>
        /// Array fold hook for char values. The default returns acc unchanged.
        /// </summary>
        internal virtual byte Accumulate(byte acc, char[] values, int offset, int count)
        { return acc; }
        /// <summary>
        /// Pointer fold hook for char values, used by the char process overload. The default
        /// returns acc unchanged.
        /// </summary>
        internal virtual unsafe byte Accumulate(byte acc, char* values, long count)
        { return acc; }

    }
}
