/*
 * Computes one double result per group, or one for a whole range, from sbyte, byte, short, int,
 * long, char, float, double or decimal source values. Group boundaries come as running end
 * offsets, either in positionBuffer or as 8-byte values in a ColumnImpl. baseOffset holds the
 * start of the next group, and each method moves it to the end of every group it finishes, so
 * groups must be processed strictly in order. Every group runs InitAccumulator, then one or more
 * Accumulate calls, then ResultAccumulator. Accumulate and InitAccumulator are virtual, and their
 * overrides decide what is actually computed.
 */
using System;

namespace C1.DataEngine
{
    internal partial class GroupAggregator : BaseGroupOperation
    {
        /// <summary>
        /// Aggregates every pending group from _currentGroupByWrittenPos up to the group index that
        /// FindEndIndex returns for s. It reads the source values for all of those groups with a
        /// single ReadArray call, then walks d group by group.
        /// </summary>
        private void AccumulateInt64Groups(long[] d, int s, double[] r)
        {
            // n is the index of the last group handled in this call, and the loop below runs up to
            // and including it.
            int n = FindEndIndex(s);
            // positionBuffer holds running end offsets, so this difference is the row count of
            // every group from baseOffset through group n. Example: baseOffset 0 and
            // positionBuffer [3, 5, 9] with n = 2 give m = 9. The cast requires that span to fit
            // in an int.
            int m = (int)(positionBuffer[n] - baseOffset);
            // Reads m values, starting at the current group's offset relative to startOffset, into
            // d. d must therefore hold at least m values. When _filterOids is set it is passed
            // through and goes to ReadArray unchanged.
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, d, m);
            // di is the read position inside d. It advances by each group's length, so groups sit
            // back to back in the array.
            long di = 0;
            // Cancellation is checked only between groups. A group that has already started is
            // finished before the loop stops.
            while (_currentGroupByWrittenPos <= n && !_cancelled)
            {
                // A group's length is its end offset minus the previous end. In the [3, 5, 9]
                // example the groups are 3, 2 and 4 rows long, and di takes the values 0, 3 and 5.
                _currentGroupByLength = positionBuffer[_currentGroupByWrittenPos] - baseOffset;
                // The valid-items counter is reset for every group because ResultAccumulator
                // compares it with this group's length.
                _currentGroupByValidItemsCount = 0;
                double a;
                InitAccumulator(out a);
                // The int casts assume that both the group length and the position inside d fit in
                // an int.
                a = Accumulate(a, d, (int)di, (int)_currentGroupByLength);
                di += _currentGroupByLength;
                // Results are indexed by group number, so r must have an entry for every group up
                // to n.
                r[_currentGroupByWrittenPos] = ResultAccumulator(a);
                // Moves baseOffset to this group's end, which is where the next group starts. The
                // length calculation above depends on this.
                baseOffset = positionBuffer[_currentGroupByWrittenPos];
                _currentGroupByWrittenPos++;
            }
        }

        /// <summary>
        /// Pointer version of the group loop. It walks the 8-byte group end offsets stored in s
        /// between resultRange.StartPosition and resultRange.EndPosition, and writes one double per
        /// group into _resultColumn starting at its first slot. The d and r arguments are not read.
        /// </summary>
        private unsafe void AccumulateInt32ColumnGroups(ColumnImpl s, int[] d, double[] r)
        {
            // With a filter, _filterOids is an array of 8-byte row ids. Each value is then fetched
            // one at a time through its id instead of as one contiguous block.
            var fod = _filterOids != null;

            // e points one entry past EndPosition, so the end position is included. Example:
            // StartPosition 2 and EndPosition 4 walk the entries at byte offsets 16, 24 and 32,
            // which is three groups.
            var e = s.PtrRead + (resultRange.EndPosition << 3) + 8l;
            // Results are written from the first slot, so result slot 0 belongs to group
            // resultRange.StartPosition and not to group 0.
            var rpt = (double*)_resultColumn.PtrRead;
            double a;

            // Each step moves 8 bytes, the size of one stored long end offset.
            for (var ss = s.PtrRead + (resultRange.StartPosition << 3); ss < e && !_cancelled; ss += 8)
            {
                // The group length is the stored end offset minus the end of the previous group,
                // which baseOffset holds.
                _currentGroupByLength = *((long*)ss) - baseOffset;
                _currentGroupByValidItemsCount = 0;
                InitAccumulator(out a);

                // In the filtered path, entry baseOffset + j of the filter list gives a row id.
                // Shifting that id left by 2 turns it into a byte offset of 4 bytes per int, and
                // Accumulate then reads one value at that address.
                if (fod)
                {
                    for (var j = 0; j < _currentGroupByLength && !_cancelled; j++)
                    {
                        a = Accumulate(a, (int*)(sourceColumn.PtrRead + ((*((long*)_filterOids.PtrRead + baseOffset + j)) << 2)), 1);
                    }
                }
                else
                {
                    // Unfiltered groups are contiguous. Their first value lies (baseOffset −
                    // startOffset) × 4 bytes into the source, and the whole group goes to
                    // Accumulate in one call.
                    a = Accumulate(a, (int*)(sourceColumn.PtrRead + (baseOffset << 2) - (startOffset << 2)), _currentGroupByLength);
                }

                *rpt++ = ResultAccumulator(a);
                // Reads the same end offset again so that the next group starts where this one
                // ended.
                baseOffset = *((long*)ss);
            }
            // The count is set to the full range length, one result per group entry visited.
            _resultColumn.Count = resultRange.Length;
        }
        /// <summary>
        /// The base version returns the accumulator unchanged, so a subclass must override it for
        /// an actual aggregate. The array overload takes values[startAt] through values[startAt +
        /// length − 1].
        /// </summary>
        internal virtual double Accumulate(double accumulator, int[] values, int startAt, int length) => accumulator;
        /// <summary>
        /// Pointer overload for count consecutive ints starting at ptr. The filtered loops call it
        /// with count 1 for each row.
        /// </summary>
        internal virtual unsafe double Accumulate(double accumulator, int* ptr, long count) => accumulator;

        /// <summary>
        /// Produces one aggregate over the whole _range, or over every row listed in _filterOids,
        /// and writes it to slot 0 of _resultColumn. The v and r arguments are not read.
        /// </summary>
        private unsafe void AccumulateInt32Range(int[] v, double[] r)
        {
            double a;
            InitAccumulator(out a);
            // Pointer access to both columns is enclosed in BeginWrite/BeginRead and
            // EndRead/EndWrite, released in reverse order at the end.
            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            // The group length is set to the whole source count, so ResultAccumulator compares the
            // valid-items counter against every row in the column.
            _currentGroupByLength = sourceColumn.Count;
            _currentGroupByValidItemsCount = 0;
            var fod = _filterOids != null;
            var ps = (fod) ? _filterOids.Count : _range.EndPosition;
            // Without a filter, the range is read as one contiguous block starting at
            // (_range.StartPosition − startOffset) × 4 bytes.
            if (fod == false)
            {
                a = Accumulate(a, (int*)(sourceColumn.PtrRead + (_range.StartPosition << 2) - (startOffset << 2)), _range.Length);
            }
            else
            {
                // fop and s are typed pointers, so adding a row id to s steps in whole ints and
                // needs no manual shift.
                long* fop = (long*)_filterOids.PtrRead;
                int* s = (int*)sourceColumn.PtrRead;

                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                {
                    // Each filtered row id is accumulated one value at a time. Cancellation is
                    // checked before each id.
                    a = Accumulate(a, (s + *(fop + i)), 1);
                }
            }

            // There is only one result, so it always goes to index 0.
            _resultColumn.Write(0, ResultAccumulator(a));
            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Aggregates only the current group, whose length the caller has already placed in
        /// _currentGroupByLength. It reads and accumulates the values in blocks of at most 100000
        /// so that the array does not need to hold the whole group. This method does not reset
        /// _currentGroupByValidItemsCount.
        /// </summary>
        private void AccumulateInt32Chunks(int[] sourceArray, double[] groupsDoubleDouble)
        {
            double accumulator;
            InitAccumulator(out accumulator);
            // i counts the rows of the group consumed so far. The accumulator carries over from
            // block to block, so the final value covers the whole group.
            long i = 0;

            while (i < _currentGroupByLength && !_cancelled)
            {
                // The block size is the smaller of the remaining rows and 100000. Example: a group
                // of 250000 rows is read as 100000, 100000 and 50000, and i ends at 250000.
                var m = (int)Math.Min(_currentGroupByLength - i, 100000L);
                // Each block starts i rows past the group start, measured relative to startOffset.
                // The filter list is passed to ReadArray as it is.
                sourceColumn.ReadArray(
                    _filterOids,
                    baseOffset + i - startOffset,
                    sourceArray,
                    m);
              // Always accumulates from index 0, because each ReadArray call fills sourceArray
              // from its start.
              accumulator = Accumulate(accumulator, sourceArray, 0, m);
                i += m;
            }
            // If the loop was cancelled, the partial accumulator is still written for this group.
            groupsDoubleDouble[_currentGroupByWrittenPos] = ResultAccumulator(accumulator);
            // Advances to the end of the group and to the next result slot, as the batched group
            // method does.
            baseOffset = positionBuffer[_currentGroupByWrittenPos];
            _currentGroupByWrittenPos++;
        }

        /// <summary>
        /// Int version of the batched group loop. One ReadArray call covers every group through
        /// index n, and d is split by running group lengths.
        /// </summary>
        private void AccumulateInt32Groups(int[] d, int s, double[] r)
        {
            // FindEndIndex decides how many groups this call handles, and the group loop processes
            // all of them.
            int n = FindEndIndex(s);
            // The combined row count of the pending groups, from baseOffset through group n. It
            // must fit both in an int and in d.
            int m = (int)(positionBuffer[n] - baseOffset);
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, d, m);
            long di = 0;
            // Stops after group n or as soon as cancellation is seen. In either case
            // _currentGroupByWrittenPos shows how far processing got.
            while (_currentGroupByWrittenPos <= n && !_cancelled)
            {
                _currentGroupByLength = positionBuffer[_currentGroupByWrittenPos] - baseOffset;
                _currentGroupByValidItemsCount = 0;
                double a;
                InitAccumulator(out a);
                // Group boundaries within d come from di. Example: ends [4, 10] from baseOffset 0
                // give slices d[0..3] and d[4..9].
                a = Accumulate(a, d, (int)di, (int)_currentGroupByLength);
                di += _currentGroupByLength;
                r[_currentGroupByWrittenPos] = ResultAccumulator(a);
                baseOffset = positionBuffer[_currentGroupByWrittenPos];
                _currentGroupByWrittenPos++;
            }
        }

        /// <summary>
        /// Short version of the pointer group loop over the 8-byte end offsets in s. Results go to
        /// _resultColumn from its first slot.
        /// </summary>
        private unsafe void AccumulateInt16ColumnGroups(ColumnImpl s, short[] d, double[] r)
        {
            var fod = _filterOids != null;

            // e is one 8-byte entry past EndPosition, so the last group in the range is processed
            // too.
            var e = s.PtrRead + (resultRange.EndPosition << 3) + 8l;
            var rpt = (double*)_resultColumn.PtrRead;
            double a;

            for (var ss = s.PtrRead + (resultRange.StartPosition << 3); ss < e && !_cancelled; ss += 8)
            {
                _currentGroupByLength = *((long*)ss) - baseOffset;
                _currentGroupByValidItemsCount = 0;
                InitAccumulator(out a);

                if (fod)
                {
                    for (var j = 0; j < _currentGroupByLength && !_cancelled; j++)
                    {
                        // Row ids from the filter list are shifted by 1, giving a byte offset of 2
                        // bytes per short.
                        a = Accumulate(a, (short*)(sourceColumn.PtrRead + ((*((long*)_filterOids.PtrRead + baseOffset + j)) << 1)), 1);
                    }
                }
                else
                {
                    // The contiguous block starts (baseOffset − startOffset) × 2 bytes into the
                    // source.
                    a = Accumulate(a, (short*)(sourceColumn.PtrRead + (baseOffset << 1) - (startOffset << 1)), _currentGroupByLength);
                }

                *rpt++ = ResultAccumulator(a);
                baseOffset = *((long*)ss);
            }
            // One result for each end-offset entry in resultRange.
            _resultColumn.Count = resultRange.Length;
        }
        /// <summary>
        /// Base versions for short values. They leave the accumulator unchanged until a subclass
        /// overrides them.
        /// </summary>
        internal virtual double Accumulate(double accumulator, short[] values, int startAt, int length) => accumulator;
        internal virtual unsafe double Accumulate(double accumulator, short* ptr, long count) => accumulator;

        /// <summary>
        /// Single short aggregate over _range, or over the listed rows, written to slot 0.
        /// </summary>
        private unsafe void AccumulateInt16Range(short[] v, double[] r)
        {
            double a;
            InitAccumulator(out a);
            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            _currentGroupByLength = sourceColumn.Count;
            _currentGroupByValidItemsCount = 0;
            var fod = _filterOids != null;
            var ps = (fod) ? _filterOids.Count : _range.EndPosition;
            if (fod == false)
            {
                // Unfiltered start address: (_range.StartPosition − startOffset) × 2 bytes.
                a = Accumulate(a, (short*)(sourceColumn.PtrRead + (_range.StartPosition << 1) - (startOffset << 1)), _range.Length);
            }
            else
            {
                long* fop = (long*)_filterOids.PtrRead;
                short* s = (short*)sourceColumn.PtrRead;

                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                {
                    // Typed short pointer arithmetic, so each row id selects the short at that
                    // index.
                    a = Accumulate(a, (s + *(fop + i)), 1);
                }
            }
            _resultColumn.Write(0, ResultAccumulator(a));
            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Short version of the chunked single-group loop, at most 100000 values per ReadArray
        /// call.
        /// </summary>
        private void AccumulateInt16Chunks(short[] sourceArray, double[] groupsDoubleDouble)
        {
            double accumulator;
            InitAccumulator(out accumulator);
            long i = 0;

            while (i < _currentGroupByLength && !_cancelled)
            {
                // The final block can be smaller. For example, 120000 rows are read as 100000 and
                // then 20000.
                var m = (int)Math.Min(_currentGroupByLength - i, 100000L);
                sourceColumn.ReadArray(
                    _filterOids,
                    baseOffset + i - startOffset,
                    sourceArray,
                    m);
              accumulator = Accumulate(accumulator, sourceArray, 0, m);
                i += m;
            }
            groupsDoubleDouble[_currentGroupByWrittenPos] = ResultAccumulator(accumulator);
            baseOffset = positionBuffer[_currentGroupByWrittenPos];
            _currentGroupByWrittenPos++;
        }
        /// <summary>
        /// Short version of the batched group loop. It reads all groups through index n into d at
        /// once.
        /// </summary>
        private void AccumulateInt16Groups(short[] d, int s, double[] r)
        {
            int n = FindEndIndex(s);
            // Difference between running end offsets, so it counts the rows of every pending group
            // together.
            int m = (int)(positionBuffer[n] - baseOffset);
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, d, m);
            long di = 0;
            while (_currentGroupByWrittenPos <= n && !_cancelled)
            {
                _currentGroupByLength = positionBuffer[_currentGroupByWrittenPos] - baseOffset;
                _currentGroupByValidItemsCount = 0;
                double a;
                InitAccumulator(out a);
                a = Accumulate(a, d, (int)di, (int)_currentGroupByLength);
                di += _currentGroupByLength;
                r[_currentGroupByWrittenPos] = ResultAccumulator(a);
                baseOffset = positionBuffer[_currentGroupByWrittenPos];
                _currentGroupByWrittenPos++;
            }
        }

        /// <summary>
        /// Signed byte version of the pointer group loop. Elements are one byte wide, so the
        /// offsets need no shift.
        /// </summary>
        private unsafe void AccumulateSByteColumnGroups(ColumnImpl s, SByte[] d, double[] r)
        {
            var fod = _filterOids != null;

            var e = s.PtrRead + (resultRange.EndPosition << 3) + 8l;
            var rpt = (double*)_resultColumn.PtrRead;
            double a;

            for (var ss = s.PtrRead + (resultRange.StartPosition << 3); ss < e && !_cancelled; ss += 8)
            {
                _currentGroupByLength = *((long*)ss) - baseOffset;
                _currentGroupByValidItemsCount = 0;
                InitAccumulator(out a);

                if (fod)
                {
                    for (var j = 0; j < _currentGroupByLength && !_cancelled; j++)
                    {
                        // A row id from the filter list is already a byte offset here, because
                        // each value is a single byte.
                        a = Accumulate(a, (SByte*)(sourceColumn.PtrRead + ((*((long*)_filterOids.PtrRead + baseOffset + j)))), 1);
                    }
                }
                else
                {
                    // Contiguous groups start baseOffset − startOffset bytes into the source.
                    a = Accumulate(a, (SByte*)(sourceColumn.PtrRead + baseOffset - startOffset), _currentGroupByLength);
                }

                *rpt++ = ResultAccumulator(a);
                baseOffset = *((long*)ss);
            }
            _resultColumn.Count = resultRange.Length;
        }
        /// <summary>
        /// Base versions for sbyte values. They return the accumulator unchanged.
        /// </summary>
        internal virtual double Accumulate(double accumulator, SByte[] values, int startAt, int length) => accumulator;
        internal virtual unsafe double Accumulate(double accumulator, SByte* ptr, long count) => accumulator;

        /// <summary>
        /// Single sbyte aggregate over _range or the filtered rows, written to slot 0.
        /// </summary>
        private unsafe void AccumulateSByteRange(SByte[] v, double[] r)
        {
            double a;
            InitAccumulator(out a);
            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            _currentGroupByLength = sourceColumn.Count;
            _currentGroupByValidItemsCount = 0;
            var fod = _filterOids != null;
            var ps = (fod) ? _filterOids.Count : _range.EndPosition;
            if (fod == false)
            {
                // For one-byte elements the element index and the byte offset are the same, so the
                // offset is not shifted.
                a = Accumulate(a, (SByte*)(sourceColumn.PtrRead + _range.StartPosition - startOffset), _range.Length);
            }
            else
            {
                long* fop = (long*)_filterOids.PtrRead;
                SByte* s = (SByte*)sourceColumn.PtrRead;

                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                {
                    a = Accumulate(a, (s + *(fop + i)), 1);
                }
            }

            _resultColumn.Write(0, ResultAccumulator(a));
            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Sbyte version of the chunked loop over the current group, at most 100000 values per
        /// read.
        /// </summary>
        private void AccumulateSByteChunks(SByte[] sourceArray, double[] groupsDoubleDouble)
        {
            double accumulator;
            InitAccumulator(out accumulator);
            long i = 0;

            while (i < _currentGroupByLength && !_cancelled)
            {
                var m = (int)Math.Min(_currentGroupByLength - i, 100000L);
                sourceColumn.ReadArray(
                    _filterOids,
                    baseOffset + i - startOffset,
                    sourceArray,
                    m);
              accumulator = Accumulate(accumulator, sourceArray, 0, m);
                i += m;
            }
            groupsDoubleDouble[_currentGroupByWrittenPos] = ResultAccumulator(accumulator);
            baseOffset = positionBuffer[_currentGroupByWrittenPos];
            _currentGroupByWrittenPos++;
        }
        /// <summary>
        /// Sbyte version of the batched group loop, which reads every pending group through index n
        /// in one call.
        /// </summary>
        private void AccumulateSByteGroups(SByte[] d, int s, double[] r)
        {
            int n = FindEndIndex(s);
            int m = (int)(positionBuffer[n] - baseOffset);
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, d, m);
            long di = 0;
            while (_currentGroupByWrittenPos <= n && !_cancelled)
            {
                _currentGroupByLength = positionBuffer[_currentGroupByWrittenPos] - baseOffset;
                _currentGroupByValidItemsCount = 0;
                double a;
                InitAccumulator(out a);
                a = Accumulate(a, d, (int)di, (int)_currentGroupByLength);
                di += _currentGroupByLength;
                r[_currentGroupByWrittenPos] = ResultAccumulator(a);
                baseOffset = positionBuffer[_currentGroupByWrittenPos];
                _currentGroupByWrittenPos++;
            }
        }

        /// <summary>
        /// Byte version of the pointer group loop over 8-byte end offsets. The one-byte values need
        /// no offset shifts.
        /// </summary>
        private unsafe void AccumulateByteColumnGroups(ColumnImpl s, byte[] d, double[] r)
        {
            var fod = _filterOids != null;

            var e = s.PtrRead + (resultRange.EndPosition << 3) + 8l;
            var rpt = (double*)_resultColumn.PtrRead;
            double a;

            for (var ss = s.PtrRead + (resultRange.StartPosition << 3); ss < e && !_cancelled; ss += 8)
            {
                _currentGroupByLength = *((long*)ss) - baseOffset;
                _currentGroupByValidItemsCount = 0;
                InitAccumulator(out a);

                if (fod)
                {
                    for (var j = 0; j < _currentGroupByLength && !_cancelled; j++)
                    {
                        // The filtered row id is added directly as a byte offset.
                        a = Accumulate(a, (byte*)(sourceColumn.PtrRead + ((*((long*)_filterOids.PtrRead + baseOffset + j)))), 1);
                    }
                }
                else
                {
                    a = Accumulate(a, (byte*)(sourceColumn.PtrRead + baseOffset - startOffset), _currentGroupByLength);
                }

                *rpt++ = ResultAccumulator(a);
                baseOffset = *((long*)ss);
            }
            _resultColumn.Count = resultRange.Length;
        }
        /// <summary>
        /// Base versions for byte values. The aggregate stays at its initial value unless these are
        /// overridden.
        /// </summary>
        internal virtual double Accumulate(double accumulator, byte[] values, int startAt, int length) => accumulator;
        internal virtual unsafe double Accumulate(double accumulator, byte* ptr, long count) => accumulator;

        /// <summary>
        /// Single byte aggregate over _range or the filtered rows, written to slot 0.
        /// </summary>
        private unsafe void AccumulateByteRange(byte[] v, double[] r)
        {
            double a;
            InitAccumulator(out a);
            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            _currentGroupByLength = sourceColumn.Count;
            _currentGroupByValidItemsCount = 0;
            var fod = _filterOids != null;
            var ps = (fod) ? _filterOids.Count : _range.EndPosition;
            if (fod == false)
            {
                // The contiguous start is _range.StartPosition − startOffset bytes in.
                a = Accumulate(a, (byte*)(sourceColumn.PtrRead + _range.StartPosition - startOffset), _range.Length);
            }
            else
            {
                long* fop = (long*)_filterOids.PtrRead;
                byte* s = (byte*)sourceColumn.PtrRead;

                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                {
                    // Adds each row id to a byte pointer and accumulates one value per id.
                    a = Accumulate(a, (s + (*(fop + i))), 1);
                }
            }

            _resultColumn.Write(0, ResultAccumulator(a));
            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Byte version of the chunked single-group loop.
        /// </summary>
        private void AccumulateByteChunks(byte[] sourceArray, double[] groupsDoubleDouble)
        {
            double accumulator;
            InitAccumulator(out accumulator);
            long i = 0;

            while (i < _currentGroupByLength && !_cancelled)
            {
                var m = (int)Math.Min(_currentGroupByLength - i, 100000L);
                sourceColumn.ReadArray(
                    _filterOids,
                    baseOffset + i - startOffset,
                    sourceArray,
                    m);
              accumulator = Accumulate(accumulator, sourceArray, 0, m);
                i += m;
            }
            groupsDoubleDouble[_currentGroupByWrittenPos] = ResultAccumulator(accumulator);
            baseOffset = positionBuffer[_currentGroupByWrittenPos];
            _currentGroupByWrittenPos++;
        }
        /// <summary>
        /// Byte version of the batched group loop. The span through group n must fit in an int and
        /// in d.
        /// </summary>
        private void AccumulateByteGroups(byte[] d, int s, double[] r)
        {
            int n = FindEndIndex(s);
            int m = (int)(positionBuffer[n] - baseOffset);
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, d, m);
            long di = 0;
            while (_currentGroupByWrittenPos <= n && !_cancelled)
            {
                _currentGroupByLength = positionBuffer[_currentGroupByWrittenPos] - baseOffset;
                _currentGroupByValidItemsCount = 0;
                double a;
                InitAccumulator(out a);
                a = Accumulate(a, d, (int)di, (int)_currentGroupByLength);
                di += _currentGroupByLength;
                r[_currentGroupByWrittenPos] = ResultAccumulator(a);
                baseOffset = positionBuffer[_currentGroupByWrittenPos];
                _currentGroupByWrittenPos++;
            }
        }

        /// <summary>
        /// Char version of the pointer group loop. Values are 2 bytes wide, so offsets shift by 1.
        /// </summary>
        private unsafe void AccumulateCharColumnGroups(ColumnImpl s, Char[] d, double[] r)
        {
            var fod = _filterOids != null;

            var e = s.PtrRead + (resultRange.EndPosition << 3) + 8l;
            var rpt = (double*)_resultColumn.PtrRead;
            double a;

            for (var ss = s.PtrRead + (resultRange.StartPosition << 3); ss < e && !_cancelled; ss += 8)
            {
                _currentGroupByLength = *((long*)ss) - baseOffset;
                _currentGroupByValidItemsCount = 0;
                InitAccumulator(out a);

                if (fod)
                {
                    for (var j = 0; j < _currentGroupByLength && !_cancelled; j++)
                    {
                        // The row id is shifted by 1 to give the 2-byte offset of a char.
                        a = Accumulate(a, (Char*)(sourceColumn.PtrRead + ((*((long*)_filterOids.PtrRead + baseOffset + j)) << 1)), 1);
                    }
                }
                else
                {
                    a = Accumulate(a, (Char*)(sourceColumn.PtrRead + (baseOffset << 1) - (startOffset << 1)), _currentGroupByLength);
                }

                *rpt++ = ResultAccumulator(a);
                baseOffset = *((long*)ss);
            }
            _resultColumn.Count = resultRange.Length;
        }
        /// <summary>
        /// Base versions for char values. They return the accumulator unchanged.
        /// </summary>
        internal virtual double Accumulate(double accumulator, Char[] values, int startAt, int length) => accumulator;
        internal virtual unsafe double Accumulate(double accumulator, Char* ptr, long count) => accumulator;

        /// <summary>
        /// Single char aggregate over _range or the filtered rows, written to slot 0.
        /// </summary>
        private unsafe void AccumulateCharRange(Char[] v, double[] r)
        {
            double a;
            InitAccumulator(out a);
            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            _currentGroupByLength = sourceColumn.Count;
            _currentGroupByValidItemsCount = 0;
            var fod = _filterOids != null;
            var ps = (fod) ? _filterOids.Count : _range.EndPosition;
            if (fod == false)
            {
                // The unfiltered start is (_range.StartPosition − startOffset) × 2 bytes.
                a = Accumulate(a, (Char*)(sourceColumn.PtrRead + (_range.StartPosition << 1) - (startOffset << 1)), _range.Length);
            }
            else
            {
                long* fop = (long*)_filterOids.PtrRead;
                Char* s = (Char*)sourceColumn.PtrRead;

                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                {
                    a = Accumulate(a, (s + *(fop + i)), 1);
                }
            }

            _resultColumn.Write(0, ResultAccumulator(a));
            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Char version of the chunked single-group loop, 100000 values per block at most.
        /// </summary>
        private void AccumulateCharChunks(Char[] sourceArray, double[] groupsDoubleDouble)
        {
            double accumulator;
            InitAccumulator(out accumulator);
            long i = 0;

            while (i < _currentGroupByLength && !_cancelled)
            {
                var m = (int)Math.Min(_currentGroupByLength - i, 100000L);
                sourceColumn.ReadArray(
                    _filterOids,
                    baseOffset + i - startOffset,
                    sourceArray,
                    m);
              accumulator = Accumulate(accumulator, sourceArray, 0, m);
                i += m;
            }
            groupsDoubleDouble[_currentGroupByWrittenPos] = ResultAccumulator(accumulator);
            baseOffset = positionBuffer[_currentGroupByWrittenPos];
            _currentGroupByWrittenPos++;
        }

        /// <summary>
        /// Char version of the batched group loop, one ReadArray call for all groups through n.
        /// </summary>
        private void AccumulateCharGroups(Char[] d, int s, double[] r)
        {
            int n = FindEndIndex(s);
            int m = (int)(positionBuffer[n] - baseOffset);
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, d, m);
            long di = 0;
            while (_currentGroupByWrittenPos <= n && !_cancelled)
            {
                _currentGroupByLength = positionBuffer[_currentGroupByWrittenPos] - baseOffset;
                _currentGroupByValidItemsCount = 0;
                double a;
                InitAccumulator(out a);
                a = Accumulate(a, d, (int)di, (int)_currentGroupByLength);
                di += _currentGroupByLength;
                r[_currentGroupByWrittenPos] = ResultAccumulator(a);
                baseOffset = positionBuffer[_currentGroupByWrittenPos];
                _currentGroupByWrittenPos++;
            }
        }

        /// <summary>
        /// Double version of the pointer group loop. Values are 8 bytes wide, so offsets shift by
        /// 3.
        /// </summary>
        private unsafe void AccumulateDoubleColumnGroups(ColumnImpl s, Double[] d, double[] r)
        {
            var fod = _filterOids != null;

            var e = s.PtrRead + (resultRange.EndPosition << 3) + 8l;
            var rpt = (double*)_resultColumn.PtrRead;
            double a;

            for (var ss = s.PtrRead + (resultRange.StartPosition << 3); ss < e && !_cancelled; ss += 8)
            {
                _currentGroupByLength = *((long*)ss) - baseOffset;
                _currentGroupByValidItemsCount = 0;
                InitAccumulator(out a);

                if (fod)
                {
                    for (var j = 0; j < _currentGroupByLength && !_cancelled; j++)
                    {
                        // The row id is shifted by 3 to give the 8-byte offset of a double.
                        a = Accumulate(a, (Double*)(sourceColumn.PtrRead + ((*((long*)_filterOids.PtrRead + baseOffset + j)) << 3)), 1);
                    }
                }
                else
                {
                    a = Accumulate(a, (Double*)(sourceColumn.PtrRead + (baseOffset << 3) - (startOffset << 3)), _currentGroupByLength);
                }

                *rpt++ = ResultAccumulator(a);
                baseOffset = *((long*)ss);
            }
            _resultColumn.Count = resultRange.Length;
        }
        /// <summary>
        /// Base versions for double values. They return the accumulator unchanged.
        /// </summary>
        internal virtual double Accumulate(double accumulator, Double[] values, int startAt, int length) => accumulator;
        internal virtual unsafe double Accumulate(double accumulator, Double* ptr, long count) => accumulator;

        /// <summary>
        /// Single double aggregate over _range or the filtered rows, written to slot 0.
        /// </summary>
        private unsafe void AccumulateDoubleRange(Double[] v, double[] r)
        {
            double a;
            InitAccumulator(out a);
            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            _currentGroupByLength = sourceColumn.Count;
            _currentGroupByValidItemsCount = 0;
            var fod = _filterOids != null;
            var ps = (fod) ? _filterOids.Count : _range.EndPosition;
            if (fod == false)
            {
                // The contiguous start is (_range.StartPosition − startOffset) × 8 bytes.
                a = Accumulate(a, (Double*)(sourceColumn.PtrRead + (_range.StartPosition << 3) - (startOffset << 3)), _range.Length);
            }
            else
            {
                long* fop = (long*)_filterOids.PtrRead;
                Double* s = (Double*)sourceColumn.PtrRead;

                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                {
                    a = Accumulate(a, (s + *(fop + i)), 1);
                }
            }

            _resultColumn.Write(0, ResultAccumulator(a));
            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Double version of the chunked single-group loop.
        /// </summary>
        private void AccumulateDoubleChunks(Double[] sourceArray, double[] groupsDoubleDouble)
        {
            double accumulator;
            InitAccumulator(out accumulator);
            long i = 0;

            while (i < _currentGroupByLength && !_cancelled)
            {
                var m = (int)Math.Min(_currentGroupByLength - i, 100000L);
                sourceColumn.ReadArray(
                    _filterOids,
                    baseOffset + i - startOffset,
                    sourceArray,
                    m);
              accumulator = Accumulate(accumulator, sourceArray, 0, m);
                i += m;
            }
            groupsDoubleDouble[_currentGroupByWrittenPos] = ResultAccumulator(accumulator);
            baseOffset = positionBuffer[_currentGroupByWrittenPos];
            _currentGroupByWrittenPos++;
        }

        /// <summary>
        /// Double version of the batched group loop.
        /// </summary>
        private void AccumulateDoubleGroups(Double[] d, int s, double[] r)
        {
            int n = FindEndIndex(s);
            int m = (int)(positionBuffer[n] - baseOffset);
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, d, m);
            long di = 0;
            while (_currentGroupByWrittenPos <= n && !_cancelled)
            {
                _currentGroupByLength = positionBuffer[_currentGroupByWrittenPos] - baseOffset;
                _currentGroupByValidItemsCount = 0;
                double a;
                InitAccumulator(out a);
                a = Accumulate(a, d, (int)di, (int)_currentGroupByLength);
                di += _currentGroupByLength;
                r[_currentGroupByWrittenPos] = ResultAccumulator(a);
                baseOffset = positionBuffer[_currentGroupByWrittenPos];
                _currentGroupByWrittenPos++;
            }
        }

        /// <summary>
        /// Float version of the pointer group loop. Values are 4 bytes wide, so offsets shift by 2.
        /// </summary>
        private unsafe void AccumulateSingleColumnGroups(ColumnImpl s, float[] d, double[] r)
        {
            var fod = _filterOids != null;

            var e = s.PtrRead + (resultRange.EndPosition << 3) + 8l;
            var rpt = (double*)_resultColumn.PtrRead;
            double a;

            for (var ss = s.PtrRead + (resultRange.StartPosition << 3); ss < e && !_cancelled; ss += 8)
            {
                _currentGroupByLength = *((long*)ss) - baseOffset;
                _currentGroupByValidItemsCount = 0;
                InitAccumulator(out a);

                if (fod)
                {
                    for (var j = 0; j < _currentGroupByLength && !_cancelled; j++)
                    {
                        // The row id is shifted by 2 to give the 4-byte offset of a float.
                        a = Accumulate(a, (float*)(sourceColumn.PtrRead + ((*((long*)_filterOids.PtrRead + baseOffset + j)) << 2)), 1);
                    }
                }
                else
                {
                    a = Accumulate(a, (float*)(sourceColumn.PtrRead + (baseOffset << 2) - (startOffset << 2)), _currentGroupByLength);
                }

                *rpt++ = ResultAccumulator(a);
                baseOffset = *((long*)ss);
            }
            _resultColumn.Count = resultRange.Length;
        }
        /// <summary>
        /// Base versions for float values. They return the accumulator unchanged.
        /// </summary>
        internal virtual double Accumulate(double accumulator, float[] values, int startAt, int length) => accumulator;
        internal virtual unsafe double Accumulate(double accumulator, float* ptr, long count) => accumulator;

        /// <summary>
        /// Single float aggregate over _range or the filtered rows, written to slot 0.
        /// </summary>
        private unsafe void AccumulateSingleRange(float[] v, double[] r)
        {
            double a;
            InitAccumulator(out a);
            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            _currentGroupByLength = sourceColumn.Count;
            _currentGroupByValidItemsCount = 0;
            var fod = _filterOids != null;
            var ps = (fod) ? _filterOids.Count : _range.EndPosition;
            if (fod == false)
            {
                // The contiguous start is (_range.StartPosition − startOffset) × 4 bytes.
                a = Accumulate(a, (float*)(sourceColumn.PtrRead + (_range.StartPosition << 2) - (startOffset << 2)), _range.Length);
            }
            else
            {
                long* fop = (long*)_filterOids.PtrRead;
                float* s = (float*)sourceColumn.PtrRead;

                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                {
                    a = Accumulate(a, (s + *(fop + i)), 1);
                }
            }
            _resultColumn.Write(0, ResultAccumulator(a));
            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Float version of the chunked single-group loop.
        /// </summary>
        private void AccumulateSingleChunks(float[] sourceArray, double[] groupsDoubleDouble)
        {
            double accumulator;
            InitAccumulator(out accumulator);
            long i = 0;

            while (i < _currentGroupByLength && !_cancelled)
            {
                var m = (int)Math.Min(_currentGroupByLength - i, 100000L);
                sourceColumn.ReadArray(
                    _filterOids,
                    baseOffset + i - startOffset,
                    sourceArray,
                    m);
              accumulator = Accumulate(accumulator, sourceArray, 0, m);
                i += m;
            }
            groupsDoubleDouble[_currentGroupByWrittenPos] = ResultAccumulator(accumulator);
            baseOffset = positionBuffer[_currentGroupByWrittenPos];
            _currentGroupByWrittenPos++;
        }
        /// <summary>
        /// Float version of the batched group loop.
        /// </summary>
        private void AccumulateSingleGroups(float[] d, int s, double[] r)
        {
            int n = FindEndIndex(s);
            int m = (int)(positionBuffer[n] - baseOffset);
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, d, m);
            long di = 0;
            while (_currentGroupByWrittenPos <= n && !_cancelled)
            {
                _currentGroupByLength = positionBuffer[_currentGroupByWrittenPos] - baseOffset;
                _currentGroupByValidItemsCount = 0;
                double a;
                InitAccumulator(out a);
                a = Accumulate(a, d, (int)di, (int)_currentGroupByLength);
                di += _currentGroupByLength;
                r[_currentGroupByWrittenPos] = ResultAccumulator(a);
                baseOffset = positionBuffer[_currentGroupByWrittenPos];
                _currentGroupByWrittenPos++;
            }
        }

        /// <summary>
        /// Decimal version of the pointer group loop. A decimal takes 16 bytes, so offsets shift by
        /// 4.
        /// </summary>
        private unsafe void AccumulateDecimalColumnGroups(ColumnImpl s, decimal[] d, double[] r)
        {
            var fod = _filterOids != null;

            var e = s.PtrRead + (resultRange.EndPosition << 3) + 8l;
            var rpt = (double*)_resultColumn.PtrRead;
            double a;

            for (var ss = s.PtrRead + (resultRange.StartPosition << 3); ss < e && !_cancelled; ss += 8)
            {
                _currentGroupByLength = *((long*)ss) - baseOffset;
                _currentGroupByValidItemsCount = 0;
                InitAccumulator(out a);

                if (fod)
                {
                    for (var j = 0; j < _currentGroupByLength && !_cancelled; j++)
                    {
                        // The row id is shifted by 4, so id 3 lands 48 bytes into the source.
                        a = Accumulate(a, (decimal*)(sourceColumn.PtrRead + ((*((long*)_filterOids.PtrRead + baseOffset + j)) << 4)), 1);
                    }
                }
                else
                {
                    // The contiguous start is (baseOffset − startOffset) × 16 bytes.
                    a = Accumulate(a, (decimal*)(sourceColumn.PtrRead + (baseOffset << 4) - (startOffset << 4)), _currentGroupByLength);
                }

                *rpt++ = ResultAccumulator(a);
                baseOffset = *((long*)ss);
            }
            _resultColumn.Count = resultRange.Length;
        }
        /// <summary>
        /// Base versions for decimal values. They return the double accumulator unchanged.
        /// </summary>
        internal virtual double Accumulate(double accumulator, decimal[] values, int startAt, int length) => accumulator;
        internal virtual unsafe double Accumulate(double accumulator, decimal* ptr, long count) => accumulator;

        /// <summary>
        /// Single decimal aggregate over _range or the filtered rows, written to slot 0 as a
        /// double.
        /// </summary>
        private unsafe void AccumulateDecimalRange(decimal[] v, double[] r)
        {
            double a;
            InitAccumulator(out a);
            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            _currentGroupByLength = sourceColumn.Count;
            _currentGroupByValidItemsCount = 0;
            var fod = _filterOids != null;
            var ps = (fod) ? _filterOids.Count : _range.EndPosition;
            if (fod == false)
            {
                // The contiguous start is (_range.StartPosition − startOffset) × 16 bytes.
                a = Accumulate(a, (decimal*)(sourceColumn.PtrRead + (_range.StartPosition << 4) - (startOffset << 4)), _range.Length);
            }
            else
            {
                long* fop = (long*)_filterOids.PtrRead;
                decimal* s = (decimal*)sourceColumn.PtrRead;

                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                {
                    a = Accumulate(a, (s + *(fop + i)), 1);
                }
            }
            _resultColumn.Write(0, ResultAccumulator(a));
            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Decimal version of the chunked single-group loop.
        /// </summary>
        private void AccumulateDecimalChunks(decimal[] sourceArray, double[] groupsDoubleDouble)
        {
            double accumulator;
            InitAccumulator(out accumulator);
            long i = 0;

            while (i < _currentGroupByLength && !_cancelled)
            {
                var m = (int)Math.Min(_currentGroupByLength - i, 100000L);
                sourceColumn.ReadArray(
                    _filterOids,
                    baseOffset + i - startOffset,
                    sourceArray,
                    m);
              accumulator = Accumulate(accumulator, sourceArray, 0, m);
                i += m;
            }
            groupsDoubleDouble[_currentGroupByWrittenPos] = ResultAccumulator(accumulator);
            baseOffset = positionBuffer[_currentGroupByWrittenPos];
            _currentGroupByWrittenPos++;
        }
        /// <summary>
        /// Decimal version of the batched group loop.
        /// </summary>
        private void AccumulateDecimalGroups(decimal[] d, int s, double[] r)
        {
            int n = FindEndIndex(s);
            int m = (int)(positionBuffer[n] - baseOffset);
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, d, m);
            long di = 0;
            while (_currentGroupByWrittenPos <= n && !_cancelled)
            {
                _currentGroupByLength = positionBuffer[_currentGroupByWrittenPos] - baseOffset;
                _currentGroupByValidItemsCount = 0;
                double a;
                InitAccumulator(out a);
                a = Accumulate(a, d, (int)di, (int)_currentGroupByLength);
                di += _currentGroupByLength;
                r[_currentGroupByWrittenPos] = ResultAccumulator(a);
                baseOffset = positionBuffer[_currentGroupByWrittenPos];
                _currentGroupByWrittenPos++;
            }
        }

        /// <summary>
        /// Every group and range starts from 0 unless a subclass supplies another starting value.
        /// </summary>
        internal virtual void InitAccumulator(out double r) => r = 0d;
        /// <summary>
        /// When nulls are allowed and the valid-items counter equals the group length, the column's
        /// null value replaces the accumulated result. With the base Accumulate the counter stays
        /// 0, so an empty group gives that null value while a non-empty group gives a.
        /// </summary>
        internal virtual double ResultAccumulator(double a) => (_allowNull && _currentGroupByValidItemsCount == _currentGroupByLength) ? _resultColumn.NullValue.h : a;
    }
}
