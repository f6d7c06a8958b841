using C1.DataEngine;

namespace C1.DataEngine
{
    /// <summary>
    /// Adds two columns element by element into a result column, with one Op overload for each
    /// combination of input and result element types. In this file the first input is always int or
    /// short. The second is char, double, float, decimal, long or int. The inputs come from
    /// _columns[0] and _columns[1], and the result marker comes from _resultColumn. All of these
    /// are inherited from BinaryOperation, because the class is not partial.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class AdditionBinary : BinaryOperation
    {
        /// <summary>
        /// Every overload writes res[0..count) from the same index in both inputs. All three arrays
        /// need at least count elements, and a count of zero or less writes nothing. Here the char
        /// widens to int, and in an unchecked context the byte cast keeps the low 8 bits of the
        /// sum: 250 + 'A' (65) = 315 stores 59.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                // The per-column flags are read once before the loop, so changes to them made
                // while Op runs are not seen.
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                // The marker defaults to 0 when a column has no nulls. The cb1 guard in the loop
                // is what stops a genuine 0 from being read as null, so the guard and this default
                // must change together.
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                char nv2 = cb2 ? _columns[1].NullValue.charValue : '\0';
                // The result marker is read whether or not _resultColumn itself allows nulls, and
                // it is written unchanged into every null row.
                byte nvr = _resultColumn.NullValue.byteValue;

                // _cancelled is checked before every row. After a cancel, every row from the stop
                // point up to count keeps whatever res held before, and nothing in res marks where
                // the loop stopped.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A row is null if either operand equals its own column's marker. The markers
                    // are matched on the raw input values, before any addition or conversion.
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }

                // Returning here keeps the plain loop below from overwriting the markers written
                // above with raw sums.
                return;
            }

            // Without null markers, every value is added as an ordinary number, including one that
            // happens to equal a column's marker.
            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (byte)(col1[i] + col2[i]);
        }
#endif

        /// <summary>
        /// In an unchecked context, the char cast keeps the low 16 bits of the int sum. 70000 + 'A'
        /// (65) = 70065 stores char code 4529.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                char nv2 = cb2 ? _columns[1].NullValue.charValue : '\0';
                char nvr = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (char)(col1[i] + col2[i]);
        }
#endif

        /// <summary>
        /// Every int converts exactly to double, so -5 + 'A' stores 60.0.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                char nv2 = cb2 ? _columns[1].NullValue.charValue : '\0';
                double nvr = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = col1[i] + col2[i];
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = col1[i] + col2[i];
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(int[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                char nv2 = cb2 ? _columns[1].NullValue.charValue : '\0';
                float nvr = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = col1[i] + col2[i];
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = col1[i] + col2[i];
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(int[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                char nv2 = cb2 ? _columns[1].NullValue.charValue : '\0';
                decimal nvr = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (decimal)(col1[i] + col2[i]);
        }
#endif

        /// <summary>
        /// An int plus a double is computed in double, and the long cast truncates toward zero. 3 +
        /// 2.7 = 5.7 stores 5, and -3 + 0.5 = -2.5 stores -2.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                // The marker comparison uses double equality. A NaN marker never matches any row,
                // because NaN is unequal to itself. 0.0 and -0.0 do count as equal.
                double nv2 = cb2 ? _columns[1].NullValue.doubleValue : 0d;
                long nvr = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (long)(col1[i] + col2[i]);
        }
#endif

        /// <summary>
        /// The cast truncates toward zero. In an unchecked context, a double sum outside the int
        /// range, or NaN, gives an unspecified int.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                double nv2 = cb2 ? _columns[1].NullValue.doubleValue : 0d;
                int nvr = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (int)(col1[i] + col2[i]);
        }
#endif

        /// <summary>
        /// 100 + 0.9 stores 100. In an unchecked context, a sum outside -32768..32767 gives an
        /// unspecified value, not a wrapped one.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                double nv2 = cb2 ? _columns[1].NullValue.doubleValue : 0d;
                short nvr = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (short)(col1[i] + col2[i]);
        }
#endif

        /// <summary>
        /// The sbyte range is -128..127. -1 + -0.5 = -1.5 stores -1.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                double nv2 = cb2 ? _columns[1].NullValue.doubleValue : 0d;
                sbyte nvr = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (sbyte)(col1[i] + col2[i]);
        }
#endif

        /// <summary>
        /// 1 + -1.5 = -0.5 truncates to 0 and stores 0. -2 + 0.5 = -1.5 truncates to -1, which is
        /// outside the byte range, so the value stored is unspecified in an unchecked context.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                double nv2 = cb2 ? _columns[1].NullValue.doubleValue : 0d;
                byte nvr = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (byte)(col1[i] + col2[i]);
        }
#endif

        /// <summary>
        /// The truncated sum becomes a UTF-16 code unit, so 64 + 1.5 = 65.5 stores 'A'.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                double nv2 = cb2 ? _columns[1].NullValue.doubleValue : 0d;
                char nvr = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (char)(col1[i] + col2[i]);
        }
#endif

        /// <summary>
        /// Both operands convert exactly to double, so the only rounding is that of the double
        /// addition itself.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                double nv2 = cb2 ? _columns[1].NullValue.doubleValue : 0d;
                double nvr = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = col1[i] + col2[i];
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = col1[i] + col2[i];
        }
#endif

        /// <summary>
        /// The double sum is rounded to the nearest float. 16777216 + 1.0 = 16777217.0 stores
        /// 16777216f.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                double nv2 = cb2 ? _columns[1].NullValue.doubleValue : 0d;
                float nvr = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (float)(col1[i] + col2[i]);
        }
#endif

        /// <summary>
        /// Converting a double to decimal throws OverflowException if the sum is NaN, infinite or
        /// beyond decimal's range, whatever the checked setting. Rows before the failing one are
        /// already written.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                double nv2 = cb2 ? _columns[1].NullValue.doubleValue : 0d;
                decimal nvr = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (decimal)(col1[i] + col2[i]);
        }

        /// <summary>
        /// An int plus a float is computed in float, so the int operand is rounded first. 16777217
        /// + 0f gives 16777216f, which is stored as 16777216.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                float nv2 = cb2 ? _columns[1].NullValue.floatValue : 0f;
                long nvr = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (long)(col1[i] + col2[i]);
        }

        /// <summary>
        /// The float sum truncates toward zero, so 7 + 0.99f stores 7. Ints above 2^24 in magnitude
        /// can already be off by rounding before the add.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                float nv2 = cb2 ? _columns[1].NullValue.floatValue : 0f;
                int nvr = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (int)(col1[i] + col2[i]);
        }

        /// <summary>
        /// Truncation goes toward zero, so 5 + -5.5f = -0.5f stores 0.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                float nv2 = cb2 ? _columns[1].NullValue.floatValue : 0f;
                short nvr = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (short)(col1[i] + col2[i]);
        }

        /// <summary>
        /// In an unchecked context, a float sum outside -128..127 gives an unspecified value, not a
        /// wrapped one.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                float nv2 = cb2 ? _columns[1].NullValue.floatValue : 0f;
                sbyte nvr = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (sbyte)(col1[i] + col2[i]);
        }

        /// <summary>
        /// 254 + 1.75f = 255.75f stores 255.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                float nv2 = cb2 ? _columns[1].NullValue.floatValue : 0f;
                byte nvr = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (byte)(col1[i] + col2[i]);
        }

        /// <summary>
        /// 65 + 0.5f stores 'A'.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                float nv2 = cb2 ? _columns[1].NullValue.floatValue : 0f;
                char nvr = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (char)(col1[i] + col2[i]);
        }

        /// <summary>
        /// The add is done in float and only then widened, so the double result carries float
        /// precision. 1 + 0.1f stores about 1.10000002, not 1.1.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                float nv2 = cb2 ? _columns[1].NullValue.floatValue : 0f;
                double nvr = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = col1[i] + col2[i];
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = col1[i] + col2[i];
        }

        internal override void Op(int[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                float nv2 = cb2 ? _columns[1].NullValue.floatValue : 0f;
                float nvr = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (float)(col1[i] + col2[i]);
        }

        /// <summary>
        /// Converting a float to decimal throws OverflowException for a NaN, infinite or
        /// out-of-range sum, whatever the checked setting.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                float nv2 = cb2 ? _columns[1].NullValue.floatValue : 0f;
                decimal nvr = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (decimal)(col1[i] + col2[i]);
        }

        internal override void Op(int[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                decimal nv2 = cb2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                long nvr = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The decimal operand is compared with its marker at full precision, but the
                    // sum drops its fraction first. For example, (int)2.9m is 2 and (int)-2.9m is
                    // -2, so 5 + 2.9m stores 7. A decimal outside the int range throws
                    // OverflowException here whatever the checked setting.
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (long)(col1[i] + (int)col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (long)(col1[i] + (int)col2[i]);
        }

        /// <summary>
        /// The fraction of the decimal operand is dropped before an int add, so 10 + -0.5m stores
        /// 10.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                decimal nv2 = cb2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                int nvr = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = col1[i] + (int)col2[i];
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = col1[i] + (int)col2[i];
        }

        /// <summary>
        /// The int sum 30000 + 10000m = 40000 keeps its low 16 bits and stores -25536.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                decimal nv2 = cb2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                short nvr = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (short)(col1[i] + (int)col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (short)(col1[i] + (int)col2[i]);
        }

        /// <summary>
        /// 127 + 1m = 128 stores -128.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                decimal nv2 = cb2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                sbyte nvr = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (sbyte)(col1[i] + (int)col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (sbyte)(col1[i] + (int)col2[i]);
        }

        /// <summary>
        /// -1.5m truncates to -1, so 0 + -1.5m gives -1, which stores 255.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                decimal nv2 = cb2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                byte nvr = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (byte)(col1[i] + (int)col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (byte)(col1[i] + (int)col2[i]);
        }

        /// <summary>
        /// 65 + 0.7m gives 65 and stores 'A'.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                decimal nv2 = cb2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                char nvr = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (char)(col1[i] + (int)col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (char)(col1[i] + (int)col2[i]);
        }

        /// <summary>
        /// The sum is formed in decimal and then converted to double, so 1 + 0.5m stores 1.5.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                decimal nv2 = cb2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                double nvr = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (double)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (double)(col1[i] + col2[i]);
        }

        /// <summary>
        /// The int sum rounds when converted to float above 2^24. 16777216 + 1m stores 16777216f.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                decimal nv2 = cb2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                float nvr = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = col1[i] + (int)col2[i];
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = col1[i] + (int)col2[i];
        }

        /// <summary>
        /// The int widens to decimal and the add is done in decimal, so 1 + 2.5m gives 3.5m.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                int nv1 = cb1 ? _columns[0].NullValue.intValue : 0;
                decimal nv2 = cb2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
                decimal nvr = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = col1[i] + col2[i];
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = col1[i] + col2[i];
        }

        /// <summary>
        /// The short widens to long, and in an unchecked context the long sum wraps at the long
        /// range. 1 + 9223372036854775807 stores -9223372036854775808.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                short nv1 = cb1 ? _columns[0].NullValue.shortValue : (short)0;
                long nv2 = cb2 ? _columns[1].NullValue.longValue : 0L;
                long nvr = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (long)(col1[i] + col2[i]);
        }

        /// <summary>
        /// The int result keeps the low 32 bits of the long sum. 1 + 4294967296 stores 1.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                short nv1 = cb1 ? _columns[0].NullValue.shortValue : (short)0;
                long nv2 = cb2 ? _columns[1].NullValue.longValue : 0L;
                int nvr = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (int)(col1[i] + col2[i]);
        }

        /// <summary>
        /// The short result keeps the low 16 bits, so 1 + 65535 = 65536 stores 0.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                short nv1 = cb1 ? _columns[0].NullValue.shortValue : (short)0;
                long nv2 = cb2 ? _columns[1].NullValue.longValue : 0L;
                short nvr = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (short)(col1[i] + col2[i]);
        }

        /// <summary>
        /// The sbyte result keeps the low 8 bits, so -1 + 256 = 255 stores -1.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                short nv1 = cb1 ? _columns[0].NullValue.shortValue : (short)0;
                long nv2 = cb2 ? _columns[1].NullValue.longValue : 0L;
                sbyte nvr = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (sbyte)(col1[i] + col2[i]);
        }

        /// <summary>
        /// 100 + 200 = 300 stores 44.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                short nv1 = cb1 ? _columns[0].NullValue.shortValue : (short)0;
                long nv2 = cb2 ? _columns[1].NullValue.longValue : 0L;
                byte nvr = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (byte)(col1[i] + col2[i]);
        }

        /// <summary>
        /// 65 + 65536 = 65601 stores 'A'.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                short nv1 = cb1 ? _columns[0].NullValue.shortValue : (short)0;
                long nv2 = cb2 ? _columns[1].NullValue.longValue : 0L;
                char nvr = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (char)(col1[i] + col2[i]);
        }

        /// <summary>
        /// A long converts exactly to double only up to 2^53. 0 + 9007199254740993 stores
        /// 9007199254740992.0.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                short nv1 = cb1 ? _columns[0].NullValue.shortValue : (short)0;
                long nv2 = cb2 ? _columns[1].NullValue.longValue : 0L;
                double nvr = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = col1[i] + col2[i];
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = col1[i] + col2[i];
        }

        /// <summary>
        /// A long converts exactly to float only up to 2^24. 0 + 16777217 stores 16777216f.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                short nv1 = cb1 ? _columns[0].NullValue.shortValue : (short)0;
                long nv2 = cb2 ? _columns[1].NullValue.longValue : 0L;
                float nvr = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = col1[i] + col2[i];
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = col1[i] + col2[i];
        }

        /// <summary>
        /// The long sum converts exactly to decimal, but any wrap at the long range has already
        /// happened by then.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                short nv1 = cb1 ? _columns[0].NullValue.shortValue : (short)0;
                long nv2 = cb2 ? _columns[1].NullValue.longValue : 0L;
                decimal nvr = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (decimal)(col1[i] + col2[i]);
        }

        /// <summary>
        /// The short widens to long before the add, so a sum past the int range is kept. For
        /// example, 1 + 2147483647 gives 2147483648.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                short nv1 = cb1 ? _columns[0].NullValue.shortValue : (short)0;
                int nv2 = cb2 ? _columns[1].NullValue.intValue : 0;
                long nvr = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (long)col1[i] + col2[i];
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (long)col1[i] + col2[i];
        }

        /// <summary>
        /// In an unchecked context, a sum past the int range wraps. 32767 + 2147483647 stores
        /// -2147450882.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                short nv1 = cb1 ? _columns[0].NullValue.shortValue : (short)0;
                int nv2 = cb2 ? _columns[1].NullValue.intValue : 0;
                int nvr = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (int)(col1[i] + col2[i]);
        }

        /// <summary>
        /// The short result keeps the low 16 bits of the int sum. -32768 + -1 = -32769 stores
        /// 32767.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var cb1 = _columns[0].AllowNull;
                var cb2 = _columns[1].AllowNull;
                short nv1 = cb1 ? _columns[0].NullValue.shortValue : (short)0;
                int nv2 = cb2 ? _columns[1].NullValue.intValue : 0;
                short nvr = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((cb1 && nv1 == col1[i]) || (cb2 && nv2 == col2[i]))
                        res[i] = nvr;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }

                return;
            }

            for (int i = 0; i < count && !_cancelled; i++)
                res[i] = (short)(col1[i] + col2[i]);
        }

    }
}
