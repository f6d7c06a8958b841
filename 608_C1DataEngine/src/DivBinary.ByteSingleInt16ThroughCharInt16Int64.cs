#pragma warning disable 616, 0612, 0618
using System;

namespace C1.DataEngine
{
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType()]
#endif
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    partial class DivBinary : BinaryOperation
    {
        /// <summary>
        /// col1 is promoted to float and the division runs in floating point. The cast to short
        /// truncates toward zero, so 7 / 2f = 3.5f stores 3. A zero divisor gives Infinity or NaN
        /// instead of throwing. Converting those, or a quotient outside short's range, gives an
        /// unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(Byte[] col1, Single[] col2, Int16[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                // The per-column flags decide which side is tested. _allowNull being set does not
                // mean that both columns carry markers.
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                // The fallback 0 is never compared, because the flag test in the && short-circuits
                // first. A real 0 in a column without nulls is therefore divided normally.
                Byte nullvalue1 = allowThisNull ? _columns[0].NullValue.byteValue : (byte)0;
                Single nullvalue2 = allowThatNull ? _columns[1].NullValue.floatValue : (float)0;
                short result_nullvalue = _resultColumn.NullValue.shortValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // The marker test runs before the division. A divisor row holding its marker
                    // never reaches the division, even when that marker is 0.
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (short)((col1[i] / col2[i]));

                }

                // Returning here keeps the unguarded loop below from overwriting the markers just
                // written.
                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                // Without _allowNull no marker is checked, and marker values are divided as
                // ordinary numbers.
                res[i] = (short)((col1[i] / col2[i]));
            }
        }

        /// <summary>
        /// Same path as the Int16 overload. The quotient can reach 255 (255 / 1f), which exceeds
        /// sbyte's range.
        /// </summary>
        internal override void Op(Byte[] col1, Single[] col2, SByte[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                Byte nullvalue1 = allowThisNull ? _columns[0].NullValue.byteValue : (byte)0;
                Single nullvalue2 = allowThatNull ? _columns[1].NullValue.floatValue : (float)0;
                sbyte result_nullvalue = _resultColumn.NullValue.sbyteValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (sbyte)((col1[i] / col2[i]));

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (sbyte)((col1[i] / col2[i]));
            }
        }

        /// <summary>
        /// Truncates the float quotient toward zero. 255 / 0.5f = 510 lies outside 0..255, so the
        /// conversion result is unspecified in an unchecked context.
        /// </summary>
        internal override void Op(Byte[] col1, Single[] col2, Byte[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                Byte nullvalue1 = allowThisNull ? _columns[0].NullValue.byteValue : (byte)0;
                Single nullvalue2 = allowThatNull ? _columns[1].NullValue.floatValue : (float)0;
                Byte result_nullvalue = _resultColumn.NullValue.byteValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (Byte)((col1[i] / col2[i]));

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (Byte)((col1[i] / col2[i]));
            }
        }

        /// <summary>
        /// The float quotient is truncated to a UTF-16 code unit, so 130 / 2f stores code unit 65.
        /// </summary>
        internal override void Op(Byte[] col1, Single[] col2, Char[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                Byte nullvalue1 = allowThisNull ? _columns[0].NullValue.byteValue : (byte)0;
                Single nullvalue2 = allowThatNull ? _columns[1].NullValue.floatValue : (float)0;
                char result_nullvalue = _resultColumn.NullValue.charValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (char)((col1[i] / col2[i]));

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (char)((col1[i] / col2[i]));
            }
        }

        /// <summary>
        /// The quotient is computed in float and only then widened. 1 / 3f therefore stores
        /// 0.3333333432674408, not the double nearest to one third.
        /// </summary>
        internal override void Op(Byte[] col1, Single[] col2, Double[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                Byte nullvalue1 = allowThisNull ? _columns[0].NullValue.byteValue : (byte)0;
                Single nullvalue2 = allowThatNull ? _columns[1].NullValue.floatValue : (float)0;
                Double result_nullvalue = _resultColumn.NullValue.doubleValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (Double)((col1[i] / col2[i]));

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (Double)((col1[i] / col2[i]));
            }
        }

        /// <summary>
        /// The quotient is already float, so the cast changes nothing. A zero divisor stores
        /// Infinity, or NaN for 0 / 0, and does not throw.
        /// </summary>
        internal override void Op(Byte[] col1, Single[] col2, Single[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                Byte nullvalue1 = allowThisNull ? _columns[0].NullValue.byteValue : (byte)0;
                Single nullvalue2 = allowThatNull ? _columns[1].NullValue.floatValue : (float)0;
                Single result_nullvalue = _resultColumn.NullValue.floatValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (Single)((col1[i] / col2[i]));

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (Single)((col1[i] / col2[i]));
            }
        }

        /// <summary>
        /// Float-to-decimal conversion keeps at most 7 significant digits, so 1 / 3f stores
        /// 0.3333333. A zero divisor yields Infinity or NaN, which decimal cannot hold, so the
        /// conversion throws OverflowException.
        /// </summary>
        internal override void Op(Byte[] col1, Single[] col2, Decimal[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                Byte nullvalue1 = allowThisNull ? _columns[0].NullValue.byteValue : (byte)0;
                Single nullvalue2 = allowThatNull ? _columns[1].NullValue.floatValue : (float)0;
                Decimal result_nullvalue = _resultColumn.NullValue.decimalValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (decimal)((col1[i] / col2[i]));

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (decimal)((col1[i] / col2[i]));
            }
        }

        /// <summary>
        /// The division runs in decimal and the quotient is truncated toward zero, so 7 / 2.9m
        /// stores 2 and 7 / 0.5m stores 14. Only a divisor of 0m throws DivideByZeroException.
        /// </summary>
        internal override void Op(Byte[] col1, Decimal[] col2, Int64[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                Byte nullvalue1 = allowThisNull ? _columns[0].NullValue.byteValue : (byte)0;
                // Decimal == compares by value and ignores scale, so 1.0m in the column matches a
                // marker of 1m.
                Decimal nullvalue2 = allowThatNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                long result_nullvalue = _resultColumn.NullValue.longValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    // The decimal quotient is truncated toward zero to long.
                    res[i] = (long)(col1[i] / col2[i]);

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Same decimal path as the Int64 overload, truncated toward zero to int.
        /// </summary>
        internal override void Op(Byte[] col1, Decimal[] col2, Int32[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                Byte nullvalue1 = allowThisNull ? _columns[0].NullValue.byteValue : (byte)0;
                Decimal nullvalue2 = allowThatNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                int result_nullvalue = _resultColumn.NullValue.intValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (int)(col1[i] / col2[i]);

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The decimal quotient is truncated toward zero to short.
        /// </summary>
        internal override void Op(Byte[] col1, Decimal[] col2, Int16[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                Byte nullvalue1 = allowThisNull ? _columns[0].NullValue.byteValue : (byte)0;
                Decimal nullvalue2 = allowThatNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                short result_nullvalue = _resultColumn.NullValue.shortValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (short)((col1[i] / col2[i]));

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (short)((col1[i] / col2[i]));
            }
        }

        /// <summary>
        /// The quotient can reach 255 (200 / 1m gives 200), which exceeds sbyte's range of
        /// -128..127.
        /// </summary>
        internal override void Op(Byte[] col1, Decimal[] col2, SByte[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                Byte nullvalue1 = allowThisNull ? _columns[0].NullValue.byteValue : (byte)0;
                Decimal nullvalue2 = allowThatNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                sbyte result_nullvalue = _resultColumn.NullValue.sbyteValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (sbyte)((col1[i] / col2[i]));

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (sbyte)((col1[i] / col2[i]));
            }
        }

        /// <summary>
        /// The decimal quotient is truncated toward zero to byte.
        /// </summary>
        internal override void Op(Byte[] col1, Decimal[] col2, Byte[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                Byte nullvalue1 = allowThisNull ? _columns[0].NullValue.byteValue : (byte)0;
                Decimal nullvalue2 = allowThatNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                Byte result_nullvalue = _resultColumn.NullValue.byteValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (Byte)((col1[i] / col2[i]));

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (Byte)((col1[i] / col2[i]));
            }
        }

        /// <summary>
        /// Stores the decimal quotient, truncated toward zero, as a code unit.
        /// </summary>
        internal override void Op(Byte[] col1, Decimal[] col2, Char[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                Byte nullvalue1 = allowThisNull ? _columns[0].NullValue.byteValue : (byte)0;
                Decimal nullvalue2 = allowThatNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                char result_nullvalue = _resultColumn.NullValue.charValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (char)((col1[i] / col2[i]));

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (char)((col1[i] / col2[i]));
            }
        }

        /// <summary>
        /// The division runs in decimal and the quotient is converted to double, so 7 / 2m stores
        /// 3.5.
        /// </summary>
        internal override void Op(Byte[] col1, Decimal[] col2, Double[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                Byte nullvalue1 = allowThisNull ? _columns[0].NullValue.byteValue : (byte)0;
                Decimal nullvalue2 = allowThatNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                double result_nullvalue = _resultColumn.NullValue.doubleValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (double)(col1[i] / col2[i]);

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// As with the double overload, 7 / 2m stores 3.5f.
        /// </summary>
        internal override void Op(Byte[] col1, Decimal[] col2, Single[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                Byte nullvalue1 = allowThisNull ? _columns[0].NullValue.byteValue : (byte)0;
                Decimal nullvalue2 = allowThatNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                float result_nullvalue = _resultColumn.NullValue.floatValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (float)(col1[i] / col2[i]);

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The division runs in decimal, so 7 / 2.5m stores 2.8m.
        /// </summary>
        internal override void Op(Byte[] col1, Decimal[] col2, Decimal[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                Byte nullvalue1 = allowThisNull ? _columns[0].NullValue.byteValue : (byte)0;
                Decimal nullvalue2 = allowThatNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                Decimal result_nullvalue = _resultColumn.NullValue.decimalValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (decimal)((col1[i] / col2[i]));

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (decimal)((col1[i] / col2[i]));
            }
        }

        /// <summary>
        /// col1 widens to long and the division runs on long. The numerator is 0..65535, so
        /// long.MinValue / -1 cannot arise. A zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(Char[] col1, Int64[] col2, Int64[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                char nullvalue1 = allowThisNull ? _columns[0].NullValue.charValue : (char)0;
                long nullvalue2 = allowThatNull ? _columns[1].NullValue.longValue : (long)0;
                long result_nullvalue = _resultColumn.NullValue.longValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    // In an unchecked context, the (ulong) then (long) casts keep the bit pattern.
                    // A negative quotient such as 65 / -1 = -65 therefore comes back as -65. In a
                    // checked context, the (ulong) cast of a negative quotient throws
                    // OverflowException.
                    res[i] = (long)(ulong)(col1[i] / col2[i]);

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (long)(ulong)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// With a numerator of 0..65535, the quotient lies in -65535..65535, so the final int cast
        /// keeps it.
        /// </summary>
        internal override void Op(Char[] col1, Int64[] col2, Int32[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                char nullvalue1 = allowThisNull ? _columns[0].NullValue.charValue : (char)0;
                long nullvalue2 = allowThatNull ? _columns[1].NullValue.longValue : (long)0;
                int result_nullvalue = _resultColumn.NullValue.intValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    // In an unchecked context the chained casts leave the value as the long
                    // quotient, which then fits int.
                    res[i] = (int)(long)(ulong)(col1[i] / col2[i]);

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (int)(long)(ulong)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Quotients beyond -32768..32767, such as 65535 / 1, do not fit short.
        /// </summary>
        internal override void Op(Char[] col1, Int64[] col2, Int16[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                char nullvalue1 = allowThisNull ? _columns[0].NullValue.charValue : (char)0;
                long nullvalue2 = allowThatNull ? _columns[1].NullValue.longValue : (long)0;
                short result_nullvalue = _resultColumn.NullValue.shortValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (short)(long)(ulong)(col1[i] / col2[i]);

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (short)(long)(ulong)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only quotients in -128..127 fit sbyte. 300 / 2 = 150 already exceeds that range.
        /// </summary>
        internal override void Op(Char[] col1, Int64[] col2, SByte[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                char nullvalue1 = allowThisNull ? _columns[0].NullValue.charValue : (char)0;
                long nullvalue2 = allowThatNull ? _columns[1].NullValue.longValue : (long)0;
                sbyte result_nullvalue = _resultColumn.NullValue.sbyteValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (sbyte)(long)(ulong)(col1[i] / col2[i]);

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (sbyte)(long)(ulong)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only quotients in 0..255 fit byte. A negative divisor gives a negative quotient outside
        /// that range.
        /// </summary>
        internal override void Op(Char[] col1, Int64[] col2, Byte[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                char nullvalue1 = allowThisNull ? _columns[0].NullValue.charValue : (char)0;
                long nullvalue2 = allowThatNull ? _columns[1].NullValue.longValue : (long)0;
                Byte result_nullvalue = _resultColumn.NullValue.byteValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (Byte)(long)(ulong)(col1[i] / col2[i]);

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (Byte)(long)(ulong)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// A negative divisor gives a negative quotient, which falls outside char's 0..65535 range.
        /// </summary>
        internal override void Op(Char[] col1, Int64[] col2, Char[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                char nullvalue1 = allowThisNull ? _columns[0].NullValue.charValue : (char)0;
                long nullvalue2 = allowThatNull ? _columns[1].NullValue.longValue : (long)0;
                char result_nullvalue = _resultColumn.NullValue.charValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (char)(long)(ulong)(col1[i] / col2[i]);

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (char)(long)(ulong)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The long quotient is widened to double after integer division, so 7 / 2 stores 3.0.
        /// </summary>
        internal override void Op(Char[] col1, Int64[] col2, Double[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                char nullvalue1 = allowThisNull ? _columns[0].NullValue.charValue : (char)0;
                long nullvalue2 = allowThatNull ? _columns[1].NullValue.longValue : (long)0;
                double result_nullvalue = _resultColumn.NullValue.doubleValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (long)(ulong)(col1[i] / col2[i]);

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (long)(ulong)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The long quotient is converted to float after integer division, so 7 / 2 stores 3f.
        /// </summary>
        internal override void Op(Char[] col1, Int64[] col2, Single[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                char nullvalue1 = allowThisNull ? _columns[0].NullValue.charValue : (char)0;
                long nullvalue2 = allowThatNull ? _columns[1].NullValue.longValue : (long)0;
                float result_nullvalue = _resultColumn.NullValue.floatValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (long)(ulong)(col1[i] / col2[i]);

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (long)(ulong)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Integer division comes first, so 7 / 2 stores 3m.
        /// </summary>
        internal override void Op(Char[] col1, Int64[] col2, Decimal[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                char nullvalue1 = allowThisNull ? _columns[0].NullValue.charValue : (char)0;
                long nullvalue2 = allowThatNull ? _columns[1].NullValue.longValue : (long)0;
                Decimal result_nullvalue = _resultColumn.NullValue.decimalValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (decimal)(long)(ulong)(col1[i] / col2[i]);

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (decimal)(long)(ulong)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// char promotes to int and the division runs on int, and the quotient then widens to long.
        /// A zero divisor throws DivideByZeroException. The numerator is 0..65535, which rules out
        /// int.MinValue / -1.
        /// </summary>
        internal override void Op(Char[] col1, Int32[] col2, Int64[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                char nullvalue1 = allowThisNull ? _columns[0].NullValue.charValue : (char)0;
                int nullvalue2 = allowThatNull ? _columns[1].NullValue.intValue : (int)0;
                long result_nullvalue = _resultColumn.NullValue.longValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (col1[i] / col2[i]);

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Same int division as the Int64 overload. The quotient lies in -65535..65535 and is
        /// stored as is.
        /// </summary>
        internal override void Op(Char[] col1, Int32[] col2, Int32[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                char nullvalue1 = allowThisNull ? _columns[0].NullValue.charValue : (char)0;
                int nullvalue2 = allowThatNull ? _columns[1].NullValue.intValue : (int)0;
                int result_nullvalue = _resultColumn.NullValue.intValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (col1[i] / col2[i]);

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The quotient can reach 65535 (65535 / 1), which exceeds short's range of -32768..32767.
        /// </summary>
        internal override void Op(Char[] col1, Int32[] col2, Int16[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                char nullvalue1 = allowThisNull ? _columns[0].NullValue.charValue : (char)0;
                int nullvalue2 = allowThatNull ? _columns[1].NullValue.intValue : (int)0;
                short result_nullvalue = _resultColumn.NullValue.shortValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (short)(col1[i] / col2[i]);

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only quotients in -128..127 fit sbyte.
        /// </summary>
        internal override void Op(Char[] col1, Int32[] col2, SByte[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                char nullvalue1 = allowThisNull ? _columns[0].NullValue.charValue : (char)0;
                int nullvalue2 = allowThatNull ? _columns[1].NullValue.intValue : (int)0;
                sbyte result_nullvalue = _resultColumn.NullValue.sbyteValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (sbyte)(col1[i] / col2[i]);

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (sbyte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only quotients in 0..255 fit byte. A negative divisor gives a negative quotient.
        /// </summary>
        internal override void Op(Char[] col1, Int32[] col2, Byte[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                char nullvalue1 = allowThisNull ? _columns[0].NullValue.charValue : (char)0;
                int nullvalue2 = allowThatNull ? _columns[1].NullValue.intValue : (int)0;
                Byte result_nullvalue = _resultColumn.NullValue.byteValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (Byte)(col1[i] / col2[i]);

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (Byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// A negative divisor gives a negative quotient, outside char's 0..65535 range.
        /// </summary>
        internal override void Op(Char[] col1, Int32[] col2, Char[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                char nullvalue1 = allowThisNull ? _columns[0].NullValue.charValue : (char)0;
                int nullvalue2 = allowThatNull ? _columns[1].NullValue.intValue : (int)0;
                char result_nullvalue = _resultColumn.NullValue.charValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (char)(col1[i] / col2[i]);

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Integer division happens before the widening, so 7 / 2 stores 3.0.
        /// </summary>
        internal override void Op(Char[] col1, Int32[] col2, Double[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                char nullvalue1 = allowThisNull ? _columns[0].NullValue.charValue : (char)0;
                int nullvalue2 = allowThatNull ? _columns[1].NullValue.intValue : (int)0;
                double result_nullvalue = _resultColumn.NullValue.doubleValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (col1[i] / col2[i]);

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Integer division happens before the conversion, so 7 / 2 stores 3f.
        /// </summary>
        internal override void Op(Char[] col1, Int32[] col2, Single[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                char nullvalue1 = allowThisNull ? _columns[0].NullValue.charValue : (char)0;
                int nullvalue2 = allowThatNull ? _columns[1].NullValue.intValue : (int)0;
                float result_nullvalue = _resultColumn.NullValue.floatValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (col1[i] / col2[i]);

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Integer division happens before the conversion, so 7 / 2 stores 3m.
        /// </summary>
        internal override void Op(Char[] col1, Int32[] col2, Decimal[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                char nullvalue1 = allowThisNull ? _columns[0].NullValue.charValue : (char)0;
                int nullvalue2 = allowThatNull ? _columns[1].NullValue.intValue : (int)0;
                Decimal result_nullvalue = _resultColumn.NullValue.decimalValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (decimal)(col1[i] / col2[i]);

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Both operands promote to int, so a divisor of short.MinValue divides normally. The
        /// quotient widens to long. A zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(Char[] col1, Int16[] col2, Int64[] res, int count)
        {
            if (_allowNull) //handle the null values
            {
                bool allowThisNull = _columns[0].AllowNull;
                bool allowThatNull = _columns[1].AllowNull;

                char nullvalue1 = allowThisNull ? _columns[0].NullValue.charValue : (char)0;
                short nullvalue2 = allowThatNull ? _columns[1].NullValue.shortValue : (short)0;
                long result_nullvalue = _resultColumn.NullValue.longValue;

                //let's go over the to columns

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((allowThisNull && nullvalue1 == col1[i]) ||
                        (allowThatNull && nullvalue2 == col2[i]))
                    {
                        res[i] = result_nullvalue;
                        continue;
                    }

                    res[i] = (col1[i] / col2[i]);

                }

                return;
            }

            //iterate over all the rows
            for (int i = 0; i < count && !_cancelled; ++i)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

    }
}
#pragma warning restore 616, 0612, 0618
