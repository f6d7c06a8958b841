using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// Multiplies a float column by a second column, row by row. There is one overload for each
    /// pair of second-column type and result type. Each overload writes rows 0 to count-1 of res,
    /// and count must not exceed the length of any of the three arrays. A zero or negative count
    /// writes nothing.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    internal partial class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// Every Op overload computes the product first and converts it afterwards. Here sbyte
        /// widens to float, so the product is a float. Converting float to decimal throws
        /// OverflowException when the product is NaN, infinite or beyond the decimal range. The
        /// exception leaves every later row unwritten.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, sbyte[] col2, decimal[] res, int count)
        {
            // This flag picks one of two loops, so the per-row marker test costs nothing when
            // nulls are off.
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                // This placeholder is never compared. When n1 is false, && short-circuits first,
                // so a real 0 in the data is not taken for null.
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                sbyte nv2 = n2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                // The result marker is read on every call with null handling. It is written only
                // to rows where an input matches its marker.
                decimal nvr = _resultColumn.NullValue.decimalValue;
                // _cancelled is checked again before every row. After a cancel, res holds results
                // from index 0 up to the row reached, and later entries keep whatever they held
                // before. The method returns nothing, so res alone does not show where it stopped.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // && binds tighter than ||, so a row is null when the first column allows
                    // nulls and holds its marker, or when the second does. The test is exact
                    // equality. A NaN marker never equals anything, itself included, so NaN rows
                    // are multiplied instead of marked. A zero marker also matches -0.0.
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                // Without null handling, every row is multiplied. A value that equals a column's
                // marker is treated as an ordinary number here.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }
        }
#endif

        /// <summary>
        /// Converting the float product to long truncates toward zero. For example, 2.5f * 3 is
        /// 7.5f and is stored as 7, and -7.5f is stored as -7. In an unchecked context, NaN or a
        /// product outside the long range gives an unspecified value, not an exception.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                byte nv2 = n2 ? _columns[1].NullValue.byteValue : (byte)0;
                long nvr = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] * col2[i]);
            }
        }
#endif

        /// <summary>
        /// The conversion truncates toward zero, as with long. A product past the int range, such
        /// as 1e10f, gives an unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                byte nv2 = n2 ? _columns[1].NullValue.byteValue : (byte)0;
                int nvr = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (int)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The short range is -32768 to 32767. For example, 300f * 200 is 60000, which does not
        /// fit, so the stored value is unspecified in an unchecked context.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                byte nv2 = n2 ? _columns[1].NullValue.byteValue : (byte)0;
                short nvr = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The sbyte range is -128 to 127. For example, 50f * 3 is 150, which is already outside
        /// it.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                byte nv2 = n2 ? _columns[1].NullValue.byteValue : (byte)0;
                sbyte nvr = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// A byte cannot hold negative products. For example, -1.5f * 2 is -3, which is out of
        /// range. So is anything from 256 upward.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                byte nv2 = n2 ? _columns[1].NullValue.byteValue : (byte)0;
                byte nvr = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The truncated product is stored as a UTF-16 code unit. Negative products, and products
        /// above 65535, fall outside the char range.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                byte nv2 = n2 ? _columns[1].NullValue.byteValue : (byte)0;
                char nvr = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The float product is widened to double only after it has been rounded in float. For
        /// example, 0.1f * 3 is rounded to float precision before the widening.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                byte nv2 = n2 ? _columns[1].NullValue.byteValue : (byte)0;
                double nvr = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// No conversion happens here. A product beyond the float range becomes infinity rather
        /// than throwing.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                byte nv2 = n2 ? _columns[1].NullValue.byteValue : (byte)0;
                float nvr = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// The float-to-decimal conversion throws OverflowException for a NaN, infinite or
        /// too-large product, as in the sbyte case.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                byte nv2 = n2 ? _columns[1].NullValue.byteValue : (byte)0;
                decimal nvr = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// char widens to float, so its numeric code unit is what gets multiplied. For example, a
        /// code unit of 3 times 1.5f gives 4.5f, which is stored as 4.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                // The '\0' placeholder is never compared when n2 is false, so a real '\0' in the
                // data is multiplied.
                char nv2 = n2 ? _columns[1].NullValue.charValue : '\0';
                long nvr = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                char nv2 = n2 ? _columns[1].NullValue.charValue : '\0';
                int nvr = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (int)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The product is truncated to short. A large code unit times a modest float easily exceeds
        /// 32767.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                char nv2 = n2 ? _columns[1].NullValue.charValue : '\0';
                short nvr = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                char nv2 = n2 ? _columns[1].NullValue.charValue : '\0';
                sbyte nvr = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                char nv2 = n2 ? _columns[1].NullValue.charValue : '\0';
                byte nvr = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The float product of a float and a char is truncated back to a code unit, with the same
        /// range limits as any char result.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                char nv2 = n2 ? _columns[1].NullValue.charValue : '\0';
                char nvr = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The product is computed in float and then widened, so it carries only float precision.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                char nv2 = n2 ? _columns[1].NullValue.charValue : '\0';
                double nvr = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// float times char is already a float, so this cast does not change the value.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                char nv2 = n2 ? _columns[1].NullValue.charValue : '\0';
                float nvr = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (float)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The conversion throws OverflowException for a NaN, infinite or too-large product.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                char nv2 = n2 ? _columns[1].NullValue.charValue : '\0';
                decimal nvr = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// col1 widens to double here, so the product is computed in double before it is truncated
        /// to long. For example, 2.5f * 3.0 is 7.5 and is stored as 7.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                // This placeholder is never compared when n2 is false. When compared, the second
                // marker is checked as a double and the first as a float.
                double nv2 = n2 ? _columns[1].NullValue.doubleValue : 0;
                long nvr = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The int conversion truncates the double product toward zero. A result outside the int
        /// range is unspecified in an unchecked context.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                double nv2 = n2 ? _columns[1].NullValue.doubleValue : 0;
                int nvr = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (int)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// A double product outside -32768 to 32767 gives an unspecified short in an unchecked
        /// context.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                double nv2 = n2 ? _columns[1].NullValue.doubleValue : 0;
                short nvr = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Only products from -128 to 127 survive the conversion unchanged, after truncation.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                double nv2 = n2 ? _columns[1].NullValue.doubleValue : 0;
                sbyte nvr = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// A negative double product, or one of 256 or more, is outside the byte range.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                double nv2 = n2 ? _columns[1].NullValue.doubleValue : 0;
                byte nvr = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The double product is truncated and stored as a UTF-16 code unit.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                double nv2 = n2 ? _columns[1].NullValue.doubleValue : 0;
                char nvr = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// float times double is already a double, so this cast does not change the value.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                double nv2 = n2 ? _columns[1].NullValue.doubleValue : 0;
                double nvr = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (double)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Narrowing to float rounds the double product to the nearest float. A product beyond the
        /// float range becomes infinity, not an exception.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                double nv2 = n2 ? _columns[1].NullValue.doubleValue : 0;
                float nvr = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (float)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Converting double to decimal throws OverflowException for NaN, infinity or a magnitude
        /// beyond the decimal range.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                double nv2 = n2 ? _columns[1].NullValue.doubleValue : 0;
                decimal nvr = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Both operands are float, so the product is rounded in float before truncation. Above
        /// 16777216, whole numbers are no longer all exact, so the long may differ from the exact
        /// product.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                float nv2 = n2 ? _columns[1].NullValue.floatValue : 0;
                long nvr = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The product is truncated toward zero. A product beyond the int range gives an
        /// unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                float nv2 = n2 ? _columns[1].NullValue.floatValue : 0;
                int nvr = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (int)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// A float product outside the short range gives an unspecified value in an unchecked
        /// context.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                float nv2 = n2 ? _columns[1].NullValue.floatValue : 0;
                short nvr = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The sbyte range is -128 to 127. For example, 12f * 12f is 144, which is already too
        /// large.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                float nv2 = n2 ? _columns[1].NullValue.floatValue : 0;
                sbyte nvr = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Negative products fall outside the byte range. For example, -0.5f * 4f is -2.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                float nv2 = n2 ? _columns[1].NullValue.floatValue : 0;
                byte nvr = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The truncated float product becomes a UTF-16 code unit. Negative products are outside
        /// the char range.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                float nv2 = n2 ? _columns[1].NullValue.floatValue : 0;
                char nvr = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The product is rounded to float before it is widened to double, so the double result
        /// keeps only float precision. For example, 4097f * 4097f is exactly 16785409, but float
        /// cannot hold it, so 16785408 is stored.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                float nv2 = n2 ? _columns[1].NullValue.floatValue : 0;
                double nvr = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// This cast does not change the value. An overflowing product becomes infinity, so 1e20f *
        /// 1e20f stores infinity, not an exception.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var n1 = _columns[0].AllowNull;
                var n2 = _columns[1].AllowNull;
                float nv1 = n1 ? _columns[0].NullValue.floatValue : 0;
                float nv2 = n2 ? _columns[1].NullValue.floatValue : 0;
                float nvr = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (n1 && nv1 == col1[i] || n2 && nv2 == col2[i])
                        res[i] = nvr;
                    else
                        res[i] = (float)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] * col2[i]);
            }
        }
    }
}
