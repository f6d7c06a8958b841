namespace C1.DataEngine
{
    /// <summary>
    /// AdditionBinary writes res[i] = col1[i] + col2[i] for i from 0 to count - 1, with one
    /// overload per pair of input element types and result type. All overloads share these rules.
    /// When _allowNull is false, no marker is examined and marker values are added like any other
    /// number. When it is true, an input cell counts as null only if its column allows null and the
    /// cell equals that column's marker, and either null input gives the result column's marker.
    /// _cancelled is tested before each element, so after cancellation the remaining res entries
    /// keep what they held. count of zero or less writes nothing. An array shorter than count
    /// throws IndexOutOfRangeException after the earlier elements are written. Narrowing integer
    /// casts wrap in the default unchecked context. Decimal conversions throw OverflowException in
    /// any context.
    /// </summary>
#if REPEATED_MEMBER
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)][global::SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class AdditionBinary : BinaryOperation
    {
        #region result int

        /// <summary>
        /// The byte is promoted to float and the float sum is truncated toward zero. For example, 3
        /// + 2.7f = 5.7f gives 5, and 3 + (-4.5f) = -1.5f gives -1. NaN, infinity or sums outside
        /// int's range give an unspecified int.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                // The markers are read once per call, so a marker changed during the loop is not
                // seen by it.
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                // The zero placeholder is never compared. The AllowNull test comes first and
                // short-circuits, so a real 0 in a column without nulls is not taken for null.
                byte col1NullValue = col1AllowNull ? _columns[0].NullValue.byteValue : (byte)0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                int resNullValue = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                // Without null handling, cells that equal a marker are summed as ordinary values.
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] + col2[i]);
            }
        }

        #endregion

        #region result short

        /// <summary>
        /// The float sum is truncated toward zero to short. 100 + 32700.5f = 32800.5 is outside
        /// short's range, so the stored value is unspecified rather than wrapped.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1NullValue = col1AllowNull ? _columns[0].NullValue.byteValue : (byte)0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                short resNullValue = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] + col2[i]);
            }
        }

        #endregion

        #region result sbyte

        /// <summary>
        /// sbyte holds -128..127, while col1 alone reaches 255. For example, 200 + 0.5f = 200.5 is
        /// out of range and gives an unspecified value.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1NullValue = col1AllowNull ? _columns[0].NullValue.byteValue : (byte)0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }

        #endregion

        #region result byte

        /// <summary>
        /// Truncation toward zero applies: 10 + 5.9f stores 15. Sums from -1 exclusive up to 0
        /// truncate to 0. Sums at or below -1, or at or above 256, are outside byte's range.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1NullValue = col1AllowNull ? _columns[0].NullValue.byteValue : (byte)0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                byte resNullValue = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] + col2[i]);
            }
        }

        #endregion

        #region result char

        /// <summary>
        /// The truncated sum becomes a UTF-16 code unit. For example, 65 + 0.9f = 65.9f stores 'A'.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1NullValue = col1AllowNull ? _columns[0].NullValue.byteValue : (byte)0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                char resNullValue = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] + col2[i]);
            }
        }

        #endregion

        #region result double

        /// <summary>
        /// The sum is formed in float and only then widened, so the result carries float precision.
        /// For example, 1 + 0.1f stores 1.10000002384185791015625, not 1.1.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1NullValue = col1AllowNull ? _columns[0].NullValue.byteValue : (byte)0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                double resNullValue = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        #endregion

        #region result float

        /// <summary>
        /// The cast changes nothing, since the sum is already float and already rounded. For
        /// example, 1 + 16777216f stores 16777216, because float cannot hold 16777217.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1NullValue = col1AllowNull ? _columns[0].NullValue.byteValue : (byte)0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                float resNullValue = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] + col2[i]);
            }
        }

        #endregion

        #region result decimal

        /// <summary>
        /// Converting the float sum to decimal keeps about 7 significant digits, so 1 + 0.1f stores
        /// 1.1m, unlike the double overload. In any context, NaN, infinity or a sum beyond
        /// decimal's range throws OverflowException.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1NullValue = col1AllowNull ? _columns[0].NullValue.byteValue : (byte)0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                decimal resNullValue = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }

        #endregion

        #region result long

        /// <summary>
        /// (byte)col2[i] truncates the fraction toward zero. It throws OverflowException in any
        /// context when the truncated value lies outside 0..255. For example, 2.9m gives 2 and
        /// -0.5m gives 0, but 256m and -1m throw. Two bytes always sum to an int from 0 to 510, so
        /// the long result cannot overflow.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1NullValue = col1AllowNull ? _columns[0].NullValue.byteValue : (byte)0;
                decimal col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                long resNullValue = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The null test runs before the (byte) conversion, so a col2 cell equal to the
                    // marker is matched and never converted, even if the marker lies outside
                    // 0..255.
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] + (byte)col2[i];
                }
            }
            else
            {
                // On this path every col2 cell goes through the (byte) conversion, including cells
                // that hold the column's marker.
                for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + (byte)col2[i];
            }
        }

        #endregion

        #region result int

        /// <summary>
        /// A byte plus a truncated byte is at most 510, so the int result never overflows.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1NullValue = col1AllowNull ? _columns[0].NullValue.byteValue : (byte)0;
                decimal col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                int resNullValue = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] + (byte)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + (byte)col2[i];
            }
        }

        #endregion

        #region result short

        /// <summary>
        /// Sums from 0 to 510 always fit in short.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1NullValue = col1AllowNull ? _columns[0].NullValue.byteValue : (byte)0;
                decimal col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                short resNullValue = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (short)(col1[i] + (byte)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] + (byte)col2[i]);
            }
        }

        #endregion

        #region result sbyte

        /// <summary>
        /// Sums above 127 wrap. For example, 200 + 100m = 300 stores 44, and 100 + 50m = 150 stores
        /// -106.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1NullValue = col1AllowNull ? _columns[0].NullValue.byteValue : (byte)0;
                decimal col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)(col1[i] + (byte)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] + (byte)col2[i]);
            }
        }

        #endregion

        #region result byte

        /// <summary>
        /// Sums above 255 wrap. For example, 200 + 100m = 300 stores 44.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1NullValue = col1AllowNull ? _columns[0].NullValue.byteValue : (byte)0;
                decimal col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                byte resNullValue = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)(col1[i] + (byte)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] + (byte)col2[i]);
            }
        }

        #endregion

        #region result char

        /// <summary>
        /// Sums from 0 to 510 give code units U+0000 through U+01FE.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1NullValue = col1AllowNull ? _columns[0].NullValue.byteValue : (byte)0;
                decimal col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                char resNullValue = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (char)(col1[i] + (byte)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] + (byte)col2[i]);
            }
        }

        #endregion

        #region result double

        /// <summary>
        /// The sum is formed in decimal, so col2's fraction is kept. For example, 1 +
        /// 2.75m stores 3.75.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1NullValue = col1AllowNull ? _columns[0].NullValue.byteValue : (byte)0;
                decimal col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                double resNullValue = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (double)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] + col2[i]);
            }
        }

        #endregion

        #region result float

        /// <summary>
        /// Sums up to 510 convert to float exactly. col2's fraction is dropped as in the double
        /// overload, so 1 + 2.75m stores 3.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1NullValue = col1AllowNull ? _columns[0].NullValue.byteValue : (byte)0;
                decimal col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                float resNullValue = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] + (byte)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + (byte)col2[i];
            }
        }

        #endregion

        #region result decimal

        /// <summary>
        /// The sum is formed in decimal, so col2's fraction is kept. For example, 1 + 2.75m stores
        /// 3.75m.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                byte col1NullValue = col1AllowNull ? _columns[0].NullValue.byteValue : (byte)0;
                decimal col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                decimal resNullValue = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        #endregion

        #region result long

        /// <summary>
        /// The char widens to long and the long addition wraps in the unchecked context. For
        /// example, 1 + long.MaxValue stores long.MinValue.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                // As with the byte placeholder, '\0' is only a filler. It is never compared,
                // because col1AllowNull is tested first.
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : (long)0;
                long resNullValue = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
            }
        }

        #endregion

        #region result int

        /// <summary>
        /// (uint) leaves the char value unchanged (0..65535). The sum is uint + long, so it is
        /// computed exactly as a long. The int cast keeps the low 32 bits: 65 + 5_000_000_000 =
        /// 5_000_000_065 becomes 705_032_769.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : (long)0;
                int resNullValue = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (int)((uint)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)((uint)col1[i] + col2[i]);
            }
        }

        #endregion

        #region result short

        /// <summary>
        /// The exact long sum is cut to its low 16 bits. For example, 65 + 65_536 = 65_601 stores
        /// 65.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : (long)0;
                short resNullValue = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (short)((uint)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)((uint)col1[i] + col2[i]);
            }
        }

        #endregion

        #region result sbyte

        /// <summary>
        /// Only the low 8 bits of the long sum remain. For example, 65 + 100 = 165 stores -91.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : (long)0;
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)((uint)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)((uint)col1[i] + col2[i]);
            }
        }

        #endregion

        #region result byte

        /// <summary>
        /// Only the low 8 bits remain. For example, 65 + 200 = 265 stores 9.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : (long)0;
                byte resNullValue = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)((uint)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)((uint)col1[i] + col2[i]);
            }
        }

        #endregion

        #region result char

        internal override void Op(char[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : (long)0;
                char resNullValue = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (char)((uint)col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)((uint)col1[i] + col2[i]);
            }
        }

        #endregion

        #region result double

        /// <summary>
        /// Long sums beyond 2^53 in magnitude round when converted to double. For example, 1 +
        /// 9_007_199_254_740_992 stores 9_007_199_254_740_992.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : (long)0;
                double resNullValue = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (uint)col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (uint)col1[i] + col2[i];
            }
        }

        #endregion

        #region result float

        /// <summary>
        /// Long sums beyond 2^24 in magnitude may round. For example, 1 + 16_777_216 stores
        /// 16_777_216.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : (long)0;
                float resNullValue = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (uint)col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (uint)col1[i] + col2[i];
            }
        }

        #endregion

        #region result decimal

        /// <summary>
        /// Every long converts to decimal exactly, but the long addition has already wrapped if it
        /// overflowed.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : (long)0;
                decimal resNullValue = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }

        #endregion

        #region result long

        /// <summary>
        /// The addition happens in int and only the result is widened to long, so an overflow wraps
        /// before widening. For example, 1 + int.MaxValue stores -2147483648, not 2147483648.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : (int)0;
                long resNullValue = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
            }
        }

        #endregion

        #region result int

        /// <summary>
        /// The int addition wraps. For example, 65 + int.MaxValue stores -2_147_483_584.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : (int)0;
                int resNullValue = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
            }
        }

        #endregion

        #region result short

        /// <summary>
        /// The int sum keeps its low 16 bits. For example, 65 + 32_767 = 32_832 stores -32_704.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : (int)0;
                short resNullValue = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] + col2[i]);
            }
        }

        #endregion

        #region result sbyte

        /// <summary>
        /// The int sum keeps its low 8 bits. For example, 65 + 100 = 165 stores -91.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : (int)0;
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }

        #endregion

        #region result byte

        /// <summary>
        /// The int sum keeps its low 8 bits. For example, 65 + 200 = 265 stores 9.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : (int)0;
                byte resNullValue = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] + col2[i]);
            }
        }

        #endregion

        #region result char

        internal override void Op(char[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : (int)0;
                char resNullValue = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] + col2[i]);
            }
        }

        #endregion

        #region result double

        /// <summary>
        /// Every int converts to double exactly. Only the int addition itself can wrap, and that
        /// happens before conversion.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : (int)0;
                double resNullValue = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        #endregion

        #region result float

        /// <summary>
        /// Int sums beyond 2^24 in magnitude may round. For example, 1 + 16_777_216 stores
        /// 16_777_216.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : (int)0;
                float resNullValue = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        #endregion

        #region result decimal

        /// <summary>
        /// The int sum converts to decimal exactly, after any wrap in the int addition.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : (int)0;
                decimal resNullValue = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }

        #endregion

        #region result long

        /// <summary>
        /// char plus short lies in -32_768..98_302 in int arithmetic, so the sum never overflows
        /// before widening.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                long resNullValue = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
            }
        }

        #endregion

        #region result int

        /// <summary>
        /// The sum always lies in -32_768..98_302, so int holds it exactly.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                int resNullValue = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
            }
        }

        #endregion

        #region result short

        /// <summary>
        /// Sums above 32_767 wrap. For example, 65 + 32_767 = 32_832 stores -32_704.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                short resNullValue = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] + col2[i]);
            }
        }

        #endregion

        #region result sbyte

        /// <summary>
        /// The int sum keeps its low 8 bits. For example, 65 + 100 = 165 stores -91.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }

        #endregion

        #region result byte

        /// <summary>
        /// The int sum keeps its low 8 bits. For example, 65 + 200 stores 9, and 0 + (-1) stores
        /// 255.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                byte resNullValue = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] + col2[i]);
            }
        }

        #endregion

        #region result char

        internal override void Op(char[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                char resNullValue = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] + col2[i]);
            }
        }

        #endregion

        #region result double

        /// <summary>
        /// The int sum is at most 98_302 in magnitude, so double holds it exactly.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                double resNullValue = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        #endregion

        #region result float

        /// <summary>
        /// Sums stay below 2^24 in magnitude, so float holds them exactly.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char col1NullValue = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                float resNullValue = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        #endregion
    }
}
