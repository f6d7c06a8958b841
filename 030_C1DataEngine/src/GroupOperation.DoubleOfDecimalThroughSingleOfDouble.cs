/*
 * Computes one aggregate value per group, or a single value over the whole range, from a column of
 * one element type (decimal, float, int, short, byte, char, long or double) into a result of type
 * Double or float. Groups are given as running end positions, in _groupBuf or in a long column, so
 * each group's length is its end minus the previous end. The group methods share the cursor fields
 * _prevGroupValue, _curGroupIndex and _curGroupLen, so one call resumes where the last stopped. An
 * optional _filterOids list maps positions to row numbers. Each value is folded by an
 * InitAccumulator, Accumulate and ResultAccumulator triple, and the Accumulate bodies here return
 * the accumulator unchanged.
 */
using System;
using System.Linq;

namespace C1.DataEngine
{
    internal partial class GroupOperation : BaseGroupOperation, IColumnNameContainer
    {
        /// <summary>
        /// Handles as many whole groups as findGroupNum allows in one batch read, for float input
        /// and Double results. Example: _groupBuf = {3, 7, 12}, _prevGroupValue = 0, _curGroupIndex
        /// = 0 and maxGroup = 2 give rCount = 12, then groups of 3, 4 and 5 values taken from
        /// indexBuf at offsets 0, 3 and 7, with results in res[0], res[1] and res[2].
        /// </summary>
        void ProcessGroups(float[] indexBuf, int count, Double[] res)
        {
            // maxGroup is the last group index handled in this call; the loop below runs from the
            // current _curGroupIndex up to and including it.
            int maxGroup = findGroupNum(count);
            // The values of every group in the batch are read at once: from the end of the last
            // processed group to the end of group maxGroup. The cast to int means the batch must
            // fit an int and indexBuf must hold at least rCount elements.
            int rCount = (int)(_groupBuf[maxGroup] - _prevGroupValue);
            // The read position is _prevGroupValue shifted back by _startGroupValue, so positions
            // in _groupBuf are taken relative to the start of the range being read.
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, rCount);

            // indPos is where the current group's values begin inside indexBuf; it grows by each
            // group's length.
            long indPos = 0;
            while(_curGroupIndex <= maxGroup){
                // _groupBuf holds running end positions, so a group's length is its end minus the
                // previous group's end; a length of zero gives an empty slice and the bare initial
                // accumulator.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;

                Double acc;
                // Each group starts from a fresh accumulator, so no value carries over from the
                // previous group.
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)indPos, (int)_curGroupLen);
                indPos += _curGroupLen;
                Double result = ResultAccumulator(acc);
                res[_curGroupIndex] = result;
                // The cursor must move only after the group is written: the next group's length is
                // measured from this end, and the next call resumes at _curGroupIndex.
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }


        /// <summary>
        /// Same batched pass as the float overload above, reading decimal values into the buffer
        /// and writing Double results.
        /// </summary>
        void ProcessGroups(decimal[] indexBuf, int count, Double[] res)
        {
            int maxGroup = findGroupNum(count);
            int rCount = (int)(_groupBuf[maxGroup] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, rCount);

            long indPos = 0;
            while(_curGroupIndex <= maxGroup){
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;

                Double acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)indPos, (int)_curGroupLen);
                indPos += _curGroupLen;
                Double result = ResultAccumulator(acc);
                res[_curGroupIndex] = result;
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        /// <summary>
        /// Walks the group end positions stored in the groups column between
        /// _rangeGroups.StartPosition and EndPosition, reading decimal values straight from the
        /// column's memory and writing one Double per group into _resultColumn. The indexBuf and
        /// res arguments are not read here.
        /// </summary>
        unsafe void process(Column groups, decimal[] indexBuf, Double[] res)
        {
            bool isFilter = (_filterOids != null);
            unsafe
            {
                // filterBuf stays null when there is no filter; it is only dereferenced on the
                // filtered path.
                long* filterBuf = (_filterOids == null) ? null : (long*)(_filterOids.PtrRead);
                // PtrRead is a byte pointer, so positions are scaled by MyDefs.SizeOfInt64 into
                // byte offsets before the cast to long*. Adding one entry makes EndPosition
                // inclusive: for StartPosition 4 and EndPosition 6 the loop reads entries 4, 5 and
                // 6.
                long* ptrGrEnd = ((long*)(groups.PtrRead + _rangeGroups.EndPosition * MyDefs.SizeOfInt64)) + 1;
                // Results are written one after another from the start of the result column, one
                // per group entry, in the same order as the group entries.
                Double* pRes = (Double*)(_resultColumn.PtrRead);
                Double acc;
                decimal* ptrCol = (decimal*)(_column.PtrRead);
                for (long* ptrGr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * MyDefs.SizeOfInt64); ptrGr < ptrGrEnd; ptrGr++)
                {
                    // Example: with _prevGroupValue = 2 and entries 5 and 9, the groups hold 3 and
                    // then 4 values.
                    _curGroupLen = *ptrGr - _prevGroupValue;

                    InitAccumulator(out acc);

                    // With a filter, the group's positions are not contiguous rows: each position
                    // is looked up in filterBuf to get a row number, and that single value is
                    // accumulated.
                    if (isFilter)
                    {
                        for (int j = 0; j < _curGroupLen; j++)
                        {
                            acc = Accumulate(acc, ptrCol + filterBuf[_prevGroupValue + j], 1);
                        }
                    }
                    else
                    {
                        // Without a filter the group is a contiguous run in the column, offset by
                        // _startGroupValue like the batched read, so it is passed as one pointer
                        // and length.
                        acc = Accumulate(acc, ptrCol + _prevGroupValue - _startGroupValue, _curGroupLen);
                    }

                    *pRes++ = ResultAccumulator(acc);
                    // The end of this group becomes the start of the next; _prevGroupValue must be
                    // set correctly before the first entry for the first length to be right.
                    _prevGroupValue = *ptrGr;
                }

                // The count is set once after the loop from the range length rather than from the
                // number of writes.
                _resultColumn.Count = _rangeGroups.Length;
            }
        }
        /// <summary>
        /// Base fold over values[offset .. offset + count); it returns acc unchanged, so unless a
        /// subclass overrides it the group result is the initial accumulator passed through
        /// ResultAccumulator.
        /// </summary>
        internal virtual Double Accumulate(Double acc, decimal[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// Pointer form of the fold over count consecutive values; it also returns acc unchanged in
        /// this base class.
        /// </summary>
        internal virtual unsafe Double Accumulate(Double acc, decimal* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Computes one aggregate over the whole range or filter and writes it to position 0 of the
        /// result column; buf and a are not read.
        /// </summary>
        unsafe void ProcessWithNoGrouping(decimal[] buf, Double[] a)
        {
            Double res;
            InitAccumulator(out res);

            // The read and write sessions opened here are closed in reverse order after the single
            // result is written.
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            // _curGroupLen is set to the column's full count before accumulating, as a shared
            // value the virtual accumulator methods can read.
            _curGroupLen = _column.Count;
            bool isFilter = (_filterOids != null);
            if (isFilter)
            {
                unsafe
                {
                    long* filter = (long*)(_filterOids.PtrRead);
                    decimal* pCol = (decimal*)(_column.PtrRead);
                    // Every filter entry is used as a row number into the column, one value per
                    // Accumulate call; an empty filter leaves the initial accumulator.
                    for (int i = 0; i < _filterOids.Count; i++)
                    {
                        res = Accumulate(res, pCol + filter[i], 1);
                    }
                }
            }
            else
            {
                unsafe
                {
                    // Without a filter the values are the contiguous _range, starting at
                    // _range.StartPosition shifted back by _startGroupValue and _range.Length
                    // long.
                    res = Accumulate(res, (decimal*)(_column.PtrRead) + _range.StartPosition - _startGroupValue, _range.Length);
                }
            }

            // The single aggregate always goes to position 0.
            _resultColumn.Write(0, ResultAccumulator(res));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Aggregates one group of _curGroupLen values, which the caller must set beforehand,
        /// reading it in chunks so a large group need not fit in the buffer at once.
        /// </summary>
        void ProcessGroup(decimal[] indexBuf, Double[] res)
        {
            Double acc;
            InitAccumulator(out acc);
            
            long index = 0;
            while (index < _curGroupLen)
            {
                // Chunks hold at most 100000 values, so indexBuf needs that many slots. Example: a
                // group of 250000 values is read as 100000, 100000 and 50000.
                int rCount = (int)Math.Min(_curGroupLen - index, 100000L);
                // Each chunk is read from the group start plus the values already consumed,
                // shifted back by _startGroupValue, and the same accumulator keeps running across
                // chunks.
                _column.ReadArray(_filterOids, _prevGroupValue + index - _startGroupValue, indexBuf, rCount);

                acc = Accumulate(acc, indexBuf, 0, rCount);
                index += rCount;
            }
            Double result = ResultAccumulator(acc);
            res[_curGroupIndex] = result;
            // After the single group is written the cursor moves to its end, so a following
            // batched or single-group call continues from the next group.
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }


        /// <summary>
        /// Starting value for float accumulators is zero.
        /// </summary>
        internal virtual void InitAccumulator(out float acc)
        {
            acc = 0f;
        }
        /// <summary>
        /// Float results are returned as accumulated, with no final conversion.
        /// </summary>
        internal virtual float ResultAccumulator(float acc)
        {
            return acc;
        }

        /// <summary>
        /// Pointer walk over the group entries as in the decimal overload, reading float values and
        /// writing float results.
        /// </summary>
        unsafe void process(Column groups, float[] indexBuf, float[] res)
        {
            bool isFilter = (_filterOids != null);
            unsafe
            {
                long* filterBuf = (_filterOids == null) ? null : (long*)(_filterOids.PtrRead);
                long* ptrGrEnd = ((long*)(groups.PtrRead + _rangeGroups.EndPosition * MyDefs.SizeOfInt64)) + 1;
                float* pRes = (float*)(_resultColumn.PtrRead);
                float acc;
                // The column memory is read as float elements, so the pointer offsets below count
                // values, not bytes.
                float* ptrCol = (float*)(_column.PtrRead);
                for (long* ptrGr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * MyDefs.SizeOfInt64); ptrGr < ptrGrEnd; ptrGr++)
                {
                    _curGroupLen = *ptrGr - _prevGroupValue;

                    InitAccumulator(out acc);

                    if (isFilter)
                    {
                        for (int j = 0; j < _curGroupLen; j++)
                        {
                            acc = Accumulate(acc, ptrCol + filterBuf[_prevGroupValue + j], 1);
                        }
                    }
                    else
                    {
                        acc = Accumulate(acc, ptrCol + _prevGroupValue - _startGroupValue, _curGroupLen);
                    }

                    *pRes++ = ResultAccumulator(acc);
                    _prevGroupValue = *ptrGr;
                }

                _resultColumn.Count = _rangeGroups.Length;
            }
        }
        /// <summary>
        /// Base float fold over a float slice; returns acc unchanged.
        /// </summary>
        internal virtual float Accumulate(float acc, float[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// Pointer form for float values; returns acc unchanged.
        /// </summary>
        internal virtual unsafe float Accumulate(float acc, float* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Whole-range aggregate for float values, same steps as the decimal overload.
        /// </summary>
        unsafe void ProcessWithNoGrouping(float[] buf, float[] a)
        {
            float res;
            InitAccumulator(out res);

            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            bool isFilter = (_filterOids != null);
            if (isFilter)
            {
                unsafe
                {
                    long* filter = (long*)(_filterOids.PtrRead);
                    float* pCol = (float*)(_column.PtrRead);
                    for (int i = 0; i < _filterOids.Count; i++)
                    {
                        res = Accumulate(res, pCol + filter[i], 1);
                    }
                }
            }
            else
            {
                unsafe
                {
                    res = Accumulate(res, (float*)(_column.PtrRead) + _range.StartPosition - _startGroupValue, _range.Length);
                }
            }

            _resultColumn.Write(0, ResultAccumulator(res));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }


        /// <summary>
        /// Batched group pass for int input with float results; findGroupNum decides how many
        /// groups share one read.
        /// </summary>
        void ProcessGroups(int[] indexBuf, int count, float[] res)
        {
            int maxGroup = findGroupNum(count);
            int rCount = (int)(_groupBuf[maxGroup] - _prevGroupValue);
            // The whole batch is read into indexBuf once, starting from the end of the last
            // processed group.
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, rCount);

            long indPos = 0;
            while(_curGroupIndex <= maxGroup){
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;

                float acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)indPos, (int)_curGroupLen);
                indPos += _curGroupLen;
                float result = ResultAccumulator(acc);
                res[_curGroupIndex] = result;
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        /// <summary>
        /// Per-group pointer walk for int columns; every group is folded straight from column
        /// memory.
        /// </summary>
        unsafe void process(Column groups, int[] indexBuf, float[] res)
        {
            bool isFilter = (_filterOids != null);
            unsafe
            {
                long* filterBuf = (_filterOids == null) ? null : (long*)(_filterOids.PtrRead);
                long* ptrGrEnd = ((long*)(groups.PtrRead + _rangeGroups.EndPosition * MyDefs.SizeOfInt64)) + 1;
                float* pRes = (float*)(_resultColumn.PtrRead);
                float acc;
                // The column is viewed as ints, so ptrCol + n addresses the n-th value.
                int* ptrCol = (int*)(_column.PtrRead);
                for (long* ptrGr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * MyDefs.SizeOfInt64); ptrGr < ptrGrEnd; ptrGr++)
                {
                    _curGroupLen = *ptrGr - _prevGroupValue;

                    InitAccumulator(out acc);

                    if (isFilter)
                    {
                        for (int j = 0; j < _curGroupLen; j++)
                        {
                            acc = Accumulate(acc, ptrCol + filterBuf[_prevGroupValue + j], 1);
                        }
                    }
                    else
                    {
                        acc = Accumulate(acc, ptrCol + _prevGroupValue - _startGroupValue, _curGroupLen);
                    }

                    *pRes++ = ResultAccumulator(acc);
                    _prevGroupValue = *ptrGr;
                }

                _resultColumn.Count = _rangeGroups.Length;
            }
        }
        /// <summary>
        /// Base int fold into a float accumulator; returns acc unchanged.
        /// </summary>
        internal virtual float Accumulate(float acc, int[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// Pointer form for int values; returns acc unchanged.
        /// </summary>
        internal virtual unsafe float Accumulate(float acc, int* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Whole-range aggregate for int values written to position 0 of the result column.
        /// </summary>
        unsafe void ProcessWithNoGrouping(int[] buf, float[] a)
        {
            float res;
            InitAccumulator(out res);

            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            bool isFilter = (_filterOids != null);
            if (isFilter)
            {
                unsafe
                {
                    long* filter = (long*)(_filterOids.PtrRead);
                    int* pCol = (int*)(_column.PtrRead);
                    for (int i = 0; i < _filterOids.Count; i++)
                    {
                        res = Accumulate(res, pCol + filter[i], 1);
                    }
                }
            }
            else
            {
                unsafe
                {
                    res = Accumulate(res, (int*)(_column.PtrRead) + _range.StartPosition - _startGroupValue, _range.Length);
                }
            }

            _resultColumn.Write(0, ResultAccumulator(res));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Chunked single-group fold for int values, up to 100000 values per read.
        /// </summary>
        void ProcessGroup(int[] indexBuf, float[] res)
        {
            float acc;
            InitAccumulator(out acc);
            
            long index = 0;
            while (index < _curGroupLen)
            {
                int rCount = (int)Math.Min(_curGroupLen - index, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + index - _startGroupValue, indexBuf, rCount);

                acc = Accumulate(acc, indexBuf, 0, rCount);
                index += rCount;
            }
            float result = ResultAccumulator(acc);
            res[_curGroupIndex] = result;
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }


        /// <summary>
        /// Batched group pass for short input with float results.
        /// </summary>
        void ProcessGroups(short[] indexBuf, int count, float[] res)
        {
            int maxGroup = findGroupNum(count);
            int rCount = (int)(_groupBuf[maxGroup] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, rCount);

            long indPos = 0;
            while(_curGroupIndex <= maxGroup){
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;

                float acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)indPos, (int)_curGroupLen);
                indPos += _curGroupLen;
                float result = ResultAccumulator(acc);
                res[_curGroupIndex] = result;
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        /// <summary>
        /// Per-group pointer walk for short columns.
        /// </summary>
        unsafe void process(Column groups, short[] indexBuf, float[] res)
        {
            bool isFilter = (_filterOids != null);
            unsafe
            {
                long* filterBuf = (_filterOids == null) ? null : (long*)(_filterOids.PtrRead);
                long* ptrGrEnd = ((long*)(groups.PtrRead + _rangeGroups.EndPosition * MyDefs.SizeOfInt64)) + 1;
                float* pRes = (float*)(_resultColumn.PtrRead);
                float acc;
                // The column is viewed as shorts, so offsets below count values.
                short* ptrCol = (short*)(_column.PtrRead);
                for (long* ptrGr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * MyDefs.SizeOfInt64); ptrGr < ptrGrEnd; ptrGr++)
                {
                    _curGroupLen = *ptrGr - _prevGroupValue;

                    InitAccumulator(out acc);

                    if (isFilter)
                    {
                        for (int j = 0; j < _curGroupLen; j++)
                        {
                            acc = Accumulate(acc, ptrCol + filterBuf[_prevGroupValue + j], 1);
                        }
                    }
                    else
                    {
                        acc = Accumulate(acc, ptrCol + _prevGroupValue - _startGroupValue, _curGroupLen);
                    }

                    *pRes++ = ResultAccumulator(acc);
                    _prevGroupValue = *ptrGr;
                }

                _resultColumn.Count = _rangeGroups.Length;
            }
        }
        /// <summary>
        /// Base short fold; returns acc unchanged.
        /// </summary>
        internal virtual float Accumulate(float acc, short[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// Pointer form for short values; returns acc unchanged.
        /// </summary>
        internal virtual unsafe float Accumulate(float acc, short* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Whole-range aggregate for short values.
        /// </summary>
        unsafe void ProcessWithNoGrouping(short[] buf, float[] a)
        {
            float res;
            InitAccumulator(out res);

            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            bool isFilter = (_filterOids != null);
            if (isFilter)
            {
                unsafe
                {
                    long* filter = (long*)(_filterOids.PtrRead);
                    short* pCol = (short*)(_column.PtrRead);
                    for (int i = 0; i < _filterOids.Count; i++)
                    {
                        res = Accumulate(res, pCol + filter[i], 1);
                    }
                }
            }
            else
            {
                unsafe
                {
                    res = Accumulate(res, (short*)(_column.PtrRead) + _range.StartPosition - _startGroupValue, _range.Length);
                }
            }

            _resultColumn.Write(0, ResultAccumulator(res));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Chunked single-group fold for short values.
        /// </summary>
        void ProcessGroup(short[] indexBuf, float[] res)
        {
            float acc;
            InitAccumulator(out acc);
            
            long index = 0;
            while (index < _curGroupLen)
            {
                int rCount = (int)Math.Min(_curGroupLen - index, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + index - _startGroupValue, indexBuf, rCount);

                acc = Accumulate(acc, indexBuf, 0, rCount);
                index += rCount;
            }
            float result = ResultAccumulator(acc);
            res[_curGroupIndex] = result;
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }


        /// <summary>
        /// Batched group pass for byte input with float results.
        /// </summary>
        void ProcessGroups(byte[] indexBuf, int count, float[] res)
        {
            int maxGroup = findGroupNum(count);
            int rCount = (int)(_groupBuf[maxGroup] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, rCount);

            long indPos = 0;
            while(_curGroupIndex <= maxGroup){
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;

                float acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)indPos, (int)_curGroupLen);
                indPos += _curGroupLen;
                float result = ResultAccumulator(acc);
                res[_curGroupIndex] = result;
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        /// <summary>
        /// Per-group pointer walk for byte columns.
        /// </summary>
        unsafe void process(Column groups, byte[] indexBuf, float[] res)
        {
            bool isFilter = (_filterOids != null);
            unsafe
            {
                long* filterBuf = (_filterOids == null) ? null : (long*)(_filterOids.PtrRead);
                long* ptrGrEnd = ((long*)(groups.PtrRead + _rangeGroups.EndPosition * MyDefs.SizeOfInt64)) + 1;
                float* pRes = (float*)(_resultColumn.PtrRead);
                float acc;
                // PtrRead is already a byte pointer, so no cast is needed and offsets are both
                // byte and value counts.
                byte* ptrCol = (_column.PtrRead);
                for (long* ptrGr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * MyDefs.SizeOfInt64); ptrGr < ptrGrEnd; ptrGr++)
                {
                    _curGroupLen = *ptrGr - _prevGroupValue;

                    InitAccumulator(out acc);

                    if (isFilter)
                    {
                        for (int j = 0; j < _curGroupLen; j++)
                        {
                            acc = Accumulate(acc, ptrCol + filterBuf[_prevGroupValue + j], 1);
                        }
                    }
                    else
                    {
                        acc = Accumulate(acc, ptrCol + _prevGroupValue - _startGroupValue, _curGroupLen);
                    }

                    *pRes++ = ResultAccumulator(acc);
                    _prevGroupValue = *ptrGr;
                }

                _resultColumn.Count = _rangeGroups.Length;
            }
        }
        /// <summary>
        /// Base byte fold; returns acc unchanged.
        /// </summary>
        internal virtual float Accumulate(float acc, byte[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// Pointer form for byte values; returns acc unchanged.
        /// </summary>
        internal virtual unsafe float Accumulate(float acc, byte* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Whole-range aggregate for byte values.
        /// </summary>
        unsafe void ProcessWithNoGrouping(byte[] buf, float[] a)
        {
            float res;
            InitAccumulator(out res);

            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            bool isFilter = (_filterOids != null);
            if (isFilter)
            {
                unsafe
                {
                    long* filter = (long*)(_filterOids.PtrRead);
                    byte* pCol = (_column.PtrRead);
                    for (int i = 0; i < _filterOids.Count; i++)
                    {
                        res = Accumulate(res, pCol + filter[i], 1);
                    }
                }
            }
            else
            {
                unsafe
                {
                    // The range start is added to the byte pointer directly because each value is
                    // one byte.
                    res = Accumulate(res, (_column.PtrRead) + _range.StartPosition - _startGroupValue, _range.Length);
                }
            }

            _resultColumn.Write(0, ResultAccumulator(res));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Chunked single-group fold for byte values.
        /// </summary>
        void ProcessGroup(byte[] indexBuf, float[] res)
        {
            float acc;
            InitAccumulator(out acc);
            
            long index = 0;
            while (index < _curGroupLen)
            {
                int rCount = (int)Math.Min(_curGroupLen - index, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + index - _startGroupValue, indexBuf, rCount);

                acc = Accumulate(acc, indexBuf, 0, rCount);
                index += rCount;
            }
            float result = ResultAccumulator(acc);
            res[_curGroupIndex] = result;
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }


        /// <summary>
        /// Batched group pass for char input with float results.
        /// </summary>
        void ProcessGroups(char[] indexBuf, int count, float[] res)
        {
            int maxGroup = findGroupNum(count);
            int rCount = (int)(_groupBuf[maxGroup] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, rCount);

            long indPos = 0;
            while(_curGroupIndex <= maxGroup){
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;

                float acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)indPos, (int)_curGroupLen);
                indPos += _curGroupLen;
                float result = ResultAccumulator(acc);
                res[_curGroupIndex] = result;
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        /// <summary>
        /// Per-group pointer walk for char columns.
        /// </summary>
        unsafe void process(Column groups, char[] indexBuf, float[] res)
        {
            bool isFilter = (_filterOids != null);
            unsafe
            {
                long* filterBuf = (_filterOids == null) ? null : (long*)(_filterOids.PtrRead);
                long* ptrGrEnd = ((long*)(groups.PtrRead + _rangeGroups.EndPosition * MyDefs.SizeOfInt64)) + 1;
                float* pRes = (float*)(_resultColumn.PtrRead);
                float acc;
                // The column is viewed as chars, so each offset below counts values.
                char* ptrCol = (char*)(_column.PtrRead);
                for (long* ptrGr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * MyDefs.SizeOfInt64); ptrGr < ptrGrEnd; ptrGr++)
                {
                    _curGroupLen = *ptrGr - _prevGroupValue;

                    InitAccumulator(out acc);

                    if (isFilter)
                    {
                        for (int j = 0; j < _curGroupLen; j++)
                        {
                            acc = Accumulate(acc, ptrCol + filterBuf[_prevGroupValue + j], 1);
                        }
                    }
                    else
                    {
                        acc = Accumulate(acc, ptrCol + _prevGroupValue - _startGroupValue, _curGroupLen);
                    }

                    *pRes++ = ResultAccumulator(acc);
                    _prevGroupValue = *ptrGr;
                }

                _resultColumn.Count = _rangeGroups.Length;
            }
        }
        /// <summary>
        /// Base char fold; returns acc unchanged.
        /// </summary>
        internal virtual float Accumulate(float acc, char[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// Pointer form for char values; returns acc unchanged.
        /// </summary>
        internal virtual unsafe float Accumulate(float acc, char* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Whole-range aggregate for char values.
        /// </summary>
        unsafe void ProcessWithNoGrouping(char[] buf, float[] a)
        {
            float res;
            InitAccumulator(out res);

            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            bool isFilter = (_filterOids != null);
            if (isFilter)
            {
                unsafe
                {
                    long* filter = (long*)(_filterOids.PtrRead);
                    char* pCol = (char*)(_column.PtrRead);
                    for (int i = 0; i < _filterOids.Count; i++)
                    {
                        res = Accumulate(res, pCol + filter[i], 1);
                    }
                }
            }
            else
            {
                unsafe
                {
                    res = Accumulate(res, (char*)(_column.PtrRead) + _range.StartPosition - _startGroupValue, _range.Length);
                }
            }

            _resultColumn.Write(0, ResultAccumulator(res));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Chunked single-group fold for char values.
        /// </summary>
        void ProcessGroup(char[] indexBuf, float[] res)
        {
            float acc;
            InitAccumulator(out acc);
            
            long index = 0;
            while (index < _curGroupLen)
            {
                int rCount = (int)Math.Min(_curGroupLen - index, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + index - _startGroupValue, indexBuf, rCount);

                acc = Accumulate(acc, indexBuf, 0, rCount);
                index += rCount;
            }
            float result = ResultAccumulator(acc);
            res[_curGroupIndex] = result;
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }


        /// <summary>
        /// Batched group pass for long input with float results.
        /// </summary>
        void ProcessGroups(long[] indexBuf, int count, float[] res)
        {
            int maxGroup = findGroupNum(count);
            int rCount = (int)(_groupBuf[maxGroup] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, rCount);

            long indPos = 0;
            while(_curGroupIndex <= maxGroup){
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;

                float acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)indPos, (int)_curGroupLen);
                indPos += _curGroupLen;
                float result = ResultAccumulator(acc);
                res[_curGroupIndex] = result;
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        /// <summary>
        /// Per-group pointer walk for long columns; the group entries and the column values are
        /// both read as longs.
        /// </summary>
        unsafe void process(Column groups, long[] indexBuf, float[] res)
        {
            bool isFilter = (_filterOids != null);
            unsafe
            {
                long* filterBuf = (_filterOids == null) ? null : (long*)(_filterOids.PtrRead);
                long* ptrGrEnd = ((long*)(groups.PtrRead + _rangeGroups.EndPosition * MyDefs.SizeOfInt64)) + 1;
                float* pRes = (float*)(_resultColumn.PtrRead);
                float acc;
                long* ptrCol = (long*)(_column.PtrRead);
                for (long* ptrGr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * MyDefs.SizeOfInt64); ptrGr < ptrGrEnd; ptrGr++)
                {
                    _curGroupLen = *ptrGr - _prevGroupValue;

                    InitAccumulator(out acc);

                    if (isFilter)
                    {
                        for (int j = 0; j < _curGroupLen; j++)
                        {
                            acc = Accumulate(acc, ptrCol + filterBuf[_prevGroupValue + j], 1);
                        }
                    }
                    else
                    {
                        acc = Accumulate(acc, ptrCol + _prevGroupValue - _startGroupValue, _curGroupLen);
                    }

                    *pRes++ = ResultAccumulator(acc);
                    _prevGroupValue = *ptrGr;
                }

                _resultColumn.Count = _rangeGroups.Length;
            }
        }
        /// <summary>
        /// Base long fold into a float accumulator; returns acc unchanged.
        /// </summary>
        internal virtual float Accumulate(float acc, long[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// Pointer form for long values; returns acc unchanged.
        /// </summary>
        internal virtual unsafe float Accumulate(float acc, long* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Whole-range aggregate for long values.
        /// </summary>
        unsafe void ProcessWithNoGrouping(long[] buf, float[] a)
        {
            float res;
            InitAccumulator(out res);

            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            bool isFilter = (_filterOids != null);
            if (isFilter)
            {
                unsafe
                {
                    long* filter = (long*)(_filterOids.PtrRead);
                    long* pCol = (long*)(_column.PtrRead);
                    for (int i = 0; i < _filterOids.Count; i++)
                    {
                        res = Accumulate(res, pCol + filter[i], 1);
                    }
                }
            }
            else
            {
                unsafe
                {
                    res = Accumulate(res, (long*)(_column.PtrRead) + _range.StartPosition - _startGroupValue, _range.Length);
                }
            }

            _resultColumn.Write(0, ResultAccumulator(res));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Chunked single-group fold for long values.
        /// </summary>
        void ProcessGroup(long[] indexBuf, float[] res)
        {
            float acc;
            InitAccumulator(out acc);
            
            long index = 0;
            while (index < _curGroupLen)
            {
                int rCount = (int)Math.Min(_curGroupLen - index, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + index - _startGroupValue, indexBuf, rCount);

                acc = Accumulate(acc, indexBuf, 0, rCount);
                index += rCount;
            }
            float result = ResultAccumulator(acc);
            res[_curGroupIndex] = result;
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }


        /// <summary>
        /// Batched group pass for double input with float results.
        /// </summary>
        void ProcessGroups(double[] indexBuf, int count, float[] res)
        {
            int maxGroup = findGroupNum(count);
            int rCount = (int)(_groupBuf[maxGroup] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, rCount);

            long indPos = 0;
            while(_curGroupIndex <= maxGroup){
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;

                float acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)indPos, (int)_curGroupLen);
                indPos += _curGroupLen;
                float result = ResultAccumulator(acc);
                res[_curGroupIndex] = result;
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        /// <summary>
        /// Per-group pointer walk for double columns, writing float results.
        /// </summary>
        unsafe void process(Column groups, double[] indexBuf, float[] res)
        {
            bool isFilter = (_filterOids != null);
            unsafe
            {
                long* filterBuf = (_filterOids == null) ? null : (long*)(_filterOids.PtrRead);
                long* ptrGrEnd = ((long*)(groups.PtrRead + _rangeGroups.EndPosition * MyDefs.SizeOfInt64)) + 1;
                float* pRes = (float*)(_resultColumn.PtrRead);
                float acc;
                double* ptrCol = (double*)(_column.PtrRead);
                for (long* ptrGr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * MyDefs.SizeOfInt64); ptrGr < ptrGrEnd; ptrGr++)
                {
                    _curGroupLen = *ptrGr - _prevGroupValue;

                    InitAccumulator(out acc);

                    if (isFilter)
                    {
                        for (int j = 0; j < _curGroupLen; j++)
                        {
                            acc = Accumulate(acc, ptrCol + filterBuf[_prevGroupValue + j], 1);
                        }
                    }
                    else
                    {
                        acc = Accumulate(acc, ptrCol + _prevGroupValue - _startGroupValue, _curGroupLen);
                    }

                    *pRes++ = ResultAccumulator(acc);
                    _prevGroupValue = *ptrGr;
                }

                _resultColumn.Count = _rangeGroups.Length;
            }
        }
        /// <summary>
        /// Base double fold into a float accumulator; returns acc unchanged.
        /// </summary>
        internal virtual float Accumulate(float acc, double[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// Pointer form for double values; returns acc unchanged.
        /// </summary>
        internal virtual unsafe float Accumulate(float acc, double* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Whole-range aggregate for double values.
        /// </summary>
        unsafe void ProcessWithNoGrouping(double[] buf, float[] a)
        {
            float res;
            InitAccumulator(out res);

            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;
            bool isFilter = (_filterOids != null);
            if (isFilter)
            {
                unsafe
                {
                    long* filter = (long*)(_filterOids.PtrRead);
                    double* pCol = (double*)(_column.PtrRead);
                    for (int i = 0; i < _filterOids.Count; i++)
                    {
                        res = Accumulate(res, pCol + filter[i], 1);
                    }
                }
            }
            else
            {
                unsafe
                {
                    res = Accumulate(res, (double*)(_column.PtrRead) + _range.StartPosition - _startGroupValue, _range.Length);
                }
            }

            _resultColumn.Write(0, ResultAccumulator(res));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Chunked single-group fold for double values; like the other overloads, it leaves
        /// _prevGroupValue and _curGroupIndex on the next group.
        /// </summary>
        void ProcessGroup(double[] indexBuf, float[] res)
        {
            float acc;
            InitAccumulator(out acc);
            
            long index = 0;
            while (index < _curGroupLen)
            {
                int rCount = (int)Math.Min(_curGroupLen - index, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + index - _startGroupValue, indexBuf, rCount);

                acc = Accumulate(acc, indexBuf, 0, rCount);
                index += rCount;
            }
            float result = ResultAccumulator(acc);
            res[_curGroupIndex] = result;
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
    }
}
