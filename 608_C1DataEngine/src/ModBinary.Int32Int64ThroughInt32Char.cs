using System;

namespace C1.DataEngine
{
    /// <summary>
    /// Binary operation performing modulo operation (the remainder of
    /// dividing the first argument by the second argument).
    /// </summary>
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    partial class ModBinary : C1.DataEngine.BinaryOperation
    {
#region BinaryOperation implementation
        internal override void Op(int[] col1, long[] col2, char[] res, int count)
        {
            // With _allowNull set, marker rows are copied as nulls. Without it, every value,
            // including a marker value, is divided like any other number, and a zero divisor
            // throws.
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                // The 0 fallback is never compared against data. isNull1 and isNull2 are tested
                // first and short-circuit the comparison, so a genuine zero in a column without
                // nulls is never taken for a null.
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                long nVal2 = isNull2 ? this._columns[1].NullValue.longValue : 0;
                // The result marker is read once, outside the loop. Whenever _allowNull is set,
                // the result column must supply a NullValue, even if only one or neither input
                // column allows nulls.
                char nRes = this._resultColumn.NullValue.charValue;
                // The loop checks _cancelled before every row. On cancellation, res from the
                // current index up to count - 1 keeps whatever it held before. A count of zero
                // writes nothing. count must not exceed the length of col1, col2 or res, or
                // indexing throws.
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    // Either marker makes the result the result column's marker, and this test
                    // runs before the remainder. So a row whose divisor is the null marker never
                    // divides, even when that marker is zero. A zero divisor that is not the
                    // marker throws DivideByZeroException. That ends the whole call, and the rows
                    // already processed stay written.
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                // No marker test here, so every row is divided, and a zero in col2 throws
                // DivideByZeroException.
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (char)(col1[i] % col2[i]);
            }
        }

        #region Operation [int, long] -> fp
        /// <summary>
        /// The remainder's magnitude never exceeds |col1[i]|, which fits an int. So the long result
        /// always converts to Double exactly.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, Double[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                long nVal2 = isNull2 ? this._columns[1].NullValue.longValue : 0;
                Double nRes = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = col1[i] % col2[i];
            }
        }

        /// <summary>
        /// Remainders whose magnitude is above 2^24 are rounded when stored as Single. For example,
        /// 16777217 % 20000000L = 16777217 is stored as 16777216f.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, Single[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                long nVal2 = isNull2 ? this._columns[1].NullValue.longValue : 0;
                Single nRes = this._resultColumn.NullValue.floatValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = col1[i] % col2[i];
            }
        }

        /// <summary>
        /// Both branches give the same value. The implicit long-to-Decimal conversion here and the
        /// explicit cast in the plain loop are exact for every long.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, Decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                long nVal2 = isNull2 ? this._columns[1].NullValue.longValue : 0;
                Decimal nRes = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                // This explicit cast yields the same value as the implicit conversion in the
                // marker branch.
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (Decimal)(col1[i] % col2[i]);
            }
        }
        #endregion

        #region Operation [int, int] -> integral
        /// <summary>
        /// The remainder is computed in int and then widened, so the Int64 result holds every value
        /// unchanged. For example, -7 % 3 = -1, and 7 % -3 = 1.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, Int64[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                int nVal2 = isNull2 ? this._columns[1].NullValue.intValue : 0;
                Int64 nRes = this._resultColumn.NullValue.longValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = col1[i] % col2[i];
            }
        }

        /// <summary>
        /// int % int already yields Int32, so no cast is involved. A zero divisor throws unless the
        /// row is a marker row.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, Int32[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                int nVal2 = isNull2 ? this._columns[1].NullValue.intValue : 0;
                Int32 nRes = this._resultColumn.NullValue.intValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = col1[i] % col2[i];
            }
        }

        /// <summary>
        /// The cast to Int16 wraps remainders outside -32768..32767 unless the build is checked.
        /// For example, 40000 % 50000 = 40000 becomes -25536.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, Int16[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                int nVal2 = isNull2 ? this._columns[1].NullValue.intValue : 0;
                Int16 nRes = this._resultColumn.NullValue.shortValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = (Int16)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (Int16)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The cast to SByte wraps remainders outside -128..127. For example, 200 % 1000 = 200
        /// becomes -56.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, SByte[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                int nVal2 = isNull2 ? this._columns[1].NullValue.intValue : 0;
                SByte nRes = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = (SByte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (SByte)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The cast to Byte wraps negative remainders and those above 255. For example, -3 % 5 = -3
        /// becomes 253, and 300 % 1000 = 300 becomes 44.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, Byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                int nVal2 = isNull2 ? this._columns[1].NullValue.intValue : 0;
                Byte nRes = this._resultColumn.NullValue.byteValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = (Byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (Byte)(col1[i] % col2[i]);
            }
        }

        internal override void Op(int[] col1, int[] col2, Char[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                int nVal2 = isNull2 ? this._columns[1].NullValue.intValue : 0;
                Char nRes = this._resultColumn.NullValue.charValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = (Char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (Char)(col1[i] % col2[i]);
            }
        }
        #endregion

        #region Operation [int, int] -> fp
        /// <summary>
        /// Every int converts to Double exactly, so the stored value equals the integer remainder.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, Double[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                int nVal2 = isNull2 ? this._columns[1].NullValue.intValue : 0;
                Double nRes = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = col1[i] % col2[i];
            }
        }

        /// <summary>
        /// Remainders above 2^24 in magnitude lose precision in Single. For example, 16777217 %
        /// 20000000 = 16777217 is stored as 16777216f.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, Single[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                int nVal2 = isNull2 ? this._columns[1].NullValue.intValue : 0;
                Single nRes = this._resultColumn.NullValue.floatValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = col1[i] % col2[i];
            }
        }

        /// <summary>
        /// Every int converts to Decimal exactly.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, Decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                int nVal2 = isNull2 ? this._columns[1].NullValue.intValue : 0;
                Decimal nRes = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = (Decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (Decimal)(col1[i] % col2[i]);
            }
        }
        #endregion

        #region Operation [int, short] -> integral
        /// <summary>
        /// col2 is promoted to int before the remainder, so |result| &lt; |col2[i]| &lt;= 32768.
        /// Widening to Int64 keeps every value.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, Int64[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                short nVal2 = isNull2 ? this._columns[1].NullValue.shortValue : (short)(0);
                Int64 nRes = this._resultColumn.NullValue.longValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = col1[i] % col2[i];
            }
        }

        internal override void Op(int[] col1, short[] col2, Int32[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                short nVal2 = isNull2 ? this._columns[1].NullValue.shortValue : (short)(0);
                Int32 nRes = this._resultColumn.NullValue.intValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = col1[i] % col2[i];
            }
        }

        /// <summary>
        /// Because |col2[i]| &lt;= 32768, the remainder always lies in -32767..32767. The Int16
        /// cast therefore never changes the value.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, Int16[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                short nVal2 = isNull2 ? this._columns[1].NullValue.shortValue : (short)(0);
                Int16 nRes = this._resultColumn.NullValue.shortValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = (Int16)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (Int16)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The remainder can reach ±32767, so the SByte cast wraps values outside -128..127. For
        /// example, 200 % 1000 = 200 becomes -56.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, SByte[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                short nVal2 = isNull2 ? this._columns[1].NullValue.shortValue : (short)(0);
                SByte nRes = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = (SByte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (SByte)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The Byte cast wraps negative remainders and remainders above 255. For example, -3 % 5 =
        /// -3 becomes 253.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, Byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                short nVal2 = isNull2 ? this._columns[1].NullValue.shortValue : (short)(0);
                Byte nRes = this._resultColumn.NullValue.byteValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = (Byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (Byte)(col1[i] % col2[i]);
            }
        }

        internal override void Op(int[] col1, short[] col2, Char[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                short nVal2 = isNull2 ? this._columns[1].NullValue.shortValue : (short)(0);
                Char nRes = this._resultColumn.NullValue.charValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = (Char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (Char)(col1[i] % col2[i]);
            }
        }
        #endregion

        #region Operation [int, short] -> fp
        internal override void Op(int[] col1, short[] col2, Double[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                short nVal2 = isNull2 ? this._columns[1].NullValue.shortValue : (short)(0);
                Double nRes = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = col1[i] % col2[i];
            }
        }

        /// <summary>
        /// The remainder is at most 32767 in magnitude, so Single holds it exactly.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, Single[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                short nVal2 = isNull2 ? this._columns[1].NullValue.shortValue : (short)(0);
                Single nRes = this._resultColumn.NullValue.floatValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = col1[i] % col2[i];
            }
        }

        internal override void Op(int[] col1, short[] col2, Decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                short nVal2 = isNull2 ? this._columns[1].NullValue.shortValue : (short)(0);
                Decimal nRes = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = (Decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (Decimal)(col1[i] % col2[i]);
            }
        }
        #endregion

        #region Operation [int, sbyte] -> integral
        /// <summary>
        /// col2 is promoted from sbyte to int, so |result| &lt;= 127, and widening keeps every
        /// value.
        /// </summary>
        internal override void Op(int[] col1, sbyte[] col2, Int64[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                sbyte nVal2 = isNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)(0);
                Int64 nRes = this._resultColumn.NullValue.longValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = col1[i] % col2[i];
            }
        }

        internal override void Op(int[] col1, sbyte[] col2, Int32[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                sbyte nVal2 = isNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)(0);
                Int32 nRes = this._resultColumn.NullValue.intValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = col1[i] % col2[i];
            }
        }

        /// <summary>
        /// With |result| &lt;= 127, the Int16 cast never changes the value.
        /// </summary>
        internal override void Op(int[] col1, sbyte[] col2, Int16[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                sbyte nVal2 = isNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)(0);
                Int16 nRes = this._resultColumn.NullValue.shortValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = (Int16)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (Int16)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// Because |col2[i]| &lt;= 128, the remainder always lies in -127..127. The SByte cast
        /// therefore never changes the value.
        /// </summary>
        internal override void Op(int[] col1, sbyte[] col2, SByte[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                sbyte nVal2 = isNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)(0);
                SByte nRes = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = (SByte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (SByte)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// Only negative remainders wrap under the Byte cast. For example, -3 % 5 = -3 becomes 253.
        /// </summary>
        internal override void Op(int[] col1, sbyte[] col2, Byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                sbyte nVal2 = isNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)(0);
                Byte nRes = this._resultColumn.NullValue.byteValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = (Byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (Byte)(col1[i] % col2[i]);
            }
        }

        internal override void Op(int[] col1, sbyte[] col2, Char[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                sbyte nVal2 = isNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)(0);
                Char nRes = this._resultColumn.NullValue.charValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = (Char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (Char)(col1[i] % col2[i]);
            }
        }
        #endregion

        #region Operation [int, sbyte] -> fp
        internal override void Op(int[] col1, sbyte[] col2, Double[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                sbyte nVal2 = isNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)(0);
                Double nRes = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = col1[i] % col2[i];
            }
        }

        /// <summary>
        /// Remainders are at most 127 in magnitude, so Single is exact.
        /// </summary>
        internal override void Op(int[] col1, sbyte[] col2, Single[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                sbyte nVal2 = isNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)(0);
                Single nRes = this._resultColumn.NullValue.floatValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = col1[i] % col2[i];
            }
        }

        internal override void Op(int[] col1, sbyte[] col2, Decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                sbyte nVal2 = isNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)(0);
                Decimal nRes = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = (Decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (Decimal)(col1[i] % col2[i]);
            }
        }
        #endregion

        #region Operation [int, byte] -> integral
        /// <summary>
        /// col2 is promoted from byte to int, so the divisor is never negative. The result lies in
        /// -254..254 and takes the sign of col1[i].
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, Int64[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                // The marker comparison is done between byte values, so only an exact match with
                // the stored byte counts as null.
                byte nVal2 = isNull2 ? this._columns[1].NullValue.byteValue : (byte)(0);
                Int64 nRes = this._resultColumn.NullValue.longValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = col1[i] % col2[i];
            }
        }

        internal override void Op(int[] col1, byte[] col2, Int32[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                byte nVal2 = isNull2 ? this._columns[1].NullValue.byteValue : (byte)(0);
                Int32 nRes = this._resultColumn.NullValue.intValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = col1[i] % col2[i];
            }
        }

        /// <summary>
        /// With the remainder in -254..254, the Int16 cast never changes the value.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, Int16[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                byte nVal2 = isNull2 ? this._columns[1].NullValue.byteValue : (byte)(0);
                Int16 nRes = this._resultColumn.NullValue.shortValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = (Int16)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (Int16)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// Remainders from 128 to 254 wrap under the SByte cast. For example, 200 % 250 = 200
        /// becomes -56.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, SByte[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                byte nVal2 = isNull2 ? this._columns[1].NullValue.byteValue : (byte)(0);
                SByte nRes = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = (SByte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (SByte)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// Negative remainders wrap under the Byte cast, for example -3 % 5 = -3 becomes 253.
        /// Non-negative ones always fit, since they are at most 254.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, Byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                byte nVal2 = isNull2 ? this._columns[1].NullValue.byteValue : (byte)(0);
                Byte nRes = this._resultColumn.NullValue.byteValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = (Byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (Byte)(col1[i] % col2[i]);
            }
        }

        internal override void Op(int[] col1, byte[] col2, Char[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                byte nVal2 = isNull2 ? this._columns[1].NullValue.byteValue : (byte)(0);
                Char nRes = this._resultColumn.NullValue.charValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = (Char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (Char)(col1[i] % col2[i]);
            }
        }
        #endregion

        #region Operation [int, byte] -> fp
        /// <summary>
        /// Remainders from int % byte convert to Double exactly.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, Double[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                byte nVal2 = isNull2 ? this._columns[1].NullValue.byteValue : (byte)(0);
                Double nRes = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = col1[i] % col2[i];
            }
        }

        /// <summary>
        /// Remainders are at most 254 in magnitude, so Single is exact.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, Single[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                byte nVal2 = isNull2 ? this._columns[1].NullValue.byteValue : (byte)(0);
                Single nRes = this._resultColumn.NullValue.floatValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = col1[i] % col2[i];
            }
        }

        /// <summary>
        /// Every int remainder converts to Decimal exactly. The casts in both branches give the
        /// same value as an implicit conversion.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, Decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                byte nVal2 = isNull2 ? this._columns[1].NullValue.byteValue : (byte)(0);
                Decimal nRes = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = (Decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (Decimal)(col1[i] % col2[i]);
            }
        }
        #endregion

        #region Operation [int, char] -> integral
        /// <summary>
        /// col2 is promoted from char to its code 0..65535, so the divisor is never negative. The
        /// result lies in -65534..65534 and takes the sign of col1[i]. A '\0' element is a zero
        /// divisor.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, Int64[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                // The null marker is compared as a char with each char element, so only the exact
                // marker code counts as null.
                char nVal2 = isNull2 ? this._columns[1].NullValue.charValue : (char)(0);
                Int64 nRes = this._resultColumn.NullValue.longValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = col1[i] % col2[i];
            }
        }

        /// <summary>
        /// The remainder already fits an int, so it is stored unchanged.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, Int32[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                char nVal2 = isNull2 ? this._columns[1].NullValue.charValue : (char)(0);
                Int32 nRes = this._resultColumn.NullValue.intValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = col1[i] % col2[i];
            }
        }

        /// <summary>
        /// Remainders outside -32768..32767 wrap under the Int16 cast. For example, 40000 % 50000 =
        /// 40000 becomes -25536.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, Int16[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                char nVal2 = isNull2 ? this._columns[1].NullValue.charValue : (char)(0);
                Int16 nRes = this._resultColumn.NullValue.shortValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = (Int16)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (Int16)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// Remainders outside -128..127 wrap under the SByte cast. For example, 200 % 1000 = 200
        /// becomes -56.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, SByte[] res, int count)
        {
            if (this._allowNull)
            {
                bool isNull1 = this._columns[0].AllowNull;
                bool isNull2 = this._columns[1].AllowNull;
                int nVal1 = isNull1 ? this._columns[0].NullValue.intValue : 0;
                char nVal2 = isNull2 ? this._columns[1].NullValue.charValue : (char)(0);
                SByte nRes = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; (i < count) && !_cancelled; ++i)
                {
                    if ((isNull1 && (nVal1 == col1[i])) ||
                        (isNull2 && (nVal2 == col2[i])))
                        res[i] = nRes;
                    else
                        res[i] = (SByte)(col1[i] % col2[i]);
                }
            }
            else
            {
                // The plain loop has no marker test, so a '\0' element in col2 throws
                // DivideByZeroException.
                for (int i = 0; (i < count) && !_cancelled; ++i)
                    res[i] = (SByte)(col1[i] % col2[i]);
            }
        }
        #endregion

#endregion
    }
}
