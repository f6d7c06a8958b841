/*
 * Subtracts one decimal column from another row by row for the first count rows, writing each
 * difference into a result array whose element type picks the overload: int, short, sbyte, byte,
 * char, double, float or decimal. Every overload has the same two paths. When hasNull is set, a
 * row where either input holds its column's sentinel from _fvs[0] or _fvs[1] gets the sentinel
 * from _fv.NullValue instead of a difference. Otherwise every row is computed directly. Each loop
 * re-reads Cancelling before every row, so cancelling leaves the rest of res untouched.
 */
using System;

namespace C1.DataEngine
{
    internal class SubtractBinary : BinaryOperation
    {
        /// <summary>
        /// The difference is converted to int by dropping the fraction toward zero: 7.9 - 2.5 = 5.4
        /// becomes 5, and 2.5 - 7.9 = -5.4 becomes -5. A result outside the int range throws
        /// OverflowException, because decimal narrowing is always range-checked. The subtraction
        /// itself throws if it leaves the decimal range.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, int[] res, int count)
        {
            if (hasNull)
            {
                // The sentinels are fetched once per call, not once per row. When a column does
                // not allow nulls, its sentinel stays 0 but is never compared, because && stops on
                // the false flag. A real 0 in that column is therefore not taken for null.
                bool useNullbit1 = _fvs[0].AllowNull;
                bool useNullbit2 = _fvs[1].AllowNull;
                decimal nb1 = useNullbit1 ? _fvs[0].NullValue.Decimal : 0;
                decimal nb2 = useNullbit2 ? _fvs[1].NullValue.Decimal : 0;
                int nullval = _fv.NullValue.Int32;
                for (int i = 0; i < count && !Cancelling; i++)
                {
                    // A row counts as null if either operand matches its own column's sentinel,
                    // whatever the other operand holds. Decimal equality compares value, not
                    // scale, so 1.0 and 1.00 both match a sentinel of 1.
                    if ((useNullbit1 && nb1 == col1[i]) || (useNullbit2 && nb2 == col2[i]))
                    {
                        res[i] = nullval;
                        continue;
                    }
                    res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Without nulls the sentinel test is skipped, so each row up to count, or up to
                // cancellation, receives a computed difference.
                for (int i = 0; i < count && !Cancelling; i++)
                {
                    res[i] = (int)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The same truncation applies here, but the range is -32768 to 32767. For example, 40000 -
        /// 5000.5 = 34999.5 truncates to 34999 and throws OverflowException.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, short[] res, int count)
        {
            if (hasNull)
            {
                bool useNullbit1 = _fvs[0].AllowNull;
                bool useNullbit2 = _fvs[1].AllowNull;
                decimal nb1 = useNullbit1 ? _fvs[0].NullValue.Decimal : 0;
                decimal nb2 = useNullbit2 ? _fvs[1].NullValue.Decimal : 0;
                short nullval = _fv.NullValue.Int16;
                for (int i = 0; i < count && !Cancelling; i++)
                {
                    if ((useNullbit1 && nb1 == col1[i]) || (useNullbit2 && nb2 == col2[i]))
                    {
                        res[i] = nullval;
                        continue;
                    }
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelling; i++)
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The sbyte range is -128 to 127. For example, 100.5 - (-30) = 130.5 truncates to 130,
        /// which throws. A difference of -0.9 truncates to 0 and is stored as 0.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (hasNull)
            {
                bool useNullbit1 = _fvs[0].AllowNull;
                bool useNullbit2 = _fvs[1].AllowNull;
                decimal nb1 = useNullbit1 ? _fvs[0].NullValue.Decimal : 0;
                decimal nb2 = useNullbit2 ? _fvs[1].NullValue.Decimal : 0;
                sbyte nullval = _fv.NullValue.SByte;
                for (int i = 0; i < count && !Cancelling; i++)
                {
                    if ((useNullbit1 && nb1 == col1[i]) || (useNullbit2 && nb2 == col2[i]))
                    {
                        res[i] = nullval;
                        continue;
                    }
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelling; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Negative differences throw unless truncation brings them to 0. For example, 1 - 3 = -2
        /// throws, while 1 - 1.5 = -0.5 becomes 0.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, byte[] res, int count)
        {
            if (hasNull)
            {
                bool useNullbit1 = _fvs[0].AllowNull;
                bool useNullbit2 = _fvs[1].AllowNull;
                decimal nb1 = useNullbit1 ? _fvs[0].NullValue.Decimal : 0;
                decimal nb2 = useNullbit2 ? _fvs[1].NullValue.Decimal : 0;
                byte nullval = _fv.NullValue.UInt8;
                for (int i = 0; i < count && !Cancelling; i++)
                {
                    if ((useNullbit1 && nb1 == col1[i]) || (useNullbit2 && nb2 == col2[i]))
                    {
                        res[i] = nullval;
                        continue;
                    }
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelling; i++)
                { 
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The difference is truncated and stored as a UTF-16 code unit in the range 0 to 65535.
        /// For example, 65.7 - 0 gives 'A' (65), and any negative whole part throws.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, char[] res, int count)
        {
            if (hasNull)
            {
                bool useNullbit1 = _fvs[0].AllowNull;
                bool useNullbit2 = _fvs[1].AllowNull;
                decimal nb1 = useNullbit1 ? _fvs[0].NullValue.Decimal : 0;
                decimal nb2 = useNullbit2 ? _fvs[1].NullValue.Decimal : 0;
                char nullval = _fv.NullValue.Char;
                for (int i = 0; i < count && !Cancelling; i++)
                {
                    if ((useNullbit1 && nb1 == col1[i]) || (useNullbit2 && nb2 == col2[i]))
                    {
                        res[i] = nullval;
                        continue;
                    }
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelling; i++)
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Conversion to double rounds to the nearest representable value and never throws.
        /// Decimals with more than about 15 to 17 significant digits lose their low digits.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, double[] res, int count)
        {
            if (hasNull)
            {
                bool useNullbit1 = _fvs[0].AllowNull;
                bool useNullbit2 = _fvs[1].AllowNull;
                decimal nb1 = useNullbit1 ? _fvs[0].NullValue.Decimal : 0;
                decimal nb2 = useNullbit2 ? _fvs[1].NullValue.Decimal : 0;
                double nullval = _fv.NullValue.Double;
                for (int i = 0; i < count && !Cancelling; i++)
                {
                    if ((useNullbit1 && nb1 == col1[i]) || (useNullbit2 && nb2 == col2[i]))
                    {
                        res[i] = nullval;
                        continue;
                    }
                    res[i] = (double)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelling; i++)
                {
                    res[i] = (double)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Float keeps only about 7 significant digits. For example, a difference of 123456789 is
        /// stored as 123456792.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, float[] res, int count)
        {
            if (hasNull)
            {
                bool useNullbit1 = _fvs[0].AllowNull;
                bool useNullbit2 = _fvs[1].AllowNull;
                decimal nb1 = useNullbit1 ? _fvs[0].NullValue.Decimal : 0;
                decimal nb2 = useNullbit2 ? _fvs[1].NullValue.Decimal : 0;
                float nullval = _fv.NullValue.Single;
                for (int i = 0; i < count && !Cancelling; i++)
                {
                    if ((useNullbit1 && nb1 == col1[i]) || (useNullbit2 && nb2 == col2[i]))
                    {
                        res[i] = nullval;
                        continue;
                    }
                    res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelling; i++)
                {
                    res[i] = (float)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// No conversion takes place, so precision and scale are kept: 7.90 - 2.5 = 5.40. Only
        /// decimal range overflow can throw here.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (hasNull)
            {
                bool useNullbit1 = _fvs[0].AllowNull;
                bool useNullbit2 = _fvs[1].AllowNull;
                decimal nb1 = useNullbit1 ? _fvs[0].NullValue.Decimal : 0;
                decimal nb2 = useNullbit2 ? _fvs[1].NullValue.Decimal : 0;
                // The result sentinel is read as a decimal, matching the element type of res.
                decimal nullval = _fv.NullValue.Decimal;
                for (int i = 0; i < count && !Cancelling; i++)
                {
                    if ((useNullbit1 && nb1 == col1[i]) || (useNullbit2 && nb2 == col2[i]))
                    {
                        res[i] = nullval;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelling; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
    }

} //namespace C1.DataEngine
