/*
 * Computes element-wise remainders between two typed column arrays, storing col1[i] % col2[i] into
 * res for indices 0 to count-1. Every overload reads the same inherited state: _allowNull picks a
 * sentinel-aware loop or a plain loop, _columns[0] and _columns[1] supply the left and right null
 * sentinels, and _resultColumn supplies the sentinel written when either operand matches its own.
 * The overloads differ only in operand and result types. C# numeric promotion decides whether the
 * remainder is integral or floating-point, and the final cast decides how it is narrowed into res.
 * Results are written in place, so res must be allocated by the caller with at least count
 * elements, as must col1 and col2.
 */
using System.Reflection;
namespace C1.DataEngine
{
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    [
        Obfuscation(Exclude = true, ApplyToMembers = true)
    ]
    internal class ModBinary : BinaryOperation
    {
        /// <summary>
        /// Remainder of a short column by a char column, stored as decimal. Both operands promote
        /// to int, so the remainder is integral and then widens to decimal without loss; for
        /// example 10 % 'A' is 10 % 65 = 10. A divisor of '\0' throws DivideByZeroException unless
        /// the row is first caught as null. With count of zero or less neither loop runs and res is
        /// left untouched.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, decimal[] res, int
            count
            )
        {
            // The sentinels are fetched once before the loop, so the per-row test is a plain value
            // comparison rather than a lookup on the column objects.
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                char rightNullValue;
                char rightNull;
                decimal resultNull;
                // Nullability is read per side, so one operand may carry sentinels while the other
                // does not.
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                // The zero fallback is never compared: when the column is not nullable, the && in
                // the row test short-circuits before leftNull is read.
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.charValue : '\0';
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // Each sentinel is read through the NullValue field that matches its array's
                // element type, here decimalValue because res is decimal[].
                resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    // && binds tighter than ||, so the row is null when the left side is nullable
                    // and equals its sentinel, or the right side is nullable and equals its
                    // sentinel; either side alone is enough.
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        // A null row skips the division entirely, so a divisor equal to the right
                        // sentinel never reaches %, even when that sentinel is zero.
                        res[i] = resultNull;
                    }
                    else
                    {
                        // short and char both promote to int here; a short of -7 and a char of 3
                        // give -1, since the sign follows the dividend.
                        res[i] = col1[i] % col2[i];
                    }
                }
            }
            else
            {
                // Without null support every row is divided, and values that would be sentinels
                // are treated as ordinary numbers.
                for (int j = 0; j < count; j++)
                {
                    res[j] = col1[j] % col2[j];
                }
            }
        }
        /// <summary>
        /// short promotes to double, so this is a floating-point remainder whose sign follows the
        /// dividend, and the (long) cast then truncates toward zero. For example 7 % 2.5 = 2.0
        /// gives 2, and -7 % 2.5 = -2.0 gives -2. Unlike the integer overloads, a zero divisor does
        /// not throw at the % step: double % 0.0 is NaN.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, long[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                double rightNullValue;
                double rightNull;
                long resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                // The double sentinel is compared with ==, and NaN is unequal to everything
                // including itself, so a NaN sentinel never marks a row as null.
                rightNullValue = rightNullable ? _columns[1].NullValue.doubleValue : 0.0;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    // Comparing leftNull with col1[i] is an exact short comparison; comparing
                    // rightNull with col2[i] is exact double equality, so -0.0 and 0.0 both match
                    // a zero sentinel.
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The fractional part of the floating remainder is dropped by the cast, so
                        // 9 % 4.5 = 0.0 and 9 % 4 = 1.0 store 0 and 1.
                        res[i] = (long)(col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (long)(col1[j] % col2[j]);
                }
            }
        }
        /// <summary>
        /// Same floating-point remainder as the long overload, truncated to int. A finite remainder
        /// never exceeds the dividend in magnitude, and a short dividend is at most 32768 in
        /// magnitude, so any finite result lies well inside int's range; for example 100 % 7.5 =
        /// 2.5 gives 2.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, int[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                double rightNullValue;
                double rightNull;
                int resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                // When the right column is not nullable the 0.0 fallback is unused, so a real
                // divisor of 0.0 in the data is still divided.
                rightNullValue = rightNullable ? _columns[1].NullValue.doubleValue : 0.0;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The remainder is computed in double before the cast, so large divisors
                        // such as 1e10 leave the short dividend unchanged: 123 % 1e10 = 123.
                        res[i] = (int)(col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (int)(col1[j] % col2[j]);
                }
            }
        }
        /// <summary>
        /// Floating-point remainder narrowed back to the dividend's own type. A finite remainder
        /// keeps the dividend's sign and never exceeds its magnitude, so it always fits in short;
        /// for example -32768 % 100000.0 = -32768 and 50 % 7.5 = 5.0 gives 5.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, short[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                double rightNullValue;
                double rightNull;
                short resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.doubleValue : 0.0;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // shortValue is read here because the result, not the left operand, decides which
                // NullValue field supplies resultNull.
                resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Truncation is toward zero, so -11 % 4.0 = -3.0 stores -3, not -4.
                        res[i] = (short)(col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (short)(col1[j] % col2[j]);
                }
            }
        }
        /// <summary>
        /// Floating-point remainder stored as sbyte after truncation toward zero. Results inside
        /// -128..127 are stored exactly; for example 100 % 7.5 = 2.5 gives 2 and -20 % 6.0 = -2.0
        /// gives -2.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, sbyte[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                double rightNullValue;
                double rightNull;
                sbyte resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.doubleValue : 0.0;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // The result sentinel comes from sbyteValue so it has the same type as the
                // elements of res.
                resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Both operands are converted to double before %, so the short dividend is
                        // represented exactly and only the divisor's own value can add fractional
                        // digits.
                        res[i] = (sbyte)(col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (sbyte)(col1[j] % col2[j]);
                }
            }
        }
        /// <summary>
        /// Floating-point remainder stored as byte after truncation toward zero. Non-negative
        /// results in 0..255 are stored exactly; for example 200 % 64.0 = 8.0 gives 8 and 255 %
        /// 256.0 = 255.0 gives 255.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, byte[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                double rightNullValue;
                double rightNull;
                byte resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.doubleValue : 0.0;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // byteValue supplies the sentinel written for null rows, so the byte sentinel
                // occupies one value of the 0..255 range in res.
                resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The sign of the remainder follows col1[i], so the stored value depends
                        // on the dividend's sign as well as the divisor.
                        res[i] = (byte)(col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (byte)(col1[j] % col2[j]);
                }
            }
        }
        /// <summary>
        /// Floating-point remainder truncated and stored as a UTF-16 code unit value; for example
        /// 65 % 100.0 = 65.0 stores 'A', and 200 % 150.5 = 49.5 stores '1' (code 49).
        /// </summary>
        internal override void Op(short[] col1, double[] col2, char[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                double rightNullValue;
                double rightNull;
                char resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.doubleValue : 0.0;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // charValue supplies the sentinel for null rows, so the result column's null
                // marker is itself a char code.
                resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The cast applies to the whole parenthesised remainder, so truncation
                        // happens after the floating-point % rather than before it.
                        res[i] = (char)(col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (char)(col1[j] % col2[j]);
                }
            }
        }
        /// <summary>
        /// No narrowing happens here: the double remainder is stored as is, so fractions survive,
        /// for example 10 % 4.25 = 1.5. A zero divisor on a non-null row stores NaN rather than
        /// throwing.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, double[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                double rightNullValue;
                double rightNull;
                double resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.doubleValue : 0.0;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // The result sentinel is a double, so a NaN sentinel stored in res cannot be told
                // apart from a NaN produced by a zero divisor.
                resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // short converts implicitly to double, so no explicit cast is needed for
                        // the assignment to res.
                        res[i] = col1[i] % col2[i];
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = col1[j] % col2[j];
                }
            }
        }
        /// <summary>
        /// The remainder is computed in double and then rounded to the nearest float. With a short
        /// dividend the magnitude stays at most 32768, well inside float's range, so only
        /// precision, not range, can change.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, float[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                double rightNullValue;
                double rightNull;
                float resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.doubleValue : 0.0;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // floatValue supplies the sentinel for null rows, matching the float element type
                // of res.
                resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // A double NaN from a zero divisor stays NaN after the float conversion.
                        res[i] = (float)(col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (float)(col1[j] % col2[j]);
                }
            }
        }
        /// <summary>
        /// The double remainder is converted to decimal. C# throws OverflowException when
        /// converting NaN or infinity from double to decimal, so a zero divisor on a non-null row
        /// makes this overload throw, unlike the double and float result overloads.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, decimal[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                double rightNullValue;
                double rightNull;
                decimal resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.doubleValue : 0.0;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // decimalValue supplies the sentinel for null rows, so null rows never pass
                // through the double-to-decimal conversion.
                resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The inner (double) cast leaves the value unchanged because short %
                        // double is already a double; the decimal conversion is where any
                        // exception arises.
                        res[i] = (decimal)((double)(col1[i] % col2[i]));
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (decimal)((double)(col1[j] % col2[j]));
                }
            }
        }
        /// <summary>
        /// short promotes to float rather than double, so the remainder is computed in single
        /// precision before truncation toward zero; for example 7 % 2.5f = 2.0f gives 2, and -9 %
        /// 4f = -1f gives -1.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, long[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                float rightNullValue;
                float rightNull;
                long resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                // Float sentinels compare with exact float equality, so -0.0f and 0.0f in the data
                // both match a zero sentinel, while a NaN sentinel never matches.
                rightNullValue = rightNullable ? _columns[1].NullValue.floatValue : 0.0f;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // A zero divisor gives a float NaN here instead of DivideByZeroException,
                        // since only the integer overloads throw on zero.
                        res[i] = (long)(col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (long)(col1[j] % col2[j]);
                }
            }
        }
        /// <summary>
        /// Single-precision remainder truncated to int; for example 100 % 7.5f = 2.5f gives 2. The
        /// dividend's magnitude bounds any finite result, so range is never the limiting factor for
        /// int.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, int[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                float rightNullValue;
                float rightNull;
                int resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                // The 0.0f fallback is used only for the non-nullable case, where the row test
                // never reads rightNull.
                rightNullValue = rightNullable ? _columns[1].NullValue.floatValue : 0.0f;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The float operand forces float arithmetic, so large divisors beyond
                        // 32768 simply return the dividend: 1234 % 1e6f = 1234.
                        res[i] = (int)(col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (int)(col1[j] % col2[j]);
                }
            }
        }
        /// <summary>
        /// Single-precision remainder narrowed back to short. The result keeps the dividend's sign
        /// and never exceeds its magnitude, so it always fits in short; for example -300 % 7f = -6f
        /// gives -6.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, short[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                float rightNullValue;
                float rightNull;
                short resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.floatValue : 0.0f;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // shortValue is read for the result sentinel because res is short[]; the left
                // column's shortValue is a separate sentinel read from _columns[0].
                resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Conversion from short to float is exact, so the only rounding in the
                        // remainder comes from the divisor's float value.
                        res[i] = (short)(col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (short)(col1[j] % col2[j]);
                }
            }
        }
        /// <summary>
        /// Single-precision remainder stored as sbyte after truncation toward zero; results inside
        /// -128..127 are stored exactly, for example 90 % 25.5f = 13.5f gives 13.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, sbyte[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                float rightNullValue;
                float rightNull;
                sbyte resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.floatValue : 0.0f;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // sbyteValue supplies the sentinel, so the result column's null marker is itself
                // one of the 256 sbyte values.
                resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Truncation happens once, on the float remainder, and is toward zero:
                        // -13.5f becomes -13.
                        res[i] = (sbyte)(col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (sbyte)(col1[j] % col2[j]);
                }
            }
        }
        /// <summary>
        /// Single-precision remainder stored as byte after truncation toward zero; non-negative
        /// results in 0..255 are stored exactly, for example 250 % 100f = 50f gives 50.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, byte[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                float rightNullValue;
                float rightNull;
                byte resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.floatValue : 0.0f;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // byteValue supplies the sentinel written for null rows.
                resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The remainder's sign follows col1[i], so the dividend's sign carries
                        // into the value given to the byte cast.
                        res[i] = (byte)(col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (byte)(col1[j] % col2[j]);
                }
            }
        }
        /// <summary>
        /// Single-precision remainder truncated and stored as a char code; for example 97 % 200f =
        /// 97f stores 'a'.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, char[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                float rightNullValue;
                float rightNull;
                char resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.floatValue : 0.0f;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // charValue supplies the null marker in res, in the same element type as the
                // computed values.
                resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The cast to char applies to the float remainder, so fractions are
                        // dropped first: 66.5f becomes 'B' (code 66).
                        res[i] = (char)(col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (char)(col1[j] % col2[j]);
                }
            }
        }
        /// <summary>
        /// The remainder is computed in float and only then widened to double, so the stored double
        /// carries float precision; for example 1 % 0.1f is computed against 0.1f's float value,
        /// not the double 0.1.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, double[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                float rightNullValue;
                float rightNull;
                double resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.floatValue : 0.0f;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // doubleValue supplies the result sentinel even though the arithmetic is single
                // precision.
                resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // No cast is needed: float converts implicitly and exactly to double,
                        // including NaN from a zero divisor.
                        res[i] = col1[i] % col2[i];
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = col1[j] % col2[j];
                }
            }
        }
        /// <summary>
        /// short % float is already float, so the (float) cast is an identity and the value is
        /// stored exactly as computed; 10 % 4.25f = 1.5f is stored as 1.5f.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, float[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                float rightNullValue;
                float rightNull;
                float resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.floatValue : 0.0f;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // floatValue supplies the sentinel, in the same type as the computed remainders,
                // so a NaN sentinel here looks the same as a zero-divisor result.
                resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // A zero divisor stores NaN rather than throwing.
                        res[i] = (float)(col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (float)(col1[j] % col2[j]);
                }
            }
        }
        /// <summary>
        /// The float remainder converts to decimal, and C# throws OverflowException when converting
        /// NaN or infinity from float to decimal, so a zero divisor on a non-null row throws here.
        /// Finite results such as 7 % 2.5f = 2.0f convert to 2m.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, decimal[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                float rightNullValue;
                float rightNull;
                decimal resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.floatValue : 0.0f;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // decimalValue supplies the sentinel, so null rows never pass through the
                // float-to-decimal conversion.
                resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The (float) cast does not change the value, because short % float is
                        // already a float.
                        res[i] = (decimal)((float)(col1[i] % col2[i]));
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (decimal)((float)(col1[j] % col2[j]));
                }
            }
        }
        /// <summary>
        /// The decimal divisor is first cast to short, which truncates toward zero and throws
        /// OverflowException for values outside -32768..32767; the remainder is then computed in
        /// int. For example col2 = 3.9m becomes 3, so 10 % 3 = 1, whereas the decimal remainder 10
        /// % 3.9m would be 2.2.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, long[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                decimal rightNullValue;
                decimal rightNull;
                long resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                // Null detection compares the decimal before truncation, so a sentinel of 0.5m
                // matches only values equal to 0.5m, not others that truncate to the same short.
                rightNullValue = rightNullable ? _columns[1].NullValue.decimalValue : new decimal(
                    0
                    );
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // A divisor whose magnitude is below 1, such as 0.7m or -0.7m, truncates
                        // to 0 and throws DivideByZeroException.
                        res[i] = (long)(col1[i] % (short)col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (long)(col1[j] % (short)col2[j]);
                }
            }
        }
        /// <summary>
        /// Same truncate-then-divide path as the long overload, stored as int; both operands are
        /// short-sized, so the int remainder needs no narrowing. For example 25 % 4.99m becomes 25
        /// % 4 = 1.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, int[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                decimal rightNullValue;
                decimal rightNull;
                int resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                // new decimal(0) is the fallback for a non-nullable right column and is never
                // compared in that case.
                rightNullValue = rightNullable ? _columns[1].NullValue.decimalValue : new decimal(
                    0
                    );
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The (int) cast is an identity here because short % short is evaluated as
                        // int after promotion.
                        res[i] = (int)(col1[i] % (short)col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (int)(col1[j] % (short)col2[j]);
                }
            }
        }
        /// <summary>
        /// The integer remainder is narrowed back to short. Because the divisor is truncated to
        /// short and both operands promote to int, -32768 % (short)-1m is 0 in int arithmetic
        /// rather than an overflow, and the result always fits in short.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, short[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                decimal rightNullValue;
                decimal rightNull;
                short resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.decimalValue : new decimal(
                    0
                    );
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // shortValue supplies the result sentinel; it is unrelated to the left column's
                // sentinel even though both are short.
                resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Decimal divisors above 32767 or below -32768 make the inner cast throw
                        // OverflowException before the remainder is taken.
                        res[i] = (short)(col1[i] % (short)col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (short)(col1[j] % (short)col2[j]);
                }
            }
        }
        /// <summary>
        /// Truncate-then-divide remainder stored as sbyte; results in -128..127 are stored exactly,
        /// for example -50 % 7.2m becomes -50 % 7 = -1.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, sbyte[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                decimal rightNullValue;
                decimal rightNull;
                sbyte resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.decimalValue : new decimal(
                    0
                    );
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // sbyteValue supplies the sentinel written into res for null rows.
                resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Only the divisor is converted; the short dividend is used exactly.
                        res[i] = (sbyte)(col1[i] % (short)col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (sbyte)(col1[j] % (short)col2[j]);
                }
            }
        }
        /// <summary>
        /// Truncate-then-divide remainder stored as byte; non-negative results in 0..255 are stored
        /// exactly, for example 300 % 256.9m becomes 300 % 256 = 44.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, byte[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                decimal rightNullValue;
                decimal rightNull;
                byte resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.decimalValue : new decimal(
                    0
                    );
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // byteValue supplies the sentinel written for null rows.
                resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // A negative decimal divisor gives the same remainder as its positive
                        // counterpart, since the sign follows the dividend: 17 % -5 = 2.
                        res[i] = (byte)(col1[i] % (short)col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (byte)(col1[j] % (short)col2[j]);
                }
            }
        }
        /// <summary>
        /// Truncate-then-divide remainder stored as a char code; for example 120 % 200.5m becomes
        /// 120 % 200 = 120, stored as 'x'.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, char[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                decimal rightNullValue;
                decimal rightNull;
                char resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.decimalValue : new decimal(
                    0
                    );
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // charValue supplies the sentinel for null rows.
                resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // A divisor that truncates to 0 throws DivideByZeroException before any
                        // char conversion.
                        res[i] = (char)(col1[i] % (short)col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (char)(col1[j] % (short)col2[j]);
                }
            }
        }
        /// <summary>
        /// The remainder is integral and then converted to double, so fractions of the decimal
        /// divisor never appear in the result; for example 7 % 2.5m becomes 7 % 2 = 1, stored as
        /// 1.0.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, double[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                decimal rightNullValue;
                decimal rightNull;
                double resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.decimalValue : new decimal(
                    0
                    );
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // doubleValue supplies the sentinel written for null rows.
                resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Any int remainder from short operands is exactly representable as
                        // double, so the conversion adds no rounding.
                        res[i] = (double)(col1[i] % (short)col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (double)(col1[j] % (short)col2[j]);
                }
            }
        }
        /// <summary>
        /// The int remainder converts implicitly to float. Its magnitude is at most 32768, well
        /// within the range of integers a float holds exactly, so the stored value equals the
        /// integer remainder.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, float[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                decimal rightNullValue;
                decimal rightNull;
                float resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.decimalValue : new decimal(
                    0
                    );
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // floatValue supplies the result sentinel.
                resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // No explicit cast is needed because int converts implicitly to float.
                        res[i] = col1[i] % (short)col2[i];
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = col1[j] % (short)col2[j];
                }
            }
        }
        /// <summary>
        /// Although the divisor and result are decimal, the remainder is still integral because the
        /// divisor is truncated to short first; 7 % 2.5m is stored as 1m here, not 2.0m.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, decimal[] res,
            int count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                short leftNullValue;
                short leftNull;
                decimal rightNullValue;
                decimal rightNull;
                decimal resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.shortValue : ((short)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.decimalValue : new decimal(
                    0
                    );
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // decimalValue supplies the sentinel written for null rows.
                resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The int remainder converts to decimal exactly, so the stored value has
                        // no fractional digits.
                        res[i] = (decimal)(col1[i] % (short)col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (decimal)(col1[j] % (short)col2[j]);
                }
            }
        }
        /// <summary>
        /// sbyte promotes to long, so the remainder is long arithmetic; a divisor larger in
        /// magnitude than the dividend returns the dividend unchanged, for example -5 %
        /// 1000000000000 = -5. A zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, long[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                sbyte leftNullValue;
                sbyte leftNull;
                long rightNullValue;
                long rightNull;
                long resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
                // 0L is the fallback for a non-nullable right column and is never compared,
                // because the && short-circuits first.
                rightNullValue = rightNullable ? _columns[1].NullValue.longValue : 0L;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // With a dividend limited to -128..127, the remainder lies in that same
                        // range, so storing it in long is exact.
                        res[i] = col1[i] % col2[i];
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = col1[j] % col2[j];
                }
            }
        }
        /// <summary>
        /// Long remainder narrowed to int. Because the result keeps the dividend's sign and never
        /// exceeds its magnitude, any sbyte dividend gives a value within -128..127, so the cast to
        /// int is exact; for example 127 % 10 = 7.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, int[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                sbyte leftNullValue;
                sbyte leftNull;
                long rightNullValue;
                long rightNull;
                int resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.longValue : 0L;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // intValue supplies the result sentinel, so it is read in the result's type rather
                // than either operand's.
                resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // A divisor of -1 gives 0 for every dividend, with no special case needed
                        // since the dividend is never long.MinValue.
                        res[i] = (int)(col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (int)(col1[j] % col2[j]);
                }
            }
        }
        /// <summary>
        /// Long remainder narrowed to short; as with the int overload, the remainder is within
        /// -128..127 and the cast is exact. For example -100 % 30 = -10.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, short[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                sbyte leftNullValue;
                sbyte leftNull;
                long rightNullValue;
                long rightNull;
                short resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.longValue : 0L;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // shortValue supplies the sentinel written for null rows.
                resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Zero divisors throw DivideByZeroException here regardless of the result
                        // type.
                        res[i] = (short)(col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (short)(col1[j] % col2[j]);
                }
            }
        }
        /// <summary>
        /// Long remainder narrowed back to the dividend's type. The remainder keeps the dividend's
        /// sign and never exceeds its magnitude, so every result fits in sbyte; for example -128 %
        /// 3 = -2 and -128 % 200 = -128.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, sbyte[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                sbyte leftNullValue;
                sbyte leftNull;
                long rightNullValue;
                long rightNull;
                sbyte resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.longValue : 0L;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // sbyteValue supplies the result sentinel, read separately from the left column's
                // sbyte sentinel.
                resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The cast cannot lose information, because every remainder of an sbyte
                        // dividend is itself in sbyte's range.
                        res[i] = (sbyte)(col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (sbyte)(col1[j] % col2[j]);
                }
            }
        }
        /// <summary>
        /// Long remainder stored as byte; non-negative dividends give results in 0..127 that are
        /// stored exactly, for example 100 % 7 = 2.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, byte[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                sbyte leftNullValue;
                sbyte leftNull;
                long rightNullValue;
                long rightNull;
                byte resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.longValue : 0L;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // byteValue supplies the sentinel written for null rows.
                resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The remainder is taken in long before the byte cast.
                        res[i] = (byte)(col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (byte)(col1[j] % col2[j]);
                }
            }
        }
        /// <summary>
        /// Long remainder stored as a char code; for example 100 % 101 = 100, stored as 'd'.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, char[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                sbyte leftNullValue;
                sbyte leftNull;
                long rightNullValue;
                long rightNull;
                char resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.longValue : 0L;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // charValue supplies the sentinel for null rows.
                resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // A divisor larger than the dividend returns the dividend itself, so
                        // positive sbyte values map straight to their char codes.
                        res[i] = (char)(col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (char)(col1[j] % col2[j]);
                }
            }
        }
        /// <summary>
        /// Long remainder converted implicitly to double; it is within -128..127, so the conversion
        /// is exact and the stored value is always a whole number.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, double[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                sbyte leftNullValue;
                sbyte leftNull;
                long rightNullValue;
                long rightNull;
                double resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.longValue : 0L;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // doubleValue supplies the result sentinel.
                resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // No cast is needed because long converts implicitly to double.
                        res[i] = col1[i] % col2[i];
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = col1[j] % col2[j];
                }
            }
        }
        /// <summary>
        /// Long remainder converted implicitly to float; within -128..127 the conversion is exact.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, float[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                sbyte leftNullValue;
                sbyte leftNull;
                long rightNullValue;
                long rightNull;
                float resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.longValue : 0L;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // floatValue supplies the sentinel written for null rows.
                resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Zero divisors throw DivideByZeroException in the integer % before any
                        // float conversion.
                        res[i] = col1[i] % col2[i];
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = col1[j] % col2[j];
                }
            }
        }
        /// <summary>
        /// Long remainder converted to decimal exactly; for example -17 % 5 = -2 stores -2m.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, decimal[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                sbyte leftNullValue;
                sbyte leftNull;
                long rightNullValue;
                long rightNull;
                decimal resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.longValue : 0L;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // decimalValue supplies the sentinel written for null rows.
                resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The explicit (decimal) cast makes the conversion visible, though long
                        // also converts to decimal implicitly.
                        res[i] = (decimal)(col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (decimal)(col1[j] % col2[j]);
                }
            }
        }
        /// <summary>
        /// sbyte promotes to int, so the remainder is int arithmetic and then widens to long; for
        /// example 90 % -7 = 6 stores 6L. A zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, long[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                sbyte leftNullValue;
                sbyte leftNull;
                int rightNullValue;
                int rightNull;
                long resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
                // The int fallback 0 is used only when the right column is not nullable, and the
                // row test never compares it then.
                rightNullValue = rightNullable ? _columns[1].NullValue.intValue : 0;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // int.MinValue % -1 cannot occur here, because the dividend comes from an
                        // sbyte.
                        res[i] = col1[i] % col2[i];
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = col1[j] % col2[j];
                }
            }
        }
        /// <summary>
        /// sbyte % int is already int, so the remainder is stored without any cast; for example -7
        /// % 2 = -1.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, int[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                sbyte leftNullValue;
                sbyte leftNull;
                int rightNullValue;
                int rightNull;
                int resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.intValue : 0;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // intValue supplies the sentinel written for null rows.
                resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Remainders stay within -128..127 because the dividend bounds their
                        // magnitude.
                        res[i] = col1[i] % col2[i];
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = col1[j] % col2[j];
                }
            }
        }
        /// <summary>
        /// int remainder narrowed to short; the remainder stays within -128..127, so the cast is
        /// exact. For example 127 % 50 = 27.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, short[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                sbyte leftNullValue;
                sbyte leftNull;
                int rightNullValue;
                int rightNull;
                short resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.intValue : 0;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // shortValue supplies the result sentinel.
                resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // A zero divisor throws DivideByZeroException before the narrowing.
                        res[i] = (short)(col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (short)(col1[j] % col2[j]);
                }
            }
        }
        /// <summary>
        /// int remainder narrowed back to the dividend's type; every remainder of an sbyte dividend
        /// lies within -128..127, so the cast is exact, for example -128 % 100 = -28.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, sbyte[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                sbyte leftNullValue;
                sbyte leftNull;
                int rightNullValue;
                int rightNull;
                sbyte resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.intValue : 0;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // sbyteValue supplies the result sentinel, read separately from the left operand's
                // sentinel.
                resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // A divisor larger in magnitude than the dividend, such as 1000, returns
                        // the dividend unchanged.
                        res[i] = (sbyte)(col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (sbyte)(col1[j] % col2[j]);
                }
            }
        }
        /// <summary>
        /// int remainder stored as byte; non-negative dividends give results in 0..127 that are
        /// stored exactly, for example 127 % 100 = 27. The remainder takes the dividend's sign.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, byte[] res, int
            count
            )
        {
            if (_allowNull)
            {
                bool leftNullable;
                bool rightNullable;
                sbyte leftNullValue;
                sbyte leftNull;
                int rightNullValue;
                int rightNull;
                byte resultNull;
                leftNullable = _columns[0].AllowNull;
                rightNullable = _columns[1].AllowNull;
                leftNullValue = leftNullable ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
                rightNullValue = rightNullable ? _columns[1].NullValue.intValue : 0;
                leftNull = leftNullValue;
                rightNull = rightNullValue;
                // byteValue supplies the sentinel written for null rows.
                resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    bool isNull = leftNullable && (leftNull == col1[i]) || rightNullable && (rightNull ==
                        col2[i]
                        );
                    if (isNull)
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The int remainder is computed in full before the byte cast is applied.
                        res[i] = (byte)(col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (byte)(col1[j] % col2[j]);
                }
            }
        }
    }
}
