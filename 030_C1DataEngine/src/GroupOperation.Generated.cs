/*
 * Computes one aggregate per group of rows, or a single aggregate over a whole range, from a
 * column stored as a flat array of one element type, repeating the same routines for long, int,
 * short, byte, char, double, float and decimal values. Each group is given by its end position, in
 * _groupBuf or in a groups column, and spans from _prevGroupValue up to that end. Each routine
 * moves _prevGroupValue forward, and ProcessGroup and ProcessGroups also advance _curGroupIndex,
 * so a later call resumes where the last one stopped. Every routine calls InitAccumulator, then
 * Accumulate one or more times, then ResultAccumulator, and stores that output in the result array
 * or result column. When _filterOids is set, rows are found through it rather than read
 * contiguously, and the Accumulate overloads shown return the accumulator unchanged unless a
 * derived operation overrides them.
 */
using System;

namespace C1.DataEngine
{
    internal partial class GroupOperation : BaseGroupOperation, IColumnNameContainer
    {
        /// <summary>
        /// Aggregates the single group at _curGroupIndex, whose rows start at _prevGroupValue and
        /// whose length must already be in _curGroupLen, since this method does not compute it.
        /// Rows are read through ReadArray in chunks, and the one accumulator runs across all
        /// chunks, so the result matches a single pass over the group.
        /// </summary>
        void ProcessGroup(long[] indexBuf, long[] res)
        {
            long acc;
            InitAccumulator(out acc);
            for (long i = 0; i < _curGroupLen;)
            {
                // Example: a _curGroupLen of 250000 gives chunks of 100000, 100000 and 50000, so
                // indexBuf needs room for min(_curGroupLen, 100000) values.
                int cnt = (int)Math.Min(_curGroupLen - i, 100000L);
                // The start is advanced by the rows already done (i) and made relative to
                // _startGroupValue, and _filterOids is passed along as is, null included.
                _column.ReadArray(_filterOids, _prevGroupValue + i - _startGroupValue, indexBuf, cnt);
                acc = Accumulate(acc, indexBuf, 0, cnt);
                i += cnt;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            // The group's end becomes the next group's start and the index moves on, leaving the
            // state that the next ProcessGroup or ProcessGroups call starts from.
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Aggregates consecutive groups from _curGroupIndex through the index returned by
        /// findGroupNum(count), using one ReadArray for all their rows instead of one read per
        /// group. indexBuf must therefore hold every row from _prevGroupValue to the end of group
        /// maxGrpNum, a count that is cast to int.
        /// </summary>
        void ProcessGroups(long[] indexBuf, int count, long[] res)
        {
            int maxGrpNum = findGroupNum(count);
            // Example: _prevGroupValue 100, _curGroupIndex 3, _groupBuf[3] 130, _groupBuf[4] 150
            // and maxGrpNum 4 give allRowCnt 50, so group 3 uses buffer offsets 0 to 29 and group
            // 4 uses offsets 30 to 49.
            int allRowCnt = (int)(_groupBuf[maxGrpNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, allRowCnt);
            long offset = 0;
            for (; _curGroupIndex <= maxGrpNum; )
            {
                // Unlike ProcessGroup, this loop computes each length from _groupBuf itself, and
                // _curGroupLen is left holding the last group's length.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                long acc;
                InitAccumulator(out acc);
                // offset is the running total of group lengths already used, so each group gets
                // exactly its own slice of the buffer. Offset and length are cast to int for the
                // array overload.
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Aggregates every group whose end position lies in groups from _rangeGroups.StartPosition
        /// through EndPosition, using raw pointers into the column, filter, groups and result
        /// storage instead of copied arrays. Results are written from the start of _resultColumn,
        /// so result 0 belongs to the group at StartPosition.
        /// </summary>
        unsafe void process(Column groups, int[] indexBuf, long[] res)
        {
            bool hasfilter = _filterOids != null;
            long* pFilterBuf = hasfilter ? (long*)_filterOids.PtrRead : null;
            // The end pointer is one past EndPosition because the range is inclusive. For example,
            // StartPosition 5 and EndPosition 7 walk the ends at 5, 6 and 7 and produce three
            // results.
            long* ptrGroup2 = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            long* ptrRes = (long*)_resultColumn.PtrRead;
            // The column's storage is read as ints, so adding k to this pointer moves k rows, or
            // 4k bytes.
            int* pIndexBuf = (int*)_column.PtrRead;
            long refV;
            long* ptrGroup1 = (long*)groups.PtrRead + _rangeGroups.StartPosition;
            for (; ptrGroup1 < ptrGroup2; ptrGroup1++)
            {
                // On entry _prevGroupValue must hold the first row of the first group in the
                // range. Each pass turns the distance to the current end into that group's length.
                _curGroupLen = *ptrGroup1 - _prevGroupValue;
                InitAccumulator(out refV);
                if (hasfilter)
                {
                    // With a filter, positions from _prevGroupValue onward index the filter
                    // buffer, and each entry found there is used directly as a row offset into the
                    // column, without subtracting _startGroupValue. Each row is therefore
                    // accumulated on its own with a count of 1.
                    for (int i = 0; i < _curGroupLen; i++)
                    {
                        refV = Accumulate(refV, pIndexBuf + pFilterBuf[_prevGroupValue + i], 1);
                    }
                }
                else
                {
                    // Without a filter the group's rows are contiguous, so a single Accumulate
                    // covers the whole group, starting at _prevGroupValue minus _startGroupValue.
                    refV = Accumulate(refV, pIndexBuf + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *ptrRes++ = ResultAccumulator(refV);
                // Carrying each end forward as the next start links the groups together, and it
                // leaves _prevGroupValue at the last end in the range for any following call.
                _prevGroupValue = *ptrGroup1;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        
        /// <summary>
        /// Default array accumulator. Callers pass the slice values[offset] to values[offset +
        /// count - 1], and returning acc unchanged makes every group's result the InitAccumulator
        /// value passed through ResultAccumulator.
        /// </summary>
        internal virtual long Accumulate(long acc, int[] values, int offset, int count){ return acc;}

        /// <summary>
        /// Pointer form of the default, used by process and ProcessWithNoGrouping. count is a long
        /// because contiguous groups and ranges are passed whole rather than in chunks, and
        /// filtered rows are passed with a count of 1.
        /// </summary>
        internal virtual unsafe long Accumulate(long acc, int* values, long count) { return acc; }

        /// <summary>
        /// Computes one aggregate over the whole selection and writes it at position 0 of
        /// _resultColumn. The write and read sections are opened before any pointer is taken and
        /// closed in reverse order once the result is written.
        /// </summary>
        unsafe void ProcessWithNoGrouping(int[] buf, long[] a)
        {
            long acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            bool hasfilter = _filterOids != null;
            if (hasfilter)
            {
                long* pFilterBuf = (long*)_filterOids.PtrRead;
                int* pIndexBuf = (int*)_column.PtrRead;
                // With a filter, _range is ignored: every filter entry is a row offset into the
                // column and is accumulated alone, so _filterOids.Count rows are visited.
                for (long i = 0; i < _filterOids.Count; i++)
                {
                    acc = Accumulate(acc, pIndexBuf + pFilterBuf[i], 1);
                }
            }
            else
            {
                // Without a filter, the _range.Length rows from _range.StartPosition are
                // contiguous, and subtracting _startGroupValue turns the start into an element
                // offset. For example, a StartPosition of 1000 with _startGroupValue 800 starts at
                // element 200.
                acc = Accumulate(acc, (int*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }
        /// <summary>
        /// When _curGroupLen is 0 or negative the loop does not run, and the stored result is
        /// ResultAccumulator applied to the initial accumulator, yet _prevGroupValue and
        /// _curGroupIndex still advance.
        /// </summary>
        void ProcessGroup(int[] indexBuf, long[] res)
        {
            long acc;
            InitAccumulator(out acc);
            for (long i = 0; i < _curGroupLen;)
            {
                // Inside the loop _curGroupLen - i is positive and Math.Min caps it at 100000, so
                // the value always fits in an int.
                int cnt = (int)Math.Min(_curGroupLen - i, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + i - _startGroupValue, indexBuf, cnt);
                acc = Accumulate(acc, indexBuf, 0, cnt);
                i += cnt;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        void ProcessGroups(int[] indexBuf, int count, long[] res)
        {
            int maxGrpNum = findGroupNum(count);
            int allRowCnt = (int)(_groupBuf[maxGrpNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, allRowCnt);
            long offset = 0;
            // The loop advances _curGroupIndex and also bounds itself by it. When it starts at or
            // below maxGrpNum, it leaves _curGroupIndex at maxGrpNum + 1 and _prevGroupValue at
            // that group's end.
            for (; _curGroupIndex <= maxGrpNum; )
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                long acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Group walk for short values. With a filter, a group of n rows costs n virtual Accumulate
        /// calls, while an unfiltered group costs one.
        /// </summary>
        unsafe void process(Column groups, short[] indexBuf, long[] res)
        {
            bool hasfilter = _filterOids != null;
            long* pFilterBuf = hasfilter ? (long*)_filterOids.PtrRead : null;
            long* ptrGroup2 = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            long* ptrRes = (long*)_resultColumn.PtrRead;
            // Adding k to this pointer moves k shorts, or 2k bytes, so every position stays a row
            // count rather than a byte offset.
            short* pIndexBuf = (short*)_column.PtrRead;
            long refV;
            long* ptrGroup1 = (long*)groups.PtrRead + _rangeGroups.StartPosition;
            for (; ptrGroup1 < ptrGroup2; ptrGroup1++)
            {
                _curGroupLen = *ptrGroup1 - _prevGroupValue;
                InitAccumulator(out refV);
                if (hasfilter)
                {
                    for (int i = 0; i < _curGroupLen; i++)
                    {
                        refV = Accumulate(refV, pIndexBuf + pFilterBuf[_prevGroupValue + i], 1);
                    }
                }
                else
                {
                    refV = Accumulate(refV, pIndexBuf + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *ptrRes++ = ResultAccumulator(refV);
                _prevGroupValue = *ptrGroup1;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        
        /// <summary>
        /// Overriding one of these two forms does not change the other, so an aggregation that runs
        /// on both the array and the pointer paths has to override both.
        /// </summary>
        internal virtual long Accumulate(long acc, short[] values, int offset, int count){ return acc;}

        internal virtual unsafe long Accumulate(long acc, short* values, long count) { return acc; }

        /// <summary>
        /// The whole selection goes into one accumulator, so an empty filter or a zero-length range
        /// writes ResultAccumulator of the initial accumulator at position 0.
        /// </summary>
        unsafe void ProcessWithNoGrouping(short[] buf, long[] a)
        {
            long acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            bool hasfilter = _filterOids != null;
            if (hasfilter)
            {
                long* pFilterBuf = (long*)_filterOids.PtrRead;
                short* pIndexBuf = (short*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                {
                    acc = Accumulate(acc, pIndexBuf + pFilterBuf[i], 1);
                }
            }
            else
            {
                acc = Accumulate(acc, (short*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }
        /// <summary>
        /// The accumulator stays a long even though each value is 16 bits, so chunk totals are
        /// combined in a long.
        /// </summary>
        void ProcessGroup(short[] indexBuf, long[] res)
        {
            long acc;
            InitAccumulator(out acc);
            for (long i = 0; i < _curGroupLen;)
            {
                int cnt = (int)Math.Min(_curGroupLen - i, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + i - _startGroupValue, indexBuf, cnt);
                acc = Accumulate(acc, indexBuf, 0, cnt);
                i += cnt;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        void ProcessGroups(short[] indexBuf, int count, long[] res)
        {
            // allRowCnt is computed from _groupBuf and _prevGroupValue before the loop changes
            // either, so the one read covers exactly the groups the loop then walks.
            int maxGrpNum = findGroupNum(count);
            int allRowCnt = (int)(_groupBuf[maxGrpNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, allRowCnt);
            long offset = 0;
            for (; _curGroupIndex <= maxGrpNum; )
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                long acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Group walk for byte values. Apart from the element type it follows the same steps as the
        /// other process overloads, including setting _resultColumn.Count at the end.
        /// </summary>
        unsafe void process(Column groups, byte[] indexBuf, long[] res)
        {
            bool hasfilter = _filterOids != null;
            long* pFilterBuf = hasfilter ? (long*)_filterOids.PtrRead : null;
            long* ptrGroup2 = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            long* ptrRes = (long*)_resultColumn.PtrRead;
            // PtrRead is already a byte pointer, so no cast is needed here and row offsets are the
            // same as byte offsets.
            byte* pIndexBuf = _column.PtrRead;
            long refV;
            long* ptrGroup1 = (long*)groups.PtrRead + _rangeGroups.StartPosition;
            for (; ptrGroup1 < ptrGroup2; ptrGroup1++)
            {
                _curGroupLen = *ptrGroup1 - _prevGroupValue;
                InitAccumulator(out refV);
                if (hasfilter)
                {
                    for (int i = 0; i < _curGroupLen; i++)
                    {
                        refV = Accumulate(refV, pIndexBuf + pFilterBuf[_prevGroupValue + i], 1);
                    }
                }
                else
                {
                    refV = Accumulate(refV, pIndexBuf + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *ptrRes++ = ResultAccumulator(refV);
                _prevGroupValue = *ptrGroup1;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        
        internal virtual long Accumulate(long acc, byte[] values, int offset, int count){ return acc;}

        internal virtual unsafe long Accumulate(long acc, byte* values, long count) { return acc; }

        unsafe void ProcessWithNoGrouping(byte[] buf, long[] a)
        {
            long acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            bool hasfilter = _filterOids != null;
            if (hasfilter)
            {
                long* pFilterBuf = (long*)_filterOids.PtrRead;
                byte* pIndexBuf = _column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                {
                    acc = Accumulate(acc, pIndexBuf + pFilterBuf[i], 1);
                }
            }
            else
            {
                // The uncast byte pointer here means the range start minus _startGroupValue is a
                // byte offset as well as a row offset.
                acc = Accumulate(acc, _column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }
        void ProcessGroup(byte[] indexBuf, long[] res)
        {
            long acc;
            InitAccumulator(out acc);
            for (long i = 0; i < _curGroupLen;)
            {
                int cnt = (int)Math.Min(_curGroupLen - i, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + i - _startGroupValue, indexBuf, cnt);
                acc = Accumulate(acc, indexBuf, 0, cnt);
                i += cnt;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        void ProcessGroups(byte[] indexBuf, int count, long[] res)
        {
            int maxGrpNum = findGroupNum(count);
            int allRowCnt = (int)(_groupBuf[maxGrpNum] - _prevGroupValue);
            // In the byte form, indexBuf must hold allRowCnt bytes for the combined read.
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, allRowCnt);
            long offset = 0;
            for (; _curGroupIndex <= maxGrpNum; )
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                long acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Group walk for char values, where char is a 16-bit unsigned type, so the column's
        /// storage is read two bytes per row.
        /// </summary>
        unsafe void process(Column groups, char[] indexBuf, long[] res)
        {
            bool hasfilter = _filterOids != null;
            long* pFilterBuf = hasfilter ? (long*)_filterOids.PtrRead : null;
            long* ptrGroup2 = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            long* ptrRes = (long*)_resultColumn.PtrRead;
            char* pIndexBuf = (char*)_column.PtrRead;
            long refV;
            long* ptrGroup1 = (long*)groups.PtrRead + _rangeGroups.StartPosition;
            for (; ptrGroup1 < ptrGroup2; ptrGroup1++)
            {
                _curGroupLen = *ptrGroup1 - _prevGroupValue;
                InitAccumulator(out refV);
                if (hasfilter)
                {
                    for (int i = 0; i < _curGroupLen; i++)
                    {
                        refV = Accumulate(refV, pIndexBuf + pFilterBuf[_prevGroupValue + i], 1);
                    }
                }
                else
                {
                    refV = Accumulate(refV, pIndexBuf + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *ptrRes++ = ResultAccumulator(refV);
                _prevGroupValue = *ptrGroup1;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        
        /// <summary>
        /// The array form receives a slice of indexBuf filled by ReadArray, while the pointer form
        /// below reads the column's storage in place.
        /// </summary>
        internal virtual long Accumulate(long acc, char[] values, int offset, int count){ return acc;}

        internal virtual unsafe long Accumulate(long acc, char* values, long count) { return acc; }

        unsafe void ProcessWithNoGrouping(char[] buf, long[] a)
        {
            long acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            bool hasfilter = _filterOids != null;
            if (hasfilter)
            {
                long* pFilterBuf = (long*)_filterOids.PtrRead;
                char* pIndexBuf = (char*)_column.PtrRead;
                // The counter is a long to match _filterOids.Count, and every filter entry up to
                // that count is visited.
                for (long i = 0; i < _filterOids.Count; i++)
                {
                    acc = Accumulate(acc, pIndexBuf + pFilterBuf[i], 1);
                }
            }
            else
            {
                acc = Accumulate(acc, (char*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }
        /// <summary>
        /// indexBuf is refilled on every chunk, so values from an earlier chunk are already
        /// overwritten when the next chunk is accumulated.
        /// </summary>
        void ProcessGroup(char[] indexBuf, long[] res)
        {
            long acc;
            InitAccumulator(out acc);
            for (long i = 0; i < _curGroupLen;)
            {
                int cnt = (int)Math.Min(_curGroupLen - i, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + i - _startGroupValue, indexBuf, cnt);
                acc = Accumulate(acc, indexBuf, 0, cnt);
                i += cnt;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        void ProcessGroups(char[] indexBuf, int count, long[] res)
        {
            int maxGrpNum = findGroupNum(count);
            int allRowCnt = (int)(_groupBuf[maxGrpNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, allRowCnt);
            long offset = 0;
            for (; _curGroupIndex <= maxGrpNum; )
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                long acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Group walk for double values. Results are still written as longs through a long pointer
        /// into _resultColumn, so ResultAccumulator determines how a double aggregate becomes a
        /// long.
        /// </summary>
        unsafe void process(Column groups, double[] indexBuf, long[] res)
        {
            bool hasfilter = _filterOids != null;
            long* pFilterBuf = hasfilter ? (long*)_filterOids.PtrRead : null;
            long* ptrGroup2 = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            long* ptrRes = (long*)_resultColumn.PtrRead;
            // Each row is eight bytes, so adding k to this pointer moves 8k bytes.
            double* pIndexBuf = (double*)_column.PtrRead;
            long refV;
            long* ptrGroup1 = (long*)groups.PtrRead + _rangeGroups.StartPosition;
            for (; ptrGroup1 < ptrGroup2; ptrGroup1++)
            {
                _curGroupLen = *ptrGroup1 - _prevGroupValue;
                InitAccumulator(out refV);
                if (hasfilter)
                {
                    for (int i = 0; i < _curGroupLen; i++)
                    {
                        refV = Accumulate(refV, pIndexBuf + pFilterBuf[_prevGroupValue + i], 1);
                    }
                }
                else
                {
                    refV = Accumulate(refV, pIndexBuf + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *ptrRes++ = ResultAccumulator(refV);
                _prevGroupValue = *ptrGroup1;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        
        /// <summary>
        /// The accumulator is a long even for double values, so any override must fold each double
        /// into a long.
        /// </summary>
        internal virtual long Accumulate(long acc, double[] values, int offset, int count){ return acc;}

        internal virtual unsafe long Accumulate(long acc, double* values, long count) { return acc; }

        unsafe void ProcessWithNoGrouping(double[] buf, long[] a)
        {
            long acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            bool hasfilter = _filterOids != null;
            if (hasfilter)
            {
                long* pFilterBuf = (long*)_filterOids.PtrRead;
                double* pIndexBuf = (double*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                {
                    acc = Accumulate(acc, pIndexBuf + pFilterBuf[i], 1);
                }
            }
            else
            {
                // The pointer is cast to double* before the offset is added, so the offset counts
                // doubles, not bytes.
                acc = Accumulate(acc, (double*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }
        void ProcessGroup(double[] indexBuf, long[] res)
        {
            long acc;
            InitAccumulator(out acc);
            for (long i = 0; i < _curGroupLen;)
            {
                // With up to 100000 doubles per chunk, indexBuf needs up to 800000 bytes of
                // element storage for long groups.
                int cnt = (int)Math.Min(_curGroupLen - i, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + i - _startGroupValue, indexBuf, cnt);
                acc = Accumulate(acc, indexBuf, 0, cnt);
                i += cnt;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        void ProcessGroups(double[] indexBuf, int count, long[] res)
        {
            int maxGrpNum = findGroupNum(count);
            int allRowCnt = (int)(_groupBuf[maxGrpNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, allRowCnt);
            long offset = 0;
            for (; _curGroupIndex <= maxGrpNum; )
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                long acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Group walk for float values, following the same steps as the other element types with
        /// four-byte rows.
        /// </summary>
        unsafe void process(Column groups, float[] indexBuf, long[] res)
        {
            bool hasfilter = _filterOids != null;
            long* pFilterBuf = hasfilter ? (long*)_filterOids.PtrRead : null;
            long* ptrGroup2 = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            long* ptrRes = (long*)_resultColumn.PtrRead;
            float* pIndexBuf = (float*)_column.PtrRead;
            long refV;
            long* ptrGroup1 = (long*)groups.PtrRead + _rangeGroups.StartPosition;
            for (; ptrGroup1 < ptrGroup2; ptrGroup1++)
            {
                _curGroupLen = *ptrGroup1 - _prevGroupValue;
                InitAccumulator(out refV);
                if (hasfilter)
                {
                    for (int i = 0; i < _curGroupLen; i++)
                    {
                        // _prevGroupValue + i is a long index into the filter buffer, with i
                        // counting only within the current group, and the long entry found there
                        // picks the float row.
                        refV = Accumulate(refV, pIndexBuf + pFilterBuf[_prevGroupValue + i], 1);
                    }
                }
                else
                {
                    refV = Accumulate(refV, pIndexBuf + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *ptrRes++ = ResultAccumulator(refV);
                _prevGroupValue = *ptrGroup1;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        
        internal virtual long Accumulate(long acc, float[] values, int offset, int count){ return acc;}

        internal virtual unsafe long Accumulate(long acc, float* values, long count) { return acc; }

        unsafe void ProcessWithNoGrouping(float[] buf, long[] a)
        {
            long acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            bool hasfilter = _filterOids != null;
            if (hasfilter)
            {
                long* pFilterBuf = (long*)_filterOids.PtrRead;
                float* pIndexBuf = (float*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                {
                    acc = Accumulate(acc, pIndexBuf + pFilterBuf[i], 1);
                }
            }
            else
            {
                // Casting to float* before adding the offset makes the offset count floats rather
                // than bytes.
                acc = Accumulate(acc, (float*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }
        void ProcessGroup(float[] indexBuf, long[] res)
        {
            long acc;
            InitAccumulator(out acc);
            for (long i = 0; i < _curGroupLen;)
            {
                int cnt = (int)Math.Min(_curGroupLen - i, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + i - _startGroupValue, indexBuf, cnt);
                acc = Accumulate(acc, indexBuf, 0, cnt);
                i += cnt;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        void ProcessGroups(float[] indexBuf, int count, long[] res)
        {
            int maxGrpNum = findGroupNum(count);
            int allRowCnt = (int)(_groupBuf[maxGrpNum] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, allRowCnt);
            long offset = 0;
            for (; _curGroupIndex <= maxGrpNum; )
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                long acc;
                InitAccumulator(out acc);
                // A group of length zero passes a count of 0 at the current offset and leaves
                // offset unchanged, so the next group starts at the same buffer position.
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Group walk for decimal values. Each decimal takes 16 bytes, so every row step in
        /// pIndexBuf moves 16 bytes.
        /// </summary>
        unsafe void process(Column groups, decimal[] indexBuf, long[] res)
        {
            bool hasfilter = _filterOids != null;
            long* pFilterBuf = hasfilter ? (long*)_filterOids.PtrRead : null;
            long* ptrGroup2 = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            long* ptrRes = (long*)_resultColumn.PtrRead;
            decimal* pIndexBuf = (decimal*)_column.PtrRead;
            long refV;
            long* ptrGroup1 = (long*)groups.PtrRead + _rangeGroups.StartPosition;
            for (; ptrGroup1 < ptrGroup2; ptrGroup1++)
            {
                _curGroupLen = *ptrGroup1 - _prevGroupValue;
                InitAccumulator(out refV);
                if (hasfilter)
                {
                    for (int i = 0; i < _curGroupLen; i++)
                    {
                        // The filtered path makes one Accumulate call per row even for 16-byte
                        // decimals, so the cost grows with the group's row count rather than its
                        // byte size.
                        refV = Accumulate(refV, pIndexBuf + pFilterBuf[_prevGroupValue + i], 1);
                    }
                }
                else
                {
                    refV = Accumulate(refV, pIndexBuf + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *ptrRes++ = ResultAccumulator(refV);
                _prevGroupValue = *ptrGroup1;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        
        internal virtual long Accumulate(long acc, decimal[] values, int offset, int count){ return acc;}

        internal virtual unsafe long Accumulate(long acc, decimal* values, long count) { return acc; }

        unsafe void ProcessWithNoGrouping(decimal[] buf, long[] a)
        {
            long acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            bool hasfilter = _filterOids != null;
            if (hasfilter)
            {
                long* pFilterBuf = (long*)_filterOids.PtrRead;
                decimal* pIndexBuf = (decimal*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                {
                    acc = Accumulate(acc, pIndexBuf + pFilterBuf[i], 1);
                }
            }
            else
            {
                // As in the other element types, the cast comes before the offset, so
                // _range.StartPosition minus _startGroupValue counts decimals.
                acc = Accumulate(acc, (decimal*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }
        void ProcessGroup(decimal[] indexBuf, long[] res)
        {
            long acc;
            InitAccumulator(out acc);
            for (long i = 0; i < _curGroupLen;)
            {
                // Chunks of up to 100000 decimals mean indexBuf may need up to 1600000 bytes of
                // element storage.
                int cnt = (int)Math.Min(_curGroupLen - i, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + i - _startGroupValue, indexBuf, cnt);
                acc = Accumulate(acc, indexBuf, 0, cnt);
                i += cnt;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        void ProcessGroups(decimal[] indexBuf, int count, long[] res)
        {
            int maxGrpNum = findGroupNum(count);
            int allRowCnt = (int)(_groupBuf[maxGrpNum] - _prevGroupValue);
            // The combined read needs indexBuf to hold allRowCnt decimals, 16 bytes each.
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, allRowCnt);
            long offset = 0;
            for (; _curGroupIndex <= maxGrpNum; )
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                long acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        
        /// <summary>
        /// The int accumulator starts at 0 and is used by the int-result path below.
        /// </summary>
        internal virtual void InitAccumulator(out int acc){ acc = 0; }

        /// <summary>
        /// Identity: the int accumulator is stored as the group's result unchanged.
        /// </summary>
        internal virtual int ResultAccumulator(int acc){ return acc; }

        /// <summary>
        /// Group walk with an int accumulator over long values. Group ends and filter entries are
        /// still longs, but results are written as ints, four bytes each, into _resultColumn.
        /// </summary>
        unsafe void process(Column groups, long[] indexBuf, int[] res)
        {
            bool hasfilter = _filterOids != null;
            long* pFilterBuf = hasfilter ? (long*)_filterOids.PtrRead : null;
            long* ptrGroup2 = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            int* ptrRes = (int*)_resultColumn.PtrRead;
            long* pIndexBuf = (long*)_column.PtrRead;
            int refV;
            long* ptrGroup1 = (long*)groups.PtrRead + _rangeGroups.StartPosition;
            for (; ptrGroup1 < ptrGroup2; ptrGroup1++)
            {
                _curGroupLen = *ptrGroup1 - _prevGroupValue;
                InitAccumulator(out refV);
                if (hasfilter)
                {
                    for (int i = 0; i < _curGroupLen; i++)
                    {
                        refV = Accumulate(refV, pIndexBuf + pFilterBuf[_prevGroupValue + i], 1);
                    }
                }
                else
                {
                    // Long rows are eight bytes each, while ptrRes steps four bytes per result, so
                    // the two pointers move at different byte rates.
                    refV = Accumulate(refV, pIndexBuf + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *ptrRes++ = ResultAccumulator(refV);
                _prevGroupValue = *ptrGroup1;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        
        /// <summary>
        /// With the defaults above, both forms return acc unchanged, so without overrides every
        /// group's int result is 0.
        /// </summary>
        internal virtual int Accumulate(int acc, long[] values, int offset, int count){ return acc;}

        internal virtual unsafe int Accumulate(int acc, long* values, long count) { return acc; }

}
}
