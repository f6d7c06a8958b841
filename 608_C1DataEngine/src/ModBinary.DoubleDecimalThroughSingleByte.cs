namespace C1.DataEngine
{
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class ModBinary : BinaryOperation
    {
        /// <summary>
        /// Writes col1[i] % col2[i] into res[i] for the first count elements. The decimal divisor
        /// is first converted to double, which keeps only about 15 to 17 significant digits. The
        /// remainder's sign follows the dividend: -7.5 % 2 gives -1.5, which truncates to -1. A
        /// zero divisor gives NaN instead of throwing. All three arrays must hold at least count
        /// elements.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, sbyte[] res, int count)
        {
            // When _allowNull is false, the per-column AllowNull flags and markers are never read,
            // and every row goes through the plain remainder loop below.
            if (_allowNull)
            {
                // A column only contributes a null test if its own AllowNull is set. If _allowNull
                // is set but neither column allows nulls, every row is still computed.
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                // When a column does not allow nulls, its marker is left as 0. The a1 and a2 tests
                // in the row check make sure that 0 never matches, so genuine zeros are still
                // computed.
                double a1n = a1 ? _columns[0].NullValue.doubleValue : 0;
                decimal a2n = a2 ? _columns[1].NullValue.decimalValue : 0;
                // The result marker is read once, before the loop. Every null row gets this same
                // value, so it must fit the result type chosen for this overload.
                sbyte resn = _resultColumn.NullValue.sbyteValue;
                // _cancelled is read before every element. When it becomes true, res[i] and all
                // later entries keep whatever they held before, so a cancelled result is only
                // partly written.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A row is null if either input equals its column's marker. The comparison is
                    // exact ==, so a value that differs from the marker in any digit is treated as
                    // data. Decimal equality ignores scale, so 1.0m matches a marker of 1m.
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
                    else
                        res[i] = (sbyte)(col1[i] % (double)col2[i]);
                }
            }
            else
            {
                // No marker test is made on this path. A value that happens to equal a column's
                // null marker is divided like any other value.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % (double)col2[i]);
            }
        }
        /// <summary>
        /// A byte result holds only 0 to 255, so only non-negative remainders below 256 convert to
        /// a defined value. For example, 300.5 % 1000 gives 300.5, which is out of range. A NaN
        /// from a zero divisor has no defined integer value either.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                double a1n = a1 ? _columns[0].NullValue.doubleValue : 0;
                decimal a2n = a2 ? _columns[1].NullValue.decimalValue : 0;
                byte resn = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
                    else
                        res[i] = (byte)(col1[i] % (double)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % (double)col2[i]);
            }
        }
        /// <summary>
        /// The remainder is narrowed through ushort, which has the same 16-bit width as char. A
        /// negative remainder such as -3, or one of 65536 or more, is outside ushort's range. The
        /// C# conversion result is then unspecified in an unchecked context and throws
        /// OverflowException in a checked one.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                double a1n = a1 ? _columns[0].NullValue.doubleValue : 0;
                decimal a2n = a2 ? _columns[1].NullValue.decimalValue : 0;
                char resn = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
                    else
                        res[i] = (char)(ushort)(col1[i] % (double)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(ushort)(col1[i] % (double)col2[i]);
            }
        }
        /// <summary>
        /// The remainder is computed in double and stored unchanged, so NaN from a zero divisor and
        /// the dividend's sign both reach the output as they are.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                double a1n = a1 ? _columns[0].NullValue.doubleValue : 0;
                decimal a2n = a2 ? _columns[1].NullValue.decimalValue : 0;
                double resn = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
                    else
                        res[i] = (double)(col1[i] % (double)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] % (double)col2[i]);
            }
        }
        /// <summary>
        /// The double remainder is rounded to float on store. For example, a remainder of 0.1 is
        /// stored as the nearest float, 0.100000001490116.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                double a1n = a1 ? _columns[0].NullValue.doubleValue : 0;
                decimal a2n = a2 ? _columns[1].NullValue.decimalValue : 0;
                float resn = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
                    else
                        res[i] = (float)(col1[i] % (double)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % (double)col2[i]);
            }
        }
        /// <summary>
        /// Converting the double remainder to decimal throws OverflowException when it is NaN or
        /// infinite. That happens with a zero divisor or an infinite dividend. Null-marked rows are
        /// skipped before the division, so they never throw.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                double a1n = a1 ? _columns[0].NullValue.doubleValue : 0;
                decimal a2n = a2 ? _columns[1].NullValue.decimalValue : 0;
                decimal resn = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
                    else
                        res[i] = (decimal)(col1[i] % (double)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % (double)col2[i]);
            }
        }
        /// <summary>
        /// The long divisor is converted to float before the remainder is taken, so divisors above
        /// 2^24 can round. For example, 16777217 becomes 16777216f, and 16777217.0f % 16777217
        /// yields 0 rather than the exact result. The remainder is then truncated toward zero into
        /// long.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                // The divisor column's marker is compared as long against the raw long values,
                // before any conversion to float, so the test is exact even above 2^24.
                long a2n = a2 ? _columns[1].NullValue.longValue : 0;
                long resn = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        /// The float remainder is truncated toward zero into int. A remainder outside the int
        /// range, or NaN from a zero divisor, has no defined int value in an unchecked conversion.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                long a2n = a2 ? _columns[1].NullValue.longValue : 0;
                int resn = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        /// The result holds -32768 to 32767. Remainders are smaller in magnitude than the divisor,
        /// so a divisor above 32768 in magnitude can give a value that does not fit.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                long a2n = a2 ? _columns[1].NullValue.longValue : 0;
                short resn = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        /// The result holds -128 to 127. For example, 200.5f % 1000 gives 200.5, which does not
        /// fit, while 10.5f % 4 gives 2.5, which truncates to 2.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                long a2n = a2 ? _columns[1].NullValue.longValue : 0;
                sbyte resn = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        internal override void Op(float[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                long a2n = a2 ? _columns[1].NullValue.longValue : 0;
                byte resn = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        /// The ushort step limits results to 0 to 65535. A negative dividend gives a negative
        /// remainder, which falls outside that range.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                long a2n = a2 ? _columns[1].NullValue.longValue : 0;
                char resn = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
                    else
                        res[i] = (char)(ushort)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(ushort)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// The remainder is computed in float and only then widened, so the double output carries
        /// float precision. For example, 0.1f % 1 stores 0.10000000149011612.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                long a2n = a2 ? _columns[1].NullValue.longValue : 0;
                double resn = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        internal override void Op(float[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                long a2n = a2 ? _columns[1].NullValue.longValue : 0;
                float resn = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        /// The float remainder converts to decimal with about seven significant digits. NaN or
        /// infinity, from a zero divisor or an infinite dividend, throws OverflowException.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                long a2n = a2 ? _columns[1].NullValue.longValue : 0;
                decimal resn = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        /// The int divisor is converted to float before the remainder is taken, so divisors above
        /// 2^24 in magnitude can round to a neighbouring float. Smaller divisors are exact. The
        /// float remainder is truncated toward zero into long.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                int a2n = a2 ? _columns[1].NullValue.intValue : 0;
                long resn = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        /// The int divisor is widened to float. Divisors up to 2^24 in magnitude are exact; larger
        /// ones may round before the remainder is taken.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                int a2n = a2 ? _columns[1].NullValue.intValue : 0;
                int resn = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        internal override void Op(float[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                int a2n = a2 ? _columns[1].NullValue.intValue : 0;
                short resn = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        internal override void Op(float[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                int a2n = a2 ? _columns[1].NullValue.intValue : 0;
                sbyte resn = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        internal override void Op(float[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                int a2n = a2 ? _columns[1].NullValue.intValue : 0;
                byte resn = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        internal override void Op(float[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                int a2n = a2 ? _columns[1].NullValue.intValue : 0;
                char resn = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
                    else
                        res[i] = (char)(ushort)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(ushort)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// The remainder is computed in float and then widened to double, so the output has float
        /// precision and not double precision.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                int a2n = a2 ? _columns[1].NullValue.intValue : 0;
                double resn = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        /// The remainder stays in float with no further rounding. NaN from a zero divisor is stored
        /// as it is.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                int a2n = a2 ? _columns[1].NullValue.intValue : 0;
                float resn = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        /// Converting a NaN remainder from a zero divisor to decimal throws OverflowException.
        /// Null-marked rows are filtered out first and never reach the conversion.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                int a2n = a2 ? _columns[1].NullValue.intValue : 0;
                decimal resn = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        /// Every short divisor fits exactly in float, so only the float dividend limits precision
        /// here. A zero divisor still gives NaN.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                // The (short)0 cast keeps the conditional typed short. Without it, the conditional
                // is typed int and cannot be assigned to a short local.
                short a2n = a2 ? _columns[1].NullValue.shortValue : (short)0;
                long resn = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        /// The float remainder is truncated toward zero into int. For example, -9.75f % 4 gives
        /// -1.75, which is stored as -1.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                short a2n = a2 ? _columns[1].NullValue.shortValue : (short)0;
                int resn = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        /// Because every short divisor is exact in float, a remainder smaller in magnitude than the
        /// divisor always fits the short result. NaN from a zero divisor is the only case that does
        /// not fit.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                short a2n = a2 ? _columns[1].NullValue.shortValue : (short)0;
                short resn = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        /// Short divisors up to 32767 can give remainders far outside -128 to 127. For example,
        /// 500.5f % 1000 gives 500.5, which does not fit.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                short a2n = a2 ? _columns[1].NullValue.shortValue : (short)0;
                sbyte resn = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        internal override void Op(float[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                short a2n = a2 ? _columns[1].NullValue.shortValue : (short)0;
                byte resn = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        /// A negative float dividend gives a negative remainder, which has no defined ushort value
        /// before it becomes a char.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                short a2n = a2 ? _columns[1].NullValue.shortValue : (short)0;
                char resn = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
                    else
                        res[i] = (char)(ushort)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(ushort)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// The short divisor is exact in float, but the remainder is still computed in float before
        /// widening, so the output carries float precision.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                short a2n = a2 ? _columns[1].NullValue.shortValue : (short)0;
                double resn = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        internal override void Op(float[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                short a2n = a2 ? _columns[1].NullValue.shortValue : (short)0;
                float resn = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        /// A zero divisor gives NaN, and converting NaN to decimal throws OverflowException for
        /// that row.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                short a2n = a2 ? _columns[1].NullValue.shortValue : (short)0;
                decimal resn = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        /// Every sbyte divisor is exact in float, and the remainder is always smaller in magnitude
        /// than 128, so it fits long unless the divisor is zero.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                // The (sbyte)0 cast keeps the conditional typed sbyte. An uncast 0 would make it
                // int and the assignment would not compile.
                sbyte a2n = a2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                long resn = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        internal override void Op(float[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                sbyte a2n = a2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                int resn = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        internal override void Op(float[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                sbyte a2n = a2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                short resn = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        /// The remainder is smaller in magnitude than the divisor, at most 128, so the result is
        /// within -127 to 127 after truncation. A divisor of zero gives NaN, which has no defined
        /// sbyte value.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                sbyte a2n = a2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                sbyte resn = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        /// A negative dividend gives a negative remainder. For example, -5.5f % 3 gives -2.5, which
        /// lies outside 0 to 255.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                sbyte a2n = a2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                byte resn = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        /// A negative remainder has no defined ushort value, so only non-negative dividends convert
        /// to a defined char.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                sbyte a2n = a2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                char resn = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
                    else
                        res[i] = (char)(ushort)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(ushort)(col1[i] % col2[i]);
            }
        }
        internal override void Op(float[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                sbyte a2n = a2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                double resn = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        internal override void Op(float[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                sbyte a2n = a2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                float resn = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        /// Converting the float remainder to decimal throws OverflowException on NaN, which a zero
        /// divisor produces.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                sbyte a2n = a2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                decimal resn = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
        /// Byte divisors from 0 to 255 are exact in float. A zero byte divisor gives NaN, which has
        /// no defined long value in an unchecked conversion.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;
                float a1n = a1 ? _columns[0].NullValue.floatValue : 0;
                // The (byte)0 cast keeps the conditional typed byte. Without it the conditional is
                // int and cannot be assigned to a byte local.
                byte a2n = a2 ? _columns[1].NullValue.byteValue : (byte)0;
                long resn = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && a1n == col1[i]) || (a2 && a2n == col2[i]))
                        res[i] = resn;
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
    }
}
