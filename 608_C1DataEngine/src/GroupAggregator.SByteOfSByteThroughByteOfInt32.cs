/*
 * Computes one aggregate per group of source rows: sbyte, byte, char, double, float and decimal
 * sources yield sbyte results, and long and int sources yield byte results. Each element type has
 * four walkers. The Column walker reads group end offsets from a positions column. The Range
 * walker folds a whole range into row zero. The Chunks walker folds one group in blocks of at most
 * 100000 elements. The Groups walker folds several groups from one buffered read. They share
 * baseOffset, _resultArrayIndex, _length, _nullCount and _cancelled, so baseOffset must hold the
 * previous group's end on entry.
 */
using System;
using C1.DataEngine;


internal partial class GroupAggregator : BaseGroupOperation
{
    #region sbyte

    /// <summary>
    /// Writes one result per positions entry from resultRange.StartPosition to EndPosition
    /// inclusive, each entry being the exclusive end offset of a group. With positions [3, 5, 9]
    /// and baseOffset 0 the group lengths are 3, 2 and 4, and baseOffset ends at 9. Results go
    /// through a raw sbyte pointer into _resultColumn, so that column must already have room for
    /// resultRange.Length values; buffer and results are not used here.
    /// </summary>
    private unsafe void AccumulateSByteColumn(ColumnImpl positions, sbyte[] buffer, sbyte[] results)
    {
        // When a filter is present its entries are row indexes into the source, so each row of a
        // group is looked up through the filter rather than taken contiguously.
        var oidPtr = _filterOids != null ? (long*)_filterOids.PtrRead : null;
        // Positions are 8-byte longs; adding 1 after the cast moves one whole element past
        // EndPosition, so the loop includes the last position.
        var endPtr = (long*)(positions.PtrRead + resultRange.EndPosition * 8) + 1;
        var resultPtr = (sbyte*)_resultColumn.PtrRead;
        sbyte state;
        var dataPtr = (sbyte*)sourceColumn.PtrRead;

        for (var ptr = (long*)(positions.PtrRead + resultRange.StartPosition * 8); ptr < endPtr && !_cancelled; ptr++)
        {
            // The group length is the distance from the previous group's end; it is kept in
            // _length so ResultAccumulator can compare it with _nullCount.
            _length = *ptr - baseOffset;
            _nullCount = 0;
            InitAccumulator(out state);

            if (oidPtr != null)
            {
                // Filtered rows are fed one at a time with length 1 because filter entries need
                // not be adjacent in the source.
                for (int k = 0; k < _length && !_cancelled; k++)
                    state = Accumulate(state, dataPtr + *(oidPtr + baseOffset + k), 1);
            }
            else
            {
                // Unfiltered rows are contiguous; subtracting startOffset turns the group's
                // absolute offset into an index into the source column's own memory.
                state = Accumulate(state, dataPtr + baseOffset - startOffset, _length);
            }

            *resultPtr++ = ResultAccumulator(state);
            // baseOffset advances only after the result is written, so the next group starts
            // exactly where this one ended.
            baseOffset = *ptr;
        }

        // The count is set once after the loop rather than as each value is written.
        this._resultColumn.Count = resultRange.Length;
    }


    /// <summary>
    /// The base version folds nothing and returns the state as given, so a subclass that does not
    /// override it yields the initial state. Callers in this file pass a start index followed by an
    /// element count as the last two arguments, for example (0, remains) or (pos2, _length).
    /// </summary>
    internal virtual sbyte Accumulate(sbyte state, sbyte[] array, int startIndex, int endIndex)
    {
        return state;
    }

    /// <summary>
    /// Pointer form used by the Column and Range walkers: length is 1 for each filtered row, or the
    /// whole group's count otherwise. The base version returns the state unchanged.
    /// </summary>
    internal virtual unsafe sbyte Accumulate(sbyte state, sbyte* ptr, long length)
    {
        return state;
    }


    /// <summary>
    /// Folds a whole range into one value written at row 0 of _resultColumn; buffer and results are
    /// not used. BeginWrite and BeginRead open the raw pointer access and are closed in reverse
    /// order after the write.
    /// </summary>
    private unsafe void AccumulateSByteRange(sbyte[] buffer, sbyte[] results)
    {
        sbyte state;
        InitAccumulator(out state);
        _resultColumn.BeginWrite();
        sourceColumn.BeginRead();
        // _length is the full source count, not the range length, and this is what
        // ResultAccumulator compares _nullCount against.
        _length = sourceColumn.Count;
        _nullCount = 0;
        var extraExecution = _filterOids != null;

        // With a filter, every listed row is folded one at a time and _range is not consulted;
        // without one, exactly _range.Length contiguous elements from _range.StartPosition are
        // folded.
        if (extraExecution)
        {
            var oidPtr = (long*)_filterOids.PtrRead;
            var dataPtr = (sbyte*)sourceColumn.PtrRead;
            for (long k = 0; k < _filterOids.Count && !_cancelled; k++)
                state = Accumulate(state, dataPtr + *(oidPtr + k), 1);
        }
        else
        {
            state = Accumulate(state, (sbyte*)sourceColumn.PtrRead + _range.StartPosition - startOffset, (long)_range.Length);
        }

        _resultColumn.Write(0, ResultAccumulator(state));
        sourceColumn.EndRead();
        _resultColumn.EndWrite();
    }


    /// <summary>
    /// Folds a single group of _length rows, which the caller sets, starting at baseOffset. For
    /// _length 250000 the reads are 100000, 100000 and 50000 elements, with state carried across
    /// them so the result matches one pass. buffer therefore needs at least min(_length, 100000)
    /// elements.
    /// </summary>
    private void AccumulateSByteChunks(sbyte[] buffer, sbyte[] results)
    {
        sbyte state;
        InitAccumulator(out state);
        long offset = 0;
        while (offset < _length && !_cancelled)
        {
            // Math.Min caps the block at 100000, so the int cast never truncates.
            int remains = (int)Math.Min(_length - offset, 100000L);
            // _filterOids is handed to ReadArray so filtered rows are resolved during the read;
            // startOffset makes the offset relative to the source, as in the pointer walkers.
            sourceColumn.ReadArray(_filterOids, baseOffset + offset - startOffset, buffer, remains);
            state = Accumulate(state, buffer, 0, remains);
            offset += remains;
        }

        // _resultArrayIndex selects both the result slot and the positionBuffer entry holding this
        // group's end, so the two advance together.
        results[_resultArrayIndex] = ResultAccumulator(state);
        baseOffset = positionBuffer[_resultArrayIndex];
        _resultArrayIndex++;
    }


    /// <summary>
    /// Loads every row from baseOffset to the end of the group FindEndIndex returns in one
    /// ReadArray call, then folds groups _resultArrayIndex through endIndex from consecutive
    /// slices. With positionBuffer [4, 7, 12], baseOffset 0, _resultArrayIndex 0 and endIndex 2,
    /// count is 12 and the slices are (0, 4), (4, 3) and (7, 5).
    /// </summary>
    private void AccumulateSByteGroups(sbyte[] buffer, int position, sbyte[] results)
    {
        int endIndex = FindEndIndex(position);
        // count has to fit in an int and in buffer, so the end index FindEndIndex picks bounds how
        // many groups share one read.
        int count = (int)(positionBuffer[endIndex] - baseOffset);
        sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, count);
        long pos2 = 0;
        // The bound is inclusive, so the group at endIndex is folded too; a cancel leaves
        // _resultArrayIndex at the first group not yet folded.
        while (_resultArrayIndex <= endIndex && !_cancelled)
        {
            _length = positionBuffer[_resultArrayIndex] - baseOffset;
            _nullCount = 0;
            sbyte state;
            InitAccumulator(out state);
            state = Accumulate(state, buffer, (int)pos2, (int)_length);
            // pos2 tracks the slice start within buffer while baseOffset tracks the absolute row
            // offset; both advance by the same _length.
            pos2 += _length;
            results[_resultArrayIndex] = ResultAccumulator(state);
            baseOffset = positionBuffer[_resultArrayIndex];
            _resultArrayIndex++;
        }
    }
    #endregion

    #region byte

    /// <summary>
    /// Same walk as the sbyte Column walker, but the source elements are unsigned bytes; results
    /// are still stored as sbyte through the result column pointer.
    /// </summary>
    private unsafe void AccumulateByteColumn(ColumnImpl positions, byte[] buffer, sbyte[] results)
    {
        var oidPtr = _filterOids != null ? (long*)_filterOids.PtrRead : null;
        // The end pointer sits one long past the EndPosition entry, so the last position is
        // included.
        var endPtr = (long*)(positions.PtrRead + resultRange.EndPosition * 8) + 1;
        var resultPtr = (sbyte*)_resultColumn.PtrRead;
        sbyte state;
        var dataPtr = (byte*)sourceColumn.PtrRead;

        for (var ptr = (long*)(positions.PtrRead + resultRange.StartPosition * 8); ptr < endPtr && !_cancelled; ptr++)
        {
            _length = *ptr - baseOffset;
            _nullCount = 0;
            InitAccumulator(out state);

            if (oidPtr != null)
            {
                // Filter entries index the whole source, and baseOffset + k picks this group's
                // k-th filter entry.
                for (int k = 0; k < _length && !_cancelled; k++)
                    state = Accumulate(state, dataPtr + *(oidPtr + baseOffset + k), 1);
            }
            else
            {
                state = Accumulate(state, dataPtr + baseOffset - startOffset, _length);
            }

            *resultPtr++ = ResultAccumulator(state);
            // This group's end becomes the next group's start.
            baseOffset = *ptr;
        }

        this._resultColumn.Count = resultRange.Length;
    }


    /// <summary>
    /// The base fold returns the state untouched; overrides decide how byte values become an sbyte
    /// aggregate.
    /// </summary>
    internal virtual sbyte Accumulate(sbyte state, byte[] array, int startIndex, int endIndex)
    {
        return state;
    }

    internal virtual unsafe sbyte Accumulate(sbyte state, byte* ptr, long length)
    {
        return state;
    }


    /// <summary>
    /// Single-value fold of a byte source into row 0, with the read access nested inside the write
    /// access.
    /// </summary>
    private unsafe void AccumulateByteRange(byte[] buffer, sbyte[] results)
    {
        sbyte state;
        InitAccumulator(out state);
        _resultColumn.BeginWrite();
        sourceColumn.BeginRead();
        // This total count feeds the all-null test in ResultAccumulator.
        _length = sourceColumn.Count;
        _nullCount = 0;
        var extraExecution = _filterOids != null;

        if (extraExecution)
        {
            var oidPtr = (long*)_filterOids.PtrRead;
            var dataPtr = (byte*)sourceColumn.PtrRead;
            for (long k = 0; k < _filterOids.Count && !_cancelled; k++)
                state = Accumulate(state, dataPtr + *(oidPtr + k), 1);
        }
        else
        {
            // With a byte pointer each element is one byte, so the element offset and the byte
            // offset are the same.
            state = Accumulate(state, (byte*)sourceColumn.PtrRead + _range.StartPosition - startOffset, (long)_range.Length);
        }

        _resultColumn.Write(0, ResultAccumulator(state));
        sourceColumn.EndRead();
        _resultColumn.EndWrite();
    }


    /// <summary>
    /// Folds one group in blocks of up to 100000 bytes, keeping the state across blocks.
    /// </summary>
    private void AccumulateByteChunks(byte[] buffer, sbyte[] results)
    {
        sbyte state;
        InitAccumulator(out state);
        long offset = 0;
        while (offset < _length && !_cancelled)
        {
            // The last block holds the remainder; with _length 230000 it holds 30000.
            int remains = (int)Math.Min(_length - offset, 100000L);
            sourceColumn.ReadArray(_filterOids, baseOffset + offset - startOffset, buffer, remains);
            state = Accumulate(state, buffer, 0, remains);
            offset += remains;
        }

        results[_resultArrayIndex] = ResultAccumulator(state);
        // The finished group's end offset becomes the base for the next call.
        baseOffset = positionBuffer[_resultArrayIndex];
        _resultArrayIndex++;
    }


    /// <summary>
    /// One read covers every group up to endIndex, and each group then takes its slice of buffer in
    /// order.
    /// </summary>
    private void AccumulateByteGroups(byte[] buffer, int position, sbyte[] results)
    {
        int endIndex = FindEndIndex(position);
        int count = (int)(positionBuffer[endIndex] - baseOffset);
        sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, count);
        long pos2 = 0;
        while (_resultArrayIndex <= endIndex && !_cancelled)
        {
            // Each group's length comes from its stored end offset, and _nullCount restarts at
            // zero for it.
            _length = positionBuffer[_resultArrayIndex] - baseOffset;
            _nullCount = 0;
            sbyte state;
            InitAccumulator(out state);
            state = Accumulate(state, buffer, (int)pos2, (int)_length);
            pos2 += _length;
            results[_resultArrayIndex] = ResultAccumulator(state);
            baseOffset = positionBuffer[_resultArrayIndex];
            _resultArrayIndex++;
        }
    }
    #endregion

    #region char

    /// <summary>
    /// Folds a char source (2-byte elements) per group into sbyte results. char* arithmetic steps 2
    /// bytes per element, so every offset here is an element count.
    /// </summary>
    private unsafe void AccumulateCharColumn(ColumnImpl positions, char[] buffer, sbyte[] results)
    {
        var oidPtr = _filterOids != null ? (long*)_filterOids.PtrRead : null;
        var endPtr = (long*)(positions.PtrRead + resultRange.EndPosition * 8) + 1;
        var resultPtr = (sbyte*)_resultColumn.PtrRead;
        sbyte state;
        var dataPtr = (char*)sourceColumn.PtrRead;

        // Starts at the positions entry for resultRange.StartPosition; baseOffset must already
        // hold the previous group's end.
        for (var ptr = (long*)(positions.PtrRead + resultRange.StartPosition * 8); ptr < endPtr && !_cancelled; ptr++)
        {
            _length = *ptr - baseOffset;
            _nullCount = 0;
            InitAccumulator(out state);

            if (oidPtr != null)
            {
                for (int k = 0; k < _length && !_cancelled; k++)
                    state = Accumulate(state, dataPtr + *(oidPtr + baseOffset + k), 1);
            }
            else
            {
                // On the contiguous path the group begins at baseOffset minus startOffset within
                // the source memory.
                state = Accumulate(state, dataPtr + baseOffset - startOffset, _length);
            }

            *resultPtr++ = ResultAccumulator(state);
            baseOffset = *ptr;
        }

        this._resultColumn.Count = resultRange.Length;
    }


    /// <summary>
    /// Returns the state as passed; the last two arguments are a start index and, as this file
    /// calls it, an element count.
    /// </summary>
    internal virtual sbyte Accumulate(sbyte state, char[] array, int startIndex, int endIndex)
    {
        return state;
    }

    internal virtual unsafe sbyte Accumulate(sbyte state, char* ptr, long length)
    {
        return state;
    }


    /// <summary>
    /// Whole-range fold of a char source into one sbyte at row 0.
    /// </summary>
    private unsafe void AccumulateCharRange(char[] buffer, sbyte[] results)
    {
        sbyte state;
        InitAccumulator(out state);
        _resultColumn.BeginWrite();
        sourceColumn.BeginRead();
        _length = sourceColumn.Count;
        _nullCount = 0;
        var extraExecution = _filterOids != null;

        if (extraExecution)
        {
            var oidPtr = (long*)_filterOids.PtrRead;
            var dataPtr = (char*)sourceColumn.PtrRead;
            // The loop is bounded by the filter's own count, so each filtered row contributes
            // exactly once.
            for (long k = 0; k < _filterOids.Count && !_cancelled; k++)
                state = Accumulate(state, dataPtr + *(oidPtr + k), 1);
        }
        else
        {
            state = Accumulate(state, (char*)sourceColumn.PtrRead + _range.StartPosition - startOffset, (long)_range.Length);
        }

        _resultColumn.Write(0, ResultAccumulator(state));
        sourceColumn.EndRead();
        _resultColumn.EndWrite();
    }


    /// <summary>
    /// Chunked fold of one char group; the 100000 cap counts elements, not bytes.
    /// </summary>
    private void AccumulateCharChunks(char[] buffer, sbyte[] results)
    {
        sbyte state;
        InitAccumulator(out state);
        long offset = 0;
        while (offset < _length && !_cancelled)
        {
            int remains = (int)Math.Min(_length - offset, 100000L);
            sourceColumn.ReadArray(_filterOids, baseOffset + offset - startOffset, buffer, remains);
            state = Accumulate(state, buffer, 0, remains);
            offset += remains;
        }

        // The result goes into the caller's results array, not the result column.
        results[_resultArrayIndex] = ResultAccumulator(state);
        baseOffset = positionBuffer[_resultArrayIndex];
        _resultArrayIndex++;
    }


    /// <summary>
    /// FindEndIndex(position) picks the last group served by this read, and all rows up to that
    /// group's end are loaded at once.
    /// </summary>
    private void AccumulateCharGroups(char[] buffer, int position, sbyte[] results)
    {
        int endIndex = FindEndIndex(position);
        int count = (int)(positionBuffer[endIndex] - baseOffset);
        sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, count);
        long pos2 = 0;
        while (_resultArrayIndex <= endIndex && !_cancelled)
        {
            _length = positionBuffer[_resultArrayIndex] - baseOffset;
            _nullCount = 0;
            sbyte state;
            InitAccumulator(out state);
            // Each group's slice starts at pos2 and spans _length elements of buffer.
            state = Accumulate(state, buffer, (int)pos2, (int)_length);
            pos2 += _length;
            results[_resultArrayIndex] = ResultAccumulator(state);
            baseOffset = positionBuffer[_resultArrayIndex];
            _resultArrayIndex++;
        }
    }
    #endregion

    #region double

    /// <summary>
    /// Same grouping walk over 8-byte double elements, with sbyte results written through the
    /// result column pointer.
    /// </summary>
    private unsafe void AccumulateDoubleColumn(ColumnImpl positions, double[] buffer, sbyte[] results)
    {
        var oidPtr = _filterOids != null ? (long*)_filterOids.PtrRead : null;
        var endPtr = (long*)(positions.PtrRead + resultRange.EndPosition * 8) + 1;
        var resultPtr = (sbyte*)_resultColumn.PtrRead;
        sbyte state;
        var dataPtr = (double*)sourceColumn.PtrRead;

        for (var ptr = (long*)(positions.PtrRead + resultRange.StartPosition * 8); ptr < endPtr && !_cancelled; ptr++)
        {
            _length = *ptr - baseOffset;
            _nullCount = 0;
            InitAccumulator(out state);

            if (oidPtr != null)
            {
                // The int counter k is compared with the long _length, and cancellation is checked
                // on every row.
                for (int k = 0; k < _length && !_cancelled; k++)
                    state = Accumulate(state, dataPtr + *(oidPtr + baseOffset + k), 1);
            }
            else
            {
                // An unfiltered group goes to the pointer overload in a single call covering all
                // its elements.
                state = Accumulate(state, dataPtr + baseOffset - startOffset, _length);
            }

            *resultPtr++ = ResultAccumulator(state);
            baseOffset = *ptr;
        }

        this._resultColumn.Count = resultRange.Length;
    }


    internal virtual sbyte Accumulate(sbyte state, double[] array, int startIndex, int endIndex)
    {
        return state;
    }

    /// <summary>
    /// The base returns the state unchanged; turning double values into an sbyte aggregate is left
    /// to overrides.
    /// </summary>
    internal virtual unsafe sbyte Accumulate(sbyte state, double* ptr, long length)
    {
        return state;
    }


    /// <summary>
    /// Range fold for a double source, writing a single value at index 0.
    /// </summary>
    private unsafe void AccumulateDoubleRange(double[] buffer, sbyte[] results)
    {
        sbyte state;
        InitAccumulator(out state);
        _resultColumn.BeginWrite();
        sourceColumn.BeginRead();
        _length = sourceColumn.Count;
        _nullCount = 0;
        var extraExecution = _filterOids != null;

        if (extraExecution)
        {
            var oidPtr = (long*)_filterOids.PtrRead;
            var dataPtr = (double*)sourceColumn.PtrRead;
            for (long k = 0; k < _filterOids.Count && !_cancelled; k++)
                state = Accumulate(state, dataPtr + *(oidPtr + k), 1);
        }
        else
        {
            // Casting to double* before adding the offset makes the offset count doubles rather
            // than bytes.
            state = Accumulate(state, (double*)sourceColumn.PtrRead + _range.StartPosition - startOffset, (long)_range.Length);
        }

        _resultColumn.Write(0, ResultAccumulator(state));
        sourceColumn.EndRead();
        _resultColumn.EndWrite();
    }


    /// <summary>
    /// Folds one double group in bounded blocks through buffer, so buffer must hold at least one
    /// full block.
    /// </summary>
    private void AccumulateDoubleChunks(double[] buffer, sbyte[] results)
    {
        sbyte state;
        InitAccumulator(out state);
        long offset = 0;
        while (offset < _length && !_cancelled)
        {
            int remains = (int)Math.Min(_length - offset, 100000L);
            sourceColumn.ReadArray(_filterOids, baseOffset + offset - startOffset, buffer, remains);
            state = Accumulate(state, buffer, 0, remains);
            offset += remains;
        }

        results[_resultArrayIndex] = ResultAccumulator(state);
        baseOffset = positionBuffer[_resultArrayIndex];
        _resultArrayIndex++;
    }


    /// <summary>
    /// Buffered multi-group fold for doubles; groups before _resultArrayIndex are assumed done and
    /// are not revisited.
    /// </summary>
    private void AccumulateDoubleGroups(double[] buffer, int position, sbyte[] results)
    {
        int endIndex = FindEndIndex(position);
        int count = (int)(positionBuffer[endIndex] - baseOffset);
        sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, count);
        long pos2 = 0;
        while (_resultArrayIndex <= endIndex && !_cancelled)
        {
            _length = positionBuffer[_resultArrayIndex] - baseOffset;
            _nullCount = 0;
            sbyte state;
            InitAccumulator(out state);
            state = Accumulate(state, buffer, (int)pos2, (int)_length);
            pos2 += _length;
            // The result slot and the positionBuffer entry share the index advanced below.
            results[_resultArrayIndex] = ResultAccumulator(state);
            baseOffset = positionBuffer[_resultArrayIndex];
            _resultArrayIndex++;
        }
    }
    #endregion

    #region float

    /// <summary>
    /// Same grouping walk over 4-byte float elements, with sbyte results.
    /// </summary>
    private unsafe void AccumulateSingleColumn(ColumnImpl positions, float[] buffer, sbyte[] results)
    {
        var oidPtr = _filterOids != null ? (long*)_filterOids.PtrRead : null;
        var endPtr = (long*)(positions.PtrRead + resultRange.EndPosition * 8) + 1;
        var resultPtr = (sbyte*)_resultColumn.PtrRead;
        sbyte state;
        var dataPtr = (float*)sourceColumn.PtrRead;

        for (var ptr = (long*)(positions.PtrRead + resultRange.StartPosition * 8); ptr < endPtr && !_cancelled; ptr++)
        {
            _length = *ptr - baseOffset;
            _nullCount = 0;
            InitAccumulator(out state);

            if (oidPtr != null)
            {
                // baseOffset + k is a position in the filter list, not in the source; the source
                // index is the value read there.
                for (int k = 0; k < _length && !_cancelled; k++)
                    state = Accumulate(state, dataPtr + *(oidPtr + baseOffset + k), 1);
            }
            else
            {
                state = Accumulate(state, dataPtr + baseOffset - startOffset, _length);
            }

            *resultPtr++ = ResultAccumulator(state);
            baseOffset = *ptr;
        }

        this._resultColumn.Count = resultRange.Length;
    }


    /// <summary>
    /// The base float array fold returns the state as given.
    /// </summary>
    internal virtual sbyte Accumulate(sbyte state, float[] array, int startIndex, int endIndex)
    {
        return state;
    }

    internal virtual unsafe sbyte Accumulate(sbyte state, float* ptr, long length)
    {
        return state;
    }


    /// <summary>
    /// Range fold for a float source; the filtered and contiguous paths write the same single slot.
    /// </summary>
    private unsafe void AccumulateSingleRange(float[] buffer, sbyte[] results)
    {
        sbyte state;
        InitAccumulator(out state);
        _resultColumn.BeginWrite();
        sourceColumn.BeginRead();
        _length = sourceColumn.Count;
        _nullCount = 0;
        var extraExecution = _filterOids != null;

        if (extraExecution)
        {
            var oidPtr = (long*)_filterOids.PtrRead;
            var dataPtr = (float*)sourceColumn.PtrRead;
            for (long k = 0; k < _filterOids.Count && !_cancelled; k++)
                state = Accumulate(state, dataPtr + *(oidPtr + k), 1);
        }
        else
        {
            // The float* cast scales the start offset by 4 bytes per element.
            state = Accumulate(state, (float*)sourceColumn.PtrRead + _range.StartPosition - startOffset, (long)_range.Length);
        }

        _resultColumn.Write(0, ResultAccumulator(state));
        sourceColumn.EndRead();
        _resultColumn.EndWrite();
    }


    /// <summary>
    /// Chunked fold for one float group, with the state kept across every ReadArray block.
    /// </summary>
    private void AccumulateSingleChunks(float[] buffer, sbyte[] results)
    {
        sbyte state;
        InitAccumulator(out state);
        long offset = 0;
        while (offset < _length && !_cancelled)
        {
            int remains = (int)Math.Min(_length - offset, 100000L);
            sourceColumn.ReadArray(_filterOids, baseOffset + offset - startOffset, buffer, remains);
            state = Accumulate(state, buffer, 0, remains);
            offset += remains;
        }

        results[_resultArrayIndex] = ResultAccumulator(state);
        baseOffset = positionBuffer[_resultArrayIndex];
        _resultArrayIndex++;
    }


    /// <summary>
    /// Multi-group fold for floats; the whole span through endIndex must fit in buffer.
    /// </summary>
    private void AccumulateSingleGroups(float[] buffer, int position, sbyte[] results)
    {
        int endIndex = FindEndIndex(position);
        int count = (int)(positionBuffer[endIndex] - baseOffset);
        sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, count);
        long pos2 = 0;
        while (_resultArrayIndex <= endIndex && !_cancelled)
        {
            _length = positionBuffer[_resultArrayIndex] - baseOffset;
            _nullCount = 0;
            sbyte state;
            InitAccumulator(out state);
            // pos2 is the start index in buffer and _length is the group's element count.
            state = Accumulate(state, buffer, (int)pos2, (int)_length);
            pos2 += _length;
            results[_resultArrayIndex] = ResultAccumulator(state);
            baseOffset = positionBuffer[_resultArrayIndex];
            _resultArrayIndex++;
        }
    }
    #endregion

    #region decimal

    /// <summary>
    /// Same grouping walk over decimal elements, which are 16 bytes each, with sbyte results.
    /// </summary>
    private unsafe void AccumulateDecimalColumn(ColumnImpl positions, decimal[] buffer, sbyte[] results)
    {
        var oidPtr = _filterOids != null ? (long*)_filterOids.PtrRead : null;
        var endPtr = (long*)(positions.PtrRead + resultRange.EndPosition * 8) + 1;
        var resultPtr = (sbyte*)_resultColumn.PtrRead;
        sbyte state;
        var dataPtr = (decimal*)sourceColumn.PtrRead;

        for (var ptr = (long*)(positions.PtrRead + resultRange.StartPosition * 8); ptr < endPtr && !_cancelled; ptr++)
        {
            _length = *ptr - baseOffset;
            _nullCount = 0;
            InitAccumulator(out state);

            if (oidPtr != null)
            {
                for (int k = 0; k < _length && !_cancelled; k++)
                    state = Accumulate(state, dataPtr + *(oidPtr + baseOffset + k), 1);
            }
            else
            {
                // decimal* arithmetic scales by 16 bytes, so baseOffset - startOffset stays an
                // element count.
                state = Accumulate(state, dataPtr + baseOffset - startOffset, _length);
            }

            *resultPtr++ = ResultAccumulator(state);
            baseOffset = *ptr;
        }

        this._resultColumn.Count = resultRange.Length;
    }


    /// <summary>
    /// The base decimal array fold returns the state unchanged.
    /// </summary>
    internal virtual sbyte Accumulate(sbyte state, decimal[] array, int startIndex, int endIndex)
    {
        return state;
    }

    internal virtual unsafe sbyte Accumulate(sbyte state, decimal* ptr, long length)
    {
        return state;
    }


    /// <summary>
    /// Range fold for a decimal source into row 0.
    /// </summary>
    private unsafe void AccumulateDecimalRange(decimal[] buffer, sbyte[] results)
    {
        sbyte state;
        InitAccumulator(out state);
        _resultColumn.BeginWrite();
        sourceColumn.BeginRead();
        _length = sourceColumn.Count;
        _nullCount = 0;
        var extraExecution = _filterOids != null;

        if (extraExecution)
        {
            var oidPtr = (long*)_filterOids.PtrRead;
            var dataPtr = (decimal*)sourceColumn.PtrRead;
            for (long k = 0; k < _filterOids.Count && !_cancelled; k++)
                state = Accumulate(state, dataPtr + *(oidPtr + k), 1);
        }
        else
        {
            state = Accumulate(state, (decimal*)sourceColumn.PtrRead + _range.StartPosition - startOffset, (long)_range.Length);
        }

        _resultColumn.Write(0, ResultAccumulator(state));
        sourceColumn.EndRead();
        _resultColumn.EndWrite();
    }


    /// <summary>
    /// Chunked fold for one decimal group; blocks of up to 100000 decimals go through buffer.
    /// </summary>
    private void AccumulateDecimalChunks(decimal[] buffer, sbyte[] results)
    {
        sbyte state;
        InitAccumulator(out state);
        long offset = 0;
        while (offset < _length && !_cancelled)
        {
            int remains = (int)Math.Min(_length - offset, 100000L);
            sourceColumn.ReadArray(_filterOids, baseOffset + offset - startOffset, buffer, remains);
            state = Accumulate(state, buffer, 0, remains);
            offset += remains;
        }

        results[_resultArrayIndex] = ResultAccumulator(state);
        baseOffset = positionBuffer[_resultArrayIndex];
        _resultArrayIndex++;
    }


    /// <summary>
    /// Multi-group fold for decimals from a single read spanning baseOffset to the end of group
    /// endIndex.
    /// </summary>
    private void AccumulateDecimalGroups(decimal[] buffer, int position, sbyte[] results)
    {
        int endIndex = FindEndIndex(position);
        int count = (int)(positionBuffer[endIndex] - baseOffset);
        sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, count);
        long pos2 = 0;
        while (_resultArrayIndex <= endIndex && !_cancelled)
        {
            _length = positionBuffer[_resultArrayIndex] - baseOffset;
            _nullCount = 0;
            sbyte state;
            InitAccumulator(out state);
            state = Accumulate(state, buffer, (int)pos2, (int)_length);
            pos2 += _length;
            results[_resultArrayIndex] = ResultAccumulator(state);
            baseOffset = positionBuffer[_resultArrayIndex];
            _resultArrayIndex++;
        }
    }
    #endregion

    /// <summary>
    /// Zero is the base starting state for byte-result aggregations; the sbyte-result walkers call
    /// their own InitAccumulator overload.
    /// </summary>
    internal virtual void InitAccumulator(out byte state)
    {
        state = 0;
    }

    /// <summary>
    /// Returns the result column's null value when nulls are allowed and every row of the group was
    /// counted null, and returns the state otherwise. An empty group with _allowNull set also gives
    /// the null value, because 0 == 0: for example, _length 0 and _nullCount 0.
    /// </summary>
    internal virtual byte ResultAccumulator(byte state)
    {
        return (_allowNull && (_nullCount == _length)) ? _resultColumn.NullValue.Byte : state;
    }

    #region long

    /// <summary>
    /// Groups an 8-byte long source into byte results written through a byte pointer into
    /// _resultColumn; the positions layout matches the other walkers.
    /// </summary>
    private unsafe void AccumulateInt64Column(ColumnImpl positions, long[] buffer, byte[] results)
    {
        var oidPtr = _filterOids != null ? (long*)_filterOids.PtrRead : null;
        var endPtr = (long*)(positions.PtrRead + resultRange.EndPosition * 8) + 1;
        var resultPtr = (byte*)_resultColumn.PtrRead;
        byte state;
        var dataPtr = (long*)sourceColumn.PtrRead;

        for (var ptr = (long*)(positions.PtrRead + resultRange.StartPosition * 8); ptr < endPtr && !_cancelled; ptr++)
        {
            _length = *ptr - baseOffset;
            _nullCount = 0;
            InitAccumulator(out state);

            if (oidPtr != null)
            {
                // Each filtered row's source index is read from the filter and that single element
                // is folded.
                for (int k = 0; k < _length && !_cancelled; k++)
                    state = Accumulate(state, dataPtr + *(oidPtr + baseOffset + k), 1);
            }
            else
            {
                // The contiguous group starts at baseOffset minus startOffset, counted in longs.
                state = Accumulate(state, dataPtr + baseOffset - startOffset, _length);
            }

            *resultPtr++ = ResultAccumulator(state);
            baseOffset = *ptr;
        }

        this._resultColumn.Count = resultRange.Length;
    }


    /// <summary>
    /// The base long array fold returns the state; overrides turn longs into a byte aggregate.
    /// </summary>
    internal virtual byte Accumulate(byte state, long[] array, int startIndex, int endIndex)
    {
        return state;
    }

    internal virtual unsafe byte Accumulate(byte state, long* ptr, long length)
    {
        return state;
    }


    /// <summary>
    /// Folds the whole long range into one byte at row 0 of _resultColumn.
    /// </summary>
    private unsafe void AccumulateInt64Range(long[] buffer, byte[] results)
    {
        byte state;
        InitAccumulator(out state);
        _resultColumn.BeginWrite();
        sourceColumn.BeginRead();
        _length = sourceColumn.Count;
        _nullCount = 0;
        var extraExecution = _filterOids != null;

        if (extraExecution)
        {
            var oidPtr = (long*)_filterOids.PtrRead;
            var dataPtr = (long*)sourceColumn.PtrRead;
            for (long k = 0; k < _filterOids.Count && !_cancelled; k++)
                state = Accumulate(state, dataPtr + *(oidPtr + k), 1);
        }
        else
        {
            // With no filter, _range.Length elements from _range.StartPosition are folded in one
            // pointer call.
            state = Accumulate(state, (long*)sourceColumn.PtrRead + _range.StartPosition - startOffset, (long)_range.Length);
        }

        _resultColumn.Write(0, ResultAccumulator(state));
        sourceColumn.EndRead();
        _resultColumn.EndWrite();
    }


    /// <summary>
    /// Chunked fold of one long group; blocks are capped at 100000 elements.
    /// </summary>
    private void AccumulateInt64Chunks(long[] buffer, byte[] results)
    {
        byte state;
        InitAccumulator(out state);
        long offset = 0;
        while (offset < _length && !_cancelled)
        {
            int remains = (int)Math.Min(_length - offset, 100000L);
            sourceColumn.ReadArray(_filterOids, baseOffset + offset - startOffset, buffer, remains);
            state = Accumulate(state, buffer, 0, remains);
            offset += remains;
        }

        // The result is stored, then baseOffset moves to the group's end so the next call
        // continues after it.
        results[_resultArrayIndex] = ResultAccumulator(state);
        baseOffset = positionBuffer[_resultArrayIndex];
        _resultArrayIndex++;
    }


    /// <summary>
    /// Multi-group fold for longs: one read and then consecutive slices per group.
    /// </summary>
    private void AccumulateInt64Groups(long[] buffer, int position, byte[] results)
    {
        int endIndex = FindEndIndex(position);
        int count = (int)(positionBuffer[endIndex] - baseOffset);
        sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, count);
        long pos2 = 0;
        while (_resultArrayIndex <= endIndex && !_cancelled)
        {
            _length = positionBuffer[_resultArrayIndex] - baseOffset;
            _nullCount = 0;
            byte state;
            InitAccumulator(out state);
            // The slice starts at pos2 with _length longs; the int casts require the span to fit
            // in buffer.
            state = Accumulate(state, buffer, (int)pos2, (int)_length);
            pos2 += _length;
            results[_resultArrayIndex] = ResultAccumulator(state);
            baseOffset = positionBuffer[_resultArrayIndex];
            _resultArrayIndex++;
        }
    }
    #endregion

    #region int

    /// <summary>
    /// Same grouping walk over 4-byte int elements, with byte results written through the result
    /// column pointer.
    /// </summary>
    private unsafe void AccumulateInt32Column(ColumnImpl positions, int[] buffer, byte[] results)
    {
        var oidPtr = _filterOids != null ? (long*)_filterOids.PtrRead : null;
        var endPtr = (long*)(positions.PtrRead + resultRange.EndPosition * 8) + 1;
        var resultPtr = (byte*)_resultColumn.PtrRead;
        byte state;
        var dataPtr = (int*)sourceColumn.PtrRead;

        for (var ptr = (long*)(positions.PtrRead + resultRange.StartPosition * 8); ptr < endPtr && !_cancelled; ptr++)
        {
            _length = *ptr - baseOffset;
            _nullCount = 0;
            InitAccumulator(out state);

            if (oidPtr != null)
            {
                // Filtered rows are visited singly with length 1, since their source indexes can
                // be scattered.
                for (int k = 0; k < _length && !_cancelled; k++)
                    state = Accumulate(state, dataPtr + *(oidPtr + baseOffset + k), 1);
            }
            else
            {
                // Contiguous path: a single pointer call covers all _length ints of the group.
                state = Accumulate(state, dataPtr + baseOffset - startOffset, _length);
            }

            *resultPtr++ = ResultAccumulator(state);
            baseOffset = *ptr;
        }

        this._resultColumn.Count = resultRange.Length;
    }


    /// <summary>
    /// The base int array fold returns the state unchanged.
    /// </summary>
    internal virtual byte Accumulate(byte state, int[] array, int startIndex, int endIndex)
    {
        return state;
    }

    internal virtual unsafe byte Accumulate(byte state, int* ptr, long length)
    {
        return state;
    }


    /// <summary>
    /// Folds the whole int range into one byte at row 0, opening writes before reads and closing
    /// them in reverse.
    /// </summary>
    private unsafe void AccumulateInt32Range(int[] buffer, byte[] results)
    {
        byte state;
        InitAccumulator(out state);
        _resultColumn.BeginWrite();
        sourceColumn.BeginRead();
        _length = sourceColumn.Count;
        _nullCount = 0;
        var extraExecution = _filterOids != null;

        if (extraExecution)
        {
            var oidPtr = (long*)_filterOids.PtrRead;
            var dataPtr = (int*)sourceColumn.PtrRead;
            for (long k = 0; k < _filterOids.Count && !_cancelled; k++)
                state = Accumulate(state, dataPtr + *(oidPtr + k), 1);
        }
        else
        {
            // The int* cast scales the start offset by 4 bytes per element.
            state = Accumulate(state, (int*)sourceColumn.PtrRead + _range.StartPosition - startOffset, (long)_range.Length);
        }

        _resultColumn.Write(0, ResultAccumulator(state));
        sourceColumn.EndRead();
        _resultColumn.EndWrite();
    }


    /// <summary>
    /// Chunked fold of one int group through buffer, with state kept across blocks of at most
    /// 100000.
    /// </summary>
    private void AccumulateInt32Chunks(int[] buffer, byte[] results)
    {
        byte state;
        InitAccumulator(out state);
        long offset = 0;
        while (offset < _length && !_cancelled)
        {
            int remains = (int)Math.Min(_length - offset, 100000L);
            sourceColumn.ReadArray(_filterOids, baseOffset + offset - startOffset, buffer, remains);
            state = Accumulate(state, buffer, 0, remains);
            offset += remains;
        }

        results[_resultArrayIndex] = ResultAccumulator(state);
        baseOffset = positionBuffer[_resultArrayIndex];
        _resultArrayIndex++;
    }


    /// <summary>
    /// Multi-group fold for ints from one buffered read covering groups _resultArrayIndex through
    /// endIndex.
    /// </summary>
    private void AccumulateInt32Groups(int[] buffer, int position, byte[] results)
    {
        int endIndex = FindEndIndex(position);
        int count = (int)(positionBuffer[endIndex] - baseOffset);
        sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, count);
        long pos2 = 0;
        while (_resultArrayIndex <= endIndex && !_cancelled)
        {
            _length = positionBuffer[_resultArrayIndex] - baseOffset;
            _nullCount = 0;
            byte state;
            InitAccumulator(out state);
            state = Accumulate(state, buffer, (int)pos2, (int)_length);
            pos2 += _length;
            // The result index also selects the positionBuffer entry whose end offset becomes the
            // next base.
            results[_resultArrayIndex] = ResultAccumulator(state);
            baseOffset = positionBuffer[_resultArrayIndex];
            _resultArrayIndex++;
        }
    }
    #endregion
}
