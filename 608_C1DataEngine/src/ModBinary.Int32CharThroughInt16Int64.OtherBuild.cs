/*
 * Computes an element-wise remainder, col1[i] % col2[i], for the first count rows of two parallel
 * input arrays and writes each result into a result array of a possibly different numeric type.
 * Each overload handles one combination of left operand (int or short), right operand (char,
 * double, float, decimal or long) and result type, and all of them follow the same two-branch
 * pattern. When the inherited CheckNulls is set, a row whose left or right value equals its
 * column's null sentinel produces the result column's null sentinel instead of a remainder. Every
 * row first consults the inherited Cancelled flag, so a run can stop partway through. Columns[0],
 * Columns[1] and ResultColumn must describe col1, col2 and res respectively.
 */
namespace C1.DataEngine
{
    internal partial class ModBinary : BinaryArrayOperation
    {
        internal override void Apply(int[] col1, char[] col2, char[] res, int count)
        {
            // Splitting on CheckNulls keeps the sentinel comparisons out of the loop entirely when
            // nulls need no handling.
            if (CheckNulls)
            {
                // The AllowNull flags gate the comparisons below. A column that disallows nulls
                // never has its values tested, so a genuine value equal to the placeholder 0 in t1
                // or t2 is not mistaken for null.
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.CharValue : 0;
                // The sentinel written for a null row belongs to the result column, not to either
                // input.
                var nullValue = ResultColumn.NullValue.CharValue;

                for (int i = 0; i < count; i++)
                {
                    // Cancellation is checked before every row. On cancel the method returns at
                    // once, leaving res[i] onward with whatever they held before, while rows
                    // already done stay written.
                    if (!Cancelled)
                    {
                        // A null on either side makes the row null. The short-circuit || also
                        // skips the remainder, so a '\0' sentinel in col2 does not reach the
                        // division.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (char)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                // Without null checks every row is divided, including any that hold a sentinel
                // value.
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (char)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % char into double: the remainder is computed in integer arithmetic first and only
        /// then widened. The result is therefore always a whole number, for example 7 % 'A' (65) =
        /// 7 gives 7.0. A '\0' divisor still throws DivideByZeroException, because the division
        /// happens before any conversion to floating point.
        /// </summary>
        internal override void Apply(int[] col1, char[] col2, double[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.CharValue : 0;
                // The double sentinel comes from the result column, and a null row gets this value
                // unchanged.
                var nullValue = ResultColumn.NullValue.DoubleValue;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // Sentinel comparisons are integer or char equality, so they are exact.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % char into float: the integer remainder is converted implicitly to float. Its
        /// magnitude is below 65535, well inside float's exact integer range, so no precision is
        /// lost.
        /// </summary>
        internal override void Apply(int[] col1, char[] col2, float[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.CharValue : 0;
                var nullValue = ResultColumn.NullValue.SingleValue;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // Same null rule as above: either input matching its sentinel yields the
                        // result column's float sentinel.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % char into decimal: the integer remainder converts implicitly and exactly to
        /// decimal, for example -10 % 'A' (65) = -10 gives -10m.
        /// </summary>
        internal override void Apply(int[] col1, char[] col2, decimal[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.CharValue : 0;
                var nullValue = ResultColumn.NullValue.DecimalValue;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // Both sentinel tests run before the remainder, so a row flagged null
                        // never divides.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % double into long: col1 is converted exactly to double and a floating remainder is
        /// taken, with the sign of the dividend. The fractional part is then truncated by the cast.
        /// For example, 7 % 2.6 = 1.8 gives 1, and -7 % 2.5 = -2.0 gives -2. A 0.0 divisor gives
        /// NaN rather than throwing, and NaN converted to long in an unchecked context is an
        /// unspecified value.
        /// </summary>
        internal override void Apply(int[] col1, double[] col2, long[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                // The double sentinel is matched by exact equality. NaN compares unequal to
                // everything, itself included.
                var t2 = c2 ? Columns[1].NullValue.DoubleValue : 0;
                var nullValue = ResultColumn.NullValue.Int64Value;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // The cast truncates toward zero; it does not round.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (long)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (long)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % double into int: the double remainder's magnitude does not exceed |col1|, so
        /// finite results fit an int after truncation. For example, 10 % 4.5 = 1.0 gives 1. A NaN
        /// from a 0.0 divisor converts to an unspecified value.
        /// </summary>
        internal override void Apply(int[] col1, double[] col2, int[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.DoubleValue : 0;
                var nullValue = ResultColumn.NullValue.Int32Value;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // A null row takes the int sentinel of the result column; other rows
                        // truncate the remainder.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (int)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (int)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % double into short: a truncated remainder outside -32768..32767 converts to an
        /// unspecified value in an unchecked context. For example, 70000 % 100000.0 = 70000.0 does
        /// not fit.
        /// </summary>
        internal override void Apply(int[] col1, double[] col2, short[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.DoubleValue : 0;
                var nullValue = ResultColumn.NullValue.Int16Value;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // Either sentinel match writes the short sentinel; otherwise the remainder
                        // is truncated and narrowed.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (short)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (short)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % double into sbyte: only truncated remainders in -128..127 convert meaningfully.
        /// For example, 200 % 300.0 = 200.0 is out of range and gives an unspecified value, while
        /// 200 % 30.0 = 20.0 gives 20.
        /// </summary>
        internal override void Apply(int[] col1, double[] col2, sbyte[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.DoubleValue : 0;
                var nullValue = ResultColumn.NullValue.SByteValue;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // The null test uses the raw inputs, before any narrowing of the
                        // remainder.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (sbyte)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (sbyte)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % double into byte: negative remainders fall outside 0..255. For example, -7 % 2.5 =
        /// -2.0 converts to an unspecified value, while 7 % 2.5 = 2.0 gives 2.
        /// </summary>
        internal override void Apply(int[] col1, double[] col2, byte[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.DoubleValue : 0;
                var nullValue = ResultColumn.NullValue.ByteValue;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // A row matching either sentinel gets the byte sentinel and skips the
                        // conversion.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (byte)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (byte)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % double into char: the truncated remainder becomes a UTF-16 code unit, for example
        /// 65 % 100.0 = 65.0 gives 'A'. Negative or NaN remainders are outside char's range and
        /// convert to unspecified values.
        /// </summary>
        internal override void Apply(int[] col1, double[] col2, char[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.DoubleValue : 0;
                var nullValue = ResultColumn.NullValue.CharValue;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // Null rows receive the char sentinel of the result column.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (char)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (char)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % double into double: no conversion is needed, and the fractional part is kept, for
        /// example 7 % 2.5 = 2.0 and 7 % 2.6 ≈ 1.8. A 0.0 divisor stores NaN in res.
        /// </summary>
        internal override void Apply(int[] col1, double[] col2, double[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.DoubleValue : 0;
                var nullValue = ResultColumn.NullValue.DoubleValue;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // A null input writes the result sentinel; otherwise the floating
                        // remainder is stored as computed.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % double into float: the double remainder is rounded to the nearest float, so it may
        /// lose digits beyond float's precision. NaN stays NaN.
        /// </summary>
        internal override void Apply(int[] col1, double[] col2, float[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.DoubleValue : 0;
                var nullValue = ResultColumn.NullValue.SingleValue;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // The null rule is the same as the other overloads; only the sentinel's
                        // type differs.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (float)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (float)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % double into decimal: the explicit double-to-decimal conversion throws
        /// OverflowException when the remainder is NaN. That happens whenever col2[i] is 0.0 and
        /// the row is not flagged null. For example, 7 % 2.5 gives 2m.
        /// </summary>
        internal override void Apply(int[] col1, double[] col2, decimal[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.DoubleValue : 0;
                var nullValue = ResultColumn.NullValue.DecimalValue;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // A zero divisor marked as the null sentinel is caught here, before it can
                        // produce NaN.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (decimal)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (decimal)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % float into long: col1 is converted to float, which is exact only up to 2^24 in
        /// magnitude. For example, 16777217 becomes 16777216f, so 16777217 % 10f yields 6 rather
        /// than 7. The float remainder is then truncated. A 0f divisor gives NaN, which converts to
        /// an unspecified long.
        /// </summary>
        internal override void Apply(int[] col1, float[] col2, long[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                // The float sentinel is compared by exact equality after widening to float's
                // comparison type. A NaN sentinel would never match.
                var t2 = c2 ? Columns[1].NullValue.SingleValue : 0;
                var nullValue = ResultColumn.NullValue.Int64Value;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // Both inputs are checked against their own sentinels; the result sentinel
                        // has the long type.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (long)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (long)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % float into int: the result is the truncated float remainder, subject to the same
        /// precision loss for |col1| above 2^24. For example, 9 % 4f = 1f gives 1.
        /// </summary>
        internal override void Apply(int[] col1, float[] col2, int[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.SingleValue : 0;
                var nullValue = ResultColumn.NullValue.Int32Value;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // A null row skips the float division entirely.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (int)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (int)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % float into short: remainders outside -32768..32767 convert to unspecified values
        /// in an unchecked context. For example, 40000 % 50000f = 40000f does not fit.
        /// </summary>
        internal override void Apply(int[] col1, float[] col2, short[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.SingleValue : 0;
                var nullValue = ResultColumn.NullValue.Int16Value;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // Sentinel tests run before the float remainder is formed.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (short)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (short)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % float into sbyte: for example, 130 % 200f = 130f lies outside -128..127 and
        /// converts to an unspecified value, while 130 % 100f = 30f gives 30.
        /// </summary>
        internal override void Apply(int[] col1, float[] col2, sbyte[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.SingleValue : 0;
                var nullValue = ResultColumn.NullValue.SByteValue;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // Null handling is identical to the other overloads.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (sbyte)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (sbyte)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % float into byte: a negative dividend gives a negative remainder, for example -5 %
        /// 3f = -2f. That value cannot be represented as a byte and converts to an unspecified
        /// value.
        /// </summary>
        internal override void Apply(int[] col1, float[] col2, byte[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.SingleValue : 0;
                var nullValue = ResultColumn.NullValue.ByteValue;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // A row null on either side gets the byte sentinel.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (byte)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (byte)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % float into char: for example, 66 % 100f = 66f gives 'B'. Negative or NaN
        /// remainders are outside char's range.
        /// </summary>
        internal override void Apply(int[] col1, float[] col2, char[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.SingleValue : 0;
                var nullValue = ResultColumn.NullValue.CharValue;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // Null rows receive the char sentinel.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (char)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (char)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % float into double: the remainder is computed in float and only then widened.
        /// Precision lost converting col1 to float is not recovered by the double result.
        /// </summary>
        internal override void Apply(int[] col1, float[] col2, double[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.SingleValue : 0;
                var nullValue = ResultColumn.NullValue.DoubleValue;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // The float remainder widens implicitly to double on assignment.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % float into float: the remainder is stored directly. A 0f divisor stores NaN, and
        /// |col1| above 2^24 is rounded before the division.
        /// </summary>
        internal override void Apply(int[] col1, float[] col2, float[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.SingleValue : 0;
                var nullValue = ResultColumn.NullValue.SingleValue;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // A null input writes the float sentinel of the result column.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (float)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (float)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % float into decimal: the explicit float-to-decimal conversion throws
        /// OverflowException for NaN, which a 0f divisor produces. For example, 7 % 2.5f = 2f gives
        /// 2m.
        /// </summary>
        internal override void Apply(int[] col1, float[] col2, decimal[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.SingleValue : 0;
                var nullValue = ResultColumn.NullValue.DecimalValue;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // Rows whose zero divisor is the null sentinel are diverted here, before
                        // the conversion could throw.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (decimal)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (decimal)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % decimal into long: the decimal divisor is truncated toward zero to int before an
        /// integer remainder is taken. For example, 7 % (int)2.9m = 7 % 2 = 1. A divisor with
        /// magnitude below 1 truncates to 0 and throws DivideByZeroException. One outside int's
        /// range throws OverflowException, because decimal-to-int conversion is always checked.
        /// </summary>
        internal override void Apply(int[] col1, decimal[] col2, long[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                // The decimal sentinel is compared with full precision against the untruncated
                // value. So 2.5m matches only 2.5m, never 2m.
                var t2 = c2 ? Columns[1].NullValue.DecimalValue : 0;
                var nullValue = ResultColumn.NullValue.Int64Value;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // The int remainder widens implicitly to long.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (col1[i] % (int)col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (col1[i] % (int)col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % decimal into int: the same truncate-then-divide rule applies, so 10 % 3.7m is 10 %
        /// 3 = 1. The remainder fits an int without conversion.
        /// </summary>
        internal override void Apply(int[] col1, decimal[] col2, int[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.DecimalValue : 0;
                var nullValue = ResultColumn.NullValue.Int32Value;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // A null row avoids both the decimal truncation and the division.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (col1[i] % (int)col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (col1[i] % (int)col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % decimal into short: the int remainder is narrowed, wrapping in an unchecked
        /// context. For example, 70000 % (int)100000m = 70000 becomes 4464.
        /// </summary>
        internal override void Apply(int[] col1, decimal[] col2, short[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.DecimalValue : 0;
                var nullValue = ResultColumn.NullValue.Int16Value;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // The null test sees the raw decimal, not its truncated int.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (short)(col1[i] % (int)col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (short)(col1[i] % (int)col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % decimal into sbyte: the int remainder wraps to eight bits in an unchecked context.
        /// For example, 200 % 1000 = 200 becomes -56.
        /// </summary>
        internal override void Apply(int[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.DecimalValue : 0;
                var nullValue = ResultColumn.NullValue.SByteValue;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // Either sentinel match writes the sbyte sentinel instead of wrapping a
                        // remainder.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (sbyte)(col1[i] % (int)col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (sbyte)(col1[i] % (int)col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % decimal into byte: the int remainder keeps its low eight bits in an unchecked
        /// context. For example, 300 % 1000 = 300 becomes 44, and -1 becomes 255.
        /// </summary>
        internal override void Apply(int[] col1, decimal[] col2, byte[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.DecimalValue : 0;
                var nullValue = ResultColumn.NullValue.ByteValue;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // Null rows get the byte sentinel and skip the narrowing.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (byte)(col1[i] % (int)col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (byte)(col1[i] % (int)col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        internal override void Apply(int[] col1, decimal[] col2, char[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.DecimalValue : 0;
                var nullValue = ResultColumn.NullValue.CharValue;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // A sentinel match on either input writes the char sentinel.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (char)(col1[i] % (int)col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (char)(col1[i] % (int)col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % decimal into double: the integer remainder widens exactly to double. The result
        /// never has a fraction, even when col2 did, for example 7 % 2.9m gives 1.0.
        /// </summary>
        internal override void Apply(int[] col1, decimal[] col2, double[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.DecimalValue : 0;
                var nullValue = ResultColumn.NullValue.DoubleValue;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // Null handling precedes the truncation of the decimal divisor.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (col1[i] % (int)col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (col1[i] % (int)col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % decimal into float: the integer remainder converts implicitly to float. Its
        /// magnitude is below |col1|, so values beyond 2^24 may round.
        /// </summary>
        internal override void Apply(int[] col1, decimal[] col2, float[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.DecimalValue : 0;
                var nullValue = ResultColumn.NullValue.SingleValue;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // Both branches store the same implicitly converted int remainder.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (col1[i] % (int)col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (float)(col1[i] % (int)col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// int % decimal into decimal: the remainder is an integer computed on the truncated
        /// divisor, so 7 % 2.5m yields 1m here, not 2m. The conversion to decimal is exact.
        /// </summary>
        internal override void Apply(int[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int32Value : 0;
                var t2 = c2 ? Columns[1].NullValue.DecimalValue : 0;
                var nullValue = ResultColumn.NullValue.DecimalValue;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // The decimal sentinel test uses the full-precision divisor before it is
                        // truncated.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (decimal)(col1[i] % (int)col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (decimal)(col1[i] % (int)col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// short % long into long: col1 is promoted to long and a 64-bit integer remainder is
        /// taken. A zero divisor throws DivideByZeroException. Because the dividend is a short, the
        /// remainder's magnitude never exceeds 32768.
        /// </summary>
        internal override void Apply(short[] col1, long[] col2, long[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                // The short sentinel and the long sentinel are each compared with their own
                // column's values.
                var t1 = c1 ? Columns[0].NullValue.Int16Value : 0;
                var t2 = c2 ? Columns[1].NullValue.Int64Value : 0;
                var nullValue = ResultColumn.NullValue.Int64Value;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // A null row writes the result sentinel; otherwise the long remainder is
                        // stored directly.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        res[i] = (col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// short % long into int: the long remainder lies within -32768..32767, bounded by the
        /// short dividend. For example, -32768 % 5L = -3, so the narrowing cast to int never
        /// changes the value.
        /// </summary>
        internal override void Apply(short[] col1, long[] col2, int[] res, int count)
        {
            if (CheckNulls)
            {
                var c1 = Columns[0].AllowNull;
                var c2 = Columns[1].AllowNull;
                var t1 = c1 ? Columns[0].NullValue.Int16Value : 0;
                var t2 = c2 ? Columns[1].NullValue.Int64Value : 0;
                var nullValue = ResultColumn.NullValue.Int32Value;

                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // Null rows get the int sentinel of the result column.
                        if ((c1 && t1 == col1[i]) || (c2 && t2 == col2[i])) res[i] = nullValue;
                        else res[i] = (int)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (!Cancelled)
                    {
                        // The cast to int cannot lose information here, because the remainder is
                        // bounded by the short dividend.
                        res[i] = (int)(col1[i] % col2[i]);
                    }
                    else
                        return;
                }
            }
        }
    }
}
