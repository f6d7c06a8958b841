/*
 * Adds two value columns element by element and writes each sum into a result array, for the
 * operand pairs char+float, char+decimal, double+long, double+int and double+short, with one
 * overload per result type. The class is AdditionBinary, derived from BinaryOperation, and each Op
 * overload reads inherited state: _allowNull, the two operand descriptors in _columns, and
 * _resultColumn. When _allowNull is set, each operand column that allows null has a marker value
 * in NullValue, and any row holding a marker gets the result column's marker instead of a sum.
 * Otherwise every row is simply added and then converted to the result element type.
 */
namespace C1.DataEngine
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
    class AdditionBinary : BinaryOperation
    {
        /// <summary>
        /// The char operand widens to float, so the sum is a float, and the explicit cast to short
        /// truncates it toward zero. For example, 'A' (65) + 1.7f = 66.7f, which becomes 66.
        /// Likewise, 'A' + -80.5f = -15.5f, which becomes -15.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, short[] res, int count)
        {
            // _allowNull selects between the marker-checking loop and the plain loop. When it is
            // false, no row is compared with a marker, so a stored marker value is added like any
            // other number.
            if (_allowNull)
            {
                // The per-column flags and markers are read once here rather than on every row.
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                // When a column does not allow null, its placeholder ('\0' or 0) is never
                // compared, because the is1/is2 test short-circuits first. This means a genuine
                // zero in such a column is still added normally.
                char v1 = is1 ? _columns[0].NullValue.charValue : '\0';
                float v2 = is2 ? _columns[1].NullValue.floatValue : (float)0;
                // This is the value written for any row in which either operand holds its column's
                // marker.
                short vr = (short)_resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                    // A marker in either operand is enough to make the result a marker. Both
                    // comparisons are exact == tests on the raw column values, made before any
                    // conversion.
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        // If the float sum falls outside -32768..32767, the explicit conversion
                        // gives an unspecified short in an unchecked context and throws
                        // OverflowException in a checked one.
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                // This is the unchecked-for-null path: every row is summed and converted in the
                // same way as the else branch above.
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The float sum is truncated toward zero into sbyte, whose range is -128..127. For
        /// example, 'A' (65) + 10.9f = 75.9f, which becomes 75. Sums outside that range give an
        /// unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                char v1 = is1 ? _columns[0].NullValue.charValue : '\0';
                float v2 = is2 ? _columns[1].NullValue.floatValue : (float)0;
                // The sbyte marker is stored in each row where an operand is null.
                sbyte vr = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The float sum is truncated toward zero into byte, whose range is 0..255. For example,
        /// 'A' (65) + 100.5f = 165.5f, which becomes 165. A negative sum such as 'A' + -70.2f =
        /// -5.2f is out of range and gives an unspecified byte in an unchecked context.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                char v1 = is1 ? _columns[0].NullValue.charValue : '\0';
                float v2 = is2 ? _columns[1].NullValue.floatValue : (float)0;
                byte vr = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The truncated float sum is stored as a UTF-16 code unit. For example, 'A' (65) + 1.9f =
        /// 66.9f, which becomes 66, or 'B'.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                char v1 = is1 ? _columns[0].NullValue.charValue : '\0';
                float v2 = is2 ? _columns[1].NullValue.floatValue : (float)0;
                char vr = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The expression col1[i] + col2[i] has type float, and the cast to double is applied to
        /// that float-typed sum. The result therefore holds a float-valued sum rather than one
        /// computed in double arithmetic.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                char v1 = is1 ? _columns[0].NullValue.charValue : '\0';
                float v2 = is2 ? _columns[1].NullValue.floatValue : (float)0;
                double vr = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Both the sum and the result are float, so the cast leaves the value unchanged; no
        /// truncation happens here, unlike the integral overloads.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                char v1 = is1 ? _columns[0].NullValue.charValue : '\0';
                float v2 = is2 ? _columns[1].NullValue.floatValue : (float)0;
                float vr = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The float sum is converted to decimal. On .NET this conversion keeps at most 7
        /// significant digits, so 'A' + 0.1f yields 65.1m. A sum that is NaN, infinite or beyond
        /// the decimal range throws OverflowException.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                char v1 = is1 ? _columns[0].NullValue.charValue : '\0';
                float v2 = is2 ? _columns[1].NullValue.floatValue : (float)0;
                decimal vr = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Here col2[i] is cast to char before the addition. That conversion truncates toward zero
        /// and throws OverflowException for values outside 0..65535, such as -1m or 70000m. The
        /// char+char sum is an int between 0 and 131070, so it fits long unchanged. For example,
        /// 'A' (65) + 2.9m gives (char)2.9m = 2, and 65 + 2 = 67.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                char v1 = is1 ? _columns[0].NullValue.charValue : '\0';
                // Decimal equality compares numeric value, so a marker of 1.0m also matches 1.00m.
                decimal v2 = is2 ? _columns[1].NullValue.decimalValue : (decimal)0;
                long vr = _resultColumn.NullValue.longValue;
                
                for (int i = 0; i < count; i++)
                {
                    // The marker test runs before the (char) conversion, so a marker outside the
                    // char range, such as -1m, produces the result marker without throwing. In the
                    // plain loop below, the same value would throw.
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] + (char)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (long)(col1[i] + (char)col2[i]);
                }
            }
        }

        /// <summary>
        /// This works like the long overload. The char+char sum, at most 131070, always fits int,
        /// so the final cast does not change it. The decimal operand still loses its fraction: 'A'
        /// + 3.99m gives 65 + 3 = 68.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                char v1 = is1 ? _columns[0].NullValue.charValue : '\0';
                decimal v2 = is2 ? _columns[1].NullValue.decimalValue : (decimal)0;
                int vr = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] + (char)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] + (char)col2[i]);
                }
            }
        }

        /// <summary>
        /// The int sum ranges from 0 to 131070. Values above 32767 wrap in an unchecked context, so
        /// 40000 becomes 40000 - 65536 = -25536. The decimal fraction is dropped first: 'A' + 1.5m
        /// = 66.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                char v1 = is1 ? _columns[0].NullValue.charValue : '\0';
                decimal v2 = is2 ? _columns[1].NullValue.decimalValue : (decimal)0;
                short vr = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + (char)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] + (char)col2[i]);
                }
            }
        }

        /// <summary>
        /// The int sum is narrowed to sbyte. In an unchecked context, 'A' (65) + 100m = 165 wraps
        /// to 165 - 256 = -91. Decimals outside the char range throw before the addition.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                char v1 = is1 ? _columns[0].NullValue.charValue : '\0';
                decimal v2 = is2 ? _columns[1].NullValue.decimalValue : (decimal)0;
                sbyte vr = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + (char)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] + (char)col2[i]);
                }
            }
        }

        /// <summary>
        /// The int sum is narrowed to byte. In an unchecked context, 'A' (65) + 200m = 265 wraps to
        /// 265 - 256 = 9. A fractional part is dropped before the addition: 'A' + 0.99m = 65.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                char v1 = is1 ? _columns[0].NullValue.charValue : '\0';
                decimal v2 = is2 ? _columns[1].NullValue.decimalValue : (decimal)0;
                byte vr = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] + (char)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] + (char)col2[i]);
                }
            }
        }

        /// <summary>
        /// The char+char sum is an int, which is then cast back to char. Sums above 65535 wrap in
        /// an unchecked context: 65535 + 1 gives '\0'. For example, 'A' + 1.7m gives 'B'.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                char v1 = is1 ? _columns[0].NullValue.charValue : '\0';
                decimal v2 = is2 ? _columns[1].NullValue.decimalValue : (decimal)0;
                char vr = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + (char)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] + (char)col2[i]);
                }
            }
        }

        /// <summary>
        /// The fraction of col2[i] is lost in the (char) cast before the sum is widened, so 'A' +
        /// 2.9m gives 67.0 rather than 67.9.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                char v1 = is1 ? _columns[0].NullValue.charValue : '\0';
                decimal v2 = is2 ? _columns[1].NullValue.decimalValue : (decimal)0;
                double vr = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] + (char)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (double)(col1[i] + (char)col2[i]);
                }
            }
        }

        /// <summary>
        /// As in the double overload, the float result holds an integer: 'A' + 2.9m gives 67f.
        /// Decimals outside 0..65535 throw OverflowException in the char cast.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                char v1 = is1 ? _columns[0].NullValue.charValue : '\0';
                decimal v2 = is2 ? _columns[1].NullValue.decimalValue : (decimal)0;
                float vr = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] + (char)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] + (char)col2[i]);
                }
            }
        }

        /// <summary>
        /// Unlike the other char+decimal overloads, col2 is not cast to char here. col1 widens to
        /// decimal and the fraction is kept, so 'A' + 2.9m = 67.9m. Negative decimals add normally:
        /// 'A' + -100m = -35m. Decimal addition throws OverflowException only beyond the decimal
        /// range.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                char v1 = is1 ? _columns[0].NullValue.charValue : '\0';
                decimal v2 = is2 ? _columns[1].NullValue.decimalValue : (decimal)0;
                decimal vr = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// col2 is converted to double before the addition, so longs beyond 2^53 may lose
        /// precision; for example, 9007199254740993 becomes 9007199254740992. The double sum is
        /// truncated toward zero: 2.75 + 3 = 5.75 becomes 5, and -2.75 + 3 = 0.25 becomes 0.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                // The long marker is compared with the long element before any conversion to
                // double, so the match is exact even for values above 2^53.
                long v2 = is2 ? _columns[1].NullValue.longValue : (long)0;
                long vr = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                    // col1 is matched as a double and col2 as a long. A hit in either one replaces
                    // the whole row's result.
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        // A sum outside the long range, or a NaN sum, gives an unspecified long in
                        // an unchecked context and throws OverflowException in a checked one.
                        res[i] = (long)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (long)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum is truncated toward zero into int. For example, 10.99 + 5 = 15.99 becomes
        /// 15. Sums outside the int range give an unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                long v2 = is2 ? _columns[1].NullValue.longValue : (long)0;
                int vr = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum is truncated toward zero into short, so 100.9 + 200 = 300.9 becomes 300.
        /// The representable range is -32768..32767.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                long v2 = is2 ? _columns[1].NullValue.longValue : (long)0;
                short vr = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum is truncated toward zero into sbyte: 1.5 + -3 = -1.5 becomes -1. Results
        /// must lie within -128..127 to be well defined in an unchecked context.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                long v2 = is2 ? _columns[1].NullValue.longValue : (long)0;
                sbyte vr = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum is truncated toward zero into byte: 0.9 + 254 = 254.9 becomes 254. Sums
        /// that are negative or above 255 give an unspecified byte in an unchecked context.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                long v2 = is2 ? _columns[1].NullValue.longValue : (long)0;
                byte vr = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The truncated double sum is stored as a UTF-16 code unit: 0.5 + 65 = 65.5 becomes 65,
        /// which is 'A'.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                long v2 = is2 ? _columns[1].NullValue.longValue : (long)0;
                char vr = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The sum is kept as a double with no truncation, so 2.75 + 3 = 5.75. The only loss is the
        /// conversion of very large longs to double.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                long v2 = is2 ? _columns[1].NullValue.longValue : (long)0;
                double vr = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum is rounded to the nearest float. Sums beyond the float range become
        /// infinity rather than throwing, which is the C# rule for double-to-float conversion.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                long v2 = is2 ? _columns[1].NullValue.longValue : (long)0;
                float vr = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum is converted to decimal. On .NET this keeps at most 15 significant
        /// digits, so 0.1 + 1 gives 1.1m. NaN, infinite or out-of-range sums throw
        /// OverflowException.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                long v2 = is2 ? _columns[1].NullValue.longValue : (long)0;
                decimal vr = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Every int is exactly representable as a double, so only col1's fraction affects the
        /// truncation: -0.5 + 1 = 0.5 becomes 0, and 7.25 + -10 = -2.75 becomes -2.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                // The int marker is compared with col2 as an int. The col1 marker comparison is
                // exact double equality.
                int v2 = is2 ? _columns[1].NullValue.intValue : (int)0;
                long vr = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (long)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum is truncated toward zero into int. For example, 2147483646 + 1.5 gives
        /// 2147483647.5, which becomes 2147483647 and still fits. Sums beyond the int range give an
        /// unspecified int in an unchecked context.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                int v2 = is2 ? _columns[1].NullValue.intValue : (int)0;
                int vr = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum is truncated into short: 32766.7 + 1 = 32767.7 becomes 32767, which is
        /// the largest short.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                int v2 = is2 ? _columns[1].NullValue.intValue : (int)0;
                short vr = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum is truncated into sbyte: -0.9 + -128 = -128.9 becomes -128, which is
        /// still within -128..127.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                int v2 = is2 ? _columns[1].NullValue.intValue : (int)0;
                sbyte vr = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum is truncated into byte: 254.6 + 1 = 255.6 becomes 255, which is the top
        /// of the byte range.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                int v2 = is2 ? _columns[1].NullValue.intValue : (int)0;
                byte vr = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The truncated double sum becomes a code unit: 0.25 + 97 = 97.25 becomes 97, which is
        /// 'a'.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                int v2 = is2 ? _columns[1].NullValue.intValue : (int)0;
                char vr = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The int converts to double exactly, so the result is a plain double sum with no
        /// truncation: 1.5 + 2 = 3.5.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                int v2 = is2 ? _columns[1].NullValue.intValue : (int)0;
                double vr = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum is rounded to the nearest float, so 0.1 + 1 yields the float closest to
        /// 1.1. Sums beyond the float range become infinity.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                int v2 = is2 ? _columns[1].NullValue.intValue : (int)0;
                float vr = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum becomes a decimal with at most 15 significant digits on .NET, so 2.5 + 3
        /// gives 5.5m. NaN, infinite or out-of-range sums throw OverflowException.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                int v2 = is2 ? _columns[1].NullValue.intValue : (int)0;
                decimal vr = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The short widens exactly to double, so the double sum of at most about 1.8e308 plus a
        /// short is truncated toward zero into long. For example, 3.9 + -5 = -1.1 becomes -1.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                // The short marker is compared as a short against col2 before the addition.
                short v2 = is2 ? _columns[1].NullValue.shortValue : (short)0;
                long vr = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (long)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum is truncated toward zero into int. For example, 40000.8 + 32767 = 72767.8
        /// becomes 72767.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                short v2 = is2 ? _columns[1].NullValue.shortValue : (short)0;
                int vr = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum is truncated into short. For example, 0.5 + 32767 = 32767.5 becomes
        /// 32767, but 1.0 + 32767 = 32768 is out of range and gives an unspecified short in an
        /// unchecked context.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                short v2 = is2 ? _columns[1].NullValue.shortValue : (short)0;
                short vr = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum is truncated into sbyte: 27.9 + 100 = 127.9 becomes 127, which is the
        /// largest sbyte.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                short v2 = is2 ? _columns[1].NullValue.shortValue : (short)0;
                sbyte vr = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum is truncated into byte: 5.5 + 250 = 255.5 becomes 255. Negative sums are
        /// outside the byte range.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                short v2 = is2 ? _columns[1].NullValue.shortValue : (short)0;
                byte vr = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The truncated double sum is stored as a code unit: 0.9 + 48 = 48.9 becomes 48, which is
        /// '0'.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                short v2 = is2 ? _columns[1].NullValue.shortValue : (short)0;
                char vr = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The short widens exactly, so the result is the double sum without truncation: 2.25 + -3
        /// = -0.75.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                short v2 = is2 ? _columns[1].NullValue.shortValue : (short)0;
                double vr = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum is rounded to the nearest float. Very large col1 values push the sum to
        /// infinity.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                short v2 = is2 ? _columns[1].NullValue.shortValue : (short)0;
                float vr = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum becomes a decimal with at most 15 significant digits on .NET, so 0.75 + 2
        /// gives 2.75m. NaN, infinite or out-of-range sums throw OverflowException.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool is1 = _columns[0].AllowNull;
                bool is2 = _columns[1].AllowNull;
                double v1 = is1 ? _columns[0].NullValue.doubleValue : (double)0;
                short v2 = is2 ? _columns[1].NullValue.shortValue : (short)0;
                decimal vr = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                    if ((is1 && v1 == col1[i]) || (is2 && v2 == col2[i]))
                    {
                        res[i] = vr;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }
    }
}
