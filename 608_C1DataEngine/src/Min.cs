/*
 * Computes the minimum of a column within each group. A caller seeds an accumulator with
 * InitAccumulator, then feeds it batches of values through Accumulate, passing each returned
 * accumulator into the next call for the same group. There is one InitAccumulator per result type
 * (long, int, short, sbyte, byte, char, double, float, decimal), each starting at that type's
 * MaxValue. Every result type has an Accumulate pair for each of the nine source element types:
 * one reads an array slice, the other a raw pointer and count. When _allowNull is set, elements
 * equal to the column's NullValue are counted in _curGroupNullsCount instead of competing, and
 * each loop stops once _cancelled is set; long results with _isString set order values through
 * _comparer instead.
 */
using System;

namespace C1.DataEngine
{
    /// <summary>
    /// Min supplies only the seed value and the comparison for each accumulator type, on top of
    /// GroupOperation. A group whose batches contribute no non-null element gets the seed back
    /// unchanged, for example Int32.MaxValue for an int accumulator.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class Min : global::C1.DataEngine.GroupOperation
    {
        /// <summary>
        /// Hands the source column, the grouping column and the result column name to
        /// GroupOperation, then marks the accumulator as unseeded and sets the operation name.
        /// </summary>
        public Min(ColumnImpl column, IColumn groupBy, string resultColumn)
            : base(column, groupBy, resultColumn)
        {
            _accInitialized = false;
            _name = "Min";
        }

        /// <summary>
        /// The parameterless form sets only the same two fields as the other constructor; the
        /// column, grouping and result settings stay at whatever GroupOperation gives by default.
        /// </summary>
        public Min()
        {
            _accInitialized = false;
            _name = "Min";
        }
        
        /// <summary>
        /// Seeds a long accumulator with Int64.MaxValue, so the first non-null element below it
        /// replaces it. For numeric columns the seed is a usable starting point and _accInitialized
        /// becomes true. For string columns it becomes false, so the first Accumulate call that
        /// receives elements swaps the seed for a real key before any comparison.
        /// </summary>
        internal override void InitAccumulator(out long acc)
        {
            acc = Int64.MaxValue;
            _accInitialized = !_isString;
        }
        /// <summary>
        /// Reads values[offset] through values[offset + count - 1]. A slice reaching past the array
        /// end throws IndexOutOfRangeException, and a count of zero or less returns acc as passed
        /// in.
        /// </summary>
        internal override long Accumulate(long acc, long[] values, int offset, int count)
        {
            // String columns hold long keys that only _comparer can order, so the numeric
            // comparison is not used. This path makes no null test, so _curGroupNullsCount is left
            // as it was.
            if (_isString)
            {
                // Seeding happens once per group: after it, _accInitialized stays true until the
                // next InitAccumulator, so later batches compare against the running minimum. An
                // empty first batch leaves acc at Int64.MaxValue and leaves seeding to the next
                // call.
                if (!_accInitialized && count > 0)
                {
                    acc = values[offset];
                    _accInitialized = true;
                }
                // On the seeding call, the first pass compares the seeded element with itself.
                // That compare yields 0, so it changes nothing.
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    // Replacement happens only when Compare returns 1, meaning acc sorts after the
                    // element. A result of 0 keeps acc, so among equal strings the first one seen
                    // stays.
                    if (_comparer.Compare(acc, values[offset + i]) == 1)
                    {
                        acc = values[offset + i];
                    }
                }
            }
            else
            {
                // In the null-aware numeric path, sentinel elements are counted and all other
                // elements compete. Example with NullValue -1 and values {5, -1, 3}: the null
                // count rises by one and acc ends at 3.
                if (_allowNull)
                {
                    // The sentinel is read once per call, from the long field of NullValue so that
                    // it matches the element type exactly.
                    var nv = _column.NullValue.longValue;
                    for (var i = 0; i < count && !_cancelled; i++)
                        if (nv == values[offset + i])
                            _curGroupNullsCount++;
                        else if (acc > values[offset + i])
                            acc = values[offset + i];
                }
                else
                {
                    // Without nulls every element competes. The strict > leaves acc untouched when
                    // an element equals it.
                    for (var i = 0; i < count && !_cancelled; i++)
                        if (acc > values[offset + i])
                            acc = values[offset + i];
                }
            }
            // If _cancelled was set partway through, this is the minimum of the elements visited
            // so far, not the group's full minimum.
            return acc;
        }

        /// <summary>
        /// Pointer form of long into long. p marks one past the last element, and the values
        /// parameter itself is advanced as the cursor, which leaves the caller's pointer where it
        /// was. No bounds are checked, so the caller must guarantee count readable elements.
        /// </summary>
        internal override unsafe long Accumulate(long acc, long* values, long count)
        {
            var p = values + count;
            if (_isString)
            {
                // Same one-time seeding as the array form, taking *values, the first element of
                // this batch.
                if (!_accInitialized && count > 0)
                {
                    acc = *values;
                    _accInitialized = true;
                }
                // With keys {k1, k2} where Compare(k1, k2) is 1, acc is seeded with k1, the first
                // pass compares k1 with itself, and the second pass moves acc to k2.
                for (; values < p && !_cancelled; values++)
                {
                    if (_comparer.Compare(acc, *values) == 1)
                    {
                        acc = *values;
                    }
                }
            }
            else
            {
                if (_allowNull)
                {
                    var nv = _column.NullValue.longValue;
                    // Tracing {7, sentinel, 2} from the seed: 7 replaces Int64.MaxValue, the
                    // sentinel raises the null count, and 2 replaces 7.
                    for (; values < p && !_cancelled; values++)
                        if (nv == *values)
                            _curGroupNullsCount++;
                        else if (acc > *values)
                            acc = *values;
                }
                else
                    for (; values < p && !_cancelled; values++)
                        if (acc > *values)
                            acc = *values;
            }
            // A negative count puts p before values, so no loop body runs and acc comes back
            // unchanged.
            return acc;
        }

        /// <summary>
        /// int elements widen to long without loss, so both the test and the assignment are exact;
        /// Int32.MinValue is stored as -2147483648L.
        /// </summary>
        internal override long Accumulate(long acc, int[] values, int offset, int count)
        {
            if (_allowNull)
            {
                // The sentinel comes from the int field of NullValue, so it is compared with the
                // int elements before any widening.
                var nv = _column.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing count 3 over {4, 9, 1} from the seed: 4 replaces Int64.MaxValue, 9 fails the
        /// test, and 1 is returned.
        /// </summary>
        internal override unsafe long Accumulate(long acc, int* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.intValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// short elements widen exactly; tracing {-5, 12} from the seed gives acc -5, and 12 leaves
        /// it there.
        /// </summary>
        internal override long Accumulate(long acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// The cursor stops at p, so exactly count shorts are read unless _cancelled ends the loop
        /// first.
        /// </summary>
        internal override unsafe long Accumulate(long acc, short* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.shortValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// sbyte elements compare as signed numbers, so -128 replaces any larger acc and is stored
        /// as -128L.
        /// </summary>
        internal override long Accumulate(long acc, sbyte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {3, -2, -2}: acc becomes 3, then -2, and the second -2 fails the strict test, so
        /// acc keeps the first.
        /// </summary>
        internal override unsafe long Accumulate(long acc, sbyte* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.sbyteValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// byte elements lie in 0..255, so after any non-null element acc is at most 255.
        /// </summary>
        internal override long Accumulate(long acc, byte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {200, 0} from the seed gives acc 200 and then 0, the lowest value a byte element
        /// can give.
        /// </summary>
        internal override unsafe long Accumulate(long acc, byte* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.byteValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// char elements compare by their UTF-16 code value: against acc 100, 'A' (65) wins and acc
        /// becomes 65.
        /// </summary>
        internal override long Accumulate(long acc, char[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// The sentinel is the char field of NullValue, so a matching char is counted as null
        /// rather than treated as its code value.
        /// </summary>
        internal override unsafe long Accumulate(long acc, char* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.charValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// acc is converted to double for the test, and the chosen element is truncated toward zero
        /// when stored. With acc at the seed, 2.9 stores 2, and a later 2.5 does not replace it
        /// because 2 &gt; 2.5 is false. A NaN element fails every &gt; test and is not chosen. A
        /// NaN sentinel equals no element, so nothing is counted as null. Elements below
        /// Int64.MinValue give an unspecified long in the default unchecked context.
        /// </summary>
        internal override long Accumulate(long acc, double[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (long)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (long)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {-1.5, -1.2}: -1.5 stores -1, then -1 &gt; -1.2 holds, so -1.2 also stores -1.
        /// </summary>
        internal override unsafe long Accumulate(long acc, double* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.doubleValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (long)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (long)*values;
            return acc;
        }

        /// <summary>
        /// float elements behave like the double form: acc widens to float for the test, so the
        /// seed compares as about 9.22e18, and the stored value is truncated, so 7.8f gives 7.
        /// </summary>
        internal override long Accumulate(long acc, float[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (long)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (long)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// The float sentinel is compared with ==, so it must match the stored bits' value exactly,
        /// and -0.0f equals 0.0f.
        /// </summary>
        internal override unsafe long Accumulate(long acc, float* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.floatValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (long)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (long)*values;
            return acc;
        }

        /// <summary>
        /// Each decimal is converted with (long) before the test, which truncates toward zero, so
        /// 3.7m and 3.2m both compete as 3 and the first one stays. A decimal outside the long
        /// range throws OverflowException in either checked or unchecked context. The null test
        /// still uses the untruncated decimal.
        /// </summary>
        internal override long Accumulate(long acc, decimal[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > (long)values[offset + i])
                        acc = (long)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > (long)values[offset + i])
                        acc = (long)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Because the conversion runs before the test, a single out-of-range element such as 1e20m
        /// throws, even though it could never be the minimum.
        /// </summary>
        internal override unsafe long Accumulate(long acc, decimal* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.decimalValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > (long)*values)
                        acc = (long)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > (long)*values)
                        acc = (long)*values;
            return acc;
        }

       
        /// <summary>
        /// The seed for int results is Int32.MaxValue. None of the int-result Accumulate overloads
        /// has a string path, so within this class the flag set here has no effect for them.
        /// </summary>
        internal override void InitAccumulator(out int acc)
        {
            acc = Int32.MaxValue;
            _accInitialized = !_isString;
        }
        /// <summary>
        /// The test widens acc to long, so it is exact, but the stored value keeps only the low 32
        /// bits in the default unchecked context: -5,000,000,000 passes and stores -705,032,704.
        /// Elements above Int32.MaxValue fail the test.
        /// </summary>
        internal override int Accumulate(int acc, long[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (int)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (int)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {10, 3000000000, 4}: 10 replaces the seed, 3000000000 fails the test against 10,
        /// and 4 is returned.
        /// </summary>
        internal override unsafe int Accumulate(int acc, long* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.longValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (int)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (int)*values;
            return acc;
        }

        /// <summary>
        /// Same-type path with no conversion: the result is the exact minimum of the non-null int
        /// elements, or Int32.MaxValue if there are none.
        /// </summary>
        internal override int Accumulate(int acc, int[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {Int32.MaxValue, 8}: the first fails the strict test against the equal seed, and
        /// 8 is returned.
        /// </summary>
        internal override unsafe int Accumulate(int acc, int* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.intValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// short elements widen to int exactly, so the result is at most 32767 once any non-null
        /// element has been seen.
        /// </summary>
        internal override int Accumulate(int acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {-32768, 0} from the seed gives -32768, which 0 does not replace.
        /// </summary>
        internal override unsafe int Accumulate(int acc, short* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.shortValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// sbyte elements widen exactly; -1 against acc 0 stores -1.
        /// </summary>
        internal override int Accumulate(int acc, sbyte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// The sbyte sentinel is compared before widening, so only elements holding that exact
        /// sbyte are counted.
        /// </summary>
        internal override unsafe int Accumulate(int acc, sbyte* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.sbyteValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// byte elements are unsigned, so 255 compares as 255, not -1; after any element acc is at
        /// most 255.
        /// </summary>
        internal override int Accumulate(int acc, byte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {9, 9, 1}: 9 replaces the seed, the second 9 fails the strict test, and 1 is
        /// returned.
        /// </summary>
        internal override unsafe int Accumulate(int acc, byte* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.byteValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        internal override int Accumulate(int acc, char[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {'b', 'a'} from the seed stores 98 and then 97.
        /// </summary>
        internal override unsafe int Accumulate(int acc, char* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.charValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// Elements are truncated toward zero when stored, so -2.5 stores -2. An element such as
        /// 1e10 fails the test against Int32.MaxValue, but -3e9 passes, and its int conversion is
        /// unspecified in the default unchecked context.
        /// </summary>
        internal override int Accumulate(int acc, double[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (int)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (int)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// A NaN element fails the test and is skipped, and it is not counted as null unless the
        /// comparison with the sentinel holds, which NaN never does.
        /// </summary>
        internal override unsafe int Accumulate(int acc, double* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.doubleValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (int)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (int)*values;
            return acc;
        }

        /// <summary>
        /// Int32.MaxValue widens to float as 2147483648f for the test; 0.9f then stores 0.
        /// </summary>
        internal override int Accumulate(int acc, float[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (int)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (int)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {5.5f, 5.1f}: 5.5f stores 5, and 5 &gt; 5.1f fails, so acc stays 5.
        /// </summary>
        internal override unsafe int Accumulate(int acc, float* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.floatValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (int)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (int)*values;
            return acc;
        }

        /// <summary>
        /// Each decimal is converted with (int) before the test, truncating toward zero.
        /// Out-of-range decimals such as 3000000000m throw OverflowException, even though such an
        /// element could never be the minimum.
        /// </summary>
        internal override int Accumulate(int acc, decimal[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > (int)values[offset + i])
                        acc = (int)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > (int)values[offset + i])
                        acc = (int)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {2.9m, -0.5m}: 2.9m competes as 2 and is stored, then -0.5m competes as 0 and
        /// replaces it.
        /// </summary>
        internal override unsafe int Accumulate(int acc, decimal* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.decimalValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > (int)*values)
                        acc = (int)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > (int)*values)
                        acc = (int)*values;
            return acc;
        }

       
        /// <summary>
        /// The seed for short results is Int16.MaxValue, 32767.
        /// </summary>
        internal override void InitAccumulator(out short acc)
        {
            acc = Int16.MaxValue;
            _accInitialized = !_isString;
        }
        /// <summary>
        /// The test compares as long, but the store keeps only the low 16 bits in the default
        /// unchecked context: -70000 passes and stores -4464.
        /// </summary>
        internal override short Accumulate(short acc, long[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (short)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (short)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Elements above 32767 fail the test, so values that would not fit are only stored when
        /// they are below the current acc.
        /// </summary>
        internal override unsafe short Accumulate(short acc, long* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.longValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (short)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (short)*values;
            return acc;
        }

        /// <summary>
        /// Truncation can flip the sign: -40000 passes and stores (short)-40000, which is 25536, so
        /// a later 100 would then replace it.
        /// </summary>
        internal override short Accumulate(short acc, int[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (short)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (short)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {-1, 70000}: -1 is stored, and 70000 fails the test.
        /// </summary>
        internal override unsafe short Accumulate(short acc, int* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.intValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (short)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (short)*values;
            return acc;
        }

        /// <summary>
        /// Same-type path with no conversion; the result is the exact minimum of the non-null
        /// shorts or 32767.
        /// </summary>
        internal override short Accumulate(short acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {-32768, -32768}: the second equal element fails the strict test.
        /// </summary>
        internal override unsafe short Accumulate(short acc, short* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.shortValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// sbyte elements widen exactly into the short range.
        /// </summary>
        internal override short Accumulate(short acc, sbyte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// The sbyte sentinel is compared before any widening.
        /// </summary>
        internal override unsafe short Accumulate(short acc, sbyte* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.sbyteValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// byte elements lie in 0..255 and fit without loss.
        /// </summary>
        internal override short Accumulate(short acc, byte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {255, 254} from the seed gives 255 and then 254.
        /// </summary>
        internal override unsafe short Accumulate(short acc, byte* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.byteValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// A char above 32767 fails the test because acc cannot exceed 32767; 'A' (65) passes and
        /// stores 65.
        /// </summary>
        internal override short Accumulate(short acc, char[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (short)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (short)values[offset + i];
            }
            return acc;
        }

        internal override unsafe short Accumulate(short acc, char* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.charValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (short)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (short)*values;
            return acc;
        }

        /// <summary>
        /// Elements are truncated toward zero when stored, so -7.9 stores -7. A passing element
        /// below -32768, such as -40000.0, gives an unspecified short in the default unchecked
        /// context.
        /// </summary>
        internal override short Accumulate(short acc, double[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (short)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (short)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// NaN elements fail the test and are neither chosen nor counted as null.
        /// </summary>
        internal override unsafe short Accumulate(short acc, double* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.doubleValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (short)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (short)*values;
            return acc;
        }

        /// <summary>
        /// Same truncation as the double form: 12.99f stores 12.
        /// </summary>
        internal override short Accumulate(short acc, float[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (short)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (short)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {3.2f, 3.7f}: 3.2f stores 3, and 3 &gt; 3.7f fails.
        /// </summary>
        internal override unsafe short Accumulate(short acc, float* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.floatValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (short)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (short)*values;
            return acc;
        }

        /// <summary>
        /// (short) on a decimal truncates toward zero and throws OverflowException outside
        /// -32768..32767; 40000m throws before any comparison.
        /// </summary>
        internal override short Accumulate(short acc, decimal[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > (short)values[offset + i])
                        acc = (short)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > (short)values[offset + i])
                        acc = (short)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {-1.9m, -1.1m}: both compete as -1, so acc keeps the first.
        /// </summary>
        internal override unsafe short Accumulate(short acc, decimal* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.decimalValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > (short)*values)
                        acc = (short)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > (short)*values)
                        acc = (short)*values;
            return acc;
        }

       
        /// <summary>
        /// The seed for sbyte results is SByte.MaxValue, 127.
        /// </summary>
        internal override void InitAccumulator(out sbyte acc)
        {
            acc = SByte.MaxValue;
            _accInitialized = !_isString;
        }
        /// <summary>
        /// The test compares as long, the store keeps the low 8 bits in the default unchecked
        /// context: -200 passes and stores 56.
        /// </summary>
        internal override sbyte Accumulate(sbyte acc, long[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (sbyte)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (sbyte)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Elements from 128 upward fail the test, since acc is at most 127.
        /// </summary>
        internal override unsafe sbyte Accumulate(sbyte acc, long* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.longValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (sbyte)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (sbyte)*values;
            return acc;
        }

        /// <summary>
        /// -129 passes and stores (sbyte)-129, which is 127, the seed value again.
        /// </summary>
        internal override sbyte Accumulate(sbyte acc, int[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (sbyte)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (sbyte)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {-5, 300}: -5 is stored, and 300 fails the test.
        /// </summary>
        internal override unsafe sbyte Accumulate(sbyte acc, int* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.intValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (sbyte)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (sbyte)*values;
            return acc;
        }

        /// <summary>
        /// -300 stores -44, and a later -50 then replaces it because -44 &gt; -50.
        /// </summary>
        internal override sbyte Accumulate(sbyte acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (sbyte)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (sbyte)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// The short sentinel is compared with the full short element, before any narrowing.
        /// </summary>
        internal override unsafe sbyte Accumulate(sbyte acc, short* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.shortValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (sbyte)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (sbyte)*values;
            return acc;
        }

        /// <summary>
        /// Same-type path with no conversion; the result is the exact minimum or 127.
        /// </summary>
        internal override sbyte Accumulate(sbyte acc, sbyte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {-128, 0}: -128 is stored and kept.
        /// </summary>
        internal override unsafe sbyte Accumulate(sbyte acc, sbyte* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.sbyteValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// byte elements above 127 fail the test, since acc is at most 127; 100 stores 100.
        /// </summary>
        internal override sbyte Accumulate(sbyte acc, byte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (sbyte)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (sbyte)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {200, 50}: 200 fails, 50 is stored.
        /// </summary>
        internal override unsafe sbyte Accumulate(sbyte acc, byte* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.byteValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (sbyte)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (sbyte)*values;
            return acc;
        }

        /// <summary>
        /// chars with codes from 128 upward fail the test; '0' stores 48.
        /// </summary>
        internal override sbyte Accumulate(sbyte acc, char[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (sbyte)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (sbyte)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// The char sentinel is compared before narrowing, so only exact matches are counted.
        /// </summary>
        internal override unsafe sbyte Accumulate(sbyte acc, char* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.charValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (sbyte)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (sbyte)*values;
            return acc;
        }

        /// <summary>
        /// Elements are truncated toward zero when stored, so 4.99 stores 4. A passing element
        /// below -128 gives an unspecified sbyte in the default unchecked context.
        /// </summary>
        internal override sbyte Accumulate(sbyte acc, double[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (sbyte)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (sbyte)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// NaN elements fail the test and are skipped.
        /// </summary>
        internal override unsafe sbyte Accumulate(sbyte acc, double* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.doubleValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (sbyte)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (sbyte)*values;
            return acc;
        }

        /// <summary>
        /// Same truncation as the double form: -0.5f stores 0.
        /// </summary>
        internal override sbyte Accumulate(sbyte acc, float[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (sbyte)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (sbyte)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {1.5f, 1.2f}: 1.5f stores 1, and 1 &gt; 1.2f fails.
        /// </summary>
        internal override unsafe sbyte Accumulate(sbyte acc, float* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.floatValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (sbyte)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (sbyte)*values;
            return acc;
        }

        /// <summary>
        /// (sbyte) on a decimal truncates and throws OverflowException outside -128..127, so 200m
        /// throws before any comparison.
        /// </summary>
        internal override sbyte Accumulate(sbyte acc, decimal[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > (sbyte)values[offset + i])
                        acc = (sbyte)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > (sbyte)values[offset + i])
                        acc = (sbyte)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {5.9m, 5.1m}: both compete as 5, so the first stays.
        /// </summary>
        internal override unsafe sbyte Accumulate(sbyte acc, decimal* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.decimalValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > (sbyte)*values)
                        acc = (sbyte)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > (sbyte)*values)
                        acc = (sbyte)*values;
            return acc;
        }

       
        /// <summary>
        /// The seed for byte results is Byte.MaxValue, 255.
        /// </summary>
        internal override void InitAccumulator(out byte acc)
        {
            acc = Byte.MaxValue;
            _accInitialized = !_isString;
        }
        /// <summary>
        /// Negative elements pass the test and keep the low 8 bits in the default unchecked
        /// context: -1 stores 255, the seed value, and -2 stores 254.
        /// </summary>
        internal override byte Accumulate(byte acc, long[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (byte)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (byte)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Elements of 256 and above fail the test, since acc is at most 255.
        /// </summary>
        internal override unsafe byte Accumulate(byte acc, long* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.longValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (byte)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (byte)*values;
            return acc;
        }

        /// <summary>
        /// -256 passes and stores (byte)-256, which is 0.
        /// </summary>
        internal override byte Accumulate(byte acc, int[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (byte)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (byte)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {10, -1}: 10 is stored, then -1 passes and stores 255.
        /// </summary>
        internal override unsafe byte Accumulate(byte acc, int* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.intValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (byte)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (byte)*values;
            return acc;
        }

        /// <summary>
        /// 300 fails the test against any byte acc; -10 passes and stores 246.
        /// </summary>
        internal override byte Accumulate(byte acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (byte)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (byte)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// The short sentinel is compared with the full short element, before narrowing.
        /// </summary>
        internal override unsafe byte Accumulate(byte acc, short* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.shortValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (byte)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (byte)*values;
            return acc;
        }

        /// <summary>
        /// sbyte elements compare as signed: -128 passes and stores 128.
        /// </summary>
        internal override byte Accumulate(byte acc, sbyte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (byte)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (byte)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {5, -1}: 5 is stored, then -1 passes and stores 255.
        /// </summary>
        internal override unsafe byte Accumulate(byte acc, sbyte* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.sbyteValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (byte)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (byte)*values;
            return acc;
        }

        /// <summary>
        /// Same-type path with no conversion; the result is the exact minimum or 255.
        /// </summary>
        internal override byte Accumulate(byte acc, byte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {0, 0}: the second zero fails the strict test.
        /// </summary>
        internal override unsafe byte Accumulate(byte acc, byte* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.byteValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// chars with codes above 255 fail the test; '\n' stores 10.
        /// </summary>
        internal override byte Accumulate(byte acc, char[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (byte)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (byte)values[offset + i];
            }
            return acc;
        }

        internal override unsafe byte Accumulate(byte acc, char* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.charValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (byte)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (byte)*values;
            return acc;
        }

        /// <summary>
        /// Elements are truncated toward zero when stored, so 9.9 stores 9. A passing negative
        /// element such as -3.0 gives an unspecified byte in the default unchecked context.
        /// </summary>
        internal override byte Accumulate(byte acc, double[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (byte)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (byte)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// NaN elements fail the test, and a NaN sentinel matches nothing.
        /// </summary>
        internal override unsafe byte Accumulate(byte acc, double* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.doubleValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (byte)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (byte)*values;
            return acc;
        }

        /// <summary>
        /// Same truncation as the double form: 254.9f stores 254.
        /// </summary>
        internal override byte Accumulate(byte acc, float[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (byte)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (byte)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {7.5f, 7.2f}: 7.5f stores 7, and 7 &gt; 7.2f fails.
        /// </summary>
        internal override unsafe byte Accumulate(byte acc, float* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.floatValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (byte)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (byte)*values;
            return acc;
        }

        /// <summary>
        /// (byte) on a decimal truncates and throws OverflowException outside 0..255, so -1m and
        /// 256m throw before any comparison.
        /// </summary>
        internal override byte Accumulate(byte acc, decimal[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > (byte)values[offset + i])
                        acc = (byte)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > (byte)values[offset + i])
                        acc = (byte)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {3.9m, 3.1m}: both compete as 3, so the first stays.
        /// </summary>
        internal override unsafe byte Accumulate(byte acc, decimal* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.decimalValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > (byte)*values)
                        acc = (byte)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > (byte)*values)
                        acc = (byte)*values;
            return acc;
        }

       
        /// <summary>
        /// The seed for char results is Char.MaxValue, code 65535.
        /// </summary>
        internal override void InitAccumulator(out char acc)
        {
            acc = Char.MaxValue;
            _accInitialized = !_isString;
        }
        /// <summary>
        /// acc is compared by code value: -1 passes and stores (char)-1, code 65535; 65536 fails;
        /// 65 stores 'A'.
        /// </summary>
        internal override char Accumulate(char acc, long[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (char)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (char)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// The store keeps the low 16 bits in the default unchecked context, so -65 stores code
        /// 65471.
        /// </summary>
        internal override unsafe char Accumulate(char acc, long* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.longValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (char)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (char)*values;
            return acc;
        }

        /// <summary>
        /// Same scheme with int elements: 97 stores 'a'.
        /// </summary>
        internal override char Accumulate(char acc, int[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (char)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (char)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {98, 97}: 'b' and then 'a'.
        /// </summary>
        internal override unsafe char Accumulate(char acc, int* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.intValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (char)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (char)*values;
            return acc;
        }

        /// <summary>
        /// Negative shorts pass the test and wrap: -1 stores code 65535.
        /// </summary>
        internal override char Accumulate(char acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (char)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (char)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {32767, 48}: code 32767 and then '0'.
        /// </summary>
        internal override unsafe char Accumulate(char acc, short* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.shortValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (char)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (char)*values;
            return acc;
        }

        /// <summary>
        /// sbyte elements compare as signed: -128 passes and stores code 65408.
        /// </summary>
        internal override char Accumulate(char acc, sbyte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (char)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (char)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {65, -1}: 'A' is stored, then -1 passes and stores code 65535.
        /// </summary>
        internal override unsafe char Accumulate(char acc, sbyte* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.sbyteValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (char)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (char)*values;
            return acc;
        }

        /// <summary>
        /// byte elements lie in 0..255 and fit; 32 stores ' '.
        /// </summary>
        internal override char Accumulate(char acc, byte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (char)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (char)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// The byte sentinel is compared before widening.
        /// </summary>
        internal override unsafe char Accumulate(char acc, byte* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.byteValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (char)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (char)*values;
            return acc;
        }

        internal override char Accumulate(char acc, char[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {'z', 'A'}: 'z' and then 'A'.
        /// </summary>
        internal override unsafe char Accumulate(char acc, char* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.charValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// Elements convert through ushort: 65.9 truncates to 65 and stores 'A'. A negative element
        /// such as -1.0 passes the test, and its ushort conversion is unspecified in the default
        /// unchecked context.
        /// </summary>
        internal override char Accumulate(char acc, double[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (char)(ushort)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (char)(ushort)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// NaN elements fail the test and are skipped.
        /// </summary>
        internal override unsafe char Accumulate(char acc, double* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.doubleValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (char)(ushort)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (char)(ushort)*values;
            return acc;
        }

        /// <summary>
        /// Same conversion as the double form: 97.2f stores 'a'.
        /// </summary>
        internal override char Accumulate(char acc, float[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (char)(ushort)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (char)(ushort)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {66.5f, 66.1f}: 'B' is stored, and 66 &gt; 66.1f fails.
        /// </summary>
        internal override unsafe char Accumulate(char acc, float* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.floatValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (char)(ushort)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (char)(ushort)*values;
            return acc;
        }

        /// <summary>
        /// (char) on a decimal throws OverflowException outside 0..65535, so -1m throws before any
        /// comparison.
        /// </summary>
        internal override char Accumulate(char acc, decimal[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > (char)values[offset + i])
                        acc = (char)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > (char)values[offset + i])
                        acc = (char)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {65.7m, 65.2m}: both compete as 'A', so the first stays.
        /// </summary>
        internal override unsafe char Accumulate(char acc, decimal* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.decimalValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > (char)*values)
                        acc = (char)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > (char)*values)
                        acc = (char)*values;
            return acc;
        }

       
        /// <summary>
        /// The seed for double results is Double.MaxValue. A group of only +infinity elements keeps
        /// that seed, since MaxValue &gt; +infinity is false.
        /// </summary>
        internal override void InitAccumulator(out double acc)
        {
            acc = Double.MaxValue;
            _accInitialized = !_isString;
        }
        /// <summary>
        /// long converts to double implicitly and can round above 2^53: 9007199254740993 competes
        /// and is stored as 9007199254740992.
        /// </summary>
        internal override double Accumulate(double acc, long[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {-3, -3}: the second equal element fails the strict test.
        /// </summary>
        internal override unsafe double Accumulate(double acc, long* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.longValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// Every int is exactly representable as a double, so the result is exact.
        /// </summary>
        internal override double Accumulate(double acc, int[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {Int32.MinValue, 0}: -2147483648.0 is stored and kept.
        /// </summary>
        internal override unsafe double Accumulate(double acc, int* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.intValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// short elements convert exactly.
        /// </summary>
        internal override double Accumulate(double acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// The short sentinel is compared before any conversion.
        /// </summary>
        internal override unsafe double Accumulate(double acc, short* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.shortValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// sbyte elements convert exactly; -1 stores -1.0.
        /// </summary>
        internal override double Accumulate(double acc, sbyte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {0, -128}: 0.0 and then -128.0.
        /// </summary>
        internal override unsafe double Accumulate(double acc, sbyte* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.sbyteValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// byte elements convert exactly; 255 stores 255.0.
        /// </summary>
        internal override double Accumulate(double acc, byte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// The byte sentinel is compared before widening.
        /// </summary>
        internal override unsafe double Accumulate(double acc, byte* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.byteValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// char elements compete by code value; 'A' stores 65.0.
        /// </summary>
        internal override double Accumulate(double acc, char[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {'z', 'a'}: 122.0 and then 97.0.
        /// </summary>
        internal override unsafe double Accumulate(double acc, char* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.charValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// Same-type path. NaN elements fail the test and are skipped. -0.0 and 0.0 compare equal,
        /// so whichever comes first stays.
        /// </summary>
        internal override double Accumulate(double acc, double[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (double)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (double)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// A NaN sentinel equals nothing, so with _allowNull set no NaN element is counted as null.
        /// </summary>
        internal override unsafe double Accumulate(double acc, double* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.doubleValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (double)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (double)*values;
            return acc;
        }

        /// <summary>
        /// float widens to double exactly, so 0.1f stores 0.100000001490116..., not 0.1.
        /// </summary>
        internal override double Accumulate(double acc, float[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {2.5f, -2.5f}: 2.5 and then -2.5.
        /// </summary>
        internal override unsafe double Accumulate(double acc, float* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.floatValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// Each decimal converts to double before the test, so decimals that differ only beyond
        /// double precision compete as equal and the first one stays; the stored value is that
        /// rounded double.
        /// </summary>
        internal override double Accumulate(double acc, decimal[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > (double)values[offset + i])
                        acc = (double)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > (double)values[offset + i])
                        acc = (double)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// The null test compares the untouched decimal with the decimal sentinel, before any
        /// conversion.
        /// </summary>
        internal override unsafe double Accumulate(double acc, decimal* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.decimalValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > (double)*values)
                        acc = (double)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > (double)*values)
                        acc = (double)*values;
            return acc;
        }

       
        /// <summary>
        /// The seed for float results is float.MaxValue, about 3.4e38.
        /// </summary>
        internal override void InitAccumulator(out float acc)
        {
            acc = float.MaxValue;
            _accInitialized = !_isString;
        }
        /// <summary>
        /// long converts to float implicitly and rounds above 2^24: 16777217 is stored as
        /// 16777216f.
        /// </summary>
        internal override float Accumulate(float acc, long[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {100, 16777217}: 100 is stored, and 16777217 rounds upward and fails the test.
        /// </summary>
        internal override unsafe float Accumulate(float acc, long* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.longValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// int elements above 2^24 in magnitude can round; -16777217 is stored as -16777216f.
        /// </summary>
        internal override float Accumulate(float acc, int[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// The int sentinel is compared before conversion, so rounding does not affect null
        /// detection.
        /// </summary>
        internal override unsafe float Accumulate(float acc, int* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.intValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// short elements convert exactly.
        /// </summary>
        internal override float Accumulate(float acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {-1, -2}: -1f and then -2f.
        /// </summary>
        internal override unsafe float Accumulate(float acc, short* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.shortValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// sbyte elements convert exactly.
        /// </summary>
        internal override float Accumulate(float acc, sbyte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// The sbyte sentinel is compared before conversion.
        /// </summary>
        internal override unsafe float Accumulate(float acc, sbyte* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.sbyteValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// byte elements convert exactly.
        /// </summary>
        internal override float Accumulate(float acc, byte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {1, 0}: 1f and then 0f.
        /// </summary>
        internal override unsafe float Accumulate(float acc, byte* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.byteValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// char elements compete by code value; '0' stores 48f.
        /// </summary>
        internal override float Accumulate(float acc, char[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// The char sentinel is compared before conversion.
        /// </summary>
        internal override unsafe float Accumulate(float acc, char* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.charValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// acc widens to double for the test, then the element rounds to float. 0.1 stores 0.1f,
        /// and a later 0.1 passes again because (double)0.1f is slightly above 0.1, rewriting the
        /// same value. Elements below about -3.4e38 round to negative infinity.
        /// </summary>
        internal override float Accumulate(float acc, double[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (float)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (float)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// NaN elements fail the test and are skipped.
        /// </summary>
        internal override unsafe float Accumulate(float acc, double* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.doubleValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (float)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (float)*values;
            return acc;
        }

        /// <summary>
        /// Same-type path; the cast is an identity, and NaN elements are skipped.
        /// </summary>
        internal override float Accumulate(float acc, float[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = (float)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = (float)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// -0.0f and 0.0f compare equal, so whichever comes first stays.
        /// </summary>
        internal override unsafe float Accumulate(float acc, float* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.floatValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = (float)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = (float)*values;
            return acc;
        }

        /// <summary>
        /// Each decimal converts to float before the test, so 1.00000001m and 1.00000002m both
        /// compete as 1f and the first stays.
        /// </summary>
        internal override float Accumulate(float acc, decimal[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > (float)values[offset + i])
                        acc = (float)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > (float)values[offset + i])
                        acc = (float)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// The decimal sentinel is compared before conversion.
        /// </summary>
        internal override unsafe float Accumulate(float acc, decimal* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.decimalValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > (float)*values)
                        acc = (float)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > (float)*values)
                        acc = (float)*values;
            return acc;
        }

       
        /// <summary>
        /// The seed for decimal results is decimal.MaxValue, about 7.92e28.
        /// </summary>
        internal override void InitAccumulator(out decimal acc)
        {
            acc = decimal.MaxValue;
            _accInitialized = !_isString;
        }
        /// <summary>
        /// long converts to decimal exactly, so the result is the exact minimum.
        /// </summary>
        internal override decimal Accumulate(decimal acc, long[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {Int64.MinValue, 0}: -9223372036854775808m is stored and kept.
        /// </summary>
        internal override unsafe decimal Accumulate(decimal acc, long* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.longValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// int elements convert exactly.
        /// </summary>
        internal override decimal Accumulate(decimal acc, int[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// The int sentinel is compared before conversion.
        /// </summary>
        internal override unsafe decimal Accumulate(decimal acc, int* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.intValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// short elements convert exactly.
        /// </summary>
        internal override decimal Accumulate(decimal acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {7, -7}: 7m and then -7m.
        /// </summary>
        internal override unsafe decimal Accumulate(decimal acc, short* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.shortValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// sbyte elements convert exactly.
        /// </summary>
        internal override decimal Accumulate(decimal acc, sbyte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// The sbyte sentinel is compared before conversion.
        /// </summary>
        internal override unsafe decimal Accumulate(decimal acc, sbyte* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.sbyteValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// byte elements convert exactly.
        /// </summary>
        internal override decimal Accumulate(decimal acc, byte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {200, 199}: 200m and then 199m.
        /// </summary>
        internal override unsafe decimal Accumulate(decimal acc, byte* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.byteValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// char elements compete by code value; 'A' stores 65m.
        /// </summary>
        internal override decimal Accumulate(decimal acc, char[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// The char sentinel is compared before conversion.
        /// </summary>
        internal override unsafe decimal Accumulate(decimal acc, char* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.charValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            return acc;
        }

        /// <summary>
        /// acc converts to double for the test, with the seed becoming about 7.92e28. A passing
        /// element converts back with (decimal), which throws OverflowException for magnitudes
        /// beyond the decimal range such as -1e30. NaN fails the test, so it is not converted.
        /// </summary>
        internal override decimal Accumulate(decimal acc, double[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if ((double)acc > values[offset + i])
                        acc = (decimal)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if ((double)acc > values[offset + i])
                        acc = (decimal)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {2.5, 1.0} from the seed: 2.5m and then 1m, each rebuilt from the double.
        /// </summary>
        internal override unsafe decimal Accumulate(decimal acc, double* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.doubleValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if ((double)acc > *values)
                        acc = (decimal)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if ((double)acc > *values)
                        acc = (decimal)*values;
            return acc;
        }

        /// <summary>
        /// acc converts to float for the test. A passing element such as -1e30f exceeds the decimal
        /// range and throws OverflowException on conversion.
        /// </summary>
        internal override decimal Accumulate(decimal acc, float[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if ((float)acc > values[offset + i])
                        acc = (decimal)values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if ((float)acc > values[offset + i])
                        acc = (decimal)values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// NaN elements fail the test and are not converted; a NaN sentinel matches nothing.
        /// </summary>
        internal override unsafe decimal Accumulate(decimal acc, float* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.floatValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if ((float)acc > *values)
                        acc = (decimal)*values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if ((float)acc > *values)
                        acc = (decimal)*values;
            return acc;
        }

        /// <summary>
        /// Same-type path, exact: 1.10m and 1.1m compare equal, so the first stays and its scale is
        /// kept in the result.
        /// </summary>
        internal override decimal Accumulate(decimal acc, decimal[] values, int offset, int count)
        {
            if (_allowNull)
            {
                var nv = _column.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (nv == values[offset + i])
                        _curGroupNullsCount++;
                    else if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    if (acc > values[offset + i])
                        acc = values[offset + i];
            }
            return acc;
        }

        /// <summary>
        /// Tracing {0.5m, -0.5m, sentinel}: 0.5m and then -0.5m are stored, and the sentinel only
        /// raises the null count.
        /// </summary>
        internal override unsafe decimal Accumulate(decimal acc, decimal* values, long count)
        {
            var p = values + count;
            if (_allowNull)
            {
                var nv = _column.NullValue.decimalValue;
                for (; values < p && !_cancelled; values++)
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc > *values)
                        acc = *values;
            }
            else
                for (; values < p && !_cancelled; values++)
                    if (acc > *values)
                        acc = *values;
            // The returned decimal is the running minimum, for the caller to pass back into the
            // next batch of the same group.
            return acc;
        }
    }
}
