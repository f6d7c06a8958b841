 
/*
 * Multiplies an int column element by element with a short, sbyte, byte or char column and writes
 * each product into a result array of a chosen numeric or char type, with one override for each
 * pairing of second operand and result type. Each override reads the first count entries of col1
 * and col2 and writes res at the same index. When m_checkNulls is set, it reads the null markers
 * of Columns[0], Columns[1] and ResultColumn once, then writes the result marker on every row
 * where either input equals its column's marker; otherwise it multiplies every row. Both loops
 * poll HasStopped before each row and return as soon as it is set.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Holds the int-first-operand overloads of Multiply. All of them use the inherited
    /// m_checkNulls, Columns, ResultColumn and HasStopped members and share the same two-loop
    /// shape, differing only in operand and result types and in the narrowing cast.
    /// </summary>
    internal class MultiplyBinary : BinaryOperation
    {
        #region Int
        /// <summary>
        /// Multiplies row by row into a long result. col1, col2 and res must each hold at least
        /// count entries, or indexing throws IndexOutOfRangeException; a count of zero or less
        /// leaves res untouched.
        /// </summary>
        internal override void Multiply(int[] col1, short[] col2, long[] res, int count)
        {
            // m_checkNulls picks one of two loops once per call, so the per-row test is not
            // repeated; the second loop skips every marker read and comparison.
            if (m_checkNulls)
            {
                // The flags and markers are copied into locals once before the loop, so every row
                // is compared against the same fixed values.
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                // A column that does not allow nulls gets 0 as a placeholder; the short-circuit &&
                // below means that placeholder is never compared, so a real 0 in such a column is
                // still multiplied.
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                short nullValue2 = allowNull2 ? Columns[1].NullValue.Int16Value : (short)0;
                // The result marker is read as a long to match res and is written unchanged, not
                // computed, for any row with a null input.
                long resultNullValue = ResultColumn.NullValue.Int64Value;
                for (int i = 0; i < count; i++)
                {
                    // HasStopped is polled before every row; once it is set the method returns at
                    // once, so rows before i hold their products or markers and res keeps whatever
                    // it held from row i onward.
                    if (HasStopped)
                        return;
                    // Either operand matching its own column's marker makes the row null. Example:
                    // with nullValue1 = -1 and col1[i] = -1, res[i] gets resultNullValue whatever
                    // col2[i] holds.
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Both operands are promoted to int, so the product is formed in 32-bit
                        // arithmetic and only then widened to long. Example: 40000 * (short)20 =
                        // 800000, stored as 800000L.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                // Without null checking every row is multiplied, including rows whose values
                // happen to equal a column's marker.
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        /// <summary>
        /// Same loop shape as the long overload but with an int result, so no conversion follows
        /// the multiplication.
        /// </summary>
        internal override void Multiply(int[] col1, short[] col2, int[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                short nullValue2 = allowNull2 ? Columns[1].NullValue.Int16Value : (short)0;
                // The result marker is read through Int32Value to match the int res array.
                int resultNullValue = ResultColumn.NullValue.Int32Value;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    // nullValue2 and col2[i] are both shorts promoted to int for ==, so the test
                    // is an exact value match.
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // The int product is stored as is. Example: 1000 * (short)-7 = -7000.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                // The loop without null checks still stops at the first row where HasStopped is
                // true.
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        /// <summary>
        /// Writes short results; the int product is narrowed with an explicit cast.
        /// </summary>
        internal override void Multiply(int[] col1, short[] col2, short[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                short nullValue2 = allowNull2 ? Columns[1].NullValue.Int16Value : (short)0;
                // The result marker is a short read through Int16Value.
                short resultNullValue = ResultColumn.NullValue.Int16Value;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // In an unchecked context the cast to short keeps only the low 16 bits of
                        // the int product. Example: 300 * (short)250 = 75000, which becomes 75000
                        // - 65536 = 9464.
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    // Same 16-bit narrowing as in the null-checking loop, applied to every row.
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Writes sbyte results, keeping the low 8 bits of each int product as a signed value.
        /// </summary>
        internal override void Multiply(int[] col1, short[] col2, sbyte[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                short nullValue2 = allowNull2 ? Columns[1].NullValue.Int16Value : (short)0;
                // The result marker comes from SByteValue so it fits the sbyte array without
                // conversion.
                sbyte resultNullValue = ResultColumn.NullValue.SByteValue;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // In an unchecked context the cast keeps the low 8 bits read as signed.
                        // Example: 300 * (short)2 = 600 becomes 600 - 512 = 88; 100 * (short)2 =
                        // 200 becomes 200 - 256 = -56.
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    // Same signed 8-bit narrowing for every row.
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Writes byte results, keeping the low 8 bits of each product as an unsigned value.
        /// </summary>
        internal override void Multiply(int[] col1, short[] col2, byte[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                short nullValue2 = allowNull2 ? Columns[1].NullValue.Int16Value : (short)0;
                // ByteValue supplies the marker in the result's own type.
                byte resultNullValue = ResultColumn.NullValue.ByteValue;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Negative products wrap to the top of the byte range in an unchecked
                        // context. Example: -3 * (short)2 = -6 becomes 250; 256 * (short)1 becomes
                        // 0.
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Writes char results: each int product is cast to a UTF-16 code unit.
        /// </summary>
        internal override void Multiply(int[] col1, short[] col2, char[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                short nullValue2 = allowNull2 ? Columns[1].NullValue.Int16Value : (short)0;
                // The result marker is read as a char through CharValue.
                char resultNullValue = ResultColumn.NullValue.CharValue;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Writes double results; only the finished int product is converted.
        /// </summary>
        internal override void Multiply(int[] col1, short[] col2, double[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                short nullValue2 = allowNull2 ? Columns[1].NullValue.Int16Value : (short)0;
                // DoubleValue supplies the marker written for null rows.
                double resultNullValue = ResultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // The multiplication is done in int and the int result is converted to
                        // double, which holds every int exactly. Example: 123456 * (short)10 =
                        // 1234560, stored as 1234560.0.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    // Same int multiply followed by widening to double, for every row.
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        /// <summary>
        /// Writes float results from the int product.
        /// </summary>
        internal override void Multiply(int[] col1, short[] col2, float[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                short nullValue2 = allowNull2 ? Columns[1].NullValue.Int16Value : (short)0;
                // SingleValue supplies the float marker.
                float resultNullValue = ResultColumn.NullValue.SingleValue;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // The int product is converted to float, which holds integers exactly only
                        // up to 16777216 in magnitude. Example: 16777217 * (short)1 is stored as
                        // 16777216f.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        /// <summary>
        /// Writes decimal results from the int product.
        /// </summary>
        internal override void Multiply(int[] col1, short[] col2, decimal[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                short nullValue2 = allowNull2 ? Columns[1].NullValue.Int16Value : (short)0;
                // DecimalValue supplies the marker written for null rows.
                decimal resultNullValue = ResultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // The int product is converted implicitly to decimal, which represents
                        // every int exactly. Example: -5 * (short)9 = -45 is stored as -45m.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        /// <summary>
        /// Starts the sbyte second-operand group: the same nine result types follow, each with the
        /// same null and stop handling as the short group.
        /// </summary>
        internal override void Multiply(int[] col1, sbyte[] col2, long[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                // The second column's marker is read as an sbyte, in the range -128 to 127; with
                // nulls off it is the placeholder 0.
                sbyte nullValue2 = allowNull2 ? Columns[1].NullValue.SByteValue : (sbyte)0;
                long resultNullValue = ResultColumn.NullValue.Int64Value;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    // col2[i] is sign-extended to int for both the marker test and the
                    // multiplication, so col2[i] = -1 equals a marker of -1.
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Example: 70000 * (sbyte)-2 = -140000 in int, widened to -140000L.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        /// <summary>
        /// int result from an sbyte second operand; no narrowing is needed.
        /// </summary>
        internal override void Multiply(int[] col1, sbyte[] col2, int[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                sbyte nullValue2 = allowNull2 ? Columns[1].NullValue.SByteValue : (sbyte)0;
                // The int result marker is read through Int32Value.
                int resultNullValue = ResultColumn.NullValue.Int32Value;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Example: 12 * (sbyte)-3 = -36.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        /// <summary>
        /// short result; the int product is narrowed to 16 bits.
        /// </summary>
        internal override void Multiply(int[] col1, sbyte[] col2, short[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                sbyte nullValue2 = allowNull2 ? Columns[1].NullValue.SByteValue : (sbyte)0;
                short resultNullValue = ResultColumn.NullValue.Int16Value;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Example: 20000 * (sbyte)4 = 80000 narrows to 80000 - 65536 = 14464.
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// sbyte result with an sbyte second operand.
        /// </summary>
        internal override void Multiply(int[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                sbyte nullValue2 = allowNull2 ? Columns[1].NullValue.SByteValue : (sbyte)0;
                // The second operand's marker and the result marker are both sbytes but come from
                // different columns, so they need not be equal.
                sbyte resultNullValue = ResultColumn.NullValue.SByteValue;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Example: 64 * (sbyte)3 = 192 becomes 192 - 256 = -64.
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// byte result; the low 8 bits of the product are kept unsigned.
        /// </summary>
        internal override void Multiply(int[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                sbyte nullValue2 = allowNull2 ? Columns[1].NullValue.SByteValue : (sbyte)0;
                byte resultNullValue = ResultColumn.NullValue.ByteValue;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Example: 10 * (sbyte)-1 = -10 becomes 246.
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// char result from an sbyte second operand.
        /// </summary>
        internal override void Multiply(int[] col1, sbyte[] col2, char[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                sbyte nullValue2 = allowNull2 ? Columns[1].NullValue.SByteValue : (sbyte)0;
                char resultNullValue = ResultColumn.NullValue.CharValue;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// double result from the int product.
        /// </summary>
        internal override void Multiply(int[] col1, sbyte[] col2, double[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                sbyte nullValue2 = allowNull2 ? Columns[1].NullValue.SByteValue : (sbyte)0;
                double resultNullValue = ResultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Example: -1000 * (sbyte)-128 = 128000, stored as 128000.0.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        /// <summary>
        /// float result from the int product.
        /// </summary>
        internal override void Multiply(int[] col1, sbyte[] col2, float[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                sbyte nullValue2 = allowNull2 ? Columns[1].NullValue.SByteValue : (sbyte)0;
                float resultNullValue = ResultColumn.NullValue.SingleValue;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Above 16777216 float rounds to a representable value. Example: 33554433
                        // * (sbyte)1 is stored as 33554432f.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        /// <summary>
        /// decimal result from the int product.
        /// </summary>
        internal override void Multiply(int[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                sbyte nullValue2 = allowNull2 ? Columns[1].NullValue.SByteValue : (sbyte)0;
                decimal resultNullValue = ResultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Example: 7 * (sbyte)-8 = -56, stored as -56m.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        /// <summary>
        /// Starts the byte second-operand group, with the same nine result types.
        /// </summary>
        internal override void Multiply(int[] col1, byte[] col2, long[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                // The byte marker lies in 0 to 255; byte values are zero-extended to int, so a
                // stored 255 compares and multiplies as 255, never -1.
                byte nullValue2 = allowNull2 ? Columns[1].NullValue.ByteValue : (byte)0;
                long resultNullValue = ResultColumn.NullValue.Int64Value;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Example: 100000 * (byte)200 = 20000000 in int, widened to long.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        /// <summary>
        /// int result from a byte second operand.
        /// </summary>
        internal override void Multiply(int[] col1, byte[] col2, int[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                byte nullValue2 = allowNull2 ? Columns[1].NullValue.ByteValue : (byte)0;
                int resultNullValue = ResultColumn.NullValue.Int32Value;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Example: 7 * (byte)255 = 1785.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        /// <summary>
        /// short result; the product is narrowed to 16 bits.
        /// </summary>
        internal override void Multiply(int[] col1, byte[] col2, short[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                byte nullValue2 = allowNull2 ? Columns[1].NullValue.ByteValue : (byte)0;
                short resultNullValue = ResultColumn.NullValue.Int16Value;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Example: 1000 * (byte)100 = 100000 becomes 100000 - 65536 = 34464.
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// sbyte result from a byte second operand.
        /// </summary>
        internal override void Multiply(int[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                byte nullValue2 = allowNull2 ? Columns[1].NullValue.ByteValue : (byte)0;
                sbyte resultNullValue = ResultColumn.NullValue.SByteValue;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Example: 1 * (byte)200 = 200 becomes 200 - 256 = -56.
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// byte result with a byte second operand.
        /// </summary>
        internal override void Multiply(int[] col1, byte[] col2, byte[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                byte nullValue2 = allowNull2 ? Columns[1].NullValue.ByteValue : (byte)0;
                // Both markers are bytes but are read from different columns, so a row's output
                // marker may differ from its input marker.
                byte resultNullValue = ResultColumn.NullValue.ByteValue;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Example: 16 * (byte)16 = 256 keeps only its low 8 bits and becomes 0.
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// char result from a byte second operand.
        /// </summary>
        internal override void Multiply(int[] col1, byte[] col2, char[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                byte nullValue2 = allowNull2 ? Columns[1].NullValue.ByteValue : (byte)0;
                char resultNullValue = ResultColumn.NullValue.CharValue;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Example: 2 * (byte)33 = 66 gives 'B'.
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// double result from the int product.
        /// </summary>
        internal override void Multiply(int[] col1, byte[] col2, double[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                byte nullValue2 = allowNull2 ? Columns[1].NullValue.ByteValue : (byte)0;
                double resultNullValue = ResultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Example: -4 * (byte)250 = -1000, stored as -1000.0.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        /// <summary>
        /// float result from the int product.
        /// </summary>
        internal override void Multiply(int[] col1, byte[] col2, float[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                byte nullValue2 = allowNull2 ? Columns[1].NullValue.ByteValue : (byte)0;
                float resultNullValue = ResultColumn.NullValue.SingleValue;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Example: 3 * (byte)5 = 15, stored as 15f.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        /// <summary>
        /// decimal result from the int product.
        /// </summary>
        internal override void Multiply(int[] col1, byte[] col2, decimal[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                byte nullValue2 = allowNull2 ? Columns[1].NullValue.ByteValue : (byte)0;
                decimal resultNullValue = ResultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Example: 1000000 * (byte)3 = 3000000, stored as 3000000m.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        /// <summary>
        /// Starts the char second-operand group, which has only six result types: long, int, short,
        /// sbyte, byte and char.
        /// </summary>
        internal override void Multiply(int[] col1, char[] col2, long[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                // The char marker is compared by code value; with nulls off the placeholder is
                // (char)0.
                char nullValue2 = allowNull2 ? Columns[1].NullValue.CharValue : (char)0;
                long resultNullValue = ResultColumn.NullValue.Int64Value;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    // char values promote to int as their codes, 0 to 65535, for both the marker
                    // test and the multiplication.
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Example: 1000 * 'A' = 1000 * 65 = 65000, stored as 65000L.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        /// <summary>
        /// int result from a char second operand.
        /// </summary>
        internal override void Multiply(int[] col1, char[] col2, int[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                char nullValue2 = allowNull2 ? Columns[1].NullValue.CharValue : (char)0;
                int resultNullValue = ResultColumn.NullValue.Int32Value;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Example: 2 * 'Z' = 2 * 90 = 180.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = col1[i] * col2[i];
                }
            }
        }

        /// <summary>
        /// short result; the product is narrowed to 16 bits.
        /// </summary>
        internal override void Multiply(int[] col1, char[] col2, short[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                char nullValue2 = allowNull2 ? Columns[1].NullValue.CharValue : (char)0;
                short resultNullValue = ResultColumn.NullValue.Int16Value;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Example: 1000 * 'd' = 1000 * 100 = 100000 becomes 34464.
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// sbyte result from a char second operand.
        /// </summary>
        internal override void Multiply(int[] col1, char[] col2, sbyte[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                char nullValue2 = allowNull2 ? Columns[1].NullValue.CharValue : (char)0;
                sbyte resultNullValue = ResultColumn.NullValue.SByteValue;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Example: 2 * 'A' = 130 becomes 130 - 256 = -126.
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// byte result from a char second operand.
        /// </summary>
        internal override void Multiply(int[] col1, char[] col2, byte[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                char nullValue2 = allowNull2 ? Columns[1].NullValue.CharValue : (char)0;
                byte resultNullValue = ResultColumn.NullValue.ByteValue;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // Example: 3 * 'a' = 3 * 97 = 291 becomes 291 - 256 = 35.
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// char result with a char second operand.
        /// </summary>
        internal override void Multiply(int[] col1, char[] col2, char[] res, int count)
        {
            if (m_checkNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int nullValue1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                char nullValue2 = allowNull2 ? Columns[1].NullValue.CharValue : (char)0;
                // Both markers are chars read from different columns, so they need not match.
                char resultNullValue = ResultColumn.NullValue.CharValue;
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = resultNullValue;
                    }
                    else
                    {
                        // The product is taken as an int code and cut to 16 bits. Example: 2 * '!'
                        // = 2 * 33 = 66 gives 'B'.
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (HasStopped)
                        return;
                    // Same 16-bit narrowing to char for every row.
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }
        #endregion
    }
}
