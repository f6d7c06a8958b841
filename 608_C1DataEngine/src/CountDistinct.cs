/*
 * Counts how many different non-null values appear in a run of a column's primitive values, with
 * one overload per element type that takes either an array slice or a raw pointer and a count.
 * Every overload walks the values once and sends values equal to the type's null sentinel to
 * nullcount when _allowNull is set. Every other value goes through the distinctValues set, and the
 * incoming accumulator grows by one for each value not yet seen. The set is emptied before each
 * overload returns, so distinctness is judged only among the values of that one call, while acc
 * carries the running total the caller passes in.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.DataEngine
{
    /// <summary>
    /// Aggregate whose result is a count; _name, _allowNull, _cancelled and nullcount are not
    /// declared here and come from AggregateBase.
    /// </summary>
    internal class CountDistinct : AggregateBase
    {
        /// <summary>
        /// Passes the source column, grouping column and result column name to the base, then names
        /// the aggregate Count and creates the set that every Accumulate overload uses as scratch
        /// space.
        /// </summary>
        public CountDistinct(ColumnImpl column, IColumn groupBy, string resultColumn) : base(column, groupBy, resultColumn)
        {
            _name = "Count";
            // The set holds boxed values, so equality follows each type's Equals and GetHashCode;
            // within one call all values share one type, so a boxed int never has to match a boxed
            // long.
            distinctValues = new HashSet<object>();
        }

        /// <summary>
        /// Sets up the same name and empty set without passing any column, grouping column or
        /// result name; those are left to whatever the base default constructor sets.
        /// </summary>
        public CountDistinct()
        {
            _name = "Count";
            distinctValues = new HashSet<object>();
        }

        #region overrides

        /// <summary>
        /// The count is reported as a 64-bit integer whatever the type of the counted column,
        /// matching the long accumulator every overload returns.
        /// </summary>
        public override Type GetResultDisplayType()
        {
            return typeof(long);
        }

        #endregion overrides

        #region primitive vector accumulate methods

        /// <summary>
        /// Array form: examines values[offset] through values[offset + count - 1], and with count 0
        /// the loop does not run and acc comes back unchanged. Example with acc 0, _allowNull set
        /// and values 3, 7, 3, sentinel, 7, 9: 3 and 7 raise acc to 2, the second 3 is skipped, the
        /// sentinel adds one to nullcount, 7 is skipped and 9 makes acc 3, which is returned.
        /// </summary>
        internal override long Accumulate(long acc, long[] values, int offset, int count)
        {
            // The sentinel is read once per call rather than once per element; it only counts as
            // null when _allowNull is set, otherwise it is an ordinary value and can itself be
            // counted.
            long nullvalue = AggregateDefaults.NullValue.Int64;
            // Checking _cancelled on each element lets a cancellation stop the scan partway; the
            // partial acc is still returned and the set still cleared.
            for (int i = 0; i < count && !_cancelled; i++)
            {
                // Null sentinels go to nullcount and never into the set or acc, so nulls do not
                // add to the distinct count.
                if (_allowNull && nullvalue == values[offset + i])
                {
                    nullcount++;
                }
                else if (!distinctValues.Contains(values[offset + i]))
                {
                    // acc grows only on first sight of a value in this call, so the result is the
                    // incoming acc plus the number of new distinct non-null values.
                    distinctValues.Add(values[offset + i]);
                    acc++;
                }
            }
            // Emptying the set here leaves it ready for the next call and means no value seen now
            // is remembered then; the caller's acc is the only state carried between calls.
            distinctValues.Clear();
            return acc;
        }

        /// <summary>
        /// Pointer form: walks count elements starting at values by advancing the pointer itself;
        /// nothing here checks bounds, so the caller must supply memory holding at least count
        /// elements.
        /// </summary>
        internal unsafe override long Accumulate(long acc, long* values, long count)
        {
            // end is one past the last element and the loop stops when the pointer reaches it; a
            // count of 0 makes end equal values, so nothing is read.
            long* end = values + count;
            long nullvalue = AggregateDefaults.NullValue.Int64;
            for (; values < end && !_cancelled; values++)
            {
                if (_allowNull && nullvalue == *values)
                {
                    nullcount++;
                }
                else if (!distinctValues.Contains(*values))
                {
                    distinctValues.Add(*values);
                    acc++;
                }
            }
            distinctValues.Clear();
            return acc;
        }

        /// <summary>
        /// Int32 slice variant; the same null, distinct and clearing rules as the Int64 form apply,
        /// using the Int32 sentinel.
        /// </summary>
        internal override long Accumulate(long acc, int[] values, int offset, int count)
        {
            int nullvalue = AggregateDefaults.NullValue.Int32;
            for (int i = 0; i < count && !_cancelled; i++)
            {
                if (_allowNull && nullvalue == values[offset + i])
                {
                    nullcount++;
                }
                else if (!distinctValues.Contains(values[offset + i]))
                {
                    distinctValues.Add(values[offset + i]);
                    acc++;
                }
            }
            distinctValues.Clear();
            return acc;
        }

        /// <summary>
        /// Int32 pointer variant; each *values is boxed as an int when stored, so the set compares
        /// the 32-bit values themselves.
        /// </summary>
        internal unsafe override long Accumulate(long acc, int* values, long count)
        {
            int* end = values + count;
            int nullvalue = AggregateDefaults.NullValue.Int32;
            for (; values < end && !_cancelled; values++)
            {
                if (_allowNull && nullvalue == *values)
                {
                    nullcount++;
                }
                else if (!distinctValues.Contains(*values))
                {
                    distinctValues.Add(*values);
                    acc++;
                }
            }
            distinctValues.Clear();
            return acc;
        }

        /// <summary>
        /// Int16 slice variant, testing each element against the Int16 sentinel.
        /// </summary>
        internal override long Accumulate(long acc, short[] values, int offset, int count)
        {
            short nullvalue = AggregateDefaults.NullValue.Int16;
            for (int i = 0; i < count && !_cancelled; i++)
            {
                if (_allowNull && nullvalue == values[offset + i])
                {
                    nullcount++;
                }
                else if (!distinctValues.Contains(values[offset + i]))
                {
                    distinctValues.Add(values[offset + i]);
                    acc++;
                }
            }
            distinctValues.Clear();
            return acc;
        }

        /// <summary>
        /// Int16 pointer variant, walking count shorts from values up to end.
        /// </summary>
        internal unsafe override long Accumulate(long acc, short* values, long count)
        {
            short* end = values + count;
            short nullvalue = AggregateDefaults.NullValue.Int16;
            for (; values < end && !_cancelled; values++)
            {
                if (_allowNull && nullvalue == *values)
                {
                    nullcount++;
                }
                else if (!distinctValues.Contains(*values))
                {
                    distinctValues.Add(*values);
                    acc++;
                }
            }
            distinctValues.Clear();
            return acc;
        }

        /// <summary>
        /// SByte slice variant; only 256 sbyte values exist, so one call can raise acc by no more
        /// than 256.
        /// </summary>
        internal override long Accumulate(long acc, sbyte[] values, int offset, int count)
        {
            sbyte nullvalue = AggregateDefaults.NullValue.SByte;
            for (int i = 0; i < count && !_cancelled; i++)
            {
                if (_allowNull && nullvalue == values[offset + i])
                {
                    nullcount++;
                }
                else if (!distinctValues.Contains(values[offset + i]))
                {
                    distinctValues.Add(values[offset + i]);
                    acc++;
                }
            }
            distinctValues.Clear();
            return acc;
        }

        /// <summary>
        /// SByte pointer variant with the SByte sentinel.
        /// </summary>
        internal unsafe override long Accumulate(long acc, sbyte* values, long count)
        {
            sbyte* end = values + count;
            sbyte nullvalue = AggregateDefaults.NullValue.SByte;
            for (; values < end && !_cancelled; values++)
            {
                if (_allowNull && nullvalue == *values)
                {
                    nullcount++;
                }
                else if (!distinctValues.Contains(*values))
                {
                    distinctValues.Add(*values);
                    acc++;
                }
            }
            distinctValues.Clear();
            return acc;
        }

        /// <summary>
        /// Byte slice variant; as with sbyte, one call adds at most 256 to acc.
        /// </summary>
        internal override long Accumulate(long acc, byte[] values, int offset, int count)
        {
            byte nullvalue = AggregateDefaults.NullValue.Byte;
            for (int i = 0; i < count && !_cancelled; i++)
            {
                if (_allowNull && nullvalue == values[offset + i])
                {
                    nullcount++;
                }
                else if (!distinctValues.Contains(values[offset + i]))
                {
                    distinctValues.Add(values[offset + i]);
                    acc++;
                }
            }
            distinctValues.Clear();
            return acc;
        }

        /// <summary>
        /// Byte pointer variant, comparing each byte with the Byte sentinel before the set lookup.
        /// </summary>
        internal unsafe override long Accumulate(long acc, byte* values, long count)
        {
            byte* end = values + count;
            byte nullvalue = AggregateDefaults.NullValue.Byte;
            for (; values < end && !_cancelled; values++)
            {
                if (_allowNull && nullvalue == *values)
                {
                    nullcount++;
                }
                else if (!distinctValues.Contains(*values))
                {
                    distinctValues.Add(*values);
                    acc++;
                }
            }
            distinctValues.Clear();
            return acc;
        }

        /// <summary>
        /// Char slice variant; characters are compared by code unit, so upper- and lower-case
        /// letters count as different values.
        /// </summary>
        internal override long Accumulate(long acc, char[] values, int offset, int count)
        {
            char nullvalue = AggregateDefaults.NullValue.Char;
            for (int i = 0; i < count && !_cancelled; i++)
            {
                if (_allowNull && nullvalue == values[offset + i])
                {
                    nullcount++;
                }
                else if (!distinctValues.Contains(values[offset + i]))
                {
                    distinctValues.Add(values[offset + i]);
                    acc++;
                }
            }
            distinctValues.Clear();
            return acc;
        }

        /// <summary>
        /// Char pointer variant with the Char sentinel.
        /// </summary>
        internal unsafe override long Accumulate(long acc, char* values, long count)
        {
            char* end = values + count;
            char nullvalue = AggregateDefaults.NullValue.Char;
            for (; values < end && !_cancelled; values++)
            {
                if (_allowNull && nullvalue == *values)
                {
                    nullcount++;
                }
                else if (!distinctValues.Contains(*values))
                {
                    distinctValues.Add(*values);
                    acc++;
                }
            }
            distinctValues.Clear();
            return acc;
        }

        /// <summary>
        /// Double slice variant; the null test uses == while the set uses Double.Equals, and the
        /// two differ for NaN.
        /// </summary>
        internal override long Accumulate(long acc, double[] values, int offset, int count)
        {
            double nullvalue = AggregateDefaults.NullValue.Double;
            for (int i = 0; i < count && !_cancelled; i++)
            {
                // == is false for NaN against anything, so a NaN value is never treated as null
                // here; in the set, Double.Equals treats NaN as equal to NaN, so repeated NaN
                // values add only one to acc.
                if (_allowNull && nullvalue == values[offset + i])
                {
                    nullcount++;
                }
                else if (!distinctValues.Contains(values[offset + i]))
                {
                    distinctValues.Add(values[offset + i]);
                    acc++;
                }
            }
            distinctValues.Clear();
            return acc;
        }

        /// <summary>
        /// Double pointer variant with the same NaN behavior as the slice form.
        /// </summary>
        internal unsafe override long Accumulate(long acc, double* values, long count)
        {
            double* end = values + count;
            double nullvalue = AggregateDefaults.NullValue.Double;
            for (; values < end && !_cancelled; values++)
            {
                if (_allowNull && nullvalue == *values)
                {
                    nullcount++;
                }
                else if (!distinctValues.Contains(*values))
                {
                    distinctValues.Add(*values);
                    acc++;
                }
            }
            distinctValues.Clear();
            return acc;
        }

        /// <summary>
        /// Single slice variant; float NaN behaves as it does for double: it is never null by ==
        /// and is counted once by the set.
        /// </summary>
        internal override long Accumulate(long acc, float[] values, int offset, int count)
        {
            float nullvalue = AggregateDefaults.NullValue.Single;
            for (int i = 0; i < count && !_cancelled; i++)
            {
                if (_allowNull && nullvalue == values[offset + i])
                {
                    nullcount++;
                }
                else if (!distinctValues.Contains(values[offset + i]))
                {
                    distinctValues.Add(values[offset + i]);
                    acc++;
                }
            }
            distinctValues.Clear();
            return acc;
        }

        /// <summary>
        /// Single pointer variant with the Single sentinel.
        /// </summary>
        internal unsafe override long Accumulate(long acc, float* values, long count)
        {
            float* end = values + count;
            float nullvalue = AggregateDefaults.NullValue.Single;
            for (; values < end && !_cancelled; values++)
            {
                if (_allowNull && nullvalue == *values)
                {
                    nullcount++;
                }
                else if (!distinctValues.Contains(*values))
                {
                    distinctValues.Add(*values);
                    acc++;
                }
            }
            distinctValues.Clear();
            return acc;
        }

        /// <summary>
        /// Decimal slice variant; decimal equality compares numeric value, so 1.0m and 1.00m count
        /// as one distinct value.
        /// </summary>
        internal override long Accumulate(long acc, decimal[] values, int offset, int count)
        {
            decimal nullvalue = AggregateDefaults.NullValue.Decimal;
            for (int i = 0; i < count && !_cancelled; i++)
            {
                if (_allowNull && nullvalue == values[offset + i])
                {
                    nullcount++;
                }
                else if (!distinctValues.Contains(values[offset + i]))
                {
                    distinctValues.Add(values[offset + i]);
                    acc++;
                }
            }
            distinctValues.Clear();
            return acc;
        }

        /// <summary>
        /// Decimal pointer variant; each 16-byte element is read and boxed one at a time.
        /// </summary>
        internal unsafe override long Accumulate(long acc, decimal* values, long count)
        {
            decimal* end = values + count;
            decimal nullvalue = AggregateDefaults.NullValue.Decimal;
            for (; values < end && !_cancelled; values++)
            {
                if (_allowNull && nullvalue == *values)
                {
                    nullcount++;
                }
                else if (!distinctValues.Contains(*values))
                {
                    distinctValues.Add(*values);
                    acc++;
                }
            }
            // As in every overload, the set is cleared before returning, even when the loop
            // stopped on _cancelled.
            distinctValues.Clear();
            return acc;
        }

        #endregion primitive vector accumulate methods
    }
}
