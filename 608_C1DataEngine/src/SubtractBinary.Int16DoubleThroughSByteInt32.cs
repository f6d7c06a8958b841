using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.DataEngine
{
    /// <summary>
    /// Element-wise subtraction: res[i] is col1[i] minus col2[i]. Each overload covers one
    /// combination of left, right and result element types. The three arrays are parallel and must
    /// each hold at least count elements, or indexing throws IndexOutOfRangeException. A count of
    /// zero or less writes nothing. When _cancelled is set, the loop stops and the elements from
    /// that index on keep whatever they held before.
    /// </summary>
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal partial class SubtractBinary : BinaryOperation
    {
        /// <summary>
        /// The short is widened to double and the difference is cast to short, which cuts the
        /// fraction toward zero. For example, 5 - 2.7 gives 2, and 5 - 7.5 gives -2. In the default
        /// unchecked context, a difference outside the short range gives an unspecified short
        /// rather than an exception.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, short[] res, int count)
        {
            // The marker checks run only when _allowNull is set. Otherwise every element is
            // subtracted, so a value equal to a column's marker is treated as an ordinary number.
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                // If column 0 does not allow nulls, the 0 placeholder is never compared, because
                // && short-circuits. A real 0 in col1 is therefore not treated as null.
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                // The same applies to column 1: its placeholder is only a filler, and a real 0 in
                // col2 is not treated as null.
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
                // The result marker is read once before the loop, so the value in effect at the
                // start is used for every element. It is read through the accessor that matches
                // the result array's type.
                short nullValue = _resultColumn.NullValue.shortValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    // && binds tighter than ||, so this reads (column 0 nullable and matches) or
                    // (column 1 nullable and matches). Matching is by exact value, so a genuine
                    // value equal to the marker is also written as null.
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        // Once either operand matches, no subtraction is done for this element, so
                        // a null never passes through an overflowing or throwing conversion.
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                // _cancelled is tested before each element, so cancellation takes effect between
                // elements and never leaves one half-written.
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The double difference is truncated toward zero into sbyte, so 5 - 2.7 gives 2. Results
        /// below -128 or above 127 have no defined value in the unchecked context.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Truncation toward zero into byte. A negative difference such as 3 - 5.0 = -2 is outside
        /// the byte range and gives an unspecified value in the unchecked context.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
                byte nullValue = _resultColumn.NullValue.byteValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The difference is converted numerically to a UTF-16 code unit, not formatted as text.
        /// For example, 100 - 35.0 = 65 stores 'A'.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
                char nullValue = _resultColumn.NullValue.charValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Every short converts exactly to double, so the only rounding is in the double
        /// subtraction itself.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
                double nullValue = _resultColumn.NullValue.doubleValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (double)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (double)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The difference is computed in double and then rounded to float, which keeps about 7
        /// significant digits.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
                float nullValue = _resultColumn.NullValue.floatValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (float)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The difference is a double. Converting it to decimal throws OverflowException when col2
        /// holds NaN or an infinity, or when the result is beyond the decimal range. The exception
        /// stops the loop and leaves the later elements unwritten.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
                decimal nullValue = _resultColumn.NullValue.decimalValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The subtraction is done in float, then truncated toward zero into long. For example, 10
        /// - 0.5f gives 9. A float col2 above 2^24 in size is already stepped, so nearby values can
        /// give the same result.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
                long nullValue = _resultColumn.NullValue.longValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (long)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The float difference is truncated toward zero. For example, -3 - 0.25f = -3.25 gives -3.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
                int nullValue = _resultColumn.NullValue.intValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The float difference is truncated toward zero into short. Values outside -32768..32767
        /// give an unspecified short in the unchecked context.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
                short nullValue = _resultColumn.NullValue.shortValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The float difference is truncated toward zero into sbyte. Only -128..127 has a defined
        /// result in the unchecked context.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The float difference is truncated toward zero into byte. A negative difference such as 1
        /// - 2.5f = -1.5 gives 0 after truncation toward zero. Anything below 0 before truncation
        /// beyond that, or above 255, is unspecified in the unchecked context.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
                byte nullValue = _resultColumn.NullValue.byteValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The float difference becomes a UTF-16 code unit after truncation toward zero. For
        /// example, 70 - 5.0f = 65 stores 'A'.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
                char nullValue = _resultColumn.NullValue.charValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The difference has float type and is widened only after the subtraction, so the stored
        /// double has only float precision. For example, 1 - 0.1f stores about 0.8999999, not 0.9.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
                double nullValue = _resultColumn.NullValue.doubleValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// The short is exact in float, but the subtraction rounds to float precision. For example,
        /// 1 - 0.1f stores about 0.9 rather than exactly 0.9.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
                float nullValue = _resultColumn.NullValue.floatValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (float)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The float difference is converted to decimal. That conversion throws OverflowException
        /// for NaN, infinities, or values beyond the decimal range, and the later elements stay
        /// unwritten.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
                decimal nullValue = _resultColumn.NullValue.decimalValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The decimal operand is converted to short before the subtraction, so its fraction is cut
        /// toward zero and the subtraction is done in int. For example, 10 - 2.9m gives 8, not 7.1.
        /// A decimal outside the short range makes that conversion throw OverflowException, which
        /// ends the whole call with later elements unwritten. Both operands are then shorts, so the
        /// int difference always lies between -65535 and 65535 and fits a long.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                // Decimal markers are compared with decimal equality, not by representation.
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                long nullValue = _resultColumn.NullValue.longValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    // The marker test uses the full decimal value, before the fraction is cut, so
                    // 2.5m does not match a marker of 2m. Decimal equality ignores scale, so 1.0m
                    // matches a marker of 1.00m.
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = col1[i] - (short)col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = col1[i] - (short)col2[i];
            }
        }
        /// <summary>
        /// Both operands are shorts after the conversion, so the int difference never overflows.
        /// For example, -32768 - 32767 gives -65535.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                int nullValue = _resultColumn.NullValue.intValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = col1[i] - (short)col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = col1[i] - (short)col2[i];
            }
        }
        /// <summary>
        /// The int difference is narrowed to short, keeping the low 16 bits in the default
        /// unchecked context. For example, -32768 - 1 = -32769 stores 32767.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                short nullValue = _resultColumn.NullValue.shortValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (short)(col1[i] - (short)col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (short)(col1[i] - (short)col2[i]);
            }
        }
        /// <summary>
        /// Narrowing to sbyte keeps the low 8 bits. For example, 100 - (-100m) = 200 stores -56.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (sbyte)(col1[i] - (short)col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - (short)col2[i]);
            }
        }
        /// <summary>
        /// Narrowing to byte keeps the low 8 bits, so a negative difference wraps. For example, 5 -
        /// 10m = -5 stores 251.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                byte nullValue = _resultColumn.NullValue.byteValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (byte)(col1[i] - (short)col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - (short)col2[i]);
            }
        }
        internal override void Op(short[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                char nullValue = _resultColumn.NullValue.charValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (char)(col1[i] - (short)col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (char)(col1[i] - (short)col2[i]);
            }
        }
        /// <summary>
        /// The subtraction is done in decimal and the difference becomes double, so col2 keeps its
        /// fraction. For example, 7 - 1.75m stores 5.25.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                double nullValue = _resultColumn.NullValue.doubleValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (double)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (double)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The int difference lies within -65535..65535, well below 2^24, so it converts to float
        /// exactly.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                float nullValue = _resultColumn.NullValue.floatValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = col1[i] - (short)col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = col1[i] - (short)col2[i];
            }
        }
        /// <summary>
        /// The difference is taken in decimal, so col2's fraction is kept. For example, 3 - 0.5m
        /// stores 2.5.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                decimal nullValue = _resultColumn.NullValue.decimalValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The subtraction is done in long and wraps in the default unchecked context. For example,
        /// 0 - long.MinValue stores long.MinValue.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                long nullValue = _resultColumn.NullValue.longValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// The long difference is narrowed to int, keeping the low 32 bits. For example, 0 -
        /// 3000000000 = -3000000000 stores 1294967296.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                int nullValue = _resultColumn.NullValue.intValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Narrowing to short keeps the low 16 bits. For example, 0 - 40000 = -40000 stores 25536.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                short nullValue = _resultColumn.NullValue.shortValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Narrowing to sbyte keeps the low 8 bits. For example, 0 - 200 = -200 stores 56.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Narrowing to byte keeps the low 8 bits. For example, 0 - 1 = -1 stores 255.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                byte nullValue = _resultColumn.NullValue.byteValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }
        internal override void Op(sbyte[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                char nullValue = _resultColumn.NullValue.charValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The long difference converts to double, which is exact only up to 2^53 in size. For
        /// example, 0 - 9007199254740993 stores -9007199254740992.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                double nullValue = _resultColumn.NullValue.doubleValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// The long difference converts to float, which is exact only up to 2^24 in size. For
        /// example, 0 - 16777217 stores -16777216.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                float nullValue = _resultColumn.NullValue.floatValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// Converting long to decimal is exact, but the long subtraction has already wrapped on
        /// overflow, such as 0 - long.MinValue.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                decimal nullValue = _resultColumn.NullValue.decimalValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The subtraction is done in int and only then widened to long, so it can wrap before it
        /// is stored. For example, 0 - int.MinValue is 2147483648, which does not fit an int, so in
        /// the default unchecked context -2147483648 is stored.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                long nullValue = _resultColumn.NullValue.longValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// The int subtraction wraps in the default unchecked context. For example, 0 -
        /// int.MinValue stores int.MinValue.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                int nullValue = _resultColumn.NullValue.intValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// The int difference is narrowed to short, keeping the low 16 bits. For example, 0 - 40000
        /// stores 25536.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                short nullValue = _resultColumn.NullValue.shortValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Narrowing to sbyte keeps the low 8 bits. For example, 0 - 200 stores 56.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Narrowing to byte keeps the low 8 bits. For example, 0 - 1 stores 255.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                byte nullValue = _resultColumn.NullValue.byteValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }
        internal override void Op(sbyte[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                char nullValue = _resultColumn.NullValue.charValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The difference is computed in int before it becomes a double, so int overflow happens
        /// first. For example, 0 - int.MinValue stores -2147483648.0, not 2147483648.0.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                double nullValue = _resultColumn.NullValue.doubleValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// The int difference is rounded to float above 2^24 in size. For example, 0 - 16777217
        /// stores -16777216, and int overflow happens before that rounding.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                float nullValue = _resultColumn.NullValue.floatValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// The difference is computed in int and then converted exactly to decimal, so an int
        /// overflow such as 0 - int.MinValue is stored as -2147483648.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                //get null values for the two columns
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                decimal nullValue = _resultColumn.NullValue.decimalValue;

                //null value propagation, if either operand of BinaryExpression is null, result is null
                for (int i = 0; (i < count) && !_cancelled; i++)
                {
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = nullValue;  //null
                    }
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }
    }
}
