/*
 * Computes short-valued aggregates over a column whose elements are int, short, sbyte, byte, char,
 * double, float or decimal, with the same pattern of methods repeated for each element type. The
 * virtual Accumulate overloads are the hook: their base versions return the accumulator unchanged,
 * and a subclass folds values into it between InitAccumulator and ResultAccumulator. process walks
 * a column of cumulative group end offsets with raw pointers and writes one result per group into
 * _resultColumn. ProcessWithNoGrouping folds a whole range or filtered row list into one result.
 * ProcessGroup and ProcessGroups copy values through ReadArray into a managed buffer and fill res
 * at _curGroupIndex. All paths share cursor state: _prevGroupValue holds the end of the last
 * finished group, so a group's length is the next end offset minus it.
 */
using System;
using System.Runtime.CompilerServices;

#pragma warning disable 1591

namespace C1.DataEngine
{
    internal partial class GroupOperation : BaseGroupOperation
    {
        #region int

        /// <summary>
        /// Aggregates every group in _rangeGroups by reading column memory directly. Each entry of
        /// groups is a cumulative end offset, and a group covers the rows from _prevGroupValue up
        /// to that entry, so _prevGroupValue must already hold the end of the group just before the
        /// range. Example: with _prevGroupValue 0 and ends 4, 7, 7, 10, the lengths are 4, 3, 0 and
        /// 3. The empty group does no Accumulate work and gets the result of a fresh accumulator.
        /// </summary>
        unsafe void process(ColumnImpl groups, int[] indexBuf, short[] res)
        {
            long startGroupValue = _startGroupValue;
            // With a filter, the rows of a group are not contiguous; their offsets are read from
            // the long entries of _filterOids. When there is no filter, pf stays null and the loop
            // never reads it.
            bool b = _filterOids != null;
            long* pf = b ? (long*)_filterOids.PtrRead : null;
            // EndPosition is inclusive, so the exclusive loop bound is one entry past it.
            long* endGroups = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            // Results are stored one short per group starting at the column's base pointer, so the
            // result column must already have room for _rangeGroups.Length entries.
            short* res2 = (short*)_resultColumn.PtrRead;
            short acc;
            // Pointer arithmetic on int* advances four bytes per step, so every offset added below
            // counts rows, not bytes.
            int* values = (int*)_column.PtrRead;
            for (long* g = (long*)groups.PtrRead + _rangeGroups.StartPosition; g < endGroups; g++)
            {
                // Set before Accumulate runs so overrides can read the size of the current group.
                _curGroupLen = *g - _prevGroupValue;
                // Reset for each group so a null count gathered for the previous group is not
                // carried into this one.
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                // In the filtered path, the filter entry at _prevGroupValue + i is used as a row
                // offset from the column base, and values are passed one at a time. In the
                // unfiltered path, the group is one contiguous run passed in a single call at
                // _prevGroupValue - startGroupValue; for example, 100 - 96 starts at row 4 of the
                // data.
                if (b)
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, values + pf[_prevGroupValue + i], 1);
                else
                    acc = Accumulate(acc, values + _prevGroupValue - startGroupValue, _curGroupLen);
                *res2++ = ResultAccumulator(acc);
                // Updated only after the result is written, so the current end becomes the start
                // of the next group.
                _prevGroupValue = *g;
            }
            // The count matches the number of group results written through res2.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array hook used by the buffered paths for values[offset] through values[offset + count -
        /// 1]. The base returns acc unchanged, so without an override every group yields the result
        /// of its initial accumulator.
        /// </summary>
        internal virtual short Accumulate(short acc, int[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Pointer hook used by process and ProcessWithNoGrouping. count is a long, so an entire
        /// unfiltered range can be folded in one call.
        /// </summary>
        internal virtual unsafe short Accumulate(short acc, int* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Folds all rows of _range, or every row listed in _filterOids, into one accumulator and
        /// writes its result at index 0. The write bracket encloses the read bracket, and the
        /// result is written before EndRead.
        /// </summary>
        unsafe void ProcessWithNoGrouping(int[] buf, short[] a)
        {
            short acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();

            _column.BeginRead();
            // _curGroupLen is the count of aggregated rows: the filtered rows or the range.
            // Overrides that depend on it see this value.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            // Reset here as well, since no per-group loop runs that would reset it.
            _curGroupNullsCount = 0;

            var b = _filterOids != null;

            // Filter entries are read from index 0 up to the filter count and used as row offsets
            // from the column base. Without a filter, the range start is shifted back by
            // _startGroupValue, just as the unfiltered group path shifts it.
            if (b)
            {
                long* pf = (long*)_filterOids.PtrRead;
                int* values = (int*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, values + pf[i], 1);
            }
            else
                acc = Accumulate(acc, (int*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            // With no grouping there is exactly one result, so it goes to position 0.
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();

            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Aggregates one group of _curGroupLen rows that starts at _prevGroupValue, reading it
        /// through ReadArray in chunks of at most 100000 values, so indexBuf never needs more than
        /// that many slots however large the group is. The caller must set _curGroupLen first. For
        /// a zero-length group the loop is skipped and the initial accumulator's result is stored.
        /// </summary>
        void ProcessGroup(int[] indexBuf, short[] res)
        {
            short acc;
            InitAccumulator(out acc);
            long size;
            for (long u = 0; u < _curGroupLen; u += size)
            {
                // Example: a group of 250000 rows is read as 100000, 100000 and 50000 values, with
                // u at 0, 100000 and 200000.
                size = Math.Min(_curGroupLen - u, 100000L);
                // The start offset is relative to _startGroupValue, and _filterOids is passed
                // along with it. Each chunk is always written at the start of indexBuf, so
                // Accumulate reads it from offset 0.
                _column.ReadArray(_filterOids, _prevGroupValue + u - _startGroupValue, indexBuf, (int)size);
                acc = Accumulate(acc, indexBuf, 0, (int)size);
            }

            // The result goes to the slot of the current group index. _prevGroupValue then
            // advances to this group's end, so the next call starts at the following row.
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Reads the rows of several consecutive groups with one ReadArray call, then gives each
        /// group its own slice of indexBuf. findGroupNum(count) chooses the last group index g
        /// handled in this call. Example: with _prevGroupValue 10, ends 13, 15, 20 and g = 2, ten
        /// values are read. The groups take 3, 2 and 5 of them, at buffer offsets 0, 3 and 5.
        /// </summary>
        void ProcessGroups(int[] indexBuf, int count, short[] res)
        {
            int g = findGroupNum(count);
            // The span runs from the current start to the end of group g and is cast to int, so it
            // must fit both an int and indexBuf.
            int len = (int)(_groupBuf[g] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, (int)len);
            // vi is the buffer offset where the next group's slice begins; it grows by each
            // group's length.
            long vi = 0;
            while (_curGroupIndex <= g)
            {
                // Each group's length is set before Accumulate so overrides can read it, and its
                // null count is cleared.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                short acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)vi, (int)_curGroupLen);
                vi += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                // When the loop ends, _prevGroupValue equals the end of group g and _curGroupIndex
                // is g + 1, ready for the next batch.
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        #endregion

        #region short

        /// <summary>
        /// Same per-group pointer walk as the int version, reading short elements. Group k covers
        /// the rows from the previous end offset up to groups[k].
        /// </summary>
        unsafe void process(ColumnImpl groups, short[] indexBuf, short[] res)
        {
            long startGroupValue = _startGroupValue;
            bool b = _filterOids != null;
            // pf is set only when a filter exists, and only the filtered branch reads it.
            long* pf = b ? (long*)_filterOids.PtrRead : null;
            long* endGroups = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            short* res2 = (short*)_resultColumn.PtrRead;
            short acc;
            // short* advances two bytes per step, so the row offsets below need no scaling.
            short* values = (short*)_column.PtrRead;
            for (long* g = (long*)groups.PtrRead + _rangeGroups.StartPosition; g < endGroups; g++)
            {
                // Overrides read this length during Accumulate, so it is assigned first.
                _curGroupLen = *g - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (b)
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, values + pf[_prevGroupValue + i], 1);
                else
                    acc = Accumulate(acc, values + _prevGroupValue - startGroupValue, _curGroupLen);
                *res2++ = ResultAccumulator(acc);
                // Advancing after the write keeps the group boundaries contiguous from one group
                // to the next.
                _prevGroupValue = *g;
            }
            // Set from the range length, which matches the number of loop iterations: EndPosition
            // - StartPosition + 1.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Base array hook for short input; it leaves acc untouched, so any real folding comes from
        /// an override.
        /// </summary>
        internal virtual short Accumulate(short acc, short[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Base pointer hook for short input; count may cover a whole contiguous group or a single
        /// filtered row.
        /// </summary>
        internal virtual unsafe short Accumulate(short acc, short* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation over short input; the result always lands at index 0 of
        /// _resultColumn.
        /// </summary>
        unsafe void ProcessWithNoGrouping(short[] buf, short[] a)
        {
            short acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();

            _column.BeginRead();
            // With a filter, the row count is the number of filter entries; otherwise it is the
            // length of _range.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            var b = _filterOids != null;

            // Filtered rows are folded one at a time; the unfiltered range is folded in one call,
            // offset by _range.StartPosition - _startGroupValue.
            if (b)
            {
                long* pf = (long*)_filterOids.PtrRead;
                short* values = (short*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, values + pf[i], 1);
            }
            else
                acc = Accumulate(acc, (short*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();

            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked single-group read for short input, with at most 100000 values per ReadArray
        /// call.
        /// </summary>
        void ProcessGroup(short[] indexBuf, short[] res)
        {
            short acc;
            InitAccumulator(out acc);
            long size;
            for (long u = 0; u < _curGroupLen; u += size)
            {
                // The last chunk takes whatever remains, so the chunk sizes add up to exactly
                // _curGroupLen.
                size = Math.Min(_curGroupLen - u, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + u - _startGroupValue, indexBuf, (int)size);
                acc = Accumulate(acc, indexBuf, 0, (int)size);
            }

            // Stores this group's result, then moves the boundary to its end and the index to the
            // next group.
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batch version for short input: one ReadArray call covers the groups from _curGroupIndex
        /// through g.
        /// </summary>
        void ProcessGroups(short[] indexBuf, int count, short[] res)
        {
            int g = findGroupNum(count);
            int len = (int)(_groupBuf[g] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, (int)len);
            long vi = 0;
            while (_curGroupIndex <= g)
            {
                // A group whose end equals the previous end gets length 0, takes no slice of the
                // buffer, and leaves vi unchanged.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                short acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)vi, (int)_curGroupLen);
                vi += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        #endregion

        #region sbyte

        /// <summary>
        /// Per-group pointer walk for sbyte input; the shape matches the int version and only the
        /// element pointer type differs.
        /// </summary>
        unsafe void process(ColumnImpl groups, sbyte[] indexBuf, short[] res)
        {
            long startGroupValue = _startGroupValue;
            bool b = _filterOids != null;
            long* pf = b ? (long*)_filterOids.PtrRead : null;
            // One past the inclusive last group entry of _rangeGroups.
            long* endGroups = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            short* res2 = (short*)_resultColumn.PtrRead;
            short acc;
            // sbyte* advances one byte per step, so each offset equals the row number.
            sbyte* values = (sbyte*)_column.PtrRead;
            for (long* g = (long*)groups.PtrRead + _rangeGroups.StartPosition; g < endGroups; g++)
            {
                // A group's length is its end offset minus the previous end.
                _curGroupLen = *g - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (b)
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, values + pf[_prevGroupValue + i], 1);
                else
                    acc = Accumulate(acc, values + _prevGroupValue - startGroupValue, _curGroupLen);
                *res2++ = ResultAccumulator(acc);
                // The running boundary that the next group's length and start are measured from.
                _prevGroupValue = *g;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Base array hook for sbyte input; it returns acc as given.
        /// </summary>
        internal virtual short Accumulate(short acc, sbyte[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Base pointer hook for sbyte input; it returns acc as given.
        /// </summary>
        internal virtual unsafe short Accumulate(short acc, sbyte* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Whole-range or filtered aggregation for sbyte input into one result at index 0.
        /// </summary>
        unsafe void ProcessWithNoGrouping(sbyte[] buf, short[] a)
        {
            short acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();

            _column.BeginRead();
            // Overrides that read _curGroupLen see the total number of aggregated rows here.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            var b = _filterOids != null;

            // Filter entries are absolute row offsets, read from the start of the filter list.
            if (b)
            {
                long* pf = (long*)_filterOids.PtrRead;
                sbyte* values = (sbyte*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, values + pf[i], 1);
            }
            else
                acc = Accumulate(acc, (sbyte*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();

            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked single-group read for sbyte input; the group starts at _prevGroupValue and has
        /// _curGroupLen rows.
        /// </summary>
        void ProcessGroup(sbyte[] indexBuf, short[] res)
        {
            short acc;
            InitAccumulator(out acc);
            long size;
            for (long u = 0; u < _curGroupLen; u += size)
            {
                size = Math.Min(_curGroupLen - u, 100000L);
                // Reads the next chunk at the group start plus u, relative to _startGroupValue.
                _column.ReadArray(_filterOids, _prevGroupValue + u - _startGroupValue, indexBuf, (int)size);
                acc = Accumulate(acc, indexBuf, 0, (int)size);
            }

            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batch read and slice for sbyte input; afterwards _curGroupIndex is one past g.
        /// </summary>
        void ProcessGroups(sbyte[] indexBuf, int count, short[] res)
        {
            int g = findGroupNum(count);
            int len = (int)(_groupBuf[g] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, (int)len);
            long vi = 0;
            while (_curGroupIndex <= g)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                short acc;
                InitAccumulator(out acc);
                // Each group reads its own slice from vi, so slices follow one another in the
                // buffer in group order.
                acc = Accumulate(acc, indexBuf, (int)vi, (int)_curGroupLen);
                vi += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        #endregion

        #region byte

        /// <summary>
        /// Per-group pointer walk for byte input, writing one short result per group in range.
        /// </summary>
        unsafe void process(ColumnImpl groups, byte[] indexBuf, short[] res)
        {
            long startGroupValue = _startGroupValue;
            bool b = _filterOids != null;
            long* pf = b ? (long*)_filterOids.PtrRead : null;
            long* endGroups = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            short* res2 = (short*)_resultColumn.PtrRead;
            short acc;
            // byte* advances one byte per step.
            byte* values = (byte*)_column.PtrRead;
            for (long* g = (long*)groups.PtrRead + _rangeGroups.StartPosition; g < endGroups; g++)
            {
                _curGroupLen = *g - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                // When filtered, each row is fetched through its filter entry and folded
                // individually.
                if (b)
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, values + pf[_prevGroupValue + i], 1);
                else
                    acc = Accumulate(acc, values + _prevGroupValue - startGroupValue, _curGroupLen);
                *res2++ = ResultAccumulator(acc);
                _prevGroupValue = *g;
            }
            // Result count equals the number of groups in _rangeGroups.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Base array hook for byte input; it returns acc unchanged.
        /// </summary>
        internal virtual short Accumulate(short acc, byte[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Base pointer hook for byte input; it returns acc unchanged.
        /// </summary>
        internal virtual unsafe short Accumulate(short acc, byte* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation for byte input; BeginRead and EndRead enclose the reads and
        /// the result write.
        /// </summary>
        unsafe void ProcessWithNoGrouping(byte[] buf, short[] a)
        {
            short acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();

            _column.BeginRead();
            // The aggregated row count, visible to overrides.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            var b = _filterOids != null;

            if (b)
            {
                long* pf = (long*)_filterOids.PtrRead;
                byte* values = (byte*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, values + pf[i], 1);
            }
            else
                acc = Accumulate(acc, (byte*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            // The only result is stored at index 0.
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();

            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked single-group read for byte input.
        /// </summary>
        void ProcessGroup(byte[] indexBuf, short[] res)
        {
            short acc;
            InitAccumulator(out acc);
            long size;
            for (long u = 0; u < _curGroupLen; u += size)
            {
                // Caps each ReadArray request at 100000 values.
                size = Math.Min(_curGroupLen - u, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + u - _startGroupValue, indexBuf, (int)size);
                acc = Accumulate(acc, indexBuf, 0, (int)size);
            }

            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batch read for byte input; len, the total rows of groups _curGroupIndex through g, is
        /// requested in one call.
        /// </summary>
        void ProcessGroups(byte[] indexBuf, int count, short[] res)
        {
            int g = findGroupNum(count);
            int len = (int)(_groupBuf[g] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, (int)len);
            long vi = 0;
            while (_curGroupIndex <= g)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                short acc;
                InitAccumulator(out acc);
                // The slice starts at vi and spans _curGroupLen values.
                acc = Accumulate(acc, indexBuf, (int)vi, (int)_curGroupLen);
                vi += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        #endregion

        #region char

        /// <summary>
        /// Per-group pointer walk for char input; char elements are read through a char* and folded
        /// into a short accumulator.
        /// </summary>
        unsafe void process(ColumnImpl groups, char[] indexBuf, short[] res)
        {
            long startGroupValue = _startGroupValue;
            bool b = _filterOids != null;
            long* pf = b ? (long*)_filterOids.PtrRead : null;
            long* endGroups = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            short* res2 = (short*)_resultColumn.PtrRead;
            short acc;
            // char* advances two bytes per step.
            char* values = (char*)_column.PtrRead;
            for (long* g = (long*)groups.PtrRead + _rangeGroups.StartPosition; g < endGroups; g++)
            {
                // Length of the current group, taken from consecutive end offsets.
                _curGroupLen = *g - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (b)
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, values + pf[_prevGroupValue + i], 1);
                else
                    acc = Accumulate(acc, values + _prevGroupValue - startGroupValue, _curGroupLen);
                *res2++ = ResultAccumulator(acc);
                _prevGroupValue = *g;
            }
            // One result per group in range.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Base array hook for char input; it returns acc unchanged.
        /// </summary>
        internal virtual short Accumulate(short acc, char[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Base pointer hook for char input; it returns acc unchanged.
        /// </summary>
        internal virtual unsafe short Accumulate(short acc, char* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation for char input, written at index 0.
        /// </summary>
        unsafe void ProcessWithNoGrouping(char[] buf, short[] a)
        {
            short acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();

            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            var b = _filterOids != null;

            // The filtered branch reads rows through pf; the unfiltered branch passes the whole
            // range in one call.
            if (b)
            {
                long* pf = (long*)_filterOids.PtrRead;
                char* values = (char*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, values + pf[i], 1);
            }
            else
                acc = Accumulate(acc, (char*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();

            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked single-group read for char input, with the same 100000-value cap.
        /// </summary>
        void ProcessGroup(char[] indexBuf, short[] res)
        {
            short acc;
            InitAccumulator(out acc);
            long size;
            for (long u = 0; u < _curGroupLen; u += size)
            {
                size = Math.Min(_curGroupLen - u, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + u - _startGroupValue, indexBuf, (int)size);
                acc = Accumulate(acc, indexBuf, 0, (int)size);
            }

            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batch read and slice for char input; the group index advances once per group handled.
        /// </summary>
        void ProcessGroups(char[] indexBuf, int count, short[] res)
        {
            int g = findGroupNum(count);
            int len = (int)(_groupBuf[g] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, (int)len);
            long vi = 0;
            while (_curGroupIndex <= g)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                short acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)vi, (int)_curGroupLen);
                vi += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        #endregion

        #region double

        /// <summary>
        /// Per-group pointer walk for double input; each group's double values produce one short
        /// result.
        /// </summary>
        unsafe void process(ColumnImpl groups, double[] indexBuf, short[] res)
        {
            long startGroupValue = _startGroupValue;
            bool b = _filterOids != null;
            long* pf = b ? (long*)_filterOids.PtrRead : null;
            long* endGroups = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            short* res2 = (short*)_resultColumn.PtrRead;
            short acc;
            // double* advances eight bytes per step.
            double* values = (double*)_column.PtrRead;
            for (long* g = (long*)groups.PtrRead + _rangeGroups.StartPosition; g < endGroups; g++)
            {
                // Overrides see this length during Accumulate.
                _curGroupLen = *g - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (b)
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, values + pf[_prevGroupValue + i], 1);
                else
                    acc = Accumulate(acc, values + _prevGroupValue - startGroupValue, _curGroupLen);
                *res2++ = ResultAccumulator(acc);
                _prevGroupValue = *g;
            }
            // Result count equals the number of groups in range.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Base array hook for double input; it returns acc unchanged.
        /// </summary>
        internal virtual short Accumulate(short acc, double[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Base pointer hook for double input; it returns acc unchanged.
        /// </summary>
        internal virtual unsafe short Accumulate(short acc, double* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation for double input, stored at index 0.
        /// </summary>
        unsafe void ProcessWithNoGrouping(double[] buf, short[] a)
        {
            short acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();

            _column.BeginRead();
            // Filter entry count or range length, whichever applies.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            var b = _filterOids != null;

            if (b)
            {
                long* pf = (long*)_filterOids.PtrRead;
                double* values = (double*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, values + pf[i], 1);
            }
            else
                acc = Accumulate(acc, (double*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();

            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked single-group read for double input.
        /// </summary>
        void ProcessGroup(double[] indexBuf, short[] res)
        {
            short acc;
            InitAccumulator(out acc);
            long size;
            for (long u = 0; u < _curGroupLen; u += size)
            {
                // Example: a group of 100001 rows is read as 100000 values and then 1.
                size = Math.Min(_curGroupLen - u, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + u - _startGroupValue, indexBuf, (int)size);
                acc = Accumulate(acc, indexBuf, 0, (int)size);
            }

            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batch read and slice for double input.
        /// </summary>
        void ProcessGroups(double[] indexBuf, int count, short[] res)
        {
            int g = findGroupNum(count);
            int len = (int)(_groupBuf[g] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, (int)len);
            long vi = 0;
            while (_curGroupIndex <= g)
            {
                // Each group's length is its end minus the previous end, and its slice starts at
                // vi.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                short acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)vi, (int)_curGroupLen);
                vi += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        #endregion

        #region float

        /// <summary>
        /// Per-group pointer walk for float input, with the same group boundary rules as the other
        /// types.
        /// </summary>
        unsafe void process(ColumnImpl groups, float[] indexBuf, short[] res)
        {
            long startGroupValue = _startGroupValue;
            bool b = _filterOids != null;
            long* pf = b ? (long*)_filterOids.PtrRead : null;
            long* endGroups = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            short* res2 = (short*)_resultColumn.PtrRead;
            short acc;
            // float* advances four bytes per step.
            float* values = (float*)_column.PtrRead;
            for (long* g = (long*)groups.PtrRead + _rangeGroups.StartPosition; g < endGroups; g++)
            {
                // Consecutive end offsets give this group's length.
                _curGroupLen = *g - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (b)
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, values + pf[_prevGroupValue + i], 1);
                else
                    acc = Accumulate(acc, values + _prevGroupValue - startGroupValue, _curGroupLen);
                *res2++ = ResultAccumulator(acc);
                _prevGroupValue = *g;
            }
            // Count equals the number of groups in _rangeGroups.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Base array hook for float input; it returns acc unchanged.
        /// </summary>
        internal virtual short Accumulate(short acc, float[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Base pointer hook for float input; it returns acc unchanged.
        /// </summary>
        internal virtual unsafe short Accumulate(short acc, float* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation for float input, written at index 0.
        /// </summary>
        unsafe void ProcessWithNoGrouping(float[] buf, short[] a)
        {
            short acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();

            _column.BeginRead();
            // Total aggregated rows for this call.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            var b = _filterOids != null;

            if (b)
            {
                long* pf = (long*)_filterOids.PtrRead;
                float* values = (float*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, values + pf[i], 1);
            }
            else
                acc = Accumulate(acc, (float*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();

            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked single-group read for float input, with at most 100000 values per read.
        /// </summary>
        void ProcessGroup(float[] indexBuf, short[] res)
        {
            short acc;
            InitAccumulator(out acc);
            long size;
            for (long u = 0; u < _curGroupLen; u += size)
            {
                size = Math.Min(_curGroupLen - u, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + u - _startGroupValue, indexBuf, (int)size);
                acc = Accumulate(acc, indexBuf, 0, (int)size);
            }

            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batch read and slice for float input; on exit, _prevGroupValue holds the end of group g.
        /// </summary>
        void ProcessGroups(float[] indexBuf, int count, short[] res)
        {
            int g = findGroupNum(count);
            int len = (int)(_groupBuf[g] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, (int)len);
            long vi = 0;
            while (_curGroupIndex <= g)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                short acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)vi, (int)_curGroupLen);
                vi += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        #endregion

        #region decimal

        /// <summary>
        /// Per-group pointer walk for decimal input; each group of decimals folds into one short
        /// result.
        /// </summary>
        unsafe void process(ColumnImpl groups, decimal[] indexBuf, short[] res)
        {
            long startGroupValue = _startGroupValue;
            bool b = _filterOids != null;
            long* pf = b ? (long*)_filterOids.PtrRead : null;
            long* endGroups = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            short* res2 = (short*)_resultColumn.PtrRead;
            short acc;
            // decimal* advances sixteen bytes per step, so offsets still count rows.
            decimal* values = (decimal*)_column.PtrRead;
            for (long* g = (long*)groups.PtrRead + _rangeGroups.StartPosition; g < endGroups; g++)
            {
                // Length of this group from consecutive end offsets.
                _curGroupLen = *g - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                if (b)
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, values + pf[_prevGroupValue + i], 1);
                else
                    acc = Accumulate(acc, values + _prevGroupValue - startGroupValue, _curGroupLen);
                *res2++ = ResultAccumulator(acc);
                _prevGroupValue = *g;
            }
            // One result per group in the range.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Base array hook for decimal input; it returns acc unchanged.
        /// </summary>
        internal virtual short Accumulate(short acc, decimal[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Base pointer hook for decimal input; it returns acc unchanged.
        /// </summary>
        internal virtual unsafe short Accumulate(short acc, decimal* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation for decimal input: filtered rows are folded one by one, or the
        /// whole range in one call, with the result at index 0.
        /// </summary>
        unsafe void ProcessWithNoGrouping(decimal[] buf, short[] a)
        {
            short acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();

            _column.BeginRead();
            // Overrides see the total aggregated row count through this field.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            var b = _filterOids != null;

            if (b)
            {
                long* pf = (long*)_filterOids.PtrRead;
                decimal* values = (decimal*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, values + pf[i], 1);
            }
            else
                acc = Accumulate(acc, (decimal*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            // The result is written while the column is still open for reading, and the write
            // bracket is closed last.
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();

            _resultColumn.EndWrite();
        }
        #endregion


    }

}
