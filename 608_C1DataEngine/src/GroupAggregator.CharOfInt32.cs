/*
 * Aggregates int source values into char results by walking a column of long group end positions
 * through raw pointers, writing one char per group in range order.
 */
namespace C1.DataEngine
{
    // Aggregation Int
    internal partial class GroupAggregator : BaseGroupOperation
    {
        unsafe private void AggregateInt32Column(ColumnImpl aoid, int[] buffer, char[] resultBuffer)
        {
            bool filtered = _filterOids != null;
            long* foids = filtered ? (long*)_filterOids.PtrRead : null;
            long* poids = (long*)(aoid.PtrRead + resultRange.EndPosition * 8 + 8);
            // Results are written as chars through pResult, while group end positions stay 8-byte
            // longs in aoid.
            char* pResult = (char*)_resultColumn.PtrRead;
            char resultAcc;
            int* pa = (int*)sourceColumn.PtrRead;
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
                        // Filtered rows are looked up through foids one at a time, each
                        // accumulated with a count of 1.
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
            // Count is set to the number of ends in the range.
            _resultColumn.Count = resultRange.Length;
        }

        /// <summary>
        /// In the array overload, c is the start index and d the count; this base returns a
        /// unchanged.
        /// </summary>
        internal virtual char Accumulate(char a, int[] b, int c, int d) { return a; }
    }
}
