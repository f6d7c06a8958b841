/*
 * Folds the values of a column into one byte result per group. It handles long, int, short, byte,
 * char, double, float and decimal source columns, and one decimal routine produces short results.
 * Groups are given as ascending cumulative end offsets, either in a Column or in _groupBuf; each
 * group runs from the current _prevGroupValue up to its end offset, and _prevGroupValue then moves
 * to that end so the next call continues from there. The process methods walk raw pointers over a
 * range of group offsets, ProcessGroup and ProcessGroups copy rows into a managed buffer through
 * _column.ReadArray, and ProcessWithNoGrouping yields one result over the whole input. Every path
 * uses the virtual sequence InitAccumulator, Accumulate and ResultAccumulator; the byte versions
 * here start at zero and return acc unchanged.
 */
using System;

namespace C1.DataEngine
{
    internal partial class GroupOperation : BaseGroupOperation, IColumnNameContainer {

        #region Group decimal

        /// <summary>
        /// Computes short results for consecutive decimal groups from one bulk read. On entry
        /// _prevGroupValue must hold the start of group _curGroupIndex; on exit both fields point
        /// past the last group folded.
        /// </summary>
        private unsafe void ProcessGroups(decimal[] indexBuf, int count, short[] res)
        {
            // end is inclusive: the loop below runs while _curGroupIndex <= end.
            int end = findGroupNum(count);

            // Row span covering every group from _curGroupIndex through end; for example,
            // _prevGroupValue 10 and _groupBuf[end] 18 give 8 rows. The span must fit in an int
            // and in indexBuf.
            int tmpCount = (int)(_groupBuf[end] - _prevGroupValue);

            // The read position is _prevGroupValue minus _startGroupValue, which makes it relative
            // to the start of the column section; _filterOids is passed along with it.
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, tmpCount);

            // Start of the current group's slice inside indexBuf; with groups of 3 and 5 rows it
            // takes the values 0, 3 and then 8.
            long bufOffset = 0;
            while (_curGroupIndex <= end) {

                // A group's length is the gap from the previous end offset to its own end offset.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;

                short accOut;
                // Each group starts from a fresh accumulator, so no partial result leaks from one
                // group into the next.
                InitAccumulator(out accOut);
                // The int casts hold because the whole span was already read into one int-sized
                // buffer.
                accOut = Accumulate(accOut, indexBuf, (int)bufOffset, (int)_curGroupLen);

                bufOffset += _curGroupLen;

                // Results are indexed by the global group index, so res must have at least end + 1
                // elements.
                res[_curGroupIndex] = ResultAccumulator(accOut);

                // Advancing both fields here lets the next call resume at the following group.
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Starting value for every byte accumulator, set before any value of a group, or of the
        /// ungrouped input, is folded.
        /// </summary>
        internal virtual void InitAccumulator(out byte acc)
        {
            acc = 0;
        }

        /// <summary>
        /// Turns the finished accumulator into the byte that is stored; the base version passes it
        /// through.
        /// </summary>
        internal virtual byte ResultAccumulator(byte acc)
        {
            return acc;
        }
        
        /// <summary>
        /// Folds long values into one byte per group by reading the group end offsets straight from
        /// memory. It visits _rangeGroups.StartPosition through EndPosition and writes each result
        /// to the next byte of _resultColumn. _prevGroupValue must hold the start of the first
        /// group in the range, and both columns' pointers must stay valid for the whole call.
        /// </summary>
        private unsafe void process(Column groups, long[] indexBuf, byte[] res)
        {
            // state chooses between reading rows through the filter's long entries and reading a
            // contiguous run of the column.
            bool state = _filterOids != null;
            // With no filter this pointer is null; every access to it sits behind a check of
            // state.
            long* _filterData = state ? (long*)_filterOids.PtrRead : (long*)0;
            // Points one past the entry at EndPosition, which makes the range inclusive:
            // StartPosition 2 and EndPosition 4 visit entries 2, 3 and 4.
            long* _endRead = (long*)(groups.PtrRead + _rangeGroups.EndPosition * sizeof(long) + sizeof(long));
            // Results are written in sequence from the start of the result column's buffer, one
            // byte per group.
            byte* _destOut = _resultColumn.PtrRead;
            byte acc;
            // The column buffer is viewed as longs, so the offsets added below count elements, not
            // bytes.
            long* _data = (long*)_column.PtrRead;
            // Group offsets are always longs, whatever the value type, so positions are scaled by
            // sizeof(long).
            for (long* _curGroup = (long*)(groups.PtrRead + _rangeGroups.StartPosition * sizeof(long)); _curGroup < _endRead; _curGroup++)
            {
                // Entries are cumulative end offsets: a previous end of 5 followed by an entry of
                // 9 gives a group of 4 rows.
                _curGroupLen = *_curGroup - _prevGroupValue;
                InitAccumulator(out acc);
                // With a filter, each of the group's filter entries from _prevGroupValue onward is
                // taken as a row position into _data and folded one value at a time. Without a
                // filter, the group is a contiguous run that starts _prevGroupValue minus
                // _startGroupValue elements into the column and is folded in one call.
                if (state)
                {
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, _data + (_filterData[_prevGroupValue + i]), 1);
                }
                else
                    acc = Accumulate(acc, _data + (_prevGroupValue - _startGroupValue), _curGroupLen);
                *_destOut++ = ResultAccumulator(acc);
                // This group's end becomes the next group's start, and it stays in the field so a
                // later call can continue from here.
                _prevGroupValue = *_curGroup;
            }
            // Writes went straight through the pointer, so the result count is set afterwards to
            // the range length.
            _resultColumn.Count = _rangeGroups.Length;
        }
        /// <summary>
        /// Array form used by ProcessGroup and ProcessGroups on a slice of indexBuf. The base
        /// version returns acc unchanged, so values have an effect only through an override.
        /// </summary>
        internal virtual byte Accumulate(byte acc, long[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// Pointer form used by process and ProcessWithNoGrouping, over count consecutive values,
        /// or a single value when reading through the filter. The base version returns acc
        /// unchanged.
        /// </summary>
        internal virtual unsafe byte Accumulate(byte acc, long* values, long count)
        {
            return acc;
        }
        /// <summary>
        /// Produces a single byte over all input, with no grouping, and writes it at position 0 of
        /// the result column.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(long[] buf, byte[] a)
        {
            byte acc;
            InitAccumulator(out acc);
            // The write and read sessions opened here bracket all pointer access and are closed at
            // the end in reverse order.
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            // The whole column counts as one group, so its row count serves as the group length.
            _curGroupLen = _column.Count;
            bool state = _filterOids != null;
            // Filtered: every filter entry is a row position and is folded on its own. Unfiltered:
            // the run starts at _range.StartPosition minus _startGroupValue, scaled by 8 bytes per
            // long because PtrRead is a byte pointer. StartPosition 100 with _startGroupValue 96
            // starts 32 bytes in, and _range.Length values are folded.
            if (state)
            {
                long* _filterData = (long*)_filterOids.PtrRead;
                long* _data = (long*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, _data + (_filterData[i]), 1);
            }
            else
                acc = Accumulate(acc, (long*)(_column.PtrRead + _range.StartPosition * 8 - _startGroupValue * 8), _range.Length);
            // There is only one result, so it is written at index 0.
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }
        /// <summary>
        /// Folds the single group _curGroupIndex, reading it through indexBuf in chunks so the
        /// buffer need not hold the whole group. The caller must already have set _curGroupLen.
        /// </summary>
        private void ProcessGroup(long[] indexBuf, byte[] res)
        {
            byte acc;
            // One accumulator is carried across all chunks of the group.
            InitAccumulator(out acc);

            long offset = 0;
            while (offset < _curGroupLen) {
                // At most 100000 rows per read: a group of 250000 rows is read as 100000, 100000
                // and 50000. indexBuf must hold at least the smaller of _curGroupLen and 100000
                // elements.
                int cnt = (int)Math.Min(_curGroupLen - offset, 100000L);
                // offset moves the read position forward within the group, relative to
                // _startGroupValue.
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, cnt);
                acc = Accumulate(acc, indexBuf, 0, cnt);
                offset += cnt;
            }
            // The result is stored by group index, and the state advances so the next group starts
            // at this group's end.
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
        /// <summary>
        /// Long version of the bulk path: one ReadArray call loads every row from _prevGroupValue
        /// through _groupBuf[end], then each group folds its own slice.
        /// </summary>
        private void ProcessGroups(long[] indexBuf, int count, byte[] res)
        {
            // Index of the last group this call finishes, inclusive.
            int end = findGroupNum(count);

            // Total rows of the groups being folded; indexBuf must hold them all.
            int tmpCount = (int)(_groupBuf[end] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, tmpCount);

            // Slice start of the current group inside indexBuf.
            long bufOffset = 0;
            while (_curGroupIndex <= end)
            {

                // Length from the previous end to this group's end.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;

                byte accOut;
                InitAccumulator(out accOut);
                // A fresh accumulator per group, fed only this group's slice.
                accOut = Accumulate(accOut, indexBuf, (int)bufOffset, (int)_curGroupLen);

                bufOffset += _curGroupLen;

                // res is indexed by global group index.
                res[_curGroupIndex] = ResultAccumulator(accOut);

                // Move to the next group so a later call resumes correctly.
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        #endregion

        #region Group int

        /// <summary>
        /// Same pointer walk as the long version, over 4-byte int values, with one byte result per
        /// group in the range.
        /// </summary>
        private unsafe void process(Column groups, int[] indexBuf, byte[] res)
        {
            bool state = _filterOids != null;
            long* _filterData = state ? (long*)_filterOids.PtrRead : (long*)0;
            // Group offsets stay longs, so the end pointer is still scaled by sizeof(long) and
            // sits one past EndPosition.
            long* _endRead = (long*)(groups.PtrRead + _rangeGroups.EndPosition * sizeof(long) + sizeof(long));
            byte* _destOut = _resultColumn.PtrRead;
            byte acc;
            // Values are read as ints; offsets added to _data count elements.
            int* _data = (int*)_column.PtrRead;
            for (long* _curGroup = (long*)(groups.PtrRead + _rangeGroups.StartPosition * sizeof(long)); _curGroup < _endRead; _curGroup++)
            {
                // Gap between consecutive cumulative end offsets.
                _curGroupLen = *_curGroup - _prevGroupValue;
                InitAccumulator(out acc);
                // Filter entries give single row positions; without a filter, a contiguous run
                // from _prevGroupValue minus _startGroupValue is folded at once.
                if (state)
                {
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, _data + (_filterData[_prevGroupValue + i]), 1);
                }
                else
                    acc = Accumulate(acc, _data + (_prevGroupValue - _startGroupValue), _curGroupLen);
                *_destOut++ = ResultAccumulator(acc);
                // This end becomes the next group's start.
                _prevGroupValue = *_curGroup;
            }
            // Number of results written through the pointer.
            _resultColumn.Count = _rangeGroups.Length;
        }
        /// <summary>
        /// Slice form over indexBuf; the base returns acc unchanged.
        /// </summary>
        internal virtual byte Accumulate(byte acc, int[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// Pointer form over consecutive ints; the base returns acc unchanged.
        /// </summary>
        internal virtual unsafe byte Accumulate(byte acc, int* values, long count)
        {
            return acc;
        }
        /// <summary>
        /// Single-result fold over int values, written at index 0.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(int[] buf, byte[] a)
        {
            byte acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            bool state = _filterOids != null;
            // The unfiltered start is scaled by 4 bytes per int: StartPosition 10 with
            // _startGroupValue 6 starts 16 bytes in.
            if (state)
            {
                long* _filterData = (long*)_filterOids.PtrRead;
                int* _data = (int*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, _data + (_filterData[i]), 1);
            }
            else
                acc = Accumulate(acc, (int*)(_column.PtrRead + _range.StartPosition * 4 - _startGroupValue * 4), _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }
        /// <summary>
        /// Chunked fold of one int group, at most 100000 rows per read.
        /// </summary>
        private void ProcessGroup(int[] indexBuf, byte[] res)
        {
            byte acc;
            InitAccumulator(out acc);

            long offset = 0;
            while (offset < _curGroupLen) {
                // Chunk size is the smaller of the rows remaining and 100000.
                int cnt = (int)Math.Min(_curGroupLen - offset, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, cnt);
                acc = Accumulate(acc, indexBuf, 0, cnt);
                offset += cnt;
            }
            // Store the result and advance to the next group.
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
        /// <summary>
        /// Bulk multi-group fold over int values, with one read for all groups through end.
        /// </summary>
        private void ProcessGroups(int[] indexBuf, int count, byte[] res)
        {
            int end = findGroupNum(count);

            // Rows of groups _curGroupIndex through end; they must fit in indexBuf.
            int tmpCount = (int)(_groupBuf[end] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, tmpCount);

            // Slice start of the current group.
            long bufOffset = 0;
            while (_curGroupIndex <= end)
            {

                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;

                byte accOut;
                // Fresh accumulator for each group.
                InitAccumulator(out accOut);
                accOut = Accumulate(accOut, indexBuf, (int)bufOffset, (int)_curGroupLen);

                bufOffset += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(accOut);

                // Carry the end forward as the next group's start.
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        #endregion

        #region Group short

        /// <summary>
        /// Pointer walk over 2-byte short values, one byte result per group.
        /// </summary>
        private unsafe void process(Column groups, short[] indexBuf, byte[] res)
        {
            bool state = _filterOids != null;
            long* _filterData = state ? (long*)_filterOids.PtrRead : (long*)0;
            long* _endRead = (long*)(groups.PtrRead + _rangeGroups.EndPosition * sizeof(long) + sizeof(long));
            byte* _destOut = _resultColumn.PtrRead;
            byte acc;
            // Values are read as shorts; offsets count elements.
            short* _data = (short*)_column.PtrRead;
            for (long* _curGroup = (long*)(groups.PtrRead + _rangeGroups.StartPosition * sizeof(long)); _curGroup < _endRead; _curGroup++)
            {
                _curGroupLen = *_curGroup - _prevGroupValue;
                InitAccumulator(out acc);
                // Filtered rows are folded one at a time by position, and unfiltered groups as one
                // contiguous run.
                if (state)
                {
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, _data + (_filterData[_prevGroupValue + i]), 1);
                }
                else
                    acc = Accumulate(acc, _data + (_prevGroupValue - _startGroupValue), _curGroupLen);
                *_destOut++ = ResultAccumulator(acc);
                // This group's end becomes the next group's start.
                _prevGroupValue = *_curGroup;
            }
            // Result count equals the number of groups in the range.
            _resultColumn.Count = _rangeGroups.Length;
        }
        /// <summary>
        /// Slice form; the base returns acc unchanged.
        /// </summary>
        internal virtual byte Accumulate(byte acc, short[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// Pointer form; the base returns acc unchanged.
        /// </summary>
        internal virtual unsafe byte Accumulate(byte acc, short* values, long count)
        {
            return acc;
        }
        /// <summary>
        /// Single-result fold over short values.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(short[] buf, byte[] a)
        {
            byte acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            bool state = _filterOids != null;
            // Unfiltered start is scaled by 2 bytes per short: StartPosition 20 with
            // _startGroupValue 16 starts 8 bytes in.
            if (state)
            {
                long* _filterData = (long*)_filterOids.PtrRead;
                short* _data = (short*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, _data + (_filterData[i]), 1);
            }
            else
                acc = Accumulate(acc, (short*)(_column.PtrRead + _range.StartPosition * 2 - _startGroupValue * 2), _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }
        /// <summary>
        /// Chunked fold of one short group through indexBuf.
        /// </summary>
        private void ProcessGroup(short[] indexBuf, byte[] res)
        {
            byte acc;
            InitAccumulator(out acc);

            long offset = 0;
            while (offset < _curGroupLen) {
                // At most 100000 rows per read.
                int cnt = (int)Math.Min(_curGroupLen - offset, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, cnt);
                acc = Accumulate(acc, indexBuf, 0, cnt);
                offset += cnt;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
        /// <summary>
        /// Bulk multi-group fold over short values.
        /// </summary>
        private void ProcessGroups(short[] indexBuf, int count, byte[] res)
        {
            int end = findGroupNum(count);

            // Span of all groups through end; must fit in indexBuf.
            int tmpCount = (int)(_groupBuf[end] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, tmpCount);

            long bufOffset = 0;
            while (_curGroupIndex <= end)
            {

                // Length of the current group within the bulk buffer.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;

                byte accOut;
                InitAccumulator(out accOut);
                accOut = Accumulate(accOut, indexBuf, (int)bufOffset, (int)_curGroupLen);

                bufOffset += _curGroupLen;

                // Stored by global group index.
                res[_curGroupIndex] = ResultAccumulator(accOut);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        #endregion

        #region Group bool

        /// <summary>
        /// Pointer walk over single-byte values, one byte result per group.
        /// </summary>
        private unsafe void process(Column groups, byte[] indexBuf, byte[] res)
        {
            bool state = _filterOids != null;
            long* _filterData = state ? (long*)_filterOids.PtrRead : (long*)0;
            long* _endRead = (long*)(groups.PtrRead + _rangeGroups.EndPosition * sizeof(long) + sizeof(long));
            byte* _destOut = _resultColumn.PtrRead;
            byte acc;
            // Element size is 1, so element offsets equal byte offsets.
            byte* _data = (byte*)_column.PtrRead;
            for (long* _curGroup = (long*)(groups.PtrRead + _rangeGroups.StartPosition * sizeof(long)); _curGroup < _endRead; _curGroup++)
            {
                _curGroupLen = *_curGroup - _prevGroupValue;
                InitAccumulator(out acc);
                // Filtered rows are folded singly; otherwise one contiguous run per group.
                if (state)
                {
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, _data + (_filterData[_prevGroupValue + i]), 1);
                }
                else
                    acc = Accumulate(acc, _data + (_prevGroupValue - _startGroupValue), _curGroupLen);
                *_destOut++ = ResultAccumulator(acc);
                // Carry this end forward.
                _prevGroupValue = *_curGroup;
            }
            // Record the number of groups written.
            _resultColumn.Count = _rangeGroups.Length;
        }
        /// <summary>
        /// Slice form over byte values; the base returns acc unchanged.
        /// </summary>
        internal virtual byte Accumulate(byte acc, byte[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// Pointer form over consecutive bytes; the base returns acc unchanged.
        /// </summary>
        internal virtual unsafe byte Accumulate(byte acc, byte* values, long count)
        {
            return acc;
        }
        /// <summary>
        /// Single-result fold over byte values.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(byte[] buf, byte[] a)
        {
            byte acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            bool state = _filterOids != null;
            // With 1-byte elements the unfiltered start needs no scaling, so PtrRead is offset
            // directly by StartPosition minus _startGroupValue.
            if (state)
            {
                long* _filterData = (long*)_filterOids.PtrRead;
                byte* _data = (byte*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, _data + (_filterData[i]), 1);
            }
            else
                acc = Accumulate(acc, _column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }
        /// <summary>
        /// Chunked fold of one byte-valued group.
        /// </summary>
        private void ProcessGroup(byte[] indexBuf, byte[] res)
        {
            byte acc;
            InitAccumulator(out acc);

            long offset = 0;
            while (offset < _curGroupLen) {
                // At most 100000 rows per read.
                int cnt = (int)Math.Min(_curGroupLen - offset, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, cnt);
                acc = Accumulate(acc, indexBuf, 0, cnt);
                offset += cnt;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
        /// <summary>
        /// Bulk multi-group fold over byte values.
        /// </summary>
        private void ProcessGroups(byte[] indexBuf, int count, byte[] res)
        {
            int end = findGroupNum(count);

            // Span of all groups through end; must fit in indexBuf.
            int tmpCount = (int)(_groupBuf[end] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, tmpCount);

            long bufOffset = 0;
            while (_curGroupIndex <= end)
            {

                // Length of the current group.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;

                byte accOut;
                InitAccumulator(out accOut);
                accOut = Accumulate(accOut, indexBuf, (int)bufOffset, (int)_curGroupLen);

                bufOffset += _curGroupLen;

                // Stored by global group index.
                res[_curGroupIndex] = ResultAccumulator(accOut);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        #endregion
        
        #region Group char

        /// <summary>
        /// Pointer walk over 2-byte char values, one byte result per group.
        /// </summary>
        private unsafe void process(Column groups, char[] indexBuf, byte[] res)
        {
            bool state = _filterOids != null;
            long* _filterData = state ? (long*)_filterOids.PtrRead : (long*)0;
            long* _endRead = (long*)(groups.PtrRead + _rangeGroups.EndPosition * sizeof(long) + sizeof(long));
            byte* _destOut = _resultColumn.PtrRead;
            byte acc;
            // Values are read as chars; offsets count elements.
            char* _data = (char*)_column.PtrRead;
            for (long* _curGroup = (long*)(groups.PtrRead + _rangeGroups.StartPosition * sizeof(long)); _curGroup < _endRead; _curGroup++)
            {
                _curGroupLen = *_curGroup - _prevGroupValue;
                InitAccumulator(out acc);
                // Filtered rows singly, unfiltered groups as one run.
                if (state)
                {
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, _data + (_filterData[_prevGroupValue + i]), 1);
                }
                else
                    acc = Accumulate(acc, _data + (_prevGroupValue - _startGroupValue), _curGroupLen);
                *_destOut++ = ResultAccumulator(acc);
                // Carry this end forward.
                _prevGroupValue = *_curGroup;
            }
            // Record the number of groups written.
            _resultColumn.Count = _rangeGroups.Length;
        }
        /// <summary>
        /// Slice form over chars; the base returns acc unchanged.
        /// </summary>
        internal virtual byte Accumulate(byte acc, char[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// Pointer form over chars; the base returns acc unchanged.
        /// </summary>
        internal virtual unsafe byte Accumulate(byte acc, char* values, long count)
        {
            return acc;
        }
        /// <summary>
        /// Single-result fold over char values.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(char[] buf, byte[] a)
        {
            byte acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            bool state = _filterOids != null;
            // Unfiltered start is scaled by 2 bytes per char.
            if (state)
            {
                long* _filterData = (long*)_filterOids.PtrRead;
                char* _data = (char*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, _data + (_filterData[i]), 1);
            }
            else
                acc = Accumulate(acc, (char*)(_column.PtrRead + _range.StartPosition * 2 - _startGroupValue * 2), _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }
        /// <summary>
        /// Chunked fold of one char group.
        /// </summary>
        private void ProcessGroup(char[] indexBuf, byte[] res)
        {
            byte acc;
            InitAccumulator(out acc);

            long offset = 0;
            while (offset < _curGroupLen) {
                // At most 100000 rows per read.
                int cnt = (int)Math.Min(_curGroupLen - offset, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, cnt);
                acc = Accumulate(acc, indexBuf, 0, cnt);
                offset += cnt;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
        /// <summary>
        /// Bulk multi-group fold over char values.
        /// </summary>
        private void ProcessGroups(char[] indexBuf, int count, byte[] res)
        {
            int end = findGroupNum(count);

            // Span of all groups through end.
            int tmpCount = (int)(_groupBuf[end] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, tmpCount);

            long bufOffset = 0;
            while (_curGroupIndex <= end)
            {

                // Length of the current group.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;

                byte accOut;
                InitAccumulator(out accOut);
                accOut = Accumulate(accOut, indexBuf, (int)bufOffset, (int)_curGroupLen);

                bufOffset += _curGroupLen;

                // Stored by global group index.
                res[_curGroupIndex] = ResultAccumulator(accOut);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        #endregion
        
        #region Group double

        /// <summary>
        /// Pointer walk over 8-byte double values, one byte result per group.
        /// </summary>
        private unsafe void process(Column groups, double[] indexBuf, byte[] res)
        {
            bool state = _filterOids != null;
            long* _filterData = state ? (long*)_filterOids.PtrRead : (long*)0;
            long* _endRead = (long*)(groups.PtrRead + _rangeGroups.EndPosition * sizeof(long) + sizeof(long));
            byte* _destOut = _resultColumn.PtrRead;
            byte acc;
            // Values are read as doubles; offsets count elements.
            double* _data = (double*)_column.PtrRead;
            for (long* _curGroup = (long*)(groups.PtrRead + _rangeGroups.StartPosition * sizeof(long)); _curGroup < _endRead; _curGroup++)
            {
                _curGroupLen = *_curGroup - _prevGroupValue;
                InitAccumulator(out acc);
                // Filtered rows singly, unfiltered groups as one run.
                if (state)
                {
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, _data + (_filterData[_prevGroupValue + i]), 1);
                }
                else
                    acc = Accumulate(acc, _data + (_prevGroupValue - _startGroupValue), _curGroupLen);
                *_destOut++ = ResultAccumulator(acc);
                // Carry this end forward.
                _prevGroupValue = *_curGroup;
            }
            // Record the number of groups written.
            _resultColumn.Count = _rangeGroups.Length;
        }
        /// <summary>
        /// Slice form over doubles; the base returns acc unchanged.
        /// </summary>
        internal virtual byte Accumulate(byte acc, double[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// Pointer form over doubles; the base returns acc unchanged.
        /// </summary>
        internal virtual unsafe byte Accumulate(byte acc, double* values, long count)
        {
            return acc;
        }
        /// <summary>
        /// Single-result fold over double values.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(double[] buf, byte[] a)
        {
            byte acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            bool state = _filterOids != null;
            // Unfiltered start is scaled by 8 bytes per double.
            if (state)
            {
                long* _filterData = (long*)_filterOids.PtrRead;
                double* _data = (double*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, _data + (_filterData[i]), 1);
            }
            else
                acc = Accumulate(acc, (double*)(_column.PtrRead + _range.StartPosition * 8 - _startGroupValue * 8), _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }
        /// <summary>
        /// Chunked fold of one double group.
        /// </summary>
        private void ProcessGroup(double[] indexBuf, byte[] res)
        {
            byte acc;
            InitAccumulator(out acc);

            long offset = 0;
            while (offset < _curGroupLen) {
                // At most 100000 rows per read.
                int cnt = (int)Math.Min(_curGroupLen - offset, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, cnt);
                acc = Accumulate(acc, indexBuf, 0, cnt);
                offset += cnt;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
        /// <summary>
        /// Bulk multi-group fold over double values.
        /// </summary>
        private void ProcessGroups(double[] indexBuf, int count, byte[] res)
        {
            int end = findGroupNum(count);

            // Span of all groups through end.
            int tmpCount = (int)(_groupBuf[end] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, tmpCount);

            long bufOffset = 0;
            while (_curGroupIndex <= end)
            {

                // Length of the current group.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;

                byte accOut;
                InitAccumulator(out accOut);
                accOut = Accumulate(accOut, indexBuf, (int)bufOffset, (int)_curGroupLen);

                bufOffset += _curGroupLen;

                // Stored by global group index.
                res[_curGroupIndex] = ResultAccumulator(accOut);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        #endregion
        
        #region Group float

        /// <summary>
        /// Pointer walk over 4-byte float values, one byte result per group.
        /// </summary>
        private unsafe void process(Column groups, float[] indexBuf, byte[] res)
        {
            bool state = _filterOids != null;
            long* _filterData = state ? (long*)_filterOids.PtrRead : (long*)0;
            long* _endRead = (long*)(groups.PtrRead + _rangeGroups.EndPosition * sizeof(long) + sizeof(long));
            byte* _destOut = _resultColumn.PtrRead;
            byte acc;
            // Values are read as floats; offsets count elements.
            float* _data = (float*)_column.PtrRead;
            for (long* _curGroup = (long*)(groups.PtrRead + _rangeGroups.StartPosition * sizeof(long)); _curGroup < _endRead; _curGroup++)
            {
                _curGroupLen = *_curGroup - _prevGroupValue;
                InitAccumulator(out acc);
                // Filtered rows singly, unfiltered groups as one run.
                if (state)
                {
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, _data + (_filterData[_prevGroupValue + i]), 1);
                }
                else
                    acc = Accumulate(acc, _data + (_prevGroupValue - _startGroupValue), _curGroupLen);
                *_destOut++ = ResultAccumulator(acc);
                // Carry this end forward.
                _prevGroupValue = *_curGroup;
            }
            // Record the number of groups written.
            _resultColumn.Count = _rangeGroups.Length;
        }
        /// <summary>
        /// Slice form over floats; the base returns acc unchanged.
        /// </summary>
        internal virtual byte Accumulate(byte acc, float[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// Pointer form over floats; the base returns acc unchanged.
        /// </summary>
        internal virtual unsafe byte Accumulate(byte acc, float* values, long count)
        {
            return acc;
        }
        /// <summary>
        /// Single-result fold over float values.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(float[] buf, byte[] a)
        {
            byte acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            bool state = _filterOids != null;
            // Unfiltered start is scaled by 4 bytes per float.
            if (state)
            {
                long* _filterData = (long*)_filterOids.PtrRead;
                float* _data = (float*)_column.PtrRead;
                for (long i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, _data + (_filterData[i]), 1);
            }
            else
                acc = Accumulate(acc, (float*)(_column.PtrRead + _range.StartPosition * 4 - _startGroupValue * 4), _range.Length);
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }
        /// <summary>
        /// Chunked fold of one float group.
        /// </summary>
        private void ProcessGroup(float[] indexBuf, byte[] res)
        {
            byte acc;
            InitAccumulator(out acc);

            long offset = 0;
            while (offset < _curGroupLen) {
                // At most 100000 rows per read.
                int cnt = (int)Math.Min(_curGroupLen - offset, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, cnt);
                acc = Accumulate(acc, indexBuf, 0, cnt);
                offset += cnt;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
        /// <summary>
        /// Bulk multi-group fold over float values.
        /// </summary>
        private void ProcessGroups(float[] indexBuf, int count, byte[] res)
        {
            int end = findGroupNum(count);

            // Span of all groups through end.
            int tmpCount = (int)(_groupBuf[end] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, tmpCount);

            long bufOffset = 0;
            while (_curGroupIndex <= end)
            {

                // Length of the current group.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;

                byte accOut;
                InitAccumulator(out accOut);
                accOut = Accumulate(accOut, indexBuf, (int)bufOffset, (int)_curGroupLen);

                bufOffset += _curGroupLen;

                // Stored by global group index.
                res[_curGroupIndex] = ResultAccumulator(accOut);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        #endregion
        
        #region Group decimal

        /// <summary>
        /// Pointer walk over decimal values, one byte result per group; decimals are 16 bytes, and
        /// pointer arithmetic on _data scales by that.
        /// </summary>
        private unsafe void process(Column groups, decimal[] indexBuf, byte[] res)
        {
            bool state = _filterOids != null;
            long* _filterData = state ? (long*)_filterOids.PtrRead : (long*)0;
            long* _endRead = (long*)(groups.PtrRead + _rangeGroups.EndPosition * sizeof(long) + sizeof(long));
            byte* _destOut = _resultColumn.PtrRead;
            byte acc;
            // Values are read as decimals; offsets count elements.
            decimal* _data = (decimal*)_column.PtrRead;
            for (long* _curGroup = (long*)(groups.PtrRead + _rangeGroups.StartPosition * sizeof(long)); _curGroup < _endRead; _curGroup++)
            {
                _curGroupLen = *_curGroup - _prevGroupValue;
                InitAccumulator(out acc);
                // Filtered rows singly, unfiltered groups as one run.
                if (state)
                {
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, _data + (_filterData[_prevGroupValue + i]), 1);
                }
                else
                    acc = Accumulate(acc, _data + (_prevGroupValue - _startGroupValue), _curGroupLen);
                *_destOut++ = ResultAccumulator(acc);
                // Carry this end forward.
                _prevGroupValue = *_curGroup;
            }
            // Record the number of groups written.
            _resultColumn.Count = _rangeGroups.Length;
        }
        /// <summary>
        /// Slice form over decimals; the base returns acc unchanged.
        /// </summary>
        internal virtual byte Accumulate(byte acc, decimal[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// Pointer form over decimals; the base returns acc unchanged.
        /// </summary>
        internal virtual unsafe byte Accumulate(byte acc, decimal* values, long count)
        {
            return acc;
        }
        #endregion

    }
}
