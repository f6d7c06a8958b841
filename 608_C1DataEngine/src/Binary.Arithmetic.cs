/*
 * Multiplies two typed input columns element by element and writes each product, cast to the
 * result column's element type, into a result array. Each Op overload handles one combination of
 * left type (char or double), right type and result type. Each overload chooses once between two
 * loops. One loop tests each element against the null sentinels of the input columns and writes
 * the result column's sentinel for those elements. The other loop multiplies every element. Every
 * overload reads state it inherits from BinaryOperation: _allowNull, _columns, _resultColumn and
 * the _cancelled flag it polls before each element.
 */
namespace C1.DataEngine
{
    using System.Reflection;
    using SmartAssembly.Attributes;

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType()]
    internal class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// Multiplies col1[i] by col2[i] for i from 0 up to count. The char is widened to its
        /// UTF-16 code unit as a double, and the double product is truncated toward zero into res.
        /// For example, 65 × 1.5 = 97.5 stores 97. All three arrays must hold at least count
        /// elements, or indexing throws IndexOutOfRangeException. A count of zero or less writes
        /// nothing. No range check is made, so a product outside int range is left to C#'s
        /// double-to-int conversion rules.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, int[] res, int count)
        {
            // _allowNull is tested once per call, not per element. When it is off, the loop
            // without sentinel tests runs, and a sentinel-valued input is multiplied like any
            // other value.
            if ((_allowNull))
            {
                // The code pairs _columns[0] with col1 and _columns[1] with col2. A side whose
                // column disallows nulls is never tested against a sentinel.
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                // When the left column disallows nulls, '\0' is only a placeholder. The
                // short-circuit on c1Null keeps it from being compared, so a real '\0' element in
                // col1 is still multiplied.
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                double v2Null = (c2Null) ? _columns[1].NullValue.doubleValue : 0;
                // The result sentinel is read whenever _allowNull is set, even if neither input
                // column allows nulls. It is taken as intValue to match the element type of res.
                int vRNull = _resultColumn.NullValue.intValue;
                // _cancelled is checked before every element. If it becomes true partway through,
                // the loop stops and res keeps whatever it already held from that index on.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // && binds tighter than ||, so an element becomes null when either side is
                    // nullable and equals its own sentinel. The comparison is exact ==, so a NaN
                    // sentinel on the double side would never match, because NaN is unequal to
                    // everything.
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (int)(col1[i] * col2[i]);
                }
            }
            else
            {
                // Same arithmetic as the nullable branch, but NullValue is never read and no
                // element is replaced by a sentinel.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Same pattern as the int overload, but the truncated product is stored as short. For
        /// example, a code unit of 200 times 2.5 gives 500.0 and stores 500. Products outside
        /// -32768 to 32767 are not clamped by this code.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, short[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                double v2Null = (c2Null) ? _columns[1].NullValue.doubleValue : 0;
                // The sentinel is read as shortValue, so it has the same element type as res.
                short vRNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The double product is truncated into sbyte, which holds -128 to 127. For example, 50 ×
        /// 2.4 = 120.0 stores 120, while 65 × 2.0 = 130.0 lies outside that range and is not
        /// clamped here.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, sbyte[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                double v2Null = (c2Null) ? _columns[1].NullValue.doubleValue : 0;
                sbyte vRNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The double product is truncated into byte (0 to 255). Char code units are never
        /// negative, so a negative product can only come from a negative col2 element.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, byte[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                double v2Null = (c2Null) ? _columns[1].NullValue.doubleValue : 0;
                byte vRNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A left element equal to the char sentinel marks the row null even when
                    // col2[i] is an ordinary number, and the other way round.
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The double product is truncated back to a char code unit. For example, 40 × 2.0 = 80.0
        /// stores code unit 80, and a fractional part such as in 33.9 is dropped.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, char[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                double v2Null = (c2Null) ? _columns[1].NullValue.doubleValue : 0;
                char vRNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The cast is a no-op because char times double already yields a double. Nothing is
        /// truncated, so 65 × 1.5 stores 97.5.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, double[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                double v2Null = (c2Null) ? _columns[1].NullValue.doubleValue : 0;
                double vRNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (double)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The double product is narrowed to float, rounding to the nearest float. A magnitude
        /// beyond float's range becomes positive or negative infinity instead of throwing.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, float[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                double v2Null = (c2Null) ? _columns[1].NullValue.doubleValue : 0;
                float vRNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (float)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Converting the double product to decimal throws OverflowException for NaN, infinity or
        /// magnitudes beyond decimal range. An exception ends the loop with earlier res entries
        /// already written and later ones untouched.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, decimal[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                double v2Null = (c2Null) ? _columns[1].NullValue.doubleValue : 0;
                decimal vRNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Here the char is widened to float, so the multiplication runs in float precision before
        /// being truncated to long. For example, 65 × 1.5f = 97.5f stores 97. Float keeps about
        /// seven significant digits, so large col2 values lose their low digits before the cast.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, long[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                // The right column's sentinel is read as floatValue and compared exactly with each
                // col2 element, as in the double overloads.
                float v2Null = (c2Null) ? _columns[1].NullValue.floatValue : 0;
                long vRNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The float product is truncated toward zero into int. For example, 10 × -0.7f gives about
        /// -7.0 and stores -7 or -6, depending on how the float rounded just below or above -7.
        /// Such near-integer products should not be relied on to land exactly.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, int[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                float v2Null = (c2Null) ? _columns[1].NullValue.floatValue : 0;
                int vRNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (int)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The float product is truncated into short with no range check. Any fractional part from
        /// col2 is dropped before storage.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, short[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                float v2Null = (c2Null) ? _columns[1].NullValue.floatValue : 0;
                short vRNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Same as the other float-to-integer overloads, but the target is sbyte. Products from
        /// -128 to 127 survive truncation unchanged apart from their fraction.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, sbyte[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                float v2Null = (c2Null) ? _columns[1].NullValue.floatValue : 0;
                sbyte vRNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The float product is truncated into byte. With a non-negative col2, only products below
        /// 256 fit the 0 to 255 range.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, byte[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                float v2Null = (c2Null) ? _columns[1].NullValue.floatValue : 0;
                byte vRNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The float product is truncated to a char code unit. For example, 50 × 1.3f gives about
        /// 65.0 and stores code unit 65 only if the float result is not just below 65.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, char[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                float v2Null = (c2Null) ? _columns[1].NullValue.floatValue : 0;
                char vRNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The product is computed in float and only then widened to double. The stored value
        /// therefore carries float precision and may differ from multiplying the same inputs in
        /// double.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, double[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                float v2Null = (c2Null) ? _columns[1].NullValue.floatValue : 0;
                double vRNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (double)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Both the arithmetic and the result are float, so the cast changes nothing. A product too
        /// large for float becomes infinity rather than throwing.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, float[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                float v2Null = (c2Null) ? _columns[1].NullValue.floatValue : 0;
                float vRNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (float)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The float product is converted to decimal, which throws OverflowException for NaN or
        /// infinity in col2-driven products. The loop then stops with the elements before the
        /// failing one already written.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, decimal[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                float v2Null = (c2Null) ? _columns[1].NullValue.floatValue : 0;
                decimal vRNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The char widens to decimal without loss, so the multiplication is decimal arithmetic.
        /// The explicit decimal-to-long conversion truncates toward zero, so 65 × 1.5m = 97.5m
        /// stores 97. It throws OverflowException whenever the product is outside long range,
        /// whatever the checked setting.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, long[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                // Decimal == compares numeric value, not scale, so a col2 element of 1.00m matches
                // a sentinel of 1.0m.
                decimal v2Null = (c2Null) ? _columns[1].NullValue.decimalValue : 0;
                long vRNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The product goes decimal → long → int. The first step truncates and throws only outside
        /// long range. The second is an ordinary long-to-int narrowing, which in an unchecked
        /// context keeps the low 32 bits instead of raising the OverflowException a direct
        /// decimal-to-int cast would give.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, int[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                decimal v2Null = (c2Null) ? _columns[1].NullValue.decimalValue : 0;
                int vRNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (int)(long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(long)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Same two-step narrowing as the int overload, keeping the low 16 bits in an unchecked
        /// context. For example, a product of 70000.0m becomes long 70000 and then short 4464.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, short[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                decimal v2Null = (c2Null) ? _columns[1].NullValue.decimalValue : 0;
                short vRNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (short)(long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(long)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Two-step narrowing through long into sbyte. In an unchecked context a product of 200m
        /// becomes long 200 and then sbyte -56 rather than throwing.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                decimal v2Null = (c2Null) ? _columns[1].NullValue.decimalValue : 0;
                sbyte vRNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (sbyte)(long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(long)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Two-step narrowing through long into byte. In an unchecked context a product of -1.5m
        /// truncates to long -1 and is stored as byte 255.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, byte[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                decimal v2Null = (c2Null) ? _columns[1].NullValue.decimalValue : 0;
                byte vRNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (byte)(long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(long)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Two-step narrowing through long into a char code unit. The long-to-char step keeps the
        /// low 16 bits as an unsigned value in an unchecked context, so 65 × 1.0m stores 65.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, char[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                decimal v2Null = (c2Null) ? _columns[1].NullValue.decimalValue : 0;
                char vRNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (char)(long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(long)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The decimal product is converted to double. This explicit conversion does not throw; it
        /// rounds to the nearest double, so decimals with many significant digits lose precision.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, double[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                decimal v2Null = (c2Null) ? _columns[1].NullValue.decimalValue : 0;
                double vRNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (double)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The decimal product rounds to the nearest float. Decimal's whole range fits inside
        /// float's, so no infinity can result; only low digits are lost.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, float[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                decimal v2Null = (c2Null) ? _columns[1].NullValue.decimalValue : 0;
                float vRNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (float)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The cast is a no-op because char times decimal already yields decimal, so no conversion
        /// follows the multiply. A product beyond decimal range still throws OverflowException
        /// during the multiplication itself.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, decimal[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                char v1Null = (c1Null) ? _columns[0].NullValue.charValue : '\0';
                decimal v2Null = (c2Null) ? _columns[1].NullValue.decimalValue : 0;
                decimal vRNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A thrown OverflowException from the multiply leaves res filled only up to
                    // the failing element, just as a cancellation would.
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The long operand is converted to double before multiplying, so col2 values beyond 2^53
        /// in magnitude may round first. The double product is then truncated toward zero into
        /// long, so 2.5 × 3 = 7.5 stores 7.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, long[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                double v1Null = (c1Null) ? _columns[0].NullValue.doubleValue : 0;
                // The long sentinel is compared exactly with col2 as a long, before any conversion
                // to double.
                long v2Null = (c2Null) ? _columns[1].NullValue.longValue : 0;
                long vRNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The left double sentinel uses exact equality, so only elements holding
                    // precisely that value are treated as null.
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The double product is truncated into int. For example, 0.5 × 7 = 3.5 stores 3, and -0.5
        /// × 7 = -3.5 stores -3 because truncation goes toward zero.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, int[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                double v1Null = (c1Null) ? _columns[0].NullValue.doubleValue : 0;
                long v2Null = (c2Null) ? _columns[1].NullValue.longValue : 0;
                int vRNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (int)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The double product is truncated into short. The long operand still passes through
        /// double, so any precision lost there carries into the result.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, short[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                double v1Null = (c1Null) ? _columns[0].NullValue.doubleValue : 0;
                long v2Null = (c2Null) ? _columns[1].NullValue.longValue : 0;
                short vRNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The double product is truncated into sbyte. Only products between -128 and 127 fit after
        /// the fractional part is dropped.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, sbyte[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                double v1Null = (c1Null) ? _columns[0].NullValue.doubleValue : 0;
                long v2Null = (c2Null) ? _columns[1].NullValue.longValue : 0;
                sbyte vRNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The double product is truncated into byte. A negative col1 or col2 element gives a
        /// negative product, which lies outside byte range.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, byte[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                double v1Null = (c1Null) ? _columns[0].NullValue.doubleValue : 0;
                long v2Null = (c2Null) ? _columns[1].NullValue.longValue : 0;
                byte vRNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The double product is truncated into a char code unit. For example, 1.5 × 40 = 60.0
        /// stores code unit 60.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, char[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                double v1Null = (c1Null) ? _columns[0].NullValue.doubleValue : 0;
                long v2Null = (c2Null) ? _columns[1].NullValue.longValue : 0;
                char vRNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The cast is a no-op, since double times long already yields double. The result keeps its
        /// fraction, so 2.5 × 3 stores 7.5.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, double[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                double v1Null = (c1Null) ? _columns[0].NullValue.doubleValue : 0;
                long v2Null = (c2Null) ? _columns[1].NullValue.longValue : 0;
                double vRNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (double)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The double product is narrowed to float, rounding to the nearest float. Magnitudes
        /// beyond float range become infinity.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, float[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                double v1Null = (c1Null) ? _columns[0].NullValue.doubleValue : 0;
                long v2Null = (c2Null) ? _columns[1].NullValue.longValue : 0;
                float vRNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (float)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The double product converts to decimal, which throws OverflowException if col1 supplies
        /// NaN or infinity, or if the product exceeds decimal range.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, decimal[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                double v1Null = (c1Null) ? _columns[0].NullValue.doubleValue : 0;
                long v2Null = (c2Null) ? _columns[1].NullValue.longValue : 0;
                decimal vRNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The int operand converts to double exactly, so unlike the long overloads nothing is
        /// rounded before the multiply. For example, -2.5 × 3 = -7.5 truncates toward zero and
        /// stores -7.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, long[] res, int count)
        {
            if ((_allowNull))
            {
                bool c1Null = _columns[0].AllowNull,
                  c2Null = _columns[1].AllowNull;
                double v1Null = (c1Null) ? _columns[0].NullValue.doubleValue : 0;
                // The int sentinel is compared with col2 directly as an int, before any widening.
                int v2Null = (c2Null) ? _columns[1].NullValue.intValue : 0;
                long vRNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1Null && v1Null == col1[i] || c2Null && v2Null == col2[i]))
                        res[i] = vRNull;
                    else
                        res[i] = (long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }
    }
}
