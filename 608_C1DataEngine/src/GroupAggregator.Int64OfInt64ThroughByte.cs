/*
 * Computes aggregates of sbyte, byte, short, int and long source columns into a 64-bit
 * accumulator, either one value for a whole row range or one value per group. DispatchAggregate
 * picks a routine by the element types of the source and result columns. It hands the routine a
 * 100000-element buffer and a one-element result array. Every routine follows the same cycle:
 * InitAccumulator seeds the accumulator, the virtual Accumulate overloads fold rows into it, and
 * ResultAccumulator turns it into the stored value or the column's null value. Group ends come
 * from a position column or positionBuffer. The shared fields baseOffset, _resNdx, _bufValueCount
 * and _bufRowCount carry the position from one group to the next, so groups are handled in order,
 * and _cancelled stops any loop early.
 */
using System;

namespace C1.DataEngine
{
	internal partial class GroupAggregator : BaseGroupOperation
	{
        /// <summary>
        /// Returns without work when either column is missing. The tests are separate ifs, but each
        /// one checks a different pair of element types, so at most one branch runs for a given
        /// pair, and an unlisted pair runs none. The arrays passed in choose the overload by their
        /// element types; 100000 is also the chunk limit in the ArrayGroup routines below.
        /// </summary>
        void DispatchAggregate()
        {
            if (sourceColumn == null || _resultColumn == null)
            {
                return;
            }

            // A long source with a long result goes to the whole-range routine defined below,
            // which produces a single value rather than one per group.
            if (sourceColumn.Type == typeof(long) && _resultColumn.Type == typeof(long))
            {
                AccumulateLongWholeRange(new long[100000], new long[1]);
            }

            if (sourceColumn.Type == typeof(long) && _resultColumn.Type == typeof(int))
            {
                AccumulateLongWhole(new long[100000], new int[1]);
            }

            if (sourceColumn.Type == typeof(long) && _resultColumn.Type == typeof(short))
            {
                AggregateLongToShort(new long[100000], new short[1]);
            }

            if (sourceColumn.Type == typeof(long) && _resultColumn.Type == typeof(sbyte))
            {
                AggregateLongPointer(new long[100000], new sbyte[1]);
            }

            if (sourceColumn.Type == typeof(long) && _resultColumn.Type == typeof(byte))
            {
                AccumulateInt64Range(new long[100000], new byte[1]);
            }

            if (sourceColumn.Type == typeof(long) && _resultColumn.Type == typeof(char))
            {
                AggregateInt64Array(new long[100000], new char[1]);
            }

            if (sourceColumn.Type == typeof(long) && _resultColumn.Type == typeof(double))
            {
                AggregateInt64Unsafe(new long[100000], new double[1]);
            }

            if (sourceColumn.Type == typeof(long) && _resultColumn.Type == typeof(float))
            {
                AggregateLongToSingle(new long[100000], new float[1]);
            }

            if (sourceColumn.Type == typeof(long) && _resultColumn.Type == typeof(decimal))
            {
                AccumulateLongsDirect(new long[100000], new decimal[1]);
            }

            // An int source with a long result uses the int whole-range routine, which reads the
            // column through an int pointer but still accumulates into a long.
            if (sourceColumn.Type == typeof(int) && _resultColumn.Type == typeof(long))
            {
                AccumulateIntWholeRange(new int[100000], new long[1]);
            }

            if (sourceColumn.Type == typeof(int) && _resultColumn.Type == typeof(int))
            {
                AccumulateIntWhole(new int[100000], new int[1]);
            }

            if (sourceColumn.Type == typeof(int) && _resultColumn.Type == typeof(short))
            {
                AggregateIntToShort(new int[100000], new short[1]);
            }

            if (sourceColumn.Type == typeof(int) && _resultColumn.Type == typeof(sbyte))
            {
                AggregateIntPointer(new int[100000], new sbyte[1]);
            }

            if (sourceColumn.Type == typeof(int) && _resultColumn.Type == typeof(byte))
            {
                AccumulateInt32Range(new int[100000], new byte[1]);
            }

            if (sourceColumn.Type == typeof(int) && _resultColumn.Type == typeof(char))
            {
                AggregateInt32Unsafe(new int[100000], new char[1]);
            }

            if (sourceColumn.Type == typeof(int) && _resultColumn.Type == typeof(double))
            {
                AccumulateInt32Range(new int[100000], new double[1]);
            }

            if (sourceColumn.Type == typeof(int) && _resultColumn.Type == typeof(float))
            {
                AggregateIntToSingle(new int[100000], new float[1]);
            }

            if (sourceColumn.Type == typeof(int) && _resultColumn.Type == typeof(decimal))
            {
                AccumulateIntsDirect(new int[100000], new decimal[1]);
            }

            // A short source with a long result goes to the short whole-range routine below.
            if (sourceColumn.Type == typeof(short) && _resultColumn.Type == typeof(long))
            {
                AccumulateShortWholeRange(new short[100000], new long[1]);
            }

            if (sourceColumn.Type == typeof(short) && _resultColumn.Type == typeof(int))
            {
                AccumulateShortWhole(new short[100000], new int[1]);
            }

            if (sourceColumn.Type == typeof(short) && _resultColumn.Type == typeof(short))
            {
                AggregateShortToShort(new short[100000], new short[1]);
            }

            if (sourceColumn.Type == typeof(short) && _resultColumn.Type == typeof(sbyte))
            {
                AggregateShortPointer(new short[100000], new sbyte[1]);
            }

            if (sourceColumn.Type == typeof(short) && _resultColumn.Type == typeof(byte))
            {
                AggregateInt16Array(new short[100000], new byte[1]);
            }

            if (sourceColumn.Type == typeof(short) && _resultColumn.Type == typeof(char))
            {
                AggregateInt16Unsafe(new short[100000], new char[1]);
            }

            if (sourceColumn.Type == typeof(short) && _resultColumn.Type == typeof(double))
            {
                AccumulateInt16Range(new short[100000], new double[1]);
            }

            if (sourceColumn.Type == typeof(short) && _resultColumn.Type == typeof(float))
            {
                AggregateShortToSingle(new short[100000], new float[1]);
            }

            if (sourceColumn.Type == typeof(short) && _resultColumn.Type == typeof(decimal))
            {
                AccumulateShortsDirect(new short[100000], new decimal[1]);
            }

            // An sbyte source with a long result goes to the sbyte whole-range routine below.
            if (sourceColumn.Type == typeof(sbyte) && _resultColumn.Type == typeof(long))
            {
                AccumulateSByteWholeRange(new sbyte[100000], new long[1]);
            }

            if (sourceColumn.Type == typeof(sbyte) && _resultColumn.Type == typeof(int))
            {
                AccumulateSByteWhole(new sbyte[100000], new int[1]);
            }

            if (sourceColumn.Type == typeof(sbyte) && _resultColumn.Type == typeof(short))
            {
                AggregateSByteToShort(new sbyte[100000], new short[1]);
            }

            if (sourceColumn.Type == typeof(sbyte) && _resultColumn.Type == typeof(sbyte))
            {
                AccumulateSByteRange(new sbyte[100000], new sbyte[1]);
            }

            if (sourceColumn.Type == typeof(sbyte) && _resultColumn.Type == typeof(byte))
            {
                AggregateSByteArray(new sbyte[100000], new byte[1]);
            }

            if (sourceColumn.Type == typeof(sbyte) && _resultColumn.Type == typeof(char))
            {
                AggregateSByteUnsafe(new sbyte[100000], new char[1]);
            }

            if (sourceColumn.Type == typeof(sbyte) && _resultColumn.Type == typeof(double))
            {
                AccumulateSByteRange(new sbyte[100000], new double[1]);
            }

            if (sourceColumn.Type == typeof(sbyte) && _resultColumn.Type == typeof(float))
            {
                AggregateSByteToSingle(new sbyte[100000], new float[1]);
            }

            if (sourceColumn.Type == typeof(sbyte) && _resultColumn.Type == typeof(decimal))
            {
                AccumulateSBytesDirect(new sbyte[100000], new decimal[1]);
            }

            // A byte source with a long result goes to the byte whole-range routine below.
            if (sourceColumn.Type == typeof(byte) && _resultColumn.Type == typeof(long))
            {
                AccumulateByteWholeRange(new byte[100000], new long[1]);
            }

            if (sourceColumn.Type == typeof(byte) && _resultColumn.Type == typeof(int))
            {
                AggregateByteToInt(new byte[100000], new int[1]);
            }

            if (sourceColumn.Type == typeof(byte) && _resultColumn.Type == typeof(short))
            {
                AggregateBytePointer(new byte[100000], new short[1]);
            }

            if (sourceColumn.Type == typeof(byte) && _resultColumn.Type == typeof(sbyte))
            {
                AccumulateByteRange(new byte[100000], new sbyte[1]);
            }

            if (sourceColumn.Type == typeof(byte) && _resultColumn.Type == typeof(byte))
            {
                AggregateByteArray(new byte[100000], new byte[1]);
            }

            if (sourceColumn.Type == typeof(byte) && _resultColumn.Type == typeof(char))
            {
                AggregateByteUnsafe(new byte[100000], new char[1]);
            }

            if (sourceColumn.Type == typeof(byte) && _resultColumn.Type == typeof(double))
            {
                AccumulateByteRange(new byte[100000], new double[1]);
            }

            if (sourceColumn.Type == typeof(byte) && _resultColumn.Type == typeof(float))
            {
                AggregateByteToSingle(new byte[100000], new float[1]);
            }

            if (sourceColumn.Type == typeof(byte) && _resultColumn.Type == typeof(decimal))
            {
                AccumulateBytesDirect(new byte[100000], new decimal[1]);
            }

            if (sourceColumn.Type == typeof(char) && _resultColumn.Type == typeof(long))
            {
                AccumulateCharWhole(new char[100000], new long[1]);
            }

            if (sourceColumn.Type == typeof(char) && _resultColumn.Type == typeof(int))
            {
                AggregateCharToInt(new char[100000], new int[1]);
            }

            if (sourceColumn.Type == typeof(char) && _resultColumn.Type == typeof(short))
            {
                AggregateCharPointer(new char[100000], new short[1]);
            }

            if (sourceColumn.Type == typeof(char) && _resultColumn.Type == typeof(sbyte))
            {
                AccumulateCharRange(new char[100000], new sbyte[1]);
            }

            if (sourceColumn.Type == typeof(char) && _resultColumn.Type == typeof(byte))
            {
                AggregateCharArray(new char[100000], new byte[1]);
            }

            if (sourceColumn.Type == typeof(char) && _resultColumn.Type == typeof(char))
            {
                AggregateCharUnsafe(new char[100000], new char[1]);
            }

            if (sourceColumn.Type == typeof(char) && _resultColumn.Type == typeof(double))
            {
                AccumulateCharRange(new char[100000], new double[1]);
            }

            if (sourceColumn.Type == typeof(char) && _resultColumn.Type == typeof(float))
            {
                AggregateCharToSingle(new char[100000], new float[1]);
            }

            if (sourceColumn.Type == typeof(char) && _resultColumn.Type == typeof(decimal))
            {
                AccumulateCharsDirect(new char[100000], new decimal[1]);
            }

            if (sourceColumn.Type == typeof(double) && _resultColumn.Type == typeof(long))
            {
                AccumulateDoubleWhole(new double[100000], new long[1]);
            }

            if (sourceColumn.Type == typeof(double) && _resultColumn.Type == typeof(int))
            {
                AggregateDoubleToInt(new double[100000], new int[1]);
            }

            if (sourceColumn.Type == typeof(double) && _resultColumn.Type == typeof(short))
            {
                AggregateDoublePointer(new double[100000], new short[1]);
            }

            if (sourceColumn.Type == typeof(double) && _resultColumn.Type == typeof(sbyte))
            {
                AccumulateDoubleRange(new double[100000], new sbyte[1]);
            }

            if (sourceColumn.Type == typeof(double) && _resultColumn.Type == typeof(byte))
            {
                AggregateDoubleArray(new double[100000], new byte[1]);
            }

            if (sourceColumn.Type == typeof(double) && _resultColumn.Type == typeof(char))
            {
                AggregateDoubleUnsafe(new double[100000], new char[1]);
            }

            if (sourceColumn.Type == typeof(double) && _resultColumn.Type == typeof(double))
            {
                AccumulateDoubleRange(new double[100000], new double[1]);
            }

            if (sourceColumn.Type == typeof(double) && _resultColumn.Type == typeof(float))
            {
                AggregateDoubleToSingle(new double[100000], new float[1]);
            }

            if (sourceColumn.Type == typeof(double) && _resultColumn.Type == typeof(decimal))
            {
                AccumulateDoublesDirect(new double[100000], new decimal[1]);
            }

            if (sourceColumn.Type == typeof(float) && _resultColumn.Type == typeof(long))
            {
                AccumulateFloatWhole(new float[100000], new long[1]);
            }

            if (sourceColumn.Type == typeof(float) && _resultColumn.Type == typeof(int))
            {
                AggregateSingleToInt(new float[100000], new int[1]);
            }

            if (sourceColumn.Type == typeof(float) && _resultColumn.Type == typeof(short))
            {
                AggregateFloatPointer(new float[100000], new short[1]);
            }

            if (sourceColumn.Type == typeof(float) && _resultColumn.Type == typeof(sbyte))
            {
                AccumulateSingleRange(new float[100000], new sbyte[1]);
            }

            if (sourceColumn.Type == typeof(float) && _resultColumn.Type == typeof(byte))
            {
                AggregateSingleArray(new float[100000], new byte[1]);
            }

            if (sourceColumn.Type == typeof(float) && _resultColumn.Type == typeof(char))
            {
                AggregateSingleUnsafe(new float[100000], new char[1]);
            }

            if (sourceColumn.Type == typeof(float) && _resultColumn.Type == typeof(double))
            {
                AccumulateSingleRange(new float[100000], new double[1]);
            }

            if (sourceColumn.Type == typeof(float) && _resultColumn.Type == typeof(float))
            {
                AggregateSingleToSingle(new float[100000], new float[1]);
            }

            if (sourceColumn.Type == typeof(float) && _resultColumn.Type == typeof(decimal))
            {
                AccumulateFloatsDirect(new float[100000], new decimal[1]);
            }

            if (sourceColumn.Type == typeof(decimal) && _resultColumn.Type == typeof(long))
            {
                AccumulateDecimalWhole(new decimal[100000], new long[1]);
            }

            if (sourceColumn.Type == typeof(decimal) && _resultColumn.Type == typeof(int))
            {
                AggregateDecimalToInt(new decimal[100000], new int[1]);
            }

            if (sourceColumn.Type == typeof(decimal) && _resultColumn.Type == typeof(short))
            {
                AggregateDecimalPointer(new decimal[100000], new short[1]);
            }

            if (sourceColumn.Type == typeof(decimal) && _resultColumn.Type == typeof(sbyte))
            {
                AccumulateDecimalRange(new decimal[100000], new sbyte[1]);
            }

            if (sourceColumn.Type == typeof(decimal) && _resultColumn.Type == typeof(byte))
            {
                AggregateDecimalArray(new decimal[100000], new byte[1]);
            }

            if (sourceColumn.Type == typeof(decimal) && _resultColumn.Type == typeof(char))
            {
                AggregateDecimalUnsafe(new decimal[100000], new char[1]);
            }

            if (sourceColumn.Type == typeof(decimal) && _resultColumn.Type == typeof(double))
            {
                AccumulateDecimalRange(new decimal[100000], new double[1]);
            }

            if (sourceColumn.Type == typeof(decimal) && _resultColumn.Type == typeof(float))
            {
                AccumulateDecimalsDirect(new decimal[100000], new float[1]);
            }

            if (sourceColumn.Type == typeof(decimal) && _resultColumn.Type == typeof(decimal))
            {
                AggregateDecimalToDecimal(new decimal[100000], new decimal[1]);
            }
        }

        /// <summary>
        /// Seeds the accumulator before any row of a group or range is folded in. The default is
        /// zero; because the method is virtual, a derived aggregator can start from another value.
        /// Every routine below calls it once per group, so state never leaks between groups.
        /// </summary>
        internal virtual void InitAccumulator(out long acc)
        {
            acc = default(long);
        }

        /// <summary>
        /// Converts the finished accumulator into the value that is stored. When nulls are allowed
        /// and _bufRowCount equals _bufValueCount, the column's null value is stored instead of
        /// acc.
        /// </summary>
        internal virtual long ResultAccumulator(long acc)
        {
            // The loops reset _bufRowCount to 0 before accumulating. Unless an Accumulate override
            // changes it, equality therefore holds for a group with zero values. For example, with
            // _bufValueCount 0 and _allowNull true, the result is NullValue.a and not the seed.
            return (_allowNull && _bufRowCount == _bufValueCount) ? _resultColumn.NullValue.a : acc;
        }

        /// <summary>
        /// Writes one long per group. col holds cumulative end positions, and each group spans from
        /// baseOffset up to its end. The method walks the entries from resultRange.StartPosition
        /// through EndPosition and stores the results contiguously from the start of the result
        /// column's memory. baseOffset must hold the end of the group before the first one handled.
        /// </summary>
        unsafe void AccumulateLongGroupsFromColumn(ColumnImpl col, long[] values, long[] result)
        {
            bool filtered = _filterOids != null;
            // Stays null without a filter, and it is only dereferenced on the filtered path.
            long* filter = filtered ? (long*)_filterOids.PtrRead : null;
            // Points one past the entry at EndPosition, so the end position is inclusive. Casting
            // to long* first makes the addition count elements, not bytes.
            long* sor = (long*)col.PtrRead + resultRange.EndPosition + 1;
            // The result column is written through its read pointer, so the result column's
            // element size is assumed to be a long here.
            long* res = (long*)_resultColumn.PtrRead;
            long acc;
            long* src = (long*)sourceColumn.PtrRead;

            for (long* pt = (long*)col.PtrRead + resultRange.StartPosition; pt < sor && !_cancelled; pt++)
            {
                // The group size is the distance from the previous end. For example, with ends 3,
                // 5 and 9 and baseOffset 0, the groups hold 3, 2 and 4 rows.
                _bufValueCount = ((*pt) - baseOffset);
                _bufRowCount = 0;
                InitAccumulator(out acc);

                if (filtered)
                {
                    for (int r = 0; r < _bufValueCount && !_cancelled; r++)
                    {
                        // Each filter entry at baseOffset + r is a source row number, and rows are
                        // fed one at a time. Unlike the unfiltered path, startOffset is not
                        // subtracted here.
                        acc = Accumulate(acc, src + filter[baseOffset + r], 1);
                    }
                }
                else
                {
                    // Unfiltered rows are contiguous, so the whole group is passed in one call.
                    // startOffset shifts the logical row position into the loaded source memory.
                    acc = Accumulate(acc, src + baseOffset - startOffset, _bufValueCount);
                }

                *(res++) = ResultAccumulator(acc);
                // The next group starts where this one ended. Skipping this step would make every
                // later group count from the same base.
                baseOffset = *pt;
            }

            // The result count is set once after the loop, and it is the full range length even if
            // the loop was cancelled early.
            _resultColumn.Count = resultRange.Length;
        }

        /// <summary>
        /// This is the array-based folding step used by the ArrayGroup routines. It covers size
        /// elements starting at start. The default returns acc unchanged, so it has an effect only
        /// in an override.
        /// </summary>
        internal virtual long Accumulate(long acc, long[] values, int start, int size)
        {
            return acc;
        }

        /// <summary>
        /// This is the pointer-based folding step over size consecutive elements, used by the
        /// FromColumn and WholeRange routines. The default leaves acc unchanged.
        /// </summary>
        internal virtual unsafe long Accumulate(long acc, long* values, long size)
        {
            return acc;
        }

        /// <summary>
        /// Produces a single aggregate over the whole source range and writes it to index 0 of the
        /// result column.
        /// </summary>
        unsafe void AccumulateLongWholeRange(long[] v, long[] result)
        {
            long acc;
            InitAccumulator(out acc);
            // Both columns are opened before any pointer is taken. They are closed by EndRead and
            // EndWrite at the end, in the reverse order.
            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            // _bufValueCount is the full column count here, and not the range length used on the
            // unfiltered path. ResultAccumulator compares against this value.
            _bufValueCount = sourceColumn.Count;
            _bufRowCount = 0;
            bool filtered = _filterOids != null;

            if (filtered)
            {
                long* fltr = (long*)_filterOids.PtrRead;
                long* src = (long*)sourceColumn.PtrRead;

                // Each filter entry is a row number added directly to the source pointer, so the
                // filtered rows may lie anywhere in the column.
                for (long ti = 0; ti < _filterOids.Count && !_cancelled; ti++)
                {
                    acc = Accumulate(acc, src + fltr[ti], 1);
                }
            }
            else
            {
                // The unfiltered path reads _range.Length rows starting at _range.StartPosition,
                // shifted by startOffset.
                acc = Accumulate(acc, (long*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
            }

            // The pointer arguments and the result are passed to the overloads in the order these
            // calls show. The result goes to index 0 through Write, not through a pointer.
            _resultColumn.Write(0, ResultAccumulator(acc));
            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// Aggregates one group of _bufValueCount rows, which the caller must set first. It reads
        /// the rows through ReadArray in chunks so that a large group fits the buffer, then stores
        /// the result at result[_resNdx] and advances to the next group.
        /// </summary>
        void AccumulateLongArrayGroup(long[] v, long[] result)
        {
            long acc;
            InitAccumulator(out acc);
            long ti = 0;

            while (ti < _bufValueCount && !_cancelled)
            {
                // The chunk size is capped at 100000, which is the buffer length DispatchAggregate
                // allocates. For example, 250000 rows are read as 100000, 100000 and then 50000.
                int count = (int)Math.Min(_bufValueCount - ti, 100000L);

                // ReadArray takes the filter and a start that already includes the rows read so
                // far (ti), shifted by startOffset.
                sourceColumn.ReadArray(_filterOids, baseOffset + ti - startOffset, v, count);

                acc = Accumulate(acc, v, 0, count);
                ti += count;
            }

            // The group's end in positionBuffer becomes the next baseOffset, and _resNdx moves to
            // the following group.
            result[_resNdx] = ResultAccumulator(acc);
            baseOffset = positionBuffer[_resNdx];
            _resNdx++;
        }

        /// <summary>
        /// Handles several whole groups with a single read. lastNdx comes from FindEndIndex(rows),
        /// and every group from _resNdx through lastNdx is read in one ReadArray call. The groups
        /// are then aggregated from slices of the buffer.
        /// </summary>
        void AccumulateLongArrayGroups(long[] v, int rows, long[] result)
        {
            int lastNdx = FindEndIndex(rows);
            // This is the total number of rows for all those groups. For example, with baseOffset
            // 10 and ends 13, 15 and 20, cnt is 10, the groups hold 3, 2 and 5 rows, and they
            // start at buffer offsets 0, 3 and 5. The value must fit in v.
            int cnt = (int) (positionBuffer[lastNdx] - baseOffset);
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, v, cnt);

            long buffOffs = 0;

            while (_resNdx <= lastNdx && !_cancelled)
            {
                _bufValueCount = positionBuffer[_resNdx] - baseOffset;
                _bufRowCount = 0;
                long acc;
                InitAccumulator(out acc);

                // buffOffs tracks where the current group begins inside the shared buffer, and it
                // advances by each group's size.
                acc = Accumulate(acc, v, (int)buffOffs, (int)_bufValueCount);
                buffOffs += _bufValueCount;

                result[_resNdx] = ResultAccumulator(acc);
                // Advancing baseOffset per group keeps _bufValueCount correct for the next slice.
                // If the loop is cancelled, _resNdx and baseOffset stay at the first group not
                // done.
                baseOffset = positionBuffer[_resNdx];
                _resNdx++;
            }
        }

        /// <summary>
        /// This is the int-source form of the per-group routine. Source rows are read through an
        /// int pointer and folded into a long, and the group ends and results are still longs.
        /// </summary>
        unsafe void AccumulateIntGroupsFromColumn(ColumnImpl col, int[] values, long[] result)
        {
            bool filtered = _filterOids != null;
            long* filter = filtered ? (long*)_filterOids.PtrRead : null;
            long* sor = (long*)col.PtrRead + resultRange.EndPosition + 1;
            long* res = (long*)_resultColumn.PtrRead;
            long acc;
            // Typed as int* so that the offsets below count int elements.
            int* src = (int*)sourceColumn.PtrRead;

            for (long* pt = (long*)col.PtrRead + resultRange.StartPosition; pt < sor && !_cancelled; pt++)
            {
                _bufValueCount = ((*pt) - baseOffset);
                _bufRowCount = 0;
                InitAccumulator(out acc);

                if (filtered)
                {
                    for (int r = 0; r < _bufValueCount && !_cancelled; r++)
                    {
                        acc = Accumulate(acc, src + filter[baseOffset + r], 1);
                    }
                }
                else
                {
                    // The pointer steps in int elements, so baseOffset and startOffset are row
                    // numbers, not byte offsets.
                    acc = Accumulate(acc, src + baseOffset - startOffset, _bufValueCount);
                }

                *(res++) = ResultAccumulator(acc);
                baseOffset = *pt;
            }

            _resultColumn.Count = resultRange.Length;
        }

        internal virtual long Accumulate(long acc, int[] values, int start, int size)
        {
            return acc;
        }

        internal virtual unsafe long Accumulate(long acc, int* values, long size)
        {
            return acc;
        }

        /// <summary>
        /// This is the int-source whole-range aggregate. It has the same open, fold,
        /// write-at-index-0 and close sequence as the long form.
        /// </summary>
        unsafe void AccumulateIntWholeRange(int[] v, long[] result)
        {
            long acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            _bufValueCount = sourceColumn.Count;
            _bufRowCount = 0;
            bool filtered = _filterOids != null;

            if (filtered)
            {
                long* fltr = (long*)_filterOids.PtrRead;
                int* src = (int*)sourceColumn.PtrRead;

                for (long ti = 0; ti < _filterOids.Count && !_cancelled; ti++)
                {
                    acc = Accumulate(acc, src + fltr[ti], 1);
                }
            }
            else
            {
                // Casting to int* before adding the start makes _range.StartPosition count rows of
                // four bytes each.
                acc = Accumulate(acc, (int*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));
            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }

        void AccumulateIntArrayGroup(int[] v, long[] result)
        {
            long acc;
            InitAccumulator(out acc);
            long ti = 0;

            while (ti < _bufValueCount && !_cancelled)
            {
                // The same 100000-row chunk limit as in the long form applies, which matches the
                // int buffer from DispatchAggregate.
                int count = (int)Math.Min(_bufValueCount - ti, 100000L);

                sourceColumn.ReadArray(_filterOids, baseOffset + ti - startOffset, v, count);

                acc = Accumulate(acc, v, 0, count);
                ti += count;
            }

            result[_resNdx] = ResultAccumulator(acc);
            baseOffset = positionBuffer[_resNdx];
            _resNdx++;
        }

        /// <summary>
        /// This is the int-buffer form of the multi-group read. It needs positionBuffer[lastNdx] -
        /// baseOffset rows to fit in v.
        /// </summary>
        void AccumulateIntArrayGroups(int[] v, int rows, long[] result)
        {
            int lastNdx = FindEndIndex(rows);
            int cnt = (int) (positionBuffer[lastNdx] - baseOffset);
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, v, cnt);

            long buffOffs = 0;

            while (_resNdx <= lastNdx && !_cancelled)
            {
                _bufValueCount = positionBuffer[_resNdx] - baseOffset;
                _bufRowCount = 0;
                long acc;
                InitAccumulator(out acc);

                acc = Accumulate(acc, v, (int)buffOffs, (int)_bufValueCount);
                buffOffs += _bufValueCount;

                result[_resNdx] = ResultAccumulator(acc);
                baseOffset = positionBuffer[_resNdx];
                _resNdx++;
            }
        }

        /// <summary>
        /// This is the short-source per-group routine. Short values are widened to the long
        /// accumulator by the Accumulate overload.
        /// </summary>
        unsafe void AccumulateShortGroupsFromColumn(ColumnImpl col, short[] values, long[] result)
        {
            bool filtered = _filterOids != null;
            long* filter = filtered ? (long*)_filterOids.PtrRead : null;
            long* sor = (long*)col.PtrRead + resultRange.EndPosition + 1;
            long* res = (long*)_resultColumn.PtrRead;
            long acc;
            short* src = (short*)sourceColumn.PtrRead;

            for (long* pt = (long*)col.PtrRead + resultRange.StartPosition; pt < sor && !_cancelled; pt++)
            {
                _bufValueCount = ((*pt) - baseOffset);
                _bufRowCount = 0;
                InitAccumulator(out acc);

                if (filtered)
                {
                    for (int r = 0; r < _bufValueCount && !_cancelled; r++)
                    {
                        acc = Accumulate(acc, src + filter[baseOffset + r], 1);
                    }
                }
                else
                {
                    // The offsets are counted in short elements because of the short* typing.
                    acc = Accumulate(acc, src + baseOffset - startOffset, _bufValueCount);
                }

                *(res++) = ResultAccumulator(acc);
                baseOffset = *pt;
            }

            _resultColumn.Count = resultRange.Length;
        }

        internal virtual long Accumulate(long acc, short[] values, int start, int size)
        {
            return acc;
        }

        internal virtual unsafe long Accumulate(long acc, short* values, long size)
        {
            return acc;
        }

        /// <summary>
        /// This is the short-source whole-range aggregate, writing the single result at index 0.
        /// </summary>
        unsafe void AccumulateShortWholeRange(short[] v, long[] result)
        {
            long acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            _bufValueCount = sourceColumn.Count;
            _bufRowCount = 0;
            bool filtered = _filterOids != null;

            if (filtered)
            {
                long* fltr = (long*)_filterOids.PtrRead;
                short* src = (short*)sourceColumn.PtrRead;

                for (long ti = 0; ti < _filterOids.Count && !_cancelled; ti++)
                {
                    acc = Accumulate(acc, src + fltr[ti], 1);
                }
            }
            else
            {
                acc = Accumulate(acc, (short*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));
            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }

        void AccumulateShortArrayGroup(short[] v, long[] result)
        {
            long acc;
            InitAccumulator(out acc);
            long ti = 0;

            while (ti < _bufValueCount && !_cancelled)
            {
                // The chunk is capped at 100000 rows per ReadArray, so a group larger than the
                // buffer is read in several passes.
                int count = (int)Math.Min(_bufValueCount - ti, 100000L);

                sourceColumn.ReadArray(_filterOids, baseOffset + ti - startOffset, v, count);

                acc = Accumulate(acc, v, 0, count);
                ti += count;
            }

            result[_resNdx] = ResultAccumulator(acc);
            baseOffset = positionBuffer[_resNdx];
            _resNdx++;
        }

        /// <summary>
        /// This is the short-buffer multi-group read. All groups through lastNdx are read at once,
        /// and the buffer is then sliced by buffOffs.
        /// </summary>
        void AccumulateShortArrayGroups(short[] v, int rows, long[] result)
        {
            int lastNdx = FindEndIndex(rows);
            int cnt = (int) (positionBuffer[lastNdx] - baseOffset);
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, v, cnt);

            long buffOffs = 0;

            while (_resNdx <= lastNdx && !_cancelled)
            {
                _bufValueCount = positionBuffer[_resNdx] - baseOffset;
                _bufRowCount = 0;
                long acc;
                InitAccumulator(out acc);

                acc = Accumulate(acc, v, (int)buffOffs, (int)_bufValueCount);
                buffOffs += _bufValueCount;

                result[_resNdx] = ResultAccumulator(acc);
                baseOffset = positionBuffer[_resNdx];
                _resNdx++;
            }
        }

        /// <summary>
        /// This is the sbyte-source per-group routine. Each group's end comes from col, and the
        /// result goes to the next long slot of the result column.
        /// </summary>
        unsafe void AccumulateSByteGroupsFromColumn(ColumnImpl col, sbyte[] values, long[] result)
        {
            bool filtered = _filterOids != null;
            long* filter = filtered ? (long*)_filterOids.PtrRead : null;
            long* sor = (long*)col.PtrRead + resultRange.EndPosition + 1;
            long* res = (long*)_resultColumn.PtrRead;
            long acc;
            sbyte* src = (sbyte*)sourceColumn.PtrRead;

            for (long* pt = (long*)col.PtrRead + resultRange.StartPosition; pt < sor && !_cancelled; pt++)
            {
                _bufValueCount = ((*pt) - baseOffset);
                _bufRowCount = 0;
                InitAccumulator(out acc);

                if (filtered)
                {
                    for (int r = 0; r < _bufValueCount && !_cancelled; r++)
                    {
                        // On the filtered path, each listed row is passed as a one-element call,
                        // so the overload sees size 1 per row.
                        acc = Accumulate(acc, src + filter[baseOffset + r], 1);
                    }
                }
                else
                {
                    acc = Accumulate(acc, src + baseOffset - startOffset, _bufValueCount);
                }

                *(res++) = ResultAccumulator(acc);
                baseOffset = *pt;
            }

            _resultColumn.Count = resultRange.Length;
        }

        internal virtual long Accumulate(long acc, sbyte[] values, int start, int size)
        {
            return acc;
        }

        internal virtual unsafe long Accumulate(long acc, sbyte* values, long size)
        {
            return acc;
        }

        /// <summary>
        /// This is the sbyte-source whole-range aggregate. It has the same begin and end pairing as
        /// the other whole-range routines.
        /// </summary>
        unsafe void AccumulateSByteWholeRange(sbyte[] v, long[] result)
        {
            long acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            _bufValueCount = sourceColumn.Count;
            _bufRowCount = 0;
            bool filtered = _filterOids != null;

            if (filtered)
            {
                long* fltr = (long*)_filterOids.PtrRead;
                sbyte* src = (sbyte*)sourceColumn.PtrRead;

                for (long ti = 0; ti < _filterOids.Count && !_cancelled; ti++)
                {
                    acc = Accumulate(acc, src + fltr[ti], 1);
                }
            }
            else
            {
                acc = Accumulate(acc, (sbyte*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));
            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// This is the sbyte form of the chunked single-group read. _bufValueCount must already
        /// hold the group size.
        /// </summary>
        void AccumulateSByteArrayGroup(sbyte[] v, long[] result)
        {
            long acc;
            InitAccumulator(out acc);
            long ti = 0;

            while (ti < _bufValueCount && !_cancelled)
            {
                int count = (int)Math.Min(_bufValueCount - ti, 100000L);

                sourceColumn.ReadArray(_filterOids, baseOffset + ti - startOffset, v, count);

                acc = Accumulate(acc, v, 0, count);
                ti += count;
            }

            result[_resNdx] = ResultAccumulator(acc);
            baseOffset = positionBuffer[_resNdx];
            _resNdx++;
        }

        /// <summary>
        /// This is the sbyte form of the multi-group read, with one ReadArray call for all groups
        /// up to lastNdx.
        /// </summary>
        void AccumulateSByteArrayGroups(sbyte[] v, int rows, long[] result)
        {
            int lastNdx = FindEndIndex(rows);
            int cnt = (int) (positionBuffer[lastNdx] - baseOffset);
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, v, cnt);

            long buffOffs = 0;

            while (_resNdx <= lastNdx && !_cancelled)
            {
                _bufValueCount = positionBuffer[_resNdx] - baseOffset;
                _bufRowCount = 0;
                long acc;
                InitAccumulator(out acc);

                acc = Accumulate(acc, v, (int)buffOffs, (int)_bufValueCount);
                buffOffs += _bufValueCount;

                result[_resNdx] = ResultAccumulator(acc);
                baseOffset = positionBuffer[_resNdx];
                _resNdx++;
            }
        }

        /// <summary>
        /// This is the byte-source per-group routine, with the same walk over end positions as the
        /// other element types.
        /// </summary>
        unsafe void AccumulateByteGroupsFromColumn(ColumnImpl col, byte[] values, long[] result)
        {
            bool filtered = _filterOids != null;
            long* filter = filtered ? (long*)_filterOids.PtrRead : null;
            long* sor = (long*)col.PtrRead + resultRange.EndPosition + 1;
            long* res = (long*)_resultColumn.PtrRead;
            long acc;
            // PtrRead is already a byte pointer, so the byte variant needs no cast, while the
            // other variants cast it to their element type.
            byte* src = sourceColumn.PtrRead;

            for (long* pt = (long*)col.PtrRead + resultRange.StartPosition; pt < sor && !_cancelled; pt++)
            {
                _bufValueCount = ((*pt) - baseOffset);
                _bufRowCount = 0;
                InitAccumulator(out acc);

                if (filtered)
                {
                    for (int r = 0; r < _bufValueCount && !_cancelled; r++)
                    {
                        acc = Accumulate(acc, src + filter[baseOffset + r], 1);
                    }
                }
                else
                {
                    // For bytes, element offsets and byte offsets coincide, so baseOffset -
                    // startOffset is used as is.
                    acc = Accumulate(acc, src + baseOffset - startOffset, _bufValueCount);
                }

                *(res++) = ResultAccumulator(acc);
                baseOffset = *pt;
            }

            _resultColumn.Count = resultRange.Length;
        }

        internal virtual long Accumulate(long acc, byte[] values, int start, int size)
        {
            return acc;
        }

        internal virtual unsafe long Accumulate(long acc, byte* values, long size)
        {
            return acc;
        }

        /// <summary>
        /// This is the byte-source whole-range aggregate, producing one value at index 0 of the
        /// result column.
        /// </summary>
        unsafe void AccumulateByteWholeRange(byte[] v, long[] result)
        {
            long acc;
            InitAccumulator(out acc);
            _resultColumn.BeginWrite();
            sourceColumn.BeginRead();
            _bufValueCount = sourceColumn.Count;
            _bufRowCount = 0;
            bool filtered = _filterOids != null;

            if (filtered)
            {
                long* fltr = (long*)_filterOids.PtrRead;
                byte* src = sourceColumn.PtrRead;

                for (long ti = 0; ti < _filterOids.Count && !_cancelled; ti++)
                {
                    acc = Accumulate(acc, src + fltr[ti], 1);
                }
            }
            else
            {
                // No cast is needed here either, because the pointer already steps one byte per
                // row.
                acc = Accumulate(acc, sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
            }

            _resultColumn.Write(0, ResultAccumulator(acc));
            sourceColumn.EndRead();
            _resultColumn.EndWrite();
        }

        /// <summary>
        /// This is the byte form of the chunked single-group read, in slices of at most 100000
        /// rows.
        /// </summary>
        void AccumulateByteArrayGroup(byte[] v, long[] result)
        {
            long acc;
            InitAccumulator(out acc);
            long ti = 0;

            while (ti < _bufValueCount && !_cancelled)
            {
                int count = (int)Math.Min(_bufValueCount - ti, 100000L);

                sourceColumn.ReadArray(_filterOids, baseOffset + ti - startOffset, v, count);

                acc = Accumulate(acc, v, 0, count);
                ti += count;
            }

            result[_resNdx] = ResultAccumulator(acc);
            baseOffset = positionBuffer[_resNdx];
            _resNdx++;
        }

        /// <summary>
        /// This is the byte form of the multi-group read. It fills v once and then aggregates each
        /// group's slice in turn.
        /// </summary>
        void AccumulateByteArrayGroups(byte[] v, int rows, long[] result)
        {
            int lastNdx = FindEndIndex(rows);
            int cnt = (int) (positionBuffer[lastNdx] - baseOffset);
            sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, v, cnt);

            long buffOffs = 0;

            while (_resNdx <= lastNdx && !_cancelled)
            {
                // The size of each group is measured from the previous group's end, which is the
                // baseOffset updated at the bottom of this loop.
                _bufValueCount = positionBuffer[_resNdx] - baseOffset;
                _bufRowCount = 0;
                long acc;
                InitAccumulator(out acc);

                acc = Accumulate(acc, v, (int)buffOffs, (int)_bufValueCount);
                buffOffs += _bufValueCount;

                result[_resNdx] = ResultAccumulator(acc);
                baseOffset = positionBuffer[_resNdx];
                // _resNdx is left at the first group not yet stored, so a later call resumes from
                // there.
                _resNdx++;
            }
        }
    }
}
