/*
 * Divides a column of sbyte values row by row by a second column of int, short, sbyte, byte, char
 * or double values, writing each quotient into a result array of the requested numeric or char
 * type. Each overload follows one pattern: when the inherited _allowNull flag is set, it reads the
 * sentinel null values of _columns[0] (matching col1), _columns[1] (matching col2) and
 * _resultColumn once, then gives each row the result sentinel if either operand holds its column's
 * sentinel, and the quotient otherwise. When the flag is clear, every row is divided with no
 * sentinel check. Integer divisors use C# integer division truncated toward zero, converted
 * afterwards to the result type; only the double divisor divides in floating point.
 */
namespace C1.DataEngine
{
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class DivBinary : BinaryOperation
    {
        /// <summary>
        /// Divides into char results. The sbyte and int operands are both promoted to int, the int
        /// quotient is truncated toward zero, and then it is narrowed to char. For 100 and 7 that
        /// is 14, stored as (char)14. A quotient of -14 (from -100 and 7) becomes 65522 in the
        /// default unchecked context. Only indices 0 to count - 1 are read and written, so each
        /// array needs at least count elements; a count of zero or less writes nothing.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, char[] res, int count)
        {
            // Tested once per call, so the path with no null support runs a loop with no per-row
            // comparisons.
            if (_allowNull)
            {
                // Each operand column decides separately whether its sentinel applies. A column
                // whose flag is false is never compared, because the && below short-circuits on
                // that flag.
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                // The 0 used for a non-nullable column is only a placeholder that is never read. A
                // real 0 in such a column is therefore divided, not treated as null.
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : (int)0;
                // Read from the char member of the result column's null value, matching the
                // element type of res.
                var nullResValue = _resultColumn.NullValue.charValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    // A row counts as null when either operand equals its own column's sentinel.
                    // The division is then skipped, so a divisor sentinel of 0 never reaches the /
                    // operator.
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        // Null rows get the result column's sentinel, not a computed value, so
                        // later stages can recognise them by the same comparison.
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // Integer division by a zero col2 value throws DivideByZeroException,
                        // unless that row was already caught as null above.
                        res[i] = ((char)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                // Without null support every row is divided, so a zero anywhere in col2 throws
                // DivideByZeroException at that index, and entries after it are left unwritten.
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = ((char)(col1[i] / col2[i]));
                }
            }
        }
        /// <summary>
        /// Divides into double results. The division itself is still integer division on int
        /// operands, and only the truncated quotient is widened. For example, 7 and 2 give 3,
        /// stored as 3.0.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, double[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : (int)0;
                // Double sentinel of the result column, copied as is into every null row.
                var nullResValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // The int quotient converts implicitly to double on assignment. Because
                        // the dividend is an sbyte and any nonzero int divisor has magnitude at
                        // least 1, the quotient lies in -128..128 and converts exactly.
                        res[i] = (col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    // Same integer quotient as the nullable branch; a zero divisor throws here for
                    // every row.
                    res[i] = (col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Divides into float results by converting the truncated int quotient. For example, -9 and
        /// 4 give -2 (toward zero, not -3), stored as -2f.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, float[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : (int)0;
                // Float sentinel of the result column, written unchanged into rows where either
                // operand is null.
                var nullResValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // Every possible quotient here lies in -128..128, which float represents
                        // exactly, so the conversion adds no rounding.
                        res[i] = (col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = (col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Divides into decimal results with an explicit cast of the int quotient. For example, 127
        /// and 10 give 12, stored as 12m with no fractional digits.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, decimal[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : (int)0;
                // Decimal sentinel for the result column, taken from the decimal member of its
                // null value.
                var nullResValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // Integer division happens before the cast, so the decimal holds only a
                        // whole number; a zero divisor throws before any conversion.
                        res[i] = ((decimal)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = ((decimal)(col1[i] / col2[i]));
                }
            }
        }
        /// <summary>
        /// Divides an sbyte column by a short column into long results. Both operands are promoted
        /// to int, and the int quotient widens implicitly to long. For example, -120 and 7 give -17
        /// (toward zero), stored as -17L.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, long[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                // The divisor sentinel is read as a short to match col2. The placeholder (short)0
                // is never compared when that column does not allow nulls.
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                // Long sentinel of the result column, used for every row where either operand is
                // null.
                var nullResValue = _resultColumn.NullValue.longValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // Throws DivideByZeroException for a zero divisor that was not caught as
                        // null; any other quotient fits long exactly.
                        res[i] = (col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = (col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Divides into int results, the natural type of the promoted division, so no cast is
        /// needed. -128 and -1 give 128, which int holds because the arithmetic is done in int, not
        /// sbyte.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                // Int sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.intValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // Quotient stored directly; the only failure is a zero divisor that is not
                        // a null sentinel.
                        res[i] = (col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = (col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Divides into short results. The cast to short never changes the value, because an sbyte
        /// divided by a nonzero short stays within -128..128.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, short[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                // Short sentinel of the result column, which need not relate to the short sentinel
                // of col2 read just above.
                var nullResValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // Explicit cast needed because the promoted quotient is int; for example,
                        // 50 and -3 give -16.
                        res[i] = ((short)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = ((short)(col1[i] / col2[i]));
                }
            }
        }
        /// <summary>
        /// Divides into sbyte results by narrowing the int quotient. The only quotient outside
        /// sbyte range is 128, from -128 and -1, which the cast turns into -128 in the default
        /// unchecked context.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, sbyte[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                // Sbyte sentinel of the result column, read from its sbyte member.
                var nullResValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // For example, 90 and 4 give 22 and keep that value in sbyte.
                        res[i] = ((sbyte)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = ((sbyte)(col1[i] / col2[i]));
                }
            }
        }
        /// <summary>
        /// Divides into byte results. Quotients 0..128 keep their value. Negative quotients wrap
        /// modulo 256 in the default unchecked context, so -50 and 5 give -10, stored as 246.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, byte[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                // Byte sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // The cast to byte comes after the division, so the sign of the int
                        // quotient determines whether the value wraps.
                        res[i] = ((byte)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = ((byte)(col1[i] / col2[i]));
                }
            }
        }
        /// <summary>
        /// Divides into char results by narrowing the int quotient. Non-negative quotients map to
        /// the same code unit; -1 (from 7 and -7) becomes 65535 in the default unchecked context.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, char[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                // Char sentinel of the result column, compared nowhere in this method but written
                // into null rows.
                var nullResValue = _resultColumn.NullValue.charValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // Same truncated division as the other overloads for short divisors, then
                        // reinterpreted as a UTF-16 code unit.
                        res[i] = ((char)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = ((char)(col1[i] / col2[i]));
                }
            }
        }
        /// <summary>
        /// Divides into double results using integer division first. For example, 5 and -2 give -2,
        /// stored as -2.0.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, double[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                // Double sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // The int quotient widens exactly to double; the fraction was already
                        // dropped by the integer division.
                        res[i] = (col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = (col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Divides into float results. For example, 100 and 30 give 3, stored as 3f.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, float[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                // Float sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // Widening the int quotient to float is exact for the -128..128 range it
                        // can take.
                        res[i] = (col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = (col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Divides into decimal results. For example, -7 and 2 give -3 (toward zero), cast to -3m.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, decimal[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                // Decimal sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // The decimal cast only converts the already truncated integer quotient.
                        res[i] = ((decimal)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = ((decimal)(col1[i] / col2[i]));
                }
            }
        }
        /// <summary>
        /// Divides two sbyte columns into long results. Both are promoted to int before dividing,
        /// so -128 and -1 yield 128, not an sbyte overflow, and that widens to 128L.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, long[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                // Both operand sentinels are sbyte here, each read from its own column, so the two
                // columns may use different null markers.
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                // Long sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.longValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // A zero divisor that is not a null sentinel throws DivideByZeroException.
                        res[i] = (col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = (col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Divides two sbyte columns into int results, the type the promoted division already
        /// produces.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, int[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                // Int sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.intValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // For example, -9 and 2 give -4 (toward zero).
                        res[i] = (col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = (col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Divides two sbyte columns into short results. The quotient lies in -128..128, so the
        /// short cast never changes it.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, short[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                // Short sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // Cast required because sbyte / sbyte is evaluated as int.
                        res[i] = ((short)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = ((short)(col1[i] / col2[i]));
                }
            }
        }
        /// <summary>
        /// Divides two sbyte columns into sbyte results. Every quotient fits except -128 / -1 =
        /// 128, which narrows to -128 in the default unchecked context.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, sbyte[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                // Sbyte sentinel of the result column, chosen independently of the two operand
                // sentinels.
                var nullResValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // For example, 127 and 2 give 63, kept unchanged as an sbyte.
                        res[i] = ((sbyte)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = ((sbyte)(col1[i] / col2[i]));
                }
            }
        }
        /// <summary>
        /// Divides two sbyte columns into byte results. Negative quotients wrap modulo 256 in the
        /// default unchecked context, so -6 and 3 give -2, stored as 254.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, byte[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                // Byte sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // Cast applied to the int quotient after truncation toward zero.
                        res[i] = ((byte)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = ((byte)(col1[i] / col2[i]));
                }
            }
        }
        /// <summary>
        /// Divides two sbyte columns into char results. -3 (from 9 and -3) becomes 65533 in the
        /// default unchecked context; non-negative quotients keep their value.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, char[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                // Char sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.charValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // The division runs on int operands; only the final value is reinterpreted
                        // as char.
                        res[i] = ((char)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = ((char)(col1[i] / col2[i]));
                }
            }
        }
        /// <summary>
        /// Divides two sbyte columns into double results using integer division. For example, 1 and
        /// 2 give 0, stored as 0.0.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, double[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                // Double sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // Implicit widening of the int quotient; exact for all quotients this
                        // method can produce.
                        res[i] = (col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = (col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Divides two sbyte columns into float results. For example, -127 and 10 give -12, stored
        /// as -12f.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, float[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                // Float sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // The fractional part is already gone before the float conversion.
                        res[i] = (col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = (col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Divides two sbyte columns into decimal results. For example, 55 and 5 give 11, cast to
        /// 11m.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, decimal[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                // Decimal sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // A zero divisor that is not a null sentinel throws before the decimal
                        // cast is reached.
                        res[i] = ((decimal)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = ((decimal)(col1[i] / col2[i]));
                }
            }
        }
        /// <summary>
        /// Divides an sbyte column by a byte column into long results. The byte operand is promoted
        /// to int and is never negative, so the sign of the quotient follows col1 alone. For
        /// example, -100 and 3 give -33.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, long[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                // The divisor sentinel is a byte, with (byte)0 as the unread placeholder for a
                // column that does not allow nulls.
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                // Long sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.longValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // A byte divisor of 0 throws DivideByZeroException unless the row was
                        // caught as null.
                        res[i] = (col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = (col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Divides sbyte by byte into int results. The quotient lies in -128..127 because the
        /// divisor is at least 1.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                // Int sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.intValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // For example, 120 and 200 give 0, since any divisor larger than the
                        // dividend's magnitude truncates to zero.
                        res[i] = (col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = (col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Divides sbyte by byte into short results. The short cast keeps every quotient unchanged.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, short[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                // Short sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // Cast required because the promoted quotient is int.
                        res[i] = ((short)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = ((short)(col1[i] / col2[i]));
                }
            }
        }
        /// <summary>
        /// Divides sbyte by byte into sbyte results. With a positive divisor the quotient lies in
        /// -128..127, so the sbyte cast never changes it.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, sbyte[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                // Sbyte sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // For example, -128 and 1 give -128, which fits sbyte as is.
                        res[i] = ((sbyte)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = ((sbyte)(col1[i] / col2[i]));
                }
            }
        }
        /// <summary>
        /// Divides sbyte by byte into byte results. Negative quotients wrap modulo 256 in the
        /// default unchecked context, so -128 and 1 store 128, and -1 and 1 store 255.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, byte[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                // Byte sentinel of the result column, separate from the byte sentinel of col2 read
                // above.
                var nullResValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // Truncation toward zero happens first; -5 and 10 give 0, which stays 0 as
                        // a byte.
                        res[i] = ((byte)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = ((byte)(col1[i] / col2[i]));
                }
            }
        }
        /// <summary>
        /// Divides sbyte by byte into char results. Negative quotients wrap in the default
        /// unchecked context; -20 and 10 give -2, stored as 65534.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, char[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                // Char sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.charValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // Non-negative quotients map to the same UTF-16 code unit.
                        res[i] = ((char)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = ((char)(col1[i] / col2[i]));
                }
            }
        }
        /// <summary>
        /// Divides sbyte by byte into double results using integer division. For example, 99 and
        /// 100 give 0, stored as 0.0.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, double[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                // Double sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // Widening of an int quotient in -128..127, exact in double.
                        res[i] = (col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = (col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Divides sbyte by byte into float results. For example, 64 and 3 give 21, stored as 21f.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, float[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                // Float sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // Fraction dropped by the integer division before the float conversion.
                        res[i] = (col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = (col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Divides sbyte by byte into decimal results. For example, -64 and 3 give -21, cast to
        /// -21m.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, decimal[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                // Decimal sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // The decimal cast sees only the truncated integer quotient.
                        res[i] = ((decimal)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = ((decimal)(col1[i] / col2[i]));
                }
            }
        }
        /// <summary>
        /// Divides an sbyte column by a char column into long results. The char is promoted to int
        /// as its UTF-16 code unit, 0 to 65535 and never negative. For example, 'A' (65) divides
        /// 100 to 1, and any code unit above 128 gives 0.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, long[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                // '\0' is the placeholder for a non-nullable char column and, like the other
                // placeholders, is never compared.
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                // Long sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.longValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // A '\0' divisor is numerically zero and throws DivideByZeroException
                        // unless the row was caught as null.
                        res[i] = (col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = (col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Divides sbyte by char into int results, the type of the promoted division.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                // Int sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.intValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // For example, -90 divided by a code unit of 7 gives -12 (toward zero).
                        res[i] = (col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = (col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Divides sbyte by char into short results. The quotient lies in -128..127, so the short
        /// cast keeps it.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, short[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                // Short sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // Cast required because sbyte / char is evaluated as int.
                        res[i] = ((short)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = ((short)(col1[i] / col2[i]));
                }
            }
        }
        /// <summary>
        /// Divides sbyte by char into sbyte results. Since the divisor is positive whenever it is
        /// nonzero, every quotient already fits sbyte.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, sbyte[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                // Sbyte sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // For example, 127 divided by a code unit of 2 gives 63.
                        res[i] = ((sbyte)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = ((sbyte)(col1[i] / col2[i]));
                }
            }
        }
        /// <summary>
        /// Divides sbyte by char into byte results. Negative quotients wrap modulo 256 in the
        /// default unchecked context; -127 divided by a code unit of 2 gives -63, stored as 193.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                // Byte sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // Cast applied after the integer division.
                        res[i] = ((byte)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = ((byte)(col1[i] / col2[i]));
                }
            }
        }
        /// <summary>
        /// Divides sbyte by char into char results. Negative quotients wrap in the default
        /// unchecked context; -4 divided by a code unit of 1 gives 65532.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, char[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                // Char sentinel of the result column, which may differ from the char sentinel of
                // col2 read just above.
                var nullResValue = _resultColumn.NullValue.charValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // The arithmetic is done on ints; both chars involved are only code unit
                        // values.
                        res[i] = ((char)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = ((char)(col1[i] / col2[i]));
                }
            }
        }
        /// <summary>
        /// Divides sbyte by char into double results using integer division. For example, 50
        /// divided by a code unit of 4 gives 12, stored as 12.0.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, double[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                // Double sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // The implicit widening is exact; the fraction was dropped by the integer
                        // division.
                        res[i] = (col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = (col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Divides sbyte by char into float results. For example, -50 divided by a code unit of 4
        /// gives -12, stored as -12f.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, float[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                // Float sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // Integer quotient converted to float.
                        res[i] = (col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = (col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Divides sbyte by char into decimal results. For example, 9 divided by a code unit of 10
        /// gives 0, cast to 0m.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, decimal[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                // Decimal sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // Only the truncated integer quotient reaches the decimal cast.
                        res[i] = ((decimal)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    res[i] = ((decimal)(col1[i] / col2[i]));
                }
            }
        }
        /// <summary>
        /// Divides an sbyte column by a double column into long results. col1 is converted to
        /// double, so this is floating division: 7 / 2.0 = 3.5. The explicit cast then drops the
        /// fraction toward zero, giving 3, and -3.5 gives -3. A 0.0 divisor does not throw; it
        /// yields an infinity or NaN before the cast.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, long[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                // The divisor sentinel is a double, and rows match it only when == finds the
                // values exactly equal; 0.0 is the unread placeholder for a non-nullable column.
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                // Long sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.longValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // The cast is required because sbyte / double is evaluated as double, not
                        // as an integer.
                        res[i] = ((long)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    // With no null support, every row goes through the same floating division and
                    // truncating cast.
                    res[i] = ((long)(col1[i] / col2[i]));
                }
            }
        }
        /// <summary>
        /// Divides an sbyte column by a double column into int results. The floating quotient is
        /// truncated toward zero by the cast: 10 / 4.0 = 2.5 gives 2, and -10 / 4.0 gives -2.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, int[] res,
                int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                // Double sentinel of the divisor column, compared exactly with each col2 value.
                var nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                // Int sentinel of the result column.
                var nullResValue = _resultColumn.NullValue.intValue;
                for (int i = 0; (i < count); i = (i + 1))
                {
                    if (((allowNull1
                                && (nullValue1 == col1[i]))
                                || (allowNull2
                                    && (nullValue2 == col2[i]))))
                    {
                        res[i] = nullResValue;
                    }
                    else
                    {
                        // Unlike the integer-divisor overloads, the fraction exists until this
                        // cast removes it.
                        res[i] = ((int)(col1[i] / col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; (i < count); i = (i + 1))
                {
                    // Same division and truncation as the nullable branch, applied to every row.
                    res[i] = ((int)(col1[i] / col2[i]));
                }
            }
        }
    }
}
