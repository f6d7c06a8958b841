using System.Reflection;
#pragma warning disable 1591

namespace C1.DataEngine
{
    /// <summary>
    /// Each overload multiplies col1[i] by col2[i] for rows 0 to count - 1 and writes res[i]. The
    /// overloads are chosen by the two input element types and the result element type. The product
    /// uses C#'s usual numeric promotion and is then converted to the result type. Narrowing from
    /// an integer wraps, narrowing from a floating type is unspecified when out of range in an
    /// unchecked context, and conversion from decimal throws.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class MultiplyBinary : BinaryOperation
    {
        #region column operations

        #region sbyte
        /// <summary>
        /// sbyte * double is already double, so no conversion happens.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, double[] col2, double[] res, int count)
        {
            // When _allowNull is false, no row is treated as null and no marker is written,
            // whatever the columns' own flags say.
            if (_allowNull)
            {
                // Each input is tested only if its own column allows nulls. The flags guard the
                // comparisons, so the default(...) placeholders loaded below never cause a match.
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.sbyteValue : default(sbyte);
                var v2 = v2Null ? _columns[1].NullValue.doubleValue : default(double);
                // The result marker is read once, before the loop. A row whose real product equals
                // this marker looks the same afterwards as a row that was null on input.
                var nv = _resultColumn.NullValue.doubleValue;
                // The row is treated as null when either enabled column holds its marker, because
                // && binds tighter than ||. The test uses ==, so a NaN marker in a floating column
                // never matches, and those rows are multiplied like any other. _cancelled is
                // checked before each row. When it is set, the loop stops, and rows from that
                // index on keep whatever res held before. A count of zero or less writes nothing.
                // An array shorter than count throws IndexOutOfRangeException at the first index
                // past its end.
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = col1[i] * col2[i];
            }
            else
            {
                // Every row from 0 to count - 1 is multiplied, so rows whose inputs hold a marker
                // value are multiplied as well.
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }
#endif
        /// <summary>
        /// The double product is narrowed to float. Magnitudes above float.MaxValue become
        /// infinity, and precision drops to about 7 digits.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.sbyteValue : default(sbyte);
                var v2 = v2Null ? _columns[1].NullValue.doubleValue : default(double);
                var nv = _resultColumn.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (float)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] * col2[i]);
            }
        }
#endif
        /// <summary>
        /// The product is a double. The explicit conversion to decimal throws OverflowException for
        /// NaN, infinities and magnitudes above decimal.MaxValue. Magnitudes below about 1e-28
        /// become zero.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.sbyteValue : default(sbyte);
                var v2 = v2Null ? _columns[1].NullValue.doubleValue : default(double);
                var nv = _resultColumn.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }
        }
#endif
        /// <summary>
        /// sbyte * float is a float. The cast truncates toward zero, so 3 * 2.7f = 8.1f gives 8. In
        /// an unchecked context, NaN, infinity or an out-of-range product gives an unspecified long
        /// rather than an exception.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.sbyteValue : default(sbyte);
                var v2 = v2Null ? _columns[1].NullValue.floatValue : default(float);
                var nv = _resultColumn.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (long)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] * col2[i]);
            }
        }
#endif
        /// <summary>
        /// Same truncation as above. A product beyond the int range, or NaN, gives an unspecified
        /// int in an unchecked context.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.sbyteValue : default(sbyte);
                var v2 = v2Null ? _columns[1].NullValue.floatValue : default(float);
                var nv = _resultColumn.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (int)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] * col2[i]);
            }
        }
#endif
        /// <summary>
        /// 127 * 300f = 38100 is outside the short range, so in an unchecked context the stored
        /// value is unspecified rather than wrapped.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.sbyteValue : default(sbyte);
                var v2 = v2Null ? _columns[1].NullValue.floatValue : default(float);
                var nv = _resultColumn.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (short)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }
        }
#endif
        /// <summary>
        /// Any product outside -128..127 after truncation, such as 100 * 2f = 200, gives an
        /// unspecified sbyte in an unchecked context.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.sbyteValue : default(sbyte);
                var v2 = v2Null ? _columns[1].NullValue.floatValue : default(float);
                var nv = _resultColumn.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }
#endif
        /// <summary>
        /// A negative product, such as -2 * 3f = -6, is outside the byte range, so the stored value
        /// is unspecified in an unchecked context.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.sbyteValue : default(sbyte);
                var v2 = v2Null ? _columns[1].NullValue.floatValue : default(float);
                var nv = _resultColumn.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (byte)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }
        }
#endif
        /// <summary>
        /// Products outside 0..65535 after truncation give an unspecified char in an unchecked
        /// context.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.sbyteValue : default(sbyte);
                var v2 = v2Null ? _columns[1].NullValue.floatValue : default(float);
                var nv = _resultColumn.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (char)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] * col2[i]);
            }
        }
#endif
        /// <summary>
        /// The product is rounded to float before it is widened to double. The widening is exact,
        /// so the double carries float precision only.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.sbyteValue : default(sbyte);
                var v2 = v2Null ? _columns[1].NullValue.floatValue : default(float);
                var nv = _resultColumn.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = col1[i] * col2[i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }
#endif
        /// <summary>
        /// sbyte * float is already float, so the cast changes nothing.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.sbyteValue : default(sbyte);
                var v2 = v2Null ? _columns[1].NullValue.floatValue : default(float);
                var nv = _resultColumn.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (float)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] * col2[i]);
            }
        }
#endif
        /// <summary>
        /// The product is a float, so the conversion to decimal follows the same rules: NaN,
        /// infinities and out-of-range values throw, and very small values become zero.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.sbyteValue : default(sbyte);
                var v2 = v2Null ? _columns[1].NullValue.floatValue : default(float);
                var nv = _resultColumn.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }
        }
#endif
        /// <summary>
        /// The sbyte is widened to decimal, and decimal arithmetic always checks. An overflowing
        /// product throws OverflowException, and so does the cast to long when the product is out
        /// of long's range, in any checked or unchecked context. The fraction is cut toward zero,
        /// so 3 * 2.5m = 7.5m gives 7.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.sbyteValue : default(sbyte);
                var v2 = v2Null ? _columns[1].NullValue.decimalValue : default(decimal);
                var nv = _resultColumn.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (long)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] * col2[i]);
            }
        }
#endif
        /// <summary>
        /// A product above int.MaxValue throws instead of wrapping. For example, 100 * 30000000m =
        /// 3000000000m throws.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.sbyteValue : default(sbyte);
                var v2 = v2Null ? _columns[1].NullValue.decimalValue : default(decimal);
                var nv = _resultColumn.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (int)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] * col2[i]);
            }
        }
#endif
        /// <summary>
        /// The cast to short throws outside -32768..32767. For example, 127 * 300m = 38100m throws.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.sbyteValue : default(sbyte);
                var v2 = v2Null ? _columns[1].NullValue.decimalValue : default(decimal);
                var nv = _resultColumn.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (short)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }
        }
#endif
        /// <summary>
        /// The cast to sbyte throws outside -128..127. For example, 2 * 100m = 200m throws.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.sbyteValue : default(sbyte);
                var v2 = v2Null ? _columns[1].NullValue.decimalValue : default(decimal);
                var nv = _resultColumn.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }
#endif
        /// <summary>
        /// The cast to byte throws for any product below 0 or above 255. For example, -1 * 5m
        /// throws, while -0.5m truncates to 0 and is kept.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.sbyteValue : default(sbyte);
                var v2 = v2Null ? _columns[1].NullValue.decimalValue : default(decimal);
                var nv = _resultColumn.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (byte)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// The cast to char throws outside 0..65535, so a negative product throws.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.sbyteValue : default(sbyte);
                var v2 = v2Null ? _columns[1].NullValue.decimalValue : default(decimal);
                var nv = _resultColumn.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (char)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// Conversion from decimal to double never throws. It rounds to the nearest double, so
        /// digits past about 15-17 significant places are lost.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.sbyteValue : default(sbyte);
                var v2 = v2Null ? _columns[1].NullValue.decimalValue : default(decimal);
                var nv = _resultColumn.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (double)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// Conversion from decimal to float never throws. decimal.MaxValue (about 7.9e28) is far
        /// below float.MaxValue, so the result is never infinity, but only about 7 significant
        /// digits survive.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.sbyteValue : default(sbyte);
                var v2 = v2Null ? _columns[1].NullValue.decimalValue : default(decimal);
                var nv = _resultColumn.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (float)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// sbyte * decimal is already decimal, so the cast changes nothing. The product still
        /// throws OverflowException, for example 127 * decimal.MaxValue.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.sbyteValue : default(sbyte);
                var v2 = v2Null ? _columns[1].NullValue.decimalValue : default(decimal);
                var nv = _resultColumn.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }
        }
        #endregion sbyte

        #region byte
        /// <summary>
        /// byte * long is a long. In an unchecked context an overflowing product wraps modulo 2^64
        /// instead of throwing.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.byteValue : default(byte);
                var v2 = v2Null ? _columns[1].NullValue.longValue : default(long);
                var nv = _resultColumn.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (long)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// The cast keeps the low 32 bits of the long product. For example, 2 * 3000000000L =
        /// 6000000000 is stored as 1705032704.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.byteValue : default(byte);
                var v2 = v2Null ? _columns[1].NullValue.longValue : default(long);
                var nv = _resultColumn.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (int)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// The cast keeps the low 16 bits. For example, 200 * 200L = 40000 is stored as -25536.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.byteValue : default(byte);
                var v2 = v2Null ? _columns[1].NullValue.longValue : default(long);
                var nv = _resultColumn.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (short)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// The cast keeps the low 8 bits as a signed value. For example, 2 * 100L = 200 is stored
        /// as -56.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.byteValue : default(byte);
                var v2 = v2Null ? _columns[1].NullValue.longValue : default(long);
                var nv = _resultColumn.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// The cast keeps the low 8 bits. For example, 3 * 100L = 300 is stored as 44.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.byteValue : default(byte);
                var v2 = v2Null ? _columns[1].NullValue.longValue : default(long);
                var nv = _resultColumn.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (byte)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// The cast keeps the low 16 bits as a UTF-16 code unit. For example, 1 * -1L is stored as
        /// 65535.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.byteValue : default(byte);
                var v2 = v2Null ? _columns[1].NullValue.longValue : default(long);
                var nv = _resultColumn.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (char)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// The long product converts to double implicitly. It is exact up to 2^53 in magnitude and
        /// rounded above that.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.byteValue : default(byte);
                var v2 = v2Null ? _columns[1].NullValue.longValue : default(long);
                var nv = _resultColumn.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = col1[i] * col2[i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }
        /// <summary>
        /// The long product converts to float implicitly. It is exact only up to 2^24, so 16777217
        /// is stored as 16777216.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.byteValue : default(byte);
                var v2 = v2Null ? _columns[1].NullValue.longValue : default(long);
                var nv = _resultColumn.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = col1[i] * col2[i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }
        /// <summary>
        /// Every long value fits in decimal, so this conversion never throws or rounds.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.byteValue : default(byte);
                var v2 = v2Null ? _columns[1].NullValue.longValue : default(long);
                var nv = _resultColumn.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }
        }
        internal override void Op(byte[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.byteValue : default(byte);
                var v2 = v2Null ? _columns[1].NullValue.intValue : default(int);
                var nv = _resultColumn.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (long)col1[i] * col2[i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)col1[i] * col2[i];
            }
        }
        /// <summary>
        /// byte * int is an int, so the cast changes nothing. In an unchecked context an
        /// overflowing product wraps modulo 2^32.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.byteValue : default(byte);
                var v2 = v2Null ? _columns[1].NullValue.intValue : default(int);
                var nv = _resultColumn.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (int)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// The cast keeps the low 16 bits of the int product. For example, 255 * 1000 = 255000 is
        /// stored as -7144.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.byteValue : default(byte);
                var v2 = v2Null ? _columns[1].NullValue.intValue : default(int);
                var nv = _resultColumn.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (short)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// The cast keeps the low 8 bits as a signed value. For example, 255 * 1 = 255 is stored as
        /// -1.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.byteValue : default(byte);
                var v2 = v2Null ? _columns[1].NullValue.intValue : default(int);
                var nv = _resultColumn.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// The cast keeps the low 8 bits. For example, 16 * 16 = 256 is stored as 0.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.byteValue : default(byte);
                var v2 = v2Null ? _columns[1].NullValue.intValue : default(int);
                var nv = _resultColumn.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (byte)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// The cast keeps the low 16 bits as a code unit. For example, 255 * 300 = 76500 is stored
        /// as 10964.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.byteValue : default(byte);
                var v2 = v2Null ? _columns[1].NullValue.intValue : default(int);
                var nv = _resultColumn.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (char)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// Every int is exactly representable in double, so the widening adds no rounding.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.byteValue : default(byte);
                var v2 = v2Null ? _columns[1].NullValue.intValue : default(int);
                var nv = _resultColumn.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = col1[i] * col2[i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }
        /// <summary>
        /// An int product above 2^24 in magnitude may be rounded when it is converted to float.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.byteValue : default(byte);
                var v2 = v2Null ? _columns[1].NullValue.intValue : default(int);
                var nv = _resultColumn.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = col1[i] * col2[i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }
        /// <summary>
        /// Every int fits in decimal, so this conversion is exact.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.byteValue : default(byte);
                var v2 = v2Null ? _columns[1].NullValue.intValue : default(int);
                var nv = _resultColumn.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// byte and short are both promoted to int. The product range is -8355840..8355585, so it
        /// never overflows, and it widens to long exactly.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.byteValue : default(byte);
                var v2 = v2Null ? _columns[1].NullValue.shortValue : default(short);
                var nv = _resultColumn.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = col1[i] * col2[i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }
        /// <summary>
        /// The int product from byte * short always fits in int, for the range reason given above,
        /// so no conversion or overflow happens.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.byteValue : default(byte);
                var v2 = v2Null ? _columns[1].NullValue.shortValue : default(short);
                var nv = _resultColumn.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = col1[i] * col2[i];
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }
        /// <summary>
        /// Only the cast to short can lose data here. For example, 200 * 200 = 40000 is stored as
        /// -25536.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool v1Null = _columns[0].AllowNull, v2Null = _columns[1].AllowNull;
                var v1 = v1Null ? _columns[0].NullValue.byteValue : default(byte);
                var v2 = v2Null ? _columns[1].NullValue.shortValue : default(short);
                var nv = _resultColumn.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                    if (v1Null && v1 == col1[i] || v2Null && v2 == col2[i])
                        res[i] = nv;
                    else
                        res[i] = (short)(col1[i] * col2[i]);
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }
        }
        #endregion byte
        #endregion column operations
    }
}
