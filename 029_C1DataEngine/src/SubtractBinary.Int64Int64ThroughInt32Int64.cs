/*
 * Subtracts one typed column array from another, row by row, and writes each difference into a
 * result array of a chosen type. Each Op overload handles one fixed combination of operand and
 * result element types. C# overload resolution picks it from the static array types, so the arrays
 * the caller passes fix both the type the subtraction runs in (long, float, double or decimal) and
 * any final narrowing cast. Null handling uses the shared fields _allowNull, _columns and
 * _resultColumn. The first two operand columns are _columns[0] and _columns[1], and their null
 * sentinels plus the result column's sentinel are read once per call, before the loop. Those
 * column settings must therefore be in place before Op is invoked.
 */
using System;
using System.Reflection;

namespace C1.DataEngine
{
    /// <summary>
    /// Every overload below follows one pattern over rows 0 to count - 1: if null handling is on, a
    /// row whose left or right operand equals its column's sentinel gets the result column's
    /// sentinel, and every other row gets the difference converted to the result type. With count
    /// zero or negative nothing is written. If any of the three arrays is shorter than count, an
    /// IndexOutOfRangeException is raised part way through, after the earlier rows have already
    /// been written.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class SubtractBinary : BinaryOperation
    {
        #region Int64, Int64

        /// <summary>
        /// Long minus long into long, with no conversion at any step. For example 10 - 3 stores 7,
        /// and -5 - 10 stores -15.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, long[] res, int count)
        {
            // When _allowNull is false, the per-column AllowNull flags are never consulted and
            // every row is subtracted, including rows holding a sentinel value.
            if (_allowNull)
            {
                // The flags are copied into locals once, so the loop below does no property reads
                // per row.
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                // For a column that does not allow nulls this placeholder is never compared,
                // because the && below stops at the false flag. An ordinary zero in that column is
                // therefore never taken for a null.
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : default(Int64);
                // This sentinel is written as-is for every null row, so the result column's null
                // value must already be set before the call.
                long resNullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    // A null on either side makes the whole row null. For example, with col1's
                    // sentinel equal to s, a row (s, 4) stores resNullValue and not s - 4.
                    // Matching uses exact == equality.
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // In the default unchecked context, overflow wraps: long.MinValue - 1 stores
                    // long.MaxValue.
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                // This fast path does the same arithmetic as the nullable loop, so non-null rows
                // get the same values in both branches.
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        #endregion
        #region Int64, Int32

        /// <summary>
        /// The int operand is promoted to long before subtracting, so no int overflow can occur.
        /// For example 5 - int.MinValue stores 2147483653 exactly.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                // The right sentinel is read as an int so that it compares in the same type as the
                // int array it is checked against.
                int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : default(Int32);
                long resNullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        #endregion
        #region Int64, Int16

        /// <summary>
        /// The short operand is sign-extended to long before subtracting. For example 10 -
        /// (short)-300 stores 310.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                // The sentinel is read through shortValue, matching the short element type of
                // col2.
                short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : default(Int16);
                long resNullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        #endregion
        #region Int64, SByte

        /// <summary>
        /// The sbyte operand is sign-extended to long. For example 10 - (sbyte)-5 stores 15.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                // The sentinel is read through sbyteValue, matching col2's element type.
                sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : default(SByte);
                long resNullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        #endregion
        #region Int64, Byte

        /// <summary>
        /// The byte operand is zero-extended to long, so results can be negative even though col2
        /// is unsigned. For example 10 - 200 stores -190.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                // The sentinel is read through byteValue, so the comparison runs against the
                // unsigned 0 to 255 value.
                byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : default(Byte);
                long resNullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        #endregion
        #region Int64, Byte, Single

        /// <summary>
        /// The difference is computed exactly in long and only then implicitly converted to float.
        /// That conversion rounds once magnitudes pass 2^24.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : default(Byte);
                float resNullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 16777217 - 0 is 16777217 in long, but the float stored is 16777216,
                    // the nearest representable value.
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        #endregion
        #region Int64, Byte, Decimal

        /// <summary>
        /// The long difference converts to decimal without loss, because every long value fits in
        /// decimal exactly.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : default(Byte);
                decimal resNullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // The cast applies to the finished long difference. Any wraparound from long
                    // overflow has therefore already happened before the value reaches decimal.
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Char

        /// <summary>
        /// The char operand enters the subtraction as its UTF-16 code unit, widened to long. For
        /// example 100 - 'A' is 100 - 65, which stores 35.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                // The sentinel is a char compared against the char array, so a null is matched by
                // code unit.
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : default(Char);
                long resNullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        #endregion
        #region Int64, Char, Int32

        /// <summary>
        /// The subtraction runs in long, and the result is then narrowed to int by keeping its low
        /// 32 bits.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : default(Char);
                int resNullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 4294967361 - 'A' is 4294967296 in long, which becomes 0 as an int
                    // in the default unchecked context.
                    res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Char, Int16

        /// <summary>
        /// The difference is computed in long and then narrowed to short by keeping its low 16 bits
        /// as a signed value.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : default(Char);
                short resNullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 70065 - 'A' is 70000 in long, and 70000 - 65536 leaves 4464 as the
                    // stored short.
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Char, SByte

        /// <summary>
        /// The difference is computed in long and then narrowed to sbyte by keeping its low 8 bits
        /// as a signed value.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : default(Char);
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 265 - 'A' is 200, which becomes -56 as an sbyte, since 200 - 256 =
                    // -56.
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Char, Byte

        /// <summary>
        /// The difference is computed in long and then narrowed to byte by keeping its low 8 bits.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : default(Char);
                byte resNullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 365 - 'A' is 300, which becomes 44. A negative difference such as
                    // -1 becomes 255.
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Char, Char

        /// <summary>
        /// The difference is computed in long, and its low 16 bits are then taken as a UTF-16 code
        /// unit.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : default(Char);
                char resNullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Char, Double

        /// <summary>
        /// The difference is computed exactly in long and then implicitly converted to double. That
        /// conversion rounds only when the magnitude passes 2^53.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : default(Char);
                double resNullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 1000 - 'A' stores 935.0 exactly, since 935 is well inside the range
                    // where double holds every integer.
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        #endregion
        #region Int64, Char, Single

        /// <summary>
        /// The difference is computed exactly in long and then implicitly converted to float. That
        /// conversion rounds when the magnitude passes 2^24.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : default(Char);
                float resNullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 16777282 - 'A' is 16777217 in long, which is stored as 16777216 in
                    // float.
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        #endregion
        #region Int64, Char, Decimal

        /// <summary>
        /// The long difference converts to decimal exactly, so this overload loses no precision.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : default(Char);
                decimal resNullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // As with the byte operand, any long wraparound happens before the cast, not
                    // in decimal.
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Decimal

        /// <summary>
        /// The decimal operand is converted to long before subtracting, so its fraction is dropped
        /// by rounding toward zero. The subtraction itself is done in long.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                // Decimal == compares numeric value, so a sentinel of 2.0 also matches a stored 2
                // or 2.00.
                decimal col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : default(Decimal);
                long resNullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 10 - 2.7 becomes 10 - 2, which stores 8, and 10 - (-2.7) stores 12.
                    // A decimal outside the long range makes the conversion throw
                    // OverflowException, and that row stays unwritten.
                    res[i] = col1[i] - (long)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - (long)col2[i];
                }
            }
        }

        #endregion
        #region Int64, Decimal, Int32

        /// <summary>
        /// The decimal is truncated to long, the subtraction runs in long, and the result is
        /// narrowed to int.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                decimal col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : default(Decimal);
                int resNullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 10 - 2.7 stores 8. 4294967306 - 10.2 is 4294967296 in long, which
                    // becomes 0 as an int in the default unchecked context.
                    res[i] = (int)(col1[i] - (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] - (long)col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Decimal, Int16

        /// <summary>
        /// The decimal is truncated to long, the subtraction runs in long, and the low 16 bits are
        /// kept as a signed short.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                decimal col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : default(Decimal);
                short resNullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 70010 - 10.5 becomes 70010 - 10 = 70000, which is stored as 4464.
                    res[i] = (short)(col1[i] - (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] - (long)col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Decimal, SByte

        /// <summary>
        /// The decimal is truncated to long, the subtraction runs in long, and the low 8 bits are
        /// kept as a signed sbyte.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                decimal col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : default(Decimal);
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 210 - 10.9 becomes 210 - 10 = 200, which is stored as -56.
                    res[i] = (sbyte)(col1[i] - (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] - (long)col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Decimal, Byte

        /// <summary>
        /// The decimal is truncated to long, the subtraction runs in long, and the low 8 bits are
        /// kept as a byte.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                decimal col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : default(Decimal);
                byte resNullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 10 - 12.5 becomes 10 - 12 = -2, which is stored as 254.
                    res[i] = (byte)(col1[i] - (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] - (long)col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Decimal, Char

        /// <summary>
        /// The decimal is truncated to long, the subtraction runs in long, and the low 16 bits are
        /// taken as a UTF-16 code unit.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                decimal col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : default(Decimal);
                char resNullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 100 - 34.9 becomes 100 - 34 = 66, which stores 'B'.
                    res[i] = (char)(col1[i] - (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] - (long)col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Decimal, Double

        /// <summary>
        /// Unlike the long, integer and float result overloads for a decimal operand, this one
        /// keeps col2's fraction, because col1 is promoted to decimal. A decimal subtraction whose
        /// result falls outside the decimal range throws OverflowException.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                decimal col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : default(Decimal);
                double resNullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // The subtraction is done in decimal and only the result becomes double:
                    // 10 - 2.7 stores 7.3. The double is the nearest representable value.
                    res[i] = (double)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    // This uses the same decimal-first order as the nullable loop, so both
                    // branches give identical doubles for non-null rows.
                    res[i] = (double)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Decimal, Single

        /// <summary>
        /// Here col2 is truncated to long first, unlike the double result overload just above. The
        /// long difference is then converted to float.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                decimal col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : default(Decimal);
                float resNullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 10 - 2.7 becomes 10 - 2 = 8, which stores 8f, not 7.3f. A decimal
                    // outside the long range throws OverflowException.
                    res[i] = col1[i] - (long)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - (long)col2[i];
                }
            }
        }

        #endregion
        #region Int64, Decimal, Decimal

        /// <summary>
        /// This is the only decimal-operand overload whose result type can hold the exact
        /// difference without any truncation or rounding.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                decimal col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : default(Decimal);
                decimal resNullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // The subtraction is done in decimal, so col2's fraction is kept: 10 - 2.7
                    // stores 7.3. Converting col1 to decimal is exact.
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    // Same expression as the nullable loop, so non-null rows match across both
                    // branches.
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        #endregion
        #region Int64, Double

        /// <summary>
        /// The long operand is converted to double, the subtraction runs in double, and the result
        /// is cast back to long by truncating toward zero.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : default(Double);
                long resNullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 10 - 2.7 is 7.3, which stores 7. 2 - 2.7 is -0.7, which stores 0,
                    // not -1. A NaN, infinite or out-of-range difference gives an unspecified long
                    // in the default unchecked context.
                    res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (long)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Double, Int32

        /// <summary>
        /// The subtraction runs in double, and the result is truncated toward zero into int.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : default(Double);
                int resNullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 3 - 5.5 is -2.5, which stores -2. A difference outside the int
                    // range gives an unspecified value in the default unchecked context.
                    res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Double, Int16

        /// <summary>
        /// The subtraction runs in double, and the result is truncated toward zero into short.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : default(Double);
                short resNullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 100 - 0.4 is 99.6, which stores 99. Differences outside -32768 to
                    // 32767 give an unspecified short.
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Double, SByte

        /// <summary>
        /// The subtraction runs in double, and the result is truncated toward zero into sbyte.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : default(Double);
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 5 - 10.5 is -5.5, which stores -5. Differences outside -128 to 127
                    // give an unspecified value.
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Double, Byte

        /// <summary>
        /// The subtraction runs in double, and the result is truncated toward zero into byte.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : default(Double);
                byte resNullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 200 - 0.5 stores 199. 0 - 0.5 truncates to 0, which is in range.
                    // But 5 - 10.5 truncates to -5, which is outside 0 to 255, so the stored byte
                    // is unspecified.
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Double, Char

        /// <summary>
        /// The subtraction runs in double, and the result is truncated toward zero to a UTF-16 code
        /// unit.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : default(Double);
                char resNullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 100 - 33.5 is 66.5, which truncates to 66 and stores 'B'.
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Double, Double

        /// <summary>
        /// The long operand is converted to double before subtracting, which is exact up to 2^53
        /// and rounded beyond that.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : default(Double);
                double resNullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 9007199254740993 becomes 9007199254740992.0 before the subtraction,
                    // so 9007199254740993 - 0.0 stores 9007199254740992.0.
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        #endregion
        #region Int64, Double, Single

        /// <summary>
        /// The whole subtraction runs in double, and only the final result is rounded to float, so
        /// there is one rounding step at the end.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : default(Double);
                float resNullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 10 - 2.7 is computed as a double near 7.3 and then stored as the
                    // float nearest 7.3.
                    res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Double, Decimal

        /// <summary>
        /// The double difference is converted to decimal. That conversion throws OverflowException
        /// when the difference is NaN, infinite or beyond the decimal range, for example when col2
        /// holds an infinity.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : default(Double);
                decimal resNullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // A throw here leaves this row and every later row unwritten. Rows before it
                    // have already been filled.
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Single

        /// <summary>
        /// Because col2 is float, col1 is converted to float and the subtraction runs in float, not
        /// double. The result is then truncated toward zero to long.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : default(Single);
                long resNullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 16777217 becomes 16777216f, so 16777217 - 1f stores 16777215, not
                    // 16777216.
                    res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (long)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Single, Int32

        /// <summary>
        /// The subtraction runs in float, with col1 rounded to float above 2^24, and the result is
        /// truncated toward zero into int.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : default(Single);
                int resNullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 3 - 5.5f is -2.5f, which stores -2. Out-of-range differences give
                    // an unspecified int in the default unchecked context.
                    res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Single, Int16

        /// <summary>
        /// The subtraction runs in float, and the result is truncated toward zero into short.
        /// Values outside the short range give an unspecified result.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : default(Single);
                short resNullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 100 - 0.5f is 99.5f, which stores 99.
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Single, SByte

        /// <summary>
        /// The subtraction runs in float, and the result is truncated toward zero into sbyte.
        /// Values outside -128 to 127 give an unspecified result.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : default(Single);
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 5 - 10.5f is -5.5f, which stores -5.
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Single, Byte

        /// <summary>
        /// The subtraction runs in float, and the result is truncated toward zero into byte. A
        /// truncated value below 0 or above 255 gives an unspecified byte.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : default(Single);
                byte resNullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 200 - 0.5f stores 199.
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Single, Char

        /// <summary>
        /// The subtraction runs in float, and the result is truncated toward zero to a UTF-16 code
        /// unit.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : default(Single);
                char resNullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 100 - 33.5f is 66.5f, which stores 'B'.
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int64, Single, Double

        /// <summary>
        /// The subtraction runs in float and is only then widened to double, so the rounding of
        /// col1 and of the difference to float has already happened.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : default(Single);
                double resNullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 16777217 - 0f becomes 16777216f, which is stored as 16777216.0. The
                    // exact 16777217 is not recovered by the widening.
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        #endregion
        #region Int64, Single, Single

        /// <summary>
        /// Both the conversion of col1 and the subtraction run in float, so large col1 values lose
        /// precision above 2^24.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : default(Single);
                float resNullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 16777217 - 1f stores 16777215f, because col1 was first rounded to
                    // 16777216f.
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        #endregion
        #region Int64, Single, Decimal

        /// <summary>
        /// The float difference is converted to decimal. That conversion throws OverflowException
        /// for NaN, infinity or a value beyond the decimal range.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                long col1NullValue = col1AllowNull ? _columns[0].NullValue.longValue : default(Int64);
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : default(Single);
                decimal resNullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // As with the double operand, the decimal receives the already-rounded float
                    // difference, not the exact difference of the inputs.
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
        }

        #endregion

        #region Int32, Int64

        /// <summary>
        /// The int operand is promoted to long, so the subtraction cannot overflow int. For example
        /// int.MaxValue - (-1) stores 2147483648.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                // The left sentinel is read as an int to compare against the int array, and the
                // right sentinel as a long for the long array.
                int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : default(Int32);
                long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : default(Int64);
                long resNullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        #endregion
        #region Int32, Int64, Int32

        /// <summary>
        /// The subtraction runs in long, and the result is narrowed to int by keeping its low 32
        /// bits.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : default(Int32);
                long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : default(Int64);
                int resNullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: int.MaxValue - (-1) is 2147483648 in long, which becomes
                    // int.MinValue, -2147483648, in the default unchecked context.
                    res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int32, Int64, Int16

        /// <summary>
        /// The subtraction runs in long, and the low 16 bits are kept as a signed short.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : default(Int32);
                long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : default(Int64);
                short resNullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 100000 - 0 gives 100000 mod 65536 = 34464, which as a signed short
                    // is -31072.
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int32, Int64, SByte

        /// <summary>
        /// The subtraction runs in long, and the low 8 bits are kept as a signed sbyte.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : default(Int32);
                long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : default(Int64);
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 130 - 0 is stored as -126, since 130 - 256 = -126.
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
        #region Int32, Int64, Byte

        /// <summary>
        /// The subtraction runs in long, and the low 8 bits are kept as a byte.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : default(Int32);
                long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : default(Int64);
                byte resNullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 5 - 10 is -5 in long, which is stored as 251.
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }

        #endregion
    }
}
