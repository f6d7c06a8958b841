using System.Reflection;

namespace C1.DataEngine
{
    /// <summary>
    /// Division kernels for a float left operand, one overload per right-operand type and result
    /// type. Every overload handles rows 0 to count-1, so col1, col2 and res must each hold at
    /// least count elements, or an IndexOutOfRangeException stops the pass at the first missing
    /// index. A count of zero or less leaves res untouched. Integer and char divisors are converted
    /// to float before dividing, so no overload does integer division and a zero divisor never
    /// raises DivideByZeroException.
    /// </summary>
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers=true)]
#if REPEATED_MEMBER
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    partial class DivBinary : BinaryOperation
    {
        #region float

        #region col2 sbyte

        /// <summary>
        /// float / sbyte into decimal. The sbyte divisor is converted to float, so the quotient is
        /// a float and the decimal carries only float precision. A zero divisor gives an infinity,
        /// or NaN for 0 / 0, and the float-to-decimal conversion throws OverflowException for
        /// those, as it does for quotients beyond the decimal range. Rows before the failing one
        /// stay written.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                // Flags and markers are read once into locals before the loop, so every row of
                // this pass is judged against the same markers.
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;

                // A null row gets the result column's own marker instead of a computed value.
                // Because the division is skipped for that row, a null row cannot fail on a zero
                // divisor, even where the decimal conversion below would throw for a non-null row
                // with the same divisor.
                var resNv = _resultColumn.NullValue.decimalValue;

                // _cancelled is read before every row. Once it is true the loop stops, and rows
                // from that index up to count-1 keep whatever res held before. Nothing here
                // signals that the result is partial.
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // The AllowNull flag is tested first and short-circuits, so the placeholder 0
                    // chosen for a column without a marker is never compared. A real zero in such
                    // a column is divided like any other value. A row counts as null when either
                    // input equals its column's marker.
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (decimal)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                // Without _allowNull no row is checked against a marker. Every row is divided,
                // including one whose value happens to equal a column's marker.
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (decimal)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and sbyte specific type, result to decimal specific type)
        #endregion col2 sbyte

        #region col2 byte

        /// <summary>
        /// float / byte into long. The float quotient is truncated toward zero: 7 / 2 = 3.5 stores
        /// 3. A quotient above 16777216 has already been rounded to float precision before the
        /// conversion, so the long holds at most 24 significant bits of it.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.byteValue : (byte)0;

                var resNv = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (long)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (long)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and byte specific type, result to long specific type)

        /// <summary>
        /// float / byte into int, truncated toward zero: -7 / 2 = -3.5 stores -3. Only quotients
        /// within the int range map to the matching int value.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.byteValue : (byte)0;

                var resNv = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (int)(col1[i] / (float)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (int)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and byte specific type, result to int specific type)

        /// <summary>
        /// float / byte into short, truncated toward zero. Only quotients within -32768 to 32767
        /// map to the matching short value: 300 / 4 = 75 stores 75.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.byteValue : (byte)0;

                var resNv = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (short)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (short)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and byte specific type, result to short specific type)

        /// <summary>
        /// float / byte into sbyte, truncated toward zero. Only quotients within -128 to 127 map to
        /// the matching value: 255 / 2 = 127.5 stores 127.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.byteValue : (byte)0;

                var resNv = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (sbyte)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and byte specific type, result to sbyte specific type)

        /// <summary>
        /// float / byte into byte, truncated toward zero. Only quotients within 0 to 255 map to the
        /// matching value: 9.9 / 3 = 3.3 stores 3.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.byteValue : (byte)0;

                var resNv = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (byte)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and byte specific type, result to byte specific type)

        /// <summary>
        /// float / byte into char. The quotient is truncated to a ushort first, so the stored char
        /// is the code unit with that number: 130 / 2 = 65 stores 'A'.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.byteValue : (byte)0;

                var resNv = _resultColumn.NullValue.charValue;


                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (char)(ushort)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (char)(ushort)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and byte specific type, result to char specific type)

        /// <summary>
        /// float / byte into double. The division runs in float and is widened afterwards, so 1 / 3
        /// stores 0.3333333432674408 rather than 0.3333333333333333.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.byteValue : (byte)0;

                var resNv = _resultColumn.NullValue.doubleValue;


                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = col1[i] / (float)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = col1[i] / (float)col2[i];
            }
        } // Op (Columns on float and byte specific type, result to double specific type)

        /// <summary>
        /// float / byte into float. A zero divisor stores positive or negative infinity, or NaN for
        /// 0 / 0, rather than throwing.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.byteValue : (byte)0;

                var resNv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (float)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (float)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and byte specific type, result to float specific type)

        /// <summary>
        /// float / byte into decimal. This has the same rules as the sbyte overload: float
        /// precision only, and OverflowException for an infinite or NaN quotient from a zero
        /// divisor.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.byteValue : (byte)0;

                var resNv = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (decimal)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (decimal)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and byte specific type, result to decimal specific type)
        #endregion col2 byte

        #region col2 char

        /// <summary>
        /// float / char into long. The char divisor is used as its numeric UTF-16 code unit: 130
        /// divided by 'A' (65) gives 2. The float quotient is then truncated toward zero.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                // (char)0 is only a placeholder. The AllowNull test keeps it out of every
                // comparison.
                var nv2 = c2IsNull ? _columns[1].NullValue.charValue : (char)0;

                var resNv = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (long)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (long)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and char specific type, result to long specific type)

        /// <summary>
        /// float / char into int, using the code unit as the divisor and truncating toward zero.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.charValue : (char)0;

                var resNv = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (int)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (int)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and char specific type, result to int specific type)

        /// <summary>
        /// float / char into short, truncated toward zero. Only quotients within -32768 to 32767
        /// map to the matching value.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.charValue : (char)0;

                var resNv = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (short)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (short)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and char specific type, result to short specific type)

        /// <summary>
        /// float / char into sbyte, truncated toward zero. Only quotients within -128 to 127 map to
        /// the matching value.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.charValue : (char)0;

                var resNv = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (sbyte)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and char specific type, result to sbyte specific type)

        /// <summary>
        /// float / char into byte, truncated toward zero. Only quotients within 0 to 255 map to the
        /// matching value.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.charValue : (char)0;

                var resNv = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (byte)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and char specific type, result to byte specific type)

        /// <summary>
        /// float / char into char. The float quotient goes through ushort, so 200 divided by 'd'
        /// (100) stores the code unit 2.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.charValue : (char)0;

                var resNv = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (char)(ushort)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (char)(ushort)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and char specific type, result to char specific type)

        /// <summary>
        /// float / char into double. The division runs in float, so the stored double has only
        /// float precision.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.charValue : (char)0;

                var resNv = _resultColumn.NullValue.doubleValue;


                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = col1[i] / (float)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = col1[i] / (float)col2[i];
            }
        } // Op (Columns on float and char specific type, result to double specific type)

        /// <summary>
        /// float / char into float. A char divisor of code unit 0 gives an infinity or NaN instead
        /// of an exception.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {

                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.charValue : (char)0;

                var resNv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (float)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (float)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and char specific type, result to float specific type)

        /// <summary>
        /// float / char into decimal. An infinite or NaN quotient from a zero code unit makes the
        /// decimal conversion throw OverflowException.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.charValue : (char)0;

                var resNv = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (decimal)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (decimal)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and char specific type, result to decimal specific type)
        #endregion col2 char

        #region col2 double

        /// <summary>
        /// float / double into long. col1 is widened to double and the division runs in double
        /// precision: 7 / 2.0 = 3.5 stores 3 after truncation toward zero.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                // The int literal 0 becomes a double placeholder. It is never compared when the
                // column has no marker.
                var nv2 = c2IsNull ? _columns[1].NullValue.doubleValue : 0;

                var resNv = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (long)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (long)(col1[i] / col2[i]);
            }
        } // Op (Columns on float and double specific type, result to long specific type)

        /// <summary>
        /// float / double into int, with double division and truncation toward zero: -1 / 0.4 =
        /// -2.5 stores -2.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.doubleValue : 0;

                var resNv = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (int)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (int)(col1[i] / col2[i]);
            }
        } // Op (Columns on float and double specific type, result to int specific type)

        /// <summary>
        /// float / double into short, with double division and truncation. Only quotients within
        /// -32768 to 32767 map to the matching value.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.doubleValue : 0;

                var resNv = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (short)(col1[i] / col2[i]);
            }
        } // Op (Columns on float and double specific type, result to short specific type)

        /// <summary>
        /// float / double into sbyte, with double division and truncation. Only quotients within
        /// -128 to 127 map to the matching value.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.doubleValue : 0;

                var resNv = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)(col1[i] / col2[i]);
            }
        } // Op (Columns on float and double specific type, result to sbyte specific type)

        /// <summary>
        /// float / double into byte, with double division and truncation. Only quotients within 0
        /// to 255 map to the matching value.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.doubleValue : 0;

                var resNv = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)(col1[i] / col2[i]);
            }
        } // Op (Columns on float and double specific type, result to byte specific type)

        /// <summary>
        /// float / double into char. The double quotient is truncated to a ushort code unit: 97 /
        /// 1.0 stores 'a'.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.doubleValue : 0;

                var resNv = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (char)(ushort)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (char)(ushort)(col1[i] / col2[i]);
            }
        } // Op (Columns on float and double specific type, result to char specific type)

        /// <summary>
        /// float / double into double. The full double quotient is kept: 1 / 3.0 stores
        /// 0.3333333333333333.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.doubleValue : 0;

                var resNv = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (double)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (double)(col1[i] / col2[i]);
            }
        } // Op (Columns on float and double specific type, result to double specific type)

        /// <summary>
        /// float / double into float. The double quotient is narrowed afterwards: 1 / 3.0 becomes
        /// 0.33333334f. Quotients beyond the float range become infinity.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {

                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.doubleValue : 0;

                var resNv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (float)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (float)(col1[i] / col2[i]);
            }
        } // Op (Columns on float and double specific type, result to float specific type)

        /// <summary>
        /// float / double into decimal. The decimal carries the double quotient's precision. A zero
        /// divisor's infinity or NaN, or a quotient beyond about 7.9e28, makes the conversion throw
        /// OverflowException.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.doubleValue : 0;

                var resNv = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (decimal)(col1[i] / col2[i]);
            }
        } // Op (Columns on float and double specific type, result to decimal specific type)
        #endregion col2 double

        #region col2 float

        /// <summary>
        /// float / float into long. The division runs in float and is truncated toward zero: 7.5 /
        /// 2.5 = 3 stores 3, and 7 / 2 stores 3.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                // The int literal 0 becomes a float placeholder. It is only compared when the
                // column has a marker.
                var nv2 = c2IsNull ? _columns[1].NullValue.floatValue : 0;

                var resNv = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (long)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (long)(col1[i] / col2[i]);
            }
        } // Op (Columns on float and float specific type, result to long specific type)

        /// <summary>
        /// float / float into int, truncated toward zero: 10 / 4 = 2.5 stores 2.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.floatValue : 0;

                var resNv = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (int)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (int)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and float specific type, result to int specific type)

        /// <summary>
        /// float / float into short, truncated toward zero. Only quotients within -32768 to 32767
        /// map to the matching value.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.floatValue : 0;

                var resNv = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (short)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (short)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and float specific type, result to short specific type)

        /// <summary>
        /// float / float into sbyte, truncated toward zero. Only quotients within -128 to 127 map
        /// to the matching value.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.floatValue : 0;

                var resNv = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (sbyte)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and float specific type, result to sbyte specific type)

        /// <summary>
        /// float / float into byte, truncated toward zero. Only quotients within 0 to 255 map to
        /// the matching value.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.floatValue : 0;

                var resNv = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (byte)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and float specific type, result to byte specific type)

        /// <summary>
        /// float / float into char. The float quotient is truncated to a ushort code unit first.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.floatValue : 0;

                var resNv = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (char)(ushort)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (char)(ushort)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and float specific type, result to char specific type)

        /// <summary>
        /// float / float into double. The quotient is computed in float and only then widened, so 1
        /// / 3 stores 0.3333333432674408.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.floatValue : 0;

                var resNv = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (double)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (double)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and float specific type, result to double specific type)

        /// <summary>
        /// float / float into float. A zero divisor stores positive or negative infinity, or NaN
        /// for 0 / 0, instead of throwing.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {

                var c1IsNull = _columns[0].AllowNull;
                var c2IsNull = _columns[1].AllowNull;
                var nv1 = c1IsNull ? _columns[0].NullValue.floatValue : 0f;
                var nv2 = c2IsNull ? _columns[1].NullValue.floatValue : 0;

                var resNv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((c1IsNull && nv1 == col1[i]) || (c2IsNull && nv2 == col2[i]))
                        res[i] = resNv;
                    else
                        res[i] = (float)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (float)(col1[i] / (float)col2[i]);
            }
        } // Op (Columns on float and float specific type, result to float specific type)
        #endregion col2 float
        #endregion float
    }
}
