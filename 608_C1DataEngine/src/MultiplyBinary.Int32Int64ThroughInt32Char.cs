using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.DataEngine
{
    /// <summary>
    /// Multiplies col1[i] by col2[i] for rows 0 to count-1 and writes each product into res, in the
    /// element type of that overload. _columns[0] describes col1, _columns[1] describes col2 and
    /// _resultColumn describes res. A row is null when either input equals its column's null
    /// marker, and such a row receives the result column's marker. Each overload handles one
    /// combination of input and result types and follows the same shape.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    internal partial class MultiplyBinary : BinaryOperation
    {
        #region Operation methods
        /// <summary>
        /// int times long into char. col1[index] is promoted to long, so the product is formed in
        /// 64 bits. The cast then keeps only the low 16 bits in an unchecked context. Example:
        /// 70,000 × 1 = 70,000, stored as 70,000 − 65,536 = 4,464.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, char[] res, int count)
        {
            // When the operation-level flag is off, the second loop runs with no marker test. An
            // input that happens to equal a column marker is then multiplied like any other value.
            if (this._allowNull)
            {
                // Each column's flag is read once, outside the loop. Only a column whose AllowNull
                // is true has its marker checked per row.
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                // The 0 fallback is never compared. The allowNull1 test short-circuits first, so a
                // genuine 0 in a column without nulls is never taken for null.
                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                long nullValue2 = allowNull2 ? this._columns[1].NullValue.longValue : 0L;
                // The result marker is read even when neither input allows nulls. It is only
                // written on rows where an input matched its marker.
                char nullValue = this._resultColumn.NullValue.charValue;
                // Cancellation is tested before each row. Once it is set, the loop exits and
                // res[index] through res[count-1] keep whatever they held before, and nothing
                // returned tells the caller how far it got. A count of zero or less writes
                // nothing. All three arrays must hold at least count elements, or indexing throws
                // IndexOutOfRangeException.
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    // Either input being null is enough to make the row null. A non-null product
                    // that equals the result marker cannot be told apart from a null row
                    // afterwards.
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (char)(col1[index] * col2[index]);
                }
            }
            else
            {
                // Same row-by-row cancellation test as the null-aware loop, without the marker
                // comparison.
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (char)(col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times long into double. The long product converts implicitly to double. Magnitudes
        /// above 2^53 (9,007,199,254,740,992) round to the nearest representable double.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                long nullValue2 = allowNull2 ? this._columns[1].NullValue.longValue : 0L;
                // Read once so the loop body does not go back to the result column for every null
                // row.
                double nullValue = this._resultColumn.NullValue.doubleValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (double)(col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (double)(col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times long into float, with no explicit cast. The long product converts implicitly
        /// and is exact only up to 2^24 = 16,777,216. Example: a product of 16,777,217 is stored as
        /// 16,777,216.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                long nullValue2 = allowNull2 ? this._columns[1].NullValue.longValue : 0L;
                float nullValue = this._resultColumn.NullValue.floatValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = col1[index] * col2[index];
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = col1[index] * col2[index];
            }
        }

        /// <summary>
        /// int times long into decimal. Every long fits exactly in decimal, so the conversion adds
        /// no rounding. The multiplication itself is still done in long before the cast.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                long nullValue2 = allowNull2 ? this._columns[1].NullValue.longValue : 0L;
                decimal nullValue = this._resultColumn.NullValue.decimalValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (decimal)(col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (decimal)(col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times int into long. Both operands and both markers are int. col1[index] is cast to
        /// long before multiplying, so the multiplication itself runs at long width.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                int nullValue2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
                long nullValue = this._resultColumn.NullValue.longValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (long)col1[index] * col2[index];
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (long)col1[index] * col2[index];
            }
        }

        /// <summary>
        /// int times int into int. The result has the operands' type, so no cast is needed. In an
        /// unchecked context a product beyond the int range keeps its low 32 bits. Example: 65,536
        /// × 65,536 = 2^32, stored as 0.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                int nullValue2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
                int nullValue = this._resultColumn.NullValue.intValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = col1[index] * col2[index];
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = col1[index] * col2[index];
            }
        }

        /// <summary>
        /// int times int into short. The cast keeps the low 16 bits as a signed value. Example:
        /// 40,000 × 1 = 40,000, stored as 40,000 − 65,536 = −25,536.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                int nullValue2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
                short nullValue = this._resultColumn.NullValue.shortValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (short)(col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (short)(col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times int into sbyte. The cast keeps the low 8 bits as a signed value. Example: 20 ×
        /// 10 = 200, stored as 200 − 256 = −56.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                int nullValue2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
                sbyte nullValue = this._resultColumn.NullValue.sbyteValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (sbyte)(col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (sbyte)(col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times int into byte. The cast keeps the low 8 bits as an unsigned value. Example: 30
        /// × 10 = 300, stored as 44. A product of −1 is stored as 255.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                int nullValue2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
                byte nullValue = this._resultColumn.NullValue.byteValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (byte)(col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (byte)(col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times int into char. The cast keeps the low 16 bits as an unsigned code value.
        /// Example: −1 × 1 = −1, stored as 65,535.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                int nullValue2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
                char nullValue = this._resultColumn.NullValue.charValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (char)(col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (char)(col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times int into double. The product is formed in long, where it cannot wrap, and
        /// rounds only in the conversion to double.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                int nullValue2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
                double nullValue = this._resultColumn.NullValue.doubleValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (double)((long)col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (double)((long)col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times int into float, formed in long and converted implicitly. Products with
        /// magnitude above 2^24 may round. Example: 16,777,217 is stored as 16,777,216.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                int nullValue2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
                float nullValue = this._resultColumn.NullValue.floatValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (long)col1[index] * col2[index];
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (long)col1[index] * col2[index];
            }
        }

        /// <summary>
        /// int times int into decimal. The product is formed in long, where it cannot wrap, and
        /// converts to decimal exactly.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                int nullValue2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
                decimal nullValue = this._resultColumn.NullValue.decimalValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (decimal)((long)col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (decimal)((long)col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times short. col2[index] and nullValue2 are both promoted to int, for the
        /// multiplication and for the marker comparison alike. col1[index] is cast to long first, so
        /// the product is formed at long width.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                // The cast keeps both branches of the conditional typed short, matching col2 and
                // the declared local.
                short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
                long nullValue = this._resultColumn.NullValue.longValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (long)col1[index] * col2[index];
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (long)col1[index] * col2[index];
            }
        }

        /// <summary>
        /// int times short into int. The short operand is sign-extended, so negative col2 values
        /// stay negative. Example: 3 × −2 = −6.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
                int nullValue = this._resultColumn.NullValue.intValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = col1[index] * col2[index];
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = col1[index] * col2[index];
            }
        }

        /// <summary>
        /// int times short into short. The product is truncated to its low 16 bits even when both
        /// inputs fit in short. Example: 200 × 200 = 40,000, stored as −25,536.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
                short nullValue = this._resultColumn.NullValue.shortValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (short)(col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (short)(col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times short into sbyte. Only the low 8 bits survive. Example: 100 × 3 = 300, stored
        /// as 44.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
                sbyte nullValue = this._resultColumn.NullValue.sbyteValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (sbyte)(col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (sbyte)(col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times short into byte. Negative products wrap to the top of the byte range. Example:
        /// 1 × −2 = −2, stored as 254.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
                byte nullValue = this._resultColumn.NullValue.byteValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (byte)(col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (byte)(col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times short into char. Negative products become high code values. Example: 1 × −2 =
        /// −2, stored as 65,534.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
                char nullValue = this._resultColumn.NullValue.charValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (char)(col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (char)(col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times short into double. The long product converts to double exactly.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
                double nullValue = this._resultColumn.NullValue.doubleValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (double)((long)col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (double)((long)col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times short into float. The long product converts implicitly and rounds above 2^24
        /// in magnitude.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
                float nullValue = this._resultColumn.NullValue.floatValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (long)col1[index] * col2[index];
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (long)col1[index] * col2[index];
            }
        }

        /// <summary>
        /// int times short into decimal. The long product converts to decimal exactly.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
                decimal nullValue = this._resultColumn.NullValue.decimalValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (decimal)((long)col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (decimal)((long)col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times sbyte. The sbyte operand and its marker are sign-extended to int. Example:
        /// col2 = −1 multiplies as −1, not 255. col1[index] is cast to long first, so the product is
        /// formed at long width.
        /// </summary>
        internal override void Op(int[] col1, sbyte[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                // The cast keeps both branches typed sbyte, matching col2 and the declared local.
                sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                long nullValue = this._resultColumn.NullValue.longValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (long)col1[index] * col2[index];
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (long)col1[index] * col2[index];
            }
        }

        /// <summary>
        /// int times sbyte into int. The result has the int operand's type, so no cast is needed.
        /// </summary>
        internal override void Op(int[] col1, sbyte[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                int nullValue = this._resultColumn.NullValue.intValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = col1[index] * col2[index];
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = col1[index] * col2[index];
            }
        }

        /// <summary>
        /// int times sbyte into short. Example: 1,000 × 100 = 100,000, which keeps its low 16 bits
        /// and is stored as −31,072.
        /// </summary>
        internal override void Op(int[] col1, sbyte[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                short nullValue = this._resultColumn.NullValue.shortValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (short)(col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (short)(col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times sbyte into sbyte. Even inputs that both fit in sbyte can wrap. Example: 16 × 8
        /// = 128, stored as −128.
        /// </summary>
        internal override void Op(int[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                sbyte nullValue = this._resultColumn.NullValue.sbyteValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (sbyte)(col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (sbyte)(col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times sbyte into byte. Example: 3 × −1 = −3, stored as 253.
        /// </summary>
        internal override void Op(int[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                byte nullValue = this._resultColumn.NullValue.byteValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (byte)(col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (byte)(col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times sbyte into char. Example: 3 × −1 = −3, stored as 65,533.
        /// </summary>
        internal override void Op(int[] col1, sbyte[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                char nullValue = this._resultColumn.NullValue.charValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (char)(col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (char)(col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times sbyte into double. The conversion from the long product is exact.
        /// </summary>
        internal override void Op(int[] col1, sbyte[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                double nullValue = this._resultColumn.NullValue.doubleValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (double)((long)col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (double)((long)col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times sbyte into float. The long product converts implicitly and rounds above 2^24
        /// in magnitude.
        /// </summary>
        internal override void Op(int[] col1, sbyte[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                float nullValue = this._resultColumn.NullValue.floatValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (long)col1[index] * col2[index];
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (long)col1[index] * col2[index];
            }
        }

        /// <summary>
        /// int times sbyte into decimal. The conversion from the long product is exact.
        /// </summary>
        internal override void Op(int[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                decimal nullValue = this._resultColumn.NullValue.decimalValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (decimal)((long)col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (decimal)((long)col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times byte. The byte operand and its marker are zero-extended to int, so col2 is
        /// always 0 to 255 and never negative. col1[index] is cast to long first, so the product is
        /// formed at long width.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                // The cast keeps both branches typed byte, matching col2 and the declared local.
                byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
                long nullValue = this._resultColumn.NullValue.longValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (long)col1[index] * col2[index];
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (long)col1[index] * col2[index];
            }
        }

        /// <summary>
        /// int times byte into int. No cast is needed. The sign of the product always follows col1,
        /// since col2 is never negative.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
                int nullValue = this._resultColumn.NullValue.intValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = col1[index] * col2[index];
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = col1[index] * col2[index];
            }
        }

        /// <summary>
        /// int times byte into short. Example: 200 × 200 = 40,000, stored as −25,536.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
                short nullValue = this._resultColumn.NullValue.shortValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (short)(col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (short)(col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times byte into sbyte. Example: 2 × 100 = 200, stored as −56.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
                sbyte nullValue = this._resultColumn.NullValue.sbyteValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (sbyte)(col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (sbyte)(col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times byte into byte. Even inputs that both fit in byte can wrap. Example: 16 × 16 =
        /// 256, stored as 0.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
                byte nullValue = this._resultColumn.NullValue.byteValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (byte)(col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (byte)(col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times byte into char. Example: −1 × 255 = −255, stored as 65,281.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
                char nullValue = this._resultColumn.NullValue.charValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (char)(col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (char)(col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times byte into double. The conversion from the long product is exact.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
                double nullValue = this._resultColumn.NullValue.doubleValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (double)((long)col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (double)((long)col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times byte into float. The long product converts implicitly and rounds above 2^24
        /// in magnitude.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
                float nullValue = this._resultColumn.NullValue.floatValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (long)col1[index] * col2[index];
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (long)col1[index] * col2[index];
            }
        }

        /// <summary>
        /// int times byte into decimal. The conversion from the long product is exact.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
                decimal nullValue = this._resultColumn.NullValue.decimalValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (decimal)((long)col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (decimal)((long)col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times char. The char operand is promoted to its unsigned code value, 0 to 65,535,
        /// and that number is what gets multiplied. col1[index] is cast to long first, so the
        /// product is formed at long width.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                // Like the numeric fallbacks, '\0' is never compared, because allowNull2
                // short-circuits the test. A char column without nulls can therefore hold '\0' as
                // ordinary data.
                char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
                long nullValue = this._resultColumn.NullValue.longValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    // The char marker and col2[index] are compared as chars, so the match is on
                    // the exact code value.
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (long)col1[index] * col2[index];
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (long)col1[index] * col2[index];
            }
        }

        /// <summary>
        /// int times char into int. No cast is needed. The sign of the product always follows col1,
        /// since char values are never negative.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
                int nullValue = this._resultColumn.NullValue.intValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = col1[index] * col2[index];
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = col1[index] * col2[index];
            }
        }

        /// <summary>
        /// int times char into short. Example: 1,000 × 40 = 40,000, stored as −25,536.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
                short nullValue = this._resultColumn.NullValue.shortValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (short)(col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (short)(col1[index] * col2[index]);
            }
        }

        /// <summary>
        /// int times char into sbyte. Only the low 8 bits survive, as a signed value. Example: 1 ×
        /// 200 = 200, stored as −56.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;

                int nullValue1 = allowNull1 ? this._columns[0].NullValue.intValue : 0;
                char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
                sbyte nullValue = this._resultColumn.NullValue.sbyteValue;
                for (int index = 0; index < count && !this._cancelled; ++index)
                {
                    // Same rule as every overload: a match on either input's marker writes the
                    // result marker in place of a product.
                    if ((allowNull1 && nullValue1 == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
                        res[index] = nullValue;
                    else
                        res[index] = (sbyte)(col1[index] * col2[index]);
                }
            }
            else
            {
                for (int index = 0; index < count && !this._cancelled; ++index)
                    res[index] = (sbyte)(col1[index] * col2[index]);
            }
        }
        #endregion
    }
}
