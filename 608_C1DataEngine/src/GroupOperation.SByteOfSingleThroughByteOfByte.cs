/*
 * Reduces a value column to one sbyte or byte result per group, for float, decimal, long, int,
 * short, sbyte and byte values. Group boundaries are running end offsets: a group runs from
 * _prevGroupValue up to the next boundary, after which _prevGroupValue moves to that boundary, so
 * it must hold the start of the first group before any call. process walks a stored groups column
 * with raw pointers and writes straight into _resultColumn. ProcessGroup and ProcessGroups read
 * slices through ReadArray into indexBuf and store into res, driven by _groupBuf and
 * _curGroupIndex. ProcessWithNoGrouping folds the whole range into one value. Each path seeds with
 * InitAccumulator, feeds the virtual Accumulate overloads and finishes with ResultAccumulator.
 */
using System;
using System.Diagnostics;

namespace C1.DataEngine
{
    //
    // Accumulates values in groups determined by groups column. In other words,
    // takes a key column (groups), a value column (_column), a filter (_filterOids)
    // and produces a map of group => accumulated value.
    //
    // The groups column contains continuous groups of repeating values. E.g.
    //  [ 1, 1, 1, 2, 2, 3, 3, 4, 4, 4, 4, 5 ]
    // These values define the groups into which elements of the value column corresponding to
    // them should be accumulated.
    // If the filter is specified then only elements corresponding to the filter
    // oids will be accumulated.
    //
    // IMPLEMENTATION NOTES
    //  Assume that:
    //   G = row count of group column,
    //   V = row count of value column,
    //   F = row count of filter column,
    //   R = row count of result column and
    //   N = number of distinct groups.
    //
    // 1. After all results are accumulated into the result column we update R (result count)
    //    at once to the length of the group range.
    //
    // 2. Current group G[i] contains F[G[i]] - F[G[i-1]] (F[-1] == 0) elements.
    //    We accumulate these elements in inner loop using unsafe pointer iteration.
    //
    internal partial class GroupOperation : BaseGroupOperation
    {
        //--------------------------------------------------------------------------------------------------------
        // float column
        //

        // Accumulate groups, existing column
        unsafe void process(ColumnImpl groups, float[] indexBuf, sbyte[] res)
        {
            // A non-null filter changes what group boundaries index: they become positions in
            // _filterOids, whose 8-byte long entries are row numbers into _column.
            bool filtered = _filterOids != null;
            byte* pfilter = (filtered ? (byte*)_filterOids.PtrRead : null);
            // Each groups entry is an 8-byte long, so the byte pointer starts StartPosition*8
            // bytes in; for example, StartPosition 4 starts at byte 32.
            byte* pgroup = (byte*)groups.PtrRead + _rangeGroups.StartPosition * 8;
            // Results are written sequentially from the start of the result column's storage, one
            // sbyte per group, whatever StartPosition is.
            byte* pres = (byte*)_resultColumn.PtrRead;
            // The bound is the byte just past entry EndPosition, so the group range is inclusive
            // at both ends; cancellation is checked before each group and ends the walk there.
            while (pgroup < (byte*)groups.PtrRead + (_rangeGroups.EndPosition + 1) * 8 && _cancelled == false)
            {
                // Entries are running end offsets, so the length is the difference from the
                // previous end; with _prevGroupValue 3 and entry 5 the group holds 2 elements.
                _curGroupLen = *((long*)pgroup) - _prevGroupValue;
                // Reset per group so that the null count ResultAccumulator compares with
                // _curGroupLen covers this group alone.
                _curGroupNullsCount = 0;

                sbyte res2;
                // A fresh accumulator per group keeps partial results from carrying across group
                // boundaries.
                InitAccumulator(out res2);

                if (filtered)
                {
                    // Filtered elements are scattered in _column, so they are fed one at a time
                    // through a pointer to each selected row.
                    for (int i = 0; i < _curGroupLen && _cancelled == false; i++)
                    {
                        // Filter entry _prevGroupValue+i is a long row number used as an absolute
                        // element index into _column; unlike the unfiltered branch it is not
                        // shifted by _startGroupValue.
                        res2 = Accumulate(res2, (float*)_column.PtrRead + *(long*)(pfilter + (_prevGroupValue + i) * 8), 1);
                    }
                }
                else
                {
                    // An unfiltered group is contiguous, so one call covers it; subtracting
                    // _startGroupValue turns the absolute boundary into an offset, e.g. prev 1005
                    // with start 1000 reads from element 5.
                    res2 = Accumulate(res2, (float*)_column.PtrRead + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *((sbyte*)pres) = ResultAccumulator(res2);
                // Advances one byte, the width of an sbyte result.
                pres += 1;
                // The current end becomes the start of the next group; it must be read before
                // pgroup moves past it.
                _prevGroupValue = *((long*)pgroup);
                pgroup += 8;
            }
            // Count is set once after the loop, to the length of the whole group range, not
            // incremented per written slot.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Base hook for array input: a derived operation overrides this array form or the pointer
        /// form below for the types it supports; reaching this body trips the debug assertion and
        /// returns acc unchanged.
        /// </summary>
        internal virtual sbyte Accumulate(sbyte acc, float[] values, int offset, int count)
        {
            Debug.Assert(false);
            return acc;
        }

        /// <summary>
        /// Pointer form used by process and ProcessWithNoGrouping; count is a whole contiguous
        /// group, or 1 for a single filtered element.
        /// </summary>
        internal virtual unsafe sbyte Accumulate(sbyte acc, float* values, long count)
        {
            Debug.Assert(false);
            return acc;
        }

        // As in ProcessWithNoGrouping(long[] buf, byte[] res) below except for column type.
        unsafe void ProcessWithNoGrouping(float[] buf, sbyte[] res)
        {
            sbyte res2;
            InitAccumulator(out res2);

            // The write and read sessions opened here are closed in reverse order at the end, with
            // the Write to row 0 inside them.
            _resultColumn.BeginWrite();
            _column.BeginRead();
            // The aggregated rows count as one group here. This length is what ResultAccumulator
            // compares the null count against.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            bool filtered = _filterOids != null;
            long filterCount = (filtered ? _filterOids.Count : _range.EndPosition + 1);

            if (filtered)
            {
                // Filter entries are 8-byte absolute row numbers into _column; pvalues is cast to
                // the element type at each use.
                byte* pfilter = (filtered ? (byte*)_filterOids.PtrRead : null);
                byte* pvalues = (byte*)_column.PtrRead;

                // Cancellation is checked per filtered row; if it stops the loop, the value
                // accumulated so far still goes through ResultAccumulator and is written.
                for (long i = 0; i < _filterOids.Count && _cancelled == false; i++)
                {
                    res2 = Accumulate(res2, (float*)pvalues + *(long*)(pfilter + i * 8), 1);
                }
            }
            else
            {
                // For example, _range.StartPosition 200 with _startGroupValue 200 starts at
                // element 0 and covers _range.Length elements in one call.
                res2 = Accumulate(res2,
                    // offsetting pointer to startGroupValue because accumulation code acts
                    // as there is group value at zero position.
                    (float*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }
            // The single folded value lands in row 0 of the result column.
            _resultColumn.Write(0, ResultAccumulator(res2));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        // Accumulate filtered or partially selected groups, incoming column
        void ProcessGroup(float[] indexBuf, sbyte[] res)
        {
            // This method neither sets _curGroupLen nor resets the null count; it reads them as
            // already set for the group at _curGroupIndex.
            sbyte res2;
            InitAccumulator(out res2);

            // Accumulate in indexBuf-sized portions to save memory
            for (long cur = 0; cur < _curGroupLen && _cancelled == false;)
            {
                // Chunks hold at most 100000 elements, so indexBuf needs that many slots or the
                // group length if smaller; a 250000-element group reads 100000, 100000, then
                // 50000.
                int len = (int)Math.Min(_curGroupLen - cur, 100000L);
                // The chunk starts at the group start plus progress cur, relative to
                // _startGroupValue; _filterOids is passed through to the read.
                _column.ReadArray(_filterOids, _prevGroupValue + cur - _startGroupValue, indexBuf, len);
                // The accumulator carries over from the previous chunk, so splitting into chunks
                // leaves the result of the group as one value.
                res2 = Accumulate(res2, indexBuf, 0, len);
                cur += len;
            }
            res[_curGroupIndex] = ResultAccumulator(res2);
            // _groupBuf holds each group's end offset, which becomes the next group's start before
            // the index advances.
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        // Accumulate filtered or partially selected groups, incoming column
        void ProcessGroups(float[] indexBuf, int count, sbyte[] res)
        {
            // findGroupNum(count) yields the last group index handled in this batch; every group
            // from _curGroupIndex through it is read in one piece.
            int curGroupNum = findGroupNum(count);
            // The combined span runs from the current start to that group's end, e.g. start 10 and
            // end 20 give 10 elements; it is cast to int and must fit indexBuf.
            int len = (int)(_groupBuf[curGroupNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
            // offs marks where the current group begins inside indexBuf.
            long offs = 0;
            
            // _curGroupIndex is the loop variable itself, so after a full pass it sits one past
            // curGroupNum for the next batch.
            for (; _curGroupIndex <= curGroupNum && _cancelled == false; _curGroupIndex++)
            {
                // Example: start 10 and ends 13, 15, 20 give groups of 3, 2 and 5 elements at
                // offsets 0, 3 and 5.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                sbyte curValue;
                InitAccumulator(out curValue);
                // Each group starts from a fresh accumulator and reads only its own slice of the
                // shared buffer.
                curValue = Accumulate(curValue, indexBuf, (int)offs, (int)_curGroupLen);
                offs += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(curValue);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        
        
        //--------------------------------------------------------------------------------------------------------
        // decimal column
        //

        // Accumulate groups, existing column
        unsafe void process(ColumnImpl groups, decimal[] indexBuf, sbyte[] res)
        {
            // Same pointer walk as the float version; decimal* arithmetic scales offsets by the
            // 16-byte decimal size.
            bool filtered = _filterOids != null;
            byte* pfilter = (filtered ? (byte*)_filterOids.PtrRead : null);
            byte* pgroup = (byte*)groups.PtrRead + _rangeGroups.StartPosition * 8;
            byte* pres = (byte*)_resultColumn.PtrRead;
            while (pgroup < (byte*)groups.PtrRead + (_rangeGroups.EndPosition + 1) * 8 && _cancelled == false)
            {
                // Length is the new end minus the previous end, as in the float walk.
                _curGroupLen = *((long*)pgroup) - _prevGroupValue;
                _curGroupNullsCount = 0;

                sbyte res2;
                InitAccumulator(out res2);

                if (filtered)
                {
                    for (int i = 0; i < _curGroupLen && _cancelled == false; i++)
                    {
                        // Filter entries index decimals directly, without the _startGroupValue
                        // shift.
                        res2 = Accumulate(res2, (decimal*)_column.PtrRead + *(long*)(pfilter + (_prevGroupValue + i) * 8), 1);
                    }
                }
                else
                {
                    // Contiguous group read from prev minus _startGroupValue, in one call.
                    res2 = Accumulate(res2, (decimal*)_column.PtrRead + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *((sbyte*)pres) = ResultAccumulator(res2);
                pres += 1;
                _prevGroupValue = *((long*)pgroup);
                pgroup += 8;
            }
            // Result count is set once for the whole range after the walk.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Fallback for decimal arrays; it only asserts in debug builds and returns acc.
        /// </summary>
        internal virtual sbyte Accumulate(sbyte acc, decimal[] values, int offset, int count)
        {
            Debug.Assert(false);
            return acc;
        }

        /// <summary>
        /// Fallback for decimal pointers; it only asserts in debug builds and returns acc.
        /// </summary>
        internal virtual unsafe sbyte Accumulate(sbyte acc, decimal* values, long count)
        {
            Debug.Assert(false);
            return acc;
        }

        // As in ProcessWithNoGrouping(long[] buf, byte[] res) below except for column type.
        unsafe void ProcessWithNoGrouping(decimal[] buf, sbyte[] res)
        {
            sbyte res2;
            InitAccumulator(out res2);

            _resultColumn.BeginWrite();
            _column.BeginRead();
            // The whole selection counts as one group, the length ResultAccumulator compares
            // against.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            bool filtered = _filterOids != null;
            long filterCount = (filtered ? _filterOids.Count : _range.EndPosition + 1);

            if (filtered)
            {
                byte* pfilter = (filtered ? (byte*)_filterOids.PtrRead : null);
                byte* pvalues = (byte*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count && _cancelled == false; i++)
                {
                    // One decimal per filter entry, addressed by absolute row number.
                    res2 = Accumulate(res2, (decimal*)pvalues + *(long*)(pfilter + i * 8), 1);
                }
            }
            else
            {
                res2 = Accumulate(res2,
                    // offsetting pointer to startGroupValue because accumulation code acts
                    // as there is group value at zero position.
                    (decimal*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }
            // One folded decimal-derived result written at row 0.
            _resultColumn.Write(0, ResultAccumulator(res2));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        // Accumulate filtered or partially selected groups, incoming column
        void ProcessGroup(decimal[] indexBuf, sbyte[] res)
        {
            sbyte res2;
            InitAccumulator(out res2);

            // Accumulate in indexBuf-sized portions to save memory
            for (long cur = 0; cur < _curGroupLen && _cancelled == false;)
            {
                // Reads at most 100000 decimals per chunk into indexBuf.
                int len = (int)Math.Min(_curGroupLen - cur, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + cur - _startGroupValue, indexBuf, len);
                res2 = Accumulate(res2, indexBuf, 0, len);
                cur += len;
            }
            // Stores at the current group slot, then moves the start to the group's end.
            res[_curGroupIndex] = ResultAccumulator(res2);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        // Accumulate filtered or partially selected groups, incoming column
        void ProcessGroups(decimal[] indexBuf, int count, sbyte[] res)
        {
            // Reads every group up to curGroupNum in a single ReadArray call.
            int curGroupNum = findGroupNum(count);
            int len = (int)(_groupBuf[curGroupNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
            long offs = 0;
            
            for (; _curGroupIndex <= curGroupNum && _cancelled == false; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                sbyte curValue;
                InitAccumulator(out curValue);
                // The slice for this group begins at offs and spans _curGroupLen elements.
                curValue = Accumulate(curValue, indexBuf, (int)offs, (int)_curGroupLen);
                offs += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(curValue);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        
        
        //--------------------------------------------------------------------------------------------------------
        // Int64 column
        //

        internal virtual void InitAccumulator(out byte acc)
        {
            // The byte accumulator is seeded with 0 unless a derived operation overrides this.
            acc = 0;
        }

        /// <summary>
        /// Yields the result column's null marker only when nulls are allowed and the null count
        /// equals the group length: a 4-row group with 4 nulls gives the marker, with 3 nulls gives
        /// acc; an empty group counts 0 == 0 and also gives the marker.
        /// </summary>
        internal virtual byte ResultAccumulator(byte acc)
        {
            return ((_allowNull && _curGroupNullsCount == _curGroupLen) ? _resultColumn.NullValue.byteValue : acc);
        }

        // Accumulate groups, existing column
        unsafe void process(ColumnImpl groups, long[] indexBuf, byte[] res)
        {
            // long values with byte results; the walk matches the float version.
            bool filtered = _filterOids != null;
            byte* pfilter = (filtered ? (byte*)_filterOids.PtrRead : null);
            byte* pgroup = (byte*)groups.PtrRead + _rangeGroups.StartPosition * 8;
            byte* pres = (byte*)_resultColumn.PtrRead;
            while (pgroup < (byte*)groups.PtrRead + (_rangeGroups.EndPosition + 1) * 8 && _cancelled == false)
            {
                // Group length from running end offsets, e.g. prev 7 and entry 12 gives 5.
                _curGroupLen = *((long*)pgroup) - _prevGroupValue;
                _curGroupNullsCount = 0;

                byte res2;
                InitAccumulator(out res2);

                if (filtered)
                {
                    for (int i = 0; i < _curGroupLen && _cancelled == false; i++)
                    {
                        res2 = Accumulate(res2, (long*)_column.PtrRead + *(long*)(pfilter + (_prevGroupValue + i) * 8), 1);
                    }
                }
                else
                {
                    // long* arithmetic scales the element offset by 8 bytes.
                    res2 = Accumulate(res2, (long*)_column.PtrRead + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *pres++ = ResultAccumulator(res2);
                // Carry the end forward as the next group's start.
                _prevGroupValue = *((long*)pgroup);
                pgroup += 8;
            }
            // Set once to the range length after the loop ends.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array-form fallback for long values, asserting in debug builds.
        /// </summary>
        internal virtual byte Accumulate(byte acc, long[] values, int offset, int count)
        {
            Debug.Assert(false);
            return acc;
        }

        /// <summary>
        /// Pointer-form fallback for long values, asserting in debug builds.
        /// </summary>
        internal virtual unsafe byte Accumulate(byte acc, long* values, long count)
        {
            Debug.Assert(false);
            return acc;
        }

        // Fill result with single value when no grouping is done. This is the simplest case.
        // It avoids switching between group values, but still considers _filterOids.
        //  - buf is not used. Exists for convenience only.
        //  - the key column does not present.
        //  - without a filter the whole range is processed with a single call of Accumulate().
        unsafe void ProcessWithNoGrouping(long[] buf, byte[] res)
        {
            byte res2;
            InitAccumulator(out res2);

            // The read and write sessions bracket the whole fold and close in reverse order.
            _resultColumn.BeginWrite();
            _column.BeginRead();
            // With a filter the length is the number of selected rows, otherwise the range length.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            bool filtered = _filterOids != null;
            long filterCount = (filtered ? _filterOids.Count : _range.EndPosition + 1);

            if (filtered)
            {
                byte* pfilter = (filtered ? (byte*)_filterOids.PtrRead : null);
                byte* pvalues = (byte*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count && _cancelled == false; i++)
                {
                    // Each selected long is addressed by its absolute row number from the filter.
                    res2 = Accumulate(res2, (long*)pvalues + *(long*)(pfilter + i * 8), 1);
                }
            }
            else
            {
                // Without a filter the whole range is contiguous and accumulated in one call.
                res2 = Accumulate(res2,
                    // offsetting pointer to startGroupValue because accumulation code acts
                    // as there is group value at zero position.
                    (long*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }
            // ResultAccumulator may replace the value with the null marker when every row was
            // null.
            _resultColumn.Write(0, ResultAccumulator(res2));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        // Accumulate filtered or partially selected groups, incoming column
        void ProcessGroup(long[] indexBuf, byte[] res)
        {
            // Expects _curGroupLen for the group at _curGroupIndex to be set on entry.
            byte res2;
            InitAccumulator(out res2);

            // Accumulate in indexBuf-sized portions to save memory
            for (long cur = 0; cur < _curGroupLen && _cancelled == false;)
            {
                // At most 100000 longs per chunk bound the buffer use.
                int len = (int)Math.Min(_curGroupLen - cur, 100000L);
                // Chunk offset is relative to _startGroupValue; cur is the count already consumed.
                _column.ReadArray(_filterOids, _prevGroupValue + cur - _startGroupValue, indexBuf, len);
                res2 = Accumulate(res2, indexBuf, 0, len);
                cur += len;
            }
            // Result slot is the group index, not a running write pointer.
            res[_curGroupIndex] = ResultAccumulator(res2);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        // Accumulate filtered or partially selected groups, incoming column
        void ProcessGroups(long[] indexBuf, int count, byte[] res)
        {
            // The batch ends at the group index returned by findGroupNum(count).
            int curGroupNum = findGroupNum(count);
            
            int len = (int)(_groupBuf[curGroupNum] - _prevGroupValue);
            // One read fills indexBuf from the current start through that group's end.
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
            long offs = 0;
            
            // Groups are sliced out of indexBuf in order; cancellation stops before the next
            // group.
            for (; _curGroupIndex <= curGroupNum && _cancelled == false; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                byte curValue;
                InitAccumulator(out curValue);
                // Accumulates the slice [offs, offs+_curGroupLen) of the buffer.
                curValue = Accumulate(curValue, indexBuf, (int)offs, (int)_curGroupLen);
                offs += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(curValue);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        //--------------------------------------------------------------------------------------------------------
        // Int32 column
        //

        // Accumulate groups, existing column
        unsafe void process(ColumnImpl groups, int[] indexBuf, byte[] res)
        {
            // int values with byte results; the walk matches the float version.
            bool filtered = _filterOids != null;
            byte* pfilter = (filtered ? (byte*)_filterOids.PtrRead : null);
            byte* pgroup = (byte*)groups.PtrRead + _rangeGroups.StartPosition * 8;
            byte* pres = (byte*)_resultColumn.PtrRead;
            while (pgroup < (byte*)groups.PtrRead + (_rangeGroups.EndPosition + 1) * 8 && _cancelled == false)
            {
                // Length is the difference between consecutive running end offsets.
                _curGroupLen = *((long*)pgroup) - _prevGroupValue;
                _curGroupNullsCount = 0;

                byte res2;
                InitAccumulator(out res2);

                if (filtered)
                {
                    for (int i = 0; i < _curGroupLen && _cancelled == false; i++)
                    {
                        // One filtered int element per call, at its absolute row number.
                        res2 = Accumulate(res2, (int*)_column.PtrRead + *(long*)(pfilter + (_prevGroupValue + i) * 8), 1);
                    }
                }
                else
                {
                    // int* arithmetic scales the offset by 4 bytes; one call per contiguous group.
                    res2 = Accumulate(res2, (int*)_column.PtrRead + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *pres++ = ResultAccumulator(res2);
                _prevGroupValue = *((long*)pgroup);
                pgroup += 8;
            }
            // Count becomes the group-range length once the walk finishes.
            _resultColumn.Count = _rangeGroups.Length;
        }

        internal virtual byte Accumulate(byte acc, int[] values, int offset, int count)
        {
            Debug.Assert(false);
            return acc;
        }

        /// <summary>
        /// Pointer-form fallback for int values; debug builds assert here.
        /// </summary>
        internal virtual unsafe byte Accumulate(byte acc, int* values, long count)
        {
            Debug.Assert(false);
            return acc;
        }

        // As in ProcessWithNoGrouping(long[] buf, byte[] res) above except for column type.
        unsafe void ProcessWithNoGrouping(int[] buf, byte[] res)
        {
            byte res2;
            InitAccumulator(out res2);

            _resultColumn.BeginWrite();
            _column.BeginRead();
            // The selection is one group for ResultAccumulator's null test.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            bool filtered = _filterOids != null;
            long filterCount = (filtered ? _filterOids.Count : _range.EndPosition + 1);

            if (filtered)
            {
                byte* pfilter = (filtered ? (byte*)_filterOids.PtrRead : null);
                byte* pvalues = (byte*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count && _cancelled == false; i++)
                {
                    // Filtered ints are accumulated one element at a time.
                    res2 = Accumulate(res2, (int*)pvalues + *(long*)(pfilter + i * 8), 1);
                }
            }
            else
            {
                // The contiguous range is shifted by _startGroupValue, as in the long version.
                res2 = Accumulate(res2,
                    // offsetting pointer to startGroupValue because accumulation code acts
                    // as there is group value at zero position.
                    (int*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }
            _resultColumn.Write(0, ResultAccumulator(res2));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        // Accumulate filtered or partially selected groups, incoming column
        void ProcessGroup(int[] indexBuf, byte[] res)
        {
            byte res2;
            InitAccumulator(out res2);

            // Accumulate in indexBuf-sized portions to save memory
            for (long cur = 0; cur < _curGroupLen && _cancelled == false;)
            {
                // Chunks of up to 100000 ints keep indexBuf bounded.
                int len = (int)Math.Min(_curGroupLen - cur, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + cur - _startGroupValue, indexBuf, len);
                res2 = Accumulate(res2, indexBuf, 0, len);
                cur += len;
            }
            // Write the group result, then advance the start to its end offset.
            res[_curGroupIndex] = ResultAccumulator(res2);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        // Accumulate filtered or partially selected groups, incoming column
        void ProcessGroups(int[] indexBuf, int count, byte[] res)
        {
            // Groups through curGroupNum are handled from a single buffered read.
            int curGroupNum = findGroupNum(count);
            int len = (int)(_groupBuf[curGroupNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
            long offs = 0;
            
            for (; _curGroupIndex <= curGroupNum && _cancelled == false; _curGroupIndex++)
            {
                // Length of the next group inside the buffered span.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                byte curValue;
                InitAccumulator(out curValue);
                // Only this group's slice of indexBuf is accumulated.
                curValue = Accumulate(curValue, indexBuf, (int)offs, (int)_curGroupLen);
                offs += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(curValue);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        //--------------------------------------------------------------------------------------------------------
        // Int16 column
        //

        // Accumulate groups, existing column
        unsafe void process(ColumnImpl groups, short[] indexBuf, byte[] res)
        {
            // short values with byte results; the walk matches the float version.
            bool filtered = _filterOids != null;
            byte* pfilter = (filtered ? (byte*)_filterOids.PtrRead : null);
            byte* pgroup = (byte*)groups.PtrRead + _rangeGroups.StartPosition * 8;
            byte* pres = (byte*)_resultColumn.PtrRead;
            while (pgroup < (byte*)groups.PtrRead + (_rangeGroups.EndPosition + 1) * 8 && _cancelled == false)
            {
                // Group length from the running end offsets.
                _curGroupLen = *((long*)pgroup) - _prevGroupValue;
                _curGroupNullsCount = 0;

                byte res2;
                InitAccumulator(out res2);

                if (filtered)
                {
                    for (int i = 0; i < _curGroupLen && _cancelled == false; i++)
                    {
                        // Each filtered short is read at the row number stored in the filter.
                        res2 = Accumulate(res2, (short*)_column.PtrRead + *(long*)(pfilter + (_prevGroupValue + i) * 8), 1);
                    }
                }
                else
                {
                    // short* arithmetic scales the offset by 2 bytes; whole group in one call.
                    res2 = Accumulate(res2, (short*)_column.PtrRead + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *pres++ = ResultAccumulator(res2);
                _prevGroupValue = *((long*)pgroup);
                pgroup += 8;
            }
            // The result count is fixed to the range length after the loop.
            _resultColumn.Count = _rangeGroups.Length;
        }

        internal virtual byte Accumulate(byte acc, short[] values, int offset, int count)
        {
            Debug.Assert(false);
            return acc;
        }

        /// <summary>
        /// Pointer-form fallback for short values; debug builds assert here.
        /// </summary>
        internal virtual unsafe byte Accumulate(byte acc, short* values, long count)
        {
            Debug.Assert(false);
            return acc;
        }

        // As in ProcessWithNoGrouping(long[] buf, byte[] res) above except for column type.
        unsafe void ProcessWithNoGrouping(short[] buf, byte[] res)
        {
            byte res2;
            InitAccumulator(out res2);

            _resultColumn.BeginWrite();
            _column.BeginRead();
            // Group length for the single fold is the filter count or range length.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            bool filtered = _filterOids != null;
            long filterCount = (filtered ? _filterOids.Count : _range.EndPosition + 1);

            if (filtered)
            {
                byte* pfilter = (filtered ? (byte*)_filterOids.PtrRead : null);
                byte* pvalues = (byte*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count && _cancelled == false; i++)
                {
                    // Filtered shorts are passed one at a time.
                    res2 = Accumulate(res2, (short*)pvalues + *(long*)(pfilter + i * 8), 1);
                }
            }
            else
            {
                // Unfiltered shorts are accumulated over the whole range in one call.
                res2 = Accumulate(res2,
                    // offsetting pointer to startGroupValue because accumulation code acts
                    // as there is group value at zero position.
                    (short*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }
            _resultColumn.Write(0, ResultAccumulator(res2));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        // Accumulate filtered or partially selected groups, incoming column
        void ProcessGroup(short[] indexBuf, byte[] res)
        {
            byte res2;
            InitAccumulator(out res2);

            // Accumulate in indexBuf-sized portions to save memory
            for (long cur = 0; cur < _curGroupLen && _cancelled == false;)
            {
                // Chunks of up to 100000 shorts.
                int len = (int)Math.Min(_curGroupLen - cur, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + cur - _startGroupValue, indexBuf, len);
                res2 = Accumulate(res2, indexBuf, 0, len);
                cur += len;
            }
            // Store the result, then move the start to this group's end.
            res[_curGroupIndex] = ResultAccumulator(res2);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        // Accumulate filtered or partially selected groups, incoming column
        void ProcessGroups(short[] indexBuf, int count, byte[] res)
        {
            // One ReadArray call covers the groups up to curGroupNum.
            int curGroupNum = findGroupNum(count);
            int len = (int)(_groupBuf[curGroupNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
            long offs = 0;
            
            for (; _curGroupIndex <= curGroupNum && _cancelled == false; _curGroupIndex++)
            {
                // Per-group length within the buffered span, with the null count reset.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                byte curValue;
                InitAccumulator(out curValue);
                // offs and _curGroupLen select this group's part of the buffer.
                curValue = Accumulate(curValue, indexBuf, (int)offs, (int)_curGroupLen);
                offs += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(curValue);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        //--------------------------------------------------------------------------------------------------------
        // SByte column
        //

        // Accumulate groups, existing column
        unsafe void process(ColumnImpl groups, sbyte[] indexBuf, byte[] res)
        {
            // sbyte values with byte results; the walk matches the float version.
            bool filtered = _filterOids != null;
            byte* pfilter = (filtered ? (byte*)_filterOids.PtrRead : null);
            byte* pgroup = (byte*)groups.PtrRead + _rangeGroups.StartPosition * 8;
            byte* pres = (byte*)_resultColumn.PtrRead;
            while (pgroup < (byte*)groups.PtrRead + (_rangeGroups.EndPosition + 1) * 8 && _cancelled == false)
            {
                // Group length is the new end minus the previous end.
                _curGroupLen = *((long*)pgroup) - _prevGroupValue;
                _curGroupNullsCount = 0;

                byte res2;
                InitAccumulator(out res2);

                if (filtered)
                {
                    for (int i = 0; i < _curGroupLen && _cancelled == false; i++)
                    {
                        // One filtered sbyte per call, at its absolute row number.
                        res2 = Accumulate(res2, (sbyte*)_column.PtrRead + *(long*)(pfilter + (_prevGroupValue + i) * 8), 1);
                    }
                }
                else
                {
                    // sbyte* arithmetic steps one byte per element; one call per group.
                    res2 = Accumulate(res2, (sbyte*)_column.PtrRead + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *pres++ = ResultAccumulator(res2);
                _prevGroupValue = *((long*)pgroup);
                pgroup += 8;
            }
            // Count set once to the range length.
            _resultColumn.Count = _rangeGroups.Length;
        }

        internal virtual byte Accumulate(byte acc, sbyte[] values, int offset, int count)
        {
            Debug.Assert(false);
            return acc;
        }

        /// <summary>
        /// Pointer-form fallback for sbyte values; debug builds assert here.
        /// </summary>
        internal virtual unsafe byte Accumulate(byte acc, sbyte* values, long count)
        {
            Debug.Assert(false);
            return acc;
        }

        // As in ProcessWithNoGrouping(long[] buf, byte[] res) above except for column type.
        unsafe void ProcessWithNoGrouping(sbyte[] buf, byte[] res)
        {
            byte res2;
            InitAccumulator(out res2);

            _resultColumn.BeginWrite();
            _column.BeginRead();
            // The whole selection is treated as a single group.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            bool filtered = _filterOids != null;
            long filterCount = (filtered ? _filterOids.Count : _range.EndPosition + 1);

            if (filtered)
            {
                byte* pfilter = (filtered ? (byte*)_filterOids.PtrRead : null);
                byte* pvalues = (byte*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count && _cancelled == false; i++)
                {
                    // Filtered sbytes are accumulated individually.
                    res2 = Accumulate(res2, (sbyte*)pvalues + *(long*)(pfilter + i * 8), 1);
                }
            }
            else
            {
                // The contiguous range is passed in one call after the _startGroupValue shift.
                res2 = Accumulate(res2,
                    // offsetting pointer to startGroupValue because accumulation code acts
                    // as there is group value at zero position.
                    (sbyte*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }
            _resultColumn.Write(0, ResultAccumulator(res2));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        // Accumulate filtered or partially selected groups, incoming column
        void ProcessGroup(sbyte[] indexBuf, byte[] res)
        {
            byte res2;
            InitAccumulator(out res2);

            // Accumulate in indexBuf-sized portions to save memory
            for (long cur = 0; cur < _curGroupLen && _cancelled == false;)
            {
                // Chunks of up to 100000 sbytes.
                int len = (int)Math.Min(_curGroupLen - cur, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + cur - _startGroupValue, indexBuf, len);
                res2 = Accumulate(res2, indexBuf, 0, len);
                cur += len;
            }
            // The group result goes to its index; the start moves to the group's end.
            res[_curGroupIndex] = ResultAccumulator(res2);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        // Accumulate filtered or partially selected groups, incoming column
        void ProcessGroups(sbyte[] indexBuf, int count, byte[] res)
        {
            // The last group of this batch comes from findGroupNum(count).
            int curGroupNum = findGroupNum(count);
            int len = (int)(_groupBuf[curGroupNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
            long offs = 0;
            
            for (; _curGroupIndex <= curGroupNum && _cancelled == false; _curGroupIndex++)
            {
                // Next group's length inside the buffered span.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                byte curValue;
                InitAccumulator(out curValue);
                // Accumulates only this group's slice, starting at offs.
                curValue = Accumulate(curValue, indexBuf, (int)offs, (int)_curGroupLen);
                offs += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(curValue);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        //--------------------------------------------------------------------------------------------------------
        // Byte column
        //

        // Accumulate groups, existing column
        unsafe void process(ColumnImpl groups, byte[] indexBuf, byte[] res)
        {
            // byte values with byte results; the walk matches the float version.
            bool filtered = _filterOids != null;
            byte* pfilter = (filtered ? (byte*)_filterOids.PtrRead : null);
            byte* pgroup = (byte*)groups.PtrRead + _rangeGroups.StartPosition * 8;
            byte* pres = (byte*)_resultColumn.PtrRead;
            while (pgroup < (byte*)groups.PtrRead + (_rangeGroups.EndPosition + 1) * 8 && _cancelled == false)
            {
                // Length from consecutive running end offsets.
                _curGroupLen = *((long*)pgroup) - _prevGroupValue;
                _curGroupNullsCount = 0;

                byte res2;
                InitAccumulator(out res2);

                if (filtered)
                {
                    for (int i = 0; i < _curGroupLen && _cancelled == false; i++)
                    {
                        // One filtered byte per call, read at the row number from the filter.
                        res2 = Accumulate(res2, (byte*)_column.PtrRead + *(long*)(pfilter + (_prevGroupValue + i) * 8), 1);
                    }
                }
                else
                {
                    // PtrRead is passed without a cast here, so it already has the byte* type the
                    // pointer overload takes.
                    res2 = Accumulate(res2, _column.PtrRead + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *pres++ = ResultAccumulator(res2);
                _prevGroupValue = *((long*)pgroup);
                pgroup += 8;
            }
            // The range length becomes the result count after the walk.
            _resultColumn.Count = _rangeGroups.Length;
        }

        // derived classes must implement either this one ...
        internal virtual byte Accumulate(byte acc, byte[] values, int offset, int count)
        {
            // Reaching this base body asserts in debug builds and returns acc unchanged.
            Debug.Assert(false);
            return acc;
        }

        // ... or this one.
        internal virtual unsafe byte Accumulate(byte acc, byte* values, long count)
        {
            // Pointer alternative to the array hook above, with the same fallback behaviour.
            Debug.Assert(false);
            return acc;
        }

        // As in ProcessWithNoGrouping(long[] buf, byte[] res) above except for column type.
        unsafe void ProcessWithNoGrouping(byte[] buf, byte[] res)
        {
            byte res2;
            InitAccumulator(out res2);

            _resultColumn.BeginWrite();
            _column.BeginRead();
            // Length for the null test is the filter count or the range length.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            bool filtered = _filterOids != null;
            long filterCount = (filtered ? _filterOids.Count : _range.EndPosition + 1);

            if (filtered)
            {
                byte* pfilter = (filtered ? (byte*)_filterOids.PtrRead : null);
                byte* pvalues = (byte*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count && _cancelled == false; i++)
                {
                    // Byte pointer arithmetic needs no cast: each filter entry is an element
                    // offset.
                    res2 = Accumulate(res2, pvalues + *(long*)(pfilter + i * 8), 1);
                }
            }
            else
            {
                // Whole unfiltered range accumulated in one call after the _startGroupValue shift.
                res2 = Accumulate(res2,
                    // offsetting pointer to startGroupValue because accumulation code acts
                    // as there is group value at zero position.
                    _column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }
            _resultColumn.Write(0, ResultAccumulator(res2));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        // Accumulate filtered or partially selected groups, incoming column
        void ProcessGroup(byte[] indexBuf, byte[] res)
        {
            byte res2;
            InitAccumulator(out res2);

            // Accumulate in indexBuf-sized portions to save memory
            for (long cur = 0; cur < _curGroupLen && _cancelled == false;)
            {
                // Chunks of up to 100000 bytes, continuing the accumulator across chunks.
                int len = (int)Math.Min(_curGroupLen - cur, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + cur - _startGroupValue, indexBuf, len);
                res2 = Accumulate(res2, indexBuf, 0, len);
                cur += len;
            }
            // Store the group result, then advance the start and the group index.
            res[_curGroupIndex] = ResultAccumulator(res2);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
    }
}
