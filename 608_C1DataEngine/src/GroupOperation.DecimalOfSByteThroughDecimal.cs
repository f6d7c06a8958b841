/*
 * Computes decimal aggregates over a column of sbyte, byte, char, double, float or decimal values,
 * with one copy of the same routines for each element type. Groups are given as a sequence of
 * cumulative end positions: a group's length is its end minus the previous group's end, so ends 3,
 * 7, 10 after a start of 0 give groups of 3, 4 and 3 rows. The process methods walk those ends
 * through raw pointers and write straight into the result column. ProcessWithNoGrouping folds the
 * whole range or filter into one value. ProcessGroup and ProcessGroups read values into a managed
 * buffer first. Every path runs InitAccumulator, then Accumulate, then ResultAccumulator for each
 * group, advances the shared _prevGroupValue, and stops early once _cancelled is set.
 */
using System;

namespace C1.DataEngine
{
    internal partial class GroupOperation : BaseGroupOperation
    {
        /// <summary>
        /// Aggregates every group in _rangeGroups, taking group ends from the groups column, and
        /// writes one decimal per group in order into _resultColumn's memory. _prevGroupValue must
        /// already hold the end of the group before the first one, because the first length is
        /// measured from it. The indexBuf and res parameters are not read here; only their element
        /// type picks this overload.
        /// </summary>
        void process(ColumnImpl groups, sbyte[] indexBuf, decimal[] res)
        {
            unsafe
            {
                // A null pointer here selects the contiguous branch below. Otherwise group
                // positions index into this filter array, and its entries are the column offsets
                // to read.
                long* filterOidsPtr = (_filterOids != null) ? (long*)_filterOids.PtrRead : null;
                // _rangeGroups.EndPosition is inclusive, so the loop bound sits one past it: a
                // range of 5..7 visits the three ends at 5, 6 and 7.
                long* groupsPtr = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
                decimal* resultColumnPtr = (decimal*)_resultColumn.PtrRead;
                sbyte* columnPtr = (sbyte*)_column.PtrRead;

                // The result pointer moves in step with this loop, so the i-th result slot belongs
                // to group StartPosition + i.
                for (long* curGroupPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition; curGroupPtr < groupsPtr && !_cancelled; curGroupPtr++)
                {
                    // The group's row count is its end minus the previous end. For example, ends
                    // of 10 then 14 give a length of 4.
                    _curGroupLen = *curGroupPtr - _prevGroupValue;
                    _curGroupNullsCount = 0;

                    decimal acc;
                    // Each group starts from a fresh accumulator, so no value carries over from
                    // the previous group.
                    InitAccumulator(out acc);
                    if (filterOidsPtr != null)
                    {
                        // With a filter, rows are not adjacent in the column, so each one is
                        // passed to Accumulate separately with a count of 1.
                        // filterOidsPtr[_prevGroupValue + i] is the column offset of the group's
                        // i-th filtered row.
                        for (int i = 0; i < _curGroupLen && !_cancelled; i++)
                            acc = Accumulate(acc, columnPtr + filterOidsPtr[_prevGroupValue + i], 1);
                    }
                    else
                    {
                        // Without a filter the group's rows are contiguous. The column buffer
                        // starts at row _startGroupValue, so a group starting at 1003 with
                        // _startGroupValue 1000 begins at element 3.
                        acc = Accumulate(acc, columnPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
                    }

                    *resultColumnPtr++ = ResultAccumulator(acc);
                    // This group's end becomes the start of the next group; the length on the next
                    // pass depends on it.
                    _prevGroupValue = *curGroupPtr;
                }
            }
            // The count is set to the full group range even if _cancelled ended the loop early;
            // slots that were not reached keep whatever the buffer already held.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Folds count managed values starting at offset into acc. This virtual base leaves acc
        /// unchanged, so only an override gives a real result. ProcessGroup and ProcessGroups call
        /// it.
        /// </summary>
        internal virtual decimal Accumulate(decimal acc, sbyte[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Pointer form of the fold used by the process and ProcessWithNoGrouping paths. count may
        /// exceed int range because it comes from long group lengths. The base returns acc as it
        /// was.
        /// </summary>
        internal virtual unsafe decimal Accumulate(decimal acc, sbyte* values, long count)
        {
            return acc;
        }
        
        /// <summary>
        /// Treats all selected rows as a single group and stores one decimal at position 0 of
        /// _resultColumn. The buffer parameters are not used.
        /// </summary>
        void ProcessWithNoGrouping(sbyte[] buf, decimal[] a)
        {
            decimal acc;
            InitAccumulator(out acc);

            // The result column is opened for writing and the source for reading before the raw
            // pointers are taken. Both are closed in the reverse order after the single write.
            _resultColumn.BeginWrite();
            _column.BeginRead();

            // The aggregated rows count as one group: the filtered rows or the range.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            // The null counter is reset here, as in the grouped paths, before any Accumulate call.
            _curGroupNullsCount = 0;

            bool hasFilterArray = _filterOids != null;
            long count = hasFilterArray ? _filterOids.Count : _range.EndPosition + 1;
            if (hasFilterArray)
            {
                unsafe
                {
                    long* filterPtr = (long*)_filterOids.PtrRead;
                    sbyte* columnPtr = (sbyte*)_column.PtrRead;
                    // Each filtered row goes in on its own. filterPtr[i] is used directly as an
                    // element offset from the column's start.
                    for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                        acc = Accumulate(acc, columnPtr + filterPtr[i], 1);
                }
            }
            else
            {
                unsafe
                {
                    // One call covers the whole unfiltered range. The pointer is shifted by the
                    // range start less _startGroupValue: a range starting at row 50 in a column
                    // buffered from row 40 begins at element 10.
                    acc = Accumulate(acc, (sbyte*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
                }
            }

            // ResultAccumulator turns the folded value into the stored decimal. When there are no
            // rows, it receives the untouched initial accumulator.
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Aggregates the single group at _curGroupIndex by reading its values in chunks through
        /// indexBuf, for groups too large to buffer at once. The caller must set _curGroupLen
        /// first, because this method neither computes it nor resets the null counter.
        /// </summary>
        private void ProcessGroup(sbyte[] indexBuf, decimal[] res)
        {
            decimal acc;
            InitAccumulator(out acc);

            long counter = 0;
            while (counter < _curGroupLen && !_cancelled)
            {
                // A chunk is at most 100000 values, so indexBuf must be large enough for one
                // chunk. A group of 250000 rows is read as 100000, 100000 and 50000.
                int count = (int)Math.Min(_curGroupLen - counter, 100000);
                // The read position moves by counter, so each chunk continues where the last one
                // stopped. The same accumulator gathers all chunks.
                _column.ReadArray(_filterOids, _prevGroupValue + counter - _startGroupValue, indexBuf, count);
                acc = Accumulate(acc, indexBuf, 0, count);
                counter += count;
            }
            // The result is stored by group index in res, not in _resultColumn.
            res[_curGroupIndex] = ResultAccumulator(acc);

            // _prevGroupValue and _curGroupIndex advance together, so the next group is measured
            // from this group's end.
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Reads in one go the rows of every group from _curGroupIndex through the group that
        /// findGroupNum returns, then splits that buffer into groups. res receives one decimal per
        /// group, by group index.
        /// </summary>
        private void ProcessGroups(sbyte[] indexBuf, int count, decimal[] res)
        {
            // The returned index is the last group handled in this call. The loop below runs until
            // _curGroupIndex passes it.
            int index = findGroupNum(count);

            // The rows from the current start up to that last group's end. For example, a start of
            // 10 and ends 13, 15, 20 read 10 values.
            int size = (int)(_groupBuf[index] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, size);

            // offset tracks where each group begins inside the shared buffer. In the example
            // above, the groups start at 0, 3 and 5 and have lengths 3, 2 and 5.
            long offset = 0;
            while (_curGroupIndex <= index && !_cancelled)
            {
                // Each group's length is its end minus the previous end, which is the same rule
                // the pointer path uses.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                decimal acc;
                InitAccumulator(out acc);
                // Only this group's slice of the buffer, starting at offset, is passed to
                // Accumulate.
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        /// <summary>
        /// Byte-column version of the pointer walk over group ends. Group lengths, the filter
        /// indexing and the result order follow the same rules as the sbyte version.
        /// </summary>
        void process(ColumnImpl groups, byte[] indexBuf, decimal[] res)
        {
            unsafe
            {
                long* filterOidsPtr = (_filterOids != null) ? (long*)_filterOids.PtrRead : null;
                long* groupsPtr = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
                decimal* resultColumnPtr = (decimal*)_resultColumn.PtrRead;
                // PtrRead is used here without a cast, so it already yields a byte pointer; the
                // other element types convert it.
                byte* columnPtr = _column.PtrRead;

                for (long* curGroupPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition; curGroupPtr < groupsPtr && !_cancelled; curGroupPtr++)
                {
                    _curGroupLen = *curGroupPtr - _prevGroupValue;
                    _curGroupNullsCount = 0;

                    decimal acc;
                    InitAccumulator(out acc);
                    if (filterOidsPtr != null)
                    {
                        for (int i = 0; i < _curGroupLen && !_cancelled; i++)
                            acc = Accumulate(acc, columnPtr + filterOidsPtr[_prevGroupValue + i], 1);
                    }
                    else
                    {
                        // The unfiltered group starts at its first row less _startGroupValue,
                        // counted in bytes because the elements are one byte wide.
                        acc = Accumulate(acc, columnPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
                    }

                    *resultColumnPtr++ = ResultAccumulator(acc);
                    _prevGroupValue = *curGroupPtr;
                }
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Fold over a managed byte slice for the buffered paths. The virtual base leaves acc as
        /// given.
        /// </summary>
        internal virtual decimal Accumulate(decimal acc, byte[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe decimal Accumulate(decimal acc, byte* values, long count)
        {
            return acc;
        }
        
        /// <summary>
        /// Folds the whole byte range or filter into one decimal at result position 0, between the
        /// Begin and End calls on both columns.
        /// </summary>
        void ProcessWithNoGrouping(byte[] buf, decimal[] a)
        {
            decimal acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();

            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            bool hasFilterArray = _filterOids != null;
            long count = hasFilterArray ? _filterOids.Count : _range.EndPosition + 1;
            if (hasFilterArray)
            {
                unsafe
                {
                    long* filterPtr = (long*)_filterOids.PtrRead;
                    byte* columnPtr = _column.PtrRead;
                    for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                        acc = Accumulate(acc, columnPtr + filterPtr[i], 1);
                }
            }
            else
            {
                unsafe
                {
                    // The cast matches the other element types; the offset is in elements, which
                    // here are bytes.
                    acc = Accumulate(acc, (byte*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
                }
            }

            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked single-group aggregation for byte values. _curGroupLen must be set before the
        /// call.
        /// </summary>
        private void ProcessGroup(byte[] indexBuf, decimal[] res)
        {
            decimal acc;
            InitAccumulator(out acc);

            long counter = 0;
            while (counter < _curGroupLen && !_cancelled)
            {
                // This chunk holds at most 100000 values, or fewer when fewer remain in the group.
                int count = (int)Math.Min(_curGroupLen - counter, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + counter - _startGroupValue, indexBuf, count);
                acc = Accumulate(acc, indexBuf, 0, count);
                counter += count;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Reads the rows of several consecutive byte-valued groups into one buffer and splits it
        /// by their ends.
        /// </summary>
        private void ProcessGroups(byte[] indexBuf, int count, decimal[] res)
        {
            int index = findGroupNum(count);

            int size = (int)(_groupBuf[index] - _prevGroupValue);
            // One read covers every group up to the index that findGroupNum returns, starting at
            // the current start less _startGroupValue.
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, size);

            long offset = 0;
            while (_curGroupIndex <= index && !_cancelled)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                decimal acc;
                InitAccumulator(out acc);
                // The offset and length cast from long to int here; both lie within the size read
                // above, which is an int.
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        /// <summary>
        /// Char-column version of the group walk. Pointer arithmetic on char* moves in whole chars,
        /// so offsets count elements rather than bytes.
        /// </summary>
        void process(ColumnImpl groups, char[] indexBuf, decimal[] res)
        {
            unsafe
            {
                long* filterOidsPtr = (_filterOids != null) ? (long*)_filterOids.PtrRead : null;
                long* groupsPtr = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
                decimal* resultColumnPtr = (decimal*)_resultColumn.PtrRead;
                // The raw buffer is reinterpreted as chars. Its start still corresponds to row
                // _startGroupValue.
                char* columnPtr = (char*)_column.PtrRead;

                for (long* curGroupPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition; curGroupPtr < groupsPtr && !_cancelled; curGroupPtr++)
                {
                    _curGroupLen = *curGroupPtr - _prevGroupValue;
                    _curGroupNullsCount = 0;

                    decimal acc;
                    InitAccumulator(out acc);
                    if (filterOidsPtr != null)
                    {
                        for (int i = 0; i < _curGroupLen && !_cancelled; i++)
                            acc = Accumulate(acc, columnPtr + filterOidsPtr[_prevGroupValue + i], 1);
                    }
                    else
                    {
                        acc = Accumulate(acc, columnPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
                    }

                    *resultColumnPtr++ = ResultAccumulator(acc);
                    _prevGroupValue = *curGroupPtr;
                }
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Managed-slice fold for char values. The base returns the accumulator unchanged.
        /// </summary>
        internal virtual decimal Accumulate(decimal acc, char[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe decimal Accumulate(decimal acc, char* values, long count)
        {
            return acc;
        }
        
        /// <summary>
        /// Single-group aggregation of the char range or filter, written to result position 0.
        /// </summary>
        void ProcessWithNoGrouping(char[] buf, decimal[] a)
        {
            decimal acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();

            // The group length is the filter size when a filter exists, otherwise the range
            // length.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            bool hasFilterArray = _filterOids != null;
            long count = hasFilterArray ? _filterOids.Count : _range.EndPosition + 1;
            if (hasFilterArray)
            {
                unsafe
                {
                    long* filterPtr = (long*)_filterOids.PtrRead;
                    char* columnPtr = (char*)_column.PtrRead;
                    for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                        acc = Accumulate(acc, columnPtr + filterPtr[i], 1);
                }
            }
            else
            {
                unsafe
                {
                    acc = Accumulate(acc, (char*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
                }
            }

            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked aggregation of one char group into res at _curGroupIndex.
        /// </summary>
        private void ProcessGroup(char[] indexBuf, decimal[] res)
        {
            decimal acc;
            InitAccumulator(out acc);

            long counter = 0;
            while (counter < _curGroupLen && !_cancelled)
            {
                // The 100000 cap bounds each read, so one buffer can serve a group of any length.
                int count = (int)Math.Min(_curGroupLen - counter, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + counter - _startGroupValue, indexBuf, count);
                acc = Accumulate(acc, indexBuf, 0, count);
                counter += count;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Buffers and splits several char groups, keeping the running offset in the buffer for
        /// each group.
        /// </summary>
        private void ProcessGroups(char[] indexBuf, int count, decimal[] res)
        {
            int index = findGroupNum(count);

            int size = (int)(_groupBuf[index] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, size);

            long offset = 0;
            while (_curGroupIndex <= index && !_cancelled)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                decimal acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                // After this step, offset equals the total length of the groups handled so far,
                // which is where the next group's values start.
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        /// <summary>
        /// Double-column version of the group walk. Each group's doubles are folded into a decimal
        /// result slot in order.
        /// </summary>
        void process(ColumnImpl groups, double[] indexBuf, decimal[] res)
        {
            unsafe
            {
                long* filterOidsPtr = (_filterOids != null) ? (long*)_filterOids.PtrRead : null;
                long* groupsPtr = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
                decimal* resultColumnPtr = (decimal*)_resultColumn.PtrRead;
                double* columnPtr = (double*)_column.PtrRead;

                for (long* curGroupPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition; curGroupPtr < groupsPtr && !_cancelled; curGroupPtr++)
                {
                    _curGroupLen = *curGroupPtr - _prevGroupValue;
                    _curGroupNullsCount = 0;

                    decimal acc;
                    InitAccumulator(out acc);
                    if (filterOidsPtr != null)
                    {
                        for (int i = 0; i < _curGroupLen && !_cancelled; i++)
                            acc = Accumulate(acc, columnPtr + filterOidsPtr[_prevGroupValue + i], 1);
                    }
                    else
                    {
                        // A group ending at 20 after an end of 12, with _startGroupValue 0, passes
                        // 8 doubles starting at element 12.
                        acc = Accumulate(acc, columnPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
                    }

                    *resultColumnPtr++ = ResultAccumulator(acc);
                    _prevGroupValue = *curGroupPtr;
                }
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Managed-slice fold for doubles; any conversion to decimal is up to an override. The base
        /// returns acc.
        /// </summary>
        internal virtual decimal Accumulate(decimal acc, double[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe decimal Accumulate(decimal acc, double* values, long count)
        {
            return acc;
        }
        
        /// <summary>
        /// Folds the whole double range or filter into one decimal stored at position 0.
        /// </summary>
        void ProcessWithNoGrouping(double[] buf, decimal[] a)
        {
            decimal acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();

            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            bool hasFilterArray = _filterOids != null;
            long count = hasFilterArray ? _filterOids.Count : _range.EndPosition + 1;
            if (hasFilterArray)
            {
                unsafe
                {
                    long* filterPtr = (long*)_filterOids.PtrRead;
                    double* columnPtr = (double*)_column.PtrRead;
                    for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                        acc = Accumulate(acc, columnPtr + filterPtr[i], 1);
                }
            }
            else
            {
                unsafe
                {
                    // The offset is counted in doubles because of the typed pointer, not in bytes.
                    acc = Accumulate(acc, (double*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
                }
            }

            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked aggregation of one double group, reading through indexBuf at most 100000 values
        /// at a time.
        /// </summary>
        private void ProcessGroup(double[] indexBuf, decimal[] res)
        {
            decimal acc;
            InitAccumulator(out acc);

            long counter = 0;
            while (counter < _curGroupLen && !_cancelled)
            {
                int count = (int)Math.Min(_curGroupLen - counter, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + counter - _startGroupValue, indexBuf, count);
                acc = Accumulate(acc, indexBuf, 0, count);
                counter += count;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Reads the doubles of several groups with one ReadArray call and splits them by
        /// consecutive group ends.
        /// </summary>
        private void ProcessGroups(double[] indexBuf, int count, decimal[] res)
        {
            int index = findGroupNum(count);

            int size = (int)(_groupBuf[index] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, size);

            long offset = 0;
            while (_curGroupIndex <= index && !_cancelled)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                decimal acc;
                InitAccumulator(out acc);
                // Each group's slice starts at offset and spans _curGroupLen values.
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        /// <summary>
        /// Float-column version of the group walk. It keeps the same rules for group lengths, the
        /// filter lookup and the result order.
        /// </summary>
        void process(ColumnImpl groups, float[] indexBuf, decimal[] res)
        {
            unsafe
            {
                long* filterOidsPtr = (_filterOids != null) ? (long*)_filterOids.PtrRead : null;
                long* groupsPtr = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
                decimal* resultColumnPtr = (decimal*)_resultColumn.PtrRead;
                float* columnPtr = (float*)_column.PtrRead;

                for (long* curGroupPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition; curGroupPtr < groupsPtr && !_cancelled; curGroupPtr++)
                {
                    _curGroupLen = *curGroupPtr - _prevGroupValue;
                    _curGroupNullsCount = 0;

                    decimal acc;
                    InitAccumulator(out acc);
                    if (filterOidsPtr != null)
                    {
                        for (int i = 0; i < _curGroupLen && !_cancelled; i++)
                            acc = Accumulate(acc, columnPtr + filterOidsPtr[_prevGroupValue + i], 1);
                    }
                    else
                    {
                        acc = Accumulate(acc, columnPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
                    }

                    *resultColumnPtr++ = ResultAccumulator(acc);
                    _prevGroupValue = *curGroupPtr;
                }
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Managed-slice fold for floats into the decimal accumulator. The base leaves it
        /// unchanged.
        /// </summary>
        internal virtual decimal Accumulate(decimal acc, float[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe decimal Accumulate(decimal acc, float* values, long count)
        {
            return acc;
        }
        
        /// <summary>
        /// Folds the whole float range or filter into a single decimal at result position 0.
        /// </summary>
        void ProcessWithNoGrouping(float[] buf, decimal[] a)
        {
            decimal acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();

            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            bool hasFilterArray = _filterOids != null;
            long count = hasFilterArray ? _filterOids.Count : _range.EndPosition + 1;
            if (hasFilterArray)
            {
                unsafe
                {
                    long* filterPtr = (long*)_filterOids.PtrRead;
                    float* columnPtr = (float*)_column.PtrRead;
                    for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                        acc = Accumulate(acc, columnPtr + filterPtr[i], 1);
                }
            }
            else
            {
                unsafe
                {
                    // When the range starts at _startGroupValue, the offset is 0 and the fold
                    // begins at the buffer's first float.
                    acc = Accumulate(acc, (float*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
                }
            }

            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked aggregation of one float group. The read position is the group start plus the
        /// values already read, less _startGroupValue.
        /// </summary>
        private void ProcessGroup(float[] indexBuf, decimal[] res)
        {
            decimal acc;
            InitAccumulator(out acc);

            long counter = 0;
            while (counter < _curGroupLen && !_cancelled)
            {
                int count = (int)Math.Min(_curGroupLen - counter, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + counter - _startGroupValue, indexBuf, count);
                acc = Accumulate(acc, indexBuf, 0, count);
                counter += count;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Buffers several float groups and computes one result per group into res.
        /// </summary>
        private void ProcessGroups(float[] indexBuf, int count, decimal[] res)
        {
            int index = findGroupNum(count);

            int size = (int)(_groupBuf[index] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, size);

            long offset = 0;
            while (_curGroupIndex <= index && !_cancelled)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                decimal acc;
                InitAccumulator(out acc);
                // Every group gets its own fresh accumulator, so values from a previous slice do
                // not carry over.
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        /// <summary>
        /// Decimal-column version of the group walk, where source and result share the decimal
        /// element type.
        /// </summary>
        void process(ColumnImpl groups, decimal[] indexBuf, decimal[] res)
        {
            unsafe
            {
                long* filterOidsPtr = (_filterOids != null) ? (long*)_filterOids.PtrRead : null;
                long* groupsPtr = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
                decimal* resultColumnPtr = (decimal*)_resultColumn.PtrRead;
                // The source pointer and the result pointer are both decimal* but come from
                // different columns.
                decimal* columnPtr = (decimal*)_column.PtrRead;

                for (long* curGroupPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition; curGroupPtr < groupsPtr && !_cancelled; curGroupPtr++)
                {
                    _curGroupLen = *curGroupPtr - _prevGroupValue;
                    _curGroupNullsCount = 0;

                    decimal acc;
                    InitAccumulator(out acc);
                    if (filterOidsPtr != null)
                    {
                        for (int i = 0; i < _curGroupLen && !_cancelled; i++)
                            acc = Accumulate(acc, columnPtr + filterOidsPtr[_prevGroupValue + i], 1);
                    }
                    else
                    {
                        acc = Accumulate(acc, columnPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
                    }

                    *resultColumnPtr++ = ResultAccumulator(acc);
                    _prevGroupValue = *curGroupPtr;
                }
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Managed-slice fold for decimal values. The base returns acc untouched.
        /// </summary>
        internal virtual decimal Accumulate(decimal acc, decimal[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Pointer fold for decimal values over count elements, used by the direct paths.
        /// </summary>
        internal virtual unsafe decimal Accumulate(decimal acc, decimal* values, long count)
        {
            return acc;
        }
        
        /// <summary>
        /// Folds the decimal range or filter into one value at result position 0.
        /// </summary>
        void ProcessWithNoGrouping(decimal[] buf, decimal[] a)
        {
            decimal acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();

            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            bool hasFilterArray = _filterOids != null;
            long count = hasFilterArray ? _filterOids.Count : _range.EndPosition + 1;
            if (hasFilterArray)
            {
                unsafe
                {
                    long* filterPtr = (long*)_filterOids.PtrRead;
                    decimal* columnPtr = (decimal*)_column.PtrRead;
                    for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                        acc = Accumulate(acc, columnPtr + filterPtr[i], 1);
                }
            }
            else
            {
                unsafe
                {
                    // One call covers every row in the range, shifted by the range start less
                    // _startGroupValue.
                    acc = Accumulate(acc, (decimal*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
                }
            }

            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked aggregation of one decimal group into res. It advances _prevGroupValue and
        /// _curGroupIndex afterwards.
        /// </summary>
        private void ProcessGroup(decimal[] indexBuf, decimal[] res)
        {
            decimal acc;
            InitAccumulator(out acc);

            long counter = 0;
            while (counter < _curGroupLen && !_cancelled)
            {
                int count = (int)Math.Min(_curGroupLen - counter, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + counter - _startGroupValue, indexBuf, count);
                acc = Accumulate(acc, indexBuf, 0, count);
                counter += count;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Buffers the decimals of several groups and splits them. _curGroupIndex ends one past the
        /// last group handled, unless _cancelled stops the loop first.
        /// </summary>
        private void ProcessGroups(decimal[] indexBuf, int count, decimal[] res)
        {
            int index = findGroupNum(count);

            int size = (int)(_groupBuf[index] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, size);

            long offset = 0;
            while (_curGroupIndex <= index && !_cancelled)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                decimal acc;
                // The accumulator is reset before each group's slice is folded.
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
    }
}
