/*
 * Implements a grouped Count aggregate: each group's result is its row count, minus the rows
 * holding the column's null sentinel when nulls are allowed. There is an Accumulate overload for
 * each of nine accumulator types paired with each of nine stored element types, in an
 * array-with-offset form and a raw-pointer form. Every overload leaves the accumulator untouched
 * and only adds sentinel matches to _curGroupNullsCount. The matching ResultAccumulator overload
 * then ignores its argument and derives the count from _curGroupLen and that tally, so all
 * Accumulate calls for a group have to come before its ResultAccumulator call. A set _cancelled
 * flag stops a scan between elements and leaves the tally partial.
 */
using SmartAssembly.Attributes;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace C1.DataEngine
{
    #region Count
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    partial class Count : GroupOperation
    {
        /// <summary>
        /// Passes the source column, the grouping column and the result column name straight to the
        /// base constructor.
        /// </summary>
        public Count(ColumnImpl column, IColumn groupBy, string resultColumn) : base(column, groupBy, resultColumn)
        {
            // The label is written after the base constructor has run, so it replaces any name the
            // base may have assigned during construction.
            _name = "Count";
        }

        /// <summary>
        /// This form relies on the base's parameterless constructor for column and grouping. Every
        /// Accumulate overload dereferences _column.NullValue whenever _allowNull is true, so
        /// _column has to be set before any such scan.
        /// </summary>
        public Count()
        {
            _name = "Count";
        }

        /// <summary>
        /// Returns long whichever ResultAccumulator overload computed the value. Callers therefore
        /// display the count as a 64-bit integer even when it was built in a byte, char, floating
        /// or decimal slot.
        /// </summary>
        public override Type GetResultDisplayType()
        {
            return typeof(long);
        }
        /// <summary>
        /// Long column, long accumulator. Counts how many of count elements starting at
        /// values[offset] equal the column's null sentinel, adding each hit to _curGroupNullsCount.
        /// acc comes back untouched because the count is rebuilt from _curGroupLen in
        /// ResultAccumulator. Example: values {7, N, 3, N}, offset 1, count 3 inspects N, 3, N and
        /// adds 2.
        /// </summary>
        internal override long Accumulate(long acc, long[] values, int offset, int count)
        {
            // With nulls disallowed nothing is read, not even _column, and the tally keeps
            // whatever value it already had. ResultAccumulator then reports the whole group
            // length.
            if (_allowNull)
            {
                // The sentinel is fetched once per call, outside the loop, using the long view of
                // NullValue so it matches the element type.
                long nullValue = _column.NullValue.longValue;
                // Cancellation is tested before every element, so a flag set mid-scan stops at the
                // next element and leaves a partial tally. A zero or negative count skips the
                // loop. Indices offset through offset+count-1 must lie inside the array, or an
                // IndexOutOfRangeException is thrown.
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            // Returning the incoming accumulator means a caller threading acc through successive
            // chunks of a group sees it unchanged; only the shared null tally moves.
            return acc;
        }
        /// <summary>
        /// Pointer form of the same scan for unmanaged long buffers. The caller must ensure that
        /// count readable longs start at values. count is a long here, so a buffer may go beyond
        /// the int range the array form is limited to.
        /// </summary>
        internal unsafe override long Accumulate(long acc, long* values, long count)
        {
            if (_allowNull)
            {
                // Pointer arithmetic scales by sizeof(long), so end lies count elements (8 * count
                // bytes) past the start. A zero or negative count leaves end at or before values,
                // and the loop body never runs.
                long* end = values + count;
                long nullValue = _column.NullValue.longValue;
                // The loop advances the parameter itself. Because values is a copy of the caller's
                // pointer, the caller's variable does not move.
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            // As in the array form, acc is unchanged. Repeated calls on consecutive buffers of one
            // group keep adding to _curGroupNullsCount.
            return acc;
        }

        /// <summary>
        /// Int column, long accumulator. Example: sentinel -1, values {5, -1, -1, 8}, offset 0,
        /// count 4 adds 2; for a 4-row group, ResultAccumulator later returns 4 - 2 = 2.
        /// </summary>
        internal override long Accumulate(long acc, int[] values, int offset, int count)
        {
            if (_allowNull)
            {
                // Each overload reads the NullValue field whose type equals the element type. Both
                // sides of == therefore share a type, and a conversion cannot make two distinct
                // stored values look equal.
                int nullValue = _column.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        /// <summary>
        /// Pointer twin of the int array scan; end is count ints, 4 * count bytes, past values.
        /// </summary>
        internal unsafe override long Accumulate(long acc, int* values, long count)
        {
            if (_allowNull)
            {
                int* end = values + count;
                int nullValue = _column.NullValue.intValue;
                // The address test comes before the _cancelled test, and both must hold before
                // *values is read. Once either fails, no further memory is touched.
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        /// <summary>
        /// For short elements, C# promotes both the sentinel and each element to int before ==.
        /// This keeps their values, so only an exact match is tallied.
        /// </summary>
        internal override long Accumulate(long acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                short nullValue = _column.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        /// <summary>
        /// Each pointer step moves 2 bytes, the size of a short, so a count of 1000 covers 2000
        /// bytes.
        /// </summary>
        internal unsafe override long Accumulate(long acc, short* values, long count)
        {
            if (_allowNull)
            {
                short* end = values + count;
                short nullValue = _column.NullValue.shortValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        /// <summary>
        /// sbyte elements are compared as signed values in the range -128 to 127 against the sbyte
        /// view of the sentinel. Every element equal to it adds one.
        /// </summary>
        internal override long Accumulate(long acc, sbyte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                sbyte nullValue = _column.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        /// <summary>
        /// One byte per step for sbyte, so end is exactly count bytes past values.
        /// </summary>
        internal unsafe override long Accumulate(long acc, sbyte* values, long count)
        {
            if (_allowNull)
            {
                sbyte* end = values + count;
                sbyte nullValue = _column.NullValue.sbyteValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        /// <summary>
        /// Byte storage uses the unsigned byteValue sentinel, range 0 to 255, and tallies exact
        /// matches.
        /// </summary>
        internal override long Accumulate(long acc, byte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                byte nullValue = _column.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override long Accumulate(long acc, byte* values, long count)
        {
            if (_allowNull)
            {
                // For byte buffers the element size is 1, so values + count is also the byte
                // address just past the last element read.
                byte* end = values + count;
                byte nullValue = _column.NullValue.byteValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        /// <summary>
        /// char elements are matched by UTF-16 code unit. == on char applies no culture or case
        /// rules, so 'a' and 'A' are different values here.
        /// </summary>
        internal override long Accumulate(long acc, char[] values, int offset, int count)
        {
            if (_allowNull)
            {
                char nullValue = _column.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        /// <summary>
        /// Each char step advances 2 bytes. As in every pointer overload, the loop stops when the
        /// address reaches end.
        /// </summary>
        internal unsafe override long Accumulate(long acc, char* values, long count)
        {
            if (_allowNull)
            {
                char* end = values + count;
                char nullValue = _column.NullValue.charValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }
        /// <summary>
        /// double elements use IEEE numeric ==, under which 0.0 and -0.0 are equal. If the sentinel
        /// is zero, either stored zero is tallied.
        /// </summary>
        internal override long Accumulate(long acc, double[] values, int offset, int count)
        {
            if (_allowNull)
            {
                double nullValue = _column.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        /// <summary>
        /// The pointer form over doubles steps 8 bytes at a time. Its comparison and early exit on
        /// _cancelled match the array form.
        /// </summary>
        internal unsafe override long Accumulate(long acc, double* values, long count)
        {
            if (_allowNull)
            {
                double* end = values + count;
                double nullValue = _column.NullValue.doubleValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        /// <summary>
        /// float elements are compared with the float view of the sentinel, so both operands stay
        /// float for the comparison.
        /// </summary>
        internal override long Accumulate(long acc, float[] values, int offset, int count)
        {
            if (_allowNull)
            {
                float nullValue = _column.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override long Accumulate(long acc, float* values, long count)
        {
            if (_allowNull)
            {
                float* end = values + count;
                // The float sentinel is read once for the whole buffer. A change to NullValue made
                // elsewhere during the scan is not seen until the next call.
                float nullValue = _column.NullValue.floatValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        /// <summary>
        /// decimal == compares numeric value, not scale. Stored 2.0m and 2.00m both match a
        /// sentinel of 2m.
        /// </summary>
        internal override long Accumulate(long acc, decimal[] values, int offset, int count)
        {
            if (_allowNull)
            {
                decimal nullValue = _column.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        /// <summary>
        /// Each decimal occupies 16 bytes, so end lies 16 * count bytes past values.
        /// </summary>
        internal unsafe override long Accumulate(long acc, decimal* values, long count)
        {
            if (_allowNull)
            {
                decimal* end = values + count;
                decimal nullValue = _column.NullValue.decimalValue;
                // Decimal comparison is the costliest of these element types, and the loop still
                // performs it once per element until cancelled.
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        // -------------------------------------------------------------------------------------
        internal override int Accumulate(int acc, long[] values, int offset, int count)
        {
            // From here the accumulator parameter and return type are int. The scan over long
            // elements is unchanged, and ResultAccumulator(int) later turns the tally into an int
            // count.
            if (_allowNull)
            {
                // The whole scan is skipped when nulls are disallowed, so no sentinel is read and
                // the tally is not touched.
                long nullValue = _column.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override int Accumulate(int acc, long* values, long count)
        {
            // The _allowNull test guards the whole pointer walk, so with nulls disallowed the
            // buffer is never dereferenced at all.
            if (_allowNull)
            {
                long* end = values + count;
                long nullValue = _column.NullValue.longValue;
                // Long sentinel against long elements under an int accumulator. The accumulator's
                // width has no bearing on the comparison.
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override int Accumulate(int acc, int[] values, int offset, int count)
        {
            // Chunk example: a 6-row group delivered in two calls of 3, {N, 2, N} then {4, N, 9},
            // adds 2 and then 1. That leaves 3 in _curGroupNullsCount for ResultAccumulator to
            // read.
            if (_allowNull)
            {
                int nullValue = _column.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override int Accumulate(int acc, int* values, long count)
        {
            if (_allowNull)
            {
                // With count equal to 0, end equals values and the loop exits on its first test,
                // leaving the tally as it was.
                int* end = values + count;
                int nullValue = _column.NullValue.intValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        /// <summary>
        /// Short column, int accumulator: the short sentinel is compared against each short
        /// element, exactly as with the long accumulator.
        /// </summary>
        internal override int Accumulate(int acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                short nullValue = _column.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override int Accumulate(int acc, short* values, long count)
        {
            if (_allowNull)
            {
                short* end = values + count;
                short nullValue = _column.NullValue.shortValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override int Accumulate(int acc, sbyte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                sbyte nullValue = _column.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override int Accumulate(int acc, sbyte* values, long count)
        {
            if (_allowNull)
            {
                sbyte* end = values + count;
                sbyte nullValue = _column.NullValue.sbyteValue;
                // Passing the same rows twice counts their sentinels twice. Each row of a group
                // should go through Accumulate once, or the tally can exceed the group length.
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override int Accumulate(int acc, byte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                byte nullValue = _column.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override int Accumulate(int acc, byte* values, long count)
        {
            if (_allowNull)
            {
                byte* end = values + count;
                byte nullValue = _column.NullValue.byteValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override int Accumulate(int acc, char[] values, int offset, int count)
        {
            if (_allowNull)
            {
                char nullValue = _column.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override int Accumulate(int acc, char* values, long count)
        {
            if (_allowNull)
            {
                char* end = values + count;
                char nullValue = _column.NullValue.charValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        /// <summary>
        /// Double column, int accumulator. The accumulator never meets the element values, so no
        /// double-to-int conversion happens in this scan.
        /// </summary>
        internal override int Accumulate(int acc, double[] values, int offset, int count)
        {
            if (_allowNull)
            {
                double nullValue = _column.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override int Accumulate(int acc, double* values, long count)
        {
            if (_allowNull)
            {
                double* end = values + count;
                double nullValue = _column.NullValue.doubleValue;
                // Doubles are read in place through the pointer and not copied into a managed
                // array first.
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override int Accumulate(int acc, float[] values, int offset, int count)
        {
            if (_allowNull)
            {
                float nullValue = _column.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override int Accumulate(int acc, float* values, long count)
        {
            if (_allowNull)
            {
                float* end = values + count;
                float nullValue = _column.NullValue.floatValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        /// <summary>
        /// Decimal elements under an int accumulator: each hit still adds one to the shared tally,
        /// independent of acc's type.
        /// </summary>
        internal override int Accumulate(int acc, decimal[] values, int offset, int count)
        {
            if (_allowNull)
            {
                decimal nullValue = _column.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        /// <summary>
        /// Pointer decimal scan for the int accumulator; acc is returned as received.
        /// </summary>
        internal unsafe override int Accumulate(int acc, decimal* values, long count)
        {
            if (_allowNull)
            {
                decimal* end = values + count;
                decimal nullValue = _column.NullValue.decimalValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }
        // -------------------------------------------------------------------------------------
        internal override short Accumulate(short acc, long[] values, int offset, int count)
        {
            // Short accumulator. acc is never incremented here, so its small range plays no part
            // in the scan; the count becomes a short only in ResultAccumulator(short).
            if (_allowNull)
            {
                long nullValue = _column.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            // Whatever short value came in goes back out. For Count, the returned accumulator
            // carries no information.
            return acc;
        }
        internal unsafe override short Accumulate(short acc, long* values, long count)
        {
            if (_allowNull)
            {
                long* end = values + count;
                long nullValue = _column.NullValue.longValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override short Accumulate(short acc, int[] values, int offset, int count)
        {
            // With count 0 no element is indexed, so even an offset equal to the array length is
            // not dereferenced and the tally stays unchanged.
            if (_allowNull)
            {
                int nullValue = _column.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override short Accumulate(short acc, int* values, long count)
        {
            if (_allowNull)
            {
                int* end = values + count;
                int nullValue = _column.NullValue.intValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override short Accumulate(short acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                short nullValue = _column.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override short Accumulate(short acc, short* values, long count)
        {
            if (_allowNull)
            {
                short* end = values + count;
                short nullValue = _column.NullValue.shortValue;
                // Short sentinel for short pointers. A cancellation seen on the first test returns
                // immediately with the tally untouched.
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override short Accumulate(short acc, sbyte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                sbyte nullValue = _column.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override short Accumulate(short acc, sbyte* values, long count)
        {
            if (_allowNull)
            {
                sbyte* end = values + count;
                sbyte nullValue = _column.NullValue.sbyteValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override short Accumulate(short acc, byte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                // Byte sentinel against byte elements under a short accumulator; the comparison is
                // exact.
                byte nullValue = _column.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override short Accumulate(short acc, byte* values, long count)
        {
            if (_allowNull)
            {
                byte* end = values + count;
                byte nullValue = _column.NullValue.byteValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override short Accumulate(short acc, char[] values, int offset, int count)
        {
            if (_allowNull)
            {
                char nullValue = _column.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override short Accumulate(short acc, char* values, long count)
        {
            // This pointer overload sits in the short-accumulator block, but it reads char
            // elements and compares them with the char sentinel.
            if (_allowNull)
            {
                char* end = values + count;
                char nullValue = _column.NullValue.charValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override short Accumulate(short acc, double[] values, int offset, int count)
        {
            if (_allowNull)
            {
                double nullValue = _column.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override short Accumulate(short acc, double* values, long count)
        {
            if (_allowNull)
            {
                double* end = values + count;
                double nullValue = _column.NullValue.doubleValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override short Accumulate(short acc, float[] values, int offset, int count)
        {
            if (_allowNull)
            {
                // Float elements under a short accumulator: the tally is an integer count of exact
                // float matches and involves no float arithmetic.
                float nullValue = _column.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override short Accumulate(short acc, float* values, long count)
        {
            if (_allowNull)
            {
                float* end = values + count;
                float nullValue = _column.NullValue.floatValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override short Accumulate(short acc, decimal[] values, int offset, int count)
        {
            if (_allowNull)
            {
                decimal nullValue = _column.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            // The array scan returns only after the last index or a cancellation; in both cases
            // acc is unchanged.
            return acc;
        }
        /// <summary>
        /// Pointer decimal scan for a short accumulator, stepping 16 bytes per element.
        /// </summary>
        internal unsafe override short Accumulate(short acc, decimal* values, long count)
        {
            if (_allowNull)
            {
                decimal* end = values + count;
                decimal nullValue = _column.NullValue.decimalValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }
        // -------------------------------------------------------------------------------------
        internal override sbyte Accumulate(sbyte acc, long[] values, int offset, int count)
        {
            // Sbyte accumulator. As with the wider types, the running count lives in
            // _curGroupNullsCount and not in acc.
            if (_allowNull)
            {
                long nullValue = _column.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            // Returning the sbyte unchanged keeps the accumulator protocol uniform across
            // aggregates that do fold values into acc.
            return acc;
        }
        internal unsafe override sbyte Accumulate(sbyte acc, long* values, long count)
        {
            if (_allowNull)
            {
                long* end = values + count;
                long nullValue = _column.NullValue.longValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override sbyte Accumulate(sbyte acc, int[] values, int offset, int count)
        {
            if (_allowNull)
            {
                int nullValue = _column.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        /// <summary>
        /// Int elements read through a pointer under an sbyte accumulator; end is 4 * count bytes
        /// ahead.
        /// </summary>
        internal unsafe override sbyte Accumulate(sbyte acc, int* values, long count)
        {
            if (_allowNull)
            {
                int* end = values + count;
                int nullValue = _column.NullValue.intValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override sbyte Accumulate(sbyte acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                short nullValue = _column.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override sbyte Accumulate(sbyte acc, short* values, long count)
        {
            if (_allowNull)
            {
                short* end = values + count;
                short nullValue = _column.NullValue.shortValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override sbyte Accumulate(sbyte acc, sbyte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                sbyte nullValue = _column.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        /// <summary>
        /// Sbyte elements with an sbyte accumulator. Example: sentinel -128, buffer {-128, 0,
        /// -128}, count 3 adds 2.
        /// </summary>
        internal unsafe override sbyte Accumulate(sbyte acc, sbyte* values, long count)
        {
            if (_allowNull)
            {
                sbyte* end = values + count;
                sbyte nullValue = _column.NullValue.sbyteValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override sbyte Accumulate(sbyte acc, byte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                byte nullValue = _column.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override sbyte Accumulate(sbyte acc, byte* values, long count)
        {
            if (_allowNull)
            {
                byte* end = values + count;
                byte nullValue = _column.NullValue.byteValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override sbyte Accumulate(sbyte acc, char[] values, int offset, int count)
        {
            if (_allowNull)
            {
                // The char sentinel is compared with each char element in turn; surrogate pairs
                // are seen as two separate code units.
                char nullValue = _column.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override sbyte Accumulate(sbyte acc, char* values, long count)
        {
            if (_allowNull)
            {
                char* end = values + count;
                char nullValue = _column.NullValue.charValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override sbyte Accumulate(sbyte acc, double[] values, int offset, int count)
        {
            if (_allowNull)
            {
                // Double elements under an sbyte accumulator. The element width and the
                // accumulator width are independent, and only the element type decides which
                // sentinel field is read.
                double nullValue = _column.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override sbyte Accumulate(sbyte acc, double* values, long count)
        {
            if (_allowNull)
            {
                double* end = values + count;
                double nullValue = _column.NullValue.doubleValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override sbyte Accumulate(sbyte acc, float[] values, int offset, int count)
        {
            if (_allowNull)
            {
                float nullValue = _column.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        /// <summary>
        /// Float pointer walk, 4 bytes per step, under an sbyte accumulator.
        /// </summary>
        internal unsafe override sbyte Accumulate(sbyte acc, float* values, long count)
        {
            if (_allowNull)
            {
                float* end = values + count;
                float nullValue = _column.NullValue.floatValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override sbyte Accumulate(sbyte acc, decimal[] values, int offset, int count)
        {
            if (_allowNull)
            {
                decimal nullValue = _column.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        /// <summary>
        /// Decimal pointer walk; once end is reached, the tally holds every sentinel match from
        /// this buffer added to earlier calls.
        /// </summary>
        internal unsafe override sbyte Accumulate(sbyte acc, decimal* values, long count)
        {
            if (_allowNull)
            {
                decimal* end = values + count;
                decimal nullValue = _column.NullValue.decimalValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }
        // -------------------------------------------------------------------------------------
        internal override byte Accumulate(byte acc, long[] values, int offset, int count)
        {
            // Byte accumulator block: the scan is the same as in the other blocks, and the result
            // is narrowed to byte only in ResultAccumulator(byte).
            if (_allowNull)
            {
                long nullValue = _column.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        /// <summary>
        /// Long elements through a pointer; the loop variable is the pointer, compared by address
        /// against end.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, long* values, long count)
        {
            if (_allowNull)
            {
                long* end = values + count;
                long nullValue = _column.NullValue.longValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override byte Accumulate(byte acc, int[] values, int offset, int count)
        {
            if (_allowNull)
            {
                // Int array under a byte accumulator. Example: offset 2, count 2 over {N, N, N, 1}
                // inspects only indices 2 and 3 and adds 1.
                int nullValue = _column.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override byte Accumulate(byte acc, int* values, long count)
        {
            if (_allowNull)
            {
                int* end = values + count;
                int nullValue = _column.NullValue.intValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override byte Accumulate(byte acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                short nullValue = _column.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override byte Accumulate(byte acc, short* values, long count)
        {
            if (_allowNull)
            {
                short* end = values + count;
                short nullValue = _column.NullValue.shortValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override byte Accumulate(byte acc, sbyte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                sbyte nullValue = _column.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override byte Accumulate(byte acc, sbyte* values, long count)
        {
            if (_allowNull)
            {
                sbyte* end = values + count;
                sbyte nullValue = _column.NullValue.sbyteValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override byte Accumulate(byte acc, byte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                // Byte elements with a byte accumulator: the byte sentinel is compared directly
                // against each byte in the window.
                byte nullValue = _column.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override byte Accumulate(byte acc, byte* values, long count)
        {
            if (_allowNull)
            {
                byte* end = values + count;
                byte nullValue = _column.NullValue.byteValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override byte Accumulate(byte acc, char[] values, int offset, int count)
        {
            if (_allowNull)
            {
                char nullValue = _column.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override byte Accumulate(byte acc, char* values, long count)
        {
            if (_allowNull)
            {
                char* end = values + count;
                char nullValue = _column.NullValue.charValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        /// <summary>
        /// Double array under a byte accumulator; acc never takes part in any comparison.
        /// </summary>
        internal override byte Accumulate(byte acc, double[] values, int offset, int count)
        {
            if (_allowNull)
            {
                double nullValue = _column.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override byte Accumulate(byte acc, double* values, long count)
        {
            if (_allowNull)
            {
                double* end = values + count;
                double nullValue = _column.NullValue.doubleValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override byte Accumulate(byte acc, float[] values, int offset, int count)
        {
            if (_allowNull)
            {
                float nullValue = _column.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        /// <summary>
        /// Float pointer scan for a byte accumulator, identical in shape to the other float pointer
        /// scans.
        /// </summary>
        internal unsafe override byte Accumulate(byte acc, float* values, long count)
        {
            if (_allowNull)
            {
                float* end = values + count;
                float nullValue = _column.NullValue.floatValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override byte Accumulate(byte acc, decimal[] values, int offset, int count)
        {
            if (_allowNull)
            {
                decimal nullValue = _column.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            // The unchanged byte acc goes back to the caller; the tally alone carries this call's
            // effect.
            return acc;
        }
        internal unsafe override byte Accumulate(byte acc, decimal* values, long count)
        {
            if (_allowNull)
            {
                decimal* end = values + count;
                decimal nullValue = _column.NullValue.decimalValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }
        // -------------------------------------------------------------------------------------
        internal override char Accumulate(char acc, long[] values, int offset, int count)
        {
            // Char accumulator. acc is treated as an opaque value and returned unchanged; the char
            // ResultAccumulator later casts the computed count to char.
            if (_allowNull)
            {
                long nullValue = _column.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        /// <summary>
        /// Pointer form over longs under a char accumulator; count elements are read, 8 bytes each.
        /// </summary>
        internal unsafe override char Accumulate(char acc, long* values, long count)
        {
            if (_allowNull)
            {
                long* end = values + count;
                long nullValue = _column.NullValue.longValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        /// <summary>
        /// Int array with a char accumulator. The sentinel comes from intValue, the int view of
        /// NullValue, not its charValue.
        /// </summary>
        internal override char Accumulate(char acc, int[] values, int offset, int count)
        {
            if (_allowNull)
            {
                int nullValue = _column.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override char Accumulate(char acc, int* values, long count)
        {
            if (_allowNull)
            {
                int* end = values + count;
                int nullValue = _column.NullValue.intValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override char Accumulate(char acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                short nullValue = _column.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override char Accumulate(char acc, short* values, long count)
        {
            if (_allowNull)
            {
                short* end = values + count;
                short nullValue = _column.NullValue.shortValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override char Accumulate(char acc, sbyte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                // Sbyte elements under a char accumulator, each compared signed against the sbyte
                // sentinel.
                sbyte nullValue = _column.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override char Accumulate(char acc, sbyte* values, long count)
        {
            if (_allowNull)
            {
                sbyte* end = values + count;
                sbyte nullValue = _column.NullValue.sbyteValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override char Accumulate(char acc, byte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                byte nullValue = _column.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override char Accumulate(char acc, byte* values, long count)
        {
            if (_allowNull)
            {
                byte* end = values + count;
                byte nullValue = _column.NullValue.byteValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override char Accumulate(char acc, char[] values, int offset, int count)
        {
            if (_allowNull)
            {
                // Char elements with a char accumulator; each matching code unit adds one to the
                // tally.
                char nullValue = _column.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override char Accumulate(char acc, char* values, long count)
        {
            if (_allowNull)
            {
                // end marks count chars past values. Reading stops there even if the buffer
                // continues.
                char* end = values + count;
                char nullValue = _column.NullValue.charValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override char Accumulate(char acc, double[] values, int offset, int count)
        {
            if (_allowNull)
            {
                double nullValue = _column.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        /// <summary>
        /// Double pointer scan under a char accumulator; the floating comparison is unaffected by
        /// acc's type.
        /// </summary>
        internal unsafe override char Accumulate(char acc, double* values, long count)
        {
            if (_allowNull)
            {
                double* end = values + count;
                double nullValue = _column.NullValue.doubleValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override char Accumulate(char acc, float[] values, int offset, int count)
        {
            if (_allowNull)
            {
                float nullValue = _column.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override char Accumulate(char acc, float* values, long count)
        {
            if (_allowNull)
            {
                float* end = values + count;
                float nullValue = _column.NullValue.floatValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override char Accumulate(char acc, decimal[] values, int offset, int count)
        {
            if (_allowNull)
            {
                // Decimal elements under a char accumulator; == compares by value, ignoring
                // trailing zeros.
                decimal nullValue = _column.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override char Accumulate(char acc, decimal* values, long count)
        {
            if (_allowNull)
            {
                decimal* end = values + count;
                decimal nullValue = _column.NullValue.decimalValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }
        // -------------------------------------------------------------------------------------
        internal override double Accumulate(double acc, long[] values, int offset, int count)
        {
            // Double accumulator block. Even here acc stays as given, so the count does not pass
            // through floating addition during the scan.
            if (_allowNull)
            {
                long nullValue = _column.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            // The double acc is handed back untouched after the long-element scan.
            return acc;
        }
        internal unsafe override double Accumulate(double acc, long* values, long count)
        {
            if (_allowNull)
            {
                long* end = values + count;
                long nullValue = _column.NullValue.longValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override double Accumulate(double acc, int[] values, int offset, int count)
        {
            if (_allowNull)
            {
                int nullValue = _column.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        /// <summary>
        /// Int pointer walk under a double accumulator; only _curGroupNullsCount changes.
        /// </summary>
        internal unsafe override double Accumulate(double acc, int* values, long count)
        {
            if (_allowNull)
            {
                int* end = values + count;
                int nullValue = _column.NullValue.intValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override double Accumulate(double acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                short nullValue = _column.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override double Accumulate(double acc, short* values, long count)
        {
            if (_allowNull)
            {
                short* end = values + count;
                short nullValue = _column.NullValue.shortValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override double Accumulate(double acc, sbyte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                sbyte nullValue = _column.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override double Accumulate(double acc, sbyte* values, long count)
        {
            if (_allowNull)
            {
                sbyte* end = values + count;
                sbyte nullValue = _column.NullValue.sbyteValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override double Accumulate(double acc, byte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                // Byte array under a double accumulator: the window values[offset ..
                // offset+count-1] is compared with the byte sentinel.
                byte nullValue = _column.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override double Accumulate(double acc, byte* values, long count)
        {
            if (_allowNull)
            {
                byte* end = values + count;
                byte nullValue = _column.NullValue.byteValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override double Accumulate(double acc, char[] values, int offset, int count)
        {
            if (_allowNull)
            {
                char nullValue = _column.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override double Accumulate(double acc, char* values, long count)
        {
            if (_allowNull)
            {
                char* end = values + count;
                char nullValue = _column.NullValue.charValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override double Accumulate(double acc, double[] values, int offset, int count)
        {
            if (_allowNull)
            {
                // Double elements with a double accumulator; the double sentinel is compared
                // exactly, with no tolerance.
                double nullValue = _column.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override double Accumulate(double acc, double* values, long count)
        {
            if (_allowNull)
            {
                double* end = values + count;
                double nullValue = _column.NullValue.doubleValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override double Accumulate(double acc, float[] values, int offset, int count)
        {
            if (_allowNull)
            {
                float nullValue = _column.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override double Accumulate(double acc, float* values, long count)
        {
            if (_allowNull)
            {
                float* end = values + count;
                float nullValue = _column.NullValue.floatValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override double Accumulate(double acc, decimal[] values, int offset, int count)
        {
            // Decimal array under a double accumulator; matches are counted by decimal value, not
            // converted to double.
            if (_allowNull)
            {
                decimal nullValue = _column.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override double Accumulate(double acc, decimal* values, long count)
        {
            if (_allowNull)
            {
                decimal* end = values + count;
                decimal nullValue = _column.NullValue.decimalValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }
        // -------------------------------------------------------------------------------------
        internal override float Accumulate(float acc, long[] values, int offset, int count)
        {
            // Float accumulator block: the same null tally, with the float count produced later by
            // ResultAccumulator(float).
            if (_allowNull)
            {
                long nullValue = _column.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override float Accumulate(float acc, long* values, long count)
        {
            if (_allowNull)
            {
                // Long pointer walk under a float accumulator; end is 8 * count bytes past values.
                long* end = values + count;
                long nullValue = _column.NullValue.longValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override float Accumulate(float acc, int[] values, int offset, int count)
        {
            if (_allowNull)
            {
                // Int array with a float accumulator. Example: count 5 over {N, N, N, N, N} adds
                // 5; for a 5-row group the later result is 0 in a projection and 5 otherwise.
                int nullValue = _column.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override float Accumulate(float acc, int* values, long count)
        {
            if (_allowNull)
            {
                int* end = values + count;
                int nullValue = _column.NullValue.intValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override float Accumulate(float acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                short nullValue = _column.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override float Accumulate(float acc, short* values, long count)
        {
            if (_allowNull)
            {
                short* end = values + count;
                short nullValue = _column.NullValue.shortValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override float Accumulate(float acc, sbyte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                sbyte nullValue = _column.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override float Accumulate(float acc, sbyte* values, long count)
        {
            if (_allowNull)
            {
                sbyte* end = values + count;
                sbyte nullValue = _column.NullValue.sbyteValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override float Accumulate(float acc, byte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                // Byte array under a float accumulator; each index i + offset is computed in int.
                byte nullValue = _column.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override float Accumulate(float acc, byte* values, long count)
        {
            if (_allowNull)
            {
                byte* end = values + count;
                byte nullValue = _column.NullValue.byteValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override float Accumulate(float acc, char[] values, int offset, int count)
        {
            if (_allowNull)
            {
                char nullValue = _column.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override float Accumulate(float acc, char* values, long count)
        {
            if (_allowNull)
            {
                char* end = values + count;
                char nullValue = _column.NullValue.charValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override float Accumulate(float acc, double[] values, int offset, int count)
        {
            if (_allowNull)
            {
                double nullValue = _column.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override float Accumulate(float acc, double* values, long count)
        {
            if (_allowNull)
            {
                double* end = values + count;
                double nullValue = _column.NullValue.doubleValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override float Accumulate(float acc, float[] values, int offset, int count)
        {
            if (_allowNull)
            {
                // Float elements with a float accumulator; exact equality with the float sentinel
                // decides each hit.
                float nullValue = _column.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override float Accumulate(float acc, float* values, long count)
        {
            if (_allowNull)
            {
                float* end = values + count;
                float nullValue = _column.NullValue.floatValue;
                // Float pointer walk, 4 bytes per element, tested against _cancelled on each step.
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override float Accumulate(float acc, decimal[] values, int offset, int count)
        {
            if (_allowNull)
            {
                decimal nullValue = _column.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override float Accumulate(float acc, decimal* values, long count)
        {
            // Decimal pointer scan under a float accumulator; the tally rises by one per match.
            if (_allowNull)
            {
                decimal* end = values + count;
                decimal nullValue = _column.NullValue.decimalValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }
        // -------------------------------------------------------------------------------------
        internal override decimal Accumulate(decimal acc, long[] values, int offset, int count)
        {
            // Decimal accumulator block, the last of the nine, with the same pattern: acc is
            // returned as given and hits go to _curGroupNullsCount.
            if (_allowNull)
            {
                long nullValue = _column.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        /// <summary>
        /// Long pointer scan under a decimal accumulator; the decimal acc is never read.
        /// </summary>
        internal unsafe override decimal Accumulate(decimal acc, long* values, long count)
        {
            if (_allowNull)
            {
                long* end = values + count;
                long nullValue = _column.NullValue.longValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override decimal Accumulate(decimal acc, int[] values, int offset, int count)
        {
            if (_allowNull)
            {
                int nullValue = _column.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override decimal Accumulate(decimal acc, int* values, long count)
        {
            if (_allowNull)
            {
                // Int pointer walk with a decimal accumulator; end is count ints ahead.
                int* end = values + count;
                int nullValue = _column.NullValue.intValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override decimal Accumulate(decimal acc, short[] values, int offset, int count)
        {
            if (_allowNull)
            {
                short nullValue = _column.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override decimal Accumulate(decimal acc, short* values, long count)
        {
            if (_allowNull)
            {
                short* end = values + count;
                short nullValue = _column.NullValue.shortValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override decimal Accumulate(decimal acc, sbyte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                sbyte nullValue = _column.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override decimal Accumulate(decimal acc, sbyte* values, long count)
        {
            if (_allowNull)
            {
                sbyte* end = values + count;
                sbyte nullValue = _column.NullValue.sbyteValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override decimal Accumulate(decimal acc, byte[] values, int offset, int count)
        {
            if (_allowNull)
            {
                // Byte array under a decimal accumulator; the byte sentinel is compared exactly
                // against each element in the window.
                byte nullValue = _column.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override decimal Accumulate(decimal acc, byte* values, long count)
        {
            if (_allowNull)
            {
                byte* end = values + count;
                byte nullValue = _column.NullValue.byteValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override decimal Accumulate(decimal acc, char[] values, int offset, int count)
        {
            if (_allowNull)
            {
                char nullValue = _column.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override decimal Accumulate(decimal acc, char* values, long count)
        {
            if (_allowNull)
            {
                char* end = values + count;
                char nullValue = _column.NullValue.charValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override decimal Accumulate(decimal acc, double[] values, int offset, int count)
        {
            if (_allowNull)
            {
                double nullValue = _column.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override decimal Accumulate(decimal acc, double* values, long count)
        {
            if (_allowNull)
            {
                double* end = values + count;
                double nullValue = _column.NullValue.doubleValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override decimal Accumulate(decimal acc, float[] values, int offset, int count)
        {
            if (_allowNull)
            {
                // Float array under a decimal accumulator; each float element is compared with the
                // float sentinel and never converted to decimal.
                float nullValue = _column.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override decimal Accumulate(decimal acc, float* values, long count)
        {
            if (_allowNull)
            {
                float* end = values + count;
                float nullValue = _column.NullValue.floatValue;
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }

        internal override decimal Accumulate(decimal acc, decimal[] values, int offset, int count)
        {
            if (_allowNull)
            {
                // Decimal elements with a decimal accumulator. The sentinel is read once, and each
                // element equal to it in value is tallied.
                decimal nullValue = _column.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (nullValue == values[i + offset]) _curGroupNullsCount++;
            }
            return acc;
        }
        internal unsafe override decimal Accumulate(decimal acc, decimal* values, long count)
        {
            if (_allowNull)
            {
                decimal* end = values + count;
                decimal nullValue = _column.NullValue.decimalValue;
                // Decimal pointer walk, 16 bytes per step; this is the last Accumulate overload
                // feeding the shared tally.
                for (; values < end && !_cancelled; values++)
                    if (nullValue == *values) _curGroupNullsCount++;
            }
            return acc;
        }
        // -------------------------------------------------------------------------------------
        internal override long ResultAccumulator(long acc)
        {
            // Builds the count from the group tallies and ignores acc. Nulls disallowed or none
            // seen: _curGroupLen. Some rows non-null: length minus hits, so 10 rows with 3 hits
            // give 7. Every row a sentinel, or more hits than rows (as when rows are fed twice),
            // e.g. 4 of 4: 0 for a projection, otherwise the full length 4.
            return _allowNull && _curGroupNullsCount > 0 ? _curGroupLen > _curGroupNullsCount ? _curGroupLen - _curGroupNullsCount : _isProjection ? 0 : _curGroupLen : _curGroupLen;
        }
        internal override int ResultAccumulator(int acc)
        {
            // The same rule, cast to int. Example: a group of 12 with 12 hits returns 0 in a
            // projection and 12 outside one.
            return (int)(_allowNull && _curGroupNullsCount > 0 ? _curGroupLen > _curGroupNullsCount ? _curGroupLen - _curGroupNullsCount : _isProjection ? 0 : _curGroupLen : _curGroupLen);

        }
        internal override short ResultAccumulator(short acc)
        {
            // The cast to short applies to the whole conditional. With _allowNull false, the hits
            // are never consulted, even if an earlier scan left a nonzero tally.
            return (short)(_allowNull && _curGroupNullsCount > 0 ? _curGroupLen > _curGroupNullsCount ? _curGroupLen - _curGroupNullsCount : _isProjection ? 0 : _curGroupLen : _curGroupLen);
        }
        internal override sbyte ResultAccumulator(sbyte acc)
        {
            // The branch is chosen first and the result narrowed to sbyte once. Example: 9 rows
            // with 2 hits give 7.
            return (sbyte)(_allowNull && _curGroupNullsCount > 0 ? _curGroupLen > _curGroupNullsCount ? _curGroupLen - _curGroupNullsCount : _isProjection ? 0 : _curGroupLen : _curGroupLen);
        }
        internal override byte ResultAccumulator(byte acc)
        {
            // Nulls allowed but no hits: _curGroupNullsCount > 0 is false, so the length is
            // returned directly, 7 rows giving 7.
            return (byte)(_allowNull && _curGroupNullsCount > 0 ? _curGroupLen > _curGroupNullsCount ? _curGroupLen - _curGroupNullsCount : _isProjection ? 0 : _curGroupLen : _curGroupLen);
        }
        internal override char ResultAccumulator(char acc)
        {
            // The count comes back as a char whose code unit equals the count, so 65 yields char
            // 65. GetResultDisplayType still reports long for display.
            return (char)(_allowNull && _curGroupNullsCount > 0 ? _curGroupLen > _curGroupNullsCount ? _curGroupLen - _curGroupNullsCount : _isProjection ? 0 : _curGroupLen : _curGroupLen);
        }
        internal override double ResultAccumulator(double acc)
        {
            // No explicit cast; the conditional's value converts implicitly to double. Example:
            // 1000 rows with 250 hits return 750.0.
            return _allowNull && _curGroupNullsCount > 0 ? _curGroupLen > _curGroupNullsCount ? _curGroupLen - _curGroupNullsCount : _isProjection ? 0 : _curGroupLen : _curGroupLen;
        }
        internal override float ResultAccumulator(float acc)
        {
            // Implicit conversion to float as well. Three rows, all sentinels, give 3.0f outside a
            // projection and 0.0f inside one.
            return _allowNull && _curGroupNullsCount > 0 ? _curGroupLen > _curGroupNullsCount ? _curGroupLen - _curGroupNullsCount : _isProjection ? 0 : _curGroupLen : _curGroupLen;
        }
        internal override decimal ResultAccumulator(decimal acc)
        {
            // Explicit decimal cast of the same count. Decimal holds whole numbers exactly, so 5
            // rows with 1 hit return 4m.
            return (decimal)(_allowNull && _curGroupNullsCount > 0 ? _curGroupLen > _curGroupNullsCount ? _curGroupLen - _curGroupNullsCount : _isProjection ? 0 : _curGroupLen : _curGroupLen);
        }
    }
    #endregion
 }
