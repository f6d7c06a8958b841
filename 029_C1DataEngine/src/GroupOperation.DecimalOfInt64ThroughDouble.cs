/*
 * Computes one aggregate value per group, or one value for a whole range, from a source column of
 * long, int, short, sbyte, byte, char or double elements, plus one decimal-input variant that
 * produces float results. Each element type has a pointer-walking `process`, the buffered
 * `ProcessGroup`/`ProcessGroups` pair that pull values through `_column.ReadArray`, and a
 * `ProcessWithNoGrouping` that folds a range into a single value. Every path seeds with
 * `InitAccumulator`, folds with an `Accumulate` overload and finishes with `ResultAccumulator`;
 * the base `Accumulate` overloads here return the accumulator unchanged, so the actual aggregate
 * comes from overrides. Group boundaries are cumulative end offsets: `_prevGroupValue` holds where
 * the current group starts, and each finished group moves it to that group's end. `_curGroupLen`
 * and `_curGroupNullsCount` must describe the current group before `ResultAccumulator` runs, and
 * groups must be processed in ascending order.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;

namespace C1.DataEngine
{
    internal partial class GroupOperation : BaseGroupOperation
    {
        /// <summary>
        /// Aggregates the single group at `_curGroupIndex`, reading it in chunks of at most 100000
        /// values so that `indexBuf` never needs to hold more than that. The caller must already
        /// have set `_curGroupLen`, and `_curGroupNullsCount` if nulls matter, because this method
        /// reads both and resets neither.
        /// </summary>
        unsafe private void ProcessGroup(decimal[] indexBuf, float[] res)
        {
            float acc;
            InitAccumulator(out acc);
            long position = 0;
            while (position < _curGroupLen)
            {
                // Chunk length is whatever remains, capped at 100000; a group of 250000 values is
                // read as 100000, 100000 and 50000, and a zero-length group skips the loop
                // entirely.
                int readLen = (int)Math.Min((_curGroupLen - position), 100000);
                
                // The start offset is the group's absolute start plus the progress within it,
                // shifted by `_startGroupValue` so that it becomes relative to the start of the
                // column range.
                _column.ReadArray(
                    _filterOids,
                    _prevGroupValue + position - _startGroupValue,
                    indexBuf,
                    readLen);
                // The same `acc` is carried from chunk to chunk, so a group split across reads
                // still yields one combined value.
                acc = Accumulate(acc, indexBuf, 0, readLen);
                position += readLen;
            }

            // The null check inside `ResultAccumulator` relies on the group length and null count
            // that are current at this point.
            res[_curGroupIndex] = ResultAccumulator(acc);
            
            // This group's end offset becomes the next group's start, which keeps the
            // consecutive-group arithmetic consistent.
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Handles a run of groups with a single `ReadArray` call, from the current group through
        /// the group index returned by `findGroupNum(count)`, and then slices the buffer group by
        /// group. For example, with `_prevGroupValue` 10 and `_groupBuf` ends 13, 15 and 20 at the
        /// current and next two indexes, one read of 10 values covers lengths 3, 2 and 5, which
        /// start at buffer positions 0, 3 and 5.
        /// </summary>
        unsafe private void ProcessGroups(decimal[] indexBuf, int count, float[] res)
        {
            int lastGroup = findGroupNum(count);

            // The total span from the current start to the last group's end is cast to int, so
            // `indexBuf` must be at least this long.
            int readLen = (int)(_groupBuf[lastGroup] - _prevGroupValue);
            _column.ReadArray(
                _filterOids,
                _prevGroupValue - _startGroupValue,
                indexBuf,
                readLen);
            
            long readPos = 0;
            while (_curGroupIndex <= lastGroup)
            {                
                // The length is the difference between consecutive end offsets, and it is stored
                // in the field because `ResultAccumulator` reads it.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                // The null count is cleared for each group, so that nulls counted for an earlier
                // group cannot make a later group look all-null.
                _curGroupNullsCount = 0;

                float acc;
                InitAccumulator(out acc);
                // Each group gets a fresh seed and folds only its own slice; `readPos` moves past
                // that slice so the next group starts right after it.
                acc = Accumulate(acc, indexBuf, (int)readPos, (int)_curGroupLen);
                readPos += _curGroupLen;
                           
                res[_curGroupIndex] = ResultAccumulator(acc);
                                
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        #region Method partially implemented in derived classes

        /// <summary>
        /// The base seed is decimal zero, and overrides can substitute a different starting value.
        /// </summary>
        virtual internal void InitAccumulator(out decimal acc)
        {
            acc = (decimal)default(decimal);
        }

        /// <summary>
        /// Replaces the folded value with the result column's null marker when nulls are allowed
        /// and every value in the group was counted as null. An empty group with nulls allowed also
        /// gets the null marker, because a null count of 0 equals a length of 0.
        /// </summary>
        virtual internal decimal ResultAccumulator(decimal acc)
        {
            if (    _allowNull 
                &&
                    _curGroupNullsCount == _curGroupLen
                )
            {
                return _resultColumn.NullValue.decimalValue;
            }
            else
                return acc;
        }

        #endregion

        #region Hook for derived classes

        /// <summary>
        /// Walks the groups column directly by pointer: each long entry is a group's end offset,
        /// visited from `_rangeGroups.StartPosition` through `EndPosition` inclusive. Results are
        /// written in sequence from the first slot of the result column, so slot 0 belongs to the
        /// group at `StartPosition`. Filtered input is folded one value at a time, while unfiltered
        /// input is folded as one contiguous slice per group.
        /// </summary>
        unsafe private void process(ColumnImpl groups, long[] indexBuf,  decimal[] res)
        {
            bool filter = (_filterOids != null);
            
            // Without a filter this pointer stays null, and it is only dereferenced inside the
            // `filter` branch.
            long* fOids = (filter) ? (long*)_filterOids.PtrRead : (long*)0;
            // `inx` points one entry past `EndPosition`, which makes the loop bound exclusive; a
            // range of groups 2..4 visits three entries.
            long* inx   = (long*)groups.PtrRead + (_rangeGroups.EndPosition + 1);
            decimal* r  = (decimal*)_resultColumn.PtrRead;
            
            decimal acc;

            long* vals = (long*)_column.PtrRead;
            for (long* grp = (long*)groups.PtrRead + _rangeGroups.StartPosition;
                 grp < inx; 
                 ++grp
                )
            {
                // The first group's length depends on the value of `_prevGroupValue` before the
                // call, so the caller must set it to the start of the range.
                _curGroupLen = *grp - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out acc);
                if (filter)
                {
                    // Filter entries are read from position `_prevGroupValue + i` and are used
                    // directly as element indexes into `vals`, so each lookup passes a count of 1.
                    for (int i = 0; i < _curGroupLen; ++i)
                        acc = Accumulate(acc, (vals + *(fOids + _prevGroupValue + i)), 1);
                }
                else
                {
                    // Without a filter, the group's values are contiguous, starting
                    // `_prevGroupValue - _startGroupValue` elements past the column's base
                    // pointer.
                    acc = Accumulate(acc, (vals + _prevGroupValue - _startGroupValue), _curGroupLen);
                }
                *r++ = ResultAccumulator(acc);

                // Moving the start forward here means the next iteration's length is simply the
                // next end offset minus this one.
                _prevGroupValue = *grp;
           }
            
            // The result count equals the number of groups visited, which matches the number of
            // `*r++` writes.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The base array fold returns `acc` unchanged; an override is expected to fold
        /// `values[offset]` through `values[offset + count - 1]` into it.
        /// </summary>
        virtual internal decimal Accumulate(decimal acc, long[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// The pointer fold takes a start pointer and a long count, and the filtered paths call it
        /// once per value with a count of 1.
        /// </summary>
        unsafe virtual internal decimal Accumulate(decimal acc, long* values, long count)
        {
            return acc;
        }

        #endregion

        #region DataColumn.dt_int64 version

        /// <summary>
        /// Produces one aggregate for the whole selection and writes it at index 0 of the result
        /// column. The reads happen between `BeginRead`/`EndRead`, and the write happens inside the
        /// outer `BeginWrite`/`EndWrite` pair.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(long[] buf, decimal[] res)
        {
            decimal acc;
            InitAccumulator(out acc);
            
            _resultColumn.BeginWrite();
            _column.BeginRead();
            // The group length is set to the full column count, so the all-null test in
            // `ResultAccumulator` compares the null count against the whole column.
            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;
            
            bool filter = (_filterOids != null);
            long readLen = filter ? _filterOids.Count : _range.EndPosition;
            if (filter)
            {
                long* fOids = (long*)_filterOids.PtrRead;
                long* vals  = (long*)_column.PtrRead;
                {   
                    // Each filter entry is an element index into `vals`, folded one at a time in
                    // filter order.
                    for (long i = 0; i < _filterOids.Count; ++i)
                        acc = Accumulate(acc, (vals + *(fOids + i)), 1);
                }
            }
            else
            {
                // The unfiltered range starts at `_range.StartPosition` measured from
                // `_startGroupValue` and covers `_range.Length` values.
                acc = Accumulate(acc, (long*)_column.PtrRead + (_range.StartPosition - _startGroupValue), _range.Length);
            }

            // `ResultAccumulator` runs before `EndRead`, while `_curGroupLen` still holds the
            // column count.
            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();
            
            _resultColumn.EndWrite();
        }

        #endregion

        /// <summary>
        /// This is the long-element version of the chunked single-group read, and it produces a
        /// decimal result in `res[_curGroupIndex]`.
        /// </summary>
        unsafe private void ProcessGroup(long[] indexBuf, decimal[] res)
        {
            decimal acc;
            InitAccumulator(out acc);
            long position = 0;
            while (position < _curGroupLen)
            {
                int readLen = (int)Math.Min((_curGroupLen - position), 100000);

                _column.ReadArray(
                    _filterOids,
                    _prevGroupValue + position - _startGroupValue,
                    indexBuf,
                    readLen);
                // Every chunk lands at buffer index 0, so only `acc` keeps what earlier chunks
                // contributed.
                acc = Accumulate(acc, indexBuf, 0, readLen);
                position += readLen;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// This is the long-element version of the batched multi-group read, with one `ReadArray`
        /// call covering every group up to `lastGroup`.
        /// </summary>
        unsafe private void ProcessGroups(long[] indexBuf, int count, decimal[] res)
        {
            int lastGroup = findGroupNum(count);

            // If the current group is already the last group, this is just that group's length.
            int readLen = (int)(_groupBuf[lastGroup] - _prevGroupValue);
            _column.ReadArray(
                _filterOids,
                _prevGroupValue - _startGroupValue,
                indexBuf,
                readLen);

            long readPos = 0;
            while (_curGroupIndex <= lastGroup)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                decimal acc;
                InitAccumulator(out acc);
                // `readPos` and `_curGroupLen` are narrowed to int here, which is consistent with
                // the buffer length already having been cast to int above.
                acc = Accumulate(acc, indexBuf, (int)readPos, (int)_curGroupLen);
                readPos += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        #region Hook for derived classes

        /// <summary>
        /// This is the int-element pointer walk, and it follows the same group, filter and
        /// result-slot rules as the long version.
        /// </summary>
        unsafe private void process(ColumnImpl groups, int[] indexBuf, decimal[] res)
        {
            bool filter = (_filterOids != null);

            long* fOids = (filter) ? (long*)_filterOids.PtrRead : (long*)0;
            long* inx = (long*)groups.PtrRead + (_rangeGroups.EndPosition + 1);
            decimal* r = (decimal*)_resultColumn.PtrRead;

            decimal acc;

            // Pointer arithmetic on `int*` advances in 4-byte steps, so an offset of 3 reaches the
            // value 12 bytes past the base.
            int* vals = (int*)_column.PtrRead;
            for (long* grp = (long*)groups.PtrRead + _rangeGroups.StartPosition;
                 grp < inx;
                 ++grp
                )
            {
                _curGroupLen = *grp - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out acc);
                if (filter)
                {
                    // In filtered mode a group of length n costs n separate single-value folds.
                    for (int i = 0; i < _curGroupLen; ++i)
                        acc = Accumulate(acc, (vals + *(fOids + _prevGroupValue + i)), 1);
                }
                else
                {
                    acc = Accumulate(acc, (vals + _prevGroupValue - _startGroupValue), _curGroupLen);
                }

                *r++ = ResultAccumulator(acc);

                _prevGroupValue = *grp;
            }

            // This count reflects groups, not source values.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The base implementation leaves `acc` unchanged; an override for int values decides how
        /// they combine into a decimal.
        /// </summary>
        virtual internal decimal Accumulate(decimal acc, int[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// The pointer form of the int fold, called with either a whole group's length or 1.
        /// </summary>
        unsafe virtual internal decimal Accumulate(decimal acc, int* values, long count)
        {
            return acc;
        }

        #endregion

        #region DataColumn.dt_int32 version

        /// <summary>
        /// This is the int-element whole-range aggregate, which writes a single decimal at index 0.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(int[] buf, decimal[] res)
        {
            decimal acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;

            bool filter = (_filterOids != null);
            long readLen = filter ? _filterOids.Count : _range.EndPosition;
            if (filter)
            {
                long* fOids = (long*)_filterOids.PtrRead;
                int* vals = (int*)_column.PtrRead;
                {
                    for (long i = 0; i < _filterOids.Count; ++i)
                        acc = Accumulate(acc, (vals + *(fOids + i)), 1);
                }
            }
            else
            {
                // The offset is counted in int elements, so it is scaled by 4 bytes.
                acc = Accumulate(acc, (int*)_column.PtrRead + (_range.StartPosition - _startGroupValue), _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();

            _resultColumn.EndWrite();
        }

        #endregion

        /// <summary>
        /// This is the int-element chunked single-group read, with the same 100000 cap on each
        /// chunk.
        /// </summary>
        unsafe private void ProcessGroup(int[] indexBuf, decimal[] res)
        {
            decimal acc;
            InitAccumulator(out acc);
            long position = 0;
            while (position < _curGroupLen)
            {
                int readLen = (int)Math.Min((_curGroupLen - position), 100000);

                // The source offset advances by `position` after each chunk; the second chunk of a
                // group starting at 40 begins at 100040 before the `_startGroupValue` shift.
                _column.ReadArray(
                    _filterOids,
                    _prevGroupValue + position - _startGroupValue,
                    indexBuf,
                    readLen);
                acc = Accumulate(acc, indexBuf, 0, readLen);
                position += readLen;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// This is the int-element batched read; `lastGroup` comes from `findGroupNum(count)` and
        /// bounds the loop inclusively.
        /// </summary>
        unsafe private void ProcessGroups(int[] indexBuf, int count, decimal[] res)
        {
            int lastGroup = findGroupNum(count);

            int readLen = (int)(_groupBuf[lastGroup] - _prevGroupValue);
            _column.ReadArray(
                _filterOids,
                _prevGroupValue - _startGroupValue,
                indexBuf,
                readLen);

            long readPos = 0;
            while (_curGroupIndex <= lastGroup)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                decimal acc;
                InitAccumulator(out acc);
                // Each group's slice starts where the previous group's slice ended in the shared
                // buffer.
                acc = Accumulate(acc, indexBuf, (int)readPos, (int)_curGroupLen);
                readPos += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        #region Hook for derived classes

        /// <summary>
        /// This is the short-element pointer walk, which writes one decimal per group through the
        /// result column's pointer.
        /// </summary>
        unsafe private void process(ColumnImpl groups, short[] indexBuf, decimal[] res)
        {
            bool filter = (_filterOids != null);

            long* fOids = (filter) ? (long*)_filterOids.PtrRead : (long*)0;
            long* inx = (long*)groups.PtrRead + (_rangeGroups.EndPosition + 1);
            decimal* r = (decimal*)_resultColumn.PtrRead;

            decimal acc;

            // `short*` advances 2 bytes per element.
            short* vals = (short*)_column.PtrRead;
            for (long* grp = (long*)groups.PtrRead + _rangeGroups.StartPosition;
                 grp < inx;
                 ++grp
                )
            {
                _curGroupLen = *grp - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out acc);
                if (filter)
                {
                    for (int i = 0; i < _curGroupLen; ++i)
                        acc = Accumulate(acc, (vals + *(fOids + _prevGroupValue + i)), 1);
                }
                else
                {
                    // The contiguous slice for a group begins at its start offset relative to
                    // `_startGroupValue` and spans `_curGroupLen` values.
                    acc = Accumulate(acc, (vals + _prevGroupValue - _startGroupValue), _curGroupLen);
                }

                *r++ = ResultAccumulator(acc);

                // A zero-length group still produces a result slot and leaves the start unchanged.
                _prevGroupValue = *grp;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The base short-array fold is an identity on `acc`.
        /// </summary>
        virtual internal decimal Accumulate(decimal acc, short[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// The base short-pointer fold is likewise an identity.
        /// </summary>
        unsafe virtual internal decimal Accumulate(decimal acc, short* values, long count)
        {
            return acc;
        }

        #endregion

        #region DataColumn.dt_int16 version

        /// <summary>
        /// This is the short-element whole-range aggregate.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(short[] buf, decimal[] res)
        {
            decimal acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;

            bool filter = (_filterOids != null);
            long readLen = filter ? _filterOids.Count : _range.EndPosition;
            if (filter)
            {
                long* fOids = (long*)_filterOids.PtrRead;
                short* vals = (short*)_column.PtrRead;
                {
                    for (long i = 0; i < _filterOids.Count; ++i)
                        acc = Accumulate(acc, (vals + *(fOids + i)), 1);
                }
            }
            else
            {
                // `_range.Length` values are folded starting from the adjusted range start.
                acc = Accumulate(acc, (short*)_column.PtrRead + (_range.StartPosition - _startGroupValue), _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();

            _resultColumn.EndWrite();
        }

        #endregion

        /// <summary>
        /// This is the short-element chunked single-group read.
        /// </summary>
        unsafe private void ProcessGroup(short[] indexBuf, decimal[] res)
        {
            decimal acc;
            InitAccumulator(out acc);
            long position = 0;
            while (position < _curGroupLen)
            {
                // `position` is a long, so the cast to int is safe because the chunk never exceeds
                // 100000.
                int readLen = (int)Math.Min((_curGroupLen - position), 100000);

                _column.ReadArray(
                    _filterOids,
                    _prevGroupValue + position - _startGroupValue,
                    indexBuf,
                    readLen);
                acc = Accumulate(acc, indexBuf, 0, readLen);
                position += readLen;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// This is the short-element batched multi-group read.
        /// </summary>
        unsafe private void ProcessGroups(short[] indexBuf, int count, decimal[] res)
        {
            int lastGroup = findGroupNum(count);

            int readLen = (int)(_groupBuf[lastGroup] - _prevGroupValue);
            _column.ReadArray(
                _filterOids,
                _prevGroupValue - _startGroupValue,
                indexBuf,
                readLen);

            long readPos = 0;
            while (_curGroupIndex <= lastGroup)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                // The null count is reset before the fold so that `ResultAccumulator` sees only
                // this group.
                _curGroupNullsCount = 0;

                decimal acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)readPos, (int)_curGroupLen);
                readPos += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        #region Hook for derived classes

        /// <summary>
        /// This is the sbyte-element pointer walk over the same long end offsets in the groups
        /// column.
        /// </summary>
        unsafe private void process(ColumnImpl groups, sbyte[] indexBuf, decimal[] res)
        {
            bool filter = (_filterOids != null);

            long* fOids = (filter) ? (long*)_filterOids.PtrRead : (long*)0;
            long* inx = (long*)groups.PtrRead + (_rangeGroups.EndPosition + 1);
            decimal* r = (decimal*)_resultColumn.PtrRead;

            decimal acc;

            // `sbyte*` steps one byte per element, so element offsets and byte offsets are equal.
            sbyte* vals = (sbyte*)_column.PtrRead;
            for (long* grp = (long*)groups.PtrRead + _rangeGroups.StartPosition;
                 grp < inx;
                 ++grp
                )
            {
                _curGroupLen = *grp - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out acc);
                if (filter)
                {
                    // The filter entry at `_prevGroupValue + i` selects the element to fold.
                    for (int i = 0; i < _curGroupLen; ++i)
                        acc = Accumulate(acc, (vals + *(fOids + _prevGroupValue + i)), 1);
                }
                else
                {
                    acc = Accumulate(acc, (vals + _prevGroupValue - _startGroupValue), _curGroupLen);
                }

                *r++ = ResultAccumulator(acc);

                _prevGroupValue = *grp;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The base sbyte-array fold returns `acc` as given.
        /// </summary>
        virtual internal decimal Accumulate(decimal acc, sbyte[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// The base sbyte-pointer fold returns `acc` as given.
        /// </summary>
        unsafe virtual internal decimal Accumulate(decimal acc, sbyte* values, long count)
        {
            return acc;
        }

        #endregion

        #region DataColumn.dt_int8 version

        /// <summary>
        /// This is the sbyte-element whole-range aggregate into result index 0.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(sbyte[] buf, decimal[] res)
        {
            decimal acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;

            bool filter = (_filterOids != null);
            long readLen = filter ? _filterOids.Count : _range.EndPosition;
            if (filter)
            {
                long* fOids = (long*)_filterOids.PtrRead;
                sbyte* vals = (sbyte*)_column.PtrRead;
                {
                    // The loop runs over every filter entry, so an empty filter folds nothing and
                    // keeps the seed.
                    for (long i = 0; i < _filterOids.Count; ++i)
                        acc = Accumulate(acc, (vals + *(fOids + i)), 1);
                }
            }
            else
            {
                acc = Accumulate(acc, (sbyte*)_column.PtrRead + (_range.StartPosition - _startGroupValue), _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();

            _resultColumn.EndWrite();
        }

        #endregion

        /// <summary>
        /// This is the sbyte-element chunked single-group read.
        /// </summary>
        unsafe private void ProcessGroup(sbyte[] indexBuf, decimal[] res)
        {
            decimal acc;
            InitAccumulator(out acc);
            long position = 0;
            while (position < _curGroupLen)
            {
                int readLen = (int)Math.Min((_curGroupLen - position), 100000);

                _column.ReadArray(
                    _filterOids,
                    _prevGroupValue + position - _startGroupValue,
                    indexBuf,
                    readLen);
                acc = Accumulate(acc, indexBuf, 0, readLen);
                position += readLen;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// This is the sbyte-element batched multi-group read.
        /// </summary>
        unsafe private void ProcessGroups(sbyte[] indexBuf, int count, decimal[] res)
        {
            int lastGroup = findGroupNum(count);

            // The span runs from the current start to the end offset of `lastGroup`.
            int readLen = (int)(_groupBuf[lastGroup] - _prevGroupValue);
            _column.ReadArray(
                _filterOids,
                _prevGroupValue - _startGroupValue,
                indexBuf,
                readLen);

            long readPos = 0;
            while (_curGroupIndex <= lastGroup)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                decimal acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)readPos, (int)_curGroupLen);
                readPos += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        #region Hook for derived classes

        /// <summary>
        /// This is the byte-element pointer walk, which writes results sequentially from the result
        /// column's first slot.
        /// </summary>
        unsafe private void process(ColumnImpl groups, byte[] indexBuf, decimal[] res)
        {
            bool filter = (_filterOids != null);

            long* fOids = (filter) ? (long*)_filterOids.PtrRead : (long*)0;
            long* inx = (long*)groups.PtrRead + (_rangeGroups.EndPosition + 1);
            decimal* r = (decimal*)_resultColumn.PtrRead;

            decimal acc;

            // `byte*` steps one byte per element.
            byte* vals = (byte*)_column.PtrRead;
            for (long* grp = (long*)groups.PtrRead + _rangeGroups.StartPosition;
                 grp < inx;
                 ++grp
                )
            {
                _curGroupLen = *grp - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out acc);
                if (filter)
                {
                    for (int i = 0; i < _curGroupLen; ++i)
                        acc = Accumulate(acc, (vals + *(fOids + _prevGroupValue + i)), 1);
                }
                else
                {
                    acc = Accumulate(acc, (vals + _prevGroupValue - _startGroupValue), _curGroupLen);
                }

                *r++ = ResultAccumulator(acc);

                // The start moves to this group's end, ready for the next entry in the groups
                // column.
                _prevGroupValue = *grp;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The base byte-array fold leaves `acc` unchanged.
        /// </summary>
        virtual internal decimal Accumulate(decimal acc, byte[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// The base byte-pointer fold leaves `acc` unchanged.
        /// </summary>
        unsafe virtual internal decimal Accumulate(decimal acc, byte* values, long count)
        {
            return acc;
        }

        #endregion

        #region DataColumn.dt_uint8 version

        /// <summary>
        /// This is the byte-element whole-range aggregate.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(byte[] buf, decimal[] res)
        {
            decimal acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;

            bool filter = (_filterOids != null);
            long readLen = filter ? _filterOids.Count : _range.EndPosition;
            if (filter)
            {
                long* fOids = (long*)_filterOids.PtrRead;
                byte* vals = (byte*)_column.PtrRead;
                {
                    for (long i = 0; i < _filterOids.Count; ++i)
                        acc = Accumulate(acc, (vals + *(fOids + i)), 1);
                }
            }
            else
            {
                // The start pointer is offset by `_range.StartPosition - _startGroupValue`
                // elements.
                acc = Accumulate(acc, (byte*)_column.PtrRead + (_range.StartPosition - _startGroupValue), _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();

            _resultColumn.EndWrite();
        }

        #endregion

        /// <summary>
        /// This is the byte-element chunked single-group read.
        /// </summary>
        unsafe private void ProcessGroup(byte[] indexBuf, decimal[] res)
        {
            decimal acc;
            InitAccumulator(out acc);
            long position = 0;
            while (position < _curGroupLen)
            {
                int readLen = (int)Math.Min((_curGroupLen - position), 100000);

                _column.ReadArray(
                    _filterOids,
                    _prevGroupValue + position - _startGroupValue,
                    indexBuf,
                    readLen);
                acc = Accumulate(acc, indexBuf, 0, readLen);
                position += readLen;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// This is the byte-element batched multi-group read.
        /// </summary>
        unsafe private void ProcessGroups(byte[] indexBuf, int count, decimal[] res)
        {
            int lastGroup = findGroupNum(count);

            int readLen = (int)(_groupBuf[lastGroup] - _prevGroupValue);
            _column.ReadArray(
                _filterOids,
                _prevGroupValue - _startGroupValue,
                indexBuf,
                readLen);

            long readPos = 0;
            while (_curGroupIndex <= lastGroup)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                decimal acc;
                InitAccumulator(out acc);
                // The slice for the current group is `indexBuf[readPos .. readPos +
                // _curGroupLen)`.
                acc = Accumulate(acc, indexBuf, (int)readPos, (int)_curGroupLen);
                readPos += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        #region Hook for derived classes

        /// <summary>
        /// This is the char-element pointer walk, which folds 16-bit char values into decimal
        /// results.
        /// </summary>
        unsafe private void process(ColumnImpl groups, char[] indexBuf, decimal[] res)
        {
            bool filter = (_filterOids != null);

            long* fOids = (filter) ? (long*)_filterOids.PtrRead : (long*)0;
            long* inx = (long*)groups.PtrRead + (_rangeGroups.EndPosition + 1);
            decimal* r = (decimal*)_resultColumn.PtrRead;

            decimal acc;

            // `char*` steps 2 bytes per element, the same width as `short*`.
            char* vals = (char*)_column.PtrRead;
            for (long* grp = (long*)groups.PtrRead + _rangeGroups.StartPosition;
                 grp < inx;
                 ++grp
                )
            {
                _curGroupLen = *grp - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out acc);
                if (filter)
                {
                    // Filtered folding reads each selected element individually.
                    for (int i = 0; i < _curGroupLen; ++i)
                        acc = Accumulate(acc, (vals + *(fOids + _prevGroupValue + i)), 1);
                }
                else
                {
                    acc = Accumulate(acc, (vals + _prevGroupValue - _startGroupValue), _curGroupLen);
                }

                *r++ = ResultAccumulator(acc);

                _prevGroupValue = *grp;

            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The base char-array fold leaves `acc` unchanged.
        /// </summary>
        virtual internal decimal Accumulate(decimal acc, char[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// The base char-pointer fold leaves `acc` unchanged.
        /// </summary>
        unsafe virtual internal decimal Accumulate(decimal acc, char* values, long count)
        {
            return acc;
        }

        #endregion

        #region DataColumn.dt_char version

        /// <summary>
        /// This is the char-element whole-range aggregate.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(char[] buf, decimal[] res)
        {
            decimal acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;

            bool filter = (_filterOids != null);
            long readLen = filter ? _filterOids.Count : _range.EndPosition;
            if (filter)
            {
                long* fOids = (long*)_filterOids.PtrRead;
                char* vals = (char*)_column.PtrRead;
                {
                    for (long i = 0; i < _filterOids.Count; ++i)
                        acc = Accumulate(acc, (vals + *(fOids + i)), 1);
                }
            }
            else
            {
                // The unfiltered fold covers `_range.Length` chars from the shifted range start.
                acc = Accumulate(acc, (char*)_column.PtrRead + (_range.StartPosition - _startGroupValue), _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();

            _resultColumn.EndWrite();
        }

        #endregion

        /// <summary>
        /// This is the char-element chunked single-group read.
        /// </summary>
        unsafe private void ProcessGroup(char[] indexBuf, decimal[] res)
        {
            decimal acc;
            InitAccumulator(out acc);
            long position = 0;
            while (position < _curGroupLen)
            {
                int readLen = (int)Math.Min((_curGroupLen - position), 100000);

                _column.ReadArray(
                    _filterOids,
                    _prevGroupValue + position - _startGroupValue,
                    indexBuf,
                    readLen);
                acc = Accumulate(acc, indexBuf, 0, readLen);
                position += readLen;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// This is the char-element batched multi-group read.
        /// </summary>
        unsafe private void ProcessGroups(char[] indexBuf, int count, decimal[] res)
        {
            int lastGroup = findGroupNum(count);

            int readLen = (int)(_groupBuf[lastGroup] - _prevGroupValue);
            _column.ReadArray(
                _filterOids,
                _prevGroupValue - _startGroupValue,
                indexBuf,
                readLen);

            long readPos = 0;
            while (_curGroupIndex <= lastGroup)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                decimal acc;
                InitAccumulator(out acc);
                acc = Accumulate(acc, indexBuf, (int)readPos, (int)_curGroupLen);
                readPos += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// This is the double-element chunked single-group read, folding doubles into a decimal
        /// accumulator.
        /// </summary>
        unsafe private void ProcessGroup(double[] indexBuf, decimal[] res)
        {
            decimal acc;
            InitAccumulator(out acc);
            long position = 0;
            while (position < _curGroupLen)
            {
                int readLen = (int)Math.Min((_curGroupLen - position), 100000);

                _column.ReadArray(
                    _filterOids,
                    _prevGroupValue + position - _startGroupValue,
                    indexBuf,
                    readLen);
                // Every chunk starts at buffer index 0, so at most 100000 doubles are held at
                // once.
                acc = Accumulate(acc, indexBuf, 0, readLen);
                position += readLen;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// This is the double-element batched multi-group read over groups up to
        /// `findGroupNum(count)`.
        /// </summary>
        unsafe private void ProcessGroups(double[] indexBuf, int count, decimal[] res)
        {
            int lastGroup = findGroupNum(count);

            int readLen = (int)(_groupBuf[lastGroup] - _prevGroupValue);
            _column.ReadArray(
                _filterOids,
                _prevGroupValue - _startGroupValue,
                indexBuf,
                readLen);

            long readPos = 0;
            while (_curGroupIndex <= lastGroup)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                decimal acc;
                InitAccumulator(out acc);
                // The double-array `Accumulate` overload receives this group's slice of the shared
                // buffer.
                acc = Accumulate(acc, indexBuf, (int)readPos, (int)_curGroupLen);
                readPos += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        #region Hook for derived classes

        /// <summary>
        /// This is the double-element pointer walk; each group's end offset comes from the long
        /// groups column.
        /// </summary>
        unsafe private void process(ColumnImpl groups, double[] indexBuf, decimal[] res)
        {
            bool filter = (_filterOids != null);

            long* fOids = (filter) ? (long*)_filterOids.PtrRead : (long*)0;
            long* inx = (long*)groups.PtrRead + (_rangeGroups.EndPosition + 1);
            decimal* r = (decimal*)_resultColumn.PtrRead;

            decimal acc;

            // `double*` steps 8 bytes per element, so an offset of 3 reaches 24 bytes past the
            // base.
            double* vals = (double*)_column.PtrRead;
            for (long* grp = (long*)groups.PtrRead + _rangeGroups.StartPosition;
                 grp < inx;
                 ++grp
                )
            {
                _curGroupLen = *grp - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out acc);
                if (filter)
                {
                    for (int i = 0; i < _curGroupLen; ++i)
                        acc = Accumulate(acc, (vals + *(fOids + _prevGroupValue + i)), 1);
                }
                else
                {
                    // Without a filter, the whole group is passed as one contiguous run of
                    // doubles.
                    acc = Accumulate(acc, (vals + _prevGroupValue - _startGroupValue), _curGroupLen);
                }

                *r++ = ResultAccumulator(acc);

                _prevGroupValue = *grp;
            }

            // The result column ends up with one entry per group in `_rangeGroups`.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// The base double-array fold returns `acc` unchanged.
        /// </summary>
        virtual internal decimal Accumulate(decimal acc, double[] values, int offset, int count)
        {
            return acc;
        }

        /// <summary>
        /// The base double-pointer fold returns `acc` unchanged.
        /// </summary>
        unsafe virtual internal decimal Accumulate(decimal acc, double* values, long count)
        {
            return acc;
        }

        #endregion

        #region DataColumn.dt_double version

        /// <summary>
        /// This is the double-element whole-range aggregate, which writes one decimal at result
        /// index 0.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(double[] buf, decimal[] res)
        {
            decimal acc;
            InitAccumulator(out acc);

            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;

            bool filter = (_filterOids != null);
            long readLen = filter ? _filterOids.Count : _range.EndPosition;
            if (filter)
            {
                long* fOids = (long*)_filterOids.PtrRead;
                double* vals = (double*)_column.PtrRead;
                {
                    for (long i = 0; i < _filterOids.Count; ++i)
                        acc = Accumulate(acc, (vals + *(fOids + i)), 1);
                }
            }
            else
            {
                // The start is shifted by `_range.StartPosition - _startGroupValue` doubles, and
                // `_range.Length` values are folded.
                acc = Accumulate(acc, (double*)_column.PtrRead + (_range.StartPosition - _startGroupValue), _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));
            _column.EndRead();

            _resultColumn.EndWrite();
        }

        #endregion
    }
}
