


namespace C1.DataEngine
{
    /// <summary>
    /// Addition with a float left operand, one overload per right operand type and result type.
    /// Each overload repeats the same null and cancellation rules, so a rule change has to be made
    /// in every one.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class AdditionBinary : BinaryOperation
    {
        #region Auto-gen optimized loops (float,sbyte) -> decimal
        /// <summary>
        /// Fills res[i] for i in [0, count). col1, col2 and res must each hold at least count
        /// items, otherwise IndexOutOfRangeException stops the work after the earlier rows are
        /// written. The sbyte side can be negative: -128 + 0.5f gives -127.5m, with the fraction
        /// kept because the result is decimal.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, decimal[] res, int count)
        {
            // _allowNull chooses the loop once per call. The plain loop tests no markers, so a
            // value equal to some marker is added like any other number.
            if (_allowNull)
            {
                // _columns[0] describes col1 and _columns[1] describes col2. Passing the operands
                // in the other order would test each side against the wrong marker.
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                // When the column disallows nulls, the 0 is only a filler. allowNull1
                // short-circuits the comparison below, so a real 0 in the data is never taken for
                // null.
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                // The filler is typed as sbyte so the marker compares with col2 values of the same
                // type. It is never read when allowNull2 is false.
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte) 0;
                // The result marker is read once before the loop. Each overload reads the field
                // that matches its result type, decimalValue here.
                var nullValue = _resultColumn.NullValue.decimalValue;

                for (var i = 0; i < count; ++i)
                {
                    // Cancellation is checked before each row is written. Once set, rows from the
                    // current index to count - 1 keep whatever res held before the call. A count
                    // of zero or less writes nothing.
                    if (_cancelled) break;
                    
                    // A row is null when either side equals its own column's marker. The test
                    // comes before the add, so a marker value never reaches the sum. Matching is
                    // numeric equality, so a float marker of 0 also matches -0.
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // The sum is rounded to float before it becomes decimal, so the decimal never
                    // holds more precision than the float had. NaN, infinity or a magnitude beyond
                    // decimal's range throws OverflowException out of Op. Earlier rows stay
                    // written and that row and later ones are left untouched.
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,byte) -> long
        /// <summary>
        /// Same null and cancellation rules as the sbyte-to-decimal overload, with a byte right
        /// operand and a long result.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) 0;
                var nullValue = _resultColumn.NullValue.longValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // The byte promotes to float and the add runs in float. The cast then drops
                    // the fraction toward zero, so 2.7f + 1 gives 3 and -2.7f + 1 gives -1. Float
                    // holds whole numbers exactly only up to 16777216, so 16777216f + 1 stays
                    // 16777216 here. Outside a checked context, a sum beyond the long range yields
                    // an unspecified value instead of an exception.
                    res[i] = (long)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,byte) -> int
        internal override void Op(float[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) 0;
                var nullValue = _resultColumn.NullValue.intValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // Float cannot hold every int above 16777216, so some int sums cannot be
                    // reached. Fractions truncate toward zero.
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,byte) -> short
        internal override void Op(float[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) 0;
                var nullValue = _resultColumn.NullValue.shortValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // Whole sums up to 32767 fit. 32767.5f truncates to 32767, but 32768 and above
                    // give an unspecified short outside a checked context.
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,byte) -> sbyte
        internal override void Op(float[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) 0;
                var nullValue = _resultColumn.NullValue.sbyteValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // 100.5f + 27 gives 127. 100.5f + 28 is 128.5, past sbyte's range, which gives
                    // an unspecified value outside a checked context.
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,byte) -> byte
        internal override void Op(float[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) 0;
                var nullValue = _resultColumn.NullValue.byteValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // A sum between -1 and 0 truncates to 0 and stays in range. Beyond 255,
                    // outside a checked context, the byte value is unspecified.
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,byte) -> char
        internal override void Op(float[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) 0;
                var nullValue = _resultColumn.NullValue.charValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // Truncation gives the code unit directly: 64.9f + (byte)1 is 65.9f, stored as
                    // 'A'.
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,byte) -> double
        internal override void Op(float[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) 0;
                var nullValue = _resultColumn.NullValue.doubleValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // The add runs in float and only then widens. 0.1f + 1 becomes the float 1.1f,
                    // stored as about 1.1000000238 rather than 1.1.
                    res[i] = col1[i] + col2[i];
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,byte) -> float
        internal override void Op(float[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) 0;
                var nullValue = _resultColumn.NullValue.floatValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // The cast rounds the sum to float precision before it is stored.
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,byte) -> decimal
        internal override void Op(float[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) 0;
                var nullValue = _resultColumn.NullValue.decimalValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,char) -> long
        /// <summary>
        /// Same null and cancellation rules as the sbyte-to-decimal overload. Here the right
        /// operand is a UTF-16 code unit.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char) 0;
                var nullValue = _resultColumn.NullValue.longValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // The char adds as its UTF-16 code unit value, so 'A' + 0.5f is 65.5f, stored
                    // as 65.
                    res[i] = (long)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,char) -> int
        internal override void Op(float[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char) 0;
                var nullValue = _resultColumn.NullValue.intValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // 'A' + 0.9f gives 65, because the fraction truncates toward zero.
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,char) -> short
        internal override void Op(float[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char) 0;
                var nullValue = _resultColumn.NullValue.shortValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,char) -> sbyte
        internal override void Op(float[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char) 0;
                var nullValue = _resultColumn.NullValue.sbyteValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,char) -> byte
        internal override void Op(float[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char) 0;
                var nullValue = _resultColumn.NullValue.byteValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,char) -> char
        internal override void Op(float[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char) 0;
                var nullValue = _resultColumn.NullValue.charValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // The char adds as its code unit value and is truncated back to a code unit,
                    // so 'A' + 1.9f gives 'B'.
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,char) -> double
        internal override void Op(float[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char) 0;
                var nullValue = _resultColumn.NullValue.doubleValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // The char adds as its code unit value in float, then the sum widens: 'A' +
                    // 0.25f gives 65.25.
                    res[i] = col1[i] + col2[i];
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,char) -> float
        internal override void Op(float[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char) 0;
                var nullValue = _resultColumn.NullValue.floatValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // The char adds as its code unit value, so 'A' + 1.5f gives 66.5f.
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,char) -> decimal
        internal override void Op(float[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char) 0;
                var nullValue = _resultColumn.NullValue.decimalValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // The char adds as its code unit value in float and converts after. 'A' + 0.5f
                    // gives 65.5m. NaN or infinity throws OverflowException.
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,double) -> long
        /// <summary>
        /// Same null and cancellation rules as the sbyte-to-decimal overload. Here the right marker
        /// is compared as a double.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                // The float operand widens to double before the add, so this sum keeps double
                // precision until the final cast. 16777216f + 1.0 gives 16777217, while the
                // float-by-byte overloads round the same pair to 16777216.
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                // The (double) 0 filler is never compared, because allowNull2 short-circuits that
                // side of the test.
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double) 0;
                var nullValue = _resultColumn.NullValue.longValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    res[i] = (long)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,double) -> int
        internal override void Op(float[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double) 0;
                var nullValue = _resultColumn.NullValue.intValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // The add runs in double, so int sums up to the int range come out exact.
                    // Fractions truncate toward zero.
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,double) -> short
        internal override void Op(float[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double) 0;
                var nullValue = _resultColumn.NullValue.shortValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,double) -> sbyte
        internal override void Op(float[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double) 0;
                var nullValue = _resultColumn.NullValue.sbyteValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // The add runs in double and the result truncates toward zero. Sums outside
                    // -128..127 give an unspecified sbyte outside a checked context.
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,double) -> byte
        internal override void Op(float[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double) 0;
                var nullValue = _resultColumn.NullValue.byteValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,double) -> char
        internal override void Op(float[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double) 0;
                var nullValue = _resultColumn.NullValue.charValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // Truncation toward zero gives the code unit. 64.9f + 1.0 gives 'A'. A
                    // negative sum or one above 65535 yields an unspecified char outside a checked
                    // context.
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,double) -> double
        internal override void Op(float[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double) 0;
                var nullValue = _resultColumn.NullValue.doubleValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // 0.1f widens to about 0.10000000149, so 0.1f + 0.2 gives about 0.3000000015
                    // rather than 0.3.
                    res[i] = col1[i] + col2[i];
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,double) -> float
        /// <summary>
        /// Storing into float can overflow to infinity when the double sum exceeds float's range.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double) 0;
                var nullValue = _resultColumn.NullValue.floatValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // The add runs in double and is rounded to float only once, at the cast.
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,double) -> decimal
        internal override void Op(float[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double) 0;
                var nullValue = _resultColumn.NullValue.decimalValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // Double to decimal throws OverflowException for NaN, infinity, or a sum
                    // beyond decimal's range. The rows written before that one remain.
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,float) -> long
        /// <summary>
        /// Same rules as the other overloads, with both operands and both markers being float.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : (float) 0;
                var nullValue = _resultColumn.NullValue.longValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // Both sides are float, so whole sums above 16777216 can already be rounded
                    // before the cast to long.
                    res[i] = (long)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,float) -> int
        internal override void Op(float[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : (float) 0;
                var nullValue = _resultColumn.NullValue.intValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // 1.5f + 1.5f gives 3, and 1.4f + 1.5f gives 2, because truncation follows the
                    // float sum.
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,float) -> short
        internal override void Op(float[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : (float) 0;
                var nullValue = _resultColumn.NullValue.shortValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,float) -> sbyte
        internal override void Op(float[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : (float) 0;
                var nullValue = _resultColumn.NullValue.sbyteValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,float) -> byte
        internal override void Op(float[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : (float) 0;
                var nullValue = _resultColumn.NullValue.byteValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // -0.5f + 0.4f truncates to 0. Sums above 255 or at -1 and below give an
                    // unspecified byte outside a checked context.
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,float) -> char
        internal override void Op(float[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : (float) 0;
                var nullValue = _resultColumn.NullValue.charValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // Truncation of the float sum gives the code unit: 32.5f + 32.9f is 65.4f,
                    // stored as 'A'.
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,float) -> double
        /// <summary>
        /// Widening happens after the float add, so the stored value carries float rounding, not
        /// double.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : (float) 0;
                var nullValue = _resultColumn.NullValue.doubleValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // Both sides are float, so the sum is rounded to float and then widened. 0.1f
                    // + 0.2f is stored as about 0.30000001.
                    res[i] = col1[i] + col2[i];
                }
            }
        }
        #endregion
        #region Auto-gen optimized loops (float,float) -> float
        internal override void Op(float[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : (float) 0;
                var nullValue = _resultColumn.NullValue.floatValue;

                for (var i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                        res[i] = nullValue;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; ++i)
                {                    
                    if (_cancelled) break;
                    
                    // The explicit cast rounds the sum to float precision before it is stored.
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }
        #endregion
    }
}
