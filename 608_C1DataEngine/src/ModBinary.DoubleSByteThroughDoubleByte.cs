namespace C1.DataEngine
{
    using SmartAssembly.Attributes;

    /// <summary>
    /// Computes col1 % col2 row by row for a double dividend and an integral divisor, writing into
    /// a result array of the overload's type. Every overload follows the same rules. A row whose
    /// input equals its column's null marker gets the result column's null marker. Every other row
    /// gets the remainder cast to the result type. A cancel stops the loop before the next row is
    /// written.
    /// </summary>
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal partial class ModBinary : BinaryOperation
    {
        /// <summary>
        /// The divisor is widened to double, so this is a floating-point remainder whose sign
        /// follows col1: 7.5 % 2 is 1.5, -7.5 % 2 is -1.5, and 7.5 % -2 is 1.5. The int cast then
        /// drops the fraction toward zero, so 7.9 % 5 = 2.9 stores 2 and -7.9 % 5 stores -2. A zero
        /// divisor gives NaN instead of throwing DivideByZeroException. A finite remainder is
        /// smaller in magnitude than |col2|, which is at most 2^31, so once truncated it always
        /// fits an int.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, int[] col2, int[] res, int count)
        {
            // Markers are read only when the operation admits nulls. Otherwise every row is
            // computed, including rows whose values happen to equal a marker.
            if (_allowNull)
            {
                // Each input is tested on its own, so a column that disallows nulls is never
                // compared against its marker.
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                // The 0 is only a placeholder. The && with allowCheck keeps it from ever being
                // compared, so a real 0 in the data is not taken for null.
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                int nullCheck2 = allowCheck2 ? _columns[1].NullValue.intValue : 0;
                // The markers are read once before the loop, so the per-row work is two
                // comparisons and a remainder.
                int resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    // This is checked before row i is written. On cancel, rows before i keep their
                    // computed values and res keeps whatever it held from row i onward.
                    if (_cancelled) return;
                    // The null test runs before the remainder, so a divisor equal to its column's
                    // marker yields resultNull rather than a remainder. If that marker is 0, zero
                    // divisors become null rows instead of NaN. Because || short-circuits, col2[i]
                    // is not examined once col1[i] is found null.
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else
            {
                // The cancel rule is the same as in the null branch: the loop condition is checked
                // before each row, so rows from the cancel point on stay unwritten.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// This is the int-result steps, narrowed to short. The truncated remainder lies strictly
        /// inside ±|col2|, so it fits a short whenever |col2| is at most 32768; 70000.5 % 40000 =
        /// 30000.5 stores 30000.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                int nullCheck2 = allowCheck2 ? _columns[1].NullValue.intValue : 0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// Narrowed to sbyte. The truncated remainder fits when |col2| is at most 128. With col1 =
        /// -300.25 and col2 = 7 the remainder is -6.25, and -6 is stored.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                int nullCheck2 = allowCheck2 ? _columns[1].NullValue.intValue : 0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// Narrowed to byte. Because the remainder takes col1's sign, it lands in 0..255 when col1
        /// is not negative and |col2| is at most 256; 515.8 % 256 = 3.8 stores 3.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                int nullCheck2 = allowCheck2 ? _columns[1].NullValue.intValue : 0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// Narrowed to char, stored as the UTF-16 code unit with that number. It stays in 0..65535
        /// when col1 is not negative and |col2| is at most 65536; 65.9 % 100 stores 65, the code
        /// unit for 'A'.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                int nullCheck2 = allowCheck2 ? _columns[1].NullValue.intValue : 0;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// The double cast changes nothing, so the fraction is kept: 10.25 % 3 stores 1.25. A zero
        /// divisor leaves NaN in that row.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                int nullCheck2 = allowCheck2 ? _columns[1].NullValue.intValue : 0;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (double)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// The remainder is rounded to the nearest float, so whole numbers above 2^24 can shift:
        /// 16777217 % 1073741824 is 16777217 and stores 16777216. A zero divisor stores float NaN.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                int nullCheck2 = allowCheck2 ? _columns[1].NullValue.intValue : 0;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (float)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// Converting double to decimal throws OverflowException for NaN. A zero divisor or an
        /// infinite col1 in a non-null row therefore ends the call with an exception: earlier rows
        /// keep their values and later rows stay unwritten. 10.5 % 4 stores 2.5m.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                int nullCheck2 = allowCheck2 ? _columns[1].NullValue.intValue : 0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// The short divisor and its marker, read as a short, are widened before comparison and
        /// division. A finite truncated remainder is below 32768 in magnitude, so it always fits a
        /// long; -100000.5 % 300 = -100.5 stores -100.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                short nullCheck2 = allowCheck2 ? _columns[1].NullValue.shortValue : (short)0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (long)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// A finite truncated remainder of a short divisor always fits an int.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                short nullCheck2 = allowCheck2 ? _columns[1].NullValue.shortValue : (short)0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// |col2| is at most 32768, so a finite truncated remainder is at most 32767 in magnitude
        /// and always fits a short; 40000.75 % 32767 = 7233.75 stores 7233.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                short nullCheck2 = allowCheck2 ? _columns[1].NullValue.shortValue : (short)0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// The result fits an sbyte when |col2| is at most 128; 250.5 % 100 = 50.5 stores 50.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                short nullCheck2 = allowCheck2 ? _columns[1].NullValue.shortValue : (short)0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// The result fits a byte when col1 is not negative and |col2| is at most 256; 999.9 % 250
        /// = 249.9 stores 249.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                short nullCheck2 = allowCheck2 ? _columns[1].NullValue.shortValue : (short)0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// A short divisor keeps the remainder below 32768 in magnitude, so the value is a valid
        /// code unit whenever col1 is not negative.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                short nullCheck2 = allowCheck2 ? _columns[1].NullValue.shortValue : (short)0;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// The fraction is kept: -5.5 % 2 stores -1.5. A zero divisor stores NaN.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                short nullCheck2 = allowCheck2 ? _columns[1].NullValue.shortValue : (short)0;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (double)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// The integer part is below 2^15 and exact in a float, so only the fraction is rounded;
        /// 0.1 % 3 stores the float nearest 0.1.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                short nullCheck2 = allowCheck2 ? _columns[1].NullValue.shortValue : (short)0;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (float)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// The decimal rule from the int-divisor overload applies: NaN from a zero divisor or an
        /// infinite col1 throws OverflowException, and rows from that point on stay unwritten.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                short nullCheck2 = allowCheck2 ? _columns[1].NullValue.shortValue : (short)0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// The sbyte divisor's marker is read as an sbyte. Finite remainders are below 128 in
        /// magnitude and always fit a long; -7.5 % -2 = -1.5 stores -1.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                sbyte nullCheck2 = allowCheck2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (long)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// A finite truncated remainder of an sbyte divisor always fits an int.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                sbyte nullCheck2 = allowCheck2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// A finite truncated remainder of an sbyte divisor always fits a short.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                sbyte nullCheck2 = allowCheck2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// |col2| is at most 128, so a finite truncated remainder is at most 127 in magnitude and
        /// always fits an sbyte; -130.2 % -128 = -2.2 stores -2.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                sbyte nullCheck2 = allowCheck2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// The result fits a byte whenever col1 is not negative, since the remainder follows col1's
        /// sign.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                sbyte nullCheck2 = allowCheck2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// The result is a valid code unit whenever col1 is not negative.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                sbyte nullCheck2 = allowCheck2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The fraction is kept: 9.75 % 4 stores 1.75. A zero divisor stores NaN.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                sbyte nullCheck2 = allowCheck2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (double)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The integer part is below 128, so only the fraction is rounded to float precision.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                sbyte nullCheck2 = allowCheck2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (float)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The decimal rule applies: NaN from a zero divisor or an infinite col1 throws
        /// OverflowException. 9.75 % 4 stores 1.75m.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                sbyte nullCheck2 = allowCheck2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The byte divisor's marker is read as a byte. The remainder follows col1's sign and stays
        /// below 255 in magnitude, so it always fits a long; 1000.5 % 255 = 235.5 stores 235.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                byte nullCheck2 = allowCheck2 ? _columns[1].NullValue.byteValue : (byte)0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (long)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// A finite truncated remainder of a byte divisor always fits an int.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                byte nullCheck2 = allowCheck2 ? _columns[1].NullValue.byteValue : (byte)0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// A finite truncated remainder of a byte divisor always fits a short.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                byte nullCheck2 = allowCheck2 ? _columns[1].NullValue.byteValue : (byte)0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The result fits an sbyte when col2 is at most 128.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                byte nullCheck2 = allowCheck2 ? _columns[1].NullValue.byteValue : (byte)0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The result fits a byte whenever col1 is not negative; 300 % 200 stores 100.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                byte nullCheck2 = allowCheck2 ? _columns[1].NullValue.byteValue : (byte)0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The result is a valid code unit whenever col1 is not negative.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                byte nullCheck2 = allowCheck2 ? _columns[1].NullValue.byteValue : (byte)0;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The fraction is kept: 7.5 % 2 stores 1.5. A zero byte divisor stores NaN.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                byte nullCheck2 = allowCheck2 ? _columns[1].NullValue.byteValue : (byte)0;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (double)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The integer part is below 255, so only the fraction is rounded to float precision.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                byte nullCheck2 = allowCheck2 ? _columns[1].NullValue.byteValue : (byte)0;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (float)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// A zero byte divisor or an infinite col1 in a non-null row gives NaN, and converting it
        /// to decimal throws OverflowException.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowCheck1 = _columns[0].AllowNull;
                bool allowCheck2 = _columns[1].AllowNull;
                double nullCheck1 = allowCheck1 ? _columns[0].NullValue.doubleValue : 0;
                byte nullCheck2 = allowCheck2 ? _columns[1].NullValue.byteValue : (byte)0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) return;
                    if ((allowCheck1 && nullCheck1 == col1[i]) ||
                        (allowCheck2 && nullCheck2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
            }
        }
    }
}
