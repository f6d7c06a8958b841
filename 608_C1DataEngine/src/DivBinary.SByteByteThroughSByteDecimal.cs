namespace C1.DataEngine
{
    /// <summary>
    /// Element-wise division with an sbyte dividend. Each overload pairs one divisor type with one
    /// result type. Each has a null-aware loop and a plain loop that produce the same quotient for
    /// non-null rows.
    /// </summary>
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal partial class DivBinary:BinaryOperation
    {
        /// <summary>
        /// Divides col1[i] by col2[i] for the first count rows into res. Integer division applies,
        /// so fractions are dropped before the quotient is stored as double.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, double[] res, int count)
        {
            // When nulls are not allowed, the second loop skips the marker tests entirely. Values
            // that equal a null marker are then divided as ordinary data.
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                // The 0 is only a filler for a column without nulls. The AllowNull flag is tested
                // first in the row check, so a genuine 0 in that column is never mistaken for
                // null.
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                // As with column 1, this filler is never compared when column 2 disallows nulls,
                // because the flag short-circuits the test.
                byte  nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                // The result's null marker is read once here rather than on every row.
                double ressv  = _resultColumn.NullValue.doubleValue;
                // Cancellation is checked before every row. Entries of res from the stopping index
                // onward keep whatever they held before. A count of zero or less writes nothing,
                // and all three arrays must hold at least count elements.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Column 2's null test runs before the division, so a row whose divisor equals
                    // that column's null marker is never divided. If that marker is 0, zero
                    // divisors are stored as the result's null marker instead of throwing
                    // DivideByZeroException.
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }
        }
        /// <summary>
        /// Same integer division as the double overload: the int quotient converts exactly to
        /// float, so 7 / 2 stores 3.0f.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                byte  nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                float ressv  = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }
        }
        /// <summary>
        /// The int quotient converts exactly to decimal; 7 / 2 stores 3m, not 3.5m.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                byte  nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                decimal ressv  = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }
        }
        /// <summary>
        /// char is promoted to int (0..65535), so this is integer division truncating toward zero.
        /// The int quotient widens to long without loss.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                char  nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
                long ressv  = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A row counts as null when either input matches its own column's marker. The
                    // check precedes the division, so a null row never throws.
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }
        }
        /// <summary>
        /// The int quotient is stored without conversion. A zero char divisor throws
        /// DivideByZeroException unless it matches column 2's null marker.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                char  nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
                int ressv  = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }
        }
        internal override void Op(sbyte[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                char  nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
                short ressv  = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] / col2[i]);
                }
            }
        }
        internal override void Op(sbyte[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                char  nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
                sbyte ressv  = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
        }
        internal override void Op(sbyte[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                char  nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
                byte ressv  = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] / col2[i]);
                }
            }
        }
        internal override void Op(sbyte[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                char  nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
                char ressv  = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Integer division even though the result is double: -7 / 2 stores -3.0.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                char  nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
                double ressv  = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }
        }
        internal override void Op(sbyte[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                char  nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
                float ressv  = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }
        }
        /// <summary>
        /// The decimal result receives an already truncated int quotient, so 9 / 4 stores 2m.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                char  nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
                decimal ressv  = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }
        }
        /// <summary>
        /// The sbyte is converted to double and divided in floating point. A zero divisor gives
        /// infinity or NaN here rather than an exception.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                // A comparison with == never matches NaN. If column 2's null marker is NaN, no row
                // is ever detected as null through it.
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double)0;
                long ressv  = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (long)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] / col2[i]);
                }
            }
        }
        internal override void Op(sbyte[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double)0;
                int ressv  = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (int)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The null-aware and plain loops must stay identical apart from the marker test. Otherwise
        /// the same non-null data would convert differently depending on _allowNull.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double)0;
                short ressv  = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] / col2[i]);
                }
            }
        }
        internal override void Op(sbyte[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double)0;
                sbyte ressv  = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
        }
        internal override void Op(sbyte[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double)0;
                byte ressv  = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Negative or fractional quotients do not map onto byte: -7 / 2.0 = -3.5
                    // truncates to -3. This is outside byte's range, so in an unchecked context
                    // the stored value is unspecified.
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The quotient is truncated toward zero and then narrowed to char. Negative or NaN
        /// quotients in an unchecked context give an unspecified code unit.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double)0;
                char ressv  = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// No narrowing happens here: the quotient is stored exactly as computed. A zero divisor
        /// stores positive or negative infinity, or NaN when the dividend is also 0.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double)0;
                double ressv  = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }
        }
        /// <summary>
        /// Narrowing to float rounds the double quotient to about seven significant digits.
        /// Quotients beyond float's range become infinity.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double)0;
                float ressv  = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (float)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] / col2[i]);
                }
            }
        }
        internal override void Op(sbyte[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double)0;
                decimal ressv  = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The explicit double-to-decimal conversion throws OverflowException for NaN,
                    // infinity or a magnitude beyond decimal's range. A zero divisor therefore
                    // throws here (5 / 0.0 is infinity) instead of storing a value, unlike the
                    // floating-point result overloads.
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Division is carried out in float. The sbyte converts to float exactly, so only the
        /// quotient is rounded.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                // As with double, a NaN null marker for a float column never compares equal. Such
                // rows are divided instead of being marked null.
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : (float)0;
                long ressv  = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (long)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The float quotient is truncated toward zero: 7 / 2f = 3.5 stores 3. Infinity or NaN from
        /// a zero divisor converts to an unspecified int in an unchecked context.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : (float)0;
                int ressv  = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (int)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] / col2[i]);
                }
            }
        }
        internal override void Op(sbyte[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : (float)0;
                short ressv  = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Quotients beyond -128..127 appear when the divisor's magnitude is below 1, e.g. 100 /
        /// 0.5f = 200. These do not fit sbyte, and the unchecked result is unspecified.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : (float)0;
                sbyte ressv  = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
        }
        internal override void Op(sbyte[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : (float)0;
                byte ressv  = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] / col2[i]);
                }
            }
        }
        internal override void Op(sbyte[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : (float)0;
                char ressv  = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] / col2[i]);
                }
            }
        }
        internal override void Op(sbyte[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : (float)0;
                double ressv  = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The division has type float and is only widened when stored. The double slot
                    // does not add precision that the float quotient lacked.
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }
        }
        /// <summary>
        /// A zero divisor stores infinity or NaN rather than throwing.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : (float)0;
                float ressv  = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (float)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] / col2[i]);
                }
            }
        }
        internal override void Op(sbyte[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : (float)0;
                decimal ressv  = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Converting float to decimal throws OverflowException on NaN or infinity,
                    // which a zero divisor produces. It also keeps at most seven significant
                    // digits, so 1 / 3f stores 0.3333333.
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The sbyte dividend meets a decimal divisor. The null test on col2 uses decimal equality
        /// before any conversion.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                // The null test compares the full decimal value, not the converted divisor. A
                // marker of 1.5 matches only 1.5, never 1.2.
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : (decimal)0;
                long ressv  = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (long)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Null rows are written with the int result marker and skip the division entirely.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : (decimal)0;
                int ressv  = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (int)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] / col2[i]);
                }
            }
        }
        internal override void Op(sbyte[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : (decimal)0;
                short ressv  = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Rows matching either input marker are written with the sbyte result marker, which is
        /// read once before the loop.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1  = _columns[0].AllowNull;
                bool allowNull2  = _columns[1].AllowNull;
                sbyte  nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : (decimal)0;
                sbyte ressv  = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = ressv;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
        }
}//end of class
}//end of namespace
