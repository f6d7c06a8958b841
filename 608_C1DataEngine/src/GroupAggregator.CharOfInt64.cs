/*
 * Aggregates long source values into char results, one per group or one for the whole source, and
 * defines the char accumulator's start and finish. InitAccumulator starts each group at '\0', a
 * virtual Accumulate overload consumes the rows, and ResultAccumulator can swap in the result
 * column's null value. The column walk, overall pass, chunked pass and batched pass share
 * baseOffset and _currIndex, and each resets _osCurrIndex before accumulating.
 */
using System;

namespace C1.DataEngine
{
    // Aggregation Long
    internal partial class GroupAggregator : BaseGroupOperation
    {
        internal virtual void InitAccumulator(out char a)
        {
            a = '\0';
        }

        internal virtual char ResultAccumulator(char a)
        {
            // When nulls are allowed and _osCurrIndex equals _groupLength, the null value is
            // returned. For an empty group both are 0, so the result is NullValue.f instead of
            // '\0'.
            if (_allowNull && _osCurrIndex == _groupLength)
                return _resultColumn.NullValue.f;
            return a;
        }

        unsafe private void AggregateInt64Column(ColumnImpl aoid, long[] buffer, char[] resultBuffer)
        {
            bool filtered = _filterOids != null;
            long* foids = filtered ? (long*)_filterOids.PtrRead : null;
            // poids points one long past EndPosition, so the walk covers every end from
            // StartPosition through EndPosition.
            long* poids = (long*)(aoid.PtrRead + resultRange.EndPosition * 8 + 8);
            char* pResult = (char*)_resultColumn.PtrRead;
            char resultAcc;
            long* pa = (long*)sourceColumn.PtrRead;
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
                        resultAcc = Accumulate(resultAcc, pa + foids[baseOffset + i], 1);
                    }
                }
                else
                {
                    // Contiguous rows start at baseOffset minus startOffset relative to the column
                    // pointer, and are passed with the group length.
                    resultAcc = Accumulate(resultAcc, pa + baseOffset - startOffset, _groupLength);
                }
                *pResult++ = ResultAccumulator(resultAcc);
                baseOffset = *xp;
            }
            _resultColumn.Count = resultRange.Length;
        }

        internal virtual char Accumulate(char a, long[] b, int c, int d) { return a; }

        /// <summary>
        /// In the pointer overload, c counts the consecutive longs at b; this base returns a
        /// unchanged.
        /// </summary>
        internal virtual unsafe char Accumulate(char a, long* b, long c) { return a; }

        unsafe private void AggregateInt64Array(long[] buffer, char[] resultBuffer)
        {
            char rs;
            InitAccumulator(out rs);
            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            // OverAll
            _groupLength = sourceColumn.Count;
            _osCurrIndex = 0;
            if (_filterOids != null)
            {
                long* foids = (long*)_filterOids.PtrRead;
                long* pc = (long*)sourceColumn.PtrRead;
                for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
                {
                    // Every filter entry names one source row, which is accumulated on its own.
                    rs = Accumulate(rs, pc + foids[i], 1);
                }
            }
            else
                rs = Accumulate(rs, (long*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
            _resultColumn.Write(0, ResultAccumulator(rs));
            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }

        private void AggregateInt64InChunks(long[] buffer, char[] resultBuffer)
        {
            char cc;
            InitAccumulator(out cc);

            long rs = 0;
            while (rs < _groupLength && !_cancelled)
            {
                // Reads are limited to 100000 values per pass; a 120000-row group is read as
                // 100000 and 20000.
                int read = (int)Math.Min(_groupLength - rs, 100000L);

                sourceColumn.ReadArray(_filterOids, baseOffset + rs - startOffset, buffer, read);

                cc = Accumulate(cc, buffer, 0, read);
                rs += read;
            }
            resultBuffer[_currIndex] = ResultAccumulator(cc);
            baseOffset = positionBuffer[_currIndex];
            _currIndex++;
        }

        private void AggregateInt64Groups(long[] buffer, int segmentRowCount, char[] resultBuffer)
        {
            int index = FindEndIndex(segmentRowCount);
            // segment within oid count
            int size = (int)(positionBuffer[index] - baseOffset);

            // One read brings in all rows from baseOffset to positionBuffer[index], which the
            // following loop splits by group.
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, size);

            long bufferIndex = 0;
            while (_currIndex <= index && !_cancelled)
            {
                _groupLength = positionBuffer[_currIndex] - baseOffset;
                _osCurrIndex = 0;
                char cc;
                InitAccumulator(out cc);
                // Each group starts from a fresh '\0' accumulator and reads _groupLength values
                // from bufferIndex.
                cc = Accumulate(cc, buffer, (int)bufferIndex, (int)_groupLength);
                bufferIndex += _groupLength;
                resultBuffer[_currIndex] = ResultAccumulator(cc);
                baseOffset = positionBuffer[_currIndex];
                _currIndex++;
            }
        }
    }
}
