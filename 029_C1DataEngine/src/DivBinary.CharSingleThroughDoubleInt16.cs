/*
 * Divides two columns element by element: char by float, char by decimal, and double by long, int
 * or short. Each Op overload handles one pairing of input types and one result type, reads the
 * first count entries of col1 and col2, and writes the quotient at the same index of res. When the
 * operation's _allowNull flag is set, each row is first tested against the input columns' null
 * markers, and a matching row gets the result column's marker instead of a quotient. The division
 * is done in the wider operand type (float, decimal or double), then converted to the result type.
 * Integral results are truncated toward zero. The overloads differ only in those types, so zero
 * divisors and out-of-range quotients behave differently from one input pairing to the next.
 */
namespace C1.DataEngine
{
    using System.Runtime.CompilerServices;
    using System.Reflection;

    using SmartAssembly.Attributes;

    /// <summary>
    /// Every overload reads _allowNull, _columns[0], _columns[1] and _resultColumn but never
    /// assigns them, so they must be configured before any Op call. res is the only array any
    /// overload writes.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType, Obfuscation(Exclude=true, ApplyToMembers=true)]
    internal class DivBinary : BinaryOperation
    {
        /// <summary>
        /// Divides char codes by floats in float arithmetic and truncates each quotient toward zero
        /// into long. For example, 'A' (65) / 3f is about 21.67 and stores 21, while 'A' / -3f
        /// stores -21 rather than -22.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, long[] res, int count)
        {
            // The flag picks one of two loops. With it off, no row is checked, so a value that
            // happens to equal a column's marker is divided like any other.
            if (this._allowNull)
            {
                // Each input's nullability is read once before the loop, so the per-row test costs
                // one flag check and one comparison for each column.
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                // When a column is not nullable, its marker is left at the default and is never
                // compared, because the a1 and a2 guards short-circuit. A genuine zero value in
                // such a column is therefore divided normally.
                char null1 = a1 ? this._columns[0].NullValue.charValue : default(char);
                float null2 = a2 ? this._columns[1].NullValue.floatValue : default(float);
                // The result marker is fetched even when neither input is nullable. In that case
                // no row can match, and the value is never written.
                long nullRes = this._resultColumn.NullValue.longValue;

                // Only indexes 0 to count-1 are visited. A count of zero or less writes nothing,
                // and every array must hold at least count items or indexing throws
                // IndexOutOfRangeException.
                for (int i = 0; i < count; ++i)
                {
                    // A row counts as null when either input equals its marker. The division is
                    // then skipped entirely, so a marker row never reaches the arithmetic. The
                    // float test is exact ==, so a NaN marker could never match, since NaN is
                    // unequal to everything.
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (long)(col1[i] / col2[i]);
                }
            }
            else
            {
                // Float division never throws here. A zero divisor yields positive or negative
                // infinity, or NaN for 0/0, and that value then goes through the integer cast.
                for (int i = 0; i < count; ++i)
                    res[i] = (long)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Same float division as the long overload, but narrowed into int. For example, 'z' (122)
        /// / 4f is 30.5 and stores 30.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                char null1 = a1 ? this._columns[0].NullValue.charValue : default(char);
                float null2 = a2 ? this._columns[1].NullValue.floatValue : default(float);
                int nullRes = this._resultColumn.NullValue.intValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (int)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (int)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Truncates the float quotient into short. For example, 'd' (100) / 0.3f is about 333.33
        /// and stores 333.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                char null1 = a1 ? this._columns[0].NullValue.charValue : default(char);
                float null2 = a2 ? this._columns[1].NullValue.floatValue : default(float);
                short nullRes = this._resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (short)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Truncates the float quotient into sbyte toward zero, so 'A' (65) / -4f, which is -16.25,
        /// stores -16.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                char null1 = a1 ? this._columns[0].NullValue.charValue : default(char);
                float null2 = a2 ? this._columns[1].NullValue.floatValue : default(float);
                sbyte nullRes = this._resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (sbyte)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Truncates the float quotient into byte. For example, 'd' (100) / 3f is about 33.33 and
        /// stores 33.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                char null1 = a1 ? this._columns[0].NullValue.charValue : default(char);
                float null2 = a2 ? this._columns[1].NullValue.floatValue : default(float);
                byte nullRes = this._resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (byte)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// The truncated quotient is kept as a character code. For example, 'd' (100) / 2.5f is 40,
        /// which is stored as '('.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                char null1 = a1 ? this._columns[0].NullValue.charValue : default(char);
                float null2 = a2 ? this._columns[1].NullValue.floatValue : default(float);
                char nullRes = this._resultColumn.NullValue.charValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (char)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// No cast is written because float widens to double implicitly. The division itself is
        /// typed float, though, so 'A' / 3f stores about 21.666666 at float precision rather than
        /// the 21.666666666666668 a double division would give.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                char null1 = a1 ? this._columns[0].NullValue.charValue : default(char);
                float null2 = a2 ? this._columns[1].NullValue.floatValue : default(float);
                double nullRes = this._resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (col1[i] / col2[i]);
                }
            }
            else
            {
                // A zero divisor in this loop stores positive or negative infinity, or NaN for
                // 0/0. Nothing is thrown.
                for (int i = 0; i < count; ++i)
                    res[i] = (col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// The quotient is already a float, so the cast leaves it unchanged. For example, 'A' / 3f
        /// stores 21.666666f.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                char null1 = a1 ? this._columns[0].NullValue.charValue : default(char);
                float null2 = a2 ? this._columns[1].NullValue.floatValue : default(float);
                float nullRes = this._resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (float)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (float)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// The float quotient is converted to decimal, which rounds it to about 7 significant
        /// digits. For example, 'A' / 3f is 21.666666f and becomes 21.66667m; the inner float cast
        /// adds nothing.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                char null1 = a1 ? this._columns[0].NullValue.charValue : default(char);
                float null2 = a2 ? this._columns[1].NullValue.floatValue : default(float);
                decimal nullRes = this._resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; ++i)
                {
                    // Converting an infinite or NaN float to decimal throws OverflowException. So
                    // a zero divisor on a row that is not null throws here instead of storing a
                    // value.
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (decimal)(float)(col1[i] / col2[i]);
                }
            }
            else
            {
                // No marker can intercept a zero divisor on this path, so any zero in col2 leads
                // to the OverflowException from the decimal conversion.
                for (int i = 0; i < count; ++i)
                    res[i] = (decimal)(float)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// char by decimal into long. The char is widened to decimal, so the divisor keeps its
        /// fractional part, and the cast truncates the quotient toward zero. For example, 'A' (65)
        /// / 2.9m is about 22.4 and stores 22.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, long[] res, int count)
        {
            // Decimal division by zero throws DivideByZeroException. In this branch, a zero
            // divisor avoids that only when it is the nullable column's marker, because the row is
            // then skipped before dividing.
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                char null1 = a1 ? this._columns[0].NullValue.charValue : default(char);
                // The fallback 0 is never compared with anything, because it is only chosen when
                // a2 is false, and a2 guards the comparison.
                decimal null2 = a2 ? this._columns[1].NullValue.decimalValue : 0;
                long nullRes = this._resultColumn.NullValue.longValue;

                for (int i = 0; i < count; ++i)
                {
                    // The marker is compared with the whole decimal, so 2.5m does not match a
                    // marker of 2m.
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (long)(col1[i] / col2[i]);
                }
            }
            else
            {
                // A zero in col2 throws DivideByZeroException. A quotient beyond the long range
                // throws OverflowException, because decimal-to-integer conversions always check
                // the range, whatever the checked context.
                for (int i = 0; i < count; ++i)
                    res[i] = (long)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// char by decimal into int. The decimal quotient is truncated toward zero. For example,
        /// 'd' (100) / 3.7m is about 27.03 and stores 27.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                char null1 = a1 ? this._columns[0].NullValue.charValue : default(char);
                // Same marker setup as the long overload; only the result marker's type changes.
                decimal null2 = a2 ? this._columns[1].NullValue.decimalValue : 0;
                int nullRes = this._resultColumn.NullValue.intValue;

                for (int i = 0; i < count; ++i)
                {
                    // The range check bites sooner in int. For example, 'A' (65) / 0.000001m is
                    // 65000000 and fits, but 'A' / 0.00000001m is 6500000000 and throws
                    // OverflowException in the cast.
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (int)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (int)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// char by decimal into short. The decimal quotient is truncated toward zero. For example,
        /// 'z' (122) / 1.5m is about 81.3 and stores 81.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                char null1 = a1 ? this._columns[0].NullValue.charValue : default(char);
                decimal null2 = a2 ? this._columns[1].NullValue.decimalValue : 0;
                short nullRes = this._resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; ++i)
                {
                    // short stops at 32767, so 'd' (100) / 0.001m, which is 100000, throws
                    // OverflowException instead of wrapping around.
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (short)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// char by decimal into sbyte. The decimal quotient is truncated toward zero into sbyte.
        /// For example, 'd' (100) / 4.2m is about 23.8 and stores 23.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                char null1 = a1 ? this._columns[0].NullValue.charValue : default(char);
                decimal null2 = a2 ? this._columns[1].NullValue.decimalValue : 0;
                sbyte nullRes = this._resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; ++i)
                {
                    // sbyte holds -128 to 127. For example, 'd' (100) / 0.5m is 200 and throws
                    // OverflowException, while 'd' / -1m is -100 and fits.
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (sbyte)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// char by decimal into byte. The decimal quotient is truncated toward zero into byte. For
        /// example, 'A' (65) / 5.5m is about 11.8 and stores 11.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                char null1 = a1 ? this._columns[0].NullValue.charValue : default(char);
                decimal null2 = a2 ? this._columns[1].NullValue.decimalValue : 0;
                byte nullRes = this._resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; ++i)
                {
                    // byte has no negative values. 'A' (65) / -5m truncates to -13 and throws
                    // OverflowException, as does 'd' (100) / 0.25m, which is 400. A quotient such
                    // as -0.5 truncates to 0 and is accepted.
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (byte)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// char by decimal into char. The truncated quotient is stored as a character code, so
        /// 'd' (100) / 2.0m becomes 50, which is '2'.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                char null1 = a1 ? this._columns[0].NullValue.charValue : default(char);
                decimal null2 = a2 ? this._columns[1].NullValue.decimalValue : 0;
                char nullRes = this._resultColumn.NullValue.charValue;

                for (int i = 0; i < count; ++i)
                {
                    // char holds 0 to 65535, so any negative quotient that is still below zero
                    // after truncation throws OverflowException, for example 'A' / -1m.
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (char)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// char by decimal into double. The division is done in decimal before the conversion, so
        /// the fraction is kept. For example, 'A' / 2m stores 32.5.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                char null1 = a1 ? this._columns[0].NullValue.charValue : default(char);
                decimal null2 = a2 ? this._columns[1].NullValue.decimalValue : 0;
                double nullRes = this._resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; ++i)
                {
                    // A decimal always lies within double range, so this conversion only rounds
                    // and never throws. For example, 'A' / 3m is computed in decimal and stored as
                    // the nearest double to 21.6667.
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (double)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (double)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// char by decimal into float. As in the double overload, the decimal quotient is
        /// converted afterwards, so 'A' / 2m stores 32.5f.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                char null1 = a1 ? this._columns[0].NullValue.charValue : default(char);
                decimal null2 = a2 ? this._columns[1].NullValue.decimalValue : 0;
                float nullRes = this._resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; ++i)
                {
                    // The decimal quotient is rounded to float precision. For example, 'A' / 3m
                    // stores 21.666666f and loses the decimal's extra digits.
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (float)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (float)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// char by decimal into decimal. The division is done in decimal, so 'A' / 2m stores
        /// 32.5m.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                char null1 = a1 ? this._columns[0].NullValue.charValue : default(char);
                decimal null2 = a2 ? this._columns[1].NullValue.decimalValue : 0;
                decimal nullRes = this._resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; ++i)
                {
                    // The quotient is already decimal, so the cast does not change it. 'A' / 3m
                    // stores 21.666... rounded only at decimal's own precision, not at a float or
                    // double approximation.
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                // As in every char-by-decimal overload, a zero in col2 throws
                // DivideByZeroException on this path.
                for (int i = 0; i < count; ++i)
                    res[i] = (decimal)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Divides doubles by longs. The long is converted to double before dividing, and the cast
        /// to long truncates toward zero. For example, 7.9 / 2 is 3.95 and stores 3, and -7.9 / 2
        /// stores -3.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                // The long marker is compared with the raw long column value, not with its double
                // form, so the null test stays exact even for values above 2^53.
                long null2 = a2 ? this._columns[1].NullValue.longValue : default(long);
                long nullRes = this._resultColumn.NullValue.longValue;

                for (int i = 0; i < count; ++i)
                {
                    // A zero long divisor does not throw DivideByZeroException as integer division
                    // would, because the division is done in double and yields infinity or NaN.
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (long)(col1[i] / col2[i]);
                }
            }
            else
            {
                // A long larger than 2^53 loses precision when converted. For example,
                // 9007199254740993 is divided as 9007199254740992.0.
                for (int i = 0; i < count; ++i)
                    res[i] = (long)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Same conversion as the long-result overload, truncated into int. For example, 100.0 / 3
        /// is about 33.33 and stores 33.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                long null2 = a2 ? this._columns[1].NullValue.longValue : default(long);
                int nullRes = this._resultColumn.NullValue.intValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (int)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (int)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Truncates the double quotient into short. For example, 1000.5 / 4 is 250.125 and stores
        /// 250.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                long null2 = a2 ? this._columns[1].NullValue.longValue : default(long);
                short nullRes = this._resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (short)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Truncates toward zero into sbyte. For example, -255.0 / 2 is -127.5 and stores -127.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                long null2 = a2 ? this._columns[1].NullValue.longValue : default(long);
                sbyte nullRes = this._resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (sbyte)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Truncates into byte. For example, 511.0 / 2 is 255.5 and stores 255, the largest byte.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                long null2 = a2 ? this._columns[1].NullValue.longValue : default(long);
                byte nullRes = this._resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (byte)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Stores the truncated quotient as a character code. For example, 131.0 / 2 is 65.5 and
        /// stores 'A'.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                long null2 = a2 ? this._columns[1].NullValue.longValue : default(long);
                char nullRes = this._resultColumn.NullValue.charValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (char)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// The cast is redundant because the quotient is already double. For example, 1.0 / 3
        /// stores 0.3333333333333333, and a zero divisor stores infinity or NaN.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                long null2 = a2 ? this._columns[1].NullValue.longValue : default(long);
                double nullRes = this._resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (double)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (double)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// The double quotient is rounded to the nearest float. For example, 1.0 / 3 stores
        /// 0.33333334f.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                long null2 = a2 ? this._columns[1].NullValue.longValue : default(long);
                float nullRes = this._resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (float)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (float)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Converting double to decimal keeps about 15 significant digits. For example, 1.0 / 3
        /// stores 0.333333333333333m.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                long null2 = a2 ? this._columns[1].NullValue.longValue : default(long);
                decimal nullRes = this._resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; ++i)
                {
                    // The inner double cast leaves the quotient unchanged. Only the outer
                    // conversion rounds and range-checks, throwing OverflowException for infinity,
                    // NaN or values beyond decimal's range, so a zero divisor on a row that is not
                    // null throws here.
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (decimal)(double)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (decimal)(double)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Same pattern as the double-by-long overloads with int divisors. Every int converts to
        /// double exactly, so no divisor loses precision. For example, 10.0 / 4 is 2.5 and stores
        /// 2.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                // The int marker is compared with the int column value directly, before any
                // conversion to double.
                int null2 = a2 ? this._columns[1].NullValue.intValue : default(int);
                long nullRes = this._resultColumn.NullValue.longValue;

                for (int i = 0; i < count; ++i)
                {
                    // Marker rows keep the result marker. Every other row is divided in double, so
                    // a zero int divisor gives infinity or NaN rather than an exception.
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (long)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (long)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Truncates toward zero into int. For example, -10.0 / 4 is -2.5 and stores -2, not -3.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                int null2 = a2 ? this._columns[1].NullValue.intValue : default(int);
                int nullRes = this._resultColumn.NullValue.intValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (int)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (int)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Truncates into short. For example, 999.9 / 10 is 99.99 and stores 99.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                int null2 = a2 ? this._columns[1].NullValue.intValue : default(int);
                short nullRes = this._resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (short)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Truncates into sbyte. For example, 50.0 / -3 is about -16.67 and stores -16.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                int null2 = a2 ? this._columns[1].NullValue.intValue : default(int);
                sbyte nullRes = this._resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (sbyte)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Truncates into byte. For example, 1000.0 / 7 is about 142.86 and stores 142.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                int null2 = a2 ? this._columns[1].NullValue.intValue : default(int);
                byte nullRes = this._resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (byte)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Stores the truncated quotient as a character code. For example, 200.0 / 2 is 100, stored
        /// as 'd'.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                int null2 = a2 ? this._columns[1].NullValue.intValue : default(int);
                char nullRes = this._resultColumn.NullValue.charValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (char)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// The quotient is already double, so the cast does not change it. For example, 7.0 / 2
        /// stores 3.5.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                int null2 = a2 ? this._columns[1].NullValue.intValue : default(int);
                double nullRes = this._resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (double)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (double)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Rounds the double quotient to float. For example, 2.0 / 3 stores 0.6666667f.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                int null2 = a2 ? this._columns[1].NullValue.intValue : default(int);
                float nullRes = this._resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (float)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (float)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// The decimal conversion throws OverflowException even with a nonzero divisor when the
        /// quotient exceeds decimal's range of about 7.9e28. For example, 1e30 / 1 throws, while
        /// 1.0 / 8 stores 0.125m.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                int null2 = a2 ? this._columns[1].NullValue.intValue : default(int);
                decimal nullRes = this._resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (decimal)(double)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (decimal)(double)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Divides doubles by shorts. Every short widens to double exactly. For example, 5.0 / -2
        /// is -2.5 and stores -2.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                // The short marker is compared in short form, against the unconverted column
                // value.
                short null2 = a2 ? this._columns[1].NullValue.shortValue : default(short);
                long nullRes = this._resultColumn.NullValue.longValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (long)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (long)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Truncates into int. For example, 12345.6 / 10 is 12345.56 and stores 12345.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                short null2 = a2 ? this._columns[1].NullValue.shortValue : default(short);
                int nullRes = this._resultColumn.NullValue.intValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (int)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (int)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Truncates into short. For example, 100.0 / 3 is about 33.33 and stores 33.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                short null2 = a2 ? this._columns[1].NullValue.shortValue : default(short);
                short nullRes = this._resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (short)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Truncates into sbyte. For example, -9.9 / 2 is -4.95 and stores -4.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                short null2 = a2 ? this._columns[1].NullValue.shortValue : default(short);
                sbyte nullRes = this._resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (sbyte)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Truncates into byte. For example, 9.9 / 2 is 4.95 and stores 4.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                short null2 = a2 ? this._columns[1].NullValue.shortValue : default(short);
                byte nullRes = this._resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (byte)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Stores the truncated quotient as a character code. For example, 195.0 / 3 is 65, stored
        /// as 'A'.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                short null2 = a2 ? this._columns[1].NullValue.shortValue : default(short);
                char nullRes = this._resultColumn.NullValue.charValue;

                for (int i = 0; i < count; ++i)
                {
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (char)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Keeps the full double quotient. For example, 1.0 / -4 stores -0.25, and a zero short
        /// divisor stores infinity or NaN without throwing.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool a1 = this._columns[0].AllowNull;
                bool a2 = this._columns[1].AllowNull;

                double null1 = a1 ? this._columns[0].NullValue.doubleValue : default(double);
                short null2 = a2 ? this._columns[1].NullValue.shortValue : default(short);
                double nullRes = this._resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; ++i)
                {
                    // The double marker test is exact ==, so a value that differs from the marker
                    // in its last bit is treated as data and divided.
                    if ((a1 && null1 == col1[i]) || (a2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (double)(col1[i] / col2[i]);
                }
            }
            else
            {
                // With null handling off, every row is divided, so even a marker value in col2
                // produces a quotient instead of the result marker.
                for (int i = 0; i < count; ++i)
                    res[i] = (double)(col1[i] / col2[i]);
            }
        }
    }
}
