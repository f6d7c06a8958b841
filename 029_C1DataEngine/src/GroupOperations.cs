/*
 * Computes one aggregate per group over a column of a single value type. Byte, char, double, float
 * and decimal values feed a long accumulator; long, int and short values feed an int accumulator.
 * The groups column and _groupBuf hold running end positions, so a group's length is its end minus
 * _prevGroupValue, and every routine moves _prevGroupValue forward after producing a result. Each
 * group is seeded by InitAccumulator, fed to Accumulate either as one contiguous run or, when
 * _filterOids is set, one filtered row at a time, and finished by ResultAccumulator. process
 * writes results straight into _resultColumn's buffer, ProcessWithNoGrouping yields a single
 * value, and ProcessGroup and ProcessGroups copy values through a buffer into res while advancing
 * _curGroupIndex.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using C1.Storage;

namespace C1.DataEngine
{
    internal partial class GroupOperation : BaseGroupOperation
    {
        /// <summary>
        /// Walks the group end positions from _rangeGroups.StartPosition through EndPosition and
        /// writes one long result per group, in order, into _resultColumn's buffer. _prevGroupValue
        /// must already hold the start of the first group. Example: with _prevGroupValue 100 and
        /// ends 103 and 110, the groups have lengths 3 and 7, and _prevGroupValue finishes at 110.
        /// </summary>
        private unsafe void process(ColumnImpl groups, byte[] indexBuf, long[] res)
        {
            bool filter = _filterOids != null;

            long* filterPointer = filter ? (long*)_filterOids.PtrRead : (long*)0;
            // Group ends are 8-byte longs, so this pointer sits one entry past EndPosition. For
            // StartPosition 2 and EndPosition 4, the loop reads entries 2, 3 and 4.
            long* stopPtr = (long*)(groups.PtrRead + (_rangeGroups.EndPosition + 1) * 8);
            long* oidPtr = (long*)_resultColumn.PtrRead;
            long acc;

            byte* curValPtr = _column.PtrRead;

            for (long* curGroupPtr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * 8); curGroupPtr < stopPtr; curGroupPtr++)
            {

                // The length is this group's end minus the previous end. The null count is reset
                // here so that ResultAccumulator sees only this group's nulls.
                _curGroupLen = *curGroupPtr - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out acc);

                if (filter)
                {
                    // With a filter, positions _prevGroupValue through _prevGroupValue + length -
                    // 1 index into _filterOids rather than into the column.
                    for (int j = 0; j < _curGroupLen; j++)
                    {
                        // значения совпадают с индексами
                        long offset = *(filterPointer + (_prevGroupValue + j));
                        // Filtered rows need not be adjacent, so each one is passed alone with
                        // count 1. The filter entry is used as an element offset from the column
                        // start.
                        acc = Accumulate(acc, curValPtr + offset, 1);
                    }

                }
                else
                {
                    // Without a filter, the group is one contiguous run. Subtracting
                    // _startGroupValue turns the group's start position into an offset from the
                    // column's first element.
                    acc = Accumulate(acc, curValPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *oidPtr++ = ResultAccumulator(acc);

                // This is updated only after the result is written, so the next group's length is
                // measured from this group's end.
                _prevGroupValue = *curGroupPtr;
            }

            // The count is one result per group visited.
            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// This array form is called by ProcessGroup and ProcessGroups with a slice of the copied
        /// buffer. The base version returns acc unchanged.
        /// </summary>
        internal virtual long Accumulate(long acc, byte[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// This pointer form is called by process and ProcessWithNoGrouping, either with a whole
        /// contiguous run or with a single filtered value (count 1). The base version returns acc
        /// unchanged.
        /// </summary>
        internal virtual unsafe long Accumulate(long acc, byte* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Aggregates the whole range, or every filtered row, into one result written at index 0 of
        /// _resultColumn. The write session is opened before the read session and closed after it,
        /// so the column pointer is dereferenced only while both are open.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(byte[] buf, long[] res)
        {
            long acc;
            InitAccumulator(out acc);

            // write result
            _resultColumn.BeginWrite();

            // read buf
            _column.BeginRead();


            // ResultAccumulator compares the null count against this length, so the entire column
            // counts as a single group.
            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;


            bool filter = _filterOids != null;

            if (filter)
            {
                long* filterPointer = (long*)_filterOids.PtrRead;
                byte* curValPtr = _column.PtrRead;

                // Each filter entry is an element offset into the column, and the values are
                // accumulated one at a time.
                for (long i = 0; i < _filterOids.Count; i++)
                {
                    long offset = *(filterPointer + i);
                    acc = Accumulate(acc, curValPtr + offset, 1);
                }
            }
            else
            {
                // Unfiltered, the _range.Length values from _range.StartPosition are contiguous,
                // shifted by _startGroupValue to a column offset. For example, StartPosition 50
                // and _startGroupValue 40 begin at element 10.
                acc = Accumulate(acc, _column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));


            // закончили читать буфер
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Aggregates the current group, whose _curGroupLen and starting _prevGroupValue must be
        /// set beforehand. Its values are copied through indexBuf in chunks, so indexBuf must hold
        /// 100000 elements, or the whole group if it is shorter.
        /// </summary>
        private void ProcessGroup(byte[] indexBuf, long[] res)
        {
            long acc;
            InitAccumulator(out acc);

            for (long j = 0; j < _curGroupLen; )
            {
                // A 250000-value group is read as 100000, 100000 and 50000. The cast to int cannot
                // overflow because a chunk never exceeds 100000.
                int len = (int)Math.Min(_curGroupLen - j, 100000L);

                // ReadArray receives the filter together with the chunk's start position, shifted
                // by _startGroupValue to a column-relative offset.
                _column.ReadArray(_filterOids, _prevGroupValue + j - _startGroupValue, indexBuf, len);

                acc = Accumulate(acc, indexBuf, 0, len);

                j += len;
            }

            // Stores the result under the group's index, then moves _prevGroupValue to this
            // group's end so the next group starts where this one stopped.
            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Handles several groups with one read. findGroupNum(count) gives the last group index to
        /// process, all values from _prevGroupValue to that group's end are copied into indexBuf at
        /// once, and each group then takes the next consecutive slice.
        /// </summary>
        private void ProcessGroups(byte[] indexBuf, int count, long[] res)
        {
            int stop = findGroupNum(count);
            // Example: with _prevGroupValue 10 and ends 13 and 20 for the current and stop groups,
            // 10 values are read. The first group uses slice 0..2 and the second uses 3..9.
            int length = (int)(_groupBuf[stop] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, length);

            long j = 0;
            while (_curGroupIndex <= stop)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                long acc;
                InitAccumulator(out acc);

                // j marks where this group's slice begins in indexBuf. The int casts hold because
                // the combined read length was already an int.
                acc = Accumulate(acc, indexBuf, (int)j, (int)_curGroupLen);

                j += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                // Advances _prevGroupValue and _curGroupIndex exactly as ProcessGroup does, since
                // both methods share this state.
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }


        /// <summary>
        /// Same walk as the byte overload, but the values are read as 2-byte chars, so pointer
        /// offsets count chars rather than bytes.
        /// </summary>
        private unsafe void process(ColumnImpl groups, char[] indexBuf, long[] res)
        {
            bool filter = _filterOids != null;

            long* filterPointer = filter ? (long*)_filterOids.PtrRead : (long*)0;
            long* stopPtr = (long*)(groups.PtrRead + (_rangeGroups.EndPosition + 1) * 8);
            long* oidPtr = (long*)_resultColumn.PtrRead;
            long acc;

            char* curValPtr = (char*)_column.PtrRead;

            for (long* curGroupPtr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * 8); curGroupPtr < stopPtr; curGroupPtr++)
            {

                // Same length derivation as the byte walk: this end minus the previous end, with
                // the null count reset per group.
                _curGroupLen = *curGroupPtr - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out acc);

                if (filter)
                {
                    for (int j = 0; j < _curGroupLen; j++)
                    {
                        // значения совпадают с индексами
                        long offset = *(filterPointer + (_prevGroupValue + j));
                        acc = Accumulate(acc, curValPtr + offset, 1);
                    }

                }
                else
                {
                    // Contiguous run located relative to _startGroupValue. Because curValPtr is a
                    // char*, the offset is scaled by the element size.
                    acc = Accumulate(acc, curValPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *oidPtr++ = ResultAccumulator(acc);

                _prevGroupValue = *curGroupPtr;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array form used by the char ProcessGroup and ProcessGroups. The base version returns acc
        /// unchanged.
        /// </summary>
        internal virtual long Accumulate(long acc, char[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// Pointer form used by the char process and ProcessWithNoGrouping. The base version
        /// returns acc unchanged.
        /// </summary>
        internal virtual unsafe long Accumulate(long acc, char* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Char single-result aggregation, using the same open and close order for the write and
        /// read sessions as the byte version.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(char[] buf, long[] res)
        {
            long acc;
            InitAccumulator(out acc);

            // write result
            _resultColumn.BeginWrite();


            // read buf
            _column.BeginRead();


            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;


            bool filter = _filterOids != null;

            if (filter)
            {
                long* filterPointer = (long*)_filterOids.PtrRead;
                char* curValPtr = (char*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count; i++)
                {
                    long offset = *(filterPointer + i);
                    acc = Accumulate(acc, curValPtr + offset, 1);
                }
            }
            else
            {
                // The cast to char* comes before the offset is added, so the offset counts chars.
                // Adding to the raw byte pointer first would offset by bytes instead.
                acc = Accumulate(acc, (char*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));


            // закончили читать буфер
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked copy of one char group through indexBuf, at most 100000 values per read, then
        /// the same index and position advance.
        /// </summary>
        private void ProcessGroup(char[] indexBuf, long[] res)
        {
            long acc;
            InitAccumulator(out acc);

            for (long j = 0; j < _curGroupLen; )
            {
                int len = (int)Math.Min(_curGroupLen - j, 100000L);

                _column.ReadArray(_filterOids, _prevGroupValue + j - _startGroupValue, indexBuf, len);

                acc = Accumulate(acc, indexBuf, 0, len);

                j += len;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Reads from _prevGroupValue through the end of group stop into indexBuf in one call, then
        /// aggregates each group over its consecutive slice.
        /// </summary>
        private void ProcessGroups(char[] indexBuf, int count, long[] res)
        {
            int stop = findGroupNum(count);
            int length = (int)(_groupBuf[stop] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, length);

            long j = 0;
            while (_curGroupIndex <= stop)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                long acc;
                InitAccumulator(out acc);

                acc = Accumulate(acc, indexBuf, (int)j, (int)_curGroupLen);

                j += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }


        /// <summary>
        /// Double version of the group walk. Values are 8 bytes each, and one long result is
        /// written per group.
        /// </summary>
        private unsafe void process(ColumnImpl groups, double[] indexBuf, long[] res)
        {
            bool filter = _filterOids != null;

            long* filterPointer = filter ? (long*)_filterOids.PtrRead : (long*)0;
            long* stopPtr = (long*)(groups.PtrRead + (_rangeGroups.EndPosition + 1) * 8);
            long* oidPtr = (long*)_resultColumn.PtrRead;
            long acc;

            // Offsets added to this pointer are element counts, scaled by 8 bytes.
            double* curValPtr = (double*)_column.PtrRead;

            for (long* curGroupPtr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * 8); curGroupPtr < stopPtr; curGroupPtr++)
            {

                _curGroupLen = *curGroupPtr - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out acc);

                if (filter)
                {
                    for (int j = 0; j < _curGroupLen; j++)
                    {
                        // значения совпадают с индексами
                        long offset = *(filterPointer + (_prevGroupValue + j));
                        acc = Accumulate(acc, curValPtr + offset, 1);
                    }

                }
                else
                {
                    // Contiguous double run for the group, relative to _startGroupValue.
                    acc = Accumulate(acc, curValPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *oidPtr++ = ResultAccumulator(acc);

                _prevGroupValue = *curGroupPtr;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array form for double slices. The base version returns acc unchanged.
        /// </summary>
        internal virtual long Accumulate(long acc, double[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// Pointer form for double runs or single filtered values. The base version returns acc
        /// unchanged.
        /// </summary>
        internal virtual unsafe long Accumulate(long acc, double* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Double single-result aggregation over the range or over every filter entry.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(double[] buf, long[] res)
        {
            long acc;
            InitAccumulator(out acc);

            // write result
            _resultColumn.BeginWrite();


            // read buf
            _column.BeginRead();


            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;


            bool filter = _filterOids != null;

            if (filter)
            {
                long* filterPointer = (long*)_filterOids.PtrRead;
                double* curValPtr = (double*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count; i++)
                {
                    long offset = *(filterPointer + i);
                    acc = Accumulate(acc, curValPtr + offset, 1);
                }
            }
            else
            {
                // The cast to double* precedes the offset, so StartPosition minus _startGroupValue
                // counts doubles.
                acc = Accumulate(acc, (double*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));


            // закончили читать буфер
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked double read of the current group, capped at 100000 values per ReadArray call.
        /// </summary>
        private void ProcessGroup(double[] indexBuf, long[] res)
        {
            long acc;
            InitAccumulator(out acc);

            for (long j = 0; j < _curGroupLen; )
            {
                int len = (int)Math.Min(_curGroupLen - j, 100000L);

                _column.ReadArray(_filterOids, _prevGroupValue + j - _startGroupValue, indexBuf, len);

                acc = Accumulate(acc, indexBuf, 0, len);

                j += len;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// One ReadArray covering every group up to stop, followed by per-group slices of indexBuf.
        /// </summary>
        private void ProcessGroups(double[] indexBuf, int count, long[] res)
        {
            int stop = findGroupNum(count);
            int length = (int)(_groupBuf[stop] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, length);

            long j = 0;
            while (_curGroupIndex <= stop)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                long acc;
                InitAccumulator(out acc);

                acc = Accumulate(acc, indexBuf, (int)j, (int)_curGroupLen);

                j += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }


        /// <summary>
        /// Float version of the group walk, with 4-byte values and one long result per group.
        /// </summary>
        private unsafe void process(ColumnImpl groups, float[] indexBuf, long[] res)
        {
            bool filter = _filterOids != null;

            long* filterPointer = filter ? (long*)_filterOids.PtrRead : (long*)0;
            long* stopPtr = (long*)(groups.PtrRead + (_rangeGroups.EndPosition + 1) * 8);
            long* oidPtr = (long*)_resultColumn.PtrRead;
            long acc;

            float* curValPtr = (float*)_column.PtrRead;

            for (long* curGroupPtr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * 8); curGroupPtr < stopPtr; curGroupPtr++)
            {

                _curGroupLen = *curGroupPtr - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out acc);

                if (filter)
                {
                    for (int j = 0; j < _curGroupLen; j++)
                    {
                        // значения совпадают с индексами
                        long offset = *(filterPointer + (_prevGroupValue + j));
                        acc = Accumulate(acc, curValPtr + offset, 1);
                    }

                }
                else
                {
                    // Contiguous float run for the group, relative to _startGroupValue.
                    acc = Accumulate(acc, curValPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *oidPtr++ = ResultAccumulator(acc);

                _prevGroupValue = *curGroupPtr;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array form for float slices. The base version returns acc unchanged.
        /// </summary>
        internal virtual long Accumulate(long acc, float[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// Pointer form for float runs or single filtered values. The base version returns acc
        /// unchanged.
        /// </summary>
        internal virtual unsafe long Accumulate(long acc, float* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Float single-result aggregation, written at index 0 of _resultColumn.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(float[] buf, long[] res)
        {
            long acc;
            InitAccumulator(out acc);

            // write result
            _resultColumn.BeginWrite();


            // read buf
            _column.BeginRead();


            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;


            bool filter = _filterOids != null;

            if (filter)
            {
                long* filterPointer = (long*)_filterOids.PtrRead;
                float* curValPtr = (float*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count; i++)
                {
                    long offset = *(filterPointer + i);
                    acc = Accumulate(acc, curValPtr + offset, 1);
                }
            }
            else
            {
                // The cast to float* precedes the offset, so the offset counts floats.
                acc = Accumulate(acc, (float*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));


            // закончили читать буфер
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked float read of the current group, capped at 100000 values per call.
        /// </summary>
        private void ProcessGroup(float[] indexBuf, long[] res)
        {
            long acc;
            InitAccumulator(out acc);

            for (long j = 0; j < _curGroupLen; )
            {
                int len = (int)Math.Min(_curGroupLen - j, 100000L);

                _column.ReadArray(_filterOids, _prevGroupValue + j - _startGroupValue, indexBuf, len);

                acc = Accumulate(acc, indexBuf, 0, len);

                j += len;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Single float read spanning several groups, which are then split by their end positions.
        /// </summary>
        private void ProcessGroups(float[] indexBuf, int count, long[] res)
        {
            int stop = findGroupNum(count);
            int length = (int)(_groupBuf[stop] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, length);

            long j = 0;
            while (_curGroupIndex <= stop)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                long acc;
                InitAccumulator(out acc);

                acc = Accumulate(acc, indexBuf, (int)j, (int)_curGroupLen);

                j += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }


        /// <summary>
        /// Decimal version of the group walk. decimal is 16 bytes, so pointer offsets step 16 bytes
        /// per element.
        /// </summary>
        private unsafe void process(ColumnImpl groups, decimal[] indexBuf, long[] res)
        {
            bool filter = _filterOids != null;

            long* filterPointer = filter ? (long*)_filterOids.PtrRead : (long*)0;
            long* stopPtr = (long*)(groups.PtrRead + (_rangeGroups.EndPosition + 1) * 8);
            long* oidPtr = (long*)_resultColumn.PtrRead;
            long acc;

            decimal* curValPtr = (decimal*)_column.PtrRead;

            for (long* curGroupPtr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * 8); curGroupPtr < stopPtr; curGroupPtr++)
            {

                _curGroupLen = *curGroupPtr - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out acc);

                if (filter)
                {
                    for (int j = 0; j < _curGroupLen; j++)
                    {
                        // значения совпадают с индексами
                        long offset = *(filterPointer + (_prevGroupValue + j));
                        acc = Accumulate(acc, curValPtr + offset, 1);
                    }

                }
                else
                {
                    // Contiguous decimal run for the group, relative to _startGroupValue.
                    acc = Accumulate(acc, curValPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *oidPtr++ = ResultAccumulator(acc);

                _prevGroupValue = *curGroupPtr;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array form for decimal slices. The base version returns acc unchanged.
        /// </summary>
        internal virtual long Accumulate(long acc, decimal[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// Pointer form for decimal runs or single filtered values. The base version returns acc
        /// unchanged.
        /// </summary>
        internal virtual unsafe long Accumulate(long acc, decimal* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Decimal single-result aggregation over the range or over every filter entry.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(decimal[] buf, long[] res)
        {
            long acc;
            InitAccumulator(out acc);

            // write result
            _resultColumn.BeginWrite();


            // read buf
            _column.BeginRead();


            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;


            bool filter = _filterOids != null;

            if (filter)
            {
                long* filterPointer = (long*)_filterOids.PtrRead;
                decimal* curValPtr = (decimal*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count; i++)
                {
                    long offset = *(filterPointer + i);
                    acc = Accumulate(acc, curValPtr + offset, 1);
                }
            }
            else
            {
                // The cast to decimal* precedes the offset, so the offset counts decimals.
                acc = Accumulate(acc, (decimal*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));


            // закончили читать буфер
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked decimal read of the current group, capped at 100000 values per call.
        /// </summary>
        private void ProcessGroup(decimal[] indexBuf, long[] res)
        {
            long acc;
            InitAccumulator(out acc);

            for (long j = 0; j < _curGroupLen; )
            {
                int len = (int)Math.Min(_curGroupLen - j, 100000L);

                _column.ReadArray(_filterOids, _prevGroupValue + j - _startGroupValue, indexBuf, len);

                acc = Accumulate(acc, indexBuf, 0, len);

                j += len;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Single decimal read spanning several groups, which are then split by their end
        /// positions.
        /// </summary>
        private void ProcessGroups(decimal[] indexBuf, int count, long[] res)
        {
            int stop = findGroupNum(count);
            int length = (int)(_groupBuf[stop] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, length);

            long j = 0;
            while (_curGroupIndex <= stop)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                long acc;
                InitAccumulator(out acc);

                acc = Accumulate(acc, indexBuf, (int)j, (int)_curGroupLen);

                j += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }


        /// <summary>
        /// The int accumulator used for long, int and short values starts at zero. The method is
        /// virtual, so a subclass can seed it differently.
        /// </summary>
        internal virtual void InitAccumulator(out int acc)
        {

            acc = 0;
        }

        /// <summary>
        /// When nulls are allowed and the null count equals the group length, the column's int null
        /// value is returned instead of acc. An empty group, with length 0 and null count 0,
        /// therefore also yields the null value.
        /// </summary>
        internal virtual int ResultAccumulator(int acc)
        {
            if (_allowNull && _curGroupNullsCount == _curGroupLen)
                return _resultColumn.NullValue.intValue;
            return acc;
        }

        /// <summary>
        /// Walks long values with an int accumulator. Results are written through a 4-byte int
        /// pointer, while group ends are still read as 8-byte longs.
        /// </summary>
        private unsafe void process(ColumnImpl groups, long[] indexBuf, int[] res)
        {
            bool filter = _filterOids != null;

            long* filterPointer = filter ? (long*)_filterOids.PtrRead : (long*)0;
            long* stopPtr = (long*)(groups.PtrRead + (_rangeGroups.EndPosition + 1) * 8);
            int* oidPtr = (int*)_resultColumn.PtrRead;
            int acc;

            long* curValPtr = (long*)_column.PtrRead;

            for (long* curGroupPtr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * 8); curGroupPtr < stopPtr; curGroupPtr++)
            {

                _curGroupLen = *curGroupPtr - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out acc);

                if (filter)
                {
                    for (int j = 0; j < _curGroupLen; j++)
                    {
                        // значения совпадают с индексами
                        long offset = *(filterPointer + (_prevGroupValue + j));
                        acc = Accumulate(acc, curValPtr + offset, 1);
                    }

                }
                else
                {
                    // Contiguous long run for the group, relative to _startGroupValue, feeding the
                    // int accumulator.
                    acc = Accumulate(acc, curValPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *oidPtr++ = ResultAccumulator(acc);

                _prevGroupValue = *curGroupPtr;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array form for long slices with an int accumulator. The base version returns acc
        /// unchanged.
        /// </summary>
        internal virtual int Accumulate(int acc, long[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// Pointer form for long runs or single filtered values. The base version returns acc
        /// unchanged.
        /// </summary>
        internal virtual unsafe int Accumulate(int acc, long* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Long-valued single-result aggregation producing an int, written at index 0.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(long[] buf, int[] res)
        {
            int acc;
            InitAccumulator(out acc);

            // write result
            _resultColumn.BeginWrite();


            // read buf
            _column.BeginRead();


            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;


            bool filter = _filterOids != null;

            if (filter)
            {
                long* filterPointer = (long*)_filterOids.PtrRead;
                long* curValPtr = (long*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count; i++)
                {
                    long offset = *(filterPointer + i);
                    acc = Accumulate(acc, curValPtr + offset, 1);
                }
            }
            else
            {
                // The cast to long* precedes the offset, so the offset counts 8-byte elements.
                acc = Accumulate(acc, (long*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));


            // закончили читать буфер
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked long read of the current group into indexBuf, with each int result stored in
        /// res.
        /// </summary>
        private void ProcessGroup(long[] indexBuf, int[] res)
        {
            int acc;
            InitAccumulator(out acc);

            for (long j = 0; j < _curGroupLen; )
            {
                int len = (int)Math.Min(_curGroupLen - j, 100000L);

                _column.ReadArray(_filterOids, _prevGroupValue + j - _startGroupValue, indexBuf, len);

                acc = Accumulate(acc, indexBuf, 0, len);

                j += len;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Single long read spanning several groups, with int results stored per group index.
        /// </summary>
        private void ProcessGroups(long[] indexBuf, int count, int[] res)
        {
            int stop = findGroupNum(count);
            int length = (int)(_groupBuf[stop] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, length);

            long j = 0;
            while (_curGroupIndex <= stop)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                int acc;
                InitAccumulator(out acc);

                acc = Accumulate(acc, indexBuf, (int)j, (int)_curGroupLen);

                j += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }


        /// <summary>
        /// Int-valued walk with an int accumulator. Values and results are both 4 bytes, while
        /// group ends stay 8-byte longs.
        /// </summary>
        private unsafe void process(ColumnImpl groups, int[] indexBuf, int[] res)
        {
            bool filter = _filterOids != null;

            long* filterPointer = filter ? (long*)_filterOids.PtrRead : (long*)0;
            long* stopPtr = (long*)(groups.PtrRead + (_rangeGroups.EndPosition + 1) * 8);
            int* oidPtr = (int*)_resultColumn.PtrRead;
            int acc;

            int* curValPtr = (int*)_column.PtrRead;

            for (long* curGroupPtr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * 8); curGroupPtr < stopPtr; curGroupPtr++)
            {

                _curGroupLen = *curGroupPtr - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out acc);

                if (filter)
                {
                    for (int j = 0; j < _curGroupLen; j++)
                    {
                        // значения совпадают с индексами
                        long offset = *(filterPointer + (_prevGroupValue + j));
                        acc = Accumulate(acc, curValPtr + offset, 1);
                    }

                }
                else
                {
                    // Contiguous int run for the group, relative to _startGroupValue.
                    acc = Accumulate(acc, curValPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *oidPtr++ = ResultAccumulator(acc);

                _prevGroupValue = *curGroupPtr;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array form for int slices. The base version returns acc unchanged.
        /// </summary>
        internal virtual int Accumulate(int acc, int[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// Pointer form for int runs or single filtered values. The base version returns acc
        /// unchanged.
        /// </summary>
        internal virtual unsafe int Accumulate(int acc, int* values, long count)
        {
            return acc;
        }

        /// <summary>
        /// Int single-result aggregation over the range or over every filter entry.
        /// </summary>
        private unsafe void ProcessWithNoGrouping(int[] buf, int[] res)
        {
            int acc;
            InitAccumulator(out acc);

            // write result
            _resultColumn.BeginWrite();


            // read buf
            _column.BeginRead();


            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;


            bool filter = _filterOids != null;

            if (filter)
            {
                long* filterPointer = (long*)_filterOids.PtrRead;
                int* curValPtr = (int*)_column.PtrRead;

                for (long i = 0; i < _filterOids.Count; i++)
                {
                    long offset = *(filterPointer + i);
                    acc = Accumulate(acc, curValPtr + offset, 1);
                }
            }
            else
            {
                // The cast to int* precedes the offset, so the offset counts 4-byte elements.
                acc = Accumulate(acc, (int*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));


            // закончили читать буфер
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Chunked int read of the current group, capped at 100000 values per call.
        /// </summary>
        private void ProcessGroup(int[] indexBuf, int[] res)
        {
            int acc;
            InitAccumulator(out acc);

            for (long j = 0; j < _curGroupLen; )
            {
                int len = (int)Math.Min(_curGroupLen - j, 100000L);

                _column.ReadArray(_filterOids, _prevGroupValue + j - _startGroupValue, indexBuf, len);

                acc = Accumulate(acc, indexBuf, 0, len);

                j += len;
            }

            res[_curGroupIndex] = ResultAccumulator(acc);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Single int read spanning several groups, which are then split by their end positions.
        /// </summary>
        private void ProcessGroups(int[] indexBuf, int count, int[] res)
        {
            int stop = findGroupNum(count);
            int length = (int)(_groupBuf[stop] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, length);

            long j = 0;
            while (_curGroupIndex <= stop)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;

                int acc;
                InitAccumulator(out acc);

                acc = Accumulate(acc, indexBuf, (int)j, (int)_curGroupLen);

                j += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }


        /// <summary>
        /// Short-valued walk with an int accumulator. Values are 2 bytes, and each group's result
        /// is written as an int.
        /// </summary>
        private unsafe void process(ColumnImpl groups, short[] indexBuf, int[] res)
        {
            bool filter = _filterOids != null;

            long* filterPointer = filter ? (long*)_filterOids.PtrRead : (long*)0;
            long* stopPtr = (long*)(groups.PtrRead + (_rangeGroups.EndPosition + 1) * 8);
            int* oidPtr = (int*)_resultColumn.PtrRead;
            int acc;

            short* curValPtr = (short*)_column.PtrRead;

            for (long* curGroupPtr = (long*)(groups.PtrRead + _rangeGroups.StartPosition * 8); curGroupPtr < stopPtr; curGroupPtr++)
            {

                _curGroupLen = *curGroupPtr - _prevGroupValue;
                _curGroupNullsCount = 0;

                InitAccumulator(out acc);

                if (filter)
                {
                    for (int j = 0; j < _curGroupLen; j++)
                    {
                        // значения совпадают с индексами
                        long offset = *(filterPointer + (_prevGroupValue + j));
                        acc = Accumulate(acc, curValPtr + offset, 1);
                    }

                }
                else
                {
                    // Contiguous short run for the group, relative to _startGroupValue.
                    acc = Accumulate(acc, curValPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
                }

                *oidPtr++ = ResultAccumulator(acc);

                _prevGroupValue = *curGroupPtr;
            }

            _resultColumn.Count = _rangeGroups.Length;
        }

        /// <summary>
        /// Array form for short slices. The base version returns acc unchanged.
        /// </summary>
        internal virtual int Accumulate(int acc, short[] values, int offset, int count)
        {
            return acc;
        }
        /// <summary>
        /// Pointer form for short runs or single filtered values. The base version returns acc
        /// unchanged.
        /// </summary>
        internal virtual unsafe int Accumulate(int acc, short* values, long count)
        {
            return acc;
        }
    }
}
