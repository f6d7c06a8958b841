/*
 * Multiplies a column of doubles, element by element, with a right column of sbyte, byte, char,
 * double or float values, and writes the products into a result array of one of several numeric or
 * char types. Each Op overload first checks the inherited _allowNull flag. When the flag is set,
 * it reads the null sentinels of both input columns and of the result column once, then writes the
 * result sentinel for any row where a nullable input holds its own sentinel. When the flag is
 * clear, it multiplies every row. The product is always formed in double arithmetic and then cast
 * to the result element type, so integral results truncate toward zero. The caller supplies the
 * arrays and count, and entries at index count and above are left untouched.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// Holds one multiplication kernel per pair of right-operand and result element types, all with
    /// a double left operand. The kernels read the inherited _allowNull, _columns and
    /// _resultColumn, so those must describe the left column at index 0, the right column at index
    /// 1 and the result column before any Op call.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
    internal class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// Fills res[0] through res[count - 1] with longs. Each array must hold at least count
        /// elements, or the loop throws IndexOutOfRangeException. A count of zero or less writes
        /// nothing.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                // Nullability is decided per column. A column that does not allow nulls keeps a
                // placeholder sentinel of 0, which the short-circuit test below never reads, so a
                // real 0 in that column is multiplied normally.
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                sbyte rightNull = rightNullable ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                // The result sentinel is fetched once before the loop, and every null row receives
                // this same value.
                long resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    // A row counts as null when either nullable operand equals its column's
                    // sentinel. The || stops at a left match, so col2[i] is not read for that row.
                    // Equality is exact: a left sentinel of -1.0 matches -1.0 but not -0.9999999.
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The sbyte is widened to double before the multiply, and the product
                        // truncates toward zero: 2.5 * -3 = -7.5 becomes -7. The language defines
                        // no particular result for this unchecked cast when the product is NaN or
                        // lies outside the long range.
                        res[i] = (long)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                // With null support off, no sentinel is read and every row is multiplied,
                // including rows whose values would have matched a sentinel.
                for (int i = 0; i < count; i++)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Uses the same row rule as the long overload but casts to int: 1000.9 * 2 = 2001.8 gives
        /// 2001.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                sbyte rightNull = rightNullable ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                // The result column's null marker is read through intValue, matching the int
                // element type of res.
                int resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Truncation toward zero also applies to negatives, so -0.5 * 1 = -0.5
                        // gives 0, not -1. Products outside -2147483648..2147483647 have no
                        // language-defined int value.
                        res[i] = (int)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                // Each row is computed independently, so res may be filled in any chunking the
                // caller chooses, as long as col1, col2 and res use the same indexing.
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Produces shorts, so a product converts predictably only when it truncates into
        /// -32768..32767. For example, 300.0 * 100 = 30000 fits, while 400.0 * 100 = 40000 does
        /// not.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                sbyte rightNull = rightNullable ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The cast goes straight from double to short. Binary rounding can pull a
                        // product just below a whole number: 0.29 * 100 evaluates in double to
                        // 28.999999999999996 and is stored as 28.
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                // This loop writes the same values as the non-null branch above would for rows
                // that match no sentinel.
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Writes sbytes, so only products that truncate into -128..127 convert predictably. Both
        /// operands may be negative: -1.5 * -4 = 6.0 gives 6.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                sbyte rightNull = rightNullable ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                // The sentinel is read through sbyteValue, the same accessor used for the right
                // column's sentinel above, but here it comes from the result column.
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Truncation can keep a product in range even when it starts below the
                        // limit: -128.5 * 1 truncates to -128, which still fits. -129.0 does not
                        // fit.
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Writes bytes from a signed multiplier. Products in the open interval from -1 to 256
        /// truncate into 0..255, while larger negatives such as 1.5 * -4 = -6.0 fall outside.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                sbyte rightNull = rightNullable ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                // The result null marker comes from byteValue, while the right column's marker is
                // still the sbyte read just above.
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // A small negative product truncates to zero and stays in range: -0.75 * 1
                        // = -0.75 stores 0.
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Stores each product as a UTF-16 code unit in a char array.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                sbyte rightNull = rightNullable ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                // The result null marker is a char read from charValue, so null rows hold that
                // code unit.
                char resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The double goes first to ushort, truncating toward zero, and the ushort
                        // is then converted to char. For example, 32.5 * 2 = 65.0 gives code 65,
                        // which is 'A'. Products outside 0..65535 after truncation have no
                        // language-defined ushort value.
                        res[i] = (char)((ushort)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    // The cast is the same double-to-ushort-to-char chain as the nullable branch,
                    // so both branches yield identical codes for non-null rows.
                    res[i] = (char)((ushort)(col1[i] * col2[i]));
                }
            }
        }

        /// <summary>
        /// Keeps the full double product with no truncation. On overflow the product becomes
        /// infinity: 1e308 * 10 gives positive infinity, and 1e308 * -10 gives negative infinity.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                sbyte rightNull = rightNullable ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    // Double equality follows IEEE rules. Because 0.0 and -0.0 compare equal, a
                    // left sentinel of 0 also matches -0.0. A NaN sentinel matches no row, because
                    // NaN is unequal to every value, itself included.
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The (double) cast changes nothing. The stored value is exactly the IEEE
                        // product of col1[i] and the widened sbyte.
                        res[i] = (double)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (double)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Narrows the double product to float by rounding to the nearest representable float
        /// rather than truncating.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                sbyte rightNull = rightNullable ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                // The result sentinel comes from floatValue and is stored without further
                // conversion.
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, 0.1 * 3 is 0.30000000000000004 in double and becomes the
                        // float nearest 0.3. Products larger in magnitude than about 3.4e38 become
                        // float infinity.
                        res[i] = (float)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Converts each double product to decimal. The conversion throws OverflowException when
        /// the product is NaN, infinite or beyond roughly 7.9e28 in magnitude. Rows before the
        /// failing one have already been written when that happens.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                sbyte rightNull = rightNullable ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The inner (double) cast leaves the product unchanged, and only the
                        // decimal conversion can fail. For example, 2.5 * -4 = -10.0 stores -10.
                        res[i] = (decimal)(double)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    // Without null handling, a NaN in col1 reaches the decimal conversion and
                    // throws, even with a multiplier of 0, because NaN * 0 is NaN.
                    res[i] = (decimal)(double)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Follows the same pattern with a byte right operand, which widens to double exactly.
        /// Since byte is never negative, the sign of the product follows col1[i].
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                // The byte sentinel is compared by exact integer equality, so a sentinel of 255
                // marks only rows that hold 255.
                byte rightNull = rightNullable ? _columns[1].NullValue.byteValue : (byte)0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, 1.5 * 200 = 300.0 gives 300.
                        res[i] = (long)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Casts to int with a byte multiplier. Since the multiplier is at most 255, left values
        /// beyond about 8.42 million in magnitude can push the product past the int range.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                byte rightNull = rightNullable ? _columns[1].NullValue.byteValue : (byte)0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Truncation drops the fraction, so 2.99 * 2 = 5.98 gives 5.
                        res[i] = (int)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Casts to short. With a byte multiplier of up to 255, left values up to about 128.5 in
        /// magnitude keep every product inside -32768..32767.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                byte rightNull = rightNullable ? _columns[1].NullValue.byteValue : (byte)0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, -128.5 * 255 = -32767.5 truncates to -32767, which fits.
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Casts to sbyte. For example, -0.5 * 255 = -127.5 gives -127, and 0.5 * 255 = 127.5 gives
        /// 127.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                byte rightNull = rightNullable ? _columns[1].NullValue.byteValue : (byte)0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Products truncating below -128 or above 127, such as 1.0 * 200, have no
                        // language-defined sbyte value.
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Casts to byte. For example, 0.5 * 255 = 127.5 gives 127, and any product at or below -1
        /// falls outside 0..255.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                byte rightNull = rightNullable ? _columns[1].NullValue.byteValue : (byte)0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // A zero in col2 yields 0 or -0.0, both stored as 0, unless col1[i] is NaN
                        // or infinite, because those times zero give NaN.
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Converts products of a double and a byte into char codes.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                byte rightNull = rightNullable ? _columns[1].NullValue.byteValue : (byte)0;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, 0.5 * 130 = 65.0 gives code 65, which is 'A'. The ushort
                        // step is what bounds valid products to 0..65535.
                        res[i] = (char)((ushort)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)((ushort)(col1[i] * col2[i]));
                }
            }
        }

        /// <summary>
        /// Keeps double results, which are exact for small whole numbers: 2.0 * 255 stores 510.0.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                byte rightNull = rightNullable ? _columns[1].NullValue.byteValue : (byte)0;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // A NaN in col1 carries through, so NaN * 3 stores NaN. Only the sentinel
                        // test above turns a row into the result sentinel.
                        res[i] = (double)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (double)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Casts to float. Float has a 24-bit significand, so 16777217.0 * 1 is stored as 16777216.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                byte rightNull = rightNullable ? _columns[1].NullValue.byteValue : (byte)0;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Rounding, not truncation, applies here: 2.5 * 3 = 7.5 is stored as
                        // exactly 7.5.
                        res[i] = (float)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Converts to decimal. For example, 2.5 * 4 = 10.0 stores 10, while an infinite col1[i]
        /// throws OverflowException even against a multiplier of 0.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                byte rightNull = rightNullable ? _columns[1].NullValue.byteValue : (byte)0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The decimal conversion is the only step here that can throw. All other
                        // casts in this group silently narrow.
                        res[i] = (decimal)(double)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(double)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Here col2 holds chars, which act as numbers through their UTF-16 codes. For example, 'A'
        /// (65) times 2.0 gives 130.0.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                // The char sentinel is compared by code unit. The placeholder (char)0 is never
                // read when the right column is not nullable.
                char rightNull = rightNullable ? _columns[1].NullValue.charValue : (char)0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, 'a' is 97, so 0.5 * 'a' = 48.5 gives 48.
                        res[i] = (long)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Casts to int. With char codes up to 65535, left values beyond about 32768 in magnitude
        /// can overflow the int range.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                char rightNull = rightNullable ? _columns[1].NullValue.charValue : (char)0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Casts to short. A char code of 48 ('0') times 0.5 is 24.0 and stores 24.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                char rightNull = rightNullable ? _columns[1].NullValue.charValue : (char)0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // A code above 32767 times 1.0 already lies outside the short range, so
                        // only a scaled-down product of such a code converts predictably.
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Casts to sbyte. Only products that truncate into -128..127 convert predictably, such as
        /// 1.0 * 'A' = 65.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                char rightNull = rightNullable ? _columns[1].NullValue.charValue : (char)0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // A negative left value gives a negative product: -1.0 * 'A' = -65.0
                        // stores -65.
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Casts to byte. For example, 'A' * 2.0 = 130 fits, while 'A' * 4.0 = 260 does not.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                char rightNull = rightNullable ? _columns[1].NullValue.charValue : (char)0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // A char of code 0 gives a product of 0 for any finite left value. This
                        // happens whether or not (char)0 is the column's sentinel, because the
                        // sentinel test runs first and decides the row.
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Scales one char code by a double to produce another char code.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                char rightNull = rightNullable ? _columns[1].NullValue.charValue : (char)0;
                // Both the right sentinel and the result sentinel are chars here, but they are
                // read from different columns and may differ.
                char resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, 'a' (97) * 0.5 = 48.5 truncates to 48, which is '0'.
                        res[i] = (char)((ushort)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)((ushort)(col1[i] * col2[i]));
                }
            }
        }

        /// <summary>
        /// Keeps the double product of the left value and the char code. For example, 'A' * 1.5
        /// stores 97.5.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                char rightNull = rightNullable ? _columns[1].NullValue.charValue : (char)0;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // No rounding takes place, because every char code is exactly
                        // representable in double.
                        res[i] = (double)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (double)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Casts to float. The char code is exact, so any rounding comes only from narrowing the
        /// double product.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                char rightNull = rightNullable ? _columns[1].NullValue.charValue : (char)0;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, 'A' * 0.5 = 32.5 is exactly representable in float and
                        // stored unchanged.
                        res[i] = (float)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Converts to decimal. For example, 'A' * 0.5 = 32.5 stores 32.5, while a NaN or infinite
        /// left value throws OverflowException.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                char rightNull = rightNullable ? _columns[1].NullValue.charValue : (char)0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (decimal)(double)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(double)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Both operands are doubles, and both sentinels come from doubleValue.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                // The right placeholder is 0 when the right column is not nullable, and the
                // short-circuit test then never compares against it.
                double rightNull = rightNullable ? _columns[1].NullValue.doubleValue : 0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, 1e19 * 1 exceeds long.MaxValue (about 9.22e18), so its long
                        // value is not defined by the language.
                        res[i] = (long)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Casts to int.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                double rightNull = rightNullable ? _columns[1].NullValue.doubleValue : 0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, -2147483648.5 * 1 truncates to -2147483648, which is
                        // int.MinValue and fits.
                        res[i] = (int)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Casts to short.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                double rightNull = rightNullable ? _columns[1].NullValue.doubleValue : 0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, 32767.9 * 1 truncates to 32767, while 32768.0 * 1 falls
                        // outside the range.
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Casts to sbyte. A product of two doubles can land anywhere, so only results in -128..127
        /// after truncation convert predictably.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                double rightNull = rightNullable ? _columns[1].NullValue.doubleValue : 0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, -0.5 * 0.5 = -0.25 stores 0.
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Casts to byte.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                double rightNull = rightNullable ? _columns[1].NullValue.doubleValue : 0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, 255.9 * 1.0 truncates to 255, while 256.0 does not fit.
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Casts to char through ushort.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                double rightNull = rightNullable ? _columns[1].NullValue.doubleValue : 0;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, 65.9 * 1.0 truncates to 65, which is 'A'.
                        res[i] = (char)((ushort)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)((ushort)(col1[i] * col2[i]));
                }
            }
        }

        /// <summary>
        /// Keeps the raw double product, which may also underflow: 1e-200 * 1e-200 stores 0.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                double rightNull = rightNullable ? _columns[1].NullValue.doubleValue : 0;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    // Either operand may match its sentinel. For example, with a right sentinel of
                    // -1.0, a row of (5.0, -1.0) is null even though its left value is ordinary.
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Infinity times zero gives NaN, and NaN is stored as is.
                        res[i] = (double)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (double)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Casts to float. Products larger in magnitude than about 3.4e38 become infinity: 1e39 * 1
        /// stores positive infinity.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                double rightNull = rightNullable ? _columns[1].NullValue.doubleValue : 0;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Doubles too small for float become zero or a subnormal, so 1e-50 * 1
                        // stores 0.
                        res[i] = (float)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Converts to decimal. 1e30 * 1 exceeds the decimal range and throws OverflowException,
        /// which leaves later rows unwritten.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                double rightNull = rightNullable ? _columns[1].NullValue.doubleValue : 0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The inner (double) cast changes nothing, because the product is already
                        // a double.
                        res[i] = (decimal)(double)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(double)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The float right operand widens exactly to double, and the multiply runs in double
        /// precision.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                // The float sentinel is compared with col2[i] as floats. A sentinel such as 0.1f
                // matches only values stored as that same float.
                float rightNull = rightNullable ? _columns[1].NullValue.floatValue : 0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // 0.1f widens to 0.100000001490116..., so 100.0 * 0.1f =
                        // 10.0000001490116... truncates to 10.
                        res[i] = (long)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Casts to int.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                float rightNull = rightNullable ? _columns[1].NullValue.floatValue : 0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // 0.7f widens to 0.699999988079071..., so 10.0 * 0.7f = 6.99999988...
                        // stores 6, not 7.
                        res[i] = (int)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Casts to short.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                float rightNull = rightNullable ? _columns[1].NullValue.floatValue : 0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, 100.0 * 327.5f = 32750.0 fits, while 100.0 * 328f = 32800.0
                        // does not.
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Casts to sbyte.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                float rightNull = rightNullable ? _columns[1].NullValue.floatValue : 0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, -2.0 * 64f = -128.0 stores -128, the smallest sbyte.
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Casts to byte.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                float rightNull = rightNullable ? _columns[1].NullValue.floatValue : 0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, 2.0 * 127.5f = 255.0 stores 255, the largest byte.
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Casts to char through ushort.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool leftNullable = _columns[0].AllowNull;
                bool rightNullable = _columns[1].AllowNull;
                double leftNull = leftNullable ? _columns[0].NullValue.doubleValue : 0;
                float rightNull = rightNullable ? _columns[1].NullValue.floatValue : 0;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((leftNullable && (leftNull == col1[i])) || (rightNullable && (rightNull == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, 2.0 * 32.5f = 65.0 gives 'A'. A NaN or infinite col2[i]
                        // produces a non-finite product with no language-defined ushort value.
                        res[i] = (char)((ushort)(col1[i] * col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)((ushort)(col1[i] * col2[i]));
                }
            }
        }
    }
}
