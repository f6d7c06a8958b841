/*
 * Computes byte aggregates over float values, one per group or one overall. The column walk reads
 * group end positions through raw pointers, and the chunked and batched routines read values into
 * a buffer with ReadArray. Every group resets _osCurrIndex, starts with InitAccumulator, passes
 * its rows to a virtual Accumulate overload and stores the byte from ResultAccumulator. baseOffset
 * carries the start of the next group between calls.
 */
using System;

namespace C1.DataEngine
{
    // Aggregation Float
    internal partial class GroupAggregator : BaseGroupOperation
    {
        unsafe private void AggregateSingleColumn(ColumnImpl aoid, float[] buffer, byte[] resultBuffer)
        {
            bool filtered = _filterOids != null;
            long* foids = filtered ? (long*)_filterOids.PtrRead : null;
            // The end pointer sits one long past EndPosition, so the walk includes the group
            // ending there.
            long* poids = (long*)(aoid.PtrRead + resultRange.EndPosition * 8 + 8);
            byte* pResult = _resultColumn.PtrRead;
            byte resultAcc;
            float* pa = (float*)sourceColumn.PtrRead;
            long* xp = (long*)(aoid.PtrRead + resultRange.StartPosition * 8);

            for (; xp < poids && !_cancelled; xp++)
            {
                // loop on each group 
                _groupLength = *xp - baseOffset;
                _osCurrIndex = 0;

                InitAccumulator(out resultAcc);
                if (filtered)
                {
                    // Filtered rows are fetched one at a time through foids at the running
                    // position baseOffset + i.
                    for (int i = 0; i < _groupLength && !_cancelled; i++)
                    {
                        resultAcc = Accumulate(resultAcc, pa + foids[baseOffset + i], 1);
                    }
                }
                else
                {
                    // The unfiltered case passes the first row and _groupLength in one call, since
                    // the rows are contiguous.
                    resultAcc = Accumulate(resultAcc, pa + baseOffset - startOffset, _groupLength);
                }
                *pResult++ = ResultAccumulator(resultAcc);
                baseOffset = *xp;
            }
            // Count is set to the range length once the walk ends, even when _cancelled cut it
            // short.
            _resultColumn.Count = resultRange.Length;
        }

        internal virtual byte Accumulate(byte a, float[] b, int c, int d) { return a; }

        /// <summary>
        /// This base pointer overload takes c consecutive floats at b and returns the accumulator
        /// unchanged.
        /// </summary>
        internal virtual unsafe byte Accumulate(byte a, float* b, long c) { return a; }

        unsafe private void AggregateSingleArray(float[] buffer, byte[] resultBuffer)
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
                float* pc = (float*)sourceColumn.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                {
                    rs = Accumulate(rs, pc + foids[i], 1);
                }
            }
            else
                rs = Accumulate(rs, (float*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
            // The single overall byte goes to slot 0, then the read and write are closed in
            // reverse order of opening.
            _resultColumn.Write(0, ResultAccumulator(rs));
            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }

        private void AggregateSingleInChunks(float[] buffer, byte[] resultBuffer)
        {
            byte cc;
            InitAccumulator(out cc);

            long rs = 0;
            while (rs < _groupLength && !_cancelled)
            {
                // Each pass reads at most 100000 values; 150000 rows take passes of 100000 and
                // 50000.
                int read = (int)Math.Min(_groupLength - rs, 100000L);

                sourceColumn.ReadArray(_filterOids, baseOffset + rs - startOffset, buffer, read);

                cc = Accumulate(cc, buffer, 0, read);
                rs += read;
            }
            resultBuffer[_currIndex] = ResultAccumulator(cc);
            baseOffset = positionBuffer[_currIndex];
            _currIndex++;
        }

        private void AggregateSingleGroups(float[] buffer, int segmentRowCount, byte[] resultBuffer)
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
                cc = Accumulate(cc, buffer, (int)bufferIndex, (int)_groupLength);
                // bufferIndex advances by each group's length so the next group starts on its
                // first value.
                bufferIndex += _groupLength;
                resultBuffer[_currIndex] = ResultAccumulator(cc);
                baseOffset = positionBuffer[_currIndex];
                _currIndex++;
            }
        }
    }
}
