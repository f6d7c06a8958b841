/*
 * Reduces column values to aggregate results, using int accumulators for byte, char, double, float
 * and decimal data and short accumulators for long, int, short and sbyte data. Whole-selection
 * methods fold a filtered row list or one contiguous slice into a single value at result position
 * 0. Simple methods fold one group in chunks, Fraction methods read a run of groups once and split
 * the buffer, and Group methods walk a boundary column with raw pointers. The per-group methods
 * share valueCount, nullCount, baseOffset, currentGroup and positionBuffer; baseOffset marks the
 * next group's start and moves to its end after each result.
 */
using System;

namespace C1.DataEngine
{
internal partial class GroupAggregator : BaseGroupOperation {
    #region Summary

    /// <summary>
    /// Folds the whole selection into one result. With a filter, each listed row position is
    /// accumulated one value at a time; without one, the slice described by _range goes in a single
    /// call. The source read bracket sits inside the result column's write bracket, and the result
    /// is written at position 0 even if a cancel cut the loop short.
    /// </summary>
    private void ComputeSummaryChar(byte[] buffer, int[] results) {
        int ret;
        InitAccumulator(out ret);

        _resultColumn.BeginWrite();

        sourceColumn.BeginRead();
        // valueCount is the full source column count, not the filter or range length, and
        // ResultAccumulator later compares nullCount against it.
        valueCount = sourceColumn.Count;
        nullCount = 0;

        bool filtered = _filterOids != null;

        if (!filtered) {
            _ = _range.EndPosition;
        } else {
            _ = _filterOids.Count;
        }

        if (filtered) {
            unsafe {
                // Filter entries are 64-bit row positions, and each is added to pData as an
                // element offset, which for byte data is a byte offset.
                long* pFilter = (long*)_filterOids.PtrRead;
                byte* pData = sourceColumn.PtrRead;
                // _cancelled is checked before every row, so after a cancel ret holds only the
                // rows already folded.
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++) {
                    ret = Accumulate(ret, pData + * (pFilter + i), 1);
                }
            }
        } else {
            unsafe {
                // Subtracting startOffset maps the range's absolute start into the column's
                // readable block; for example, StartPosition 1000 with startOffset 800 begins at
                // element 200.
                ret = Accumulate(ret, sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
            }
        }
        // ResultAccumulator runs after the loop, so any null substitution sees the counts for the
        // whole selection.
        _resultColumn.Write(0, ResultAccumulator(ret));
        sourceColumn.EndRead();

        _resultColumn.EndWrite();
    }

    /// <summary>
    /// Folds one group whose size the caller has already stored in valueCount, reading it in chunks
    /// of at most 100000 values. The buffer must therefore hold min(valueCount, 100000) elements.
    /// For example, 250000 values are read as 100000, 100000 and 50000.
    /// </summary>
    private void ComputeSummaryCharSimple(byte[] buffer, int[] results) {
        int ret;
        InitAccumulator(out ret);
        long read = 0;
        while (read < valueCount && !_cancelled) {
            int chunk = (int)Math.Min(valueCount - read, 100000);
            // Each read starts at the group's base plus what has already been read, shifted by
            // startOffset, and the filter list goes to ReadArray with it.
            sourceColumn.ReadArray(_filterOids, baseOffset + read - startOffset, buffer, chunk);
            ret = Accumulate(ret, buffer, 0, chunk);
            read += chunk;
        }

        // The group's end from positionBuffer becomes the next base, and currentGroup advances
        // even when a cancel stopped the reads.
        results[currentGroup] = ResultAccumulator(ret);
        baseOffset = positionBuffer[currentGroup];
        currentGroup++;
    }

    /// <summary>
    /// Handles groups currentGroup through the index FindEndIndex returns, with a single read that
    /// spans all their rows, then slices the buffer group by group. positionBuffer holds each
    /// group's end position, so a group's size is its end minus the previous end. Example:
    /// baseOffset 10 with ends 15, 22 and 30 reads 20 values, then folds 5 at offset 0, 7 at offset
    /// 5 and 8 at offset 12.
    /// </summary>
    private void ComputeSummaryCharFraction(byte[] buffer, int col, int[] results) {
        int lastGroup = FindEndIndex(col);

        int ret;

        // The span is cast to int for ReadArray, so all the groups through lastGroup must fit in
        // an int and in the buffer.
        long read = positionBuffer[lastGroup] - baseOffset;
        sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, (int)read);
        {
            long offset = 0;
            while (currentGroup <= lastGroup && !_cancelled) {
                // valueCount and nullCount are reset for each group, so ResultAccumulator judges
                // every group on its own.
                valueCount = positionBuffer[currentGroup] - baseOffset;
                nullCount = 0;
                InitAccumulator(out ret);
                ret = Accumulate(ret, buffer, (int)offset, (int)valueCount);
                // offset tracks the group's start inside the buffer and baseOffset tracks it in
                // column positions; both advance by the same count.
                offset += valueCount;
                results[currentGroup] = ResultAccumulator(ret);
                baseOffset = positionBuffer[currentGroup];
                currentGroup++;
            }
        }
    }

    /// <summary>
    /// Writes one result per boundary, from resultRange.StartPosition through EndPosition, straight
    /// into the result column's memory. boundaries holds 64-bit end positions, so each group runs
    /// from baseOffset to its boundary; for example, baseOffset 0 with boundaries 3, 7 and 12 gives
    /// groups of 3, 4 and 5 rows.
    /// </summary>
    private unsafe void ComputeSummaryCharGroup(ColumnImpl boundaries, char[] buffer, int[] results) {
        long last = resultRange.EndPosition;
        bool filtered = _filterOids != null;

        long* apStart;
        // With a filter, positions baseOffset up to the boundary index the filter list, and each
        // entry read there names the data row to fold.
        if (filtered) {
            apStart = (long*)_filterOids.PtrRead;
        } else {
            apStart = null;
        }

        // apEnd points one past the last boundary, so the loop includes EndPosition.
        long* apEnd = (long*)boundaries.PtrRead + last + 1;
        // Results are stored through a raw int pointer taken from PtrRead, so the column must
        // already have room for resultRange.Length values.
        int* pDest = (int*)_resultColumn.PtrRead;
        int ret;
        long* apGroup = (long*)boundaries.PtrRead + resultRange.StartPosition;

        char* pData = (char*)sourceColumn.PtrRead;

        while (apGroup < apEnd && !_cancelled) {
            valueCount = * apGroup - baseOffset;
            nullCount = 0;
            InitAccumulator(out ret);

            // A filtered group folds row by row, because its rows need not be adjacent in the
            // source; an unfiltered group is one contiguous run shifted by startOffset.
            if (filtered) {
                for (int i = 0; i < valueCount && !_cancelled; i++)
                    ret = Accumulate(ret, pData + * (apStart + baseOffset + i), 1);
            } else {
                ret = Accumulate(ret, pData + baseOffset - startOffset, valueCount);
            }

            * pDest++ = ResultAccumulator(ret);
            // The boundary just used becomes the start of the next group.
            baseOffset = * apGroup;
            apGroup++;
        }
        // Count is set to the full range length, even when a cancel ended the loop early.
        _resultColumn.Count = resultRange.Length;
    }

    /// <summary>
    /// The base overloads return the accumulator unchanged. They are virtual, so a derived class
    /// supplies the actual fold over char values, either as an array slice or as a pointer run.
    /// </summary>
    internal virtual int Accumulate(int ret, char[] values, int start, int count) {
        return ret;
    }
    internal virtual unsafe int Accumulate(int ret, char* pData, long count) {
        return ret;
    }

    /// <summary>
    /// Same whole-selection fold as ComputeSummaryChar, but over 16-bit char elements, so filter
    /// positions and startOffset move pData in two-byte steps.
    /// </summary>
    private void ComputeSummaryDateTime(char[] buffer, int[] results) {
        int ret;
        InitAccumulator(out ret);

        _resultColumn.BeginWrite();

        sourceColumn.BeginRead();
        valueCount = sourceColumn.Count;
        nullCount = 0;

        bool filtered = _filterOids != null;

        if (!filtered) {
            _ = _range.EndPosition;
        } else {
            _ = _filterOids.Count;
        }

        if (filtered) {
            unsafe {
                long* pFilter = (long*)_filterOids.PtrRead;
                char* pData = (char*)sourceColumn.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++) {
                    ret = Accumulate(ret, pData + * (pFilter + i), 1);
                }
            }
        } else {
            unsafe {
                // The cast comes before the additions, so StartPosition minus startOffset counts
                // chars, not bytes.
                ret = Accumulate(ret, (char*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
            }
        }
        _resultColumn.Write(0, ResultAccumulator(ret));
        sourceColumn.EndRead();

        _resultColumn.EndWrite();
    }

    /// <summary>
    /// Chunked fold of one group into the char buffer. valueCount must already hold the group size,
    /// and baseOffset and currentGroup move past the group afterwards.
    /// </summary>
    private void ComputeSummaryDateTimeSimple(char[] buffer, int[] results) {
        int ret;
        InitAccumulator(out ret);
        long read = 0;
        while (read < valueCount && !_cancelled) {
            int chunk = (int)Math.Min(valueCount - read, 100000);
            sourceColumn.ReadArray(_filterOids, baseOffset + read - startOffset, buffer, chunk);
            ret = Accumulate(ret, buffer, 0, chunk);
            read += chunk;
        }

        results[currentGroup] = ResultAccumulator(ret);
        baseOffset = positionBuffer[currentGroup];
        currentGroup++;
    }

    /// <summary>
    /// Batch fold over a char buffer: one read spans from baseOffset to positionBuffer[lastGroup],
    /// then the groups are sliced in order.
    /// </summary>
    private void ComputeSummaryDateTimeFraction(char[] buffer, int col, int[] results) {
        int lastGroup = FindEndIndex(col);

        int ret;

        long read = positionBuffer[lastGroup] - baseOffset;
        sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, (int)read);
        {
            long offset = 0;
            while (currentGroup <= lastGroup && !_cancelled) {
                valueCount = positionBuffer[currentGroup] - baseOffset;
                nullCount = 0;
                InitAccumulator(out ret);
                // The int casts on offset and valueCount hold because the whole batch already
                // fitted in one int-sized read.
                ret = Accumulate(ret, buffer, (int)offset, (int)valueCount);
                offset += valueCount;
                results[currentGroup] = ResultAccumulator(ret);
                baseOffset = positionBuffer[currentGroup];
                currentGroup++;
            }
        }
    }

    /// <summary>
    /// Virtual hooks for double data that return ret unchanged in this class; the array form serves
    /// the buffered paths and the pointer form serves the direct-memory paths.
    /// </summary>
    internal virtual int Accumulate(int ret, double[] values, int start, int count) {
        return ret;
    }
    internal virtual unsafe int Accumulate(int ret, double* pData, long count) {
        return ret;
    }

    /// <summary>
    /// Whole-selection fold of double values into an int accumulator, stored at result position 0.
    /// </summary>
    private void ComputeSummaryDouble(double[] buffer, int[] results) {
        int ret;
        InitAccumulator(out ret);

        _resultColumn.BeginWrite();

        sourceColumn.BeginRead();
        valueCount = sourceColumn.Count;
        nullCount = 0;

        bool filtered = _filterOids != null;

        if (!filtered) {
            _ = _range.EndPosition;
        } else {
            _ = _filterOids.Count;
        }

        if (filtered) {
            unsafe {
                long* pFilter = (long*)_filterOids.PtrRead;
                double* pData = (double*)sourceColumn.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++) {
                    // Passing a count of 1 makes each filtered row its own Accumulate call, so
                    // scattered rows are handled without copying.
                    ret = Accumulate(ret, pData + * (pFilter + i), 1);
                }
            }
        } else {
            unsafe {
                // Pointer arithmetic on double* counts 8-byte elements; for example, StartPosition
                // 100 with startOffset 40 starts 60 doubles, or 480 bytes, past PtrRead.
                ret = Accumulate(ret, (double*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
            }
        }
        _resultColumn.Write(0, ResultAccumulator(ret));
        sourceColumn.EndRead();

        _resultColumn.EndWrite();
    }

    /// <summary>
    /// Chunked single-group fold over a double buffer, under the same valueCount, baseOffset and
    /// currentGroup rules as the char version.
    /// </summary>
    private void ComputeSummaryDoubleSimple(double[] buffer, int[] results) {
        int ret;
        InitAccumulator(out ret);
        long read = 0;
        while (read < valueCount && !_cancelled) {
            int chunk = (int)Math.Min(valueCount - read, 100000);
            sourceColumn.ReadArray(_filterOids, baseOffset + read - startOffset, buffer, chunk);
            // Each chunk folds into the running ret, so the group gets one result across all its
            // chunks.
            ret = Accumulate(ret, buffer, 0, chunk);
            read += chunk;
        }

        results[currentGroup] = ResultAccumulator(ret);
        baseOffset = positionBuffer[currentGroup];
        currentGroup++;
    }

    /// <summary>
    /// Batch fold of several groups from a single double read. currentGroup must not exceed
    /// lastGroup on entry, or no result is produced and only the read happens.
    /// </summary>
    private void ComputeSummaryDoubleFraction(double[] buffer, int col, int[] results) {
        int lastGroup = FindEndIndex(col);

        int ret;

        long read = positionBuffer[lastGroup] - baseOffset;
        sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, (int)read);
        {
            long offset = 0;
            while (currentGroup <= lastGroup && !_cancelled) {
                valueCount = positionBuffer[currentGroup] - baseOffset;
                nullCount = 0;
                InitAccumulator(out ret);
                ret = Accumulate(ret, buffer, (int)offset, (int)valueCount);
                offset += valueCount;
                results[currentGroup] = ResultAccumulator(ret);
                baseOffset = positionBuffer[currentGroup];
                currentGroup++;
            }
        }
    }

    /// <summary>
    /// Pointer walk over the double source, writing one int result per boundary in resultRange.
    /// </summary>
    private unsafe void ComputeSummaryDoubleGroup(ColumnImpl boundaries, double[] buffer, int[] results) {
        long last = resultRange.EndPosition;
        bool filtered = _filterOids != null;

        long* apStart;
        if (filtered) {
            apStart = (long*)_filterOids.PtrRead;
        } else {
            apStart = null;
        }

        long* apEnd = (long*)boundaries.PtrRead + last + 1;
        int* pDest = (int*)_resultColumn.PtrRead;
        int ret;
        long* apGroup = (long*)boundaries.PtrRead + resultRange.StartPosition;

        double* pData = (double*)sourceColumn.PtrRead;

        // _cancelled is checked once per group and, on the filtered path, once per row.
        while (apGroup < apEnd && !_cancelled) {
            valueCount = * apGroup - baseOffset;
            nullCount = 0;
            InitAccumulator(out ret);

            // apStart + baseOffset + i selects this group's i-th filter entry, and that entry's
            // value indexes pData.
            if (filtered) {
                for (int i = 0; i < valueCount && !_cancelled; i++)
                    ret = Accumulate(ret, pData + * (apStart + baseOffset + i), 1);
            } else {
                ret = Accumulate(ret, pData + baseOffset - startOffset, valueCount);
            }

            * pDest++ = ResultAccumulator(ret);
            baseOffset = * apGroup;
            apGroup++;
        }
        _resultColumn.Count = resultRange.Length;
    }

    /// <summary>
    /// Virtual hooks for float data that leave ret untouched in this class.
    /// </summary>
    internal virtual int Accumulate(int ret, float[] values, int start, int count) {
        return ret;
    }
    internal virtual unsafe int Accumulate(int ret, float* pData, long count) {
        return ret;
    }

    /// <summary>
    /// Whole-selection fold of float values into an int accumulator at result position 0.
    /// </summary>
    private void ComputeSummarySingle(float[] buffer, int[] results) {
        int ret;
        InitAccumulator(out ret);

        _resultColumn.BeginWrite();

        sourceColumn.BeginRead();
        valueCount = sourceColumn.Count;
        nullCount = 0;

        bool filtered = _filterOids != null;

        if (!filtered) {
            _ = _range.EndPosition;
        } else {
            _ = _filterOids.Count;
        }

        if (filtered) {
            unsafe {
                long* pFilter = (long*)_filterOids.PtrRead;
                float* pData = (float*)sourceColumn.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++) {
                    ret = Accumulate(ret, pData + * (pFilter + i), 1);
                }
            }
        } else {
            unsafe {
                // Casting to float* first makes StartPosition and startOffset count 4-byte
                // elements.
                ret = Accumulate(ret, (float*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
            }
        }
        _resultColumn.Write(0, ResultAccumulator(ret));
        sourceColumn.EndRead();

        _resultColumn.EndWrite();
    }

    /// <summary>
    /// Chunked single-group fold over a float buffer of at least min(valueCount, 100000) elements.
    /// </summary>
    private void ComputeSummarySingleSimple(float[] buffer, int[] results) {
        int ret;
        InitAccumulator(out ret);
        long read = 0;
        while (read < valueCount && !_cancelled) {
            int chunk = (int)Math.Min(valueCount - read, 100000);
            sourceColumn.ReadArray(_filterOids, baseOffset + read - startOffset, buffer, chunk);
            ret = Accumulate(ret, buffer, 0, chunk);
            read += chunk;
        }

        results[currentGroup] = ResultAccumulator(ret);
        baseOffset = positionBuffer[currentGroup];
        currentGroup++;
    }

    /// <summary>
    /// Batch fold over a float buffer; group sizes come from successive positionBuffer differences
    /// starting at baseOffset.
    /// </summary>
    private void ComputeSummarySingleFraction(float[] buffer, int col, int[] results) {
        int lastGroup = FindEndIndex(col);

        int ret;

        long read = positionBuffer[lastGroup] - baseOffset;
        sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, (int)read);
        {
            long offset = 0;
            while (currentGroup <= lastGroup && !_cancelled) {
                valueCount = positionBuffer[currentGroup] - baseOffset;
                nullCount = 0;
                InitAccumulator(out ret);
                ret = Accumulate(ret, buffer, (int)offset, (int)valueCount);
                offset += valueCount;
                results[currentGroup] = ResultAccumulator(ret);
                baseOffset = positionBuffer[currentGroup];
                currentGroup++;
            }
        }
    }

    /// <summary>
    /// Pointer walk over float data, writing one int result per boundary into the result column.
    /// </summary>
    private unsafe void ComputeSummarySingleGroup(ColumnImpl boundaries, float[] buffer, int[] results) {
        long last = resultRange.EndPosition;
        bool filtered = _filterOids != null;

        long* apStart;
        if (filtered) {
            apStart = (long*)_filterOids.PtrRead;
        } else {
            apStart = null;
        }

        long* apEnd = (long*)boundaries.PtrRead + last + 1;
        int* pDest = (int*)_resultColumn.PtrRead;
        int ret;
        // apGroup starts at the boundary for StartPosition, and baseOffset must already be the end
        // of the group before it.
        long* apGroup = (long*)boundaries.PtrRead + resultRange.StartPosition;

        float* pData = (float*)sourceColumn.PtrRead;

        while (apGroup < apEnd && !_cancelled) {
            valueCount = * apGroup - baseOffset;
            nullCount = 0;
            InitAccumulator(out ret);

            if (filtered) {
                for (int i = 0; i < valueCount && !_cancelled; i++)
                    ret = Accumulate(ret, pData + * (apStart + baseOffset + i), 1);
            } else {
                ret = Accumulate(ret, pData + baseOffset - startOffset, valueCount);
            }

            * pDest++ = ResultAccumulator(ret);
            baseOffset = * apGroup;
            apGroup++;
        }
        _resultColumn.Count = resultRange.Length;
    }

    /// <summary>
    /// Virtual hooks for decimal data that return ret unchanged in this class.
    /// </summary>
    internal virtual int Accumulate(int ret, decimal[] values, int start, int count) {
        return ret;
    }
    internal virtual unsafe int Accumulate(int ret, decimal* pData, long count) {
        return ret;
    }

    /// <summary>
    /// Whole-selection fold of decimal values into an int accumulator at result position 0.
    /// </summary>
    private void ComputeSummaryDecimal(decimal[] buffer, int[] results) {
        int ret;
        InitAccumulator(out ret);

        _resultColumn.BeginWrite();

        sourceColumn.BeginRead();
        valueCount = sourceColumn.Count;
        nullCount = 0;

        bool filtered = _filterOids != null;

        if (!filtered) {
            _ = _range.EndPosition;
        } else {
            _ = _filterOids.Count;
        }

        if (filtered) {
            unsafe {
                long* pFilter = (long*)_filterOids.PtrRead;
                decimal* pData = (decimal*)sourceColumn.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++) {
                    ret = Accumulate(ret, pData + * (pFilter + i), 1);
                }
            }
        } else {
            unsafe {
                // decimal* arithmetic moves in 16-byte elements, so the same position offsets span
                // twice the bytes of the double path.
                ret = Accumulate(ret, (decimal*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
            }
        }
        _resultColumn.Write(0, ResultAccumulator(ret));
        sourceColumn.EndRead();

        _resultColumn.EndWrite();
    }

    /// <summary>
    /// Chunked single-group fold over a decimal buffer, advancing baseOffset and currentGroup at
    /// the end.
    /// </summary>
    private void ComputeSummaryDecimalSimple(decimal[] buffer, int[] results) {
        int ret;
        InitAccumulator(out ret);
        long read = 0;
        while (read < valueCount && !_cancelled) {
            int chunk = (int)Math.Min(valueCount - read, 100000);
            sourceColumn.ReadArray(_filterOids, baseOffset + read - startOffset, buffer, chunk);
            ret = Accumulate(ret, buffer, 0, chunk);
            read += chunk;
        }

        results[currentGroup] = ResultAccumulator(ret);
        baseOffset = positionBuffer[currentGroup];
        currentGroup++;
    }

    /// <summary>
    /// Batch fold over a decimal buffer; one read covers every group through lastGroup.
    /// </summary>
    private void ComputeSummaryDecimalFraction(decimal[] buffer, int col, int[] results) {
        int lastGroup = FindEndIndex(col);

        int ret;

        long read = positionBuffer[lastGroup] - baseOffset;
        sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, (int)read);
        {
            long offset = 0;
            while (currentGroup <= lastGroup && !_cancelled) {
                valueCount = positionBuffer[currentGroup] - baseOffset;
                nullCount = 0;
                InitAccumulator(out ret);
                ret = Accumulate(ret, buffer, (int)offset, (int)valueCount);
                offset += valueCount;
                results[currentGroup] = ResultAccumulator(ret);
                baseOffset = positionBuffer[currentGroup];
                currentGroup++;
            }
        }
    }

    /// <summary>
    /// Pointer walk over decimal data, one int result per boundary from StartPosition through
    /// EndPosition.
    /// </summary>
    private unsafe void ComputeSummaryDecimalGroup(ColumnImpl boundaries, decimal[] buffer, int[] results) {
        long last = resultRange.EndPosition;
        bool filtered = _filterOids != null;

        long* apStart;
        if (filtered) {
            apStart = (long*)_filterOids.PtrRead;
        } else {
            apStart = null;
        }

        long* apEnd = (long*)boundaries.PtrRead + last + 1;
        int* pDest = (int*)_resultColumn.PtrRead;
        int ret;
        long* apGroup = (long*)boundaries.PtrRead + resultRange.StartPosition;

        decimal* pData = (decimal*)sourceColumn.PtrRead;

        while (apGroup < apEnd && !_cancelled) {
            valueCount = * apGroup - baseOffset;
            nullCount = 0;
            InitAccumulator(out ret);

            if (filtered) {
                for (int i = 0; i < valueCount && !_cancelled; i++)
                    ret = Accumulate(ret, pData + * (apStart + baseOffset + i), 1);
            } else {
                ret = Accumulate(ret, pData + baseOffset - startOffset, valueCount);
            }

            * pDest++ = ResultAccumulator(ret);
            baseOffset = * apGroup;
            apGroup++;
        }
        _resultColumn.Count = resultRange.Length;
    }

    /// <summary>
    /// Seeds the short accumulator with 0; it is virtual, so a derived class can seed it
    /// differently.
    /// </summary>
    internal virtual void InitAccumulator(out short ret) {
        ret = 0;
    }
    /// <summary>
    /// Returns the result column's 16-bit null value when nulls are allowed and nullCount equals
    /// valueCount, and otherwise ret. Callers here reset nullCount to 0, so unless an Accumulate
    /// override raises it, the null value appears only for an empty selection or group, where both
    /// counts are 0.
    /// </summary>
    internal virtual short ResultAccumulator(short ret) {
        return _allowNull && nullCount == valueCount ? _resultColumn.NullValue.i16 : ret;
    }

    /// <summary>
    /// Whole-selection fold of 64-bit values into a short accumulator, written at result position 0
    /// between the write and read brackets.
    /// </summary>
    private void ComputeSummaryInt64(long[] buffer, short[] results) {
        short ret;
        InitAccumulator(out ret);

        _resultColumn.BeginWrite();

        sourceColumn.BeginRead();
        valueCount = sourceColumn.Count;
        nullCount = 0;

        bool filtered = _filterOids != null;

        if (!filtered) {
            _ = _range.EndPosition;
        } else {
            _ = _filterOids.Count;
        }

        if (filtered) {
            unsafe {
                long* pFilter = (long*)_filterOids.PtrRead;
                long* pData = (long*)sourceColumn.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++) {
                    ret = Accumulate(ret, pData + * (pFilter + i), 1);
                }
            }
        } else {
            unsafe {
                // Offsets count 8-byte longs after the cast, and the unfiltered range is folded in
                // one call.
                ret = Accumulate(ret, (long*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
            }
        }
        _resultColumn.Write(0, ResultAccumulator(ret));
        sourceColumn.EndRead();

        _resultColumn.EndWrite();
    }

    /// <summary>
    /// Virtual hooks for long data with a short accumulator; in this class they return ret
    /// unchanged.
    /// </summary>
    internal virtual short Accumulate(short ret, long[] values, int start, int count) {
        return ret;
    }
    internal virtual unsafe short Accumulate(short ret, long* pData, long count) {
        return ret;
    }

    /// <summary>
    /// Chunked fold of one group of longs. Results land in results[currentGroup], so the array must
    /// be indexed by group number.
    /// </summary>
    private void ComputeSummaryInt64Simple(long[] buffer, short[] results) {
        short ret;
        InitAccumulator(out ret);
        long read = 0;
        while (read < valueCount && !_cancelled) {
            int chunk = (int)Math.Min(valueCount - read, 100000);
            sourceColumn.ReadArray(_filterOids, baseOffset + read - startOffset, buffer, chunk);
            ret = Accumulate(ret, buffer, 0, chunk);
            read += chunk;
        }

        results[currentGroup] = ResultAccumulator(ret);
        baseOffset = positionBuffer[currentGroup];
        currentGroup++;
    }

    /// <summary>
    /// Batch fold of several long groups from one read, writing into results by group index.
    /// </summary>
    private void ComputeSummaryInt64Fraction(long[] buffer, int col, short[] results) {
        int lastGroup = FindEndIndex(col);

        short ret;

        long read = positionBuffer[lastGroup] - baseOffset;
        sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, (int)read);
        {
            long offset = 0;
            while (currentGroup <= lastGroup && !_cancelled) {
                valueCount = positionBuffer[currentGroup] - baseOffset;
                nullCount = 0;
                InitAccumulator(out ret);
                ret = Accumulate(ret, buffer, (int)offset, (int)valueCount);
                offset += valueCount;
                results[currentGroup] = ResultAccumulator(ret);
                baseOffset = positionBuffer[currentGroup];
                currentGroup++;
            }
        }
    }

    /// <summary>
    /// Pointer walk over long data; pDest is a short pointer here, so each result occupies two
    /// bytes in the result column.
    /// </summary>
    private unsafe void ComputeSummaryInt64Group(ColumnImpl boundaries, long[] buffer, short[] results) {
        long last = resultRange.EndPosition;
        bool filtered = _filterOids != null;

        long* apStart;
        if (filtered) {
            apStart = (long*)_filterOids.PtrRead;
        } else {
            apStart = null;
        }

        long* apEnd = (long*)boundaries.PtrRead + last + 1;
        short* pDest = (short*)_resultColumn.PtrRead;
        short ret;
        long* apGroup = (long*)boundaries.PtrRead + resultRange.StartPosition;

        long* pData = (long*)sourceColumn.PtrRead;

        while (apGroup < apEnd && !_cancelled) {
            valueCount = * apGroup - baseOffset;
            nullCount = 0;
            InitAccumulator(out ret);

            if (filtered) {
                for (int i = 0; i < valueCount && !_cancelled; i++)
                    ret = Accumulate(ret, pData + * (apStart + baseOffset + i), 1);
            } else {
                ret = Accumulate(ret, pData + baseOffset - startOffset, valueCount);
            }

            * pDest++ = ResultAccumulator(ret);
            baseOffset = * apGroup;
            apGroup++;
        }
        _resultColumn.Count = resultRange.Length;
    }

    /// <summary>
    /// Whole-selection fold of 32-bit values into a short accumulator at result position 0.
    /// </summary>
    private void ComputeSummaryInt32(int[] buffer, short[] results) {
        short ret;
        InitAccumulator(out ret);

        _resultColumn.BeginWrite();

        sourceColumn.BeginRead();
        valueCount = sourceColumn.Count;
        nullCount = 0;

        bool filtered = _filterOids != null;

        if (!filtered) {
            _ = _range.EndPosition;
        } else {
            _ = _filterOids.Count;
        }

        if (filtered) {
            unsafe {
                long* pFilter = (long*)_filterOids.PtrRead;
                int* pData = (int*)sourceColumn.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++) {
                    ret = Accumulate(ret, pData + * (pFilter + i), 1);
                }
            }
        } else {
            unsafe {
                // Casting to int* makes the range arithmetic count 4-byte elements.
                ret = Accumulate(ret, (int*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
            }
        }
        _resultColumn.Write(0, ResultAccumulator(ret));
        sourceColumn.EndRead();

        _resultColumn.EndWrite();
    }

    /// <summary>
    /// Virtual hooks for int data with a short accumulator, returning ret unchanged in this class.
    /// </summary>
    internal virtual short Accumulate(short ret, int[] values, int start, int count) {
        return ret;
    }
    internal virtual unsafe short Accumulate(short ret, int* pData, long count) {
        return ret;
    }

    /// <summary>
    /// Chunked fold of one group of ints, at most 100000 values per read.
    /// </summary>
    private void ComputeSummaryInt32Simple(int[] buffer, short[] results) {
        short ret;
        InitAccumulator(out ret);
        long read = 0;
        while (read < valueCount && !_cancelled) {
            int chunk = (int)Math.Min(valueCount - read, 100000);
            sourceColumn.ReadArray(_filterOids, baseOffset + read - startOffset, buffer, chunk);
            ret = Accumulate(ret, buffer, 0, chunk);
            read += chunk;
        }

        results[currentGroup] = ResultAccumulator(ret);
        baseOffset = positionBuffer[currentGroup];
        currentGroup++;
    }

    /// <summary>
    /// Batch fold of int groups; the buffer must hold positionBuffer[lastGroup] - baseOffset
    /// values.
    /// </summary>
    private void ComputeSummaryInt32Fraction(int[] buffer, int col, short[] results) {
        int lastGroup = FindEndIndex(col);

        short ret;

        long read = positionBuffer[lastGroup] - baseOffset;
        sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, (int)read);
        {
            long offset = 0;
            while (currentGroup <= lastGroup && !_cancelled) {
                valueCount = positionBuffer[currentGroup] - baseOffset;
                nullCount = 0;
                InitAccumulator(out ret);
                ret = Accumulate(ret, buffer, (int)offset, (int)valueCount);
                offset += valueCount;
                results[currentGroup] = ResultAccumulator(ret);
                baseOffset = positionBuffer[currentGroup];
                currentGroup++;
            }
        }
    }

    /// <summary>
    /// Pointer walk over int data, writing one short per boundary and then setting the result
    /// count.
    /// </summary>
    private unsafe void ComputeSummaryInt32Group(ColumnImpl boundaries, int[] buffer, short[] results) {
        long last = resultRange.EndPosition;
        bool filtered = _filterOids != null;

        long* apStart;
        if (filtered) {
            apStart = (long*)_filterOids.PtrRead;
        } else {
            apStart = null;
        }

        long* apEnd = (long*)boundaries.PtrRead + last + 1;
        short* pDest = (short*)_resultColumn.PtrRead;
        short ret;
        long* apGroup = (long*)boundaries.PtrRead + resultRange.StartPosition;

        int* pData = (int*)sourceColumn.PtrRead;

        while (apGroup < apEnd && !_cancelled) {
            valueCount = * apGroup - baseOffset;
            nullCount = 0;
            InitAccumulator(out ret);

            if (filtered) {
                for (int i = 0; i < valueCount && !_cancelled; i++)
                    ret = Accumulate(ret, pData + * (apStart + baseOffset + i), 1);
            } else {
                ret = Accumulate(ret, pData + baseOffset - startOffset, valueCount);
            }

            * pDest++ = ResultAccumulator(ret);
            baseOffset = * apGroup;
            apGroup++;
        }
        _resultColumn.Count = resultRange.Length;
    }

    /// <summary>
    /// Whole-selection fold of 16-bit values into a short accumulator at result position 0.
    /// </summary>
    private void ComputeSummaryInt16(short[] buffer, short[] results) {
        short ret;
        InitAccumulator(out ret);

        _resultColumn.BeginWrite();

        sourceColumn.BeginRead();
        valueCount = sourceColumn.Count;
        nullCount = 0;

        bool filtered = _filterOids != null;

        if (!filtered) {
            _ = _range.EndPosition;
        } else {
            _ = _filterOids.Count;
        }

        if (filtered) {
            unsafe {
                long* pFilter = (long*)_filterOids.PtrRead;
                short* pData = (short*)sourceColumn.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++) {
                    ret = Accumulate(ret, pData + * (pFilter + i), 1);
                }
            }
        } else {
            unsafe {
                // Offsets count 2-byte elements after the cast to short*.
                ret = Accumulate(ret, (short*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
            }
        }
        _resultColumn.Write(0, ResultAccumulator(ret));
        sourceColumn.EndRead();

        _resultColumn.EndWrite();
    }

    /// <summary>
    /// Virtual hooks for short data, returning ret unchanged in this class.
    /// </summary>
    internal virtual short Accumulate(short ret, short[] values, int start, int count) {
        return ret;
    }
    internal virtual unsafe short Accumulate(short ret, short* pData, long count) {
        return ret;
    }

    /// <summary>
    /// Chunked fold of one group of shorts; a valueCount of 0 skips the loop and stores the initial
    /// accumulator through ResultAccumulator.
    /// </summary>
    private void ComputeSummaryInt16Simple(short[] buffer, short[] results) {
        short ret;
        InitAccumulator(out ret);
        long read = 0;
        while (read < valueCount && !_cancelled) {
            int chunk = (int)Math.Min(valueCount - read, 100000);
            sourceColumn.ReadArray(_filterOids, baseOffset + read - startOffset, buffer, chunk);
            ret = Accumulate(ret, buffer, 0, chunk);
            read += chunk;
        }

        results[currentGroup] = ResultAccumulator(ret);
        baseOffset = positionBuffer[currentGroup];
        currentGroup++;
    }

    /// <summary>
    /// Batch fold of short groups sliced from a single read.
    /// </summary>
    private void ComputeSummaryInt16Fraction(short[] buffer, int col, short[] results) {
        int lastGroup = FindEndIndex(col);

        short ret;

        long read = positionBuffer[lastGroup] - baseOffset;
        sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, (int)read);
        {
            long offset = 0;
            while (currentGroup <= lastGroup && !_cancelled) {
                valueCount = positionBuffer[currentGroup] - baseOffset;
                nullCount = 0;
                InitAccumulator(out ret);
                ret = Accumulate(ret, buffer, (int)offset, (int)valueCount);
                offset += valueCount;
                results[currentGroup] = ResultAccumulator(ret);
                baseOffset = positionBuffer[currentGroup];
                currentGroup++;
            }
        }
    }

    /// <summary>
    /// Pointer walk over short data, one short result per boundary.
    /// </summary>
    private unsafe void ComputeSummaryInt16Group(ColumnImpl boundaries, short[] buffer, short[] results) {
        long last = resultRange.EndPosition;
        bool filtered = _filterOids != null;

        long* apStart;
        if (filtered) {
            apStart = (long*)_filterOids.PtrRead;
        } else {
            apStart = null;
        }

        long* apEnd = (long*)boundaries.PtrRead + last + 1;
        short* pDest = (short*)_resultColumn.PtrRead;
        short ret;
        long* apGroup = (long*)boundaries.PtrRead + resultRange.StartPosition;

        short* pData = (short*)sourceColumn.PtrRead;

        while (apGroup < apEnd && !_cancelled) {
            valueCount = * apGroup - baseOffset;
            nullCount = 0;
            InitAccumulator(out ret);

            if (filtered) {
                for (int i = 0; i < valueCount && !_cancelled; i++)
                    ret = Accumulate(ret, pData + * (apStart + baseOffset + i), 1);
            } else {
                ret = Accumulate(ret, pData + baseOffset - startOffset, valueCount);
            }

            * pDest++ = ResultAccumulator(ret);
            baseOffset = * apGroup;
            apGroup++;
        }
        _resultColumn.Count = resultRange.Length;
    }

    /// <summary>
    /// Whole-selection fold of signed bytes into a short accumulator; filter positions and
    /// startOffset count single bytes.
    /// </summary>
    private void ComputeSummarySByte(sbyte[] buffer, short[] results) {
        short ret;
        InitAccumulator(out ret);

        _resultColumn.BeginWrite();

        sourceColumn.BeginRead();
        valueCount = sourceColumn.Count;
        nullCount = 0;

        bool filtered = _filterOids != null;

        if (!filtered) {
            _ = _range.EndPosition;
        } else {
            _ = _filterOids.Count;
        }

        if (filtered) {
            unsafe {
                long* pFilter = (long*)_filterOids.PtrRead;
                sbyte* pData = (sbyte*)sourceColumn.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++) {
                    ret = Accumulate(ret, pData + * (pFilter + i), 1);
                }
            }
        } else {
            unsafe {
                ret = Accumulate(ret, (sbyte*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
            }
        }
        _resultColumn.Write(0, ResultAccumulator(ret));
        sourceColumn.EndRead();

        _resultColumn.EndWrite();
    }

    /// <summary>
    /// Virtual hooks for sbyte data, returning ret unchanged in this class.
    /// </summary>
    internal virtual short Accumulate(short ret, sbyte[] values, int start, int count) {
        return ret;
    }
    internal virtual unsafe short Accumulate(short ret, sbyte* pData, long count) {
        return ret;
    }

    /// <summary>
    /// Chunked fold of one sbyte group, updating baseOffset and currentGroup for the next call.
    /// </summary>
    private void ComputeSummarySByteSimple(sbyte[] buffer, short[] results) {
        short ret;
        InitAccumulator(out ret);
        long read = 0;
        while (read < valueCount && !_cancelled) {
            int chunk = (int)Math.Min(valueCount - read, 100000);
            sourceColumn.ReadArray(_filterOids, baseOffset + read - startOffset, buffer, chunk);
            ret = Accumulate(ret, buffer, 0, chunk);
            read += chunk;
        }

        results[currentGroup] = ResultAccumulator(ret);
        baseOffset = positionBuffer[currentGroup];
        currentGroup++;
    }

    /// <summary>
    /// Pointer walk over sbyte data; each group's size is its boundary minus the previous one, and
    /// results are written as shorts.
    /// </summary>
    private unsafe void ComputeSummarySByteGroup(ColumnImpl boundaries, sbyte[] buffer, short[] results) {
        long last = resultRange.EndPosition;
        bool filtered = _filterOids != null;

        long* apStart;
        if (filtered) {
            apStart = (long*)_filterOids.PtrRead;
        } else {
            apStart = null;
        }

        long* apEnd = (long*)boundaries.PtrRead + last + 1;
        short* pDest = (short*)_resultColumn.PtrRead;
        short ret;
        long* apGroup = (long*)boundaries.PtrRead + resultRange.StartPosition;

        sbyte* pData = (sbyte*)sourceColumn.PtrRead;

        while (apGroup < apEnd && !_cancelled) {
            valueCount = * apGroup - baseOffset;
            nullCount = 0;
            InitAccumulator(out ret);

            if (filtered) {
                for (int i = 0; i < valueCount && !_cancelled; i++)
                    ret = Accumulate(ret, pData + * (apStart + baseOffset + i), 1);
            } else {
                ret = Accumulate(ret, pData + baseOffset - startOffset, valueCount);
            }

            * pDest++ = ResultAccumulator(ret);
            baseOffset = * apGroup;
            apGroup++;
        }
        // The result column reports resultRange.Length values once the walk ends.
        _resultColumn.Count = resultRange.Length;
    }
    #endregion
}
}
