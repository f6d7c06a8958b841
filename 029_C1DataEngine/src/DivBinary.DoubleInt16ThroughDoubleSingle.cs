/*
 * Divides a double column element by element by a second column of short, sbyte, byte, char,
 * double or float values, and writes each quotient into a result array of a numeric or char type,
 * with one overload for each pairing shown. Every overload reads the base class's _allowNull flag
 * to choose between two loops. The checking loop compares each operand with its column's NullValue
 * sentinel and writes the result column's sentinel on a match. The plain loop divides every slot.
 * Division always runs in double, so a zero divisor gives infinity or NaN rather than an
 * exception, and the final cast to the result type then decides truncation and range.
 */
using System;
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.DataEngine
{
    /// <summary>
    /// The sentinels for col1 come from _columns[0], those for col2 from _columns[1], and those for
    /// res from _resultColumn, all supplied by BinaryOperation. Each overload fills the caller's
    /// res array in place and reads and writes only the first count slots.
    /// </summary>
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    class DivBinary: BinaryOperation
    {
        /// <summary>
        /// Float result: the quotient is computed in double and only then narrowed, so 10.0 /
        /// (short)4 gives 2.5 and then 2.5f. A quotient beyond float's range becomes infinity
        /// rather than throwing.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, Single[] res, int count)
        {
            // _allowNull picks the checking loop. When it is false, none of the sentinels below
            // are read and every slot is divided.
            if (this._allowNull)
            {
                // Each operand column's own AllowNull gates its test, so values in a column that
                // cannot hold nulls are never matched against a sentinel.
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                // The sentinels are read once, before the loop, instead of per element. The 0
                // placeholder for a non-nullable column is never compared, because the && in the
                // test below short-circuits on col1allowNull.
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                // The col2 sentinel is held as a short, so each test is an exact short-to-short
                // comparison with the stored element.
                short col2Null = col2allowNull ? this._columns[1].NullValue.shortValue : (short)0;
                // The result sentinel is read even when neither operand column allows nulls; it is
                // copied unchanged into every matched row.
                Single ResNull = this._resultColumn.NullValue.floatValue;
                // Walks slots 0 to count - 1. A count of zero or less leaves res untouched, and a
                // count larger than any array's length throws IndexOutOfRangeException partway
                // through.
                for (int i = 0; i < count; i++)
                {
                    // A row is null when either operand matches its sentinel: col1[i] equal to the
                    // col1 sentinel yields ResNull even if col2[i] is an ordinary 4. Equality is
                    // exact, and a NaN sentinel never matches because NaN compares unequal to
                    // itself.
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        // continue skips the division, so a sentinel value never takes part in
                        // arithmetic.
                        res[i] = ResNull;  continue;
                    }
                    // col2[i] is widened to double before dividing, so 7.0 / (short)0 gives
                    // positive infinity and 0.0 / (short)0 gives NaN. These become float infinity
                    // and NaN instead of raising DivideByZeroException.
                    res[i] = (Single)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                // Without sentinel tests, a value that equals a sentinel is divided like any other
                // number.
                for (int i = 0; i < count; i++)
                    res[i] = (Single)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Decimal result: the double quotient goes through the explicit double-to-decimal
        /// conversion, so 10.0 / (short)4 yields 2.5m. An infinity or NaN from a zero divisor, or a
        /// quotient above decimal's range, throws OverflowException. Slots before that row are
        /// already written and later slots are left as they were.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                short col2Null = col2allowNull ? this._columns[1].NullValue.shortValue : (short)0;
                // The result column's decimal sentinel is copied into matching rows without
                // conversion.
                decimal ResNull = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        // Skipping the division here also keeps a sentinel divisor of 0 from
                        // reaching the decimal conversion, so such rows cannot throw.
                        res[i] = ResNull; continue;
                    }
                    // The decimal inherits the double's binary rounding: 1.0 / (short)3 is rounded
                    // in double first, so the stored value is a rounded approximation of one third
                    // rather than a decimal-exact quotient.
                    res[i] = (decimal)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (decimal)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Long result from an sbyte divisor (-128 to 127): the double quotient is truncated toward
        /// zero, so 7.0 / (sbyte)2 = 3.5 gives 3 and -7.0 / (sbyte)2 = -3.5 gives -3.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                // The sbyte sentinel is compared with sbyte elements directly, so no widening
                // changes which elements match.
                sbyte col2Null = col2allowNull ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                long ResNull = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // In the default unchecked context, a NaN or infinite quotient from a zero
                    // divisor, or one outside long's range, converts to an unspecified long rather
                    // than throwing.
                    res[i] = (long)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                // The same truncating division, with no sentinel tests.
                for (int i = 0; i < count; i++)
                    res[i] = (long)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Int result: 100.0 / (sbyte)-3 = -33.33 truncates to -33. A quotient outside int's range,
        /// such as 1e12 / (sbyte)1, has no defined int value under an unchecked cast.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                sbyte col2Null = col2allowNull ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                // The int sentinel for the result column is stored verbatim in null rows.
                int ResNull = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // A negative divisor flips the sign before truncation, and truncation is
                    // toward zero on both sides, never toward negative infinity: -0.5 gives 0, not
                    // -1.
                    res[i] = (int)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (int)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Short result: only truncated quotients from -32768 to 32767 are representable. 1e6 /
        /// (sbyte)2 = 500000 is not, and its unchecked conversion is unspecified.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                sbyte col2Null = col2allowNull ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                // The short result sentinel is read once and reused for each matched row.
                short ResNull = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // Truncation happens before the range applies, so 65535.5 / (sbyte)2 =
                    // 32767.75 gives 32767.
                    res[i] = (short)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (short)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Sbyte result: a quotient fits only when it truncates into -128 to 127. 300.0 / (sbyte)3
        /// = 100 fits, but 300.0 / (sbyte)1 = 300 does not.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                sbyte col2Null = col2allowNull ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                sbyte ResNull = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // For example, -128.9 / (sbyte)1 truncates to -128 and is kept, while -129.0
                    // falls outside the sbyte range.
                    res[i] = (sbyte)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (sbyte)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Byte result: only truncated quotients from 0 to 255 are representable. Because
        /// truncation comes first, 1.0 / (sbyte)-2 = -0.5 gives 0, while 10.0 / (sbyte)-2 = -5
        /// falls outside the byte range.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                sbyte col2Null = col2allowNull ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                // The byte result sentinel is shared by every matched row.
                byte ResNull = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    res[i] = (byte)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (byte)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Char result: the quotient is converted to ushort and then taken as a UTF-16 code unit,
        /// so 130.0 / (sbyte)2 = 65 becomes the char with code 65.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                sbyte col2Null = col2allowNull ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                char ResNull = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // The ushort step truncates toward zero first; a quotient outside 0 to 65535,
                    // such as any negative value of -1 or below, has no defined code unit.
                    res[i] = (char)(ushort)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (char)(ushort)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Double result: the outer cast changes nothing, so every quotient is stored exactly as
        /// computed, including infinity and NaN from a zero divisor.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                sbyte col2Null = col2allowNull ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                // The double result sentinel is written as-is. An ordinary quotient can equal it,
                // and later code cannot tell the two apart.
                double ResNull = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    res[i] = (double)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (double)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Float result from an sbyte divisor: 1.0 / (sbyte)3 is rounded once in double and again
        /// when narrowed to float.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, Single[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                sbyte col2Null = col2allowNull ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                Single ResNull = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // Every sbyte value converts to double exactly, so only the division and the
                    // float narrowing round.
                    res[i] = (Single)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (Single)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Decimal result from an sbyte divisor: a zero divisor throws OverflowException from the
        /// decimal conversion, unless col2's sentinel is 0 and col2 allows nulls, in which case
        /// that row takes ResNull first.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                sbyte col2Null = col2allowNull ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                decimal ResNull = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // 5.0 / (sbyte)-4 = -1.25 converts exactly to -1.25m, since the value is exact
                    // in binary.
                    res[i] = (decimal)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (decimal)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Byte divisor (0 to 255) with a long result: the divisor is never negative, so the
        /// quotient's sign follows col1 alone. 9.0 / (byte)2 = 4.5 truncates to 4.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                // A non-nullable col2 takes the unused (byte)0 placeholder; the short-circuit test
                // never reads it.
                byte col2Null = col2allowNull ? this._columns[1].NullValue.byteValue : (byte)0;
                long ResNull = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // (byte)0 as a divisor gives infinity or NaN, and the unchecked long
                    // conversion of either is unspecified.
                    res[i] = (long)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (long)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Int result from a byte divisor: -9.0 / (byte)2 = -4.5 truncates to -4.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                byte col2Null = col2allowNull ? this._columns[1].NullValue.byteValue : (byte)0;
                int ResNull = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // Ordinary quotients are exact within int's range; fractional parts are
                    // dropped, not rounded, so 9.99 / (byte)1 gives 9.
                    res[i] = (int)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (int)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Short result from a byte divisor: 70000.0 / (byte)2 = 35000 exceeds 32767, while 65534.0
        /// / (byte)2 = 32767 is kept.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                byte col2Null = col2allowNull ? this._columns[1].NullValue.byteValue : (byte)0;
                short ResNull = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // Fractional parts are dropped before the range applies, so -32768.9 / (byte)1
                    // gives -32768.
                    res[i] = (short)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (short)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Sbyte result from a byte divisor: 255.0 / (byte)2 = 127.5 truncates to 127 and fits, but
        /// 256.0 / (byte)2 = 128 does not.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                byte col2Null = col2allowNull ? this._columns[1].NullValue.byteValue : (byte)0;
                sbyte ResNull = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    res[i] = (sbyte)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (sbyte)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Byte result from a byte divisor: -0.9 / (byte)1 truncates to 0 and is kept, while -1.0 /
        /// (byte)1 gives -1, outside the byte range.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                byte col2Null = col2allowNull ? this._columns[1].NullValue.byteValue : (byte)0;
                byte ResNull = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // 510.0 / (byte)2 = 255 is the largest quotient that fits.
                    res[i] = (byte)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (byte)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Char result from a byte divisor: 194.0 / (byte)2 = 97 becomes the char with code 97.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                byte col2Null = col2allowNull ? this._columns[1].NullValue.byteValue : (byte)0;
                char ResNull = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // The truncated ushort value becomes the char's code unit directly, so 97.9 /
                    // (byte)1 also gives code 97.
                    res[i] = (char)(ushort)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (char)(ushort)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Double result from a byte divisor: the quotient is the plain IEEE division of col1[i] by
        /// the widened byte.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                byte col2Null = col2allowNull ? this._columns[1].NullValue.byteValue : (byte)0;
                // Matched rows receive the result column's double sentinel.
                double ResNull = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    res[i] = (double)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (double)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Float result from a byte divisor: precision is lost only when the double quotient is
        /// narrowed to float.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, Single[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                byte col2Null = col2allowNull ? this._columns[1].NullValue.byteValue : (byte)0;
                Single ResNull = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // A large dividend stays finite in double but can overflow float: 1e300 /
                    // (byte)1 becomes float positive infinity.
                    res[i] = (Single)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (Single)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Decimal result from a byte divisor: (byte)0 throws OverflowException from the conversion
        /// unless the row was first caught by a sentinel test, for example a col2 sentinel of 0.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                byte col2Null = col2allowNull ? this._columns[1].NullValue.byteValue : (byte)0;
                decimal ResNull = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // A quotient above decimal's maximum of about 7.9e28, such as 1e30 / (byte)1,
                    // also throws OverflowException.
                    res[i] = (decimal)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (decimal)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Char divisor: the divisor is the char's UTF-16 code converted to double, so 100.0 / '2'
        /// (code 50) = 2.0 gives 2, and '\0' divides by zero.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                // The char sentinel is compared on code units, so a match is exact on the
                // character's numeric value.
                char col2Null = col2allowNull ? this._columns[1].NullValue.charValue : (char)0;
                long ResNull = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // A divisor such as 'a' (code 97) divides as 97, never as a digit or letter
                    // value.
                    res[i] = (long)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (long)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Int result from a char divisor: 1000.0 / 'A' (code 65) = 15.38 truncates to 15.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                char col2Null = col2allowNull ? this._columns[1].NullValue.charValue : (char)0;
                int ResNull = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // The divisor is never negative, so the quotient's sign follows col1.
                    res[i] = (int)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (int)(col1[i] / (double)col2[i]);                
            }
        }

        internal override void Op(double[] col1, char[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                char col2Null = col2allowNull ? this._columns[1].NullValue.charValue : (char)0;
                short ResNull = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // Only dividends over 32767 times the divisor's code leave the short range.
                    res[i] = (short)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (short)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Sbyte result from a char divisor: 6500.0 / 'A' (65) = 100 fits, but 13000.0 / 'A' = 200
        /// does not.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                char col2Null = col2allowNull ? this._columns[1].NullValue.charValue : (char)0;
                sbyte ResNull = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // Negative dividends truncate toward zero: -100.0 / 'A' = -1.54 gives -1.
                    res[i] = (sbyte)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (sbyte)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Byte result from a char divisor: 13000.0 / 'A' (65) = 200 is kept, and any negative
        /// quotient of -1 or below falls outside the byte range.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                char col2Null = col2allowNull ? this._columns[1].NullValue.charValue : (char)0;
                byte ResNull = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // Truncation is applied before the byte range check.
                    res[i] = (byte)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (byte)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Char divided by char with a char result: 4290.0 / 'A' (65) = 66 gives the char with code
        /// 66.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                char col2Null = col2allowNull ? this._columns[1].NullValue.charValue : (char)0;
                char ResNull = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // The ushort conversion truncates 66.9 to 66 before the value becomes a code
                    // unit.
                    res[i] = (char)(ushort)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (char)(ushort)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Double result from a char divisor: the widened code unit gives an exact double divisor,
        /// so only the division rounds.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                char col2Null = col2allowNull ? this._columns[1].NullValue.charValue : (char)0;
                double ResNull = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // '\0' as divisor yields infinity or NaN, which is stored unchanged.
                    res[i] = (double)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (double)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Float result from a char divisor: the double quotient is narrowed once to float.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, Single[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                char col2Null = col2allowNull ? this._columns[1].NullValue.charValue : (char)0;
                Single ResNull = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // 1.0 / 'A' (65) is rounded first in double and again in float.
                    res[i] = (Single)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (Single)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Decimal result from a char divisor: '\0' leads to infinity or NaN, and the decimal
        /// conversion then throws OverflowException.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                char col2Null = col2allowNull ? this._columns[1].NullValue.charValue : (char)0;
                decimal ResNull = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // Matched sentinel rows never reach this conversion, so they cannot throw.
                    res[i] = (decimal)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (decimal)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Double divisor: the (double) cast on col2 is a no-op. A quotient beyond long's range,
        /// such as 1e20 / 1.0, has no defined value under an unchecked cast.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                // Both sentinels are doubles compared with exact equality, so 0.1 + 0.2 would not
                // match a sentinel of 0.3.
                double col2Null = col2allowNull ? this._columns[1].NullValue.doubleValue : 0;
                long ResNull = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // A divisor of -0.0 gives negative infinity for a positive col1, which is
                    // likewise unspecified as a long.
                    res[i] = (long)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (long)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Int result from two doubles: 7.5 / 2.5 = 3.0 gives 3. Rounding in double can land just
        /// below an integer, and truncation then drops a whole unit.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                double col2Null = col2allowNull ? this._columns[1].NullValue.doubleValue : 0;
                int ResNull = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // NaN from 0.0 / 0.0 has no defined int value under an unchecked cast.
                    res[i] = (int)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (int)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Short result from two doubles: 100.0 / 0.5 = 200 fits, while 100.0 / 0.001 = 100000 does
        /// not.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                double col2Null = col2allowNull ? this._columns[1].NullValue.doubleValue : 0;
                short ResNull = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // A divisor smaller than 1 enlarges the quotient, so range limits matter more
                    // here than with integral divisors.
                    res[i] = (short)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (short)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Sbyte result from two doubles: -64.0 / 0.5 = -128 is the smallest value kept.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                double col2Null = col2allowNull ? this._columns[1].NullValue.doubleValue : 0;
                sbyte ResNull = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // Truncation drops the fraction before the range applies: 127.99 / 1.0 gives
                    // 127.
                    res[i] = (sbyte)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (sbyte)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Byte result from two doubles: 1.0 / 0.004 = 250 fits, and 1.0 / 0.003 = 333.3 does not.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                double col2Null = col2allowNull ? this._columns[1].NullValue.doubleValue : 0;
                byte ResNull = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // Two negative operands give a positive quotient: -10.0 / -4.0 = 2.5 gives 2.
                    res[i] = (byte)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (byte)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Char result from two doubles: 6.5 / 0.1 is about 65.0 in double; truncation stores code
        /// 65 only if rounding keeps the quotient at or above 65.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                double col2Null = col2allowNull ? this._columns[1].NullValue.doubleValue : 0;
                char ResNull = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // Truncation through ushort means a quotient of 64.999999 becomes code 64.
                    res[i] = (char)(ushort)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (char)(ushort)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Double result from two doubles: a pure IEEE division; infinities, NaN and signed zeros
        /// pass straight into res.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                double col2Null = col2allowNull ? this._columns[1].NullValue.doubleValue : 0;
                double ResNull = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // 1.0 / -0.0 stores negative infinity and 0.0 / 0.0 stores NaN.
                    res[i] = (double)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (double)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Float result from two doubles: values below float's smallest subnormal, such as 1e-300 /
        /// 1.0, become 0.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, Single[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                double col2Null = col2allowNull ? this._columns[1].NullValue.doubleValue : 0;
                Single ResNull = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // Narrowing happens only after the exact double division.
                    res[i] = (Single)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (Single)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Decimal result from two doubles: any zero divisor or quotient above about 7.9e28 throws
        /// OverflowException from the conversion.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                double col2Null = col2allowNull ? this._columns[1].NullValue.doubleValue : 0;
                decimal ResNull = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // Very small quotients such as 1e-30 / 1.0 lie below decimal's smallest step
                    // and convert to 0.
                    res[i] = (decimal)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (decimal)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Float divisor: each float widens exactly to double, so 0.1f becomes 0.100000001490116.
        /// 1.0 / 0.1f is therefore about 9.99999985 and truncates to 9, not 10.
        /// </summary>
        internal override void Op(double[] col1, Single[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                // The float sentinel is compared with float elements, and the 0 placeholder is
                // unused when col2 does not allow nulls.
                Single col2Null = col2allowNull ? this._columns[1].NullValue.floatValue : 0;
                long ResNull = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // A float NaN divisor yields a NaN quotient, whose long conversion is
                    // unspecified.
                    res[i] = (long)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (long)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Int result from a float divisor: 10.0 / 4f = 2.5 truncates to 2; float infinity as a
        /// divisor gives 0.
        /// </summary>
        internal override void Op(double[] col1, Single[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                Single col2Null = col2allowNull ? this._columns[1].NullValue.floatValue : 0;
                int ResNull = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // Because the widening is exact, any rounding error in the divisor comes from
                    // its stored float value, not from this line.
                    res[i] = (int)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (int)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Short result from a float divisor: 100.0 / 0.25f = 400 fits, since 0.25f widens with no
        /// error.
        /// </summary>
        internal override void Op(double[] col1, Single[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                Single col2Null = col2allowNull ? this._columns[1].NullValue.floatValue : 0;
                short ResNull = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // 1e5 / 2f = 50000 exceeds short's range and has no defined value.
                    res[i] = (short)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (short)(col1[i] / (double)col2[i]);                
            }
        }

        /// <summary>
        /// Sbyte result from a float divisor: 50.0 / 0.5f = 100 is kept, while 50.0 / 0.25f = 200
        /// falls outside -128 to 127.
        /// </summary>
        internal override void Op(double[] col1, Single[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool col1allowNull = this._columns[0].AllowNull;
                bool col2allowNull = this._columns[1].AllowNull;
                double col1Null = col1allowNull ? this._columns[0].NullValue.doubleValue : 0;
                Single col2Null = col2allowNull ? this._columns[1].NullValue.floatValue : 0;
                sbyte ResNull = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1allowNull && col1Null == col1[i])
                        || (col2allowNull && col2Null == col2[i]))
                    {
                        res[i] = ResNull; continue;
                    }
                    // Negative float divisors give negative quotients that truncate toward zero:
                    // 5.0 / -2f = -2.5 gives -2.
                    res[i] = (sbyte)(col1[i] / (double)col2[i]);

                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (sbyte)(col1[i] / (double)col2[i]);                
            }
        }

    }
}
