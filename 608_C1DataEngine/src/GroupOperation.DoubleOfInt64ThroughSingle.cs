/*
 * Computes one double-valued aggregate per group, or a single one for the whole range, over a
 * column whose elements are long, int, short, sbyte, byte, char, double or float, with the same
 * set of drivers repeated for each element type. Groups are contiguous runs of positions, and each
 * group ends where the next begins: _groupBuf or a groups column holds cumulative end positions,
 * and _prevGroupValue carries the end of the last group processed so it becomes the start of the
 * next. Every driver follows the same order: InitAccumulator, then one or more Accumulate calls,
 * then ResultAccumulator. The drivers also set the shared fields _curGroupLen and
 * _curGroupNullsCount before folding, and stop early when _cancelled is set. The Accumulate
 * overloads here are virtual and return the accumulator unchanged, so the aggregate itself comes
 * from whatever overrides them; positions are always taken relative to _startGroupValue when the
 * column is addressed directly.
 */
using System;

namespace C1.DataEngine
{
    internal partial class GroupOperation : BaseGroupOperation
    {
        #region ** by integer

        /// <summary>
        /// Treats the whole range, or only the filtered rows, as one group and writes its single
        /// result at index 0 of _resultColumn. The result column is opened for writing before the
        /// source is opened for reading, and the two are closed in reverse order after the write.
        /// </summary>
        unsafe void ProcessWithNoGrouping(long[] buf, double[] a)
        {
            double acc;
            // The starting value is set before any row is folded, so an empty range or an empty
            // filter yields ResultAccumulator of the initial accumulator.
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            // The group length is the count of aggregated rows. Accumulators that read _curGroupLen
            // see them as one group.
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            // The null count is cleared before folding, as the grouped drivers also do, so no
            // count left from an earlier call carries into this result.
            _curGroupNullsCount = 0;
            bool hasFilter = this._filterOids != null;
            long count = hasFilter ? _filterOids.Count : _range.EndPosition + 1;

            // Without a filter the rows form one contiguous run, so a single pointer call folds
            // _range.Length values starting StartPosition - _startGroupValue elements into the
            // column. For example, a start of 105 with _startGroupValue 100 begins at the sixth
            // element.
            if (hasFilter)
            {
                // With a filter, each oid is a row number in the column. pc + oid addresses that
                // row, which is passed to Accumulate with a count of one, and _cancelled is
                // checked between rows. For example, oids {2, 9} fold rows 2 and 9 only.
                long* oids = (long*)this._filterOids.PtrRead;
                // PtrRead is a byte pointer, as the byte region uses it without a cast, so casting
                // to long* makes offsets count 8-byte elements: row 3 starts 24 bytes past the
                // base.
                long* pc = (long*)_column.PtrRead;
                for (long i = 0; i < this._filterOids.Count && !_cancelled; i++)
                    acc = Accumulate(acc, pc + *(oids + i), 1);
            }
            else
                acc = Accumulate(acc, (long*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

            // ResultAccumulator runs even when the loop stopped on _cancelled, so the written
            // value reflects the rows folded up to that point.
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Aggregates the one group that starts at _prevGroupValue and stores its result in
        /// res[_curGroupIndex]. The group's length is read from _curGroupLen, which this method
        /// does not set, so it must be current before the call. Values arrive through ReadArray
        /// into indexBuf rather than by pointer.
        /// </summary>
        void ProcessGroup(long[] indexBuf, double[] res)
        {
            // agg all
            double acc;
            InitAccumulator(out acc);
            long idx = 0;
            while (idx < _curGroupLen && !_cancelled)
            {
                // Reads are capped at 100000 values, so indexBuf never needs the full group size.
                // A group of 250000 is read as 100000, 100000 and 50000, and the cap keeps the int
                // cast within range.
                int num = (int)Math.Min(_curGroupLen - idx, 100000L);
                // The read offset is relative to _startGroupValue and moves forward by idx. For
                // example, with _prevGroupValue 1000, _startGroupValue 200 and idx 100000, the
                // read starts at 100800.
                this._column.ReadArray(this._filterOids, _prevGroupValue + idx - _startGroupValue, indexBuf, num);
                acc = Accumulate(acc, indexBuf, 0, num);
                idx += num;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            // _groupBuf holds end positions, not lengths, so this group's end becomes the start of
            // the next group before the index advances.
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        void ProcessGroups(long[] indexBuf, int count, double[] res)
        {
            // findGroupNum gives the index of the last group in this batch. The loop below then
            // handles groups _curGroupIndex through that index from a single read.
            int num = findGroupNum(count);
            // nbuff is the combined size of all groups in the batch. With _prevGroupValue 10 and
            // ends {14, 20}, nbuff is 10, and indexBuf must hold at least that many values.
            int nbuff = (int)(_groupBuf[num] - _prevGroupValue);
            this._column.ReadArray(this._filterOids, _prevGroupValue - _startGroupValue, indexBuf, nbuff);

            double acc;
            long index = 0;
            while (_curGroupIndex <= num && !_cancelled)
            {
                // In the example above, the lengths come out as 4 and then 6. _curGroupLen is set
                // before Accumulate, so an override that reads it sees the current group's size.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                // index marks where the current group's slice begins in indexBuf. The slices [0,4)
                // and [4,10) follow one another with no gap.
                acc = Accumulate(acc, indexBuf, (int)index, (int)_curGroupLen);
                index += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Walks the groups column entries from _rangeGroups.StartPosition to EndPosition. Each
        /// entry is a group end position, and each group is folded directly from column memory
        /// without ReadArray. This method opens no read or write bracket itself; it uses the
        /// PtrRead pointers as they are at entry.
        /// </summary>
        unsafe void process(ColumnImpl groups, long[] indexBuf, double[] res)
        {
            bool hasFilter = this._filterOids != null;
            long* oids = hasFilter ? (long*)this._filterOids.PtrRead : null;

            // EndPosition is inclusive, so g1 points one entry past it. A StartPosition of 2 and
            // an EndPosition of 4 visit three entries.
            long* g1 = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            // Results are written one after another from the first element of _resultColumn, so
            // result i belongs to the group at StartPosition + i.
            double* r_ptr = (double*)_resultColumn.PtrRead;
            long* p_g0 = (long*)groups.PtrRead + _rangeGroups.StartPosition;
            double acc;
            long* pc = (long*)_column.PtrRead;

            for (; p_g0 < g1 && !_cancelled; ++p_g0)
            {
                _curGroupLen = *p_g0 - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);

                // With a filter, the group bounds index the oid list rather than the column. The
                // k-th filtered row of the group is oids[_prevGroupValue + k], and that oid then
                // addresses the column value.
                if (hasFilter)
                {
                    for (int k = 0; k < _curGroupLen && !_cancelled; k++)
                        acc = Accumulate(acc, pc + *(oids + _prevGroupValue + k), 1);
                }
                else
                    acc = Accumulate(acc, pc + _prevGroupValue - _startGroupValue, _curGroupLen);
                *r_ptr++ = ResultAccumulator(acc);
                // This must run after the result is stored, because the next group's length is
                // measured from this end.
                _prevGroupValue = *p_g0;
            }

            // Count is set to the number of groups in the range even if the loop ended early on
            // _cancelled.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Folds values[offset] through values[offset + count - 1] into acc. As written it returns
        /// acc unchanged, so each group's result is ResultAccumulator of the initial value unless
        /// an override supplies the fold.
        /// </summary>
        internal virtual double Accumulate(double acc, long[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// The pointer form takes a long count, so one unfiltered call can cover a whole range,
        /// while the filtered paths pass a count of one per row.
        /// </summary>
        internal virtual unsafe double Accumulate(double acc, long* values, long count)
        {
            return acc;
        }
        #endregion

        #region ** by int

        /// <summary>
        /// Same single-result fold as the long version, applied to 4-byte int columns, with
        /// _curGroupLen covering every aggregated row.
        /// </summary>
        unsafe void ProcessWithNoGrouping(int[] buf, double[] a)
        {
            double acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;
            bool hasFilter = this._filterOids != null;
            long count = hasFilter ? _filterOids.Count : _range.EndPosition + 1;

            if (hasFilter)
            {
                long* oids = (long*)this._filterOids.PtrRead;
                // The int* cast makes each row step 4 bytes, so row 5 begins 20 bytes after the
                // PtrRead base.
                int* pc = (int*)_column.PtrRead;
                for (long i = 0; i < this._filterOids.Count && !_cancelled; i++)
                    acc = Accumulate(acc, pc + *(oids + i), 1);
            }
            else
                acc = Accumulate(acc, (int*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Reads the group into an int buffer in slices, so the buffer needs room for
        /// min(_curGroupLen, 100000) ints.
        /// </summary>
        void ProcessGroup(int[] indexBuf, double[] res)
        {
            // agg all
            double acc;
            InitAccumulator(out acc);
            long idx = 0;
            while (idx < _curGroupLen && !_cancelled)
            {
                // A group of exactly 100000 values takes one read; a group of 100001 takes two,
                // the second holding one value.
                int num = (int)Math.Min(_curGroupLen - idx, 100000L);
                this._column.ReadArray(this._filterOids, _prevGroupValue + idx - _startGroupValue, indexBuf, num);
                acc = Accumulate(acc, indexBuf, 0, num);
                idx += num;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        void ProcessGroups(int[] indexBuf, int count, double[] res)
        {
            int num = findGroupNum(count);
            // The cast to int truncates if a batch spans more values than an int can count, so
            // batches have to stay under that size.
            int nbuff = (int)(_groupBuf[num] - _prevGroupValue);
            this._column.ReadArray(this._filterOids, _prevGroupValue - _startGroupValue, indexBuf, nbuff);

            double acc;
            long index = 0;
            while (_curGroupIndex <= num && !_cancelled)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                // Each group's slice starts where the previous one ended, so groups must be
                // handled in ascending index order.
                acc = Accumulate(acc, indexBuf, (int)index, (int)_curGroupLen);
                index += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        unsafe void process(ColumnImpl groups, int[] indexBuf, double[] res)
        {
            bool hasFilter = this._filterOids != null;
            long* oids = hasFilter ? (long*)this._filterOids.PtrRead : null;

            long* g1 = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            double* r_ptr = (double*)_resultColumn.PtrRead;
            long* p_g0 = (long*)groups.PtrRead + _rangeGroups.StartPosition;
            double acc;
            // Unfiltered groups are contiguous ints, so pc + _prevGroupValue - _startGroupValue
            // points at the first value of the current group.
            int* pc = (int*)_column.PtrRead;

            for (; p_g0 < g1 && !_cancelled; ++p_g0)
            {
                // When an end position equals _prevGroupValue, the group is empty: no value is
                // folded, and its result is ResultAccumulator of the initial accumulator.
                _curGroupLen = *p_g0 - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);

                if (hasFilter)
                {
                    for (int k = 0; k < _curGroupLen && !_cancelled; k++)
                        acc = Accumulate(acc, pc + *(oids + _prevGroupValue + k), 1);
                }
                else
                    acc = Accumulate(acc, pc + _prevGroupValue - _startGroupValue, _curGroupLen);
                *r_ptr++ = ResultAccumulator(acc);
                _prevGroupValue = *p_g0;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// An int override receives the values already widened into the buffer chosen for this
        /// region, and offset and count give its slice.
        /// </summary>
        internal virtual double Accumulate(double acc, int[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe double Accumulate(double acc, int* values, long count)
        {
            return acc;
        }
        #endregion

        #region ** by short

        /// <summary>
        /// Single-result fold over 2-byte short columns; it opens and closes both column brackets
        /// itself, unlike the pointer group loop.
        /// </summary>
        unsafe void ProcessWithNoGrouping(short[] buf, double[] a)
        {
            double acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;
            bool hasFilter = this._filterOids != null;
            long count = hasFilter ? _filterOids.Count : _range.EndPosition + 1;

            if (hasFilter)
            {
                long* oids = (long*)this._filterOids.PtrRead;
                // With a short* pointer each row is 2 bytes wide, so oid 5 is read 10 bytes past
                // the base.
                short* pc = (short*)_column.PtrRead;
                for (long i = 0; i < this._filterOids.Count && !_cancelled; i++)
                    acc = Accumulate(acc, pc + *(oids + i), 1);
            }
            else
                acc = Accumulate(acc, (short*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        void ProcessGroup(short[] indexBuf, double[] res)
        {
            // agg all
            double acc;
            InitAccumulator(out acc);
            long idx = 0;
            while (idx < _curGroupLen && !_cancelled)
            {
                // With _curGroupLen 0 the loop never runs, and the group still gets a result from
                // the untouched initial accumulator.
                int num = (int)Math.Min(_curGroupLen - idx, 100000L);
                this._column.ReadArray(this._filterOids, _prevGroupValue + idx - _startGroupValue, indexBuf, num);
                acc = Accumulate(acc, indexBuf, 0, num);
                idx += num;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        void ProcessGroups(short[] indexBuf, int count, double[] res)
        {
            int num = findGroupNum(count);
            // The batch is read from _prevGroupValue - _startGroupValue. For example, a
            // _prevGroupValue of 50 and a _startGroupValue of 40 start the read at element 10.
            int nbuff = (int)(_groupBuf[num] - _prevGroupValue);
            this._column.ReadArray(this._filterOids, _prevGroupValue - _startGroupValue, indexBuf, nbuff);

            double acc;
            long index = 0;
            while (_curGroupIndex <= num && !_cancelled)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)index, (int)_curGroupLen);
                index += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        unsafe void process(ColumnImpl groups, short[] indexBuf, double[] res)
        {
            bool hasFilter = this._filterOids != null;
            long* oids = hasFilter ? (long*)this._filterOids.PtrRead : null;

            // g1 is fixed at one past the last group entry, so the number of results written
            // equals the entries visited.
            long* g1 = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            double* r_ptr = (double*)_resultColumn.PtrRead;
            long* p_g0 = (long*)groups.PtrRead + _rangeGroups.StartPosition;
            double acc;
            short* pc = (short*)_column.PtrRead;

            for (; p_g0 < g1 && !_cancelled; ++p_g0)
            {
                // Each group length is the difference of consecutive end positions. Ends {5, 5, 9}
                // after a start of 0 give lengths 5, 0 and 4.
                _curGroupLen = *p_g0 - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);

                if (hasFilter)
                {
                    for (int k = 0; k < _curGroupLen && !_cancelled; k++)
                        acc = Accumulate(acc, pc + *(oids + _prevGroupValue + k), 1);
                }
                else
                    acc = Accumulate(acc, pc + _prevGroupValue - _startGroupValue, _curGroupLen);
                *r_ptr++ = ResultAccumulator(acc);
                _prevGroupValue = *p_g0;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The short array overload; offset and count select this group's slice of the shared batch
        /// buffer.
        /// </summary>
        internal virtual double Accumulate(double acc, short[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe double Accumulate(double acc, short* values, long count)
        {
            return acc;
        }
        #endregion

        #region ** by sbyte

        /// <summary>
        /// Single-result fold over 1-byte signed columns, so any row offset equals its byte offset
        /// from PtrRead.
        /// </summary>
        unsafe void ProcessWithNoGrouping(sbyte[] buf, double[] a)
        {
            double acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;
            bool hasFilter = this._filterOids != null;
            long count = hasFilter ? _filterOids.Count : _range.EndPosition + 1;

            if (hasFilter)
            {
                long* oids = (long*)this._filterOids.PtrRead;
                // Signed bytes keep their sign when passed on, so a stored 0xFF is seen by
                // Accumulate as -1.
                sbyte* pc = (sbyte*)_column.PtrRead;
                for (long i = 0; i < this._filterOids.Count && !_cancelled; i++)
                    acc = Accumulate(acc, pc + *(oids + i), 1);
            }
            else
                acc = Accumulate(acc, (sbyte*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        void ProcessGroup(sbyte[] indexBuf, double[] res)
        {
            // agg all
            double acc;
            InitAccumulator(out acc);
            long idx = 0;
            while (idx < _curGroupLen && !_cancelled)
            {
                // A group of 300000 values is read in three full slices of 100000 each.
                int num = (int)Math.Min(_curGroupLen - idx, 100000L);
                this._column.ReadArray(this._filterOids, _prevGroupValue + idx - _startGroupValue, indexBuf, num);
                acc = Accumulate(acc, indexBuf, 0, num);
                idx += num;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        void ProcessGroups(sbyte[] indexBuf, int count, double[] res)
        {
            // The batch always ends exactly on a group boundary, because nbuff runs to
            // _groupBuf[num].
            int num = findGroupNum(count);
            int nbuff = (int)(_groupBuf[num] - _prevGroupValue);
            this._column.ReadArray(this._filterOids, _prevGroupValue - _startGroupValue, indexBuf, nbuff);

            double acc;
            long index = 0;
            while (_curGroupIndex <= num && !_cancelled)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)index, (int)_curGroupLen);
                index += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        unsafe void process(ColumnImpl groups, sbyte[] indexBuf, double[] res)
        {
            bool hasFilter = this._filterOids != null;
            long* oids = hasFilter ? (long*)this._filterOids.PtrRead : null;

            long* g1 = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            double* r_ptr = (double*)_resultColumn.PtrRead;
            long* p_g0 = (long*)groups.PtrRead + _rangeGroups.StartPosition;
            double acc;
            // pc addresses sbyte rows directly, so an unfiltered group starting at position 7 with
            // _startGroupValue 0 begins 7 bytes past the base.
            sbyte* pc = (sbyte*)_column.PtrRead;

            for (; p_g0 < g1 && !_cancelled; ++p_g0)
            {
                _curGroupLen = *p_g0 - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);

                if (hasFilter)
                {
                    // k counts within the group, so oids are taken from the consecutive slots
                    // _prevGroupValue through _prevGroupValue + _curGroupLen - 1.
                    for (int k = 0; k < _curGroupLen && !_cancelled; k++)
                        acc = Accumulate(acc, pc + *(oids + _prevGroupValue + k), 1);
                }
                else
                    acc = Accumulate(acc, pc + _prevGroupValue - _startGroupValue, _curGroupLen);
                *r_ptr++ = ResultAccumulator(acc);
                _prevGroupValue = *p_g0;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The sbyte array overload, used by the two ReadArray-based drivers in this region.
        /// </summary>
        internal virtual double Accumulate(double acc, sbyte[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe double Accumulate(double acc, sbyte* values, long count)
        {
            return acc;
        }
        #endregion

        #region ** by byte

        /// <summary>
        /// Single-result fold over unsigned byte columns; rows are one byte apart.
        /// </summary>
        unsafe void ProcessWithNoGrouping(byte[] buf, double[] a)
        {
            double acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;
            bool hasFilter = this._filterOids != null;
            long count = hasFilter ? _filterOids.Count : _range.EndPosition + 1;

            if (hasFilter)
            {
                long* oids = (long*)this._filterOids.PtrRead;
                // PtrRead is already a byte pointer, so this cast leaves the address and the step
                // size unchanged.
                byte* pc = (byte*)_column.PtrRead;
                for (long i = 0; i < this._filterOids.Count && !_cancelled; i++)
                    acc = Accumulate(acc, pc + *(oids + i), 1);
            }
            else
                acc = Accumulate(acc, (byte*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        void ProcessGroup(byte[] indexBuf, double[] res)
        {
            // agg all
            double acc;
            InitAccumulator(out acc);
            long idx = 0;
            while (idx < _curGroupLen && !_cancelled)
            {
                // The requested slice never exceeds the remaining group length, so the last read
                // is exactly the leftover count.
                int num = (int)Math.Min(_curGroupLen - idx, 100000L);
                this._column.ReadArray(this._filterOids, _prevGroupValue + idx - _startGroupValue, indexBuf, num);
                acc = Accumulate(acc, indexBuf, 0, num);
                idx += num;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        void ProcessGroups(byte[] indexBuf, int count, double[] res)
        {
            // Groups _curGroupIndex through num are processed in this call, so _curGroupIndex ends
            // at num + 1 unless _cancelled stops the loop first.
            int num = findGroupNum(count);
            int nbuff = (int)(_groupBuf[num] - _prevGroupValue);
            this._column.ReadArray(this._filterOids, _prevGroupValue - _startGroupValue, indexBuf, nbuff);

            double acc;
            long index = 0;
            while (_curGroupIndex <= num && !_cancelled)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)index, (int)_curGroupLen);
                index += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        unsafe void process(ColumnImpl groups, byte[] indexBuf, double[] res)
        {
            bool hasFilter = this._filterOids != null;
            long* oids = hasFilter ? (long*)this._filterOids.PtrRead : null;

            long* g1 = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            double* r_ptr = (double*)_resultColumn.PtrRead;
            long* p_g0 = (long*)groups.PtrRead + _rangeGroups.StartPosition;
            double acc;
            // No cast is needed here because PtrRead already yields byte*, which fits a one-byte
            // element type.
            byte* pc = _column.PtrRead;

            for (; p_g0 < g1 && !_cancelled; ++p_g0)
            {
                _curGroupLen = *p_g0 - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);

                if (hasFilter)
                {
                    for (int k = 0; k < _curGroupLen && !_cancelled; k++)
                        acc = Accumulate(acc, pc + *(oids + _prevGroupValue + k), 1);
                }
                else
                    acc = Accumulate(acc, pc + _prevGroupValue - _startGroupValue, _curGroupLen);
                *r_ptr++ = ResultAccumulator(acc);
                _prevGroupValue = *p_g0;
            }

            // The Count assignment follows the loop, so readers of _resultColumn see the group
            // count only after all results are written.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The byte array overload; values are unsigned, ranging 0 to 255.
        /// </summary>
        internal virtual double Accumulate(double acc, byte[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe double Accumulate(double acc, byte* values, long count)
        {
            return acc;
        }
        #endregion

        #region ** by char

        /// <summary>
        /// Single-result fold over char columns, where each element is a 2-byte UTF-16 code unit.
        /// </summary>
        unsafe void ProcessWithNoGrouping(char[] buf, double[] a)
        {
            double acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;
            bool hasFilter = this._filterOids != null;
            long count = hasFilter ? _filterOids.Count : _range.EndPosition + 1;

            if (hasFilter)
            {
                long* oids = (long*)this._filterOids.PtrRead;
                // char* arithmetic steps 2 bytes per row, so row 4 starts 8 bytes past the base.
                char* pc = (char*)_column.PtrRead;
                for (long i = 0; i < this._filterOids.Count && !_cancelled; i++)
                    acc = Accumulate(acc, pc + *(oids + i), 1);
            }
            else
                acc = Accumulate(acc, (char*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        void ProcessGroup(char[] indexBuf, double[] res)
        {
            // agg all
            double acc;
            InitAccumulator(out acc);
            long idx = 0;
            while (idx < _curGroupLen && !_cancelled)
            {
                int num = (int)Math.Min(_curGroupLen - idx, 100000L);
                // Each slice overwrites indexBuf from index 0, so the accumulator must carry the
                // fold across slices, as the loop does.
                this._column.ReadArray(this._filterOids, _prevGroupValue + idx - _startGroupValue, indexBuf, num);
                acc = Accumulate(acc, indexBuf, 0, num);
                idx += num;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        void ProcessGroups(char[] indexBuf, int count, double[] res)
        {
            int num = findGroupNum(count);
            // A single ReadArray call fills the buffer for all groups in the batch, which saves
            // one read per group compared with ProcessGroup.
            int nbuff = (int)(_groupBuf[num] - _prevGroupValue);
            this._column.ReadArray(this._filterOids, _prevGroupValue - _startGroupValue, indexBuf, nbuff);

            double acc;
            long index = 0;
            while (_curGroupIndex <= num && !_cancelled)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)index, (int)_curGroupLen);
                index += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        unsafe void process(ColumnImpl groups, char[] indexBuf, double[] res)
        {
            bool hasFilter = this._filterOids != null;
            long* oids = hasFilter ? (long*)this._filterOids.PtrRead : null;

            long* g1 = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            double* r_ptr = (double*)_resultColumn.PtrRead;
            long* p_g0 = (long*)groups.PtrRead + _rangeGroups.StartPosition;
            double acc;
            // pc steps 2 bytes per row, matching the stored char elements.
            char* pc = (char*)_column.PtrRead;

            for (; p_g0 < g1 && !_cancelled; ++p_g0)
            {
                _curGroupLen = *p_g0 - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);

                if (hasFilter)
                {
                    // Filtered groups are folded one row at a time, each addressed through its
                    // oid, with a cancellation check per row.
                    for (int k = 0; k < _curGroupLen && !_cancelled; k++)
                        acc = Accumulate(acc, pc + *(oids + _prevGroupValue + k), 1);
                }
                else
                    acc = Accumulate(acc, pc + _prevGroupValue - _startGroupValue, _curGroupLen);
                *r_ptr++ = ResultAccumulator(acc);
                _prevGroupValue = *p_g0;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The char array overload; offset and count select the current group's slice.
        /// </summary>
        internal virtual double Accumulate(double acc, char[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe double Accumulate(double acc, char* values, long count)
        {
            return acc;
        }
        #endregion

        #region ** by double

        /// <summary>
        /// Single-result fold over 8-byte double columns; values reach Accumulate with no
        /// conversion.
        /// </summary>
        unsafe void ProcessWithNoGrouping(double[] buf, double[] a)
        {
            double acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;
            bool hasFilter = this._filterOids != null;
            long count = hasFilter ? _filterOids.Count : _range.EndPosition + 1;

            if (hasFilter)
            {
                long* oids = (long*)this._filterOids.PtrRead;
                // double* arithmetic steps 8 bytes per row, so oid 3 is read 24 bytes past the
                // base.
                double* pc = (double*)_column.PtrRead;
                for (long i = 0; i < this._filterOids.Count && !_cancelled; i++)
                    acc = Accumulate(acc, pc + *(oids + i), 1);
            }
            else
                acc = Accumulate(acc, (double*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        void ProcessGroup(double[] indexBuf, double[] res)
        {
            // agg all
            double acc;
            InitAccumulator(out acc);
            long idx = 0;
            while (idx < _curGroupLen && !_cancelled)
            {
                int num = (int)Math.Min(_curGroupLen - idx, 100000L);
                // The read position combines the group start, the progress through the group and
                // the base offset; for the first slice idx is 0.
                this._column.ReadArray(this._filterOids, _prevGroupValue + idx - _startGroupValue, indexBuf, num);
                acc = Accumulate(acc, indexBuf, 0, num);
                idx += num;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        void ProcessGroups(double[] indexBuf, int count, double[] res)
        {
            int num = findGroupNum(count);
            int nbuff = (int)(_groupBuf[num] - _prevGroupValue);
            // The batch buffer is read starting at the first group of the batch, which is the end
            // of the group handled before it.
            this._column.ReadArray(this._filterOids, _prevGroupValue - _startGroupValue, indexBuf, nbuff);

            double acc;
            long index = 0;
            while (_curGroupIndex <= num && !_cancelled)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)index, (int)_curGroupLen);
                index += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        unsafe void process(ColumnImpl groups, double[] indexBuf, double[] res)
        {
            bool hasFilter = this._filterOids != null;
            long* oids = hasFilter ? (long*)this._filterOids.PtrRead : null;

            long* g1 = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            // The results are doubles for every element type, so r_ptr is typed double* in each
            // region.
            double* r_ptr = (double*)_resultColumn.PtrRead;
            long* p_g0 = (long*)groups.PtrRead + _rangeGroups.StartPosition;
            double acc;
            double* pc = (double*)_column.PtrRead;

            for (; p_g0 < g1 && !_cancelled; ++p_g0)
            {
                _curGroupLen = *p_g0 - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);

                if (hasFilter)
                {
                    // oids are longs, so each row address is pc plus a 64-bit row number, scaled
                    // by 8 bytes for double.
                    for (int k = 0; k < _curGroupLen && !_cancelled; k++)
                        acc = Accumulate(acc, pc + *(oids + _prevGroupValue + k), 1);
                }
                else
                    acc = Accumulate(acc, pc + _prevGroupValue - _startGroupValue, _curGroupLen);
                *r_ptr++ = ResultAccumulator(acc);
                _prevGroupValue = *p_g0;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The double array overload; each group's values sit at indexBuf[offset] through
        /// indexBuf[offset + count - 1].
        /// </summary>
        internal virtual double Accumulate(double acc, double[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe double Accumulate(double acc, double* values, long count)
        {
            return acc;
        }
        #endregion

        #region ** by float

        /// <summary>
        /// Single-result fold over 4-byte float columns; the accumulator itself is a double.
        /// </summary>
        unsafe void ProcessWithNoGrouping(float[] buf, double[] a)
        {
            double acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
            _curGroupNullsCount = 0;
            bool hasFilter = this._filterOids != null;
            long count = hasFilter ? _filterOids.Count : _range.EndPosition + 1;

            if (hasFilter)
            {
                long* oids = (long*)this._filterOids.PtrRead;
                // float* arithmetic steps 4 bytes per row, so oid 6 is read 24 bytes past the
                // base.
                float* pc = (float*)_column.PtrRead;
                for (long i = 0; i < this._filterOids.Count && !_cancelled; i++)
                    acc = Accumulate(acc, pc + *(oids + i), 1);
            }
            else
                acc = Accumulate(acc, (float*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead();
            _resultColumn.EndWrite();
        }

        void ProcessGroup(float[] indexBuf, double[] res)
        {
            // agg all
            double acc;
            InitAccumulator(out acc);
            long idx = 0;
            while (idx < _curGroupLen && !_cancelled)
            {
                // The slice size uses long arithmetic before narrowing, so group lengths beyond
                // the int range still produce a capped slice.
                int num = (int)Math.Min(_curGroupLen - idx, 100000L);
                this._column.ReadArray(this._filterOids, _prevGroupValue + idx - _startGroupValue, indexBuf, num);
                acc = Accumulate(acc, indexBuf, 0, num);
                idx += num;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        void ProcessGroups(float[] indexBuf, int count, double[] res)
        {
            int num = findGroupNum(count);
            // With _prevGroupValue 0 and a batch ending at 12, nbuff is 12, and twelve floats are
            // read into indexBuf.
            int nbuff = (int)(_groupBuf[num] - _prevGroupValue);
            this._column.ReadArray(this._filterOids, _prevGroupValue - _startGroupValue, indexBuf, nbuff);

            double acc;
            long index = 0;
            while (_curGroupIndex <= num && !_cancelled)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)index, (int)_curGroupLen);
                index += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        unsafe void process(ColumnImpl groups, float[] indexBuf, double[] res)
        {
            bool hasFilter = this._filterOids != null;
            long* oids = hasFilter ? (long*)this._filterOids.PtrRead : null;

            long* g1 = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
            double* r_ptr = (double*)_resultColumn.PtrRead;
            long* p_g0 = (long*)groups.PtrRead + _rangeGroups.StartPosition;
            double acc;
            // float* keeps the element size at 4 bytes for the unfiltered group reads.
            float* pc = (float*)_column.PtrRead;

            for (; p_g0 < g1 && !_cancelled; ++p_g0)
            {
                _curGroupLen = *p_g0 - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out acc);

                if (hasFilter)
                {
                    for (int k = 0; k < _curGroupLen && !_cancelled; k++)
                        acc = Accumulate(acc, pc + *(oids + _prevGroupValue + k), 1);
                }
                else
                    acc = Accumulate(acc, pc + _prevGroupValue - _startGroupValue, _curGroupLen);
                *r_ptr++ = ResultAccumulator(acc);
                // This end position becomes the start of the next group, and it stays in
                // _prevGroupValue after the loop ends.
                _prevGroupValue = *p_g0;
            }

            // The assigned count is taken from the range, not from how many results r_ptr advanced
            // over.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The float array overload; its signature matches the others in every region, differing
        /// only in element type.
        /// </summary>
        internal virtual double Accumulate(double acc, float[] values, int offset, int count)
        {
            return acc;
        }

        internal virtual unsafe double Accumulate(double acc, float* values, long count)
        {
            return acc;
        }
        #endregion
    }
}
