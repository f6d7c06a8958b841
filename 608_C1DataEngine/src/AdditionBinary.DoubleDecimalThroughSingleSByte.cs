namespace C1.DataEngine
{
    /// <summary>
    /// Adds two columns element by element. Each Op overload serves one pairing of element types
    /// and writes res[i] from col1[i] and col2[i] for rows 0 to count-1. count must not exceed the
    /// length of any of the three arrays, or indexing throws IndexOutOfRangeException. A count of
    /// zero or less writes nothing.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    partial class AdditionBinary : BinaryOperation
    {
        /// <summary>
        /// The decimal is converted to double before the add, so it keeps only about 15 to 17
        /// significant digits. The double sum is then narrowed to sbyte, truncating toward zero:
        /// 2.7 + 1.5m = 4.2 gives 4, and -2.7 + 0m gives -2.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, sbyte[] res, int count)
        {
            // When this flag is off, the else branch computes every row, and marker values are
            // added like ordinary numbers. It only decides whether marker rows are recognised.
            if (_allowNull)
            {
                // Each column's AllowNull is read once, so the per-row test can skip a column that
                // never holds nulls.
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                // The 0 placeholder is never compared. The a1Null and a2Null tests short-circuit
                // first, so a genuine zero in a column without nulls is not taken for null.
                var a1NullValue = a1Null ? _columns[0].NullValue.doubleValue : 0d;
                var a2NullValue = a2Null ? _columns[1].NullValue.decimalValue : 0m;
                // The result marker is read from the field that matches the result element type,
                // here sbyte.
                var resNullValue = _resultColumn.NullValue.sbyteValue;

                // _cancelled is tested before every row, so a cancel takes effect at the next row.
                // Rows from that point on keep whatever res held before the call.
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    // A row becomes null if either input holds its own column's marker, and no sum
                    // is computed for it. The comparison is exact equality. A NaN marker never
                    // matches, because NaN compares unequal to everything, itself included.
                    if ((a1Null && a1NullValue == col1[i]) || (a2Null && a2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)(col1[i] + (double)col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    // In the default unchecked context, a sum outside -128..127, or a NaN,
                    // converts to an unspecified sbyte value, and no exception is raised.
                    res[i] = (sbyte)(col1[i] + (double)col2[i]);
                }
            }
        }

        /// <summary>
        /// Same steps as the sbyte overload, but the range is 0..255. A sum of -0.5 truncates to 0
        /// and is in range, while -1.5 truncates to -1 and is not.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.doubleValue : 0d;
                var a2NullValue = a2Null ? _columns[1].NullValue.decimalValue : 0m;
                var resNullValue = _resultColumn.NullValue.byteValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1Null && a1NullValue == col1[i]) || (a2Null && a2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)(col1[i] + (double)col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    // Sums outside 0..255 give an unspecified byte in an unchecked context.
                    res[i] = (byte)(col1[i] + (double)col2[i]);
                }
            }
        }

        /// <summary>
        /// The sum is truncated to a UTF-16 code unit in 0..65535. For example, 65.9 + 0m stores
        /// 'A' (65).
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.doubleValue : 0d;
                var a2NullValue = a2Null ? _columns[1].NullValue.decimalValue : 0m;
                var resNullValue = _resultColumn.NullValue.charValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1Null && a1NullValue == col1[i]) || (a2Null && a2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (char)(col1[i] + (double)col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] + (double)col2[i]);
                }
            }
        }

        /// <summary>
        /// The only rounding here is the decimal-to-double conversion of col2. The double add
        /// itself can reach infinity only when col1 is already near the double limit.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.doubleValue : 0d;
                var a2NullValue = a2Null ? _columns[1].NullValue.decimalValue : 0m;
                var resNullValue = _resultColumn.NullValue.doubleValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1Null && a1NullValue == col1[i]) || (a2Null && a2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (double)(col1[i] + (double)col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)(col1[i] + (double)col2[i]);
                }
            }
        }

        /// <summary>
        /// The sum is formed in double and rounded to float once, not operand by operand. A sum
        /// beyond about 3.4e38 becomes infinity.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.doubleValue : 0d;
                var a2NullValue = a2Null ? _columns[1].NullValue.decimalValue : 0m;
                var resNullValue = _resultColumn.NullValue.floatValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1Null && a1NullValue == col1[i]) || (a2Null && a2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (float)(col1[i] + (double)col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] + (double)col2[i]);
                }
            }
        }

        /// <summary>
        /// The sum is formed in double and then converted to decimal, which keeps at most 15
        /// significant digits. So 0.1 + 0.2m, which is 0.30000000000000004 in double, is stored as
        /// 0.3.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.doubleValue : 0d;
                var a2NullValue = a2Null ? _columns[1].NullValue.decimalValue : 0m;
                var resNullValue = _resultColumn.NullValue.decimalValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    // Converting a NaN, an infinity, or a sum beyond about 7.9e28 to decimal
                    // throws OverflowException. That ends the loop and leaves the rows after it
                    // unwritten.
                    if ((a1Null && a1NullValue == col1[i]) || (a2Null && a2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)(col1[i] + (double)col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    // The same decimal conversion applies here, including the OverflowException
                    // for NaN, infinity or out-of-range sums.
                    res[i] = (decimal)(col1[i] + (double)col2[i]);
                }
            }
        }

        /// <summary>
        /// C# converts the long to float and adds in float, which has a 24-bit significand. Longs
        /// above 16,777,216 in magnitude are therefore rounded before the add: 16,777,217L + 0f
        /// gives 16,777,216. The cast to long truncates toward zero.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                // The long marker is compared with col2[i] exactly, with no float rounding.
                var a2NullValue = a2Null ? _columns[1].NullValue.longValue : 0;
                var resNullValue = _resultColumn.NullValue.longValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    // && binds tighter than ||, so this test has the same meaning as the
                    // parenthesised form in the double overloads.
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                // A float sum outside the long range, or a NaN, gives an unspecified long in an
                // unchecked context.
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Same float add as the long overload. A sum such as 3e9 lies outside the int range and
        /// gives an unspecified int rather than an exception.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.longValue : 0;
                var resNullValue = _resultColumn.NullValue.intValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The float sum is truncated to short. Sums outside -32768..32767 give an unspecified
        /// value.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.longValue : 0;
                var resNullValue = _resultColumn.NullValue.shortValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The float sum is truncated to sbyte. Sums outside -128..127 give an unspecified value.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.longValue : 0;
                var resNullValue = _resultColumn.NullValue.sbyteValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The float sum is truncated to byte. Sums outside 0..255 give an unspecified value.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.longValue : 0;
                var resNullValue = _resultColumn.NullValue.byteValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The float sum is truncated to a char code unit. Sums outside 0..65535 give an
        /// unspecified value.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.longValue : 0;
                var resNullValue = _resultColumn.NullValue.charValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The add still happens in float and is only then widened, so the stored double keeps
        /// float precision. For example, 0.1f + 0L stores 0.10000000149011612.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.longValue : 0;
                var resNullValue = _resultColumn.NullValue.doubleValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// The sum is already float, so the cast changes nothing. Large longs are still rounded
        /// when they are converted for the add.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.longValue : 0;
                var resNullValue = _resultColumn.NullValue.floatValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Float-to-decimal conversion keeps at most 7 significant digits, so 0.1f + 0L stores
        /// 0.1m. A NaN, an infinity, or a sum beyond the decimal range throws OverflowException and
        /// ends the loop.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.longValue : 0;
                var resNullValue = _resultColumn.NullValue.decimalValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The int is converted to float for the add, so ints above 16,777,216 in magnitude are
        /// rounded: 16,777,217 + 0f stores 16,777,216.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                // The int marker is compared with col2[i] exactly, before any float conversion.
                var a2NullValue = a2Null ? _columns[1].NullValue.intValue : 0;
                var resNullValue = _resultColumn.NullValue.longValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Same float add. A sum outside the int range, or a NaN, gives an unspecified int.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.intValue : 0;
                var resNullValue = _resultColumn.NullValue.intValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }

        internal override void Op(float[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.intValue : 0;
                var resNullValue = _resultColumn.NullValue.shortValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }

        internal override void Op(float[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.intValue : 0;
                var resNullValue = _resultColumn.NullValue.sbyteValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }

        internal override void Op(float[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.intValue : 0;
                var resNullValue = _resultColumn.NullValue.byteValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }

        internal override void Op(float[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.intValue : 0;
                var resNullValue = _resultColumn.NullValue.charValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The sum is formed in float and then widened, so the stored double carries float
        /// rounding.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.intValue : 0;
                var resNullValue = _resultColumn.NullValue.doubleValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        internal override void Op(float[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.intValue : 0;
                var resNullValue = _resultColumn.NullValue.floatValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The float sum is converted to decimal with at most 7 significant digits. NaN, infinity
        /// or an out-of-range sum throws OverflowException.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.intValue : 0;
                var resNullValue = _resultColumn.NullValue.decimalValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Every short converts to float exactly, so only the float operand's own precision limits
        /// the sum. The cast to long truncates toward zero.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.shortValue : 0;
                var resNullValue = _resultColumn.NullValue.longValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] + col2[i]);
            }
        }

        internal override void Op(float[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.shortValue : 0;
                var resNullValue = _resultColumn.NullValue.intValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Sums outside -32768..32767 give an unspecified short in an unchecked context.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.shortValue : 0;
                var resNullValue = _resultColumn.NullValue.shortValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }

        internal override void Op(float[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.shortValue : 0;
                var resNullValue = _resultColumn.NullValue.sbyteValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }

        internal override void Op(float[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.shortValue : 0;
                var resNullValue = _resultColumn.NullValue.byteValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }

        internal override void Op(float[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.shortValue : 0;
                var resNullValue = _resultColumn.NullValue.charValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The sum is formed in float and then widened to double.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.shortValue : 0;
                var resNullValue = _resultColumn.NullValue.doubleValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        internal override void Op(float[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.shortValue : 0;
                var resNullValue = _resultColumn.NullValue.floatValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The float sum is converted to decimal with at most 7 significant digits. NaN or infinity
        /// throws OverflowException.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.shortValue : 0;
                var resNullValue = _resultColumn.NullValue.decimalValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Every sbyte converts to float exactly, so only the float operand's own precision limits
        /// the sum.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.sbyteValue : 0;
                var resNullValue = _resultColumn.NullValue.longValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] + col2[i]);
            }
        }

        internal override void Op(float[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.sbyteValue : 0;
                var resNullValue = _resultColumn.NullValue.intValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }

        internal override void Op(float[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.sbyteValue : 0;
                var resNullValue = _resultColumn.NullValue.shortValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Sums outside -128..127 give an unspecified sbyte in an unchecked context.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.sbyteValue : 0;
                var resNullValue = _resultColumn.NullValue.sbyteValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }

        internal override void Op(float[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.sbyteValue : 0;
                var resNullValue = _resultColumn.NullValue.byteValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }

        internal override void Op(float[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.sbyteValue : 0;
                var resNullValue = _resultColumn.NullValue.charValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] + col2[i]);
            }
        }

        internal override void Op(float[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.sbyteValue : 0;
                var resNullValue = _resultColumn.NullValue.doubleValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        internal override void Op(float[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.sbyteValue : 0;
                var resNullValue = _resultColumn.NullValue.floatValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] + col2[i]);
            }
        }

#if REPEATED_MEMBER
        internal override void Op(float[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.sbyteValue : 0;
                var resNullValue = _resultColumn.NullValue.decimalValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }
#endif

        /// <summary>
        /// Every byte converts to float exactly. The sum is truncated toward zero, so 2.9f + 1
        /// stores 3.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var a1Null = _columns[0].AllowNull;
                var a2Null = _columns[1].AllowNull;
                var a1NullValue = a1Null ? _columns[0].NullValue.floatValue : 0f;
                var a2NullValue = a2Null ? _columns[1].NullValue.byteValue : 0;
                var resNullValue = _resultColumn.NullValue.longValue;

                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (a1Null && a1NullValue == col1[i] || a2Null && a2NullValue == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] + col2[i]);
            }
        }
#endif
    }
}
