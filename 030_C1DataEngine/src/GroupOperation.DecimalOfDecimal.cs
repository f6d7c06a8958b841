/*
 * Computes decimal aggregates over a float or decimal column, either one value for the whole range
 * or one value per group. Group ends are cumulative row positions, read from `_groupBuf` or a
 * groups column. Each group's length is its end minus `_prevGroupValue`, which is then moved to
 * that end, so groups must be processed in order. `_startGroupValue` shifts absolute positions to
 * the column's loaded data. Each aggregate is built by `InitAccumulator`, then `Accumulate` calls,
 * then `ResultAccumulator`.
 */
using System;
using System.Linq;

namespace C1.DataEngine
{
    internal partial class GroupOperation : BaseGroupOperation, IColumnNameContainer
    {
        #region Group Operation

        /// <summary>
        /// Reduces the selected rows to one value, written at index 0 of the result column. The
        /// column pointers are used only between `BeginRead` and `EndRead`.
        /// </summary>
        unsafe void ProcessWithNoGrouping(float[] buf, decimal[] a)
        {
            decimal acc;

            InitAccumulator(out acc);

            _resultColumn.BeginWrite(true);

            _column.BeginRead(true);
            _curGroupLen = _column.Count;

            if (_filterOids != null)
            {
                // With a filter, each listed row id is added one value at a time. Without a
                // filter, the contiguous `_range` is added in one call, offset by
                // `_startGroupValue`.
                long* filterOids = (long*)_filterOids.PtrRead;
                float* valuePtr = (float*)_column.PtrRead;
                for (long p = 0; p < _filterOids.Count; p++)
                    acc = Accumulate(acc, valuePtr + filterOids[p], 1);
            }
            else
                acc = Accumulate(acc, ((float*)_column.PtrRead) + _range.StartPosition - _startGroupValue, _range.Length);

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead(true);

            _resultColumn.EndWrite(true);

        }

        /// <summary>
        /// Aggregates one group that may be too long for the buffer. It reads at most 100000 values
        /// per pass. For example, a 250000-row group is read in chunks of 100000, 100000 and 50000,
        /// all added to the same accumulator.
        /// </summary>
        void ProcessGroup(float[] indexBuf, decimal[] res)
        {
            decimal acc;

            InitAccumulator(out acc);

            long dataCounter = 0;
            while (dataCounter < _curGroupLen)
            {
                int t = (int)Math.Min(_curGroupLen - dataCounter, 100000);

                _column.ReadArray(_filterOids, _prevGroupValue + dataCounter - _startGroupValue, indexBuf, t);
                acc = Accumulate(acc, indexBuf, 0, t);

                dataCounter += t;
            }

            // Moves `_prevGroupValue` to this group's end, so the next group starts where this one
            // stopped.
            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;

        }

        /// <summary>
        /// Aggregates several short groups from a single read. `findGroupNum` picks the last group
        /// index `i` to cover. All rows up to `_groupBuf[i]` are read at once, then sliced group by
        /// group. For example, with `_prevGroupValue` 0 and ends {3, 7}, it reads 7 values: the
        /// first group takes offsets 0–2 and the second takes offsets 3–6.
        /// </summary>
        void ProcessGroups(float[] indexBuf, int count, decimal[] res)
        {
            int i = findGroupNum(count);

            int l = (int)(_groupBuf[i] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, l);

            long ofst = 0;

            while (_curGroupIndex <= i)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;

                decimal acc;

                InitAccumulator(out acc);

                acc = Accumulate(acc, indexBuf, (int)ofst, (int)_curGroupLen);
                ofst += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Walks the groups column by pointer from `_rangeGroups.StartPosition` through
        /// `EndPosition` inclusive. It writes one result per group sequentially, then sets the
        /// result count to the range length.
        /// </summary>
        unsafe void process(Column groups, decimal[] indexBuf, decimal[] res)
        {
            long* filterOids = _filterOids == null ? null : (long*)_filterOids.PtrRead;

            long* groupsPtrEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;

            decimal* resPtr = (decimal*)_resultColumn.PtrRead;
            decimal* valPtr = (decimal*)_column.PtrRead;

            decimal acc;

            for (long* groupIter = ((long*)groups.PtrRead) + _rangeGroups.StartPosition; groupIter < groupsPtrEnd; groupIter++)
            {
                _curGroupLen = *groupIter - _prevGroupValue;

                InitAccumulator(out acc);
                if (filterOids != null)
                {
                    // Filtered rows are looked up through the row-id list at position
                    // `_prevGroupValue + k`.
                    for (int k = 0; k < _curGroupLen; k++)
                        acc = Accumulate(acc, valPtr + filterOids[_prevGroupValue + k], 1);
                }
                else
                    acc = Accumulate(acc, valPtr + _prevGroupValue - _startGroupValue, _curGroupLen);

                *resPtr++ = ResultAccumulator(acc);

                _prevGroupValue = *groupIter;
            }

            _resultColumn.Count = _rangeGroups.Length;

        }

        /// <summary>
        /// Both base overloads return the accumulator unchanged. Any aggregation comes from an
        /// override.
        /// </summary>
        internal virtual decimal Accumulate(decimal acc, decimal[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe decimal Accumulate(decimal acc, decimal* values, long count)
        {
            return acc;
        }

        unsafe void ProcessWithNoGrouping(decimal[] buf, decimal[] a)
        {
            decimal acc;

            InitAccumulator(out acc);

            _resultColumn.BeginWrite(true);

            _column.BeginRead(true);
            _curGroupLen = _column.Count;

            if (_filterOids != null)
            {
                long* filterOids = (long*)_filterOids.PtrRead;
                decimal* valuePtr = (decimal*)_column.PtrRead;
                for (long p = 0; p < _filterOids.Count; p++)
                    acc = Accumulate(acc, valuePtr + filterOids[p], 1);
            }
            else
                acc = Accumulate(acc, ((decimal*)_column.PtrRead) + _range.StartPosition - _startGroupValue, _range.Length);

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead(true);

            _resultColumn.EndWrite(true);

        }

        /// <summary>
        /// Same chunked pass as the float overload, but reading decimal values.
        /// </summary>
        void ProcessGroup(decimal[] indexBuf, decimal[] res)
        {
            decimal acc;

            InitAccumulator(out acc);

            long dataCounter = 0;
            while (dataCounter < _curGroupLen)
            {
                int t = (int)Math.Min(_curGroupLen - dataCounter, 100000);

                _column.ReadArray(_filterOids, _prevGroupValue + dataCounter - _startGroupValue, indexBuf, t);
                acc = Accumulate(acc, indexBuf, 0, t);

                dataCounter += t;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;

        }

        /// <summary>
        /// Decimal counterpart of the batched multi-group pass. Each group's slice begins at the
        /// running offset `ofst`.
        /// </summary>
        void ProcessGroups(decimal[] indexBuf, int count, decimal[] res)
        {
            int i = findGroupNum(count);

            int l = (int)(_groupBuf[i] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, l);

            long ofst = 0;

            while (_curGroupIndex <= i)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;

                decimal acc;

                InitAccumulator(out acc);

                acc = Accumulate(acc, indexBuf, (int)ofst, (int)_curGroupLen);
                ofst += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        #endregion
    }
}
