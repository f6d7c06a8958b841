/*
 * Divides a decimal column row by row by a double, float or decimal column and writes each
 * quotient, converted to the result array's element type, into res for the first count rows. Every
 * overload follows one pattern. When _allowNull is set, it reads the null flag and sentinel of
 * both input columns and of _resultColumn once, then writes the result sentinel for any row where
 * either input equals its column's sentinel. Otherwise it divides every row with no sentinel test.
 * With a double or float right operand the decimal is first converted to that floating type and
 * divided in floating point, while a decimal right operand keeps the whole division in decimal;
 * each loop tests _cancelled before every row and stops as soon as it is set, leaving later
 * entries of res unchanged.
 */
#region Using directives

using System.Reflection;

#endregion

namespace C1.DataEngine
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class DivBinary : BinaryOperation
    {
        #region //decimal

        /// <summary>
        /// Decimal ÷ double into char: the decimal is converted to double, divided in double
        /// precision, and the quotient truncated toward zero to a UTF-16 code unit, e.g. 131m / 2.0
        /// = 65.5 → 65 → 'A'.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, char[] res, int count)
        {
            // _allowNull chooses between the masked loop below and the plain loop in the else
            // branch; when it is false no sentinel is consulted and every row receives a quotient.
            if(_allowNull)
            {
                // Flags and sentinels are read once, before the loop, instead of once per row. The
                // 0 fallback used when a column does not allow nulls is never compared, because
                // the && in the row test short-circuits on the false flag.
                var allowNullI = _columns[0].AllowNull;
                var allowNullJ = _columns[1].AllowNull;
                var nullValueI = allowNullI ? _columns[0].NullValue.decimalValue : 0;
                var nullValueJ = allowNullJ ? _columns[1].NullValue.doubleValue : 0;
                var resultNullValue = _resultColumn.NullValue.charValue;

                // Testing _cancelled on each iteration lets the operation stop partway through a
                // column; rows from the stopping point onward keep whatever res already held.
                for(int i = 0 ; i < count && !_cancelled; i++)
                {
                    // && binds tighter than ||, so a row is masked when either operand equals its
                    // own column's sentinel. For example, if col1's sentinel is 0m, a row with
                    // col1[i] = 0m yields resultNullValue whatever col2[i] holds. Each comparison
                    // is exact equality in that column's own type.
                    if(allowNullI && nullValueI ==  col1[i] || allowNullJ && nullValueJ ==  col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Outside the mask a zero divisor follows IEEE rules: 5m / 0.0 gives
                        // positive infinity rather than an exception, and that value is then cast
                        // to char.
                        res[i] = (char)((double)col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                // Same arithmetic as the masked branch, applied to every row up to count or until
                // cancellation.
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)((double)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Decimal ÷ double into double: the outer (double) cast changes nothing because the
        /// quotient is already double, e.g. 1m / 3.0 stores 0.3333333333333333.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, double[] res, int count)
        {
            if(_allowNull)
            {
                var allowNullI = _columns[0].AllowNull;
                var allowNullJ = _columns[1].AllowNull;
                var nullValueI = allowNullI ? _columns[0].NullValue.decimalValue : 0;
                var nullValueJ = allowNullJ ? _columns[1].NullValue.doubleValue : 0;
                var resultNullValue = _resultColumn.NullValue.doubleValue;

                for(int i = 0 ; i < count && !_cancelled; i++)
                {
                    if(allowNullI && nullValueI ==  col1[i] || allowNullJ && nullValueJ ==  col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // A decimal with more significant digits than a double holds loses them in
                        // the (double) conversion before dividing, e.g. 0.1234567890123456789m
                        // enters the division as roughly 0.12345678901234568.
                        res[i] = (double)((double)col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)((double)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Decimal ÷ double into float: the division runs in double and only the quotient is
        /// rounded to float, so 1m / 3.0 stores 0.33333334f.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, float[] res, int count)
        {
            if(_allowNull)
            {
                var allowNullI = _columns[0].AllowNull;
                var allowNullJ = _columns[1].AllowNull;
                var nullValueI = allowNullI ? _columns[0].NullValue.decimalValue : 0;
                var nullValueJ = allowNullJ ? _columns[1].NullValue.doubleValue : 0;
                var resultNullValue = _resultColumn.NullValue.floatValue;

                for(int i = 0 ; i < count && !_cancelled; i++)
                {
                    if(allowNullI && nullValueI ==  col1[i] || allowNullJ && nullValueJ ==  col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = (float)((double)col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)((double)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Decimal ÷ double into decimal: the value passes through double, so the stored decimal
        /// carries at most double precision even though both the input and the result are decimal.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, decimal[] res, int count)
        {
            if(_allowNull)
            {
                var allowNullI = _columns[0].AllowNull;
                var allowNullJ = _columns[1].AllowNull;
                var nullValueI = allowNullI ? _columns[0].NullValue.decimalValue : 0;
                var nullValueJ = allowNullJ ? _columns[1].NullValue.doubleValue : 0;
                var resultNullValue = _resultColumn.NullValue.decimalValue;

                for(int i = 0 ; i < count && !_cancelled; i++)
                {
                    if(allowNullI && nullValueI ==  col1[i] || allowNullJ && nullValueJ ==  col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Converting the double quotient to decimal throws OverflowException when
                        // it is infinite, NaN or beyond decimal's range, as with a zero divisor
                        // such as 5m / 0.0. Masked rows never reach this conversion, and rows
                        // before the failing one are already written.
                        res[i] = (decimal)((double)col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)((double)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Decimal ÷ float into long: the decimal is narrowed to float (about 7 significant digits)
        /// before dividing, so 123456789m becomes 123456792f and 123456789m / 1f stores 123456792.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, long[] res, int count)
        {
            if(_allowNull)
            {
                var allowNullI = _columns[0].AllowNull;
                var allowNullJ = _columns[1].AllowNull;
                var nullValueI = allowNullI ? _columns[0].NullValue.decimalValue : 0;
                // The float sentinel is compared with col2[i] as float; the conditional's int 0
                // fallback is converted to float and, as above, never compared.
                var nullValueJ = allowNullJ ? _columns[1].NullValue.floatValue : 0;
                var resultNullValue = _resultColumn.NullValue.longValue;

                for(int i = 0 ; i < count && !_cancelled; i++)
                {
                    if(allowNullI && nullValueI ==  col1[i] || allowNullJ && nullValueJ ==  col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // The float-to-long cast truncates toward zero: 7m / 2f = 3.5f → 3, and
                        // -7m / 2f = -3.5f → -3.
                        res[i] = (long)((float)col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)((float)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Decimal ÷ float into int, with the same float narrowing and truncation as the long
        /// overload, e.g. 10m / 4f = 2.5f → 2.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, int[] res, int count)
        {
            if(_allowNull)
            {
                var allowNullI = _columns[0].AllowNull;
                var allowNullJ = _columns[1].AllowNull;
                var nullValueI = allowNullI ? _columns[0].NullValue.decimalValue : 0;
                var nullValueJ = allowNullJ ? _columns[1].NullValue.floatValue : 0;
                var resultNullValue = _resultColumn.NullValue.intValue;

                for(int i = 0 ; i < count && !_cancelled; i++)
                {
                    if(allowNullI && nullValueI ==  col1[i] || allowNullJ && nullValueJ ==  col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = (int)((float)col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)((float)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Decimal ÷ float into short: the float quotient truncates toward zero, e.g. 1001m / 2f =
        /// 500.5f → 500.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, short[] res, int count)
        {
            if(_allowNull)
            {
                var allowNullI = _columns[0].AllowNull;
                var allowNullJ = _columns[1].AllowNull;
                var nullValueI = allowNullI ? _columns[0].NullValue.decimalValue : 0;
                var nullValueJ = allowNullJ ? _columns[1].NullValue.floatValue : 0;
                var resultNullValue = _resultColumn.NullValue.shortValue;

                for(int i = 0 ; i < count && !_cancelled; i++)
                {
                    if(allowNullI && nullValueI ==  col1[i] || allowNullJ && nullValueJ ==  col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = (short)((float)col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)((float)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Decimal ÷ float into sbyte: the truncated quotient is stored as a signed byte, e.g. 255m
        /// / 2f = 127.5f → 127, the top of sbyte's range.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, sbyte[] res, int count)
        {
            if(_allowNull)
            {
                var allowNullI = _columns[0].AllowNull;
                var allowNullJ = _columns[1].AllowNull;
                var nullValueI = allowNullI ? _columns[0].NullValue.decimalValue : 0;
                var nullValueJ = allowNullJ ? _columns[1].NullValue.floatValue : 0;
                var resultNullValue = _resultColumn.NullValue.sbyteValue;

                for(int i = 0 ; i < count && !_cancelled; i++)
                {
                    if(allowNullI && nullValueI ==  col1[i] || allowNullJ && nullValueJ ==  col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = (sbyte)((float)col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)((float)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Decimal ÷ float into byte: the truncated quotient is stored as an unsigned byte, e.g.
        /// 511m / 2f = 255.5f → 255, the top of byte's range.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, byte[] res, int count)
        {
            if(_allowNull)
            {
                var allowNullI = _columns[0].AllowNull;
                var allowNullJ = _columns[1].AllowNull;
                var nullValueI = allowNullI ? _columns[0].NullValue.decimalValue : 0;
                var nullValueJ = allowNullJ ? _columns[1].NullValue.floatValue : 0;
                var resultNullValue = _resultColumn.NullValue.byteValue;

                for(int i = 0 ; i < count && !_cancelled; i++)
                {
                    if(allowNullI && nullValueI ==  col1[i] || allowNullJ && nullValueJ ==  col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = (byte)((float)col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)((float)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Decimal ÷ float into char: the float quotient truncates to a code unit, e.g. 131m / 2f =
        /// 65.5f → 'A'.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, char[] res, int count)
        {
            if(_allowNull)
            {
                var allowNullI = _columns[0].AllowNull;
                var allowNullJ = _columns[1].AllowNull;
                var nullValueI = allowNullI ? _columns[0].NullValue.decimalValue : 0;
                var nullValueJ = allowNullJ ? _columns[1].NullValue.floatValue : 0;
                var resultNullValue = _resultColumn.NullValue.charValue;

                for(int i = 0 ; i < count && !_cancelled; i++)
                {
                    if(allowNullI && nullValueI ==  col1[i] || allowNullJ && nullValueJ ==  col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = (char)((float)col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)((float)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Decimal ÷ float into double: the division runs in float and only the finished quotient
        /// widens. For example, 1m / 3f stores 0.3333333432674408 rather than the double nearest
        /// one third.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, double[] res, int count)
        {
            if(_allowNull)
            {
                var allowNullI = _columns[0].AllowNull;
                var allowNullJ = _columns[1].AllowNull;
                var nullValueI = allowNullI ? _columns[0].NullValue.decimalValue : 0;
                var nullValueJ = allowNullJ ? _columns[1].NullValue.floatValue : 0;
                var resultNullValue = _resultColumn.NullValue.doubleValue;

                for(int i = 0 ; i < count && !_cancelled; i++)
                {
                    if(allowNullI && nullValueI ==  col1[i] || allowNullJ && nullValueJ ==  col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = (double)((float)col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)((float)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Decimal ÷ float into float: both the division and the stored result are float, so the
        /// outer cast changes nothing; 1m / 3f stores 0.33333334f.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, float[] res, int count)
        {
            if(_allowNull)
            {
                var allowNullI = _columns[0].AllowNull;
                var allowNullJ = _columns[1].AllowNull;
                var nullValueI = allowNullI ? _columns[0].NullValue.decimalValue : 0;
                var nullValueJ = allowNullJ ? _columns[1].NullValue.floatValue : 0;
                var resultNullValue = _resultColumn.NullValue.floatValue;

                for(int i = 0 ; i < count && !_cancelled; i++)
                {
                    if(allowNullI && nullValueI ==  col1[i] || allowNullJ && nullValueJ ==  col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = (float)((float)col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)((float)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Decimal ÷ float into decimal: the float quotient is converted to decimal.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, decimal[] res, int count)
        {
            if(_allowNull)
            {
                var allowNullI = _columns[0].AllowNull;
                var allowNullJ = _columns[1].AllowNull;
                var nullValueI = allowNullI ? _columns[0].NullValue.decimalValue : 0;
                var nullValueJ = allowNullJ ? _columns[1].NullValue.floatValue : 0;
                var resultNullValue = _resultColumn.NullValue.decimalValue;

                for(int i = 0 ; i < count && !_cancelled; i++)
                {
                    if(allowNullI && nullValueI ==  col1[i] || allowNullJ && nullValueJ ==  col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Converting to decimal throws OverflowException for an infinite or NaN
                        // quotient, as produced by a zero col2[i] outside the mask.
                        res[i] = (decimal)((float)col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)((float)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Decimal ÷ decimal into long: the division is done in decimal arithmetic with no
        /// floating-point step, and the cast truncates toward zero, e.g. 7m / 2m = 3.5m → 3.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, long[] res, int count)
        {
            if(_allowNull)
            {
                var allowNullI = _columns[0].AllowNull;
                var allowNullJ = _columns[1].AllowNull;
                var nullValueI = allowNullI ? _columns[0].NullValue.decimalValue : 0;
                var nullValueJ = allowNullJ ? _columns[1].NullValue.decimalValue : 0;
                var resultNullValue = _resultColumn.NullValue.longValue;

                for(int i = 0 ; i < count && !_cancelled; i++)
                {
                    if(allowNullI && nullValueI ==  col1[i] || allowNullJ && nullValueJ ==  col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // A zero col2[i] outside the mask throws DivideByZeroException from
                        // decimal division. A quotient outside long's range throws
                        // OverflowException, because decimal-to-integer casts always check range.
                        // Either way the loop ends with earlier rows already written.
                        res[i] = (long)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Decimal ÷ decimal into int: same decimal division and checked truncating cast as the
        /// long overload, narrowed to int's range.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, int[] res, int count)
        {
            if(_allowNull)
            {
                var allowNullI = _columns[0].AllowNull;
                var allowNullJ = _columns[1].AllowNull;
                var nullValueI = allowNullI ? _columns[0].NullValue.decimalValue : 0;
                var nullValueJ = allowNullJ ? _columns[1].NullValue.decimalValue : 0;
                var resultNullValue = _resultColumn.NullValue.intValue;

                for(int i = 0 ; i < count && !_cancelled; i++)
                {
                    if(allowNullI && nullValueI ==  col1[i] || allowNullJ && nullValueJ ==  col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // e.g. 10m / 3m = 3.3333333333333333333333333333m → 3; a quotient beyond
                        // int's range throws OverflowException instead of wrapping.
                        res[i] = (int)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Decimal ÷ decimal into short: the truncated quotient must lie in -32768..32767, or the
        /// cast throws OverflowException.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, short[] res, int count)
        {
            if(_allowNull)
            {
                var allowNullI = _columns[0].AllowNull;
                var allowNullJ = _columns[1].AllowNull;
                var nullValueI = allowNullI ? _columns[0].NullValue.decimalValue : 0;
                var nullValueJ = allowNullJ ? _columns[1].NullValue.decimalValue : 0;
                var resultNullValue = _resultColumn.NullValue.shortValue;

                for(int i = 0 ; i < count && !_cancelled; i++)
                {
                    if(allowNullI && nullValueI ==  col1[i] || allowNullJ && nullValueJ ==  col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Decimal ÷ decimal into sbyte: valid truncated quotients lie in -128..127, e.g. 255m / 2m
        /// = 127.5m → 127; 256m / 2m = 128m throws OverflowException.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if(_allowNull)
            {
                var allowNullI = _columns[0].AllowNull;
                var allowNullJ = _columns[1].AllowNull;
                var nullValueI = allowNullI ? _columns[0].NullValue.decimalValue : 0;
                var nullValueJ = allowNullJ ? _columns[1].NullValue.decimalValue : 0;
                var resultNullValue = _resultColumn.NullValue.sbyteValue;

                for(int i = 0 ; i < count && !_cancelled; i++)
                {
                    if(allowNullI && nullValueI ==  col1[i] || allowNullJ && nullValueJ ==  col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Decimal ÷ decimal into byte: valid truncated quotients lie in 0..255. A negative
        /// quotient such as -3m / 2m = -1.5m truncates to -1 and throws OverflowException.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, byte[] res, int count)
        {
            if(_allowNull)
            {
                var allowNullI = _columns[0].AllowNull;
                var allowNullJ = _columns[1].AllowNull;
                var nullValueI = allowNullI ? _columns[0].NullValue.decimalValue : 0;
                var nullValueJ = allowNullJ ? _columns[1].NullValue.decimalValue : 0;
                var resultNullValue = _resultColumn.NullValue.byteValue;

                for(int i = 0 ; i < count && !_cancelled; i++)
                {
                    if(allowNullI && nullValueI ==  col1[i] || allowNullJ && nullValueJ ==  col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Decimal ÷ decimal into char: the cast truncates and range-checks against 0..65535,
        /// throwing OverflowException outside it, e.g. 131m / 2m = 65.5m → 'A'.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, char[] res, int count)
        {
            if(_allowNull)
            {
                var allowNullI = _columns[0].AllowNull;
                var allowNullJ = _columns[1].AllowNull;
                var nullValueI = allowNullI ? _columns[0].NullValue.decimalValue : 0;
                var nullValueJ = allowNullJ ? _columns[1].NullValue.decimalValue : 0;
                var resultNullValue = _resultColumn.NullValue.charValue;

                for(int i = 0 ; i < count && !_cancelled; i++)
                {
                    if(allowNullI && nullValueI ==  col1[i] || allowNullJ && nullValueJ ==  col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Decimal ÷ decimal into double: the quotient is computed in decimal and rounded to double
        /// only at the end, e.g. 1m / 3m = 0.3333333333333333333333333333m → 0.3333333333333333.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, double[] res, int count)
        {
            if(_allowNull)
            {
                var allowNullI = _columns[0].AllowNull;
                var allowNullJ = _columns[1].AllowNull;
                var nullValueI = allowNullI ? _columns[0].NullValue.decimalValue : 0;
                var nullValueJ = allowNullJ ? _columns[1].NullValue.decimalValue : 0;
                var resultNullValue = _resultColumn.NullValue.doubleValue;

                for(int i = 0 ; i < count && !_cancelled; i++)
                {
                    if(allowNullI && nullValueI ==  col1[i] || allowNullJ && nullValueJ ==  col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Decimal ÷ decimal into float: the decimal quotient is rounded to float only when stored,
        /// e.g. 1m / 3m → 0.33333334f.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, float[] res, int count)
        {
            if(_allowNull)
            {
                var allowNullI = _columns[0].AllowNull;
                var allowNullJ = _columns[1].AllowNull;
                var nullValueI = allowNullI ? _columns[0].NullValue.decimalValue : 0;
                var nullValueJ = allowNullJ ? _columns[1].NullValue.decimalValue : 0;
                var resultNullValue = _resultColumn.NullValue.floatValue;

                for(int i = 0 ; i < count && !_cancelled; i++)
                {
                    if(allowNullI && nullValueI ==  col1[i] || allowNullJ && nullValueJ ==  col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Decimal ÷ decimal into decimal: no type conversion happens and the outer cast changes
        /// nothing. Decimal division rounds the quotient to 28–29 significant digits, so 2m / 3m
        /// stores 0.6666666666666666666666666667m.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, decimal[] res, int count)
        {
            if(_allowNull)
            {
                var allowNullI = _columns[0].AllowNull;
                var allowNullJ = _columns[1].AllowNull;
                var nullValueI = allowNullI ? _columns[0].NullValue.decimalValue : 0;
                var nullValueJ = allowNullJ ? _columns[1].NullValue.decimalValue : 0;
                var resultNullValue = _resultColumn.NullValue.decimalValue;

                for(int i = 0 ; i < count && !_cancelled; i++)
                {
                    if(allowNullI && nullValueI ==  col1[i] || allowNullJ && nullValueJ ==  col2[i])
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // A zero col2[i] that is not masked throws DivideByZeroException, and a
                        // quotient beyond decimal's range throws OverflowException.
                        res[i] = (decimal)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        #endregion
    }
}
