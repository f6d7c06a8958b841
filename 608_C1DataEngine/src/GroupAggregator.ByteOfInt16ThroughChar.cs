/*
 * Aggregates short, sbyte, byte and char source values into byte results, using the same four
 * routines for each type. Those routines are a pointer walk over a column of group end positions,
 * a single overall result, a chunked read of one large group and a batched read of several groups.
 * Each routine starts an accumulator with InitAccumulator, feeds rows to that type's virtual
 * Accumulate overload and stores the byte from ResultAccumulator. The fields baseOffset,
 * _currIndex and _groupLength are shared by all routines. Groups must therefore be handled in
 * position order, and each routine sets _groupLength before it accumulates.
 */
using System;

namespace C1.DataEngine
{
    // Aggregation Int16, SByte, Byte, Char
    internal partial class GroupAggregator : BaseGroupOperation
    {
        unsafe private void AggregateInt16Column(ColumnImpl aoid, short[] buffer, byte[] resultBuffer)
        {
            bool filtered = _filterOids != null;
            long* foids = filtered ? (long*)_filterOids.PtrRead : null;
            // Each group end is a long, so the byte offset is EndPosition * 8 plus one more entry,
            // which makes the end at EndPosition the last one read.
            long* poids = (long*)(aoid.PtrRead + resultRange.EndPosition * 8 + 8);
            byte* pResult = _resultColumn.PtrRead;
            byte resultAcc;
            short* pa = (short*)sourceColumn.PtrRead;
            // xp starts at the end entry for StartPosition, so baseOffset must already hold the
            // start of that first group when this method is called.
            long* xp = (long*)(aoid.PtrRead + resultRange.StartPosition * 8);

            // Ends 5 and 9 after a baseOffset of 2 give groups of 3 and 4 rows, and each group's
            // end becomes the next baseOffset.
            for (; xp < poids && !_cancelled; xp++)
            {
                // loop on each group 
                _groupLength = *xp - baseOffset;
                // _osCurrIndex restarts at 0 for every group; the char ResultAccumulator compares
                // it with _groupLength to decide on a null result.
                _osCurrIndex = 0;

                InitAccumulator(out resultAcc);
                if (filtered)
                {
                    for (int i = 0; i < _groupLength && !_cancelled; i++)
                    {
                        resultAcc = Accumulate(resultAcc, pa + foids[baseOffset + i], 1);
                    }
                }
                else
                {
                    // Unfiltered group rows are contiguous, so one call passes the pointer to the
                    // first row together with the row count.
                    resultAcc = Accumulate(resultAcc, pa + baseOffset - startOffset, _groupLength);
                }
                *pResult++ = ResultAccumulator(resultAcc);
                baseOffset = *xp;
            }
            // Count is set to the full range length because the result bytes were written through
            // pResult rather than through the column's own write calls.
            _resultColumn.Count = resultRange.Length;
        }

        /// <summary>
        /// In the array overload, c is the first index in b and d the number of values; this base
        /// returns a unchanged.
        /// </summary>
        internal virtual byte Accumulate(byte a, short[] b, int c, int d) { return a; }

        internal virtual unsafe byte Accumulate(byte a, short* b, long c) { return a; }

        unsafe private void AggregateInt16Array(short[] buffer, byte[] resultBuffer)
        {
            byte rs;
            InitAccumulator(out rs);
            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            // OverAll
            _groupLength = sourceColumn.Count;
            _osCurrIndex = 0;
            // With a filter, every entry of _filterOids is used as a source row index, and _range
            // plays no part.
            if (_filterOids != null)
            {
                long* foids = (long*)_filterOids.PtrRead;
                short* pc = (short*)sourceColumn.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                {
                    rs = Accumulate(rs, pc + foids[i], 1);
                }
            }
            else
                rs = Accumulate(rs, (short*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
            // The overall result goes to slot 0 before the column read and write are closed, in
            // the reverse order of opening.
            _resultColumn.Write(0, ResultAccumulator(rs));
            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }

        private void AggregateInt16InChunks(short[] buffer, byte[] resultBuffer)
        {
            byte cc;
            InitAccumulator(out cc);

            long rs = 0;
            while (rs < _groupLength && !_cancelled)
            {
                // Each pass reads min(remaining, 100000) values, so a group of 230000 rows takes
                // passes of 100000, 100000 and 30000, all into one accumulator.
                int read = (int)Math.Min(_groupLength - rs, 100000L);

                // The source position is baseOffset + rs, moved by startOffset, so each pass
                // continues where the previous one stopped; _filterOids is passed to ReadArray as
                // well.
                sourceColumn.ReadArray(_filterOids, baseOffset + rs - startOffset, buffer, read);

                cc = Accumulate(cc, buffer, 0, read);
                rs += read;
            }
            // The chunked result goes to resultBuffer at _currIndex, and baseOffset moves to that
            // group's end for the next call.
            resultBuffer[_currIndex] = ResultAccumulator(cc);
            baseOffset = positionBuffer[_currIndex];
            _currIndex++;
        }

        private void AggregateInt16Groups(short[] buffer, int segmentRowCount, byte[] resultBuffer)
        {
            // index is the last group handled in this call, as chosen by FindEndIndex from
            // segmentRowCount; groups _currIndex through index are processed.
            int index = FindEndIndex(segmentRowCount);
            // segment within oid count
            int size = (int)(positionBuffer[index] - baseOffset);

            // All rows from baseOffset to the end of group index are read at once. size is cast to
            // int, so this span must fit an int and the buffer.
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, size);

            long bufferIndex = 0;
            while (_currIndex <= index && !_cancelled)
            {
                _groupLength = positionBuffer[_currIndex] - baseOffset;
                _osCurrIndex = 0;
                byte cc;
                InitAccumulator(out cc);
                // Each group reads its own slice of the shared buffer, starting at bufferIndex and
                // running for _groupLength values.
                cc = Accumulate(cc, buffer, (int)bufferIndex, (int)_groupLength);
                bufferIndex += _groupLength;
                resultBuffer[_currIndex] = ResultAccumulator(cc);
                baseOffset = positionBuffer[_currIndex];
                _currIndex++;
            }
        }

        unsafe private void AggregateSByteColumn(ColumnImpl aoid, sbyte[] buffer, byte[] resultBuffer)
        {
            bool filtered = _filterOids != null;
            long* foids = filtered ? (long*)_filterOids.PtrRead : null;
            // poids is exclusive: pointing one entry past EndPosition keeps the entry at
            // EndPosition inside the walk.
            long* poids = (long*)(aoid.PtrRead + resultRange.EndPosition * 8 + 8);
            byte* pResult = _resultColumn.PtrRead;
            byte resultAcc;
            sbyte* pa = (sbyte*)sourceColumn.PtrRead;
            long* xp = (long*)(aoid.PtrRead + resultRange.StartPosition * 8);

            // The walk can stop early on _cancelled, while Count below is still set to the full
            // range length.
            for (; xp < poids && !_cancelled; xp++)
            {
                // loop on each group 
                _groupLength = *xp - baseOffset;
                _osCurrIndex = 0;

                InitAccumulator(out resultAcc);
                if (filtered)
                {
                    for (int i = 0; i < _groupLength && !_cancelled; i++)
                    {
                        // Each filtered row is fetched by its own index, foids[baseOffset + i],
                        // and accumulated with a count of 1.
                        resultAcc = Accumulate(resultAcc, pa + foids[baseOffset + i], 1);
                    }
                }
                else
                {
                    resultAcc = Accumulate(resultAcc, pa + baseOffset - startOffset, _groupLength);
                }
                *pResult++ = ResultAccumulator(resultAcc);
                // Advancing baseOffset only after the result is written makes this group's end the
                // next group's start.
                baseOffset = *xp;
            }
            _resultColumn.Count = resultRange.Length;
        }

        internal virtual byte Accumulate(byte a, sbyte[] b, int c, int d) { return a; }

        /// <summary>
        /// In the pointer overload, c counts the consecutive sbyte values at b; the base returns a
        /// unchanged.
        /// </summary>
        internal virtual unsafe byte Accumulate(byte a, sbyte* b, long c) { return a; }

        unsafe private void AggregateSByteArray(sbyte[] buffer, byte[] resultBuffer)
        {
            byte rs;
            InitAccumulator(out rs);
            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            // OverAll
            _groupLength = sourceColumn.Count;
            _osCurrIndex = 0;
            // A filter replaces the range: every row id in _filterOids is accumulated one at a
            // time, up to the filter's Count.
            if (_filterOids != null)
            {
                long* foids = (long*)_filterOids.PtrRead;
                sbyte* pc = (sbyte*)sourceColumn.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                {
                    rs = Accumulate(rs, pc + foids[i], 1);
                }
            }
            else
                rs = Accumulate(rs, (sbyte*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
            _resultColumn.Write(0, ResultAccumulator(rs));
            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }

        private void AggregateSByteInChunks(sbyte[] buffer, byte[] resultBuffer)
        {
            byte cc;
            InitAccumulator(out cc);

            long rs = 0;
            while (rs < _groupLength && !_cancelled)
            {
                // The 100000 limit bounds each read into buffer, and rs tracks how many rows of
                // the group are already done.
                int read = (int)Math.Min(_groupLength - rs, 100000L);

                sourceColumn.ReadArray(_filterOids, baseOffset + rs - startOffset, buffer, read);

                cc = Accumulate(cc, buffer, 0, read);
                rs += read;
            }
            // An empty group skips the read loop, so the stored byte comes from the freshly
            // initialized accumulator.
            resultBuffer[_currIndex] = ResultAccumulator(cc);
            baseOffset = positionBuffer[_currIndex];
            _currIndex++;
        }

        private void AggregateSByteGroups(sbyte[] buffer, int segmentRowCount, byte[] resultBuffer)
        {
            int index = FindEndIndex(segmentRowCount);
            // segment within oid count
            int size = (int)(positionBuffer[index] - baseOffset);

            // The batch spans from baseOffset to positionBuffer[index]: with baseOffset 0 and ends
            // 4, 4, 9 the read is 9 values and the groups take 4, 0 and 5.
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, size);

            long bufferIndex = 0;
            while (_currIndex <= index && !_cancelled)
            {
                _groupLength = positionBuffer[_currIndex] - baseOffset;
                _osCurrIndex = 0;
                byte cc;
                InitAccumulator(out cc);
                // Casting bufferIndex and _groupLength to int relies on the whole batch having
                // been sized to fit one buffer.
                cc = Accumulate(cc, buffer, (int)bufferIndex, (int)_groupLength);
                bufferIndex += _groupLength;
                resultBuffer[_currIndex] = ResultAccumulator(cc);
                baseOffset = positionBuffer[_currIndex];
                _currIndex++;
            }
        }

        unsafe private void AggregateByteColumn(ColumnImpl aoid, byte[] buffer, byte[] resultBuffer)
        {
            bool filtered = _filterOids != null;
            long* foids = filtered ? (long*)_filterOids.PtrRead : null;
            long* poids = (long*)(aoid.PtrRead + resultRange.EndPosition * 8 + 8);
            byte* pResult = _resultColumn.PtrRead;
            byte resultAcc;
            // For byte data the column pointer needs no cast, and each row is a single byte.
            byte* pa = sourceColumn.PtrRead;
            long* xp = (long*)(aoid.PtrRead + resultRange.StartPosition * 8);

            for (; xp < poids && !_cancelled; xp++)
            {
                // loop on each group 
                _groupLength = *xp - baseOffset;
                _osCurrIndex = 0;

                InitAccumulator(out resultAcc);
                if (filtered)
                {
                    for (int i = 0; i < _groupLength && !_cancelled; i++)
                    {
                        // Filtered rows are reached through the filter entry at the running
                        // position, one value per Accumulate call.
                        resultAcc = Accumulate(resultAcc, pa + foids[baseOffset + i], 1);
                    }
                }
                else
                {
                    // baseOffset minus startOffset gives the first row of the group relative to
                    // the column pointer.
                    resultAcc = Accumulate(resultAcc, pa + baseOffset - startOffset, _groupLength);
                }
                *pResult++ = ResultAccumulator(resultAcc);
                baseOffset = *xp;
            }
            _resultColumn.Count = resultRange.Length;
        }

        /// <summary>
        /// This is the array overload for byte buffers, given start c and count d; this base leaves
        /// the accumulator unchanged.
        /// </summary>
        internal virtual byte Accumulate(byte a, byte[] b, int c, int d) { return a; }

        internal virtual unsafe byte Accumulate(byte a, byte* b, long c) { return a; }

        unsafe private void AggregateByteArray(byte[] buffer, byte[] resultBuffer)
        {
            byte rs;
            InitAccumulator(out rs);
            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            // OverAll
            _groupLength = sourceColumn.Count;
            _osCurrIndex = 0;
            // In the filtered overall pass, _groupLength was set from the source Count, not from
            // the filter count.
            if (_filterOids != null)
            {
                long* foids = (long*)_filterOids.PtrRead;
                byte* pc = sourceColumn.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                {
                    rs = Accumulate(rs, pc + foids[i], 1);
                }
            }
            else
                rs = Accumulate(rs, sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
            _resultColumn.Write(0, ResultAccumulator(rs));
            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }

        private void AggregateByteInChunks(byte[] buffer, byte[] resultBuffer)
        {
            byte cc;
            InitAccumulator(out cc);

            long rs = 0;
            while (rs < _groupLength && !_cancelled)
            {
                // Reads are capped at 100000 values, so the buffer never needs more than that for
                // one pass.
                int read = (int)Math.Min(_groupLength - rs, 100000L);

                sourceColumn.ReadArray(_filterOids, baseOffset + rs - startOffset, buffer, read);

                cc = Accumulate(cc, buffer, 0, read);
                rs += read;
            }
            // The result lands at _currIndex, and _currIndex then moves on so the next group call
            // writes the following slot.
            resultBuffer[_currIndex] = ResultAccumulator(cc);
            baseOffset = positionBuffer[_currIndex];
            _currIndex++;
        }

        private void AggregateByteGroups(byte[] buffer, int segmentRowCount, byte[] resultBuffer)
        {
            int index = FindEndIndex(segmentRowCount);
            // segment within oid count
            int size = (int)(positionBuffer[index] - baseOffset);

            // One read covers the whole batch, and _filterOids is passed through to ReadArray here
            // as well.
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, size);

            long bufferIndex = 0;
            while (_currIndex <= index && !_cancelled)
            {
                _groupLength = positionBuffer[_currIndex] - baseOffset;
                _osCurrIndex = 0;
                byte cc;
                InitAccumulator(out cc);
                // Each group is accumulated from a fresh accumulator over its slice, so a group of
                // length 0 yields the initial value's result.
                cc = Accumulate(cc, buffer, (int)bufferIndex, (int)_groupLength);
                bufferIndex += _groupLength;
                resultBuffer[_currIndex] = ResultAccumulator(cc);
                baseOffset = positionBuffer[_currIndex];
                _currIndex++;
            }
        }

        unsafe private void AggregateCharColumn(ColumnImpl aoid, char[] buffer, byte[] resultBuffer)
        {
            bool filtered = _filterOids != null;
            long* foids = filtered ? (long*)_filterOids.PtrRead : null;
            // The result column holds one byte per group, written in order through pResult
            // starting at its first byte.
            long* poids = (long*)(aoid.PtrRead + resultRange.EndPosition * 8 + 8);
            byte* pResult = _resultColumn.PtrRead;
            byte resultAcc;
            // Char rows are 2 bytes wide, so pointer offsets below step over whole chars.
            char* pa = (char*)sourceColumn.PtrRead;
            long* xp = (long*)(aoid.PtrRead + resultRange.StartPosition * 8);

            for (; xp < poids && !_cancelled; xp++)
            {
                // loop on each group 
                _groupLength = *xp - baseOffset;
                _osCurrIndex = 0;

                InitAccumulator(out resultAcc);
                if (filtered)
                {
                    for (int i = 0; i < _groupLength && !_cancelled; i++)
                    {
                        // Each filtered position is mapped to its source row before its single
                        // value is accumulated.
                        resultAcc = Accumulate(resultAcc, pa + foids[baseOffset + i], 1);
                    }
                }
                else
                {
                    // Without a filter, the whole group is one contiguous run passed in a single
                    // call.
                    resultAcc = Accumulate(resultAcc, pa + baseOffset - startOffset, _groupLength);
                }
                *pResult++ = ResultAccumulator(resultAcc);
                baseOffset = *xp;
            }
            _resultColumn.Count = resultRange.Length;
        }

        /// <summary>
        /// In the array overload for char buffers, c is the start and d the count; the base returns
        /// a as given.
        /// </summary>
        internal virtual byte Accumulate(byte a, char[] b, int c, int d) { return a; }

        internal virtual unsafe byte Accumulate(byte a, char* b, long c) { return a; }

        unsafe private void AggregateCharArray(char[] buffer, byte[] resultBuffer)
        {
            byte rs;
            InitAccumulator(out rs);
            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            // OverAll
            _groupLength = sourceColumn.Count;
            _osCurrIndex = 0;
            // The overall pass uses either every filter row or the rows of _range, never both.
            if (_filterOids != null)
            {
                long* foids = (long*)_filterOids.PtrRead;
                char* pc = (char*)sourceColumn.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                {
                    rs = Accumulate(rs, pc + foids[i], 1);
                }
            }
            else
                rs = Accumulate(rs, (char*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
            // Only slot 0 receives the overall result, and the read is closed before the write.
            _resultColumn.Write(0, ResultAccumulator(rs));
            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }

        private void AggregateCharInChunks(char[] buffer, byte[] resultBuffer)
        {
            byte cc;
            InitAccumulator(out cc);

            long rs = 0;
            while (rs < _groupLength && !_cancelled)
            {
                // Remaining rows are read in passes of at most 100000, each into the start of
                // buffer.
                int read = (int)Math.Min(_groupLength - rs, 100000L);

                sourceColumn.ReadArray(_filterOids, baseOffset + rs - startOffset, buffer, read);

                cc = Accumulate(cc, buffer, 0, read);
                rs += read;
            }
            // baseOffset takes this group's end from positionBuffer, so the next group starts
            // right after it.
            resultBuffer[_currIndex] = ResultAccumulator(cc);
            baseOffset = positionBuffer[_currIndex];
            _currIndex++;
        }

        private void AggregateCharGroups(char[] buffer, int segmentRowCount, byte[] resultBuffer)
        {
            int index = FindEndIndex(segmentRowCount);
            // segment within oid count
            int size = (int)(positionBuffer[index] - baseOffset);

            // Rows for groups _currIndex through index are fetched together; their total is
            // positionBuffer[index] minus baseOffset.
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, size);

            long bufferIndex = 0;
            while (_currIndex <= index && !_cancelled)
            {
                _groupLength = positionBuffer[_currIndex] - baseOffset;
                _osCurrIndex = 0;
                byte cc;
                InitAccumulator(out cc);
                // Slices are taken back to back from bufferIndex, matching the group lengths in
                // positionBuffer.
                cc = Accumulate(cc, buffer, (int)bufferIndex, (int)_groupLength);
                bufferIndex += _groupLength;
                resultBuffer[_currIndex] = ResultAccumulator(cc);
                baseOffset = positionBuffer[_currIndex];
                _currIndex++;
            }
        }
    }
}
