/*
 * Produces a byte aggregate for each group of double values, or a single byte for the whole
 * source. Four routines do this: a pointer walk over a column of group ends, an overall pass, a
 * chunked pass for one long group and a batched pass over several groups. All of them share
 * baseOffset as the start of the next group, and they reset _osCurrIndex for each group before
 * Accumulate runs. InitAccumulator starts each accumulator and ResultAccumulator turns it into the
 * stored byte.
 */
using System;

namespace C1.DataEngine
{
    // Aggregation Double
    internal partial class GroupAggregator : BaseGroupOperation
    {
        unsafe private void AggregateDoubleColumn(ColumnImpl aoid, double[] buffer, byte[] resultBuffer)
        {
            bool filtered = _filterOids != null;
            long* foids = filtered ? (long*)_filterOids.PtrRead : null;
            // The end pointer is exclusive and sits one long past EndPosition, so the group ending
            // at EndPosition is aggregated too.
            long* poids = (long*)(aoid.PtrRead + resultRange.EndPosition * 8 + 8);
            byte* pResult = _resultColumn.PtrRead;
            byte resultAcc;
            double* pa = (double*)sourceColumn.PtrRead;
            long* xp = (long*)(aoid.PtrRead + resultRange.StartPosition * 8);

            // Setting _cancelled stops the walk between groups, leaving the remaining result bytes
            // unwritten.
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
                        // foids is indexed by the running position baseOffset + i, which yields
                        // the source row of each filtered value.
                        resultAcc = Accumulate(resultAcc, pa + foids[baseOffset + i], 1);
                    }
                }
                else
                {
                    resultAcc = Accumulate(resultAcc, pa + baseOffset - startOffset, _groupLength);
                }
                *pResult++ = ResultAccumulator(resultAcc);
                // The current end becomes the next group's start. A group whose end equals the
                // previous end still gets a result byte.
                baseOffset = *xp;
            }
            _resultColumn.Count = resultRange.Length;
        }

        internal virtual byte Accumulate(byte a, double[] b, int c, int d) { return a; }

        /// <summary>
        /// In the pointer overload, c is the number of consecutive values at b; the accumulator
        /// comes back unchanged in this base.
        /// </summary>
        internal virtual unsafe byte Accumulate(byte a, double* b, long c) { return a; }

        unsafe private void AggregateDoubleArray(double[] buffer, byte[] resultBuffer)
        {
            byte rs;
            InitAccumulator(out rs);
            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            // OverAll
            _groupLength = sourceColumn.Count;
            _osCurrIndex = 0;
            if (_filterOids != null)
            {
                long* foids = (long*)_filterOids.PtrRead;
                double* pc = (double*)sourceColumn.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                {
                    rs = Accumulate(rs, pc + foids[i], 1);
                }
            }
            else
                rs = Accumulate(rs, (double*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
            // Only slot 0 is written, and EndRead and EndWrite then close the read and write
            // opened before the pass, in reverse order.
            _resultColumn.Write(0, ResultAccumulator(rs));
            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }

        private void AggregateDoubleInChunks(double[] buffer, byte[] resultBuffer)
        {
            byte cc;
            InitAccumulator(out cc);

            long rs = 0;
            while (rs < _groupLength && !_cancelled)
            {
                // The count never exceeds 100000, so it fits the int cast. For a group of 0 rows
                // the loop is skipped and the initial accumulator is stored.
                int read = (int)Math.Min(_groupLength - rs, 100000L);

                sourceColumn.ReadArray(_filterOids, baseOffset + rs - startOffset, buffer, read);

                cc = Accumulate(cc, buffer, 0, read);
                rs += read;
            }
            resultBuffer[_currIndex] = ResultAccumulator(cc);
            baseOffset = positionBuffer[_currIndex];
            _currIndex++;
        }

        private void AggregateDoubleGroups(double[] buffer, int segmentRowCount, byte[] resultBuffer)
        {
            int index = FindEndIndex(segmentRowCount);
            // segment within oid count
            int size = (int)(positionBuffer[index] - baseOffset);

            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, size);

            long bufferIndex = 0;
            while (_currIndex <= index && !_cancelled)
            {
                _groupLength = positionBuffer[_currIndex] - baseOffset;
                _osCurrIndex = 0;
                byte cc;
                InitAccumulator(out cc);
                // Each group takes the next _groupLength values of the shared buffer, so
                // bufferIndex must advance by exactly that length to keep groups aligned.
                cc = Accumulate(cc, buffer, (int)bufferIndex, (int)_groupLength);
                bufferIndex += _groupLength;
                resultBuffer[_currIndex] = ResultAccumulator(cc);
                baseOffset = positionBuffer[_currIndex];
                _currIndex++;
            }
        }
    }
}
