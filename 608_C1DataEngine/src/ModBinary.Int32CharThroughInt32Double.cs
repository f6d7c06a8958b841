using System;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// Remainder kernels, one overload per combination of dividend, divisor and result type. Every
    /// overload reads the first count rows of col1 and col2 and writes the same rows of res, so
    /// count must not exceed the length of any of the three arrays. The remainder takes the sign of
    /// the dividend: -7 % 3 is -1 and 7 % -3 is 1.
    /// </summary>
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal partial class ModBinary : BinaryOperation
    {

#region Op(int,XXX)

        /// <summary>
        /// The Int16 divisor is promoted to Int32, so the remainder's magnitude is at most 32767.
        /// It converts to Decimal exactly.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(Int32[] col1, Int16[] col2, Decimal[] res, Int32 count)
        {
            // The null-aware path is chosen once per call, which keeps the marker comparisons out
            // of the plain loop.
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                // The zero fallbacks are never compared, because each test is guarded by its
                // column's AllowNull flag. They only give the locals a value.
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Int16 nullV2 = c1Null ? _columns[1].NullValue.shortValue : (Int16)0;
                // The result marker is read once, before the loop, and every null row gets this
                // same value.
                Decimal nullR = _resultColumn.NullValue.decimalValue;

                // _cancelled is read before every row. After a cancel, rows from the current index
                // up to count keep whatever res held before the call.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The null test runs before the remainder. If col2 allows nulls and its marker
                    // is zero, a zero divisor becomes nullR instead of throwing
                    // DivideByZeroException. A genuine value equal to a column's marker cannot be
                    // told apart from null and also yields nullR.
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (Decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                // With _allowNull off, no row is checked for markers. An integer zero in col2
                // throws DivideByZeroException, and rows before it stay written.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Decimal)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// An SByte divisor keeps the remainder's magnitude at or below 127, so every Int32, Int16,
        /// SByte, Double, Single or Decimal result from this divisor holds it exactly.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(Int32[] col1, SByte[] col2, Int64[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                SByte nullV2 = c1Null ? _columns[1].NullValue.sbyteValue : (SByte)0;
                Int64 nullR = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(Int32[] col1, SByte[] col2, Int32[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                SByte nullV2 = c1Null ? _columns[1].NullValue.sbyteValue : (SByte)0;
                Int32 nullR = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }
#endif

        /// <summary>
        /// The cast cannot lose information, because the remainder always lies within -127..127.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(Int32[] col1, SByte[] col2, Int16[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                SByte nullV2 = c1Null ? _columns[1].NullValue.sbyteValue : (SByte)0;
                Int16 nullR = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (Int16)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int16)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// The remainder lies within -127..127, so this cast keeps the exact value.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(Int32[] col1, SByte[] col2, SByte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                SByte nullV2 = c1Null ? _columns[1].NullValue.sbyteValue : (SByte)0;
                SByte nullR = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (SByte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (SByte)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// A negative dividend gives a negative remainder, which wraps in an unchecked context: -5
        /// % 7 = -5 is stored as 251.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(Int32[] col1, SByte[] col2, Byte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                SByte nullV2 = c1Null ? _columns[1].NullValue.sbyteValue : (SByte)0;
                Byte nullR = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (Byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Byte)(col1[i] % col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(Int32[] col1, SByte[] col2, Char[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                SByte nullV2 = c1Null ? _columns[1].NullValue.sbyteValue : (SByte)0;
                Char nullR = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (Char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Char)(col1[i] % col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(Int32[] col1, SByte[] col2, Double[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                SByte nullV2 = c1Null ? _columns[1].NullValue.sbyteValue : (SByte)0;
                Double nullR = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }
#endif

        /// <summary>
        /// Single represents every integer in this range, so no rounding occurs.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(Int32[] col1, SByte[] col2, Single[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                SByte nullV2 = c1Null ? _columns[1].NullValue.sbyteValue : (SByte)0;
                Single nullR = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(Int32[] col1, SByte[] col2, Decimal[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                SByte nullV2 = c1Null ? _columns[1].NullValue.sbyteValue : (SByte)0;
                Decimal nullR = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (Decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Decimal)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// The Byte divisor is promoted to Int32, so the remainder's magnitude is at most 254. It
        /// widens to Int64 without loss.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(Int32[] col1, Byte[] col2, Int64[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Byte nullV2 = c1Null ? _columns[1].NullValue.byteValue : (Byte)0;
                Int64 nullR = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(Int32[] col1, Byte[] col2, Int32[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Byte nullV2 = c1Null ? _columns[1].NullValue.byteValue : (Byte)0;
                Int32 nullR = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }
#endif

        /// <summary>
        /// The remainder lies within -254..254, so Int16 always holds it.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(Int32[] col1, Byte[] col2, Int16[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Byte nullV2 = c1Null ? _columns[1].NullValue.byteValue : (Byte)0;
                Int16 nullR = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (Int16)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int16)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// In an unchecked context, remainders outside -128..127 wrap: 200 % 255 = 200 becomes -56,
        /// and -200 % 255 = -200 becomes 56.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(Int32[] col1, Byte[] col2, SByte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Byte nullV2 = c1Null ? _columns[1].NullValue.byteValue : (Byte)0;
                SByte nullR = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (SByte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (SByte)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// In an unchecked context, only negative remainders wrap: -5 % 7 = -5 becomes 251.
        /// Non-negative ones, at most 254, fit.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(Int32[] col1, Byte[] col2, Byte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Byte nullV2 = c1Null ? _columns[1].NullValue.byteValue : (Byte)0;
                Byte nullR = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (Byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Byte)(col1[i] % col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(Int32[] col1, Byte[] col2, Char[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Byte nullV2 = c1Null ? _columns[1].NullValue.byteValue : (Byte)0;
                Char nullR = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (Char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Char)(col1[i] % col2[i]);
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(Int32[] col1, Byte[] col2, Double[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Byte nullV2 = c1Null ? _columns[1].NullValue.byteValue : (Byte)0;
                Double nullR = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }
#endif

        /// <summary>
        /// With |r| ≤ 254 every remainder is exact in Single.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(Int32[] col1, Byte[] col2, Single[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Byte nullV2 = c1Null ? _columns[1].NullValue.byteValue : (Byte)0;
                Single nullR = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(Int32[] col1, Byte[] col2, Decimal[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Byte nullV2 = c1Null ? _columns[1].NullValue.byteValue : (Byte)0;
                Decimal nullR = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (Decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Decimal)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// The Char divisor is promoted to its UTF-16 code unit value 0..65535, and its marker
        /// compares the same way. For example, 100 % 'A' is 100 % 65, which is 35.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(Int32[] col1, Char[] col2, Int64[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Char nullV2 = c1Null ? _columns[1].NullValue.charValue : (Char)0;
                Int64 nullR = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }
#endif

        /// <summary>
        /// The Char divisor is promoted to Int32, so the remainder fits here and in Int64, Double
        /// and Decimal results without loss.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(Int32[] col1, Char[] col2, Int32[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Char nullV2 = c1Null ? _columns[1].NullValue.charValue : (Char)0;
                Int32 nullR = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }
#endif

        /// <summary>
        /// A Char divisor allows remainders up to 65534, which exceeds Int16. In an unchecked
        /// context the cast keeps the low 16 bits, so 40000 % 50000 = 40000 is stored as -25536.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(Int32[] col1, Char[] col2, Int16[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Char nullV2 = c1Null ? _columns[1].NullValue.charValue : (Char)0;
                Int16 nullR = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (Int16)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int16)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// In an unchecked context, remainders outside -128..127 keep their low 8 bits: 200 % 1000
        /// = 200 becomes -56.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(Int32[] col1, Char[] col2, SByte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Char nullV2 = c1Null ? _columns[1].NullValue.charValue : (Char)0;
                SByte nullR = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (SByte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (SByte)(col1[i] % col2[i]);
            }
        }
#endif

        /// <summary>
        /// In an unchecked context the low 8 bits are kept. A negative dividend wraps, so -5 % 7 =
        /// -5 becomes 251, and 300 % 1000 = 300 becomes 44.
        /// </summary>
        internal override void Op(Int32[] col1, Char[] col2, Byte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Char nullV2 = c1Null ? _columns[1].NullValue.charValue : (Char)0;
                Byte nullR = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (Byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Byte)(col1[i] % col2[i]);
            }
        }

        internal override void Op(Int32[] col1, Char[] col2, Char[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Char nullV2 = c1Null ? _columns[1].NullValue.charValue : (Char)0;
                Char nullR = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (Char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Char)(col1[i] % col2[i]);
            }
        }

        internal override void Op(Int32[] col1, Char[] col2, Double[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Char nullV2 = c1Null ? _columns[1].NullValue.charValue : (Char)0;
                Double nullR = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }

        /// <summary>
        /// Remainders up to 65534 stay well within the exact integer range of Single.
        /// </summary>
        internal override void Op(Int32[] col1, Char[] col2, Single[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Char nullV2 = c1Null ? _columns[1].NullValue.charValue : (Char)0;
                Single nullR = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }

        internal override void Op(Int32[] col1, Char[] col2, Decimal[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Char nullV2 = c1Null ? _columns[1].NullValue.charValue : (Char)0;
                Decimal nullR = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (Decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Decimal)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The Int32 dividend converts exactly to Double, so the remainder is floating point. For
        /// example, 7 % 2.75 is 1.5, and the cast truncates it toward zero to 1. A zero or NaN
        /// divisor yields NaN rather than an exception, and casting NaN to an integer type gives an
        /// unspecified value.
        /// </summary>
        internal override void Op(Int32[] col1, Double[] col2, Int64[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Double nullV2 = c1Null ? _columns[1].NullValue.doubleValue : (Double)0;
                Int64 nullR = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The Double divisor's marker is matched with ==, so only a bit-for-bit equal
                    // value counts as null.
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (Int64)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int64)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// Int32 always holds this remainder, because its magnitude never exceeds |col1|. An
        /// infinite divisor returns col1 unchanged, so only a NaN result needs care.
        /// </summary>
        internal override void Op(Int32[] col1, Double[] col2, Int32[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Double nullV2 = c1Null ? _columns[1].NullValue.doubleValue : (Double)0;
                Int32 nullR = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (Int32)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int32)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The remainder's magnitude is below both |col1| and |col2|. With a large divisor it can
        /// still exceed the Int16 range: 100000 % 1e6 is 100000, and an unchecked Double to Int16
        /// cast of that gives an unspecified value.
        /// </summary>
        internal override void Op(Int32[] col1, Double[] col2, Int16[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Double nullV2 = c1Null ? _columns[1].NullValue.doubleValue : (Double)0;
                Int16 nullR = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (Int16)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Int16)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// Remainders outside -128..127, for example 300 % 1000 = 300, have no SByte value, so the
        /// unchecked cast yields an unspecified value.
        /// </summary>
        internal override void Op(Int32[] col1, Double[] col2, SByte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Double nullV2 = c1Null ? _columns[1].NullValue.doubleValue : (Double)0;
                SByte nullR = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (SByte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (SByte)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// Negative remainders and those above 255 fall outside Byte. A negative dividend such as
        /// -5 % 7 = -5 therefore gives an unspecified value.
        /// </summary>
        internal override void Op(Int32[] col1, Double[] col2, Byte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Double nullV2 = c1Null ? _columns[1].NullValue.doubleValue : (Double)0;
                Byte nullR = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (Byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Byte)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The Double remainder is narrowed to UInt16 and then to Char. Here unchecked stops an
        /// out-of-range remainder, such as a negative one, from throwing even when the project
        /// compiles as checked. In that case the resulting code unit is unspecified. A remainder of
        /// 65.0 becomes 'A'.
        /// </summary>
        internal override void Op(Int32[] col1, Double[] col2, Char[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Double nullV2 = c1Null ? _columns[1].NullValue.doubleValue : (Double)0;
                Char nullR = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (Char)(unchecked((UInt16)(col1[i] % col2[i])));
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Char)(unchecked((UInt16)(col1[i] % col2[i])));
            }
        }

        /// <summary>
        /// A zero divisor stores NaN here, not nullR. Later null tests against the result's marker
        /// will not catch it.
        /// </summary>
        internal override void Op(Int32[] col1, Double[] col2, Double[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Double nullV2 = c1Null ? _columns[1].NullValue.doubleValue : (Double)0;
                Double nullR = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (Double)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Double)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// Single keeps 24 significant bits, so large remainders round. 16777217 % 1e9 is 16777217,
        /// which is stored as 16777216.
        /// </summary>
        internal override void Op(Int32[] col1, Double[] col2, Single[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool c0Null = _columns[0].AllowNull;
                bool c1Null = _columns[1].AllowNull;
                Int32 nullV1 = c0Null ? _columns[0].NullValue.intValue : 0;
                Double nullV2 = c1Null ? _columns[1].NullValue.doubleValue : (Double)0;
                Single nullR = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c0Null && nullV1 == col1[i]) || (c1Null && nullV2 == col2[i]))
                        res[i] = nullR;
                    else
                        res[i] = (Single)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (Single)(col1[i] % col2[i]);
            }
        }

#endregion
    }
}
