using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.DataEngine
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    partial class AdditionBinary : BinaryOperation
    {
        /// <summary>
        /// Fills res[0..count) from col1 and col2 at the same index. All three arrays must hold at
        /// least count items, or an IndexOutOfRangeException is thrown partway through with earlier
        /// rows already written. A count of zero or less writes nothing. Here the double sum
        /// becomes a char by truncation toward zero: 60.9 + (sbyte)5 gives 65.9, stored as
        /// (char)65.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, char[] res, int count)
        {
            // When the operation does not allow nulls, no value is tested against a marker, so a
            // value equal to an input's marker is added like any other number.
            if (_allowNull)
            {
                // Each input's own flag decides whether its marker is honoured. The two flags are
                // independent, so one column can be tested while the other is not.
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                // A column that disallows nulls gets default(double) as a placeholder. The
                // allowNull1 test ahead of the comparison means the placeholder is never compared,
                // so a genuine 0 is not taken as null.
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                // The result marker is read once before the loop. _resultColumn must be set
                // whenever _allowNull is true.
                var nullValue3 = _resultColumn.NullValue.charValue;
                // _cancelled is checked before every element. Once it is set the loop stops, and
                // res keeps whatever it held from index i on, so a cancelled result is only partly
                // filled.
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    // Either input matching its marker makes the output null, and the sum is not
                    // computed for that row.
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        // The result column's own marker is written, not either input's marker.
                        res[i] = nullValue3;
                    }
                    else
                    {
                        // The sbyte is widened to double before adding, so 10.5 + (sbyte)-3 gives
                        // 7.5 and is stored as (char)7. A sum below 0 or above 65535 gives an
                        // unspecified char in an unchecked context.
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                // Same conversion as the null-aware branch, without the marker tests.
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// sbyte values fit exactly in double, so the stored value is the plain double sum: 2.25 +
        /// (sbyte)-4 gives -1.75.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var nullValue3 = _resultColumn.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum is rounded to the nearest float. Sums beyond float range become infinity.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var nullValue3 = _resultColumn.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Converting the sum to decimal throws OverflowException when it is NaN, infinite or
        /// outside decimal range. That ends the call with earlier rows already written.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var nullValue3 = _resultColumn.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// col2 ranges from 0 to 255. The sum is truncated toward zero: 9.99 + (byte)200 gives
        /// 209.99, stored as 209.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue3 = _resultColumn.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Truncation is toward zero for negatives too: -1.5 + (byte)1 gives -0.5, stored as 0. A
        /// sum outside int range gives an unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue3 = _resultColumn.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// 32700.0 + (byte)100 gives 32800, which is outside short range, so the stored value is
        /// unspecified in an unchecked context.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue3 = _resultColumn.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// 100.0 + (byte)27 gives 127, which fits. 100.0 + (byte)28 gives 128, which is outside
        /// sbyte range.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue3 = _resultColumn.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// A negative col1 can push the sum below zero: -10.0 + (byte)5 gives -5, which is outside
        /// byte range.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue3 = _resultColumn.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// 0.5 + (byte)97 gives 97.5, stored as (char)97.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue3 = _resultColumn.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The stored value is the double sum itself: 0.25 + (byte)3 gives 3.25.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue3 = _resultColumn.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum is rounded to the nearest float. Sums beyond float range become infinity.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue3 = _resultColumn.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Conversion to decimal throws OverflowException for a NaN, infinite or out-of-range sum.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue3 = _resultColumn.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// A char takes part as its UTF-16 code unit. 'A' is 65, so 1.5 + 'A' gives 66.5, stored as
        /// 66. The char marker is compared by code unit.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue3 = _resultColumn.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// 1.5 + 'A' gives 66.5, stored as 66. A sum outside int range gives an unspecified value
        /// in an unchecked context.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue3 = _resultColumn.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }

        internal override void Op(double[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue3 = _resultColumn.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Letters already exceed much of the sbyte range: 'A' + 70.0 gives 135, which is outside
        /// sbyte range.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue3 = _resultColumn.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// 'A' + 0.9 gives 65.9, stored as 65. Code units above 255 with a non-negative col1 fall
        /// outside byte range.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue3 = _resultColumn.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// 'a' (97) + 1.0 gives 98, stored as 'b'. A fractional col1 is truncated away: 'a' + 1.9
        /// also gives 'b'.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue3 = _resultColumn.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The stored value is the code unit plus col1: 'A' + 0.5 gives 65.5.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue3 = _resultColumn.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The double sum is rounded to the nearest float. Sums beyond float range become infinity.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue3 = _resultColumn.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Conversion to decimal throws OverflowException for a NaN, infinite or out-of-range sum.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue3 = _resultColumn.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Truncation happens after adding, not per operand: 1.6 + 1.6 gives 3.2, stored as 3,
        /// whereas truncating each first would give 2.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
                var nullValue3 = _resultColumn.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// 1.6 + 1.6 gives 3.2, stored as 3. A NaN, infinite or out-of-range sum gives an
        /// unspecified int in an unchecked context.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
                var nullValue3 = _resultColumn.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// -0.7 + -0.7 gives -1.4, stored as -1 because truncation is toward zero.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
                var nullValue3 = _resultColumn.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// 63.9 + 63.9 gives 127.8, stored as 127. Anything from 128 up is outside sbyte range.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
                var nullValue3 = _resultColumn.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// 127.5 + 127.9 gives 255.4, stored as 255. Sums from 256 up, or below zero, are outside
        /// byte range.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
                var nullValue3 = _resultColumn.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// 32.5 + 32.6 gives 65.1, stored as (char)65.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
                var nullValue3 = _resultColumn.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// No narrowing happens, so the stored value carries the usual binary rounding: 0.1 + 0.2
        /// gives 0.30000000000000004.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
                var nullValue3 = _resultColumn.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The sum is formed in double and rounded to float only once, after adding.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
                var nullValue3 = _resultColumn.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Conversion to decimal throws OverflowException for a NaN, infinite or out-of-range sum,
        /// which leaves earlier rows written.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
                var nullValue3 = _resultColumn.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The float is widened to double before adding, so its float rounding carries into the
        /// sum. 2.5 + 0.75f gives 3.25, stored as 3. The float marker is compared against float
        /// values.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
                var nullValue3 = _resultColumn.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// 2.5 + 0.75f gives 3.25, stored as 3. A sum outside int range gives an unspecified value
        /// in an unchecked context.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
                var nullValue3 = _resultColumn.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// -2.5 + -0.75f gives -3.25, stored as -3 because truncation is toward zero.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
                var nullValue3 = _resultColumn.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// 100.0 + 27.5f gives 127.5, stored as 127. Anything from 128 up is outside sbyte range.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
                var nullValue3 = _resultColumn.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// A sum below zero or from 256 up is outside byte range and gives an unspecified value in
        /// an unchecked context.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
                var nullValue3 = _resultColumn.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// 64.0 + 1.5f gives 65.5, stored as (char)65.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
                var nullValue3 = _resultColumn.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The widened float keeps its float rounding: 0.0 + 0.1f gives about 0.10000000149, not
        /// 0.1.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
                var nullValue3 = _resultColumn.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The sum is formed in double and rounded to float once, after adding.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
                var nullValue3 = _resultColumn.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Conversion to decimal throws OverflowException for a NaN, infinite or out-of-range sum.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
                var nullValue3 = _resultColumn.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// C# has no operator that adds a double and a decimal, so col2 is converted to double and
        /// the sum is formed in double, giving up decimal precision. 1.5 + 2.75m gives 4.25, stored
        /// as 4.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
                var nullValue3 = _resultColumn.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    // The decimal marker is compared against the decimal value exactly, before any
                    // conversion to double.
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        // The decimal value becomes the nearest double, so a value such as 0.1m is
                        // no longer exact once added.
                        res[i] = (long)(col1[i] + (double)(decimal)col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] + (double)(decimal)col2[i]);
                }
            }
        }

        /// <summary>
        /// 1.5 + 2.75m gives 4.25, stored as 4. A sum outside int range gives an unspecified value
        /// in an unchecked context.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
                var nullValue3 = _resultColumn.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] + (double)(decimal)col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] + (double)(decimal)col2[i]);
                }
            }
        }

        /// <summary>
        /// -1.5 + -2.75m gives -4.25, stored as -4. A sum outside short range gives an unspecified
        /// value in an unchecked context.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
                var nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : default(decimal);
                var nullValue3 = _resultColumn.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullValue3;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] + (double)(decimal)col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] + (double)(decimal)col2[i]);
                }
            }
        }
    }
}
