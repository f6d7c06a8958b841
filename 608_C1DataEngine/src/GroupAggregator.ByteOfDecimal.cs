/*
 * Computes byte aggregates over decimal source values, either one per group or one for the whole
 * column. Group boundaries are running end positions. They come either from a column of longs read
 * through a raw pointer or from positionBuffer. Every path runs InitAccumulator, then a virtual
 * Accumulate overload, then ResultAccumulator for each group. The fields baseOffset and _currIndex
 * carry the next group's start from one call to the next, so groups must be handled in position
 * order.
 */
using System;

namespace C1.DataEngine
{
    // Aggregation Decimal
    internal partial class GroupAggregator : BaseGroupOperation
    {
        unsafe private void AggregateDecimalColumn(ColumnImpl aoid, decimal[] buffer, byte[] resultBuffer)
        {
            bool filtered = _filterOids != null;
            long* foids = filtered ? (long*)_filterOids.PtrRead : null;
            // Longs are 8 bytes, so poids points one entry past EndPosition and the walk still
            // includes the entry at EndPosition.
            long* poids = (long*)(aoid.PtrRead + resultRange.EndPosition * 8 + 8);
            byte* pResult = _resultColumn.PtrRead;
            byte resultAcc;
            decimal* pa = (decimal*)sourceColumn.PtrRead;
            long* xp = (long*)(aoid.PtrRead + resultRange.StartPosition * 8);

            // A group's length is its end minus the previous end held in baseOffset: ends 3, 7, 7
            // from a baseOffset of 0 give groups of 3, 4 and 0 rows.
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
                        // Filtered rows are not contiguous, so each one is looked up through the
                        // filter and accumulated on its own with a count of 1.
                        resultAcc = Accumulate(resultAcc, pa + foids[baseOffset + i], 1);
                    }
                }
                else
                {
                    resultAcc = Accumulate(resultAcc, pa + baseOffset - startOffset, _groupLength);
                }
                *pResult++ = ResultAccumulator(resultAcc);
                baseOffset = *xp;
            }
            _resultColumn.Count = resultRange.Length;
        }

        /// <summary>
        /// This base version hands the accumulator back unchanged. The array form takes a start
        /// index c and a count d, the pointer form a start pointer and a count.
        /// </summary>
        internal virtual byte Accumulate(byte a, decimal[] b, int c, int d) { return a; }

        internal virtual unsafe byte Accumulate(byte a, decimal* b, long c) { return a; }

        unsafe private void AggregateDecimalArray(decimal[] buffer, byte[] resultBuffer)
        {
            byte rs;
            InitAccumulator(out rs);
            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            // OverAll
            _groupLength = sourceColumn.Count;
            _osCurrIndex = 0;
            // With a filter the overall result covers every filtered row in order; without one it
            // covers _range, shifted by startOffset.
            if (_filterOids != null)
            {
                long* foids = (long*)_filterOids.PtrRead;
                decimal* pc = (decimal*)sourceColumn.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                {
                    rs = Accumulate(rs, pc + foids[i], 1);
                }
            }
            else
                rs = Accumulate(rs, (decimal*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
            _resultColumn.Write(0, ResultAccumulator(rs));
            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }

        private void AggregateDecimalInChunks(decimal[] buffer, byte[] resultBuffer)
        {
            byte cc;
            InitAccumulator(out cc);

            long rs = 0;
            while (rs < _groupLength && !_cancelled)
            {
                // At most 100000 values are read per pass, so a group of 250000 rows is read as
                // 100000, 100000 and 50000 into the same accumulator.
                int read = (int)Math.Min(_groupLength - rs, 100000L);

                sourceColumn.ReadArray(_filterOids, baseOffset + rs - startOffset, buffer, read);

                cc = Accumulate(cc, buffer, 0, read);
                rs += read;
            }
            resultBuffer[_currIndex] = ResultAccumulator(cc);
            baseOffset = positionBuffer[_currIndex];
            _currIndex++;
        }

        private void AggregateDecimalGroups(decimal[] buffer, int segmentRowCount, byte[] resultBuffer)
        {
            int index = FindEndIndex(segmentRowCount);
            // segment within oid count
            int size = (int)(positionBuffer[index] - baseOffset);

            // One read fetches all rows from baseOffset through the end of group index, and the
            // loop consumes them in order through bufferIndex; ends of 14 and 20 from baseOffset
            // 10 read 10 values, split 4 and 6.
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, size);

            long bufferIndex = 0;
            while (_currIndex <= index && !_cancelled)
            {
                _groupLength = positionBuffer[_currIndex] - baseOffset;
                _osCurrIndex = 0;
                byte cc;
                InitAccumulator(out cc);
                cc = Accumulate(cc, buffer, (int)bufferIndex, (int)_groupLength);
                bufferIndex += _groupLength;
                resultBuffer[_currIndex] = ResultAccumulator(cc);
                baseOffset = positionBuffer[_currIndex];
                _currIndex++;
            }
        }
    }
}
