using System.Reflection;

namespace C1.DataEngine
{
    /// <summary>
    /// Element-wise division whose left operand is always a decimal column. There is one overload
    /// for each divisor type and result type. Each overload converts the operands in its own way
    /// before dividing, so the same inputs can truncate, wrap or throw depending on the overload
    /// chosen.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class DivBinary : BinaryOperation
    {
        /// <summary>
        /// col1 is narrowed to byte before dividing. Its fraction is dropped, and a value outside
        /// 0..255 throws OverflowException whatever the checked context. The division is integer
        /// division: 7.9 and 2 give 7 / 2 = 3.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, byte[] res, int count)
        {
            // When _allowNull is false, no marker is read and every row is divided, including rows
            // that hold a column's marker value.
            if (_allowNull)
            {
                // The flags and markers are read once here, so each row only costs the
                // comparisons.
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                // When a column does not allow null this placeholder zero is never compared,
                // because the flag is tested first in the row check.
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                byte nullVal2 = isCol2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                byte nullValRes = _resultColumn.NullValue.byteValue;
                // Rows are handled in index order, and _cancelled is tested before each row. After
                // a stop, res keeps whatever it held from that row on. A count of zero or less
                // writes nothing. A count past any array's length throws IndexOutOfRangeException.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The null test runs before the division, so a row whose divisor equals col2's
                    // null marker is never divided, even when that marker is zero. When col2 does
                    // not allow null, a zero divisor reaches the division and the integer division
                    // throws DivideByZeroException.
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (byte)((byte)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)((byte)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// A byte-by-byte quotient lies in 0..255 and is stored as that character code.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                byte nullVal2 = isCol2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                char nullValRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (char)((byte)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)((byte)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The quotient comes from integer division and is only then widened to double, so 7.9 and
        /// 2 give 3.0, not 3.95.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                byte nullVal2 = isCol2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                double nullValRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (byte)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)col1[i] / col2[i];
            }
        }

        /// <summary>
        /// As with the double result, the division is done on integers first: 7.9 and 2 give 3.0f.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                byte nullVal2 = isCol2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                float nullValRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (byte)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)col1[i] / col2[i];
            }
        }

        /// <summary>
        /// The integer quotient converts to decimal exactly, so 7.9 and 2 give 3, not 3.95.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                byte nullVal2 = isCol2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                decimal nullValRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (byte)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)col1[i] / col2[i];
            }
        }

        /// <summary>
        /// col1 is narrowed to char: the fraction is dropped, and a value outside 0..65535 throws
        /// OverflowException. The division is on integers: 100.5 and (char)3 give 100 / 3 = 33. A
        /// zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                char nullVal2 = isCol2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                long nullValRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (char)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Same integer quotient as the long overload; values up to 65535 always fit int.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                char nullVal2 = isCol2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                int nullValRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (char)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)col1[i] / col2[i];
            }
        }

        /// <summary>
        /// A quotient up to 65535 can exceed short.MaxValue. In an unchecked context 40000 wraps to
        /// -25536.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                char nullVal2 = isCol2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                short nullValRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (short)((char)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)((char)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// In an unchecked context a quotient above 127 wraps: 200 becomes -56.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                char nullVal2 = isCol2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                sbyte nullValRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (sbyte)((char)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)((char)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// In an unchecked context a quotient above 255 wraps: 300 becomes 44.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                char nullVal2 = isCol2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                byte nullValRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (byte)((char)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)((char)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// A char-by-char quotient never exceeds the dividend, so it always fits char.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                char nullVal2 = isCol2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                char nullValRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (char)((char)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)((char)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The division is integer division before widening: 7.9 and (char)2 give 3.0.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                char nullVal2 = isCol2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                double nullValRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (char)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)col1[i] / col2[i];
            }
        }

        /// <summary>
        /// The division is integer division before widening: 7.9 and (char)2 give 3.0f.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                char nullVal2 = isCol2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                float nullValRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (char)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)col1[i] / col2[i];
            }
        }

        /// <summary>
        /// The integer quotient converts to decimal exactly: 7.9 and (char)2 give 3.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                char nullVal2 = isCol2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                decimal nullValRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (char)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)col1[i] / col2[i];
            }
        }

        /// <summary>
        /// col1 is converted to double, which can round values with more than about 15 significant
        /// digits. The quotient is then truncated toward zero: 7.9 / 2.0 = 3.95 gives 3, and -3.95
        /// gives -3. A zero divisor raises no exception; it yields infinity or NaN. Converting
        /// those, or any value outside long's range, gives an unspecified result in an unchecked
        /// context.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                double nullVal2 = isCol2AllowNull ? _columns[1].NullValue.doubleValue : 0;
                long nullValRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (long)((double)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)((double)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated toward zero as in the long overload. Infinity, NaN or a quotient outside int's
        /// range gives an unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                double nullVal2 = isCol2AllowNull ? _columns[1].NullValue.doubleValue : 0;
                int nullValRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (int)((double)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)((double)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated toward zero. A quotient outside -32768..32767, infinity or NaN gives an
        /// unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                double nullVal2 = isCol2AllowNull ? _columns[1].NullValue.doubleValue : 0;
                short nullValRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (short)((double)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)((double)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated toward zero. A quotient outside -128..127, infinity or NaN gives an
        /// unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                double nullVal2 = isCol2AllowNull ? _columns[1].NullValue.doubleValue : 0;
                sbyte nullValRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (sbyte)((double)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)((double)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated toward zero. A quotient outside 0..255, including any negative result below
        /// -1, gives an unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                double nullVal2 = isCol2AllowNull ? _columns[1].NullValue.doubleValue : 0;
                byte nullValRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (byte)((double)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)((double)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The truncated quotient is taken as a character code. Quotients outside 0..65535,
        /// infinity and NaN give unspecified values in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                double nullVal2 = isCol2AllowNull ? _columns[1].NullValue.doubleValue : 0;
                char nullValRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (char)((double)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)((double)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// This is plain floating division: 7.9 / 2.0 = 3.95. A nonzero value over zero gives
        /// signed infinity, and 0 / 0 gives NaN; neither throws.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                double nullVal2 = isCol2AllowNull ? _columns[1].NullValue.doubleValue : 0;
                double nullValRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (double)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)col1[i] / col2[i];
            }
        }

        /// <summary>
        /// The quotient is computed in double and then rounded to float. A double beyond float's
        /// range becomes infinity.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                double nullVal2 = isCol2AllowNull ? _columns[1].NullValue.doubleValue : 0;
                float nullValRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (float)((double)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)((double)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The conversion back to decimal throws OverflowException for infinity, NaN, or a
        /// magnitude beyond decimal's range, so a zero divisor here throws even though the division
        /// itself does not.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                double nullVal2 = isCol2AllowNull ? _columns[1].NullValue.doubleValue : 0;
                decimal nullValRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (decimal)((double)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)((double)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// col1 is converted to float, which keeps about 7 significant digits, so 16777217 becomes
        /// 16777216 before dividing. The quotient is truncated toward zero. Infinity, NaN from a
        /// zero divisor, or an out-of-range value gives an unspecified long in an unchecked
        /// context.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                float nullVal2 = isCol2AllowNull ? _columns[1].NullValue.floatValue : 0;
                long nullValRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (long)((float)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)((float)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Float division truncated toward zero. Infinity, NaN or an out-of-range quotient gives an
        /// unspecified int in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                float nullVal2 = isCol2AllowNull ? _columns[1].NullValue.floatValue : 0;
                int nullValRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (int)((float)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)((float)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Float division truncated toward zero. A quotient outside -32768..32767, infinity or NaN
        /// gives an unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                float nullVal2 = isCol2AllowNull ? _columns[1].NullValue.floatValue : 0;
                short nullValRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (short)((float)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)((float)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Float division truncated toward zero. A quotient outside -128..127, infinity or NaN
        /// gives an unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                float nullVal2 = isCol2AllowNull ? _columns[1].NullValue.floatValue : 0;
                sbyte nullValRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (sbyte)((float)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)((float)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Float division truncated toward zero. A quotient outside 0..255, infinity or NaN gives
        /// an unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                float nullVal2 = isCol2AllowNull ? _columns[1].NullValue.floatValue : 0;
                byte nullValRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (byte)((float)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)((float)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The truncated float quotient is taken as a character code. Values outside 0..65535 give
        /// unspecified results in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                float nullVal2 = isCol2AllowNull ? _columns[1].NullValue.floatValue : 0;
                char nullValRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (char)((float)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)((float)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The quotient is computed at float precision and then widened, so 1 / 3 stores
        /// 0.3333333432674408, not 0.3333333333333333.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                float nullVal2 = isCol2AllowNull ? _columns[1].NullValue.floatValue : 0;
                double nullValRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (float)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Float division of the narrowed dividend. A zero divisor gives infinity or NaN without
        /// throwing.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                float nullVal2 = isCol2AllowNull ? _columns[1].NullValue.floatValue : 0;
                float nullValRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (float)((float)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)((float)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Converting the float quotient to decimal keeps at most 7 significant digits. It throws
        /// OverflowException for infinity, NaN, or values beyond decimal's range.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                float nullVal2 = isCol2AllowNull ? _columns[1].NullValue.floatValue : 0;
                decimal nullValRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (decimal)((float)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)((float)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact decimal division, rounded to decimal's precision. A zero divisor throws
        /// DivideByZeroException, and a quotient beyond decimal's range throws OverflowException.
        /// The conversion truncates toward zero, so 7.9 / 2 = 3.95 gives 3. A quotient outside
        /// long's range throws OverflowException, since decimal narrowing always checks.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                decimal nullVal2 = isCol2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                long nullValRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (long)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated toward zero. A quotient outside int's range throws OverflowException rather
        /// than wrapping.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                decimal nullVal2 = isCol2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                int nullValRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (int)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated toward zero. A quotient of 40000 throws OverflowException instead of wrapping
        /// as the integer overloads do.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                decimal nullVal2 = isCol2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                short nullValRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated toward zero. A quotient outside -128..127 throws OverflowException.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                decimal nullVal2 = isCol2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                sbyte nullValRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated toward zero. A quotient of -1 or below, or 256 or above, throws
        /// OverflowException. -0.5 truncates to 0 and is accepted.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                decimal nullVal2 = isCol2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                byte nullValRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated toward zero and taken as a character code. A negative quotient or one above
        /// 65535 throws OverflowException.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                decimal nullVal2 = isCol2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                char nullValRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The quotient keeps full decimal precision until the final rounding to double, so 1 / 3
        /// gives the double nearest 0.3333333333333333333333333333.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                decimal nullVal2 = isCol2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                double nullValRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (double)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The decimal quotient is rounded once, directly to float.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                decimal nullVal2 = isCol2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                float nullValRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = (float)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The result keeps decimal precision: 1 / 3 gives 0.3333333333333333333333333333, with 28
        /// threes. A zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool isCol1AllowNull = _columns[0].AllowNull;
                bool isCol2AllowNull = _columns[1].AllowNull;
                decimal nullVal1 = isCol1AllowNull ? _columns[0].NullValue.decimalValue : decimal.Zero;
                decimal nullVal2 = isCol2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                decimal nullValRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isCol1AllowNull && (nullVal1 == col1[i])) || (isCol2AllowNull && (nullVal2 == col2[i])))
                        res[i] = nullValRes;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }
    }
}
