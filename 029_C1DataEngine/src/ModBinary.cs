/*
 * Computes the element-wise integer remainder of a column of long values divided by a second
 * column of long, int, short, sbyte or byte values. Each remainder goes into a result array of
 * long, int, short, sbyte, byte, char, double, float or decimal elements. Each Op override handles
 * one pairing of second-operand and result element types, and all of them have the same two-path
 * shape. When the inherited _allowNull flag is set, a row where either operand equals its column's
 * null marker gets the result column's null marker instead of a remainder; otherwise every row is
 * computed directly. The remainder is always taken in long arithmetic and only then converted to
 * the result type. The markers come from the inherited _columns and _resultColumn, with
 * _columns[0] read for col1 and _columns[1] for col2.
 */
using System.Reflection;

namespace C1.DataEngine
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude=true, ApplyToMembers=true)]
    class ModBinary : BinaryOperation
    {

        //----------------- arithmetic operations ----------------------------

        //--------------------------------------------------------------------
        #region ** ctor

        /// <summary>
        /// Perform a ModBinary operation.
        /// </summary>	
        public ModBinary(ColumnImpl column1, ColumnImpl column2, string resultColumn) : base(column1, column2, resultColumn)
        {
            // Both constructors assign the same label to _name, so instances built either way
            // carry the same one.
            _name = "ModBinary";
        }

        /// <summary>
        /// Sets only _name and leaves the operand and result columns to the base class's
        /// parameterless construction. The nullable branch of every Op reads _columns and
        /// _resultColumn, so those must be populated before an instance built this way runs with
        /// _allowNull set.
        /// </summary>
        public ModBinary()
        {
            _name = "ModBinary";
        }
        #endregion

        /// <summary>
        /// Long by long into long: for each index below count, the result is col1[i] % col2[i].
        /// col1, col2 and res must each hold at least count elements, and a count of zero or less
        /// leaves res untouched. The C# remainder takes the sign of the dividend, so -7 % 3 gives
        /// -1 and 7 % -3 gives 1. A zero divisor on a row that is actually computed throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, long[] res, int count)
        {
            // The flags and markers are read once, outside the loop, and the branch without null
            // support below skips the comparisons entirely, so each row costs only the remainder.
            if (_allowNull)
            {
                // A column that does not allow null never matches, because the && in the loop
                // short-circuits on the false flag before its marker is compared.
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                // The 0L fallback is never compared: isNull1 guards every use, so it only gives
                // the local a definite value.
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                long nullValue2 = isNull2 ? _columns[1].NullValue.longValue : 0L;
                // Null rows get the result column's own marker rather than either input's, so
                // input and output columns may use different sentinels.
                long resNullValue = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                    // Either operand being null makes the row null. Example: with col1's marker at
                    // -1, col1[i] = -1 and col2[i] = 5 gives res[i] = resNullValue without
                    // evaluating -1 % 5. Because the remainder is skipped for such rows, a null
                    // row never reaches the division even when col2[i] is zero.
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        // Skipping here keeps the marker from being overwritten by the remainder.
                        continue;
                    }
                    // Example: 17 % 5 = 2 and -17 % 5 = -2.
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                // Without null support every row is computed, so a value that happens to equal a
                // marker is treated as an ordinary number; a -1 in col1 yields -1 % col2[i].
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Same as the long-result version, except the long remainder is cast to int. The
        /// remainder's magnitude stays below that of col2[i], so it fits whenever the divisor does.
        /// Larger divisors can leave remainders that the cast truncates in an unchecked context
        /// (the default): 5000000000 % 6000000000 = 5000000000 becomes 705032704.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                long nullValue2 = isNull2 ? _columns[1].NullValue.longValue : 0L;
                // The marker is read through intValue so it has the same type as the elements
                // written to res.
                int resNullValue = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // The cast applies after the remainder, so the arithmetic itself is exact and
                    // only the final value is narrowed.
                    res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Narrows the long remainder to short, keeping the low 16 bits in an unchecked context.
        /// Example: 40000 % 50000 = 40000 is stored as -25536, while 17 % 5 = 2 is stored
        /// unchanged.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                long nullValue2 = isNull2 ? _columns[1].NullValue.longValue : 0L;
                // The short marker is written as-is to null rows; it is never compared against
                // anything here.
                short resNullValue = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    // The same narrowing applies on this path, so truncation does not depend on
                    // _allowNull.
                    res[i] = (short)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The sbyte cast keeps the low eight bits as a signed value. 7 % 3 = 1 stays 1, but 200 %
        /// 300 = 200 becomes -56.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                long nullValue2 = isNull2 ? _columns[1].NullValue.longValue : 0L;
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // A marker row and a truncated remainder can produce the same sbyte value;
                    // nothing here tells them apart.
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The byte cast keeps the low eight bits unsigned. 300 % 1000 = 300 becomes 44, and a
        /// negative remainder such as -7 % 3 = -1 becomes 255.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                long nullValue2 = isNull2 ? _columns[1].NullValue.longValue : 0L;
                byte resNullValue = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    // Negative remainders wrap here as well, since the sign of col1[i] carries
                    // into the remainder before the cast.
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Each remainder becomes a UTF-16 code unit holding its low 16 bits. 65 % 100 = 65 gives
        /// 'A', and -1 (from -7 % 3) gives U+FFFF.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                long nullValue2 = isNull2 ? _columns[1].NullValue.longValue : 0L;
                char resNullValue = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 1000 % 300 = 100 gives 'd'.
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The remainder is computed in long and then implicitly widened to double, so results are
        /// whole numbers. The widening is exact for magnitudes up to 2^53; beyond that it rounds,
        /// so 9007199254740993 % 9007199254740995 = 9007199254740993 is stored as
        /// 9007199254740992.0.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                long nullValue2 = isNull2 ? _columns[1].NullValue.longValue : 0L;
                double resNullValue = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: -17 % 5 = -2 is stored as -2.0.
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Converts the long remainder to float, which is exact only up to 2^24. For example,
        /// 16777217 % 20000000 = 16777217 is stored as 16777216.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                long nullValue2 = isNull2 ? _columns[1].NullValue.longValue : 0L;
                float resNullValue = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // Example: 10 % 4 = 2 is stored as 2.0f.
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Every long value converts to decimal exactly, so this result type loses nothing: -17 % 5
        /// = -2 is stored as -2m.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                long nullValue2 = isNull2 ? _columns[1].NullValue.longValue : 0L;
                decimal resNullValue = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    // The explicit cast only converts the finished long remainder; decimal
                    // arithmetic is never used.
                    res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The second operand is now an int column. Each col2[i] is promoted to long before the
        /// remainder, so 10000000000 % 3 = 1 works without narrowing the dividend. Results match
        /// the long-by-long version.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                // col2's marker is read as intValue and compared against the int element in its
                // own type, before any promotion.
                int nullValue2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                long resNullValue = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// With an int divisor, the remainder's magnitude is below 2^31, so every remainder fits
        /// int and the cast never truncates. Example: 10000000000 % 2147483647 = 5 is stored as 5.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                int nullValue2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                int resNullValue = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The divisor can reach 2^31, so remainders up to 2147483646 can reach the short cast and
        /// be truncated. Example: 70000 % 100000 = 70000 becomes 4464.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                int nullValue2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                short resNullValue = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Remainders outside -128..127 wrap in the sbyte cast; 130 % 1000 = 130 becomes -126.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                int nullValue2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// A negative dividend gives a negative remainder, which wraps in the byte cast: -10 % 3 =
        /// -1 becomes 255.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                int nullValue2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                byte resNullValue = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The char cast keeps the low 16 bits of the remainder, so 65601 % 100000 = 65601 gives
        /// 'A' (65601 - 65536 = 65).
        /// </summary>
        internal override void Op(long[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                int nullValue2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                char resNullValue = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Every remainder here is below 2^31 in magnitude, so the double conversion is always
        /// exact.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                int nullValue2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                double resNullValue = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Remainders above 2^24 in magnitude round in the float conversion; 16777217 % 20000000 =
        /// 16777217 becomes 16777216.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                int nullValue2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                float resNullValue = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Exact conversion; example 10 % -3 = 1 is stored as 1m, since the sign follows the
        /// dividend.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                int nullValue2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                decimal resNullValue = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The second operand is a short column, promoted to long for the remainder. Its divisor
        /// range of -32768..32767 bounds every remainder to -32767..32767.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                // The short marker is compared against the short element in its own type; the
                // (short)0 fallback is never compared because isNull2 guards it.
                short nullValue2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                long resNullValue = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// The remainder bound of -32767..32767 fits int, so this cast never truncates.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                short nullValue2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                int resNullValue = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The same bound fits short, so the short cast is always exact here: 100000 % 32767 = 1702
        /// stays 1702.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                short nullValue2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                short resNullValue = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Remainders outside -128..127 wrap in the sbyte cast; 1000 % 30000 = 1000 becomes -24.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                short nullValue2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The byte cast wraps both large and negative remainders: 1000 % 30000 becomes 232, and -1
        /// becomes 255.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                short nullValue2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                byte resNullValue = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Non-negative remainders fit char unchanged; a negative one such as -3 wraps to U+FFFD.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                short nullValue2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                char resNullValue = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Remainders lie within -32767..32767, so the double conversion is exact.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                short nullValue2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                double resNullValue = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Remainders lie within -32767..32767, well inside float's exact-integer range.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                short nullValue2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                float resNullValue = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Exact conversion; a zero divisor still throws on computed rows before the cast.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                short nullValue2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                decimal resNullValue = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The second operand is an sbyte column with divisors in -128..127. Each remainder
        /// therefore lies in -127..127, and a negative divisor does not change the sign: 10 % -3 =
        /// 1.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                // The sbyte marker is compared in its own type, so a marker of -1 matches only an
                // element holding -1.
                sbyte nullValue2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                long resNullValue = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Remainders lie in -127..127, so the int cast is always exact.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                sbyte nullValue2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                int resNullValue = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Remainders lie in -127..127, so the short cast is always exact.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                sbyte nullValue2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                short resNullValue = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Because the divisor's magnitude is at most 128, every remainder fits sbyte and this cast
        /// never truncates: 1000 % 127 = 111.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                sbyte nullValue2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Only negative remainders change in the byte cast: -5 % 7 = -5 becomes 251, while 12 % 7
        /// = 5 stays 5.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                sbyte nullValue2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                byte resNullValue = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Negative remainders wrap in the char cast; -5 % 7 gives U+FFFB.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                sbyte nullValue2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                char resNullValue = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Small remainders make the double conversion exact; example -9 % 4 = -1 is stored as
        /// -1.0.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                sbyte nullValue2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                double resNullValue = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Remainders lie in -127..127, so the float conversion is exact.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                sbyte nullValue2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                float resNullValue = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Exact conversion; a zero sbyte divisor on a computed row throws DivideByZeroException.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                sbyte nullValue2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                decimal resNullValue = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The second operand is a byte column with divisors in 0..255. Each remainder therefore
        /// lies in -254..254, with its sign taken from col1[i]: -300 % 7 = -6.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                // The byte marker is compared in its own type; the (byte)0 fallback is never used
                // because isNull2 guards it.
                byte nullValue2 = isNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                long resNullValue = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Remainders lie in -254..254, so the int cast never truncates.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                byte nullValue2 = isNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                int resNullValue = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Remainders lie in -254..254, so the short cast never truncates.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                byte nullValue2 = isNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                short resNullValue = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Remainders above 127 or below -128 wrap; 200 % 250 = 200 becomes -56.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                byte nullValue2 = isNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Non-negative remainders fit byte exactly, but negative ones wrap: -5 % 7 = -5 becomes
        /// 251.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                byte nullValue2 = isNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                byte resNullValue = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Non-negative remainders map straight to code units: 72 % 100 = 72 gives 'H'. Negative
        /// ones wrap near U+FFFF.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                byte nullValue2 = isNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                char resNullValue = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Remainders lie in -254..254, so the double conversion is always exact; 17 % 5 = 2 is
        /// stored as 2.0.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                long nullValue1 = isNull1 ? _columns[0].NullValue.longValue : 0L;
                byte nullValue2 = isNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                double resNullValue = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                    if ((isNull1 && nullValue1 == col1[i]) || (isNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] % col2[i];
                }
            }
        }
    }
}
