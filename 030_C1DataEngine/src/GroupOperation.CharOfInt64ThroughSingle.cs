/*
 * Type-specialised overloads fold column values into one result per group, here mostly a char,
 * with one decimal-to-byte variant at the top. Each overload calls the virtual hooks
 * InitAccumulator, Accumulate and ResultAccumulator. ProcessWithNoGrouping folds every selected
 * row into a single value written at row 0. ProcessGroup and ProcessGroups copy values through
 * Column.ReadArray into a caller buffer and step through _groupBuf. The process overloads walk a
 * groups column through raw pointers. Shared state ties them together: _prevGroupValue is the end
 * of the last group consumed, and _curGroupIndex and _curGroupLen are the group being built, with
 * positions rebased by _startGroupValue.
 */
using System;

namespace C1.DataEngine
{
    partial class GroupOperation
    {
        /// <summary>
        /// For decimal input, folds every selected row into one byte accumulator and writes it as
        /// row 0 of the result column. With a filter, each long in _filterOids is used directly as
        /// a row index into the column. Without one, the rows from _range.StartPosition for
        /// _range.Length rows are folded, shifted back by _startGroupValue. Example: StartPosition
        /// 120, _startGroupValue 100, Length 30 folds mapped elements 20 through 49.
        /// </summary>
        unsafe void ProcessWithNoGrouping(decimal[] buf, byte[] a)
        {
            byte acc;
            InitAccumulator(out acc);
            // Both columns are opened before any pointer is taken from them. The End calls at the
            // bottom close them in reverse order.
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            // _curGroupLen gets the whole column's count, even when a filter or a range limits
            // which rows are folded.
            _curGroupLen = _column.Count;
            if (_filterOids != null)
            {
                long number = _filterOids.Count;
                long* pfo = (long*)_filterOids.PtrRead;
                decimal* pd = (decimal*)_column.PtrRead;
                // Filtered rows need not be adjacent, so each one gets its own Accumulate call
                // with a count of 1.
                for (long i = 0; i < number; ++i)
                    acc = Accumulate(acc, &pd[pfo[i]], 1);
            }
            else
            {
                long startPos = _range.StartPosition;
                long length = _range.Length;
                // Arithmetic on a decimal pointer moves 16 bytes per step, so startPos -
                // _startGroupValue counts elements, not bytes.
                decimal* pd = (decimal*)_column.PtrRead + startPos - _startGroupValue;
                // An unfiltered range is contiguous, so a single call folds all of it.
                acc = Accumulate(acc, pd, length);
            }
            // Index 0 is the only row this method writes; the result column holds one aggregate.
            _resultColumn.Write(0, ResultAccumulator(acc));
            // The End calls are reached only when accumulation returns without throwing.
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Folds one group of _curGroupLen values, starting at _prevGroupValue, from decimal data
        /// into a byte. Values are copied into indexBuf in chunks, so indexBuf must hold at least
        /// min(_curGroupLen, 100000) elements. The caller must set _curGroupLen first; this method
        /// only reads it.
        /// </summary>
        unsafe void ProcessGroup(decimal[] indexBuf, byte[] res)
        {
            byte acc;
            InitAccumulator(out acc);
            long start = 0;
            long count = 0;
            // A zero-length group skips the loop, and its result is ResultAccumulator applied to
            // the initial accumulator.
            while (start < _curGroupLen)
            {
                // Example: _curGroupLen 250000 gives chunks of 100000, 100000 and 50000. Because
                // count never exceeds 100000, the int casts below stay in range.
                count = Math.Min(_curGroupLen - start, 100000L);
                // The source position is the group start plus the chunk offset, rebased by
                // _startGroupValue. _filterOids goes to ReadArray together with that position.
                _column.ReadArray(_filterOids, _prevGroupValue + start - _startGroupValue, indexBuf, (int)count);
                // Each chunk overwrites indexBuf from index 0, so accumulation always starts at
                // offset 0.
                acc = Accumulate(acc, indexBuf, 0, (int)count);
                start += count;
            }
            // The result must be stored before the two updates below, because it uses the current
            // _curGroupIndex.
            res[_curGroupIndex] = ResultAccumulator(acc);
            // This group's end in _groupBuf becomes the next group's start, and the index moves on
            // to that group.
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Handles a run of consecutive groups, from _curGroupIndex through the index findGroupNum
        /// returns, with a single ReadArray call for all their values. The incoming count is used
        /// only as findGroupNum's argument. It is then replaced by the number of values up to the
        /// end of group res_count.
        /// </summary>
        void ProcessGroups(decimal[] indexBuf, int count, byte[] res)
        {
            int res_count = (int)findGroupNum(count);
            // Example: _prevGroupValue 10 and _groupBuf[res_count] 20 give count 10. Ten values
            // are read, starting at relative position 10 - _startGroupValue.
            count = (int)(_groupBuf[res_count] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, count);
            long start = 0;
            // Each iteration takes its group from indexBuf at the running offset start. Continuing
            // the example with _groupBuf[_curGroupIndex] = 14: lengths 4 and 6 at offsets 0 and 4.
            // The loop leaves _curGroupIndex at res_count + 1 and _prevGroupValue at
            // _groupBuf[res_count].
            while (_curGroupIndex <= res_count)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                byte acc;
                // Each group gets a fresh accumulator, so no total carries over from one group to
                // the next.
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)start, (int)_curGroupLen);
                start += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// The base starting value for char results is '\x0'. Being virtual, a derived class can
        /// replace it.
        /// </summary>
        internal virtual void InitAccumulator(out char acc)
        {
            acc = '\x0';
        }

        /// <summary>
        /// The base version returns the accumulator unchanged as the group's final char.
        /// </summary>
        internal virtual char ResultAccumulator(char acc)
        {
            return acc;
        }

        /// <summary>
        /// For long values with char results, walks the groups column from
        /// _rangeGroups.StartPosition through EndPosition inclusive. Each entry is the exclusive
        /// end position of a group. One char per group is written in order through a pointer into
        /// the result column, and Count is set afterwards. The column memory is read directly
        /// rather than through ReadArray. No BeginRead or BeginWrite calls are made here, unlike
        /// ProcessWithNoGrouping.
        /// </summary>
        unsafe void process(Column groups, long[] indexBuf, char[] res)
        {
            bool isFiltered = _filterOids != null;
            // The pointer stays null when there is no filter. It is dereferenced only inside the
            // isFiltered branch.
            long* pFilteredOids = isFiltered ? (long*)_filterOids.PtrRead : null;
            // Adding 1 makes the bound exclusive, so the entry at EndPosition is processed.
            // Example: Start 2 and End 4 visit entries 2, 3 and 4 and write three results.
            long* pGroupsEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            char* pRes = (char*)_resultColumn.PtrRead;
            char acc;
            long* pValues = (long*)_column.PtrRead;
            for (long* pGroups = (long*)groups.PtrRead + _rangeGroups.StartPosition; pGroups < pGroupsEnd; pGroups += 1)
            {
                // Example: _prevGroupValue 0 and group entries 3, 7, 12 give lengths 3, 4 and 5.
                _curGroupLen = pGroups[0] - _prevGroupValue;
                InitAccumulator(out acc);
                if (isFiltered)
                {
                    // The oid is looked up at absolute position _prevGroupValue + j, with no
                    // _startGroupValue subtraction. It is then used directly as an element index
                    // into the column.
                    for (int j = 0; j < _curGroupLen; j += 1)
                        acc = Accumulate(acc, &pValues[pFilteredOids[_prevGroupValue + j]], 1);
                }
                else
                {
                    // Unfiltered groups are contiguous, so the slice starts at the group start
                    // rebased by _startGroupValue.
                    long* pVal = pValues + _prevGroupValue - _startGroupValue;
                    acc = Accumulate(acc, pVal, _curGroupLen);
                }
                *pRes++ = ResultAccumulator(acc);
                // Must follow the result write, because the next iteration measures its length
                // from this end.
                _prevGroupValue = pGroups[0];
            }
            // The column's count is set only after all results have been written through pRes.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The base version ignores the values and returns acc. Without overrides of these hooks,
        /// every result from the array-based paths is the starting '\x0'.
        /// </summary>
        internal virtual char Accumulate(char acc, long[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// The pointer form serves the process and ProcessWithNoGrouping paths. The array form
        /// serves ProcessGroup and ProcessGroups, which work from a filled buffer.
        /// </summary>
        internal virtual unsafe char Accumulate(char acc, long* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// The long-input, char-result version of the single-aggregate fold. It has the same flow
        /// as the decimal one, but arithmetic on a long pointer moves 8 bytes per step.
        /// </summary>
        unsafe void ProcessWithNoGrouping(long[] buf, char[] a)
        {
            char acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            if (_filterOids != null)
            {
                long number = _filterOids.Count;
                long* pfo = (long*)_filterOids.PtrRead;
                // With a filter, pd is indexed by each oid as is, with no rebasing.
                long* pd = (long*)_column.PtrRead;
                for (long i = 0; i < number; ++i)
                    acc = Accumulate(acc, &pd[pfo[i]], 1);
            }
            else
            {
                long startPos = _range.StartPosition;
                long length = _range.Length;
                // Example: StartPosition 5 and _startGroupValue 5 start at element 0 of the mapped
                // data.
                long* pd = (long*)_column.PtrRead + startPos - _startGroupValue;
                acc = Accumulate(acc, pd, length);
            }
            // The single char result lands at row 0.
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// The long-buffer version of the chunked single-group fold. indexBuf must be a long[]
        /// large enough for one chunk.
        /// </summary>
        unsafe void ProcessGroup(long[] indexBuf, char[] res)
        {
            char acc;
            InitAccumulator(out acc);
            long start = 0;
            long count = 0;
            while (start < _curGroupLen)
            {
                // Caps each read at 100000 values, so a group longer than that takes several
                // ReadArray calls.
                count = Math.Min(_curGroupLen - start, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + start - _startGroupValue, indexBuf, (int)count);
                acc = Accumulate(acc, indexBuf, 0, (int)count);
                start += count;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// The long-buffer version of the multi-group read. All groups through res_count must fit
        /// in indexBuf, because they are read in one call.
        /// </summary>
        void ProcessGroups(long[] indexBuf, int count, char[] res)
        {
            // Everything from _curGroupIndex through this index is finished before returning.
            int res_count = (int)findGroupNum(count);
            count = (int)(_groupBuf[res_count] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, count);
            long start = 0;
            while (_curGroupIndex <= res_count)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                char acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)start, (int)_curGroupLen);
                start += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// For int values, group boundaries and filter oids are still longs; only the value pointer
        /// is int.
        /// </summary>
        unsafe void process(Column groups, int[] indexBuf, char[] res)
        {
            bool isFiltered = _filterOids != null;
            long* pFilteredOids = isFiltered ? (long*)_filterOids.PtrRead : null;
            long* pGroupsEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            char* pRes = (char*)_resultColumn.PtrRead;
            char acc;
            // An int pointer moves 4 bytes per element.
            int* pValues = (int*)_column.PtrRead;
            for (long* pGroups = (long*)groups.PtrRead + _rangeGroups.StartPosition; pGroups < pGroupsEnd; pGroups += 1)
            {
                _curGroupLen = pGroups[0] - _prevGroupValue;
                InitAccumulator(out acc);
                if (isFiltered)
                {
                    for (int j = 0; j < _curGroupLen; j += 1)
                        acc = Accumulate(acc, &pValues[pFilteredOids[_prevGroupValue + j]], 1);
                }
                else
                {
                    // Example: _prevGroupValue 50 and _startGroupValue 40 point 10 elements, or 40
                    // bytes, into the data.
                    int* pVal = pValues + _prevGroupValue - _startGroupValue;
                    acc = Accumulate(acc, pVal, _curGroupLen);
                }
                *pRes++ = ResultAccumulator(acc);
                _prevGroupValue = pGroups[0];
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The array hook for int values; the base version returns acc without reading values.
        /// </summary>
        internal virtual char Accumulate(char acc, int[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// The pointer hook for int values, used by both the process and the no-grouping paths.
        /// </summary>
        internal virtual unsafe char Accumulate(char acc, int* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// The int-input version of the single-aggregate fold into row 0 of the result column.
        /// </summary>
        unsafe void ProcessWithNoGrouping(int[] buf, char[] a)
        {
            char acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            if (_filterOids != null)
            {
                long number = _filterOids.Count;
                long* pfo = (long*)_filterOids.PtrRead;
                // The filtered path indexes int elements by raw oid.
                int* pd = (int*)_column.PtrRead;
                for (long i = 0; i < number; ++i)
                    acc = Accumulate(acc, &pd[pfo[i]], 1);
            }
            else
            {
                long startPos = _range.StartPosition;
                long length = _range.Length;
                // The range start is rebased by _startGroupValue in int elements.
                int* pd = (int*)_column.PtrRead + startPos - _startGroupValue;
                acc = Accumulate(acc, pd, length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// The int-buffer version of ProcessGroup; it advances _prevGroupValue and _curGroupIndex
        /// once per call.
        /// </summary>
        unsafe void ProcessGroup(int[] indexBuf, char[] res)
        {
            char acc;
            InitAccumulator(out acc);
            long start = 0;
            long count = 0;
            while (start < _curGroupLen)
            {
                // Example: a group of 100000 values is read in exactly one chunk.
                count = Math.Min(_curGroupLen - start, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + start - _startGroupValue, indexBuf, (int)count);
                acc = Accumulate(acc, indexBuf, 0, (int)count);
                start += count;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// The int-buffer version of ProcessGroups. Groups are sliced out of one shared read by
        /// running offset.
        /// </summary>
        void ProcessGroups(int[] indexBuf, int count, char[] res)
        {
            int res_count = (int)findGroupNum(count);
            // The length covers from the current start to the end of the last group in the run.
            count = (int)(_groupBuf[res_count] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, count);
            long start = 0;
            while (_curGroupIndex <= res_count)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                char acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)start, (int)_curGroupLen);
                start += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// For short values, only the value pointer type differs from the long and int versions.
        /// </summary>
        unsafe void process(Column groups, short[] indexBuf, char[] res)
        {
            bool isFiltered = _filterOids != null;
            long* pFilteredOids = isFiltered ? (long*)_filterOids.PtrRead : null;
            long* pGroupsEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            char* pRes = (char*)_resultColumn.PtrRead;
            char acc;
            // A short pointer moves 2 bytes per element.
            short* pValues = (short*)_column.PtrRead;
            for (long* pGroups = (long*)groups.PtrRead + _rangeGroups.StartPosition; pGroups < pGroupsEnd; pGroups += 1)
            {
                _curGroupLen = pGroups[0] - _prevGroupValue;
                InitAccumulator(out acc);
                if (isFiltered)
                {
                    for (int j = 0; j < _curGroupLen; j += 1)
                        acc = Accumulate(acc, &pValues[pFilteredOids[_prevGroupValue + j]], 1);
                }
                else
                {
                    // Example: rebased offset 10 lands 20 bytes into the data.
                    short* pVal = pValues + _prevGroupValue - _startGroupValue;
                    acc = Accumulate(acc, pVal, _curGroupLen);
                }
                *pRes++ = ResultAccumulator(acc);
                _prevGroupValue = pGroups[0];
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The array hook for short values; the base version leaves acc unchanged.
        /// </summary>
        internal virtual char Accumulate(char acc, short[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// The pointer hook for short values; count is a long, so a contiguous slice is passed in
        /// one call.
        /// </summary>
        internal virtual unsafe char Accumulate(char acc, short* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// The short-input single-aggregate fold. The filter, when present, takes priority over
        /// _range.
        /// </summary>
        unsafe void ProcessWithNoGrouping(short[] buf, char[] a)
        {
            char acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            if (_filterOids != null)
            {
                long number = _filterOids.Count;
                long* pfo = (long*)_filterOids.PtrRead;
                short* pd = (short*)_column.PtrRead;
                for (long i = 0; i < number; ++i)
                    acc = Accumulate(acc, &pd[pfo[i]], 1);
            }
            else
            {
                long startPos = _range.StartPosition;
                long length = _range.Length;
                // The start of _range is rebased by _startGroupValue in short elements.
                short* pd = (short*)_column.PtrRead + startPos - _startGroupValue;
                acc = Accumulate(acc, pd, length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// The short-buffer version of the chunked single-group fold.
        /// </summary>
        unsafe void ProcessGroup(short[] indexBuf, char[] res)
        {
            char acc;
            InitAccumulator(out acc);
            long start = 0;
            long count = 0;
            while (start < _curGroupLen)
            {
                // The last chunk takes whatever remains, which is less than or equal to 100000.
                count = Math.Min(_curGroupLen - start, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + start - _startGroupValue, indexBuf, (int)count);
                acc = Accumulate(acc, indexBuf, 0, (int)count);
                start += count;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// The short-buffer version of the multi-group read and fold.
        /// </summary>
        void ProcessGroups(short[] indexBuf, int count, char[] res)
        {
            // Groups from _curGroupIndex through this index are all handled in one pass.
            int res_count = (int)findGroupNum(count);
            count = (int)(_groupBuf[res_count] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, count);
            long start = 0;
            while (_curGroupIndex <= res_count)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                char acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)start, (int)_curGroupLen);
                start += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// For byte values, the data pointer is used without a cast.
        /// </summary>
        unsafe void process(Column groups, byte[] indexBuf, char[] res)
        {
            bool isFiltered = _filterOids != null;
            long* pFilteredOids = isFiltered ? (long*)_filterOids.PtrRead : null;
            long* pGroupsEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            char* pRes = (char*)_resultColumn.PtrRead;
            char acc;
            // PtrRead is already a byte pointer here, so element offsets equal byte offsets.
            byte* pValues = _column.PtrRead;
            for (long* pGroups = (long*)groups.PtrRead + _rangeGroups.StartPosition; pGroups < pGroupsEnd; pGroups += 1)
            {
                _curGroupLen = pGroups[0] - _prevGroupValue;
                InitAccumulator(out acc);
                if (isFiltered)
                {
                    for (int j = 0; j < _curGroupLen; j += 1)
                        acc = Accumulate(acc, &pValues[pFilteredOids[_prevGroupValue + j]], 1);
                }
                else
                {
                    // Example: rebased offset 10 lands exactly 10 bytes into the data.
                    byte* pVal = pValues + _prevGroupValue - _startGroupValue;
                    acc = Accumulate(acc, pVal, _curGroupLen);
                }
                *pRes++ = ResultAccumulator(acc);
                _prevGroupValue = pGroups[0];
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The array hook for byte values; the base version returns acc.
        /// </summary>
        internal virtual char Accumulate(char acc, byte[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// The pointer hook for byte values.
        /// </summary>
        internal virtual unsafe char Accumulate(char acc, byte* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// The byte-input single-aggregate fold into a char at row 0.
        /// </summary>
        unsafe void ProcessWithNoGrouping(byte[] buf, char[] a)
        {
            char acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            if (_filterOids != null)
            {
                long number = _filterOids.Count;
                long* pfo = (long*)_filterOids.PtrRead;
                // No cast is needed, because the raw byte pointer is the element pointer.
                byte* pd = _column.PtrRead;
                for (long i = 0; i < number; ++i)
                    acc = Accumulate(acc, &pd[pfo[i]], 1);
            }
            else
            {
                long startPos = _range.StartPosition;
                long length = _range.Length;
                // The range start is rebased in bytes, which here equal elements.
                byte* pd = _column.PtrRead + startPos - _startGroupValue;
                acc = Accumulate(acc, pd, length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// The byte-buffer version of ProcessGroup.
        /// </summary>
        unsafe void ProcessGroup(byte[] indexBuf, char[] res)
        {
            char acc;
            InitAccumulator(out acc);
            long start = 0;
            long count = 0;
            while (start < _curGroupLen)
            {
                // Up to 100000 bytes are read per chunk.
                count = Math.Min(_curGroupLen - start, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + start - _startGroupValue, indexBuf, (int)count);
                acc = Accumulate(acc, indexBuf, 0, (int)count);
                start += count;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// The byte-buffer version of ProcessGroups.
        /// </summary>
        void ProcessGroups(byte[] indexBuf, int count, char[] res)
        {
            int res_count = (int)findGroupNum(count);
            count = (int)(_groupBuf[res_count] - _prevGroupValue);
            // A single read covers every group in the run.
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, count);
            long start = 0;
            while (_curGroupIndex <= res_count)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                char acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)start, (int)_curGroupLen);
                start += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// For char values, the values have the same element type as the results.
        /// </summary>
        unsafe void process(Column groups, char[] indexBuf, char[] res)
        {
            bool isFiltered = _filterOids != null;
            long* pFilteredOids = isFiltered ? (long*)_filterOids.PtrRead : null;
            long* pGroupsEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            char* pRes = (char*)_resultColumn.PtrRead;
            char acc;
            // A char pointer moves 2 bytes per element.
            char* pValues = (char*)_column.PtrRead;
            for (long* pGroups = (long*)groups.PtrRead + _rangeGroups.StartPosition; pGroups < pGroupsEnd; pGroups += 1)
            {
                _curGroupLen = pGroups[0] - _prevGroupValue;
                InitAccumulator(out acc);
                if (isFiltered)
                {
                    for (int j = 0; j < _curGroupLen; j += 1)
                        acc = Accumulate(acc, &pValues[pFilteredOids[_prevGroupValue + j]], 1);
                }
                else
                {
                    // The group's contiguous chars start at the rebased group position.
                    char* pVal = pValues + _prevGroupValue - _startGroupValue;
                    acc = Accumulate(acc, pVal, _curGroupLen);
                }
                *pRes++ = ResultAccumulator(acc);
                _prevGroupValue = pGroups[0];
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The array hook for char values; the base version returns acc unchanged.
        /// </summary>
        internal virtual char Accumulate(char acc, char[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// The pointer hook for char values.
        /// </summary>
        internal virtual unsafe char Accumulate(char acc, char* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// The char-input single-aggregate fold into row 0.
        /// </summary>
        unsafe void ProcessWithNoGrouping(char[] buf, char[] a)
        {
            char acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            if (_filterOids != null)
            {
                long number = _filterOids.Count;
                long* pfo = (long*)_filterOids.PtrRead;
                char* pd = (char*)_column.PtrRead;
                for (long i = 0; i < number; ++i)
                    acc = Accumulate(acc, &pd[pfo[i]], 1);
            }
            else
            {
                long startPos = _range.StartPosition;
                long length = _range.Length;
                // The range start is rebased by _startGroupValue in char elements.
                char* pd = (char*)_column.PtrRead + startPos - _startGroupValue;
                acc = Accumulate(acc, pd, length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// The char-buffer version of the chunked single-group fold.
        /// </summary>
        unsafe void ProcessGroup(char[] indexBuf, char[] res)
        {
            char acc;
            InitAccumulator(out acc);
            long start = 0;
            long count = 0;
            while (start < _curGroupLen)
            {
                count = Math.Min(_curGroupLen - start, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + start - _startGroupValue, indexBuf, (int)count);
                acc = Accumulate(acc, indexBuf, 0, (int)count);
                start += count;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// The char-buffer version of the multi-group read.
        /// </summary>
        void ProcessGroups(char[] indexBuf, int count, char[] res)
        {
            int res_count = (int)findGroupNum(count);
            count = (int)(_groupBuf[res_count] - _prevGroupValue);
            // Reading starts at _prevGroupValue rebased, which is the first value of the group at
            // _curGroupIndex.
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, count);
            long start = 0;
            while (_curGroupIndex <= res_count)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                char acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)start, (int)_curGroupLen);
                start += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// For double values with char results, the walk over the groups column is the same as in
        /// the other process overloads.
        /// </summary>
        unsafe void process(Column groups, double[] indexBuf, char[] res)
        {
            bool isFiltered = _filterOids != null;
            long* pFilteredOids = isFiltered ? (long*)_filterOids.PtrRead : null;
            long* pGroupsEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            char* pRes = (char*)_resultColumn.PtrRead;
            char acc;
            // A double pointer moves 8 bytes per element.
            double* pValues = (double*)_column.PtrRead;
            for (long* pGroups = (long*)groups.PtrRead + _rangeGroups.StartPosition; pGroups < pGroupsEnd; pGroups += 1)
            {
                _curGroupLen = pGroups[0] - _prevGroupValue;
                InitAccumulator(out acc);
                if (isFiltered)
                {
                    for (int j = 0; j < _curGroupLen; j += 1)
                        acc = Accumulate(acc, &pValues[pFilteredOids[_prevGroupValue + j]], 1);
                }
                else
                {
                    // Example: rebased offset 5 addresses byte 40 of the data.
                    double* pVal = pValues + _prevGroupValue - _startGroupValue;
                    acc = Accumulate(acc, pVal, _curGroupLen);
                }
                *pRes++ = ResultAccumulator(acc);
                _prevGroupValue = pGroups[0];
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The array hook for double values; the base version returns acc.
        /// </summary>
        internal virtual char Accumulate(char acc, double[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// The pointer hook for double values.
        /// </summary>
        internal virtual unsafe char Accumulate(char acc, double* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// The double-input single-aggregate fold into row 0.
        /// </summary>
        unsafe void ProcessWithNoGrouping(double[] buf, char[] a)
        {
            char acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            if (_filterOids != null)
            {
                long number = _filterOids.Count;
                long* pfo = (long*)_filterOids.PtrRead;
                double* pd = (double*)_column.PtrRead;
                for (long i = 0; i < number; ++i)
                    acc = Accumulate(acc, &pd[pfo[i]], 1);
            }
            else
            {
                long startPos = _range.StartPosition;
                long length = _range.Length;
                // The range start is rebased in 8-byte double elements.
                double* pd = (double*)_column.PtrRead + startPos - _startGroupValue;
                acc = Accumulate(acc, pd, length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// The double-buffer version of ProcessGroup.
        /// </summary>
        unsafe void ProcessGroup(double[] indexBuf, char[] res)
        {
            char acc;
            InitAccumulator(out acc);
            long start = 0;
            long count = 0;
            while (start < _curGroupLen)
            {
                count = Math.Min(_curGroupLen - start, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + start - _startGroupValue, indexBuf, (int)count);
                acc = Accumulate(acc, indexBuf, 0, (int)count);
                start += count;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// The double-buffer version of ProcessGroups.
        /// </summary>
        void ProcessGroups(double[] indexBuf, int count, char[] res)
        {
            int res_count = (int)findGroupNum(count);
            count = (int)(_groupBuf[res_count] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, count);
            long start = 0;
            while (_curGroupIndex <= res_count)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                char acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)start, (int)_curGroupLen);
                start += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// For float values, this last process overload walks the groups the same way.
        /// </summary>
        unsafe void process(Column groups, float[] indexBuf, char[] res)
        {
            bool isFiltered = _filterOids != null;
            long* pFilteredOids = isFiltered ? (long*)_filterOids.PtrRead : null;
            long* pGroupsEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            char* pRes = (char*)_resultColumn.PtrRead;
            char acc;
            // A float pointer moves 4 bytes per element.
            float* pValues = (float*)_column.PtrRead;
            for (long* pGroups = (long*)groups.PtrRead + _rangeGroups.StartPosition; pGroups < pGroupsEnd; pGroups += 1)
            {
                _curGroupLen = pGroups[0] - _prevGroupValue;
                InitAccumulator(out acc);
                if (isFiltered)
                {
                    for (int j = 0; j < _curGroupLen; j += 1)
                        acc = Accumulate(acc, &pValues[pFilteredOids[_prevGroupValue + j]], 1);
                }
                else
                {
                    // Example: rebased offset 5 addresses byte 20 of the data.
                    float* pVal = pValues + _prevGroupValue - _startGroupValue;
                    acc = Accumulate(acc, pVal, _curGroupLen);
                }
                *pRes++ = ResultAccumulator(acc);
                _prevGroupValue = pGroups[0];
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The array hook for float values; the base version returns acc.
        /// </summary>
        internal virtual char Accumulate(char acc, float[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// The pointer hook for float values.
        /// </summary>
        internal virtual unsafe char Accumulate(char acc, float* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// The float-input single-aggregate fold into row 0 of the result column.
        /// </summary>
        unsafe void ProcessWithNoGrouping(float[] buf, char[] a)
        {
            char acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            if (_filterOids != null)
            {
                long number = _filterOids.Count;
                long* pfo = (long*)_filterOids.PtrRead;
                float* pd = (float*)_column.PtrRead;
                for (long i = 0; i < number; ++i)
                    acc = Accumulate(acc, &pd[pfo[i]], 1);
            }
            else
            {
                long startPos = _range.StartPosition;
                long length = _range.Length;
                // The range start is rebased in 4-byte float elements.
                float* pd = (float*)_column.PtrRead + startPos - _startGroupValue;
                acc = Accumulate(acc, pd, length);
            }
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// The float-buffer version of ProcessGroup; the caller must set _curGroupLen before each
        /// call.
        /// </summary>
        unsafe void ProcessGroup(float[] indexBuf, char[] res)
        {
            char acc;
            InitAccumulator(out acc);
            long start = 0;
            long count = 0;
            while (start < _curGroupLen)
            {
                count = Math.Min(_curGroupLen - start, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + start - _startGroupValue, indexBuf, (int)count);
                acc = Accumulate(acc, indexBuf, 0, (int)count);
                start += count;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// The float-buffer version of ProcessGroups.
        /// </summary>
        void ProcessGroups(float[] indexBuf, int count, char[] res)
        {
            int res_count = (int)findGroupNum(count);
            count = (int)(_groupBuf[res_count] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, count);
            long start = 0;
            while (_curGroupIndex <= res_count)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                char acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)start, (int)_curGroupLen);
                // Advancing start by each group's length keeps the next group's slice right after
                // this one.
                start += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

    }
}
