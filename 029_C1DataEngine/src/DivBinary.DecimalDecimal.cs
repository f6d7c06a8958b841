/*
 * Fills a result array by dividing two decimal column arrays element by element, one Op overload
 * per result element type: long, int, short, sbyte, byte, char, double, float and decimal. Each
 * overload takes the same two branches. When _allowNull is set, it reads each operand column's
 * null sentinel and the result column's null sentinel once, then writes the result sentinel for
 * any row where an operand equals its sentinel. Otherwise it divides every row with no check. Only
 * the first count elements are visited, so all three arrays need at least count elements, or the
 * loop throws IndexOutOfRangeException.
 */
namespace C1.DataEngine
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class DivBinary : BinaryOperation
    {
#region ** MT operations

        /// <summary>
        /// The quotient is computed in decimal first, then converted to long. The explicit
        /// decimal-to-integer conversion truncates toward zero and throws OverflowException when
        /// the quotient is outside the long range.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, long[] res, int count)
        {
            // The sentinel lookups and per-row comparisons happen only on this branch. The else
            // branch treats every value, sentinel or not, as an ordinary operand.
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                // When a column does not allow nulls, the 0 is only a placeholder. The
                // short-circuit on allowNull0 in the row test means it is never compared, so a
                // genuine zero operand is not mistaken for null.
                decimal nullValue0 = allowNull0 ? _columns[0].NullValue.decimalValue : (decimal)0;
                decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                // The result sentinel is read once, outside the loop, and copied into every null
                // row.
                long nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    // A row is null if either operand matches its own column's sentinel. Decimal
                    // equality ignores scale, so 1.0 matches a sentinel of 1.00. A matching
                    // divisor skips the division, so a null divisor whose sentinel is 0 never
                    // raises DivideByZeroException.
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i]))
                    {
                        res[i] = nullValue;
                    }
                    else
                    {
                        // Worked example: 7.5 / 2 = 3.75 becomes 3, and -7.5 / 2 = -3.75 becomes
                        // -3. A zero divisor that is not a null sentinel throws
                        // DivideByZeroException here.
                        res[i] = (long)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    // With no sentinel test, a zero anywhere in col2 throws DivideByZeroException
                    // and stops the loop. Rows before it are already written.
                    res[i] = (long)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Same steps as the long overload, but the truncated quotient must fit in int. For
        /// example, 5000000000 / 1 throws OverflowException on the conversion.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? _columns[0].NullValue.decimalValue : (decimal)0;
                decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                int nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i]))
                    {
                        res[i] = nullValue;
                    }
                    else
                    {
                        // Example: 10 / 4 = 2.5 is stored as 2. The fraction is dropped, not
                        // rounded.
                        res[i] = (int)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The short result holds quotients from -32768 to 32767 after truncation. Anything outside
        /// that range throws OverflowException rather than wrapping.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? _columns[0].NullValue.decimalValue : (decimal)0;
                decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                short nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i]))
                    {
                        res[i] = nullValue;
                    }
                    else
                    {
                        // Example: 100000 / 2 = 50000 exceeds the short range and throws
                        // OverflowException.
                        res[i] = (short)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The sbyte result accepts truncated quotients from -128 to 127. For example, 255 / 2 =
        /// 127.5 truncates to 127 and fits.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? _columns[0].NullValue.decimalValue : (decimal)0;
                decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i]))
                    {
                        res[i] = nullValue;
                    }
                    else
                    {
                        // Example: 300 / 2 = 150 is above 127, so the conversion throws
                        // OverflowException.
                        res[i] = (sbyte)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The byte result is unsigned, from 0 to 255. A negative quotient such as -1 / 2 = -0.5
        /// truncates to 0 and is stored. -3 / 2 = -1.5 truncates to -1 and throws
        /// OverflowException.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? _columns[0].NullValue.decimalValue : (decimal)0;
                decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                byte nullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i]))
                    {
                        res[i] = nullValue;
                    }
                    else
                    {
                        // Example: 511 / 2 = 255.5 truncates to 255, the largest value a byte
                        // holds.
                        res[i] = (byte)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The truncated quotient becomes a UTF-16 code unit from 0 to 65535. Negative or larger
        /// values throw OverflowException.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? _columns[0].NullValue.decimalValue : (decimal)0;
                decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                char nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i]))
                    {
                        res[i] = nullValue;
                    }
                    else
                    {
                        // Example: 130 / 2 = 65 is stored as the character 'A'.
                        res[i] = (char)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Here the decimal quotient is converted to the nearest double instead of being truncated.
        /// A fraction such as 1 / 3 keeps its value, up to double precision.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? _columns[0].NullValue.decimalValue : (decimal)0;
                decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                double nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i]))
                    {
                        res[i] = nullValue;
                    }
                    else
                    {
                        // No OverflowException can come from this conversion, because every
                        // decimal lies within the double range. Only the division itself can
                        // throw.
                        res[i] = (double)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (double)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Same as the double overload, but the quotient is rounded to float precision, about seven
        /// significant digits.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? _columns[0].NullValue.decimalValue : (decimal)0;
                decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                float nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i]))
                    {
                        res[i] = nullValue;
                    }
                    else
                    {
                        // Example: 1 / 3 gives 0.3333333333333333333333333333 in decimal, stored
                        // as roughly 0.33333334f.
                        res[i] = (float)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The quotient is stored as the decimal the division produced, with no conversion step.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? _columns[0].NullValue.decimalValue : (decimal)0;
                decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i]))
                    {
                        res[i] = nullValue;
                    }
                    else
                    {
                        // Decimal division rounds to 28 or 29 significant digits, so 1 / 3 stores
                        // 0.3333333333333333333333333333. A quotient beyond the decimal range
                        // throws OverflowException.
                        res[i] = col1[i] / col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    // Unlike the integer overloads, fractions survive here. For example, 7 / 2
                    // stores 3.5.
                    res[i] = col1[i] / col2[i];
                }
            }
        }
#endregion
    }
}
