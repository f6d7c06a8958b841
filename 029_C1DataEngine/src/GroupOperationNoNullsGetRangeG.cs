/*
 * Computes one aggregate value per group over a column, with one copy of the same routines for
 * each element type: byte, char, double, float and decimal columns accumulate into a char, while
 * long, int and short columns accumulate into a double. Group boundaries arrive as ascending end
 * positions, either in a groups column or in _groupBuf. Each routine turns the gap between the
 * previous end and the current one into a group length, accumulates that slice of _column, and
 * stores ResultAccumulator's value as the group's result. When _filterOids is set, values are
 * fetched through that list of row offsets instead of as one contiguous run. The fields
 * _prevGroupValue, _curGroupIndex, _curGroupLen and _curGroupNullsCount carry state across groups
 * and calls, so groups must be handled strictly in order.
 */
using System;

namespace C1.DataEngine
{
    internal partial class GroupOperation : BaseGroupOperation
    {
        // general case (using GetRanges)

        // Byte column
        unsafe void process(ColumnImpl groups, byte[] indexBuf, char[] res)
        {
            // A non-null _filterOids switches every group from one contiguous run to per-row
            // lookups through the offsets it holds.
            bool hasFlags = _filterOids != null;
            long* flags = hasFlags ? (long*)_filterOids.PtrRead : null;

            // Exclusive end pointer: the groups column holds 8-byte long ends, so (EndPosition +
            // 1) * 8 bytes past the base is one past the last boundary in _rangeGroups. For
            // StartPosition 2 and EndPosition 4, boundaries 2, 3 and 4 are visited.
            long* pGroups = (long*)((byte*)groups.PtrRead + (_rangeGroups.EndPosition + 1) * 8);
            // Results are written straight into the result column's memory in group order, one
            // slot per boundary, starting at its first slot.
            char* pRes = (char*)_resultColumn.PtrRead;

            char acc;
            // PtrRead is used here without a cast, so pointer steps are in bytes, which for this
            // type is also one element each.
            byte* p = _column.PtrRead;

            // The loop begins at the boundary at StartPosition and reads _prevGroupValue before
            // updating it, so the caller must leave _prevGroupValue at the end of the group just
            // before this range.
            for (long* pGroup = (long*)((byte*)groups.PtrRead + _rangeGroups.StartPosition * 8); pGroup < pGroups; pGroup++)
            {
                // Each boundary is a cumulative end, so the length is its distance from the
                // previous end. With _prevGroupValue 0 and boundaries 3, 7, 7 the lengths are 3, 4
                // and 0; a zero-length group still gets a result.
                _curGroupLen = (*pGroup) - _prevGroupValue;
                // The null count is reset to zero in every group and never incremented here, so
                // ResultAccumulator's all-null test can only match a group of length zero.
                _curGroupNullsCount = 0;

                // A fresh accumulator per group keeps one group's values from leaking into the
                // next.
                InitAccumulator(out acc);

                // Filtered rows are read one at a time because their offsets need not be adjacent.
                // The filter list is indexed by _prevGroupValue + i without subtracting
                // _startGroupValue, while the unfiltered run below subtracts it from the column
                // position.
                if (hasFlags)
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, p + flags[_prevGroupValue + i], 1);
                else
                    acc = Accumulate(acc, p + _prevGroupValue - _startGroupValue, _curGroupLen);

            
                *pRes++ = ResultAccumulator(acc);
                
                // This update must come after the result is written, since the next group's length
                // is measured from this end.
                _prevGroupValue = *pGroup;
            }

        // The result count becomes the number of boundaries in _rangeGroups, which equals the
        // number of slots just written.
        _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array overload used by the buffered paths; values start at offset and count of them
        /// belong to the group. In this class it returns acc unchanged, so the real arithmetic has
        /// to come from an override.
        /// </summary>
        internal virtual char Accumulate(char acc, byte[] values, int offset, int count)
        { return acc;  }

        /// <summary>
        /// Pointer overload used by the direct-memory paths; count elements follow values. Like the
        /// array form it returns acc unchanged here.
        /// </summary>
        internal virtual unsafe char Accumulate(char acc, byte* values, long count)
        { return acc; }

        /// <summary>
        /// Treats the whole range as a single group and writes exactly one result. The buf and a
        /// parameters are not read.
        /// </summary>
        unsafe void ProcessWithNoGrouping(byte[] buf, char[] a)
        {
            char acc;
            InitAccumulator(out acc);

            // Result writing and column reading are opened before any access and closed in reverse
            // order at the end.
            _resultColumn.BeginWrite();
            _column.BeginRead();

            // The group length is set to the column's full count, not the range length, and that
            // is the length ResultAccumulator compares against.
            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;

            // flagsLength is computed in each type's copy of this method.
            bool hasFlags = _filterOids != null;
            long flagsLength = hasFlags ? _filterOids.Count : _range.EndPosition;

            // With a filter, every offset in _filterOids is accumulated one value at a time, each
            // taken as an element offset from the column start.
            if (hasFlags)
            {
                long* flags = (long*)_filterOids.PtrRead;
                var ptr = _column.PtrRead;

                for (long i = 0; i < _filterOids.Count; i++)
                {
                    acc = Accumulate(acc, ptr + flags[i], 1);
                }
            }
            else
            {
                // Without a filter, one call covers _range.Length contiguous values starting
                // _startGroupValue elements before the range start, since the column's memory
                // begins at that position.
                acc = Accumulate(acc, _column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            // The single result goes to slot 0 of the result column.
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Handles one group that may be too large to read in one pass, reading it in pieces into
        /// indexBuf. It reads _curGroupLen without setting it, so the caller must set it first; it
        /// stores the result at _curGroupIndex and then moves on to the next group.
        /// </summary>
        void ProcessGroup(byte[] indexBuf, char[] res)
        {
            char acc;
            InitAccumulator(out acc);

            long i = 0;
            while (i < _curGroupLen) // if current group is too large to fit the buffer - need to read it by parts
            {
                // Each pass reads at most 100000 values. A group of 250000 is read as 100000,
                // 100000 and 50000, and the accumulator keeps its running value across the passes.
                var toRead = (int)Math.Min(_curGroupLen - i, 100000L);
                    // Positions passed to ReadArray are relative to _startGroupValue. The same
                    // filter list goes with each pass, and indexBuf is overwritten from offset 0
                    // every time.
                    _column.ReadArray(_filterOids, _prevGroupValue + i - _startGroupValue, indexBuf, toRead);
                    acc = Accumulate(acc, indexBuf, 0, toRead);
                i += toRead;
            }

            // The result is stored only after every piece has been accumulated, so a group split
            // across passes still produces one value.
            res[_curGroupIndex] = ResultAccumulator(acc);

            // Advancing the previous end and the group index together keeps the next call aligned
            // with the next entry of _groupBuf.
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Handles a run of consecutive groups whose values are read with a single ReadArray call.
        /// count is passed only to findGroupNum, and the index it returns is the last group in the
        /// run.
        /// </summary>
        void ProcessGroups(byte[] indexBuf, int count, char[] res)
        {
            // The run extends through lastGroupNum, and every group from _curGroupIndex up to it
            // is finished by this call.
            int lastGroupNum = findGroupNum(count);
            // Determining amount of items in previous group
            int c = (int)(_groupBuf[lastGroupNum] - _prevGroupValue);

            // One read covers all groups in the run. With _prevGroupValue 10 and ends 13, 13, 20,
            // c is 10, and the groups take offsets 0 to 3, an empty slice at 3, then 3 to 10.
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, c);

            // bufOffset walks forward through indexBuf as each group takes its slice, so the
            // groups must be processed in ascending order.
            long bufOffset = 0;

            // The loop includes lastGroupNum itself, so that group is finished here as well.
            while (_curGroupIndex <= lastGroupNum)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                char acc;
                InitAccumulator(out acc);

                // Offset and length are cast to int because they index into the in-memory buffer
                // filled by the single read above.
                acc = Accumulate(acc, indexBuf, (int)bufOffset, (int)_curGroupLen);
                bufOffset += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);

                // The previous end moves only after the result is stored, since the next group's
                // length is measured from it.
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;

            }
        }


        // Char column
        unsafe void process(ColumnImpl groups, char[] indexBuf, char[] res)
        {
            // Same flow as the byte version. The filter check decides between per-row lookups and
            // one contiguous run per group.
            bool hasFlags = _filterOids != null;
            long* flags = hasFlags ? (long*)_filterOids.PtrRead : null;

            long* pGroups = (long*)((byte*)groups.PtrRead + (_rangeGroups.EndPosition + 1) * 8);
            char* pRes = (char*)_resultColumn.PtrRead;

            char acc;
            // PtrRead is cast to char*, so every offset added below counts whole char elements and
            // not bytes.
            char* p = (char*)_column.PtrRead;

            for (long* pGroup = (long*)((byte*)groups.PtrRead + _rangeGroups.StartPosition * 8); pGroup < pGroups; pGroup++)
            {
                // The group length is the distance between cumulative ends, so equal ends in a row
                // give an empty group.
                _curGroupLen = (*pGroup) - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out acc);

                if (hasFlags)
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, p + flags[_prevGroupValue + i], 1);
                else
                    acc = Accumulate(acc, p + (_prevGroupValue - _startGroupValue), _curGroupLen);

            
                *pRes++ = ResultAccumulator(acc);
                
                // Updated last so the next boundary's length is taken from this one.
                _prevGroupValue = *pGroup;
            }

        _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array overload for char values, used by the buffered paths. It returns acc unchanged
        /// here.
        /// </summary>
        internal virtual char Accumulate(char acc, char[] values, int offset, int count)
        { return acc;  }

        /// <summary>
        /// Pointer overload for char values, used by the direct paths. It returns acc unchanged
        /// here.
        /// </summary>
        internal virtual unsafe char Accumulate(char acc, char* values, long count)
        { return acc; }

        /// <summary>
        /// Whole-range aggregation for a char column, written to result slot 0 between the Begin
        /// and End calls.
        /// </summary>
        unsafe void ProcessWithNoGrouping(char[] buf, char[] a)
        {
            char acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();

            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;

            bool hasFlags = _filterOids != null;
            long flagsLength = hasFlags ? _filterOids.Count : _range.EndPosition;

            if (hasFlags)
            {
                long* flags = (long*)_filterOids.PtrRead;
                var ptr = (char*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count; i++)
                {
                    acc = Accumulate(acc, ptr + flags[i], 1);
                }
            }
            else
            {
                // The cast comes before the additions, so StartPosition and _startGroupValue are
                // counted in char elements.
                acc = Accumulate(acc, (char*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked reading of one large char group, in pieces of at most 100000; it depends on
        /// _curGroupLen being set by the caller.
        /// </summary>
        void ProcessGroup(char[] indexBuf, char[] res)
        {
            char acc;
            InitAccumulator(out acc);

            long i = 0;
            while (i < _curGroupLen) // if current group is too large to fit the buffer - need to read it by parts
            {
                var toRead = (int)Math.Min(_curGroupLen - i, 100000L);
                    _column.ReadArray(_filterOids, _prevGroupValue + i - _startGroupValue, indexBuf, toRead);
                    acc = Accumulate(acc, indexBuf, 0, toRead);
                i += toRead;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Single-read processing of consecutive char groups up to the index findGroupNum returns.
        /// </summary>
        void ProcessGroups(char[] indexBuf, int count, char[] res)
        {
            int lastGroupNum = findGroupNum(count);
            // Determining amount of items in previous group
            int c = (int)(_groupBuf[lastGroupNum] - _prevGroupValue);

            // c values are read from the previous end, relative to _startGroupValue, and then
            // split among the groups by bufOffset.
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, c);

            long bufOffset = 0;

            while (_curGroupIndex <= lastGroupNum)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                char acc;
                InitAccumulator(out acc);

                acc = Accumulate(acc, indexBuf, (int)bufOffset, (int)_curGroupLen);
                bufOffset += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;

            }
        }


        // Double column
        unsafe void process(ColumnImpl groups, double[] indexBuf, char[] res)
        {
            bool hasFlags = _filterOids != null;
            long* flags = hasFlags ? (long*)_filterOids.PtrRead : null;

            long* pGroups = (long*)((byte*)groups.PtrRead + (_rangeGroups.EndPosition + 1) * 8);
            char* pRes = (char*)_resultColumn.PtrRead;

            char acc;
            // Cast to double*, so offsets step 8 bytes per element while the accumulator stays a
            // char.
            double* p = (double*)_column.PtrRead;

            for (long* pGroup = (long*)((byte*)groups.PtrRead + _rangeGroups.StartPosition * 8); pGroup < pGroups; pGroup++)
            {
                _curGroupLen = (*pGroup) - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out acc);

                if (hasFlags)
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, p + flags[_prevGroupValue + i], 1);
                else
                    acc = Accumulate(acc, p + (_prevGroupValue - _startGroupValue), _curGroupLen);

            
                *pRes++ = ResultAccumulator(acc);
                
                _prevGroupValue = *pGroup;
            }

        // One result per boundary in _rangeGroups, written in order above.
        _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array overload for double values. It returns acc unchanged here, so results only change
        /// if an override does real work.
        /// </summary>
        internal virtual char Accumulate(char acc, double[] values, int offset, int count)
        { return acc;  }

        /// <summary>
        /// Pointer overload for double values. It returns acc unchanged here.
        /// </summary>
        internal virtual unsafe char Accumulate(char acc, double* values, long count)
        { return acc; }

        /// <summary>
        /// Whole-range aggregation for a double column into result slot 0.
        /// </summary>
        unsafe void ProcessWithNoGrouping(double[] buf, char[] a)
        {
            char acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();

            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;

            bool hasFlags = _filterOids != null;
            long flagsLength = hasFlags ? _filterOids.Count : _range.EndPosition;

            if (hasFlags)
            {
                long* flags = (long*)_filterOids.PtrRead;
                var ptr = (double*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count; i++)
                {
                    acc = Accumulate(acc, ptr + flags[i], 1);
                }
            }
            else
            {
                // Pointer arithmetic on double* makes the range start an element index, not a byte
                // offset.
                acc = Accumulate(acc, (double*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked reading of one double group that may exceed 100000 values; the accumulator
        /// carries over between chunks.
        /// </summary>
        void ProcessGroup(double[] indexBuf, char[] res)
        {
            char acc;
            InitAccumulator(out acc);

            long i = 0;
            while (i < _curGroupLen) // if current group is too large to fit the buffer - need to read it by parts
            {
                var toRead = (int)Math.Min(_curGroupLen - i, 100000L);
                    _column.ReadArray(_filterOids, _prevGroupValue + i - _startGroupValue, indexBuf, toRead);
                    acc = Accumulate(acc, indexBuf, 0, toRead);
                i += toRead;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// One ReadArray for every double group through lastGroupNum; the groups then consume
        /// indexBuf slices in turn.
        /// </summary>
        void ProcessGroups(double[] indexBuf, int count, char[] res)
        {
            int lastGroupNum = findGroupNum(count);
            // Determining amount of items in previous group
            int c = (int)(_groupBuf[lastGroupNum] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, c);

            long bufOffset = 0;

            while (_curGroupIndex <= lastGroupNum)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                char acc;
                InitAccumulator(out acc);

                acc = Accumulate(acc, indexBuf, (int)bufOffset, (int)_curGroupLen);
                bufOffset += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;

            }
        }


        // Float column
        unsafe void process(ColumnImpl groups, float[] indexBuf, char[] res)
        {
            bool hasFlags = _filterOids != null;
            long* flags = hasFlags ? (long*)_filterOids.PtrRead : null;

            long* pGroups = (long*)((byte*)groups.PtrRead + (_rangeGroups.EndPosition + 1) * 8);
            char* pRes = (char*)_resultColumn.PtrRead;

            char acc;
            // Cast to float*, so every offset is counted in 4-byte elements.
            float* p = (float*)_column.PtrRead;

            for (long* pGroup = (long*)((byte*)groups.PtrRead + _rangeGroups.StartPosition * 8); pGroup < pGroups; pGroup++)
            {
                _curGroupLen = (*pGroup) - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out acc);

                if (hasFlags)
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, p + flags[_prevGroupValue + i], 1);
                else
                    acc = Accumulate(acc, p + (_prevGroupValue - _startGroupValue), _curGroupLen);

            
                *pRes++ = ResultAccumulator(acc);
                
                _prevGroupValue = *pGroup;
            }

        _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array overload for float values. It returns acc unchanged here.
        /// </summary>
        internal virtual char Accumulate(char acc, float[] values, int offset, int count)
        { return acc;  }

        /// <summary>
        /// Pointer overload for float values. It returns acc unchanged here.
        /// </summary>
        internal virtual unsafe char Accumulate(char acc, float* values, long count)
        { return acc; }

        /// <summary>
        /// Whole-range aggregation for a float column into result slot 0.
        /// </summary>
        unsafe void ProcessWithNoGrouping(float[] buf, char[] a)
        {
            char acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();

            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;

            bool hasFlags = _filterOids != null;
            long flagsLength = hasFlags ? _filterOids.Count : _range.EndPosition;

            if (hasFlags)
            {
                long* flags = (long*)_filterOids.PtrRead;
                var ptr = (float*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count; i++)
                {
                    acc = Accumulate(acc, ptr + flags[i], 1);
                }
            }
            else
            {
                acc = Accumulate(acc, (float*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked reading of one float group in pieces of at most 100000 values.
        /// </summary>
        void ProcessGroup(float[] indexBuf, char[] res)
        {
            char acc;
            InitAccumulator(out acc);

            long i = 0;
            while (i < _curGroupLen) // if current group is too large to fit the buffer - need to read it by parts
            {
                var toRead = (int)Math.Min(_curGroupLen - i, 100000L);
                    _column.ReadArray(_filterOids, _prevGroupValue + i - _startGroupValue, indexBuf, toRead);
                    acc = Accumulate(acc, indexBuf, 0, toRead);
                i += toRead;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Single-read processing of consecutive float groups, with offsets into indexBuf advancing
        /// by each group's length.
        /// </summary>
        void ProcessGroups(float[] indexBuf, int count, char[] res)
        {
            int lastGroupNum = findGroupNum(count);
            // Determining amount of items in previous group
            int c = (int)(_groupBuf[lastGroupNum] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, c);

            long bufOffset = 0;

            while (_curGroupIndex <= lastGroupNum)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                char acc;
                InitAccumulator(out acc);

                acc = Accumulate(acc, indexBuf, (int)bufOffset, (int)_curGroupLen);
                bufOffset += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;

            }
        }


        // Decimal column
        unsafe void process(ColumnImpl groups, decimal[] indexBuf, char[] res)
        {
            bool hasFlags = _filterOids != null;
            long* flags = hasFlags ? (long*)_filterOids.PtrRead : null;

            long* pGroups = (long*)((byte*)groups.PtrRead + (_rangeGroups.EndPosition + 1) * 8);
            char* pRes = (char*)_resultColumn.PtrRead;

            char acc;
            // Cast to decimal*, so offsets step over 16-byte decimal values.
            decimal* p = (decimal*)_column.PtrRead;

            for (long* pGroup = (long*)((byte*)groups.PtrRead + _rangeGroups.StartPosition * 8); pGroup < pGroups; pGroup++)
            {
                _curGroupLen = (*pGroup) - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out acc);

                if (hasFlags)
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, p + flags[_prevGroupValue + i], 1);
                else
                    acc = Accumulate(acc, p + (_prevGroupValue - _startGroupValue), _curGroupLen);

            
                *pRes++ = ResultAccumulator(acc);
                
                _prevGroupValue = *pGroup;
            }

        _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array overload for decimal values. It returns acc unchanged here.
        /// </summary>
        internal virtual char Accumulate(char acc, decimal[] values, int offset, int count)
        { return acc;  }

        /// <summary>
        /// Pointer overload for decimal values. It returns acc unchanged here.
        /// </summary>
        internal virtual unsafe char Accumulate(char acc, decimal* values, long count)
        { return acc; }

        /// <summary>
        /// Whole-range aggregation for a decimal column into result slot 0.
        /// </summary>
        unsafe void ProcessWithNoGrouping(decimal[] buf, char[] a)
        {
            char acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();

            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;

            bool hasFlags = _filterOids != null;
            long flagsLength = hasFlags ? _filterOids.Count : _range.EndPosition;

            if (hasFlags)
            {
                long* flags = (long*)_filterOids.PtrRead;
                var ptr = (decimal*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count; i++)
                {
                    acc = Accumulate(acc, ptr + flags[i], 1);
                }
            }
            else
            {
                acc = Accumulate(acc, (decimal*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked reading of one decimal group in pieces of at most 100000 values.
        /// </summary>
        void ProcessGroup(decimal[] indexBuf, char[] res)
        {
            char acc;
            InitAccumulator(out acc);

            long i = 0;
            while (i < _curGroupLen) // if current group is too large to fit the buffer - need to read it by parts
            {
                var toRead = (int)Math.Min(_curGroupLen - i, 100000L);
                    _column.ReadArray(_filterOids, _prevGroupValue + i - _startGroupValue, indexBuf, toRead);
                    acc = Accumulate(acc, indexBuf, 0, toRead);
                i += toRead;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Single-read processing of consecutive decimal groups up to lastGroupNum.
        /// </summary>
        void ProcessGroups(decimal[] indexBuf, int count, char[] res)
        {
            int lastGroupNum = findGroupNum(count);
            // Determining amount of items in previous group
            int c = (int)(_groupBuf[lastGroupNum] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, c);

            long bufOffset = 0;

            while (_curGroupIndex <= lastGroupNum)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                char acc;
                InitAccumulator(out acc);

                acc = Accumulate(acc, indexBuf, (int)bufOffset, (int)_curGroupLen);
                bufOffset += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;

            }
        }


        /// <summary>
        /// Starting value for the double accumulator used by the long, int and short sections.
        /// </summary>
        internal virtual void InitAccumulator(out double acc)
        { acc = 0; }

        /// <summary>
        /// Turns a finished double accumulator into the stored result.
        /// </summary>
        internal virtual double ResultAccumulator(double acc)
        {
            // The null value is returned only when _allowNull is set and the null count equals the
            // group length. The routines here always leave the null count at zero, so this matches
            // an empty group: with a length of 0, an empty group gives NullValue.doubleValue
            // instead of 0.
            if (_allowNull && _curGroupNullsCount == _curGroupLen) return _resultColumn.NullValue.doubleValue;
            return acc;
        }

        
        // Long column
        unsafe void process(ColumnImpl groups, long[] indexBuf, double[] res)
        {
            bool hasFlags = _filterOids != null;
            long* flags = hasFlags ? (long*)_filterOids.PtrRead : null;

            long* pGroups = (long*)((byte*)groups.PtrRead + (_rangeGroups.EndPosition + 1) * 8);
            // From here on results are doubles, so the result column's memory is written as
            // double*.
            double* pRes = (double*)_resultColumn.PtrRead;

            double acc;
            // Cast to long*, so offsets count 8-byte elements.
            long* p = (long*)_column.PtrRead;

            for (long* pGroup = (long*)((byte*)groups.PtrRead + _rangeGroups.StartPosition * 8); pGroup < pGroups; pGroup++)
            {
                _curGroupLen = (*pGroup) - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out acc);

                if (hasFlags)
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, p + flags[_prevGroupValue + i], 1);
                else
                    acc = Accumulate(acc, p + (_prevGroupValue - _startGroupValue), _curGroupLen);

            
                *pRes++ = ResultAccumulator(acc);
                
                _prevGroupValue = *pGroup;
            }

        // One result per boundary in _rangeGroups.
        _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array overload for long values with a double accumulator. It returns acc unchanged here.
        /// </summary>
        internal virtual double Accumulate(double acc, long[] values, int offset, int count)
        { return acc;  }

        /// <summary>
        /// Pointer overload for long values. It returns acc unchanged here.
        /// </summary>
        internal virtual unsafe double Accumulate(double acc, long* values, long count)
        { return acc; }

        /// <summary>
        /// Whole-range aggregation for a long column; a range with nothing read keeps
        /// InitAccumulator's 0 unless ResultAccumulator substitutes the null value.
        /// </summary>
        unsafe void ProcessWithNoGrouping(long[] buf, double[] a)
        {
            double acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();

            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;

            bool hasFlags = _filterOids != null;
            long flagsLength = hasFlags ? _filterOids.Count : _range.EndPosition;

            if (hasFlags)
            {
                long* flags = (long*)_filterOids.PtrRead;
                var ptr = (long*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count; i++)
                {
                    acc = Accumulate(acc, ptr + flags[i], 1);
                }
            }
            else
            {
                acc = Accumulate(acc, (long*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            // The null test in ResultAccumulator compares the zero null count with the column's
            // full count set above.
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked reading of one long group in pieces of at most 100000 values.
        /// </summary>
        void ProcessGroup(long[] indexBuf, double[] res)
        {
            double acc;
            InitAccumulator(out acc);

            long i = 0;
            while (i < _curGroupLen) // if current group is too large to fit the buffer - need to read it by parts
            {
                var toRead = (int)Math.Min(_curGroupLen - i, 100000L);
                    _column.ReadArray(_filterOids, _prevGroupValue + i - _startGroupValue, indexBuf, toRead);
                    acc = Accumulate(acc, indexBuf, 0, toRead);
                i += toRead;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Single-read processing of consecutive long groups, each storing its double result at its
        /// own index.
        /// </summary>
        void ProcessGroups(long[] indexBuf, int count, double[] res)
        {
            int lastGroupNum = findGroupNum(count);
            // Determining amount of items in previous group
            int c = (int)(_groupBuf[lastGroupNum] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, c);

            long bufOffset = 0;

            while (_curGroupIndex <= lastGroupNum)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                double acc;
                InitAccumulator(out acc);

                acc = Accumulate(acc, indexBuf, (int)bufOffset, (int)_curGroupLen);
                bufOffset += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;

            }
        }


        // Int column
        unsafe void process(ColumnImpl groups, int[] indexBuf, double[] res)
        {
            bool hasFlags = _filterOids != null;
            long* flags = hasFlags ? (long*)_filterOids.PtrRead : null;

            long* pGroups = (long*)((byte*)groups.PtrRead + (_rangeGroups.EndPosition + 1) * 8);
            double* pRes = (double*)_resultColumn.PtrRead;

            double acc;
            // Cast to int*, so offsets count 4-byte elements.
            int* p = (int*)_column.PtrRead;

            for (long* pGroup = (long*)((byte*)groups.PtrRead + _rangeGroups.StartPosition * 8); pGroup < pGroups; pGroup++)
            {
                _curGroupLen = (*pGroup) - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out acc);

                if (hasFlags)
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, p + flags[_prevGroupValue + i], 1);
                else
                    acc = Accumulate(acc, p + (_prevGroupValue - _startGroupValue), _curGroupLen);

            
                *pRes++ = ResultAccumulator(acc);
                
                _prevGroupValue = *pGroup;
            }

        _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array overload for int values with a double accumulator. It returns acc unchanged here.
        /// </summary>
        internal virtual double Accumulate(double acc, int[] values, int offset, int count)
        { return acc;  }

        /// <summary>
        /// Pointer overload for int values. It returns acc unchanged here.
        /// </summary>
        internal virtual unsafe double Accumulate(double acc, int* values, long count)
        { return acc; }

        /// <summary>
        /// Whole-range aggregation for an int column into result slot 0.
        /// </summary>
        unsafe void ProcessWithNoGrouping(int[] buf, double[] a)
        {
            double acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();

            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;

            bool hasFlags = _filterOids != null;
            long flagsLength = hasFlags ? _filterOids.Count : _range.EndPosition;

            if (hasFlags)
            {
                long* flags = (long*)_filterOids.PtrRead;
                var ptr = (int*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count; i++)
                {
                    acc = Accumulate(acc, ptr + flags[i], 1);
                }
            }
            else
            {
                acc = Accumulate(acc, (int*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked reading of one int group in pieces of at most 100000 values.
        /// </summary>
        void ProcessGroup(int[] indexBuf, double[] res)
        {
            double acc;
            InitAccumulator(out acc);

            long i = 0;
            while (i < _curGroupLen) // if current group is too large to fit the buffer - need to read it by parts
            {
                var toRead = (int)Math.Min(_curGroupLen - i, 100000L);
                    _column.ReadArray(_filterOids, _prevGroupValue + i - _startGroupValue, indexBuf, toRead);
                    acc = Accumulate(acc, indexBuf, 0, toRead);
                i += toRead;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Single-read processing of consecutive int groups up to the index findGroupNum returns.
        /// </summary>
        void ProcessGroups(int[] indexBuf, int count, double[] res)
        {
            int lastGroupNum = findGroupNum(count);
            // Determining amount of items in previous group
            int c = (int)(_groupBuf[lastGroupNum] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, c);

            long bufOffset = 0;

            while (_curGroupIndex <= lastGroupNum)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                double acc;
                InitAccumulator(out acc);

                acc = Accumulate(acc, indexBuf, (int)bufOffset, (int)_curGroupLen);
                bufOffset += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;

            }
        }


        // Short column
        unsafe void process(ColumnImpl groups, short[] indexBuf, double[] res)
        {
            bool hasFlags = _filterOids != null;
            long* flags = hasFlags ? (long*)_filterOids.PtrRead : null;

            long* pGroups = (long*)((byte*)groups.PtrRead + (_rangeGroups.EndPosition + 1) * 8);
            double* pRes = (double*)_resultColumn.PtrRead;

            double acc;
            // Cast to short*, so offsets count 2-byte elements.
            short* p = (short*)_column.PtrRead;

            for (long* pGroup = (long*)((byte*)groups.PtrRead + _rangeGroups.StartPosition * 8); pGroup < pGroups; pGroup++)
            {
                _curGroupLen = (*pGroup) - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out acc);

                if (hasFlags)
                    for (int i = 0; i < _curGroupLen; i++)
                        acc = Accumulate(acc, p + flags[_prevGroupValue + i], 1);
                else
                    acc = Accumulate(acc, p + (_prevGroupValue - _startGroupValue), _curGroupLen);

            
                *pRes++ = ResultAccumulator(acc);
                
                _prevGroupValue = *pGroup;
            }

        // The result count matches the boundaries visited in _rangeGroups.
        _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array overload for short values with a double accumulator. It returns acc unchanged
        /// here.
        /// </summary>
        internal virtual double Accumulate(double acc, short[] values, int offset, int count)
        { return acc;  }

        /// <summary>
        /// Pointer overload for short values. It returns acc unchanged here, like every Accumulate
        /// default in this class.
        /// </summary>
        internal virtual unsafe double Accumulate(double acc, short* values, long count)
        { return acc; }
    }
}
