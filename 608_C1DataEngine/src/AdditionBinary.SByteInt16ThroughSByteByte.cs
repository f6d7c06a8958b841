namespace C1.DataEngine
{
    using System.Reflection;
    using SmartAssembly.Attributes;


    [Obfuscation(
      Exclude = true,
      ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType()]
#endif
    internal partial class AdditionBinary : BinaryOperation
    {
        /// <summary>
        /// sbyte + long is added in long and then widened to float without a cast. Sums with
        /// magnitude above 2^24 round: 16777217 is stored as 16777216. The caller must pass col1,
        /// col2 and res with at least count elements. A count of zero or less writes nothing.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, long[] col2, float[] res, int count)
        {
            // _allowNull is the switch for the whole operation. The per-column AllowNull flags
            // read below decide which inputs actually carry a marker.
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                // When a column does not allow nulls, this 0 is never compared, because the && in
                // the row test short-circuits on the column's flag. A real 0 in such a column is
                // therefore added like any other value.
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                long nullValue2 = allowNull2 ? this._columns[1].NullValue.longValue : 0L;
                // All markers are read once before the loop. A marker changed during the run does
                // not affect this call.
                float nullResult = this._resultColumn.NullValue.floatValue;
                // The cancel flag is tested before each element. On cancellation, res keeps its
                // prior contents from index i onward, so the output can be partly filled.
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    // If either input equals its own column's marker, the row becomes null. Each
                    // marker is compared only against its own column, and the marker values are
                    // never added.
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        // The result marker is written as is, not computed, so it does not need to
                        // be a reachable sum.
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = col1[i] + col2[i];
                }
                // Returning here keeps the plain loop below from overwriting the rows already
                // marked null.
                return;
            }
            // With nulls disabled, inputs that happen to equal a marker value are summed as
            // ordinary numbers.
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = col1[j] + col2[j];
            }
        }
#endif

        /// <summary>
        /// The sum is formed in long, and only the finished value is converted to decimal. The
        /// result therefore carries long range, not decimal range.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, long[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                long nullValue2 = allowNull2 ? this._columns[1].NullValue.longValue : 0L;
                decimal nullResult = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = (decimal)(col1[i] + (long)col2[i]);
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = (decimal)(col1[j] + (long)col2[j]);
            }
        }
#endif

        /// <summary>
        /// sbyte + int is added in int and only then widened to long, so an int overflow happens
        /// before the widening: int.MaxValue + 1 arrives as int.MinValue.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                int nullValue2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
                long nullResult = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = col1[i] + col2[i];
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = col1[j] + col2[j];
            }
        }
#endif

        /// <summary>
        /// The int sum is stored unchanged, so it wraps at int range: int.MaxValue + 1 gives
        /// int.MinValue.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                int nullValue2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
                int nullResult = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = col1[i] + col2[i];
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = col1[j] + col2[j];
            }
        }
#endif

        /// <summary>
        /// The int sum is cut to its low 16 bits by the short cast: -1 + 40000 = 39999 is stored as
        /// -25537.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                int nullValue2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
                short nullResult = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = (short)(col1[i] + col2[i]);
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = (short)(col1[j] + col2[j]);
            }
        }
#endif

        /// <summary>
        /// The cast to sbyte keeps only the low 8 bits of the int sum, so out-of-range sums wrap in
        /// the default unchecked context: 100 + 100 = 200 is stored as -56.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                int nullValue2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
                sbyte nullResult = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = (sbyte)(col1[j] + col2[j]);
            }
        }
#endif

        /// <summary>
        /// The cast to byte keeps only the low 8 bits, so negative sums wrap to large values: -1 +
        /// 0 is stored as 255.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                int nullValue2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
                byte nullResult = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = (byte)(col1[i] + col2[i]);
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = (byte)(col1[j] + col2[j]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                int nullValue2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
                char nullResult = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = (char)(col1[i] + col2[i]);
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = (char)(col1[j] + col2[j]);
            }
        }
#endif

        /// <summary>
        /// The int sum converts exactly to double. Only wraparound in the int addition can distort
        /// the stored value.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                int nullValue2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
                double nullResult = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = col1[i] + col2[i];
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = col1[j] + col2[j];
            }
        }
#endif

        /// <summary>
        /// The int sum is widened to float, which rounds magnitudes above 2^24: 16777217 becomes
        /// 16777216.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                int nullValue2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
                float nullResult = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = col1[i] + col2[i];
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = col1[j] + col2[j];
            }
        }
#endif

        /// <summary>
        /// The addition is done in int, so decimal receives a value that has already wrapped if the
        /// int sum overflowed.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(sbyte[] col1, int[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                int nullValue2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
                decimal nullResult = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = (decimal)(col1[j] + col2[j]);
            }
        }
#endif

        /// <summary>
        /// sbyte + short is added in int and spans -32896 to 32894. Every sum therefore fits long
        /// exactly.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : ((short)0);
                long nullResult = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = col1[i] + col2[i];
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = col1[j] + col2[j];
            }
        }

        /// <summary>
        /// The sum range of -32896 to 32894 always fits int, so no row can wrap.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : ((short)0);
                int nullResult = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = col1[i] + col2[i];
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = col1[j] + col2[j];
            }
        }

        /// <summary>
        /// sbyte + short spans -32896 to 32894, which is wider than short, so the cast can wrap:
        /// 127 + 32767 = 32894 is stored as -32642.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : ((short)0);
                short nullResult = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = (short)(col1[i] + col2[i]);
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = (short)(col1[j] + col2[j]);
            }
        }

        /// <summary>
        /// The sbyte cast wraps sums outside -128..127: 1 + 200 = 201 is stored as -55.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : ((short)0);
                sbyte nullResult = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = (sbyte)(col1[j] + col2[j]);
            }
        }

        /// <summary>
        /// The byte cast wraps negative sums: -128 + 0 is stored as 128.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : ((short)0);
                byte nullResult = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = (byte)(col1[i] + col2[i]);
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = (byte)(col1[j] + col2[j]);
            }
        }

        internal override void Op(sbyte[] col1, short[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : ((short)0);
                char nullResult = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = (char)(col1[i] + col2[i]);
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = (char)(col1[j] + col2[j]);
            }
        }

        /// <summary>
        /// Every sbyte + short sum is small enough to convert to double exactly.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : ((short)0);
                double nullResult = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = col1[i] + col2[i];
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = col1[j] + col2[j];
            }
        }

        /// <summary>
        /// Every sum here is within ±2^24, so the float result is exact.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : ((short)0);
                float nullResult = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = col1[i] + col2[i];
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = col1[j] + col2[j];
            }
        }

        /// <summary>
        /// The (int) cast widens col2 to the type the addition would use anyway. The sum is exact
        /// before it reaches decimal.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : ((short)0);
                decimal nullResult = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = (decimal)(col1[i] + (int)col2[i]);
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = (decimal)(col1[j] + (int)col2[j]);
            }
        }

        /// <summary>
        /// sbyte + sbyte spans -256 to 254, so the long result is always exact.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                sbyte nullValue2 = allowNull2 ? ((sbyte)this._columns[1].NullValue.sbyteValue) : ((sbyte)0);
                long nullResult = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = col1[i] + col2[i];
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = col1[j] + col2[j];
            }
        }

        /// <summary>
        /// The range -256 to 254 always fits int.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                sbyte nullValue2 = allowNull2 ? ((sbyte)this._columns[1].NullValue.sbyteValue) : ((sbyte)0);
                int nullResult = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = col1[i] + col2[i];
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = col1[j] + col2[j];
            }
        }

        /// <summary>
        /// The range -256 to 254 fits short, so this cast never changes the value.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                sbyte nullValue2 = allowNull2 ? ((sbyte)this._columns[1].NullValue.sbyteValue) : ((sbyte)0);
                short nullResult = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = (short)(col1[i] + col2[i]);
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = (short)(col1[j] + col2[j]);
            }
        }

        /// <summary>
        /// Both operands fit in sbyte but their sum may not: 127 + 1 = 128 is stored as -128.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                sbyte nullValue2 = allowNull2 ? ((sbyte)this._columns[1].NullValue.sbyteValue) : ((sbyte)0);
                sbyte nullResult = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = (sbyte)(col1[j] + col2[j]);
            }
        }

        /// <summary>
        /// The byte cast maps negative sums upward: -1 + -1 = -2 is stored as 254.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                sbyte nullValue2 = allowNull2 ? ((sbyte)this._columns[1].NullValue.sbyteValue) : ((sbyte)0);
                byte nullResult = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = (byte)(col1[i] + col2[i]);
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = (byte)(col1[j] + col2[j]);
            }
        }

        internal override void Op(sbyte[] col1, sbyte[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                sbyte nullValue2 = allowNull2 ? ((sbyte)this._columns[1].NullValue.sbyteValue) : ((sbyte)0);
                char nullResult = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = (char)(col1[i] + col2[i]);
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = (char)(col1[j] + col2[j]);
            }
        }

        /// <summary>
        /// Every sum from -256 to 254 is exact in double.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                sbyte nullValue2 = allowNull2 ? ((sbyte)this._columns[1].NullValue.sbyteValue) : ((sbyte)0);
                double nullResult = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = col1[i] + col2[i];
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = col1[j] + col2[j];
            }
        }

        /// <summary>
        /// Every sum from -256 to 254 is exact in float.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                sbyte nullValue2 = allowNull2 ? ((sbyte)this._columns[1].NullValue.sbyteValue) : ((sbyte)0);
                float nullResult = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = col1[i] + col2[i];
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = col1[j] + col2[j];
            }
        }

        /// <summary>
        /// Every sum from -256 to 254 is exact in decimal.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                sbyte nullValue2 = allowNull2 ? ((sbyte)this._columns[1].NullValue.sbyteValue) : ((sbyte)0);
                decimal nullResult = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = (decimal)(col1[i] + (int)col2[i]);
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = (decimal)(col1[j] + (int)col2[j]);
            }
        }

        /// <summary>
        /// sbyte + byte is added in int and spans -128 to 382, so the long result is exact.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : ((byte)0);
                long nullResult = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    // The byte marker is compared against the byte column and the sbyte marker
                    // against the sbyte column, so a marker of one column never matches values of
                    // the other.
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = col1[i] + col2[i];
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = col1[j] + col2[j];
            }
        }

        /// <summary>
        /// The range -128 to 382 always fits int.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : ((byte)0);
                int nullResult = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = col1[i] + col2[i];
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = col1[j] + col2[j];
            }
        }

        /// <summary>
        /// The range -128 to 382 fits short, so the cast never changes the value.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : ((byte)0);
                short nullResult = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = (short)(col1[i] + col2[i]);
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = (short)(col1[j] + col2[j]);
            }
        }

        /// <summary>
        /// sbyte + byte spans -128 to 382, which is wider than sbyte: 100 + 200 = 300 is stored as
        /// 44.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : ((byte)0);
                sbyte nullResult = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = (sbyte)(col1[j] + col2[j]);
            }
        }

        /// <summary>
        /// Sums above 255 or below 0 wrap in the byte cast: 127 + 255 = 382 is stored as 126, and
        /// -128 + 0 is stored as 128.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : ((byte)0);
                byte nullResult = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = (byte)(col1[i] + col2[i]);
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = (byte)(col1[j] + col2[j]);
            }
        }

        internal override void Op(sbyte[] col1, byte[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull1 = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? ((sbyte)this._columns[0].NullValue.sbyteValue) : ((sbyte)0);
                byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : ((byte)0);
                char nullResult = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }
                    res[i] = (char)(col1[i] + col2[i]);
                }
                return;
            }
            for (int j = 0; j < count && !this._cancelled; j++)
            {
                res[j] = (char)(col1[j] + col2[j]);
            }
        }
    }
}
