/*
 * Computes a running maximum for grouped aggregation. A caller seeds an accumulator with the
 * InitAccumulator overload for the result type. It then passes each slice of a group's values, as
 * an array with offset and count or as a pointer with count, to the Accumulate overload for that
 * accumulator and element type, and feeds each returned value into the next call. The numeric
 * overloads keep an element only when it is strictly greater than the current maximum under C#
 * numeric promotion, and convert it to the accumulator type when storing it. When _allowNull is
 * set, elements equal to the column's null marker are counted in _curGroupNullsCount instead of
 * compared; the two overloads that take a long accumulator and long elements also handle string
 * columns through _comparer, using _accInitialized so the first element becomes the start value.
 * Every loop checks _cancelled before each element and returns the partial maximum once it is set.
 */
using System.Reflection;

using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// Max declares no fields of its own, so all the state its overrides touch (_column,
    /// _allowNull, _isString, _comparer, _cancelled, _accInitialized, _curGroupNullsCount, _name)
    /// belongs to the GroupOperation base and persists between calls on the same instance.
    /// </summary>
    [Obfuscation( Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    class Max : GroupOperation
    {
        /// <summary>
        /// Binds the operation to a source column, a grouping column and a result column name, all
        /// handed to the base constructor; the body then puts the two Max-specific fields into a
        /// known start state.
        /// </summary>
        public Max(ColumnImpl column, IColumn groupBy, string resultColumn)
            : base(column, groupBy, resultColumn)
        {
            // Starts the string seeding flag as false, so even without an InitAccumulator call the
            // long string branch takes its first non-empty slice's first element as the start
            // value.
            _accInitialized = false;
            // Both constructors store the same label, so an instance carries "Max" in _name
            // however it was built.
            _name = "Max";
        }

        /// <summary>
        /// Parameterless form relies on the base class's parameterless constructor for column
        /// wiring and sets the same two fields as the other constructor, so both start in the same
        /// state.
        /// </summary>
        public Max()
        {
            _accInitialized = false;
            _name = "Max";
        }

        #region Accumulate for types

        /// <summary>
        /// Seeds a long maximum with long.MinValue (-9223372036854775808), below every other long,
        /// so any non-null element other than that value replaces it on its first comparison.
        /// _accInitialized becomes true for numeric columns and false for string columns. That
        /// makes the string branch of the next Accumulate copy its first element instead of
        /// comparing against this sentinel, so long.MinValue is never handed to _comparer after
        /// this seed.
        /// </summary>
        internal override void InitAccumulator(out long acc)
        {
            acc = long.MinValue;
            _accInitialized = !_isString;
        }


        /// <summary>
        /// Folds values[offset] through values[offset + count - 1] into acc and returns the new
        /// maximum; the caller passes the result into the next call for the same group. This and
        /// the long pointer overload are the only ones that read _isString. With count 0 or less no
        /// loop runs and acc comes back unchanged, and offset + count past the array end throws
        /// IndexOutOfRangeException at the first bad index. Example: acc = 4, values {9, 2, 7},
        /// offset 1, count 2 reads 2 and 7 and returns 7.
        /// </summary>
        internal unsafe override long Accumulate(long acc, long[] values, int offset, int count)
        {
            // _isString is tested once per call. The string branch has no null-marker test, so
            // every element goes to _comparer and _curGroupNullsCount is not changed.
            if (_isString)
            {
                // With the accumulator not initialised, the first element of the slice becomes the
                // start value; with count 0, acc is left as passed in. The group's later calls
                // keep comparing against acc.
                if (!_accInitialized && count > 0)
                {
                    acc = values[offset];
                    _accInitialized = true;
                }
                // The cancel flag is tested before each element, so a cancellation seen mid-slice
                // returns the maximum of the elements read so far rather than discarding them.
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    // Only a result of exactly -1 counts as acc being smaller, so the comparer
                    // must report less-than as -1. A result of 0 leaves acc as it is, which keeps
                    // the earlier of two equal elements.
                    if (_comparer.Compare(acc, values[offset + k]) == -1)
                        acc = values[offset + k];
                }
            }
            else
            {

                // For numeric columns _allowNull picks one of two loops once per call instead of
                // testing the flag for every element.
                if (_allowNull)
                {
                    // nv is the column's null marker read as a long, fetched once before the loop;
                    // elements equal to it are counted, not compared.
                    long nv = (long) _column.NullValue.longValue;
                    for (int k = 0; k < count && !_cancelled; k++)
                    {
                        // The null test comes before the comparison, so a marker is never taken as
                        // the maximum even when it is larger than every real value. Example: nv =
                        // 99, acc = long.MinValue, values {5, 99, 7}: 5 replaces acc, 99 only adds
                        // one to the null count, 7 replaces 5, and the result is 7.
                        if (nv == values[offset + k])
                            _curGroupNullsCount++;
                        else if (acc < values[offset + k])
                            acc = values[offset + k];
                    }
                }
                else
                {

                    // Without nulls allowed every element is a candidate, including any that
                    // happen to equal the column's null marker.
                    for (int k = 0; k < count && !_cancelled; k++)
                    {
                        if (acc < values[offset + k])
                            acc = values[offset + k];
                    }
                }
            }
            // acc is a by-value parameter, so the returned value is the only way the new maximum
            // reaches the caller.
            return acc;
        }

        /// <summary>
        /// Pointer form of the long scan: reads count longs starting at values and returns the
        /// folded maximum, with the same string, null and cancel handling as the array form. The
        /// caller must keep count elements readable at values for the whole call, because no length
        /// is checked here. values is a local copy of the pointer, so advancing it does not move
        /// the caller's pointer.
        /// </summary>
        internal unsafe override long Accumulate(long acc, long *values, long count)
        {
            // Run through and search for max element
            long* p = values + count;

            // Only the two long-element overloads of the long accumulator have a string branch;
            // every other overload compares numerically whatever _isString holds.
            if (_isString)
            {
                // Seeds only when the flag is still false and at least one element exists; with
                // count 0 the string acc passes through untouched and the flag stays false for the
                // next slice.
                if (!_accInitialized && count > 0)
                {
                    // Reads the first element without advancing the pointer, so the loop below
                    // starts again from this same element.
                    acc = *values;
                    _accInitialized = true;
                }

                // p marks one past the last element. Because values is a long*, values + count
                // moves count * 8 bytes, so count 3 puts p 24 bytes on. A zero or negative count
                // leaves values >= p, and the loop does not run.
                for (; values < p && !_cancelled; values++)
                {
                    // Same rule as the array form: only an exact -1 from _comparer replaces acc.
                    if (_comparer.Compare(acc, *values) == -1)
                        acc = *values;
                }
            }
            else
            {

                // Null-aware numeric scan; each element is tested for exact equality with the
                // marker before any comparison.
                if (_allowNull)
                {
                    long nv = (long) _column.NullValue.longValue;
                    for (; values < p && !_cancelled; values++)
                    {
                        // _curGroupNullsCount is only ever added to in this class, so it grows
                        // across every slice fed in until something outside this class resets it.
                        if (nv == *values)
                            _curGroupNullsCount++;
                        else if (acc < *values)
                            acc = *values;
                    }
                }
                else
                {

                    // Plain long comparison; only strictly greater values replace acc, so repeats
                    // of the current maximum change nothing.
                    for (; values < p && !_cancelled; values++)
                    {
                        if (acc < *values)
                            acc = *values;
                    }
                }
            }

            // When _cancelled ended the loop early, this returns the maximum of the elements read
            // before that point.
            return acc;
        }

        /// <summary>
        /// Folds an int slice into a long maximum. Each int is promoted to long for the comparison
        /// and the widening store is exact, so the result is the largest int read. Example: acc =
        /// long.MinValue, values {-3, 8, 1} returns 8. Null markers are compared as ints.
        /// </summary>
        internal unsafe override long Accumulate(long acc, int[] values, int offset, int count)
        {

            if (_allowNull)
            {
                // Reading the marker as an int matches the element type, so the equality test
                // compares values of the same type.
                int nv = (int) _column.NullValue.intValue;

                for (int k = 0; k < count && !_cancelled; k++)
                {
                    // Example with nv = 0 and values {0, -4, 0}: two nulls are counted and acc
                    // becomes -4 if it started lower.
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (long) values[offset + k];
                }
            }

            else
            {

                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (long) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over ints: p = values + count steps in 4-byte units, so count 5 ends 20
        /// bytes on. Otherwise it works like the int[] overload, with exact widening, nulls counted
        /// and skipped, and the cancel check on each element.
        /// </summary>
        internal unsafe override long Accumulate(long acc, int *values, long count)
        {
            // Run through and search for max element
            int* p = values + count;

            if (_allowNull)
            {
                int nv = (int) _column.NullValue.intValue;

                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (long) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (long) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a short slice into a long maximum. short promotes to long exactly, so the result
        /// is the largest short read, held as a long. Example: acc = 10, values {-2, 30000, 5}
        /// returns 30000.
        /// </summary>
        internal unsafe override long Accumulate(long acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                // The marker is read as a short so that it compares directly with short elements.
                short nv = (short) _column.NullValue.shortValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (long) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (long) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over shorts, stepping 2 bytes per element. Count 0 returns acc unchanged
        /// and leaves _curGroupNullsCount alone.
        /// </summary>
        internal unsafe override long Accumulate(long acc, short *values, long count)
        {
            // Run through and search for max element
            short* p = values + count;

            if (_allowNull)
            {
                short nv = (short) _column.NullValue.shortValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (long) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (long) *values;
                }
            }
            return acc;
        }

        /// <summary>
        /// Folds an sbyte slice into a long maximum. The range -128..127 widens exactly. Example:
        /// acc = long.MinValue, values {-128, -1} returns -1.
        /// </summary>
        internal unsafe override long Accumulate(long acc, sbyte[] values, int offset, int count)
        {

            if (_allowNull)
            {
                sbyte nv = (sbyte) _column.NullValue.sbyteValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (long) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (long) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over sbytes, one byte per step, with the same null and cancel handling as
        /// the array overload.
        /// </summary>
        internal unsafe override long Accumulate(long acc, sbyte *values, long count)
        {
            // Run through and search for max element
            sbyte* p = values + count;

            if (_allowNull)
            {
                sbyte nv = (sbyte) _column.NullValue.sbyteValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (long) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (long) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a byte slice into a long maximum. The explicit (long) on each element does what C#
        /// would do implicitly, and bytes are unsigned, so 200 stays 200. Example: acc = 50, values
        /// {200, 10} returns 200.
        /// </summary>
        internal unsafe override long Accumulate(long acc, byte[] values, int offset, int count)
        {

            if (_allowNull)
            {
                byte nv = (byte) _column.NullValue.byteValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < (long) values[offset + k])
                        acc = (long) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < (long) values[offset + k])
                        acc = (long) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over bytes; p = values + count lies exactly count bytes ahead.
        /// </summary>
        internal unsafe override long Accumulate(long acc, byte *values, long count)
        {
            // Run through and search for max element
            byte* p = values + count;

            if (_allowNull)
            {
                byte nv = (byte) _column.NullValue.byteValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < (long) *values)
                        acc = (long) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < (long) *values)
                        acc = (long) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a char slice into a long maximum by comparing UTF-16 code units as numbers, so 'a'
        /// (97) beats 'Z' (90). Example: acc = long.MinValue, values {'Z', 'a'} returns 97.
        /// </summary>
        internal unsafe override long Accumulate(long acc, char[] values, int offset, int count)
        {

            if (_allowNull)
            {
                // The marker is read as a char, so equality is tested on the code unit value.
                char nv = (char) _column.NullValue.charValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < (long) values[offset + k])
                        acc = (long) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < (long) values[offset + k])
                        acc = (long) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over chars, 2 bytes per step, ordering elements by code unit as the array
        /// overload does.
        /// </summary>
        internal unsafe override long Accumulate(long acc, char *values, long count)
        {
            // Run through and search for max element
            char* p = values + count;

            if (_allowNull)
            {
                char nv = (char) _column.NullValue.charValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < (long) *values)
                        acc = (long) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < (long) *values)
                        acc = (long) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a double slice into a long maximum. acc is converted to double for each
        /// comparison, and a winning element is stored with (long), which truncates toward zero.
        /// Example: acc = 3, element 5.8: 3.0 &lt; 5.8, so acc becomes 5. A NaN element fails every
        /// &lt; test and so never becomes acc.
        /// </summary>
        internal unsafe override long Accumulate(long acc, double[] values, int offset, int count)
        {

            if (_allowNull)
            {
                // The marker is read as a double and the test is exact floating-point equality, so
                // only bit-for-bit equal values (apart from signed zeros) count as null.
                double nv = (double) _column.NullValue.doubleValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < (double) values[offset + k])
                        acc = (long) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < (double) values[offset + k])
                        acc = (long) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over doubles, 8 bytes per step; it compares and converts exactly as the
        /// double[] overload does.
        /// </summary>
        internal unsafe override long Accumulate(long acc, double *values, long count)
        {
            // Run through and search for max element
            double* p = values + count;

            if (_allowNull)
            {
                double nv = (double) _column.NullValue.doubleValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < (double) *values)
                        acc = (long) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < (double) *values)
                        acc = (long) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a float slice into a long maximum. The cast on the element keeps its type, while
        /// acc is converted to float for the comparison. The store truncates toward zero, so -2.5f
        /// becomes -2.
        /// </summary>
        internal unsafe override long Accumulate(long acc, float[] values, int offset, int count)
        {

            if (_allowNull)
            {
                float nv = (float) _column.NullValue.floatValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < (float) values[offset + k])
                        acc = (long) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < (float) values[offset + k])
                        acc = (long) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over floats; here acc &lt; *values relies on C#'s implicit long-to-float
        /// conversion, which is the same comparison the array form writes out.
        /// </summary>
        internal unsafe override long Accumulate(long acc, float *values, long count)
        {
            // Run through and search for max element
            float* p = values + count;

            if (_allowNull)
            {
                float nv = (float) _column.NullValue.floatValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (long) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (long) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a decimal slice into a long maximum. Each element is converted to long before it
        /// is compared, truncating toward zero and throwing OverflowException when the decimal is
        /// outside the long range. Example: acc = 5, element 5.75m converts to 5, and 5 &lt; 5 is
        /// false, so acc stays 5; an element of 6.2m then gives 6.
        /// </summary>
        internal unsafe override long Accumulate(long acc, decimal[] values, int offset, int count)
        {

            if (_allowNull)
            {
                // The null test uses the full decimal value before any conversion, so an element
                // that merely truncates to the marker, such as 7.5m against a marker of 7m, is
                // still treated as a value.
                decimal nv = (decimal) _column.NullValue.decimalValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < (long) values[offset + k])
                        acc = (long) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < (long) values[offset + k])
                        acc = (long) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over decimals, 16 bytes per element. Conversion, truncation and overflow
        /// follow the decimal[] overload, so an out-of-range element throws partway through the
        /// slice.
        /// </summary>
        internal unsafe override long Accumulate(long acc, decimal *values, long count)
        {
            // Run through and search for max element
            decimal* p = values + count;

            if (_allowNull)
            {
                decimal nv = (decimal) _column.NullValue.decimalValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < (long) *values)
                        acc = (long) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < (long) *values)
                        acc = (long) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Seeds an int maximum with int.MinValue (-2147483648). The flag assignment mirrors the
        /// long seed, though none of the int overloads below reads _accInitialized.
        /// </summary>
        internal override void InitAccumulator(out int acc)
        {
            acc = int.MinValue;
            _accInitialized = !_isString;
        }

        /// <summary>
        /// Folds a long slice into an int maximum. acc is promoted to long for each comparison, and
        /// a winning element is stored with (int). Example: acc = 0, values {12, 40} returns 40.
        /// </summary>
        internal unsafe override int Accumulate(int acc, long[] values, int offset, int count)
        {
            if (_allowNull)
            {
                // The marker is read as a long to match the element type, before it is compared
                // with each element.
                long nv = (long) _column.NullValue.longValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (int) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (int) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over longs into an int accumulator, 8 bytes per step, with the same
        /// promotion and (int) store as the array form.
        /// </summary>
        internal unsafe override int Accumulate(int acc, long *values, long count)
        {
            // Run through and search for max element
            long* p = values + count;

            if (_allowNull)
            {
                long nv = (long) _column.NullValue.longValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (int) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (int) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds an int slice into an int maximum. Element and accumulator types match, so no
        /// conversion is involved. Example: acc = int.MinValue, values {-7, -3, -9} returns -3.
        /// </summary>
        internal unsafe override int Accumulate(int acc, int[] values, int offset, int count)
        {

            if (_allowNull)
            {
                // The marker is fetched once, before the loop, instead of once per element.
                int nv = (int) _column.NullValue.intValue;

                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form of the int-to-int scan. count elements of 4 bytes each must be readable
        /// from values.
        /// </summary>
        internal unsafe override int Accumulate(int acc, int *values, long count)
        {
            // Run through and search for max element
            int* p = values + count;

            if (_allowNull)
            {
                int nv = (int) _column.NullValue.intValue;

                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a short slice into an int maximum. shorts widen implicitly to int, so the
        /// assignment needs no cast. Example: acc = 100, values {32767, -1} returns 32767.
        /// </summary>
        internal unsafe override int Accumulate(int acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                short nv = (short) _column.NullValue.shortValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over shorts. With count 0 or less it returns the incoming acc unchanged.
        /// </summary>
        internal unsafe override int Accumulate(int acc, short *values, long count)
        {
            // Run through and search for max element
            short* p = values + count;

            if (_allowNull)
            {
                short nv = (short) _column.NullValue.shortValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds an sbyte slice into an int maximum, widening implicitly. Example: acc =
        /// int.MinValue, values {-128} returns -128.
        /// </summary>
        internal unsafe override int Accumulate(int acc, sbyte[] values, int offset, int count)
        {

            if (_allowNull)
            {
                sbyte nv = (sbyte) _column.NullValue.sbyteValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over sbytes, one byte per element, with the same implicit widening.
        /// </summary>
        internal unsafe override int Accumulate(int acc, sbyte *values, long count)
        {
            // Run through and search for max element
            sbyte* p = values + count;

            if (_allowNull)
            {
                sbyte nv = (sbyte) _column.NullValue.sbyteValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a byte slice into an int maximum; bytes widen to 0..255. Example: acc = -1, values
        /// {0} returns 0, since 0 is greater than -1.
        /// </summary>
        internal unsafe override int Accumulate(int acc, byte[] values, int offset, int count)
        {

            if (_allowNull)
            {
                byte nv = (byte) _column.NullValue.byteValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over bytes; the null marker is read as a byte to match.
        /// </summary>
        internal unsafe override int Accumulate(int acc, byte *values, long count)
        {
            // Run through and search for max element
            byte* p = values + count;

            if (_allowNull)
            {
                byte nv = (byte) _column.NullValue.byteValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a char slice into an int maximum holding the code unit. Example: values {'0', '9'}
        /// give 57.
        /// </summary>
        internal unsafe override int Accumulate(int acc, char[] values, int offset, int count)
        {

            if (_allowNull)
            {
                char nv = (char) _column.NullValue.charValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over chars, comparing code units 2 bytes apart.
        /// </summary>
        internal unsafe override int Accumulate(int acc, char *values, long count)
        {
            // Run through and search for max element
            char* p = values + count;

            if (_allowNull)
            {
                char nv = (char) _column.NullValue.charValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a double slice into an int maximum. acc is converted to double for the test, and a
        /// winner is stored with (int), truncating toward zero. Example: acc = 1, element 2.99
        /// gives 2; element -0.5 against an acc of int.MinValue gives 0.
        /// </summary>
        internal unsafe override int Accumulate(int acc, double[] values, int offset, int count)
        {

            if (_allowNull)
            {
                double nv = (double) _column.NullValue.doubleValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (int) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (int) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over doubles, with the same truncating store and NaN elements never passing
        /// the test.
        /// </summary>
        internal unsafe override int Accumulate(int acc, double *values, long count)
        {
            // Run through and search for max element
            double* p = values + count;

            if (_allowNull)
            {
                double nv = (double) _column.NullValue.doubleValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (int) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (int) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a float slice into an int maximum. acc is converted to float for the test, and the
        /// winner is truncated toward zero on store, so 9.7f becomes 9.
        /// </summary>
        internal unsafe override int Accumulate(int acc, float[] values, int offset, int count)
        {

            if (_allowNull)
            {
                float nv = (float) _column.NullValue.floatValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (int) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (int) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over floats, 4 bytes per element.
        /// </summary>
        internal unsafe override int Accumulate(int acc, float *values, long count)
        {
            // Run through and search for max element
            float* p = values + count;

            if (_allowNull)
            {
                float nv = (float) _column.NullValue.floatValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (int) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (int) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a decimal slice into an int maximum. Each element is converted with (int) before
        /// the comparison, truncating toward zero and throwing OverflowException outside
        /// -2147483648..2147483647. Example: acc = 3, element 3.9m converts to 3 and leaves acc at
        /// 3.
        /// </summary>
        internal unsafe override int Accumulate(int acc, decimal[] values, int offset, int count)
        {

            if (_allowNull)
            {
                decimal nv = (decimal) _column.NullValue.decimalValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < (int) values[offset + k])
                        acc = (int) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < (int) values[offset + k])
                        acc = (int) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over decimals. An element such as 3000000000m throws OverflowException at
        /// the conversion, which ends the scan without a result.
        /// </summary>
        internal unsafe override int Accumulate(int acc, decimal *values, long count)
        {
            // Run through and search for max element
            decimal* p = values + count;

            if (_allowNull)
            {
                decimal nv = (decimal) _column.NullValue.decimalValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < (int) *values)
                        acc = (int) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < (int) *values)
                        acc = (int) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Seeds a short maximum with short.MinValue (-32768), so every short element other than
        /// that value beats it.
        /// </summary>
        internal override void InitAccumulator(out short acc)
        {
            acc = short.MinValue;
            _accInitialized = !_isString;
        }

        /// <summary>
        /// Folds a long slice into a short maximum. acc is promoted to long for the comparison, and
        /// the winner is stored with (short). Example: acc = -32768, values {15, 300} returns 300.
        /// </summary>
        internal unsafe override short Accumulate(short acc, long[] values, int offset, int count)
        {
            if (_allowNull)
            {
                long nv = (long) _column.NullValue.longValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (short) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (short) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over longs into a short accumulator, 8 bytes per step.
        /// </summary>
        internal unsafe override short Accumulate(short acc, long *values, long count)
        {
            // Run through and search for max element
            long* p = values + count;

            if (_allowNull)
            {
                long nv = (long) _column.NullValue.longValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (short) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (short) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds an int slice into a short maximum. acc is promoted to int for the test, and the
        /// store uses (short). Example: values {-5, 1200} return 1200.
        /// </summary>
        internal unsafe override short Accumulate(short acc, int[] values, int offset, int count)
        {

            if (_allowNull)
            {
                int nv = (int) _column.NullValue.intValue;

                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (short) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (short) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over ints into a short accumulator.
        /// </summary>
        internal unsafe override short Accumulate(short acc, int *values, long count)
        {
            // Run through and search for max element
            int* p = values + count;

            if (_allowNull)
            {
                int nv = (int) _column.NullValue.intValue;

                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (short) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (short) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a short slice into a short maximum. Both sides are promoted to int for &lt; under
        /// C# rules, and the assignment needs no cast because the types match. Example: acc = 0,
        /// values {-1, 2} returns 2.
        /// </summary>
        internal unsafe override short Accumulate(short acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                short nv = (short) _column.NullValue.shortValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form of the short-to-short scan, 2 bytes per element.
        /// </summary>
        internal unsafe override short Accumulate(short acc, short *values, long count)
        {
            // Run through and search for max element
            short* p = values + count;

            if (_allowNull)
            {
                short nv = (short) _column.NullValue.shortValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds an sbyte slice into a short maximum. sbyte converts implicitly to short, so
        /// -128..127 is stored exactly.
        /// </summary>
        internal unsafe override short Accumulate(short acc, sbyte[] values, int offset, int count)
        {

            if (_allowNull)
            {
                sbyte nv = (sbyte) _column.NullValue.sbyteValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over sbytes into a short accumulator.
        /// </summary>
        internal unsafe override short Accumulate(short acc, sbyte *values, long count)
        {
            // Run through and search for max element
            sbyte* p = values + count;

            if (_allowNull)
            {
                sbyte nv = (sbyte) _column.NullValue.sbyteValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a byte slice into a short maximum. byte also converts implicitly to short, so 255
        /// is stored as 255.
        /// </summary>
        internal unsafe override short Accumulate(short acc, byte[] values, int offset, int count)
        {

            if (_allowNull)
            {
                byte nv = (byte) _column.NullValue.byteValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over bytes into a short accumulator.
        /// </summary>
        internal unsafe override short Accumulate(short acc, byte *values, long count)
        {
            // Run through and search for max element
            byte* p = values + count;

            if (_allowNull)
            {
                byte nv = (byte) _column.NullValue.byteValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a char slice into a short maximum. The comparison is done on int, with each char
        /// as its code unit, and storing needs an explicit (short) because C# has no implicit
        /// char-to-short conversion. Example: values {'A', 'B'} give 66.
        /// </summary>
        internal unsafe override short Accumulate(short acc, char[] values, int offset, int count)
        {

            if (_allowNull)
            {
                char nv = (char) _column.NullValue.charValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (short) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (short) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over chars into a short accumulator.
        /// </summary>
        internal unsafe override short Accumulate(short acc, char *values, long count)
        {
            // Run through and search for max element
            char* p = values + count;

            if (_allowNull)
            {
                char nv = (char) _column.NullValue.charValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (short) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (short) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a double slice into a short maximum. acc is converted to double for the test, and
        /// the winner is stored with (short), which drops the fraction toward zero, so 12.6 becomes
        /// 12.
        /// </summary>
        internal unsafe override short Accumulate(short acc, double[] values, int offset, int count)
        {

            if (_allowNull)
            {
                double nv = (double) _column.NullValue.doubleValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (short) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (short) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over doubles into a short accumulator.
        /// </summary>
        internal unsafe override short Accumulate(short acc, double *values, long count)
        {
            // Run through and search for max element
            double* p = values + count;

            if (_allowNull)
            {
                double nv = (double) _column.NullValue.doubleValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (short) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (short) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a float slice into a short maximum using the same pattern, so -3.2f becomes -3.
        /// </summary>
        internal unsafe override short Accumulate(short acc, float[] values, int offset, int count)
        {

            if (_allowNull)
            {
                float nv = (float) _column.NullValue.floatValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (short) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (short) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over floats into a short accumulator.
        /// </summary>
        internal unsafe override short Accumulate(short acc, float *values, long count)
        {
            // Run through and search for max element
            float* p = values + count;

            if (_allowNull)
            {
                float nv = (float) _column.NullValue.floatValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (short) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (short) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a decimal slice into a short maximum. Each element is converted with (short)
        /// before it is compared, so fractions are dropped before the test (4.99m compares as 4)
        /// and the conversion throws OverflowException when the integer part lies outside
        /// -32768..32767.
        /// </summary>
        internal unsafe override short Accumulate(short acc, decimal[] values, int offset, int count)
        {

            if (_allowNull)
            {
                decimal nv = (decimal) _column.NullValue.decimalValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < (short) values[offset + k])
                        acc = (short) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < (short) values[offset + k])
                        acc = (short) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over decimals, converting each element before comparing, as the array form
        /// does.
        /// </summary>
        internal unsafe override short Accumulate(short acc, decimal *values, long count)
        {
            // Run through and search for max element
            decimal* p = values + count;

            if (_allowNull)
            {
                decimal nv = (decimal) _column.NullValue.decimalValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < (short) *values)
                        acc = (short) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < (short) *values)
                        acc = (short) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Seeds an sbyte maximum with sbyte.MinValue (-128), the lowest value an sbyte accumulator
        /// can hold.
        /// </summary>
        internal override void InitAccumulator(out sbyte acc)
        {
            acc = sbyte.MinValue;
            _accInitialized = !_isString;
        }

        /// <summary>
        /// Folds a long slice into an sbyte maximum. The comparison promotes acc to long, and the
        /// winner is stored with (sbyte). Example: acc = -128, values {3, 90} returns 90.
        /// </summary>
        internal unsafe override sbyte Accumulate(sbyte acc, long[] values, int offset, int count)
        {
            if (_allowNull)
            {
                long nv = (long) _column.NullValue.longValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (sbyte) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (sbyte) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over longs into an sbyte accumulator.
        /// </summary>
        internal unsafe override sbyte Accumulate(sbyte acc, long *values, long count)
        {
            // Run through and search for max element
            long* p = values + count;

            if (_allowNull)
            {
                long nv = (long) _column.NullValue.longValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (sbyte) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (sbyte) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds an int slice into an sbyte maximum, promoting to int for the test. Example: values
        /// {-100, -20} return -20.
        /// </summary>
        internal unsafe override sbyte Accumulate(sbyte acc, int[] values, int offset, int count)
        {

            if (_allowNull)
            {
                int nv = (int) _column.NullValue.intValue;

                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (sbyte) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (sbyte) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over ints into an sbyte accumulator.
        /// </summary>
        internal unsafe override sbyte Accumulate(sbyte acc, int *values, long count)
        {
            // Run through and search for max element
            int* p = values + count;

            if (_allowNull)
            {
                int nv = (int) _column.NullValue.intValue;

                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (sbyte) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (sbyte) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a short slice into an sbyte maximum, comparing as int. Example: values {7, 1} give
        /// 7.
        /// </summary>
        internal unsafe override sbyte Accumulate(sbyte acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                short nv = (short) _column.NullValue.shortValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (sbyte) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (sbyte) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over shorts into an sbyte accumulator.
        /// </summary>
        internal unsafe override sbyte Accumulate(sbyte acc, short *values, long count)
        {
            // Run through and search for max element
            short* p = values + count;

            if (_allowNull)
            {
                short nv = (short) _column.NullValue.shortValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (sbyte) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (sbyte) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds an sbyte slice into an sbyte maximum. The types match, so no conversion is needed.
        /// Example: values {-1, -128, 5} give 5.
        /// </summary>
        internal unsafe override sbyte Accumulate(sbyte acc, sbyte[] values, int offset, int count)
        {

            if (_allowNull)
            {
                sbyte nv = (sbyte) _column.NullValue.sbyteValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form of the sbyte-to-sbyte scan, one byte per element.
        /// </summary>
        internal unsafe override sbyte Accumulate(sbyte acc, sbyte *values, long count)
        {
            // Run through and search for max element
            sbyte* p = values + count;

            if (_allowNull)
            {
                sbyte nv = (sbyte) _column.NullValue.sbyteValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a byte slice into an sbyte maximum. Both sides promote to int, so bytes compare as
        /// 0..255 against acc's -128..127. Example: acc = -128, values {0, 100} returns 100.
        /// </summary>
        internal unsafe override sbyte Accumulate(sbyte acc, byte[] values, int offset, int count)
        {

            if (_allowNull)
            {
                byte nv = (byte) _column.NullValue.byteValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (sbyte) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (sbyte) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over bytes into an sbyte accumulator.
        /// </summary>
        internal unsafe override sbyte Accumulate(sbyte acc, byte *values, long count)
        {
            // Run through and search for max element
            byte* p = values + count;

            if (_allowNull)
            {
                byte nv = (byte) _column.NullValue.byteValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (sbyte) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (sbyte) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a char slice into an sbyte maximum, comparing by code unit, so '5' (53) beats '1'
        /// (49).
        /// </summary>
        internal unsafe override sbyte Accumulate(sbyte acc, char[] values, int offset, int count)
        {

            if (_allowNull)
            {
                char nv = (char) _column.NullValue.charValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (sbyte) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (sbyte) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over chars into an sbyte accumulator.
        /// </summary>
        internal unsafe override sbyte Accumulate(sbyte acc, char *values, long count)
        {
            // Run through and search for max element
            char* p = values + count;

            if (_allowNull)
            {
                char nv = (char) _column.NullValue.charValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (sbyte) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (sbyte) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a double slice into an sbyte maximum. The store truncates toward zero, so 45.9
        /// becomes 45.
        /// </summary>
        internal unsafe override sbyte Accumulate(sbyte acc, double[] values, int offset, int count)
        {

            if (_allowNull)
            {
                double nv = (double) _column.NullValue.doubleValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (sbyte) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (sbyte) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over doubles into an sbyte accumulator.
        /// </summary>
        internal unsafe override sbyte Accumulate(sbyte acc, double *values, long count)
        {
            // Run through and search for max element
            double* p = values + count;

            if (_allowNull)
            {
                double nv = (double) _column.NullValue.doubleValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (sbyte) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (sbyte) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a float slice into an sbyte maximum with a truncating store, so -7.8f becomes -7.
        /// </summary>
        internal unsafe override sbyte Accumulate(sbyte acc, float[] values, int offset, int count)
        {

            if (_allowNull)
            {
                float nv = (float) _column.NullValue.floatValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (sbyte) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (sbyte) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over floats into an sbyte accumulator.
        /// </summary>
        internal unsafe override sbyte Accumulate(sbyte acc, float *values, long count)
        {
            // Run through and search for max element
            float* p = values + count;

            if (_allowNull)
            {
                float nv = (float) _column.NullValue.floatValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (sbyte) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (sbyte) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a decimal slice into an sbyte maximum. The (sbyte) conversion happens before the
        /// test and throws OverflowException when the integer part lies outside -128..127, so
        /// 127.9m converts to 127 while 128m throws.
        /// </summary>
        internal unsafe override sbyte Accumulate(sbyte acc, decimal[] values, int offset, int count)
        {

            if (_allowNull)
            {
                decimal nv = (decimal) _column.NullValue.decimalValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < (sbyte) values[offset + k])
                        acc = (sbyte) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < (sbyte) values[offset + k])
                        acc = (sbyte) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over decimals, converting and range-checking each element before it is
        /// compared.
        /// </summary>
        internal unsafe override sbyte Accumulate(sbyte acc, decimal *values, long count)
        {
            // Run through and search for max element
            decimal* p = values + count;

            if (_allowNull)
            {
                decimal nv = (decimal) _column.NullValue.decimalValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < (sbyte) *values)
                        acc = (sbyte) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < (sbyte) *values)
                        acc = (sbyte) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Seeds a byte maximum with byte.MinValue, which is 0. The accumulator starts at the
        /// bottom of its unsigned range, so an element that is not greater than 0 never replaces
        /// it.
        /// </summary>
        internal override void InitAccumulator(out byte acc)
        {
            acc = byte.MinValue;
            _accInitialized = !_isString;
        }

        /// <summary>
        /// Folds a long slice into a byte maximum. acc is promoted to long, so negative elements
        /// never pass the test against a 0 seed. Example: acc = 0, values {-9, 17} returns 17.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, long[] values, int offset, int count)
        {
            if (_allowNull)
            {
                long nv = (long) _column.NullValue.longValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (byte) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (byte) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over longs into a byte accumulator.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, long *values, long count)
        {
            // Run through and search for max element
            long* p = values + count;

            if (_allowNull)
            {
                long nv = (long) _column.NullValue.longValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (byte) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (byte) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds an int slice into a byte maximum. Example: values {-1, 0} leave an acc of 0
        /// unchanged, since neither is greater.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, int[] values, int offset, int count)
        {

            if (_allowNull)
            {
                int nv = (int) _column.NullValue.intValue;

                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (byte) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (byte) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over ints into a byte accumulator.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, int *values, long count)
        {
            // Run through and search for max element
            int* p = values + count;

            if (_allowNull)
            {
                int nv = (int) _column.NullValue.intValue;

                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (byte) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (byte) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a short slice into a byte maximum, comparing in int, so negative shorts stay below
        /// a 0 seed.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                short nv = (short) _column.NullValue.shortValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (byte) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (byte) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over shorts into a byte accumulator.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, short *values, long count)
        {
            // Run through and search for max element
            short* p = values + count;

            if (_allowNull)
            {
                short nv = (short) _column.NullValue.shortValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (byte) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (byte) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds an sbyte slice into a byte maximum. Both sides promote to int, so negative sbytes
        /// compare below 0 and are passed over. Example: acc = 0, values {-5, 6} returns 6.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, sbyte[] values, int offset, int count)
        {

            if (_allowNull)
            {
                sbyte nv = (sbyte) _column.NullValue.sbyteValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (byte) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (byte) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over sbytes into a byte accumulator.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, sbyte *values, long count)
        {
            // Run through and search for max element
            sbyte* p = values + count;

            if (_allowNull)
            {
                sbyte nv = (sbyte) _column.NullValue.sbyteValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (byte) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (byte) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a byte slice into a byte maximum with no conversion. Example: values {3, 250, 17}
        /// give 250.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, byte[] values, int offset, int count)
        {

            if (_allowNull)
            {
                byte nv = (byte) _column.NullValue.byteValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form of the byte-to-byte scan, one byte per element.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, byte *values, long count)
        {
            // Run through and search for max element
            byte* p = values + count;

            if (_allowNull)
            {
                byte nv = (byte) _column.NullValue.byteValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a char slice into a byte maximum by code unit. Example: 'z' gives 122.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, char[] values, int offset, int count)
        {

            if (_allowNull)
            {
                char nv = (char) _column.NullValue.charValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (byte) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (byte) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over chars into a byte accumulator.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, char *values, long count)
        {
            // Run through and search for max element
            char* p = values + count;

            if (_allowNull)
            {
                char nv = (char) _column.NullValue.charValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (byte) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (byte) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a double slice into a byte maximum with a truncating store, so 99.99 is stored as
        /// 99. A negative element such as -0.5 never beats a 0 seed.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, double[] values, int offset, int count)
        {

            if (_allowNull)
            {
                double nv = (double) _column.NullValue.doubleValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (byte) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (byte) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over doubles into a byte accumulator.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, double *values, long count)
        {
            // Run through and search for max element
            double* p = values + count;

            if (_allowNull)
            {
                double nv = (double) _column.NullValue.doubleValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (byte) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (byte) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a float slice into a byte maximum. Example: acc = 0, element 0.7f: the test 0 &lt;
        /// 0.7 passes, and truncation then stores 0.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, float[] values, int offset, int count)
        {

            if (_allowNull)
            {
                float nv = (float) _column.NullValue.floatValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (byte) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (byte) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over floats into a byte accumulator.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, float *values, long count)
        {
            // Run through and search for max element
            float* p = values + count;

            if (_allowNull)
            {
                float nv = (float) _column.NullValue.floatValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (byte) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (byte) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a decimal slice into a byte maximum. The (byte) conversion runs before the test,
        /// so 255.5m compares as 255, while elements well outside 0..255, such as 300m or -2m,
        /// throw OverflowException.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, decimal[] values, int offset, int count)
        {

            if (_allowNull)
            {
                decimal nv = (decimal) _column.NullValue.decimalValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < (byte) values[offset + k])
                        acc = (byte) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < (byte) values[offset + k])
                        acc = (byte) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over decimals into a byte accumulator, with the same conversion before each
        /// comparison.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, decimal *values, long count)
        {
            // Run through and search for max element
            decimal* p = values + count;

            if (_allowNull)
            {
                decimal nv = (decimal) _column.NullValue.decimalValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < (byte) *values)
                        acc = (byte) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < (byte) *values)
                        acc = (byte) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Seeds a char maximum with char.MinValue, code unit 0.
        /// </summary>
        internal override void InitAccumulator(out char acc)
        {
            acc = char.MinValue;
            _accInitialized = !_isString;
        }

        /// <summary>
        /// Folds a long slice into a char maximum. acc is promoted to long for the comparison, and
        /// the winner is stored with (char). Example: values {65, 66} give 'B'.
        /// </summary>
        internal unsafe override char Accumulate(char acc, long[] values, int offset, int count)
        {
            if (_allowNull)
            {
                long nv = (long) _column.NullValue.longValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (char) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (char) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over longs into a char accumulator.
        /// </summary>
        internal unsafe override char Accumulate(char acc, long *values, long count)
        {
            // Run through and search for max element
            long* p = values + count;

            if (_allowNull)
            {
                long nv = (long) _column.NullValue.longValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (char) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (char) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds an int slice into a char maximum. Negative ints never beat the code-unit-0 seed.
        /// </summary>
        internal unsafe override char Accumulate(char acc, int[] values, int offset, int count)
        {

            if (_allowNull)
            {
                int nv = (int) _column.NullValue.intValue;

                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (char) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (char) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over ints into a char accumulator.
        /// </summary>
        internal unsafe override char Accumulate(char acc, int *values, long count)
        {
            // Run through and search for max element
            int* p = values + count;

            if (_allowNull)
            {
                int nv = (int) _column.NullValue.intValue;

                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (char) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (char) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a short slice into a char maximum, comparing in int, so negative shorts stay below
        /// the seed.
        /// </summary>
        internal unsafe override char Accumulate(char acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                short nv = (short) _column.NullValue.shortValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (char) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (char) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over shorts into a char accumulator.
        /// </summary>
        internal unsafe override char Accumulate(char acc, short *values, long count)
        {
            // Run through and search for max element
            short* p = values + count;

            if (_allowNull)
            {
                short nv = (short) _column.NullValue.shortValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (char) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (char) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds an sbyte slice into a char maximum. Negative sbytes never beat the code-unit-0
        /// seed.
        /// </summary>
        internal unsafe override char Accumulate(char acc, sbyte[] values, int offset, int count)
        {

            if (_allowNull)
            {
                sbyte nv = (sbyte) _column.NullValue.sbyteValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (char) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (char) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over sbytes into a char accumulator.
        /// </summary>
        internal unsafe override char Accumulate(char acc, sbyte *values, long count)
        {
            // Run through and search for max element
            sbyte* p = values + count;

            if (_allowNull)
            {
                sbyte nv = (sbyte) _column.NullValue.sbyteValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (char) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (char) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a byte slice into a char maximum. 0..255 is stored exactly as a code unit, so 200
        /// gives code unit 200.
        /// </summary>
        internal unsafe override char Accumulate(char acc, byte[] values, int offset, int count)
        {

            if (_allowNull)
            {
                byte nv = (byte) _column.NullValue.byteValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (char) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (char) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over bytes into a char accumulator.
        /// </summary>
        internal unsafe override char Accumulate(char acc, byte *values, long count)
        {
            // Run through and search for max element
            byte* p = values + count;

            if (_allowNull)
            {
                byte nv = (byte) _column.NullValue.byteValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (char) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (char) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a char slice into a char maximum with no conversion. Example: values {'q', 'Q'}
        /// give 'q' (113 &gt; 81).
        /// </summary>
        internal unsafe override char Accumulate(char acc, char[] values, int offset, int count)
        {

            if (_allowNull)
            {
                char nv = (char) _column.NullValue.charValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form of the char-to-char scan, 2 bytes per element.
        /// </summary>
        internal unsafe override char Accumulate(char acc, char *values, long count)
        {
            // Run through and search for max element
            char* p = values + count;

            if (_allowNull)
            {
                char nv = (char) _column.NullValue.charValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a double slice into a char maximum. A winner is converted to ushort and then to
        /// char, which drops the fraction, so 66.7 gives code unit 66 ('B').
        /// </summary>
        internal unsafe override char Accumulate(char acc, double[] values, int offset, int count)
        {

            if (_allowNull)
            {
                double nv = (double) _column.NullValue.doubleValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (char) (ushort) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (char) (ushort) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over doubles, storing through the same ushort step.
        /// </summary>
        internal unsafe override char Accumulate(char acc, double *values, long count)
        {
            // Run through and search for max element
            double* p = values + count;

            if (_allowNull)
            {
                double nv = (double) _column.NullValue.doubleValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (char) (ushort) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (char) (ushort) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a float slice into a char maximum using the same two-step conversion, so 97.2f
        /// gives 'a'.
        /// </summary>
        internal unsafe override char Accumulate(char acc, float[] values, int offset, int count)
        {

            if (_allowNull)
            {
                float nv = (float) _column.NullValue.floatValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (char) (ushort) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (char) (ushort) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over floats into a char accumulator.
        /// </summary>
        internal unsafe override char Accumulate(char acc, float *values, long count)
        {
            // Run through and search for max element
            float* p = values + count;

            if (_allowNull)
            {
                float nv = (float) _column.NullValue.floatValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (char) (ushort) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (char) (ushort) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a decimal slice into a char maximum. (char) on a decimal truncates toward zero and
        /// throws OverflowException outside 0..65535, and it runs before the comparison, so 70000m
        /// throws.
        /// </summary>
        internal unsafe override char Accumulate(char acc, decimal[] values, int offset, int count)
        {

            if (_allowNull)
            {
                decimal nv = (decimal) _column.NullValue.decimalValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < (char) values[offset + k])
                        acc = (char) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < (char) values[offset + k])
                        acc = (char) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over decimals into a char accumulator.
        /// </summary>
        internal unsafe override char Accumulate(char acc, decimal *values, long count)
        {
            // Run through and search for max element
            decimal* p = values + count;

            if (_allowNull)
            {
                decimal nv = (decimal) _column.NullValue.decimalValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < (char) *values)
                        acc = (char) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < (char) *values)
                        acc = (char) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Seeds a double maximum with double.MinValue, the most negative finite double (about
        /// -1.8e308), not the smallest positive one. Any larger finite element beats it, while NaN
        /// and negative infinity do not.
        /// </summary>
        internal override void InitAccumulator(out double acc)
        {
            acc = double.MinValue;
            _accInitialized = !_isString;
        }

        /// <summary>
        /// Folds a long slice into a double maximum. Each element is converted to double for both
        /// the comparison and the store. Example: from double.MinValue, values {-4, 2} give 2.0.
        /// </summary>
        internal unsafe override double Accumulate(double acc, long[] values, int offset, int count)
        {
            if (_allowNull)
            {
                long nv = (long) _column.NullValue.longValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (double) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (double) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over longs into a double accumulator.
        /// </summary>
        internal unsafe override double Accumulate(double acc, long *values, long count)
        {
            // Run through and search for max element
            long* p = values + count;

            if (_allowNull)
            {
                long nv = (long) _column.NullValue.longValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (double) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (double) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds an int slice into a double maximum, converting exactly. Example: values {-1,
        /// 1000000} give 1000000.0.
        /// </summary>
        internal unsafe override double Accumulate(double acc, int[] values, int offset, int count)
        {

            if (_allowNull)
            {
                int nv = (int) _column.NullValue.intValue;

                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (double) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (double) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over ints into a double accumulator.
        /// </summary>
        internal unsafe override double Accumulate(double acc, int *values, long count)
        {
            // Run through and search for max element
            int* p = values + count;

            if (_allowNull)
            {
                int nv = (int) _column.NullValue.intValue;

                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (double) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (double) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a short slice into a double maximum; every short is exactly representable.
        /// </summary>
        internal unsafe override double Accumulate(double acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                short nv = (short) _column.NullValue.shortValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (double) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (double) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over shorts into a double accumulator.
        /// </summary>
        internal unsafe override double Accumulate(double acc, short *values, long count)
        {
            // Run through and search for max element
            short* p = values + count;

            if (_allowNull)
            {
                short nv = (short) _column.NullValue.shortValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (double) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (double) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds an sbyte slice into a double maximum, converting exactly.
        /// </summary>
        internal unsafe override double Accumulate(double acc, sbyte[] values, int offset, int count)
        {

            if (_allowNull)
            {
                sbyte nv = (sbyte) _column.NullValue.sbyteValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (double) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (double) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over sbytes into a double accumulator.
        /// </summary>
        internal unsafe override double Accumulate(double acc, sbyte *values, long count)
        {
            // Run through and search for max element
            sbyte* p = values + count;

            if (_allowNull)
            {
                sbyte nv = (sbyte) _column.NullValue.sbyteValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (double) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (double) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a byte slice into a double maximum, converting exactly.
        /// </summary>
        internal unsafe override double Accumulate(double acc, byte[] values, int offset, int count)
        {

            if (_allowNull)
            {
                byte nv = (byte) _column.NullValue.byteValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (double) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (double) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over bytes into a double accumulator.
        /// </summary>
        internal unsafe override double Accumulate(double acc, byte *values, long count)
        {
            // Run through and search for max element
            byte* p = values + count;

            if (_allowNull)
            {
                byte nv = (byte) _column.NullValue.byteValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (double) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (double) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a char slice into a double maximum holding the code unit, so '~' gives 126.0.
        /// </summary>
        internal unsafe override double Accumulate(double acc, char[] values, int offset, int count)
        {

            if (_allowNull)
            {
                char nv = (char) _column.NullValue.charValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (double) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (double) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over chars into a double accumulator.
        /// </summary>
        internal unsafe override double Accumulate(double acc, char *values, long count)
        {
            // Run through and search for max element
            char* p = values + count;

            if (_allowNull)
            {
                char nv = (char) _column.NullValue.charValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (double) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (double) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a double slice into a double maximum with no conversion. NaN elements fail the
        /// test and are skipped, and positive infinity, once taken, stays because nothing is
        /// greater.
        /// </summary>
        internal unsafe override double Accumulate(double acc, double[] values, int offset, int count)
        {

            if (_allowNull)
            {
                double nv = (double) _column.NullValue.doubleValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (double) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (double) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form of the double-to-double scan, 8 bytes per element.
        /// </summary>
        internal unsafe override double Accumulate(double acc, double *values, long count)
        {
            // Run through and search for max element
            double* p = values + count;

            if (_allowNull)
            {
                double nv = (double) _column.NullValue.doubleValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (double) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (double) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a float slice into a double maximum; float widens exactly to double.
        /// </summary>
        internal unsafe override double Accumulate(double acc, float[] values, int offset, int count)
        {

            if (_allowNull)
            {
                float nv = (float) _column.NullValue.floatValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (double) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (double) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over floats into a double accumulator.
        /// </summary>
        internal unsafe override double Accumulate(double acc, float *values, long count)
        {
            // Run through and search for max element
            float* p = values + count;

            if (_allowNull)
            {
                float nv = (float) _column.NullValue.floatValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (double) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (double) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a decimal slice into a double maximum. Each element is converted to double for
        /// both comparing and storing; that conversion does not throw but may round, so 0.1m
        /// becomes the nearest double.
        /// </summary>
        internal unsafe override double Accumulate(double acc, decimal[] values, int offset, int count)
        {

            if (_allowNull)
            {
                decimal nv = (decimal) _column.NullValue.decimalValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < (double) (double) values[offset + k])
                        acc = (double) (double) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < (double) (double) values[offset + k])
                        acc = (double) (double) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over decimals into a double accumulator, 16 bytes per element.
        /// </summary>
        internal unsafe override double Accumulate(double acc, decimal *values, long count)
        {
            // Run through and search for max element
            decimal* p = values + count;

            if (_allowNull)
            {
                decimal nv = (decimal) _column.NullValue.decimalValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < (double) (double) *values)
                        acc = (double) (double) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < (double) (double) *values)
                        acc = (double) (double) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Seeds a float maximum with float.MinValue, the most negative finite float (about
        /// -3.4e38).
        /// </summary>
        internal override void InitAccumulator(out float acc)
        {
            acc = float.MinValue;
            _accInitialized = !_isString;
        }

        /// <summary>
        /// Folds a long slice into a float maximum. The element is converted to float through C#'s
        /// implicit long-to-float conversion for the comparison, and converted again for the store.
        /// </summary>
        internal unsafe override float Accumulate(float acc, long[] values, int offset, int count)
        {
            if (_allowNull)
            {
                long nv = (long) _column.NullValue.longValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (float) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (float) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over longs into a float accumulator.
        /// </summary>
        internal unsafe override float Accumulate(float acc, long *values, long count)
        {
            // Run through and search for max element
            long* p = values + count;

            if (_allowNull)
            {
                long nv = (long) _column.NullValue.longValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (float) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (float) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds an int slice into a float maximum, comparing and storing as float.
        /// </summary>
        internal unsafe override float Accumulate(float acc, int[] values, int offset, int count)
        {

            if (_allowNull)
            {
                int nv = (int) _column.NullValue.intValue;

                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (float) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (float) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over ints into a float accumulator.
        /// </summary>
        internal unsafe override float Accumulate(float acc, int *values, long count)
        {
            // Run through and search for max element
            int* p = values + count;

            if (_allowNull)
            {
                int nv = (int) _column.NullValue.intValue;

                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (float) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (float) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a short slice into a float maximum; every short converts exactly.
        /// </summary>
        internal unsafe override float Accumulate(float acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                short nv = (short) _column.NullValue.shortValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (float) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (float) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over shorts into a float accumulator.
        /// </summary>
        internal unsafe override float Accumulate(float acc, short *values, long count)
        {
            // Run through and search for max element
            short* p = values + count;

            if (_allowNull)
            {
                short nv = (short) _column.NullValue.shortValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (float) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (float) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds an sbyte slice into a float maximum, converting exactly.
        /// </summary>
        internal unsafe override float Accumulate(float acc, sbyte[] values, int offset, int count)
        {

            if (_allowNull)
            {
                sbyte nv = (sbyte) _column.NullValue.sbyteValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (float) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (float) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over sbytes into a float accumulator.
        /// </summary>
        internal unsafe override float Accumulate(float acc, sbyte *values, long count)
        {
            // Run through and search for max element
            sbyte* p = values + count;

            if (_allowNull)
            {
                sbyte nv = (sbyte) _column.NullValue.sbyteValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (float) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (float) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a byte slice into a float maximum, converting exactly.
        /// </summary>
        internal unsafe override float Accumulate(float acc, byte[] values, int offset, int count)
        {

            if (_allowNull)
            {
                byte nv = (byte) _column.NullValue.byteValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (float) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (float) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over bytes into a float accumulator.
        /// </summary>
        internal unsafe override float Accumulate(float acc, byte *values, long count)
        {
            // Run through and search for max element
            byte* p = values + count;

            if (_allowNull)
            {
                byte nv = (byte) _column.NullValue.byteValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (float) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (float) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a char slice into a float maximum holding the code unit.
        /// </summary>
        internal unsafe override float Accumulate(float acc, char[] values, int offset, int count)
        {

            if (_allowNull)
            {
                char nv = (char) _column.NullValue.charValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (float) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (float) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over chars into a float accumulator.
        /// </summary>
        internal unsafe override float Accumulate(float acc, char *values, long count)
        {
            // Run through and search for max element
            char* p = values + count;

            if (_allowNull)
            {
                char nv = (char) _column.NullValue.charValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (float) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (float) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a double slice into a float maximum. acc widens to double for the test, and the
        /// winner is rounded to float on store, so 1.5 is stored exactly as 1.5f.
        /// </summary>
        internal unsafe override float Accumulate(float acc, double[] values, int offset, int count)
        {

            if (_allowNull)
            {
                double nv = (double) _column.NullValue.doubleValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (float) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (float) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over doubles into a float accumulator.
        /// </summary>
        internal unsafe override float Accumulate(float acc, double *values, long count)
        {
            // Run through and search for max element
            double* p = values + count;

            if (_allowNull)
            {
                double nv = (double) _column.NullValue.doubleValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (float) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (float) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a float slice into a float maximum with no change of type. NaN elements never pass
        /// the test.
        /// </summary>
        internal unsafe override float Accumulate(float acc, float[] values, int offset, int count)
        {

            if (_allowNull)
            {
                float nv = (float) _column.NullValue.floatValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (float) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (float) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form of the float-to-float scan, 4 bytes per element.
        /// </summary>
        internal unsafe override float Accumulate(float acc, float *values, long count)
        {
            // Run through and search for max element
            float* p = values + count;

            if (_allowNull)
            {
                float nv = (float) _column.NullValue.floatValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (float) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (float) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a decimal slice into a float maximum. Each element is converted to float for both
        /// the comparison and the store, without throwing, so 2.5m compares as 2.5f.
        /// </summary>
        internal unsafe override float Accumulate(float acc, decimal[] values, int offset, int count)
        {

            if (_allowNull)
            {
                decimal nv = (decimal) _column.NullValue.decimalValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < (float) (float) values[offset + k])
                        acc = (float) (float) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < (float) (float) values[offset + k])
                        acc = (float) (float) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over decimals into a float accumulator.
        /// </summary>
        internal unsafe override float Accumulate(float acc, decimal *values, long count)
        {
            // Run through and search for max element
            decimal* p = values + count;

            if (_allowNull)
            {
                decimal nv = (decimal) _column.NullValue.decimalValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < (float) (float) *values)
                        acc = (float) (float) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < (float) (float) *values)
                        acc = (float) (float) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Seeds a decimal maximum with decimal.MinValue (-79228162514264337593543950335), the
        /// lowest decimal.
        /// </summary>
        internal override void InitAccumulator(out decimal acc)
        {
            acc = decimal.MinValue;
            _accInitialized = !_isString;
        }

        /// <summary>
        /// Folds a long slice into a decimal maximum. long converts to decimal implicitly and
        /// exactly, so the result equals the largest long read.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, long[] values, int offset, int count)
        {
            if (_allowNull)
            {
                long nv = (long) _column.NullValue.longValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (decimal) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (decimal) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over longs into a decimal accumulator.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, long *values, long count)
        {
            // Run through and search for max element
            long* p = values + count;

            if (_allowNull)
            {
                long nv = (long) _column.NullValue.longValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (decimal) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (decimal) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds an int slice into a decimal maximum, converting exactly.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, int[] values, int offset, int count)
        {

            if (_allowNull)
            {
                int nv = (int) _column.NullValue.intValue;

                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (decimal) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (decimal) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over ints into a decimal accumulator.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, int *values, long count)
        {
            // Run through and search for max element
            int* p = values + count;

            if (_allowNull)
            {
                int nv = (int) _column.NullValue.intValue;

                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (decimal) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (decimal) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a short slice into a decimal maximum, converting exactly.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                short nv = (short) _column.NullValue.shortValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (decimal) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (decimal) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over shorts into a decimal accumulator.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, short *values, long count)
        {
            // Run through and search for max element
            short* p = values + count;

            if (_allowNull)
            {
                short nv = (short) _column.NullValue.shortValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (decimal) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (decimal) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds an sbyte slice into a decimal maximum, converting exactly.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, sbyte[] values, int offset, int count)
        {

            if (_allowNull)
            {
                sbyte nv = (sbyte) _column.NullValue.sbyteValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (decimal) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (decimal) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over sbytes into a decimal accumulator.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, sbyte *values, long count)
        {
            // Run through and search for max element
            sbyte* p = values + count;

            if (_allowNull)
            {
                sbyte nv = (sbyte) _column.NullValue.sbyteValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (decimal) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (decimal) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a byte slice into a decimal maximum, converting exactly.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, byte[] values, int offset, int count)
        {

            if (_allowNull)
            {
                byte nv = (byte) _column.NullValue.byteValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (decimal) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (decimal) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over bytes into a decimal accumulator.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, byte *values, long count)
        {
            // Run through and search for max element
            byte* p = values + count;

            if (_allowNull)
            {
                byte nv = (byte) _column.NullValue.byteValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (decimal) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (decimal) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a char slice into a decimal maximum; C# converts char to decimal implicitly as its
        /// code unit.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, char[] values, int offset, int count)
        {

            if (_allowNull)
            {
                char nv = (char) _column.NullValue.charValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = (decimal) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = (decimal) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over chars into a decimal accumulator.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, char *values, long count)
        {
            // Run through and search for max element
            char* p = values + count;

            if (_allowNull)
            {
                char nv = (char) _column.NullValue.charValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = (decimal) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = (decimal) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a double slice into a decimal maximum. acc is converted to double for the test, so
        /// decimal.MinValue compares as about -7.9e28. A winner is converted with (decimal), which
        /// throws OverflowException for infinity or magnitudes above about 7.9e28. NaN fails the
        /// test and is skipped. Example: 2.25 is stored as 2.25m.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, double[] values, int offset, int count)
        {

            if (_allowNull)
            {
                double nv = (double) _column.NullValue.doubleValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if ((double) acc < values[offset + k])
                        acc = (decimal) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if ((double) acc < values[offset + k])
                        acc = (decimal) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over doubles into a decimal accumulator, with the same overflow rule on
        /// store.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, double *values, long count)
        {
            // Run through and search for max element
            double* p = values + count;

            if (_allowNull)
            {
                double nv = (double) _column.NullValue.doubleValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if ((double) acc < *values)
                        acc = (decimal) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if ((double) acc < *values)
                        acc = (decimal) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a float slice into a decimal maximum. acc is converted to float for the test, and
        /// a winner is converted with (decimal), which throws OverflowException for infinity and
        /// skips NaN as the double form does.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, float[] values, int offset, int count)
        {

            if (_allowNull)
            {
                float nv = (float) _column.NullValue.floatValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if ((float) acc < values[offset + k])
                        acc = (decimal) values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if ((float) acc < values[offset + k])
                        acc = (decimal) values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form over floats into a decimal accumulator.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, float *values, long count)
        {
            // Run through and search for max element
            float* p = values + count;

            if (_allowNull)
            {
                float nv = (float) _column.NullValue.floatValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if ((float) acc < *values)
                        acc = (decimal) *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if ((float) acc < *values)
                        acc = (decimal) *values;
                }
            }

            return acc;
        }

        /// <summary>
        /// Folds a decimal slice into a decimal maximum with exact comparison and no conversion.
        /// 1.10m and 1.1m compare equal, so the earlier one is kept.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, decimal[] values, int offset, int count)
        {
            if (_allowNull)
            {
                decimal nv = (decimal) _column.NullValue.decimalValue;
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (nv == values[offset + k])
                        _curGroupNullsCount++;
                    else if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            else
            {
                for (int k = 0; k < count && !_cancelled; k++)
                {
                    if (acc < values[offset + k])
                        acc = values[offset + k];
                }
            }

            return acc;
        }

        /// <summary>
        /// Pointer form of the decimal-to-decimal scan, 16 bytes per element; count 0 or less
        /// returns acc unchanged.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, decimal *values, long count)
        {
            // Run through and search for max element
            decimal* p = values + count;

            if (_allowNull)
            {
                decimal nv = (decimal) _column.NullValue.decimalValue;
                for (; values < p && !_cancelled; values++)
                {
                    if (nv == *values)
                        _curGroupNullsCount++;
                    else if (acc < *values)
                        acc = *values;
                }
            }

            else
            {
                for (; values < p && !_cancelled; values++)
                {
                    if (acc < *values)
                        acc = *values;
                }
            }

            return acc;
        }
        #endregion
    }
}
