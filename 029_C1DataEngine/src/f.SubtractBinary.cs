/*
 * Subtracts one decimal column from another element by element, writing each difference into a
 * result array of a chosen numeric or char type. Each Op overload runs the same two-branch loop.
 * When _allowNull is set, it first reads each input column's null sentinel and the result column's
 * sentinel, then writes the result sentinel wherever either input holds its own sentinel.
 * Otherwise it subtracts every element with no check. Only the first count elements are touched,
 * so all three arrays must hold at least count entries, and the overloads differ only in the cast
 * applied to the decimal difference.
 */
namespace C1.DataEngine
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class SubtractBinary : BinaryOperation
    {
        /// <summary>
        /// Narrowing to short truncates toward zero and throws OverflowException when the
        /// difference falls outside -32768..32767, as with 40000 - 1.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                // The per-column flags are read once before the loop. A column that does not allow
                // nulls gets a placeholder of 0, which is never compared because each test checks
                // the flag first.
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                decimal null0 = allow0 ? _columns[0].NullValue.decimalValue : 0;
                decimal null1 = allow1 ? _columns[1].NullValue.decimalValue : 0;

                // This value is written in place of a difference, so it comes from the result
                // column's sentinel of the output type, not from a decimal.
                var resNull = _resultColumn.NullValue.shortValue;

                for (var i = 0; i < count; i++)
                {
                    // A row counts as null if either operand equals its column's sentinel. For
                    // example, with a sentinel of -1 in col1, col1[i] = -1 and col2[i] = 3 gives
                    // resNull instead of -4, and a real value equal to a sentinel is treated the
                    // same way.
                    if ((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
                    {
                        res[i] = resNull;
                    }
                    else
                    {
                        // Decimal subtraction throws OverflowException on its own, before any
                        // cast, if the exact difference exceeds the decimal range.
                        res[i] = (short)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                // Without null handling, every element, including any value that happens to equal
                // a sentinel, goes through plain subtraction.
                for (var i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// For an sbyte result the truncated difference must fit -128..127, so 100 - (-50) = 150
        /// throws OverflowException.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                decimal null0 = allow0 ? _columns[0].NullValue.decimalValue : 0;
                decimal null1 = allow1 ? _columns[1].NullValue.decimalValue : 0;

                var resNull = _resultColumn.NullValue.sbyteValue;

                for (var i = 0; i < count; i++)
                {
                    if ((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
                    {
                        res[i] = resNull;
                    }
                    else
                    {
                        // 3.7 - 1.2 = 2.5, which truncates to 2.
                        res[i] = (sbyte)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// For a byte result the truncated difference must fit 0..255, so 2 - 5 = -3 throws
        /// OverflowException.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                decimal null0 = allow0 ? _columns[0].NullValue.decimalValue : 0;
                decimal null1 = allow1 ? _columns[1].NullValue.decimalValue : 0;

                var resNull = _resultColumn.NullValue.byteValue;

                for (var i = 0; i < count; i++)
                {
                    if ((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
                    {
                        res[i] = resNull;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// For a char result the truncated difference becomes a UTF-16 code unit and must lie in
        /// 0..65535, so 70 - 5 = 65 stores 'A'.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                decimal null0 = allow0 ? _columns[0].NullValue.decimalValue : 0;
                decimal null1 = allow1 ? _columns[1].NullValue.decimalValue : 0;

                var resNull = _resultColumn.NullValue.charValue;

                for (var i = 0; i < count; i++)
                {
                    if ((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
                    {
                        res[i] = resNull;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// A double result cannot overflow from a decimal difference but may round, because decimal
        /// keeps 28 to 29 significant digits and double about 15 to 17.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                decimal null0 = allow0 ? _columns[0].NullValue.decimalValue : 0;
                decimal null1 = allow1 ? _columns[1].NullValue.decimalValue : 0;

                var resNull = _resultColumn.NullValue.doubleValue;

                for (var i = 0; i < count; i++)
                {
                    if ((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
                    {
                        res[i] = resNull;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    res[i] = (double)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// A float keeps only about 7 significant digits, so 1234567.89 - 0.01 = 1234567.88 is
        /// stored rounded to about 1234568.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                decimal null0 = allow0 ? _columns[0].NullValue.decimalValue : 0;
                decimal null1 = allow1 ? _columns[1].NullValue.decimalValue : 0;

                var resNull = _resultColumn.NullValue.floatValue;

                for (var i = 0; i < count; i++)
                {
                    if ((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
                    {
                        res[i] = resNull;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// When the result type is decimal, each difference is stored exactly and the cast changes
        /// nothing.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var allow0 = _columns[0].AllowNull;
                var allow1 = _columns[1].AllowNull;
                decimal null0 = allow0 ? _columns[0].NullValue.decimalValue : 0;
                decimal null1 = allow1 ? _columns[1].NullValue.decimalValue : 0;

                var resNull = _resultColumn.NullValue.decimalValue;

                for (var i = 0; i < count; i++)
                {
                    if ((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
                    {
                        res[i] = resNull;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                // The same exact decimal difference is written here, with no sentinel check, so a
                // null marker in an input is subtracted like any other value.
                for (var i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
        }
    }
}
