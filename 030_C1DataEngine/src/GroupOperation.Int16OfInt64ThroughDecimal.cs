/*
 * Computes short aggregates over a column whose elements are long, int, short, byte, char, double,
 * float or decimal, with one near-identical set of methods per element type. Groups are given as
 * cumulative end positions: a group's length is its end minus the previous group's end, and that
 * previous end is carried between calls in _prevGroupValue. The pointer-based process and
 * ProcessWithNoGrouping read column memory directly, while ProcessGroup and ProcessGroups copy
 * values into a caller buffer through _column.ReadArray. Every group goes through the same steps:
 * InitAccumulator, one or more Accumulate calls, then ResultAccumulator, which yields the stored
 * short. The base Accumulate overloads return the accumulator unchanged, so the actual aggregation
 * comes from overrides.
 */
using System;

namespace C1.DataEngine
{
    internal partial class GroupOperation : BaseGroupOperation, IColumnNameContainer
    {
        /// <summary>
        /// Walks the long group-boundary entries from _rangeGroups.StartPosition through
        /// EndPosition inclusive and writes one short per group, in order, into the result column's
        /// memory. _prevGroupValue must already hold the end of the group just before the range,
        /// because the first length is computed from it.
        /// </summary>
        private unsafe void process(Column groups, long[] indexBuf, short[] res)
        {
            // When _filterOids is set, its entries at a group's cumulative positions give the
            // element offsets to aggregate, so a group's members need not be contiguous in the
            // value column.
            var isFilter = _filterOids != null;
            long* pfltOid = (long*) (isFilter ? _filterOids.PtrRead : null);
            // EndPosition is inclusive, so the extra sizeof(long) places pEndGr just past the last
            // boundary; StartPosition 2 and EndPosition 4 visit entries 2, 3 and 4, which is three
            // groups.
            long* pEndGr = (long*)(groups.PtrRead + _rangeGroups.EndPosition * sizeof(long) + sizeof(long));
            // Results go straight into the result column's buffer, and pRes advances by one short
            // after each group.
            short* pRes = (short*)_resultColumn.PtrRead;
            short acc;
            long* pVal = (long*)_column.PtrRead;
            for (long* pGr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * sizeof(long)); pGr < pEndGr; pGr++)
            {
                // Boundaries are cumulative ends, so the length is the difference from the
                // previous end: _prevGroupValue 5 and *pGr 9 give positions 5 through 8, length 4.
                // A zero-length group still gets InitAccumulator followed by ResultAccumulator.
                _curGroupLen = *pGr - _prevGroupValue;
                InitAccumulator(out acc);
                if (isFilter)
                {
                    // Each filtered member is fed on its own with count 1, because filtered
                    // positions can lie anywhere in the column.
                    for (long iTmp = 0; iTmp < _curGroupLen; iTmp++)
                    {
                        // The filter entry is used directly as an element offset from the column
                        // start, with no _startGroupValue adjustment.
                        var flt = *(pfltOid + (_prevGroupValue + iTmp));
                        acc = Accumulate(acc, pVal + flt, 1);
                    }
                }
                else
                {
                    // Unfiltered members are contiguous, so the whole group goes to Accumulate in
                    // one call; subtracting _startGroupValue turns the cumulative position into an
                    // element offset from PtrRead.
                    acc = Accumulate(acc, pVal + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
                *pRes++ = ResultAccumulator(acc);
                // Moving the previous end forward after each write makes the next length correct;
                // without it every later group would be measured from the same start.
                _prevGroupValue = *pGr;
            }
            // Count is set once, after the loop, to the number of groups in the range.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The base implementation returns acc unchanged. An override folds values[offset] through
        /// values[offset + count - 1] into acc and returns the new state, which callers pass into
        /// the next call.
        /// </summary>
        internal virtual short Accumulate(short acc, long[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Pointer form of the same step over count consecutive elements starting at values;
        /// filtered callers pass count 1. The base returns acc unchanged.
        /// </summary>
        internal virtual unsafe short Accumulate(short acc, long* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Aggregates the whole column, or only the filtered rows, into a single short stored at
        /// result position 0. BeginRead and BeginWrite surround every pointer access, and EndRead
        /// runs before EndWrite, closing them in reverse order.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(long[] buf, short[] res)
        {
            short acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            // _curGroupLen is set to the column's full element count because the whole input forms
            // one group.
            _curGroupLen = _column.Count;
            var isFilter = _filterOids != null;
            if (isFilter)
            {
                long* pfltOid = (long*)_filterOids.PtrRead;
                long* pVal = (long*)_column.PtrRead;
                // Visits every filter entry and treats each one as the element offset of a single
                // value.
                for (long i = 0; i < _filterOids.Count; i++)
                {
                    var flt = *(pfltOid + i);
                    acc = Accumulate(acc, pVal + flt, 1);
                }
            }
            else
            {
                // Without a filter, the span is _range: Length elements starting at StartPosition,
                // rebased by _startGroupValue.
                acc = Accumulate(acc, (long*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }
            // With no grouping there is exactly one group, so the single result goes at index 0.
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Aggregates the one group at _curGroupIndex by streaming its values through indexBuf in
        /// chunks; _curGroupLen must already hold that group's length. Afterwards _prevGroupValue
        /// becomes the group's end from _groupBuf and _curGroupIndex moves on.
        /// </summary>
        private void ProcessGroup(long[] indexBuf, short[] res)
        {
            short acc;
            InitAccumulator(out acc);
            // One accumulator is kept across all chunks, so a group of any length yields one
            // result; 250000 values are read as chunks of 100000, 100000 and 50000.
            for (long i = 0; i < _curGroupLen; )
            {
                // Chunks are capped at 100000 elements, so indexBuf must hold that many, or the
                // whole group when it is shorter.
                int len = (int)Math.Min(_curGroupLen - i, 100000L);
                // Reads len values starting at the group's position relative to _startGroupValue,
                // advanced by the i values already consumed.
                _column.ReadArray(_filterOids, i + _prevGroupValue - _startGroupValue, indexBuf, len);
                acc = Accumulate(acc, indexBuf, 0, len);
                i += len;
            }
            // The result goes into the caller's res array at the group's index, not into the
            // result column.
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Covers a run of whole groups with a single ReadArray: from _curGroupIndex through the
        /// index findGroupNum returns for count. Each group then aggregates its own slice of
        /// indexBuf.
        /// </summary>
        private void ProcessGroups(long[] indexBuf, int count, short[] res)
        {
            var groupIndex = findGroupNum(count);
            // cnt is the number of values from the current position to the end of the run's last
            // group; _prevGroupValue 10 and _groupBuf[groupIndex] 20 give 10. It must fit in an
            // int and in indexBuf.
            int cnt = (int)(_groupBuf[groupIndex] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cnt);

            // offset marks where the current group's slice starts; with group ends 14 and 20 after
            // position 10, the slices are indexBuf[0..3] and indexBuf[4..9].
            long offset = 0;
            while (_curGroupIndex <= groupIndex)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                short acc;
                // Each group in the run starts from a fresh accumulator. ProcessGroup differs: it
                // carries one accumulator across several chunks of a single group.
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);

                offset += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                // Setting _prevGroupValue to this group's end gives the next group's length on the
                // following pass and leaves the state ready for the next call.
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Same boundary walk as the long overload, but values are read as int elements, so pVal
        /// arithmetic steps by sizeof(int). The groups column is still read as long.
        /// </summary>
        private unsafe void process(Column groups, int[] indexBuf, short[] res)
        {
            var isFilter = _filterOids != null;
            long* pfltOid = (long*) (isFilter ? _filterOids.PtrRead : null);
            // The inclusive EndPosition again needs the extra sizeof(long), because boundaries
            // stay 64-bit whatever the value type.
            long* pEndGr = (long*)(groups.PtrRead + _rangeGroups.EndPosition * sizeof(long) + sizeof(long));
            short* pRes = (short*)_resultColumn.PtrRead;
            short acc;
            int* pVal = (int*)_column.PtrRead;
            for (long* pGr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * sizeof(long)); pGr < pEndGr; pGr++)
            {
                _curGroupLen = *pGr - _prevGroupValue;
                InitAccumulator(out acc);
                if (isFilter)
                {
                    for (long iTmp = 0; iTmp < _curGroupLen; iTmp++)
                    {
                        // Filter entries are long offsets even though the values are int.
                        var flt = *(pfltOid + (_prevGroupValue + iTmp));
                        acc = Accumulate(acc, pVal + flt, 1);
                    }
                }
                else
                {
                    // The contiguous case passes the whole group as one int span, rebased by
                    // _startGroupValue.
                    acc = Accumulate(acc, pVal + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
                *pRes++ = ResultAccumulator(acc);
                // Advancing the previous end here keeps the next group's length correct.
                _prevGroupValue = *pGr;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Base int slice overload; it returns acc unchanged, so an override must fold
        /// values[offset..offset+count-1].
        /// </summary>
        internal virtual short Accumulate(short acc, int[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Base int pointer overload; it returns acc unchanged.
        /// </summary>
        internal virtual unsafe short Accumulate(short acc, int* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation over int elements, with the same Begin/End pairing and the
        /// result at position 0.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(int[] buf, short[] res)
        {
            short acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            var isFilter = _filterOids != null;
            if (isFilter)
            {
                long* pfltOid = (long*)_filterOids.PtrRead;
                int* pVal = (int*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                {
                    var flt = *(pfltOid + i);
                    acc = Accumulate(acc, pVal + flt, 1);
                }
            }
            else
            {
                // The pointer is cast to int* before the offset is added, so StartPosition -
                // _startGroupValue counts int elements, not bytes.
                acc = Accumulate(acc, (int*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Chunked single-group read into an int buffer, with the same 100000 cap and the same
        /// state advance as the long version.
        /// </summary>
        private void ProcessGroup(int[] indexBuf, short[] res)
        {
            short acc;
            InitAccumulator(out acc);
            for (long i = 0; i < _curGroupLen; )
            {
                int len = (int)Math.Min(_curGroupLen - i, 100000L);
                _column.ReadArray(_filterOids, i + _prevGroupValue - _startGroupValue, indexBuf, len);
                acc = Accumulate(acc, indexBuf, 0, len);
                i += len;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Reads several whole groups of int values at once, then aggregates each group's slice
        /// using a running offset.
        /// </summary>
        private void ProcessGroups(int[] indexBuf, int count, short[] res)
        {
            var groupIndex = findGroupNum(count);
            // The difference in cumulative positions is narrowed to int, so the run must stay
            // within int range.
            int cnt = (int)(_groupBuf[groupIndex] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cnt);

            long offset = 0;
            while (_curGroupIndex <= groupIndex)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                short acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);

                offset += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Boundary walk over short values; values and results have the same element size, but they
        /// are still separate buffers.
        /// </summary>
        private unsafe void process(Column groups, short[] indexBuf, short[] res)
        {
            var isFilter = _filterOids != null;
            long* pfltOid = (long*) (isFilter ? _filterOids.PtrRead : null);
            long* pEndGr = (long*)(groups.PtrRead + _rangeGroups.EndPosition * sizeof(long) + sizeof(long));
            short* pRes = (short*)_resultColumn.PtrRead;
            short acc;
            // pVal steps by sizeof(short) per element.
            short* pVal = (short*)_column.PtrRead;
            for (long* pGr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * sizeof(long)); pGr < pEndGr; pGr++)
            {
                _curGroupLen = *pGr - _prevGroupValue;
                InitAccumulator(out acc);
                if (isFilter)
                {
                    for (long iTmp = 0; iTmp < _curGroupLen; iTmp++)
                    {
                        var flt = *(pfltOid + (_prevGroupValue + iTmp));
                        acc = Accumulate(acc, pVal + flt, 1);
                    }
                }
                else
                {
                    // Contiguous group span in short elements, rebased by _startGroupValue.
                    acc = Accumulate(acc, pVal + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
                *pRes++ = ResultAccumulator(acc);
                _prevGroupValue = *pGr;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Base short slice overload returning acc unchanged.
        /// </summary>
        internal virtual short Accumulate(short acc, short[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Base short pointer overload returning acc unchanged.
        /// </summary>
        internal virtual unsafe short Accumulate(short acc, short* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Whole-column aggregation over short values into one short at result index 0.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(short[] buf, short[] res)
        {
            short acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            var isFilter = _filterOids != null;
            if (isFilter)
            {
                long* pfltOid = (long*)_filterOids.PtrRead;
                short* pVal = (short*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                {
                    var flt = *(pfltOid + i);
                    acc = Accumulate(acc, pVal + flt, 1);
                }
            }
            else
            {
                // Offset in short elements after the cast, covering _range.Length values.
                acc = Accumulate(acc, (short*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Streams one short-valued group through indexBuf in chunks of at most 100000, keeping one
        /// accumulator across them.
        /// </summary>
        private void ProcessGroup(short[] indexBuf, short[] res)
        {
            short acc;
            InitAccumulator(out acc);
            for (long i = 0; i < _curGroupLen; )
            {
                int len = (int)Math.Min(_curGroupLen - i, 100000L);
                _column.ReadArray(_filterOids, i + _prevGroupValue - _startGroupValue, indexBuf, len);
                acc = Accumulate(acc, indexBuf, 0, len);
                i += len;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batched read of consecutive short-valued groups; each group gets a fresh accumulator
        /// over its slice.
        /// </summary>
        private void ProcessGroups(short[] indexBuf, int count, short[] res)
        {
            var groupIndex = findGroupNum(count);
            // Counts the values from the current position through the last group's end.
            int cnt = (int)(_groupBuf[groupIndex] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cnt);

            long offset = 0;
            while (_curGroupIndex <= groupIndex)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                short acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);

                offset += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Boundary walk over byte values; since pVal is a byte pointer, each offset is one byte.
        /// </summary>
        private unsafe void process(Column groups, byte[] indexBuf, short[] res)
        {
            var isFilter = _filterOids != null;
            long* pfltOid = (long*) (isFilter ? _filterOids.PtrRead : null);
            long* pEndGr = (long*)(groups.PtrRead + _rangeGroups.EndPosition * sizeof(long) + sizeof(long));
            short* pRes = (short*)_resultColumn.PtrRead;
            short acc;
            // A filter entry flt addresses the byte at PtrRead + flt.
            byte* pVal = (byte*)_column.PtrRead;
            for (long* pGr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * sizeof(long)); pGr < pEndGr; pGr++)
            {
                _curGroupLen = *pGr - _prevGroupValue;
                InitAccumulator(out acc);
                if (isFilter)
                {
                    for (long iTmp = 0; iTmp < _curGroupLen; iTmp++)
                    {
                        var flt = *(pfltOid + (_prevGroupValue + iTmp));
                        acc = Accumulate(acc, pVal + flt, 1);
                    }
                }
                else
                {
                    // The contiguous group is passed as _curGroupLen consecutive bytes.
                    acc = Accumulate(acc, pVal + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
                *pRes++ = ResultAccumulator(acc);
                _prevGroupValue = *pGr;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Base byte slice overload returning acc unchanged.
        /// </summary>
        internal virtual short Accumulate(short acc, byte[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Base byte pointer overload returning acc unchanged.
        /// </summary>
        internal virtual unsafe short Accumulate(short acc, byte* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Whole-column aggregation over byte values; the result is widened to short by
        /// ResultAccumulator, written at index 0.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(byte[] buf, short[] res)
        {
            short acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            var isFilter = _filterOids != null;
            if (isFilter)
            {
                long* pfltOid = (long*)_filterOids.PtrRead;
                byte* pVal = (byte*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                {
                    var flt = *(pfltOid + i);
                    acc = Accumulate(acc, pVal + flt, 1);
                }
            }
            else
            {
                // Byte-sized offset for the range start, rebased by _startGroupValue.
                acc = Accumulate(acc, (byte*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Chunked read of one byte-valued group, limited to 100000 per ReadArray call.
        /// </summary>
        private void ProcessGroup(byte[] indexBuf, short[] res)
        {
            short acc;
            InitAccumulator(out acc);
            for (long i = 0; i < _curGroupLen; )
            {
                int len = (int)Math.Min(_curGroupLen - i, 100000L);
                _column.ReadArray(_filterOids, i + _prevGroupValue - _startGroupValue, indexBuf, len);
                acc = Accumulate(acc, indexBuf, 0, len);
                i += len;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batched read of whole byte-valued groups, sliced by a running offset.
        /// </summary>
        private void ProcessGroups(byte[] indexBuf, int count, short[] res)
        {
            var groupIndex = findGroupNum(count);
            int cnt = (int)(_groupBuf[groupIndex] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cnt);

            long offset = 0;
            while (_curGroupIndex <= groupIndex)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                short acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);

                offset += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Boundary walk over char values, each a 2-byte UTF-16 code unit that Accumulate receives
        /// as-is.
        /// </summary>
        private unsafe void process(Column groups, char[] indexBuf, short[] res)
        {
            var isFilter = _filterOids != null;
            long* pfltOid = (long*) (isFilter ? _filterOids.PtrRead : null);
            long* pEndGr = (long*)(groups.PtrRead + _rangeGroups.EndPosition * sizeof(long) + sizeof(long));
            short* pRes = (short*)_resultColumn.PtrRead;
            short acc;
            // pVal steps by sizeof(char), which is 2 bytes.
            char* pVal = (char*)_column.PtrRead;
            for (long* pGr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * sizeof(long)); pGr < pEndGr; pGr++)
            {
                _curGroupLen = *pGr - _prevGroupValue;
                InitAccumulator(out acc);
                if (isFilter)
                {
                    for (long iTmp = 0; iTmp < _curGroupLen; iTmp++)
                    {
                        var flt = *(pfltOid + (_prevGroupValue + iTmp));
                        acc = Accumulate(acc, pVal + flt, 1);
                    }
                }
                else
                {
                    // The contiguous group is passed as one span of char elements.
                    acc = Accumulate(acc, pVal + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
                *pRes++ = ResultAccumulator(acc);
                _prevGroupValue = *pGr;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Base char slice overload returning acc unchanged.
        /// </summary>
        internal virtual short Accumulate(short acc, char[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Base char pointer overload returning acc unchanged.
        /// </summary>
        internal virtual unsafe short Accumulate(short acc, char* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation over char values, written at index 0 between the Begin and End
        /// calls.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(char[] buf, short[] res)
        {
            short acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            var isFilter = _filterOids != null;
            if (isFilter)
            {
                long* pfltOid = (long*)_filterOids.PtrRead;
                char* pVal = (char*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                {
                    var flt = *(pfltOid + i);
                    acc = Accumulate(acc, pVal + flt, 1);
                }
            }
            else
            {
                // Offset counted in char elements after the cast.
                acc = Accumulate(acc, (char*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Chunked single-group read into a char buffer; _prevGroupValue and _curGroupIndex advance
        /// afterwards.
        /// </summary>
        private void ProcessGroup(char[] indexBuf, short[] res)
        {
            short acc;
            InitAccumulator(out acc);
            for (long i = 0; i < _curGroupLen; )
            {
                int len = (int)Math.Min(_curGroupLen - i, 100000L);
                _column.ReadArray(_filterOids, i + _prevGroupValue - _startGroupValue, indexBuf, len);
                acc = Accumulate(acc, indexBuf, 0, len);
                i += len;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batched read of whole char-valued groups; each one is aggregated from its own slice.
        /// </summary>
        private void ProcessGroups(char[] indexBuf, int count, short[] res)
        {
            var groupIndex = findGroupNum(count);
            int cnt = (int)(_groupBuf[groupIndex] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cnt);

            long offset = 0;
            while (_curGroupIndex <= groupIndex)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                short acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);

                offset += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Boundary walk over double values, 8 bytes each; the short result comes from
        /// ResultAccumulator, not from a direct cast here.
        /// </summary>
        private unsafe void process(Column groups, double[] indexBuf, short[] res)
        {
            var isFilter = _filterOids != null;
            long* pfltOid = (long*) (isFilter ? _filterOids.PtrRead : null);
            long* pEndGr = (long*)(groups.PtrRead + _rangeGroups.EndPosition * sizeof(long) + sizeof(long));
            short* pRes = (short*)_resultColumn.PtrRead;
            short acc;
            double* pVal = (double*)_column.PtrRead;
            for (long* pGr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * sizeof(long)); pGr < pEndGr; pGr++)
            {
                _curGroupLen = *pGr - _prevGroupValue;
                InitAccumulator(out acc);
                if (isFilter)
                {
                    for (long iTmp = 0; iTmp < _curGroupLen; iTmp++)
                    {
                        // A filter entry flt addresses the double at PtrRead + flt *
                        // sizeof(double).
                        var flt = *(pfltOid + (_prevGroupValue + iTmp));
                        acc = Accumulate(acc, pVal + flt, 1);
                    }
                }
                else
                {
                    acc = Accumulate(acc, pVal + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
                *pRes++ = ResultAccumulator(acc);
                _prevGroupValue = *pGr;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Base double slice overload returning acc unchanged.
        /// </summary>
        internal virtual short Accumulate(short acc, double[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Base double pointer overload returning acc unchanged.
        /// </summary>
        internal virtual unsafe short Accumulate(short acc, double* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Whole-column aggregation over double values into a single short at result index 0.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(double[] buf, short[] res)
        {
            short acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            var isFilter = _filterOids != null;
            if (isFilter)
            {
                long* pfltOid = (long*)_filterOids.PtrRead;
                double* pVal = (double*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                {
                    var flt = *(pfltOid + i);
                    acc = Accumulate(acc, pVal + flt, 1);
                }
            }
            else
            {
                // Offset in double elements, covering _range.Length values.
                acc = Accumulate(acc, (double*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Streams one double-valued group through indexBuf in chunks of at most 100000.
        /// </summary>
        private void ProcessGroup(double[] indexBuf, short[] res)
        {
            short acc;
            InitAccumulator(out acc);
            for (long i = 0; i < _curGroupLen; )
            {
                int len = (int)Math.Min(_curGroupLen - i, 100000L);
                _column.ReadArray(_filterOids, i + _prevGroupValue - _startGroupValue, indexBuf, len);
                acc = Accumulate(acc, indexBuf, 0, len);
                i += len;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batched read of consecutive double-valued groups, one fresh accumulator per group.
        /// </summary>
        private void ProcessGroups(double[] indexBuf, int count, short[] res)
        {
            var groupIndex = findGroupNum(count);
            // The run length is the last group's end minus the current position, narrowed to int.
            int cnt = (int)(_groupBuf[groupIndex] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cnt);

            long offset = 0;
            while (_curGroupIndex <= groupIndex)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                short acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);

                offset += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Boundary walk over float values, 4 bytes each, producing one short per group.
        /// </summary>
        private unsafe void process(Column groups, float[] indexBuf, short[] res)
        {
            var isFilter = _filterOids != null;
            long* pfltOid = (long*) (isFilter ? _filterOids.PtrRead : null);
            long* pEndGr = (long*)(groups.PtrRead + _rangeGroups.EndPosition * sizeof(long) + sizeof(long));
            short* pRes = (short*)_resultColumn.PtrRead;
            short acc;
            float* pVal = (float*)_column.PtrRead;
            for (long* pGr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * sizeof(long)); pGr < pEndGr; pGr++)
            {
                _curGroupLen = *pGr - _prevGroupValue;
                InitAccumulator(out acc);
                if (isFilter)
                {
                    for (long iTmp = 0; iTmp < _curGroupLen; iTmp++)
                    {
                        var flt = *(pfltOid + (_prevGroupValue + iTmp));
                        acc = Accumulate(acc, pVal + flt, 1);
                    }
                }
                else
                {
                    // The contiguous float span starts at the group's position relative to
                    // _startGroupValue.
                    acc = Accumulate(acc, pVal + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
                *pRes++ = ResultAccumulator(acc);
                _prevGroupValue = *pGr;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Base float slice overload returning acc unchanged.
        /// </summary>
        internal virtual short Accumulate(short acc, float[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Base float pointer overload returning acc unchanged.
        /// </summary>
        internal virtual unsafe short Accumulate(short acc, float* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Whole-column aggregation over float values, stored at result index 0.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(float[] buf, short[] res)
        {
            short acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            var isFilter = _filterOids != null;
            if (isFilter)
            {
                long* pfltOid = (long*)_filterOids.PtrRead;
                float* pVal = (float*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                {
                    var flt = *(pfltOid + i);
                    acc = Accumulate(acc, pVal + flt, 1);
                }
            }
            else
            {
                // Offset counted in float elements after the cast.
                acc = Accumulate(acc, (float*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Chunked single-group read into a float buffer, with one accumulator across all chunks.
        /// </summary>
        private void ProcessGroup(float[] indexBuf, short[] res)
        {
            short acc;
            InitAccumulator(out acc);
            for (long i = 0; i < _curGroupLen; )
            {
                int len = (int)Math.Min(_curGroupLen - i, 100000L);
                _column.ReadArray(_filterOids, i + _prevGroupValue - _startGroupValue, indexBuf, len);
                acc = Accumulate(acc, indexBuf, 0, len);
                i += len;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batched read of whole float-valued groups into indexBuf, then per-group slices.
        /// </summary>
        private void ProcessGroups(float[] indexBuf, int count, short[] res)
        {
            var groupIndex = findGroupNum(count);
            int cnt = (int)(_groupBuf[groupIndex] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cnt);

            long offset = 0;
            while (_curGroupIndex <= groupIndex)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                short acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);

                offset += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Boundary walk over decimal values; each decimal takes 16 bytes, so every pVal step
        /// advances 16 bytes.
        /// </summary>
        private unsafe void process(Column groups, decimal[] indexBuf, short[] res)
        {
            var isFilter = _filterOids != null;
            long* pfltOid = (long*) (isFilter ? _filterOids.PtrRead : null);
            long* pEndGr = (long*)(groups.PtrRead + _rangeGroups.EndPosition * sizeof(long) + sizeof(long));
            short* pRes = (short*)_resultColumn.PtrRead;
            short acc;
            // Filtered and unfiltered offsets are both counted in decimal elements through this
            // pointer.
            decimal* pVal = (decimal*)_column.PtrRead;
            for (long* pGr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * sizeof(long)); pGr < pEndGr; pGr++)
            {
                _curGroupLen = *pGr - _prevGroupValue;
                InitAccumulator(out acc);
                if (isFilter)
                {
                    for (long iTmp = 0; iTmp < _curGroupLen; iTmp++)
                    {
                        var flt = *(pfltOid + (_prevGroupValue + iTmp));
                        acc = Accumulate(acc, pVal + flt, 1);
                    }
                }
                else
                {
                    acc = Accumulate(acc, pVal + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
                *pRes++ = ResultAccumulator(acc);
                _prevGroupValue = *pGr;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Base decimal slice overload returning acc unchanged.
        /// </summary>
        internal virtual short Accumulate(short acc, decimal[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// Base decimal pointer overload returning acc unchanged.
        /// </summary>
        internal virtual unsafe short Accumulate(short acc, decimal* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Whole-column aggregation over decimal values into one short at result index 0.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(decimal[] buf, short[] res)
        {
            short acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            var isFilter = _filterOids != null;
            if (isFilter)
            {
                long* pfltOid = (long*)_filterOids.PtrRead;
                decimal* pVal = (decimal*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                {
                    var flt = *(pfltOid + i);
                    acc = Accumulate(acc, pVal + flt, 1);
                }
            }
            else
            {
                // Offset in decimal elements, covering _range.Length values.
                acc = Accumulate(acc, (decimal*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Streams one decimal-valued group through indexBuf in chunks, then advances
        /// _prevGroupValue and _curGroupIndex.
        /// </summary>
        private void ProcessGroup(decimal[] indexBuf, short[] res)
        {
            short acc;
            InitAccumulator(out acc);
            for (long i = 0; i < _curGroupLen; )
            {
                // The 100000 cap also bounds each ReadArray into the decimal buffer, so indexBuf
                // needs at most that many elements.
                int len = (int)Math.Min(_curGroupLen - i, 100000L);
                _column.ReadArray(_filterOids, i + _prevGroupValue - _startGroupValue, indexBuf, len);
                acc = Accumulate(acc, indexBuf, 0, len);
                i += len;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
    }
}
