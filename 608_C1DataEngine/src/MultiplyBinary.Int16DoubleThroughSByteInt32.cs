using System;

namespace C1.DataEngine
{
    /// <summary>
    /// These are element-wise multiplication kernels, one overload per combination of first-column,
    /// second-column and result types. Each overload multiplies in the type C# promotes the two
    /// inputs to, and converts to the result type only afterwards. Range and precision therefore
    /// follow the promoted type, not the result column.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// The Int16 promotes to double, and the cast truncates toward zero. For example, 3 × 2.5 =
        /// 7.5 gives 7, and -3 × 2.5 gives -7. A product outside Int16 range, NaN or infinity gives
        /// an unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(Int16[] col1, double[] col2, Int16[] res, int count)
        {
            // When _allowNull is false, every row is multiplied, including rows whose value
            // happens to equal a column's null marker. When it is true, each side is tested only
            // if that column itself allows nulls.
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                // A column that disallows nulls gets 0 here only so the local is assigned. The row
                // test checks AllowNull first, so this 0 is never compared and a genuine 0 value
                // is never taken for null.
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                // Doubles are compared exactly. A -0.0 row matches a 0.0 marker, and a NaN marker
                // equals no row.
                double secondColNull = secondColAllowNull ? _columns[1].NullValue.doubleValue : 0;
                // The result marker is read once, before the loop, and must come from the member
                // matching the result array's type. It is written in place of the product, so a
                // null row never reaches the multiply or its conversion.
                Int16 resultColNull = _resultColumn.NullValue.shortValue;
                // _cancelled is checked before each row. Once it is set, the rows from that index
                // up to count - 1 keep whatever res held before. A count of zero or less writes
                // nothing. Any array shorter than count throws IndexOutOfRangeException at the
                // first missing row.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A null on either side makes the result null. The || stops at the first
                    // match, so the second column is not tested when the first is already null.
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Int16)(col1[i] * col2[i]);
                }
            }
            else
            {
                // This loop has the same cancellation rule as the null-aware loop above, but it
                // applies no null tests.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int16)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The double product is truncated toward zero. Values outside -128..127, NaN and infinity
        /// give an unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(Int16[] col1, double[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                double secondColNull = secondColAllowNull ? _columns[1].NullValue.doubleValue : 0;
                SByte resultColNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (SByte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (SByte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The double product is truncated toward zero. A negative product, or one above 255, gives
        /// an unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(Int16[] col1, double[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                double secondColNull = secondColAllowNull ? _columns[1].NullValue.doubleValue : 0;
                Byte resultColNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Byte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The double product is truncated toward zero to a code unit. Values outside 0..65,535
        /// give an unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(Int16[] col1, double[] col2, Char[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                double secondColNull = secondColAllowNull ? _columns[1].NullValue.doubleValue : 0;
                Char resultColNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Char)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// An Int16 converts to double exactly, so the only rounding is in the multiply itself.
        /// </summary>
        internal override void Op(Int16[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                double secondColNull = secondColAllowNull ? _columns[1].NullValue.doubleValue : 0;
                Double resultColNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Double)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Double)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The Int16 promotes to double, so the product is rounded to double first and then again
        /// to Single. The result can therefore differ in the last bit from a single rounding of the
        /// exact product.
        /// </summary>
        internal override void Op(Int16[] col1, double[] col2, Single[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                double secondColNull = secondColAllowNull ? _columns[1].NullValue.doubleValue : 0;
                Single resultColNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Single)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Single)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The double product is converted to decimal. NaN, infinity, or a magnitude beyond
        /// decimal's range throws OverflowException, which ends the loop with the earlier rows
        /// already written.
        /// </summary>
        internal override void Op(Int16[] col1, double[] col2, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                double secondColNull = secondColAllowNull ? _columns[1].NullValue.doubleValue : 0;
                Decimal resultColNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The Int16 promotes to Single, so the product is rounded to a 24-bit significand before
        /// the cast, even though the target is Int64. For example, 16,385 × 1,025 = 16,794,625 is
        /// above 2^24 and is stored as 16,794,624. The cast then truncates toward zero. NaN,
        /// infinity or an out-of-range product gives an unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(Int16[] col1, Single[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                Single secondColNull = secondColAllowNull ? _columns[1].NullValue.floatValue : 0;
                Int64 resultColNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Int64)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int64)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The product is rounded to Single precision before the cast to Int32. The cast then
        /// truncates toward zero.
        /// </summary>
        internal override void Op(Int16[] col1, Single[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                Single secondColNull = secondColAllowNull ? _columns[1].NullValue.floatValue : 0;
                Int32 resultColNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Int32)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int32)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The Single product is truncated toward zero. For example, 5 × 1.5 = 7.5 gives 7.
        /// </summary>
        internal override void Op(Int16[] col1, Single[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                Single secondColNull = secondColAllowNull ? _columns[1].NullValue.floatValue : 0;
                Int16 resultColNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Int16)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int16)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The Single product is truncated toward zero. Products outside -128..127 give an
        /// unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(Int16[] col1, Single[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                Single secondColNull = secondColAllowNull ? _columns[1].NullValue.floatValue : 0;
                SByte resultColNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (SByte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (SByte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The Single product is truncated toward zero. A negative product gives an unspecified
        /// value in an unchecked context.
        /// </summary>
        internal override void Op(Int16[] col1, Single[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                Single secondColNull = secondColAllowNull ? _columns[1].NullValue.floatValue : 0;
                Byte resultColNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Byte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The Single product is truncated toward zero to a code unit. Values outside 0..65,535
        /// give an unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(Int16[] col1, Single[] col2, Char[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                Single secondColNull = secondColAllowNull ? _columns[1].NullValue.floatValue : 0;
                Char resultColNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Char)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The product is rounded to Single first and then widened implicitly. Widening keeps the
        /// Single rounding, so 0.1f stays 0.100000001490116… as a double.
        /// </summary>
        internal override void Op(Int16[] col1, Single[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                Single secondColNull = secondColAllowNull ? _columns[1].NullValue.floatValue : 0;
                Double resultColNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// An Int16 converts to Single exactly, so the product is rounded only once.
        /// </summary>
        internal override void Op(Int16[] col1, Single[] col2, Single[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                Single secondColNull = secondColAllowNull ? _columns[1].NullValue.floatValue : 0;
                Single resultColNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Single)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Single)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The Single product is converted to decimal. NaN, infinity, or a magnitude beyond
        /// decimal's range throws OverflowException, leaving the earlier rows written and the later
        /// rows untouched.
        /// </summary>
        internal override void Op(Int16[] col1, Single[] col2, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                Single secondColNull = secondColAllowNull ? _columns[1].NullValue.floatValue : 0;
                Decimal resultColNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The product is computed in decimal and then converted to Int64, which drops its fraction
        /// toward zero. For example, 3 × 2.9 gives 8. A product outside the Int64 range throws
        /// OverflowException here whether or not the context is checked.
        /// </summary>
        internal override void Op(Int16[] col1, Decimal[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                // Decimal equality ignores scale, so a row holding 1.0 matches a 1.00 marker.
                decimal secondColNull = secondColAllowNull ? _columns[1].NullValue.decimalValue : 0;
                Int64 resultColNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Int64)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int64)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The int product of two Int16 values always fits Int32, so this result is exact apart
        /// from the fraction already dropped from the decimal.
        /// </summary>
        internal override void Op(Int16[] col1, Decimal[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                decimal secondColNull = secondColAllowNull ? _columns[1].NullValue.decimalValue : 0;
                Int32 resultColNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Int32)(col1[i] * (Int16)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int32)(col1[i] * (Int16)col2[i]);
            }
        }

        /// <summary>
        /// The int product keeps only its low 16 bits. For example, 300 × 200 = 60,000 becomes
        /// -5,536.
        /// </summary>
        internal override void Op(Int16[] col1, Decimal[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                decimal secondColNull = secondColAllowNull ? _columns[1].NullValue.decimalValue : 0;
                Int16 resultColNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Int16)(col1[i] * (Int16)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int16)(col1[i] * (Int16)col2[i]);
            }
        }

        /// <summary>
        /// The int product keeps only its low 8 bits. For example, 3 × 50 = 150 becomes -106.
        /// </summary>
        internal override void Op(Int16[] col1, Decimal[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                decimal secondColNull = secondColAllowNull ? _columns[1].NullValue.decimalValue : 0;
                SByte resultColNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (SByte)(col1[i] * (Int16)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (SByte)(col1[i] * (Int16)col2[i]);
            }
        }

        /// <summary>
        /// The int product keeps only its low 8 bits. For example, -2 × 3 = -6 becomes 250.
        /// </summary>
        internal override void Op(Int16[] col1, Decimal[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                decimal secondColNull = secondColAllowNull ? _columns[1].NullValue.decimalValue : 0;
                Byte resultColNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Byte)(col1[i] * (Int16)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Byte)(col1[i] * (Int16)col2[i]);
            }
        }

        internal override void Op(Int16[] col1, Decimal[] col2, Char[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                decimal secondColNull = secondColAllowNull ? _columns[1].NullValue.decimalValue : 0;
                Char resultColNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Char)(col1[i] * (Int16)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Char)(col1[i] * (Int16)col2[i]);
            }
        }

        /// <summary>
        /// The product is computed in decimal, keeping the decimal's fraction, and is then
        /// converted to double, which rounds it to double precision.
        /// </summary>
        internal override void Op(Int16[] col1, Decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                decimal secondColNull = secondColAllowNull ? _columns[1].NullValue.decimalValue : 0;
                Double resultColNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Double)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Double)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The decimal product converts to Single with rounding above 2^24. For example, 32,767 ×
        /// 32,767 = 1,073,676,289 is stored as 1,073,676,288.
        /// </summary>
        internal override void Op(Int16[] col1, Decimal[] col2, Single[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                decimal secondColNull = secondColAllowNull ? _columns[1].NullValue.decimalValue : 0;
                Single resultColNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Single)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Single)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The product is computed in decimal, so any fraction in the second column is kept.
        /// </summary>
        internal override void Op(Int16[] col1, Decimal[] col2, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                Int16 firstColNull = firstColAllowNull ? _columns[0].NullValue.shortValue : (Int16)0;
                decimal secondColNull = secondColAllowNull ? _columns[1].NullValue.decimalValue : 0;
                Decimal resultColNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The sbyte promotes to long. A product beyond the Int64 range wraps in an unchecked
        /// context.
        /// </summary>
        internal override void Op(sbyte[] col1, Int64[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                sbyte firstColNull = firstColAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long secondColNull = secondColAllowNull ? _columns[1].NullValue.longValue : 0;
                Int64 resultColNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Int64)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int64)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The long product keeps only its low 32 bits. For example, 2 × 3,000,000,000 =
        /// 6,000,000,000 becomes 1,705,032,704.
        /// </summary>
        internal override void Op(sbyte[] col1, Int64[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                sbyte firstColNull = firstColAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long secondColNull = secondColAllowNull ? _columns[1].NullValue.longValue : 0;
                Int32 resultColNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Int32)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int32)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The long product keeps only its low 16 bits. For example, 300 × 200 = 60,000 becomes
        /// -5,536.
        /// </summary>
        internal override void Op(sbyte[] col1, Int64[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                sbyte firstColNull = firstColAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long secondColNull = secondColAllowNull ? _columns[1].NullValue.longValue : 0;
                Int16 resultColNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Int16)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int16)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The long product keeps only its low 8 bits. For example, 3 × 50 = 150 becomes -106.
        /// </summary>
        internal override void Op(sbyte[] col1, Int64[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                sbyte firstColNull = firstColAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long secondColNull = secondColAllowNull ? _columns[1].NullValue.longValue : 0;
                SByte resultColNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (SByte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (SByte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The long product keeps only its low 8 bits. For example, -2 × 3 = -6 becomes 250.
        /// </summary>
        internal override void Op(sbyte[] col1, Int64[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                sbyte firstColNull = firstColAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long secondColNull = secondColAllowNull ? _columns[1].NullValue.longValue : 0;
                Byte resultColNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Byte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The long product is reinterpreted as a code unit from its low 16 bits.
        /// </summary>
        internal override void Op(sbyte[] col1, Int64[] col2, Char[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                sbyte firstColNull = firstColAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long secondColNull = secondColAllowNull ? _columns[1].NullValue.longValue : 0;
                Char resultColNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Char)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// A long converts to double with rounding above 2^53, and the 64-bit wrap has already
        /// happened before that conversion.
        /// </summary>
        internal override void Op(sbyte[] col1, Int64[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                sbyte firstColNull = firstColAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long secondColNull = secondColAllowNull ? _columns[1].NullValue.longValue : 0;
                Double resultColNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// A long converts to Single with rounding above 2^24. For example, 1 × 16,777,217 is
        /// stored as 16,777,216.
        /// </summary>
        internal override void Op(sbyte[] col1, Int64[] col2, Single[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                sbyte firstColNull = firstColAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long secondColNull = secondColAllowNull ? _columns[1].NullValue.longValue : 0;
                Single resultColNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// A long converts to decimal exactly, but any 64-bit wrap has already happened.
        /// </summary>
        internal override void Op(sbyte[] col1, Int64[] col2, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                sbyte firstColNull = firstColAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long secondColNull = secondColAllowNull ? _columns[1].NullValue.longValue : 0;
                Decimal resultColNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// col1 is widened to Int64 before the multiply, so the product is formed in 64 bits. For
        /// example, 100 × 30,000,000 stores 3,000,000,000, past int's 2,147,483,647.
        /// </summary>
        internal override void Op(sbyte[] col1, Int32[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                sbyte firstColNull = firstColAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int secondColNull = secondColAllowNull ? _columns[1].NullValue.intValue : 0;
                Int64 resultColNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Int64)col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int64)col1[i] * col2[i];
            }
        }

        /// <summary>
        /// The product is computed in int and wraps past 2,147,483,647 in an unchecked context.
        /// </summary>
        internal override void Op(sbyte[] col1, Int32[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                sbyte firstColNull = firstColAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int secondColNull = secondColAllowNull ? _columns[1].NullValue.intValue : 0;
                Int32 resultColNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Int32)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int32)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The int product keeps only its low 16 bits. For example, 300 × 200 = 60,000 becomes
        /// -5,536.
        /// </summary>
        internal override void Op(sbyte[] col1, Int32[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                sbyte firstColNull = firstColAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int secondColNull = secondColAllowNull ? _columns[1].NullValue.intValue : 0;
                Int16 resultColNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Int16)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int16)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The int product keeps only its low 8 bits. For example, 3 × 50 = 150 becomes -106.
        /// </summary>
        internal override void Op(sbyte[] col1, Int32[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                sbyte firstColNull = firstColAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int secondColNull = secondColAllowNull ? _columns[1].NullValue.intValue : 0;
                SByte resultColNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (SByte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (SByte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The int product keeps only its low 8 bits. For example, -2 × 3 = -6 becomes 250.
        /// </summary>
        internal override void Op(sbyte[] col1, Int32[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                sbyte firstColNull = firstColAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int secondColNull = secondColAllowNull ? _columns[1].NullValue.intValue : 0;
                Byte resultColNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Byte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The int product is reinterpreted as a code unit from its low 16 bits.
        /// </summary>
        internal override void Op(sbyte[] col1, Int32[] col2, Char[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                sbyte firstColNull = firstColAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int secondColNull = secondColAllowNull ? _columns[1].NullValue.intValue : 0;
                Char resultColNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Char)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// An int converts to double exactly, but the 32-bit wrap has already happened.
        /// </summary>
        internal override void Op(sbyte[] col1, Int32[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                sbyte firstColNull = firstColAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int secondColNull = secondColAllowNull ? _columns[1].NullValue.intValue : 0;
                Double resultColNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// An int converts to Single with rounding above 2^24. For example, 1 × 16,777,217 is
        /// stored as 16,777,216.
        /// </summary>
        internal override void Op(sbyte[] col1, Int32[] col2, Single[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                sbyte firstColNull = firstColAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int secondColNull = secondColAllowNull ? _columns[1].NullValue.intValue : 0;
                Single resultColNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// An int converts to decimal exactly, after any 32-bit wrap has already occurred.
        /// </summary>
        internal override void Op(sbyte[] col1, Int32[] col2, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool firstColAllowNull = _columns[0].AllowNull;
                bool secondColAllowNull = _columns[1].AllowNull;
                sbyte firstColNull = firstColAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int secondColNull = secondColAllowNull ? _columns[1].NullValue.intValue : 0;
                Decimal resultColNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((firstColAllowNull && firstColNull == col1[i]) || (secondColAllowNull && secondColNull == col2[i]))
                        res[i] = resultColNull;
                    else
                        res[i] = (Decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Decimal)(col1[i] * col2[i]);
            }
        }
    }
}
