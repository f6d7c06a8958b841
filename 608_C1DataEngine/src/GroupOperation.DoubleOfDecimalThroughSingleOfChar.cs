using System;
using C1.DataEngine;

#nullable disable

namespace C1.DataEngine
{
    #region GroupOperation internal classes

    /// <summary>
    /// Group operation that aggregates numeric column values per group.
    /// </summary>
    internal partial class GroupOperation : BaseGroupOperation
    {
        /// <summary>
        /// Totals the whole selection into one result at index 0. The buf and a parameters are not
        /// read here.
        /// </summary>
#if REPEATED_MEMBER
        private unsafe void ProcessWithNoGrouping(float[] buf, double[] a)
        {
            double acc;
            // The accumulator starts from InitAccumulator so that an override can choose its own
            // seed value.
            InitAccumulator(out acc);

            // The result column is opened before the source column and closed after it, so the two
            // calls nest.
            _resultColumn.BeginWrite();
            _column.BeginRead();

            // The group length is the count of aggregated rows. ResultAccumulator compares it with the
            // null count to decide whether the single result is null.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            var hasFilter = _filterOids != null;
            var endPos = hasFilter ? _filterOids.Count : _range.EndPosition + 1;

            // With a filter, each selected row is reached through its stored offset, one value per
            // Accumulate call. Without a filter, the range is contiguous and goes to Accumulate in
            // one call.
            if (hasFilter)
            {
                var filterOids = (long*)_filterOids.PtrRead;
                var columnValues = (float*)_column.PtrRead;

                // The cancel flag is checked once per filtered row, so a cancelled run keeps the
                // partial accumulator. That partial value is still written below.
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                    acc = Accumulate(acc, columnValues + filterOids[i], 1);
            }
            else
            {
                // Column positions are relative to _startGroupValue. For example, StartPosition
                // 120 and _startGroupValue 100 begin at element 20 of the buffer.
                acc = Accumulate(acc, (float*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            // The write happens before EndRead and EndWrite, while both columns are still open.
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }
#endif
        /// <summary>
        /// Handles one group that may be larger than indexBuf, reading it in slices of at most
        /// 100000 values. indexBuf must therefore hold at least 100000 elements.
        /// </summary>
#if REPEATED_MEMBER
        private void ProcessGroup(float[] indexBuf, double[] res)
        {
            double acc;
            InitAccumulator(out acc);

            long total = 0;
            // A group of length 0 skips the loop and goes straight to ResultAccumulator with an
            // untouched accumulator.
            while (total < _curGroupLen && !_cancelled)
            {
                // Each slice is capped at 100000 values, so the int cast cannot overflow. For
                // example, a group of 250000 is read as 100000, 100000 and 50000.
                int l = (int)Math.Min(_curGroupLen - total, 100000L);
                // The read start is the group start plus the values already consumed, shifted by
                // _startGroupValue. ReadArray receives _filterOids so that it can resolve filtered
                // rows.
                _column.ReadArray(_filterOids, (_prevGroupValue + total - _startGroupValue), indexBuf, l);
                acc = Accumulate(acc, indexBuf, 0, l); 
                total += l;
            }

            // The result must be stored before _prevGroupValue moves on, because ResultAccumulator
            // uses the current _curGroupLen.
            res[_curGroupIndex] = ResultAccumulator(acc);
            // Entries in _groupBuf are cumulative end positions. The next group's length is
            // measured from this end.
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
#endif
        /// <summary>
        /// Reads the values of several small groups with one ReadArray call, then accumulates each
        /// group from its slice of indexBuf.
        /// </summary>
#if REPEATED_MEMBER
        private void ProcessGroups(float[] indexBuf, int count, double[] res)
        {
            // groupCntInBuf is the last group index handled by this call. The loop below includes
            // it.
            int groupCntInBuf = findGroupNum(count);
            // This is the number of values from the current start to the end of group
            // groupCntInBuf. For example, with _prevGroupValue 40 and an end of 95, 55 values are
            // read.
            int valuesCntInBuf = (int)(_groupBuf[groupCntInBuf] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, valuesCntInBuf);

            long valIdx = 0;
            // _curGroupIndex is a field, so after cancellation or a normal finish it points at the
            // next group still to be processed.
            for (; _curGroupIndex <= groupCntInBuf && !_cancelled; _curGroupIndex++)
            {
                // The length is the difference between consecutive end positions. For example,
                // ends 3, 7 and 12 after a start of 0 give lengths 3, 4 and 5.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                // The null count is reset per group because ResultAccumulator tests it against
                // this group's length.
                _curGroupNullsCount = 0;

                double acc;
                InitAccumulator(out acc);

                // valIdx walks through indexBuf. Each group begins where the previous one ended.
                acc = Accumulate(acc, indexBuf, (int)valIdx, (int)_curGroupLen);     
                valIdx += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }
#endif
        /// <summary>
        /// Drives the grouped aggregation for decimal columns. groups holds long end positions for
        /// each group, and results are written directly into the result column's buffer in group
        /// order.
        /// </summary>
        private unsafe void process(ColumnImpl groups, decimal[] indexBuf, double[] res)
        {
            var hasFilter = _filterOids != null;
            var filterOids = hasFilter ? (long*)(_filterOids.PtrRead) : null;

            // end points one past the last group in _rangeGroups, so the pointer loop stops there.
            var end = (long*)((long*)groups.PtrRead + _rangeGroups.EndPosition + 1);
            var resPtr = (double*)_resultColumn.PtrRead;

            var data = (decimal*)_column.PtrRead;
            for (var p = (long*)((long*)groups.PtrRead + _rangeGroups.StartPosition); p < end && !_cancelled; p++)
            {
                // The length is measured from the previous group's end, which must already be set
                // before the first iteration.
                _curGroupLen = *p - _prevGroupValue;
                _curGroupNullsCount = 0;

                double acc;
                InitAccumulator(out acc);        

                if (hasFilter)
                {
                    // With a filter, pp indexes the filter entries for this group. Each entry
                    // gives the row offset into data.
                    for (int pp = 0; pp < _curGroupLen && !_cancelled; pp++)
                        acc = Accumulate(acc, data + filterOids[_prevGroupValue + pp], 1);
                }
                else
                {// NOTE: pointer dereferencing is faster than a bounds check
                    // Without a filter, the group's values are contiguous starting at
                    // _prevGroupValue, relative to _startGroupValue.
                    acc = Accumulate(acc, (decimal*)_column.PtrRead + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *(resPtr++) = ResultAccumulator(acc);
                // Advancing here makes the next group start where this one ended.
                _prevGroupValue = *p;
            }
            // The result count is set to the number of groups in _rangeGroups.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The base implementation returns the accumulator unchanged, so this operation only has an
        /// effect when a subclass overrides it.
        /// </summary>
        internal virtual double Accumulate(double acc, decimal[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// The pointer overload receives a long count because unfiltered ranges and groups are
        /// passed in one call and may be large.
        /// </summary>
        internal virtual unsafe double Accumulate(double acc, decimal* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Same single-result aggregation as the float version, applied to decimal values with a
        /// double accumulator.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(decimal[] buf, double[] a)
        {
            double acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();

            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            var hasFilter = _filterOids != null;
            var endPos = hasFilter ? _filterOids.Count : _range.EndPosition + 1;

            if (hasFilter)
            {
                var filterOids = (long*)_filterOids.PtrRead;
                var columnValues = (decimal*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                    acc = Accumulate(acc, columnValues + filterOids[i], 1);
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
        /// Same chunked single-group read as above, for decimal values.
        /// </summary>
        private void ProcessGroup(decimal[] indexBuf, double[] res)
        {
            double acc;
            InitAccumulator(out acc);

            long total = 0;
            while (total < _curGroupLen && !_cancelled)
            {
                int l = (int)Math.Min(_curGroupLen - total, 100000L);
                _column.ReadArray(_filterOids, (_prevGroupValue + total - _startGroupValue), indexBuf, l);
                acc = Accumulate(acc, indexBuf, 0, l); 
                total += l;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
        /// <summary>
        /// Same batched multi-group read as above, for decimal values.
        /// </summary>
        private void ProcessGroups(decimal[] indexBuf, int count, double[] res)
        {
            int groupCntInBuf = findGroupNum(count);
            int valuesCntInBuf = (int)(_groupBuf[groupCntInBuf] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, valuesCntInBuf);

            long valIdx = 0;
            for (; _curGroupIndex <= groupCntInBuf && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                double acc;
                InitAccumulator(out acc);

                acc = Accumulate(acc, indexBuf, (int)valIdx, (int)_curGroupLen);     
                valIdx += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }

        /// <summary>
        /// The float accumulator starts at 0 unless a subclass overrides this.
        /// </summary>
        internal virtual void InitAccumulator(out float acc)
        {
            acc = 0;
        }

        /// <summary>
        /// Returns the column's null value when nulls are allowed and every row in the group is
        /// null. A group of length 0 with no nulls also matches, because 0 equals 0.
        /// </summary>
        internal virtual float ResultAccumulator(float acc)
        {
            if (_allowNull && _curGroupNullsCount == _curGroupLen)
                return _resultColumn.NullValue.floatValue;

            return acc;
        }

        /// <summary>
        /// Grouped aggregation for long values, with float results. It follows the same steps as
        /// the decimal version.
        /// </summary>
        private unsafe void process(ColumnImpl groups, long[] indexBuf, float[] res)
        {
            var hasFilter = _filterOids != null;
            var filterOids = hasFilter ? (long*)(_filterOids.PtrRead) : null;

            var end = (long*)((long*)groups.PtrRead + _rangeGroups.EndPosition + 1);
            var resPtr = (float*)_resultColumn.PtrRead;

            var data = (long*)_column.PtrRead;
            for (var p = (long*)((long*)groups.PtrRead + _rangeGroups.StartPosition); p < end && !_cancelled; p++)
            {
                _curGroupLen = *p - _prevGroupValue;
                _curGroupNullsCount = 0;

                float acc;
                InitAccumulator(out acc);        

                if (hasFilter)
                {
                    for (int pp = 0; pp < _curGroupLen && !_cancelled; pp++)
                        acc = Accumulate(acc, data + filterOids[_prevGroupValue + pp], 1);
                }
                else
                {// NOTE: pointer dereferencing is faster than a bounds check
                    acc = Accumulate(acc, (long*)_column.PtrRead + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *(resPtr++) = ResultAccumulator(acc);
                _prevGroupValue = *p;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The base implementation returns acc unchanged. A subclass supplies the real
        /// accumulation.
        /// </summary>
        internal virtual float Accumulate(float acc, long[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe float Accumulate(float acc, long* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation over long values, with a float accumulator.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(long[] buf, float[] a)
        {
            float acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();

            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            var hasFilter = _filterOids != null;
            var endPos = hasFilter ? _filterOids.Count : _range.EndPosition + 1;

            if (hasFilter)
            {
                var filterOids = (long*)_filterOids.PtrRead;
                var columnValues = (long*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                    acc = Accumulate(acc, columnValues + filterOids[i], 1);
            }
            else
            {
                acc = Accumulate(acc, (long*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }
        /// <summary>
        /// Chunked single-group read for long values. indexBuf needs room for 100000 elements.
        /// </summary>
        private void ProcessGroup(long[] indexBuf, float[] res)
        {
            float acc;
            InitAccumulator(out acc);

            long total = 0;
            while (total < _curGroupLen && !_cancelled)
            {
                int l = (int)Math.Min(_curGroupLen - total, 100000L);
                _column.ReadArray(_filterOids, (_prevGroupValue + total - _startGroupValue), indexBuf, l);
                acc = Accumulate(acc, indexBuf, 0, l); 
                total += l;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
        /// <summary>
        /// Batched multi-group read for long values.
        /// </summary>
        private void ProcessGroups(long[] indexBuf, int count, float[] res)
        {
            int groupCntInBuf = findGroupNum(count);
            int valuesCntInBuf = (int)(_groupBuf[groupCntInBuf] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, valuesCntInBuf);

            long valIdx = 0;
            for (; _curGroupIndex <= groupCntInBuf && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                float acc;
                InitAccumulator(out acc);

                acc = Accumulate(acc, indexBuf, (int)valIdx, (int)_curGroupLen);     
                valIdx += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }
        /// <summary>
        /// Grouped aggregation for int values, with float results.
        /// </summary>
        private unsafe void process(ColumnImpl groups, int[] indexBuf, float[] res)
        {
            var hasFilter = _filterOids != null;
            var filterOids = hasFilter ? (long*)(_filterOids.PtrRead) : null;

            var end = (long*)((long*)groups.PtrRead + _rangeGroups.EndPosition + 1);
            var resPtr = (float*)_resultColumn.PtrRead;

            var data = (int*)_column.PtrRead;
            for (var p = (long*)((long*)groups.PtrRead + _rangeGroups.StartPosition); p < end && !_cancelled; p++)
            {
                _curGroupLen = *p - _prevGroupValue;
                _curGroupNullsCount = 0;

                float acc;
                InitAccumulator(out acc);        

                if (hasFilter)
                {
                    for (int pp = 0; pp < _curGroupLen && !_cancelled; pp++)
                        acc = Accumulate(acc, data + filterOids[_prevGroupValue + pp], 1);
                }
                else
                {// NOTE: pointer dereferencing is faster than a bounds check
                    acc = Accumulate(acc, (int*)_column.PtrRead + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *(resPtr++) = ResultAccumulator(acc);
                _prevGroupValue = *p;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        internal virtual float Accumulate(float acc, int[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe float Accumulate(float acc, int* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation over int values.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(int[] buf, float[] a)
        {
            float acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();

            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            var hasFilter = _filterOids != null;
            var endPos = hasFilter ? _filterOids.Count : _range.EndPosition + 1;

            if (hasFilter)
            {
                var filterOids = (long*)_filterOids.PtrRead;
                var columnValues = (int*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                    acc = Accumulate(acc, columnValues + filterOids[i], 1);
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
        /// Chunked single-group read for int values.
        /// </summary>
        private void ProcessGroup(int[] indexBuf, float[] res)
        {
            float acc;
            InitAccumulator(out acc);

            long total = 0;
            while (total < _curGroupLen && !_cancelled)
            {
                int l = (int)Math.Min(_curGroupLen - total, 100000L);
                _column.ReadArray(_filterOids, (_prevGroupValue + total - _startGroupValue), indexBuf, l);
                acc = Accumulate(acc, indexBuf, 0, l); 
                total += l;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
        /// <summary>
        /// Batched multi-group read for int values.
        /// </summary>
        private void ProcessGroups(int[] indexBuf, int count, float[] res)
        {
            int groupCntInBuf = findGroupNum(count);
            int valuesCntInBuf = (int)(_groupBuf[groupCntInBuf] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, valuesCntInBuf);

            long valIdx = 0;
            for (; _curGroupIndex <= groupCntInBuf && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                float acc;
                InitAccumulator(out acc);

                acc = Accumulate(acc, indexBuf, (int)valIdx, (int)_curGroupLen);     
                valIdx += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }
        /// <summary>
        /// Grouped aggregation for short values, with float results.
        /// </summary>
        private unsafe void process(ColumnImpl groups, short[] indexBuf, float[] res)
        {
            var hasFilter = _filterOids != null;
            var filterOids = hasFilter ? (long*)(_filterOids.PtrRead) : null;

            var end = (long*)((long*)groups.PtrRead + _rangeGroups.EndPosition + 1);
            var resPtr = (float*)_resultColumn.PtrRead;

            var data = (short*)_column.PtrRead;
            for (var p = (long*)((long*)groups.PtrRead + _rangeGroups.StartPosition); p < end && !_cancelled; p++)
            {
                _curGroupLen = *p - _prevGroupValue;
                _curGroupNullsCount = 0;

                float acc;
                InitAccumulator(out acc);        

                if (hasFilter)
                {
                    for (int pp = 0; pp < _curGroupLen && !_cancelled; pp++)
                        acc = Accumulate(acc, data + filterOids[_prevGroupValue + pp], 1);
                }
                else
                {// NOTE: pointer dereferencing is faster than a bounds check
                    acc = Accumulate(acc, (short*)_column.PtrRead + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *(resPtr++) = ResultAccumulator(acc);
                _prevGroupValue = *p;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        internal virtual float Accumulate(float acc, short[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe float Accumulate(float acc, short* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation over short values.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(short[] buf, float[] a)
        {
            float acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();

            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            var hasFilter = _filterOids != null;
            var endPos = hasFilter ? _filterOids.Count : _range.EndPosition + 1;

            if (hasFilter)
            {
                var filterOids = (long*)_filterOids.PtrRead;
                var columnValues = (short*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                    acc = Accumulate(acc, columnValues + filterOids[i], 1);
            }
            else
            {
                acc = Accumulate(acc, (short*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }
        /// <summary>
        /// Chunked single-group read for short values.
        /// </summary>
        private void ProcessGroup(short[] indexBuf, float[] res)
        {
            float acc;
            InitAccumulator(out acc);

            long total = 0;
            while (total < _curGroupLen && !_cancelled)
            {
                int l = (int)Math.Min(_curGroupLen - total, 100000L);
                _column.ReadArray(_filterOids, (_prevGroupValue + total - _startGroupValue), indexBuf, l);
                acc = Accumulate(acc, indexBuf, 0, l); 
                total += l;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
        /// <summary>
        /// Batched multi-group read for short values.
        /// </summary>
        private void ProcessGroups(short[] indexBuf, int count, float[] res)
        {
            int groupCntInBuf = findGroupNum(count);
            int valuesCntInBuf = (int)(_groupBuf[groupCntInBuf] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, valuesCntInBuf);

            long valIdx = 0;
            for (; _curGroupIndex <= groupCntInBuf && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                float acc;
                InitAccumulator(out acc);

                acc = Accumulate(acc, indexBuf, (int)valIdx, (int)_curGroupLen);     
                valIdx += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }
        /// <summary>
        /// Grouped aggregation for sbyte values, with float results.
        /// </summary>
        private unsafe void process(ColumnImpl groups, sbyte[] indexBuf, float[] res)
        {
            var hasFilter = _filterOids != null;
            var filterOids = hasFilter ? (long*)(_filterOids.PtrRead) : null;

            var end = (long*)((long*)groups.PtrRead + _rangeGroups.EndPosition + 1);
            var resPtr = (float*)_resultColumn.PtrRead;

            var data = (sbyte*)_column.PtrRead;
            for (var p = (long*)((long*)groups.PtrRead + _rangeGroups.StartPosition); p < end && !_cancelled; p++)
            {
                _curGroupLen = *p - _prevGroupValue;
                _curGroupNullsCount = 0;

                float acc;
                InitAccumulator(out acc);        

                if (hasFilter)
                {
                    for (int pp = 0; pp < _curGroupLen && !_cancelled; pp++)
                        acc = Accumulate(acc, data + filterOids[_prevGroupValue + pp], 1);
                }
                else
                {// NOTE: pointer dereferencing is faster than a bounds check
                    acc = Accumulate(acc, (sbyte*)_column.PtrRead + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *(resPtr++) = ResultAccumulator(acc);
                _prevGroupValue = *p;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        internal virtual float Accumulate(float acc, sbyte[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe float Accumulate(float acc, sbyte* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation over sbyte values.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(sbyte[] buf, float[] a)
        {
            float acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();

            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            var hasFilter = _filterOids != null;
            var endPos = hasFilter ? _filterOids.Count : _range.EndPosition + 1;

            if (hasFilter)
            {
                var filterOids = (long*)_filterOids.PtrRead;
                var columnValues = (sbyte*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                    acc = Accumulate(acc, columnValues + filterOids[i], 1);
            }
            else
            {
                acc = Accumulate(acc, (sbyte*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }
        /// <summary>
        /// Chunked single-group read for sbyte values.
        /// </summary>
        private void ProcessGroup(sbyte[] indexBuf, float[] res)
        {
            float acc;
            InitAccumulator(out acc);

            long total = 0;
            while (total < _curGroupLen && !_cancelled)
            {
                int l = (int)Math.Min(_curGroupLen - total, 100000L);
                _column.ReadArray(_filterOids, (_prevGroupValue + total - _startGroupValue), indexBuf, l);
                acc = Accumulate(acc, indexBuf, 0, l); 
                total += l;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
        /// <summary>
        /// Batched multi-group read for sbyte values.
        /// </summary>
        private void ProcessGroups(sbyte[] indexBuf, int count, float[] res)
        {
            int groupCntInBuf = findGroupNum(count);
            int valuesCntInBuf = (int)(_groupBuf[groupCntInBuf] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, valuesCntInBuf);

            long valIdx = 0;
            for (; _curGroupIndex <= groupCntInBuf && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                float acc;
                InitAccumulator(out acc);

                acc = Accumulate(acc, indexBuf, (int)valIdx, (int)_curGroupLen);     
                valIdx += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }
        /// <summary>
        /// Grouped aggregation for byte values, with float results.
        /// </summary>
        private unsafe void process(ColumnImpl groups, byte[] indexBuf, float[] res)
        {
            var hasFilter = _filterOids != null;
            var filterOids = hasFilter ? (long*)(_filterOids.PtrRead) : null;

            var end = (long*)((long*)groups.PtrRead + _rangeGroups.EndPosition + 1);
            var resPtr = (float*)_resultColumn.PtrRead;

            var data = (byte*)_column.PtrRead;
            for (var p = (long*)((long*)groups.PtrRead + _rangeGroups.StartPosition); p < end && !_cancelled; p++)
            {
                _curGroupLen = *p - _prevGroupValue;
                _curGroupNullsCount = 0;

                float acc;
                InitAccumulator(out acc);        

                if (hasFilter)
                {
                    for (int pp = 0; pp < _curGroupLen && !_cancelled; pp++)
                        acc = Accumulate(acc, data + filterOids[_prevGroupValue + pp], 1);
                }
                else
                {// NOTE: pointer dereferencing is faster than a bounds check
                    acc = Accumulate(acc, (byte*)_column.PtrRead + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *(resPtr++) = ResultAccumulator(acc);
                _prevGroupValue = *p;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        internal virtual float Accumulate(float acc, byte[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe float Accumulate(float acc, byte* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Single-result aggregation over byte values.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(byte[] buf, float[] a)
        {
            float acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();

            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;

            var hasFilter = _filterOids != null;
            var endPos = hasFilter ? _filterOids.Count : _range.EndPosition + 1;

            if (hasFilter)
            {
                var filterOids = (long*)_filterOids.PtrRead;
                var columnValues = (byte*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                    acc = Accumulate(acc, columnValues + filterOids[i], 1);
            }
            else
            {
                acc = Accumulate(acc, (byte*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }
        /// <summary>
        /// Chunked single-group read for byte values.
        /// </summary>
        private void ProcessGroup(byte[] indexBuf, float[] res)
        {
            float acc;
            InitAccumulator(out acc);

            long total = 0;
            while (total < _curGroupLen && !_cancelled)
            {
                int l = (int)Math.Min(_curGroupLen - total, 100000L);
                _column.ReadArray(_filterOids, (_prevGroupValue + total - _startGroupValue), indexBuf, l);
                acc = Accumulate(acc, indexBuf, 0, l); 
                total += l;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
        /// <summary>
        /// Batched multi-group read for byte values.
        /// </summary>
        private void ProcessGroups(byte[] indexBuf, int count, float[] res)
        {
            int groupCntInBuf = findGroupNum(count);
            int valuesCntInBuf = (int)(_groupBuf[groupCntInBuf] - _prevGroupValue);

            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, valuesCntInBuf);

            long valIdx = 0;
            for (; _curGroupIndex <= groupCntInBuf && !_cancelled; _curGroupIndex++)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                float acc;
                InitAccumulator(out acc);

                acc = Accumulate(acc, indexBuf, (int)valIdx, (int)_curGroupLen);     
                valIdx += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
            }
        }
        /// <summary>
        /// Grouped aggregation for char columns. Each char is passed to Accumulate as a value.
        /// </summary>
        private unsafe void process(ColumnImpl groups, char[] indexBuf, float[] res)
        {
            var hasFilter = _filterOids != null;
            var filterOids = hasFilter ? (long*)(_filterOids.PtrRead) : null;

            var end = (long*)((long*)groups.PtrRead + _rangeGroups.EndPosition + 1);
            var resPtr = (float*)_resultColumn.PtrRead;

            var data = (char*)_column.PtrRead;
            for (var p = (long*)((long*)groups.PtrRead + _rangeGroups.StartPosition); p < end && !_cancelled; p++)
            {
                _curGroupLen = *p - _prevGroupValue;
                _curGroupNullsCount = 0;

                float acc;
                InitAccumulator(out acc);        

                if (hasFilter)
                {
                    for (int pp = 0; pp < _curGroupLen && !_cancelled; pp++)
                        acc = Accumulate(acc, data + filterOids[_prevGroupValue + pp], 1);
                }
                else
                {// NOTE: pointer dereferencing is faster than a bounds check
                    acc = Accumulate(acc, (char*)_column.PtrRead + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *(resPtr++) = ResultAccumulator(acc);
                _prevGroupValue = *p;
            }
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The base implementation returns acc unchanged. A subclass supplies the real
        /// accumulation.
        /// </summary>
        internal virtual float Accumulate(float acc, char[] values, int offset, int count)
        {
            return acc;
        }
    }
    #endregion
}
