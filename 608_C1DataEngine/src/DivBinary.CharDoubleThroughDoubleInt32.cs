using System;
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.DataEngine
{
    /// <summary>
    /// Division operator for column data. Each Op overload handles one combination of left, right
    /// and result element types, and fills res[0..count) from col1 and col2 at the same index. The
    /// arrays are assumed to hold at least count elements.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    internal partial class DivBinary : BinaryOperation
    {
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, double[] col2, Int32[] res, int count)
        {
            // When _allowNull is false, no row is checked for null markers. A row holding a
            // column's marker value is divided like any other number.
            if (_allowNull)
            {
                // Each column's own AllowNull flag is read, so a column that does not allow nulls
                // is never compared against a marker, even when the operation as a whole allows
                // them.
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                // The 0 fallback is never compared. The AllowNull flag in the loop condition
                // short-circuits first, so a real 0 in a non-nullable column is still divided.
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                double nullVal2 = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                // The result marker is read in the result array's own type, so a null row stores
                // this exact value with no conversion.
                Int32 nullRes = _resultColumn.NullValue.intValue;

                // Markers are read once, before the loop. _cancelled is tested before every row,
                // so after cancellation the rows not yet reached keep whatever res held before the
                // call.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The marker test runs before the division, so a null row never divides. The
                    // cast to Int32 truncates toward zero: 65 / 2.0 is 32.5 and stores 32, and -7
                    // / 2.0 stores -3.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Int32)(col1[i] / col2[i]);
                }
            }
            else
            {
                // This loop has the same cancellation rule but no marker tests.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // char is promoted to double, so dividing by 0.0 gives Infinity or NaN instead
                    // of throwing. What the Int32 cast then stores depends on the checked or
                    // unchecked context.
                    res[i] = (Int32)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, double[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                double nullVal2 = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                Int16 nullRes = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // An Int16 result only holds -32768..32767. For example, 65535 / 0.5 is
                    // 131070, which does not fit.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Int16)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int16)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, double[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                double nullVal2 = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                SByte nullRes = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // An SByte result only holds -128..127. For example, 300 / 2.0 gives 150,
                    // which is outside that range.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (SByte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (SByte)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, double[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                double nullVal2 = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                Byte nullRes = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A Byte result only holds 0..255, so a negative divisor gives a quotient
                    // below the range. For example, 10 / -2.0 is -5.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Byte)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                double nullVal2 = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                char nullRes = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The truncated quotient is stored as a UTF-16 code unit number. For example,
                    // 130 / 2.0 stores the char whose value is 65.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, double[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                double nullVal2 = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                Double nullRes = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The double quotient is stored as it is, so a zero divisor stores Infinity or
                    // NaN as an ordinary value, not as the result marker.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Double)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Double)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, double[] col2, Single[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                double nullVal2 = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                Single nullRes = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The double quotient is rounded to float precision, about 7 significant
                    // digits. Quotients beyond float's range become Infinity.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Single)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Single)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, double[] col2, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                double nullVal2 = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                Decimal nullRes = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Converting a double to Decimal throws OverflowException for NaN, Infinity or
                    // magnitudes above about 7.9e28. A zero divisor therefore throws here, and no
                    // later rows are written.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Decimal)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, Single[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                // The Single marker is matched with exact float equality. A NaN marker would never
                // match, because NaN compares unequal to itself.
                Single nullVal2 = col2AllowNull ? _columns[1].NullValue.floatValue : (Single)0;
                Int64 nullRes = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // char converts to float exactly, because every char value is below 2^24, so
                    // the division runs in float precision. 65 / 2f is 32.5 and stores 32.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Int64)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // In this branch the divisor is a float, so 0f gives Infinity or NaN rather
                    // than an exception. The Int64 cast of those values depends on the checked
                    // context.
                    res[i] = (Int64)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, Single[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                Single nullVal2 = col2AllowNull ? _columns[1].NullValue.floatValue : (Single)0;
                Int32 nullRes = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Int32)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int32)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, Single[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                Single nullVal2 = col2AllowNull ? _columns[1].NullValue.floatValue : (Single)0;
                Int16 nullRes = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Int16)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int16)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, Single[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                Single nullVal2 = col2AllowNull ? _columns[1].NullValue.floatValue : (Single)0;
                SByte nullRes = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (SByte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A quotient outside -128..127 does not fit SByte. For example, 1000 / 4f is
                    // 250.
                    res[i] = (SByte)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, Single[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                Single nullVal2 = col2AllowNull ? _columns[1].NullValue.floatValue : (Single)0;
                Byte nullRes = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Byte)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, Single[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                Single nullVal2 = col2AllowNull ? _columns[1].NullValue.floatValue : (Single)0;
                char nullRes = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // As with the double divisor, the truncated float quotient becomes a code unit
                    // number, for example 131 / 2f stores 65.
                    res[i] = (char)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, Single[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                Single nullVal2 = col2AllowNull ? _columns[1].NullValue.floatValue : (Single)0;
                Double nullRes = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The quotient is computed in float and only then widened, so its float
                    // rounding is kept. For example, 1 / 3f stores 0.3333333432674408, not
                    // 0.3333333333333333.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Double)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Double)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, Single[] col2, Single[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                Single nullVal2 = col2AllowNull ? _columns[1].NullValue.floatValue : (Single)0;
                Single nullRes = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Both the division and the stored value are float, so this overload keeps the
                    // float quotient unchanged, including Infinity and NaN.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Single)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Single)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, Single[] col2, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                Single nullVal2 = col2AllowNull ? _columns[1].NullValue.floatValue : (Single)0;
                Decimal nullRes = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Converting a float to Decimal throws OverflowException for NaN and Infinity,
                    // so a zero divisor row throws and ends the loop.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Decimal)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, Decimal[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                // The Decimal marker is matched with Decimal equality, which ignores scale: 1.0m
                // equals 1.00m.
                Decimal nullVal2 = col2AllowNull ? _columns[1].NullValue.decimalValue : Decimal.Zero;
                Int64 nullRes = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The dividend is converted to Decimal before dividing, and the cast truncates
                    // the quotient toward zero. For example, 7 / 2.9m is about 2.41 and stores
                    // 2.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Int64)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The division runs in Decimal arithmetic. A divisor of 0m throws
                    // DivideByZeroException.
                    res[i] = (Int64)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, Decimal[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                Decimal nullVal2 = col2AllowNull ? _columns[1].NullValue.decimalValue : Decimal.Zero;
                Int32 nullRes = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The Decimal quotient is truncated toward zero into Int32. A quotient outside
                    // Int32's range throws OverflowException.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Int32)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int32)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, Decimal[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                Decimal nullVal2 = col2AllowNull ? _columns[1].NullValue.decimalValue : Decimal.Zero;
                Int16 nullRes = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The quotient can exceed Int16's maximum of 32767. This happens, for
                    // example, with 65535 and a divisor of 1m.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Int16)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int16)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, Decimal[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                Decimal nullVal2 = col2AllowNull ? _columns[1].NullValue.decimalValue : Decimal.Zero;
                SByte nullRes = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (SByte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (SByte)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, Decimal[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                Decimal nullVal2 = col2AllowNull ? _columns[1].NullValue.decimalValue : Decimal.Zero;
                Byte nullRes = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // For a Byte result, a quotient above 255 does not fit. For example, 1000 / 2m
                    // gives 500.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Byte)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, Decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                Decimal nullVal2 = col2AllowNull ? _columns[1].NullValue.decimalValue : Decimal.Zero;
                char nullRes = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A divisor below one makes the quotient exceed the dividend, so it may not
                    // fit a char.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, Decimal[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                Decimal nullVal2 = col2AllowNull ? _columns[1].NullValue.decimalValue : Decimal.Zero;
                Double nullRes = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The Decimal quotient keeps its fraction before the conversion to double:
                    // 7 / 2m stores 3.5.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Double)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Double)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, Decimal[] col2, Single[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                Decimal nullVal2 = col2AllowNull ? _columns[1].NullValue.decimalValue : Decimal.Zero;
                Single nullRes = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The Decimal quotient is rounded to float precision.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Single)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Single)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(char[] col1, Decimal[] col2, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullVal1 = col1AllowNull ? _columns[0].NullValue.charValue : (char)0;
                Decimal nullVal2 = col2AllowNull ? _columns[1].NullValue.decimalValue : Decimal.Zero;
                Decimal nullRes = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The division runs in Decimal arithmetic, so the fraction is kept: 7 / 2m
                    // stores 3.5m.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Decimal)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(Double[] col1, Int64[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullVal1 = col1AllowNull ? _columns[0].NullValue.doubleValue : (double)0;
                // Int64 markers are compared as longs, so the match is exact even for values that
                // double cannot represent.
                Int64 nullVal2 = col2AllowNull ? _columns[1].NullValue.longValue : (Int64)0;
                Int64 nullRes = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Each long is converted to double before dividing, and above 2^53 it rounds.
                    // For example, 9007199254740993 is divided as 9007199254740992.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Int64)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A zero divisor becomes 0.0, so this gives Infinity or NaN rather than
                    // DivideByZeroException.
                    res[i] = (Int64)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(Double[] col1, Int64[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullVal1 = col1AllowNull ? _columns[0].NullValue.doubleValue : (double)0;
                Int64 nullVal2 = col2AllowNull ? _columns[1].NullValue.longValue : (Int64)0;
                Int32 nullRes = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The quotient is truncated toward zero before it is stored. For example, 7.9
                    // / 2L is 3.95 and stores 3.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Int32)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int32)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(Double[] col1, Int64[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullVal1 = col1AllowNull ? _columns[0].NullValue.doubleValue : (double)0;
                Int64 nullVal2 = col2AllowNull ? _columns[1].NullValue.longValue : (Int64)0;
                Int16 nullRes = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Int16)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int16)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(Double[] col1, Int64[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullVal1 = col1AllowNull ? _columns[0].NullValue.doubleValue : (double)0;
                Int64 nullVal2 = col2AllowNull ? _columns[1].NullValue.longValue : (Int64)0;
                SByte nullRes = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (SByte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (SByte)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(Double[] col1, Int64[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullVal1 = col1AllowNull ? _columns[0].NullValue.doubleValue : (double)0;
                Int64 nullVal2 = col2AllowNull ? _columns[1].NullValue.longValue : (Int64)0;
                Byte nullRes = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A Byte result only holds 0..255. For example, 1.5 / -1L is -1.5, which is
                    // outside that range.
                    res[i] = (Byte)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(Double[] col1, Int64[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullVal1 = col1AllowNull ? _columns[0].NullValue.doubleValue : (double)0;
                Int64 nullVal2 = col2AllowNull ? _columns[1].NullValue.longValue : (Int64)0;
                char nullRes = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(Double[] col1, Int64[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullVal1 = col1AllowNull ? _columns[0].NullValue.doubleValue : (double)0;
                Int64 nullVal2 = col2AllowNull ? _columns[1].NullValue.longValue : (Int64)0;
                Double nullRes = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A zero divisor stores Infinity or NaN as an ordinary value, and the result
                    // marker is used only for rows with input markers.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Double)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Double)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(Double[] col1, Int64[] col2, Single[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullVal1 = col1AllowNull ? _columns[0].NullValue.doubleValue : (double)0;
                Int64 nullVal2 = col2AllowNull ? _columns[1].NullValue.longValue : (Int64)0;
                Single nullRes = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The double quotient is narrowed to float, so results above about 3.4e38
                    // become Infinity.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Single)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Single)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(Double[] col1, Int64[] col2, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullVal1 = col1AllowNull ? _columns[0].NullValue.doubleValue : (double)0;
                Int64 nullVal2 = col2AllowNull ? _columns[1].NullValue.longValue : (Int64)0;
                Decimal nullRes = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The Decimal conversion throws OverflowException on NaN, Infinity or
                    // magnitudes above about 7.9e28, which includes any row whose divisor is 0.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Decimal)(col1[i] / col2[i]);
                }
            }
        }
        // "/" - Arthithmetic quote.
        internal override void Op(Double[] col1, Int32[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullVal1 = col1AllowNull ? _columns[0].NullValue.doubleValue : (double)0;
                // Every Int32 value converts to double exactly, so this divisor is used without
                // rounding, unlike the Int64 overloads.
                Int32 nullVal2 = col2AllowNull ? _columns[1].NullValue.intValue : (Int32)0;
                Int64 nullRes = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The quotient is truncated toward zero into Int64. For example, -9.5 / 2 is
                    // -4.75 and stores -4.
                    res[i] = (col1AllowNull && nullVal1 == col1[i]) || (col2AllowNull && nullVal2 == col2[i]) ? nullRes : (Int64)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int64)(col1[i] / col2[i]);
                }
            }
        }
    }
}
