/*
 * Computes grouped aggregates by folding each group's source values into an accumulator and
 * storing one result per group, or a single result when there is no grouping. Decimal sources give
 * float results; every other source type, float included, gives decimal results, though the float
 * region also has a float-to-float pair. Groups are described by cumulative end positions. The
 * fields _prevGroupValue (current group start), _curGroupIndex and _curGroupLen carry state from
 * call to call, so groups are handled strictly in order. Buffered paths copy values into indexBuf
 * through ReadArray, while the unsafe paths read column memory directly, optionally through the
 * filter oids. The actual aggregate comes from overrides of the virtual InitAccumulator,
 * Accumulate and ResultAccumulator hooks.
 */
using System;
using System.Linq;
using C1.DataEngine;

namespace C1.DataEngine
{
    internal partial class GroupOperation : BaseGroupOperation, IColumnNameContainer
    {
        #region float
        /// <summary>
        /// Folds one group of _curGroupLen values, which the caller must set first, starting at
        /// source position _prevGroupValue. Values are read into indexBuf at most 100000 at a time,
        /// so indexBuf needs at least that many slots or the group length, whichever is smaller.
        /// Example: a group of 250000 values takes reads of 100000, 100000 and 50000, all folded
        /// into one accumulator. A zero-length group skips the loop and stores the result of the
        /// initial accumulator.
        /// </summary>
        private void ProcessGroup(float[] indexBuf, float[] res)
        {
            float acc;
            InitAccumulator(out acc);
            long offset = 0;
            while (offset < _curGroupLen)
            {
                // The cast to int cannot overflow because the value is capped at 100000.
                int cur = (int)Math.Min((_curGroupLen - offset), 100000);
                // The read position is relative to _startGroupValue, the first source position
                // this operation covers, and offset moves it forward one chunk at a time within
                // the group.
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, cur);
                // Each chunk lands at index 0 of indexBuf and overwrites the previous chunk, so
                // only the first cur entries are folded.
                acc = Accumulate(acc, indexBuf, 0, cur);
                offset += cur;
            }
            // The result slot is the group's index, so res is indexed by group, not by row.
            res[_curGroupIndex] = ResultAccumulator(acc);
            // _groupBuf holds each group's exclusive end position, so this group's end becomes the
            // next group's start. Together with the index increment, this lets the next call
            // continue where this one stopped.
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Handles a run of consecutive groups with a single read instead of one read per group. It
        /// copies every value from _prevGroupValue through the end of group endGroupIndex, then
        /// folds each group from its own slice of indexBuf. Example: with _prevGroupValue 10 and
        /// the next two ends in _groupBuf at 13 and 18, from is 8. The first group uses
        /// indexBuf[0..2] and the second uses indexBuf[3..7]. indexBuf must hold at least from
        /// values.
        /// </summary>
        private void ProcessGroups(float[] indexBuf, int count, float[] res)
        {
            int endGroupIndex = findGroupNum(count);
            // from is a count of values, not a position: it is the distance from the current start
            // to the end of the last group in the batch.
            int from = (int)(_groupBuf[endGroupIndex] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, from); 
            long offset = 0;

            // The bound is inclusive, so the group at endGroupIndex is processed too.
            while (_curGroupIndex <= endGroupIndex)
            {
                // The length is the gap between consecutive end positions, and it is written to
                // the shared field so _curGroupLen always describes the group being folded.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                float acc;
                // A fresh accumulator for each group keeps the groups independent; reusing one
                // would carry totals from one group into the next.
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                // offset walks through indexBuf in step with the boundaries, so after the last
                // group it equals from.
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
        #endregion float

        #region decimal
        /// <summary>
        /// Same chunked single-group fold as the float version, but over decimal source values with
        /// a float accumulator and float results. The 100000-value chunk cap and the boundary
        /// advance work the same way.
        /// </summary>
        private void ProcessGroup(decimal[] indexBuf, float[] res)
        {
            float acc;
            InitAccumulator(out acc);
            long offset = 0;
            while (offset < _curGroupLen)
            {
                int cur = (int)Math.Min((_curGroupLen - offset), 100000);
                // Each read starts offset values into the group, measured from _startGroupValue.
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, cur);
                acc = Accumulate(acc, indexBuf, 0, cur);
                offset += cur;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            // The group's end becomes the start of the next ProcessGroup or ProcessGroups call.
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batched multi-group fold for decimal sources into float results. One ReadArray call
        /// covers every group up to endGroupIndex, and each group is then folded from its own
        /// slice.
        /// </summary>
        private void ProcessGroups(decimal[] indexBuf, int count, float[] res)
        {
            int endGroupIndex = findGroupNum(count);
            // This is the value count for the whole batch; indexBuf has to be at least this large.
            int from = (int)(_groupBuf[endGroupIndex] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, from); 
            long offset = 0;

            while (_curGroupIndex <= endGroupIndex)
            {
                // The group's length comes from the difference of end positions and is kept in the
                // shared field.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                float acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }


        /// <summary>
        /// Grouped fold that reads the source column's memory through pointers instead of copying
        /// it into indexBuf. It walks the group end positions in the groups column from
        /// _rangeGroups.StartPosition through EndPosition, folds each group, and writes the results
        /// one after another from the start of the result column. _prevGroupValue must hold the
        /// start of the first group in the range before the call.
        /// </summary>
        private unsafe void process(Column groups, decimal[] indexBuf, float[] res)
        {
            long* pDa;
            long* end;
            float* pRa;
            float acc;
            decimal* pDataColumn;
            // Without a filter, pDa is set to null; every dereference of it is guarded by
            // isFilter.
            bool isFilter = _filterOids != null;
            if (isFilter) 
                pDa = (long*)_filterOids.PtrRead;
            else
                pDa = (long*)0;
            
            // end points one long past the entry at EndPosition, so the loop's < test includes
            // EndPosition. Example: StartPosition 2 and EndPosition 4 visit entries 2, 3 and 4,
            // which is three groups.
            end = (long*)((byte*)groups.PtrRead + (_rangeGroups.EndPosition * sizeof(long)) + sizeof(long));
            pRa = (float*)_resultColumn.PtrRead;
            pDataColumn = (decimal*)_column.PtrRead;
            // Offsets are computed in bytes and scaled by sizeof(long), which is the same as
            // indexing a long pointer by position.
            for (long* gp = (long*)((byte*)groups.PtrRead + (_rangeGroups.StartPosition * sizeof(long))); gp < end; gp++)
            {
                // A group's length is the gap between this end position and the previous one;
                // equal ends give an empty group.
                _curGroupLen = *gp - _prevGroupValue;
                InitAccumulator(out acc);
                // With a filter, row j of the group is looked up in the filter oids at position
                // _prevGroupValue + j, and that oid is used directly as an index into the data
                // column. Values are folded one per call. Without a filter, the group is one
                // contiguous span shifted by _startGroupValue.
                if (isFilter)
                {
                    for (int j = 0; j < _curGroupLen; j++)
                        acc = Accumulate(acc, pDataColumn + pDa[_prevGroupValue + j], 1);
                }
                else
                   acc = Accumulate(acc, pDataColumn + _prevGroupValue - _startGroupValue, _curGroupLen);
                *(pRa++) = ResultAccumulator(acc);
                // Moving to this group's end makes it the next group's start, and leaves
                // _prevGroupValue at the range end after the loop.
                _prevGroupValue = *gp;
            }
            // The count is set from the range length; the loop writes exactly one result per entry
            // in that range.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array hook that folds count values starting at offset. The base version returns acc
        /// unchanged, so without an override each group's result is just the initial accumulator
        /// passed through ResultAccumulator.
        /// </summary>
        internal virtual float Accumulate(float acc, decimal[] values, int offset, int count) { return acc; }
        /// <summary>
        /// Pointer hook used by the unsafe paths. count is a long, and the filter paths call it
        /// with a count of 1 for each row.
        /// </summary>
        internal virtual unsafe float Accumulate(float acc, decimal* values, long count) { return acc; }


        /// <summary>
        /// Computes one aggregate over the whole input and writes it at position 0 of the result
        /// column. The column pointers are used only between the BeginRead/BeginWrite calls and
        /// their matching End calls, and the End calls run in the reverse order of the Begin calls.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(decimal[] buf, float[] a)
        {
            float acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            // The whole column's count goes into the shared group-length field, treating the
            // entire column as one group.
            _curGroupLen = _column.Count;

            long i;
            bool isFilter = _filterOids != null;
            
            // With a filter, each oid in _filterOids selects one row, so only the filtered rows
            // are folded, one value per call. Without a filter, the _range.Length values starting
            // at _range.StartPosition, shifted by _startGroupValue, are folded in a single call.
            if (isFilter)
            {
                long* pDa = (long*)_filterOids.PtrRead;
                decimal* pDataColumn = (decimal*)_column.PtrRead;
                for (i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, pDataColumn + pDa[i], 1);
            }
            else
                acc = Accumulate(acc, (decimal*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

            // A single result is written at slot 0, whatever the number of input rows.
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }
        #endregion decimal

        /// <summary>
        /// The base seed for decimal accumulators is zero; an override can choose another start
        /// value.
        /// </summary>
        internal virtual void InitAccumulator(out decimal acc) { acc = 0m; }
        /// <summary>
        /// The base finishing step returns the accumulator unchanged. Every decimal-result path in
        /// this class passes each final accumulator through here before storing it.
        /// </summary>
        internal virtual decimal ResultAccumulator(decimal acc) { return acc; }

        #region long
        /// <summary>
        /// Chunked fold of one group of long values into a decimal accumulator. The caller sets
        /// _curGroupLen, and the group starts at _prevGroupValue.
        /// </summary>
        private void ProcessGroup(long[] indexBuf, decimal[] res)
        {
            Decimal acc;
            InitAccumulator(out acc);
            long offset = 0;
            while (offset < _curGroupLen)
            {
                // Capping each read at 100000 values bounds the size of indexBuf no matter how
                // large the group is.
                int cur = (int)Math.Min((_curGroupLen - offset), 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, cur);
                acc = Accumulate(acc, indexBuf, 0, cur);
                offset += cur;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batched fold for long sources: a single read spans several groups, and each group is
        /// folded from its slice at offset.
        /// </summary>
        private void ProcessGroups(long[] indexBuf, int count, decimal[] res)
        {
            int endGroupIndex = findGroupNum(count);
            // Example: with the batch starting at 0 and endGroupIndex ending at 40, 40 values are
            // read at once.
            int from = (int)(_groupBuf[endGroupIndex] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, from); 
            long offset = 0;

            while (_curGroupIndex <= endGroupIndex)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                Decimal acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }


        /// <summary>
        /// Pointer fold over the memory of a long column, producing one decimal result per group
        /// end in the _rangeGroups span of the groups column.
        /// </summary>
        private unsafe void process(Column groups, long[] indexBuf, decimal[] res)
        {
            long* pDa;
            long* end;
            decimal* pRa;
            decimal acc;
            long* pDataColumn;
            bool isFilter = _filterOids != null;
            if (isFilter) 
                pDa = (long*)_filterOids.PtrRead;
            else
                pDa = (long*)0;
            
            // The end pointer is exclusive, one entry past EndPosition, so the last group in the
            // range is included.
            end = (long*)((byte*)groups.PtrRead + (_rangeGroups.EndPosition * sizeof(long)) + sizeof(long));
            pRa = (decimal*)_resultColumn.PtrRead;
            pDataColumn = (long*)_column.PtrRead;
            for (long* gp = (long*)((byte*)groups.PtrRead + (_rangeGroups.StartPosition * sizeof(long))); gp < end; gp++)
            {
                // The length is the difference between this group's end and the previous end held
                // in _prevGroupValue.
                _curGroupLen = *gp - _prevGroupValue;
                InitAccumulator(out acc);
                if (isFilter)
                {
                    for (int j = 0; j < _curGroupLen; j++)
                        acc = Accumulate(acc, pDataColumn + pDa[_prevGroupValue + j], 1);
                }
                else
                   acc = Accumulate(acc, pDataColumn + _prevGroupValue - _startGroupValue, _curGroupLen);
                *(pRa++) = ResultAccumulator(acc);
                _prevGroupValue = *gp;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array hook for long values; the base version leaves the accumulator untouched.
        /// </summary>
        internal virtual decimal Accumulate(decimal acc, long[] values, int offset, int count) { return acc; }
        /// <summary>
        /// Pointer hook for long values, called once per group without a filter and once per row
        /// with one.
        /// </summary>
        internal virtual unsafe decimal Accumulate(decimal acc, long* values, long count) { return acc; }


        /// <summary>
        /// Ungrouped aggregate over long values, either all filtered rows or the contiguous _range
        /// span, stored at slot 0.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(long[] buf, decimal[] a)
        {
            Decimal acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;

            long i;
            bool isFilter = _filterOids != null;
            
            if (isFilter)
            {
                long* pDa = (long*)_filterOids.PtrRead;
                long* pDataColumn = (long*)_column.PtrRead;
                for (i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, pDataColumn + pDa[i], 1);
            }
            else
                acc = Accumulate(acc, (long*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

            // The result is written before the column locks are released in reverse order.
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }
        #endregion long

        #region int
        /// <summary>
        /// Chunked fold of one group of int values into a decimal accumulator, storing the result
        /// at res[_curGroupIndex].
        /// </summary>
        private void ProcessGroup(int[] indexBuf, decimal[] res)
        {
            Decimal acc;
            InitAccumulator(out acc);
            long offset = 0;
            while (offset < _curGroupLen)
            {
                int cur = (int)Math.Min((_curGroupLen - offset), 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, cur);
                acc = Accumulate(acc, indexBuf, 0, cur);
                offset += cur;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            // Incrementing the group index means consecutive calls fill res in group order.
            _curGroupIndex++;
        }

        /// <summary>
        /// Batched fold for int sources; groups up to findGroupNum(count) are read together and
        /// then split by their end positions.
        /// </summary>
        private void ProcessGroups(int[] indexBuf, int count, decimal[] res)
        {
            int endGroupIndex = findGroupNum(count);
            int from = (int)(_groupBuf[endGroupIndex] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, from); 
            long offset = 0;

            while (_curGroupIndex <= endGroupIndex)
            {
                // Example: ends 5 then 9 after a start of 0 give lengths 5 and 4 at offsets 0 and
                // 5.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                Decimal acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }


        /// <summary>
        /// Pointer fold over int column memory, writing consecutive decimal results from the start
        /// of the result column.
        /// </summary>
        private unsafe void process(Column groups, int[] indexBuf, decimal[] res)
        {
            long* pDa;
            long* end;
            decimal* pRa;
            decimal acc;
            int* pDataColumn;
            bool isFilter = _filterOids != null;
            if (isFilter) 
                pDa = (long*)_filterOids.PtrRead;
            else
                pDa = (long*)0;
            
            end = (long*)((byte*)groups.PtrRead + (_rangeGroups.EndPosition * sizeof(long)) + sizeof(long));
            pRa = (decimal*)_resultColumn.PtrRead;
            pDataColumn = (int*)_column.PtrRead;
            for (long* gp = (long*)((byte*)groups.PtrRead + (_rangeGroups.StartPosition * sizeof(long))); gp < end; gp++)
            {
                _curGroupLen = *gp - _prevGroupValue;
                InitAccumulator(out acc);
                if (isFilter)
                {
                    // In the filter loop, j counts positions within the group, and pDa maps each
                    // position to a row of the data column.
                    for (int j = 0; j < _curGroupLen; j++)
                        acc = Accumulate(acc, pDataColumn + pDa[_prevGroupValue + j], 1);
                }
                else
                   acc = Accumulate(acc, pDataColumn + _prevGroupValue - _startGroupValue, _curGroupLen);
                *(pRa++) = ResultAccumulator(acc);
                _prevGroupValue = *gp;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array hook for int values; the base version returns acc as is.
        /// </summary>
        internal virtual decimal Accumulate(decimal acc, int[] values, int offset, int count) { return acc; }
        /// <summary>
        /// Pointer hook for int values, reached from process and ProcessWithNoGrouping.
        /// </summary>
        internal virtual unsafe decimal Accumulate(decimal acc, int* values, long count) { return acc; }


        /// <summary>
        /// Ungrouped aggregate over int values, written as a single decimal at slot 0.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(int[] buf, decimal[] a)
        {
            Decimal acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;

            long i;
            bool isFilter = _filterOids != null;
            
            if (isFilter)
            {
                long* pDa = (long*)_filterOids.PtrRead;
                int* pDataColumn = (int*)_column.PtrRead;
                // The loop runs once for each filter oid, so the filter's count sets how many
                // values are folded.
                for (i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, pDataColumn + pDa[i], 1);
            }
            else
                acc = Accumulate(acc, (int*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }
        #endregion int

        #region short
        /// <summary>
        /// Chunked fold of one group of short values into a decimal accumulator.
        /// </summary>
        private void ProcessGroup(short[] indexBuf, decimal[] res)
        {
            Decimal acc;
            InitAccumulator(out acc);
            long offset = 0;
            while (offset < _curGroupLen)
            {
                int cur = (int)Math.Min((_curGroupLen - offset), 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, cur);
                acc = Accumulate(acc, indexBuf, 0, cur);
                // offset counts values consumed within the group and ends equal to _curGroupLen.
                offset += cur;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batched fold for short sources; indexBuf must hold every value from the current start to
        /// the batch end.
        /// </summary>
        private void ProcessGroups(short[] indexBuf, int count, decimal[] res)
        {
            int endGroupIndex = findGroupNum(count);
            int from = (int)(_groupBuf[endGroupIndex] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, from); 
            long offset = 0;

            while (_curGroupIndex <= endGroupIndex)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                Decimal acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }


        /// <summary>
        /// Pointer fold over short column memory, one decimal result per group end in the range.
        /// </summary>
        private unsafe void process(Column groups, short[] indexBuf, decimal[] res)
        {
            long* pDa;
            long* end;
            decimal* pRa;
            decimal acc;
            short* pDataColumn;
            bool isFilter = _filterOids != null;
            if (isFilter) 
                pDa = (long*)_filterOids.PtrRead;
            else
                pDa = (long*)0;
            
            end = (long*)((byte*)groups.PtrRead + (_rangeGroups.EndPosition * sizeof(long)) + sizeof(long));
            pRa = (decimal*)_resultColumn.PtrRead;
            pDataColumn = (short*)_column.PtrRead;
            for (long* gp = (long*)((byte*)groups.PtrRead + (_rangeGroups.StartPosition * sizeof(long))); gp < end; gp++)
            {
                _curGroupLen = *gp - _prevGroupValue;
                InitAccumulator(out acc);
                if (isFilter)
                {
                    for (int j = 0; j < _curGroupLen; j++)
                        acc = Accumulate(acc, pDataColumn + pDa[_prevGroupValue + j], 1);
                }
                else
                   acc = Accumulate(acc, pDataColumn + _prevGroupValue - _startGroupValue, _curGroupLen);
                *(pRa++) = ResultAccumulator(acc);
                // After the loop this holds the end of the last group in the range, ready for the
                // next range.
                _prevGroupValue = *gp;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array hook for short values; the base version does not change acc.
        /// </summary>
        internal virtual decimal Accumulate(decimal acc, short[] values, int offset, int count) { return acc; }
        /// <summary>
        /// Pointer hook for short values.
        /// </summary>
        internal virtual unsafe decimal Accumulate(decimal acc, short* values, long count) { return acc; }


        /// <summary>
        /// Ungrouped aggregate over short values, written as one decimal at slot 0.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(short[] buf, decimal[] a)
        {
            Decimal acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;

            long i;
            bool isFilter = _filterOids != null;
            
            if (isFilter)
            {
                long* pDa = (long*)_filterOids.PtrRead;
                short* pDataColumn = (short*)_column.PtrRead;
                for (i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, pDataColumn + pDa[i], 1);
            }
            else
                acc = Accumulate(acc, (short*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }
        #endregion short

        #region byte
        /// <summary>
        /// Chunked fold of one group of byte values into a decimal accumulator.
        /// </summary>
        private void ProcessGroup(byte[] indexBuf, decimal[] res)
        {
            Decimal acc;
            InitAccumulator(out acc);
            long offset = 0;
            while (offset < _curGroupLen)
            {
                int cur = (int)Math.Min((_curGroupLen - offset), 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, cur);
                acc = Accumulate(acc, indexBuf, 0, cur);
                offset += cur;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batched fold for byte sources, with one read for all groups through endGroupIndex.
        /// </summary>
        private void ProcessGroups(byte[] indexBuf, int count, decimal[] res)
        {
            int endGroupIndex = findGroupNum(count);
            int from = (int)(_groupBuf[endGroupIndex] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, from); 
            long offset = 0;

            while (_curGroupIndex <= endGroupIndex)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                Decimal acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }


        /// <summary>
        /// Pointer fold over byte column memory; byte pointer arithmetic here steps one element at
        /// a time, like every typed pointer.
        /// </summary>
        private unsafe void process(Column groups, byte[] indexBuf, decimal[] res)
        {
            long* pDa;
            long* end;
            decimal* pRa;
            decimal acc;
            byte* pDataColumn;
            bool isFilter = _filterOids != null;
            if (isFilter) 
                pDa = (long*)_filterOids.PtrRead;
            else
                pDa = (long*)0;
            
            // The group-end column is read as longs even though the data is bytes, so its offsets
            // are scaled by sizeof(long).
            end = (long*)((byte*)groups.PtrRead + (_rangeGroups.EndPosition * sizeof(long)) + sizeof(long));
            pRa = (decimal*)_resultColumn.PtrRead;
            pDataColumn = (byte*)_column.PtrRead;
            for (long* gp = (long*)((byte*)groups.PtrRead + (_rangeGroups.StartPosition * sizeof(long))); gp < end; gp++)
            {
                _curGroupLen = *gp - _prevGroupValue;
                InitAccumulator(out acc);
                if (isFilter)
                {
                    for (int j = 0; j < _curGroupLen; j++)
                        acc = Accumulate(acc, pDataColumn + pDa[_prevGroupValue + j], 1);
                }
                else
                   acc = Accumulate(acc, pDataColumn + _prevGroupValue - _startGroupValue, _curGroupLen);
                *(pRa++) = ResultAccumulator(acc);
                _prevGroupValue = *gp;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array hook for byte values; the base version returns acc unchanged.
        /// </summary>
        internal virtual decimal Accumulate(decimal acc, byte[] values, int offset, int count) { return acc; }
        /// <summary>
        /// Pointer hook for byte values.
        /// </summary>
        internal virtual unsafe decimal Accumulate(decimal acc, byte* values, long count) { return acc; }


        /// <summary>
        /// Ungrouped aggregate over byte values, stored at slot 0 of the result column.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(byte[] buf, decimal[] a)
        {
            Decimal acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;

            long i;
            bool isFilter = _filterOids != null;
            
            if (isFilter)
            {
                long* pDa = (long*)_filterOids.PtrRead;
                byte* pDataColumn = (byte*)_column.PtrRead;
                for (i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, pDataColumn + pDa[i], 1);
            }
            else
                acc = Accumulate(acc, (byte*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }
        #endregion byte

        #region char
        /// <summary>
        /// Chunked fold of one group of char values into a decimal accumulator.
        /// </summary>
        private void ProcessGroup(char[] indexBuf, decimal[] res)
        {
            Decimal acc;
            InitAccumulator(out acc);
            long offset = 0;
            while (offset < _curGroupLen)
            {
                int cur = (int)Math.Min((_curGroupLen - offset), 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, cur);
                acc = Accumulate(acc, indexBuf, 0, cur);
                offset += cur;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batched fold for char sources, splitting one read into groups by their end positions.
        /// </summary>
        private void ProcessGroups(char[] indexBuf, int count, decimal[] res)
        {
            int endGroupIndex = findGroupNum(count);
            int from = (int)(_groupBuf[endGroupIndex] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, from); 
            long offset = 0;

            while (_curGroupIndex <= endGroupIndex)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                Decimal acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }


        /// <summary>
        /// Pointer fold over char column memory, writing one decimal result per group.
        /// </summary>
        private unsafe void process(Column groups, char[] indexBuf, decimal[] res)
        {
            long* pDa;
            long* end;
            decimal* pRa;
            decimal acc;
            char* pDataColumn;
            bool isFilter = _filterOids != null;
            if (isFilter) 
                pDa = (long*)_filterOids.PtrRead;
            else
                pDa = (long*)0;
            
            end = (long*)((byte*)groups.PtrRead + (_rangeGroups.EndPosition * sizeof(long)) + sizeof(long));
            pRa = (decimal*)_resultColumn.PtrRead;
            pDataColumn = (char*)_column.PtrRead;
            for (long* gp = (long*)((byte*)groups.PtrRead + (_rangeGroups.StartPosition * sizeof(long))); gp < end; gp++)
            {
                _curGroupLen = *gp - _prevGroupValue;
                InitAccumulator(out acc);
                if (isFilter)
                {
                    for (int j = 0; j < _curGroupLen; j++)
                        acc = Accumulate(acc, pDataColumn + pDa[_prevGroupValue + j], 1);
                }
                else
                   acc = Accumulate(acc, pDataColumn + _prevGroupValue - _startGroupValue, _curGroupLen);
                *(pRa++) = ResultAccumulator(acc);
                _prevGroupValue = *gp;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array hook for char values; the base version returns acc unchanged.
        /// </summary>
        internal virtual decimal Accumulate(decimal acc, char[] values, int offset, int count) { return acc; }
        /// <summary>
        /// Pointer hook for char values.
        /// </summary>
        internal virtual unsafe decimal Accumulate(decimal acc, char* values, long count) { return acc; }


        /// <summary>
        /// Ungrouped aggregate over char values, stored at slot 0.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(char[] buf, decimal[] a)
        {
            Decimal acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;

            long i;
            bool isFilter = _filterOids != null;
            
            if (isFilter)
            {
                long* pDa = (long*)_filterOids.PtrRead;
                char* pDataColumn = (char*)_column.PtrRead;
                for (i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, pDataColumn + pDa[i], 1);
            }
            else
                acc = Accumulate(acc, (char*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }
        #endregion char

        #region double
        /// <summary>
        /// Chunked fold of one group of double values into a decimal accumulator; the conversion,
        /// if any, is left to the Accumulate override.
        /// </summary>
        private void ProcessGroup(double[] indexBuf, decimal[] res)
        {
            Decimal acc;
            InitAccumulator(out acc);
            long offset = 0;
            while (offset < _curGroupLen)
            {
                int cur = (int)Math.Min((_curGroupLen - offset), 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, cur);
                acc = Accumulate(acc, indexBuf, 0, cur);
                offset += cur;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Batched fold for double sources, one read followed by a fold of each group's slice.
        /// </summary>
        private void ProcessGroups(double[] indexBuf, int count, decimal[] res)
        {
            int endGroupIndex = findGroupNum(count);
            int from = (int)(_groupBuf[endGroupIndex] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, from); 
            long offset = 0;

            while (_curGroupIndex <= endGroupIndex)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                Decimal acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }


        /// <summary>
        /// Pointer fold over double column memory, producing decimal results in group order.
        /// </summary>
        private unsafe void process(Column groups, double[] indexBuf, decimal[] res)
        {
            long* pDa;
            long* end;
            decimal* pRa;
            decimal acc;
            double* pDataColumn;
            bool isFilter = _filterOids != null;
            if (isFilter) 
                pDa = (long*)_filterOids.PtrRead;
            else
                pDa = (long*)0;
            
            end = (long*)((byte*)groups.PtrRead + (_rangeGroups.EndPosition * sizeof(long)) + sizeof(long));
            pRa = (decimal*)_resultColumn.PtrRead;
            pDataColumn = (double*)_column.PtrRead;
            for (long* gp = (long*)((byte*)groups.PtrRead + (_rangeGroups.StartPosition * sizeof(long))); gp < end; gp++)
            {
                _curGroupLen = *gp - _prevGroupValue;
                InitAccumulator(out acc);
                if (isFilter)
                {
                    for (int j = 0; j < _curGroupLen; j++)
                        acc = Accumulate(acc, pDataColumn + pDa[_prevGroupValue + j], 1);
                }
                else
                   acc = Accumulate(acc, pDataColumn + _prevGroupValue - _startGroupValue, _curGroupLen);
                *(pRa++) = ResultAccumulator(acc);
                _prevGroupValue = *gp;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array hook for double values; the base version returns acc unchanged.
        /// </summary>
        internal virtual decimal Accumulate(decimal acc, double[] values, int offset, int count) { return acc; }
        /// <summary>
        /// Pointer hook for double values.
        /// </summary>
        internal virtual unsafe decimal Accumulate(decimal acc, double* values, long count) { return acc; }


        /// <summary>
        /// Ungrouped aggregate over double values, stored at slot 0.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(double[] buf, decimal[] a)
        {
            Decimal acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;

            long i;
            bool isFilter = _filterOids != null;
            
            if (isFilter)
            {
                long* pDa = (long*)_filterOids.PtrRead;
                double* pDataColumn = (double*)_column.PtrRead;
                for (i = 0; i < _filterOids.Count; i++)
                    acc = Accumulate(acc, pDataColumn + pDa[i], 1);
            }
            else
                acc = Accumulate(acc, (double*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead(true);
            _resultColumn.EndWrite(true);
        }
        #endregion double

        #region float
        /// <summary>
        /// Pointer fold over float column memory into decimal results; this float-to-decimal region
        /// has only the pointer path and its two hooks.
        /// </summary>
        private unsafe void process(Column groups, float[] indexBuf, decimal[] res)
        {
            long* pDa;
            long* end;
            decimal* pRa;
            decimal acc;
            float* pDataColumn;
            bool isFilter = _filterOids != null;
            if (isFilter)
                pDa = (long*)_filterOids.PtrRead;
            else
                pDa = (long*)0;

            end = (long*)((byte*)groups.PtrRead + (_rangeGroups.EndPosition * sizeof(long)) + sizeof(long));
            pRa = (decimal*)_resultColumn.PtrRead;
            pDataColumn = (float*)_column.PtrRead;
            // The walk starts at the first group end in the range, and _prevGroupValue supplies
            // that group's start.
            for (long* gp = (long*)((byte*)groups.PtrRead + (_rangeGroups.StartPosition * sizeof(long))); gp < end; gp++)
            {
                _curGroupLen = *gp - _prevGroupValue;
                InitAccumulator(out acc);
                if (isFilter)
                {
                    for (int j = 0; j < _curGroupLen; j++)
                        acc = Accumulate(acc, pDataColumn + pDa[_prevGroupValue + j], 1);
                }
                else
                   acc = Accumulate(acc, pDataColumn + _prevGroupValue - _startGroupValue, _curGroupLen);
                *(pRa++) = ResultAccumulator(acc);
                _prevGroupValue = *gp;
            }
            // The result count equals the number of group ends visited.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array hook for float values accumulated as decimal; the base version returns acc
        /// unchanged.
        /// </summary>
        internal virtual decimal Accumulate(decimal acc, float[] values, int offset, int count) { return acc; }
        /// <summary>
        /// Pointer hook for float values accumulated as decimal, called by the process method
        /// above.
        /// </summary>
        internal virtual unsafe decimal Accumulate(decimal acc, float* values, long count) { return acc; }
        #endregion float
    }
}
