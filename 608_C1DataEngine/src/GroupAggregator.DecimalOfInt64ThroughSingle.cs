/*
 * Computes aggregate values with a decimal accumulator over long, int, short, sbyte, byte, char,
 * double and float source columns, plus a float-accumulator pass over decimal sources. Every pass
 * follows the same protocol: InitAccumulator seeds ac, the typed Accumulate overloads fold
 * elements into it, and ResultAccumulator turns it into the stored value. Direct passes reduce a
 * whole range to one value in slot 0 of _resultColumn. ByPositions passes walk group end positions
 * from an oids column and write one result per group. Chunked and ByGroup passes copy rows into a
 * temp array through ReadArray and store results in buff at _buffPos. Shared fields link the
 * calls: baseOffset is where the next group starts and moves to each group's end, and _bufLen and
 * _aggCount are reset per group for ResultAccumulator.
 */
using System;
namespace C1.DataEngine
{
    internal partial class GroupAggregator : BaseGroupOperation
    {
        #region ## operations/calculation

        /// <summary>
        /// Reduces the source column to a single float value written at slot 0, reading decimal
        /// elements. With _filterOids set, each listed row is folded in one element at a time;
        /// otherwise _range.Length contiguous elements from _range.StartPosition are passed in one
        /// call. BeginRead and BeginWrite open pointer access, and both are closed after the write.
        /// </summary>
        unsafe void AccumulateDecimalsDirect(decimal[] temp, float[] buff)
        {
            float ac;
            InitAccumulator(out ac);

            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            // _bufLen is the full source count, not the range or filter length, and
            // ResultAccumulator compares _aggCount against it.
            _bufLen = sourceColumn.Count;
            _aggCount = 0;

            if (_filterOids != null)
            {
                // Filter oids are 64-bit element indexes into the source, so adding one to the
                // decimal* moves 16 bytes per index.
                var _p_oids = (long*)_filterOids.PtrRead;
                var _p_data = (decimal*)sourceColumn.PtrRead;
                for (long oi = 0; oi < _filterOids.Count && !_cancelled; oi++)
                {
                    ac = Accumulate(ac, _p_data + _p_oids[oi], 1);
                }
            }
            else
            {
                // PtrRead is a byte pointer, so the offset is scaled by sizeof(decimal) before the
                // cast; e.g. StartPosition 10 and startOffset 4 give (10 - 4) * 16 = 96 bytes, the
                // element at relative index 6.
                var _p_data = (decimal*)(sourceColumn.PtrRead + _range.StartPosition * sizeof(decimal) - startOffset * sizeof(decimal));
                ac = Accumulate(ac, _p_data, _range.Length);
            }

            // ResultAccumulator may substitute the column's null value here instead of the
            // accumulated total.
            _resultColumn.Write(0, ResultAccumulator(ac));

            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }
        /// <summary>
        /// Aggregates one group of _bufLen rows starting at baseOffset, reading it in slices of at
        /// most 100000 elements so temp never has to hold the whole group. _bufLen must already
        /// hold the group length when this is called.
        /// </summary>
        void AccumulateDecimalsChunked(decimal[] temp, float[] buff)
        {
            float ac;
            InitAccumulator(out ac);

            long pos = 0;
            while (pos < _bufLen && !_cancelled)
            {
                // E.g. _bufLen 250000 gives reads of 100000, 100000 and 50000; the int cast cannot
                // overflow because the value is at most 100000.
                int readlen = (int)Math.Min(_bufLen - pos, 100000L);
                // _filterOids is passed along so ReadArray can map positions through the filter
                // list; positions are made relative to startOffset.
                sourceColumn.ReadArray(_filterOids, baseOffset + pos - startOffset, temp, readlen);
                ac = Accumulate(ac, temp, 0, readlen);
                pos += readlen;
            }

            // The result goes to buff[_buffPos]; baseOffset then jumps to this group's end so the
            // next call starts where this one stopped.
            buff[_buffPos] = ResultAccumulator(ac);
            baseOffset = positionBuffer[_buffPos];
            _buffPos++;
        }
        /// <summary>
        /// Handles every group from _buffPos through the index FindEndIndex(oi) returns with one
        /// ReadArray, then slices temp per group. Example: baseOffset 100 and
        /// positionBuffer[_buffPos..endOp] = 103, 110, 112 give one read of 12 rows, then groups of
        /// 3, 7 and 2 at temp offsets 0, 3 and 10. temp must have room for len elements.
        /// </summary>
        void AccumulateDecimalsByGroup(decimal[] temp, int oi, float[] buff)
        {
            int endOp = FindEndIndex(oi);
            // len spans from the current group start to the last group's end; the cast to int
            // bounds one batch to int range.
            int len = (int)(positionBuffer[endOp] - baseOffset);
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, temp, len);

            long start = 0;
            while (_buffPos <= endOp && !_cancelled)
            {
                // Length and count are reset for each group because ResultAccumulator reads both.
                _bufLen = positionBuffer[_buffPos] - baseOffset;
                _aggCount = 0;

                float ac;
                InitAccumulator(out ac);

                ac = Accumulate(ac, temp, (int)start, (int)_bufLen);
                // start is the running offset into temp and must advance by the same _bufLen just
                // accumulated, or later groups read the wrong slice.
                start += _bufLen;
                buff[_buffPos] = ResultAccumulator(ac);

                // This group's end becomes the next group's start.
                baseOffset = positionBuffer[_buffPos];
                _buffPos++;
            }
        }

        /// <summary>
        /// Seeds each decimal accumulator at 0m; being virtual, an override can choose another
        /// seed.
        /// </summary>
        internal virtual void InitAccumulator(out decimal ac)
        {
            ac = default(decimal);
        }
        /// <summary>
        /// Returns the result column's null value (its M member) instead of ac when nulls are
        /// allowed and _aggCount equals _bufLen. Each pass resets _aggCount to 0 per group, and the
        /// decimal-returning Accumulate overloads in this class body never change it. With those
        /// alone, an empty group (_bufLen 0) is the case that yields the null value; a group of 5
        /// yields it only if an override raises _aggCount to 5.
        /// </summary>
        internal virtual decimal ResultAccumulator(decimal ac)
        {
            return _allowNull && _aggCount == _bufLen ? _resultColumn.NullValue.M  : ac;
        }

        /// <summary>
        /// For each group end stored in oids, from resultRange.StartPosition through EndPosition,
        /// aggregates the long rows between baseOffset and that end and writes the decimal result
        /// to the next result slot. Example: baseOffset 0 with ends 4 and 9 gives groups of 4 and 5
        /// rows.
        /// </summary>
        unsafe void AccumulateLongsByPositions(ColumnImpl oids, long[] temp, decimal[] buff)
        {
            bool isFilterOids = _filterOids != null;
            long* _p_oids = isFilterOids ? (long*)_filterOids.PtrRead : null;
            long* _p_oidsIter = (long*)oids.PtrRead;
            // p_end points one past EndPosition, so the end position itself is included.
            long* p_end = _p_oidsIter + resultRange.EndPosition + 1;
            // Results are written through the result column's pointer, one decimal per group,
            // starting at its first slot whatever resultRange.StartPosition is.
            decimal* _p_buffCopy = (decimal*)_resultColumn.PtrRead;
            decimal ac;
            long* _p_data = (long*)sourceColumn.PtrRead;
            long item;

            for (long* p = _p_oidsIter + resultRange.StartPosition; p < p_end && !_cancelled; p++)
            {
                item = *p;

                // Group length is the distance from the previous end; ResultAccumulator relies on
                // _bufLen matching it.
                _bufLen = item - baseOffset;
                _aggCount = 0;

                InitAccumulator(out ac);

                if (isFilterOids)
                {
                    // With a filter, group positions index _filterOids, which gives the source row
                    // of each element, so rows are fetched one at a time; these positions get no
                    // startOffset adjustment.
                    for (int j = 0; j < _bufLen && !_cancelled; j++)
                        ac = Accumulate(ac, _p_data + _p_oids[baseOffset + j], 1);
                }
                else
                {
                    // Without a filter the rows are contiguous; typed pointer arithmetic here
                    // counts long elements, not bytes.
                    ac = Accumulate(ac, _p_data + baseOffset - startOffset, _bufLen);
                }

                *_p_buffCopy++ = ResultAccumulator(ac);
                // Moving baseOffset to this end makes the next group start immediately after it.
                baseOffset = item;
            }

            // Count becomes the number of groups covered, e.g. resultRange 5..7 gives 3.
            _resultColumn.Count = resultRange.Length;
        }
        /// <summary>
        /// Base overloads return ac unchanged, so any real aggregation of long data comes from an
        /// override; the array form covers data[start] to data[start + len - 1], the pointer form
        /// len consecutive elements.
        /// </summary>
        internal virtual decimal Accumulate(decimal ac, long[] data, int start, int len) { return ac; }
        internal virtual unsafe decimal Accumulate(decimal ac, long* data, long len) { return ac; }

        /// <summary>
        /// Single-total pass over long elements with a decimal accumulator; the result goes to slot
        /// 0 of the result column.
        /// </summary>
        unsafe void AccumulateLongsDirect(long[] temp, decimal[] buff)
        {
            decimal ac;
            InitAccumulator(out ac);

            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            _bufLen = sourceColumn.Count;
            _aggCount = 0;

            if (_filterOids != null)
            {
                var _p_oids = (long*)_filterOids.PtrRead;
                var _p_data = (long*)sourceColumn.PtrRead;
                for (long oi = 0; oi < _filterOids.Count && !_cancelled; oi++)
                {
                    ac = Accumulate(ac, _p_data + _p_oids[oi], 1);
                }
            }
            else
            {
                // The byte offset is scaled by sizeof(long) = 8, e.g. StartPosition 3 and
                // startOffset 1 move 16 bytes.
                var _p_data = (long*)(sourceColumn.PtrRead + _range.StartPosition * sizeof(long) - startOffset * sizeof(long));
                ac = Accumulate(ac, _p_data, _range.Length);
            }

            // If _cancelled stops the filter loop early, whatever was accumulated so far is still
            // passed to ResultAccumulator and written.
            _resultColumn.Write(0, ResultAccumulator(ac));

            // Reading is released before writing, the reverse of the order they were opened.
            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }
        /// <summary>
        /// Long-element version of the sliced single-group pass; temp needs room for min(_bufLen,
        /// 100000) longs.
        /// </summary>
        void AccumulateLongsChunked(long[] temp, decimal[] buff)
        {
            decimal ac;
            InitAccumulator(out ac);

            long pos = 0;
            while (pos < _bufLen && !_cancelled)
            {
                int readlen = (int)Math.Min(_bufLen - pos, 100000L);
                sourceColumn.ReadArray(_filterOids, baseOffset + pos - startOffset, temp, readlen);
                ac = Accumulate(ac, temp, 0, readlen);
                pos += readlen;
            }

            // Storing the result and advancing _buffPos and baseOffset keeps buff and
            // positionBuffer aligned by index.
            buff[_buffPos] = ResultAccumulator(ac);
            baseOffset = positionBuffer[_buffPos];
            _buffPos++;
        }
        /// <summary>
        /// Long-element batch pass; one ReadArray covers every group through endOp, so temp must
        /// hold the combined length of those groups.
        /// </summary>
        void AccumulateLongsByGroup(long[] temp, int oi, decimal[] buff)
        {
            int endOp = FindEndIndex(oi);
            int len = (int)(positionBuffer[endOp] - baseOffset);
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, temp, len);

            long start = 0;
            while (_buffPos <= endOp && !_cancelled)
            {
                _bufLen = positionBuffer[_buffPos] - baseOffset;
                _aggCount = 0;

                decimal ac;
                InitAccumulator(out ac);

                // Each group reads temp from start for _bufLen elements; both casts assume offsets
                // within int range.
                ac = Accumulate(ac, temp, (int)start, (int)_bufLen);
                start += _bufLen;
                buff[_buffPos] = ResultAccumulator(ac);

                baseOffset = positionBuffer[_buffPos];
                _buffPos++;
            }
        }

        /// <summary>
        /// Group-by-positions pass for int elements, producing one decimal per group exactly as the
        /// long version does.
        /// </summary>
        unsafe void AccumulateIntsByPositions(ColumnImpl oids, int[] temp, decimal[] buff)
        {
            bool isFilterOids = _filterOids != null;
            long* _p_oids = isFilterOids ? (long*)_filterOids.PtrRead : null;
            long* _p_oidsIter = (long*)oids.PtrRead;
            long* p_end = _p_oidsIter + resultRange.EndPosition + 1;
            decimal* _p_buffCopy = (decimal*)_resultColumn.PtrRead;
            decimal ac;
            // Source data is read as 4-byte ints; group arithmetic below is in int elements.
            int* _p_data = (int*)sourceColumn.PtrRead;
            long item;

            for (long* p = _p_oidsIter + resultRange.StartPosition; p < p_end && !_cancelled; p++)
            {
                item = *p;

                _bufLen = item - baseOffset;
                _aggCount = 0;

                InitAccumulator(out ac);

                if (isFilterOids)
                {
                    // Filtered groups map each position through _filterOids to a source row index.
                    for (int j = 0; j < _bufLen && !_cancelled; j++)
                        ac = Accumulate(ac, _p_data + _p_oids[baseOffset + j], 1);
                }
                else
                {
                    ac = Accumulate(ac, _p_data + baseOffset - startOffset, _bufLen);
                }

                *_p_buffCopy++ = ResultAccumulator(ac);
                baseOffset = item;
            }

            // Count reflects every position in the inclusive range, even when _cancelled ends the
            // loop early.
            _resultColumn.Count = resultRange.Length;
        }
        /// <summary>
        /// Int overloads default to returning ac unchanged; an override decides how int values fold
        /// into the decimal.
        /// </summary>
        internal virtual decimal Accumulate(decimal ac, int[] data, int start, int len) { return ac; }
        internal virtual unsafe decimal Accumulate(decimal ac, int* data, long len) { return ac; }

        /// <summary>
        /// Single-total pass for int elements; slot 0 receives the result.
        /// </summary>
        unsafe void AccumulateIntsDirect(int[] temp, decimal[] buff)
        {
            decimal ac;
            InitAccumulator(out ac);

            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            _bufLen = sourceColumn.Count;
            _aggCount = 0;

            if (_filterOids != null)
            {
                var _p_oids = (long*)_filterOids.PtrRead;
                var _p_data = (int*)sourceColumn.PtrRead;
                for (long oi = 0; oi < _filterOids.Count && !_cancelled; oi++)
                {
                    ac = Accumulate(ac, _p_data + _p_oids[oi], 1);
                }
            }
            else
            {
                // sizeof(int) is 4, so StartPosition 5 with startOffset 2 moves 12 bytes.
                var _p_data = (int*)(sourceColumn.PtrRead + _range.StartPosition * sizeof(int) - startOffset * sizeof(int));
                ac = Accumulate(ac, _p_data, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(ac));

            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }
        /// <summary>
        /// Int-element sliced pass for one group of _bufLen rows beginning at baseOffset.
        /// </summary>
        void AccumulateIntsChunked(int[] temp, decimal[] buff)
        {
            decimal ac;
            InitAccumulator(out ac);

            long pos = 0;
            while (pos < _bufLen && !_cancelled)
            {
                int readlen = (int)Math.Min(_bufLen - pos, 100000L);
                // The read position grows by readlen each round, so slices never overlap.
                sourceColumn.ReadArray(_filterOids, baseOffset + pos - startOffset, temp, readlen);
                ac = Accumulate(ac, temp, 0, readlen);
                pos += readlen;
            }

            buff[_buffPos] = ResultAccumulator(ac);
            baseOffset = positionBuffer[_buffPos];
            _buffPos++;
        }
        /// <summary>
        /// Int-element batch pass over the groups up to FindEndIndex(oi).
        /// </summary>
        void AccumulateIntsByGroup(int[] temp, int oi, decimal[] buff)
        {
            int endOp = FindEndIndex(oi);
            int len = (int)(positionBuffer[endOp] - baseOffset);
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, temp, len);

            long start = 0;
            while (_buffPos <= endOp && !_cancelled)
            {
                // positionBuffer holds ascending end positions; a shorter next entry would give a
                // negative length.
                _bufLen = positionBuffer[_buffPos] - baseOffset;
                _aggCount = 0;

                decimal ac;
                InitAccumulator(out ac);

                ac = Accumulate(ac, temp, (int)start, (int)_bufLen);
                start += _bufLen;
                buff[_buffPos] = ResultAccumulator(ac);

                baseOffset = positionBuffer[_buffPos];
                _buffPos++;
            }
        }

        /// <summary>
        /// Group-by-positions pass for 2-byte short elements, one decimal per group.
        /// </summary>
        unsafe void AccumulateShortsByPositions(ColumnImpl oids, short[] temp, decimal[] buff)
        {
            bool isFilterOids = _filterOids != null;
            long* _p_oids = isFilterOids ? (long*)_filterOids.PtrRead : null;
            long* _p_oidsIter = (long*)oids.PtrRead;
            long* p_end = _p_oidsIter + resultRange.EndPosition + 1;
            decimal* _p_buffCopy = (decimal*)_resultColumn.PtrRead;
            decimal ac;
            short* _p_data = (short*)sourceColumn.PtrRead;
            long item;

            for (long* p = _p_oidsIter + resultRange.StartPosition; p < p_end && !_cancelled; p++)
            {
                item = *p;

                _bufLen = item - baseOffset;
                _aggCount = 0;

                InitAccumulator(out ac);

                if (isFilterOids)
                {
                    for (int j = 0; j < _bufLen && !_cancelled; j++)
                        ac = Accumulate(ac, _p_data + _p_oids[baseOffset + j], 1);
                }
                else
                {
                    // Pointer arithmetic is in shorts, so baseOffset - startOffset counts
                    // elements, not bytes.
                    ac = Accumulate(ac, _p_data + baseOffset - startOffset, _bufLen);
                }

                *_p_buffCopy++ = ResultAccumulator(ac);
                baseOffset = item;
            }

            _resultColumn.Count = resultRange.Length;
        }
        /// <summary>
        /// Short overloads pass ac through unless overridden.
        /// </summary>
        internal virtual decimal Accumulate(decimal ac, short[] data, int start, int len) { return ac; }
        internal virtual unsafe decimal Accumulate(decimal ac, short* data, long len) { return ac; }

        /// <summary>
        /// Single-total pass for short elements written to slot 0.
        /// </summary>
        unsafe void AccumulateShortsDirect(short[] temp, decimal[] buff)
        {
            decimal ac;
            InitAccumulator(out ac);

            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            _bufLen = sourceColumn.Count;
            _aggCount = 0;

            if (_filterOids != null)
            {
                var _p_oids = (long*)_filterOids.PtrRead;
                var _p_data = (short*)sourceColumn.PtrRead;
                for (long oi = 0; oi < _filterOids.Count && !_cancelled; oi++)
                {
                    ac = Accumulate(ac, _p_data + _p_oids[oi], 1);
                }
            }
            else
            {
                // sizeof(short) is 2, so each position step is 2 bytes.
                var _p_data = (short*)(sourceColumn.PtrRead + _range.StartPosition * sizeof(short) - startOffset * sizeof(short));
                ac = Accumulate(ac, _p_data, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(ac));

            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }
        /// <summary>
        /// Short-element sliced pass, at most 100000 shorts per ReadArray.
        /// </summary>
        void AccumulateShortsChunked(short[] temp, decimal[] buff)
        {
            decimal ac;
            InitAccumulator(out ac);

            long pos = 0;
            while (pos < _bufLen && !_cancelled)
            {
                int readlen = (int)Math.Min(_bufLen - pos, 100000L);
                sourceColumn.ReadArray(_filterOids, baseOffset + pos - startOffset, temp, readlen);
                ac = Accumulate(ac, temp, 0, readlen);
                pos += readlen;
            }

            buff[_buffPos] = ResultAccumulator(ac);
            baseOffset = positionBuffer[_buffPos];
            _buffPos++;
        }
        /// <summary>
        /// Short-element batch pass; per-group results are stored at buff[_buffPos] through endOp.
        /// </summary>
        void AccumulateShortsByGroup(short[] temp, int oi, decimal[] buff)
        {
            int endOp = FindEndIndex(oi);
            int len = (int)(positionBuffer[endOp] - baseOffset);
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, temp, len);

            long start = 0;
            while (_buffPos <= endOp && !_cancelled)
            {
                _bufLen = positionBuffer[_buffPos] - baseOffset;
                _aggCount = 0;

                decimal ac;
                InitAccumulator(out ac);

                ac = Accumulate(ac, temp, (int)start, (int)_bufLen);
                start += _bufLen;
                buff[_buffPos] = ResultAccumulator(ac);

                baseOffset = positionBuffer[_buffPos];
                _buffPos++;
            }
        }

        /// <summary>
        /// Group-by-positions pass for signed single-byte elements.
        /// </summary>
        unsafe void AccumulateSBytesByPositions(ColumnImpl oids, sbyte[] temp, decimal[] buff)
        {
            bool isFilterOids = _filterOids != null;
            long* _p_oids = isFilterOids ? (long*)_filterOids.PtrRead : null;
            long* _p_oidsIter = (long*)oids.PtrRead;
            long* p_end = _p_oidsIter + resultRange.EndPosition + 1;
            decimal* _p_buffCopy = (decimal*)_resultColumn.PtrRead;
            decimal ac;
            sbyte* _p_data = (sbyte*)sourceColumn.PtrRead;
            long item;

            for (long* p = _p_oidsIter + resultRange.StartPosition; p < p_end && !_cancelled; p++)
            {
                item = *p;

                _bufLen = item - baseOffset;
                _aggCount = 0;

                InitAccumulator(out ac);

                if (isFilterOids)
                {
                    // The inner loop checks _cancelled too, so a long filtered group can stop
                    // partway.
                    for (int j = 0; j < _bufLen && !_cancelled; j++)
                        ac = Accumulate(ac, _p_data + _p_oids[baseOffset + j], 1);
                }
                else
                {
                    ac = Accumulate(ac, _p_data + baseOffset - startOffset, _bufLen);
                }

                *_p_buffCopy++ = ResultAccumulator(ac);
                baseOffset = item;
            }

            _resultColumn.Count = resultRange.Length;
        }
        /// <summary>
        /// Sbyte overloads return ac unchanged unless overridden.
        /// </summary>
        internal virtual decimal Accumulate(decimal ac, sbyte[] data, int start, int len) { return ac; }
        internal virtual unsafe decimal Accumulate(decimal ac, sbyte* data, long len) { return ac; }

        /// <summary>
        /// Single-total pass over sbyte elements.
        /// </summary>
        unsafe void AccumulateSBytesDirect(sbyte[] temp, decimal[] buff)
        {
            decimal ac;
            InitAccumulator(out ac);

            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            _bufLen = sourceColumn.Count;
            _aggCount = 0;

            if (_filterOids != null)
            {
                var _p_oids = (long*)_filterOids.PtrRead;
                var _p_data = (sbyte*)sourceColumn.PtrRead;
                for (long oi = 0; oi < _filterOids.Count && !_cancelled; oi++)
                {
                    ac = Accumulate(ac, _p_data + _p_oids[oi], 1);
                }
            }
            else
            {
                // With a one-byte element no scaling is needed: the byte offset equals
                // StartPosition - startOffset.
                var _p_data = (sbyte*)(sourceColumn.PtrRead + _range.StartPosition - startOffset);
                ac = Accumulate(ac, _p_data, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(ac));

            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }
        /// <summary>
        /// Sbyte-element sliced pass for one group.
        /// </summary>
        void AccumulateSBytesChunked(sbyte[] temp, decimal[] buff)
        {
            decimal ac;
            InitAccumulator(out ac);

            long pos = 0;
            while (pos < _bufLen && !_cancelled)
            {
                int readlen = (int)Math.Min(_bufLen - pos, 100000L);
                sourceColumn.ReadArray(_filterOids, baseOffset + pos - startOffset, temp, readlen);
                ac = Accumulate(ac, temp, 0, readlen);
                pos += readlen;
            }

            buff[_buffPos] = ResultAccumulator(ac);
            baseOffset = positionBuffer[_buffPos];
            _buffPos++;
        }
        /// <summary>
        /// Sbyte-element batch pass over groups through endOp.
        /// </summary>
        void AccumulateSBytesByGroup(sbyte[] temp, int oi, decimal[] buff)
        {
            int endOp = FindEndIndex(oi);
            int len = (int)(positionBuffer[endOp] - baseOffset);
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, temp, len);

            long start = 0;
            while (_buffPos <= endOp && !_cancelled)
            {
                _bufLen = positionBuffer[_buffPos] - baseOffset;
                _aggCount = 0;

                decimal ac;
                InitAccumulator(out ac);

                ac = Accumulate(ac, temp, (int)start, (int)_bufLen);
                start += _bufLen;
                buff[_buffPos] = ResultAccumulator(ac);

                baseOffset = positionBuffer[_buffPos];
                _buffPos++;
            }
        }

        /// <summary>
        /// Group-by-positions pass for unsigned byte elements.
        /// </summary>
        unsafe void AccumulateBytesByPositions(ColumnImpl oids, byte[] temp, decimal[] buff)
        {
            bool isFilterOids = _filterOids != null;
            long* _p_oids = isFilterOids ? (long*)_filterOids.PtrRead : null;
            long* _p_oidsIter = (long*)oids.PtrRead;
            long* p_end = _p_oidsIter + resultRange.EndPosition + 1;
            decimal* _p_buffCopy = (decimal*)_resultColumn.PtrRead;
            decimal ac;
            // PtrRead is already a byte pointer, so the source needs no cast.
            byte* _p_data = sourceColumn.PtrRead;
            long item;

            for (long* p = _p_oidsIter + resultRange.StartPosition; p < p_end && !_cancelled; p++)
            {
                item = *p;

                _bufLen = item - baseOffset;
                _aggCount = 0;

                InitAccumulator(out ac);

                if (isFilterOids)
                {
                    for (int j = 0; j < _bufLen && !_cancelled; j++)
                        ac = Accumulate(ac, _p_data + _p_oids[baseOffset + j], 1);
                }
                else
                {
                    ac = Accumulate(ac, _p_data + baseOffset - startOffset, _bufLen);
                }

                *_p_buffCopy++ = ResultAccumulator(ac);
                baseOffset = item;
            }

            _resultColumn.Count = resultRange.Length;
        }
        /// <summary>
        /// Byte overloads pass ac through unless overridden.
        /// </summary>
        internal virtual decimal Accumulate(decimal ac, byte[] data, int start, int len) { return ac; }
        internal virtual unsafe decimal Accumulate(decimal ac, byte* data, long len) { return ac; }

        /// <summary>
        /// Single-total pass over byte elements, result in slot 0.
        /// </summary>
        unsafe void AccumulateBytesDirect(byte[] temp, decimal[] buff)
        {
            decimal ac;
            InitAccumulator(out ac);

            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            _bufLen = sourceColumn.Count;
            _aggCount = 0;

            if (_filterOids != null)
            {
                var _p_oids = (long*)_filterOids.PtrRead;
                var _p_data = sourceColumn.PtrRead;
                for (long oi = 0; oi < _filterOids.Count && !_cancelled; oi++)
                {
                    ac = Accumulate(ac, _p_data + _p_oids[oi], 1);
                }
            }
            else
            {
                // No scaling or cast is needed: positions are already byte offsets.
                var _p_data = sourceColumn.PtrRead + _range.StartPosition - startOffset;
                ac = Accumulate(ac, _p_data, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(ac));

            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }
        /// <summary>
        /// Byte-element sliced pass; the 100000 limit caps each temp fill.
        /// </summary>
        void AccumulateBytesChunked(byte[] temp, decimal[] buff)
        {
            decimal ac;
            InitAccumulator(out ac);

            long pos = 0;
            while (pos < _bufLen && !_cancelled)
            {
                int readlen = (int)Math.Min(_bufLen - pos, 100000L);
                sourceColumn.ReadArray(_filterOids, baseOffset + pos - startOffset, temp, readlen);
                ac = Accumulate(ac, temp, 0, readlen);
                pos += readlen;
            }

            buff[_buffPos] = ResultAccumulator(ac);
            baseOffset = positionBuffer[_buffPos];
            _buffPos++;
        }
        /// <summary>
        /// Byte-element batch pass; results for each group up to endOp go to buff.
        /// </summary>
        void AccumulateBytesByGroup(byte[] temp, int oi, decimal[] buff)
        {
            int endOp = FindEndIndex(oi);
            int len = (int)(positionBuffer[endOp] - baseOffset);
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, temp, len);

            long start = 0;
            while (_buffPos <= endOp && !_cancelled)
            {
                _bufLen = positionBuffer[_buffPos] - baseOffset;
                _aggCount = 0;

                decimal ac;
                InitAccumulator(out ac);

                ac = Accumulate(ac, temp, (int)start, (int)_bufLen);
                start += _bufLen;
                buff[_buffPos] = ResultAccumulator(ac);

                baseOffset = positionBuffer[_buffPos];
                _buffPos++;
            }
        }

        /// <summary>
        /// Group-by-positions pass over 2-byte char elements.
        /// </summary>
        unsafe void AccumulateCharsByPositions(ColumnImpl oids, char[] temp, decimal[] buff)
        {
            bool isFilterOids = _filterOids != null;
            long* _p_oids = isFilterOids ? (long*)_filterOids.PtrRead : null;
            long* _p_oidsIter = (long*)oids.PtrRead;
            long* p_end = _p_oidsIter + resultRange.EndPosition + 1;
            decimal* _p_buffCopy = (decimal*)_resultColumn.PtrRead;
            decimal ac;
            // Chars are read as stored 16-bit values; how they become decimals is left to the
            // Accumulate overloads.
            char* _p_data = (char*)sourceColumn.PtrRead;
            long item;

            for (long* p = _p_oidsIter + resultRange.StartPosition; p < p_end && !_cancelled; p++)
            {
                item = *p;

                _bufLen = item - baseOffset;
                _aggCount = 0;

                InitAccumulator(out ac);

                if (isFilterOids)
                {
                    for (int j = 0; j < _bufLen && !_cancelled; j++)
                        ac = Accumulate(ac, _p_data + _p_oids[baseOffset + j], 1);
                }
                else
                {
                    ac = Accumulate(ac, _p_data + baseOffset - startOffset, _bufLen);
                }

                *_p_buffCopy++ = ResultAccumulator(ac);
                baseOffset = item;
            }

            _resultColumn.Count = resultRange.Length;
        }
        /// <summary>
        /// Char overloads return ac unchanged unless overridden.
        /// </summary>
        internal virtual decimal Accumulate(decimal ac, char[] data, int start, int len) { return ac; }
        internal virtual unsafe decimal Accumulate(decimal ac, char* data, long len) { return ac; }

        /// <summary>
        /// Single-total pass for char elements.
        /// </summary>
        unsafe void AccumulateCharsDirect(char[] temp, decimal[] buff)
        {
            decimal ac;
            InitAccumulator(out ac);

            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            _bufLen = sourceColumn.Count;
            _aggCount = 0;

            if (_filterOids != null)
            {
                var _p_oids = (long*)_filterOids.PtrRead;
                var _p_data = (char*)sourceColumn.PtrRead;
                for (long oi = 0; oi < _filterOids.Count && !_cancelled; oi++)
                {
                    ac = Accumulate(ac, _p_data + _p_oids[oi], 1);
                }
            }
            else
            {
                // sizeof(char) is 2, so the offset doubles the element distance.
                var _p_data = (char*)(sourceColumn.PtrRead + _range.StartPosition * sizeof(char) - startOffset * sizeof(char));
                ac = Accumulate(ac, _p_data, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(ac));

            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }
        /// <summary>
        /// Char-element sliced pass for one group.
        /// </summary>
        void AccumulateCharsChunked(char[] temp, decimal[] buff)
        {
            decimal ac;
            InitAccumulator(out ac);

            long pos = 0;
            while (pos < _bufLen && !_cancelled)
            {
                int readlen = (int)Math.Min(_bufLen - pos, 100000L);
                sourceColumn.ReadArray(_filterOids, baseOffset + pos - startOffset, temp, readlen);
                ac = Accumulate(ac, temp, 0, readlen);
                pos += readlen;
            }

            buff[_buffPos] = ResultAccumulator(ac);
            baseOffset = positionBuffer[_buffPos];
            _buffPos++;
        }
        /// <summary>
        /// Char-element batch pass over groups through endOp.
        /// </summary>
        void AccumulateCharsByGroup(char[] temp, int oi, decimal[] buff)
        {
            int endOp = FindEndIndex(oi);
            int len = (int)(positionBuffer[endOp] - baseOffset);
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, temp, len);

            long start = 0;
            while (_buffPos <= endOp && !_cancelled)
            {
                _bufLen = positionBuffer[_buffPos] - baseOffset;
                _aggCount = 0;

                decimal ac;
                InitAccumulator(out ac);

                ac = Accumulate(ac, temp, (int)start, (int)_bufLen);
                start += _bufLen;
                buff[_buffPos] = ResultAccumulator(ac);

                baseOffset = positionBuffer[_buffPos];
                _buffPos++;
            }
        }

        /// <summary>
        /// Group-by-positions pass for 8-byte double elements.
        /// </summary>
        unsafe void AccumulateDoublesByPositions(ColumnImpl oids, double[] temp, decimal[] buff)
        {
            bool isFilterOids = _filterOids != null;
            long* _p_oids = isFilterOids ? (long*)_filterOids.PtrRead : null;
            long* _p_oidsIter = (long*)oids.PtrRead;
            long* p_end = _p_oidsIter + resultRange.EndPosition + 1;
            decimal* _p_buffCopy = (decimal*)_resultColumn.PtrRead;
            decimal ac;
            double* _p_data = (double*)sourceColumn.PtrRead;
            long item;

            for (long* p = _p_oidsIter + resultRange.StartPosition; p < p_end && !_cancelled; p++)
            {
                item = *p;

                _bufLen = item - baseOffset;
                _aggCount = 0;

                InitAccumulator(out ac);

                if (isFilterOids)
                {
                    for (int j = 0; j < _bufLen && !_cancelled; j++)
                        ac = Accumulate(ac, _p_data + _p_oids[baseOffset + j], 1);
                }
                else
                {
                    // One call covers the whole unfiltered group of _bufLen doubles.
                    ac = Accumulate(ac, _p_data + baseOffset - startOffset, _bufLen);
                }

                *_p_buffCopy++ = ResultAccumulator(ac);
                baseOffset = item;
            }

            _resultColumn.Count = resultRange.Length;
        }
        /// <summary>
        /// Double overloads return ac unchanged unless overridden.
        /// </summary>
        internal virtual decimal Accumulate(decimal ac, double[] data, int start, int len) { return ac; }
        internal virtual unsafe decimal Accumulate(decimal ac, double* data, long len) { return ac; }

        /// <summary>
        /// Single-total pass for double elements, result in slot 0.
        /// </summary>
        unsafe void AccumulateDoublesDirect(double[] temp, decimal[] buff)
        {
            decimal ac;
            InitAccumulator(out ac);

            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            _bufLen = sourceColumn.Count;
            _aggCount = 0;

            if (_filterOids != null)
            {
                var _p_oids = (long*)_filterOids.PtrRead;
                var _p_data = (double*)sourceColumn.PtrRead;
                for (long oi = 0; oi < _filterOids.Count && !_cancelled; oi++)
                {
                    ac = Accumulate(ac, _p_data + _p_oids[oi], 1);
                }
            }
            else
            {
                // sizeof(double) is 8, so StartPosition 2 with startOffset 0 moves 16 bytes.
                var _p_data = (double*)(sourceColumn.PtrRead + _range.StartPosition * sizeof(double) - startOffset * sizeof(double));
                ac = Accumulate(ac, _p_data, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(ac));

            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }
        /// <summary>
        /// Double-element sliced pass for one group of _bufLen rows.
        /// </summary>
        void AccumulateDoublesChunked(double[] temp, decimal[] buff)
        {
            decimal ac;
            InitAccumulator(out ac);

            long pos = 0;
            while (pos < _bufLen && !_cancelled)
            {
                int readlen = (int)Math.Min(_bufLen - pos, 100000L);
                sourceColumn.ReadArray(_filterOids, baseOffset + pos - startOffset, temp, readlen);
                ac = Accumulate(ac, temp, 0, readlen);
                pos += readlen;
            }

            buff[_buffPos] = ResultAccumulator(ac);
            baseOffset = positionBuffer[_buffPos];
            _buffPos++;
        }
        /// <summary>
        /// Double-element batch pass over groups through endOp.
        /// </summary>
        void AccumulateDoublesByGroup(double[] temp, int oi, decimal[] buff)
        {
            int endOp = FindEndIndex(oi);
            int len = (int)(positionBuffer[endOp] - baseOffset);
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, temp, len);

            long start = 0;
            while (_buffPos <= endOp && !_cancelled)
            {
                _bufLen = positionBuffer[_buffPos] - baseOffset;
                _aggCount = 0;

                decimal ac;
                InitAccumulator(out ac);

                ac = Accumulate(ac, temp, (int)start, (int)_bufLen);
                start += _bufLen;
                buff[_buffPos] = ResultAccumulator(ac);

                baseOffset = positionBuffer[_buffPos];
                _buffPos++;
            }
        }

        /// <summary>
        /// Group-by-positions pass for 4-byte float elements producing decimal results.
        /// </summary>
        unsafe void AccumulateFloatsByPositions(ColumnImpl oids, float[] temp, decimal[] buff)
        {
            bool isFilterOids = _filterOids != null;
            long* _p_oids = isFilterOids ? (long*)_filterOids.PtrRead : null;
            long* _p_oidsIter = (long*)oids.PtrRead;
            long* p_end = _p_oidsIter + resultRange.EndPosition + 1;
            decimal* _p_buffCopy = (decimal*)_resultColumn.PtrRead;
            decimal ac;
            float* _p_data = (float*)sourceColumn.PtrRead;
            long item;

            for (long* p = _p_oidsIter + resultRange.StartPosition; p < p_end && !_cancelled; p++)
            {
                item = *p;

                _bufLen = item - baseOffset;
                _aggCount = 0;

                InitAccumulator(out ac);

                if (isFilterOids)
                {
                    for (int j = 0; j < _bufLen && !_cancelled; j++)
                        ac = Accumulate(ac, _p_data + _p_oids[baseOffset + j], 1);
                }
                else
                {
                    ac = Accumulate(ac, _p_data + baseOffset - startOffset, _bufLen);
                }

                *_p_buffCopy++ = ResultAccumulator(ac);
                baseOffset = item;
            }

            // The count is set after the loop, so readers see only the final number of groups.
            _resultColumn.Count = resultRange.Length;
        }
        /// <summary>
        /// Float overloads return ac unchanged unless overridden.
        /// </summary>
        internal virtual decimal Accumulate(decimal ac, float[] data, int start, int len) { return ac; }
        internal virtual unsafe decimal Accumulate(decimal ac, float* data, long len) { return ac; }

        /// <summary>
        /// Single-total pass for float elements with a decimal accumulator.
        /// </summary>
        unsafe void AccumulateFloatsDirect(float[] temp, decimal[] buff)
        {
            decimal ac;
            InitAccumulator(out ac);

            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            _bufLen = sourceColumn.Count;
            _aggCount = 0;

            if (_filterOids != null)
            {
                var _p_oids = (long*)_filterOids.PtrRead;
                var _p_data = (float*)sourceColumn.PtrRead;
                for (long oi = 0; oi < _filterOids.Count && !_cancelled; oi++)
                {
                    ac = Accumulate(ac, _p_data + _p_oids[oi], 1);
                }
            }
            else
            {
                // sizeof(float) is 4, so the byte offset is four times the element distance.
                var _p_data = (float*)(sourceColumn.PtrRead + _range.StartPosition * sizeof(float) - startOffset * sizeof(float));
                ac = Accumulate(ac, _p_data, _range.Length);
            }

            // Slot 0 of the result column receives the total, or the null value when
            // ResultAccumulator's condition holds.
            _resultColumn.Write(0, ResultAccumulator(ac));

            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }
        #endregion operations
    }
}
