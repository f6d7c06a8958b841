using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// Provides a function to perform a Multiply operation on two columns.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    internal partial class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// Each Op overload multiplies col1[i] by col2[i] for rows 0 to count-1 and converts the
        /// product to the element type of res. This one takes double and decimal inputs and writes
        /// sbyte. All three arrays must hold at least count elements, and a count of zero or less
        /// writes nothing. C# has no * between double and decimal, so col2 is converted to double
        /// and the product carries double precision. The sbyte cast truncates toward zero: 2.5 * 3m
        /// is 7.5, stored as 7, and -7.5 is stored as -7.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, sbyte[] res, int count)
        {
            // When _allowNull is false, the per-row marker tests are skipped and every row is
            // multiplied, including rows that hold a column's null marker.
            if (_allowNull)
            {
                // A column's marker is compared only when that column allows nulls. Otherwise the
                // 0 placeholder below is never looked at, because && short-circuits, so genuine
                // zeros are not taken for nulls.
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                // Markers are read once before the loop, so every row is tested against the values
                // current on entry.
                double n1 = isNull1 ? _columns[0].NullValue.doubleValue : 0.0;
                decimal n2 = isNull2 ? _columns[1].NullValue.decimalValue : 0.0m;
                // The result's null marker is fetched in the result's own type, so null rows need
                // no conversion.
                sbyte res1 = _resultColumn.NullValue.sbyteValue;
                // _cancelled is checked before every row. Once it turns true the loop stops, and
                // res keeps whatever it already held from that row onward, so a cancelled result
                // is only partly written.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // && binds tighter than ||, so this reads as (col1 allows nulls and holds its
                    // marker) or (col2 allows nulls and holds its marker). A null in either input
                    // is enough to give the row the result's null marker. Decimal equality
                    // compares by value, so a marker of 1.0m also matches 1.00m.
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (sbyte)(col1[i] * (double)col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] * (double)col2[i]);
        }

        /// <summary>
        /// double times decimal into byte, with the same null and cancellation rules as the sbyte
        /// overload. The product is truncated toward zero: 1.5 * 5m is 7.5, stored as 7.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                double n1 = isNull1 ? _columns[0].NullValue.doubleValue : 0.0;
                decimal n2 = isNull2 ? _columns[1].NullValue.decimalValue : 0.0m;
                byte res1 = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (byte)(col1[i] * (double)col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] * (double)col2[i]);
        }

        /// <summary>
        /// double times decimal into char: the truncated product becomes a UTF-16 code unit, so 6.5
        /// * 10m is 65, stored as 'A'.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                double n1 = isNull1 ? _columns[0].NullValue.doubleValue : 0.0;
                decimal n2 = isNull2 ? _columns[1].NullValue.decimalValue : 0.0m;
                char res1 = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (char)(col1[i] * (double)col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] * (double)col2[i]);
        }

        /// <summary>
        /// double times decimal into double: the product is already double, so the outer cast
        /// leaves it unchanged.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                double n1 = isNull1 ? _columns[0].NullValue.doubleValue : 0.0;
                decimal n2 = isNull2 ? _columns[1].NullValue.decimalValue : 0.0m;
                double res1 = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (double)(col1[i] * (double)col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] * (double)col2[i]);
        }

        /// <summary>
        /// double times decimal into float: the double product is rounded to the nearest float,
        /// which keeps about 7 significant digits.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                double n1 = isNull1 ? _columns[0].NullValue.doubleValue : 0.0;
                decimal n2 = isNull2 ? _columns[1].NullValue.decimalValue : 0.0m;
                float res1 = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (float)(col1[i] * (double)col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] * (double)col2[i]);
        }

        /// <summary>
        /// The product is computed in double and then converted to decimal, which keeps at most
        /// about 15 significant digits. The conversion throws OverflowException when the product is
        /// NaN, infinite or beyond decimal's range.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(double[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                double n1 = isNull1 ? _columns[0].NullValue.doubleValue : 0.0;
                decimal n2 = isNull2 ? _columns[1].NullValue.decimalValue : 0.0m;
                decimal res1 = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (decimal)(col1[i] * (double)col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] * (double)col2[i]);
        }
#endif

        /// <summary>
        /// float times long: C# converts the long operand to float, so the product has only float
        /// precision. Longs above 16,777,216 (2^24) may not convert exactly. The long result is
        /// truncated toward zero: 1.5f * 4 is 6f, stored as 6, and 2.5f * 3 is 7.5f, stored as 7.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                // For float markers, equality is exact, so a row matches only when it holds the
                // very same float value.
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                // The long marker is compared with col2 by exact integer equality.
                long n2 = isNull2 ? _columns[1].NullValue.longValue : 0;
                long res1 = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (long)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times long into int: the float product is truncated toward zero, so 2.5f * 3 is
        /// 7.5f, stored as 7.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                long n2 = isNull2 ? _columns[1].NullValue.longValue : 0;
                int res1 = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (int)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times long into short: the float product is truncated toward zero, so -2.5f * 3 is
        /// -7.5f, stored as -7.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                long n2 = isNull2 ? _columns[1].NullValue.longValue : 0;
                short res1 = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times long into sbyte: the float product is truncated toward zero before it is
        /// stored.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                long n2 = isNull2 ? _columns[1].NullValue.longValue : 0;
                sbyte res1 = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times long into byte: the float product is truncated toward zero before it is
        /// stored.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                long n2 = isNull2 ? _columns[1].NullValue.longValue : 0;
                byte res1 = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times long into char: the truncated product becomes a UTF-16 code unit, so 13f * 5
        /// is 65, stored as 'A'.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                long n2 = isNull2 ? _columns[1].NullValue.longValue : 0;
                char res1 = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// The product is rounded to float first and only then widened to double. Widening adds no
        /// digits, so 0.1f * 3 stores the double nearest the float product, not the double nearest
        /// 0.3.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                long n2 = isNull2 ? _columns[1].NullValue.longValue : 0;
                double res1 = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (double)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times long into float: the product is already float, so the outer cast leaves it
        /// unchanged.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                long n2 = isNull2 ? _columns[1].NullValue.longValue : 0;
                float res1 = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (float)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// The float product is converted to decimal, which keeps only about 7 significant digits.
        /// The conversion throws OverflowException when the product is NaN, infinite or beyond
        /// decimal's range.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                long n2 = isNull2 ? _columns[1].NullValue.longValue : 0;
                decimal res1 = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times int: the int is converted to float before multiplying, so ints above
        /// 16,777,216 may round. For example, 16,777,217 becomes 16,777,216. The long result is
        /// truncated toward zero.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                int n2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                long res1 = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (long)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times int into int: the int is converted to float first, then the product is
        /// truncated toward zero. For example, 2.5f * 3 is stored as 7.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                int n2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                int res1 = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (int)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times int into short: the float product is truncated toward zero before it is
        /// stored.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                int n2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                short res1 = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times int into sbyte: the float product is truncated toward zero before it is
        /// stored.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                int n2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                sbyte res1 = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times int into byte: the float product is truncated toward zero before it is
        /// stored.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                int n2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                byte res1 = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times int into char: the truncated product becomes a UTF-16 code unit, so 13f * 5
        /// is stored as 'A'.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                int n2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                char res1 = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times int into double: the product is rounded to float before it is widened, so it
        /// carries only float precision.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                int n2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                double res1 = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (double)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times int into float: the product is already float, so the outer cast leaves it
        /// unchanged.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                int n2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                float res1 = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (float)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times int into decimal: the float product keeps about 7 significant digits and
        /// throws OverflowException when it is NaN, infinite or out of range.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                int n2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                decimal res1 = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times short: every short converts to float exactly, so rounding comes only from
        /// the multiplication. The long result is truncated toward zero.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                // The short literal needs a cast, because the conditional must yield short on both
                // branches.
                short n2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                long res1 = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (long)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times short into int: the float product is truncated toward zero, so 2.5f * 3 is
        /// stored as 7.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                short n2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                int res1 = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (int)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times short into short: the float product is truncated toward zero before it is
        /// stored.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                short n2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                short res1 = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times short into sbyte: the float product is truncated toward zero before it is
        /// stored.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                short n2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                sbyte res1 = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times short into byte: the float product is truncated toward zero before it is
        /// stored.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                short n2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                byte res1 = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times short into char: the truncated product becomes a UTF-16 code unit, so 13f *
        /// 5 is stored as 'A'.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                short n2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                char res1 = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times short into double: the product is rounded to float before it is widened.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                short n2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                double res1 = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (double)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times short into float: the product is already float, so the outer cast leaves it
        /// unchanged.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                short n2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                float res1 = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (float)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times short into decimal: the float product keeps about 7 significant digits and
        /// throws OverflowException when it is NaN, infinite or out of range.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                short n2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                decimal res1 = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times sbyte: every sbyte converts to float exactly, so rounding comes only from
        /// the multiplication. The long result is truncated toward zero.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                // The sbyte literal needs a cast, because the conditional must yield sbyte on both
                // branches.
                sbyte n2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                long res1 = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (long)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times sbyte into int: the float product is truncated toward zero, so -2.5f * 3 is
        /// stored as -7.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                sbyte n2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                int res1 = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (int)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times sbyte into short: the float product is truncated toward zero before it is
        /// stored.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                sbyte n2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                short res1 = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times sbyte into sbyte: the float product is truncated toward zero before it is
        /// stored.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                sbyte n2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                sbyte res1 = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times sbyte into byte: the float product is truncated toward zero before it is
        /// stored.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                sbyte n2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                byte res1 = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times sbyte into char: the truncated product becomes a UTF-16 code unit, so 13f *
        /// 5 is stored as 'A'.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                sbyte n2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                char res1 = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times sbyte into double: the product is rounded to float before it is widened.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                sbyte n2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                double res1 = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (double)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times sbyte into float: the product is already float, so the outer cast leaves it
        /// unchanged.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                sbyte n2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                float res1 = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (float)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] * col2[i]);
        }
#endif

        /// <summary>
        /// float times sbyte into decimal: the float product keeps about 7 significant digits and
        /// throws OverflowException when it is NaN, infinite or out of range.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                sbyte n2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                decimal res1 = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] * col2[i]);
        }

        /// <summary>
        /// float times byte: every byte converts to float exactly, so rounding comes only from the
        /// multiplication. The long result is truncated toward zero, so 2.5f * 3 is stored as 7.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool isNull1 = _columns[0].AllowNull;
                bool isNull2 = _columns[1].AllowNull;
                float n1 = isNull1 ? _columns[0].NullValue.floatValue : 0.0f;
                // The byte literal needs a cast, because the conditional must yield byte on both
                // branches.
                byte n2 = isNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                long res1 = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (isNull1 && n1 == col1[i] || isNull2 && n2 == col2[i])
                        res[i] = res1;
                    else
                        res[i] = (long)(col1[i] * col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] * col2[i]);
        }
    }
}
