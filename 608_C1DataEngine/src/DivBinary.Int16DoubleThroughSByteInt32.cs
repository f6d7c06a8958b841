using System.Reflection;

namespace C1.DataEngine
{
    /// <summary>
    /// Element-wise division for each pairing of input and result types. Every Op overload follows
    /// one contract: for rows 0 to count-1 it writes col1[i] divided by col2[i] into res[i]. Where
    /// null handling is on, it writes the result column's null marker instead. All three arrays
    /// must hold at least count elements. A count of zero or less writes nothing.
    /// </summary>
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class DivBinary : BinaryOperation
    {
        /// <summary>
        /// Dividing a short by a double happens in double precision. The quotient is then cut
        /// toward zero on conversion to short: 7 and 2.0 give 3.5 and store 3, while -7 and 2.0
        /// give -3.5 and store -3. A divisor of 0.0 does not throw. It yields infinity or NaN
        /// before the conversion.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, short[] res, int count) // short/double
        {
            // Null checks run only when this operation allows nulls. In the other branch every
            // input value, null markers included, is divided as an ordinary number.
            if (_allowNull)
            {
                // Each input column decides for itself whether it has a null marker. The checks
                // below can therefore test one side, both sides or neither.
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                // The 0 placeholder never acts as a marker, because every comparison below is
                // guarded by the matching nullAllowed flag. Without that guard, a real zero in a
                // column that cannot hold nulls would be turned into a null result.
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                // Floating equality applies here. A NaN marker never compares equal to anything,
                // NaN included. Rows that hold it therefore fall through to the division.
                double value2 = nullAllowed2 ? (double)_columns[1].NullValue.doubleValue : (double)0;
                // The markers are read once before the loop, so the loop body only compares local
                // values.
                short resNull = (short)_resultColumn.NullValue.shortValue;
                // Cancellation is tested before each row, not only at the start. Once _cancelled
                // is set, the remaining rows of res keep whatever they held before the call.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A row is null if either input matches its marker. The test comes first, so a
                    // flagged row is never divided. This also keeps a zero divisor that is also
                    // the marker away from the division.
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (short)(col1[i] / (double)(col2[i]));
                }
            }
            else
            {
                // This path skips the marker test entirely and must produce the same quotients as
                // the non-null branch above.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] / (double)(col2[i]));
            }
        }

        /// <summary>
        /// The quotient is computed in double and then narrowed to sbyte. Only -128 to 127 fits. In
        /// the default unchecked context, the conversion from double gives no defined value outside
        /// that range. Under checked arithmetic it throws OverflowException instead.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, sbyte[] res, int count) // short/double
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                double value2 = nullAllowed2 ? (double)_columns[1].NullValue.doubleValue : (double)0;
                sbyte resNull = (sbyte)_resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (sbyte)(col1[i] / (double)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] / (double)(col2[i]));
            }
        }

        /// <summary>
        /// The same double quotient is narrowed to byte, which holds only 0 to 255. Negative
        /// quotients and quotients above 255 do not fit. Small negative values such as -0.5 still
        /// truncate to 0.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, byte[] res, int count)  // short/double
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                double value2 = nullAllowed2 ? (double)_columns[1].NullValue.doubleValue : (double)0;
                byte resNull = (byte)_resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (byte)(col1[i] / (double)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] / (double)(col2[i]));
            }
        }

        /// <summary>
        /// The double quotient is truncated toward zero and stored as a UTF-16 code unit, which
        /// holds 0 to 65535.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, char[] res, int count)  // short/double
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                double value2 = nullAllowed2 ? (double)_columns[1].NullValue.doubleValue : (double)0;
                char resNull = (char)_resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (char)(col1[i] / (double)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] / (double)(col2[i]));
            }
        }

        /// <summary>
        /// The result keeps the full double quotient with no truncation: 1 and 3.0 give
        /// 0.3333333333333333.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, double[] res, int count) // short/double
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                double value2 = nullAllowed2 ? (double)_columns[1].NullValue.doubleValue : (double)0;
                double resNull = (double)_resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (double)(col1[i] / (double)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] / (double)(col2[i]));
            }
        }

        internal override void Op(short[] col1, double[] col2, float[] res, int count) // short/double
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                double value2 = nullAllowed2 ? (double)_columns[1].NullValue.doubleValue : (double)0;
                float resNull = (float)_resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (float)(col1[i] / (double)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] / (double)(col2[i]));
            }
        }

        /// <summary>
        /// Converting the double quotient to decimal throws OverflowException for infinity, NaN or
        /// a magnitude beyond decimal's range. So a 0.0 divisor throws here unless the row was
        /// flagged null first. The conversion also rounds to about 15 significant digits.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, decimal[] res, int count) // short/double
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                double value2 = nullAllowed2 ? (double)_columns[1].NullValue.doubleValue : (double)0;
                decimal resNull = (decimal)_resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (decimal)(col1[i] / (double)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] / (double)(col2[i]));
            }
        }

        /// <summary>
        /// Here the division is done in single precision, because short and float promote to float.
        /// The quotient carries about 7 significant digits before it is truncated toward zero to
        /// long. A 0 divisor gives infinity or NaN rather than an exception.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, long[] res, int count) // short/float
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                float value2 = nullAllowed2 ? (float)_columns[1].NullValue.floatValue : (float)0;
                long resNull = (long)_resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (long)(col1[i] / (float)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] / (float)(col2[i]));
            }
        }

        /// <summary>
        /// The float quotient is truncated toward zero into int, following the same
        /// single-precision rule as the long overload above.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, int[] res, int count) // short/float
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                float value2 = nullAllowed2 ? (float)_columns[1].NullValue.floatValue : (float)0;
                int resNull = (int)_resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (int)(col1[i] / (float)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] / (float)(col2[i]));
            }
        }

        /// <summary>
        /// Of the float quotient, only values within -32768 to 32767 fit the short result. The
        /// quotient of a short by a divisor of magnitude 1 or more always does.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, short[] res, int count) // short/float
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                float value2 = nullAllowed2 ? (float)_columns[1].NullValue.floatValue : (float)0;
                short resNull = (short)_resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (short)(col1[i] / (float)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] / (float)(col2[i]));
            }
        }

        /// <summary>
        /// The float quotient is narrowed to sbyte. Only quotients from -128 to 127 fit.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, sbyte[] res, int count) // short/float
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                float value2 = nullAllowed2 ? (float)_columns[1].NullValue.floatValue : (float)0;
                sbyte resNull = (sbyte)_resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (sbyte)(col1[i] / (float)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] / (float)(col2[i]));
            }
        }

        /// <summary>
        /// The float quotient is narrowed to byte. Only quotients from 0 to 255 fit.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, byte[] res, int count) // short/float
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                float value2 = nullAllowed2 ? (float)_columns[1].NullValue.floatValue : (float)0;
                byte resNull = (byte)_resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (byte)(col1[i] / (float)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] / (float)(col2[i]));
            }
        }

        /// <summary>
        /// The float quotient is truncated and stored as a UTF-16 code unit in the range 0 to
        /// 65535.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, char[] res, int count) // short/float
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                float value2 = nullAllowed2 ? (float)_columns[1].NullValue.floatValue : (float)0;
                char resNull = (char)_resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (char)(col1[i] / (float)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] / (float)(col2[i]));
            }
        }

        /// <summary>
        /// The quotient is computed as float and only then widened to double, so it keeps float
        /// precision. For example, 1 and 3f give 0.33333334f, which widens to 0.3333333432674408,
        /// not 0.3333333333333333.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, double[] res, int count) // short/float
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                float value2 = nullAllowed2 ? (float)_columns[1].NullValue.floatValue : (float)0;
                double resNull = (double)_resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Dividing a short by a float already yields a float, so the stored value is the
        /// single-precision quotient.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, float[] res, int count) // short/float
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                float value2 = nullAllowed2 ? (float)_columns[1].NullValue.floatValue : (float)0;
                float resNull = (float)_resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (float)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The float quotient converts to decimal with about 7 significant digits. Infinity or NaN
        /// from a 0 divisor throws OverflowException, unless the row was flagged null first.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, decimal[] res, int count) // short/float
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                float value2 = nullAllowed2 ? (float)_columns[1].NullValue.floatValue : (float)0;
                decimal resNull = (decimal)_resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The division is done in decimal and the quotient truncates toward zero: 7 and 2.9m
        /// give 2, 1 and 0.5m give 2. A zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, long[] res, int count) // short/decimal
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                decimal value2 = nullAllowed2 ? (decimal)_columns[1].NullValue.decimalValue : (decimal)0;
                long resNull = (long)_resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The null test compares the untruncated decimal with the marker. Decimal
                    // equality ignores scale, so 1.0m matches a marker of 1.00m.
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (long)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The divisor is truncated to short and the integer quotient is stored in int. A divisor
        /// strictly between -1 and 1 becomes 0 and throws DivideByZeroException.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, int[] res, int count) // short/decimal
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                decimal value2 = nullAllowed2 ? (decimal)_columns[1].NullValue.decimalValue : (decimal)0;
                int resNull = (int)_resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (int)(col1[i] / (short)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] / (short)(col2[i]));
            }
        }

        /// <summary>
        /// A short divided by a truncated short divisor fits the short result, except -32768 / -1.
        /// That case gives 32768, which keeps only its low 16 bits in the default unchecked
        /// context.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, short[] res, int count) // short/decimal
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                decimal value2 = nullAllowed2 ? (decimal)_columns[1].NullValue.decimalValue : (decimal)0;
                short resNull = (short)_resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (short)(col1[i] / (short)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] / (short)(col2[i]));
            }
        }

        /// <summary>
        /// The integer quotient is narrowed to sbyte. In the default unchecked context only the low
        /// 8 bits are kept, so a quotient of 200 stores -56.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, sbyte[] res, int count) // short/decimal
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                decimal value2 = nullAllowed2 ? (decimal)_columns[1].NullValue.decimalValue : (decimal)0;
                sbyte resNull = (sbyte)_resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (sbyte)(col1[i] / (short)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] / (short)(col2[i]));
            }
        }

        /// <summary>
        /// The integer quotient is narrowed to byte, keeping the low 8 bits. A quotient of -3
        /// stores 253.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, byte[] res, int count) // short/decimal
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                decimal value2 = nullAllowed2 ? (decimal)_columns[1].NullValue.decimalValue : (decimal)0;
                byte resNull = (byte)_resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (byte)(col1[i] / (short)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] / (short)(col2[i]));
            }
        }

        /// <summary>
        /// The integer quotient is stored as a UTF-16 code unit. A quotient of -3 keeps its low 16
        /// bits and becomes 65533.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, char[] res, int count) // short/decimal
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                decimal value2 = nullAllowed2 ? (decimal)_columns[1].NullValue.decimalValue : (decimal)0;
                char resNull = (char)_resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (char)(col1[i] / (short)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] / (short)(col2[i]));
            }
        }

        /// <summary>
        /// The quotient is integral before it becomes double: 7 and 2m store 3.0, not 3.5.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, double[] res, int count) // short/decimal
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                decimal value2 = nullAllowed2 ? (decimal)_columns[1].NullValue.decimalValue : (decimal)0;
                double resNull = (double)_resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (double)(col1[i] / (short)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] / (short)(col2[i]));
            }
        }

        /// <summary>
        /// As with the double result, the fraction is lost in the integer division: 7 and 2m store
        /// 3.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, float[] res, int count) // short/decimal
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                decimal value2 = nullAllowed2 ? (decimal)_columns[1].NullValue.decimalValue : (decimal)0;
                float resNull = (float)_resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (float)(col1[i] / (short)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] / (short)(col2[i]));
            }
        }

        /// <summary>
        /// The division is done in decimal, so the divisor keeps its fraction: 7 and 2.5m store
        /// 2.8.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, decimal[] res, int count) // short/decimal
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                short value1 = nullAllowed1 ? (short)_columns[0].NullValue.shortValue : (short)0;
                decimal value2 = nullAllowed2 ? (decimal)_columns[1].NullValue.decimalValue : (decimal)0;
                decimal resNull = (decimal)_resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// An sbyte divided by a long is long integer division, truncating toward zero: 7 / 2 is 3
        /// and -7 / 2 is -3. A zero divisor throws DivideByZeroException, unless the row was
        /// flagged null first.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, long[] res, int count) // sbyte/long
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                sbyte value1 = nullAllowed1 ? (sbyte)_columns[0].NullValue.sbyteValue : (sbyte)0;
                long value2 = nullAllowed2 ? (long)_columns[1].NullValue.longValue : (long)0;
                long resNull = (long)_resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (long)(col1[i] / (long)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] / (long)(col2[i]));
            }
        }

        /// <summary>
        /// Any sbyte divided by a nonzero long lies between -128 and 128, so narrowing it to int
        /// loses nothing.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, int[] res, int count) // sbyte/long
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                sbyte value1 = nullAllowed1 ? (sbyte)_columns[0].NullValue.sbyteValue : (sbyte)0;
                long value2 = nullAllowed2 ? (long)_columns[1].NullValue.longValue : (long)0;
                int resNull = (int)_resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (int)(col1[i] / (long)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] / (long)(col2[i]));
            }
        }

        /// <summary>
        /// The quotient range of -128 to 128 also fits short, so this narrowing is exact.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, short[] res, int count) // sbyte/long
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                sbyte value1 = nullAllowed1 ? (sbyte)_columns[0].NullValue.sbyteValue : (sbyte)0;
                long value2 = nullAllowed2 ? (long)_columns[1].NullValue.longValue : (long)0;
                short resNull = (short)_resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (short)(col1[i] / (long)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] / (long)(col2[i]));
            }
        }

        /// <summary>
        /// Only one quotient falls outside sbyte: -128 / -1, which is 128. In the default unchecked
        /// context it keeps its low 8 bits and stores -128.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, sbyte[] res, int count) // sbyte/long
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                sbyte value1 = nullAllowed1 ? (sbyte)_columns[0].NullValue.sbyteValue : (sbyte)0;
                long value2 = nullAllowed2 ? (long)_columns[1].NullValue.longValue : (long)0;
                sbyte resNull = (sbyte)_resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (sbyte)(col1[i] / (long)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] / (long)(col2[i]));
            }
        }

        /// <summary>
        /// Negative quotients keep their low 8 bits when narrowed to byte. A quotient of -3 stores
        /// 253.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, byte[] res, int count) // sbyte/long
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                sbyte value1 = nullAllowed1 ? (sbyte)_columns[0].NullValue.sbyteValue : (sbyte)0;
                long value2 = nullAllowed2 ? (long)_columns[1].NullValue.longValue : (long)0;
                byte resNull = (byte)_resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (byte)(col1[i] / (long)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] / (long)(col2[i]));
            }
        }

        /// <summary>
        /// Negative quotients wrap when stored as a UTF-16 code unit. A quotient of -3 stores
        /// 65533.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, char[] res, int count) // sbyte/long
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                sbyte value1 = nullAllowed1 ? (sbyte)_columns[0].NullValue.sbyteValue : (sbyte)0;
                long value2 = nullAllowed2 ? (long)_columns[1].NullValue.longValue : (long)0;
                char resNull = (char)_resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (char)(col1[i] / (long)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] / (long)(col2[i]));
            }
        }

        /// <summary>
        /// The long quotient is already truncated when it becomes double: 7 and 2 store 3.0.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, double[] res, int count) // sbyte/long
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                sbyte value1 = nullAllowed1 ? (sbyte)_columns[0].NullValue.sbyteValue : (sbyte)0;
                long value2 = nullAllowed2 ? (long)_columns[1].NullValue.longValue : (long)0;
                double resNull = (double)_resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (double)(col1[i] / (long)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] / (long)(col2[i]));
            }
        }

        /// <summary>
        /// The long quotient is already truncated when it becomes float: 7 and 2 store 3.0f.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, float[] res, int count) // sbyte/long
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                sbyte value1 = nullAllowed1 ? (sbyte)_columns[0].NullValue.sbyteValue : (sbyte)0;
                long value2 = nullAllowed2 ? (long)_columns[1].NullValue.longValue : (long)0;
                float resNull = (float)_resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (float)(col1[i] / (long)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] / (long)(col2[i]));
            }
        }

        /// <summary>
        /// The quotient is an integer between -128 and 128, so decimal holds it exactly.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, decimal[] res, int count) // sbyte/long
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                sbyte value1 = nullAllowed1 ? (sbyte)_columns[0].NullValue.sbyteValue : (sbyte)0;
                long value2 = nullAllowed2 ? (long)_columns[1].NullValue.longValue : (long)0;
                decimal resNull = (decimal)_resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (decimal)(col1[i] / (long)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] / (long)(col2[i]));
            }
        }

        /// <summary>
        /// The sbyte is promoted to int and divided as int, truncating toward zero. A zero divisor
        /// throws DivideByZeroException, unless the row was flagged null first.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, long[] res, int count) // sbyte/int
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                sbyte value1 = nullAllowed1 ? (sbyte)_columns[0].NullValue.sbyteValue : (sbyte)0;
                int value2 = nullAllowed2 ? (int)_columns[1].NullValue.intValue : (int)0;
                long resNull = (long)_resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (long)(col1[i] / (int)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] / (int)(col2[i]));
            }
        }

        /// <summary>
        /// An sbyte divided by a nonzero int stays between -128 and 128, so the int result never
        /// overflows. This holds even for -128 / -1.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, int[] res, int count) // sbyte/int
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                sbyte value1 = nullAllowed1 ? (sbyte)_columns[0].NullValue.sbyteValue : (sbyte)0;
                int value2 = nullAllowed2 ? (int)_columns[1].NullValue.intValue : (int)0;
                int resNull = (int)_resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (int)(col1[i] / (int)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] / (int)(col2[i]));
            }
        }

        /// <summary>
        /// The int quotient range of -128 to 128 fits short exactly.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, short[] res, int count) // sbyte/int
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                sbyte value1 = nullAllowed1 ? (sbyte)_columns[0].NullValue.sbyteValue : (sbyte)0;
                int value2 = nullAllowed2 ? (int)_columns[1].NullValue.intValue : (int)0;
                short resNull = (short)_resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (short)(col1[i] / (int)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] / (int)(col2[i]));
            }
        }

        /// <summary>
        /// Only -128 / -1, which is 128, leaves the sbyte range. In the default unchecked context
        /// it stores -128.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, sbyte[] res, int count) // sbyte/int
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                sbyte value1 = nullAllowed1 ? (sbyte)_columns[0].NullValue.sbyteValue : (sbyte)0;
                int value2 = nullAllowed2 ? (int)_columns[1].NullValue.intValue : (int)0;
                sbyte resNull = (sbyte)_resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (sbyte)(col1[i] / (int)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] / (int)(col2[i]));
            }
        }

        /// <summary>
        /// Negative quotients keep their low 8 bits when narrowed to byte. A quotient of -3 stores
        /// 253.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, byte[] res, int count) // sbyte/int
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                sbyte value1 = nullAllowed1 ? (sbyte)_columns[0].NullValue.sbyteValue : (sbyte)0;
                int value2 = nullAllowed2 ? (int)_columns[1].NullValue.intValue : (int)0;
                byte resNull = (byte)_resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (byte)(col1[i] / (int)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] / (int)(col2[i]));
            }
        }

        /// <summary>
        /// Negative quotients wrap when stored as a UTF-16 code unit. A quotient of -3 stores
        /// 65533.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, char[] res, int count) // sbyte/int
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                sbyte value1 = nullAllowed1 ? (sbyte)_columns[0].NullValue.sbyteValue : (sbyte)0;
                int value2 = nullAllowed2 ? (int)_columns[1].NullValue.intValue : (int)0;
                char resNull = (char)_resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (char)(col1[i] / (int)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] / (int)(col2[i]));
            }
        }

        /// <summary>
        /// The int division runs first, and only its truncated quotient is widened to double: 7 and
        /// 2 store 3.0, not 3.5.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, double[] res, int count) // sbyte/int
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                sbyte value1 = nullAllowed1 ? (sbyte)_columns[0].NullValue.sbyteValue : (sbyte)0;
                int value2 = nullAllowed2 ? (int)_columns[1].NullValue.intValue : (int)0;
                double resNull = (double)_resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = col1[i] / (int)(col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / (int)(col2[i]);
            }
        }

        /// <summary>
        /// The int division runs first, and only its truncated quotient is widened to float: -7 and
        /// 2 store -3.0f.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, float[] res, int count) // sbyte/int
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                sbyte value1 = nullAllowed1 ? (sbyte)_columns[0].NullValue.sbyteValue : (sbyte)0;
                int value2 = nullAllowed2 ? (int)_columns[1].NullValue.intValue : (int)0;
                float resNull = (float)_resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = col1[i] / (int)(col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / (int)(col2[i]);
            }
        }

        /// <summary>
        /// The truncated int quotient lies between -128 and 128, so decimal holds it exactly.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, decimal[] res, int count) // sbyte/int
        {
            if (_allowNull)
            {
                bool nullAllowed1 = _columns[0].AllowNull;
                bool nullAllowed2 = _columns[1].AllowNull;
                sbyte value1 = nullAllowed1 ? (sbyte)_columns[0].NullValue.sbyteValue : (sbyte)0;
                int value2 = nullAllowed2 ? (int)_columns[1].NullValue.intValue : (int)0;
                decimal resNull = (decimal)_resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullAllowed1 && value1 == (col1[i])) || (nullAllowed2 && value2 == (col2[i]))) res[i] = resNull;
                    else res[i] = (decimal)(col1[i] / (int)(col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] / (int)(col2[i]));
            }
        }
    }
}
