#region


#endregion

namespace C1.DataEngine
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class ModBinary : BinaryOperation
    {
        #region Overload helper methods

        /// <summary>
        /// Both inputs are float, so the remainder follows float rules before the result is
        /// converted to decimal.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, float[] col2, decimal[] res, int count)
        {
            // With _allowNull false, no marker is tested, so a row holding a marker value is
            // computed like any other row.
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                // Markers are read once per call; the loop never re-reads them. For a column that
                // disallows nulls, default fills the slot only so the variable is assigned.
                var null0 = allowNull0 ? _columns[0].NullValue.floatValue : default;
                var null1 = allowNull1 ? _columns[1].NullValue.floatValue : default;
                // Null rows receive this marker unchanged, and no arithmetic is done for them.
                var nullValue = _resultColumn.NullValue.decimalValue;

                // _cancelled is tested before every row. Once it is set, the loop ends and the
                // rest of res keeps whatever it held before the call. A count of zero or less
                // writes nothing. Each array needs at least count elements, or
                // IndexOutOfRangeException is thrown.
                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    // && binds tighter than ||, so a row becomes null when either enabled side
                    // matches its marker. When a column disallows nulls, its filler marker is
                    // never compared, so a genuine zero is never taken for null. Null rows skip
                    // the arithmetic, so a zero divisor on such a row does not throw.
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (decimal)(col1[x] % col2[x]);
                }
            }
            else
            {
                // This is the same formula with no marker tests.
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (decimal)(col1[x] % col2[x]);
            }
        }
#endif

        /// <summary>
        /// Each float and decimal overload narrows col2 to float and computes the remainder in
        /// float, then converts it to the result type.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.floatValue : default;
                var null1 = allowNull1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                var nullValue = _resultColumn.NullValue.longValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    // Float equality is exact, and NaN compares unequal to itself, so a NaN marker
                    // in col1 never matches any row.
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (long)(col1[x] % (float)col2[x]);
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (long)(col1[x] % (float)col2[x]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(float[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.floatValue : default;
                var null1 = allowNull1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                var nullValue = _resultColumn.NullValue.intValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (int)(col1[x] % (float)col2[x]);
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (int)(col1[x] % (float)col2[x]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(float[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.floatValue : default;
                var null1 = allowNull1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                var nullValue = _resultColumn.NullValue.shortValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (short)(col1[x] % (float)col2[x]);
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (short)(col1[x] % (float)col2[x]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(float[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.floatValue : default;
                var null1 = allowNull1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                var nullValue = _resultColumn.NullValue.sbyteValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (sbyte)(col1[x] % (float)col2[x]);
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (sbyte)(col1[x] % (float)col2[x]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(float[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.floatValue : default;
                var null1 = allowNull1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                var nullValue = _resultColumn.NullValue.byteValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (byte)(col1[x] % (float)col2[x]);
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (byte)(col1[x] % (float)col2[x]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(float[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.floatValue : default;
                var null1 = allowNull1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                var nullValue = _resultColumn.NullValue.charValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (char)(ushort)(col1[x] % (float)col2[x]);
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (char)(ushort)(col1[x] % (float)col2[x]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(float[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.floatValue : default;
                var null1 = allowNull1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                var nullValue = _resultColumn.NullValue.doubleValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = col1[x] % (float)col2[x];
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = col1[x] % (float)col2[x];
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(float[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.floatValue : default;
                var null1 = allowNull1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                var nullValue = _resultColumn.NullValue.floatValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (float)(col1[x] % (float)col2[x]);
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (float)(col1[x] % (float)col2[x]);
            }
        }
#endif

        internal override void Op(float[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.floatValue : default;
                var null1 = allowNull1 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                var nullValue = _resultColumn.NullValue.decimalValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (decimal)(col1[x] % (float)col2[x]);
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (decimal)(col1[x] % (float)col2[x]);
            }
        }

        /// <summary>
        /// The decimal and long overloads but the decimal-result one convert col1 to long and compute
        /// the remainder in long.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.longValue : default;
                var nullValue = _resultColumn.NullValue.longValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    // Decimal equality ignores scale, so a marker of 1.0m also matches a value
                    // stored as 1.00m.
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (long)col1[x] % col2[x];
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (long)col1[x] % col2[x];
            }
        }

        internal override void Op(decimal[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.longValue : default;
                var nullValue = _resultColumn.NullValue.intValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (int)((long)col1[x] % col2[x]);
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (int)((long)col1[x] % col2[x]);
            }
        }

        internal override void Op(decimal[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.longValue : default;
                var nullValue = _resultColumn.NullValue.shortValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (short)((long)col1[x] % col2[x]);
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (short)((long)col1[x] % col2[x]);
            }
        }

        internal override void Op(decimal[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.longValue : default;
                var nullValue = _resultColumn.NullValue.sbyteValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (sbyte)((long)col1[x] % col2[x]);
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (sbyte)((long)col1[x] % col2[x]);
            }
        }

        internal override void Op(decimal[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.longValue : default;
                var nullValue = _resultColumn.NullValue.byteValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (byte)((long)col1[x] % col2[x]);
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (byte)((long)col1[x] % col2[x]);
            }
        }

        internal override void Op(decimal[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.longValue : default;
                var nullValue = _resultColumn.NullValue.charValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (char)((long)col1[x] % col2[x]);
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (char)((long)col1[x] % col2[x]);
            }
        }

        internal override void Op(decimal[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.longValue : default;
                var nullValue = _resultColumn.NullValue.doubleValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (long)col1[x] % col2[x];
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (long)col1[x] % col2[x];
            }
        }

        internal override void Op(decimal[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.longValue : default;
                var nullValue = _resultColumn.NullValue.floatValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (long)col1[x] % col2[x];
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (long)col1[x] % col2[x];
            }
        }

        internal override void Op(decimal[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.longValue : default;
                var nullValue = _resultColumn.NullValue.decimalValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = col1[x] % col2[x];
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = col1[x] % col2[x];
            }
        }

        /// <summary>
        /// The decimal and int overloads but the decimal-result one convert col1 to int and compute the
        /// remainder in int.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.intValue : default;
                var nullValue = _resultColumn.NullValue.longValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (int)col1[x] % col2[x];
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (int)col1[x] % col2[x];
            }
        }

        internal override void Op(decimal[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.intValue : default;
                var nullValue = _resultColumn.NullValue.intValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (int)col1[x] % col2[x];
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (int)col1[x] % col2[x];
            }
        }

        internal override void Op(decimal[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.intValue : default;
                var nullValue = _resultColumn.NullValue.shortValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (short)((int)col1[x] % col2[x]);
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (short)((int)col1[x] % col2[x]);
            }
        }

        internal override void Op(decimal[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.intValue : default;
                var nullValue = _resultColumn.NullValue.sbyteValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (sbyte)((int)col1[x] % col2[x]);
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (sbyte)((int)col1[x] % col2[x]);
            }
        }

        internal override void Op(decimal[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.intValue : default;
                var nullValue = _resultColumn.NullValue.byteValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (byte)((int)col1[x] % col2[x]);
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (byte)((int)col1[x] % col2[x]);
            }
        }

        internal override void Op(decimal[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.intValue : default;
                var nullValue = _resultColumn.NullValue.charValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (char)((int)col1[x] % col2[x]);
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (char)((int)col1[x] % col2[x]);
            }
        }

        internal override void Op(decimal[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.intValue : default;
                var nullValue = _resultColumn.NullValue.doubleValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (int)col1[x] % col2[x];
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (int)col1[x] % col2[x];
            }
        }

        internal override void Op(decimal[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.intValue : default;
                var nullValue = _resultColumn.NullValue.floatValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (int)col1[x] % col2[x];
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (int)col1[x] % col2[x];
            }
        }

        internal override void Op(decimal[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.intValue : default;
                var nullValue = _resultColumn.NullValue.decimalValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = col1[x] % col2[x];
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = col1[x] % col2[x];
            }
        }

        /// <summary>
        /// Each decimal and short overload converts col1 to short, then computes an int remainder.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.shortValue : default;
                var nullValue = _resultColumn.NullValue.longValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (short)col1[x] % col2[x];
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (short)col1[x] % col2[x];
            }
        }

        internal override void Op(decimal[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.shortValue : default;
                var nullValue = _resultColumn.NullValue.intValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (short)col1[x] % col2[x];
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (short)col1[x] % col2[x];
            }
        }

        internal override void Op(decimal[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.shortValue : default;
                var nullValue = _resultColumn.NullValue.shortValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (short)((short)col1[x] % col2[x]);
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (short)((short)col1[x] % col2[x]);
            }
        }

        internal override void Op(decimal[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.shortValue : default;
                var nullValue = _resultColumn.NullValue.sbyteValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (sbyte)((short)col1[x] % col2[x]);
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (sbyte)((short)col1[x] % col2[x]);
            }
        }

        internal override void Op(decimal[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.shortValue : default;
                var nullValue = _resultColumn.NullValue.byteValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (byte)((short)col1[x] % col2[x]);
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (byte)((short)col1[x] % col2[x]);
            }
        }

        internal override void Op(decimal[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.shortValue : default;
                var nullValue = _resultColumn.NullValue.charValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (char)((short)col1[x] % col2[x]);
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (char)((short)col1[x] % col2[x]);
            }
        }

        internal override void Op(decimal[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull0 = _columns[0].AllowNull;
                var allowNull1 = _columns[1].AllowNull;
                var null0 = allowNull0 ? _columns[0].NullValue.decimalValue : decimal.Zero;
                var null1 = allowNull1 ? _columns[1].NullValue.shortValue : default;
                var nullValue = _resultColumn.NullValue.doubleValue;

                for (var x = 0;  x < count && !_cancelled; x++)
                {
                    if (allowNull0 && null0 == col1[x] || allowNull1 && null1 == col2[x])
                        res[x] = nullValue;
                    else
                        res[x] = (short)col1[x] % col2[x];
                }
            }
            else
            {
                for (var x = 0;  x < count && !_cancelled; x++)
                    res[x] = (short)col1[x] % col2[x];
            }
        }

        #endregion Overload helper methods
    }
}
