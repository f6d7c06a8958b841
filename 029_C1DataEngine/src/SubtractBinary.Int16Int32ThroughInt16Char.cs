/*
 * Subtracts one column array from another row by row, for a first operand of short values and a
 * second operand of int, short, sbyte, byte or char values, and writes each difference into a
 * result array of the overload's element type. Each Op overload runs one of two loops. When
 * _allowNull is set, it reads the null sentinels of _columns[0], _columns[1] and _resultColumn
 * once, then writes the result sentinel for any row where either operand matches its own column's
 * sentinel. Otherwise it subtracts every row with no checks. In every overload the difference is
 * first computed in int arithmetic and then cast or widened to the result type.
 */
namespace C1.DataEngine
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    class SubtractBinary : BinaryOperation
    {
        #region "ISubtract"
        #region "DecimalColumn"

        /// <summary>
        /// Fills res[0..count) with col1[i] - col2[i] narrowed to short. col1, col2 and res must
        /// each hold at least count elements or indexing throws IndexOutOfRangeException. A count
        /// of zero or less runs no iterations and leaves res untouched.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, short[] res, int count)
        {
            // With _allowNull false, every row is treated as a real value, so a sentinel value in
            // either input is subtracted like any other number.
            if (_allowNull)
            {
                // Each operand is checked only if its own column allows nulls, so a non-nullable
                // column never marks a row as null, even when _allowNull is set.
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                // The 0 used for a non-nullable column is never compared, because the nullable
                // flag short-circuits the test in the loop; a genuine 0 is therefore not mistaken
                // for null.
                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                int value2 = nullable2 ? _columns[1].NullValue.intValue : (int)0;

                // The result sentinel is read once here and then written for every row found to be
                // null.
                short resnullabe = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                    // A row counts as null if either operand equals its column's sentinel, so an
                    // ordinary value that happens to equal a sentinel is also treated as null. The
                    // short and the int are compared after promotion to int.
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                // The subtraction runs in int and, outside a checked context, the cast keeps only
                // the low 16 bits: 100 - 70000 = -69900, which is stored as -4364.
                for (int i = 0; i < count; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Uses the same null-row rule as the short overload above, but narrows the int difference
        /// to sbyte.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                int value2 = nullable2 ? _columns[1].NullValue.intValue : (int)0;

                sbyte resnullabe = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Outside a checked context only the low 8 bits survive: 10 - (-150) = 160, which
                // is stored as 160 - 256 = -96.
                for (int i = 0; i < count; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Writes byte results, so a negative difference comes back as a large positive value
        /// instead of a negative one.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                int value2 = nullable2 ? _columns[1].NullValue.intValue : (int)0;

                byte resnullabe = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                    // A null row takes the result column's byte sentinel. Otherwise 5 - 10 = -5 is
                    // cast to byte as 251 outside a checked context.
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Stores each difference as a char code unit, taking the low 16 bits of the int result.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                int value2 = nullable2 ? _columns[1].NullValue.intValue : (int)0;

                char resnullabe = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                    // The char sentinel of the result column is written only when an operand
                    // matches its sentinel; no range check is made on the difference.
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Outside a checked context, 0 - (-70000) = 70000 is stored as char 4464, and a
                // difference of -1 becomes 65535.
                for (int i = 0; i < count; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Writes double results. The right side is an int difference that is widened afterwards,
        /// so the double never carries more than the int result.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                int value2 = nullable2 ? _columns[1].NullValue.intValue : (int)0;

                double resnullabe = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                // Because short minus int is int arithmetic, a difference beyond the int range
                // wraps before widening in an unchecked context: -32768 - 2147483647 is stored as
                // 2147450881, not -2147516415.
                for (int i = 0; i < count; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// Writes float results from the int difference. Float has a 24-bit significand, so large
        /// differences are rounded.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                int value2 = nullable2 ? _columns[1].NullValue.intValue : (int)0;

                float resnullabe = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                // For example, 0 - (-16777217) = 16777217 is stored as 16777216, while every
                // difference up to 16777216 in magnitude is exact.
                for (int i = 0; i < count; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// Writes decimal results. The explicit cast converts the int difference to decimal without
        /// loss.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                int value2 = nullable2 ? _columns[1].NullValue.intValue : (int)0;

                decimal resnullabe = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                // The cast is exact for every int value, so 7 - 10 gives -3m. Any int wrap from
                // the subtraction has already happened before the cast.
                for (int i = 0; i < count; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }

        #endregion

        #region "LongColumn"

        /// <summary>
        /// For two short columns the difference lies in -65535..65535, so it always fits in int and
        /// the long result is exact.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                short value2 = nullable2 ? _columns[1].NullValue.shortValue : (short)0;

                long resnullabe = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Example: -32768 - 32767 = -65535, stored unchanged as a long.
                for (int i = 0; i < count; i++)
                    res[i] = (long)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The same range argument applies here: every short minus short fits in int, so the (int)
        /// cast never changes the value.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                short value2 = nullable2 ? _columns[1].NullValue.shortValue : (short)0;

                int resnullabe = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; i++)
                {
                    // A null in either operand produces the int sentinel. Both shorts are promoted
                    // to int for the comparison, which gives the same outcome as comparing them as
                    // shorts.
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Both operands and the result are short, yet the subtraction is still done in int and
        /// then narrowed, so it can leave the short range.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                short value2 = nullable2 ? _columns[1].NullValue.shortValue : (short)0;

                short resnullabe = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Outside a checked context the narrowing wraps: -32768 - 1 = -32769 is stored as
                // 32767.
                for (int i = 0; i < count; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Narrows a short minus short difference to sbyte, so most of the possible -65535..65535
        /// range wraps.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                short value2 = nullable2 ? _columns[1].NullValue.shortValue : (short)0;

                sbyte resnullabe = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                // 200 - (-100) = 300 keeps its low 8 bits and is stored as 44 outside a checked
                // context.
                for (int i = 0; i < count; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Narrows to byte, keeping the low 8 bits of the int difference.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                short value2 = nullable2 ? _columns[1].NullValue.shortValue : (short)0;

                byte resnullabe = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Outside a checked context, 256 - 0 = 256 wraps to 0 and a difference of -10
                // wraps to 246.
                for (int i = 0; i < count; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Narrows to char, so negative differences map to the top of the 0..65535 range.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                short value2 = nullable2 ? _columns[1].NullValue.shortValue : (short)0;

                char resnullabe = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                // 100 - 165 = -65 is stored as char 65471 outside a checked context.
                for (int i = 0; i < count; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Every short minus short difference can be held exactly as a double, so this result is
        /// exact.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                short value2 = nullable2 ? _columns[1].NullValue.shortValue : (short)0;

                double resnullabe = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The float result is exact too: the largest magnitude, 65535, is far below 2^24, where
        /// float starts rounding integers.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                short value2 = nullable2 ? _columns[1].NullValue.shortValue : (short)0;

                float resnullabe = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// Decimal results are exact for the whole -65535..65535 range of this operand pair.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                short value2 = nullable2 ? _columns[1].NullValue.shortValue : (short)0;

                decimal resnullabe = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }

        #endregion

        #region "IntegerColumn"

        /// <summary>
        /// A short minus an sbyte lies in -32895..32895, so both the int difference and its long
        /// copy are exact.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte value2 = nullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

                long resnullabe = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Example: -32768 - 127 = -32895, stored unchanged as a long.
                for (int i = 0; i < count; i++)
                    res[i] = (long)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The int result is exact over the same -32895..32895 range.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte value2 = nullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

                int resnullabe = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; i++)
                {
                    // The sbyte sentinel of _columns[1] is compared with each col2 value; both are
                    // promoted to int, which keeps their signed values.
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Narrowing to short can wrap even when the second operand is small.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte value2 = nullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

                short resnullabe = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                // 32767 - (-1) = 32768, which becomes -32768 as a short outside a checked context.
                for (int i = 0; i < count; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Narrows to sbyte, so only differences in -128..127 are stored unchanged.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte value2 = nullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

                sbyte resnullabe = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                // 0 - (-128) = 128 wraps to -128 outside a checked context.
                for (int i = 0; i < count; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Narrows to byte. A difference of 3 - 4 = -1 ends up as 255 outside a checked context.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte value2 = nullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

                byte resnullabe = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Only the low 8 bits are kept, so -32768 - 0 is stored as 0, because -32768 has
                // all of its low 8 bits clear.
                for (int i = 0; i < count; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Narrows to char, taking the low 16 bits of the int difference.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte value2 = nullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

                char resnullabe = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                // 10 - 127 = -117 is stored as char 65419 outside a checked context.
                for (int i = 0; i < count; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The double result is exact for every short minus sbyte.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte value2 = nullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

                double resnullabe = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The float result is exact: the magnitude never exceeds 32895, well under 2^24.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte value2 = nullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

                float resnullabe = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The decimal result is exact across -32895..32895.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte value2 = nullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

                decimal resnullabe = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }

        #endregion

        #region "ByteColumn"

        /// <summary>
        /// A short minus a byte lies in -33023..32767, which both int and long hold exactly.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                byte value2 = nullable2 ? _columns[1].NullValue.byteValue : (byte)0;

                long resnullabe = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Example: -32768 - 255 = -33023, stored unchanged as a long.
                for (int i = 0; i < count; i++)
                    res[i] = (long)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The int result is exact over the same -33023..32767 range.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                byte value2 = nullable2 ? _columns[1].NullValue.byteValue : (byte)0;

                int resnullabe = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; i++)
                {
                    // The byte sentinel of _columns[1] is compared with each col2 value after both
                    // are promoted to int.
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Narrows to short. Since the byte is never negative, only differences below -32768 can
        /// wrap.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                byte value2 = nullable2 ? _columns[1].NullValue.byteValue : (byte)0;

                short resnullabe = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                // -32700 - 200 = -32900 becomes 32636 as a short outside a checked context.
                for (int i = 0; i < count; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Narrows to sbyte, keeping the low 8 bits.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                byte value2 = nullable2 ? _columns[1].NullValue.byteValue : (byte)0;

                sbyte resnullabe = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                // 0 - 200 = -200 keeps its low 8 bits and becomes 56 outside a checked context.
                for (int i = 0; i < count; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Even with a byte result, the subtraction runs through int, so results below 0 or above
        /// 255 wrap.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                byte value2 = nullable2 ? _columns[1].NullValue.byteValue : (byte)0;

                byte resnullabe = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                // 50 - 60 = -10 is stored as 246 outside a checked context.
                for (int i = 0; i < count; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Narrows to char, so any negative difference lands near the top of the char range.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                byte value2 = nullable2 ? _columns[1].NullValue.byteValue : (byte)0;

                char resnullabe = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                // 0 - 255 = -255 is stored as char 65281 outside a checked context.
                for (int i = 0; i < count; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The double result is exact for every short minus byte.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                byte value2 = nullable2 ? _columns[1].NullValue.byteValue : (byte)0;

                double resnullabe = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The float result is exact, since no magnitude here exceeds 33023.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                byte value2 = nullable2 ? _columns[1].NullValue.byteValue : (byte)0;

                float resnullabe = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The decimal result is exact across -33023..32767.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                byte value2 = nullable2 ? _columns[1].NullValue.byteValue : (byte)0;

                decimal resnullabe = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }

        #endregion

        #region "CharColumn"

        /// <summary>
        /// The char operand is promoted to its code value in 0..65535, so a short minus a char lies
        /// in -98303..32767, which int and long hold exactly.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                char value2 = nullable2 ? _columns[1].NullValue.charValue : (char)0;

                long resnullabe = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Example: -32768 - 65535 = -98303, stored unchanged as a long.
                for (int i = 0; i < count; i++)
                    res[i] = (long)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The int result is exact over the same -98303..32767 range.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                char value2 = nullable2 ? _columns[1].NullValue.charValue : (char)0;

                int resnullabe = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; i++)
                {
                    // The char sentinel of _columns[1] is compared with each col2 char by code
                    // value.
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Narrows to short. The char subtrahend can exceed the short range, so wrapping is
        /// frequent.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                char value2 = nullable2 ? _columns[1].NullValue.charValue : (char)0;

                short resnullabe = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                // 0 - 40000 = -40000 is stored as 25536 outside a checked context.
                for (int i = 0; i < count; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Narrows to sbyte, keeping the low 8 bits of the int difference.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                char value2 = nullable2 ? _columns[1].NullValue.charValue : (char)0;

                sbyte resnullabe = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                // 5 - 300 = -295 keeps its low 8 bits and becomes -39 outside a checked context.
                for (int i = 0; i < count; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Narrows to byte, keeping the low 8 bits.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                char value2 = nullable2 ? _columns[1].NullValue.charValue : (char)0;

                byte resnullabe = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                // 0 - 1000 = -1000 is stored as 24 outside a checked context.
                for (int i = 0; i < count; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Here the result and the second operand share the char type, but the first operand can be
        /// negative, so the int difference still wraps when cast.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                char value2 = nullable2 ? _columns[1].NullValue.charValue : (char)0;

                char resnullabe = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                // 0 - 65535 = -65535 is stored as char 1 outside a checked context.
                for (int i = 0; i < count; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The double result is exact for every short minus char.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                char value2 = nullable2 ? _columns[1].NullValue.charValue : (char)0;

                double resnullabe = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The float result is exact: the largest magnitude, 98303, is below 2^24.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                char value2 = nullable2 ? _columns[1].NullValue.charValue : (char)0;

                float resnullabe = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The decimal result is exact across -98303..32767.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool nullable1 = _columns[0].AllowNull;
                bool nullable2 = _columns[1].AllowNull;

                short value1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
                char value2 = nullable2 ? _columns[1].NullValue.charValue : (char)0;

                decimal resnullabe = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                    if ((nullable1 && (value1 == col1[i])) || (nullable2 && (value2 == col2[i])))
                        res[i] = resnullabe;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }

        #endregion

        #endregion
    }

}
